/*
 * Provides a commissioning plugin for a host workbench. It sets up the toolbar, menus, group bar,
 * property grid, notification list and status bar, and keeps one working page open at a time in
 * response to group-bar and menu commands. Shared state lives in two places. The static
 * Config.ConfigStore holds file paths, banks, model, access level and ports, and it is saved to
 * and loaded from a SOAP file for each context. The varManager holds the variables built from the
 * 2CF, 2CD and 2CT files. All file, key and device I/O goes through one driver object in a fixed
 * order: choose the protocol and source, call Connect, set the packet size and checksum positions
 * for the data option, read or write each bank by its config set, then flush and disconnect.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.IO;
using System.Windows.Forms;
using System.Diagnostics;
using System.Runtime.Serialization.Formatters.Soap;

using GUIEngine.WorkBench;
using GUIEngine.WorkBench.MenuContainer;
using GUIEngine.WorkBench.ControlContainer;
using GUIEngine.WorkBench.ControlEventArgs;
using GUIEngine.WorkBench.DocumentContainer;
using DialogResult = System.Windows.Forms.DialogResult;
using DockStyle = System.Windows.Forms.DockStyle;
using FormStartPosition = System.Windows.Forms.FormStartPosition;

using Plugin;
using PluginTypes;

using File2CFHelper;
using File2CFHelper.HighLevel;
using File2CFHelper.HighLevel.CD;


using CommissioningCommon;
using CommissioningConfAccessLevel;

using ObjectStore.xml;
using ObjectStore;

using ObvaZo.CommonLibraries.ZipLibraryWrapper;

namespace CommissioningMPXPro
{
    /// <summary>
    /// Acts as the host's entry point for this device family. EventSubscription fills the control
    /// fields and, through PreInitDoc, creates the driver and managers. Most helpers below use
    /// those fields without a null check, so they expect EventSubscription to have run first.
    /// </summary>
    public class MPXProPlugin : AbstractPlugin, IPluginInterface, IOptionsForPlugin, ICommissioningPlugin
    {
        #region Delegates
        /// <summary>
        /// SetStatusBarTextInvoke and the connection-error handler pass this signature to
        /// Control.Invoke, so SetStatusBarText runs on the thread that owns the status strip.
        /// </summary>
        public delegate void SetStatusBarTextDelegate(string text, string name);
        /// <summary>
        /// SetStatusBarProgressInvoke uses this with Control.Invoke to run the single-argument
        /// SetStatusBarProgress on the status strip's thread.
        /// </summary>
        public delegate void SetStatusBarProgressDelegate(int value);
        /// <summary>
        /// SetOnLineInvoke uses this with Control.Invoke to run SetOnLine on the status strip's
        /// thread.
        /// </summary>
        public delegate void SetOnLineDelegate(bool onLine);
        public delegate void AddPropertySystemItemDelegate(string value);
        public delegate void FillSystemInfoDelegate(
            string pcoType, 
            string BiosVer, string BiosDate,
            string BootVer, string BootDate);
        private delegate bool ReadOrWriteEasyDataDelegate(IDriver.IDriver driver, IVarManager varManager);
        private delegate bool delegateLoad(string filename);
        private delegate bool delegateSaveTxt(string filename);
        /// <summary>
        /// WriteToKey wraps driver.Flush_Variables in this delegate and starts it with BeginInvoke,
        /// so the UI thread can keep pumping messages while the flush runs.
        /// </summary>
        private delegate ushort FlushDelegate();
        public delegate void EnableNANDDelegate(bool enable);
        public delegate void UploadDownloadEnableDelegate(bool enable);
        #endregion
        
        #region Constant
        /// <summary>
        /// These are the enable profiles for the group-bar items. SetFunctionalities() picks one
        /// from the config state, and SetFunctionalities(Functionalities) maps each profile to item
        /// states.
        /// </summary>
        public enum Functionalities { All, None, OnlyHomeSetupAndUpload, OnlyHomeAndUpload }
        /// <summary>
        /// These are the menu layouts applied by SetMenu(Win). Home, AccessLevels and Default set
        /// identical item states. Setup and Sinoptic are the layouts that differ.
        /// </summary>
        public enum Win { Home, Setup, AccessLevels, Sinoptic, Default };

        /// <summary>
        /// Group-bar index scheme: a category is a multiple of 10, and its pages are the category
        /// plus 1 to 9. The integer carried in each item's TAGOBJECT follows this scheme.
        /// COMMISSIONING is category 0, so its pages are items 1 to 9 below.
        /// </summary>
        private const int COMMISSIONING = 0;
            private const int COMMISSIONING_HOME = 1;
            private const int COMMISSIONING_SETUPDEVICE = 2; 
            private const int COMMISSIONING_ACCESSLEVELS = 3;
            private const int COMMISSIONING_SUMMARY = 4;
            private const int COMMISSIONING_SETUP = 5;
            private const int COMMISSIONING_UPLOAD = 6;
            private const int COMMISSIONING_UPLOADFW = 7;
            private const int COMMISSIONING_RELAYS = 8;
            private const int COMMISSIONING_SINOPTIC = 9;
        
        // PROPERTY GRID
        public const string PROPDEVICE      = "DeviceType";
        /// <summary>
        /// With PROPDEVICE above, these are the keys of the property-grid entries.
        /// InitializePropertyGrid registers them, UpdatePropertyGrid writes them, and
        /// PropertyGridManager switches on them, so all three places must use the same strings.
        /// </summary>
        public const string PROPFIRMWARE    = "FirmWare";
        public const string PROPCOMMTYPE    = "CommType";
        public const string PROPPORTKEY     = "PortKey";
        public const string PROPPORTRS485   = "PortRs485";
        public const string PROPPORTTLAN    = "PortTLan";
        public const string PROPADDRESS     = "Address";
        
        // SETUPS
        public string SETUP_NAME_DEFAULTS;
        
        // STATUS BAR
        public const string STATUSBAR_TEXT          = "TEXT";
        /// <summary>
        /// With STATUSBAR_TEXT above, these are suffixes of status-strip items. InitializeStatusBar
        /// registers each as context + "." + suffix, and the SetStatusBar* methods search with the
        /// same prefix. A name passed to those methods must therefore be one of these suffixes.
        /// </summary>
        public const string STATUSBAR_PROGRESSBAR   = "PROGRESSBAR";
        public const string STATUSBAR_EMPTYSPACE    = "EMPTYSPACE";
        public const string STATUSBAR_FW            = "FW";
        public const string STATUSBAR_MODEL         = "MODEL";
        public const string STATUSBAR_DEVICE        = "DEVICE";
        
        // DOCUMENTS
        public const string DOC_SETUPDEVICE         = "Commissioning";
        /// <summary>
        /// These are default page titles, passed as fallbacks to T.Get. DOC_ACCESSLEVEL is also the
        /// name under which SaveCustoms stores the access level in a workspace.
        /// </summary>
        public const string DOC_ACCESSLEVEL         = "AccessLevel";
        public const string DOC_CATEGORIES          = "Categories";
        public const string DOC_HOME                = "Home";
        public const string DOC_SUMMARY             = "Summary";
        public const string DOC_SETUP               = "Setup";
        public const string DOC_UPLOAD              = "Upload";
        public const string DOC_UPLOADFW              = "UploadFW";
        public const string DOC_RELAYS              = "Relays";
        public const string DOC_SINOPTIC              = "Sinoptic";
        
        //2CF,CD
        public const string BASEPATH2CF = "2CF";
        /// <summary>
        /// These are subfolders and files under the plugin's LocalPath. BASEPATH2CF feeds
        /// FWManagement, BASEPATHTXT and CUSTOM feed ModelsManagment, and CFGNAME is the XML
        /// settings file that GetCfgInfo reads.
        /// </summary>
        public const string BASEPATHTXT = @"TXT\TXT_32";
        public const string CFGNAME     = "MPXPro.XML";
        public const string CUSTOM      = @"TXT\Custom";
        public const int MAX_BANKS      = 8;
        /// <summary>
        /// When the port combo shows this value, PropertyGridManager starts the port wizard instead
        /// of storing the text as a port name.
        /// </summary>
        public const string WIZARD      = "Wizard";
        
        #endregion
        #region Properties
        /// <summary>
        /// The constructor sets this to the plugin's Name. It prefixes every control, document and
        /// status item the plugin looks up, and it names the per-context folder used for cfg.xml
        /// and the default log.
        /// </summary>
        private string context = "";
        /// <summary>
        /// ShowCommissioningSetupDevice sets this, and the Connect menu command passes it to
        /// ConnectionEstablish.
        /// </summary>
        private Connection.ConnectionType currentConnType;
        private VarManager varManager;
        /// <summary>
        /// This is built at the end of EventSubscription from the image list found there, so Images
        /// returns null until then.
        /// </summary>
        private ImageStore images;
        private bool file2CxLocked = false;
        /// <summary>
        /// PreInitDoc fills these with the translated labels for true and false.
        /// </summary>
        private string TRUE;
        private string FALSE;
        #endregion
        #region Fields
        /// <summary>
        /// These hold the category and item last opened through GroupBarManagerItem. A value of -1
        /// means nothing has been opened yet, so the first click is never treated as a repeat.
        /// </summary>
        int last_category_index = -1;
        int last_item_index = -1;
        /// <summary>
        /// CallBackMsg, the driver callback, clears this, and the polling loop in Connect reads it.
        /// Being volatile, the loop reads the field again on every pass instead of using a cached
        /// value.
        /// </summary>
        private volatile bool bWait = false; // to use with time demanding operation
        /// <summary>
        /// This is the number of milliseconds Connect waits for the driver callback, counted down
        /// by 100 per poll. It is set through the Timeout property.
        /// </summary>
        private uint uiTimeout;
        #endregion
        #region Objects
        private IDriver.IDriver driver;
        private OnLineControl onLineControl;
        private FWManagement fwManager;
        private ModelsManagment modelsManager;
        private CommissioningCommon.Help help;
        /// <summary>
        /// This field holds the delegate given to driver.Msg_Callback, so the delegate stays
        /// referenced for as long as the plugin exists.
        /// </summary>
        private IDriver.param_delegateMethod callbackMsg = null; 

        /// <summary>
        /// GetCfgInfo fills this from the AllowSinopticAnyway setting. When true,
        /// SetFunctionalities enables the synoptic page whatever the data source.
        /// </summary>
        private static bool allowSinopticAnyway = false;
        #endregion
        #region Threads
            private Thread ConnectionThread;
        #endregion
        #region Event
            public event OnConnectedDelegate OnConnected;
            public event OnDisconnectedDelegate OnDisconnected;
            public event OnErrorConnectingDelegate OnErrorConnecting;
        #endregion
        #region Controls
            private IMenuItem_MenuBar         menuMain;
            private IMenuItem_ToolBar         toolMain;
            private IMenuItem_PopupMenu       popup;
            private IControlItem_ListView     listNotify;
            private IControlItem_GroupBar     groupbar;
            private IControlItem_PropertyGrid propertyGrid;
            private IControlItem_StatusStrip  statusbar;
            private IControlItem_ImageList    imageList;
        #endregion
        #region Forms
            /// <summary>
            /// ShowCommissioningAccessLevels stores the open access-level page here, so
            /// ApplicativeCloseAccLev can set the page's IsOnClose flag.
            /// </summary>
            private AccessLevelDocument AccLevDocRef;
        #endregion
        /// <summary>
        /// NotificationHide saves the notification list's visibility here before hiding it, and
        /// NotificationRestore reads it.
        /// </summary>
        private bool notificationMem = false;
        /// <summary>
        /// This is a re-entrancy guard for GroupBarManagerItem. It is set while a page switch runs,
        /// so group-bar clicks that arrive during the switch are dropped.
        /// </summary>
        private bool groupBarBusy = false;

        #region Constructor

            /// <summary>
            /// Sets the identity fields the host reads. It then copies Name into context before
            /// anything looks controls up by that prefix.
            /// </summary>
            public MPXProPlugin()
            {
                Util.LogIt(Util.LogLevel.Minimal, "MPXProPlugin Created");
                myName = "CommissioningMPXPro";
                myDescription = "Commissioning Tool MPXPro";
                myAuthor = "Pribero spa";
                myMinorVersion = 1;
                myMajorVersion = 0;
                context = this.Name;
            }

            /// <summary>
            /// Saves Config.ConfigStore to disk before the base class is disposed, so settings
            /// changed during the session are there on the next run.
            /// </summary>
            public void Dispose()
            {
                Util.LogIt(Util.LogLevel.Minimal, "MPXProPlugin.Disposed");
                SaveCfg();
                base.Dispose();
            }


        #endregion
            
        public override void Refresh(object oData, string sAction)
        { 
        }

        /// <summary>
        /// Only logs the request. Returning null means no document is created through this route;
        /// the Show* methods add pages to the container directly.
        /// </summary>
        public override IDocumentView getNewDocument(string sDocType, IXMLNode oDocumentDefinition)
        {
            Util.LogIt(Util.LogLevel.Minimal, "MPXProPlugin.GetNewDocument DocType:{0}", sDocType);
            
            return null;
        }

        public void Initialize() //chiamato dal'IDE all'inizializzazione del plugin.
        {
            base.Initialize();  //NON RIMUOVERE PER FAVORE
        }

        /// <summary>
        /// Wires the plugin into the workbench in order: restore the saved config, hook context
        /// show events, find the menus and controls, build the Home page, initialise the side
        /// controls, then show the context. Any step that fails stops the sequence, and the context
        /// stays without controls.
        /// </summary>
        public override void EventSubscription()
        {
            // The saved store must be loaded first, because PreInitDoc and InitializePropertyGrid
            // read ports, address, model and the 2CF folder from Config.ConfigStore.
            LoadCfg();
            
            //sottomissione agli eventi che esegue questo plugin
            PluginManager.GUIEngine.WorkBench.OnShowContext +=new EventShowHideContentDelegate(WorkBench_OnShowContext);
            
            // LoadError comes from the base class. When it is set, only the show-context hook
            // stays registered, and no menus, controls or pages are set up.
            if (LoadError)
            {
                return;
            }
            
            // Controls are found by name. Plugin-owned items carry the context prefix and shared
            // ones carry the GLOBAL prefix, so these strings must match the workbench definition.
            toolMain = (IMenuItem_ToolBar)myPluginManager.GUIEngine.WorkBench.MenuContainer.Search(context + ".ToolBar1");
            menuMain = (IMenuItem_MenuBar)myPluginManager.GUIEngine.WorkBench.MenuContainer.Search("GLOBAL.MainBar");
            popup = (IMenuItem_PopupMenu)myPluginManager.GUIEngine.WorkBench.MenuContainer.Search(context + ".PopupMenuDoc");
            statusbar = (IControlItem_StatusStrip)myPluginManager.GUIEngine.WorkBench.ControlContainer.Search("GLOBAL.StatusStrip1");
            imageList = (IControlItem_ImageList)myPluginManager.GUIEngine.WorkBench.ControlContainer.Search(context + ".ImageListApplication");
            
            // PreInitDoc returns null when the user picks another plugin in the selector. In that
            // case this context is hidden and nothing further is set up.
            IDocumentView docHome = this.PreInitDoc();
            if (docHome == null)
            {
                myPluginManager.GUIEngine.WorkBench.Hide(context);
                return;
            }
       
            // These fill the statusbar, listNotify, groupbar and propertyGrid fields that later
            // code uses. The list, group-bar and grid initialisers return early when their field
            // is already set.
            InitializeStatusBar();
            InitializeListView();
            InitializeGroupBar();
            InitializePropertyGrid();
            
            // Workbench updates are locked while the Home page is added and the context shown,
            // then unlocked, so the changes reach the screen together.
            myPluginManager.GUIEngine.WorkBench.LockFromUpdate();
            IPluginInterface myPluginInterface = myPluginManager.GetPlugin(context);
            myPluginManager.GUIEngine.WorkBench.DocumentContainer.Add(context + ".Home", T.Get("%PLUGIN.DOCHOME%",DOC_HOME), context, docHome);
            myPluginManager.GUIEngine.WorkBench.Show(context);
            
            myPluginManager.GUIEngine.WorkBench.UnLockFromUpdate();
            
            // Keeps the main window caption up to its first '-' and adds this label after it.
            InitMainFormText("MPX Pro 2.0");
            images = new ImageStore(imageList);
        }

        /// <summary>
        /// When the workbench shows this plugin's context, the menus are reset to the Home layout.
        /// Hide events and other contexts are ignored, and nothing happens before menuMain has been
        /// found.
        /// </summary>
        private void WorkBench_OnShowContext(object sender, string[] contents, bool Show)
        {            
            foreach(string strContent in contents)
            {
                if(strContent == context)
                {                
                   if(Show)
                   {
                       if(menuMain != null)
                       {
                          SetMenu(MPXProPlugin.Win.Home);
                       }
                   }
                }
            }
        }
        
        #region Documents management
            /// <summary>
            /// Returns the page selected in this plugin's context, or null when none is selected.
            /// </summary>
            private IDocumentView GetCurrentDoc()
            {
                Util.LogIt(Util.LogLevel.Debug, "MPXProPlugin.GetCurrentDoc");
                IDocumentView doc = null;
                IDocumentItem docItem = myPluginManager.GUIEngine.WorkBench.DocumentContainer.Selected(context);
                
                if(docItem != null)
                {
                    doc = docItem.Document;
                }
                
                return doc;
            }
            
            /// <summary>
            /// Collects the pages of every document registered under this plugin's context, in the
            /// order the container lists them.
            /// </summary>
            private List<IDocumentView >GetCurrentDocs()
            {
                Util.LogIt(Util.LogLevel.Debug, "MPXProPlugin.GetCurrentDocs");
                List<IDocumentView> docs = new List<IDocumentView>();
                
                foreach(IDocumentItem docItem in myPluginManager.GUIEngine.WorkBench.DocumentContainer.Documents())
                {
                    if(docItem.Context == context)
                    {
                        if (docItem != null)
                        {
                            docs.Add(docItem.Document);
                        }
                    }
                }
                
                return docs;
            }
        #endregion

        /// <summary>
        /// Restores variable defaults in the var manager, then asks the current page to reload its
        /// values if the page implements IReadWriteVariable. If InitVarManager fails, for example
        /// because the user cancels the file dialog, nothing changes.
        /// </summary>
        private void RestoreDefaults()
        {
            Util.LogIt(Util.LogLevel.Normal, "MPXProPlugin.RestoreDefaults");
            if (InitVarManager())
            {
                varManager.RestoreDefaults();
                IReadWriteVariable frmDoc = GetCurrentDoc() as IReadWriteVariable;
                if (frmDoc != null)
                {
                    frmDoc.UpdateVars();
                }
            }
        }
        
        /// <summary>
        /// Refreshes the Home page if it is open. The lookup uses the literal name
        /// "CommissioningMPXPro.Home", which equals context + ".Home" only while context keeps the
        /// constructor's value.
        /// </summary>
        private void UpdateHome()
        {
            IDocumentItem docItem = myPluginManager.GUIEngine.WorkBench.DocumentContainer.Search("CommissioningMPXPro.Home");
            if (docItem != null)
            {
                HomePage.HomePageDocument doc = docItem.Document as HomePage.HomePageDocument;
                if (doc != null)
                {
                    doc.ForceUpdate();
                }
            }
        }
        
        /// <summary>
        /// Returns true only when the user answers Yes.
        /// </summary>
        private bool AskSaveBeforeClosing()
        {
            DialogResult result = MessageBox.Show(T.Get("%PLUGIN.SAVEBEFORECLOSE%", "Do you want to save file before closing?"), "", MessageBoxButtons.YesNo);
            
            if (result == DialogResult.Yes)
            {
                return true;
            }
            
            return false;
        }
        
        /// <summary>
        /// Creates a Ksa, connects it and disconnects it at once. The updates menu command runs
        /// this.
        /// </summary>
        private void UpdateApp()
        {
            #region Debug
            Ksa aKsa = new Ksa();
            aKsa.Connect(); 
            aKsa.Disconnect();
            #endregion
        }
        
        /// <summary>
        /// Keeps the stored user level and the var manager's level the same. varManager is used
        /// without a null check, so it must exist before this is called.
        /// </summary>
        public void SetAccessLevel(int level)
        {
            Util.LogIt(Util.LogLevel.Detailed, "MPXProPlugin.SetAccessLevel level:{0}", level);
            Config.ConfigStore.UserAccessLevel = level;
            varManager.AccessLevel = level;
        }
        
        /// <summary>
        /// Tries to close every module page, with no name excepted.
        /// </summary>
        public bool CloseAllModules()
        {
            return CloseAllModules("");
        }

        /// <summary>
        /// Works in two passes, so the document container is not changed while it is being
        /// enumerated. The first pass asks each IModule page, except the one named
        /// ExceptModuleName, whether it can close. The second pass closes those pages and removes
        /// them. A page that refuses stays open and makes the result false, but the other pages are
        /// still closed. Documents that are not modules are skipped, and with no pages open the
        /// result is true.
        /// </summary>
        public bool CloseAllModules(string ExceptModuleName)
        {
            bool closeDone = true;
            Util.LogIt(Util.LogLevel.Debug, "MPXProPlugin.CloseAllModules");
            List<IDocumentItem> closedModules = new List<IDocumentItem>();
            foreach(IDocumentItem docItem in myPluginManager.GUIEngine.WorkBench.DocumentContainer.Documents())
            {
                IModule aModule = docItem.Document as IModule;                    
                if (aModule != null)
                if (docItem.Name != ExceptModuleName)
                {    
                    if (aModule.CanClose())
                    {
                        closedModules.Add(docItem);
                    }
                    else
                    {
                        closeDone = false;
                    }
                }
            }
            // Each collected page has Close called before it is removed from the container by its
            // name.
            for(int x = 0; x < closedModules.Count; x++)
            {
                (closedModules[x].Document as IModule).Close();
                myPluginManager.GUIEngine.WorkBench.DocumentContainer.RemoveEx(context, closedModules[x].Name);
            }
            
            return closeDone;
        }
        
        /// <summary>
        /// Passes the state to the status-bar online indicator. Before InitializeStatusBar has
        /// created the indicator, the call does nothing.
        /// </summary>
        public void SetOnLine(bool onLine)
        {
            if (onLineControl != null)
            {
                onLineControl.SetOnLine(onLine);
            }
        }

        private void exeNewDocument(string sAction, ObjectStore.state.IManagedDocument oDocument, object oData)
        {
        }

        #region Accessors

            /// <summary>
            /// Enables or disables the Save entries. Before menuMain is found, setting this does
            /// nothing.
            /// </summary>
            public bool MenuSaveStatus
            {
                set
                {
                    if (menuMain == null)
                    {
                        return;
                    }
                    menuMain.ItemEnable("CommissioningMPXPro.ID_MAIN_SAVE", value);
                    menuMain.ItemEnable("CommissioningMPXPro.ID_TB_SAVE", value);
                }
            }

            /// <summary>
            /// The getter reads the Save As entry's Enabled state from menuMain. The setter does
            /// nothing before menuMain is found.
            /// </summary>
            public bool MenuSaveAsStatus
            {
                get
                {
                    return ((GUIEngine.WorkBench.ControlContainer.IMenuItem)menuMain.FindItem("CommissioningMPXPro.ID_MAIN_SAVEAS")).Enabled;
                }
                set
                {
                    if (menuMain == null)
                    {
                        return;
                    }
                    menuMain.ItemEnable("CommissioningMPXPro.ID_MAIN_SAVEAS", value);
                }
            }

            public IControlItem_GroupBar GroupBar
            {
                get
                {
                    return groupbar;
                }
            }

            public Connection Connection
            {
                get
                {
                    return null;
                }
            }

            /// <summary>
            /// The getter builds the manager on first use through InitVarManager. That call may
            /// show file dialogs and may leave the manager null if the user cancels. The setter
            /// casts to the concrete VarManager type, so any other IVarManager implementation
            /// throws InvalidCastException.
            /// </summary>
            public IVarManager VarManager
            {
                get
                {
                    if (varManager == null)
                    {
                        InitVarManager();
                    }
                    return varManager;
                }
                set
                {
                    varManager = (VarManager)value;
                }
            }

            public ImageStore Images
            {
                get
                {
                    return images;
                }
            }

            public bool File2CxLocked
            {
                get
                {
                    return file2CxLocked;
                }
                set
                {
                    file2CxLocked = value;
                }
            }

            public string Context
            {
                get
                {
                    return context;
                }
                set
                {
                    context = value;
                }
            }

            public FWManagement FWManager
            {
                get
                {
                    return fwManager;
                }
                set
                {
                    fwManager = value;
                }
            }

            public ModelsManagment ModelsManager
            {
                get
                {
                    return modelsManager;
                }
                set
                {
                    modelsManager = value;
                }
            }

            public IControlItem_PropertyGrid PropertyGrid
            {
                get
                {
                    return propertyGrid;
                }
            }

            public IControlItem_StatusStrip StatusBar
            {
                get
                {
                    return statusbar;
                }
            }

            public IDriver.IDriver Driver
            {
                get
                {
                    return driver;
                }
            }

        #endregion
        
        #region Init

            /// <summary>
            /// Performs the one-time setup that every page depends on: translations, the driver
            /// with its message callback, the firmware and model managers, plugin selection, log
            /// level and help. It returns a new Home page. It returns null when another plugin is
            /// chosen in the selector, and in that case the logging, translation and help setup
            /// below is skipped.
            /// </summary>
            private IDocumentView PreInitDoc()
            {
                ((Crownwood.DotNetMagic.Controls.TabbedGroups)myPluginManager.GUIEngine.WorkBench.DocumentContainer.MDIManagerControl).PageContextMenu += new Crownwood.DotNetMagic.Controls.TabbedGroups.PageContextMenuHandler(OLPlugin_PageContextMenu);
            
                // Translations are initialised before the T.Get calls that follow.
                T.Init(this.GenericDictionary);
                
                TRUE = T.Get("%PLUGIN.TRUE%", "True");
                FALSE = T.Get("%PLUGIN.FALSE%", "False");
                
                // A single driver instance is created here. Every file, key and device operation
                // in the plugin uses it, through Driver or the driver field.
                driver = new DriverMPXPro.Driver();

                driver.InitDLL();
                // The callback is stored in a field before it is registered with the driver.
                // CallBackMsg, which Connect's wait loop relies on, is this callback.
                callbackMsg = new IDriver.param_delegateMethod(this.CallBackMsg);
                driver.Msg_Callback(callbackMsg);

                // The driver reports its version into this string, which is kept in
                // Config.ConfigStore.DLLVer.
                string dllver = "";
                driver.Get_Driver_Version(ref dllver);
                Config.ConfigStore.DLLVer = dllver;

                // The firmware manager works on the 2CF subfolder under LocalPath.
                fwManager       = new FWManagement(Path.Combine(LocalPath, BASEPATH2CF));

                // GetCfgInfo must run before ModelsManagment is built, because the settings object
                // it stores in Config.ConfigStore.Settings is passed to that constructor.
                GetCfgInfo(LocalPath);
                modelsManager   = new ModelsManagment(Config.ConfigStore.Settings, Path.Combine(LocalPath, BASEPATHTXT), Path.Combine(LocalPath, CUSTOM));
				
                // The selector is only shown when the host has loaded more than one plugin. With a
                // single plugin this plugin always continues.
                if(PluginManager.AvailablePlugins.Count > 1)
                {
                     // Start plugin selector window
                     PlugInSelector plinsel = CommissioningCommon.PlugInSelector.pluginSelectorInstance;
                     // The selector is a shared instance. Only the first plugin to reach it fills
                     // it with every available plugin's description, image and name. Later plugins
                     // reuse the filled selector and only call Choose.
                     if (!plinsel.Initialized)
                     {
                        List<string> pluginNames        = new List<string>();
                        List<Image> imgs                = new List<Image>();
                        List<string> pluginKeys        = new List<string>();

                        IControlItem_ImageList imageList = (IControlItem_ImageList)myPluginManager.GUIEngine.WorkBench.ControlContainer.Search(context + ".SelectorImageList");

                        foreach (AvailablePlugin ap in PluginManager.AvailablePlugins.Values)
                        {
                            pluginNames.Add(ap.Instance.Description);
                            imgs.Add((Image)imageList.GetImageFromKey(ap.Instance.Name).InternalObject);
                            pluginKeys.Add(ap.Instance.Name);
                        }
                        plinsel.Init(pluginNames, imgs, pluginKeys, T.Get("%PLUGIN.SELECTDEVICE%", "Select device to work with"));
                    }
                    // Choose returns the Name of the picked plugin. Any other name makes this
                    // method return null, which tells EventSubscription to hide this context.
                    string pluginName = plinsel.Choose();
                    if (pluginName != Name)
                    {
                        return null;
                    }
                }
                
                Util.SetLog(log);
                try
                {
                    // If the Log section or its Level attribute is missing or unreadable, the
                    // exception is logged and the current level is kept.
                    Util.SeLogLevel(PluginManager.GetPluginConfigurationSection(this, "Log").getAttribute("Level"));
                }
                catch(Exception ex2)
                {
                    Util.LogIt(Util.LogLevel.Critic, "Unable to get Log level setting");
                }

                // The other libraries' translation helpers get the same dictionary, so their pages
                // use the host language.
                CommissioningCommon.T.Init(this.GenericDictionary);
                CommissioningConfAccessLevel.T.Init(this.GenericDictionary);
                MpxProUploadFW.T.Init(this.GenericDictionary);

                HomePage.HomePageDocument page = new HomePage.HomePageDocument(this);
                help            = new CommissioningCommon.Help(this);
                help.DefaultPage = "CommissioningMPXPro.htm";
                help.LanguageID = PluginManager.Language;
                 
                // InitializeListView returns early once listNotify is set, so the second call from
                // EventSubscription returns straight away.
                InitializeListView();
                
                return page;
            }
            
            /// <summary>
            /// Copies variable names and limits from the plugin's XML settings into the static
            /// config store. HwHiVarName, HwLoVarName and HwVarName may each hold several
            /// comma-separated names, which PropertyGridManager splits. AllowSinopticAnyway is
            /// compared after lower-casing, so "True" and "TRUE" enable it and any other text
            /// disables it.
            /// </summary>
            private static void GetCfgInfo(string path)
            {
                SettingsManager settings = new SettingsManager(Path.Combine(path, MPXProPlugin.CFGNAME));
                Config.ConfigStore.Settings = settings;
                Config.ConfigStore.NrBankVarName = settings.GetSetting("NrBankVarName");
                Config.ConfigStore.FwHiVarName = settings.GetSetting("FWHiVarName");
                Config.ConfigStore.FwLoVarName = settings.GetSetting("FWLoVarName");
                Config.ConfigStore.HwHiVarName = settings.GetSetting("HWHiVarName");
                Config.ConfigStore.HwLoVarName = settings.GetSetting("HWLoVarName");
                Config.ConfigStore.HwVarName = settings.GetSetting("HWVarName");
                Config.ConfigStore.DefaultMaxBanks = settings.GetIntSetting("MaxBanks");
                Config.ConfigStore.LanAddressVarName = settings.GetSetting("LanAddressVarName");
                Config.ConfigStore.IsMasterSlaveVarName = settings.GetSetting("IsMasterSlaveVarName");
                Config.ConfigStore.SlaveIdVarName = settings.GetSetting("SlaveIdVarName");
                Config.ConfigStore.RTCYearVarName = settings.GetSetting("RTCYear");
                Config.ConfigStore.RTCMonthVarName = settings.GetSetting("RTCMonth");
                Config.ConfigStore.RTCDayVarName = settings.GetSetting("RTCDay");
                Config.ConfigStore.RTCDayOfWeekVarName = settings.GetSetting("RTCDayOfWeek");
                Config.ConfigStore.RTCHourVarName = settings.GetSetting("RTCHour");
                Config.ConfigStore.RTCMinuteVarName = settings.GetSetting("RTCMinute");
                allowSinopticAnyway = settings.GetSetting("AllowSinopticAnyway").ToLower() == "true" ? true : false;
            }
            

            /// <summary>
            /// Setting Cancel suppresses the context menu on the document tabs.
            /// </summary>
            private void OLPlugin_PageContextMenu(Crownwood.DotNetMagic.Controls.TabbedGroups tg, Crownwood.DotNetMagic.Controls.TGContextMenuEventArgs e)
            {
                e.Cancel = true;
            }
            
        #endregion

        #region Var Manager

            /// <summary>
            /// The default call builds the manager only if it does not yet exist. Otherwise it just
            /// clears the manager's filters.
            /// </summary>
            public bool InitVarManager()
            {
                return InitVarManager(false, false);
            }

            /// <summary>
            /// Builds or refreshes the variable manager from the 2CF, 2CD and 2CT files held in
            /// Config.ConfigStore. With force, the 2CF open dialog always appears. With reload, the
            /// manager is rebuilt from the current files, and a dialog appears only for a file that
            /// is missing. Without either flag, an existing manager is kept and only its filters
            /// are cleared. If a needed file is still missing after its dialog, the method shows a
            /// message and returns false. Every path that reaches the end also re-translates the
            /// settings.
            /// </summary>
            public bool InitVarManager(bool reload, bool force)
            {
                Util.LogIt(Util.LogLevel.Normal, "MPXProPlugin.InitVarManger force:{0}", force);
                if (varManager == null || force || reload)
                {
                    if (Config.ConfigStore.File2CF == null || force)
                    {
                        // Open2CF also sets the 2CD path to the file with the same name beside the
                        // chosen 2CF, so the 2CD check below usually passes without a second
                        // dialog.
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

                    // A manager that already exists is re-initialised in place rather than
                    // replaced, so anything holding the VarManager reference keeps working with
                    // the same object.
                    if (varManager == null)
                    {                        
                        varManager = new VarManager(Config.ConfigStore.File2CF, Config.ConfigStore.File2CD, Config.ConfigStore.File2CT, PluginManager.Language, driver);
                    }
                    else
                    {
                        varManager.Init(Config.ConfigStore.File2CF, Config.ConfigStore.File2CD, Config.ConfigStore.File2CT);
                    }

                    // Marks the values as the 2CF defaults. OpenTxt clears this flag after a
                    // verified load, and PropertyGridManager saves and restores it around its own
                    // reload.
                    Config.ConfigStore.Still2cfDefaults = true;
                    IReadWriteVariable frmDoc = GetCurrentDoc() as IReadWriteVariable;
                    if (frmDoc != null)
                    {
                        frmDoc.UpdateVars();
                    }
                }
                else
                {
                    // This branch is the plain call with a manager already present. Only the
                    // filters reset, and the loaded values stay.
                    varManager.CurrentFilter.ResetFilters();
                }

                {
                    // This runs on every successful path, including the filter-only one.
                    Config.ConfigStore.Settings.Translate(this.PluginManager.Language, Config.ConfigStore.File2CT);
                }
                
                return true;
            }
			
            /// <summary>
            /// Makes sure a setup named with the translated default label exists, covers the full
            /// list and cannot be erased. When it is missing, it is filled from the var manager and
            /// added to a new dictionary before the existing setups are copied in. Because the key
            /// is the translated label, a store saved under another language gains a second default
            /// entry under the new label.
            /// </summary>
            private void InitMainSetup()
            {
                SETUP_NAME_DEFAULTS = T.Get("%PLUGIN.DEFAULTSETUP%", "Default");
                if(!Config.ConfigStore.Setups.ContainsKey(SETUP_NAME_DEFAULTS))
				{
                    Setup setup = new Setup(SETUP_NAME_DEFAULTS);
                    setup.FullList = true;
                    VarArray.GetFromVarManager(varManager, setup, false, true);
                    setup.Erasable = false;
                    Dictionary<string, Setup> tmpSetups = new Dictionary<string, Setup>();
                    tmpSetups.Add(SETUP_NAME_DEFAULTS, setup);
                    foreach(string name in Config.ConfigStore.Setups.Keys)
                    {
                        tmpSetups.Add(name, Config.ConfigStore.Setups[name]);
                    }
                    Config.ConfigStore.Setups = tmpSetups;
                }
            }

            /// <summary>
            /// Keeps the caption up to its first '-', trimmed, and appends " - " and the given
            /// text. For example, "Tool - Old" becomes "Tool - MPX Pro 2.0". A caption with no '-'
            /// just has the suffix appended.
            /// </summary>
            private void InitMainFormText(string text)
            {
                Form mainForm = (Form)myPluginManager.GUIEngine.WorkBench.IDEMainForm;
                string mainText = mainForm.Text;
                int index = mainText.IndexOf('-');
                if (index >= 0)
                {
                    mainText = mainText.Substring(0, index).Trim();
                }
                mainText += " - " + text;
                mainForm.Text = mainText;
            }
            #endregion
            #region ConnectionObject
        public void ConnectionEstablish(CommissioningCommon.Connection.ConnectionType connType)
        {
        }

        public bool ConnectionIsEstablished()
        {
            return false;
        }

        public bool ConnectionClose()
        {
            return false;
        }

            #endregion
            
        #region Delegate Implementation

            /// <summary>
            /// Runs SetStatusBarText on the status strip's UI thread with a blocking Invoke. Any
            /// exception, such as one for a window handle that does not exist yet, is swallowed, so
            /// the calling thread keeps running.
            /// </summary>
            private void SetStatusBarTextInvoke(string text, string section)
            {
                try
                {
                    if (statusbar != null)
                    {
                        ((Control)statusbar.StatusStripControl).Invoke(new SetStatusBarTextDelegate(SetStatusBarText), new object[]{text, section});
                    }
                }
                catch(Exception ex)
                {
                }
            }
            
            /// <summary>
            /// Same pattern for the progress bar. The value goes to SetStatusBarProgress(int),
            /// which treats it as a percentage of 100.
            /// </summary>
            private void SetStatusBarProgressInvoke(int perc)
            {
                try
                {
                    if (statusbar != null)
                    {
                        ((Control)statusbar.StatusStripControl).Invoke(new SetStatusBarProgressDelegate(SetStatusBarProgress), new object[]{perc});
                    }
                }
                catch(Exception ex)
                {
                }                
            }


            
            /// <summary>
            /// Same pattern for the online indicator. Exceptions are swallowed, and nothing happens
            /// before the status strip is known.
            /// </summary>
            private void SetOnLineInvoke(bool onLine)
            {
                try
                {
                    if (statusbar != null)
                    {
                        ((Control)statusbar.StatusStripControl).Invoke(new SetOnLineDelegate(SetOnLine), new object[]{onLine});
                    }
                }
                catch(Exception ex)
                {
                }                
            }
            
        #endregion

        #region Thread/callback

            /// <summary>
            /// Stops the connection thread, but only if one was started and is still running.
            /// </summary>
            public void AbortThread()
            {
                Util.LogIt(Util.LogLevel.Detailed, "MPXProPlugin.AbortThread");
                if ((ConnectionThread != null)&&(ConnectionThread.IsAlive))
                    ConnectionThread.Abort();
            }

            private void localConnection_OnConnected()
            {
                Util.LogIt(Util.LogLevel.Detailed, "MPXProPlugin.localConnection_OnConnected");
            }

            /// <summary>
            /// First raises OnErrorConnecting, so subscribers receive the raw code. Then it maps
            /// the code to a translated message: non-negative codes use the driver message keys,
            /// and negative codes use the unknown-error text. Finally it clears the status-bar
            /// text. It uses the strip's own Invoke when the strip's handle exists, and the shared
            /// main-thread invoker otherwise, because Control.Invoke needs a created handle.
            /// </summary>
            private void localConnection_OnErrorConnecting(int err)
            {
                Util.LogIt(Util.LogLevel.Detailed, "MPXProPlugin.OnErrorConnecting");
                if (OnErrorConnecting != null)
                {
                    OnErrorConnecting(err);
                }
                string strErrDescr;
                if (err >= 0)
                {
                    // The code is converted to ushort, so a value above 65535 throws
                    // OverflowException here. Codes that match no case get no message.
                    switch (Convert.ToUInt16(err))
                    {
                        case (ushort)(IDriver.ErrorCodes.DLL_NOT_INITIALIZED):
                            strErrDescr = T.Get("%DLLRESULT.DLLNOTINITIALIZED%");
                            break;
                        // Plain numeric codes are matched here alongside the named
                        // IDriver.ErrorCodes values; each maps to the translation key shown.
                        case 4:
                            strErrDescr = T.Get("%DLLRESULT.BADPCOPASSWORD%");
                            break;
                        case 5:
                            strErrDescr = T.Get("%DLLRESULT.OFFLINE%");
                            break;
                        case (ushort)(IDriver.ErrorCodes.INTERNAL_ERROR):
                            strErrDescr = T.Get("%DLLRESULT.INTERNALERROR%");
                            break;
                        case 9:
                            strErrDescr = T.Get("%DLLRESULT.PCOBADRESPONSE%");
                            break;
                        case 12:
                            strErrDescr = T.Get("%DLLRESULT.SERIALPORTNOTAVAILABLE%");
                            break;
                        case 18:
                            strErrDescr = T.Get("%DLLRESULT.DLLALREADYOPENED%");
                            break;
                        case 31:
                            strErrDescr = T.Get("%DLLRESULT.UNZIPDLLERROR%");
                            break;
                        case (ushort)(IDriver.ErrorCodes.PCO_NOT_CONNECTED):
                            strErrDescr = T.Get("%DLLRESULT.PCONOTCONNECTED%");
                            break;
                        default:
                            break;
                    }

                }
                else
                {
                    strErrDescr = T.Get("%PLUGIN.UNKNOWNERROR%", "Unknown error");
                }
                if (statusbar != null)
                {
                    if (((Control)statusbar.StatusStripControl).IsHandleCreated)
                    {
                        ((Control)statusbar.StatusStripControl).Invoke(new SetStatusBarTextDelegate(SetStatusBarText), new object[]{"", STATUSBAR_TEXT});
                    }
                    else
                    {
                        ObjectStore.ui.Invoker.Instance.MainInvoke(new SetStatusBarTextDelegate(SetStatusBarText), new object[]{"", STATUSBAR_TEXT});
                    }
                }
            }

            private void localConnection_OnDisconnected()
            {
            }
        #endregion

        /// <summary>
        /// Builds a string from a character buffer, stopping at the first NUL. For example,
        /// {'A','B','\0','C'} gives "AB". A buffer with no NUL is used in full.
        /// </summary>
        private string convertCharArrayToString(char[] array)
        {
            string temp = "";
            for (int i = 0; i < array.Length; i++)
            {
                if (array[i] == 0)
                    break;
                temp = temp + array[i];
            }
            return temp;
        }

        #region Drv
        /// <summary>
        /// Chooses the checksum table from the 2CF that matches the data option: the txt table for
        /// Model and the E2PROM table for Key. For Rs485, TLAN and any other option it returns
        /// without touching the driver, so the checksum positions set earlier stay in place.
        /// </summary>
        public void SetCheckSum(File2CF f2cf, Config.Store.DataOption dataOption)
        {
            Dictionary<string, File2CFHelper.HighLevel.CF.Checksum> chks;
            switch (dataOption)
            {
                case Config.Store.DataOption.Model:
                    chks = f2cf.File_Txt_informations.Checksums;
                    break;
                case Config.Store.DataOption.Key:
                    chks = f2cf.E2PROM_informations.Checksums;
                    break;
                case Config.Store.DataOption.Rs485:
                case Config.Store.DataOption.TLAN:
                default:
                    return;
            }
            SetCheckSum(chks);
            
        }
        
        /// <summary>
        /// Clears the driver's checksum list, then registers each checksum's parameter range,
        /// checksum address and checksum length. An empty table leaves the driver with no checksum
        /// positions.
        /// </summary>
        private void SetCheckSum(Dictionary<string, File2CFHelper.HighLevel.CF.Checksum> chks)
        {
            this.driver.Reset_Checksum_Position();
            foreach (File2CFHelper.HighLevel.CF.Checksum chk in chks.Values)
            {
                driver.Set_Checksum_Position(chk.ParametersAddress, chk.ParametersLength, chk.ChecksumAddress, (Byte)chk.ChecksumLength);
            }
        }
            
        
        /// <summary>
        /// Chooses the configuration table from the 2CF that matches the data option: the txt table
        /// for Model, E2PROM for Key, and the general table for Rs485 and TLAN. An unlisted option
        /// leaves the packet size unchanged.
        /// </summary>
        public void SetPacketSize(File2CF f2cf, Config.Store.DataOption dataOption)
        {
            Dictionary<string, File2CFHelper.HighLevel.CF.Configuration> configs;
            switch (dataOption)
            {
                case Config.Store.DataOption.Model:
                    configs = f2cf.File_Txt_Configurations;
                    break;
                case Config.Store.DataOption.Key:
                    configs = f2cf.E2PROM_Configurations;
                    break;
                case Config.Store.DataOption.Rs485:
                case Config.Store.DataOption.TLAN:
                    configs = f2cf.Configurations;
                    break; 
                default:
                    return;
            } 
            SetPacketSize(configs);
        }
        
        /// <summary>
        /// Only the first configuration in the table is applied, because the loop breaks after one
        /// pass. An empty table leaves the driver's parameter-set size unchanged.
        /// </summary>
        private void SetPacketSize(Dictionary <string, File2CFHelper.HighLevel.CF.Configuration> confs)
        {
            foreach (File2CFHelper.HighLevel.CF.Configuration conf in confs.Values)
            {
                driver.Set_ParametersSetSize(conf.Size);
                break;
            }
        }

        /// <summary>
        /// The driver calls this with a message code. Whatever the code, it clears bWait, which
        /// ends the wait loop in Connect.
        /// </summary>
        private void CallBackMsg(UInt16 code)
        {
            bWait = false;
        }

        /// <summary>
        /// Opens the driver on comPort at the address from Config.ConfigStore, passing zero for the
        /// other driver arguments. If the open succeeds and TimeDemanding has set bWait, it polls
        /// every 100 ms. It stops when CallBackMsg clears the flag, or when the Timeout budget runs
        /// out, in which case it disconnects using the address argument and returns 3. With a
        /// Timeout of 3000, that is 30 polls. Any other driver result is returned as it is.
        /// </summary>
        public int Connect( string comPort,
                    string password,
                    UInt16 size,
                    UInt16 count,
                    uint address,
                    uint iniBaud,
                    byte longSpace)
        {
            UInt16 nRes;

            nRes = Driver.Connect_Device(comPort, "", 0, 0, (uint)Config.ConfigStore.CommunicationAddress, 0, 0);
            if (nRes == 0)
            {
                uint localTimeout = uiTimeout;
                //wait for callback...
                while (bWait == true)
                {
                    System.Threading.Thread.Sleep(100);
                    localTimeout -= 100;
                    if (localTimeout == 0)
                    {
                        //Com port timeout 
                        Driver.Disconnect_Device(address, true);
                        return 3;//timeout
                    }
                }
            }
            return nRes;
        }

        /// <summary>
        /// Setting true before Connect makes Connect wait for the driver callback. Setting false
        /// skips the wait, which is how the txt load and save paths use it.
        /// </summary>
        public bool TimeDemanding
        {
            set
            {
                bWait = value;
            }
        }
        /// <summary>
        /// Sets the wait budget in milliseconds that Connect uses while TimeDemanding is on.
        /// </summary>
        public uint Timeout
        {
            set
            {
                uiTimeout = value;
            }
        }



        #endregion
        
        #region File 2CF management

        /// <summary>
        /// The data-page openers call this first and stop when it returns false. On failure it also
        /// shows a message box and switches to the Home page.
        /// </summary>
        private bool File2CFIsValid()
        {
            // Any status other than Valid shows the error and returns to Home.
            if (Config.ConfigStore.File2CFStatus != Config.Store.file2xxStatus.Valid)
            {
                MessageBox.Show(
                    T.Get("%PLUGIN.FILE2CFINVALIDMSG%", "File 2CF is not valid or not found. Please select a valid 2CF file before using Commissioning Tools."),
                    T.Get("%PLUGIN.FILE2CFINVALID%", "File 2CF not valid or not found"), 
                    MessageBoxButtons.OK, 
                    MessageBoxIcon.Error);
                ShowCommissioningHome();
                 return false;
            }
            return true;
        }
        
        /// <summary>
        /// Asks for a 2CF in the default 2CF folder. On OK it stores the path, closes every page
        /// except Home, and points the 2CD path at the file with the same name beside it, so
        /// "dir\model.2cf" gives "dir\model.2cd". The result comes from Config.ConfigStore.File2CF,
        /// not from the dialog, so a cancel still returns true when a 2CF was loaded earlier.
        /// </summary>
        public bool Open2CF()
        {
            Util.LogIt(Util.LogLevel.Normal, "MPXProPlugin.Open2CF");
            OpenFileDialog open2cf = new OpenFileDialog();

            open2cf.CheckFileExists = true; 
            open2cf.DefaultExt = ".2cf";
            open2cf.Filter = T.Get("%PLUGIN.FILE2CF%", "File 2cf") + " (*.2cf)|*.2cf";
            open2cf.InitialDirectory = Config.ConfigStore.File2CFDefaultDir;
            open2cf.Multiselect = false;
            open2cf.RestoreDirectory = true;
            open2cf.Title = T.Get("%PLUGIN.OPEN2CF%", "Open 2CF file");

            if (open2cf.ShowDialog() == DialogResult.OK)
            {
                string file2cf = open2cf.FileName;
                Config.ConfigStore.File2CFPath = file2cf;

                #region Test-2cd
                // Open pages are closed before the 2CD path changes, so no page stays open over
                // the new file pair.
                CloseAllModules("CommissioningMPXPro.Home");
                Config.ConfigStore.File2CDPath = Path.Combine(Path.GetDirectoryName(file2cf), Path.GetFileNameWithoutExtension(file2cf) + ".2cd");
                #endregion
                
            }

            if (Config.ConfigStore.File2CF != null)
            {
                return true;
            }
            
            return false;
        }

        /// <summary>
        /// Asks for a 2CD on its own. The stored path is rebuilt from the chosen file's folder and
        /// base name plus ".2cd". As with Open2CF, the result depends on Config.ConfigStore.File2CD
        /// rather than on the dialog.
        /// </summary>
        public bool Open2CD()
        {
            Util.LogIt(Util.LogLevel.Normal, "MPXProPlugin.Open2CD");
            OpenFileDialog open2cf = new OpenFileDialog();

            open2cf.CheckFileExists = true; 
            open2cf.DefaultExt = ".2cd";
            open2cf.Filter = T.Get("%PLUGIN.FILE2CD%", "File 2cd") + " (*.2cd)|*.2cd";
            open2cf.InitialDirectory = Config.ConfigStore.File2CFDefaultDir;
            open2cf.Multiselect = false;
            open2cf.Title = T.Get("%PLUGIN.OPEN2CF%", "Open 2CD file");
            open2cf.RestoreDirectory = true;
            if (open2cf.ShowDialog() == DialogResult.OK)
            {
                string file2cd = open2cf.FileName;

                #region Test-2cd
                Config.ConfigStore.File2CDPath = Path.Combine(Path.GetDirectoryName(file2cd), Path.GetFileNameWithoutExtension(file2cd) + ".2cd");
                CloseAllModules("CommissioningMPXPro.Home");
                #endregion
            }

            if (Config.ConfigStore.File2CD != null)
            {
                return true;
            }
            
            return false;
        }

        /// <summary>
        /// Asks for a workspace file and passes it to Open2CW(string). Cancelling changes nothing.
        /// </summary>
        public void Open2CW()
        {
            Util.LogIt(Util.LogLevel.Normal, "MPXProPlugin.Open2CW");
            OpenFileDialog open2cw = new OpenFileDialog();

            open2cw.CheckFileExists = true; 
            open2cw.DefaultExt = ".2cw";
            open2cw.Filter = T.Get("%PLUGIN.FILE2CW%", "File 2cw") + " (*.2cw)|*.2cw";
            open2cw.Multiselect = false;
            open2cw.Title = T.Get("%PLUGIN.OPEN2CW%", "Open 2CW (Workspace) file");
            open2cw.RestoreDirectory = true;
            if (open2cw.ShowDialog() == DialogResult.OK)
            {
                Open2CW(open2cw.FileName);
            }
        }

        /// <summary>
        /// Stores the workspace path first, then needs a var manager; if none can be built, the
        /// path is cleared. A valid workspace is applied to the var manager. Its custom entries
        /// then restore the access level, autologon and model selection, and every open module
        /// refreshes. An invalid workspace is reported, nothing is applied, and the path is
        /// cleared.
        /// </summary>
        public void Open2CW(string filename)
        {
            Config.ConfigStore.File2CWPath = filename;
            if (!InitVarManager())
            {
                Config.ConfigStore.File2CWPath = "";
                return;
            }
            {
                if (IsValidWorkspace(Config.ConfigStore.File2CW))
                {
                    varManager.ApplyWorkspace(Config.ConfigStore.File2CW);
                    GetCustoms(Config.ConfigStore.File2CW);
                    varManager.AccessLevel = Config.ConfigStore.UserAccessLevel;
                    Config.ConfigStore.UserChangedFW = false; // Loading a workspace the firmware version was memorized
                    
                    foreach (IDocumentView doc in GetCurrentDocs())
                    {
                        IModule module = doc as IModule;
                        if (module != null)
                        {
                            // InitMainSetup runs inside the loop, once for each open module, so
                            // with no modules open the default setup is not created here.
                            this.InitMainSetup();
                            module.UpdateWorkspace();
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
        }

        /// <summary>
        /// An empty customs table leaves the config unchanged. Otherwise all three MPXPro keys must
        /// be present, because the dictionary indexer throws for a missing key. The model name then
        /// drives the family, class, firmware and model indices in that order, each lookup using
        /// the indices found before it, and finally the txt file.
        /// </summary>
        public void GetCustoms(File2CD file2cw)
        {
            Dictionary<string, Custom> customs = file2cw.Customs;
            if (customs.Count == 0)
                return;
            // int.Parse throws for a value that is not a number, and Convert.ToBoolean throws for
            // anything other than true or false text.
            Config.ConfigStore.UserAccessLevel = int.Parse(customs["MPXPro.AccessLevel"].Value);
            Config.ConfigStore.Autologon = Convert.ToBoolean(customs["MPXPro.Autologon"].Value);
            Config.ConfigStore.ModelName = customs["MPXPro.ModelName"].Value;
            Config.ConfigStore.FamilyIndex = modelsManager.GetFamilyIndex(Config.ConfigStore.ModelName);
            Config.ConfigStore.ClassIndex = modelsManager.GetClassIndex(Config.ConfigStore.ModelName, Config.ConfigStore.FamilyIndex);
            Config.ConfigStore.FirmwareIndex = modelsManager.GetFirmwareIndex(Config.ConfigStore.ModelName,
                                                                            Config.ConfigStore.FamilyIndex,
                                                                            Config.ConfigStore.ClassIndex);
            Config.ConfigStore.ModelIndex = modelsManager.GetModelIndex(Config.ConfigStore.ModelName,
                                                                        Config.ConfigStore.FamilyIndex,
                                                                        Config.ConfigStore.ClassIndex,
                                                                        Config.ConfigStore.FirmwareIndex);
            Config.ConfigStore.ModelTxtFile = modelsManager.GetTxtFile(Config.ConfigStore.ModelName);
        }

        /// <summary>
        /// Writes the workspace (2CW). Save As, or having no known path, brings up the save dialog.
        /// Otherwise the current path is overwritten.
        /// </summary>
        public void Save2CW(bool saveAs)
        {
            Util.LogIt(Util.LogLevel.Normal, "MPXProPlugin.Save2CW SaveAs:{0}", saveAs);
            // Only the Model data source needs a chosen model and unchanged firmware before
            // saving. Device-based sources skip this check.
            if (Config.ConfigStore.DataSource == Config.Store.DataOption.Model)
            {
                if (Config.ConfigStore.ModelName == "" || Config.ConfigStore.UserChangedFW == true)
                {
                    MessageBox.Show(
                        T.Get("%PLUGIN.SELECTMODELBEFORESAVE%", "No model has been selected or release firmware was changed. Please select a model before to save project"),
                        T.Get("%PLUGIN.SELECTMODELBEFORESAVETITLE%", "Select model before save"),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                    return;
                }
            }

            string filename = "";
            // A null or empty path counts as no workspace yet. Cancelling the dialog returns
            // without writing anything.
            if (saveAs || Config.ConfigStore.File2CWPath == null || Config.ConfigStore.File2CWPath == "")
            {
                SaveFileDialog save2cw = new SaveFileDialog();
                save2cw.DefaultExt = ".2cw";
                save2cw.Filter = T.Get("%PLUGIN.FILE2CW%", "File 2cw") + " (*.2cw)|*.2cw";
                save2cw.Title = T.Get("%PLUGIN.SAVE2CW%", "Save 2CW (Workspace) file");
                save2cw.RestoreDirectory = true;
                if (save2cw.ShowDialog() == DialogResult.OK)
                {
                    filename = save2cw.FileName;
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

            // The var manager builds the workspace from the current 2CD. This plugin's custom
            // entries are added to it before it is written.
            File2CD aFile2CD = varManager.FillWorkspace(Config.ConfigStore.File2CD);
            SaveCustoms(aFile2CD);
            aFile2CD.Save(filename);
            // A new file is taken as the workspace once it exists (the path takes valid files only).
            Config.ConfigStore.File2CWPath = filename;
        }

        /// <summary>
        /// A null file is invalid. A file with no custom entries is valid. Otherwise every custom
        /// entry must belong to the app "MPXPro", and the first entry from another app makes the
        /// file invalid.
        /// </summary>
        private bool IsValidWorkspace(File2CD file2cw)
        {
            bool isOK = false;
            if (file2cw != null)
            {
                if (file2cw.Customs.Count == 0)
                {
                    isOK = true;
                }
                else
                {
                    isOK = true;
                    foreach (Custom custom in file2cw.Customs.Values)
                    {
                        if (custom.App != "MPXPro")
                        {
                            isOK = false;
                            break;
                        }
                    }
                }
            }
            return isOK;
        }
        
        /// <summary>
        /// Stores three entries under the app MPXPro. Since DOC_ACCESSLEVEL is "AccessLevel", the
        /// keys are MPXPro.AccessLevel, MPXPro.ModelName and MPXPro.Autologon, which are exactly
        /// the keys GetCustoms reads back.
        /// </summary>
        private void SaveCustoms(File2CD file2cw)
        {
            SetCustom(file2cw, "MPXPro", CommissioningMPXPro.MPXProPlugin.DOC_ACCESSLEVEL, Config.ConfigStore.UserAccessLevel.ToString());
            SetCustom(file2cw, "MPXPro", "ModelName", Config.ConfigStore.ModelName);
            SetCustom(file2cw, "MPXPro", "Autologon", Config.ConfigStore.Autologon.ToString()); 
        }
        
        /// <summary>
        /// The key is app + "." + name, or just name when app is empty. A new key adds a Custom. An
        /// existing key only has its Value replaced, and its App and Name stay as they were.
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
                Custom custom = new Custom();
                custom.App = app;
                custom.Name = name;
                custom.Value = value;
                file2cw.Customs.Add(key, custom);
            }
            else
            {
                file2cw.Customs[key].Value = value;
            }
        }

        #endregion

        #region SaveObject/LoadObject

        /// <summary>
        /// Serialises obj with the SOAP formatter into a new or truncated file. Any failure shows
        /// the exception message and returns false. The stream is closed on every path.
        /// </summary>
        private bool SaveObject(string filename, object obj)
        {
            Util.LogIt(Util.LogLevel.Debug, "MPXProPlugin.SaveObject Filename:{0}", filename);
            Stream fStream = null;
            try
            {
                fStream = File.Open(filename, FileMode.Create);
                SoapFormatter formatter = new SoapFormatter();
                formatter.Serialize(fStream, obj);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }
            finally
            {
                if (fStream != null)
                {
                    fStream.Close();
                }
            }
            return true;
        }

        /// <summary>
        /// Reads one SOAP-serialised object into obj. A failure returns false without a message and
        /// leaves obj as the caller passed it. The stream is closed on every path.
        /// </summary>
        private bool LoadObject(string filename, ref object obj)
        {
            Util.LogIt(Util.LogLevel.Debug, "MPXProPlugin.LoadObject Filename:{0}", filename);
            Stream fStream = null;
            try
            {
                fStream = File.Open(filename, FileMode.Open);
                SoapFormatter formatter = new SoapFormatter();
                obj = formatter.Deserialize(fStream);
            }
            catch (Exception ex)
            {
                return false;
            }
            finally
            {
                if (fStream != null)
                {
                    fStream.Close();
                }
            }
            return true;
        }
        
        /// <summary>
        /// Writes Config.ConfigStore to cfg.xml in a per-context folder under a fixed subfolder of
        /// the user's application-data folder, creating both folder levels if needed. Valid is set
        /// to true just before serialising, so every saved store carries it.
        /// </summary>
        private bool SaveCfg()
        {
            Util.LogIt(Util.LogLevel.Detailed, "MPXProPlugin.SaveCfg");

            string filename = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "PRIBERO");
            if (!Directory.Exists(filename))
            {
                Directory.CreateDirectory(filename);
            }
            
            filename = Path.Combine(filename, context);
            if (!Directory.Exists(filename))
            {
                Directory.CreateDirectory(filename);
            }
            filename = Path.Combine(filename, "cfg.xml");
            
            Config.ConfigStore.Valid = true;
            
            return this.SaveObject(filename, Config.ConfigStore);
        }

        /// <summary>
        /// Reads from the same path that SaveCfg writes. If the file is missing, it returns false
        /// and the store keeps its current contents. If LoadObject fails, obj is still a plain
        /// object, so the cast throws and the catch logs it; the store is again left unchanged.
        /// </summary>
        private bool LoadCfg()
        {
            Util.LogIt(Util.LogLevel.Detailed, "MPXProPlugin.LoadCfg");
            bool lRet = false;

            string filename = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "PRIBERO");
            filename = Path.Combine(filename, context);
            filename = Path.Combine(filename, "cfg.xml");

            if (File.Exists(filename))
            {
                try
                {
                    object obj = new object();
                    lRet = this.LoadObject(filename, ref obj);
                    Config.ConfigStore = (Config.Store)obj;
                }
                catch (Exception ex)
                {
                    Util.LogIt(Util.LogLevel.Critic, "MPXProPlugin.LoadCfg ({0})", ex.Message);
                }
            }

            return lRet;
        }
        #endregion

        #region Open/Save Model

        /// <summary>
        /// Imports a custom model from a zip or a plain txt. A zip is unpacked into a fresh
        /// temporary folder, then each txt inside is imported as a model and each 2cf as firmware.
        /// Cancelling the file dialog or the password prompt returns true; only failed unpacking
        /// steps or imports return false.
        /// </summary>
        private bool OpenCustomModel()
        {
            Util.LogIt(Util.LogLevel.Normal, "MPXProPlugin.OpenCustomModel");
            bool res = true;

            OpenFileDialog open = new OpenFileDialog();
            open.CheckFileExists = true;
            open.DefaultExt = ".zip";
            open.Filter = T.Get("%PLUGIN.MODELZIPFILE%", "MPXPro Model zip file") + " (*.zip)|*.zip|" + T.Get("%PLUGIN.MODELFILE%", "MPX Pro Model File") + " (*.txt)|*.txt";
            open.InitialDirectory = Application.StartupPath;
            open.Multiselect = false;
            open.Title = T.Get("%PLUGIN.OPENMODEL%", "Open MPXPro Model file");

            if (open.ShowDialog() == DialogResult.OK)
            {
                string filename = open.FileName;
                if (Path.GetExtension(filename).ToLower() == ".zip")
                {
                    // Unzipping is first tried with an empty password. Each failure asks for a
                    // password and tries again, so the loop ends only on success or when the user
                    // cancels.
                    string password = "";
                    
                    // Create temp dir
                    string unzippedFilesDir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
                    // The random folder name is not expected to exist. If it does, it is deleted,
                    // and if it is still there a timestamp suffix gives another name.
                    if (Directory.Exists(unzippedFilesDir))
                    {
                        Directory.Delete(unzippedFilesDir, true);
                    }
                    if (Directory.Exists(unzippedFilesDir))
                    {
                        unzippedFilesDir += DateTime.Now.ToString("yyyyMMddhhmmss");
                    }
                    Directory.CreateDirectory(unzippedFilesDir);
                    
                    ZipLibraryWrapper aZipLibrary = new ZipLibraryWrapper();
                    while (true)
                    {
                        try
                        {
                            aZipLibrary.UnZip(filename, unzippedFilesDir, password);
                            break;
                        }
                        catch(Exception)
                        {
                            SimpleTextEditor askForPass = new SimpleTextEditor();
                            askForPass.Password = true;
                            askForPass.Question = T.Get("%PLUGIN.PASSWORD%", "Password");
                            askForPass.Value = "";
                            askForPass.Location = Util.GetSafeWinLocation(askForPass, System.Windows.Forms.Control.MousePosition);
                            if (askForPass.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                            {
                                password = askForPass.Value;
                            }
                            else
                            {
                                Directory.Delete(unzippedFilesDir, true);
                                return true; // Not an error... only abort operations
                            }
                        }
                    }
                        
                    // Call on model and firmware managers
                    string[] modelFiles = Directory.GetFiles(unzippedFilesDir, "*.txt");
                    // Models are imported before 2CF files. The first failed import returns false
                    // at once.
                    foreach(string aModelFile in modelFiles)
                    {
                        res = modelsManager.ImportCustomModel(aModelFile);
                        if (!res) return false;
                    }
                    string[] cfFiles = Directory.GetFiles(unzippedFilesDir, "*.2cf");
                    foreach(string a2cfFile in cfFiles)
                    {
                        res = fwManager.Import2CF(a2cfFile);
                        if (!res) return false;
                    }
                    
                    Directory.Delete(unzippedFilesDir, true);
                }
                else
                {
                    // A plain txt goes straight to the model importer, and its result is returned.
                    res = modelsManager.ImportCustomModel(filename);
                }
            }

            return res;
        }

        /// <summary>
        /// Asks for a target file, refreshes the current page if it is a Panel, writes the file,
        /// and reports the outcome in a message box. Cancelling the dialog returns false with no
        /// message.
        /// </summary>
        public bool SaveTxt()
        {
            SaveFileDialog save = new SaveFileDialog();
            save.DefaultExt = ".txt";
            save.Filter = T.Get("%PLUGIN.MODELFILE%", "Model File txt") + " (*.txt)|*.txt";
            save.Title = T.Get("%PLUGIN.SAVEMODEL%", "Save Model file txt");
            
            bool res = false;
            if (save.ShowDialog() == DialogResult.OK)
            {
                string filename = save.FileName;
                Panel panel = GetCurrentDoc() as Panel;
                if (panel != null)
                {
                    panel.Refresh();
                }
                res = SaveTxt(filename);
                if (res)
                {
                    MessageBox.Show(T.Get("%PLUGIN.MSG_SAVETXTOK%", "File saved correctly"), T.Get("%PLUGIN.SAVETXTOK%", "Save txt Ok"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    MessageBox.Show(T.Get("%PLUGIN.MSG_SAVETXTFAILED%", "Unable to save file correctly"), T.Get("%PLUGIN.SAVETXTFAILED%", "Save txt Failed"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

            return res;

        }
        
        /// <summary>
        /// Writes every bank of Config.ConfigStore into a model txt through the driver's file
        /// protocol. Each bank is written in turn, and for each variable present in the bank the
        /// value, visibility, uploadability and first-startup attribute are written at their Model
        /// addresses. The writes are then flushed and the device disconnected. The first non-zero
        /// driver result returns false at once. The progress window is disposed in every case.
        /// </summary>
        public bool SaveTxt(string filename)
        {
            // An existing file is removed first, so the driver writes a new file.
            if (File.Exists(filename))
            {
                File.Delete(filename);
            }
            
            Progress progress    = new Progress();
            progress.AutoProgress    = false;
            progress.EnableESC = false;
            progress.Title       = T.Get("%PLUGIN.SAVING%", "Saving") + @" ...";
            progress.Show();
            try
            {
                // These three driver settings choose the file protocol, the target name and a file
                // source. Each must return 0 before Connect is called.
                if (this.driver.Set_Communication_Protocol((UInt16)IDriver.CommunicationProtocol.File) != 0)
                {
                    return false;
                }

                if (this.driver.SetFilename(filename) != 0)
                {
                    return false;
                }

                if (this.driver.SetSourceType((UInt16)IDriver.SourceType.File) != 0)
                {
                    return false;
                }

                // No callback wait is used here, so Connect returns as soon as the driver opens
                // the file.
                TimeDemanding = false;
                if (Connect(
                    "",
                    "",
                    0,
                    0,
                    (uint)Config.ConfigStore.CommunicationAddress,
                    0,
                    0) != 0)
                {
                    return false;
                }
                
                // The packet size and checksum positions come from the 2CF's model (txt) tables,
                // and they are set before any variable is written.
                SetPacketSize(Config.ConfigStore.File2CF, Config.Store.DataOption.Model);
                SetCheckSum(Config.ConfigStore.File2CF, Config.Store.DataOption.Model);
                
                UInt16 res;
                //Write config sets
                int x = Config.ConfigStore.Banks.Count;
                int y = 0;
                foreach (Bank f in Config.ConfigStore.Banks.Values)
                {
                    // The title shows which bank is being written; for example, the second of
                    // three banks gives "Saving (2/3) ...".
                    progress.Title       = T.Get("%PLUGIN.SAVING%", "Saving")+@" ("+(y+1).ToString()+@"/"+(x).ToString()+@") ...";
                    // Each bank is written as its own config set, chosen by the bank's BankNR.
                    res = this.driver.Set_Current_ConfigSet((byte)f.BankNR);
                    if (res != 0)
                    {
                        return false;
                    }
                    
                    int cont = 0;
                    int count = this.VarManager.GetVarCount();
                    foreach (VariableData var in varManager.GetVariables().Values)
                    {
                        // Variables missing from the bank are skipped. For a variable that is
                        // present, each of the four fields is written only if the config store
                        // gives it a non-negative Model address.
                        VarArray.Variable data = f.GetVardata(var.Name);
                        if (data != null)
                        {
                            int address;
                            address = Config.ConfigStore.GetAddress(var, Config.Store.DataOption.Model);
                            if (address >= 0)
                            {
                                res = this.driver.Set_VariableEx(    address, 
                                                                    (byte)var.Length,
                                                                    (byte)var.BitPosition,
                                                                    (byte)var.Dimension,
                                                                    var.Signed,
                                                                    (uint)data.WValue);
                                if (res != 0)
                                {
                                    return false;
                                }
                            }
                            
                            int addressVisibility;
                            addressVisibility = Config.ConfigStore.GetVisibilityAddress(var, Config.Store.DataOption.Model);
                            if (addressVisibility >= 0)
                            {
                                res = driver.Set_Visibility( addressVisibility,
                                                            (byte)var.VisibilityLength,
                                                            (byte)var.VisibilityBitPosition,
                                                            (UInt16)data.WVisibility);
                                if (res != 0)
                                {
                                    return false;
                                }
                            }
                            
                            int addressUploadability;
                            addressUploadability = Config.ConfigStore.GetUploadabilityAddress(var, Config.Store.DataOption.Model);
                            if (addressUploadability >= 0)
                            {
                                res = driver.Set_Uploadability( addressUploadability,
                                                                (byte)var.UploadabilityLength,
                                                                (byte)var.UploadabilityBitPosition,
                                                                (UInt16)data.WUploadability);
                                if (res != 0)
                                {
                                    return false;
                                }
                            }

                            int addressFirstStartup = Config.ConfigStore.GetFirstStartupAddress(var, Config.Store.DataOption.Model);
                            if (addressFirstStartup >= 0)
                            {
                                res = driver.Set_Attribute( addressFirstStartup,
                                                            (byte)var.FirstStartupLength,
                                                            (byte)var.FirstStartupBitPosition,
                                                            (UInt16)data.WFirstStartup);
                                if (res != 0)
                                {
                                    return false;
                                }
                            }
                        }
                        // Progress is the share of this bank's variables done so far. It starts at
                        // 0 and restarts for each bank. With 200 variables, the 50th one shows 49
                        // * 100 / 200 = 24 percent.
                        progress.ProgressValue = (cont * 100)/count;
                        progress.Refresh();
                        cont++;
                    }
                    y++;
                }
                
                // Flush commits the queued writes. Once every set call has succeeded, the flush
                // result alone decides the return value.
                res = this.driver.Flush_Variables();
                
                // The device is disconnected after the flush, whatever the flush returned.
                driver.Disconnect_Device((uint)Config.ConfigStore.CommunicationAddress, false);
                return (res == 0);
            }
            finally
            {
                // The progress window is disposed on every return path, including the early ones.
                if (progress != null)
                {
                    progress.Dispose();
                }
            }
        }
        
        /// <summary>
        /// Asks for a model txt, refreshes the current page if it is a Panel, loads the file, and
        /// reports the outcome in a message box. Cancelling returns false with no message.
        /// </summary>
        public bool OpenTxt()
        {
            OpenFileDialog open = new OpenFileDialog();
            open.CheckFileExists = true;
            open.DefaultExt = ".txt";
            open.Filter = T.Get("%PLUGIN.MODELFILE%", "Model Template txt file") + " (*.txt)|*.txt";
            open.InitialDirectory = Application.StartupPath;
            open.Multiselect = false;
            open.Title = T.Get("%PLUGIN.OPENMODEL%", "Open Model template txt file");

            bool res = false;
            if (open.ShowDialog() == DialogResult.OK)
            {
                string filename = open.FileName;
                Panel panel = GetCurrentDoc() as Panel;
                if (panel != null)
                {
                    panel.Refresh();
                }
                res = OpenTxt(filename);
                if (res)
                {
                    MessageBox.Show(T.Get("%PLUGIN.MSG_LOADTXTOK%", "File load correctly"), T.Get("%PLUGIN.LOADTXTOK%", "Load txt Ok"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    MessageBox.Show(T.Get("%PLUGIN.MSG_LOADTXTFAILED%", "Unable to load file correctly"), T.Get("%PLUGIN.LOADTXTFAILED%", "Load txt Failed"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            
            return res;
        }

        /// <summary>
        /// Loads a model txt into the banks. First it connects to the file, reads its firmware and
        /// hardware, and switches to the matching 2CF, asking the user if that 2CF differs from the
        /// current one. It then rebuilds the var manager and sizes the banks from the file's
        /// bank-count variable. Next it reads each bank's values and attributes and verifies the
        /// checksum. It returns true only when the checksum check passes. A non-zero driver result
        /// or a refusal returns false at the point where it occurs.
        /// </summary>
        public bool OpenTxt(string filename)
        {
            Progress progress    = new Progress();
            progress.AutoProgress    = true;
            progress.EnableESC = false;
            progress.Title       = T.Get("%PLUGIN.LOADING%", "Loading") + @" ...";
            progress.Show();
            try
            {
                UInt16 res;
                #region Comm & ConnectDevice
                if (this.driver.Set_Communication_Protocol((UInt16)IDriver.CommunicationProtocol.File) != 0)
                {
                    return false;
                }

                if (this.driver.SetFilename(filename) != 0)
                {
                    return false;
                }

                if (this.driver.SetSourceType((UInt16)IDriver.SourceType.File) != 0)
                {
                    return false;
                }

                TimeDemanding = false;
                if (Connect(
                    "",
                    "",
                    0,
                    0,
                    (uint)Config.ConfigStore.CommunicationAddress,
                    0,
                    0) != 0)
                {
                    return false;
                }
                #endregion
                #region Fw check
                // The firmware and hardware read from the file choose the matching 2CF through
                // fwManager. An empty result means no 2CF supports that pair.
                string firmware = "";
                res = this.driver.Get_Firmware_Version(ref firmware);
                if (res != 0)
                {
                    return false;
                }
                
                string hardware = "";
                res = this.driver.Get_Hardware_Type(ref hardware);
                if (res != 0)
                {
                    return false;
                }

                string f2cf = fwManager.Get2CF(firmware, hardware);
                #endregion
                if (f2cf != "")
                {
                    #region Switch to txt's f2cf
                    // The paths are compared without regard to case. A different 2CF needs the
                    // user's confirmation; accepting clears the model txt and marks the firmware
                    // as changed by the user.
                    if (Config.ConfigStore.File2CFPath.ToLower() != f2cf.ToLower())
                    {
                        DialogResult res2 = MessageBox.Show(T.Get("%PLUGIN.FIRMWAREDIFFERENT%", "Firmware version or hardware type " +
                         "of txt file are different from actual selected model. If you continue a new configuration that " +
                         "support that firmware and hardware type will be loaded"),
                            T.Get("%PLUGIN.CONTINUE%", 
                                "Continue?"), 
                            MessageBoxButtons.YesNo, 
                            MessageBoxIcon.Question);
                        if (res2 == DialogResult.No)
                        {
                            return false;
                        }
                        Config.ConfigStore.ModelTxtFile = "";
                        Config.ConfigStore.UserChangedFW = true;
                    }
                    #endregion
                    #region Set current file2cf
                    // Allows opening a file with a different geometry
                    Config.ConfigStore.File2CFPath = f2cf;
                    // The 2CD beside the 2CF, by its extension.
                    Config.ConfigStore.File2CDPath = Path.ChangeExtension(f2cf, ".2cd");
                    // Packet size and checksum positions are set again after the path switch, from
                    // Config.ConfigStore.File2CF, so they follow the 2CF just selected.
                    SetPacketSize(Config.ConfigStore.File2CF, Config.Store.DataOption.Model);
                    SetCheckSum(Config.ConfigStore.File2CF, Config.Store.DataOption.Model);
                    #endregion
                    #region Reload varmanager
                    // The access level is saved and restored around the reload, which rebuilds the
                    // manager from the new files without a dialog.
                    int accessLevel = varManager.AccessLevel;
                    InitVarManager(true, false);
                    SetAccessLevel(accessLevel);
                    #endregion
                    // The file is opened through the driver now that the packet size and checksums
                    // match the selected 2CF. A non-zero result returns false.
                    if (driver.OpenFile(filename) == 0)
                    {
                        #region Get banks count
                        // If the bank-count variable is unknown to the manager, the banks already
                        // in the store are used unchanged.
                        VariableData aVar = varManager.GetVarData(Config.ConfigStore.NrBankVarName);
                        if (aVar != null)
                        {
                            //Select Config Set
                            res = this.driver.Set_Current_ConfigSet((byte)0);
                            if (res != 0)
                            {
                                return false;
                            }

                            int address;                            
                            address = Config.ConfigStore.GetAddress(aVar, Config.Store.DataOption.Model);
                            UInt32 tmpBanksNr;
                            res = driver.Get_VariableEx(address,
                                                     (byte)aVar.Length,
                                                     (byte)aVar.BitPosition,
                                                     (byte)aVar.Dimension,
                                                     aVar.Signed,
                                                     out tmpBanksNr
                                                     );
                            if (res != 0)
                            {
                                return false;
                            }
                            // The store is sized to nrBanks + 1 banks. For example, a stored 2
                            // gives 3 banks, added one at a time or removed from the end.
                            int nrBanks = GenericValue.ToInt(tmpBanksNr, aVar);
                            
                            
                            // BanksNR takes the bank count as it is before the resize loops below,
                            // and the read loop further down runs up to BanksNR.
                            Config.ConfigStore.BanksNR = Config.ConfigStore.Banks.Count;

                            while (Config.ConfigStore.Banks.Count < nrBanks + 1)
                            {
                                // AddBank returns -1 when no more banks are allowed. After a
                                // message, the remaining banks are skipped.
                                if (Bank.AddBank(varManager) == -1)
                                {
                                    MessageBox.Show(
                                        T.Get("%PLUGIN.FILECONTAINSTOOMUCHBANKS%", "File contains more banks than max number of banks allowed. Exceeding banks will be skipped."));
                                    break;
                                }
                            }
                            while (Config.ConfigStore.Banks.Count > nrBanks + 1)
                            {
                                // Extra banks are removed from the highest index downward.
                                Bank.RemoveBank(Config.ConfigStore.Banks.Count - 1);
                            }
                        }
                        #endregion

                        //Read config sets
                        progress.AutoProgress        = false;
                        // Banks are read one config set at a time, with the config-set number
                        // equal to the bank index.
                        for (int x = 0; x < Config.ConfigStore.BanksNR; x++)
                        {
                            Bank tmpBank = Config.ConfigStore.Banks[x];
                            //Select Config Set
                            res = this.driver.Set_Current_ConfigSet((byte)x);
                            if (res != 0)
                            {
                                return false;
                            }
                             
                            // The title shows the bank being read, for example "Loading (1/3) ..."
                            // for the first of three.
                            progress.Title      = T.Get("%PLUGIN.LOADING%", "Loading") +@" ("+(x+1).ToString()+@"/"+(Config.ConfigStore.BanksNR).ToString()+@") ...";
                            int cont = 0;
                            int count = varManager.GetVarCount();
                            foreach (VariableData var in varManager.GetVariables().Values)
                            {
                                // A variable with no Model address keeps its default value.
                                int value = (int)var.Default;
                                int address;
                                address = Config.ConfigStore.GetAddress(var, Config.Store.DataOption.Model);
                                if (address >= 0)
                                {
                                    UInt32 tmpValue;
                                    res = this.driver.Get_VariableEx(address, 
                                                                    (byte)var.Length,
                                                                    (byte)var.BitPosition,
                                                                    (byte)var.Dimension, 
                                                                    var.Signed, 
                                                                    out tmpValue);
                                    if (res != 0)
                                    {
                                        return false;
                                    }
                                    value = GenericValue.ToInt(tmpValue, var);                                
                                }
                                
                                // An attribute with no address stays 0.
                                UInt16 visibility = 0x00;
                                int addressVisibility;
                                addressVisibility = Config.ConfigStore.GetVisibilityAddress(var, Config.Store.DataOption.Model);
                                if (addressVisibility >= 0)
                                {
                                    res = driver.Get_Visibility( addressVisibility,
                                                                (byte)var.VisibilityLength,
                                                                (byte)var.VisibilityBitPosition,
                                                                out visibility);
                                    if (res != 0)
                                    {
                                        return false;
                                    }
                                }
                                
                                UInt16 uploadability = 0x00;
                                int addressUploadability;
                                addressUploadability = Config.ConfigStore.GetUploadabilityAddress(var, Config.Store.DataOption.Model);
                                if (addressUploadability >= 0)
                                {
                                    res = driver.Get_Uploadability( addressUploadability,
                                                                    (byte)var.UploadabilityLength,
                                                                    (byte)var.UploadabilityBitPosition,
                                                                    out uploadability);
                                    if (res != 0)
                                    {
                                        return false;
                                    }
                                }

                                UInt16 firstStartup = 0x00;
                                int addressFirstStartup = Config.ConfigStore.GetFirstStartupAddress(var, Config.Store.DataOption.Model);
                                if (addressFirstStartup >= 0)
                                {
                                    res = driver.Get_Attribute( addressFirstStartup,
                                                                (byte)var.FirstStartupLength,
                                                                (byte)var.FirstStartupBitPosition,
                                                                out firstStartup);
                                    if (res != 0)
                                    {
                                        return false;
                                    }
                                }

                                // The values read make up one entry. AddVariable returns false
                                // when the name is already in the bank, and in that case both the
                                // read and write copies are overwritten instead.
                                VarArray.Variable data = new VarArray.Variable(var.Name, value, (VariableData.VisibilityOption)visibility, (VariableData.UploadabilityOption)uploadability, (VariableData.FirstStartupOption)firstStartup);
                                if (!tmpBank.AddVariable(data))
                                {
                                    tmpBank.UpdateRVar(var.Name, data);
                                    tmpBank.UpdateWVar(var.Name, data);
                                }
                                progress.ProgressValue = (cont * 100)/count;
                                progress.Refresh();
                                cont++;
                            }
                            
                            

                        }
                        bool retVal = false;
                        // The load counts as successful only when checksum verification passes. On
                        // success the current page and the property grid are refreshed, and
                        // Still2cfDefaults is cleared.
                        if (driver.ReadAndVerifyChecksum() == 0)
                        {
                            retVal = true;
                            
                            IModule module = GetCurrentDoc() as IModule;
                            if (module != null)
                            {
                                module.UpdateView();
                            }
                            UpdatePropertyGrid();
                        }
                        
                        // The device is disconnected whether or not the checksum check passed.
                        driver.Disconnect_Device((uint)Config.ConfigStore.CommunicationAddress, false);
                        
                        if (retVal)
                        {
                            Config.ConfigStore.Still2cfDefaults = false;
                        }
                        return retVal;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    // An empty 2CF match means the file's firmware is not supported; nothing has
                    // been changed by this point.
                    MessageBox.Show(T.Get("%SETUP.UNSUPPORTEDFWVER%", "Unsupported firmware version"), T.Get("%SETUP.UNSUPPORTEDFW%", "Unsupported Firmware"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }
            finally
            {
                if (progress != null)
                {
                    progress.Dispose();
                }
            }
        }
        #endregion

        #region Initialize

        /// <summary>
        /// Adds the status items under names made from the context prefix and the STATUSBAR_*
        /// suffixes. It also adds an online indicator that starts offline and flashes every 500 ms.
        /// Runs once from EventSubscription, after statusbar has been found.
        /// </summary>
        private void InitializeStatusBar()
        {
            Util.LogIt(Util.LogLevel.Detailed, "MPXProPlugin.InitializeStatusBar");

            statusbar.AddProgressBar(context + ".PROGRESSBAR", 200, 0, 0, 100, 10, string.Empty);
            statusbar.AddText(context + ".TEXT", "");
            statusbar.AddResizableSpace(context + ".EMPTYSPACE");
            statusbar.AddText(context + ".FW", "-");
            statusbar.AddText(context + ".MODEL", "-");
            statusbar.AddImage(context + ".DEVICE", (Image)null);

            onLineControl = new OnLineControl();
            onLineControl.Name = context + ".onLineControl";
            onLineControl.OnLineText = T.Get("%CONNECTION.ONLINE%");
            onLineControl.OffLineText = T.Get("%CONNECTION.OFFLINE%");
            onLineControl.FlashInterval = 500;
            onLineControl.SetOnLine(false);
            statusbar.AddControl(onLineControl);

            if ((Connection != null) && Connection.IsConnected())
            {
                SetOnLine(true);
            }
        }

        /// <summary>
        /// Runs once: after listNotify is found, later calls return at once. If the control is not
        /// found, the field stays null and the next call searches again.
        /// </summary>
        private void InitializeListView()
        {
            Util.LogIt(Util.LogLevel.Detailed, "MPXProPlugin.InitializeListView");
            if (listNotify != null)
            {
                return;
            }

            listNotify = (IControlItem_ListView)myPluginManager.GUIEngine.WorkBench.ControlContainer.Search(context + ".ListView");
            if (listNotify != null)
            {
                listNotify.GridLines = true;
                listNotify.Scrollable = true;
                listNotify.FullRowSelect = true;
                listNotify.View = GUIEngine.WorkBench.ControlContainer.View.Details;
                listNotify.AutoArrange = true;
                listNotify.HeaderStyle = GUIEngine.WorkBench.ControlContainer.ColumnHeaderStyle.None;
                listNotify.Columns.Add("Notify", 800, GUIEngine.WorkBench.ControlContainer.HorizontalAlignment.Left);
            }
        }

        /// <summary>
        /// Works as an update keyed by id. Items with the same id, and any item with empty text,
        /// are removed, then a non-empty text is added under that id. Passing empty text only
        /// removes.
        /// </summary>
        public void Notification(string text, string id)
        {
            Util.LogIt(Util.LogLevel.Debug, "MPXProPlugin.Notification text:{0} id:{1}", text, id);
            foreach(IControlItem_ListViewItem item in listNotify.Items)
            {
                if (item.Tag.ToString() == id || item.Text == "")
                {
                    listNotify.Items.Remove(item);
                }
            }
            
            if (text != "")
            {
                IControlItem_ListViewItem newItem = PluginManager.GUIEngine.WorkBench.ControlContainer.GetListViewItemFactory().NewItem();
                newItem.Text = text;
                newItem.Tag = id;
                listNotify.Items.Add(newItem);
            }
        }
        
        /// <summary>
        /// Removes every notification, whatever its id.
        /// </summary>
        public void NotificationClear()
        {
            Util.LogIt(Util.LogLevel.Debug, "OLPlugin.NotificationClear");
            listNotify.Items.Clear();
        }
        
        /// <summary>
        /// Stores whether the list was visible, so NotificationRestore shows it again only in that
        /// case.
        /// </summary>
        public void NotificationHide()
        {
            notificationMem = ((IControlItem)listNotify).Visible;
            myPluginManager.GUIEngine.WorkBench.ControlContainer.HideControlWithoutRefresh(context + ".ListView");
            // Non serve refreshare perché la finestra poi è sempre oscurata nel codice
        }
        
        public void NotificationRestore()
        {
            if (notificationMem)
            {
                myPluginManager.GUIEngine.WorkBench.ControlContainer.ShowControlWithoutRefresh(context + ".ListView");
            }
        }

        /// <summary>
        /// Runs once. It turns off dragging, selects the first group, and routes tab clicks to
        /// GroupBarManagerBar and item clicks to GroupBarManagerItem.
        /// </summary>
        private void InitializeGroupBar()
        {
            Util.LogIt(Util.LogLevel.Detailed, "MPXProPlugin.InitializeGroupBar");
            if (groupbar != null)
            {
                return;
            }

            groupbar = (IControlItem_GroupBar)myPluginManager.GUIEngine.WorkBench.ControlContainer.Search(context + ".GroupBar1");
            groupbar.DragEnabled = false;
            groupbar.TabDragEnabled = false;
            groupbar.OneItemPerRow = true;
            groupbar.SelectGroup(0);
            groupbar.GroupBarTab_SelectionChanged+=new GUIEngine.WorkBench.ControlContainer.EventTabSelectionChanged(GroupBar_TabClick);
            groupbar.GroupBarItem_Click +=new GUIEngine.WorkBench.ControlContainer.EventItemClick(groupbar_GroupBarItem_Click);
        }

        /// <summary>
        /// Registers the device and communication entries using the current config and firmware
        /// list, then hooks the WinForms PropertyGrid underneath. Runs once, because propertyGrid
        /// is kept after the first call.
        /// </summary>
        private void InitializePropertyGrid()
        {
            Util.LogIt(Util.LogLevel.Detailed, "MPXProPlugin.InitializePropertyGrid");
            if (propertyGrid != null)
            {
               return;
            }

            #region Properties
            propertyGrid = (IControlItem_PropertyGrid)myPluginManager.GUIEngine.WorkBench.ControlContainer.Search(context + ".PropertyConnection");
            propertyGrid.PropertySort = GUIEngine.WorkBench.ControlContainer.PropertySort.CategorizedAlphabetical;
            propertyGrid.ToolBarVisible = false;
            propertyGrid.UseCompatibleTextRendering = true;
            // The device category name starts with two tabs. Tab characters sort before letters,
            // so under categorised alphabetical sorting this category is listed before
            // Communication.
            propertyGrid.AddCustomProperty("\t\t" + T.Get("%PROPERTYDEVICE.DEVICE%", "Device"), PROPDEVICE, T.Get("%PROPERTYDEVICE.MODEL%", "Model"), Config.ConfigStore.ModelName, "", true, true);
            propertyGrid.AddCustomProperty("\t\t" + T.Get("%PROPERTYDEVICE.DEVICE%", "Device"), PROPFIRMWARE, T.Get("%PROPERTYDEVICE.FIRMWARE%", "Firmware"), new CommissioningCommon.CustomComboProperty(fwManager.LatestFW + " (" + fwManager.LatestHW + ")", fwManager.GetFWList()), "", false, true );
            propertyGrid.AddCustomProperty(T.Get("%PROPERTYCOMM.COMMUNICATION%", "Communication"), PROPADDRESS, T.Get("%PROPERTYCOMM.ADDRESS%", PROPADDRESS), Config.ConfigStore.CommunicationAddress, "", false, true);
            propertyGrid.AddCustomProperty(T.Get("%PROPERTYCOMM.COMMUNICATION%", "Communication"), PROPPORTKEY, T.Get("%PROPERTYCOMM.PORTKEY%", "Port Key"), new CommissioningCommon.CustomComboProperty(Config.ConfigStore.CommunicationPortKey, Config.ConfigStore.GetCOMPorts()), "", false, true);
            propertyGrid.AddCustomProperty(T.Get("%PROPERTYCOMM.COMMUNICATION%", "Communication"), PROPPORTRS485, T.Get("%PROPERTYCOMM.PORTRS485%", "Port Rs485"), new CommissioningCommon.CustomComboProperty(Config.ConfigStore.CommunicationPortRS485, Config.ConfigStore.GetCOMPorts()), "", false, true);
            propertyGrid.AddCustomProperty(T.Get("%PROPERTYCOMM.COMMUNICATION%", "Communication"), PROPPORTTLAN, T.Get("%PROPERTYCOMM.PORTTLAN%", "Port TLan"), new CommissioningCommon.CustomComboProperty(Config.ConfigStore.CommunicationPortTLAN, Config.ConfigStore.GetCOMPorts()), "", false, true);
            propertyGrid.PropertyGridItem_Changed +=new EventPropertyGridChangedDelegate(propertyConnection_PropertyGridItem_Changed);

            // The WinForms grid is taken from the wrapper's public property named Control through
            // reflection, so a rename of that property breaks this lookup.
            System.Reflection.PropertyInfo[] propertyInfos;
            propertyInfos = propertyGrid.GetType().GetProperties();
            System.Reflection.PropertyInfo property = Array.Find<System.Reflection.PropertyInfo>(
                propertyInfos, delegate(System.Reflection.PropertyInfo p) { return p.Name == "Control"; });
            System.Windows.Forms.PropertyGrid propertyGridControl = (System.Windows.Forms.PropertyGrid)property.GetValue(propertyGrid, null);

            #endregion
            
            // Every time the grid is invalidated, Util.FixPropertyGridColumnSize fits its column
            // widths again.
            propertyGridControl.Invalidated += new InvalidateEventHandler(winPGrid_Invalidated);
        }
        
        void winPGrid_Invalidated(object sender, InvalidateEventArgs e)
        {
            Util.FixPropertyGridColumnSize((System.Windows.Forms.PropertyGrid)sender);
        }
        #endregion

        #region ShowModules
        /// <summary>
        /// This is the shared opening sequence for the data pages. It checks the 2CF, does nothing
        /// if this page type is already current, and closes the other pages. It then makes sure a
        /// var manager and the default setup exist, and adds the page. If any page refuses to
        /// close, nothing opens.
        /// </summary>
        private void ShowCommissioningSetupDevice()
        {
            Util.LogIt(Util.LogLevel.Detailed, "MPXProPlugin.ShowCommissioningSetupDevice");
            if (!File2CFIsValid())
            {
                return;
            }
            if (IsAlreadyShown(typeof(Commissioning.CommissioningDocument)))
            {
                return;
            }
            if (CloseAllModules())
            {
                if (!InitVarManager())
                {
                    return;
                }
                InitMainSetup();
                IDocumentView doc = new Commissioning.CommissioningDocument(this);
                myPluginManager.GUIEngine.WorkBench.DocumentContainer.Add(context + ".Commissioning", T.Get("%PLUGIN.DOCSETUP%", DOC_SETUP), context, doc);
                // Records a local connection as the type the Connect menu command will use.
                currentConnType = Connection.ConnectionType.TypeLocal;
            }
            else
            {
            }
        }

        /// <summary>
        /// Compares only the exact runtime type of the selected page. A subclass does not count,
        /// and neither does an unselected page of the same type.
        /// </summary>
        private bool IsAlreadyShown(Type type)
        {
            IDocumentView doc = GetCurrentDoc();
            if (doc == null)
            {
                return false;
            }
            return ((System.Object)doc).GetType() == type;
        }

        /// <summary>
        /// Follows the same opening sequence, then sets up the access-level page with a reduced
        /// filter, a bar docked at the top, hidden details, and its own close handler.
        /// </summary>
        private void ShowCommissioningAccessLevels()
        {
            Util.LogIt(Util.LogLevel.Detailed, "MPXProPlugin.CommissioningAccessLevels");
            if (!File2CFIsValid())
            {
                return;
            }
            if (IsAlreadyShown(typeof(AccessLevelDocument)))
            {
                return;
            }
            if (CloseAllModules())
            {
                if (!InitVarManager())
                {
                    return;
                }
                InitMainSetup();
                IDocumentView doc = new AccessLevelDocument(this);
                AccessLevelDocument aDoc = (AccessLevelDocument)doc;
                aDoc.DocName = DOC_ACCESSLEVEL;
                aDoc.DetailsIsVisible = false;
                aDoc.VarFilter = new VarFilterControlReduced();
                aDoc.BarDock = DockStyle.Top;
                // The page receives ApplicativeCloseAccLev as its close handler, and the reference
                // kept in AccLevDocRef lets that handler set IsOnClose.
                aDoc.ApplicativeCloseImplementation = new AccessLevelDocument.ApplicativeCloseImplementationDelegate(this.ApplicativeCloseAccLev);
                AccLevDocRef = aDoc;
                myPluginManager.GUIEngine.WorkBench.DocumentContainer.Add(context + ".AccessLevel", T.Get("%PLUGIN.DOCACCESSLEVEL%", "Access Levels"), context, doc);
            }
            else
            {
            }
        }
        
        /// <summary>
        /// Asks whether to save before the access-level page closes. Yes saves the workspace and
        /// returns true, as long as a model is chosen and the firmware is unchanged; otherwise it
        /// shows the same error as Save2CW and returns false. No returns true. Cancel or any other
        /// answer returns false. IsOnClose stays true only on the paths that return true.
        /// </summary>
        private bool ApplicativeCloseAccLev(bool onClose)
        {
            AccLevDocRef.IsOnClose = true;
            DialogResult res = MessageBox.Show(T.Get("%FILEMANAGEMENT.SAVEBEFOREEXIT%", "Save project before exit?"), T.Get("%FILEMANAGEMENT.SAVEPROJECT%", "Save project"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            switch (res)
            {
                case System.Windows.Forms.DialogResult.Yes:
                    if (Config.ConfigStore.ModelName == "" || Config.ConfigStore.UserChangedFW == true)
                    {
                        MessageBox.Show(
                        T.Get("%PLUGIN.SELECTMODELBEFORESAVE%", "No model has been selected or release firmware was changed. Please select a model before to save project"),
                        T.Get("%PLUGIN.SELECTMODELBEFORESAVETITLE%", "Select model before save"),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                        AccLevDocRef.IsOnClose = false;
                        return false;
                    }

                    Save2CW(false);
                    return true;
                case System.Windows.Forms.DialogResult.No:
                    return true;
                case System.Windows.Forms.DialogResult.Cancel:
                    AccLevDocRef.IsOnClose = false;
                    return false;
                default:
                    AccLevDocRef.IsOnClose = false;
                    return false;
            }
        }

        /// <summary>
        /// Same opening sequence, for the summary page.
        /// </summary>
        private void ShowCommissioningSummary()
        {
            Util.LogIt(Util.LogLevel.Detailed, "MPXProPlugin.ShowCommissioningSummary");
            if (!File2CFIsValid())
            {
                return;
            }
            if (IsAlreadyShown(typeof(Summary.SummaryDocument)))
            {
                return;
            }
            if (CloseAllModules())
            {
                if (!InitVarManager())
                {
                    return;
                }
                InitMainSetup();
                IDocumentView doc = new Summary.SummaryDocument(this);
                myPluginManager.GUIEngine.WorkBench.DocumentContainer.Add(context + ".Summary", T.Get("%PLUGIN.DOCSUMMARY%", DOC_SUMMARY), context, doc);
            }
            else
            {
            }
        }

        /// <summary>
        /// Same opening sequence, for the setups page.
        /// </summary>
        private void ShowCommissioningSetup()
        {
            Util.LogIt(Util.LogLevel.Detailed, "MPXProPlugin.ShowCommissioningSetup");
            if (!File2CFIsValid())
            {
                return;
            }
            if (IsAlreadyShown(typeof(Setups.SetupDocument)))
            {
                return;
            }
            if (CloseAllModules())
            {
                if (!InitVarManager())
                {
                    return;
                }
                InitMainSetup();
                IDocumentView doc = new Setups.SetupDocument(this);
                myPluginManager.GUIEngine.WorkBench.DocumentContainer.Add(context + ".Setup", T.Get("%PLUGIN.DOCSETUPS%", "Setups"), context, doc);
            }
            else
            {
            }
        }

        /// <summary>
        /// Same opening sequence, for the upload page.
        /// </summary>
        private void ShowCommissioningUpload()
        {
            Util.LogIt(Util.LogLevel.Detailed, "MPXProPlugin.ShowCommissioningUpload");
            if (!File2CFIsValid())
            {
                return;
            }
            if (IsAlreadyShown(typeof(Upload.UploadDocument)))
            {
                return;
            }
            if (CloseAllModules())
            {
                if (!InitVarManager())
                {
                    return;
                }
                InitMainSetup();
                IDocumentView doc = new Upload.UploadDocument(this);
                myPluginManager.GUIEngine.WorkBench.DocumentContainer.Add(context + ".Upload", T.Get("%PLUGIN.DOCUPLOAD%", DOC_UPLOAD), context, doc);
            }
            else
            {
            }
        }
        
        /// <summary>
        /// Unlike the other data pages, this one skips the 2CF validity check and InitMainSetup,
        /// but it still needs a var manager before it opens.
        /// </summary>
        private void ShowCommissioningUploadFW()
        {
            Util.LogIt(Util.LogLevel.Detailed, "MPXProPlugin.ShowCommissioningUploadFW");
            if (IsAlreadyShown(typeof(UploadFW.UploadFWDocument)))
            {
                return;
            }
            if (CloseAllModules())
            {
                if (!InitVarManager())
                {
                    return;
                }
                IDocumentView doc = new UploadFW.UploadFWDocument(this);
                myPluginManager.GUIEngine.WorkBench.DocumentContainer.Add(context + ".UploadFW", T.Get("%PLUGIN.DOCUPLOADFW%", "Upload Firmware"), context, doc);
            }
            else
            {
            }
        }

        /// <summary>
        /// Same opening sequence, for the relays page.
        /// </summary>
        private void ShowCommissioningRelays()
        {
            Util.LogIt(Util.LogLevel.Detailed, "MPXProPlugin.ShowCommissioningRelays");
            if (!File2CFIsValid())
            {
                return;
            }
            if (IsAlreadyShown(typeof(Relays.RelaysDocument)))
            {
                return;
            }
            if (CloseAllModules())
            {
                if (!InitVarManager())
                {
                    return;
                }
                InitMainSetup();
                IDocumentView doc = new Relays.RelaysDocument(this);
                myPluginManager.GUIEngine.WorkBench.DocumentContainer.Add(context + ".Relays", T.Get("%PLUGIN.DOCRELAYS%", DOC_RELAYS), context, doc);
            }
            else
            {
            }
        }
        
        /// <summary>
        /// Opens without a 2CF check or var-manager build, though InitMainSetup still runs. After
        /// the page is added, the menus switch to the Home layout.
        /// </summary>
        private void ShowCommissioningHome()
        {
            Util.LogIt(Util.LogLevel.Detailed, "MPXProPlugin.ShowHome");
            if (IsAlreadyShown(typeof(HomePage.HomePageDocument)))
            {
                return;
            }
            if (CloseAllModules())
            {
                InitMainSetup();
                IDocumentView doc = new HomePage.HomePageDocument(this);
                myPluginManager.GUIEngine.WorkBench.DocumentContainer.Add(context + ".Home", T.Get("%PLUGIN.DOCHOME%", DOC_HOME), context, doc);
                SetMenu(Win.Home);
            }
            else
            {
            }
        }
        
        /// <summary>
        /// Same as Home but for the synoptic page. After the page is added, the menus switch to the
        /// Sinoptic layout.
        /// </summary>
        private void ShowCommissioningSinoptic()
        {
            Util.LogIt(Util.LogLevel.Detailed, "MPXProPlugin.ShowSinoptic");
            if (IsAlreadyShown(typeof(SinopticDocument)))
            {
                return;
            }
            if (CloseAllModules())
            {
                InitMainSetup();
                IDocumentView doc = new SinopticDocument(this);
                myPluginManager.GUIEngine.WorkBench.DocumentContainer.Add(context + ".Sinoptic", T.Get("%PLUGIN.DOCSINOPTIC%", DOC_SINOPTIC), context, doc);
                SetMenu(Win.Sinoptic);
            }
            else
            {
            }
        }

        #endregion
        
        #region Menu voices

        /// <summary>
        /// The dialog result is not checked. The selected path is stored whenever it is non-empty,
        /// and on cancel that is the folder that was preselected.
        /// </summary>
        private void Set2CFDir()
        {
            Util.LogIt(Util.LogLevel.Normal, "MPXProPlugin.Set2CFDir");
            FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();

            folderBrowserDialog.Description = T.Get("%PLUGIN.SELECTDEFAULT2CFDIR%", "Select default 2CF file directory");
            folderBrowserDialog.RootFolder = Environment.SpecialFolder.MyComputer;
            if (Directory.Exists(Config.ConfigStore.File2CFDefaultDir))
            {
                folderBrowserDialog.SelectedPath = Config.ConfigStore.File2CFDefaultDir;
            }
            folderBrowserDialog.ShowNewFolderButton = true;
            folderBrowserDialog.ShowDialog();

            string filename = folderBrowserDialog.SelectedPath;
            if (filename != "")
            {
                Config.ConfigStore.File2CFDefaultDir = filename;
            }
        }

        /// <summary>
        /// If the dialog returns an empty name, the log file falls back to Log.txt in the
        /// per-context application-data folder. InitVarManager then runs with the default flags.
        /// </summary>
        private void ChangeLogFilename()
        {
            Util.LogIt(Util.LogLevel.Normal,"MPXProPlugin.ChangeLogFilename");
            OpenFileDialog openLog = new OpenFileDialog();

            openLog.CheckFileExists = false;
            openLog.DefaultExt = ".txt";
            openLog.Filter = T.Get("%PLUGIN.LOGFILE%", "Log File") + " (*.txt)|*.txt";
            openLog.Multiselect = false;
            openLog.Title = T.Get("%PLUGIN.LOGFILENAME%", "Log filename");
            openLog.FileName = Config.ConfigStore.LogFilename;
            if (openLog.ShowDialog() == DialogResult.OK)
            {
                string filename = openLog.FileName;
                if (filename == "")
                {
                    filename = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "PRIBERO");
                    if (!Directory.Exists(filename))
                    {
                        Directory.CreateDirectory(filename);
                    }
                    filename = Path.Combine(filename, context);
                    if (!Directory.Exists(filename))
                    {
                        Directory.CreateDirectory(filename);
                    }
                    filename = Path.Combine(filename,"Log.txt");
                    Config.ConfigStore.LogFilename = filename;
                }
                Config.ConfigStore.LogFilename = filename;
                InitVarManager();
            }
        }

        /// <summary>
        /// Dispatches menu and toolbar commands by action id; the menu and toolbar versions of a
        /// command share one case. While the current module reports IsWorking, every command is
        /// ignored. Unknown ids reach the default case and do nothing.
        /// </summary>
        private void MenuManager(string action_id)
        {
            IModule module = GetCurrentDoc() as IModule;
            if (module != null)
            {
                if (module.IsWorking())
                {
                    return;
                }
            }
            
            myPluginManager.GUIEngine.NewBox();
            switch (action_id)
            {
                #region Init_Main
                case "CommissioningMPXPro.ID_MAIN_OPEN_2CF":
                case "CommissioningMPXPro.ID_TB_OPEN_2CF":
                    // Opening a 2CF forces the file dialog and rebuilds the manager, then Home
                    // refreshes its view.
                    InitVarManager(true, true);
                    UpdateHome();
                    break;
                case "CommissioningMPXPro.ID_MAIN_SAVE":
                case "CommissioningMPXPro.ID_TB_SAVE":
                    Save2CW(false);
                    break;
                case "CommissioningMPXPro.ID_MAIN_SAVEAS":
                case "CommissioningMPXPro.ID_TB_SAVEAS":
                    Save2CW(true);
                    break;
                case "CommissioningMPXPro.ID_MAIN_OPEN_WS":
                case "CommissioningMPXPro.ID_TB_OPEN":
                    Open2CW();
                    UpdateHome();
                    break;
                case "CommissioningMPXPro.ID_MAIN_SET_2CF_DIR":
                    Set2CFDir();
                    break;
                case "CommissioningMPXPro.ID_RESTORE_DEFAULTS":
                    RestoreDefaults();
                    break;
                case "CommissioningMPXPro.ID_MAIN_EXIT":
                case "CommissioningMPXPro.ID_TB_EXIT":
                    RequestForAppClose();
                    break;
                case "CommissioningMPXPro.ID_MOD_COMMISSIONING":
                    ShowCommissioningSetupDevice();
                    // After the commissioning page is opened from the menu, the group bar is set
                    // back to its first group.
                    groupbar.SelectGroup(0);
                    break;
                case "CommissioningMPXPro.ID_MOD_HOME":
                    ShowCommissioningHome();
                    break;
                case "CommissioningMPXPro.ID_CON_CONNECT":
                    ConnectionEstablish(currentConnType);
                    break;
                case "CommissioningMPXPro.ID_CON_DISCONNECT":
                    ConnectionClose();
                    break;
                case "CommissioningMPXPro.ID_VAR_READ":
                    IReadWriteVariable frmDocCon = GetCurrentDoc() as IReadWriteVariable;
                    if (frmDocCon != null)
                    {
                        frmDocCon.ReadVars();
                    }
                    break;
                case "CommissioningMPXPro.ID_VAR_WRITE":
                    IReadWriteVariable frmDocVar = GetCurrentDoc() as IReadWriteVariable;
                    if (frmDocVar != null)
                    {
                        frmDocVar.WriteVars();
                    }
                    break;
                case "CommissioningMPXPro.ID_TB_HELP":
                    IModule frmDocHelp = GetCurrentDoc() as IModule;
                    if (frmDocHelp != null)
                    {
                        frmDocHelp.EnableHelp(help);
                    }
                    break;
                case "CommissioningMPXPro.ID_CHANGE_LOG_FILENAME":
                    ChangeLogFilename();
                    break;
                case "CommissioningMPXPro.ID_MAIN_GUIDAINLINEA":
                    HelpContainingForm helpform = new HelpContainingForm();
                    helpform.UrlString = help.GetDefaultPage();
                    helpform.Show();
                    break;
                case "CommissioningMPXPro.ID_MAIN_ABOUT":
                    string version = ObjectStore.configuration.OTEnvironment.Get("versionlabelex");
                    AboutForm frmAbout = new AboutForm(version);
                    frmAbout.Show();
                    break;
                case "CommissioningMPXPro.ID_MAIN_OPEN_CUSTOM_MODEL": 
                    // OpenCustomModel returns true both on success and when the user cancels the
                    // password prompt, so only import failures show the error box. On success, the
                    // Home model lists and the property grid are refreshed.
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
                        IDocumentView tmpDoc = GetCurrentDoc();
                        if (tmpDoc is HomePage.HomePageDocument)
                        {
                            (tmpDoc as HomePage.HomePageDocument).UpdateModelLists();
                        }
                        UpdatePropertyGrid();
                    }
                    break;
                case "CommissioningMPXPro.ID_MAIN_UPDATES":  
                    UpdateApp();
                    break;
                case "CommissioningMPXPro.ID_MAIN_LOADTXT":
                case "CommissioningMPXPro.ID_TB_LOADTXT":
                    OpenTxt();
                    break;
                case "CommissioningMPXPro.ID_MAIN_SAVETXT":
                case "CommissioningMPXPro.ID_TB_SAVETXT":
                    // When the commissioning page is current, UpdateBank runs before the save.
                    Commissioning.CommissioningDocument dataDoc = (GetCurrentDoc() as Commissioning.CommissioningDocument);
                    if(dataDoc != null)
                    {
                        dataDoc.UpdateBank();
                    }
                    SaveTxt();
                    break;
                case "CommissioningMPXPro.ID_MAIN_FORMAT_KEY":
                    // InitKey shows its own detailed errors; this adds a final success or failure
                    // box.
                    if (InitKey())
                    {
                        MessageBox.Show(T.Get("%PLUGIN.INITKEYOK%", "Initializtion successfully"), T.Get("%PLUGIN.INITKEYOKTITLE%", "Init OK"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        MessageBox.Show(T.Get("%PLUGIN.INITKEYFAIL%", "Initialization failed"), T.Get("%PLUGIN.INITKEYFAILTITLE%", "Init failed"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    break;
                case "CommissioningMPXPro.ID_MAIN_ENABLE_ADV_UPLOAD":
                    AdvancedWriting writerForm = new AdvancedWriting();
                    writerForm.ShowDialog();
                    break;
                #endregion
                default:
                    break;
            }
        }

        /// <summary>
        /// Maps a page type to a menu layout: access levels, Home and commissioning have their own
        /// layouts, and any other page, or null, gets Default.
        /// </summary>
        public void SetMenu(IModule doc)
        {
            if (doc is AccessLevelDocument)
            {
                SetMenu(Win.AccessLevels);
                return;
            }
            if (doc is HomePage.HomePageDocument)
            {
                SetMenu(Win.Home);
                return;
            }
            if (doc is Commissioning.CommissioningDocument)
            {
                SetMenu(Win.Setup);
                return;
            }
            SetMenu(Win.Default);
        }
        
        /// <summary>
        /// Sets the visibility and enabled state of the plugin's menu and toolbar items for the
        /// given layout. Nothing happens before menuMain is found, while toolMain is used without a
        /// check.
        /// </summary>
        public void SetMenu(Win win)
        {
            if (menuMain == null) return;

            switch (win)
            {
                case Win.Home:
                    menuMain.ItemVisible("CommissioningMPXPro.ID_MAIN_OPEN_2CF", true);
                    menuMain.ItemVisible("CommissioningMPXPro.ID_MAIN_OPEN_WS", true);
                    menuMain.ItemVisible("CommissioningMPXPro.ID_MAIN_SAVE", true);
                    menuMain.ItemVisible("CommissioningMPXPro.ID_MAIN_SAVEAS", true);
                    menuMain.ItemVisible("CommissioningMPXPro.ID_MAIN_LOADTXT", true);
                    menuMain.ItemVisible("CommissioningMPXPro.ID_MAIN_SAVETXT", true);
                    menuMain.ItemVisible("CommissioningMPXPro.ID_MAIN_SET_2CF_DIR", true);
                    menuMain.ItemVisible("CommissioningMPXPro.ID_MAIN_LOGIN", false);
                    menuMain.ItemVisible("CommissioningMPXPro.ID_CHANGE_LOG_FILENAME", true);

                    menuMain.ItemEnable("CommissioningMPXPro.ID_MAIN_LOADTXT", false);
                    menuMain.ItemEnable("CommissioningMPXPro.ID_MAIN_SAVETXT", false);
                    
                    toolMain.ItemEnable("CommissioningMPXPro.ID_CON_CONNECT", true);
                    toolMain.ItemEnable("CommissioningMPXPro.ID_CON_DISCONNECT", true);
                    toolMain.ItemEnable("CommissioningMPXPro.ID_CON_DIAL", false);
                    toolMain.ItemEnable("CommissioningMPXPro.ID_CON_HANGUP", false);
                    toolMain.ItemEnable("CommissioningMPXPro.ID_VAR_READ", false);
                    toolMain.ItemEnable("CommissioningMPXPro.ID_VAR_WRITE", false);
                    
                    toolMain.ItemVisible("CommissioningMPXPro.ID_TB_OPEN_2CF", true);
                    toolMain.ItemVisible("CommissioningMPXPro.ID_TB_LOADTXT", true);
                    toolMain.ItemVisible("CommissioningMPXPro.ID_TB_SAVETXT", true);
                    toolMain.ItemEnable("CommissioningMPXPro.ID_TB_LOADTXT", false);
                    toolMain.ItemEnable("CommissioningMPXPro.ID_TB_SAVETXT", false);
                    break;
                // Only the Setup layout enables the txt load and save entries and the variable
                // read and write buttons.
                case Win.Setup:
                    menuMain.ItemVisible("CommissioningMPXPro.ID_MAIN_OPEN_2CF", true);
                    menuMain.ItemVisible("CommissioningMPXPro.ID_MAIN_OPEN_WS", true);
                    menuMain.ItemVisible("CommissioningMPXPro.ID_MAIN_SAVE", true);
                    menuMain.ItemVisible("CommissioningMPXPro.ID_MAIN_SAVEAS", true);
                    menuMain.ItemVisible("CommissioningMPXPro.ID_MAIN_LOADTXT", true);
                    menuMain.ItemVisible("CommissioningMPXPro.ID_MAIN_SAVETXT", true);
                    menuMain.ItemVisible("CommissioningMPXPro.ID_MAIN_SET_2CF_DIR", true);
                    menuMain.ItemVisible("CommissioningMPXPro.ID_MAIN_LOGIN", false);
                    menuMain.ItemVisible("CommissioningMPXPro.ID_CHANGE_LOG_FILENAME", true);
                    menuMain.ItemEnable("CommissioningMPXPro.ID_MAIN_LOADTXT", true);
                    menuMain.ItemEnable("CommissioningMPXPro.ID_MAIN_SAVETXT", true);

                    toolMain.ItemEnable("CommissioningMPXPro.ID_CON_CONNECT", true);
                    toolMain.ItemEnable("CommissioningMPXPro.ID_CON_DISCONNECT", true);
                    toolMain.ItemEnable("CommissioningMPXPro.ID_CON_DIAL", false);
                    toolMain.ItemEnable("CommissioningMPXPro.ID_CON_HANGUP", false);
                    toolMain.ItemEnable("CommissioningMPXPro.ID_VAR_READ", true);
                    toolMain.ItemEnable("CommissioningMPXPro.ID_VAR_WRITE", true);

                    toolMain.ItemVisible("CommissioningMPXPro.ID_TB_OPEN_2CF", true);
                    toolMain.ItemVisible("CommissioningMPXPro.ID_TB_LOADTXT", true);
                    toolMain.ItemVisible("CommissioningMPXPro.ID_TB_SAVETXT", true);
                    toolMain.ItemEnable("CommissioningMPXPro.ID_TB_LOADTXT", true);
                    toolMain.ItemEnable("CommissioningMPXPro.ID_TB_SAVETXT", true);
                    break;
                case Win.AccessLevels:
                    menuMain.ItemVisible("CommissioningMPXPro.ID_MAIN_OPEN_2CF", true);
                    menuMain.ItemVisible("CommissioningMPXPro.ID_MAIN_OPEN_WS", true);
                    menuMain.ItemVisible("CommissioningMPXPro.ID_MAIN_SAVE", true);
                    menuMain.ItemVisible("CommissioningMPXPro.ID_MAIN_SAVEAS", true);
                    menuMain.ItemVisible("CommissioningMPXPro.ID_MAIN_LOADTXT", true);
                    menuMain.ItemVisible("CommissioningMPXPro.ID_MAIN_SAVETXT", true);
                    menuMain.ItemVisible("CommissioningMPXPro.ID_MAIN_SET_2CF_DIR", true);
                    menuMain.ItemVisible("CommissioningMPXPro.ID_MAIN_LOGIN", false);
                    menuMain.ItemVisible("CommissioningMPXPro.ID_CHANGE_LOG_FILENAME", true);
                    
                    menuMain.ItemEnable("CommissioningMPXPro.ID_MAIN_LOADTXT", false);
                    menuMain.ItemEnable("CommissioningMPXPro.ID_MAIN_SAVETXT", false);
                    
                    toolMain.ItemEnable("CommissioningMPXPro.ID_CON_CONNECT", true);
                    toolMain.ItemEnable("CommissioningMPXPro.ID_CON_DISCONNECT", true);
                    toolMain.ItemEnable("CommissioningMPXPro.ID_CON_DIAL", false);
                    toolMain.ItemEnable("CommissioningMPXPro.ID_CON_HANGUP", false);
                    toolMain.ItemEnable("CommissioningMPXPro.ID_VAR_READ", false);
                    toolMain.ItemEnable("CommissioningMPXPro.ID_VAR_WRITE", false);
                    
                    toolMain.ItemVisible("CommissioningMPXPro.ID_TB_OPEN_2CF", true);
                    toolMain.ItemVisible("CommissioningMPXPro.ID_TB_LOADTXT", true);
                    toolMain.ItemVisible("CommissioningMPXPro.ID_TB_SAVETXT", true);
                    toolMain.ItemEnable("CommissioningMPXPro.ID_TB_LOADTXT", false);
                    toolMain.ItemEnable("CommissioningMPXPro.ID_TB_SAVETXT", false);
                    break;
                // Sinoptic hides the 2CF, workspace, save, folder and log entries and the
                // toolbar's 2CF button. The txt entries stay visible but disabled.
                case Win.Sinoptic:
                    menuMain.ItemVisible("CommissioningMPXPro.ID_MAIN_OPEN_2CF", false);
                    menuMain.ItemVisible("CommissioningMPXPro.ID_MAIN_OPEN_WS", false);
                    menuMain.ItemVisible("CommissioningMPXPro.ID_MAIN_SAVE", false);
                    menuMain.ItemVisible("CommissioningMPXPro.ID_MAIN_SAVEAS", false);
                    menuMain.ItemVisible("CommissioningMPXPro.ID_MAIN_LOADTXT", true);
                    menuMain.ItemVisible("CommissioningMPXPro.ID_MAIN_SAVETXT", true);
                    menuMain.ItemVisible("CommissioningMPXPro.ID_MAIN_SET_2CF_DIR", false);
                    menuMain.ItemVisible("CommissioningMPXPro.ID_MAIN_LOGIN", false);
                    menuMain.ItemVisible("CommissioningMPXPro.ID_CHANGE_LOG_FILENAME", false);
                    menuMain.ItemEnable("CommissioningMPXPro.ID_MAIN_LOADTXT", false);
                    menuMain.ItemEnable("CommissioningMPXPro.ID_MAIN_SAVETXT", false);

                    toolMain.ItemEnable("CommissioningMPXPro.ID_CON_CONNECT", true);
                    toolMain.ItemEnable("CommissioningMPXPro.ID_CON_DISCONNECT", true);
                    toolMain.ItemEnable("CommissioningMPXPro.ID_CON_DIAL", false);
                    toolMain.ItemEnable("CommissioningMPXPro.ID_CON_HANGUP", false);
                    toolMain.ItemEnable("CommissioningMPXPro.ID_VAR_READ", false);
                    toolMain.ItemEnable("CommissioningMPXPro.ID_VAR_WRITE", false);

                    toolMain.ItemVisible("CommissioningMPXPro.ID_TB_OPEN_2CF", false);
                    toolMain.ItemVisible("CommissioningMPXPro.ID_TB_LOADTXT", true);
                    toolMain.ItemVisible("CommissioningMPXPro.ID_TB_SAVETXT", true);
                    toolMain.ItemEnable("CommissioningMPXPro.ID_TB_LOADTXT", false);
                    toolMain.ItemEnable("CommissioningMPXPro.ID_TB_SAVETXT", false);
                    break;
                case Win.Default:
                    menuMain.ItemVisible("CommissioningMPXPro.ID_MAIN_OPEN_2CF", true);
                    menuMain.ItemVisible("CommissioningMPXPro.ID_MAIN_OPEN_WS", true);
                    menuMain.ItemVisible("CommissioningMPXPro.ID_MAIN_SAVE", true);
                    menuMain.ItemVisible("CommissioningMPXPro.ID_MAIN_SAVEAS", true);
                    menuMain.ItemVisible("CommissioningMPXPro.ID_MAIN_LOADTXT", true);
                    menuMain.ItemVisible("CommissioningMPXPro.ID_MAIN_SAVETXT", true);
                    menuMain.ItemVisible("CommissioningMPXPro.ID_MAIN_SET_2CF_DIR", true);
                    menuMain.ItemVisible("CommissioningMPXPro.ID_MAIN_LOGIN", false);
                    menuMain.ItemVisible("CommissioningMPXPro.ID_CHANGE_LOG_FILENAME", true);
                    
                    menuMain.ItemEnable("CommissioningMPXPro.ID_MAIN_LOADTXT", false);
                    menuMain.ItemEnable("CommissioningMPXPro.ID_MAIN_SAVETXT", false);
                    
                    toolMain.ItemEnable("CommissioningMPXPro.ID_CON_CONNECT", true);
                    toolMain.ItemEnable("CommissioningMPXPro.ID_CON_DISCONNECT", true);
                    toolMain.ItemEnable("CommissioningMPXPro.ID_CON_DIAL", false);
                    toolMain.ItemEnable("CommissioningMPXPro.ID_CON_HANGUP", false);
                    toolMain.ItemEnable("CommissioningMPXPro.ID_VAR_READ", false);
                    toolMain.ItemEnable("CommissioningMPXPro.ID_VAR_WRITE", false);
                    
                    toolMain.ItemVisible("CommissioningMPXPro.ID_TB_OPEN_2CF", true);
                    toolMain.ItemVisible("CommissioningMPXPro.ID_TB_LOADTXT", true);
                    toolMain.ItemVisible("CommissioningMPXPro.ID_TB_SAVETXT", true);
                    toolMain.ItemEnable("CommissioningMPXPro.ID_TB_LOADTXT", false);
                    toolMain.ItemEnable("CommissioningMPXPro.ID_TB_SAVETXT", false);
                    break;

                default:
                    break;
            }
        }
        #endregion

        #region GroupBar

        /// <summary>
        /// Opens the page for a group-bar item. Header items, repeat clicks on the page already
        /// open, nested clicks and disabled items are all ignored. The document container is locked
        /// while the page switches.
        /// </summary>
        private void GroupBarManagerItem(int item_index)
        {
            int category_index = 0;


            // Items that are multiples of 10, such as 0 or 10, are category headers, not pages, so
            // they return here.
            if (item_index%10 == 0)
                return;
            
            // For example, item 23 gives category 20, and item 5 gives category 0, which is
            // COMMISSIONING; item 5 is then COMMISSIONING_SETUP.
            category_index = item_index - (item_index % 10);

            // Devo controllare che il pulsante premuto non sia lo stesso visualizzato
            if ((last_category_index == category_index) && (last_item_index == item_index))
            {
                // A repeat click on the same item is ignored only while a page is current. If
                // every page has been closed, the click opens the page again.
                if (GetCurrentDoc() != null)
                    return;
            }

            if (groupBarBusy)
            {
                return;
            }
            groupBarBusy = true;

            // Items that SetFunctionalities has disabled do nothing, and the busy flag is cleared
            // below.
            if(groupbar.IsItemEnable(category_index, item_index) == true)
            {
                myPluginManager.GUIEngine.WorkBench.DocumentContainer.LockFromUpdate();
                switch (category_index)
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
                                case COMMISSIONING_UPLOADFW:
                                    ShowCommissioningUploadFW();
                                    break;
                                case COMMISSIONING_RELAYS:
                                    ShowCommissioningRelays();	
                                	break;
                                case COMMISSIONING_SINOPTIC:
                                    ShowCommissioningSinoptic();	
                                	break;
                        }
                        // The last indices are recorded after the switch, even when the page
                        // refused to open.
                        last_category_index = category_index;
                        last_item_index=item_index;
                        break;
                    default:
                        break;
                }            
                myPluginManager.GUIEngine.WorkBench.DocumentContainer.UnLockFromUpdate();
            }

            groupBarBusy = false;
        }

        /// <summary>
        /// Clicking the commissioning tab needs a var manager, and shows a message when there is
        /// none. Otherwise it highlights item 2, COMMISSIONING_SETUPDEVICE, and opens that page.
        /// </summary>
        private void GroupBarManagerBar(int categoryIndex)
        {
            int category_index = categoryIndex;
            switch (category_index)
            {
                case COMMISSIONING:
                    if (varManager == null)
                    {
                        MessageBox.Show(T.Get("%PLUGIN.NOVALID2CFSELECTED%","No valid 2CF file has been selected."));
                        return;
                    }
                    groupbar.SelectItem(categoryIndex, 2);
                    ShowCommissioningSetupDevice();
                    break;
                default:
                    break;
            }
        }
        #endregion
        #region Visualizzazione
        /// <summary>
        /// Picks the enable profile from the config state, checking in this order. Unknown firmware
        /// disables everything except Home. No variables, a Model source with no model, or a data
        /// source that is not OK leaves Home, Upload and UploadFW. NeedReadAll also allows the
        /// commissioning page. Otherwise everything is enabled.
        /// </summary>
        public void SetFunctionalities()
        {
            Functionalities functionalities = Functionalities.All;
            if (Config.ConfigStore.UnknownFW)
            {
                functionalities = Functionalities.None;
            }
            else if ((Config.ConfigStore.NoVars) || 
                    (Config.ConfigStore.DataSource == Config.Store.DataOption.Model && Config.ConfigStore.ModelName == "") ||
                    (!Config.ConfigStore.DataSourceIsOk))
            {
                functionalities = Functionalities.OnlyHomeAndUpload;
            }
            else if (Config.ConfigStore.NeedReadAll) // Se si viene da un'altra pagina che non fa read all allora non posso avere i setup
            {
                functionalities = Functionalities.OnlyHomeSetupAndUpload;
            }
            else
            {
                functionalities = Functionalities.All;
            }
            SetFunctionalities(functionalities);
        }

        /// <summary>
        /// Applies a profile to the nine commissioning items. Home is enabled in every profile. In
        /// the All profile, the synoptic item depends on the data source.
        /// </summary>
        public void SetFunctionalities(Functionalities func)
        {
            switch (func)
            {
                case Functionalities.All:
                    groupbar.ItemEnable(COMMISSIONING, COMMISSIONING_HOME, true);
                    groupbar.ItemEnable(COMMISSIONING, COMMISSIONING_SETUPDEVICE, true);
                    groupbar.ItemEnable(COMMISSIONING, COMMISSIONING_RELAYS, true);
                    groupbar.ItemEnable(COMMISSIONING, COMMISSIONING_SUMMARY, true);
                    groupbar.ItemEnable(COMMISSIONING, COMMISSIONING_UPLOAD, true);
                    groupbar.ItemEnable(COMMISSIONING, COMMISSIONING_SETUP, true);
                    groupbar.ItemEnable(COMMISSIONING, COMMISSIONING_ACCESSLEVELS, true);
                    groupbar.ItemEnable(COMMISSIONING, COMMISSIONING_UPLOADFW, true);
                    // Synoptic is enabled only for RS485 or tLAN data sources, or when the
                    // AllowSinopticAnyway setting is true.
                    Boolean sinEnableValue = Config.ConfigStore.DataSource == Config.Store.DataOption.Rs485 || Config.ConfigStore.DataSource == Config.Store.DataOption.TLAN || allowSinopticAnyway;
                    groupbar.ItemEnable(COMMISSIONING, COMMISSIONING_SINOPTIC, sinEnableValue);
                    break;
                case Functionalities.None:
                    groupbar.ItemEnable(COMMISSIONING, COMMISSIONING_HOME, true);
                    groupbar.ItemEnable(COMMISSIONING, COMMISSIONING_SETUPDEVICE, false);
                    groupbar.ItemEnable(COMMISSIONING, COMMISSIONING_RELAYS, false);
                    groupbar.ItemEnable(COMMISSIONING, COMMISSIONING_SUMMARY, false);
                    groupbar.ItemEnable(COMMISSIONING, COMMISSIONING_UPLOAD, false);
                    groupbar.ItemEnable(COMMISSIONING, COMMISSIONING_SETUP, false);
                    groupbar.ItemEnable(COMMISSIONING, COMMISSIONING_ACCESSLEVELS, false);
                    groupbar.ItemEnable(COMMISSIONING, COMMISSIONING_UPLOADFW, false);
                    groupbar.ItemEnable(COMMISSIONING, COMMISSIONING_SINOPTIC, false);
                    break;
                case Functionalities.OnlyHomeSetupAndUpload:
                    groupbar.ItemEnable(COMMISSIONING, COMMISSIONING_HOME, true);
                    groupbar.ItemEnable(COMMISSIONING, COMMISSIONING_SETUPDEVICE, true);
                    groupbar.ItemEnable(COMMISSIONING, COMMISSIONING_RELAYS, false);
                    groupbar.ItemEnable(COMMISSIONING, COMMISSIONING_SUMMARY, false);
                    groupbar.ItemEnable(COMMISSIONING, COMMISSIONING_UPLOAD, true);
                    groupbar.ItemEnable(COMMISSIONING, COMMISSIONING_SETUP, false);
                    groupbar.ItemEnable(COMMISSIONING, COMMISSIONING_ACCESSLEVELS, false);
                    groupbar.ItemEnable(COMMISSIONING, COMMISSIONING_UPLOADFW, true);
                    groupbar.ItemEnable(COMMISSIONING, COMMISSIONING_SINOPTIC, false);
                    break;
                case Functionalities.OnlyHomeAndUpload:
                    groupbar.ItemEnable(COMMISSIONING, COMMISSIONING_HOME, true);
                    groupbar.ItemEnable(COMMISSIONING, COMMISSIONING_SETUPDEVICE, false);
                    groupbar.ItemEnable(COMMISSIONING, COMMISSIONING_RELAYS, false);
                    groupbar.ItemEnable(COMMISSIONING, COMMISSIONING_SUMMARY, false);
                    groupbar.ItemEnable(COMMISSIONING, COMMISSIONING_UPLOAD, true);
                    groupbar.ItemEnable(COMMISSIONING, COMMISSIONING_SETUP, false);
                    groupbar.ItemEnable(COMMISSIONING, COMMISSIONING_ACCESSLEVELS, false);
                    groupbar.ItemEnable(COMMISSIONING, COMMISSIONING_UPLOADFW, true);
                    groupbar.ItemEnable(COMMISSIONING, COMMISSIONING_SINOPTIC, false);
                    break;
                default:
                    break;
            }
        }
        #endregion 
        
        #region PropertyGrid

        /// <summary>
        /// Handles an edit in the property grid. A firmware change reloads the 2CF and rewrites the
        /// firmware and hardware variables in every bank. An address change is range-checked. A
        /// port change either stores the port name or runs the port wizard.
        /// </summary>
        private void PropertyGridManager(IPropertyValueChangedEventArgs e, string propertyName)
        {
            switch (propertyName)
            {
                case PROPFIRMWARE:
                    {
                        Commissioning.CommissioningDocument doc = GetCurrentDoc() as Commissioning.CommissioningDocument;
                        if (doc != null)
                        {
                            doc.UpdateBank();
                        }

                        // The value has the form "version (device)". The version keeps one
                        // character after the first dot and the device is the text inside the
                        // parentheses. For example, "2.3 (300)" gives version "2.3" and device
                        // "300", and "2.10 (300)" gives version "2.1".
                        string orig = e.ChangedItem.Value.ToString();
                        string version = orig.Substring(0, orig.IndexOf('.') + 2);
                        string device = orig.Substring(orig.IndexOf('(') + 1).TrimEnd(')');
                        // BugFix. Se l'utente è già loggato con el firmware
                        // corrente, poi cambia il firmware in edit...
                        // Questa riga riesegue il default dei valori remoti solo se il file caricato
                        // è ancora quello di defualt, in caso contrario non fa nulla..
                        Config.ConfigStore.File2CFPath = fwManager.Get2CF(version, device);
                        // The 2CD path follows the new 2CF, with the extension swapped.
                        Config.ConfigStore.File2CDPath = Path.ChangeExtension(Config.ConfigStore.File2CFPath, ".2cd");
                        // The access level and the Still2cfDefaults flag are saved around
                        // InitVarManager, which sets the flag to true, so data loaded earlier is
                        // not marked as defaults again.
                        int currAl = varManager.AccessLevel;
                        bool wasDefaultFile = Config.ConfigStore.Still2cfDefaults;
                        InitVarManager(true, false);
                        Config.ConfigStore.Still2cfDefaults = wasDefaultFile;
                        varManager.AccessLevel = currAl;
                        // hi and lo are the two parts of the version string, as split by
                        // FWManagement.
                        int hi = FWManagement.GetHiVer(version);                        
                        int lo = FWManagement.GetLoVer(version);
                        // device is parsed as an int, so text that is not a number throws here.
                        int firmware = int.Parse(device);
                        
                        // New Bug Fix 20120322
                        int hwHi = (firmware >> 8);
                        // The device number is split into its high byte and low byte. For example,
                        // 300 gives hwHi 1 and hwLo 44, and then the value written to the
                        // HwVarName variables is capped at 189.
                        int hwLo = (byte)firmware;
                        // Only the value written to the HwVarName variables is capped. hwHi and
                        // hwLo were taken from the uncapped number.
                        if (firmware > 189)
                        {
                            firmware = 189;
                        }
                        
                        // Every bank gets the same firmware and hardware values in both its write
                        // and read copies. Each comma-separated hardware name gets its own entry.
                        foreach(Bank bank in Config.ConfigStore.Banks.Values)
                        {
                            bank.UpdateWVar(Config.ConfigStore.FwHiVarName, new VarArray.Variable(
                                Config.ConfigStore.FwHiVarName, 
                                hi,
                                VariableData.VisibilityOption.Writeable, 
                                VariableData.UploadabilityOption.Allowed, 
                                VariableData.FirstStartupOption.None));
                            bank.UpdateRVar(Config.ConfigStore.FwHiVarName, new VarArray.Variable(
                                Config.ConfigStore.FwHiVarName, 
                                hi,
                                VariableData.VisibilityOption.Writeable, 
                                VariableData.UploadabilityOption.Allowed, 
                                VariableData.FirstStartupOption.None));
                            
                            bank.UpdateWVar(Config.ConfigStore.FwLoVarName, new VarArray.Variable(
                                Config.ConfigStore.FwLoVarName, 
                                lo,
                                VariableData.VisibilityOption.Writeable, 
                                VariableData.UploadabilityOption.Allowed, 
                                VariableData.FirstStartupOption.None));
                            bank.UpdateRVar(Config.ConfigStore.FwLoVarName, new VarArray.Variable(
                                Config.ConfigStore.FwLoVarName, 
                                lo,
                                VariableData.VisibilityOption.Writeable, 
                                VariableData.UploadabilityOption.Allowed, 
                                VariableData.FirstStartupOption.None));

                            //Nuova parte per hw
                            foreach(string str in Config.ConfigStore.HwHiVarName.Split(','))
                            {
                                bank.UpdateWVar(str, new VarArray.Variable(
                                    str,
                                    hwHi,
                                    VariableData.VisibilityOption.Writeable,
                                    VariableData.UploadabilityOption.Allowed,
                                    VariableData.FirstStartupOption.None));
                                bank.UpdateRVar(str, new VarArray.Variable(
                                    str,
                                    hwHi,
                                    VariableData.VisibilityOption.Writeable,
                                    VariableData.UploadabilityOption.Allowed,
                                    VariableData.FirstStartupOption.None));
                            }
                            foreach (string str in Config.ConfigStore.HwLoVarName.Split(','))
                            {
                                bank.UpdateWVar(str, new VarArray.Variable(
                                    str,
                                    hwLo,
                                    VariableData.VisibilityOption.Writeable,
                                    VariableData.UploadabilityOption.Allowed,
                                    VariableData.FirstStartupOption.None));
                                bank.UpdateRVar(str, new VarArray.Variable(
                                    str,
                                    hwLo,
                                    VariableData.VisibilityOption.Writeable,
                                    VariableData.UploadabilityOption.Allowed,
                                    VariableData.FirstStartupOption.None));
                            }
                            //Vecchia parte
                            foreach(string str in Config.ConfigStore.HwVarName.Split(','))
                            {
                                bank.UpdateWVar(str, new VarArray.Variable(
                                    str,
                                    firmware,
                                    VariableData.VisibilityOption.Writeable, 
                                    VariableData.UploadabilityOption.Allowed, 
                                    VariableData.FirstStartupOption.None));
                                bank.UpdateRVar(str, new VarArray.Variable(
                                    str,
                                    firmware,
                                    VariableData.VisibilityOption.Writeable, 
                                    VariableData.UploadabilityOption.Allowed, 
                                    VariableData.FirstStartupOption.None));
                            }
                            // After the edits, each bank's variable list is refreshed from the
                            // reloaded var manager.
                            Bank.RefreshVarListFromVarManager(bank, varManager);
                        }

                        // After the new limits are loaded, each out-of-range variable is shown for
                        // editing. The check repeats until none remain, so the dialog keeps
                        // reappearing for any variable left out of range.
                        varManager.UpdateMinMax();
                        List<string> outOfRangeVariables;

                        do
                        {
                            outOfRangeVariables = varManager.CheckMinMax(null);
                            foreach (string varName in outOfRangeVariables)
                            {
                                FixOutOfRange(varName);
                            }
                        }
                        while (outOfRangeVariables.Count > 0);


                        IModule module = GetCurrentDoc() as IModule;
                        if (module != null)
                        {
                            module.UpdateView();
                        }
                        // Marks the firmware as changed by the user. This blanks the model in the
                        // property grid and blocks saves for the Model source until a model is
                        // chosen.
                        Config.ConfigStore.UserChangedFW = true;
                        UpdatePropertyGrid();
                        break;
                    }
                // Text that is not an integer becomes -1 and is rejected. A changed value must be
                // between 0 and 200, and 0 needs confirmation. Rejected or cancelled input puts
                // the stored address back into the grid. An unchanged value is stored again
                // without any checks.
                case PROPADDRESS:
                    {
                        int address;
                        if (!int.TryParse(e.ChangedItem.Value.ToString(), out address))
                        {
                            address = -1;
                        }
                        if (address != Config.ConfigStore.CommunicationAddress)
                        {
                            if (address < 0 || address > 200)
                            {
                                MessageBox.Show(
                                    T.Get("%PLUGIN.NOVALIDADDRESS%", "Address must be a number between 0 and 200."),
                                    T.Get("%PLUGIN.INVALIDADDRESS%", "Invalid Address"),
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);
                                propertyGrid.SetPropertyValue(propertyName, Config.ConfigStore.CommunicationAddress);
                                return;
                            }
                            else if (address == 0)
                            {
                                DialogResult resConfirm;
                                resConfirm = MessageBox.Show(
                                    T.Get(
                                        "%PLUGIN.ADDRESS0ADVICE%", 
                                        "Please be careful on use of address 0. Address 0 is the broadcast address for RS485 connection, so take care you are connected to a single device! Address 0 is also invalid on tLAN connections. Press Cancel to return prevoius address."),
                                    T.Get("%PLUGIN.ADDRESS0ADVICETITLE%", "Warning. Broadcast/Invalid adddress!"), 
                                    MessageBoxButtons.OKCancel, 
                                    MessageBoxIcon.Error);
                                if (resConfirm == DialogResult.Cancel)
                                {
                                    propertyGrid.SetPropertyValue(propertyName, Config.ConfigStore.CommunicationAddress);
                                    return;
                                }
                            }
                        }
                        Config.ConfigStore.CommunicationAddress = address;
                        break;
                    }
                // Choosing the WIZARD entry runs the port wizard. An empty result keeps the
                // current port, and the combo is rebuilt around the chosen port. Any other entry
                // is stored as the port name.
                case PROPPORTKEY:
                    // Inserendo la funzionalità qui so già che per inizializzare
                    // la chiave, dovrò aprirla e chiuderla.
                    if (e.ChangedItem.Value.ToString() == WIZARD)
                    {
                        // Start wizard
                        string port = ComPortWizard();
                        if (port == "")
                        {
                            port = Config.ConfigStore.CommunicationPortKey;
                        }
                        propertyGrid.SetPropertyValue(propertyName, new CommissioningCommon.CustomComboProperty(port, Config.ConfigStore.GetCOMPorts()));
                        Config.ConfigStore.CommunicationPortKey = port;
                    }
                    else
                    {
                        Config.ConfigStore.CommunicationPortKey = e.ChangedItem.Value.ToString();
                    }
                    break;

                // Same handling as the key port, for the RS485 port.
                case PROPPORTRS485:
                    if (e.ChangedItem.Value.ToString() == WIZARD)
                    {
                        // Start wizard
                        string port = ComPortWizard();
                        if (port == "")
                        {
                            port = Config.ConfigStore.CommunicationPortRS485;
                        }
                        propertyGrid.SetPropertyValue(propertyName, new CommissioningCommon.CustomComboProperty(port, Config.ConfigStore.GetCOMPorts()));
                        Config.ConfigStore.CommunicationPortRS485 = port;
                    }
                    else
                    {
                        Config.ConfigStore.CommunicationPortRS485 = e.ChangedItem.Value.ToString();
                    }
                    break;
                // Same handling as the key port, for the tLAN port.
                case PROPPORTTLAN:
                    if (e.ChangedItem.Value.ToString() == WIZARD)
                    {
                        // Start wizard
                        string port = ComPortWizard();
                        if (port == "")
                        {
                            port = Config.ConfigStore.CommunicationPortTLAN;
                        }
                        propertyGrid.SetPropertyValue(propertyName, new CommissioningCommon.CustomComboProperty(port, Config.ConfigStore.GetCOMPorts()));
                        Config.ConfigStore.CommunicationPortTLAN = port;
                    }
                    else
                    {
                        Config.ConfigStore.CommunicationPortTLAN = e.ChangedItem.Value.ToString();
                    }
                    break;
            }
        }
        
        /// <summary>
        /// Fills the wizard's texts from translations, most with empty fallbacks, runs it, and
        /// returns the port it reports. Callers treat an empty string as no port found.
        /// </summary>
        private string ComPortWizard()
        {
            
                EggsWizard.EggsWizard eggsWizard = new EggsWizard.EggsWizard();
                eggsWizard.IntroStepDescription = T.Get("%EGGSWIZARD.INTROSTEPDESCRIPTION%", "");
                eggsWizard.IntroDescriptionText = T.Get("%EGGSWIZARD.INTRODESCRIPTIONTEXT%", "");
                eggsWizard.IntroLabel1Text = T.Get("%EGGSWIZARD.INTROLABEL1TEXT%", "");
                eggsWizard.IntroLabel2Text = T.Get("%EGGSWIZARD.INTROLABEL2TEXT%", "");
                eggsWizard.DisconnectStepDescription = T.Get("%EGGSWIZARD.DISCONNECTSTEPDESCRIPTION%", "");
                eggsWizard.DisconnectDescriptionText = T.Get("%EGGSWIZARD.DISCONNECTDESCRIPTIONTEXT%", "");
                eggsWizard.DisconnectLabel1Text = T.Get("%EGGSWIZARD.DISCONNECTLABEL1TEXT%", "");
                eggsWizard.DisconnectLabel2Text = T.Get("%EGGSWIZARD.DISCONNECTLABEL2TEXT%", "");
                eggsWizard.ReconnectStepDescription = T.Get("%EGGSWIZARD.RECONNECTSTEPDESCRIPTION%", "");
                eggsWizard.ReconnectLabel1Text = T.Get("%EGGSWIZARD.RECONNECTLABEL1TEXT%", "");
                eggsWizard.ReconnectLabel2Text = T.Get("%EGGSWIZARD.RECONNECTLABEL2TEXT%", "");
                eggsWizard.FailedStepDescription = T.Get("%EGGSWIZARD.FAILEDSTEPDESCRIPTION%", "");
                eggsWizard.FailedLabel1Text = T.Get("%EGGSWIZARD.FAILEDLABEL2TEXT%", "");
                eggsWizard.FailedDescriptionText = T.Get("%EGGSWIZARD.FAILEDDESCRIPTIONTEXT%", "");
                eggsWizard.FinishStepDescription = T.Get("%EGGSWIZARD.FINISHSTEPDESCRIPTION%", "");
                eggsWizard.FinishDescriptionText = T.Get("%EGGSWIZARD.FINISHDESCRIPTIONTEXT%", "");
                eggsWizard.FinishLabel1Text = T.Get("%EGGSWIZARD.FINISHLABEL1TEXT%", "");
                eggsWizard.FinishLabel2Text = T.Get("%EGGSWIZARD.FINISHLABEL2TEXT%", "");
                eggsWizard.FinishLabel3Text = T.Get("%EGGSWIZARD.FINISHLABEL3TEXT%", "");
                eggsWizard.HelpText = T.Get("%EGGSWIZARD.HELP%", "Help");
                eggsWizard.CancelText = T.Get("%EGGSWIZARD.CANCEL%", "Cancel");
                eggsWizard.BackText = T.Get("%EGGSWIZARD.BACK%", "Back");
                eggsWizard.NextText = T.Get("%EGGSWIZARD.NEXT%", "Next");
                eggsWizard.FinishText = T.Get("%EGGSWIZARD.FINISH%", "Finish");
                eggsWizard.MessageExit = T.Get("%EGGSWIZARD.MESSAGEEXIT%", "");
                string port = eggsWizard.StartWizard();
                eggsWizard = null;
                return port;
            
        }

        /// <summary>
        /// Shows a modal min/max editor for the named variable, centred on screen, with the var
        /// manager attached and UpdateVarAfterEdit set. PropertyGridManager calls this in its
        /// range-check loop.
        /// </summary>
        private void FixOutOfRange(string varName)
        {
            VariableData var = varManager.GetVarData(varName);
            VarEditMinMax explain = new VarEditMinMax();
            explain.StartPosition = FormStartPosition.CenterScreen;
            explain.Variable = var;
            explain.UpdateVarAfterEdit = true;
            explain.VarManager = varManager;
            explain.ShowDialog();
        }
        
        /// <summary>
        /// Refreshes the device, firmware and address entries from Config.ConfigStore and the
        /// current 2CF. Before InitializePropertyGrid has run, it does nothing.
        /// </summary>
        public void UpdatePropertyGrid()
        {
            if (propertyGrid != null)
            {
                // The device entry is empty while UserChangedFW is true, and shows the model name
                // otherwise.
                propertyGrid.SetPropertyValue(PROPDEVICE, Config.ConfigStore.UserChangedFW?"":Config.ConfigStore.ModelName);
                string currFw = fwManager.GetFirmware(Config.ConfigStore.File2CFPath);
                string currHw = fwManager.GetDevice(Config.ConfigStore.File2CFPath);
                // The firmware combo shows the current firmware and device, formatted by
                // FWManagement, with the list GetNewerFWList returns for the current firmware.
                propertyGrid.SetPropertyValue(
                    PROPFIRMWARE, 
                    new CommissioningCommon.CustomComboProperty(
                        FWManagement.GetFormatVerDevice(currFw, currHw), 
                        fwManager.GetNewerFWList(currFw)));
                propertyGrid.SetPropertyValue(PROPADDRESS, Config.ConfigStore.CommunicationAddress);
            }
        }

        #endregion       
        #region SB
            /// <summary>
            /// Looks up the item as context + "." + name; for example, the name TEXT finds the item
            /// InitializeStatusBar added as context.TEXT. It updates the control directly, so other
            /// threads use SetStatusBarTextInvoke.
            /// </summary>
            public void SetStatusBarText(string text, string name)
            {
                Util.LogIt(Util.LogLevel.Debug, "MPXProPlugin.SetStatusBarText text:{0} name:{1}", text, name);
                if (statusbar == null)
                {
                    return;
                }

                int index = statusbar.SearchItem(context + "." + name);

                statusbar.SetText(index, text);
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
            
            /// <summary>
            /// Scales val to a percentage of max; for example, val 30 with max 60 sets 50. A
            /// missing item, a max of 0 or less, or a val above max leaves the bar unchanged.
            /// </summary>
            public void SetStatusBarProgress(int val, int max, string name)
            {
                Util.LogIt(Util.LogLevel.Debug, "MPXProPlugin.SetStatusBarProgress val:{0} max:{1} name:{2}", val, max, name);
                if (statusbar == null)
                {
                    return;
                }
                
                int index = statusbar.SearchItem(context + "." + name);

                if (index >= 0 && max > 0 && val <= max)
                {
                    statusbar.SetValue(index, val * 100 / max);
                }
            }

            /// <summary>
            /// Sets the image of the named status item, such as DEVICE. Item names that are not
            /// found are ignored.
            /// </summary>
            public void SetStatusBarImage(Image img, string name)
            {
                Util.LogIt(Util.LogLevel.Debug, "MPXProPlugin.SetStatusBarImg img:{0} name:{1}", img.ToString(), name);
                if (statusbar == null)
                {
                    return;
                }
                
                int index = statusbar.SearchItem(context + "." + name);
                if (index >= 0)
                {
                    statusbar.SetImage(index, img);
                }
            }
        #endregion
        #region Buttons/Menus
            /// <summary>
            /// The host passes the action id under the ITEM key, and MenuManager dispatches on it.
            /// </summary>
            private void Menu_Click(object sender, IEventArgs e, IEventElementParams otherParams)
            {
                Util.LogIt(Util.LogLevel.Detailed, "MPXProPlugin.Menu_Click actionid:{0}", (string)otherParams["ITEM"]);
                string control = (string) otherParams["ITEM"];
                MenuManager(control);
            }
        #endregion
        #region Popup

            /// <summary>
            /// Every document popup click shows the same fixed message.
            /// </summary>
            private void PopupMenu_DocClick(object sender, IEventArgs e, IEventElementParams otherParams)
            {
                MessageBox.Show("Doc Click");
            }
        #endregion
        #region GroupBar

            
            /// <summary>
            /// TAGOBJECT carries the item index as text, and int.Parse throws if it is not a
            /// number.
            /// </summary>
            private void groupbar_GroupBarItem_Click(object sender, IEventArgs e, IEventElementParams otherParams)
            {
                Util.LogIt(Util.LogLevel.Detailed, "MPXProPlugin.groupbar_GroupBarItem_Click itemIndex:{0}", (string)otherParams["TAGOBJECT"]);
                int itemIndex = 0;
                itemIndex = int.Parse(otherParams["TAGOBJECT"].ToString());
                GroupBarManagerItem(itemIndex);

            }

            //TabClick
            private void GroupBar_TabClick(object sender, IEventArgs e, IEventElementParams otherElements)
            {
                Util.LogIt(Util.LogLevel.Detailed, "MPXProPlugin.GroupBar_TabClick Index:{0}", otherElements["TAGOBJECT"]);
                int itemIndex = 0;
                itemIndex = int.Parse(otherElements["TAGOBJECT"].ToString());
                GroupBarManagerBar(itemIndex);
            }
            #endregion
        #region Property Grid Events

            /// <summary>
            /// The descriptor name is the key passed to AddCustomProperty, one of the PROP*
            /// constants.
            /// </summary>
            private void propertyConnection_PropertyGridItem_Changed(IControlItem_PropertyGrid sender, IPropertyValueChangedEventArgs e, IEventElementParams otherElements)
            {
                Util.LogIt(Util.LogLevel.Detailed, "MPXProPlugin.propertyConnection_PropertyGridItem_Changed propertyName:{0}", e.ChangedItem.PropertyDescriptor.Name);
                string propertyName = e.ChangedItem.PropertyDescriptor.Name;
                PropertyGridManager(e, propertyName);
            }
        #endregion

        #region Key
        /// <summary>
        /// Copies a chosen model onto a programming key in stages. First it checks that the key
        /// answers. Then it opens the model file as a device and finds its 2CF. Next it reads every
        /// bank into a temporary var manager, reconnects to the key, and writes the banks. Each
        /// stage only runs if the previous one succeeded, and the result is true only when the key
        /// write and flush succeed.
        /// </summary>
        private bool InitKey()
        {
            Util.LogIt(Util.LogLevel.Debug, "MpxProPlugin.InitKey");
            bool res = false;
            // SyncConnection wraps the shared driver, and each Connect below reuses the same
            // driver instance.
            SyncConnection syncCon = new SyncConnection(driver);
            // A first connect and disconnect checks that the key can be reached before the user is
            // asked to pick a model.
            if (syncCon.Connect(SyncConnection.Devices.Key, Config.ConfigStore.CommunicationPortKey, Config.ConfigStore.CommunicationAddress, ""))
            {
                syncCon.Disconnect(Config.ConfigStore.CommunicationAddress, false);
            }
            else
            {
                MessageBox.Show(T.Get("%PLUGIN.UNABLECONNECTKEY%", "Unable to connect to key"), T.Get("%PLUGIN.UNABLECONNECTKEYTITLE%", "Fail connecting key"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                Util.LogIt(Util.LogLevel.Critic, "VarListCommissioningControl.InitKey - Unable to connect to key");
                return res;
            }
            
            Commissioning.ModelSelectionForm modelSelForm = new Commissioning.ModelSelectionForm();
            modelSelForm.ModManager = modelsManager;
            modelSelForm.StartPosition = FormStartPosition.CenterScreen;
            if (modelSelForm.ShowDialog() == DialogResult.OK)
            {
                string file2cf = modelSelForm.ModelPath;
                // Application.DoEvents processes pending window messages before the long read
                // starts.
                Application.DoEvents();

                File2CF tmpFile2cf = null;
                IVarManager tmpVarManager = null;
                List<Bank> banks = new List<Bank>();
                // The model file is opened as a file device. Its firmware and hardware then select
                // a 2CF through Get2CF.
                if (syncCon.Connect(SyncConnection.Devices.File, "", 0, file2cf))
                {
                    SetOnLine(true);
                    string f2Values = Get2CF(driver);
                    if (f2Values != "")
                    {                        
                        // A temporary manager is built from that 2CF, leaving the plugin's own
                        // varManager and the current files unchanged.
                        tmpVarManager = Init2CF(driver, f2Values, out tmpFile2cf);
                        SetPacketSize(tmpFile2cf, Config.Store.DataOption.Model);
                        SetCheckSum(tmpFile2cf, Config.Store.DataOption.Model);
                        res = ReadFromModel(driver, tmpVarManager, banks);
                        if (!res)
                        {
                            MessageBox.Show(T.Get("%PLUGIN.UNABLEREADFILE%", "Unable to read model file"), T.Get("%PLUGIN.UNABLEREADFILETITLE%", "Invalid model file"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                            Util.LogIt(Util.LogLevel.Critic, "VarListCommissioningControl.InitKey - Invalid model file");
                        }
                    }
                    else
                    {
                        MessageBox.Show(T.Get("%SETUP.UNSUPPORTEDFWVER%", "Unsupported firmware version"), T.Get("%SETUP.UNSUPPORTEDFW%", "Unsupported Firmware"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        Util.LogIt(Util.LogLevel.Critic, "VarListCommissioningControl.InitKey - Unsupported firmware version");
                    }
                    // The file device is closed before reconnecting to the key, because the same
                    // driver serves both.
                    syncCon.Disconnect(Config.ConfigStore.CommunicationAddress, false);

                    if (res)
                    {
                        res = false;
                        if (syncCon.Connect(SyncConnection.Devices.Key, Config.ConfigStore.CommunicationPortKey, Config.ConfigStore.CommunicationAddress, ""))
                        {
                            // The Key layout tables replace the model ones before the banks are
                            // written.
                            SetPacketSize(tmpFile2cf, Config.Store.DataOption.Key);
                            SetCheckSum(tmpFile2cf, Config.Store.DataOption.Key);
                            res = WriteToKey(driver, tmpVarManager, banks);
                            if (!res)
                            {
                                MessageBox.Show(T.Get("%PLUGIN.UNABLEWRITEKEY%", "Unable to write to key"), T.Get("%PLUGIN.UNABLEWRITEKEYTITLE%", "Write error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                                Util.LogIt(Util.LogLevel.Critic, "VarListCommissioningControl.InitKey - Unable to write to key");
                            }
                            syncCon.Disconnect(Config.ConfigStore.CommunicationAddress, false);
                        }
                        else
                        {
                            MessageBox.Show(T.Get("%PLUGIN.UNABLECONNECTKEY%", "Unable to connect to key"), T.Get("%PLUGIN.UNABLECONNECTKEYTITLE%", "Fail connecting key"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                            Util.LogIt(Util.LogLevel.Critic, "VarListCommissioningControl.InitKey - Unable to connect to key");
                        }
                    }
                    // The online indicator goes back to offline once the file and key stages are
                    // over, whatever the outcome.
                    SetOnLine(false);
                }
                else
                {
                    MessageBox.Show(T.Get("%PLUGIN.UNABLEREADFILE%", "Unable to read model file"), T.Get("%PLUGIN.UNABLEREADFILETITLE%", "Invalid model file"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    Util.LogIt(Util.LogLevel.Critic, "VarListCommissioningControl.InitKey - Invalid model file");
                }
            }
            return res;
        }

        /// <summary>
        /// Returns the 2CF path matching the connected source's firmware and hardware. It returns
        /// "" when either driver read fails or no 2CF matches.
        /// </summary>
        private string Get2CF(IDriver.IDriver driver)
        {
            string f2cf = "";
            string firmware = "";
            string hardware = "";
            if (driver.Get_Firmware_Version(ref firmware) == 0 && driver.Get_Hardware_Type(ref hardware) == 0)
            {
                f2cf = fwManager.Get2CF(firmware, hardware);
            }
            return f2cf;
        }

        /// <summary>
        /// Builds a standalone var manager from a 2CF and its sibling .2cd and .2ct files, with an
        /// empty language. A file that does not exist leaves its object empty. The loaded 2CF is
        /// returned through f2cf, so the caller can set the packet size and checksums from it.
        /// </summary>
        private IVarManager Init2CF(IDriver.IDriver driver, string f2cfPath, out File2CF f2cf)
        {
            string f2d = f2cfPath.Replace(".2cf", ".2cd");
            string f2t = f2cfPath.Replace(".2cf", ".2ct");

            f2cf = new File2CF();
            File2CD f2d2 = new File2CD();
            File2CT f2t2 = new File2CT();

            if (File.Exists(f2cfPath))
                f2cf.Load(f2cfPath);
            if (File.Exists(f2d))
                f2d2.Load(f2d);
            if (File.Exists(f2t))
                f2t2.Load(f2t);

            IVarManager varmgr = new VarManager(f2cf, f2d2, f2t2, "", driver);
            return varmgr;
        }

        private bool ReadFromModel(IDriver.IDriver driver, IVarManager tempVarManager, List<Bank> banks)
        {
            bool res = true;
            Progress progress = new Progress();
            progress.AutoProgress = true;
            progress.EnableESC = false;
            progress.Title       = T.Get("%PLUGIN.READINGMODEL%", "Reading from model") + @" ...";
            progress.Show();
            
            try
            {
                banks.Clear();

               // The bank count read from the device plus one gives the number of banks; for
               // example, a stored 2 gives 3 banks. With 150 variables that makes 450 progress
               // steps.
               int nrBanks = GetNrBanks(driver, tempVarManager, Config.ConfigStore.NrBankVarName) + 1;
                int total = tempVarManager.GetVarCount() * nrBanks;
                int i = 0;
                List<string> varNamesToRead = new List<string>(tempVarManager.GetVariables().Keys);
                // Variables are read in the order that GetSortedVariablesForRead returns.
                varNamesToRead = tempVarManager.GetSortedVariablesForRead(varNamesToRead);
                TimeLeft tl = new TimeLeft(total);
                for (int x = 0; x < nrBanks; x++)
                {
                    driver.Set_Current_ConfigSet((byte)x);
                    // Progress becomes manual from here, and the bar is then set from the
                    // per-variable count.
                    progress.AutoProgress = false;
                    
                    foreach (string varName in varNamesToRead)
                    {
                        VariableData var = tempVarManager.GetVarData(varName);
                        int value = (int) var.Default;
                        int address;
                        address = Config.ConfigStore.GetAddress(var, Config.Store.DataOption.Model);
                        if (address >= 0)
                        {
                            UInt32 tmpValue;
                            if (driver.Get_VariableEx(
                            address,
                            (byte)var.Length,
                            (byte)var.BitPosition,
                            (byte)var.Dimension,
                            var.Signed,
                            out tmpValue) != 0)
                            {
                                // A failed read ends only this bank's variable loop. The bank is
                                // still stored and later banks are still read, with the result
                                // staying false.
                                res = false;
                                break;
                            }
                            value = (int)tmpValue;
                        }
                        var.ReadValue = (int)value;

                        UInt16 visibility = 0x00;
                        int addressVisibility;
                        addressVisibility = Config.ConfigStore.GetVisibilityAddress(var, Config.Store.DataOption.Model);
                        if (addressVisibility >= 0)
                        {
                            if (driver.Get_Attribute(
                                addressVisibility,
                                (byte)var.VisibilityLength,
                                (byte)var.VisibilityBitPosition,
                                out visibility) != 0)
                            {
                                res = false;
                                break;
                            }
                        }
                        var.ReadVisibility = (VariableData.VisibilityOption)visibility;
                        
                        UInt16 uploadability = 0x00;
                        int addressUploadability;
                        addressUploadability = Config.ConfigStore.GetUploadabilityAddress(var, Config.Store.DataOption.Model);
                        if (addressUploadability >= 0)
                        {
                            if (driver.Get_Attribute(
                                addressUploadability,
                                (byte)var.UploadabilityLength,
                                (byte)var.UploadabilityBitPosition,
                                out uploadability) != 0)
                            {
                                res = false;
                                break;
                            }
                        }
                        var.ReadUploadability = (VariableData.UploadabilityOption)uploadability;

                        UInt16 firstStartup = 0x00;
                        int addressFirstStartup = Config.ConfigStore.GetFirstStartupAddress(var, Config.Store.DataOption.Model);
                        if (addressFirstStartup >= 0 )
                        {
                            if (driver.Get_Attribute(
                                addressFirstStartup,
                                (byte)var.FirstStartupLength,
                                (byte)var.FirstStartupBitPosition,
                                out firstStartup) != 0)
                            {
                                res = false;
                                break;
                            }
                        }
                        var.ReadFirstStartup = (VariableData.FirstStartupOption)firstStartup;
                     
                        // The title shows the remaining time, which TimeLeft estimates from the
                        // number of steps done so far.
                        progress.Title = T.Get("%PLUGIN.READINGMODEL%", "Reading from model") + " ... " + T.Get("%PLUGIN.REMAINING%", "Remaining:") + " " + tl.GetFormattedTimeLeft(i);
                        progress.ProgressValue = (i * 100)/total;
                        progress.Refresh();
                        i++;
                    }
                   
                    // A Bank numbered x is filled from the temporary manager once its variables
                    // have been read, then added to the list.
                    Bank tmpBank = new Bank(x);
                    VarArray.GetFromVarManager(tempVarManager, tmpBank, true, false);
                        banks.Add(tmpBank);
                }
            }
            finally
            {
                if (progress != null)
                {
                    progress.Dispose();
                }
            }
            return res;
        }

        /// <summary>
        /// Reads the bank-count variable from the current config set. It returns 0 when the
        /// variable has no Model address or the read fails, so the caller then reads a single bank.
        /// </summary>
        private int GetNrBanks(IDriver.IDriver driver, IVarManager varManager, string nrBanksVarName)
        {
            int nrBanks = 0;
            VariableData banksVarData = varManager.GetVarData(nrBanksVarName);
            
            int address = Config.ConfigStore.GetAddress(banksVarData, Config.Store.DataOption.Model);
            UInt32 tmpNrBanks;
            if (address >= 0 && driver.Get_VariableEx(
                address,
                (byte)banksVarData.Length,
                (byte)banksVarData.BitPosition,
                (byte)banksVarData.Dimension,
                banksVarData.Signed,
                out tmpNrBanks) == 0)
            {
                nrBanks = GenericValue.ToInt(tmpNrBanks, banksVarData);
            }
            return nrBanks;
        }
        
        private bool WriteToKey(IDriver.IDriver driver, IVarManager tempVarManager, List<Bank> banks)
        {
            bool res = true;
            Progress progress = new Progress();
            progress.AutoProgress = true;
            progress.EnableESC = false;
            progress.Title       = T.Get("%PLUGIN.WRITINGKEY%", "Writing to key") + " ...";
            progress.Show();
            try
            {
                
                // total counts every variable in every bank; for example, 150 variables over 3
                // banks gives 450 steps.
                int total = tempVarManager.GetVarCount() * banks.Count;
                int i = 0;
                
                List<string> varNamesToWrite = new List<string>(tempVarManager.GetVariables().Keys);
                varNamesToWrite = tempVarManager.GetSortedVariablesForWrite(varNamesToWrite);
                TimeLeft tl = new TimeLeft(total);
                foreach (Bank bank in banks)
                {
                    driver.Set_Current_ConfigSet((byte)bank.BankNR);
                    progress.AutoProgress = false;
                    foreach (string name in varNamesToWrite)
                    {
                        VariableData var = tempVarManager.GetVarData(name);
                        VarArray.Variable data = bank.GetVardata(var.Name);
                        // The bank's read-side values (RValue, RVisibility, RUploadability,
                        // RFirstStartup) are the ones written to the key.
                        int value = data.RValue;
                        // Addresses come from the Key layout, and a negative address skips that
                        // field.
                        int address = Config.ConfigStore.GetAddress(var, Config.Store.DataOption.Key);
                        // GenericValue.ToUInt converts the int value to the unsigned form the
                        // driver takes for this variable.
                        if (address >= 0 && driver.Set_VariableEx(
                            address,
                            (byte)var.Length,
                            (byte)var.BitPosition,
                            (byte)var.Dimension,
                            var.Signed,
                            GenericValue.ToUInt(value, var)) != 0)
                        {
                            // A failed write ends only the current bank's loop; later banks are
                            // still written, and the flush below is skipped because res is false.
                            res = false;
                            break;
                        }

                        UInt16 visibility = (UInt16)data.RVisibility;
                        int addressVisibility = Config.ConfigStore.GetVisibilityAddress(var, Config.Store.DataOption.Key);
                        if (addressVisibility >= 0 && driver.Set_Attribute(
                            addressVisibility,
                            (byte)var.VisibilityLength,
                            (byte)var.VisibilityBitPosition,
                            visibility) != 0)
                        {
                            res = false;
                            break;    
                        }
                        
                        UInt16 uploadability = (UInt16)data.RUploadability;
                        int addressUploadability = Config.ConfigStore.GetUploadabilityAddress(var, Config.Store.DataOption.Key);
                        if (addressUploadability >= 0 && driver.Set_Attribute(
                            addressUploadability,
                            (byte)var.UploadabilityLength,
                            (byte)var.UploadabilityBitPosition,
                            uploadability) != 0)
                        {
                            res = false;
                            break;
                        }
                        
                        UInt16 firstStartup = (UInt16)data.RFirstStartup;
                        int addressFirstStartup = Config.ConfigStore.GetFirstStartupAddress(var, Config.Store.DataOption.Key);
                        if (addressFirstStartup >= 0 && driver.Set_Attribute(
                            addressFirstStartup,
                            (byte)var.FirstStartupLength,
                            (byte)var.FirstStartupBitPosition,
                            firstStartup) != 0)
                        {
                            res = false;
                            break;
                        }
                        
                        progress.Title = T.Get("%PLUGIN.WRITINGKEY%", "Writing to key") + " ... " + T.Get("%PLUGIN.REMAINING%", "Remaining:") + " " + tl.GetFormattedTimeLeft(i);
                        progress.ProgressValue = (i * 100)/total;
                        progress.Refresh();
                        i++;
                    }
                }
                
                // The flush only runs when every write succeeded.
                if (res)
                {
                    progress.Title = T.Get("%PLUGIN.WAIT%", "Please wait") + " ...";
                    progress.AutoProgress = true;
                    progress.Refresh();
                    // The flush runs on a thread-pool thread through BeginInvoke. Meanwhile this
                    // thread refreshes the progress every 100 ms and pumps messages with DoEvents,
                    // so the window keeps responding. EndInvoke then gives the driver's result,
                    // and 0 means success.
                    FlushDelegate del = new FlushDelegate(driver.Flush_Variables);
                    IAsyncResult res2 = del.BeginInvoke(null, null);
                    while (!res2.IsCompleted)
                    {
                        progress.Refresh();
                        System.Threading.Thread.Sleep(100);
                        System.Windows.Forms.Application.DoEvents();
                    }
                    UInt16 resFlush = (UInt16)del.EndInvoke(res2);
                    res = resFlush == 0;
                }
            }
            finally
            {
                if (progress != null)
                {
                    progress.Dispose();
                }
            }
            return res;
        }
        
        #endregion

    }
}
