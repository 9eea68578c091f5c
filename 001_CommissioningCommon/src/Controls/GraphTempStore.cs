using System.Collections.Generic;
using System.Drawing;

namespace CommissioningCommon
{
    /// <summary>
    /// The history of one curve of a MultipleFullVarGraph, kept while the graph is closed: its
    /// variable, its points (x = sample counter, y = shown value), the next x and its colour.
    /// </summary>
    public class GraphTempStore
    {
        private readonly IVarManager varManager;

        public GraphTempStore(IVarManager varManager)
        {
            this.varManager = varManager;
        }

        public string VarName { get; set; } = "";
        /// <summary>The x of the next sample.</summary>
        public double Counter { get; set; }
        public List<PointF> PointList { get; } = new List<PointF>();
        public Color Color { get; set; } = Color.Black;
    }
}
