using ObjectStore.pluginbase;
using ObjectStore.xml;

namespace Plugin
{
    /// <summary>
    /// A plug-in with options: the option data and the pages that edit them (for the plug-in
    /// itself, for another plug-in, or for an extension by its manifest).
    /// </summary>
    public interface IOptionsForPlugin
    {
        IXMLNode OptionsData { get; set; }
        IOptionsPageView GetOptionWindow();
        IOptionsPageView GetOptionWindow(IPluginInterface plugin);
        IOptionsPageView GetOptionWindow(ManifestFile manifest);
    }
}
