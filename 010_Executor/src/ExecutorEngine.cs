/*
 * Loads business-engine plugins, either by scanning every DLL in the application folder or from a
 * manifest list, and sends each requested action to the engine that owns it. Undoable results are
 * recorded as UserAction entries: on per-context, per-document stacks in document-based mode, or
 * on one shared stack otherwise. Undo and Redo pop an entry and ask each engine to restore the
 * saved states, then raise events so listeners can refresh. Each Execute call gathers its steps
 * under one action id, and a manual transaction can stretch that grouping across several calls
 * until Commit or Rollback. The field myStack is shared by almost every method and is reassigned
 * by each lookup, so after any call it refers to the last stack resolved.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Reflection;
using System.IO;
using System.Configuration;
using System.Threading;

using BusinessEngine;
using ObjectStore.log;
using ObjectStore.state;
using ObjectStore.configuration;
using PluginTypes;
using ObjectStore.events;
using ObjectStore.pluginbase;
using ObjectStore;
using ObjectStore.stdout;

namespace Executor
{
    /// <summary>
    /// ExecutorEngine, this component supports the Undo/Redo feature, it delegates the Business Engine's create, delete,
    /// modify, and graphic visualization services.
    /// </summary>
    public class ExecutorEngine : IExecutor
    {
        #region Delegate
        /// <summary>
        /// Raised after every Execute, Undo and Redo, whatever their result; Undo and Redo pass
        /// "SYSTEM-UNDO" and "SYSTEM-REDO" as the action name instead of a real one.
        /// </summary>
        public event AfterExecuteDelegate AfterExecute;
        /// <summary>
        /// Placeholder context for a manual transaction's UserAction; it stays in place until the
        /// first undoable step of an Execute replaces it with that call's real context.
        /// </summary>
        private const string CTX_EMPTY = "$$EMPTY_CTX$$";
        /// <summary>
        /// Used only to write a debug line when an engine throws while restoring state during undo
        /// or redo.
        /// </summary>
        private LogWrapper NZLogEXE = new LogWrapper();
        /// <summary>
        /// Collection filled by loadBusinessEngine and looked up by engine name in every
        /// dispatching method.
        /// </summary>
        public PluginTypes.AvailableBusinessEngines AvailableBusinessEngine
        {
            get
            {
                return colAvailableBE;
            }
        }
        #endregion
        #region Members
        /// <summary>
        /// Indica se sono abilitati i log
        /// </summary>
        private bool logEnabled;
        /// <summary>
        /// Makes PrivateExecute read the "logevents" environment key only on its first call.
        /// </summary>
        private bool logChecked;



        /// <summary>
        /// Maps a context name to a table keyed by document index, and each table entry holds that
        /// document's stack. manageUndoRedoStack creates the entries, Filter removes a single
        /// document, and ClearUndoResdoStack drops every context at once.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, UndoRedoStackDictionary> myUndoRedo = new System.Collections.Generic.Dictionary<string, UndoRedoStackDictionary>();

        /// <summary>
        /// Monitor per logging
        /// </summary>
        private bool logMonitor;

        /// <summary>
        /// Read from the environment in Initialize(name); when false, Execute and the manual
        /// transaction methods take no count snapshots.
        /// </summary>
        private bool enableSnapshotManagement;
        /// <summary>
        /// Auto transactions are opened by Execute and manual ones by StartManualTransaction. Both
        /// setters clear the other flag, so at most one of the two is true at a time.
        /// </summary>
        private bool trxAutoStarted;
        private bool trxManualStarted;
        private bool trxAborted;
        /// <summary>
        /// Every constructor overwrites this default; the parameterless one passes false.
        /// </summary>
        private bool document_based_undoredo = true;
        /// <summary>
        /// Set by the first undoable step of a manual transaction and read by rollback to find the
        /// stack to undo. TrxStop keeps them; only trxInit clears them.
        /// </summary>
        private IManagedDocument trxDocument;
        private string trxContext = string.Empty;
        /// <summary>
        /// Set when any step of an action is notUndoableAndForceCleanAll, and cleared once the
        /// stack has been emptied.
        /// </summary>
        private bool forceClearStack;
        /// <summary>
        /// Action id shared by every step of the current transaction, so all of them land in one
        /// UserAction.
        /// </summary>
        private int iTrxMacroAction = -1;
        private UserAction oTrxUserAction;

        /// <summary>
        /// In non document-based mode this is the one shared stack. In document-based mode it is
        /// overwritten by every lookup and may become null when a lookup finds nothing.
        /// </summary>
        private UndoRedoStack myStack = new UndoRedoStack();

        private CountSnapshot beforeSnapshot;
        private CountSnapshot afterSnapshot;
        /// <summary>
        /// Set on the first Execute that runs with snapshots enabled, to the target engine of that
        /// action, and kept for every later snapshot.
        /// </summary>
        AbstractBusinessEngine oBusinessEngineShot;
        private PluginTypes.AvailableBusinessEngines colAvailableBE = new PluginTypes.AvailableBusinessEngines();
        #endregion
        #region Constructor
        /// <summary>
        /// Loads engines by scanning the application folder; only the parameterless overload below
        /// also reads the logging flag.
        /// </summary>
        public ExecutorEngine(bool document_based_undoredo)
        {
            this.document_based_undoredo = document_based_undoredo;
            this.loadBusinessEngine();
        }

        /// <summary>
        /// ExecutorEngine Constructor
        /// <see cref="IExecutor" for method's description/>
        /// </summary>
        /// <param name="document_based_undoredo"></param>
        public ExecutorEngine()
            : this(false)
        {
            // PrivateExecute reads the same key again on its first run, so other constructors get
            // the flag too.
            this.logEnabled = OTEnvironment.ContainsKey("logevents");

        }

        /// <summary>
        /// Loads only the manifests whose logical type equals filterBy; engines loaded this way
        /// carry their manifest and can be started on demand.
        /// </summary>
        public ExecutorEngine(CollectionManifestFile listaManifest, ETypeReference filterBy, bool document_based_undoredo)
        {
            this.document_based_undoredo = document_based_undoredo;
            this.loadBusinessEngine(listaManifest, filterBy);

        }

        /// <summary>
        /// Manifest-based loading with the shared-stack mode.
        /// </summary>
        public ExecutorEngine(CollectionManifestFile listaManifest, ETypeReference filterBy)
            : this(listaManifest, filterBy, false)
        {
            // qui non serve nessun costruttore particolare

        }
        #endregion


        #region Interface Methods
        #region Executor Methods
        /// <summary>
        /// Initializes every loaded engine through its parameterless Initialize, whatever its
        /// manifest flags say. Engines started later by Execute go through Initialize(name)
        /// instead.
        /// </summary>
        public void Initialize()
        {
            // StartBE calls Initialize(name) for each engine it starts: the subscription is taken
            // off before it is added, so it stays one.
            ObjectStore.events.SubscriptionManager.Instance.RemoveDelegateSubscription("TranslateEventIntoActionEvent", new List<OTHandler> { TranslateEventIntoAction });
            ObjectStore.events.SubscriptionManager.Instance.AddDelegateSubscription("TranslateEventIntoActionEvent", TranslateEventIntoAction);
            foreach (PluginTypes.AvailableBusinessEngine ae in this.colAvailableBE.Values)
                ae.Instance.Initialize();
        }
        /// <summary>
        /// Starts one engine by name and then applies the snapshot settings from the environment.
        /// An unknown name skips the engine part, but the settings are still read.
        /// </summary>
        public void Initialize(string name)
        {
            ObjectStore.events.SubscriptionManager.Instance.RemoveDelegateSubscription("TranslateEventIntoActionEvent", new List<OTHandler> { TranslateEventIntoAction });
            ObjectStore.events.SubscriptionManager.Instance.AddDelegateSubscription("TranslateEventIntoActionEvent", TranslateEventIntoAction);

            PluginTypes.AvailableBusinessEngine be = null;
            colAvailableBE.TryGetValue(name, out be);
            // IsStarting blocks a re-entrant call for the same engine while its Initialize is
            // running. The plugin's Initialize runs only if the manifest is not yet marked
            // initialized.
            if (be != null)
                if (!be.InternalManifestFile.IsStarting)
                {
                    be.InternalManifestFile.IsStarting = true;
                    if (!be.InternalManifestFile.HasBeenMadeInitialization)
                        be.Instance.Initialize(be.InternalManifestFile);
                    // These flags are set even when the plugin's Initialize was skipped, so a
                    // later StartBE for the same engine finds it started.
                    be.InternalManifestFile.HasBeenMadeInitialization = true;
                    be.InternalManifestFile.IsStarting = false;
                    be.InternalManifestFile.IsStarted = true;
                }

            // A missing or unparsable value leaves the current setting alone, because the result
            // is only assigned when TryParse succeeds.
            string sOTEEnableSnapshotManagement = OTEnvironment.Get("EnableSnapshotManagement");
            bool bParsed = enableSnapshotManagement;
            if (bool.TryParse(sOTEEnableSnapshotManagement, out bParsed))
                enableSnapshotManagement = bParsed;

            sOTEEnableSnapshotManagement = OTEnvironment.Get("Snapshot_Max_Limit");
            // The limits are static on CountSnapshot, so the last Initialize(name) from any
            // executor wins. For example, "500" sets NOTIFY_MAX_LIMIT to 500, while "abc" leaves
            // it as it was.
            int iParsed = CountSnapshot.NOTIFY_MAX_LIMIT;
            if (int.TryParse(sOTEEnableSnapshotManagement, out iParsed))
                CountSnapshot.NOTIFY_MAX_LIMIT = iParsed;

            sOTEEnableSnapshotManagement = OTEnvironment.Get("Snapshot_Min_Limit");
            iParsed = CountSnapshot.NOTIFY_MIN_LIMIT;
            if (int.TryParse(sOTEEnableSnapshotManagement, out iParsed))
                CountSnapshot.NOTIFY_MIN_LIMIT = iParsed;
        }

        /// <summary>
        /// Disposes every loaded engine instance; the event subscription and the stacks are left as
        /// they are.
        /// </summary>
        public void Dispose()
        {
            foreach (PluginTypes.AvailableBusinessEngine ae in this.colAvailableBE.Values)
            {

                ae.Instance.Dispose();
            }
        }
        #endregion

        #region Transazioni
        /// <summary>
        /// indica se la transazione è già iniziata.
        /// </summary>
        public bool TrxStarted
        {
            get
            {
                // True while either kind of transaction is open.
                return this.trxAutoStarted || this.trxManualStarted;
            }
        }

        /// <summary>
        /// Assigning either value first calls trxInit, so opening or resetting a transaction always
        /// forgets the previous context, document and abort mark.
        /// </summary>
        private bool TrxStartAuto
        {
            get
            {
                return this.trxAutoStarted;
            }

            set
            {
                this.trxInit();
                this.trxAutoStarted = value;
                this.trxManualStarted = false;
            }
        }

        private bool TrxStartManual
        {
            get
            {
                return this.trxManualStarted;
            }
            set
            {
                this.trxInit();
                this.trxAutoStarted = false;
                this.trxManualStarted = value;
            }
        }

        /// <summary>
        /// Resets the data a rollback relies on; the open flags are left to the callers.
        /// </summary>
        private void trxInit()
        {
            this.trxContext = string.Empty;
            this.trxDocument = null;
            this.trxAborted = false;
        }

        /// <summary>
        /// Closes the transaction but keeps trxContext, trxDocument and trxAborted, which rollback
        /// reads after calling this.
        /// </summary>
        private void TrxStop()
        {
            this.trxAutoStarted = false;
            this.trxManualStarted = false;
        }

        /// <summary>
        /// Apre una transazione manuale
        /// </summary>
        /// <returns>Vero se è stata aperta la transazione</returns>
        public bool StartManualTransaction()
        {
            // Refused while any transaction is open, auto ones included; the caller then gets
            // false.
            if (!this.TrxStarted)
            {
                forceClearStack = false;
                this.TrxStartManual = true;
                // The id comes from whatever stack myStack refers to at this moment. Each later
                // Execute call records its undoable steps under this same id until the transaction
                // is committed or rolled back.
                this.iTrxMacroAction = this.myStack.GetNewActionID();
                this.oTrxUserAction = new UserAction(this.iTrxMacroAction);
                this.oTrxUserAction.Context = CTX_EMPTY;
                this.oTrxUserAction.DocumentRef = null;

                // Snapshots here use the engine chosen by an earlier Execute; before any such call
                // it is null and no snapshot is taken.
                if (enableSnapshotManagement && this.oBusinessEngineShot != null)
                    this.beforeSnapshot = this.oBusinessEngineShot.GetCountSnapshot();

                // Reads back the flag set just above, so an accepted start returns true.
                return this.TrxStartManual;
            }

            return false;
        }
        /// <summary>
        /// Chiude una transazione manuale
        /// </summary>
        /// <returns>Vero se la transazione è stata chiusa</returns>
        public bool CommitManualTransaction()
        {
            // Only a manual transaction can be committed; with an auto transaction open, or none,
            // this returns false and changes nothing.
            if (this.TrxStarted)
            {
                if (this.TrxStartManual)
                {
                    // The transaction is stopped before the stack is cleared.
                    this.TrxStop();

                    // Empties the stack that myStack currently points to, which is the one last
                    // resolved by a lookup.
                    if (forceClearStack)
                    {
                        if (this.myStack != null)
                            this.myStack.ClearAll();

                        forceClearStack = false;
                    }

                    // The before snapshot was taken by StartManualTransaction, so the report
                    // covers every call made inside the transaction.
                    if (this.enableSnapshotManagement && this.oBusinessEngineShot != null)
                    {
                        this.afterSnapshot = this.oBusinessEngineShot.GetCountSnapshot();
                        CountSnapshot.PrintReport(this.beforeSnapshot, this.afterSnapshot, true);
                    }

                    return true;
                }

                return false;
            }

            return false;
        }

        /// <summary>
        /// Annulla la transazione manuale corrente
        /// </summary>
        /// <returns>Vero se la transazione corrente è stata chiusa</returns>
        public bool RollbackCurrentTransaction()
        {
            // Only a manual transaction is rolled back. It undoes the top action of the stack for
            // the recorded context and document, and the transaction's undoable steps were all
            // recorded under that action's id.
            if (this.TrxStarted)
            {
                if (this.TrxStartManual)
                {
                    // The flags are cleared first, so the Undo below runs outside a transaction.
                    this.TrxStop();
                    this.trxAborted = true;
                    // Reads the context and document stored by the transaction's first undoable
                    // step, so in document-based mode CanUndo finds that document's stack.
                    if (this.CanUndo(this.trxContext, this.trxDocument))
                    {
                        // Undo also raises AfterExecute with "SYSTEM-UNDO".
                        this.Undo(this.trxContext, this.trxDocument, new Hashtable());
                    }
                    // Rollback returns true even when nothing could be undone, for example when no
                    // undoable step ran.
                    forceClearStack = false;
                    return true;
                }
                return false;
            }

            return false;
        }
        /// <summary>
        /// Used by PrivateExecute when an auto transaction is marked aborted. Unlike
        /// RollbackCurrentTransaction, it accepts either kind of transaction and leaves the open
        /// flags as they are.
        /// </summary>
        private bool PrivateRollbackCurrentTransaction()
        {
            if (this.TrxStarted)
            {
                this.trxAborted = true;
                if (this.CanUndo(this.trxContext, this.trxDocument))
                {
                    this.Undo(this.trxContext, this.trxDocument, new Hashtable());
                }
                forceClearStack = false;
                return true;
            }

            return false;
        }
        #endregion

        #region Filter
        /// <summary>
        /// Filtra lo stack di undo redo
        /// <see cref="IExecutor" /> per la descrizione del metodo
        /// </summary>
        public void Filter(string sContext, IManagedDocument oDocument)
        {
            // In non document-based mode there are no per-document stacks, so nothing is removed.
            if (!this.document_based_undoredo)
            {
                return;
            }
            int docReference;
            // A null or unknown context yields no table. A null document maps to the
            // GLOBAL_UNDOREDO entry.
            UndoRedoStackDictionary tmpUndoRedo = this.GetContextTable(sContext, oDocument, out docReference);

            if (tmpUndoRedo == null)
            {
                return;
            }

            // Dropping the entry discards the document's whole undo and redo history; the next
            // Execute on that document starts a new empty stack.
            if (tmpUndoRedo.ContainsKey(docReference))
            {
                tmpUndoRedo.Remove(docReference);
            }
        }
        #endregion

        #region Undo Redo
        /// <summary>
        /// verifica se è possibile effettuare la undo
        /// <see cref="IExecutor" /> per la descrizione del metodo
        /// </summary>
        /// <param name="sContext"></param>
        /// <returns></returns>
        public bool CanUndo(string sContext, IManagedDocument oDocument)
        {
            // Side effect: in document-based mode myStack becomes this document's stack, or null
            // when the context or document has none.
            myStack = this.GetDocStack(sContext, oDocument);
            return myStack != null && myStack.CanUndo;
        }

        /// <summary>
        /// verifica se è possibile effettuare la redo
        /// <see cref="IExecutor" /> per la descrizione del metodo
        /// </summary>
        /// <param name="sContext"></param>
        /// <returns></returns>
        public bool CanRedo(string sContext, IManagedDocument oDocument)
        {
            // Same side effect on myStack as CanUndo.
            myStack = this.GetDocStack(sContext, oDocument);
            return myStack != null && myStack.CanRedo;
        }

        /// <summary>
        /// Effettua un undo per lo stack di The Final Document
        /// <see cref="IExecutor" /> per la descrizione del metodo
        /// </summary>
        /// <param name="sContext"></param>
        /// <param name="oDocument"></param>
        /// <param name="oData">Informazioni legate all'undo.</param>
        /// <returns>Codice di ritorno: ResultConstants</returns>
        public int Undo(string sContext, IManagedDocument oDocument, object oData)
        {
            // The result is EXECUTOR_UNKNOWN when there was no stack or no action to undo;
            // AfterExecute is raised in that case too.
            int iRes = this.PrivateUndoRedo(sContext, oDocument, oData, true);            
            if (AfterExecute != null)
                AfterExecute("SYSTEM-UNDO", oDocument, oData);

            return iRes;
        }

        /// <summary>
        /// Effettua una redo per lo stack di The Final Document
        /// <see cref="IExecutor" /> per la descrizione del metodo
        /// </summary>
        /// <param name="sContext"></param>
        /// <param name="oDocument"></param>
        /// <param name="oData">Informazioni legate alla redo.</param>
        /// <returns>Codice di ritorno: ResultConstants</returns>
        public int Redo(string sContext, IManagedDocument oDocument, object oData)
        {
            // Redo replays the items in the order they were recorded, with isUndo false.
            int iRes = this.PrivateUndoRedo(sContext, oDocument, oData, false);
            if (AfterExecute != null)
                AfterExecute("SYSTEM-REDO", oDocument, oData);

            return iRes;

        }

        /// <summary>
        /// Returns the context of the action that an undo would take next, or an empty string when
        /// there is none.
        /// </summary>
        public string GetContextForNextActionToUndo()
        {
            string ret = string.Empty;
            // Null context gives the shared stack only in non document-based mode; in
            // document-based mode GetDocStack returns null and there is no action to name.
            this.myStack = this.GetDocStack(null, null);
            UserAction oUndoredo = this.myStack == null ? null : this.myStack.PreviewUndoRedoAction(true);
            if (oUndoredo != null)
                ret = oUndoredo.Context;

            return ret;
        }

        /// <summary>
        /// Same lookup as GetContextForNextActionToUndo, but for the next redo.
        /// </summary>
        public string GetContextForNextActionToRedo()
        {
            string ret = string.Empty;
            this.myStack = this.GetDocStack(null, null);
            UserAction oUndoredo = this.myStack == null ? null : this.myStack.PreviewUndoRedoAction(false);
            if (oUndoredo != null)
                ret = oUndoredo.Context;
            return ret;
        }

        /// <summary>
        /// Comanda l'undoRedo e ne esegue la rimozione dalle stack.
        /// Il metodo prevede la gestione dello stack per documento.
        /// Prevede la gestione del blocco del controllo per evitare comportamenti non previsti
        /// quando si forzano delle combinazioni non sicure dell'ordinamento delle operazioni.
        /// La gestione identifica il comportamento di undo o redo indirizzando in maniera opportuna
        /// lo stack undoRedo e le operazioni inverse properie di ogni business engene.
        /// L'esecuzione è sequenziale attraverso l'utilizzo delle delegate alla classe.
        /// </summary>
        /// <param name="sContext">Contesto dell'operazione</param>
        /// <param name="oDocument">Modello dati che accoglie l'undoRedo</param>
        /// <param name="oData">Informazioni aggiuntive legate all'undoRedo</param>
        /// <param name="isUndo">Se indicato effettua un undo altrimenti una redo</param>
        /// <returns>Codice di ritorno: ResultConstants </returns>
        public int PrivateUndoRedo(string sContext, IManagedDocument oDocument, object oData, bool isUndo)
        {
            // Computed only to be sent as STARTING_DOC in the BEGIN_UNDOREDO event.
            int docReference = (oDocument == null ? Constants.GLOBAL_UNDOREDO : oDocument.ItemReference.IndexID);

            // In document-based mode each stack belongs to a document, so a missing document has
            // nothing to pop.
            if (document_based_undoredo && oDocument == null)
                return Constants.EXECUTOR_UNKNOWN;

            this.myStack = this.GetDocStack(sContext, oDocument);
            if (this.myStack == null)
                return Constants.EXECUTOR_UNKNOWN;

            UserAction userAction = null;


            
            // The action leaves its list here. If a restore below throws, the action is not put
            // back.
            if (isUndo)
                userAction = this.myStack.PopUndo();
            else
                userAction = this.myStack.PopRedo();

            if (userAction != null)
            {
                // BEGIN_UNDOREDO is raised asynchronously and END_UNDOREDO synchronously with the
                // same arguments, once every item has been restored.
                OTAppEventArgs eventArgs = new OTAppEventArgs("GLOBAL");
                eventArgs.EventData.Add("RAISING_CTX", sContext);
                eventArgs.EventData.Add("STARTING_DOC", docReference);
                eventArgs.EventData.Add("STARTING_DOC_REF", userAction.DocumentRef);
                SubscriptionManager.Instance.RaiseAsyncEvent("BEGIN_UNDOREDO", eventArgs);

                // Items are stored in the order Execute ran them. An undo reverses a copy of the
                // list, so items A, B, C are restored as C, B, A, while a redo applies A, B, C.
                List<UserActionItem> oList = new List<UserActionItem>(userAction.UserActionItems);
                if (isUndo)
                    oList.Reverse();

                IBusinessEngine oBE;
                ObjectStateList oGenericItemReferenceList;
                foreach (UserActionItem operation in oList)
                {
                    // Each item names the engine that produced it, so one action can span several
                    // engines.
                    oBE = this.colAvailableBE.Find(operation.BusinessEngine).Instance;
                    oGenericItemReferenceList = null;
                    try
                    {
                        // The returned state list feeds both the engine's Refresh and the
                        // UNDOREDO_SEND_DATA event.
                        oGenericItemReferenceList = oBE.RestoreState(operation.ActionResult, oData, isUndo);
                    }
                    catch (Exception)
                    {
                        // The exception is logged when debug logging is on and then rethrown.
                        // Items after the failing one are not restored, and END_UNDOREDO is not
                        // raised.
                        NZLogEXE.SetLogger("ObvaZo.LoggingNZ");
                        if (NZLogEXE.IsDebugEnabled)
                        {
                            if (userAction != null)
                            {
                                if (userAction.Description != null)
                                {
                                    if (operation != null)
                                    {
                                        if (isUndo)
                                            NZLogEXE.Debug("NZLOG NullRefExc: Undo Action: " + userAction.Description + " - UserAction: " + operation.Action + " - Context: " + sContext);
                                        else
                                            NZLogEXE.Debug("NZLOG NullRefExc: Redo Action: " + userAction.Description + " - UserAction: " + operation.Action + " - Context: " + sContext);
                                    }

                                }
                            }
                        }
                        throw;
                    }
                    

                    // Refresh and the data signal run once per item, so an action with three items
                    // can raise UNDOREDO_SEND_DATA up to three times.
                    oBE.Refresh(oData, oGenericItemReferenceList);
                    this.SignalDataChange(oData, oGenericItemReferenceList, isUndo);
                }

                SubscriptionManager.Instance.RaiseEvent("END_UNDOREDO", eventArgs);
                return Constants.EXECUTOR_OK;
            }
            // No action to pop: no events are raised and nothing is refreshed.
            return Constants.EXECUTOR_UNKNOWN;
        }

        /// <summary>
        /// Turns the restored states into item references tagged Add, Remove or Change, and sends
        /// them all in one UNDOREDO_SEND_DATA event. A null or empty list sends nothing.
        /// </summary>
        private void SignalDataChange(object oData, ObjectStateList oList, bool isUndo)
        {
            if (oList == null)
                return;

            List<ExtGenericItemReference> tmpItemReferenceList = new List<ExtGenericItemReference>();

            if (oList.Count == 0)
                return;

            for (int ii = 0; ii < oList.Count; ii++)
            {
                ChangedStateDescriptor stud = oList.Get(ii);
                ExtGenericItemReference studitemref = null;

                StructureChangeList structStud = null;
                // Structural changes are read from the side being applied: OldState on an undo,
                // NewState on a redo.
                if (isUndo)
                {
                    if (stud.OldState is StructureChangeList)
                        structStud = stud.OldState as StructureChangeList;
                }
                else
                {
                    if (stud.NewState is StructureChangeList)
                        structStud = stud.NewState as StructureChangeList;
                }

                if (structStud != null)
                {
                    for (int zz = 0; zz < structStud.Count; zz++)
                    {
                        StructureChange sc = structStud.Get(zz);
                        // For added items, the ids of the attached ItemState are preferred over
                        // the change's own ids.
                        if (sc.ActionType == sc.ADD)
                        {
                            if (sc.ItemState != null)
                            {
                                tmpItemReferenceList.Add(new ExtGenericItemReference(sc.ItemState.StructureID, sc.ItemState.IndexID, StateChangeOperation.Add));
                            }
                            else
                            {
                                tmpItemReferenceList.Add(new ExtGenericItemReference(sc.StructureID, sc.IndexID, StateChangeOperation.Add));
                            }

                        }
						else if (sc.ActionType == sc.REMOVE)
                        {
                            // On a redo a removal is reported from the change itself. On an undo
                            // the ids come from the entry at the same position zz in NewState. For
                            // example, an OldState REMOVE at index 1 reads NewState.Get(1), and
                            // only when NewState has at least 2 entries.
                            if (!isUndo)
                            {
                                if (sc.ItemState != null)
                                {
                                    tmpItemReferenceList.Add(new ExtGenericItemReference(sc.ItemState.StructureID, sc.ItemState.IndexID, StateChangeOperation.Remove));
                                }
                                else
                                {
                                    tmpItemReferenceList.Add(new ExtGenericItemReference(sc.StructureID, sc.IndexID, StateChangeOperation.Remove));
                                }
                            }
                            else
                            {
                                StructureChangeList newlst = stud.NewState as StructureChangeList;
                                if (newlst.Count > zz)
                                {
                                    StructureChange sc1 = newlst.Get(zz);
                                    if (sc1.ItemState != null)
                                    {
                                        tmpItemReferenceList.Add(new ExtGenericItemReference(sc1.ItemState.StructureID, sc1.ItemState.IndexID, StateChangeOperation.Remove));
                                    }
                                    else
                                    {
                                        tmpItemReferenceList.Add(new ExtGenericItemReference(sc1.StructureID, sc1.IndexID, StateChangeOperation.Remove));
                                    }
                                }
                            }

                        }



                    }
                }
                else
                {
                    // Non-structural states are reported as Change. The index is patched only when
                    // it is negative and NewState is a structure list; otherwise it is taken from
                    // NewState, or from the descriptor itself when NewState is null.
                    studitemref = new ExtGenericItemReference(stud.GetObjectGenericItemReference, StateChangeOperation.Change);
                    if (stud.NewState is StructureChangeList)
                    {
                        if (studitemref.IndexID < 0)
                        {
                            StructureChangeList scl = stud.NewState as StructureChangeList;
                            studitemref.IndexID = scl.IndexID;
                        }
                    }
                    else
                    {
                        if (stud.NewState == null)
                            studitemref.IndexID = stud.IndexID;
                        else
                            studitemref.IndexID = stud.NewState.IndexID;
                    }
                    tmpItemReferenceList.Add(studitemref);
                }
            }
            // One event carries every reference built for this item's state list.
            OTAppEventArgs eventArgs = new OTAppEventArgs("GLOBAL");
            eventArgs.EventData.Add("UNDOREDO_DATA_LIST", tmpItemReferenceList);
            SubscriptionManager.Instance.RaiseEvent("UNDOREDO_SEND_DATA", eventArgs);

        }



        /// <summary>
        /// In non document-based mode the shared stack is returned whatever the arguments. In
        /// document-based mode the stack is only looked up, never created; creating it is left to
        /// manageUndoRedoStack.
        /// </summary>
        private UndoRedoStack GetDocStack(string sContext, IManagedDocument oDocument)
        {
            if (!this.document_based_undoredo)
            {
                return this.myStack;
            }

            int docReference;
            UndoRedoStackDictionary menctx = this.GetContextTable(sContext, oDocument, out docReference);

            if (menctx == null)
                return null;

            // Cleared first so that a failed lookup leaves myStack null rather than pointing at
            // the previous document's stack.
            this.myStack = null;
            if (!menctx.TryGetValue(docReference, out this.myStack))
                return null;

            return this.myStack;
        }

        /// <summary>
        /// docReference is always set, even when no table is found, so callers can use it without a
        /// second check.
        /// </summary>
        private UndoRedoStackDictionary GetContextTable(string sContext, IManagedDocument oDocument, out int docReference)
        {
            docReference = (oDocument == null ? Constants.GLOBAL_UNDOREDO : oDocument.ItemReference.IndexID);
            UndoRedoStackDictionary tmpMyUndoRedo = null;
            // A null context is refused before the lookup, because a Dictionary throws on a null
            // key.
            if (sContext == null || !myUndoRedo.TryGetValue(sContext, out tmpMyUndoRedo))
            {

                tmpMyUndoRedo = null;
                return tmpMyUndoRedo;
            }
            return tmpMyUndoRedo;
        }

        #endregion

        #region Clip Board
        /// <summary>
        /// Verifica se è possibile effettuare la paste
        /// </summary>
        /// <param name="sBusinessEngine">Business Engine Interessata</param>
        /// <returns>Vero se esistono in memoria, dati di cui può fare la paste il BE specificato</returns>
        public bool CanPaste(string sBusinessEngine)
        {
            // Asks the named engine whether it holds something it can paste.
            IBusinessEngine availableBE = null;
            if ((availableBE = this.colAvailableBE.Find(sBusinessEngine).Instance) != null)
            {
                return availableBE.CanPaste();
            }

            return false;


        }

        /// <summary>
        /// Effettua la copy
        /// <see cref="IExecutor" /> per la descrizione del metodo
        /// </summary>
        /// <param name="sContext"></param>
        /// <param name="oDocument"></param>
        /// <param name="sBusinessEngine"></param>
        /// <param name="oData">Informazioni legate alla copia.</param>
        /// <returns></returns>
        public int Copy(string sContext, IManagedDocument oDocument, string sBusinessEngine, object oData)
        {

            // Copy is delegated directly and records nothing on any stack. oData reaches the
            // engine as null unless it is a Hashtable.
            return this.colAvailableBE.Find(sBusinessEngine).Instance.Copy(oDocument, oData as Hashtable);

        }

        /// <summary>
        /// Restituisce array di stringhe, ciascuna rappresentante una azione nello stack del documento selezionato.
        /// </summary>
        /// <param name="sContext"></param>
        /// <param name="sBusinessEngine"></param>
        /// <param name="oDocument"></param>
        /// <returns></returns>
        public string[] GetUndoRedoStackActionsDescriptions(string sContext, string sBusinessEngine, IManagedDocument oDocument)
        {
            // Descriptions are read after Reverse is applied to the list that ActionsList returns,
            // so their order is the reverse of that list. null is returned when the list is empty.
            UndoRedoStack tmpMyUndoRedoStack = this.GetDocStack(sContext, oDocument);
            List<UserAction> userActionList = tmpMyUndoRedoStack.ActionsList;
            if (userActionList == null || userActionList.Count == 0)
            {
                return null;
            }

            userActionList.Reverse();
            string[] userActionDescriptions = new string[userActionList.Count];
            for (int i = 0; i < userActionList.Count; i++)
            {
                userActionDescriptions[i] = userActionList[i].Description;
            }

            return userActionDescriptions;
        }

        /// <summary>
        /// Metodo utilizzato per verificare l'esistenza stack e l'esecuzione di una specifica azione util
        /// </summary>
        public bool IsUserActionId(string userActionId)
        {
            // Searches only the stack myStack last resolved, matching the id that Execute copied
            // from DICT_DATA's ACTION_ID.
            List<UserAction> userActionList = myStack.ActionsList;
            foreach (UserAction action in userActionList)
                if (action.UserActionID == userActionId)
                    return true;

            return false;
        }


        /// <summary>
        /// Cancella le stack di undoredo
        /// </summary>
        public void ClearUndoResdoStack()
        {
            // An empty context goes with the state event.
            this.ClearUndoResdoStack(string.Empty);
        }
        /// <summary>
        /// Empties the current stack and drops every context's table, so every document loses its
        /// history. The state event then reports false for both CANUNDO and CANREDO in
        /// document-based mode, since the context has no table left.
        /// </summary>
        public void ClearUndoResdoStack(string context)
        {
            if (myStack != null)
                myStack.ClearAll();

            if (myUndoRedo != null)
                myUndoRedo.Clear();

            RaiseEventStateUndoRedo(context, null, string.Empty);

        }
        #endregion

        /// <summary>
        /// Runs a cut outside any transaction. The result goes into a one-item UserAction on the
        /// context and document stack, which manageUndoRedoStack creates if needed whatever the
        /// document_based_undoredo setting.
        /// </summary>
        public int Cut(string sContext, IManagedDocument oDocument, string sBusinessEngine, object oData)
        {
            IBusinessEngine availableBE = null;
            if ((availableBE = this.colAvailableBE.Find(sBusinessEngine).Instance) != null)
            {
                string sAction = "CUT";
                int docReference = (oDocument == null ? Constants.GLOBAL_UNDOREDO : oDocument.ItemReference.IndexID);
                UndoRedoStackDictionary tmpUndoRedoStackDictionary = manageUndoRedoStack(sContext, oDocument);
                // The id is taken from the document's own stack before the engine runs, and is
                // removed again if the engine fails.
                int iAction = tmpUndoRedoStackDictionary[docReference].GetNewActionID();
                UserAction userAction = new UserAction(iAction);

                ActionResult oActionResult = availableBE.Cut(oDocument, iAction, sAction, oData as Hashtable, null);
                if (oActionResult.ReturnCode == 0)
                {
                    UserActionItem operation = new UserActionItem(sBusinessEngine, iAction, sAction, oActionResult);
                    userAction.Add(operation);
                    if (!userAction.IsEmpty)
                    {
                        // The table is sure to exist because manageUndoRedoStack created it above.
                        UndoRedoStackDictionary tmpMyUndoRedo = myUndoRedo[sContext];
                        tmpMyUndoRedo[docReference].Push(userAction, false);
                    }
                }
                else
                {
                    UndoRedoStackDictionary tmpMyUndoRedo = myUndoRedo[sContext];
                    tmpMyUndoRedo[docReference].Remove(iAction);
                    // Any non-zero engine code becomes -1; on success the engine's code, 0, is
                    // returned.
                    return -1;
                }
                return oActionResult.ReturnCode;

            }
            return -1;
        }


        /// <summary>
        /// Effettua la paste
        /// <see cref="IExecutor" /> per la descrizione del metodo
        /// </summary>
        /// <param name="sContext"></param>
        /// <param name="oDocument"></param>
        /// <param name="sBusinessEngine"></param>
        /// <param name="oData">Informazioni legate alla paste.</param>
        /// <param name="newClonedCopy"></param>
        /// <returns>Codice: ResultConstants</returns>
        public int Paste(string sContext, IManagedDocument oDocument, string sBusinessEngine, object oData, bool newClonedCopy)
        {
            // Same flow as Cut. Here oData is cast directly, so anything other than a Hashtable
            // (or null) throws InvalidCastException.
            IBusinessEngine availableBE = null;
            if ((availableBE = this.colAvailableBE.Find(sBusinessEngine).Instance) != null)
            {
                string sAction = "PASTE";
                int docReference = (oDocument == null ? Constants.GLOBAL_UNDOREDO : oDocument.ItemReference.IndexID);
                UndoRedoStackDictionary tmpUndoRedoStackDictionary = manageUndoRedoStack(sContext, oDocument);
                int iAction = tmpUndoRedoStackDictionary[docReference].GetNewActionID();
                UserAction userAction = new UserAction(iAction);
                ActionResult oActionResult =
                    availableBE.Paste(oDocument, iAction, sAction, (Hashtable)oData, null, newClonedCopy);
                if (oActionResult.ReturnCode == 0)
                {
                    UserActionItem operation = new UserActionItem(sBusinessEngine, iAction, sAction, oActionResult);

                    userAction.Add(operation);
                    UndoRedoStackDictionary tmpMyUndoRedo = myUndoRedo[sContext];
                    tmpMyUndoRedo[docReference].Push(userAction, false);
                }
                else
                {
                    UndoRedoStackDictionary tmpMyUndoRedo = myUndoRedo[sContext];
                    tmpMyUndoRedo[docReference].Remove(iAction);
                    return -1;
                }
                return oActionResult.ReturnCode;

            }
            return -1;
        }

        /// <summary>
        /// Metodo che effettua il trasporto dell'evento in chiamata di esecuzione. Viene utilizzato sopratutto per il raportare 
        /// l'utilizzo di una chiamata asincrona (da inteso come ad uno sub thread) fino al thread principale della applicazione.
        /// </summary>
        /// <param name="eventArgs">Parametri dell'evento di richiesta</param>
        /// <value>SubscriptionManager.Instance.RaiseEvent("NOTIFY_ACTION_EXECUTION", eventArgs); </value>
        /// Le key necessarie al funzionamento sono: "ACTION", "PLUGIN" : 
        /// <example> Esempio di codice di chiamata: 
        /// ObjectStore.events.OTAppEventArgs eventArgs = new ObjectStore.events.OTAppEventArgs("MenuBarId");
        /// eventArgs.EventData.Add("ACTION", "ACTION-TEST");
        /// eventArgs.EventData.Add("PLUGIN", "PLUGIN.CHIAMANTE");
        /// ObjectStore.events.SubscriptionManager.Instance.RaiseAsyncEvent("NOTIFY_ACTION_EXECUTION", eventArgs);
        /// </example>
        private void TranslateEventIntoAction(OTAppEventArgs eventArgs)
        {
            // Handler for TranslateEventIntoActionEvent. It builds the data table from the event,
            // runs Execute with PLUGIN as the context and no document, and then writes the
            // resulting table back into the event.
            var data = new System.Collections.Hashtable();
            string action = string.Empty;
            string plugin = string.Empty;
            object tmpObj = null;



            if (eventArgs.EventData.TryGetValue("ACTION", out tmpObj))
            {
                data.Add("ACTION", tmpObj);
                action = tmpObj.ToString();
            }
            else
            {
                // Both ACTION and PLUGIN are required; without either one, the event handler
                // throws.
                throw new Exception("DEV>TranslateEventIntoAction> Empty name action");
            }

            if (eventArgs.EventData.TryGetValue("PLUGIN", out tmpObj))
            {
                data.Add("PLUGIN", tmpObj);
                plugin = tmpObj.ToString();
            }
            else
            {
                throw new Exception("DEV>TranslateEventIntoAction> Empty name plug");
            }


            // Every other key is copied as is. ACTION already went into data above and is the key
            // PrivateExecute reads to choose the engine action.
            foreach (string keyName in eventArgs.EventData.Keys)
            {
                if (keyName != "ACTION" && keyName != "PLUGIN")
                {
                    data.Add(keyName, eventArgs.EventData[keyName]);
                }
            }

            // The event's flags can only force these keys to true; a false flag leaves whatever
            // value the event data already carried.
            if (eventArgs.NeedPreventiveCheck)
            {
                if (data.ContainsKey("NeedPreventiveCheck"))
                    data["NeedPreventiveCheck"] = true;
                else
                    data.Add("NeedPreventiveCheck", true);
            }
            if (eventArgs.DoIt)
            {
                if (data.ContainsKey("DoIt"))
                    data["DoIt"] = true;
                else
                    data.Add("DoIt", true);
            }

            // With a null document, document-based mode records on the GLOBAL_UNDOREDO entry of
            // the plugin's context.
            this.Execute(plugin, null, "ObvaZoBE", action, data);
            // The event data is rebuilt from the table the engine used, so values added or changed
            // by the action reach whoever raised the event.
            eventArgs.EventData.Clear();

            bool hasValue = false;
            bool cancel = false;

            foreach (string key in data.Keys)
            {
                // Matching ignores case. The value must be a bool, and if several spellings of the
                // key are present, the last one enumerated wins.
                if (key.ToUpperInvariant() == "CANCEL")
                {
                    hasValue = true;
                    cancel = (bool)data[key];
                }
                eventArgs.EventData.Add(key, data[key]);
            }

            if (hasValue)
                eventArgs.Cancel = cancel;
        }
        #region Execute
        /// <summary>
        /// Metodo packer di esecuzione ed gestione di undoable 
        /// </summary>
        /// <param name="contextID">Conte</param>
        /// <param name="documentTarget"></param>
        /// <param name="businessEngineTarget"></param>
        /// <param name="businessEngineAction"></param>
        /// <param name="currentData"></param>
        /// <returns></returns>
        public int Execute(string sContext, IManagedDocument oDocument, string sBusinessEngine, string sAction, System.Collections.Hashtable oData)
        {
            // AfterExecute runs even when PrivateExecute returned an error code.
            int iRes = this.PrivateExecute(sContext, oDocument, sBusinessEngine, sAction, oData);
            if (AfterExecute != null)
                AfterExecute(sAction, oDocument, oData);

            return iRes;
        }
        /// <summary>
        /// Negative codes are produced here (-1, -2, -3); other codes come from the engine. The
        /// flow is: open an auto transaction if none is open, start the engine on demand, run each
        /// step, record the undoable ones, and close the transaction only in the call that opened
        /// it.
        /// </summary>
        int PrivateExecute(string sContext, IManagedDocument oDocument, string sBusinessEngine, string sAction, System.Collections.Hashtable oData)
        {
            if (!logChecked)
            {
                logEnabled = OTEnvironment.ContainsKey("logevents");
                logChecked = true;
            }

            // Without an engine name nothing runs and no transaction is opened.
            if (sBusinessEngine == null || string.Empty == sBusinessEngine)
            {
                return -1;
            }

            // Clipboard actions skip the transaction logic entirely; a paste always asks for a new
            // cloned copy.
            switch (sAction)
            {
                case "COPY":
                    return this.Copy(sContext, oDocument, sBusinessEngine, oData);

                case "CUT":
                    return this.Cut(sContext, oDocument, sBusinessEngine, oData);

                case "PASTE":
                    return this.Paste(sContext, oDocument, sBusinessEngine, oData, true);
            }

            bool userActionEnteringAutostart = false;


            int docReference = (oDocument == null ? Constants.GLOBAL_UNDOREDO : oDocument.ItemReference.IndexID);

            // Makes sure the context and document stack exist and makes it current. In non
            // document-based mode the shared stack stays current.
            if (document_based_undoredo)
            {
                UndoRedoStackDictionary tmpMyUndoRedo = this.manageUndoRedoStack(sContext, oDocument);
                myStack = tmpMyUndoRedo[docReference];
            }


            // Only the outermost call opens an auto transaction. A nested Execute, for example one
            // made by an engine during its own action, joins it and records under the same id.
            if (!this.TrxStarted)
            {
                this.TrxStartAuto = true;
                iTrxMacroAction = this.myStack.GetNewActionID();
                string sUserActionId = "";

                // oData must not be null here. When present, DICT_DATA must be a
                // Dictionary<string, object>, and its ACTION_ID becomes the UserActionID that
                // IsUserActionId searches for.
                if (oData.ContainsKey("DICT_DATA"))
                {
                    Dictionary<string, object> dictInternalData = (Dictionary<string, object>)oData["DICT_DATA"];
                    if (dictInternalData.ContainsKey("ACTION_ID"))
                        sUserActionId = dictInternalData["ACTION_ID"].ToString();

                }


                this.oTrxUserAction = new UserAction(this.iTrxMacroAction);
                this.oTrxUserAction.Context = sContext;
                this.oTrxUserAction.UserActionID = sUserActionId;
                this.oTrxUserAction.DocumentRef = (oDocument == null ? null : oDocument.ItemReference.Clone());


                userActionEnteringAutostart = true;
            }
            else if (this.TrxStartManual && oTrxUserAction.Context == CTX_EMPTY)
            {
                this.oTrxUserAction.DocumentRef = (oDocument == null ? null : oDocument.ItemReference.Clone());
            }

            IBusinessEngine availableBE = null;
            PluginTypes.AvailableBusinessEngine obeSimple = this.colAvailableBE.Find(sBusinessEngine);
            if (obeSimple == null)
                throw new Exception("AvailableBE is null BE:" + sBusinessEngine);

            // An engine not yet initialized is started with its references. The result is -3 when
            // starting fails or a dependency is missing, and -2 when it has no manifest. In both
            // cases the auto transaction this call opened is closed first.
            if (!obeSimple.InternalManifestFile.HasBeenMadeInitialization)
            {
                ObjectStore.pluginbase.ManifestFile plugfile =
                    this.colAvailableBE.Find(sBusinessEngine).InternalManifestFile;

                if (plugfile != null)
                {
                    obeSimple = this.StartBE(plugfile);
                    if (obeSimple == null || obeSimple.InternalManifestFile.IsMissingDependency)
                    {
                        if (userActionEnteringAutostart) this.TrxStop();
                        return -3;
                    }
                }
                else
                {
                    if (userActionEnteringAutostart) this.TrxStop();
                    return -2;
                }

            }

            availableBE = obeSimple.Instance;

            // The engine action comes from oData["ACTION"]; sAction is used only for the clipboard
            // switch, AfterExecute and the state event.
            string sActionOrig = oData["ACTION"] as string;
            if (string.IsNullOrEmpty(sActionOrig))
            {
                if (userActionEnteringAutostart) this.TrxStop();
                return -2;
            }
            IBusinessEngineAction busEngAction = availableBE.GetAction(sActionOrig);

            // In a manual transaction every call overwrites the description, so the recorded
            // action carries the description of the last call.
            if (oTrxUserAction != null)
            {
                oTrxUserAction.Description = busEngAction.Description;
                if (busEngAction.canUndo == UndoBehaviour.undoable)
                    OtStdOutput.WriteAsync("\n" + oTrxUserAction.Description);
            }


            List<IBusinessEngineAction> actionlist = null;
            // A composed action runs its sub-actions in order, all under the transaction's id, so
            // they undo as one unit.
            if (busEngAction.isComposed)
            {
                actionlist = new List<IBusinessEngineAction>(busEngAction.SubActions);
            }
            else
            {
                actionlist = new List<IBusinessEngineAction>();
                actionlist.Add(busEngAction);
            }


            ActionResult operationOrig = null;


            // Checked before anything runs, so a single force-clean sub-action marks the whole
            // action to empty the stack at the end.
            foreach (IBusinessEngineAction act in actionlist)
            {
                if (act.canUndo == UndoBehaviour.notUndoableAndForceCleanAll)
                {
                    this.forceClearStack = true;
                    break;
                }
            }


            #region SnapshotManagement
            // The engine for snapshots is fixed on first use. The before count is taken when this
            // call opened the transaction, so nested calls do not reset it.
            if (this.enableSnapshotManagement)
            {
                if (this.oBusinessEngineShot == null)
                    this.oBusinessEngineShot = this.colAvailableBE.Find(busEngAction.TargetBE).Instance as AbstractBusinessEngine;
                if (this.oBusinessEngineShot != null)
                {
                    if (!this.TrxStarted)
                    {
                        this.beforeSnapshot = this.oBusinessEngineShot.GetCountSnapshot();
                    }
                    else
                    {
                        if (userActionEnteringAutostart)
                            this.beforeSnapshot = this.oBusinessEngineShot.GetCountSnapshot();
                    }
                }
            }
            #endregion

            foreach (IBusinessEngineAction item in actionlist)
            {
                IBusinessEngine currentBE = this.colAvailableBE.Find(item.TargetBE).Instance;
                // Not-undoable steps run with global state recording switched off, and the
                // previous value is put back after the engine returns.
                bool actualStateManagementValue = GlobalStateManagement.StateManagement;
                if (item.canUndo == UndoBehaviour.notUndoableAndForceCleanAll || item.canUndo == UndoBehaviour.notUndoable)
                    GlobalStateManagement.StateManagement = false;

                operationOrig = currentBE.Execute(oDocument, iTrxMacroAction, item.ID, oData, null);

                GlobalStateManagement.StateManagement = actualStateManagementValue;

                if (item.canUndo == UndoBehaviour.undoable)
                {
                    // The first undoable step of a manual transaction records the context and
                    // document that rollback will use.
                    if (this.TrxStartManual && oTrxUserAction.Context == CTX_EMPTY)
                    {
                        oTrxUserAction.Context = sContext;
                        this.trxContext = sContext;
                        this.trxDocument = oDocument;
                    }

                    if (operationOrig.ReturnCode == 0)
                    {
                        UserActionItem operation = new UserActionItem(item.TargetBE, iTrxMacroAction, item.ID, operationOrig);
                        oTrxUserAction.Add(operation);
                    }
                    else
                    {
                        // A failed undoable step reverts the steps already gathered: the partial
                        // action is pushed and then undone, and its id is removed. For example,
                        // with sub-actions A, B and C where C fails, B and then A are restored and
                        // -1 is returned.
                        if (!this.oTrxUserAction.IsEmpty)
                        {
                            // Undo and CanUndo reassign myStack, so the document's stack is looked
                            // up again before it is used.
                            if (document_based_undoredo)
                            {
                                UndoRedoStackDictionary tmpMyUndoRedo = this.myUndoRedo[sContext];
                                myStack = tmpMyUndoRedo[docReference];
                            }
                            myStack.Push(this.oTrxUserAction, false);
                            this.Undo(sContext, oDocument, oData);
                        }
                        if (document_based_undoredo)
                        {
                            UndoRedoStackDictionary tmpMyUndoRedo = this.myUndoRedo[sContext];
                            myStack = tmpMyUndoRedo[docReference];
                        }
                        myStack.Remove(iTrxMacroAction);

                        if (userActionEnteringAutostart) this.TrxStop();
                        return -1;
                    }

                    // The action is pushed after each successful undoable step, so the stack
                    // already holds it while later steps run.
                    if (!this.oTrxUserAction.IsEmpty)
                    {
                        if (document_based_undoredo)
                        {
                            UndoRedoStackDictionary tmpMyUndoRedo = this.myUndoRedo[sContext];
                            myStack = tmpMyUndoRedo[docReference];
                        }
                        myStack.Push(this.oTrxUserAction, false);
                    }

                    // An auto transaction marked aborted is rolled back and the remaining steps
                    // are skipped.
                    if (this.TrxStartAuto && this.trxAborted)
                        if (this.PrivateRollbackCurrentTransaction())
                            break;
                }

                // A force-clean step empties the document's stack right after it runs, discarding
                // the history, including steps of this action recorded earlier.
                if (item.canUndo == UndoBehaviour.notUndoableAndForceCleanAll)
                {

                    if (document_based_undoredo)
                    {
                        UndoRedoStackDictionary tmpMyUndoRedo = this.manageUndoRedoStack(sContext, oDocument);
                        myStack = tmpMyUndoRedo[docReference];
                    }
                    myStack.ClearAll();



                    GC.Collect();
                }

            }

            // Only the call that opened the auto transaction closes it and reports the snapshot;
            // nested calls leave both to that call.
            if (this.TrxStarted)
            {
                if (this.TrxStartAuto)
                {
                    if (userActionEnteringAutostart)
                    {
                        this.TrxStop();
                        if (this.enableSnapshotManagement && this.oBusinessEngineShot != null)
                        {
                            this.afterSnapshot = this.oBusinessEngineShot.GetCountSnapshot();
                            CountSnapshot.PrintReport(this.beforeSnapshot, this.afterSnapshot, true);

                            // The notification is raised only when the snapshot report produced a
                            // message, presumably once a count crosses the configured limits.
                            if (!string.IsNullOrEmpty(CountSnapshot.NotifyMessage))
                            {
                                OTAppEventArgs eventArgs = new OTAppEventArgs("Executor");
                                eventArgs.EventData.Add("GENERALOBJECT", CountSnapshot.NotifyMessage);
                                SubscriptionManager.Instance.RaiseEvent("NOTIFY_SNAPSHOT_REPORT", eventArgs);
                            }
                        }
                    }
                }
                // Runs for any transaction that was open when this block was entered, manual ones
                // included, so the flag is spent here and the stack is emptied at the end of the
                // call.
                if (this.forceClearStack)
                {
                    if (document_based_undoredo)
                    {
                        UndoRedoStackDictionary tmpMyUndoRedo = this.manageUndoRedoStack(sContext, oDocument);
                        myStack = tmpMyUndoRedo[docReference];
                    }
                    myStack.ClearAll();

                    GC.Collect();

                    this.forceClearStack = false;
                }
            }

            // The state event fires only when the last step returned EXECUTOR_OK and the top-level
            // action is undoable. The code returned is that of the last step run.
            if (operationOrig.ReturnCode == Constants.EXECUTOR_OK
                && busEngAction != null && busEngAction.canUndo == UndoBehaviour.undoable)
                this.RaiseEventStateUndoRedo(sContext, oDocument, sAction);

            return operationOrig.ReturnCode;
        }



        /// <summary>
        /// Publishes UNDOABLEACTIONEXECUTED so listeners can update their undo and redo controls.
        /// The CanUndo and CanRedo calls leave myStack set to this context's stack.
        /// </summary>
        private void RaiseEventStateUndoRedo(string sContext, IManagedDocument oDocument, string sActionName)
        {
            // The flags are those of the action's context and document (the shared stack in non
            // document-based mode).
            bool canUndo = this.CanUndo(sContext, oDocument);
            bool canRedo = this.CanRedo(sContext, oDocument);
            OTAppEventArgs eventArgs = new OTAppEventArgs("Executor");
            eventArgs.EventData.Add("ACTIONNAME", sActionName);
            eventArgs.EventData.Add("CANUNDO", canUndo);
            eventArgs.EventData.Add("CANREDO", canRedo);
            eventArgs.EventData.Add("RAISINGCONTEXT", sContext);
            SubscriptionManager.Instance.RaiseEvent("UNDOABLEACTIONEXECUTED", eventArgs);
        }




        /// <summary>
        /// Creates the context table and the document stack when missing, and returns the table. A
        /// null context throws, since it is used as a Dictionary key.
        /// </summary>
        private UndoRedoStackDictionary manageUndoRedoStack(string sContext, IManagedDocument oDocument)
        {
            int docReference = (oDocument == null ? Constants.GLOBAL_UNDOREDO : oDocument.ItemReference.IndexID);

            UndoRedoStackDictionary tmpMyUndoRedo = null;
            if (!myUndoRedo.TryGetValue(sContext, out tmpMyUndoRedo))
            {
                tmpMyUndoRedo = new UndoRedoStackDictionary();
                myUndoRedo.Add(sContext, tmpMyUndoRedo);
            }

            UndoRedoStack tmpUndoRedoStack = null;
            if (!tmpMyUndoRedo.TryGetValue(docReference, out tmpUndoRedoStack))
            {
                tmpUndoRedoStack = new UndoRedoStack();
                tmpMyUndoRedo.Add(docReference, tmpUndoRedoStack);
            }

            return tmpMyUndoRedo;
        }
        #endregion


        #region LoadBusinessEngine
        /// <summary>
        /// Metodo che carica tutti i business engine
        /// </summary>

        [Obsolete("JDOE Check if we iterate all DLL here too")]
        private void loadBusinessEngine()
        {
            // Tries every file in the base directory whose extension is exactly ".dll"; the
            // comparison is case-sensitive. Files that fail to load are skipped without notice.
            NameValueCollection appSettingsLocal = ConfigurationManager.AppSettings;
            string sFilterDLL = ".dll";

            foreach (string dll in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory))
            {
                FileInfo fi = new FileInfo(dll);

                if (fi.Extension.Equals(sFilterDLL))
                {
                    Assembly ass = null;
                    try
                    {
                        ass = Assembly.LoadFrom(dll);


                    }
                    catch (BadImageFormatException)
                    {
                        continue;
                    }
                    catch (Exception)
                    {
                        continue;
                    }
                    if (ass != null)
                    {
                        Type[] type = ass.GetTypes();
                        foreach (Type mytype in type)
                        {
                            if (mytype.IsPublic && !mytype.IsAbstract)
                            {
                                // The interface is matched by its full name, ignoring case. Every
                                // public, non-abstract type that implements it gets its own
                                // instance, which carries no manifest.
                                Type obj =
                                        mytype.GetInterface(typeof(IBusinessEngine).ToString(), true);
                                if (obj != null)
                                {
                                    PluginTypes.AvailableBusinessEngine oAvBE = new PluginTypes.AvailableBusinessEngine();
                                    oAvBE.AssemblyPath = dll;
                                    oAvBE.Instance = Activator.CreateInstance(ass.GetType(mytype.ToString())) as IBusinessEngine;

                                    this.colAvailableBE.Add(oAvBE);
                                }
                                obj = null;
                            }
                        }
                        ass = null;
                    }
                }
            }
        }

        /// <summary>
        /// Only manifests whose logical type matches are loaded, and missing assembly files are
        /// skipped. A bad image is ignored, while other load failures and type-listing failures
        /// stop loading with a wrapped exception message.
        /// </summary>
        private void loadBusinessEngine(CollectionManifestFile pListaManifest, ETypeReference typeManifest)
        {
            foreach (ManifestFile manFile in pListaManifest)
            {
                if (manFile.LogicalType == typeManifest)
                {
                    Assembly ass = null;
                    try
                    {
                        if (!File.Exists(manFile.PathAbsoluteAssembly))
                            continue;

                        ass = Assembly.LoadFrom(manFile.PathAbsoluteAssembly);
                    }
                    catch (BadImageFormatException)
                    {
                    }
                    catch (Exception ex)
                    {
                        throw new Exception("Excepiton load BE >" + ex.Message);
                    }
                    if (ass != null)
                    {
                        Type[] type = null;
                        try
                        {
                            type = ass.GetTypes();
                        }
                        catch (Exception ex)
                        {
                            throw new Exception("loadBusinessEngine: ex>" + ex.Message);
                        }

                        foreach (Type mytype in type)
                        {
                            if (mytype.IsPublic && !mytype.IsAbstract)
                            {
                                Type obj = mytype.GetInterface(typeof(IBusinessEngine).ToString(), true);
                                // Of the engines the assembly holds, only the one named in the
                                // manifest is created.
                                if (obj != null && mytype.FullName == manFile.CompleteName)
                                {
                                    // Marked not started, so the first Execute for this engine
                                    // goes through StartBE.
                                    PluginTypes.AvailableBusinessEngine oAvBE = new PluginTypes.AvailableBusinessEngine();
                                    oAvBE.AssemblyPath = manFile.PathAbsoluteAssembly;
                                    oAvBE.Instance = Activator.CreateInstance(ass.GetType(manFile.CompleteName)) as IBusinessEngine;
                                    oAvBE.InternalManifestFile = manFile;
                                    oAvBE.InternalManifestFile.IsStarted = false;
                                    this.colAvailableBE.Add(oAvBE);
                                }
                                obj = null;
                            }
                        }
                        ass = null;

                    }
                }
            }
        }
        #endregion LoadBusinessEngine

        #region StartBE
        /// <summary>
        /// Metodo che effettua lo start del businessengine ed apre tutte le sue referenze
        /// </summary>
        /// <param name="myManFile"></param>
        /// <returns></returns>
        private PluginTypes.AvailableBusinessEngine StartBE(ObjectStore.pluginbase.ManifestFile myManFile)
        {
            // Every reference must resolve to a loaded engine with a manifest and must start; the
            // first failure stops the loop and makes this return null. Only the directly
            // referenced engines are started here.
            string sBEName = string.Empty;
            ObjectStore.pluginbase.ManifestFile myRefManFile = null;



            bool bRes = true;
            for (int zz = 0; zz < myManFile.References.Count; zz++)
            {
                sBEName = (myManFile.References[zz] as ObjectStore.pluginbase.ReferenceFile).Name;
                try
                {
                    // Any exception from the lookup is treated as a missing reference.
                    myRefManFile = this.colAvailableBE.Find(sBEName).InternalManifestFile;
                }
                catch (Exception)
                {
                    myRefManFile = null;
                }
                if (myRefManFile != null)
                    bRes = bRes && this.RecursiveStartBE(myRefManFile);
                else
                    bRes = false;

                if (!bRes)
                    break;
            }

            if (bRes)
            {
                string beNameToStart = myManFile.Name;
                PluginTypes.AvailableBusinessEngine be = null;
                // Initialize(name) also re-reads the snapshot settings and renews the event
                // subscription.
                this.Initialize(beNameToStart);

                this.colAvailableBE.Find(beNameToStart).InternalManifestFile.HasBeenMadeInitialization = true;
                this.colAvailableBE.Find(beNameToStart).InternalManifestFile.IsStarted = true;
                be = this.colAvailableBE.Find(beNameToStart);

                return be == null ? null : be;
            }


            return null;
        }

        /// <summary>
        /// Starts one referenced engine by name. It does not walk that engine's own references; an
        /// engine already marked initialized counts as started.
        /// </summary>
        private bool RecursiveStartBE(ObjectStore.pluginbase.ManifestFile myManifestFile)
        {
            if (myManifestFile.HasBeenMadeInitialization)
                return true;

            // Initialize runs the plugin's own Initialize once and marks it started; the result
            // depends only on IsStarted.
            this.Initialize(myManifestFile.Name);
            myManifestFile.HasBeenMadeInitialization = true;

            return myManifestFile.IsStarted;
        }
        #endregion





        #region LogMonitor
        /// <summary>
        /// Proprietà impostabile per la presenza del LogMonitor
        /// </summary>
        public bool CanBeMonitor
        {
            // Setting the value passes it on to every loaded engine.
            get { return logMonitor; }

            set
            {
                logMonitor = value;
                foreach (KeyValuePair<string, PluginTypes.AvailableBusinessEngine> pair in this.colAvailableBE)
                {
                    pair.Value.Instance.CanBeMonitor = value;
                }
            }
        }

        /// <summary>
        /// Stampa su ObjectTrace di output i log degli eventi inerenti all'esecuzione .
        /// 'Disabilitato
        /// </summary>
        /// <param name="providerType">Riferimento al Processo Script o Execute</param>
        /// <param name="documentTarget">Documento utilizzato</param>
        /// <param name="businessEngineTarget"></param>
        /// <param name="businessEngineAction"></param>
        /// <param name="currentData"></param>
        private void logEventMsg(string sContext, IManagedDocument oDocument, string sBusinessEngine, string sAction, Hashtable oData)
        {

        }
        #endregion LogMonitor
        #endregion
    }
}
