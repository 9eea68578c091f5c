/*
 * Row list that inherits the non-generic IList. Its three typed Add overloads return the row as
 * IControlItem_ListViewItem instead of the int that IList.Add returns.
 */
using System.Collections;

namespace GUIEngine.WorkBench.ControlContainer
{
	/// <summary>
	/// Summary description for IControlItem_ListViewItemCollection.
	/// </summary>
	public interface IControlItem_ListViewItemCollection:IList
	{
		IControlItem_ListViewItem Add(string Text);
		IControlItem_ListViewItem Add(string Name, int ImageIndex);
		IControlItem_ListViewItem Add(IControlItem_ListViewItem item);
	}
}
