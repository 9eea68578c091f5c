using System;

namespace ObjectStore.state
{
	/// <summary>
	/// Summary description for IDescriptableItemState.
	/// </summary>
	public interface IDescriptableItemState : System.ICloneable
	{
		/// <summary>
		/// Tells RestoreState to apply the stored state in reverse when restoring.
		/// </summary>
		bool NeedReverseOnRestore
		{
			get;set;
		}
		int StructureID
		{
			get;set;
		}
		int TypeID
		{
			get;
		}
		/// <summary>
		/// StructureID, TypeID and IndexID together place an item; TypeID is read-only and stays
		/// fixed per item.
		/// </summary>
		int IndexID
		{
			get;set;
		}
		/// <summary>
		/// Summary description for GetItemState.
		/// </summary>
		IDescriptableState GetItemState();
		/// <summary>
		/// Summary description for SetItemState.
		/// </summary>
		void SetItemState(IDescriptableState oItemState);
		/// <summary>
		/// Summary description for RestoreState.
		/// </summary>
		void RestoreState(bool isUndo, ChangedStateDescriptor oCSD);  
		
		/// <summary>
		/// Reference to this item, read-only.
		/// </summary>
		GenericItemReference GetItemReference{
			get;
		}
		// applies only to items that are managed
		// in the document. The ToString method and GetItemState are not available
		// if this property is true
		bool StateManagement
		{
			get;set;
		}
	}
}
