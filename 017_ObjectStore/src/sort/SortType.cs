namespace ObjectStore.sort
{
	/// <summary>
	/// SortType enumeration.
	/// </summary>
	public enum SortType
	{
		/// <summary>
		/// Takes the sort type from the property or field itself instead of fixing it here.
		/// </summary>
		eUsePropertyOrFieldType,
		eString,
		eDoubleOrFloat,
		eDateTime,
		eByte,
		eInteger,
		eLong
	}
}
