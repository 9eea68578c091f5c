namespace ObjectStore.pool
{
	/// <summary>
	/// Summary description for IPoolable.
	/// </summary>
	public interface IPoolable
	{
		/// <summary>
		/// Brings the object back to a reusable state before it returns to a pool.
		/// </summary>
		void resetObject();

	}
}
