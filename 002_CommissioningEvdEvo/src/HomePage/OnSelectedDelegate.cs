namespace CommissioningEvdEvo.HomePage
{
    #region [Namespace References]
    #endregion

    /// <summary>
    /// Selected delegate.
    /// </summary>
    /// <param name="model">Model.</param>
    public delegate void OnSelectedDelegate(string model);
}
