/*
 * Runs the home page of the plugin's workbench, where the user chooses where device information
 * comes from: a model template file, or a live device over RS485 or TLAN. It loads the matching
 * 2CF firmware definition and manages the current access level. The workbench raises page events
 * for every page, so each handler compares the event's page name with plugin.Name + "." + DocName
 * before acting. Choosing a source or a model goes through GetDeviceInfo or SetModel into
 * LoadFWInfo, which talks to the device through plugin.Driver, resolves the 2CF path, rebuilds the
 * variable manager, and then refreshes the firmware label, property grid and status bar. State is
 * shared through ConfigStore and the updating, working and alreadyIn flags, and LoadFWInfo runs
 * under thisLock.
 */
using System;
using System.Windows.Forms;
using System.IO;
using static CommissioningEvdEvo.Config;
using System.Threading;
using System.Collections.Generic;
using System.Drawing;
using NewsReader;

using CommissioningCommon;
using Help = CommissioningCommon.Help;
using GUIEngine.WorkBench;
using System.ComponentModel;
using Plugin;


namespace CommissioningEvdEvo.HomePage
{
    public partial class HomePageDocument : System.Windows.Forms.Panel, GUIEngine.WorkBench.DocumentContainer.IDocumentView, ObjectStore.state.IManagedDocument, CommissioningCommon.IModule, System.ComponentModel.IContainer, System.IDisposable
    {

        #region Private members

        /// <summary>
        /// Set in the constructor by an explicit cast from IPluginInterface, so passing any other
        /// plugin implementation throws InvalidCastException there.
        /// </summary>
        private EvdEvoPlugin plugin;
        /// <summary>
        /// True while the page re-initializes over an already loaded 2CF (HomePageDocument_Load) or
        /// inside ForceUpdate. While set, the LoadFWInfo re-runs, the variable-manager rebuild and
        /// the lose-changes prompt in SetModel are skipped, and chkAutologon clicks are ignored.
        /// </summary>
        private bool updating;
        /// <summary>
        /// Raised by GetDeviceInfo and LoadFWInfo around device or file work; CanClose and
        /// IsWorking report it to the workbench.
        /// </summary>
        private bool working;
        /// <summary>
        /// Set true as soon as ApplicativeClose starts and cleared again on every path that returns
        /// false, so IsOnClose stays true only once a close has been accepted.
        /// </summary>
        private bool isOnClose;

        /// <summary>
        /// Background thread that runs LoadFeeds; ExitDoc stops it through AbortNewsThread.
        /// </summary>
        private Thread NewsThread;
        private PriberoNewsReader feed;

        /// <summary>
        /// Re-entrancy guard for SetModel: a nested call made while a model is being applied
        /// returns without doing anything.
        /// </summary>
        private bool alreadyIn;

        /// <summary>
        /// Project path returned by the welcome screen; it stays empty when the user starts a new
        /// project.
        /// </summary>
        private string workspaceFilename = "";

        /// <summary>
        /// Monitor object held for the whole of LoadFWInfo, so two firmware loads can never
        /// overlap.
        /// </summary>
        private object thisLock = new object();


        #endregion 

        /// <summary>
        /// Subscribes to three workbench page events, which ExitDoc removes again with matching
        /// delegates. usrSearch only exists after InitializeComponent, so ModManager is assigned
        /// last.
        /// </summary>
        public HomePageDocument(Plugin.IPluginInterface plugin)
        {
            Util.LogIt(Util.LogLevel.DEVELOPER, "HomePageDocument Created");

            // Stop the method from going any further if we're in the designer.
            if (DesignMode) return;

            this.plugin = (EvdEvoPlugin)plugin;

            components = new Container();

            InitializeComponent();

            // Shows scrollbars when the host area is smaller than the 883x650 design size of the
            // controls.
            this.AutoScroll = true;

            // Every page of the workbench raises these events, so each handler filters on its own
            // page name.
            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageChanged += new GUIEngine.WorkBench.DocumentContainer.EventPageChangedDelegate(DocumentContainer_PageChanged);
            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageCloseRequest += new GUIEngine.WorkBench.DocumentContainer.EventPageCloseRequestDelegate(DocumentContainer_PageCloseRequest);
            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageLoaded += new GUIEngine.WorkBench.DocumentContainer.EventPageLoadedDelegate(DocumentContainer_PageLoaded);

            // set model manager
            usrSearch.ModManager = ((EvdEvoPlugin)plugin).ModelsManager;
        }

        #region Workbench Properties
        /// <summary>
        /// Activates the page only when the NAME entry matches, for example "P.Home" for a plugin
        /// named P. Any exception from activation is caught here and not passed back to the
        /// workbench.
        /// </summary>
        private void DocumentContainer_PageChanged(object sender, IEventElementParams otherElements)
        {
            // The cast throws if NAME holds a non-string; a null entry passes the cast and never
            // matches the name.
            string page = (string)otherElements["NAME"];

            if (plugin.Name + "." + DocName == page)
            {
                try
                {
                    HomePageDocument_Activated((object)sender);
                }
                catch (Exception) 
                {
                }
            }
        }

        /// <summary>
        /// A matching close request goes to HomePageDocument_FormClosing, which never sets the
        /// cancel arguments, so this page never vetoes the close here.
        /// </summary>
        private void DocumentContainer_PageCloseRequest(object sender, GUIEngine.WorkBench.ControlEventArgs.ITabControlCancelEventArgs e, IEventElementParams otherElements)
        {
            string page = (string)otherElements["NAME"];

            if (plugin.Name + "." + DocName == page)
            {
                HomePageDocument_FormClosing(sender, (GUIEngine.WorkBench.ControlEventArgs.ITabControlCancelEventArgs)e);
            }
        }
        /// <summary>
        /// Runs the page's load logic once the workbench reports that this page is loaded.
        /// </summary>
        private void DocumentContainer_PageLoaded(IEventElementParams otherElements)
        {
            string page = (string)otherElements["NAME"];

            if (plugin.Name + "." + DocName == page)
            {
                HomePageDocument_Load();
            }
        }
        #endregion 
#region News thread
        /// <summary>
        /// Keeps the reader control in a field so that both the worker thread and the UI-thread
        /// callback can reach it.
        /// </summary>
        private void StartFeedReader(PriberoNewsReader feed)
        {
            this.feed = feed;
            NewsThread = new Thread(LoadFeeds);
            NewsThread.Start();
        }

        /// <summary>
        /// Runs on the UI thread through Invoke. It strips "Release " from the feed's item title
        /// and hides the reader when the rest appears anywhere inside the "versionlabelex"
        /// environment value. For example, the title "Release 2.3" becomes "2.3", which is found in
        /// "2.3.1" and hides the feed. The match is a plain substring test, so "2.3" would also be
        /// found in "12.3".
        /// </summary>
        private void EndLoadFeeds()
        {
            string nrAvail = feed.ItemTitle.Replace("Release ", "");
            string nrPlugin = ObjectStore.configuration.OTEnvironment.Get("versionlabelex");

            if (nrPlugin.IndexOf(nrAvail) > -1)
            {
                feed.Visible = false;
            }
        }

        /// <summary>
        /// Parameterless delegate type used only to marshal EndLoadFeeds onto the reader's UI
        /// thread.
        /// </summary>
        private delegate void dummyDelegate();

