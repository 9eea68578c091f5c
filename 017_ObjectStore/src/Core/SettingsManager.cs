using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Xml;

namespace ObjectStore.Core
{
    /// <summary>
    /// Named user settings kept in an XML file:
    /// &lt;UserSettings&gt;&lt;Setting name="UndoRedoEnabled" value="True" /&gt;...&lt;/UserSettings&gt;.
    /// Values are kept as invariant text and converted when read.
    /// </summary>
    public class SettingsManager
    {
        private const string ROOT = "UserSettings";
        private const string SETTING = "Setting";
        private const string NAME = "name";
        private const string VALUE = "value";

        private readonly Dictionary<string, string> settings = new Dictionary<string, string>();

        /// <summary>
        /// Replaces the settings with those of the file; a missing file leaves none.
        /// </summary>
        public void LoadFrom(string fileName)
        {
            lock (settings)
            {
                settings.Clear();
                if (!File.Exists(fileName))
                    return;

                XmlDocument doc = new XmlDocument();
                doc.Load(fileName);
                foreach (XmlNode node in doc.DocumentElement.SelectNodes(SETTING))
                {
                    XmlAttribute name = node.Attributes[NAME];
                    XmlAttribute value = node.Attributes[VALUE];
                    if (name != null && value != null)
                        settings[name.Value] = value.Value;
                }
            }
        }

        public void SaveTo(string fileName)
        {
            lock (settings)
            {
                XmlDocument doc = new XmlDocument();
                doc.AppendChild(doc.CreateXmlDeclaration("1.0", "utf-8", null));
                XmlElement root = doc.CreateElement(ROOT);
                doc.AppendChild(root);
                foreach (KeyValuePair<string, string> pair in settings)
                {
                    XmlElement node = doc.CreateElement(SETTING);
                    node.SetAttribute(NAME, pair.Key);
                    node.SetAttribute(VALUE, pair.Value);
                    root.AppendChild(node);
                }
                doc.Save(fileName);
            }
        }

        /// <summary>
        /// The setting converted to T; default(T) when it is not set.
        /// </summary>
        public T Get<T>(string key)
        {
            string value;
            lock (settings)
            {
                if (!settings.TryGetValue(key, out value))
                    return default(T);
            }
            return (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFromString(null, CultureInfo.InvariantCulture, value);
        }
    }
}
