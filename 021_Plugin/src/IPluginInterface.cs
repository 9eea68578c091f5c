using GUIEngine.WorkBench.DocumentContainer;

using ObjectStore.dictionary;
using ObjectStore.events;
using ObjectStore.log;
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
        event AfterNotifyDelegate AfterNotify;

        string Name { get; }
        string Description { get; }
        string Author { get; }
        int MajorVersion { get; }
        int MinorVersion { get; }
        string LocalPath { get; }
        bool JustStart { get; set; }
        IPluginManager PluginManager { get; set; }
        ManifestFile PluginManifest { get; set; }
        LocalizedDictionary GenericDictionary { get; }
        LogWrapper Log { get; }
        IXMLNode ApplicationData { get; }
        IXMLNode IDEData { get; }
        string DefaultBusinessEngine { get; }
        bool EnableNotify { get; set; }
        bool ErrorWhileLoading { get; }
        bool OngoingUndoRedo { get; }
        ChangeDictionary UndoRedoData { get; }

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
        int Undo(IManagedDocument oDocument);
        int Redo(IManagedDocument oDocument);
        int Cut(string sContext, IManagedDocument oDocument, string sBusinessEngine);
        int Copy(string sContext, IManagedDocument oDocument, string sBusinessEngine);
        int Paste(string sContext, IManagedDocument oDocument, string sBusinessEngine, object oData, bool newClonedCopy);
        int Cut(IManagedDocument oDocument);
        int Copy(IManagedDocument oDocument);
        int Paste(IManagedDocument oDocument, object oData, bool newClonedCopy);

        bool StartManualTransaction();
        bool CommitManualTransaction();
        bool RollbackCurrentTransaction();

        void RaiseEvent(string eventName, OTAppEventArgs eventArgs);
        void RaiseAsyncEvent(string eventName, OTAppEventArgs eventArgs);
        void RaiseAsyncEvent(string eventName, OTAppEventArgs eventArgs, bool waitForAllCompleted);
        void RequestForAppClose();
        /// <summary>Asks the modified documents of the plug-in's context to close; false when one refuses.</summary>
        bool ClosePluginContext(IPluginManager pluginManager);
    }
}