        /// <summary>
        /// Loads the feeds off the UI thread, then polls every 200 ms until the reader has a window
        /// handle, because Control.Invoke throws InvalidOperationException without one.
        /// </summary>
        private void LoadFeeds()
        {
            feed.LoadFeeds();

            while (!feed.IsHandleCreated)
                { Thread.Sleep(200); }

            feed.Invoke(new dummyDelegate(EndLoadFeeds));
        }

        /// <summary>
        /// Does nothing when StartFeedReader never ran (thread null) or the thread has already
        /// finished.
        /// </summary>
        private void AbortNewsThread()
        {
            if (NewsThread != null)
                if (NewsThread.IsAlive)
                    NewsThread.Abort();
        }

        #endregion
#region IDocumentView functions
        /// <summary>
        /// Closing is refused while GetDeviceInfo or LoadFWInfo has working raised.
        /// </summary>
        public bool CanClose()
        {
            return !working;
        }

        /// <summary>
        /// ExitDoc unsubscribes the page events and removes the page first, then Dispose(true)
        /// releases the designer components and the panel itself.
        /// </summary>
        public void Close()
        {
            ExitDoc();
            Dispose(true);
        }


        /// <summary>
        /// Called after a workspace is opened. UserChangedFW is cleared before LoadFWInfo so that,
        /// for a Model source, the firmware is read again from the model file instead of keeping a
        /// user-chosen version. The wait cursor is restored at the end.
        /// </summary>
        public void UpdateWorkspace()
        {
            Cursor previousCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            usrSearch.UpdateLists(false);
            InitAccessLevels(false);
            ConfigStore.UserChangedFW = false;
            LoadFWInfo();
            UpdateFWVersionText();
            Cursor.Current = previousCursor;
        }

        public void UpdateUserRight()
        {
        }

        public void UpdateView()
        {
        }

        /// <summary>
        /// Hands the whole panel to the help service so it can attach help to the panel's controls.
        /// </summary>
        public void EnableHelp(Help help)
        {
            help.EnablePanelHelp(this);
        }

        public void DisableFunctionality(Services services)
        {
        }
        #endregion 
        /// <summary>
        /// Same flag as CanClose, seen from the other side: true while a device or firmware load
        /// runs.
        /// </summary>
        public bool IsWorking()
        {
            return working;
        }

        #region IDocumentView Properties

        /// <summary>
        /// Getter returns null and the setter ignores its value.
        /// </summary>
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

        /// <summary>
        /// Explicit interface member that forwards to the Control.Visible of this panel.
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

        public void UpdateFromOT()
        {
        }
        public GUIEngine.IGUIEngine SetGUIEngine
        {
            set { throw new Exception("The method or operation is not implemented."); }
        }

        #region Form properties

        /// <summary>
        /// Getter always returns null and the setter ignores its value.
        /// </summary>
        public object MdiParent
        {
            get { return null; }
            set { }
        }
        #endregion


        #region IDocumentView Members


        /// <summary>
        /// The hosted control is this panel itself.
        /// </summary>
        public object InnerForm
        {
            get { return this; }
        }

        public int DocType
        {
            get { return 1; }
        }

        /// <summary>
        /// Used to build the page key "plugin.Name.Home" that the three workbench handlers compare
        /// against.
        /// </summary>
        public string DocName
        {
            get { return "Home"; }
        }

        #endregion

        #region IManagedDocument Members

        /// <summary>
        /// Getter always returns true and the setter ignores its value.
        /// </summary>
        public bool Modified
        {
            get { return true; }
            set { }
        }

        /// <summary>
        /// Getter always returns an empty string and the setter ignores its value.
        /// </summary>
        public string FileName
        {
            get { return string.Empty; }
            set { }
        }

        /// <summary>
        /// Getter always returns null and the setter ignores its value.
        /// </summary>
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
        #endregion

        #region ITabControlClosingStatus members

