namespace ObjectStore.pool
{
	/// <summary>
	/// Summary description for IObjectPool.
	/// </summary>
	public interface IObjectPool
	{

    bool Empty { get; }
    void  clear();
    /// <summary>
    /// Hands out one pooled object; compare Empty or size() first, since the result on an empty
    /// pool is left to the implementer.
    /// </summary>
    object  get_Renamed   ();
    void  put(object o);
    int  size();
}
}
