using System;
using System.IO;
using ObjectStore.events;
using ObjectStore.ZipLibraryCreator;

namespace ObjectStore
{
    /// <summary>
    /// Makes library files writable before they are changed.
    /// </summary>
    public static class FileSystemPermissions
    {
        /// <summary>
        /// Clears the read-only attribute of an existing file.
        /// </summary>
        public static void MakeFileWritable_ByRemovingReadOnlyFlag(string fileName)
        {
            if (!File.Exists(fileName))
                return;
            FileAttributes attributes = File.GetAttributes(fileName);
            if ((attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                File.SetAttributes(fileName, attributes & ~FileAttributes.ReadOnly);
        }

        /// <summary>
        /// True when the file can be written: a missing file can be created, an existing one is
        /// made writable and must open for writing. Otherwise the user is told (SYSTEM_SHOW_MSGBOX,
        /// CAPTION and MESSAGE) and the result is false.
        /// </summary>
        public static bool checkAndSetFileWritingAttributes(string fileName)
        {
            if (!File.Exists(fileName))
                return true;
            try
            {
                MakeFileWritable_ByRemovingReadOnlyFlag(fileName);
                using (new FileStream(fileName, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                {
                }
                return true;
            }
            catch (Exception)
            {
                OTAppEventArgs aevent = new OTAppEventArgs("ObjectStore");
                aevent.EventData.Add("CAPTION", ZipLibraryElementCreator.CAPTION_DEF);
                aevent.EventData.Add("MESSAGE", ZipLibraryElementCreator.MESSAGE_DEF + fileName);
                SubscriptionManager.Instance.RaiseAsyncEvent("SYSTEM_SHOW_MSGBOX", aevent, false);
                return false;
            }
        }
    }
}
