/*
 * Describes one plugin's manifest entry and works out where plugin files live on disk. A static
 * layer reads the UseFlatFS application setting once, when the type is first used. From that
 * setting it picks either no subfolder (flat layout) or fixed relative folders such as Plugins\,
 * Framework\ and the migration-wizard folders, and it seeds the shared PluginBase. An instance's
 * absolute paths are built from the shared ApplicationStartup, PluginBase and the instance's own
 * Folder, so ApplicationStartup should be set before those paths are read. Each instance also
 * carries plugin metadata, its References and its load-state flags, and the dependency checks
 * against a CollectionManifestFile set the failure flags that CanStart combines.
 */
using System;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using System.Configuration;
using System.Collections.Specialized;
using Microsoft.Win32;
using log4net;
using log4net.Config;

namespace ObjectStore.pluginbase
{
    public class ManifestFile
    {
        #region Public Constants
        public const string APPLICATION_CFG_PATH = "Application";
        public const string HARDWARE_FOLDER = "Hardware";
        public const string COMPILER_PATH = "Compiler";
        /// <summary>
        /// Key looked up in ConfigurationManager.AppSettings by InitializeFileSystemUsage.
        /// </summary>
        private const string USE_FLAT_FS = "UseFlatFS";
        private const string OT_EXE_FILE = "1Tool.exe";
        #endregion

        #region PLUGINS_PATH property
        /// <summary>
        /// Stays true unless UseFlatFS holds a parsable boolean, so an absent, empty or unparsable
        /// setting keeps the flat layout.
        /// </summary>
        private static bool useFlatFS = true;
        /// <summary>
        /// Set to true by InitializeFileSystemUsage; the path getters test it so the setting is
        /// loaded on demand if it has not been read yet.
        /// </summary>
        private static bool fs_usage_initialized = false;
        public static bool UsingFlatFS
        {
            get
            {
                if (!fs_usage_initialized)
                    InitializeFileSystemUsage();                
                return useFlatFS;
            }
        }
        private const string _PLUGINS_PATH = @"Plugins\";
        public static string PLUGINS_PATH
        {
            get
            {
                if (!fs_usage_initialized)
                    InitializeFileSystemUsage();
                // In the flat layout plugins sit directly under the base directory, so the prefix
                // is empty; otherwise the relative folder Plugins\ is returned with its trailing
                // separator, ready to be combined with a folder name.
                return (UsingFlatFS ? string.Empty : _PLUGINS_PATH);
            }
        }
        private const string REG_USER_ROOT = "HKEY_CURRENT_USER";
        /// <summary>
        /// Full registry path, hive included, read by GetInstallDirForMigrationWizard together with
        /// the InstallPath value name.
        /// </summary>
        private const string REG_KEY_NAME = @"HKEY_CURRENT_USER\Software\Pribero\ObvaZo\General";
        private const string REG_VAL_NAME = "InstallPath";
        /// <summary>
        /// Returns the registry InstallPath when it names an existing directory, and otherwise the
        /// current AppDomain's base directory.
        /// </summary>
        private static string GetInstallDirForMigrationWizard()
        {
            // Registry.GetValue returns the given null default when the value is absent and null
            // when the key does not exist, and Directory.Exists returns false for null, so both
            // cases fall through to the base directory.
            string defaultPath = (string)Microsoft.Win32.Registry.GetValue(REG_KEY_NAME, REG_VAL_NAME, null);
             
            if (Directory.Exists(defaultPath))
                return defaultPath;

            return AppDomain.CurrentDomain.BaseDirectory; 
        }

        /// <summary>
        /// Reads the same useFlatFS flag as UsingFlatFS; the migration wizard does not get a
        /// separate setting.
        /// </summary>
        public static bool UsingFlatFSForMigrationWizard
        {
            get
            {
                if (!fs_usage_initialized)
                    InitializeFileSystemUsage();
                return useFlatFS;
            }
        }
        public static string PLUGINS_PATH_FOR_MIGRATIONWIZARD
        {
            get
            {
                // Path.Combine with an empty second part returns the first part unchanged, so the
                // flat case yields the install directory itself; e.g. an install directory of
                // C:\App gives C:\App in the flat layout and C:\App\Plugins\ otherwise. The
                // registry is read again on every access.
                return (UsingFlatFSForMigrationWizard ? System.IO.Path.Combine(GetInstallDirForMigrationWizard(),string.Empty) :
                        System.IO.Path.Combine(GetInstallDirForMigrationWizard(),_PLUGINS_PATH)
                        );
            }
        }
        #endregion

