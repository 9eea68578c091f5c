/*
 * Keeps a name-keyed collection of Variable records, each holding a write value and visibility
 * plus a read value and visibility, and copies them to and from an IVarManager. Every lookup, add,
 * remove and update goes through FixName, which drops everything up to the first dot, so
 * "Blocco.Var" and "Var" share one slot. GetFromVarManager adds missing variables and refreshes
 * the selected halves of existing ones. SetToVarManager pushes values back, marking each matched
 * VariableData write as Loaded and read as Updated, and skips names the manager does not know.
 */
using System;
using System.Collections.Generic;
using CommissioningCommon;
namespace CommissioningIR33
{
    public class VarArray
    {
        /// <summary>
        /// Keyed by the FixName form of each name, while each Variable keeps its full Name.
        /// </summary>
        private Dictionary<string, Variable> variables;

        #region Constructor
        public VarArray()
        {
            variables = new Dictionary<string, Variable>();
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Returns the dictionary's live value collection, not a copy. It reflects later adds and
        /// removes, and changing the dictionary while enumerating it throws
        /// InvalidOperationException.
        /// </summary>
        public ICollection<Variable> GetVarList()
        {
            return variables.Values;
        }

        public Variable GetVardata(string varName)
        {
            varName = FixName(varName);
            if (variables.ContainsKey(varName))
                return variables[varName];
            else
                return null;
        }

        /// <summary>
        /// Uses &amp;= so every name is still processed after a miss. The result is true only if
        /// all names were found, and true for an empty list.
        /// </summary>
        public bool SetVisibility(VariableData.VisibilityOption visibility, List<string> varList)
        {
            bool result = true;

            foreach (string varName in varList)
                result &= SetVisibility(visibility, varName);

            return result;
        }

        /// <summary>
        /// Changes only the write visibility, leaving read visibility untouched. Returns false when
        /// the name is not present.
        /// </summary>
        public bool SetVisibility(VariableData.VisibilityOption visibility, string varName)
        {
            Variable vardata = GetVardata(varName);
            if (vardata != null)
            {
                vardata.WVisibility = visibility;
                return true;
            }
            return false;
        }

        /// <summary>
        /// The first variable added under a fixed name wins: after "A.X", adding "B.X" is rejected
        /// and returns false. The stored object keeps its unfixed Name.
        /// </summary>
        public bool AddVariable(Variable var)
        {
            string varName = this.FixName(var.Name);
            if (!this.variables.ContainsKey(varName))
            {
                this.variables.Add(varName, var);
                return true;
            }
            return false;
        }

        public bool RemoveVariable(string varName)
        {
            varName = FixName(varName);
            if (variables.ContainsKey(varName))
            {
                variables.Remove(varName);
                return true;
            }
            return false;
        }

        public bool Contain(string varName)
        {
            varName = FixName(varName);
            return (variables.ContainsKey(varName));
        }

        /// <summary>
        /// Finds the entry by the fixed form of var.Name, then copies the name and the write half
        /// only. The stored Name may change prefix while the key stays the same.
        /// </summary>
        public bool UpdateWVar(string varName, Variable var)
        {
            varName = FixName(var.Name);
            if (variables.ContainsKey(varName))
            {
                Variable v = variables[varName];
                v.Name = var.Name;
                v.WValue = var.WValue;
                v.WVisibility = var.WVisibility;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Read-side counterpart of UpdateWVar; it copies RValue and RVisibility.
        /// </summary>
        public bool UpdateRVar(string varName, Variable var)
        {
            varName = FixName(var.Name);
            if (variables.ContainsKey(varName))
            {
                Variable v = variables[varName];
                v.Name = var.Name;
                v.RValue = var.RValue;
                v.RVisibility = var.RVisibility;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Cuts at the first dot only. "Blocco.Var" gives "Var", "A.B.C" gives "B.C", and a name
        /// without a dot comes back unchanged.
        /// </summary>
        protected string FixName(string varName)
        {
            string varNameFixed;
            int idx = varName.IndexOf('.');// Blocco.Var --> Var, see 2CWs
            if (idx >= 0)
                varNameFixed = varName.Substring(idx + 1);
            else
                varNameFixed = varName;
            return varNameFixed;
        }

        #endregion

        #region Static Public Methods
        /// <summary>
        /// Fills Needed Variable variables with data
        /// </summary>
        /// <param name="varManager"></param>
        /// <param name="read"></param>
        /// <param name="write"></param>
        public static void SetToVarManager(VarArray vars, IVarManager varManager, bool read, bool write)
        {
            VariableData varData;
            foreach (VarArray.Variable nVar in vars.GetVarList())
            {
                // The manager is queried with the full, unfixed name stored in the Variable.
                varData = varManager.GetVarData(nVar.Name);
                // Variabili NV mancanti a partire dalle seguenti versioni debbono essere skippate
                if (varData != null)
                {
                    if (write)
                    {
                        varData.WriteVisibility = nVar.WVisibility;
                        varData.WriteValue = nVar.WValue;
                        varData.WriteStatus = VariableData.WriteStatusOption.Loaded;
                    }
                    if (read)
                    {
                        varData.ReadVisibility = nVar.RVisibility;
                        varData.ReadValue = nVar.RValue;
                        varData.ReadStatus = VariableData.ReadStatusOption.Updated;
                    }
                }
            }
        }

        /// <summary>
        /// Fill Variable Dictionary with data from varManager
        /// </summary>
        /// <param name="varManager"></param>
        public static void GetFromVarManager(IVarManager varManager, VarArray vars, bool read, bool write)
        {
            // A variable new to vars is added with both halves copied, whatever read and write
            // say. For an existing one, only the halves selected by the flags are refreshed.
            // Nothing is ever removed from vars.
            Variable vardata;
            foreach (VariableData varData in varManager.GetVariables().Values)
            {
                if (!vars.Contain(varData.Name))
                {
                    vardata = new Variable(varData.Name, varData.WriteValue, varData.WriteVisibility, varData.ReadValue, varData.ReadVisibility);
                    vars.AddVariable(vardata);
                }
                else
                {
                    vardata = new Variable(varData.Name, varData.WriteValue, varData.WriteVisibility, varData.ReadValue, varData.ReadVisibility);
                    if (write)
                        vars.UpdateWVar(vardata.Name, vardata);
                    if (read)
                        vars.UpdateRVar(vardata.Name, vardata);
                }
            }
        }

        #endregion

        public class Variable
        {
            public string Name;
            public int WValue;
            public VariableData.VisibilityOption WVisibility;
            public int RValue;
            public VariableData.VisibilityOption RVisibility;

            /// <summary>
            /// Single-value form: the read and write halves start identical.
            /// </summary>
            public Variable(string name, int value, VariableData.VisibilityOption visibility)
            {
                this.Name = name;

                this.WValue = value;
                this.WVisibility = visibility;
                this.RValue = value;
                this.RVisibility = visibility;
            }

            public Variable(string name, int wValue, VariableData.VisibilityOption wVisibility,
                int rValue, VariableData.VisibilityOption rVisibility)
            {
                this.Name = name;

                this.WValue = wValue;
                this.WVisibility = wVisibility;
                this.RValue = rValue;
                this.RVisibility = rVisibility;
            }

            /// <summary>
            /// Every field is a value type or a string, so the copy shares no mutable state with
            /// the original.
            /// </summary>
            public Variable Clone()
            {
                return new Variable(Name, WValue, WVisibility, RValue, RVisibility);
            }
        }
    }
}
