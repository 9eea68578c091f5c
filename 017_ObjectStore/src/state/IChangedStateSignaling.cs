namespace ObjectStore.state
{
	/// <summary>
	/// Summary description for IChangedStateSignaling.
	/// </summary>
	public interface IChangedStateSignaling
	{
		/// <summary>
		/// Write-only hooks: the signal proc takes a StructureID and returns a long, the enable
		/// proc reports whether change signalling is on.
		/// </summary>
		ChangedTableSignalDelegate ChangedTableSignalProc
		{
			set;
		}
		ChangedTableEnableDelegate ChangedTableEnableProc
		{
			set;
		}
	}
}
