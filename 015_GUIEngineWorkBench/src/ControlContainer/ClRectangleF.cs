/*
 * Wraps a System.Drawing.RectangleF value behind IRectangleF, forwarding geometry queries and
 * in-place changes to it. Arguments typed as IPointF, ISizeF or IRectangleF are cast to ClPointF,
 * ClSizeF or ClRectangleF to reach their native values, so other implementations fail with a null
 * reference. Location and Size return fresh wrappers around copies.
 */
using System.Drawing;

namespace GUIEngine.WorkBench.ControlContainer
{
    public class ClRectangleF : IRectangleF
    {
        public RectangleF NativeObject { get { return internalObject; } }

        public ClRectangleF() { internalObject = new RectangleF(); }
        public ClRectangleF(System.Drawing.RectangleF obj)
        {
            internalObject = obj;
        }
        /// <summary>
        /// Both arguments must be the ClPointF and ClSizeF wrappers, whose native values are copied
        /// into the new rectangle.
        /// </summary>
        public ClRectangleF(IPointF pf, ISizeF sf)
        {
            ClPointF classPF = pf as ClPointF;
            ClSizeF classSF = sf as ClSizeF;

            internalObject = new RectangleF(classPF.NativeObject,
                                                 classSF.NativeObject);
        }
        public ClRectangleF(float x, float y, float width, float height)
        {
            internalObject = new RectangleF(x, y, width, height);
        }

        public static RectangleF[] ToNativeArray(IRectangleF[] points)
        {
            RectangleF[] converted_points = new RectangleF[points.Length];
            for (int i = 0; i < points.Length; i++)
            {
                ClRectangleF rect = points[i] as ClRectangleF;
                converted_points[i] = rect.NativeObject;
            }
            return converted_points;
        }
        public static IRectangleF[] FromNativeArray(RectangleF[] points)
        {
            IRectangleF[] returnValue = new IRectangleF[points.Length];
            for (int i = 0; i < points.Length; i++)
            {
                returnValue[i] = new ClRectangleF(points[i]);
            }
            return returnValue;
        }

        /// <summary>
        /// The getter returns a new ClPointF around a copy, so changing its X or Y leaves the
        /// rectangle untouched. To move the rectangle, assign the point back through the setter.
        /// </summary>
        public override IPointF Location
        {
            get { return new ClPointF(internalObject.Location); }
            set 
            {
                ClPointF pt = value as ClPointF;
                internalObject.Location = pt.NativeObject; 
            }
        }
        public override ISizeF Size
        { 
            get { return new ClSizeF(internalObject.Size); }
            set
            {
                ClSizeF sz = value as ClSizeF;
                internalObject.Size = sz.NativeObject; 
            }
        }
        public override float X { get { return internalObject.X; } set { internalObject.X = value; } }
        public override float Y { get { return internalObject.Y; } set { internalObject.Y = value; } }
        public override float Width { get { return internalObject.Width; } set { internalObject.Width = value; } }
        public override float Height { get { return internalObject.Height; } set { internalObject.Height = value; } }
        public override float Left { get { return internalObject.Left; } }
        public override float Top { get { return internalObject.Top; } }
        /// <summary>
        /// Right is X + Width and Bottom is Y + Height, so X 10 with Width 5 gives Right 15.
        /// </summary>
        public override float Right { get { return internalObject.Right; } }
        public override float Bottom { get { return internalObject.Bottom; } }
        public override bool IsEmpty { get { return internalObject.IsEmpty; } }
        
        /// <summary>
        /// The right and bottom edges are excluded: a rectangle at 0,0 of size 10 by 10 contains
        /// 0,0 but not 10,5.
        /// </summary>
        public override bool Contains(float x, float y)
        {
            return internalObject.Contains(x, y);
        }
        public override bool Contains(IPointF pt)
        {
            ClPointF classPF = pt as ClPointF;

            return internalObject.Contains(classPF.NativeObject);
        }
        public override bool Contains(IRectangleF rect)
        {
            ClRectangleF classRect = rect as ClRectangleF;

            return internalObject.Contains(classRect.NativeObject);
        }
        /// <summary>
        /// Grows every side by the given amounts, so Inflate(5, 5) on X 10 and Width 20 gives X 5
        /// and Width 30.
        /// </summary>
        public override void Inflate(float x, float y)
        {
            internalObject.Inflate(x, y);
        }
        public override void Inflate(ISizeF size)
        {
            ClSizeF classSize = size as ClSizeF;

            internalObject.Inflate(classSize.NativeObject);
        }
        /// <summary>
        /// Replaces this rectangle with the overlap, which is the empty rectangle when the two do
        /// not overlap.
        /// </summary>
        public override void Intersect(IRectangleF rect)
        {
            ClRectangleF classRect = rect as ClRectangleF;

            internalObject.Intersect(classRect.NativeObject);
        }
        /// <summary>
        /// Touching edges do not count: 0,0,10,10 and 10,0,5,5 share an edge, yet the call returns
        /// false.
        /// </summary>
        public override bool IntersectsWith(IRectangleF rect)
        {
            ClRectangleF classRect = rect as ClRectangleF;

            return internalObject.IntersectsWith(classRect.NativeObject);
        }
        public override void Offset(IPointF pos)
        {
            ClPointF classPoint = pos as ClPointF;
            internalObject.Offset(classPoint.NativeObject);
        }
        public override void Offset(float x, float y)
        {
            internalObject.Offset(x, y);
        }
    }
}
