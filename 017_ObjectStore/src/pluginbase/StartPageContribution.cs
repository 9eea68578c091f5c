namespace ObjectStore.pluginbase
{
    /// <summary>
    /// What an extension adds to the start page; the manifest creates an empty one.
    /// </summary>
    public class StartPageContribution
    {
    }
}
