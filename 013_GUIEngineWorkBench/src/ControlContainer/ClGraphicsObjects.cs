/*
 * Thin wrappers that put GDI+ drawing and imaging objects behind the engine's interfaces. Each
 * keeps one native object, forwards calls and properties to it, and exposes it internally as
 * NativeObject. Other wrappers use NativeObject to unwrap their arguments, as ClGraphicsPath does
 * with ClRectangle and ClMatrix. A value that comes back as a GDI+ type is wrapped in a new
 * wrapper on each access. The disposable wrappers dispose their native object on Dispose, after
 * which the wrapper can no longer be used.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace GUIEngine.WorkBench.ControlContainer
{
	// The GDI+ drawing objects of the wrapper layer: each wraps its native object, which the
	// other wrappers reach through NativeObject.

	/// <summary>
	/// Wraps a GDI+ Pen.
	/// </summary>
	public class ClPen : IPen, IDisposable
	{
		private Pen internalObject;

		internal Pen NativeObject { get { return internalObject; } }

		public ClPen(Color color, float width)
		{
			internalObject = new Pen(color, width);
		}

		public Color Color
		{
			get { return internalObject.Color; }
			set { internalObject.Color = value; }
		}

		public float Width
		{
			get { return internalObject.Width; }
			set { internalObject.Width = value; }
		}

		/// <summary>
		/// Translates both ways between the engine's DashStyle and the GDI+ one through
		/// EnumByName.Convert.
		/// </summary>
		public DashStyle DashStyle
		{
			get { return EnumByName.Convert<DashStyle>(internalObject.DashStyle); }
			set { internalObject.DashStyle = EnumByName.Convert<System.Drawing.Drawing2D.DashStyle>(value); }
		}

		/// <summary>
		/// The brush the pen strokes with (a solid brush of its colour unless set otherwise).
		/// </summary>
		public IBrush Brush
		{
			// Gives a new wrapper on each call over the pen's current brush.
			get { return new ClBrush(internalObject.Brush); }
		}

		public void Dispose() { internalObject.Dispose(); }
	}

	/// <summary>
	/// Wraps a GDI+ GraphicsPath.
	/// </summary>
	public class ClGraphicsPath : IGraphicsPath, IDisposable
	{
		private GraphicsPath internalObject;

		internal GraphicsPath NativeObject { get { return internalObject; } }

		public ClGraphicsPath()
		{
			internalObject = new GraphicsPath();
		}

		public void AddLine(int x1, int y1, int x2, int y2) { internalObject.AddLine(x1, y1, x2, y2); }
		/// <summary>
		/// Each argument must be the engine's own ClRectangle; any other IRectangle makes the cast
		/// null, and the call then throws.
		/// </summary>
		public void AddRectangle(IRectangle rect) { internalObject.AddRectangle((rect as ClRectangle).NativeObject); }
		public void AddEllipse(IRectangle rect) { internalObject.AddEllipse((rect as ClRectangle).NativeObject); }
		public void CloseFigure() { internalObject.CloseFigure(); }
		public int PointCount { get { return internalObject.PointCount; } }
		/// <summary>
		/// Holds the path's points and their point-type bytes at the moment of the call.
		/// </summary>
		public IPathData PathData { get { return new ClPathData(internalObject.PathData); } }
		public IRectangleF GetBounds() { return new ClRectangleF(internalObject.GetBounds()); }
		/// <summary>
		/// Tests the point against the area a fill of this path would cover.
		/// </summary>
		public bool IsVisible(int x, int y) { return internalObject.IsVisible(x, y); }
		/// <summary>
		/// Moves the path's points in place, so bounds or path data read earlier no longer match.
		/// </summary>
		public void Transform(IMatrix matrix) { internalObject.Transform((matrix as ClMatrix).NativeObject); }
		public void Dispose() { internalObject.Dispose(); }
	}

	/// <summary>
	/// Wraps a GDI+ affine Matrix (identity when new).
	/// </summary>
	public class ClMatrix : IMatrix, IDisposable
	{
		private Matrix internalObject;

		internal Matrix NativeObject { get { return internalObject; } }

		/// <summary>
		/// Wraps the given matrix as it is, so disposing this wrapper disposes that matrix too.
		/// </summary>
		public ClMatrix(Matrix obj)
		{
			internalObject = obj;
		}

		/// <summary>
		/// Six values: the 2x2 linear part, then the x and y offsets.
		/// </summary>
		public float[] Elements { get { return internalObject.Elements; } }
		public bool IsIdentity { get { return internalObject.IsIdentity; } }
		/// <summary>
		/// By default GDI+ prepends these operations to the existing transform; Rotate takes
		/// degrees.
		/// </summary>
		public void Translate(float offsetX, float offsetY) { internalObject.Translate(offsetX, offsetY); }
		public void Scale(float scaleX, float scaleY) { internalObject.Scale(scaleX, scaleY); }
		public void Rotate(float angle) { internalObject.Rotate(angle); }
		public void Invert() { internalObject.Invert(); }
		public void Dispose() { internalObject.Dispose(); }
	}

	/// <summary>
	/// Wraps a 5x5 GDI+ ColorMatrix.
	/// </summary>
	public class ClColorMatrix : IColorMatrix
	{
		private ColorMatrix internalObject;

		internal ColorMatrix NativeObject { get { return internalObject; } }

		public ClColorMatrix(float[][] newColorMatrix)
		{
			internalObject = new ColorMatrix(newColorMatrix);
		}

		/// <summary>
		/// Row and column each run from 0 to 4; row 4 holds the offsets added to each colour
		/// component.
		/// </summary>
		public float this[int row, int column]
		{
			get { return internalObject[row, column]; }
			set { internalObject[row, column] = value; }
		}
	}

	/// <summary>
	/// Wraps a GDI+ StringFormat.
	/// </summary>
	public class ClStringFormat : IStringFormat
	{
		private StringFormat internalObject;

		internal StringFormat NativeObject { get { return internalObject; } }

		public ClStringFormat(StringFormat obj)
		{
			internalObject = obj;
		}
	}

	/// <summary>
	/// Wraps an Icon.
	/// </summary>
	public class ClIcon : IIcon, IDisposable
	{
		private Icon internalObject;

		internal Icon NativeObject { get { return internalObject; } }

		public ClIcon(Icon obj)
		{
			internalObject = obj;
		}

		public ISize Size { get { return new ClSize(internalObject.Size); } }
		/// <summary>
		/// Converts again on each call and returns a new bitmap.
		/// </summary>
		public IBitmap ToBitmap() { return new ClBitmap(internalObject.ToBitmap()); }
		public void Dispose() { internalObject.Dispose(); }
	}

	// The imaging values the bitmap and metafile wrappers hand out or take.

	public class ClImageFormat : IImageFormat
	{
		private ImageFormat internalObject;
		internal ImageFormat NativeObject { get { return internalObject; } }
		public ClImageFormat(ImageFormat obj) { internalObject = obj; }
		/// <summary>
		/// The GUID identifies the format, so two ImageFormat objects with the same GUID name the
		/// same format.
		/// </summary>
		public Guid Guid { get { return internalObject.Guid; } }
	}

	public class ClImageCodecInfo : IImageCodecInfo
	{
		private ImageCodecInfo internalObject;
		internal ImageCodecInfo NativeObject { get { return internalObject; } }
		public ClImageCodecInfo(ImageCodecInfo obj) { internalObject = obj; }
	}

	public class ClEncoderParameters : IEncoderParameters
	{
		private EncoderParameters internalObject;
		internal EncoderParameters NativeObject { get { return internalObject; } }
		public ClEncoderParameters(EncoderParameters obj) { internalObject = obj; }
	}

	public class ClFrameDimension : IFrameDimension
	{
		private FrameDimension internalObject;
		internal FrameDimension NativeObject { get { return internalObject; } }
		public ClFrameDimension(FrameDimension obj) { internalObject = obj; }
	}

	public class ClPropertyItem : IPropertyItem
	{
		private PropertyItem internalObject;
		internal PropertyItem NativeObject { get { return internalObject; } }
		public ClPropertyItem(PropertyItem obj) { internalObject = obj; }
		/// <summary>
		/// The numeric tag that identifies this metadata item.
		/// </summary>
		public int Id { get { return internalObject.Id; } }
	}

	public class ClMetafileHeader : IMetafileHeader
	{
		private MetafileHeader internalObject;
		internal MetafileHeader NativeObject { get { return internalObject; } }
		public ClMetafileHeader(MetafileHeader obj) { internalObject = obj; }
		/// <summary>
		/// The rectangle that bounds the metafile's picture, returned in a new wrapper.
		/// </summary>
		public IRectangle Bounds { get { return new ClRectangle(internalObject.Bounds); } }
	}
}
