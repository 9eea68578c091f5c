using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Tests.Devices
{
    /// <summary>
    /// The test runner loads Framework.dll from a shadow copy, away from the native stand-ins the
    /// build puts beside it, so Mono's search beside the assembly misses them. Each is loaded from
    /// the program's folder before a test first calls a driver (through the IDriver interface, so
    /// that no DllImport is bound while the test's constructor is compiled); the DllImports, mapped
    /// by Framework.dll.config, then find it by name.
    /// </summary>
    internal static class NativeStandIns
    {
        [DllImport("libdl.so.2")]
        private static extern IntPtr dlopen(string file, int mode);

        private static readonly object sync = new object();
        private static bool loaded;

        internal static void Load()
        {
            lock (sync)
            {
                if (loaded)
                    return;
                string folder = Path.GetDirectoryName(new Uri(typeof(NativeStandIns).Assembly.CodeBase).LocalPath);
                foreach (string lib in Directory.GetFiles(folder, "lib*.so"))
                    dlopen(lib, 2); // RTLD_NOW, each library keeping its own symbols
                loaded = true;
            }
        }
    }
}
