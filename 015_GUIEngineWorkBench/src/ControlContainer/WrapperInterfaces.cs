/*
 * Declares what callers may use of each wrapped control, dialog and drawing object. Control
 * interfaces derive from IControl, which extends IControlItem, so every control also has a
 * container item's name, context, size and visibility; IListBox extends IControlItem directly and
 * so has no Controls. Drawing objects come together in ISurface, which takes pens, brushes, paths,
 * regions, fonts and images. Some members still use native types such as System.Drawing.Color and
 * PictureBoxSizeMode, so callers need those assemblies.
 */
namespace GUIEngine.WorkBench.ControlContainer
{
	// The interfaces of the portable wrapper layer (the Cl* wrappers over WinForms controls and
	// GDI+ objects, reached only through IGUIEngine's New* factories), with the members their
	// callers use. IMenuItem carries Enabled, which the plugins read on a menu bar's FindItem
	// result.
	public interface IButton : IControl
	{
		event EventClick Click;
		void PerformClick();
	}

	public interface IColorConverter
	{
		/// <summary>
		/// A class already satisfies a GetType member like this one with the public
		/// System.Object.GetType it inherits, so the member asks nothing more of implementers.
		/// </summary>
		System.Type GetType();
	}

	public interface IColorDialog
	{
		System.Drawing.Color Color { get; set; }
		bool AllowFullOpen { get; set; }
		bool FullOpen { get; set; }
		bool AnyColor { get; set; }
		bool SolidColorOnly { get; set; }
		void Reset();
		/// <summary>
		/// DialogResult here resolves to this namespace's mirror enum, not the WinForms one.
		/// </summary>
		DialogResult ShowDialog();
	}

	public interface IColorMatrix
	{
		/// <summary>
		/// A GDI+ color matrix is 5 by 5; setting [3, 3] to 0.5 halves alpha, so an image drawn
		/// through image attributes carrying it appears half transparent.
		/// </summary>
		float this[int row, int column] { get; set; }
	}

	public interface IColorPalette
	{
		System.Type GetType();
	}

	public interface IComboBox : IControl
	{
		IObjectCollection Items { get; }
		int SelectedIndex { get; set; }
		event EventSelectedIndexChanged SelectedIndexChanged;
	}

	public interface IControl : IControlItem
	{
		IControlCollection Controls { get; }
	}

	public interface IControlCollection
	{
		int Count { get; }
		/// <summary>
		/// The indexer returns IControl, while Add, Remove, Contains and IndexOf accept any
		/// IControlItem, and SendToBack and BringToFront take object.
		/// </summary>
		IControl this[int index] { get; }
		void Add(IControlItem value);
		void Remove(IControlItem value);
		bool Contains(IControlItem value);
		int IndexOf(IControlItem value);
		void SendToBack(object value);
		void BringToFront(object value);
	}

	public interface IDocument
	{
		string Text { get; set; }
		IControlCollection Controls { get; }
		void Show();
		void Close();
	}

	public interface IDocumentControl : IControl
	{
		event EventPaint Paint;
		void SetControlStyle(DocumentControlStyles style);
	}

	public interface IEncoderParameters
	{
	}

	public interface IFont
	{
	}

	public interface IFontConverter
	{
	}

	public interface IFontFamily
	{
	}

	public interface IFrameDimension
	{
	}

	public interface IGraphicsPath
	{
		void AddLine(int x1, int y1, int x2, int y2);
		void AddRectangle(IRectangle rect);
		void AddEllipse(IRectangle rect);
		void CloseFigure();
		/// <summary>
		/// In GDI+, PointCount equals the length of PathData.Points, and an added rectangle
		/// contributes four points.
		/// </summary>
		int PointCount { get; }
		IPathData PathData { get; }
		IRectangleF GetBounds();
		bool IsVisible(int x, int y);
		void Transform(IMatrix matrix);
	}

	public interface IGroupBox : IControl
	{
		event EventResize Resize;
	}

	public interface IIcon
	{
		ISize Size { get; }
		IBitmap ToBitmap();
	}

	public interface IImageAttributes
	{
		System.Type GetType();
		void SetColorMatrix(IColorMatrix newColorMatrix);
		void ClearColorMatrix();
	}

	public interface IImageCodecInfo
	{
	}

	public interface IImageFormat
	{
	}

	public interface ILabel : IControl
	{
		event EventTextChanged TextChanged;
	}

	public interface IListBox : IControlItem
	{
		IObjectCollection Items { get; }
		int SelectedIndex { get; set; }
		object SelectedItem { get; }
	}

	public interface IMainMenu : IMenu
	{
		void MergeMenu(IMenu menuSrc);
	}

