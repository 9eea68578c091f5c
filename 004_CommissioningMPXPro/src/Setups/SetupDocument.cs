// The MPXPro plug-in's Setups page, written from 005's Setups/SetupDocument.cs (its members name the PJEZ
// plug-in's own types): the same page over MPXProPlugin, its Config, VarArray and Setup.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using CommissioningCommon;
using GUIEngine;
using static CommissioningMPXPro.Config;
using System.Drawing;


namespace CommissioningMPXPro.Setups
{
    /// <summary>
    /// A Panel shown as a workbench document page that lists variables per setup and lets the user
    /// add, remove and rename setups, and copy or move variables between them. The constructor
    /// subscribes to the container's shared page events, and each handler reacts only when the
    /// event's NAME matches this page. Loading takes a snapshot of the variable values; closing
    /// writes that snapshot back and unsubscribes.
    /// </summary>
    public class SetupDocument : Panel, GUIEngine.WorkBench.DocumentContainer.IDocumentView, ObjectStore.state.IManagedDocument, CommissioningCommon.IModule
    {
        /// <summary>
        /// These tags are read by menu_ItemClicked. Only MENUNEW starts an action. Remove and
        /// rename work through the per-setup submenu items and their own click handlers.
        /// </summary>
        private const string MENUNEW = "new";
        private const string MENUDEL = "del";
        private const string MENUREN = "ren";
        private MPXProPlugin plugin;
        /// <summary>
        /// Holds the text of the last clicked setup button. button_DragDrop uses it as the source
        /// of a drag.
        /// </summary>
        private String currentSetup = "";
        private Boolean working;
        /// <summary>
        /// Makes the first button click refill the table even when usrVarList already shows that
        /// setup. button_Click clears it.
        /// </summary>
        private Boolean first = true;
        private Boolean isOnClose;
        /// <summary>
        /// Filled by BackupVarManager when the page loads. RestoreVarManager reads it back on
        /// close.
        /// </summary>
        private VarArray backupVarManager;
        private System.ComponentModel.IContainer components;
        private VarListSetupControl usrVarList;
        private ToolStrip tsSetups;
        /// <summary>
        /// Delays InitSetups from page load to the first tick. The tick stops the timer, so it
        /// fires once per Start.
        /// </summary>
        private Timer tmrDelay;

        #region " DocumentContainer "
        public GUIEngine.IGUIEngine SetGUIEngine
        {
            set { throw new Exception("The method or operation is not implemented."); }
        }
        public object MdiParent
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
        /// The panel itself is the content the container displays.
        /// </summary>
        public object InnerForm
        {
            get { return this; }
        }

        bool GUIEngine.WorkBench.DocumentContainer.IDocumentView.Visible
        {
            get { return this.Visible; }
            set { this.Visible = value; }
        }

        #region " IWBDocumentView Membri di "

