namespace ObjectStore.events
{
    /// <summary>
    /// Lets a long job give the application a chance to process its pending events.
    /// </summary>
    public delegate void OTApplicationDoEvent();
}
