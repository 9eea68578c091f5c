/*
 * Wraps a System.Drawing.ColorConverter behind IColorConverter and forwards each call to the
 * wrapped instance, so callers need not touch System.Drawing directly. The converter is fixed at
 * construction, either created new or supplied, and is never replaced afterwards. Conversions,
 * standard values and validity checks all come straight from the wrapped converter. Only
 * ConvertFromInvariantString narrows its result, casting it to Color. Equality, hash code and
 * ToString also defer to the wrapped object, so two wrappers around the same converter compare
 * equal.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Drawing.Drawing2D;

namespace GUIEngine.WorkBench.ControlContainer
{
	public class ClColorConverter : IColorConverter
	{
		/// <summary>
		/// The internal object.
		/// </summary>
		private System.Drawing.ColorConverter internalObject;
		internal System.Drawing.ColorConverter NativeObject
		{
			get{ return internalObject;}
		}
		public ClColorConverter()
		{
			internalObject = new System.Drawing.ColorConverter();
		}
		/// <summary>
		/// Adopts the given converter as it is; a null argument makes every later call throw
		/// NullReferenceException.
		/// </summary>
		public ClColorConverter(System.Drawing.ColorConverter obj)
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
		
        public object ConvertFrom (Object value) 
		{
			return internalObject.ConvertFrom(value);
		}
		
        /// <summary>
        /// Parsing uses the invariant culture, so the same text yields the same Color on any
        /// machine; the object result is then unboxed to Color.
        /// </summary>
        public Color ConvertFromInvariantString (string text) 
		{
			return (Color) internalObject.ConvertFromInvariantString(text);
		}
		
       public object ConvertFromString (string text) 
		{
			return internalObject.ConvertFromString(text);
		}
        /// <summary>
        /// The value is handed over unchanged; which destination types are accepted is what
        /// CanConvertTo reports.
        /// </summary>
        public object ConvertTo (Object value, Type destinationType) 
		{
			object obj = null;
			Type objType = value.GetType();
			
			obj = value;
	
			return internalObject.ConvertTo( obj,  destinationType);
		}
		
        public string ConvertToInvariantString (object value) 
		{
			object obj = null;
			Type objType = value.GetType();
			
			obj = value;
			
			return internalObject.ConvertToInvariantString(obj);
		}
		
        public string ConvertToString (object value) 
		{
			object obj = null;
			Type objType = value.GetType();
			
			if( objType == typeof(System.Drawing.Color))
			{
				obj =  value;
			}
			else
			{
				obj = value;
			}
			return internalObject.ConvertToString(obj);
		}
		
		public bool GetCreateInstanceSupported ()
		{
			return internalObject.GetCreateInstanceSupported();
		}
		
        /// <summary>
        /// The collection comes from the wrapped converter; check GetStandardValuesSupported before
        /// relying on it.
        /// </summary>
        public ICollection GetStandardValues () 
		{
			return internalObject.GetStandardValues();
		}
		
        public bool GetStandardValuesExclusive () 
		{
			return internalObject.GetStandardValuesExclusive();
		}
		
        public bool GetStandardValuesSupported () 
		{
			return internalObject.GetStandardValuesSupported();
		}
		
        public bool IsValid (object value) 
		{
			object obj = null;
			Type objType = value.GetType();
			
			obj = value;
			
			return internalObject.IsValid(obj);
		}
		
		/// <summary>
		/// Through IColorConverter this reports the converter's type; object.GetType stays as
		/// it is.
		/// </summary>
		Type IColorConverter.GetType ()
		{
			return internalObject.GetType();
		}
		
		public override string ToString()
		{
			return internalObject.ToString();
		}
		
		public override bool Equals (Object obj)
		{
			// Equality and hash code come from the wrapped converter; another wrapper is unwrapped
			// first.
			ClColorConverter other = obj as ClColorConverter;
			return internalObject.Equals(other != null ? other.internalObject : obj);
		}
		
		public override int GetHashCode()
		{
			return internalObject.GetHashCode();
		}
	}
}
