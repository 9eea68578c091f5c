// Stand-in for the core of the zoomable scene-graph library that GraphicLib (012) builds on (no
// registry serves it): a plain node tree written from 012's calls. A node has bounds in its own
// coordinates, a matrix to its parent's, children painted after it with GDI+ (each node's own
// Paint), picking that walks the tree top-most first, property-change events and the input events
// the canvas (PCanvas) dispatches. A node serializes its serializable fields by reflection.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Runtime.Serialization;
using GraphicLib.Event;
using GraphicLib.Util;

namespace GraphicLib
{
    public delegate void PPropertyEventHandler(object sender, PPropertyEventArgs e);

    public class PPropertyEventArgs : EventArgs
    {
        public readonly int PropertyCode;
        public readonly object OldValue;
        public readonly object NewValue;

        public PPropertyEventArgs(int code, object oldValue, object newValue)
        {
            PropertyCode = code;
            OldValue = oldValue;
            NewValue = newValue;
        }
    }

    [Serializable]
    public class PNodeList : List<PNode>
    {
    }

    [Serializable]
    public class PNode : ISerializable
    {
        public const int PROPERTY_CODE_BOUNDS = 1 << 1;
        protected static readonly object PROPERTY_KEY_BOUNDS = new object();

        private RectangleF bounds;
        private PMatrix matrix = new PMatrix();
        private PNodeList children = new PNodeList();
        private PNode parent;
        private object tag;
        private bool visible = true;
        private bool pickable = true;
        private bool childrenPickable = true;
        private bool showShadow;
        private bool childPaintInvalid = true;
        private bool isDisposable = true;
        private bool isDisposed;
        [NonSerialized]
        private Brush brush;
        [NonSerialized]
        private EventHandlerList handlerList;
        [NonSerialized]
        internal PCanvas canvas;

        [field: NonSerialized] public event PInputEventHandler MouseDown;
        [field: NonSerialized] public event PInputEventHandler MouseUp;
        [field: NonSerialized] public event PInputEventHandler MouseDrag;
        [field: NonSerialized] public event PInputEventHandler MouseEnter;
        [field: NonSerialized] public event PInputEventHandler MouseLeave;
        [field: NonSerialized] public event PInputEventHandler Click;
        [field: NonSerialized] public event PInputEventHandler DoubleClick;
        [field: NonSerialized] public event PInputEventHandler KeyDown;
        [field: NonSerialized] public event PInputEventHandler KeyUp;
        [field: NonSerialized] public event PInputEventHandler KeyPress;
        [field: NonSerialized] public event PInputEventHandler DragEnter;
        [field: NonSerialized] public event PInputEventHandler DragOver;
        [field: NonSerialized] public event PInputEventHandler DragDrop;
        [field: NonSerialized] public event PInputEventHandler DragLeave;

        public PNode()
        {
        }

        #region Events

        public EventHandlerList HandlerList
        {
            get
            {
                if (handlerList == null)
                    handlerList = new EventHandlerList();
                return handlerList;
            }
        }

        public event PPropertyEventHandler BoundsChanged
        {
            add { HandlerList.AddHandler(PROPERTY_KEY_BOUNDS, value); }
            remove { HandlerList.RemoveHandler(PROPERTY_KEY_BOUNDS, value); }
        }

        /// <summary>
        /// Only this node's own handlers are called here; the library also passes a property change
        /// on to the parent as a child property change when its code is in the node's parent mask.
        /// </summary>
        protected virtual void FirePropertyChangedEvent(object key, int code, object oldValue, object newValue)
        {
            PPropertyEventHandler h = handlerList == null ? null : (PPropertyEventHandler)handlerList[key];
            if (h != null)
                h(this, new PPropertyEventArgs(code, oldValue, newValue));
        }

