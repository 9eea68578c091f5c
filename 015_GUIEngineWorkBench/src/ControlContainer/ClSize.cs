/*
 * Implements ISize over a System.Drawing.Size stored in the inherited internalObject field. Its
 * constructors accept raw sizes, other ISize values or an untyped object, and explicit conversions
 * run to and from Size.
 */
using System;
using System.Drawing;


namespace GUIEngine.WorkBench.ControlContainer
{
	public class ClSize : ISize
	{
		public System.Drawing.Size NativeObject
		{
			get{ return internalObject;}
		}
		public ClSize()
		{
			internalObject = new System.Drawing.Size();
		}
		public ClSize(int width, int height)
		{
			internalObject = new System.Drawing.Size(width, height);
		}
		
		/// <summary>
		/// A boxed Size is copied and an ISize is read through Width and Height. Any other object,
		/// including null, leaves the size at zero by zero.
		/// </summary>
		public ClSize(object obj)
		{
			if( obj is System.Drawing.Size)
			{
				internalObject = (System.Drawing.Size) obj;
				
			}
			else if( obj is ISize)
			{
				ISize sz = (ISize) obj;
				internalObject = new Size( sz.Width, sz.Height);
			}
		}
		
		public ClSize( ISize obj )
		{
			internalObject = new Size ( obj.Width , obj.Height);
		}
		
		public ClSize( System.Drawing.Size obj )
		{
			internalObject = obj;
		}
		
		public override bool IsEmpty
		{
			get
			{
				return internalObject.IsEmpty;
			}
		}
		
		public override int Width
		{
			get
			{
				return internalObject.Width;
			}
			set
			{
				internalObject.Width = value;
			}
		}
		
		public override int Height
		{
			get
			{
				return internalObject.Height;
			}
			set
			{
				internalObject.Height = value;
			}
		}
					
		public override bool Equals(object obj)
		{
			// Equals is true only when obj is a boxed System.Drawing.Size or a ClSize with the same
			// dimensions.
			ClSize other = obj as ClSize;
			if( other != null)
			{
				return internalObject.Equals(other.internalObject);
			}
			return internalObject.Equals(obj);
		}
		
		public override int GetHashCode()
		{
			return internalObject.GetHashCode();
		}
		
		/// <summary>
		/// Reads Width and Height through the properties; a null argument throws
		/// NullReferenceException.
		/// </summary>
		public static explicit operator System.Drawing.Size( ClSize sz)
		{
			return new Size( sz.Width, sz.Height);
		}
		public static explicit operator ClSize( Size sz)
		{
			return new ClSize( sz.Width, sz.Height);
		}
		
		
	}
}
