/*
 * Supplies a default font name, which is computed on first read and then cached in a static field.
 */
using System;
using System.Drawing;

namespace GUIEngine
{
    public class Defaults
    {
        private static string defaultFontName = string.Empty;
        public static string FontName
        {
            get
            {
                if (defaultFontName == string.Empty)
                {
                    // The FontFamily constructor throws ArgumentException when the family is not
                    // installed, and the catch then uses the generic sans-serif name.
                    try
                    {
                        FontFamily ff = new FontFamily("Arial Unicode MS");
                        defaultFontName = ff.Name;
                    }
                    catch (Exception)
                    {
                        defaultFontName = FontFamily.GenericSansSerif.Name;
                    }
                }
                return defaultFontName;
            }
        }
    }
}
