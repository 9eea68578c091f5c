/*
 * Wraps System.Drawing.FontConverter behind IFontConverter, wrapping parsed results in ClFont and
 * unwrapping a ClFont before formatting it.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace GUIEngine.WorkBench.ControlContainer
{
	public class ClFontConverter : IFontConverter
	{
		/// <summary>
		/// The internal object.
		/// </summary>
		private System.Drawing.FontConverter internalObject;
		internal System.Drawing.FontConverter NativeObject
		{
			get{ return internalObject;}
		}
		public ClFontConverter()
		{
			internalObject = new System.Drawing.FontConverter();
		}
		public ClFontConverter(System.Drawing.FontConverter obj)
		{
			internalObject = obj;
		}
		
        public bool CanConvertFrom (Type sourceType) 
		{
			return internalObject.CanConvertFrom(sourceType);
		}
		
        public bool CanConvertTo (Type destinationType) 
		{
			return internalObject.CanConvertTo(destinationType);
		}
		
		/// <summary>
		/// Whatever object the wrapped converter returns is passed to a new ClFont, so every call
		/// yields a fresh wrapper.
		/// </summary>
		public IFont ConvertFrom(object value)
		{
			return new ClFont(internalObject.ConvertFrom(value));
		}
		
		public IFont ConvertFromInvariantString(string text)
		{
			return new ClFont(internalObject.ConvertFromInvariantString(text));
		}
		
 		/// <summary>
 		/// The value must be a ClFont; any other IFont, or null, leaves font null and the call
 		/// throws NullReferenceException.
 		/// </summary>
 		public string ConvertToInvariantString(IFont value)
		{
			ClFont font = value as ClFont;
			return internalObject.ConvertToInvariantString(font.NativeObject);
		}
	}
}
