namespace BusinessEngine
{
    /// <summary>
    /// What a business engine returns from Execute, Cut and Paste. The executor keeps it with the
    /// user action and hands it back to the engine's RestoreState on undo and redo, so an engine
    /// derives from it to carry the states it needs.
    /// </summary>
    public class ActionResult
    {
        private int returnCode;

        public ActionResult(int iReturnCode)
        {
            this.returnCode = iReturnCode;
        }

        /// <summary>
        /// 0 (Executor.Constants.EXECUTOR_OK) when the action succeeded.
        /// </summary>
        public int ReturnCode
        {
            get { return this.returnCode; }
        }
    }
}
