using System;
using System.Collections.Generic;
using CommissioningCommon;

namespace CommissioningMPXPro
{
    /// <summary>
    /// Holds one bank's variables keyed by the name after the first '.', so "Variable.X" and "X"
    /// refer to the same entry.
    /// </summary>
    public class VarArray
    {
        /// <summary>
        /// Each variable keeps two sides: W* is the value to be written to the controller, R* is
        /// what was last read or uploaded.
        /// </summary>
        public class Variable
        {
            public string Name;
            public int WValue;
            public VariableData.VisibilityOption WVisibility;
            public VariableData.UploadabilityOption WUploadability;
            public VariableData.FirstStartupOption WFirstStartup;
            public int RValue;
            public VariableData.VisibilityOption RVisibility;
            public VariableData.UploadabilityOption RUploadability;
            public VariableData.FirstStartupOption RFirstStartup;

            /// <summary>
            /// Starts with the write side equal to the read side, so a variable built this way does
            /// not count as modified.
            /// </summary>
            public Variable(string name, int value,
                VariableData.VisibilityOption visibility,
                VariableData.UploadabilityOption uploadability, 
                VariableData.FirstStartupOption firstStartup)
            {
                this.Name = name;
                this.WValue = value;
                this.WVisibility = visibility;
                this.WUploadability = uploadability;
                this.WFirstStartup = firstStartup;
                this.RValue = value;
                this.RVisibility = visibility;
                this.RUploadability = uploadability;
                this.RFirstStartup = firstStartup;
            }
            public Variable(string name,
                int wValue,
                VariableData.VisibilityOption wVisibility,
                VariableData.UploadabilityOption wUploadability,
                VariableData.FirstStartupOption wFirstStartup,
                int rValue,
                VariableData.VisibilityOption rVisibility,
                VariableData.UploadabilityOption rUploadability,
                VariableData.FirstStartupOption rFirstStartup)
            {
                this.Name = name;
                this.WValue = wValue;
                this.WVisibility = wVisibility;
                this.WUploadability = wUploadability;
                this.WFirstStartup = wFirstStartup;
                this.RValue = rValue;
                this.RVisibility = rVisibility;
                this.RUploadability = rUploadability;
                this.RFirstStartup = rFirstStartup;
            }
            /// <summary>
            /// Gives a separate Variable object with the same fields, so changing the clone leaves
            /// this one untouched.
            /// </summary>
            public Variable Clone()
            {
                return new Variable(Name, WValue, WVisibility, WUploadability, WFirstStartup, RValue, RVisibility, RUploadability, RFirstStartup);
            }
        }
         
        /// <summary>
        /// The key is the name after FixName, while Variable.Name keeps whatever was passed in,
        /// which may still carry a prefix.
        /// </summary>
        private Dictionary<string, Variable> variables;

        public VarArray()
        {
            variables = new Dictionary<string, Variable>();
        }
        // The part before '.' is the type of variable, in our case always 'Variable'.
        protected string FixName(string varName)
        {
            string realName;
            // Only the first '.' is used: "Variable.A.B" becomes "A.B". A name that starts with
            // '.' becomes the text after it, and a name that ends with '.' becomes an empty key.
            int length = varName.IndexOf('.');
            if (length >= 0)
            {
                realName = varName.Substring(length + 1); // use part after '.'
            }
            else
            {
                realName = varName;
            }
            return realName;
        }

        public ICollection<Variable> GetVarList()
        {
            // This is the dictionary's live value collection, not a copy. Adding or removing
            // variables while enumerating it throws.
            return variables.Values;
        }
        public Variable GetVardata(string varName)
        {
            string realName = FixName(varName);
            if (variables.ContainsKey(realName))
            {
                return variables[realName];
            }
            return null;
        }

        #region DataManipulation

        #region WVariable
        /// <summary>
        /// This function sets the visibility for multiple variables
        /// </summary>
        /// <param name="visibility">New visibility value</param>
        /// <param name="varList">A list of variables which will change visibility</param>
        /// <returns>Return true if succeeded</returns>
        public bool SetVisibility(VariableData.VisibilityOption visibility, List<string> varList)
        {
            // Despite its name this is true only if every name was found. Every name is still
            // tried after one fails, and an empty list gives true.
            bool error = true;
            foreach (string varName in varList)
            {
                error &= SetVisibility(visibility, varName);
            }
            return error;
        }
        /// <summary>
        /// This function sets a new visibility for a variable
        /// </summary>
        /// <param name="visibility">New visibility value</param>
        /// <param name="varName">Variable name</param>
        /// <returns>Return true if succeeded</returns>
        public bool SetVisibility(VariableData.VisibilityOption visibility, string varName)
        {
            Variable var = GetVardata(varName);
            if (var != null)
            {
                var.WVisibility = visibility;
                return true;
            }
            return false;
        }

