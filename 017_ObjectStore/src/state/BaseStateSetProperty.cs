namespace ObjectStore.state
{
	/// <summary>
	/// Summary description for BaseStateSetProperty.
	/// </summary>
	public delegate void BaseStateSetProperty();
}
