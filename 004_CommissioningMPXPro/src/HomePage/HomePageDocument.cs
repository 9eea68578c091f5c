/*
 * Runs the home page of a device commissioning plugin inside a workbench document container. The
 * user picks where device information comes from: a key, an Rs485 or TLan serial port, or a model
 * template file. The page then connects through the plugin driver, reads the firmware and hardware
 * identifiers and loads the matching definition file. It rebuilds the variable manager and banks
 * and shows the result in labels, the property grid and the status bar. Container events are
 * filtered by page name and routed to the load, activate and close handlers, while the updating
 * and working flags, Config.ConfigStore and the plugin carry the shared state.
 */
namespace CommissioningMPXPro.HomePage
{
    using CommissioningCommon;
    using CSharpCustomPanelControl;
    using File2CFHelper.HighLevel;
    using GUIEngine.WorkBench.DocumentContainer;
    using NewsReader;
    using ObjectStore.state;
    using Plugin;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Threading;
    using System.Windows.Forms;

    /// <summary>
    /// Panel shown as a workbench document page; it keeps its own component container and exposes
    /// it through IContainer and IDisposable.
    /// </summary>
    public class HomePageDocument : Panel, IDocumentView, IManagedDocument, IModule, IContainer, IDisposable
    {
        #region Variables
        /// <summary>
        /// Set once in the constructor by casting the plugin argument; every driver,
        /// variable-manager, status-bar and property-grid call goes through it.
        /// </summary>
        private MPXProPlugin plugin = null;
        /// <summary>
        /// True while HomePageDocument_Load reinitialises an already loaded definition file and
        /// during ForceUpdate; while set, LoadFWInfo skips rebuilding the variable manager,
        /// GetDeviceInfo skips LoadFWInfo, and autologon clicks are ignored.
        /// </summary>
        private bool updating = false;
        /// <summary>
        /// Raised by GetDeviceInfo and LoadFWInfo for their duration; CanClose and IsWorking report
        /// it to the container.
        /// </summary>
        private bool working = false;
        /// <summary>
        /// Set when ApplicativeClose starts asking and cleared again whenever the close is refused,
        /// so IsOnClose stays true only for an accepted close.
        /// </summary>
        private bool isOnClose = false;
        /// <summary>
        /// Background thread that runs LoadFeeds; AbortNewsThread stops it when the plugin exits.
        /// </summary>
        private Thread NewsThread;
        /// <summary>
        /// News reader handed to StartFeedReader; the background thread and EndLoadFeeds both read
        /// it.
        /// </summary>
        private PriberoNewsReader feed;
        /// <summary>
        /// Re-entry guard for SetModel: a nested call made while a model change is in progress, for
        /// example from a selection event raised by UpdateLists, does nothing.
        /// </summary>
        private bool alreadyIn = false;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private CSharpCustomPanelControl.CustomPanel panLoadi;
        private System.Windows.Forms.PictureBox picPribero;
        private CSharpCustomPanelControl.CustomPanel panLoad;
        private System.Windows.Forms.Label lblLoad;
        private ModelSelection usrSearch;
        private System.Windows.Forms.Label gbxLoad;
        private System.Windows.Forms.ToolTip tip;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPan;
        private System.Windows.Forms.RadioButton radTxt;
        private System.Windows.Forms.Label lblFW;
        private CSharpCustomPanelControl.CustomPanel panAccessLevel;
        private System.Windows.Forms.Label gbxAccessLevel;
        private CSharpCustomPanelControl.CustomPanel panAccessLeveli;
        private System.Windows.Forms.CheckBox chkAutologon;
        private System.Windows.Forms.ProgressBar pbrNrAvailableVariables;
        private System.Windows.Forms.Label lblNrAvailableVariables;
        private System.Windows.Forms.Label lblAccessLevel;
        private System.Windows.Forms.ComboBox cbxAccessLevel;
        private System.Windows.Forms.RadioButton radDirectKey;
        private System.Windows.Forms.RadioButton radDirectRs485;
        private System.Windows.Forms.RadioButton radDirectTLan;
        #endregion

        #region Properties
        /// <summary>
        /// Path returned by the welcome screen, or "" when the user starts a new project.
        /// </summary>
        private string workspaceFilename = "";
        public bool[] ColsHidden { get { return null; } set { } }
        /// <summary>
        /// LoadFWInfo runs its whole body under this lock. Monitor locks are re-entrant, so a
        /// nested call on the same thread is not blocked.
        /// </summary>
        private object thisLock = new object();

