using System;
using System.Collections.Generic;
using System.IO;
using File2CFHelper.HighLevel;

namespace CommissioningCommon
{
    /// <summary>
    /// The device descriptions (.2cf, with their .2cd/.2ct beside them) in a plug-in's 2CF folder,
    /// indexed by version and hardware type. The version is the firmware version, or with
    /// byDatabase the database version (for families whose driver reports that one). Versions are
    /// matched without their dots, so "2.5" (as a driver formats it) finds a FWVer of "25";
    /// formatted versions have one digit after the dot ("25" reads "2.5", "123" reads "12.3").
    /// </summary>
    public class FWManagement
    {
        private class Entry
        {
            public string Path;
            public string FWVer;
            public string DBVer;
            public string HWType;
            public string Version;
        }

        private string basePath;
        private bool byDatabase;
        private List<Entry> entries = new List<Entry>();

        public FWManagement(string basePath)
            : this(basePath, false)
        {
        }

        public FWManagement(string basePath, bool byDatabase)
        {
            this.basePath = basePath;
            this.byDatabase = byDatabase;
            Scan();
        }

        public string BasePath
        {
            get { return basePath; }
        }

        /// <summary>
        /// The newest version in the folder, formatted ("2.5"); "" when the folder holds none.
        /// </summary>
        public string LatestFW
        {
            get { return entries.Count == 0 ? "" : GetFormatVer(entries[entries.Count - 1].Version); }
        }

        /// <summary>
        /// The name the database-indexed plug-in gives LatestFW.
        /// </summary>
        public string LatestDB
        {
            get { return LatestFW; }
        }

        /// <summary>
        /// The hardware type of the newest description.
        /// </summary>
        public string LatestHW
        {
            get { return entries.Count == 0 ? "" : entries[entries.Count - 1].HWType; }
        }

        /// <summary>
        /// The path of the description for that version and hardware type, or "".
        /// </summary>
        public string Get2CF(string fw, string hw)
        {
            foreach (Entry e in entries)
                if (SameVersion(e.Version, fw) && e.HWType == hw)
                    return e.Path;
            return "";
        }

        /// <summary>
        /// The firmware version that the description at path holds (unformatted), or "".
        /// </summary>
        public string GetFirmware(string path)
        {
            Entry e = Find(path);
            return e == null ? "" : e.FWVer;
        }

        /// <summary>
        /// The database version that the description at path holds, or "".
        /// </summary>
        public string GetDatabase(string path)
        {
            Entry e = Find(path);
            return e == null ? "" : e.DBVer;
        }

        /// <summary>
        /// The hardware type that the description at path holds, or "".
        /// </summary>
        public string GetDevice(string path)
        {
            Entry e = Find(path);
            return e == null ? "" : e.HWType;
        }

        /// <summary>
        /// Every description as "version (hardware)", oldest first.
        /// </summary>
        public string[] GetFWList()
        {
            List<string> list = new List<string>();
            foreach (Entry e in entries)
                list.Add(GetFormatVerDevice(e.Version, e.HWType));
            return list.ToArray();
        }

        /// <summary>
        /// As GetFWList, from version fw on (fw itself included): the versions a device at fw can
        /// be moved to.
        /// </summary>
        public string[] GetNewerFWList(string fw)
        {
            List<string> list = new List<string>();
            foreach (Entry e in entries)
                if (VersionNumber(e.Version) >= VersionNumber(fw))
                    list.Add(GetFormatVerDevice(e.Version, e.HWType));
            return list.ToArray();
        }

        /// <summary>
        /// Copies a description (and the .2cd/.2ct of the same name beside it) into the folder and
        /// indexes it; false when it is not a valid description or cannot be copied.
        /// </summary>
        public bool Import2CF(string path)
        {
            File2CF file = new File2CF();
            if (!file.Load(path))
                return false;
            try
            {
                Directory.CreateDirectory(basePath);
                foreach (string ext in new string[] { ".2cf", ".2cd", ".2ct" })
                {
                    string source = Path.ChangeExtension(path, ext);
                    if (File.Exists(source))
                        File.Copy(source, Path.Combine(basePath, Path.GetFileName(source)), true);
                }
            }
            catch (IOException)
            {
                return false;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
            Scan();
            return true;
        }

        /// <summary>
        /// A version as shown: "25" and "2.5" give "2.5", "123" gives "12.3", "5" gives "0.5".
        /// </summary>
        public static string GetFormatVer(string ver)
        {
            string digits = (ver ?? "").Replace(".", "");
            if (digits.Length == 0)
                return "";
            if (digits.Length == 1)
                digits = "0" + digits;
            return digits.Substring(0, digits.Length - 1) + "." + digits.Substring(digits.Length - 1);
        }

        /// <summary>
        /// "version (hardware)", the form the firmware combo lists and parses back.
        /// </summary>
        public static string GetFormatVerDevice(string ver, string hw)
        {
            return GetFormatVer(ver) + " (" + hw + ")";
        }

        /// <summary>
        /// The part of the formatted version before the dot: 2 for "2.5".
        /// </summary>
        public static int GetHiVer(string ver)
        {
            string f = GetFormatVer(ver);
            return int.Parse(f.Substring(0, f.IndexOf('.')));
        }

        /// <summary>
        /// The digit after the dot: 5 for "2.5".
        /// </summary>
        public static int GetLoVer(string ver)
        {
            string f = GetFormatVer(ver);
            return int.Parse(f.Substring(f.IndexOf('.') + 1));
        }

        private void Scan()
        {
            List<Entry> found = new List<Entry>();
            if (Directory.Exists(basePath))
            {
                foreach (string path in Directory.GetFiles(basePath, "*.2cf"))
                {
                    Entry e = Read(path);
                    if (e != null)
                        found.Add(e);
                }
            }
            found.Sort(delegate(Entry a, Entry b)
            {
                int c = VersionNumber(a.Version).CompareTo(VersionNumber(b.Version));
                return c != 0 ? c : string.CompareOrdinal(a.HWType, b.HWType);
            });
            entries = found;
        }

        private Entry Find(string path)
        {
            if (string.IsNullOrEmpty(path))
                return null;
            string full = Path.GetFullPath(path);
            foreach (Entry e in entries)
                if (string.Equals(Path.GetFullPath(e.Path), full, StringComparison.OrdinalIgnoreCase))
                    return e;
            return Read(path);
        }

        private Entry Read(string path)
        {
            File2CF file = new File2CF();
            if (!file.Load(path))
                return null;
            Entry e = new Entry();
            e.Path = path;
            e.FWVer = file.Device.FWVer;
            e.DBVer = file.Device.DBVer;
            e.HWType = file.Device.HWType;
            e.Version = byDatabase ? e.DBVer : e.FWVer;
            return e;
        }

        private static bool SameVersion(string a, string b)
        {
            return VersionNumber(a) == VersionNumber(b) && VersionNumber(a) >= 0;
        }

        /// <summary>
        /// The version's digits as a number ("2.5" and "25" give 25); -1 when it has none.
        /// </summary>
        private static long VersionNumber(string ver)
        {
            long n;
            return long.TryParse((ver ?? "").Replace(".", ""), out n) ? n : -1;
        }
    }
}
