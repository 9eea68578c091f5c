/*
 * Finds every manifest file under a folder, turns each into a ManifestFile, and marks those that
 * cannot start because a dependency is missing, directly or through a chain of references.
 * LoadPlugins then builds the executor over the manifests and starts the start-up plug-ins,
 * calling EventSubscription on them only after all of them have started. Other plug-ins are
 * started on first request through GetPlugin. The manifest flags IsStarting, IsStarted and
 * LoadingHasError keep a plug-in that is loading or has failed from being started again.
 * Configuration files are parsed once and cached by path until CleanPluginXMLCache, and
 * CacheResolvedReferences serves already loaded assemblies to the run time by full name.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

using Executor;
using GUIEngine;
using ObjectStore.configuration;
using ObjectStore.factory;
using ObjectStore.log;
using ObjectStore.pluginbase;
using ObjectStore.xml;
using PluginTypes;

namespace Plugin
{
    /// <summary>
    /// Loads the plug-ins and business engines that the manifests describe (*.manifest in a folder
    /// and its subfolders; the host gives ManifestFile.FullPluginBase) and drives the plug-ins'
    /// life cycle: PluginManager, PluginManifest, JustStart and Name, ReadConfigurationData,
    /// Initialize and, once all plug-ins of the start are loaded, EventSubscription (the host
    /// disposes them on close). A manifest whose references are missing (or that references one
    /// that cannot start) is not loaded.
    /// A manifest's root holds one element per ManifestFile field (MANIFEST_FIELDS), with the value
    /// as text, References/Reference@Name,Type,Version and HelpBooks/HelpBook@language,file. The
    /// configuration sections (ApplicationData, IDEComponents, dictionary, Log ...) are the
    /// children of the root of NameFileConfig, which defaults to the manifest itself.
    /// </summary>
    public class PluginManager : IPluginManager, IApplicationContainer
    {
        public const string MANIFEST_EXTENSION = ".manifest";

        /// <summary>
        /// Each name is both the manifest element that is read and the ManifestFile property that
        /// reflection sets, so the two must match.
        /// </summary>
        private static readonly string[] MANIFEST_FIELDS = {
            "Name", "CompleteName", "LogicalType", "Version", "Author", "LoadOnStartUp", "NeverShow",
            "AlwaysShow", "HasIcon", "PreferredIconPosition", "HasOptionPage", "NodeOptionPage", "Folder",
            "NameFileAssembly", "NameFileConfig", "ManagedExtensions", "HasDocking", "ContextName", "ResourceName" };

        private IGUIEngine guiEngine;
        private IExecutor executor;
        private CollectionManifestFile manifests = new CollectionManifestFile();
        private AvailablePlugins availablePlugins = new AvailablePlugins();
        /// <summary>
        /// Keyed by absolute configuration path. A missing file is cached as null, so its absence
        /// is not checked again until the cache is cleared.
        /// </summary>
        private Dictionary<string, IXMLNode> xmlCache = new Dictionary<string, IXMLNode>();
        /// <summary>
        /// Keyed by assembly full name, the form in which AssemblyResolve asks for an assembly.
        /// </summary>
        private Dictionary<string, Assembly> resolvedReferences = new Dictionary<string, Assembly>();
        private LogWrapper logger = new LogWrapper();

        public PluginManager(IGUIEngine guiEngine)
        {
            this.guiEngine = guiEngine;
            this.logger.SetLogger("ObvaZo.LoggingNZ");
        }

        #region IPluginManager

        public IGUIEngine GUIEngine
        {
            get { return this.guiEngine; }
        }

        public string Language
        {
            // Read from the environment on every access, not stored.
            get { return OTEnvironment.Get(OTEnvironment.APP_LANGUAGE); }
        }

        public IExecutor Executor
        {
            get { return this.executor; }
        }

        public AvailablePlugins AvailablePlugins
        {
            get { return this.availablePlugins; }
        }

        public IApplicationContainer ApplicationContainer
        {
            // The manager itself is the container, so plug-ins without a log of their own use this
            // manager's log.
            get { return this; }
        }

        public LogWrapper Logger
        {
            get { return this.logger; }
        }

        /// <summary>
        /// A plug-in not loaded at the start (LoadOnStartUp false) is loaded by the first request.
        /// </summary>
        public IPluginInterface GetPlugin(string name)
        {
            AvailablePlugin oPlugin;
            // A started plug-in is returned at once. A null name skips this lookup and goes to the
            // manifest search.
            if (name != null && this.availablePlugins.TryGetValue(name, out oPlugin))
                return oPlugin.Instance;

            foreach (ManifestFile manifest in this.manifests)
            {
                // Only a plug-in manifest of this name that can start, is not already starting or
                // started, and has not failed before is started here. This keeps a repeated or
                // failed request from loading it again.
                if (manifest.LogicalType == ETypeReference.Plugin && manifest.Name == name && manifest.CanStart
                    && !manifest.IsStarted && !manifest.IsStarting && !manifest.LoadingHasError)
                {
                    // Unlike LoadPlugins, EventSubscription runs right after the single start, and
                    // the instance is returned only if both steps succeed.
                    oPlugin = this.StartPlugin(manifest, false);
                    if (oPlugin != null && this.SubscribeEvents(oPlugin))
                        return oPlugin.Instance;
                }
            }
            // Null when no manifest qualifies or when starting or subscribing failed.
            return null;
        }

        public IXMLNode GetPluginConfigurationSection(IPluginInterface plugin, string section)
        {
            IXMLNode configuration = this.GetPluginConfiguration(plugin);
            // Null when the plug-in's configuration file does not exist.
            return configuration == null ? null : configuration.getNode(section, true);
        }

        public IXMLNode[] GetMultiNodePluginConfigurationSection(IPluginInterface plugin, string section)
        {
            IXMLNode configuration = this.GetPluginConfiguration(plugin);
            // Null rather than an empty array when the configuration file does not exist.
            return configuration == null ? null : configuration.getNodes(section);
        }

        public void CleanPluginXMLCache()
        {
            // The next request parses the file again, and also checks again any file that was
            // cached as missing.
            this.xmlCache.Clear();
        }

        /// <summary>
        /// Keeps the assemblies of the plug-ins and business engines that can start, and answers
        /// the run time's requests for them by name (they are loaded from their folders, where the
        /// run time does not look).
        /// </summary>
        public void CacheResolvedReferences()
        {
            foreach (ManifestFile manifest in this.manifests)
            {
                // Only assemblies of manifests that can start, have not failed and whose file
                // exists are loaded.
                if (manifest.CanStart && !manifest.LoadingHasError && File.Exists(manifest.PathAbsoluteAssembly))
                {
                    Assembly assembly = Assembly.LoadFrom(manifest.PathAbsoluteAssembly);
                    // A second assembly with the same full name replaces the first.
                    this.resolvedReferences[assembly.FullName] = assembly;
                }
            }
            // Removing before adding keeps a single handler when this method runs more than once.
            AppDomain.CurrentDomain.AssemblyResolve -= this.ResolveReference;
            AppDomain.CurrentDomain.AssemblyResolve += this.ResolveReference;
        }

        private Assembly ResolveReference(object sender, ResolveEventArgs args)
        {
            Assembly assembly;
            // On a miss, TryGetValue leaves null, and returning null lets the run time go on with
            // its own resolution.
            this.resolvedReferences.TryGetValue(args.Name, out assembly);
            return assembly;
        }

        /// <summary>
        /// Closes the main form; the host asks the plug-ins before it closes.
        /// </summary>
        public void CloseApplication(IPluginInterface plugin)
        {
            // Nothing happens when the workbench's main form is not a Form.
            Form mainForm = this.guiEngine.WorkBench.IDEMainForm as Form;
            if (mainForm != null)
                mainForm.Close();
        }

        #endregion

        #region Life cycle

        /// <summary>
        /// Reads the manifests of the folder, creates the executor with the business engines they
        /// name and loads the plug-ins to load at the start.
        /// </summary>
        public void LoadPlugins(string manifestFolder)
        {
            this.ReadManifests(manifestFolder);

            bool documentBased;
            // A missing or unparsable setting leaves documentBased false.
            bool.TryParse(OTEnvironment.Get(OTEnvironment.APP_UNDOREDO_BEHAVIOUR), out documentBased);
            ExecutorEngine executorEngine = new ExecutorEngine(this.manifests, ETypeReference.BusinessEngine, documentBased);
            executorEngine.Initialize();
            // The executor is set before any plug-in starts, so plug-ins can use it in
            // ReadConfigurationData and Initialize.
            this.executor = executorEngine;

            List<AvailablePlugin> started = new List<AvailablePlugin>();
            foreach (ManifestFile manifest in this.manifests)
            {
                if (manifest.LogicalType == ETypeReference.Plugin && manifest.LoadOnStartUp && manifest.CanStart)
                {
                    // justStart true marks a start-up load. EventSubscription is deferred to the
                    // loop below.
                    AvailablePlugin oPlugin = this.StartPlugin(manifest, true);
                    if (oPlugin != null)
                        started.Add(oPlugin);
                }
            }

            // Every plug-in of the start is available before the first builds its user interface.
            foreach (AvailablePlugin oPlugin in started)
                this.SubscribeEvents(oPlugin);
        }

        private AvailablePlugin StartPlugin(ManifestFile manifest, bool justStart)
        {
            // Set first, so a GetPlugin for the same name during loading or construction does not
            // start the plug-in a second time.
            manifest.IsStarting = true;
            try
            {
                Assembly assembly = Assembly.LoadFrom(manifest.PathAbsoluteAssembly);
                // CreateInstance returns null for an unknown type name, so the next line throws. A
                // type that is not an AbstractPlugin fails the cast. Either way the catch records
                // a failed load.
                AbstractPlugin plugin = (AbstractPlugin)assembly.CreateInstance(manifest.CompleteName, false);
                plugin.PluginManager = this;
                plugin.PluginManifest = manifest;
                plugin.JustStart = justStart;
                plugin.Name = manifest.Name;

                AvailablePlugin oPlugin = new AvailablePlugin();
                oPlugin.Instance = plugin;
                oPlugin.InternalManifestFile = manifest;
                // Registered before its configuration and Initialize run, so GetPlugin for this
                // name during its own initialization returns this instance.
                this.availablePlugins[manifest.Name] = oPlugin;

                // Through the interface: a plug-in may implement Initialize (and Dispose) again.
                IPluginInterface pluginInterface = plugin;
                pluginInterface.ReadConfigurationData(manifest.PathAbsolute);
                pluginInterface.Initialize();
                manifest.IsStarted = true;
                return oPlugin;
            }
            catch (Exception ex)
            {
                // Undoes the registration, and LoadingHasError stops GetPlugin from trying again.
                this.availablePlugins.Remove(manifest.Name);
                manifest.IsStarting = false;
                manifest.LoadingHasError = true;
                this.logger.Error("Plug-in " + manifest.Name + " not loaded", ex);
                return null;
            }
        }

        private bool SubscribeEvents(AvailablePlugin oPlugin)
        {
            try
            {
                oPlugin.Instance.EventSubscription();
                return true;
            }
            catch (Exception ex)
            {
                // A failed subscription marks the manifest as failed, so GetPlugin will not start
                // that manifest again.
                oPlugin.InternalManifestFile.LoadingHasError = true;
                this.logger.Error("Plug-in " + oPlugin.Instance.Name + " failed in EventSubscription", ex);
                return false;
            }
        }

        #endregion

        #region Manifests and configuration

        private static IXMLNodeFactory XMLFactory
        {
            // The factory is created on each access from the configured implementation, or from
            // the default when none is configured.
            get { return ObjectCreator.createObjectFromProperty(GlobalConfiguration.IMPL_XMLFACTORY, GlobalConfiguration.DEFAULT_IMPL_XMLFACTORY) as IXMLNodeFactory; }
        }

        private void ReadManifests(string basePath)
        {
            // An empty base path means the current directory.
            string searchPath = basePath.Length == 0 ? "." : basePath;
            foreach (string file in Directory.GetFiles(searchPath, "*" + MANIFEST_EXTENSION, SearchOption.AllDirectories))
                this.manifests.Add(ReadManifest(file, searchPath));

            foreach (ManifestFile manifest in this.manifests)
                manifest.DetermineIfAnyDependenciesAreMissing(this.manifests);

            // What references a manifest that cannot start cannot start either.
            bool changed = true;
            // Repeats until a pass flags nothing. The loop ends only because the flag makes
            // CanStart false, so flagged manifests are skipped later. Example: A references B, B
            // references C, and C cannot start. In the order A, B, C, pass 1 flags B, pass 2 flags
            // A, and pass 3 changes nothing.
            while (changed)
            {
                changed = false;
                foreach (ManifestFile manifest in this.manifests)
                {
                    if (!manifest.CanStart)
                        continue;
                    foreach (ReferenceFile reference in manifest.References)
                    {
                        // A referenced manifest that does not exist is left to
                        // DetermineIfAnyDependenciesAreMissing; here only found manifests that
                        // cannot start matter.
                        ManifestFile referenced = this.FindManifest(reference.Name, reference.TypeReference);
                        if (referenced != null && !referenced.CanStart)
                        {
                            manifest.IsDependentOnTypeThatIsMissingDependency = true;
                            changed = true;
                            // One reference that cannot start is enough, so the rest are not
                            // checked.
                            break;
                        }
                    }
                }
            }
        }

        private ManifestFile FindManifest(string name, ETypeReference type)
        {
            foreach (ManifestFile manifest in this.manifests)
                if (manifest.Name == name && manifest.LogicalType == type)
                    return manifest;
            return null;
        }

        private static ManifestFile ReadManifest(string file, string basePath)
        {
            IXMLNode root = XMLFactory.parseFromFile(file, true);
            ManifestFile manifest = new ManifestFile();
            // The plug-in's folder is the manifest's, and its configuration the manifest itself,
            // unless the manifest says otherwise.
            string folder = Path.GetDirectoryName(Path.GetFullPath(file));
            string fullBase = Path.GetFullPath(basePath).TrimEnd(Path.DirectorySeparatorChar);
            // Folder is relative to the base. Example: base C:\P with the manifest in C:\P\Foo\Bar
            // gives Foo\Bar, and the +1 skips the separator. A manifest directly in the base gives
            // an empty string. TrimEnd makes a base given with a trailing separator behave the
            // same.
            manifest.Folder = folder.Length > fullBase.Length ? folder.Substring(fullBase.Length + 1) : string.Empty;
            // Set before the fields are read, so a NameFileConfig element in the manifest replaces
            // this default.
            manifest.NameFileConfig = Path.GetFileName(file);

            foreach (string field in MANIFEST_FIELDS)
            {
                // A missing element leaves the property at its default.
                IXMLNode node = root.getNode(field, true);
                if (node == null)
                    continue;
                PropertyInfo property = typeof(ManifestFile).GetProperty(field);
                object value;
                // The text is trimmed and then parsed: Version through the Version constructor,
                // enums by name ignoring case, and other types through ChangeType with the
                // invariant culture, for example true for a bool.
                if (property.PropertyType == typeof(Version))
                    value = new Version(node.TextValue.Trim());
                else if (property.PropertyType.IsEnum)
                    value = Enum.Parse(property.PropertyType, node.TextValue.Trim(), true);
                else
                    value = Convert.ChangeType(node.TextValue.Trim(), property.PropertyType, CultureInfo.InvariantCulture);
                property.SetValue(manifest, value, null);
            }

            IXMLNode references = root.getNode("References", true);
            if (references != null)
            {
                for (int i = 0; i < references.size(); i++)
                {
                    IXMLNode node = references.getNode(i);
                    ReferenceFile reference = new ReferenceFile();
                    reference.Name = node.getAttribute("Name", string.Empty);
                    // Every child of References is read whatever its element name. Type defaults
                    // to Plugin and is parsed ignoring case, and Version defaults to 0.0.0.0.
                    reference.TypeReference = (ETypeReference)Enum.Parse(typeof(ETypeReference), node.getAttribute("Type", "Plugin"), true);
                    reference.Version = new Version(node.getAttribute("Version", "0.0.0.0"));
                    manifest.References.Add(reference);
                }
            }

            IXMLNode helpBooks = root.getNode("HelpBooks", true);
            if (helpBooks != null)
            {
                // Keyed by language, so a repeated language keeps its last file.
                for (int i = 0; i < helpBooks.size(); i++)
                    manifest.HelpBooks[helpBooks.getNode(i).getAttribute("language", string.Empty)] = helpBooks.getNode(i).getAttribute("file", string.Empty);
            }
            return manifest;
        }

        private IXMLNode GetPluginConfiguration(IPluginInterface plugin)
        {
            // The cache is keyed by file, so plug-ins that share a configuration file share one
            // parsed tree.
            string file = plugin.PluginManifest.PathAbsoluteXMLConfig;
            IXMLNode configuration;
            if (!this.xmlCache.TryGetValue(file, out configuration))
            {
                configuration = File.Exists(file) ? XMLFactory.parseFromFile(file, false) : null;
                this.xmlCache[file] = configuration;
            }
            return configuration;
        }

        #endregion
    }
}
