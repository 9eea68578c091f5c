
namespace ObjectStore.state
{
	/// <summary>
	/// IExtendedGetItemState interface.
	/// </summary>
	public interface IExtendedGetItemState
	{
		/// <summary>
		/// When clone is true the state is returned as a copy; when false it may be the live state.
		/// </summary>
		IDescriptableState GetItemState(bool clone);  
	}
}
