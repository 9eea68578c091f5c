namespace ObjectStore.datastructure.collections
{
	/// <summary>
	/// The filter that IFilterable.Filter takes; nothing in the program filters yet.
	/// </summary>
	public class ReflectiveFilter<ObjType>
	{
	}
}
