using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace CommissioningEvdEvo
{
	/// <summary>
	/// Clase para guardar datos en forma de array de variables sin necesidad de guardarlas en el varManager
	/// </summary>
	public class VarArray
	{
        /// <summary>
        /// Almacen de variables
        /// </summary>
        private Dictionary<string, Variable> variables;
        /// <summary>
        /// Constructor
        /// </summary>
        public VarArray()
		{
            // Keys are names with everything up to and including the first dot removed, so
            // "X.Speed" and "Speed" share one entry; every lookup must go through FixName to hit
            // the same key.
            variables = new Dictionary<string, Variable>();
        }
        /// <summary>
        /// Obtener la lista de variables
        /// </summary>
        /// <returns>array con las variables</returns>
        public ICollection<Variable> GetVarList()
        {
            // Returns the live value collection, not a copy; adding or removing variables while
            // iterating it throws.
            return variables.Values;
        }
        /// <summary>
        /// Obtener el valor de la variable
        /// </summary>
        /// <param name="varName">nombre de la variable</param>
        /// <returns>valor de la variable</returns>
        public Variable GetVardata(string varName)
        {
            // A null name throws in FixName before the lookup; an unknown name returns null, so
            // callers must check before dereferencing.
            string var = FixName(varName);
            if (variables.ContainsKey(var))
            {
                return variables[var];
            }
            else 
            {
                return null; 
            }
        }
        /// <summary>
        /// Añadir la variable
        /// </summary>
        /// <param name="var">variable</param>
        /// <returns>true en caso de poder ser añadida - false en caso de no poder ser añadida</returns>
        public bool AddVariable(Variable var)
        {
            // A duplicate name is ignored and the variable already stored is kept, not
            // overwritten.
            string varName = FixName(var.Name);
            if (!variables.ContainsKey(varName))
            {
                variables.Add(varName, var);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Eliminar la variable
        /// </summary>
        /// <param name="varName">nombre de la variable</param>
        /// <returns>true en caso de éxito - false en caso de error</returns>
        public bool RemoveVariable(string varName)
        {
            string name = FixName(varName);
            if (variables.ContainsKey(name))
            {
                // Removing an unknown name is not an error; it only returns false.
                variables.Remove(name);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Comprobar si existe la variable
        /// </summary>
        /// <param name="varName">nombre de la variable</param>
        /// <returns>true en caso de éxito - false en caso de error</returns>
        public bool Contain(string varName)
        {
            string name = FixName(varName);
            return variables.ContainsKey(name);
        }
        /// <summary>
        /// Actualizar el valor de la variable con el valor asignado por el usuario
        /// </summary>
        /// <param name="varName">Nombre de la variable</param>
        /// <param name="var">variable</param>
        /// <returns>true en caso de éxito - false en caso de error</returns>
        public bool UpdateWVar(string varName, Variable var) 
        {
            // The key comes from var.Name, not from varName, so the first parameter has no effect
            // on which entry is updated.
            string name = FixName(var.Name);
            if (variables.ContainsKey(name))
            {
                Variable aux = variables[name];
                // Only the name and write value are copied into the stored object; its read value
                // is kept, which is what lets HasBeenModified compare the two.
                aux.Name = var.Name;
                aux.WValue = var.WValue;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Actualizar el valor de una variable con el valor leido del equipo
        /// </summary>
        /// <param name="varName">nombre de la variable</param>
        /// <param name="var">variable</param>
        /// <returns>true en caso de éxito - false en caso de error</returns>
        public bool UpdateRVar(string varName, Variable var) 
        {
            string name = FixName(var.Name);
            if (variables.ContainsKey(name))
            {
                Variable aux = variables[name];
                aux.Name = var.Name;
                // Only the read value is copied; the stored write value stays as the user set it.
                aux.RValue = var.RValue;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Comprueba si alguna variable su valor ha sido modificado (existe diferencia en ReadValue y Write Value)
        /// </summary>
        /// <returns>true en caso afirmativo - false en caso negativo</returns>
        public bool HasBeenModified()
        {
            // Stops at the first variable whose read and write values differ; an empty array
            // reports false.
            foreach (Variable var in variables.Values)
            {
                if (HasBeenModified(var)) return true;
            }
            return false;
        }
        /// <summary>
        /// Comprueba si una variable ha sido modificada (WValue diferente de RValue)
        /// </summary>
        /// <param name="var">variable</param>
        /// <returns>true en caso afirmativo - false en caso negativo</returns>
        public bool HasBeenModified(Variable var) 
        {
            return var.RValue != var.WValue;
        }
        /// <summary>
        /// Comprueba si una variable concreta ha sido modificada
        /// </summary>
        /// <param name="varName">nombre de la variable</param>
        /// <returns>true si ha sido modificada</returns>
        public bool HasBeenModified(string varName)
        {
            // This overload looks up the name through FixName, so a prefixed name such as
            // "X.Speed" is found here just as Contain finds it.
            string name = FixName(varName);
            return variables.ContainsKey(name) && HasBeenModified(variables[name]);
        }
        /// <summary>
        /// Funcion para validar nombre de variable
        /// </summary>
        /// <param name="varName">nombre</param>
        /// <returns>nombre valido</returns>
        protected string FixName(string varName)
        {
            string result;
            // Only the first dot counts: "A.B.C" becomes "B.C"; a name starting with a dot loses
            // just that dot.
            int index = varName.IndexOf('.');
            if (index >= 0)
            {
                result = varName.Substring(index + 1);
            }
            else
            {
                result = varName;
            }
            return result;
        }

        #region static
        /// <summary>
        /// Guardar listado de variables en el varManager
        /// </summary>
        /// <param name="vars">variables</param>
        /// <param name="varManager">varManager</param>
        /// <param name="read">getBasicinfo se guarda READ</param>
        /// <param name="write">getBasicinfo se guarda WRITE</param>
        public static void SetToVarManager(VarArray vars, CommissioningCommon.IVarManager varManager, bool read, bool write)
        {
            // Only names the var manager already knows are written; unknown names are skipped
            // silently.
            foreach (Variable v in vars.GetVarList())
            {
                CommissioningCommon.VariableData vd = varManager.GetVarData(v.Name);
                if (vd != null)
                {
                    if (write)
                    {
                        vd.WriteValue = v.WValue;
                        // Each copied value gets its status reset to NODATA alongside it.
                        vd.WriteStatus = CommissioningCommon.VariableData.WriteStatusOption.NODATA;
                    }
                    if (read)
                    {
                        vd.ReadValue = v.RValue;
                        vd.ReadStatus = CommissioningCommon.VariableData.ReadStatusOption.NODATA;
                    }
                }
            }
        }
        /// <summary>
        /// Obtener listado de variables del varmanager
        /// </summary>
        /// <param name="varManager">varmanager</param>
        /// <param name="vars">listado de variables</param>
        /// <param name="read">capturar los datos de read</param>
        /// <param name="write">capturar los datos de write</param>
        public static void GetFromVarManager(CommissioningCommon.IVarManager varManager, VarArray vars, bool read, bool write)
        {
            // Every variable in the manager ends up in vars; the read and write flags only limit
            // updates to entries already present.
            foreach (CommissioningCommon.VariableData vd in varManager.GetVariables().Values)
            {
                Variable var;
                if (!vars.Contain(vd.Name))
                {
                    // New entries always take both values from the manager, whatever the read and
                    // write flags say.
                    var = new Variable(vd.Name, vd.WriteValue, vd.ReadValue);
                    vars.AddVariable(var);
                }
                else
                {
                    var = new Variable(vd.Name, vd.WriteValue, vd.ReadValue);
                    if (write)
                    {
                        // When both flags are set, both values are refreshed through two separate
                        // updates of the same entry.
                        vars.UpdateWVar(var.Name, var);
                    }
                    if (read)
                    {
                        vars.UpdateRVar(var.Name, var);
                    }
                }
            }
        }
        #endregion
        /// <summary>
        /// Estructura de datos de una variable
        /// </summary>
        public class Variable
        {
            /// <summary>
            /// Nombre de la variable
            /// </summary>
            public string Name;
            /// <summary>
            /// Valor de escritura
            /// </summary>
            public int WValue;
            /// <summary>
            /// Valor leido
            /// </summary>
            public int RValue;
            /// <summary>
            /// Constructor de una variable
            /// </summary>
            /// <param name="name">Nombre de la variable</param>
            /// <param name="value">Valor de lectura y escritura</param>
            public Variable(string name, int value) 
            {
                // Both values start equal, so a variable built this way is not reported as
                // modified.
                Name = name;
                WValue = value;
                RValue = value;
            }
            /// <summary>
            /// Constructor de una variable
            /// </summary>
            /// <param name="name">Nombre de la variable</param>
            /// <param name="wValue">Valor escrito</param>
            /// <param name="rValue">Valor leido</param>
            public Variable(string name, int wValue, int rValue)
            {
                Name = name;
                WValue = wValue;
                RValue = rValue;
            }
            /// <summary>
            /// Clonar variable
            /// </summary>
            /// <returns>variable clonada</returns>
            public Variable Clone()
            {
                // Returns a new instance, so changes to the clone do not reach the stored
                // variable.
                return new Variable(Name, WValue, RValue);
            }
        }
    }
}
