using System.Collections;

namespace ObjectStore.datastructure
{
	/// <summary>
	/// The image list's keys by name (013): its callers use it as a Hashtable.
	/// </summary>
	public class BiDirectionalHashtable : Hashtable
	{
	}
}
