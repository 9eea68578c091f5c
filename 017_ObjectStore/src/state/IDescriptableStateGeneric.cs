/*
 * Cloneable state record keyed by structure, index and type IDs, carrying a T payload and its
 * associated Type.
 */
using System;

namespace ObjectStore.state
{
	/// <summary>
	/// IDescriptableStateGeneric interface.
	/// </summary>
	public interface IDescriptableStateGeneric<T> : System.ICloneable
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
		Type AssociatedType
		{
			get;
		}
		T StateDescriptor
		{
			get;set;
		}
  }
}
