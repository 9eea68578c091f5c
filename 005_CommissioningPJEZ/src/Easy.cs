/*
 * Keeps a list of configured variables and a set of numbered setups in step with each other, and
 * moves both to and from a device driver. EasyConfiguration holds up to 25 entries keyed by
 * position from 0, each pairing a variable name with its device easy index. Each add, remove,
 * reset or SetConf raises OnConfigurationUpdated, and Easy handles it by adding missing variables
 * to every EasySetup with their defaults and dropping variables no longer configured. Each
 * EasySetup, keyed from 1, stores a read value and a write value per variable, and the
 * configuration position is what ties array slots in SetSetup, GetSetup, ReadAll and WriteAll to
 * variable names. ReadConfiguration and SaveConfiguration exchange the configuration with the
 * driver, while ReadAll and WriteAll select each setup on the driver in turn and transfer its
 * values.
 */
using System;
using System.Collections.Generic;
using CommissioningCommon;
using ComPortUtility;
using IDriver;
using CommissioningPJEZ;

namespace CommissioningPJEZ
{
    public class Easy
    {     
        /// <summary>
        /// Setups keyed by setup number starting at 1, as created in the constructor; the sorted
        /// dictionary makes Values enumerate in ascending setup order.
        /// </summary>
        private SortedDictionary<int, EasySetup> easySetups;
        /// <summary>
        /// Shared configuration whose position keys map array slots to variable names for every
        /// setup.
        /// </summary>
        private EasyConfiguration easyConf;

        /// <summary>
        /// Creates empty setups numbered 1 through nrSetups, so 3 gives keys 1, 2 and 3; zero or a
        /// negative count creates none. Subscribing here means every later configuration change
        /// made through EasyConf is pushed into all setups by UpdateWithNewConfiguration.
        /// </summary>
        public Easy(int nrSetups)
        {
            easyConf = new EasyConfiguration();
            EasyConf.OnConfigurationUpdated += new EasyConfiguration.OnConfigurationUpdatedDelegate(EasyConf_OnConfigurationUpdated);

            easySetups = new SortedDictionary<int, EasySetup>();

            for (int i = 0; i < nrSetups; i++)
            {
                easySetups.Add(i + 1, new EasySetup(i + 1));
            }
        }

        /// <summary>
        /// Bridges the configuration's update event to the setup resynchronisation, passing on the
        /// variable manager that supplies default values.
        /// </summary>
        void EasyConf_OnConfigurationUpdated(IVarManager varManager)
        {
            UpdateWithNewConfiguration(varManager);
        }

        public EasyConfiguration EasyConf
        {
            get
            {
                return easyConf;
            }
        }

        /// <summary>
        /// Brings every setup in line with the configuration in two passes. First, each configured
        /// name missing from a setup is added with the variable manager's default as both read and
        /// write value, so a fresh entry does not count as modified. Then names for which GetIndex
        /// returns -1, meaning no position holds them any more, are removed. Values for names that
        /// stay configured are left untouched.
        /// </summary>
        private void UpdateWithNewConfiguration(IVarManager varManager)
        {
            Util.LogIt(Util.LogLevel.DEBUG, "Easy.UpdateWithNewConfiguration");

            int nrVars = easyConf.GetVarCount();
            for (int i = 0; i < nrVars; i++)
            {
                string varName = EasyConf.GetName(i);

                foreach (EasySetup easySetup in easySetups.Values)
                {
                    if (!easySetup.Contain(varName))
                    {
                        // The default comes from the variable manager because the setup has no
                        // value yet; a default of 10 gives a variable with read 10 and write 10.
                        int defVal = (int) varManager.GetVarData(varName).Default;
                        Util.LogIt(Util.LogLevel.DBG, "Easy.UpdateWithNewConfiguration - Added VarName:{0} Val:{1}", varName, defVal);
                        easySetup.AddVariable(new VarArray.Variable(varName, defVal, defVal));
                    }
                }
            }

            List<string> removableVarNames = new List<string>();
            foreach (EasySetup easySetup in easySetups.Values)
            {
                foreach (VarArray.Variable variable in easySetup.GetVarList())
                {
                    if (easyConf.GetIndex(variable.Name) < 0)
                    {
                        removableVarNames.Add(variable.Name);
                    }
                }

                foreach (string varName in removableVarNames)
                {
                    Util.LogIt(Util.LogLevel.DBG, "Easy.UpdateWithNewConfiguration - Removed VarName:{0}", varName);
                    easySetup.RemoveVariable(varName);
                }
            }
        }

