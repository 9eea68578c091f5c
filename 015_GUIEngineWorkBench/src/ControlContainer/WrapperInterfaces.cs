namespace GUIEngine.WorkBench.ControlContainer
{
	// The interfaces of the portable wrapper layer (the Cl* wrappers over WinForms controls and
	// GDI+ objects, reached only through IGUIEngine's New* factories). The interfaces here name
	// the types; their members come with the wrapper layer. IMenuItem carries Enabled, which the
	// plugins read on a menu bar's FindItem result.
	public interface IButton
	{
	}

	public interface IColorConverter
	{
	}

	public interface IColorDialog
	{
	}

	public interface IColorMatrix
	{
	}

	public interface IColorPalette
	{
	}

	public interface IComboBox
	{
	}

	public interface IControl
	{
	}

	public interface IControlCollection
	{
	}

	public interface IDocument
	{
	}

	public interface IDocumentControl
	{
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
	}

	public interface IGroupBox
	{
	}

	public interface IIcon
	{
	}

	public interface IImageAttributes
	{
	}

	public interface IImageCodecInfo
	{
	}

	public interface IImageFormat
	{
	}

	public interface ILabel
	{
	}

	public interface IListBox
	{
	}

	public interface IMainMenu
	{
	}

	public interface IMatrix
	{
	}

	public interface IOpenFileDialog
	{
	}

	public interface IOTDocument
	{
	}

	public interface IPanel
	{
	}

	public interface IPen
	{
	}

	public interface IPictureBox
	{
	}

	public interface IPluginApplication
	{
	}

	public interface IPropertyItem
	{
	}

	public interface IRegionData
	{
	}

	public interface IScreen
	{
	}

	public interface IStatusBar
	{
	}

	public interface IStatusBarPanel
	{
	}

	public interface IStringFormat
	{
	}

	public interface ISurface
	{
	}

	public interface ISystemInformation
	{
	}

	public interface ITextBox
	{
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
	}

	public interface IMenuItem
	{
		bool Enabled { get; set; }
	}
}
