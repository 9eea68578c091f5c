namespace CommissioningPJEZ.Common
{
    // Selezione di un item nella toolbox
    public delegate void OnActionDelegate(VarToolBoxRed.Actions action);
    /// <summary>
    /// Raised when a filter changes; it carries no arguments.
    /// </summary>
    public delegate void OnChangedFilterDelegate();
}
