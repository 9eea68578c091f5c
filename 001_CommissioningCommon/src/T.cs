using System;
using File2CFHelper.HighLevel;
using ObjectStore.dictionary;

namespace CommissioningCommon
{
    /// <summary>
    /// The texts of the shared controls (keys "%COMMON.*%"), translated through the dictionary that
    /// the plug-in gives to Init. Until then a key translates to itself, or to its default.
    /// </summary>
    public static class T
    {
        /// <summary>Translation of a key; null or "" when the dictionary has none.</summary>
        private static Func<string, string> lookup;

        /// <summary>Translates through the dictionary from now on; null goes back to untranslated texts.</summary>
        public static void Init(LocalizedDictionary dict)
        {
            if (dict == null)
            {
                lookup = null;
            }
            else
            {
                lookup = dict.GetCompleteItem;
            }
        }

        public static string Get(string key)
        {
            return lookup != null ? lookup(key) : key;
        }

        /// <summary>The translation, or def when there is none (logged as an error).</summary>
        public static string Get(string key, string def)
        {
            if (lookup == null)
            {
                return def;
            }
            string val = lookup(key);
            if (string.IsNullOrEmpty(val))
            {
                Util.LogIt(Util.LogLevel.ERROR, "Missing Translation Key:{0}", key);
                return def;
            }
            return val;
        }

        /// <summary>The translation (or def) used as a format for pars.</summary>
        public static string Get(string key, string def, params object[] pars)
        {
            return string.Format(Get(key, def), pars);
        }

        /// <summary>
        /// The description, link and image of a key in the language, from the .2CT; the values
        /// stay as they are when the .2CT has none.
        /// </summary>
        public static void SetLanguageDescription(File2CT file2CT, string lang, string key, ref string description, ref string link, ref string image)
        {
            if (file2CT != null)
            {
                file2CT.GetText(lang, key, ref description, ref link, ref image);
            }
        }
    }
}
