namespace ObjectStore.state
{
    /// <summary>
    /// The item kind that ObjectState describes (type id 0).
    /// </summary>
    public class ObjectItem
    {
        public const int ObjectTypeID = 0;
    }
}
