using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

using GUIEngine;
using GUIEngine.WorkBench.DocumentContainer;
using GUIEngine.WorkBench.MenuContainer;
using ObjectStore.Core;
using ObjectStore.configuration;
using ObjectStore.dictionary;
using ObjectStore.events;
using ObjectStore.factory;
using ObjectStore.log;
using ObjectStore.pluginbase;
using ObjectStore.state;
using ObjectStore.stdout;
using ObjectStore.ui;
using ObjectStore.xml;
using Plugin;
using PluginTypes;
using Starter.Helpers;

namespace Starter
{
    /// <summary>
    /// Shows a message box; the host's messages go through StarterHost.ShowMessageBox.
    /// </summary>
    public delegate DialogResult MessageBoxHandler(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon);

    /// <summary>
    /// The program behind the key check, as the plug-ins' host: the main window of the GUI engine,
    /// the plug-ins whose manifests lie beside the program with their IDE components, the global menus (Edit, Options,
    /// Extensions, Help), the events that the code raises for its host, and the closing.
    /// </summary>
    public class StarterHost
    {
        public const string MENU_EDIT = "EDIT";
        public const string MENU_OPTIONS = "OPTIONS";
        public const string MENU_EXTENSIONS = "EXTENSIONS";
        public const string MENU_HELP = "HELP";
        public const string ITEM_UNDO = "GLOBAL.ID_UNDO";
        public const string ITEM_REDO = "GLOBAL.ID_REDO";
        public const string ITEM_OPTIONS = "GLOBAL.ID_OPTIONS";
        public const string ITEM_LAYOUT_EXPORT = "GLOBAL.ID_LAYOUT_EXPORT";
        public const string ITEM_LAYOUT_IMPORT = "GLOBAL.ID_LAYOUT_IMPORT";
        public const string ITEM_ABOUT = "GLOBAL.ID_ABOUT";
        /// <summary>
        /// The Extensions menu holds one entry per plug-in: this prefix and the plug-in's name.
        /// </summary>
        public const string ITEM_EXTENSION_PREFIX = "GLOBAL.ID_EXTENSION_";

        /// <summary>
        /// Where the host's message boxes go (MessageBox.Show); a test puts its own here.
        /// </summary>
        public static MessageBoxHandler ShowMessageBox = MessageBox.Show;

        private readonly BaseSupport support;
        private readonly LocalizedDictionary dictionary;
        private readonly string licenseMessage;
        private readonly LogWrapper logger = new LogWrapper();
        private readonly Dictionary<string, OTHandler> hostHandlers = new Dictionary<string, OTHandler>();
        private IGUIEngine guiEngine;
        private Form mainForm;
        private PluginManager pluginManager;
        private IMenuItem_MenuBar mainBar;
        private ToolStripMenuItem undoItem;
        private ToolStripMenuItem redoItem;
        private string tmpBasePath;

        public StarterHost(BaseSupport support, LocalizedDictionary dictionary, string licenseMessage)
        {
            this.support = support;
            this.dictionary = dictionary;
            this.licenseMessage = licenseMessage;
            this.logger.SetLogger("ObvaZo.LoggingNZ");
        }

        public Form MainForm
        {
            get { return this.mainForm; }
        }

        public IGUIEngine GUIEngine
        {
            get { return this.guiEngine; }
        }

        public PluginManager PluginManager
        {
            get { return this.pluginManager; }
        }

        /// <summary>
        /// The copies of the plug-ins' files (see CopyPluginFiles).
        /// </summary>
        public string TmpBasePath
        {
            get { return this.tmpBasePath; }
        }

        #region Start