        /// <summary>
        /// Asks whether to save before exit. Yes saves the 2CW through plugin.Save2CW(false) and
        /// returns true, unless no model is selected or the firmware was changed by the user; in
        /// that case an error is shown and false is returned. No returns true without saving, and
        /// Cancel returns false.
        /// </summary>
        public bool ApplicativeClose(bool onClose)
        {
            isOnClose = true;
            DialogResult result = MessageBox.Show(
                        T.Get("%FILEMANAGEMENT.SAVEBEFOREEXIT%", "Save project before exit?"),
                        T.Get("%FILEMANAGEMENT.SAVEPROJECT%", "Save project"),
                        MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            switch (result)
            {
                case DialogResult.Yes:
                    // An empty ModelName or a user-changed firmware blocks the save, and false
                    // keeps the application open so a model can be picked.
                    if (ConfigStore.ModelName == "" || ConfigStore.UserChangedFW)
                    {
                        MessageBox.Show(T.Get("%PLUGIN.SELECTMODELBEFORESAVE%",
                            "No model has been selected or release firmware was changed. Please select a model before to save project"),
                            T.Get("%PLUGIN.SELECTMODELBEFORESAVETITLE%", "Select model before save"), MessageBoxButtons.OK, MessageBoxIcon.Error);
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
            // Reached only for a dialog result outside Yes, No and Cancel, and treated like
            // Cancel.
            isOnClose = false;
            return false;
        }

        /// <summary>
        /// True from the start of ApplicativeClose until a path returns false.
        /// </summary>
        public bool IsOnClose
        {
            get
            {
                return this.isOnClose;
            }
        }

        /// <summary>
        /// Always returns false.
        /// </summary>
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

        #endregion
        #region IContainer members

        /// <summary>
        /// Forwards to the designer's components container, so added components are disposed
        /// together with it.
        /// </summary>
        void System.ComponentModel.IContainer.Add(System.ComponentModel.IComponent component, string name)
        {
            components.Add(component, name);
        }

        void System.ComponentModel.IContainer.Add(System.ComponentModel.IComponent component)
        {
            components.Add(component);
        }

        /// <summary>
        /// Copies the live collection into a new array and wraps that, so the returned collection
        /// does not change when components are added or removed later.
        /// </summary>
        System.ComponentModel.ComponentCollection System.ComponentModel.IContainer.Components
        {
            get
            {
                System.ComponentModel.IComponent[] items = new System.ComponentModel.IComponent[components.Components.Count];
                components.Components.CopyTo(items, 0);
                return new System.ComponentModel.ComponentCollection(items);
            }
        }

        /// <summary>
        /// Forwards to the designer's components container.
        /// </summary>
        void System.ComponentModel.IContainer.Remove(System.ComponentModel.IComponent component)
        {
            components.Remove(component);
        }

        #endregion
        #region Private methods

        /// <summary>
        /// Fills the access-level list and, when no source was ever chosen, defaults to the model
        /// template before syncing the radio buttons to ConfigStore.DataSource.
        /// </summary>
        private void InitControls()
        {
            Util.LogIt(Util.LogLevel.DEBUG, "HomePageDocument.InitControls");
            InitAccessLevels(false);
            //initially radio model selected
            if (ConfigStore.DataSource == Config.Store.DataSourceOption.None)
                ConfigStore.DataSource = Config.Store.DataSourceOption.Model;
            UpdateSourceView();
        }

        /// <summary>
        /// Checks exactly one radio button for the current source, makes it bold and the other two
        /// regular, and enables the model selector only for the Model source. DataSource None
        /// matches no case and leaves the controls unchanged. Checking a radio button unchecks its
        /// siblings in panLoadi and raises rad_CheckedChanged, which clears
        /// ConfigStore.ConfigurationAlreadyRead.
        /// </summary>
        private void UpdateSourceView()
        {
            switch (ConfigStore.DataSource)
            {
                #region TLAN
                case Config.Store.DataSourceOption.TLAN:
                    if (!radDirectTLan.Checked)
                        radDirectTLan.Checked = true;
                    // Each new font copies the family and size of radTxt.Font and only changes the
                    // style, so all three buttons keep the same typeface.
                    radTxt.Font = new System.Drawing.Font(radTxt.Font, System.Drawing.FontStyle.Regular);
                    radDirectTLan.Font = new System.Drawing.Font(radTxt.Font, System.Drawing.FontStyle.Bold);
                    radDirectRs485.Font = new System.Drawing.Font(radTxt.Font, System.Drawing.FontStyle.Regular);
                    usrSearch.Enabled = false;
                break;
                #endregion
                #region Rs485
                case Config.Store.DataSourceOption.Rs485:
                    if (!radDirectRs485.Checked)
                        radDirectRs485.Checked = true;
                    radTxt.Font = new System.Drawing.Font(radTxt.Font, System.Drawing.FontStyle.Regular);
                    radDirectTLan.Font = new System.Drawing.Font(radTxt.Font, System.Drawing.FontStyle.Regular);
                    radDirectRs485.Font = new System.Drawing.Font(radTxt.Font, System.Drawing.FontStyle.Bold);
                    usrSearch.Enabled = false;
                break;
                #endregion
                #region Model
                case Config.Store.DataSourceOption.Model:
                    if (!radTxt.Checked)
                        radTxt.Checked = true;
                    radTxt.Font = new System.Drawing.Font(radTxt.Font, System.Drawing.FontStyle.Bold);
                    radDirectTLan.Font = new System.Drawing.Font(radTxt.Font, System.Drawing.FontStyle.Regular);
                    radDirectRs485.Font = new System.Drawing.Font(radTxt.Font, System.Drawing.FontStyle.Regular);
                    usrSearch.Enabled = true;
                break;
                #endregion
            }

        }

        /// <summary>
        /// Does nothing until both a 2CF and a variable manager exist. The levels are keyed by
        /// their number in a SortedDictionary, so the combo lists names in ascending level order; a
        /// duplicate level number makes Add throw ArgumentException.
        /// </summary>
        private void InitAccessLevels(bool reset)
        {
            Util.LogIt(Util.LogLevel.DEBUG, "HomePageDocument.InitAccessLevels");
            if (ConfigStore.File2CF == null)
                return;

            if (plugin.VarManager == null)
                return;

            SortedDictionary<int, string> accessLevelsSorted = new SortedDictionary<int, string>();
            foreach (UserRight accessLevel in plugin.VarManager.GetAccessLevels().Values)
                accessLevelsSorted.Add(accessLevel.AccessLevel, accessLevel.UserName);

            cbxAccessLevel.Items.Clear();
            foreach (string accessLevelName in accessLevelsSorted.Values)
                cbxAccessLevel.Items.Add(accessLevelName);
            // Picks the name with the largest level number. For example, levels {0:"A", 2:"C",
            // 1:"B"} fill the combo as A, B, C, and reset selects "C".
            if (reset) //need to set to service
            {
                string lastAccessLevel = "";
                foreach (string accessLevelName in accessLevelsSorted.Values)
                {
                    lastAccessLevel = accessLevelName;
                }
                SetAccessLevel(lastAccessLevel);
                cbxAccessLevel.SelectedItem = lastAccessLevel;
            }
            else if (plugin.VarManager.AccessLevel >= 0)
            {
                // A negative AccessLevel is treated as no level chosen. Otherwise the current
                // level is applied again, its name is selected, and the available-variable count
                // and NoVars flag are recomputed before the plugin re-enables its features.
                plugin.SetAccessLevel(plugin.VarManager.AccessLevel);
                cbxAccessLevel.SelectedItem = plugin.VarManager.GetAccessLevelFromValue(plugin.VarManager.AccessLevel);
                int nrAvail = SetNrVarAvail();
                ConfigStore.NoVars = nrAvail == 0;
                plugin.SetFunctionalities();
            }

            // Setting Checked from code does not raise Click, so chkAutologon_Click and its advice
            // box are not triggered here.
            chkAutologon.Checked = ConfigStore.Autologon;
        }

        /// <summary>
        /// Shows a masked input dialog. The result is true only when the user presses OK and the
        /// typed text equals the stored password after Util.DESDecrypt, compared exactly and
        /// case-sensitively. Cancel short-circuits before any decryption.
        /// </summary>
        private bool AskPassword(string userName)
        {
            Util.LogIt(Util.LogLevel.DEBUG, "HomePageDocument.AskPassword Username:{0}", userName);
            SimpleTextEditor askPassword = new SimpleTextEditor();
            askPassword.Text = T.Get("%HOME.PASSWORD%", "Password");
            askPassword.Question = T.Get("%HOME.INSERTPASSWORD%", "Insert Password");
            askPassword.Value = "";
            askPassword.StartPosition = FormStartPosition.CenterScreen;
            askPassword.Password = true;
            return (askPassword.ShowDialog() == DialogResult.OK && Util.DESDecrypt(plugin.VarManager.GetAccessLevels()[userName].Password) == askPassword.Value);
        }

        /// <summary>
        /// Replaces the designer's placeholder texts (those starting with "*") with translated
        /// ones, each fetched from T.Get with a key and a fallback string.
        /// </summary>
        private void InitLang()
        {
            lblLoad.Text = T.Get("%HOME.CHOOSESOURCE%", "Choose Information Source");
            gbxLoad.Text = T.Get("%HOME.DEVINFO%", "Loading Device Information");
            lblFW.Text = T.Get("%HOME.NOFW%", "No Current Firmware");
            radDirectTLan.Text = T.Get("%HOME.TLAN%", "Serial TLan (Rear Connector)");
            radTxt.Text = T.Get("%HOME.MODELTEMPLATE%", "Device Model Template");
            radDirectRs485.Text = T.Get("%HOME.RS485%", "Serial Rs485 (Front Connector)");
            lblAccessLevel.Text = T.Get("%HOME.CURRENTACCESSLEVEL%", "Current Access Level");
            gbxAccessLevel.Text = T.Get("%HOME.GROUPACCESSLEVEL%", "Access Level");
            chkAutologon.Text = T.Get("%HOME.AUTOLOGON%", "Auto Logon");
        }

        /// <summary>
        /// Works out whether a password is needed. With a current level of at least 0, staying at
        /// the same number or moving to a larger one is accepted at once, while moving to a smaller
        /// number asks for the password. Smaller numbers are what SetHigherAccessLevel picks as the
        /// higher level. With no current level (negative), the password is always asked. For
        /// example, going from level 2 to 0 prompts, and going from 0 to 2 does not.
        /// </summary>
        private bool SetAccessLevel(string AccessLevelName)
        {
            bool askPassword = false;
            bool askPasswordSuccess = false;

            int newAccessLevel = plugin.VarManager.GetAccessLevelFromName(AccessLevelName);

            if (plugin.VarManager.AccessLevel >= 0)
            {
                if (plugin.VarManager.AccessLevel == newAccessLevel)
                    askPasswordSuccess = true;
                if (plugin.VarManager.AccessLevel > newAccessLevel)
                {
                    askPassword = true;
                }
                else
                {
                    askPasswordSuccess = true;
                }
            }
            else
            {
                askPassword = true;
            }

            // A level with no stored password is accepted after offering to set one, whatever the
            // user answers in that dialog. A stored value that decrypts to an empty string is also
            // accepted without a prompt.
            if (plugin.VarManager.GetAccessLevels()[AccessLevelName].Password == "")
            {
                AskToSetPassword(AccessLevelName);
                askPassword = false;
                askPasswordSuccess = true;
            }
            else if (Util.DESDecrypt(plugin.VarManager.GetAccessLevels()[AccessLevelName].Password) == "") //if pass was ""
            {
                askPassword = false;
                askPasswordSuccess = true;
            }

            if (askPassword)
            {
                askPasswordSuccess = AskPassword(AccessLevelName);

            }

            // Only a successful check applies the new level to the plugin; a failure returns false
            // and leaves the level unchanged, and TrySetNewAccessLevel uses that false to restore
            // the combo text.
            if (askPasswordSuccess)
            {
                plugin.SetAccessLevel(newAccessLevel);
            }
            else
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// On OK the new password is DES-encrypted and stored for that level. On cancel nothing is
        /// stored, so the next SetAccessLevel for the level offers to set one again.
        /// </summary>
        private void AskToSetPassword(string AccessLevelName)
        {
            string pass = "";
            ChangePassword dlg = new ChangePassword();
            DialogResult result = dlg.ShowDialog();
            if (result == DialogResult.OK)
            {
                pass = dlg.Password;
                pass = Util.DESEncrypt(pass);
                plugin.VarManager.AccessLevelChangePassword(AccessLevelName, pass);
            }
        }

        /// <summary>
        /// Clears the variable manager's current filters before counting, then compares the
        /// filtered count with the total. Integer division truncates the percentage: 37 of 120
        /// gives 3700 / 120 = 30. The result stays within the progress bar's default 0 to 100
        /// range, and no division happens when nothing is visible.
        /// </summary>
        private int SetNrVarAvail()
        {
            plugin.VarManager.CurrentFilter.ResetFilters();
            int totVar = plugin.VarManager.GetVarCount();
            int visVar = plugin.VarManager.GetFiltered().Count;
            int percentage = 0;
            if (visVar > 0)
            {
                percentage = visVar * 100 / totVar;
            }

            lblNrAvailableVariables.Text = T.Get("%HOME.NRAVAIL%", "Nr available variables: {0}/{1} {2}%", visVar, totVar, percentage);
            pbrNrAvailableVariables.Value = percentage;
            return visVar;
        }

        /// <summary>
        /// Raised both for the button being unchecked and for the one being checked, and each time
        /// it marks the configuration as needing to be read again.
        /// </summary>
        private void rad_CheckedChanged(object sender, EventArgs e)
        {
            ConfigStore.ConfigurationAlreadyRead = false;
        }

        /// <summary>
        /// Only user clicks reach here; Checked changes made from code in UpdateSourceView or
        /// GetDeviceInfo raise no Click, so they do not re-enter GetDeviceInfo.
        /// </summary>
        private void rad_Click(object sender, EventArgs e)
        {
            GetDeviceInfo();
        }

        /// <summary>
        /// Turns the radio selection into ConfigStore.DataSource and reloads the firmware
        /// information for it. While updating, LoadFWInfo is skipped because the 2CF is already
        /// loaded, and only the firmware text is refreshed at the end.
        /// </summary>
        private void GetDeviceInfo()
        {
            working = true;
            // Repaints the page before the device or file access, which can take a while and
            // blocks the UI thread.
            Refresh();
            Config.Store.DataSourceOption dataSource = Config.Store.DataSourceOption.None;

            //
            // Full Model Template or Real Device
            //
            if (radTxt.Checked)
                dataSource = Config.Store.DataSourceOption.Model;
            else
            {
                // A device source is accepted only when its configured port name contains "COM"
                // (case-sensitive): "COM3" passes, while "" or "com3" fall back to the model
                // template after an error box.
                bool validPort = false;
                if (radDirectRs485.Checked)
                {
                    // Check Rs485 port configuration
                    if (ConfigStore.CommunicationPortRS485.IndexOf("COM") > -1)
                    {
                        dataSource = Config.Store.DataSourceOption.Rs485;
                        validPort = true;
                    }
                }
                else if (radDirectTLan.Checked)
                {
                    // Check TLAN port configuration
                    if (ConfigStore.CommunicationPortTLAN.IndexOf("COM") > -1)
                    {
                        dataSource = Config.Store.DataSourceOption.TLAN;
                        validPort = true;
                    }
                }

                if (!validPort)
                {
                    MessageBox.Show(T.Get("%HOME.INVALIDCOM%", "Invalid COM port. Please choose a valid COM port."), 
                        T.Get("%HOME.INVALIDCOMTITLE%", "Invalid COM port"),
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // Checking radTxt here keeps the radio buttons consistent with the fallback
                    // source before UpdateSourceView runs.
                    radTxt.Checked = true;
                    dataSource = Config.Store.DataSourceOption.Model;
                }
            }

            // Assign data source
            ConfigStore.DataSource = dataSource;

            // update data source view
            UpdateSourceView();

            // A fresh, non-updating selection drops any user-chosen firmware so that LoadFWInfo
            // reads the version from the source itself.
            if (!updating)
            {
                ConfigStore.UserChangedFW = false;
                LoadFWInfo();
            }

            // update property grid
            UpdatePropertyGrid(true);

            if (updating)
                UpdateFWVersionText();

            UpdateStatusBar();

            working = false;
        }

        /// <summary>
        /// Does nothing when the plugin has no property grid. DeviceType is blanked while the
        /// firmware is user-changed. FirmWare becomes a combo holding the formatted current version
        /// and device, with the newer firmware versions from FWManager as its choices. Every caller
        /// in this file passes true, so the firmware field is always read-only.
        /// </summary>
        private void UpdatePropertyGrid(bool FirmwareReadOnly)
        {
            if (plugin.PropertyGrid != null)
            {
                plugin.PropertyGrid.SetPropertyValue("DeviceType", ConfigStore.UserChangedFW ? "" : ConfigStore.ModelName);
                string currentFW = plugin.FWManager.GetFirmware(ConfigStore.File2CFPath);
                string currentHW = plugin.FWManager.GetDevice(ConfigStore.File2CFPath);
                plugin.PropertyGrid.SetPropertyValue("FirmWare", new CustomComboProperty(FWManagement.GetFormatVerDevice(currentFW, currentHW), plugin.FWManager.GetNewerFWList(currentFW)));
                plugin.PropertyGrid.SetPropertyReadOnly("FirmWare", FirmwareReadOnly);
                plugin.PropertyGrid.SetPropertyValue("Address", ConfigStore.CommunicationAddress);
            }
        }

        /// <summary>
        /// Update the status bar.
        /// </summary>
        /// <returns></returns>
        private void UpdateStatusBar()
        {
            // Status text is set in three slots: firmware as "V.1.2 " for a firmware of "1.2", the
            // model name padded with spaces, and an online image for the TLAN and Rs485 sources or
            // an offline image for Model and None.
            EvdEvoPlugin evdEvoPlugin = (EvdEvoPlugin)this.plugin;
            // Update the status bar
            if (plugin.StatusBar != null)
            {
                string fw = plugin.FWManager.GetFirmware(ConfigStore.File2CFPath);
                evdEvoPlugin.SetStatusBarText("V." + fw + " ", "FW");
                evdEvoPlugin.SetStatusBarText(" " + ConfigStore.ModelName + " ", "MODEL");
                System.Drawing.Image status = null;
                switch (ConfigStore.DataSource)
                {
                    case Config.Store.DataSourceOption.TLAN:
                    case Config.Store.DataSourceOption.Rs485:
                        status = plugin.Images[ImageStore.ImageListEnum.Online];
                        break;
                    case Config.Store.DataSourceOption.Model:
                        status = plugin.Images[ImageStore.ImageListEnum.Offline];
                        break;
                    case Config.Store.DataSourceOption.None:
                        status = plugin.Images[ImageStore.ImageListEnum.Offline];
                        break;
                }
                evdEvoPlugin.SetStatusBarImage(status, "DEVICE");
            }
        }

        /// <summary>
        /// Holds thisLock for the whole call. It finds the firmware and hardware tags of the
        /// current source, maps them through FWManager.Get2CF to a 2CF path, and when that file
        /// exists rebuilds the variable manager from it. The return value reports whether a usable
        /// source was resolved: false for device failures, and for a Model source whose firmware
        /// the user has changed.
        /// </summary>
        private bool LoadFWInfo()
        {
        
            working = true;
            // Wait for the end of FW update to be able to take the lock...
            Monitor.Enter(thisLock);
            try
            {
                Cursor previousCursor = Cursor.Current;
                Cursor.Current = Cursors.WaitCursor;

                bool result = false;
                string path2cf = "";
                // Both tags are passed by ref to the driver and keep these defaults when the
                // driver calls fail; tagFw is later passed to UpdateFWVersionText.
                string tagFw = "0.0";
                string tagHw = "172"; // CDP1

                switch (ConfigStore.DataSource)
                {
                    #region TLAN and Rs485
                    case Config.Store.DataSourceOption.TLAN:
                    case Config.Store.DataSourceOption.Rs485:
                        // Check Device type
                        if (ConfigStore.DataSource == Config.Store.DataSourceOption.TLAN &&
                            ConfigStore.CommunicationAddress == 0)
                        {
                            lblFW.Text = T.Get("%COMMON.TLANNOADDRESS0%",
                                "TLan connection does not support address 0");
                            ConfigStore.UnknownFW = true;
                        }
                        else
                        {
                            // Define Protocol and comm port name
                            ushort Protocol = 0;
                            string PortName = "";
                            uint address = (uint)ConfigStore.CommunicationAddress;

                            // Initialize Driver to current configuration
                            switch (ConfigStore.DataSource)
                            {
                                case Config.Store.DataSourceOption.TLAN:
                                    // TLAN talks to address 1 instead of the configured address,
                                    // and the same variable is later used for Disconnect_Device,
                                    // so connect and disconnect always target one address.
                                    Protocol = 7;
                                    PortName = ConfigStore.CommunicationPortTLAN;
                                    // Set Address to 1 to get configurationset value
                                    address = 1;
                                    break;
                                case Config.Store.DataSourceOption.Rs485:
                                    Protocol = 1;
                                    PortName = ConfigStore.CommunicationPortRS485;
                                    break;
                            }

                            // Set protocol
                            if (plugin.Driver.Set_Communication_Protocol(Protocol) == 0)
                            {
                                // Connect device
                                if (plugin.Driver.Connect_Device(PortName, "", 0, 0, address, 0, 0x00) == 0)
                                {
                                    // Online is reported for as long as the device is connected
                                    // and is switched back off after disconnecting, even when the
                                    // tags could not be read.
                                    plugin.SetOnLine(true);
                                    // Get Firmware Version
                                    if (plugin.Driver.Get_Firmware_Version(ref tagFw) == 0 &&
                                        plugin.Driver.Get_Hardware_Type(ref tagHw) == 0)
                                    {
                                        // An empty path means the firmware and hardware pair has
                                        // no known 2CF, which is reported as unsupported.
                                        path2cf = plugin.FWManager.Get2CF(tagFw, tagHw);
                                        if (path2cf != "")
                                        {
                                            // Loads the 2CF only so that the packet size and
                                            // checksum mode can be set for this source before the
                                            // variable manager is rebuilt.
                                            File2CFHelper.HighLevel.File2CF file2cf = Get2CFQuick(path2cf);
                                            plugin.SetPacketSize(file2cf, ConfigStore.DataSource);
                                            plugin.SetCheckSum(file2cf, ConfigStore.DataSource);
                                            result = true;
                                        }
                                        else
                                        {
                                            MessageBox.Show(T.Get("%SETUP.UNSUPPORTEDFWVER%", "Unsupported firmware version"),
                                                T.Get("%SETUP.UNSUPPORTEDFW%", "Unsupported Firmware"),
                                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                                            result = false;
                                        }
                                    }
                                    // Set display read fail
                                    if (!result)
                                    {
                                        lblFW.Text = T.Get("%HOME.ERROR_FWHWINFO%",
                                            "Unable to get device/key info!");
                                    }

                                    // Disconnect device
                                    plugin.Driver.Disconnect_Device(address, false);
                                    plugin.SetOnLine(false);
                                }
                                else
                                {
                                    lblFW.Text = T.Get("%HOME.UNABLECONNECT%",
                                        "Unable to connect to Device!");
                                }
                            }
                            else
                            {
                                lblFW.Text = T.Get("%HOME.ERROR_PROTOCOL%",
                                    "Unable to initialize protocol!");
                            }
                            // Both device outcomes mark the firmware as unknown on failure and
                            // request a full read; NeedReadAll is cleared again below once a 2CF
                            // file is found.
                            ConfigStore.UnknownFW = !result;
                            ConfigStore.NeedReadAll = true;
                        }
                        break;
                    #endregion
                    #region Model
                    case Config.Store.DataSourceOption.Model:
                        // With a user-chosen firmware the model file is not read: only the label
                        // is refreshed and false is returned, so the current 2CF and variable
                        // manager stay as they are.
                        if (ConfigStore.UserChangedFW)
                        {
                            UpdateFWVersionText();
                            result = false;
                        }
                        else
                        {
                            string modelFilename = ConfigStore.ModelTxtFile;
                            // The driver is used in file mode on the model template (protocol code
                            // 5, then SetFilename). The && chain stops at the first failure, so a
                            // missing file skips the driver entirely, and Disconnect_Device runs
                            // only after a successful connect.
                            if (File.Exists(modelFilename) &&
                                plugin.Driver.Set_Communication_Protocol(5) == 0 &&
                                plugin.Driver.SetFilename(modelFilename) == 0 &&
                                plugin.Driver.Connect_Device("", "", 0, 0, (uint)ConfigStore.CommunicationAddress, 0, 0x00) == 0)
                            {
                                if (plugin.Driver.Get_Firmware_Version(ref tagFw) == 0 &&
                                    plugin.Driver.Get_Hardware_Type(ref tagHw) == 0)
                                {
                                    path2cf = plugin.FWManager.Get2CF(tagFw, tagHw);
                                }
                                plugin.Driver.Disconnect_Device((uint)ConfigStore.CommunicationAddress, false);
                            }
                            // Falls back to the template of FWManager's latest firmware and
                            // hardware whenever the model file gave no usable 2CF, so the Model
                            // source always reports success.
                            if (path2cf == "")
                            {
                                //open the latest template
                                path2cf = plugin.FWManager.Get2CF(plugin.FWManager.LatestFW, plugin.FWManager.LatestHW);
                            }
                            ConfigStore.UnknownFW = false;
                            result = true;
                        }
                        break;
                    #endregion
                }
                if (result)
                {
                    // The 2CD path sits in the same folder as the 2CF, with the file name
                    // lower-cased and ".2cf" replaced: "D:\t\Model_A.2CF" gives
                    // "D:\t\model_a.2cd". Only the file name changes case, not the folder.
                    if (File.Exists(path2cf))
                    {
                        ConfigStore.NeedReadAll = false;
                        ConfigStore.File2CFPath = path2cf;
                        ConfigStore.File2CDPath = Path.Combine(Path.GetDirectoryName(path2cf), Path.GetFileName(path2cf).ToLower().Replace(".2cf", ".2cd"));
                        // Set Firmware
                        if (!updating)
                        {
                            // The current access level is saved and restored around
                            // InitVarManager, so rebuilding the variables and reapplying an open
                            // workspace leaves the user's level unchanged.
                            int currentAccessLevel = plugin.VarManager.AccessLevel;
                            plugin.InitVarManager(true, false);
                            if (ConfigStore.File2CWPath != "")
                                plugin.VarManager.ApplyWorkspace(ConfigStore.File2CW);
                            plugin.VarManager.AccessLevel = currentAccessLevel;
                        }
                        switch (ConfigStore.DataSource)
                        {
                            // For a model template, the variable values are then read from the
                            // model file, and a failure there becomes the return value.
                            case Config.Store.DataSourceOption.Model:
                                // check if file is valid for this redirect 2cf (can be invalid initializing field with it
                                if (!updating)
                                    result = SetModelToVarManager();
                                break;
                        }
                    }
                    else
                    {
                        // A resolved but missing 2CF leaves result true but marks that there are
                        // no variables; UpdateFWVersionText then shows "template not found".
                        ConfigStore.NoVars = true;
                    }
                    plugin.SetFunctionalities();
                    UpdateFWVersionText(tagFw);
                }
                plugin.SetFunctionalities();
                // Cursor and working are reset on the normal path before the finally block
                // releases thisLock.
                Cursor.Current = previousCursor;
                working = false;
                return result;
            }
            finally
            {
                Monitor.Exit(thisLock);
            }
        }

        /// <summary>
        /// Refreshes the firmware label without touching the 2CF. For Model it asks the driver, in
        /// whatever file state it was last left, and falls back to LatestFW. For TLAN it briefly
        /// connects at the configured address, unlike LoadFWInfo, which uses address 1. Rs485 and
        /// None leave the label unchanged.
        /// </summary>
        private void UpdateFWVersionText()
        {
            string tagFw = "0.0";

            switch (ConfigStore.DataSource)
            {
                #region Model
                case Config.Store.DataSourceOption.Model:
                    if (plugin.Driver.Get_Firmware_Version(ref tagFw) == 0)
                        UpdateFWVersionText(tagFw);
                    else
                        UpdateFWVersionText(plugin.FWManager.LatestFW);
                    break;
                #endregion
                #region TLAN
                case Config.Store.DataSourceOption.TLAN:
                    // Define Protocol and comm port name
                    ushort Protocol = 0;
                    string PortName = "";

                    // Initialize Driver to current configuration
                    Protocol = 7;
                    PortName = ConfigStore.CommunicationPortTLAN;

                    // Get current Firmware version of connected device
                    if (plugin.Driver.Set_Communication_Protocol(Protocol) == 0)
                    {
                        if (plugin.Driver.Connect_Device(PortName, "", 0, 0, (uint)ConfigStore.CommunicationAddress, 0, 0x00) == 0)
                        {
                            plugin.SetOnLine(true);
                            if (plugin.Driver.Get_Firmware_Version(ref tagFw) == 0)
                                UpdateFWVersionText(tagFw);
                            plugin.Driver.Disconnect_Device((uint)ConfigStore.CommunicationAddress, false);
                            plugin.SetOnLine(false);
                        }
                    }
                    break;
                    #endregion
            }
        }

        /// <summary>
        /// When the 2CF exists, the label comes from ConfigStore.File2CF's device version and fwKey
        /// is not used. Suffixes are added in order: "(device)" for TLAN, "(latest)" when the
        /// formatted version equals FWManager.LatestFW, then the user-changed note. When the 2CF is
        /// missing, fwKey appears only in the TLAN message. The property grid is refreshed in both
        /// cases.
        /// </summary>
        private void UpdateFWVersionText(string fwKey)
        {
            
            if (File.Exists(ConfigStore.File2CFPath))
            {
                lblFW.Text = T.Get("%HOME.CURRENTFW%", "Current Firmware template:") + " " + FWManagement.GetFormatVer(ConfigStore.File2CF.Device.FWVer);
                switch (ConfigStore.DataSource)
                {
                    case Config.Store.DataSourceOption.TLAN:
                        lblFW.Text += " " + T.Get("%HOME.FWDEVICE%", "(device)");
                        break;
                }
                if (FWManagement.GetFormatVer(ConfigStore.File2CF.Device.FWVer) == plugin.FWManager.LatestFW)
                    lblFW.Text += " " + T.Get("%HOME.FWLATEST%", "(latest)");
                if (ConfigStore.UserChangedFW)
                    lblFW.Text += " " + T.Get("%HOME.USERCHANGED%", "User Changed");
            }
            else
            {
                lblFW.Text = T.Get("%HOME.FWNOTFOUND%", "Firmware template non found");
                switch (ConfigStore.DataSource)
                {
                    case Config.Store.DataSourceOption.TLAN:
                        lblFW.Text += " " + T.Get("%HOME.DEVICEREQUIREFW%", "(Device require {0})", fwKey);
                        break;
                    case Config.Store.DataSourceOption.Model:
                        lblFW.Text += " " + T.Get("%HOME.MISSTXTFILE%", "(miss 2CF files!)");
                        break;
                }
            }
            UpdatePropertyGrid(true);
        }

        /// <summary>
        /// Set a specified variable to ConfigurationSet used during guide
        /// </summary>
        private bool SetModelToVarManager()
        {
            DateTime startTS = DateTime.Now;
            bool ret = false;
            UInt16 rc;

            if (ConfigStore.ModelTxtFile != null && File.Exists(ConfigStore.ModelTxtFile) &&
                plugin.Driver.Set_Communication_Protocol((ushort)5) == 0 &&
                plugin.Driver.SetFilename(ConfigStore.ModelTxtFile) == 0)
            {
                if (plugin.Driver.Connect_Device("", "", 0, 0, (uint)ConfigStore.CommunicationAddress, 0, 0x00) == 0)
                {
                    plugin.SetPacketSize(ConfigStore.File2CF, Config.Store.DataSourceOption.Model);
                    plugin.SetCheckSum(ConfigStore.File2CF, Config.Store.DataSourceOption.Model);
                    ret = true;
                    // Set Configuration Set 0
                    rc = plugin.Driver.Set_Current_ConfigSet(0);
                    if (rc != 0)
                    {
                        return false;
                    }
                    // update all variables on template file
                    foreach (VariableData variable in plugin.VarManager.GetVariables().Values)
                    {
                        // A negative address means the variable is not stored in the template, and
                        // it is skipped with its values unchanged.
                        int address = ConfigStore.GetAddress(variable);
                        if (address >= 0)
                        {
                            int intValue = 0;
                            uint value;
                            rc = plugin.Driver.Get_VariableEx(address, (byte)variable.Length, (byte)variable.BitPosition, (byte)variable.Dimension, variable.Signed, out value);
                            if (rc != 0)
                            {
                                return false;
                            }
                            // Turns the raw unsigned value into an int according to the variable's
                            // own definition before it is stored.
                            intValue = GenericValue.ToInt(value, variable);

                            variable.Default = intValue;
                            variable.WriteValue = intValue;
                            variable.WriteStatus = VariableData.WriteStatusOption.INVALID;
                            variable.ReadValue = intValue;
                            variable.ReadStatus = VariableData.ReadStatusOption.INVALID;
                        }
                    }
                    //
                    // Validate Checksum
                    //
                    if (plugin.Driver.ReadAndVerifyChecksum() != 0)
                    {
                        ret = false;
                    }

                    // Disconnect device
                    plugin.Driver.Disconnect_Device((uint)ConfigStore.CommunicationAddress, false);

                    TimeSpan testTime = DateTime.Now.Subtract(startTS);
                }
                else
                {
                    MessageBox.Show(T.Get("%HOME.MODELINVALID%", "Model {0} is invalid and cannot be loaded", Path.GetFileNameWithoutExtension(ConfigStore.ModelTxtFile)),
                        T.Get("%HOME.MODELINVALIDTITLE%", "Fail load model"),
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            return ret;
        }

        /// <summary>
        /// Loads a fresh File2CF from the given path under a wait cursor, separate from
        /// ConfigStore.File2CF.
        /// </summary>
        private File2CFHelper.HighLevel.File2CF Get2CFQuick(string path2cf)
        {
            File2CFHelper.HighLevel.File2CF file2cf = new File2CFHelper.HighLevel.File2CF();
            Cursor previousCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            file2cf.Load(path2cf);
            Cursor.Current = previousCursor;
            return file2cf;
        }

        /// <summary>
        /// Texts are translated first so that the later status messages and firmware label override
        /// the defaults. Access levels are filled once in InitControls and again after LoadFWInfo,
        /// because the firmware load can replace the variable manager the list is built from.
        /// </summary>
        private void Init()
        {
            InitLang();
            // Change cursor
            Cursor previousCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            // Clear Status Bar area
            plugin.SetStatusBarText(T.Get("%HOME.INIT%", "Initializing ..."));
            //init the controls
            InitControls();            
            //updates the variable connected to device
            if (!updating)
                LoadFWInfo();
            
            // update property grid
            UpdatePropertyGrid(true);
            // Update status bar
            UpdateStatusBar();
            
            // Init access levels list
            InitAccessLevels(false);
            // Set Autologin
            chkAutologon.Checked = ConfigStore.Autologon;
            plugin.SetStatusBarText(T.Get("%HOME.READY%", "Ready"));
            // Restore Cursor
            Cursor.Current = previousCursor;

        }

        /// <summary>
        /// Opens the 2CW, rebuilds the variable manager and applies the workspace and its custom
        /// settings. With autologon, the saved level is restored without a password and the list is
        /// refreshed. Otherwise only the combo entry at the saved level's position in the
        /// GetAccessLevels enumeration is selected; no password check runs and the level is not
        /// applied.
        /// </summary>
        private void LoadWorkspace(string filename)
        {
            ConfigStore.File2CWPath = filename;
            plugin.Open2CW(ConfigStore.File2CWPath);            
            plugin.InitVarManager(true, false);
            plugin.VarManager.ApplyWorkspace(ConfigStore.File2CW);
            plugin.GetCustoms(ConfigStore.File2CW);
            if (ConfigStore.Autologon)
            {
                plugin.VarManager.AccessLevel = ConfigStore.UserAccessLevel;
                InitAccessLevels(false);
            }
            else
            {
                int i = 0;
                foreach (UserRight accessLevel in plugin.VarManager.GetAccessLevels().Values)
                {
                    if (accessLevel.AccessLevel == ConfigStore.UserAccessLevel)
                    {
                        cbxAccessLevel.SelectedIndex = i;
                        break;
                    }
                    i++;
                }
            }

        }

        /// <summary>
        /// Applies a model chosen in usrSearch. Unsaved changes trigger a confirmation only outside
        /// updating, when the path differs from the current model and the variable manager reports
        /// changes, and "No" leaves everything as it was.
        /// </summary>
        private void SetModel(string modelPath)
        {
            if (!alreadyIn)
            {
                alreadyIn = true;
                bool ok = true;
                if (!updating && ConfigStore.ModelTxtFile != modelPath && plugin.VarManager.HasBeenModified())
                {                   
                    DialogResult results = MessageBox.Show(T.Get("%HOME.LOADNEWMODELADVICE%", "You made changes to values. If you continue a new model will be loaded and any changes will be lost. Are you sure you want to continue?"), T.Get("%HOME.LOADNEWMODELADVICETITLE%", "Load new model and lose changes?"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                    if (results == DialogResult.No)
                    {
                       ok = false;                        
                    }
                }
                if (ok)
                {
                    ConfigStore.ModelTxtFile = modelPath;
                    // The model name is the file name without its extension, so "C:\m\ModelX.txt"
                    // gives "ModelX".
                    ConfigStore.ModelName = Path.GetFileNameWithoutExtension(modelPath);
                    LoadFWInfo();

                    // update property grid
                    UpdatePropertyGrid(true);
                    UpdateStatusBar();

                    // Indexed required to find firmware
                    ConfigStore.FamilyIndex = plugin.ModelsManager.GetFamilyIndex(ConfigStore.ModelName);
                    ConfigStore.ClassIndex = plugin.ModelsManager.GetClassIndex(ConfigStore.ModelName, ConfigStore.FamilyIndex);
                    ConfigStore.FirmwareIndex = plugin.ModelsManager.GetFirmwareIndex(ConfigStore.ModelName,
                                                                                      ConfigStore.FamilyIndex, ConfigStore.ClassIndex);
                    ConfigStore.ModelIndex = plugin.ModelsManager.GetModelIndex(ConfigStore.ModelName, ConfigStore.FamilyIndex,
                                                                                ConfigStore.ClassIndex, ConfigStore.FirmwareIndex);
                    usrSearch.UpdateLists(false);
                    InitAccessLevels(false);
                }
                alreadyIn = false;
            }
        }


        /// <summary>
        /// Removing handlers built from new delegate instances works because delegate removal
        /// matches on target and method, and removing a handler that is absent does nothing; Close
        /// and a close request can both reach this. The page key removed is plugin.Context +
        /// ".Home".
        /// </summary>
        private void ExitDoc()
        {
            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageChanged -= new GUIEngine.WorkBench.DocumentContainer.EventPageChangedDelegate(DocumentContainer_PageChanged);
            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageCloseRequest -= new GUIEngine.WorkBench.DocumentContainer.EventPageCloseRequestDelegate(DocumentContainer_PageCloseRequest);
            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageLoaded -= new GUIEngine.WorkBench.DocumentContainer.EventPageLoadedDelegate(DocumentContainer_PageLoaded);
            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.Remove(plugin.Context, plugin.Context + ".Home");
            AbortNewsThread();
        }

        /// <summary>
        /// An existing 2CF means the page is being reloaded over a loaded configuration, so
        /// everything runs at once in updating mode, with GetDeviceInfo reusing the loaded 2CF.
        /// Otherwise setup waits for the IDE main form's Shown event.
        /// </summary>
        private void HomePageDocument_Load()
        {
            Util.LogIt(Util.LogLevel.DEBUG, "HomePageDocument_Load");

            // Stop the method from going any further if we're in the designer.
            if (DesignMode) return;

            if (ConfigStore.File2CF != null)
                updating = true;

            if (updating)
            {
                Init();

                usrSearch.UpdateLists(ConfigStore.UserChangedFW);
                //initially radio model selected
                GetDeviceInfo();

                updating = false;
            }
            else
                ((Form)plugin.PluginManager.GUIEngine.WorkBench.IDEMainForm).Shown += new System.EventHandler(HomePageDocument_Shown);
        }

        /// <summary>
        /// This function execute task when the main ide windows is shown
        /// </summary>
        /// <remarks>
        /// It is used in order to show the IDE before the dialog windows.
        /// </remarks>
        private void HomePageDocument_Shown(object sender, EventArgs e)
        {
            // Remove the event from MainForm
            ((Form)plugin.PluginManager.GUIEngine.WorkBench.IDEMainForm).Shown -= new EventHandler(HomePageDocument_Shown);

            // The Shown handler is unsubscribed above, so this full initialization runs only once.
            Init();

            //force application to call paint()
            Cursor previousCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            // Processes the pending paint messages so the IDE is drawn before the modal welcome
            // dialog blocks the UI thread.
            Application.DoEvents();
            Cursor.Current = previousCursor;

            //initially welcome screen
            workspaceFilename = ShowWelcomeScreen();
            // An opened project loads its workspace and refreshes everything; a new project
            // refreshes the model lists and starts at the highest-privilege level.
            if (workspaceFilename != "")
            {
                LoadWorkspace(workspaceFilename);
                UpdateWorkspace();
            }
            else
            {
                usrSearch.UpdateLists(true);
                SetHigherAccessLevel();
            }
        }

        /// <summary>
        /// Set the higher accesslevel
        /// </summary>
        private void SetHigherAccessLevel()
        {
            // Keeps the smallest level number below the sentinel 256, with ties keeping the first
            // name found. For levels 3, 0 and 1 it picks 0. Because AccessLevel is set to 0 before
            // TrySetNewAccessLevel, SetAccessLevel sees an equal level and applies it without a
            // password. With no levels at all, AccessLevel becomes 256 and the name stays empty.
            int lowAccessLevel = 256;
            string accessLevelName = "";
            int tempAccessLevel = 256;
            foreach (string name in plugin.VarManager.GetAccessLevels().Keys)
            {
                tempAccessLevel = plugin.VarManager.GetAccessLevelFromName(name);
                if (tempAccessLevel < lowAccessLevel)
                {
                    lowAccessLevel = tempAccessLevel;
                    accessLevelName = name;
                }
            }
            plugin.VarManager.AccessLevel = lowAccessLevel;
            cbxAccessLevel.Text = accessLevelName;
            TrySetNewAccessLevel();
        }


        /// <summary>
        /// Builds an open dialog limited to existing *.2cw files and shows the welcome screen
        /// modally over the IDE main form. Returns the chosen file only when the user opened a
        /// project, and "" otherwise.
        /// </summary>
        private string ShowWelcomeScreen()
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.CheckFileExists = true;
            dialog.CheckPathExists = true;
            dialog.DefaultExt = ".2cw";
            dialog.Filter = T.Get("%PLUGIN.FILE2CW%", "File 2cw") + " (*.2cw)|*.2cw";
            dialog.Multiselect = false;
            dialog.Title = T.Get("%PLUGIN.OPEN2CW%", "Open 2CW (Workspace) file");
            dialog.RestoreDirectory = true;

            WelcomeScreen welcome = new CommissioningCommon.WelcomeScreen();
            welcome.Title = T.Get("%COMMON.WELLCOME%", "Wellcome in Visual Parameter Manager");
            welcome.OpenText = T.Get("%COMMON.OPEN%", "Open existing project");
            welcome.NewText = T.Get("%COMMON.NEW%", "New project");
            welcome.FileDialogObj = dialog;
            welcome.ShowIcon = false;
            welcome.NewImage = plugin.Images[ImageStore.ImageListEnum.NewActionBefore];
            welcome.OpenImage = plugin.Images[ImageStore.ImageListEnum.OpenActionBefore];
            welcome.ShowDialog((Form)plugin.PluginManager.GUIEngine.WorkBench.IDEMainForm);
            if (welcome.OpenProject)
            {
                return welcome.Filename;
            }

            return "";
        }

        /// <summary>
        /// Also fires when the list is closed without a change; SetAccessLevel then sees an equal
        /// level and accepts it without a prompt.
        /// </summary>
        private void cbxAccessLevel_DropDownClosed(object sender, EventArgs e)
        {
            TrySetNewAccessLevel();
        }

        /// <summary>
        /// On success the available-variable count, the NoVars flag and the plugin features are
        /// refreshed. On failure the combo is set back to the name of the level that is still
        /// active.
        /// </summary>
        private void TrySetNewAccessLevel()
        {
            if (SetAccessLevel(cbxAccessLevel.Text))
            {
                int nrAvail = SetNrVarAvail();
                ConfigStore.NoVars = nrAvail == 0;
                plugin.SetFunctionalities();                
            }
            else
            {
                cbxAccessLevel.Text = plugin.VarManager.GetAccessLevelFromValue(plugin.VarManager.AccessLevel);
            }
        }

        /// <summary>
        /// Activating the page lets the plugin install the menu for this document.
        /// </summary>
        private void HomePageDocument_Activated(object sender)
        {
            plugin.SetMenu(this);
        }

        private void HomePageDocument_FormClosing(object sender, GUIEngine.WorkBench.ControlEventArgs.ITabControlCancelEventArgs e)
        {
            ExitDoc();
        }

        /// <summary>
        /// A user pick drops any user-chosen firmware so that SetModel loads the firmware from the
        /// model itself. The path is taken from usrSearch.ModelPath, not from the model argument.
        /// </summary>
        private void usrSearch_OnSelected(string model, bool userAction)
        {
            if (userAction)
                ConfigStore.UserChangedFW = false;
            SetModel(usrSearch.ModelPath);
        }

        /// <summary>
        /// CheckBox toggles Checked before raising Click, so the sender already holds the new
        /// state. The setting is not stored while updating.
        /// </summary>
        private void chkAutologon_Click(object sender, EventArgs e)
        {

            if (!updating)
            {
                ConfigStore.Autologon = ((CheckBox)sender).Checked;

                if (ConfigStore.Autologon)
                {
                    MessageBox.Show(T.Get("%HOME.AUTOLOGONADVICE%", "Autologon is a project feature. Save project to enable this feature next time this project will be loaded"), T.Get("%HOME.AUTOLOGON%", "Autologon"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }

        }
        #endregion
        #region Public methods
        /// <summary>
        /// Reapplies the level saved in ConfigStore.UserAccessLevel; SetAccessLevel may still
        /// prompt for a password, and its result is not checked. The updating guard skips the call
        /// when an update is already running.
        /// </summary>
        public void ForceUpdate()
        {
            if (!updating)
            {
                updating = true;
                SetAccessLevel(plugin.VarManager.GetAccessLevelFromValue(ConfigStore.UserAccessLevel));
                updating = false;
            }
        }

        /// <summary>
        /// Refreshes the model selector's lists, passing false as UpdateWorkspace does.
        /// </summary>
        public void UpdateModelLists()
        {
            usrSearch.UpdateLists(false);
        }

        #endregion

    }
}
