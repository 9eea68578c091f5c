/*
 * Wraps a System.Drawing.FontFamily behind IFontFamily, forwarding each call and converting style
 * arguments through EnumFontStyle. Families and the three Generic properties read only static
 * platform data and return fresh wrappers, so they can be called on any instance.
 */
using System;
using System.Drawing;

namespace GUIEngine.WorkBench.ControlContainer
{
    public class ClFontFamily : IFontFamily
    {
        private FontFamily internalObject;
        public FontFamily NativeObject { get { return internalObject; } }

        /// <summary>
        /// Leaves internalObject null, so on such an instance only Families and the Generic
        /// properties work; every other member reads internalObject.
        /// </summary>
        public ClFontFamily(){}

        public ClFontFamily(FontFamily obj)
        {
            internalObject = obj;
        }

        public string Name { get { return internalObject.Name; } }

        /// <summary>
        /// Copies the installed families into a new array on each read. The array's runtime type is
        /// ClFontFamily[], so storing another IFontFamily implementation into it throws
        /// ArrayTypeMismatchException.
        /// </summary>
        public IFontFamily[] Families 
        { 
            get 
            {
                FontFamily[] families = FontFamily.Families;
                ClFontFamily[] converter = new ClFontFamily[families.Length];
                for (int i = 0; i < families.Length; i++)
                {
                    converter[i] = new ClFontFamily(families[i]);
                }
                return converter;
            } 
        }

        public IFontFamily GenericSansSerif { get { return new ClFontFamily(FontFamily.GenericSansSerif); }}

        public IFontFamily GenericSerif { get { return new ClFontFamily(FontFamily.GenericSerif); } }

        public IFontFamily GenericMonospace { get { return new ClFontFamily(FontFamily.GenericMonospace); } }

        public int GetEmHeight(FontStyle style)
        {
            return internalObject.GetEmHeight(EnumFontStyle.W2I_FontStyle(style));
        }

        public int GetLineSpacing(FontStyle style)
        {
            return internalObject.GetLineSpacing(EnumFontStyle.W2I_FontStyle(style));
        }

        /// <summary>
        /// Unwraps another ClFontFamily before comparing; any other object goes to
        /// FontFamily.Equals unchanged.
        /// </summary>
        public override bool Equals(object obj)
        {
            ClFontFamily other = obj as ClFontFamily;
            return internalObject.Equals(other != null ? other.internalObject : obj);
        }

        public override string ToString()
        {
            return internalObject.ToString();
        }

        public override int GetHashCode()
        {
            return internalObject.GetHashCode();
        }

        /// <summary>
        /// Disposes the wrapped family, which is the caller's own instance when the wrapper was
        /// built with ClFontFamily(FontFamily).
        /// </summary>
        public void Dispose()
        {
            internalObject.Dispose();
        }

        public string GetName(int language)
        {
            return internalObject.GetName(language);
        }

        public bool IsStyleAvailable(FontStyle style)
        {
            return internalObject.IsStyleAvailable(EnumFontStyle.W2I_FontStyle(style));
        }

        public int GetCellAscent(FontStyle style)
        {
            return internalObject.GetCellAscent(EnumFontStyle.W2I_FontStyle(style));
        }

        public int GetCellDescent(FontStyle style)
        {
            return internalObject.GetCellDescent(EnumFontStyle.W2I_FontStyle(style));
        }
    }
}