        public int DocType
        {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        public string DocName
        {
            get { return "Setup"; }
        }
        
        #endregion

        public bool Modified
        {
            get { return true; }
            set { }
        }

        public string FileName
        {
            get { throw new Exception("The method or operation is not implemented."); }
            set { throw new Exception("The method or operation is not implemented."); }
        }

        public ObjectStore.state.GenericItemReference ItemReference
        {
            get { throw new Exception("The method or operation is not implemented."); }
            set { throw new Exception("The method or operation is not implemented."); }
        }

        /// <summary>
        /// Yes saves through plugin.Save2CW(false) and returns true, unless no model is set or the
        /// user changed the firmware; then a warning is shown and the close is refused. No returns
        /// true without saving. Cancel refuses the close. isOnClose stays true only when the close
        /// is accepted.
        /// </summary>
        public bool ApplicativeClose(bool onClose)
        {
            Util.LogIt(Util.LogLevel.INFO, "RelayDocument.ApplicativeClose onClose:{0}", onClose);
            isOnClose = true;
            DialogResult dr = MessageBox.Show(T.Get("%FILEMANAGEMENT.SAVEBEFOREEXIT%", "Save project before exit?"), T.Get("%FILEMANAGEMENT.SAVEPROJECT%", "Save project"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            switch (dr)
            {
                case DialogResult.Yes:
                    // An empty ModelName means no model has been chosen yet.
                    if (Config.ConfigStore.ModelName == "" || Config.ConfigStore.UserChangedFW)
                    {
                        MessageBox.Show(T.Get("%PLUGIN.SELECTMODELBEFORESAVE%", "No model has been selected or release firmware was changed. Please select a model before to save project"), T.Get("%PLUGIN.SELECTMODELBEFORESAVETITLE%", "Select model before save"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        isOnClose = false;
                        return false;
                    }
                    plugin.Save2CW(false);
                    return true;
                case DialogResult.No:
                    return true;
                case DialogResult.Cancel:
                    isOnClose = false;
                    return false;
            }
            // Reached only for a dialog result outside the three cases above, which is treated
            // like Cancel.
            isOnClose = false;
            return false;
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
        }


        public bool CanClose()
        {
            return true;
        }
        /// <summary>
        /// Values are restored before ExitDoc removes the page and drops the event handlers, and
        /// disposal comes last.
        /// </summary>
        public void Close()
        {
            RestoreVarManager();
            ExitDoc();
            Dispose(true);
        }

        #region " IModule Membri di "

        /// <summary>
        /// Rebuilds the setup buttons, which also selects the first setup again.
        /// </summary>
        public void UpdateWorkspace()
        {
            Util.LogIt(Util.LogLevel.DEBUG, "CategoryDocument.UpdateWorkspace");
            InitSetups();
        }

        public void UpdateUserRight()
        {
            Util.LogIt(Util.LogLevel.DEBUG, "CategoryDocument.UpdateUserRight");
            // Buttons are rebuilt before the table is refilled, so the refill uses the setup that
            // was just reselected.
            InitSetups();
            usrVarList.FillTable();
        }

        public void EnableHelp(CommissioningCommon.Help help)
        {
            Util.LogIt(Util.LogLevel.DEBUG, "CategoryDocument.EnableHelp");
            help.EnablePanelHelp(this);
        }

        public void UpdateView()
        {
            Util.LogIt(Util.LogLevel.DEBUG, "CategoryDocument.UpdateView");
            // Limits are recomputed before the refill so the table shows current minimum and
            // maximum values.
            plugin.VarManager.UpdateMinMax();
            usrVarList.FillTable();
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
            get { return null; }
            set { }
        }

        #endregion
        #endregion

        public void UpdateFromOT() { }

        /// <summary>
        /// In design mode the constructor returns before the cast, InitializeComponent and the
        /// subscriptions. The three container events are shared by all pages, so each handler
        /// checks the page name.
        /// </summary>
        public SetupDocument(Plugin.IPluginInterface plugin)
        {
            Util.LogIt(Util.LogLevel.WARNING, "SetupDocument Created");
            if (DesignMode)
                return;
            this.plugin = (MPXProPlugin)plugin;
            InitializeComponent();

            this.plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageChanged += new GUIEngine.WorkBench.DocumentContainer.EventPageChangedDelegate(DocumentContainer_PageChanged);
            this.plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageCloseRequest += new GUIEngine.WorkBench.DocumentContainer.EventPageCloseRequestDelegate(DocumentContainer_PageCloseRequest);
            this.plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageLoaded += new GUIEngine.WorkBench.DocumentContainer.EventPageLoadedDelegate(DocumentContainer_PageLoaded);
        }

        /// <summary>
        /// Fires for any page change. Only a change to this page's name, plugin.Name + ".Setup",
        /// activates it. Any exception from activation is caught and ignored.
        /// </summary>
        private void DocumentContainer_PageChanged(object sender, GUIEngine.WorkBench.IEventElementParams otherElements)
        {

            string argName = (string)otherElements["NAME"];
            if (plugin.Name + "." + DocName == argName)
            {
                try
                {
                    SetupDocument_Activated(sender);
                }
                catch(Exception)
                { 
                }
            }
        }
        /// <summary>
        /// Restores values and leaves the page. The cancel argument is not touched, so this handler
        /// never cancels the close.
        /// </summary>
        private void DocumentContainer_PageCloseRequest(
            object sender,
            GUIEngine.WorkBench.ControlEventArgs.ITabControlCancelEventArgs e,
            GUIEngine.WorkBench.IEventElementParams otherElements
        )
        {

            string argName = (string)otherElements["NAME"];
            if (plugin.Name + "." + DocName == argName)
            {
                SetupDocument_FormClosing(sender, e);
            }
        }

        /// <summary>
        /// A load of this page runs SetupDocument_Load. Loads of other pages are ignored.
        /// </summary>
        private void DocumentContainer_PageLoaded(GUIEngine.WorkBench.IEventElementParams otherElements)
        {
            string argName = (string)otherElements["NAME"];
            if (plugin.Name + "." + DocName == argName)
            {
                SetupDocument_Load();
            }
        }


        /// <summary>
        /// The list works directly on the plugin's VarManager, so edits made in line change the
        /// live variable data that RestoreVarManager later overwrites.
        /// </summary>
        private void InitUserControls()
        {
            Util.LogIt(Util.LogLevel.DEBUG, "SetupDocument.InitUserControls");
            usrVarList.VarManager = plugin.VarManager;
            usrVarList.Plugin = plugin;
            usrVarList.EditInLine = true;
            plugin.PropertyGrid.SetPropertyReadOnly("FirmWare", false);
        }
        /// <summary>
        /// Rebuilds the tool strip with a label at index 0 and then one button per setup, in the
        /// order the dictionary enumerates its keys. Each button accepts drops of variable names.
        /// The context menu is rebuilt as well, so its Remove and Rename lists match the current
        /// setups.
        /// </summary>
        private void InitSetups()
        {
            Util.LogIt(Util.LogLevel.DEBUG, "SetupDocument.InitSetups");
            tsSetups.Items.Clear();
            ToolStripLabel label = new ToolStripLabel(T.Get("%SETUPS.SETUPS%", "Setups :"));
            label.ForeColor = Color.DarkBlue;
            tsSetups.Items.Add(label);

            string first = "";
            ToolStripButton tsButton;
            Dictionary<String, Setup> setups = ConfigStore.Setups;
            foreach (String name in setups.Keys)
            {
                if (first == "") first = name;
                tsButton = new ToolStripButton(name);
                tsButton.Name = name;

                tsButton.AllowDrop = true;
                tsButton.Click += new EventHandler(button_Click);
                tsButton.DragDrop += new DragEventHandler(button_DragDrop);
                tsButton.DragEnter += new DragEventHandler(button_DragEnter);
                tsButton.DragOver += new DragEventHandler(button_DragOver);
                tsSetups.Items.Add(tsButton);
            }
            tsSetups.ContextMenuStrip = InitContextMenu();
            // Index 1 is the first setup button. With no setups the strip holds only the label
            // (Count 1), so nothing is selected.
            if (tsSetups.Items.Count > 1)
                tsSetups.Items[1].PerformClick();
            
        }
        /// <summary>
        /// Returns without a prompt when source and destination are the same. When the source is
        /// the defaults setup, CopyVars runs first with its own confirmation.
        /// </summary>
        private void MoveVars(String[] vars, String source, String dest)
        {
            if (source == dest)
                return;
            if (source == plugin.SETUP_NAME_DEFAULTS)
                CopyVars(vars, source, dest);
            Util.LogIt(Util.LogLevel.DEBUG, "SetupDocument.MoveVars Vars.Length:{0} Source:{1} Dest:{2}", vars.Length, source, dest);
            // Nothing changes unless the user answers Yes. After the move the table is refilled,
            // because the setup on screen has lost or gained variables.
            DialogResult dr = Util.MessageBoxList(T.Get("%CATEGORY.MOVEVARS%", "Move Variables"), T.Get("%CATEGORY.VARMOVED%", "Following variables will be moved from {0} to {1}:", source, dest), T.Get("%CATEGORY.CONTINUE%", "Continue?"), vars);
            if (dr == DialogResult.Yes)
            {
                foreach (string varn in vars)
                {
                    Setup.MoveVar(varn, ConfigStore.Setups[source], ConfigStore.Setups[dest]);
                }
                usrVarList.FillTable();
            }
        }
        /// <summary>
        /// Same confirmation as MoveVars, but Setup.CopyVar leaves the source setup unchanged.
        /// </summary>
        private void CopyVars(String[] vars, String source, String dest)
        {
            if (source == dest)
                return;
            Util.LogIt(Util.LogLevel.DEBUG, "SetupDocument.CopyVars Vars.Length:{0} Source:{1} Dest:{2}", vars.Length, source, dest);
            DialogResult dr = Util.MessageBoxList(T.Get("%CATEGORY.COPYVAR%", "Copy Variables"), T.Get("%CATEGORY.VARCOPIED%", "Following variables will be copied from {0} to {1}", source, dest), T.Get("%CATEGORY.CONTINUE%", "Continue?"), vars);
            if (dr == DialogResult.Yes)
            {
                foreach (string varn in vars)
                {
                    Setup.CopyVar(varn, ConfigStore.Setups[source], ConfigStore.Setups[dest]);
                }
            }
        }



        /// <summary>
        /// Lets the list finish its own close work first. Removing a newly created delegate works
        /// because delegates compare equal when they have the same target and method. The page is
        /// then removed under plugin.Context + ".Setup".
        /// </summary>
        private void ExitDoc()
        {
            usrVarList.BeforeCloseOperations();

            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageChanged -= new GUIEngine.WorkBench.DocumentContainer.EventPageChangedDelegate(DocumentContainer_PageChanged);
            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageCloseRequest -= new GUIEngine.WorkBench.DocumentContainer.EventPageCloseRequestDelegate(DocumentContainer_PageCloseRequest);
            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageLoaded -= new GUIEngine.WorkBench.DocumentContainer.EventPageLoadedDelegate(DocumentContainer_PageLoaded);

            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.Remove(plugin.Context, plugin.Context + "." + DocName);
        }

        /// <summary>
        /// Matches variables to the backup by name. A variable with no entry in the snapshot keeps
        /// its current values. For the others, the read and write values and visibilities are
        /// written back.
        /// </summary>
        private void RestoreVarManager()
        {
            Util.LogIt(Util.LogLevel.DEBUG, "CategoryDocument.RestoreVarManager");
            foreach (VariableData vd in plugin.VarManager.GetVariables().Values)
            {
                VarArray.Variable vda = backupVarManager.GetVardata(vd.Name);
                if (vda != null)
                {
                    vd.ReadValue = vda.RValue;
                    vd.WriteValue = vda.WValue;
                    vd.ReadVisibility = vda.RVisibility;
                    vd.WriteVisibility = vda.WVisibility;
                }
            }
        }
        /// <summary>
        /// Each call builds a new VarArray, so the previous snapshot is dropped. Every current
        /// variable is stored with its write and read value, visibility, uploadability and
        /// first-startup flag.
        /// </summary>
        private void BackupVarManager()
        {
            Util.LogIt(Util.LogLevel.DEBUG, "CategoryDocument.BackupVarManager");
            this.backupVarManager = new VarArray();
            foreach (VariableData vd in plugin.VarManager.GetVariables().Values)
            {
                backupVarManager.AddVariable(new VarArray.Variable(vd.Name, vd.WriteValue, vd.WriteVisibility, vd.WriteUploadability, vd.WriteFirstStartup, vd.ReadValue, vd.ReadVisibility, vd.ReadUploadability, vd.ReadFirstStartup));
            }
        }

        /// <summary>
        /// Order matters here. InitVarManager and UpdateMinMax run before the backup, so the
        /// snapshot holds the freshly initialised values. InitUserControls follows, so the list
        /// receives that manager. The timer then builds the setup buttons after the page has
        /// loaded.
        /// </summary>
        private void SetupDocument_Load()
        {
            Util.LogIt(Util.LogLevel.DEBUG, "SetupDocument_Load");
            if (DesignMode)
                return;
            plugin.InitVarManager();
            plugin.VarManager.UpdateMinMax();
            BackupVarManager();
            InitUserControls();
            tmrDelay.Start();
        }

        private void SetupDocument_Activated(object sender)
        {
            // Hands this page to the plugin so it can set up its menus while the page is active.
            plugin.SetMenu(this);
        }

        private void tmrDelay_Tick(object sender, EventArgs e)
        {
            Util.LogIt(Util.LogLevel.DEBUG, "SetupDocument.tmrDelay_Tick");
            tmrDelay.Stop();
            InitSetups();
        }
        /// <summary>
        /// Records the clicked setup as the drag source. The table is refilled only on a change of
        /// setup or on the first click. All buttons are unchecked and the clicked one checked; the
        /// label is skipped because the "as" cast returns null for it.
        /// </summary>
        private void button_Click(object sender, System.EventArgs e)
        {
            Util.LogIt(Util.LogLevel.DEBUG, "SetupDocument.button_Click");
            ToolStripButton button = (ToolStripButton)sender;
            currentSetup = button.Text;
            if (usrVarList.CurrentSetup != button.Text || first)
            {
                usrVarList.CurrentSetup = button.Text;
                usrVarList.FillTable();
            }
            foreach (ToolStripItem item in tsSetups.Items)
            {
                ToolStripButton check = item as ToolStripButton;
                if (check != null)
                    check.Checked = false;
            }
            button.Checked = true;
            first = false;
        }

        private void usrVarList_OnSelectedVariable(VariableData var)
        {
        }

        private void usrVarList_OnNeedRefreshSetupList()
        {
            Util.LogIt(Util.LogLevel.DEBUG, "SetupDocument.usrVarList_OnNeedRefreshSetupList");
            InitSetups();
        }

        private void SetupDocument_FormClosing(object sender, GUIEngine.WorkBench.ControlEventArgs.ITabControlCancelEventArgs e)
        {
            RestoreVarManager();
            ExitDoc();
        }
        /// <summary>
        /// New is always enabled. Remove and Rename each get one submenu entry per setup whose
        /// Erasable is true, and each is disabled when it has none. For example, with a
        /// non-erasable defaults setup and an erasable "A", both submenus hold only "A".
        /// </summary>
        private ContextMenuStrip InitContextMenu()
        {
            Util.LogIt(Util.LogLevel.DEBUG, "SetupDocument.InitContextMenu");
            ContextMenuStrip cms = new ContextMenuStrip();
            ToolStripMenuItem miNew = new ToolStripMenuItem(T.Get("%CATEGORY.NEW%", "New"));
            miNew.Tag = MENUNEW;
            cms.Items.Add(miNew);

            ToolStripMenuItem miDel = new ToolStripMenuItem(T.Get("%CATEGORY.REMOVE%", "Remove"));
            miDel.Tag = MENUDEL;
            ToolStripMenuItem miRen = new ToolStripMenuItem(T.Get("%CATEGORY.RENAME%", "Rename"));
            miRen.Tag = MENUREN;

            Dictionary<String, Setup> setups = ConfigStore.Setups;
            foreach (Setup setup in setups.Values)
            {
                // A setup that is not erasable appears in neither submenu, so it can be neither
                // removed nor renamed from here.
                if (!setup.Erasable)
                    continue;
                {
                    ToolStripMenuItem item = new ToolStripMenuItem(setup.Name);
                    item.Click += new EventHandler(itemDel_Click);
                    miDel.DropDownItems.Add(item);

                }
                {
                    ToolStripMenuItem item = new ToolStripMenuItem(setup.Name);
                    item.Click += new EventHandler(itemRen_Click);
                    miRen.DropDownItems.Add(item);

                }
            }
            miDel.Enabled = miDel.DropDownItems.Count > 0;
            miRen.Enabled = miRen.DropDownItems.Count >0;

            cms.Items.Add(miDel);
            cms.Items.Add(miRen);

            cms.ItemClicked += new ToolStripItemClickedEventHandler(menu_ItemClicked);
            return cms;
        }
        private void itemDel_Click(object sender, System.EventArgs e)
        {
            ToolStripMenuItem item = (ToolStripMenuItem)sender;
            DialogResult dr = MessageBox.Show(T.Get("%SETUPS.REMOVESETUPADVICE%", "Are you sure to remove setup?"), T.Get("%SETUPS.REMOVESETUPADVICETITLE%", "Remove Setup"), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (dr == DialogResult.Yes)
            {
                // The entry's text is the dictionary key. InitSetups then rebuilds the buttons and
                // selects the first setup again.
                ConfigStore.Setups.Remove(item.Text);
                InitSetups();
            }
        }
        private void itemRen_Click(object sender, System.EventArgs e)
        {
            ToolStripMenuItem item = (ToolStripMenuItem)sender;
            SimpleTextEditor edName = new SimpleTextEditor();
            edName.Text = T.Get("%SETUPS.SETUPS%", "Setup");
            edName.Question = T.Get("%SETUPS.NAME%", "Name");
            edName.Value = item.Text;
            edName.Location = Util.GetSafeWinLocation(edName, Control.MousePosition);
            edName.ShowDialog(this);
            // Keeping the same name is accepted and simply re-adds the setup under the same key.
            if (edName.DialogResult == DialogResult.OK && (edName.Value == item.Text || !ConfigStore.Setups.ContainsKey(edName.Value)))
            {
                Setup setup = ConfigStore.Setups[item.Text];
                ConfigStore.Setups.Remove(item.Text);
                setup.Name = edName.Value;
                // A name that already exists as a key was refused above, since Dictionary.Add
                // rejects duplicate keys.
                ConfigStore.Setups.Add(edName.Value, setup);
            }
            // Runs on Cancel as well, so the buttons and the selection are rebuilt in every case.
            InitSetups();
        }
        private void menu_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // Tags are the MENU constants set in InitContextMenu, so the ToString values match the
            // case labels.
            switch (e.ClickedItem.Tag.ToString())
            {
                case MENUNEW:
                    SimpleTextEditor edLabel = new SimpleTextEditor();
                    edLabel.Text = T.Get("%SETUPS.SETUP%", "Setup");
                    edLabel.Question = T.Get("%SETUPS.NAME%", "Name");
                    edLabel.Location = Util.GetSafeWinLocation(edLabel, Control.MousePosition);
                    DialogResult dr = edLabel.ShowDialog(this);
                    // An empty name is ignored, and so is a name already used by another
                    // setup.
                    if (dr == DialogResult.OK && edLabel.Value != "" && !ConfigStore.Setups.ContainsKey(edLabel.Value))
                    {
                        // The setup is stored under the name the user typed, which is also passed
                        // to the new Setup.
                        ConfigStore.Setups.Add(edLabel.Value, new Setup(edLabel.Value));
                        InitSetups();
                    }
                    break;
                case MENUDEL:
                    break;

            }
        }

        private void button_DragEnter(object sender, DragEventArgs e)
        {
            // Accepting every effect on enter and over lets any drag be dropped on a setup button.
            e.Effect = DragDropEffects.All;
        }
        private void button_DragOver(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.All;
        }
        /// <summary>
        /// Expects the dragged names as a string array stored under the "System.String[]" format.
        /// The source is the setup currently shown. Both menu items share one list, laid out as
        /// source, destination, then the names. Copy is enabled when the destination differs from
        /// the source and is not the defaults setup. Move also needs a source other than defaults.
        /// Dragging from "A" onto the defaults button disables both.
        /// </summary>
        private void button_DragDrop(object sender, DragEventArgs e)
        {
            string[] vars = (string[])e.Data.GetData("System.String[]");

            string source = currentSetup;
            string dest = ((ToolStripButton)sender).Text;
            List<String> data = new List<String>();
            data.Add(source);
            data.Add(dest);
            data.AddRange(vars);
            bool enabled = plugin.SETUP_NAME_DEFAULTS != dest && source != dest ;
            ContextMenuStrip cms = new ContextMenuStrip();
            ToolStripMenuItem miCopy = new ToolStripMenuItem(T.Get("%SETUPS.COPY%", "Copy"));
            miCopy.Click += new EventHandler(copy_Click);
            miCopy.Tag = data;
            miCopy.Enabled = enabled;

            ToolStripMenuItem miMove = new ToolStripMenuItem(T.Get("%SETUPS.MOVE%", "Move"));
            miMove.Click += new EventHandler(move_Click);
            miMove.Tag = data;
            miMove.Enabled = enabled && source != plugin.SETUP_NAME_DEFAULTS;

            cms.Items.Add(miCopy);
            cms.Items.Add(miMove);
            
            // DragEventArgs X and Y are screen coordinates, which is what Show(int, int) expects.
            cms.Show(e.X, e.Y);
        }
        private void move_Click(object sender, System.EventArgs e)
        {
            ToolStripMenuItem item = (ToolStripMenuItem)sender;
            // Unpacks the list built in button_DragDrop: index 0 is the source, index 1 the
            // destination, and the rest are variable names.
            List<String> vars = (List<String>)item.Tag;
            string source = vars[0];
            string dest = vars[1];
            vars.RemoveRange(0,2);
            String[] varsArray = vars.ToArray();
            MoveVars(varsArray, source, dest);
        }
        private void copy_Click(object sender, System.EventArgs e)
        {
            ToolStripMenuItem item = (ToolStripMenuItem)sender;
            // Same layout as in move_Click. RemoveRange changes the list stored in the Tag, which
            // is shared with the Move item.
            List<String> vars = (List<String>)item.Tag;
            string source = vars[0];
            string dest = vars[1];
            vars.RemoveRange(0,2);
            String[] varsArray = vars.ToArray();
            CopyVars(varsArray, source, dest);
        }

        protected override void Dispose(bool disposing)
        {
            // The components container owns tmrDelay, so disposing it also disposes the timer.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// usrVarList is added before tsSetups, so the bottom-docked strip is laid out first and
        /// the Fill-docked list takes the remaining area.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tsSetups = new ToolStrip();
            this.tmrDelay = new Timer(this.components);
            this.usrVarList = new VarListSetupControl();
            this.SuspendLayout();
            // 
            // tsSetups
            // 
            this.tsSetups.AllowDrop = true;
            this.tsSetups.Dock = DockStyle.Bottom;
            this.tsSetups.Location = new Point(0, 360);
            this.tsSetups.Name = "tsCategories";
            this.tsSetups.Size = new Size(720, 25);
            this.tsSetups.TabIndex = 5;
            // 
            // tmrDelay
            // 
            this.tmrDelay.Tick += new EventHandler(this.tmrDelay_Tick);
            // 
            // usrVarList
            // 
            this.usrVarList.Dock = DockStyle.Fill;
            this.usrVarList.Location = new Point(0, 0);
            this.usrVarList.Name = "usrVarList";
            this.usrVarList.Size = new Size(720, 360);
            this.usrVarList.TabIndex = 4;
            this.usrVarList.OnSelectedVariable += new VarListSetupControl.OnSelectedVariableDelegate(this.usrVarList_OnSelectedVariable);
            this.usrVarList.OnNeedRefreshSetupList += new VarListSetupControl.OnNeedRefreshSetupListDelegate(this.usrVarList_OnNeedRefreshSetupList);
            // 
            // SetupDocument
            // 
            this.Controls.Add(this.usrVarList);
            this.Controls.Add(this.tsSetups);
            this.Name = "SetupDocument";
            this.Size = new Size(720, 385);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
