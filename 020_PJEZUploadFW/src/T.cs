using ObjectStore.dictionary;

namespace PJEZUploadFW
{
    /// <summary>
    /// The wizard's texts (section UPLOADFW of the plug-in's dictionary, which the plug-in hands
    /// to Init); a key the dictionary lacks gives the text the caller passes.
    /// </summary>
    public static class T
    {
        private static LocalizedDictionary dict;

        public static void Init(LocalizedDictionary dictionary)
        {
            dict = dictionary;
        }

        public static string Get(string key, string def, params object[] pars)
        {
            string text = dict == null ? "" : dict.GetCompleteItem(key);
            return string.Format(string.IsNullOrEmpty(text) ? def : text, pars);
        }
    }
}
