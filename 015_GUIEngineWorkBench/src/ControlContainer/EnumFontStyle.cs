/*
 * Translates font styles between the namespace's own FontStyle and System.Drawing.FontStyle by
 * testing each known flag and setting the matching one, so the two enums need not share numeric
 * values. W2I feeds font construction and font-family queries, and I2W reads a font's style back.
 */
using System.Drawing;

namespace GUIEngine.WorkBench.ControlContainer
{
    class EnumFontStyle
    {
        public static System.Drawing.FontStyle W2I_FontStyle(FontStyle enumObj)
        {
            System.Drawing.FontStyle fs = System.Drawing.FontStyle.Regular;

            // The combined bold-and-italic branch gives the same result as setting each flag on
            // its own. For example, Bold | Underline first becomes Bold and then gains Underline.
            if ((enumObj & FontStyle.Bold) == FontStyle.Bold && (enumObj & FontStyle.Italic) == FontStyle.Italic)
                fs = System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic;
            else if ((enumObj & FontStyle.Bold) == FontStyle.Bold)
                fs = System.Drawing.FontStyle.Bold;
            else if ((enumObj & FontStyle.Italic) == FontStyle.Italic)
                fs = System.Drawing.FontStyle.Italic;

            if ((enumObj & FontStyle.Strikeout) == FontStyle.Strikeout)
                fs = fs | System.Drawing.FontStyle.Strikeout;

            if ((enumObj & FontStyle.Underline) == FontStyle.Underline)
                fs = fs | System.Drawing.FontStyle.Underline;

            // Flags other than Bold, Italic, Strikeout and Underline are dropped, and an input
            // with none of them gives Regular.
            return fs;
        }

        public static FontStyle I2W_FontStyle(System.Drawing.FontStyle enumObj)
        {
            FontStyle fs = FontStyle.Regular;

            if ((enumObj & System.Drawing.FontStyle.Bold) == System.Drawing.FontStyle.Bold
                && (enumObj & System.Drawing.FontStyle.Italic) == System.Drawing.FontStyle.Italic)
                fs = FontStyle.Bold | FontStyle.Italic;
            else if ((enumObj & System.Drawing.FontStyle.Bold) == System.Drawing.FontStyle.Bold)
                fs = FontStyle.Bold;
            else if ((enumObj & System.Drawing.FontStyle.Italic) == System.Drawing.FontStyle.Italic)
                fs = FontStyle.Italic;

            if ((enumObj & System.Drawing.FontStyle.Strikeout) == System.Drawing.FontStyle.Strikeout)
                fs = fs | FontStyle.Strikeout;

            if ((enumObj & System.Drawing.FontStyle.Underline) == System.Drawing.FontStyle.Underline)
                fs = fs | FontStyle.Underline;

            return fs;
        }
    }
}
