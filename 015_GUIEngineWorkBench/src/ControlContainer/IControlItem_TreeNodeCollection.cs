/*
 * Child node list that inherits the non-generic IList. Add takes an existing node and returns an
 * int, or takes a name, optionally with an image index, and returns the new node.
 */
using System.Collections;

namespace GUIEngine.WorkBench.ControlContainer
{
	/// <summary>
	/// Summary description for IControlItem_TreeNodeCollection.
	/// </summary>
	public interface IControlItem_TreeNodeCollection: IList
	{
		int Add(IControlItem_TreeNode Node);
		IControlItem_TreeNode Add(string Name);
		IControlItem_TreeNode Add(string Name, int ImageIndex);
	}
}
