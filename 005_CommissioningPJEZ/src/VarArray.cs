/*
 * Holds a set of named integer variables, each with a read value, a write value and a visibility
 * for each side, keyed by the part of the name after the first dot. Every lookup, add, remove and
 * update first passes the name through FixName, so "Unit.Speed" and "Speed" reach the same entry.
 * The two static methods copy data between such a set and an IVarManager: SetToVarManager pushes
 * values out, and GetFromVarManager pulls them in and adds any names not yet held.
 */
using System;
using System.Collections.Generic;
using CommissioningCommon;

namespace CommissioningPJEZ
{
    public class VarArray
    {
        /// <summary>
        /// Keys are names after FixName, and values are the Variable objects themselves, so changes
        /// made through a Variable returned by GetVardata show up here.
        /// </summary>
        private Dictionary<string, Variable> variables;

        public VarArray()
        {
            variables = new Dictionary<string, Variable>();
        }

        public int Count
        {
            get { return variables.Count; }
        }

        /// <summary>
        /// Returns the dictionary's live value view rather than a copy, so adding or removing
        /// variables while enumerating it invalidates the enumeration.
        /// </summary>
        public ICollection<Variable> GetVarList()
        {
            return variables.Values;
        }

        /// <summary>
        /// Returns null when the fixed name is not held.
        /// </summary>
        public Variable GetVardata(string varName)
        {
            string fixedName = FixName(varName);
            if(variables.ContainsKey(fixedName))
            {
                return variables[fixedName];
            }
            return null;
        }

        /// <summary>
        /// Uses &amp;= rather than &amp;&amp; so every name is tried even after a miss. The result
        /// is true only if all names were found, and an empty list gives true.
        /// </summary>
        public bool SetVisibility(VariableData.VisibilityOption visibility, List<string> varList)
        {
            bool success = true;
            foreach (string varName in varList)
            {
                success &= SetVisibility(visibility, varName);
            }
            return success;
        }

