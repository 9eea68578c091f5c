using GUIEngine.WorkBench.DocumentContainer;

using ObjectStore.pluginbase;
using ObjectStore.state;
using ObjectStore.xml;

namespace Plugin
{
    /// <summary>
    /// A plug-in as the plug-in manager, the host and the other plug-ins see it (AbstractPlugin is
    /// its base). The manager sets PluginManager and PluginManifest, then calls
    /// ReadConfigurationData, Initialize and EventSubscription, and Dispose on close.
    /// </summary>
    public interface IPluginInterface
    {
        string Name { get; }
        string Description { get; }
        IPluginManager PluginManager { get; set; }
        ManifestFile PluginManifest { get; set; }
        IXMLNode IDEData { get; }

        void ReadConfigurationData(string pLocalPath);
        void Initialize();
        void EventSubscription();
        void Dispose();

        /// <summary>Runs the notify action named by ((Hashtable)oData)["ACTION"].</summary>
        void Notify(IManagedDocument oDocument, object oData);
        void Refresh(object oData, string sAction);
        IDocumentView getNewDocument(string sDocType, IXMLNode oDocumentDefinition);

        int Undo(string sContext, IManagedDocument oDocument);
        int Redo(string sContext, IManagedDocument oDocument);

        /// <summary>Asks the modified documents of the plug-in's context to close; false when one refuses.</summary>
        bool ClosePluginContext(IPluginManager pluginManager);
    }
}
