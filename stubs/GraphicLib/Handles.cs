// Stand-in for the handles of the zoomable scene-graph library that GraphicLib (012) builds on (no
// registry serves it), written from 012's calls (PPath, PTextEditor): small squares added as
// children of a node; dragging a bounds handle resizes the node (StartResizeBounds, SetBounds,
// EndResizeBounds), the mover in the middle moves it, a line handle moves a line's end point. A
// node that is an IPPath is told of each drag (its Signal* methods).
using System.Drawing;
using System.Drawing.Drawing2D;
using GraphicLib.Event;
using GraphicLib.Util;

namespace GraphicLib.Handles
{
    /// <summary>What the handles ask of a path node.</summary>
    public interface IPPath
    {
        GraphicsPath PathReference { get; }
        void UpdateBoundsFromPath();
        void SignalLineHandleDrag(PLineHandle handle);
        void SignalLineStartHandleDrag(PLineHandle handle);
        void SignalBoundHandleDrag(PBoundsHandle handle);
        void SignalBoundHandleDragMover(PBoundsHandleMover handle);
        void SignalPreBoundHandleDragMover(PBoundsHandleMover handle);
    }

    /// <summary>A square handle on a node, kept at its spot when the node's bounds change.</summary>
    public abstract class PHandle : PNode
    {
        public const float SIZE = 8;
        protected readonly PNode target;
        private readonly PPropertyEventHandler relocate;

        protected PHandle(PNode target, Color color)
        {
            this.target = target;
            Brush = new SolidBrush(color);
            relocate = delegate { Relocate(); };
            target.BoundsChanged += relocate;
            target.AddChild(this);
            Relocate();
        }

        /// <summary>The handle's centre, in the target's coordinates.</summary>
        protected abstract PointF Locate();

        protected virtual void StartHandleDrag()
        {
        }

        protected abstract void DragHandle(float dx, float dy);

        protected virtual void EndHandleDrag()
        {
        }

        public void Relocate()
        {
            PointF c = Locate();
            SetBounds(c.X - SIZE / 2, c.Y - SIZE / 2, SIZE, SIZE);
        }

        public void Remove()
        {
            target.BoundsChanged -= relocate;
            RemoveFromParent();
        }

        protected override void Paint(PPaintContext paintContext)
        {
            base.Paint(paintContext);
            paintContext.Graphics.DrawRectangle(Pens.Black, X, Y, Width, Height);
        }

        public override void OnMouseDown(PInputEventArgs e)
        {
            base.OnMouseDown(e);
            StartHandleDrag();
            e.Handled = true;
        }

        public override void OnMouseDrag(PInputEventArgs e)
        {
            base.OnMouseDrag(e);
            PointF b = target.GlobalToLocal(e.Position);
            PointF a = target.GlobalToLocal(new PointF(e.Position.X - e.Delta.Width, e.Position.Y - e.Delta.Height));
            DragHandle(b.X - a.X, b.Y - a.Y);
            e.Handled = true;
        }

        public override void OnMouseUp(PInputEventArgs e)
        {
            base.OnMouseUp(e);
            EndHandleDrag();
            e.Handled = true;
        }
    }

    /// <summary>
    /// A handle on a corner or side of the target's bounds (rx, ry: 0, 0.5 or 1 of the width and
    /// height); dragging it moves that side or corner and resizes the target.
    /// </summary>
    public class PBoundsHandle : PHandle
    {
        private readonly float rx;
        private readonly float ry;

        public PBoundsHandle(PNode target, float rx, float ry, Color color) : base(target, color)
        {
            this.rx = rx;
            this.ry = ry;
            Relocate();
        }

        protected override PointF Locate()
        {
            RectangleF b = target.Bounds;
            return new PointF(b.X + rx * b.Width, b.Y + ry * b.Height);
        }

        protected override void StartHandleDrag()
        {
            target.StartResizeBounds();
        }

