using System.Collections.Generic;

using ObjectStore.state;

namespace Executor
{
    /// <summary>
    /// What one user action did: the steps executed under one macro action id, undone and redone
    /// together. Context and DocumentRef tell where it ran; UserActionID is the caller's own id
    /// (DICT_DATA["ACTION_ID"]), Description the text shown for it.
    /// </summary>
    public class UserAction
    {
        private int actionID;
        private string context = string.Empty;
        private GenericItemReference documentRef;
        private string userActionID = string.Empty;
        private string description = string.Empty;
        private List<UserActionItem> userActionItems = new List<UserActionItem>();

        public UserAction(int iActionID)
        {
            this.actionID = iActionID;
        }

        /// <summary>
        /// The macro action id given by the stack (UndoRedoStack.GetNewActionID).
        /// </summary>
        public int ActionID
        {
            get { return this.actionID; }
        }

        public string Context
        {
            get { return this.context; }
            set { this.context = value; }
        }

        public GenericItemReference DocumentRef
        {
            get { return this.documentRef; }
            set { this.documentRef = value; }
        }

        public string UserActionID
        {
            get { return this.userActionID; }
            set { this.userActionID = value; }
        }

        public string Description
        {
            get { return this.description; }
            set { this.description = value; }
        }

        public void Add(UserActionItem oItem)
        {
            this.userActionItems.Add(oItem);
        }

        public bool IsEmpty
        {
            get { return this.userActionItems.Count == 0; }
        }

        /// <summary>
        /// The steps in the order they were executed.
        /// </summary>
        public List<UserActionItem> UserActionItems
        {
            get { return this.userActionItems; }
        }
    }
}
