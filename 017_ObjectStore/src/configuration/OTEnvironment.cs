/*
 * Holds process-wide settings in two static string dictionaries that ignore key case: a general
 * store and a library store, which is reached only through overloads taking KeyType.Lib. Get falls
 * back to a default for absent keys, Set adds or overwrites, and Complete rewrites values in place
 * by replacing %key% placeholders with other entries of the same store, so it only has an effect
 * after the referenced keys are set. Alongside these it maps library names to manifest lists,
 * keeps the first main form assigned, and exposes a few public static flags.
 */
using System;
using System.Collections.Generic;
using System.Security.Principal;
using ObjectStore.xml;
using System.Drawing;

namespace ObjectStore.configuration
{
  /// <summary>
  /// OT environment.
  /// </summary>
  public class OTEnvironment
  {
    /// <summary>
    /// Key names for Get and Set; since the stores ignore case, "OTVersion" and "otversion" address
    /// the same entry.
    /// </summary>
    public const string APP_STARTUPPATH = "startuppath";
    public const string APP_SCHEMAMANIFEST = "xsdnamemanifest";
    public const string APP_INITCTX = "initialcontext";
    public const string APP_TITLE = "title";
    public const string APP_VERSION = "OTVersion";
    public const string APP_LANGUAGE = "language";
    public const string APP_LANGUAGEDEBUG = "languagedebug";
    public const string IDE_RUNNING = "iderunning";
    public const string IDE_LOGEVENTS = "logevents";
    public const string APP_VERSIONLABEL = "versionlabel";
    public const string APP_VERSIONLABELEX = "versionlabelex";
    public const string APP_SPLASHIMAGE = "splashimage";
    public const string APP_ICON = "applicationIcon";
    public const string APP_UNDOREDO_BEHAVIOUR = "UndoRedo_DocumentBased";
    public const string APP_UNDOREDO_ENABLED = "UndoRedoEnabled";
    public const string APP_VERBOSEMODE = "VerboseMode";
    public const string APP_VERBOSEMODE_KFE = "VerboseModeKFE";
    public const string APP_SEE_CARELMODE = "priberoMode";
    public const string ADDING_NEW_SYSYSTEM_ATOM = "addingnewsystematom";
    public const string RESET_PHYSICAL_ADDRESS = "resetphysicaladdress";
    public const string AUTOMATIC_TEST_ENABLED = "AutomaticTest_Enabled";
    public const string APP_FU_COMPANYNAME = "fu_CompanyName";
    public const string APP_FU_APPLICATIONNAME = "fu_ApplicationName";
    public const string APP_FU_SA_KEY = "SmartAssemblyReportUsage";
    public const string APP_FU_NSIS_KEY = "NSISReportUsage";
    public const string APP_AUTOSAVE_ENABLED = "AutosaveEnabled";
    public const string APP_STD_BACKUP_PATH = "standardBackupPath";
    public const string APP_PRIBERO_BACKUP_PATH = "priberoBackupPath";
    public const string APP_ENABLE_MODULE_PROTECTION = "EnableModuleProtection";
    public const string APP_DISABLE_PLUGIN_TOOLBAR_ON_START = "DisablePluginToolBarOnStart";
    public const string APP_SEE_TEAMWORKING = "Teamworking";
    public const string APP_SEE_WARNINGTOCSV = "WarningToCSV";
    public const string APP_SEE_NETWORKSAVE = "networkSave";

    public const string APP_MBM_MAX_DEVS = "MBM_max_devs";
    public const string APP_MBM_MAX_VARS = "MBM_max_vars";

    public const string APP_AUTOMATICTEST_ENABLE_HW_SIMULATOR = "AutomaticTest_EnableHWSimulator";

    //application name
    public static string APP_NAME = string.Empty;

    private static string _fu_enabled = "false";
    /// <summary>
    /// Kept as a string rather than a bool, starting as "false".
    /// </summary>
    public static string APP_FU_ENABLED
    {
      get { return _fu_enabled; }
      set { _fu_enabled = value; }
    }

    private static Dictionary<string, string> env = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
    private static Dictionary<string, string> libenv = new Dictionary<string,string>(StringComparer.InvariantCultureIgnoreCase);  

    // Public variables for test on startup
    public static bool OBVAZO_TE_AVAIABLE = false;
    public static string OBVAZO_TE_INSTALLATION_PATH = "";
    public static string OBVAZO_TE_TEMPLATE_FOLDER = "1toolTEtemplates";

    /// <summary>
    /// Each library name maps to every manifest passed to AddRelationShip for it, in call order;
    /// names match ignoring case.
    /// </summary>
    private static Dictionary<string, List<pluginbase.ManifestFile>> LibVsPluginRelationship = new Dictionary<string, List<pluginbase.ManifestFile>>(StringComparer.InvariantCultureIgnoreCase);

    public static Color SIM_BACKGROUND_COLOR = Color.FromArgb( 255, 252, 207);

    public enum KeyType
    {
      Lib = 0
    }

    #region Library Versioning

