/*
 * Looks up user-interface text in a LocalizedDictionary shared by the whole program, keyed by
 * percent-wrapped tokens such as the constants below. Init stores the dictionary and every Get
 * reads it. Until then, or when it is null, lookups return the key or the caller's default
 * unchanged. The two-argument Get falls back to the default, with a logged warning, when a
 * translation is empty, missing or throws. The formatting overload applies string.Format to that
 * result.
 */
using System;
using ObjectStore.dictionary;
using CommissioningCommon;

namespace MpxProUploadFW
{
    public static class T
    {
        /// <summary>
        /// Each constant's value is its own dictionary key. Callers pass it with an English
        /// default, so a key absent from the dictionary still shows readable text.
        /// </summary>
        public const string FILEMANAGEMENT_OVERWRITE = "%FILEMANAGEMENT.OVERWRITE%";

        /// <summary>
        /// VerifyControl swaps STOPSCAN and STARTSCAN on its one button, and SCANNING and IDLE on
        /// its state label, as a scan starts and stops.
        /// </summary>
        public const string UPLOADFW_STOPSCAN = "%UPLOADFW.STOPSCAN%";
        public const string UPLOADFW_SCANNING = "%UPLOADFW.SCANNING%";
        public const string UPLOADFW_STARTSCAN = "%UPLOADFW.STARTSCAN%";
        public const string UPLOADFW_IDLE = "%UPLOADFW.IDLE%";
        public const string UPLOADFW_SCANNETWORK = "%UPLOADFW.SCANNETWORK%";
        /// <summary>
        /// VerifyControl uses this text through the formatting Get with four arguments (address,
        /// 207, cycle, 3), so a translation must not use placeholders beyond {3}.
        /// </summary>
        public const string UPLOADFW_SCANINFO = "%UPLOADFW.SCANINFO%";
        public const string UPLOADFW_SELECTEDITEMS = "%UPLOADFW.SELECTEDITEMS%";
        public const string UPLOADFW_SELECTDEVICES = "%UPLOADFW.SELECTDEVICES%";
        public const string UPLOADFW_NEWERFW = "%UPLOADFW.NEWERFW%";
        public const string UPLOADFW_FWVER = "%UPLOADFW.FWVER%";
        public const string UPLOADFW_UNABLEREADFILE = "%UPLOADFW.UNABLEREADFILE%";
        public const string UPLOADFW_SELECTFW = "%UPLOADFW.SELECTFW%";
        public const string UPLOADFW_SELECTFWFILE = "%UPLOADFW.SELECTFWFILE%";
        public const string UPLOADFW_FWFILE = "%UPLOADFW.FWFILE%";
        public const string UPLOADFW_SELECTEDDEVICES = "%UPLOADFW.SELECTEDDEVICES%";
        public const string UPLOADFW_SELECTEDINCOMPATIBLEDEVICES = "%UPLOADFW.SELECTEDINCOMPATIBLEDEVICES%";
        public const string UPLOADFW_UPLOADFW = "%UPLOADFW.UPLOADFW%";
        public const string UPLOADFW_UPLOADSTARTING = "%UPLOADFW.UPLOADSTARTING%";
        public const string UPLOADFW_UPLOADSTARTINGTITLE = "%UPLOADFW.UPLOADSTARTINGTITLE%";
        public const string UPLOADFW_STOPPROCESS = "%UPLOADFW.STOPPROCESS%";
        public const string UPLOADFW_STOPPINGPROCESS = "%UPLOADFW.STOPPINGPROCESS%";
        public const string UPLOADFW_UPLOADING = "%UPLOADFW.UPLOADING%";
        public const string UPLOADFW_STARTUPLOAD = "%UPLOADFW.STARTUPLOAD%";
        public const string UPLOADFW_SAVINGVARS = "%UPLOADFW.SAVINGVARS%";
        public const string UPLOADFW_UPLOADCOMPLETED = "%UPLOADFW.UPLOADCOMPLETED%";
        public const string UPLOADFW_RESTORINGVARS = "%UPLOADFW.RESTORINGVARS%";
        public const string UPLOADFW_PROCESSCOMPLETED = "%UPLOADFW.PROCESSCOMPLETED%";
        public const string UPLOADFW_READING2CF = "%UPLOADFW.READING2CF%";

