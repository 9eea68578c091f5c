namespace ObjectStore.Core
{
    /// <summary>
    /// A class to manage user configuration settings.
    /// </summary>
    public class UserConfigurationManager
    {
        #region constants

        public const string UserSettingsFileName = "UserSettings.xml";
        

        #endregion constants

        #region methods

        private static string configFile; 

        /// <summary>
        /// Initializes the user configuration.
        /// </summary>
        public static void Initialize()
        {
            // The path is kept so that SaveSettings later writes back to the same file.
            configFile = DirectoryManager.GetFullPath(DirectoryContext.UserDirectory, UserSettingsFileName);

            settingsManager.LoadFrom(configFile);         
        }

        /// <summary>
        /// Shuts down the user configuration.
        /// </summary>
        public static void Shutdown()
        {
            SaveSettings();
        }

        /// <summary>
        /// Saves the user configuration to disk.
        /// </summary>
        public static void SaveSettings()
        {
            // Before Initialize, configFile is null, so nothing is saved.
            if (string.IsNullOrEmpty(configFile))
                return;

            settingsManager.SaveTo(configFile);
        }
        #endregion methods

        #region properties

        /// <summary>
        /// Created when the class loads, so Settings can be used before Initialize, but it holds no
        /// file data until then.
        /// </summary>
        private static SettingsManager settingsManager = new SettingsManager();

        /// <summary>
        /// Gets the <see cref="SettingsManager"/> object.
        /// </summary>
        public static SettingsManager Settings
        {
            get { return settingsManager; }
        }

        #endregion  properties
    }
}
