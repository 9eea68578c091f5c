/*
 * Contract for a group bar made of named tabs, each holding items that carry an image index and an
 * optional tag. Tabs are added by name and items by tab name, but captions, item lists, selection
 * and enabling are addressed by integer tab and item indices, so a caller that works from names
 * has to relate them to those indices itself. The six events report clicks, mouse presses and
 * releases, and selection changes.
 */
namespace GUIEngine.WorkBench.ControlContainer
{
	/// <summary>
	/// Summary description for IControlItem_GroupBar.
	/// </summary>
	public interface IControlItem_GroupBar : IControlItem
	{
		int AddGroupBarTab (string Name);
		int AddGroupBarTab (string Name,string TagObject);
		int AddGroupBarTabItem (string TabName, string Name, int ImageIndex);
        /// <summary>
        /// Same as the three-argument form, and also attaches TagObject to the new item.
        /// </summary>
        int AddGroupBarTabItem(string TabName, string Name, int ImageIndex, object TagObject);
		string[] GetTabList ();
		void SetTabCaption(int tabIndex, string text);
		/// <summary>
		/// Returns one string for each item of the tab at tabIndex; SetTabItemCaption uses the same
		/// tabIndex together with an item index.
		/// </summary>
		string[] GetTabItemList (int tabIndex);
		void SetTabItemCaption(int tabIndex, int itemIndex, string text);
		int RemoveGroupBarTab (string Name);
		bool DragEnabled { set; get;}
		bool TabDragEnabled { set; get;}
		bool OneItemPerRow { set; get;}
		IControlItem_ImageList ImageList { set; get;}
		void SelectGroup(int GroupId);
		void SelectItem(int GroupId, int ItemID);
		void ItemEnable(int GroupId, int ItemID, bool State);
		bool IsItemEnable(int GroupId, int ItemID);
		
		event EventGroupClickDelegate GroupBar_Click;
		event EventItemSelectionChanged GroupBarItem_SelectionChanged;
		event EventTabSelectionChanged GroupBarTab_SelectionChanged;
		event EventItemMouseUp GroupBarItem_MouseUp;
		event EventItemMouseDown GroupBarItem_MouseDown;
        event EventItemClick GroupBarItem_Click;
	}
}
