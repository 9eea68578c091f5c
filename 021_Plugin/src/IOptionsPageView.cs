using ObjectStore.pluginbase;

namespace Plugin
{
    /// <summary>
    /// The options page a plug-in shows in the options window.
    /// </summary>
    public interface IOptionsPageView : IOptionsPage
    {
    }
}