        /// <summary>
        /// The GUI engine found beside the program (GUIEngineLoader) with its main window, which
        /// becomes OTEnvironment.MainForm and the main invoker; the host's event handlers; the
        /// plug-ins; the menus; the title; the initial context.
        /// </summary>
        public void Start()
        {
            this.guiEngine = GUIEngineLoader.LoadGUIEngine(".dll");
            // The engine builds the workbench over its own main window.
            this.mainForm = (Form)this.guiEngine.WorkBench.IDEMainForm;
            OTEnvironment.MainForm = this.mainForm;
            this.mainForm.CreateControl();
            Invoker.Instance.SetMainInvoker(this.mainForm);
            this.mainForm.Text = OTEnvironment.Get(OTEnvironment.APP_TITLE);
            this.mainForm.FormClosing += new FormClosingEventHandler(this.MainForm_FormClosing);
            this.mainForm.FormClosed += new FormClosedEventHandler(this.MainForm_FormClosed);

            this.support.ConfigureGuiEngine(this.guiEngine);

            this.SubscribeHostEvents();

            this.CreateIDEComponents();
            this.pluginManager = new PluginManager(this.guiEngine);
            this.pluginManager.LoadPlugins(ManifestFile.FullPluginBase);
            foreach (AvailablePlugin plugin in this.pluginManager.AvailablePlugins.Values)
            {
                foreach (string unbound in IDEComponents.Bind(this.guiEngine, plugin.Instance))
                    this.logger.Warn(plugin.Instance.Name + ": no handler bound to " + unbound);
            }
            this.CopyPluginFiles();

            this.CreateMenus();
            this.support.ManageAppTitleInfo(this.mainForm);

            if (this.support.HasInitialContext && OTEnvironment.ContainsKey(OTEnvironment.APP_INITCTX))
                this.guiEngine.WorkBench.Show(OTEnvironment.Get(OTEnvironment.APP_INITCTX));
        }

        /// <summary>
        /// The menus, toolbars, popup menus and controls of the IDEComponents of the plug-ins
        /// whose manifests lie beside the program (in the manifest's configuration file), made
        /// before the plug-ins start and look for them.
        /// </summary>
        private void CreateIDEComponents()
        {
            if (!Directory.Exists(ManifestFile.FullPluginBase))
                return;
            IXMLNodeFactory factory = ObjectCreator.createObjectFromProperty(GlobalConfiguration.IMPL_XMLFACTORY, GlobalConfiguration.DEFAULT_IMPL_XMLFACTORY) as IXMLNodeFactory;
            foreach (string file in Directory.GetFiles(ManifestFile.FullPluginBase, "*" + PluginManager.MANIFEST_EXTENSION, SearchOption.AllDirectories))
            {
                try
                {
                    IXMLNode manifest = factory.parseFromFile(file, true);
                    IXMLNode name = manifest.getNode("Name", true);
                    IXMLNode configFile = manifest.getNode("NameFileConfig", true);
                    string folder = Path.GetDirectoryName(file);
                    IXMLNode configuration = (configFile == null) ? manifest : factory.parseFromFile(Path.Combine(folder, configFile.TextValue.Trim()), true);
                    IXMLNode section = configuration.getNode(IDEComponents.SECTION, true);
                    if (name != null && section != null)
                        IDEComponents.Create(this.guiEngine, section, name.TextValue.Trim(), folder);
                }
                catch (Exception ex)
                {
                    this.logger.Error("The IDE components of " + file + " were not made", ex);
                }
            }
        }

        /// <summary>
        /// The plug-ins' assemblies are copied to a temporary folder of the program
        /// (OnErrorAuxiliaryFileCopy when one cannot be), the plug-in manager keeps their
        /// resolved references, then their configuration files are copied beside them
        /// (OnErrorDataFileCopy when one cannot be). The folder is removed on closing.
        /// </summary>
        private void CopyPluginFiles()
        {
            this.tmpBasePath = Path.Combine(Path.GetTempPath(), OTEnvironment.APP_NAME + "_" + System.Diagnostics.Process.GetCurrentProcess().Id);
            List<ManifestFile> manifests = new List<ManifestFile>();
            foreach (AvailablePlugin plugin in this.pluginManager.AvailablePlugins.Values)
                manifests.Add(plugin.InternalManifestFile);

            if (!this.CopyFiles(manifests, true))
                this.support.OnErrorAuxiliaryFileCopy(this.pluginManager, this.tmpBasePath);

            this.pluginManager.CacheResolvedReferences();

            if (!this.CopyFiles(manifests, false))
                this.support.OnErrorDataFileCopy(this.pluginManager, this.tmpBasePath);
        }

        private bool CopyFiles(List<ManifestFile> manifests, bool assemblies)
        {
            bool copied = true;
            foreach (ManifestFile manifest in manifests)
            {
                try
                {
                    string source = assemblies ? manifest.PathAbsoluteAssembly : manifest.PathAbsoluteXMLConfig;
                    string folder = Path.Combine(this.tmpBasePath, manifest.Name);
                    Directory.CreateDirectory(folder);
                    File.Copy(source, Path.Combine(folder, Path.GetFileName(source)), true);
                }
                catch (Exception ex)
                {
                    this.logger.Error("Cannot copy the files of " + manifest.Name + " to " + this.tmpBasePath, ex);
                    copied = false;
                }
            }
            return copied;
        }

