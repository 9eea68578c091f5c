/*
 * Defines a named set of variables with write values that can be pushed into a variable manager or
 * into one set of an Easy object, moved or copied between setups, and flagged as erasable or
 * full-list.
 */
using System;
using System.Xml.Serialization;

using CommissioningCommon;

namespace CommissioningPJEZ
{
    public class Setup : VarArray
    {
        private string name = "";
        private bool erasable = true;

        public bool Erasable
        {
            get { return erasable; }
            set { erasable = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        private bool fullList = false;

        public bool FullList
        {
            get { return fullList; }
            set { fullList = value; }
        }

        public Setup(string name)
        {
            this.name = name;
        }

        /// <summary>
        /// aplică toate parametrii din setup în varManager
        /// </summary>
        /// <param name="varManager">varManager-ul în care se face export</param>
        /// <returns>true dacă s-a realizat apply</returns>
        public bool ApplySetup(VarManager varManager)
        {
            VariableData objVar;

            // Copies each variable's WValue into the manager's variable of the same name; names
            // the manager does not know are skipped, and the method returns true in every case.
            foreach (Variable var in this.GetVarList())
            {
                objVar = varManager.GetVarData(var.Name);
                if (objVar != null)
                    objVar.WriteValue = var.WValue;
            }

            return true;
        }

        public static void MoveVar(string varName, Setup source, Setup dest)
        {
            // Adds to dest first, while the variable can still be looked up in source, then
            // removes it from source.
            dest.AddVariable(source.GetVardata(varName).Clone());
            source.RemoveVariable(varName);
        }

        public static void CopyVar(string varName, Setup source, Setup dest)
        {
            dest.AddVariable(source.GetVardata(varName).Clone());
        }

        public static bool SetToEasySet(Setup setup, Easy easy, int set)
        {
            int index;

            // Variables not found in the Easy configuration (index below 0) are skipped; the first
            // write that fails returns false, leaving earlier writes in place.
            foreach (Variable var in setup.GetVarList())
            {
                index = easy.EasyConf.GetIndex(var.Name);

                if (index >= 0)
                    if (!easy.SetSetupVariableW(set, index, var.WValue))
                        return false;
            }

            return true;
        }

        /// <summary>
        /// Hides the inherited GetFromVarManager and always throws, since a setup filled this way
        /// would hold every variable.
        /// </summary>
        new private static void GetFromVarManager(CommissioningCommon.IVarManager varManager, VarArray vars, bool read, bool write)
        {
            throw new Exception("ERROR - DO NOT USE GetFromVarManager in Setups. Because after that, setup will contains all variables and this is not good");
        }
    }
}
