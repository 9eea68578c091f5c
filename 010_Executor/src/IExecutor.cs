using System.Collections;

using ObjectStore.state;

namespace Executor
{
    /// <summary>
    /// The executor as the plug-ins and the host see it: runs the actions of the business engines
    /// and keeps their undo/redo history (one stack, or one per context and document), with
    /// automatic and manual transactions, cut, copy and paste.
    /// </summary>
    public interface IExecutor
    {
        event AfterExecuteDelegate AfterExecute;

        /// <summary>Starts every business engine.</summary>
        void Initialize();
        /// <summary>Starts the business engine of this name and reads the snapshot settings.</summary>
        void Initialize(string name);
        void Dispose();

        bool TrxStarted { get; }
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
        string GetContextForNextActionToUndo();
        string GetContextForNextActionToRedo();
        string[] GetUndoRedoStackActionsDescriptions(string sContext, string sBusinessEngine, IManagedDocument oDocument);
        bool IsUserActionId(string userActionId);
        void ClearUndoResdoStack();
        void ClearUndoResdoStack(string context);

        bool CanPaste(string sBusinessEngine);
        int Copy(string sContext, IManagedDocument oDocument, string sBusinessEngine, object oData);
        int Cut(string sContext, IManagedDocument oDocument, string sBusinessEngine, object oData);
        int Paste(string sContext, IManagedDocument oDocument, string sBusinessEngine, object oData, bool newClonedCopy);

        /// <summary>Runs the business engine action named by oData["ACTION"]; returns Constants.EXECUTOR_OK on success.</summary>
        int Execute(string sContext, IManagedDocument oDocument, string sBusinessEngine, string sAction, Hashtable oData);

        bool CanBeMonitor { get; set; }
    }
}