        #endregion

        #region Menus

        /// <summary>
        /// Edit (undo, redo), Options (the plug-ins' options, layout export and import), Extensions (one entry per
        /// plug-in that started, giving its start page: shows its context) and Help (About) on the main menu bar;
        /// the support may change Options, Extensions and Help (ManageGlobalMenuItems).
        /// </summary>
        private void CreateMenus()
        {
            this.mainBar = (IMenuItem_MenuBar)this.guiEngine.WorkBench.MenuContainer.Search(IGUIEngineConstants.GLOBAL_MAINBAR);
            MenuStrip strip = (MenuStrip)this.mainBar.Component;

            ToolStripMenuItem edit = this.NewMenu(MENU_EDIT, "MENU_EDIT");
            this.undoItem = this.NewItem(ITEM_UNDO, "MENU_UNDO", new EventHandler(this.Undo_Click));
            this.redoItem = this.NewItem(ITEM_REDO, "MENU_REDO", new EventHandler(this.Redo_Click));
            this.undoItem.ShortcutKeys = Keys.Control | Keys.Z;
            this.redoItem.ShortcutKeys = Keys.Control | Keys.Y;
            this.undoItem.Enabled = false;
            this.redoItem.Enabled = false;
            edit.DropDownItems.Add(this.undoItem);
            edit.DropDownItems.Add(this.redoItem);
            strip.Items.Add(edit);
            this.support.SetUndoRedoLimits();

            ToolStripMenuItem options = this.NewMenu(MENU_OPTIONS, "MENU_OPTIONS");
            options.DropDownItems.Add(this.NewItem(ITEM_OPTIONS, "MENU_PLUGIN_OPTIONS", new EventHandler(this.Options_Click)));
            options.DropDownItems.Add(this.NewItem(ITEM_LAYOUT_EXPORT, "MENU_LAYOUT_EXPORT", new EventHandler(this.LayoutExport_Click)));
            options.DropDownItems.Add(this.NewItem(ITEM_LAYOUT_IMPORT, "MENU_LAYOUT_IMPORT", new EventHandler(this.LayoutImport_Click)));
            strip.Items.Add(options);
            this.support.ManageGlobalMenuItems(MENU_OPTIONS, this.mainBar, this.mainForm, this.guiEngine, this.pluginManager, this.dictionary);

            ToolStripMenuItem extensions = this.NewMenu(MENU_EXTENSIONS, "MENU_EXTENSIONS");
            List<string> names = new List<string>(this.pluginManager.AvailablePlugins.Keys);
            names.Sort();
            List<string> started = this.guiEngine.WorkBench.DocumentContainer.Documents().ConvertAll(d => d.Context);
            foreach (string name in names)
            {
                if (!started.Contains(name))
                    continue;
                ToolStripMenuItem item = new ToolStripMenuItem(name);
                item.Name = ITEM_EXTENSION_PREFIX + name;
                item.Tag = IGUIEngineConstants.GLOBAL_CONTEXT;
                string context = name;
                item.Click += delegate { this.guiEngine.WorkBench.Show(context); };
                extensions.DropDownItems.Add(item);
            }
            strip.Items.Add(extensions);
            this.support.ManageGlobalMenuItems(MENU_EXTENSIONS, this.mainBar, this.mainForm, this.guiEngine, this.pluginManager, this.dictionary);

            ToolStripMenuItem help = this.NewMenu(MENU_HELP, "MENU_HELP");
            help.DropDownItems.Add(this.NewItem(ITEM_ABOUT, "MENU_ABOUT", new EventHandler(this.About_Click)));
            strip.Items.Add(help);
            this.support.ManageGlobalMenuItems(MENU_HELP, this.mainBar, this.mainForm, this.guiEngine, this.pluginManager, this.dictionary);
        }

        private ToolStripMenuItem NewMenu(string name, string textKey)
        {
            ToolStripMenuItem menu = new ToolStripMenuItem(this.dictionary.GetDefaultItem("STARTER", textKey));
            menu.Name = name;
            return menu;
        }

