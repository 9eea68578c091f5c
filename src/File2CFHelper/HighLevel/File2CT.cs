using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using File2CFHelper.HighLevel.CT;

namespace File2CFHelper.HighLevel
{
    /// <summary>
    /// The texts of a device description (.2ct, XML with root File2CT): per language, the
    /// description, help link and image of each key.
    /// </summary>
    public class File2CT
    {
        private Dictionary<string, Language> languages = new Dictionary<string, Language>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// False, with the object left as it was, when the file is missing or malformed.
        /// </summary>
        public bool Load(string filename)
        {
            Dictionary<string, Language> read = new Dictionary<string, Language>(StringComparer.OrdinalIgnoreCase);
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(filename);
                if (doc.DocumentElement.Name != "File2CT")
                    return false;
                foreach (XmlElement l in File2CF.Elements(doc.DocumentElement, "Language"))
                {
                    Language language = new Language();
                    language.Name = l.GetAttribute("Name");
                    foreach (XmlElement t in File2CF.Elements(l, "Text"))
                    {
                        Text text = new Text();
                        XmlRecord.Read(t, text);
                        language.Texts.Add(text.Key, text);
                    }
                    read.Add(language.Name, language);
                }
            }
            catch (Exception e) when (XmlRecord.IsFileError(e))
            {
                return false;
            }
            languages = read;
            return true;
        }

        /// <summary>
        /// The texts of key in language; a language that the file lacks reads as the file's first
        /// one. False, with the arguments unchanged, when the key has no text.
        /// </summary>
        public bool GetText(string language, string key, ref string description, ref string link, ref string image)
        {
            Language lang = null;
            if (language == null || !languages.TryGetValue(language, out lang))
                foreach (Language first in languages.Values)
                {
                    lang = first;
                    break;
                }
            Text text;
            if (lang == null || key == null || !lang.Texts.TryGetValue(key, out text))
                return false;
            description = text.Description;
            link = text.Link;
            image = text.Image;
            return true;
        }
    }
}
