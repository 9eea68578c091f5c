/*
 * Connects a desktop commissioning workbench to one device family: it loads the device's
 * configuration files (2CF and 2CD), holds its variables in a VarManager, and moves values between
 * those variables and model text files through a driver DLL. EventSubscription is the host's entry
 * point. It restores the saved ConfigStore, runs PreInitDoc to create the driver, firmware and
 * model managers, and then sets up the status bar, notification list, group bar and property grid.
 * Group bar clicks and menu actions go through GroupBarManagerItem and MenuManager into the Show
 * methods. Each Show method closes other module documents, makes sure the VarManager is loaded,
 * and adds one document. The static ConfigStore carries file paths, model, address and access
 * level between all of these, and Dispose writes it back to disk.
 */
using System;
using System.IO;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using System.Reflection;

using Plugin;
using ObjectStore.xml;
using GUIEngine.WorkBench;
using GUIEngine.WorkBench.ControlContainer;
using GUIEngine.WorkBench.ControlEventArgs;
using GUIEngine.WorkBench.MenuContainer;
using GUIEngine.WorkBench.DocumentContainer;

using Crownwood.DotNetMagic.Docking;
using Crownwood.DotNetMagic.Controls;

using CommissioningCommon;
using VarEditMinMax = CommissioningMPXPro.VarEditMinMax;
using Help = CommissioningCommon.Help;
using static CommissioningEvdEvo.Config;
using static CommissioningEvdEvo.Config.Store;

using File2CFHelper;
using File2CFHelper.HighLevel;
using File2CFHelper.HighLevel.CD;
using File2CFHelper.HighLevel.CF;

using IDriver;

using DriverEvdEvo;
using DialogResult = System.Windows.Forms.DialogResult;
using DockStyle = System.Windows.Forms.DockStyle;
using FormStartPosition = System.Windows.Forms.FormStartPosition;
using IMenuItem = GUIEngine.WorkBench.ControlContainer.IMenuItem;

namespace CommissioningEvdEvo
{
    /// <summary>
    /// Plugin hosted by the workbench plugin manager. Every menu, control and document key it looks
    /// up is built as the context string plus a suffix, so the host's UI definition must contain
    /// items with exactly those names.
    /// </summary>
    public class EvdEvoPlugin : AbstractPlugin, IPluginInterface, IOptionsForPlugin, ICommissioningPlugin
    {
        #region Delegates
        /// <summary>
        /// Delegate signatures used to marshal calls onto the UI thread; the status bar text,
        /// progress and on-line delegates are passed to the status strip's Invoke by the *Invoke
        /// helpers and the connection error handler.
        /// </summary>
        public delegate void AddPropertySystemItemDelegate(string value);
        public delegate void EnableNANDDelegate(bool enable);
        public delegate void FillSystemInfoDelegate(string pcoType, string BiosVer, string BiosDate, string BootVer, string BootDate);
        private delegate Boolean delegateLoad(String filename);
        private delegate Boolean delegateSaveTxt(String filename);
        public delegate void SetStatusBarProgressDelegate(int value);
        public delegate void SetStatusBarTextDelegate(string text, string name);
        public delegate void SetOnLineDelegate(bool onLine);
        public delegate void UploadDownloadEnableDelegate(bool enable);
        #endregion

        #region Enum
        /// <summary>
        /// Selects one of the menu/toolbar layouts applied by SetMenu(Win); SetMenu(IModule) picks
        /// a value from the type of the document being shown.
        /// </summary>
        public enum Win
        {
            Home,
            Setup,
            AccessLevels,
            Sinoptic,
            Default,
        }

        /// <summary>
        /// Group bar access profiles chosen by SetFunctionalities() from the ConfigStore flags;
        /// each value fixes which commissioning pages can be opened.
        /// </summary>
        public enum Functionalities
        {
            All,
            None,
            OnlyHomeSetupAndUpload,
            OnlyHomeAndUpload
        }
        #endregion

        #region Constants
        /// <summary>
        /// Group bar indices. A category is a multiple of ten and its items add 1 to 9, so the tag
        /// 5 means category 0, item 5 (Setups). GroupBarManagerItem splits the tag with % 10, so
        /// these values must keep that layout.
        /// </summary>
        const Int32 COMMISSIONING = 0;
        const Int32 COMMISSIONING_HOME = 1;
        const Int32 COMMISSIONING_SETUPDEVICE = 2;
        const Int32 COMMISSIONING_ACCESSLEVELS = 3;
        const Int32 COMMISSIONING_SUMMARY = 4;
        const Int32 COMMISSIONING_SETUP = 5;
        const Int32 COMMISSIONING_UPLOAD = 6;
        const Int32 COMMISSIONING_UPLOADFW = 7;
        const Int32 COMMISSIONING_SINOPTIC = 8;

        /// <summary>
        /// Property grid keys. They are used both when InitializePropertyGrid adds the rows and as
        /// the switch labels in PropertyGridManager, which receives the changed row's descriptor
        /// name, so the two must stay identical.
        /// </summary>
        public const string PROPDEVICE = "DeviceType";
        public const string PROPFIRMWARE = "FirmWare";
        public const string PROPCOMMTYPE = "CommType";
        public const string PROPPORTTLAN = "PortTLan";
        public const string PROPPORTRS485 = "PortRs485";
        public const string PROPADDRESS = "Address";

        /// <summary>
        /// Status bar item suffixes. InitializeStatusBar registers items as context + "." + suffix,
        /// and the SetStatusBar* methods search for the same composed name, so a suffix used in a
        /// call must be one of these.
        /// </summary>
        public const string STATUSBAR_TEXT = "TEXT";
        public const string STATUSBAR_PROGRESSBAR = "PROGRESSBAR";
        public const string STATUSBAR_EMPTYSPACE = "EMPTYSPACE";
        public const string STATUSBAR_FW = "FW";
        public const string STATUSBAR_MODEL = "MODEL";
        public const string STATUSBAR_DEVICE = "DEVICE";

        /// <summary>
        /// Key suffix of the setup-device document; DOC_SETUP below serves only as the fallback
        /// title text for it.
        /// </summary>
        public const string DOC_SETUPDEVICE = "Commissioning";

        public const string DOC_ACCESSLEVEL = "AccessLevel";
        public const string DOC_CATEGORIES = "Categories";
        public const string DOC_HOME = "Home";
        public const string DOC_SUMMARY = "Summary";
        public const string DOC_SETUP = "Setup";
        public const string DOC_UPLOAD = "Upload";
        public const string DOC_UPLOADFW = "UploadFW";
        public const string DOC_RELAYS = "Relays";
        public const string DOC_SINOPTIC = "Sinoptic";
        public const string DOC_SUPERPARS = "SuperPars";

        /// <summary>
        /// Paths relative to LocalPath for the firmware 2CF folder, the model text folder, the
        /// plugin XML configuration and custom models. WIZARD is the combo entry in the port rows
        /// that starts the COM port wizard instead of naming a port.
        /// </summary>
        public const string BASEPATH2CF = "2CF";
        public const string BASEPATHTXT = "TXT" + "\\" + "TXT_32";
        public const string CFGNAME = "EvdEvo.XML";
        public const string CUSTOM = "TXT" + "\\" + "Custom";
        public const string WIZARD = "Wizard";
        #endregion

        /// <summary>
        /// Localized name of the non-erasable default setup. It is reassigned on every
        /// InitMainSetup call and used as the dictionary key in ConfigStore.Setups.
        /// </summary>
        public String SETUP_NAME_DEFAULTS;

        #region Objects
        /// <summary>
        /// Connection type recorded when the setup-device page opens and passed to
        /// ConnectionEstablish by the connect menu action.
        /// </summary>
        private Connection.ConnectionType currentConnType;
        /// <summary>
        /// Holds the loaded variables; it stays null until InitVarManager succeeds, and several
        /// menu paths test it for null to detect that no 2CF file has been loaded yet.
        /// </summary>
        private VarManager varManager = null;
        private ImageStore images;
        private string context = "";
        private Boolean file2CxLocked = false;
        /// <summary>
        /// Localized "True"/"False" texts filled in PreInitDoc.
        /// </summary>
        private string TRUE;
        private string FALSE;
        /// <summary>
        /// One driver instance, created and initialized in PreInitDoc, is shared by text file
        /// load/save, checksum and packet setup, and the asynchronous disconnect.
        /// </summary>
        private IDriver.IDriver driver;
        /// <summary>
        /// On-line indicator placed in the status bar by InitializeStatusBar; SetOnLine does
        /// nothing until it exists.
        /// </summary>
        private OnLineControl onLineControl;
        private FWManagement fwManager;
        private ModelsManagment modelsManager;
        private Help help;
        private param_delegateMethod callbackMsg;
        /// <summary>
        /// Static flag read from the plugin XML by GetCfgInfo; when true, SetFunctionalities
        /// enables the Sinoptic page even when the data source is the model file.
        /// </summary>
        private static bool allowSinopticAnyway = false;

        private IMenuItem_MenuBar menuMain;
        private IMenuItem_ToolBar toolMain;
        private IMenuItem_PopupMenu popup;
        private IControlItem_ListView listNotify;
        private IControlItem_GroupBar groupbar;
        private IControlItem_PropertyGrid propertyGrid;
        private IControlItem_StatusStrip statusbar;
        private IControlItem_ImageList imageList;
        #endregion

        #region Variables
        /// <summary>
        /// Last group bar category and item that were handled; GroupBarManagerItem skips a repeated
        /// click on the same item while a document is still selected. -1 means nothing has been
        /// selected yet.
        /// </summary>
        private int last_category_index = -1;
        private int last_item_index = -1;

        /// <summary>
        /// Only the first OpenTxt dialog is pointed at the application folder; later dialogs leave
        /// InitialDirectory unset.
        /// </summary>
        private bool bFileDialogFirstTime = true;
        #endregion

        #region Constructors
        /// <summary>
        /// Sets the identity fields the host reads. The context is copied from the base Name here,
        /// so every key built from it carries that prefix unless the Context setter changes it
        /// before EventSubscription.
        /// </summary>
        public EvdEvoPlugin()
            : base() 
        { 
            Util.LogIt(Util.LogLevel.WARNING, "EvdEvoPlugin Created");
            myName = "CommissioningEvdEvo";
            myDescription = "Commissioning Tool EvdEvo";
            myAuthor = "Pribero spa";
            myMinorVersion = 1;
            myMajorVersion = 0;
            context = Name;
        }
        #endregion

        #region IPluginInterface Members
        /// <summary>
        /// Writes ConfigStore to disk before the base cleanup, so settings changed during the
        /// session are loaded again by LoadCfg next time.
        /// </summary>
        public void Dispose()
        {
            Util.LogIt(Util.LogLevel.WARNING, "EvdEvoPlugin.Disposed");
            SaveCfg();
            base.Dispose();
        }

        /// <summary>
        /// No refresh handling; documents update themselves through UpdateVars, UpdateView and
        /// UpdateWorkspace calls made by this class.
        /// </summary>
        public override void Refresh(object oData, String sAction)
        {
        }

        /// <summary>
        /// Returns no document; this plugin creates its documents in the Show methods and adds them
        /// straight to the DocumentContainer.
        /// </summary>
        public override IDocumentView getNewDocument(string sDocType, IXMLNode oDocumentDefinition)
        {
            Util.LogIt(Util.LogLevel.WARNING, "EvdEvoPlugin.GetNewDocument DocType:{0}", sDocType);
            return null;
        }

        public void Initialize()
        {
            base.Initialize();
        }

        #endregion

        /// <summary>
        /// Host start-up hook. LoadCfg runs first so the restored ConfigStore is in place before
        /// PreInitDoc, GetCfgInfo and the property grid read it. If the host reports LoadError, the
        /// method stops after subscribing the show-context handler and builds no UI.
        /// </summary>
        public override void EventSubscription()
        {
            LoadCfg();
            // Subscribed before the LoadError check, so the handler is attached even when the rest
            // of the set-up is skipped.
            base.PluginManager.GUIEngine.WorkBench.OnShowContext += new EventShowHideContentDelegate(WorkBench_OnShowContext);

            if (LoadError)
                return;

            // Lookups by name in the host's menu and control containers; the casts require that
            // each name resolves to an item of the expected interface type.
            toolMain = (IMenuItem_ToolBar)myPluginManager.GUIEngine.WorkBench.MenuContainer.Search(context + ".ToolBar1");
            menuMain = (IMenuItem_MenuBar)myPluginManager.GUIEngine.WorkBench.MenuContainer.Search("GLOBAL.MainBar");
            popup = (IMenuItem_PopupMenu)myPluginManager.GUIEngine.WorkBench.MenuContainer.Search(context + ".PopupMenuDoc");
            statusbar = (IControlItem_StatusStrip)myPluginManager.GUIEngine.WorkBench.ControlContainer.Search("GLOBAL.StatusStrip1");
            imageList = (IControlItem_ImageList)myPluginManager.GUIEngine.WorkBench.ControlContainer.Search(context + ".ImageListApplication");

            IDocumentView doc;
            // PreInitDoc returns null when the device selector picks another plugin; in that case
            // this context is hidden and no UI is initialized.
            doc = PreInitDoc();
            if (doc == null)
            {
                myPluginManager.GUIEngine.WorkBench.Hide(context);
                return;
            }

            // These must follow PreInitDoc: the status bar uses the string tables initialized
            // there, and InitializePropertyGrid reads fwManager, which PreInitDoc creates.
            InitializeStatusBar();
            InitializeListView();
            InitializeGroupBar();
            InitializePropertyGrid();

            // The lock and unlock calls bracket adding the Home document and showing the context;
            // they must stay paired.
            myPluginManager.GUIEngine.WorkBench.LockFromUpdate();
            myPluginManager.GetPlugin(context);
            myPluginManager.GUIEngine.WorkBench.DocumentContainer.Add(context + ".Home", T.Get("%PLUGIN.DOCHOME%", DOC_HOME), context, doc);
            myPluginManager.GUIEngine.WorkBench.Show(context);
            myPluginManager.GUIEngine.WorkBench.UnLockFromUpdate();

            // Appends the device label to the main window title; see InitMainFormText for how an
            // existing suffix is replaced.
            InitMainFormText("EVD Evolution");
            
            images = new ImageStore(imageList);

            // An empty log file name from the restored configuration is replaced with log.csv in
            // the plugin folder.
            if (Config.ConfigStore.LogFilename == "")
                Config.ConfigStore.LogFilename = Path.Combine(LocalPath, "log.csv");
        }

        /// <summary>
        /// Reapplies the Home menu layout whenever the workbench shows a set of contexts that
        /// includes this plugin's. Hide notifications are ignored, and menuMain is null until
        /// EventSubscription has found it.
        /// </summary>
        void WorkBench_OnShowContext(object sender, string[] contents, bool Show)
        {
            foreach (string d in contents)
            {
                if (d == context)
                {
                    if (Show && menuMain != null)
                        SetMenu(Win.Home);
                }
            }
        }

        #region Private Methods
        // Restituisce il documento corrente
        private IDocumentView GetCurrentDoc()
        {
            // Returns the document currently selected in this plugin's context, or null when none
            // is selected; callers cast it with "as" to the interface they need and test for null.
            CommissioningCommon.Util.LogIt(CommissioningCommon.Util.LogLevel.VERBOSE, "EvdEvoPlugin.GetCurrentDoc");
            IDocumentView doc = null;
            IDocumentItem item = myPluginManager.GUIEngine.WorkBench.DocumentContainer.Selected(context);
            if (item != null)
                doc = item.Document;
            return doc;
        }

        /// <summary>
        /// Collects the documents of every item whose Context equals this plugin's context, in
        /// container order.
        /// </summary>
        private List<IDocumentView> GetCurrentDocs()
        {
            CommissioningCommon.Util.LogIt(CommissioningCommon.Util.LogLevel.VERBOSE, "EvdEvoPlugin.GetCurrentDocs");
            List<IDocumentView> docs = new List<IDocumentView>();
            foreach (IDocumentItem d in myPluginManager.GUIEngine.WorkBench.DocumentContainer.Documents())
            {
                if ((d.Context == context) && (d != null))
                {
                    docs.Add(d.Document);
                }
            }
            return docs;
        }

        // Ripristina i valori di fabbrica
        private void RestoreDefaults()
        {
            // Does anything only when InitVarManager succeeds, which may show a 2CF/2CD file
            // dialog; afterwards the current document re-reads its variables if it supports
            // IReadWriteVariable.
            CommissioningCommon.Util.LogIt(CommissioningCommon.Util.LogLevel.INFO, "EvdEvoPlugin.RestoreDefaults");
            if (InitVarManager())
            {
                varManager.RestoreDefaults();
                IReadWriteVariable doc = GetCurrentDoc() as IReadWriteVariable;
                if (doc != null)
                    doc.UpdateVars();
            }
        }

        /// <summary>
        /// Looks the Home document up by a fixed key instead of context + ".Home", so it finds the
        /// page only while the context keeps its default name.
        /// </summary>
        private void UpdateHome()
        {
            IDocumentItem d = myPluginManager.GUIEngine.WorkBench.DocumentContainer.Search("CommissioningEvdEvo.Home");
            if (d != null)
            {
                HomePage.HomePageDocument page = d.Document as HomePage.HomePageDocument;
                if (page != null)
                    page.ForceUpdate();
            }
        }

