namespace CommissioningCommon
{
    /// <summary>State of the watching (sampling) of the variables.</summary>
    public enum WatchStatus
    {
        Stopped = 0,
        STOP = Stopped,
        Idle = Stopped,
        wsNoWatching = Stopped,

        Running = 1,
        RUN = Running,

        Paused = 2,
        Stepping = 3,
        REPLAY = 4,
        /// <summary>Stopped by the program, e.g. when the device went offline.</summary>
        AutomaticallyStopped = 5,
        wsAbortedError = 6,
    }

    /// <summary>Comparison of a condition between a variable and a variable or constant.</summary>
    public enum ConditionOpType
    {
        Equal,
        Disequal,
        Greater,
        GreaterEqual,
        Lesser,
        LesserEqual,
        Between,
        OutOf,
        Changed,
    }

    /// <summary>A condition on the watched variables (see Condition).</summary>
    public interface ICondition
    {
    }

    /// <summary>The current watch of a VarManager.</summary>
    public interface IWatch
    {
    }

    /// <summary>Codes of IDriver.Sampled_Variable_Control, as the MPXPro VarManager names them.</summary>
    public enum Sampled : byte
    {
        Sampled_Restart = 1,
        Sampled_Remove_All = 3,
    }

    /// <summary>Codes of IDriver.Sampled_Variable_Control, as the PJEZ VarManager names them.</summary>
    public enum SampleCommand : byte
    {
        Start = 1,
        ClearAll = 3,
    }

    /// <summary>Codes of IDriver.Virtualized_Variable_Control, as the MPXPro VarManager names them.</summary>
    public enum Virtualized : byte
    {
        Virtualized_Enable = 1,
        Virtualized_Disable = 2,
        Virtualized_Enable_Clear = 3,
    }

    /// <summary>Codes of IDriver.Virtualized_Variable_Control, as the PJEZ VarManager names them.</summary>
    public enum VirtualizeCommand : byte
    {
        Start = 1,
        Maintain = 2,
        ClearAll = 3,
    }

    public delegate void OnNewSampleArrivedDelegate(int timeSample);
    public delegate void OnNewEventSampleArrivedDelegate();
    public delegate void OnChangeFilterDelegate();
    public delegate void OnConnectedDelegate();
    public delegate void OnDisconnectedDelegate();
    public delegate void OnErrorConnectingDelegate(int err);
}