        /// <summary>
        /// This function sets the uploadability for multiple variables
        /// </summary>
        /// <param name="uploadability">New uploadability value</param>
        /// <param name="varList">A list of variables which will change uploadability</param>
        /// <returns>Return true if succeeded</returns>
        public bool SetUploadability(VariableData.UploadabilityOption uploadability, List<string> varList)
        {
            // True only if every name was found. Missing names do not stop the loop.
            bool error = true;
            foreach (string varName in varList)
            {
                error &= SetUploadability(uploadability, varName);
            }
            return error;
        }
        /// <summary>
        /// This function sets a new uploadability for a variable
        /// </summary>
        /// <param name="uploadability">New uploadability value</param>
        /// <param name="varName">Variable name</param>
        /// <returns>Return true if succeeded</returns>
        public bool SetUploadability(VariableData.UploadabilityOption uploadability, string varName)
        {
            Variable var = GetVardata(varName);
            if (var != null)
            {
                var.WUploadability = uploadability;
                return true;
            }
            return false;
        }

        /// <summary>
        /// This function sets the firstStartup for multiple variables
        /// </summary>
        /// <param name="firstStartup">New firstStartup value</param>
        /// <param name="varList">A list of variables which will change firstStartup</param>
        /// <returns>Return true if succeeded</returns>
        public bool SetFirstStartup(VariableData.FirstStartupOption firstStartup, List<string> varList)
        {
            // True only if every name was found. Missing names do not stop the loop.
            bool error = true;
            foreach (string varName in varList)
            {
                error &= SetFirstStartup(firstStartup, varName);
            }
            return error;
        }
        /// <summary>
        /// This function sets a new firstStartup for a variable
        /// </summary>
        /// <param name="firstStartup">New firstStartup value</param>
        /// <param name="varName">Variable name</param>
        /// <returns>Return true if succeeded</returns>
        public bool SetFirstStartup(VariableData.FirstStartupOption firstStartup, string varName)
        {
            Variable var = GetVardata(varName);
            if (var != null)
            {
                var.WFirstStartup = firstStartup;
                return true;
            }
            return false;
        }
        #endregion//wvariable

