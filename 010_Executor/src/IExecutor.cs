using ObjectStore.state;

namespace Executor
{
    /// <summary>
    /// The executor as the plug-ins and the host see it: runs the actions of the business engines
    /// and keeps their undo/redo history (one stack, or one per context and document), with
    /// manual transactions, cut, copy and paste.
    /// </summary>
    public interface IExecutor
    {
        void Dispose();

        /// <summary>Opens a manual transaction: the actions executed until the commit are undone together.</summary>
        bool StartManualTransaction();
        bool CommitManualTransaction();
        /// <summary>Closes the manual transaction and undoes what it did.</summary>
        bool RollbackCurrentTransaction();

        /// <summary>Drops the history of the document (document-based undo/redo only).</summary>
        void Filter(string sContext, IManagedDocument oDocument);
        bool CanUndo(string sContext, IManagedDocument oDocument);
        bool CanRedo(string sContext, IManagedDocument oDocument);
        int Undo(string sContext, IManagedDocument oDocument, object oData);
        int Redo(string sContext, IManagedDocument oDocument, object oData);

        int Copy(string sContext, IManagedDocument oDocument, string sBusinessEngine, object oData);
        int Cut(string sContext, IManagedDocument oDocument, string sBusinessEngine, object oData);
        int Paste(string sContext, IManagedDocument oDocument, string sBusinessEngine, object oData, bool newClonedCopy);
    }
}
