/*
 * Declares engine-side contracts for a wrapped document control, data binding, bitmaps and message
 * boxes. IBitmap and IBitmapData follow the shape of System.Drawing's Bitmap and BitmapData. Where
 * the framework uses its own types, they exchange engine interfaces such as IImage, IRectangle,
 * IPropertyItem and IEncoderParameters. Enums such as PixelFormat and ImageLockMode come straight
 * from System.Drawing.Imaging. IBinding exposes a binding's data source, target and formatting,
 * and IBox offers message-box style Show overloads.
 */
using GUIEngine.WorkBench.ControlEventArgs;
using SysGrap = System.Drawing.Graphics;
using System.IO;
using System.Drawing.Imaging;

namespace GUIEngine.WorkBench.ControlContainer 

{
	public interface IBaseControl
	{
		/// <summary>
		/// The property is read-only: the wrapped IDocumentControl cannot be replaced through this
		/// interface.
		/// </summary>
		IDocumentControl InnerControl{get;}
	}
	

	#region "Minori"
	public interface IBinding
	{
		object DataSource{get;}
		IControlItem Control{get;}
		bool IsBinding{get;}
		string PropertyName{get;}
        bool FormattingEnabled {get;set;}
        System.IFormatProvider FormatInfo {get;set;}
        string FormatString {get;set;}
		object NullValue{get;set;}
		object DataSourceNullValue{get;set;}
		/// <summary>
		/// Typed with this namespace's DataSourceUpdateMode, whose values are copied from the
		/// Windows Forms enum.
		/// </summary>
		DataSourceUpdateMode DataSourceUpdateMode{get;set;}
		/// <summary>
		/// Named after Binding.ReadValue and Binding.WriteValue in Windows Forms, which copy a
		/// value from the data source into the bound control and back.
		/// </summary>
		void ReadValue();
		
		void WriteValue();
		
	}	
	
	public interface IBitmap : System.IDisposable, System.ICloneable
	{
		System.Guid[] FrameDimensionsList{get;}
		int Height{get;}
		float HorizontalResolution{get;}
		object Tag{get;set;}
		IPropertyItem[] PropertyItems{get;}
		IImage Image{get;}
		int[] PropertyIdList{get;}
		bool Equals(object obj);
		/// <summary>
		/// Returns native handles as IntPtr. In System.Drawing, GetHbitmap and GetHicon create new
		/// GDI objects that the caller must release.
		/// </summary>
		System.IntPtr GetHbitmap();
		void MakeTransparent();
		void MakeTransparent(System.Drawing.Color transparentColor);
		void UnlockBits(IBitmapData bitmapdata);
		ISizeF PhysicalDimension{get;}
		void Save(string filename);
		System.IntPtr GetHbitmap(System.Drawing.Color background);
		void Save(string filename, IImageFormat format);
		void Save(string filename, IImageCodecInfo encoder, IEncoderParameters encoderParams);
		void Save(System.IO.Stream stream, IImageFormat format);
		void Save(System.IO.Stream stream, IImageCodecInfo encoder, IEncoderParameters encoderParams);
		void SaveAdd(IEncoderParameters encoderParams);
		void SaveAdd(IImage image, IEncoderParameters encoderParams);
		IEncoderParameters GetEncoderParameterList(System.Guid encoder);
		/// <summary>
		/// The ref parameter lets the implementation write back the unit the bounds are measured
		/// in, as Image.GetBounds does.
		/// </summary>
		IRectangleF GetBounds(ref GraphicsUnit pageUnit);
		int GetFrameCount(IFrameDimension dimension);
		PixelFormat PixelFormat{get;}
		System.IntPtr GetHicon();
		int SelectActiveFrame(IFrameDimension dimension, int frameIndex);
		void RotateFlip(RotateFlipType rotateFlipType);
		IPropertyItem GetPropertyItem(int propid);
		void RemovePropertyItem(int propid);
		void SetPropertyItem(IPropertyItem propitem);
		IBitmap Clone(IRectangle rect, PixelFormat format);
		IBitmap Clone(IRectangleF rect, PixelFormat format);
		/// <summary>
		/// Takes and returns IBitmapData, which UnlockBits accepts. In System.Drawing, the data
		/// returned by LockBits must go back to UnlockBits before the bitmap is used again.
		/// </summary>
		IBitmapData LockBits(IRectangle rect, ImageLockMode flags, PixelFormat format, IBitmapData bitmapData);
		System.Drawing.Color GetPixel(int x, int y);
		void SetPixel(int x, int y, System.Drawing.Color color);
		void SetResolution(float xDpi, float yDpi);
		int Flags{get;}
		IColorPalette Palette{get; set;}
		int Width{get;}
		float VerticalResolution{get;}
		IImageFormat RawFormat{get;}
		ISize Size{get;}
		/// <summary>
		/// These are instance members, so a caller needs an existing IBitmap in order to create one
		/// from an icon handle or a resource.
		/// </summary>
		IBitmap FromHicon(System.IntPtr hicon);
		IBitmap FromResource(System.IntPtr hinstance, string bitmapName);
	}
	
	public interface IBitmapData
	{
		bool Equals(object obj);
		int Height{get;set;}
		int Width{get;set;}
		System.IntPtr Scan0{get;set;}	
		int Reserved{get;set;}	
		PixelFormat PixelFormat{get;set;}
		int Stride{get;set;}

	}
	
	
	#endregion
	#region Box
	public interface IBox
	{
		/// <summary>
		/// The overloads add caption, buttons and icon in turn. Each returns the DialogResult of
		/// the box.
		/// </summary>
		DialogResult Show(string text, string caption);
		DialogResult Show(string text);
		DialogResult Show(string text, string caption, BoxButtons buttons, BoxIcon icon);
		DialogResult Show(string text, string caption, BoxButtons buttons);		
				
	}
	#endregion
}
