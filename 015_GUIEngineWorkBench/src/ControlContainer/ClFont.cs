/*
 * Wraps a System.Drawing.Font behind IFont, and every property and method forwards to the wrapped
 * font. Style values pass through EnumFontStyle, so callers work with the namespace's own
 * FontStyle rather than the drawing one. The From* methods are instance members that ignore the
 * wrapped font and return a new ClFont around the font the platform call produces.
 */
using System;
using System.Drawing;

namespace GUIEngine.WorkBench.ControlContainer
{
    public class ClFont : IFont
    {
        /// <summary>
        /// ClFont(Font) and ClFont(object) keep the caller's reference, so the wrapper and the
        /// caller share one font and Dispose affects both.
        /// </summary>
        private Font internalObject;
        public Font NativeObject { get { return internalObject; } }

        public ClFont(string familyName, float size)
        {
            internalObject = new Font(familyName, size);
        }
        public ClFont(string familyName, float size, FontStyle style)
        {
            internalObject = new Font(familyName, size,
                                      EnumFontStyle.W2I_FontStyle(style));
        }

        public ClFont(Font obj)
        {
            internalObject = obj;
        }

        /// <summary>
        /// Casts directly, so an argument that is not a Font throws InvalidCastException.
        /// </summary>
        public ClFont(object objFont)
        {
            internalObject = (Font)objFont;
        }

        /// <summary>
        /// Builds a new ClFontFamily on every read, so two reads give distinct wrappers; Equals
        /// compares the families they wrap.
        /// </summary>
        public IFontFamily FontFamily { get { return new ClFontFamily(internalObject.FontFamily); } }

        public bool Bold { get { return internalObject.Bold; } }
        
        public byte GdiCharSet { get { return internalObject.GdiCharSet; } }
        
        public bool GdiVerticalFont { get { return internalObject.GdiVerticalFont; } }
        
        public bool Italic { get { return internalObject.Italic; } }
        
        public string Name { get { return internalObject.Name; } }
        
        public bool Strikeout { get { return internalObject.Strikeout; } }
        
        public bool Underline { get { return internalObject.Underline; } }
        
        public FontStyle Style { get { return EnumFontStyle.I2W_FontStyle(internalObject.Style); } }
        
        public float Size { get { return internalObject.Size; } }
        
        public float SizeInPoints { get { return internalObject.SizeInPoints; } }
        
        public int Height { get { return internalObject.Height; } }
        
        public bool IsSystemFont { get { return internalObject.IsSystemFont; } }
        
        public string SystemFontName { get { return internalObject.SystemFontName; } }

        public IFont FromHfont(IntPtr hfont)
        {
            return new ClFont(Font.FromHfont(hfont));
        }

        public IFont FromLogFont(object lf)
        {
            return new ClFont(Font.FromLogFont(lf));
        }

        public IFont FromLogFont(object lf, IntPtr hdc)
        {
            return new ClFont(Font.FromLogFont(lf, hdc));
        }

        public IntPtr ToHfont()
        {
            return internalObject.ToHfont();
        }

        public IFont FromHdc(IntPtr hdc)
        {
            return new ClFont(Font.FromHdc(hdc));
        }

        /// <summary>
        /// Returns the cloned raw Font, not a ClFont, so a caller that needs an IFont must wrap the
        /// result.
        /// </summary>
        public object Clone()
        {
            return internalObject.Clone();
        }

        public void Dispose()
        {
            internalObject.Dispose();
        }

        /// <summary>
        /// Unwraps another ClFont and compares the wrapped fonts; any other object, such as a raw
        /// Font, goes to Font.Equals unchanged.
        /// </summary>
        public override bool Equals(object obj)
        {
            ClFont other = obj as ClFont;
            return internalObject.Equals(other != null ? other.internalObject : obj);
        }

        /// <summary>
        /// Forwards to the wrapped font, so wrappers that are Equal also hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return internalObject.GetHashCode();
        }


        public override string ToString()
        {
            return internalObject.ToString();
        }

        public void ToLogFont(object logFont)
        {
            internalObject.ToLogFont(logFont);
        }

        public float GetHeight()
        {
            return internalObject.GetHeight();
        }

        public float GetHeight(float dpi)
        {
            return internalObject.GetHeight(dpi);
        }
    }
}
