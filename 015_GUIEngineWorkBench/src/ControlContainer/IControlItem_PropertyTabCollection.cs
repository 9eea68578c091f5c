/*
 * Enumerable set of property tabs that can also be read by int index. Tabs are registered by Type
 * together with a PropertyTabScope, and Clear also takes a scope.
 */
using System;
using System.Collections; 

namespace GUIEngine.WorkBench.ControlContainer
{
	/// <summary>
	/// Summary description for IControlItem_PropertyTabCollection.
	/// </summary>
	public interface IControlItem_PropertyTabCollection: IEnumerable 
	{
		void AddTabType(System.Type type, PropertyTabScope scope);
		IControlItem_PropertyTab this[int index]{ get; }
		void Clear(PropertyTabScope tabScope);
	}
}
