/*
 * Implements IRectangle over a System.Drawing.Rectangle held in the inherited internalObject
 * field. Setters, Inflate, Intersect and Offset change that struct in place. Arguments typed as
 * IPoint, ISize or IRectangle are unwrapped by casting to ClPoint, ClSize or ClRectangle, so other
 * implementations or null make these members throw NullReferenceException. Getters that return
 * IPoint or ISize build new wrappers from copies, and the static array helpers convert whole
 * arrays in either direction.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GUIEngine.WorkBench.ControlContainer
{
	public class ClRectangle:IRectangle
	{
		#region constructors
		/// <summary>
		/// All four values are zero, so IsEmpty is true for a rectangle made this way.
		/// </summary>
		public ClRectangle()
		{
			internalObject = new Rectangle(0,0,0,0);
		}
		
		public ClRectangle(int x, int y, int width, int height)
		{
			internalObject = new Rectangle(x, y, width, height);
		}
		public ClRectangle( IPoint pt,  ISize sz)
		{
			Point point = (pt as ClPoint).NativeObject;
			Size sizeObj = (sz as ClSize).NativeObject;
			internalObject = new Rectangle(point, sizeObj);
		}
		
		public ClRectangle( Rectangle obj)
		{
			internalObject = obj;
		}
		#endregion
		public System.Drawing.Rectangle NativeObject
		{
			get{ return internalObject;}
		}	
		#region properties
		public override IPoint Location
		{
			get
			{
				// Point is a value type, so the returned wrapper holds a copy; changing it does
				// not move the rectangle, so assign Location instead.
				return new ClPoint(internalObject.Location);
			}
			set
			{
				
				Point location = (value as ClPoint).NativeObject;
				internalObject.Location = location;
			}
		}
		
		public override ISize Size
		{
			get
			{
				return new ClSize( internalObject.Size);
			}
			set
			{
				System.Drawing.Size size = (System.Drawing.Size) (value as ClSize).NativeObject ;
				internalObject.Size = size;
			}
		}
		
		public override int X 
		{   get{ return internalObject.X;}
			set
			{
				internalObject.X = value;
			}
		}
		
		public override int Y 
		{   get{ return internalObject.Y;}
			set
			{
				internalObject.Y = value;
			}
		}
		
		public override int Width
		{   get{ return internalObject.Width;}
			set
			{
				internalObject.Width = value;
			}
		}
		
		public override int Height
		{   get{ return internalObject.Height;}
			set
			{
				internalObject.Height = value;
			}
		}
		
		public override int Left 
		{   get{ return internalObject.Left;}
		}
		
		public override int Top 
		{   get{ return internalObject.Top;}
		}
		
		/// <summary>
		/// Right is X plus Width and Bottom is Y plus Height; for (10, 20, 30, 40) they are 40 and
		/// 60.
		/// </summary>
		public override int Right 
		{   get{ return internalObject.Right;}
		}
		
		public override int Bottom 
		{   get{ return internalObject.Bottom;}
		}
		
		public override bool IsEmpty{ get{ return internalObject.IsEmpty;} }
		#endregion
		#region  methods
		/// <summary>
		/// Right and bottom edges are excluded: (0, 0, 10, 10) contains (9, 9) but not (10, 5).
		/// </summary>
		public override bool Contains( IPoint pt)
		{
			Point point = (pt as ClPoint).NativeObject;
			return internalObject.Contains(point);
		}
		
		/// <summary>
		/// Grows every side: Inflate(2, 3) turns (10, 10, 20, 20) into (8, 7, 24, 26), because X
		/// and Y drop by the amounts and Width and Height grow by twice them.
		/// </summary>
		public override void Inflate(int width, int height)
		{
			internalObject.Inflate(width, height);
		}
		
		public override bool Equals (Object obj)
		{
			ClRectangle other = obj as ClRectangle;
			return internalObject.Equals(other != null ? (Object)other.NativeObject : obj);
		}
		
		public override int GetHashCode()
		{
			return internalObject.GetHashCode();
		}
		
		 
		public override bool Contains (int x, int y)
		{
			return internalObject.Contains( x,  y);
		}
      
		public override bool Contains( IRectangle rect)
		{
			Rectangle rect_ = (rect as ClRectangle).NativeObject;
			return internalObject.Contains(rect_);
		}
		public override void Inflate( ISize size)
		{
			Size size_ = (size as ClSize).NativeObject;
			internalObject.Inflate(size_);
		}
		/// <summary>
		/// Replaces this rectangle with the overlap; when the two do not overlap it becomes
		/// Rectangle.Empty.
		/// </summary>
		public override void Intersect( IRectangle rect)
		{
			Rectangle rect_ = (rect as ClRectangle).NativeObject;
			internalObject.Intersect(rect_);
		}
		public override bool IntersectsWith( IRectangle rect)
		{
			Rectangle rect_ = (rect as ClRectangle).NativeObject;
			return internalObject.IntersectsWith(rect_);
		}
		public override void Offset( IPoint pos)
		{
			Point point = (pos as ClPoint).NativeObject;
			internalObject.Offset(point);
		}
		public override void Offset(int x, int y)
		{
			internalObject.Offset(x, y);
		}
		
		/// <summary>
		/// A null array, or any element that is not a ClRectangle, throws NullReferenceException;
		/// the result keeps length and order.
		/// </summary>
		public  static Rectangle[] ToNativeArray(  IRectangle[] points)
		{
			Rectangle[] retRectangles = new Rectangle[points.Length];
			for (int i=0; i<points.Length; i++)
				retRectangles[i] = (points[i] as ClRectangle).NativeObject;
			return retRectangles;
		}
		
		public static  IRectangle[] FromNativeArray( Rectangle[] points)
		{
			IRectangle[] retRectangles =  new IRectangle[points.Length];
			for (int i=0; i<points.Length; i++)
				retRectangles[i] = new ClRectangle(points[i]);
			return retRectangles;
		}

		#endregion
	}
}
