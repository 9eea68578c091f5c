namespace ObjectStore.state
{
	/// <summary>
	/// Summary description for TableTriggerSingleItem.
	/// </summary>
	public delegate void TableTriggerSingleItem(int structureID,IDescriptableItemState value);
}
