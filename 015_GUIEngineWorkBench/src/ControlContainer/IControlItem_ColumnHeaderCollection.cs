/*
 * Column header list that inherits the non-generic IList and adds two typed Add overloads: one
 * takes an existing header and returns an int, the other builds a header from a title, width and
 * alignment and returns it.
 */
using System.Collections;

namespace GUIEngine.WorkBench.ControlContainer
{
	public interface IControlItem_ColumnHeaderCollection:IList
	{
		int Add(IControlItem_ColumnHeader ch);
		IControlItem_ColumnHeader Add(string Title, int Width, HorizontalAlignment TextAlignment);
	}
}