        public const string UPLOADFW_ADDRESS = "%UPLOADFW.ADDRESS%";
        public const string UPLOADFW_ADD = "%UPLOADFW.ADD%";
        public const string UPLOADFW_FW = "%UPLOADFW.FW%";
        public const string UPLOADFW_HW = "%UPLOADFW.HW%";
        public const string UPLOADFW_COMPATIBLE = "%UPLOADFW.COMPATIBLE%";
        public const string UPLOADFW_SELECTALL = "%UPLOADFW.SELECTALL%";
        public const string UPLOADFW_ADDMANUALLY = "%UPLOADFW.ADDMANUALLY%";
        public const string UPLOADFW_SELECTFWFILEEX = "%UPLOADFW.SELECTFWFILEEX%";
        public const string UPLOADFW_FWINFO = "%UPLOADFW.FWINFO%";
        public const string UPLOADFW_PROTOCOL = "%UPLOADFW.PROTOCOL%";
        public const string UPLOADFW_RS485 = "%UPLOADFW.RS485%";
        public const string UPLOADFW_TLAN = "%UPLOADFW.TLAN%";

        public const string UPLOADFW_EXIT = "%UPLOADFW.EXIT%";
        public const string UPLOADFW_PREVIOUS = "%UPLOADFW.PREVIOUS%";
        public const string UPLOADFW_NEXT = "%UPLOADFW.NEXT%";
        public const string UPLOADFW_SUMMARY = "%UPLOADFW.SUMMARY%";

        public const string UPLOADFW_PHASE1 = "%UPLOADFW.PHASE1%";
        public const string UPLOADFW_PHASE2 = "%UPLOADFW.PHASE2%";
        public const string UPLOADFW_PHASE3 = "%UPLOADFW.PHASE3%";
        public const string UPLOADFW_PHASE4 = "%UPLOADFW.PHASE4%";

        /// <summary>
        /// VerifyControl shows SCANINIT before asking the logic to start a scan, and SCANINITFAIL
        /// when that request fails.
        /// </summary>
        public const string UPLOADFW_SCANINIT = "%UPLOADFW.SCANINIT%";
        public const string UPLOADFW_SCANINITFAIL = "%UPLOADFW.SCANINITFAIL%";