        #region FRAMEWORK_PATH property
        private const string _FRAMEWORK_PATH = @"Framework\";
        public static string FRAMEWORK_PATH
        {
            get
            {
                if (!fs_usage_initialized)
                    InitializeFileSystemUsage();
                // Same rule as PLUGINS_PATH: empty in the flat layout, else the relative
                // Framework\ folder.
                return (UsingFlatFS ? string.Empty : _FRAMEWORK_PATH);
            }
        }
        #endregion

        #region MIGRATION_PATH property
        private const string _MIGRATION_PATH = @"migrationwizard\";
        public static string MIGRATION_PATH
        {
            get
            {
                if (!fs_usage_initialized)
                    InitializeFileSystemUsage();                
                // Same rule as PLUGINS_PATH: empty in the flat layout, else the relative
                // migrationwizard\ folder.
                return (UsingFlatFS ? string.Empty : _MIGRATION_PATH);
            }
        }
        #endregion

        #region MIGRATION_PLUS_PATH property
        private const string _MIGRATION_PLUS_PATH = @"migrationwizard_plus\";
        public static string MIGRATION_PLUS_PATH
        {
            get
            {
                if (!fs_usage_initialized)
                    InitializeFileSystemUsage();
                // Same rule as PLUGINS_PATH: empty in the flat layout, else the relative
                // migrationwizard_plus\ folder.
                return (UsingFlatFS ? string.Empty : _MIGRATION_PLUS_PATH);
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// The static constructor runs before any static member is used, so the setting is loaded
        /// and PluginBase is seeded before the first path is computed.
        /// </summary>
        static ManifestFile()
        {
            InitializeFileSystemUsage();
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Loads UseFlatFS from the application configuration. Any exception, whether from reading
        /// the configuration or from parsing, is caught and ignored, which leaves useFlatFS at its
        /// default of true.
        /// </summary>
        private static void InitializeFileSystemUsage()
        {
            NameValueCollection appSettings = null;
            try
            {
                appSettings = ConfigurationManager.AppSettings;

                string val = appSettings[USE_FLAT_FS];
                if (!String.IsNullOrEmpty(val))
                {
                    // Convert.ToBoolean accepts "true" or "false" in any letter case and throws
                    // FormatException for other text; the catch below absorbs that exception.
                    useFlatFS = Convert.ToBoolean(val);
                }
            }
            catch (Exception)
            {
            }

            // The flag must be set before PLUGINS_PATH is read on the next line, because that
            // getter calls this method while the flag is false and would otherwise recurse without
            // end.
            fs_usage_initialized = true;
            // Seeds PluginBase from the chosen layout. A later call to the PluginBase setter
            // overrides this value for every instance, since the field is static.
            pluginBase = ManifestFile.PLUGINS_PATH;
        }
        #endregion

        #region Attributes, Constructor

        /// <summary>
        /// Created here and exposed only through a getter, so callers fill this same dictionary in
        /// place.
        /// </summary>
        private Dictionary<string, string> helpBooks = new Dictionary<string, string>();
        private string name;
        private string completeName;
        private ETypeReference logicalType;
        private string nameFileAssembly;
        private string nameFileConfig;
        private System.Version version;
        private string author;
        private bool loadOnStartUp;
        private bool neverShow;
        private bool alwaysShow;
        private bool hasIcon;
        private int preferredIconPosition;
        private bool hasOptionPage;
        private string nodeOptionPage;
        private bool isStarting;
        private bool loadingHasError;
        private bool hasBeenMadeInitialization;
        private bool loadReference;
        private string folder;
        private string managedExtensions;
        private bool hasDocking;
        private string contextName;
        private string resourceName;
        private System.Collections.ArrayList references;
        private StartPageContribution contribution;
        private bool isCircularlyDependent;
        private bool isMissingDependency;
        private bool isDependentOnTypeThatIsCircularlyDependent;
        private bool isDependentOnTypeThatIsMissingDependency;
        /// <summary>
        /// Gives every string property except NameFileConfig an empty value, so NameFileConfig
        /// stays null until it is assigned. PathAbsoluteXMLConfig passes it to Path.Combine, which
        /// throws ArgumentNullException for null, so NameFileConfig must be set before that path is
        /// read.
        /// </summary>
        public ManifestFile()
        {
            this.Name = String.Empty;
            this.CompleteName = String.Empty;

            this.LogicalType = ETypeReference.Plugin;
            this.NameFileAssembly = String.Empty;
            this.Author = String.Empty;

            this.NodeOptionPage = String.Empty;
            this.Folder = String.Empty;
            this.ManagedExtensions = String.Empty;
            this.ContextName = String.Empty;
            this.ResourceName = String.Empty;

            this.Version = new System.Version("0.0.0.0");

            this.References = new System.Collections.ArrayList();

            this.HasIcon = true;
            this.PreferredIconPosition = -1;
            this.Contribution = new StartPageContribution();
        }

		/// <summary>
		/// Backing field for IsStarted; it is written only through that property's setter.
		/// </summary>
		private bool mIsStarted = false;

		#endregion

        #region PathApplicationStartup

        /// <summary>
        /// Shared by all instances. While it is empty, Path.Combine returns just the later parts,
        /// so every derived path is relative to the working directory.
        /// </summary>
        private static string appStartup = String.Empty;

        public static string ApplicationStartup
        {
            get
            {
                return appStartup;
            }
            set
            {
                appStartup = value;
            }
        }

        #endregion

        #region PluginBase

        private static string pluginBase = String.Empty;

        public static string PluginBase
        {
            get
            {
                return pluginBase;
            }
            set
            {
                pluginBase = value;
            }
        }

        public static string FullPluginBase
        {
            get
            {
                // e.g. an appStartup of C:\App and a non-flat pluginBase of Plugins\ give
                // C:\App\Plugins\; in the flat layout the result is just C:\App.
                return Path.Combine(appStartup, pluginBase);
            }
        }
        #endregion

        #region Name

        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }
        #endregion

        #region CompleteName

        public string CompleteName
        {
            get { return this.completeName; }
            set { this.completeName = value; }
        }

        #endregion

        #region LogicalType

        public ETypeReference LogicalType
        {
            get { return this.logicalType; }
            set { this.logicalType = value; }
        }
        #endregion

        #region NameFileAssembly



        public string NameFileAssembly
        {
            get { return this.nameFileAssembly; }
            set { this.nameFileAssembly = value; }
        }
        #endregion

        #region NameFileConfig

        public string NameFileConfig
        {
            get { return this.nameFileConfig; }
            set { this.nameFileConfig = value; }
        }
        #endregion

        #region PathAbsoluteAssembly

        public string PathAbsoluteAssembly
        {
            get
            {
                // NameFileAssembly defaults to empty, and in that case Path.Combine returns
                // PathAbsolute unchanged.
                return Path.Combine(this.PathAbsolute, this.NameFileAssembly);
            }
        }
        #endregion

        #region PathAbsolute
        public string PathAbsolute
        {
            get
            {
                string pathAbsolute = Path.Combine(appStartup, ManifestFile.pluginBase);

                // If Folder is a rooted path, Path.Combine drops the base parts and returns Folder
                // alone.
                pathAbsolute = Path.Combine(pathAbsolute, this.Folder);

                // A backslash is added unless Folder is non-empty and the combined path already
                // ends in one. For example, C:\App\Plugins\ with Folder Foo gives
                // C:\App\Plugins\Foo\, while Folder Foo\ is left as C:\App\Plugins\Foo\.
                pathAbsolute += (this.Folder != "" && pathAbsolute.EndsWith(@"\")) ? "" : @"\";

                return pathAbsolute;
            }
        }
        #endregion

        #region CanStart

        /// <summary>
        /// 'True' if the Assembly file must be loaded.
        /// It has to be loaded if:
        /// it isn't CircularlyDependent, it isn't IsDependentOnTypeThatIsCircularlyDependent,
        /// it isn't IsDependentOnTypeThatIsMissingDependency and no missing dependencies were detected ('IsMissingDependency' is 'FALSE').
        /// </summary>
        public bool CanStart
        {
            get
            {
                // All four failure flags must be false. IsMissingDependency can only be raised by
                // DetermineIfAnyDependenciesAreMissing in this class; the other three flags have
                // public setters.
                return (!IsMissingDependency && !IsCircularlyDependent && !IsDependentOnTypeThatIsCircularlyDependent && !IsDependentOnTypeThatIsMissingDependency);
            }
        }
        #endregion

        #region Version

        public System.Version Version
        {
            get { return version; }
            set { version = value; }
        }
        #endregion

        #region Author

        public string Author
        {
            get { return author; }
            set { author = value; }
        }
        #endregion

        #region LoadOnStartUp
        public bool LoadOnStartUp
        {
            get
            {
                return loadOnStartUp;
            }
            set
            {
                loadOnStartUp = value;

            }
        }
        #endregion

        #region NeverShow


        /// <summary>
        /// true se un plugin non deve essere mostrato dalla Strip Menu
        /// false se un plugin deve essere mostrato solo se associato ad una chiave di registro
        /// </summary>
        public bool NeverShow
        {
            get { return neverShow; }
            set { neverShow = value; }
        }
        #endregion

        #region AlwaysShow

        /// <summary>
        /// true se un plugin deve essere mostrato sempre in Strip Menu
        /// false se un plugin deve essere mostrato solo se associato all'utente loggato
        /// </summary>
        public bool AlwaysShow
        {
            get { return alwaysShow; }
            set { alwaysShow = value; }
        }
        #endregion

        #region HasIcon

        public bool HasIcon
        {
            get { return hasIcon; }
            set { hasIcon = value; }
        }
        #endregion

        #region PreferredIconPosition

        public int PreferredIconPosition
        {
            get { return preferredIconPosition; }
            set { preferredIconPosition = value; }
        }
        #endregion

        #region HasOptionPage

        public bool HasOptionPage
        {
            get { return hasOptionPage; }
            set { hasOptionPage = value; }
        }
        #endregion

        #region NodeOptionPage

        public string NodeOptionPage
        {
            get { return nodeOptionPage; }
            set { nodeOptionPage = value; }
        }
        #endregion

        #region PathAbsoluteXMLConfig

        public string PathAbsoluteXMLConfig
        {
            get
            {
                return Path.Combine(this.PathAbsolute, this.NameFileConfig);
            }
        }
        #endregion

        #region HelpBooks

        /// <summary>
        /// Always returns the same dictionary instance, created when the object is constructed.
        /// </summary>
        public Dictionary<string, string> HelpBooks
        {
            get
            {
                return this.helpBooks;
            }
        }
        #endregion
        public override string ToString()
        {
            return this.Name;
        }

        #region IsStarted

        public bool IsStarted
        {
            get
            {
                return mIsStarted;
            }
            set
            {
                // Setting true marks a finished, successful load, so it clears IsStarting and
                // LoadingHasError; setting false leaves both flags as they were.
                if (value)
                {
                    this.IsStarting = false;
                    this.LoadingHasError = false;
                }
                this.mIsStarted = value;
            }
        }
        #endregion

        #region IsStarting

        /// <summary>
        /// Viene settato a true durante il caricamento degli assemblyDll
        /// Viene settato ad false se è stato caricato correttamente un assemblyDll
        /// Viene settato ad false se ha dato errore il load dell'assemblyDll
        /// </summary>
        public bool IsStarting
        {
            get { return isStarting; }
            set { isStarting = value; }
        }
        #endregion

        #region LoadingHasError

        public bool LoadingHasError
        {
            get { return loadingHasError; }
            set { loadingHasError = value; }
        }
        #endregion

        #region HasBeenMadeInitialization

        public bool HasBeenMadeInitialization
        {
            get { return hasBeenMadeInitialization; }
            set { hasBeenMadeInitialization = value; }
        }
        #endregion

        #region LoadReference

        public bool LoadReference
        {
            get { return loadReference; }
            set { loadReference = value; }
        }
        #endregion

        #region Folder

        public string Folder
        {
            get { return folder; }
            set { folder = value; }
        }
        #endregion

        #region ManagedExtensions

        public string ManagedExtensions
        {
            get { return managedExtensions; }
            set { managedExtensions = value; }
        }
        #endregion

        #region HasDocking

        public bool HasDocking
        {
            get { return hasDocking; }
            set { hasDocking = value; }
        }
        #endregion

        #region ContextName

        public string ContextName
        {
            get { return contextName; }
            set { contextName = value; }
        }
        #endregion

        #region ResourceName

        public string ResourceName
        {
            get { return resourceName; }
            set { resourceName = value; }
        }
        #endregion

        #region References

        /// <summary>
        /// The setter accepts null. The private dependency check treats a null list as having no
        /// dependencies, but DependsOn enumerates the argument's list directly and needs it to be
        /// non-null.
        /// </summary>
        public System.Collections.ArrayList References
        {
            get { return references; }
            set { references = value; }
        }
        #endregion

        #region Contribution
        public StartPageContribution Contribution
        {
            get { return this.contribution; }
            // Only the constructor assigns this property, so each instance keeps its own
            // StartPageContribution object.
            private set { contribution = value; }
        }
        #endregion

        #region IsCircularlyDependent
        /// <summary>
        ///  True if the plugin owning this ManifestFile object is circularly dependent.
        /// </summary>
        public bool IsCircularlyDependent
        {
            get { return isCircularlyDependent; }
            set { isCircularlyDependent = value; }
        }

        #endregion
        #region IsMissingDependency
        /// <summary>
        ///     True if the plugin owning this ManifestFile object has at least one reference to an object type which is missing
        /// OR
        ///     the current version of a dependent object type is older than the required one.
        /// </summary>
        public bool IsMissingDependency
        {
            get
            {
                return isMissingDependency;
            }
            // Within this class only the public DetermineIfAnyDependenciesAreMissing writes this
            // property, and it only ever writes true.
            private set
            {
                isMissingDependency = value;
            }
        }
        #endregion

        #region IsDependentOnTypeThatIsCircularlyDependent

        /// <summary>
        ///  True if the plugin owning this ManifestFile object is dependent on another plugin which is circularly dependent..
        /// </summary>
        public bool IsDependentOnTypeThatIsCircularlyDependent
        {
            get { return isDependentOnTypeThatIsCircularlyDependent; }
            set { isDependentOnTypeThatIsCircularlyDependent = value; }
        }

        #endregion

        #region IsDependentOnTypeThatIsMissingDependency

        /// <summary>
        ///     True if the plugin owning this ManifestFile object is dependent on another plugin which has a missing dependency.
        /// </summary>
        public bool IsDependentOnTypeThatIsMissingDependency
        {
            get { return isDependentOnTypeThatIsMissingDependency; }
            set { isDependentOnTypeThatIsMissingDependency = value; }
        }
        #endregion

        /// <summary>
        /// Reads the references of the argument, not of this instance. a.DependsOn(b) is true when
        /// b references a by name, with the reference type equal to a's LogicalType.
        /// </summary>
        public bool DependsOn(ManifestFile myManifestFile)
        {
            // Each element is cast to ReferenceFile by the foreach, so References must hold only
            // ReferenceFile objects or the loop throws InvalidCastException.
            foreach (ReferenceFile reference in myManifestFile.References)
            {
                if (reference.Name == this.Name && this.LogicalType == reference.TypeReference)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Returns true as soon as one reference has no satisfying manifest in the collection; a
        /// null or empty reference list returns false.
        /// </summary>
        private bool DetermineIfAnyDependenciesAreMissing(ArrayList arraylistReferences, CollectionManifestFile coInformationFile)
        {

            if (arraylistReferences == null || arraylistReferences.Count == 0)
            {
                return false;
            }
            foreach (ReferenceFile reference in arraylistReferences)
            {
                bool b_UpToDate = false;
                foreach (ManifestFile myManifestFile in coInformationFile)
                {
                    if (myManifestFile.Name == reference.Name &&
                        myManifestFile.LogicalType == reference.TypeReference && reference.Version <= myManifestFile.Version)
                    {
                        b_UpToDate = true;
                        break;

                    }
                }
                // The whole collection was searched without a match, so the referenced type is
                // either absent or older than required.
                if (!b_UpToDate)
                {
                    return true;

                }

            }
            return false;

        }
        /// <summary>
        /// Only ever sets the flag to true and never clears it, so a later call with a complete
        /// collection leaves an earlier true in place. It checks direct references only; the flags
        /// for dependencies of dependencies are not touched here.
        /// </summary>
        public void DetermineIfAnyDependenciesAreMissing(CollectionManifestFile coInformationFile)
        {
            if (DetermineIfAnyDependenciesAreMissing(this.References, coInformationFile))
            {
                this.IsMissingDependency = true;
            }
        }
    }
}