        /// <summary>
        /// Replaces a whole setup: slot i of both arrays becomes the variable named at
        /// configuration position i. With positions 0=A and 1=B, rValues {4,7} and wValues {4,9}
        /// give A with read 4 and write 4, and B with read 7 and write 9. Returns false without
        /// changing anything when the lengths differ or the setup number is unknown.
        /// </summary>
        public bool SetSetup(int index, int[] rValues, int[] wValues)
        {
            Util.LogIt(Util.LogLevel.DEBUG, "Easy.SetSetup Index:{0}", index.ToString());

            if (rValues.Length != wValues.Length)
            {
                return false;
            }

            if (easySetups.ContainsKey(index))
            {
                EasySetup easySetup = easySetups[index];
                // Clearing first means variables not covered by the arrays disappear from the
                // setup instead of keeping their old values.
                easySetup.Clear();
                for (int i = 0; i < rValues.Length; i++)
                {
                    easySetup.AddVariable(new VarArray.Variable(EasyConf.GetName(i), rValues[i], wValues[i]));
                }

                return true;
            }

            Util.LogIt(Util.LogLevel.PROBLEM, "Easy.SetSetup - Set does not exist");
            return false;
        }

        /// <summary>
        /// Overwrites one variable of a setup, found by its configuration position. Returns false
        /// when the setup is missing or UpdateVar reports failure, and the same problem message is
        /// logged in both cases.
        /// </summary>
        public bool SetSetupVariable(int index, int indexVar, int rValue, int wValue)
        {
            Util.LogIt(Util.LogLevel.DEBUG, "Easy.SetSetupVariable Index:{0} IndexVar:{1}", index.ToString(), indexVar.ToString());

            if (easySetups.ContainsKey(index))
            {
                EasySetup easySetup = easySetups[index];
                if (easySetup.UpdateVar(EasyConf.GetName(indexVar), new VarArray.Variable(EasyConf.GetName(indexVar), rValue, wValue)))
                    return true;
            }

            Util.LogIt(Util.LogLevel.PROBLEM, "Easy.SetSetupVariable - Set does not exist");
            return false;
        }

        /// <summary>
        /// Fills two parallel arrays for a setup, slot i holding the values of the variable at
        /// configuration position i. The array length comes from the setup's own variable count,
        /// and a slot whose position has no configured name keeps 0.
        /// </summary>
        public bool GetSetup(int index, out int[] rValues, out int[] wValues)
        {
            Util.LogIt(Util.LogLevel.DEBUG, "Easy.GetSetup Index:{0}", index.ToString());

            // Out parameters have to be set on every path, so a caller sees zero-length arrays
            // when the setup is unknown.
            rValues = new int[0];
            wValues = new int[0];

            if (easySetups.ContainsKey(index))
            {
                EasySetup easySetup = easySetups[index];
                int nrVars = easySetup.Count;

                rValues = new int[nrVars];
                wValues = new int[nrVars];
                for (int i = 0; i < nrVars; i++)
                {
                    string varName = easyConf.GetName(i);

                    if (varName != "")
                    {
                        VarArray.Variable varData = easySetup.GetVardata(varName);
                        rValues[i] = varData.RValue;
                        wValues[i] = varData.WValue;
                    }
                }

                return true;
            }

            Util.LogIt(Util.LogLevel.PROBLEM, "Easy.GetSetup - Set does not exist");
            return false;
        }

        /// <summary>
        /// Returns the read and write values of one variable, named by configuration position. Both
        /// outputs are 0 and the result is false when the setup is unknown or the position holds no
        /// name.
        /// </summary>
        public bool GetSetupVariable(int index, int indexVar, out int rValue, out int wValue)
        {
            Util.LogIt(Util.LogLevel.DEBUG, "Easy.GetSetupVariable Index:{0} IndexVar:{1} ", index.ToString(), indexVar.ToString());

            rValue = 0;
            wValue = 0;

            if (easySetups.ContainsKey(index))
            {
                EasySetup easySetup = easySetups[index];
                string varName = easyConf.GetName(indexVar);

                if (varName != "")
                {
                    VarArray.Variable varData = easySetup.GetVardata(varName);
                    rValue = varData.RValue;
                    wValue = varData.WValue;

                    return true;
                }
            }
            Util.LogIt(Util.LogLevel.PROBLEM, "Easy.GetSetupVariable - Set does not exist");
            return false;
        }

        /// <summary>
        /// Resolves the name to its configuration position first; a name that is not configured
        /// becomes position -1 before the lookup.
        /// </summary>
        public bool SetSetupVariableW(int set, string varName, int val)
        {
            return SetSetupVariableW(set, easyConf.GetIndex(varName), val);
        }

