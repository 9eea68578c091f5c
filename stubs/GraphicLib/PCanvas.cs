// Stand-in for the canvas control of the zoomable scene-graph library that GraphicLib (012) builds
// on (no registry serves it), written from 012's calls: a control that paints its layer node (and
// so the whole tree, each node through its own Paint) through a view matrix with GDI+, picks the
// node under the mouse and hands mouse, key and drag-and-drop events to it and up its ancestors.
// Dragging the empty background pans the view.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using GraphicLib.Event;
using GraphicLib.Util;

namespace GraphicLib
{
    /// <summary>
    /// This canvas draws its layer node straight through ViewMatrix, with no camera in between,
    /// while the library's canvas draws a camera that looks at its layers under a root node.
    /// </summary>
    public class PCanvas : Control
    {
        private PNode layer;
        private PMatrix view = new PMatrix();
        private List<PNode> pressPath;
        private PNode hover;
        private PNode keyFocus;
        private PNode dragTarget;
        private PointF lastGlobal;
        private Point lastCanvas;
        private bool panning;
        private bool dragged;

        public PCanvas() : this(new PNode())
        {
        }

        public PCanvas(PNode layer)
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint
                | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            BackColor = Color.White;
            AllowDrop = true;
            Layer = layer;
        }

        /// <summary>The node at the top of the tree; its coordinates are the global ones.</summary>
        public PNode Layer
        {
            get { return layer; }
            protected set
            {
                if (layer != null)
                    layer.canvas = null;
                layer = value;
                layer.canvas = this;
                Invalidate();
            }
        }

        /// <summary>The transform from global coordinates to the canvas's pixels (pan and zoom).</summary>
        public PMatrix ViewMatrix
        {
            get { return view; }
            set
            {
                view = value.Clone();
                Invalidate();
            }
        }

        public PointF CanvasToGlobal(PointF p)
        {
            return view.InverseTransform(p);
        }

        public RectangleF GlobalToCanvas(RectangleF r)
        {
            return view.Transform(r);
        }

        /// <summary>The nodes under a canvas point: PickedNode is the top-most.</summary>
        public PPickPath Pick(PointF canvasPoint)
        {
            PPickPath pickPath = new PPickPath(view, new RectangleF(canvasPoint.X - 0.5f, canvasPoint.Y - 0.5f, 1, 1));
            layer.FullPick(pickPath);
            return pickPath;
        }

        internal void RepaintLayer(RectangleF globalBounds)
        {
            // Shadows and pens reach a little past the bounds.
            globalBounds.Inflate(6, 6);
            RectangleF r = view.Transform(globalBounds);
            Invalidate(Rectangle.FromLTRB((int)Math.Floor(r.Left) - 1, (int)Math.Floor(r.Top) - 1,
                (int)Math.Ceiling(r.Right) + 1, (int)Math.Ceiling(r.Bottom) + 1));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            // Every paint here is antialiased, while the library's canvas switches to a lower
            // render quality during interaction and animation.
            g.SmoothingMode = SmoothingMode.AntiAlias;
            GraphicsState state = g.Save();
            g.MultiplyTransform(view.MatrixReference);
            layer.FullPaint(new PPaintContext(g));
            g.Restore(state);
            base.OnPaint(e);
        }

        #region Input

        private PInputEventArgs Args(PNode picked, Point canvasPoint)
        {
            PInputEventArgs args = new PInputEventArgs();
            args.PickedNode = picked;
            args.Position = CanvasToGlobal(canvasPoint);
            return args;
        }

        private static List<PNode> Upward(PNode node)
        {
            List<PNode> path = new List<PNode>();
            for (; node != null; node = node.Parent)
                path.Add(node);
            return path;
        }

