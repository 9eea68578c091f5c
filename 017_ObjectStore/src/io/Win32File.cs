using System;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

namespace ObjectStore.io
{
    /// <summary>
    /// Opens files whose path is longer than the framework allows: on Windows through kernel32
    /// CreateFile with the "\\?\" prefix; elsewhere (Mono) the path is opened as it is.
    /// </summary>
    public static class Win32File
    {
        private const uint GENERIC_WRITE = 0x40000000;
        private const uint CREATE_ALWAYS = 2;

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern SafeFileHandle CreateFile(string lpFileName, uint dwDesiredAccess, uint dwShareMode,
            IntPtr lpSecurityAttributes, uint dwCreationDisposition, uint dwFlagsAndAttributes, IntPtr hTemplateFile);

        /// <summary>
        /// Creates (or empties) the file and opens it for writing.
        /// </summary>
        public static FileStream OpenWrite(string path)
        {
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
                return new FileStream(path, FileMode.Create, FileAccess.Write);

            SafeFileHandle handle = CreateFile(@"\\?\" + path, GENERIC_WRITE, 0, IntPtr.Zero, CREATE_ALWAYS, 0, IntPtr.Zero);
            if (handle.IsInvalid)
                Marshal.ThrowExceptionForHR(Marshal.GetHRForLastWin32Error());
            return new FileStream(handle, FileAccess.Write);
        }
    }
}
