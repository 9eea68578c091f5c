/*
 * Gives engine-owned enums the exact numeric values of their native System.Windows.Forms,
 * System.Drawing and System.ComponentModel counterparts, so casting through int maps a member to
 * the native member of the same name and back. Because these types live in
 * GUIEngine.WorkBench.ControlContainer, code in that namespace that writes DialogResult or View
 * gets the mirror. This holds even with a using for the native namespace, because the enclosing
 * namespace's own members are found first.
 */
namespace GUIEngine.WorkBench.ControlContainer
{
	// Mirrors of the Windows Forms / GDI+ enumerations that the interfaces name and no file held.
	// Each member takes the value of the native member of the same name; convert by name (the
	// Enum* classes) all the same, as for the other mirrors.

	public enum DialogResult
	{
		/// <summary>
		/// Both enums give OK the value 1, so
		/// (System.Windows.Forms.DialogResult)(int)DialogResult.OK yields the native OK.
		/// </summary>
		None = System.Windows.Forms.DialogResult.None,
		OK = System.Windows.Forms.DialogResult.OK,
		Cancel = System.Windows.Forms.DialogResult.Cancel,
		Abort = System.Windows.Forms.DialogResult.Abort,
		Retry = System.Windows.Forms.DialogResult.Retry,
		Ignore = System.Windows.Forms.DialogResult.Ignore,
		Yes = System.Windows.Forms.DialogResult.Yes,
		No = System.Windows.Forms.DialogResult.No,
	}

	public enum GraphicsUnit
	{
		World = System.Drawing.GraphicsUnit.World,
		Display = System.Drawing.GraphicsUnit.Display,
		Pixel = System.Drawing.GraphicsUnit.Pixel,
		Point = System.Drawing.GraphicsUnit.Point,
		Inch = System.Drawing.GraphicsUnit.Inch,
		Document = System.Drawing.GraphicsUnit.Document,
		Millimeter = System.Drawing.GraphicsUnit.Millimeter,
	}

	public enum MenuGlyph
	{
		Arrow = System.Windows.Forms.MenuGlyph.Arrow,
		Checkmark = System.Windows.Forms.MenuGlyph.Checkmark,
		Bullet = System.Windows.Forms.MenuGlyph.Bullet,
	}

	public enum PropertySort
	{
		/// <summary>
		/// CategorizedAlphabetical holds 3, the bitwise OR of Alphabetical (1) and Categorized (2),
		/// as in the native flag enum.
		/// </summary>
		NoSort = System.Windows.Forms.PropertySort.NoSort,
		Alphabetical = System.Windows.Forms.PropertySort.Alphabetical,
		Categorized = System.Windows.Forms.PropertySort.Categorized,
		CategorizedAlphabetical = System.Windows.Forms.PropertySort.CategorizedAlphabetical,
	}

	public enum PropertyTabScope
	{
		Static = System.ComponentModel.PropertyTabScope.Static,
		Global = System.ComponentModel.PropertyTabScope.Global,
		Document = System.ComponentModel.PropertyTabScope.Document,
		Component = System.ComponentModel.PropertyTabScope.Component,
	}

	public enum RotateFlipType
	{
		/// <summary>
		/// The native enum also names each of these eight values a second time; for instance,
		/// Rotate180FlipXY shares RotateNoneFlipNone's value. Those alias names have no member
		/// here, so a lookup by such a name finds nothing.
		/// </summary>
		RotateNoneFlipNone = System.Drawing.RotateFlipType.RotateNoneFlipNone,
		Rotate90FlipNone = System.Drawing.RotateFlipType.Rotate90FlipNone,
		Rotate180FlipNone = System.Drawing.RotateFlipType.Rotate180FlipNone,
		Rotate270FlipNone = System.Drawing.RotateFlipType.Rotate270FlipNone,
		RotateNoneFlipX = System.Drawing.RotateFlipType.RotateNoneFlipX,
		Rotate90FlipX = System.Drawing.RotateFlipType.Rotate90FlipX,
		Rotate180FlipX = System.Drawing.RotateFlipType.Rotate180FlipX,
		Rotate270FlipX = System.Drawing.RotateFlipType.Rotate270FlipX,
	}

	public enum ScrollButton
	{
		/// <summary>
		/// In the native enum, Min and Up share 0 and Max and Right share 3, so the same holds
		/// here, and ToString on either value may give either name of the pair.
		/// </summary>
		Min = System.Windows.Forms.ScrollButton.Min,
		Up = System.Windows.Forms.ScrollButton.Up,
		Down = System.Windows.Forms.ScrollButton.Down,
		Left = System.Windows.Forms.ScrollButton.Left,
		Right = System.Windows.Forms.ScrollButton.Right,
		Max = System.Windows.Forms.ScrollButton.Max,
	}

	public enum View
	{
		LargeIcon = System.Windows.Forms.View.LargeIcon,
		Details = System.Windows.Forms.View.Details,
		SmallIcon = System.Windows.Forms.View.SmallIcon,
		List = System.Windows.Forms.View.List,
		Tile = System.Windows.Forms.View.Tile,
	}

	public enum IColumnHeaderAutoResizeStyle
	{
		None = System.Windows.Forms.ColumnHeaderAutoResizeStyle.None,
		HeaderSize = System.Windows.Forms.ColumnHeaderAutoResizeStyle.HeaderSize,
		ColumnContent = System.Windows.Forms.ColumnHeaderAutoResizeStyle.ColumnContent,
	}
}
