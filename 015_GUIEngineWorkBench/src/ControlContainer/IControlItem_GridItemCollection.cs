/*
 * Read-only list of grid items, indexed by position or by label. It declares GetEnumerator without
 * implementing IEnumerable, and foreach still accepts it because it matches the GetEnumerator
 * pattern.
 */
using System.Collections; 
namespace GUIEngine.WorkBench.ControlContainer
{
	public interface IControlItem_GridItemCollection
	{
		int Count { get; }
		IControlItem_GridItem this[int index] { get; }
        IControlItem_GridItem this[string label] { get; }
        System.Collections.IEnumerator GetEnumerator();
	}
}
