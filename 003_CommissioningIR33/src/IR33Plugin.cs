/*
 * Runs the IR33 commissioning tools inside the workbench. On event subscription it restores the
 * saved settings store, creates the driver and the firmware and model managers, builds the status
 * bar, notification list, group bar and property grid, and opens Home. Menu, toolbar and group bar
 * clicks go through MenuManager and GroupBarManagerItem, which close open modules and open the
 * chosen document only once a valid 2CF and the VarManager exist. Config.ConfigStore, varManager
 * and driver are the state every path shares. Data moves as 2CF/2CD descriptions, 2CW workspaces,
 * txt models handled by the driver, CSV exports and SOAP-saved settings.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization.Formatters.Soap;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using CommissioningCommon;
using CommissioningConfAccessLevel;
using CommissioningIR33.Common;
using CommissioningIR33.Commissioning;
using CommissioningIR33.Summary;
using CommissioningIR33.Setups;
using CommissioningIR33.Upload;
using CommissioningIR33.Relays;
using CommissioningIR33.HomePage;
using File2CFHelper.HighLevel;
using File2CFHelper.HighLevel.CF;
using File2CFHelper.HighLevel.CD;
using File2CFHelper.HighLevel.CT;
using ObjectStore;
using IDriver;
using DriverIR33;
using GUIEngine.WorkBench;
using GUIEngine.WorkBench.ControlContainer;
using DialogResult = System.Windows.Forms.DialogResult;
using DockStyle = System.Windows.Forms.DockStyle;
using FormStartPosition = System.Windows.Forms.FormStartPosition;
using IReadWriteVariable = CommissioningEvdEvo.IReadWriteVariable;
using GUIEngine.WorkBench.DocumentContainer;
using GUIEngine.WorkBench.MenuContainer;
using GUIEngine.WorkBench.ControlEventArgs;
using Plugin;
using PluginTypes;
using ObvaZo.CommonLibraries.ZipLibraryWrapper;
using VarEditMinMax = CommissioningMPXPro.VarEditMinMax;

namespace CommissioningIR33
{
    /// <access level="important">Used by the system to load the plugin.</access>
    public class IR33Plugin : AbstractPlugin, IPluginInterface, IOptionsForPlugin, ICommissioningPlugin
    {
        #region PRIVATE DATAS
        /// <summary>
        /// Workbench context key for this plugin; it prefixes every document, menu, control and
        /// status bar name the plugin registers or searches for, so it must be set before
        /// EventSubscription runs.
        /// </summary>
        private string context = "";
        
        /// <summary>
        /// Group bar layout: group 0 is the commissioning tab and the item indexes below are its
        /// entries; GroupBarManagerItem takes item_index - item_index % 10 as the group, so items
        /// of group 0 must stay in the range 1 to 9.
        /// </summary>
        private const int COMMISSIONING = 0;
        private const int COMMISSIONING_HOME = 1;
        private const int COMMISSIONING_SETUPDEVICE = 2;
        private const int COMMISSIONING_ACCESSLEVELS = 3;
        private const int COMMISSIONING_SUMMARY = 5;
        private const int COMMISSIONING_SETUP = 6;
        private const int COMMISSIONING_UPLOAD = 7;
        private const int COMMISSIONING_RELAYS = 8;
        #endregion

        #region PROPERTIES NAMES
        /// <summary>
        /// Property names used as keys in the property grid; PropertyGridManager switches on them,
        /// so each must stay unique and match the name passed to AddCustomProperty.
        /// </summary>
        public const string PROPDEVICE = "DeviceType";
        public const string PROPFIRMWARE = "FirmWare";
        public const string PROPCOMMTYPE = "CommType";
        public const string PROPPORTKEY = "PortKey";
        public const string PROPPORTDEVICE = "PortDevice";
        public const string PROPADDRESS = "Address";
        #endregion

        #region STATUS BAR
        /// <summary>
        /// Suffixes joined to the context to name the status bar items; SetStatusBarText and
        /// SetStatusBarProgress look items up by the same joined name.
        /// </summary>
        public const string STATUSBAR_TEXT = "TEXT";
        public const string STATUSBAR_PROGRESSBAR = "PROGRESSBAR";
        public const string STATUSBAR_EMPTYSPACE = "EMPTYSPACE";
        #endregion

        #region Document NAMES (String Used for translation)
        /// <summary>
        /// Document names; each is joined to the context to form the document container key passed
        /// to DocumentContainer.Add.
        /// </summary>
        public const string DOC_SETUPDEVICE = "Commissioning";
        public const string DOC_ACCESSLEVEL = "AccessLevel";
        public const string DOC_CATEGORIES = "Categories";
        public const string DOC_HOME = "Home";
        public const string DOC_SUMMARY = "Summary";
        public const string DOC_SETUP = "Setup";
        public const string DOC_UPLOAD = "Upload";
        public const string DOC_RELAYS = "Relays";
        #endregion

        #region ATTRIBUTES 
        /// <summary>
        /// Folder and file names resolved against LocalPath in PreInitDoc to build the firmware
        /// manager, the models manager and the Cfg reader.
        /// </summary>
        public const string BASEPATH2CF = "2CF";
        public const string BASEPATHTXT = @"TXT\TXT_32";
        public const string CFGNAME = "IR33.XML";
        public const string CUSTOM = @"TXT\Custom";
        /// <summary>
        /// Value a COM port combo must hold for PropertyGridManager to start the port wizard
        /// instead of storing the value as a port name.
        /// </summary>
        public const int MAX_BANKS = 8;
        public const string WIZARD = "Wizard";
        #endregion

        #region Events Delegate
        public event CommissioningCommon.OnConnectedDelegate OnConnected;
        public event CommissioningCommon.OnDisconnectedDelegate OnDisconnected;
        public event CommissioningCommon.OnErrorConnectingDelegate OnErrorConnecting;
        #endregion

        /// <summary>
        /// reference to the main menu used by Plugin
        /// </summary>
        private IMenuItem_MenuBar menuMain;
        /// <summary>
        /// Toolbar of this plugin; SetMenu uses it without a null check, so it must be found by
        /// EventSubscription before SetMenu(Win) runs.
        /// </summary>
        private IMenuItem_ToolBar toolMain;
        /// <summary>
        /// reference to the popup menu used by Plugin
        /// </summary>
        private IMenuItem_PopupMenu popup;
        /// <summary>
        /// The reference to the controls that Plugin need to show
        /// </summary>
        private IControlItem_ListView listNotify;
        /// <summary>
        /// Group bar, property grid, status bar and image list are found in the control container
        /// during EventSubscription and its Initialize methods; the group bar and property grid
        /// ones return early when already set, so they wire their handlers only once.
        /// </summary>
        private IControlItem_GroupBar groupbar;
        private IControlItem_PropertyGrid propertyGrid;
        private IControlItem_StatusStrip statusbar;
        private IControlItem_ImageList imageList;
                
        /// <summary>
        /// Access level document currently open; ApplicativeCloseAccLev sets and clears its
        /// IsOnClose flag while the save-before-exit question is answered.
        /// </summary>
        private AccessLevelDocument AccLevDocRef;

        /// <summary>
        /// Name of the setup that InitMainSetup keeps as the non-erasable full-list entry in
        /// Config.ConfigStore.Setups; it is refreshed on every call.
        /// </summary>
        public string SETUP_NAME_DEFAULTS;
        /// <summary>
        /// Shared variable model built from the 2CF, 2CD and 2CT; InitVarManager creates or
        /// reinitializes it and most document and file operations read it, so they need it to be
        /// non-null.
        /// </summary>
        private VarManager varManager;
        private ImageStore images;
        
        /// <summary>
        /// Flag exposed through File2CxLocked; nothing here reads it.
        /// </summary>
        private bool file2CxLocked = false;
        
        /// <summary>
        /// Set once in PreInitDoc from the text table.
        /// </summary>
        private string TRUE, FALSE;
        /// <summary>
        /// Reference to the driver
        /// </summary>
        IDriver.IDriver driver;
        /// <summary>
        /// Status bar control that shows the link state; it exists only after InitializeStatusBar,
        /// which is why SetOnLine checks it for null.
        /// </summary>
        private OnLineControl onLineControl;
        private FWManagement fwManager;
        private ModelsManagment modelsManager;
        private CommissioningCommon.Help help;
        /// <summary>
        /// Held in a field after being passed to driver.Msg_Callback so the delegate stays
        /// referenced for as long as the plugin lives.
        /// </summary>
        private IDriver.param_delegateMethod callbackMsg;
        #region Costructor
        /// <summary>
        /// Only fills the identity fields; no workbench object is touched here, since the plugin
        /// manager drives setup later through EventSubscription.
        /// </summary>
        public IR33Plugin() : base()
        {
            Util.LogIt(Util.LogLevel.INFO, "IR33Plugin Created");
            myName = "CommissioningIR33";
            myDescription = "Commissioning Tool IR33";
            myAuthor = "Pribero spa";
            myMinorVersion = 1;
            myMajorVersion = 0;

            // Read after myName is set, so the context takes the plugin's name as the base class
            // reports it.
            context = base.Name;
        }
        #endregion

        #region IPluginInterface Members
        /// <summary>
        /// Once invoked destroys all the components that Plugin has created, thus releasing every allocated
        /// resource.
        /// </summary>
        public void Dispose()
        {
            Util.LogIt(Util.LogLevel.INFO, "IR33Plugin.Disposed");
            // Settings are saved before the base class releases its resources, so the store is
            // persisted while it is still intact.
            SaveCfg();
            base.Dispose();
        }

        public override void Refresh(object oData, string sAction)
        {
        }

        /// <summary>
        /// This plugin opens its documents itself through DocumentContainer.Add, so the host's
        /// request for a new document type yields null.
        /// </summary>
        public override IDocumentView getNewDocument(string sDocType, ObjectStore.xml.IXMLNode oDocumentDefinition)
        {
            Util.LogIt(Util.LogLevel.INFO, "IR33Plugin.GetNewDocument DocType:{0}", sDocType);
            return null;
        }

        public void Initialize()
        {
            base.Initialize();
        }

        public override void EventSubscription()
        {
            // Settings are restored first so that every later step, including PreInitDoc and the
            // property grid, reads the persisted store rather than defaults.
            LoadCfg();
            // The show-context handler is attached even when loading failed, so returning to this
            // context still resets the menu layout.
            myPluginManager.GUIEngine.WorkBench.OnShowContext += new EventShowHideContentDelegate(WorkBench_OnShowContext);
            if (LoadError) return;

            toolMain = (IMenuItem_ToolBar)myPluginManager.GUIEngine.WorkBench.MenuContainer.Search(context + ".ToolBar1");
            menuMain = (IMenuItem_MenuBar)myPluginManager.GUIEngine.WorkBench.MenuContainer.Search("GLOBAL.MainBar");
            popup = (IMenuItem_PopupMenu)myPluginManager.GUIEngine.WorkBench.MenuContainer.Search(context + ".PopupMenuDoc");
            statusbar = (IControlItem_StatusStrip)myPluginManager.GUIEngine.WorkBench.ControlContainer.Search("GLOBAL.StatusStrip1");
            imageList = (IControlItem_ImageList)myPluginManager.GUIEngine.WorkBench.ControlContainer.Search(context + ".ImageListApplication");
            images = new ImageStore(imageList);

            // PreInitDoc returns null when another plugin is picked in the device selector; then
            // this context is hidden and no control is initialized.
            IDocumentView doc = PreInitDoc();
            if (doc == null)
            {
                myPluginManager.GUIEngine.WorkBench.Hide(context);
                return;
            }

            // These need the objects PreInitDoc created: the property grid reads fwManager for its
            // firmware combo, so the order must stay after PreInitDoc.
            InitializeStatusBar();
            InitializeListView();
            InitializeGroupBar();
            InitializePropertyGrid();

            // Updates are locked while the Home document is added and the context shown, and
            // unlocked afterwards, so the workbench redraws once.
            myPluginManager.GUIEngine.WorkBench.LockFromUpdate();
            myPluginManager.GetPlugin(context);
            myPluginManager.GUIEngine.WorkBench.DocumentContainer.Add(context + ".Home", T.Get("%PLUGIN.DOCHOME%", DOC_HOME), context, doc);
            myPluginManager.GUIEngine.WorkBench.Show(context);
            myPluginManager.GUIEngine.WorkBench.UnLockFromUpdate();
            InitMainFormText("IR33");
        }

        private void WorkBench_OnShowContext(object sender, string[] contents, bool Show)
        {
            // Reacts only when this plugin's own context is among those shown; other contexts are
            // ignored.
            foreach (string content in contents)
            {
                if (content == context)
                {
                    if (Show && menuMain != null)
                    {
                        SetMenu(Win.Home);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the document selected in this context, or null when nothing is selected; many
        /// handlers cast the result and do nothing when the cast fails.
        /// </summary>
        private IDocumentView GetCurrentDoc()
        {
            Util.LogIt(Util.LogLevel.VERBOSE, "IR33Plugin.GetCurrentDoc");
            IDocumentView doc = null;
            IDocumentItem item = myPluginManager.GUIEngine.WorkBench.DocumentContainer.Selected(context);
            if (item != null)
            {
                doc = item.Document;
            }
            return doc;
        }

        /// <summary>
        /// Collects every open document whose context matches this plugin, in the container's
        /// order.
        /// </summary>
        private List<IDocumentView> GetCurrentDocs()
        {
            Util.LogIt(Util.LogLevel.VERBOSE, "IR33Plugin.GetCurrentDocs");
            List<IDocumentView> docs = new List<IDocumentView>();
            foreach (IDocumentItem item in myPluginManager.GUIEngine.WorkBench.DocumentContainer.Documents())
            {
                if (item.Context == context && item != null)
                {
                    docs.Add(item.Document);
                }
            }
            return docs;
        }

        /// <summary>
        /// Resets values only when the VarManager can be built; a current document that supports
        /// variable read/write is then asked to reload its view from the reset values.
        /// </summary>
        private void RestoreDefaults()
        {
            Util.LogIt(Util.LogLevel.DEBUG, "IR33Plugin.RestoreDefaults");
            if (InitVarManager())
            {
                varManager.RestoreDefaults();
                IReadWriteVariable iReadVar = GetCurrentDoc() as IReadWriteVariable;
                if (iReadVar != null)
                {
                    iReadVar.UpdateVars();
                }
            }
        }

        /// <summary>
        /// Finds the Home page by its fixed key and forces it to redraw, so file changes made from
        /// the menu show up there.
        /// </summary>
        private void UpdateHome()
        {
            IDocumentItem item = myPluginManager.GUIEngine.WorkBench.DocumentContainer.Search("CommissioningIR33.Home");
            if (item != null)
            {
                HomePageDocument home = item.Document as HomePageDocument;
                if (home != null)
                {
                    home.ForceUpdate();
                }
            }
        }

        private bool AskSaveBeforeClosing()
        {
            DialogResult res = MessageBox.Show(
                T.Get("%PLUGIN.SAVEBEFORECLOSE%", "Do you want to save file before closing?"),
                "",
                MessageBoxButtons.YesNo);
            if (res == DialogResult.Yes)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Creates the object, connects and disconnects, and keeps nothing.
        /// </summary>
        private void UpdateApp()
        {
            Ksa ksa = new Ksa();
            ksa.Connect();
            ksa.Disconnect();
        }

        /// <summary>
        /// Writes the level both to the store and to varManager, so varManager must already exist;
        /// the two values must stay in step.
        /// </summary>
        public void SetAccessLevel(int level)
        {
            Util.LogIt(Util.LogLevel.TRACE, "IR33Plugin.SetAccessLevel level:{0}", level);
            Config.ConfigStore.UserAccessLevel = level;
            varManager.AccessLevel = level;
        }

        public bool CloseAllModules()
        {
            return CloseAllModules("");
        }

        /// <summary>
        /// Works in two passes: first it asks each module except the named one whether it can
        /// close, then it closes and removes only those that agreed. A refusal makes the result
        /// false but does not stop the others from closing, and every Show method opens its new
        /// document only when the result is true, so one refusing module blocks the switch.
        /// </summary>
        public bool CloseAllModules(string ExceptModuleName)
        {
            bool result = true;
            Util.LogIt(Util.LogLevel.VERBOSE, "IR33Plugin.CloseAllModules");
            List<IDocumentItem> toClose = new List<IDocumentItem>();
            foreach (IDocumentItem item in myPluginManager.GUIEngine.WorkBench.DocumentContainer.Documents())
            {
                IModule mod = item.Document as IModule;
                // Documents that are not modules, and the one named in ExceptModuleName, are left
                // open and do not affect the result.
                if (mod != null && item.Name != ExceptModuleName)
                {
                    if (mod.CanClose())
                    {
                        toClose.Add(item);
                    }
                    else
                    {
                        result = false;
                    }
                }
            }
            for (int i = 0; i < toClose.Count; i++)
            {
                (toClose[i].Document as IModule).Close();
                myPluginManager.GUIEngine.WorkBench.DocumentContainer.RemoveEx(context, toClose[i].Name);
            }
            return result;
        }

        public void SetOnLine(bool onLine)
        {
            // The callback from the driver can arrive before the status bar exists, so a missing
            // control is skipped.
            if (onLineControl != null)
            {
                onLineControl.SetOnLine(onLine);
            }
        }

        public void SetCheckSum(File2CFHelper.HighLevel.File2CF f2cf, Config.Store.DataOption dataOption)
        {
            // Positions are cleared first so each call starts from an empty list; for Device data
            // nothing is added, so the driver is left with no checksum positions.
            driver.Reset_Checksum_Position();
            switch (dataOption)
            {
                case Config.Store.DataOption.Model:
                case Config.Store.DataOption.Key:
                    foreach (File2CFHelper.HighLevel.CF.Checksum c in f2cf.E2PROM_informations.Checksums.Values)
                    {
                        // One position is registered per checksum entry of the E2PROM information,
                        // in dictionary order; the length is narrowed to a byte.
                        driver.Set_Checksum_Position(c.ParametersAddress, c.ParametersLength, c.ChecksumAddress, (byte)c.ChecksumLength);
                    }
                    break;
                case Config.Store.DataOption.Device:
                    break;
            }
        }

        public void SetPacketSize(File2CFHelper.HighLevel.File2CF f2cf, Config.Store.DataOption dataOption)
        {
            // Device data takes the size of the "Default" configuration, Model and Key data the
            // size of the "Default" E2PROM configuration; any other option leaves the driver's
            // size unchanged. Both lookups need a "Default" entry.
            switch (dataOption)
            {
                case Config.Store.DataOption.Device:
                    driver.Set_ParametersSetSize(f2cf.Configurations["Default"].Size);
                    break;
                case Config.Store.DataOption.Model:
                case Config.Store.DataOption.Key:
                    driver.Set_ParametersSetSize(f2cf.E2PROM_Configurations["Default"].Size);
                    break;
            }
        }

        public void SetDeviceInfos(File2CFHelper.HighLevel.File2CF f2cf)
        {
            // Every non-empty info value is parsed as an unsigned number and sent with the info
            // kind as its key; empty values are skipped, and a value that isn't numeric makes
            // uint.Parse throw.
            foreach (File2CFHelper.HighLevel.CF.DeviceInformation.Info info in f2cf.DeviceInformation.Infos.Keys)
            {
                if (f2cf.DeviceInformation.Infos[info] != "")
                {
                    driver.Add_DeviceInfo((ushort)info, uint.Parse(f2cf.DeviceInformation.Infos[info]));
                }
            }
        }

        private void exeNewDocument(string sAction, ObjectStore.state.IManagedDocument oDocument, object oData)
        {
        }

        private delegate bool delegateLoad(string filename);
        private delegate bool delegateSaveTxt(string filename);
        /// <summary>
        /// Gate used by every Show method except Home: when the 2CF status is not Valid it warns
        /// and falls back to the Home document, so callers must stop on false.
        /// </summary>
        private bool File2CFIsValid()
        {
            if (Config.ConfigStore.File2CFStatus != Config.Store.file2xxStatus.Valid)
            {
                MessageBox.Show(T.Get("%PLUGIN.FILE2CFINVALIDMSG%", "File 2CF is not valid or not found. Please select a valid 2CF file before using Commissioning Tools."),
                    T.Get("%PLUGIN.FILE2CFINVALID%", "File 2CF not valid or not found"),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                ShowCommissioningHome();
                return false;
            }
            return true;
        }
        /// <summary>
        /// Open a 2CF
        /// </summary>
        public bool Open2CF()
        {
            // Returns whether the store holds a 2CF object after the dialog, so cancelling still
            // returns true when a file was loaded before.
            Util.LogIt(Util.LogLevel.DEBUG, "IR33Plugin.Open2CF");
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.CheckFileExists = true;
            dlg.DefaultExt = ".2cf";
            dlg.Filter = T.Get("%PLUGIN.FILE2CF%", "File 2cf") + " (*.2cf)|*.2cf";
            dlg.InitialDirectory = Config.ConfigStore.File2CFDefaultDir;
            dlg.Multiselect = false;
            dlg.RestoreDirectory = true;
            dlg.Title = T.Get("%PLUGIN.OPEN2CF%","Open 2CF file");
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                string fileName = dlg.FileName;
                Config.ConfigStore.File2CFPath = fileName;

                // Every module except Home is closed because its contents come from the 2CF just
                // replaced.
                CloseAllModules("CommissioningIR33.Home");
                
                // The 2CD path follows the chosen 2CF: same folder and base name with a .2cd
                // extension, e.g. C:\fw\ir33.2cf gives C:\fw\ir33.2cd.
                Config.ConfigStore.File2CDPath = Path.Combine(Path.GetDirectoryName(fileName), Path.GetFileNameWithoutExtension(fileName) + ".2cd");
            }
            if (Config.ConfigStore.File2CF != null)
                return true;
            else
                return false;
        }

        public bool Open2CD()
        {
            // Same pattern as Open2CF: the result reflects whether a 2CD object exists in the
            // store, not whether the dialog was confirmed.
            Util.LogIt(Util.LogLevel.DEBUG, "IR33Plugin.Open2CD");
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.CheckFileExists = true;
            dlg.DefaultExt = ".2cd";
            dlg.Filter = T.Get("%PLUGIN.FILE2CD%", "File 2cd") + " (*.2cd)|*.2cd";
            dlg.InitialDirectory = Config.ConfigStore.File2CFDefaultDir;
            dlg.Multiselect = false;
            dlg.Title = T.Get("%PLUGIN.OPEN2CF%", "Open 2CD file");
            dlg.RestoreDirectory = true;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                string fileName = dlg.FileName;
                // Rebuilding the name with a .2cd extension gives back the chosen path for a .2cd
                // file and ignores any other extension it had.
                Config.ConfigStore.File2CDPath = Path.Combine(Path.GetDirectoryName(fileName), Path.GetFileNameWithoutExtension(fileName) + ".2cd");
                CloseAllModules("CommissioningIR33.Home");
                
            }
            if (Config.ConfigStore.File2CD != null)
                return true;
            else
                return false;
        }
        /// <summary>
        /// Lets the user pick a workspace and hands it to Open2CW(string); cancelling does nothing.
        /// </summary>
        public void Open2CW()
        {
            Util.LogIt(Util.LogLevel.DEBUG, "IR33Plugin.Open2CW");
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.CheckFileExists = true;
            dlg.DefaultExt = ".2cw";
            dlg.Filter = T.Get("%PLUGIN.FILE2CW%", "File 2cw") + " (*.2cw)|*.2cw";            
            dlg.Multiselect = false;
            dlg.Title = T.Get("%PLUGIN.OPEN2CW%", "Open 2CW (Workspace) file");            
            dlg.RestoreDirectory = true;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                Open2CW(dlg.FileName);
            }
        }

        public void Open2CW(string filename)
        {            
            // The path is set before anything else and cleared again on every failure, so a
            // workspace that was not applied never stays recorded as the current one.
            Config.ConfigStore.File2CWPath = filename;
            if (!InitVarManager())
            {
                Config.ConfigStore.File2CWPath = "";
                return;
            }
            // A workspace is applied only when IsValidWorkspace accepts it; then values, customs
            // and access level are taken from it and the firmware-changed flag is cleared because
            // the workspace matches the loaded description.
            if (IsValidWorkspace(Config.ConfigStore.File2CW))
            {
                varManager.ApplyWorkspace(Config.ConfigStore.File2CW);
                GetCustoms(Config.ConfigStore.File2CW);
                varManager.AccessLevel = Config.ConfigStore.UserAccessLevel;
                Config.ConfigStore.UserChangedFW = false;
                // Each open module is told the workspace changed; the default setup is rebuilt
                // before each one updates so it sees the current variables.
                foreach (IDocumentView v in GetCurrentDocs())
                {
                    IModule mod = v as IModule;
                    if (mod != null)
                    {
                        InitMainSetup();
                        mod.UpdateWorkspace();
                    }
                }                
                UpdatePropertyGrid();
            }
            else
            {
                MessageBox.Show(
                    T.Get("%PLUGIN.FILE2CWINVALIDMSG%", "File 2CW is not valid. Not all settings can be loaded"),
                    T.Get("%PLUGIN.FILE2CWINVALID%", "File 2CW not valid"),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                Config.ConfigStore.File2CWPath = "";
            }
        }

        /// <summary>
        /// Get model from customs
        /// </summary>
        /// <param name="file2cw">structure of customs list</param>
        public void GetCustoms(File2CD file2cw)
        {
            // A workspace with no customs leaves the model and access settings unchanged.
            Dictionary<string, Custom> customList = file2cw.Customs;
            if (customList.Count == 0)
                return;
            
            // When any custom exists, the three keys written by SaveCustoms must all be present,
            // since the indexer throws for a missing key. The model name then drives the family,
            // class and model indexes, each looked up using the ones before it, and the txt file.
            Config.ConfigStore.UserAccessLevel = Int32.Parse(customList["IR33.AccessLevel"].Value);
            Config.ConfigStore.Autologon = Convert.ToBoolean(customList["IR33.Autologon"].Value);
            Config.ConfigStore.ModelName = customList["IR33.ModelName"].Value;
            Config.ConfigStore.FamilyIndex = modelsManager.GetFamilyIndex(Config.ConfigStore.ModelName);
            Config.ConfigStore.ClassIndex = modelsManager.GetClassIndex(Config.ConfigStore.ModelName, Config.ConfigStore.FamilyIndex);
            Config.ConfigStore.ModelIndex = modelsManager.GetModelIndex(Config.ConfigStore.ModelName, Config.ConfigStore.FamilyIndex, Config.ConfigStore.ClassIndex);
            Config.ConfigStore.ModelTxtFile = modelsManager.GetTxtFile(Config.ConfigStore.ModelName);
        }

        /// <summary>
        /// Save device configuration to file
        /// </summary>
        /// <param name="saveAs">if true show dialog to choose where save</param>
        public void Save2CW(bool saveAs)
        {
            // Saving is refused while no model is selected or the firmware was changed by the
            // user, because the workspace would not match any model.
            Util.LogIt(Util.LogLevel.DEBUG, "IR33Plugin.Save2CW SaveAs:{0}", saveAs);
            
            if (Config.ConfigStore.ModelName == "" || Config.ConfigStore.UserChangedFW)
            {
                MessageBox.Show(
                    T.Get("%PLUGIN.SELECTMODELBEFORESAVE%", "No model has been selected or release firmware was changed. Please select a model before to save project"),
                    T.Get("%PLUGIN.SELECTMODELBEFORESAVETITLE%", "Select model before save"),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
            else
            {
                string filename = "";

                // The dialog is shown for Save As and whenever no workspace path is recorded yet;
                // cancelling it returns without saving.
                if ((saveAs) || (Config.ConfigStore.File2CWPath == null) || (Config.ConfigStore.File2CWPath == ""))
                {
                    SaveFileDialog dlg = new SaveFileDialog();
                    dlg.DefaultExt = ".2cw";
                    dlg.Filter = T.Get("%PLUGIN.FILE2CW%", "File 2cw") + " (*.2cw)|*.2cw";
                    dlg.Title = T.Get("%PLUGIN.SAVE2CW%", "Save 2CW (Workspace) file");
                    dlg.RestoreDirectory = true;
                    if (dlg.ShowDialog() == DialogResult.OK)
                    {
                        filename = dlg.FileName;
                        Config.ConfigStore.File2CWPath = filename;
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    filename = Config.ConfigStore.File2CWPath;
                }

                // The workspace content starts from the loaded 2CD, is filled with the current
                // values and gets the plugin customs added before it is written.
                File2CD file2cw = varManager.FillWorkspace(Config.ConfigStore.File2CD);
                SaveCustoms(file2cw);

                file2cw.Save(filename);
                // A new file is taken as the workspace once it exists (the path takes valid files only).
                Config.ConfigStore.File2CWPath = filename;
            }
        }

        /// <summary>
        /// A null workspace is invalid; one without customs is valid; otherwise every custom must
        /// belong to the IR33 app, and the first foreign one makes it invalid.
        /// </summary>
        private bool IsValidWorkspace(File2CD file2cw)
        {
            bool isvalid = false;
            if (file2cw != null)
            {
                if (file2cw.Customs.Count == 0)
                {
                    isvalid = true;
                }
                else
                {
                    isvalid = true;
                    foreach (Custom current in file2cw.Customs.Values)
                    {
                        if (current.App != "IR33")
                        {
                            isvalid = false;
                            break;
                        }
                    }
                }
            }
            return isvalid;
        }

        /// <summary>
        /// Writes the three settings GetCustoms reads back, under keys of the form
        /// IR33.AccessLevel, IR33.ModelName and IR33.Autologon.
        /// </summary>
        private void SaveCustoms(File2CD file2cw)
        {
            SetCustom(file2cw, "IR33", DOC_ACCESSLEVEL, Config.ConfigStore.UserAccessLevel.ToString());
            SetCustom(file2cw, "IR33", "ModelName", Config.ConfigStore.ModelName);
            SetCustom(file2cw, "IR33", "Autologon", Config.ConfigStore.Autologon.ToString());
        }

        /// <summary>
        /// Builds the key as app + "." + name, or just name when app is empty; an existing key only
        /// has its value replaced, so calling twice never adds a duplicate.
        /// </summary>
        private void SetCustom(File2CD file2cw, string app, string name, string value)
        {
            string key;

            if (app != "")
            {
                key = app + "." + name;
            }
            else
            {
                key = name;
            }
                        
            if (!file2cw.Customs.ContainsKey(key))
            {
                Custom c = new Custom();
                c.App = app;
                c.Name = name;
                c.Value = value;
                file2cw.Customs.Add(key, c);
            }
            else { file2cw.Customs[key].Value = value; }
        }

        /// <summary>
        /// Serializes the object with SOAP into a file created or overwritten at filename; any
        /// error is shown to the user and reported as false, and the stream is closed on every
        /// path.
        /// </summary>
        private bool SaveObject(string filename, object obj)
        {
            Util.LogIt(Util.LogLevel.VERBOSE, "IR33Plugin.SaveObject Filename:{0}", filename);

            Stream stream = null;
            try
            {
                stream = File.Open(filename, FileMode.Create);
                SoapFormatter soapFormatter = new SoapFormatter();
                soapFormatter.Serialize(stream, obj);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return false;
            }
            finally
            {
                if (stream != null) stream.Close();
            }
            return true;
        }
        
        /// <summary>
        /// Counterpart of SaveObject: on success obj is replaced by the deserialized object; on
        /// error obj keeps its earlier value, the message is shown and false is returned.
        /// </summary>
        private bool LoadObject(string filename, ref object obj)
        {
            Util.LogIt(Util.LogLevel.VERBOSE, "IR33Plugin.LoadObject Filename:{0}", filename);

            Stream stream = null;
            try
            {
                stream = File.Open(filename, FileMode.Open);
                SoapFormatter soapFormatter = new SoapFormatter();

                obj = soapFormatter.Deserialize(stream);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return false;
            }
            finally
            {
                if (stream != null) stream.Close();
            }
            return true;
        }
        
        /// <summary>
        /// Settings live in ApplicationData, in a vendor folder with one subfolder per plugin
        /// context and a cfg.xml file; missing folders are created on the way.
        /// </summary>
        private bool SaveCfg()
        {
            Util.LogIt(Util.LogLevel.TRACE, "IR33Plugin.SaveCfg");
            
            //Check if dir of user config settings exists, otherwise create it
            string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "PRIBERO");
            if (!Directory.Exists(path)) { Directory.CreateDirectory(path); }
            path = Path.Combine(path, context);
            if (!Directory.Exists(path)) { Directory.CreateDirectory(path); }
            path = Path.Combine(path, "cfg.xml");
            
            //Done last save completed correctly
            Config.ConfigStore.Valid = true;
                        
            return SaveObject(path, Config.ConfigStore);
        }

        /// <summary>
        /// Reads the settings file from the same path SaveCfg writes; a missing file leaves the
        /// store untouched and returns false.
        /// </summary>
        private bool LoadCfg()
        {
            Util.LogIt(Util.LogLevel.TRACE, "IR33Plugin.LoadCfg");
            bool success = false;
            string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "PRIBERO");            
            path = Path.Combine(path, context);
            path = Path.Combine(path, "cfg.xml");

            //check if file exists
            if (File.Exists(path))
            {
                try
                {
                    object obj = new object();
                    success = LoadObject(path, ref obj);
                    // The cast runs even when LoadObject failed, in which case obj is still the
                    // plain object created above; the cast exception is caught below and reported.
                    Config.ConfigStore = (Config.Store)obj;
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.Message);
                    Util.LogIt(Util.LogLevel.ERROR, "IR33Plugin.LoadCfg ({0})", e.Message);
                }
            }
            return success;
        }

        /// <summary>
        /// Permits to open a custom model from file
        /// </summary>
        private bool OpenCustomModel()
        {
            // Returns true when the dialog or the zip password prompt is cancelled, so the caller
            // shows no error for a cancel.
            Util.LogIt(Util.LogLevel.DEBUG, "IR33Plugin.OpenCustomModel");
            bool success = true;
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.CheckFileExists = true;
            dlg.DefaultExt = ".zip";
            dlg.Filter = T.Get("%PLUGIN.MODELZIPFILE%", "IR33 Model zip file") + " (*.zip)|*.zip|" + T.Get("%PLUGIN.MODELFILE%", "IR33 Model File") + " (*.txt)|*.txt";
            dlg.InitialDirectory = Application.StartupPath;
            dlg.Multiselect = false;
            dlg.Title = T.Get("%PLUGIN.OPENMODEL%", "Open IR33 Model file");
                                                
            if (dlg.ShowDialog() == DialogResult.OK)
            {                
                string filename = dlg.FileName;
                string ext = Path.GetExtension(filename).ToLower();
                if (ext == ".zip")
                {
                    string pwd = "";
                    // A random name under the temp folder holds the unpacked archive; an existing
                    // folder of that name is removed, and if removal did not succeed a time stamp
                    // is appended to make the name unique.
                    string tempPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
                    if (Directory.Exists(tempPath))
                    {
                        Directory.Delete(tempPath, true);
                    }
                    if (Directory.Exists(tempPath))
                    {
                        tempPath += DateTime.Now.ToString("yyyyMMddhhmmss");
                    }
                    Directory.CreateDirectory(tempPath);

                    ZipLibraryWrapper zLib = new ZipLibraryWrapper();
                    bool complete = false;
                    // Unpacking is retried until it succeeds: each failure asks for a password and
                    // tries again with it, and cancelling the prompt deletes the temp folder and
                    // returns.
                    while (!complete)
                    {
                        try
                        {
                            zLib.UnZip(filename, tempPath, pwd);
                            complete = true;
                        }
                        catch
                        {
                            SimpleTextEditor sEdit = new SimpleTextEditor();
                            sEdit.Password = true;
                            sEdit.Question = T.Get("%PLUGIN.PASSWORD%","Password");
                            sEdit.Value = "";
                            sEdit.Location = CommissioningCommon.Util.GetSafeWinLocation(sEdit, Control.MousePosition);
                            if (sEdit.ShowDialog() == DialogResult.OK)
                            {
                                pwd = sEdit.Value;
                            }
                            else
                            {
                                Directory.Delete(tempPath, true);
                                return true;
                            }
                        }
                    }

                    // Every txt model in the archive is imported first, then every 2CF firmware
                    // description; the first import that fails returns false at once.
                    string[] files = Directory.GetFiles(tempPath, "*.txt");
                    

                    foreach (string f in files)
                    {
                        success = modelsManager.ImportCustomModel(f);
                        if (!success)
                        {
                            return false;
                        }
                    }

                    string[] files2 = Directory.GetFiles(tempPath, "*.2cf");


                    
                    foreach (string f in files2)
                    {
                        success = fwManager.Import2CF(f);
                        if (!success)
                        {
                            return false;
                        }
                    }

                    Directory.Delete(tempPath, true);
                }
                else
                {
                     // A plain txt file is imported directly, with no temp folder.
                     success = modelsManager.ImportCustomModel(filename);
                }
            }
            return success;
        }
        /// <summary>
        /// Save as a txt file the current configuration
        /// </summary>
        public bool SaveTxt()
        {
            // Interactive wrapper: asks for the target, refreshes the current document when it is
            // a Panel so pending edits are drawn, calls SaveTxt(string) and reports the outcome in
            // a message box.
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.DefaultExt = ".txt";
            dlg.Filter = T.Get("%PLUGIN.MODELFILE%", "Model File txt") + " (*.txt)|*.txt";
            dlg.Title = T.Get("%PLUGIN.SAVEMODEL%", "Save Model file txt");

            bool success = false;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                string filename = dlg.FileName;
                
                Panel pnlAccLev = GetCurrentDoc() as Panel;
                if (pnlAccLev != null)
                {
                    pnlAccLev.Refresh();
                }
                
                success = SaveTxt(filename);

                if (success)
                {
                    MessageBox.Show(
                        T.Get("%PLUGIN.MSG_SAVETXTOK%", "File saved correctly"),
                        T.Get("%PLUGIN.SAVETXTOK%", "Save txt Ok"),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Information
                        );
                }
                else 
                {
                    MessageBox.Show(
                        T.Get("%PLUGIN.MSG_SAVETXTFAILED%", "Unable to save file correctly"),
                        T.Get("%PLUGIN.SAVETXTFAILED%", "Save txt Failed"),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error
                        );
                }
            }
            return success;
        }
        /// <summary>
        /// Loads a 2CF from the given path into a new object, showing the wait cursor while it
        /// loads and restoring the previous one after.
        /// </summary>
        File2CFHelper.HighLevel.File2CF Get2CFQuick(string path2cf)
        {
            File2CFHelper.HighLevel.File2CF myParamFile = new File2CFHelper.HighLevel.File2CF();

            Cursor prevCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            myParamFile.Load(path2cf);
            Cursor.Current = prevCursor;
            return myParamFile;
        }
        /// <summary>
        /// Save as a txt file the current configuration
        /// </summary>
        /// <param name="filename">filename</param>
        public bool SaveTxt(string filename)
        {
            // The progress window is shown before the using block and disposed by it on every
            // return, including the early ones on driver errors.
            Progress p = new Progress();
            p.AutoProgress = false;
            p.EnableESC = false;
            p.Title = T.Get("%PLUGIN.SAVING%", "Saving") + " ...";
            p.Show();

            using (p)
            {
                // The driver is prepared for model data before any value is written: packet size,
                // checksum positions and device infos from the 2CF, then the source type.
                SetPacketSize(Config.ConfigStore.File2CF, Config.Store.DataOption.Model); //For a TXT file selects PacketSize of a model
                SetCheckSum(Config.ConfigStore.File2CF, Config.Store.DataOption.Model);   //For a TXT file selects CheckSum of a model
                SetDeviceInfos(Config.ConfigStore.File2CF); //For a TXT file selects DevInfo of a model

                UInt16 result;

                result = driver.SetSourceType(IDriver_Definition.SOURCEISMODEL); //For a TXT file selects a model
                if (result != IDriver_Definition.OK) return false;

                // Banks are written in the dictionary's value order; each is selected by its bank
                // number and named before its variables are written, and the title shows, e.g.,
                // "(2/3)" for the second of three banks.
                int banks = Config.ConfigStore.Banks.Count;
                int j = 0;

                foreach (Bank b in Config.ConfigStore.Banks.Values)
                {
                    p.Title = String.Format(T.Get("%PLUGIN.SAVING%", "Saving") + " ({0}/{1}) ...", j + 1, banks);

                    result = driver.Set_Current_ConfigSet((byte)b.BankNR); //Sets the address of the current set for a TXT
                    if (result != IDriver_Definition.OK) return false;

                    result = driver.Set_ConfigSet_Name((byte)b.BankNR, b.Name); //Sets the name of the current set for a TXT file
                    if (result != IDriver_Definition.OK) return false;

                    int count = 0;
                    int varCount = this.VarManager.GetVarCount();
                    // Only variables the bank holds are written, and only the parts with a txt
                    // address of zero or more: a negative AddressTXT skips the value and a
                    // negative VisibilityAddressTXT skips the visibility.
                    foreach (VariableData v in varManager.GetVariables().Values)
                    {
                        VarArray.Variable var = b.GetVardata(v.Name);
                        if (var != null)
                        {

                            if (v.AddressTXT >= 0)
                            {
                                result = driver.Set_Variable(v.AddressTXT, (byte)v.Length, (byte)v.BitPosition, v.Signed, (UInt32)var.WValue);
                                if (result != IDriver_Definition.OK) return false;
                            }
                            if (v.VisibilityAddressTXT >= 0)
                            {
                                result = driver.Set_Visibility(v.VisibilityAddressTXT, (byte)v.VisibilityLength, (byte)v.VisibilityBitPosition, (UInt16)var.WVisibility);
                                if (result != IDriver_Definition.OK) return false;
                            }
                        }
                        // Integer percentage of variables done before this one: with 200
                        // variables, count 50 gives 25; the bar never reaches 100 inside the loop.
                        p.ProgressValue = ((count * 100) / varCount);
                        p.Refresh();
                        count++;
                    }
                    j++;
                    
                }
                // Only after every bank is written does the driver write the file; the result is
                // true only for the driver's OK code.
                result = driver.SaveFile(filename);
                return result == IDriver_Definition.OK;
            }
        }

        /// <summary>
        /// Open a txt file searching for a firmware
        /// </summary>
        public bool OpenTxt()
        {
            // Interactive wrapper around OpenTxt(string), with the same Panel refresh and result
            // messages as SaveTxt().
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.CheckFileExists = true;
            dlg.DefaultExt = ".txt";
            dlg.Filter = T.Get("%PLUGIN.MODELFILE%", "Model Template txt file") + " (*.txt)|*.txt";
            dlg.InitialDirectory = Application.StartupPath;
            dlg.Multiselect = false;
            dlg.Title = T.Get("%PLUGIN.OPENMODEL%", "Open Model template txt file");

            bool result = false;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                string filename = dlg.FileName;

                Panel pnlAccLev = GetCurrentDoc() as Panel;
                if (pnlAccLev != null)
                {
                    pnlAccLev.Refresh();
                }

                result = OpenTxt(filename);

                if (result)
                {
                    MessageBox.Show(
                        T.Get("%PLUGIN.MSG_LOADTXTOK%", "File load correctly"),
                        T.Get("%PLUGIN.LOADTXTOK%", "Load txt Ok"),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Information
                        );
                }
                else
                {
                    MessageBox.Show(
                        T.Get("%PLUGIN.MSG_LOADTXTFAILED%", "Unable to load file correctly"),
                        T.Get("%PLUGIN.LOADTXTFAILED%", "Load txt Failed"),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error
                        );
                }
            }
            return result;
        }

        /// <summary>
        /// Open a txt file searching for a firmware
        /// </summary>
        /// <param name="filename">filename</param>
        public bool OpenTxt(string filename)
        {
            // Auto progress runs while the file's firmware and hardware are detected; it is
            // switched to manual progress once banks are read.
            Progress p = new Progress();
            p.AutoProgress = true;
            p.EnableESC = false;
            p.Title = T.Get("%PLUGIN.LOADING%", "Loading") + " ...";
            p.Show();

            using (p)
            {
                ushort result;
                result = driver.SetFilename(filename); //Sets the name of a txt file 
                if (result != IDriver_Definition.OK) return false;

                result = driver.SetSourceType(IDriver_Definition.SOURCEISMODEL); //Sets the source for parameters (model)
                if (result != IDriver_Definition.OK) return false;

                string fw = "";

                result = driver.Get_Firmware_Version(ref fw); //Detects the firmware version of a txt file
                if (result != IDriver_Definition.OK) return false;

                string hw="";
                result = driver.Get_Hardware_Type(ref hw); //Detects the hardware type of a txt file
                if (result != IDriver_Definition.OK) return false;
                // The firmware and hardware read from the txt select a 2CF through the firmware
                // manager; an empty result means no known description supports the file and the
                // load stops with the unsupported-firmware message.
                String file2cf = fwManager.Get2CF(fw, hw);
                
                if (file2cf!="")
                {
                    // Paths are compared ignoring case; when the file needs a different 2CF, the
                    // user must confirm, and the model txt is cleared and the firmware marked as
                    // changed, which later blocks Save2CW until a model is chosen.
                    if (Config.ConfigStore.File2CFPath.ToLower() != file2cf.ToLower())
                    {
                        //If firmware and hardware revisions in 2CF are different of that in a txt file inquire of user
                        DialogResult res = MessageBox.Show(
                            T.Get("%PLUGIN.FIRMWAREDIFFERENT%", "Firmware version or hardware type of txt file are different from actual selected model. If you continue a new configuration that support that firmware and hardware type will be loaded"),
                            T.Get("%PLUGIN.CONTINUE%", "Continue?"),
                            MessageBoxButtons.YesNo,
                            MessageBoxIcon.Question
                        );
                        if (res == DialogResult.No)
                        {
                            return false;
                        }
                        Config.ConfigStore.ModelTxtFile = "";
                        Config.ConfigStore.UserChangedFW = true;
                    }

                    Config.ConfigStore.File2CFPath = file2cf;
                    // The 2CD path is derived from the 2CF by lowercasing the file name and
                    // replacing .2cf with .2cd, e.g. IR33_21.2CF gives ir33_21.2cd in the same
                    // folder.
                    Config.ConfigStore.File2CDPath = Path.Combine(Path.GetDirectoryName(file2cf), Path.GetFileName(file2cf).ToLower().Replace(".2cf", ".2cd"));
                
                    // The access level is captured before the VarManager is rebuilt from the new
                    // description and restored after, so reloading does not reset it.
                    int accLev = varManager.AccessLevel;
                    InitVarManager(true, false);
                    // reload the current workspace against the model's description, as the Home page does
                    if (Config.ConfigStore.File2CWPath != "")
                        varManager.ApplyWorkspace(Config.ConfigStore.File2CW);
                    SetAccessLevel(accLev);
                        
                    //Fill VarManager with values and min and max values of a model that support detected FW and HW of a txt file
                    SetCheckSum(Config.ConfigStore.File2CF, Config.Store.DataOption.Model); //Sets a CheckSum Position of a model
                    SetPacketSize(Config.ConfigStore.File2CF, Config.Store.DataOption.Model); //Sets a PacketSize of a model
                    SetDeviceInfos(Config.ConfigStore.File2CF);
                    if (driver.OpenFile(filename) == IDriver_Definition.OK)
                    {
                        // The bank count variable is read from set 0 of the file when the
                        // description defines it; without it the bank list is left as it is.
                        VariableData nrBanksVar = varManager.GetVarData(Config.ConfigStore.NrBankVarName);

                        if (nrBanksVar != null)
                        {
                            result = driver.Set_Current_ConfigSet(0); //Sets the txt file for bank
                            if (result != IDriver_Definition.OK) return false;
                            int cfgAddressTxt = Config.ConfigStore.GetAddress(nrBanksVar, Config.Store.DataOption.Model);
                            UInt32 val;
                            result = driver.Get_Variable(cfgAddressTxt, (byte)nrBanksVar.Length, (byte)nrBanksVar.BitPosition, nrBanksVar.Signed, out val); //Reads parameters of current bank
                            if (result != IDriver_Definition.OK) return false;
                            int nrBanksTxt = GenericValue.ToInt(val, nrBanksVar);

                            Config.ConfigStore.BanksNR = Config.ConfigStore.Banks.Count;

                            // The stored value is one less than the bank count: a value of 2 grows
                            // or shrinks the list to 3 banks. Growing stops early with a message
                            // when AddBank returns -1 because the maximum was reached.
                            while (Config.ConfigStore.Banks.Count < nrBanksTxt + 1)
                            {
                                int bankAdded = Bank.AddBank(varManager);
                                if (bankAdded == -1)
                                {
                                    MessageBox.Show(
                                        T.Get("%PLUGIN.FILECONTAINSTOOMUCHBANKS%", "File contains more banks than max number of banks allowed. Exceeding banks will be skipped.")
                                    );
                                    break;
                                }
                                
                            }

                            while (Config.ConfigStore.Banks.Count > nrBanksTxt + 1)
                            {
                                Bank.RemoveBank(Config.ConfigStore.Banks.Count - 1);
                            }                        
                        }

                        p.AutoProgress = false;
                        for (int i = 0; i < Config.ConfigStore.BanksNR; i++)
                        {
                            Bank b = Config.ConfigStore.Banks[i];

                            result = driver.Set_Current_ConfigSet((byte)i);
                            if (result != IDriver_Definition.OK) return false;
                            String val3 = "";

                            val3 = "Set" + i.ToString();

                            
                            if (result != IDriver_Definition.OK) return false;
                            
                            //Set the name of a set
                            b.Name = val3;
                            
                            p.Title = String.Format(T.Get("%PLUGIN.LOADING%", "Loading") + " ({0}/{1}) ...", i + 1, Config.ConfigStore.BanksNR);

                            int j = 0;
                            int varCount = varManager.GetVarCount();
                            foreach (VariableData v in varManager.GetVariables().Values)
                            {
                                // A variable with no txt address keeps its default value and a
                                // variable with no visibility address gets visibility 0; both then
                                // go into the bank.
                                int val1 = (int)v.Default;
                                if (v.AddressTXT >= 0)
                                {
                                    //Reads parameters of a current bank
                                    UInt32 val;
                                    result = driver.Get_Variable(v.AddressTXT, (byte)v.Length, (byte)v.BitPosition, v.Signed, out val);
                                    if (result != IDriver_Definition.OK) return false;
                                    val1 = GenericValue.ToInt(val, v);
                                }

                                UInt16 val2 = 0;
                                if (v.VisibilityAddressTXT >= 0)
                                {
                                    //Reads visibility of a current variable in a set bank
                                    result = driver.Get_Visibility(v.VisibilityAddressTXT, (byte)v.VisibilityLength, (byte)v.VisibilityBitPosition, out val2);
                                    if (result != IDriver_Definition.OK) return false;
                                }

                                VarArray.Variable varToAdd = new VarArray.Variable(v.Name, val1, (VariableData.VisibilityOption)val2);

                                // AddVariable returns false for a variable the bank already holds;
                                // then both its read and write copies are replaced with the value
                                // just read.
                                if (!b.AddVariable(varToAdd))
                                {
                                    b.UpdateRVar(v.Name, varToAdd);
                                    b.UpdateWVar(v.Name, varToAdd);
                                }

                                p.ProgressValue = ((j * 100) / varCount);
                                p.Refresh();
                                j++;
                            }
                        }

                        bool ok = false;

                        // The load counts as good only if the driver verifies the file checksum;
                        // only then are the current module and the property grid refreshed.
                        if (driver.ReadAndVerifyChecksum() == IDriver_Definition.OK)
                        {
                            ok = true;
                            IModule doc = GetCurrentDoc() as IModule;
                            if (doc != null)
                            {
                                doc.UpdateView();
                            }
                            UpdatePropertyGrid();
                        }
                        return ok;
                    }
                    else return false;
                }
                else
                {
                    MessageBox.Show(
                        T.Get("%SETUP.UNSUPPORTEDFWVER%", "Unsupported firmware version"),
                        T.Get("%SETUP.UNSUPPORTEDFW%", "Unsupported Firmware"),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error
                    );
                    return false;
                }
            }
        }

        /// <summary>
        /// Export to .csv file
        /// </summary>
        private void ExportCSV()
        {
            // Export needs a selected model; the default name is the model plus a time stamp, e.g.
            // IR33A-2024.01.31-14.05.00.csv.
            string currModel = Config.ConfigStore.ModelName;
            if (currModel != "")
            {
                string defaultFilename = currModel + DateTime.Now.ToString("-yyyy.MM.dd-HH.mm.ss") + ".csv"; 
                string filename = Util.ChooseFile(
                        true,                           //Save
                        T.Get("%FILEMANAGEMENT.EXPORTCSV_WINTITLE%", "Export CSV"),
                        "csv",                                        //File type .csv
                        false,                                      //Multiselect false by default, file will be .csv
                        defaultFilename);
                if (filename != "")
                {
                    // The culture's list separator is used so the file opens in columns with local
                    // spreadsheet settings.
                    string csvSep = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator;
                    Dictionary<int, Bank> BankList = Config.ConfigStore.Banks;
                    int sets = BankList.Count;

                    //Header
                    string[] strHeader = new string[1 + sets*2];
                    
                    strHeader[0] = T.Get("%FILEMANAGEMENT.EXPORTCSV_COLNAME%","Name");
                    for (int i = 0; i < sets; i++)
                    {
                        strHeader[1 + (i * 2)] = T.Get("%FILEMANAGEMENT.EXPORTCSV_COLSETX%", "Set {0}",(i+1).ToString());
                        strHeader[2 + (i * 2)] = T.Get("%FILEMANAGEMENT.EXPORTCSV_COLVISIBILITY%","Visibility");
                    }

                    //Creates a list of strings in csv format
                    List<string> csvFile = new List<string>();
                    csvFile.Add(string.Join(csvSep, strHeader));

                    foreach (string sVarName in varManager.GetVariables().Keys)
                    {
                        VariableData v = varManager.GetVarData(sVarName);
                        List<string> csvRow = new List<string>();

                        for (int i = 0; i < (1 + sets * 2); i++)
                        {
                            string strValue = "";
                            int visAddressTXT = Config.ConfigStore.GetVisibilityAddress(v);

                            switch (i)
                            {
                                case 0:
                                    //Name
                                    if (v.Father != "")
                                    {
                                        strValue = v.Father + "." + sVarName;
                                    }
                                    else
                                    {
                                        strValue = sVarName;
                                    }
                                    break;
                                default:
                                    // Columns after the first alternate value, visibility: for i =
                                    // 3, (i - 1) % 2 is 0, so it is a value column of bank (3 - 1)
                                    // / 2 = 1; i = 4 is that bank's visibility column.
                                    if ((i - 1) % 2 == 0)
                                    {
                                        //Values
                                        if ((int)v.Type == (int)VariableData.VarType.Relay)
                                        {
                                            // Relay variables are written in the relay's short
                                            // text form; read-only variables get an empty value
                                            // cell.
                                            CommissioningEvdEvo.Common.Relay rly = new CommissioningEvdEvo.Common.Relay(Config.ConfigStore.Banks[((i - 1) / 2)].GetVardata(v.Name).WValue, 5);
                                            strValue = rly.GetShortText();
                                        }
                                        else if (v.RW != VariableData.ReadWriteMode.ReadOnly)
                                        {
                                            strValue = varManager.VarToShow(sVarName, false, Config.ConfigStore.Banks[((i - 1) / 2)].GetVardata(v.Name).WValue);
                                        }
                                        else
                                            strValue = "";
                                    }
                                    else
                                    {
                                        //Visibility
                                        if (((v.Father != "") || (visAddressTXT >= 0)) && ((int)v.Type != (int)VariableData.VarType.Relay))
                                        {
                                            switch (Config.ConfigStore.Banks[((i - 1) / 2)].GetVardata(v.Name).WVisibility)
                                            {
                                                case VariableData.VisibilityOption.Hidden:
                                                    strValue = "H";
                                                    break;
                                                case VariableData.VisibilityOption.ReadOnly:
                                                    strValue = "F";
                                                    break;
                                                case VariableData.VisibilityOption.ReadWrite:
                                                    strValue = "P";
                                                    break;
                                            }
                                        }
                                        else
                                        {
                                            strValue = "";
                                        }
                                    }
                                    break;
                            }
                            csvRow.Add(strValue);
                        }

                        csvFile.Add(string.Join(csvSep, csvRow.ToArray()));
                    }
                    
                    // Rows are kept in memory and written only after the whole table is built; the
                    // file is created or overwritten.
                    using (StreamWriter outputFile = File.CreateText(filename))
                    {
                        foreach (string x in csvFile)
                        {
                            outputFile.WriteLine(x);
                        }
                    }
                    MessageBox.Show(
                           T.Get("%FILEMANAGEMENT.EXPORTCSV_SUCCESS_WINTEXT%", "Model exported successfully to CSV file"),
                           T.Get("%FILEMANAGEMENT.EXPORTCSV_SUCCESS_WINTITLE%", "Completed"),
                           MessageBoxButtons.OK,
                           MessageBoxIcon.Information);
                }
            }
            else
            {
                MessageBox.Show(
                    T.Get("%FILEMANAGEMENT.EXPORTCSV_NOMODEL_WINTEXT%","Please select a model before trying to export it"),
                    T.Get("%FILEMANAGEMENT.EXPORTCSV_NOMODEL_WINTITLE%","No Model selected"),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
            }
        }
        private void InitializeStatusBar()
        {
            Util.LogIt(Util.LogLevel.TRACE, "IR33Plugin.InitializeStatusBar");
            // Registers a progress bar, a text item and a spacer under context-qualified names,
            // then the link-state control, which starts off line with a 500 ms flash interval.
            statusbar.AddProgressBar(context + "." + STATUSBAR_PROGRESSBAR, 200, 0, 0, 100, 10, string.Empty);
            statusbar.AddText(context + "." + STATUSBAR_TEXT, "");
            statusbar.AddResizableSpace(context + "." + STATUSBAR_EMPTYSPACE);
            onLineControl = new OnLineControl();
            onLineControl.Name = context + ".onLineControl";
            
            onLineControl.OnLineText = T.Get("%CONNECTION.ONLINE%");
            onLineControl.OffLineText = T.Get("%CONNECTION.OFFLINE%");

            onLineControl.FlashInterval = 500;
            onLineControl.SetOnLine(false);
            statusbar.AddControl(onLineControl);
            // Shows on line at once if a connection already exists; Connection returns null here,
            // so the control stays off line until the driver callback reports a link.
            if (Connection != null)
            {
                if (Connection.IsConnected())
                {
                    SetOnLine(true);
                }
            }
        }

        private void InitializeListView()
        {
            Util.LogIt(Util.LogLevel.TRACE, "IR33Plugin.InitializeListView");
            // Runs from PreInitDoc and again from EventSubscription; the null check makes the
            // second call a no-op once the list is found.
            if (listNotify == null)
            {
                listNotify = (IControlItem_ListView)myPluginManager.GUIEngine.WorkBench.ControlContainer.Search(context + ".ListView");
                if (listNotify != null)
                {
                    listNotify.GridLines = true;
                    listNotify.Scrollable = true;
                    listNotify.FullRowSelect = true;
                    listNotify.View = GUIEngine.WorkBench.ControlContainer.View.Details;
                    listNotify.AutoArrange = true;
                    listNotify.HeaderStyle = GUIEngine.WorkBench.ControlContainer.ColumnHeaderStyle.None;
                    listNotify.Columns.Add("Notify", 800, GUIEngine.WorkBench.ControlContainer.HorizontalAlignment.Center);
                }
            }
        }

        /// <summary>
        /// Drag is turned off and the first group selected; tab changes and item clicks are routed
        /// to the group bar managers.
        /// </summary>
        private void InitializeGroupBar()
        {
            Util.LogIt(Util.LogLevel.TRACE, "IR33Plugin.InitializeGroupBar");
            if (groupbar != null) return;

            //Group bar
            groupbar = (IControlItem_GroupBar)myPluginManager.GUIEngine.WorkBench.ControlContainer.Search(context + ".GroupBar1");
            groupbar.DragEnabled = false;
            groupbar.TabDragEnabled = false;
            groupbar.OneItemPerRow = true;
            groupbar.SelectGroup(0);

            groupbar.GroupBarTab_SelectionChanged += new EventTabSelectionChanged(GroupBar_TabClick);
            groupbar.GroupBarItem_Click += new EventItemClick(groupbar_GroupBarItem_Click);
        }

        private void InitializePropertyGrid()
        {
            Util.LogIt(Util.LogLevel.TRACE, "IR33Plugin.InitializePropertyGrid");
            if (propertyGrid != null) return;

            // The grid holds the model name as read-only, the firmware as a combo of known
            // versions in the form "fw (hw)", the address and the two COM ports; item changes go
            // to PropertyGridManager.
            propertyGrid = (IControlItem_PropertyGrid)myPluginManager.GUIEngine.WorkBench.ControlContainer.Search(context + ".PropertyConnection");

            propertyGrid.PropertySort = GUIEngine.WorkBench.ControlContainer.PropertySort.CategorizedAlphabetical;
            propertyGrid.ToolBarVisible = false;
            propertyGrid.UseCompatibleTextRendering = true;

            propertyGrid.AddCustomProperty("\t\t" + T.Get("%PROPERTYDEVICE.DEVICE%", "Device"),
                PROPDEVICE,
                T.Get("%PROPERTYDEVICE.MODEL%", "Model"),
                Config.ConfigStore.ModelName,
                "",
                true,
                true);
            propertyGrid.AddCustomProperty("\t\t" + T.Get("%PROPERTYDEVICE.DEVICE%", "Device"),
                PROPFIRMWARE,
                T.Get("%PROPERTYDEVICE.FIRMWARE%", "Firmware"),
                new CustomComboProperty(fwManager.LatestFW + " (" + fwManager.LatestHW + ")", fwManager.GetFWList()),
                "",
                false,
                true);
            
            propertyGrid.AddCustomProperty(T.Get("%PROPERTYCOMM.COMMUNICATION%","Communication") ?? "",
                PROPADDRESS,
                T.Get("%PROPERTYCOMM.ADDRESS%","Address"),
                Config.ConfigStore.CommunicationAddress,
                "",
                false,
                true);

            propertyGrid.AddCustomProperty(T.Get("%PROPERTYCOMM.COMMUNICATION%", "Communication") ?? "",
                PROPPORTDEVICE,
                T.Get("%PROPERTYCOMM.PORTRS485%", "Port Rs485"),
                new CustomComboProperty(
                    Config.ConfigStore.CommunicationPortDevice
                    , Config.ConfigStore.GetCOMPorts()),
                "",
                false,
                true);
            propertyGrid.AddCustomProperty(T.Get("%PROPERTYCOMM.COMMUNICATION%", "Communication") ?? "",
                PROPPORTKEY,
                T.Get("%PROPERTYCOMM.PORTKEY%", "Port Key"),
                new CustomComboProperty(
                    Config.ConfigStore.CommunicationPortKey
                    , Config.ConfigStore.GetCOMPorts()),
                "",
                false,
                true);
            propertyGrid.PropertyGridItem_Changed += new EventPropertyGridChangedDelegate(propertyConnection_PropertyGridItem_Changed);
        }
        #endregion
        
        #region Common Sequences #
        /// <summary>
        /// Each Show method follows the same order: check the 2CF, close all modules, make sure the
        /// VarManager exists, rebuild the default setup, then add the new document; any failed step
        /// leaves no document added.
        /// </summary>
        private void ShowCommissioningSetupDevice()
        {
            Util.LogIt(Util.LogLevel.TRACE, "IR33Plugin.ShowCommissioningSetupDevice");
            if (!File2CFIsValid()) return;

            if (CloseAllModules())
            {
                if (!InitVarManager()) return;
                InitMainSetup();
                CommissioningDocument doc = new CommissioningDocument(this);
                myPluginManager.GUIEngine.WorkBench.DocumentContainer.Add(context + "." + DOC_SETUPDEVICE, T.Get("%PLUGIN.DOCSETUP%", DOC_SETUP), context, doc);
            }
        }

        private void ShowCommissioningAccessLevels()
        {
            Util.LogIt(Util.LogLevel.TRACE, "IR33Plugin.CommissioningAccessLevels");
            if (!File2CFIsValid()) return;
            if (CloseAllModules())
            {
                if (!InitVarManager()) return;
                InitMainSetup();

                // The access level document gets the reduced variable filter, a top bar and a
                // close hook, and is kept in AccLevDocRef so the hook can set its IsOnClose flag.
                IDocumentView doc = new AccessLevelDocument((IPluginInterface)this);
                AccessLevelDocument doc1= doc as AccessLevelDocument;
                
                doc1.DocName = DOC_ACCESSLEVEL;
                doc1.DetailsIsVisible = false;
                doc1.VarFilter = new VarFilterControlReduced();
                doc1.BarDock = DockStyle.Top;
                doc1.ApplicativeCloseImplementation = new AccessLevelDocument.ApplicativeCloseImplementationDelegate(ApplicativeCloseAccLev);
                AccLevDocRef = doc1;
                myPluginManager.GUIEngine.WorkBench.DocumentContainer.Add(context + "." + DOC_ACCESSLEVEL, T.Get("%PLUGIN.DOCACCESSLEVEL%", "Access Levels"), context, doc);
                
            }
        }

        /// <summary>
        /// Close hook of the access level document: returns true to let it close. Yes saves the
        /// workspace when a model is selected; No closes without saving; Cancel, any other answer
        /// or a blocked save keep it open and clear IsOnClose.
        /// </summary>
        bool ApplicativeCloseAccLev(bool onClose)
        {
            AccLevDocRef.IsOnClose = true;
            DialogResult res = MessageBox.Show(
                        T.Get("%FILEMANAGEMENT.SAVEBEFOREEXIT%", "Save project before exit?"),
                        T.Get("%FILEMANAGEMENT.SAVEPROJECT%","Save project"),
                        MessageBoxButtons.YesNoCancel,
                        MessageBoxIcon.Question);
            switch (res)
            {
                case DialogResult.Yes:
                    if (Config.ConfigStore.ModelName == "" || Config.ConfigStore.UserChangedFW)
                    {
                        MessageBox.Show(
                            T.Get("%PLUGIN.SELECTMODELBEFORESAVE%", "No model has been selected or release firmware was changed. Please select a model before to save project"),
                            T.Get("%PLUGIN.SELECTMODELBEFORESAVETITLE%", "Select model before save"),
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                        AccLevDocRef.IsOnClose = false;
                        return false;
                    }
                    else
                    {
                        Save2CW(false);
                        return true;
                    }
                case DialogResult.No:
                    return true;
                case DialogResult.Cancel:
                    AccLevDocRef.IsOnClose = false;
                    return false;
                default:
                    AccLevDocRef.IsOnClose = false;
                    return false;
            }
        }

        private void ShowCommissioningSummary()
        {
            Util.LogIt(Util.LogLevel.TRACE, "IR33Plugin.ShowCommissioningSummary");
            if (!File2CFIsValid()) return;
            if (CloseAllModules())
            {
                if (!InitVarManager()) return;
                InitMainSetup();
                SummaryDocument doc = new SummaryDocument(this);
                myPluginManager.GUIEngine.WorkBench.DocumentContainer.Add(context + "." + DOC_SUMMARY,
                    T.Get("%PLUGIN.DOCSUMMARY%", DOC_SUMMARY),
                    context, doc);
            }
        }

        private void ShowCommissioningSetup()
        {
            Util.LogIt(Util.LogLevel.TRACE, "IR33Plugin.ShowCommissioningSetup");
            if (!File2CFIsValid()) return;
            if (CloseAllModules())
            {
                if (!InitVarManager()) return;
                InitMainSetup();
                SetupDocument doc = new SetupDocument(this);
                myPluginManager.GUIEngine.WorkBench.DocumentContainer.Add(context + "." + DOC_SETUP,
                    T.Get("%PLUGIN.DOCSETUPS%", "Setups"),
                    context, doc);
            }
        }

        private void ShowCommissioningUpload()
        {
            Util.LogIt(Util.LogLevel.TRACE, "IR33Plugin.ShowCommissioningUpload");
            if (!File2CFIsValid()) return;
            if (CloseAllModules())
            {
                if (!InitVarManager()) return;
                InitMainSetup();
                UploadDocument doc = new UploadDocument(this);
                myPluginManager.GUIEngine.WorkBench.DocumentContainer.Add(context + "." + DOC_UPLOAD, T.Get("%PLUGIN.DOCUPLOAD%", DOC_UPLOAD), context, doc);
            }
        }

        private void ShowCommissioningRelays()
        {
            Util.LogIt(Util.LogLevel.TRACE, "IR33Plugin.ShowCommissioningRelays");
            if (!File2CFIsValid()) return;
            if (CloseAllModules())
            {
                if (!InitVarManager()) return;
                InitMainSetup();
                myPluginManager.GUIEngine.WorkBench.DocumentContainer.Add(context + "." + DOC_RELAYS, T.Get("%PLUGIN.DOCRELAYS%", DOC_RELAYS), context, new RelaysDocument(this));
            }
        }

        /// <summary>
        /// Home skips the 2CF check, since File2CFIsValid itself falls back to Home when the 2CF is
        /// invalid.
        /// </summary>
        private void ShowCommissioningHome()
        {
            Util.LogIt(Util.LogLevel.TRACE, "IR33Plugin.ShowHome");
            if (CloseAllModules())
            {
                InitMainSetup();
                HomePageDocument doc = new HomePageDocument(this);
                myPluginManager.GUIEngine.WorkBench.DocumentContainer.Add(context + ".Home", T.Get("%PLUGIN.DOCHOME%", DOC_HOME), context, doc);
                SetMenu(Win.Home);
            }
        }
        
        private void Set2CFDir()
        {
            //Open folder selector
            Util.LogIt(Util.LogLevel.DEBUG, "IR33Plugin.Set2CFDir");
            // The dialog starts at the saved folder only when it still exists; an empty selection
            // leaves the setting unchanged.
            FolderBrowserDialog dlg = new FolderBrowserDialog();
            dlg.Description = T.Get("%PLUGIN.SELECTDEFAULT2CFDIR%", "Select default 2CF file directory");
            dlg.RootFolder = Environment.SpecialFolder.MyComputer;
            if (Directory.Exists(Config.ConfigStore.File2CFDefaultDir))
            {
                dlg.SelectedPath = Config.ConfigStore.File2CFDefaultDir;
            }
            dlg.ShowNewFolderButton = true;
            dlg.ShowDialog();
            string path = dlg.SelectedPath;
            if (path != "") { Config.ConfigStore.File2CFDefaultDir = path; }
        }

        /// <summary>
        /// Changes log filename
        /// </summary>
        private void ChangeLogFilename()
        {
            Util.LogIt(Util.LogLevel.DEBUG, "IR33Plugin.ChangeLogFilename");
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.CheckFileExists = false;
            dlg.DefaultExt = ".txt";
            dlg.Filter = T.Get("%PLUGIN.LOGFILE%", "Log File") + " (*.txt)|*.txt";
            dlg.Multiselect = false;
            dlg.Title = T.Get("%PLUGIN.LOGFILENAME%","Log filename");
            dlg.FileName = Config.ConfigStore.LogFilename;

            // An empty name falls back to Log.txt in the same per-context settings folder SaveCfg
            // uses, creating folders as needed.
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                string path = dlg.FileName;
                if (path == "")
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "PRIBERO");
                    if (!Directory.Exists(path)) Directory.CreateDirectory(path);
                    path = Path.Combine(path, context);
                    if (!Directory.Exists(path)) Directory.CreateDirectory(path);
                    path = Path.Combine(path, "Log.txt");
                    Config.ConfigStore.LogFilename = path;
                }

                Config.ConfigStore.LogFilename = path;
                // Without reload or force, InitVarManager only resets the filters of an existing
                // VarManager; it builds one only when none exists.
                InitVarManager();
            }
        }
        #endregion

        #region Public Members #
        public void Notification(string text, string id)
        {
            Util.LogIt(Util.LogLevel.VERBOSE, "IR33Plugin.Notification text:{0} id:{1}", text, id);
            // Keeps one line per id: entries with the same tag, and any with empty text, are
            // removed before the new line is added.
            foreach (IControlItem_ListViewItem li in listNotify.Items)
            {
                if (li.Tag.ToString() == id || li.Text == "")
                {
                    listNotify.Items.Remove(li);
                }
            }
            IControlItem_ListViewItem item = (myPluginManager.GUIEngine.WorkBench.ControlContainer.GetListViewItemFactory()).NewItem();
            item.Text = text;
            item.Tag = id;
            listNotify.Items.Add(item);
        }

        public void NotificationClear()
        {
            Util.LogIt(Util.LogLevel.VERBOSE, "OLPlugin.NotificationClear");
            listNotify.Items.Clear();
        }
        #endregion

        #region Private Event Implementations #


        private void MenuManager(string action_id)
        {

            // Actions are ignored while the current module reports it is working, so a running
            // operation is not interrupted by another.
            IModule mod = GetCurrentDoc() as IModule;

            if (mod != null)
            {
                if (mod.IsWorking())
                {
                    return;
                }
            }

            myPluginManager.GUIEngine.NewBox();

            switch (action_id)
            {
                case "CommissioningIR33.ID_MAIN_OPEN_2CF":
                case "CommissioningIR33.ID_TB_OPEN_2CF":
                    // Opening a 2CF forces the file dialog and a full rebuild of the VarManager,
                    // then refreshes the Home page with the new description.
                    InitVarManager(true, true);
                    UpdateHome();
                    break;
                case "CommissioningIR33.ID_MAIN_SAVE":
                case "CommissioningIR33.ID_TB_SAVE":
                    Save2CW(false);
                    break;
                case "CommissioningIR33.ID_MAIN_SAVEAS":
                case "CommissioningIR33.ID_TB_SAVEAS":
                    Save2CW(true);
                    break;
                case "CommissioningIR33.ID_MAIN_OPEN_WS":
                case "CommissioningIR33.ID_TB_OPEN":
                    Open2CW();
                    UpdateHome();
                    break;
                
                case "CommissioningIR33.ID_MAIN_EXPORTCSV":
                    //Export to CSV
                    ExportCSV();
                    break;

                case "CommissioningIR33.ID_MAIN_SET_2CF_DIR":
                    Set2CFDir();
                    break;

                case "CommissioningIR33.ID_MAIN_LOGIN":
                    break;

                    //EDIT
                case "CommissioningIR33.ID_MAIN_UNDO":
                case "CommissioningIR33.ID_TB_UNDO":
                    break;
                case "CommissioningIR33.ID_MAIN_REDO":
                case "CommissioningIR33.ID_TB_REDO":
                    break;
                case "CommissioningIR33.ID_MAIN_COPY":
                case "CommissioningIR33.ID_TB_COPY":
                    break;
                case "CommissioningIR33.ID_MAIN_CUT":
                case "CommissioningIR33.ID_TB_CUT":
                    break;
                case "CommissioningIR33.ID_MAIN_PASTE":
                case "CommissioningIR33.ID_TB_PASTE":
                    break;

                case "CommissioningIR33.ID_RESTORE_DEFAULTS":
                    RestoreDefaults();
                    break;

                case "CommissioningIR33.ID_MAIN_DELETE":
                    break;
                case "CommissioningIR33.ID_MAIN_SELECTALL":
                case "CommissioningIR33.ID_TB_SELECTALL":
                    break;
                case "CommissioningIR33.ID_MAIN_EXIT":
                case "CommissioningIR33.ID_TB_EXIT":
                    RequestForAppClose();
                    break;

                // After opening the commissioning document the group bar is moved to group 0 so it
                // matches the document shown.
                case "CommissioningIR33.ID_MOD_COMMISSIONING":
                    ShowCommissioningSetupDevice();
                    groupbar.SelectGroup(0);
                    break;
                case "CommissioningIR33.ID_MOD_HOME":
                    ShowCommissioningHome();
                    break;

                case "CommissioningIR33.ID_VAR_READ":
                    IReadWriteVariable iReadVar = GetCurrentDoc() as IReadWriteVariable;
                    if (iReadVar != null)
                    {
                        iReadVar.ReadVars();
                    }
                    break;
                case "CommissioningIR33.ID_VAR_WRITE":
                    IReadWriteVariable iWriteVar = GetCurrentDoc() as IReadWriteVariable;
                    if (iWriteVar != null)
                    {
                        iWriteVar.WriteVars();
                    }
                    break;
                case "CommissioningIR33.ID_TB_HELP":
                    IModule iModHelp = GetCurrentDoc() as IModule;
                    if (iModHelp != null)
                    {
                        iModHelp.EnableHelp(help);
                    }
                    break;
                case "CommissioningIR33.ID_CHANGE_LOG_FILENAME":
                    ChangeLogFilename();
                    break;
                case "CommissioningIR33.ID_MAIN_GUIDAINLINEA":
                    HelpContainingForm gil = new HelpContainingForm();
                    // Help opens the default page from a Help folder under the startup path, in a
                    // subfolder named after the host language.
                    gil.UrlString = string.Format(@"{0}\Help\" + myPluginManager.Language + @"\{1}", Application.StartupPath, help.DefaultPage);
                    gil.Show();
                    break;
                case "CommissioningIR33.ID_MAIN_ABOUT":
                    string fileVer = ObjectStore.configuration.OTEnvironment.Get("versionlabelex");
                    AboutForm aboutForm = new AboutForm(fileVer);
                    aboutForm.Show();
                    break;
                case "CommissioningIR33.ID_MAIN_OPEN_CUSTOM_MODEL":
                    // A failed import shows a retry message; a successful one, cancellation
                    // included, refreshes the Home page model lists when Home is current and the
                    // property grid.
                    if (!OpenCustomModel())
                    {
                        MessageBox.Show(
                            T.Get("%PLUGIN.ERRORSOCCURED%", "Some errors occured during process. Prease retry."),
                            T.Get("%PLUGIN.ERRORS%", "Errors"),
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Warning);
                    }
                    else
                    {
                        IDocumentView doc = GetCurrentDoc();
                        if (doc is HomePageDocument)
                        {
                            ((HomePageDocument)doc).UpdateModelLists();
                        }
                        UpdatePropertyGrid();
                    }
                    break;
                case "CommissioningIR33.ID_MAIN_UPDATES":
                    UpdateApp();
                    break;
                case "CommissioningIR33.ID_MAIN_LOADTXT":
                case "CommissioningIR33.ID_TB_LOADTXT":
                    OpenTxt();
                    break;
                case "CommissioningIR33.ID_MAIN_SAVETXT":
                case "CommissioningIR33.ID_TB_SAVETXT":
                    // The commissioning document's bank edits are committed before the txt is
                    // written, so the file holds the latest values.
                    CommissioningDocument currentDoc = GetCurrentDoc() as CommissioningDocument;
                    if (currentDoc != null)
                    {
                        currentDoc.UpdateBank();
                    }

                    SaveTxt();
                    break;
                    

            }
        }

        #endregion

        #region Support ICommissioningPlugin Implementation #
        /// <summary>
        /// Maps the document type to a menu layout: access levels, Home and commissioning documents
        /// have their own, every other module gets Default.
        /// </summary>
        public void SetMenu(IModule doc)
        {
            if (doc is AccessLevelDocument)
            {
                SetMenu(Win.AccessLevels);
            }
            else if (doc is HomePageDocument)
            {
                SetMenu(Win.Home);
            }
            else if (doc is CommissioningDocument)
            {
                SetMenu(Win.Setup);
            }
            else
            {
                SetMenu(Win.Default);
            }
        }

        public enum Win { Home, Setup, AccessLevels, Default };

        /// <summary>
        /// Only Setup enables txt load and save and variable read and write; Home, AccessLevels and
        /// Default set the same layout with these disabled. The menu bar may be missing, but the
        /// toolbar is used unchecked.
        /// </summary>
        public void SetMenu(Win win)
        {
            if (menuMain == null) return;
            switch (win)
            {
                case IR33Plugin.Win.Home:
                    menuMain.ItemVisible("CommissioningIR33.ID_MAIN_OPEN_2CF", true);
                    menuMain.ItemVisible("CommissioningIR33.ID_MAIN_OPEN_WS", true);
                    menuMain.ItemVisible("CommissioningIR33.ID_MAIN_SAVE", true);
                    menuMain.ItemVisible("CommissioningIR33.ID_MAIN_SAVEAS", true);
                                        
                    menuMain.ItemVisible("CommissioningIR33.ID_MAIN_LOADTXT", true);
                    menuMain.ItemVisible("CommissioningIR33.ID_MAIN_SAVETXT", true);
                    
                    menuMain.ItemVisible("CommissioningIR33.ID_MAIN_SET_2CF_DIR", true);
                    menuMain.ItemVisible("CommissioningIR33.ID_MAIN_LOGIN", false);
                    menuMain.ItemVisible("CommissioningIR33.ID_CHANGE_LOG_FILENAME", true);
                    
                    menuMain.ItemEnable("CommissioningIR33.ID_MAIN_LOADTXT", false);
                    menuMain.ItemEnable("CommissioningIR33.ID_MAIN_SAVETXT", false);

                    toolMain.ItemEnable("CommissioningIR33.ID_CON_CONNECT", true);
                    toolMain.ItemEnable("CommissioningIR33.ID_CON_DISCONNECT", true);
                    toolMain.ItemEnable("CommissioningIR33.ID_CON_DIAL", false);
                    toolMain.ItemEnable("CommissioningIR33.ID_CON_HANGUP", false);
                    toolMain.ItemEnable("CommissioningIR33.ID_VAR_READ", false);
                    toolMain.ItemEnable("CommissioningIR33.ID_VAR_WRITE", false);

                    toolMain.ItemVisible("CommissioningIR33.ID_TB_OPEN_2CF", true);
                    
                    toolMain.ItemVisible("CommissioningIR33.ID_TB_LOADTXT", true);
                    toolMain.ItemVisible("CommissioningIR33.ID_TB_SAVETXT", true);
                    
                    toolMain.ItemEnable("CommissioningIR33.ID_TB_LOADTXT", false);
                    toolMain.ItemEnable("CommissioningIR33.ID_TB_SAVETXT", false);
                    break;
                case IR33Plugin.Win.Setup:
                    menuMain.ItemVisible("CommissioningIR33.ID_MAIN_OPEN_2CF", true);
                    menuMain.ItemVisible("CommissioningIR33.ID_MAIN_OPEN_WS", true);
                    menuMain.ItemVisible("CommissioningIR33.ID_MAIN_SAVE", true);
                    menuMain.ItemVisible("CommissioningIR33.ID_MAIN_SAVEAS", true);
                    
                    menuMain.ItemVisible("CommissioningIR33.ID_MAIN_LOADTXT", true);
                    menuMain.ItemVisible("CommissioningIR33.ID_MAIN_SAVETXT", true);
                    
                    menuMain.ItemVisible("CommissioningIR33.ID_MAIN_SET_2CF_DIR", true);
                    menuMain.ItemVisible("CommissioningIR33.ID_MAIN_LOGIN", false);
                    menuMain.ItemVisible("CommissioningIR33.ID_CHANGE_LOG_FILENAME", true);

                    menuMain.ItemEnable("CommissioningIR33.ID_MAIN_LOADTXT", true);
                    menuMain.ItemEnable("CommissioningIR33.ID_MAIN_SAVETXT", true);

                    toolMain.ItemEnable("CommissioningIR33.ID_CON_CONNECT", true);
                    toolMain.ItemEnable("CommissioningIR33.ID_CON_DISCONNECT", true);
                    toolMain.ItemEnable("CommissioningIR33.ID_CON_DIAL", false);
                    toolMain.ItemEnable("CommissioningIR33.ID_CON_HANGUP", false);
                    toolMain.ItemEnable("CommissioningIR33.ID_VAR_READ", true);
                    toolMain.ItemEnable("CommissioningIR33.ID_VAR_WRITE", true);

                    toolMain.ItemVisible("CommissioningIR33.ID_TB_OPEN_2CF", true);
                    
                    toolMain.ItemVisible("CommissioningIR33.ID_TB_LOADTXT", true);
                    toolMain.ItemVisible("CommissioningIR33.ID_TB_SAVETXT", true);
                    
                    toolMain.ItemEnable("CommissioningIR33.ID_TB_LOADTXT", true);
                    toolMain.ItemEnable("CommissioningIR33.ID_TB_SAVETXT", true);
                    break;
                case IR33Plugin.Win.AccessLevels:
                    menuMain.ItemVisible("CommissioningIR33.ID_MAIN_OPEN_2CF", true);
                    menuMain.ItemVisible("CommissioningIR33.ID_MAIN_OPEN_WS", true);
                    menuMain.ItemVisible("CommissioningIR33.ID_MAIN_SAVE", true);
                    menuMain.ItemVisible("CommissioningIR33.ID_MAIN_SAVEAS", true);
                    
                    menuMain.ItemVisible("CommissioningIR33.ID_MAIN_LOADTXT", true);
                    menuMain.ItemVisible("CommissioningIR33.ID_MAIN_SAVETXT", true);
                    
                    menuMain.ItemVisible("CommissioningIR33.ID_MAIN_SET_2CF_DIR", true);
                    menuMain.ItemVisible("CommissioningIR33.ID_MAIN_LOGIN", false);
                    menuMain.ItemVisible("CommissioningIR33.ID_CHANGE_LOG_FILENAME", true);
                    
                    menuMain.ItemEnable("CommissioningIR33.ID_MAIN_LOADTXT", false);
                    menuMain.ItemEnable("CommissioningIR33.ID_MAIN_SAVETXT", false);

                    toolMain.ItemEnable("CommissioningIR33.ID_CON_CONNECT", true);
                    toolMain.ItemEnable("CommissioningIR33.ID_CON_DISCONNECT", true);
                    toolMain.ItemEnable("CommissioningIR33.ID_CON_DIAL", false);
                    toolMain.ItemEnable("CommissioningIR33.ID_CON_HANGUP", false);
                    toolMain.ItemEnable("CommissioningIR33.ID_VAR_READ", false);
                    toolMain.ItemEnable("CommissioningIR33.ID_VAR_WRITE", false);

                    toolMain.ItemVisible("CommissioningIR33.ID_TB_OPEN_2CF", true);
                    
                    toolMain.ItemVisible("CommissioningIR33.ID_TB_LOADTXT", true);
                    toolMain.ItemVisible("CommissioningIR33.ID_TB_SAVETXT", true);
                    
                    toolMain.ItemEnable("CommissioningIR33.ID_TB_LOADTXT", false);
                    toolMain.ItemEnable("CommissioningIR33.ID_TB_SAVETXT", false);
                    break;
                case IR33Plugin.Win.Default:
                    menuMain.ItemVisible("CommissioningIR33.ID_MAIN_OPEN_2CF", true);
                    menuMain.ItemVisible("CommissioningIR33.ID_MAIN_OPEN_WS", true);
                    menuMain.ItemVisible("CommissioningIR33.ID_MAIN_SAVE", true);
                    menuMain.ItemVisible("CommissioningIR33.ID_MAIN_SAVEAS", true);
                    
                    menuMain.ItemVisible("CommissioningIR33.ID_MAIN_LOADTXT", true);
                    menuMain.ItemVisible("CommissioningIR33.ID_MAIN_SAVETXT", true);
                    
                    menuMain.ItemVisible("CommissioningIR33.ID_MAIN_SET_2CF_DIR", true);
                    menuMain.ItemVisible("CommissioningIR33.ID_MAIN_LOGIN", false);
                    menuMain.ItemVisible("CommissioningIR33.ID_CHANGE_LOG_FILENAME", true);
                    
                    menuMain.ItemEnable("CommissioningIR33.ID_MAIN_LOADTXT", false);
                    menuMain.ItemEnable("CommissioningIR33.ID_MAIN_SAVETXT", false);

                    toolMain.ItemEnable("CommissioningIR33.ID_CON_CONNECT", true);
                    toolMain.ItemEnable("CommissioningIR33.ID_CON_DISCONNECT", true);
                    toolMain.ItemEnable("CommissioningIR33.ID_CON_DIAL", false);
                    toolMain.ItemEnable("CommissioningIR33.ID_CON_HANGUP", false);
                    toolMain.ItemEnable("CommissioningIR33.ID_VAR_READ", false);
                    toolMain.ItemEnable("CommissioningIR33.ID_VAR_WRITE", false);

                    toolMain.ItemVisible("CommissioningIR33.ID_TB_OPEN_2CF", true);
                    
                    toolMain.ItemVisible("CommissioningIR33.ID_TB_LOADTXT", true);
                    toolMain.ItemVisible("CommissioningIR33.ID_TB_SAVETXT", true);
                    
                    toolMain.ItemEnable("CommissioningIR33.ID_TB_LOADTXT", false);
                    toolMain.ItemEnable("CommissioningIR33.ID_TB_SAVETXT", false);
                    break;
            }
        }
        #endregion

        #region Private Event Handler for GUI
        private void Menu_Click(object sender, IEventArgs e, IEventElementParams otherParams)
        {
            Util.LogIt(Util.LogLevel.TRACE, "IR33Plugin.Menu_Click actionid:{0}", (string)otherParams["ITEM"]);

            // The ITEM parameter holds the action id string that MenuManager switches on.
            string actionid = (string)otherParams["ITEM"];
            MenuManager(actionid);
        }

        private void PopupMenu_DocClick(object sender, IEventArgs e, IEventElementParams otherParams)
        {
            MessageBox.Show("Doc Click");

        }

        private void groupbar_GroupBarItem_Click(object sender, IEventArgs e, IEventElementParams otherParams)
        {
            Util.LogIt(Util.LogLevel.TRACE, "IR33Plugin.groupbar_GroupBarItem_Click itemIndex:{0}", (string)otherParams["TAGOBJECT"]);
            int itemIndex = 0;
            // The TAGOBJECT parameter must parse as an integer item index; a non-numeric tag makes
            // int.Parse throw.
            itemIndex = int.Parse(otherParams["TAGOBJECT"].ToString());
            GroupBarManagerItem(itemIndex);
        }

        private void GroupBar_TabClick(object sender, IEventArgs e, IEventElementParams otherElements)
        {
            Util.LogIt(Util.LogLevel.TRACE, "IR33Plugin.GroupBar_TabClick Index:{0}", (string)otherElements["TAGOBJECT"]);
            int itemIndex = 0;
            itemIndex = int.Parse(otherElements["TAGOBJECT"].ToString());
            GroupBarManagerBar(itemIndex);
        }

        private void propertyConnection_PropertyGridItem_Changed(IControlItem_PropertyGrid sender, IPropertyValueChangedEventArgs e, IEventElementParams otherElements)
        {
            Util.LogIt(Util.LogLevel.TRACE, "IR33Plugin.propertyConnection_PropertyGridItem_Changed propertyName:{0}", e.ChangedItem.PropertyDescriptor.Name);
            string propertyName = e.ChangedItem.PropertyDescriptor.Name;
            PropertyGridManager(e, propertyName);
        }

        private void GroupBarManagerItem(int item_index)
        {
            int group = 0;

            // Multiples of ten are group headers, not items: index 0 or 10 returns at once. For
            // index 7 the group is 7 - 7 % 10 = 0 and item 7 opens Upload; index 13 gives group
            // 10, which has no case and does nothing.
            if (item_index % 10 == 0) return;

            group = item_index - item_index % 10;

            IDocumentItem item_doc = myPluginManager.GUIEngine.WorkBench.DocumentContainer.Selected(context);

            if (item_doc != null)
            {
                IDocumentView view = item_doc.Document;
            }

            // Disabled items do nothing; container updates are locked around the switch so the
            // close-and-open sequence redraws once.
            if (groupbar.IsItemEnable(group, item_index))
            {
                myPluginManager.GUIEngine.WorkBench.DocumentContainer.LockFromUpdate();
                switch (group)
                {
                    case COMMISSIONING:
                        switch (item_index)
                        {
                            case COMMISSIONING_SETUPDEVICE:
                                ShowCommissioningSetupDevice();
                                break;
                            case COMMISSIONING_ACCESSLEVELS:
                                ShowCommissioningAccessLevels();
                                break;
                            case COMMISSIONING_HOME:
                                ShowCommissioningHome();
                                break;
                            case COMMISSIONING_SUMMARY:
                                ShowCommissioningSummary();
                                break;
                            case COMMISSIONING_SETUP:
                                ShowCommissioningSetup();
                                break;
                            case COMMISSIONING_UPLOAD:
                                ShowCommissioningUpload();
                                break;
                            case COMMISSIONING_RELAYS:
                                ShowCommissioningRelays();
                                break;
                            default:
                                break;
                        }
                        break;
                }
                myPluginManager.GUIEngine.WorkBench.DocumentContainer.UnLockFromUpdate();
            }

        }

        private void GroupBarManagerBar(int categoryIndex)
        {
            int catIndex = categoryIndex;
            switch (catIndex)
            {
                // Selecting the commissioning tab needs an existing VarManager; without it a
                // message is shown instead of opening the setup document.
                case (COMMISSIONING):
                    if (varManager == null)
                    {
                        MessageBox.Show(T.Get("%PLUGIN.NOVALID2CFSELECTED%", "No valid 2CF file has been selected."));
                        break;
                    }
                    groupbar.SelectItem(categoryIndex, COMMISSIONING_SETUPDEVICE);
                    ShowCommissioningSetupDevice();
                    break;
                default:
                    break;
            }
        }

        public void SetFunctionalities()
        {
            // No variables limits the group bar to Home and Upload; a pending read-all adds the
            // setup device item; this check order lets NoVars win when both flags are set.
            Functionalities func = Functionalities.All;

            if (Config.ConfigStore.NoVars)
            {
                func = Functionalities.OnlyHomeAndUpload;
            }
            else if (Config.ConfigStore.NeedReadAll)
            {
                func = Functionalities.OnlyHomeSetupAndUpload;
            }
            else
            {
                func = Functionalities.All;
            }

            switch (func)
            {
                case Functionalities.All:
                    groupbar.ItemEnable(0, COMMISSIONING_HOME, true);
                    groupbar.ItemEnable(0, COMMISSIONING_SETUPDEVICE, true);
                    groupbar.ItemEnable(0, COMMISSIONING_RELAYS, true);
                    groupbar.ItemEnable(0, COMMISSIONING_SUMMARY, true);
                    groupbar.ItemEnable(0, COMMISSIONING_UPLOAD, true);
                    groupbar.ItemEnable(0, COMMISSIONING_SETUP, true);
                    groupbar.ItemEnable(0, COMMISSIONING_ACCESSLEVELS, true);
                    break;
                case Functionalities.None:
                    groupbar.ItemEnable(0, COMMISSIONING_HOME, false);
                    groupbar.ItemEnable(0, COMMISSIONING_SETUPDEVICE, false);
                    groupbar.ItemEnable(0, COMMISSIONING_RELAYS, false);
                    groupbar.ItemEnable(0, COMMISSIONING_SUMMARY, false);
                    groupbar.ItemEnable(0, COMMISSIONING_UPLOAD, false);
                    groupbar.ItemEnable(0, COMMISSIONING_SETUP, false);
                    groupbar.ItemEnable(0, COMMISSIONING_ACCESSLEVELS, false);
                    break;
                case Functionalities.OnlyHomeSetupAndUpload:
                    groupbar.ItemEnable(0, COMMISSIONING_HOME, true);
                    groupbar.ItemEnable(0, COMMISSIONING_SETUPDEVICE, true);
                    groupbar.ItemEnable(0, COMMISSIONING_RELAYS, false);
                    groupbar.ItemEnable(0, COMMISSIONING_SUMMARY, false);
                    groupbar.ItemEnable(0, COMMISSIONING_UPLOAD, true);
                    groupbar.ItemEnable(0, COMMISSIONING_SETUP, false);
                    groupbar.ItemEnable(0, COMMISSIONING_ACCESSLEVELS, false);
                    break;
                case Functionalities.OnlyHomeAndUpload:
                    groupbar.ItemEnable(0, COMMISSIONING_HOME, true);
                    groupbar.ItemEnable(0, COMMISSIONING_SETUPDEVICE, false);
                    groupbar.ItemEnable(0, COMMISSIONING_RELAYS, false);
                    groupbar.ItemEnable(0, COMMISSIONING_SUMMARY, false);
                    groupbar.ItemEnable(0, COMMISSIONING_UPLOAD, true);
                    groupbar.ItemEnable(0, COMMISSIONING_SETUP, false);
                    groupbar.ItemEnable(0, COMMISSIONING_ACCESSLEVELS, false);
                    break;
                default:
                    break;
            }
        }

        private enum Functionalities { All, None, OnlyHomeSetupAndUpload, OnlyHomeAndUpload };

        private void PropertyGridManager(IPropertyValueChangedEventArgs e, string propertyName)
        {
            switch (propertyName)
            {
                // Changing firmware first commits the commissioning document's bank edits, then
                // loads the 2CF that matches the chosen version.
                case PROPFIRMWARE:
                    CommissioningDocument doc = GetCurrentDoc() as CommissioningDocument;
                    if (doc != null)
                    {
                        doc.UpdateBank();
                    }

                    // The combo text has the form "fw (hw)": for "2.3 (5)" the first dot is at
                    // index 1, so fw is the first 3 characters, "2.3", and hw is the text after
                    // "(" with ")" trimmed, "5".
                    string val3 = e.ChangedItem.Value.ToString();
                    string fw3 = val3.Substring(0, val3.IndexOf('.') + 2);
                    string hw3 = val3.Substring(val3.IndexOf('(') + 1).TrimEnd(')');
                    Config.ConfigStore.File2CFPath = fwManager.Get2CF(fw3,hw3);
                    Config.ConfigStore.File2CDPath = Path.Combine(Path.GetDirectoryName(Config.ConfigStore.File2CFPath), Path.GetFileName(Config.ConfigStore.File2CFPath).ToLower().Replace(".2cf", ".2cd"));

                    // The access level survives the VarManager rebuild the same way as in OpenTxt.
                    int accLev = varManager.AccessLevel;
                    InitVarManager(true, false);
                    varManager.AccessLevel = accLev;

                    // Every bank gets the new firmware high and low parts and the hardware number
                    // in both its read and write copies, then its variable list is refreshed from
                    // the rebuilt VarManager.
                    foreach (Bank b in Config.ConfigStore.Banks.Values)
                    {
                        b.UpdateWVar(Config.ConfigStore.FwHiVarName,
                            new VarArray.Variable(Config.ConfigStore.FwHiVarName,
                            FWManagement.GetHiVer(fw3),
                            0)
                        );
                        b.UpdateWVar(Config.ConfigStore.FwLoVarName,
                            new VarArray.Variable(Config.ConfigStore.FwLoVarName,
                            FWManagement.GetLoVer(fw3),
                            0)
                        );

                        b.UpdateRVar(Config.ConfigStore.FwHiVarName,
                            new VarArray.Variable(Config.ConfigStore.FwHiVarName,
                            FWManagement.GetHiVer(fw3),
                            0)
                        );
                        b.UpdateRVar(Config.ConfigStore.FwLoVarName,
                            new VarArray.Variable(Config.ConfigStore.FwLoVarName,
                            FWManagement.GetLoVer(fw3),
                            0)
                        );

                        b.UpdateRVar(Config.ConfigStore.HwVarName,
                            new VarArray.Variable(Config.ConfigStore.HwVarName,
                            int.Parse(hw3),
                            0)
                        );
                        b.UpdateWVar(Config.ConfigStore.HwVarName,
                            new VarArray.Variable(Config.ConfigStore.HwVarName,
                            int.Parse(hw3),
                            0)
                        );


                        Bank.RefreshVarListFromVarManager(b, varManager);
                    }

                    // Limits are recomputed for the new firmware and the out-of-range check is
                    // repeated until it returns an empty list; each variable it reports is edited
                    // in a modal dialog.
                    varManager.UpdateMinMax();

                    List<string> aL;
                    do
                    {
                        aL = varManager.CheckMinMax(null);

                        foreach (string var in aL)
                        {
                            FixOutOfRange(var);
                        }
                    } while (aL.Count > 0);

                    // Marking the firmware as changed blocks Save2CW until a model is selected
                    // again.
                    Config.ConfigStore.UserChangedFW = true;
                    IModule mod = GetCurrentDoc() as IModule;
                    if (mod != null)
                    {
                        mod.UpdateView();
                    }
                    UpdatePropertyGrid();
                    break;
                case PROPADDRESS:
                    int add;
                    // Non-numeric input becomes -1. An unchanged address is accepted as is; a new
                    // one must lie in 0 to 200, or the grid is reset to the stored address and the
                    // store keeps it.
                    if (!Int32.TryParse(e.ChangedItem.Value.ToString(), out add))
                    {
                        add = -1;
                    }
                    //If address is changed and not valid the value will be replaced to actual value                    
                    if (add!=Config.ConfigStore.CommunicationAddress)
                    {
                        if (add < 0 || add > 200)
                        {
                            MessageBox.Show(
                                T.Get("%PLUGIN.NOVALIDADDRESS%", "Address must be a number between 0 and 200."),
                                T.Get("%PLUGIN.INVALIDADDRESS%", "Invalid Address"),
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error
                            );
                            propertyGrid.SetPropertyValue(PROPADDRESS, Config.ConfigStore.CommunicationAddress);
                            break;
                        }
                    }
                    Config.ConfigStore.CommunicationAddress = add;
                    
                    break;
                case PROPPORTKEY:
                case PROPPORTDEVICE:
                    // Choosing the wizard entry runs the port wizard; an empty result keeps the
                    // port stored for that property, and the grid and store are both set to the
                    // result.
                    if (e.ChangedItem.Value.ToString() == WIZARD)
                    {
                        EggsWizard.EggsWizard wiz = new EggsWizard.EggsWizard();

                        //--INTRO
                        wiz.IntroStepDescription = T.Get("%EGGSWIZARD.INTROSTEPDESCRIPTION%", "");
                        wiz.IntroDescriptionText = T.Get("%EGGSWIZARD.INTRODESCRIPTIONTEXT%", "");
                        wiz.IntroLabel1Text = T.Get("%EGGSWIZARD.INTROLABEL1TEXT%", "");
                        wiz.IntroLabel2Text = T.Get("%EGGSWIZARD.INTROLABEL2TEXT%", "");

                        //--DISCONNECT
                        wiz.DisconnectStepDescription = T.Get("%EGGSWIZARD.DISCONNECTSTEPDESCRIPTION%", "");
                        wiz.DisconnectDescriptionText = T.Get("%EGGSWIZARD.DISCONNECTDESCRIPTIONTEXT%", "");
                        wiz.DisconnectLabel1Text = T.Get("%EGGSWIZARD.DISCONNECTLABEL1TEXT%", "");
                        wiz.DisconnectLabel2Text = T.Get("%EGGSWIZARD.DISCONNECTLABEL2TEXT%", "");

                        //--RECONNECT
                        wiz.ReconnectStepDescription = T.Get("%EGGSWIZARD.RECONNECTSTEPDESCRIPTION%", "");
                        wiz.ReconnectLabel1Text = T.Get("%EGGSWIZARD.RECONNECTLABEL1TEXT%", "");
                        wiz.ReconnectLabel2Text = T.Get("%EGGSWIZARD.RECONNECTLABEL2TEXT%", "");

                        //--FAILED
                        wiz.FailedStepDescription = T.Get("%EGGSWIZARD.FAILEDSTEPDESCRIPTION%", "");
                        wiz.FailedLabel1Text = T.Get("%EGGSWIZARD.FAILEDLABEL2TEXT%", "");
                        wiz.FailedDescriptionText = T.Get("%EGGSWIZARD.FAILEDDESCRIPTIONTEXT%", "");

                        //--FINISH
                        wiz.FinishStepDescription = T.Get("%EGGSWIZARD.FINISHSTEPDESCRIPTION%", "");
                        wiz.FinishDescriptionText = T.Get("%EGGSWIZARD.FINISHDESCRIPTIONTEXT%", "");
                        wiz.FinishLabel1Text = T.Get("%EGGSWIZARD.FINISHLABEL1TEXT%", "");
                        wiz.FinishLabel2Text = T.Get("%EGGSWIZARD.FINISHLABEL2TEXT%", "");
                        wiz.FinishLabel3Text = T.Get("%EGGSWIZARD.FINISHLABEL3TEXT%", "");

                        //--BUTTON
                        wiz.HelpText = T.Get("%EGGSWIZARD.HELP%", "Help");
                        wiz.CancelText = T.Get("%EGGSWIZARD.CANCEL%", "Cancel");
                        wiz.BackText = T.Get("%EGGSWIZARD.BACK%", "Back");
                        wiz.NextText = T.Get("%EGGSWIZARD.NEXT%", "Next");
                        wiz.FinishText = T.Get("%EGGSWIZARD.FINISH%", "Finish");
                        
                        //--EXIT
                        wiz.MessageExit = T.Get("%EGGSWIZARD.MESSAGEEXIT%", "");

                        string portCOM;
                        if (propertyName == PROPPORTKEY)
                        {
                            portCOM = Config.ConfigStore.CommunicationPortKey;
                        }
                        else
                        {
                            portCOM = Config.ConfigStore.CommunicationPortDevice;
                        }

                        string result = wiz.StartWizard();
                        if (result == "")
                        {
                            result = portCOM;
                        }

                        propertyGrid.SetPropertyValue(propertyName, new CustomComboProperty(result, Config.ConfigStore.GetCOMPorts()));
                        if (propertyName == PROPPORTKEY)
                        {
                            Config.ConfigStore.CommunicationPortKey = result;
                        }
                        else
                        {
                            Config.ConfigStore.CommunicationPortDevice = result;
                        }
                        wiz = null;
                    }
                    else
                    {
                        // Any other value is taken as a port name and stored for whichever port
                        // property changed.
                        if (propertyName == PROPPORTKEY)
                        {
                            Config.ConfigStore.CommunicationPortKey = e.ChangedItem.Value.ToString();
                        }
                        else
                        {
                            Config.ConfigStore.CommunicationPortDevice = e.ChangedItem.Value.ToString();
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        private void FixOutOfRange(string varName)
        {
            // Opens a modal editor for the variable's limits that writes the edited value back to
            // the VarManager when closed.
            VariableData var = varManager.GetVarData(varName);

            VarEditMinMax dlg = new VarEditMinMax();

            dlg.StartPosition = FormStartPosition.CenterScreen;
            dlg.Variable = var;
            dlg.VarManager = varManager;
            dlg.UpdateVarAfterEdit = true;
            
            dlg.ShowDialog();
        }

        public void UpdatePropertyGrid()
        {
            if (propertyGrid != null)
            {
                // The model cell is blanked while the firmware is user-changed; the firmware combo
                // shows the current 2CF's version and hardware and lists only newer firmware.
                propertyGrid.SetPropertyValue(PROPDEVICE,  Config.ConfigStore.UserChangedFW ? "" : Config.ConfigStore.ModelName);
                string latest_fw = fwManager.GetFirmware(Config.ConfigStore.File2CFPath);
                string latest_hw = fwManager.GetDevice(Config.ConfigStore.File2CFPath);
                propertyGrid.SetPropertyValue(PROPFIRMWARE, new CustomComboProperty(FWManagement.GetFormatVerDevice(latest_fw, latest_hw), fwManager.GetNewerFWList(latest_fw)));
                propertyGrid.SetPropertyValue(PROPADDRESS, Config.ConfigStore.CommunicationAddress);
            }
        }
        
        public void SetStatusBarText(string text, string name)
        {
            Util.LogIt(Util.LogLevel.VERBOSE, "IR33Plugin.SetStatusBarText text:{0} name:{1}", text, name);
            // Nothing happens before the status bar is found; the item is looked up by its
            // context-qualified name.
            if (statusbar == null) return;
            int item = statusbar.SearchItem(context + "." + name);
            statusbar.SetText(item, text);
        }

        public void SetStatusBarText(string text)
        {
            SetStatusBarText(text, STATUSBAR_TEXT);
        }

        public void SetStatusBarProgress(int val)
        {
            SetStatusBarProgress(val, 100);
        }

        public void SetStatusBarProgress(int val, int max)
        {
            SetStatusBarProgress(val, max, STATUSBAR_PROGRESSBAR);
        }

        public void SetStatusBarProgress(int val, int max, string name)
        {
            Util.LogIt(Util.LogLevel.VERBOSE, "IR33Plugin.SetStatusBarProgress val:{0} max:{1} name:{2}", val, max, name);
            if (statusbar == null) return;
            int item;
            item = statusbar.SearchItem(context + "." + name);
            // Values are scaled to percent: val 30 with max 60 gives 50. A missing item, a max of
            // zero or less, or val above max leaves the bar unchanged.
            if ((item >= 0) && (max > 0) && val <= max)
            {
                statusbar.SetValue(item, (val * 100) / max);
            }
        }
        #endregion

        #region GLOBAL MANAGEMENT
        /// <summary>
        /// Always null here, so code that checks for a connection finds none.
        /// </summary>
        public CommissioningCommon.Connection Connection
        {
            get
            {
                return null;
            }
        }

        public IVarManager VarManager
        {
            get
            {
                // First access builds the VarManager, which may open the 2CF and 2CD dialogs; the
                // getter can still return null when that fails.
                if (varManager == null)
                {
                    InitVarManager();
                }

                return varManager;
            }
            set { varManager = (VarManager)value; }
        }

        public ImageStore Images { get { return images; } }

        public bool File2CxLocked
        {
            set
            {
                file2CxLocked = value;
            }
            get
            {
                return file2CxLocked;
            }
        }
        #endregion

        public string Context { get { return this.context; } set { this.context = value; } }

        /// <summary>
        /// Enables or disables both save entries together; does nothing before the menu bar is
        /// found.
        /// </summary>
        public bool MenuSaveStatus
        {
            set
            {
                if (menuMain == null) return;
                menuMain.ItemEnable("CommissioningIR33.ID_MAIN_SAVE", value);
                menuMain.ItemEnable("CommissioningIR33.ID_TB_SAVE", value);
            }
        }

        public bool MenuSaveAsStatus
        {
            get
            {
                // Reads the Save As entry's state from the menu bar.
                return ((GUIEngine.WorkBench.ControlContainer.IMenuItem)menuMain.FindItem("CommissioningIR33.ID_MAIN_SAVEAS")).Enabled;
            }
            set
            {
                if (menuMain == null) return;
                menuMain.ItemEnable("CommissioningIR33.ID_MAIN_SAVEAS", value);
            }
        }

        public IControlItem_GroupBar GroupBar { get { return groupbar; } }
        public FWManagement FWManager { get { return fwManager; } set { fwManager = value; } }
        public ModelsManagment ModelsManager { get { return modelsManager; } set { modelsManager = value; } }
        public IControlItem_PropertyGrid PropertyGrid { get { return propertyGrid; } }
        public IDriver.IDriver Driver { get { return driver; } }

#region Init Functions

        private CommissioningIR33.HomePage.HomePageDocument PreInitDoc()
        {
            ((TabbedGroups)myPluginManager.GUIEngine.WorkBench.DocumentContainer.MDIManagerControl).PageContextMenu += new TabbedGroups.PageContextMenuHandler(OLPlugin_PageContextMenu);
            
            T.Init(base.GenericDictionary);

            //Translate for ToString method
            TRUE = T.Get("%PLUGIN.TRUE%", "True");
            FALSE = T.Get("%PLUGIN.FALSE%", "False");

            // The driver is created and its library initialized before the link callback is
            // registered; its version is then kept in the store.
            driver = new DriverIR33.Driver();
            driver.InitDLL();
            callbackMsg = new IDriver.param_delegateMethod(CallBackMsg);
            driver.Msg_Callback(callbackMsg);

            string driverVersion="";
            driver.Get_Driver_Version(ref driverVersion);
            Config.ConfigStore.DLLVer = driverVersion;

            fwManager = new FWManagement(Path.Combine(LocalPath, BASEPATH2CF));
            modelsManager = new ModelsManagment(Path.Combine(LocalPath, CFGNAME), Path.Combine(LocalPath, BASEPATHTXT), Path.Combine(LocalPath, CUSTOM));

            // Variable names and limits that the rest of the plugin uses, such as the bank count
            // and firmware variables, come from the IR33 configuration file in the plugin folder.
            Cfg cmg = new Cfg(Path.Combine(LocalPath, CFGNAME));
            Config.ConfigStore.NrBankVarName = cmg.GetSetting("NrBankVarName");
            Config.ConfigStore.FwHiVarName = cmg.GetSetting("FWHiVarName");
            Config.ConfigStore.FwLoVarName = cmg.GetSetting("FWLoVarName");
            Config.ConfigStore.HwVarName = cmg.GetSetting("HWVarName");
            Config.ConfigStore.DefaultMaxBanks = cmg.GetIntSetting("MaxBanks");
            Config.ConfigStore.NrRelays = cmg.GetIntSetting("NrRelays");
            Config.ConfigStore.LanAddressVarName = cmg.GetSetting("LanAddressVarName");
            Config.ConfigStore.Rtc = cmg.GetSetting("RTC");

            // With more than one plugin installed, a shared selector is filled once with every
            // plugin's description, image and name; when the user picks a different plugin, null
            // is returned and this one stays hidden.
            if (myPluginManager.AvailablePlugins.Count > 1)
            {
                CommissioningCommon.PlugInSelector plugSelector = CommissioningCommon.PlugInSelector.pluginSelectorInstance;
                if (!plugSelector.Initialized)
                {
                    List<string> names = new List<string>();
                    List<Image> images = new List<Image>();
                    List<string> keys = new List<string>();
                    IControlItem_ImageList selectorImages;
                    selectorImages = (IControlItem_ImageList)myPluginManager.GUIEngine.WorkBench.ControlContainer.Search(context + ".SelectorImageList");
                    foreach (AvailablePlugin ap in myPluginManager.AvailablePlugins.Values)
                    {
                        names.Add(ap.Instance.Description);
                        images.Add((Image)(selectorImages.GetImageFromKey(ap.Instance.Name)).InternalObject);
                        keys.Add(ap.Instance.Name);
                    }
                    plugSelector.Init(names, images, keys, T.Get("%PLUGIN.SELECTDEVICE%", "Select device to work with"));
                }
                if (plugSelector.Choose() != this.Name) return null;
            }

            CommissioningCommon.Util.SetLog(log);

            // A missing or unreadable Log section is logged as an error and the previous log level
            // is kept.
            try
            {
                CommissioningCommon.Util.SeLogLevel(this.myPluginManager.GetPluginConfigurationSection(this, "Log").getAttribute("Level"));
            }
            catch (Exception)
            {
                CommissioningCommon.Util.LogIt(Util.LogLevel.ERROR, "Unable to get Log level setting");
            }

            CommissioningCommon.T.Init(base.GenericDictionary);
            CommissioningConfAccessLevel.T.Init(base.GenericDictionary);

            // The Home document is built here but added to the container by the caller.
            HomePageDocument doc;
            doc = new HomePageDocument(this);

            help = new CommissioningCommon.Help(this);
            help.DefaultPage = "CommissioningIR33.htm";
            help.LanguageID = myPluginManager.Language;

            InitializeListView();

            return doc;
        }

        void OLPlugin_PageContextMenu(TabbedGroups tg, TGContextMenuEventArgs e)
        {
            ((TGCloseRequestEventArgs)e).Cancel = true;
        }

        public bool InitVarManager()
        {
            return InitVarManager(false, false);
        }

        /// <summary>
        /// Without reload or force an existing VarManager only gets its filters reset. Otherwise
        /// force always asks for a new 2CF, a missing 2CF or 2CD is asked for, the VarManager is
        /// created or reinitialized from the store's files, and the current document reloads its
        /// variables; false means a file was not provided.
        /// </summary>
        public bool InitVarManager(bool reload, bool force)
        {
            Util.LogIt(Util.LogLevel.DEBUG, "IR33Plugin.InitVarManger force:{0}",force);
            if (varManager == null || force || reload)
            {
                if (Config.ConfigStore.File2CF == null || force)
                {
                    
                    if (!Open2CF())
                    {
                        MessageBox.Show(T.Get("%PLUGIN.2CFBEFORE%", "Please load 2cf file before"));
                        return false;
                    }
                }
                if (Config.ConfigStore.File2CD == null)
                {
                    if (!Open2CD())
                    {
                        MessageBox.Show(T.Get("%PLUGIN.2CFBEFORE%", "Please load 2cf file before"));
                        return false;
                    }
                }
                if (varManager == null)
                {
                    varManager = new VarManager(
                        Config.ConfigStore.File2CF,
                        Config.ConfigStore.File2CD,
                        Config.ConfigStore.File2CT,
                        myPluginManager.Language, driver);
                }
                else
                {
                    varManager.Init(Config.ConfigStore.File2CF,
                                    Config.ConfigStore.File2CD,
                                    Config.ConfigStore.File2CT);
                }

                IReadWriteVariable iReadVar = GetCurrentDoc() as IReadWriteVariable;
                if (iReadVar != null)
                {
                    iReadVar.UpdateVars();
                }
            }
            else
            {
                varManager.CurrentFilter.ResetFilters();
            }
            return true;
        }

        private void InitMainSetup()
        {

            // The default setup is added only when missing: it is built from every VarManager
            // variable, made non-erasable and placed in a new dictionary ahead of the existing
            // setups.
            SETUP_NAME_DEFAULTS = T.Get("%PLUGIN.DEFAULTSETUP%", "Default");

            if (!Config.ConfigStore.Setups.ContainsKey(SETUP_NAME_DEFAULTS))
            {
                Setup mainSetup = new Setup(SETUP_NAME_DEFAULTS);
                mainSetup.FullList = true;
                VarArray.GetFromVarManager(varManager, mainSetup, false, true);
                mainSetup.Erasable = false;
                Dictionary<string, Setup> newSetups = new Dictionary<string, Setup>();
                newSetups.Add(SETUP_NAME_DEFAULTS, mainSetup);
                foreach (string key in Config.ConfigStore.Setups.Keys)
                {
                    newSetups.Add(key, Config.ConfigStore.Setups[key]);
                }
                Config.ConfigStore.Setups = newSetups;
            }
        }

        private void InitMainFormText(String text)
        {
            // Replaces whatever follows the first '-' in the window title: "Tool - Old" becomes
            // "Tool - IR33" and a title with no '-' gets " - IR33" appended.
            Form formActiveWindows = (Form)myPluginManager.GUIEngine.WorkBench.IDEMainForm;
            string mainFormText = formActiveWindows.Text;
            int i = mainFormText.IndexOf('-');
            if (i >= 0)
            {
                mainFormText = mainFormText.Substring(0, i).Trim();
            }
            mainFormText += " - " + text;
            formActiveWindows.Text = mainFormText;
        }

#endregion

        private void CallBackMsg(ushort code)
        {
            // The driver library's link state (0: off line), from its own thread.
            SetOnLine(code != 0);
        }

    }

}