        public bool SetVisibility(VariableData.VisibilityOption visibility, string varName)
        {
            Variable variable = GetVardata(varName);
            if (variable != null)
            {
                variable.WVisibility = visibility;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Names that collide after fixing are rejected and the stored entry is kept. For example,
        /// "A.X" is added under key "X", and a later "B.X" returns false.
        /// </summary>
        public bool AddVariable(Variable var)
        {
            string name = FixName(var.Name);
            if (!variables.ContainsKey(name))
            {
                variables.Add(name, var);
                return true;
            }
            return false;
        }

        public bool RemoveVariable(string varName)
        {
            string name = FixName(varName);
            if (variables.ContainsKey(name))
            {
                variables.Remove(name);
                return true;
            }
            return false;
        }

        public bool Contain(string varName)
        {
            string name = FixName(varName);
            return variables.ContainsKey(name);			
        }

        /// <summary>
        /// The key comes from var.Name, not varName. Only the name and both values are copied onto
        /// the stored object, and its visibilities are not touched here.
        /// </summary>
        public bool UpdateVar(string varName, Variable var)
        {
            string name = FixName(var.Name);
            if (variables.ContainsKey(name))
            {
                Variable varToUpdate = variables[name];
                varToUpdate.Name = var.Name;
                varToUpdate.RValue = var.RValue;
                varToUpdate.WValue = var.WValue;
                return true;
            }
            return false;
        }

        public bool Clear()
        {
            variables.Clear();
            return true;
        }

        /// <summary>
        /// Strips everything up to and including the first dot: "Group.Speed" gives "Speed",
        /// "a.b.c" gives "b.c", and a name without a dot is returned unchanged. varName must not be
        /// null, because IndexOf on null throws.
        /// </summary>
        protected string FixName(string varName)
        {
            string fixedName;
            int dotIndex = varName.IndexOf('.');
            if (dotIndex >= 0)
            {
                fixedName = varName.Substring(dotIndex + 1);
            }
            else
            {
                fixedName = varName;
            }
            return fixedName;
        }

        /// <summary>
        /// Each variable is looked up in the manager by its full Name, and names the manager does
        /// not know are skipped. The write side is marked Changed and the read side Valid, so each
        /// flag also sets the status of the side it copies.
        /// </summary>
        public static void SetToVarManager(VarArray vars, IVarManager varManager, bool read, bool write)
        {
            VariableData varData;
            foreach (Variable var in vars.GetVarList())
            {
                varData = varManager.GetVarData(var.Name);
                if (varData != null)
                {
                    if (write)
                    {
                        varData.WriteVisibility = var.WVisibility;
                        varData.WriteValue = var.WValue;
                        //If we are chaning the variables, we change the State to, as the State needs to be changed for the WriteValue to be updated within PJEZ
                        varData.WriteStatus = VariableData.WriteStatusOption.Changed;
                    }
                    if (read)
                    {
                        varData.ReadVisibility = var.RVisibility;
                        varData.ReadValue = var.RValue;
                        varData.ReadStatus = VariableData.ReadStatusOption.Valid;
                    }
                }
            }
        }

        /// <summary>
        /// Names the manager has but the set lacks are added with both values and both
        /// visibilities, whatever the flags say. For names already held, only the sides asked for
        /// take the manager's value and the other side keeps the existing one. With read and write
        /// both false, an existing entry is left unchanged.
        /// </summary>
        public static void GetFromVarManager(IVarManager varManager, VarArray vars, bool read, bool write)
        {
            foreach (VariableData varData in varManager.GetVariables().Values)
            {
                if (!vars.Contain(varData.Name))
                {
                    Variable newVar = new Variable(varData.Name, varData.ReadValue, varData.WriteValue, varData.ReadVisibility, varData.WriteVisibility);
                    vars.AddVariable(newVar);
                }
                else
                {
                    Variable existing = vars.GetVardata(varData.Name);
                    Variable newVar = new Variable(varData.Name, read ? varData.ReadValue : existing.RValue, write ? varData.WriteValue : existing.WValue, varData.ReadVisibility, varData.WriteVisibility);
                    if (write)
                    {
                        vars.UpdateVar(newVar.Name, newVar);
                    }
                    if (read)
                    {
                        vars.UpdateVar(newVar.Name, newVar);
                    }
                }
            }
        }

        /// <summary>
        /// Plain holder for one variable's name, values and visibilities.
        /// </summary>
        public class Variable
        {
            private string name;
            private int rValue;
            private int wValue;
            private VariableData.VisibilityOption rVisibility;
            private VariableData.VisibilityOption wVisibility;

            /// <summary>
            /// Leaves both visibilities at the enum's default value.
            /// </summary>
            public Variable(string name, int rValue, int wValue)
            {
                this.name = name;
                this.rValue = rValue;
                this.wValue = wValue;
            }

            public Variable(string name, int rValue, int wValue, VariableData.VisibilityOption rVisibility, VariableData.VisibilityOption wVisibility)
                :this(name,rValue,wValue)
            {
                this.rVisibility = rVisibility;
                this.wVisibility = wVisibility;
            }

            public string Name
            {
                get { return name; }
                set { name = value; }
            }

            public int RValue
            {
                get { return rValue; }
                set { rValue = value; }
            }

            public int WValue
            {
                get { return wValue; }
                set { wValue = value; }
            }

            public VariableData.VisibilityOption RVisibility
            {
                get { return rVisibility; }
                set { rVisibility = value; }
            }

            public VariableData.VisibilityOption WVisibility
            {
                get { return wVisibility; }
                set { wVisibility = value; }
            }

            /// <summary>
            /// Builds a separate Variable with the same five fields, so changing the copy does not
            /// affect the entry stored in a VarArray.
            /// </summary>
            public Variable Clone()
            {
                return new Variable(Name, rValue, wValue, rVisibility, wVisibility);
            }
        }
    }
}
