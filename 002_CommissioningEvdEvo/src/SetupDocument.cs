/*
 * A workbench document panel that lists the setups held in ConfigStore.Setups as buttons on a
 * bottom tool strip, and shows the variables of the selected setup in a VarListSetupControl. Its
 * context menu creates, removes and renames setups, and dropping variables on a setup button
 * offers to copy or move them there from the selected setup. The constructor subscribes to the
 * shared DocumentContainer events, and each handler acts only when the event's NAME is this
 * plugin's name plus ".Setup". On load the plugin's VarManager is initialized and snapshotted, and
 * a one-shot timer then builds the buttons. Closing writes the snapshot back into the VarManager,
 * detaches the handlers and removes the page.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.Remoting;


using GUIEngine;
using GUIEngine.WorkBench;
using GUIEngine.WorkBench.DocumentContainer;
using GUIEngine.WorkBench.ControlEventArgs;
using CommissioningCommon;
using Help = CommissioningCommon.Help;
using static CommissioningEvdEvo.Config;
using File2CFHelper;
using ObjectStore.state;

namespace CommissioningEvdEvo
{
    namespace Setups
    {
        public class SetupDocument : Panel, IDocumentView, IManagedDocument, IModule
        {
            /// <summary>
            /// Tags on the top-level context menu entries, read back in menu_ItemClicked.
            /// </summary>
            private const string MENUNEW = "new";
            private const string MENUDEL = "del";
            private const string MENUREN = "ren";

            private System.ComponentModel.IContainer components;
            private VarListSetupControl usrVarList;
            private System.Windows.Forms.ToolStrip tsSetups;
            /// <summary>
            /// One-shot timer: started in SetupDocument_Load and stopped on its first tick, so the
            /// setup buttons are built after loading has finished.
            /// </summary>
            private System.Windows.Forms.Timer tmrDelay;

            private EvdEvoPlugin plugin;
            private bool working;
            /// <summary>
            /// Set at the start of ApplicativeClose and reset to false on each path that returns
            /// false, so it stays true only while a close goes ahead.
            /// </summary>
            private bool isOnClose;
            /// <summary>
            /// Snapshot of the VarManager taken on load; RestoreVarManagerValues writes it back
            /// when the document closes.
            /// </summary>
            private VarArray backupVarManager;
            /// <summary>
            /// Text of the last clicked setup button; drag and drop uses it as the source setup.
            /// </summary>
            private string currentSetup = "";
            /// <summary>
            /// Makes the first button click refill the table even when usrVarList already has that
            /// setup selected.
            /// </summary>
            private bool first = true;

            #region "Designer"
            protected override void Dispose(bool disposing)
            {
                if (disposing && (components != null))
                {
                    components.Dispose();
                }
                base.Dispose(disposing);
            }

            /// <summary>
            /// usrVarList is added before the bottom-docked strip, so the strip claims its space
            /// first and the list fills the rest.
            /// </summary>
            private void InitializeComponent()
            {
                this.components = new System.ComponentModel.Container();
                this.tsSetups = new System.Windows.Forms.ToolStrip();
                this.tmrDelay = new System.Windows.Forms.Timer(this.components);
                this.usrVarList = new VarListSetupControl();
                this.SuspendLayout();
                // 
                // tsSetups
                // 
                this.tsSetups.AllowDrop = true;
                this.tsSetups.Dock = System.Windows.Forms.DockStyle.Bottom;
                this.tsSetups.Location = new System.Drawing.Point(0, 360);
                this.tsSetups.Name = "tsCategories";
                this.tsSetups.Size = new System.Drawing.Size(720, 25);
                this.tsSetups.TabIndex = 5;
                // 
                // tmrDelay
                // 
                this.tmrDelay.Tick += new System.EventHandler(this.tmrDelay_Tick);
                // 
                // usrVarList
                // 
                this.usrVarList.Dock = System.Windows.Forms.DockStyle.Fill;
                this.usrVarList.Location = new System.Drawing.Point(0, 0);
                this.usrVarList.Name = "usrVarList";
                this.usrVarList.Size = new System.Drawing.Size(720, 360);
                this.usrVarList.TabIndex = 4;
                this.usrVarList.OnSelectedVariable += new VarListSetupControl.OnSelectedVariableDelegate(this.usrVarList_OnSelectedVariable);
                this.usrVarList.OnNeedRefreshSetupList += new VarListSetupControl.OnNeedRefreshSetupListDelegate(this.usrVarList_OnNeedRefreshSetupList);
                // 
                // SetupDocument
                // 
                this.Controls.Add(this.usrVarList);
                this.Controls.Add(this.tsSetups);
                this.Name = "SetupDocument";
                this.Size = new System.Drawing.Size(720, 385);
                this.ResumeLayout(false);
                this.PerformLayout();
            }
            #endregion

            /// <summary>
            /// In design mode nothing is initialized or subscribed.
            /// </summary>
            public SetupDocument(Plugin.IPluginInterface plugin)
            {
                Util.LogIt(Util.LogLevel.INFO, "SetupDocument Created");
                if (DesignMode) 
                    return;

                this.plugin = (EvdEvoPlugin) plugin;
                InitializeComponent();

                plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageChanged += new EventPageChangedDelegate(DocumentContainer_PageChanged);
                plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageCloseRequest += new EventPageCloseRequestDelegate(DocumentContainer_PageCloseRequest);
                plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageLoaded += new EventPageLoadedDelegate(DocumentContainer_PageLoaded);
            }
            #region "plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer"
            /// <summary>
            /// Events for other pages are ignored; an exception raised while setting the menu is
            /// swallowed so page switching goes on.
            /// </summary>
            void DocumentContainer_PageChanged(object sender, IEventElementParams otherElements)
            {
                string eventType = (string)otherElements["NAME"];

                if ((plugin.Name + "." + this.DocName) == eventType)
                {
                    try
                    {
                        SetupDocument_Activated(sender);
                    }
                    catch (Exception)
                    { }
                }
            }
            /// <summary>
            /// Page close goes through SetupDocument_FormClosing, which restores values and
            /// detaches the document.
            /// </summary>
            void DocumentContainer_PageCloseRequest(object sender, ITabControlCancelEventArgs e, IEventElementParams otherElements)
            {
                string eventType = (string)otherElements["NAME"];

                if ((plugin.Name + "." + this.DocName) == eventType)
                {
                    SetupDocument_FormClosing(sender, e);
                }
            }

            void DocumentContainer_PageLoaded(IEventElementParams otherElements)
            {
                string eventType = (string)otherElements["NAME"];

                if ((plugin.Name + "." + this.DocName) == eventType)
                {
                    SetupDocument_Load();
                }
            }
            #endregion
            #region "IView"
            /// <summary>
            /// Assigning throws; the engine is reached through plugin.PluginManager instead.
            /// </summary>
            public IGUIEngine SetGUIEngine
            {
                set { throw new Exception("The method or operation is not implemented."); }
            }
            #endregion
            #region "IContainerDocument"
            /// <summary>
            /// There is no parent form: the getter returns null and the setter ignores its value.
            /// </summary>
            public object MdiParent
            {
                get
                {
                    return null;
                }
                set
                {
                    return;
                }
            }
            /// <summary>
            /// The panel itself serves as the hosted form.
            /// </summary>
            public object InnerForm
            {
                get { return this; }
            }
            #endregion
            #region "IManagedDocument"
            public int DocType
            {
                get { throw new Exception("The method or operation is not implemented."); }
            }
            public string DocName
            {
                get { return "Setup"; }
            }
            /// <summary>
            /// Always reported as modified; assignments are ignored.
            /// </summary>
            public bool Modified
            {
                get { return true; }
                set { ;}
            }
            public string FileName
            {
                get { throw new Exception("The method or operation is not implemented."); }
                set { throw new Exception("The method or operation is not implemented."); }
            }
            public GenericItemReference ItemReference
            {
                get { throw new Exception("The method or operation is not implemented."); }
                set { throw new Exception("The method or operation is not implemented."); }
            }
            /// <summary>
            /// Asks whether to save before closing. Yes saves through plugin.Save2CW(false) and
            /// returns true, unless no model is selected or the firmware was changed by the user,
            /// in which case an error is shown and false is returned. No returns true without
            /// saving; Cancel or any other result returns false.
            /// </summary>
            public bool ApplicativeClose(bool onClose)
            {
                isOnClose = true;

                DialogResult result = System.Windows.Forms.MessageBox.Show(T.Get("%FILEMANAGEMENT.SAVEBEFOREEXIT%", "Save project before exit?"), T.Get("%FILEMANAGEMENT.SAVEPROJECT%", "Save project"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                switch (result)
                {
                    case DialogResult.Yes:
                        if (ConfigStore.ModelName == "" || ConfigStore.UserChangedFW)
                        {
                            System.Windows.Forms.MessageBox.Show(T.Get("%PLUGIN.SELECTMODELBEFORESAVE%", "No model has been selected or release firmware was changed. Please select a model before to save project"), T.Get("%PLUGIN.SELECTMODELBEFORESAVETITLE%", "Select model before save"), MessageBoxButtons.OK, MessageBoxIcon.Error);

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
                        isOnClose = false; ;
                        return false;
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
            public void ResetClosingStatus() { }
            public bool CanClose()
            {
                return true;
            }
            /// <summary>
            /// Restores values before ExitDoc removes the page, then disposes the panel.
            /// </summary>
            public void Close()
            {
                RestoreVarManagerValues();
                ExitDoc();
                Dispose(true);
            }

            /// <summary>
            /// Rebuilding the buttons also re-selects the first setup.
            /// </summary>
            public void UpdateWorkspace()
            {
                Util.LogIt(Util.LogLevel.DEBUG, "CategoryDocument.UpdateWorkspace");
                InitSetups();
            }

            /// <summary>
            /// Rebuilds the setup buttons and refills the variable table.
            /// </summary>
            public void UpdateUserRight()
            {
                Util.LogIt(Util.LogLevel.DEBUG, "CategoryDocument.UpdateUserRight");
                InitSetups();
                usrVarList.FillTable();

            }
            public void EnableHelp(Help help)
            {
                Util.LogIt(Util.LogLevel.DEBUG, "CategoryDocument.EnableHelp");
                help.EnablePanelHelp(this);
            }
            /// <summary>
            /// Limits are recomputed before the table is refilled, so the shown ranges match the
            /// current state.
            /// </summary>
            public void UpdateView()
            {
                plugin.VarManager.UpdateMinMax();
                usrVarList.FillTable();
            }
            public void DisableFunctionality(Services services)
            { }

            public bool IsWorking()
            {
                return working;
            }

            #endregion
            #region IManagedDocument Members


            public bool[] ColsHidden
            {
                get
                {
                    return null;
                }

                set
                {}
            }
            public void UpdateFromOT() { }
            #endregion
            #region member functions

            /// <summary>
            /// Hands the plugin and its VarManager to the list control, turns on in-line editing
            /// and makes the FirmWare property editable in the plugin's property grid.
            /// </summary>
            void InitUserControls()
            {
                Util.LogIt(Util.LogLevel.VERBOSE, "SetupDocument.InitUserControls");
                usrVarList.VarManager = plugin.VarManager;
                usrVarList.Plugin = plugin;
                usrVarList.EditInLine = true;
                plugin.PropertyGrid.SetPropertyReadOnly("FirmWare", false);

            }
            /// <summary>
            /// Clears the strip, adds a label at index 0 and then one button per key of
            /// ConfigStore.Setups in enumeration order. The context menu is rebuilt as well, so its
            /// Remove and Rename lists match the current setups. When at least one setup exists,
            /// Items[1] (the first setup button, since the label takes index 0) is clicked to
            /// select it.
            /// </summary>
            void InitSetups()
            {
                Util.LogIt(Util.LogLevel.VERBOSE, "SetupDocument.InitSetups");
                tsSetups.Items.Clear();

                ToolStripLabel lbl = new ToolStripLabel(T.Get("%SETUPS.SETUPS%", "Setups :"));
                lbl.ForeColor = Color.DarkBlue;
                tsSetups.Items.Add(lbl);

                string first = "";

                foreach (string setup in ConfigStore.Setups.Keys)
                {
                    if (first == "")
                        first = setup;

                    ToolStripButton nItem = new ToolStripButton(setup);
                    nItem.Name = setup;
                    nItem.AllowDrop = true;


                    nItem.Click += new EventHandler(button_Click);
                    nItem.DragDrop += new DragEventHandler(button_DragDrop);
                    nItem.DragEnter += new DragEventHandler(button_DragEnter);
                    nItem.DragOver+= new DragEventHandler(button_DragOver);

                    tsSetups.Items.Add(nItem);

                }
                tsSetups.ContextMenuStrip = InitContextMenu();
                
                if (tsSetups.Items.Count > 1)
                    tsSetups.Items[1].PerformClick();
            }
            /// <summary>
            /// Returns at once when source and destination are the same. When the source is
            /// plugin.SETUP_NAME_DEFAULTS, CopyVars runs with its own prompt before the move prompt
            /// below.
            /// </summary>
            void MoveVars(string[] vars, string source, string dest)
            {
                if (source == dest)
                    return;

                if (source == plugin.SETUP_NAME_DEFAULTS)
                {
                    CopyVars(vars, source, dest);
                }

                Util.LogIt(Util.LogLevel.VERBOSE, "SetupDocument.MoveVars Vars.Length:{0} Source:{1} Dest:{2}", vars.Length, source, dest);

                DialogResult res = Util.MessageBoxList(
                    T.Get("%CATEGORY.MOVEVARS%", "Move Variables"),
                    T.Get("%CATEGORY.VARMOVED%", "Following variables will be moved from {0} to {1}:", source, dest),
                    T.Get("%CATEGORY.CONTINUE%", "Continue?"),
                    vars
                    );

                // Variables move only on Yes, and the table is refilled because the shown setup's
                // contents may have changed.
                if (res == DialogResult.Yes)
                {
                    foreach (string s in vars)
                        Setup.MoveVar(s, ConfigStore.Setups[source], ConfigStore.Setups[dest]);
                    usrVarList.FillTable();
                }
            }
            /// <summary>
            /// Returns at once when source and destination are the same; each variable is copied
            /// only after the user answers Yes.
            /// </summary>
            void CopyVars(string[] vars, string source, string dest)
            {
                if (source == dest)
                    return;

                Util.LogIt(Util.LogLevel.VERBOSE, "SetupDocument.CopyVars Vars.Length:{0} Source:{1} Dest:{2}", vars.Length, source, dest);

                DialogResult res = Util.MessageBoxList(
                    T.Get("%CATEGORY.COPYVAR%", "Copy Variables"),
                    T.Get("%CATEGORY.VARCOPIED%", "Following variables will be copied from {0} to {1}", source, dest),
                    T.Get("%CATEGORY.CONTINUE%", "Continue?"),
                    vars
                    );

                if (res == DialogResult.Yes)
                {
                    foreach (string s in vars)
                        Setup.CopyVar(s, ConfigStore.Setups[source], ConfigStore.Setups[dest]);
                }
            }

            /// <summary>
            /// Lets the list control run its closing steps, detaches the three container handlers
            /// so no further events reach this document, and removes the page keyed by
            /// plugin.Context plus ".Setup".
            /// </summary>
            void ExitDoc()
            {
                usrVarList.BeforeCloseOperations();
                plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageChanged -= DocumentContainer_PageChanged;
                plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageCloseRequest -= DocumentContainer_PageCloseRequest;
                plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageLoaded -= DocumentContainer_PageLoaded;
                plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.Remove(plugin.Context, plugin.Context + "." + this.DocName);                
            }

            /// <summary>
            /// Each call replaces the previous snapshot with a new VarArray.
            /// </summary>
            private void BackupVarManagerValues()
            {

                backupVarManager = new VarArray();
                VarArray.GetFromVarManager(plugin.VarManager, backupVarManager, true, true);
            }


            private void RestoreVarManagerValues()
            {
                VarArray.SetToVarManager(backupVarManager, plugin.VarManager, true, true);
            }
            #endregion
            /// <summary>
            /// The snapshot is taken after InitVarManager and UpdateMinMax, so a restore returns to
            /// the initialized state. Button creation is deferred to tmrDelay.
            /// </summary>
            private void SetupDocument_Load()
            {
                Util.LogIt(Util.LogLevel.VERBOSE, "SetupDocument_Load");
                if (DesignMode)
                    return;

                plugin.InitVarManager();
                plugin.VarManager.UpdateMinMax();

                BackupVarManagerValues();

                InitUserControls();
                tmrDelay.Start();
            }
            /// <summary>
            /// Runs when this page becomes the active one and gives the plugin's menu to this
            /// document.
            /// </summary>
            private void SetupDocument_Activated(object sender)
            {
                plugin.SetMenu(this);
            }
            private void tmrDelay_Tick(object sender, EventArgs e)
            {
                Util.LogIt(Util.LogLevel.VERBOSE, "SetupDocument.tmrDelay_Tick");
                // Stopped before doing any work, so the tick handler runs only once per start.
                tmrDelay.Stop();
                InitSetups();
            }
            /// <summary>
            /// Records the clicked setup as the drag source and refills the table only when the
            /// setup changed or on the first click. Every button is then unchecked, with the label
            /// skipped by the as-cast, and only the clicked one is checked.
            /// </summary>
            void button_Click(object sender, EventArgs e)
            {
                Util.LogIt(Util.LogLevel.VERBOSE, "SetupDocument.button_Click");

                ToolStripButton button = (ToolStripButton)sender;
                
                
                currentSetup = button.Text;
                

                if (usrVarList.CurrentSetup != button.Text || first)
                {
                    usrVarList.CurrentSetup = button.Text;
                    usrVarList.FillTable();
                }

                foreach (ToolStripItem item in this.tsSetups.Items)
                {
                    ToolStripButton btn = item as ToolStripButton;
                    if (btn != null)
                        btn.Checked = false;
                }
                
                button.Checked = true;
                first = false;
            }
            void usrVarList_OnSelectedVariable(VariableData var)
            {}
            /// <summary>
            /// Raised by the list control when the set of setups has changed; the buttons and
            /// context menu are rebuilt.
            /// </summary>
            private void usrVarList_OnNeedRefreshSetupList()
            {
                Util.LogIt(Util.LogLevel.VERBOSE, "SetupDocument.usrVarList_OnNeedRefreshSetupList");
                InitSetups();
            }

            /// <summary>
            /// Restores values and detaches the document; unlike Close, it does not dispose the
            /// panel.
            /// </summary>
            private void SetupDocument_FormClosing(object sender, ITabControlCancelEventArgs e)
            {
                this.RestoreVarManagerValues();
                this.ExitDoc();
            }


            /// <summary>
            /// New is always enabled. Remove and Rename get one submenu entry per Erasable setup
            /// and are disabled when there is none. Submenu entries have their own click handlers,
            /// while menu.ItemClicked receives the top-level entries.
            /// </summary>
            ContextMenuStrip InitContextMenu()
            {
                Util.LogIt(Util.LogLevel.VERBOSE, "SetupDocument.InitContextMenu");
                ContextMenuStrip menu = new ContextMenuStrip();

                ToolStripMenuItem itemNew = new ToolStripMenuItem(T.Get("%CATEGORY.NEW%", "New"));
                itemNew.Tag = MENUNEW;
                menu.Items.Add(itemNew);

                ToolStripMenuItem itemDel = new ToolStripMenuItem(T.Get("%CATEGORY.REMOVE%", "Remove"));
                itemDel.Tag = MENUDEL;

                ToolStripMenuItem itemRen = new ToolStripMenuItem(T.Get("%CATEGORY.RENAME%", "Rename"));
                itemRen.Tag = MENUREN;


                foreach (Setup setup in ConfigStore.Setups.Values)
                {
                    if (setup.Erasable)
                    {
                        ToolStripMenuItem item = new ToolStripMenuItem(setup.Name);
                        item.Click += new EventHandler(itemDel_Click);
                        itemDel.DropDownItems.Add(item);

                        ToolStripMenuItem item2 = new ToolStripMenuItem(setup.Name);
                        item2.Click += new EventHandler(itemRen_Click);
                        itemRen.DropDownItems.Add(item2);
                    }
                }
                itemDel.Enabled = itemDel.DropDownItems.Count > 0;
                itemRen.Enabled = itemRen.DropDownItems.Count > 0;


                menu.Items.Add(itemDel);
                menu.Items.Add(itemRen);


                menu.ItemClicked += new ToolStripItemClickedEventHandler(menu_ItemClicked);
                return menu;
            }
            
            /// <summary>
            /// The submenu entry's text is the setup name. After confirmation the setup is removed
            /// and the buttons are rebuilt, which selects the first remaining setup.
            /// </summary>
            void itemDel_Click(object sender, EventArgs e)
            {
                Util.LogIt(Util.LogLevel.VERBOSE, "SetupDocument.itemDel_Click");
                ToolStripMenuItem item = (ToolStripMenuItem)sender;

                DialogResult res = MessageBox.Show(T.Get("%SETUPS.REMOVESETUPADVICE%", "Are you sure to remove setup?"),
                    T.Get("%SETUPS.REMOVESETUPADVICETITLE%", "Remove Setup"), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (res == DialogResult.Yes)
                {
                    ConfigStore.Setups.Remove(item.Text);
                    InitSetups();
                }
            }

            /// <summary>
            /// Opens a name dialog prefilled with the current name. The rename is applied only on
            /// OK when the name is unchanged or not already used. For example, renaming A to B
            /// while B exists does nothing.
            /// </summary>
            void itemRen_Click(object sender, EventArgs e)
            {
                Util.LogIt(Util.LogLevel.VERBOSE, "SetupDocument.itemRen_Click");
                ToolStripMenuItem item = (ToolStripMenuItem)sender;
                
                SimpleTextEditor inputForm = new SimpleTextEditor();
                inputForm.Text = T.Get("%SETUPS.SETUPS%", "Setup");
                inputForm.Question = T.Get("%SETUPS.NAME%", "Name");
                inputForm.Value = item.Text;

                inputForm.Location = Util.GetSafeWinLocation(inputForm, System.Windows.Forms.Control.MousePosition);

                inputForm.ShowDialog(this);

                if (inputForm.DialogResult == DialogResult.OK
                    && (inputForm.Value == item.Text || !ConfigStore.Setups.ContainsKey(inputForm.Value)))
                {
                    // The key has to change too, so the entry is removed and added again under the
                    // new name, with Name updated to match.
                    Setup ss = ConfigStore.Setups[item.Text];
                    ConfigStore.Setups.Remove(item.Text);
                    ss.Name = inputForm.Value;
                    ConfigStore.Setups.Add(inputForm.Value, ss);
                }

                // Rebuilt whether or not the rename was applied.
                InitSetups();
            }

            void menu_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
            {
                Util.LogIt(Util.LogLevel.VERBOSE, "SetupDocument.menu_ItemClicked");
                // Only New acts here; removal and renaming happen in the handlers of their submenu
                // entries.
                switch (e.ClickedItem.Tag.ToString())
                {
                    case MENUNEW:
                        SimpleTextEditor inputForm = new SimpleTextEditor();
                        inputForm.Text = T.Get("%SETUPS.SETUP%", "Setup");
                        inputForm.Question = T.Get("%SETUPS.NAME%", "Name");

                        inputForm.Location = Util.GetSafeWinLocation(inputForm, System.Windows.Forms.Control.MousePosition);

                        DialogResult res = inputForm.ShowDialog(this);
                        // A new setup needs OK, a non-empty name and a name not already used.
                        if (res == DialogResult.OK && inputForm.Value != "" && !ConfigStore.Setups.ContainsKey(inputForm.Value))
                        {
                            ConfigStore.Setups.Add(inputForm.Value, new Setup(inputForm.Value));
                            InitSetups();
                        }
                        break;
                    case MENUDEL:
                        
                        break;
                }
            }

            /// <summary>
            /// Any effect is accepted so that dropping on a setup button is allowed.
            /// </summary>
            void button_DragEnter(object sender, DragEventArgs e)
            {
                e.Effect = DragDropEffects.All;
            }

            void button_DragOver(object sender, DragEventArgs e)
            {
                e.Effect = DragDropEffects.All;
            }

            /// <summary>
            /// Expects the dragged variable names as a string[]. Source, destination and names are
            /// packed into one list, e.g. source S1, destination S2 and names v1, v2 give [S1, S2,
            /// v1, v2], and that list is the Tag of both menu entries. Copy needs a destination
            /// other than the defaults setup and other than the source. Move also needs a source
            /// other than the defaults setup.
            /// </summary>
            void button_DragDrop(object sender, DragEventArgs e)
            {
                Util.LogIt(Util.LogLevel.VERBOSE, "SetupDocument.button_DragDrop");
                string[] data = (string[])e.Data.GetData("System.String[]");
                if (data == null)
                    return;

                string source = currentSetup;
                string dest = ((ToolStripButton)sender).Text;

                List<string> vars = new List<string>();
                vars.Add(source);
                vars.Add(dest);
                vars.AddRange(data);

                bool isAllowed = plugin.SETUP_NAME_DEFAULTS != dest && source != dest;


                ContextMenuStrip menu = new ContextMenuStrip();

                ToolStripMenuItem itemCopy = new ToolStripMenuItem(T.Get("%SETUPS.COPY%", "Copy"));
                itemCopy.Click += new EventHandler(copy_Click);
                itemCopy.Tag = vars;
                itemCopy.Enabled = isAllowed;
                
                ToolStripMenuItem itemMove = new ToolStripMenuItem(T.Get("%SETUPS.MOVE%", "Move"));
                itemMove.Click += new EventHandler(move_Click);
                itemMove.Tag = vars;
                itemMove.Enabled = isAllowed && source != plugin.SETUP_NAME_DEFAULTS;

                menu.Items.Add(itemCopy);
                menu.Items.Add(itemMove);

                // DragEventArgs gives screen coordinates, which is what this Show overload takes.
                menu.Show(e.X, e.Y);

            }

            /// <summary>
            /// Splits the packed Tag list into source, destination and variable names, then moves
            /// them.
            /// </summary>
            void move_Click(object sender, EventArgs e)
            {
                Util.LogIt(Util.LogLevel.VERBOSE, "SetupDocument.move_Click");
                List<string> data = (List<string>) ((ToolStripMenuItem)sender).Tag;
                string source = data[0];
                string dest = data[1];
                data.RemoveRange(0, 2);
                string[] vars = data.ToArray();

                MoveVars(vars, source, dest);

            }

            /// <summary>
            /// Splits the packed Tag list into source, destination and variable names, then copies
            /// them.
            /// </summary>
            void copy_Click(object sender, EventArgs e)
            {
                Util.LogIt(Util.LogLevel.VERBOSE, "SetupDocument.copy_Click");
                List<string> data = (List<string>)((ToolStripMenuItem)sender).Tag;
                string source = data[0];
                string dest = data[1];
                data.RemoveRange(0, 2);
                string[] vars = data.ToArray();

                CopyVars(vars, source, dest);
            }
        }
    }
}
