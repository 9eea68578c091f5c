/*
 * Forwards every member to one wrapped System.Drawing Bitmap, its only state. Results that are
 * structures or objects come back in new Cl wrappers made on each call. Wrapper arguments are cast
 * with as to the matching Cl type and unwrapped through NativeObject, so they must come from this
 * engine; another implementation gives a null cast and a NullReferenceException. The engine's
 * GraphicsUnit and RotateFlipType values are translated to and from the System.Drawing enums,
 * while PixelFormat, ImageLockMode and Color pass through as they are.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using GUIEngine.WorkBench.Global;

namespace GUIEngine.WorkBench.ControlContainer
{
	/// <summary>
	/// Wraps a GDI+ Bitmap. Arguments from the same engine are unwrapped to their native objects;
	/// results are new wrappers around the native results.
	/// </summary>
	public class ClBitmap : IBitmap
	{
		/// <summary>
		/// Also handed to ClImage on each read of Image, so disposing this wrapper's bitmap affects
		/// that image as well.
		/// </summary>
		private Bitmap internalObject;

		/// <summary>
		/// Internal, so only code in this assembly can unwrap a ClBitmap to its native bitmap.
		/// </summary>
		internal Bitmap NativeObject
		{
			get { return internalObject; }
		}

		public ClBitmap(Bitmap obj)
		{
			internalObject = obj;
		}

		public Guid[] FrameDimensionsList { get { return internalObject.FrameDimensionsList; } }
		public int Height { get { return internalObject.Height; } }
		public int Width { get { return internalObject.Width; } }
		public float HorizontalResolution { get { return internalObject.HorizontalResolution; } }
		public float VerticalResolution { get { return internalObject.VerticalResolution; } }
		public object Tag { get { return internalObject.Tag; } set { internalObject.Tag = value; } }
		public int[] PropertyIdList { get { return internalObject.PropertyIdList; } }
		/// <summary>
		/// Each read builds a new wrapper, so two reads return different objects.
		/// </summary>
		public ISizeF PhysicalDimension { get { return new ClSizeF(internalObject.PhysicalDimension); } }
		public PixelFormat PixelFormat { get { return internalObject.PixelFormat; } }
		public int Flags { get { return internalObject.Flags; } }
		public IImageFormat RawFormat { get { return new ClImageFormat(internalObject.RawFormat); } }
		public ISize Size { get { return new ClSize(internalObject.Size); } }

		/// <summary>
		/// The same native bitmap as an image, to draw or to show.
		/// </summary>
		public IImage Image { get { return new ClImage(internalObject); } }

		/// <summary>
		/// Builds a new array on every read, with one ClPropertyItem per native item in the same
		/// order; an image with no items gives an empty array.
		/// </summary>
		public IPropertyItem[] PropertyItems
		{
			get
			{
				PropertyItem[] nativeItems = internalObject.PropertyItems;
				IPropertyItem[] items = new IPropertyItem[nativeItems.Length];
				for (int i = 0; i < nativeItems.Length; i++)
					items[i] = new ClPropertyItem(nativeItems[i]);
				return items;
			}
		}

		public IColorPalette Palette
		{
			// GDI+ returns a copy of the palette, so edits to the returned wrapper take effect
			// only when it is assigned back through the setter.
			get { return new ClColorPalette(internalObject.Palette); }
			set { internalObject.Palette = (value as ClColorPalette).NativeObject; }
		}

		/// <summary>
		/// The new wrapper owns a separate copy of the bitmap and has to be disposed on its own.
		/// </summary>
		public object Clone() { return new ClBitmap((Bitmap)internalObject.Clone()); }
		public void Dispose() { internalObject.Dispose(); }

		/// <summary>
		/// Equal when both wrappers hold the very same Bitmap instance, not equal pixels;
		/// GetHashCode below uses that bitmap's hash to match.
		/// </summary>
		public override bool Equals(object obj)
		{
			ClBitmap other = obj as ClBitmap;
			return other != null && other.internalObject == internalObject;
		}

		public override int GetHashCode() { return internalObject.GetHashCode(); }

		/// <summary>
		/// Each call creates a new GDI handle that the caller owns and must release.
		/// </summary>
		public IntPtr GetHbitmap() { return internalObject.GetHbitmap(); }
		public IntPtr GetHbitmap(Color background) { return internalObject.GetHbitmap(background); }
		public IntPtr GetHicon() { return internalObject.GetHicon(); }
		public void MakeTransparent() { internalObject.MakeTransparent(); }
		public void MakeTransparent(Color transparentColor) { internalObject.MakeTransparent(transparentColor); }

		/// <summary>
		/// The bitmapData argument must be a ClBitmapData; every successful lock has to be ended by
		/// UnlockBits with the returned data before the bitmap is used again.
		/// </summary>
		public IBitmapData LockBits(IRectangle rect, ImageLockMode flags, PixelFormat format, IBitmapData bitmapData)
		{
			return new ClBitmapData(internalObject.LockBits((rect as ClRectangle).NativeObject, flags, format, (bitmapData as ClBitmapData).NativeObject));
		}

		public void UnlockBits(IBitmapData bitmapdata) { internalObject.UnlockBits((bitmapdata as ClBitmapData).NativeObject); }

		public void Save(string filename) { internalObject.Save(filename); }
		public void Save(string filename, IImageFormat format) { internalObject.Save(filename, (format as ClImageFormat).NativeObject); }
		public void Save(string filename, IImageCodecInfo encoder, IEncoderParameters encoderParams)
		{
			internalObject.Save(filename, (encoder as ClImageCodecInfo).NativeObject, (encoderParams as ClEncoderParameters).NativeObject);
		}
		public void Save(System.IO.Stream stream, IImageFormat format) { internalObject.Save(stream, (format as ClImageFormat).NativeObject); }
		public void Save(System.IO.Stream stream, IImageCodecInfo encoder, IEncoderParameters encoderParams)
		{
			internalObject.Save(stream, (encoder as ClImageCodecInfo).NativeObject, (encoderParams as ClEncoderParameters).NativeObject);
		}
		public void SaveAdd(IEncoderParameters encoderParams) { internalObject.SaveAdd((encoderParams as ClEncoderParameters).NativeObject); }
		public void SaveAdd(IImage image, IEncoderParameters encoderParams)
		{
			// Uses a direct cast of image.InternalObject to Image, so a non-Image value throws
			// InvalidCastException rather than passing null.
			internalObject.SaveAdd((Image)image.InternalObject, (encoderParams as ClEncoderParameters).NativeObject);
		}

		public IEncoderParameters GetEncoderParameterList(Guid encoder) { return new ClEncoderParameters(internalObject.GetEncoderParameterList(encoder)); }

		/// <summary>
		/// The caller's unit is converted to the System.Drawing enum, GDI+ overwrites it with the
		/// unit of the bounds, and EnumByName.Convert maps it back by name so the caller sees the
		/// unit actually used.
		/// </summary>
		public IRectangleF GetBounds(ref GraphicsUnit pageUnit)
		{
			System.Drawing.GraphicsUnit unit = EnumGraphicsUnit.W2I_GraphicsUnit(pageUnit);
			RectangleF bounds = internalObject.GetBounds(ref unit);
			pageUnit = EnumByName.Convert<GraphicsUnit>(unit);
			return new ClRectangleF(bounds);
		}

		public int GetFrameCount(IFrameDimension dimension) { return internalObject.GetFrameCount((dimension as ClFrameDimension).NativeObject); }
		public int SelectActiveFrame(IFrameDimension dimension, int frameIndex) { return internalObject.SelectActiveFrame((dimension as ClFrameDimension).NativeObject, frameIndex); }
		public void RotateFlip(RotateFlipType rotateFlipType) { internalObject.RotateFlip(EnumRotateFlipType.W2I_RotateFlipType(rotateFlipType)); }
		public IPropertyItem GetPropertyItem(int propid) { return new ClPropertyItem(internalObject.GetPropertyItem(propid)); }
		public void RemovePropertyItem(int propid) { internalObject.RemovePropertyItem(propid); }
		public void SetPropertyItem(IPropertyItem propitem) { internalObject.SetPropertyItem((propitem as ClPropertyItem).NativeObject); }
		/// <summary>
		/// Copies only the given area in the given pixel format; rect must be a ClRectangle.
		/// </summary>
		public IBitmap Clone(IRectangle rect, PixelFormat format) { return new ClBitmap(internalObject.Clone((rect as ClRectangle).NativeObject, format)); }
		public IBitmap Clone(IRectangleF rect, PixelFormat format) { return new ClBitmap(internalObject.Clone((rect as ClRectangleF).NativeObject, format)); }
		public Color GetPixel(int x, int y) { return internalObject.GetPixel(x, y); }
		public void SetPixel(int x, int y, Color color) { internalObject.SetPixel(x, y, color); }
		public void SetResolution(float xDpi, float yDpi) { internalObject.SetResolution(xDpi, yDpi); }
		/// <summary>
		/// Does not use this instance: it calls the static Bitmap factory and wraps a new bitmap.
		/// </summary>
		public IBitmap FromHicon(IntPtr hicon) { return new ClBitmap(Bitmap.FromHicon(hicon)); }
		public IBitmap FromResource(IntPtr hinstance, string bitmapName) { return new ClBitmap(Bitmap.FromResource(hinstance, bitmapName)); }
	}
}
