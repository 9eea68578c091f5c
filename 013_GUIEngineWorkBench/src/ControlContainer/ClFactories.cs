/*
 * Three small factories over the container's item types. Two hand out empty list-view items and
 * tree nodes. The control-item factory builds an item from a CONSTANTS.CONTROLS type code through
 * a new ClControlItemFactory on each call.
 */
namespace GUIEngine.WorkBench.ControlContainer
{
    internal class ClFactory_ListViewItem : IFactory_ListViewItem
    {
        public IControlItem_ListViewItem NewItem()
        {
            return new ClControlItem_ListViewItem();
        }
    }

    internal class ClFactory_TreeViewNode : IFactory_TreeViewNode
    {
        public IControlItem_TreeNode NewNode()
        {
            return new ClControlItem_TreeNode();
        }
    }

    /// <summary>
    /// Builds items by CONSTANTS.CONTROLS type code, as the control container does.
    /// </summary>
    internal class ClFactory_ControlItem : IFactory_ControlItem
    {
        public IControlItem NewItem(string name, string text, string context, short type)
        {
            return new ClControlItemFactory().CreateItem(name, text, context, type);
        }
    }
}
