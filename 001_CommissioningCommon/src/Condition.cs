/*
 * Holds one comparison between a variable and a second operand, and renders it as readable text.
 * Each second operand (a and b) is either a variable name or a numeric constant, and its setters
 * keep only one of the two active. ToString picks the constant when it is not NaN, and the name
 * otherwise.
 */
using System;

namespace CommissioningCommon
{
    [Serializable()]
    public class Condition : ICondition
    {
        #region Private members
        private IVarManager varManager;

        private string name = "";
        private string varName1 = "";
        private ConditionOpType op = ConditionOpType.Equal;

        /// <summary>
        /// The b operands are read only by Between and OutOf, where they give the second bound.
        /// </summary>
        private string varName2a = "";
        private string varName2b = "";
        /// <summary>
        /// NaN means there is no constant, so the operand falls back to its variable name.
        /// </summary>
        private double const2a = double.NaN;
        private double const2b = double.NaN;
        #endregion

        public Condition(string name, IVarManager varManager)
        {
            this.name = name;
            this.varManager = varManager;   
        }

        #region Public properties
        public string Name 
        {
            get { return name; }
        }
        public string VarName1
        {
            get { return varName1; }
            set { varName1 = value; }
        }
        public ConditionOpType Op
        {
            get { return op; }
            set { op = value; }
        }
        public string VarName2a
        {
            get { return varName2a; }
            set
            {
                varName2a = value;
                // An empty name does not clear the constant, so assigning "" leaves any constant
                // in place.
                if (varName2a != "")
                {
                    const2a = double.NaN;
                }
            }
        }
        public string VarName2b
        {
            get { return varName2b; }
            set
            {
                varName2b = value;
                if (varName2b != "")
                {
                    const2b = double.NaN;
                }
            }
        }
        public double Const2a
        {
            get { return const2a; }
            set
            {
                const2a = value;
                // Assigning NaN leaves the variable name untouched; only a real number switches
                // the operand to a constant.
                if (!Double.IsNaN(const2a))
                {
                    varName2a = "";
                }
            }
        }
        public double Const2b
        {
            get { return const2b; }
            set
            {
                const2b = value;
                if (!Double.IsNaN(const2b))
                {
                    varName2b = "";
                }
            }
        }
        public override string ToString()
        {
            String str2a;
            String str2b;

            // Constants are formatted with the current culture, so 2.5 may print as 2,5.
            if (!Double.IsNaN(Const2a)) str2a = Const2a.ToString();
            else str2a = varName2a;
            if (!Double.IsNaN(Const2b)) str2b = Const2b.ToString();
            else str2b = varName2b;

            String expression = "";
            switch (op)
            {
                case ConditionOpType.Equal:
                    expression = varName1 + " = " + str2a;
                    break;
                case ConditionOpType.Disequal:
                    expression = varName1 + " <> " + str2a;
                    break;
                case ConditionOpType.Greater:
                    expression = varName1 + " > " + str2a;
                    break;
                case ConditionOpType.GreaterEqual:
                    expression = varName1 + " >= " + str2a;
                    break;
                case ConditionOpType.Lesser:
                    expression = varName1 + " < " + str2a;
                    break;
                case ConditionOpType.LesserEqual:
                    expression = varName1 + " <= " + str2a;
                    break;
                // Both bounds are exclusive: with VarName1 "T", Const2a 10 and Const2b 20 this
                // gives "T > 10 and T < 20".
                case ConditionOpType.Between:
                    expression = varName1 + " > " + str2a + " and " + varName1 + " < " + str2b;
                    break;
                // With the same values this gives "T < 10 or T > 20", so the bounds themselves
                // fall in neither case.
                case ConditionOpType.OutOf:
                    expression = varName1 + " < " + str2a + " or " + varName1 + " > " + str2b;
                    break;
                case ConditionOpType.Changed:
                    expression = varName1 +" changed";
                    break;
                // Any operator not listed above is shown as "N.A.".
                default:
                    expression = "N.A.";
                    break;
            }

            return expression;
        }
        #endregion

    }
}
