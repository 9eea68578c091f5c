using HardwareKey;

using ObjectStore.dictionary;

namespace Starter
{
    /// <summary>
    /// The starter's own check against the hardware key (see BaseSupport.HWKeyCheck): the key
    /// must be found on the machine, else the program does not start.
    /// </summary>
    public static class HardwareKeyCheck
    {
        /// <summary>
        /// True when the key is found; otherwise false, with the message for the user
        /// (%STARTER.HWKEY_NOTFOUND% of the dictionary).
        /// </summary>
        public static bool CheckKey(LocalizedDictionary dictionary, out string message)
        {
            message = string.Empty;
            if (KeyDevice.Find() == KeyStatus.Found)
                return true;

            message = NotFoundMessage(dictionary);
            return false;
        }

        /// <summary>
        /// The message for a refused start.
        /// </summary>
        public static string NotFoundMessage(LocalizedDictionary dictionary)
        {
            return dictionary.GetDefaultItem("STARTER", "HWKEY_NOTFOUND");
        }
    }
}
