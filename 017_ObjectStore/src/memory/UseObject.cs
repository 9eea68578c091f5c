namespace ObjectStore.memory
{
	/// <summary>
	/// UseObject delegate.
	/// </summary>
	public delegate void UseObject(object obj,object[] args);

}
