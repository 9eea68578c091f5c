using System.Collections;

using ObjectStore.pluginbase;
using ObjectStore.state;

namespace BusinessEngine
{
    /// <summary>
    /// A business engine: the module that changes the documents' data for the executor. The
    /// executor loads the engines the manifests name (LogicalType BusinessEngine), starts them,
    /// runs their actions and asks them to restore the states they recorded on undo and redo.
    /// </summary>
    public interface IBusinessEngine
    {
        void Initialize();
        void Initialize(ManifestFile oManifest);
        void Dispose();

        /// <summary>The action of this id, or null.</summary>
        IBusinessEngineAction GetAction(string sActionID);
        ActionResult Execute(IManagedDocument oDocument, int iMacroActionID, string sActionID, Hashtable oData, object oReserved);
        /// <summary>Puts back the states recorded in the result: the old ones on undo, the new ones on redo.</summary>
        ObjectStateList RestoreState(ActionResult oActionResult, object oData, bool isUndo);
        /// <summary>Updates the views after a restore.</summary>
        void Refresh(object oData, ObjectStateList oStateList);

        bool CanPaste();
        int Copy(IManagedDocument oDocument, Hashtable oData);
        ActionResult Cut(IManagedDocument oDocument, int iMacroActionID, string sActionID, Hashtable oData, object oReserved);
        ActionResult Paste(IManagedDocument oDocument, int iMacroActionID, string sActionID, Hashtable oData, object oReserved, bool newClonedCopy);

        bool CanBeMonitor { get; set; }
    }
}
