using BusinessEngine;

namespace Executor
{
    /// <summary>
    /// One executed step of a user action: the business engine that ran it, the macro action id,
    /// the engine action and the result the engine returned, which it needs again to restore the
    /// state on undo and redo.
    /// </summary>
    public class UserActionItem
    {
        private string businessEngine;
        private int actionID;
        private string action;
        private ActionResult actionResult;

        public UserActionItem(string sBusinessEngine, int iActionID, string sAction, ActionResult oActionResult)
        {
            this.businessEngine = sBusinessEngine;
            this.actionID = iActionID;
            this.action = sAction;
            this.actionResult = oActionResult;
        }

        public string BusinessEngine
        {
            get { return this.businessEngine; }
        }

        public string Action
        {
            get { return this.action; }
        }

        public ActionResult ActionResult
        {
            get { return this.actionResult; }
        }
    }
}
