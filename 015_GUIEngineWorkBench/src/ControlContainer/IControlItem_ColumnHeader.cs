namespace GUIEngine.WorkBench.ControlContainer
{
	/// <summary>
	/// A column of a list view.
	/// </summary>
	public interface IControlItem_ColumnHeader
	{
		string Text { get; set; }
		int Index { get; }
		int Width { get; set; }
		HorizontalAlignment TextAlign { get; set; }
	}
}
