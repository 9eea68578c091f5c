namespace GUIEngine.WorkBench.ControlContainer
{
	/// <summary>
	/// Factories for list view items, tree nodes and control items, so plugins never name the
	/// engine's classes.
	/// </summary>
	public interface IFactory_ListViewItem
	{
		IControlItem_ListViewItem NewItem();
	}

	public interface IFactory_TreeViewNode
	{
		IControlItem_TreeNode NewNode();
	}

	public interface IFactory_ControlItem
	{
		IControlItem NewItem(string name, string text, string context, short type);
	}
}
