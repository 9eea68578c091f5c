namespace ObjectStore.memory
{
	/// <summary>
	/// CreateObject delegate.
	/// </summary>
	public delegate object CreateObject();
}
