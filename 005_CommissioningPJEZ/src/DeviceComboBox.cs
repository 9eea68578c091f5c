namespace CommissioningPJEZ
{
    /// <summary>
    /// Eventi sui Controlli
    /// </summary>
    public delegate void OnSelectedDelegate(string model, bool userAction);
    /// <summary>
    /// Raised when a selection is cleared; it carries no arguments.
    /// </summary>
    public delegate void OnUnSelectedDelegate();
}
