/*
 * Supplies the XML encoding name through one shared instance, reading it from the main
 * configuration on demand with "UTF-16" passed as the default, and caching it in static fields
 * once a non-empty value is found.
 */
using System;
using System.Text;

namespace ObjectStore.xml
{
  /// <summary>
  /// XML encoding utility.
  /// </summary>
  public class XMLEncodingDefault
  {
    private const string DEFAULT_ENC = "UTF-16";

    private static string encoding = string.Empty;
    private static bool initialized = false;

    private XMLEncodingDefault() { }

    public static readonly XMLEncodingDefault Instance = new XMLEncodingDefault();

    /// <summary>
    /// Get encoding.
    /// </summary>
    public string Encoding
    {
      get
      {
        bool cond = initialized && !string.IsNullOrEmpty(encoding);
        if (!cond)
        {
          try
          {
            encoding = configuration.ConfigLoader.findMainProperty(configuration.GlobalConfiguration.DEFAULT_XML_ENCODING, DEFAULT_ENC);
            cond = string.IsNullOrEmpty(encoding);
            if (cond)
              initialized = false;
            else
              initialized = true;
          }
          catch (Exception)
          {
            // If the configuration lookup throws, the getter returns an empty string and leaves
            // the cache unset, so the next read tries again.
            initialized = false;
            return string.Empty;
          }
        }

        return encoding;
      }
      set
      {
        encoding = value;
        // An empty or null value marks the cache unset, so the next get reads the configuration.
        if (!string.IsNullOrEmpty(encoding))
          initialized = true;
        else
          initialized = false;
      }
    }
  }
}
