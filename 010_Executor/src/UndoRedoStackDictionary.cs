using System.Collections.Generic;

namespace Executor
{
    /// <summary>
    /// The undo/redo stacks of one context, by document index (Constants.GLOBAL_UNDOREDO for no
    /// document).
    /// </summary>
    public class UndoRedoStackDictionary : Dictionary<int, UndoRedoStack>
    {
    }
}
