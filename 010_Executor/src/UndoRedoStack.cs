using System.Collections.Generic;

namespace Executor
{
    /// <summary>
    /// The undo and redo history of one context and document (or of the whole application when
    /// undo/redo is not document based). Undo takes the newest action of the undo side and moves it
    /// to the redo side; redo moves it back.
    /// </summary>
    public class UndoRedoStack
    {
        private int lastActionID;
        private List<UserAction> undoList = new List<UserAction>();
        private List<UserAction> redoList = new List<UserAction>();

        /// <summary>
        /// Reserves the id of the next user action.
        /// </summary>
        public int GetNewActionID()
        {
            this.lastActionID++;
            return this.lastActionID;
        }

        /// <summary>
        /// Puts the action on top of the undo side. The executor pushes the same action again after
        /// every step of a transaction: an action already on the stack (same id) is kept once, on
        /// top. A new action makes the redo side void unless keepRedo is set.
        /// </summary>
        public void Push(UserAction oUserAction, bool keepRedo)
        {
            this.undoList.RemoveAll(delegate(UserAction a) { return a.ActionID == oUserAction.ActionID; });
            this.undoList.Add(oUserAction);
            if (!keepRedo)
                this.redoList.Clear();
        }

        public UserAction PopUndo()
        {
            return Move(this.undoList, this.redoList);
        }

        public UserAction PopRedo()
        {
            return Move(this.redoList, this.undoList);
        }

        private static UserAction Move(List<UserAction> from, List<UserAction> to)
        {
            if (from.Count == 0)
                return null;

            UserAction oUserAction = from[from.Count - 1];
            from.RemoveAt(from.Count - 1);
            to.Add(oUserAction);
            return oUserAction;
        }

        /// <summary>
        /// The action that the next undo (isUndo true) or redo would take, or null.
        /// </summary>
        public UserAction PreviewUndoRedoAction(bool isUndo)
        {
            List<UserAction> list = isUndo ? this.undoList : this.redoList;
            return list.Count == 0 ? null : list[list.Count - 1];
        }

        /// <summary>
        /// Drops the action with this id from both sides.
        /// </summary>
        public void Remove(int iActionID)
        {
            this.undoList.RemoveAll(delegate(UserAction a) { return a.ActionID == iActionID; });
            this.redoList.RemoveAll(delegate(UserAction a) { return a.ActionID == iActionID; });
        }

        public void ClearAll()
        {
            this.undoList.Clear();
            this.redoList.Clear();
        }

        public bool CanUndo
        {
            get { return this.undoList.Count > 0; }
        }

        public bool CanRedo
        {
            get { return this.redoList.Count > 0; }
        }

        /// <summary>
        /// A copy of the undo side, oldest action first.
        /// </summary>
        public List<UserAction> ActionsList
        {
            get { return new List<UserAction>(this.undoList); }
        }
    }
}
