namespace ObjectStore.state
{
	/// <summary>
	/// Summary description for TableTriggerUpdateItem.
	/// </summary>
	public delegate void TableTriggerUpdateItem(int structureID,int indexID);
}
