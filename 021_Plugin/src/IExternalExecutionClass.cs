using ObjectStore.state;

namespace Plugin
{
    /// <summary>
    /// A class that runs a notify action of exectype INTERNAL (a class of the plug-in framework's
    /// assembly) or EXTERNAL (a class of the assembly named by the action's lib). ExecuteAction
    /// returns Executor.Constants.EXECUTOR_OK on success.
    /// </summary>
    public interface IExternalExecutionClass
    {
        void Reset();
        int ExecuteAction(IPluginManager pluginManager, IBusinessAction action, IManagedDocument document, object data, string targetPlugin);
    }
}
