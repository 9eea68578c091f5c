/*
 * Hosts a workbench document page that shows one relay control for each relay-output variable of
 * the first configured bank, and writes the edited values back into every bank when the page
 * closes. The constructor subscribes to the document container's PageChanged, PageCloseRequest and
 * PageLoaded events. Each handler acts only when the event's NAME equals the plugin name plus
 * ".Relays": loading builds the controls once, activating sets the plugin menu, and a close
 * request runs ExitDoc. ExitDoc copies the control values into the banks, unsubscribes the three
 * handlers and removes the page. The relay panel starts disabled until the user presses the top
 * check button, and ApplicativeClose asks whether to save the project before the application
 * exits.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using CommissioningCommon;
using CommissioningCommon.Controls;

using GUIEngine.WorkBench;
using GUIEngine.WorkBench.ControlContainer.ListTable.Models;

namespace CommissioningMPXPro.Relays
{
    public class RelaysDocument : Panel, GUIEngine.WorkBench.DocumentContainer.IDocumentView, ObjectStore.state.IManagedDocument, IModule
    {
        /// <summary>
        /// Set by casting the constructor argument, so a plugin of any other type makes
        /// construction throw InvalidCastException.
        /// </summary>
        private MPXProPlugin plugin;

        private bool working;
        /// <summary>
        /// Set to true when ApplicativeClose starts. It is cleared again on every path where that
        /// method refuses the close, so it stays true only after a close was allowed.
        /// </summary>
        private bool isOnClose;
        /// <summary>
        /// Stops InitControls from building the relay controls a second time if the page reports
        /// loading again.
        /// </summary>
        private bool alreadyDone;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.FlowLayoutPanel panLayout;
        private System.Windows.Forms.CheckBox chkEnable;

        public MPXProPlugin Plugin
        {
            get { return plugin; }
            set { plugin = value; }
        }

        /// <summary>
        /// The three container subscriptions made here must be undone in ExitDoc, or the container
        /// keeps this document reachable and calls its handlers after it is closed.
        /// </summary>
        public RelaysDocument(Plugin.IPluginInterface plugin)
        {
            this.plugin = (MPXProPlugin)plugin;
            InitializeComponent();
            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageChanged += new GUIEngine.WorkBench.DocumentContainer.EventPageChangedDelegate(DocumentContainer_PageChanged);
            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageCloseRequest += new GUIEngine.WorkBench.DocumentContainer.EventPageCloseRequestDelegate(DocumentContainer_PageCloseRequest);
            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageLoaded += new GUIEngine.WorkBench.DocumentContainer.EventPageLoadedDelegate(DocumentContainer_PageLoaded);
        }

        #region IDocumentView Membri di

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
            // Also used to match container events: a plugin named P only reacts to pages named
            // "P.Relays".
            get { return "Relays"; }
        }

        public bool Modified
        {
            get
            {
                return true;
            }
            set
            {
            }
        }

        public string FileName
        {
            get { return string.Empty; }
            set { }
        }

        public ObjectStore.state.GenericItemReference ItemReference
        {
            get { return null; }
            set { }
        }

        /// <summary>
        /// Returns true when the exit may go on. "Yes" saves and allows it only if a model is
        /// selected and the firmware was not changed by the user. "No" allows it without saving,
        /// and "Cancel" refuses it.
        /// </summary>
        public bool ApplicativeClose(bool onClose)
        {
            isOnClose = true;

            DialogResult dialogResult = MessageBox.Show(T.Get("%FILEMANAGEMENT.SAVEBEFOREEXIT%", "Save project before exit?"),
                T.Get("%FILEMANAGEMENT.SAVEPROJECT%", "Save project"),MessageBoxButtons.YesNoCancel,MessageBoxIcon.Question);
            switch (dialogResult)
            {
                case DialogResult.Yes:
                    // An empty model name or a user firmware change blocks the save. The user is
                    // told to pick a model, and the exit is refused.
                    if (Config.ConfigStore.ModelName == "" || Config.ConfigStore.UserChangedFW)
                    {
                        MessageBox.Show(T.Get("%PLUGIN.SELECTMODELBEFORESAVE%", "No model has been selected or release firmware was changed. Please select a model before to save project"),
                                       T.Get("%PLUGIN.SELECTMODELBEFORESAVETITLE%", "Select model before save"),
                                       MessageBoxButtons.OK, MessageBoxIcon.Error);
                        isOnClose = false;
                        return false;
                    }
                    else
                    {
                        plugin.Save2CW(false);
                        return true;
                    }

                case DialogResult.No:
                    return true;

                case DialogResult.Cancel:
                    isOnClose = false;
                    return false;
            }
            // Reached only for a dialog result outside Yes, No and Cancel; it is treated like
            // Cancel.
            isOnClose = false;
            return false;
        }

        public bool IsOnClose
        {
            get
            {
                return isOnClose;
            }
        }

        public bool IsOnCancelClose
        {
            get
            {
                return false;
            }
        }

        public void ResetClosingStatus()
        {
        }

        public bool CanClose()
        {
            return true;
        }

        /// <summary>
        /// ExitDoc runs before disposal so the relay values reach the banks and the handlers are
        /// detached while the controls still exist.
        /// </summary>
        public void Close()
        {
            ExitDoc();
            Dispose(true);
        }

        public void UpdateWorkspace()
        {
        }

        public void UpdateUserRight()
        {
        }

        public void UpdateView()
        {
        }

        public void EnableHelp(CommissioningCommon.Help help)
        {
            help.EnablePanelHelp(this);
        }

        public void DisableFunctionality(Services services)
        {
        }

        public bool IsWorking()
        {
            return working;
        }

        public bool[] ColsHidden
        {
            get
            {
                return null;
            }
            set
            {
            }
        }
        public void UpdateFromOT()
        {
        }

        /// <summary>
        /// Explicit interface member that forwards to the inherited Control.Visible.
        /// </summary>
        bool GUIEngine.WorkBench.DocumentContainer.IDocumentView.Visible
        {
            get { return this.Visible; }
            set { this.Visible = value; }
        }
        #endregion

        #region private members

        /// <summary>
        /// Name filter: the container raises this for every page, so only the page named
        /// plugin.Name + "." + DocName is handled.
        /// </summary>
        private void DocumentContainer_PageChanged(object sender, IEventElementParams otherElements)
        {
            string name = (string)otherElements["NAME"];
            if (plugin.Name + "." + this.DocName == name)
            {
                try
                {
                    // Any exception from activation is discarded so it does not leave the
                    // page-change handler.
                    RelaysDocument_Activated(sender);
                }
                catch (Exception ) { }
            }
        }

        private void DocumentContainer_PageCloseRequest(object sender, GUIEngine.WorkBench.ControlEventArgs.ITabControlCancelEventArgs e, IEventElementParams otherElements)
        {
            string name = (string)otherElements["NAME"];
            if (plugin.Name + "." + this.DocName == name)
            {
                // The cancel arguments are never set here, so a close request on this page always
                // goes ahead after the values are applied.
                RelaysDocument_FormClosing(sender, e);
            }
        }

        private void DocumentContainer_PageLoaded(IEventElementParams otherElements)
        {
            string name = (string)otherElements["NAME"];
            if (plugin.Name + "." + this.DocName == name)
            {
                RelaysDocument_Load();
            }
        }

        private void RelaysDocument_Activated(object sender) // in sostanza lo selezioni quando lo stesso documento torna attivo
        {
            // si potrebbe fare il set del menu della form
            plugin.SetMenu(this);
        }

        private void RelaysDocument_FormClosing(object sender, GUIEngine.WorkBench.ControlEventArgs.ITabControlCancelEventArgs e) // in sostanza lo chiudi
        {
            ExitDoc();
        }

        /// <summary>
        /// Builds the controls before applying translated text; both run when the container reports
        /// this page loaded.
        /// </summary>
        private void RelaysDocument_Load() // usata per notificare la fine del caricamento del documento
        {
            InitControls();
            InitLang();
        }

        private void panLayout_Resize(object sender, EventArgs e)
        {
            ResizeControls(); 
        }

        private void chkEnable_Click(object sender, EventArgs e)
        {
            // The check button's state decides whether editing is enabled.
            EnableModification(chkEnable.Checked);
        }

        /// <summary>
        /// Once editing is enabled the button is hidden, so it cannot be pressed again. Nothing in
        /// this class disables the panel afterwards.
        /// </summary>
        private void EnableModification(bool enable)
        {
            panLayout.Enabled = enable;
            if (enable)
            {
                chkEnable.Visible = false;
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Stretches every child to the panel's width and keeps its height. The top-down,
        /// non-wrapping flow panel does not widen its children itself.
        /// </summary>
        private void ResizeControls()
        {
            foreach (Control ctrl in panLayout.Controls)
            {
                ctrl.Size = new Size(panLayout.Width, ctrl.Height);
            }
        }

        /// <summary>
        /// Loads the first bank into the variable manager, then keeps relay-output variables whose
        /// access level is at least the manager's. It creates one RelayControl per slot the relay
        /// manager reports, starting each control at the variable's write value.
        /// </summary>
        private void InitControls()
        {
            if(alreadyDone)
                return;

            if (Config.ConfigStore.BanksNR > 0)
            {
                var enumer = Config.ConfigStore.Banks.GetEnumerator();
                // MoveNext is needed before Current is read. BanksNR > 0 is taken to mean the
                // enumerator has a first bank.
                enumer.MoveNext();
                VarArray.SetToVarManager(enumer.Current.Value, plugin.VarManager, true, true);

                List<string> filter = new List<string>();
                foreach (VariableData var in plugin.VarManager.GetVariables().Values)
                {
                    // Only RELEOUT variables the current access level may see become controls.
                    if (var.Type == VariableData.VariableType.RELEOUT)
                        if (var.AccessLevel >= plugin.VarManager.AccessLevel)
                            filter.Add(var.Name);
                }

                ReleInOutManager releMan = new ReleInOutManager(Config.ConfigStore.Settings, plugin.VarManager);
                releMan.StartFilling(filter.ToArray());
                for (int i = 0; i < releMan.GetNrOfControlsToFill(); i++)
                {
                    RelayControl ctrl = new RelayControl();
                    releMan.FillControl(ctrl, i);
                    ctrl.ImageSel = plugin.Images[ImageStore.ImageListEnum.CHECK];
                    ctrl.ImageUnsel = plugin.Images[ImageStore.ImageListEnum.UNCHECK];
                    // Each click passes through ctrl_OnFireClick, which can cancel it to keep
                    // relays exclusive.
                    ctrl.OnFireClick += new CancelEventHandler(ctrl_OnFireClick);
                    VariableData var = plugin.VarManager.GetVarData(ctrl.VarName);
                    // A control whose variable name is unknown to the manager keeps its default
                    // value.
                    if (var != null)
                        ctrl.SetValue(var.WriteValue);
                    panLayout.Controls.Add(ctrl);
                }
            }
            else
            {
                // With no banks the panel shows only this message and no relay controls.
                Label lbl = new Label();
                lbl.Text = T.Get("%RELAY.NOBANKS%", "No banks are available");
                panLayout.Controls.Add(lbl);
            }

            plugin.PropertyGrid.SetPropertyReadOnly("FirmWare", true);

            alreadyDone = true; // need to be here for avoiding indefinite loop with PropertyGrid control

            ResizeControls();
        }

        /// <summary>
        /// When multiple selection is off, cancels the click if the clicked control's shown mask
        /// shares a bit with any other relay control's mask. Example: masks 0b0101 and 0b0100 give
        /// 0b0100 &gt; 0, so the click is cancelled, while 0b0101 and 0b0010 give 0 and the click
        /// proceeds.
        /// </summary>
        private void ctrl_OnFireClick(object sender, CancelEventArgs e)
        {
            if (!Config.ConfigStore.Settings.InOut.AllowMultipleSelection)
            {
                RelayControl thisCtrl = sender as RelayControl;
                if (thisCtrl != null)
                {
                    // The relays are the bits of the masks the onShow rules show, not of the stored values.
                    ReleInOutManager releMan = new ReleInOutManager(Config.ConfigStore.Settings, plugin.VarManager);
                    int thisValue = releMan.ApplyOnShowRule(thisCtrl.VarName, thisCtrl.GetValue());
                    foreach (Control ctrl2 in panLayout.Controls)
                    {
                        if (ctrl2 is RelayControl && ctrl2 != thisCtrl)
                        {
                            if ((thisValue & releMan.ApplyOnShowRule(((RelayControl)ctrl2).VarName, ((RelayControl)ctrl2).GetValue())) > 0)
                            {
                                e.Cancel = true;
                                return;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the labels "Relay 1" to "Relay nr"; nr of 0 gives an empty array.
        /// </summary>
        private string[] GetRelayDescriptions(int nr)
        {
            string[] strArray = new string[nr];
            for (int i = 0; i < nr; i++)
            {
                strArray[i] = T.Get("%RELAY.RELAY%", "Relay") + " " + (i + 1).ToString();
            }
            return strArray;
        }

        /// <summary>
        /// Every bank receives every control's value, so all banks end up with the same relay
        /// settings. A bank that lacks the variable is skipped for it.
        /// </summary>
        private void ApplyRelaysConfToBanks()
        {
            foreach (Bank bank in Config.ConfigStore.Banks.Values)
            {
                foreach (RelayControl relayControl in panLayout.Controls)
                {
                    VarArray.Variable var = bank.GetVardata(relayControl.VarName);
                    if (var != null)
                        var.WValue = relayControl.GetValue();
                }
            }
        }

        /// <summary>
        /// Removing with new delegate instances works because delegates compare equal by target and
        /// method. The page is then removed from the container by its context key.
        /// </summary>
        private void ExitDoc()
        {
            ApplyRelaysConfToBanks();
            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageChanged -= new GUIEngine.WorkBench.DocumentContainer.EventPageChangedDelegate(DocumentContainer_PageChanged);
            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageCloseRequest -= new GUIEngine.WorkBench.DocumentContainer.EventPageCloseRequestDelegate(DocumentContainer_PageCloseRequest);
            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageLoaded -= new GUIEngine.WorkBench.DocumentContainer.EventPageLoadedDelegate(DocumentContainer_PageLoaded);
            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.Remove(plugin.Context, plugin.Context + ".Relays");
        }

        private void InitLang()
        {
            chkEnable.Text = T.Get("%RELAY.ENABLE%", "Press here to enable modification");
        }

        #endregion

        /// <summary>
        /// Disposes the designer container, if any, then the base panel.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// panLayout is created disabled, which is why the relays cannot be changed until chkEnable
        /// is clicked.
        /// </summary>
        private void InitializeComponent()
        {
            this.panLayout = new System.Windows.Forms.FlowLayoutPanel();
            this.chkEnable = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // panLayout
            this.panLayout.AutoScroll = true;
            this.panLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panLayout.Enabled = false;
            this.panLayout.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.panLayout.Location = new System.Drawing.Point(0, 24);
            this.panLayout.Name = "panLayout";
            this.panLayout.Size = new System.Drawing.Size(666, 378);
            this.panLayout.TabIndex = 0;
            this.panLayout.WrapContents = false;
            this.panLayout.Resize += new System.EventHandler(this.panLayout_Resize);
            // chkEnable
            this.chkEnable.Appearance = System.Windows.Forms.Appearance.Button;
            this.chkEnable.BackColor = System.Drawing.Color.Transparent;
            this.chkEnable.Dock = System.Windows.Forms.DockStyle.Top;
            this.chkEnable.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkEnable.ForeColor = System.Drawing.Color.DarkRed;
            this.chkEnable.Location = new System.Drawing.Point(0, 0);
            this.chkEnable.Margin = new System.Windows.Forms.Padding(0);
            this.chkEnable.Name = "chkEnable";
            this.chkEnable.Size = new System.Drawing.Size(666, 24);
            this.chkEnable.TabIndex = 1;
            this.chkEnable.Text = "*Press here to enable modification";
            this.chkEnable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.chkEnable.UseVisualStyleBackColor = false;
            this.chkEnable.Click += new System.EventHandler(this.chkEnable_Click);
            // RelaysDocument
            this.Controls.Add(this.panLayout);
            this.Controls.Add(this.chkEnable);
            this.Name = "RelaysDocument";
            this.Size = new System.Drawing.Size(666, 402);
            this.ResumeLayout(false);
        }

    }
}
