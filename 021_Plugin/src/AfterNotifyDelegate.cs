using ObjectStore.state;

namespace Plugin
{
    /// <summary>
    /// Raised by a plug-in after Notify, with the action, the document and the data of the call.
    /// </summary>
    public delegate void AfterNotifyDelegate(string sAction, IManagedDocument oDocument, object oData);
}
