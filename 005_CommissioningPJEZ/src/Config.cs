/*
 * Holds the program's configuration in one shared Store instance, reached through
 * Config.ConfigStore. Store loads the 2CF, 2CD and 2CW files through their path setters, which
 * call private loaders that show a wait cursor, build a loader object and set a status enum; a
 * valid 2CF also pulls in a 2CT file beside it. Store also carries session state such as user
 * level, model indices and firmware flags. It maps each variable to its model (TXT) or key (E2P)
 * address by the selected data source or destination. Fields marked NonSerialized are left out of
 * runtime serialization of the Store.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using System.Xml.Serialization;
using System.IO;

using CommissioningCommon;

namespace CommissioningPJEZ
{
    public static class Config
    {
        /// <summary>
        /// Static field, so every caller that uses Config.ConfigStore sees the same Store, and
        /// assigning a new Store replaces it for all of them.
        /// </summary>
        public static Store ConfigStore = new Store();

        [Serializable]
        public class Store
        {
            /// <summary>
            /// Selects which address set a variable is read from: None makes each source overload
            /// of the GetXxxAddress methods return -1, Model picks the TXT addresses and Key picks
            /// the E2P ones.
            /// </summary>
            public enum DataSourceOption
            {
                None,
                Model,
                Key
            }

			/// <summary>
			/// Result of the last load attempt: Valid after a successful load, Invalid when
			/// LoadFile2CF's Load returns false or the loaded object is null, NotFound when the
			/// file is missing or has the wrong extension.
			/// </summary>
			public enum file2xxStatus
			{
				Valid,
				Invalid,
				NotFound
			}

			/// <summary>
			/// Plain public fields, kept in serialization, and overwritten on each load attempt
			/// made through the path setters.
			/// </summary>
			public file2xxStatus File2CFStatus = file2xxStatus.NotFound;
			public file2xxStatus File2CDStatus = file2xxStatus.NotFound;
			public file2xxStatus File2CWStatus = file2xxStatus.NotFound;
			
			/// <summary>
			/// Loaded file objects are kept out of serialization; of the paths, only those of the
			/// 2CF and 2CD files are serialized fields.
			/// </summary>
			[NonSerialized]
            private File2CFHelper.HighLevel.File2CF file2CF;
			[NonSerialized]
            private File2CFHelper.HighLevel.File2CD file2CD;
			/// <summary>
			/// Holds a 2CW file, loaded with the same File2CD loader class as the 2CD file.
			/// </summary>
			[NonSerialized]
            private File2CFHelper.HighLevel.File2CD file2CW;
			[NonSerialized]
			private File2CFHelper.HighLevel.File2CT file2CT;
			[NonSerialized]
            private Easy easy;
            [NonSerialized]
            private string modelTxtFile = "";
            [NonSerialized]
            private string modelName = "";
            [NonSerialized]
            private int nrRelays = 5;
            /// <summary>
            /// Starts at -1; the UserAccessLevel getter also returns -1 until its setter has run
            /// once.
            /// </summary>
            [NonSerialized]
            private int userAccessLevel = -1;
			
			private string file2CFPath = "";
            private string file2CDPath = "";
			/// <summary>
			/// Unlike the 2CF and 2CD paths, the 2CW path is not serialized.
			/// </summary>
			[NonSerialized]
            private string file2CWPath = "";
            public string LogFilename = "";

            /// <summary>
            /// The 2CF, 2CD and 2CW lists each get a file added after a valid load of that type.
            /// </summary>
            public CommissioningCommon.RecentFiles Recent2CF = new CommissioningCommon.RecentFiles();
            public CommissioningCommon.RecentFiles Recent2CD = new CommissioningCommon.RecentFiles();
            public CommissioningCommon.RecentFiles Recent2CW = new CommissioningCommon.RecentFiles();
            public CommissioningCommon.RecentFiles RecentTXT = new CommissioningCommon.RecentFiles();

            public string File2CFDefaultDir = "";

            private int communicationAddress = 199;
            private string communicationPortKey = "";

            [NonSerialized]
            public string DLLVer = "-";

            [NonSerialized]
            private int familyIndex = -1;
            [NonSerialized]
            private int classIndex = -1;
            [NonSerialized]
            private int modelIndex = -1;

            /// <summary>
            /// Serialized, unlike dataSource, and starts as Key.
            /// </summary>
            private DataDestinationOption dataDestination = DataDestinationOption.Key;

            /// <summary>
            /// Has no None member, so the destination overloads of the GetXxxAddress methods return
            /// -1 only through their default case.
            /// </summary>
            public enum DataDestinationOption
            {
                Model,
                Key
            }

            [NonSerialized]
            private Dictionary<string, Setup> setups;

            [NonSerialized]
            private bool userChangedFW = false;

            [NonSerialized]
            private bool UserAccessLevelInitialized = false;

            public bool Valid = false;

            [NonSerialized]
            private bool autologon = false;

            [NonSerialized]
            private bool needReadAll = true;

            [NonSerialized]
            private bool noVars = true;

            [NonSerialized]
            private bool noFWSelected = true;

            [NonSerialized]
            private bool unknownFW = true;

			/// <summary>
			/// Not initialized, so it starts at None, the first enum member, and the
			/// single-argument GetXxxAddress methods return -1 until DataSource is set.
			/// </summary>
			[NonSerialized]
			private DataSourceOption dataSource;

			[NonSerialized]
			private CommissioningCommon.SettingsManager settings;

			[NonSerialized]
			private bool configurationAlreadyRead = false;


            /// <summary>
            /// Loads a .2cf file into a new File2CF and sets File2CFStatus; the extension test is
            /// case-insensitive, so "A.2CF" passes. On a valid load the matching 2CT is loaded and
            /// the file joins Recent2CF. A missing file leaves file2CF untouched, while a file that
            /// exists replaces file2CF whether or not Load succeeds.
            /// </summary>
            private void LoadFile2CF(string filename)
            {
				Util.LogIt(Util.LogLevel.Debug, "Store.LoadFile2CF Filename:{0}", filename);

				if (File.Exists(filename) && (filename.ToLower().EndsWith(".2cf")))
                {
				    DateTime start = DateTime.Now;
				    Cursor oldC = Cursor.Current;
				    // The wait cursor is set first and DoEvents lets the form handle pending
				    // messages, so the cursor change shows before the blocking load.
				    Cursor.Current = Cursors.WaitCursor;
				    Application.DoEvents();
                            
					file2CF = new File2CFHelper.HighLevel.File2CF();
					bool loaded = file2CF.Load(filename);

				    Cursor.Current = oldC;
                    
					// Load gives false on a file it cannot read.
					if (!loaded)
					{
						File2CFStatus = file2xxStatus.Invalid;
					}
					else
					{
						File2CFStatus = file2xxStatus.Valid;
						// The 2CT file is looked for next to the 2CF file, under the same name
						// with the lowercased name and the .2ct extension, for example "A.2CF"
						// gives "a.2ct".
						LoadFile2CT(Path.Combine(Path.GetDirectoryName(filename), Path.GetFileName(filename).ToLower().Replace(".2cf", ".2ct")));
						Recent2CF.Add(filename);
					}                    
                }
				else
				{
					File2CFStatus = file2xxStatus.NotFound;
				}
            }

            /// <summary>
            /// Same steps as LoadFile2CF for a .2cd file, with no companion 2CT file; here the
            /// status is chosen by whether file2CD is null after Load, not by a Load return value.
            /// </summary>
            private void LoadFile2CD(string filename)
            {
				Util.LogIt(Util.LogLevel.Debug, "Store.LoadFile2CD Filename:{0}", filename);

                if (File.Exists(filename) && (filename.ToLower().EndsWith(".2cd")))
                {
					DateTime start = DateTime.Now;
					Cursor oldC = Cursor.Current;
					Cursor.Current = Cursors.WaitCursor;
					Application.DoEvents();
                            
                    file2CD = new File2CFHelper.HighLevel.File2CD();
                    file2CD.Load(filename);

				    Cursor.Current = oldC;
                    
                    if(file2CD == null)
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
				{
					File2CDStatus = file2xxStatus.NotFound;
				}
            }

            /// <summary>
            /// Loads a .2cw file into file2CW through the File2CD loader class; status and recent
            /// list follow the same rules as LoadFile2CD.
            /// </summary>
            private void LoadFile2CW(string filename)
            {
				Util.LogIt(Util.LogLevel.Debug, "Store.LoadFile2CW Filename:{0}", filename);

                if (File.Exists(filename) && (filename.ToLower().EndsWith(".2cw")))
                {
					DateTime start = DateTime.Now;
					Cursor oldC = Cursor.Current;
					Cursor.Current = Cursors.WaitCursor;
					Application.DoEvents();
                            
                    file2CW = new File2CFHelper.HighLevel.File2CD();
                    file2CW.Load(filename);

				    Cursor.Current = oldC;
                    
                    if(file2CW == null)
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
				{
					File2CWStatus = file2xxStatus.NotFound;
				}
            }

			/// <summary>
			/// Called by LoadFile2CF after a valid 2CF load; it sets no status, and a missing file
			/// keeps whatever file2CT held before.
			/// </summary>
			private void LoadFile2CT(string filename)
			{
				Util.LogIt(Util.LogLevel.Debug, "Store.LoadFile2CT Filename:{0}", filename);
				if (File.Exists(filename) && (filename.ToLower().EndsWith(".2ct")))
				{
					DateTime start = DateTime.Now;
					Cursor oldC = Cursor.Current;
					Cursor.Current = Cursors.WaitCursor;
					Application.DoEvents();

					file2CT = new File2CFHelper.HighLevel.File2CT();
					file2CT.Load(filename);

					Cursor.Current = oldC;
				}
			}
            public File2CFHelper.HighLevel.File2CF File2CF
            {
                get { return file2CF; }
            }
            public File2CFHelper.HighLevel.File2CD File2CD
            {
                get { return file2CD; }
            }
            public File2CFHelper.HighLevel.File2CD File2CW
            {
                get { return file2CW; }
            }
			public File2CFHelper.HighLevel.File2CT File2CT
			{
				get { return file2CT; }
			}
            
            /// <summary>
            /// Reads -1 until the setter has been called at least once, whatever userAccessLevel
            /// holds.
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

            /// <summary>
            /// The new file is kept only when it loads as Valid; otherwise the previous path is
            /// loaded again so file2CF and File2CFStatus match the path kept. Example: with "a.2cf"
            /// loaded, setting "b.txt" gives NotFound, then "a.2cf" is reloaded and the path stays
            /// "a.2cf".
            /// </summary>
            public string File2CFPath
            {
                get { return file2CFPath; }
                set
                {
                    // Skips reloading when the same path, compared case-insensitively, is already
                    // loaded; value must not be null because it is lowercased here.
                    if ((file2CFPath != null) && (value.ToLower() == file2CFPath.ToLower()) && (file2CF != null))
                        return;

                    LoadFile2CF(value);
					if (File2CFStatus == file2xxStatus.Valid)
						file2CFPath = value;
					else
						LoadFile2CF(file2CFPath);
                }
            }

            /// <summary>
            /// Follows the same rules as File2CFPath, for the 2CD file and its status.
            /// </summary>
            public string File2CDPath
            {
                get { return file2CDPath; }
                set
                {
                    if ((file2CDPath != null) && (value.ToLower() == file2CDPath.ToLower()) && (file2CD != null))
                        return;

                    LoadFile2CD(value);
					if (File2CDStatus == file2xxStatus.Valid)
						file2CDPath = value;
					else
						LoadFile2CD(file2CDPath);
                }
            }

            /// <summary>
            /// Unlike the other two path setters it has no same-path shortcut, so setting the
            /// current path loads the file again.
            /// </summary>
            public string File2CWPath
            {
                get { return file2CWPath; }
                set 
                {
                    // An empty value clears the 2CW state; the two loads below then find no file
                    // named "" and leave the path empty, the object null and the status NotFound.
                    if (value == "")
                    {
                        file2CWPath = "";
                        file2CW = null;
						File2CWStatus = file2xxStatus.NotFound;
                    }

                    // A failed load falls back to reloading the previous path, as in File2CFPath.
                    LoadFile2CW(value);
					if (File2CWStatus == file2xxStatus.Valid)
						file2CWPath = value;
					else
						LoadFile2CW(file2CWPath);
                }
            }


            public Easy EasyObj
            {
                get
                {
                    // Created on first read with argument 4 if none has been set or null was
                    // assigned.
                    if(easy == null)
                        easy = new Easy(4);
                    
					return easy;
                }
				set
				{
					easy = value;
				}
            }


            public string ModelTxtFile
            {
                get { return modelTxtFile; }
                set { modelTxtFile = value; }
            }

            public string ModelName
            {
                get 
                {
                    // Never returns null; a null set value reads back as an empty string.
                    return modelName == null ? "" : modelName;
                }
                set { modelName = value; }
            }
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

            public DataSourceOption DataSource
            {
                get { return dataSource; }
                set { dataSource = value; }
            }

            public DataDestinationOption DataDestination
            {
                get { return dataDestination; }
                set { dataDestination = value; }
            }

            public int NrRelays
            {
                get { return nrRelays; }
                set { nrRelays = value; }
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

            public bool NoFWSelected
            {
                get { return noFWSelected; }
                set { noFWSelected = value; }
            }

            public bool UnknownFW
            {
                get { return unknownFW; }
                set { unknownFW = value; }
            }

            public bool UserChangedFW
            {
                get { return userChangedFW; }
                set { userChangedFW = value; }
            }

			public CommissioningCommon.SettingsManager Settings
			{
				get { return settings; }
				set { settings = value; }
			}

			public bool ConfigurationAlreadyRead
			{
				get { return configurationAlreadyRead; }
				set { configurationAlreadyRead = value; }
			}

            /// <summary>
            /// Returns the names of the virtual COM ports found plus a final "Wizard" entry, so the
            /// array always has one more element than ports found. Example: two ports found give a
            /// length-3 array with "Wizard" at index 2.
            /// </summary>
            public string[] GetCOMPorts()
            {
				Util.LogIt(Util.LogLevel.Debug, "Store.GetCOMPorts");
				
				System.Collections.ArrayList strArray = new System.Collections.ArrayList();
                ComPortUtility.COM_Port_Utility CPUtil = new ComPortUtility.COM_Port_Utility();            
                
				CPUtil.Get_Available_VCP(10, out strArray);

                string[] ports = new string[strArray.Count + 1];
                int i = 0;
                foreach (ComPortUtility.COM_Port_Utility.VCP_info info in strArray)
                {
                    ports[i] = info.VCP_name;
                    i++;
                }
                ports[strArray.Count] = "Wizard";          
                
                return ports;
            }

            /// <summary>
            /// Picks the variable's address by source: TXT for Model, E2P for Key, -1 for None or
            /// any other value. The Visibility, Uploadability and FirstStartup methods below follow
            /// the same mapping with the same three overloads.
            /// </summary>
            public int GetAddress(CommissioningCommon.VariableData var, DataSourceOption source)
            {
                switch (source)
                {
                    case DataSourceOption.None:
                        return -1;

                    case DataSourceOption.Model:
                        return var.AddressTXT;

                    case DataSourceOption.Key:
                        return var.AddressE2P; 

                    default:
                        return -1;
                }
            }

            /// <summary>
            /// Destination form of the same mapping; it has no None case, and values outside the
            /// enum give -1.
            /// </summary>
            public int GetAddress(CommissioningCommon.VariableData var, DataDestinationOption dest)
            {
                switch (dest)
                {
                    case DataDestinationOption.Model:
                        return var.AddressTXT;

                    case DataDestinationOption.Key:
                        return var.AddressE2P;

                    default:
                        return -1;
                }
            }

            /// <summary>
            /// Uses the current DataSource, so it returns -1 while DataSource is still None.
            /// </summary>
            public int GetAddress(CommissioningCommon.VariableData var)
            {
                return GetAddress(var, DataSource);
            }


			/// <summary>
			/// Same source mapping as GetAddress, applied to the visibility addresses.
			/// </summary>
			public int GetVisibilityAddress(CommissioningCommon.VariableData var, DataSourceOption source)
			{
				switch (source)
				{
					case DataSourceOption.None:
						return -1;

					case DataSourceOption.Model:
						return var.VisibilityAddressTXT;

					case DataSourceOption.Key:
						return var.VisibilityAddressE2P;

					default:
						return -1;
				}
			}

			public int GetVisibilityAddress(CommissioningCommon.VariableData var, DataDestinationOption dest)
			{
				switch (dest)
				{
					case DataDestinationOption.Model:
						return var.VisibilityAddressTXT;

					case DataDestinationOption.Key:
						return var.VisibilityAddressE2P;

					default:
						return -1;
				}
			}

			/// <summary>
			/// Uses the current DataSource, so it returns -1 while DataSource is None.
			/// </summary>
			public int GetVisibilityAddress(CommissioningCommon.VariableData var)
			{
				return GetVisibilityAddress(var, DataSource);
			}

			/// <summary>
			/// Same source mapping as GetAddress, applied to the uploadability addresses.
			/// </summary>
			public int GetUploadabilityAddress(CommissioningCommon.VariableData var, DataSourceOption source)
			{
				switch (source)
				{
					case DataSourceOption.None:
						return -1;

					case DataSourceOption.Model:
						return var.UploadabilityAddressTXT;

					case DataSourceOption.Key:
						return var.UploadabilityAddressE2P;

					default:
						return -1;
				}
			}

			public int GetUploadabilityAddress(CommissioningCommon.VariableData var, DataDestinationOption dest)
			{
				switch (dest)
				{
					case DataDestinationOption.Model:
						return var.UploadabilityAddressTXT;

					case DataDestinationOption.Key:
						return var.UploadabilityAddressE2P;

					default:
						return -1;
				}
			}

			public int GetUploadabilityAddress(CommissioningCommon.VariableData var)
			{
				return GetUploadabilityAddress(var, DataSource);
			}


			/// <summary>
			/// Same source mapping as GetAddress, applied to the first-startup addresses.
			/// </summary>
			public int GetFirstStartupAddress(CommissioningCommon.VariableData var, DataSourceOption source)
			{
				switch (source)
				{
					case DataSourceOption.None:
						return -1;

					case DataSourceOption.Model:
						return var.FirstStartupAddressTXT;

					case DataSourceOption.Key:
						return var.FirstStartupAddressE2P;

					default:
						return -1;
				}
			}

			public int GetFirstStartupAddress(CommissioningCommon.VariableData var, DataDestinationOption dest)
			{
				switch (dest)
				{
					case DataDestinationOption.Model:
						return var.FirstStartupAddressTXT;

					case DataDestinationOption.Key:
						return var.FirstStartupAddressE2P;

					default:
						return -1;
				}
			}

			/// <summary>
			/// Uses the current DataSource like the other single-argument overloads.
			/// </summary>
			public int GetFirstStartupAddress(CommissioningCommon.VariableData var)
			{
				return GetFirstStartupAddress(var, DataSource);
			}

            public Dictionary<string, Setup> Setups
            {
                get
                {
                    // Created empty on first read, so the getter returns null only after null is
                    // assigned and then only until the next read creates a new dictionary.
                    if (setups == null)
                        setups = new Dictionary<string, Setup>();

                    return setups;
                }
                set
                {
                    setups = value;
                }
            }
        }
    }
}
