using ObjectStore.dictionary;
using CommissioningCommon;

namespace CommissioningEvdEvo
{
    /// <summary>
    /// The plug-in's texts, translated through the plug-in's own dictionary (given to Init), as
    /// CommissioningMPXPro.T does for its own. Until Init a key stays itself.
    /// </summary>
    public static class T
    {
        static LocalizedDictionary dict = null;

        public static void Init(LocalizedDictionary dict)
        {
            T.dict = dict;
        }

        public static string Get(string key)
        {
            return dict != null ? dict.GetCompleteItem(key) : key;
        }

        /// <summary>The translation, or def when there is none (logged).</summary>
        public static string Get(string key, string def)
        {
            if (dict == null)
                return def;
            string val = dict.GetCompleteItem(key);
            if (string.IsNullOrEmpty(val))
            {
                Util.LogIt(Util.LogLevel.ERROR, "Missing Translation Key:{0}", key);
                return def;
            }
            return val;
        }

        public static string Get(string key, string def, params object[] pars)
        {
            return string.Format(Get(key, def), pars);
        }
    }
}
