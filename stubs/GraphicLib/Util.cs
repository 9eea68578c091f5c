// Stand-in for the utility classes of the zoomable scene-graph library that GraphicLib (012) builds
// on (no registry serves it), written from 012's calls: PMatrix (an affine matrix over GDI+'s
// Matrix), PPaintContext (the Graphics with a matrix and clip stack), PPickPath (the nodes picked
// and their transforms to the canvas) and PUtil (pen and brush serialization, path tests).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;

namespace GraphicLib.Util
{
    /// <summary>
    /// An affine transform. TranslateBy and ScaleBy apply before the transform already held
    /// (as GDI+'s default order), so Reset; TranslateBy(x, y); ScaleBy(s, s) maps p to p * s + (x, y).
    /// </summary>
    [Serializable]
    public class PMatrix : ISerializable
    {
        private Matrix matrix;

        public PMatrix()
        {
            matrix = new Matrix();
        }

        public PMatrix(float m11, float m12, float m21, float m22, float dx, float dy)
        {
            matrix = new Matrix(m11, m12, m21, m22, dx, dy);
        }

        private PMatrix(Matrix m)
        {
            matrix = m;
        }

        protected PMatrix(SerializationInfo info, StreamingContext context)
        {
            float[] e = (float[])info.GetValue("elements", typeof(float[]));
            matrix = new Matrix(e[0], e[1], e[2], e[3], e[4], e[5]);
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("elements", matrix.Elements);
        }

        /// <summary>A copy of the GDI+ matrix.</summary>
        public Matrix Matrix { get { return matrix.Clone(); } }

        public Matrix MatrixReference { get { return matrix; } }

        public bool IsIdentity { get { return matrix.IsIdentity; } }

        public float Scale
        {
            get
            {
                float[] e = matrix.Elements;
                return (float)Math.Sqrt(Math.Abs(e[0] * e[3] - e[1] * e[2]));
            }
        }

        public PMatrix Clone()
        {
            return new PMatrix(matrix.Clone());
        }

        public void Reset()
        {
            matrix.Reset();
        }

        public void TranslateBy(float dx, float dy)
        {
            matrix.Translate(dx, dy);
        }

        public void ScaleBy(float sx, float sy)
        {
            matrix.Scale(sx, sy);
        }

        /// <summary>Applies m before this transform.</summary>
        public void Multiply(PMatrix m)
        {
            matrix.Multiply(m.matrix);
        }

        public PointF Transform(PointF p)
        {
            PointF[] pts = { p };
            matrix.TransformPoints(pts);
            return pts[0];
        }

        /// <summary>The bounding box of the transformed rectangle.</summary>
        public RectangleF Transform(RectangleF r)
        {
            return Box(matrix, r);
        }

        public PointF InverseTransform(PointF p)
        {
            PointF[] pts = { p };
            Matrix inv = matrix.Clone();
            inv.Invert();
            inv.TransformPoints(pts);
            return pts[0];
        }

        public RectangleF InverseTransform(RectangleF r)
        {
            Matrix inv = matrix.Clone();
            inv.Invert();
            return Box(inv, r);
        }

        private static RectangleF Box(Matrix m, RectangleF r)
        {
            PointF[] pts = { r.Location, new PointF(r.Right, r.Top), new PointF(r.Right, r.Bottom), new PointF(r.Left, r.Bottom) };
            m.TransformPoints(pts);
            float x0 = pts[0].X, y0 = pts[0].Y, x1 = x0, y1 = y0;
            foreach (PointF p in pts)
            {
                x0 = Math.Min(x0, p.X);
                y0 = Math.Min(y0, p.Y);
                x1 = Math.Max(x1, p.X);
                y1 = Math.Max(y1, p.Y);
            }
            return RectangleF.FromLTRB(x0, y0, x1, y1);
        }
    }

    /// <summary>
    /// The Graphics a paint goes to, with a stack of node matrices and clips. Nodes paint in their
    /// own coordinates.
    /// </summary>
    public class PPaintContext
    {
        private readonly Graphics graphics;
        private readonly Stack<Matrix> matrices = new Stack<Matrix>();
        private readonly Stack<Region> clips = new Stack<Region>();

