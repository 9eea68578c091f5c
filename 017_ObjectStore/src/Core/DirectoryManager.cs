using System;
using System.IO;
using ObjectStore.configuration;

namespace ObjectStore.Core
{
    /// <summary>
    /// Resolves files and folders of a DirectoryContext. Every context is the user data folder
    /// &lt;ApplicationData&gt;\PRIBERO\&lt;OTEnvironment.APP_NAME&gt;, made on first use.
    /// </summary>
    public static class DirectoryManager
    {
        private const string COMPANY_FOLDER = "PRIBERO";

        private static string GetDirectory(DirectoryContext context)
        {
            string path = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), COMPANY_FOLDER), OTEnvironment.APP_NAME);
            Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>
        /// The sub-folder of the context, made if missing.
        /// </summary>
        public static string Combine(DirectoryContext context, string subFolder)
        {
            string path = Path.Combine(GetDirectory(context), subFolder);
            Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>
        /// The full path of a file of the context (the file need not exist).
        /// </summary>
        public static string GetFullPath(DirectoryContext context, string fileName)
        {
            return Path.Combine(GetDirectory(context), fileName);
        }

        /// <summary>
        /// Opens a file of the context: for writing it is created or emptied, else opened to read.
        /// </summary>
        public static Stream OpenStream(DirectoryContext context, string fileName, bool write)
        {
            string path = GetFullPath(context, fileName);
            if (write)
                return new FileStream(path, FileMode.Create, FileAccess.Write);
            return new FileStream(path, FileMode.Open, FileAccess.Read);
        }
    }
}
