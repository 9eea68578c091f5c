namespace ObjectStore.pluginbase
{
	/// <summary>
	/// Summary description for ETypeReference.
	/// </summary>
	public enum ETypeReference
	{
		/// <summary>
		/// Plugin marks a reference to a plugin assembly; BusinessEngine marks a business engine
		/// one.
		/// </summary>
		Plugin,
		BusinessEngine
	}
}
