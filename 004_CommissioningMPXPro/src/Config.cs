/*
 * Holds the application's shared settings and session state in one serializable Store, reached
 * through the static Config.ConfigStore. Assigning File2CFPath, File2CDPath or File2CWPath runs
 * the matching private loader. The loader shows a wait cursor, loads the file, sets the public
 * status field and adds the path to a recent-files list; if the new path is not Valid, the
 * previously accepted path is loaded again. The .2ct companion is loaded only when a .2cf load
 * succeeds. Most fields are marked NonSerialized, so only the paths, communication settings,
 * recent lists, statuses and a few flags are persisted. The Get*Address helpers choose one of a
 * variable's address sets according to a DataOption, which by default is the current DataSource.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

using CommissioningCommon;
using File2CFHelper;
using File2CFHelper.HighLevel;

using ComPortUtility;
using CommissioningCommon.Sinoptic;

namespace CommissioningMPXPro
{
    public static class Config
    {
        /// <summary>
        /// Public and writable, so code that kept a reference to an earlier Store does not see a
        /// replacement assigned here.
        /// </summary>
        public static Store ConfigStore = new Store();

        /// <summary>
        /// Only fields without NonSerialized are written. Each NonSerialized attribute covers just
        /// the one field it precedes. Formatters that honour these attributes do not run
        /// initializers, so on restore the NonSerialized fields hold their type defaults (0, null,
        /// false), not the values shown.
        /// </summary>
        [Serializable]
        public class Store
        {
            /// <summary>
            /// Number of banks ResetBanks builds, keyed 0 to banksNR-1. It starts at 7, as maxBanks
            /// and defaultMaxBanks do, but each of the three is set on its own.
            /// </summary>
            [NonSerialized]
            int banksNR = 7;
            [NonSerialized]
            int maxBanks = 7;
            [NonSerialized]
            int defaultMaxBanks = 7;
            [NonSerialized]
            string modelTxtFile = "";
            [NonSerialized]
            string modelName = "";
            /// <summary>
            /// The name strings from here down hold names of device variables and stay empty until
            /// assigned; this class only stores them.
            /// </summary>
            [NonSerialized]
            string nrBankVarName = "";
            [NonSerialized]
            int nrRelays = 5;
            [NonSerialized]
            string fwHiVarName = "";
            [NonSerialized]
            string fwLoVarName = "";
            [NonSerialized]
            string hwHiVarName = "";
            [NonSerialized]
            string hwLoVarName = "";
            [NonSerialized]
            string hwVarName = "";
            [NonSerialized]
            string lanAddressVarName = "";
            [NonSerialized]
            string isMasterSlaveVarName = "";
            [NonSerialized]
            string slaveIdVarName = "";

            [NonSerialized]
            string rtcYear = "";
            [NonSerialized]
            string rtcMonth = "";
            [NonSerialized]
            string rtcDay = "";
            [NonSerialized]
            string rtcDayOfWeek = "";
            [NonSerialized]
            string rtcHour = "";
            [NonSerialized]
            string rtcMinute = "";

            /// <summary>
            /// Loaded file objects: replaced by the private loaders and exposed read-only through
            /// the properties below.
            /// </summary>
            [NonSerialized] 
            private File2CF file2CF;

            [NonSerialized] 
            private File2CD file2CD;

            [NonSerialized] 
            private File2CD file2CW;

            [NonSerialized] 
            private File2CT file2CT;

            [NonSerialized] 
            Dictionary<int, Bank> banks;

            [NonSerialized] 
            Dictionary<string, Setup> setups;

            /// <summary>
            /// Read through UserAccessLevel, which ignores this value until the setter has run. A
            /// restored Store therefore still reports -1 even though this field would then be 0.
            /// </summary>
            [NonSerialized] 
            int userAccessLevel = -1;

            [NonSerialized] 
            private bool userChangedFW = false;

            /// <summary>
            /// Serialized, and never written in this class.
            /// </summary>
            public bool Valid = false;

            [NonSerialized] 
            private bool UserAccessLevelInitialized = false;

            /// <summary>
            /// These two paths are serialized, while file2CWPath below is not, so only the last
            /// accepted .2cf and .2cd paths are kept with the saved settings.
            /// </summary>
            string file2CFPath = "";
            string file2CDPath = "";

            [NonSerialized]
            string file2CWPath = "";

            [NonSerialized]
            bool autologon = false;

            public string LogFilename = "";

            #region File2CF Management
            /// <summary>
            /// Accepts only an existing path ending in .2cf, in any letter case. Any other path
            /// sets File2CFStatus to NotFound and leaves file2CF and file2CT as they were. On a
            /// successful Load it also tries the same base name with .2ct (plant.2cf gives
            /// plant.2ct) and adds the path to Recent2CF.
            /// </summary>
            private void LoadFile2CF(string filename)
            {
                Util.LogIt(Util.LogLevel.DEBUG, "Store.LoadFile2CF Filename:{0}", filename);
                if (File.Exists(filename) && filename.ToLower().EndsWith(".2cf"))
                {
                    DateTime t1 = DateTime.Now;

                    Cursor cur = Cursor.Current;
                    // The wait cursor plus DoEvents lets the cursor change show before the load
                    // blocks the UI thread.
                    Cursor.Current = Cursors.WaitCursor;
                    Application.DoEvents();

                    // Load gives false on a file it cannot read; a Load that throws leaves file2CF
                    // replaced and the cursor not restored.
                    file2CF = new File2CF();
                    bool loaded = file2CF.Load(filename);

                    Cursor.Current = cur;
                    if (!loaded)
                    {
                        File2CFStatus = file2xxStatus.Invalid;
                    }
                    else
                    {
                        File2CFStatus = file2xxStatus.Valid;
                        // Check 2ct file existence and load it if the 2cf file is valid
                        LoadFile2CT(Path.ChangeExtension(filename, ".2ct"));
                        // Only files whose Load returned true reach the recent list.
                        Recent2CF.Add(filename);
                    }
                }
                else
                    File2CFStatus = file2xxStatus.NotFound;
            }

            /// <summary>
            /// Uses the same gate and cursor handling as LoadFile2CF, for .2cd files. An existing
            /// .2cd file ends with status Valid and is added to Recent2CD. Any other path sets
            /// NotFound and keeps the previous file2CD. No companion file is loaded.
            /// </summary>
            private void LoadFile2CD(string filename)
            {
                Util.LogIt(Util.LogLevel.DEBUG, "Store.LoadFile2CD Filename:{0}", filename);
                if (File.Exists(filename) && filename.ToLower().EndsWith(".2cd"))
                {
                    DateTime t1 = DateTime.Now;
                    Cursor cur = Cursor.Current;
                    Cursor.Current = Cursors.WaitCursor;
                    Application.DoEvents();

                    file2CD = new File2CD();
                    file2CD.Load(filename);
                    
                    Cursor.Current = cur;
                    if (file2CD == null)
                    {
                        File2CDStatus = file2xxStatus.Invalid;
                    }
                    else
                    {
                        File2CDStatus = file2xxStatus.Valid;
                        Recent2CD.Add(filename);
                    }
                }
                else
                    File2CDStatus = file2xxStatus.NotFound;
            }

            /// <summary>
            /// Reads a .2cw file with the File2CD loader into file2CW. It sets File2CWStatus and
            /// Recent2CW the same way LoadFile2CD sets its own status and list.
            /// </summary>
            private void LoadFile2CW(string filename)
            {
                Util.LogIt(Util.LogLevel.DEBUG, "Store.LoadFile2CW Filename:{0}", filename);
                if (File.Exists(filename) && filename.ToLower().EndsWith(".2cw"))
                {
                    DateTime t1 = DateTime.Now;
                    Cursor cur = Cursor.Current;
                    Cursor.Current = Cursors.WaitCursor;
                    Application.DoEvents();

                    file2CW = new File2CD();
                    file2CW.Load(filename);
                    
                    Cursor.Current = cur;
                    if (file2CW == null)
                    {
                        File2CWStatus = file2xxStatus.Invalid;
                    }
                    else
                    {
                        File2CWStatus = file2xxStatus.Valid;
                        Recent2CW.Add(filename);
                    }
                }
                else
                    File2CWStatus = file2xxStatus.NotFound;
            }

            /// <summary>
            /// Called only from LoadFile2CF. It sets no status and adds no recent entry. When no
            /// .2ct file sits beside the .2cf, file2CT keeps whatever object it held before.
            /// </summary>
            private void LoadFile2CT(string filename)
            {
                Util.LogIt(Util.LogLevel.DEBUG, "Store.LoadFile2CT Filename:{0}", filename);
                if (File.Exists(filename) && filename.ToLower().EndsWith(".2ct"))
                {
                    DateTime t1 = DateTime.Now;
                    Cursor cur = Cursor.Current;
                    Cursor.Current = Cursors.WaitCursor;
                    Application.DoEvents();

                    file2CT = new File2CT();
                    file2CT.Load(filename);

                    Cursor.Current = cur;
                }
            }

            public File2CF File2CF
            {
                get { return file2CF; }
            }

            public File2CD File2CD
            {
                get { return file2CD; }
            }           

            /// <summary>
            /// The .2cw data is held in a File2CD, the same type as the .2cd data.
            /// </summary>
            public File2CD File2CW
            {
                get { return file2CW; }
            }

            public File2CT File2CT
            {
                get { return file2CT; }
            }

            public int UserAccessLevel
            {
                // Returns -1 until the first assignment, then whatever was assigned, including -1
                // itself.
                get { return UserAccessLevelInitialized ? userAccessLevel : -1; }
                set { UserAccessLevelInitialized = true; userAccessLevel = value; }
            }

            /// <summary>
            /// Assigning the current path again (compared case-insensitively) while a file is
            /// loaded does nothing. Otherwise the new file is loaded. If its status is not Valid,
            /// the previous path is loaded again and the stored path stays unchanged, so
            /// File2CFStatus then reflects that reload; with an empty previous path it ends as
            /// NotFound.
            /// </summary>
            public string File2CFPath
            {
                get { return file2CFPath; }
                set { 
                    if( file2CFPath != null )
                        if( value.ToLower() == file2CFPath.ToLower() && File2CF != null ) return; 
                    LoadFile2CF(value); 
                    if( File2CFStatus == Config.Store.file2xxStatus.Valid ) 
                        file2CFPath = value;
                    else
                        LoadFile2CF(file2CFPath);
                }
            }
            /// <summary>
            /// Applies the same accept-or-revert rule as File2CFPath, to .2cd files.
            /// </summary>
            public string File2CDPath
            {
                get { return file2CDPath; }
                set {
                    if (file2CDPath != null)
                        if (value.ToLower() == file2CDPath.ToLower() && File2CD != null) return;
                    LoadFile2CD(value);
                    if (File2CDStatus == Config.Store.file2xxStatus.Valid) file2CDPath = value;
                    else LoadFile2CD(file2CDPath);
                }
            }

            /// <summary>
            /// Unlike the other path setters, it has no early return for an unchanged path, so
            /// every assignment reloads the file. An empty value clears file2CW and the path. The
            /// loads that follow find no file, so the status stays NotFound.
            /// </summary>
            public string File2CWPath
            {
                get { return file2CWPath; }
                set
                {
                    if (value == "")
                    {
                        file2CWPath = "";
                        file2CW = null; 
                        File2CWStatus = file2xxStatus.NotFound;
                    }
                    LoadFile2CW(value);
                    if (File2CWStatus == Config.Store.file2xxStatus.Valid) file2CWPath = value;
                    else LoadFile2CW(file2CWPath);
                }
            }

            /// <summary>
            /// Written by the loaders. After assigning a path, callers read these to learn whether
            /// it was accepted. Because they are serialized, a restored Store carries the last
            /// statuses.
            /// </summary>
            public file2xxStatus File2CFStatus = file2xxStatus.NotFound;
            public file2xxStatus File2CDStatus = file2xxStatus.NotFound;
            public file2xxStatus File2CWStatus = file2xxStatus.NotFound;

            #endregion

            #region MODEL Specifications
            public int MaxBanks
            {
                get { return maxBanks; }
                set { maxBanks = value; }
            }

            /// <summary>
            /// Never returns null: a null backing field, such as after assigning null or restoring,
            /// is replaced by an empty dictionary when read.
            /// </summary>
            public Dictionary<int, Bank> Banks
            {
              get
              {
                if ( banks == null )
                  banks = new Dictionary<int, Bank>();
                return banks;
              }
              set { banks = value; }
            }

            /// <summary>
            /// Same lazy creation as Banks, keyed by string.
            /// </summary>
            public Dictionary<string, Setup> Setups
            {
              get
              {
                if ( setups == null )
                  setups = new Dictionary<string, Setup>();
                return setups;
              }
              set { setups = value; }
            }

            public int BanksNR
            {
                get { return banksNR; }
                set { banksNR = value; }
            }

            public string ModelTxtFile
            {
                get { return modelTxtFile; }
                set { modelTxtFile = value; }
            }

            public string ModelName
            {
                // Reads as empty rather than null.
                get { return modelName == null ? "" : modelName; }
                set { modelName = value; }
            }

            #endregion
            #region COMMUNICATIONS STUFF

            public int CommunicationAddress
            {
                get { return communicationAddress; }
                set { communicationAddress = value; }
            }

            public string CommunicationPortKey
            {
                get { return communicationPortKey; }
                set { communicationPortKey = value; }
            }

            public string CommunicationPortRS485
            {
                get { return communicationPortRs485; }
                set { communicationPortRs485 = value; }
            }

            public string CommunicationPortTLAN
            {
                get { return communicationPortTLan; }
                set { communicationPortTLan = value; }
            }

            #endregion
            #region Config variables

            /// <summary>
            /// Serialized along with the three port names. The address is 199 until another value
            /// is assigned.
            /// </summary>
            int communicationAddress = 199;
            string communicationPortKey = "";
            string communicationPortRs485 = "";
            string communicationPortTLan = "";

			/// <summary>
			/// Builds one entry per virtual COM port found plus a final "Wizard" entry. For
			/// example, two ports give a three-element array with "Wizard" at index 2, and none
			/// found gives just ["Wizard"].
			/// </summary>
			public string[] GetCOMPorts()
			{
                Util.LogIt(Util.LogLevel.DEBUG, "Store.GetCOMPorts");

				System.Collections.ArrayList ports = new System.Collections.ArrayList();
				
				COM_Port_Utility cp = new COM_Port_Utility();
				cp.Get_Available_VCP(10, out ports);
                string[] result = new string[ports.Count + 1];
                int i = 0;
                // foreach casts each ArrayList element to VCP_info, so an element of any other
                // type throws InvalidCastException.
                foreach (COM_Port_Utility.VCP_info vcp in ports)
                {
                    result[i] = vcp.VCP_name;
                    i++;
                }
                // The last slot was left free by the Count + 1 size.
                result[ports.Count] = "Wizard";
				return result;
			}

            [NonSerialized]
            public string DLLVer = "-";
            #endregion


            /// <summary>
            /// All four indices start at -1 and are only stored here.
            /// </summary>
            [NonSerialized]
            int familyIndex = -1;
            [NonSerialized]
            int classIndex = -1;
            [NonSerialized]
            int firmwareIndex = -1;
            [NonSerialized]
            int modelIndex = -1;

            public int FamilyIndex
            {
                get { return familyIndex; }
                set { familyIndex = value; }
            }

            public int ClassIndex
            {
                get { return classIndex; }
                set { classIndex = value; }
            }

            public int FirmwareIndex
            {
                get { return firmwareIndex; }
                set { firmwareIndex = value; }
            }

            public int ModelIndex
            {
                get { return modelIndex; }
                set { modelIndex = value; }
            }

            public enum DataOption { None, Model, Key, Rs485, TLAN };

            /// <summary>
            /// It has no initializer, so it starts as DataOption.None, the first enum member. The
            /// one-argument Get*Address overloads therefore return -1 until DataSource is set.
            /// </summary>
            [NonSerialized]
            DataOption dataSource;
            public DataOption DataSource
            {
                get { return dataSource; }
                set { dataSource = value; }
            }

            /// <summary>
            /// Serialized, unlike dataSource, and starts as Key.
            /// </summary>
            DataOption dataDestination = DataOption.Key;
            public DataOption DataDestination
            {
                get { return dataDestination; }
                set { dataDestination = value; }
            }

            public string NrBankVarName
            {
                get { return nrBankVarName; }
                set { nrBankVarName = value; }
            }

            public int NrRelays
            {
                get { return nrRelays; }
                set { nrRelays = value; }
            }

            /// <summary>
            /// needReadAll, noVars and unknownFW all start true and are only stored here.
            /// </summary>
            [NonSerialized]
            bool needReadAll = true;

            public bool Autologon
            {
                get { return autologon; }
                set { autologon = value; }
            }


            public bool NeedReadAll
            {
                get { return needReadAll; }
                set { needReadAll = value; }
            }

            [NonSerialized]
            bool noVars = true;

            public bool NoVars
            {
                get { return noVars; }
                set { noVars = value; }
            }

            [NonSerialized]
            bool unknownFW = true;

            public bool UnknownFW
            {
                get { return unknownFW; }
                set { unknownFW = value; }
            }

            /// <summary>
            /// Starts at 0; nothing in this class links it to BanksNR or the Banks dictionary.
            /// </summary>
            [NonSerialized]
            int keyBankNr = 0;

            public int KeyBankNr
            {
                get { return keyBankNr; }
                set { keyBankNr = value; }
            }

            public string FwHiVarName
            {
                get { return fwHiVarName; }
                set { fwHiVarName = value; }
            }

            public string FwLoVarName
            {
                get { return fwLoVarName; }
                set { fwLoVarName = value; }
            }

            public string HwLoVarName
            {
                get { return hwLoVarName; }
                set { hwLoVarName = value; }
            }

            public string HwHiVarName
            {
                get { return hwHiVarName; }
                set { hwHiVarName = value; }
            }
            public string HwVarName
            {
                get { return hwVarName; }
                set { hwVarName = value; }
            }

            public int DefaultMaxBanks
            {
                get { return defaultMaxBanks; }
                set { defaultMaxBanks = value; }
            }

            public bool UserChangedFW
            {
                get { return userChangedFW; }
                set { userChangedFW = value; }
            }

            [NonSerialized]
            private string currentSinopticName = "";

            /// <summary>
            /// Stored alongside SinContainer; this class does not tie the two together.
            /// </summary>
            public string CurrentSinopticName
            {
                get { return currentSinopticName; }
                set { currentSinopticName = value; }
            }

            [NonSerialized]
            private SinContainer sinContainer = null;

            public SinContainer SinContainer
            {
                get { return sinContainer; }
                set { sinContainer = value; }
            }

            public string LanAddressVarName
            {
                get { return lanAddressVarName; }
                set { lanAddressVarName = value; }
            }

            public string IsMasterSlaveVarName
            {
                get
                {
                    return isMasterSlaveVarName;
                }
                set
                {
                    isMasterSlaveVarName = value;
                }
            }

            public string SlaveIdVarName
            {
                get { return slaveIdVarName; }
                set { slaveIdVarName = value; }
            }

            public string RTCYearVarName
            {
                get { return rtcYear; }
                set { rtcYear = value; }
            }

            public string RTCMonthVarName
            {
                get { return rtcMonth; }
                set { rtcMonth = value; }
            }

            public string RTCDayVarName
            {
                get { return rtcDay; }
                set { rtcDay = value; }
            }

            public string RTCDayOfWeekVarName
            {
                get { return rtcDayOfWeek; }
                set { rtcDayOfWeek = value; }
            }

            public string RTCHourVarName
            {
                get { return rtcHour; }
                set { rtcHour = value; }
            }

            public string RTCMinuteVarName
            {
                get { return rtcMinute; }
                set { rtcMinute = value; }
            }

            /// <summary>
            /// Serialized even though private, as is still2cfDefaults below; both start false.
            /// </summary>
            private bool enabledCompleteWriting = false;

            public bool EnabledCompleteWriting
            {
                get { return enabledCompleteWriting; }
                set { enabledCompleteWriting = value; }
            }

            private bool still2cfDefaults = false;

            public bool Still2cfDefaults
            {
                get { return still2cfDefaults; }
                set { still2cfDefaults = value; }
            }
            /// <summary>
            /// Serialized. The loaders add to the first three after a successful load; RecentTXT is
            /// not touched in this class.
            /// </summary>
            public RecentFiles Recent2CF = new RecentFiles();
            public RecentFiles Recent2CD = new RecentFiles();
            public RecentFiles Recent2CW = new RecentFiles();
            public RecentFiles RecentTXT = new RecentFiles();

            public string File2CFDefaultDir = "";

            #region Settings handling

            /// <summary>
            /// Not serialized, so it is null until assigned.
            /// </summary>
            [NonSerialized]
            SettingsManager settings = null;

            public SettingsManager Settings
            {
                get { return settings; }
                set { settings = value; }
            }

            #endregion
            #region Helper section
            public enum ConnectionMode { MANUAL, PLAN, SV};
            /// <summary>
            /// The loaders set NotFound for a missing file, a wrong extension or an empty path, so
            /// NotFound does not mean the path itself was absent. Invalid is set when Load on an
            /// existing .2cf reports failure.
            /// </summary>
            public enum file2xxStatus { Valid, Invalid, NotFound};

            [NonSerialized]
            bool configurationAlreadyRead = false;

            /// <summary>
            /// Not serialized, so it starts false again after a restore.
            /// </summary>
            public bool ConfigurationAlreadyRead
            {
                get { return configurationAlreadyRead; }
                set { configurationAlreadyRead = value; }
            }

            [NonSerialized]
            bool dataSourceIsOk = false;

            public bool DataSourceIsOk
            {
                get { return dataSourceIsOk; }
                set { dataSourceIsOk = value; }
            }

            #endregion
            #region Data Management
            /// <summary>
            /// Works on the shared Config.ConfigStore instance rather than on this. It replaces
            /// Banks with a fresh dictionary holding BanksNR entries; for example, BanksNR 7 gives
            /// keys 0 to 6, each mapped to new Bank(i). BanksNR 0 or less leaves it empty.
            /// </summary>
            public void ResetBanks()
            {
                Config.ConfigStore.Banks = new Dictionary<int, Bank>();
                for (int i = 0; i < Config.ConfigStore.BanksNR; i++)
                    Config.ConfigStore.Banks.Add(i, new Bank(i));
            }

            /// <summary>
            /// Picks the address a variable uses for the given source. Model uses the TXT address,
            /// Key the E2P address, and Rs485 and TLAN share the plain Address. None, and any value
            /// outside the enum, give -1.
            /// </summary>
            public int GetAddress(VariableData var, DataOption dataSource)
            {
                switch (dataSource)
                {
                    case DataOption.None:
                        return -1;
                    case DataOption.Model:
                        return var.AddressTXT;
                    case DataOption.Key:
                        return var.AddressE2P;
                    case DataOption.Rs485:
                    case DataOption.TLAN:
                        return var.Address;
                }

                return -1;
            }

            /// <summary>
            /// Uses the current DataSource; for example, with DataSource Key it returns
            /// var.AddressE2P.
            /// </summary>
            public int GetAddress(VariableData var)
            {
                return GetAddress(var, dataSource);
            }

            /// <summary>
            /// Same mapping as GetAddress, applied to the visibility addresses.
            /// </summary>
            public int GetVisibilityAddress(VariableData var, DataOption dataSource)
            {
                switch (dataSource)
                {
                    case DataOption.None: return -1;
                    case DataOption.Model: return var.VisibilityAddressTXT;
                    case DataOption.Key: return var.VisibilityAddressE2P;
                    case DataOption.Rs485:
                    case DataOption.TLAN: return var.VisibilityAddress;
                }

                return -1;
            }

            /// <summary>
            /// Uses the current DataSource, so it returns -1 while that is None.
            /// </summary>
            public int GetVisibilityAddress(VariableData var)
            {
                return GetVisibilityAddress(var, dataSource);
            }

            /// <summary>
            /// Same mapping as GetAddress, applied to the uploadability addresses.
            /// </summary>
            public int GetUploadabilityAddress(VariableData var, DataOption dataSource)
            {
                switch (dataSource)
                {
                    case DataOption.None: return -1;
                    case DataOption.Model: return var.UploadabilityAddressTXT;
                    case DataOption.Key: return var.UploadabilityAddressE2P;
                    case DataOption.Rs485:
                    case DataOption.TLAN: return var.UploadabilityAddress;
                }

                return -1;
            }

            /// <summary>
            /// Uses the current DataSource, so it returns -1 while that is None.
            /// </summary>
            public int GetUploadabilityAddress(VariableData var)
            {
                return GetUploadabilityAddress(var, dataSource);
            }

            /// <summary>
            /// Same mapping as GetAddress, applied to the first-startup addresses.
            /// </summary>
            public int GetFirstStartupAddress(VariableData var, DataOption dataSource)
            {
                switch (dataSource)
                {
                    case DataOption.None: return -1;
                    case DataOption.Model: return var.FirstStartupAddressTXT;
                    case DataOption.Key: return var.FirstStartupAddressE2P;
                    case DataOption.Rs485:
                    case DataOption.TLAN: return var.FirstStartupAddress;
                }

                return -1;
            }

            /// <summary>
            /// Uses the current DataSource, so it returns -1 while that is None.
            /// </summary>
            public int GetFirstStartupAddress(VariableData var)
            {
                return GetFirstStartupAddress(var, dataSource);
            }
            #endregion
        }
    }
}
