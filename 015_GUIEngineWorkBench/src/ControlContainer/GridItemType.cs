/*
 * Enumerates the kinds of property grid item, numbered 0 to 3 in declaration order.
 */
namespace GUIEngine.WorkBench.ControlContainer
{
#region GridItemType
		public enum GridItemType {
        ArrayValue,
        Category,
        Property,
		Root
    }
	#endregion

}
