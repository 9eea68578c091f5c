/*
 * Reads and updates the Windows per-extension OpenSaveMRU list under HKEY_CURRENT_USER. Each
 * extension subkey holds an MRUList value, whose letters give the order with the most recent
 * first, and one value per letter holding a path. Load fills an in-memory list in that order and
 * List returns a copy of it. AddNewEntry is static and writes straight to the registry, then
 * raises an MRUCHANGED event, so a loaded instance must call Load again to see the change.
 */
using System;
using System.Collections.Generic;

using Microsoft.Win32;
using System.IO;
using ObjectStore.Core;
using ObjectStore.events;
namespace ObjectStore.mru
{
    public class MRURegistry
    {
        private const string userRoot = "HKEY_CURRENT_USER";
        private const string baseKey = @"Software\Microsoft\Windows\CurrentVersion\Explorer\ComDlg32\OpenSaveMRU";
        private const string MRUBaseKey = userRoot + @"\" + baseKey;

        /// <summary>
        /// Cap on the number of letters kept in MRUList.
        /// </summary>
        const int MRUMaxEntries = 10;
        List<string> pathArray;

        public MRURegistry()
        {
            pathArray = new List<string>();
        }
        public MRURegistry(string ext)
        {
            pathArray = new List<string>();
            this.Load(ext);
        }

        public void Load(string ext)
        {
            pathArray.Clear();
            // Registry.GetValue returns null when the key or value is missing, which leaves the
            // list empty.
            string mruListLetters = (string)Registry.GetValue(MRUBaseKey + @"\" + ext, "MRUList", null);
            if (mruListLetters != null)
            {
                for (int i = 0; i < mruListLetters.Length; i++)
                {
                    string entryLetter = mruListLetters.Substring(i, 1);
                    string item = (string)Registry.GetValue(MRUBaseKey + @"\" + ext, entryLetter, null);
                    // Letters with no value are skipped, so the list can be shorter than MRUList.
                    if (item != null)
                    {
                        pathArray.Add(item);
                    }
                }
            }
        }

        public string[] List
        {
            get
            {
                return pathArray.ToArray();
            }
        }

        public static void AddNewEntry(string ext, string filename)
        {
            // The path is made absolute first, so the match below compares absolute paths using
            // ordinal, case-sensitive string equality.
            filename = Path.GetFullPath(filename);
            RecentDoc.AddToList(filename);


            string mruListLetters = (string)Registry.GetValue(MRUBaseKey + @"\" + ext, "MRUList", null);
            int oldlength = 0;
            string oldKey = string.Empty;
            string newKey = string.Empty;

            if (mruListLetters != null && mruListLetters != "")
            {
                oldlength = mruListLetters.Length;
                for (int i = 0; i < mruListLetters.Length; i++)
                {
                    string entryLetter = mruListLetters.Substring(i, 1);
                    string item = (string)Registry.GetValue(MRUBaseKey + @"\" + ext, entryLetter, null);
                    if (item != null && item == filename)
                    {
                        oldKey = entryLetter;
                        break;
                    }
                }

                if (oldKey != string.Empty)
                {
                    newKey = oldKey;
                }
                else
                {
                    // A full list reuses its last letter, so the least recent path is overwritten
                    // in place.
                    if (mruListLetters.Length >= MRUMaxEntries)
                    {
                        newKey = mruListLetters.Substring(mruListLetters.Length - 1);
                    }
                    else
                    {
                        // Picks the letter after the highest one in use: the letters cab sort to
                        // abc, so the new letter is d.
                        var t = mruListLetters.ToCharArray();
                        Array.Sort(t);
                        Byte c = (byte)t[t.Length - 1];
                        char l = Convert.ToChar(c + 1);
                        newKey = new string(l, 1);
                    }
                }
            }
            else
            {
                mruListLetters = string.Empty;
                // A missing or empty MRUList starts over with the letter a.
                newKey = "a";
            }

            Registry.SetValue(MRUBaseKey + @"\" + ext, newKey, filename);

            // The chosen letter is moved to the front. The last letter is dropped only if the
            // list would otherwise exceed MRUMaxEntries letters.
            mruListLetters = mruListLetters.Replace(newKey, string.Empty);
            // Example: a full list abcdefghij with a new path takes j; removing it leaves nine
            // letters, so none is dropped and the result is jabcdefghi.
            mruListLetters = newKey + (mruListLetters.Length > 1 ? mruListLetters.Substring(0, mruListLetters.Length - (mruListLetters.Length < MRUMaxEntries ? 0 : 1)) : mruListLetters);


            Registry.SetValue(MRUBaseKey + @"\" + ext, "MRUList", mruListLetters);

            SubscriptionManager.Instance.RaiseEvent("MRUCHANGED", new OTAppEventArgs(string.Empty));
        }
    }
}
