using System;

namespace CommissioningCommon
{
    /// <summary>
    /// The texts of the shared controls (keys "%COMMON.*%"), translated through the dictionary that
    /// the plug-in gives to Init. Until then a key translates to itself, or to its default.
    /// </summary>
    public static partial class T
    {
        /// <summary>Translation of a key; null or "" when the dictionary has none.</summary>
        private static Func<string, string> lookup;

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
    }
}
