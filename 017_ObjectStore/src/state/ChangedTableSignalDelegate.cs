namespace ObjectStore.state
{
	/// <summary>
	/// Summary description for ChangedTableSignalDelegate.
	/// </summary>
	public delegate long ChangedTableSignalDelegate(int StructureID);
}
