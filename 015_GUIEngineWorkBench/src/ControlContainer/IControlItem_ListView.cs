/*
 * List view contract. Rows come through Items or AddNewItem, columns through Columns, and subitems
 * through AddNewSubItem, which is given its parent row. SuspendLayout and ResumeLayout come as a
 * pair, and item clicks and double clicks arrive as events.
 */
using System.Collections;

namespace GUIEngine.WorkBench.ControlContainer
{
	/// <summary>
	/// Summary description for IControlItem_ListView.
	/// </summary>
	public interface IControlItem_ListView : IControlItem
	{
		/// <summary>
		/// Takes an item index, as SetTopItem does and as GetTopItemIndex returns.
		/// </summary>
		void EnsureVisible(int item);
		IControlItem_ImageList ImageList {get; set;}
		ICollection SelectedItems {get;}
		IControlItem_ListViewItemCollection Items {get;}
		IControlItem_ColumnHeaderCollection Columns {get;}
        bool GridLines { get; set; }
		bool Enabled {get; set;}
		bool Scrollable {get; set;}
		bool FullRowSelect {get; set;}
		bool AutoArrange {get; set;}
		/// <summary>
		/// ItemsCount is read-only and separate from the Items collection.
		/// </summary>
		int ItemsCount {get; }
		View View{get; set;}
		ColumnHeaderStyle HeaderStyle{get; set;}
		void AutoResizeColumn(int columnIndex, IColumnHeaderAutoResizeStyle rs);
		IControlItem_ListViewItem AddNewItem();
		IControlItem_ListViewItem AddNewItem(string itemText);
        IControlItem_ListViewSubItem AddNewSubItem(IControlItem_ListViewItem parentItem);
		int GetTopItemIndex();
		void SetTopItem(int idx);
		void SuspendLayout();
		void ResumeLayout();
		
		event EventItemClickDelegate ListViewItem_Click;
		event EventItemDoubleClickDelegate ListViewItem_DoubleClick;
	}
}