        private ToolStripMenuItem NewItem(string name, string textKey, EventHandler click)
        {
            ToolStripMenuItem item = this.NewMenu(name, textKey);
            item.Click += click;
            return item;
        }

        /// <summary>
        /// The plug-in of the foreground context and the managed document selected in it.
        /// </summary>
        private IPluginInterface ForegroundPlugin(out IManagedDocument document)
        {
            string context = this.guiEngine.WorkBench.ForegroundContext;
            IDocumentItem selected = this.guiEngine.WorkBench.DocumentContainer.Selected(context);
            document = (selected == null) ? null : selected.Document as IManagedDocument;
            AvailablePlugin plugin;
            return this.pluginManager.AvailablePlugins.TryGetValue(context, out plugin) ? plugin.Instance : null;
        }

        private void Undo_Click(object sender, EventArgs e)
        {
            IManagedDocument document;
            IPluginInterface plugin = this.ForegroundPlugin(out document);
            if (plugin != null)
                plugin.Undo(plugin.Name, document);
        }

        private void Redo_Click(object sender, EventArgs e)
        {
            IManagedDocument document;
            IPluginInterface plugin = this.ForegroundPlugin(out document);
            if (plugin != null)
                plugin.Redo(plugin.Name, document);
        }

        /// <summary>
        /// The option pages of the plug-ins whose manifest says they have one
        /// (IOptionsForPlugin.GetOptionWindow).
        /// </summary>
        private OptionsDlg NewOptionsDlg()
        {
            OptionsDlg dlg = new OptionsDlg();
            dlg.Text = this.dictionary.GetDefaultItem("STARTER", "MENU_PLUGIN_OPTIONS").Replace("&", string.Empty).TrimEnd('.');
            List<string> names = new List<string>(this.pluginManager.AvailablePlugins.Keys);
            names.Sort();
            foreach (string name in names)
            {
                AvailablePlugin plugin = this.pluginManager.AvailablePlugins[name];
                IOptionsForPlugin options = plugin.Instance as IOptionsForPlugin;
                if (!plugin.InternalManifestFile.HasOptionPage || options == null)
                    continue;
                IOptionsPageView page = options.GetOptionWindow();
                if (page == null)
                    continue;
                if (string.IsNullOrEmpty(page.Context))
                    page.Context = name;
                dlg.AddPage(page);
            }
            return dlg;
        }

        /// <summary>
        /// After the options are applied, the plug-ins whose options changed read their
        /// configuration again (PLUGINCONFIGURATIONCHANGED with their CONTEXTSLIST).
        /// </summary>
        private void Options_Click(object sender, EventArgs e)
        {
            using (OptionsDlg dlg = this.NewOptionsDlg())
            {
                if (dlg.ShowDialog(this.mainForm) != DialogResult.OK || dlg.ModifiedContexts.Count == 0)
                    return;
                OTAppEventArgs args = new OTAppEventArgs("Starter");
                args.EventData.Add("CONTEXTSLIST", new List<string>(dlg.ModifiedContexts));
                SubscriptionManager.Instance.RaiseEvent(BusinessEngine.EventConstants.EVENT_PLUGINCONFIGURATIONCHANGED, args);
            }
        }

        private void LayoutExport_Click(object sender, EventArgs e)
        {
            this.ShowLayoutEditor(true);
        }

        private void LayoutImport_Click(object sender, EventArgs e)
        {
            this.ShowLayoutEditor(false);
        }

        /// <summary>
        /// The layout dialog: export the workbench's layouts to a file, or import one.
        /// </summary>
        private void ShowLayoutEditor(bool isExporting)
        {
            using (LayoutEditorForm form = new LayoutEditorForm(isExporting, this.guiEngine, this.dictionary))
            {
                form.ShowDialog(this.mainForm);
            }
        }

        /// <summary>
        /// The about dialog with the program's data: the framework's own when the support uses
        /// it (UsesFrameworkAboutDlg), else the support shows it (ManageAboutDialog).
        /// </summary>
        private AboutDlg NewAboutDlg()
        {
            AboutDlg dlg = new AboutDlg();
            dlg.Title = this.dictionary.GetDefaultItem("STARTER", "MENU_ABOUT").Replace("&", string.Empty).TrimEnd('.');
            dlg.Product = OTEnvironment.Get(OTEnvironment.APP_TITLE);
            dlg.Version = OTEnvironment.Get(OTEnvironment.APP_VERSIONLABELEX);
            dlg.Uin = string.Empty;
            dlg.LicensesList = this.licenseMessage;
            dlg.Email = string.Empty;
            dlg.ProductIcon = this.mainForm.Icon;
            return dlg;
        }

