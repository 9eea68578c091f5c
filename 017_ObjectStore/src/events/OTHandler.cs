namespace ObjectStore.events
{
	/// <summary>
	/// OTHandler delegate.
	/// </summary>
	public delegate void OTHandler (OTAppEventArgs message);
}
