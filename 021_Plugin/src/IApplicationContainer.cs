using ObjectStore.log;

namespace Plugin
{
    /// <summary>
    /// What the application gives the plug-ins: its log, used by a plug-in that has no log of its
    /// own.
    /// </summary>
    public interface IApplicationContainer
    {
        LogWrapper Logger { get; }
    }
}