    // Holds if library versions where updated
    private static bool libraryVersionUpdated = false;
    /// <summary>
    /// The setter takes the class-wide monitor lock; the getter reads the field without it.
    /// </summary>
    public static bool LibraryVersionUpdated
    {
      get { return libraryVersionUpdated; }
      set
      {
        lock (monitor)
        {
          libraryVersionUpdated = value;
        }
      }
    }

    #endregion

    public static string Get(string key)
    {
      return Get(key, string.Empty);
    }

    public static string Get(string key, KeyType kt)
    {
      return Get(key, string.Empty, kt);
    }

    /// <summary>
    /// A stored null or empty value is returned as is; only a missing key yields defaultValue, e.g.
    /// Get("title", "x") with no title entry gives "x".
    /// </summary>
    public static string Get(string key, string defaultValue)
    {
      string value = string.Empty;
      if (!env.TryGetValue(key, out value))
        return defaultValue;
      return value;
    }

    /// <summary>
    /// Any KeyType other than Lib returns defaultValue without looking in either store.
    /// </summary>
    public static string Get(string key, string defaultValue, KeyType kt)
    {
      string value = string.Empty;
      if (kt != KeyType.Lib || !libenv.TryGetValue(key, out value))
        return defaultValue;
      return value;
    }

    public static void Set(string key, string value)
    {
      env[key] = value;
    }

    public static void Set(string key, string value, KeyType kt)
    {
      // Other KeyType values leave both stores unchanged.
      if (kt == KeyType.Lib)
        libenv[key] = value;
    }

    public static void AddRelationShip(string libName, pluginbase.ManifestFile manifest)
    {
      List<pluginbase.ManifestFile> l = null;
      // The first manifest for a name creates its list; adding the same manifest again stores it
      // twice.
      if (LibVsPluginRelationship.TryGetValue(libName, out l))
        l.Add(manifest);
      else
      {
        l = new List<pluginbase.ManifestFile>();
        l.Add(manifest);
        LibVsPluginRelationship.Add(libName, l);
      }
    }

    public static List<pluginbase.ManifestFile> GetRelationship(string libName)
    {
      List<pluginbase.ManifestFile> val = null;
      // Returns null, not an empty list, for a library with no manifests.
      LibVsPluginRelationship.TryGetValue(libName, out val);
      return val;
    }

    public static bool ContainsKey(string key)
    {
      return env.ContainsKey(key);
    }

    public static bool ContainsKey(string key, KeyType kt)
    {
      // Unlike Get and Set, any other KeyType falls back to the general store.
      if (kt == KeyType.Lib)  
        return libenv.ContainsKey(key);
      return env.ContainsKey(key);
    }

    public static ICollection<string> Keys
    {
      // These collections are live views of the dictionaries, so later Set calls show through
      // them.
      get { return env.Keys; }
    }

    public static ICollection<string> LibFiles
    {
      get { return libenv.Values; }
    }

    public static ICollection<string> LibKeys
    {
      get { return libenv.Keys; }
    }

    public static void Complete()
    {
      // Walks a copy of the key list, since the loop writes values back into env.
      List<string> keys = new List<string>(env.Keys);
      foreach (string key in keys)
      {
        string value = env[key];

        foreach (string _key in keys)
        {
          if (key.Equals(_key))
            continue;

          // Placeholder text is matched case-sensitively, so it must use the key's stored casing
          // even though lookups ignore case; a key's own placeholder is skipped above and stays in
          // its value.
          string _w = string.Format("%{0}%", _key);
          if (!string.IsNullOrEmpty(value) && value.Contains(_w))
          {
            // Substitution is one pass in key order: with a="%b%", b="%c%", c="z", a becomes "z"
            // if b precedes c, but stays "%c%" if c comes first, because a placeholder introduced
            // by a replacement is only seen by keys checked later.
            value = value.Replace(_w, OTEnvironment.Get(_key));
            env[key] = value;
          }
        }
      }
    }

    /// <summary>
    /// Same expansion over the library store, reading replacements with the Lib overload; any other
    /// KeyType does nothing.
    /// </summary>
    public static void Complete( KeyType kt )
    {
      if (kt == KeyType.Lib)
      {
        List<string> keys = new List<string>(libenv.Keys);
        foreach (string key in keys)
        {
          string value = libenv[key];

          foreach (string _key in keys)
          {
            if (key.Equals(_key))
              continue;

            string _w = string.Format("%{0}%", _key);
            if (!string.IsNullOrEmpty(value) && value.Contains(_w))
            {
              value = value.Replace(_w, OTEnvironment.Get(_key, kt));
              libenv[key] = value;
            }
          }
        }
      }
    }

    // Holds main OT form
    private static object mainForm = null;
    /// <summary>
    /// Lock object used only by the LibraryVersionUpdated setter.
    /// </summary>
    private static object monitor = new object();
    public static object MainForm
    {
      set
      {
        // Only the first non-null assignment sticks; later sets are ignored, and the form cannot
        // be cleared.
        if (mainForm == null)
          mainForm = value;
      }

      get
      {
        return mainForm;
      }
    }
  }
}
