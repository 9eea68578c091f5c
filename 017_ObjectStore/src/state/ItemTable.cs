namespace ObjectStore.state
{
    /// <summary>
    /// The item kind that ItemTableState describes (type id 200).
    /// </summary>
    public class ItemTable
    {
        public const int ItemTableTypeID = 200;
    }
}
