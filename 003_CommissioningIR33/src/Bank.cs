using System;
using System.Collections.Generic;
using CommissioningCommon;

namespace CommissioningIR33
{
    /// <summary>
    /// One bank (configuration set) of the device, key or model file: MPXPro's Bank for IR33's banks
    /// (IR33's Config.ConfigStore, no uploadability or first start-up), with the bank's name.
    /// </summary>
    public class Bank : VarArray
    {
        /// <summary>
        /// Static, so it is shared by all banks. UpdateHDN sets it and nothing here clears it.
        /// </summary>
        private static bool nrBanksModified = false;
        public static bool NrBanksModified
        {
            get { return nrBanksModified; }
            set { nrBanksModified = value; }
        }

        int bankNR;
        public int BankNR
        {
            set { bankNR = value; }
            get { return bankNR; }
        }

        string name = "";
        /// <summary>
        /// The bank's name, as the user renames its tab; "" until then (the tab shows its number).
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// A bank cannot be created without a number.
        /// </summary>
        private Bank () {}

        public Bank(int bankNR)
        {
            this.bankNR = bankNR;
        }

        #region static

        /// <summary>
        /// Copies all the variable in source bank to dest bank.
        /// </summary>
        /// <param name="sourceBank"></param>
        /// <param name="destBank"></param>
        public static void CopyBank(Bank sourceBank, Bank destBank)
        {
            Variable dest;
            // update variables in destBank
            foreach (Variable src in sourceBank.GetVarList())
            {
                // Only variables already in destBank are changed. Source variables missing from
                // destBank are skipped and none are added.
                dest = destBank.GetVardata(src.Name);
                if (dest != null)
                {
                    dest.WValue = src.WValue;
                    dest.WVisibility = src.WVisibility;

                    dest.RValue = src.RValue;
                    dest.RVisibility = src.RVisibility;
                }
            }

        }

        /// <summary>
        /// Adds a new Bank
        /// </summary>
        /// <returns>The bankNR of the just added bank. -1 if failed.</returns>
        public static int AddBank(IVarManager varManager)
        {
            // BanksNR is incremented before the new bank is numbered, so the new bank gets index
            // BanksNR-1. For example, with 2 banks the new one is number 2 and BanksNR becomes 3.
            if (Config.ConfigStore.BanksNR < Config.ConfigStore.MaxBanks)
            {
                Config.ConfigStore.BanksNR++;

                Bank newBank = new Bank(Config.ConfigStore.BanksNR - 1);

                VarArray.GetFromVarManager(varManager, newBank, true, true);

                // get some values from the first bank, and copy it to the new bank
                if (Config.ConfigStore.Banks.Count > 0)
                {
                    // Bank 0 is the template, so the new bank takes on its values in place of the
                    // manager's values for every variable the two share.
                    CopyBank(Config.ConfigStore.Banks[0], newBank);
                }


                // copy to the device's ConfigStore object
                Config.ConfigStore.Banks.Add(Config.ConfigStore.BanksNR - 1, newBank);
                // Runs after the new bank is added to Banks, so the new bank's bank-count variable
                // is updated too.
                UpdateHDN();
                return Config.ConfigStore.BanksNR - 1;
            }
            return -1;
        }

        /// <summary>
        /// Remove the Bank from device's configstore
        /// </summary>
        /// <param name="bankNr">The Banks bankNR</param>
        /// <returns></returns>
        public static bool RemoveBank(int bankNr)
        {
            if (Config.ConfigStore.BanksNR > 1)
            {
                // Shifts each later bank down by one and renumbers it. For example, with banks
                // 0..3, removing bank 1 moves 2 to 1 and 3 to 2, then deletes key 3. bankNr is not
                // range-checked.
                for (int index = (bankNr + 1); index < Config.ConfigStore.BanksNR; ++index)
                {
                    Config.ConfigStore.Banks[index - 1] = Config.ConfigStore.Banks[index];
                    Config.ConfigStore.Banks[index - 1].BankNR = index - 1;
                }
                Config.ConfigStore.Banks.Remove(Config.ConfigStore.BanksNR - 1);
                Config.ConfigStore.BanksNR--;
                // Runs after BanksNR has been decremented, so every bank records the reduced
                // count.
                UpdateHDN();
                return true;
            }
            System.Windows.Forms.MessageBox.Show(T.Get("%SETUP.ATLEASTONEBANK%", "At least one bank must be present"), T.Get("%SETUP.CANNOTREMOVEBANK%", "Cannot remove bank"), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
            return false;
        }

        /// <summary>
        /// Edit a bank's varList to include all variables found in varManager's variableData list
        /// </summary>
        public static void RefreshVarListFromVarManager (Bank bank, VarManager varManager)
        {
            // Adds only the variables that are missing. Variables already in the bank keep their
            // values.
            foreach (VariableData vData in varManager.GetVariables().Values)
            {
                if (!bank.Contain(vData.Name))
                    bank.AddVariable(new VarArray.Variable(vData.Name, vData.WriteValue,
                        vData.WriteVisibility,
                        vData.ReadValue, vData.ReadVisibility));
            }

            // remove removed variables
            {
                // Names to remove are collected first, because removing from the dictionary while
                // enumerating its values would throw.
                Dictionary<string, VariableData> vardatadict = varManager.GetVariables();
                {
                    List<string> removeVarList = new List<string>();
                    foreach (VarArray.Variable v in bank.GetVarList())
                    {
                        // This compares the stored Name, not the key, with the manager's names, so
                        // a prefixed name counts as absent.
                        if (vardatadict.ContainsKey(v.Name) == false)
                        {
                            removeVarList.Add(v.Name);
                        }
                    }

                    foreach (String removeVar in removeVarList)
                    {
                        bank.RemoveVariable(removeVar);
                    }
                }
            }
        }


        /// <summary>
        /// Copies the values in Write to Read. (is used after upload)
        /// </summary>
        /// <param name="bank"></param>
        public static void CopyWToR(Bank bank)
        {
            foreach (Variable var in bank.GetVarList())
            {
                // Once the read side equals the write side, HasBeenModified reports the bank as
                // unchanged.
                var.RValue = var.WValue;
                var.RVisibility = var.WVisibility;
            }
        }

        /// <summary>
        /// Update all banks with the correct no# of bank in MaxBankSystem.
        /// Used when banks are added or removed.
        /// </summary>
        private static void UpdateHDN()
        {
            Variable hdnVar;
            foreach (Bank bank in Config.ConfigStore.Banks.Values)
            {
                // Every bank needs a variable under NrBankVarName, otherwise hdnVar is null and
                // the next line throws.
                hdnVar = bank.GetVardata(Config.ConfigStore.NrBankVarName);
                // This stores the highest bank index, not the bank count. For example, with 3
                // banks it stores 2.
                hdnVar.WValue = Config.ConfigStore.BanksNR - 1;
                bank.UpdateWVar(Config.ConfigStore.NrBankVarName, hdnVar);
                nrBanksModified = true; 
            }
        }

        #endregion
    }
}
