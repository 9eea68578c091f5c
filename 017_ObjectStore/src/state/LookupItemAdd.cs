namespace ObjectStore.state
{
	/// <summary>
	/// Summary description for LookupItemAdd.
	/// </summary>
	public delegate void LookupItemAdd(IDescriptableItemState ids);
}
