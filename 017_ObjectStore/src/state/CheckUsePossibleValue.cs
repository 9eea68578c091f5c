namespace ObjectStore.state
{
	/// <summary>
	/// Summary description for CheckUsePossibleValue.
	/// </summary>
	public delegate bool CheckUsePossibleValue (string value);
}
