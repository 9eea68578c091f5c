/*
 * Floating-point counterpart of ISize. Its operators and static helpers unwrap ClSizeF operands,
 * do the arithmetic on System.Drawing.SizeF and return a new ClSizeF, while the inherited
 * internalObject field holds each instance's value.
 */
using System;
using System.Drawing;


namespace GUIEngine.WorkBench.ControlContainer
{
	/// <summary>
	/// Engine-neutral floating-point size. The operators cast their operands to ClSizeF, so other
	/// subclasses or null throw (== and != take null).
	/// </summary>
	public abstract class ISizeF
	{
		internal System.Drawing.SizeF internalObject;
		public override bool Equals(object obj)
		{
			// A raw SizeF or another ISizeF wrapper with the same dimensions compares equal.
			ISizeF other = obj as ISizeF;
			return internalObject.Equals(other != null ? (object)other.internalObject : obj);
		}
		
		public override int GetHashCode()
		{
			return internalObject.GetHashCode();
		}
		
		public abstract bool IsEmpty{ get;}
		
		public abstract float Width{ get; set;}
		public abstract float Height{ get; set;}
		/// <summary>
		/// Adds per dimension, so 1.5 by 2 plus 0.25 by 1 gives 1.75 by 3; the - operator subtracts
		/// the same way.
		/// </summary>
		public static  ISizeF operator +( ISizeF sz1,  ISizeF sz2)
		{
			System.Drawing.SizeF size =   (sz1 as ClSizeF).NativeObject +  (sz2 as ClSizeF).NativeObject;
			return new ClSizeF(size);
		}
		public static  ISizeF operator -( ISizeF sz1, ISizeF sz2)
		{
			System.Drawing.SizeF size =  (sz1 as ClSizeF).NativeObject  -   (sz2 as ClSizeF).NativeObject;
			return new ClSizeF(size);
		}
		public static  bool operator ==( ISizeF sz1,  ISizeF sz2)
		{
			if ((object)sz1 == null || (object)sz2 == null) return (object)sz1 == (object)sz2;
			return (sz1 as ClSizeF).NativeObject ==  (sz2 as ClSizeF).NativeObject;
		}
		public static  bool operator !=( ISizeF sz1,  ISizeF sz2)
		{
			if ((object)sz1 == null || (object)sz2 == null) return (object)sz1 != (object)sz2;
			return ( sz1 as ClSizeF).NativeObject != ( sz2 as ClSizeF).NativeObject;
		}
		/// <summary>
		/// Width becomes X and Height becomes Y, so 2.5 by 4 gives the point (2.5, 4).
		/// </summary>
		public static explicit operator  IPointF( ISizeF size)
		{
			System.Drawing.PointF point = (PointF) (size as ClSizeF).NativeObject;
			return new ClPointF(point);
		}
		
		public static  ISizeF Add ( ISizeF sz1,  ISizeF sz2)
		{
			System.Drawing.SizeF size =  System.Drawing.SizeF.Add( (sz1 as ClSizeF).NativeObject , (sz2 as ClSizeF).NativeObject);
			return new ClSizeF(size);
		}
		
		/// <summary>
		/// Only a boxed System.Drawing.SizeF passes; a boxed Size or any other type throws
		/// InvalidCastException, and null throws NullReferenceException.
		/// </summary>
		public static  ISizeF Convert (object sf)
		{
			if( ! (   sf.GetType() == typeof(System.Drawing.SizeF) ) )
			{
				throw new InvalidCastException("Can not convert from "+ sf.GetType().ToString());
			}
			SizeF size= (SizeF) sf;
			return new ClSizeF( size.Width, size.Height); 
		}
		
		/// <summary>
		/// Matches the - operator: 5 by 3 minus 1.5 by 1 gives 3.5 by 2.
		/// </summary>
		public static  ISizeF Subtract ( ISizeF sz1,  ISizeF sz2)
		{
			System.Drawing.SizeF size = System.Drawing.SizeF.Subtract( (sz1 as ClSizeF).NativeObject, (sz2 as ClSizeF).NativeObject);
			return new ClSizeF(size);
		}

	}
}