        /// <summary>
        /// Failure and warning keys come in pairs: a message and a matching TITLE key.
        /// </summary>
        public const string UPLOADFW_UPLOADSAVEPARSFAILED = "%UPLOADFW.UPLOADSAVEPARSFAILED%";
        public const string UPLOADFW_UPLOADSAVEPARSFAILEDTITLE = "%UPLOADFW.UPLOADSAVEPARSFAILEDTITLE%";
        public const string UPLOADFW_UPLOADMAINFAILED = "%UPLOADFW.UPLOADMAINFAILED%";
        public const string UPLOADFW_UPLOADMAINFAILEDTITLE = "%UPLOADFW.UPLOADMAINFAILEDTITLE%";
        public const string UPLOADFW_UPLOADENDFAILED = "%UPLOADFW.UPLOADENDFAILED%";
        public const string UPLOADFW_UPLOADENDFAILEDTITLE = "%UPLOADFW.UPLOADENDFAILEDTITLE%";
        public const string UPLOADFW_UPLOADLOADPARSFAILED = "%UPLOADFW.UPLOADLOADPARSFAILED%";
        public const string UPLOADFW_UPLOADLOADPARSFAILEDTITLE = "%UPLOADFW.UPLOADLOADPARSFAILEDTITLE%";
        public const string UPLOADFW_INVALIDCOM = "%UPLOADFW.INVALIDCOM%";
        public const string UPLOADFW_INVALIDCOMTITLE = "%UPLOADFW.INVALIDCOMTITLE%";
        public const string UPLOADFW_PREVIOUSFW = "%UPLOADFW.PREVIOUSFW%";
        public const string UPLOADFW_CURRENTFW = "%UPLOADFW.CURRENTFW%";
        public const string UPLOADFW_STATUS = "%UPLOADFW.STATUS%";
        /// <summary>
        /// VerifyControl passes this key as a literal string, not through this constant, so
        /// changing the value here does not reach that call.
        /// </summary>
        public const string UPLOADFW_VERIFYUPLOAD = "%UPLOADFW.VERIFYUPLOAD%";
        /// <summary>
        /// These are the status texts GetVerifyString chooses for each device row. FWUNKNOWN also
        /// covers any status value it does not list.
        /// </summary>
        public const string UPLOADFW_FWUPDATED = "%UPLOADFW.FWUPDATED%";
        public const string UPLOADFW_FWNOTUPDATED = "%UPLOADFW.FWNOTUPDATED%";
        public const string UPLOADFW_FWRESTORED = "%UPLOADFW.FWRESTORED%";
        public const string UPLOADFW_FWNOTSELECTED = "%UPLOADFW.FWNOTSELECTED%";
        public const string UPLOADFW_FWNEW = "%UPLOADFW.FWNEW%";
        public const string UPLOADFW_FWERROR = "%UPLOADFW.FWERROR%";
        public const string UPLOADFW_FWUNKNOWN = "%UPLOADFW.FWUNKNOWN%";
        public const string UPLOADFW_YES = "%UPLOADFW.YES%";
        public const string UPLOADFW_NO = "%UPLOADFW.NO%";

        public const string UPLOADFW_NOINFO = "%UPLOADFW.NOINFO%";
        public const string UPLOADFW_NOINFOWARNING = "%UPLOADFW.NOINFOWARNING%";
        public const string UPLOADFW_OK = "%UPLOADFW.OK%";

        /// <summary>
        /// Static and shared by all callers. It is null until Init, and Init may be called again to
        /// replace it.
        /// </summary>
        private static LocalizedDictionary dict;

        /// <summary>
        /// Passing null returns every Get to its fallback behaviour.
        /// </summary>
        public static void Init(LocalizedDictionary dict)
        {
            T.dict = dict;
        }

        /// <summary>
        /// Returns the dictionary's result as is, without the empty check, default or exception
        /// handling of the two-argument overload. Before Init it returns the key itself, percent
        /// signs included.
        /// </summary>
        public static string Get(string key)
        {
            if (dict != null)
                return dict.GetCompleteItem(key);
            return key;
        }

        public static string Get(string key, string def)
        {
            // Starts as the default, so every failure path below returns it unchanged.
            string ret = def;
            if (dict != null)
            {
                try
                {
                    string val = dict.GetCompleteItem(key);
                    // An empty string counts as missing, so a blank translation never replaces the
                    // default.
                    if (val != null && val != "")
                        ret = val;
                    else
                        Util.LogIt(Util.LogLevel.Warning, "Missing Translation Key:{0}", key);
                }
                catch (Exception exc)
                {
                    // Lookup exceptions are logged and swallowed, and the caller gets the default.
                    Util.LogIt(Util.LogLevel.Warning, "Translation Exception {0} Key:{1}", exc.Message, key);
                }
            }
            return ret;
        }

        public static string Get(string key, string def, params object[] pars)
        {
            // The translation, or the default, becomes the format string.
            string fmt = Get(key, def);
            // string.Format throws FormatException when the text names an index at or beyond
            // pars.Length, for example a scan info translation using {4} with four arguments.
            // Braces meant literally must be doubled. This call is outside the try in the
            // two-argument Get, so such errors reach the caller.
            return string.Format(fmt, pars);
        }
    }
}
