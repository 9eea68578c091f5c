/*
 * Keeps one shared Store of configuration in a static field. The Store holds the loaded 2CF, 2CD,
 * 2CW and 2CT data files with their load statuses, recent-file lists, port settings, and the model
 * and session state that other code reads and writes through properties. Loading is driven by the
 * path setters: they call the private Load methods, keep the new path only when the status becomes
 * Valid, and otherwise reload the previous path. A successful 2CF load also pulls in the matching
 * 2CT file. The GetAddress overloads choose between a variable's AddressTXT and Address according
 * to the Model, TLAN or Rs485 option.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using CommissioningCommon;
using CommissioningCommon.Sinoptic;
using File2CFHelper;
using File2CFHelper.HighLevel;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters.Soap;
using System.Windows.Forms;

using DriverEvdEvo;
using ComPortUtility;
using IDriver;
using System.Drawing.Imaging;

namespace CommissioningEvdEvo
{
    /// <summary>
    /// Global Configuration.
    /// </summary>    
    public static class Config
    {
        #region Variables

        /// <summary>
        /// This is one instance shared by every caller of Config.ConfigStore. Assigning a new Store
        /// replaces all loaded files and settings at once.
        /// </summary>
        public static Store ConfigStore = new Store();

        #endregion

        /// <summary>
        /// The runtime formatters, such as the SOAP formatter imported above, write and restore
        /// only fields without [NonSerialized]. Marked fields come back with default values (null,
        /// 0, false) rather than their initializers. For that reason the Setups getter and the
        /// ModelName getter turn null into usable values.
        /// </summary>
        [Serializable]
        public class Store
        {
            [NonSerialized]
            private File2CFHelper.HighLevel.File2CF file2CF;
            [NonSerialized]
            private File2CFHelper.HighLevel.File2CD file2CD;
            [NonSerialized]
            private File2CFHelper.HighLevel.File2CD file2CW;
            [NonSerialized]
            private File2CFHelper.HighLevel.File2CT file2CT;
            [NonSerialized]
            private Dictionary<string,Setup> setups;

            /// <summary>
            /// These statuses are persisted, while the loaded file objects are not. After a
            /// restore, a status can read Valid while the matching file property is still null,
            /// until its path setter runs again.
            /// </summary>
            public file2xxStatus File2CFStatus = file2xxStatus.NotFound;
            public file2xxStatus File2CDStatus = file2xxStatus.NotFound;
            public file2xxStatus File2CWStatus = file2xxStatus.NotFound;
            [NonSerialized]
            private string modelTxtFile = "";
            [NonSerialized]
            private bool userChangedFW = false;

            // LAYOUT
            [NonSerialized]
            private string modelName = "";
            [NonSerialized]
            private int nrRelays = 5;
            [NonSerialized]
            private string fwHiVarName = "";
            [NonSerialized]
            private string fwLoVarName = "";
            [NonSerialized]
            private string hwHiVarName = "";
            [NonSerialized]
            private string hwLoVarName = "";
            [NonSerialized]
            private string hwVarName = "";
            [NonSerialized]
            private string lanAddressVarName = "";
            [NonSerialized]
            private bool UserAccessLevelInitialized = false;
            [NonSerialized]
            private int userAccessLevel = -1;
            /// <summary>
            /// The 2CF and 2CD paths are persisted. On the first File2CFPath or File2CDPath set
            /// after a restore, the file object is null, so the setter reloads even when the path
            /// is unchanged.
            /// </summary>
            private string file2CFPath = "";
            private string file2CDPath = "";
            /// <summary>
            /// Unlike the 2CF and 2CD paths, the 2CW path is not persisted.
            /// </summary>
            [NonSerialized]
            private string file2CWPath = "";
            public bool Valid = false;
            [NonSerialized]
            public bool LogEnabled = false;
            public string LogFilename = "";
            /// <summary>
            /// These recent lists are persisted. Each successful Load method adds its file name to
            /// the matching list.
            /// </summary>
            public RecentFiles Recent2CF = new RecentFiles();
            public RecentFiles Recent2CD = new RecentFiles();
            public RecentFiles Recent2CW = new RecentFiles();
            public RecentFiles RecentTXT = new RecentFiles();

            public string File2CFDefaultDir = "";
            /// <summary>
            /// The communication address and both port names are persisted across sessions.
            /// </summary>
            private int communicationAddress = 0;
            private string communicationPortRs485 = "";
            private string communicationPortTLan = "";
            [NonSerialized]
            public string DLLVer = "-";
            [NonSerialized]
            private bool autologon = false;
            /// <summary>
            /// These indexes start at -1, but after a restore they read 0, because [NonSerialized]
            /// fields skip their initializers.
            /// </summary>
            [NonSerialized]
            private int familyIndex = -1;
            [NonSerialized]
            private int classIndex = -1;
            [NonSerialized]
            private int firmwareIndex = -1;
            [NonSerialized]
            private int modelIndex = -1;
            [NonSerialized]
            private bool needReadAll = true;
            [NonSerialized]
            private DataSourceOption dataSource = DataSourceOption.None;
            [NonSerialized]
            private DataDestinationOption dataDestination = DataDestinationOption.Model;
            [NonSerialized]
            private bool noVars = true;
            [NonSerialized]
            private bool unknownFW = true;
            [NonSerialized]
            private string currentSinopticName = "";
            [NonSerialized]
            private SinContainer sinContainer = null;
            [NonSerialized]
            private Dictionary<string, CustomVarInfo> customVarList = null;
            [NonSerialized]
            private string relaysPresenceVarName;
            [NonSerialized]
            private bool configurationAlreadyRead = false;
            /// <summary>
            /// This setting is persisted, unlike most of the session flags around it.
            /// </summary>
            private bool enabledCompleteWriting = false;

            public enum DataSourceOption { None, Model, TLAN, Rs485}
            public enum DataDestinationOption { Model, TLAN, Rs485 }
            public enum ConnectionMode { MANUAL, PLAN, SV }
            public enum file2xxStatus { Valid, Invalid, NotFound }

            /// <summary>
            /// The file must exist and end in ".2cf" in any letter case; otherwise the status
            /// becomes NotFound and file2CF stays as it was. On success, file2CF is replaced, the
            /// status becomes Valid, the sibling .2ct is tried, and the name is added to Recent2CF.
            /// </summary>
            private void LoadFile2CF(string filename)
            {
                Util.LogIt(Util.LogLevel.DEBUG, "Store.LoadFile2CF Filename:{0}", filename);
                if (File.Exists(filename) && filename.ToLower().EndsWith(".2cf"))
                {
                    DateTime tstart = DateTime.Now;
                    Cursor prevCursor = Cursor.Current;
                    // The wait cursor is shown, and DoEvents processes pending window messages so
                    // the cursor appears before the blocking Load call runs on the UI thread.
                    Cursor.Current = Cursors.WaitCursor;
                    Application.DoEvents();
                    File2CFHelper.HighLevel.File2CF loaded2CF = new File2CFHelper.HighLevel.File2CF();
					// Load gives false on a file it cannot read; the previous file2CF is then kept.
					bool loaded = loaded2CF.Load(filename);
                    // The previous cursor is restored before the result is checked, so both
                    // outcomes leave the cursor as it was.
                    Cursor.Current = prevCursor;

                    if (!loaded)
                    {
                        this.File2CFStatus = file2xxStatus.Invalid;
                    }
                    else
                    {
                        file2CF = loaded2CF;
                        this.File2CFStatus = file2xxStatus.Valid;
                        // The lowercased file name with the .2ct extension, beside the .2cf: "C:\X\A.2CF"
                        // gives "C:\X\a.2ct". An absent .2ct is skipped silently, and an earlier
                        // file2CT is kept.
                        string file2ct = Path.Combine(Path.GetDirectoryName(filename), Path.GetFileName(filename).ToLower().Replace(".2cf", ".2ct"));
                        LoadFile2CT(file2ct);
                        // The file is added to Recent2CF only after the .2ct attempt, and only for
                        // a 2CF that loaded.
                        Recent2CF.Add(filename);
                    }
                }
                else
                {
                    this.File2CFStatus = file2xxStatus.NotFound;
                }
            }

            /// <summary>
            /// Works like LoadFile2CF with the ".2cd" extension, but the new object is assigned to
            /// file2CD before Load runs. The earlier instance is dropped whatever Load does, and
            /// the bool that Load may return is not read.
            /// </summary>
            private void LoadFile2CD(string filename)
            {
                Util.LogIt(Util.LogLevel.DEBUG, "Store.LoadFile2CD Filename:{0}", filename);
                if (File.Exists(filename) && filename.ToLower().EndsWith(".2cd"))
                {
                    DateTime tstart = DateTime.Now;
                    Cursor prevCursor = Cursor.Current;
                    Cursor.Current = Cursors.WaitCursor;
                    Application.DoEvents();
                    file2CD = new File2CFHelper.HighLevel.File2CD();

                    file2CD.Load(filename);
                    
                    Cursor.Current = prevCursor;

                    if (file2CD == null)
                    {
                        this.File2CDStatus = file2xxStatus.Invalid;
                    }
                    else
                    {
                        this.File2CDStatus = file2xxStatus.Valid;
                        Recent2CD.Add(filename);
                    }

                }
                else
                {
                    this.File2CDStatus = file2xxStatus.NotFound;
                }
            }

            /// <summary>
            /// Reads a .2cw file with the same File2CD reader type that 2CD files use. The object
            /// is stored in file2CW, and the outcome is reported through File2CWStatus.
            /// </summary>
            private void LoadFile2CW(string filename)
            {
                Util.LogIt(Util.LogLevel.DEBUG, "Store.LoadFile2CW Filename:{0}", filename);
                if (File.Exists(filename) && filename.ToLower().EndsWith(".2cw"))
                {
                    DateTime tstart = DateTime.Now;
                    Cursor prevCursor = Cursor.Current;
                    Cursor.Current = Cursors.WaitCursor;
                    Application.DoEvents();
                    file2CW = new File2CFHelper.HighLevel.File2CD();

                    file2CW.Load(filename);

                    Cursor.Current = prevCursor;

                    if (file2CW == null)
                    {
                        this.File2CWStatus = file2xxStatus.Invalid;
                    }
                    else
                    {
                        this.File2CWStatus = file2xxStatus.Valid;
                        Recent2CW.Add(filename);
                    }

                }
                else
                {
                    this.File2CWStatus = file2xxStatus.NotFound;
                }
            }

            /// <summary>
            /// No status field is kept for 2CT files. In the shown code, this method is called only
            /// from LoadFile2CF after a 2CF loads, so the 2CT data follows the current 2CF file.
            /// </summary>
            private void LoadFile2CT(string filename)
            {
                Util.LogIt(Util.LogLevel.DEBUG, "Store.LoadFile2CT Filename:{0}", filename);
                if (File.Exists(filename) && filename.ToLower().EndsWith(".2ct"))
                {
                    DateTime tstart = DateTime.Now;
                    Cursor prevCursor = Cursor.Current;
                    Cursor.Current = Cursors.WaitCursor;
                    Application.DoEvents();
                    file2CT = new File2CFHelper.HighLevel.File2CT();
                    file2CT.Load(filename);
                    Cursor.Current = prevCursor;
                }
            }

            public File2CFHelper.HighLevel.File2CF File2CF
            {
                get
                {
                    return file2CF;
                }
            }

            public File2CFHelper.HighLevel.File2CD File2CD
            {
                get
                {
                    return file2CD;
                }
            }

            public File2CFHelper.HighLevel.File2CD File2CW
            {
                get
                {
                    return file2CW;
                }
            }

            public File2CFHelper.HighLevel.File2CT File2CT
            {
                get
                {
                    return file2CT;
                }
            }

            /// <summary>
            /// Reads -1 until the setter runs once. Any value set, including -1, marks the level as
            /// initialized. After a restore, the flag is false again, so the level reads -1 until
            /// set.
            /// </summary>
            public int UserAccessLevel
            {
                get
                {
                    if(UserAccessLevelInitialized)
                        return userAccessLevel;
                    return -1;
                }

                set
                {
                    UserAccessLevelInitialized = true;
                    userAccessLevel = value;
                }
            }

            public string File2CFPath
            {
                get
                {
                    return file2CFPath;
                }

                // A load runs only when the path differs ignoring case, or when no 2CF is loaded.
                // Setting the same path while loaded does nothing. Example: with "C:\a.2cf"
                // loaded, setting "C:\b.txt" gives NotFound, and then "C:\a.2cf" is reloaded,
                // which restores Valid and re-adds it to Recent2CF. If no earlier path exists
                // (""), the reload also fails and the status stays NotFound.
                set
                {
                    
                    if (file2CFPath == null || value.ToLower() != file2CFPath.ToLower() || file2CF == null)
                    {
                        LoadFile2CF(value);
                        if (File2CFStatus == file2xxStatus.Valid)
                        {
                            file2CFPath = value;
                        }
                        else
                        {
                            // Ritorno al file caricato prima!
                            LoadFile2CF(file2CFPath);
                        }                        
                    }
                }
            }

            public string File2CDPath
            {
                get
                {
                    return file2CDPath;
                }

                set
                {

                    // This uses the same rule as File2CFPath: reload only when the path changes
                    // ignoring case or nothing is loaded, and fall back to the previous path when
                    // the new load is not Valid.
                    if (file2CDPath == null || value.ToLower() != file2CDPath.ToLower() || file2CD == null)
                    {
                        LoadFile2CD(value);
                        if (File2CDStatus == file2xxStatus.Valid)
                        {
                            file2CDPath = value;
                        }
                        else
                        {
                            // Ritorno al file caricato prima!
                            LoadFile2CD(file2CDPath);
                        }
                    }
                }
            }

            public string File2CWPath
            {
                get
                {
                    return file2CWPath;
                }

                // There is no same-path check here, so every set reloads the file. Setting ""
                // first clears the file and path. The following LoadFile2CW("") and the fallback
                // load of "" then both end as NotFound, so the 2CW stays cleared.
                set
                {
                    if (value == "")
                    {
                        file2CWPath = "";
                        file2CW = null;
                        File2CWStatus = file2xxStatus.NotFound;
                    }
                    LoadFile2CW(value);
                    if (File2CWStatus == file2xxStatus.Valid)
                    {
                        file2CWPath = value;
                    }
                    else
                    {
                        // Ritorno al file caricato prima!
                        LoadFile2CW(file2CWPath);
                    }
                }
            }

            /// <summary>
            /// The getter never returns null. A missing or null dictionary, for example after a
            /// restore or a null set, is replaced on first read with an empty one that is then
            /// kept.
            /// </summary>
            public Dictionary<string, Setup> Setups
            {
                get
                {
                    if (setups == null)
                        setups = new Dictionary<string, Setup>();
                    return setups;
                }
                set
                {
                    setups = value;
                }
            }

            public string ModelTxtFile
            {
                get
                {
                    return modelTxtFile;
                }
                set
                {
                    modelTxtFile = value;
                }
            }            

            /// <summary>
            /// The null check covers a restored Store, where this [NonSerialized] field is null
            /// instead of "".
            /// </summary>
            public string ModelName
            {
                get
                {
                    if (modelName == null)
                        return "";
                    return modelName;
                }

                set
                {
                    modelName = value;
                }
            }

            public int CommunicationAddress
            {
                get
                {
                    return this.communicationAddress;
                }
                set
                {
                    this.communicationAddress = value;
                }
            }

            public string CommunicationPortRS485
            {
                get
                {
                    return this.communicationPortRs485;
                }
                set
                {
                    this.communicationPortRs485 = value;
                }
            }

            public string CommunicationPortTLAN
            {
                get
                {
                    return this.communicationPortTLan;
                }
                set
                {
                    this.communicationPortTLan = value;
                }
            }

            public int FamilyIndex
            {
                get
                {
                    return familyIndex;
                }

                set
                {
                    familyIndex = value;
                }
            }

            public int ClassIndex
            {
                get
                {
                    return classIndex;
                }

                set
                {
                    classIndex = value;
                }
            }

            public int FirmwareIndex
            {
                get
                {
                    return firmwareIndex;
                }

                set
                {
                    firmwareIndex = value;
                }
            }

            public int ModelIndex
            {
                get
                {
                    return modelIndex;
                }

                set
                {
                    modelIndex = value;
                }
            }

            public DataSourceOption DataSource
            {
                get
                {
                    return dataSource;
                }

                set
                {
                    this.dataSource = value;
                }
            }

            public DataDestinationOption DataDestination
            {
                get
                {
                    return dataDestination;
                }

                set
                {
                    this.dataDestination = value;
                }
            }

            public int NrRelays
            {
                get
                {
                    return nrRelays;
                }

                set
                {
                    nrRelays = value;
                }
            }

            public bool Autologon
            {
                get
                {
                    return this.autologon;
                }

                set
                {
                    this.autologon = value;
                }
            }

            public bool NeedReadAll
            {
                get
                {
                    return needReadAll;
                }

                set
                {
                    needReadAll = value;
                }
            }

            public bool NoVars
            {
                get
                {
                    return this.noVars;
                }

                set
                {
                    noVars = value;
                }
            }

            public bool UnknownFW
            {
                get
                {
                    return unknownFW;
                }

                set
                {
                    unknownFW = value;
                }
            }

            public string FwHiVarName
            {
                get
                {
                    return fwHiVarName;

                }

                set
                {
                    fwHiVarName = value;
                }
            }

            public string FwLoVarName
            {
                get
                {
                    return fwLoVarName;
                }

                set
                {
                    fwLoVarName = value;
                }
            }

            public string HwLoVarName
            {
                get
                { 
                    return hwLoVarName;
                }

                set
                {
                    hwLoVarName = value;
                }
            }

            public string HwHiVarName
            {
                get
                {
                    return hwHiVarName;
                }

                set
                {
                    hwHiVarName = value;
                }
            }

            public string HwVarName
            {
                get
                {
                    return hwVarName;
                }

                set
                {
                    hwVarName = value;
                }

            }

            public bool UserChangedFW
            {
                get
                {
                    return userChangedFW;
                }

                set
                {
                    this.userChangedFW = value;
                }
            }

            public string CurrentSinopticName
            {
                get
                {
                    return currentSinopticName;
                }
                set
                {
                    currentSinopticName = value;
                }
            }           

            public SinContainer SinContainer
            {
                get
                {
                    return sinContainer;
                }
                set
                {
                    sinContainer = value;
                }
            }

            /// <summary>
            /// Returns the virtual COM port names in the order the utility lists them, plus a final
            /// "Wizard" entry, so the array is one longer than the port count. Example: two ports
            /// give {port1, port2, "Wizard"}. Each list element is cast to VCP_info.
            /// </summary>
            public String[] GetCOMPorts()
            {
                Util.LogIt(Util.LogLevel.DEBUG, "Store.GetCOMPorts");
                ArrayList list = new ArrayList();
                COM_Port_Utility COMUtility = new COM_Port_Utility();
                COMUtility.Get_Available_VCP(10, out list);
                String[] coms = new String[list.Count + 1];
                int i = 0;
                foreach (COM_Port_Utility.VCP_info info in list)
                {
                    coms[i] = info.VCP_name;
                    i++;
                }
                coms[list.Count] = "Wizard";
                return coms;
            }

            #region Custom Vars

            /// <summary>
            /// Unlike Setups, this property is not created on demand, so it stays null until a
            /// caller assigns a dictionary.
            /// </summary>
            public Dictionary<string, CustomVarInfo> CustomVarList
            {
                get
                {
                    return customVarList;
                }

                set
                {
                    customVarList = value;
                }
            }

            /// <summary>
            /// This is a struct, so reading an entry from CustomVarList yields a copy. Changing
            /// fields on that copy does not alter the dictionary entry unless the copy is stored
            /// back.
            /// </summary>
            public struct CustomVarInfo
            {
                public string varName;
                public int NrOptions;
                public string[] OptionDescriptions;
                public int bitPosition;
                public string Presence;
            }

            #endregion

            public string RelaysPresenceVarName
            {
                get
                { 
                    return relaysPresenceVarName;
                }
                set
                {
                    relaysPresenceVarName = value;
                }
            }

            public string LanAddressVarName
            {
                get
                {
                    return lanAddressVarName;
                }
                set
                {
                    lanAddressVarName = value;
                }
            }

            public bool EnabledCompleteWriting
            {
                get
                {
                    return enabledCompleteWriting;
                }
                set
                {
                    enabledCompleteWriting = value;
                }
            }

            public bool ConfigurationAlreadyRead
            {
                get
                {
                    return configurationAlreadyRead;
                }
                set
                {
                    configurationAlreadyRead = value;
                }
            }

            /// <summary>
            /// Model reads the variable's AddressTXT, TLAN and Rs485 read Address, and None or any
            /// value outside the enum gives -1.
            /// </summary>
            public int GetAddress(VariableData var, DataSourceOption source)
            {
                switch (source)
                {
                    case DataSourceOption.None:
                        return -1;
                    case DataSourceOption.Model:
                        return var.AddressTXT;
                    case DataSourceOption.TLAN:
                    case DataSourceOption.Rs485:
                        return var.Address;
                    default:
                        return -1;
                }
            }

            /// <summary>
            /// The destination enum has no None, so -1 comes back only for values outside the enum.
            /// </summary>
            public int GetAddress(VariableData var, DataDestinationOption dest)
            {
                switch (dest)
                {
                    case DataDestinationOption.Model:
                        return var.AddressTXT;
                    case DataDestinationOption.TLAN:
                    case DataDestinationOption.Rs485:
                        return var.Address;
                    default:
                        return -1;
                }
            }

            /// <summary>
            /// Applies the same mapping as the source overload, using the stored DataSource. With
            /// the default None, every call returns -1.
            /// </summary>
            public int GetAddress(VariableData var)
            {
                switch (dataSource)
                {
                    case DataSourceOption.None:
                        return -1;
                    case DataSourceOption.Model:
                        return var.AddressTXT;
                    case DataSourceOption.TLAN:
                    case DataSourceOption.Rs485:
                        return var.Address;
                    default:
                        return -1;
                }
            }

        }
    }
}
