/*
 * Lets engine code draw through ISurface without touching GDI+: each member takes the engine's
 * wrapper types, reaches the GDI+ object inside each argument and forwards the call to the one
 * wrapped Graphics. The surface owns that Graphics, because Dispose disposes it.
 */
using System;
using System.Drawing;

namespace GUIEngine.WorkBench.ControlContainer
{
	/// <summary>
	/// The drawing surface of the wrapper layer: a GDI+ Graphics over a control, a form, a
	/// bitmap or an image. Every member draws on the wrapped Graphics; values from the same
	/// engine are unwrapped to their native objects.
	/// </summary>
	public class Surface : ISurface, IDisposable
	{
		private Graphics internalObject;

		internal Graphics NativeObject
		{
			get { return internalObject; }
		}

		public Surface(Graphics obj)
		{
			internalObject = obj;
		}

		public void Clear(Color color)
		{
			internalObject.Clear(color);
		}

		public void DrawLine(IPen pen, int x1, int y1, int x2, int y2)
		{
			// An `as` cast yields null when the pen is not a ClPen, so NativeObject then throws
			// NullReferenceException. Every pen, brush, rectangle, path, region, font and point
			// passed here must be this engine's Cl wrapper.
			internalObject.DrawLine((pen as ClPen).NativeObject, x1, y1, x2, y2);
		}

		public void DrawRectangle(IPen pen, IRectangle rect)
		{
			internalObject.DrawRectangle((pen as ClPen).NativeObject, (rect as ClRectangle).NativeObject);
		}

		public void DrawEllipse(IPen pen, IRectangle rect)
		{
			internalObject.DrawEllipse((pen as ClPen).NativeObject, (rect as ClRectangle).NativeObject);
		}

		public void DrawPath(IPen pen, IGraphicsPath path)
		{
			internalObject.DrawPath((pen as ClPen).NativeObject, (path as ClGraphicsPath).NativeObject);
		}

		public void FillRectangle(IBrush brush, IRectangle rect)
		{
			internalObject.FillRectangle((brush as ClBrush).NativeObject, (rect as ClRectangle).NativeObject);
		}

		public void FillEllipse(IBrush brush, IRectangle rect)
		{
			internalObject.FillEllipse((brush as ClBrush).NativeObject, (rect as ClRectangle).NativeObject);
		}

		public void FillPath(IBrush brush, IGraphicsPath path)
		{
			internalObject.FillPath((brush as ClBrush).NativeObject, (path as ClGraphicsPath).NativeObject);
		}

		public void FillRegion(IBrush brush, IRegion region)
		{
			internalObject.FillRegion((brush as ClBrush).NativeObject, (region as ClRegion).NativeObject);
		}

		public void DrawString(string s, IFont font, IBrush brush, IPointF point)
		{
			internalObject.DrawString(s, (font as ClFont).NativeObject, (brush as ClBrush).NativeObject, (point as ClPointF).NativeObject);
		}

		public ISizeF MeasureString(string text, IFont font)
		{
			return new ClSizeF(internalObject.MeasureString(text, (font as ClFont).NativeObject));
		}

		public void DrawImage(IImage image, int x, int y)
		{
			// The image is reached through InternalObject with a hard cast, so an InternalObject
			// that is not a GDI+ Image throws InvalidCastException.
			internalObject.DrawImage((Image)image.InternalObject, x, y);
		}

		/// <summary>
		/// Draws the image into destRect with the image attributes (colour matrix, gamma...)
		/// applied to the whole of it.
		/// </summary>
		public void DrawImage(IImage image, IRectangle destRect, IImageAttributes imageAttr)
		{
			Image native = (Image)image.InternalObject;
			// The source rectangle is the whole image in pixels, so the image is stretched to
			// destRect. For example, a 200x100 image drawn into a 50x50 destRect is scaled to a
			// quarter of its width and half of its height.
			internalObject.DrawImage(native, (destRect as ClRectangle).NativeObject, 0, 0, native.Width, native.Height,
				System.Drawing.GraphicsUnit.Pixel, (imageAttr as ClImageAttributes).NativeObject);
		}

		public IMatrix Transform
		{
			// Graphics.Transform returns a copy, so changing the returned matrix leaves the
			// surface unchanged; assign Transform to apply it. Clip behaves the same way.
			get { return new ClMatrix(internalObject.Transform); }
			set { internalObject.Transform = (value as ClMatrix).NativeObject; }
		}

		public IRegion Clip
		{
			get { return new ClRegion(internalObject.Clip); }
			set { internalObject.Clip = (value as ClRegion).NativeObject; }
		}

		public void Flush()
		{
			internalObject.Flush();
		}

		public void Dispose()
		{
			// After this call the wrapped Graphics must not be used through any other reference.
			internalObject.Dispose();
		}
	}
}