        private void About_Click(object sender, EventArgs e)
        {
            using (AboutDlg dlg = this.NewAboutDlg())
            {
                if (this.support.UsesFrameworkAboutDlg)
                    dlg.ShowDialog(this.mainForm);
                else
                    this.support.ManageAboutDialog(dlg, this.mainForm);
            }
        }

        #endregion

        #region Host events

        private void SubscribeHostEvents()
        {
            this.hostHandlers["SYSTEM_SHOW_MSGBOX"] = new OTHandler(this.OnShowMessageBox);
            this.hostHandlers["DoAppEvent"] = new OTHandler(this.OnDoAppEvent);
            this.hostHandlers["ISPLUGINLOADED"] = new OTHandler(this.OnIsPluginLoaded);
            this.hostHandlers["ISFOREPLUGIN"] = new OTHandler(this.OnIsForePlugin);
            this.hostHandlers["EXIST_MANIFEST"] = new OTHandler(this.OnExistManifest);
            this.hostHandlers["UNDOABLEACTIONEXECUTED"] = new OTHandler(this.OnUndoableActionExecuted);
            this.hostHandlers["NOTIFY_SNAPSHOT_REPORT"] = new OTHandler(this.OnSnapshotReport);
            this.hostHandlers["MRUCHANGED"] = new OTHandler(this.OnMRUChanged);
            this.hostHandlers[OtStdOutput.OTSTDOUT_NAME + "." + OtStdOutputEvents.FLUSH_TO_OTSTDOUT_EVENT] = new OTHandler(this.OnStdOutFlush);
            foreach (KeyValuePair<string, OTHandler> handler in this.hostHandlers)
                SubscriptionManager.Instance.AddDelegateSubscription(handler.Key, handler.Value);
        }

        private void UnsubscribeHostEvents()
        {
            foreach (KeyValuePair<string, OTHandler> handler in this.hostHandlers)
                SubscriptionManager.Instance.RemoveDelegateSubscription(handler.Key, new List<OTHandler>(new OTHandler[] { handler.Value }));
            this.hostHandlers.Clear();
        }

        /// <summary>
        /// Runs the action on the main window's thread (the events may come from any thread).
        /// </summary>
        private void OnMainThread(MethodInvoker action)
        {
            if (this.mainForm.InvokeRequired)
                Invoker.Instance.MainInvokeUI(action);
            else
                action();
        }

        /// <summary>
        /// CAPTION and MESSAGE in a message box over the main window.
        /// </summary>
        private void OnShowMessageBox(OTAppEventArgs args)
        {
            object caption;
            object message;
            args.EventData.TryGetValue("CAPTION", out caption);
            args.EventData.TryGetValue("MESSAGE", out message);
            this.OnMainThread(delegate
            {
                ShowMessageBox(this.mainForm, Convert.ToString(message), Convert.ToString(caption), MessageBoxButtons.OK, MessageBoxIcon.Information);
            });
        }

        /// <summary>
        /// Lets the main window handle its messages during a long job on its thread.
        /// </summary>
        private void OnDoAppEvent(OTAppEventArgs args)
        {
            if (!this.mainForm.InvokeRequired)
                Application.DoEvents();
        }

        /// <summary>
        /// GENERALOBJECT (a plug-in's name) is replaced by whether the plug-in is loaded.
        /// </summary>
        private void OnIsPluginLoaded(OTAppEventArgs args)
        {
            string name = args.EventData["GENERALOBJECT"] as string;
            args.EventData["GENERALOBJECT"] = name != null && this.pluginManager.AvailablePlugins.ContainsKey(name);
        }

        /// <summary>
        /// GENERALOBJECT (a plug-in's name) is replaced by whether its context is the foreground one.
        /// </summary>
        private void OnIsForePlugin(OTAppEventArgs args)
        {
            string name = args.EventData["GENERALOBJECT"] as string;
            args.EventData["GENERALOBJECT"] = name != null && name == this.guiEngine.WorkBench.ForegroundContext;
        }

