using ObjectStore.pluginbase;
using Plugin;

namespace PluginTypes
{
    /// <summary>
    /// A plug-in the plug-in manager has loaded: the plug-in and its manifest.
    /// </summary>
    public class AvailablePlugin
    {
        public IPluginInterface Instance;
        public ManifestFile InternalManifestFile;
    }
}
