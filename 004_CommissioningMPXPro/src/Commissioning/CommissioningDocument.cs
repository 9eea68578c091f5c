/*
 * A WinForms panel that shows a controller's parameter banks, one tab per bank, each with its own
 * variable grid, plus a strip of category buttons that filters the grids. It also reads and writes
 * those banks through plugin.Driver, from and to a device, a key or a model. plugin.VarManager
 * holds the values of one bank at a time, while ConfigStore.Banks keeps every bank. On each tab
 * switch, write, bank edit or close, the manager's values are copied into the bank last shown, and
 * UpdateView then loads the selected bank back into the manager. Read and write actions run a Can*
 * check, then InitDevice, which opens the link and matches the bank count to the device. They then
 * work bank by bank through ReadSingleBank or WriteSingleBank and disconnect, with bWorking set so
 * a second operation cannot start meanwhile. The container's PageLoaded event drives the first
 * build, and a half-second timer then asks for access rights and runs the first read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using CommissioningCommon;
using CommissioningMPXPro.Common;
using static CommissioningMPXPro.Config;
using File2CFHelper.HighLevel;
using GUIEngine.WorkBench;
using GUIEngine.WorkBench.DocumentContainer;
using GUIEngine.WorkBench.ControlEventArgs;

namespace CommissioningMPXPro.Commissioning
{
    public partial class CommissioningDocument : System.Windows.Forms.Panel,
        IDocumentView,
        ObjectStore.state.IManagedDocument,
        CommissioningCommon.IModule,
        IReadWriteVariable
	{
		#region Constants
		/// <summary>
		/// Tags on the category context menu's items; menu_ItemClicked switches on them, so they
		/// must differ from every category name.
		/// </summary>
		private const string MENUHIDE = "HIDE";
        private const string MENUUNHIDE = "UNHIDE";
		#endregion

		#region Private Fields

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Timer tmrDelay;
		/// <summary>
		/// Toolbar above the tabs; its BankNr is kept equal to the selected tab, and its read and
		/// write buttons are switched on and off around each transfer.
		/// </summary>
		private CommissioningMPXPro.Common.VarToolBoxRed usrVarToolBox;
		private System.Windows.Forms.ToolStrip tsCategories;
		private System.Windows.Forms.TabControl tabPages;
		/// <summary>
		/// Set in the constructor by casting the plugin interface; the constructor throws if the
		/// plugin is not an MPXProPlugin.
		/// </summary>
		private MPXProPlugin plugin=null;
		/// <summary>
		/// Variable grids keyed by bank number, which is also their tab index, so
		/// usrVarLists[tabPages.SelectedIndex] is the grid on screen. The dictionary is rebuilt
		/// whole by InitUserControls.
		/// </summary>
		private Dictionary<int, VarListCommissioningControl> usrVarLists;
        /// <summary>
        /// True while ApplicativeClose is running or after it has let the close go on; reset
        /// whenever the user keeps the document open.
        /// </summary>
        private bool isOnClose = false;
		/// <summary>
		/// True while InitUserControls rebuilds the tabs, so tab-change events and UpdateView do
		/// not save or rebuild against a half-built dictionary.
		/// </summary>
		private bool initializing=false;
        /// <summary>
        /// Guard shared by the Can* checks and the read and write methods; each of them returns
        /// false at once while another holds it.
        /// </summary>
        private bool bWorking = false;
		/// <summary>
		/// Name of the category button last right-clicked, used by the Hide entry of the category
		/// menu; empty when the click was on the label or on a button whose Tag is empty.
		/// </summary>
		private string currentClickedCategoryTab="";
		/// <summary>
		/// Notification id shared by every invalid min/max notice, so ReadOne and ReadAll can post
		/// under it again before a new read.
		/// </summary>
		private string INVALIDMINMAXID="InvalidMinMaxID";
		/// <summary>
		/// Makes the first category click refill the grid even when the filter already holds that
		/// category.
		/// </summary>
		private bool first=true;
		/// <summary>
		/// Bank whose values are in the VarManager now; -1 makes the next tab change skip saving
		/// the manager into any bank.
		/// </summary>
		private int lastSelectedIndex = -1;
        /// <summary>
        /// Keeps CommissioningDocument_Load from running again when the container raises PageLoaded
        /// more than once.
        /// </summary>
        bool alreadyLoaded = false;

		#endregion


		#region Window Forms Designer Fields

		/// <summary>
		/// Builds the toolbar at the top, the tab control that fills the rest and the category
		/// strip at the bottom. It also wires a 500 ms one-shot timer whose tick runs the deferred
		/// start-up work.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.tmrDelay = new System.Windows.Forms.Timer(this.components);
			this.tsCategories = new System.Windows.Forms.ToolStrip();
			this.usrVarToolBox = new CommissioningMPXPro.Common.VarToolBoxRed();
			this.tabPages = new System.Windows.Forms.TabControl();
			this.SuspendLayout();
			// 
			// tmrDelay
			// 
			this.tmrDelay.Interval = 500;
			this.tmrDelay.Tick += new System.EventHandler(this.tmrDelay_Tick);
			// 
			// tsCategories
			// 
			this.tsCategories.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.tsCategories.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.tsCategories.Location = new System.Drawing.Point(0, 443);
			this.tsCategories.Name = "tsCategories";
			this.tsCategories.Size = new System.Drawing.Size(844, 25);
			this.tsCategories.TabIndex = 2;
			this.tsCategories.Text = "*Categorie";
			// 
			// usrVarToolBox
			// 
			this.usrVarToolBox.BankNr = 0;
			this.usrVarToolBox.Dock = System.Windows.Forms.DockStyle.Top;
			this.usrVarToolBox.Location = new System.Drawing.Point(0, 0);
			this.usrVarToolBox.Name = "usrVarToolBox";
			this.usrVarToolBox.Size = new System.Drawing.Size(844, 29);
			this.usrVarToolBox.TabIndex = 4;
			this.usrVarToolBox.VarManager = null;
			this.usrVarToolBox.OnChangedFilter += new CommissioningMPXPro.Common.OnChangedFilterDelegate(this.usrVarToolBox_OnChangedFilter);
			this.usrVarToolBox.OnAction += new CommissioningMPXPro.Common.OnActionDelegate(this.usrVarToolBox_OnAction);
			// 
			// tabPages
			// 
			this.tabPages.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabPages.Location = new System.Drawing.Point(0, 29);
			this.tabPages.Name = "tabPages";
			this.tabPages.SelectedIndex = 0;
			this.tabPages.Size = new System.Drawing.Size(844, 414);
			this.tabPages.TabIndex = 3;
			this.tabPages.MouseUp += new System.Windows.Forms.MouseEventHandler(this.tabPages_MouseUp);
			// 
			// CommissioningDocument
			// 
			this.Controls.Add(this.tabPages);
			this.Controls.Add(this.tsCategories);
			this.Controls.Add(this.usrVarToolBox);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Name = "CommissioningDocument";
			this.Size = new System.Drawing.Size(844, 468);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		#region Constructors & destructor


		/// <summary>
		/// Returns before InitializeComponent in design mode, so the designer gets an empty panel
		/// with no container subscriptions. At run time it subscribes to the container's page
		/// events, which ExitDoc removes again.
		/// </summary>
		public CommissioningDocument(Plugin.IPluginInterface plugin)
		{
			CommissioningCommon.Util.LogIt(CommissioningCommon.Util.LogLevel.Warning,  "CommissioningDocument Created");
			if(this.DesignMode)
				return;
			this.plugin = (MPXProPlugin) plugin;
			InitializeComponent();
			// These container events fire for every page, so each handler below first checks that
			// the page name is this document's.
			plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageChanged += new EventPageChangedDelegate(DocumentContainer_PageChanged);
			plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageCloseRequest += new EventPageCloseRequestDelegate(DocumentContainer_PageCloseRequest);
			plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageLoaded +=new EventPageLoadedDelegate(DocumentContainer_PageLoaded);
		}

		#region Dispose
		protected override void Dispose(bool disposing )
		{
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion

		#endregion
		#region Document container page events
		/// <summary>
		/// Page names have the form plugin name, a dot, then DocName; for a plugin named "P" this
		/// page is "P.Commissioning". Exceptions from switching the menu are swallowed so a page
		/// change never fails here.
		/// </summary>
		void DocumentContainer_PageChanged(object sender, IEventElementParams otherElements)
		{
			string name = (string)otherElements["NAME"];
			if(plugin.Name + "." + this.DocName == name)
			{
				try
				{
					CommissioningDocument_Activated(sender);
				}
				catch
				{ }
			}
		}
		/// <summary>
		/// The close request is never cancelled here: ExitDoc saves the shown bank and detaches
		/// from the container, so the page can go.
		/// </summary>
		void DocumentContainer_PageCloseRequest(object sender, ITabControlCancelEventArgs e, IEventElementParams otherElements)
		{
			string name = (string)otherElements["NAME"];
			if(plugin.Name + "." + this.DocName == name)
			{
				CommissioningDocument_FormClosing(sender, e);
			}
		}
		/// <summary>
		/// Runs the one-time set-up only for this document's page; other pages loading are ignored.
		/// </summary>
		void DocumentContainer_PageLoaded(IEventElementParams otherElements)
		{
			string name = (string)otherElements["NAME"];
			if(plugin.Name + "." + this.DocName == name)
			{
				CommissioningDocument_Load();
			}
		}
		#endregion
		#region Properties
		#region IDocumentView Members

		/// <summary>
		/// Members of the document-view contract; those that throw are not meant to be called on
		/// this document.
		/// </summary>
		public  GUIEngine.IGUIEngine SetGUIEngine
		{
			set { throw new Exception("The method or operation is not implemented."); }
		}

		public  object MdiParent
		{
			get	{return null;	}
			set	{}
		}

		public  object InnerForm
		{
			get { return this;	}
		}

		public  int DocType
		{
			get   {  throw new Exception("The method or operation is not implemented.");  	}
		}

		public string DocName
		{
			get { return "Commissioning";}
		}

		/// <summary>
		/// Always reports unsaved changes, so the host's close path, via ApplicativeClose, always
		/// asks whether to save.
		/// </summary>
		public bool Modified
		{
			get{return true;}
			set{}
		}

		public string FileName
		{
			get 
			{
 				throw new Exception("The method or operation is not implemented.");
			}
			set 
			{
				throw new Exception("The method or operation is not implemented.");
			}
		}
		public ObjectStore.state.GenericItemReference ItemReference
		{
			get 
			{
				throw new Exception("The method or operation is not implemented.");
			}
			set 
			{ 
				throw new Exception("The method or operation is not implemented.");
			}
		}

		/// <summary>
		/// Explicit interface member that forwards to the panel's own Visible.
		/// </summary>
		bool IDocumentView.Visible
		{
			get { return this.Visible; }
			set { this.Visible = value; }
		}

        #endregion
        #endregion
        #region Public Methods
        /// <summary>
        /// Asks whether to save and returns whether closing may go on. Yes saves only when a model
        /// is selected and the firmware was not changed by the user; otherwise it refuses. No
        /// closes without saving, and Cancel or any other answer keeps the document open. isOnClose
        /// stays true only on the paths that let the close proceed.
        /// </summary>
        public bool ApplicativeClose(bool onClose)
        {
            isOnClose = true;
            DialogResult result = MessageBox.Show(T.Get("%FILEMANAGEMENT.SAVEBEFOREEXIT%", "Save project before exit?"), T.Get("%FILEMANAGEMENT.SAVEPROJECT%", "Save project"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            switch (result)
            {
                case DialogResult.Yes:
                    // An empty ModelName or a firmware choice changed by the user blocks the save,
                    // and with it the close, until a model is chosen.
                    if (ConfigStore.ModelName == "" || ConfigStore.UserChangedFW)
                    {
                        MessageBox.Show(T.Get("%PLUGIN.SELECTMODELBEFORESAVE%", "No model has been selected or release firmware was changed. Please select a model before to save project"),
                            T.Get("%PLUGIN.SELECTMODELBEFORESAVETITLE%", "Select model before save"),
                            MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        isOnClose = false;
                        return false;
                    }
                    else
                    {
                        // The false argument is passed through to Save2CW unchanged.
                        plugin.Save2CW(false);
                        return true;
                    }
                case DialogResult.No:
                    return true;
                case DialogResult.Cancel:
                    isOnClose = false;
                    return false;
                default:
                    isOnClose = false;
                    return false;
            }

        }
        public  bool IsOnClose
		{
			get{return isOnClose;}
		}
		public  bool IsOnCancelClose
		{
			get{return false;}
		}
		public  void ResetClosingStatus()
		{
		}
		/// <summary>
		/// Closing is never vetoed by this check; the save question lives in ApplicativeClose.
		/// </summary>
		public bool CanClose()
		{
			return true;
		}

		/// <summary>
		/// ExitDoc must run before Dispose so the shown bank is saved and the container handlers
		/// removed while the controls still exist.
		/// </summary>
		public void Close()
		{
			ExitDoc();
			Dispose(true);
		}

		#endregion

		#region IObjectStoreInterface

		/// <summary>
		/// Asks for the access level if none is set. Categories are rebuilt only when that
		/// succeeds, because a refused password closes the document. The shown grid is then
		/// refilled.
		/// </summary>
		public void UpdateWorkspace()
		{
			CommissioningCommon.Util.LogIt(CommissioningCommon.Util.LogLevel.Info,  "CommissioningDocument.UpdateWorkspace");
			if(SetAccessLevel())
			{
				InitCategories();
			}
			if (this.tabPages.SelectedIndex >= 0)
				usrVarLists[this.tabPages.SelectedIndex].FillTable();
		}
        /// <summary>
        /// Rebuilds the category strip, since visible categories can depend on the user's rights,
        /// then reloads the shown bank.
        /// </summary>
        public void UpdateUserRight()
        {
            CommissioningCommon.Util.LogIt(CommissioningCommon.Util.LogLevel.Info, "CommissioningDocument.UpdateUserRight");
            InitCategories();
            this.UpdateView();
        }
        public void EnableHelp(CommissioningCommon.Help help)
        {
            CommissioningCommon.Util.LogIt(CommissioningCommon.Util.LogLevel.Info, "CommissioningDocument.EnableHelp");
            help.EnablePanelHelp(this);
        }
        /// <summary>
        /// When the number of grids no longer matches ConfigStore.Banks, for example 2 grids after
        /// a third bank was added, the tabs are rebuilt. Otherwise the selected bank is loaded into
        /// the VarManager, min/max limits are recomputed, and the grid and toolbar get its number.
        /// InitUserControls calls this while initializing is set, which takes the else branch and
        /// prevents a loop.
        /// </summary>
        public void UpdateView()
        {
            if (!initializing  && usrVarLists.Count != ConfigStore.Banks.Count)
            {
                InitUserControls();
            }
            else
            {
                int bank = this.tabPages.SelectedIndex;
                if (bank >= 0)
                {
                    // Loads the bank into the shared manager; anything still in the manager from
                    // another bank must already have been saved by the caller, or it is
                    // overwritten.
                    VarArray.SetToVarManager(ConfigStore.Banks[bank], plugin.VarManager, true, true);
                    // Limits are recomputed after loading because they can depend on the values
                    // just set.
                    plugin.VarManager.UpdateMinMax();
                    this.usrVarLists[bank].BankNr = bank;
                    this.usrVarToolBox.BankNr = bank;
                }
            }
            // Refilled after either branch so the grid shows what the manager now holds.
            if (this.tabPages.SelectedIndex >= 0)
                usrVarLists[this.tabPages.SelectedIndex].FillTable();
        }

		public void DisableFunctionality(CommissioningCommon.Services services)
		{

		}

        /// <summary>
        /// Lets the host see whether a read or write holds bWorking.
        /// </summary>
        public bool IsWorking()
        {
            return bWorking;
        }

		public bool[] ColsHidden
		{
			get{return null;}
			set{}
		}


		
		#region IManagedDocument Members

		public void UpdateFromOT()
		{
		}

		#endregion
		#endregion
		#region Events
		/// <summary>
		/// Runs once per document. It prepares the VarManager, and if that fails it closes the
		/// document, since the grids need it. On success it builds the bank tabs and starts the
		/// timer for the deferred start-up work.
		/// </summary>
		private void CommissioningDocument_Load()
		{
            if (alreadyLoaded)
                return;
			CommissioningCommon.Util.LogIt(CommissioningCommon.Util.LogLevel.Debug,  "CommissioningDocument_Load");
			if(this.DesignMode)
				return;
			if(!plugin.InitVarManager(false, false))
			{
				Close();
				return;
			}

			InitUserControls();
            alreadyLoaded = true;
			tmrDelay.Start();
			
		}
		/// <summary>
		/// Any page change to this document restores the plugin's Setup menu.
		/// </summary>
		private void CommissioningDocument_Activated(object sender)
		{
			plugin.SetMenu(MPXProPlugin.Win.Setup);
		}
		/// <summary>
		/// One-shot start-up step run 500 ms after loading. It stops any grid thread and performs a
		/// pending full read, reporting a partial failure. It then asks for the access level, with
		/// a refusal closing the document, and builds categories and view. Last, it offers to read
		/// the source if the configuration was never read.
		/// </summary>
		private void tmrDelay_Tick(object sender, System.EventArgs e)
		{
			CommissioningCommon.Util.LogIt(CommissioningCommon.Util.LogLevel.Debug,  "CommissioningDocument.tmrDelay_Tick");

			// Stopped first so the tick runs once even if the dialogs below keep the message loop
			// busy.
			tmrDelay.Stop();
			usrVarLists[this.tabPages.SelectedIndex].AbortThread();
			
			// NeedReadAll is cleared only after a successful read, so a failed one is tried again
			// the next time this runs.
			if(ConfigStore.NeedReadAll)
			{
                if (ReadAll())
                    ConfigStore.NeedReadAll = false;
                else
                    MessageBox.Show(T.Get("%SETUP.ERROR_READING%", "Errors occurred during reading operation. Not all variable could have been read."),
                        T.Get("%SETUP.READ_ERROR%", "Error reading"),
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
				plugin.SetFunctionalities();
			}

			// A refused password has already closed the document in SetAccessLevel, so nothing
			// after this may touch the controls.
			if (SetAccessLevel())
			{
				InitCategories();
			}
			else
				return;
			UpdateView();
            // The question names the key when the data source is a key, and the device otherwise;
            // Yes runs the same path as the toolbar's Read All.
            if (!ConfigStore.ConfigurationAlreadyRead)
            {
                string mesg = "";
                if (ConfigStore.DataSource == Store.DataOption.Key)
                    mesg = T.Get("%COMMON.KEYMUSTBEREAD%", "Key not already read. Read it now?");
                else
                    mesg = T.Get("%COMMON.DEVICEMUSTBEREAD%", "Device not already read. Read it now?");
                DialogResult result= MessageBox.Show(mesg, "", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                if (result == DialogResult.Yes)
                    usrVarToolBox_OnAction(VarToolBoxRed.Actions.ReadAll);
            }
			
		}


		#region Variable Editing
		/// <summary>
		/// Entry points for outside callers that run the toolbar's own read-all and write-all
		/// paths, with all their checks and dialogs.
		/// </summary>
		public void ReadVars(){ usrVarToolBox_OnAction(VarToolBoxRed.Actions.ReadAll); }
		public void WriteVars(){ usrVarToolBox_OnAction(VarToolBoxRed.Actions.WriteAll); }
		/// <summary>
		/// The VarManager's values in the bank shown; the bank takes them as it takes an edit (on a
		/// tab change, a write or closing).
		/// </summary>
		public void UpdateVars()
		{
			// Only refills the grid of the selected tab from the manager; no bank is loaded or
			// saved here.
			if (this.tabPages.SelectedIndex >= 0)
				usrVarLists[this.tabPages.SelectedIndex].FillTable();
		}
		#endregion


		#region Var List
		/// <summary>
		/// The toolbar filter lives in the VarManager, so only the shown grid needs refilling.
		/// </summary>
		private void usrVarToolBox_OnChangedFilter()
		{
			CommissioningCommon.Util.LogIt(CommissioningCommon.Util.LogLevel.Debug,  "CommissioningDocument.usrVarFilter_OnChangedFilter");
			int bank = tabPages.SelectedIndex;
			usrVarLists[bank].FillTable();
		}

		private void usrVarList_OnSelectedVariable(VariableData var)
		{
		}

		private void usrVarList_OnModifiedVariable(VariableData var)
		{
		}



		/// <summary>
		/// Only right-clicks count. The button's Name is kept only when its Tag is not empty, which
		/// InitCategories sets for categories that are not erasable. Every other button clears the
		/// choice.
		/// </summary>
		private void button_MouseDown(object sender, MouseEventArgs e)
		{
			if(e.Button == MouseButtons.Right)
			{
				CommissioningCommon.Util.LogIt(CommissioningCommon.Util.LogLevel.Debug,  "CommissioningDocument.button_MouseDown");
				ToolStripButton toolStripButtonClicked=(ToolStripButton)sender;
				if(toolStripButtonClicked.Tag.ToString()!="")
				{
					currentClickedCategoryTab=toolStripButtonClicked.Name;
				}
				else
					currentClickedCategoryTab="";
			}			
		}

		/// <summary>
		/// A right-click on the "Categories" label clears the choice, so Hide has no target.
		/// </summary>
		private void lbl_MouseDown(object sender, MouseEventArgs e)
		{
			if(e.Button==MouseButtons.Right)
				currentClickedCategoryTab="";
		}

		/// <summary>
		/// The All button has no Name, so it clears the category filter; a category button sets the
		/// filter to its Name. The grid is refilled only when the filter really changes, or on the
		/// first click. The clicked button is then the only checked one.
		/// </summary>
		private void button_Click(object sender, EventArgs e)
		{
			CommissioningCommon.Util.LogIt(CommissioningCommon.Util.LogLevel.Debug,  "CommissioningDocument.button_Click");
			ToolStripButton toolStripButtonClicked=(ToolStripButton) sender;
			if(toolStripButtonClicked.Name.ToString()=="")
			{
				// On later clicks, choosing the category already in force skips the refill.
				if(plugin.VarManager.CurrentFilter.Category!="" || first)
				{
					plugin.VarManager.CurrentFilter.Category="";
					if(this.tabPages.SelectedIndex >= 0)
					{
						this.usrVarLists[this.tabPages.SelectedIndex].FillTable();
					}
				}
			}
			else
			{
				if(plugin.VarManager.CurrentFilter.Category!=toolStripButtonClicked.Name||first)
				{
					plugin.VarManager.CurrentFilter.Category=toolStripButtonClicked.Name;
					if(this.tabPages.SelectedIndex >= 0)
					{
						this.usrVarLists[this.tabPages.SelectedIndex].FillTable();
					}
				}
			}
			// Unchecks every button first, so exactly one stays checked.
			foreach(ToolStripItem tsi in tsCategories.Items)
			{
				ToolStripButton tsb=tsi as ToolStripButton;
				if(tsb!=null)
					tsb.Checked=false;
			}
			toolStripButtonClicked.Checked=true;
			first=false;
		}



		#endregion

		/// <summary>
		/// Saving and detaching happen in ExitDoc; the close request is not cancelled.
		/// </summary>
		private void CommissioningDocument_FormClosing(object sender, ITabControlCancelEventArgs e)
		{
			ExitDoc();
		}

		/// <summary>
		/// Ignored during a rebuild. Otherwise it first saves the manager's values into the bank
		/// shown before, and only then loads the new bank through UpdateView. The opposite order
		/// would overwrite the previous bank's edits with the new bank's values.
		/// </summary>
		private void tabPages_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(!initializing)
			{
                // -1 means no bank's values are in the manager, as after a read-all, so nothing is
                // saved back.
                if (lastSelectedIndex >= 0)
                {
                    int banksel = lastSelectedIndex;
                    VarArray.GetFromVarManager(this.plugin.VarManager, ConfigStore.Banks[banksel], true, true);
                    this.usrVarLists[banksel].AbortThread();
                }
				this.usrVarToolBox.BankNr = this.tabPages.SelectedIndex;
                this.usrVarToolBox.UpdateControl();
                lastSelectedIndex = this.tabPages.SelectedIndex;
				UpdateView();
			}
		}


		/// <summary>
		/// Dispatches toolbar actions. Bank add, remove or copy need a rebuild or reload. Each
		/// transfer disables the read and write buttons, runs, reports a failed result in a message
		/// box, then re-selects the same tab, re-enables the buttons and reloads the view.
		/// </summary>
		private void usrVarToolBox_OnAction(VarToolBoxRed.Actions action)
		{
			switch (action)

			{
				case VarToolBoxRed.Actions.BankAdd:
				case VarToolBoxRed.Actions.BankRemove:
					InitUserControls();
					break;
				case VarToolBoxRed.Actions.BankCopy:
				case VarToolBoxRed.Actions.SetupApply:
					UpdateView();
					break;
				// A read-all can add or remove banks through InitDevice, so the tab to restore is
				// remembered first.
				case VarToolBoxRed.Actions.ReadAll:
					if (this.tabPages.SelectedIndex >= 0 && CanReadAll())
					{
						this.usrVarToolBox.EnableWriteCurrent(false);
						this.usrVarToolBox.EnableRead(false);
                        int bank = this.tabPages.SelectedIndex;
                        if(!ReadAll())
                            MessageBox.Show(T.Get("%SETUP.ERROR_READING%", "Errors occurred during reading operation. Not all variable could have been read."),
                                            T.Get("%SETUP.READ_ERROR%", "Error reading"),
                                            MessageBoxButtons.OK, MessageBoxIcon.Error);
						// After the read every bank already holds its freshly read values. Setting
						// -1 stops the tab-change handler from copying the manager's contents into
						// a bank before lastSelectedIndex is set again.
						lastSelectedIndex = -1;
						this.tabPages.SelectedIndex = bank;
						lastSelectedIndex = this.tabPages.SelectedIndex;
						adjustUserButtons();
						UpdateView();
					}
					break;
				case VarToolBoxRed.Actions.ReadCurrent:
					if (this.tabPages.SelectedIndex >= 0 && CanReadSingle(this.tabPages.SelectedIndex))
					{
						this.usrVarToolBox.EnableWriteCurrent(false);
						this.usrVarToolBox.EnableRead(false);
                        int bank = this.tabPages.SelectedIndex;
                        if (!ReadOne())
                            MessageBox.Show(T.Get("%SETUP.ERROR_READING%", "Errors occurred during reading operation. Not all variable could have been read."),
                                            T.Get("%SETUP.READ_ERROR%", "Error reading"),
                                            MessageBoxButtons.OK, MessageBoxIcon.Error);
						this.tabPages.SelectedIndex = bank;
						adjustUserButtons();
						UpdateView();
					}
					break;
				// The destination dialog comes first, and its answer is checked by CanWriteAll
				// before the current grid is saved with UpdateBank and all banks are written.
				case VarToolBoxRed.Actions.WriteAll:
                    Store.DataOption dest = ConfigStore.DataDestination;
                    string comport="";
					if (AskDestination(ref dest, ref comport) && this.tabPages.SelectedIndex >= 0 && CanWriteAll(dest))
					{
                        
						this.usrVarToolBox.EnableWriteCurrent(false);
						this.usrVarToolBox.EnableRead(false);
						int bank = this.tabPages.SelectedIndex;
						UpdateBank();
                        if (!WriteAll(dest))
                            MessageBox.Show(T.Get("%SETUP.ERROR_WRITING%", "Errors occurred during reading operation. Not all variable could have been read."),
                                            T.Get("%SETUP.WRITE_ERROR%", "Error reading"),
                                            MessageBoxButtons.OK, MessageBoxIcon.Error);
						this.tabPages.SelectedIndex = bank;
						adjustUserButtons();
						UpdateView();
						// Refreshes the property grid after a write, since WriteAll stores the
						// chosen destination in ConfigStore.
						plugin.UpdatePropertyGrid();
					}
					break;

				case VarToolBoxRed.Actions.WriteCurrent:
					Store.DataOption dest2 = ConfigStore.DataDestination;
					string com="";
					if (AskDestination(ref dest2, ref com) && this.tabPages.SelectedIndex >= 0 && CanWriteSingle(this.tabPages.SelectedIndex, dest2))
					{
						this.usrVarToolBox.EnableWriteCurrent(false);
						this.usrVarToolBox.EnableRead(false);
						int bank = this.tabPages.SelectedIndex;
						UpdateBank();
					
                        if (!WriteOne(dest2))
                            MessageBox.Show(T.Get("%SETUP.ERROR_WRITING%", "Errors occurred during reading operation. Not all variable could have been read."),
                                            T.Get("%SETUP.WRITE_ERROR%", "Error reading"),
                                            MessageBoxButtons.OK, MessageBoxIcon.Error);
						this.tabPages.SelectedIndex = bank;
						adjustUserButtons();
						UpdateView();
					}
					break;

				default:
					break;
			}
		}

        /// <summary>
        /// Shows the destination dialog preset to the configured destination. Cancel returns false
        /// and leaves dest unchanged; any other answer copies the chosen destination into dest. The
        /// com argument is left as it came.
        /// </summary>
        private bool AskDestination(ref Store.DataOption dest, ref string com)
        {
            DeviceDestinationSelection form = new DeviceDestinationSelection();
            form.Destination = ConfigStore.DataDestination;
            form.StartPosition = FormStartPosition.CenterParent;
            if (form.ShowDialog() == DialogResult.Cancel)
                return false;
            dest = form.Destination;
            return true;
        }

        /// <summary>
        /// A right-click opens the bank menu for the tab whose header contains the cursor; a
        /// right-click in the page body does nothing.
        /// </summary>
        private void tabPages_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                for (int i = 0; i < this.tabPages.TabPages.Count; i++)
                {
                    if (this.tabPages.GetTabRect(i).Contains(e.Location))
                    {
                        ShowBankMenu(i);
                        return; //just show the menu for one bank at time
                    }
                }
            }
        }

        /// <summary>
        /// The shown bank's edits are saved before the rebuild, which reloads the view from the
        /// banks. A negative AddBank result means the bank limit was reached and nothing changed.
        /// </summary>
        private void addBank_Click(Object sender, EventArgs e)
        {
            UpdateBank();
            if (Bank.AddBank(plugin.VarManager) >= 0)
            {
                InitUserControls();
            }
            else
            {
                MessageBox.Show(T.Get("%SETUP.MAXBANKSREACHED%", "Max number of banks reached. Cannot add any banks more."),
                                T.Get("%SETUP.TOOMUCHBANKS%", "Too much banks"),
                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// The menu item's Tag holds the bank number boxed as an int, set in ShowBankMenu. The
        /// shown grid is saved first so its edits survive the removal and the rebuild.
        /// </summary>
        private void removeBankItem_Click(Object sender, EventArgs e)
        {
            UpdateBank();
            Bank.RemoveBank((int)((ToolStripMenuItem)sender).Tag);
            InitUserControls();
        }

        /// <summary>
        /// Connects to the destination and accepts it only when its hardware type and firmware
        /// version match the 2CF file configured in ConfigStore. The outcome is also stored in
        /// ConfigStore.UnknownFW as its negation, and every failure shows its own message.
        /// </summary>
        private bool isDestinationCompatible(Store.DataOption dest)
        {
            if (dest == Store.DataOption.Key || dest == Store.DataOption.Model)   // questi due metodi non hanno bisogno di firmware compatibili
                return true;
            bool ret=false;
            string firmOnDevice="0.0";
            string hardOnDevice="172";
            UInt16 proto = 0;
            UInt16 realusing = 0;
            string com="";
            // Any destination other than TLAN uses the RS485 port and protocol settings; TLAN
            // differs only in source type 1.
            switch (dest)
            {
                case Store.DataOption.Rs485:
                    proto=1;realusing=0;
                    com=ConfigStore.CommunicationPortRS485;
                    break;
                case Store.DataOption.TLAN:
                    proto=1;realusing=1;
                    com=ConfigStore.CommunicationPortTLAN;
                    break;
                default:
                    proto=1;realusing=0;
                    com=ConfigStore.CommunicationPortRS485;
                    break;
            }
            // A port name without "COM" is rejected before the driver is touched, so ret stays
            // false and UnknownFW is set.
            if (com.IndexOf("COM") == -1)
            {
                MessageBox.Show(T.Get("%HOME.INVALIDCOM%", "Invalid COM port. Please choose a valid COM port."),
                                T.Get("%HOME.INVALIDCOMTITLE%", "Invalid COM port"),
                                MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return false;
            }
            // Each driver call returns 0 on success; the first non-zero result stops the chain and
            // shows its own error.
            if (plugin.Driver.Set_Communication_Protocol(proto) == 0)
            {
                if (plugin.Driver.SetSourceType(realusing) == 0)
                {
                    if (proto == 1 && realusing == 1)
                    {
                        plugin.Timeout = 20000;
                        plugin.TimeDemanding = true;
                    }
                    else
                    {
                        plugin.TimeDemanding = false;
                    }
                    // The device is connected at ConfigStore.CommunicationAddress; once connected,
                    // it is disconnected below whatever the version check gives.
                    if (plugin.Connect(com, "", 0, 0, (uint)ConfigStore.CommunicationAddress, 0, 0) == 0)
                    {
                        if (plugin.Driver.Get_Hardware_Type(ref hardOnDevice) == 0)
                        {
                            if (plugin.Driver.Get_Firmware_Version(ref firmOnDevice) == 0)
                            {
                                // Dots are removed before comparing, so "1.2" on the device is
                                // compared as "12" with the FWVer read from the 2CF file.
                                firmOnDevice = firmOnDevice.Replace(".", "");
                                File2CF f2cFile = Get2CFQuick(ConfigStore.File2CFPath.ToLower());
                                if(f2cFile.Device.HWType == hardOnDevice && f2cFile.Device.FWVer==firmOnDevice)
                                    ret = true;
                                else
                                    MessageBox.Show(T.Get("%PLUGIN.DEVICEFIRMWAREDIFFERENT%", "Write operation has been aborted.\nFirmware version or hardware type of device are different from model or file currently in use.\nSelect from Device Properties the correct firmware version for MPXPRO and retry."),
                                                    T.Get("%PLUGIN.WARNING_ADVICE%", "Warning"),
                                                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                            else
                            {
                                MessageBox.Show(T.Get("%HOME.ERROR_FWHWINFO%", "Unable to get device info!"),
                                                T.Get("%PLUGIN.ERROR_ADVICE%", "Error"),
                                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                        }
                        else
                        {
                            MessageBox.Show(T.Get("%HOME.ERROR_FWHWINFO%", "Unable to get device info!"),
                                            T.Get("%PLUGIN.ERROR_ADVICE%", "Error"),
                                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        plugin.Driver.Disconnect_Device((uint)ConfigStore.CommunicationAddress, false);
                    }
                    else
                    {
                        MessageBox.Show(T.Get("%HOME.UNABLECONNECT%", "Unable to connect to Device!"),
                                        T.Get("%PLUGIN.ERROR_ADVICE%", "Error"),
                                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                else
                {
                    MessageBox.Show(T.Get("%HOME.ERROR_PROTOCOL%", "Unable to initialize protocol!"),
                                    T.Get("%PLUGIN.ERROR_ADVICE%", "Error"),
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else
            {
                MessageBox.Show(T.Get("%HOME.ERROR_PROTOCOL%", "Unable to initialize protocol!"),
                                T.Get("%PLUGIN.ERROR_ADVICE%", "Error"),
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            ConfigStore.UnknownFW = !ret;
            return ret;
        }


		/// <summary>
		/// Rebuilds every tab and grid from ConfigStore.BanksNR. Bank n gets key n and tab n,
		/// titled "Bank n", so tab and dictionary index always match. It then loads the first bank
		/// and re-attaches the tab-change handler exactly once. Last, it sets the toolbar's read
		/// button and texts for the current data source.
		/// </summary>
		private void InitUserControls()
		{
			CommissioningCommon.Util.LogIt(CommissioningCommon.Util.LogLevel.Debug,  "CommissioningDocument.InitUserControls");

			// While set, SelectedIndexChanged and UpdateView ignore the tab clearing and adding
			// below.
			initializing = true;
            this.usrVarToolBox.VarManager = this.plugin.VarManager;
			usrVarLists = new Dictionary<int, VarListCommissioningControl>();

			if (this.tabPages.TabCount > 0)
				this.tabPages.TabPages.Clear();
			for (int bank = 0; bank < ConfigStore.BanksNR; bank++)
			{
				VarListCommissioningControl u = new VarListCommissioningControl();
				u.Dock = System.Windows.Forms.DockStyle.Fill;
                u.VarManager = this.plugin.VarManager;
				u.Plugin=this.plugin;
				u.EditInLine = true;
				u.BankNr = bank;
				
                u.OnSelectedVariable += new VarListCommissioningControl.OnSelectedVariableDelegate(this.usrVarList_OnSelectedVariable);
                u.OnModifiedVariable += new VarListCommissioningControl.OnModifiedVariableDelegate(this.usrVarList_OnModifiedVariable);
				TabPage tp = new TabPage(T.Get("%SETUP.BANK%", "Bank")+" "+bank);
				this.tabPages.TabPages.Add(tp);
                usrVarLists.Add(bank, u);
				tabPages.TabPages[bank].Controls.Add(this.usrVarLists[bank]);
			}
			// Bank 0 becomes the one in the manager, matching the tab control's selection after
			// the rebuild.
			lastSelectedIndex = 0;
            UpdateView();
			// Removing before adding keeps one subscription however many times the tabs are
			// rebuilt; delegate equality matches the same target and method.
			tabPages.SelectedIndexChanged-=new System.EventHandler(this.tabPages_SelectedIndexChanged);
			tabPages.SelectedIndexChanged+=new System.EventHandler(this.tabPages_SelectedIndexChanged);
			this.usrVarToolBox.UpdateControl();
			this.usrVarToolBox.EnableWriteCurrent(true);
			string dest = "";
			// Reading is possible only from a key or a device; for None and Model the read button
			// is disabled and the target name stays empty in the texts.
			switch (Config.ConfigStore.DataSource)
			{
				case Config.Store.DataOption.None:
					this.usrVarToolBox.EnableRead(false);
					break;
				case Config.Store.DataOption.Model:
					this.usrVarToolBox.EnableRead(false);
					break;
				case Config.Store.DataOption.Key:
					this.usrVarToolBox.EnableRead(true);
					dest = T.Get("%SETUP.KEY%", "Key");
					break;
				case Config.Store.DataOption.Rs485:
				case Config.Store.DataOption.TLAN:
					this.usrVarToolBox.EnableRead(true);
					dest = T.Get("%SETUP.DEVICE%", "Device");
					break;
			}
			this.usrVarToolBox.ReadText = T.Get("%SETUP.READFROM%", "Read from {0}", new object[] { dest });
			this.usrVarToolBox.WriteText = T.Get("%SETUP.WRITETO%", "Write to {0}", new object[] { dest });
			this.plugin.PropertyGrid.SetPropertyReadOnly("FirmWare",false);

			initializing = false;

		}

        /// <summary>
        /// Re-enables the toolbar buttons after a transfer by the same data-source rule as
        /// InitUserControls, without changing the button texts.
        /// </summary>
        private void adjustUserButtons()
        {
            usrVarToolBox.EnableWriteCurrent(true);
            switch (ConfigStore.DataSource)
            {
                case Store.DataOption.None:
                    usrVarToolBox.EnableRead(false);
                    break;
                case Store.DataOption.Model:
                    usrVarToolBox.EnableRead(false);
                    break;
                case Store.DataOption.Key:
                    usrVarToolBox.EnableRead(true);
                    break;
                case Store.DataOption.Rs485:
                case Store.DataOption.TLAN:
                    usrVarToolBox.EnableRead(true);
                    break;
            }
        }

		/// <summary>
		/// Rebuilds the strip: a label, an All button, then one button per category from the
		/// VarManager. Each button shows the translation if there is one, and is hidden when its
		/// category is hidden. The strip then gets a fresh context menu, and the earlier filter is
		/// clicked again when still visible, else All.
		/// </summary>
		private void InitCategories()
		{
			CommissioningCommon.Util.LogIt(CommissioningCommon.Util.LogLevel.Debug, "CommissioningDocument.InitCategories");
			
			tsCategories.Items.Clear();

			ToolStripLabel lblCategories = new ToolStripLabel(" " + T.Get("%SETUP.CATEGORIES%", "Categories :"));
			lblCategories.ForeColor=System.Drawing.Color.DarkBlue;
			lblCategories.MouseDown+=new MouseEventHandler(lbl_MouseDown);
			tsCategories.Items.Add(lblCategories);

			ToolStripButton all = new ToolStripButton(T.Get("%SETUP.ALL%", "All"));
			// All has an empty Tag and no Name; button_Click relies on the empty Name to clear the
			// filter.
			all.Tag = "";
			all.Click += new EventHandler(this.button_Click);
			all.MouseDown+=new MouseEventHandler(this.button_MouseDown);
			tsCategories.Items.Add(all);



			Dictionary<string, Category> categories = null;
			categories = plugin.VarManager.GetCategories();
			foreach (string key in categories.Keys)
			{
				ToolStripButton categoryButton = new ToolStripButton(key);
				// Only categories that are not erasable are tagged, and button_MouseDown keeps
				// only tagged buttons as the target of Hide.
				if (!categories[key].Erasable)
				{
					categoryButton.Tag = "locked";
				}
				else
				{
					categoryButton.Tag = "";
				}
				// Name is the category key, so Items[key] finds the button by category even when
				// the Text is a translation.
				categoryButton.Name = key;
				
				string translation = this.plugin.VarManager.GetCategoryTranslation(key);
				if (translation != "")
					categoryButton.Text = translation;
				else
					categoryButton.Text = key;
				categoryButton.Visible = !categories[key].Hide;
				categoryButton.Click += new EventHandler(this.button_Click);
				categoryButton.MouseDown+=new MouseEventHandler(this.button_MouseDown);
				tsCategories.Items.Add(categoryButton);
			}
			
			//Adding hidden categories to ContextMenu
			ContextMenuStrip menu=SetupContextMenu(categories);
			tsCategories.ContextMenuStrip=menu;

            
			// Inizializza la categoria selezionata precedentemente
            if (plugin.VarManager.CurrentFilter.Category != "" && !plugin.VarManager.GetCategories()[plugin.VarManager.CurrentFilter.Category].Hide)
            {
                tsCategories.Items[plugin.VarManager.CurrentFilter.Category].PerformClick();
            }
			else
			{
				if (tsCategories.Items.Count > 0)
				{
                    // Index 1 is the All button, because the label was added at index 0.
                    tsCategories.Items[1].PerformClick();
				}
			}
			
		}

        /// <summary>
        /// A negative UserAccessLevel means no level is set yet. The password dialog then asks for
        /// one, and OK stores it in both the VarManager and ConfigStore, so later calls do not ask
        /// again. Any other answer closes the document and returns false. With a stored level, the
        /// manager only receives it.
        /// </summary>
        private bool SetAccessLevel()
        {
            CommissioningCommon.Util.LogIt(CommissioningCommon.Util.LogLevel.Debug,  "CommissioningDocument.SetAccessLevel");
            bool retVal = false;
            if (ConfigStore.UserAccessLevel < 0)
            {
                CommissioningCommon.InputPassword input = new CommissioningCommon.InputPassword();
                input.RightsList = plugin.VarManager.GetAccessLevels();
                input.ShowDialog();
                if (input.DialogResult == DialogResult.OK)
                {
                    plugin.VarManager.AccessLevel = input.AccessLevel;
                    ConfigStore.UserAccessLevel = input.AccessLevel;
                    retVal = true;
                }
                else
                {
                    retVal = false;
                    Close();
                }
            }
            else
            {
                plugin.VarManager.AccessLevel = ConfigStore.UserAccessLevel;
                retVal = true;
            }
            return retVal;
        }

        /// <summary>
        /// Saves the shown grid into its bank, lets each grid run its closing work, detaches from
        /// the container events and removes the Setup page from the container. Called on a close
        /// request and by Close.
        /// </summary>
        private void ExitDoc()
        {
            CommissioningCommon.Util.LogIt(CommissioningCommon.Util.LogLevel.Debug, "CommissioningDocument.CommissioningDocument_FormClosing");

            if (this.tabPages.SelectedIndex >= 0)
                VarArray.GetFromVarManager(this.plugin.VarManager, ConfigStore.Banks[this.tabPages.SelectedIndex], true, true);
            if (usrVarLists != null)
                foreach (VarListCommissioningControl usrVL in usrVarLists.Values)
                    usrVL.BeforeCloseOperations();
            // The -= with a new delegate removes the handler added in the constructor because
            // delegates compare equal by target and method.
            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageChanged -= new EventPageChangedDelegate(DocumentContainer_PageChanged);
            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageCloseRequest -= new EventPageCloseRequestDelegate(DocumentContainer_PageCloseRequest);
            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageLoaded -= new EventPageLoadedDelegate(DocumentContainer_PageLoaded);

            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.Remove(plugin.Context, plugin.Context + ".Setup");

        }

        /// <summary>
        /// Builds a menu each time: Add Bank, Remove this Bank with the clicked tab's number in its
        /// Tag, and a Remove Bank submenu listing every bank. The menu opens at the mouse.
        /// </summary>
        private void ShowBankMenu(int bankIndex)
        {
            ContextMenuStrip cms = new ContextMenuStrip();
            ToolStripMenuItem addBankItem = new ToolStripMenuItem(T.Get("%SETUP.ADDBANK%", "Add Bank"));
            addBankItem.Click += new EventHandler(addBank_Click);
            ToolStripMenuItem menuRemoveThisBankItem = new ToolStripMenuItem(T.Get("%SETUP.REMOVECURRENTBANK%", "Remove this Bank")+" ("+bankIndex+")");
            menuRemoveThisBankItem.Tag = bankIndex;
            menuRemoveThisBankItem.Click += new EventHandler(removeBankItem_Click);
            ToolStripMenuItem removeBankItem = new ToolStripMenuItem(T.Get("%SETUP.REMOVEBANK%", "Remove Bank"));
            for (int i = 0; i < ConfigStore.Banks.Count; i++)
            {
                ToolStripMenuItem removeBankMenu = new ToolStripMenuItem(T.Get("%SETUP.BANK%", "Bank") + " " + i);
                removeBankMenu.Tag = i;
                removeBankMenu.Click += new EventHandler(removeBankItem_Click);
                removeBankItem.DropDownItems.Add(removeBankMenu);
            }

            cms.Items.Add(addBankItem);
            cms.Items.Add(menuRemoveThisBankItem);
            cms.Items.Add(removeBankItem);

            cms.Show(MousePosition, ToolStripDropDownDirection.BelowRight);
        }

        /// <summary>
        /// Result of InitDevice. Ok means connected and the bank count settled. InvalidCom means
        /// the port was rejected before connecting. Error means a driver step failed before
        /// connecting or the firmware is unsupported. ConnectedButError means a step after
        /// connecting failed, and NothingDone means the user declined a bank-count change.
        /// </summary>
        private enum RetInitDevice
        {
            Ok,
            InvalidCom,
            Error,
            ConnectedButError,
            NothingDone
        }

        private delegate UInt16 delegateFlush();
        /// <summary>
        /// Selects the bank on the device, reads its variables through the grid and checks the
        /// device checksum. On success it copies shared values from bank 0, recomputes limits,
        /// posts a notice for each variable with invalid limits and stores the result in
        /// ConfigStore.Banks[key]. A failed selection returns false without reading.
        /// </summary>
        private bool ReadSingleBank(int key)
        {
            bool retVal = false;
            if (key >= 0)
            {
                UInt16 returnValue = this.plugin.Driver.Set_Current_ConfigSet((byte)key);
                if (returnValue != 0)
                {
                    return false;
                }
                // Both the grid read and the checksum must succeed; either failure leaves the bank
                // in ConfigStore unchanged and returns false.
                if (usrVarLists[key].ReadVars() && this.plugin.Driver.ReadAndVerifyChecksum() == 0)
                {
                    FixMachineParametersForFurtherSet(key);
                    this.plugin.VarManager.UpdateMinMax();
                    // Each returned name gets one notice under INVALIDMINMAXID showing its value,
                    // min and max through VarToShow; the values are not changed.
                    List<string> mins = plugin.VarManager.CheckMinMax(null);
                    foreach (string varName in mins)
                    {
                        VariableData varData = plugin.VarManager.GetVarData(varName);
                        plugin.Notification(T.Get("%SETUP.INVALIDMINMAX%", "Variable {0} has invalid min/max and will not be fixed. Value = {1} Min = {2} Max = {3}", new object[] { varName, this.plugin.VarManager.VarToShow(varData, true, varData.ReadValue), this.plugin.VarManager.VarToShow(varData, true, (int)varData.Min), this.plugin.VarManager.VarToShow(varData, true, (int)varData.Max) }), INVALIDMINMAXID);
                    }

                    // Stored last, so the bank holds the values after the bank-0 copy above.
                    VarArray.GetFromVarManager(plugin.VarManager, ConfigStore.Banks[key], true, true);
                    retVal = true;
                }
            }
            return retVal;
        }

        /// <summary>
        /// For banks above 0, variables whose FunctionType is None take their read and write value
        /// and their read and write visibility from what Banks[0] holds now. These variables thus
        /// read the same in every bank. Bank 0 itself and the case with no banks are left alone.
        /// </summary>
        private void FixMachineParametersForFurtherSet(int key)
        {
            if (key > 0  && ConfigStore.Banks.Count > 0)   // solo per i banchi > 0. il 0 serve per inizializzare
            {
                foreach (VariableData var in plugin.VarManager.GetVariables().Values)
                {    
                    if(var.FunctionType==VariableData.FunctionOption.None)
                    {
                        var.ReadValue = ConfigStore.Banks[0].GetVardata(var.Name).RValue;
                        var.WriteValue = var.ReadValue;
                        var.ReadVisibility = ConfigStore.Banks[0].GetVardata(var.Name).RVisibility;
                        var.WriteVisibility = var.ReadVisibility;
                    }
                }
            }
        }

        /// <summary>
        /// For a variable with Max &gt;= Min, for example Min 0 and Max 10, it opens the min/max
        /// editor and returns true. When Max is below Min, for example Min 10 and Max 5, it posts
        /// an invalid min/max notice and returns false.
        /// </summary>
        private bool FixOutOfRange(string varName)
        {

            VariableData varData = this.plugin.VarManager.GetVarData(varName);
            if (varData.Max - varData.Min >= 0)
            {
                VarEditMinMax vemm = new VarEditMinMax();
                vemm.StartPosition = FormStartPosition.CenterScreen;
                vemm.Variable = varData;
                vemm.VarManager = this.plugin.VarManager;
                vemm.UpdateVarAfterEdit = true;
                vemm.ShowDialog();
                return true;
            }
            else
            {
                plugin.Notification(T.Get("%SETUP.INVALIDMINMAX%", "Variable {0} has invalid min/max and will not be fixed. Value = {1} Min = {2} Max = {3}", new object[] { varName, this.plugin.VarManager.VarToShow(varData, true, varData.ReadValue), this.plugin.VarManager.VarToShow(varData, true, (int)varData.Min), this.plugin.VarManager.VarToShow(varData, true, (int)varData.Max) }), INVALIDMINMAXID);
                return false;
            }
        }
        /// <summary>
        /// Loads the bank's stored write values into the VarManager, selects the config set and
        /// writes. The write values are then copied to the read values whatever the write's result.
        /// </summary>
        private bool WriteSingleBank(int key, Store.DataOption dest)
        {
            bool retVal = false;
            if (key >= 0)
            {
                Bank bank=ConfigStore.Banks[key];
                VarArray.SetToVarManager(bank, this.plugin.VarManager, false, true);
                // A failed Set_Current_ConfigSet returns false without writing, as in
                // ReadSingleBank.
                if (this.plugin.Driver.Set_Current_ConfigSet((byte)key) != 0)
                    return false;
                // The grid writes the variables from the manager, which holds this bank's values
                // after SetToVarManager above.
                retVal = this.usrVarLists[key].WriteVars(false, dest);
                Bank.CopyWToR(bank);
            }
            return retVal;
        }

        /// <summary>
        /// Refuses while another operation runs. TLAN at address 0 is refused outright. For RS485
        /// or TLAN, the user must confirm when the LAN address variable will be written with a
        /// value other than the current address, for example 5 while connected at 1. Key and Model
        /// pass without a check.
        /// </summary>
        private bool CanWriteAll(Store.DataOption dest)
        {
            if (bWorking)
                return false;
            bool retVal = true;
            bWorking = true;
            if (dest == Store.DataOption.TLAN && ConfigStore.CommunicationAddress == 0)
            {
                MessageBox.Show(T.Get("%COMMON.TLANNOADDRESS0%", "TLan connection does not support address 0"), "", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                retVal = false;
            }
            else if (dest == Store.DataOption.Rs485 || dest == Store.DataOption.TLAN)
            {
                VariableData newLanAddres = plugin.VarManager.GetVarData(ConfigStore.LanAddressVarName);

                // Skipped when the configuration has no variable of that name.
                if (newLanAddres != null && newLanAddres.WriteValue != ConfigStore.CommunicationAddress)
                {
                    string mesg = T.Get("%SETUP.DIFFERENTLANADDRESS%", "The value of Lan Address that will be written ({0}) is different from lan address of currently connected device ({1}). If you continue, at the end of writing the device will only be reachable to new Lan address");
                    mesg = string.Format(mesg, newLanAddres.WriteValue, ConfigStore.CommunicationAddress);
                    string title = T.Get("%SETUP.DIFFERENTLANADDRESSTITLE%", "Different Lan Address");
                    DialogResult result = MessageBox.Show(mesg, title, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
                    if (result == DialogResult.Cancel)
                        retVal = false;
                }
            }
            bWorking = false;
            return retVal;
        }

        /// <summary>
        /// Refuses while busy and refuses TLAN at address 0. Otherwise it connects through
        /// InitDevice to learn how many banks the source holds. When that number differs from
        /// BanksNR, it asks to replace the banks; Yes resets them to the source's count. The link
        /// is closed and the plugin set offline in this branch.
        /// </summary>
        private bool CanReadAll()
        {

            if (bWorking)
                return false;
            bWorking=true;
            bool retValue = true;
            if (ConfigStore.DataSource == Store.DataOption.TLAN && ConfigStore.CommunicationAddress == 0)
            {
                MessageBox.Show(T.Get("%COMMON.TLANNOADDRESS0%", "TLan connection does not support address 0"), "", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                retValue = false;
            }
            else
            {
                InitDevice(true, ConfigStore.DataSource);

                // KeyBankNr is set by InitDevice while reading: the stored bank variable plus one
                // for a key, and 1 for RS485 or TLAN sources.
                if (ConfigStore.BanksNR != ConfigStore.KeyBankNr)
                {
                    retValue = false;
                    DialogResult dlgResult = MessageBox.Show(T.Get("%SETUP.ERROR_BANKS%", "Errors occurred during reading operation. Not all variable could have been read."), 
                                                             T.Get("%SETUP.BANKREPLACING_WARNING%", "Warning replacing banks with key banks"),
                                                             MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (dlgResult == DialogResult.Yes)
                    {
                        ConfigStore.BanksNR = ConfigStore.KeyBankNr;
                        ConfigStore.ResetBanks();
                        retValue = true;
                    }
                }
                plugin.Driver.Disconnect_Device((uint)ConfigStore.CommunicationAddress, false);
                plugin.SetOnLine(false);
            }
            bWorking = false;
            return retValue;

        }

        /// <summary>
        /// Writes only the selected bank after saving its grid edits into the bank. Variables are
        /// flushed only when the write succeeded. A rejected port or a declined bank change counts
        /// as success, so the caller shows no write error.
        /// </summary>
        private bool WriteOne(Store.DataOption dest)
        {
            if (bWorking)
                return false;
            bWorking = true;
            bool retValue = false;
            RetInitDevice InitValue = InitDevice(false, dest);
            switch (InitValue)
            {
                case CommissioningDocument.RetInitDevice.Ok:
                    VarArray.GetFromVarManager(plugin.VarManager, ConfigStore.Banks[this.tabPages.SelectedIndex], true, true);
                    retValue = WriteSingleBank(this.tabPages.SelectedIndex, dest);
                    if (retValue == true)
                    {
                        this.plugin.Driver.Flush_Variables();
                    }
                    break;
                case CommissioningDocument.RetInitDevice.InvalidCom:
                case CommissioningDocument.RetInitDevice.NothingDone:
                    retValue = true;
                    break;
                default:
                    retValue = false;
                    break;

            }
            if (InitValue != RetInitDevice.Error || InitValue != RetInitDevice.InvalidCom)
            {
                plugin.Driver.Disconnect_Device((uint)ConfigStore.CommunicationAddress, false);
            }
            plugin.SetOnLine(false);
            bWorking = false;
            return retValue;
        }

        /// <summary>
        /// Writes every bank, in key order, to the destination and stops at the first that fails;
        /// the variables are flushed only when all were written. The link is closed after every
        /// outcome.
        /// </summary>
        private bool WriteAll(Store.DataOption dest)
        {
            if (bWorking)
                return false;
            bWorking = true;
            bool retValue = false;
            // The manager writes at the addresses of the configured destination: the one chosen.
            ConfigStore.DataDestination = dest;
            RetInitDevice InitValue = InitDevice(false, dest);
            switch (InitValue)
            {
                case CommissioningDocument.RetInitDevice.Ok:
                    retValue = true;
                    // As in WriteOne: the shown bank's grid edits go into its Bank first, since
                    // WriteSingleBank loads each bank back into the VarManager.
                    VarArray.GetFromVarManager(plugin.VarManager, ConfigStore.Banks[this.tabPages.SelectedIndex], true, true);
                    foreach (int key in ConfigStore.Banks.Keys)
                    {
                        if (!WriteSingleBank(key, dest))
                        {
                            retValue = false;
                            break;
                        }
                    }
                    if (retValue)
                        this.plugin.Driver.Flush_Variables();
                    break;
                case CommissioningDocument.RetInitDevice.InvalidCom:
                case CommissioningDocument.RetInitDevice.NothingDone:
                    retValue = true;
                    break;
                default:
                    retValue = false;
                    break;
            }
            plugin.Driver.Disconnect_Device((uint)ConfigStore.CommunicationAddress, false);
            plugin.SetOnLine(false);
            bWorking = false;
            return retValue;
        }

        /// <summary>
        /// Reads only the selected bank and returns its result. A rejected port or a declined bank
        /// change counts as success.
        /// </summary>
        private bool ReadOne()
        {
            if (bWorking)
                return false;
            bWorking = true;
            bool ret = false;
            plugin.Notification("", INVALIDMINMAXID);
            RetInitDevice InitValue = InitDevice(true, ConfigStore.DataSource);
            switch (InitValue)
            {
                case CommissioningDocument.RetInitDevice.Ok:
                    ret = ReadSingleBank(this.tabPages.SelectedIndex);
                    break;
                case CommissioningDocument.RetInitDevice.InvalidCom:
                case CommissioningDocument.RetInitDevice.NothingDone:
                    ret = true;
                    break;
                default:
                    ret = false;
                    break;
            }
            if (InitValue != RetInitDevice.Error || InitValue != RetInitDevice.InvalidCom)
            {
                plugin.Driver.Disconnect_Device((uint)ConfigStore.CommunicationAddress, false);
            }
            plugin.SetOnLine(false);
            bWorking = false;
            return ret;
        }

        /// <summary>
        /// Reads every bank in key order, stopping at the first failure. With no banks, ret stays
        /// true. InvalidCom and NothingDone also count as success. A successful read marks
        /// ConfigStore as no longer holding only the 2CF defaults.
        /// </summary>
        private bool ReadAll()
        {
            if (bWorking)
                return false;
            bWorking = true;
            bool ret = false;
            plugin.Notification("", INVALIDMINMAXID);
            RetInitDevice InitValue = InitDevice(true, ConfigStore.DataSource);
            switch (InitValue)
            {
                case CommissioningDocument.RetInitDevice.Ok:
                    ret = true;
                    // ret is reset before each bank, so after a break it is false, and it stays
                    // true only when the last bank read succeeded.
                    foreach (int key in ConfigStore.Banks.Keys)
                    {
                        ret = false;
                        if (ReadSingleBank(key))
                            ret = true;
                        if (!ret)
                            break;
                    }
                    break;
                case CommissioningDocument.RetInitDevice.InvalidCom:
                case CommissioningDocument.RetInitDevice.NothingDone:
                    ret = true;
                    break;
                default:
                    ret = false;
                    break;
            }
			if(InitValue != RetInitDevice.Error || InitValue != RetInitDevice.InvalidCom)
			{
	            plugin.Driver.Disconnect_Device((uint)ConfigStore.CommunicationAddress, false);
			}
            if (ret)
                ConfigStore.Still2cfDefaults = false;
            plugin.SetOnLine(false);
            bWorking = false;
			return ret;
        }

        private bool CanReadSingle(int p)
        {
            MessageBox.Show(T.Get("%SETUP.NOT_IMPLEMENTED%", "Non implemented"), T.Get("%SETUP.SINGLE_READ%", "Read Single not allowed"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
            return false;
        }

        private bool CanWriteSingle(int bank, Store.DataOption dest)
        {
            MessageBox.Show(T.Get("%SETUP.NOT_IMPLEMENTED%", "Non implemented"), T.Get("%SETUP.SINGLE_WRITE%", "Write Single not allowed"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
            return false;
        }

        /// <summary>
        /// Maps the data option to driver settings and a port. Model gives protocol 4, source 0 and
        /// no port. Key gives protocol 4, source 1 and the key port; RS485 gives protocol 1, source
        /// 0; TLAN gives protocol 1, source 1. Apart from Model, a port without "COM" returns
        /// InvalidCom after a message. None keeps an empty port, so it also ends as InvalidCom.
        /// </summary>
        private RetInitDevice InitDevice(bool reading,Store.DataOption dataOption)
        {
            int protocolIndex = 0;
            int sourceTypeIndex = 0;
            string comPort = "";
            if (dataOption == Store.DataOption.Model)
            {
                protocolIndex = 4;
                sourceTypeIndex = 0;
            }
            else
            {
                switch (dataOption)
                {
                    case Store.DataOption.Model:
                        protocolIndex = 4;
                        sourceTypeIndex = 0;
                        break;
                    case Store.DataOption.Key:
                        protocolIndex = 4;
                        sourceTypeIndex = 1;
                        comPort = ConfigStore.CommunicationPortKey;
                        break;
                    case Store.DataOption.Rs485:
                        protocolIndex = 1;
                        sourceTypeIndex = 0;
                        comPort = ConfigStore.CommunicationPortRS485;
                        break;
                    case Store.DataOption.TLAN:
                        protocolIndex = 1;
                        sourceTypeIndex = 1;
                        comPort = ConfigStore.CommunicationPortTLAN;
                        break;
                }
                if (comPort.IndexOf("COM") == -1)
                {
                    MessageBox.Show(T.Get("%HOME.INVALIDCOM%", "Invalid COM port. Please choose a valid COM port."),
                                    T.Get("%HOME.INVALIDCOMTITLE%", "Invalid COM port"),
                                    MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    return RetInitDevice.InvalidCom;
                }
            }
            return InitDevice(reading, protocolIndex, sourceTypeIndex, comPort, dataOption);
        }

        /// <summary>
        /// Opens the link step by step, each driver call returning 0 on success. Before connecting,
        /// any failure returns Error; after connecting it returns ConnectedButError, and the plugin
        /// is marked online. Once the 2CF settings, bank limit and bank count are set, it returns
        /// Ok, or NothingDone if the user declines a bank change. The caller disconnects.
        /// </summary>
        private RetInitDevice InitDevice(bool reading,int protocolIndex, int sourceTypeIndex, string com, Store.DataOption dataOption)
        {
            RetInitDevice retValue = RetInitDevice.Error;
            string firmwareVersion = "";
            string hardwareVersion = "";
            string File2CFPath = "";
            if (this.plugin.Driver.Set_Communication_Protocol((UInt16)protocolIndex) == 0)
            {
                if (this.plugin.Driver.SetSourceType((UInt16)sourceTypeIndex) == 0)
                {
                    // Protocol 1 with source 1, the TLAN pairing, sets a Timeout of 20000 and
                    // TimeDemanding; every other pairing clears TimeDemanding and leaves the
                    // timeout as it was.
                    if (protocolIndex == 1 && sourceTypeIndex == 1)
                    {
                        plugin.Timeout = 20000;
                        plugin.TimeDemanding = true;
                    }
                    else
                    {
                        plugin.TimeDemanding = false;
                    }
                    if (this.plugin.Connect(com, "", 0, 0, (uint)ConfigStore.CommunicationAddress, 0, 0) == 0)
                    {
                        retValue = RetInitDevice.ConnectedButError;
                        plugin.SetOnLine(true);
                        // Version queries run only when reading; when writing, both strings stay
                        // empty and the configured File2CF is used instead of the path looked up
                        // here.
                        if (!reading || this.plugin.Driver.Get_Firmware_Version(ref firmwareVersion) == 0)
                        {
                            if (!reading || this.plugin.Driver.Get_Hardware_Type(ref hardwareVersion) == 0)
                            {
                                File2CFPath = this.plugin.FWManager.Get2CF(firmwareVersion, hardwareVersion);
                                // When reading, an empty path from FWManager means the device's
                                // firmware and hardware pair is not supported, and the else branch
                                // reports it.
                                if (File2CFPath != "" || !reading)
                                {
                                    File2CF f2cFile;
                                    if (reading)
                                        f2cFile = Get2CFQuick(File2CFPath);
                                    else
                                        f2cFile = ConfigStore.File2CF;
                                    // Packet size and checksum are taken from the 2CF that matches
                                    // the source, so later reads and writes use its framing.
                                    plugin.SetPacketSize(f2cFile, dataOption);
                                    plugin.SetCheckSum(f2cFile, dataOption);
                                    
                                    byte maxBanks;
                                    // The device's number of config sets becomes
                                    // ConfigStore.MaxBanks, the upper limit for the trimming
                                    // below.
                                    this.plugin.Driver.Get_Num_ConfigSet(out maxBanks);
                                    ConfigStore.MaxBanks = maxBanks;
                                    bool bOk = false;
                                    if (reading)
                                    {
                                        // The bank-count variable is read from config set 0 at the
                                        // address that ConfigStore.GetAddress gives for this data
                                        // option.
                                        this.plugin.Driver.Set_Current_ConfigSet((byte)0);
                                        VariableData varData = this.plugin.VarManager.GetVarData(ConfigStore.NrBankVarName);
                                        if (varData != null)
                                        {
                                            int varAddress = -1;
                                            varAddress = ConfigStore.GetAddress(varData, dataOption);
                                            UInt32 value = 0;
                                            if (plugin.Driver.Get_VariableEx(varAddress, (byte)varData.Length, (byte)varData.BitPosition, (byte)varData.Dimension, varData.Signed, out value) == 0 || !reading)
                                            {
                                                // For a key holding 2, KeyBankNr becomes 3. A device
                                                // reached over RS485 or TLAN is always treated as
                                                // holding one bank. A missing variable or a failed
                                                // read leaves bOk false, so the result stays
                                                // ConnectedButError.
                                                int bankNr = GenericValue.ToInt(value, varData);
                                                if (ConfigStore.DataSource == Store.DataOption.Rs485 || ConfigStore.DataSource == Store.DataOption.TLAN)
                                                {
                                                    ConfigStore.KeyBankNr = 1;
                                                }
                                                else
                                                {
                                                    ConfigStore.KeyBankNr = bankNr + 1;
                                                }
                                                bOk = true;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        bOk = true;
                                    }
                                    if (bOk)
                                    {
                                        retValue = RetInitDevice.Ok;
                                        if (reading)
                                        {
                                            bool bFirst=true;
                                            // Adds banks until the count reaches KeyBankNr, asking
                                            // once. For 2 banks and KeyBankNr 3, one bank is
                                            // added. A refusal gives NothingDone, and a negative
                                            // AddBank stops the loop at the bank limit.
                                            while(ConfigStore.Banks.Count < ConfigStore.KeyBankNr)
                                            {
                                                if(bFirst)
                                                {
                                                    bFirst=false;
                                                    DialogResult res=MessageBox.Show(T.Get("%SETUP.KEYMOREBANKS%", "Key has more banks stored on it than current number of banks. If you continue a new bank will be added."),
                                                                                     T.Get("%SETUP.NOSPACE%", "Not enough space"),
                                                                                     MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                                                    if(res!=DialogResult.OK)
                                                    {
                                                        retValue=RetInitDevice.NothingDone;
                                                        break;
                                                    }
                                                    
                                                }
                                                 if (Bank.AddBank(this.plugin.VarManager) < 0)
                                                     break;
                                            }                                            
                                            bFirst=true;
                                            // Removes the last banks until the count fits
                                            // MaxBanks, again asking once. For 5 banks and
                                            // MaxBanks 4, bank 4 is removed. Cancel stops with
                                            // NothingDone and the count unchanged.
                                            while(ConfigStore.Banks.Count > ConfigStore.MaxBanks)
                                            {
                                                if(bFirst)
                                                {
                                                    bFirst=false;
                                                    DialogResult res=MessageBox.Show(T.Get("%SETUP.KEYLESSBANKS%", "Key has stored on it less banks than current number of banks. If you continue last banks will be removed until reach a compatible number of banks."),
                                                                                     T.Get("%SETUP.TOOMUCHBANKS%", "Too much banks"),
                                                                                     MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                                                    if (res!=DialogResult.OK)
                                                    {
                                                        retValue=RetInitDevice.NothingDone;
                                                        break;
                                                    }
                                                }
                                                Bank.RemoveBank(ConfigStore.Banks.Count -1);
                                            }
                                            // UpdateView sees the changed bank count and rebuilds
                                            // the tabs before the banks are read.
                                            UpdateView();
                                        }
                                        else
                                        {
                                            bool bFirst=true;
                                            // When writing, banks are only trimmed to what the
                                            // target can hold; none are added.
                                            while(ConfigStore.Banks.Count > ConfigStore.MaxBanks)
                                            {
                                                if(bFirst)
                                                {
                                                    bFirst=false;
                                                    DialogResult res=MessageBox.Show(T.Get("%SETUP.KEYNOSPACE%", "Key has not enough space to store current number of banks. If you continue last banks will be removed until reach a compatible number of banks."),
                                                                                     T.Get("%SETUP.NOSPACE%", "Not enough space"),
                                                                                     MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                                                    if (res!=DialogResult.OK)
                                                    {
                                                        retValue=RetInitDevice.NothingDone;
                                                        break;
                                                    }
                                                }
                                                Bank.RemoveBank(ConfigStore.Banks.Count -1);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    MessageBox.Show(T.Get("%SETUP.UNSUPPORTEDFWVER%", "Unsupported firmware version"),
                                                    T.Get("%SETUP.UNSUPPORTEDFW%", "Unsupported Firmware"),
                                                    MessageBoxButtons.OK, MessageBoxIcon.Stop);
                                    retValue = RetInitDevice.Error;

                                }
                            }
                        }
                    }
                }
            }
            return retValue;

        }


        /// <summary>
        /// Loads a 2CF file into a new object, showing the wait cursor meanwhile and restoring the
        /// earlier cursor afterwards.
        /// </summary>
        private File2CF Get2CFQuick(string path2cf)
        {
            File2CF f2cFile=new File2CF();
            Cursor oldCursor=Cursor.Current;
            Cursor.Current=Cursors.WaitCursor;
            f2cFile.Load(path2cf);
            Cursor.Current=oldCursor;
            return f2cFile;

        }


		/// <summary>
		/// The menu has a Hide entry and an Unhide entry whose sub-items are the hidden categories,
		/// each tagged with the category name and shown by its translation or name. Hide is handled
		/// through menu_ItemClicked, and each Unhide sub-item through item_Click.
		/// </summary>
		private ContextMenuStrip SetupContextMenu(Dictionary<string, Category> categories)
		{
			CommissioningCommon.Util.LogIt(CommissioningCommon.Util.LogLevel.Debug,  
			"CommissioningDocument.SetupContextMenu categories.Count:{0}", categories.Count);
			ContextMenuStrip menu=new ContextMenuStrip();
			ToolStripMenuItem menuHide=new ToolStripMenuItem(T.Get("%SETUP.HIDE%", "Hide"));
			menuHide.Tag=MENUHIDE;
			ToolStripMenuItem menuHideUnhide=new ToolStripMenuItem(T.Get("%SETUP.UNHIDE%", "Unhide"));
			menuHideUnhide.Tag=MENUUNHIDE;

			foreach (Category cat in categories.Values)
			{
				if (cat.Hide)
				{
					string translation=plugin.VarManager.GetCategoryTranslation(cat.Name); 
					if (translation=="") 
						translation=cat.Name;
					ToolStripMenuItem item=new ToolStripMenuItem(translation);
					item.Tag=cat.Name;
					item.Click += new EventHandler(item_Click);
					menuHideUnhide.DropDownItems.Add(item);
				}
			}
			menu.Items.Add(menuHide);
			menu.Items.Add(menuHideUnhide);
			menu.ItemClicked+=new ToolStripItemClickedEventHandler(menu_ItemClicked);
			return menu;
		}


		/// <summary>
		/// Only the Hide tag acts here. It hides the right-clicked button, stores the hidden state
		/// in the VarManager and rebuilds the strip. When no button carries that name, the null
		/// check skips all of it.
		/// </summary>
		private void menu_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			CommissioningCommon.Util.LogIt(CommissioningCommon.Util.LogLevel.Debug,  "CommissioningDocument.menu_ItemClicked");
			switch(e.ClickedItem.Tag.ToString())
			{
				case MENUHIDE:
					ToolStripItem tsb=this.tsCategories.Items[currentClickedCategoryTab];
					if (tsb!=null)
					{
						tsb.Visible=false;
						plugin.VarManager.SetCategoryHide(currentClickedCategoryTab, true);
						InitCategories();
					}
					break;
			}
		}

		/// <summary>
		/// The sub-item's Tag is the category name, which is also the hidden button's Name. The
		/// button is shown, the state stored and the strip rebuilt, which also refreshes the Unhide
		/// list.
		/// </summary>
		private void item_Click(object sender, EventArgs e)
		{
			CommissioningCommon.Util.LogIt(CommissioningCommon.Util.LogLevel.Debug,  "CommissioningDocument.item_Click");
			ToolStripMenuItem item=(ToolStripMenuItem) sender;
			this.tsCategories.Items[item.Tag.ToString()].Visible=true;
			plugin.VarManager.SetCategoryHide(item.Tag.ToString(), false);
			InitCategories();
		}

		/// <summary>
		/// Saves the manager's values into the bank last shown. Callers run it before a write or a
		/// bank change so grid edits are not lost when banks are reloaded.
		/// </summary>
		public void UpdateBank()
		{
			if (lastSelectedIndex >= 0)
			{
				VarArray.GetFromVarManager(plugin.VarManager, ConfigStore.Banks[lastSelectedIndex], true, true);
			}
		}

        /// <summary>
        /// Applies each grid's defaults in key order and stops at the first grid that fails. The
        /// mesg variable is shared by reference across grids, and its contents are not used here.
        /// </summary>
        public bool ApplyDefaults()
        {
            string mesg = "";
            foreach (VarListCommissioningControl varlist in usrVarLists.Values)
            {
                if (!varlist.ApplyDefaults(ref mesg))
                    return false;
            }
            return true;    
        }

        /// <summary>
        /// Writes every bank to the key with no destination dialog and no CanWriteAll check;
        /// WriteAll also makes the key the configured destination.
        /// </summary>
        public bool WriteToKey()
        {
            return WriteAll(Config.Store.DataOption.Key);
        }
        #endregion
    }
}
