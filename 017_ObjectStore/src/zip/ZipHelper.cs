using System;
using System.IO;
using System.Collections.Generic;
using ICSharpCode.SharpZipLib.Checksum;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.GZip;

using ObjectStore.io;

namespace ObjectStore.zip
{
    /// <summary>
    /// This class provides the methods for creating Zip archives.
    /// </summary>
    public class ZipHelper
    {
        /// <summary>
        /// Writes each listed file as one entry into a new archive at zipfullname, replacing any
        /// file already there. Any exception makes it return false instead of throwing.
        /// </summary>
        public static bool CreateZipFromStringList(string zipfullname, List<string> filenames, bool savepathinfo)
        {
            ZipOutputStream s = null;
            try
            {
                // create the output stream
                Crc32 crc = new Crc32();
                s = new ZipOutputStream(File.Create(zipfullname));
                string strZipParentDirectory = Path.GetDirectoryName(zipfullname); 

                s.SetLevel(6); // 0 - store only to 9 - means best compression

                string strFileNameInZip = string.Empty;
                string strBasePath = string.Empty;
                foreach (string strFullFilePath in filenames)
                {
                    FileStream fs = File.OpenRead(strFullFilePath);
                    // The whole file is read into memory so its CRC and size are known before the
                    // entry header is written.
                    byte[] buffer = new byte[fs.Length];
                    fs.Read(buffer, 0, buffer.Length);

                    strFileNameInZip = strFullFilePath;
                    strBasePath = Path.GetFileName(strFullFilePath);
                    // The entry name is the file's folder relative to the archive's folder, plus
                    // the file name, with backslashes then turned into forward slashes.
                    strFileNameInZip = PathHelper.GetRelativePath(strZipParentDirectory,
                        Path.GetDirectoryName(strFullFilePath)) + @"\" + strBasePath;
                    strFileNameInZip = strFileNameInZip.Replace('\\', '/');
                    if (!savepathinfo)
                    {
                        strFileNameInZip = strBasePath;
                    }

                    ZipEntry entry = new ZipEntry(strFileNameInZip);

                    entry.DateTime = DateTime.Now;

                    // set Size and the crc, because the information
                    // about the size and crc should be stored in the header
                    // if it is not set it is automatically written in the footer.
                    // (in this case size == crc == -1 in the header)
                    // Some ZIP programs have problems with zip files that don't store
                    // the size and crc in the header.
                    entry.Size = fs.Length;
                    fs.Close();

                    // One Crc32 object serves every entry, so it must be reset before each file.
                    crc.Reset();
                    crc.Update(buffer);

                    entry.Crc = crc.Value;

                    s.PutNextEntry(entry);

                    s.Write(buffer, 0, buffer.Length);

                }

                // Finish writes the central directory; without it the archive cannot be read.
                s.Finish();
                s.Close();
                s.Dispose();
             }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                if (s != null)
                {
                    s.Close();
                }
            }

            return true;
        }
    }
}
