using System;

namespace ObjectStore.state
{
	/// <summary>
	/// A stored state of an item, its value held as an object; the non-generic form of
	/// IDescriptableStateGeneric.
	/// </summary>
	public interface IDescriptableState : System.ICloneable
	{
		int StructureID
		{
			get;set;
		}
		int IndexID
		{
			get;set;
		}
		int TypeID
		{
			get;
		}
		/// <summary>
		/// Type the state descriptor belongs to.
		/// </summary>
		Type AssociatedType
		{
			get;
		}
		object StateDescriptor
		{
			get;set;
		}
	}
}
