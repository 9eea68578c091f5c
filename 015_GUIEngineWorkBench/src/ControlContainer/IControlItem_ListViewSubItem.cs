using System.Drawing;

namespace GUIEngine.WorkBench.ControlContainer
{
	/// <summary>
	/// Summary description for IControlItem_ListViewSubItem.
	/// </summary>
	public interface IControlItem_ListViewSubItem
	{
		Font Font{get; set;}
		Color BackColor{get; set;}
		Color ForeColor{get; set;}
		string Text { get; set;}
	}
}
