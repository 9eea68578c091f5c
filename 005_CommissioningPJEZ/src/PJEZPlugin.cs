/*
 * Hosts the PJEZ commissioning tool inside the workbench. It builds the status bar, notification
 * list, group bar and property grid, then opens one document at a time as the user picks group-bar
 * items or menu commands. Every document works on one shared VarManager, built from the
 * 2CF/2CD/2CT files held in Config.ConfigStore, so InitVarManager must succeed before a module is
 * shown. Workspace (.2cw) files store the variable values plus three PJEZ custom entries. Model
 * files and keys are read and written through the driver after SetPacketSize and SetCheckSum
 * select the Model or Key layout. EventSubscription is the entry point: it loads the saved
 * configuration, runs PreInitDoc to create the driver and managers, and only then sets up the
 * controls that depend on them.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.Serialization.Formatters.Soap;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Collections.Generic;
using GUIEngine.WorkBench;
using GUIEngine.WorkBench.DocumentContainer;
using GUIEngine.WorkBench.ControlContainer;
using GUIEngine.WorkBench.ControlEventArgs;
using GUIEngine.WorkBench.MenuContainer;
using ObjectStore.xml;
using CommissioningCommon;
using CommissioningPJEZ.Commissioning;
using CommissioningPJEZ.HomePage;
using CommissioningPJEZ.Relays;
using CommissioningPJEZ.Setups;
using CommissioningPJEZ.Summary;
using CommissioningPJEZ.Upload;
using CommissioningPJEZ.UploadFW;
using CommissioningConfAccessLevel;
using File2CFHelper.HighLevel;
using File2CFHelper.HighLevel.CD;
using File2CFHelper.HighLevel.CF;
using PJEZUploadFW;
using DriverPJEZ;
using ObjectStore;
using ObvaZo.CommonLibraries.ZipLibraryWrapper;
using DialogResult = System.Windows.Forms.DialogResult;
using FormStartPosition = System.Windows.Forms.FormStartPosition;
namespace CommissioningPJEZ {
	public partial class PJEZPlugin : Plugin.AbstractPlugin, Plugin.IPluginInterface, Plugin.IOptionsForPlugin, ICommissioningPlugin {
		#region Delegates
		public delegate void UploadDownloadEnableDelegate(bool enable);
		public delegate void SetStatusBarProgressDelegate(int value);
		public delegate void SetStatusBarTextDelegate(string text, string name);
		public delegate void EnableNANDDelegate(bool enable);
		public delegate void FillSystemInfoDelegate(string pcoType, string BiosVer, string BiosDate, string BootVer, string BootDate);
		/// <summary>
		/// Matches the signature of Easy.ReadAll and Easy.WriteAll. ReadFromModel and WriteToKey
		/// run those through BeginInvoke while the UI thread keeps refreshing the progress window.
		/// </summary>
		private delegate bool ReadOrWriteEasyDataDelegate(IDriver.IDriver driver, IVarManager varManager);
		public delegate void AddPropertySystemItemDelegate(string value);
		public delegate void SetOnLineDelegate(bool onLine);
		/// <summary>
		/// Wraps driver.Flush_Variables for WriteToKey, which polls the asynchronous result every
		/// 100 ms; a return of 0 counts as success.
		/// </summary>
		private delegate ushort FlushDelegate();
		private delegate ushort delegateFlush();
		private delegate bool delegateLoad(string filename);
		private delegate bool delegateSaveTxt(string filename);
		#endregion
		#region Events
		public event OnConnectedDelegate OnConnected;

		public event OnDisconnectedDelegate OnDisconnected;

		public event OnErrorConnectingDelegate OnErrorConnecting;
		#endregion

		#region Variables
		/// <summary>
		/// Group-bar item tags. GroupBarManagerItem takes the category as the tag rounded down to a
		/// multiple of ten, so within category 0 these indices 1 to 8 map directly to the modules.
		/// A tag that is itself a multiple of ten is ignored.
		/// </summary>
		private const int COMMISSIONING = 0;
		private const int COMMISSIONING_HOME = 1;
		private const int COMMISSIONING_SETUPDEVICE = 2;
		private const int COMMISSIONING_ACCESSLEVELS = 3;
		private const int COMMISSIONING_SUMMARY = 4;
		private const int COMMISSIONING_SETUP = 5;
		private const int COMMISSIONING_UPLOAD = 6;
		private const int COMMISSIONING_UPLOADFW = 7;
		private const int COMMISSIONING_RELAYS = 8;
		/// <summary>
		/// Property-grid row keys. PropertyGridManager switches on them when the user edits a row,
		/// and UpdatePropertyGrid writes PROPDEVICE and PROPFIRMWARE back.
		/// </summary>
		public const string PROPDEVICE = "DeviceType";
		public const string PROPFIRMWARE = "FirmWare";
		public const string PROPCOMMTYPE = "CommType";
		public const string PROPPORTKEY = "PortKey";
		/// <summary>
		/// Status-bar item suffixes. InitializeStatusBar registers each one as context + "." +
		/// suffix, and the SetStatusBar* methods look items up under the same composed key.
		/// </summary>
		public const string STATUSBAR_TEXT = "TEXT";
		public const string STATUSBAR_PROGRESSBAR = "PROGRESSBAR";
		public const string STATUSBAR_EMPTYSPACE = "EMPTYSPACE";
		public const string STATUSBAR_FW = "FW";
		public const string STATUSBAR_MODEL = "MODEL";
		public const string STATUSBAR_DEVICE = "DEVICE";
		/// <summary>
		/// Fallback titles and names for documents. Documents are registered under context plus a
		/// dotted suffix such as ".Home", and CloseAllModules and UpdateHome match on those names.
		/// </summary>
		public const string DOC_SETUPDEVICE = "Commissioning";
		public const string DOC_ACCESSLEVEL = "AccessLevel";
		public const string DOC_CATEGORIES = "Categories";
		public const string DOC_HOME = "Home";
		public const string DOC_SUMMARY = "Summary";
		public const string DOC_SETUP = "Setup";
		public const string DOC_UPLOAD = "Upload";
		public const string DOC_UPLOADFW = "UploadFW";
		public const string DOC_RELAYS = "Relays";
		public const string DOC_SINOPTIC = "Sinoptic";
		/// <summary>
		/// Folders and files under LocalPath: BASEPATH2CF feeds FWManagement, BASEPATHTXT and
		/// CUSTOM feed ModelsManagment, and CFGNAME is the settings file read by GetCfgInfo.
		/// </summary>
		public const string BASEPATH2CF = "2CF";
		public const string BASEPATHTXT = @"TXT\TXT_32";
		public const string CFGNAME = "PJEZ.XML";
		public const string CUSTOM = @"TXT\Custom";
		/// <summary>
		/// Sentinel entry in the port-key combo. Choosing it in the property grid runs
		/// ComPortWizard instead of storing the text as a port key.
		/// </summary>
		public const string WIZARD = "Wizard";
		
		private IMenuItem_MenuBar menuMain;
		private IMenuItem_ToolBar toolMain;
		private IMenuItem_PopupMenu popup;
		private IControlItem_ListView listNotify;
		private IControlItem_GroupBar groupbar;
		private IControlItem_PropertyGrid propertyGrid;
		private IControlItem_StatusStrip statusbar;
		private IControlItem_ImageList imageList;
		/// <summary>
		/// The open access-level document, kept so that ApplicativeCloseAccLev can set and clear
		/// its IsOnClose flag.
		/// </summary>
		private AccessLevelDocument AccLevDocRef = null;
		
		/// <summary>
		/// Last group-bar selection shown. Starting at -1 means the first click can never match it,
		/// so the first click always opens a module.
		/// </summary>
		private int last_category_index = -1;
		private int last_item_index = -1;
		/// <summary>
		/// Visibility of the notification list as captured by NotificationHide. NotificationRestore
		/// shows the list again only when this was true.
		/// </summary>
		private bool notificationMem = false;
		/// <summary>
		/// Re-entrancy guard for GroupBarManagerItem: while a module is being opened, further item
		/// clicks are dropped.
		/// </summary>
		private bool groupBarBusy = false;
		/// <summary>
		/// Plugin name, set in the constructor from base.Name. It prefixes control, status-bar and
		/// document keys, and it names the per-context configuration folder.
		/// </summary>
		private string context = "";

		/// <summary>
		/// Localized name of the built-in setup; InitMainSetup refreshes it each time a module
		/// opens.
		/// </summary>
		public string SETUP_NAME_DEFAULTS;

		/// <summary>
		/// The single variable model shared by every document. It is null until InitVarManager
		/// first builds it, and after that it is re-initialized in place rather than replaced.
		/// </summary>
		private VarManager varManager = null;
		private ImageStore images = null;
		private bool file2CxLocked = false;
		private string TRUE;
		private string FALSE;
		/// <summary>
		/// Created in PreInitDoc. Every read, write, checksum and packet-size call in this class
		/// goes through this one instance.
		/// </summary>
		private IDriver.IDriver driver;
		private OnLineControl onLineControl = null;

		private FWManagement dbManager;
		private ModelsManagment modelsManager;
		private CommissioningCommon.Help help;
		/// <summary>
		/// Held in a field so that the callback delegate handed to driver.Msg_Callback stays
		/// referenced for as long as the plugin.
		/// </summary>
		private IDriver.param_delegateMethod callbackMsg;

		/// <summary>
		/// Only touched by AbortThread in this class.
		/// </summary>
		private Thread ConnectionThread;

		/// <summary>
		/// Which group-bar items SetFunctionalities enables, chosen from the firmware and variable
		/// flags in Config.ConfigStore.
		/// </summary>
		public enum Functionalities {
			All,
			None,
			OnlyHomeSetupAndUpload,
			OnlyHomeAndUpload,
		}

		/// <summary>
		/// Menu profiles applied by SetMenu; SetMenu(IModule) maps document types onto them.
		/// </summary>
		public enum Win {
			Home,
			Setup,
			AccessLevels,
			Sinoptic,
			Default,
		}
		#endregion
		
		#region FILE2CF
		/// <summary>
		/// Gate used by the Show* module openers. On a 2CF that is not valid it shows an error and
		/// falls back to the home page. ShowCommissioningHome does not call this check, so the
		/// fallback cannot loop.
		/// </summary>
		private bool File2CFIsValid() {
			if (Config.ConfigStore.File2CFStatus != Config.Store.file2xxStatus.Valid) {
				MessageBox.Show(
					T.Get("%PLUGIN.FILE2CFINVALIDMSG%",
					      "File 2CF is not valid or not found. Please select a valid 2CF file before using Commissioning Tools."),
					T.Get("%PLUGIN.FILE2CFINVALID%", "File 2CF not valid or not found"),
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				Util.LogIt(Util.LogLevel.ERROR, "PJEZPlugin.File2CFIsValid - File 2CF invalid!");
				ShowCommissioningHome();
				return false;
			}
			return true;
		}

		/// <summary>
		/// Lets the user pick a .2cf file. On OK it stores the path, closes every document except
		/// the home page, and derives the 2CD path, so dir\plant.2cf gives dir\plant.2cd. The
		/// result only tells whether ConfigStore now yields a File2CF, so cancelling still returns
		/// true when an earlier file is loaded.
		/// </summary>
		public bool Open2CF() {
			Util.LogIt(Util.LogLevel.INFO, "PJEZPlugin.Open2CF");
			OpenFileDialog openFileDialog = new OpenFileDialog();
			openFileDialog.CheckFileExists = true;
			openFileDialog.DefaultExt = ".2cf";
			openFileDialog.Filter = T.Get("%PLUGIN.FILE2CF%", "File 2cf") + " (*.2cf)|*.2cf";
			openFileDialog.InitialDirectory = Config.ConfigStore.File2CFDefaultDir;
			openFileDialog.Multiselect = false;
			openFileDialog.RestoreDirectory = true;
			openFileDialog.Title = T.Get("%PLUGIN.OPEN2CF%", "Open 2CF file");
			if (openFileDialog.ShowDialog() == DialogResult.OK) {
				string filename = openFileDialog.FileName;
				Config.ConfigStore.File2CFPath = filename;
				CloseAllModules("CommissioningPJEZ.Home");
				Config.ConfigStore.File2CDPath = Path.Combine(Path.GetDirectoryName(filename), Path.GetFileNameWithoutExtension(filename) + ".2cd");
			}
			if (Config.ConfigStore.File2CF != null) {
				return true;
			}
			Util.LogIt(Util.LogLevel.ERROR, "PJEZPlugin.Open2CF - File 2cf invalid");
			return false;
		}

		/// <summary>
		/// Same pattern as Open2CF, but for the .2cd file alone; the 2CF path is left as it is.
		/// </summary>
		public bool Open2CD() {
			Util.LogIt(Util.LogLevel.INFO, "PJEZPlugin.Open2CD");
			OpenFileDialog openFileDialog = new OpenFileDialog();
			openFileDialog.CheckFileExists = true;
			openFileDialog.DefaultExt = ".2cd";
			openFileDialog.Filter = T.Get("%PLUGIN.FILE2CD%", "File 2cd") + " (*.2cd)|*.2cd";
			openFileDialog.InitialDirectory = Config.ConfigStore.File2CFDefaultDir;
			openFileDialog.Multiselect = false;
			openFileDialog.Title = T.Get("%PLUGIN.OPEN2CF%", "Open 2CD file");
			openFileDialog.RestoreDirectory = true;
			if (openFileDialog.ShowDialog() == DialogResult.OK) {
				string filename = openFileDialog.FileName;
				Config.ConfigStore.File2CDPath = Path.Combine(Path.GetDirectoryName(filename), Path.GetFileNameWithoutExtension(filename) + ".2cd");
				CloseAllModules("CommissioningPJEZ.Home");
			}
			if (Config.ConfigStore.File2CD != null) {
				return true;
			}
			Util.LogIt(Util.LogLevel.ERROR, "PJEZPlugin.Open2CD - File 2cd invalid");
			return false;
		}

		/// <summary>
		/// Dialog front end; the overload below does the actual loading, and cancelling returns
		/// false.
		/// </summary>
		public bool Open2CW() {
			Util.LogIt(Util.LogLevel.INFO, "PJEZPlugin.Open2CW");
			OpenFileDialog openFileDialog = new OpenFileDialog();
			openFileDialog.CheckFileExists = true;
			openFileDialog.DefaultExt = ".2cw";
			openFileDialog.Filter = T.Get("%PLUGIN.FILE2CW%", "File 2cw") + " (*.2cw)|*.2cw";
			openFileDialog.Multiselect = false;
			openFileDialog.Title = T.Get("%PLUGIN.OPEN2CW%", "Open 2CW (Workspace) file");
			openFileDialog.RestoreDirectory = true;
			if (openFileDialog.ShowDialog() == DialogResult.OK) {
				return Open2CW(openFileDialog.FileName);
			} else {
				Util.LogIt(Util.LogLevel.ERROR, "PJEZPlugin.Open2CW - User cancelled");
				return false;
			}
		}

		/// <summary>
		/// The path is stored first because InitVarManager and the File2CW property read it from
		/// ConfigStore. Every failure path clears it again, so a workspace that did not load never
		/// stays selected.
		/// </summary>
		public bool Open2CW(string filename) {
			Util.LogIt(Util.LogLevel.INFO, "PJEZPlugin.Open2CW");
			Config.ConfigStore.File2CWPath = filename;
			if (!InitVarManager()) {
				Config.ConfigStore.File2CWPath = "";
				return false;
			}
			// The order matters: values are applied first, then the customs (which set the model
			// indices and access level), then that access level is pushed into the VarManager.
			// Reversing the last two steps would leave the previous level active.
			if (IsValidWorkspace(Config.ConfigStore.File2CW)) {
				varManager.ApplyWorkspace(Config.ConfigStore.File2CW);
				GetCustoms(Config.ConfigStore.File2CW);
				varManager.AccessLevel = Config.ConfigStore.UserAccessLevel;
				// Loading a workspace clears the changed-firmware flag, which Save2CW and
				// ApplicativeCloseAccLev check before saving.
				Config.ConfigStore.UserChangedFW = false;
				// Each open module of this plugin gets the default setup ensured and then
				// refreshes itself from the new workspace.
				foreach (IDocumentView doc in GetCurrentDocs()) {
					IModule module = doc as IModule;
					if (module != null) {
						InitMainSetup();
						module.UpdateWorkspace();
					}
				}
				UpdatePropertyGrid();
				return true;
			}
			MessageBox.Show(
				T.Get("%PLUGIN.FILE2CWINVALIDMSG%",
				      "File 2CW is not valid. Not all settings can be loaded"),
				T.Get("%PLUGIN.FILE2CWINVALID%", "File 2CW not valid"),
				MessageBoxButtons.OK, MessageBoxIcon.Error);
			Config.ConfigStore.File2CWPath = "";
			return false;
		}

		/// <summary>
		/// Reads back the three entries that SaveCustoms writes, keyed as app plus dot plus name.
		/// An empty customs table leaves the configuration untouched. Once any entry exists, all
		/// three keys must be present, because the dictionary indexer throws on a missing key. The
		/// model name then resolves family, class, model index and txt file through modelsManager,
		/// each lookup feeding the next.
		/// </summary>
		public void GetCustoms(File2CD file2cw) {
			Util.LogIt(Util.LogLevel.DEBUG, "PJEZPlugin.GetCustoms");
			Dictionary<string, Custom> customs = file2cw.Customs;
			if (customs.Count == 0)
				return;
			Config.ConfigStore.UserAccessLevel = int.Parse(customs["PJEZ.AccessLevel"].Value);
			Config.ConfigStore.Autologon = Convert.ToBoolean(customs["PJEZ.Autologon"].Value);
			Config.ConfigStore.ModelName = customs["PJEZ.ModelName"].Value;
			Config.ConfigStore.FamilyIndex = modelsManager.GetFamilyIndex(Config.ConfigStore.ModelName);
			Config.ConfigStore.ClassIndex = modelsManager.GetClassIndex(Config.ConfigStore.ModelName, Config.ConfigStore.FamilyIndex);
			Config.ConfigStore.ModelIndex = modelsManager.GetModelIndex(Config.ConfigStore.ModelName, Config.ConfigStore.FamilyIndex, Config.ConfigStore.ClassIndex);
			Config.ConfigStore.ModelTxtFile = modelsManager.GetTxtFile(Config.ConfigStore.ModelName);
		}

		/// <summary>
		/// In Model data-source mode, saving is refused while no model is chosen or the firmware
		/// was changed by hand. A file dialog appears for Save As or when no workspace path exists
		/// yet; cancelling it returns false without writing anything.
		/// </summary>
		public bool Save2CW(bool saveAs) {
			Util.LogIt(Util.LogLevel.INFO, "PJEZPlugin.Save2CW SaveAs:{0}", saveAs);
			if (Config.ConfigStore.DataSource == Config.Store.DataSourceOption.Model) {
				if (Config.ConfigStore.ModelName == "" || Config.ConfigStore.UserChangedFW) {
					MessageBox.Show(
						T.Get("%PLUGIN.SELECTMODELBEFORESAVE%",
						      "No model has been selected or release firmware was changed. Please select a model before to save project"),
						T.Get("%PLUGIN.SELECTMODELBEFORESAVETITLE%", "Select model before save"),
						MessageBoxButtons.OK, MessageBoxIcon.Error);
					Util.LogIt(Util.LogLevel.ERROR, "PJEZPlugin.Save2CW - User cancelled on advice");
					return false;
				}
			}
			string filename="";
			if (saveAs || Config.ConfigStore.File2CWPath == null || Config.ConfigStore.File2CWPath == "") {
				SaveFileDialog saveFileDialog = new SaveFileDialog();
				saveFileDialog.DefaultExt = ".2cw";
				saveFileDialog.Filter = T.Get("%PLUGIN.FILE2CW%", "File 2cw") + " (*.2cw)|*.2cw";
				saveFileDialog.Title = T.Get("%PLUGIN.SAVE2CW%", "Save 2CW (Workspace) file");
				saveFileDialog.RestoreDirectory = true;
				if (saveFileDialog.ShowDialog() == DialogResult.OK) {
					filename = saveFileDialog.FileName;
					Config.ConfigStore.File2CWPath = filename;
				} else {
					Util.LogIt(Util.LogLevel.ERROR, "PJEZPlugin.Save2CW - User cancelled");
					return false;
				}
			} else {
				filename = Config.ConfigStore.File2CWPath ;
			}
			// FillWorkspace builds the file contents from the current 2CD and the variable values,
			// and the customs are added on top before the file is written.
			File2CD cd = varManager.FillWorkspace(Config.ConfigStore.File2CD);
			SaveCustoms(cd);
			if (cd.Save(filename)) {
				// The path is taken only for a workspace that loads: a new file, once written.
				Config.ConfigStore.File2CWPath = filename;
				return true;
			} else {
				Util.LogIt(Util.LogLevel.ERROR, "PJEZPlugin.Open2CW - Unable to save file 2cw");
				return false;
			}
		}

		/// <summary>
		/// null gives false and an empty customs table gives true. Otherwise every custom entry
		/// must carry App "PJEZ"; a single entry from another app rejects the whole workspace.
		/// </summary>
		private bool IsValidWorkspace(File2CD file2cd) {
			bool result = false;
			if (file2cd != null) {
				if (file2cd.Customs.Count == 0) {
					result = true;
				} else {
					result = true;
					foreach (Custom c in file2cd.Customs.Values) {
						if (c.App != "PJEZ") {
							result = false;
							break;
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Writes the three settings that GetCustoms expects. Because DOC_ACCESSLEVEL is
		/// "AccessLevel", the keys become PJEZ.AccessLevel, PJEZ.ModelName and PJEZ.Autologon.
		/// </summary>
		private void SaveCustoms(File2CD file2cd) {
			Util.LogIt(Util.LogLevel.DEBUG, "PJEZPlugin.SaveCustoms");
			SetCustom(file2cd, "PJEZ", DOC_ACCESSLEVEL, Config.ConfigStore.UserAccessLevel.ToString());
			SetCustom(file2cd, "PJEZ", "ModelName", Config.ConfigStore.ModelName);
			SetCustom(file2cd, "PJEZ", "Autologon", Config.ConfigStore.Autologon.ToString());
		}

		/// <summary>
		/// Builds the key as app.name, or just name when app is empty, then inserts or overwrites.
		/// Calling it twice with the same pair updates the existing entry instead of adding a
		/// duplicate.
		/// </summary>
		private void SetCustom(File2CD file2cd, string app, string name, string value) {
			string key;
			if (app != "") {
				key = app + "." + name;
			} else {
				key = name;
			}
			if (!file2cd.Customs.ContainsKey(key)) {
				Custom item = new Custom();
				item.App = app;
				item.Name = name;
				item.Value = value;
				file2cd.Customs.Add(key, item);
			} else {
				file2cd.Customs[key].Value = value;
			}
		}
		#endregion
		
		#region SAVE/LOAD
		/// <summary>
		/// SOAP-serializes obj to filename, replacing any existing file. Any exception is logged
		/// and turned into false, and the stream is closed in every case.
		/// </summary>
		private bool SaveObject(string filename, object obj) {
			Util.LogIt(Util.LogLevel.ALLDEBUG, "PJEZPlugin.SaveObject Filename:{0}", filename);
			Stream stream = null;
			try {
				stream = File.Open(filename, FileMode.Create);
				SoapFormatter formatter = new SoapFormatter();
				formatter.Serialize(stream, obj);
			} catch (Exception ex) {
				Util.LogIt(Util.LogLevel.ERROR, "PJEZPlugin.SaveObject - Exception on serialize ex:{0}", ex.Message);
				return false;
			} finally {
				if (stream != null) {
					stream.Close();
				}
			}
			return true;
		}

		/// <summary>
		/// Counterpart of SaveObject. obj is only replaced on success; on failure the caller's
		/// value stays as it was passed in.
		/// </summary>
		private bool LoadObject(string filename, ref object obj) {
			Util.LogIt(Util.LogLevel.ALLDEBUG, "PJEZPlugin.LoadObject Filename:{0}", filename);
			Stream stream = null;
			try {
				stream = File.Open(filename, FileMode.Open);
				SoapFormatter formatter = new SoapFormatter();
				obj = formatter.Deserialize(stream);
			} catch (Exception ex) {
				Util.LogIt(Util.LogLevel.ERROR, "PJEZPlugin.SaveObject - Exception on deserialize ex:{0}", ex.Message);
				return false;
			} finally {
				if (stream != null) {
					stream.Close();
				}
			}
			return true;
		}

		/// <summary>
		/// Writes Config.ConfigStore to cfg.xml in a per-context folder under the user's
		/// application data, creating both folder levels first. Valid is set to true before
		/// serializing, so every saved store is marked valid.
		/// </summary>
		private bool SaveCfg() {
			Util.LogIt(Util.LogLevel.DEBUG, "PJEZPlugin.SaveCfg");
			string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),"PRIBERO");
			if (!Directory.Exists(path)) {
				Directory.CreateDirectory(path);
			}
			path = Path.Combine(path,context);
			if (!Directory.Exists(path)) {
				Directory.CreateDirectory(path);
			}
			path = Path.Combine(path,"cfg.xml");
			Config.ConfigStore.Valid = true;
			return SaveObject(path,Config.ConfigStore);
		}
		
		/// <summary>
		/// Reads the cfg.xml written by SaveCfg. A missing file returns false and keeps the current
		/// store.
		/// </summary>
		private bool LoadCfg() {
			Util.LogIt(Util.LogLevel.DEBUG, "PJEZPlugin.LoadCfg");
			bool result = false;
			string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),"PRIBERO");
			path = Path.Combine(path,context);
			path = Path.Combine(path,"cfg.xml");
			if (File.Exists(path)) {
				try {
					object obj = new object();
					result = LoadObject(path,ref obj);
					// This line also runs after LoadObject fails. obj then still holds the plain
					// object created above, so the cast throws into the catch below and the store
					// is left unchanged.
					Config.ConfigStore = (Config.Store) obj;
				} catch (Exception ex) {
					Util.LogIt(Util.LogLevel.ERROR, "PJEZPlugin.LoadCfg ({0})", ex.Message);
				}
			}
			return result;
		}
		#endregion
		
		#region Actions
		/// <summary>
		/// Imports a custom model, either as a single .hex file or as a zip bundle of .hex models
		/// and .2cf files. Cancelling the file dialog or the password prompt returns true, so
		/// MenuManager shows no error in those cases; only a failed import returns false.
		/// </summary>
		private bool OpenCustomModel() {
			Util.LogIt(Util.LogLevel.INFO, "PJEZPlugin.OpenCustomModel");
			bool result = true;
			OpenFileDialog openFileDialog = new OpenFileDialog();
			openFileDialog.CheckFileExists = true;
			openFileDialog.DefaultExt = ".zip";
			openFileDialog.Filter = T.Get("%PLUGIN.MODELZIPFILE%", "PJEZ Model zip file") + " (*.zip)|*.zip|" +
				T.Get("%PLUGIN.MODELFILE%", "PJEZ Model File") + " (*.hex)|*.hex";
			openFileDialog.InitialDirectory = Application.StartupPath;
			openFileDialog.Multiselect = false;
			openFileDialog.Title = T.Get("%PLUGIN.OPENMODEL%", "Open PJEZ Model file");
			if (openFileDialog.ShowDialog() == DialogResult.OK) {
				string file = openFileDialog.FileName;
				if (Path.GetExtension(file).ToLower() == ".zip") {
					string password = "";
					// A random name under the temp folder. If it already exists it is deleted, and
					// if deletion left it in place a timestamp is appended.
					string tempPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
					if (Directory.Exists(tempPath)) {
						Directory.Delete(tempPath,true);
					}
					if (Directory.Exists(tempPath)) {
						tempPath += DateTime.Now.ToString("yyyyMMddhhmmss");
					}
					Directory.CreateDirectory(tempPath);
					ZipLibraryWrapper zip = new ZipLibraryWrapper();
					// Retries extraction until it succeeds. The first attempt uses an empty
					// password, and each failure asks the user for another one.
					while (true) {
						try {
							zip.UnZip(file, tempPath, password);
							break;
						} catch {
							SimpleTextEditor ef = new SimpleTextEditor();
							ef.Password = true;
							ef.Question = T.Get("%PLUGIN.PASSWORD%", "Password");
							ef.Value = "";
							ef.Location = Util.GetSafeWinLocation(ef, Control.MousePosition);
							if (ef.ShowDialog() == DialogResult.OK) {
								password = ef.Value;
							} else {
								Directory.Delete(tempPath,true);
								return true;
							}
						}
					}
					// Models are imported before 2CF files, and the first failed import ends the
					// method with false.
					string[] files = Directory.GetFiles(tempPath,"*.hex");
					foreach (string f in files) {
						result = modelsManager.ImportCustomModel(f);
						if (!result) {
							Util.LogIt(Util.LogLevel.ERROR,"PJEZPlugin.OpenCustomModel - Unable to import custom model");
							return false;
						}
					}
					files = Directory.GetFiles(tempPath,"*.2cf");
					foreach (string f in files) {
						result = dbManager.Import2CF(f);
						if (!result) {
							Util.LogIt(Util.LogLevel.ERROR,"PJEZPlugin.OpenCustomModel - Unable to import 2cf file");
							return false;
						}
					}
					Directory.Delete(tempPath,true);
				} else {
					result = modelsManager.ImportCustomModel(file);
					if (!result) {
						Util.LogIt(Util.LogLevel.ERROR,"PJEZPlugin.OpenCustomModel - Unable to import custom model");
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Asks for a target file, opens the driver on it as a File device, and delegates to
		/// SaveTxt(string). The connection is closed with the flag true after writing, and the user
		/// is told the outcome.
		/// </summary>
		public bool SaveTxt() {
			Util.LogIt(Util.LogLevel.INFO, "PJEZPlugin.SaveTxt");
			SaveFileDialog saveFileDialog = new SaveFileDialog();
			saveFileDialog.DefaultExt = ".txt";
			saveFileDialog.Filter = T.Get("%PLUGIN.MODELFILE%", "Model File txt") + " (*.hex)|*.hex";
			saveFileDialog.Title = T.Get("%PLUGIN.SAVEMODEL%", "Save Model file txt");
			bool result = false;
			if (saveFileDialog.ShowDialog() == DialogResult.OK) {
				string filename = saveFileDialog.FileName;
				Panel currentDoc = GetCurrentDoc() as Panel;
				if (currentDoc != null) {
					currentDoc.Refresh();
				}
				SyncConnection connection = new SyncConnection(driver);
				if (connection.Connect(SyncConnection.Devices.File, "", 0, filename)) {
					result = SaveTxt(filename);
					connection.Disconnect(0, true);
				} else {
					result = false;
				}
				if (result) {
					MessageBox.Show(
						T.Get("%PLUGIN.MSG_SAVETXTOK%", "File saved correctly"),
						T.Get("%PLUGIN.SAVETXTOK%", "Save txt Ok"), MessageBoxButtons.OK, MessageBoxIcon.Information);
				} else {
					MessageBox.Show(
						T.Get("%PLUGIN.MSG_SAVETXTFAILED%", "Unable to save file correctly"),
						T.Get("%PLUGIN.SAVETXTFAILED%", "Save txt Failed"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
			return result;
		}

		/// <summary>
		/// Mirror of SaveTxt(): it connects to the chosen file, runs OpenTxt(string) and reports
		/// the result. When this returns true, MenuManager clears the unknown-firmware flags.
		/// </summary>
		public bool OpenTxt() {
			Util.LogIt(Util.LogLevel.INFO, "PJEZPlugin.OpenTxt");
			OpenFileDialog openFileDialog = new OpenFileDialog();
			openFileDialog.CheckFileExists = true;
			openFileDialog.DefaultExt = ".txt";
			openFileDialog.Filter = T.Get("%PLUGIN.MODELFILE%", "Model Template txt file") + " (*.hex)|*.hex";
			openFileDialog.InitialDirectory = Application.StartupPath;
			openFileDialog.Multiselect = false;
			openFileDialog.Title =  T.Get("%PLUGIN.OPENMODEL%", "Open Model template txt file");
			bool result = false;
			if (openFileDialog.ShowDialog() == DialogResult.OK) {
				string filename = openFileDialog.FileName;
				Panel currentDoc = GetCurrentDoc() as Panel;
				if (currentDoc != null) {
					currentDoc.Refresh();
				}
				SyncConnection connection = new SyncConnection(driver);
				if (connection.Connect(SyncConnection.Devices.File, "", 0, filename)) {
					result = OpenTxt(filename);
					connection.Disconnect(0, true);
				} else {
					result = false;
				}
				if (result) {
					MessageBox.Show(
						T.Get("%PLUGIN.MSG_LOADTXTOK%", "File load correctly"),
						T.Get("%PLUGIN.LOADTXTOK%", "Load txt Ok"), MessageBoxButtons.OK, MessageBoxIcon.Information);
				} else {
					MessageBox.Show(
						T.Get("%PLUGIN.MSG_LOADTXTFAILED%", "Unable to load file correctly"),
						T.Get("%PLUGIN.LOADTXTFAILED%", "Load txt Failed"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
			return result;
		}
		
		/// <summary>
		/// Loads a model file already opened on the driver. It reads the file's database version
		/// and hardware type, finds the matching 2CF and switches to it, asking first if it differs
		/// from the current one. It then rebuilds the VarManager while keeping the access level,
		/// reads the EZ configuration, then the main set, then every EZ set. Any driver call that
		/// returns non-zero aborts with false, and values read up to that point stay in place.
		/// </summary>
		public bool OpenTxt(string filename) {
			Util.LogIt(Util.LogLevel.INFO, "PJEZPlugin.OpenTxt filename:{0}", filename);
			using (Progress progress = new Progress()) {
				progress.AutoProgress = true;
				progress.EnableESC = false;
				progress.Title = T.Get("%PLUGIN.LOADING%", "Loading") + " ...";
				progress.Show();
				
				ushort ret;
				string dbVer = "";
				ret = driver.Get_Database_Version(ref dbVer);
				if (ret != 0) {
					return false;
				}
				string hwType = "";
				ret = driver.Get_Hardware_Type(ref hwType);
				if (ret != 0) {
					return false;
				}
				string newerlevel2 = dbManager.Get2CF(dbVer, hwType);
				// An empty result from Get2CF means no known 2CF supports this firmware and
				// hardware pair; that case is reported at the end as unsupported firmware.
				if (newerlevel2 != "") {
					// The comparison ignores case. When the paths differ and the user agrees, the
					// model txt file is cleared and the firmware is flagged as user-changed, which
					// blocks Save2CW until a model is chosen.
					if (Config.ConfigStore.File2CFPath.ToLower() != newerlevel2.ToLower()) {
						DialogResult dialogResult = MessageBox.Show(
							T.Get("%PLUGIN.FIRMWAREDIFFERENT%",
							      "Firmware version or hardware type of txt file are different from actual selected model. If you continue a new configuration that support that firmware and hardware type will be loaded"),
							T.Get("%PLUGIN.CONTINUE%", "Continue?"),
							MessageBoxButtons.YesNo, MessageBoxIcon.Question);
						if (dialogResult == DialogResult.No) {
							Util.LogIt(Util.LogLevel.ERROR,"PJEZPlugin.OpenTxt - User cancelled on advice");
							return false;
						}
						Config.ConfigStore.ModelTxtFile = "";
						Config.ConfigStore.UserChangedFW = true;
					}
					Config.ConfigStore.File2CFPath = newerlevel2;
					// The whole path is lower-cased before the extension is swapped.
					Config.ConfigStore.File2CDPath = newerlevel2.ToLower().Replace(".2cf", ".2cd");
					// The driver needs the model layout (packet size and checksum regions) before
					// any variable is read.
					SetPacketSize(Config.ConfigStore.File2CF,Config.Store.DataSourceOption.Model);
					SetCheckSum(Config.ConfigStore.File2CF,Config.Store.DataSourceOption.Model);

					// InitVarManager(true, false) rebuilds the model from the new 2CF without
					// reopening file dialogs. The access level is saved before the rebuild and
					// restored after it.
					int lvl = varManager.AccessLevel;
					InitVarManager(true,false);
					SetAccessLevel(lvl);

					Easy easy = Config.ConfigStore.EasyObj;
					if (easy.EasyConf.ReadConfiguration(driver, varManager)) {
						// Config set 0 is the main set; EZ sets are read later as sets 1 to
						// SetsCount.
						ret = driver.Set_Current_ConfigSet(0);
						if (ret != 0) {
							return false;
						}
						progress.AutoProgress = false;
						int varCount = varManager.GetVarCount();
						int varIndex = 0;
						// Each variable starts at its default. Only variables with a model address
						// are read, and only those with a visibility address get a visibility.
						// Both the write and read copies are set, so the loaded values count as
						// unchanged.
						foreach (VariableData variable in varManager.GetVariables().Values) {
							int varValue = (int) variable.Default;
							int address = Config.ConfigStore.GetAddress(variable, Config.Store.DataSourceOption.Model);
							if (address >= 0) {
								uint generic;
								ret = driver.Get_VariableEx(address, (byte) variable.Length, (byte) variable.BitPosition, (byte) variable.Dimension, variable.Signed, out generic);
								if (ret != 0) {
									return false;
								}
								varValue = GenericValue.ToInt(generic, variable);
							}
							ushort visibility = 0;
							int visAddr = Config.ConfigStore.GetVisibilityAddress(variable, Config.Store.DataSourceOption.Model);
							if (visAddr >= 0) {
								ret = driver.Get_Attribute(visAddr, (byte) variable.VisibilityLength, (byte) variable.VisibilityBitPosition, out visibility);
								if (ret != 0) {
									return false;
								}
							}
							variable.WriteValue = varValue;
							variable.WriteVisibility = (VariableData.VisibilityOption) visibility;
							variable.ReadValue = varValue;
							variable.ReadVisibility = (VariableData.VisibilityOption) visibility;
							// Percentage from the loop index: the 50th of 200 variables has index
							// 49 and gives 49 * 100 / 200 = 24.
							progress.ProgressValue = varIndex * 100 / varCount;
							progress.Refresh();
							varIndex++;
						}
						
						// EZ sets are read only when the driver's checksum check returns 0.
						// Otherwise the load fails after the main set was already applied.
						if (driver.ReadAndVerifyChecksum() == 0) {
							int SetsCount = easy.GetSetupCount();
							for (int i = 0; i < SetsCount; i++) {
								int varCountSet = easy.EasyConf.GetVarCount();
								ret = driver.Set_Current_ConfigSet((byte) (i + 1));
								if (ret != 0) {
									return false;
								}
								progress.Title = string.Format(T.Get("%PLUGIN.LOADING%", "Loading") + " ({0}/{1}) ...", i + 1, SetsCount);
								// j walks the EZ variable list, and each value read is stored as
								// both values of set i + 1.
								for (int j = 0; j < varCountSet; j++) {
									string varName = easy.EasyConf.GetName(j);
									VariableData vData = varManager.GetVarData(varName);
									int varValue = (int) vData.Default;
									int varIndex2 = j;
									if (varIndex2 >= 0) {
										if (!easy.ReadEasyVariable(varManager,driver,varName,out varValue)) {
											return false;
										}
										easy.SetSetupVariable(i + 1, j, varValue, varValue);
									}
									// Progress restarts for each set; for example, j = 3 of 12
									// gives 25.
									progress.ProgressValue = j * 100 / varCountSet;
									progress.Refresh();
								}
							}
							IModule currentDoc = GetCurrentDoc() as IModule;
							if (currentDoc != null) {
								currentDoc.UpdateView();
							}
							UpdatePropertyGrid();
						} else {
							return false;
						}
					} else {
						return false;
					}
				} else {
					Util.LogIt(Util.LogLevel.ERROR, "PJEZPlugin.OpenTxt file 2cf not found filename:{0}", newerlevel2);
					MessageBox.Show(
						T.Get("%SETUP.UNSUPPORTEDFWVER%", "Unsupported firmware version"),
						T.Get("%SETUP.UNSUPPORTEDFW%", "Unsupported Firmware"),
						MessageBoxButtons.OK, MessageBoxIcon.Error);
					return false;
				}
			}
			return true;
		}
		
		/// <summary>
		/// The mirror of OpenTxt(string): the model file the driver is connected to gets the main
		/// set's values and visibilities at their model addresses (config set 0), the EZ list and
		/// the EZ sets; the flush saves it. The file's identity is the driver's own (this driver
		/// takes none: Add_DeviceInfo is not implemented).
		/// </summary>
		public bool SaveTxt(string filename) {
			Util.LogIt(Util.LogLevel.INFO, "PJEZPlugin.SaveTxt filename:{0}", filename);
			File2CF f2cf = Config.ConfigStore.File2CF;
			if (f2cf == null) {
				return false;
			}
			using (Progress progress = new Progress()) {
				progress.EnableESC = false;
				progress.Title = T.Get("%PLUGIN.SAVING%", "Saving") + " ...";
				progress.Show();
				// The packet size and checksum layout for the model are set before writing, just
				// as OpenTxt sets them before reading.
				SetPacketSize(f2cf, Config.Store.DataSourceOption.Model);
				SetCheckSum(f2cf, Config.Store.DataSourceOption.Model);
				if (driver.Set_Current_ConfigSet(0) != 0) {
					return false;
				}
				int varCount = varManager.GetVarCount();
				int varIndex = 0;
				foreach (VariableData variable in varManager.GetVariables().Values) {
					int address = Config.ConfigStore.GetAddress(variable, Config.Store.DataSourceOption.Model);
					// Only variables with a model address are written, using the write copy, so
					// current edits are what reach the file; a non-zero driver result stops the
					// save at once.
					if (address >= 0 && driver.Set_VariableEx(address, (byte) variable.Length, (byte) variable.BitPosition, (byte) variable.Dimension, variable.Signed, GenericValue.ToUInt(variable.WriteValue, variable)) != 0) {
						return false;
					}
					int visAddr = Config.ConfigStore.GetVisibilityAddress(variable, Config.Store.DataSourceOption.Model);
					if (visAddr >= 0 && driver.Set_Attribute(visAddr, (byte) variable.VisibilityLength, (byte) variable.VisibilityBitPosition, (ushort) variable.WriteVisibility) != 0) {
						return false;
					}
					// Post-increment: the first variable reports 0 and the last reports (n - 1) *
					// 100 / n.
					progress.ProgressValue = varIndex++ * 100 / varCount;
				}
				Easy easy = Config.ConfigStore.EasyObj;
				// The && chain short-circuits: the EZ configuration is saved, then all EZ sets,
				// then the flush, and a failure skips every later step.
				return easy.EasyConf.SaveConfiguration(driver) && easy.WriteAll(driver, varManager) && driver.Flush_Variables() == 0;
			}
		}

		/// <summary>
		/// Writes one CSV row per variable, with columns for name, main-set value, visibility and
		/// one per EZ set, joined with the current culture's list separator. Nothing is written
		/// while no model is selected, and an empty path from the file chooser cancels silently.
		/// </summary>
		private void ExportCSV()
        {
            if (Config.ConfigStore.ModelName != "")
            {
                string defaultFileName = Config.ConfigStore.ModelName + DateTime.Now.ToString("-yyyy.MM.dd-HH.mm.ss") + ".csv";
                
                string filePath = Util.ChooseFile(true, T.Get("%FILEMANAGEMENT.EXPORTCSV_WINTITLE%", "Export CSV"), "csv", false, defaultFileName);

                if(filePath != "")
                {
                    string separator = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator;
                    Easy easy = Config.ConfigStore.EasyObj;
                    int varsNumber = easy.GetSetupCount();
                    // Three fixed columns plus one per set: with 4 sets the header has 7 cells,
                    // Set 1 to Set 4.
                    string[] datas = new string[3 + varsNumber];
                    
                    datas[0] = T.Get("%FILEMANAGEMENT.EXPORTCSV_COLNAME%", "Name");
                    datas[1] = T.Get("%FILEMANAGEMENT.EXPORTCSV_COLMAINSET%", "Main Set Value");
                    datas[2] = T.Get("%FILEMANAGEMENT.EXPORTCSV_COLVISIBILITY%", "Visibility");

                    for (int i = 0; i < varsNumber; i++)
                    {
                        datas[i + 3] = T.Get("%FILEMANAGEMENT.EXPORTCSV_COLSETX%", "Set {0}", (i + 1).ToString());
                    }
                    List<string> output = new List<string>();
                    output.Add(string.Join(separator, datas));
                    
                    foreach (string varName in varManager.GetVariables().Keys)
                    {
                        VariableData vData = varManager.GetVarData(varName);
                        List<string> line = new List<string>();
                        for (int i = 0; i < (3 + easy.GetSetupCount()); i++)
                        {
                            switch(i)
                            {
                                case 0: 
                                        // Child variables are shown as Father.name, so entries
                                        // under different parents stay distinguishable.
                                        if(vData.Father != "")
                                        {
                                            line.Add(vData.Father + "." + varName);
                                        }
                                        else
                                        {
                                            line.Add(varName);
                                        }
                                        
                                break;
                                case 1:
                                    // The main-set column uses the write copy. Type 254 variables
                                    // are written as the raw integer, read-only variables as an
                                    // empty cell, and the rest through VarToShow.
                                    int val = varManager.GetVarData(vData.Name).WriteValue;
                                    if ((int)vData.Type == 254)
                                    {
                                        line.Add(val.ToString());
                                    }
                                    else
                                    {
                                        if (vData.RW != VariableData.ReadWriteMode.RO)
                                        {
                                            line.Add(varManager.VarToShow(varName, false, val));
                                        }
                                        else
                                        {
                                            line.Add("");
                                        }
                                    }
                                    break;
                                case 2:
                                    // Visibility is written only for variables that have a parent
                                    // or a visibility address, and never for type 254.
                                    if (vData.Father != "" || Config.ConfigStore.GetVisibilityAddress(vData) >= 0)
                                    {
                                        if ((int)vData.Type != 254)
                                        {
                                            line.Add(Enum.GetName(typeof(VariableData.VisibilityOption),varManager.GetVarData(vData.Name).WriteVisibility));
                                        }
                                        else
                                        {
                                            line.Add("");
                                        }
                                        
                                    }
                                    else
                                    {
                                        line.Add("");
                                    }
                                    break;
                                default:
                                    // Column i maps to set i - 2, so column 3 is set 1. Variables
                                    // absent from the EZ list get empty cells.
                                    int indexSetup = i - 2;
                                    int index = easy.EasyConf.GetIndex(vData.Name);
                                    if (index >= 0)
                                    {
                                        int val1 = 0;
                                        int val2 = 0;
                                        // For ordinary variables the second value is shown; for
                                        // type 254 the first one is.
                                        easy.GetSetupVariable(indexSetup, index, out val1, out val2);
                                        if ((int)vData.Type == 254)
                                        {
                                            line.Add(val1.ToString());
                                        }
                                        else
                                        {
                                            if (vData.RW != VariableData.ReadWriteMode.RO)
                                            {
                                                line.Add(varManager.VarToShow(varName, false, val2));
                                            }
                                            else
                                            {
                                                line.Add("");
                                            }
                                        }
                                    }
                                    else
                                    {
                                        line.Add("");
                                    }
                                    break;
                            }
                        }
                        output.Add(string.Join(separator, line.ToArray()));
                    }
                    // File.CreateText overwrites any existing file at that path.
                    using (StreamWriter outputFile = File.CreateText(filePath))
                    {
                        foreach (string line in output)
                            outputFile.WriteLine(line);
                    }

                    MessageBox.Show(
						T.Get("%FILEMANAGEMENT.EXPORTCSV_SUCCESS_WINTEXT%", "Model exported successfully to CSV file"),
						T.Get("%FILEMANAGEMENT.EXPORTCSV_SUCCESS_WINTITLE%", "Completed"),
						MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            else
            {
                MessageBox.Show(
					T.Get("%FILEMANAGEMENT.EXPORTCSV_NOMODEL_WINTEXT%", "Please select a model before trying to export it"),
					T.Get("%FILEMANAGEMENT.EXPORTCSV_NOMODEL_WINTITLE%", "No Model selected"),
					MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

		/// <summary>
		/// The dialog's result is not checked. On cancel, SelectedPath still holds the preselected
		/// folder when it existed, so the stored directory normally stays the same.
		/// </summary>
		private void Set2CFDir() {
			Util.LogIt(Util.LogLevel.DEBUG, "PJEZPlugin.Set2CFDir");
			FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
			folderBrowserDialog.Description = T.Get("%PLUGIN.SELECTDEFAULT2CFDIR%", "Select default 2CF file directory");
			folderBrowserDialog.RootFolder = Environment.SpecialFolder.MyComputer;
			if (Directory.Exists(Config.ConfigStore.File2CFDefaultDir)) {
				folderBrowserDialog.SelectedPath = Config.ConfigStore.File2CFDefaultDir;
			}
			folderBrowserDialog.ShowNewFolderButton = true;
			folderBrowserDialog.ShowDialog();
			string path = folderBrowserDialog.SelectedPath;
			if (path != "") {
				Config.ConfigStore.File2CFDefaultDir = path;
			}
		}

		/// <summary>
		/// An empty file name falls back to Log.txt in the per-context configuration folder;
		/// InitVarManager then runs again.
		/// </summary>
		private void ChangeLogFilename() {
			Util.LogIt(Util.LogLevel.DEBUG, "PJEZPlugin.ChangeLogFilename");
			OpenFileDialog openFileDialog = new OpenFileDialog();
			openFileDialog.CheckFileExists = false;
			openFileDialog.DefaultExt = ".txt";
			openFileDialog.Filter = T.Get("%PLUGIN.LOGFILE%", "Log File") + " (*.txt)|*.txt";
			openFileDialog.Multiselect = false;
			openFileDialog.Title = T.Get("%PLUGIN.LOGFILENAME%", "Log filename");
			openFileDialog.FileName = Config.ConfigStore.LogFilename;
			if (openFileDialog.ShowDialog() == DialogResult.OK) {
				string filename = openFileDialog.FileName;
				if (filename == "") {
					filename = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "PRIBERO");
					if (!Directory.Exists(filename)) {
						Directory.CreateDirectory(filename);
					}
					filename = Path.Combine(filename, context);
					if (!Directory.Exists(filename)) {
						Directory.CreateDirectory(filename);
					}
					filename = Path.Combine(filename, "Log.txt");
					Config.ConfigStore.LogFilename = filename;
				}
				Config.ConfigStore.LogFilename = filename;
				InitVarManager();
			}
		}
		#endregion

		#region Notification
		/// <summary>
		/// Keeps at most one message per id: any item with the same tag, and any blank item, is
		/// removed before the new text is added. Passing empty text just clears that id's message.
		/// </summary>
		public void Notification(string text, string id) {
			Util.LogIt(Util.LogLevel.ALLDEBUG, "PJEZPlugin.Notification text:{0} id:{1}", text, id);
			foreach (IControlItem_ListViewItem lvp in listNotify.Items) {
				if (lvp.Tag.ToString() == id || lvp.Text == "") {
					listNotify.Items.Remove(lvp);
				}
			}
			if (text != "") {
				IControlItem_ListViewItem item = base.PluginManager.GUIEngine.WorkBench.ControlContainer.GetListViewItemFactory().NewItem();
				item.Text = text;
				item.Tag = id;
				listNotify.Items.Add(item);
			}
		}

		public void NotificationClear() {
			Util.LogIt(Util.LogLevel.ALLDEBUG, "OLPlugin.NotificationClear");
			listNotify.Items.Clear();
		}

		/// <summary>
		/// Remembers whether the list was visible, so that NotificationRestore brings it back only
		/// if it was shown.
		/// </summary>
		public void NotificationHide() {
			notificationMem = listNotify.Visible;
			myPluginManager.GUIEngine.WorkBench.ControlContainer.HideControlWithoutRefresh(context + ".ListView");
		}

		public void NotificationRestore() {
			if (notificationMem) {
				myPluginManager.GUIEngine.WorkBench.ControlContainer.ShowControlWithoutRefresh(context + ".ListView");
			}
		}
		#endregion

		#region Menu
		/// <summary>
		/// Dispatches menu and toolbar ids, with the menu and toolbar variants of a command sharing
		/// one case. While the current module reports IsWorking, every command is ignored. Cases
		/// that break and cases that return end the same way, because nothing follows the switch.
		/// </summary>
		private void MenuManager(string action_id) {
			Util.LogIt(Util.LogLevel.DEBUG, "PJEZPlugin.MenuManager ActionID:{0}", action_id);
			IModule currentDoc = GetCurrentDoc() as IModule;
			if (currentDoc != null && currentDoc.IsWorking()) {
				return;
			}
			myPluginManager.GUIEngine.NewBox();
			switch (action_id) {
			case "CommissioningPJEZ.ID_MAIN_OPEN_2CF":
			case "CommissioningPJEZ.ID_TB_OPEN_2CF":
				// Forces the 2CF dialog and a full VarManager rebuild, then refreshes the home
				// page.
				InitVarManager(true, true);
				UpdateHome();
				break;

			case "CommissioningPJEZ.ID_MAIN_SAVE":
			case "CommissioningPJEZ.ID_TB_SAVE":
				Save2CW(false);
				break;

			case "CommissioningPJEZ.ID_MAIN_SAVEAS":
			case "CommissioningPJEZ.ID_TB_SAVEAS":
				Save2CW(true);
				break;

			case "CommissioningPJEZ.ID_MAIN_EXPORTCSV":
				ExportCSV();
				break;

			case "CommissioningPJEZ.ID_MAIN_OPEN_WS":
			case "CommissioningPJEZ.ID_TB_OPEN":
				Open2CW();
				UpdateHome();
				break;

			case "CommissioningPJEZ.ID_TB_UNDO":
				break;

			case "CommissioningPJEZ.ID_TB_REDO":
				break;

			case "CommissioningPJEZ.ID_MAIN_COPY":
			case "CommissioningPJEZ.ID_TB_COPY":
				break;

			case "CommissioningPJEZ.ID_MAIN_CUT":
			case "CommissioningPJEZ.ID_TB_CUT":
				break;

			case "CommissioningPJEZ.ID_MAIN_PASTE":
			case "CommissioningPJEZ.ID_TB_PASTE":
				break;

			case "CommissioningPJEZ.ID_MAIN_SET_2CF_DIR":
				Set2CFDir();
				break;

			case "CommissioningPJEZ.ID_MAIN_LOGIN":
				break;

			case "CommissioningPJEZ.ID_MAIN_DELETE":
			case "CommissioningPJEZ.ID_TB_SELECTALL":
				break;

			case "CommissioningPJEZ.ID_MAIN_EXIT":
			case "CommissioningPJEZ.ID_TB_EXIT":
				base.RequestForAppClose();
				break;

			case "CommissioningPJEZ.ID_MOD_COMMISSIONING":
				ShowCommissioningSetupDevice();
				// Selects the first group, which is the COMMISSIONING category.
				groupbar.SelectGroup(0);
				break;

			case "CommissioningPJEZ.ID_MOD_HOME":
				ShowCommissioningHome();
				break;

			case "CommissioningPJEZ.ID_VAR_READ":
				// Read and write only act on documents that implement IReadWriteVariable; any
				// other document ignores them.
				IReadWriteVariable var = GetCurrentDoc() as IReadWriteVariable;
				if (var != null) {
					var.ReadVars();
				}
				return;

			case "CommissioningPJEZ.ID_VAR_WRITE":
				IReadWriteVariable var2 = GetCurrentDoc() as IReadWriteVariable;
				if (var2 != null) {
					var2.WriteVars();
				}
				return;

			case "CommissioningPJEZ.ID_TB_HELP":
				IModule module = GetCurrentDoc() as IModule;
				if (module != null) {
					module.EnableHelp(help);
				}
				return;

			case "CommissioningPJEZ.ID_CHANGE_LOG_FILENAME":
				ChangeLogFilename();
				return;

			case "CommissioningPJEZ.ID_MAIN_GUIDAINLINEA":
				HelpContainingForm helpContainingForm = new HelpContainingForm();
				helpContainingForm.UrlString = help.GetDefaultPage();
				helpContainingForm.Show();
				return;

			case "CommissioningPJEZ.ID_MAIN_ABOUT":
				string info = ObjectStore.configuration.OTEnvironment.Get("versionlabelex");
				AboutForm af = new AboutForm(info);
				af.Show();
				return;

			case "CommissioningPJEZ.ID_MAIN_OPEN_CUSTOM_MODEL":
				// After a successful import, the home page model lists and the property grid are
				// refreshed so the new model can be picked.
				if (!OpenCustomModel()) {
					MessageBox.Show(
								T.Get("%PLUGIN.ERRORSOCCURED%",
								      "Some errors occured during process. Prease retry."),
								T.Get("%PLUGIN.ERRORS%", "Errors"),
								MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return;
				}
				IDocumentView doc = GetCurrentDoc();
				if (doc is HomePageDocument) {
					((HomePageDocument)doc).UpdateModelLists();
				}
				UpdatePropertyGrid();
				return;

			case "CommissioningPJEZ.ID_MAIN_UPDATES":
				UpdateApp();
				return;

			case "CommissioningPJEZ.ID_MAIN_LOADTXT":
			case "CommissioningPJEZ.ID_TB_LOADTXT":
				// A successful load means the firmware is now known, so the group bar is
				// recomputed from the cleared flags.
				if (OpenTxt()) {
					Config.ConfigStore.UnknownFW = false;
					Config.ConfigStore.NoFWSelected = false;
					SetFunctionalities();
				}
				return;

			case "CommissioningPJEZ.ID_MAIN_SAVETXT":
			case "CommissioningPJEZ.ID_TB_SAVETXT":
				SaveTxt();
				return;

			case "CommissioningPJEZ.ID_MAIN_FORMAT_KEY":
				if (InitKey()) {
					MessageBox.Show(
								T.Get("%PLUGIN.INITKEYOK%",
								      "Initializtion successfully"),
								T.Get("%PLUGIN.INITKEYOKTITLE%", "Init OK"),
								MessageBoxButtons.OK, MessageBoxIcon.Information);
				} else {
					MessageBox.Show(
								T.Get("%PLUGIN.INITKEYFAIL%",
								      "Initialization failed"),
								T.Get("%PLUGIN.INITKEYFAILTITLE%", "Init failed"),
								MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				return;
			}
		}

		/// <summary>
		/// Maps the document type to a menu profile; any other module type gets Default.
		/// </summary>
		public void SetMenu(IModule doc) {
			if (doc is AccessLevelDocument) {
				SetMenu(PJEZPlugin.Win.AccessLevels);
			} else if (doc is HomePageDocument) {
				SetMenu(PJEZPlugin.Win.Home);
			} else if (doc is CommissioningDocument) {
				SetMenu(PJEZPlugin.Win.Setup);
			} else {
				SetMenu(PJEZPlugin.Win.Default);
			}
		}

		/// <summary>
		/// Sets the visibility and enabled state of the shared menu bar and toolbar items for each
		/// window kind. Only Setup enables variable read and write, only Home and Setup enable the
		/// txt load and save items, and Sinoptic hides the file commands. Nothing happens until
		/// EventSubscription has found the menu bar.
		/// </summary>
		public void SetMenu(Win win) {
			Util.LogIt(Util.LogLevel.ALLDEBUG, "PJEZPlugin.SetMenu Win:{0}", win.ToString());
			if (menuMain == null) {
				return;
			}
			switch (win) {
			case Win.Home:
				menuMain.ItemVisible("CommissioningPJEZ.ID_MAIN_OPEN_2CF", true);
				menuMain.ItemVisible("CommissioningPJEZ.ID_MAIN_OPEN_WS", true);
				menuMain.ItemVisible("CommissioningPJEZ.ID_MAIN_SAVE", true);
				menuMain.ItemVisible("CommissioningPJEZ.ID_MAIN_SAVEAS", true);
				menuMain.ItemVisible("CommissioningPJEZ.ID_MAIN_LOADTXT", true);
				menuMain.ItemVisible("CommissioningPJEZ.ID_MAIN_SAVETXT", true);
				menuMain.ItemVisible("CommissioningPJEZ.ID_MAIN_SET_2CF_DIR", true);
				menuMain.ItemVisible("CommissioningPJEZ.ID_MAIN_LOGIN", false);
				menuMain.ItemVisible("CommissioningPJEZ.ID_CHANGE_LOG_FILENAME", true);
				menuMain.ItemVisible("CommissioningPJEZ.ID_MAIN_EXPORTCSV", true);
				menuMain.ItemEnable("CommissioningPJEZ.ID_MAIN_LOADTXT", true);
				menuMain.ItemEnable("CommissioningPJEZ.ID_MAIN_SAVETXT", true);
				toolMain.ItemEnable("CommissioningPJEZ.ID_CON_CONNECT", true);
				toolMain.ItemEnable("CommissioningPJEZ.ID_CON_DISCONNECT", true);
				toolMain.ItemEnable("CommissioningPJEZ.ID_CON_DIAL", false);
				toolMain.ItemEnable("CommissioningPJEZ.ID_CON_HANGUP", false);
				toolMain.ItemEnable("CommissioningPJEZ.ID_VAR_READ", false);
				toolMain.ItemEnable("CommissioningPJEZ.ID_VAR_WRITE", false);
				toolMain.ItemVisible("CommissioningPJEZ.ID_TB_OPEN_2CF", true);
				toolMain.ItemVisible("CommissioningPJEZ.ID_TB_LOADTXT", true);
				toolMain.ItemVisible("CommissioningPJEZ.ID_TB_SAVETXT", true);
				toolMain.ItemEnable("CommissioningPJEZ.ID_TB_LOADTXT", true);
				toolMain.ItemEnable("CommissioningPJEZ.ID_TB_SAVETXT", true);
				return;

			case Win.Setup:
				menuMain.ItemVisible("CommissioningPJEZ.ID_MAIN_OPEN_2CF", true);
				menuMain.ItemVisible("CommissioningPJEZ.ID_MAIN_OPEN_WS", true);
				menuMain.ItemVisible("CommissioningPJEZ.ID_MAIN_SAVE", true);
				menuMain.ItemVisible("CommissioningPJEZ.ID_MAIN_SAVEAS", true);
				menuMain.ItemVisible("CommissioningPJEZ.ID_MAIN_LOADTXT", true);
				menuMain.ItemVisible("CommissioningPJEZ.ID_MAIN_SAVETXT", true);
				menuMain.ItemVisible("CommissioningPJEZ.ID_MAIN_SET_2CF_DIR", true);
				menuMain.ItemVisible("CommissioningPJEZ.ID_MAIN_LOGIN", false);
				menuMain.ItemVisible("CommissioningPJEZ.ID_CHANGE_LOG_FILENAME", true);
				menuMain.ItemVisible("CommissioningPJEZ.ID_MAIN_EXPORTCSV", true);
				menuMain.ItemEnable("CommissioningPJEZ.ID_MAIN_LOADTXT", true);
				menuMain.ItemEnable("CommissioningPJEZ.ID_MAIN_SAVETXT", true);
				toolMain.ItemEnable("CommissioningPJEZ.ID_CON_CONNECT", true);
				toolMain.ItemEnable("CommissioningPJEZ.ID_CON_DISCONNECT", true);
				toolMain.ItemEnable("CommissioningPJEZ.ID_CON_DIAL", false);
				toolMain.ItemEnable("CommissioningPJEZ.ID_CON_HANGUP", false);
				toolMain.ItemEnable("CommissioningPJEZ.ID_VAR_READ", true);
				toolMain.ItemEnable("CommissioningPJEZ.ID_VAR_WRITE", true);
				toolMain.ItemVisible("CommissioningPJEZ.ID_TB_OPEN_2CF", true);
				toolMain.ItemVisible("CommissioningPJEZ.ID_TB_LOADTXT", true);
				toolMain.ItemVisible("CommissioningPJEZ.ID_TB_SAVETXT", true);
				toolMain.ItemEnable("CommissioningPJEZ.ID_TB_LOADTXT", true);
				toolMain.ItemEnable("CommissioningPJEZ.ID_TB_SAVETXT", true);
				return;

			case Win.AccessLevels:
				menuMain.ItemVisible("CommissioningPJEZ.ID_MAIN_OPEN_2CF", true);
				menuMain.ItemVisible("CommissioningPJEZ.ID_MAIN_OPEN_WS", true);
				menuMain.ItemVisible("CommissioningPJEZ.ID_MAIN_SAVE", true);
				menuMain.ItemVisible("CommissioningPJEZ.ID_MAIN_SAVEAS", true);
				menuMain.ItemVisible("CommissioningPJEZ.ID_MAIN_LOADTXT", true);
				menuMain.ItemVisible("CommissioningPJEZ.ID_MAIN_SAVETXT", true);
				menuMain.ItemVisible("CommissioningPJEZ.ID_MAIN_SET_2CF_DIR", true);
				menuMain.ItemVisible("CommissioningPJEZ.ID_MAIN_LOGIN", false);
				menuMain.ItemVisible("CommissioningPJEZ.ID_CHANGE_LOG_FILENAME", true);
				menuMain.ItemVisible("CommissioningPJEZ.ID_MAIN_EXPORTCSV", true);
				menuMain.ItemEnable("CommissioningPJEZ.ID_MAIN_LOADTXT", false);
				menuMain.ItemEnable("CommissioningPJEZ.ID_MAIN_SAVETXT", false);
				toolMain.ItemEnable("CommissioningPJEZ.ID_CON_CONNECT", true);
				toolMain.ItemEnable("CommissioningPJEZ.ID_CON_DISCONNECT", true);
				toolMain.ItemEnable("CommissioningPJEZ.ID_CON_DIAL", false);
				toolMain.ItemEnable("CommissioningPJEZ.ID_CON_HANGUP", false);
				toolMain.ItemEnable("CommissioningPJEZ.ID_VAR_READ", false);
				toolMain.ItemEnable("CommissioningPJEZ.ID_VAR_WRITE", false);
				toolMain.ItemVisible("CommissioningPJEZ.ID_TB_OPEN_2CF", true);
				toolMain.ItemVisible("CommissioningPJEZ.ID_TB_LOADTXT", true);
				toolMain.ItemVisible("CommissioningPJEZ.ID_TB_SAVETXT", true);
				toolMain.ItemEnable("CommissioningPJEZ.ID_TB_LOADTXT", false);
				toolMain.ItemEnable("CommissioningPJEZ.ID_TB_SAVETXT", false);
				return;

			case Win.Sinoptic:
				menuMain.ItemVisible("CommissioningPJEZ.ID_MAIN_OPEN_2CF", false);
				menuMain.ItemVisible("CommissioningPJEZ.ID_MAIN_OPEN_WS", false);
				menuMain.ItemVisible("CommissioningPJEZ.ID_MAIN_SAVE", false);
				menuMain.ItemVisible("CommissioningPJEZ.ID_MAIN_SAVEAS", false);
				menuMain.ItemVisible("CommissioningPJEZ.ID_MAIN_LOADTXT", true);
				menuMain.ItemVisible("CommissioningPJEZ.ID_MAIN_SAVETXT", true);
				menuMain.ItemVisible("CommissioningPJEZ.ID_MAIN_SET_2CF_DIR", false);
				menuMain.ItemVisible("CommissioningPJEZ.ID_MAIN_LOGIN", false);
				menuMain.ItemVisible("CommissioningPJEZ.ID_CHANGE_LOG_FILENAME", false);
				menuMain.ItemVisible("CommissioningPJEZ.ID_MAIN_EXPORTCSV", false);
				menuMain.ItemEnable("CommissioningPJEZ.ID_MAIN_LOADTXT", false);
				menuMain.ItemEnable("CommissioningPJEZ.ID_MAIN_SAVETXT", false);
				toolMain.ItemEnable("CommissioningPJEZ.ID_CON_CONNECT", true);
				toolMain.ItemEnable("CommissioningPJEZ.ID_CON_DISCONNECT", true);
				toolMain.ItemEnable("CommissioningPJEZ.ID_CON_DIAL", false);
				toolMain.ItemEnable("CommissioningPJEZ.ID_CON_HANGUP", false);
				toolMain.ItemEnable("CommissioningPJEZ.ID_VAR_READ", false);
				toolMain.ItemEnable("CommissioningPJEZ.ID_VAR_WRITE", false);
				toolMain.ItemVisible("CommissioningPJEZ.ID_TB_OPEN_2CF", false);
				toolMain.ItemVisible("CommissioningPJEZ.ID_TB_LOADTXT", true);
				toolMain.ItemVisible("CommissioningPJEZ.ID_TB_SAVETXT", true);
				toolMain.ItemEnable("CommissioningPJEZ.ID_TB_LOADTXT", false);
				toolMain.ItemEnable("CommissioningPJEZ.ID_TB_SAVETXT", false);
				return;
			case Win.Default:
				menuMain.ItemVisible("CommissioningPJEZ.ID_MAIN_OPEN_2CF", true);
				menuMain.ItemVisible("CommissioningPJEZ.ID_MAIN_OPEN_WS", true);
				menuMain.ItemVisible("CommissioningPJEZ.ID_MAIN_SAVE", true);
				menuMain.ItemVisible("CommissioningPJEZ.ID_MAIN_SAVEAS", true);
				menuMain.ItemVisible("CommissioningPJEZ.ID_MAIN_LOADTXT", true);
				menuMain.ItemVisible("CommissioningPJEZ.ID_MAIN_SAVETXT", true);
				menuMain.ItemVisible("CommissioningPJEZ.ID_MAIN_SET_2CF_DIR", true);
				menuMain.ItemVisible("CommissioningPJEZ.ID_MAIN_LOGIN", false);
				menuMain.ItemVisible("CommissioningPJEZ.ID_CHANGE_LOG_FILENAME", true);
				menuMain.ItemVisible("CommissioningPJEZ.ID_MAIN_EXPORTCSV", true);
				menuMain.ItemEnable("CommissioningPJEZ.ID_MAIN_LOADTXT", false);
				menuMain.ItemEnable("CommissioningPJEZ.ID_MAIN_SAVETXT", false);
				toolMain.ItemEnable("CommissioningPJEZ.ID_CON_CONNECT", true);
				toolMain.ItemEnable("CommissioningPJEZ.ID_CON_DISCONNECT", true);
				toolMain.ItemEnable("CommissioningPJEZ.ID_CON_DIAL", false);
				toolMain.ItemEnable("CommissioningPJEZ.ID_CON_HANGUP", false);
				toolMain.ItemEnable("CommissioningPJEZ.ID_VAR_READ", false);
				toolMain.ItemEnable("CommissioningPJEZ.ID_VAR_WRITE", false);
				toolMain.ItemVisible("CommissioningPJEZ.ID_TB_OPEN_2CF", true);
				toolMain.ItemVisible("CommissioningPJEZ.ID_TB_LOADTXT", true);
				toolMain.ItemVisible("CommissioningPJEZ.ID_TB_SAVETXT", true);
				toolMain.ItemEnable("CommissioningPJEZ.ID_TB_LOADTXT", false);
				toolMain.ItemEnable("CommissioningPJEZ.ID_TB_SAVETXT", false);
				return;
			}
		}

		/// <summary>
		/// The clicked command id arrives under the ITEM key of the event parameters.
		/// </summary>
		private void Menu_Click(object sender, IEventArgs e, IEventElementParams otherParams) {
			string item = (string)((IDictionary<string, object>)otherParams)["ITEM"];
			MenuManager(item);
		}

		private void PopupMenu_DocClick(object sender, IEventArgs e, IEventElementParams otherParams) {
			MessageBox.Show("Doc Click");
		}
		#endregion

		#region GroupBar
		/// <summary>
		/// Turns a group-bar tag into a module. A multiple of ten is a category header and is
		/// ignored; otherwise the category is the tag rounded down to ten, so tag 3 gives category
		/// 0 and opens AccessLevels. Clicking the item already shown does nothing while a document
		/// is open, and disabled items do nothing either.
		/// </summary>
		private void GroupBarManagerItem(int item_index) {
			Util.LogIt(Util.LogLevel.DEBUG, "PJEZPlugin.GroupBarManagerItem ItemIndex:{0}", item_index.ToString());
			int category_index = 0;
			if (item_index % 10 == 0) {
				return;
			}
			category_index = item_index - item_index % 10;
			if (last_category_index == category_index && last_item_index == item_index && GetCurrentDoc() != null) {
				return;
			}
			if (groupBarBusy) {
				return;
			}
			this.groupBarBusy = true;
			IDocumentItem selected = this.myPluginManager.GUIEngine.WorkBench.DocumentContainer.Selected(this.context);
			if (selected != null) {
				IDocumentView document = selected.Document;
			}
			if (this.groupbar.IsItemEnable(category_index, item_index)) {
				// Document updates are suspended while the old modules close and the new one is
				// added, then resumed.
				myPluginManager.GUIEngine.WorkBench.DocumentContainer.LockFromUpdate();
				switch (category_index) {
				case COMMISSIONING:
					switch (item_index) {
					case COMMISSIONING_HOME:
						ShowCommissioningHome();
						break;

					case COMMISSIONING_SETUPDEVICE:
						ShowCommissioningSetupDevice();
						break;

					case COMMISSIONING_ACCESSLEVELS:
						ShowCommissioningAccessLevels();
						break;

					case COMMISSIONING_SUMMARY:
						ShowCommissioningSummary();
						break;

					case COMMISSIONING_SETUP:
						ShowCommissioningSetup();
						break;

					case COMMISSIONING_UPLOAD:
						ShowCommissioningUpload();
						break;

					case COMMISSIONING_UPLOADFW:
						ShowCommissioningUploadFW();
						break;

					case COMMISSIONING_RELAYS:
						ShowCommissioningRelays();
						break;
					}
					// The selection is recorded even when the opener returned early, for example
					// on a 2CF that is not valid.
					last_category_index = category_index;
					last_item_index = item_index;
					break;
				}
				myPluginManager.GUIEngine.WorkBench.DocumentContainer.UnLockFromUpdate();
			}
			groupBarBusy = false;
		}

		/// <summary>
		/// Only category 0 reacts. A tab click opens the device setup, and without a VarManager it
		/// only shows a warning.
		/// </summary>
		private void GroupBarManagerBar(int categoryIndex) {
			Util.LogIt(Util.LogLevel.ALLDEBUG, "PJEZPlugin.GroupBarManagerBar CategoryIndex:{0}", categoryIndex.ToString());
			if (categoryIndex != 0) {
				return;
			}
			if (varManager == null) {
				MessageBox.Show(
					T.Get("%PLUGIN.NOVALID2CFSELECTED%", "No valid 2CF file has been selected."));
				return;
			}
			groupbar.SelectItem(categoryIndex, COMMISSIONING_SETUPDEVICE);
			ShowCommissioningSetupDevice();
		}

		private void groupbar_GroupBarItem_Click(object sender, IEventArgs e, IEventElementParams otherParams) {
			int itemIndex = 0;
			// The item index is the TAGOBJECT parameter parsed as an integer; a tag that is not
			// numeric makes int.Parse throw FormatException.
			itemIndex = int.Parse(((IDictionary<string, object>)otherParams)["TAGOBJECT"].ToString());
			GroupBarManagerItem(itemIndex);
		}

		private void GroupBar_TabClick(object sender, IEventArgs e, IEventElementParams otherElements) {
			int categoryIndex = int.Parse(((IDictionary<string, object>)otherElements)["TAGOBJECT"].ToString());
			GroupBarManagerBar(categoryIndex);
		}
		
		/// <summary>
		/// Flags are checked in priority order. Unknown firmware leaves only Home; missing
		/// variables or no selected firmware leave Home and the two uploads; a pending read-all
		/// adds the device setup; otherwise everything is enabled.
		/// </summary>
		public void SetFunctionalities() {
			Util.LogIt(Util.LogLevel.ALLDEBUG, "PJEZPlugin.SetFunctionalities");
			Functionalities func = Functionalities.All;
			if (Config.ConfigStore.UnknownFW) {
				func = Functionalities.None;
			} else if (Config.ConfigStore.NoVars || Config.ConfigStore.NoFWSelected) {
				func = Functionalities.OnlyHomeAndUpload;
			} else if (Config.ConfigStore.NeedReadAll) {
				func = Functionalities.OnlyHomeSetupAndUpload;
			} else {
				func = Functionalities.All;
			}
			SetFunctionalities(func);
		}

		/// <summary>
		/// Item numbers are the COMMISSIONING_* tags: 1 Home, 2 SetupDevice, 3 AccessLevels, 4
		/// Summary, 5 Setup, 6 Upload, 7 UploadFW, 8 Relays. Home stays enabled in every profile.
		/// </summary>
		public void SetFunctionalities(Functionalities func) {
			switch (func) {
			case Functionalities.All:
				groupbar.ItemEnable(0, 1, true);
				groupbar.ItemEnable(0, 2, true);
				groupbar.ItemEnable(0, 8, true);
				groupbar.ItemEnable(0, 4, true);
				groupbar.ItemEnable(0, 6, true);
				groupbar.ItemEnable(0, 5, true);
				groupbar.ItemEnable(0, 3, true);
				groupbar.ItemEnable(0, 7, true);
				return;
			case Functionalities.None:
				groupbar.ItemEnable(0, 1, true);
				groupbar.ItemEnable(0, 2, false);
				groupbar.ItemEnable(0, 8, false);
				groupbar.ItemEnable(0, 4, false);
				groupbar.ItemEnable(0, 6, false);
				groupbar.ItemEnable(0, 5, false);
				groupbar.ItemEnable(0, 3, false);
				groupbar.ItemEnable(0, 7, false);
				return;
			case Functionalities.OnlyHomeSetupAndUpload:
				groupbar.ItemEnable(0, 1, true);
				groupbar.ItemEnable(0, 2, true);
				groupbar.ItemEnable(0, 8, false);
				groupbar.ItemEnable(0, 4, false);
				groupbar.ItemEnable(0, 6, true);
				groupbar.ItemEnable(0, 5, false);
				groupbar.ItemEnable(0, 3, false);
				groupbar.ItemEnable(0, 7, true);
				return;
			case Functionalities.OnlyHomeAndUpload:
				groupbar.ItemEnable(0, 1, true);
				groupbar.ItemEnable(0, 2, false);
				groupbar.ItemEnable(0, 8, false);
				groupbar.ItemEnable(0, 4, false);
				groupbar.ItemEnable(0, 6, true);
				groupbar.ItemEnable(0, 5, false);
				groupbar.ItemEnable(0, 3, false);
				groupbar.ItemEnable(0, 7, true);
				return;
			}
		}
		#endregion

		#region Modules
		/// <summary>
		/// Shared opening sequence: validate the 2CF, close every open module (stopping if one
		/// refuses), make sure the VarManager exists, ensure the default setup, then add the
		/// document under context plus a suffix.
		/// </summary>
		private void ShowCommissioningSetupDevice() {
			Util.LogIt(Util.LogLevel.DEBUG, "PJEZPlugin.ShowCommissioningSetupDevice");
			if (!File2CFIsValid()) {
				return;
			}
			if (CloseAllModules()) {
				if (!InitVarManager()) {
					return;
				}
				InitMainSetup();
				IDocumentView doc = new CommissioningDocument(this);
				myPluginManager.GUIEngine.WorkBench.DocumentContainer.Add(context + ".Commissioning", T.Get("%PLUGIN.DOCSETUP%", DOC_SETUP), context, doc);
			}
		}

		private void ShowCommissioningAccessLevels() {
			Util.LogIt(Util.LogLevel.DEBUG, "PJEZPlugin.CommissioningAccessLevels");
			if (!File2CFIsValid()) {
				return;
			}
			if (CloseAllModules()) {
				if (!InitVarManager()) {
					return;
				}
				InitMainSetup();
				AccessLevelDocument accLevDoc = new AccessLevelDocument((Plugin.IPluginInterface)this);
				accLevDoc.DocName = DOC_ACCESSLEVEL;
				accLevDoc.DetailsIsVisible = false;
				accLevDoc.VarFilter = new VarFilterControlReduced();
				accLevDoc.BarDock = System.Windows.Forms.DockStyle.Top;
				accLevDoc.ApplicativeCloseImplementation = new AccessLevelDocument.ApplicativeCloseImplementationDelegate(ApplicativeCloseAccLev);
				AccLevDocRef = accLevDoc;
				myPluginManager.GUIEngine.WorkBench.DocumentContainer.Add(context + ".AccessLevel", T.Get("%PLUGIN.DOCACCESSLEVEL%", "Access Levels"), context, accLevDoc);
			}
		}

		/// <summary>
		/// Close hook of the access-level document. Yes saves and lets it close, No closes without
		/// saving, and Cancel keeps it open. IsOnClose stays raised meanwhile and is cleared
		/// whenever closing is refused. The return value of Save2CW is not consulted, so after Yes
		/// with a model selected the document closes whatever the save outcome.
		/// </summary>
		private bool ApplicativeCloseAccLev(bool onClose) {
			AccLevDocRef.IsOnClose = true;
			DialogResult result = MessageBox.Show(
				T.Get("%FILEMANAGEMENT.SAVEBEFOREEXIT%", "Save project before exit?"),
				T.Get("%FILEMANAGEMENT.SAVEPROJECT%", "Save project"),
				MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
			switch (result) {
			case DialogResult.Yes:
				if (Config.ConfigStore.ModelName == "" || Config.ConfigStore.UserChangedFW) {
					MessageBox.Show(
						T.Get("%PLUGIN.SELECTMODELBEFORESAVE%",
						      "No model has been selected or release firmware was changed. Please select a model before to save project"),
						T.Get("%PLUGIN.SELECTMODELBEFORESAVETITLE%", "Select model before save"),
						MessageBoxButtons.OK, MessageBoxIcon.Error);
					AccLevDocRef.IsOnClose = false;
					return false;
				}
				Save2CW(false);
				return true;
			case DialogResult.No:
				return true;
			case DialogResult.Cancel:
			default:
				AccLevDocRef.IsOnClose = false;
				return false;
			}
		}

		private void ShowCommissioningSummary() {
			Util.LogIt(Util.LogLevel.DEBUG, "PJEZPlugin.ShowCommissioningSummary");
			if (!File2CFIsValid()) {
				return;
			}
			if (CloseAllModules()) {
				if (!InitVarManager()) {
					return;
				}
				InitMainSetup();
				IDocumentView doc = new SummaryDocument(this);
				myPluginManager.GUIEngine.WorkBench.DocumentContainer.Add(context + ".Summary", T.Get("%PLUGIN.DOCSUMMARY%", DOC_SUMMARY), context, doc);
			}
		}

		private void ShowCommissioningSetup() {
			Util.LogIt(Util.LogLevel.DEBUG, "PJEZPlugin.ShowCommissioningSetup");
			if (!File2CFIsValid()) {
				return;
			}
			if (CloseAllModules()) {
				if (!InitVarManager()) {
					return;
				}
				InitMainSetup();
				IDocumentView doc = new SetupDocument(this);
				myPluginManager.GUIEngine.WorkBench.DocumentContainer.Add(context + ".Setup", T.Get("%PLUGIN.DOCSETUPS%", "Setups"), context, doc);
			}
		}

		private void ShowCommissioningUpload() {
			Util.LogIt(Util.LogLevel.DEBUG, "PJEZPlugin.ShowCommissioningUpload");
			if (!File2CFIsValid()) {
				return;
			}
			if (CloseAllModules()) {
				if (!InitVarManager()) {
					return;
				}
				InitMainSetup();
				IDocumentView doc = new UploadDocument(this);
				myPluginManager.GUIEngine.WorkBench.DocumentContainer.Add(context + ".Upload", T.Get("%PLUGIN.DOCUPLOAD%", DOC_UPLOAD), context, doc);
			}
		}

		/// <summary>
		/// Unlike the other openers it skips the 2CF validity check, so firmware upload is
		/// reachable without a valid 2CF.
		/// </summary>
		private void ShowCommissioningUploadFW() {
			Util.LogIt(Util.LogLevel.DEBUG, "PJEZPlugin.ShowCommissioningUploadFW");
			if (CloseAllModules()) {
				if (!InitVarManager()) {
					return;
				}
				InitMainSetup();
				IDocumentView doc = new UploadFWDocument(this);
				myPluginManager.GUIEngine.WorkBench.DocumentContainer.Add(context + ".UploadFW", T.Get("%PLUGIN.DOCUPLOADFW%", "Upload Firmware"), context, doc);
			}
		}

		private void ShowCommissioningRelays() {
			Util.LogIt(Util.LogLevel.DEBUG, "PJEZPlugin.ShowCommissioningRelays");
			if (!File2CFIsValid()) {
				return;
			}
			if (CloseAllModules()) {
				if (!InitVarManager()) {
					return;
				}
				InitMainSetup();
				IDocumentView doc = new RelaysDocument(this);
				myPluginManager.GUIEngine.WorkBench.DocumentContainer.Add(context + ".Relays", T.Get("%PLUGIN.DOCRELAYS%", DOC_RELAYS), context, doc);
			}
		}

		/// <summary>
		/// Opens the home page without validating the 2CF or building the VarManager, which is why
		/// File2CFIsValid can safely fall back to it.
		/// </summary>
		private void ShowCommissioningHome() {
			Util.LogIt(Util.LogLevel.DEBUG, "PJEZPlugin.ShowHome");
			if (CloseAllModules()) {
				InitMainSetup();
				HomePageDocument home = new HomePageDocument(this);
				myPluginManager.GUIEngine.WorkBench.DocumentContainer.Add(context + ".Home", T.Get("%PLUGIN.DOCHOME%", DOC_HOME), context, home);
				SetMenu(PJEZPlugin.Win.Home);
			}
		}
		#endregion

		#region PropertyGrid
		/// <summary>
		/// Handles property-grid edits. A firmware choice switches the whole configuration to the
		/// matching 2CF and rebuilds the variable model; a port-key choice stores the key or runs
		/// the port wizard.
		/// </summary>
		private void PropertyGridManager(IPropertyValueChangedEventArgs e, string propertyName) {
			Util.LogIt(Util.LogLevel.DEBUG, "PJEZPlugin.PropertyGridManager PropertyName:{0}", propertyName);
			string dbVer;
			switch (propertyName) {
			case PROPCOMMTYPE:
				break;
				
			case PROPFIRMWARE:
				string devFw = e.ChangedItem.Value.ToString();
				// Splits the entry into version and hardware type. For "3.4 (X)", IndexOf('.') is
				// 1, so the version is the first three characters, "3.4"; the text after '(' with
				// the closing bracket trimmed gives "X".
				dbVer = devFw.Substring(0,devFw.IndexOf('.')+2);
				string hwType = devFw.Substring(devFw.IndexOf('(')+1).TrimEnd(')');
				Config.ConfigStore.File2CFPath = dbManager.Get2CF(dbVer,hwType);
				Config.ConfigStore.File2CDPath = Config.ConfigStore.File2CFPath.ToLower().Replace(".2cf",".2cd");
				int accLv = varManager.AccessLevel;
				// Rebuilds the model without dialogs, keeping the access level and recomputing
				// limits for the new firmware.
				InitVarManager(true,false);
				varManager.AccessLevel = accLv;
				varManager.UpdateMinMax();
				List<string> safetyNets;
				// Repeats until CheckMinMax reports nothing out of range. Each offending variable
				// gets a modal min/max editor, and values fixed in one pass are checked again in
				// the next.
				do {
					safetyNets = varManager.CheckMinMax(null);
					foreach (string s in safetyNets) {
						FixOutOfRange(s);
					}
				} while (safetyNets.Count > 0);
				Easy easy = Config.ConfigStore.EasyObj;
				// The EZ configuration is reset against the new variables, so earlier set contents
				// are discarded.
				easy.EasyConf.ResetConf(varManager);
				IModule currentDoc = GetCurrentDoc() as IModule;
				if (currentDoc != null) {
					currentDoc.UpdateView();
				}
				// Marks the firmware as user-changed. This blanks the Device row in
				// UpdatePropertyGrid and blocks saving a workspace until a model is selected.
				Config.ConfigStore.UserChangedFW = true;
				UpdatePropertyGrid();
				break;

			case PROPPORTKEY:
				// An empty wizard result keeps the previous key. The combo is rebuilt so that it
				// shows the final key instead of the sentinel entry.
				if (e.ChangedItem.Value.ToString() == WIZARD) {
					string newKey = ComPortWizard();
					if (newKey == "") {
						newKey = Config.ConfigStore.CommunicationPortKey;
					}
					propertyGrid.SetPropertyValue(propertyName, new CustomComboProperty(newKey, Config.ConfigStore.GetCOMPorts()));
					Config.ConfigStore.CommunicationPortKey = newKey;
				}else {
					Config.ConfigStore.CommunicationPortKey = e.ChangedItem.Value.ToString();
				}
				break;
			}
		}

		private void propertyConnection_PropertyGridItem_Changed(IControlItem_PropertyGrid sender, IPropertyValueChangedEventArgs e, IEventElementParams otherElements) {
			string propertyName = e.ChangedItem.PropertyDescriptor.Name;
			PropertyGridManager(e, propertyName);
		}

		/// <summary>
		/// Fills every localized text of the port wizard before starting it. StartWizard returns
		/// the chosen key, and PropertyGridManager treats an empty string as no change.
		/// </summary>
		private string ComPortWizard() {
			Util.LogIt(Util.LogLevel.DEBUG, "PJEZPlugin.ComPortWizard");
			EggsWizard.EggsWizard wizard = new EggsWizard.EggsWizard();
			wizard.IntroStepDescription   = T.Get("%EGGSWIZARD.INTROSTEPDESCRIPTION%","");
			wizard.IntroDescriptionText   = T.Get("%EGGSWIZARD.INTRODESCRIPTIONTEXT%","");
			wizard.IntroLabel1Text        = T.Get("%EGGSWIZARD.INTROLABEL1TEXT%","");
			wizard.IntroLabel2Text        = T.Get("%EGGSWIZARD.INTROLABEL2TEXT%","");
			wizard.DisconnectStepDescription    = T.Get("%EGGSWIZARD.DISCONNECTSTEPDESCRIPTION%","");
			wizard.DisconnectDescriptionText    = T.Get("%EGGSWIZARD.DISCONNECTDESCRIPTIONTEXT%","");
			wizard.DisconnectLabel1Text         = T.Get("%EGGSWIZARD.DISCONNECTLABEL1TEXT%","");
			wizard.DisconnectLabel2Text         = T.Get("%EGGSWIZARD.DISCONNECTLABEL2TEXT%","");
			wizard.ReconnectStepDescription     = T.Get("%EGGSWIZARD.RECONNECTSTEPDESCRIPTION%","");
			wizard.ReconnectLabel1Text    = T.Get("%EGGSWIZARD.RECONNECTLABEL1TEXT%","");
			wizard.ReconnectLabel2Text    = T.Get("%EGGSWIZARD.RECONNECTLABEL2TEXT%","");
			wizard.FailedStepDescription  = T.Get("%EGGSWIZARD.FAILEDSTEPDESCRIPTION%","");
			wizard.FailedLabel1Text       = T.Get("%EGGSWIZARD.FAILEDLABEL2TEXT%","");
			wizard.FailedDescriptionText  = T.Get("%EGGSWIZARD.FAILEDDESCRIPTIONTEXT%","");
			wizard.FinishStepDescription  = T.Get("%EGGSWIZARD.FINISHSTEPDESCRIPTION%","");
			wizard.FinishDescriptionText  = T.Get("%EGGSWIZARD.FINISHDESCRIPTIONTEXT%","");
			wizard.FinishLabel1Text       = T.Get("%EGGSWIZARD.FINISHLABEL1TEXT%","");
			wizard.FinishLabel2Text       = T.Get("%EGGSWIZARD.FINISHLABEL2TEXT%","");
			wizard.FinishLabel3Text       = T.Get("%EGGSWIZARD.FINISHLABEL3TEXT%","");
			wizard.HelpText               = T.Get("%EGGSWIZARD.HELP%","Help");
			wizard.CancelText             = T.Get("%EGGSWIZARD.CANCEL%","Cancel");
			wizard.BackText               = T.Get("%EGGSWIZARD.BACK%","Back");
			wizard.NextText               = T.Get("%EGGSWIZARD.NEXT%","Next");
			wizard.FinishText             = T.Get("%EGGSWIZARD.FINISH%","Finish");
			wizard.MessageExit            = T.Get("%EGGSWIZARD.MESSAGEEXIT%","");
			return wizard.StartWizard();
		}

		/// <summary>
		/// Opens a modal min/max editor for one main-set variable, bound to the shared VarManager
		/// with UpdateVarAfterEdit set. PropertyGridManager calls it once for each out-of-range
		/// name.
		/// </summary>
		private void FixOutOfRange(string varName) {
			Util.LogIt(Util.LogLevel.ALLDEBUG, "PJEZPlugin.FixOutOfRange VarName:{0}", varName);
			VariableData variable = varManager.GetVarData(varName);
			VarEditMinMax vem = new VarEditMinMax();
			vem.StartPosition = FormStartPosition.CenterScreen;
			vem.Variable = variable;
			vem.VarManager = varManager;
			vem.UpdateVarAfterEdit = true;
			vem.ShowDialog();
		}

		/// <summary>
		/// Same kind of editor, for a variable inside EZ set number set, bound to the shared Easy
		/// object.
		/// </summary>
		private void FixSetupOutOfRange(int set, string varName) {
			Util.LogIt(Util.LogLevel.ALLDEBUG, "PJEZPlugin.FixSetupOutOfRange Set:{0} VarName:{1}", set, varName);
			VariableData varData = varManager.GetVarData(varName);
			VarEditSetupMinMax vem = new VarEditSetupMinMax();
			vem.StartPosition = FormStartPosition.CenterScreen;
			vem.Variable = varData;
			vem.Easy = Config.ConfigStore.EasyObj;
			vem.SetNr = set;
			vem.VarManager = varManager;
			vem.UpdateVarAfterEdit = true;
			vem.ShowDialog();
		}
		
		/// <summary>
		/// Device shows the model name, or stays empty while the firmware is user-changed. Firmware
		/// shows the current 2CF's version and hardware as a combo that lists the newer firmware
		/// for that release.
		/// </summary>
		private void UpdatePropertyGrid() {
			Util.LogIt(Util.LogLevel.ALLDEBUG, "PJEZPlugin.UpdatePropertyGrid");
			if (propertyGrid != null) {
				propertyGrid.SetPropertyValue(PROPDEVICE, Config.ConfigStore.UserChangedFW ? "" : Config.ConfigStore.ModelName);
				string releaseNum = dbManager.GetDatabase(Config.ConfigStore.File2CFPath);
				string hwType = dbManager.GetDevice(Config.ConfigStore.File2CFPath);
				propertyGrid.SetPropertyValue(PROPFIRMWARE, new CustomComboProperty(FWManagement.GetFormatVerDevice(releaseNum,hwType), dbManager.GetNewerFWList(releaseNum)));
			}
		}

		/// <summary>
		/// Re-fits the columns whenever the underlying WinForms grid is invalidated;
		/// InitializePropertyGrid hooks this up.
		/// </summary>
		private void winPGrid_Invalidated(object sender, InvalidateEventArgs e) {
			Util.FixPropertyGridColumnSize((System.Windows.Forms.PropertyGrid)sender);
		}
		#endregion
		
		#region StatusBar
		/// <summary>
		/// Looks the item up by context plus name, as InitializeStatusBar registered it, and does
		/// nothing before the status bar exists.
		/// </summary>
		public void SetStatusBarText(string text, string name) {
			if (statusbar == null) {
				return;
			}
			int index = statusbar.SearchItem(context + "." + name);
			statusbar.SetText(index, text);
		}

		public void SetStatusBarText(string text) {
			SetStatusBarText(text, STATUSBAR_TEXT);
		}

		public void SetStatusBarProgress(int val) {
			SetStatusBarProgress(val, 100);
		}

		public void SetStatusBarProgress(int val, int max) {
			SetStatusBarProgress(val, max, STATUSBAR_PROGRESSBAR);
		}

		/// <summary>
		/// Scales val to a percentage of max: val 30 with max 60 sets 50. Values above max, a max
		/// of zero or less, and unknown item names are ignored.
		/// </summary>
		public void SetStatusBarProgress(int val, int max, string name) {
			Util.LogIt(Util.LogLevel.ALLDEBUG, "PJEZPlugin.SetStatusBarProgress val:{0} max:{1} name:{2}", val, max, name);
			if (statusbar == null) {
				return;
			}
			int index = statusbar.SearchItem(context + "." + name);
			if (index >= 0 && max > 0 && val <= max) {
				statusbar.SetValue(index, (val * 100) / max);
			}
		}

		/// <summary>
		/// img.ToString() in the log line runs before the status-bar check, so img must not be
		/// null.
		/// </summary>
		public void SetStatusBarImage(Image img, string name) {
			Util.LogIt(Util.LogLevel.ALLDEBUG, "PJEZPlugin.SetStatusBarImg img:{0} name:{1}", img.ToString(), name);
			if (statusbar == null) {
				return;
			}
			int index = statusbar.SearchItem(context + "." + name);
			if (index >= 0) {
				statusbar.SetImage(index, img);
			}
		}
		#endregion

		/// <summary>
		/// Fixes the plugin's identity. context is taken from base.Name here, before any control
		/// key is composed from it.
		/// </summary>
		public PJEZPlugin() {
			Util.LogIt(Util.LogLevel.WARNING, "PJEZPlugin Created");
			myName = "CommissioningPJEZ";
			myDescription = "Commissioning Tool PJEZ";
			myAuthor = "Pribero spa";
			myMinorVersion = 1;
			myMajorVersion = 0;
			context = base.Name;
		}

		/// <summary>
		/// Saves the configuration store on disposal so that the next EventSubscription can load
		/// it.
		/// </summary>
		public void Dispose() {
			Util.LogIt(Util.LogLevel.WARNING, "PJEZPlugin.Disposed");
			SaveCfg();
			base.Dispose();
		}

		public override void Refresh(object oData, string sAction) {
		}

		public override IDocumentView getNewDocument(string sDocType, IXMLNode oDocumentDefinition) {
			return null;
		}

		/// <summary>
		/// Startup order: load the saved configuration, subscribe to context switches, find the
		/// shared controls, then run PreInitDoc, which creates the driver and the firmware and
		/// model managers that the grid and group bar need. When PreInitDoc returns null because
		/// another plugin was chosen, the context is hidden and no control is initialized.
		/// </summary>
		public override void EventSubscription() {
			Util.LogIt(Util.LogLevel.INFO, "PJEZPlugin.EventSubscription");
			LoadCfg();
			base.PluginManager.GUIEngine.WorkBench.OnShowContext += new EventShowHideContentDelegate(WorkBench_OnShowContext);
			// The configuration load and the context subscription above run even when LoadError is
			// set.
			if (LoadError) {
				return;
			}
			toolMain = (IMenuItem_ToolBar)myPluginManager.GUIEngine.WorkBench.MenuContainer.Search(context + ".ToolBar1");
			menuMain = (IMenuItem_MenuBar)myPluginManager.GUIEngine.WorkBench.MenuContainer.Search("GLOBAL.MainBar");
			popup = (IMenuItem_PopupMenu)myPluginManager.GUIEngine.WorkBench.MenuContainer.Search(context + ".PopupMenuDoc");
			statusbar = (IControlItem_StatusStrip)myPluginManager.GUIEngine.WorkBench.ControlContainer.Search("GLOBAL.StatusStrip1");
			imageList = (IControlItem_ImageList)myPluginManager.GUIEngine.WorkBench.ControlContainer.Search(context + ".ImageListApplication");
			IDocumentView preInitDoc = PreInitDoc();
			if (preInitDoc == null) {
				Util.LogIt(Util.LogLevel.ALLDEBUG, "PJEZPlugin.EventSubscription - No document");
				myPluginManager.GUIEngine.WorkBench.Hide(context);
				return;
			}
			InitializeStatusBar();
			InitializeListView();
			InitializeGroupBar();
			InitializePropertyGrid();
			// The workbench stays locked while the home page is added and the context shown, then
			// is unlocked.
			myPluginManager.GUIEngine.WorkBench.LockFromUpdate();
			myPluginManager.GetPlugin(context);
			myPluginManager.GUIEngine.WorkBench.DocumentContainer.Add(context + ".Home", T.Get("%PLUGIN.DOCHOME%", DOC_HOME), context, preInitDoc);
			myPluginManager.GUIEngine.WorkBench.Show(context);
			myPluginManager.GUIEngine.WorkBench.UnLockFromUpdate();
			InitMainFormText("PJ Easy");
			images = new ImageStore(imageList);
		}

		/// <summary>
		/// Each time this plugin's context becomes visible, the Home menu profile is restored.
		/// </summary>
		private void WorkBench_OnShowContext(object sender, string[] contents, bool Show) {
			foreach (string comp in contents) {
				if (comp == context && Show && menuMain != null) {
					SetMenu(PJEZPlugin.Win.Home);
				}
			}
		}

		private IDocumentView GetCurrentDoc() {
			Util.LogIt(Util.LogLevel.ALLDEBUG, "PJEZPlugin.GetCurrentDoc");
			IDocumentView docu = null;
			IDocumentItem docT = myPluginManager.GUIEngine.WorkBench.DocumentContainer.Selected(context);
			if (docT != null) {
				docu = docT.Document;
			}
			return docu;
		}

		/// <summary>
		/// Collects the documents belonging to this plugin's context and leaves other plugins'
		/// documents out.
		/// </summary>
		private List<IDocumentView> GetCurrentDocs() {
			Util.LogIt(Util.LogLevel.ALLDEBUG, "PJEZPlugin.GetCurrentDocs");
			List<IDocumentView> result = new List<IDocumentView>();
			foreach (IDocumentItem docItem in myPluginManager.GUIEngine.WorkBench.DocumentContainer.Documents()) {
				if (docItem.Context == context && docItem != null) {
					result.Add(docItem.Document);
				}
			}
			return result;
		}

		/// <summary>
		/// Forces the home page to redraw after a 2CF or workspace change; the lookup uses the
		/// literal document name.
		/// </summary>
		private void UpdateHome() {
			Util.LogIt(Util.LogLevel.ALLDEBUG, "PJEZPlugin.UpdateHome");
			IDocumentItem docItem = myPluginManager.GUIEngine.WorkBench.DocumentContainer.Search("CommissioningPJEZ.Home");
			if (docItem != null) {
				HomePageDocument home = docItem.Document as HomePageDocument;
				if (home != null) {
					home.ForceUpdate();
				}
			}
		}

		/// <summary>
		/// Yes returns true; any other answer returns false.
		/// </summary>
		private bool AskSaveBeforeClosing() {
			Util.LogIt(Util.LogLevel.ALLDEBUG, "PJEZPlugin.AskSaveBeforeClosing");
			DialogResult result = MessageBox.Show(
				T.Get("%PLUGIN.SAVEBEFORECLOSE%", "Do you want to save file before closing?"), "", MessageBoxButtons.YesNo);
			if (result == DialogResult.Yes) {
				return true;
			} else {
				Util.LogIt(Util.LogLevel.ERROR, "PJEZPlugin.UpdateHome - User cancelled");
				return false;
			}
		}

		private void UpdateApp() {
			Ksa ksa = new Ksa();
			ksa.Connect();
			ksa.Disconnect();
		}

		public void SetAccessLevel(int level) {
			Util.LogIt(Util.LogLevel.DEBUG, "PJEZPlugin.SetAccessLevel level:{0}", level);
			Config.ConfigStore.UserAccessLevel = level;
			varManager.AccessLevel = level;
		}

		public bool CloseAllModules() {
			return CloseAllModules("");
		}

		/// <summary>
		/// Works in two passes. First every module except ExceptModuleName is asked CanClose; then
		/// only those that agreed are closed and removed. A refusal makes the result false but does
		/// not stop the others from closing, so callers skip opening a new module while something
		/// is still open. Matching is by document name, and documents that are not modules are left
		/// alone.
		/// </summary>
		public bool CloseAllModules(string ExceptModuleName) {
			bool result = true;
			Util.LogIt(Util.LogLevel.ALLDEBUG, "PJEZPlugin.CloseAllModules ExceptModuleName:{0}", ExceptModuleName);
			List<IDocumentItem> toClose = new List<IDocumentItem>();
			foreach (IDocumentItem doc in myPluginManager.GUIEngine.WorkBench.DocumentContainer.Documents()) {
				IModule module = doc.Document as IModule;
				if (module != null && doc.Name != ExceptModuleName) {
					if (module.CanClose()) {
						toClose.Add(doc);
					} else {
						result = false;
					}
				}
			}
			for (int i = 0; i < toClose.Count; i++) {
				Util.LogIt(Util.LogLevel.ALLDEBUG, "PJEZPlugin.CloseAllModules - Remove DocName:{0}", toClose[i].Name);
				(toClose[i].Document as IModule).Close();
				this.myPluginManager.GUIEngine.WorkBench.DocumentContainer.RemoveEx(context, toClose[i].Name);
			}
			return result;
		}

		/// <summary>
		/// Forwards the state to the status-bar indicator once InitializeStatusBar has created it.
		/// </summary>
		public void SetOnLine(bool onLine) {
			Util.LogIt(Util.LogLevel.ALLDEBUG, "PJEZPlugin.SetOnline - OnLine:{0}", onLine.ToString());
			if (onLineControl != null) {
				onLineControl.SetOnLine(onLine);
			}
		}

		private void exeNewDocument(string sAction, ObjectStore.state.IManagedDocument oDocument, object oData) {
		}

		#region Public Proprieties
		/// <summary>
		/// Always null, so the connected check in InitializeStatusBar never marks the plugin
		/// online.
		/// </summary>
		public Connection Connection {
			get {
				return null;
			}
		}

		/// <summary>
		/// Lazy getter: the first access runs InitVarManager, which may show file dialogs. The
		/// setter expects the concrete VarManager; any other IVarManager makes the cast throw
		/// InvalidCastException.
		/// </summary>
		public IVarManager VarManager {
			get {
				if (varManager == null) {
					InitVarManager();
				}
				return varManager;
			}
			set {
				varManager = (VarManager)value;
			}
		}

		public ImageStore Images {
			get {
				return images;
			}
		}

		public bool File2CxLocked {
			get {
				return file2CxLocked;
			}
			set {
				file2CxLocked = value;
			}
		}

		public string Context {
			get {
				return context;
			}
			set {
				context = value;
			}
		}
		
		public FWManagement DBManager {
			get {
				return dbManager;
			}
			set {
				dbManager = value;
			}		
		}
		
		public ModelsManagment ModelsManager {
			get {
				return modelsManager;
			}
			set {
				modelsManager = value;
			}		
		}
		
		public IControlItem_PropertyGrid PropertyGrid {
			get {
				return propertyGrid;
			}
		}
		
		public IControlItem_StatusStrip StatusBar {
			get {
				return statusbar;
			}
		}
		
		public IDriver.IDriver Driver {
			get {
				return driver;
			}
		}
		#endregion

		#region Privates
		/// <summary>
		/// Registers the progress bar, text, spacer, firmware, model and device image under
		/// context-prefixed keys, then adds the flashing online indicator, which starts offline.
		/// </summary>
		private void InitializeStatusBar() {
			Util.LogIt(Util.LogLevel.DEBUG, "PJEZPlugin.InitializeStatusBar");
			statusbar.AddProgressBar(context + "." + STATUSBAR_PROGRESSBAR, 200, 0, 0, 100, 10, string.Empty);
			statusbar.AddText(context + "." + STATUSBAR_TEXT, "");
			statusbar.AddResizableSpace(context + "." + STATUSBAR_EMPTYSPACE);
			statusbar.AddText(context + "." + STATUSBAR_FW, "-");
			statusbar.AddText(context + "." + STATUSBAR_MODEL, "-");
			statusbar.AddImage(context + "." + STATUSBAR_DEVICE, (Image) null);
			onLineControl = new OnLineControl();
			onLineControl.Name = context + ".onLineControl";
			onLineControl.OnLineText = T.Get("%CONNECTION.ONLINE%");
			onLineControl.OffLineText = T.Get("%CONNECTION.OFFLINE%");
			onLineControl.FlashInterval = 500;
			onLineControl.SetOnLine(false);
			statusbar.AddControl(onLineControl);
			if (Connection != null && Connection.IsConnected()) {
				SetOnLine(true);
			}
		}

		/// <summary>
		/// Runs its setup only once; later calls return early because the list is already found.
		/// </summary>
		private void InitializeListView() {
			Util.LogIt(Util.LogLevel.DEBUG, "PJEZPlugin.InitializeListView");
			if (listNotify != null) {
				return;
			}
			listNotify = (IControlItem_ListView)myPluginManager.GUIEngine.WorkBench.ControlContainer.Search(context + ".ListView");
			if (listNotify != null) {
				listNotify.GridLines = true;
				listNotify.Scrollable = true;
				listNotify.FullRowSelect = true;
				listNotify.View = GUIEngine.WorkBench.ControlContainer.View.LargeIcon;
				listNotify.AutoArrange = true;
				listNotify.HeaderStyle = GUIEngine.WorkBench.ControlContainer.ColumnHeaderStyle.Nonclickable;
				listNotify.Columns.Add("Notify", 800, GUIEngine.WorkBench.ControlContainer.HorizontalAlignment.Right);
			}
		}

		/// <summary>
		/// Subscribes to the tab and item events once. Without this, no group-bar click reaches
		/// GroupBarManagerItem or GroupBarManagerBar.
		/// </summary>
		private void InitializeGroupBar() {
			Util.LogIt(Util.LogLevel.DEBUG, "PJEZPlugin.InitializeGroupBar");
			if (groupbar != null) {
				return;
			}
			groupbar = (IControlItem_GroupBar)myPluginManager.GUIEngine.WorkBench.ControlContainer.Search(context + ".GroupBar1");
			groupbar.DragEnabled = false;
			groupbar.TabDragEnabled = false;
			groupbar.OneItemPerRow = true;
			groupbar.SelectGroup(0);
			groupbar.GroupBarTab_SelectionChanged += new EventTabSelectionChanged(GroupBar_TabClick);
			groupbar.GroupBarItem_Click += new EventItemClick(groupbar_GroupBarItem_Click);
		}

		/// <summary>
		/// Adds the Device, Firmware and Port Key rows. The firmware combo is seeded from
		/// dbManager, so PreInitDoc must have created it first.
		/// </summary>
		private void InitializePropertyGrid() {
			Util.LogIt(Util.LogLevel.DEBUG, "PJEZPlugin.InitializePropertyGrid");
			if (propertyGrid != null) {
				return;
			}
			propertyGrid = (IControlItem_PropertyGrid)myPluginManager.GUIEngine.WorkBench.ControlContainer.Search(context + ".PropertyConnection");
			propertyGrid.PropertySort = GUIEngine.WorkBench.ControlContainer.PropertySort.CategorizedAlphabetical;
			propertyGrid.ToolBarVisible = false;
			propertyGrid.UseCompatibleTextRendering = true;
			propertyGrid.AddCustomProperty("\t\t" + T.Get("%PROPERTYDEVICE.DEVICE%", "Device"), PROPDEVICE, T.Get("%PROPERTYDEVICE.MODEL%", "Model"), Config.ConfigStore.ModelName, "", true, true);
			propertyGrid.AddCustomProperty("\t\t" + T.Get("%PROPERTYDEVICE.DEVICE%", "Device"), PROPFIRMWARE, T.Get("%PROPERTYDEVICE.FIRMWARE%", "Firmware"), new CustomComboProperty(dbManager.LatestFW + " (" + dbManager.LatestHW + ")", dbManager.GetFWList()), "", false, true);
			propertyGrid.AddCustomProperty(T.Get("%PROPERTYCOMM.COMMUNICATION%", "Communication") ?? "", PROPPORTKEY, T.Get("%PROPERTYCOMM.PORTKEY%", "Port Key"), new CustomComboProperty(Config.ConfigStore.CommunicationPortKey, Config.ConfigStore.GetCOMPorts()), "", false, true);
			propertyGrid.PropertyGridItem_Changed += new EventPropertyGridChangedDelegate(propertyConnection_PropertyGridItem_Changed);
			// The wrapped WinForms grid is reached by reflection, through the wrapper's public
			// property named Control, so that its Invalidated event can be hooked for column
			// resizing.
			PropertyInfo[] properties = propertyGrid.GetType().GetProperties();
			PropertyInfo controlProperty = Array.Find(properties, delegate(PropertyInfo property) {
				return property.Name == "Control";
			});
			System.Windows.Forms.PropertyGrid winPGrid = (System.Windows.Forms.PropertyGrid)controlProperty.GetValue(propertyGrid, null);
			winPGrid.Invalidated += new InvalidateEventHandler(winPGrid_Invalidated);
		}

		/// <summary>
		/// Creates everything the plugin needs before its controls: translations, the driver with
		/// its message callback, the firmware and model managers, and the help. With more than one
		/// plugin installed, the shared selector is filled once and then shown.
		/// </summary>
		private HomePageDocument PreInitDoc() {
			((Crownwood.DotNetMagic.Controls.TabbedGroups)(object)myPluginManager.GUIEngine.WorkBench.DocumentContainer.MDIManagerControl).PageContextMenu += new Crownwood.DotNetMagic.Controls.TabbedGroups.PageContextMenuHandler(OLPlugin_PageContextMenu);
			T.Init(base.GenericDictionary);
			TRUE = T.Get("%PLUGIN.TRUE%", "True");
			FALSE = T.Get("%PLUGIN.FALSE%", "False");
			// The DLL is initialized before the callback and version calls.
			driver = new Driver();
			driver.InitDLL();
			callbackMsg = new IDriver.param_delegateMethod(CallBackMsg);
			driver.Msg_Callback(callbackMsg);
			string dllVersion = "";
			driver.Get_Driver_Version(ref dllVersion);
			Config.ConfigStore.DLLVer = dllVersion;
			// FWManagement reads the 2CF folder. ModelsManagment needs the settings that
			// GetCfgInfo stores first, so these three lines keep this order.
			dbManager = new FWManagement(Path.Combine(LocalPath, BASEPATH2CF), true);
			GetCfgInfo(LocalPath);
			modelsManager = new ModelsManagment(Config.ConfigStore.Settings, Path.Combine(LocalPath, BASEPATHTXT), Path.Combine(LocalPath, CUSTOM));
			if (base.PluginManager.AvailablePlugins.Count > 1) {
				PlugInSelector plug = PlugInSelector.pluginSelectorInstance;
				if (!plug.Initialized) {
					List<string> names = new List<string>();
					List<Image> imgs = new List<Image>();
					List<string> tags = new List<string>();
					IControlItem_ImageList imageList1 = (IControlItem_ImageList)myPluginManager.GUIEngine.WorkBench.ControlContainer.Search(context + ".SelectorImageList");
					foreach(PluginTypes.AvailablePlugin p in base.PluginManager.AvailablePlugins.Values) {
						names.Add(p.Instance.Description);
						imgs.Add((Image)imageList1.GetImageFromKey(p.Instance.Name).InternalObject);
						tags.Add(p.Instance.Name);
					}
					plug.Init(names,imgs,tags,T.Get("%PLUGIN.SELECTDEVICE%", "Select device to work with"));
				}
				// Any choice other than this plugin's name ends initialization here with null.
				if (plug.Choose() != base.Name) {
					return null;
				}
			}
			// If the Log section or its Level attribute cannot be read, the error is logged and
			// the log level stays as it was.
			Util.SetLog(log);
			try {
				Util.SeLogLevel(base.PluginManager.GetPluginConfigurationSection(this, "Log").getAttribute("Level"));
			} catch (Exception) {
				Util.LogIt(Util.LogLevel.ERROR, "Unable to set Log level setting");
			}
			CommissioningCommon.T.Init(base.GenericDictionary);
			CommissioningConfAccessLevel.T.Init(base.GenericDictionary);
			PJEZUploadFW.T.Init(base.GenericDictionary);
			HomePageDocument homePageDoc = new HomePageDocument(this);
			help = new CommissioningCommon.Help(this);
			help.DefaultPage = "CommissioningPJEASY.htm";
			help.LanguageID = base.PluginManager.Language;
			InitializeListView();
			return homePageDoc;
		}
		
		private static void GetCfgInfo(string path)
        {
            SettingsManager sm = new SettingsManager(Path.Combine(path,CFGNAME));
			Config.ConfigStore.Settings = sm;
        }

		private void OLPlugin_PageContextMenu(Crownwood.DotNetMagic.Controls.TabbedGroups tg, Crownwood.DotNetMagic.Controls.TGContextMenuEventArgs e) {
			e.Cancel = true;
		}

		/// <summary>
		/// Builds the VarManager only if none exists yet; otherwise it just resets the filters.
		/// </summary>
		public bool InitVarManager() {
			return InitVarManager(false,false);
		}
		
		/// <summary>
		/// reload or force rebuilds the model, and force also makes the user pick a 2CF again even
		/// if one is loaded. A missing 2CD always triggers its own dialog. The first call creates
		/// the VarManager; later calls re-initialize the same instance, so references held by
		/// documents stay valid. Limits are then recomputed and the current document reloads its
		/// variables. Settings texts are translated on every successful path.
		/// </summary>
		public bool InitVarManager(bool reload, bool force) {
			Util.LogIt(Util.LogLevel.INFO, "PJEZPlugin.InitVarManger force:{0}", force);
			if (varManager == null || force || reload) {
				if (Config.ConfigStore.File2CF == null || force) {
					if (!Open2CF()) {
						MessageBox.Show(T.Get("%PLUGIN.2CFBEFORE%", "Please load 2cf file before"));
						return false;
					}
				}
				if (Config.ConfigStore.File2CD == null) {
					if (!Open2CD()) {
						MessageBox.Show(T.Get("%PLUGIN.2CFBEFORE%", "Please load 2cf file before"));
						return false;
					}
				}
				if (varManager == null) {
					Util.LogIt(Util.LogLevel.INFO, "PJEZPlugin.InitVarManager - Create new one");
					// Language and driver are passed only on creation; Init re-reads just the
					// three files.
					varManager = new VarManager(Config.ConfigStore.File2CF, Config.ConfigStore.File2CD, Config.ConfigStore.File2CT, base.PluginManager.Language, driver);
				} else {
					Util.LogIt(Util.LogLevel.INFO, "PJEZPlugin.InitVarManager - re-initialized");
					varManager.Init(Config.ConfigStore.File2CF, Config.ConfigStore.File2CD, Config.ConfigStore.File2CT);
				}
				varManager.UpdateMinMax();
				IReadWriteVariable docVar = GetCurrentDoc() as IReadWriteVariable;
				if (docVar != null) {
					docVar.UpdateVars();
				}
			} else {
				Util.LogIt(Util.LogLevel.INFO, "PJEZPlugin.InitVarManager - Simply reset filters");
				varManager.CurrentFilter.ResetFilters();
			}
			Config.ConfigStore.Settings.Translate(base.PluginManager.Language,Config.ConfigStore.File2CT);
			return true;
		}

		/// <summary>
		/// Ensures a non-erasable Default setup holding the full variable list exists. It is built
		/// from the VarManager and added first to a new dictionary, with the existing setups copied
		/// in after it.
		/// </summary>
		private void InitMainSetup() {
			Util.LogIt(Util.LogLevel.DEBUG, "PJEZPlugin.InitMainSetup");
			SETUP_NAME_DEFAULTS = T.Get("%PLUGIN.DEFAULTSETUP%", "Default");
			if (!Config.ConfigStore.Setups.ContainsKey(SETUP_NAME_DEFAULTS)) {
				Setup setup = new Setup(SETUP_NAME_DEFAULTS);
				setup.FullList = true;
				VarArray.GetFromVarManager(varManager, setup, false, true);
				setup.Erasable = false;
				Dictionary<string, Setup> newList = new Dictionary<string, Setup>();
				newList.Add(SETUP_NAME_DEFAULTS, setup);
				foreach (string s in Config.ConfigStore.Setups.Keys) {
					newList.Add(s, Config.ConfigStore.Setups[s]);
				}
				Config.ConfigStore.Setups = newList;
			}
		}

		/// <summary>
		/// Keeps the title text before the first dash and appends the given text: "App - Old"
		/// becomes "App - PJ Easy", and a title without a dash simply gets " - PJ Easy" added.
		/// </summary>
		private void InitMainFormText(string text) {
			Util.LogIt(Util.LogLevel.DEBUG, "PJEZPlugin.InitMainFormText Text:{0}", text);
			Form form = (Form)myPluginManager.GUIEngine.WorkBench.IDEMainForm;
			string temp = form.Text;
			int pos = temp.IndexOf('-');
			if (pos >= 0) {
				temp = temp.Substring(0, pos).Trim();
			}
			temp = temp + " - " + text;
			form.Text = temp;
		}
		
		public void ConnectionEstablish(Connection.ConnectionType connType) {
		}

		public bool ConnectionIsEstablished() {
			return false;
		}

		public bool ConnectionClose() {
			return false;
		}
		
		/// <summary>
		/// Marshals the call to the status strip's thread with Invoke; any exception it raises is
		/// caught and discarded.
		/// </summary>
		private void SetStatusBarTextInvoke(string text, string section) {
			try {
				if (statusbar != null) {
					statusbar.StatusStripControl.Invoke(new SetStatusBarTextDelegate(SetStatusBarText), text, section);
				}
			} catch (Exception) {
			}
		}

		private void SetStatusBarProgressInvoke(int perc) {
			try {
				if (statusbar != null) {
					statusbar.StatusStripControl.Invoke(new SetStatusBarProgressDelegate(SetStatusBarProgress), perc);
				}
			} catch (Exception) {
			}
		}

		private void SetOnLineInvoke(bool onLine) {
			try {
				if (statusbar != null) {
					statusbar.StatusStripControl.Invoke(new SetOnLineDelegate(SetOnLine), onLine);
				}
			} catch (Exception) {
			}
		}
		
		/// <summary>
		/// Aborts the connection thread only when it exists and is still running.
		/// </summary>
		public void AbortThread() {
			Util.LogIt(Util.LogLevel.DEBUG, "PJEZPlugin.AbortThread");
			if (ConnectionThread != null) {
				if (ConnectionThread.IsAlive) {
					ConnectionThread.Abort();
				}
			}
		}

		private void localConnection_OnConnected() {
			Util.LogIt(Util.LogLevel.DEBUG, "PJEZPlugin.localConnection_OnConnected");
		}

		/// <summary>
		/// Turns a driver error code into a status-bar message; negative codes and unlisted codes
		/// get the generic unknown-error text. When the status strip has a window handle, the text
		/// is marshalled with Invoke; otherwise it goes through the main invoker.
		/// </summary>
		private void localConnection_OnErrorConnecting(int err) {
			Util.LogIt(Util.LogLevel.DEBUG, "PJEZPlugin.OnErrorConnecting");
			string str;
			if (err < 0) {
				str = T.Get("%PLUGIN.UNKNOWNERROR%", "Unknown error");
			} else {
				switch (Convert.ToUInt16(err)) {
				case 1:
					str = T.Get("%DLLRESULT.DLLNOTINITIALIZED%");
					break;
				case 4:
					str = T.Get("%DLLRESULT.BADPCOPASSWORD%");
					break;
				case 5:
					str = T.Get("%DLLRESULT.OFFLINE%");
					break;
				case 8:
					str = T.Get("%DLLRESULT.INTERNALERROR%");
					break;
				case 9:
					str = T.Get("%DLLRESULT.PCOBADRESPONSE%");
					break;
				case 12:
					str = T.Get("%DLLRESULT.SERIALPORTNOTAVAILABLE%");
					break;
				case 18:
					str = T.Get("%DLLRESULT.DLLALREADYOPENED%");
					break;
				case 31:
					str = T.Get("%DLLRESULT.UNZIPDLLERROR%");
					break;
				case 50:
					str = T.Get("%DLLRESULT.PCONOTCONNECTED%");
					break;
				default:
					str = T.Get("%PLUGIN.UNKNOWNERROR%", "Unknown error");
					break;
				}
			}
			if (statusbar != null) {
				if (statusbar.StatusStripControl.IsHandleCreated) {
					statusbar.StatusStripControl.Invoke(new SetStatusBarTextDelegate(SetStatusBarText), str, STATUSBAR_TEXT);
					return;
				}
				global::ObjectStore.ui.Invoker.Instance.MainInvoke(new SetStatusBarTextDelegate(SetStatusBarText), new object[]{str, STATUSBAR_TEXT});
			}
		}

		private void localConnection_OnDisconnected() {
		}

		/// <summary>
		/// Copies characters up to the first NUL, so {'A','B','\0','C'} gives "AB"; an array
		/// without a NUL is copied whole.
		/// </summary>
		private string convertCharArrayToString(char[] array) {
			string name = "";
			int i = 0;
			while (i < array.Length) {
				if (array[i] == '\0') {
					break;
				}
				name += array[i];
				i++;
			}
			return name;
		}
		#endregion

		#region PJEZSpecifics
		/// <summary>
		/// Copies a model file onto the key. It first tests the key connection, then the user picks
		/// a model. The model file is opened and read with a temporary VarManager and Easy built
		/// from its own 2CF, the connection is closed, and the key is reopened and written. Returns
		/// true only when both reading and writing succeed; the shared VarManager and configuration
		/// are not touched.
		/// </summary>
		private bool InitKey() {
			Util.LogIt(Util.LogLevel.ALLDEBUG, "PJEZPlugin.InitKey");
			bool result = false;
			SyncConnection connection = new SyncConnection(driver);
			if (connection.Connect(SyncConnection.Devices.Key, Config.ConfigStore.CommunicationPortKey, Config.ConfigStore.CommunicationAddress, "")) {
				connection.Disconnect(Config.ConfigStore.CommunicationAddress, false);
			} else {
				MessageBox.Show(
					T.Get("%PLUGIN.UNABLECONNECTKEY%", "Unable to connect to key"),
					T.Get("%PLUGIN.UNABLECONNECTKEYTITLE%", "Fail connecting key"),
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				Util.LogIt(Util.LogLevel.ERROR, "VarListCommissioningControl.InitKey - Unable to connect to key");
				return result;
			}
			ModelSelectionForm modelSelection = new ModelSelectionForm();
			modelSelection.ModManager = modelsManager;
			modelSelection.StartPosition = FormStartPosition.CenterScreen;
			if (modelSelection.ShowDialog() == DialogResult.OK) {
				string modelPath = modelSelection.ModelPath;
				Application.DoEvents();
				File2CF f2cf = null;
				IVarManager tempVarManager = null;
				Easy tempEasy = null;
				// The same driver and connection object serve the model file and then the key, and
				// each is disconnected before the next connect.
				if (connection.Connect(SyncConnection.Devices.File, "", 0, modelPath)) {
					SetOnLine(true);
					string f2cfPath = Get2CF(driver);
					if (f2cfPath != "") {
						tempVarManager = Init2CF(driver, f2cfPath, out f2cf);
						// Model layout for reading; the Key layout of the same 2CF is set again
						// before writing below.
						SetPacketSize(f2cf, Config.Store.DataSourceOption.Model);
						SetCheckSum(f2cf, Config.Store.DataSourceOption.Model);
						tempEasy = InitEasy(driver, tempVarManager);
						result = ReadFromModel(driver, tempVarManager, tempEasy);
						if (!result) {
							MessageBox.Show(
								T.Get("%PLUGIN.UNABLEREADFILE%", "Unable to read model file"),
								T.Get("%PLUGIN.UNABLEREADFILETITLE%", "Invalid model file"),
								MessageBoxButtons.OK, MessageBoxIcon.Error);
							Util.LogIt(Util.LogLevel.ERROR, "VarListCommissioningControl.InitKey - Invalid model file");
						}
					} else {
						MessageBox.Show(
							T.Get("%SETUP.UNSUPPORTEDFWVER%", "Unsupported firmware version"),
							T.Get("%SETUP.UNSUPPORTEDFW%", "Unsupported Firmware"),
							MessageBoxButtons.OK, MessageBoxIcon.Error);
						Util.LogIt(Util.LogLevel.ERROR, "VarListCommissioningControl.InitKey - Unsupported firmware version");
					}
					connection.Disconnect(Config.ConfigStore.CommunicationAddress, false);
					if (result) {
						// Reset so that a failed key connection reports failure even though the
						// read succeeded.
						result = false;
						if (connection.Connect(SyncConnection.Devices.Key, Config.ConfigStore.CommunicationPortKey, Config.ConfigStore.CommunicationAddress, "")) {
							SetPacketSize(f2cf, Config.Store.DataSourceOption.Key);
							SetCheckSum(f2cf, Config.Store.DataSourceOption.Key);
							result = WriteToKey(driver, tempVarManager, tempEasy);
							if (!result) {
								MessageBox.Show(
									T.Get("%PLUGIN.UNABLEWRITEKEY%", "Unable to write to key"),
									T.Get("%PLUGIN.UNABLEWRITEKEYTITLE%", "Write error"),
									MessageBoxButtons.OK, MessageBoxIcon.Error);
								Util.LogIt(Util.LogLevel.ERROR, "VarListCommissioningControl.InitKey - Unable to write to key");
							}
							connection.Disconnect(Config.ConfigStore.CommunicationAddress, false);
						} else {
							MessageBox.Show(
								T.Get("%PLUGIN.UNABLECONNECTKEY%", "Unable to connect to key"),
								T.Get("%PLUGIN.UNABLECONNECTKEYTITLE%", "Fail connecting key"),
								MessageBoxButtons.OK, MessageBoxIcon.Error);
							Util.LogIt(Util.LogLevel.ERROR, "VarListCommissioningControl.InitKey - Unable to connect to key");
						}
					}
					SetOnLine(false);
				} else {
					MessageBox.Show(
						T.Get("%PLUGIN.UNABLEREADFILE%", "Unable to read model file"),
						T.Get("%PLUGIN.UNABLEREADFILETITLE%", "Invalid model file"),
						MessageBoxButtons.OK, MessageBoxIcon.Error);
					Util.LogIt(Util.LogLevel.ERROR, "VarListCommissioningControl.InitKey - Invalid model file");
				}
			}
			return result;
		}

		/// <summary>
		/// Looks up the 2CF matching the connected device's database version and hardware type.
		/// Returns empty when either driver call fails or no file matches.
		/// </summary>
		private string Get2CF(IDriver.IDriver driver) {
			string result = "";
			string dbVer = "";
			string hwType = "";
			if (driver.Get_Database_Version(ref dbVer) == 0 && driver.Get_Hardware_Type(ref hwType) == 0) {
				result = dbManager.Get2CF(dbVer, hwType);
			}
			return result;
		}

		/// <summary>
		/// Loads 2CF, 2CD and 2CT from sibling files with the same base name; a missing file leaves
		/// an empty object. The VarManager is created with an empty language.
		/// </summary>
		private IVarManager Init2CF(IDriver.IDriver driver, string f2cfPath, out File2CF f2cf) {
			string f2cdPath = f2cfPath.Replace(".2cf", ".2cd");
			string f2ctPath = f2cfPath.Replace(".2cf", ".2ct");
			f2cf = new File2CF();
			File2CD f2cd = new File2CD();
			File2CT f2ct = new File2CT();
			if (File.Exists(f2cfPath)) {
				f2cf.Load(f2cfPath);
			}
			if (File.Exists(f2cdPath)) {
				f2cd.Load(f2cdPath);
			}
			if (File.Exists(f2ctPath)) {
				f2ct.Load(f2ctPath);
			}
			IVarManager tempVarManager = new VarManager(f2cf, f2cd, f2ct, "", driver);
			return tempVarManager;
		}

		/// <summary>
		/// Reads the EZ configuration from the connected device; its boolean result is not used
		/// here.
		/// </summary>
		private Easy InitEasy(IDriver.IDriver driver, IVarManager tempVarManager) {
			Easy easy = new Easy(4);
			easy.EasyConf.ReadConfiguration(driver, tempVarManager);
			return easy;
		}

		/// <summary>
		/// Reads the main set (config set 0) in the order GetSortedVariablesForRead returns,
		/// storing ReadValue and ReadVisibility; the first non-zero driver result stops with false.
		/// Only after that are the EZ sets read on an asynchronous delegate, while this thread
		/// sleeps in 100 ms steps and refreshes the progress window.
		/// </summary>
		private bool ReadFromModel(IDriver.IDriver driver, IVarManager tempVarManager, Easy tempEasy) {
			bool result = true;
			using (Progress progress = new Progress()) {
				progress.AutoProgress = true;
				progress.EnableESC = false;
				progress.Title = T.Get("%PLUGIN.READINGMODEL%", "Reading from model") + " ...";
				progress.Show();

				driver.Set_Current_ConfigSet(0);
				int varCount = tempVarManager.GetVarCount();
				int varIndex = 0;
				progress.AutoProgress = false;
				List<string> varNames = new List<string>(tempVarManager.GetVariables().Keys);
				varNames = tempVarManager.GetSortedVariablesForRead(varNames);
				foreach (string varName in varNames) {
					VariableData variable = tempVarManager.GetVarData(varName);
					int varValue = (int) variable.Default;
					// Addresses come from the Model layout. A negative address means the value is
					// not stored there, so the default stays.
					int address = Config.ConfigStore.GetAddress(variable, Config.Store.DataDestinationOption.Model);
					if (address >= 0) {
						uint generic;
						if (driver.Get_VariableEx(address, (byte) variable.Length, (byte) variable.BitPosition, (byte) variable.Dimension, variable.Signed, out generic) != 0) {
							result = false;
							break;
						}
						varValue = GenericValue.ToInt(generic, variable);
					}
					variable.ReadValue = varValue;
					ushort visibility = 0;
					int visAddr = Config.ConfigStore.GetVisibilityAddress(variable, Config.Store.DataDestinationOption.Model);
					if (visAddr >= 0 && driver.Get_Attribute(visAddr, (byte) variable.VisibilityLength, (byte) variable.VisibilityBitPosition, out visibility) != 0) {
						result = false;
						break;
					}
					variable.ReadVisibility = (VariableData.VisibilityOption) visibility;
					progress.ProgressValue = varIndex * 100 / varCount;
					progress.Refresh();
					varIndex++;
				}
				if (result) {
					progress.Title = T.Get("%PLUGIN.READINGMODELEZ%", "Reading EZ Setup from model") + " ...";
					progress.AutoProgress = true;
					progress.Refresh();
					ReadOrWriteEasyDataDelegate readAll = new ReadOrWriteEasyDataDelegate(tempEasy.ReadAll);
					IAsyncResult asyncResult = readAll.BeginInvoke(driver, tempVarManager, null, null);
					while (!asyncResult.IsCompleted) {
						Thread.Sleep(100);
						progress.Refresh();
					}
					result = readAll.EndInvoke(asyncResult);
				}
			}
			return result;
		}

		/// <summary>
		/// Writes what ReadFromModel stored: main-set ReadValue and ReadVisibility at Key addresses
		/// in write order, then the EZ configuration and sets, then a flush. Each stage runs only
		/// if the previous one succeeded. The long EZ write and the flush run asynchronously while
		/// the progress window is refreshed every 100 ms.
		/// </summary>
		private bool WriteToKey(IDriver.IDriver driver, IVarManager tempVarManager, Easy tempEasy) {
			bool result = true;
			using (Progress progress = new Progress()) {
				progress.AutoProgress = true;
				progress.EnableESC = false;
				progress.Title = T.Get("%PLUGIN.WRITINGKEY%", "Writing to key") + " ...";
				progress.Show();

				driver.Set_Current_ConfigSet(0);
				int varCount = tempVarManager.GetVarCount();
				int varIndex = 0;
				progress.AutoProgress = false;
				List<string> varNames = new List<string>(tempVarManager.GetVariables().Keys);
				varNames = tempVarManager.GetSortedVariablesForWrite(varNames);
				foreach (string varName in varNames) {
					VariableData variable = tempVarManager.GetVarData(varName);
					int varValue = variable.ReadValue;
					int address = Config.ConfigStore.GetAddress(variable, Config.Store.DataDestinationOption.Key);
					if (address >= 0 && driver.Set_VariableEx(address, (byte) variable.Length, (byte) variable.BitPosition, (byte) variable.Dimension, variable.Signed, GenericValue.ToUInt(varValue, variable)) != 0) {
						result = false;
						break;
					}
					ushort visibility = (ushort) variable.ReadVisibility;
					int visAddr = Config.ConfigStore.GetVisibilityAddress(variable, Config.Store.DataDestinationOption.Key);
					if (visAddr >= 0 && driver.Set_Attribute(visAddr, (byte) variable.VisibilityLength, (byte) variable.VisibilityBitPosition, visibility) != 0) {
						result = false;
						break;
					}
					progress.ProgressValue = varIndex * 100 / varCount;
					progress.Refresh();
					varIndex++;
				}
				if (result) {
					progress.Title = T.Get("%PLUGIN.WRITINGKEYEZ%", "Writing EZ Setup to key") + " ...";
					progress.AutoProgress = true;
					progress.Refresh();
					tempEasy.EasyConf.SaveConfiguration(driver);
					ReadOrWriteEasyDataDelegate writeAll = new ReadOrWriteEasyDataDelegate(tempEasy.WriteAll);
					IAsyncResult asyncResult = writeAll.BeginInvoke(driver, tempVarManager, null, null);
					while (!asyncResult.IsCompleted) {
						Thread.Sleep(100);
						progress.Refresh();
					}
					result = writeAll.EndInvoke(asyncResult);
				}
				if (result) {
					progress.Title = T.Get("%PLUGIN.WAIT%", "Please wait") + " ...";
					progress.AutoProgress = true;
					progress.Refresh();
					FlushDelegate flush = new FlushDelegate(driver.Flush_Variables);
					IAsyncResult flushResult = flush.BeginInvoke(null, null);
					while (!flushResult.IsCompleted) {
						progress.Refresh();
						Thread.Sleep(100);
						// DoEvents lets the UI thread process messages while it waits for the
						// flush.
						Application.DoEvents();
					}
					result = flush.EndInvoke(flushResult) == 0;
				}
			}
			return result;
		}

		/// <summary>
		/// Picks the checksum table for the destination: Model uses the txt-file table and Key uses
		/// the E2PROM table; any other value leaves the driver unchanged.
		/// </summary>
		public void SetCheckSum(File2CF f2cf, Config.Store.DataDestinationOption dest) {
			Util.LogIt(Util.LogLevel.ALLDEBUG, "PJEZPlugin.SetChecksum dest:{0}", dest.ToString());
			Dictionary<string, Checksum> chks;
			switch (dest) {
			case Config.Store.DataDestinationOption.Model:
				chks = f2cf.File_Txt_informations.Checksums;
				break;
			case Config.Store.DataDestinationOption.Key:
				chks = f2cf.E2PROM_informations.Checksums;
				break;
			default:
				return;
			}
			SetCheckSum(chks);
		}
		
		/// <summary>
		/// Same mapping for the source enum, used by the txt file loads and saves.
		/// </summary>
		public void SetCheckSum(File2CF f2cf, Config.Store.DataSourceOption source) {
			Util.LogIt(Util.LogLevel.ALLDEBUG, "PJEZPlugin.SetChecksum source:{0}", source.ToString());
			Dictionary<string, Checksum> chks;
			switch (source) {
			case Config.Store.DataSourceOption.Model:
				chks = f2cf.File_Txt_informations.Checksums;
				break;
			case Config.Store.DataSourceOption.Key:
				chks = f2cf.E2PROM_informations.Checksums;
				break;
			default:
				return;
			}
			SetCheckSum(chks);
		}
		
		/// <summary>
		/// Clears the driver's checksum regions, then registers each entry of the table; an empty
		/// table leaves none registered.
		/// </summary>
		private void SetCheckSum(Dictionary<string, Checksum> chks) {
			Util.LogIt(Util.LogLevel.ALLDEBUG, "PJEZPlugin.SetChecksum");
			driver.Reset_Checksum_Position();
			foreach (Checksum cs in chks.Values) {
				driver.Set_Checksum_Position(cs.ParametersAddress, cs.ParametersLength, cs.ChecksumAddress, (byte) cs.ChecksumLength);
			}
		}

		/// <summary>
		/// Source-enum variant: Model uses the txt-file configurations and Key uses the E2PROM
		/// ones.
		/// </summary>
		public void SetPacketSize(File2CF f2cf, Config.Store.DataSourceOption source) {
			Util.LogIt(Util.LogLevel.ALLDEBUG, "PJEZPlugin.SetPacketSize source:{0}", source.ToString());
			Dictionary<string, Configuration> confs;
			switch (source) {
			case Config.Store.DataSourceOption.Model:
				confs = f2cf.File_Txt_Configurations;
				break;
			case Config.Store.DataSourceOption.Key:
				confs = f2cf.E2PROM_Configurations;
				break;
			default:
				return;
			}
			SetPacketSize(confs);
		}

		public void SetPacketSize(File2CF f2cf, Config.Store.DataDestinationOption dest) {
			Util.LogIt(Util.LogLevel.ALLDEBUG, "PJEZPlugin.SetPacketSize dest:{0}", dest.ToString());
			Dictionary<string, Configuration> confs;
			switch (dest)
			{
			case Config.Store.DataDestinationOption.Model:
				confs = f2cf.File_Txt_Configurations;
				break;
			case Config.Store.DataDestinationOption.Key:
				confs = f2cf.E2PROM_Configurations;
				break;
			default:
				return;
			}
			SetPacketSize(confs);
		}
		
		/// <summary>
		/// Applies the size of the first configuration only, then returns; an empty table leaves
		/// the driver's size unchanged.
		/// </summary>
		private void SetPacketSize(Dictionary<string, Configuration> confs) {
			Util.LogIt(Util.LogLevel.ALLDEBUG, "PJEZPlugin.SetPacketSize");
			foreach (Configuration conf in confs.Values) {
                this.driver.Set_ParametersSetSize(conf.Size);
				return;
			}
		}
		
		/// <summary>
		/// Driver message callback; it only logs the code.
		/// </summary>
		private void CallBackMsg(ushort code) {
			Util.LogIt(Util.LogLevel.TRACE, "PJEZPlugin.CallBackMesg code:{0}", code.ToString());
		}
		#endregion
	}
}
