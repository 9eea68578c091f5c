/*
 * Describes one node of a property grid's item tree. Parent and GridItems link the node to the
 * level above and the level below, and PropertyDescriptor and Value describe what the node shows.
 */
using System.ComponentModel;

namespace GUIEngine.WorkBench.ControlContainer
{
	public interface IControlItem_GridItem
	{
        GridItemType GridItemType { get; }

        IControlItem_GridItem Parent { get; }

        System.ComponentModel.PropertyDescriptor PropertyDescriptor { get; }

        IControlItem_GridItemCollection GridItems { get; }

        object Value { get; }
    }
}
