/*
 * Declares two callback signatures: one receiving a VarToolBoxRed.Actions value, one
 * parameterless.
 */
namespace CommissioningMPXPro.Common
{
    public delegate void OnActionDelegate(VarToolBoxRed.Actions action);
    public delegate void OnChangedFilterDelegate();
}
