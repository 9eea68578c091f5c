using Executor;
using GUIEngine;
using ObjectStore.xml;
using PluginTypes;

namespace Plugin
{
    /// <summary>
    /// The plug-in manager as the plug-ins and the host see it: the GUI engine, the language, the
    /// executor, the loaded plug-ins and their configuration sections.
    /// </summary>
    public interface IPluginManager
    {
        IGUIEngine GUIEngine { get; }
        string Language { get; }
        IExecutor Executor { get; }
        AvailablePlugins AvailablePlugins { get; }
        IApplicationContainer ApplicationContainer { get; }

        /// <summary>The plug-in of this name, or null.</summary>
        IPluginInterface GetPlugin(string name);
        /// <summary>The first node of this name in the plug-in's configuration, or null.</summary>
        IXMLNode GetPluginConfigurationSection(IPluginInterface plugin, string section);
        /// <summary>Every node of this name in the plug-in's configuration.</summary>
        IXMLNode[] GetMultiNodePluginConfigurationSection(IPluginInterface plugin, string section);
        /// <summary>Drops the configurations read so far, so the next section is read from the file.</summary>
        void CleanPluginXMLCache();
        void CacheResolvedReferences();
        /// <summary>A plug-in asks to close the application.</summary>
        void CloseApplication(IPluginInterface plugin);
    }
}
