using System;
using System.Collections.Generic;

namespace CommissioningCommon
{
    /// <summary>The filter a VarManager applies to the list of its variables.</summary>
    public interface IVarFilter
    {
        /// <summary>Name of the category to show, "" for all.</summary>
        string Category { get; set; }
        /// <summary>Text that the name or the description must contain, "" for any.</summary>
        string Contain { get; set; }
        /// <summary>Only the variables marked for plotting (Graphed) that can be drawn in a graph.</summary>
        bool FilterGraphics { get; set; }
        /// <summary>Access level of the user: only variables of this level or a higher number are shown.</summary>
        int AccessLevel { get; set; }
        /// <summary>Names of the variables that pass, in the variables' order; null when nothing filters.</summary>
        List<string> GetFiltered();
        /// <summary>Clears category, text and graph filters (the access level stays).</summary>
        void ResetFilters();
    }

    public class VarFilter : IVarFilter
    {
        private readonly Dictionary<string, VariableData> vars;
        private readonly Dictionary<string, Category> categories;

        public VarFilter(Dictionary<string, VariableData> vars, Dictionary<string, Category> categories)
        {
            this.vars = vars;
            this.categories = categories;
        }

        public string Category { get; set; } = "";
        public string Contain { get; set; } = "";
        public bool FilterGraphics { get; set; }
        /// <summary>Without the super-parameters (the variables whose values are a list of options):
        /// the Commissioning page's categories are those of its other parameters.</summary>
        public bool FilterSuperPars { get; set; }
        public int AccessLevel { get; set; }

        public void ResetFilters()
        {
            Category = "";
            Contain = "";
            FilterGraphics = false;
            FilterSuperPars = false;
        }

        public List<string> GetFiltered()
        {
            bool byCategory = !string.IsNullOrEmpty(Category);
            bool byText = !string.IsNullOrEmpty(Contain);
            if (!byCategory && !byText && !FilterGraphics && !FilterSuperPars && AccessLevel <= 0)
            {
                return null;
            }

            List<string> inCategory = null;
            if (byCategory)
            {
                Category cat;
                inCategory = categories.TryGetValue(Category, out cat) ? cat.Variables : new List<string>();
            }

            List<string> result = new List<string>();
            foreach (VariableData var in vars.Values)
            {
                if (inCategory != null && !inCategory.Contains(var.Name)) continue;
                if (var.AccessLevel < AccessLevel) continue;
                if (byText && !ContainsText(var.Name) && !ContainsText(var.Description)) continue;
                if (FilterGraphics && !(var.Graphed && IsGraphic(var))) continue;
                if (FilterSuperPars && var.ValueOptions.Count > 0) continue;
                result.Add(var.Name);
            }
            return result;
        }

        private bool ContainsText(string text)
        {
            return text != null && text.IndexOf(Contain, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        /// <summary>A graph draws the numeric values that the device has an address for.</summary>
        private static bool IsGraphic(VariableData var)
        {
            return var.Address >= 0 &&
                (var.Type == VariableData.VarType.Analog || var.Type == VariableData.VarType.Digital || var.Type == VariableData.VarType.Integer);
        }
    }
}
