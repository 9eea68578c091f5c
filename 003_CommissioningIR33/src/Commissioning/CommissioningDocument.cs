/*
 * Hosts the commissioning editor as a WinForms panel, showing one tab per bank held in
 * Config.ConfigStore.Banks and one VarListCommissioningControl on each tab. The workbench's shared
 * page events reach the handlers attached in the constructor, which act only for the page named
 * after the plugin plus ".Commissioning" and then load the document, set the plugin menu or close.
 * Loading starts the plugin's var manager, builds the tabs and starts a short timer; its tick asks
 * for an access level, builds the category toolbar and may read the source. Toolbar actions read
 * or write banks through plugin.Driver: InitDevice opens the key or device and reconciles the bank
 * count, and VarArray then moves values between each Bank record and the shared var manager. The
 * var manager holds one bank's values at a time, so the tab-change handler and UpdateBank copy it
 * back into its bank before another bank is loaded or the bank list changes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using GUIEngine.WorkBench;
using GUIEngine.WorkBench.ControlEventArgs;
using Plugin;
using File2CFHelper.HighLevel;
using System.Threading;
using CommissioningCommon;
using GUIEngine;
using ObjectStore.state;
using CommissioningIR33.Common;
using IReadWriteVariable = CommissioningEvdEvo.IReadWriteVariable;
using VarEditMinMax = CommissioningMPXPro.VarEditMinMax;

namespace CommissioningIR33.Commissioning
{
    public partial class CommissioningDocument : Panel, GUIEngine.WorkBench.DocumentContainer.IDocumentView, ObjectStore.state.IManagedDocument, CommissioningCommon.IModule, IReadWriteVariable
    {
        #region Fields (22) 

        /// <summary>
        /// Tags of the two top items of the category context menu; menu_ItemClicked switches on the
        /// tag text to tell Hide from Unhide.
        /// </summary>
        private const string MENUHIDE = "HIDE";
        private const string MENUUNHIDE = "UNHIDE";

        private IR33Plugin plugin;

        /// <summary>
        /// Maps tab index to the list control on that tab, and tab index equals bank index.
        /// InitUserControls replaces the whole dictionary on every rebuild. It is null until the
        /// first rebuild; ExitDoc checks for null, while the other readers index it by
        /// tabPages.SelectedIndex directly.
        /// </summary>
        Dictionary<int, VarListCommissioningControl> usrVarLists = null;

        /// <summary>
        /// True only while InitUserControls rebuilds the tabs. While it is set,
        /// tabPages_SelectedIndexChanged returns at once, and UpdateView loads the selected bank
        /// instead of starting another rebuild, which stops the rebuild from calling itself again.
        /// </summary>
        private bool initializing = false;
        /// <summary>
        /// Intera operazione in corso (ins lettura o in scrittura).
        /// </summary>
        private bool working = false;
        /// <summary>
        /// Set by ApplicativeClose for the save prompt. It stays true only when the user chose to
        /// close (No, or Yes with a model selected and the firmware unchanged). It is exposed
        /// through IsOnClose.
        /// </summary>
        private bool isOnClose = false;
        /// <summary>
        /// Set at the end of a successful CommissioningDocument_Load, so a later PageLoaded for
        /// this page neither rebuilds the tabs nor restarts the timer.
        /// </summary>
        private bool alreadyLoaded = false;

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// A 500 ms timer started at the end of loading. tmrDelay_Tick stops it first, so it fires
        /// once per load and the access prompt and first read come after the page has been shown.
        /// </summary>
        private System.Windows.Forms.Timer tmrDelay;
        VarToolBoxRed usrVarToolBox;
        /// <summary>
        /// Name of the category button last right-clicked, or empty. menu_ItemClicked reads it to
        /// find the button to hide, so the right-click must come before the context menu's Hide
        /// item is chosen.
        /// </summary>
        private string currentClickedCategoryTab = "";
        private ToolStrip tsCategories;
        private TabControl tabPages;
        /// <summary>
        /// Stringa chiave per identificare gli eventi di notifica correlati a proprietà con valori minimo/massimo non validi.
        /// </summary>
        private string INVALIDMINMAXID = "InvalidMinMaxID";
        /// <summary>
        /// True until the first category button click. button_Click uses it to refill the table on
        /// that first click even when the clicked category already equals the current filter.
        /// </summary>
        bool first = true;

        #endregion Fields 

        #region Constructors (1) 

        /// <summary>
        /// Logs first and returns before the plugin cast and InitializeComponent in design mode.
        /// The direct cast to IR33Plugin throws InvalidCastException for any other plugin type. The
        /// three workbench events are shared by all pages, so each handler below compares the page
        /// name before acting; ExitDoc detaches the same three handlers.
        /// </summary>
        public CommissioningDocument(Plugin.IPluginInterface plugin)
        {
            CommissioningCommon.Util.LogIt(CommissioningCommon.Util.LogLevel.DEBUG, "CommissioningDocument Created");

            if (this.DesignMode) return;

            this.plugin = (IR33Plugin)plugin;

            InitializeComponent();

            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageChanged += new GUIEngine.WorkBench.DocumentContainer.EventPageChangedDelegate(DocumentContainer_PageChanged);

            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageCloseRequest += new GUIEngine.WorkBench.DocumentContainer.EventPageCloseRequestDelegate(DocumentContainer_PageCloseRequest);


            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageLoaded += new GUIEngine.WorkBench.DocumentContainer.EventPageLoadedDelegate(DocumentContainer_PageLoaded);
        }

        void DocumentContainer_PageChanged(object sender, GUIEngine.WorkBench.IEventElementParams otherElements)
        {
            // The element named "NAME" carries the page name; the cast throws if it is not a
            // string.
            string pageName = (string)otherElements["NAME"];
            // Matches only the page named after the plugin's Name, a dot and DocName
            // ("Commissioning"); events for other pages are ignored.
            if ((plugin.Name + "." + DocName) == pageName)
            {
                // Any exception from activation is swallowed, so a failing SetMenu does not
                // propagate into the workbench's event dispatch.
                try
                {
                    CommissioningDocument_Activated(sender);
                }
                catch
                { }
            }
        }
        void DocumentContainer_PageCloseRequest(object sender, ITabControlCancelEventArgs e, GUIEngine.WorkBench.IEventElementParams otherElements)
        {
            // The close-request event args are passed on but not read, so this handler runs
            // ExitDoc and does not cancel the close.
            string pageText = (string)otherElements["NAME"];
            if ((plugin.Name + "." + DocName) == pageText)
            {
                CommissioningDocument_FormClosing(sender, e);
            }
        }
        void DocumentContainer_PageLoaded(GUIEngine.WorkBench.IEventElementParams otherElements)
        {
            // Loading is driven by this event rather than the constructor, so the var manager
            // starts only when the workbench reports the page as loaded; alreadyLoaded limits it
            // to once.
            string pageText = (string)otherElements["NAME"];
            if ((plugin.Name + "." + DocName) == pageText)
            {
                CommissioningDocument_Load();
            }
        }

        #endregion Constructors 

        #region Properties (13) 

        public GUIEngine.IGUIEngine SetGUIEngine { set { throw new Exception("The method or operation is not implemented."); } }
        /// <summary>
        /// The document has no MDI parent: the getter returns null and assignments are ignored.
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
        /// The hosted control is the panel itself.
        /// </summary>
        public Object InnerForm { get { return this; } }
        public int DocType { get { throw new Exception("The method or operation is not implemented."); } }
        public string DocName
        {
            get
            {
                return "Commissioning";
            }
        }
        /// <summary>
        /// Reports true on every read and ignores assignments, so the host sees the document as
        /// changed at every check.
        /// </summary>
        public bool Modified
        {
            get
            {
                return true;
            }
            set { }
        }
        public string FileName { get { throw new Exception("The method or operation is not implemented."); } set { throw new Exception("The method or operation is not implemented."); } }

        public GenericItemReference ItemReference
        {
            get
            {
                throw new Exception("The method or operation is not implemented.");
            }
            set
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }

        #endregion Properties 

        #region Methods (54) 

        /// <summary>
        /// Asks whether to save before exit. Yes refuses the close when no model is selected or the
        /// user changed the firmware, and otherwise saves through plugin.Save2CW(false). No closes
        /// without saving. Cancel, or any other result, resets isOnClose and keeps the document
        /// open. The return value tells the caller whether to go on closing.
        /// </summary>
        public bool ApplicativeClose(bool onClose)
        {
            isOnClose = true;
            DialogResult res = MessageBox.Show(T.Get("%FILEMANAGEMENT.SAVEBEFOREEXIT%", "Save project before exit?"), T.Get("%FILEMANAGEMENT.SAVEPROJECT%", "Save project"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            switch (res)
            {
                case DialogResult.Yes:
                    // The save needs a model; an empty ModelName or a user-changed firmware blocks
                    // it, shows a stop message and keeps the document open.
                    if ((Config.ConfigStore.ModelName == "") || (Config.ConfigStore.UserChangedFW))
                    {
                        MessageBox.Show(T.Get("%PLUGIN.SELECTMODELBEFORESAVE%", "No model has been selected or release firmware was changed. Please select a model before to save project"),
                                     T.Get("%PLUGIN.SELECTMODELBEFORESAVETITLE%", "Select model before save"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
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
            // Reached only for a result other than Yes, No or Cancel, and handled like Cancel.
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
        /// ExitDoc runs first, so the shown bank is copied back from the var manager and the
        /// workbench handlers are detached while the controls still exist. Dispose(true) then frees
        /// the timer and the other components. Loading calls this when the var manager fails to
        /// start, and SetAccessLevel calls it when the password dialog is cancelled.
        /// </summary>
        public void Close()
        {
            ExitDoc();
            Dispose(true);
        }

        /// <summary>
        /// SetAccessLevel may show the password dialog; the category toolbar is rebuilt only when
        /// it succeeds. The selected tab's table is refilled even when it fails.
        /// </summary>
        public void UpdateWorkspace()
        {
            CommissioningCommon.Util.LogIt(CommissioningCommon.Util.LogLevel.TRACE, "CommissioningDocument.UpdateWorkspace");
            if (SetAccessLevel())
                InitCategories();
            if (tabPages.SelectedIndex >= 0)
                usrVarLists[tabPages.SelectedIndex].FillTable();

        }

        /// <summary>
        /// Rebuilds the categories without asking for an access level, then reloads the selected
        /// bank through UpdateView so the list reflects the new rights.
        /// </summary>
        public void UpdateUserRight()
        {
            CommissioningCommon.Util.LogIt(CommissioningCommon.Util.LogLevel.TRACE, "CommissioningDocument.UpdateUserRight");
            InitCategories();
            UpdateView();
        }

        public void EnableHelp(CommissioningCommon.Help help)
        {
            CommissioningCommon.Util.LogIt(CommissioningCommon.Util.LogLevel.TRACE, "CommissioningDocument.EnableHelp");
            help.EnablePanelHelp(this);
        }

        /// <summary>
        /// Brings the tabs and the var manager in line with Config.ConfigStore. A user-changed
        /// firmware disables reading. When the number of list controls differs from the number of
        /// banks, all tabs are rebuilt. Otherwise the selected bank is loaded into the var manager
        /// and its table refreshed. Callers that change the bank list rely on this count check to
        /// get new tabs.
        /// </summary>
        public void UpdateView()
        {
            if (Config.ConfigStore.UserChangedFW)
            {
                usrVarToolBox.EnableRead(false);
            }

            // Example: with 2 tabs and 3 banks after a read added one, the counts differ and
            // InitUserControls runs. Inside it, initializing is true, so the nested UpdateView
            // call takes the else branch and loads bank 0 instead of rebuilding again.
            if ((initializing == false) &&
                (usrVarLists.Count != Config.ConfigStore.Banks.Count))
            {
                // Cast initial: User has changed from model to key 
                InitUserControls();
            }
            else // Normal case
            {
                int iBank = tabPages.SelectedIndex;
                if (iBank >= 0)
                {
                    Bank bank = Config.ConfigStore.Banks[iBank];
                    // Copies the stored bank values into the shared var manager. This must come
                    // before UpdateMinMax and FillTable, which work on the var manager's contents.
                    VarArray.SetToVarManager(bank, plugin.VarManager, true, true);
                    plugin.VarManager.UpdateMinMax();
                    usrVarLists[iBank].FillTable();
                    // The list and the toolbox are both pointed at the selected bank index. An
                    // empty bank name leaves the toolbox showing its previous name.
                    usrVarLists[iBank].BankNr = iBank;
                    usrVarToolBox.BankNr = iBank;
                    if (bank.Name != "") usrVarToolBox.BankName = bank.Name;
                }
            }
            // Refreshes the selected list's table only when a tab is selected.
            if (tabPages.SelectedIndex >= 0)
                usrVarLists[tabPages.SelectedIndex].FillTable();
        }

        public void DisableFunctionality(Services services)
        {
        }

        /// <summary>
        /// Reports the working flag, which the read and write routines set on entry and clear
        /// before they return.
        /// </summary>
        public bool IsWorking()
        {
            return this.working;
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
        /// External read and write requests go through the same toolbox action handler as the
        /// buttons, so they get the same checks, dialogs and refreshes.
        /// </summary>
        public void ReadVars()
        {
            usrVarToolBox_OnAction(VarToolBoxRed.Actions.ReadAll);
        }

        public void WriteVars()
        {
            usrVarToolBox_OnAction(VarToolBoxRed.Actions.WriteAll);
        }

        /// <summary>
        /// The var manager's values in the bank shown; the bank takes them as it takes an edit (on
        /// a tab change, a write or closing).
        /// </summary>
        public void UpdateVars()
        {
            if (tabPages.SelectedIndex >= 0)
                usrVarLists[tabPages.SelectedIndex].FillTable();
        }

        private void CommissioningDocument_Load()
        {
            // A repeated PageLoaded for this page returns here without effect.
            if (this.alreadyLoaded) return;

            CommissioningCommon.Util.LogIt(CommissioningCommon.Util.LogLevel.INFO, "CommissioningDocument_Load");


            if (this.DesignMode) return;

            // If the var manager fails to start, the document closes and loading stops.
            if (!plugin.InitVarManager(false, false))
            {
                Close();
                return;
            }

            // The tabs are built before the timer starts, because the tick indexes usrVarLists by
            // the selected tab.
            InitUserControls();

            this.alreadyLoaded = true;

            // The first access-level prompt and any pending read run in tmrDelay_Tick, once the
            // page is shown.
            tmrDelay.Start();
        }

        private void CommissioningDocument_Activated(object sender)
        {
            // Hands this document to the plugin so the plugin's menu is set up for this page
            // whenever it becomes the active one.
            plugin.SetMenu(this);
        }

        /// <summary>
        /// Runs once per load: the timer is stopped before anything else. A pending full read runs
        /// before the access level is settled. If SetAccessLevel fails, which closes the document,
        /// the method returns before UpdateView. If the configuration has not been read yet, the
        /// user is offered a read through the toolbox ReadAll path.
        /// </summary>
        private void tmrDelay_Tick(object sender, EventArgs e)
        {
            CommissioningCommon.Util.LogIt(CommissioningCommon.Util.LogLevel.INFO, "CommissioningDocument.tmrDelay_Tick");

            this.tmrDelay.Stop();
            usrVarLists[tabPages.SelectedIndex].AbortThread();
            if (Config.ConfigStore.NeedReadAll)
            {
                if (ReadAll())
                {
                    // NeedReadAll is cleared only after a read of every bank succeeds; on failure
                    // it stays set and an error box is shown.
                    Config.ConfigStore.NeedReadAll = false;
                }
                else
                {
                    MessageBox.Show(T.Get("%SETUP.ERROR_READING%", "Errors occurred during reading operation. Not all variable could have been read."),
                                    T.Get("%SETUP.READ_ERROR%", "Error reading"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
                }
                // Called after every attempt, whether or not the read succeeded.
                plugin.SetFunctionalities();
            }
            if (SetAccessLevel())
                InitCategories();
            else
                return;
            UpdateView();

            if (!Config.ConfigStore.ConfigurationAlreadyRead)
            {
                string message;
                // Key sources get the key wording; every other source, including None and Model,
                // gets the device wording.
                if (Config.ConfigStore.DataSource == Config.Store.DataOption.Key)
                    message = T.Get("%COMMON.KEYMUSTBEREAD%", "Key not already read. Read it now?");
                else
                    message = T.Get("%COMMON.DEVICEMUSTBEREAD%", "Device not already read. Read it now?");
                DialogResult res = MessageBox.Show(message, "", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                if (res == DialogResult.Yes)
                {
                    // Goes through the toolbox ReadAll branch, so CanReadAll runs and the tabs are
                    // rebuilt before reading.
                    this.usrVarToolBox_OnAction(VarToolBoxRed.Actions.ReadAll);
                }
            }
        }

        // Eventi da gestire per GUI
        private void usrVarToolBox_OnChangedFilter()
        {
            CommissioningCommon.Util.LogIt(CommissioningCommon.Util.LogLevel.INFO, "CommissioningDocument.usrVarFilter_OnChangedFilter");

            // Only the selected bank's table is refilled; other tabs are refilled through
            // UpdateView when they are selected.
            int bankNr = tabPages.SelectedIndex;
            usrVarLists[bankNr].FillTable();
        }

        private void usrVarList_OnSelectedVariable(VariableData var)
        {
        }

        private void button_MouseDown(object sender, MouseEventArgs e)
        {
            // Only a right-click records a name. The button's Name is stored when its Tag is not
            // empty and cleared otherwise, and the Hide item of the context menu later acts on
            // that name.
            if (e.Button == MouseButtons.Right)
            {
                CommissioningCommon.Util.LogIt(CommissioningCommon.Util.LogLevel.INFO, "CommissioningDocument.button_MouseDown");
                ToolStripButton button = (ToolStripButton)sender;
                if (button.Tag.ToString() != "")
                {
                    currentClickedCategoryTab = button.Name;
                }
                else
                {
                    currentClickedCategoryTab = "";
                }
            }
        }

        private void lbl_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // A right-click on the "Categories" label clears the remembered name, so a Hide
                // chosen from there does not act on the category clicked before.
                currentClickedCategoryTab = "";
            }
        }

        /// <summary>
        /// The All button has no Name and clears the category filter; a category button sets the
        /// filter to its Name. The table is refilled only when the filter changes or on the first
        /// click. Example: with filter "X", clicking X again refills nothing; clicking All sets the
        /// filter to empty and refills. Then every button is unchecked and only the clicked one is
        /// checked.
        /// </summary>
        private void button_Click(object sender, EventArgs e)
        {
            CommissioningCommon.Util.LogIt(CommissioningCommon.Util.LogLevel.INFO, "CommissioningDocument.button_Click");
            ToolStripButton button = (ToolStripButton)sender;
            if (button.Name.ToString() == "")
            {
                if (!(plugin.VarManager.CurrentFilter.Category == "") || first)
                {
                    plugin.VarManager.CurrentFilter.Category = "";
                    if (tabPages.SelectedIndex >= 0) usrVarLists[tabPages.SelectedIndex].FillTable();
                }
            }
            else
            {
                // The non-short-circuit | gives the same result as ||; both sides are plain reads.
                if (!(plugin.VarManager.CurrentFilter.Category == button.Name) | first)
                {
                    plugin.VarManager.CurrentFilter.Category = button.Name;
                    if (tabPages.SelectedIndex >= 0) usrVarLists[tabPages.SelectedIndex].FillTable();
                }
            }
            foreach (ToolStripItem item in tsCategories.Items)
            {
                ToolStripButton tsb = item as ToolStripButton;
                if (tsb != null) tsb.Checked = false;
            }
            button.Checked = true;
            first = false;
        }

        private void CommissioningDocument_FormClosing(object sender, ITabControlCancelEventArgs e)
        {
            // A workbench close request for this page does the same cleanup as Close, except for
            // disposing the panel.
            ExitDoc();
        }

        /// <summary>
        /// Index of the bank whose values the var manager holds at the moment. It is 0 after a
        /// rebuild and the new index after each tab change. UpdateBank and the tab-change handler
        /// save into this bank.
        /// </summary>
        int lastSelectedIndex = -1;
        /// <summary>
        /// Saves the previously shown bank from the var manager before the new one is loaded;
        /// without that step UpdateView would overwrite unsaved edits with the new bank's values.
        /// Example: going from tab 0 to tab 2 saves bank 0, calls AbortThread on tab 0's list,
        /// points the toolbox at bank 2, lets UpdateView load bank 2, and only then sets
        /// lastSelectedIndex to 2.
        /// </summary>
        private void tabPages_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (initializing) return;

            if (this.lastSelectedIndex >= 0)
            {
                int lastBank = lastSelectedIndex;
                VarArray.GetFromVarManager(plugin.VarManager, Config.ConfigStore.Banks[lastBank], true, true);

                usrVarLists[lastBank].AbortThread();
            }

            int bankNr = tabPages.SelectedIndex;
            Bank bank = Config.ConfigStore.Banks[bankNr];
            usrVarToolBox.BankNr = bankNr;
            if (bank.Name != "") usrVarToolBox.BankName = bank.Name;
            usrVarToolBox.UpdateControl();

            UpdateView();

            lastSelectedIndex = tabPages.SelectedIndex;
        }

        /// <summary>
        /// Outcome of InitDevice. Ok means connected and banks reconciled. InvalidCom means the
        /// port name lacks "COM". Error means a driver step or the firmware lookup failed.
        /// NothingDone means the user declined a change in the bank count. The read and write
        /// routines return true for InvalidCom and NothingDone with nothing transferred, and
        /// CanReadAll treats NothingDone like Ok.
        /// </summary>
        enum RetInitKey
        {
            Ok = 0,
            InvalidCom,
            Error,
            NothingDone
        }

        /// <summary>
        /// Dispatches the toolbox actions. Every branch ends in a refresh: a full rebuild for bank
        /// changes, UpdateView for the others, so the tabs match Config.ConfigStore afterwards.
        /// </summary>
        private void usrVarToolBox_OnAction(VarToolBoxRed.Actions action)
        {
            int currentBank = tabPages.SelectedIndex;
            switch (action)
            {
                // Adding or removing a bank changes the tab count, so all list controls are
                // rebuilt.
                case VarToolBoxRed.Actions.BankAdd:
                case VarToolBoxRed.Actions.BankRemove:
                    InitUserControls();
                    break;

                case VarToolBoxRed.Actions.SetupApply:
                case VarToolBoxRed.Actions.BankCopy:
                    UpdateView();
                    break;

                // Nothing happens without a selected tab. CanReadAll may reset the bank count, so
                // the tabs are rebuilt before the read. Read and single-write are disabled during
                // the operation, and adjustUserButtons afterwards enables them again according to
                // the data source.
                case VarToolBoxRed.Actions.ReadAll:
                    if (tabPages.SelectedIndex >= 0)
                    {
                        if (CanReadAll())
                        {
                            InitUserControls();
                            usrVarToolBox.EnableWriteCurrent(false);
                            usrVarToolBox.EnableRead(false);
                            if (!ReadAll())
                            {
                                MessageBox.Show(T.Get("%SETUP.ERROR_READING%", "Errors occurred during reading operation. Not all variable could have been read."),
                                                T.Get("%SETUP.READ_ERROR%", "Error reading"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
                            }
                            UpdateView();
                            adjustUserButtons();
                            
                        }
                    }
                    break;
                case VarToolBoxRed.Actions.ReadCurrent:
                    if (tabPages.SelectedIndex >= 0)
                    {
                        if (CanReadSingle(tabPages.SelectedIndex))
                        {
                            if (!ReadOne())
                            {
                                MessageBox.Show(T.Get("%SETUP.ERROR_READING%", "Errors occurred during reading operation. Not all variable could have been read."),
                                                T.Get("%SETUP.READ_ERROR%", "Error reading"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
                            }
                            this.UpdateView();
                        }
                    }
                    break;

                // The destination is asked first, and Cancel ends the action. UpdateBank saves the
                // shown tab's edits into its bank before WriteAll pushes every bank. After the
                // write the plugin's property grid is refreshed. When both source and destination
                // are Device, a full read follows so the tabs show what the device now holds.
                case VarToolBoxRed.Actions.WriteAll:
                    if (AskDestination())
                    {
                        // Nota: Con il bottone write all, forzo sempre la scelta del destinatario.
                        if (tabPages.SelectedIndex >= 0)
                        {
                            if (CanWriteAll())
                            {
                                usrVarToolBox.EnableWriteCurrent(false);
                                usrVarToolBox.EnableRead(false);

                                UpdateBank();
                                if (!WriteAll())
                                {
                                    MessageBox.Show(T.Get("%SETUP.ERROR_WRITING%", "Errors occurred during reading operation. Not all variable could have been read."),
                                                    T.Get("%SETUP.WRITE_ERROR%", "Error reading"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
                                }
                                UpdateView();
                                adjustUserButtons();

                                plugin.UpdatePropertyGrid();

                                if ((Config.ConfigStore.DataSource == Config.Store.DataOption.Device) &&
                                    (Config.ConfigStore.DataDest == Config.Store.DataOption.Device))
                                {
                                    // This recursive call passes through the ReadAll branch, so
                                    // CanReadAll checks and dialogs apply to the read-back as
                                    // well.
                                    this.usrVarToolBox_OnAction(VarToolBoxRed.Actions.ReadAll);
                                }
                            }
                        }
                    }
                    break;

                case VarToolBoxRed.Actions.WriteCurrent:
                    if (AskDestination())
                    {
                        if (tabPages.SelectedIndex >= 0)
                        {
                            if (CanWriteSingle(tabPages.SelectedIndex))
                            {
                                UpdateBank();

                                if (!WriteOne())
                                {
                                    MessageBox.Show(T.Get("%SETUP.ERROR_WRITING%", "Errors occurred during reading operation. Not all variable could have been read."),
                                                    T.Get("%SETUP.WRITE_ERROR%", "Error reading"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
                                }
                                this.UpdateView();
                            }
                        }
                    }
                    break;
            }
        }

        #region Gestione della multibanca

        /// <summary>
        /// A right-click opens the bank menu only when the pointer is on a tab header; the loop
        /// passes that tab's index, and clicks inside the page body open nothing.
        /// </summary>
        private void tabPages_MouseUp(object sender, MouseEventArgs e)
        {
            // Notifica il menu contestuale solo se si clicca il pulsante destro
            if (e.Button == MouseButtons.Right)
            {
                for (int i = 0; i < tabPages.TabPages.Count; i++)
                {
                    // Mostra il menu contestuale solo se il mouse è sull'header
                    if (tabPages.GetTabRect(i).Contains(e.Location))
                        ShowBankMenu(i);
                }
            }
        }
        private void removeBankItem_Click(object sender, EventArgs e)
        {
            // The menu item's Tag holds the bank index, set by ShowBankMenu.
            int index = Convert.ToInt32(((ToolStripMenuItem)sender).Tag);
            // The shown bank is saved from the var manager before the bank list changes, and the
            // rebuild then resets lastSelectedIndex to 0.
            UpdateBank();
            Bank.RemoveBank(index);
            InitUserControls();
        }
        private void addBank_Click(object sender, EventArgs e)
        {

            UpdateBank();
            // A negative index from AddBank means the maximum was reached; the tabs are left as
            // they are and a warning is shown.
            if (Bank.AddBank(plugin.VarManager) >= 0)
                InitUserControls();
            else
                MessageBox.Show(T.Get("%SETUP.MAXBANKSREACHED%", "Max number of banks reached. Cannot add any banks more."), T.Get("%SETUP.TOOMUCHBANKS%", "Too much banks"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
        /// <summary>
        /// The Tag gives the bank index of the right-clicked tab. The dialog rejects empty names.
        /// Cancel, or an unchanged name, leaves everything as it was. A new name goes to the tab
        /// text, to the toolbox label when this tab is selected, and to Banks[index].Name, which
        /// later rebuilds read for the tab title.
        /// </summary>
        private void renameBank_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem sen = (ToolStripMenuItem)sender;
            Int32 index = Convert.ToInt32(sen.Tag);
            TabPage tabPage = tabPages.TabPages[index];
            // Memorizza il nome corrente della tabpage per evitare di modificarlo se
            // l'utente ha fatto cancel
            string oldName = tabPage.Text;

            SimpleTextEditor input = new SimpleTextEditor();
            input.EmptyIsInvalid = true;
            input.Password = false;
            input.Question = T.Get("%SETUP.RENAMEBANK%", "Rename Bank");
            input.Value = oldName;
            input.Location = Util.GetSafeWinLocation(input, Control.MousePosition);
            DialogResult dr = input.ShowDialog();
            if (dr == DialogResult.OK)
            {
                // Modifica il nome e lo memorizza nella corrispondente banca
                if (input.Value != oldName)
                {
                    string newName = input.Value;
                    tabPage.Text = newName;
                    // Se non posso modificare la tabpage perchè devo ancora fare l'inizializzazione
                    // modifico direttamente la label in alto a destra
                    if (tabPages.SelectedTab == tabPage)
                    {
                        usrVarToolBox.BankName = newName;
                    }
                    Config.ConfigStore.Banks[index].Name = newName;
                }
            }
        }

        #endregion

        /// <summary>
        /// Rebuilds every tab from Config.ConfigStore. A fresh dictionary replaces the old one, the
        /// pages are cleared, and one list is created per bank index from 0 to BanksNR - 1. The
        /// count comes from BanksNR but the names come from Banks[i], so Banks must hold an entry
        /// for each of those indexes. Example: BanksNR 3 with bank 1 named "Summer" gives tabs
        /// "Bank 0", "Summer", "Bank 2".
        /// </summary>
        private void InitUserControls()
        {
            CommissioningCommon.Util.LogIt(CommissioningCommon.Util.LogLevel.INFO, "CommissioningDocument.InitUserControls");
            // While this flag is set, selection events fired by clearing and adding pages are
            // ignored and the nested UpdateView loads a bank instead of rebuilding.
            this.initializing = true;

            usrVarToolBox.VarManager = plugin.VarManager;

            this.usrVarLists = new Dictionary<int, VarListCommissioningControl>();
            if (tabPages.TabCount > 0)
                tabPages.TabPages.Clear();

            for (int i = 0; i < Config.ConfigStore.BanksNR; i++)
            {
                VarListCommissioningControl usrVarList = new VarListCommissioningControl();
                ((Control)usrVarList).Dock = System.Windows.Forms.DockStyle.Fill;

                usrVarList.VarManager = plugin.VarManager;

                usrVarList.Plugin = plugin;
                usrVarList.EditInLine = true;

                usrVarList.BankNr = i;

                usrVarList.OnSelectedVariable += new VarListCommissioningControl.OnSelectedVariableDelegate(usrVarList_OnSelectedVariable);

                TabPage tabPage = new TabPage(T.Get("%SETUP.BANK%", "Bank") + " " + (i));
                if (Config.ConfigStore.Banks[i].Name != "") tabPage.Text = Config.ConfigStore.Banks[i].Name;

                tabPages.TabPages.Add(tabPage);
                this.usrVarLists.Add(i, usrVarList);
                tabPages.TabPages[i].Controls.Add(usrVarLists[i]);
            }
            // The first tab is the one shown after the rebuild, so bank 0 is marked as the bank
            // the var manager holds.
            lastSelectedIndex = 0;

            // Loads bank 0's values into the var manager and the first table.
            this.UpdateView(); // setta i valori delle variabili settate con la banca 0 commissioning

            tabPages.SelectedIndexChanged += new EventHandler(tabPages_SelectedIndexChanged);
            usrVarToolBox.UpdateControl();

            // Reading is enabled only when the source is a key or a device; other sources have
            // nothing to read back.
            usrVarToolBox.EnableRead((Config.ConfigStore.DataSource == Config.Store.DataOption.Key) || (Config.ConfigStore.DataSource == Config.Store.DataOption.Device));

            plugin.PropertyGrid.SetPropertyReadOnly("FirmWare", false);

            this.initializing = false;
        }

        /// <summary>
        /// Rebuilds the category toolbar: the label at index 0, the All button at index 1 (empty
        /// Tag, no Name), then one button per category named by the category. Each category button
        /// gets Tag "locked" when the category is not erasable, shows its translation when there is
        /// one, and is hidden when the category is marked hidden. Finally a button is clicked so
        /// the filter, the checked state and the table agree.
        /// </summary>
        private void InitCategories()
        {
            CommissioningCommon.Util.LogIt(CommissioningCommon.Util.LogLevel.INFO, "CommissioningDocument.InitCategories");

            tsCategories.Items.Clear();
            ToolStripLabel tslabel = new ToolStripLabel(" " + T.Get("%SETUP.CATEGORIES%", "Categories :"));
            tslabel.ForeColor = Color.DarkBlue;
            tslabel.MouseDown += new MouseEventHandler(lbl_MouseDown);
            tsCategories.Items.Add(tslabel);

            ToolStripButton tsbutton = new ToolStripButton(T.Get("%SETUP.ALL%", "All"));
            tsbutton.Tag = "";
            tsbutton.Click += new EventHandler(button_Click);
            tsbutton.MouseDown += new MouseEventHandler(button_MouseDown);
            tsCategories.Items.Add(tsbutton);

            // CATEGORIES Collections
            Dictionary<String, Category> categories = null;
            categories = plugin.VarManager.GetCategories();

            foreach (String catName in categories.Keys)
            {
                ToolStripButton button = new ToolStripButton(catName);

                // The Tag text is what button_MouseDown tests when a right-click records a name.
                if (categories[catName].Erasable == false)
                {
                    button.Tag = "locked";
                }
                else
                {
                    button.Tag = "";
                }

                button.Name = catName;
                string translation = plugin.VarManager.GetCategoryTranslation(catName);
                if (translation != "")
                    button.Text = translation;
                else
                    button.Text = catName;

                button.Visible = !categories[catName].Hide;

                button.Click += new EventHandler(button_Click);
                button.MouseDown += new MouseEventHandler(button_MouseDown);

                tsCategories.Items.Add(button);

            }

            ContextMenuStrip catCtxtMenuStrip = SetupContextMenu(categories);
            tsCategories.ContextMenuStrip = catCtxtMenuStrip;

            // A non-empty filter must name a category that GetCategories returns, because it is
            // looked up by key. When that category is visible its button is clicked again;
            // otherwise the All button is clicked.
            if (plugin.VarManager.CurrentFilter.Category != "" && !plugin.VarManager.GetCategories()[plugin.VarManager.CurrentFilter.Category].Hide)
            {
                tsCategories.Items[plugin.VarManager.CurrentFilter.Category].PerformClick();
            }
            else
            {
                // Index 1 is the All button, since the label is added first; the toolbar always
                // has at least these two items here.
                if (tsCategories.Items.Count > 0)
                    tsCategories.Items[1].PerformClick();
            }
        }

        /// <summary>
        /// A negative stored access level means none has been chosen yet. The password dialog then
        /// lists the var manager's access levels. OK stores the level in both the var manager and
        /// the config, so later calls skip the dialog. Any other result closes the document and
        /// returns false. With a stored level, it is pushed into the var manager and true is
        /// returned.
        /// </summary>
        private bool SetAccessLevel()
        {
            CommissioningCommon.Util.LogIt(CommissioningCommon.Util.LogLevel.INFO, "CommissioningDocument.SetAccessLevel");
            bool res = false;
            if (Config.ConfigStore.UserAccessLevel < 0)
            {
                InputPassword passw = new InputPassword();
                passw.RightsList = plugin.VarManager.GetAccessLevels();
                passw.ShowDialog();
                if (passw.DialogResult == DialogResult.OK)
                {
                    plugin.VarManager.AccessLevel = passw.AccessLevel;
                    Config.ConfigStore.UserAccessLevel = passw.AccessLevel;
                    res = true;
                }
                else
                {
                    res = false;
                    this.Close();
                }
            }
            else
            {
                plugin.VarManager.AccessLevel = Config.ConfigStore.UserAccessLevel;
                res = true;
            }
            return res;
        }

        /// <summary>
        /// Saves the shown bank from the var manager, lets each list run BeforeCloseOperations,
        /// detaches the three workbench handlers and removes the plugin's ".Setup" page from the
        /// document container. The bank is saved first because the lists and the var manager may
        /// not be usable afterwards.
        /// </summary>
        private void ExitDoc()
        {
            CommissioningCommon.Util.LogIt(CommissioningCommon.Util.LogLevel.INFO, "CommissioningDocument.CommissioningDocument_FormClosing");
            if (tabPages.SelectedIndex >= 0)
                VarArray.GetFromVarManager(plugin.VarManager, Config.ConfigStore.Banks[tabPages.SelectedIndex], true, true);
            if (usrVarLists != null)
            foreach (VarListCommissioningControl usrVarList in usrVarLists.Values)
            {
                usrVarList.BeforeCloseOperations();
            }
            // Each new delegate names the same target and method as the one added in the
            // constructor, so they compare equal and -= removes the original handler.
            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageChanged -= new GUIEngine.WorkBench.DocumentContainer.EventPageChangedDelegate(DocumentContainer_PageChanged);
            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageCloseRequest -= new GUIEngine.WorkBench.DocumentContainer.EventPageCloseRequestDelegate(DocumentContainer_PageCloseRequest);
            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageLoaded -= new GUIEngine.WorkBench.DocumentContainer.EventPageLoadedDelegate(DocumentContainer_PageLoaded);
            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.Remove(plugin.Context, plugin.Context + ".Setup");
        }

        /// <summary>
        /// Builds a new menu on every right-click. Example: a right-click on tab 1 with 3 banks
        /// gives "Add Bank", "Remove this Bank (1)", a "Remove Bank" submenu with one entry for
        /// each of banks 0 to 2 (by name when set), and "Rename Bank". The remove entries all use
        /// removeBankItem_Click and differ only in their Tag.
        /// </summary>
        private void ShowBankMenu(int bankIndex)
        {
            // Prepara il menu contestuale
            ContextMenuStrip ctxMenu = new ContextMenuStrip();
            // Men aggiungi una banca
            ToolStripMenuItem addBankItem = new ToolStripMenuItem(T.Get("%SETUP.ADDBANK%", "Add Bank"));
            addBankItem.Click += new System.EventHandler(addBank_Click);
            // Men rimuovi la banca indicata
            ToolStripMenuItem removeBankItem = new ToolStripMenuItem(T.Get("%SETUP.REMOVECURRENTBANK%", "Remove this Bank") + " (" + bankIndex + ")");
            removeBankItem.Tag = bankIndex;
            removeBankItem.Click += new System.EventHandler(removeBankItem_Click);
            // Menu rimuovi la banca scelta
            ToolStripMenuItem removeBankMenu = new ToolStripMenuItem(T.Get("%SETUP.REMOVEBANK%", "Remove Bank"));
            for (int i = 0; i < Config.ConfigStore.Banks.Count; i++)
            {
                ToolStripMenuItem removeBankItemX = new ToolStripMenuItem(T.Get("%SETUP.BANK%", "Bank") + " " + i);
                string bankName = Config.ConfigStore.Banks[i].Name;
                if (bankName != "") removeBankItemX.Text = bankName;
                removeBankItemX.Tag = i;
                removeBankItemX.Click += new System.EventHandler(removeBankItem_Click);
                removeBankMenu.DropDownItems.Add(removeBankItemX);
            }
            // Men Rinonima la banca corrente
            ToolStripMenuItem renameBankItem = new ToolStripMenuItem(T.Get("%SETUP.RENAMEBANK%", "Rename Bank"));
            renameBankItem.Tag = bankIndex;
            renameBankItem.Click += new System.EventHandler(renameBank_Click);


            // Aggiungi tutte le voci al menu contestuale
            ctxMenu.Items.Add(addBankItem);
            ctxMenu.Items.Add(removeBankItem);
            ctxMenu.Items.Add(removeBankMenu);
            ctxMenu.Items.Add(renameBankItem);
            // Man mostra il menu contestuale
            ctxMenu.Show(Control.MousePosition, ToolStripDropDownDirection.BelowRight);
        }

        /// <summary>
        /// Reads one bank: the configuration set numbered key is selected (cast to byte, so key
        /// must fit 0 to 255), the list reads its variables and the driver's checksum must return
        /// 0. For key above 0, machine parameters are taken from bank 0. Min/max limits are then
        /// recomputed, out-of-range values are offered for fixing, and the var manager is saved
        /// into the bank. Returns true only when the checksum passes; a negative key returns false.
        /// </summary>
        private bool ReadSingleBank(int key)
        {
            bool result = false;
            if (key >= 0)
            {
                ushort res = plugin.Driver.Set_Current_ConfigSet((byte)key);
                if (res != 0)
                {
                    return false;
                }
                if (usrVarLists[key].ReadVars() == true)   //In caso di reading e dopo aver scelto la banca si legge il parametro
                {
                    if (plugin.Driver.ReadAndVerifyChecksum() == 0)
                    {
                        FixMachineParametersForFurtherSet(key);

                        plugin.VarManager.UpdateMinMax();

                        List<string> outMinMax;
                        bool commSuccess = false;
                        // An empty notification under INVALIDMINMAXID is posted before the checks;
                        // FixOutOfRange posts its messages under the same ID.
                        plugin.Notification("", INVALIDMINMAXID);
                        // Prova a recuperare se possibile la situazione:
                        do
                        {
                            // Each pass checks all variables again and runs FixOutOfRange on every
                            // one reported. The loop ends when none are out of range, or after a
                            // pass in which FixOutOfRange returned false for at least one
                            // variable. Example: two reported variables with valid ranges open two
                            // dialogs and then a new check; any value still out of range is
                            // offered again.
                            outMinMax = plugin.VarManager.CheckMinMax(null);
                            foreach (string str in outMinMax)
                            {
                                if (!FixOutOfRange(str)) commSuccess = true;
                            }
                        } while ((outMinMax.Count > 0) && !commSuccess);

                        // The bank takes the var manager's values, including any fixed in the
                        // dialogs above.
                        VarArray.GetFromVarManager(plugin.VarManager, Config.ConfigStore.Banks[key], true, true);
                        result = true;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Pushes the stored bank values into the var manager, selects the config set and writes
        /// the list. The bank is then refreshed from the var manager, so values the write updates
        /// are kept. A failed Set_Current_ConfigSet returns false without writing.
        /// </summary>
        private bool WriteSingleBank(int key)
        {
            bool result = false;
            if (key >= 0)
            {
                // Stored bank values go into the var manager before the configuration set is
                // selected; the list then writes from the var manager.
                VarArray.SetToVarManager(Config.ConfigStore.Banks[key], plugin.VarManager, false, true);
                if (plugin.Driver.Set_Current_ConfigSet((byte)key) != 0)
                    return false;
                result = usrVarLists[key].WriteVars(false);
                VarArray.GetFromVarManager(plugin.VarManager, Config.ConfigStore.Banks[key], true, false);
            }
            return result;
        }

        /// <summary>
        /// Imposta la banca corrente (modificando anche valori UI SetUp).
        /// Usato per far vedere in particolare i parametri della macchina
        /// Se la banca è successiva a 0 si prendono i valori della banca commissioning
        /// </summary>
        /// <param name="key"></param>
        private void FixMachineParametersForFurtherSet(int key)
        {
            if (key > 0 && Config.ConfigStore.Banks.Count > 0)
            {
                foreach (VariableData vd in plugin.VarManager.GetVariables().Values)
                {
                    // For every variable of FunctionType Machine, the read value and visibility
                    // are taken from bank 0 and the write value and visibility are set equal to
                    // them, so machine parameters show bank 0's values in every later bank. Bank 0
                    // must hold each such variable, since GetVardata(vd.Name) is used directly.
                    if (vd.FunctionType == VariableData.FunctionOption.Machine)
                    {
                        vd.ReadValue = Config.ConfigStore.Banks[0].GetVardata(vd.Name).RValue;
                        vd.WriteValue = vd.ReadValue;
                        vd.ReadVisibility = Config.ConfigStore.Banks[0].GetVardata(vd.Name).RVisibility;
                        vd.WriteVisibility = vd.ReadVisibility;
                    }
                }
            }
        }

        /// <summary>
        /// Tenta di correggere una variabile che risulta out of range. La modifica della variabile può
        /// avvenire automaticamente in base al tipo di errore o manualmente con l'intervento dell'utente.
        /// </summary>
        /// <param name="varName">Nome della variabile da analizzare e correggere.</param>
        /// <remarks>L'errore potrebbe anche non essere corretto e il chiamante dovrà gestire
        /// il tentativo a vuoto.</remarks>
        /// <returns>true se la variabile potrebbe essere corretta (ma non c'è alcuna garanzia).
        /// false se la variabile non è in grado di essere corretta.</returns>
        private bool FixOutOfRange(string varName)
        {
            VariableData tmpVar = plugin.VarManager.GetVarData(varName);
            // Max - Min of zero or more is a usable range. Example: Min 0, Max 10 (difference 10),
            // or Min equal to Max, opens VarEditMinMax and returns true whatever the user does
            // there. Min 10, Max 0 (difference -10) opens no dialog, posts a notification with the
            // value and limits, and returns false.
            if ((tmpVar.Max - tmpVar.Min) >= 0)
            {
                VarEditMinMax tmpForm = new VarEditMinMax();
                tmpForm.StartPosition = FormStartPosition.CenterScreen;
                tmpForm.Variable = tmpVar;
                tmpForm.VarManager = plugin.VarManager;
                tmpForm.UpdateVarAfterEdit = true;
                tmpForm.ShowDialog();
                return true;
            }
            else
            {
                // Min and Max are cast to int before being formatted for display.
                plugin.Notification(T.Get("%SETUP.INVALIDMINMAX%", "Variable {0} has invalid min/max and will not be fixed. Value = {1} Min = {2} Max = {3}", varName, plugin.VarManager.VarToShow(tmpVar, true, tmpVar.ReadValue), plugin.VarManager.VarToShow(tmpVar, true, (int)tmpVar.Min), plugin.VarManager.VarToShow(tmpVar, true, (int)tmpVar.Max)), INVALIDMINMAXID);
                return false;
            }
        }

        private bool CanWriteAll()
        {
            working = true;

            working = false;
            return true;
        }

        /// <summary>
        /// Checks that the source can be read. InitDevice, in reading mode, connects and returns
        /// the source's firmware and hardware strings. When the configured bank count differs from
        /// the count read from the source, the user must accept replacing the banks. Firmware (as
        /// formatted by FWManagement.GetFormatVer) and hardware type must also match the loaded
        /// model file. The connection is closed before returning, and ReadAll opens its own.
        /// </summary>
        private bool CanReadAll()
        {
            working = true;

            bool result = true;

            String tipHW = "";
            String tipFW = "";

            RetInitKey retInitKey = InitDevice(Config.ConfigStore.DataSource, true, ref tipFW, ref tipHW);
            switch (retInitKey)
            {
                case RetInitKey.Ok:
                case RetInitKey.NothingDone:
                    // Example: BanksNR 2 while the source holds 4. Yes sets BanksNR to 4 and
                    // resets the banks; No makes the check fail.
                    if (Config.ConfigStore.BanksNR != Config.ConfigStore.KeyBankNr)
                    {
                        result = false;
                        DialogResult ok;
                        ok = MessageBox.Show(T.Get("%SETUP.ERROR_BANKS%", "Errors occurred during reading operation. Not all variable could have been read."),
                                        T.Get("%SETUP.BANKREPLACING_WARNING%", "Warning replacing banks with key banks"), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        if (ok == DialogResult.Yes)
                        {
                            Config.ConfigStore.BanksNR = Config.ConfigStore.KeyBankNr;
                            Config.ConfigStore.ResetBanks();
                            result = true;
                        }
                    }
                    if (result)
                    {
                        // A source whose firmware or hardware differs from the model file loaded
                        // before makes the check fail, and the user is pointed back to the home
                        // page.
                        if ((FWManagement.GetFormatVer(Config.ConfigStore.File2CF.Device.FWVer) != tipFW) || (Config.ConfigStore.File2CF.Device.HWType != tipHW))
                        {
                            result = false;
                            MessageBox.Show(T.Get("%SETUP.KEYCHANGED%", "Key just connected is different from one connected before (or was written by external tool) so it cannot be read. Please return to home page and reselect key option in order to use this key."));
                        }
                    }
                    plugin.Driver.Disconnect_Device(0, false);
                    break;

                // Error gets a message that depends on whether the source is a key or a device;
                // the connection is not closed here.
                case RetInitKey.Error:
                    if (Config.ConfigStore.DataSource == Config.Store.DataOption.Key)
                    {
                        MessageBox.Show(T.Get("%SETUP.UNREADABLEKEY_EXT%", "Unreadable key. Could be blank or corrupt. To fix key please write on it at least once."),
                                        T.Get("%SETUP.UNREADABLEKEY%", "Unreadable Key"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    }
                    if (Config.ConfigStore.DataSource == Config.Store.DataOption.Device)
                    {
                        MessageBox.Show(T.Get("%SETUP.UNREADABLEDEVICE_EXT%", "Unreadable Device. Check on link or address"),
                                        T.Get("%SETUP.UNREADABLEDEVICE%", "Unreadable Device"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    }
                    result = false;
                    break;
                case RetInitKey.InvalidCom:
                    result = false;
                    break;
            }
            working = false;
            return result;
        }

        /// <summary>
        /// Writes only the selected bank to DataDest, with InitDevice in writing mode. Ok saves the
        /// var manager into the bank, writes it, flushes on success and disconnects. InvalidCom and
        /// NothingDone return true without writing.
        /// </summary>
        private bool WriteOne()
        {
            this.working = true;

            bool result = false;
            switch (InitDevice(Config.ConfigStore.DataDest, false))
            {
                case RetInitKey.Ok:
                    // The shown tab's edits are saved into its bank, because WriteSingleBank
                    // pushes the bank record, not the var manager, to the driver.
                    VarArray.GetFromVarManager(plugin.VarManager, Config.ConfigStore.Banks[tabPages.SelectedIndex], true, true);
                    result = WriteSingleBank(tabPages.SelectedIndex);
                    if (result == true)
                    {
                        plugin.Driver.Flush_Variables();
                    }
                    plugin.Driver.Disconnect_Device(0, false);
                    plugin.Driver.Disconnect_Device(0, false);
                    break;

                case RetInitKey.InvalidCom:
                case RetInitKey.NothingDone:
                    result = true;
                    plugin.Driver.Disconnect_Device(0, false);
                    break;

                case RetInitKey.Error:
                    result = false;
                    break;
            }
            this.working = false;
            return result;
        }

        /// <summary>
        /// Writes every bank to the destination (DataDest), each into its configuration set, then the
        /// number of banks into set 0's bank-count variable (as the highest bank index, as Bank keeps
        /// it), and flushes; the connection is closed after. Stops at the first bank that fails.
        /// </summary>
        private bool WriteAll()
        {
            this.working = true;

            bool result = false;
            switch (InitDevice(Config.ConfigStore.DataDest, false))
            {
                case RetInitKey.Ok:
                    result = true;
                    // Banks are written in the order of the Banks dictionary's keys, and each key
                    // selects its own configuration set.
                    foreach (int key in Config.ConfigStore.Banks.Keys)
                    {
                        if (!WriteSingleBank(key))
                        {
                            result = false;
                            break;
                        }
                    }
                    VariableData nrBanks = plugin.VarManager.GetVarData(Config.ConfigStore.NrBankVarName);
                    if (result && nrBanks != null)
                    {
                        plugin.Driver.Set_Current_ConfigSet(0);
                        // The count is stored as the highest index. Example: 3 banks write 2, and
                        // InitDevice adds 1 when reading it back, giving a KeyBankNr of 3.
                        nrBanks.WriteValue = Config.ConfigStore.Banks.Count - 1;
                        result = plugin.VarManager.WriteVariableValue(nrBanks.Name);
                    }
                    if (result)
                        result = plugin.Driver.Flush_Variables() == 0;
                    plugin.Driver.Disconnect_Device(0, false);
                    break;

                case RetInitKey.InvalidCom:
                case RetInitKey.NothingDone:
                    result = true;
                    plugin.Driver.Disconnect_Device(0, false);
                    break;

                case RetInitKey.Error:
                    result = false;
                    break;
            }
            this.working = false;
            return result;
        }

        /// <summary>
        /// Reads only the selected bank from DataSource. Ok runs ReadSingleBank and disconnects;
        /// InvalidCom and NothingDone return true without reading.
        /// </summary>
        private bool ReadOne()
        {
            this.working = true;

            bool result = false;
            switch (InitDevice(Config.ConfigStore.DataSource, true))
            {
                case RetInitKey.Ok:
                    result = this.ReadSingleBank(tabPages.SelectedIndex);
                    plugin.Driver.Disconnect_Device(0, false);
                    break;

                case RetInitKey.InvalidCom:
                case RetInitKey.NothingDone:
                    result = true;
                    plugin.Driver.Disconnect_Device(0, false);
                    break;

                case RetInitKey.Error:
                    result = false;
                    break;
            }
            this.working = false;
            return result;
        }

        /// <summary>
        /// Reads every bank from DataSource. InitDevice may already have added or removed banks, so
        /// the loop runs over the reconciled list. The plugin is marked online for the reads and
        /// offline afterwards. The loop stops at the first bank that fails.
        /// </summary>
        private bool ReadAll()
        {
            this.working = true;

            bool result = false;
            RetInitKey retInitKey = InitDevice(Config.ConfigStore.DataSource, true);
            switch (retInitKey)
            {
                case RetInitKey.Ok:
                    plugin.SetOnLine(true);

                    result = true;
                    foreach (int key in Config.ConfigStore.Banks.Keys)
                    {
                        if (!ReadSingleBank(key))
                        {
                            result = false;
                            break;
                        }
                    }
                    plugin.Driver.Disconnect_Device(0, false);
                    plugin.SetOnLine(false);
                    break;

                case RetInitKey.InvalidCom:
                case RetInitKey.NothingDone:
                    result = true;
                    plugin.Driver.Disconnect_Device(0, false);
                    break;

                case RetInitKey.Error:
                    result = false;
                    break;
            }
            this.working = false;
            return result;
        }

        private bool CanReadSingle(int p)
        {
            MessageBox.Show(T.Get("%SETUP.NOT_IMPLEMENTED%", "Non implemented"), T.Get("%SETUP.SINGLE_READ%", "Read Single not allowed"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
            return false;
        }

        private bool CanWriteSingle(int bank)
        {
            MessageBox.Show(T.Get("%SETUP.NOT_IMPLEMENTED%", "Non implemented"), T.Get("%SETUP.SINGLE_WRITE%", "Write Single not allowed"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
            return false;
        }

        /// <summary>
        /// The port chosen for the option must contain "COM". Example: "COM3" passes, while an
        /// empty or "USB1" port gets an error box and InvalidCom. Options other than Key and Device
        /// skip this check and get Error from the overload below.
        /// </summary>
        private RetInitKey InitDevice(Config.Store.DataOption dataOption, bool reading)
        {
            String tipHW = "";
            String tipFW = "";
            if ((dataOption == Config.Store.DataOption.Key && Config.ConfigStore.CommunicationPortKey.IndexOf("COM") == -1) ||  /* In caso di device check su key */
                (dataOption == Config.Store.DataOption.Device && Config.ConfigStore.CommunicationPortDevice.IndexOf("COM") == -1)) /* In caso di device check su device */
            {
                MessageBox.Show(T.Get("%HOME.INVALIDCOM%", "Invalid COM port. Please choose a valid COM port."), T.Get("%HOME.INVALIDCOMTITLE%", "Invalid COM port"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return RetInitKey.InvalidCom;
            }
            else
            {
                return InitDevice(dataOption, reading, ref tipFW, ref tipHW);
            }
        }

        /// <summary>
        /// Opens the key or device and prepares it. Protocol, connection at CommunicationAddress,
        /// source type, configuration set 0, firmware and hardware each have to return 0. Then the
        /// model file is chosen, MaxBanks and KeyBankNr are set, and Config.ConfigStore.Banks is
        /// reconciled with them. On Ok and NothingDone the connection is left open for the caller
        /// to use and close. fw and hw return what was read.
        /// </summary>
        private RetInitKey InitDevice(Config.Store.DataOption device, bool reading, ref String fw, ref String hw)
        {
            RetInitKey result = RetInitKey.Error;
            fw = "";
            hw = "";
            String pathFile2CF = "";
            ushort protocol;
            String com;
            ushort typ;
            // Device and Key differ here only in protocol code, source type code and port; any
            // other option ends as Error before connecting.
            switch (device)
            {
                case Config.Store.DataOption.Device:
                    protocol = 1;
                    com = Config.ConfigStore.CommunicationPortDevice;
                    typ = 2;
                    break;
                case Config.Store.DataOption.Key:
                    protocol = 4;
                    com = Config.ConfigStore.CommunicationPortKey;
                    typ = 1;
                    break;
                default:
                    return RetInitKey.Error;
            }
            if (plugin.Driver.Set_Communication_Protocol(protocol) == 0)
            {
                if (plugin.Driver.Connect_Device(com, "", 0, 0, (uint)Config.ConfigStore.CommunicationAddress, 0, 0) == 0)
                {
                    if (plugin.Driver.SetSourceType(typ) == 0)
                    {
                        if (plugin.Driver.Set_Current_ConfigSet((byte)0) == 0)
                        {
                            if (plugin.Driver.Get_Firmware_Version(ref fw) == 0)
                            {
                                if (plugin.Driver.Get_Hardware_Type(ref hw) == 0)
                                {
                                    pathFile2CF = plugin.FWManager.Get2CF(fw, hw);
                                    // Reading needs a model file that FWManager finds for this
                                    // firmware and hardware; writing goes on without one and uses
                                    // the model file already loaded.
                                    if (pathFile2CF != "" || !reading)
                                    {
                                        File2CF f2c;
                                        // nel caso di lettura apro il relativo file stabilito dal FW manager
                                        if (reading)
                                        {
                                            f2c = Get2CFQuick(pathFile2CF);
                                            plugin.SetPacketSize(f2c, device);
                                            plugin.SetCheckSum(f2c, device);
                                            plugin.SetDeviceInfos(f2c);
                                        }
                                        // nel caso di scrittura uso il file già caricato per ottenere le info
                                        // sulla modalità di scrittura
                                        else
                                        {
                                            plugin.SetPacketSize(Config.ConfigStore.File2CF, device);
                                            plugin.SetCheckSum(Config.ConfigStore.File2CF, Config.ConfigStore.DataDest);
                                            plugin.SetDeviceInfos(Config.ConfigStore.File2CF);
                                        }
                                        // Ricava il numero massimo di banche che può gestire il dispositivo
                                        // e lo salva nelle impostazioni correnti
                                        Byte numConfigSets;
                                        // MaxBanks is the number of configuration sets the
                                        // connected unit reports.
                                        plugin.Driver.Get_Num_ConfigSet(out numConfigSets);
                                        Config.ConfigStore.MaxBanks = numConfigSets;

                                        plugin.Driver.Set_Current_ConfigSet((byte)0);
                                        // Legge il numero delle banche salvate
                                        VariableData nrBanks = plugin.VarManager.GetVarData(Config.ConfigStore.NrBankVarName);
                                        // If the model has no bank-count variable, the bank count
                                        // is not reconciled and result stays Error.
                                        if (nrBanks != null)
                                        {
                                            uint nrBanksRaw = 0;
                                            int address = Config.ConfigStore.GetAddress(nrBanks);
                                            // When writing, a failed read of the bank count still
                                            // goes on, with the raw value left at 0 (giving
                                            // KeyBankNr 1).
                                            if (plugin.Driver.Get_Variable(address, (byte)nrBanks.Length,
                                                                            (byte)nrBanks.BitPosition, nrBanks.Signed, out nrBanksRaw) == 0 || !reading)
                                            {
                                                int key_banks = GenericValue.ToInt(nrBanksRaw, nrBanks);
                                                // In caso di caricamento aggiorna il nr di banche salvato sul file
                                                Config.ConfigStore.KeyBankNr = key_banks + 1;
                                                if (device == Config.Store.DataOption.Device)
                                                    Config.ConfigStore.KeyBankNr = Config.ConfigStore.MaxBanks;

                                                result = RetInitKey.Ok;
                                                if (reading)        //Fix Banks
                                                {
                                                    // When reading, banks are first added up to
                                                    // KeyBankNr after a single confirmation, then
                                                    // removed from the end down to MaxBanks after
                                                    // another. Cancelling either prompt returns
                                                    // NothingDone and leaves the list as it is. Example:
                                                    // 2 banks, KeyBankNr 4 and MaxBanks 4 give one
                                                    // prompt and two AddBank calls.
                                                    bool firstRequestMoreBanks = true;
                                                    // Aggiunge alla lista delle banche le banche mancanti
                                                    while (Config.ConfigStore.Banks.Count < Config.ConfigStore.KeyBankNr)
                                                    {
                                                        if (firstRequestMoreBanks)
                                                        {
                                                            firstRequestMoreBanks = false;
                                                            DialogResult dialogResult1 = MessageBox.Show(T.Get("%SETUP.KEYMOREBANKS%", "Key has more banks stored on it than current number of banks. If you continue a new bank will be added."),
                                                                                                    T.Get("%SETUP.NOSPACE%", "Not enough space"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                                                            if (dialogResult1 != DialogResult.OK)
                                                            {
                                                                result = RetInitKey.NothingDone;
                                                                break;
                                                            }
                                                        }

                                                        // A negative index from AddBank means no more banks
                                                        // can be added, so the loop stops.
                                                        if (Bank.AddBank(plugin.VarManager) < 0)
                                                            break;
                                                    }

                                                    // Rimuove le banche in eccesso se l'utente lo desidera
                                                    firstRequestMoreBanks = true;
                                                    // Example: 5 banks with MaxBanks 3: after one OK,
                                                    // banks 4 and then 3 are removed.
                                                    while (Config.ConfigStore.Banks.Count > Config.ConfigStore.MaxBanks)
                                                    {
                                                        if (firstRequestMoreBanks)
                                                        {
                                                            firstRequestMoreBanks = false;
                                                            DialogResult dialogResult2 = MessageBox.Show(T.Get("%SETUP.KEYLESSBANKS%", "Key has stored on it less banks than current number of banks. If you continue last banks will be removed until reach a compatible number of banks."),
                                                                                                        T.Get("%SETUP.TOOMUCHBANKS%", "Too much banks"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                                                            if (dialogResult2 != DialogResult.OK)
                                                            {
                                                                result = RetInitKey.NothingDone;
                                                                break;
                                                            }
                                                        }
                                                        Bank.RemoveBank(Config.ConfigStore.Banks.Count - 1);
                                                    }
                                                }
                                                else    //Write Banks
                                                {
                                                    // Rimuove le banche in eccesso perssempre in caso di scrittura
                                                    while (Config.ConfigStore.Banks.Count > Config.ConfigStore.MaxBanks)
                                                    {
                                                        DialogResult dialogResult2 = MessageBox.Show(T.Get("%SETUP.KEYNOSPACE%", "Key has not enough space to store current number of banks. If you continue last banks will be removed until reach a compatible number of banks."),
                                                                                                  T.Get("%SETUP.NOSPACE%", "Not enough space"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                                                        if (dialogResult2 == DialogResult.OK)
                                                            Bank.RemoveBank(Config.ConfigStore.Banks.Count - 1);
                                                        else
                                                        {
                                                            result = RetInitKey.NothingDone;
                                                            break;
                                                        }
                                                    }
                                                }
                                                // The bank count may have changed, so UpdateView
                                                // rebuilds the tabs when they no longer match.
                                                this.UpdateView();
                                            }
                                        }
                                    }
                                    else
                                    {
                                        MessageBox.Show(T.Get("%SETUP.UNSUPPORTEDFWVER%", "Unsupported firmware version"), T.Get("%SETUP.UNSUPPORTEDFW%", "Unsupported Firmware"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
                                        result = RetInitKey.Error;
                                        plugin.Driver.Disconnect_Device(0, false);
                                    }
                                }
                                else
                                {
                                    plugin.Driver.Disconnect_Device(0, false);
                                }
                            }
                            else
                            {
                                plugin.Driver.Disconnect_Device(0, false);
                            }
                        }
                        else
                        {
                            plugin.Driver.Disconnect_Device(0, false);
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Loads the model file at the given path with the wait cursor shown, then restores the
        /// cursor shown before.
        /// </summary>
        private File2CF Get2CFQuick(String path2cf)
        {
            File2CF file2cf = new File2CF();
            Cursor oldCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            file2cf.Load(path2cf);
            Cursor.Current = oldCursor;
            return file2cf;
        }

        /// <summary>
        /// The dialog starts on the current destination. Cancel returns false and leaves DataDest
        /// unchanged; any other result stores the choice.
        /// </summary>
        private bool AskDestination()
        {
            DeviceDestinationSelection dds = new DeviceDestinationSelection();
            dds.Destination = Config.ConfigStore.DataDest;
            dds.StartPosition = FormStartPosition.CenterParent;
            if (dds.ShowDialog() == DialogResult.Cancel)
            {
                return false;
            }
            Config.ConfigStore.DataDest = dds.Destination;
            return true;
        }

        /// <summary>
        /// Any destination other than Device counts as compatible with no connection made. For a
        /// device, the port must contain "COM", and the device's hardware type and firmware
        /// version, with dots removed (e.g. "1.2" becomes "12"), must equal those in the model file
        /// at File2CFPath. UnknownFW is set to the opposite of the result.
        /// </summary>
        private bool isDestinationCompatible()
        {
            if (Config.ConfigStore.DataDest != Config.Store.DataOption.Device)
            {
                return true;
            }
            else
            {
                bool result = false;
                String vFW = "0.0";
                String hwT = "172";
                ushort protocol = 0;
                ushort typ = 0;
                String com = "";
                File2CF file2cf;
                switch (Config.ConfigStore.DataDest)
                {
                    case Config.Store.DataOption.Device:
                        protocol = 1;
                        typ = 2;
                        com = Config.ConfigStore.CommunicationPortDevice;
                        if (com.IndexOf("COM") == -1)
                        {
                            MessageBox.Show(T.Get("%HOME.INVALIDCOM%", "Invalid COM port. Please choose a valid COM port."), T.Get("%HOME.INVALIDCOMTITLE%", "Invalid COM port"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;
                        }
                        break;
                    case Config.Store.DataOption.Key:
                        protocol = 4;
                        typ = 1;
                        com = Config.ConfigStore.CommunicationPortKey;
                        break;
                }
                if (plugin.Driver.Set_Communication_Protocol(protocol) == 0)
                {
                    if (plugin.Driver.SetSourceType(typ) == 0)
                    {
                        if (plugin.Driver.Connect_Device(com, "", 0, 0, (uint)Config.ConfigStore.CommunicationAddress, 0, 0) == 0)
                        {
                            if (plugin.Driver.Set_Current_ConfigSet((byte)0) == 0)
                            {
                                if (plugin.Driver.Get_Hardware_Type(ref hwT) == 0)
                                {
                                    if (plugin.Driver.Get_Firmware_Version(ref vFW) == 0)
                                    {
                                        vFW = vFW.Replace(".", "");
                                        file2cf = Get2CFQuick(Config.ConfigStore.File2CFPath.ToLower());
                                        if ((file2cf.Device.HWType == hwT) && (file2cf.Device.FWVer == vFW))
                                        {
                                            result = true;
                                        }
                                        else
                                        {
                                            MessageBox.Show(T.Get("%PLUGIN.DEVICEFIRMWAREDIFFERENT%", "The device firmware version or hardware type do not match the currently selected model or file"),
                                                T.Get("%PLUGIN.WARNINGADVICE%", "Warning"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                            result = false;
                                        }
                                    }
                                    else
                                    {
                                        MessageBox.Show(T.Get("%HOME.BWHWINFO%", "Unable to get device info!"), T.Get("%PLUGIN.ERRORADVICE%", "Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    }
                                }
                                else
                                {
                                    MessageBox.Show(T.Get("%HOME.BWHWINFO%", "Unable to get device info!"), T.Get("%PLUGIN.ERRORADVICE%", "Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                            }
                            // The device is disconnected only after a successful connection,
                            // whatever the later steps returned.
                            plugin.Driver.Disconnect_Device((uint)Config.ConfigStore.CommunicationAddress, false);
                        }
                        else
                        {
                            MessageBox.Show(T.Get("%HOME.UNABLECONNECT%", "Unable to connect to Device!"), T.Get("%PLUGIN.ERRORADVICE%", "Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                    else
                    {
                        MessageBox.Show(T.Get("%HOME.ERROR_PROTOCOL%", "Unable to initialize protocol!"), T.Get("%PLUGIN.ERRORADVICE%", "Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                else
                {
                    MessageBox.Show(T.Get("%HOME.ERROR_PROTOCOL%", "Unable to initialize protocol!"), T.Get("%PLUGIN.ERRORADVICE%", "Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                Config.ConfigStore.UnknownFW = !result;
                return result;
            }
        }

        /// <summary>
        /// Sets/Enables the buttons for a new user.
        /// </summary>
        private void adjustUserButtons()
        {
            // Every listed source enables writing; reading is enabled only for Key and Device, the
            // sources that can be read back. Any other DataSource value leaves both buttons as
            // they were.
            switch (Config.ConfigStore.DataSource)
            {
                case Config.Store.DataOption.None:
                    usrVarToolBox.EnableRead(false);
                    usrVarToolBox.EnableWriteCurrent(true);
                    break;
                case Config.Store.DataOption.Model:
                    usrVarToolBox.EnableRead(false);
                    usrVarToolBox.EnableWriteCurrent(true);
                    break;
                case Config.Store.DataOption.Key:
                case Config.Store.DataOption.Device:
                    usrVarToolBox.EnableRead(true);
                    usrVarToolBox.EnableWriteCurrent(true);
                    break;
            }
        }

        /// <summary>
        /// Builds the category menu: a Hide item, and an Unhide item with one entry for each hidden
        /// category, labelled by its translation or its name. Each entry's Tag is the category name
        /// and its click goes to item_Click. The strip's ItemClicked handles only the two top
        /// items.
        /// </summary>
        private ContextMenuStrip SetupContextMenu(Dictionary<String, Category> categories)
        {
            CommissioningCommon.Util.LogIt(CommissioningCommon.Util.LogLevel.INFO, "CommissioningDocument.SetupContextMenu categories.Count:{0}", categories.Count);

            ContextMenuStrip ctxMenu = new ContextMenuStrip();
            ToolStripMenuItem hideItem = new ToolStripMenuItem(T.Get("%SETUP.HIDE%", "Hide"));
            hideItem.Tag = MENUHIDE;
            ToolStripMenuItem unHideItem = new ToolStripMenuItem(T.Get("%SETUP.UNHIDE%", "Unhide"));
            unHideItem.Tag = MENUUNHIDE;
            foreach (Category c in categories.Values)
            {
                if (c.Hide)
                {
                    string translation = plugin.VarManager.GetCategoryTranslation(c.Name);
                    if (translation == "") translation = c.Name;
                    ToolStripMenuItem newItem = new ToolStripMenuItem(translation);
                    newItem.Tag = c.Name;
                    newItem.Click += new EventHandler(item_Click);
                    unHideItem.DropDownItems.Add(newItem);
                }
            }
            ctxMenu.Items.Add(hideItem);
            ctxMenu.Items.Add(unHideItem);
            ctxMenu.ItemClicked += new ToolStripItemClickedEventHandler(menu_ItemClicked);

            return ctxMenu;
        }

        void menu_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            CommissioningCommon.Util.LogIt(CommissioningCommon.Util.LogLevel.INFO, "CommissioningDocument.menu_ItemClicked");
            // Hide needs the name recorded by the last right-click. If a toolbar item has that
            // name, it is hidden, the var manager marks the category hidden, and InitCategories
            // rebuilds the toolbar and this menu, so the category then appears under Unhide.
            switch (e.ClickedItem.Tag.ToString())
            {
                case MENUHIDE:
                    ToolStripItem item = tsCategories.Items[currentClickedCategoryTab];
                    if (item != null)
                    {
                        item.Visible = false;
                        plugin.VarManager.SetCategoryHide(currentClickedCategoryTab, true);
                        this.InitCategories();
                    }
                    break;
                // Picks inside the Unhide submenu are handled by item_Click, so this case does
                // nothing.
                case MENUUNHIDE:
                    break;
            }
        }

        void item_Click(object sender, EventArgs e)
        {
            CommissioningCommon.Util.LogIt(CommissioningCommon.Util.LogLevel.INFO, "CommissioningDocument.item_Click");
            // The entry's Tag is the category name, which is also its toolbar button's Name. The
            // button is made visible, the hidden mark is cleared in the var manager, and
            // InitCategories rebuilds the toolbar from that state.
            ToolStripMenuItem senderItem = (ToolStripMenuItem)sender;
            tsCategories.Items[senderItem.Tag.ToString()].Visible = true;
            plugin.VarManager.SetCategoryHide(senderItem.Tag.ToString(), false);
            this.InitCategories();
        }

        /// <summary>
        /// Saves the var manager into the bank it currently holds (lastSelectedIndex). It must run
        /// before a write or a bank add or remove, or the shown tab's edits would be lost. Example:
        /// while bank 1 is shown, adding a bank saves bank 1 first.
        /// </summary>
        public void UpdateBank()
        {
            VarArray.GetFromVarManager(plugin.VarManager, Config.ConfigStore.Banks[lastSelectedIndex], true, true);
        }
        #endregion Methods 

        #region Cleaning All (5) 
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The designer's container owns the timer, so disposing it stops and frees the timer
            // along with the panel.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tmrDelay = new System.Windows.Forms.Timer(this.components);
            this.tsCategories = new System.Windows.Forms.ToolStrip();
            this.usrVarToolBox = new VarToolBoxRed();
            this.tabPages = new System.Windows.Forms.TabControl();
            this.SuspendLayout();
            // 
            // tmrDelay
            // 
            this.tmrDelay.Interval = 500;
            this.tmrDelay.Tick += new System.EventHandler(this.tmrDelay_Tick);
            // 
            // tsCategories
            // 
            this.tsCategories.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.tsCategories.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tsCategories.Location = new System.Drawing.Point(0, 443);
            this.tsCategories.Name = "tsCategories";
            this.tsCategories.Size = new System.Drawing.Size(844, 25);
            this.tsCategories.TabIndex = 2;
            this.tsCategories.Text = "*Categorie";
            // 
            // usrVarToolBox
            // 
            this.usrVarToolBox.BankNr = 0;
            this.usrVarToolBox.Dock = System.Windows.Forms.DockStyle.Top;
            this.usrVarToolBox.Location = new System.Drawing.Point(0, 0);
            this.usrVarToolBox.Name = "usrVarToolBox";
            this.usrVarToolBox.Size = new System.Drawing.Size(844, 29);
            this.usrVarToolBox.TabIndex = 4;
            this.usrVarToolBox.VarManager = null;
            this.usrVarToolBox.OnChangedFilter += new OnChangedFilterDelegate(this.usrVarToolBox_OnChangedFilter);
            this.usrVarToolBox.OnAction += new OnActionDelegate(this.usrVarToolBox_OnAction);
            // 
            // tabPages
            // 
            this.tabPages.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabPages.Location = new System.Drawing.Point(0, 29);
            this.tabPages.Name = "tabPages";
            this.tabPages.SelectedIndex = 0;
            this.tabPages.Size = new System.Drawing.Size(844, 414);
            this.tabPages.TabIndex = 3;
            this.tabPages.MouseUp += new System.Windows.Forms.MouseEventHandler(this.tabPages_MouseUp);
            // 
            // CommissioningDocument
            // 
            this.Controls.Add(this.tabPages);
            this.Controls.Add(this.tsCategories);
            this.Controls.Add(this.usrVarToolBox);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "CommissioningDocument";
            this.Size = new System.Drawing.Size(844, 468);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        #endregion Cleaning All 

        #region IDocumentView Members


        /// <summary>
        /// Explicit IDocumentView member that forwards both get and set to the panel's own Visible
        /// property.
        /// </summary>
        bool GUIEngine.WorkBench.DocumentContainer.IDocumentView.Visible
        {
            get
            {
                return base.Visible;
            }
            set
            {
                base.Visible = value;
            }
        }

        #endregion

        private delegate ushort delegateFlush();

    }
}
