using ObjectStore.state;

namespace Executor
{
    /// <summary>
    /// Raised by the executor after each Execute, Undo and Redo with the action name ("SYSTEM-UNDO"
    /// and "SYSTEM-REDO" for the last two), the document and the data of the call.
    /// </summary>
    public delegate void AfterExecuteDelegate(string sAction, IManagedDocument oDocument, object oData);
}