	public interface IMatrix
	{
		/// <summary>
		/// A GDI+ matrix has six elements, m11, m12, m21, m22, dx and dy; the identity is 1, 0, 0,
		/// 1, 0, 0, and Translate(10, 20) applied to it gives 1, 0, 0, 1, 10, 20.
		/// </summary>
		float[] Elements { get; }
		bool IsIdentity { get; }
		void Translate(float offsetX, float offsetY);
		void Scale(float scaleX, float scaleY);
		void Rotate(float angle);
		void Invert();
	}

	public interface IOpenFileDialog
	{
		string FileName { get; set; }
		string[] FileNames { get; }
		string Filter { get; set; }
		int FilterIndex { get; set; }
		string InitialDirectory { get; set; }
		string Title { get; set; }
		bool Multiselect { get; set; }
		bool CheckFileExists { get; set; }
		DialogResult ShowDialog();
	}

	public interface IOTDocument : IDocument
	{
	}

	public interface IPanel : IControl
	{
		event EventClick Click;
	}

	public interface IPen
	{
		System.Drawing.Color Color { get; set; }
		float Width { get; set; }
		DashStyle DashStyle { get; set; }
		IBrush Brush { get; }
	}

	public interface IPictureBox : IControl
	{
		System.Windows.Forms.PictureBoxSizeMode SizeMode { get; set; }
		event EventPaint Paint;
	}

	public interface IPluginApplication
	{
		string StartupPath { get; }
		string ProductName { get; }
		void DoEvents();
	}

	public interface IPropertyItem
	{
		int Id { get; }
	}

	public interface IRegionData
	{
		byte[] Data { get; set; }
	}

	public interface IScreen
	{
		IRectangle Bounds { get; }
		IRectangle WorkingArea { get; }
		string DeviceName { get; }
	}

	public interface IStatusBar : IControl
	{
		IStatusBarPanelCollection Panels { get; }
		bool ShowPanels { get; set; }
	}

	public interface IStatusBarPanel
	{
		string Text { get; set; }
		string ToolTipText { get; set; }
		int Width { get; set; }
	}

	public interface IStringFormat
	{
	}

	/// <summary>
	/// Since a surface is IDisposable, it should be disposed once drawing ends, for instance with a
	/// using block; Flush pushes pending drawing out without ending it.
	/// </summary>
	public interface ISurface : System.IDisposable
	{
		void Clear(System.Drawing.Color color);
		void DrawLine(IPen pen, int x1, int y1, int x2, int y2);
		void DrawRectangle(IPen pen, IRectangle rect);
		void DrawEllipse(IPen pen, IRectangle rect);
		void DrawPath(IPen pen, IGraphicsPath path);
		void FillRectangle(IBrush brush, IRectangle rect);
		void FillEllipse(IBrush brush, IRectangle rect);
		void FillPath(IBrush brush, IGraphicsPath path);
		void FillRegion(IBrush brush, IRegion region);
		void DrawString(string s, IFont font, IBrush brush, IPointF point);
		ISizeF MeasureString(string text, IFont font);
		void DrawImage(IImage image, int x, int y);
		/// <summary>
		/// This overload draws through IImageAttributes, which is how a color matrix set by
		/// SetColorMatrix reaches the drawing; ClearColorMatrix removes it for later draws.
		/// </summary>
		void DrawImage(IImage image, IRectangle destRect, IImageAttributes imageAttr);
		IMatrix Transform { get; set; }
		IRegion Clip { get; set; }
		void Flush();
	}

	public interface ISystemInformation
	{
		ISize PrimaryMonitorSize { get; }
		int CaptionHeight { get; }
		int DoubleClickTime { get; }
	}

	public interface ITextBox : IControl
	{
		bool ReadOnly { get; set; }
		event EventTextChanged TextChanged;
	}

	public interface IControlBindingsCollection
	{
	}

	/// <summary>
	/// The vertical scroll bar settings of a scrollable control.
	/// </summary>
	public interface IVScrollProperties
	{
		bool Enabled { get; set; }
		int LargeChange { get; set; }
		int Maximum { get; set; }
		int Minimum { get; set; }
		int SmallChange { get; set; }
		int Value { get; set; }
		bool Visible { get; set; }
		System.Type GetType();
	}

	public interface IHScrollProperties
	{
		System.Type GetType();
		int Maximum { get; set; }
		int Value { get; set; }
	}

	public interface IMenuItem
	{
		string Text { get; set; }
		event EventClick Click;
		void PerformClick();
		IContextMenu GetContextMenu();
		bool Enabled { get; set; }
	}
}
