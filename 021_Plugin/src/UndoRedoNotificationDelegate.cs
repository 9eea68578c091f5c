namespace Plugin
{
    /// <summary>
    /// Raised at the begin and end of an undo/redo and when its change data arrive.
    /// </summary>
    public delegate void UndoRedoNotificationDelegate();
}
