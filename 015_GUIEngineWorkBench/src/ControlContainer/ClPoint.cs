/*
 * Wraps a System.Drawing.Point value behind IPoint. Because Point is a struct, the wrapper holds
 * its own copy, and X, Y and Offset change that copy in place. The static helpers convert whole
 * arrays between wrapped and native points.
 */
using System.Drawing;

namespace GUIEngine.WorkBench.ControlContainer
{
    public class ClPoint : IPoint
    {
        public ClPoint() : base() { internalObject = new System.Drawing.Point(); }

        public ClPoint(System.Drawing.Point obj)
        {
            internalObject = obj;
        }

        /// <summary>
        /// Accepts a Point or a ClPoint. Any other IPoint implementation throws
        /// InvalidCastException at the cast, and any other argument, including null, leaves
        /// internalObject unassigned by this constructor.
        /// </summary>
        public ClPoint(object obj)
        {
            if (obj is Point)
                internalObject = (System.Drawing.Point)obj;
            else
                if (obj is IPoint)
                {
                    ClPoint cp = (ClPoint)obj;
                    internalObject = cp.NativeObject;
                }
        }

        public ClPoint(int x, int y)
        {
            internalObject = new System.Drawing.Point(x, y);
        }

        public System.Drawing.Point NativeObject { get { return internalObject; } }

        public override bool IsEmpty { get { return internalObject.IsEmpty; } }
        
        public override int X { get { return internalObject.X; } set { internalObject.X = value; } }
        
        public override int Y { get { return internalObject.Y; } set { internalObject.Y = value; } }
        
        public override void Offset(int dx, int dy)
        {
            internalObject.Offset(dx, dy);
        }
        
        /// <summary>
        /// Expects a ClPoint; another IPoint implementation gives null from the as cast and then
        /// fails when NativeObject is read.
        /// </summary>
        public override void Offset(IPoint p)
        {
            ClPoint classPoint = p as ClPoint;
            internalObject.Offset(classPoint.NativeObject);
        }

        /// <summary>
        /// Each element must be a ClPoint. The result holds copies, so later changes to the
        /// wrappers do not reach the array.
        /// </summary>
        public static System.Drawing.Point[] ToNativeArray(IPoint[] points)
        {
            System.Drawing.Point[] converted_points = new System.Drawing.Point[points.Length];
            for (int i = 0; i < points.Length; i++)
            {
                ClPoint pt = points[i] as ClPoint;
                converted_points[i] = pt.NativeObject;
            }
            return converted_points;
        }

        public static IPoint[] FromNativeArray(Point[] points)
        {
            IPoint[] returnValue = new IPoint[points.Length];
            for (int i = 0; i < points.Length; i++)
            {
                returnValue[i] = new ClPoint(points[i]);
            }
            return returnValue;
        }

        public static explicit operator System.Drawing.Point(ClPoint pt)
        {
            return new System.Drawing.Point(pt.X, pt.Y);
        }
    }
}