        protected override void DragHandle(float dx, float dy)
        {
            RectangleF b = target.Bounds;
            float left = b.Left, top = b.Top, right = b.Right, bottom = b.Bottom;
            if (rx == 0) left = System.Math.Min(left + dx, right - 1);
            if (rx == 1) right = System.Math.Max(right + dx, left + 1);
            if (ry == 0) top = System.Math.Min(top + dy, bottom - 1);
            if (ry == 1) bottom = System.Math.Max(bottom + dy, top + 1);
            target.SetBounds(left, top, right - left, bottom - top);
            IPPath path = target as IPPath;
            if (path != null)
                path.SignalBoundHandleDrag(this);
        }

        protected override void EndHandleDrag()
        {
            target.EndResizeBounds();
        }
    }

    /// <summary>The handle in the middle of the target: dragging it moves the target.</summary>
    public class PBoundsHandleMover : PHandle
    {
        public PBoundsHandleMover(PNode target, Color color) : base(target, color)
        {
        }

        protected override PointF Locate()
        {
            RectangleF b = target.Bounds;
            return new PointF(b.X + b.Width / 2, b.Y + b.Height / 2);
        }

        protected override void StartHandleDrag()
        {
            IPPath path = target as IPPath;
            if (path != null)
                path.SignalPreBoundHandleDragMover(this);
        }

        protected override void DragHandle(float dx, float dy)
        {
            target.TranslateBy(dx, dy);
            IPPath path = target as IPPath;
            if (path != null)
                path.SignalBoundHandleDragMover(this);
        }
    }

    /// <summary>The handles of a node's bounds rectangle: the eight bounds handles and the mover.</summary>
    public static class PBoundsHandleRectangle
    {
        private static readonly float[] SPOTS = { 0, 0, 0.5f, 0, 1, 0, 1, 0.5f, 1, 1, 0.5f, 1, 0, 1, 0, 0.5f };

        public static void AddBoundsHandlesTo(PNode node, Color color)
        {
            for (int i = 0; i < SPOTS.Length; i += 2)
                new PBoundsHandle(node, SPOTS[i], SPOTS[i + 1], color);
            new PBoundsHandleMover(node, color);
        }

        public static void RemoveBoundsHandlesFrom(PNode node)
        {
            foreach (PNode child in node.ChildrenReference.ToArray())
            {
                if (child is PBoundsHandle || child is PBoundsHandleMover)
                    ((PHandle)child).Remove();
            }
        }

        public static bool HasBoundsMoverHandlesFrom(PNode node)
        {
            return node.ChildrenReference.Exists(child => child is PBoundsHandleMover);
        }
    }

    /// <summary>A handle on the first (start) or last point of a line path: dragging it moves that point.</summary>
    public class PLineHandle : PHandle
    {
        private readonly bool start;

        public PLineHandle(PNode line, bool start, Color color) : base(line, color)
        {
            this.start = start;
            Relocate();
        }

        private int Index(GraphicsPath path)
        {
            return start ? 0 : path.PointCount - 1;
        }

        protected override PointF Locate()
        {
            GraphicsPath path = ((IPPath)target).PathReference;
            return path == null || path.PointCount == 0 ? PointF.Empty : path.PathPoints[Index(path)];
        }

        protected override void DragHandle(float dx, float dy)
        {
            IPPath line = (IPPath)target;
            GraphicsPath path = line.PathReference;
            PointF[] points = path.PathPoints;
            byte[] types = path.PathTypes;
            int i = Index(path);
            points[i] = new PointF(points[i].X + dx, points[i].Y + dy);
            path.Reset();
            path.AddPath(new GraphicsPath(points, types, path.FillMode), false);
            line.UpdateBoundsFromPath();
            Relocate();
            if (start)
                line.SignalLineStartHandleDrag(this);
            else
                line.SignalLineHandleDrag(this);
        }
    }
}