        /// <summary>
        /// Returns true only when the user answers Yes.
        /// </summary>
        private bool AskSaveBeforeClosing()
        {
            DialogResult r = MessageBox.Show(T.Get("%PLUGIN.SAVEBEFORECLOSE%","Do you want to save file before closing?"), "", MessageBoxButtons.YesNo);
            if (r == DialogResult.Yes)
                return true;
            return false;
        }

        private void UpdateApp()
        {
            CommissioningCommon.Ksa ksa = new CommissioningCommon.Ksa();
            ksa.Connect();
            ksa.Disconnect();
        }
        #endregion

        /// <summary>
        /// Keeps the saved access level and the variable manager's level in step; varManager must
        /// already exist because it is dereferenced directly.
        /// </summary>
        public void SetAccessLevel(int level)
        {
            Util.LogIt(Util.LogLevel.DEBUG, "EvdEvoPlugin.SetAccessLevel level:{0}", level);
            ConfigStore.UserAccessLevel = level;
            varManager.AccessLevel = level;
        }

        /// <summary>
        /// Closes every closable module document, Home included; see the overload for how refusals
        /// are handled.
        /// </summary>
        public bool CloseAllModules()
        {
            return CloseAllModules("");
        }

        /// <summary>
        /// Works in two passes. The first pass asks each IModule document (skipping the one named
        /// ExceptModuleName) whether it can close and collects those that can; a refusal only
        /// clears the result. The second pass closes and removes the collected ones. For example,
        /// if A can close, B refuses and Home is excepted, A is removed, B and Home stay, and false
        /// is returned. Callers open a new page only on true.
        /// </summary>
        public bool CloseAllModules(string ExceptModuleName)
        {
            bool ok = true;
            Util.LogIt(Util.LogLevel.VERBOSE, "EvdEvoPlugin.CloseAllModules");
            List<IDocumentItem> list = new List<IDocumentItem>();
            IModule m;
            // Documents are only collected here; removing them while the container is being
            // enumerated would change the collection under the foreach.
            foreach (IDocumentItem d in myPluginManager.GUIEngine.WorkBench.DocumentContainer.Documents())
            {
                m = d.Document as IModule;
                if ((m != null) && d.Name != ExceptModuleName)
                {
                    if (m.CanClose())
                        list.Add(d);
                    else
                        ok = false;
                }
            }
            // Closes each module and then removes it under this plugin's context.
            for (int k = 0; k < list.Count; k++)
            {
                (list[k].Document as IModule).Close();
                myPluginManager.GUIEngine.WorkBench.DocumentContainer.RemoveEx(context, list[k].Name);
            }
            return ok;
        }

        /// <summary>
        /// Forwards to the status bar indicator once InitializeStatusBar has created it; before
        /// that the call does nothing. Must run on the UI thread; use SetOnLineInvoke from other
        /// threads.
        /// </summary>
        public void SetOnLine(bool onLine)
        {
            if (onLineControl != null)
            {
                onLineControl.SetOnLine(onLine);
            }
        }

        #region Other events


        /// <summary>
        /// Cancels the tab context menu for every page of the MDI tabbed groups; subscribed in
        /// PreInitDoc.
        /// </summary>
        void OLPlugin_PageContextMenu(TabbedGroups tg, TGContextMenuEventArgs e)
        {
            e.Cancel = true;
        }


        void exeNewDocument(string sAction, ObjectStore.state.IManagedDocument oDocument, object oData)
        {
        }

        #endregion

        #region Menu Element
        /// <summary>
        /// Write-only switch that enables or disables the two save entries together; does nothing
        /// before menuMain is found.
        /// </summary>
        public bool MenuSaveStatus
        {
            set
            {
                if (menuMain == null)
                    return;
                menuMain.ItemEnable("CommissioningEvdEvo.ID_MAIN_SAVE", value);
                menuMain.ItemEnable("CommissioningEvdEvo.ID_TB_SAVE", value);
            }
        }

        /// <summary>
        /// The getter reads the Save As item through menuMain without a null check, so it needs
        /// EventSubscription to have found the main menu; the setter skips the call while menuMain
        /// is null.
        /// </summary>
        public bool MenuSaveAsStatus
        {
            // The item found is cast to IMenuItem to read its Enabled state.
            get { return ((IMenuItem)menuMain.FindItem("CommissioningEvdEvo.ID_MAIN_SAVEAS")).Enabled; }
            set
            {
                if (menuMain == null)
                    return;
                menuMain.ItemEnable("CommissioningEvdEvo.ID_MAIN_SAVEAS", value);
            }
        }

        #endregion

        #region ICommissioningPlugin Members

        public IControlItem_GroupBar GroupBar
        {
            get { return groupbar; }
        }

        /// <summary>
        /// This plugin exposes no Connection object, so this property returns null; callers must
        /// handle null.
        /// </summary>
        public Connection Connection
        {
            get { return null; }
        }

        /// <summary>
        /// Lazily loads the variable manager. The first read can open 2CF/2CD file dialogs and
        /// still return null if the user cancels them.
        /// </summary>
        public IVarManager VarManager
        {
            get
            {
                if (varManager == null)
                    InitVarManager();
                return varManager;
            }
            // The cast requires the concrete VarManager type; any other IVarManager implementation
            // throws InvalidCastException.
            set { varManager = (VarManager)value; }
        }

        public ImageStore Images
        {
            get { return images; }
        }

        public Boolean File2CxLocked
        {
            get { return file2CxLocked; }
            set { file2CxLocked = value; }
        }

        /// <summary>
        /// Every key lookup uses the current value at the time of the call, so changing it after
        /// the status bar items and documents were added makes later lookups use the new prefix.
        /// </summary>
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
            get { return fwManager; }
            set { fwManager = value; }
        }

        public ModelsManagment ModelsManager
        {
            get { return modelsManager; }
            set { modelsManager = value; }
        }

        public IControlItem_PropertyGrid PropertyGrid
        {
            get { return propertyGrid; }
        }

