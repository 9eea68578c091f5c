/*
 * Abstract size type whose operators and static helpers add, subtract and round sizes by
 * unwrapping ClSize or ClSizeF instances, wrapping each result in a new ClSize. Conversions link
 * it to System.Drawing.Size: a Size converts implicitly into a new ClSize, while turning an ISize
 * into a Size needs an explicit cast.
 */
using System;
using System.Drawing;

namespace GUIEngine.WorkBench.ControlContainer
{
	public abstract class ISize
	{
		internal System.Drawing.Size internalObject;
		/// <summary>
		/// Only a boxed System.Drawing.Size with equal dimensions compares equal here; ClSize
		/// overrides this to unwrap another ClSize.
		/// </summary>
		public override bool Equals(object obj)
		{
			return internalObject.Equals(obj);
		}
		
		public override int GetHashCode()
		{
			return internalObject.GetHashCode();
		}
		
		public abstract bool IsEmpty{ get;}
		
		public abstract int Width{ get; set;}
		public abstract int Height{ get; set;}
		/// <summary>
		/// Adds widths and heights separately, so 10 by 20 plus 3 by 4 gives 13 by 24; an operand
		/// that is not a ClSize, or null, throws NullReferenceException.
		/// </summary>
		public static  ISize operator +( ISize sz1,  ISize sz2)
		{
			System.Drawing.Size size =   (sz1 as ClSize).NativeObject+(sz2 as ClSize).NativeObject;
			return new ClSize(size);
		}
		public static  ISize operator -( ISize sz1, ISize sz2)
		{
			System.Drawing.Size size =  (sz1 as ClSize).NativeObject -(sz2 as ClSize).NativeObject;
			return new ClSize(size);
		}
		public static  bool operator ==( ISize sz1,  ISize sz2)
		{
			// Null equals only null.
			if ((object)sz1 == null || (object)sz2 == null) return (object)sz1 == (object)sz2;
			return (sz1 as ClSize).NativeObject == (sz2 as ClSize).NativeObject;
		}
		public static  bool operator !=( ISize sz1,  ISize sz2)
		{
			if ((object)sz1 == null || (object)sz2 == null) return (object)sz1 != (object)sz2;
			return ( sz1 as ClSize).NativeObject != ( sz2 as ClSize).NativeObject;
		}
		public static explicit operator System.Drawing.Size(  ISize sz)
		{
			return new System.Drawing.Size( sz.Width, sz.Height);
		}
		
		public static implicit operator  ISize( System.Drawing.Size sz)
		{
			return new ClSize(  sz.Width,   sz.Height);
		}
		
		
		/// <summary>
		/// The exact type must be System.Drawing.Size, so a boxed Size works but an ISize throws
		/// InvalidCastException; null throws NullReferenceException.
		/// </summary>
		public static  ISize Convert (object sz)
		{
			if( ! (   sz.GetType() == typeof(System.Drawing.Size) ) )
			{
				throw new InvalidCastException("Can not convert from "+ sz.GetType().ToString());
			}
			Size size= (Size) sz;
			return new ClSize( size.Width, size.Height); 
		}
		
		public static  ISize Add ( ISize sz1,  ISize sz2)
		{
			System.Drawing.Size size =  System.Drawing.Size.Add( (sz1 as ClSize).NativeObject , (sz2 as ClSize).NativeObject);
			return new ClSize(size);
		}
		/// <summary>
		/// Ceiling rounds each dimension up, Truncate drops fractions and Round uses Math.Round:
		/// 2.5 by 3.7 gives 3 by 4, 2 by 3 and 2 by 4.
		/// </summary>
		public static  ISize Ceiling ( ISizeF value)
		{
			
			System.Drawing.Size size = System.Drawing.Size.Ceiling( (value as ClSizeF).NativeObject);
			return new ClSize(size);
		}
		
		
		public static  ISize Empty
		{get
			{return new ClSize(System.Drawing.Size.Empty);
			}}
		
		public static  ISize Subtract ( ISize sz1,  ISize sz2)
		{
			System.Drawing.Size size = System.Drawing.Size.Subtract( (sz1 as ClSize).NativeObject, (sz2 as ClSize).NativeObject);
			return new ClSize(size);
		}
		
		
		public static  ISize Truncate( ISizeF value)
		{
			System.Drawing.Size size = System.Drawing.Size.Truncate( (value as ClSizeF).NativeObject);
			return new ClSize(size);
		}
		
		public static  ISize Round(  ISizeF value)
		{
			System.Drawing.Size size = System.Drawing.Size.Round( (value as ClSizeF).NativeObject);
			return new ClSize(size);
		}

	}
}
