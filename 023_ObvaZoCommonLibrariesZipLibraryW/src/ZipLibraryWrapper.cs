using System;
using System.IO;
using System.Collections;
using System.Text.RegularExpressions;

using ICSharpCode.SharpZipLib.Checksum;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;

namespace ObvaZo.CommonLibraries.ZipLibraryWrapper
{
    public class ZipLibraryWrapper
    {
        public delegate bool PerformStepHandler(ProgressInfo progressInfo);
        public event PerformStepHandler performStepHandler;
        public delegate bool ValidateFileHandler(string fullPathFile);
        public event ValidateFileHandler validateFileHandler;
        /// <summary>
        /// -1 is passed as-is to SetLevel until a level from 0 to 9 is set.
        /// </summary>
        private int m_CompressionLevel = -1;
        private ProgressInfo progressInfo = null;

        public ZipLibraryWrapper()
        {
            progressInfo = new ProgressInfo();
        }

        public ZipLibraryWrapper(int compressionLevel)
        {
            progressInfo = new ProgressInfo();
            if (compressionLevel >= 0 && compressionLevel <= 9)
            {
                m_CompressionLevel = compressionLevel;
            }
        }

        /// <summary>
        /// Get the class progress bar info
        /// </summary>
        /// <returns>Class ProgressInfo</returns>
        public ProgressInfo GetProgressInfo()
        {
            if (progressInfo == null)
            {
                progressInfo = new ProgressInfo();
            }
            return progressInfo;
        }

        /// <summary>
        /// Zip a given input folder and sub folders and it's files to a zip archive
        /// </summary>
        /// <param name="ZipArchive">Output zip archive</param>
        /// <param name="InputFiles">Input folder</param>
        public bool Zip(string ZipArchive, string InputFiles)
        {
            return Zip(ZipArchive, InputFiles, "");
        }

        /// <summary>
        /// Zip a given input folder and sub folders and it's files to a zip archive
        /// </summary>
        /// <param name="ZipArchive">Output zip archive</param>
        /// <param name="InputFiles">Input folder</param>
        public bool Zip(string ZipArchive, string InputFiles, string SearchPattern)
        {
            return Zip(ZipArchive, InputFiles, SearchPattern, string.Empty);
        }

