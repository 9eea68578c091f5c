/*
 * Hosts a device commissioning view inside the workbench: one tab per configuration bank, where
 * bank 0 holds the main variables and banks 1 to N hold the setups counted by ConfigStore.EasyObj.
 * Workbench page events whose NAME is "<plugin name>.Commissioning" drive loading, activation and
 * closing. Loading builds the bank tabs and starts a one-tick timer, which then runs the optional
 * initial read, asks for an access level and builds the category strip. Toolbox actions lead to
 * ReadAll, ReadOne, WriteAll and WriteOne. Each of these holds the shared working flag, opens the
 * connection through the InitDevice overloads, selects each bank's config set on the driver, and
 * disconnects when done.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;

using ObjectStore.state;
using GUIEngine.WorkBench;

using CommissioningPJEZ.Common;
using static CommissioningPJEZ.Config;
using CommissioningCommon;

namespace CommissioningPJEZ.Commissioning
{
	public class CommissioningDocument : System.Windows.Forms.Panel, GUIEngine.WorkBench.DocumentContainer.IDocumentView, IManagedDocument, CommissioningCommon.IModule, IReadWriteVariable
	{
		/// <summary>
		/// Result of InitDevice. Callers go on to transfer only on Ok. They treat InvalidCom and
		/// NothingDone as a finished operation that did nothing, and any other value as a failure.
		/// </summary>
		private enum RetInitDevice { Ok, InvalidCom, Error, ConnectedButError, NothingDone };
		/// <summary>
		/// Tag values on the two top-level context menu items, matched by menu_ItemClicked.
		/// </summary>
		private const string MENUHIDE = "HIDE";
		private const string MENUUNHIDE = "UNHIDE";

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Timer tmrDelay;
		private CommissioningPJEZ.Common.VarToolBoxRed usrVarToolBox;
		private System.Windows.Forms.ToolStrip tsCategories;
		/// <summary>
		/// Name of the category button last right-clicked, which is the target of the Hide menu
		/// item. It is set only for buttons tagged "locked" and reset to "" for any other button or
		/// the label.
		/// </summary>
		private string currentClickedCategoryTab = "";
		private System.Windows.Forms.TabControl tabPages;

		private PJEZPlugin plugin;
		/// <summary>
		/// Bank lists keyed by bank number, which equals the tab index. The dictionary is replaced
		/// by each InitUserControls call and stays null until the first one, which is why ExitDoc
		/// checks for null.
		/// </summary>
		private Dictionary<int, VarListCommissioningControl> usrVarLists;
		/// <summary>
		/// True while InitUserControls rebuilds the tabs. It stops tabPages_SelectedIndexChanged
		/// from reacting and makes UpdateView skip its bank-count check, so the rebuild cannot
		/// start itself again.
		/// </summary>
		private bool initializing = false;
		/// <summary>
		/// Reentrancy guard: ReadAll, ReadOne, WriteAll and WriteOne hold it for their whole run
		/// and return false at once if it is already set. IsWorking reports it.
		/// </summary>
		private bool working = false;
		private bool isOnClose = false;
		/// <summary>
		/// Single connection over the plugin driver. InitDevice opens it for each operation, and
		/// the operation closes it before returning.
		/// </summary>
		private SyncConnection connection;
		/// <summary>
		/// Notification id for min/max problems. ReadSingleBank posts empty text under it before
		/// checking, and FixOutOfRange posts its messages under the same id.
		/// </summary>
		private string INVALIDMINMAXID = "InvalidMinMaxID";
		/// <summary>
		/// Makes the first category click refill the table even when the filter already matches the
		/// clicked button.
		/// </summary>
		private bool first = true;
		/// <summary>
		/// Tab whose list thread is aborted on the next tab change; -1 means there is none.
		/// </summary>
		private int lastSelectedIndex = -1;
		/// <summary>
		/// PageLoaded can arrive more than once for this page; this flag lets
		/// CommissioningDocument_Load do its work only once.
		/// </summary>
		private bool alreadyLoaded = false;

      /// <summary>
      /// Clean up any resources being used.
      /// </summary>
      protected override void Dispose(bool disposing)
      {
         if (disposing && (components != null))
         {
            components.Dispose();
         }
         base.Dispose( disposing );
      }


		/// <summary>
		/// Docking follows reverse add order. Because tabPages is added first, its Fill dock takes
		/// what is left between the Top toolbox and the Bottom category strip.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.tmrDelay = new System.Windows.Forms.Timer(this.components);
			this.tsCategories = new System.Windows.Forms.ToolStrip();
			this.usrVarToolBox = new CommissioningPJEZ.Common.VarToolBoxRed();
			this.tabPages = new System.Windows.Forms.TabControl();
			this.SuspendLayout();
			// 
			// tmrDelay
			// 
			this.tmrDelay.Interval = 1;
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
			this.usrVarToolBox.Dock = System.Windows.Forms.DockStyle.Top;
			this.usrVarToolBox.Location = new System.Drawing.Point(0, 0);
			this.usrVarToolBox.Name = "usrVarToolBox";
			this.usrVarToolBox.SetNr = 0;
			this.usrVarToolBox.Size = new System.Drawing.Size(844, 29);
			this.usrVarToolBox.TabIndex = 4;
			this.usrVarToolBox.VarManager = null;
			this.usrVarToolBox.OnChangedFilter += new CommissioningPJEZ.Common.OnChangedFilterDelegate(this.usrVarToolBox_OnChangedFilter);
			this.usrVarToolBox.OnAction += new CommissioningPJEZ.Common.OnActionDelegate(this.usrVarToolBox_OnAction);
			// 
			// tabPages
			// 
			this.tabPages.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabPages.Location = new System.Drawing.Point(0, 29);
			this.tabPages.Name = "tabPages";
			this.tabPages.SelectedIndex = 0;
			this.tabPages.Size = new System.Drawing.Size(844, 414);
			this.tabPages.TabIndex = 3;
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

		/// <summary>
		/// The plugin must be a PJEZPlugin, because the cast fails otherwise. The connection is
		/// built before InitializeComponent and before the workbench event subscriptions that
		/// ExitDoc later removes.
		/// </summary>
		public CommissioningDocument(Plugin.IPluginInterface plugin)
		{
			Util.LogIt(Util.LogLevel.FunctionName, "CommissioningDocument Created");
			if( this.DesignMode )
				return;
			this.plugin = (PJEZPlugin)plugin;
			connection = new SyncConnection(this.plugin.Driver);
			InitializeComponent();
			// These container events fire for every page, so each handler compares the NAME
			// parameter with "<plugin name>.Commissioning" before acting.
			plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageChanged += new GUIEngine.WorkBench.DocumentContainer.EventPageChangedDelegate( DocumentContainer_PageChanged);
			plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageCloseRequest += new GUIEngine.WorkBench.DocumentContainer.EventPageCloseRequestDelegate( DocumentContainer_PageCloseRequest );
			plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageLoaded += new GUIEngine.WorkBench.DocumentContainer.EventPageLoadedDelegate( DocumentContainer_PageLoaded );
		}

		/// <summary>
		/// On activation of this page, switches the plugin menu to the setup menu. Any exception
		/// from that call is dropped so page switching goes on.
		/// </summary>
		private void DocumentContainer_PageChanged( object sender, IEventElementParams otherElements )
		{
			string name = (string)otherElements["NAME"];
			if ( plugin.Name + "." + this.DocName == name )
			{
				try
				{
					CommissioningDocument_Activated(sender);
				}
				catch
				{
				}
			}
		}

      /// <summary>
      /// Runs ExitDoc for this page's close request. The cancel arguments are passed along but
      /// never used, so the close is not vetoed here.
      /// </summary>
      private void DocumentContainer_PageCloseRequest(object sender, GUIEngine.WorkBench.ControlEventArgs.ITabControlCancelEventArgs e, IEventElementParams otherElements)
      {
         string name = (string)otherElements["NAME"];
         if (plugin.Name + "." + DocName == name)
            CommissioningDocument_FormClosing(sender, e);
      }

      private void DocumentContainer_PageLoaded(IEventElementParams otherElements)
      {
         string name = (string)otherElements["NAME"];
         if (plugin.Name + "." + DocName == name)
            CommissioningDocument_Load();
      }

		#region IDocumentView Members

      /// <summary>
      /// Explicit IDocumentView member that maps straight onto the panel's own Control.Visible.
      /// </summary>
      bool GUIEngine.WorkBench.DocumentContainer.IDocumentView.Visible
      {
         get
         {
            return Visible;
         }
         set
         {
            Visible = value;
         }
      }

		#endregion

		#region IManagedDocument Members

		public GUIEngine.IGUIEngine SetGUIEngine
		{ set { throw new Exception("The method or operation is not implemented."); } }
		public object MdiParent { get { return null; } set { } }
		public object InnerForm { get { return this; } }
		public int DocType { get { throw new Exception("The method or operation is not implemented."); } }
		public string DocName { get { return "Commissioning"; } }
		/// <summary>
		/// Always reports the document as modified, and the setter ignores its value.
		/// </summary>
		public bool Modified { get { return true; } set { } }
		public string FileName { get { throw new Exception("The method or operation is not implemented."); } set { throw new Exception("The method or operation is not implemented."); } }
		public GenericItemReference ItemReference { get { throw new Exception("The method or operation is not implemented."); } set { throw new Exception("The method or operation is not implemented."); } }

		/// <summary>
		/// Returns true when the workbench may go on closing. Yes saves through Save2CW, but only
		/// when a model is selected and the firmware was not changed by the user; otherwise it
		/// warns and refuses. No closes without saving. Cancel, or any other result, refuses.
		/// isOnClose is set at the start and stays true only when the method returns true.
		/// </summary>
		public bool ApplicativeClose(bool onClose)
		{
			Util.LogIt(Util.LogLevel.Information, "CommissioningDocument ApplicativeClose OnClose:{0}", onClose.ToString());
			isOnClose = true;
			DialogResult res = MessageBox.Show( T.Get( "%FILEMANAGEMENT.SAVEBEFOREEXIT%", "Save project before exit?" ),
				T.Get( "%FILEMANAGEMENT.SAVEPROJECT%", "Save project" ),
				MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question );
			switch (res)
			{
				case DialogResult.Yes:
					if( (ConfigStore.ModelName == "") || ConfigStore.UserChangedFW )
					{
						MessageBox.Show( T.Get( "%PLUGIN.SELECTMODELBEFORESAVE%", "No model has been selected or release firmware was changed. Please select a model before to save project" ),
							T.Get( "%PLUGIN.SELECTMODELBEFORESAVETITLE%", "Select model before save" ),
							MessageBoxButtons.OK, MessageBoxIcon.Hand );
						isOnClose = false;
						return false;
					}
					plugin.Save2CW(false);
					return true;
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

		public bool IsOnClose { get { return isOnClose; } }

      public bool IsOnCancelClose
      {
       get { return false;}
       }

		public void ResetClosingStatus() { }
		public bool CanClose() { return true; }
		/// <summary>
		/// ExitDoc detaches from the workbench and removes the setup page before the panel is
		/// disposed, so the panel must not be used after this call.
		/// </summary>
		public void Close()
		{
			Util.LogIt(Util.LogLevel.Information, "CommissioningDocument Close");
			ExitDoc();
			Dispose( true );
		}

		#endregion

		#region IModule Members
		/// <summary>
		/// Applies the access level again, which can prompt for a password. If the prompt is
		/// declined, SetAccessLevel has already called Close and the categories are not rebuilt.
		/// The selected bank's table is then refilled.
		/// </summary>
		public void UpdateWorkspace()
		{
			Util.LogIt(Util.LogLevel.Information, "CommissioningDocument.UpdateWorkspace");
			if( SetAccessLevel() )
				InitCategories();
			if( tabPages.SelectedIndex >= 0 )
				usrVarLists[tabPages.SelectedIndex].FillTable();
		}

		public void UpdateUserRight()
		{
			Util.LogIt(Util.LogLevel.Information, "CommissioningDocument.UpdateUserRight");
			// Categories are rebuilt first, because the visible categories and the filter click
			// depend on the current rights.
			InitCategories();
			UpdateView();
		}

		public void EnableHelp( CommissioningCommon.Help help )
		{
			Util.LogIt(Util.LogLevel.Information, "CommissioningDocument.EnableHelp");
			help.EnablePanelHelp( this );
		}

		/// <summary>
		/// Rebuilds all tabs when the bank count no longer matches setups + 1. For example, with 3
		/// setups there must be 4 lists, so a stale count of 3 forces InitUserControls. Otherwise
		/// it keeps the selected list and the toolbox on the selected bank's number. While
		/// initializing, it always takes the second branch, which is how InitUserControls can call
		/// it without starting itself again.
		/// </summary>
		public void UpdateView()
		{
			Util.LogIt(Util.LogLevel.Verbose, "CommissioningDocument.UpdateView");
			if( (!initializing) && (usrVarLists.Count != Config.ConfigStore.EasyObj.GetSetupCount() + 1) )
				InitUserControls();
			else
			{
				int key = tabPages.SelectedIndex;
				// Min/max limits of the main variables are recomputed only when bank 0 is shown.
				if( key == 0 )
					plugin.VarManager.UpdateMinMax();
				usrVarLists[key].SetNr = key;
				usrVarToolBox.SetNr = key;
			}

			if( tabPages.SelectedIndex >= 0 )
				usrVarLists[tabPages.SelectedIndex].FillTable();
		}

		public void DisableFunctionality( Services services ) {}
		public bool IsWorking() { return working; }
		public bool[] ColsHidden { get{ return null; } set{} }
		#endregion

		#region IReadWriteVariable Members
		public void UpdateFromOT(){}
		/// <summary>
		/// Both calls go through the toolbox action handler, so they get the same checks, button
		/// handling and error messages as the toolbox buttons.
		/// </summary>
		public void ReadVars(){ usrVarToolBox_OnAction( VarToolBoxRed.Actions.ReadAll ); }
		public void WriteVars(){ usrVarToolBox_OnAction( VarToolBoxRed.Actions.WriteAll ); }
		public void UpdateVars(){}
		#endregion

		# region Private methods
		/// <summary>
		/// Runs once. If the variable manager cannot be set up, the document closes itself. The
		/// rest of the setup is left to tmrDelay_Tick so it runs after the page has finished
		/// loading.
		/// </summary>
		private void CommissioningDocument_Load()
		{
			if( alreadyLoaded )
				return;
			Util.LogIt(Util.LogLevel.Debug, "CommissioningDocument_Load");
			if( DesignMode )
				return;
			if( !plugin.InitVarManager(false, false) )
			{
				this.Close();
				return;
			}

			InitUserControls();
			alreadyLoaded = true;
			tmrDelay.Start();
		}

		private void CommissioningDocument_Activated( Object sender )
		{
			plugin.SetMenu( PJEZPlugin.Win.Setup );
		}

		/// <summary>
		/// Aborts the selected list's thread before any device read. NeedReadAll is cleared only
		/// when ReadAll succeeds, while SetFunctionalities runs whether or not the read worked. If
		/// the access-level prompt is declined, the view is not refreshed.
		/// </summary>
		private void tmrDelay_Tick(object sender, System.EventArgs e)
		{
			Util.LogIt(Util.LogLevel.Debug, "CommissioningDocument.tmrDelay_Tick");
			tmrDelay.Stop();
			usrVarLists[tabPages.SelectedIndex].AbortThread();
			if( ConfigStore.NeedReadAll )
			{
				// Operazione riuscita se restituisce true
				if( ReadAll() )
					ConfigStore.NeedReadAll = false;
				else // Messaggio di errore IAmlost, l'utente non sa come rimediare. E' un errore di comunicazione.
				{
					MessageBox.Show( T.Get( "%SETUP.ERROR_READING%", "Errors occurred during reading operation. Not all variable could have been read." ),
						T.Get( "%SETUP.READ_ERROR%", "Error reading" ),
						MessageBoxButtons.OK, MessageBoxIcon.Hand );
				}
				plugin.SetFunctionalities();
			}
			if( SetAccessLevel() )
				InitCategories();
			else
				return;
			ResumeLayout( false );
			UpdateView();
			if( !ConfigStore.ConfigurationAlreadyRead )
			{
				// The prompt text is set only for a Key data source; other sources show the
				// question with empty text.
				string txt = "";
				if( ConfigStore.DataSource == Store.DataSourceOption.Key )
					txt = T.Get( "%COMMON.KEYMUSTBEREAD%", "Key not already read. Read it now?" );
				DialogResult res = MessageBox.Show( txt, "",
					MessageBoxButtons.YesNo, MessageBoxIcon.Warning );
				// Yes sends the ReadAll action, with its own checks and messages, instead of
				// calling ReadAll directly.
				if( res == DialogResult.Yes )
					usrVarToolBox_OnAction( VarToolBoxRed.Actions.ReadAll );
			}
		}

		private void usrVarToolBox_OnChangedFilter()
		{
			Util.LogIt(Util.LogLevel.Debug, "CommissioningDocument.usrVarFilter_OnChangedFilter");
			int key = tabPages.SelectedIndex;
			usrVarLists[key].FillTable();
		}

		private void usrVarList_OnSelectedVariable(VariableData var)
		{
			Util.LogIt(Util.LogLevel.Debug, "CommissioningDocument.usrVarList_OnSelectedVariable Var:{0}", var.ToString());
		}

		private void usrVarList_OnModifiedVariable(VariableData var)
		{
			Util.LogIt(Util.LogLevel.Debug, "CommissioningDocument.usrVarList_OnModifiedVariable Var:{0}", var.ToString());
		}

		/// <summary>
		/// Rechecks min/max in every bank's list, not only the one shown.
		/// </summary>
		private void usrVarList_OnEasyConfigurationChanged()
		{
			Util.LogIt(Util.LogLevel.Debug, "CommissioningDocument.usrVarList_OnEasyConfigurationChanged");
			foreach( VarListCommissioningControl list in usrVarLists.Values )
				list.CheckMinMax();
		}

		/// <summary>
		/// Only buttons tagged "locked" become Hide targets; InitCategories puts that tag on
		/// non-erasable categories. Right-clicking the All button or an erasable category clears
		/// the target, so Hide then finds no item and does nothing.
		/// </summary>
		private void button_MouseDown( object sender, System.Windows.Forms.MouseEventArgs e )
		{
			if( e.Button == System.Windows.Forms.MouseButtons.Right )
			{
				ToolStripButton btn = (ToolStripButton)sender;
				if( btn.Tag.ToString() != "" )
				{
					currentClickedCategoryTab = btn.Name;
					return;
				}
				currentClickedCategoryTab = "";
			}
		}

		private void lbl_MouseDown( object sender, System.Windows.Forms.MouseEventArgs e )
		{
			if( e.Button == System.Windows.Forms.MouseButtons.Right )
				currentClickedCategoryTab = "";
		}

		/// <summary>
		/// The All button has an empty Name and clears the category filter; any other button
		/// filters on its Name, which is the category key. The table is refilled only when the
		/// filter actually changes or on the very first click. After that, only the clicked button
		/// is left checked, so the buttons act like radio buttons.
		/// </summary>
		private void button_Click(object sender, System.EventArgs e)
		{
			ToolStripButton btn = (ToolStripButton)sender;
			if( btn.Name.ToString() == "" )
			{
				if( (plugin.VarManager.CurrentFilter.Category != "") || first )
				{
					plugin.VarManager.CurrentFilter.Category = "";
					if( tabPages.SelectedIndex >= 0 )
						usrVarLists[tabPages.SelectedIndex].FillTable();
				}
			}
			else if( (plugin.VarManager.CurrentFilter.Category != btn.Name) | first )
			{
				plugin.VarManager.CurrentFilter.Category = btn.Name;
				if( tabPages.SelectedIndex >= 0 )
					usrVarLists[tabPages.SelectedIndex].FillTable();
			}
			foreach( ToolStripItem itm in tsCategories.Items )
			{
				ToolStripButton tc = itm as ToolStripButton;
				if( tc != null )
					tc.Checked = false;
			}
			btn.Checked = true;
			first = false;
		}

      private void CommissioningDocument_FormClosing(object sender, GUIEngine.WorkBench.ControlEventArgs.ITabControlCancelEventArgs e)
      {
         ExitDoc();
      }

		/// <summary>
		/// Ignored while tabs are rebuilt. Otherwise it aborts the previous tab's list thread,
		/// points the toolbox at the new bank and refreshes the view. The category strip is enabled
		/// only on bank 0.
		/// </summary>
		private void tabPages_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if( !initializing )
			{
				if( lastSelectedIndex >= 0 )
				{
					int key = lastSelectedIndex;
					usrVarLists[key].AbortThread();
				}
				usrVarToolBox.SetNr = tabPages.SelectedIndex;
				usrVarToolBox.UpdateControl();
				lastSelectedIndex = tabPages.SelectedIndex;

				if( tabPages.SelectedIndex > 0 )
					tsCategories.Enabled = false;
				else
					tsCategories.Enabled = true;

				UpdateView();
			}
		}

		/// <summary>
		/// BankAdd and BankRemove change the number of banks, so the tabs are rebuilt; BankCopy and
		/// SetupApply only refresh. Read and write actions disable the toolbox buttons during the
		/// transfer, then select the remembered tab again and re-enable the buttons through
		/// adjustUserButtons. A read can rebuild the tabs through UpdateView, which can change the
		/// selection.
		/// </summary>
		private void usrVarToolBox_OnAction( VarToolBoxRed.Actions action )
		{
			switch(action)
			{
				case VarToolBoxRed.Actions.BankAdd:
				case VarToolBoxRed.Actions.BankRemove:
					InitUserControls();
					break;
				case VarToolBoxRed.Actions.BankCopy:
				case VarToolBoxRed.Actions.SetupApply:
					UpdateView();
					break;
				case VarToolBoxRed.Actions.ReadAll:
					if( tabPages.SelectedIndex >= 0 )
					{
						if( CanReadAll() )
						{
							usrVarToolBox.EnableWriteCurrent(false);
							usrVarToolBox.EnableRead(false);
							int key = tabPages.SelectedIndex;
							if( !ReadAll() )
							{
								MessageBox.Show( T.Get( "%SETUP.ERROR_READING%", "Errors occurred during reading operation. Not all variable could have been read." ),
									T.Get( "%SETUP.READ_ERROR%", "Error reading" ),
									MessageBoxButtons.OK, MessageBoxIcon.Hand );
							}
							// With -1 stored, the selection change that follows aborts no thread
							// on an index kept from before the read.
							lastSelectedIndex = -1;
							tabPages.SelectedIndex = key;
							adjustUserButtons();
							UpdateView();
						}
					}
					break;
				case VarToolBoxRed.Actions.ReadCurrent:
					if( tabPages.SelectedIndex >= 0 )
					{
						if( CanReadSingle(tabPages.SelectedIndex) )
						{
							usrVarToolBox.EnableWriteCurrent(false);
							usrVarToolBox.EnableRead(false);
							int key = tabPages.SelectedIndex;
							if( !ReadOne() )
							{
								MessageBox.Show( T.Get( "%SETUP.ERROR_READING%", "Errors occurred during reading operation. Not all variable could have been read." ),
									T.Get( "%SETUP.READ_ERROR%", "Error reading" ),
									MessageBoxButtons.OK, MessageBoxIcon.Hand );
							}
							tabPages.SelectedIndex = key;
							adjustUserButtons();
							UpdateView();
						}
					}
					break;
				case VarToolBoxRed.Actions.WriteAll:
					// Writes go to ConfigStore.DataDestination, while reads come from
					// ConfigStore.DataSource.
					Store.DataDestinationOption opt = ConfigStore.DataDestination;
					if( tabPages.SelectedIndex >= 0 )
					{
						if( CanWriteAll(opt) )
						{
							usrVarToolBox.EnableWriteCurrent(false);
							usrVarToolBox.EnableRead(false);
							int key = tabPages.SelectedIndex;
							if( !WriteAll(opt) )
							{
								MessageBox.Show( T.Get( "%SETUP.ERROR_WRITING%", "Errors occurred during reading operation. Not all variable could have been read." ),
									T.Get( "%SETUP.WRITE_ERROR%", "Error reading" ),
									MessageBoxButtons.OK, MessageBoxIcon.Hand );
							}
							tabPages.SelectedIndex = key;
							adjustUserButtons();
							UpdateView();
						}
					}
					break;
				case VarToolBoxRed.Actions.WriteCurrent:
					Store.DataDestinationOption opt2 = ConfigStore.DataDestination;
					if( tabPages.SelectedIndex >= 0 )
					{
						if( CanWriteSingle(tabPages.SelectedIndex, opt2) )
						{
							usrVarToolBox.EnableWriteCurrent(false);
							usrVarToolBox.EnableRead(false);
							int key = tabPages.SelectedIndex;
							if( !WriteOne(opt2) )
							{
								MessageBox.Show( T.Get( "%SETUP.ERROR_WRITING%", "Errors occurred during reading operation. Not all variable could have been read." ),
									T.Get( "%SETUP.WRITE_ERROR%", "Error reading" ),
									MessageBoxButtons.OK, MessageBoxIcon.Hand );
							}
							tabPages.SelectedIndex = key;
							adjustUserButtons();
							UpdateView();
						}
					}
					break;
			}
		}

		/// <summary>
		/// Creates setups + 1 lists. With GetSetupCount() = 3 this gives tabs "Bank 0" to "Bank 3"
		/// and keys 0 to 3, each list working on the set with its own number. The read button and
		/// its "Read from"/"Write to" texts depend on the data source; only a Key source enables
		/// reading and names the target. FirmWare is made editable again in the property grid.
		/// </summary>
		private void InitUserControls()
		{
			Util.LogIt(Util.LogLevel.Debug, "CommissioningDocument.InitUserControls");
			initializing = true;
			usrVarToolBox.VarManager = plugin.VarManager;

			// A new dictionary is made each time, so lists from an earlier build are dropped
			// together with their cleared tab pages.
			usrVarLists = new Dictionary<int, VarListCommissioningControl>();
			if( tabPages.TabCount > 0 )
				tabPages.TabPages.Clear();
			for( int i = 0; i < ConfigStore.EasyObj.GetSetupCount() + 1; i++ )
			{
				VarListCommissioningControl varList = new VarListCommissioningControl();
				varList.Dock = System.Windows.Forms.DockStyle.Fill;
				varList.VarManager = plugin.VarManager;
				varList.Plugin = plugin;
				varList.EditInLine = true;
				varList.SetNr = i;
				varList.OnSelectedVariable += new VarListCommissioningControl.OnSelectedVariableDelegate( usrVarList_OnSelectedVariable );
				varList.OnModifiedVariable += new VarListCommissioningControl.OnModifiedVariableDelegate( usrVarList_OnModifiedVariable );
				varList.OnEasyConfigurationChanged += new VarListCommissioningControl.OnEasyConfigurationChangedDelegate( usrVarList_OnEasyConfigurationChanged );
				TabPage page = new TabPage( T.Get("%SETUP.BANK%", "Bank") + " " + i );
				tabPages.TabPages.Add( page );
				usrVarLists.Add(i, varList);
				tabPages.TabPages[i].Controls.Add( usrVarLists[i] );
			}

			// Selection starts on bank 0, the main variables.
			lastSelectedIndex = 0;
			UpdateView();
			// Removing the handler before adding it keeps a single subscription however many times
			// the tabs are rebuilt.
			tabPages.SelectedIndexChanged -= new System.EventHandler(this.tabPages_SelectedIndexChanged);
			tabPages.SelectedIndexChanged += new System.EventHandler(this.tabPages_SelectedIndexChanged);

			usrVarToolBox.UpdateControl();
			usrVarToolBox.EnableWriteCurrent( true );
			string operation = "";
			switch( ConfigStore.DataSource )
			{
				case Store.DataSourceOption.None:
					usrVarToolBox.EnableRead( false );
					break;
				case Store.DataSourceOption.Model:
					usrVarToolBox.EnableRead( false );
					break;
				case Store.DataSourceOption.Key:
					usrVarToolBox.EnableRead( true );
					operation = T.Get( "%SETUP.KEY%", "Key" );
					break;
			}
			usrVarToolBox.ReadText = T.Get("%SETUP.READFROM%", "Read from {0}", operation);
			usrVarToolBox.WriteText = T.Get("%SETUP.WRITETO%", "Write to {0}", operation);
         plugin.PropertyGrid.SetPropertyReadOnly( "FirmWare", false );
			initializing = false;
		}

		/// <summary>
		/// Same button setup as the end of InitUserControls, but without touching the read and
		/// write texts.
		/// </summary>
		private void adjustUserButtons()
		{
			usrVarToolBox.EnableWriteCurrent( true );
			switch( ConfigStore.DataSource )
			{
				case Store.DataSourceOption.None:
					usrVarToolBox.EnableRead( false );
					break;
				case Store.DataSourceOption.Model:
					usrVarToolBox.EnableRead( false );
					break;
				case Store.DataSourceOption.Key:
					usrVarToolBox.EnableRead( true );
					break;
			}
		}

		/// <summary>
		/// Builds the strip in a fixed layout: the label at index 0, All at index 1, then one
		/// button per category. Each category button has Name set to the category key, so keyed
		/// lookups find it; its text is the translation when there is one; hidden categories are
		/// invisible. The context menu is rebuilt too. Last, it clicks the current category's
		/// button if that category is not hidden, and otherwise it clicks All.
		/// </summary>
		private void InitCategories()
		{
			Util.LogIt(Util.LogLevel.Debug, "CommissioningDocument.InitCategories");
			tsCategories.Items.Clear();
			ToolStripLabel lbl = new ToolStripLabel( " " + T.Get( "%SETUP.CATEGORIES%", "Categories :" ) );
			lbl.ForeColor = Color.DarkBlue;
			lbl.MouseDown += new MouseEventHandler(this.lbl_MouseDown);
			tsCategories.Items.Add( lbl );

			ToolStripButton button = new ToolStripButton( T.Get( "%SETUP.ALL%", "All" ) );
			button.Tag = "";
			button.Click += new System.EventHandler(this.button_Click);
			button.MouseDown += new System.Windows.Forms.MouseEventHandler(this.button_MouseDown);
			tsCategories.Items.Add( button );
			Dictionary<string, Category> categories = null;
			categories = plugin.VarManager.GetCategories();
			foreach( string strCategory in categories.Keys )
			{
				ToolStripButton btn = new ToolStripButton( strCategory );
				if( !categories[strCategory].Erasable )
					btn.Tag = "locked";
				else
					btn.Tag = "";
				btn.Name = strCategory;
				string txt = plugin.VarManager.GetCategoryTranslation( strCategory );
				if( txt != "" )
					btn.Text = txt;
				else
					btn.Text = strCategory;
				btn.Visible = !categories[strCategory].Hide;
				btn.Click += new System.EventHandler(this.button_Click);
				btn.MouseDown += new System.Windows.Forms.MouseEventHandler(this.button_MouseDown);
				tsCategories.Items.Add( btn );
			}
			ContextMenuStrip menu = SetupContextMenu( categories );
			tsCategories.ContextMenuStrip = menu;
			if( (plugin.VarManager.CurrentFilter.Category != "") &&
				!plugin.VarManager.GetCategories()[plugin.VarManager.CurrentFilter.Category].Hide )
				tsCategories.Items[plugin.VarManager.CurrentFilter.Category].PerformClick();
			else if( tsCategories.Items.Count > 0 )
				tsCategories.Items[1].PerformClick();
		}

		/// <summary>
		/// A negative UserAccessLevel means no level has been chosen yet, so the password dialog is
		/// shown. OK stores the chosen level in both the variable manager and ConfigStore. Anything
		/// else closes the document and returns false. A level that is already set is just copied
		/// to the variable manager.
		/// </summary>
		private bool SetAccessLevel()
		{
			Util.LogIt(Util.LogLevel.Debug, "CommissioningDocument.SetAccessLevel");
			bool ret = false;
			if( ConfigStore.UserAccessLevel < 0 )
			{
				InputPassword input = new InputPassword();
				input.RightsList = plugin.VarManager.GetAccessLevels();
				input.ShowDialog();
				if( input.DialogResult == System.Windows.Forms.DialogResult.OK)
				{
					plugin.VarManager.AccessLevel = input.AccessLevel;
					ConfigStore.UserAccessLevel = input.AccessLevel;
					ret = true;
				}
				else
				{
					ret = false;
					Close();
				}
			}
			else
			{
				plugin.VarManager.AccessLevel = ConfigStore.UserAccessLevel;
				ret = true;
			}
			return ret;
		}

		/// <summary>
		/// Lets each bank list finish its own close work and removes the three workbench handlers;
		/// new delegates on the same method and target unsubscribe the originals. It then removes
		/// the "&lt;Context&gt;.Setup" page from the container.
		/// </summary>
		private void ExitDoc()
		{
			Util.LogIt(Util.LogLevel.Debug, "CommissioningDocument.ExitDoc");
			if( usrVarLists != null )
				foreach( VarListCommissioningControl list in usrVarLists.Values )
					list.BeforeCloseOperations();
			plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageChanged -= new GUIEngine.WorkBench.DocumentContainer.EventPageChangedDelegate(this.DocumentContainer_PageChanged);
         plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageCloseRequest -= new GUIEngine.WorkBench.DocumentContainer.EventPageCloseRequestDelegate(this.DocumentContainer_PageCloseRequest );
			plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageLoaded -= new GUIEngine.WorkBench.DocumentContainer.EventPageLoadedDelegate( this.DocumentContainer_PageLoaded );
			plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.Remove( plugin.Context, plugin.Context + ".Setup" );
  		}

		/// <summary>
		/// Selects the bank's config set on the driver first, and any nonzero driver result fails
		/// the read. Bank 0 reads the main variables and counts as read only when the checksum also
		/// verifies. Setup banks read their set variables. A negative key returns false.
		/// </summary>
		private bool ReadSingleBank( int key )
		{
			Util.LogIt(Util.LogLevel.Debug, "CommissioningDocument.ReadSingleBank Key:{0}", key.ToString());
			bool ret = false;

			if( key == 0 )
			{
				// Set the correct page for reading normal variables
				ushort retVal = plugin.Driver.Set_Current_ConfigSet(0);
				if( retVal != 0 )
					return false;
				if( usrVarLists[key].ReadVars() )
				{
					// now check if all are not out of Min/Max interval. In such case ask for user to set a new value.

					// Keep on doing this until there are no more errors
					// This is needed because fixing could break something else
					if( (plugin.Driver.ReadAndVerifyChecksum() == 0) )
					{
						plugin.VarManager.UpdateMinMax();
						bool escape = false;
						plugin.Notification("", INVALIDMINMAXID);
						List<string> outofrange;
						do
						{
							outofrange = plugin.VarManager.CheckMinMax(null);
							foreach( string varname in outofrange )
							{
								if( !FixOutOfRange(varname) )
									escape = true;
							}
						}
						while( (outofrange.Count > 0) && (!escape) );
						ret = true;
					}
				}
			}
			else if( key >= 1 )
			{
				// Set the correct page for reading normal variables
				ushort retVal = plugin.Driver.Set_Current_ConfigSet((byte)(key));
				if( retVal != 0 )
					return false;
				if( usrVarLists[key].ReadSetVars() )
				{
					// now check if all are not out of Min/Max interval. In such case ask for user to set a new value.
					Easy obj = ConfigStore.EasyObj;
					bool escape = false;
					plugin.Notification("", INVALIDMINMAXID);
					List<string> outofrange;
					do
					{
						// Here FixEasyOutOfRange returns true for every variable, so this loop
						// ends only when the check finds nothing out of range.
						outofrange = obj.CheckMinMaxSetup(key, plugin.VarManager, false); // force = false (non cambio attributi visibilità)
						foreach( string varname in outofrange )
						{
							if( !FixEasyOutOfRange( key, varname ) )
								escape = true;
						}
					}
					while( (outofrange.Count > 0) && (!escape) );
					ret = true;
				}
			}
			return ret;
		}

      /// <summary>
      /// Esegue il fix di una variabile A1 + A2 fuori Min/Max.
      /// In questo tipo di variabili, Min/Max possono riferirsi ad altre variabili
      /// </summary>
      /// <param name="varName">Nome variabile</param>
      /// <returns>true = Fix corretto</returns>
      private bool FixOutOfRange(string varName)
      {
			Util.LogIt(Util.LogLevel.Debug, "CommissioningDocument.FixOutOfRange VarName:{0}", varName);
			VariableData var = plugin.VarManager.GetVarData(varName);
			// The range counts as valid when Max - Min >= 0. For example, Min 10 and Max 5 give
			// -5, so no dialog is shown and the invalid limits are reported instead. After the
			// dialog, the method returns true whether or not the user changed the value.
			if( var.Max - var.Min >= 0)
			{
				VarEditMinMax edit = new VarEditMinMax();
				edit.StartPosition = FormStartPosition.CenterScreen;
				edit.Variable = var;
				edit.VarManager = plugin.VarManager;
				edit.UpdateVarAfterEdit = true;
				edit.ShowDialog();
				return true; // Fix corretto
			}
			else
			{
				plugin.Notification(
					T.Get( "%SETUP.INVALIDMINMAX%", "Variable {0} has invalid min/max and will not be fixed. Value = {1} Min = {2} Max = {3}",
					varName, plugin.VarManager.VarToShow(var, true, var.ReadValue), plugin.VarManager.VarToShow(var, true, (int)var.Min), plugin.VarManager.VarToShow(var, true, (int)var.Max) ),
					INVALIDMINMAXID);
				Util.LogIt(Util.LogLevel.Error, "CommissioningDocument.FixOutOfRange - Invalid min/max");
			}
			return false; // Non è stato fatto il Fix
		}

      /// <summary>
      /// Esegue il fix di una variabile Easy fuori Min/Max.
      /// In questo tipo di variabili, Min/Max appartengono a variabili e fisse e attributi
      /// </summary>
      /// <param name="varName">Nome variabile</param>
      /// <returns>true = Fix corretto</returns>
      private bool FixEasyOutOfRange(int set, string varName)
      {
			// The editor gets the setup's stored value, and also the stored values of the
			// variables named by MinRifName and MaxRifName when those are setup variables too.
			// Because the dialog does not update the variable, its result is written back into the
			// setup with SetSetupVariableW. The min out value is overwritten by each call and not
			// used.
			Util.LogIt(Util.LogLevel.Debug, "CommissioningDocument.FixEasyOutOfRange set:{0} VarName:{1}", set.ToString(), varName);
			VarEditMinMax edit = new VarEditMinMax();
			Easy obj = ConfigStore.EasyObj;
			int min, val;
			obj.GetSetupVariable(set, obj.EasyConf.GetIndex(varName), out min, out val);
			edit.AltVal = val;
			VariableData var = plugin.VarManager.GetVarData(varName);
			edit.Variable = var;
			if( (var.MinRifName != "") && (obj.EasyConf.Contains(var.MinRifName)) )
			{
				int smi;
				obj.GetSetupVariable(set, obj.EasyConf.GetIndex(var.MinRifName), out min, out smi);
				edit.AltMin = smi;
			}
			if( (var.MaxRifName != "") && (obj.EasyConf.Contains(var.MaxRifName)) )
			{
				int sma;
				obj.GetSetupVariable(set, obj.EasyConf.GetIndex(var.MaxRifName), out min, out sma);
				edit.AltMax = sma;
			}
			edit.VarManager = plugin.VarManager;
			edit.UpdateVarAfterEdit = false;
			edit.StartPosition = FormStartPosition.CenterParent;
			edit.ShowDialog();
			val = edit.Value;
			obj.SetSetupVariableW(set, obj.EasyConf.GetIndex(varName), val);
			return true; // Fix corretto
		}

		/// <summary>
		/// Mirrors ReadSingleBank: it selects the bank's config set, then writes the main variables
		/// for bank 0 or the set variables for banks 1 and up. Any nonzero driver result, or a
		/// negative key, gives false.
		/// </summary>
		private bool WriteSingleSet( int key, Store.DataDestinationOption dest )
		{
			Util.LogIt(Util.LogLevel.Debug, "CommissioningDocument.WriteSingleSet Key:{0} Dest:{1}", key.ToString(), dest.ToString());
			bool ret = false;
			if( key == 0 )
			{
				if( plugin.Driver.Set_Current_ConfigSet( 0 ) != 0 )
					return false;
				ret = usrVarLists[key].WriteVars( false, dest );
			}
			else if( key >= 1 )
			{
				if( plugin.Driver.Set_Current_ConfigSet( (byte)key ) != 0 )
					return false;
				ret = usrVarLists[key].WriteSetVars( key, dest );
			}
			return ret;
		}

		/// <summary>
		/// Returns false only while another operation holds working; otherwise it returns true and
		/// leaves working clear.
		/// </summary>
		private bool CanWriteAll( Store.DataDestinationOption dest )
		{
			if( working )
				return false;
			working = true;
			working = false;
			return true;
		}

		private bool CanReadAll()
		{
			if( working )
				return false;
			working = true;
			bool ret = true;
			working = false;
			return ret;
		}

		/// <summary>
		/// Writes only the selected bank. The driver is flushed after a successful write, and the
		/// flush result is not checked. InvalidCom and NothingDone count as success.
		/// </summary>
		private bool WriteOne( Store.DataDestinationOption dest )
		{
			Util.LogIt(Util.LogLevel.Debug, "CommissioningDocument.WriteOne Dest:{0}", dest.ToString());
			if( working )
				return false;
			working = true;
			bool ret = false;
			RetInitDevice retInit;

			retInit = InitDevice( false, dest, "" );
			switch( retInit )
			{
				case RetInitDevice.Ok:
					ret = WriteSingleSet( tabPages.SelectedIndex, dest );
					if( ret )
						plugin.Driver.Flush_Variables();
					break;
				case RetInitDevice.InvalidCom:
				case RetInitDevice.NothingDone:
					ret = true;
					break;
				default:
					ret = false; // IAM Lost
					break;
			}
			if( (retInit != RetInitDevice.Error) || (retInit != RetInitDevice.InvalidCom) )
				connection.Disconnect( ConfigStore.CommunicationAddress, false );
			plugin.SetOnLine(false);
			working = false;
			return ret;
		}

		/// <summary>
		/// Writes every set (the main set, then each EZ set in order) to the destination and,
		/// when all were written, flushes them to it; the first set that fails stops the writing.
		/// </summary>
		private bool WriteAll( Store.DataDestinationOption dest )
		{
			Util.LogIt(Util.LogLevel.Debug, "CommissioningDocument.WriteAll Dest:{0}", dest.ToString());
			if( working )
				return false;
			working = true;
			bool ret = false;
			RetInitDevice retInit = InitDevice( false, dest, "" );
			switch( retInit )
			{
				case RetInitDevice.Ok:
					ret = true;
					// A failed set ends the loop at once, so later sets are not written and the
					// flush is skipped.
					for( int key = 0; ret && key < ConfigStore.EasyObj.GetSetupCount() + 1; key++ )
						ret = WriteSingleSet( key, dest );
					if( ret )
						ret = plugin.Driver.Flush_Variables() == 0;
					break;
				case RetInitDevice.InvalidCom:
				case RetInitDevice.NothingDone:
					ret = true;
					break;
			}
			// Disconnect and going offline happen whatever the outcome, so a failed write does not
			// leave the connection open.
			connection.Disconnect( ConfigStore.CommunicationAddress, false );
			plugin.SetOnLine(false);
			working = false;
			return ret;
		}

		private bool ReadOne()
		{
			Util.LogIt(Util.LogLevel.Debug, "CommissioningDocument.ReadOne");
			if( working )
				return false;
			working = true;
			bool ret = false;
			RetInitDevice retInit;

			// Reads use the data source option, so InitDevice picks its source overload and
			// refuses a None source.
			retInit = InitDevice( true, ConfigStore.DataSource, "" );
			switch( retInit )
			{
				case RetInitDevice.Ok:
					ret = ReadSingleBank( tabPages.SelectedIndex );
					break;
				case RetInitDevice.InvalidCom:
				case RetInitDevice.NothingDone:
					ret = true;
					break;
				default:
					ret = false; // IAM Lost
					break;
			}
			if( (retInit != RetInitDevice.Error) || (retInit != RetInitDevice.InvalidCom) )
				connection.Disconnect( ConfigStore.CommunicationAddress, false );
			plugin.SetOnLine(false);
			working = false;
			return ret;
		}

		/// <summary>
		/// Reads bank 0 and then each setup bank, stopping at the first failure. For example, with
		/// 2 setups and bank 1 failing, bank 2 is not read and the result is false.
		/// </summary>
		private bool ReadAll()
		{
			Util.LogIt(Util.LogLevel.Debug, "CommissioningDocument.ReadAll");
			if( working )
				return false;
			working = true;
			bool ret = false;
			RetInitDevice retInit;

			retInit = InitDevice( true, ConfigStore.DataSource, "" );
			switch( retInit )
			{
				case RetInitDevice.Ok:
					ret = true;
					for( int key = 0; key < ConfigStore.EasyObj.GetSetupCount() + 1; key++ )
					{
						ret = false;
						if( ReadSingleBank( key ) )
							ret = true;
						if( !ret)
							break;
					}
					break;
				case RetInitDevice.InvalidCom:
				case RetInitDevice.NothingDone:
					ret = true;
					break;
				default:
					ret = false; // IAM Lost
					break;
			}
			if( (retInit != RetInitDevice.Error) || (retInit != RetInitDevice.InvalidCom) )
				connection.Disconnect( ConfigStore.CommunicationAddress, false );
			plugin.SetOnLine(false);
			working = false;
			return ret;
		}
		
		private bool CanReadSingle( int bank )
		{
			MessageBox.Show( T.Get( "%SETUP.NOT_IMPLEMENTED%", "Non implemented" ),
				T.Get( "%SETUP.SINGLE_READ%", "Read Single not allowed" ),
				MessageBoxButtons.OK, MessageBoxIcon.Hand );
			return false;
		}

		private bool CanWriteSingle( int bank, Store.DataDestinationOption dest )
		{
			MessageBox.Show( T.Get( "%SETUP.NOT_IMPLEMENTED%", "Non implemented" ),
				T.Get( "%SETUP.SINGLE_WRITE%", "Write Single not allowed" ),
				MessageBoxButtons.OK, MessageBoxIcon.Hand );
			return false;
		}

		/// <summary>
		/// Destination variant. Model opens a file connection; Key needs a port name containing
		/// "COM", such as "COM3", or it shows a message and returns InvalidCom without connecting.
		/// Any other destination goes straight to the shared step, which reports ConnectedButError
		/// if no connection is open.
		/// </summary>
		private RetInitDevice InitDevice( bool reading, Store.DataDestinationOption dest, string filename )
		{
			Util.LogIt(Util.LogLevel.Debug, "CommissioningDocument.InitDevice reading:{0} Dest:{1} Filename:{2}", reading.ToString(), dest.ToString(), filename);
			switch( dest )
			{
				case Store.DataDestinationOption.Model:
					connection.Connect( SyncConnection.Devices.File, "", 0, filename );
					break;
				case Store.DataDestinationOption.Key:
					if( ConfigStore.CommunicationPortKey.IndexOf("COM") > -1 )
						connection.Connect( SyncConnection.Devices.Key, ConfigStore.CommunicationPortKey,	ConfigStore.CommunicationAddress, "" );
					else
					{
						MessageBox.Show( T.Get( "%HOME.INVALIDCOM%", "Invalid COM port. Please choose a valid COM port." ),
							T.Get( "%HOME.INVALIDCOMTITLE%", "Invalid COM port" ),
							MessageBoxButtons.OK, MessageBoxIcon.Hand );
						return RetInitDevice.InvalidCom;
					}
				break;
			}
			// The two-argument call boxes the enum into the object overload, which tells a source
			// from a destination by its runtime type.
			return InitDevice( reading, dest );
		}

		/// <summary>
		/// Source variant. None fails with Error before any connection is opened; Model and Key
		/// connect the same way as for destinations.
		/// </summary>
		private RetInitDevice InitDevice( bool reading, Store.DataSourceOption source, string filename )
		{
			Util.LogIt(Util.LogLevel.Debug, "CommissioningDocument.InitDevice reading:{0} Source:{1} Filename:{2}", reading.ToString(), source.ToString(), filename);
			switch( source )
			{
				case Store.DataSourceOption.None:
					Util.LogIt(Util.LogLevel.Error, "CommissioningDocument.InitDevice - Error");
					return RetInitDevice.Error;
				case Store.DataSourceOption.Model:
					connection.Connect( SyncConnection.Devices.File, "", 0, filename );
					break;
				case Store.DataSourceOption.Key:
					if( ConfigStore.CommunicationPortKey.IndexOf("COM") > -1 )
						connection.Connect( SyncConnection.Devices.Key,
							ConfigStore.CommunicationPortKey,
							ConfigStore.CommunicationAddress,
							"" );
					else
					{
						MessageBox.Show( T.Get( "%HOME.INVALIDCOM%", "Invalid COM port. Please choose a valid COM port." ),
							T.Get( "%HOME.INVALIDCOMTITLE%", "Invalid COM port" ),
							MessageBoxButtons.OK, MessageBoxIcon.Hand );
						Util.LogIt(Util.LogLevel.Error, "CommissioningDocument.InitDevice - Invalid COM Port");
						return RetInitDevice.InvalidCom;
					}
					break;
			}
			return InitDevice( reading, source );
		}

		/// <summary>
		/// Returns ConnectedButError unless the connection is open. A read first queries the
		/// database version and hardware type, and either query failing gives ConnectedButError.
		/// Get2CF must then map them to a file. A write skips the queries, so any file path is
		/// accepted. Packet size and checksum are set from the source or destination. The result is
		/// Ok only when the setup configuration is read or saved. After a read, UpdateView resizes
		/// the tabs to the setup count just read.
		/// </summary>
		private RetInitDevice InitDevice( bool reading, object sourceOrDest)
		{
			Util.LogIt(Util.LogLevel.Debug, "CommissioningDocument.InitDevice reading:{0} sourceOrDest:{1}", reading.ToString(), sourceOrDest.ToString());
			RetInitDevice ret = RetInitDevice.ConnectedButError;
			string version = "";
			string hwtype = "";
			string pathCF = "";
			if( connection.Connected )
			{
				// Marks the plugin online; each calling operation sets it offline again before
				// returning.
				plugin.SetOnLine(true);
				// First get Version and Hardware
				if( (!reading) || (plugin.Driver.Get_Database_Version( ref version ) == 0) )
				{
					if( (!reading) || plugin.Driver.Get_Hardware_Type( ref hwtype ) == 0 )
					{
						pathCF = plugin.DBManager.Get2CF(version, hwtype);
						if( (pathCF != "") || !reading )
						{
							File2CFHelper.HighLevel.File2CF f;
							// Se sta leggendo uso il file di default e modificherò solo quelle variabili che voglio cambiare
							// altrimenti se modifica tutto potrei avere problemi (per esempio Scaling)
							if( reading )
								f = Get2CFQuick(pathCF);
							else
								f = ConfigStore.File2CF;
							// Setta la grandezza dl pacchetto
							if( sourceOrDest is Store.DataSourceOption )
							{
								plugin.SetPacketSize(f, (Store.DataSourceOption)sourceOrDest);
								plugin.SetCheckSum(f, (Store.DataSourceOption)sourceOrDest);
							}
							else if( sourceOrDest is Store.DataDestinationOption )
							{
								plugin.SetPacketSize(f, (Store.DataDestinationOption)sourceOrDest);
								plugin.SetCheckSum(f, (Store.DataDestinationOption)sourceOrDest);
							}
							Easy obj = ConfigStore.EasyObj;
							byte n;
							plugin.Driver.Get_Num_ConfigSet( out n );
							byte nset = n;
							int realsetnumber = obj.GetSetupCount();
							bool ok;
							if( reading )
								ok = obj.EasyConf.ReadConfiguration( plugin.Driver, plugin.VarManager );
							else
								ok = obj.EasyConf.SaveConfiguration( plugin.Driver );
							if( ok )
								ret = RetInitDevice.Ok;
							if( reading )
								UpdateView();
						}
						else // pathCF = "" and reading
						{
							MessageBox.Show( T.Get("%SETUP.UNSUPPORTEDFWVER%", "Unsupported firmware version"),
								T.Get("%SETUP.UNSUPPORTEDFW%", "Unsupported Firmware"),
								MessageBoxButtons.OK, MessageBoxIcon.Hand );
							Util.LogIt(Util.LogLevel.Error, "CommissioningDocument.InitDevice - Unsupported firmware version");
							ret = RetInitDevice.Error;
						}
					}
				}
			}
			return ret;
		}

		/// <summary>
		/// Loads the file named by path2cf into a new File2CF object, showing the wait cursor
		/// during the load and restoring the previous cursor afterwards.
		/// </summary>
		private File2CFHelper.HighLevel.File2CF Get2CFQuick( string path2cf )
		{
			Util.LogIt(Util.LogLevel.Debug, "CommissioningDocument.InitDevice Path2cf:{0}", path2cf);
			File2CFHelper.HighLevel.File2CF f2 = new File2CFHelper.HighLevel.File2CF();
			Cursor c = Cursor.Current;
			Cursor.Current = Cursors.WaitCursor;
			f2.Load( path2cf );
			Cursor.Current = c;
			return f2;
		}

		/// <summary>
		/// The menu has a Hide item and an Unhide submenu. The submenu lists every hidden category
		/// by its translation, or by name when there is none, and each entry's Tag holds the
		/// category key for item_Click.
		/// </summary>
		private System.Windows.Forms.ContextMenuStrip SetupContextMenu( Dictionary<string, Category> categories )
		{
			Util.LogIt(Util.LogLevel.Debug, "CommissioningDocument.SetupContextMenu categories.Count:{0}", categories.Count);
			ContextMenuStrip menu = new ContextMenuStrip();
			ToolStripMenuItem menuHide = new ToolStripMenuItem( T.Get("%SETUP.HIDE%", "Hide") );
			menuHide.Tag = MENUHIDE;
			ToolStripMenuItem menuUnhide = new ToolStripMenuItem( T.Get("%SETUP.UNHIDE%", "Unhide") );
			menuUnhide.Tag = MENUUNHIDE;
			foreach( Category cat in categories.Values )
			{
				if( cat.Hide )
				{
					string title = plugin.VarManager.GetCategoryTranslation( cat.Name );
					if( title == "" )
						title = cat.Name;
					ToolStripMenuItem item = new ToolStripMenuItem( title );
					item.Tag = cat.Name;
					item.Click += new System.EventHandler(item_Click);
					menuUnhide.DropDownItems.Add( item );
				}
			}
			menu.Items.Add( menuHide );
			menu.Items.Add( menuUnhide );
			menu.ItemClicked += new ToolStripItemClickedEventHandler( this.menu_ItemClicked );
			return menu;
		}

		/// <summary>
		/// Hide acts on the last right-clicked category, hides it and rebuilds the strip; the
		/// rebuild also lists it under Unhide. A keyed lookup with an empty target finds no item,
		/// so nothing happens. Clicking the Unhide parent itself does nothing; its entries are
		/// handled by item_Click.
		/// </summary>
		private void menu_ItemClicked( object sender, System.Windows.Forms.ToolStripItemClickedEventArgs e)
		{
			System.Windows.Forms.ToolStripItem item;
			switch(e.ClickedItem.Tag.ToString())
			{
				case MENUHIDE:
					item = tsCategories.Items[currentClickedCategoryTab];
					if( item != null )
					{
						item.Visible = false;
						plugin.VarManager.SetCategoryHide( currentClickedCategoryTab, true );
						InitCategories();
					}
					break;
				case MENUUNHIDE:
					break;
			}
		}

		/// <summary>
		/// Makes the category named in the clicked entry's Tag visible again, records that it is no
		/// longer hidden and rebuilds the strip and menu.
		/// </summary>
		private void item_Click(object sender, System.EventArgs e)
		{
			System.Windows.Forms.ToolStripMenuItem item = (System.Windows.Forms.ToolStripMenuItem)sender;
			tsCategories.Items[item.Tag.ToString()].Visible = true;
			plugin.VarManager.SetCategoryHide( item.Tag.ToString(), false );
			InitCategories();
		}

		private delegate ushort delegateFlush();
		#endregion
	}
}
