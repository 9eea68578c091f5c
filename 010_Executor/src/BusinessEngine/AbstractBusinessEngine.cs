/*
 * Declares every IBusinessEngine member abstract and adds GetCountSnapshot, so an engine derived
 * from it must implement the whole interface and also supply object counts for the executor's
 * before and after snapshots.
 */
using System.Collections;

using ObjectStore.pluginbase;
using ObjectStore.state;

namespace BusinessEngine
{
    /// <summary>
    /// Base of the business engines whose object counts the executor can follow
    /// (EnableSnapshotManagement).
    /// </summary>
    public abstract class AbstractBusinessEngine : IBusinessEngine
    {
        /// <summary>
        /// A null result on either side makes CountSnapshot.PrintReport clear NotifyMessage and
        /// report nothing for that transaction.
        /// </summary>
        public abstract CountSnapshot GetCountSnapshot();

        public abstract void Initialize();
        public abstract void Initialize(ManifestFile oManifest);
        public abstract void Dispose();
        public abstract IBusinessEngineAction GetAction(string sActionID);
        public abstract ActionResult Execute(IManagedDocument oDocument, int iMacroActionID, string sActionID, Hashtable oData, object oReserved);
        public abstract ObjectStateList RestoreState(ActionResult oActionResult, object oData, bool isUndo);
        public abstract void Refresh(object oData, ObjectStateList oStateList);
        public abstract bool CanPaste();
        public abstract int Copy(IManagedDocument oDocument, Hashtable oData);
        public abstract ActionResult Cut(IManagedDocument oDocument, int iMacroActionID, string sActionID, Hashtable oData, object oReserved);
        public abstract ActionResult Paste(IManagedDocument oDocument, int iMacroActionID, string sActionID, Hashtable oData, object oReserved, bool newClonedCopy);
        public abstract bool CanBeMonitor { get; set; }
    }
}
