/*
 * Wraps an arbitrary object and reaches its members by name. RunMethod, GetProperty and
 * SetProperty take member names as strings, so the compiler cannot catch a misspelt name.
 */
using ObjectStore.datastructure;

namespace GUIEngine.WorkBench.ControlContainer {
	public interface IControlItem_Generic{
		object GenericControl {get;}
		/// <summary>
		/// Returns an IControlItem_Generic for objectToWrap under the given Context; the next
		/// overload also takes a Name.
		/// </summary>
		IControlItem_Generic GenerateGeneric(object objectToWrap, string Context);
		IControlItem_Generic GenerateGeneric(object objectToWrap, string Context, string Name);
	 	bool Initialized {get; set;}
		bool Visible {get; set;}
		void RunMethod(string methodName);
		void RunMethod(string methodName, object[] methodParameters);
		object GetProperty(string propertyName);
		void SetProperty(string  propertyName, object value);
	}
}
