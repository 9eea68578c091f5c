namespace ObjectStore.pluginbase
{
	/// <summary>
	/// Summary description for IAssemblyBase.
	/// </summary>
	public interface IAssemblyBase
	{
		/// <summary>
		/// Manifest the implementer carries for its own assembly; it can be read and replaced.
		/// </summary>
		ManifestFile InternalManifestFile
		{
			get;set;
		}
	}
}
