/*
 * Wraps a GDI+ GraphicsPath as a scene-graph node that is filled with the node's brush and stroked
 * with its pen. Every geometry-adding method follows the same sequence: it appends to the path,
 * raises PathChanged, recomputes the node bounds from the pen-widened outline, and then repaints.
 * A resize runs between StartResizeBounds and EndResizeBounds. StartResizeBounds snapshots the
 * path, and each bounds change during the resize rebuilds the path from that snapshot and maps it
 * into the new rectangle. Bounds computation and hit testing use static scratch objects
 * (TEMP_PATH, TEMP_REGION and TEMP_MATRIX) that all instances share, and MultiThreadEnable decides
 * whether access to them is locked.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;
using System.Runtime.Serialization;
using GraphicLib.Handles;
using GraphicLib.Util;
namespace GraphicLib.Nodes
{
	[Serializable]
	public class PPath : PNode, ISerializable, IPPath
	{
		/// <summary>
		/// Each property code is a distinct single bit, bit 15 for the pen and bit 16 for the path,
		/// and it is passed alongside the matching key whenever a change event fires.
		/// </summary>
		public const int PROPERTY_CODE_PEN = 1 << 15;
		public const int PROPERTY_CODE_PATH = 1 << 16;

		/// <summary>
		/// These are identity-only keys for HandlerList: a fresh object equals only itself, so the
		/// pen and path handlers can never collide with any other key.
		/// </summary>
		protected static readonly Object PROPERTY_KEY_PEN = new Object();
		protected static readonly Object PROPERTY_KEY_PATH = new Object();

		private const FillMode DEFAULT_FILLMODE = FillMode.Alternate;
		/// <summary>
		/// A single scratch path shared by every PPath instance and reused for widening, bounds and
		/// region work. Each user resets it before filling it, so no caller may rely on its
		/// contents between calls.
		/// </summary>
		private static GraphicsPath TEMP_PATH = new GraphicsPath();
		/// <summary>
		/// drawPen and fillBrush switch the stroke and the fill on or off in Paint, independently
		/// of whether a pen or brush is actually set.
		/// </summary>
		private bool drawPen = true;
		private bool fillBrush = true;

		/// <summary>
		/// Set by Dispose and never cleared; once it is true, Paint returns without drawing.
		/// </summary>
		private bool disposing;
		/// <summary>
		/// Backing delegate for FlipedX. FlipX invokes it only after the path has been mirrored and
		/// the transform-changed notification has fired.
		/// </summary>
		EventHandler FlipedXEvent;

		//-- 垂直镜像
		EventHandler FlipedYEvent;

		/// <summary>
		/// Backing delegates for the custom events. Each one is invoked only from its Signal method
		/// or from the resize start/end methods, always after a null check, so an event with no
		/// subscribers costs nothing.
		/// </summary>
		PPath.OnEndBoundsChanged m_OnEndBoundsChanged;
		PPath.OnStartBoundsChanged m_OnStartBoundsChanged;
		PPath.OnBoundHandleDrag m_OnBoundHandleDrag;
		PPath.OnLineHandleDrag m_OnLineHandleDrag;
		PPath.OnLineHandleDrag m_OnLineHandleStartDrag;
		PPath.OnBoundHandleDragMover m_OnBoundHandleDragMover;
		PPath.OnPreBoundHandleDragMover m_OnPreBoundHandleDragMover;
		/// <summary>
		/// Called in Paint with the current brush, and the brush it returns is used for that paint
		/// only. When several handlers are combined, only the last handler's return value takes
		/// effect.
		/// </summary>
		PPath.OnChangeBrushColor m_OnChangeBrushColor;

		private bool isCustomRenderQuality = false;

		private GraphicsPath path;
		/// <summary>
		/// Created in Paint when the shadow is shown and disposed in DisposeAction.
		/// </summary>
		private Region darkRegion;

		/// <summary> In a threaded environment, set before using #GraphicLib.PPath or derivatives classes.</summary>
		/// <remarks> This resolve the call to global TEMP_PATH with class internals.</remarks>
		public static bool MultiThreadEnable 
		{
			get 
			{
				return multiThreadEnable;
			}
			// The four lock objects exist only while the flag is true. The helper methods lock
			// them only when the flag is set, and locks of the form "lockObject ?? scratchObject"
			// fall back to locking the scratch object itself. The setter keeps the flag and the
			// lock objects paired so those two patterns stay consistent.
			set 
			{
				multiThreadEnable = value;
				if (value)
				{
					if (objLookForTEMP_PATH == null) objLookForTEMP_PATH = new object();
					if (objLookForTEMP_MATRIX == null) objLookForTEMP_MATRIX = new object();
					if (objLookForTEMP_REGION == null) objLookForTEMP_REGION = new object();
					if (objLookForDEFAULT_PEN == null) objLookForDEFAULT_PEN = new object();
					return;
				}
				else
				{
					if (objLookForTEMP_PATH != null) objLookForTEMP_PATH = null;
					if (objLookForTEMP_MATRIX != null) objLookForTEMP_MATRIX = null;
					if (objLookForTEMP_REGION != null) objLookForTEMP_REGION = null;
					if (objLookForDEFAULT_PEN != null) objLookForDEFAULT_PEN = null;
				}
			}
		}

		/// <summary>
		/// Static, so the flag and the lock objects apply to every PPath in the process at once.
		/// </summary>
		private static bool multiThreadEnable = false;
		private static object objLookForTEMP_PATH = null;
		private static object objLookForTEMP_REGION = null;
		private static object objLookForTEMP_MATRIX = null;
		private static object objLookForDEFAULT_PEN = null;
		private static Region _TEMP_REGION = null;
		/// <summary>
		/// Created on first read and then reused by every instance; Intersects and SetTempRegion
		/// overwrite it on each test.
		/// </summary>
		private static Region TEMP_REGION { get 
		{ 
			if (_TEMP_REGION == null) _TEMP_REGION = new Region(); 
			return _TEMP_REGION; 
		}
			 }

		private static PMatrix _TEMP_MATRIX = null;
		/// <summary>
		/// A single matrix shared by all instances for the bounds-to-path mapping in
		/// Init_TEMP_MATRIX; it is reset before every use.
		/// </summary>
		private static PMatrix TEMP_MATRIX { get 
		{ 
			if (_TEMP_MATRIX == null) _TEMP_MATRIX = new PMatrix(); 
			return _TEMP_MATRIX; 
		}
			 }

		private static Pen _DEFAULT_PEN = null;
		/// <summary>
		/// One shared black pen is assigned to every PPath built without an explicit pen. The
		/// PenColor and PenWidth setters install a new Pen instead of changing this one, so those
		/// setters never alter the shared default.
		/// </summary>
		private static Pen DEFAULT_PEN { get 
		{ 
			if (_DEFAULT_PEN == null) _DEFAULT_PEN = new Pen(Color.Black); 
			return _DEFAULT_PEN; 
		}
			 }


		#region Delegates

		/// <summary>
		/// The handle-drag delegates receive the sender node, the handle, and the node's local
		/// Bounds as they are at the moment the signal is raised.
		/// </summary>
		public delegate void OnBoundHandleDrag(object sender, PBoundsHandle boundHandle, RectangleF newBounds);

		public delegate void OnLineHandleDrag(object sender, PLineHandle boundHandle, RectangleF newBounds);

		public delegate void OnBoundHandleDragMover(object sender, PBoundsHandleMover boundHandle, RectangleF newBounds);

		public delegate void OnPreBoundHandleDragMover(object sender, PBoundsHandleMover boundHandle);

		public delegate void OnEndBoundsChanged(object sender, RectangleF newBounds);

		public delegate void OnStartBoundsChanged(object sender, RectangleF bounds);

		/// <summary>
		/// Unlike the other delegates, this one returns a value: the brush Paint should use in
		/// place of the node's own brush.
		/// </summary>
		public delegate Brush OnChangeBrushColor(PPath path, Brush oldBrush);

		#endregion

		#region Events

		#region Property - FlipedX

		/// <summary>
		/// All the custom events use explicit accessors over private fields through
		/// Delegate.Combine and Delegate.Remove. Removing a handler that was never added leaves the
		/// field unchanged, and removing the last handler sets it back to null, which is what the
		/// raise sites test for.
		/// </summary>
		public event EventHandler FlipedX
		{
			add
			{
				FlipedXEvent = (EventHandler)Delegate.Combine(FlipedXEvent, value);
			}
			remove
			{
				FlipedXEvent = (EventHandler)Delegate.Remove(FlipedXEvent, value);
			}
		}

		#endregion

		#region Property - FlipedY

		public event EventHandler FlipedY
		{
			add
			{
				FlipedYEvent = (EventHandler)Delegate.Combine(FlipedYEvent, value);
			}
			remove
			{
				FlipedYEvent = (EventHandler)Delegate.Remove(FlipedYEvent, value);
			}
		}

		#endregion

		#region Property - EndBoundsChanged

		public event PPath.OnEndBoundsChanged EndBoundsChanged
		{
			add
			{
				m_OnEndBoundsChanged = (PPath.OnEndBoundsChanged)Delegate.Combine(m_OnEndBoundsChanged, value);
			}
			remove
			{
				m_OnEndBoundsChanged = (PPath.OnEndBoundsChanged)Delegate.Remove(m_OnEndBoundsChanged, value);
			}
		}

		#endregion

		#region Property - StartBoundsChanged

		public event PPath.OnStartBoundsChanged StartBoundsChanged
		{
			add
			{
				m_OnStartBoundsChanged = (PPath.OnStartBoundsChanged)Delegate.Combine(m_OnStartBoundsChanged, value);
			}
			remove
			{
				m_OnStartBoundsChanged = (PPath.OnStartBoundsChanged)Delegate.Remove(m_OnStartBoundsChanged, value);
			}
		}

		#endregion

		#region Property - BoundHandleDrag

		public event PPath.OnBoundHandleDrag BoundHandleDrag
		{
			add
			{
				m_OnBoundHandleDrag = (PPath.OnBoundHandleDrag)Delegate.Combine(m_OnBoundHandleDrag, value);
			}
			remove
			{
				m_OnBoundHandleDrag = (PPath.OnBoundHandleDrag)Delegate.Remove(m_OnBoundHandleDrag, value);
			}
		}

		#endregion

		#region Property - LineHandleDrag

		public event PPath.OnLineHandleDrag LineHandleDrag
		{
			add
			{
				m_OnLineHandleDrag = (PPath.OnLineHandleDrag)Delegate.Combine(m_OnLineHandleDrag, value);
			}
			remove
			{
				m_OnLineHandleDrag = (PPath.OnLineHandleDrag)Delegate.Remove(m_OnLineHandleDrag, value);
			}
		}

		#endregion

		#region Property - LineStartHandleDrag

		public event PPath.OnLineHandleDrag LineStartHandleDrag
		{
			add
			{
				m_OnLineHandleStartDrag = (PPath.OnLineHandleDrag)Delegate.Combine(m_OnLineHandleStartDrag, value);
			}
			remove
			{
				m_OnLineHandleStartDrag = (PPath.OnLineHandleDrag)Delegate.Remove(m_OnLineHandleStartDrag, value);
			}
		}

		#endregion

		#region Property - BoundHandleDragMoved

		public event PPath.OnBoundHandleDragMover BoundHandleDragMoved
		{
			add
			{
				m_OnBoundHandleDragMover = (PPath.OnBoundHandleDragMover)Delegate.Combine(m_OnBoundHandleDragMover, value);
			}
			remove
			{
				m_OnBoundHandleDragMover = (PPath.OnBoundHandleDragMover)Delegate.Remove(m_OnBoundHandleDragMover, value);
			}
		}

		#endregion

		#region Property - PreBoundHandleDragMoved

		public event PPath.OnPreBoundHandleDragMover PreBoundHandleDragMoved
		{
			add
			{
				m_OnPreBoundHandleDragMover = (PPath.OnPreBoundHandleDragMover)Delegate.Combine(m_OnPreBoundHandleDragMover, value);
			}
			remove
			{
				m_OnPreBoundHandleDragMover = (PPath.OnPreBoundHandleDragMover)Delegate.Remove(m_OnPreBoundHandleDragMover, value);
			}
		}

		#endregion

		#region Property - ChangeBrushColor

		public event PPath.OnChangeBrushColor ChangeBrushColor
		{
			add
			{
				m_OnChangeBrushColor = (PPath.OnChangeBrushColor)Delegate.Combine(m_OnChangeBrushColor, value);
			}
			remove
			{
				m_OnChangeBrushColor = (PPath.OnChangeBrushColor)Delegate.Remove(m_OnChangeBrushColor, value);
			}
		}

		#endregion

		/// <summary>
		/// The Signal methods are public so that drag handles can report to the node they belong
		/// to. Each one passes local Bounds rather than global bounds, and does nothing when nobody
		/// is subscribed.
		/// </summary>
		public void SignalLineHandleDrag(PLineHandle handle)
		{
			if (m_OnLineHandleDrag != null)
			{
				m_OnLineHandleDrag(this, handle, Bounds);
			}
		}
		/// <summary>
		/// Uses the same delegate type as LineHandleDrag, but a separate field, so start-of-drag
		/// and ongoing-drag subscribers stay apart.
		/// </summary>
		public void SignalLineStartHandleDrag(PLineHandle handle)
		{
			if (m_OnLineHandleStartDrag != null)
			{
				m_OnLineHandleStartDrag(this, handle, Bounds);
			}
		}

		public void SignalBoundHandleDrag(PBoundsHandle handle)
		{
			if (m_OnBoundHandleDrag != null)
			{
				m_OnBoundHandleDrag(this, handle, Bounds);
			}
		}

		public void SignalBoundHandleDragMover(PBoundsHandleMover handle)
		{
			if (m_OnBoundHandleDragMover != null)
			{
				m_OnBoundHandleDragMover(this, handle, Bounds);
			}
		}


		/// <summary>
		/// Carries no bounds, because it is raised before the mover changes anything.
		/// </summary>
		public void SignalPreBoundHandleDragMover(PBoundsHandleMover handle)
		{
			if (m_OnPreBoundHandleDragMover != null)
			{
				m_OnPreBoundHandleDragMover(this, handle);
			}
		}
		#endregion

		#region Rendering options

		public bool DrawPen
		{
			get
			{
				return drawPen;
			}
			set
			{
				drawPen = value;
			}
		}

		public bool FillBrush
		{
			get
			{
				return fillBrush;
			}
			set
			{
				fillBrush = value;
			}
		}

		/// <summary>
		/// With no pen, the getter returns Transparent and the setter does nothing, so a color
		/// alone cannot create a pen. Otherwise the setter keeps the width: a red pen of width 3
		/// set to blue becomes new Pen(Blue, 3), and because this goes through the Pen setter,
		/// bounds, repaint and PenChanged all follow.
		/// </summary>
		public Color PenColor
		{
			get
			{
				if (Pen != null)
				{
					return Pen.Color;
				}
				return Color.Transparent;
			}
			set
			{
				if (Pen != null)
				{
					Pen oldPen = Pen;
					Pen = new Pen(value, oldPen.Width);
				}
			}
		}

		/// <summary>
		/// Returns 0 when there is no pen. In multithread mode it reads the field under the pen
		/// lock, which the MultiThreadEnable setter guarantees is non-null while the flag is set.
		/// </summary>
		public float PenWidth
		{
			get
			{
				if (!MultiThreadEnable)
				{
					if (Pen != null)
					{
						return Pen.Width;
					}
				}
				else
				{
					float width = 0f;
					lock (objLookForDEFAULT_PEN)
					{
						if (pen != null)
						{
							width = pen.Width;
						}
					}
					return width;
				}
				return 0f;
			}
			// Width changes the widened outline and therefore the bounds. A 10 by 10 rectangle
			// stroked at width 1 spans about 11 by 11, while at width 5 it spans about 15 by 15;
			// the Pen setter recomputes this.
			set
			{
				if (Pen != null)
				{
					Pen oldPen = Pen;
					Pen = new Pen(oldPen.Color, value);
				}
			}
		}

		public bool CustomRenderQuality
		{
			get
			{
				return isCustomRenderQuality;
			}
			set
			{
				isCustomRenderQuality = value;
			}
		}

		#endregion

		#region Constructors

		/// <summary>
		/// Starts with the shared default pen and an empty path. Bounds follow once geometry is
		/// added through the Add methods, each of which calls UpdateBoundsFromPath.
		/// </summary>
		public PPath() : base()
		{
			pen = DEFAULT_PEN;			
			path = new GraphicsPath();
		}	
		/// <summary>
		/// Scaling x by -1 mirrors about the vertical axis through the origin, not about the node's
		/// centre, so a point at (10, 5) moves to (-10, 5). During a resize, the snapshot is
		/// mirrored instead, so the next bounds update rebuilds from the flipped copy.
		/// </summary>
		public void FlipX()
		{
			//-- 左右镜像
			PMatrix TransFlipX = new PMatrix(-1.0f, 0f, 0f, 1.0f, 0f, 0f);

			if (resizePath != null)
			{
				resizePath.Transform(TransFlipX.Matrix);
			}
			else
			{
				path.Transform(TransFlipX.Matrix);
			}
			InvalidatePaint();
			FireTransformChanged(TransFlipX);

			if (FlipedXEvent != null)
			{
				FlipedXEvent(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Maps y to -y, so (10, 5) becomes (10, -5). Unlike FlipX, the transform-changed
		/// notification fires before the geometry is mirrored. As in FlipX, the resize snapshot
		/// takes precedence over the live path.
		/// </summary>
		public void FlipY()
		{
			//-- 上下镜像
			PMatrix TransFlipY = new PMatrix((1.0f), 0f, 0f, -1.0f, 0f, 0f);
			FireTransformChanged(TransFlipY);

			if (resizePath != null)
			{
				resizePath.Transform(TransFlipY.Matrix);
			}
			else
			{
				path.Transform(TransFlipY.Matrix);
			}

			if (FlipedYEvent != null)
			{
				FlipedYEvent(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Creates a path from a copy of the given path.
		/// </summary>
		public PPath(GraphicsPath path) : base()
		{
			this.pen = DEFAULT_PEN;
			// Cloning separates the node from the caller's path, so later edits on either side do
			// not affect the other.
			this.path = (GraphicsPath)path.Clone();
			// Sets the node bounds to the pen-widened extent of the cloned geometry.
			this.UpdateBoundsFromPath();
		}
	
	
		/// <summary>
		/// Constructs a new path with the specified points and point types.
		/// </summary>
		/// <param name="pts">Specifies the PointF structures that define the line or curve.</param>
		/// <param name="types">Specifies the PathPointType enumeration for each corresponding point in the pts array.</param>
		public PPath(PointF[] pts, Byte[] types)
			:
			this(pts, types, DEFAULT_PEN)
		{
		}
		
		/// <summary>
		/// Constructs a new path with the specified points and point types.
		/// </summary>
		/// <param name="pts">Specifies the PointF structures that define the line or curve.</param>
		/// <param name="types">>Specifies the PathPointType enumeration for each corresponding point in the pts array.</param>
		/// <param name="pen">The #System.Drawing.Pen to use for stroking the path.</param>
		public PPath(PointF[] pts, Byte[] types, Pen pen)
			:
			this(pts, types, FillMode.Alternate, pen)
		{
		}
	

		/// <summary>
		/// Constructs a new path with the specified points and point types.
		/// </summary>
		/// <param name="pts">Specifies the PointF structures that define the line or curve.</param>
		/// <param name="types">Specifies the PathPointType enumeration for each corresponding point in the pts array.</param>
		/// <param name="fillMode">A value from the FillMode enumeration that specifies the fill mode of the region enclosed by this path.</param>
		public PPath(PointF[] pts, Byte[] types, FillMode fillMode)
			:
			this(pts, types, fillMode, DEFAULT_PEN)
		{
		}
	

		/// <summary>
		/// Constructs a new path with the specified points and point types.
		/// </summary>
		/// <param name="pts">Specifies the PointF structures that define the line or curve.</param>
		/// <param name="types">Specifies the PathPointType enumeration for each corresponding point in the pts array.</param>
		/// <param name="fillMode">A value from the FillMode enumeration that specifies the fill mode of the region enclosed by this path.</param>
		/// <param name="pen">The #System.Drawing.Pen to use for stroking the path.</param>
		public PPath(PointF[] pts, Byte[] types, FillMode fillMode, Pen pen)
		{
			// The points and type bytes are passed to GDI+ unchanged, with one type byte for each
			// point.
			this.path = new GraphicsPath(pts, types, fillMode);
			// The pen may be null. In that case nothing is stroked, the outline is never
			// hit-tested, and the bounds are the raw path extent.
			this.pen = pen;
			this.UpdateBoundsFromPath();
		}
		#endregion

		#region PPath static constructors

		/// <summary>
		/// Create a PPath line starting at coordinates x1,y1 and ending at
		/// x2,y2.
		/// </summary>
		public static PPath CreateLine(float x1, float y1, float x2, float y2)
		{
			// Strokes with the default pen; unlike the shape factories below, no brush is assigned
			// here.
			PPath result = new PPath();
			result.AddLine(x1, y1, x2, y2);
			return result;
		}


		/// <summary>
		/// Creates a rectangular PPath that appears on screen as a rectangle.
		/// </summary>
		public static PPath CreateRectangle(float x, float y, float width, float height)
		{
			PPath result = new PPath();
			result.AddRectangle(x, y, width, height);
			// Brushes.White is a shared system brush, so it is assigned rather than created per
			// node.
			result.Brush = Brushes.White;
			return result;
		}

		/// <summary>
		/// Creates a rectangular PPath that appears on screen as a rectangle.
		/// </summary>
		public static PPath CreateRectangleWithCurve(float x, float y, float width, float height, float curve)
		{
			// A corner size of zero or less falls back to square corners.
			if (curve <= 0)
			{
				return CreateRectangle(x, y, width, height);
			}
			else
			{
				// If the corner size exceeds either side, it is clamped to the shorter side. For
				// width 100, height 40 and curve 60, curve becomes 40 (radius 20), so both ends
				// turn into full semicircles.
				if (curve > width || curve > height)
				{
					if (width > height)
					{
						curve = height;
					}
					else
					{
						curve = width;
					}

				}
				// curve is the size of each corner arc's bounding square, that is, its diameter;
				// rCurve is the radius that the straight edges are inset by.
				float rCurve = curve * 0.5f;
				PPath r = new PPath();

				// GDI+ measures angles clockwise from the positive x axis with y pointing down, so
				// -180 to -90 is the top-left corner. The corners are then traced clockwise, and
				// the final edge ends at (x, y + rCurve), where the first arc began.
				r.AddArc(x, y, curve, curve, -180, 90);
				r.AddLine(x + rCurve, y, x + width - rCurve, y);
				r.AddArc(x + width - curve, y, curve, curve, -90, 90);
				r.AddLine(x + width, y + rCurve, x + width, y + height - rCurve);
				r.AddArc(x + width - curve, y + height - curve, curve, curve, 0, 90);
				r.AddLine(x + width - rCurve, y + height, x + rCurve, y + height);
				r.AddArc(x, y + height - curve, curve, curve, 90, 90);
				r.AddLine(x, y + height - rCurve, x, y + rCurve);
				r.Brush = Brushes.White;
				return r;
			}
		}

		/// <summary>
		/// Creates a rectangular PPath that appears on screen as a rectangle.
		/// </summary>
		public static PPath CreateRectangleWithCurveNoBottom(float x, float y, float width, float height, float curve)
		{
			// Rounds only the top corners. The last two lines run to the square bottom-right and
			// bottom-left corners, and the bottom edge between them comes from GDI+ joining
			// consecutive segments of the same figure.
			if (curve <= 0)
			{
				return CreateRectangle(x, y, width, height);
			}
			else
			{
				if (curve > width || curve > height)
				{
					if (width > height)
					{
						curve = height;
					}
					else
					{
						curve = width;
					}

				}
				float rCurve = curve * 0.5f;
				PPath r = new PPath();

				r.AddArc(x, y, curve, curve, -180, 90);
				r.AddLine(x + rCurve, y, x + width - rCurve, y);
				r.AddArc(x + width - curve, y, curve, curve, -90, 90);
				r.AddLine(x + width, y + rCurve, x + width, y + height);
				r.AddLine(x, y + height, x, y + rCurve);
				r.Brush = Brushes.White;
				return r;
			}
		}



		public static PPath CreateEllipse(float x, float y, float width, float height)
		{
			PPath result = new PPath();
			result.AddEllipse(x, y, width, height);
			result.Brush = Brushes.White;
			return result;
		}


		/// <summary>
		/// AddPolygon closes the figure itself, so no CloseFigure is needed for a filled polygon.
		/// </summary>
		public static PPath CreatePolygon(PointF[] points)
		{
			PPath result = new PPath();
			result.AddPolygon(points);
			result.Brush = Brushes.White;
			return result;
		}
		#endregion

		#region Property - Pen

		/// <summary>
		/// Handlers are stored in the base HandlerList under PROPERTY_KEY_PEN and raised by the Pen
		/// setter with the old and new pens.
		/// </summary>
		public virtual event PPropertyEventHandler PenChanged
		{
			add
			{
				HandlerList.AddHandler(PROPERTY_KEY_PEN, value);
			}
			remove
			{
				HandlerList.RemoveHandler(PROPERTY_KEY_PEN, value);
			}
		}

		/// <summary>
		/// The pen used to outline the picture.
		/// </summary>
		public virtual Pen Pen
		{
			get
			{
				// In single-thread mode the field is returned directly; otherwise it is read under
				// the pen lock.
				if (!MultiThreadEnable) 
				{
					return pen;
				}
				Pen ePen;
				
				lock (objLookForDEFAULT_PEN)
				{
					ePen = pen;
				}
				return ePen;
			}

			// Runs in this order: assign, recompute bounds (the widened outline depends on the
			// pen), repaint, and then notify, so handlers already see the new bounds. Setting null
			// stops stroking and outline hit tests.
			set
			{
				Pen old = pen;
				pen = value;

				UpdateBoundsFromPath();
				InvalidatePaint();				

				FirePropertyChangedEvent(PROPERTY_KEY_PEN, PROPERTY_CODE_PEN, old, pen);				
			}
		}

		

		/// <summary>
		/// Does nothing unless the base reports IsDisposable. It clears the references to path, pen
		/// and Tag, disposes the resize snapshot and the shadow region, and detaches the node from
		/// its parent. Any exception is swallowed so that disposal always reaches the base class.
		/// </summary>
		private void DisposeAction()
		{			
			try
			{
				if (!IsDisposable) return;

				if (this.path != null)
					this.path = null;

				if (resizePath != null)
				{
					resizePath.Dispose();
					resizePath = null;
				}

				if (pen != null)
					this.pen = null;


				if (darkRegion != null)
				{
					this.darkRegion.Dispose();
					this.darkRegion = null;
				}

				if (Tag != null)
					Tag = null;

				if (Parent != null)
					base.Parent = null;


			}
			catch
			{

			}
		}

		public override void Dispose(bool invalidenode)
		{
			// The flag is set before DisposeAction, so Paint stops drawing even when DisposeAction
			// returns early.
			disposing = true;

			DisposeAction();

			base.Dispose(invalidenode);
		}
		#endregion

		#region Property - PickMode

		/// <summary>
		/// Fast delegates picking to the base class. Simple accepts any hit on the node bounds.
		/// Accurate additionally tests the filled region and the widened outline.
		/// </summary>
		public enum PathPickMode { Fast, Accurate, Simple };

		private PathPickMode pickMode;

		public virtual PathPickMode PickMode
		{
			get
			{
				return pickMode;
			}

			set
			{
				pickMode = value;
			}
		}

		#endregion

		/// <summary>
		/// None of these three fields is written by GetObjectData. The pen is serialized separately
		/// through PUtil and restored in the serialization constructor.
		/// </summary>
		[NonSerialized]
		private GraphicsPath resizePath = null;
		[NonSerialized]
		private Pen pen = null;
		[NonSerialized]
		private bool updatingBoundsFromPath = false;


		/// <summary>
		/// Copies the current geometry into resizePath so every intermediate resize starts from the
		/// same unscaled data, writes the snapshot bounds to the console, then raises
		/// StartBoundsChanged with the global full bounds.
		/// </summary>
		public override void StartResizeBounds()
		{
			resizePath = new GraphicsPath();
			resizePath.AddPath(path, false);
			Console.WriteLine("Start Resize Path " + resizePath.GetBounds().ToString());

			if (this.m_OnStartBoundsChanged != null)
			{
				m_OnStartBoundsChanged(this, GlobalFullBounds);
			}
		}

		/// <summary>
		/// Drops the snapshot, leaving the last rescaled geometry in path, and raises
		/// EndBoundsChanged with the final global full bounds.
		/// </summary>
		public override void EndResizeBounds()
		{
			resizePath = null;

			if (this.m_OnEndBoundsChanged != null)
			{
				m_OnEndBoundsChanged(this, GlobalFullBounds);
			}
		}


		protected override void InternalUpdateBounds(float x, float y, float width, float height)
		{
			if (updatingBoundsFromPath || path == null)
			{
				return;
			}

			// To avoid messy floating point calculations and lost data resizing
			// paths, we use the original unresized path to update from. This unresized
			// path is initialized by StartResizeBounds() and reset by EndResizeBounds().
			if (resizePath != null)
			{
				path.Reset();
				Console.WriteLine("Reset path");
				path.AddPath(resizePath, false);
			}

			// Raw geometric extent, without the stroke; this is what the scale factors are
			// computed against.
			RectangleF pathBounds = path.GetBounds();
			// scale line widths based upon how much we are scaling the bounds.
			if (pen != null && path.PointCount > 0)
			{
				try
				{
					// The difference between the widened and raw extents is the stroke overhang.
					// The target rectangle is inset by half of it on each side so the stroke stays
					// inside the requested bounds. For a 100 by 50 path with a width-4 pen,
					// widthOut is about 4, so a 0,0,200,100 target becomes 2,2,196,96.
					RectangleF b = AddPathToStaticTEMP_PATH(path);
					float widthOut = Math.Max(b.Width - pathBounds.Width, b.Height - pathBounds.Height);

					x += widthOut / 2;
					y += widthOut / 2;
					width -= widthOut;
					height -= widthOut;
				}
				catch (OutOfMemoryException)
				{
				}
				catch (InvalidOperationException)
				{
				}
				catch (AccessViolationException)
				{
				}
			}

			// A zero width on either side keeps the scale at 1 on that axis, which avoids a
			// division by zero. A horizontal line has a path height of 0, so sy stays 1.
			// Continuing the example above, sx = 196/100 = 1.96 and sy = 96/50 = 1.92.
			float sx = (width == 0 || pathBounds.Width == 0) ? 1 : width / pathBounds.Width;
			float sy = (height == 0 || pathBounds.Height == 0) ? 1 : height / pathBounds.Height;

			pathBounds = Init_TEMP_MATRIX(x, y, pathBounds, sx, sy);

		}

		/// <summary>
		/// Builds translate(x, y), then scale, then translate(-pathBounds.X, -pathBounds.Y) in the
		/// shared matrix and applies it to path in place. In multithread mode the whole
		/// build-and-apply sequence holds the matrix lock, so no other node can reset the matrix
		/// midway.
		/// </summary>
		private RectangleF Init_TEMP_MATRIX(float x, float y, RectangleF pathBounds, float scaleX, float scaleY)
		{
			if (!MultiThreadEnable) 
			{
				TEMP_MATRIX.Reset();
				TEMP_MATRIX.TranslateBy(x, y);
				TEMP_MATRIX.ScaleBy(scaleX, scaleY);
				TEMP_MATRIX.TranslateBy(-pathBounds.X, -pathBounds.Y);
				path.Transform(TEMP_MATRIX.MatrixReference);
			}
			else
			{				
				lock (objLookForTEMP_MATRIX) 
				{
					TEMP_MATRIX.Reset();
					TEMP_MATRIX.TranslateBy(x, y);
					TEMP_MATRIX.ScaleBy(scaleX, scaleY);
					TEMP_MATRIX.TranslateBy(-pathBounds.X, -pathBounds.Y);
					path.Transform(TEMP_MATRIX.MatrixReference);
				}
			}
			return pathBounds;
		}

		/// <summary>
		/// The parameter shadows the field, but the widening uses this node's pen field. The result
		/// is the extent of the stroked outline. The listed GDI+ failures return RectangleF.Empty
		/// instead of throwing.
		/// </summary>
		private RectangleF AddPathToStaticTEMP_PATH(GraphicsPath path)
		{
			try
			{
				if (!MultiThreadEnable) 
				{
					TEMP_PATH.Reset();
					TEMP_PATH.AddPath(path, false);
					TEMP_PATH.Widen(pen);
					return TEMP_PATH.GetBounds();
				}
				RectangleF rBounds;
				lock (objLookForTEMP_PATH) 
				{
					TEMP_PATH.Reset();
					TEMP_PATH.AddPath(path, false);
					TEMP_PATH.Widen(pen);
					rBounds = TEMP_PATH.GetBounds();
				}
				return rBounds;
			}
			catch (OutOfMemoryException)
			{
				return RectangleF.Empty;
			}
			catch (InvalidOperationException)
			{
				return RectangleF.Empty;
			}
			catch (AccessViolationException)
			{
				return RectangleF.Empty;
			}
		}

		/// <summary>
		/// Copies geometry into the scratch path without widening; connect is passed straight
		/// through to GraphicsPath.AddPath.
		/// </summary>
		private void AddPathSimpleToStaticTEMP_PATH(GraphicsPath path, bool connect)
		{
			if (!MultiThreadEnable) 
			{
				TEMP_PATH.Reset();
				TEMP_PATH.AddPath(path, connect);
				return;
			}
			lock (objLookForTEMP_PATH) 
			{
				TEMP_PATH.Reset();
				TEMP_PATH.AddPath(path, connect);
			}
		}

		/// <summary>
		/// Returns 0 instead of throwing for the listed failures, so callers treat a failed read as
		/// an empty path.
		/// </summary>
		private int Points_TEMP_PATH()
		{
			try
			{
				if (!MultiThreadEnable) 
				{
					return TEMP_PATH.PointCount;
				}
				int count = 0;
				lock (objLookForTEMP_PATH)
				{
					count = TEMP_PATH.PointCount ;
				}
				return count;

			}
			catch (OutOfMemoryException)
			{
				return 0;
			}
			catch (InvalidOperationException)
			{
				return 0;
			}
			catch (AccessViolationException)
			{
				return 0;
			}
		}

		private RectangleF Bounds_TEMP_PATH()
		{
			try
			{
				if (!MultiThreadEnable) 
				{
					return TEMP_PATH.GetBounds();
				}
				RectangleF Rc;
				lock (objLookForTEMP_PATH)
				{
					Rc = TEMP_PATH.GetBounds();
				}
				return Rc; 
			}
			catch (OutOfMemoryException)
			{
				return RectangleF.Empty;
			}
			catch (InvalidOperationException)
			{
				return RectangleF.Empty;
			}
			catch (AccessViolationException)
			{
				return RectangleF.Empty;
			}
		}

		/// <summary>
		/// Replaces the scratch contents with the outline that this pen's stroke would cover.
		/// </summary>
		private void WidenPen_TEMP_PATH(Pen pen)
		{
			if (!MultiThreadEnable) 
			{
                TEMP_PATH.Widen(pen);
                return;
			}
			lock (objLookForTEMP_PATH) 
            {
                TEMP_PATH.Widen(pen);
			}
		}

		private void ResetPathToStaticTEMP_PATH()
		{
			if (!MultiThreadEnable) 
			{
				TEMP_PATH.Reset();
				return;
			}
			lock (objLookForTEMP_PATH)
			{
                TEMP_PATH.Reset();
			}
		}
		/// <summary>
		/// When widen is true, the scratch path becomes the stroke outline in the matrix's space;
		/// otherwise the fill geometry is only transformed into that space.
		/// </summary>
		private void WidenForTempRegion_TEMP_PATH(PMatrix matrix, bool widen, Pen pen)
		{
			if (!MultiThreadEnable) 
			{
				if (widen)
				{
					TEMP_PATH.Widen(pen, matrix.MatrixReference);
					return;
				}
				TEMP_PATH.Transform(matrix.MatrixReference);
				return;
			}

			lock (objLookForTEMP_PATH) 
			{
				if (widen)
				{
					TEMP_PATH.Widen(pen, matrix.MatrixReference);
				}
				else
				{
					TEMP_PATH.Transform(matrix.MatrixReference);
				}
			}
		}

		/// <summary>
		/// An infinite region intersected with the path yields exactly the path's interior. The
		/// path lock is taken before the region lock, which is the same order Intersects uses, so
		/// the nested locks cannot deadlock against each other.
		/// </summary>
		private void Intersect_TEMP_REGION_TEMP_PATH()
		{
			if (!MultiThreadEnable) 
			{
				TEMP_REGION.MakeInfinite();
				TEMP_REGION.Intersect(TEMP_PATH);
				return;
			}
			lock (objLookForTEMP_PATH)
			{
				lock (objLookForTEMP_REGION) 
				{				
					TEMP_REGION.MakeInfinite();
					TEMP_REGION.Intersect(TEMP_PATH);
				}
			}
		}

		public override bool Intersects(RectangleF bounds)
		{
			// A fresh identity matrix means the path is tested in its own coordinates.
			return Intersects(bounds, new PMatrix());
		}

		/// <summary>
		/// Only the Fast mode skips the geometry test. The other modes test the pick rectangle
		/// against the path after mapping it through the pick path's transform to this node.
		/// </summary>
		protected override bool PickAfterChildren(PPickPath pickPath)
		{
			if (pickMode == PathPickMode.Fast)
			{
				return base.PickAfterChildren(pickPath);
			}
			return Intersects(pickPath.PickBounds, pickPath.GetPathTransformTo(this));
		}

		public virtual bool Intersects(RectangleF bounds, PMatrix matrix)
		{
			// The coarse bounds test runs first, so the region work happens only for candidates
			// that are already inside the node bounds.
			if (base.Intersects(bounds))
			{
				if (pickMode == PathPickMode.Simple)
				{
					return true;
				}
				if (!matrix.IsIdentity)
				{
					bounds = matrix.Transform(bounds);
				}

				// Test fill region.

				lock (objLookForTEMP_PATH ?? TEMP_PATH)
				lock (objLookForTEMP_REGION ?? TEMP_REGION)
				{
					// Both scratch objects stay locked from building the region through the final
					// visibility test. In single-thread mode the scratch objects themselves serve
					// as the locks. In multithread mode the helpers lock the same objects again,
					// which Monitor allows re-entrantly.
					SetTempRegion(path, matrix, false);
					try
					{
						// The fill is tested only when a brush exists. If the fill misses, the
						// region is rebuilt from the pen-widened outline. With no pen, control
						// falls through to false, and GDI+ external errors also count as a miss.
						if (Brush != null && TEMP_REGION.IsVisible(bounds))
						{
							return true;
						}

						// Test outline of path.

						if (pen != null)
						{
							SetTempRegion(path, matrix, true);
							return IsVisibleTEMP_REGION(ref bounds);
						}
					}
					catch(System.Runtime.InteropServices.ExternalException)
					{
						return false;
					}
				}
			}
			return false;
		}

		private bool IsVisibleTEMP_REGION(ref RectangleF bounds)
		{
			if (!MultiThreadEnable) 
			{
				return TEMP_REGION.IsVisible(bounds);
			}
			bool result = false;
			lock (objLookForTEMP_REGION)
			{
				result = TEMP_REGION.IsVisible(bounds);
			}
			return result;
		}

		/// <summary>
		/// A null path returns without touching the scratch objects. An empty path resets the
		/// scratch path, so the region becomes empty and nothing hits. Every exception is
		/// swallowed.
		/// </summary>
		private void SetTempRegion(GraphicsPath path, PMatrix matrix, bool widen)
		{
			try
			{
				if (path == null)
				{
					return;
				}
				if (path.PointCount > 0)
				{
					AddPathSimpleToStaticTEMP_PATH(path, false);
					WidenForTempRegion_TEMP_PATH(matrix, widen, pen);
				}
				else
					ResetPathToStaticTEMP_PATH();
				Intersect_TEMP_REGION_TEMP_PATH();
				return;
			}
			catch (InvalidOperationException)
			{
				return;
			}
			catch (Exception)
			{
				return;
			}
		}

		/// <summary>
		/// This method is called while the path is being created.
		/// Subclasses of PPath typically call this method after
		/// updates occur to their path.
		/// </summary>
		public virtual void UpdateBoundsFromPath()
		{
			// The flag must be set before SetBounds runs below and cleared only at the end.
			updatingBoundsFromPath = true;

			// Update our new bounds before setting the bounds, since setting
			// the bounds causes InternalUpdateBounds to be called, which would
			// reset our path.

			if (path == null || path.PointCount == 0)
			{
				// An empty or released path gives the node reset bounds rather than a zero
				// rectangle at some position.
				ResetBounds();
			}
			else
			{
				try
				{
					RectangleF t;
					// Copy, widen and read-back run under one lock so that no other node can reset
					// the shared scratch path between steps.
					lock (objLookForTEMP_PATH ?? TEMP_PATH)
					{
						AddPathSimpleToStaticTEMP_PATH(path, false);
						if (pen != null)
						{
							if (Points_TEMP_PATH() > 0)
							{
								// Widening is skipped when the bounds have zero width or height,
								// as for a horizontal line, so those bounds stay unwidened.
								if(!Bounds_TEMP_PATH().IsEmpty)
									WidenPen_TEMP_PATH(pen);
							}
						}

						t = Bounds_TEMP_PATH();
					}
					// Runs outside the lock. The InternalUpdateBounds call it triggers returns
					// early because of the flag. If one of the caught failures occurs, the bounds
					// keep their previous values.
					SetBounds(t.X, t.Y, t.Width, t.Height);
				}
				catch (OutOfMemoryException)
				{
				}
				catch (AccessViolationException)
				{
				}
				catch (InvalidOperationException)
				{
				}
			}
			updatingBoundsFromPath = false;
		}

		protected override void Paint(PPaintContext paintContext)
		{
			if (disposing)
			{
				return;
			}
			// A local copy lets the ChangeBrushColor handler substitute a brush for this paint
			// without altering the node's Brush.
			Brush localBrush = Brush;

			#region 用户自定义修改笔刷效果
			if (m_OnChangeBrushColor != null)
			{
				localBrush = m_OnChangeBrushColor(this, localBrush);
			}
			#endregion

			System.Drawing.Graphics g = paintContext.Graphics;
			// The graphics settings are captured so they can be restored both after a failed
			// stroke and at the end, leaving the context as it was received.
			System.Drawing.Drawing2D.InterpolationMode originalInterpolationMode
				= g.InterpolationMode;

			CompositingQuality originalCQ = g.CompositingQuality;
			CompositingMode originalCM = g.CompositingMode;

			// The fill is drawn before the stroke so the outline lands on top of it.
			if (localBrush != null && fillBrush)
			{
				g.FillPath(localBrush, path);
			}

			if (pen != null && drawPen)
			{
				try
				{
					g.DrawPath(pen, path);
				}
				catch (Exception)
				{
					g.InterpolationMode = originalInterpolationMode;
					g.CompositingQuality = originalCQ;
					g.CompositingMode = originalCM;

				}
			}

			if (this.ShowShadow == true)
			{
				// Complement leaves the part of the path shifted by (4, 4) that lies outside the
				// original shape, and that band is filled black at alpha 50 of 255. The shadow is
				// drawn last, so it appears only beyond the shape's lower-right edges.
				darkRegion = new Region(path);

				darkRegion.Translate(4, 4);

				Region a = new Region(path);
				a.Complement(darkRegion);

				g.FillRegion(new SolidBrush(Color.FromArgb( 50, Color.Black)), a);
			}
			g.InterpolationMode = originalInterpolationMode;
			g.CompositingQuality = originalCQ;
			g.CompositingMode = originalCM;

			return;
		}

		#region Property - Path

		public virtual event PPropertyEventHandler PathChanged
		{
			add
			{
				HandlerList.AddHandler(PROPERTY_KEY_PATH, value);
			}

			remove
			{
				HandlerList.RemoveHandler(PROPERTY_KEY_PATH, value);
			}
		}

		/// <summary>
		/// Returns the live path. Direct edits through it neither raise PathChanged nor update
		/// bounds, so UpdateBoundsFromPath and InvalidatePaint must be called afterwards.
		/// </summary>
		public virtual GraphicsPath PathReference
		{
			get
			{
				return path;
			}
		}

		/// <summary>
		/// Changing the fill mode alters which areas are filled but not the geometry, so the setter
		/// only repaints and leaves the bounds as they are.
		/// </summary>
		public virtual FillMode FillMode
		{
			get
			{
				return path.FillMode;
			}
			set
			{
				path.FillMode = value;
				InvalidatePaint();
			}
		}

		public bool Disposing
		{
			get
			{
				return disposing;
			}
		}

		public virtual System.Drawing.Drawing2D.PathData PathData
		{
			get
			{
				return path.PathData;
			}
		}

		public virtual int PointCount
		{
			get
			{
				return path.PointCount;
			}
		}

		/// <summary>
		/// Every Add method follows the same order: append, raise PathChanged with a null old value
		/// and this live path as the new value, recompute bounds, repaint. Handlers therefore run
		/// while the bounds still reflect the previous geometry.
		/// </summary>
		public virtual void AddArc(float x, float y, float width, float height, float startAngle, float sweepAngle)
		{
			path.AddArc(x, y, width, height, startAngle, sweepAngle);
			FirePropertyChangedEvent(PROPERTY_KEY_PATH, PROPERTY_CODE_PATH, null, path);
			UpdateBoundsFromPath();
			InvalidatePaint();
		}

		public virtual void AddBezier(float x1, float y1, float x2, float y2, float x3, float y3, float x4, float y4)
		{
			path.AddBezier(x1, y1, x2, y2, x3, y3, x4, y4);
			FirePropertyChangedEvent(PROPERTY_KEY_PATH, PROPERTY_CODE_PATH, null, path);
			UpdateBoundsFromPath();
			InvalidatePaint();
		}

		public virtual void AddClosedCurve(PointF[] points)
		{
			path.AddClosedCurve(points);
			FirePropertyChangedEvent(PROPERTY_KEY_PATH, PROPERTY_CODE_PATH, null, path);
			UpdateBoundsFromPath();
			InvalidatePaint();
		}

		public virtual void AddCurve(PointF[] points)
		{
			path.AddCurve(points);
			FirePropertyChangedEvent(PROPERTY_KEY_PATH, PROPERTY_CODE_PATH, null, path);
			UpdateBoundsFromPath();
			InvalidatePaint();
		}

		public virtual void AddEllipse(float x, float y, float width, float height)
		{
			path.AddEllipse(x, y, width, height);
			FirePropertyChangedEvent(PROPERTY_KEY_PATH, PROPERTY_CODE_PATH, null, path);
			UpdateBoundsFromPath();
			InvalidatePaint();
		}

		public virtual void AddLine(float x1, float y1, float x2, float y2)
		{
			path.AddLine(x1, y1, x2, y2);
			FirePropertyChangedEvent(PROPERTY_KEY_PATH, PROPERTY_CODE_PATH, null, path);
			UpdateBoundsFromPath();
			InvalidatePaint();
		}

		public virtual void AddLine(PointF pstart, PointF pend)
		{
			path.AddLine(pstart.X, pstart.Y, pend.X, pend.Y);
			FirePropertyChangedEvent(PROPERTY_KEY_PATH, PROPERTY_CODE_PATH, null, path);
			UpdateBoundsFromPath();
			InvalidatePaint();
		}



		/// <summary>
		/// The parameter shadows the field, so the change event carries the appended path argument
		/// rather than this node's path.
		/// </summary>
		public virtual void AddPath(GraphicsPath path, bool connect)
		{
			this.path.AddPath(path, connect);
			FirePropertyChangedEvent(PROPERTY_KEY_PATH, PROPERTY_CODE_PATH, null, path);
			UpdateBoundsFromPath();
			InvalidatePaint();
		}

		public virtual void AddPolygon(PointF[] points)
		{
			path.AddPolygon(points);
			FirePropertyChangedEvent(PROPERTY_KEY_PATH, PROPERTY_CODE_PATH, null, path);
			UpdateBoundsFromPath();
			InvalidatePaint();
		}

		public virtual void AddRectangle(float x, float y, float width, float height)
		{
			path.AddRectangle(new RectangleF(x, y, width, height));
			FirePropertyChangedEvent(PROPERTY_KEY_PATH, PROPERTY_CODE_PATH, null, path);
			UpdateBoundsFromPath();
			InvalidatePaint();
		}

		public virtual void AddRectangle(RectangleF rect)
		{
			path.AddRectangle(rect);
			FirePropertyChangedEvent(PROPERTY_KEY_PATH, PROPERTY_CODE_PATH, null, path);
			UpdateBoundsFromPath();
			InvalidatePaint();
		}
		/// <summary>
		/// Adds a rectangle with rounded corners to the path.
		/// </summary>
		public virtual void AddRectangleWithCurve(float x, float y, float width, float height, float curve)
		{
			if (curve <= 0)
			{
				AddRectangle(x, y, width, height);
			}
			else
			{

				if (curve > width || curve > height)
				{
					if (width > height)
					{
						curve = height;
					}
					else
					{
						curve = width;
					}

				}

				// Checked again because clamping can reduce the corner size to zero or less. For
				// example, width 0, height 50 and curve 10 gives curve 0, and a plain rectangle is
				// added.
				if (curve <= 0)
				{
					AddRectangle(x, y, width, height);
				}
				else
				{
					float rCurve = curve * 0.5f;

					// The segments go straight onto the path instead of through AddArc and
					// AddLine, so only one event, one bounds update and one repaint happen for the
					// whole shape.
					path.AddArc(x, y, curve, curve, -180, 90);
					path.AddLine(x + rCurve, y, x + width - rCurve, y);
					path.AddArc(x + width - curve, y, curve, curve, -90, 90);
					path.AddLine(x + width, y + rCurve, x + width, y + height - rCurve);
					path.AddArc(x + width - curve, y + height - curve, curve, curve, 0, 90);
					path.AddLine(x + width - rCurve, y + height, x + rCurve, y + height);
					path.AddArc(x, y + height - curve, curve, curve, 90, 90);
					path.AddLine(x, y + height - rCurve, x, y + rCurve);


					FirePropertyChangedEvent(PROPERTY_KEY_PATH, PROPERTY_CODE_PATH, null, path);
					UpdateBoundsFromPath();
					InvalidatePaint();
				}
			}
		}

		/// <summary>
		/// Closing a figure adds the joining segment, which can change the widened outline, so the
		/// bounds are recomputed.
		/// </summary>
		public virtual void CloseFigure()
		{
			path.CloseFigure();
			FirePropertyChangedEvent(PROPERTY_KEY_PATH, PROPERTY_CODE_PATH, null, path);
			UpdateBoundsFromPath();
			InvalidatePaint();
		}

		public virtual void CloseAllFigures()
		{
			path.CloseAllFigures();
			FirePropertyChangedEvent(PROPERTY_KEY_PATH, PROPERTY_CODE_PATH, null, path);
			UpdateBoundsFromPath();
			InvalidatePaint();
		}

		/// <summary>
		/// Recreates the path if it was released, for example by disposal. Either way the path ends
		/// up empty, and UpdateBoundsFromPath then resets the bounds.
		/// </summary>
		public virtual void Reset()
		{
			if (path != null)
			{
				path.Reset();
			}
			else
			{
				path = new GraphicsPath();
			}

			FirePropertyChangedEvent(PROPERTY_KEY_PATH, PROPERTY_CODE_PATH, null, path);

			UpdateBoundsFromPath();
			InvalidatePaint();
		}
		#endregion

		#region Serialization

		protected PPath(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			// Reads the pen that GetObjectData wrote through PUtil; the two must stay symmetric.
			pen = PUtil.ReadPen(info);
		}

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			PUtil.WritePen(pen, info);
		}

		#endregion

		#region Debugging

		/// <summary>
		/// Produces text of the form "path=..., pen=...[color]," followed by the base class's
		/// parameters; null members print as "null".
		/// </summary>
		protected override string ParamString
		{
			get
			{
				StringBuilder result = new StringBuilder();
				result.Append("path=" + (path == null ? "null" : path.ToString()));
				result.Append(",pen=" + (pen == null ? "null" : pen.ToString()));
				if (pen != null)
				{
					result.Append("[" + pen.Color + "]");
				}
				result.Append(',');
				result.Append(base.ParamString);
				return result.ToString();
			}
		}

		public string Debug()
		{
			return ParamString;
		}
		#endregion
	}
}
