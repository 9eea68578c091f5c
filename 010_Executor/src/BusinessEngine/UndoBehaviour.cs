namespace BusinessEngine
{
    /// <summary>
    /// How the executor records a business engine action: undoable, not recorded, or not
    /// recorded and the whole history of the context and document cleared.
    /// </summary>
    public enum UndoBehaviour
    {
        undoable,
        notUndoable,
        notUndoableAndForceCleanAll
    }
}