        /// <summary>
        /// Changes only the write value: the current pair is read and written back with the read
        /// value kept. Read 5 and write 5 with val 7 become read 5 and write 7, which
        /// HasBeenModified then reports as modified.
        /// </summary>
        public bool SetSetupVariableW(int set, int idx, int val)
        {
            int rVal, wVal;
            if (GetSetupVariable(set, idx, out rVal, out wVal))
            {
                if (SetSetupVariable(set, idx, rVal, val))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Name-based form of SetSetupVariableR; the name becomes its configuration position, or -1
        /// when it is not configured.
        /// </summary>
        public bool SetSetupVariableR(int set, string varName, int val)
        {
            return SetSetupVariableR(set, easyConf.GetIndex(varName), val);
        }

        /// <summary>
        /// Mirror of SetSetupVariableW that changes the read value and keeps the write value, so
        /// setting the read value equal to the write value clears the modified state for that
        /// variable.
        /// </summary>
        public bool SetSetupVariableR(int set, int idx, int val)
        {
            int rVal, wVal;
            if (GetSetupVariable(set, idx, out rVal, out wVal))
            {
                if (SetSetupVariable(set, idx, val, wVal))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Lists the names of configured read-write variables whose value in the given setup lies
        /// outside their limits, using read values when reading is true and write values otherwise.
        /// The value and each limit start from the variable manager and are replaced by the setup's
        /// own entry when the setup holds one, so a limit that refers to another variable follows
        /// the setup being checked. An unknown setup yields an empty list.
        /// </summary>
        public List<string> CheckMinMaxSetup(int index, IVarManager varManager, bool reading)
        {
            Util.LogIt(Util.LogLevel.DEBUG, "Easy.CheckMinMaxSetup Index:{0} reading:{1}", index.ToString(), reading.ToString());

            List<string> outOfRangeList = new List<string>();

            if (easySetups.ContainsKey(index))
            {
                EasySetup easySetup = easySetups[index];
                foreach (VariableData varData in varManager.GetVariables().Values)
                {
                    // Only variables that are both in the configuration and read-write are
                    // checked, so read-only or unconfigured variables never appear in the result.
                    if ((easyConf.Contains(varData.Name)) && (varData.RW == VariableData.ReadWriteMode.READWRITE))
                    {
                        Util.LogIt(Util.LogLevel.DBG, "Easy.CheckMinMaxSetup - Checking Var:{0}", varData.Name);
                        int val = reading ? varData.ReadValue : varData.WriteValue;

                        if (easySetup.Contain(varData.Name))
                        {
                            Util.LogIt(Util.LogLevel.DBG, "Easy.CheckMinMaxSetup - Use val from Easy setup");
                            VarArray.Variable readVar = easySetup.GetVardata(varData.Name);
                            val = reading ? readVar.RValue : readVar.WValue;
                        }

                        // The fixed minimum is the fallback. A non-empty MinRifName makes the
                        // limit come from another variable, taken first from the manager and then
                        // from this setup if the setup holds that name.
                        int min = (int)varData.Min;
                        if (varData.MinRifName != "")
                        {
                            Util.LogIt(Util.LogLevel.DBG, "Easy.CheckMinMaxSetup - Min is a var VarName:{0}", varData.MinRifName);

                            VariableData varMinRif = varManager.GetVarData(varData.MinRifName);
                            if (varMinRif != null)
                            {
                                min = reading ? varMinRif.ReadValue : varMinRif.WriteValue;
                            }

                            if (easySetup.Contain(varData.MinRifName))
                            {
                                Util.LogIt(Util.LogLevel.DBG, "Easy.CheckMinMaxSetup - Use min var from easy setup");
                                VarArray.Variable minVarEasy = easySetup.GetVardata(varData.MinRifName);
                                min = reading ? minVarEasy.RValue : minVarEasy.WValue;
                            }
                        }

                        // Same precedence as the minimum. If Max is 100 but MaxRifName names a
                        // variable whose write value in this setup is 50, then with reading false
                        // a write value of 60 is reported.
                        int max = (int)varData.Max;
                        if (varData.MaxRifName != "")
                        {
                            Util.LogIt(Util.LogLevel.DBG, "Easy.CheckMinMaxSetup - Max is a var VarName:{0}", varData.MaxRifName);
                            VariableData varMaxRif = varManager.GetVarData(varData.MaxRifName);
                            if (varMaxRif != null)
                            {
                                max = reading ? varMaxRif.ReadValue : varMaxRif.WriteValue;
                            }

                            if (easySetup.Contain(varData.MaxRifName))
                            {
                                Util.LogIt(Util.LogLevel.DBG, "Easy.CheckMinMaxSetup - Use max var from easy setup");
                                VarArray.Variable maxVarEasy = easySetup.GetVardata(varData.MaxRifName);
                                max = reading ? maxVarEasy.RValue : maxVarEasy.WValue;
                            }
                        }

                        Util.LogIt(Util.LogLevel.DBG, "Easy.CheckMinMaxSetup - Compare Min:{0} Val:{1} Max:{2}", min.ToString(), val.ToString(), max.ToString());
                        // Both bounds are inclusive, so a value equal to min or max is in range.
                        if ((val > max) || (val < min))
                        {
                            outOfRangeList.Add(varData.Name);
                        }
                    }
                }
            }
            else
            {
                Util.LogIt(Util.LogLevel.PROBLEM, "Easy.CheckMinMaxSetup - Set does not exist");
            }

            Util.LogIt(Util.LogLevel.DBG, "Easy.CheckMinMaxSetup - Out of range var list {0}", string.Join(",", outOfRangeList.ToArray()));
            return outOfRangeList;
        }

        public int GetSetupCount()
        {
            Util.LogIt(Util.LogLevel.DEBUG, "Easy.GetSetupCount");
            return easySetups.Count;
        }

        /// <summary>
        /// Reads one variable from the device, using whichever configuration set is currently
        /// selected on the driver. The variable's easy index is mapped to its configuration
        /// position, and the driver is asked for that position together with the variable's bit
        /// position and sign flag. A driver return of 0 means success, and the raw value is then
        /// converted with GenericValue.ToInt. An unknown name or a non-zero driver result returns
        /// false with val 0.
        /// </summary>
        public bool ReadEasyVariable(IVarManager varManager, IDriver.IDriver driver, string varName, out int val)
        {
            Util.LogIt(Util.LogLevel.DEBUG, "Easy.ReadEasyVariable VarName:{0}", varName);

            val = 0;
            VariableData varData = varManager.GetVarData(varName);

            if (varData != null)
            {
                int index = easyConf.GetIndex(varData.EasyIndex);
                uint value;
                if (driver.Get_VariableEx(index, (byte)16, (byte)varData.BitPosition, (byte)16, varData.Signed, out value) == 0)
                {
                    val = GenericValue.ToInt(value, varData);
                    return true;
                }
            }

            Util.LogIt(Util.LogLevel.PROBLEM, "Easy.ReadEasyVariable - Fail");
            return false;
        }

        /// <summary>
        /// Write counterpart of ReadEasyVariable: the value is converted to raw form with
        /// GenericValue.ToUInt and sent to the driver at the variable's configuration position. The
        /// call succeeds only when the driver returns 0.
        /// </summary>
        public bool WriteEasyVariable(IVarManager varManager, IDriver.IDriver driver, string varName, int val)
        {
            Util.LogIt(Util.LogLevel.DEBUG, "Easy.WriteEasyVariable VarName:{0} Val:{1}", varName, val.ToString());

            VariableData varData = varManager.GetVarData(varName);

            if (varData != null)
            {
                int index = easyConf.GetIndex(varData.EasyIndex);
                if (driver.Set_VariableEx(index, (byte)16, (byte)varData.BitPosition, (byte)16, varData.Signed, GenericValue.ToUInt(val, varData)) == 0)
                {
                    return true;
                }
            }

            Util.LogIt(Util.LogLevel.PROBLEM, "Easy.WriteEasyVariable - Fail");
            return false;
        }

        /// <summary>
        /// Returns the live setup collection in ascending setup order, so callers work on the setup
        /// objects themselves.
        /// </summary>
        public IEnumerable<EasySetup> GetSetupList()
        {
            Util.LogIt(Util.LogLevel.DEBUG, "Easy.GetSetupList");

            return easySetups.Values;
        }

        /// <summary>
        /// Loads every setup from the device. For each setup number the driver is switched to that
        /// set, every configured variable is read in position order, and the values are stored as
        /// both read and write values so that nothing counts as modified afterwards. The first
        /// failing read or store ends the call with false; setups already processed stay updated
        /// and later ones are left untouched.
        /// </summary>
        public bool ReadAll(IDriver.IDriver driver, IVarManager varManager)
        {
            Util.LogIt(Util.LogLevel.DEBUG, "Easy.ReadAll");

            for (int i = 1; i < GetSetupCount() + 1; i++) //starts at 1
            {
                // The set has to be selected before the reads, because ReadEasyVariable does not
                // name a set itself. The cast keeps only the low byte of the setup number.
                driver.Set_Current_ConfigSet((byte)i);
                int nrVars = easyConf.GetVarCount();
                int[] rVals = new int[nrVars];

                for (int j = 0; j < nrVars; j++)
                {
                    int val;
                    string varName = easyConf.GetName(j);
                    if (!ReadEasyVariable(varManager, driver, varName, out val))
                    {
                        return false;
                    }
                    rVals[j] = val;
                }

                if (!SetSetup(i, rVals, rVals))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Writes the write values of every setup to the device, selecting each set on the driver
        /// before writing its variables in configuration order. The first failure returns false,
        /// and sets already handled stay written. Read values are not updated here, so
        /// HasBeenModified keeps reporting changes until the setups are read again.
        /// </summary>
        public bool WriteAll(IDriver.IDriver driver, IVarManager varManager)
        {
            Util.LogIt(Util.LogLevel.DEBUG, "Easy.WriteAll");

            for (int i = 1; i < GetSetupCount() + 1; i++) //starts at 1
            {
                driver.Set_Current_ConfigSet((byte)i);
                int nrVars = easyConf.GetVarCount();
                int[] rVals, wVals;
                if (!GetSetup(i, out rVals, out wVals))
                {
                    return false;
                }

                for (int j = 0; j < nrVars; j++)
                {
                    int val = wVals[j];
                    string varName = easyConf.GetName(j);
                    if (!WriteEasyVariable(varManager, driver, varName, val))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// True only when the setup exists, holds the variable, and its read and write values
        /// differ, such as read 5 and write 7. Equal values, an unknown setup or an unknown name
        /// all give false.
        /// </summary>
        public bool HasBeenModified(int set, string varName)
        {
            Util.LogIt(Util.LogLevel.DBG, "Easy.HasBeenModified set:{0} VarName:{1}", set.ToString(), varName);

            if (easySetups.ContainsKey(set) && easySetups[set].Contain(varName))
            {
                VarArray.Variable variable = easySetups[set].GetVardata(varName);

                if (variable.RValue != variable.WValue)
                {
                    return true;
                }
            }

            Util.LogIt(Util.LogLevel.PROBLEM, "Easy.HasBeenModified set or variable not present");

            return false;
        }

        #region EasyConfiguration
        /// <summary>
        /// Ordered list of variables keyed by position from 0, each entry pairing a variable name
        /// with its device easy index. AddVar keeps positions contiguous by filling the lowest free
        /// one, and RemoveVarAt shifts later entries down. SetConf, however, can place an entry at
        /// any position.
        /// </summary>
        public class EasyConfiguration
        {
            public delegate void OnConfigurationUpdatedDelegate(IVarManager varManager);
            /// <summary>
            /// Limit checked by IsListFull before AddVar inserts; SetConf does not check it.
            /// </summary>
            private const int MAXITEMS = 25;

            private SortedDictionary<int, EasyConfigurationItem> confs;
            /// <summary>
            /// Set during ReadConfiguration so that its ResetConf and repeated AddVar calls raise a
            /// single update event at the end rather than one each.
            /// </summary>
            private bool disableEvents;

            public event OnConfigurationUpdatedDelegate OnConfigurationUpdated;

            #region EasyConfigurationItem
            /// <summary>
            /// Pair of a variable name and its easy index; the parameterless constructor leaves the
            /// name null and the index 0.
            /// </summary>
            public class EasyConfigurationItem
            {
                #region properties
                private string varName;
                public string VarName
                {
                    get
                    {
                        return varName;
                    }
                    set
                    {
                        varName = value;
                    }
                }

                private int easyIndex;
                public int EasyIndex
                {
                    get
                    {
                        return easyIndex;
                    }
                    set
                    {
                        easyIndex = value;
                    }
                }
                #endregion

                #region ctors
                public EasyConfigurationItem()
                {
                }

                public EasyConfigurationItem(string varName, int easyIndex)
                {
                    this.varName = varName;
                    this.easyIndex = easyIndex;
                }
                #endregion

                /// <summary>
                /// Display form: name Speed with easy index 12 gives "Speed [12]".
                /// </summary>
                public override string ToString()
                {
                    return VarName + " [" + easyIndex.ToString() + "]";
                }
            }
            #endregion

            #region ctors

            public EasyConfiguration()
            {
                confs = new SortedDictionary<int, EasyConfigurationItem>();
            }
            #endregion
            #region API
            /// <summary>
            /// Rebuilds the configuration from the device. Variables with a non-negative EasyIndex
            /// are first mapped from easy index to name. The list is then reset, and the driver's
            /// easy indexes are enumerated, adding each one that a known variable owns in the order
            /// the device returns them. Indexes with no matching variable, or arriving once 25
            /// entries are held, are skipped. The call succeeds unless the last driver result was
            /// 3, and the update event is raised only on success.
            /// </summary>
            public bool ReadConfiguration(IDriver.IDriver driver, IVarManager varManager)
            {
                Util.LogIt(Util.LogLevel.DEBUG, "Easy.EasyConfiguration.ReadConfiguration");

                bool ret = false;
                disableEvents = true;

                Dictionary<int, string> varIndexNames = new Dictionary<int, string>();
                foreach (VariableData varData in varManager.GetVariables().Values)
                {
                    // Dictionary.Add throws if two variables share the same EasyIndex.
                    if (varData.EasyIndex >= 0)
                        varIndexNames.Add(varData.EasyIndex, varData.Name);
                }

                if (ResetConf(varManager))
                {
                    ushort locEasyIndex = 0;

                    driver.Set_EasyParamsSetSize(50);
                    // The first call passes 1 and each later call passes 0, the same
                    // first-then-following pattern SaveConfiguration uses when writing;
                    // enumeration continues while the driver returns 0.
                    ushort uDriverRetVal = driver.Get_EasyIndex(1, out locEasyIndex);
                    if (uDriverRetVal == 0)
                    {
                        do
                        {
                            if (varIndexNames.ContainsKey(locEasyIndex))
                                AddVar(varIndexNames[locEasyIndex], locEasyIndex, varManager);

                            uDriverRetVal = driver.Get_EasyIndex(0, out locEasyIndex);
                        }
                        while (uDriverRetVal == 0);
                    }

                    // Any other non-zero end result counts as the normal end of the enumeration; 3
                    // is treated as failure, although entries read so far stay in the list.
                    if (uDriverRetVal != 3)
                    {
                        ret = true;
                    }
                }

                // Events are re-enabled before firing, so the single notification below reaches
                // Easy.
                disableEvents = false;

                if (ret)
                {
                    FireEventConfigurationUpdated(varManager);
                }
                else
                {
                    Util.LogIt(Util.LogLevel.PROBLEM, "Easy.EasyConfiguration.ReadConfiguration - Something was wrong");
                }

                return ret;
            }

            /// <summary>
            /// Replaces the device's index table with this list. The table is erased, then each
            /// easy index is written in position order, the first with 1 and the rest with 0. Any
            /// non-zero driver result returns false at once, leaving the table erased or only
            /// partly written.
            /// </summary>
            public bool SaveConfiguration(IDriver.IDriver driver)
            {
                Util.LogIt(Util.LogLevel.DEBUG, "Easy.EasyConfiguration.SaveConfiguration");

                driver.Set_EasyParamsSetSize(50);
                if (driver.Erase_EasyIndexTable() == 0)
                {
                    ushort lastOp = 1;

                    foreach (int key in confs.Keys)
                    {
                        EasyConfigurationItem item = confs[key];
                        if (driver.Set_EasyIndex(lastOp, (ushort)item.EasyIndex) != 0)
                        {
                            return false;
                        }
                        lastOp = 0;
                    }

                    return true;
                }

                return false;
            }


            /// <summary>
            /// Sets the entry at a position, overwriting its name and easy index if the position
            /// exists or adding a new entry otherwise, then raises the update event. A negative
            /// easy index is refused. The position itself is not checked, so index 5 on a list of 3
            /// leaves positions 3 and 4 empty.
            /// </summary>
            public bool SetConf(int index, int easyIndex, string varName, IVarManager varManager)
            {
                Util.LogIt(Util.LogLevel.DEBUG, "Easy.EasyConfiguration.SetConf Index:{0} easyIndex:{1} VarName:{2}", index.ToString(), easyIndex.ToString(), varName);

                if (easyIndex < 0)
                {
                    return false;
                }

                if (confs.ContainsKey(index))
                {
                    confs[index].VarName = varName;
                    confs[index].EasyIndex = easyIndex;
                }
                else
                {
                    confs.Add(index, new EasyConfigurationItem(varName, easyIndex));
                }

                FireEventConfigurationUpdated(varManager);

                return true;
            }

            /// <summary>
            /// Empties the list and raises the update event. Unless events are disabled, Easy then
            /// removes every variable from every setup.
            /// </summary>
            public bool ResetConf(IVarManager varManager)
            {
                Util.LogIt(Util.LogLevel.DEBUG, "Easy.EasyConfiguration.ResetConf");

                confs = new SortedDictionary<int, EasyConfigurationItem>();

                FireEventConfigurationUpdated(varManager);

                return true;
            }

            /// <summary>
            /// Returns the name at a position, or an empty string when nothing is stored there;
            /// callers use the empty string as their not-configured test.
            /// </summary>
            public string GetName(int index)
            {
                if (confs.ContainsKey(index))
                {
                    return confs[index].VarName;
                }

                Util.LogIt(Util.LogLevel.PROBLEM, "Easy.EasyConfiguration.GetName - Name is not on configuration");
                return "";
            }

            /// <summary>
            /// Returns the easy index at a position, or -1 when the position is empty.
            /// </summary>
            public int GetEasyIndex(int index)
            {
                if (confs.ContainsKey(index))
                {
                    return confs[index].EasyIndex;
                }

                Util.LogIt(Util.LogLevel.PROBLEM, "Easy.EasyConfiguration.GetEasyIndex - EasyIndex is not on configuration");
                return -1;
            }

            /// <summary>
            /// Searches positions in ascending order and returns the first whose name matches
            /// exactly, or -1 if none does.
            /// </summary>
            public int GetIndex(string name)
            {
                foreach (int key in confs.Keys)
                {
                    if (confs[key].VarName == name)
                    {
                        return key;
                    }
                }

                Util.LogIt(Util.LogLevel.PROBLEM, "Easy.EasyConfiguration.GetIndex - Index is not on configuration");
                return -1;
            }

            /// <summary>
            /// Reverse lookup from easy index to position; a negative input returns -1 at once, and
            /// an easy index that is not in the list also gives -1.
            /// </summary>
            public int GetIndex(int easyIndex)
            {
                if (easyIndex < 0)
                {
                    return -1;
                }

                foreach (int key in confs.Keys)
                {
                    if (confs[key].EasyIndex == easyIndex)
                    {
                        return key;
                    }
                }

                Util.LogIt(Util.LogLevel.PROBLEM, "Easy.EasyConfiguration.GetIndex - Index is not on configuration");
                return -1;
            }

            /// <summary>
            /// Counts missing positions among 0 to Count-1. Keys {0,2,3} give Count 3 and one hole,
            /// at 1; positions at or above Count are not examined.
            /// </summary>
            public int GetNrHoles()
            {
                Util.LogIt(Util.LogLevel.DEBUG, "Easy.EasyConfiguration.GetNrHoles");

                int nrHole = 0;

                for (int i = 0; i < confs.Count; i++)
                {
                    if (!confs.ContainsKey(i))
                    {
                        nrHole++;
                    }
                }

                return nrHole;
            }

            public int GetVarCount()
            {
                Util.LogIt(Util.LogLevel.DEBUG, "Easy.EasyConfiguration.GetVarCount");

                return confs.Count;
            }

            /// <summary>
            /// Appends a variable at the lowest free position, so keys {0,1,3} give position 2,
            /// then raises the update event. A negative easy index or a full list returns false
            /// without change; names and easy indexes are not checked for duplicates.
            /// </summary>
            public bool AddVar(string varName, int easyIndex, IVarManager varManager)
            {
                Util.LogIt(Util.LogLevel.DEBUG, "Easy.EasyConfiguration.AddVar VarName:{0} EasyIndex:{1}", varName, easyIndex.ToString());

                if (easyIndex < 0)
                {
                    return false;
                }

                if (IsListFull())
                {
                    Util.LogIt(Util.LogLevel.DBG, "Easy.EasyConfiguration.AddVar - List is full");
                    return false;
                }

                int index = 0;
                while (confs.ContainsKey(index))
                {
                    index++;
                }
                confs.Add(index, new EasyConfigurationItem(varName, easyIndex));

                FireEventConfigurationUpdated(varManager);

                return true;
            }

            /// <summary>
            /// Removes by name, using the first matching position; returns false when the name is
            /// not configured.
            /// </summary>
            public bool RemoveVar(string varName, IVarManager varManager)
            {
                Util.LogIt(Util.LogLevel.DEBUG, "Easy.EasyConfiguration.RemoveVar VarName:{0}", varName);

                int index = GetIndex(varName);
                if (index >= 0)
                {
                    return RemoveVarAt(index, varManager);
                }

                Util.LogIt(Util.LogLevel.PROBLEM, "Easy.EasyConfiguration.RemoveVar - VarName not found");
                return false;
            }

            /// <summary>
            /// Removes by easy index, using the first matching position; negative or unknown
            /// indexes return false.
            /// </summary>
            public bool RemoveVar(int easyIndex, IVarManager varManager)
            {
                Util.LogIt(Util.LogLevel.DEBUG, "Easy.EasyConfiguration.RemoveVar EasyIndex:{0}", easyIndex.ToString());

                if (easyIndex < 0)
                {
                    Util.LogIt(Util.LogLevel.PROBLEM, "Easy.EasyConfiguration.RemoveVar - Invalid EasyIndex");
                    return false;
                }

                int index = GetIndex(easyIndex);
                if (index >= 0)
                {
                    return RemoveVarAt(index, varManager);
                }

                Util.LogIt(Util.LogLevel.PROBLEM, "Easy.EasyConfiguration.RemoveVar - EasyIndex not found");
                return false;
            }

            /// <summary>
            /// Deleting an entry and then compacting shifts every later position down by one: keys
            /// {0,1,2} minus 1 become {0,2} and then {0,1}. The event fires afterwards, so setups
            /// see the compacted list.
            /// </summary>
            public bool RemoveVarAt(int index, IVarManager varManager)
            {
                Util.LogIt(Util.LogLevel.DEBUG, "Easy.EasyConfiguration.RemoveVarAt Index:{0}", index.ToString());

                if (confs.ContainsKey(index))
                {
                    confs.Remove(index);
                    CompactList();

                    FireEventConfigurationUpdated(varManager);

                    return true;
                }

                Util.LogIt(Util.LogLevel.PROBLEM, "Easy.EasyConfiguration.RemoveVarAt - Index not found");
                return false;
            }

            /// <summary>
            /// Moves by name, with both names resolved to positions; a name that is not configured
            /// becomes -1.
            /// </summary>
            public bool MoveVar(string sourceVarName, string destVarName)
            {
                Util.LogIt(Util.LogLevel.DEBUG, "Easy.EasyConfiguration.MoveVar sourceVarName:{0} destVarName:{1}", sourceVarName, destVarName);

                int indexSource = GetIndex(sourceVarName);
                int indexDest = GetIndex(destVarName);

                return MoveVarTo(indexSource, indexDest);
            }

            /// <summary>
            /// Moves by easy index, with both values resolved to positions after negative values
            /// are rejected.
            /// </summary>
            public bool MoveVar(int sourceEasyIndex, int destEasyIndex)
            {
                Util.LogIt(Util.LogLevel.DEBUG, "Easy.EasyConfiguration.MoveVar sourceEasyIndex:{0} destEasyIndex:{1}", sourceEasyIndex.ToString(), destEasyIndex.ToString());

                if (sourceEasyIndex < 0 || destEasyIndex < 0)
                {
                    Util.LogIt(Util.LogLevel.PROBLEM, "Easy.EasyConfiguration.MoveVar - Invalid EasyIndex");
                    return false;
                }

                int indexSource = GetIndex(sourceEasyIndex);
                int indexDest = GetIndex(destEasyIndex);

                return MoveVarTo(indexSource, indexDest);
            }

            /// <summary>
            /// Moves the entry at sourceIndex to destIndex and shifts the entries between them by
            /// one to make room. Every position between the two must exist, because the dictionary
            /// indexer throws on a missing key. No update event is raised here.
            /// </summary>
            public bool MoveVarTo(int sourceIndex, int destIndex)
            {
                Util.LogIt(Util.LogLevel.DEBUG, "Easy.EasyConfiguration.MoveVar sourceIndex:{0} destIndex:{1}", sourceIndex.ToString(), destIndex.ToString());

                if (sourceIndex == destIndex)
                {
                    return true;
                }
                else if (confs.ContainsKey(sourceIndex) && confs.ContainsKey(destIndex))
                {
                    if (sourceIndex > destIndex)
                    {
                        // Moving backward: with source 3 and dest 1, position 3 takes 2 and
                        // position 2 takes 1, then 1 takes the saved entry, so A,B,C,D becomes
                        // A,D,B,C.
                        EasyConfigurationItem item = confs[sourceIndex];
                        for (int i = sourceIndex - 1; ; i--)
                        {
                            confs[i + 1] = confs[i];
                            if (i == destIndex)
                                break;
                        }
                        confs[destIndex] = item;
                    }
                    else
                    {
                        // Moving forward: with source 0 and dest 2, the entries after the source
                        // shift down one, so A,B,C becomes B,C,A.
                        EasyConfigurationItem item = confs[sourceIndex];
                        for (int i = sourceIndex + 1; ; i++)
                        {
                            confs[i - 1] = confs[i];
                            if (i == destIndex)
                                break;
                        }
                        confs[destIndex] = item;
                    }

                    return true;
                }

                Util.LogIt(Util.LogLevel.PROBLEM, "Easy.EasyConfiguration.MoveVar sourceIndex or destIndex not found");
                return false;
            }

            /// <summary>
            /// True when any position holds the name.
            /// </summary>
            public bool Contains(string varName)
            {
                return (GetIndex(varName) != -1);
            }

            /// <summary>
            /// True at 25 or more entries; the test uses &gt;= because SetConf can push the count
            /// past the limit.
            /// </summary>
            public bool IsListFull()
            {
                Util.LogIt(Util.LogLevel.DEBUG, "Easy.EasyConfiguration.IsListFull");

                return (confs.Count >= MAXITEMS);
            }
            #endregion

            #region PrivateMethod
            /// <summary>
            /// Repeats FindHole and CloseHole until the keys run from 0 without gaps, each pass
            /// closing the lowest remaining gap.
            /// </summary>
            private void CompactList()
            {
                Util.LogIt(Util.LogLevel.DBG, "Easy.EasyConfiguration.CompactList");

                int index = FindHole();
                while (index >= 0)
                {
                    CloseHole(index);

                    index = FindHole();
                }
            }

            /// <summary>
            /// Shifts the run of keys directly above the hole down by one: hole 1 with keys {0,2,3}
            /// moves 2 to 1 and 3 to 2. It stops at the first missing key above, leaving any later
            /// gap for the next pass, and it rejects a position that is occupied.
            /// </summary>
            private bool CloseHole(int hole)
            {
                Util.LogIt(Util.LogLevel.DBG, "Easy.EasyConfiguration.CloseHole Hole:{0}", hole.ToString());

                if (confs.ContainsKey(hole))
                {
                    Util.LogIt(Util.LogLevel.PROBLEM, "Easy.EasyConfiguration.CloseHole Invalid hole");
                    return false;
                }

                // The counter only caps the number of moves at the key count; the break on a
                // missing next key is what normally ends the loop.
                for (int i = 0; i < confs.Keys.Count; i++)
                {
                    if (!confs.ContainsKey(hole + 1))
                        break;
                    // Adding before removing works because the hole key is free at this point.
                    confs.Add(hole, confs[hole + 1]);
                    confs.Remove(hole + 1);
                    hole++;
                }

                return true;
            }

            /// <summary>
            /// Walks the keys in ascending order, comparing each with the number of keys seen so
            /// far, and returns the first mismatch, so keys {0,1,3} return 2. Contiguous keys,
            /// including an empty list, return -1.
            /// </summary>
            private int FindHole()
            {
                Util.LogIt(Util.LogLevel.DBG, "Easy.EasyConfiguration.FindHole");

                int index = 0;
                foreach (int i in confs.Keys)
                {
                    if (i != index)
                        return index;
                    index++;
                }

                Util.LogIt(Util.LogLevel.DBG, "Easy.EasyConfiguration.FindHole - No hole found");
                return -1;
            }

            /// <summary>
            /// Central notification point: handlers run only when events are not suppressed and at
            /// least one handler is attached.
            /// </summary>
            private void FireEventConfigurationUpdated(IVarManager varManager)
            {
                Util.LogIt(Util.LogLevel.DEBUG, "Easy.EasyConfiguration.FireEventConfigurationUpdated");

                if (!disableEvents && OnConfigurationUpdated != null)
                    OnConfigurationUpdated(varManager);
            }
            #endregion
        }
        #endregion
        #region EasySetup
        /// <summary>
        /// One numbered setup that holds variable value pairs through VarArray; the number is fixed
        /// at construction and matches its key in Easy.
        /// </summary>
        public class EasySetup : VarArray
        {
            private int setupNr;

            public EasySetup(int setupNr)
               : base()
            {
                this.setupNr = setupNr;
            }

            public int SetupNr
            {
                get
                {
                    return setupNr;
                }
            }
        }
        #endregion
    }
}
