namespace ObjectStore.state
{
	/// <summary>
	/// Summary description for LookupItemRemove.
	/// </summary>
	public delegate void LookupItemRemove(IDescriptableItemState ids);
}
