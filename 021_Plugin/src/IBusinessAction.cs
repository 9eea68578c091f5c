using System.Collections;

namespace Plugin
{
    /// <summary>
    /// A notify action of a plug-in, as its configuration's NotifyActions/action node describes it:
    /// run by a method of the target plug-in, by an internal or external execution class, by
    /// another plug-in, or composed of sub actions.
    /// </summary>
    public interface IBusinessAction
    {
        bool isValid { get; }
        bool isComposed { get; }
        /// <summary>The sub actions (IBusinessAction) of a composed action.</summary>
        ICollection SubActions { get; }
        string ID { get; }
        string TargetBE { get; }
        string TargetPI { get; }
        bool isInternalMethodExec { get; }
        bool isInternalClassExec { get; }
        bool isExternalClassExec { get; }
        string Method { get; }
        string Class { get; }
        string Lib { get; }
        bool ExitOnErr { get; }
    }
}
