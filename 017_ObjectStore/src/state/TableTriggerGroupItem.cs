namespace ObjectStore.state
{
	/// <summary>
	/// Summary description for TableTriggerGroupItem.
	/// </summary>
	public delegate void TableTriggerGroupItem(int structureID);
}
