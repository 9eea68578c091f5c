/*
 * Abstract rectangle type that declares the instance geometry ClRectangle implements, and supplies
 * static factories, set operations, rounding helpers and equality operators. Each static member
 * unwraps its arguments by casting to ClRectangle or ClRectangleF, calls the matching
 * System.Drawing.Rectangle method and wraps the result in a new ClRectangle, leaving its inputs
 * unchanged.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GUIEngine.WorkBench.ControlContainer
{
	public abstract class IRectangle
	{
		#region variables
		internal System.Drawing.Rectangle internalObject;
		#endregion
		#region properties
		public abstract IPoint Location{ get; set;}
		public abstract ISize Size{ get; set;}
		
		public abstract int X  {get;set; }
		public abstract int Y{ get; set;}
		public abstract int Width{ get; set;}
		public abstract int Height{ get;set;}
		
		public abstract int Left{ get; }
		public abstract int Top{ get;}
		public abstract int Right{ get; }
		public abstract int Bottom {get;}
		
		
		/// <summary>
		/// Boxes the current Rectangle, so the caller gets a copy that does not follow later
		/// changes to this rectangle.
		/// </summary>
		public object InternalObject
		{
			get{ return internalObject;}
		}
		public abstract bool IsEmpty{ get;}
		#endregion
		#region static methods		
		/// <summary>
		/// Width and Height come from the edges: (10, 20, 50, 80) gives X 10, Y 20, Width 40 and
		/// Height 60.
		/// </summary>
		public static IRectangle FromLTRB( int left, int top, int right, int bottom)
		{
			return new ClRectangle(Rectangle.FromLTRB(left, top, right, bottom));
		}
		
		/// <summary>
		/// Returns an enlarged copy and leaves rect as it was: (10, 10, 20, 20) with x 5 and y 5
		/// gives (5, 5, 30, 30).
		/// </summary>
		public static IRectangle Inflate( IRectangle rect, int x, int y)
		{
			Rectangle nativeRect = (rect as ClRectangle).NativeObject;
			return new ClRectangle( Rectangle.Inflate(nativeRect, x, y));
		}
		
		
		/// <summary>
		/// Union returns the smallest rectangle covering both; Intersect returns the overlap, or
		/// Rectangle.Empty when they do not overlap.
		/// </summary>
		public static ClRectangle Union( IRectangle a, IRectangle b)
		{
			Rectangle a_ = (a as ClRectangle).NativeObject;
			Rectangle b_ = (b as ClRectangle).NativeObject;
			return new ClRectangle(Rectangle.Union(  a_, b_));
		}
		
		public static ClRectangle Intersect( IRectangle a, IRectangle b)
		{
			Rectangle a_ = (a as ClRectangle).NativeObject;
			Rectangle b_ = (b as ClRectangle).NativeObject;
			return new ClRectangle(Rectangle.Intersect(  a_, b_));
		}
		#endregion
		#region  methods
		public abstract bool Contains( IPoint pt);
		public abstract void Inflate(int width, int height);
		#endregion
		#region overriden methods
		/// <summary>
		/// Only a boxed System.Drawing.Rectangle with equal values compares equal here; ClRectangle
		/// overrides this to unwrap another wrapper.
		/// </summary>
		public override bool Equals(object obj)
		{
			return internalObject.Equals(obj);
		}
		
		public override int GetHashCode()
		{
			return internalObject.GetHashCode();
		}
		#endregion
		#region  methods
		
		public abstract bool Contains(int x, int y);
		public abstract bool Contains(IRectangle rect);
		public abstract void Inflate(ISize size);
		public abstract void Intersect(IRectangle rect);
		public abstract bool IntersectsWith(IRectangle rect);
		public abstract void Offset(IPoint pos);
		public abstract void Offset(int x, int y);
		
		#endregion
		#region properties
		
		public static  IRectangle Empty
		{
			get
			{
				return new  ClRectangle(Rectangle.Empty);
			}
		}
		#endregion
		#region operators
		/// <summary>
		/// Both operands must be ClRectangle; null equals only null.
		/// </summary>
		public static  bool operator ==( IRectangle left,  IRectangle right)
		{
			if ((object)left == null || (object)right == null) return (object)left == (object)right;
			Rectangle left_ = (left as ClRectangle).NativeObject;
			Rectangle right_ = (right as ClRectangle).NativeObject;
			return ( left_ == right_);
		}
		
		public static  bool operator !=(IRectangle left, IRectangle right)
		{
			if ((object)left == null || (object)right == null) return (object)left != (object)right;
			Rectangle left_ = (left as ClRectangle).NativeObject;
			Rectangle right_ = (right as ClRectangle).NativeObject;
			return ( left_ != right_);
		}

		/// <summary>
		/// X, Y, Width and Height are each rounded separately: (1.2, 1.7, 3.5, 4.1) gives (2, 2, 4,
		/// 5) with Ceiling, (1, 1, 3, 4) with Truncate and (1, 2, 4, 4) with Round.
		/// </summary>
		public static  ClRectangle Ceiling(  IRectangleF value)
		{
			System.Drawing.RectangleF rect = (value as ClRectangleF).NativeObject;
			
			return new ClRectangle(Rectangle.Ceiling(rect));
		}
		
		public static  ClRectangle Truncate(  IRectangleF value)
		{
			RectangleF rect = (value as ClRectangleF).NativeObject;
			return new ClRectangle(Rectangle.Truncate(rect));
		}
		
		public static  IRectangle Round(  IRectangleF value)
		{
			RectangleF rect = (value as ClRectangleF).NativeObject;
			return new ClRectangle((Rectangle) Rectangle.Round(rect));
		}
		#endregion
	}
}
