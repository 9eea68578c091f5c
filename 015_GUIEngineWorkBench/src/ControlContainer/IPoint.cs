/*
 * Abstract point type whose static members and operators do their arithmetic on
 * System.Drawing.Point values taken from ClPoint instances, and wrap each result in a new ClPoint.
 * It also rounds floating IPointF values to whole points and converts to IPointF, ISize and Point.
 * Every static result is a fresh wrapper built from a copied struct, so no two callers share one.
 */
using System;
using System.Drawing;


namespace GUIEngine.WorkBench.ControlContainer
{
	/// <summary>
	/// Engine-neutral point. The operators below cast their operands to ClPoint, so any other
	/// subclass or a null operand throws NullReferenceException (== and != take null).
	/// </summary>
	public abstract class IPoint
	{
		internal System.Drawing.Point internalObject;
		/// <summary>
		/// A new ClPoint is built on each read, so callers may change it without affecting later
		/// reads.
		/// </summary>
		public static  IPoint Empty
		{
			get
			{ return new ClPoint(Point.Empty);
			}
		}
		public abstract bool IsEmpty{ get;}
		public abstract int X{ get; set;}
		public abstract int Y{get;set;}
		public abstract void Offset(int dx, int dy);
		public abstract void  Offset(IPoint p);
		public static implicit operator IPointF(IPoint p)
		{
			System.Drawing.PointF point = (PointF) (p as ClPoint).NativeObject;
			return new ClPointF(point);
		}
		/// <summary>
		/// X becomes Width and Y becomes Height, so the point (3, 4) gives the size 3 by 4.
		/// </summary>
		public static explicit operator ISize(  IPoint p)//must be cast operations
		{
			System.Drawing.Size size = (System.Drawing.Size)(p as ClPoint).NativeObject;
			return new ClSize(size);
		}
		/// <summary>
		/// Adds Width to X and Height to Y: (3, 4) + (10, 20) gives (13, 24); the - operator and
		/// Subtract take them away the same way.
		/// </summary>
		public static  IPoint operator +(  IPoint pt,   ISize sz)
		{
			System.Drawing.Point point = (pt as ClPoint).NativeObject + (sz as ClSize).NativeObject;
			return new ClPoint(point);
		}
		/// <summary>
		/// Only a boxed System.Drawing.Point passes the exact type check; any other type throws
		/// InvalidCastException, and null throws NullReferenceException from GetType.
		/// </summary>
		public static IPoint Convert (object pt)
		{
			//if inner object is point
			if( ! (    pt.GetType() == typeof(System.Drawing.Point) ) )
			{
				throw new InvalidCastException("Can not convert from "+ pt.GetType().ToString());
			}
			Point point = (Point) pt;
			return new ClPoint( point.X, point.Y);
		}
		public static  IPoint operator -(  IPoint pt, ISize sz)
		{
			System.Drawing.Point point =  (pt as ClPoint).NativeObject - (sz as ClSize).NativeObject;
			return new ClPoint(point);
		}
		/// <summary>
		/// Equality reads the native values of both sides; null equals only null.
		/// </summary>
		public static  bool  operator ==(  IPoint left, IPoint right)
		{
			if ((object)left == null || (object)right == null) return (object)left == (object)right;
			System.Drawing.Point p1 = (left as ClPoint).NativeObject;
			System.Drawing.Point p2 =  (right as ClPoint).NativeObject;
			return (p1==p2);
		}
		public static  bool  operator !=(  IPoint left, IPoint right)
		{
			if ((object)left == null || (object)right == null) return (object)left != (object)right;
			System.Drawing.Point p1 =  (left as ClPoint).NativeObject;
			System.Drawing.Point p2 =  (right as ClPoint).NativeObject;
			return (p1!=p2);
		}
		
		public static  IPoint Add( IPoint pt,  ISize sz)
		{
			System.Drawing.Point point = System.Drawing.Point.Add( (pt as ClPoint).NativeObject, (sz as ClSize).NativeObject);
			return new ClPoint(point);
		}
		
		public static  IPoint Subtract(  IPoint pt,  ISize sz)
		{
			System.Drawing.Point point = System.Drawing.Point.Subtract((pt as ClPoint).NativeObject, (sz as ClSize).NativeObject);
			return new ClPoint(point);
		}	
		
		#region TRUNCATE METHODS
		
		/// <summary>
		/// Per axis, Ceiling rounds up, Truncate drops the fraction and Round uses Math.Round, so
		/// (1.5, -1.7) gives (2, -1), (1, -1) and (2, -2).
		/// </summary>
		public static  IPoint Ceiling( IPointF value)
		{
			PointF point = (value as ClPointF).NativeObject;
			return new ClPoint(Point.Ceiling(point));
		}
		
		public static  IPoint Truncate( IPointF value)
		{
			System.Drawing.PointF point = (value as ClPointF).NativeObject;
			return new ClPoint(Point.Truncate(point));
		}
		public static  IPoint Round( IPointF value)
		{
			System.Drawing.PointF point = (value as ClPointF).NativeObject;
			return new ClPoint(Point.Round(point));
		}
		#endregion
		
		public override bool Equals(object obj)
		{
			// The native Point is compared with obj, unwrapping another IPoint wrapper first.
			IPoint other = obj as IPoint;
			return internalObject.Equals(other != null ? (object)other.internalObject : obj);
		}
		
		public override int GetHashCode()
		{
			return internalObject.GetHashCode();
		}
		
		
		#region cast operators
		
		/// <summary>
		/// Unlike the other operators this reads the virtual X and Y, so it works for any IPoint
		/// subclass; a null operand still throws.
		/// </summary>
		public static explicit operator  System.Drawing.Point( IPoint pt )
		{
			return new System.Drawing.Point(pt.X, pt.Y);
		}	
		#endregion
	}
}
