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
        /// The text shown when the key is missing, if the dictionary has none.
        /// </summary>
        public const string DEFAULT_NOT_FOUND_MESSAGE = "Hardware key not found. Insert the key and start the program again.";

        /// <summary>
        /// True when the key is found; otherwise false, with the message for the user
        /// (%STARTER.HWKEY_NOTFOUND% of the dictionary, if it has it).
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
            string message = dictionary == null ? string.Empty : dictionary.GetDefaultItem("STARTER", "HWKEY_NOTFOUND");
            return string.IsNullOrEmpty(message) ? DEFAULT_NOT_FOUND_MESSAGE : message;
        }
    }
}