        /// <summary>
        /// Copies the variable to the VarArray
        /// </summary>
        /// <param name="var"></param>
        /// <returns> Return false if a variable with the specified name already exist. </returns>
        public bool AddVariable(Variable var)
        {
            // The object is stored by reference, so later changes made through the caller's
            // reference show up in the bank. A duplicate name leaves the existing entry as it was.
            string realName = FixName(var.Name);
            if (!variables.ContainsKey(realName))
            {
                variables.Add(realName, var);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Removes the variable from VarArray
        /// </summary>
        /// <param name="varName"></param>
        /// <returns> Return false if the variable could'nt be found. </returns>
        public bool RemoveVariable(string varName)
        {
            string realName = FixName(varName);
            if (variables.ContainsKey(realName))
            {
                variables.Remove(realName);
                return true;
            }
            return false;
        }
        public bool Contain(string varName)
        {
            string realName = FixName(varName);

            return variables.ContainsKey(realName);
        }
        /// <summary>
        /// Updates the Write-parameter of the variable
        /// </summary>
        /// <param name="varName"></param>
        /// <param name="var"></param>
        /// <returns> Return false if the variable could'nt be found. 
        /// The array isn't modified </returns>
        public bool UpdateWVar(string varName, Variable var)
        {
            // The lookup uses var.Name and ignores varName. Name is overwritten with var.Name,
            // which may differ from the key by its prefix.
            string realName = FixName(var.Name);
            if (variables.ContainsKey(realName))
            {
                Variable oldVar = variables[realName];
                oldVar.Name = var.Name;
                oldVar.WValue = var.WValue;
                oldVar.WVisibility = var.WVisibility;
                oldVar.WUploadability = var.WUploadability;
                oldVar.WFirstStartup = var.WFirstStartup;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Updates the Read-parameter of the variable
        /// </summary>
        /// <param name="varName"></param>
        /// <param name="var"></param>
        /// <returns> Return false if the variable could'nt be found. 
        /// The array isn't modified </returns>
        public bool UpdateRVar(string varName, Variable var)
        {
            // As in UpdateWVar, the lookup uses var.Name and ignores varName. Only the read side
            // is copied.
            string realName = FixName(var.Name);
            if (variables.ContainsKey(realName))
            {
                Variable oldVar = variables[realName];
                oldVar.Name = var.Name;
                oldVar.RValue = var.RValue;
                oldVar.RVisibility = var.RVisibility;
                oldVar.RUploadability = var.RUploadability;
                oldVar.RFirstStartup = var.RFirstStartup;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Checks if there are variables which have been modified (that are different from when uploading)
        /// </summary>
        public bool HasBeenModified()
        {
            foreach (Variable var in variables.Values)
            {
                if (HasBeenModified(var))
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Checks if the variable have been modified (that are different from when uploading)
        /// </summary>
        public bool HasBeenModified(Variable var)
        {
            // if different value or visibility
            return (var.RValue != var.WValue) || (var.RVisibility != var.WVisibility);
        }
        /// <summary>
        /// Checks for modifications in a specific variable
        /// </summary>
        public bool HasBeenModified(string varName)
        {
            // Like the other lookups this one uses FixName, so "Variable.X" and "X" match.
            string realName = FixName(varName);
            if (variables.ContainsKey(realName))
            {
                return HasBeenModified(variables[realName]);
            }
            return false;
        }
        #endregion

        /// <summary>
        /// Sets all varable read/write to the VarManager.
        /// Set is new types and value 
        /// </summary>
        /// <param name="vars">VarArray that contains new data.</param>
        /// <param name="varManager">The VarManager </param>
        /// <param name="read">Set true to copy Read-data</param>
        /// <param name="write">Set true to copy Write-data.</param>
        public static void SetToVarManager(VarArray vars, IVarManager varManager, bool read, bool write)
        {
            VariableData data;
            foreach (Variable var in vars.GetVarList())
            {
                // Looks up var.Name as stored, which may still carry a prefix. Variables the
                // manager does not know are skipped without notice.
                data = varManager.GetVarData(var.Name);
                if (data != null)
                {
                    if (write)
                    {
                        data.WriteVisibility = var.WVisibility;
                        data.WriteUploadability = var.WUploadability;
                        data.WriteFirstStartup = var.WFirstStartup;
                        data.WriteValue = var.WValue;
                        // Marking the value Unwritten flags it as still to be sent to the
                        // controller.
                        data.WriteStatus = VariableData.WriteStatusOption.Unwritten;
                    }
                    if (read)
                    {
                        data.ReadVisibility = var.RVisibility;
                        data.ReadUploadability = var.RUploadability;
                        data.ReadFirstStartup = var.RFirstStartup;
                        data.ReadValue = var.RValue;
                        data.ReadStatus = VariableData.ReadStatusOption.Read; // to say that it is read
                    }
                }
            }
        }
        /// <summary>
        /// Sets all varable read/write from the VarManager.
        /// Set is new types and value 
        /// </summary>
        /// <param name="varManager">The VarManager </param>
        /// <param name="vars">VarArray that contains new data.</param>
        /// <param name="read">Set true to copy Read-data</param>
        /// <param name="write">Set true to copy Write-data.</param>
        public static void GetFromVarManager(IVarManager varManager, VarArray vars, bool read, bool write)
        {
            Variable onevar;
            foreach (VariableData data in varManager.GetVariables().Values)
            {
                // New variables get both sides from the manager whatever read and write are set
                // to. Only existing ones honour the flags.
                if (!vars.Contain(data.Name))
                {
                    onevar = new Variable(data.Name,
                        data.WriteValue,
                        data.WriteVisibility,
                        data.WriteUploadability, 
                        data.WriteFirstStartup,
                        data.ReadValue,
                        data.ReadVisibility,
                        data.ReadUploadability, 
                        data.ReadFirstStartup);
                    // Nothing here removes variables that the manager no longer has.
                    vars.AddVariable(onevar);
                }
                else
                {
                    onevar = new Variable(data.Name,
                        data.WriteValue,
                        data.WriteVisibility,
                        data.WriteUploadability,
                        data.WriteFirstStartup,
                        data.ReadValue,
                        data.ReadVisibility,
                        data.ReadUploadability,
                        data.ReadFirstStartup);
                    if (write)
                    {
                        vars.UpdateWVar(onevar.Name, onevar);
                    }
                    if (read)
                    {
                        vars.UpdateRVar(onevar.Name, onevar);
                    }
                }
            }
        }

        /// <summary>
        /// Returns true if there has been modifications in any bank
        /// </summary>
        public static bool HasBeenModified(Dictionary<int, Bank> banks)
        {
            // One modified variable in any bank is enough to return true.
            foreach (Bank bank in banks.Values)
            {
                if (bank.HasBeenModified())
                    return true;
            }
            return false;
        }
    }
}
