/*
 * Wraps a GDI+ BitmapData behind IBitmapData. Properties read and write the wrapped object
 * directly, pixel format passes through EnumPixelFormat conversions, and equality and hashing are
 * those of the wrapped object.
 */
using System;
using System.Drawing.Imaging;

namespace GUIEngine.WorkBench.ControlContainer
{
	/// <summary>
	/// Descripción breve de ClBitmapData.
	/// </summary>
	internal class ClBitmapData: IBitmapData
	{
		private System.Drawing.Imaging.BitmapData internalObject;

		internal System.Drawing.Imaging.BitmapData NativeObject
		{
			get {return internalObject;}
		}
		public ClBitmapData()
		{
			// Unlike the constructor that takes an existing object, this one starts with its own
			// empty BitmapData, so its fields can be filled in before use.
			internalObject = new System.Drawing.Imaging.BitmapData();
		}

		public ClBitmapData(BitmapData obj)
		{
			internalObject = obj;
		}

		public int Width 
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

		public int Height 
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

		/// <summary>
		/// Stride is the byte length of one row including padding; for example a 10-pixel row at 24
		/// bits per pixel holds 30 bytes, rounded up to 32 for 4-byte alignment.
		/// </summary>
		public int Stride 
		{ 
			get 
			{ 
				return internalObject.Stride;
			}
			set 
			{
				internalObject.Stride = value;
			}
		}

		public PixelFormat PixelFormat 
		{ 
			get 
			{ 
				return EnumPixelFormat.I2W_PixelFormat (internalObject.PixelFormat); 
			}
			set 
			{ 
				internalObject.PixelFormat = EnumPixelFormat.W2I_PixelFormat(value);
			}
		}

		public IntPtr Scan0 
		{ 
			get 
			{ 
				return internalObject.Scan0; 
			}
			set 
			{
				internalObject.Scan0 = value;
			}
		}

		public int Reserved 
		{ 
			get 
			{ 
				return internalObject.Reserved; 
			}
			set 
			{
				internalObject.Reserved = value;
			}
		}

		public override bool Equals (object obj)
		{
			// Equality and hashing are those of the wrapped object; another wrapper is unwrapped
			// first, so two wrappers of the same object are equal.
			ClBitmapData other = obj as ClBitmapData;
			return internalObject.Equals (other != null ? other.internalObject : obj);
		}
		public override int GetHashCode ()
		{
			return internalObject.GetHashCode();
		}
	}
}
