namespace CommissioningEvdEvo
{
    #region [Namespace References]
    #endregion

    /// <summary>
    /// Selected delegate.
    /// </summary>
    /// <param name="model">Model.</param>
    /// <param name="userAction">User action.</param>
    public delegate void OnSelectedDelegate(string model, bool userAction);
}
