/*
 * Shows the plugin's relay variables as a workbench document page: one RelayControl per relay,
 * edited only after the top button is pressed, with each value written back to its variable when
 * the page is left. The constructor attaches three page-event handlers. Each handler acts only
 * when the event's "NAME" entry is plugin.Name plus ".Relays". Page load builds the controls once
 * and then sets the translated text. Clicks on a control are checked by ctrl_OnFireClick. ExitDoc
 * copies the values into the variable manager, detaches the handlers and removes the page. Values
 * come from plugin.VarManager, rules from Config.ConfigStore.Settings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using CommissioningCommon;
using CommissioningCommon.Controls;
using GUIEngine.WorkBench;
using GUIEngine.WorkBench.ControlEventArgs;
using Plugin;

namespace CommissioningPJEZ.Relays
{
    public partial class RelaysDocument : Panel, GUIEngine.WorkBench.DocumentContainer.IDocumentView, ObjectStore.state.IManagedDocument, IModule
    {
        /// <summary>
        /// Holds the constructor argument cast to PJEZPlugin. It supplies the variable manager,
        /// images, menu, property grid and the workbench whose page events this document listens
        /// to.
        /// </summary>
        private PJEZPlugin plugin;

        private bool working = false;

        /// <summary>
        /// Set at the start of ApplicativeClose and cleared again on each path that refuses the
        /// close. It stays true only after a successful save or after the user answers No.
        /// </summary>
        private bool isOnClose = false;

        /// <summary>
        /// Keeps InitControls from running twice. A repeated PageLoaded for this page would
        /// otherwise add a second set of relay controls to the panel.
        /// </summary>
        private bool alreadyDone = false;

        public PJEZPlugin Plugin
        {
            get { return this.plugin; }
            set { this.plugin = value; }
        }

        /// <summary>
        /// Any plugin that is not a PJEZPlugin throws InvalidCastException here. The components are
        /// created before the handlers are attached, and the handlers stay attached until ExitDoc
        /// removes them.
        /// </summary>
        public RelaysDocument(IPluginInterface plugin)
        {
            this.plugin = (PJEZPlugin)plugin;
            this.InitializeComponent();

            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageChanged += new GUIEngine.WorkBench.DocumentContainer.EventPageChangedDelegate(DocumentContainer_PageChanged);
            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageCloseRequest += new GUIEngine.WorkBench.DocumentContainer.EventPageCloseRequestDelegate(DocumentContainer_PageCloseRequest);
            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageLoaded += new GUIEngine.WorkBench.DocumentContainer.EventPageLoadedDelegate(DocumentContainer_PageLoaded);
        }

        #region IDocumentView Members

        public GUIEngine.IGUIEngine SetGUIEngine
        {
            set { throw new Exception("The method or operation is not implemented."); }
        }

        public object InnerForm
        {
            get { return this; }
        }

        public int DocType
        {
            get { return 1; }
        }

        public string DocName
        {
            get { return "Relays"; }
        }

        #endregion

        #region IManagedDocument Members

        public bool Modified
        {
            get
            {
                // relays setup is always modified
                return true;
            }
            set
            {
            }
        }

        public string FileName
        {
            get
            {
                return string.Empty;
            }
            set
            {
            }
        }

        public ObjectStore.state.GenericItemReference ItemReference
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        /// <summary>
        /// Returns true when the close may go on. Yes saves through Save2CW only if a model is set
        /// and UserChangedFW is false. No closes without saving, and every other answer refuses the
        /// close. Example: with ModelName "" and Yes, the error box is shown, isOnClose goes back
        /// to false and false is returned.
        /// </summary>
        public bool ApplicativeClose(bool onClose)
        {
            Util.LogIt(Util.LogLevel.Info, "RelayDocument.ApplicativeClose onClose:{0}", onClose);
            isOnClose = true;
            DialogResult result = MessageBox.Show(
                                        T.Get("%FILEMANAGEMENT.SAVEBEFOREEXIT%", @"Save project before exit?"),
                                          T.Get("%FILEMANAGEMENT.SAVEPROJECT%", @"Save project"),
                                              MessageBoxButtons.YesNoCancel,
                                              MessageBoxIcon.Question);

            switch (result)
            {
                    // press yes to save the project
                case DialogResult.Yes:
                    // Saving is blocked when no model name is set or the firmware was changed by
                    // the user, and in that case the close is aborted as well.
                    if (Config.ConfigStore.ModelName == "" || Config.ConfigStore.UserChangedFW)
                    {
                        MessageBox.Show(T.Get("%PLUGIN.SELECTMODELBEFORESAVE%", @"No model has been selected or release firmware was changed. Please select a model before to save project"),
                                        T.Get("%PLUGIN.SELECTMODELBEFORESAVETITLE%", "Select model before save"),
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Error);
                        isOnClose = false;
                        return false;
                    }
                    plugin.Save2CW(false);
                    return true;

                // don't save anything and close
                case DialogResult.No:
                    return true;

                // cancel - don't close anything
                case DialogResult.Cancel:
                    isOnClose = false;
                    return false;
                // Any other dialog result is handled the same as Cancel.
                default:
                    isOnClose = false;
                    return false;
            }
        }

        public bool IsOnClose
        {
            get { return isOnClose; }
        }

        public bool IsOnCancelClose
        {
            get { return false; }
        }

        public void ResetClosingStatus()
        {
            // do nothing, because it's not needed for this document
        }

        public bool CanClose()
        {
            return true;
        }

        /// <summary>
        /// The relay values are written back and the event handlers detached before disposal.
        /// Dispose(true) also disposes the designer components.
        /// </summary>
        public void Close()
        {
            ExitDoc();
            Dispose(true);
        }

        #endregion

        #region IModule Members

        public void UpdateWorkspace()
        {
            // do nothing, because it's not needed for this document
        }

        public void UpdateUserRight()
        {
            // do nothing, because it's not needed for this document
        }

        public void UpdateView()
        {
            // do nothing, because it's not needed for this document
        }

        public void EnableHelp(CommissioningCommon.Help help)
        {
            help.EnablePanelHelp(this);
        }

        #endregion

        #region IModuleView Members

        public void DisableFunctionality(Services services)
        {
            // do nothing, because it's not needed for this document
        }

        public bool IsWorking()
        {
            return working;
        }

        #endregion

        #region IDocumentView Members

        /// <summary>
        /// Explicit interface implementation that forwards to the panel's own Visible, so both
        /// views of visibility always agree.
        /// </summary>
        bool GUIEngine.WorkBench.DocumentContainer.IDocumentView.Visible
        {
            get { return this.Visible; }
            set { this.Visible = value; }
        }

        #endregion

        #region CommissioningCommon.IModule Members

        public bool[] ColsHidden
        {
            get { return null; }
            set { }
        }

        #endregion

        public void UpdateFromOT()
        {
        }

        /// <summary>
        /// The container raises these events for every page, so each handler filters on the name. A
        /// plugin named P matches only "P.Relays". The cast throws if "NAME" holds a value that is
        /// not a string.
        /// </summary>
        private void DocumentContainer_PageChanged(object sender, IEventElementParams otherElements)
        {
            String DocNameFromTag = (String)otherElements["NAME"];
            if (plugin.Name + "." + DocName == DocNameFromTag)
            {
                try
                {
                    // Any exception from installing the menu is swallowed, so a page switch never
                    // fails because of this document.
                    RelaysDocument_Activated(sender);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// A close request for this page runs ExitDoc. The cancel arguments are left untouched, so
        /// this handler never vetoes the close.
        /// </summary>
        private void DocumentContainer_PageCloseRequest(object sender, ITabControlCancelEventArgs e, IEventElementParams otherElements)
        {
            String DocNameFromTag = (String)otherElements["NAME"];
            if (plugin.Name + "." + DocName == DocNameFromTag)
            {
                RelaysDocument_FormClosing(sender, e);
            }
        }

        private void DocumentContainer_PageLoaded(IEventElementParams otherElements)
        {
            String DocNameFromTag = (String)otherElements["NAME"];
            if (plugin.Name + "." + DocName == DocNameFromTag)
                RelaysDocument_Load();
        }

        private void RelaysDocument_Activated(object sender)
        {
            plugin.SetMenu(this);
        }

        private void RelaysDocument_FormClosing(object sender, ITabControlCancelEventArgs e)
        {
            ExitDoc();
        }


        /// <summary>
        /// The controls are built before the text is set. InitLang then replaces the designer's
        /// placeholder caption on the enable button.
        /// </summary>
        private void RelaysDocument_Load()
        {
            InitControls();
            InitLang();
        }

        #region Controls Events

        /// <summary>
        /// The panel flows top-down without wrapping, so the relays stack in one column, and each
        /// one is stretched to the panel's width.
        /// </summary>
        private void panLayout_Resize(object sender, EventArgs e)
        {
            ResizeControls();
        }

        private void chkEnable_Click(object sender, EventArgs e)
        {
            EnableModification(chkEnable.Checked);
        }

        #endregion

        #region Methods

        /// <summary>
        /// The panel starts disabled, and enabling it makes its child relay controls editable. Once
        /// enabled, the button is hidden, so modification cannot be switched off again from the UI.
        /// Passing false only disables the panel.
        /// </summary>
        private void EnableModification(bool enable)
        {
            panLayout.Enabled = enable;
            if (enable)
            {
                chkEnable.Visible = false;
            }
        }

        private void ResizeControls()
        {
            foreach (Control ctrl in panLayout.Controls)
                ctrl.Size = new System.Drawing.Size(panLayout.Width, ctrl.Height);
        }

        /// <summary>
        /// Selects the relay variables whose AccessLevel is at least the manager's level. With a
        /// manager level of 2, a relay at level 3 is included and one at level 1 is not. The names
        /// go to ReleInOutManager, which fills as many controls as it reports. Each control gets
        /// the selected and unselected images, the click check and its variable's current
        /// WriteValue.
        /// </summary>
        private void InitControls()
        {
            Util.LogIt(Util.LogLevel.Info, "RelayDocument.InitControls");
            if (alreadyDone)
                return;

            List<string> varsToFind = new List<string>();

            foreach (VariableData vData in plugin.VarManager.GetVariables().Values)
                if (vData.Type == VariableData.VarType.Relay && vData.AccessLevel >= plugin.VarManager.AccessLevel)
                    varsToFind.Add(vData.Name);

            ReleInOutManager manager = new ReleInOutManager(Config.ConfigStore.Settings, plugin.VarManager);

            manager.StartFilling(varsToFind.ToArray());

            for (int i = 0; i < manager.GetNrOfControlsToFill(); i++)
            {
                RelayControl ctrl = new RelayControl();
                manager.FillControl(ctrl, i);

                ctrl.ImageSel = plugin.Images[ImageStore.ImageListEnum.RELAIS_SEL];
                ctrl.ImageUnsel = plugin.Images[ImageStore.ImageListEnum.RELAIS_UNSEL];

                ctrl.OnFireClick += new System.ComponentModel.CancelEventHandler(ctrl_OnFireClick);

                // VarName is set by FillControl. When no variable matches, the control keeps
                // whatever value FillControl gave it.
                VariableData data = this.plugin.VarManager.GetVarData(ctrl.VarName);

                if (data != null)
                    ctrl.SetValue(data.WriteValue);

                panLayout.Controls.Add(ctrl);
            }

            // The FirmWare property is locked once the relay page has been built.
            plugin.PropertyGrid.SetPropertyReadOnly("FirmWare", true);

            // The flag is set before the footer image is loaded. If loading the image throws, a
            // later PageLoaded still does not rebuild the controls.
            alreadyDone = true;
            ResizeControls();
            // The footer image is loaded from the plugin's local path, and a missing file throws
            // here after the controls have been built. GDI+ takes the path as it is (the local
            // path ends with a backslash): the system's separator is put in.
            this.picBox.Image = System.Drawing.Image.FromFile(Path.Combine(plugin.LocalPath, "pjall.png").Replace('\\', Path.DirectorySeparatorChar));
        }

        /// <summary>
        /// Validation hook: setting e.Cancel rejects the click. When multiple selection is not
        /// allowed, the clicked control's value must differ from every other relay's value. With
        /// A=1 and B=2, a click that leaves B reading 1 is cancelled. The value must then also lie
        /// within the variable's Min and Max.
        /// </summary>
        void ctrl_OnFireClick(object sender, System.ComponentModel.CancelEventArgs e)
        {
            RelayControl selectedRelayControl = null;
            if (!Config.ConfigStore.Settings.InOut.AllowMultipleSelection)
            {
                selectedRelayControl = sender as RelayControl;
                if (selectedRelayControl != null)
                {
                    int curValue = selectedRelayControl.GetValue();
                    foreach (Control ctrl in panLayout.Controls)
                    {
                        if (ctrl is RelayControl && ctrl != selectedRelayControl &&
                                curValue == ((RelayControl)ctrl).GetValue())
                        {
                            e.Cancel = true;
                            return;
                        }
                    }
                }
            }

            // The cast is repeated because the uniqueness block above is skipped entirely when
            // multiple selection is allowed.
            selectedRelayControl = sender as RelayControl;
            if (selectedRelayControl != null)
            {
                VariableData data = this.plugin.VarManager.GetVarData(selectedRelayControl.VarName);
                if (data != null)
                {
                    // Both bounds are inclusive. With Min 0 and Max 3, a value of 3 passes and 4
                    // is cancelled.
                    if (selectedRelayControl.GetValue() > data.Max || selectedRelayControl.GetValue() < data.Min)
                        e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// The foreach casts every child of panLayout to RelayControl, so the panel must contain
        /// only relay controls.
        /// </summary>
        private void ApplyRelaysConfToMainSet()
        {
            Util.LogIt(Util.LogLevel.Info, "RelayDocument.ApplyRelaysConfToMainSet");

            foreach (RelayControl ctrl in panLayout.Controls)
            {
                VariableData data = this.plugin.VarManager.GetVarData(ctrl.VarName);
                if (data != null)
                    data.WriteValue = ctrl.GetValue();
            }
        }

        /// <summary>
        /// Values are written back before the page is removed. Detaching with new delegate
        /// instances works because delegate removal matches on target and method. The page is
        /// removed under the key plugin.Context plus ".Relays".
        /// </summary>
        private void ExitDoc()
        {
            ApplyRelaysConfToMainSet();
            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageChanged -= new GUIEngine.WorkBench.DocumentContainer.EventPageChangedDelegate(DocumentContainer_PageChanged);
            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageCloseRequest -= new GUIEngine.WorkBench.DocumentContainer.EventPageCloseRequestDelegate(DocumentContainer_PageCloseRequest);
            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageLoaded -= new GUIEngine.WorkBench.DocumentContainer.EventPageLoadedDelegate(DocumentContainer_PageLoaded);
            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.Remove(plugin.Context, plugin.Context + ".Relays");
        }

        /// <summary>
        /// T.Get takes a translation key and the English text to use as a fallback.
        /// </summary>
        private void InitLang()
        {
            chkEnable.Text = T.Get("%RELAY.ENABLE%", "Press here to enable modification");
        }

        #endregion
    }
}
