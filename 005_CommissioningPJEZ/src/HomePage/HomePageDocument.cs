/*
 * Drives the home page of the commissioning plugin: the user picks where device information comes
 * from (a key on a COM port or a model template file), the matching 2CF firmware template is
 * resolved, the variable manager is filled with values, and the access level can be switched.
 * Workbench page events are filtered by page name and routed to the load, activate and close
 * handlers. On first start the main form's Shown event runs Init and then a welcome dialog that
 * either opens a 2CW workspace or starts a new project. Most state lives in the shared ConfigStore
 * and in plugin.VarManager, updated in order: source or model, then LoadFWInfo, then access levels
 * and status bar.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;

using CommissioningCommon;

using GUIEngine;
using GUIEngine.WorkBench.DocumentContainer;
using GUIEngine.WorkBench.ControlEventArgs;
using GUIEngine.WorkBench;

using ObjectStore.state;

using NewsReader;
using File2CFHelper.HighLevel;

using static CommissioningPJEZ.Config;

namespace CommissioningPJEZ.HomePage
{
	public partial class HomePageDocument : Panel, IDocumentView, IManagedDocument, IModule, IContainer, IDisposable
	{
		/// <summary>
		/// Plugin this page belongs to, cast to PJEZPlugin once in the constructor; nearly every
		/// method reaches the driver, the managers and the status bar through it.
		/// </summary>
		private PJEZPlugin plugin;
		/// <summary>
		/// True while an already loaded 2CF is being re-applied (HomePageDocument_Load,
		/// ForceUpdate). While set, LoadFWInfo is skipped by Init and GetDeviceInfo, SetModel asks
		/// no confirmation, and chkAutologon_Click ignores clicks.
		/// </summary>
		private bool updating;
		private string workspaceFilename = "";
		/// <summary>
		/// Raised for the length of LoadFWInfo and returned by IsWorking, so the host can tell a
		/// firmware load is in progress.
		/// </summary>
		private bool working;
		/// <summary>
		/// Set by ApplicativeClose when the save-before-exit question is shown; it stays true after
		/// Yes with a save or after No, and is cleared again on Cancel or when the save is refused.
		/// </summary>
		private bool isOnClose;
		private Thread NewsThread;
		private PriberoNewsReader feed;
		/// <summary>
		/// Re-entry guard for SetModel: a nested call made while a model is being applied returns
		/// without doing anything.
		/// </summary>
		private bool alreadyIn;
		/// <summary>
		/// Serialises LoadFWInfo bodies so two loads cannot drive the shared driver connection at
		/// the same time.
		/// </summary>
		private object thisLock = new object();
		/// <summary>
		/// Wires the page into the workbench: builds the designer controls, subscribes to the
		/// container's page events, and hands the models manager to the model selector so it can
		/// list models.
		/// </summary>
		public HomePageDocument(Plugin.IPluginInterface plugin)
		{
            Util.LogIt(Util.LogLevel.WARN, "HomePageDocument Created");
			if (DesignMode)
				return;
			this.plugin = (PJEZPlugin)plugin;

			components = new System.ComponentModel.Container();
			InitializeComponent();
			
			this.AutoScroll = true;
			
			// The container raises these events for every page; each handler compares the page
			// name with this page's name before acting. ExitDoc removes the same three handlers.
			plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageChanged += new EventPageChangedDelegate(DocumentContainer_PageChanged);
			plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageCloseRequest += new EventPageCloseRequestDelegate(DocumentContainer_PageCloseRequest);
			plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageLoaded += new EventPageLoadedDelegate(DocumentContainer_PageLoaded);

			this.usrSearch.ModManager = ((PJEZPlugin)plugin).ModelsManager;
		}

		/// <summary>
		/// Runs the activation handler only for this page, whose name is the plugin name plus
		/// ".Home" (DocName). Any exception from activation is swallowed, so a failing menu update
		/// does not escape the event.
		/// </summary>
		void DocumentContainer_PageChanged(object sender, IEventElementParams otherElements)
		{
			string name = (string)(otherElements["NAME"]);
			if (this.plugin.Name + "." + this.DocName == name)
			{
				try
				{
					HomePageDocument_Activated(sender);
				}
				catch (Exception)
				{

				}
			}			
		}

		/// <summary>
		/// Forwards a close request to HomePageDocument_FormClosing only when it targets this page;
		/// the cancel arguments are passed on unchanged.
		/// </summary>
		void DocumentContainer_PageCloseRequest(object sender, ITabControlCancelEventArgs e, IEventElementParams otherElements)
		{
			string name = (string)(otherElements["NAME"]);
			if (this.plugin.Name + "." + this.DocName == name)
			{
				HomePageDocument_FormClosing(sender, e);
			}
		}

		/// <summary>
		/// Starts HomePageDocument_Load when the container reports this page as loaded.
		/// </summary>
		void DocumentContainer_PageLoaded(IEventElementParams otherElements)
		{
			string name = (string)(otherElements["NAME"]);
			if (this.plugin.Name + "." + this.DocName == name)
			{
				HomePageDocument_Load();
			}
		}

		/// <summary>
		/// Keeps the feed control and reads it on a new thread, so fetching the feed does not block
		/// the UI thread.
		/// </summary>
		private void StartFeedReader(PriberoNewsReader feed)
		{
            Util.LogIt(Util.LogLevel.VERBOSE, "HomePageDocument.StartFeedReader");
			
			this.feed = feed;
			this.NewsThread = new Thread(new ThreadStart(LoadFeeds));
			this.NewsThread.Start();
		}

		

		/// <summary>
		/// Runs on the UI thread after the feed is read. The title with "Release " removed is
		/// looked up in the configured version label; for example a title "Release 2.1" becomes
		/// "2.1", and if the label contains "2.1" the feed is hidden.
		/// </summary>
		private void EndLoadFeeds()
		{
			Util.LogIt(Util.LogLevel.VERBOSE, "HomePageDocument.EndLoadFeeds");

			string fw = this.feed.ItemTitle.Replace("Release ", "");
			string tosearchin = ObjectStore.configuration.OTEnvironment.Get("versionlabelex");
			if (tosearchin.IndexOf(fw) > -1)
			{
				this.feed.Visible = false;
			}
		}

		delegate void dummyDelegate();

		/// <summary>
		/// Worker thread body. After loading, it polls every 200 ms until the feed control has a
		/// window handle, because Control.Invoke needs a handle; then it marshals EndLoadFeeds onto
		/// the UI thread.
		/// </summary>
		private void LoadFeeds()
		{
			this.feed.LoadFeeds();

			while (!this.feed.IsHandleCreated)
			{
				Thread.Sleep(200);
			}
			this.feed.Invoke(new dummyDelegate(this.EndLoadFeeds));
		}

		/// <summary>
		/// Stops the feed thread only when one was started and is still running; a finished or
		/// never-started thread is left alone.
		/// </summary>
		private void AbortNewsThread()
		{
			Util.LogIt(Util.LogLevel.VERBOSE, "HomePageDocument.AbortNewsThread");
			
			if (this.NewsThread != null && this.NewsThread.IsAlive)
			{
				this.NewsThread.Abort();
			}
		}

		#region IDocumentView Members

		bool IDocumentView.Visible
		{
			get
			{
				return this.Visible;
			}
			set
			{
				this.Visible = value;
			}
		}

		#endregion


		#region IDocumentView Members

		/// <summary>
		/// The page never vetoes closing; saving is handled by ApplicativeClose.
		/// </summary>
		public bool CanClose()
		{
			return true;
		}

		/// <summary>
		/// Unhooks events, removes the page from the container and stops the feed thread before the
		/// controls are disposed.
		/// </summary>
		public void Close()
		{
			ExitDoc();
			Dispose(true);
		}

		/// <summary>
		/// Refreshes everything that depends on a newly applied workspace: model lists, access
		/// levels, then a fresh firmware load with the user-changed flag cleared so LoadFWInfo
		/// resolves the template again instead of keeping a manual choice.
		/// </summary>
		public void UpdateWorkspace()
		{
			Util.LogIt(Util.LogLevel.DEBUG, "HomePageDocument.UpdateWorkspace");

			Cursor currentCursor = Cursor.Current;
			Cursor.Current = Cursors.WaitCursor;

			this.usrSearch.UpdateLists(false);
			InitAccessLevels(false);

			ConfigStore.UserChangedFW = false;
			LoadFWInfo();
			UpdateFWVersionText();

			Cursor.Current = currentCursor;
		}

		public void UpdateUserRight()
		{

		}

		public void UpdateView()
		{

		}

		public void EnableHelp(CommissioningCommon.Help help)
		{
			help.EnablePanelHelp(this);
		}

		public void DisableFunctionality(Services services)
		{
		}

		/// <summary>
		/// Mirrors the working flag that LoadFWInfo sets for its whole run.
		/// </summary>
		public bool IsWorking()
		{
			return this.working;
		}

		#endregion

		#region DataGridPage Members

		/// <summary>
		/// Grid-related members of the interface; this page has no grid, so they return null and
		/// ignore writes.
		/// </summary>
		public bool[] ColsHidden
		{
			get
			{
				return null;
			}
			set
			{

			}
		}

		public void UpdateFromOT()
		{

		}

		#endregion

		#region IModule Members

		/// <summary>
		/// Not supported on this page: assigning it always throws.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public GUIEngine.IGUIEngine SetGUIEngine
		{
			set
			{
				throw new Exception("The method or operation is not implemented.");
			}
		}

		[System.ComponentModel.Browsable(false)]
		public object MdiParent
		{
			get
			{
				return null;
			}
			set
			{

			}
		}

		[System.ComponentModel.Browsable(false)]
		public object InnerForm
		{
			get
			{
				return this;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public int DocType
		{
			get
			{
				// Fixed document type value reported to the host.
				return 1;
			}			
		}

		[System.ComponentModel.Browsable(false)]
		public string DocName
		{
			get
			{
				// Name used to build the page key "<plugin name>.Home" that the page event
				// handlers compare against.
				return "Home";
			}			
		}

		[System.ComponentModel.Browsable(false)]
		public bool Modified
		{
			get
			{
				// Always reports modified, so the host treats the page as having unsaved state.
				return true;
			}
			set
			{
				
			}
		}

		[System.ComponentModel.Browsable(false)]
		public string FileName
		{
			get
			{
				return string.Empty;
			}
			set
			{
				
			}
		}

		[System.ComponentModel.Browsable(false)]
		public GenericItemReference ItemReference
		{
			get
			{
				return null;
			}
			set
			{
				
			}
		}
		
		/// <summary>
		/// Asks whether to save before exit. Returns true when the application may close (after No,
		/// or after Yes with a successful save request) and false when closing must stop.
		/// </summary>
		public bool ApplicativeClose(bool onClose)
		{
            Util.LogIt(Util.LogLevel.INFO, "HomePageDocument.ApplicativeClose onClose:{0}", onClose);

			isOnClose = true;
			DialogResult res =
                MessageBox.Show(T.Get("%FILEMANAGEMENT.SAVEBEFOREEXIT%", "Save project before exit?"),
                T.Get("%FILEMANAGEMENT.SAVEPROJECT%", "Save project"),
				MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
			switch (res)
			{
				case DialogResult.Yes:
					// Saving is refused when no model is selected or the firmware was changed by
					// hand; the user is told to pick a model and the close is aborted.
					if (ConfigStore.ModelName == "" || ConfigStore.UserChangedFW)
					{
						MessageBox.Show(T.Get("%PLUGIN.SELECTMODELBEFORESAVE%", "No model has been selected or release firmware was changed. Please select a model before to save project"),
							T.Get("%PLUGIN.SELECTMODELBEFORESAVETITLE%", "Select model before save"),
							MessageBoxButtons.OK, MessageBoxIcon.Error);
						isOnClose = false;
						return false;
					}
						// Writes the 2CW workspace and lets the close continue.
						plugin.Save2CW(false);
						return true;
				case DialogResult.No:
					return true;
				case DialogResult.Cancel:
					isOnClose = false;
					return false;
			}
			// Any other dialog result also aborts the close.
			isOnClose = false;
			return false;
		}

		/// <summary>
		/// Lets the host know a save-before-exit dialog was answered in a way that continues
		/// closing.
		/// </summary>
		public bool IsOnClose
		{
			get
			{
				return this.isOnClose;
			}
		}

		public bool IsOnCancelClose
		{
			get
			{
				return false;
			}
		}

		public void ResetClosingStatus()
		{

		}

		#endregion	

		#region Commissioning
		
		/// <summary>
		/// Fills the access level list, defaults an unset data source to Model, then syncs the
		/// radio buttons with the chosen source.
		/// </summary>
		private void InitControls()
		{
			Util.LogIt(Util.LogLevel.DEBUG, "HomePageDocument.InitControls");
			
			InitAccessLevels(false);
			if(ConfigStore.DataSource == Store.DataSourceOption.None)
				ConfigStore.DataSource = Store.DataSourceOption.Model;
			UpdateSourceView();			
		}

		/// <summary>
		/// Makes the radio buttons and fonts match ConfigStore.DataSource: the chosen option is
		/// checked and bold, and the model selector is enabled only for Model. A None source
		/// changes nothing.
		/// </summary>
		private void UpdateSourceView()
		{
			Util.LogIt(Util.LogLevel.DEBUG, "HomePageDocument.UpdateSourceView");
			
			switch(ConfigStore.DataSource)
			{
				case Store.DataSourceOption.Key:
					if(!this.radDirectKey.Checked)
						this.radDirectKey.Checked = true;
					this.radTxt.Font = new Font(this.radTxt.Font, FontStyle.Regular);
					this.radDirectKey.Font = new Font(this.radDirectKey.Font, FontStyle.Bold);
					this.usrSearch.Enabled = false;
					break;
				case Store.DataSourceOption.Model:
					if(!this.radTxt.Checked)
						this.radTxt.Checked = true;
					this.radTxt.Font = new Font(this.radTxt.Font, FontStyle.Bold);
					this.radDirectKey.Font = new Font(this.radDirectKey.Font, FontStyle.Regular);
					this.usrSearch.Enabled = true;
					// In Model mode the configuration counts as already read.
					ConfigStore.ConfigurationAlreadyRead = true;
					break;
			}
		}
		
		/// <summary>
		/// Rebuilds the access level combo from the variable manager. Does nothing until a 2CF is
		/// loaded and a variable manager exists.
		/// </summary>
		private void InitAccessLevels(bool reset)
		{
			Util.LogIt(Util.LogLevel.DEBUG, "HomePageDocument.InitAccessLevels");
			if((object)ConfigStore.File2CF == null) return; // no file loaded... can  not initialize access levels
			if (plugin.VarManager == null) return; // no file loaded... can  not initialize access levels

			// Keyed by numeric access level so the combo lists names in ascending level order; two
			// users with the same level would make Add throw.
			SortedDictionary<int, string> sortedList = new SortedDictionary<int, string>();
						
			foreach (UserRight usr in plugin.VarManager.GetAccessLevels().Values)
                sortedList.Add(usr.AccessLevel, usr.UserName);

            cbxAccessLevel.Items.Clear();
			foreach (string userName in sortedList.Values)								
                cbxAccessLevel.Items.Add(userName);
			
				
			// Normal path: re-apply the manager's current level when it is set (non-negative),
			// select its name, recount visible variables and refresh the plugin's features.
			if (!reset)
			{
				if (plugin.VarManager.AccessLevel >= 0)
				{
					plugin.SetAccessLevel(plugin.VarManager.AccessLevel);
                    cbxAccessLevel.SelectedItem = plugin.VarManager.GetAccessLevelFromValue(plugin.VarManager.AccessLevel);
					int nrVar = SetNrVarAvail();
					ConfigStore.NoVars = (nrVar == 0);																	
					plugin.SetFunctionalities();
				}
			}else
			{
				// Reset path: the loop leaves the last name in sorted order, the one with the
				// highest numeric level, which is then applied through SetAccessLevel.
				string uName = "";
				foreach (string userName in sortedList.Values)
					uName = userName;
				SetAccessLevel(uName);
				this.cbxAccessLevel.SelectedItem = uName;
			}
						
			this.chkAutologon.Checked = ConfigStore.Autologon;
		}

		/// <summary>
		/// Shows a masked input dialog and returns true only when OK is pressed and the text equals
		/// the decrypted stored password of that user; Cancel returns false.
		/// </summary>
		private bool AskPassword(string userName)
		{
            Util.LogIt(Util.LogLevel.DEBUG, "HomePageDocument.AskPassword Username:{0}", userName);		
			
			CommissioningCommon.SimpleTextEditor valueEditor = new CommissioningCommon.SimpleTextEditor();
			valueEditor.Text = T.Get("%HOME.PASSWORD%", "Password");
            valueEditor.Question = T.Get("%HOME.INSERTPASSWORD%", "Insert Password");
			valueEditor.Value = "";
			valueEditor.StartPosition = FormStartPosition.CenterScreen;
			valueEditor.Password = true;

			
			if (valueEditor.ShowDialog() == DialogResult.OK)
			{
                if (Util.DESDecrypt(plugin.VarManager.GetAccessLevels()[userName].Password) == valueEditor.Value)
				{					
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Replaces the designer placeholder texts with translated strings, falling back to the
		/// English defaults given here.
		/// </summary>
		private void InitLang()
		{
            lblLoad.Text = T.Get("%HOME.CHOOSESOURCE%", "Choose Information Source");
            gbxLoad.Text = T.Get("%HOME.DEVINFO%", "Loading Device Information");
            lblFW.Text = T.Get("%HOME.NOFW%", "No Current Firmware");
            radDirectKey.Text = T.Get("%HOME.KEY%", "Key");
            radTxt.Text = T.Get("%HOME.MODELTEMPLATE%", "Device Model Template");
            lblAccessLevel.Text = T.Get("%HOME.CURRENTACCESSLEVEL%", "Current Access Level");
            gbxAccessLevel.Text = T.Get("%HOME.GROUPACCESSLEVEL%", "Access Level");
            chkAutologon.Text = T.Get("%HOME.AUTOLOGON%", "Auto Logon");
		}

		
		/// <summary>
		/// Switches the plugin to the named access level, asking for a password when needed, and
		/// returns whether the switch happened. A smaller level number than the current one needs
		/// the password; an equal or larger one is applied directly. With no current level
		/// (negative) a password is always needed.
		/// </summary>
		private bool SetAccessLevel(string AccessLevelName)
		{
            Util.LogIt(Util.LogLevel.DEBUG, "HomePageDocument.SetAccessLevel AccessLevelName:{0}", AccessLevelName);
			bool askPsw = false;
			bool done = false;
			int newAccessLevel = plugin.VarManager.GetAccessLevelFromName(AccessLevelName);

			// Example: current 3, requested 1 sets askPsw; current 1, requested 3 sets done. An
			// equal level also ends with done set.
			if (plugin.VarManager.AccessLevel >= 0)
			{
				if(plugin.VarManager.AccessLevel == newAccessLevel)
					done = true;
				if (plugin.VarManager.AccessLevel > newAccessLevel)
				{
					askPsw = true;					
				}
				else
				{
					done = true;
				}
			}
			else
			{
				askPsw = true;
			}

            // A user with no stored password is first asked to set one, and the level is then
            // applied whether or not that dialog was confirmed.
            if (plugin.VarManager.GetAccessLevels()[AccessLevelName].Password == "")
            {
                AskToSetPassword(AccessLevelName);
                askPsw = false;
                done = true;
            }
			else if(Util.DESDecrypt(plugin.VarManager.GetAccessLevels()[AccessLevelName].Password) == "")
			{
				askPsw = false;
				done = true;
			}

			if (askPsw)
			{
				done = AskPassword(AccessLevelName);
			}

			if (done)
			{
				plugin.SetAccessLevel(newAccessLevel);
			}
			else
			{
				return false;
			}
			return true;
		}

        /// <summary>
        /// Lets the user choose a password for the level; on OK it is DES-encrypted and stored in
        /// the variable manager, on Cancel nothing changes.
        /// </summary>
        private void AskToSetPassword(string AccessLevelName)
        {
            Util.LogIt(Util.LogLevel.DEBUG, "HomePageDocument.AskToSetPassword AccessLevelName:{0}", AccessLevelName);
            string pwd = "";
            ChangePassword frm = new ChangePassword();
            DialogResult dr = frm.ShowDialog();
            if (dr == DialogResult.OK)
            {
                pwd = frm.Password;
                pwd = Util.DESEncrypt(pwd);
                plugin.VarManager.AccessLevelChangePassword(AccessLevelName, pwd);
            }
        }

		/// <summary>
		/// Clears the variable filters, then shows how many variables the current filter leaves out
		/// of the total. The percentage uses integer division, e.g. 37 of 150 gives 3700 / 150 = 24
		/// %. With none available the division is skipped and 0 % is shown. Returns the available
		/// count.
		/// </summary>
		private int SetNrVarAvail()
		{
			Util.LogIt(Util.LogLevel.DEBUG, "HomePageDocument.SetNrVarAvail");
			
			plugin.VarManager.CurrentFilter.ResetFilters();
			int total = plugin.VarManager.GetVarCount();
			int nrAvail = plugin.VarManager.GetFiltered().Count;
			int perc = 0;
			if (nrAvail > 0)
				perc = (nrAvail * 100) / total;
			this.lblNrAvailableVariables.Text = T.Get("%HOME.NRAVAIL%", "Nr available variables: {0}/{1} {2}%", nrAvail, total, perc);
			this.pbrNrAvailableVariables.Value = perc;
			return nrAvail;
		}

		private void rad_CheckedChanged(object sender, EventArgs e)
		{
			
		}

		/// <summary>
		/// Key mode marks the configuration as not yet read, model mode as read; then the data
		/// source is re-evaluated.
		/// </summary>
		private void rad_Click(object sender, EventArgs e)
		{
			if (this.radDirectKey.Checked)
				ConfigStore.ConfigurationAlreadyRead = false;
			else
				ConfigStore.ConfigurationAlreadyRead = true;

			GetDeviceInfo();
		}

		/// <summary>
		/// Applies the radio choice as the data source, reloads firmware information unless
		/// updating, and refreshes the property grid, firmware label and status bar.
		/// </summary>
		private void GetDeviceInfo()
		{
			Util.LogIt(Util.LogLevel.DEBUG, "HomePageDocument.GetDeviceInfo");
	
			// Repaints before the slow device and file work below.
			this.Refresh();

			Store.DataSourceOption dataSourceOption = Store.DataSourceOption.None;
			if (this.radTxt.Checked)
			{
				dataSourceOption = Store.DataSourceOption.Model;
			}
			else
			{
				bool invalidComPort = false;
				// Key mode is accepted only when the configured port name contains "COM".
				// Otherwise an error is shown and the page falls back to Model.
				if (radDirectKey.Checked && ConfigStore.CommunicationPortKey.IndexOf("COM") > -1)
				{
					dataSourceOption = Store.DataSourceOption.Key;
					invalidComPort = true;
				}
				if (!invalidComPort)
				{
					MessageBox.Show(T.Get("%HOME.INVALIDCOM%", "Invalid COM port. Please choose a valid COM port."), T.Get("%HOME.INVALIDCOMTITLE%", "Invalid COM port"), MessageBoxButtons.OK, MessageBoxIcon.Error);
					radTxt.Checked = true;
					dataSourceOption = Store.DataSourceOption.Model;
				}

			}
			ConfigStore.DataSource = dataSourceOption;
			UpdateSourceView();



			
			// A normal source change resolves the firmware template again; during updating the
			// template is already loaded and only the label is refreshed.
			if (!this.updating)
			{
				ConfigStore.UserChangedFW = false;
				LoadFWInfo();
			}

			UpdatePropertyGrid(true);
			if(this.updating)
				UpdateFWVersionText();
			UpdateStatusBar();
		}

		/// <summary>
		/// Pushes the model name and firmware choice to the property grid when it exists.
		/// DeviceType is blanked while the firmware was changed by hand; the FirmWare property
		/// offers the current formatted version plus the newer versions known for the database.
		/// </summary>
		private void UpdatePropertyGrid(bool FirmwareReadOnly)
		{
			Util.LogIt(Util.LogLevel.DEBUG, "HomePageDocument.UpdatePropertyGrid FirmwareReadOnly:{0}", FirmwareReadOnly);
			
			if ((object)plugin.PropertyGrid != null)
			{
				plugin.PropertyGrid.SetPropertyValue("DeviceType", ConfigStore.UserChangedFW ? "" : ConfigStore.ModelName);

				string df = plugin.DBManager.GetDatabase(ConfigStore.File2CFPath);
				string dm = plugin.DBManager.GetDevice(ConfigStore.File2CFPath);
				plugin.PropertyGrid.SetPropertyValue("FirmWare", new CustomComboProperty(FWManagement.GetFormatVerDevice(df, dm), plugin.DBManager.GetNewerFWList(df)));

				plugin.PropertyGrid.SetPropertyReadOnly("FirmWare", FirmwareReadOnly);
			}


		}

		/// <summary>
		/// Writes firmware, model and data-source icon into the status bar, when there is one. A
		/// None source shows the model icon.
		/// </summary>
		private void UpdateStatusBar()
		{
			PJEZPlugin tmp = (PJEZPlugin)this.plugin as PJEZPlugin;
			if ((object)tmp.StatusBar != null)
			{
				string fw = plugin.DBManager.GetDatabase(ConfigStore.File2CFPath);
				tmp.SetStatusBarText("V." + fw + " ", "FW");
				tmp.SetStatusBarText(" " + ConfigStore.ModelName + " ", "MODEL");
				

				System.Drawing.Image image = null;

				switch (ConfigStore.DataSource)
				{
					case Store.DataSourceOption.Key:
						image = plugin.Images[ImageStore.ImageListEnum.EXPLOREDEVICE_KEY];
						break;
					case Store.DataSourceOption.Model:
						image = plugin.Images[ImageStore.ImageListEnum.EXPLOREDEVICE_MODEL];
						break;
					case Store.DataSourceOption.None:
						image = plugin.Images[ImageStore.ImageListEnum.EXPLOREDEVICE_MODEL];
						break;
				}

				tmp.SetStatusBarImage(image, "DEVICE");
			}
		}

		/// <summary>
		/// Resolves which 2CF template matches the current data source, loads it into the variable
		/// manager, and reads device or model values through the driver. Returns whether a template
		/// was loaded; the result also sets ConfigStore.NoFWSelected.
		/// </summary>
		private bool LoadFWInfo()
		{
            Util.LogIt(Util.LogLevel.WARN, "HomePageDocument.LoadFWInfo");
			
			this.working = true;

			// One connection object serves both the first version lookup and the second connection
			// used to read values.
			SyncConnection FWLink = new SyncConnection(plugin.Driver);
			lock (thisLock)
			{
				Cursor currentCursor = Cursor.Current;
				Cursor.Current = Cursors.WaitCursor;

				bool loaded = false;

				string path2cf = "";
				// Defaults kept when the driver calls below fail.
				string FWStrVer = "0.0";
				string HWStrVer = "172";

				Store.DataSourceOption dsChoosen = ConfigStore.DataSource;
				switch (dsChoosen)
				{
					case Store.DataSourceOption.Key:
						Util.LogIt(Util.LogLevel.DEBUG, "HomePageDocument.LoadFWInfo - Key");

						// Key source: connect to the device, read database version and hardware
						// type, and map the pair to a 2CF path.
						if (FWLink.Connect(SyncConnection.Devices.Key, ConfigStore.CommunicationPortKey, ConfigStore.CommunicationAddress, ""))
						{
							plugin.SetOnLine(true);
							if (this.plugin.Driver.Get_Database_Version(ref FWStrVer) == 0)
							{
								if (this.plugin.Driver.Get_Hardware_Type(ref HWStrVer) == 0)
								{
									path2cf = plugin.DBManager.Get2CF(FWStrVer, HWStrVer);
									if (path2cf != "")
									{
										Util.LogIt(Util.LogLevel.DEBUG, "HomePageDocument.LoadFWInfo - Found 2cf fw:{0} hw:{1} path:{2}", FWStrVer, HWStrVer, path2cf);

										// The template is loaded on its own here only to configure
										// packet size and checksum for this connection; the config
										// set count is only logged.
										File2CF path2cff = this.Get2CFQuick(path2cf);
										plugin.SetPacketSize(path2cff, ConfigStore.DataSource);
										plugin.SetCheckSum(path2cff, ConfigStore.DataSource);
										byte numConfigSet;

										plugin.Driver.Get_Num_ConfigSet(out numConfigSet);

										Util.LogIt(Util.LogLevel.DEBUG, "HomePageDocument.LoadFWInfo - Nr ConfigSet:{0}", numConfigSet.ToString());
										loaded = true;
									}
									else
									{
										Util.LogIt(Util.LogLevel.DEBUG, "HomePageDocument.LoadFWInfo - 2CF not found fw:{0} hw:{1}", FWStrVer, HWStrVer);

										MessageBox.Show(T.Get("%SETUP.UNSUPPORTEDFWVER%", "Unsupported firmware version"), T.Get("%SETUP.UNSUPPORTEDFW%", "Unsupported Firmware"), MessageBoxButtons.OK, MessageBoxIcon.Error);
										loaded = false;
									}
								}
							}
							else
							{
                                Util.LogIt(Util.LogLevel.DEBUG, "HomePageDocument.LoadFWInfo - Cannot get fw version");
							}

							// Any failure after connecting (version, hardware type or unsupported
							// firmware) leaves this message in the firmware label.
							if (!loaded)
							{
								this.lblFW.Text = T.Get("%HOME.ERROR_NUMBERSET%", "Unable to get number of available banks!");
							}
							FWLink.Disconnect(ConfigStore.CommunicationAddress, false);
							plugin.SetOnLine(false);
						}
						else
						{
                            Util.LogIt(Util.LogLevel.DEBUG, "HomePageDocument.LoadFWInfo - Unable to connect");
							this.lblFW.Text = T.Get("%HOME.UNABLECONNECT%", "Unable to connect to Device!");
						}


						// Key mode always needs a full read later; the firmware counts as unknown
						// when no template was found.
						ConfigStore.UnknownFW = !loaded;
						ConfigStore.NeedReadAll = true;
						break;
					case Store.DataSourceOption.Model:
						Util.LogIt(Util.LogLevel.DEBUG, "HomePageDocument.LoadFWInfo - Model");

						// A firmware picked by hand is kept: only the label is refreshed and
						// nothing is loaded.
						if (ConfigStore.UserChangedFW)
						{
							Util.LogIt(Util.LogLevel.DEBUG, "HomePageDocument.LoadFWInfo - UserChangedFW");

							UpdateFWVersionText();
							loaded = false;
						}
						else
						{

							// The model file is opened like a device to read its versions; when it
							// is missing or yields no path, the newest known database and hardware
							// pair is used, and model mode then always counts as loaded.
							if (File.Exists(ConfigStore.ModelTxtFile))
							{
								Util.LogIt(Util.LogLevel.DEBUG, "HomePageDocument.LoadFWInfo - Get 2cf from model ModelTxtFile:{0}", ConfigStore.ModelTxtFile);

								if (FWLink.Connect(SyncConnection.Devices.File, "", 0, ConfigStore.ModelTxtFile))
								{
									if (plugin.Driver.Get_Database_Version(ref FWStrVer) == 0 && plugin.Driver.Get_Hardware_Type(ref HWStrVer) == 0)
									{
										path2cf = plugin.DBManager.Get2CF(FWStrVer, HWStrVer);
									}
									FWLink.Disconnect(0,false);
								}
							}

							if (path2cf == "")
							{
								Util.LogIt(Util.LogLevel.DEBUG, "HomePageDocument.LoadFWInfo - 2cf file found path:{0}", path2cf);

								path2cf = plugin.DBManager.Get2CF(plugin.DBManager.LatestDB, plugin.DBManager.LatestHW);
							}
							else
							{
								Util.LogIt(Util.LogLevel.DEBUG, "HomePageDocument.LoadFWInfo - 2cf file not found");

							}
							ConfigStore.UnknownFW = false;
							loaded = true;
						}
						break;
				}


				if (loaded)
				{
					// A resolved path that does not exist on disk leaves no variables, though
					// loaded stays true.
					if (File.Exists(path2cf))
					{
						ConfigStore.NeedReadAll = false;
						ConfigStore.File2CFPath = path2cf;
                        // The 2CD path is the 2CF path with the file name lower-cased and ".2cf"
                        // replaced, e.g. "Dir\Dev_A.2CF" gives "Dir\dev_a.2cd".
                        ConfigStore.File2CDPath = Path.Combine(Path.GetDirectoryName(path2cf), Path.GetFileName(path2cf).ToLower().Replace(".2cf", ".2cd"));
                        // Outside updating the variable manager is rebuilt for the new template;
                        // the access level in effect before is written back afterwards, and an
                        // open workspace is re-applied.
                        if (!this.updating) //they are already set to correct access level...
                        {
                            Util.LogIt(Util.LogLevel.DEBUG, "HomePageDocument.LoadFWInfo - Restore access level AccessLevel:{0}", plugin.VarManager.AccessLevel);
                            int savAccLvl = plugin.VarManager.AccessLevel;
                            this.plugin.InitVarManager(true, false);
                            if (ConfigStore.File2CWPath != "") //this should be done always... also on new file!!
                                this.plugin.VarManager.ApplyWorkspace(ConfigStore.File2CW);
                            
                            this.plugin.VarManager.AccessLevel = savAccLvl;
                        }

						switch (ConfigStore.DataSource)
						{
							case Store.DataSourceOption.Model:
								if (!this.updating)
								{
									// In model mode the load result now depends on reading every
									// variable from the model file.
									loaded = this.SetModelToVarManager();
								}
								break;
						}
						Util.LogIt(Util.LogLevel.DEBUG, "HomePageDocument.LoadFWInfo - Initilalize sets");

						// Second connection to the same source for reading values; a Model source
						// with no model file stays unconnected and the read is skipped.
						switch (ConfigStore.DataSource)
						{
							case Store.DataSourceOption.Key:
								FWLink.Connect(SyncConnection.Devices.Key, ConfigStore.CommunicationPortKey, ConfigStore.CommunicationAddress, "");
								break;
							case Store.DataSourceOption.Model:
								if (ConfigStore.ModelTxtFile != null)
									FWLink.Connect(SyncConnection.Devices.File, "", 0, ConfigStore.ModelTxtFile);
								break;
						}

						if (FWLink.Connected)
						{
							plugin.SetPacketSize(ConfigStore.File2CF, ConfigStore.DataSource);
							plugin.SetCheckSum(ConfigStore.File2CF, ConfigStore.DataSource);

							Easy hooks = ConfigStore.EasyObj;
							hooks.EasyConf.ReadConfiguration(plugin.Driver, plugin.VarManager); // not read in file mode, no single var change mode
							plugin.SetFunctionalities();
							
							UpdateFWVersionText(FWStrVer);

							// For a model file a full read also runs, so every value is taken from
							// the model.
							if ((ConfigStore.DataSource == Store.DataSourceOption.Model) && (File.Exists(ConfigStore.ModelTxtFile)))	hooks.ReadAll(plugin.Driver, plugin.VarManager);//save some seconds... if we open a model we always have default values...
							FWLink.Disconnect(ConfigStore.CommunicationAddress, true);
						}
					}
					else
					{
						ConfigStore.NoVars = true;
					}
				}

				// Cleared flag enables the features that need a selected firmware, via
				// SetFunctionalities just below.
				ConfigStore.NoFWSelected = !loaded;
				plugin.SetFunctionalities();

				Cursor.Current = currentCursor;
				this.working = false;
				return loaded;
			}
		}

		/// <summary>
		/// Finds a firmware version to show and passes it to the label builder. Model mode asks the
		/// driver without connecting and falls back to the newest known firmware; Key mode connects
		/// briefly and leaves the label unchanged when the connection or read fails.
		/// </summary>
		private void UpdateFWVersionText()
		{
			string fwKey = "0.0";

			switch (ConfigStore.DataSource)
			{
				case Store.DataSourceOption.Model:
					if (this.plugin.Driver.Get_Database_Version(ref fwKey) == 0)
					{
						UpdateFWVersionText(fwKey);
					}
					else
					{
						UpdateFWVersionText(plugin.DBManager.LatestFW);						
					}					
					break;
				case Store.DataSourceOption.Key:
					SyncConnection FWLink = new SyncConnection(plugin.Driver);
					if (FWLink.Connect(SyncConnection.Devices.Key, ConfigStore.CommunicationPortKey, ConfigStore.CommunicationAddress, ""))
					{
						plugin.SetOnLine(true);
						if (this.plugin.Driver.Get_Database_Version(ref fwKey) == 0)
						{
							UpdateFWVersionText(fwKey);
						}						
						FWLink.Disconnect(ConfigStore.CommunicationAddress, false);
						plugin.SetOnLine(false);
					}
					break;
			}
		}

		/// <summary>
		/// Builds the firmware label from the loaded template's database version, adding "(key)",
		/// "(latest)" and "User Changed" as they apply, e.g. "Current Firmware template: 2.1 (key)
		/// (latest)". When the template file is missing, fwKey is shown only in Key mode as the
		/// version the key needs.
		/// </summary>
		private void UpdateFWVersionText(string fwKey)
		{
			if (File.Exists(ConfigStore.File2CFPath))
			{
				this.lblFW.Text = T.Get("%HOME.CURRENTFW%", "Current Firmware template:") + " " + ConfigStore.File2CF.Device.DBVer;
				switch (ConfigStore.DataSource)
				{
					case Store.DataSourceOption.Key:
						this.lblFW.Text += " " + T.Get("%HOME.FWKEY%", "(key)");
						break;
					case Store.DataSourceOption.Model:						
						break;
				}
				if (ConfigStore.File2CF.Device.DBVer == plugin.DBManager.LatestFW)
				{
					this.lblFW.Text += " " + T.Get("%HOME.FWLATEST%", "(latest)");
				}
				if (ConfigStore.UserChangedFW)
				{
					this.lblFW.Text += " " + T.Get("%HOME.USERCHANGED%", "User Changed");
				}
			}
			else
			{
				this.lblFW.Text = T.Get("%HOME.FWNOTFOUND%", "Firmware template non found");
				switch (ConfigStore.DataSource)
				{
					case Store.DataSourceOption.Key:
						this.lblFW.Text += " " + string.Format(T.Get("%HOME.KEYREQUIREFW%", "(key require {0})"), fwKey);
						break;
					case Store.DataSourceOption.Model:
						this.lblFW.Text += " " + T.Get("%HOME.MISSTXTFILE%", "(miss 2CF files!)");
						break;
				}


			}

			UpdatePropertyGrid(true);
		}

		/// <summary>
		/// Reads every variable of the loaded template from the model file in config set 0: value,
		/// visibility, uploadability and first-startup attributes. The values become default,
		/// written and read value at once, so the model is the starting point. Returns false on any
		/// driver error or checksum mismatch.
		/// </summary>
		private bool SetModelToVarManager()
		{
            Util.LogIt(Util.LogLevel.INFO, "HomePageDocument.SetModelToVarManager");

			DateTime start = DateTime.Now;
			
			bool loaded = false;

			if (ConfigStore.ModelTxtFile != null)
			{
				if (File.Exists(ConfigStore.ModelTxtFile))
				{
					SyncConnection FWLink = new SyncConnection(plugin.Driver);
					if (FWLink.Connect(SyncConnection.Devices.File, "", 0, ConfigStore.ModelTxtFile))
					{
						plugin.SetPacketSize(ConfigStore.File2CF, Store.DataSourceOption.Model);
						plugin.SetCheckSum(ConfigStore.File2CF, Store.DataSourceOption.Model);

						loaded = true;
						ushort res = plugin.Driver.Set_Current_ConfigSet(0);
						if (res != 0)
						{
							return false;
						}

						foreach (VariableData var in plugin.VarManager.GetVariables().Values)
						{
							// A negative address means the variable has no such entry and the read
							// is skipped; the same holds for the attribute addresses below.
							int add = ConfigStore.GetAddress(var);
							if (add >= 0)
							{
								int val = 0;
                                uint u_val;
                                res = plugin.Driver.Get_VariableEx(add, (byte)var.Length, (byte)var.BitPosition, (byte)var.Dimension, var.Signed, out u_val);
								if (res != 0)
								{
									loaded = false;
									// Stops at the first failed read and jumps to the disconnect,
									// leaving variables read so far updated.
									goto end;
								}
                                val = GenericValue.ToInt(u_val, var);

								var.Default = val;
								var.WriteValue = val;
								var.WriteStatus = VariableData.WriteStatusOption.Ok;
								var.ReadValue = val;
								var.ReadStatus = VariableData.ReadStatusOption.Ok;
							}

							int addVis = ConfigStore.GetVisibilityAddress(var);
							if (addVis >= 0)
							{
								ushort val = 0;
								res = plugin.Driver.Get_Attribute(addVis, (byte)var.VisibilityLength, (byte)var.VisibilityBitPosition, out val);
								if (res != 0)
								{
									loaded = false;
									goto end;
								}

								var.WriteVisibility = (VariableData.VisibilityOption)val;
								var.ReadVisibility = (VariableData.VisibilityOption)val;
							}


							int addUp = ConfigStore.GetUploadabilityAddress(var);
							if (addUp >= 0)
							{
								ushort val = 0;
								res = plugin.Driver.Get_Uploadability(addUp, (byte)var.UploadabilityLength, (byte)var.UploadabilityBitPosition, out val);
								if (res != 0)
								{
									loaded = false;
									goto end;
								}

								var.WriteUploadability = (VariableData.UploadabilityOption)val;
								var.ReadUploadability = (VariableData.UploadabilityOption)val;
							}

							int addFirst = ConfigStore.GetFirstStartupAddress(var);
							if (addFirst >= 0)
							{
								ushort val = 0;
								res = plugin.Driver.Get_Attribute(addFirst, (byte)var.FirstStartupLength, (byte)var.FirstStartupBitPosition, out val);
								if (res != 0)
								{
									loaded = false;
									goto end;
								}

								var.WriteFirstStartup = (VariableData.FirstStartupOption)val;
								var.ReadFirstStartup = (VariableData.FirstStartupOption)val;
							}

						}

                        if (plugin.Driver.ReadAndVerifyChecksum() != 0)
                        {
                            loaded = false;
                        }					

                        end:
						FWLink.Disconnect(0,false);

						TimeSpan elapsed = DateTime.Now.Subtract(start);
					}
					else
					{
						// Only a failed connection shows this message; a missing model file
						// returns false silently.
						MessageBox.Show(
                            T.Get("%HOME.MODELINVALID%", "Model {0} is invalid and cannot be loaded", Path.GetFileNameWithoutExtension(ConfigStore.ModelTxtFile)),
                            T.Get("%HOME.MODELINVALIDTITLE%", "Fail load model"),
							MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}
			}

			return loaded;
		}

		/// <summary>
		/// Loads a 2CF file into a new object separate from ConfigStore.File2CF, showing a wait
		/// cursor meanwhile.
		/// </summary>
		private File2CF Get2CFQuick(string path2cf)
		{
			File2CF file2cf = new File2CF();
			Cursor currentCursor = Cursor.Current;
			Cursor.Current = Cursors.WaitCursor;
			file2cf.Load(path2cf);
			Cursor.Current = currentCursor;
			return file2cf;
		}

		

		/// <summary>
		/// Full page start-up: texts, controls, firmware load unless updating, property grid,
		/// status bar, access levels and the autologon box, with progress shown in the status bar.
		/// </summary>
		private void Init()
		{
            Util.LogIt(Util.LogLevel.INFO, "HomePageDocument.Init");

			InitLang();
			Cursor currentCursor = Cursor.Current;
			Cursor.Current = Cursors.WaitCursor;

			plugin.SetStatusBarText(T.Get("%HOME.INIT%", "Initializing ..."));
			InitControls();
			if (!this.updating)
			{
				LoadFWInfo();
			}
			UpdatePropertyGrid(true);
			UpdateStatusBar();			
			InitAccessLevels(false);			
			this.chkAutologon.Checked = ConfigStore.Autologon;
			plugin.SetStatusBarText(T.Get("%HOME.READY%", "Ready")); 
			Cursor.Current = currentCursor;		
		}

		/// <summary>
		/// Opens a 2CW workspace, rebuilds the variable manager and applies the workspace and
		/// custom settings. With autologon the stored level is applied directly; otherwise only the
		/// combo selection is moved.
		/// </summary>
		private void LoadWorkspace(string filename)
		{
            Util.LogIt(Util.LogLevel.INFO, "HomePageDocument.LoadWorkspace filename:{0}", filename);
			
			ConfigStore.File2CWPath = filename;
            plugin.Open2CW(ConfigStore.File2CWPath);
			plugin.InitVarManager(true, false);
			plugin.VarManager.ApplyWorkspace(ConfigStore.File2CW);
            plugin.GetCustoms(ConfigStore.File2CW);
			if (ConfigStore.Autologon)
			{
                Util.LogIt(Util.LogLevel.DEBUG, "HomePageDocument.LoadWorkspace Autologon");
				plugin.VarManager.AccessLevel = ConfigStore.UserAccessLevel;
				InitAccessLevels(false);
			}
			else
			{
				// The index counts entries in GetAccessLevels() enumeration order and is used as a
				// combo index, so it relies on that order being ascending by level, the order
				// InitAccessLevels fills the combo in. No match leaves the selection as it was.
				int username = 0;
				foreach (UserRight accessLev in plugin.VarManager.GetAccessLevels().Values)
				{
					if (accessLev.AccessLevel == ConfigStore.UserAccessLevel)
					{
						this.cbxAccessLevel.SelectedIndex = username;
						break;
					}
					username++;
				}
			}
		}

		/// <summary>
		/// Applies a chosen model file: confirms losing changes when another model was active,
		/// stores file and name, reloads firmware, and refreshes lists and access levels.
		/// </summary>
		private void SetModel(string modelPath)
		{
            Util.LogIt(Util.LogLevel.INFO, "HomePageDocument.SetModel modelPath:{0}", modelPath);
			
			if (!alreadyIn)
			{
				alreadyIn = true;
				bool load = true;
				if (!updating)
				{
					if ((ConfigStore.ModelTxtFile != null) &&
						(ConfigStore.ModelTxtFile != modelPath) && 
						ConfigStore.ModelTxtFile != "")
					{
                        Util.LogIt(Util.LogLevel.DEBUG, "HomePageDocument.SetModel - Different model -> ask confirm losing changes");
						DialogResult res = MessageBox.Show(T.Get("%HOME.LOADNEWMODELADVICE%", "You made changes to values. If you continue a new model will be loaded and any changes will be lost. Are you sure you want to continue?"), T.Get("%HOME.LOADNEWMODELADVICETITLE%", "Load new model and lose changes?"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
						if (res == DialogResult.No)
						{
							load = false;
						}
					}
				}

				if (load)
				{
                    Util.LogIt(Util.LogLevel.DEBUG, "HomePageDocument.SetModel - Do it");

					ConfigStore.ModelTxtFile = modelPath;
					ConfigStore.ModelName = Path.GetFileNameWithoutExtension(modelPath);
					LoadFWInfo();
					UpdatePropertyGrid(true);
					UpdateStatusBar();

					// Family, class and model indices are resolved in this order because each
					// lookup needs the index found before it.
					ConfigStore.FamilyIndex = this.plugin.ModelsManager.GetFamilyIndex(ConfigStore.ModelName);
                    ConfigStore.ClassIndex = this.plugin.ModelsManager.GetClassIndex(ConfigStore.ModelName, ConfigStore.FamilyIndex);
					ConfigStore.ModelIndex = this.plugin.ModelsManager.GetModelIndex(ConfigStore.ModelName, ConfigStore.FamilyIndex, ConfigStore.ClassIndex);
					
					this.usrSearch.UpdateLists(false);
					InitAccessLevels(false);
				}
				alreadyIn = false;
			}
		}

		/// <summary>
		/// Undoes the constructor's subscriptions, removes the page "&lt;context&gt;.Home" from the
		/// container and stops the feed thread. A new delegate over the same method and target
		/// compares equal, so -= removes the handler added earlier.
		/// </summary>
		private void ExitDoc()
		{
			plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageChanged -= new EventPageChangedDelegate(DocumentContainer_PageChanged);
			plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageCloseRequest -= new EventPageCloseRequestDelegate(DocumentContainer_PageCloseRequest);
			plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageLoaded -= new EventPageLoadedDelegate(DocumentContainer_PageLoaded);

			plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.Remove(plugin.Context, plugin.Context + ".Home");
			AbortNewsThread();
		}
		#endregion

		#region Events

		/// <summary>
		/// When a 2CF is already loaded, the page re-applies it at once in updating mode; otherwise
		/// start-up waits for the main form to be shown.
		/// </summary>
		private void HomePageDocument_Load()
		{
			Util.LogIt(Util.LogLevel.DEBUG, "HomePageDocument_Load");

			if (this.DesignMode) return;
			
			if (ConfigStore.File2CF != null) updating = true;

			if (updating)
			{
				Init();
				this.usrSearch.UpdateLists(ConfigStore.UserChangedFW);
				GetDeviceInfo();
				updating = false;
			}
			else
			{
				((Form)plugin.PluginManager.GUIEngine.WorkBench.IDEMainForm).Shown += new EventHandler(HomePageDocument_Shown);
			}
		}

		/// <summary>
		/// One-time start-up after the main window appears: the handler removes itself, runs Init,
		/// lets pending paint messages run, then asks whether to open a workspace or start new.
		/// </summary>
		private void HomePageDocument_Shown(object sender, EventArgs e)
		{
			Util.LogIt(Util.LogLevel.DEBUG, "HomePageDocument.HomePageDocument_Shown");

			((Form)plugin.PluginManager.GUIEngine.WorkBench.IDEMainForm).Shown -= new EventHandler(HomePageDocument_Shown);
							
			Init();

			Cursor currentCursor = Cursor.Current;
			Cursor.Current = Cursors.WaitCursor;
			Application.DoEvents();
			Cursor.Current = currentCursor;

			workspaceFilename = ShowWelcomeScreen();
			if (workspaceFilename != "")
			{
				LoadWorkspace(workspaceFilename);
				UpdateWorkspace();
			}
			else
			{
				// New project: the model selector restores the last configuration's model and the
				// access level with the lowest number is applied.
				this.usrSearch.UpdateLists(true); //use lastconfiguration.modelname
				
				SetHigherAccessLevel();
			}
		}

		/// <summary>
		/// Picks the access level with the smallest numeric value below 0x100, e.g. levels 2 and 5
		/// give 2. Setting it on the manager before TrySetNewAccessLevel makes SetAccessLevel see
		/// an equal level and apply it without a password. With no level below 0x100 the name stays
		/// empty.
		/// </summary>
		private void SetHigherAccessLevel()
		{
			int levelValue = 0x100;
			string selectedUserName = "";
			int candidate = 0x0100;
			foreach (string userName in plugin.VarManager.GetAccessLevels().Keys)
			{
				candidate = plugin.VarManager.GetAccessLevelFromName(userName);
				if (candidate < levelValue)
				{
					levelValue = candidate;
					selectedUserName = userName;
				}
			}
			plugin.VarManager.AccessLevel = levelValue;
			this.cbxAccessLevel.Text = selectedUserName;
			TrySetNewAccessLevel();
		}

		/// <summary>
		/// Shows the welcome dialog, whose open button uses a 2CW file dialog. Returns the chosen
		/// workspace path, or an empty string for a new project.
		/// </summary>
		private string ShowWelcomeScreen()
		{
            Util.LogIt(Util.LogLevel.DEBUG, "HomePageDocument.ShowWelcomeScreen");
			
			OpenFileDialog ofWorkspace = new OpenFileDialog();
			ofWorkspace.CheckFileExists = true;
			ofWorkspace.CheckPathExists = true;
			ofWorkspace.DefaultExt = ".2cw";
			ofWorkspace.Filter = T.Get("%PLUGIN.FILE2CW%", "File 2cw") + " (*.2cw)|*.2cw";
			ofWorkspace.Multiselect = false;
			ofWorkspace.Title = T.Get("%PLUGIN.OPEN2CW%", "Open 2CW (Workspace) file");
			ofWorkspace.RestoreDirectory = true;
			
			WelcomeScreen newWFPage = new WelcomeScreen();
            newWFPage.Title = T.Get("%COMMON.WELLCOME%", "Wellcome in Visual Parameter Manager");
            newWFPage.OpenText = T.Get("%COMMON.OPEN%", "Open existing project");
            newWFPage.NewText = T.Get("%COMMON.NEW%", "New project");			
			newWFPage.ShowIcon = false;
			newWFPage.FileDialogObj = ofWorkspace;
			newWFPage.NewImage = plugin.Images[ImageStore.ImageListEnum.NEWWS];
			newWFPage.OpenImage = plugin.Images[ImageStore.ImageListEnum.PRWS];
			newWFPage.ShowDialog((Form)this.plugin.PluginManager.GUIEngine.WorkBench.IDEMainForm);
			if (newWFPage.OpenProject)
			{
				return newWFPage.Filename;
			}
			return "";
		}

		private void cbxAccessLevel_DropDownClosed(object sender, EventArgs e)
		{
			TrySetNewAccessLevel();
		}

		/// <summary>
		/// Applies the level named in the combo; on success the available-variable count and
		/// features are refreshed, on failure the combo is set back to the current level's name.
		/// </summary>
		private void TrySetNewAccessLevel()
		{
			if (SetAccessLevel(this.cbxAccessLevel.Text))
			{
                int nrVar = SetNrVarAvail();
                ConfigStore.NoVars = (nrVar == 0);
                plugin.SetFunctionalities();
			}
			else
			{
				this.cbxAccessLevel.Text = plugin.VarManager.GetAccessLevelFromValue(plugin.VarManager.AccessLevel);
			}
		}

		private void HomePageDocument_Activated(object sender)
		{
			plugin.SetMenu(this);
		}

		private void HomePageDocument_FormClosing(object sender, ITabControlCancelEventArgs e)
		{
			ExitDoc();
		}

		/// <summary>
		/// A user selection drops any hand-picked firmware. The path is taken from the selector,
		/// not from the model argument.
		/// </summary>
		private void usrSearch_OnSelected(string model, bool userAction)
		{
			if (userAction)
				ConfigStore.UserChangedFW = false;
			SetModel(this.usrSearch.ModelPath);
		}

		/// <summary>
		/// Stores the autologon choice only outside updating, so programmatic changes during a
		/// refresh are not saved.
		/// </summary>
		private void chkAutologon_Click(object sender, EventArgs e)
		{
			if (!this.updating)
			{
				ConfigStore.Autologon = ((CheckBox)sender).Checked;
				if (ConfigStore.Autologon)
				{
					MessageBox.Show(T.Get("%HOME.AUTOLOGONADVICE%", "Autologon is a project feature. Save project to enable this feature next time this project will be loaded"), T.Get("%HOME.AUTOLOGON%", "Autologon"), MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
			}
		}

		/// <summary>
		/// Re-applies the stored user access level with updating raised, so handlers that test the
		/// flag skip their work; a call made while already updating does nothing.
		/// </summary>
		public	void ForceUpdate()
		{
            Util.LogIt(Util.LogLevel.DEBUG, "HomePageDocument.ForceUpdate");
			
			if (!updating)
			{
				updating = true;
				SetAccessLevel(plugin.VarManager.GetAccessLevelFromValue(ConfigStore.UserAccessLevel));
				updating = false;
			}
		}

		public void UpdateModelLists()
		{
            Util.LogIt(Util.LogLevel.DEBUG, "HomePageDocument.UpdateModelLists");
			
			this.usrSearch.UpdateLists(false);
		}
		#endregion
	}
}