        public virtual void OnMouseDown(PInputEventArgs e) { if (MouseDown != null) MouseDown(this, e); }
        public virtual void OnMouseUp(PInputEventArgs e) { if (MouseUp != null) MouseUp(this, e); }
        public virtual void OnMouseDrag(PInputEventArgs e) { if (MouseDrag != null) MouseDrag(this, e); }
        public virtual void OnMouseEnter(PInputEventArgs e) { if (MouseEnter != null) MouseEnter(this, e); }
        public virtual void OnMouseLeave(PInputEventArgs e) { if (MouseLeave != null) MouseLeave(this, e); }
        public virtual void OnClick(PInputEventArgs e) { if (Click != null) Click(this, e); }
        public virtual void OnDoubleClick(PInputEventArgs e) { if (DoubleClick != null) DoubleClick(this, e); }
        public virtual void OnKeyDown(PInputEventArgs e) { if (KeyDown != null) KeyDown(this, e); }
        public virtual void OnKeyUp(PInputEventArgs e) { if (KeyUp != null) KeyUp(this, e); }
        public virtual void OnKeyPress(PInputEventArgs e) { if (KeyPress != null) KeyPress(this, e); }
        public virtual void OnDragEnter(PInputEventArgs e) { if (DragEnter != null) DragEnter(this, e); }
        public virtual void OnDragOver(PInputEventArgs e) { if (DragOver != null) DragOver(this, e); }
        public virtual void OnDragDrop(PInputEventArgs e) { if (DragDrop != null) DragDrop(this, e); }
        public virtual void OnDragLeave(PInputEventArgs e) { if (DragLeave != null) DragLeave(this, e); }

        #endregion

        #region Bounds

        /// <summary>The node's own bounds, in its local coordinates.</summary>
        public virtual RectangleF Bounds
        {
            get { return bounds; }
            set { SetBounds(value.X, value.Y, value.Width, value.Height); }
        }

        public float X { get { return bounds.X; } set { SetBounds(value, bounds.Y, bounds.Width, bounds.Height); } }
        public float Y { get { return bounds.Y; } set { SetBounds(bounds.X, value, bounds.Width, bounds.Height); } }
        public float Width { get { return bounds.Width; } set { SetBounds(bounds.X, bounds.Y, value, bounds.Height); } }
        public float Height { get { return bounds.Height; } set { SetBounds(bounds.X, bounds.Y, bounds.Width, value); } }

        /// <summary>
        /// Sets the bounds, lets the subclass fit its content to them (InternalUpdateBounds),
        /// repaints the old and new area and fires BoundsChanged. False when nothing changed.
        /// </summary>
        public virtual bool SetBounds(float x, float y, float width, float height)
        {
            RectangleF old = bounds;
            if (old.X == x && old.Y == y && old.Width == width && old.Height == height)
                return false;
            InvalidateFullPaint();
            bounds = new RectangleF(x, y, width, height);
            InternalUpdateBounds(x, y, width, height);
            InvalidateFullPaint();
            FirePropertyChangedEvent(PROPERTY_KEY_BOUNDS, PROPERTY_CODE_BOUNDS, old, bounds);
            return true;
        }

        public virtual void ResetBounds()
        {
            SetBounds(0, 0, 0, 0);
        }

        protected virtual void InternalUpdateBounds(float x, float y, float width, float height)
        {
        }

        public virtual void StartResizeBounds()
        {
        }

        public virtual void EndResizeBounds()
        {
        }

        /// <summary>The bounds of the node and its children, in the parent's coordinates.</summary>
        public RectangleF FullBounds { get { return ComputeFullBounds(); } }

        /// <summary>
        /// Full bounds are computed afresh on every read here by walking the whole subtree, while
        /// the library caches them and revalidates them only after a change.
        /// </summary>
        public virtual RectangleF ComputeFullBounds()
        {
            RectangleF result = bounds.IsEmpty ? RectangleF.Empty : LocalToParent(bounds);
            foreach (PNode child in children)
            {
                if (!child.Visible)
                    continue;
                RectangleF b = child.FullBounds;
                if (b.IsEmpty)
                    continue;
                b = LocalToParent(b);
                result = result.IsEmpty ? b : RectangleF.Union(result, b);
            }
            return result;
        }

        public RectangleF GlobalBounds { get { return LocalToGlobal(bounds); } }

