using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Tests.Devices
{
    /// <summary>
    /// The test runner loads Framework.dll from a shadow copy, away from the native stand-ins the
    /// build puts beside it, so Mono's search beside the assembly misses them. Loading each one first
    /// from the program's folder lets the DllImports (mapped by Framework.dll.config) find it by name.
    /// </summary>
    internal static class NativeStandIns
    {
        [DllImport("libdl.so.2")]
        private static extern IntPtr dlopen(string file, int mode);

        private static bool loaded;

        public static void Load()
        {
            if (loaded)
                return;
            string folder = Path.GetDirectoryName(new Uri(typeof(FWULibWrapper.Wrapper).Assembly.CodeBase).LocalPath);
            foreach (string lib in Directory.GetFiles(folder, "lib*.so"))
                dlopen(lib, 2); // RTLD_NOW, each library keeping its own symbols
            loaded = true;
        }
    }
}
