using System.Collections.Generic;

namespace PluginTypes
{
    /// <summary>
    /// The loaded plug-ins by name.
    /// </summary>
    public class AvailablePlugins : Dictionary<string, AvailablePlugin>
    {
    }
}
