/*
 * Holds a named set of variables that can be pushed onto a Bank, writing each one's value and
 * visibility into the bank variable of the same name. Static helpers copy or move single variables
 * between setups as clones.
 */
using System;
using CommissioningCommon;

namespace CommissioningMPXPro
{
	public class Setup :VarArray
	{
        bool fullList = false;
		bool erasable = true;
        public bool Erasable
        {
            get { return erasable; }
            set { erasable = value; }
        }
        string name = "";
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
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
		/// Names the bank does not hold are skipped, and the result is true in every case, so it
		/// does not report how many variables matched.
		/// </summary>
		public bool ApplySetup(Bank bank)
		{
            foreach (Variable var in GetVarList())
            {
                Variable var2 = bank.GetVardata(var.Name);

                if (var2 != null)
                {
					var2.WValue = var.WValue;
                    var2.WVisibility = var.WVisibility;
                }


            }
			return true;
		}
		
		public static void MoveVar(string varName, Setup source, Setup dest)
		{
			// The clone is added to dest first, and the variable is then removed from source by
			// name.
			dest.AddVariable(source.GetVardata(varName).Clone());
			source.RemoveVariable(varName);
		}

		public static void CopyVar(string varName, Setup source, Setup dest)
		{
			dest.AddVariable(source.GetVardata(varName).Clone());
		}
		private static void GetFromVarManager(IVarManager varManager, VarArray vars,bool read,bool write)
		{
		    // This always throws, so any call fails at run time instead of filling the setup with
		    // every variable.
		    throw new Exception("ERROR - DO NOT USE GetFromVarManager in Setups. Because after that, setup will contains all variables and this is not good");
		    
		}
    }
}