        public RectangleF GlobalFullBounds
        {
            get { return parent == null ? FullBounds : parent.LocalToGlobal(FullBounds); }
        }

        public virtual bool Intersects(RectangleF localBounds)
        {
            return bounds.IntersectsWith(localBounds);
        }

        public bool FullIntersects(RectangleF parentBounds)
        {
            return FullBounds.IntersectsWith(parentBounds);
        }

        #endregion

        #region Transforms

        /// <summary>The matrix from this node's coordinates to its parent's.</summary>
        public PMatrix MatrixReference { get { return matrix; } }

        public void TranslateBy(float dx, float dy)
        {
            InvalidateFullPaint();
            matrix.TranslateBy(dx, dy);
            FireTransformChanged(matrix);
        }

        /// <summary>The node's geometry was transformed: it is repainted.</summary>
        protected void FireTransformChanged(PMatrix change)
        {
            InvalidateFullPaint();
        }

        public PMatrix GetGlobalMatrix()
        {
            PMatrix m = parent == null ? new PMatrix() : parent.GetGlobalMatrix();
            m.Multiply(matrix);
            return m;
        }

        public RectangleF LocalToParent(RectangleF r) { return matrix.Transform(r); }
        public RectangleF ParentToLocal(RectangleF r) { return matrix.InverseTransform(r); }
        public PointF LocalToGlobal(PointF p) { return GetGlobalMatrix().Transform(p); }
        public RectangleF LocalToGlobal(RectangleF r) { return GetGlobalMatrix().Transform(r); }
        public PointF GlobalToLocal(PointF p) { return GetGlobalMatrix().InverseTransform(p); }

        #endregion

        #region Tree

        public PNode Parent
        {
            get { return parent; }
            set
            {
                if (value == null)
                    RemoveFromParent();
                else if (value != parent)
                    value.AddChild(this);
            }
        }

        public PNodeList ChildrenReference { get { return children; } }
        public int ChildrenCount { get { return children.Count; } }
        public PNode this[int index] { get { return children[index]; } }
        public PNode GetChild(int index) { return children[index]; }
        public int IndexOfChild(PNode child) { return children.IndexOf(child); }

        public void AddChild(PNode child)
        {
            child.RemoveFromParent();
            children.Add(child);
            child.parent = this;
            child.InvalidateFullPaint();
        }

        public void RemoveChild(PNode child)
        {
            if (children.Contains(child))
            {
                child.InvalidateFullPaint();
                children.Remove(child);
                child.parent = null;
            }
        }

        public void RemoveFromParent()
        {
            if (parent != null)
                parent.RemoveChild(this);
        }

        public void RemoveAllChildren()
        {
            while (children.Count > 0)
            {
                RemoveChild(children[children.Count - 1]);
            }
        }

        #endregion

        #region Attributes

        public object Tag { get { return tag; } set { tag = value; } }
        public bool Pickable { get { return pickable; } set { pickable = value; } }
        public bool ChildrenPickable { get { return childrenPickable; } set { childrenPickable = value; } }
        public bool IsDisposable { get { return isDisposable; } set { isDisposable = value; } }
        public bool IsDisposed { get { return isDisposed; } }

        public virtual Brush Brush
        {
            get { return brush; }
            set
            {
                brush = value;
                InvalidatePaint();
            }
        }

        public bool Visible
        {
            get { return visible; }
            set
            {
                if (visible != value)
                {
                    InvalidateFullPaint();
                    visible = value;
                    InvalidateFullPaint();
                }
            }
        }

        /// <summary>Nodes that draw a shadow (PPath) read this in their Paint.</summary>
        public bool ShowShadow
        {
            get { return showShadow; }
            set
            {
                showShadow = value;
                InvalidatePaint();
            }
        }

        /// <summary>Set to true when the children's painting is out of date: the node is repainted.</summary>
        public bool ChildPaintInvalid
        {
            get { return childPaintInvalid; }
            set
            {
                childPaintInvalid = value;
                if (value)
                    InvalidateFullPaint();
            }
        }

