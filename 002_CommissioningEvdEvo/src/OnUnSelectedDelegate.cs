namespace CommissioningEvdEvo
{
    #region [Namespace References]
    #endregion

    /// <summary>
    /// Unselected delegate.
    /// </summary>
    public delegate void OnUnSelectedDelegate();
}
