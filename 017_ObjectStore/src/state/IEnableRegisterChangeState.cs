namespace ObjectStore.state
{
	/// <summary>
	/// Summary description for IEnableRegisterChangeState.
	/// </summary>
	public interface IEnableRegisterChangeState
	{
		bool EnableRegisterChangeStateObject
		{
			get;set;
		}
		/// <summary>
		/// Stores every pending change at once, whatever EnableRegisterChangeStateObject is set to.
		/// </summary>
		void ForceStoreAllChangesObject();
	}
}
