using ObjectStore.dictionary;
using CommissioningCommon;

namespace CommissioningConfAccessLevel
{
    /// <summary>
    /// The texts of the access-level screen ("%ACCESSLEVEL.*%"), translated through the dictionary
    /// that the plug-in gives to Init. Until then each text is its default.
    /// </summary>
    public static class T
    {
        static LocalizedDictionary dict = null;

        public static void Init(LocalizedDictionary dict)
        {
            T.dict = dict;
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
    }
}
