/*
 * Holds the program's configuration in one shared Store object, reached through
 * Config.ConfigStore. The Store tracks the 2CF, 2CD, 2CW and 2CT files and their load status,
 * recent-file lists, the bank and setup dictionaries, model and variable names, communication
 * settings, and the data source used to pick variable addresses. Assigning a File2CFPath,
 * File2CDPath or File2CWPath property starts a load. The setter calls a private loader, which
 * checks that the file exists and has the right extension, loads it under a wait cursor, and
 * records the status and a recent entry. If the new file does not load as Valid, the setter
 * reloads the previous path. A valid 2CF also pulls in the 2CT file that sits beside it.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;
using System.IO;
using File2CFHelper;
using File2CFHelper.HighLevel;
using ComPortUtility;
using CommissioningCommon;

namespace CommissioningIR33
{
    /// <summary>
    /// Classe di utility per accesso a dati di configurazione.
    /// Comprende la collezione di bank dichiarabili in un prodotto
    /// ed ognuno dei valori parziali (banco anteriore, posteriore, attivi, riposo)
    /// </summary>
    public static class Config
    {
        /// <summary>
        /// Store is [Serializable], so its fields without [NonSerialized] go through runtime
        /// serialization and the rest are left out. The kept fields are the three statuses, the 2CF
        /// and 2CD paths, the recent lists, LogFilename, File2CFDefaultDir, Valid, the
        /// communication settings and dataDest. Loaded file objects and most model settings are not
        /// kept.
        /// </summary>
        [Serializable]
        public class Store
        {
            /// <summary>
            /// The explicit values 0, 1 and 2 fix the integer each name converts to.
            /// </summary>
            public enum ConnectionMode
            {
                MANUAL = 0,
                PLAN=1,
                SV=2,
            }

            /// <summary>
            /// Chooses which address set of a VariableData the GetAddress and GetVisibilityAddress
            /// methods read: Model reads the TXT fields, Key the E2P fields and Device the plain
            /// ones. None gives -1.
            /// </summary>
            public enum DataOption
            {
                None,
                Model,
                Key,
                Device
            }


            #region Constructor

            /// <summary>
            /// The constructor is empty, so the defaults come from field initializers: 7 banks, 5
            /// relays, DataSource None and every status NotFound.
            /// </summary>
            public Store()
            {
            }

            #endregion

            #region Utility Methods

            /// <summary>
            /// Get array of available serial ports on pc
            /// </summary>
            /// <returns></returns>
            public string[] GetCOMPorts()
            {
                Util.LogIt(Util.LogLevel.INFO, "Store.GetCOMPorts");
                ArrayList coms = new ArrayList();//COM Ports in string format from Windows Operating System.
                COM_Port_Utility COMUtility = new COM_Port_Utility();
                // Get_Available_VCP fills coms with VCP_info entries, and the loop below casts
                // each element to that type.
                COMUtility.Get_Available_VCP(10, out coms);
                // The array has one slot more than the number of ports found, so the last entry
                // can hold "Wizard". For example, two ports give a length-3 array with the port
                // names at 0 and 1 and "Wizard" at 2. With no ports the result is just "Wizard".
                string[] cs = new string[coms.Count + 1];
                int i = 0;
                foreach (COM_Port_Utility.VCP_info vcp in coms)
                {
                    cs[i] = vcp.VCP_name;
                    i++;
                }
                cs[coms.Count] = "Wizard";
                return (cs);
            }

            /// <summary>
            /// Riempie Banks con tutti i Bank che ci sono nel prodotto.
            /// </summary>
            public void ResetBanks()
            {
                // Works on the shared Config.ConfigStore rather than on this instance, and
                // replaces the whole dictionary, so earlier Bank objects are dropped. Keys run
                // from 0 to BanksNR-1, which is 0 to 6 with the default of 7. A BanksNR of zero or
                // less leaves the dictionary empty.
                ConfigStore.Banks = new Dictionary<int, Bank>();
                for (int i = 0; i < ConfigStore.BanksNR; i++)
                {
                    ConfigStore.Banks.Add(i, new Bank(i));
                }
            }

            /// <summary>
            /// Returns -1 for None and for any value outside the enum, so callers can read -1 as
            /// "no address for this source".
            /// </summary>
            public int GetAddress(VariableData var, DataOption data)
            {
                switch (data)
                {
                    case DataOption.None:
                        return -1;
                    case DataOption.Model:
                        return var.AddressTXT;
                    case DataOption.Key:
                        return var.AddressE2P;
                    case DataOption.Device:
                        return var.Address;
                    default:
                        return -1;
                }
            }

            /// <summary>
            /// Reads the current DataSource, so results follow every reassignment of DataSource.
            /// With the default None, every lookup returns -1.
            /// </summary>
            public int GetAddress(VariableData var)
            {
                return GetAddress(var, dataSource);
            }

            /// <summary>
            /// Same mapping as GetAddress, but over the visibility address fields.
            /// </summary>
            public int GetVisibilityAddress(VariableData var, DataOption data)
            {
                switch (data)
                {
                    case DataOption.None:
                        return -1;
                    case DataOption.Model:
                        return var.VisibilityAddressTXT;
                    case DataOption.Key:
                        return var.VisibilityAddressE2P;
                    case DataOption.Device:
                        return var.VisibilityAddress;
                    default:
                        return -1;
                }
            }

            /// <summary>
            /// Like the one-argument GetAddress, this depends on the DataSource current at call
            /// time.
            /// </summary>
            public int GetVisibilityAddress(VariableData var)
            {
                return GetVisibilityAddress(var, dataSource);
            }

            #endregion

            #region File2CF Properties

            /// <summary>
            /// The loaded 2CF object is excluded from serialization. A restored Store therefore has
            /// File2CFPath set but no loaded file until the path is assigned again.
            /// </summary>
            [NonSerialized()]
            File2CFHelper.HighLevel.File2CF file2CF;

            /// <summary>
            /// Starts as NotFound and is rewritten by every LoadFile2CF call.
            /// </summary>
            public file2xxStatus File2CFStatus = file2xxStatus.NotFound;
            /// <summary>
            /// Accepts only an existing file whose name ends in .2cf in any letter case. Anything
            /// else, an empty name included, sets NotFound and keeps the previously loaded object.
            /// </summary>
            private void LoadFile2CF(string filename)
            {
                Util.LogIt(Util.LogLevel.INFO, "Store.LoadFile2CF Filename:{0}", filename);
                if (File.Exists(filename) && filename.ToLower().EndsWith(".2cf"))
                {
                    DateTime st = DateTime.Now;
                    Cursor oldCur = System.Windows.Forms.Cursor.Current;
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                    // DoEvents lets the wait cursor appear before Load blocks the UI thread.
                    System.Windows.Forms.Application.DoEvents();
                    file2CF = new File2CFHelper.HighLevel.File2CF();
                    bool loaded = file2CF.Load(filename);
                    // The previous cursor is restored before the result is checked, so it comes
                    // back on both outcomes.
                    System.Windows.Forms.Cursor.Current = oldCur;
                    // Load gives false on a file it cannot read.
                    if (!loaded)
                    {
                        // Returning here skips the 2CT load and the Recent2CF entry.
                        File2CFStatus = file2xxStatus.Invalid;
                        return;
                    }
                    File2CFStatus = file2xxStatus.Valid;

                    // The 2CT file is looked for in the 2CF's directory under the lowercased 2CF
                    // name with .2cf turned into .2ct. For example, C:\Cfg\Model.2CF gives
                    // C:\Cfg\model.2ct. If that file is absent, file2CT keeps whatever it held
                    // before.
                    LoadFile2CT(Path.Combine(Path.GetDirectoryName(filename), Path.GetFileName(filename).ToLower().Replace(".2cf", ".2ct")));
                    // A recent entry is recorded only after a successful load.
                    Recent2CF.Add(filename);
                }
                else
                {
                    File2CFStatus = file2xxStatus.NotFound;
                }
            }

            /// <summary>
            /// Null until LoadFile2CF has constructed an object.
            /// </summary>
            public File2CFHelper.HighLevel.File2CF File2CF
            {
                get { return file2CF; }
            }

            /// <summary>
            /// One status type is shared by the 2CF, 2CD and 2CW loaders. Valid follows a load,
            /// Invalid means the load was rejected, and NotFound covers a missing file or a wrong
            /// extension.
            /// </summary>
            public enum file2xxStatus
            {
                Valid,
                Invalid,
                NotFound
            }
            #endregion

            #region File2CD Properties

            [NonSerialized()]
            File2CFHelper.HighLevel.File2CD file2CD;

            public file2xxStatus File2CDStatus = file2xxStatus.NotFound;
            /// <summary>
            /// Same gatekeeping as LoadFile2CF, but for the .2cd extension. An existing .2cd file
            /// leads to Valid and a Recent2CD entry, and no companion file is loaded.
            /// </summary>
            private void LoadFile2CD(string filename)
            {
                Util.LogIt(Util.LogLevel.INFO, "Store.LoadFile2CD Filename:{0}", filename);
                if (File.Exists(filename) && filename.ToLower().EndsWith(".2cd"))
                {
                    DateTime st = DateTime.Now;
                    Cursor oldCur = System.Windows.Forms.Cursor.Current;
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                    System.Windows.Forms.Application.DoEvents();
                    file2CD = new File2CFHelper.HighLevel.File2CD();
                    file2CD.Load(filename);
                    System.Windows.Forms.Cursor.Current = oldCur;
                    if (file2CD == null)
                    {
                        File2CDStatus = file2xxStatus.Invalid;
                        return;
                    }
                    File2CDStatus = file2xxStatus.Valid;
                    Recent2CD.Add(filename);
                }
                else
                {
                    File2CDStatus = file2xxStatus.NotFound;
                }
            }

            public File2CFHelper.HighLevel.File2CD File2CD
            {
                get { return file2CD; }
            }
            #endregion

            #region File2CW Properties

            /// <summary>
            /// The 2CW file is held in a File2CD object, so it is read by the same loader class as
            /// the 2CD file.
            /// </summary>
            [NonSerialized()]
            File2CFHelper.HighLevel.File2CD file2CW;

            public file2xxStatus File2CWStatus = file2xxStatus.NotFound;
            /// <summary>
            /// Counterpart of LoadFile2CD for .2cw names; it records into Recent2CW.
            /// </summary>
            private void LoadFile2CW(string filename)
            {
                Util.LogIt(Util.LogLevel.INFO, "Store.LoadFile2CW Filename:{0}", filename);
                if (File.Exists(filename) && filename.ToLower().EndsWith(".2cw"))
                {
                    DateTime st = DateTime.Now;
                    Cursor oldCur = System.Windows.Forms.Cursor.Current;
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                    System.Windows.Forms.Application.DoEvents();
                    file2CW = new File2CFHelper.HighLevel.File2CD();
                    file2CW.Load(filename);
                    System.Windows.Forms.Cursor.Current = oldCur;
                    if (file2CW == null)
                    {
                        File2CWStatus = file2xxStatus.Invalid;
                        return;
                    }
                    File2CWStatus = file2xxStatus.Valid;
                    Recent2CW.Add(filename);
                }
                else
                {
                    File2CWStatus = file2xxStatus.NotFound;
                }
            }

            public File2CFHelper.HighLevel.File2CD File2CW
            {
                get { return file2CW; }
            }
            #endregion

            #region File2CT Properties

            [NonSerialized()]
            File2CFHelper.HighLevel.File2CT file2CT;

            /// <summary>
            /// Stays null until a valid 2CF with an existing .2ct beside it has been loaded.
            /// </summary>
            public File2CFHelper.HighLevel.File2CT File2CT
            {
                get { return file2CT; }
            }

            /// <summary>
            /// Unlike the other loaders, this one keeps no status and adds no recent entry. A
            /// missing file or wrong extension just leaves file2CT as it was.
            /// </summary>
            private void LoadFile2CT(string filename)
            {
                Util.LogIt(Util.LogLevel.INFO, "Store.LoadFile2CT Filename:{0}", filename);
                if (File.Exists(filename) && filename.ToLower().EndsWith(".2ct"))
                {
                    DateTime st = DateTime.Now;
                    Cursor oldCur = System.Windows.Forms.Cursor.Current;
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                    System.Windows.Forms.Application.DoEvents();
                    file2CT = new File2CFHelper.HighLevel.File2CT();
                    file2CT.Load(filename);
                    System.Windows.Forms.Cursor.Current = oldCur;
                }
            }
            #endregion

            #region AccessLevel Properties

            [NonSerialized()]
            int userAccessLevel = -1;

            /// <summary>
            /// Reads -1 until the setter has run once, because the getter checks
            /// UserAccessLevelInitialized. After that it returns whatever was set, -1 included.
            /// </summary>
            public int UserAccessLevel
            {
                get 
                {
                    if (UserAccessLevelInitialized) 
                        return userAccessLevel; 
                    else 
                        return -1;  
                }
                set 
                {
                    UserAccessLevelInitialized = true;
                    userAccessLevel = value; 
                }
            }
            #endregion

            #region 2CF Properties
            /// <summary>
            /// This path is serialized while the loaded object is not, so the last path survives a
            /// save but the file itself must be loaded again.
            /// </summary>
            string file2CFPath = "";
            public string File2CFPath
            {
                get 
                { 
                    return file2CFPath; 
                }
                // Reassigning the current path (case ignored) does nothing only while a 2CF is
                // loaded. A new path is kept only if it loads Valid; otherwise the previous path
                // is loaded again. Afterwards File2CFStatus describes the previous path, not the
                // rejected one, so compare File2CFPath with the assigned value to learn whether it
                // was accepted. For example, an unreadable new file after an empty previous path
                // ends as NotFound.
                set
                {
                    if (file2CFPath != null && value.ToLower() == file2CFPath.ToLower() && file2CF != null)
                        return;

                    LoadFile2CF(value);
                    if (this.File2CFStatus == file2xxStatus.Valid)
                    {
                        file2CFPath = value;
                    }
                    else
                    {
                        LoadFile2CF(file2CFPath);
                    }
                }
            }

            #endregion

            #region 2CD Properties
            string file2CDPath = "";
            public string File2CDPath
            {
                get { return file2CDPath; }
                // Same accept-or-revert rule as File2CFPath, applied to the 2CD file and
                // File2CDStatus.
                set
                {
                    if (file2CDPath != null && value.ToLower() == file2CDPath.ToLower() && file2CD != null)
                        return;

                    LoadFile2CD(value);
                    if (this.File2CDStatus == file2xxStatus.Valid)
                    {
                        file2CDPath = value;
                    }
                    else
                    {
                        LoadFile2CD(file2CDPath);
                    }
                }
            }

            #endregion

            #region 2CW Properties
            /// <summary>
            /// Not serialized, so a restored Store starts with no 2CW path even though Recent2CW is
            /// kept.
            /// </summary>
            [NonSerialized()]
            string file2CWPath = "";
            public string File2CWPath
            {
                get { return file2CWPath; }
                // There is no same-path shortcut here, so every assignment reloads the file. An
                // empty value first clears the path, the object and the status. Both loads that
                // follow then see an empty name and leave the status NotFound, so assigning ""
                // unloads the 2CW.
                set
                {
                    if (value == "")
                    {
                        file2CWPath = "";
                        file2CW = null;
                        File2CWStatus = file2xxStatus.NotFound;
                    }
                    LoadFile2CW(value);
                    if (this.File2CWStatus == file2xxStatus.Valid)
                    {
                        file2CWPath = value;
                    }
                    else
                    {
                        LoadFile2CW(file2CWPath);
                    }
                }
            }
            public string LogFilename = "";
            #endregion
            
            #region Recents Properties

            /// <summary>
            /// Each recent list is serialized. Recent2CF, Recent2CD and Recent2CW get an entry only
            /// when a file of their type loads Valid.
            /// </summary>
            public RecentFiles Recent2CF = new RecentFiles();
            public RecentFiles Recent2CD = new RecentFiles();
            public RecentFiles Recent2CW = new RecentFiles();
            public RecentFiles RecentTXT = new RecentFiles();
            public string File2CFDefaultDir = "";
          
            #endregion
                    
            #region Banks Properties
            /// <summary>
            /// Gets or sets the maximum number of Banks
            /// </summary>
            [NonSerialized()]
            int banksNR = 7;

            /// <summary>
            /// Gets or sets the maximumbanks.
            /// </summary>
            /// <value>The maximumbanks.</value>
            public int MaxBanks
            {
                // MaxBanks, DefaultMaxBanks and BanksNR are three separate fields, each starting
                // at 7. ResetBanks sizes the dictionary from BanksNR, not from MaxBanks.
                get { return maxBanks; }
                set { maxBanks = value; }
            }

            /// <summary>
            /// Gets or sets the maximum number of banks
            /// </summary>
            [NonSerialized()]
            int maxBanks = 7;

            [NonSerialized()]
            int defaultMaxBanks = 7;

            /// <summary>
            /// Current set of banks
            /// </summary>
            public Dictionary<int, Bank> Banks
            {
                // Created on first read, so the getter never returns null. Assigning null makes
                // the next read start a new empty dictionary.
                get 
                {
                    if (banks == null)
                    {
                        banks = new Dictionary<int, Bank>();
                    }
                    return banks; 
                }
                set { banks = value; }
            }

            /// <summary>
            /// Gets or sets the banks.
            /// </summary>
            /// <value>The banks.</value>
            [NonSerialized()]
            Dictionary<int, Bank> banks;

            #endregion

            #region Setup Properties
            
            /// <summary>
            /// Current set of setups
            /// </summary>
            public Dictionary<string, Setup> Setups
            {
                // Same lazy creation as Banks, keyed by string.
                get
                {
                    if (setups == null)
                    {
                        setups = new Dictionary<string, Setup>();
                    }
                    return setups;
                }
                set { setups = value; }
            }

            /// <summary>
            /// Gets or sets the setups.
            /// </summary>
            /// <value>The setups.</value>
            [NonSerialized()]
            Dictionary<string, Setup> setups;

            #endregion

            #region ModelTxtFile Properties
            [NonSerialized()]
            string modelTxtFile = "";
            public string ModelTxtFile
            {
                get { return modelTxtFile; }
                set { modelTxtFile = value; }
            }
            #endregion

            #region NrBank Properties
            [NonSerialized()]
            string nrBankVarName = "";
            public string NrBankVarName
            {
                get { return nrBankVarName; }
                set { nrBankVarName = value; }
            }

            [NonSerialized()]
            bool userChangedFW = false;
            public bool UserChangedFW
            {
                get { return userChangedFW; }
                set { userChangedFW = value; }
            }

            /// <summary>
            /// Gets or sets the number of banks
            /// </summary>
            public int BanksNR
            {
                get { return banksNR; }
                set { banksNR = value; }
            }
            #endregion

            #region NrRelays Properties
            /// <summary>
            /// Gets or Sets the number of Relays
            /// </summary>
            [NonSerialized()]
            int nrRelays = 5;
            public int NrRelays
            {
                get { return nrRelays; }
                set { nrRelays = value; }
            }
            #endregion

            #region LAN Properties
            /// <summary>
            /// Gets or Sets the LanAddress Variavle Name
            /// </summary>
            [NonSerialized()]
            string lanAddressVarName = "H0";
            public string LanAddressVarName
            {
                get { return lanAddressVarName; }
                set { lanAddressVarName = value; }
            }
            #endregion

            #region ModelName Properties
            [NonSerialized()]
            string modelName = "";
            /// <summary>
            /// Gets or Sets the model name
            /// </summary>
            public string ModelName
            {
                get 
                {
                    // A null value that was set reads back as an empty string.
                    if (modelName == null)
                        return "";
                    else
                        return modelName; 
                }
                set { modelName = value; }
            }
            #endregion

            #region Status Properties

            /// <summary>
            /// Gets or Sets if the Wizard Configuration is Valid or not
            /// </summary>
            public bool Valid;

            /// <summary>
            /// Set by the UserAccessLevel setter and not reset anywhere in this class, so once a
            /// level is assigned the getter stops falling back to -1.
            /// </summary>
            [NonSerialized()]
            bool UserAccessLevelInitialized = false;

            [NonSerialized()]
            string rtc = "pres_rtc";
            public string Rtc
            {
                get { return rtc;}
                set { rtc = value; }
            }
            #endregion
            
            #region Communication Address Properties
            /// <summary>
            /// The address and both port strings are serialized, so the communication settings
            /// persist with the Store.
            /// </summary>
            int communicationAddress;
            string communicationPortKey = "";
            string communicationPortDevice = "";
            /// <summary>
            /// Gets or sets the communication addres.
            /// </summary>
            /// <value>The communication addres.</value>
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
            public string CommunicationPortDevice
            {
                get { return communicationPortDevice; }
                set { communicationPortDevice = value; }
            }
            #endregion
            /// <summary>
            /// Gets or sets the DLL ver.
            /// </summary>
            [NonSerialized()]
            public string DLLVer = "-";

            #region Modbus And E2P Model access
            /// <summary>
            /// The family, class and model indices default to -1 and, like the flags below, are
            /// left out of serialization.
            /// </summary>
            [NonSerialized()]
            int familyIndex = -1;
            [NonSerialized()]
            int classIndex = -1;
            [NonSerialized()]
            int modelIndex = -1;
            [NonSerialized()]
            bool autologon = false;
            [NonSerialized()]
            bool needReadAll = true;
            [NonSerialized()]
            bool noVars = true;
            /// <summary>
            /// dataSource is excluded from serialization and starts as None, while dataDest below
            /// is serialized. The GetAddress and GetVisibilityAddress overloads without a
            /// DataOption read dataSource.
            /// </summary>
            [NonSerialized()]
            DataOption dataSource = DataOption.None;
            DataOption dataDest = DataOption.None;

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
            public int ModelIndex
            {
                get { return modelIndex; }
                set { modelIndex = value; }
            }
            /// <summary>
            /// Changing this redirects every later single-argument GetAddress and
            /// GetVisibilityAddress call to another address set.
            /// </summary>
            public DataOption DataSource
            {
                get { return dataSource; }
                set { dataSource = value; }
            }
            public DataOption DataDest
            {
                get { return dataDest; }
                set { dataDest = value; }
            }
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
            public bool NoVars
            {
                get { return noVars; }
                set { noVars = value; }
            }
            #endregion

            #region Key Bank Type
            [NonSerialized()]
            int keyBankNr = -1; // il banco della chiave usato in read Star,  per chiavi dealer
            public int KeyBankNr
            {
                get { return keyBankNr; }
                set { keyBankNr = value; }
            }
            #endregion

            /// <summary>
            /// A plain flag with no logic of its own. It is false in a new Store and excluded from
            /// serialization.
            /// </summary>
            [NonSerialized()]
            bool configurationAlreadyRead = false;
            public bool ConfigurationAlreadyRead
            {
                get { return configurationAlreadyRead; }
                set { configurationAlreadyRead = value; }
            }

            #region eeprom Info
            [NonSerialized()]
            string fwHiVarName = "";
            public string FwHiVarName
            {
                get { return fwHiVarName; }
                set { fwHiVarName = value; }
            }
            [NonSerialized()]
            string fwLoVarName = "";
            public string FwLoVarName
            {
                get { return fwLoVarName; }
                set { fwLoVarName = value; }
            }
            [NonSerialized()]
            string hwVarName = "";
            public string HwVarName
            {
                get { return hwVarName; }
                set { hwVarName = value; }
            }

            [NonSerialized()]
            bool unknownFW = true;

            public bool UnknownFW
            {
                get { return unknownFW; }
                set { unknownFW = value; }
            }
            #endregion

            /// <summary>
            /// Independent of MaxBanks: setting one does not change the other.
            /// </summary>
            public int DefaultMaxBanks
            {
                get { return defaultMaxBanks; }
                set { defaultMaxBanks = value; }
            }

        }

        /// <summary>
        /// Gets the config store.
        /// </summary>
        /// <value>The config store.</value>
        public static Store ConfigStore = new Store();
    }
}
