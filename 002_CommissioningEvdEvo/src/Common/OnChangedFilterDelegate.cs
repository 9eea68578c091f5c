namespace CommissioningEvdEvo.Common
{
    #region [Namespace References]
    #endregion
    
    /// <summary>
    /// Changed filter delegate.
    /// </summary>
    public delegate void OnChangedFilterDelegate();
}
