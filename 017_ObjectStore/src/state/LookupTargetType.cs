namespace ObjectStore.state
{
	/// <summary>
	/// Summary description for LookupTargetType.
	/// </summary>
	public enum LookupTargetType
	{
		/// <summary>
		/// Says whether a lookup points at the item itself or at its state.
		/// </summary>
		Item,
		State
	}
}