        /// <summary>Calls the event on each node of the path, the picked one first, until one handles it.</summary>
        private static void Dispatch(List<PNode> path, PInputEventArgs e, Action<PNode, PInputEventArgs> raise)
        {
            foreach (PNode node in path)
            {
                raise(node, e);
                if (e.Handled)
                    break;
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            PPickPath pick = Pick(e.Location);
            pressPath = pick.NodesUpward;
            // The node that a press picks becomes the key target here, and a press on the empty
            // background clears it; in the library, keyboard focus moves only when an event
            // handler sets it on the input manager.
            keyFocus = pick.PickedNode;
            lastGlobal = CanvasToGlobal(e.Location);
            lastCanvas = e.Location;
            panning = keyFocus == null;
            dragged = false;
            if (keyFocus != null)
            {
                PInputEventArgs args = Args(keyFocus, e.Location);
                args.Button = e.Button;
                Dispatch(pressPath, args, (n, a) => n.OnMouseDown(a));
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            PointF global = CanvasToGlobal(e.Location);
            if (e.Button != MouseButtons.None && pressPath != null && pressPath.Count > 0)
            {
                PInputEventArgs args = Args(pressPath[0], e.Location);
                args.Button = e.Button;
                args.Delta = new SizeF(global.X - lastGlobal.X, global.Y - lastGlobal.Y);
                lastGlobal = global;
                dragged = true;
                Dispatch(pressPath, args, (n, a) => n.OnMouseDrag(a));
                return;
            }
            // Dragging the background with any button pans here and nothing zooms, while the
            // library's canvas installs default handlers that pan on a left-button drag and zoom
            // on a right-button drag.
            if (e.Button != MouseButtons.None && panning)
            {
                view.MatrixReference.Translate(e.X - lastCanvas.X, e.Y - lastCanvas.Y, MatrixOrder.Append);
                lastCanvas = e.Location;
                Invalidate();
                return;
            }
            PPickPath pick = Pick(e.Location);
            if (pick.PickedNode != hover)
            {
                if (hover != null)
                    hover.OnMouseLeave(Args(hover, e.Location));
                hover = pick.PickedNode;
                if (hover != null)
                    hover.OnMouseEnter(Args(hover, e.Location));
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            Leave(ref hover, (n, a) => n.OnMouseLeave(a));
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            List<PNode> path = pressPath;
            pressPath = null;
            panning = false;
            if (path == null || path.Count == 0)
                return;
            PInputEventArgs args = Args(path[0], e.Location);
            args.Button = e.Button;
            Dispatch(path, args, (n, a) => n.OnMouseUp(a));
            if (!dragged && Pick(e.Location).PickedNode == path[0])
            {
                args = Args(path[0], e.Location);
                args.Button = e.Button;
                Dispatch(path, args, (n, a) => n.OnClick(a));
            }
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            PPickPath pick = Pick(e.Location);
            if (pick.PickedNode != null)
            {
                PInputEventArgs args = Args(pick.PickedNode, e.Location);
                args.Button = e.Button;
                Dispatch(pick.NodesUpward, args, (n, a) => n.OnDoubleClick(a));
            }
        }

        protected override bool IsInputKey(Keys keyData)
        {
            return true;
        }

        private void DispatchKey(Keys keyData, char keyChar, Action<PNode, PInputEventArgs> raise, ref bool handled)
        {
            if (keyFocus == null || keyFocus.Parent == null && keyFocus != layer)
                return;
            PInputEventArgs args = new PInputEventArgs();
            args.PickedNode = keyFocus;
            args.KeyData = keyData;
            args.KeyChar = keyChar;
            Dispatch(Upward(keyFocus), args, raise);
            handled |= args.Handled;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            bool handled = e.Handled;
            DispatchKey(e.KeyData, '\0', (n, a) => n.OnKeyDown(a), ref handled);
            e.Handled = handled;
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
            bool handled = e.Handled;
            DispatchKey(e.KeyData, '\0', (n, a) => n.OnKeyUp(a), ref handled);
            e.Handled = handled;
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            bool handled = e.Handled;
            DispatchKey(Keys.None, e.KeyChar, (n, a) => n.OnKeyPress(a), ref handled);
            e.Handled = handled;
        }

        private PInputEventArgs DragArgs(DragEventArgs e, out PPickPath pick)
        {
            Point p = PointToClient(new Point(e.X, e.Y));
            pick = Pick(p);
            PInputEventArgs args = Args(pick.PickedNode, p);
            args.Data = e.Data;
            args.Effect = e.Effect;
            return args;
        }

        protected override void OnDragEnter(DragEventArgs e)
        {
            DragTo(e);
            base.OnDragEnter(e);
        }

        protected override void OnDragOver(DragEventArgs e)
        {
            DragTo(e);
            base.OnDragOver(e);
        }

        /// <summary>Leaves the node the drag was over for the one under it now, and drags over that.</summary>
        private void DragTo(DragEventArgs e)
        {
            PPickPath pick;
            PInputEventArgs args = DragArgs(e, out pick);
            if (pick.PickedNode != dragTarget)
            {
                Leave(ref dragTarget, (n, a) => n.OnDragLeave(a));
                dragTarget = pick.PickedNode;
                if (dragTarget != null)
                    dragTarget.OnDragEnter(args);
            }
            if (dragTarget != null)
                Dispatch(pick.NodesUpward, args, (n, a) => n.OnDragOver(a));
            e.Effect = args.Effect;
        }

        /// <summary>Tells the node the mouse or drag has left it, and forgets it.</summary>
        private static void Leave(ref PNode node, Action<PNode, PInputEventArgs> raise)
        {
            if (node != null)
            {
                PInputEventArgs args = new PInputEventArgs();
                args.PickedNode = node;
                node = null;
                raise(args.PickedNode, args);
            }
        }

        protected override void OnDragLeave(EventArgs e)
        {
            Leave(ref dragTarget, (n, a) => n.OnDragLeave(a));
            base.OnDragLeave(e);
        }

        protected override void OnDragDrop(DragEventArgs e)
        {
            PPickPath pick;
            PInputEventArgs args = DragArgs(e, out pick);
            dragTarget = null;
            if (pick.PickedNode != null)
                Dispatch(pick.NodesUpward, args, (n, a) => n.OnDragDrop(a));
            e.Effect = args.Effect;
            base.OnDragDrop(e);
        }

        #endregion
    }
}