        #endregion
        #region Constructor
        /// <summary>
        /// In design mode the constructor returns before the plugin cast, control creation and
        /// event subscriptions. Otherwise it builds the controls and hooks three container events
        /// that ExitPlugin later removes.
        /// </summary>
        public HomePageDocument(IPluginInterface plugin)
        {
            Util.LogIt(Util.LogLevel.DEBUG, "HomePageDocument Created");
            if (this.DesignMode)
            {
                return;
            }

            // Throws InvalidCastException if the plugin passed in is not an MPXProPlugin.
            this.plugin = (MPXProPlugin)plugin;
            this.components = new System.ComponentModel.Container();
            this.InitializeComponent();
            // Lets the panel scroll when the host tab is smaller than the 883x650 designer layout.
            this.AutoScroll = true;

            // The container raises these events for every page; each handler acts only when the
            // event's NAME equals plugin.Name + "." + DocName.
            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageChanged += new EventPageChangedDelegate(this.DocumentContainer_PageChanged);
            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageCloseRequest += new EventPageCloseRequestDelegate(this.DocumentContainer_PageCloseRequest);
            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageLoaded += new EventPageLoadedDelegate(this.DocumentContainer_PageLoaded);
            // Assigned after InitializeComponent, which sets the selector's ModManager to null.
            this.usrSearch.ModManager = ((MPXProPlugin)plugin).ModelsManager;
        }
        #endregion Constructor
        #region Handlers
        /// <summary>
        /// For a plugin named X, only a page named "X.Home" activates this document; other pages
        /// are ignored.
        /// </summary>
        private void DocumentContainer_PageChanged(object sender, GUIEngine.WorkBench.IEventElementParams otherElements)
        {
            string name = (string)otherElements["NAME"];
            if (plugin.Name + "." + this.DocName == name)
            {
                // Any exception from activation is swallowed, so it never propagates into the
                // container's page-change dispatch.
                try
                {
                    HomePageDocument_Activated(sender);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Runs ExitPlugin for this page's close request. The cancel arguments are forwarded but
        /// not set, so the close is not cancelled here.
        /// </summary>
        private void DocumentContainer_PageCloseRequest(object sender, GUIEngine.WorkBench.ControlEventArgs.ITabControlCancelEventArgs e, GUIEngine.WorkBench.IEventElementParams otherElements)
        {
            string name = (string)otherElements["NAME"];
            if (plugin.Name + "." + this.DocName == name)
            {
                HomePageDocument_FormClosing(sender, e);
            }
        }

        /// <summary>
        /// Starts HomePageDocument_Load once the container reports that this page has loaded.
        /// </summary>
        private void DocumentContainer_PageLoaded(GUIEngine.WorkBench.IEventElementParams otherElements)
        {
            string name = (string)otherElements["NAME"];
            if (plugin.Name + "." + this.DocName == name)
            {
                this.HomePageDocument_Load();
            }
        }

        #endregion Handlers
        #region NewsReader

        /// <summary>
        /// The reader is stored before the thread starts because LoadFeeds reads this.feed at once.
        /// </summary>
        private void StartFeedReader(PriberoNewsReader feed)
        {
            this.feed = feed;
            NewsThread = new Thread(new ThreadStart(LoadFeeds));
            NewsThread.Start();
        }
        #region private delegate
        /// <summary>
        /// Parameterless delegate used to marshal EndLoadFeeds onto the UI thread through
        /// Control.Invoke.
        /// </summary>
        private delegate void dummyDelegate();
        #endregion private delegate
        /// <summary>
        /// Runs on the UI thread after the feeds load. It strips "Release " from the item title and
        /// hides the reader when the remainder occurs inside the environment's "versionlabelex"
        /// value. For example, title "Release 2.1" gives "2.1", and a label "2.1.0" contains it, so
        /// the feed is hidden.
        /// </summary>
        private void EndLoadFeeds()
        {
            string feedVer = this.feed.ItemTitle.Replace("Release ", "");
            string actualVer = ObjectStore.configuration.OTEnvironment.Get("versionlabelex");
            if (actualVer.IndexOf(feedVer) > -1)
            {
                this.feed.Visible = false;
            }
        }

        /// <summary>
        /// Runs on the background thread. After loading the feeds it polls every 200 ms until the
        /// reader has a window handle, because Control.Invoke needs one, then hands EndLoadFeeds to
        /// the UI thread.
        /// </summary>
        private void LoadFeeds()
        {
            this.feed.LoadFeeds();
            while (!this.feed.IsHandleCreated)
            {
                Thread.Sleep(200);
            }
            this.feed.Invoke(new dummyDelegate(EndLoadFeeds));
        }

        /// <summary>
        /// Acts only when the thread was started and is still running.
        /// </summary>
        private void AbortNewsThread()
        {
            if (NewsThread != null && this.NewsThread.IsAlive)
            {
                NewsThread.Abort();
            }
        }
        #endregion NewsReader

        #region Public Methods

        #region IEditorModule Membri di
        /// <summary>
        /// Refuses closing while a device or firmware load is in progress.
        /// </summary>
        public bool CanClose()
        {
            return !working;
        }

        /// <summary>
        /// ExitPlugin unhooks the container events and removes the page before disposal, so the
        /// container cannot call back into a disposed panel.
        /// </summary>
        public void Close()
        {
            this.ExitPlugin();
            Dispose(true);
        }

        #endregion

        /// <summary>
        /// Refreshes the page after a workspace is loaded. The sequence is: model lists, access
        /// levels without reset, a full firmware load from the current source, then the firmware
        /// label read again through the driver.
        /// </summary>
        public void UpdateWorkspace()
        {
            Cursor currentCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            usrSearch.UpdateLists(false);
            this.InitAccessLevels(false);
            // Must precede LoadFWInfo. With the flag still set and a Model source, LoadFWInfo only
            // refreshes the label and returns false without loading a definition.
            Config.ConfigStore.UserChangedFW = false;
            LoadFWInfo();
            UpdateFWVersionText();
            Cursor.Current = currentCursor;
        }

        public void UpdateUserRight()
        {
        }

        public void UpdateView()
        {

        }

        /// <summary>
        /// Registers this panel with the help object passed in.
        /// </summary>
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

        public void UpdateFromOT()
        {
        }

        #endregion
        #region IEditorModule Membri di

        /// <summary>
        /// Assigning this property throws.
        /// </summary>
        public GUIEngine.IGUIEngine SetGUIEngine
        {
            set { throw new Exception("The method or operation is not implemented."); }
        }

        public Object MdiParent { get { return null; } set { } }
        public Object InnerForm { get { return this; } }

        public int DocType { get { return 1; } }
        /// <summary>
        /// Combined with plugin.Name to match container events; ExitPlugin removes the page as
        /// plugin.Context + ".Home".
        /// </summary>
        public string DocName { get { return "Home"; } }
        public bool Modified { get { return true; } set { } }
        public string FileName { get { return String.Empty; } set { } }
        public GenericItemReference ItemReference { get { return null; } set { } }
        /// <summary>
        /// Asks whether to save before exit and returns true to let the close continue. Yes saves
        /// through Save2CW(false) when allowed, No closes without saving, and Cancel or any other
        /// result refuses the close.
        /// </summary>
        public bool ApplicativeClose(bool onClose)
        {
            this.isOnClose = true;
            DialogResult res = MessageBox.Show(T.Get("%FILEMANAGEMENT.SAVEBEFOREEXIT%", "Save project before exit?"), T.Get("%FILEMANAGEMENT.SAVEPROJECT%", "Save project"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            switch (res)
            {
                case DialogResult.Yes:
                    // A save is refused when no model name is set or the user changed the
                    // firmware; the user sees an error and the close is aborted.
                    if (Config.ConfigStore.ModelName == "" || Config.ConfigStore.UserChangedFW)
                    {
                        MessageBox.Show(T.Get("%PLUGIN.SELECTMODELBEFORESAVE%", "No model has been selected or release firmware was changed. Please select a model before to save project"), T.Get("%PLUGIN.SELECTMODELBEFORESAVETITLE%", "Select model before save"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        this.isOnClose = false;
                        return false;
                    }
                    else
                    {
                        this.plugin.Save2CW(false);
                        return true;
                    }
                case DialogResult.No:
                    return true;
                case DialogResult.Cancel:
                    this.isOnClose = false;
                    return false;
                // Any result other than Yes, No or Cancel is treated like Cancel.
                default:
                    this.isOnClose = false;
                    return false;
            }
        }
        public bool IsOnClose { get { return this.isOnClose; } }
        public bool IsOnCancelClose { get { return false; } }
        public void ResetClosingStatus() { }
        #endregion

        #region Manage Controls

        /// <summary>
        /// Loads access levels, defaults the data source to Model when none is set, then mirrors
        /// the source onto the radio buttons.
        /// </summary>
        private void InitControls()
        {
            Util.LogIt(Util.LogLevel.INFO, "HomePageDocument.InitControls");
            InitAccessLevels(false);

            // A fresh configuration with DataOption.None starts on the model template source.
            if (Config.ConfigStore.DataSource == Config.Store.DataOption.None)
            {
                Config.ConfigStore.DataSource = Config.Store.DataOption.Model;
            }

            UpdateSourceView();
        }

        /// <summary>
        /// Mirrors ConfigStore.DataSource onto the controls: the matching radio button is checked
        /// and bold, the others regular. The model selector is enabled just for Model.
        /// DataOption.None matches no case and leaves the controls unchanged.
        /// </summary>
        private void UpdateSourceView()
        {
            switch (Config.ConfigStore.DataSource)
            {
                case Config.Store.DataOption.Key:
                    // Setting Checked from code does not raise Click, so rad_Click and
                    // GetDeviceInfo are not re-entered from here.
                    if (!radDirectKey.Checked)
                    {
                        radDirectKey.Checked = true;
                    }
                    radTxt.Font = new Font(radTxt.Font, FontStyle.Regular);
                    radDirectKey.Font = new Font(radDirectKey.Font, FontStyle.Bold);
                    // Built from radTxt.Font, so this button takes radTxt's family and size with a
                    // regular style.
                    radDirectRs485.Font = new Font(radTxt.Font, FontStyle.Regular);
                    radDirectTLan.Font = new Font(radTxt.Font, FontStyle.Regular);
                    usrSearch.Enabled = false;
                    break;
                case Config.Store.DataOption.Rs485:
                    if (!radDirectRs485.Checked)
                    {
                        radDirectRs485.Checked = true;
                    }
                    radTxt.Font = new Font(radTxt.Font, FontStyle.Regular);
                    radDirectKey.Font = new Font(radDirectKey.Font, FontStyle.Regular);
                    radDirectRs485.Font = new Font(radDirectRs485.Font, FontStyle.Bold);
                    radDirectTLan.Font = new Font(radTxt.Font, FontStyle.Regular);
                    usrSearch.Enabled = false;
                    break;
                case Config.Store.DataOption.TLAN:
                    if (!radDirectTLan.Checked)
                    {
                        radDirectTLan.Checked = true;
                    }
                    radTxt.Font = new Font(radTxt.Font, FontStyle.Regular);
                    radDirectKey.Font = new Font(radDirectKey.Font, FontStyle.Regular);
                    radDirectRs485.Font = new Font(radDirectRs485.Font, FontStyle.Regular);
                    radDirectTLan.Font = new Font(radTxt.Font, FontStyle.Bold);
                    usrSearch.Enabled = false;
                    break;
                case Config.Store.DataOption.Model:
                    if (!radTxt.Checked)
                    {
                        radTxt.Checked = true;
                    }
                    radTxt.Font = new Font(radTxt.Font, FontStyle.Bold);
                    radDirectKey.Font = new Font(radDirectKey.Font, FontStyle.Regular);
                    radDirectRs485.Font = new Font(radDirectRs485.Font, FontStyle.Regular);
                    radDirectTLan.Font = new Font(radTxt.Font, FontStyle.Regular);
                    usrSearch.Enabled = true;
                    // Model mode marks the configuration as already read; rad_Click clears the
                    // flag for the key and serial sources.
                    Config.ConfigStore.ConfigurationAlreadyRead = true;
                    break;
            }
        }

        /// <summary>
        /// Fills the access-level combo and, depending on reset, selects the entry and may apply
        /// it. It returns early when no definition file or no variable manager exists yet, leaving
        /// the combo unchanged.
        /// </summary>
        private void InitAccessLevels(bool reset)
        {
            Util.LogIt(Util.LogLevel.INFO, "HomePageDocument.InitAccessLevels");
            if (Config.ConfigStore.File2CF == null)
            {
                return;
            }
            if (plugin.VarManager == null)
            {
                return;
            }

            // Keyed by AccessLevel, so the combo lists user names in ascending numeric level; two
            // users with the same level make Add throw ArgumentException.
            SortedDictionary<int, string> userList = new SortedDictionary<int, string>();
            foreach (UserRight aUser in plugin.VarManager.GetAccessLevels().Values)
            {
                userList.Add(aUser.AccessLevel, aUser.UserName);
            }

            cbxAccessLevel.Items.Clear();
            foreach (string user in userList.Values)
            {
                cbxAccessLevel.Items.Add(user);
            }

            int al;
            if (reset)
            {
                string lowest = "";
                // The loop keeps the last entry, which is the name with the largest level number.
                // For example, levels {0:A, 1:B, 2:C} select C.
                foreach (string level in userList.Values)
                {
                    lowest = level;
                }
                // Goes through the same password rules as a manual selection and may open dialogs.
                SetAccessLevel(lowest);
                cbxAccessLevel.SelectedItem = lowest;
            }
            else if (plugin.VarManager.AccessLevel >= 0)
            {
                plugin.SetAccessLevel(plugin.VarManager.AccessLevel);
                cbxAccessLevel.SelectedItem = plugin.VarManager.GetAccessLevelFromValue(plugin.VarManager.AccessLevel);

                al = this.SetNrVarAvail();
                // NoVars becomes true when the current level leaves zero variables visible.
                Config.ConfigStore.NoVars = al == 0;

                plugin.SetFunctionalities();
            }
            chkAutologon.Checked = Config.ConfigStore.Autologon;
        }

        /// <summary>
        /// Shows a modal masked-input editor. It returns true when OK is pressed and the typed text
        /// equals Util.DESDecrypt of the stored Password for userName; cancelling returns false.
        /// </summary>
        private bool AskPassword(string userName)
        {
            Util.LogIt(Util.LogLevel.INFO, "HomePageDocument.AskPassword Username:{0}", userName);

            SimpleTextEditor ste = new SimpleTextEditor();
            ste.Text = T.Get("%HOME.PASSWORD%", "Password");
            ste.Question = T.Get("%HOME.INSERTPASSWORD%", "Insert Password");
            ste.Value = "";
            ste.StartPosition = FormStartPosition.CenterScreen;
            ste.Password = true;
            if (ste.ShowDialog() == DialogResult.OK)
            {
                return CommissioningCommon.Util.DESDecrypt(plugin.VarManager.GetAccessLevels()[userName].Password) == ste.Value;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Replaces the designer placeholder texts, which begin with "*", with the strings returned
        /// for each key and fallback.
        /// </summary>
        private void InitLang()
        {
            lblLoad.Text = T.Get("%HOME.CHOOSESOURCE%", "Choose Information Source");
            gbxLoad.Text = T.Get("%HOME.DEVINFO%", "Loading Device Information");
            lblFW.Text = T.Get("%HOME.NOFW%", "No Current Firmware");
            radDirectKey.Text = T.Get("%HOME.KEY%", "Key");
            radDirectRs485.Text = T.Get("%HOME.RS485%", "Serial Rs485 (Front Connector)");
            radDirectTLan.Text = T.Get("%HOME.TLAN%", "Serial TLan (Rear Connector)");
            radTxt.Text = T.Get("%HOME.MODELTEMPLATE%", "Device Model Template");

            lblAccessLevel.Text = T.Get("%HOME.CURRENTACCESSLEVEL%", "Current Access Level");
            gbxAccessLevel.Text = T.Get("%HOME.GROUPACCESSLEVEL%", "Access Level");
            chkAutologon.Text = T.Get("%HOME.AUTOLOGON%", "Auto Logon");
        }

        /// <summary>
        /// Decides whether switching to AccessLevelName needs a password, applies the level when
        /// allowed and returns whether it did. Let L be the current level and N the new one. If L
        /// &lt; 0 the password is asked; if L &gt; N it is asked; if L &lt;= N it is accepted
        /// directly. For example, from 2 to 1 needs a password, while from 2 to 3 or 2 to 2 does
        /// not.
        /// </summary>
        private bool SetAccessLevel(string AccessLevelName)
        {
            bool askpass = false;
            bool askver = false;

            int newAL = plugin.VarManager.GetAccessLevelFromName(AccessLevelName);

            if (plugin.VarManager.AccessLevel >= 0)
            {
                // Equal levels set askver here; the check below also sets it through its else
                // branch.
                if (plugin.VarManager.AccessLevel == newAL)
                {
                    askver = true;
                }
                if (plugin.VarManager.AccessLevel > newAL)
                {
                    askpass = true;
                }
                else
                {
                    askver = true;
                }
            }
            else
            {
                askpass = true;
            }
            // A user with no stored password is prompted to set one, and the switch is accepted
            // whether or not that dialog is confirmed.
            if (plugin.VarManager.GetAccessLevels()[AccessLevelName].Password == "")
            {
                AskToSetPassword(AccessLevelName);
                askpass = false;
                askver = true;
            }
            else if (Util.DESDecrypt(plugin.VarManager.GetAccessLevels()[AccessLevelName].Password) == "")
            {
                askpass = false;
                askver = true;
            }
            if (askpass)
            {
                // The password check result alone now decides whether the level changes.
                askver = AskPassword(AccessLevelName);
            }
            if (askver)
            {
                plugin.SetAccessLevel(newAL);
            }
            else
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// On OK, the new password is passed through Util.DESEncrypt and stored for the level;
        /// cancelling leaves the stored value untouched.
        /// </summary>
        private void AskToSetPassword(string AccessLevelName)
        {
            string pass = "";
            ChangePassword newPass = new ChangePassword();
            DialogResult result = newPass.ShowDialog();
            if (result == DialogResult.OK)
            {
                pass = newPass.Password;
                pass = Util.DESEncrypt(pass);
                plugin.VarManager.AccessLevelChangePassword(AccessLevelName, pass);
            }
        }

        /// <summary>
        /// Clears the current filters, counts all variables and the filtered ones, and shows them
        /// with a truncated percentage. For example, 37 of 120 gives 3700 / 120 = 30. A zero
        /// filtered count gives 0%. The filtered count is returned so callers can set NoVars.
        /// </summary>
        private int SetNrVarAvail()
        {
            plugin.VarManager.CurrentFilter.ResetFilters();
            int varCount = plugin.VarManager.GetVarCount();
            int varfCount = plugin.VarManager.GetFiltered().Count;
            int pc = 0;
            if (varfCount > 0)
            {
                // Integer arithmetic truncates toward zero; the progress bar keeps its default
                // 0–100 range, which this value fits while the filtered count does not exceed the
                // total.
                pc = varfCount * 100 / varCount;
            }
            lblNrAvailableVariables.Text = T.Get("%HOME.NRAVAIL%", "Nr available variables: {0}/{1} {2}%", varfCount, varCount, pc);
            pbrNrAvailableVariables.Value = pc;
            return varfCount;
        }

        private void rad_CheckedChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Handles a click on any source radio button. Key and serial sources mark the
        /// configuration as not yet read and the model source marks it as read; GetDeviceInfo then
        /// reloads.
        /// </summary>
        private void rad_Click(object sender, EventArgs e)
        {
            if (radDirectKey.Checked || radDirectRs485.Checked || radDirectTLan.Checked)
            {
                Config.ConfigStore.ConfigurationAlreadyRead = false;
            }
            else
            {
                Config.ConfigStore.ConfigurationAlreadyRead = true;
            }
            GetDeviceInfo();
        }

        /// <summary>
        /// Maps the checked radio button to a data source and stores it. A key or serial source
        /// needs its configured port to contain "COM", otherwise an error is shown and the source
        /// falls back to Model. It then reloads firmware, the property grid and the status bar
        /// while working is set.
        /// </summary>
        private void GetDeviceInfo()
        {
            Cursor currentCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            lblFW.Text = T.Get("%HOME.UPDATING%", "Updating...");
            this.working = true;
            // Forces a repaint so "Updating..." is visible before the blocking driver calls that
            // follow on the UI thread.
            this.Refresh();

            Config.Store.DataOption neworigin = Config.Store.DataOption.None;

            #region ChooseOption from radio-buttons
            if (radTxt.Checked)
            {
                neworigin = Config.Store.DataOption.Model;
            }
            else
            {
                bool ComOk = false;
                if (radDirectKey.Checked)
                {
                    // For example, a port "COM3" passes; "" or a name without "COM" fails. The
                    // test is case-sensitive.
                    if (Config.ConfigStore.CommunicationPortKey.IndexOf("COM") > -1)
                    {
                        neworigin = Config.Store.DataOption.Key;
                        ComOk = true;

                    }
                }
                else if (radDirectRs485.Checked)
                {
                    if (Config.ConfigStore.CommunicationPortRS485.IndexOf("COM") > -1)
                    {
                        neworigin = Config.Store.DataOption.Rs485;
                        ComOk = true;
                    }
                }
                else if (radDirectTLan.Checked)
                {
                    if (Config.ConfigStore.CommunicationPortTLAN.IndexOf("COM") > -1)
                    {
                        neworigin = Config.Store.DataOption.TLAN;
                        ComOk = true;
                    }
                }
                if (!ComOk)
                {
                    MessageBox.Show(T.Get("%HOME.INVALIDCOM%", "Invalid COM port. Please choose a valid COM port."), T.Get("%HOME.INVALIDCOMTITLE%", "Invalid COM port"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // Reverts the visible choice too, so the radio buttons agree with the Model
                    // source stored below.
                    this.radTxt.Checked = true;
                    neworigin = Config.Store.DataOption.Model;
                }
            }
            #endregion

            Config.ConfigStore.DataSource = neworigin;
            this.UpdateSourceView();

            // Outside an update, the user-changed flag is cleared and the definition is reloaded.
            // During an update only the label is refreshed from the driver below.
            if (!updating)
            {
                Config.ConfigStore.UserChangedFW = false;
                this.LoadFWInfo();
            }
            UpdatePropertyGrid(true);
            if (updating)
            {
                this.UpdateFWVersionText();
            }
            this.UpdateStatusBar();

            working = false;
            Cursor.Current = currentCursor;
        }
        /// <summary>
        /// Pushes device type, firmware and address into the plugin's property grid when one
        /// exists. The firmware entry is a combo built from the firmware and device the FWManager
        /// reads out of the current definition path, listing newer firmwares. FirmwareReadOnly sets
        /// whether that entry is editable.
        /// </summary>
        private void UpdatePropertyGrid(bool FirmwareReadOnly)
        {
            if (this.plugin.PropertyGrid != null)
            {
                string sDeviceType = "";
                // After a user firmware change the device type is left empty.
                if (!Config.ConfigStore.UserChangedFW)
                {
                    sDeviceType = Config.ConfigStore.ModelName;
                    // When the models manager gave index -1 for the name, " (file)" is appended,
                    // for example "ABC (file)".
                    if (Config.ConfigStore.ModelIndex == -1)
                    {
                        sDeviceType += " (file)";
                    }
                }

                this.plugin.PropertyGrid.SetPropertyValue("DeviceType", sDeviceType);
                string sFW = plugin.FWManager.GetFirmware(Config.ConfigStore.File2CFPath);
                string device = plugin.FWManager.GetDevice(Config.ConfigStore.File2CFPath);
                this.plugin.PropertyGrid.SetPropertyValue("FirmWare", new CustomComboProperty(FWManagement.GetFormatVerDevice(sFW, device), plugin.FWManager.GetNewerFWList(sFW)));
                this.plugin.PropertyGrid.SetPropertyReadOnly("FirmWare", FirmwareReadOnly);
                this.plugin.PropertyGrid.SetPropertyValue("Address", Config.ConfigStore.CommunicationAddress);
            }
        }

        /// <summary>
        /// Writes "V.&lt;firmware&gt; " and the model name into the status bar and picks the device
        /// image by source. Rs485 and TLAN share one image, and Model and None share another.
        /// </summary>
        private void UpdateStatusBar()
        {
            MPXProPlugin mpxplug = plugin;
            if (mpxplug.StatusBar != null)
            {
                string sFW = plugin.FWManager.GetFirmware(Config.ConfigStore.File2CFPath);
                mpxplug.SetStatusBarText("V." + sFW + " ", "FW");
                mpxplug.SetStatusBarText(" " + Config.ConfigStore.ModelName + " ", "MODEL");
                Image img = null;
                switch (Config.ConfigStore.DataSource)
                {
                    case Config.Store.DataOption.Key:
                        img = plugin.Images[ImageStore.ImageListEnum.TypeKey];
                        break;
                    case Config.Store.DataOption.Rs485:
                    case Config.Store.DataOption.TLAN:
                        img = plugin.Images[ImageStore.ImageListEnum.TypeDevice];
                        break;
                    case Config.Store.DataOption.Model:
                        img = plugin.Images[ImageStore.ImageListEnum.TypeTxt];
                        break;
                    case Config.Store.DataOption.None:
                        img = plugin.Images[ImageStore.ImageListEnum.TypeTxt];
                        break;
                }
                mpxplug.SetStatusBarImage(img, "DEVICE");
            }
        }

        /// <summary>
        /// Identifies the firmware for the current source, picks the definition file and rebuilds
        /// the variable manager and banks. Hardware sources connect, read the firmware and
        /// hardware, map them through FWManager.Get2CF and read the bank count. The model source
        /// reads the same data from the model file and falls back to the latest firmware. The
        /// result is stored in DataSourceIsOk and returned.
        /// </summary>
        private bool LoadFWInfo()
        {
            this.working = true;
            lock (this.thisLock)
            {
                Cursor currentCursor = Cursor.Current;
                Cursor.Current = Cursors.WaitCursor;

                bool loadok = false;
                string cf = "";
                string fw = "0.0";
                string hw = "172";

                // Only Key, Rs485, TLAN and Model have cases; DataOption.None skips straight to
                // the common tail with loadok false.
                switch (Config.ConfigStore.DataSource)
                {
                    case Config.Store.DataOption.Key:
                    case Config.Store.DataOption.Rs485:
                    case Config.Store.DataOption.TLAN:
                        if (Config.ConfigStore.DataSource == Config.Store.DataOption.TLAN && Config.ConfigStore.CommunicationAddress == 0)
                        {
                            lblFW.Text = T.Get("%COMMON.TLANNOADDRESS0%", "TLan connection does not support address 0");
                            // This break leaves the outer switch, so loadok stays false and
                            // UnknownFW and NeedReadAll below are not updated for this case.
                            break;
                        }

                        ushort protocol = 0, source = 0;
                        string port = "";
                        // Each hardware source pairs a protocol and source type with its own
                        // configured port; these pairs match the ones in UpdateFWVersionText.
                        switch (Config.ConfigStore.DataSource)
                        {
                            case Config.Store.DataOption.Key:
                                protocol = 4;
                                source = 1;
                                port = Config.ConfigStore.CommunicationPortKey;
                                break;
                            case Config.Store.DataOption.TLAN:
                                protocol = 1;
                                source = 1;
                                port = Config.ConfigStore.CommunicationPortTLAN;
                                break;
                            case Config.Store.DataOption.Rs485:
                                protocol = 1;
                                source = 0;
                                port = Config.ConfigStore.CommunicationPortRS485;
                                break;
                        }
                        // Every driver call here returns 0 on success. Each failing step writes
                        // its own message to lblFW and skips the rest.
                        if (plugin.Driver.Set_Communication_Protocol(protocol) == 0)
                        {
                            if (plugin.Driver.SetSourceType(source) == 0)
                            {
                                // Among the three hardware sources only TLAN has protocol 1 with
                                // source 1, and it alone gets Timeout 20000 and TimeDemanding.
                                if (protocol == 1 && source == 1)
                                {
                                    plugin.Timeout = 20000;
                                    plugin.TimeDemanding = true;
                                }
                                else
                                {
                                    plugin.TimeDemanding = false;
                                }
                                if (plugin.Connect(port, "", 0, 0, (uint)Config.ConfigStore.CommunicationAddress, 0, 0) == 0)
                                {
                                    plugin.SetOnLine(true);
                                    if (plugin.Driver.Get_Firmware_Version(ref fw) == 0)
                                    {
                                        if (plugin.Driver.Get_Hardware_Type(ref hw) == 0)
                                        {
                                            cf = plugin.FWManager.Get2CF(fw, hw);
                                            // An empty path means no definition is known for this
                                            // firmware and hardware pair.
                                            if (cf != "")
                                            {
                                                // The definition is loaded separately here because
                                                // ConfigStore.File2CF still describes the previous
                                                // selection. Packet size and checksum are configured
                                                // for this file and source before further reads.
                                                File2CF tmpFile2CF = this.Get2CFQuick(cf);
                                                plugin.SetPacketSize(tmpFile2CF, Config.ConfigStore.DataSource);
                                                plugin.SetCheckSum(tmpFile2CF, Config.ConfigStore.DataSource);

                                                byte nrset;
                                                // MaxBanks takes the set count reported by the
                                                // device, and set 0 is selected before any variable
                                                // read.
                                                plugin.Driver.Get_Num_ConfigSet(out nrset);
                                                Config.ConfigStore.MaxBanks = nrset;
                                                plugin.Driver.Set_Current_ConfigSet(0);

                                                if (Config.ConfigStore.DataSource == Config.Store.DataOption.Rs485 || Config.ConfigStore.DataSource == Config.Store.DataOption.TLAN)
                                                {
                                                    Config.ConfigStore.BanksNR = 1;
                                                    Config.ConfigStore.KeyBankNr = 1;
                                                    loadok = true;
                                                }
                                                else
                                                {
                                                    // A temporary manager over the freshly loaded file
                                                    // is used to find the bank-count variable without
                                                    // replacing plugin.VarManager.
                                                    VarManager tmpManager = new VarManager(tmpFile2CF, null, null, null, plugin.Driver);
                                                    VariableData varifbank = tmpManager.GetVarData(Config.ConfigStore.NrBankVarName);
                                                    if (varifbank != null)
                                                    {
                                                        int address = Config.ConfigStore.GetAddress(varifbank);
                                                        uint value;
                                                        if (plugin.Driver.Get_VariableEx(address, (byte)varifbank.Length, (byte)varifbank.BitPosition, (byte)varifbank.Dimension, varifbank.Signed, out value) == 0)
                                                        {
                                                            int nrbanks = GenericValue.ToInt(value, varifbank);
                                                            // The stored value counts extra banks. For example,
                                                            // a read of 3 gives BanksNR and KeyBankNr 4.
                                                            Config.ConfigStore.BanksNR = nrbanks + 1;
                                                            Config.ConfigStore.KeyBankNr = nrbanks + 1;
                                                            loadok = true;
                                                        }
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                MessageBox.Show(T.Get("%SETUP.UNSUPPORTEDFWVER%", "Unsupported firmware version"), T.Get("%SETUP.UNSUPPORTEDFW%", "Unsupported Firmware"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                                                loadok = false;
                                            }
                                        }
                                    }
                                    // Every failure after a successful connect ends here with the
                                    // bank-count message, replacing earlier label text.
                                    if (!loadok)
                                    {
                                        lblFW.Text = T.Get("%HOME.ERROR_NUMBERSET%", "Unable to get number of available banks!");
                                    }
                                    // Disconnect and going offline run after every successful
                                    // connect, whatever loadok is.
                                    plugin.Driver.Disconnect_Device((uint)Config.ConfigStore.CommunicationAddress, false);
                                    plugin.SetOnLine(false);
                                }
                                else
                                {
                                    lblFW.Text = T.Get("%HOME.UNABLECONNECT%", "Unable to connect to Device!");
                                }
                            }
                            else
                            {
                                lblFW.Text = T.Get("%HOME.UNABLESOURCETYPE%", "Unable to select source type");
                            }
                        }
                        else
                        {
                            lblFW.Text = T.Get("%HOME.ERROR_PROTOCOL%", "Unable to initialize protocol!");
                        }
                        // The firmware counts as unknown whenever the device data could not be
                        // fully read; NeedReadAll is cleared again below if the definition file
                        // exists.
                        Config.ConfigStore.UnknownFW = !loadok;
                        Config.ConfigStore.NeedReadAll = true;
                        break;
                    case Config.Store.DataOption.Model:
                        // After a user firmware change the definition is left alone, and the
                        // method returns false, so DataSourceIsOk becomes false.
                        if (Config.ConfigStore.UserChangedFW)
                        {
                            UpdateFWVersionText();
                            loadok = false;
                        }
                        else
                        {
                            // The model file is opened through the same driver with protocol 4,
                            // source type 0, SetFilename and an empty port.
                            if (System.IO.File.Exists(Config.ConfigStore.ModelTxtFile))
                            {
                                if (plugin.Driver.Set_Communication_Protocol(4) == 0)
                                {
                                    if (plugin.Driver.SetFilename(Config.ConfigStore.ModelTxtFile) == 0)
                                    {
                                        if (plugin.Driver.SetSourceType(0) == 0)
                                        {
                                            if (plugin.Connect("", "", 0, 0, (uint)Config.ConfigStore.CommunicationAddress, 0, 0) == 0)
                                            {
                                                if (plugin.Driver.Get_Firmware_Version(ref fw) == 0)
                                                {
                                                    if (plugin.Driver.Get_Hardware_Type(ref hw) == 0)
                                                    {
                                                        cf = plugin.FWManager.Get2CF(fw, hw);
                                                    }
                                                }
                                                plugin.Driver.Disconnect_Device((uint)Config.ConfigStore.CommunicationAddress, false);
                                            }
                                        }
                                    }
                                }
                            }

                            // A missing or unreadable model falls back to the latest firmware and
                            // hardware, and the load still counts as successful.
                            if (cf == "")
                            {
                                cf = plugin.FWManager.Get2CF(plugin.FWManager.LatestFW, plugin.FWManager.LatestHW);
                            }
                            Config.ConfigStore.UnknownFW = false;
                            Config.ConfigStore.MaxBanks = Config.ConfigStore.DefaultMaxBanks;
                            loadok = true;
                        }
                        break;
                }

                if (loadok)
                {
                    if (System.IO.File.Exists(cf))
                    {
                        // When the file exists this replaces any bank count read from the key
                        // above, so the loop below builds one bank; KeyBankNr keeps the key's
                        // count.
                        Config.ConfigStore.BanksNR = 1; // 1 banco di base sempre valido
                        Config.ConfigStore.NeedReadAll = false;
                        Config.ConfigStore.File2CFPath = cf;
                        // The companion .2cd path is derived by swapping the extension, for
                        // example "x.2cf" to "x.2cd".
                        Config.ConfigStore.File2CDPath = System.IO.Path.ChangeExtension(cf, ".2cd");

                        if (!updating)
                        {
                            // The access level is saved and written back so that rebuilding the
                            // manager keeps the user's current level.
                            int tmpli = plugin.VarManager.AccessLevel;
                            plugin.InitVarManager(true, false);
                            // The workspace is reapplied only when a 2CW path is set.
                            if (Config.ConfigStore.File2CWPath != "")
                            {
                                plugin.VarManager.ApplyWorkspace(Config.ConfigStore.File2CW);
                            }
                            plugin.VarManager.AccessLevel = tmpli;
                        }

                        switch (Config.ConfigStore.DataSource)
                        {
                            case Config.Store.DataOption.Model:
                                if (!updating)
                                {
                                    // Only the Model source loads values from the model file, and
                                    // its result replaces loadok, so a failed read makes
                                    // DataSourceIsOk false.
                                    loadok = SetModelToVarManager();
                                }
                                break;
                        }
                    }
                    else
                    {
                        // Without the definition file, loadok stays true but NoVars is set; banks
                        // are still rebuilt from the existing manager.
                        Config.ConfigStore.NoVars = true;
                    }

                    // After Clear, banks 0 to BanksNR-1 are rebuilt, each filled from the current
                    // variable manager.
                    Config.ConfigStore.Banks.Clear();
                    for (int k = 0; k < Config.ConfigStore.BanksNR; k++)
                    {
                        if (!Config.ConfigStore.Banks.ContainsKey(k))
                        {
                            Bank tmpb = new Bank(k);
                            VarArray.GetFromVarManager(plugin.VarManager, tmpb, true, true);
                            Config.ConfigStore.Banks.Add(k, tmpb);
                        }
                    }

                    plugin.SetFunctionalities();
                    UpdateFWVersionText(fw);

                    // Second pass over the model file. It reads the bank-count variable through
                    // the main manager, and a value above zero makes the plugin open the model
                    // file with OpenTxt.
                    if (Config.ConfigStore.DataSource == Config.Store.DataOption.Model)
                    {
                        if (System.IO.File.Exists(Config.ConfigStore.ModelTxtFile))
                        {
                            if (plugin.Driver.Set_Communication_Protocol(4) == 0)
                            {
                                if (plugin.Driver.SetFilename(Config.ConfigStore.ModelTxtFile) == 0)
                                {
                                    if (plugin.Driver.SetSourceType(0) == 0)
                                    {
                                        if (plugin.Connect("", "", 0, 0, (uint)Config.ConfigStore.CommunicationAddress, 0, 0) == 0)
                                        {
                                            plugin.Driver.Set_Current_ConfigSet(0);

                                            uint value = 0;
                                            VariableData varifbank = plugin.VarManager.GetVarData(Config.ConfigStore.NrBankVarName);
                                            if (varifbank != null)
                                            {
                                                int address = Config.ConfigStore.GetAddress(varifbank);
                                                if (plugin.Driver.Get_VariableEx(address, (byte)varifbank.Length, (byte)varifbank.BitPosition, (byte)varifbank.Dimension, varifbank.Signed, out value) == 0)
                                                {
                                                    if (value > 0)
                                                    {
                                                        plugin.OpenTxt(Config.ConfigStore.ModelTxtFile);
                                                    }
                                                }
                                            }
                                            plugin.Driver.Disconnect_Device((uint)Config.ConfigStore.CommunicationAddress, false);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // DataSourceIsOk and the functionality refresh run on every path, including
                // failures, so the UI reflects the outcome.
                Config.ConfigStore.DataSourceIsOk = loadok;
                plugin.SetFunctionalities();

                Cursor.Current = currentCursor;
                // working is cleared before return; the lock is released when the block exits.
                this.working = false;
                return loadok;
            }
        }

        /// <summary>
        /// Refreshes the firmware label from the driver without loading any file. The Model source
        /// reads the firmware without opening a connection and uses the latest firmware when the
        /// read fails. Hardware sources repeat the connect sequence from LoadFWInfo.
        /// DataOption.None changes nothing.
        /// </summary>
        private void UpdateFWVersionText()
        {
            string fw = "0.0";
            switch (Config.ConfigStore.DataSource)
            {
                case Config.Store.DataOption.Model:
                    // No connection is opened here, so the answer depends on driver state left by
                    // earlier calls.
                    if (plugin.Driver.Get_Firmware_Version(ref fw) == 0)
                    {
                        UpdateFWVersionText(fw);
                    }
                    else
                    {
                        UpdateFWVersionText(plugin.FWManager.LatestFW);
                    }
                    break;

                case Config.Store.DataOption.Key:
                case Config.Store.DataOption.Rs485:
                case Config.Store.DataOption.TLAN:
                    ushort protocol = 0, source = 0;
                    string port = "";
                    switch (Config.ConfigStore.DataSource)
                    {
                        case Config.Store.DataOption.Key:
                            protocol = 4;
                            source = 1;
                            port = Config.ConfigStore.CommunicationPortKey;
                            break;
                        case Config.Store.DataOption.Rs485:
                            protocol = 1;
                            source = 0;
                            port = Config.ConfigStore.CommunicationPortRS485;
                            break;
                        case Config.Store.DataOption.TLAN:
                            protocol = 1;
                            source = 1;
                            port = Config.ConfigStore.CommunicationPortTLAN;
                            break;

                    }
                    if (plugin.Driver.Set_Communication_Protocol(protocol) == 0)
                    {
                        if (plugin.Driver.SetSourceType(source) == 0)
                        {
                            if (protocol == 1 && source == 1)
                            {
                                plugin.Timeout = 20000;
                                plugin.TimeDemanding = true;
                            }
                            else
                            {
                                plugin.TimeDemanding = false;
                            }
                            if (plugin.Connect(port, "", 0, 0, (uint)Config.ConfigStore.CommunicationAddress, 0, 0) == 0)
                            {
                                plugin.SetOnLine(true);
                                if (plugin.Driver.Get_Firmware_Version(ref fw) == 0)
                                {
                                    UpdateFWVersionText(fw);
                                }
                                plugin.Driver.Disconnect_Device((uint)Config.ConfigStore.CommunicationAddress, false);
                                plugin.SetOnLine(false);
                            }
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// When the definition file exists, the label shows its formatted FWVer with suffixes, for
        /// example "Current Firmware template: 2.1 (key) (latest)". Otherwise it reports the
        /// template as missing and shows fwKey as the required version for key and device sources.
        /// The property grid is refreshed in both cases.
        /// </summary>
        private void UpdateFWVersionText(string fwKey)
        {
            if (System.IO.File.Exists(Config.ConfigStore.File2CFPath))
            {
                // This branch uses the loaded file's version, not fwKey.
                lblFW.Text = T.Get("%HOME.CURRENTFW%", "Current Firmware template:") + " " + FWManagement.GetFormatVer(Config.ConfigStore.File2CF.Device.FWVer);
                switch (Config.ConfigStore.DataSource)
                {
                    case Config.Store.DataOption.Key:
                        lblFW.Text += " " + T.Get("%HOME.FWKEY%", "(key)");
                        break;
                    case Config.Store.DataOption.Rs485:
                    case Config.Store.DataOption.TLAN:
                        lblFW.Text += " " + T.Get("%HOME.FWDEVICE%", "(device)");
                        break;
                    case Config.Store.DataOption.Model:
                        break;
                }
                // "(latest)" is added when the formatted template version equals the FWManager's
                // LatestFW string.
                if (FWManagement.GetFormatVer(Config.ConfigStore.File2CF.Device.FWVer) == plugin.FWManager.LatestFW)
                {
                    lblFW.Text += " " + T.Get("%HOME.FWLATEST%", "(latest)");
                }
                if (Config.ConfigStore.UserChangedFW)
                {
                    lblFW.Text += " " + T.Get("%HOME.USERCHANGED%", "User Changed");
                }
            }
            else
            {
                lblFW.Text = T.Get("%HOME.FWNOTFOUND%", "Firmware template non found");
                switch (Config.ConfigStore.DataSource)
                {
                    case Config.Store.DataOption.Key:
                        // fwKey fills the {0} placeholder, for example "(key require 1.5)".
                        lblFW.Text += " " + string.Format(T.Get("%HOME.KEYREQUIREFW%", "(key require {0})"), fwKey);
                        break;
                    case Config.Store.DataOption.Rs485:
                    case Config.Store.DataOption.TLAN:
                        lblFW.Text += " " + T.Get("%HOME.DEVICEREQUIREFW%", "(Device require {0})", fwKey);
                        break;
                    case Config.Store.DataOption.Model:
                        lblFW.Text += " " + T.Get("%HOME.MISSTXTFILE%", "(miss 2CF files!)");
                        break;
                }
            }
            this.UpdatePropertyGrid(true);
        }

        /// <summary>
        /// Copies values and attributes from the model file into the variable manager through the
        /// driver. For each variable with a non-negative address it reads the value and, where
        /// addresses exist, visibility, uploadability and first-startup attribute. The loop stops
        /// at the first failed read, and a checksum failure also fails the load. It returns false
        /// without a message when the file is null or missing or a setup call fails; a failed
        /// connect shows an error box.
        /// </summary>
        private bool SetModelToVarManager()
        {
            DateTime t1 = DateTime.Now;

            bool loadok = false;
            if (Config.ConfigStore.ModelTxtFile != null)
            {
                if (File.Exists(Config.ConfigStore.ModelTxtFile))
                {
                    if (plugin.Driver.Set_Communication_Protocol(4) == 0)
                    {
                        if (plugin.Driver.SetFilename(Config.ConfigStore.ModelTxtFile) == 0)
                        {
                            if (plugin.Driver.SetSourceType(0) == 0)
                            {
                                if (plugin.Connect("", "", 0, 0, (uint)Config.ConfigStore.CommunicationAddress, 0, 0) == 0)
                                {
                                    plugin.SetPacketSize(Config.ConfigStore.File2CF, Config.Store.DataOption.Model);
                                    plugin.SetCheckSum(Config.ConfigStore.File2CF, Config.Store.DataOption.Model);

                                    loadok = true;
                                    // Config set 0 is selected before reading; a non-zero result
                                    // returns false at once, before the disconnect below.
                                    ushort ret = plugin.Driver.Set_Current_ConfigSet(0);
                                    if (ret != 0)
                                    {
                                        return false;
                                    }

                                    // The cast gives access to GetVariables, which is used to walk
                                    // every variable.
                                    VarManager tmpVarManager = (VarManager)plugin.VarManager;
                                    foreach (VariableData var in tmpVarManager.GetVariables().Values)
                                    {
                                        int address = Config.ConfigStore.GetAddress(var);
                                        if (address >= 0)
                                        {
                                            uint value = 0;
                                            ret = plugin.Driver.Get_VariableEx(address, (byte)var.Length, (byte)var.BitPosition, (byte)var.Dimension, var.Signed, out value);
                                            if (ret != 0)
                                            {
                                                loadok = false;
                                                break;
                                            }
                                            else
                                            {
                                                int intvalue = CommissioningCommon.GenericValue.ToInt(value, var);

                                                // Default, WriteValue and ReadValue all take the
                                                // value from the model file, so all three agree
                                                // after loading.
                                                var.Default = intvalue;
                                                var.WriteValue = intvalue;
                                                var.WriteStatus = VariableData.WriteStatusOption.NeedUpdate;

                                                var.ReadValue = intvalue;
                                                var.ReadStatus = VariableData.ReadStatusOption.RequestSend;
                                            }
                                        }
                                        int addrvisibility = Config.ConfigStore.GetVisibilityAddress(var);
                                        if (addrvisibility >= 0)
                                        {
                                            ushort visibility = 0;
                                            ret = plugin.Driver.Get_Visibility(addrvisibility, (byte)var.VisibilityLength, (byte)var.VisibilityBitPosition, out visibility);
                                            if (ret != 0)
                                            {
                                                loadok = false;
                                                break;
                                            }
                                            else
                                            {
                                                // The attribute value is cast straight into the enum
                                                // and stored on both the write and read sides.
                                                var.WriteVisibility = (VariableData.VisibilityOption)visibility;
                                                var.ReadVisibility = (VariableData.VisibilityOption)visibility;
                                            }
                                        }
                                        int addruploadability = Config.ConfigStore.GetUploadabilityAddress(var);
                                        if (addruploadability >= 0)
                                        {
                                            ushort uploadability = 0;
                                            ret = plugin.Driver.Get_Uploadability(addruploadability, (byte)var.UploadabilityLength, (byte)var.UploadabilityBitPosition, out uploadability);
                                            if (ret != 0)
                                            {
                                                loadok = false;
                                                break;
                                            }
                                            else
                                            {
                                                var.WriteUploadability = (VariableData.UploadabilityOption)uploadability;
                                                var.ReadUploadability = (VariableData.UploadabilityOption)uploadability;
                                            }
                                        }
                                        int addrfirststartup = Config.ConfigStore.GetFirstStartupAddress(var);
                                        if (addrfirststartup >= 0)
                                        {
                                            ushort firststartup = 0;
                                            ret = plugin.Driver.Get_Attribute(addrfirststartup, (byte)var.FirstStartupLength, (byte)var.FirstStartupBitPosition, out firststartup);
                                            if (ret != 0)
                                            {
                                                loadok = false;
                                                break;
                                            }
                                            else
                                            {
                                                var.WriteFirstStartup = (VariableData.FirstStartupOption)firststartup;
                                                var.ReadFirstStartup = (VariableData.FirstStartupOption)firststartup;
                                                // Values above 4 are logged as errors but still
                                                // stored.
                                                if ((int)var.WriteFirstStartup > 4)
                                                {
                                                    Util.LogIt(Util.LogLevel.ERROR, "Var.WriteFirstStartup {0} = {1} read from driver Get_Attribute with address {2}",
                                                        var.Name,
                                                        var.WriteFirstStartup,
                                                        addrfirststartup);
                                                }
                                            }
                                        }
                                    }
                                    // A checksum failure marks the load as failed even when every
                                    // individual read succeeded.
                                    if (plugin.Driver.ReadAndVerifyChecksum() != 0)
                                    {
                                        loadok = false;
                                    }
                                    plugin.Driver.Disconnect_Device((uint)Config.ConfigStore.CommunicationAddress, false);
                                    if (loadok)
                                    {
                                        // Cleared only after a fully successful load.
                                        Config.ConfigStore.Still2cfDefaults = false;
                                    }
                                    TimeSpan loadinfo = DateTime.Now.Subtract(t1);
                                }
                                else
                                {
                                    MessageBox.Show(
                                        T.Get("%HOME.MODELINVALID%", "Model {0} is invalid and cannot be loaded", System.IO.Path.GetFileNameWithoutExtension(Config.ConfigStore.ModelTxtFile)),
                                        T.Get("%HOME.MODELINVALIDTITLE%", "Fail load model"),
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Error);
                                }
                            }
                        }
                    }
                }
            }
            return loadok;
        }

        /// <summary>
        /// Loads a definition into a new File2CF under a wait cursor, leaving ConfigStore.File2CF
        /// untouched.
        /// </summary>
        private File2CF Get2CFQuick(string path2cf)
        {
            File2CF retfile2cf = new File2CF();
            Cursor currentCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            retfile2cf.Load(path2cf);

            Cursor.Current = currentCursor;
            return retfile2cf;
        }

        /// <summary>
        /// Full page setup in this order: texts, controls, then either a firmware load or, while
        /// updating, only a functionality refresh. Property grid, status bar, access levels and the
        /// autologon box follow, with the status text going from "Initializing ..." to "Ready".
        /// </summary>
        private void Init()
        {
            InitLang();

            Cursor currentCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            plugin.SetStatusBarText(T.Get("%HOME.INIT%", "Initializing ..."));
            this.InitControls();

            if (!updating)
            {
                this.LoadFWInfo();
            }
            else
            {
                plugin.SetFunctionalities();
            }
            this.UpdatePropertyGrid(true);
            this.UpdateStatusBar();
            // Repeated because the call inside InitControls returns early when no definition was
            // loaded yet; after LoadFWInfo the file and manager exist.
            this.InitAccessLevels(false);
            this.chkAutologon.Checked = Config.ConfigStore.Autologon;

            plugin.SetStatusBarText(T.Get("%HOME.READY%", "Ready"));
            Cursor.Current = currentCursor;
        }

        /// <summary>
        /// Opens the workspace file, rebuilds the variable manager, applies the workspace and reads
        /// its customs. With autologon the stored level is applied without a password. Otherwise
        /// only the combo selection is moved to that user.
        /// </summary>
        private void LoadWorkspace(string filename)
        {
            Config.ConfigStore.File2CWPath = filename;
            plugin.Open2CW(Config.ConfigStore.File2CWPath);
            plugin.InitVarManager(true, false);
            plugin.VarManager.ApplyWorkspace(Config.ConfigStore.File2CW);
            plugin.GetCustoms(Config.ConfigStore.File2CW);
            if (Config.ConfigStore.Autologon)
            {
                plugin.VarManager.AccessLevel = Config.ConfigStore.UserAccessLevel;
                InitAccessLevels(false);
            }
            else
            {
                int pos = 0;
                // The index is counted in the order GetAccessLevels enumerates its values.
                foreach (UserRight user in plugin.VarManager.GetAccessLevels().Values)
                {
                    if (user.AccessLevel == Config.ConfigStore.UserAccessLevel)
                    {
                        cbxAccessLevel.SelectedIndex = pos;
                        break;
                    }
                    pos++;
                }
            }
        }

        /// <summary>
        /// Switches to the model at modelPath, guarded by alreadyIn. When not updating, the path
        /// differs and bank values were modified, the user must confirm. Answering No keeps the
        /// current model.
        /// </summary>
        private void SetModel(string modelPath)
        {
            if (!alreadyIn)
            {
                alreadyIn = true;
                bool changemodel = true;
                if ((!updating) && (Config.ConfigStore.ModelTxtFile != modelPath))
                {
                    if (VarArray.HasBeenModified(Config.ConfigStore.Banks))
                    {
                        DialogResult ch = MessageBox.Show(T.Get("%HOME.LOADNEWMODELADVICE%", "You made changes to values. If you continue a new model will be loaded and any changes will be lost. Are you sure you want to continue?"), T.Get("%HOME.LOADNEWMODELADVICETITLE%", "Load new model and lose changes?"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                        if (ch == DialogResult.No)
                        {
                            changemodel = false;
                        }
                    }
                }
                if (changemodel)
                {
                    Config.ConfigStore.ModelTxtFile = modelPath;
                    Config.ConfigStore.ModelName = System.IO.Path.GetFileNameWithoutExtension(modelPath);
                    // Reloads firmware and definition for the new model before the grid, status
                    // bar and index lookups use it.
                    this.LoadFWInfo();
                    this.UpdatePropertyGrid(true);
                    this.UpdateStatusBar();
                    // Each index lookup takes the ones before it, so family, class, firmware and
                    // model must be resolved in this order.
                    Config.ConfigStore.FamilyIndex = plugin.ModelsManager.GetFamilyIndex(Config.ConfigStore.ModelName);
                    Config.ConfigStore.ClassIndex = plugin.ModelsManager.GetClassIndex(Config.ConfigStore.ModelName, Config.ConfigStore.FamilyIndex);
                    Config.ConfigStore.FirmwareIndex = plugin.ModelsManager.GetFirmwareIndex(Config.ConfigStore.ModelName, Config.ConfigStore.FamilyIndex, Config.ConfigStore.ClassIndex);
                    Config.ConfigStore.ModelIndex = plugin.ModelsManager.GetModelIndex(Config.ConfigStore.ModelName, Config.ConfigStore.FamilyIndex, Config.ConfigStore.ClassIndex, Config.ConfigStore.FirmwareIndex);
                    usrSearch.UpdateLists(false);
                    this.InitAccessLevels(false);
                }
                alreadyIn = false;
            }
        }

        /// <summary>
        /// Undoes the constructor's subscriptions and removes this page from the container, then
        /// stops the news thread. Close and the close-request handler both call it.
        /// </summary>
        private void ExitPlugin()
        {
            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageChanged -= new EventPageChangedDelegate(this.DocumentContainer_PageChanged);
            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageCloseRequest -= new EventPageCloseRequestDelegate(this.DocumentContainer_PageCloseRequest);
            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageLoaded -= new EventPageLoadedDelegate(this.DocumentContainer_PageLoaded);
            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.Remove(plugin.Context, plugin.Context + ".Home");
            AbortNewsThread();
        }
        #endregion

        #region Handlers
        /// <summary>
        /// When a definition is already loaded, the page reinitialises at once with updating set
        /// and then clears it. Otherwise the first-run setup is deferred to the main form's Shown
        /// event. Functionalities are refreshed in both cases.
        /// </summary>
        private void HomePageDocument_Load()
        {
            Util.LogIt(Util.LogLevel.INFO, "HomePageDocument_Load");
            if (this.DesignMode)
            {
                return;
            }
            if (Config.ConfigStore.File2CF != null)
            {
                updating = true;
            }
            if (updating)
            {
                Init();
                usrSearch.UpdateLists(Config.ConfigStore.UserChangedFW);
                GetDeviceInfo();
                updating = false;
            }
            else
            {
                //First time plugin is called
                ((Form)plugin.PluginManager.GUIEngine.WorkBench.IDEMainForm).Shown += new EventHandler(HomePageDocument_Shown);
            }
            plugin.SetFunctionalities();
        }

        /// <summary>
        /// First-run setup after the main form appears; the handler unsubscribes itself before any
        /// other work. After Init, the welcome screen either loads a chosen workspace or starts a
        /// new project at the lowest level number.
        /// </summary>
        private void HomePageDocument_Shown(object sender, EventArgs e)
        {
            ((Form)plugin.PluginManager.GUIEngine.WorkBench.IDEMainForm).Shown -= new EventHandler(HomePageDocument_Shown);
            Init();
            Cursor currentCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            // Processes queued messages so the page paints before the modal welcome screen blocks.
            Application.DoEvents();
            Cursor.Current = currentCursor;
            this.workspaceFilename = this.ShowWelcomeScreen();
            if (this.workspaceFilename != "")
            {
                this.LoadWorkspace(this.workspaceFilename);
                this.UpdateWorkspace();
            }
            else
            {
                usrSearch.UpdateLists(true);
                SetHigherAccessLevel();
            }
        }

        /// <summary>
        /// Picks the user with the smallest level number; starting at 256, any level below 256
        /// replaces it. For example, levels {0, 1, 2} select 0. The manager's level is set first,
        /// so TrySetNewAccessLevel sees current equal to new and asks no password. It still prompts
        /// to create one when none is stored.
        /// </summary>
        private void SetHigherAccessLevel()
        {
            int lowest = 256;
            string resource = "";
            int val = 256;
            foreach (string userName in plugin.VarManager.GetAccessLevels().Keys)
            {
                val = plugin.VarManager.GetAccessLevelFromName(userName);
                if (val < lowest)
                {
                    lowest = val;
                    resource = userName;
                }
            }
            plugin.VarManager.AccessLevel = lowest;
            this.cbxAccessLevel.Text = resource;
            TrySetNewAccessLevel();
        }

        /// <summary>
        /// Prepares a single-file open dialog restricted to existing .2cw files and hands it to the
        /// welcome form, shown modally over the main form. Returns the chosen file when the user
        /// picked opening a project, otherwise "".
        /// </summary>
        private string ShowWelcomeScreen()
        {
            OpenFileDialog fileOpenDialog = new OpenFileDialog();
            fileOpenDialog.CheckFileExists = true;
            fileOpenDialog.CheckPathExists = true;
            fileOpenDialog.DefaultExt = ".2cw";
            fileOpenDialog.Filter = T.Get("%PLUGIN.FILE2CW%", "File 2cw") + " (*.2cw)|*.2cw";
            fileOpenDialog.Multiselect = false;
            fileOpenDialog.Title = T.Get("%PLUGIN.OPEN2CW%", "Open 2CW (Workspace) file");
            fileOpenDialog.RestoreDirectory = true;
            WelcomeScreen selectionForm = new WelcomeScreen();
            selectionForm.Title = T.Get("%COMMON.WELLCOME%", "Wellcome in Visual Parameter Manager");
            selectionForm.OpenText = T.Get("%COMMON.OPEN%", "Open existing project");
            selectionForm.NewText = T.Get("%COMMON.NEW%", "New project");
            selectionForm.ShowIcon = false;
            selectionForm.FileDialogObj = fileOpenDialog;
            selectionForm.NewImage = plugin.Images[ImageStore.ImageListEnum.NewProject];
            selectionForm.OpenImage = plugin.Images[ImageStore.ImageListEnum.Open];
            selectionForm.ShowDialog((Form)plugin.PluginManager.GUIEngine.WorkBench.IDEMainForm);
            if (selectionForm.OpenProject)
            {
                return selectionForm.Filename;
            }
            return "";
        }

        /// <summary>
        /// Also fires when the drop-down closes without a change; the same level is then reapplied
        /// without a password.
        /// </summary>
        private void cbxAccessLevel_DropDownClosed(object sender, EventArgs e)
        {
            TrySetNewAccessLevel();
        }

        /// <summary>
        /// Applies the combo's level. On success the visible-variable count, NoVars and
        /// functionalities are refreshed. On refusal the combo text goes back to the name of the
        /// level still in force.
        /// </summary>
        private void TrySetNewAccessLevel()
        {
            if (SetAccessLevel(cbxAccessLevel.Text))
            {
                int al = this.SetNrVarAvail();
                Config.ConfigStore.NoVars = al == 0;
                plugin.SetFunctionalities();
            }
            else
            {
                cbxAccessLevel.Text = plugin.VarManager.GetAccessLevelFromValue(plugin.VarManager.AccessLevel);
            }
        }

        /// <summary>
        /// Lets the plugin rebuild its menu for this page whenever it becomes active.
        /// </summary>
        private void HomePageDocument_Activated(object sender)
        {
            plugin.SetMenu(this);
        }

        private void HomePageDocument_FormClosing(object sender, GUIEngine.WorkBench.ControlEventArgs.ITabControlCancelEventArgs e)
        {
            ExitPlugin();
        }

        /// <summary>
        /// A user selection clears the user-changed firmware flag so the next load reads firmware
        /// from the model; programmatic selections keep it.
        /// </summary>
        private void usrSearch_OnSelected(string model, bool userAction)
        {
            if (userAction)
            {
                Config.ConfigStore.UserChangedFW = false;
            }
            this.SetModel(usrSearch.ModelPath);
        }

        /// <summary>
        /// Ignored while updating. Otherwise the new Checked state, already toggled when Click
        /// fires, is stored, and enabling it shows a notice that the project must be saved.
        /// </summary>
        private void chkAutologon_Click(object sender, EventArgs e)
        {
            if (!updating)
            {
                Config.ConfigStore.Autologon = ((CheckBox)sender).Checked;
                if (Config.ConfigStore.Autologon)
                {
                    MessageBox.Show(T.Get("%HOME.AUTOLOGONADVICE%", "Autologon is a project feature. Save project to enable this feature next time this project will be loaded"), T.Get("%HOME.AUTOLOGON%", "Autologon"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }
        #endregion Handlers
        #region functions

        /// <summary>
        /// Reapplies the stored user level through SetAccessLevel with updating set, so dialogs may
        /// appear and the result is ignored. A call made during an update does nothing.
        /// </summary>
        public void ForceUpdate()
        {
            if (!updating)
            {
                updating = true;
                SetAccessLevel(plugin.VarManager.GetAccessLevelFromValue(Config.ConfigStore.UserAccessLevel));
                updating = false;
            }
        }

        public void UpdateModelLists()
        {
            usrSearch.UpdateLists(false);
        }
        #endregion

        #region IContainer
        /// <summary>
        /// The IContainer members forward to the private components container.
        /// </summary>
        void IContainer.Add(IComponent component, string name)
        {
            components.Add(component, name);
        }

        void IContainer.Add(IComponent component)
        {
            components.Add(component);
        }

        /// <summary>
        /// Returns a snapshot: later Add or Remove calls do not change the collection returned
        /// here.
        /// </summary>
        ComponentCollection IContainer.Components
        {
            get
            {
                IComponent[] comps = new IComponent[this.components.Components.Count];
                this.components.Components.CopyTo(comps, 0);
                return new ComponentCollection(comps);
            }
        }

        void IContainer.Remove(IComponent component)
        {
            components.Remove(component);
        }
        #endregion

        #region IDisposable
        /// <summary>
        /// Re-implements IDisposable, so using blocks and casts to IDisposable land here rather
        /// than in Control.Dispose. Components are disposed from the last one back, which keeps the
        /// remaining indexes valid if a disposed component removes itself from the container. The
        /// panel itself stays alive with a fresh, empty container.
        /// </summary>
        void IDisposable.Dispose()
        {
            for (int i = this.components.Components.Count - 1; i >= 0; i--)
            {
                IComponent comp = this.components.Components[i];
                comp.Dispose();
            }
            this.components = new Container();
        }
        #endregion

        #region Dispose
        /// <summary>
        /// Close reaches this through Dispose(true), which disposes the component container before
        /// the panel's own controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Designer generated code

        #region InitializeComponent
        /// <summary> 
        /// Metodo necessario per il supporto della finestra di progettazione. Non modificare
        /// il contenuto del metodo con l'editor di codice.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HomePageDocument));
            this.picPribero = new System.Windows.Forms.PictureBox();
            this.panLoad = new CSharpCustomPanelControl.CustomPanel();
            this.gbxLoad = new System.Windows.Forms.Label();
            this.panLoadi = new CSharpCustomPanelControl.CustomPanel();
            this.radDirectRs485 = new System.Windows.Forms.RadioButton();
            this.radDirectTLan = new System.Windows.Forms.RadioButton();
            this.radDirectKey = new System.Windows.Forms.RadioButton();
            this.usrSearch = new CommissioningMPXPro.ModelSelection();
            this.lblFW = new System.Windows.Forms.Label();
            this.radTxt = new System.Windows.Forms.RadioButton();
            this.lblLoad = new System.Windows.Forms.Label();
            this.tip = new System.Windows.Forms.ToolTip(this.components);
            this.tableLayoutPan = new System.Windows.Forms.TableLayoutPanel();
            this.panAccessLevel = new CSharpCustomPanelControl.CustomPanel();
            this.gbxAccessLevel = new System.Windows.Forms.Label();
            this.panAccessLeveli = new CSharpCustomPanelControl.CustomPanel();
            this.chkAutologon = new System.Windows.Forms.CheckBox();
            this.pbrNrAvailableVariables = new System.Windows.Forms.ProgressBar();
            this.lblNrAvailableVariables = new System.Windows.Forms.Label();
            this.lblAccessLevel = new System.Windows.Forms.Label();
            this.cbxAccessLevel = new System.Windows.Forms.ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.picPribero)).BeginInit();
            this.panLoad.SuspendLayout();
            this.panLoadi.SuspendLayout();
            this.tableLayoutPan.SuspendLayout();
            this.panAccessLevel.SuspendLayout();
            this.panAccessLeveli.SuspendLayout();
            this.SuspendLayout();
            // 
            // picPribero
            // 
            this.picPribero.BackColor = System.Drawing.Color.White;
            this.picPribero.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("picPribero.BackgroundImage")));
            this.picPribero.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.picPribero.Dock = System.Windows.Forms.DockStyle.Top;
            this.picPribero.Location = new System.Drawing.Point(0, 0);
            this.picPribero.Name = "picPribero";
            this.picPribero.Size = new System.Drawing.Size(883, 65);
            this.picPribero.TabIndex = 17;
            this.picPribero.TabStop = false;
            // 
            // panLoad
            // 
            this.panLoad.BackColor = System.Drawing.Color.Gray;
            this.panLoad.BackColor2 = System.Drawing.Color.Gray;
            this.panLoad.Controls.Add(this.gbxLoad);
            this.panLoad.Controls.Add(this.panLoadi);
            this.panLoad.Curvature = 15;
            this.panLoad.CurveMode = CSharpCustomPanelControl.CornerCurveMode.TopLeft;
            this.panLoad.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panLoad.GradientMode = CSharpCustomPanelControl.LinearGradientMode.ForwardDiagonal;
            this.panLoad.Location = new System.Drawing.Point(3, 3);
            this.panLoad.Name = "panLoad";
            this.panLoad.Size = new System.Drawing.Size(435, 579);
            this.panLoad.TabIndex = 18;
            this.panLoad.Text = "*File 2CF - Variables definitions";
            // 
            // gbxLoad
            // 
            this.gbxLoad.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.gbxLoad.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbxLoad.ForeColor = System.Drawing.Color.White;
            this.gbxLoad.Location = new System.Drawing.Point(72, 2);
            this.gbxLoad.Name = "gbxLoad";
            this.gbxLoad.Size = new System.Drawing.Size(360, 14);
            this.gbxLoad.TabIndex = 15;
            this.gbxLoad.Text = "*Loading Device Information";
            this.gbxLoad.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // panLoadi
            // 
            this.panLoadi.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panLoadi.BackColor = System.Drawing.Color.White;
            this.panLoadi.BackColor2 = System.Drawing.Color.Gainsboro;
            this.panLoadi.Controls.Add(this.radDirectRs485);
            this.panLoadi.Controls.Add(this.radDirectTLan);
            this.panLoadi.Controls.Add(this.radDirectKey);
            this.panLoadi.Controls.Add(this.usrSearch);
            this.panLoadi.Controls.Add(this.lblFW);
            this.panLoadi.Controls.Add(this.radTxt);
            this.panLoadi.Controls.Add(this.lblLoad);
            this.panLoadi.Curvature = 15;
            this.panLoadi.CurveMode = CSharpCustomPanelControl.CornerCurveMode.TopLeft;
            this.panLoadi.GradientMode = CSharpCustomPanelControl.LinearGradientMode.Vertical;
            this.panLoadi.Location = new System.Drawing.Point(3, 18);
            this.panLoadi.Name = "panLoadi";
            this.panLoadi.Size = new System.Drawing.Size(429, 558);
            this.panLoadi.TabIndex = 13;
            this.panLoadi.Text = "*File 2CF - Variables definitions";
            // 
            // radDirectRs485
            // 
            this.radDirectRs485.AutoSize = true;
            this.radDirectRs485.Location = new System.Drawing.Point(17, 52);
            this.radDirectRs485.Name = "radDirectRs485";
            this.radDirectRs485.Size = new System.Drawing.Size(174, 17);
            this.radDirectRs485.TabIndex = 25;
            this.radDirectRs485.TabStop = true;
            this.radDirectRs485.Text = "*Serial Rs485 (Front Connector)";
            this.radDirectRs485.UseVisualStyleBackColor = true;
            this.radDirectRs485.CheckedChanged += new System.EventHandler(this.rad_CheckedChanged);
            this.radDirectRs485.Click += new System.EventHandler(this.rad_Click);
            // 
            // radDirectTLan
            // 
            this.radDirectTLan.AutoSize = true;
            this.radDirectTLan.Location = new System.Drawing.Point(17, 75);
            this.radDirectTLan.Name = "radDirectTLan";
            this.radDirectTLan.Size = new System.Drawing.Size(173, 17);
            this.radDirectTLan.TabIndex = 24;
            this.radDirectTLan.TabStop = true;
            this.radDirectTLan.Text = "*Serial TLAN (Read Connector)";
            this.radDirectTLan.UseVisualStyleBackColor = true;
            this.radDirectTLan.CheckedChanged += new System.EventHandler(this.rad_CheckedChanged);
            this.radDirectTLan.Click += new System.EventHandler(this.rad_Click);
            // 
            // radDirectKey
            // 
            this.radDirectKey.AutoSize = true;
            this.radDirectKey.Location = new System.Drawing.Point(17, 29);
            this.radDirectKey.Name = "radDirectKey";
            this.radDirectKey.Size = new System.Drawing.Size(47, 17);
            this.radDirectKey.TabIndex = 23;
            this.radDirectKey.TabStop = true;
            this.radDirectKey.Text = "*Key";
            this.radDirectKey.UseVisualStyleBackColor = true;
            this.radDirectKey.CheckedChanged += new System.EventHandler(this.rad_CheckedChanged);
            this.radDirectKey.Click += new System.EventHandler(this.rad_Click);
            // 
            // usrSearch
            // 
            this.usrSearch.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.usrSearch.Location = new System.Drawing.Point(17, 121);
            this.usrSearch.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.usrSearch.ModelName = "";
            this.usrSearch.ModManager = null;
            this.usrSearch.Name = "usrSearch";
            this.usrSearch.Size = new System.Drawing.Size(398, 283);
            this.usrSearch.TabIndex = 0;
            this.usrSearch.OnSelected += new ModelSelection.OnSelectedDelegate(this.usrSearch_OnSelected);
            // 
            // lblFW
            // 
            this.lblFW.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblFW.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFW.ForeColor = System.Drawing.Color.DarkRed;
            this.lblFW.Location = new System.Drawing.Point(14, 503);
            this.lblFW.Name = "lblFW";
            this.lblFW.Size = new System.Drawing.Size(401, 46);
            this.lblFW.TabIndex = 22;
            this.lblFW.Text = "*Current Firmware version: 1.0 (latest)";
            this.lblFW.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // radTxt
            // 
            this.radTxt.AutoSize = true;
            this.radTxt.Location = new System.Drawing.Point(17, 98);
            this.radTxt.Name = "radTxt";
            this.radTxt.Size = new System.Drawing.Size(142, 17);
            this.radTxt.TabIndex = 16;
            this.radTxt.TabStop = true;
            this.radTxt.Text = "*Device Model Template";
            this.radTxt.UseVisualStyleBackColor = true;
            this.radTxt.CheckedChanged += new System.EventHandler(this.rad_CheckedChanged);
            this.radTxt.Click += new System.EventHandler(this.rad_Click);
            // 
            // lblLoad
            // 
            this.lblLoad.AutoSize = true;
            this.lblLoad.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLoad.Location = new System.Drawing.Point(14, 10);
            this.lblLoad.Name = "lblLoad";
            this.lblLoad.Size = new System.Drawing.Size(169, 13);
            this.lblLoad.TabIndex = 14;
            this.lblLoad.Text = "*Choose Information Source ";
            // 
            // tableLayoutPan
            // 
            this.tableLayoutPan.ColumnCount = 2;
            this.tableLayoutPan.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPan.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPan.Controls.Add(this.panLoad, 0, 0);
            this.tableLayoutPan.Controls.Add(this.panAccessLevel, 1, 0);
            this.tableLayoutPan.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPan.Location = new System.Drawing.Point(0, 65);
            this.tableLayoutPan.Name = "tableLayoutPan";
            this.tableLayoutPan.RowCount = 1;
            this.tableLayoutPan.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 380F));
            this.tableLayoutPan.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 90F));
            this.tableLayoutPan.Size = new System.Drawing.Size(883, 585);
            this.tableLayoutPan.TabIndex = 23;
            // 
            // panAccessLevel
            // 
            this.panAccessLevel.BackColor = System.Drawing.Color.Gray;
            this.panAccessLevel.BackColor2 = System.Drawing.Color.Gray;
            this.panAccessLevel.Controls.Add(this.gbxAccessLevel);
            this.panAccessLevel.Controls.Add(this.panAccessLeveli);
            this.panAccessLevel.Curvature = 15;
            this.panAccessLevel.CurveMode = CSharpCustomPanelControl.CornerCurveMode.TopRight;
            this.panAccessLevel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panAccessLevel.GradientMode = CSharpCustomPanelControl.LinearGradientMode.BackwardDiagonal;
            this.panAccessLevel.Location = new System.Drawing.Point(444, 3);
            this.panAccessLevel.Name = "panAccessLevel";
            this.panAccessLevel.Size = new System.Drawing.Size(436, 579);
            this.panAccessLevel.TabIndex = 21;
            this.panAccessLevel.Text = "*File 2CF - Variables definitions";
            // 
            // gbxAccessLevel
            // 
            this.gbxAccessLevel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbxAccessLevel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbxAccessLevel.ForeColor = System.Drawing.Color.White;
            this.gbxAccessLevel.Location = new System.Drawing.Point(0, 2);
            this.gbxAccessLevel.Name = "gbxAccessLevel";
            this.gbxAccessLevel.Size = new System.Drawing.Size(356, 14);
            this.gbxAccessLevel.TabIndex = 17;
            this.gbxAccessLevel.Text = "*Access Level";
            // 
            // panAccessLeveli
            // 
            this.panAccessLeveli.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panAccessLeveli.BackColor2 = System.Drawing.Color.Gainsboro;
            this.panAccessLeveli.Controls.Add(this.chkAutologon);
            this.panAccessLeveli.Controls.Add(this.pbrNrAvailableVariables);
            this.panAccessLeveli.Controls.Add(this.lblNrAvailableVariables);
            this.panAccessLeveli.Controls.Add(this.lblAccessLevel);
            this.panAccessLeveli.Controls.Add(this.cbxAccessLevel);
            this.panAccessLeveli.Curvature = 15;
            this.panAccessLeveli.CurveMode = CSharpCustomPanelControl.CornerCurveMode.TopRight;
            this.panAccessLeveli.GradientMode = CSharpCustomPanelControl.LinearGradientMode.Vertical;
            this.panAccessLeveli.Location = new System.Drawing.Point(3, 18);
            this.panAccessLeveli.Name = "panAccessLeveli";
            this.panAccessLeveli.Size = new System.Drawing.Size(430, 558);
            this.panAccessLeveli.TabIndex = 16;
            this.panAccessLeveli.Text = "*Access Level";
            // 
            // chkAutologon
            // 
            this.chkAutologon.AutoSize = true;
            this.chkAutologon.Location = new System.Drawing.Point(149, 29);
            this.chkAutologon.Name = "chkAutologon";
            this.chkAutologon.Size = new System.Drawing.Size(114, 17);
            this.chkAutologon.TabIndex = 20;
            this.chkAutologon.Text = "*Enable Autologon";
            this.chkAutologon.UseVisualStyleBackColor = true;
            this.chkAutologon.Click += new System.EventHandler(this.chkAutologon_Click);
            // 
            // pbrNrAvailableVariables
            // 
            this.pbrNrAvailableVariables.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pbrNrAvailableVariables.Location = new System.Drawing.Point(15, 78);
            this.pbrNrAvailableVariables.Name = "pbrNrAvailableVariables";
            this.pbrNrAvailableVariables.Size = new System.Drawing.Size(400, 12);
            this.pbrNrAvailableVariables.TabIndex = 19;
            // 
            // lblNrAvailableVariables
            // 
            this.lblNrAvailableVariables.AutoSize = true;
            this.lblNrAvailableVariables.Location = new System.Drawing.Point(12, 62);
            this.lblNrAvailableVariables.Name = "lblNrAvailableVariables";
            this.lblNrAvailableVariables.Size = new System.Drawing.Size(118, 13);
            this.lblNrAvailableVariables.TabIndex = 18;
            this.lblNrAvailableVariables.Text = "*Nr available variables: ";
            // 
            // lblAccessLevel
            // 
            this.lblAccessLevel.AutoSize = true;
            this.lblAccessLevel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAccessLevel.Location = new System.Drawing.Point(12, 9);
            this.lblAccessLevel.Name = "lblAccessLevel";
            this.lblAccessLevel.Size = new System.Drawing.Size(88, 13);
            this.lblAccessLevel.TabIndex = 17;
            this.lblAccessLevel.Text = "*Access Level";
            // 
            // cbxAccessLevel
            // 
            this.cbxAccessLevel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxAccessLevel.FormattingEnabled = true;
            this.cbxAccessLevel.Location = new System.Drawing.Point(15, 27);
            this.cbxAccessLevel.Name = "cbxAccessLevel";
            this.cbxAccessLevel.Size = new System.Drawing.Size(128, 21);
            this.cbxAccessLevel.TabIndex = 12;
            this.cbxAccessLevel.DropDownClosed += new System.EventHandler(this.cbxAccessLevel_DropDownClosed);
            // 
            // HomePageDocument
            // 
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.tableLayoutPan);
            this.Controls.Add(this.picPribero);
            this.Name = "HomePageDocument";
            this.Size = new System.Drawing.Size(883, 650);
            ((System.ComponentModel.ISupportInitialize)(this.picPribero)).EndInit();
            this.panLoad.ResumeLayout(false);
            this.panLoadi.ResumeLayout(false);
            this.panLoadi.PerformLayout();
            this.tableLayoutPan.ResumeLayout(false);
            this.panAccessLevel.ResumeLayout(false);
            this.panAccessLeveli.ResumeLayout(false);
            this.panAccessLeveli.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion InitializeComponent
        #endregion Designer generated code

        #region IDocumentView Membri di

        /// <summary>
        /// Forwards the document's visibility to the panel's own Visible property.
        /// </summary>
        bool GUIEngine.WorkBench.DocumentContainer.IDocumentView.Visible
        {
            get
            {
                return this.Visible;
            }
            set
            {
                this.Visible = value;
            }
        }

        #endregion

    }
}
