namespace ObjectStore.state
{
	/// <summary>
	/// Summary description for OutOfLimitKey.
	/// </summary>
	public delegate void OutOfLimitKey(string key,IDescriptableItemState value,int structureID);
}
