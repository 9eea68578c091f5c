using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using SharpZip = ICSharpCode.SharpZipLib.Zip;

namespace ObjectStore.Zip
{
  /// <summary>
  /// A zip file read and changed entry by entry (over SharpZipLib). Opened for writing, the file
  /// is held exclusively (created when missing) until Close, which writes the changes back.
  /// this[name] gives the entry's data as a stream: opened with FileAccess.Write it is always a
  /// new, empty entry that replaces any old one; else it holds the entry's data (an empty new
  /// entry when there is none). What is written into such a stream is stored on Close.
  /// </summary>
  public class ZipArchive : IEnumerable
  {
    private FileStream file;
    private FileAccess access;
    // The archive's entries as they will be written on Close, in order; an entry without a
    // stream is still the one in the file.
    private List<string> names = new List<string>();
    private Dictionary<string, EntryStream> streams = new Dictionary<string, EntryStream>();
    private Dictionary<string, long> lengths = new Dictionary<string, long>();
    private SharpZip.ZipFile zip;
    private bool changed = false;

    /// <summary>
    /// Stream of an entry that remembers whether it was written.
    /// </summary>
    private class EntryStream : MemoryStream
    {
      public bool Written;

      public EntryStream() { }
      public EntryStream(byte[] data) { base.Write(data, 0, data.Length); Position = 0; }

      public override void Write(byte[] buffer, int offset, int count)
      {
        Written = true;
        base.Write(buffer, offset, count);
      }

      public override void WriteByte(byte value)
      {
        Written = true;
        base.WriteByte(value);
      }

      public override void SetLength(long value)
      {
        Written = true;
        base.SetLength(value);
      }
    }

    /// <summary>
    /// Throws ZipException when the file cannot be opened (missing for reading, in use, not a zip).
    /// </summary>
    public ZipArchive(string path, FileAccess access)
    {
      this.access = access;
      try
      {
        if (access == FileAccess.Read)
          file = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);
        else
          file = new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);

        if (file.Length > 0)
        {
          zip = new SharpZip.ZipFile(file);
          zip.IsStreamOwner = false;
          foreach (SharpZip.ZipEntry entry in zip)
          {
            names.Add(entry.Name);
            lengths[entry.Name] = entry.Size;
          }
        }
      }
      catch (Exception e)
      {
        if (file != null)
          file.Close();
        throw new ZipException("Cannot open the zip file " + path, e);
      }
    }

    public IEnumerator GetEnumerator()
    {
      List<ZipEntry> entries = new List<ZipEntry>();
      foreach (string name in names)
      {
        EntryStream stream;
        entries.Add(new ZipEntry(name, streams.TryGetValue(name, out stream) ? stream.Length : lengths[name]));
      }
      return entries.GetEnumerator();
    }

    public Stream this[string name]
    {
      get
      {
        EntryStream stream;
        if (access != FileAccess.Write && streams.TryGetValue(name, out stream))
        {
          stream.Position = 0;
          return stream;
        }

        if (access != FileAccess.Write && lengths.ContainsKey(name))
          stream = new EntryStream(read(name));
        else
        {
          stream = new EntryStream();
          changed = true;
        }

        if (!names.Contains(name))
          names.Add(name);
        streams[name] = stream;
        return stream;
      }
    }

    private byte[] read(string name)
    {
      SharpZip.ZipEntry entry = zip.GetEntry(name);
      using (Stream input = zip.GetInputStream(entry))
      {
        MemoryStream data = new MemoryStream();
        input.CopyTo(data);
        return data.ToArray();
      }
    }

    /// <summary>
    /// Removes the entry; nothing happens when there is none.
    /// </summary>
    public void Delete(string name)
    {
      if (names.Remove(name))
      {
        streams.Remove(name);
        changed = true;
      }
    }

    /// <summary>
    /// Writes the changes into the file and closes it.
    /// </summary>
    public void Close()
    {
      if (file == null)
        return;
      try
      {
        foreach (KeyValuePair<string, EntryStream> pair in streams)
          changed |= pair.Value.Written || !lengths.ContainsKey(pair.Key);

        if (changed && access != FileAccess.Read)
        {
          MemoryStream output = new MemoryStream();
          SharpZip.ZipOutputStream zos = new SharpZip.ZipOutputStream(output);
          zos.IsStreamOwner = false;
          zos.SetLevel(6);
          foreach (string name in names)
          {
            EntryStream stream;
            byte[] data = streams.TryGetValue(name, out stream) ? stream.ToArray() : read(name);
            SharpZip.ZipEntry entry = new SharpZip.ZipEntry(name);
            entry.DateTime = DateTime.Now;
            entry.Size = data.Length;
            zos.PutNextEntry(entry);
            zos.Write(data, 0, data.Length);
          }
          zos.Finish();
          zos.Close();

          if (zip != null)
            zip.Close();
          zip = null;
          file.SetLength(0);
          output.WriteTo(file);
        }
      }
      catch (Exception e)
      {
        throw new ZipException("Cannot write the zip file " + file.Name, e);
      }
      finally
      {
        if (zip != null)
          zip.Close();
        file.Close();
        file = null;
      }
    }
  }
}
