/*
 * A test business engine whose entire state is one integer counter. Execute increments it whatever
 * action ID it is given, and returns a result holding the value before and after. RestoreState
 * reads such a result back, setting the counter to the old value on undo or the new value on redo.
 * GetAction knows only "INC", and the clipboard members change no state.
 */
using System.Collections;
using System.Collections.Generic;

using BusinessEngine;
using ObjectStore.pluginbase;
using ObjectStore.state;

namespace Tests.Plugin
{
    /// <summary>
    /// A business engine as a module would ship it: its data is one number; INC adds one (undoable).
    /// </summary>
    public class TestEngine : IBusinessEngine
    {
        public int Value;
        public ManifestFile Manifest;
        /// <summary>
        /// Shared across all instances and incremented by each construction, including of
        /// subclasses, so a test can tell how many engines were created.
        /// </summary>
        public static int Made;

        public TestEngine() { Made++; }

        private class Result : ActionResult
        {
            public int Old, New;
            public Result(int oldValue, int newValue) : base(0) { Old = oldValue; New = newValue; }
        }

        private class IncAction : IBusinessEngineAction
        {
            public string ID { get { return "INC"; } }
            public string Description { get { return "Add one"; } }
            public UndoBehaviour canUndo { get { return UndoBehaviour.undoable; } }
            public bool isComposed { get { return false; } }
            public ICollection<IBusinessEngineAction> SubActions { get { return null; } }
            public string TargetBE { get { return "ObvaZoBE"; } }
        }

        public void Initialize() { }
        /// <summary>
        /// Only this overload keeps the manifest; the parameterless one leaves Manifest as it was.
        /// </summary>
        public void Initialize(ManifestFile oManifest) { Manifest = oManifest; }
        public void Dispose() { }
        /// <summary>
        /// Any other ID, including null, yields null.
        /// </summary>
        public IBusinessEngineAction GetAction(string sActionID) { return sActionID == "INC" ? new IncAction() : null; }

        public ActionResult Execute(IManagedDocument oDocument, int iMacroActionID, string sActionID, Hashtable oData, object oReserved)
        {
            Value++;
            // For example, with Value 3 the counter becomes 4 and the result holds Old 3 and New
            // 4.
            return new Result(Value - 1, Value);
        }

        public ObjectStateList RestoreState(ActionResult oActionResult, object oData, bool isUndo)
        {
            Result r = (Result)oActionResult;
            // With that result, undo sets Value back to 3 and redo to 4; a result not built by
            // Execute fails the cast and throws.
            Value = isUndo ? r.Old : r.New;
            return null;
        }

        public void Refresh(object oData, ObjectStateList oStateList) { }
        public bool CanPaste() { return false; }
        public int Copy(IManagedDocument oDocument, Hashtable oData) { return -1; }
        public ActionResult Cut(IManagedDocument oDocument, int iMacroActionID, string sActionID, Hashtable oData, object oReserved) { return new ActionResult(-1); }
        public ActionResult Paste(IManagedDocument oDocument, int iMacroActionID, string sActionID, Hashtable oData, object oReserved, bool newClonedCopy) { return new ActionResult(-1); }
        public bool CanBeMonitor { get; set; }
    }

    /// <summary>
    /// A second engine in the same assembly.
    /// </summary>
    public class OtherTestEngine : TestEngine
    {
    }
}
