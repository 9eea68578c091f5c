namespace ObjectStore.state
{
	/// <summary>
	/// Summary description for ChangedTableEnableDelegate.
	/// </summary>
	public delegate bool ChangedTableEnableDelegate();
}
