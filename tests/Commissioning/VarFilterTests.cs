/*
 * Builds a VarFilter over three variables and one category, then checks that the category, access
 * level and text filters narrow the list and that ResetFilters clears them.
 */
using System.Collections.Generic;
using CommissioningCommon;
using Xunit;

namespace Tests.Commissioning
{
    public class VarFilterTests
    {
        private static VariableData Var(string name, string description, int level)
        {
            return new VariableData { Name = name, Description = description, AccessLevel = level, Address = 1 };
        }

        [Fact]
        public void FiltersByCategoryTextAndAccessLevel()
        {
            var vars = new Dictionary<string, VariableData>
            {
                { "St", Var("St", "Set point", 3) },
                { "dF", Var("dF", "Defrost interval", 3) },
                { "PS", Var("PS", "Password", 1) },
            };
            var cats = new Dictionary<string, Category>
            {
                { "Control", new Category { Name = "Control", Variables = new List<string> { "St", "PS" } } },
            };
            IVarFilter filter = new VarFilter(vars, cats);

            // With no filter set, the result is null rather than the full list.
            Assert.Null(filter.GetFiltered());

            filter.Category = "Control";
            Assert.Equal(new[] { "St", "PS" }, filter.GetFiltered());

            // Level 2 keeps St (level 3) and drops PS (level 1).
            filter.AccessLevel = 2;
            Assert.Equal(new[] { "St" }, filter.GetFiltered());

            filter.ResetFilters();
            // After the reset the search runs over all variables. Lower-case "defrost" matches dF
            // through its description "Defrost interval", not through its name.
            filter.Contain = "defrost";
            Assert.Equal(new[] { "dF" }, filter.GetFiltered());
        }
    }
}
