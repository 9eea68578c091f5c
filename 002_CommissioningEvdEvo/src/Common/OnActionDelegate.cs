namespace CommissioningEvdEvo.Common
{
    #region [Namespace References]
    using System;
    #endregion
    
    /// <summary>
    /// Action delegate.
    /// </summary>
    /// <param name="action">Toolbox action.</param>
    public delegate void OnActionDelegate(VarToolBoxRed.Actions action);
}
