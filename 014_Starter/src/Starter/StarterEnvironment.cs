using System.Collections.Specialized;
using System.IO;

using ObjectStore.Core;
using ObjectStore.configuration;
using ObjectStore.dictionary;
using ObjectStore.factory;
using ObjectStore.log;
using ObjectStore.pluginbase;
using ObjectStore.xml;

namespace Starter
{
    /// <summary>
    /// What the start sets up before any state object exists: the program's folder, its
    /// environment (OTEnvironment, from the program's settings), the log and the user's settings;
    /// and the starter's dictionary.
    /// </summary>
    public static class StarterEnvironment
    {
        /// <summary>
        /// The log settings beside the program; $PATH$ in them is filled by LogWrapper.
        /// </summary>
        public const string LOG_TEMPLATE_FILE = "starter.log.config";
        /// <summary>
        /// The starter's dictionary beside the program.
        /// </summary>
        public const string DICTIONARY_FILE = "starter.dictionary.xml";
        /// <summary>
        /// Its name, under which the other parts find it (DictionaryManager).
        /// </summary>
        public const string DICTIONARY_NAME = "SMDICTNAME";

        /// <summary>
        /// The program's folder becomes the base of the plug-ins' paths (ManifestFile) and
        /// OTEnvironment's startuppath; each setting becomes an OTEnvironment key. Then the log
        /// and the user's settings (UserConfigurationManager) are initialised.
        /// </summary>
        public static void Configure(string startupPath, NameValueCollection settings)
        {
            ManifestFile.ApplicationStartup = startupPath;

            foreach (string key in settings.AllKeys)
                OTEnvironment.Set(key, settings[key]);
            OTEnvironment.Set(OTEnvironment.APP_STARTUPPATH, startupPath);
            OTEnvironment.Complete();

            LogWrapper.InitializeMainSettings(Path.Combine(startupPath, LOG_TEMPLATE_FILE));
            UserConfigurationManager.Initialize();
        }

        /// <summary>
        /// The starter's dictionary in the user's language (OTEnvironment's language), registered
        /// with DictionaryManager under its name.
        /// </summary>
        public static LocalizedDictionary LoadDictionary(string startupPath)
        {
            if (DictionaryManager.Instance.Contains(DICTIONARY_NAME))
                return DictionaryManager.Instance[DICTIONARY_NAME];

            IXMLNodeFactory factory = ObjectCreator.createObjectFromProperty(GlobalConfiguration.IMPL_XMLFACTORY, GlobalConfiguration.DEFAULT_IMPL_XMLFACTORY) as IXMLNodeFactory;
            IXMLNode node = factory.parseFromFile(Path.Combine(startupPath, DICTIONARY_FILE), true);
            LocalizedDictionary dictionary = new LocalizedDictionary(node, OTEnvironment.Get(OTEnvironment.APP_LANGUAGE), true);
            DictionaryManager.Instance.AddDictionary(DICTIONARY_NAME, dictionary);
            return dictionary;
        }
    }
}
