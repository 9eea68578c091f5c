namespace GUIEngine.WorkBench.ControlContainer
{
	// Mirrors of the Windows Forms / GDI+ enumerations that the wrapper layer names (each member
	// takes the value of the native member of the same name; convert by name).

	public enum ImageLayout
	{
		None = System.Windows.Forms.ImageLayout.None,
		Tile = System.Windows.Forms.ImageLayout.Tile,
		Center = System.Windows.Forms.ImageLayout.Center,
		Stretch = System.Windows.Forms.ImageLayout.Stretch,
		Zoom = System.Windows.Forms.ImageLayout.Zoom,
	}

	public enum RightToLeft
	{
		No = System.Windows.Forms.RightToLeft.No,
		Yes = System.Windows.Forms.RightToLeft.Yes,
		Inherit = System.Windows.Forms.RightToLeft.Inherit,
	}

	public enum WrapMode
	{
		Tile = System.Drawing.Drawing2D.WrapMode.Tile,
		TileFlipX = System.Drawing.Drawing2D.WrapMode.TileFlipX,
		TileFlipY = System.Drawing.Drawing2D.WrapMode.TileFlipY,
		TileFlipXY = System.Drawing.Drawing2D.WrapMode.TileFlipXY,
		Clamp = System.Drawing.Drawing2D.WrapMode.Clamp,
	}
}