        /// <summary>
        /// Zip a given input folder and sub folders and it's files to a zip archive
        /// </summary>
        /// <param name="ZipArchive">Output zip archive</param>
        /// <param name="InputFiles">Input folder</param>
        public bool Zip(string ZipArchive, string InputFiles, string SearchPattern, string Password)
        {
            string[] fileList;
            string CurentDirectory;
            string BackupCurentDirectory;

            BackupCurentDirectory = Directory.GetCurrentDirectory();

            // With a pattern, InputFiles is the folder to walk and becomes "."; without one, its
            // parent is the working directory and only its last segment is walked, so entry names
            // are relative and do not carry the full path.
            if (SearchPattern.Length > 0)
            {
                CurentDirectory = InputFiles;
                InputFiles = Path.GetFileName(".");
            }
            else
            {
                CurentDirectory = Path.GetDirectoryName(InputFiles);
                if (CurentDirectory.Length == 0) CurentDirectory = ".";
                InputFiles = Path.GetFileName(InputFiles);
            }
            ZipArchive = Path.GetFullPath(ZipArchive);
            // Entry names come from paths relative to this directory, so it must be set before the
            // file list is built.
            Directory.SetCurrentDirectory(CurentDirectory);

            if (SearchPattern.Length > 0)
            {
                fileList = GetFilesRecursively(InputFiles, SearchPattern);
            }
            else
            {
                fileList = GetFilesRecursively(InputFiles);
            }

            ZipOutputStream zos = new ZipOutputStream(File.Create(ZipArchive));
            zos.SetLevel(m_CompressionLevel);
            if (Password != String.Empty)
            {
                zos.Password = Password;
            }

            Crc32 crc = new Crc32();
            bool Cancelled = false;

            foreach (string file in fileList)
            {
                // On cancel Notify already finishes the stream, deletes the archive and restores
                // the directory; the later CleanUp calls Finish and Close again on that stream.
                if (!Notify(zos, CurentDirectory, file, ZipArchive, BackupCurentDirectory, true))
                {
                    Cancelled = true;
                    break;
                }

                ZipEntry(file, zos, crc);
            }

            Directory.SetCurrentDirectory(BackupCurentDirectory);

            CleanUp(zos);

            if (Cancelled)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Zip a given file array 
        /// </summary>
        /// <param name="ZipArchive">Output zip archive</param>
        /// <param name="RootDir">Directory that should appear in the zip archive</param>
        /// <param name="FilesToZip">A string array containing the files to ZIP</param>
        public bool Zip(string ZipArchive, string RootDir, string[] FilesToZip)
        {
            return Zip(ZipArchive, RootDir, FilesToZip, string.Empty);
        }

        /// <summary>
        /// Same as Zip with a file array, but if writing fails the partly written archive is
        /// deleted and the exception is thrown again.
        /// </summary>
        public bool ZipBackupAutoDelete(string ZipArchive, string RootDir, string[] FilesToZip, string Password)
        {
            string BackupCurentDirectory;

            bool cancelled = false;
            bool hadError = false;

            BackupCurentDirectory = Directory.GetCurrentDirectory();
            // If RootDir is missing or invalid the current directory is kept, and the files are
            // resolved from there.
            if (!string.IsNullOrEmpty(RootDir))
            {
                try
                {
                    DirectoryInfo dirInfo = new DirectoryInfo(RootDir);
                    if (dirInfo.Exists)
                    {
                        Directory.SetCurrentDirectory(dirInfo.FullName);
                    }
                }
                catch (Exception) { }
            }

            ZipOutputStream zos = new ZipOutputStream(File.Create(ZipArchive));

            try
            {
                zos.SetLevel(m_CompressionLevel);
                if (Password != String.Empty)
                {
                    zos.Password = Password;
                }

                Crc32 crc = new Crc32();

                foreach (string file in FilesToZip)
                {
                    if (!Notify(zos, RootDir, file, ZipArchive, BackupCurentDirectory, true))
                    {
                        cancelled = true;
                        break;
                    }

                    ZipEntry(file, zos, crc);
                }
            }
            catch (Exception ex)
            {
                hadError = true;
                throw ex;
            }
            finally
            {
                // Finish and Close run even on failure so the file handle is released before the
                // Delete below.
                zos.Finish();
                zos.Close();
                if (hadError)
                {
                    try
                    {
                        if (File.Exists(ZipArchive))
                        {
                            File.Delete(ZipArchive);
                        }
                    }
                    catch (Exception) { }
                }
            }

            Directory.SetCurrentDirectory(BackupCurentDirectory);

            if (cancelled)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Zip a given file array 
        /// </summary>
        /// <param name="ZipArchive">Output zip archive</param>
        /// <param name="RootDir">Directory that should appear in the zip archive</param>
        /// <param name="FilesToZip">A string array containing the files to ZIP</param>
        public bool Zip(string ZipArchive, string RootDir, string[] FilesToZip, string Password)
        {
            string BackupCurentDirectory;
            BackupCurentDirectory = Directory.GetCurrentDirectory();

            if (!string.IsNullOrEmpty(RootDir))
            {
                try
                {
                    DirectoryInfo dirInfo = new DirectoryInfo(RootDir);
                    if (dirInfo.Exists)
                    {
                        Directory.SetCurrentDirectory(dirInfo.FullName);
                    }
                }
                catch (Exception) { }
            }

            ZipOutputStream s = new ZipOutputStream(File.Create(ZipArchive));

            s.SetLevel(m_CompressionLevel);
            if (Password != String.Empty)
            {
                s.Password = Password;
            }

            Crc32 crc = new Crc32();
            bool Cancelled = false;

            foreach (string file in FilesToZip)
            {

                if (!Notify(s, RootDir, file, ZipArchive, BackupCurentDirectory, true))
                {
                    Cancelled = true;
                    break;
                }

                ZipEntry(file, s, crc);
            }

            s.Finish();
            s.Close();

            Directory.SetCurrentDirectory(BackupCurentDirectory);
            if (Cancelled)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Zip file in zip output stream
        /// </summary>
        /// <param name="file">File that should be zipped</param>
        /// <param name="zos">Zipotputstream</param>
        /// <param name="crc">Crc32 class</param>
        private void ZipEntry(string file, ZipOutputStream zos, Crc32 crc)
        {
            // Paths that are not existing files are treated as directories and stored as a name
            // ending in "/" with no data; GetFilesRecurs adds each folder after its files.
            if (File.Exists(file))
            {
                FileStream fs = File.OpenRead(file);
                // The whole file is read into one buffer sized from Length, so the file must fit
                // in memory and stay under 2 GB.
                byte[] buffer = new byte[fs.Length];
                fs.Read(buffer, 0, buffer.Length);
                ZipEntry entry = new ZipEntry(file);
                entry.Size = fs.Length;
                fs.Close();
                // The CRC is computed before PutNextEntry so the entry header can hold it and the
                // size.
                crc.Reset();
                crc.Update(buffer);
                entry.Crc = crc.Value;
                zos.PutNextEntry(entry);
                zos.Write(buffer, 0, buffer.Length);
            }
            else
            {
                file = file + '/';
                ZipEntry entry = new ZipEntry(file);
                zos.PutNextEntry(entry);
            }
        }

        /// <summary>
        /// Zip file in zip output stream
        /// </summary>
        /// <param name="file">File that should be zipped</param>
        /// <param name="RootDir">Directory that should appear in the zip archive</param>
        /// <param name="zos">Zipotputstream</param>
        /// <param name="crc">Crc32 class</param>
        private void ZipEntry(string file, string RootDir, ZipOutputStream zos, Crc32 crc)
        {
            // Entry is named RootDir + "/" + file name, flattening any folders in the file path.
            string EntryName = RootDir + "/" + Path.GetFileName(file);
            FileStream fs = File.OpenRead(file);
            byte[] buffer = new byte[fs.Length];
            fs.Read(buffer, 0, buffer.Length);
            ZipEntry entry = new ZipEntry(EntryName);
            entry.Size = fs.Length;
            fs.Close();
            crc.Reset();
            crc.Update(buffer);
            entry.Crc = crc.Value;
            zos.PutNextEntry(entry);
            zos.Write(buffer, 0, buffer.Length);
        }

        /// <summary>
        /// Zip file in zip output stream
        /// </summary>
        /// <param name="file">File that should be zipped</param>
        /// <param name="RootDir">Directory that should appear in the zip archive</param>
        /// <param name="zos">Zipotputstream</param>
        /// <param name="crc">Crc32 class</param>
        private void ZipEntry2(string file, string RootDir, ZipOutputStream zos, Crc32 crc)
        {
            FileStream fs = File.OpenRead(file);
            byte[] buffer = new byte[fs.Length];
            fs.Read(buffer, 0, buffer.Length);
            ZipEntry entry = new ZipEntry(file);
            entry.Size = fs.Length;
            fs.Close();
            crc.Reset();
            crc.Update(buffer);
            entry.Crc = crc.Value;
            zos.PutNextEntry(entry);
            zos.Write(buffer, 0, buffer.Length);
        }

        /// <summary>
        /// Retrieves a list of all files contained within a zip archive that match a pattern
        /// </summary>
        /// <param name="ZipArchive">Zip archive</param>
        /// <param name="filePattern">Filename or part of filename to be searched</param>
        /// <returns>String array containing the names of the files</returns>
        public ArrayList Search(string ZipArchive, string filePattern)
        {
            ArrayList matches = new ArrayList();

            ZipInputStream ZipStream = new ZipInputStream(File.OpenRead(ZipArchive));

            ZipEntry file;
            while ((file = ZipStream.GetNextEntry()) != null)
            {
                // Match is a case-insensitive substring on the full entry path, so "a.dll" also
                // matches "lib/data.dll2".
                if (file.Name.ToUpperInvariant().Contains(filePattern.ToUpperInvariant()))
                {
                    matches.Add(file.Name);
                }
            }

            ZipStream.Close();

            return matches;
        }

        /// <summary>
        /// Retrieves a list of all files contained within a zip archive that match a regular expression. 
        /// Patterns should be case insensitive.
        /// </summary>
        /// <param name="ZipArchive">Zip archive</param>
        /// <param name="rePattern">Regular expression</param>
        /// <returns>String array containing the names of the files</returns>
        public ArrayList SearchRE(string ZipArchive, string rePattern)
        {
            Regex searchTerm = new Regex(rePattern, RegexOptions.IgnoreCase);
            ArrayList matches = new ArrayList();

            ZipInputStream ZipStream = new ZipInputStream(File.OpenRead(ZipArchive));

            ZipEntry file;
            while ((file = ZipStream.GetNextEntry()) != null)
            {
                if (searchTerm.IsMatch(file.Name))
                {
                    matches.Add(file.Name);
                }
            }

            ZipStream.Close();

            return matches;
        }

        /// <summary>
        /// Verify a zip compress file
        /// </summary>
        /// <param name="FileToUnzip">Zip archive</param>
        /// <returns>true if file is valid, false if not</returns>
        public bool verifyFile(string FileToUnzip)
        {
            return verifyFile(FileToUnzip, "");
        }

        /// <summary>
        /// Verify a zip compress file
        /// </summary>
        /// <param name="FileToUnzip">Zip archive</param>
        /// <returns>true if file is valid, false if not</returns>
        public bool verifyFile(string FileToUnzip, string Password)
        {
            ZipInputStream ZipStream = new ZipInputStream(File.OpenRead(FileToUnzip));
            if (Password != String.Empty)
            {
                ZipStream.Password = Password;
            }

            try
            {
                ZipEntry file;
                while ((file = ZipStream.GetNextEntry()) != null)
                {
                    string fileName = Path.GetFileName(file.Name);
                    // Directory entries have no file name and have no data to read.
                    if (fileName != String.Empty)
                    {
                        try
                        {
                            int size = 2048;
                            byte[] data = new byte[2048];
                            // Reading to the end makes the library decompress and check each
                            // entry; any read error means the archive is reported as invalid.
                            do
                            {
                                size = ZipStream.Read(data, 0, data.Length);
                            }
                            while (size > 0);
                        }
                        catch
                        {
                            return false;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                ZipStream.Close();
                ZipStream = null;
                GC.Collect();
            }

            return true;
        }

        /// <summary>
        /// Unzip a given zip archive
        /// </summary>
        /// <param name="FileToUnzip">Zipped input file</param>
        public void UnZip(string FileToUnzip)
        {
            UnZip(FileToUnzip, true);
        }

        /// <summary>
        /// Unzip a given zip archive
        /// </summary>
        /// <param name="FileToUnzip">Zipped input file</param>
        public void UnZip(string FileToUnzip, bool useFolderName)
        {
            UnZip(FileToUnzip, ".", "", useFolderName);
        }

        /// <summary>
        /// Unzip a given zip archive 
        /// </summary>
        /// <param name="FileToUnzip">Zipped input file</param>
        /// <param name="TargetDirectory">Target directory where the unzipped files will be placed</param>
        public void UnZip(string FileToUnzip, string TargetDirectory)
        {
            UnZip(FileToUnzip, TargetDirectory, true);
        }

        /// <summary>
        /// Unzip a given zip archive 
        /// </summary>
        /// <param name="FileToUnzip">Zipped input file</param>
        /// <param name="TargetDirectory">Target directory where the unzipped files will be placed</param>
        public void UnZip(string FileToUnzip, string TargetDirectory, bool useFolderName)
        {
            UnZip(FileToUnzip, TargetDirectory, "", useFolderName);
        }

        /// <summary>
        /// Unzip a given zip archive 
        /// </summary>
        /// <param name="FileToUnzip">Zipped input file</param>
        /// <param name="TargetDirectory">Target directory where the unzipped files will be placed</param>
        public void UnZip(string FileToUnzip, string TargetDirectory, string Password)
        {
            UnZip(FileToUnzip, TargetDirectory, Password, true);
        }

        /// <summary>
        /// Unzip a given zip archive 
        /// </summary>
        /// <param name="FileToUnzip">Zipped input file</param>
        /// <param name="TargetDirectory">Target directory where the unzipped files will be placed</param>
        public void UnZip(string FileToUnzip, string TargetDirectory, string Password, bool useFolderName)
        {
            // The argument is overwritten here, so every overload extracts with entry folders kept
            // whatever the caller passes.
            useFolderName = true;
            // An empty target means the current directory.
            if (TargetDirectory.Length == 0) TargetDirectory = ".";
            ZipInputStream ZipStream = new ZipInputStream(File.OpenRead(FileToUnzip));
            if (Password != String.Empty)
            {
                ZipStream.Password = Password;
            }

            try
            {
                ZipEntry file;
                while ((file = ZipStream.GetNextEntry()) != null)
                {
                    string directoryName = Path.GetDirectoryName(file.Name);
                    string fileName = Path.GetFileName(file.Name);

                    if (file.IsDirectory)
                    {
                        string fullDirectoryPath = Path.Combine(TargetDirectory, file.Name);
                        // Directory entries are checked like files, so an entry such as "../x/"
                        // throws before anything is created outside TargetDirectory.
                        if (!IsWithinDirectory(TargetDirectory, fullDirectoryPath))
                        {
                            throw new IOException("Entry " + file.Name + " is outside the target directory");
                        }
                        Directory.CreateDirectory(fullDirectoryPath);
                        continue;
                    }

                    // Rooted names such as "/etc/x" would make Path.Combine drop TargetDirectory,
                    // so leading separators are stripped first; the containment check below still
                    // rejects any ".." escape.
                    string entryFileName = file.Name;
                    // remove leading separators from rooted entry names
                    if (Path.IsPathRooted(file.Name))
                    {
                        entryFileName = file.Name.TrimStart('\\', '/');
                    }
                    string fullZipToPath = Path.Combine(TargetDirectory, entryFileName);
                    if (!IsWithinDirectory(TargetDirectory, fullZipToPath))
                    {
                        throw new IOException("Entry " + file.Name + " is outside the target directory");
                    }
                    string filePathName = Path.GetDirectoryName(fullZipToPath);
                    if (!string.IsNullOrEmpty(filePathName) && !Directory.Exists(filePathName))
                        Directory.CreateDirectory(filePathName);

                    byte[] buf = new byte[2048];

                    // Read the data and write it to the file.
                    using (FileStream streamWriter = File.Create(fullZipToPath))
                    {
                        try
                        {
                            while (true)
                            {
                                int size = ZipStream.Read(buf, 0, buf.Length);
                                if (size <= 0) break;
                                streamWriter.Write(buf, 0, size);
                            }
                        }
                        catch (Exception bufferEx)
                        {
                            throw bufferEx;
                        }
                        finally
                        {
                            streamWriter.Close();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                ZipStream.Close();
                ZipStream = null;
                GC.Collect();
            }
        }

        /// <summary>
        /// Searches a file in a given zip archive and unzips it to a given directory
        /// </summary>
        /// <param name="ModuleName">File to search</param>
        /// <param name="FileToUnzip">Zipped input file</param>
        /// <param name="TargetDirectory">Target directory where the unzipped files will be placed</param>
        public void GetModule(string ModuleName, string FileToUnzip, string TargetDirectory, string Password)
        {
            Exception NotFoundException = new Exception("Module " + ModuleName + " not found in " + FileToUnzip);
            bool found = false;
            string BackupCurentDirectory = Directory.GetCurrentDirectory();

            if (TargetDirectory.Length == 0) TargetDirectory = ".";
            Directory.SetCurrentDirectory(TargetDirectory);
            ZipInputStream ZipStream = new ZipInputStream(File.OpenRead(FileToUnzip));
            if (Password != String.Empty)
            {
                ZipStream.Password = Password;
            }

            ZipEntry file = null;
            try
            {
                while ((file = ZipStream.GetNextEntry()) != null)
                {
                    string fileName = Path.GetFileName(file.Name);
                    // The whole entry path must match, case-insensitively; a bare file name does
                    // not match an entry stored under a folder.
                    if (file.Name.ToUpperInvariant() == ModuleName.ToUpperInvariant())
                    {
                        // Checked against "." because the current directory was switched to
                        // TargetDirectory above, so relative entry names resolve beneath it.
                        if (!IsWithinDirectory(".", file.Name))
                        {
                            throw new IOException("Entry " + file.Name + " is outside the target directory");
                        }
                        string directoryName = Path.GetDirectoryName(file.Name);
                        if (directoryName.Length > 0 && !Directory.Exists(directoryName))
                        {
                            try
                            {
                                Directory.CreateDirectory(directoryName);
                            }
                            catch (Exception directoryEx)
                            {
                                Exception exception = new Exception("Create directory " + directoryName + ": " + directoryEx.ToString(), directoryEx);
                                Directory.SetCurrentDirectory(BackupCurentDirectory);
                                ZipStream.Close();
                                throw exception;
                            }
                        }
                        if (fileName != String.Empty)
                        {
                            FileStream streamWriter = File.Create(file.Name);

                            int size = 2048;
                            byte[] data = new byte[2048];
                            while (true)
                            {
                                size = ZipStream.Read(data, 0, data.Length);
                                if (size > 0)
                                {
                                    streamWriter.Write(data, 0, size);
                                }
                                else
                                {
                                    break;
                                }
                            }

                            streamWriter.Close();
                        }
                        found = true;
                        break;
                    }
                }

                if (!found)
                {
                    ZipStream.Close();
                    Directory.SetCurrentDirectory(BackupCurentDirectory);
                    throw NotFoundException;
                }
            }
            catch
            {
                Directory.SetCurrentDirectory(BackupCurentDirectory);
                throw NotFoundException;
            }

            Directory.SetCurrentDirectory(BackupCurentDirectory);

            ZipStream.Close();
        }

        /// <summary>
        /// Provides a string array of all files within the root directory as well as any subdirectories
        /// </summary>
        /// <param name="RootDir">Root directory to search within</param>
        /// <returns>Array of strings that represent the files within the directory and all subdirectories</returns>
        public string[] GetFilesRecursively(string RootDir)
        {
            try
            {
                return GetFilesRecursively(RootDir, "");
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Provides a string array of all files within the root directory as well as any subdirectories
        /// </summary>
        /// <param name="RootDir">Root directory to search within</param>
        /// <returns>Array of strings that represent the files within the directory and all subdirectories</returns>
        private string[] GetFilesRecursively(string RootDir, string SearchPattern)
        {
            try
            {
                ArrayList Entries = new ArrayList();
                GetFilesRecurs(RootDir, SearchPattern, Entries);

                string[] FileList = new string[Entries.Count];
                for (int i = 0; i < Entries.Count; i++)
                {
                    FileList[i] = Entries[i].ToString();
                }

                return FileList;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Recursive method (private) to get file entries within a root directory and all subdirectories
        /// </summary>
        /// <param name="RootDir">Root directory to search within</param>
        /// <param name="Entries">ArrayList of name entries (files and directories)</param>
        private void GetFilesRecurs(string RootDir, ArrayList Entries)
        {
            try
            {
                GetFilesRecurs(RootDir, "", Entries);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Recursive method (private) to get file entries within a root directory and all subdirectories
        /// </summary>
        /// <param name="RootDir">Root directory to search within</param>
        /// <param name="Entries">ArrayList of name entries (files and directories)</param>
        private void GetFilesRecurs(string RootDir, string SearchPattern, ArrayList Entries)
        {
            string[] Directories, FileNames;
            try
            {
                // Subfolders are visited first, so nested entries come before their parent's files
                // in the list, and each folder name is added after its files.
                Directories = Directory.GetDirectories(RootDir);
                foreach (string p in Directories)
                {
                    GetFilesRecurs(p, SearchPattern, Entries);
                }

                if (SearchPattern.Length > 0)
                {
                    FileNames = Directory.GetFiles(RootDir, SearchPattern);
                }
                else
                {
                    FileNames = Directory.GetFiles(RootDir);
                }

                foreach (string FileName in FileNames)
                {
                    Entries.Add(FileName);
                }
                Entries.Add(RootDir);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Add a module file to a zip archive
        /// </summary>
        /// <param name="FileToAdd">File to add</param>
        /// <param name="ZipFile">ZipFile where the file will be added</param>
        public bool AddModule(string ModulePathName, string RootDir, string ZipFile)
        {
            Hashtable ht = new Hashtable();
            Hashtable htDirs = new Hashtable();

            // Backslashes are turned into "/" so the name compares equal to zip entry names, which
            // use forward slashes.
            string ModuleName = ModulePathName.Replace(@"\\", "/").Replace('\\', '/');
            string Root = RootDir.Replace(@"\\", "/").Replace('\\', '/');

            // One trailing slash is trimmed so "lib/" and "lib" both give "lib/a.dll" and not
            // "lib//a.dll".
            if (Root.EndsWith("/"))
            {
                Root = Root.Substring(0, Root.Length - 1);
            }
            string BackupCurentDirectory = Directory.GetCurrentDirectory();

            ZipFile = Path.GetFullPath(ZipFile);
            string DirToWork = Path.GetDirectoryName(ZipFile);
            if (DirToWork.Length == 0) DirToWork = ".";
            // The working directory is switched to the archive's folder, so relative paths in
            // ModulePathName and RootDir resolve from there.
            Directory.SetCurrentDirectory(DirToWork);
            // The whole archive is read into memory before it is recreated, because File.Create
            // below truncates the same file.
            ZipInputStream ZipStream = new ZipInputStream(File.OpenRead(ZipFile));

            ZipEntry file;
            while ((file = ZipStream.GetNextEntry()) != null)
            {
                byte[] buffer = null;

                if (file.IsDirectory)
                {
                    htDirs.Add(file.Name, buffer);
                    continue;
                }

                string fileName = Path.GetFileName(file.Name);

                if (fileName != String.Empty)
                {
                    using (MemoryStream streamWriter = new MemoryStream(100))
                    {
                        int size = 2048;
                        byte[] data = new byte[size];

                        while (true)
                        {
                            size = ZipStream.Read(data, 0, data.Length);
                            if (size > 0)
                            {
                                streamWriter.Write(data, 0, size);
                            }
                            else
                            {
                                break;
                            }
                        }

                        streamWriter.Seek(0, SeekOrigin.Begin);
                        buffer = new byte[streamWriter.Length];
                        streamWriter.Read(buffer, 0, (int)streamWriter.Length);

                        ht.Add(file.Name, buffer);
                    }
                }
            }

            ZipStream.Close();

            ZipOutputStream s = new ZipOutputStream(File.Create(ZipFile));

            s.SetLevel(m_CompressionLevel);
            if (progressInfo == null)
            {
                progressInfo = new ProgressInfo();
            }
            // Offsets the first of the two Notify calls below, so the step count rises by one per
            // AddModule and not by two.
            progressInfo.Step -= 1;
            // cleanUp is false because the archive has already been truncated by File.Create;
            // deleting it here would lose every entry read into memory.
            bool Cancelled = Notify(s, RootDir, ModulePathName, ZipFile, BackupCurentDirectory, false);

            ICSharpCode.SharpZipLib.Checksum.Crc32 ecrc = new ICSharpCode.SharpZipLib.Checksum.Crc32();
            foreach (string FileName in htDirs.Keys)
            {
                ZipEntry newEntry = new ZipEntry(FileName);
                s.PutNextEntry(newEntry);
            }

            // Entry name the module will have inside the archive, e.g. Root "lib" and module
            // "C:\src\a.dll" give "lib/a.dll"; an existing entry with that exact name is skipped
            // so it is replaced rather than duplicated.
            string Name = Root + "/" + Path.GetFileName(ModuleName);
            foreach (string FileName in ht.Keys)
            {
                if (!FileName.Equals(Name))
                {
                    ZipEntry newEntry = new ZipEntry(FileName);
                    byte[] buffer = (byte[])ht[FileName];

                    newEntry.Size = buffer.Length;

                    ecrc.Reset();
                    ecrc.Update(buffer);

                    newEntry.Crc = ecrc.Value;

                    s.PutNextEntry(newEntry);
                    s.Write(buffer, 0, buffer.Length);
                }
            }
            ecrc.Reset();

            Cancelled = Notify(s, RootDir, ModulePathName, ZipFile, BackupCurentDirectory, false);

            // The entry is stored as Root + "/" + file name, so this directory change only affects how
            // a relative path is opened.
            Directory.SetCurrentDirectory(RootDir);
            ZipEntry(ModulePathName, Root, s, ecrc);
            Directory.SetCurrentDirectory(BackupCurentDirectory);

            s.Finish();
            s.Close();
            // Returns the result of the second Notify only: true means continue, false means
            // cancelled, even though the variable is named Cancelled.
            return Cancelled;
        }

        /// <summary>
        /// Add a module file to a zip archive
        /// </summary>
        /// <param name="FileToAdd">File to add</param>
        /// <param name="ZipFile">ZipFile where the file will be added</param>
        public bool AddModule(string ModulePathName, string RootDir, string ZipFile, string Password)
        {
            return AddModule(ModulePathName, RootDir, ZipFile, Password, false);
        }

        /// <summary>
        /// Add or Remove a module file to a zip archive
        /// </summary>
        /// <param name="FileToAdd">File to add</param>
        /// <param name="ZipFile">ZipFile where the file will be added</param>
        private bool AddModule(string ModulePathName, string RootDir, string ZipFile, string Password, bool removeOnly)
        {
            Hashtable ht = new Hashtable();

            // Same name normalisation as the public AddModule, needed for the exact-match skip of
            // the replaced entry.
            string ModuleName = ModulePathName.Replace(@"\\", "/").Replace('\\', '/');
            string Root = RootDir.Replace(@"\\", "/").Replace('\\', '/');
            if (Root.EndsWith("/"))
            {
                Root = Root.Substring(0, Root.Length - 1);
            }
            string BackupCurentDirectory = Directory.GetCurrentDirectory();

            ZipFile = Path.GetFullPath(ZipFile);
            string DirToWork = Path.GetDirectoryName(ZipFile);
            if (DirToWork.Length == 0) DirToWork = ".";
            Directory.SetCurrentDirectory(DirToWork);

            ZipInputStream ZipStream = new ZipInputStream(File.OpenRead(ZipFile));
            if (Password != String.Empty)
            {
                ZipStream.Password = Password;
            }

            ZipEntry file;
            while ((file = ZipStream.GetNextEntry()) != null)
            {
                string fileName = Path.GetFileName(file.Name);

                // Directory entries have no file name and are not kept, so empty folders vanish
                // from an archive rewritten here.
                if (fileName != String.Empty)
                {
                    using (MemoryStream streamWriter = new MemoryStream(100))
                    {
                        int size = 2048;
                        byte[] data = new byte[size];

                        while (true)
                        {
                            size = ZipStream.Read(data, 0, data.Length);
                            if (size > 0)
                            {
                                streamWriter.Write(data, 0, size);
                            }
                            else
                            {
                                break;
                            }
                        }

                        streamWriter.Seek(0, SeekOrigin.Begin);
                        byte[] buffer = new byte[streamWriter.Length];
                        streamWriter.Read(buffer, 0, (int)streamWriter.Length);

                        ht.Add(file.Name, buffer);
                    }
                }

            }

            ZipStream.Close();

            MemoryStream outBuffer = new MemoryStream();
            ZipOutputStream s = new ZipOutputStream(outBuffer);
            s.SetLevel(m_CompressionLevel);
            if (progressInfo == null)
            {
                progressInfo = new ProgressInfo();
            }
            progressInfo.Step -= 1;
            bool Cancelled = Notify(s, RootDir, ModulePathName, ZipFile, BackupCurentDirectory, false);
            // Applied after the first Notify but before any entry is written, so every rewritten
            // entry is encrypted again.
            if (Password != String.Empty)
            {
                s.Password = Password;
            }

            Crc32 crc = new Crc32();
            // Must be built the same way as the entry name in ZipEntry(file, RootDir, ...), or a
            // replace would leave two copies.
            string Name = Root + "/" + Path.GetFileName(ModuleName);
            foreach (string FileName in ht.Keys)
            {
                if (!FileName.Equals(Name))
                {
                    ZipEntry newEntry = new ZipEntry(FileName);
                    byte[] buffer = (byte[])ht[FileName];

                    newEntry.Size = buffer.Length;

                    crc.Reset();
                    crc.Update(buffer);

                    newEntry.Crc = crc.Value;

                    s.PutNextEntry(newEntry);
                    s.Write(buffer, 0, buffer.Length);
                }
            }
            // With removeOnly the matching entry is dropped and nothing replaces it, which is how
            // RemoveModule works.
            if (!removeOnly)
            {
                crc.Reset();
                // The new entry is named Root + "/" + file name, the same name that was skipped
                // above.
                ZipEntry(ModulePathName, Root, s, crc);
            }

            Cancelled = Notify(s, RootDir, ModulePathName, ZipFile, BackupCurentDirectory, false);
            Directory.SetCurrentDirectory(BackupCurentDirectory);
            s.Finish();
            s.Close();
            File.WriteAllBytes(ZipFile, outBuffer.ToArray());
            return Cancelled;
        }

        /// <summary>
        /// Replace a module file to a zip archive
        /// </summary>
        /// <param name="FileToAdd">File to replace</param>
        /// <param name="ZipFile">ZipFile where the file will be replaced</param>
        public bool ReplaceModule(string ModulePathName, string RootDir, string ZipFile, string Password)
        {
            return AddModule(ModulePathName, RootDir, ZipFile, Password, false);
        }

        /// <summary>
        /// Remove a module file from a zip archive
        /// </summary>
        /// <param name="FileToRemove">File to remove</param>
        /// <param name="ZipFile">ZipFile where the file will be removed</param>
        public void RemoveModule(string ModuleName, string RootDir, string ZipFile, string Password)
        {
            AddModule(ModuleName, RootDir, ZipFile, Password, true);
        }
        /// <summary>
        /// Notify the status of the compress process
        /// </summary>
        /// <param name="stream">Compression instance</param>
        /// <param name="RootDir">Root directory because in zip is set.</param>
        /// <param name="ModulePathName">Module to process</param>
        /// <param name="ZipFile">Zip file name</param>
        private bool Notify(ZipOutputStream stream, string RootDirModulePathName, string ModulePathName, string ZipFile, string CurrentDirectoryBackup, bool cleanUp)
        {
            // Returning false from validateFileHandler stops the run like a cancel, but without
            // deleting the archive or restoring the directory.
            if ((validateFileHandler != null) && (!validateFileHandler(ModulePathName)))
            {
                return false;
            }
            if (performStepHandler != null)
            {
                progressInfo.CurentDirectory = RootDirModulePathName;
                progressInfo.StepIncrement();
                progressInfo.InfoProgress = ModulePathName;
                progressInfo.InfoError = "";
                progressInfo.TargetFile = ZipFile;
                bool Continue = performStepHandler(progressInfo);
                if (!Continue)
                {
                    progressInfo.InfoError = "Process stopped by the user";
                    // Only the full-archive zip methods pass true; AddModule passes false because
                    // deleting would destroy the rewritten archive.
                    if (cleanUp)
                    {
                        CleanUp(stream);
                        File.Delete(ZipFile);
                    }
                    // Restore path
                    Directory.SetCurrentDirectory(CurrentDirectoryBackup);
                    return false;
                }
            }

            return true;
        }
        /// <summary>
        /// Get or set the compression level
        /// </summary>
        /// <returns>The actual compression level</returns>
        public int CompressionLevel
        {
            get
            {
                return m_CompressionLevel;
            }
            set
            {
                // Values are clamped to 0 to 9, while the constructor ignores out-of-range values
                // and leaves the default of -1.
                m_CompressionLevel = value < 0 ? 0 : value > 9 ? 9 : value;
            }
        }
        /// <summary>
        /// Check whether a path resolves to the base directory or a location below it
        /// </summary>
        private static bool IsWithinDirectory(string baseDirectory, string path)
        {
            // Both sides go through GetFullPath so ".." segments and relative paths are resolved
            // against the current directory before comparing.
            string root = Path.GetFullPath(baseDirectory).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            string full = Path.GetFullPath(path).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            // The separator is appended before StartsWith so a sibling such as "C:\out2" is not
            // taken as inside "C:\out". The comparison ignores case, which matches Windows paths.
            return full.Equals(root, StringComparison.OrdinalIgnoreCase)
                || full.StartsWith(root + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase);
        }
        /// <summary>
        /// Clean the resources used
        /// </summary>
        /// <param name="s">Compression instance</param>
        private void CleanUp(ZipOutputStream s)
        {
            s.Finish();
            s.Close();
            // Assigning null only clears the local parameter; the caller's reference is unchanged.
            s = null;
            GC.Collect();
        }
    }
}
