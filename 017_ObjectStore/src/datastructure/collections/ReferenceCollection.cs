using System.Collections.ObjectModel;

namespace ObjectStore.datastructure.collections
{
	/// <summary>
	/// Items picked from a filterable list; the items themselves, not copies.
	/// </summary>
	public class ReferenceCollection<ObjType> : Collection<ObjType>
	{
	}
}
