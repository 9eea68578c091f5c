namespace ObjectStore.state
{
	/// <summary>
	/// ChangeType enumeration.
	/// </summary>
	public enum ChangeType
	{
		/// <summary>
		/// Tells whether a recorded change covers a whole object or a single property.
		/// </summary>
		Object,
		Property
	}

}