        public PPaintContext(Graphics graphics)
        {
            this.graphics = graphics;
        }

        public Graphics Graphics { get { return graphics; } }

        public void PushMatrix(PMatrix m)
        {
            matrices.Push(graphics.Transform);
            graphics.MultiplyTransform(m.MatrixReference);
        }

        public void PopMatrix()
        {
            graphics.Transform = matrices.Pop();
        }

        /// <summary>Narrows the clip to the region, given in the current coordinates.</summary>
        public void PushClip(Region region)
        {
            clips.Push(graphics.Clip);
            graphics.SetClip(region, CombineMode.Intersect);
        }

        public void PopClip()
        {
            graphics.Clip = clips.Pop();
        }
    }

    /// <summary>
    /// The nodes a pick passes through, each with the matrix from its coordinates to the canvas's.
    /// PickBounds is the pick rectangle in the coordinates of the last matrix pushed.
    /// </summary>
    public class PPickPath
    {
        private readonly RectangleF canvasBounds;
        private readonly List<PNode> nodes = new List<PNode>();
        private readonly List<PMatrix> matrices = new List<PMatrix>();

        public PPickPath(PMatrix viewMatrix, RectangleF canvasBounds)
        {
            this.canvasBounds = canvasBounds;
            matrices.Add(viewMatrix.Clone());
        }

        public RectangleF PickBounds { get { return matrices[matrices.Count - 1].InverseTransform(canvasBounds); } }

        /// <summary>The node picked: the last node on the path, or null.</summary>
        public PNode PickedNode { get { return nodes.Count == 0 ? null : nodes[nodes.Count - 1]; } }

        /// <summary>The picked node first, then its ancestors.</summary>
        public List<PNode> NodesUpward
        {
            get
            {
                List<PNode> result = new List<PNode>(nodes);
                result.Reverse();
                return result;
            }
        }

        public void PushNode(PNode node)
        {
            nodes.Add(node);
        }

        public void PopNode(PNode node)
        {
            nodes.RemoveAt(nodes.LastIndexOf(node));
        }

        public void PushMatrix(PMatrix m)
        {
            PMatrix top = matrices[matrices.Count - 1].Clone();
            top.Multiply(m);
            matrices.Add(top);
        }

        public void PopMatrix(PMatrix m)
        {
            matrices.RemoveAt(matrices.Count - 1);
        }

        /// <summary>The matrix from the node's coordinates to the canvas's.</summary>
        public PMatrix GetPathTransformTo(PNode node)
        {
            return matrices[nodes.LastIndexOf(node) + 1].Clone();
        }
    }

    public static class PUtil
    {
        /// <summary>The error code of the last native call that set one.</summary>
        public static int GetLastError()
        {
            return Marshal.GetLastWin32Error();
        }

        public static bool PathIntersectsRect(GraphicsPath path, RectangleF rect)
        {
            if (path == null || path.PointCount == 0)
                return false;
            using (Region r = new Region(path))
            {
                return r.IsVisible(rect);
            }
        }

        /// <summary>A pen is written as its colour and width ("pen" absent: no pen).</summary>
        public static void WritePen(Pen pen, SerializationInfo info)
        {
            info.AddValue("pen", pen != null);
            if (pen != null)
            {
                info.AddValue("pencolor", pen.Color.ToArgb());
                info.AddValue("penwidth", pen.Width);
            }
        }

        public static Pen ReadPen(SerializationInfo info)
        {
            if (!info.GetBoolean("pen"))
                return null;
            return new Pen(Color.FromArgb(info.GetInt32("pencolor")), info.GetSingle("penwidth"));
        }

        /// <summary>A solid brush is written as its colour; any other brush as none.</summary>
        public static void WriteBrush(Brush brush, string name, SerializationInfo info)
        {
            SolidBrush solid = brush as SolidBrush;
            info.AddValue(name, solid != null);
            if (solid != null)
                info.AddValue(name + "color", solid.Color.ToArgb());
        }

        public static Brush ReadBrush(SerializationInfo info, string name)
        {
            if (!info.GetBoolean(name))
                return null;
            return new SolidBrush(Color.FromArgb(info.GetInt32(name + "color")));
        }
    }
}
