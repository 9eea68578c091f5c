/*
 * Lets an object accept, and later clear, callbacks for adding and removing lookup items.
 */
namespace ObjectStore.state
{
	/// <summary>
	/// ILookupEnabled interface.
	/// </summary>
	public interface ILookupEnabled
	{
		/// <summary>
		/// The remove handler comes before the add handler.
		/// </summary>
		void SetLookupHandlers(LookupItemRemove removeLookupHandler,LookupItemAdd addLookupHandler);
		void ResetLookupHandlers();
	}
}
