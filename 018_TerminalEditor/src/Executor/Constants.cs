namespace Executor
{
    /// <summary> 
    /// This class contains the constants for undo and redo commands.
    /// </summary>
    public class Constants
    {
        // Executor constant, for undo and redo.
        #region eXECUTOR
        /// <summary>
        /// The value of a successful execution.
        /// </summary>
        public static readonly int EXECUTOR_OK = 0;
        
        /// <summary>
        /// In the Execution mode, what value of Undo/Redo means when Executor is unknow.
        /// </summary>
        public static readonly int EXECUTOR_UNKNOWN = -1;
        
        /// <summary>
        /// With this value the Undo/Redo properties of MainWindowController have meaning.
        /// </summary>
        public static readonly int GLOBAL_UNDOREDO = -1;
        #endregion
    }
}
