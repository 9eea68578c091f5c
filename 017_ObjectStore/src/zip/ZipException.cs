using System;

namespace ObjectStore.Zip
{
  /// <summary>
  /// A ZipArchive could not be opened (the file is in use or is no zip) or written.
  /// </summary>
  [Serializable]
  public class ZipException : Exception
  {
    public ZipException(string message, Exception inner)
      : base(message, inner)
    {
    }
  }
}
