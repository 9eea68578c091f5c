using System.Collections.Generic;

namespace File2CFHelper.HighLevel.CT
{
    /// <summary>
    /// The texts of one language, by key.
    /// </summary>
    public class Language
    {
        public string Name = "";
        public Dictionary<string, Text> Texts = new Dictionary<string, Text>();
    }

    /// <summary>
    /// What a key (a variable's DescriptionKey, a category's key, a setting's text) reads as in
    /// one language: its description, a help link and an image.
    /// </summary>
    public class Text
    {
        public string Key = "";
        public string Description = "";
        public string Link = "";
        public string Image = "";
    }
}
