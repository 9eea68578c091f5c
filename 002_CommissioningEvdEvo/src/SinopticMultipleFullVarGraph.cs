using CommissioningCommon.Controls;

namespace CommissioningEvdEvo
{
    /// <summary>
    /// The graph of the synoptic page's Graphics view: the shared graph of several variables.
    /// </summary>
    public class SinopticMultipleFullVarGraph : MultipleFullVarGraph
    {
    }
}
