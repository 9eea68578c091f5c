namespace ObjectStore.Zip
{
  /// <summary>
  /// An entry of a ZipArchive: its name in the archive and its uncompressed length.
  /// </summary>
  public class ZipEntry
  {
    private string name;
    private long length;

    public ZipEntry(string name, long length)
    {
      this.name = name;
      this.length = length;
    }

    public string Name
    {
      get { return name; }
    }

    public long Length
    {
      get { return length; }
    }
  }
}
