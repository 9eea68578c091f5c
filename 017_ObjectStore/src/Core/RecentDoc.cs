using System;
using System.Runtime.InteropServices;

namespace ObjectStore.Core
{
    /// <summary>
    /// The shell's list of recently used documents (shell32 SHAddToRecentDocs). Where there is no
    /// Windows shell (Mono on Linux) there is no such list and nothing is added.
    /// </summary>
    public static class RecentDoc
    {
        private const uint SHARD_PATHW = 3;

        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        private static extern void SHAddToRecentDocs(uint uFlags, string pv);

        public static void AddToList(string fileName)
        {
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
                return;
            SHAddToRecentDocs(SHARD_PATHW, fileName);
        }
    }
}