        /// <summary>
        /// MANIFEST_EXIST: whether a manifest of that name (MANIFEST_NAME, the Name in it or its
        /// file name) lies beside the program.
        /// </summary>
        private void OnExistManifest(OTAppEventArgs args)
        {
            string name = args.EventData["MANIFEST_NAME"] as string;
            bool exists = false;
            foreach (AvailablePlugin plugin in this.pluginManager.AvailablePlugins.Values)
                exists |= plugin.InternalManifestFile.Name == name;
            if (!exists && !string.IsNullOrEmpty(name) && Directory.Exists(ManifestFile.FullPluginBase))
                exists = Directory.GetFiles(ManifestFile.FullPluginBase, Path.GetFileNameWithoutExtension(name) + PluginManager.MANIFEST_EXTENSION, SearchOption.AllDirectories).Length > 0;
            args.EventData["MANIFEST_EXIST"] = exists;
        }

        /// <summary>
        /// The Edit menu's undo and redo follow CANUNDO and CANREDO.
        /// </summary>
        private void OnUndoableActionExecuted(OTAppEventArgs args)
        {
            bool canUndo = Convert.ToBoolean(args.EventData["CANUNDO"]);
            bool canRedo = Convert.ToBoolean(args.EventData["CANREDO"]);
            this.OnMainThread(delegate
            {
                this.undoItem.Enabled = canUndo;
                this.redoItem.Enabled = canRedo;
            });
        }

        /// <summary>
        /// The executor's report of objects grown past the limit (GENERALOBJECT) is shown.
        /// </summary>
        private void OnSnapshotReport(OTAppEventArgs args)
        {
            string report = Convert.ToString(args.EventData["GENERALOBJECT"]);
            this.OnMainThread(delegate
            {
                ShowMessageBox(this.mainForm, report, this.dictionary.GetDefaultItem("STARTER", "SNAPSHOT"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            });
        }

        /// <summary>
        /// The recent files changed: the plug-ins read their lists again when they show them.
        /// </summary>
        private void OnMRUChanged(OTAppEventArgs args)
        {
            this.logger.Info("Recent files changed");
        }

        /// <summary>
        /// The standard output of the plug-ins ("3000", from plug-in "3001") goes to the program's
        /// standard output and to the log.
        /// </summary>
        private void OnStdOutFlush(OTAppEventArgs args)
        {
            object text;
            object plugin;
            args.EventData.TryGetValue(OtStdOutputParams.OUTPUT_STRING_PARAM, out text);
            args.EventData.TryGetValue(OtStdOutputParams.PLUGIN_NAME_PARAM, out plugin);
            string line = string.IsNullOrEmpty(plugin as string) ? Convert.ToString(text) : plugin + ": " + text;
            Console.Out.WriteLine(line);
            this.logger.Info(line);
        }

        #endregion

        #region Closing

        /// <summary>
        /// Each plug-in is asked to close its context (ClosePluginContext: a modified document may
        /// refuse, and the window then stays open), except those whose context the support keeps
        /// open (IsAvoidClosingContext).
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            foreach (AvailablePlugin plugin in this.pluginManager.AvailablePlugins.Values)
            {
                if (this.support.IsAvoidClosingContext(plugin.Instance.Name))
                    continue;
                if (!plugin.Instance.ClosePluginContext(this.pluginManager))
                {
                    e.Cancel = true;
                    return;
                }
            }
        }

        /// <summary>
        /// The plug-ins, the executor and the workbench are disposed, the user's settings saved
        /// and the temporary files removed (OnErrorCleanTmpFiles when they cannot be).
        /// </summary>
        private void MainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            foreach (AvailablePlugin plugin in this.pluginManager.AvailablePlugins.Values)
                plugin.Instance.Dispose();
            this.pluginManager.AvailablePlugins.Clear();
            if (this.pluginManager.Executor != null)
                this.pluginManager.Executor.Dispose();
            this.UnsubscribeHostEvents();
            this.guiEngine.WorkBench.Dispose();

            UserConfigurationManager.Shutdown();

            try
            {
                if (Directory.Exists(this.tmpBasePath))
                    Directory.Delete(this.tmpBasePath, true);
            }
            catch (Exception ex)
            {
                this.logger.Error("Cannot remove " + this.tmpBasePath, ex);
                this.support.OnErrorCleanTmpFiles(this.tmpBasePath);
            }
        }

        #endregion
    }
}