        public IControlItem_StatusStrip StatusBar
        {
            get { return statusbar; }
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
        /// Prepares everything the Home page needs. It hooks the tab menu, loads strings, creates
        /// the driver and the firmware/model managers, reads the plugin XML, lets the user pick a
        /// device plugin when several exist, sets up logging, help and the list view, and returns a
        /// new Home document. It returns null when another plugin was chosen.
        /// </summary>
        private HomePage.HomePageDocument PreInitDoc()
        {
            ((TabbedGroups)base.PluginManager.GUIEngine.WorkBench.DocumentContainer.MDIManagerControl).PageContextMenu += new TabbedGroups.PageContextMenuHandler(OLPlugin_PageContextMenu);

            // String tables must be loaded before any T.Get call below.
            T.Init(GenericDictionary); //Inizializzazione delle stringhe del Commissioning
            TRUE = T.Get("%PLUGIN.TRUE%", "True");
            FALSE = T.Get("%PLUGIN.FALSE%", "False");

            // The DLL is initialized once here, and its version is stored in ConfigStore for
            // display elsewhere.
            driver = new DriverEvdEvo.Driver();
            driver.InitDLL();
            String driverVer = "";
            driver.Get_Driver_Version(ref driverVer);
            ConfigStore.DLLVer = driverVer;

            // The firmware manager reads the 2CF folder; the model manager gets the XML
            // configuration, the model text folder and the custom model folder.
            fwManager = new FWManagement(Path.Combine(LocalPath, BASEPATH2CF));
            modelsManager = new ModelsManagment(Path.Combine(LocalPath, CFGNAME), Path.Combine(LocalPath, BASEPATHTXT), Path.Combine(LocalPath, CUSTOM));

            GetCfgInfo(LocalPath);

            // The selector appears only when the host has more than one plugin. It is a shared
            // instance, so only the first plugin to reach it fills it with the description, image
            // and name of every plugin.
            if (base.PluginManager.AvailablePlugins.Count > 1)
            {
                PlugInSelector plugSelector = PlugInSelector.pluginSelectorInstance;
                if (plugSelector.Initialized==false)
                {
                    List<string> desc = new List<string>();
                    List<Image> imgs = new List<Image>();
                    List<string> name = new List<string>();
                    IControlItem_ImageList l = (IControlItem_ImageList)myPluginManager.GUIEngine.WorkBench.ControlContainer.Search(context + ".SelectorImageList");
                    foreach (PluginTypes.AvailablePlugin a in base.PluginManager.AvailablePlugins.Values)
                    {
                        desc.Add(a.Instance.Description);
                        imgs.Add((Image)l.GetImageFromKey(a.Instance.Name).InternalObject);
                        name.Add(a.Instance.Name);
                    }
                    plugSelector.Init(desc, imgs, name, T.Get("%PLUGIN.SELECTDEVICE%","Select device to work with"));
                }
                // Each plugin compares the chosen name with its own; a plugin that was not chosen
                // returns null and EventSubscription hides its context.
                if (plugSelector.Choose() != base.Name)
                    return null;
            }

            // Logging is configured only after the selector check, so a plugin that was not chosen
            // never reaches this step.
            Util.SetLog(log);
            try
            {
                // A missing "Log" section or "Level" attribute throws; the error is caught and
                // logged, and the log level stays unchanged.
                Util.SeLogLevel(base.PluginManager.GetPluginConfigurationSection(this, "Log").getAttribute("Level"));
            }
            catch (Exception)
            {
                Util.LogIt(Util.LogLevel.ERROR, "Unable to get Log level setting");
            }
            
            // The other assemblies used by the pages keep their own string tables, each loaded
            // from the same dictionary.
            CommissioningCommon.T.Init(GenericDictionary); //Inizializzazione delle stringhe del Commissioning
            CommissioningConfAccessLevel.T.Init(GenericDictionary);
            MpxProUploadFW.T.Init(GenericDictionary);
            
            // The Home page is built here, after the managers and strings it depends on exist.
            HomePage.HomePageDocument home = new HomePage.HomePageDocument(this);
            help = new Help(this);
            help.DefaultPage = "CommissioningEvdEvo.htm";
            help.LanguageID = base.PluginManager.Language;

            InitializeListView();

            return home;
        }

        /// <summary>
        /// Copies device-specific settings from the plugin XML into ConfigStore. CustomVarSettings
        /// is a comma list of setting names, and each name points to further settings. For example,
        /// with "A" naming var1 and "AOptions" equal to "x,y,z", the entry keyed var1 gets three
        /// options plus the "AStartBitPosition" and "APresenceVarName" values.
        /// </summary>
        private static void GetCfgInfo(string path)
        {
            Common.Cfg cfgFile = new Common.Cfg(Path.Combine(path,CFGNAME));

            ConfigStore.FwHiVarName = cfgFile.GetSetting("FWHiVarName");
            ConfigStore.FwLoVarName = cfgFile.GetSetting("FWLoVarName");
            ConfigStore.HwHiVarName = cfgFile.GetSetting("HWHiVarName");
            ConfigStore.HwLoVarName = cfgFile.GetSetting("HWLoVarName");
            ConfigStore.HwVarName = cfgFile.GetSetting("HWVarName");
            ConfigStore.LanAddressVarName = cfgFile.GetSetting("LanAddressVarName");
            ConfigStore.NrRelays = cfgFile.GetIntSetting("NrRelays");
            ConfigStore.RelaysPresenceVarName = cfgFile.GetSetting("RelaysPresenceVarName");

            string customList = cfgFile.GetSetting("CustomVarSettings");
            // Compared case-insensitively, so "True" and "TRUE" both enable the override.
            allowSinopticAnyway = cfgFile.GetSetting("AllowSinopticAnyway").ToLower()=="true";
            Dictionary<string, CustomVarInfo> customVarList = new Dictionary<string, CustomVarInfo>();
            // Names whose setting is empty are skipped. Two names mapping to the same variable
            // make Dictionary.Add throw ArgumentException.
            foreach (string name in customList.Split(','))
            {
                CustomVarInfo info = new CustomVarInfo();
                info.varName = cfgFile.GetSetting(name);
                if (info.varName != "")
                {
                    info.OptionDescriptions = cfgFile.GetSetting(name + "Options").Split(',');
                    info.NrOptions = info.OptionDescriptions.Length;
                    info.bitPosition = cfgFile.GetIntSetting(name + "StartBitPosition");
                    info.Presence = cfgFile.GetSetting(name + "PresenceVarName");
                    customVarList.Add(info.varName, info);
                }
            }
            ConfigStore.CustomVarList = customVarList;
        }


        /// <summary>
        /// Loads the variables only when none are loaded yet; otherwise only the variable filters
        /// are reset.
        /// </summary>
        public bool InitVarManager()
        {
            return InitVarManager(false, false);
        }

        /// <summary>
        /// Rebuilds or reloads the variable manager. With neither flag set and a manager already
        /// present, it only resets the filters. force always asks for a new 2CF; reload rebuilds
        /// from the current paths without a dialog when the 2CF and 2CD are still resolvable. It
        /// returns false after telling the user when a required file is still missing after the
        /// dialog.
        /// </summary>
        public bool InitVarManager(bool reload, bool force)
        {
            Util.LogIt(Util.LogLevel.INFO, "EvdEvoPlugin.InitVarManger force:{0}", force);
            
            if ((varManager == null) || (force == true) || (reload == true))
            {
                // Open2CF judges success by ConfigStore.File2CF after it sets File2CFPath, so
                // cancelling the dialog still succeeds when a 2CF was already loaded.
                if ((ConfigStore.File2CF == null) || (force == true))
                {
                    if (!Open2CF())
                    {
                        MessageBox.Show(T.Get("%PLUGIN.2CFBEFORE%","Please load 2cf file before"));
                        return false;
                    }
                }
                // The 2CD dialog appears only when no 2CD can be resolved; a forced 2CF reload
                // keeps the 2CD path that Open2CF derived from the 2CF name.
                if ((ConfigStore.File2CD == null) && !Open2CD())
                {
                    MessageBox.Show(T.Get("%PLUGIN.2CFBEFORE%","Please load 2cf file before"));
                    return false;
                }

                // The first call creates the manager with language and driver; later calls
                // reinitialize the same instance, so references held by open documents stay valid.
                if (varManager == null)
                    varManager = new VarManager(ConfigStore.File2CF, ConfigStore.File2CD, ConfigStore.File2CT, base.PluginManager.Language, driver);
                else
                    varManager.Init(ConfigStore.File2CF, ConfigStore.File2CD, ConfigStore.File2CT);

                // The selected document re-reads its variables so it reflects the newly loaded
                // set.
                IReadWriteVariable doc = GetCurrentDoc() as IReadWriteVariable;
                if (doc != null)
                    doc.UpdateVars();
            }
            else
            {
                // Nothing was reloaded, but the filters are reset on every call that reaches this
                // branch.
                varManager.CurrentFilter.ResetFilters();
            }
            
            return true;
        }

        /// <summary>
        /// Makes sure ConfigStore.Setups contains the non-erasable default setup, built from the
        /// full variable list of the current manager. Because the key is the localized name, a
        /// language change adds another default entry under the new name.
        /// </summary>
        private void InitMainSetup()
        {
            SETUP_NAME_DEFAULTS = T.Get("%PLUGIN.DEFAULTSETUP%", "Default");
            // When the default is missing, the dictionary is rebuilt instead of added to, so the
            // default entry is inserted before all existing setups.
            if (!ConfigStore.Setups.ContainsKey(SETUP_NAME_DEFAULTS))
            {
                Setup s = new Setup(SETUP_NAME_DEFAULTS);
                s.FullList = true;
                VarArray.GetFromVarManager(varManager, s, false, true);
                s.Erasable = false;
                Dictionary<string, Setup> list = new Dictionary<string, Setup>();
                list.Add(SETUP_NAME_DEFAULTS, s);
                foreach (string o in ConfigStore.Setups.Keys)
                {
                    list.Add(o, ConfigStore.Setups[o]);
                }
                ConfigStore.Setups = list;
            }
        }

        /// <summary>
        /// Keeps the title text before the first hyphen and appends the label. For example,
        /// "Workbench - Old" becomes "Workbench - EVD Evolution", and "Workbench" gains the same
        /// suffix. A hyphen inside the host's own title would also be cut.
        /// </summary>
        private void InitMainFormText(string text)
        {
            Form main = (Form)myPluginManager.GUIEngine.WorkBench.IDEMainForm;
            string txt = main.Text;
            int pos = txt.IndexOf('-');
            if (pos >= 0)
                txt = txt.Substring(0, pos).Trim();
            txt = txt + " - " + text;
            main.Text = txt;
        }
        #endregion

        #region Connection

        public void ConnectionEstablish(Connection.ConnectionType connType)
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

        /// <summary>
        /// Thread-safe wrapper: marshals SetStatusBarText onto the status strip's UI thread. Invoke
        /// throws when the strip has no window handle, and any exception is swallowed, so the
        /// update is lost silently in that case.
        /// </summary>
        private void SetStatusBarTextInvoke(string text, string section)
        {
            try
            {
                // Invoke blocks the calling thread until the UI thread has run the delegate.
                if (statusbar != null)
                    statusbar.StatusStripControl.Invoke(new SetStatusBarTextDelegate(SetStatusBarText), new object[] { text, section });
            }
            catch (Exception)
            {
            }
        }

        private void SetStatusBarProgressInvoke(int perc)
        {
            try
            {
                if (statusbar != null)
                    statusbar.StatusStripControl.Invoke(new SetStatusBarProgressDelegate(SetStatusBarProgress), new object[] { perc });
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Used by asyncDisconnect, which runs on a thread-pool thread and may not touch the
        /// indicator directly.
        /// </summary>
        public void SetOnLineInvoke(bool onLine)
        {
            try
            {
                if (statusbar != null)
                    statusbar.StatusStripControl.Invoke(new SetOnLineDelegate(SetOnLine), new object[] { onLine });
            }
            catch (Exception)
            {
            }
        }

        Thread ConnectionThread = null;

        /// <summary>
        /// Aborts the connection thread only while it is still running.
        /// </summary>
        public void AbortThread()
        {
            Util.LogIt(Util.LogLevel.DEBUG, "EvdEvoPlugin.AbortThread");
            if ((ConnectionThread != null) && (ConnectionThread.IsAlive))
                ConnectionThread.Abort();
        }

        #region tlanEvents
        void localConnection_OnConnected()
        {
            Util.LogIt(Util.LogLevel.DEBUG, "EvdEvoPlugin.localConnection_OnConnected");
        }

        /// <summary>
        /// Maps a driver error code to a localized text; negative codes fall to the unknown-error
        /// text. It then clears the status text section.
        /// </summary>
        void localConnection_OnErrorConnecting(int err)
        {
            Util.LogIt(Util.LogLevel.DEBUG, "EvdEvoPlugin.OnErrorConnecting");
            string message;
            if (err >= 0)
            {
                // Convert.ToUInt16 throws OverflowException for codes above 65535, so only values
                // 0 to 65535 reach the switch.
                switch (Convert.ToUInt16(err))
                {
                    case DLLResult.DLLNOTINITIALIZED:
                        message = T.Get("%DLLRESULT.DLLNOTINITIALIZED%");
                        break;
                    case DLLResult.BADPCOPASSWORD:
                        message = T.Get("%DLLRESULT.BADPCOPASSWORD%");
                        break;
                    case DLLResult.OFFLINE:
                        message = T.Get("%DLLRESULT.OFFLINE%");
                        break;
                    case DLLResult.INTERNALERROR:
                        message = T.Get("%DLLRESULT.INTERNALERROR%");
                        break;
                    case DLLResult.PCOBADRESPONSE:
                        message = T.Get("%DLLRESULT.PCOBADRESPONSE%");
                        break;
                    case DLLResult.SERIALPORTNOTAVAILABLE:
                        message = T.Get("%DLLRESULT.SERIALPORTNOTAVAILABLE%");
                        break;
                    case DLLResult.DLLALREADYOPENED:
                        message = T.Get("%DLLRESULT.DLLALREADYOPENED%");
                        break;
                    case DLLResult.UNZIPDLLERROR:
                        message = T.Get("%DLLRESULT.UNZIPDLLERROR%");
                        break;
                    case DLLResult.PCONOTCONNECTED:
                        message = T.Get("%DLLRESULT.PCONOTCONNECTED%");
                        break;
                    default:
                        message = T.Get("%PLUGIN.UNKNOWNERROR%", "Unknown error");
                        break;
                }
            }
            else
            {
                String t = T.Get("%PLUGIN.UNKNOWNERROR%", "Unknown error");
            }
            // Control.Invoke needs a window handle, so the strip's own Invoke is used only once
            // the handle exists; otherwise the call goes through the host's main-thread invoker.
            if (statusbar != null)
            {
                if (statusbar.StatusStripControl.IsHandleCreated)
                {
                    statusbar.StatusStripControl.Invoke(new SetStatusBarTextDelegate(SetStatusBarText), new object[] { "", STATUSBAR_TEXT });
                }
                else
                {
                    ObjectStore.ui.Invoker.Instance.MainInvoke(new SetStatusBarTextDelegate(SetStatusBarText), new object[] { "", STATUSBAR_TEXT });
                }
            }
        }

        void localConnection_OnDisconnected()
        {
        }
        #endregion

        /// <summary>
        /// Reads a C-style buffer. Characters are appended until the end of the array or the first
        /// NUL, so {'A','B','\0','C'} gives "AB", and an empty array gives "".
        /// </summary>
        private string convertCharArrayToString(char[] array)
        {
            string result = "";
            for (int i = 0; (i < array.Length) && (array[i] != 0); i++)
            {
                result = result + array[i].ToString();
            }
            return result;
        }

        #region Set2CF object with DLL
        /// <summary>
        /// Only the model (text file) destination uses checksums from the 2CF text information. For
        /// TLAN and RS485 it returns before the driver's checksum list is reset, so driver state is
        /// left as it was.
        /// </summary>
        public void SetCheckSum(File2CF f2cf, DataDestinationOption dest)
        {
            Dictionary<string, Checksum> chks;
            switch (dest)
            {
                case DataDestinationOption.Model:
                    chks = f2cf.File_Txt_informations.Checksums;
                    break;
                case DataDestinationOption.TLAN:
                case DataDestinationOption.Rs485:
                default:
                    return;
            }
            SetCheckSum(chks);
        }

        /// <summary>
        /// Same rule for a data source: only Model programs checksum positions; None, TLAN and
        /// RS485 leave the driver unchanged.
        /// </summary>
        public void SetCheckSum(File2CF f2cf, DataSourceOption source)
        {
            Dictionary<string, Checksum> chks;
            switch (source)
            {
                case DataSourceOption.Model:
                    chks = f2cf.File_Txt_informations.Checksums;
                    break;
                case DataSourceOption.None:
                case DataSourceOption.TLAN:
                case DataSourceOption.Rs485:
                default:
                    return;
            }
            SetCheckSum(chks);
        }

        /// <summary>
        /// Clears the driver's checksum list first, so afterwards only the given entries are
        /// registered.
        /// </summary>
        private void SetCheckSum(Dictionary<string, Checksum> chks)
        {
            driver.Reset_Checksum_Position();
            foreach (Checksum c in chks.Values)
            {
                // Each entry gives the driver the parameter block it covers and where the checksum
                // sits; the length is cast to Byte, so only its low 8 bits are passed.
                driver.Set_Checksum_Position(c.ParametersAddress, c.ParametersLength, c.ChecksumAddress, (Byte)c.ChecksumLength);
            }
        }

        /// <summary>
        /// Picks the configuration table for the packet size: model text configurations for Model,
        /// device configurations for TLAN and RS485, none for None.
        /// </summary>
        public void SetPacketSize(File2CF f2cf, DataSourceOption source)
        {
            Dictionary<string, Configuration> confs;
            switch (source)
            {
                case DataSourceOption.None:
                    return;
                case DataSourceOption.Model:
                    confs = f2cf.File_Txt_Configurations;
                    break;
                case DataSourceOption.TLAN:
                case DataSourceOption.Rs485:
                    confs = f2cf.Configurations;
                    break;
                default:
                    return;
            }
            SetPacketSize(confs);
        }

        /// <summary>
        /// Destination version of the same choice; any unlisted destination sets nothing.
        /// </summary>
        public void SetPacketSize(File2CF f2cf, DataDestinationOption dest)
        {
            Dictionary<string, Configuration> confs;
            switch (dest)
            {
                case DataDestinationOption.Model:
                    confs = f2cf.File_Txt_Configurations;
                    break;
                case DataDestinationOption.TLAN:
                case DataDestinationOption.Rs485:
                    confs = f2cf.Configurations;
                    break;
                default:
                    return;
            }
            SetPacketSize(confs);
        }

        /// <summary>
        /// Only the first configuration in enumeration order sets the parameter-set size, because
        /// the loop breaks after one pass; an empty table leaves the driver's size unchanged.
        /// </summary>
        private void SetPacketSize(Dictionary<string, Configuration> confs)
        {
            foreach (Configuration o in confs.Values)
            {
                driver.Set_ParametersSetSize(o.Size);
                break;
            }
        }

        /// <summary>
        /// Driver message callback. The code is ignored; on a TLAN data source it schedules a
        /// disconnect on the thread pool so the callback returns at once.
        /// </summary>
        void CallBackMsg(UInt16 code)
        {
            if (ConfigStore.DataSource == Config.Store.DataSourceOption.TLAN)
                ThreadPool.QueueUserWorkItem(new WaitCallback(asyncDisconnect));
        }

        /// <summary>
        /// Runs on a pool thread. It disconnects the device at the configured address and updates
        /// the on-line indicator through Invoke, because the indicator belongs to the UI thread.
        /// </summary>
        void asyncDisconnect(object target)
        {
            driver.Disconnect_Device((UInt32)ConfigStore.CommunicationAddress, false);
            SetOnLineInvoke(false);
        }
        #endregion

        #region System events
        public event OnConnectedDelegate OnConnected;
        public event OnDisconnectedDelegate OnDisconnected;
        public event OnErrorConnectingDelegate OnErrorConnecting;
        #endregion

        #region File and WorkSpace
        /// <summary>
        /// Guard for pages that need a valid 2CF. On failure it shows an error, switches back to
        /// the Home page and returns false so the caller stops.
        /// </summary>
        private bool File2CFIsValid()
        {
            if (ConfigStore.File2CFStatus != file2xxStatus.Valid)
            {
                MessageBox.Show(T.Get("%PLUGIN.FILE2CFINVALIDMSG%", "File 2CF is not valid or not found. Please select a valid 2CF file before using Commissioning Tools."),
                    T.Get("%PLUGIN.FILE2CFINVALID%", "File 2CF not valid or not found"),
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                ShowCommissioningHome();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Lets the user pick a 2CF. On OK it stores the path, closes every module except Home, and
        /// derives the 2CD path from the same folder and base name, so C:\d\dev.2cf gives
        /// C:\d\dev.2cd.
        /// </summary>
        public bool Open2CF()
        {
            Util.LogIt(Util.LogLevel.INFO, "EvdEvoPlugin.Open2CF");
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.CheckFileExists = true;
            dialog.DefaultExt = ".2cf";
            dialog.Filter = T.Get("%PLUGIN.FILE2CF%", "File 2cf") + " (*.2cf)|*.2cf";
            dialog.InitialDirectory = ConfigStore.File2CFDefaultDir;
            dialog.Multiselect = false;
            dialog.RestoreDirectory = true;
            dialog.Title = T.Get("%PLUGIN.OPEN2CF%", "Open 2CF file");
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                string fname = dialog.FileName;
                // The path is stored before the modules close, so anything they do on close
                // already sees the new 2CF path.
                ConfigStore.File2CFPath = fname;
                CloseAllModules("CommissioningEvdEvo.Home");
                ConfigStore.File2CDPath = Path.Combine(Path.GetDirectoryName(fname), Path.GetFileNameWithoutExtension(fname).ToString() + ".2cd");
            }
            // The result comes from whether ConfigStore can provide a 2CF, not from the dialog
            // result.
            if (ConfigStore.File2CF != null)
                return true;
            return false;
        }

        /// <summary>
        /// Lets the user pick a 2CD directly. Success again depends on whether ConfigStore can then
        /// provide a 2CD, not on the dialog result.
        /// </summary>
        public bool Open2CD()
        {
            Util.LogIt(Util.LogLevel.INFO, "EvdEvoPlugin.Open2CD");
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.CheckFileExists = true;
            dialog.DefaultExt = ".2cd";
            dialog.Filter = T.Get("%PLUGIN.FILE2CD%", "File 2cd") + " (*.2cd)|*.2cd";
            dialog.InitialDirectory = ConfigStore.File2CFDefaultDir;
            dialog.Multiselect = false;
            dialog.Title = T.Get("%PLUGIN.OPEN2CF%", "Open 2CD file");
            dialog.RestoreDirectory = true;
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                string fname = dialog.FileName;
                // Rebuilds the path from folder and base name with a .2cd extension, then closes
                // every module except Home.
                ConfigStore.File2CDPath = Path.Combine(Path.GetDirectoryName(fname), Path.GetFileNameWithoutExtension(fname).ToString() + ".2cd");
                CloseAllModules("CommissioningEvdEvo.Home");
            }
            if (ConfigStore.File2CD != null)
                return true;
            return false;
        }

        /// <summary>
        /// Dialog front end for loading a workspace; a cancelled dialog changes nothing.
        /// </summary>
        public void Open2CW()
        {
            Util.LogIt(Util.LogLevel.INFO, "EvdEvoPlugin.Open2CW");
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.CheckFileExists = true;
            dialog.DefaultExt = ".2cw";
            dialog.Filter = T.Get("%PLUGIN.FILE2CW%", "File 2cw") + " (*.2cw)|*.2cw";
            dialog.Multiselect = false;
            dialog.Title = T.Get("%PLUGIN.OPEN2CW%", "Open 2CW (Workspace) file");
            dialog.RestoreDirectory = true;
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                Open2CW(dialog.FileName);
            }
        }

        /// <summary>
        /// Loads a workspace (2CW) onto the current variables. The path is stored first, because
        /// ConfigStore.File2CW is read from it below. Any failure clears the path again, so a bad
        /// workspace is not remembered and a later Save asks for a new name.
        /// </summary>
        public void Open2CW(String filename)
        {
            ConfigStore.File2CWPath = filename;
            // The workspace needs a loaded 2CF/2CD; this may show their dialogs, and cancelling
            // them drops the workspace.
            if (!InitVarManager())
            {
                ConfigStore.File2CWPath = "";
                return;
            }
            // Applies variable values, then the custom entries (access level, autologon, model).
            // The access level is pushed to the manager afterwards because GetCustoms has just
            // updated ConfigStore.
            if (IsValidWorkspace(ConfigStore.File2CW))
            {
                varManager.ApplyWorkspace(ConfigStore.File2CW);
                GetCustoms(ConfigStore.File2CW);
                // The workspace is now the reference, so the firmware-changed flag is cleared and
                // Save2CW accepts a save again.
                varManager.AccessLevel = ConfigStore.UserAccessLevel;
                ConfigStore.UserChangedFW = false;
                // Each open module refreshes from the new workspace; InitMainSetup only builds the
                // default setup on its first run.
                foreach (IDocumentView doc in GetCurrentDocs())
                {
                    if (doc is IModule)
                    {
                        InitMainSetup();
                        (doc as IModule).UpdateWorkspace();
                    }
                }
                UpdatePropertyGrid();
            }
            else
            {
                MessageBox.Show(T.Get("%PLUGIN.FILE2CWINVALIDMSG%", "File 2CW is not valid. Not all settings can be loaded"),
                    T.Get("%PLUGIN.FILE2CWINVALID%", "File 2CW not valid"),
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                ConfigStore.File2CWPath = "";
            }
        }

        /// <summary>
        /// Reads the custom entries written by SaveCustoms. With no entries nothing changes.
        /// Otherwise the three keys must all be present: a missing key throws KeyNotFoundException,
        /// and text that does not parse throws FormatException.
        /// </summary>
        public void GetCustoms(File2CD file2cw)
        {
            Dictionary<string, Custom> customs = file2cw.Customs;
            if (customs.Count == 0)
                return;
            // The key "EvdEvo.AccessLevel" comes from SetCustom joining the app name and
            // DOC_ACCESSLEVEL.
            ConfigStore.UserAccessLevel = int.Parse(customs["EvdEvo.AccessLevel"].Value);
            ConfigStore.Autologon = Convert.ToBoolean(customs["EvdEvo.Autologon"].Value);
            ConfigStore.ModelName = customs["EvdEvo.ModelName"].Value;

            // The indices are resolved in order, each lookup taking the ones before it: family,
            // then class, then firmware, then model.
            ConfigStore.FamilyIndex = modelsManager.GetFamilyIndex(ConfigStore.ModelName);
            ConfigStore.ClassIndex = modelsManager.GetClassIndex(ConfigStore.ModelName, ConfigStore.FamilyIndex);
            ConfigStore.FirmwareIndex = modelsManager.GetFirmwareIndex(ConfigStore.ModelName, ConfigStore.FamilyIndex, ConfigStore.ClassIndex);
            ConfigStore.ModelIndex = modelsManager.GetModelIndex(ConfigStore.ModelName, ConfigStore.FamilyIndex, ConfigStore.ClassIndex, ConfigStore.FirmwareIndex);
            ConfigStore.ModelTxtFile = modelsManager.GetTxtFile(ConfigStore.ModelName);
        }


        /// <summary>
        /// Saves the current variables as a workspace. For a model data source it refuses when no
        /// model is chosen or the firmware was changed since, because the workspace could not be
        /// reopened consistently. saveAs, or an empty stored path, forces the file dialog;
        /// cancelling it writes nothing.
        /// </summary>
        public void Save2CW(Boolean saveAs)
        {
            Util.LogIt(Util.LogLevel.INFO, "EvdEvoPlugin.Save2CW SaveAs:{0}", saveAs);
            if (ConfigStore.DataSource == Config.Store.DataSourceOption.Model)
                if ((ConfigStore.ModelName == "") || (ConfigStore.UserChangedFW == true))
                {
                    MessageBox.Show(T.Get("%PLUGIN.SELECTMODELBEFORESAVE%", "No model has been selected or release firmware was changed. Please select a model before to save project"),
                        T.Get("%PLUGIN.SELECTMODELBEFORESAVETITLE%", "Select model before save"),
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            // The workspace is filled from the variables of a loaded 2CF.
            if (varManager == null)
            {
                MessageBox.Show(T.Get("%PLUGIN.NOVALID2CFSELECTED%", "No valid 2CF file has been selected."));
                return;
            }

            string filename = "";
            // A null or empty path means no workspace file exists yet, so a name must be asked for
            // even on a plain Save.
            if (saveAs || ConfigStore.File2CWPath == null || ConfigStore.File2CWPath == "")
            {
                SaveFileDialog dialog = new SaveFileDialog();
                dialog.DefaultExt = ".2cw";
                dialog.Filter = T.Get("%PLUGIN.FILE2CW%", "File 2cw") + " (*.2cw)|*.2cw";
                dialog.Title = T.Get("%PLUGIN.SAVE2CW%", "Save 2CW (Workspace) file");
                dialog.RestoreDirectory = true;
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    filename = dialog.FileName;
                    ConfigStore.File2CWPath = filename;
                }
                else
                    return;
            }
            else
            {
                filename = ConfigStore.File2CWPath;
            }
            // The workspace is produced from the 2CD template filled with the manager's values;
            // the custom entries are added before saving.
            File2CD f2cw = varManager.FillWorkspace(ConfigStore.File2CD);
            SaveCustoms(f2cw);
            f2cw.Save(filename);
            // A new file is taken as the workspace once it exists (the path takes valid files only).
            ConfigStore.File2CWPath = filename;
        }

        /// <summary>
        /// Null is invalid. A file with no custom entries is accepted as a plain workspace;
        /// otherwise every entry must belong to the "EvdEvo" app, so a single entry from another
        /// app rejects the whole file.
        /// </summary>
        private Boolean IsValidWorkspace(File2CD file2cw)
        {
            bool valid = false;
            if (file2cw != null)
            {
                if (file2cw.Customs.Count == 0)
                    valid = true;
                else
                {
                    valid = true;
                    // Stops at the first foreign entry.
                    foreach (Custom c in file2cw.Customs.Values)
                    {
                        if (c.App != "EvdEvo")
                        {
                            valid = false;
                            break;
                        }
                    }
                }
            }
            return valid;
        }

        /// <summary>
        /// Writes the access level, model name and autologon flag as entries of the "EvdEvo" app.
        /// The autologon flag is stored as "True" or "False", which Convert.ToBoolean in GetCustoms
        /// reads back.
        /// </summary>
        private void SaveCustoms(File2CD file2cw)
        {
            SetCustom(file2cw, "EvdEvo", DOC_ACCESSLEVEL, ConfigStore.UserAccessLevel.ToString());
            SetCustom(file2cw, "EvdEvo", "ModelName", ConfigStore.ModelName);
            SetCustom(file2cw, "EvdEvo", "Autologon", ConfigStore.Autologon.ToString());
        }

        /// <summary>
        /// Adds or updates one entry under the key app + "." + name, or just name when app is
        /// empty. An existing entry only gets its value replaced; its App and Name stay as they
        /// were.
        /// </summary>
        private void SetCustom(File2CD file2cw, String app, String name, string value)
        {
            string key;
            if (app != "")
                key = app + "." + name;
            else
                key = name;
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

        /// <summary>
        /// SOAP-serializes the object graph to the file. FileMode.Create overwrites an existing
        /// file. Errors are shown to the user and give false, and the stream is closed in every
        /// case.
        /// </summary>
        private Boolean SaveObject(String filename, object obj)
        {
            Util.LogIt(Util.LogLevel.VERBOSE, "EvdEvoPlugin.SaveObject Filename:{0}", filename);
            Stream stream = null;
            try
            {
                // SoapFormatter requires every type in the graph to be marked serializable.
                stream = File.Open(filename, FileMode.Create);

                System.Runtime.Serialization.Formatters.Soap.SoapFormatter formatter = new System.Runtime.Serialization.Formatters.Soap.SoapFormatter();
                formatter.Serialize(stream, obj);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return false;
            }
            finally
            {
                if (stream != null)
                    stream.Close();
            }
            return true;
        }

        /// <summary>
        /// Deserializes a SOAP file into obj. Any error gives false and leaves obj as it was; the
        /// stream is closed in every case.
        /// </summary>
        private Boolean LoadObject(string filename, ref object obj)
        {
            Util.LogIt(Util.LogLevel.VERBOSE, "EvdEvoPlugin.LoadObject Filename:{0}", filename);
            Stream stream = null;
            try
            {
                stream = File.Open(filename, FileMode.Open);

                System.Runtime.Serialization.Formatters.Soap.SoapFormatter formatter = new System.Runtime.Serialization.Formatters.Soap.SoapFormatter();

                obj = formatter.Deserialize(stream);
            }
            catch (Exception e)
            {
                return false;
            }
            finally
            {
                if (stream != null)
                    stream.Close();
            }
            return true;
        }

        /// <summary>
        /// Saves ConfigStore to cfg.xml in a per-context folder under the user's application data,
        /// creating the folders when missing. Valid is set just before writing, so a reloaded store
        /// reads as valid.
        /// </summary>
        private bool SaveCfg()
        {
            CommissioningCommon.Util.LogIt(CommissioningCommon.Util.LogLevel.DEBUG, "EvdEvoPlugin.SaveCfg");
            string path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            path = Path.Combine(path, "PRIBERO");
            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);
            path = Path.Combine(path, Context);
            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);
            path = Path.Combine(path, "cfg.xml");

            ConfigStore.Valid = true;
            return SaveObject(path, ConfigStore);
        }

        /// <summary>
        /// Loads the store from the same per-context path as SaveCfg; with no file, ConfigStore is
        /// left as it is.
        /// </summary>
        private bool LoadCfg()
        {
            Util.LogIt(Util.LogLevel.DEBUG, "EvdEvoPlugin.LoadCfg");
            bool result = false;
            string path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            path = Path.Combine(path, "PRIBERO");
            path = Path.Combine(path, Context);
            path = Path.Combine(path, "cfg.xml");
            if (File.Exists(path))
            {
                try
                {
                    object obj = new object();
                    result = LoadObject(path, ref obj);
                    // If LoadObject failed, obj is still the plain object created above, so this
                    // cast throws InvalidCastException; it is caught and logged, and the method
                    // returns false. EventSubscription ignores the result.
                    ConfigStore = (Store)obj;
                }
                catch (Exception e)
                {
                    Util.LogIt(Util.LogLevel.ERROR, "EvdEvoPlugin.LoadCfg ({0})", e.Message);
                }
            }
            return result;
        }

        /// <summary>
        /// Imports a custom model from a plain model file or a zip archive. From the archive it
        /// imports every .hex file as a model and every .2cf file as firmware, and returns false on
        /// the first failed import. A cancelled file dialog or password prompt returns true, so
        /// MenuManager shows no error in those cases.
        /// </summary>
        private bool OpenCustomModel()
        {
            Util.LogIt(Util.LogLevel.INFO, "EvdEvoPlugin.OpenCustomModel");
            Boolean result = true;
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.CheckFileExists = true;
            dialog.DefaultExt = ".zip";
            dialog.Filter = T.Get("%PLUGIN.MODELZIPFILE%", "EvdEvo Model zip file") + " (*.zip)|*.zip|" +
                T.Get("%PLUGIN.MODELFILE%", "MPX Pro Model File") + " (*.txt)|*.txt";
            dialog.InitialDirectory = Application.StartupPath;
            dialog.Multiselect = false;
            dialog.Title = T.Get("%PLUGIN.OPENMODEL%", "Open EvdEvo Model file");
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                string fname = dialog.FileName;
                // Only the extension decides between archive and plain model file; the comparison
                // ignores case.
                if (Path.GetExtension(fname).ToLower()==".zip")
                {
                    string password="";
                    // The archive is extracted into a new folder with a random name under the
                    // system temp path.
                    string tempFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
                    if (Directory.Exists(tempFolder)) Directory.Delete(tempFolder, true);
                    if (Directory.Exists(tempFolder)) tempFolder = tempFolder + DateTime.Now.ToString("yyyyMMddhhmmss");

                    Directory.CreateDirectory(tempFolder);

                    ObvaZo.CommonLibraries.ZipLibraryWrapper.ZipLibraryWrapper zip = new ObvaZo.CommonLibraries.ZipLibraryWrapper.ZipLibraryWrapper();
                    // The first attempt uses an empty password. Any extraction error opens the
                    // password prompt and the loop tries again with the typed text; it ends only
                    // on success or when the prompt is cancelled.
                    while (true)
                    {
                        try
                        {
                            zip.UnZip(fname, tempFolder, password);
                            break;
                        }
                        catch
                        {
                            CommissioningCommon.SimpleTextEditor text = new CommissioningCommon.SimpleTextEditor();
                            text.Password = true;
                            text.Question = T.Get("%PLUGIN.PASSWORD%", "Password");
                            text.Value = "";
                            text.Location = Util.GetSafeWinLocation(text, Cursor.Position);
                            if (text.ShowDialog() == DialogResult.OK)
                                password = text.Value;
                            else 
                            {
                                Directory.Delete(tempFolder,true);
                                // The temp folder is deleted and true is returned, as if nothing
                                // had been chosen.
                                return true;
                            }
                        }
                    }
                    string[] files = Directory.GetFiles(tempFolder, "*.hex");
                    foreach (string s in files)
                    {
                        result = modelsManager.ImportCustomModel(s);
                        if (!result)
                            return false;
                    }
                    files = Directory.GetFiles(tempFolder, "*.2cf");
                    foreach (string s in files)
                    {
                        result = fwManager.Import2CF(s);
                        if (!result)
                            return false;
                    }
                    Directory.Delete(tempFolder,true);
                }
                else
                {
                    // A plain model file is passed directly to the model manager.
                    result = modelsManager.ImportCustomModel(fname);
                }
            }
            return result;
        }


        /// <summary>
        /// Dialog front end for writing the variables to a model text file. The current document
        /// must be the commissioning document, whose device connection is closed around the write
        /// and reopened afterwards; SetMenu enables these entries only in the Setup layout.
        /// </summary>
        public bool SaveTxt()
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.DefaultExt = ".hex";
            dialog.Filter = T.Get("%PLUGIN.MODELFILE%", "Model File txt") + " (*.hex)|*.hex";
            dialog.Title = T.Get("%PLUGIN.SAVEMODEL%", "Save Model file txt");
            bool result = false;
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                (GetCurrentDoc() as Commissioning.CommissioningDocument).CloseConnectionInvoke();
                String filename = dialog.FileName;
                Panel panel = GetCurrentDoc() as Panel;
                if (panel != null)
                    panel.Refresh();
                result = SaveTxt(filename);
                if (result)
                    MessageBox.Show(T.Get("%PLUGIN.MSG_SAVETXTOK%", "File saved correctly"),
                        T.Get("%PLUGIN.SAVETXTOK%", "Save txt Ok"),
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                else
                    MessageBox.Show(T.Get("%PLUGIN.MSG_SAVETXTFAILED%", "Unable to save file correctly"),
                        T.Get("%PLUGIN.SAVETXTFAILED%", "Save txt Failed"),
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                (GetCurrentDoc() as Commissioning.CommissioningDocument).OpenConnectionInvoke();
            }
            return result;
        }

        /// <summary>
        /// Writes every variable that has a model address into a model file through the driver. The
        /// do/while(false) is a single-pass block: each failing driver step returns false right
        /// away, and the using block still closes the progress window. The result is true only when
        /// the final flush reports 0.
        /// </summary>
        public bool SaveTxt(String filename)
        {
            // An existing file is deleted first, so the driver starts from an empty target.
            if (File.Exists(filename))
                File.Delete(filename);

            using (Progress pr = new Progress())
            {
                // Progress is driven by hand from the variable loop.
                pr.AutoProgress = false;
                pr.EnableESC = false;
                pr.Title = T.Get("%PLUGIN.SAVING%", "Saving") + " ...";
                pr.Show();

                UInt16 err;
                do
                {
                    // The driver is set to protocol id 5 and pointed at the file before connecting
                    // at the configured address; the variable writes that follow go to that
                    // target.
                    if (driver.Set_Communication_Protocol(5) != 0)
                        return false;
                    if (driver.SetFilename(filename) != 0)
                        return false;
                    if (driver.Connect_Device("", "", 0, 0, (UInt32)ConfigStore.CommunicationAddress, 0, 0) != 0)
                        return false;
                    // Packet size and checksum layout are taken from the model text section of the
                    // 2CF, matching the Model destination.
                    SetPacketSize(Config.ConfigStore.File2CF, DataDestinationOption.Model);
                    SetCheckSum(Config.ConfigStore.File2CF, DataDestinationOption.Model);
                    pr.Title = string.Format(T.Get("%PLUGIN.SAVING%", "Saving ..."));
                    // Works on configuration set 0.
                    err = driver.Set_Current_ConfigSet(0);
                    if (err != 0)
                        return false;

                    int i = 0;
                    int num = this.VarManager.GetVarCount();
                    foreach (VariableData var in varManager.GetVariables().Values)
                    {
                        // A negative address means the variable has no location in the model file,
                        // so it is skipped, but it still counts toward progress.
                        int addr = ConfigStore.GetAddress(var, DataDestinationOption.Model);

                        if (addr >= 0)
                        {
                            err = driver.Set_VariableEx(addr, (Byte)var.Length, (Byte)var.BitPosition, (Byte)var.Dimension, var.Signed, (UInt32)var.WriteValue);
                            if (err != 0)
                                return false;
                        }
                        
                        // Integer percentage: with num = 200 and i = 50 the bar shows 25. An empty
                        // variable list never enters the loop, so there is no division by zero.
                        pr.ProgressValue = i * 100 / num;
                        pr.Refresh();
                        i++;
                    }
                    // Only the flush result decides success; the disconnect result is not checked.
                    err = driver.Flush_Variables();
                    driver.Disconnect_Device((UInt32)ConfigStore.CommunicationAddress, false);
                } while (false);
                return err == 0;
            }
        }

        /// <summary>
        /// Dialog front end for reading a model text file into the variables. It has the same
        /// current-document requirement and connection close/reopen as SaveTxt.
        /// </summary>
        public bool OpenTxt()
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.CheckFileExists = true;
            dialog.DefaultExt = ".hex";
            dialog.Filter = T.Get("%PLUGIN.MODELFILE%", "Model Template txt file") + " (*.hex)|*.hex";
            if (bFileDialogFirstTime)
            {
                dialog.InitialDirectory = Application.StartupPath;
                bFileDialogFirstTime = false;
            }
            dialog.Multiselect = false;
            dialog.Title = T.Get("%PLUGIN.OPENMODEL%", "Open Model template txt file");
            bool result = false;
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                (GetCurrentDoc() as Commissioning.CommissioningDocument).CloseConnectionInvoke();
                String filename = dialog.FileName;
                Panel panel = GetCurrentDoc() as Panel;
                if (panel != null)
                    panel.Refresh();
                result = OpenTxt(filename);
                if (result)
                    MessageBox.Show(T.Get("%PLUGIN.MSG_LOADTXTOK%", "File load correctly"),
                        T.Get("%PLUGIN.LOADTXTOK%", "Load txt Ok"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                else
                    MessageBox.Show(T.Get("%PLUGIN.MSG_LOADTXTFAILED%", "Unable to load file correctly"),
                        T.Get("%PLUGIN.LOADTXTFAILED%", "Load txt Failed"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                (GetCurrentDoc() as Commissioning.CommissioningDocument).OpenConnectionInvoke();
            }
            return result;
        }

        /// <summary>
        /// Reads a model file. The file's firmware version and hardware type select the matching
        /// 2CF, switching to it after the user confirms when it differs from the loaded one. The
        /// variables are reloaded, and each one takes its value from the file or, when it has no
        /// model address, its default. The method succeeds only when the driver verifies the
        /// checksum. Variables are already overwritten when the checksum check fails.
        /// </summary>
        public bool OpenTxt(String filename)
        {
            using (Progress pr = new Progress())
            {
                // Automatic progress runs while the file is being identified, until the
                // per-variable loop takes over.
                pr.AutoProgress = true;
                pr.EnableESC = false;
                pr.Title = T.Get("%PLUGIN.LOADING%", "Loading") + " ...";
                pr.Show();

                UInt16 err;
                do
                {
                    if (driver.Set_Communication_Protocol(5) != 0)
                        return false;
                    if (driver.SetFilename(filename) != 0)
                        return false;
                    if (driver.Connect_Device("", "", 0, 0, (UInt32)ConfigStore.CommunicationAddress, 0, 0) != 0)
                        return false;
                    string sVer = "";
                    // The file's firmware version and hardware type identify which 2CF can
                    // describe its layout.
                    err = driver.Get_Firmware_Version(ref sVer);
                    if (err != 0)
                        return false;
                    string sHW = "";
                    err = driver.Get_Hardware_Type(ref sHW);
                    if (err != 0)
                        return false;
                    // An empty result means no installed firmware matches, which leads to the
                    // unsupported-firmware message.
                    string f2cfFile = fwManager.Get2CF(sVer, sHW);
                    if (f2cfFile != "")
                    {
                        // The paths are compared ignoring case. On a mismatch, declining returns
                        // false; accepting clears the model text file and sets UserChangedFW,
                        // which blanks the model in the property grid and blocks Save2CW until a
                        // model is chosen.
                        if (ConfigStore.File2CFPath.ToLower() != f2cfFile.ToLower())
                        {
                            DialogResult r = MessageBox.Show(T.Get("%PLUGIN.FIRMWAREDIFFERENT%", "Firmware version or hardware type of txt file are different from actual selected model. If you continue a new configuration that support that firmware and hardware type will be loaded"), T.Get("%PLUGIN.CONTINUE%", "Continue?"), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                            if (r == DialogResult.No)
                                return false;
                            ConfigStore.ModelTxtFile = "";
                            ConfigStore.UserChangedFW = true;
                        }
                        ConfigStore.File2CFPath = f2cfFile;
                        // The 2CD path comes from the lowercased 2CF file name with ".2cf"
                        // replaced, so Dev_A.2CF in folder D gives D\dev_a.2cd.
                        ConfigStore.File2CDPath = Path.Combine(Path.GetDirectoryName(f2cfFile), Path.GetFileName(f2cfFile).ToLower().Replace(".2cf", ".2cd"));
                        SetPacketSize(Config.ConfigStore.File2CF, DataSourceOption.Model);
                        SetCheckSum(Config.ConfigStore.File2CF, DataSourceOption.Model);
                        // The access level and the current variable set are captured before the
                        // reload, because InitVarManager rebuilds the manager's variables.
                        int level = varManager.AccessLevel;
                        Dictionary<string, VariableData> currentVars = varManager.GetVariables();
                        // reload without force rebuilds from the new paths without a file dialog
                        // while the 2CF and 2CD resolve; varManager must already exist, since its
                        // access level was read above.
                        InitVarManager(true, false);
                        SetAccessLevel(level);
                        Dictionary<string, VariableData> newVars = varManager.GetVariables();
                        // Read-write variables present in both sets by name keep their last read
                        // value.
                        foreach (VariableData v in newVars.Values)
                        {
                            if (currentVars.ContainsKey(v.Name))
                            {
                                if (v.RW == VariableData.ReadWriteMode.ReadWrite)
                                    v.ReadValue = currentVars[v.Name].ReadValue;
                            }
                        }
                        // Switches to manual progress for the variable loop.
                        pr.AutoProgress = false;
                        err = driver.Set_Current_ConfigSet(0);
                        if (err != 0)
                            return false;

                        pr.Title = string.Format(T.Get("%PLUGIN.LOADING%", "Loading ..."));
                        int i = 0;
                        int num = varManager.GetVarCount();

                        // Both branches fill every variable the same way: the file value when the
                        // variable has a model address, otherwise its default. Each variable is
                        // then marked as read and written OK.
                        if (ConfigStore.DataSource == DataSourceOption.TLAN)
                        {
                            #region Load TLAN
                            foreach (VariableData var in varManager.GetVariables().Values)
                            {
                                // The default is the starting value and is kept when the variable
                                // has no model address.
                                int def = (int)var.Default;
                                // Addresses are looked up for the Model source, because the data
                                // comes from the file whatever the connection type.
                                int addr = ConfigStore.GetAddress(var, DataSourceOption.Model);

                                if (addr >= 0)
                                {
                                    UInt32 val;
                                    err = driver.Get_VariableEx(addr, (Byte)var.Length, (Byte)var.BitPosition, (Byte)var.Dimension, var.Signed, out val);
                                    if (err != 0)
                                        return false;
                                    def = GenericValue.ToInt(val, var);
                                }

                                var.WriteValue = def;
                                var.WriteStatus = VariableData.WriteStatusOption.WriteOk;
                                var.ReadStatus = VariableData.ReadStatusOption.ReadOk;

                                pr.ProgressValue = i * 100 / num;
                                pr.Refresh();
                                i++;
                            }
                            #endregion
                        }
                        else
                        {
                            #region Load Model Txt
                            foreach (VariableData var in varManager.GetVariables().Values)
                            {
                                int val = (int)var.Default;
                                int addr = ConfigStore.GetAddress(var, DataSourceOption.Model);

                                if (addr >= 0)
                                {
                                    UInt32 ris;
                                    err = driver.Get_VariableEx(addr, (Byte)var.Length, (Byte)var.BitPosition, (Byte)var.Dimension, var.Signed, out ris);
                                    if (err != 0)
                                        return false;
                                    val = GenericValue.ToInt(ris, var);
                                }

                                var.WriteValue = val;
                                var.WriteStatus = VariableData.WriteStatusOption.WriteOk;
                                var.ReadStatus = VariableData.ReadStatusOption.ReadOk;

                                pr.ProgressValue = i * 100 / num;
                                pr.Refresh();
                                i++;
                            }
                            #endregion
                        }

                        // Only a verified checksum refreshes the document's user rights and the
                        // property grid; the device is disconnected on both outcomes.
                        bool checksumOk = false;
                        if (driver.ReadAndVerifyChecksum() == 0)
                        {
                            checksumOk = true;
                            IModule doc = GetCurrentDoc() as IModule;
                            if (doc != null)
                                doc.UpdateUserRight();
                            UpdatePropertyGrid();
                        }
                    driver.Disconnect_Device((UInt32)ConfigStore.CommunicationAddress, false);

                    if (!checksumOk)
                        return false;
                    }
                    else
                    {
                        // No installed 2CF matches the file's firmware and hardware.
                        MessageBox.Show(T.Get("%SETUP.UNSUPPORTEDFWVER%", "Unsupported firmware version"),
                            T.Get("%SETUP.UNSUPPORTEDFW%", "Unsupported Firmware"),
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                } while (false);
            }
            return true;
        }
        #endregion

        #region Initializers
        /// <summary>
        /// Adds the status bar items in display order, each named context + "." + a STATUSBAR
        /// suffix, and appends the on-line indicator, starting off-line.
        /// </summary>
        private void InitializeStatusBar()
        {
            Util.LogIt(Util.LogLevel.DEBUG, "EvdEvoPlugin.InitializeStatusBar");

            // The progress bar gets the PROGRESSBAR suffix that SetStatusBarProgress searches for.
            statusbar.AddProgressBar(context + ".PROGRESSBAR", 200, 0, 0, 100, 10, string.Empty);
            statusbar.AddText(context + ".TEXT","");
            statusbar.AddResizableSpace(context + ".EMPTYSPACE");
            statusbar.AddText(context + ".FW", "-");
            statusbar.AddText(context + ".MODEL", "-");
            statusbar.AddImage(context + ".DEVICE", (Image)null);

            // The indicator flashes every 500 ms and starts off-line; SetOnLine and
            // SetOnLineInvoke switch it later.
            onLineControl = new OnLineControl();
            onLineControl.Name = context + ".onLineControl";
            onLineControl.OnLineText = T.Get("%CONNECTION.ONLINE%");
            onLineControl.OffLineText = T.Get("%CONNECTION.OFFLINE%");
            onLineControl.FlashInterval = 500;
            onLineControl.SetOnLine(false);
            statusbar.AddControl(onLineControl);

            // Connection is null in this plugin, so the on-line state is not set here.
            if (Connection != null)
            {
                if (Connection.IsConnected())
                {
                    SetOnLine(true);
                }
            }
        }

        /// <summary>
        /// Runs at most once: it is called from PreInitDoc and EventSubscription, and the null
        /// check makes the second call return. If the host has no ListView item, listNotify stays
        /// null and the Notification methods cannot be used.
        /// </summary>
        private void InitializeListView()
        {
            Util.LogIt(Util.LogLevel.DEBUG, "EvdEvoPlugin.InitializeListView");

            if (listNotify != null)
                return;

            listNotify = (IControlItem_ListView)myPluginManager.GUIEngine.WorkBench.ControlContainer.Search(context + ".ListView");
            if (listNotify != null)
            {
                listNotify.GridLines = true;
                listNotify.Scrollable = true;
                listNotify.FullRowSelect = true;
                listNotify.View = GUIEngine.WorkBench.ControlContainer.View.Details;
                listNotify.AutoArrange = true;
                listNotify.HeaderStyle = GUIEngine.WorkBench.ControlContainer.ColumnHeaderStyle.Nonclickable;
                // A single wide "Notify" column holds the notification text.
                listNotify.Columns.Add("Notify", 800, GUIEngine.WorkBench.ControlContainer.HorizontalAlignment.Left);
            }
        }

        /// <summary>
        /// Runs once, because a second subscription would run each click handler twice. The group
        /// bar must exist in the host, since its properties are set without a null check.
        /// </summary>
        private void InitializeGroupBar()
        {
            Util.LogIt(Util.LogLevel.DEBUG, "EvdEvoPlugin.InitializeGroupBar");
            
            if (groupbar != null)
                return;

            groupbar = (IControlItem_GroupBar)myPluginManager.GUIEngine.WorkBench.ControlContainer.Search(context + ".GroupBar1");
            groupbar.DragEnabled = false;
            groupbar.TabDragEnabled = false;
            groupbar.OneItemPerRow = true;
            // Starts on the first group, which holds the commissioning items.
            groupbar.SelectGroup(0);

            groupbar.GroupBarTab_SelectionChanged += new EventTabSelectionChanged(GroupBar_TabClick);
            groupbar.GroupBarItem_Click += new EventItemClick(groupbar_GroupBarItem_Click);
        }

        /// <summary>
        /// Builds the Device and Communication rows once and hooks their change event and the
        /// column-width fix. Needs fwManager from PreInitDoc for the firmware list.
        /// </summary>
        private void InitializePropertyGrid()
        {
            Util.LogIt(Util.LogLevel.DEBUG, "EvdEvoPlugin.InitializePropertyGrid");
            if (propertyGrid != null)
                return;

            propertyGrid = (IControlItem_PropertyGrid)myPluginManager.GUIEngine.WorkBench.ControlContainer.Search(context + ".PropertyConnection");
            propertyGrid.PropertySort = GUIEngine.WorkBench.ControlContainer.PropertySort.Categorized;
            propertyGrid.ToolBarVisible = false;
            propertyGrid.UseCompatibleTextRendering = true;

            // The leading tabs sort before letters, so in Categorized mode the Device category is
            // listed above Communication.
            propertyGrid.AddCustomProperty("\t\t"+T.Get("%PROPERTYDEVICE.DEVICE%", "Device"), PROPDEVICE, T.Get("%PROPERTYDEVICE.MODEL%", "Model"), ConfigStore.ModelName, "", true, true);
            // The firmware entry has the form "version (hardware)"; PropertyGridManager parses
            // that format back.
            propertyGrid.AddCustomProperty("\t\t" + T.Get("%PROPERTYDEVICE.DEVICE%", "Device"), PROPFIRMWARE, T.Get("%PROPERTYDEVICE.FIRMWARE%", "Firmware"), new CustomComboProperty(fwManager.LatestFW + " (" + fwManager.LatestHW + ")", fwManager.GetFWList()), "", false, true);
            
            // The address row starts with the saved address; edits are validated in
            // PropertyGridManager.
            propertyGrid.AddCustomProperty(T.Get("%PROPERTYCOMM.COMMUNICATION%", "Communication"), PROPADDRESS, T.Get("%PROPERTYCOMM.ADDRESS%", PROPADDRESS), ConfigStore.CommunicationAddress, "", false, true);
            propertyGrid.AddCustomProperty(T.Get("%PROPERTYCOMM.COMMUNICATION%", "Communication"), PROPPORTTLAN, T.Get("%PROPERTYCOMM.PORTTLAN%", "Port TLan"), new CustomComboProperty(ConfigStore.CommunicationPortTLAN, Config.ConfigStore.GetCOMPorts()), "", false, true);
            propertyGrid.AddCustomProperty(T.Get("%PROPERTYCOMM.COMMUNICATION%", "Communication"), PROPPORTRS485, T.Get("%PROPERTYCOMM.PORTRS485%", "Port RS485"), new CustomComboProperty(ConfigStore.CommunicationPortRS485, Config.ConfigStore.GetCOMPorts()), "", false, true);

            // Every row change goes through one handler that switches on the row name.
            propertyGrid.PropertyGridItem_Changed += new EventPropertyGridChangedDelegate(propertyConnection_PropertyGridItem_Changed);

            // The wrapper's "Control" property is read by reflection to reach the underlying
            // WinForms PropertyGrid; if it is missing, Array.Find returns null and the next line
            // throws.
            System.Reflection.PropertyInfo[] pInfos = propertyGrid.GetType().GetProperties();
            PropertyInfo info = Array.Find<PropertyInfo>(pInfos,
                property => "Control" == property.Name);
            PropertyGrid pg = (PropertyGrid)info.GetValue(propertyGrid, null);
            pg.Invalidated += new InvalidateEventHandler(winPGrid_Invalidated);
        }

        /// <summary>
        /// Runs the shared column-width adjustment each time the grid is invalidated.
        /// </summary>
        void winPGrid_Invalidated(object sender, InvalidateEventArgs e)
        {
            CommissioningCommon.Util.FixPropertyGridColumnSize((PropertyGrid)sender);
        }
        #endregion

        #region Group Bar
        /// <summary>
        /// Opens the setup-device page. It requires a valid 2CF, does nothing when that page is
        /// already selected, closes all modules first and stops if any refuses. It then loads the
        /// variables and the default setup before creating the page and recording the desk
        /// connection type.
        /// </summary>
        private void ShowCommissioningSetupDevice()
        {
            Util.LogIt(Util.LogLevel.DEBUG, "EvdEvoPlugin.ShowCommissioningSetupDevice");

            if (!File2CFIsValid())
                return;

            if (IsAlreadyShown(typeof(Commissioning.CommissioningDocument)))
                return;

            // No new page is opened unless every open module agreed to close.
            if (CloseAllModules())
            {
                if (!InitVarManager())
                    return;
                InitMainSetup();
                IDocumentView doc = new Commissioning.CommissioningDocument(this);
                myPluginManager.GUIEngine.WorkBench.DocumentContainer.Add(context + "." + DOC_SETUPDEVICE, T.Get("%PLUGIN.DOCSETUP%", DOC_SETUP), context, doc);
                currentConnType = Connection.ConnectionType.COMM_DESK;
            }
        }

        /// <summary>
        /// Compares the exact runtime type of the selected document, so a derived type does not
        /// count as already shown.
        /// </summary>
        private Boolean IsAlreadyShown(Type type)
        {
            IDocumentView doc = GetCurrentDoc();
            if (doc == null)
                return false;
            else
                return doc.GetType() == type;
        }

        /// <summary>
        /// Same guard chain as the setup-device page, then configures the access level page
        /// (reduced filter, bar on top, no details) and hands it the close callback below.
        /// </summary>
        private void ShowCommissioningAccessLevels()
        {
            Util.LogIt(Util.LogLevel.DEBUG, "EvdEvoPlugin.CommissioningAccessLevels");

            if (!File2CFIsValid())
                return;

            if (IsAlreadyShown(typeof(CommissioningConfAccessLevel.AccessLevelDocument)))
                return;

            if (CloseAllModules())
            {
                if (!InitVarManager())
                    return;

                InitMainSetup();
                IDocumentView doc = new CommissioningConfAccessLevel.AccessLevelDocument(this);
                CommissioningConfAccessLevel.AccessLevelDocument page = (CommissioningConfAccessLevel.AccessLevelDocument)doc;
                page.DocName = DOC_ACCESSLEVEL;
                page.DetailsIsVisible = false;
                page.VarFilter = new VarFilterControlReduced();
                page.BarDock = DockStyle.Top;
                page.ApplicativeCloseImplementation = new CommissioningConfAccessLevel.AccessLevelDocument.ApplicativeCloseImplementationDelegate(ApplicativeCloseAccLev);

                // The reference lets ApplicativeCloseAccLev set the page's IsOnClose flag.
                AccLevDocRef = page;

                myPluginManager.GUIEngine.WorkBench.DocumentContainer.Add(context + ".AccessLevel", T.Get("%PLUGIN.DOCACCESSLEVEL%", "Access Levels"), context, doc);
            
            }
        }

        /// <summary>
        /// The most recently opened access level page; it is replaced each time a new one is shown.
        /// </summary>
        CommissioningConfAccessLevel.AccessLevelDocument AccLevDocRef;

        /// <summary>
        /// Close callback of the access level page; a false return stops the close. Yes saves the
        /// workspace when a model is set and the firmware unchanged, No closes without saving, and
        /// Cancel keeps the page open. IsOnClose is set before asking and cleared again on every
        /// path that stops the close.
        /// </summary>
        private bool ApplicativeCloseAccLev(bool onClose)
        {
            AccLevDocRef.IsOnClose = true;
            DialogResult r  = MessageBox.Show(T.Get("%FILEMANAGEMENT.SAVEBEFOREEXIT%", "Save project before exit?"),
                                              T.Get("%FILEMANAGEMENT.SAVEPROJECT%", "Save project"),
                                              MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            switch (r)
            {
                case DialogResult.Yes :
                    if ((ConfigStore.ModelName == "") || (ConfigStore.UserChangedFW == true))
                    {
                        MessageBox.Show(T.Get("%PLUGIN.SELECTMODELBEFORESAVE%", "No model has been selected or release firmware was changed. Please select a model before to save project"),
                            T.Get("%PLUGIN.SELECTMODELBEFORESAVETITLE%", "Select model before save"),
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                        AccLevDocRef.IsOnClose = false;
                        return false;
                    }
                    // The close goes ahead even if Save2CW returns early or its file dialog is
                    // cancelled, because its outcome is not checked.
                    Save2CW(false);
                    return true;

                case DialogResult.No :
                    return true;

                case DialogResult.Cancel :
                default :
                    AccLevDocRef.IsOnClose = false;
                    return false;
            }
        }

        /// <summary>
        /// Whether the notification list was visible when NotificationHide ran, so
        /// NotificationRestore only shows it again in that case.
        /// </summary>
        bool notificationMem = false;
        /// <summary>
        /// Re-entry guard for GroupBarManagerItem while a previous item click is still being
        /// handled.
        /// </summary>
        bool groupBarBusy = false;

        /// <summary>
        /// Same guard chain as the other pages, opening the summary page.
        /// </summary>
        private void ShowCommissioningSummary()
        {
            Util.LogIt(Util.LogLevel.DEBUG, "EvdEvoPlugin.ShowCommissioningSummary");

            if (!File2CFIsValid())
                return;

            if (IsAlreadyShown(typeof(Summary.SummaryDocument)))
                return;

            if (CloseAllModules())
            {
                if (!InitVarManager())
                    return;

                InitMainSetup();
                IDocumentView doc = new Summary.SummaryDocument(this);
                myPluginManager.GUIEngine.WorkBench.DocumentContainer.Add(context + ".Summary", T.Get("%PLUGIN.DOCSUMMARY%", DOC_SUMMARY), context, doc);
            }
        }

        /// <summary>
        /// Same guard chain, opening the setups page.
        /// </summary>
        private void ShowCommissioningSetup()
        {
            Util.LogIt(Util.LogLevel.DEBUG, "EvdEvoPlugin.ShowCommissioningSetup");

            if (!File2CFIsValid())
                return;

            if (IsAlreadyShown(typeof(Setups.SetupDocument)))
                return;

            if (CloseAllModules())
            {
                if (!InitVarManager())
                    return;

                InitMainSetup();
                IDocumentView doc = new Setups.SetupDocument(this);
                myPluginManager.GUIEngine.WorkBench.DocumentContainer.Add(context + ".Setup", T.Get("%PLUGIN.DOCSETUPS%", "Setups"), context, doc);
            }
        }

        /// <summary>
        /// Same guard chain, opening the upload page.
        /// </summary>
        private void ShowCommissioningUpload()
        {
            Util.LogIt(Util.LogLevel.DEBUG, "EvdEvoPlugin.ShowCommissioningUpload");

            if (!File2CFIsValid())
                return;

            if (IsAlreadyShown(typeof(Upload.UploadDocument)))
                return;

            if (CloseAllModules())
            {
                if (!InitVarManager())
                    return;

                InitMainSetup();
                IDocumentView doc = new Upload.UploadDocument(this);
                myPluginManager.GUIEngine.WorkBench.DocumentContainer.Add(context + ".Upload", T.Get("%PLUGIN.DOCUPLOAD%", DOC_UPLOAD), context, doc);
            }
        }

        /// <summary>
        /// Firmware upload skips the 2CF validity check and the default setup, but still needs the
        /// variables to load.
        /// </summary>
        private void ShowCommissioningUploadFW()
        {
            Util.LogIt(Util.LogLevel.DEBUG, "EvdEvoPlugin.ShowCommissioningUploadFW");
            if (IsAlreadyShown(typeof(UploadFW.UploadFWDocument)))
                return;

            if (CloseAllModules())
            {
                if (!InitVarManager())
                    return;
                
                IDocumentView doc = new UploadFW.UploadFWDocument(this);
                
                myPluginManager.GUIEngine.WorkBench.DocumentContainer.Add(context + ".UploadFW", T.Get("%PLUGIN.DOCUPLOADFW%", "Upload Firmware"), context, doc);
            }
        }

        /// <summary>
        /// Returns to Home without any 2CF or variable check, so it works as a fallback target for
        /// File2CFIsValid. It also reapplies the Home menu layout.
        /// </summary>
        private void ShowCommissioningHome()
        {
            Util.LogIt(Util.LogLevel.DEBUG, "EvdEvoPlugin.ShowHome");
            if (IsAlreadyShown(typeof(HomePage.HomePageDocument)))
                return;

            if (CloseAllModules())
            {
                InitMainSetup();
                HomePage.HomePageDocument doc = new HomePage.HomePageDocument(this);
                myPluginManager.GUIEngine.WorkBench.DocumentContainer.Add(context + ".Home", T.Get("%PLUGIN.DOCHOME%", DOC_HOME), context, doc);
                SetMenu(Win.Home);
            }
        }

        /// <summary>
        /// Opens the Sinoptic page without the 2CF and variable checks and switches to the Sinoptic
        /// menu layout.
        /// </summary>
        private void ShowCommissioningSinoptic()
        {
            Util.LogIt(Util.LogLevel.DEBUG, "EvdEvoPlugin.ShowSinoptic");
            if (IsAlreadyShown(typeof(SinopticDocument)))
                return;

            if (CloseAllModules())
            {
                InitMainSetup();
                SinopticDocument doc = new SinopticDocument(this);
                myPluginManager.GUIEngine.WorkBench.DocumentContainer.Add(context + ".Sinoptic", T.Get("%PLUGIN.DOCSINOPTIC%", DOC_SINOPTIC), context, doc);
                SetMenu(Win.Sinoptic);
            }
        }
        #endregion

        #region Menu
        /// <summary>
        /// Chooses the starting folder for the 2CF dialogs. Cancelling returns the preset path, so
        /// the stored folder stays the same, and an empty selection is ignored.
        /// </summary>
        private void Set2CFDir()
        {
            Util.LogIt(Util.LogLevel.INFO, "EvdEvoPlugin.Set2CFDir");
            FolderBrowserDialog dialog = new FolderBrowserDialog();
            dialog.Description = T.Get("%PLUGIN.SELECTDEFAULT2CFDIR%", "Select default 2CF file directory");
            dialog.RootFolder = Environment.SpecialFolder.MyComputer;
            if (Directory.Exists(ConfigStore.File2CFDefaultDir))
                dialog.SelectedPath = ConfigStore.File2CFDefaultDir;
            dialog.ShowNewFolderButton = true;
            dialog.ShowDialog();
            string d = dialog.SelectedPath;
            if (d != "")
            {
                ConfigStore.File2CFDefaultDir = d;
            }
        }

        /// <summary>
        /// Lets the user choose or type a log file name; CheckFileExists is off, so a new file can
        /// be named. varManager must exist because the logger is re-initialized on it.
        /// </summary>
        private void ChangeLogFilename()
        {
            Util.LogIt(Util.LogLevel.INFO, "EvdEvoPlugin.ChangeLogFilename");
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.CheckFileExists = false;
            dialog.DefaultExt = ".csv";
            dialog.Filter = T.Get("%PLUGIN.LOGFILE%", "Log File")+" (*.csv)|*.csv";
            dialog.Multiselect = false;
            dialog.Title = T.Get("%PLUGIN.LOGFILENAME%", "Log filename");
            dialog.FileName = ConfigStore.LogFilename;
            dialog.RestoreDirectory = true;
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                string filename = dialog.FileName;
                // An empty name falls back to Log.txt in the per-context folder next to cfg.xml,
                // creating the folders when needed.
                if (filename == "")
                {
                    filename = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                    filename = Path.Combine(filename, "PRIBERO");
                    if (!Directory.Exists(filename))
                        Directory.CreateDirectory(filename);
                    filename = Path.Combine(filename, Context);
                    if (!Directory.Exists(filename))
                        Directory.CreateDirectory(filename);
                    filename = Path.Combine(filename, "Log.txt");
                    ConfigStore.LogFilename = filename;
                }
                ConfigStore.LogFilename = filename;
                varManager.InitLogger(ConfigStore.LogFilename);
            }
        }
        #endregion

        /// <summary>
        /// Keeps one row per id. Rows with the same id, and rows with empty text, are removed
        /// first; the new row is added only when text is non-empty, so an empty text just clears
        /// that id.
        /// </summary>
        public void Notification(String text, String id)
        {
            Util.LogIt(Util.LogLevel.VERBOSE, "EvdEvoPlugin.Notification text:{0} id:{1}", text, id);
            foreach (IControlItem_ListViewItem item in listNotify.Items)
            {
                if ((item.Tag.ToString() == id) || (item.Text == ""))
                    listNotify.Items.Remove(item);
            }
            if (text != "")
            {
                IControlItem_ListViewItem newItem = myPluginManager.GUIEngine.WorkBench.ControlContainer.GetListViewItemFactory().NewItem();
                newItem.Text = text;
                newItem.Tag = id;
                listNotify.Items.Add(newItem);
            }
        }

        /// <summary>
        /// Removes every notification row regardless of id.
        /// </summary>
        public void NotificationClear()
        {
            Util.LogIt(Util.LogLevel.VERBOSE, "OLPlugin.NotificationClear");
            listNotify.Items.Clear();
        }

        /// <summary>
        /// Remembers the visibility before hiding, so NotificationRestore can bring the list back
        /// only if it had been shown.
        /// </summary>
        public void NotificationHide()
        {
            notificationMem = listNotify.Visible;
            myPluginManager.GUIEngine.WorkBench.ControlContainer.HideControlWithoutRefresh(context + ".ListView");
        }

        /// <summary>
        /// Shows the list again only if it was visible at the last NotificationHide.
        /// </summary>
        public void NotificationRestore()
        {
            if (notificationMem)
                myPluginManager.GUIEngine.WorkBench.ControlContainer.ShowControlWithoutRefresh(context + ".ListView");
        }

        #region MenuManager
        /// <summary>
        /// Single dispatcher for menu and toolbar action ids. Each action has a menu id and a
        /// toolbar id that share a case. Every action is ignored while the selected module reports
        /// that it is working.
        /// </summary>
        private void MenuManager(string action_id)
        {
            IModule doc = GetCurrentDoc() as IModule;
            if ((doc != null) && (doc.IsWorking()))
                return;

            myPluginManager.GUIEngine.NewBox();
            switch (action_id)
            {
                /*========= FILE =========*/
                case "CommissioningEvdEvo.ID_MAIN_OPEN_2CF":
                case "CommissioningEvdEvo.ID_TB_OPEN_2CF":
                    // Forces a new 2CF choice (reload and force) and then refreshes the Home page
                    // with the result.
                    InitVarManager(true, true);
                    UpdateHome();
                    break;
                case "CommissioningEvdEvo.ID_MAIN_SAVE":
                case "CommissioningEvdEvo.ID_TB_SAVE":
                    Save2CW(false);
                    break;
                case "CommissioningEvdEvo.ID_MAIN_SAVEAS":
                case "CommissioningEvdEvo.ID_TB_SAVEAS":
                    Save2CW(true);
                    break;
                case "CommissioningEvdEvo.ID_MAIN_OPEN_WS":
                case "CommissioningEvdEvo.ID_TB_OPEN":
                    Open2CW();
                    UpdateHome();
                    break;
                case "CommissioningEvdEvo.ID_MAIN_SET_2CF_DIR":
                    Set2CFDir();
                    break;
                case "CommissioningEvdEvo.ID_RESTORE_DEFAULTS":
                    RestoreDefaults();
                    break;
                
                case "CommissioningEvdEvo.ID_MAIN_EXIT":
                case "CommissioningEvdEvo.ID_TB_EXIT":
                    RequestForAppClose();
                    break;
                //========= MODULE =========
                case "CommissioningEvdEvo.ID_MOD_COMMISSIONING":
                    // After opening the setup-device page, the group bar is moved to the first
                    // group so its selection matches.
                    ShowCommissioningSetupDevice();
                    groupbar.SelectGroup(0);
                    break;
                case "CommissioningEvdEvo.ID_MOD_HOME":
                    ShowCommissioningHome();
                    break;
                
                //========= CONNECTION =========
                case "CommissioningEvdEvo.ID_CON_CONNECT":
                    // Uses the connection type recorded when the setup-device page was opened.
                    ConnectionEstablish(currentConnType);
                    break;
                case "CommissioningEvdEvo.ID_CON_DISCONNECT":
                    ConnectionClose();
                    break;
                //========= VARIABLE =========
                case "CommissioningEvdEvo.ID_VAR_READ":
                    // Read and write are delegated to the selected document only when it supports
                    // IReadWriteVariable.
                    IReadWriteVariable r = GetCurrentDoc() as IReadWriteVariable;
                    if (r != null)
                        r.ReadVars();
                    break;
                case "CommissioningEvdEvo.ID_VAR_WRITE":
                    IReadWriteVariable w = GetCurrentDoc() as IReadWriteVariable;
                    if (w != null)
                        w.WriteVars();
                    break;
                //========= HELP =========
                case "CommissioningEvdEvo.ID_TB_HELP":
                    // Help is enabled on the selected module, with the help object created in
                    // PreInitDoc.
                    IModule idoc = GetCurrentDoc() as IModule;
                    if (idoc != null)
                        idoc.EnableHelp(help);
                    break;
                case "CommissioningEvdEvo.ID_CHANGE_LOG_FILENAME":
                    ChangeLogFilename();
                    break;
                case "CommissioningEvdEvo.ID_MAIN_GUIDAINLINEA":
                    HelpContainingForm t = new CommissioningCommon.HelpContainingForm();
                    t.UrlString = help.GetDefaultPage();
                    t.Show();
                    break;
                case "CommissioningEvdEvo.ID_MAIN_ABOUT":
                    string sAbout = ObjectStore.configuration.OTEnvironment.Get("versionlabelex");
                    AboutForm aboutForm = new AboutForm( sAbout );
                    aboutForm.Show();
                    break;
                case "CommissioningEvdEvo.ID_MAIN_OPEN_CUSTOM_MODEL":
                    // On success the Home page's model lists (when Home is selected) and the
                    // property grid firmware list are refreshed; on failure a warning is shown.
                    if (OpenCustomModel())
                    {
                        IDocumentView currentDoc = GetCurrentDoc();
                        if (currentDoc is HomePage.HomePageDocument)
                        {
                            ((HomePage.HomePageDocument)currentDoc).UpdateModelLists();
                        }
                        UpdatePropertyGrid();
                    }
                    else
                    {
                        MessageBox.Show(T.Get("%PLUGIN.ERRORSOCCURED%", "Some errors occured during process. Prease retry."),
                            T.Get("%PLUGIN.ERRORS%","Errors"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    break;
                case "CommissioningEvdEvo.ID_MAIN_UPDATES":
                    UpdateApp();
                    break;
                // Loading and saving text files go through the dialog versions, which require the
                // commissioning document to be selected.
                case "CommissioningEvdEvo.ID_MAIN_LOADTXT":
                case "CommissioningEvdEvo.ID_TB_LOADTXT":
                    OpenTxt();
                    break;
                case "CommissioningEvdEvo.ID_MAIN_SAVETXT":
                case "CommissioningEvdEvo.ID_TB_SAVETXT":
                    SaveTxt();
                    break;
            }
        }
        #endregion

        #region Toolbar
        /// <summary>
        /// Chooses the layout from the document type; any page not listed, such as Summary or
        /// Upload, gets Default.
        /// </summary>
        public void SetMenu(IModule doc)
        {
            if (doc is CommissioningConfAccessLevel.AccessLevelDocument)
                SetMenu(Win.AccessLevels);
            else if (doc is HomePage.HomePageDocument)
                SetMenu(Win.Home);
            else if (doc is Commissioning.CommissioningDocument)
                SetMenu(Win.Setup);
            else
                SetMenu(Win.Default);
        }

        /// <summary>
        /// Sets visibility and enabled state of the file, connection and variable entries for a
        /// layout. Only Setup enables loading/saving text files and reading/writing variables;
        /// Sinoptic hides the 2CF, workspace, save, folder and log entries. Home, AccessLevels and
        /// Default set the same values. toolMain is used without a null check.
        /// </summary>
        public void SetMenu(Win win)
        {
            if (menuMain == null)
                return;
            switch (win)
            {
                case Win.Home:
                    menuMain.ItemVisible("CommissioningEvdEvo.ID_MAIN_OPEN_2CF", true);
                    menuMain.ItemVisible("CommissioningEvdEvo.ID_MAIN_OPEN_WS", true);
                    menuMain.ItemVisible("CommissioningEvdEvo.ID_MAIN_SAVE", true);
                    menuMain.ItemVisible("CommissioningEvdEvo.ID_MAIN_SAVEAS", true);
                    menuMain.ItemVisible("CommissioningEvdEvo.ID_MAIN_LOADTXT", true);
                    menuMain.ItemVisible("CommissioningEvdEvo.ID_MAIN_SAVETXT", true);
                    menuMain.ItemVisible("CommissioningEvdEvo.ID_MAIN_SET_2CF_DIR", true);
                    menuMain.ItemVisible("CommissioningEvdEvo.ID_MAIN_LOGIN", false);
                    menuMain.ItemVisible("CommissioningEvdEvo.ID_CHANGE_LOG_FILENAME", true);
                    menuMain.ItemEnable("CommissioningEvdEvo.ID_MAIN_LOADTXT",false);
                    menuMain.ItemEnable("CommissioningEvdEvo.ID_MAIN_SAVETXT",false);
                    toolMain.ItemEnable("CommissioningEvdEvo.ID_CON_CONNECT", true);
                    toolMain.ItemEnable("CommissioningEvdEvo.ID_CON_DISCONNECT", true);
                    toolMain.ItemEnable("CommissioningEvdEvo.ID_CON_DIAL", false);
                    toolMain.ItemEnable("CommissioningEvdEvo.ID_CON_HANGUP", false);
                    toolMain.ItemEnable("CommissioningEvdEvo.ID_VAR_READ", false);
                    toolMain.ItemEnable("CommissioningEvdEvo.ID_VAR_WRITE", false);
                    toolMain.ItemVisible("CommissioningEvdEvo.ID_TB_OPEN_2CF", true);
                    toolMain.ItemVisible("CommissioningEvdEvo.ID_TB_LOADTXT", true);
                    toolMain.ItemVisible("CommissioningEvdEvo.ID_TB_SAVETXT", true);
                    toolMain.ItemEnable("CommissioningEvdEvo.ID_TB_LOADTXT", false);
                    toolMain.ItemEnable("CommissioningEvdEvo.ID_TB_SAVETXT", false);
                    break;
                // The only layout that enables text load/save and variable read/write, matching
                // SaveTxt/OpenTxt needing the commissioning document.
                case Win.Setup:
                    menuMain.ItemVisible("CommissioningEvdEvo.ID_MAIN_OPEN_2CF", true);
                    menuMain.ItemVisible("CommissioningEvdEvo.ID_MAIN_OPEN_WS", true);
                    menuMain.ItemVisible("CommissioningEvdEvo.ID_MAIN_SAVE", true);
                    menuMain.ItemVisible("CommissioningEvdEvo.ID_MAIN_SAVEAS", true);
                    menuMain.ItemVisible("CommissioningEvdEvo.ID_MAIN_LOADTXT", true);
                    menuMain.ItemVisible("CommissioningEvdEvo.ID_MAIN_SAVETXT", true);
                    menuMain.ItemVisible("CommissioningEvdEvo.ID_MAIN_SET_2CF_DIR", true);
                    menuMain.ItemVisible("CommissioningEvdEvo.ID_MAIN_LOGIN", false);
                    
                    menuMain.ItemVisible("CommissioningEvdEvo.ID_CHANGE_LOG_FILENAME", true);
                    menuMain.ItemEnable("CommissioningEvdEvo.ID_MAIN_LOADTXT", true);
                    menuMain.ItemEnable("CommissioningEvdEvo.ID_MAIN_SAVETXT", true);
                    toolMain.ItemEnable("CommissioningEvdEvo.ID_CON_CONNECT", true);
                    toolMain.ItemEnable("CommissioningEvdEvo.ID_CON_DISCONNECT", true);
                    toolMain.ItemEnable("CommissioningEvdEvo.ID_CON_DIAL", false);
                    toolMain.ItemEnable("CommissioningEvdEvo.ID_CON_HANGUP", false);
                    toolMain.ItemEnable("CommissioningEvdEvo.ID_VAR_READ", true);
                    toolMain.ItemEnable("CommissioningEvdEvo.ID_VAR_WRITE", true);
                    toolMain.ItemVisible("CommissioningEvdEvo.ID_TB_OPEN_2CF", true);
                    toolMain.ItemVisible("CommissioningEvdEvo.ID_TB_LOADTXT", true);
                    toolMain.ItemVisible("CommissioningEvdEvo.ID_TB_SAVETXT", true);
                    toolMain.ItemEnable("CommissioningEvdEvo.ID_TB_LOADTXT", true);
                    toolMain.ItemEnable("CommissioningEvdEvo.ID_TB_SAVETXT", true);
                    break;
                case Win.AccessLevels:
                    menuMain.ItemVisible("CommissioningEvdEvo.ID_MAIN_OPEN_2CF", true);
                    menuMain.ItemVisible("CommissioningEvdEvo.ID_MAIN_OPEN_WS", true);
                    menuMain.ItemVisible("CommissioningEvdEvo.ID_MAIN_SAVE", true);
                    menuMain.ItemVisible("CommissioningEvdEvo.ID_MAIN_SAVEAS", true);
                    menuMain.ItemVisible("CommissioningEvdEvo.ID_MAIN_LOADTXT", true);
                    menuMain.ItemVisible("CommissioningEvdEvo.ID_MAIN_SAVETXT", true);
                    menuMain.ItemVisible("CommissioningEvdEvo.ID_MAIN_SET_2CF_DIR", true);
                    menuMain.ItemVisible("CommissioningEvdEvo.ID_MAIN_LOGIN", false);
                    menuMain.ItemVisible("CommissioningEvdEvo.ID_CHANGE_LOG_FILENAME", true);
                    menuMain.ItemEnable("CommissioningEvdEvo.ID_MAIN_LOADTXT", false);
                    menuMain.ItemEnable("CommissioningEvdEvo.ID_MAIN_SAVETXT", false);
                    toolMain.ItemEnable("CommissioningEvdEvo.ID_CON_CONNECT", true);
                    toolMain.ItemEnable("CommissioningEvdEvo.ID_CON_DISCONNECT", true);
                    toolMain.ItemEnable("CommissioningEvdEvo.ID_CON_DIAL", false);
                    toolMain.ItemEnable("CommissioningEvdEvo.ID_CON_HANGUP", false);
                    toolMain.ItemEnable("CommissioningEvdEvo.ID_VAR_READ", false);
                    toolMain.ItemEnable("CommissioningEvdEvo.ID_VAR_WRITE", false);
                    toolMain.ItemVisible("CommissioningEvdEvo.ID_TB_OPEN_2CF", true);
                    toolMain.ItemVisible("CommissioningEvdEvo.ID_TB_LOADTXT", true);
                    toolMain.ItemVisible("CommissioningEvdEvo.ID_TB_SAVETXT", true);
                    toolMain.ItemEnable("CommissioningEvdEvo.ID_TB_LOADTXT", false);
                    toolMain.ItemEnable("CommissioningEvdEvo.ID_TB_SAVETXT", false);
                    break;
                // Sinoptic hides the file-related entries and the 2CF toolbar button.
                case Win.Sinoptic:
                    menuMain.ItemVisible("CommissioningEvdEvo.ID_MAIN_OPEN_2CF", false);
                    menuMain.ItemVisible("CommissioningEvdEvo.ID_MAIN_OPEN_WS", false);
                    menuMain.ItemVisible("CommissioningEvdEvo.ID_MAIN_SAVE", false);
                    menuMain.ItemVisible("CommissioningEvdEvo.ID_MAIN_SAVEAS", false);
                    menuMain.ItemVisible("CommissioningEvdEvo.ID_MAIN_LOADTXT", true);
                    menuMain.ItemVisible("CommissioningEvdEvo.ID_MAIN_SAVETXT", true);
                    menuMain.ItemVisible("CommissioningEvdEvo.ID_MAIN_SET_2CF_DIR", false);
                    menuMain.ItemVisible("CommissioningEvdEvo.ID_MAIN_LOGIN", false);
                    menuMain.ItemVisible("CommissioningEvdEvo.ID_CHANGE_LOG_FILENAME", false);
                    menuMain.ItemEnable("CommissioningEvdEvo.ID_MAIN_LOADTXT", false);
                    menuMain.ItemEnable("CommissioningEvdEvo.ID_MAIN_SAVETXT", false);
                    toolMain.ItemEnable("CommissioningEvdEvo.ID_CON_CONNECT", true);
                    toolMain.ItemEnable("CommissioningEvdEvo.ID_CON_DISCONNECT", true);
                    toolMain.ItemEnable("CommissioningEvdEvo.ID_CON_DIAL", false);
                    toolMain.ItemEnable("CommissioningEvdEvo.ID_CON_HANGUP", false);
                    toolMain.ItemEnable("CommissioningEvdEvo.ID_VAR_READ", false);
                    toolMain.ItemEnable("CommissioningEvdEvo.ID_VAR_WRITE", false);
                    toolMain.ItemVisible("CommissioningEvdEvo.ID_TB_OPEN_2CF", false);
                    toolMain.ItemVisible("CommissioningEvdEvo.ID_TB_LOADTXT", true);
                    toolMain.ItemVisible("CommissioningEvdEvo.ID_TB_SAVETXT", true);
                    toolMain.ItemEnable("CommissioningEvdEvo.ID_TB_LOADTXT", false);
                    toolMain.ItemEnable("CommissioningEvdEvo.ID_TB_SAVETXT", false);
                    break;
                case Win.Default:
                    menuMain.ItemVisible("CommissioningEvdEvo.ID_MAIN_OPEN_2CF", true);
                    menuMain.ItemVisible("CommissioningEvdEvo.ID_MAIN_OPEN_WS", true);
                    menuMain.ItemVisible("CommissioningEvdEvo.ID_MAIN_SAVE", true);
                    menuMain.ItemVisible("CommissioningEvdEvo.ID_MAIN_SAVEAS", true);
                    menuMain.ItemVisible("CommissioningEvdEvo.ID_MAIN_LOADTXT", true);
                    menuMain.ItemVisible("CommissioningEvdEvo.ID_MAIN_SAVETXT", true);
                    menuMain.ItemVisible("CommissioningEvdEvo.ID_MAIN_SET_2CF_DIR", true);
                    menuMain.ItemVisible("CommissioningEvdEvo.ID_MAIN_LOGIN", false);
                    menuMain.ItemVisible("CommissioningEvdEvo.ID_CHANGE_LOG_FILENAME", true);
                    menuMain.ItemEnable("CommissioningEvdEvo.ID_MAIN_LOADTXT", false);
                    menuMain.ItemEnable("CommissioningEvdEvo.ID_MAIN_SAVETXT", false);
                    toolMain.ItemEnable("CommissioningEvdEvo.ID_CON_CONNECT", true);
                    toolMain.ItemEnable("CommissioningEvdEvo.ID_CON_DISCONNECT", true);
                    toolMain.ItemEnable("CommissioningEvdEvo.ID_CON_DIAL", false);
                    toolMain.ItemEnable("CommissioningEvdEvo.ID_CON_HANGUP", false);
                    toolMain.ItemEnable("CommissioningEvdEvo.ID_VAR_READ", false);
                    toolMain.ItemEnable("CommissioningEvdEvo.ID_VAR_WRITE", false);
                    toolMain.ItemVisible("CommissioningEvdEvo.ID_TB_OPEN_2CF", true);
                    toolMain.ItemVisible("CommissioningEvdEvo.ID_TB_LOADTXT", true);
                    toolMain.ItemVisible("CommissioningEvdEvo.ID_TB_SAVETXT", true);
                    toolMain.ItemEnable("CommissioningEvdEvo.ID_TB_LOADTXT", false);
                    toolMain.ItemEnable("CommissioningEvdEvo.ID_TB_SAVETXT", false);
                    break;
            }
        }
        #endregion

        #region GroupBar
        /// <summary>
        /// Handles a group bar item tag of the form category * 10 + item. Tags that are multiples
        /// of ten are headers and are ignored. A repeat of the last item is skipped while a
        /// document is still selected. Only enabled items act, and only category 0 has pages: tag 3
        /// opens access levels, tag 23 matches no category and does nothing.
        /// </summary>
        private void GroupBarManagerItem(int item_index)
        {
            int category_index = 0;

            // A header tag such as 0 or 10 has no page.
            if ((item_index % 10) == 0)
            {
                return;
            }

            // For tag 7, 7 % 10 = 7, so category 0; for tag 23, 23 % 10 = 3, so category 20.
            category_index = item_index - (item_index % 10);

            // Nothing happens when the same item is clicked again while its document is still
            // selected; with no selected document the page is reopened.
            if ((last_category_index == category_index) && (last_item_index == item_index) && (GetCurrentDoc() != null))
            {
                return;
            }

            // Set before any page is opened and cleared at the end, so a click that arrives while
            // a page is still being opened is dropped.
            if (groupBarBusy)
                return;
            groupBarBusy = true;

            // Disabled items, as set by SetFunctionalities, open nothing.
            if (groupbar.IsItemEnable(category_index, item_index))
            {
                // Lock and unlock bracket the page switch in the document container.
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
                            case COMMISSIONING_SINOPTIC:
                                ShowCommissioningSinoptic();
                                break;
                        }

                        // The last selection is recorded whether or not the page actually opened.
                        last_category_index = category_index;
                        last_item_index = item_index;
                        break;
                }
                myPluginManager.GUIEngine.WorkBench.DocumentContainer.UnLockFromUpdate();
            }
            groupBarBusy = false;
        }

        /// <summary>
        /// A click on the commissioning tab needs loaded variables; it then selects and opens the
        /// setup-device item.
        /// </summary>
        private void GroupBarManagerBar(int categoryIndex)
        {
            switch (categoryIndex)
            {
                case COMMISSIONING:
                    if (varManager == null)
                    {
                        MessageBox.Show(T.Get("%PLUGIN.NOVALID2CFSELECTED%", "No valid 2CF file has been selected."));
                        return;
                    }
                    groupbar.SelectItem(categoryIndex, COMMISSIONING_SETUPDEVICE);
                    ShowCommissioningSetupDevice();
                    break;
            }
        }

        /// <summary>
        /// Picks the access profile in priority order: unknown firmware, then no variables, then
        /// read-all needed, else all. With both NoVars and NeedReadAll set, the result is
        /// OnlyHomeAndUpload.
        /// </summary>
        public void SetFunctionalities()
        {
            Functionalities f;
            if (Config.ConfigStore.UnknownFW)
                f = Functionalities.None;
            else if (Config.ConfigStore.NoVars)
                f = Functionalities.OnlyHomeAndUpload;
            else if (Config.ConfigStore.NeedReadAll)
                f = Functionalities.OnlyHomeSetupAndUpload;
            else 
                f = Functionalities.All;

            SetFunctionalities(f);
        }

        /// <summary>
        /// Enables or disables each commissioning item for the profile; Home stays enabled in every
        /// profile.
        /// </summary>
        public void SetFunctionalities(Functionalities func)
        {
            switch (func)
            {
                case Functionalities.All :
                    groupbar.ItemEnable(COMMISSIONING, COMMISSIONING_HOME, true);
                    groupbar.ItemEnable(COMMISSIONING, COMMISSIONING_SETUPDEVICE, true);
                    groupbar.ItemEnable(COMMISSIONING, COMMISSIONING_SUMMARY, true);
                    groupbar.ItemEnable(COMMISSIONING, COMMISSIONING_UPLOAD, true);
                    groupbar.ItemEnable(COMMISSIONING, COMMISSIONING_SETUP, true);
                    groupbar.ItemEnable(COMMISSIONING, COMMISSIONING_ACCESSLEVELS, true);
                    groupbar.ItemEnable(COMMISSIONING, COMMISSIONING_UPLOADFW, true);
                    // Sinoptic needs a live TLAN or RS485 source unless the XML override is set,
                    // and it is enabled only in the All profile.
                    bool sinopticSwitch = (ConfigStore.DataSource == DataSourceOption.TLAN) || (ConfigStore.DataSource == DataSourceOption.Rs485) || allowSinopticAnyway;
                    groupbar.ItemEnable(COMMISSIONING, COMMISSIONING_SINOPTIC, sinopticSwitch);
                    break;
                case Functionalities.None :
                    groupbar.ItemEnable(COMMISSIONING, COMMISSIONING_HOME, true);
                    groupbar.ItemEnable(COMMISSIONING, COMMISSIONING_SETUPDEVICE, false);
                    groupbar.ItemEnable(COMMISSIONING, COMMISSIONING_SUMMARY, false);
                    groupbar.ItemEnable(COMMISSIONING, COMMISSIONING_UPLOAD, false);
                    groupbar.ItemEnable(COMMISSIONING, COMMISSIONING_SETUP, false);
                    groupbar.ItemEnable(COMMISSIONING, COMMISSIONING_ACCESSLEVELS, false);
                    groupbar.ItemEnable(COMMISSIONING, COMMISSIONING_UPLOADFW, false);
                    groupbar.ItemEnable(COMMISSIONING, COMMISSIONING_SINOPTIC, false);
                    break;
                // Home, setup-device, upload and firmware upload stay available; summary, setups,
                // access levels and Sinoptic are disabled.
                case Functionalities.OnlyHomeSetupAndUpload:
                    groupbar.ItemEnable(COMMISSIONING, COMMISSIONING_HOME, true);
                    groupbar.ItemEnable(COMMISSIONING, COMMISSIONING_SETUPDEVICE, true);
                    groupbar.ItemEnable(COMMISSIONING, COMMISSIONING_SUMMARY, false);
                    groupbar.ItemEnable(COMMISSIONING, COMMISSIONING_UPLOAD, true);
                    groupbar.ItemEnable(COMMISSIONING, COMMISSIONING_SETUP, false);
                    groupbar.ItemEnable(COMMISSIONING, COMMISSIONING_ACCESSLEVELS, false);
                    groupbar.ItemEnable(COMMISSIONING, COMMISSIONING_UPLOADFW, true);
                    groupbar.ItemEnable(COMMISSIONING, COMMISSIONING_SINOPTIC, false);
                    break;
                // Like the previous profile, but setup-device is disabled as well.
                case Functionalities.OnlyHomeAndUpload:
                    groupbar.ItemEnable(COMMISSIONING, COMMISSIONING_HOME, true);
                    groupbar.ItemEnable(COMMISSIONING, COMMISSIONING_SETUPDEVICE, false);
                    groupbar.ItemEnable(COMMISSIONING, COMMISSIONING_SUMMARY, false);
                    groupbar.ItemEnable(COMMISSIONING, COMMISSIONING_UPLOAD, true);
                    groupbar.ItemEnable(COMMISSIONING, COMMISSIONING_SETUP, false);
                    groupbar.ItemEnable(COMMISSIONING, COMMISSIONING_ACCESSLEVELS, false);
                    groupbar.ItemEnable(COMMISSIONING, COMMISSIONING_UPLOADFW, true);
                    groupbar.ItemEnable(COMMISSIONING, COMMISSIONING_SINOPTIC, false);
                    break;
            }
        }

        #endregion

        #region PropertyGrid
        /// <summary>
        /// Applies a property grid change to ConfigStore. Firmware changes reload the variables and
        /// fix out-of-range values. Address changes are validated. Port rows either take the chosen
        /// port or run the port wizard.
        /// </summary>
        private void PropertyGridManager(IPropertyValueChangedEventArgs e, string propertyName)
        {
            switch (propertyName)
            {
                case PROPFIRMWARE:
                    string fwhw = ((CustomComboProperty)e.ChangedItem.Value).ToString();
                    // Keeps the text up to one character after the first dot: from "1.3 (X)"
                    // IndexOf('.') is 1, so 3 characters give "1.3". A longer fraction such as
                    // "1.35" is also cut to "1.3".
                    string fwver = fwhw.Substring(0, fwhw.IndexOf('.') + 2);
                    // The hardware part is everything after "(" without the closing ")": "1.3 (X)"
                    // gives "X".
                    string fwdevice = fwhw.Substring(fwhw.IndexOf('(') + 1).TrimEnd(')');
                    
                    // The matching 2CF and a 2CD with the same lowercased base name become the
                    // active files before reloading.
                    ConfigStore.File2CFPath = fwManager.Get2CF(fwver, fwdevice);
                    ConfigStore.File2CDPath = Path.Combine(Path.GetDirectoryName(ConfigStore.File2CFPath), Path.GetFileName(ConfigStore.File2CFPath).ToLower().Replace(".2cf", ".2cd"));
                    // The access level is saved across the reload, which rebuilds the variables.
                    int level = varManager.AccessLevel;
                    InitVarManager(true, false);
                    varManager.AccessLevel = level; 
                    varManager.UpdateMinMax();
                    List<string> list;
                    // Repeats until CheckMinMax finds no variable outside the new firmware's
                    // limits; a variable the user leaves out of range opens its edit dialog again
                    // on the next pass.
                    do
                    {
                        list = varManager.CheckMinMax(null);
                        foreach (string s in list)
                        {
                            FixOutOfRange(s);
                        }
                    }
                    while (list.Count > 0);
                    IModule doc = GetCurrentDoc() as IModule;
                    if (doc != null)
                        doc.UpdateView();
                    // Marks the firmware as changed; UpdatePropertyGrid then blanks the model, and
                    // saving stays blocked until a model is chosen.
                    ConfigStore.UserChangedFW = true;
                    UpdatePropertyGrid();
                    break;
                // Text that does not parse becomes -1. A changed address must lie in 0..200; out
                // of range shows an error and restores the old value. 0 asks for confirmation, and
                // Cancel restores the old value. "250" is rejected, "0" asks, "12" is stored.
                case PROPADDRESS :
                    int addr = -1;
                    if (!int.TryParse(e.ChangedItem.Value.ToString(), out addr))
                        addr = -1;
                    if (addr != ConfigStore.CommunicationAddress)
                    {
                        if ((addr < 0) || (addr > 200))
                        {
                            MessageBox.Show(T.Get("%PLUGIN.NOVALIDADDRESS%", "Address must be a number between 0 and 200."),
                                T.Get("%PLUGIN.INVALIDADDRESS%","Invalid Address"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                            propertyGrid.SetPropertyValue(PROPADDRESS, ConfigStore.CommunicationAddress);
                            return;
                        }
                        else if (addr == 0)
                        {
                            DialogResult r = MessageBox.Show(T.Get("%PLUGIN.ADDRESS0ADVICE%", "Please be careful on use of address 0. Address 0 is the broadcast address for RS485 connection, so take care you are connected to a single device! Address 0 is also invalid on tLAN connections. Press Cancel to return prevoius address."),
                                T.Get("%PLUGIN.ADDRESS0ADVICETITLE%", "Warning. Broadcast/Invalid adddress!"), MessageBoxButtons.OKCancel, MessageBoxIcon.Error);
                            if (r == DialogResult.Cancel)
                            {
                                propertyGrid.SetPropertyValue(PROPADDRESS, ConfigStore.CommunicationAddress);
                                return;
                            }
                        }
                    }
                    // Reached for an unchanged value too, which then just rewrites the same
                    // number.
                    ConfigStore.CommunicationAddress = addr;
                    break;
                // Choosing the wizard entry runs it. An empty result keeps the previous port, and
                // the row is reset to a real port so "Wizard" does not stay displayed.
                case PROPPORTTLAN:
                    if (((CustomComboProperty)e.ChangedItem.Value).ToString() == WIZARD)
                    {
                        string port = ComPortWizard();
                        if (port == "")
                            port = ConfigStore.CommunicationPortTLAN;
                        // A new combo value is built with the current port list, so the row shows
                        // the chosen or previous port.
                        propertyGrid.SetPropertyValue(propertyName, new CustomComboProperty(port, ConfigStore.GetCOMPorts()));
                        ConfigStore.CommunicationPortTLAN = port;
                    }
                    else
                    {
                        ConfigStore.CommunicationPortTLAN = ((CustomComboProperty)e.ChangedItem.Value).ToString();
                    }
                    break;
                case PROPPORTRS485:
                    if (((CustomComboProperty)e.ChangedItem.Value).ToString() == WIZARD)
                    {
                        string port = ComPortWizard();
                        if (port == "")
                            port = ConfigStore.CommunicationPortRS485;
                        propertyGrid.SetPropertyValue(propertyName, new CustomComboProperty(port, ConfigStore.GetCOMPorts()));
                        ConfigStore.CommunicationPortRS485 = port;
                    }
                    else
                    {
                        ConfigStore.CommunicationPortRS485 = ((CustomComboProperty)e.ChangedItem.Value).ToString();
                    }
                    break;
            }
        }

        /// <summary>
        /// Fills every wizard text from the string table and runs it. The caller treats an empty
        /// returned string as "no port selected".
        /// </summary>
        private String ComPortWizard()
        {
            EggsWizard.EggsWizard w = new EggsWizard.EggsWizard();
            w.IntroStepDescription = T.Get("%EGGSWIZARD.INTROSTEPDESCRIPTION%", "");
            w.IntroDescriptionText = T.Get("%EGGSWIZARD.INTRODESCRIPTIONTEXT%", "");
            w.IntroLabel1Text = T.Get("%EGGSWIZARD.INTROLABEL1TEXT%", "");
            w.IntroLabel2Text = T.Get("%EGGSWIZARD.INTROLABEL2TEXT%", "");

            w.DisconnectStepDescription = T.Get("%EGGSWIZARD.DISCONNECTSTEPDESCRIPTION%", "");
            w.DisconnectDescriptionText = T.Get("%EGGSWIZARD.DISCONNECTDESCRIPTIONTEXT%", "");
            w.DisconnectLabel1Text = T.Get("%EGGSWIZARD.DISCONNECTLABEL1TEXT%", "");
            w.DisconnectLabel2Text = T.Get("%EGGSWIZARD.DISCONNECTLABEL2TEXT%", "");

            w.ReconnectStepDescription = T.Get("%EGGSWIZARD.RECONNECTSTEPDESCRIPTION%", "");
            w.ReconnectLabel1Text = T.Get("%EGGSWIZARD.RECONNECTLABEL1TEXT%", "");
            w.ReconnectLabel2Text = T.Get("%EGGSWIZARD.RECONNECTLABEL2TEXT%", "");

            w.FailedStepDescription = T.Get("%EGGSWIZARD.FAILEDSTEPDESCRIPTION%", "");
            w.FailedLabel1Text = T.Get("%EGGSWIZARD.FAILEDLABEL2TEXT%", "");
            w.FailedDescriptionText = T.Get("%EGGSWIZARD.FAILEDDESCRIPTIONTEXT%", "");

            w.FinishStepDescription = T.Get("%EGGSWIZARD.FINISHSTEPDESCRIPTION%", "");
            w.FinishDescriptionText = T.Get("%EGGSWIZARD.FINISHDESCRIPTIONTEXT%", "");
            w.FinishLabel1Text = T.Get("%EGGSWIZARD.FINISHLABEL1TEXT%", "");
            w.FinishLabel2Text = T.Get("%EGGSWIZARD.FINISHLABEL2TEXT%", "");
            w.FinishLabel3Text = T.Get("%EGGSWIZARD.FINISHLABEL3TEXT%", "");

            w.HelpText = T.Get("%EGGSWIZARD.HELP%", "Help");
            w.CancelText = T.Get("%EGGSWIZARD.CANCEL%", "Cancel");
            w.BackText = T.Get("%EGGSWIZARD.BACK%", "Back");
            w.NextText = T.Get("%EGGSWIZARD.NEXT%", "Next");
            w.FinishText = T.Get("%EGGSWIZARD.FINISH%", "Finish");

            w.MessageExit = T.Get("%EGGSWIZARD.MESSAGEEXIT%", "");

            String portSelected = w.StartWizard();

            w = null;

            return portSelected;
        }

        /// <summary>
        /// Opens the min/max editor for one variable as a modal dialog; UpdateVarAfterEdit lets the
        /// editor write the edited value back through the manager.
        /// </summary>
        private void FixOutOfRange(string varName)
        {
            VariableData v = varManager.GetVarData(varName);
            VarEditMinMax edit = new VarEditMinMax();
            edit.StartPosition = FormStartPosition.CenterScreen;
            edit.Variable = v;
            edit.VarManager = varManager;
            edit.UpdateVarAfterEdit = true;
            edit.ShowDialog();
        }

        /// <summary>
        /// Refreshes the Device and Communication rows from ConfigStore; the model shows blank
        /// while the firmware is marked as changed.
        /// </summary>
        public void UpdatePropertyGrid()
        {
            if (propertyGrid != null)
            {
                propertyGrid.SetPropertyValue(PROPDEVICE, (ConfigStore.UserChangedFW) ? "" : ConfigStore.ModelName);

                string ver = fwManager.GetFirmware(ConfigStore.File2CFPath);
                string dev = fwManager.GetDevice(ConfigStore.File2CFPath);
                // The firmware row is rebuilt from the active 2CF path in the same "version
                // (hardware)" format that PropertyGridManager parses.
                propertyGrid.SetPropertyValue(PROPFIRMWARE, new CustomComboProperty(FWManagement.GetFormatVerDevice(ver, dev), fwManager.GetFWList()));
                propertyGrid.SetPropertyValue(PROPADDRESS, ConfigStore.CommunicationAddress.ToString());
            }
        }
        #endregion

        #region StatusBar
        /// <summary>
        /// Puts text into the status item named context + "." + name, where name is one of the
        /// STATUSBAR suffixes; does nothing before the status bar is found.
        /// </summary>
        public void SetStatusBarText(string text, string name)
        {
            Util.LogIt(Util.LogLevel.VERBOSE, "EvdEvoPlugin.SetStatusBarText text:{0} name:{1}", text, name);
            if (statusbar == null)
                return;

            int item = 0;

            // search statusbar item
            item = statusbar.SearchItem(context + "." + name);
            statusbar.SetText(item, text);
        }

        public void SetStatusBarText(string text)
        {
            SetStatusBarText(text, STATUSBAR_TEXT);
        }

        /// <summary>
        /// Percent shortcut: max is 100, so the value is used unchanged.
        /// </summary>
        public void SetStatusBarProgress(int val)
        {
            SetStatusBarProgress(val, 100);
        }

        public void SetStatusBarProgress(int val, int max)
        {
            SetStatusBarProgress(val, max, STATUSBAR_PROGRESSBAR);
        }

        /// <summary>
        /// Scales val to a percentage of max with integer division: val 30 and max 60 give 50.
        /// Nothing changes when the item is missing, max is 0 or less, or val exceeds max.
        /// </summary>
        public void SetStatusBarProgress(int val, int max, string name)
        {
            Util.LogIt(Util.LogLevel.VERBOSE, "EvdEvoPlugin.SetStatusBarProgress val:{0} max:{1} name:{2}", val, max, name);
            if (statusbar == null)
                return;

            int item = 0;

            // search statusbar item
            item = statusbar.SearchItem(context + "." + name);
            if ((item >= 0) && (max > 0) && (val <= max))
                statusbar.SetValue(item, val * 100 / max);
        }

        /// <summary>
        /// Sets the image of the named status item when it exists.
        /// </summary>
        public void SetStatusBarImage(Image img, string name)
        {
            Util.LogIt(Util.LogLevel.VERBOSE, "EvdEvoPlugin.SetStatusBarImg img:{0} name:{1}", img.ToString(), name);
            if (statusbar == null)
                return;

            int item = 0;

            item = statusbar.SearchItem(context + "." + name);
            if (item >= 0)
                statusbar.SetImage(item, img);
        }

        #endregion

        #region MenuEvents
        /// <summary>
        /// Every menu and toolbar click carries its action id in the "ITEM" parameter, which
        /// MenuManager dispatches.
        /// </summary>
        private void Menu_Click(object sender, IEventArgs e, IEventElementParams otherParams)
        {
            Util.LogIt(Util.LogLevel.DEBUG, "EvdEvoPlugin.Menu_Click actionid:{0}", otherParams["ITEM"]);
            string action_id = (string)otherParams["ITEM"];
            MenuManager(action_id);
        }

        private void PopupMenu_DocClick(object sender, IEventArgs e, IEventElementParams otherParams)
        {
            MessageBox.Show("Doc Click");
        }
        #endregion

        #region Events connection handlers

        /// <summary>
        /// The item tag holds the category * 10 + item number decoded by GroupBarManagerItem;
        /// int.Parse throws on a tag that is not numeric.
        /// </summary>
        private void groupbar_GroupBarItem_Click(object sender, IEventArgs e, IEventElementParams otherParams)
        {
            Util.LogIt(Util.LogLevel.DEBUG, "EvdEvoPlugin.groupbar_GroupBarItem_Click itemIndex:{0}", otherParams["TAGOBJECT"]);
            int itemIndex = 0;
            itemIndex = int.Parse(otherParams["TAGOBJECT"].ToString());
            GroupBarManagerItem(itemIndex);
        }


        /// <summary>
        /// The tab tag holds the category index handled by GroupBarManagerBar.
        /// </summary>
        private void GroupBar_TabClick(object sender, IEventArgs e, IEventElementParams otherElements)
        {

            Util.LogIt(Util.LogLevel.DEBUG, "EvdEvoPlugin.GroupBar_TabClick Index:{0}", otherElements["TAGOBJECT"]);
            int index = 0;
            index = int.Parse(otherElements["TAGOBJECT"].ToString());
            GroupBarManagerBar(index);
        }


        /// <summary>
        /// The changed row's descriptor name matches one of the PROP constants, which
        /// PropertyGridManager switches on.
        /// </summary>
        private void propertyConnection_PropertyGridItem_Changed(IControlItem_PropertyGrid sender, IPropertyValueChangedEventArgs e, IEventElementParams otherElements)
        {
            Util.LogIt(Util.LogLevel.DEBUG, "EvdEvoPlugin.propertyConnection_PropertyGridItem_Changed propertyName:{0}", e.ChangedItem.PropertyDescriptor.Name);

            string name = e.ChangedItem.PropertyDescriptor.Name;
            PropertyGridManager(e, name);
        }


        #endregion

    }
}
