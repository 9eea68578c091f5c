/*
 * Compresses one file into a .zip beside it, and extracts archives either flat into a folder or
 * with the folders named in entry names. Every extracted path goes through EnsureInside, which
 * throws IOException for any entry that resolves outside the target folder. Entry data is copied
 * in 2048-byte chunks.
 */
using System;
using System.Linq;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.GZip;
using ICSharpCode.SharpZipLib.Checksum;

namespace ObjectStore.io
{
    /// <summary>
	///	Classe String Zip
	///</summary>
    public class Zip
    {
        private Zip() { }

	public static void ZipFile(string sfile) 
	{
		Crc32 crc = new Crc32();
		// The output name drops the last four characters of sfile, so data.txt becomes data.zip; a
		// name without a three-letter extension loses other characters.
		ZipOutputStream stream = new ZipOutputStream(File.Create(sfile.Substring(0,sfile.Length - 4) + ".zip")) ; 		
		stream.SetLevel(6); // 6 is the default compression level ; can be changed to a number between 0 (no compression) and 9 (max compression)

		FileStream fs = File.OpenRead(sfile);
		// The whole file is read into one buffer, and the CRC and size are computed from it and
		// set on the entry before PutNextEntry.
		byte[] buffer = new byte[fs.Length];
		fs.Read(buffer, 0, buffer.Length);

		ZipEntry entry = new ZipEntry(Path.GetFileName(sfile));
		entry.DateTime = System.DateTime.Now;
		entry.Size = fs.Length;
		fs.Close();
		crc.Reset();
		crc.Update(buffer);
		entry.Crc = crc.Value;
		stream.PutNextEntry(entry);
		stream.Write(buffer, 0, buffer.Length);
		stream.Finish();
		stream.Close();
	}
	
	public static void UnzipFile(string zipFile, string dDir) 
	{
        	
		ZipInputStream zis = new ZipInputStream(File.OpenRead(zipFile));
		ZipEntry zipentry;

		while ((zipentry = zis.GetNextEntry()) != null) {
			// Entry names are joined to dDir as they stand; no folder is created here, unlike
			// UnzipFileWithSubDir.
			string FileName = EnsureInside(dDir, System.IO.Path.Combine(dDir, zipentry.Name));
           	FileStream streamWriter = File.Create(FileName);
			int size = 2048;
			byte[] data = new byte[2048];
			// Read returns 0 at the end of the current entry, which ends the copy.
			while(true){
				size = zis.Read(data, 0, data.Length);
				if (size > 0) streamWriter.Write(data, 0, size);
				else break;
			}
			streamWriter.Close();
		}
		zis.Close();
	}

    public static void UnzipFileWithSubDir(string zipFile, string dDir)
    {

        ZipInputStream zis = new ZipInputStream(File.OpenRead(zipFile));
        ZipEntry zipentry;
        string SubDirSght = "";
        string FileName = "";

       

        while ((zipentry = zis.GetNextEntry()) != null)
        {
            //Contrôle si l'entrée zip contient des dossiers
            var EntryName = zipentry.Name;
            // Every folder on the entry's path is created. For "docs/a.txt" the folder is
            // dDir\docs and the file is dDir\docs\a.txt.
            if (EntryName.Contains("/"))
            {
                // Only the first folder is split off here; the rest of the name, deeper folders
                // included, is joined below, and CreateDirectory makes all of them.
                SubDirSght = EnsureInside(dDir, dDir + "\\" + EntryName.Substring(0, EntryName.IndexOf("/")));
                FileName = EnsureInside(dDir, System.IO.Path.Combine(SubDirSght, zipentry.Name.Substring(EntryName.IndexOf("/") + 1)));
                Directory.CreateDirectory(Path.GetDirectoryName(FileName));
            }
            else
                FileName = EnsureInside(dDir, System.IO.Path.Combine(dDir, zipentry.Name));
            // Directory entries are skipped so that only file entries reach File.Create.
            if (zipentry.IsDirectory) continue;
                       
            FileStream streamWriter = File.Create(FileName);
            int size = 2048;
            byte[] data = new byte[2048];
            while (true)
            {
                size = zis.Read(data, 0, data.Length);
                if (size > 0) streamWriter.Write(data, 0, size);
                else break;
            }
            streamWriter.Close();
        }
        zis.Close();
    }

	public static void UnzipFile(string zipFile)
	{
		// Extracts next to the archive; for a bare name like a.zip the folder is empty, which
		// EnsureInside treats as the current directory.
		UnzipFile(zipFile,Path.GetDirectoryName(zipFile));
	}

	private static string EnsureInside(string baseDir, string path)
	{
		string root = Path.GetFullPath(string.IsNullOrEmpty(baseDir) ? "." : baseDir);
		// The trailing separator keeps a base of C:\out from matching C:\outside\x.
		if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
			root += Path.DirectorySeparatorChar;
		string full = Path.GetFullPath(path);
		if (!full.StartsWith(root, StringComparison.OrdinalIgnoreCase))
			throw new IOException("Zip entry is outside the target directory: " + path);
		// The path is returned as given, not the resolved full path.
		return path;
	}
        
    }
}