        public virtual void Dispose(bool invalidenode)
        {
            if (invalidenode)
                InvalidateFullPaint();
            foreach (PNode child in children.ToArray())
                child.Dispose(false);
            RemoveFromParent();
            isDisposed = true;
        }

        #endregion

        #region Painting

        /// <summary>Repaints the node's own bounds.</summary>
        public void InvalidatePaint()
        {
            // The canvas area is invalidated at once here, while the library marks the node and
            // its ancestors as needing paint and repaints them when the tree is next validated.
            RepaintFrom(bounds, this);
        }

        /// <summary>Repaints the area of the node and its children.</summary>
        public void InvalidateFullPaint()
        {
            if (parent == null && canvas == null)
                return;
            if (parent != null)
                parent.RepaintFrom(FullBounds, this);
            else
                RepaintFrom(ParentToLocal(FullBounds), this);
        }

        /// <summary>Asks for a repaint of bounds, given in this node's coordinates, up to the canvas.</summary>
        public virtual void RepaintFrom(RectangleF bounds, PNode childOrThis)
        {
            if (parent != null)
                parent.RepaintFrom(LocalToParent(bounds), this);
            else if (canvas != null)
                canvas.RepaintLayer(LocalToParent(bounds));
        }

        public virtual void FullPaint(PPaintContext paintContext)
        {
            // A visible node is painted here whatever the clip, while the library's FullPaint also
            // skips a node whose full bounds miss the paint context's local clip.
            if (!visible || isDisposed)
                return;
            paintContext.PushMatrix(matrix);
            Paint(paintContext);
            foreach (PNode child in children.ToArray())
                child.FullPaint(paintContext);
            PaintAfterChildren(paintContext);
            paintContext.PopMatrix();
        }

        protected virtual void Paint(PPaintContext paintContext)
        {
            if (brush != null && !bounds.IsEmpty)
                paintContext.Graphics.FillRectangle(brush, bounds);
        }

        protected virtual void PaintAfterChildren(PPaintContext paintContext)
        {
        }

        #endregion

        #region Picking

        /// <summary>
        /// Picks the top-most node under the pick path's bounds: the children from last to first,
        /// then the node itself. The picked node and its ancestors stay on the pick path.
        /// </summary>
        public virtual bool FullPick(PPickPath pickPath)
        {
            if (!visible || !(pickable || childrenPickable) || !FullIntersects(pickPath.PickBounds))
                return false;
            pickPath.PushNode(this);
            pickPath.PushMatrix(matrix);
            if (pickable && Pick(pickPath))
                return true;
            if (childrenPickable)
            {
                for (int i = children.Count - 1; i >= 0; i--)
                {
                    if (children[i].FullPick(pickPath))
                        return true;
                }
            }
            if (pickable && PickAfterChildren(pickPath))
                return true;
            pickPath.PopMatrix(matrix);
            pickPath.PopNode(this);
            return false;
        }

        /// <summary>A pick before the children; none by default, so children on top win.</summary>
        protected virtual bool Pick(PPickPath pickPath)
        {
            return false;
        }

        protected virtual bool PickAfterChildren(PPickPath pickPath)
        {
            return Intersects(pickPath.PickBounds);
        }

        #endregion

        #region Serialization

        private static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            foreach (MemberInfo m in FormatterServices.GetSerializableMembers(type))
                yield return (FieldInfo)m;
        }

        protected PNode(SerializationInfo info, StreamingContext context)
        {
            foreach (FieldInfo f in SerializedFields(GetType()))
                f.SetValue(this, info.GetValue(f.DeclaringType.Name + "." + f.Name, f.FieldType));
            brush = PUtil.ReadBrush(info, "brush");
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            foreach (FieldInfo f in SerializedFields(GetType()))
                info.AddValue(f.DeclaringType.Name + "." + f.Name, f.GetValue(this));
            PUtil.WriteBrush(brush, "brush", info);
        }

        #endregion

        protected virtual string ParamString
        {
            get { return "bounds=" + bounds + ",fullBounds=" + FullBounds + ",children=" + children.Count; }
        }

        public override string ToString()
        {
            return GetType().Name + "[" + ParamString + "]";
        }
    }
}
