/*
 * Hosts the device configuration screen as a workbench document panel. It lets the user view, read
 * and write variables through the plugin's driver and variable manager. Construction subscribes to
 * container page events. When this page loads, the variable manager is initialised and two list
 * tabs are built, and a delayed timer then asks for an access level, builds the category bar and
 * registers a driver status callback. For TLAN or RS485 sources the link stays open and that
 * callback, marshalled to the UI thread, drives the online state and re-reads; for other sources
 * each read or write connects and disconnects by itself. The bWorking flag keeps transfers, their
 * checks and close requests from overlapping, and ExitDoc undoes the subscriptions and the
 * connection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using System.Drawing;

using CommissioningEvdEvo.Common;
using CommissioningCommon;
using VarEditMinMax = CommissioningMPXPro.VarEditMinMax;
using Help = CommissioningCommon.Help;
using GUIEngine;
using ObjectStore.state;
using File2CFHelper.HighLevel;
using static CommissioningEvdEvo.Config;
using GUIEngine.WorkBench;
using GUIEngine.WorkBench.DocumentContainer;
using GUIEngine.WorkBench.ControlEventArgs;

namespace CommissioningEvdEvo.Commissioning
{
	/// <summary>
	/// Create a document that contains the commissioning customer form.
	/// </summary>
	public partial class CommissioningDocument: Panel, IDocumentView, IManagedDocument, IModule, IReadWriteVariable
	{
		#region Delegates
		/// <summary>
		/// Carries the status code from asyncConnectionStatus to manageConnectionStatus when it is
		/// posted with BeginInvoke.
		/// </summary>
		private delegate void CommissioningDocumentDelegate(ushort code);
		/// <summary>
		/// Used by OpenConnectionInvoke and CloseConnectionInvoke to run openConnection or
		/// closeConnection through Invoke.
		/// </summary>
		private delegate void connectionInvoke();
		private delegate ushort delegateFlush();
		#endregion

		#region Constants
		/// <summary>
		/// Stored in the context menu item Tags, so menu_ItemClicked tells Hide from Unhide by tag
		/// instead of by translated text.
		/// </summary>
		private const string MENUHIDE = "HIDE";
		private const string MENUUNHIDE = "UNHIDE";
		#endregion

		#region Fields
		private EvdEvoPlugin plugin = null;
		private VarListCommissioningControl usrConfVarList = null;
		private VarListSuperParsControl usrSuperParVarList = null;
		/// <summary>
		/// True while InitUserControls clears and re-adds the tab pages, so
		/// tabPages_SelectedIndexChanged ignores the index changes this causes.
		/// </summary>
		private bool initializing = false;
		/// <summary>
		/// Busy flag set by ReadAll, WriteAll, ReadOne, WriteOne, CanReadAll and CanWriteAll for
		/// their duration; while it is set those methods return false at once, and ApplicativeClose
		/// and CanClose refuse to close.
		/// </summary>
		private bool bWorking = false;
		/// <summary>
		/// Set as soon as a close prompt starts; it stops the status callback from posting work and
		/// suppresses error boxes and min/max fixing after reads.
		/// </summary>
		private bool isOnClose = false;
		/// <summary>
		/// Holds the delegate handed to the driver with Msg_Callback; ExitDoc unregisters it by
		/// passing null.
		/// </summary>
		private IDriver.param_delegateMethod callbackMsg;
		/// <summary>
		/// Last online state taken from the status callback for link sources; adjustUserButtons
		/// enables read and write only while it is true.
		/// </summary>
		private bool bIsOnLine = false;
		/// <summary>
		/// Name of the category button that was last right-clicked, or empty; the Hide menu entry
		/// acts on the toolbar item with this name.
		/// </summary>
		private string currentClickedCategoryTab = "";
		/// <summary>
		/// Notification id that groups the invalid min/max messages raised by FixOutOfRange and the
		/// empty notification ReadSingle sends first.
		/// </summary>
		private string INVALIDMINMAXID = "InvalidMinMaxID";
		/// <summary>
		/// Reentrancy guard for UpdateView: InitCategories, called from inside it, can PerformClick
		/// a button whose handler calls UpdateView again.
		/// </summary>
		private bool updatingView;
		/// <summary>
		/// Nesting count of manageConnectionStatus calls, used only in the trace log.
		/// </summary>
		private int depth = 0;
		/// <summary>
		/// Makes CommissioningDocument_Load complete once, even if the container raises PageLoaded
		/// for this page again.
		/// </summary>
		private bool alreadyLoaded = false;
		/// <summary>
		/// Result of InitDevice. Ok lets the transfer go ahead. InvalidCom and NothingDone are
		/// treated as success with nothing transferred. Error and ConnectedButError are treated as
		/// failure.
		/// </summary>
		private enum RetInitDevice : int
		{
			Ok = 0,
			InvalidCom = 1,
			Error = 2,
			ConnectedButError = 3,
			NothingDone = 4
		}        
        /// <summary>
        /// Makes the first category click apply its filter and refresh even when the filter already
        /// holds that category.
        /// </summary>
        private bool first=true;
        #endregion
		
		#region CommissioningDocument Construction/Destruction
		/// <summary>
		/// CommissioningDocument constructor.
		/// </summary>
		/// <param name="plugin">Plugin associated with the commissioning document</param>
		public CommissioningDocument(Plugin.IPluginInterface plugin)
		{
			Util.LogIt(Util.LogLevel.Debug, "CommissioningDocument Created");
			// In a designer host the plugin wiring and component setup are skipped.
			if (this.DesignMode) return;
	
			// The cast requires the plugin to be an EvdEvoPlugin, otherwise it throws
			// InvalidCastException.
			this.plugin = (EvdEvoPlugin)plugin;
			
			InitializeComponent();

			// These events are container-wide, so each handler compares the page name with plugin
			// name + "." + DocName before acting; ExitDoc removes all three subscriptions.
			plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageChanged += new EventPageChangedDelegate(DocumentContainer_PageChanged );
			plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageCloseRequest += new EventPageCloseRequestDelegate(DocumentContainer_PageCloseRequest );
			plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageLoaded += new EventPageLoadedDelegate(DocumentContainer_PageLoaded );
        }

		#endregion
		
		#region Events
		/// <summary>
		/// Driver status callback, which may arrive off the UI thread. Code 0 is treated as link
		/// lost and any other value as link up. For link sources a code 0 stops the configuration
		/// list's reading and writing right away, and the UI side of the change is then posted with
		/// BeginInvoke.
		/// </summary>
		private void asyncConnectionStatus(ushort code)
		{
			if(Config.ConfigStore.DataSource == Config.Store.DataSourceOption.TLAN || Config.ConfigStore.DataSource == Config.Store.DataSourceOption.Rs485)
			{
				if(code == 0)
				{
					usrConfVarList.StopRead();
					usrConfVarList.StopWrite();
				}
			}
			
			// Once closing has begun, nothing more is queued onto the panel.
			if(!IsOnClose)
			{
				CommissioningDocumentDelegate invoke = new CommissioningDocumentDelegate(manageConnectionStatus);
				this.BeginInvoke(invoke, new object[] {code} );	
			}
		}
		
		/// <summary>
		/// Acts only on state transitions. Receiving code 1 twice sets online and reads once,
		/// because the second call finds bIsOnLine already true; a later 0 sets offline and
		/// disables the toolbox buttons.
		/// </summary>
		private void manageConnectionStatus(ushort code)
		{
			depth ++;
			Util.LogIt(Util.LogLevel.Trace, "manageConnectionStatus Enter Code:{0} Depth:{1}", code.ToString(), depth.ToString());
			if(!IsOnClose)
			{
				if(Config.ConfigStore.DataSource == Config.Store.DataSourceOption.TLAN || Config.ConfigStore.DataSource == Config.Store.DataSourceOption.Rs485)
				{
					if(code == 0)
					{
						Util.LogIt(Util.LogLevel.Trace, "manageConnectionStatus Code0 Code:{0}", code.ToString());
						if(bIsOnLine)
						{
							bIsOnLine = false;
							plugin.SetOnLine(bIsOnLine);
							adjustUserButtons();
						}
					}
					else
					{
						if(!bIsOnLine)
						{
							Util.LogIt(Util.LogLevel.Trace, "manageConnectionStatus Code1 Code:{0}", code.ToString());
							bIsOnLine = true;
							plugin.SetOnLine(bIsOnLine);
                            Util.LogIt(Util.LogLevel.Trace, "manageConnectionStatus ReadAll");
							// For a link source ReadAll reuses the open connection and does not
							// call InitDevice. It can show dialogs, so IsOnClose is checked again
							// before the view is touched.
							ReadAll();
							if(!IsOnClose)
							{
								adjustUserButtons();
								UpdateView();
							}
							else
							{
								Util.LogIt(Util.LogLevel.Trace, "manageConnectionStatus IsOnClose2");
							}
						}
					}
				}
			}
			else
			{
				Util.LogIt(Util.LogLevel.Trace, "manageConnectionStatus IsOnClose1");
			}
			Util.LogIt(Util.LogLevel.Trace, "manageConnectionStatus Leave Depth:{0}", depth.ToString());
			depth --;
		}

		/// <summary>
		/// Reacts only when the activated page is this document; any exception from the activation
		/// handler is swallowed so page switching carries on.
		/// </summary>
		private void DocumentContainer_PageChanged(object sender,IEventElementParams otherElements)
		{
			string docName = (string)(otherElements as IDictionary<string,object>)["NAME"];
			if(plugin.Name + "." + this.DocName == docName)
			{
				try
				{
					CommissioningDocument_Activated(sender);
				}
				catch{}
			}
		}

		/// <summary>
		/// A close request for this page runs ExitDoc; the cancel arguments are not consulted, so
		/// the page is not kept open from here.
		/// </summary>
		private void DocumentContainer_PageCloseRequest(object sender, ITabControlCancelEventArgs e, IEventElementParams otherElements)
		{
			string docName = (string)(otherElements as IDictionary<string,object>)["NAME"];
			if(plugin.Name + "." + this.DocName == docName)
			{
				CommissioningDocument_FormClosing(sender, e);
			}
		}

		/// <summary>
		/// Loading this page starts the setup chain; alreadyLoaded keeps it to one run.
		/// </summary>
		private void DocumentContainer_PageLoaded(IEventElementParams otherElements)
		{
			string docName = (string)(otherElements as IDictionary<string,object>)["NAME"];
			if(plugin.Name + "." + this.DocName == docName)
			{
				CommissioningDocument_Load();
			}
		}

		#endregion
		#region IDocumentView Members

		public IGUIEngine SetGUIEngine
		{
			set
			{
				throw new Exception("The method or operation is not implemented.");
			}
		}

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

		/// <summary>
		/// The container hosts the panel itself as the document's form.
		/// </summary>
		public object InnerForm
		{
			get
			{
				return this;
			}
		}

		#endregion

		#region IManagedDocument Members

		public int DocType
		{
			get
			{
				throw new Exception("The method or operation is not implemented.");
			}
		}

		public string DocName
		{
			get
			{
				return "Commissioning";
			}
		}

		public bool Modified
		{
			get
			{
				return true;
			}
			set
			{
			}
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

		public GenericItemReference ItemReference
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
		/// Refuses while a transfer is running. isOnClose is set before the prompt so status
		/// callbacks stop posting meanwhile. Yes saves and exits, No exits without saving, and
		/// Cancel or any other answer resets isOnClose and keeps the document open.
		/// </summary>
		public bool ApplicativeClose(bool onClose)
		{
			if(bWorking) return false;
			
			isOnClose = true;
			DialogResult result = MessageBox.Show(T.Get("%FILEMANAGEMENT.SAVEBEFOREEXIT%","Save project before exit?"), 
				T.Get("%FILEMANAGEMENT.SAVEPROJECT%", "Save project"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
			
			DialogResult dr = result;
			switch(dr)
			{
				case DialogResult.Yes:
					// Saving is blocked when no model name is set or the user changed the
					// firmware; isOnClose is reset so the document keeps working normally.
					if(Config.ConfigStore.ModelName == "" || Config.ConfigStore.UserChangedFW)
					{
						MessageBox.Show(T.Get("%PLUGIN.SELECTMODELBEFORESAVE%", 
							"No model has been selected or release firmware was changed. Please select a model before to save project"), 
							T.Get("%PLUGIN.SELECTMODELBEFORESAVETITLE%", "Select model before save"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
						isOnClose = false;
						return false;
					}

					// ExitDoc runs only after the save call returns.
					plugin.Save2CW(false);

					ExitDoc();
					return true;
				
				case DialogResult.No:
					ExitDoc();
					return true;

				case DialogResult.Cancel:
					isOnClose = false;
					return false;
					
				default:
					isOnClose = false;
					return false;
					
			}
		}

		public bool IsOnClose
		{
			get
			{
				return isOnClose;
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

		#region IModule Members

		/// <summary>
		/// A running transfer keeps the document open.
		/// </summary>
		public bool CanClose()
		{
			if(IsWorking()) return false;
			return true;
		}

		/// <summary>
		/// Used by the host and also internally when loading or the access level prompt fails:
		/// ExitDoc releases the connection and subscriptions before the panel is disposed.
		/// </summary>
		public void Close()
		{
			ExitDoc();
			Dispose(true);
		}

		/// <summary>
		/// SetAccessLevel may show the password prompt when no level is stored; categories are
		/// rebuilt only when a level was set, while both tables are refilled either way.
		/// </summary>
		public void UpdateWorkspace()
		{
			Util.LogIt(Util.LogLevel.Info, "CommissioningDocument.UpdateWorkspace");

			if(SetAccessLevel())
			{
				InitCategories();
			}
			usrConfVarList.FillTable();
			usrSuperParVarList.FillTable();
		}

		/// <summary>
		/// Rights change which categories hold visible variables, so the category bar is rebuilt
		/// before the view refresh.
		/// </summary>
		public void UpdateUserRight()
		{
            Util.LogIt(Util.LogLevel.Info, "CommissioningDocument.UpdateUserRight");

			InitCategories();
			UpdateView();
		}

		public void EnableHelp(Help help)
		{
            Util.LogIt(Util.LogLevel.Info, "CommissioningDocument.EnableHelp");
			help.EnablePanelHelp(this);
		}

		/// <summary>
		/// Does nothing while no tab is selected (index -1). Index 0 is the super parameters tab
		/// and index 1 the configuration tab, as InitUserControls adds them in that order; the
		/// toolbox caption follows the tab.
		/// </summary>
		public void UpdateView()
		{
			// A nested call made through a category click inside InitCategories returns here at
			// once.
			if(updatingView)
				return;
			updatingView = true;
			if(tabPages.SelectedIndex >= 0)
			{
				InitCategories();
				usrConfVarList.FillTable();
				usrSuperParVarList.FillTable();
				if(tabPages.SelectedIndex == 0)
				{
					usrVarToolBox.MainText = T.Get("%SETUP.QUICKCONF%", "Quick Config.");
				}
				else
				{
					usrVarToolBox.MainText = T.Get("%SETUP.MAINCONF%", "Main Config.");
				}
			}
			updatingView = false;
		}

		public void DisableFunctionality(Services services)
		{
		}

		public bool IsWorking()
		{
			return bWorking;
		}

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

		#endregion

		#region IReadWriteVariable Members

		public void UpdateFromOT()
		{
		}

		/// <summary>
		/// Routing through the toolbox action handler gives these calls the same checks, dialogs
		/// and button updates as the toolbox buttons.
		/// </summary>
		public void ReadVars()
		{
			usrVarToolBox_OnAction(VarToolBoxRed.Actions.ReadAll);
		}

		public void WriteVars()
		{
			usrVarToolBox_OnAction(VarToolBoxRed.Actions.WriteAll);
		}

		public void UpdateVars()
		{
			UpdateView();
		}
        
		#endregion
		#region Internals

		/// <summary>
		/// The variable manager must initialise before InitUserControls, because the list controls
		/// are bound to plugin.VarManager. The rest of the setup is deferred to tmrDelay_Tick,
		/// which fires after the timer's 500 ms interval.
		/// </summary>
		private void CommissioningDocument_Load()
		{
			if (alreadyLoaded)
				return;

            Util.LogIt(Util.LogLevel.Detailed, "CommissioningDocument_Load");

			if (this.DesignMode) 
			{
				return;
			}
			
			// On failure Close runs ExitDoc and disposes the panel; alreadyLoaded stays false.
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
		/// Activating this page switches the plugin menu to the setup window.
		/// </summary>
		private void CommissioningDocument_Activated(  object sender )
		{
			plugin.SetMenu(EvdEvoPlugin.Win.Setup);
		}

        
		/// <summary>
		/// The timer is stopped first, so this runs once per Start. The list on the tab that is not
		/// selected has its thread aborted. If the access level prompt is cancelled, SetAccessLevel
		/// has already closed the document and the callback is never registered.
		/// </summary>
		private void tmrDelay_Tick(object sender, EventArgs e )
		{
			Util.LogIt(Util.LogLevel.Detailed, "CommissioningDocument.tmrDelay_Tick");
			tmrDelay.Stop();
			if(tabPages.SelectedIndex == 0)
			{
				usrSuperParVarList.AbortThread();
			}
			else
			{
				usrConfVarList.AbortThread() ;
			}
			// tabPages_SelectedIndexChanged enables the category bar again, and only for a tab
			// other than index 0.
			tsCategories.Enabled = false;
			if(SetAccessLevel())
			{
				InitCategories();
			}
			else
				return;
			UpdateView();

			// The callback is registered before connecting, so the status reported for the new
			// link reaches manageConnectionStatus.
			callbackMsg = asyncConnectionStatus;
			plugin.Driver.Msg_Callback(callbackMsg);

            if (Config.ConfigStore.DataSource == Store.DataSourceOption.TLAN || Config.ConfigStore.DataSource == Store.DataSourceOption.Rs485)
			{
				bIsOnLine = false;
				adjustUserButtons();
				// The link source starts offline with its buttons disabled; the online state is
				// not taken from this call's result but from the codes the callback then reports.
				InitDevice(true, Config.ConfigStore.DataSource);
			}
		}

		/// <summary>
		/// Only the configuration list is refilled on a filter change.
		/// </summary>
		private void usrVarToolBox_OnChangedFilter()
		{
			Util.LogIt(Util.LogLevel.Detailed, "CommissioningDocument.usrVarFilter_OnChangedFilter");
			usrConfVarList.FillTable();
		}

		private void usrVarList_OnSelectedVariable(VariableData var)
		{
		}

		private void usrVarList_OnModifiedVariable(VariableData var)
		{
		}

		/// <summary>
		/// On right-click, only buttons with a non-empty Tag become the Hide target; those are the
		/// categories that are not Erasable, tagged "locked". The All button and erasable
		/// categories clear the target, so Hide then finds no item and does nothing.
		/// </summary>
		private void button_MouseDown(object sender, MouseEventArgs e)
		{
			if(e.Button == MouseButtons.Right)
			{
				Util.LogIt(Util.LogLevel.Detailed, "CommissioningDocument.button_MouseDown");
				ToolStripButton button = (ToolStripButton)sender;
				if(button.Tag.ToString() != "")
				{
					currentClickedCategoryTab = button.Name;
				}
				else
				{
					currentClickedCategoryTab = "";
				}
			}
		}

		/// <summary>
		/// Right-clicking the label clears the Hide target.
		/// </summary>
		private void lbl_MouseDown(object sender, MouseEventArgs e)
		{
			if(e.Button == MouseButtons.Right)
			{
				currentClickedCategoryTab = "";
			}
		}

		/// <summary>
		/// Sets the variable manager's category filter from the clicked button and checks it alone.
		/// Clicking the already filtered category, for example "X" while the filter is "X" after
		/// the first click, changes only the check marks. The configuration list is refilled here
		/// only while tab 0 is selected, and UpdateView then refills both lists unless it is
		/// already running.
		/// </summary>
		private  void button_Click(object sender, EventArgs e)
		{
			Util.LogIt(Util.LogLevel.Detailed, "CommissioningDocument.button_Click");
			ToolStripButton button = (ToolStripButton)sender;

            // The All button has no Name, and an empty category means no category filter.
            if (button.Name.ToString() == "")
            {
                if (plugin.VarManager.CurrentFilter.Category != "" || first)
                {
                    plugin.VarManager.CurrentFilter.Category = "";

                    if (tabPages.SelectedIndex == 0)
                    {
                        usrConfVarList.FillTable();
                    }

                    UpdateView();
                }
            }
            else if (plugin.VarManager.CurrentFilter.Category != button.Name || first)
            {

                plugin.VarManager.CurrentFilter.Category = button.Name;

                if (tabPages.SelectedIndex == 0)
                {
                    usrConfVarList.FillTable();
                }

                UpdateView();
            }

            // Unchecks every button on the bar, so the clicked one ends up as the only checked
            // button.
            foreach (ToolStripItem tsItem in tsCategories.Items)
            {
                ToolStripButton tsButton = tsItem as ToolStripButton;
                if (tsButton != null)
                {
                    tsButton.Checked = false;
                }
            }
            button.Checked = true;

			first = false;
		}

		/// <summary>
		/// Closing the page goes through the same teardown as Close, without disposing.
		/// </summary>
		private void CommissioningDocument_FormClosing(object sender, ITabControlCancelEventArgs e)
		{
			ExitDoc();
		}
        

		/// <summary>
		/// Ignored while InitUserControls rebuilds the tabs. The super parameters tab (index 0)
		/// disables the category bar and the configuration tab enables it.
		/// </summary>
		private void tabPages_SelectedIndexChanged(object sender, EventArgs e)
		{
			if(!initializing)
			{
				UpdateView();
				if(tabPages.SelectedIndex == 0)
				{
					tsCategories.Enabled = false;
				}
				else
				{
					tsCategories.Enabled = true;
				}
			}
		}

		/// <summary>
		/// For ReadAll and WriteAll, read and write are disabled during the transfer, and
		/// adjustUserButtons then restores them from the source type and the online state.
		/// </summary>
		private void usrVarToolBox_OnAction(VarToolBoxRed.Actions action)
		{
			DeviceDestinationSelection ds;
			switch (action)
			{
				case VarToolBoxRed.Actions.ReadAll:
					if(tabPages.SelectedIndex >= 0 && CanReadAll())
					{
						usrVarToolBox.EnableWriteCurrent(false);
						usrVarToolBox.EnableRead(false);

						if(!ReadAll()) 
                            MessageBox.Show(T.Get("%SETUP.ERROR_READING%", "Errors occurred during reading operation. Not all variable could have been read."), 
                            T.Get("%SETUP.READ_ERROR%", "Error reading"), MessageBoxButtons.OK, MessageBoxIcon.Error);
						adjustUserButtons();
						UpdateView();
					}
					break;

				case VarToolBoxRed.Actions.WriteAll:

					// The write destination comes from the source. A model source lets the user
					// pick a destination in a dialog, where Cancel aborts. Link sources write back
					// to the same link, and a None source writes nothing.
					if(ConfigStore.DataSource == Store.DataSourceOption.Model)
					{
						ds = new DeviceDestinationSelection();
						ds.Destination = ConfigStore.DataDestination;
						ds.StartPosition = FormStartPosition.CenterParent;
						if(ds.ShowDialog() == DialogResult.Cancel) return;
						ConfigStore.DataDestination = ds.Destination;
					}
					else if(ConfigStore.DataSource == Store.DataSourceOption.Rs485)
					{
						ConfigStore.DataDestination = Store.DataDestinationOption.Rs485;
					}
					else if(ConfigStore.DataSource == Store.DataSourceOption.TLAN)
					{
						ConfigStore.DataDestination = Store.DataDestinationOption.TLAN;
					}
					else
					{
						return;
					}

					// CanWriteAll can show a Cancel dialog, and it also refuses while another
					// transfer holds bWorking.
					if(tabPages.SelectedIndex >= 0 && CanWriteAll())
					{
						usrVarToolBox.EnableWriteCurrent(false);
						usrVarToolBox.EnableRead(false);

						if (!this.WriteAll() && !this.isOnClose)
							MessageBox.Show(T.Get("%SETUP.ERROR_WRITING%", "Errors occurred during reading operation. Not all variable could have been read."), 
								T.Get("%SETUP.WRITE_ERROR%", "Error reading"), MessageBoxButtons.OK, MessageBoxIcon.Error);

						// After writing to a link source the device is read again, so the table
						// shows values read from the device.
						if (ConfigStore.DataSource == Store.DataSourceOption.TLAN || ConfigStore.DataSource == Store.DataSourceOption.Rs485 && !this.isOnClose)
						{
							if (!this.ReadAll() && !this.isOnClose)
								MessageBox.Show(T.Get("%SETUP.ERROR_READING%", "Errors occurred during reading operation. Not all variable could have been read."), 
									T.Get("%SETUP.READ_ERROR%", "Error reading"), MessageBoxButtons.OK, MessageBoxIcon.Error);
						}

						adjustUserButtons();
						UpdateView();

						// The property grid is refreshed because the written values may be among
						// the properties it shows.
						plugin.UpdatePropertyGrid();
					}
					break;
			}
		}

        private void tabPages_MouseUp(object sender, MouseEventArgs e)
        {
        }
		
		/// <summary>
		/// Reports whether the device on a link destination carries firmware matching the selected
		/// 2CF file. Non-link destinations count as compatible. When the source is not a link, a
		/// temporary connection is opened for the check and closed afterwards; for a link source
		/// the open connection is used. The inverse of the result is stored in UnknownFW.
		/// </summary>
		private bool isDestinationCompatible()
		{
			if(Config.ConfigStore.DataDestination != Store.DataDestinationOption.TLAN &&
				Config.ConfigStore.DataDestination != Store.DataDestinationOption.Rs485)
			{
				return true;
			}

			bool retBool = false;
			ushort protocolIndex = 0;
			string com = "";
			uint address = 0;

			if(Config.ConfigStore.DataDestination == Store.DataDestinationOption.TLAN)
			{
				// The protocol index, port and address match those InitDevice uses for the same
				// link.
				protocolIndex = 7;
				com = Config.ConfigStore.CommunicationPortTLAN;
				address = 1;
			}
			else if(Config.ConfigStore.DataDestination == Store.DataDestinationOption.Rs485)
			{
				protocolIndex = 1;
				com = Config.ConfigStore.CommunicationPortRS485;
				address = (uint)Config.ConfigStore.CommunicationAddress;
			}

			if(Config.ConfigStore.DataSource != Store.DataSourceOption.TLAN &&
				Config.ConfigStore.DataSource != Store.DataSourceOption.Rs485)
			{
				if(plugin.Driver.Set_Communication_Protocol(protocolIndex) != IDriver.Driver_Err_List.Driver_Err_NoError)
				{
					MessageBox.Show(T.Get("%HOME.ERROR_PROTOCOL%", "Unable to initialize protocol!"), 
						T.Get("%PLUGIN.ERROR_ADVICE%", "Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				else if(plugin.Driver.Connect_Device(com, "", 0, 0, address, 0, 0) != IDriver.Driver_Err_List.Driver_Err_NoError)
				{
					MessageBox.Show(T.Get("%HOME.UNABLECONNECT%", "Unable to connect to Device!"), 
						T.Get("%PLUGIN.ERROR_ADVICE%", "Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				else
				{
					retBool = checkDeviceFirmware();
					plugin.Driver.Disconnect_Device((uint)Config.ConfigStore.CommunicationAddress, false);
				}
			}
			else
			{
				retBool = checkDeviceFirmware();
			}

			Config.ConfigStore.UnknownFW = !retBool;
			return retBool;
		}

		/// <summary>
		/// Reads firmware and hardware from the driver, where a non-zero return is a failure, and
		/// maps them through FWManager to a 2CF path; an empty path means unsupported. The path
		/// must equal the configured File2CFPath ignoring case, so "A.2CF" matches "a.2cf". Each
		/// failure shows its own message and returns false.
		/// </summary>
		private bool checkDeviceFirmware()
		{
			string fw = "0.0";
			string hw = "172";

			if(plugin.Driver.Get_Firmware_Version(ref fw) != 0 || plugin.Driver.Get_Hardware_Type(ref hw) != 0)
			{
				MessageBox.Show(T.Get("%HOME.ERROR_FWHWINFO%", "Unable to get device info!"), 
					T.Get("%PLUGIN.ERROR_ADVICE%", "Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}

			string path2cf = plugin.FWManager.Get2CF(fw, hw);
			if(path2cf == "")
			{
				MessageBox.Show(T.Get("%SETUP.UNSUPPORTEDFWVER%", "Unsupported firmware version"), 
					T.Get("%PLUGIN.ERROR_ADVICE%", "Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}

			if(path2cf.ToLower() != Config.ConfigStore.File2CFPath.ToLower())
			{
				MessageBox.Show(T.Get("%PLUGIN.DEVICEFIRMWAREDIFFERENT%", "The device firmware version or hardware type do not match the currently selected model or file"), 
					T.Get("%PLUGIN.WARNING_ADVICE%", "Warning"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}

			return true;
		}

		/// <summary>
		/// Rebuilds the two tabs from scratch: new list controls bound to the variable manager and
		/// plugin, super parameters first at index 0 and configuration at index 1. Only the
		/// configuration list is editable in place and forwards selection and modification events.
		/// </summary>
		private void InitUserControls()
		{
			Util.LogIt(Util.LogLevel.Detailed, "CommissioningDocument.InitUserControls");
			initializing = true;
			usrVarToolBox.VarManager = plugin.VarManager;
			if(tabPages.TabCount > 0)
			{
				tabPages.TabPages.Clear();
			}

            usrSuperParVarList = new VarListSuperParsControl();
            usrSuperParVarList.Dock = DockStyle.Fill;
            usrSuperParVarList.VarManager = plugin.VarManager;
            usrSuperParVarList.Plugin = plugin;

            usrConfVarList = new VarListCommissioningControl();
            usrConfVarList.Dock = DockStyle.Fill;
            usrConfVarList.VarManager = plugin.VarManager;
            usrConfVarList.Plugin = plugin;
			usrConfVarList.EditInLine = true;
			usrConfVarList.OnSelectedVariable += new VarListCommissioningControl.OnSelectedVariableDelegate(usrVarList_OnSelectedVariable);
			usrConfVarList.OnModifiedVariable += new VarListCommissioningControl.OnModifiedVariableDelegate(usrVarList_OnModifiedVariable);
			
			
			TabPage tpSP = new TabPage(T.Get("%SETUP.SUPERPARS%", "Super Parameters"));
			tabPages.TabPages.Add(tpSP);
			tpSP.Controls.Add(usrSuperParVarList);
			// DoEvents lets pending window messages run here; initializing keeps the tab change
			// handler out while pages are being added.
			Application.DoEvents();
 
			TabPage tp = new TabPage(T.Get("%SETUP.CONFIG%", "Configuration"));
			tabPages.TabPages.Add(tp);
			tp.Controls.Add(usrConfVarList);
			Application.DoEvents();
 
			// Removing the handler before adding it keeps exactly one subscription even if this
			// method runs again.
			tabPages.SelectedIndexChanged -= new EventHandler(tabPages_SelectedIndexChanged);
			tabPages.SelectedIndexChanged += new EventHandler(tabPages_SelectedIndexChanged);

            usrVarToolBox.EnableWriteCurrent(true);
        #region SourceDest
            // writeText stays empty for None and Model sources, so the labels get nothing in their
            // {0}; link sources insert the translated "Device".
            string writeText = "";
            Store.DataSourceOption sourceType = ConfigStore.DataSource;
			switch(sourceType)
			{
				case Store.DataSourceOption.None:
                    usrVarToolBox.EnableRead(false);
					break;
				case Store.DataSourceOption.Model:
                    usrVarToolBox.EnableRead(false);
					break;
				case Store.DataSourceOption.TLAN:
				case Store.DataSourceOption.Rs485:
					usrVarToolBox.EnableRead(false);
					usrVarToolBox.EnableWriteCurrent(false);
				    writeText = T.Get("%SETUP.DEVICE%", "Device");
					break;
			}
			usrVarToolBox.ReadText = T.Get("%SETUP.READFROM%", "Read from {0}", writeText);
			usrVarToolBox.WriteText = T.Get("%SETUP.WRITETO%", "Write to {0}", writeText);
			plugin.PropertyGrid.SetPropertyReadOnly("FirmWare", false);
		#endregion

            this.initializing =false;

		}

		/// <summary>
		/// None and Model sources can always write but never read. Link sources enable both only
		/// while online. Any other source value leaves the buttons as they are.
		/// </summary>
		private void adjustUserButtons()
		{
			switch(Config.ConfigStore.DataSource)
			{
				case Store.DataSourceOption.None:
					usrVarToolBox.EnableRead(false);
					usrVarToolBox.EnableWriteCurrent(true);
					break;
				case Store.DataSourceOption.Model:
					usrVarToolBox.EnableRead(false);
					usrVarToolBox.EnableWriteCurrent(true);
					break;
				case Store.DataSourceOption.TLAN:
				case Store.DataSourceOption.Rs485:
					if(bIsOnLine)
					{
                        usrVarToolBox.EnableRead(true);
                        usrVarToolBox.EnableWriteCurrent(true);
					}
					else
					{
						usrVarToolBox.EnableRead(false);
						usrVarToolBox.EnableWriteCurrent(false);

					}
					break;
			}
		}

		/// <summary>
		/// Rebuilds the category bar only when it differs from the variable manager's categories,
		/// then reselects a category. The item count also includes the label and the All button,
		/// and items without a name are skipped by the name check.
		/// </summary>
		private void InitCategories()
		{
			if(tsCategories != null)
			{
				bool changed = false;
				Dictionary<string, Category> currentCategories = plugin.VarManager.GetCategories();
				if(tsCategories.Items.Count != currentCategories.Count)
				{
					changed = true;
				}
				else
				{
					foreach(ToolStripItem tsItem in tsCategories.Items)
					{
						if(tsItem.Name != "" && !currentCategories.ContainsKey(tsItem.Name))
						{
							changed = true;
							break;
						}
					}
				}
				if(!changed)
				{
					return;
				}
			}

			Util.LogIt(Util.LogLevel.Detailed, "CommissioningDocument.InitCategories");
			// The bar is laid out as the label, the All button, then one button per category that
			// has at least one variable under the temporary filter.
			tsCategories.Items.Clear();

			ToolStripLabel lbl = new ToolStripLabel(" " + T.Get("%SETUP.CATEGORIES%", "Categories :"));
			lbl.ForeColor = Color.DarkBlue;
			lbl.MouseDown += new MouseEventHandler(lbl_MouseDown);
			tsCategories.Items.Add(lbl);

			ToolStripButton allButton = new ToolStripButton(T.Get("%SETUP.ALL%", "All"));
			allButton.Tag = "";
			allButton.Click += new EventHandler(button_Click);
			allButton.MouseDown += new MouseEventHandler(button_MouseDown);
			tsCategories.Items.Add(allButton);

			Dictionary<string, Category> categories = plugin.VarManager.GetCategories();
			// A temporary filter is applied for each category so that only categories holding at
			// least one variable get a button; ResetFilters afterwards clears it, and the category
			// chosen before is set again for the following check.
			string chosen = plugin.VarManager.CurrentFilter.Category;
			foreach(string key in categories.Keys)
			{
				plugin.VarManager.CurrentFilter.Category = categories[key].Name;
				(plugin.VarManager.CurrentFilter as VarFilter).FilterSuperPars = true;
				List<string> filtered = plugin.VarManager.CurrentFilter.GetFiltered();
				if(filtered.Count != 0)
				{
					ToolStripButton button = new ToolStripButton(key);
					// The "locked" tag marks categories that are not Erasable; button_MouseDown
					// reads it to choose the Hide target.
					if(!categories[key].Erasable)
					{
						button.Tag = "locked";
					}
					else
					{
						button.Tag = "";
					}
					button.Name = key;
					// The button shows the translated name when one exists and the raw key
					// otherwise; Name keeps the key so the bar can look buttons up by category.
					string text = plugin.VarManager.GetCategoryTranslation(key);
					if(text != "")
					{
						button.Text = text;
					}
					else
					{
						button.Text = key;
					}
					// Hidden categories still get a button, but an invisible one, so Unhide can
					// show it again without a rebuild.
					button.Visible = !categories[key].Hide;
					button.Click += new EventHandler(button_Click);
					button.MouseDown += new MouseEventHandler(button_MouseDown);
					tsCategories.Items.Add(button);
				}
			}
			plugin.VarManager.CurrentFilter.ResetFilters();
			plugin.VarManager.CurrentFilter.Category = chosen;

			// The context menu is rebuilt with the bar, so the Unhide submenu lists the categories
			// hidden at this moment.
			ContextMenuStrip menu = SetupContextMenu(categories);
			tsCategories.ContextMenuStrip = menu;
			// The current category is reselected when it is set and not hidden. Otherwise item 1,
			// the All button after the label at index 0, is clicked. PerformClick runs
			// button_Click, whose UpdateView call returns at once when this method was reached
			// from UpdateView.
			if(plugin.VarManager.CurrentFilter.Category != "" && !plugin.VarManager.GetCategories()[plugin.VarManager.CurrentFilter.Category].Hide)
			{
				tsCategories.Items[plugin.VarManager.CurrentFilter.Category].PerformClick();
				return;
			}
			if(tsCategories.Items.Count > 0)
			{
				tsCategories.Items[1].PerformClick();
			}
		}

		/// <summary>
		/// A negative stored level means none chosen yet, so the password dialog asks for one, for
		/// example -1 prompts while 2 is applied directly. An accepted level is stored both in the
		/// variable manager and in the config, so later calls skip the prompt. Cancelling closes
		/// the document and returns false.
		/// </summary>
		private bool SetAccessLevel()
		{
			Util.LogIt(Util.LogLevel.Detailed, "CommissioningDocument.SetAccessLevel");
			bool retBool = false;
			if(Config.ConfigStore.UserAccessLevel < 0)
			{
				InputPassword inputPassword = new InputPassword();
				inputPassword.RightsList = plugin.VarManager.GetAccessLevels();
				inputPassword.ShowDialog();
				if(inputPassword.DialogResult == DialogResult.OK)
				{
					plugin.VarManager.AccessLevel = inputPassword.AccessLevel;
					Config.ConfigStore.UserAccessLevel = inputPassword.AccessLevel;
					retBool = true;
				}
				else
				{
					retBool = false;
					Close();
				}
			}
			else
			{
				plugin.VarManager.AccessLevel = Config.ConfigStore.UserAccessLevel;
				retBool = true;
			}
			return retBool;
		}

		/// <summary>
		/// Teardown order: the list's reading and writing stop before a link source is disconnected
		/// and marked offline, the lists run their close operations, and the container events, the
		/// page and the driver callback are released. The null check covers teardown before
		/// InitUserControls ran, as after a failed load; both lists are created together, so one
		/// check covers both.
		/// </summary>
		private void ExitDoc()
		{
			Util.LogIt(Util.LogLevel.Detailed, "CommissioningDocument.CommissioningDocument_FormClosing");
			if(usrConfVarList != null)
			{
				usrConfVarList.StopRead();
				usrConfVarList.StopWrite();
			}
			if(Config.ConfigStore.DataSource == Store.DataSourceOption.TLAN || Config.ConfigStore.DataSource == Store.DataSourceOption.Rs485)
			{
				plugin.Driver.Disconnect_Device((uint)Config.ConfigStore.CommunicationAddress, false);
				plugin.SetOnLine(false);
			}
			if(usrConfVarList != null)
			{
				usrConfVarList.BeforeCloseOperations();
				usrSuperParVarList.BeforeCloseOperations();
			}

			plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageChanged -= new EventPageChangedDelegate(DocumentContainer_PageChanged );
			plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageCloseRequest -= new EventPageCloseRequestDelegate(DocumentContainer_PageCloseRequest );
			plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageLoaded -= new EventPageLoadedDelegate(DocumentContainer_PageLoaded );
			// Removes this plugin's setup page from the container, keyed by plugin.Context +
			// ".Setup".
			plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.Remove(plugin.Context, plugin.Context + ".Setup");
			plugin.Driver.Msg_Callback(null);
		}

		#region Configuration
		#region Writing/Reading
		/// <summary>
		/// Writes through the configuration list with config set 0 selected. After a successful
		/// write, ReadValue is set to WriteValue and the variable is marked NotWrittenForReadback.
		/// For a write back to the same link as the source, only differing variables are touched:
		/// one with ReadValue 5 and WriteValue 7 becomes 7 and is marked, while one at 3/3 keeps
		/// its status. For any other destination every variable is updated.
		/// </summary>
		bool WriteSingle(Store.DataDestinationOption dest)
		{
			bool retBool = false;

			plugin.Driver.Set_Current_ConfigSet(0);

			retBool = usrConfVarList.WriteVars(false, dest);

			if(retBool)
			{
				if((dest == Store.DataDestinationOption.TLAN && Config.ConfigStore.DataSource == Store.DataSourceOption.TLAN ) ||
					(dest == Store.DataDestinationOption.Rs485 && Config.ConfigStore.DataSource == Store.DataSourceOption.Rs485 ))
				{
					foreach (VariableData variable in plugin.VarManager.GetVariables().Values)
					{
						if(variable.ReadValue != variable.WriteValue)
						{
							variable.ReadValue = variable.WriteValue;
							variable.WriteStatus = VariableData.WriteStatusOption.NotWrittenForReadback;
						}
					}
				}
				else
				{
					foreach (VariableData variable in plugin.VarManager.GetVariables().Values)
					{
						variable.ReadValue = variable.WriteValue;
						variable.WriteStatus = VariableData.WriteStatusOption.NotWrittenForReadback;
					}
				}
			}
			return retBool;
		}

		/// <summary>
		/// Holds bWorking while its dialogs are open, so no other transfer starts. TLAN with
		/// address 0 is refused. For RS485, if the LAN address variable is set to a different value
		/// than the address in use, say 5 against 3, the user is warned and Cancel stops the write.
		/// When that variable does not exist the check is skipped.
		/// </summary>
		private bool CanWriteAll()
		{
			if(bWorking) return false;
			bool canWrite = true;
			bWorking = true;
			if(Config.ConfigStore.DataDestination == Store.DataDestinationOption.TLAN &&
				Config.ConfigStore.CommunicationAddress == 0)
			{
				MessageBox.Show(T.Get("%COMMON.TLANNOADDRESS0%", "TLan connection does not support address 0"), "", MessageBoxButtons.OK, MessageBoxIcon.Stop);
				canWrite = false;
			}
			else if(Config.ConfigStore.DataDestination == Store.DataDestinationOption.Rs485)
			{
				VariableData lanAddress = plugin.VarManager.GetVarData(Config.ConfigStore.LanAddressVarName);
		
				if(lanAddress != null)
				{
					if(lanAddress.WriteValue != Config.ConfigStore.CommunicationAddress)
					{
						string txt = T.Get("%SETUP.DIFFERENTLANADDRESS%", "The value of Lan Address that will be written ({0}) is different from lan address of currently connected device ({1}). If you continue, at the end of writing the device will only be reachable to new Lan address");
						txt = String.Format(txt, lanAddress.WriteValue, Config.ConfigStore.CommunicationAddress);
						string caption = T.Get("%SETUP.DIFFERENTLANADDRESSTITLE%", "Different Lan Address");
						DialogResult result = MessageBox.Show(txt, caption, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
						if(result == DialogResult.Cancel)
						{
							canWrite = false;
						}
					}
				}
			}
			bWorking = false;
			return canWrite;
		}

		/// <summary>
		/// The address 0 check applies to a TLAN source, since this gates reading.
		/// </summary>
		private bool CanReadAll()
		{
			if(bWorking) return false;
			bWorking = true;
			bool retBool = true;
			if(Config.ConfigStore.DataSource == Store.DataSourceOption.TLAN &&
				Config.ConfigStore.CommunicationAddress == 0)
			{
				MessageBox.Show(T.Get("%COMMON.TLANNOADDRESS0%", "TLan connection does not support address 0"), "", MessageBoxButtons.OK, MessageBoxIcon.Stop);
				retBool = false;
			}
			bWorking = false;
			return retBool;
		}

		/// <summary>
		/// Returns true only when config set 0 is selected, the list read succeeds, the document is
		/// not closing and ConfigurationAlreadyRead is set; a successful read with that flag unset
		/// still returns false. Min/max checking runs only in the true case.
		/// </summary>
		private bool ReadSingle()
		{
			bool retBool = false;

			UInt16 ret = plugin.Driver.Set_Current_ConfigSet(0);
			if(ret != IDriver.Driver_Err_List.Driver_Err_NoError)
				return false;

			if(usrConfVarList.ReadVars() && !isOnClose && Config.ConfigStore.ConfigurationAlreadyRead)
			{
				plugin.VarManager.UpdateMinMax();
				List<String> minmax;
				bool fixMinMax = false;
				// An empty notification under INVALIDMINMAXID is sent before this check posts its
				// own messages with that id.
				plugin.Notification("", INVALIDMINMAXID);
				// Out-of-range variables are checked again after every pass of fix dialogs. The
				// loop ends once none remain or any variable cannot be fixed. For example, one
				// variable fixed through the dialog and another with Min 10 and Max 5 end the loop
				// after that pass with one notification.
				do
				{
					minmax = plugin.VarManager.CheckMinMax(null);
					foreach(String varName in minmax)
					{
						if(!FixOutOfRange(varName))
						{
							fixMinMax = true;
						}
					}
				}while (minmax.Count > 0 && !fixMinMax);

				retBool = true;
			}
			return retBool;
		}

		/// <summary>
		/// A variable whose range is valid (Max - Min at least 0) gets the min/max edit dialog, and
		/// true is returned whatever the user does there. An inverted range is only reported,
		/// showing the value and its limits, and false is returned.
		/// </summary>
		private bool FixOutOfRange(String varName)
		{
			VariableData var = plugin.VarManager.GetVarData(varName);
			if((var.Max - var.Min) >= 0)
			{
				VarEditMinMax edit = new VarEditMinMax();
				edit.StartPosition = FormStartPosition.CenterScreen;
				edit.Variable = var;
				edit.VarManager = plugin.VarManager;
				edit.UpdateVarAfterEdit = true;
				edit.ShowDialog();
				return true;
			}
			else
			{
				plugin.Notification(T.Get("%SETUP.INVALIDMINMAX%", "Variable {0} has invalid min/max and will not be fixed. Value = {1} Min = {2} Max = {3}", varName,
					plugin.VarManager.VarToShow(var, true, var.ReadValue), plugin.VarManager.VarToShow(var, true, (int)var.Min), plugin.VarManager.VarToShow(var, true, (int)var.Max)), INVALIDMINMAXID);
				return false;
			}
		}

		/// <summary>
		/// Unlike WriteAll, this connects through InitDevice for any destination and always
		/// disconnects and marks offline afterwards; variables are flushed only after a successful
		/// write.
		/// </summary>
		private bool WriteOne(Store.DataDestinationOption dest)
		{
			if(bWorking) return false;
			bWorking = true;
			bool retBool = false;
			RetInitDevice retVal = InitDevice(false, dest);
			switch (retVal)
			{
				case RetInitDevice.Ok:
					retBool = WriteSingle(dest);
					if (retBool)
					{
						plugin.Driver.Flush_Variables();
					}
					break;
				case RetInitDevice.InvalidCom:
				case RetInitDevice.NothingDone:
					retBool = true;
					break;
				default:
					retBool = false;
					break;
			}

			plugin.Driver.Disconnect_Device((uint)Config.ConfigStore.CommunicationAddress, false);
			plugin.SetOnLine(false);
			bWorking = false;
			return retBool;
		}

		/// <summary>
		/// Connects through InitDevice for the current source even for links, reads, then always
		/// disconnects and marks offline.
		/// </summary>
		private bool ReadOne()
		{
			if(bWorking) return false;
			bWorking = true;
			bool retBool = false;
			RetInitDevice retVal = InitDevice(true, Config.ConfigStore.DataSource);
			switch (retVal)
			{
				case RetInitDevice.Ok:
					retBool = ReadSingle();
					break;
				case RetInitDevice.InvalidCom:
				case RetInitDevice.NothingDone:
					retBool = true;
					break;
				default:
					retBool = false;
					break;
			}

			plugin.Driver.Disconnect_Device((uint)Config.ConfigStore.CommunicationAddress, false);
			plugin.SetOnLine(false);
			bWorking = false;
			return retBool;
		}

		/// <summary>
		/// Workbench updates are locked for the whole read. A link source is already connected by
		/// the status callback, so it skips InitDevice and is not disconnected. Other sources are
		/// connected here and closed after. InvalidCom and NothingDone are not reported as read
		/// errors.
		/// </summary>
		private bool ReadAll()
		{

			if(bWorking) return false;

			plugin.PluginManager.GUIEngine.WorkBench.LockFromUpdate();
			bWorking = true;
			bool retBool = false;
			RetInitDevice retVal = RetInitDevice.Ok;
			if(Config.ConfigStore.DataSource != Store.DataSourceOption.TLAN &&
				Config.ConfigStore.DataSource != Store.DataSourceOption.Rs485)
			{
				retVal = InitDevice(true, Config.ConfigStore.DataSource);                
			}

			switch (retVal)
			{
				case RetInitDevice.Ok:
					retBool = ReadSingle();
					break;
				case RetInitDevice.InvalidCom:
				case RetInitDevice.NothingDone:
					retBool = true;
					break;
				default:
					retBool = false;
					break;
			}

			if(Config.ConfigStore.DataSource != Store.DataSourceOption.TLAN &&
				Config.ConfigStore.DataSource != Store.DataSourceOption.Rs485)
			{
				plugin.Driver.Disconnect_Device((uint)Config.ConfigStore.CommunicationAddress, false);
				plugin.SetOnLine(false);
			}
			bWorking = false;
			plugin.PluginManager.GUIEngine.WorkBench.UnLockFromUpdate();
			return retBool;
		}

		/// <summary>
		/// Writes every variable to the chosen destination, as ReadAll reads them: a link source
		/// is already connected (the status callback keeps it open), any other destination is
		/// connected here and closed afterwards. The values are committed with Flush_Variables
		/// (checksums, and the file for a model) only after a complete write.
		/// </summary>
		private bool WriteAll()
		{
			if(bWorking) return false;

			plugin.PluginManager.GUIEngine.WorkBench.LockFromUpdate();
			bWorking = true;
			bool retBool = false;
			Store.DataDestinationOption dest = Config.ConfigStore.DataDestination;
			bool linkOpen = Config.ConfigStore.DataSource == Store.DataSourceOption.TLAN ||
				Config.ConfigStore.DataSource == Store.DataSourceOption.Rs485;
			RetInitDevice retVal = RetInitDevice.Ok;
			if(!linkOpen)
			{
				retVal = InitDevice(false, dest);
			}

			switch (retVal)
			{
				case RetInitDevice.Ok:
					// The && short-circuits, so Flush_Variables runs only when WriteSingle
					// succeeded, and its error code also counts against the result.
					retBool = WriteSingle(dest) && plugin.Driver.Flush_Variables() == IDriver.Driver_Err_List.Driver_Err_NoError;
					break;
				case RetInitDevice.InvalidCom:
				case RetInitDevice.NothingDone:
					retBool = true;
					break;
				default:
					retBool = false;
					break;
			}

			// A link connection is left open, as it belongs to the status callback.
			if(!linkOpen)
			{
				plugin.Driver.Disconnect_Device((uint)Config.ConfigStore.CommunicationAddress, false);
				plugin.SetOnLine(false);
			}
			bWorking = false;
			plugin.PluginManager.GUIEngine.WorkBench.UnLockFromUpdate();
			return retBool;
		}

		#endregion
		#region Connection
		/// <summary>
		/// Maps a destination to protocol index, port and address, then connects through the shared
		/// overload. Link ports must contain "COM": "COM3" passes, while an empty port shows a
		/// message and returns InvalidCom without touching the driver. A model destination uses no
		/// port and keeps the initial address.
		/// </summary>
		private RetInitDevice InitDevice(bool reading, Store.DataDestinationOption dest)
		{
			int protocolIndex = 0;
			int speedIndex = 0;  // not used in this driver version
			string com="";
			uint address = 0xFFFFFFFF;

			switch (dest)
			{
				case Store.DataDestinationOption.Model:
                    {
                        protocolIndex = 5;
                        break;
                    }
				case Store.DataDestinationOption.TLAN:
					protocolIndex = 7;
					com = Config.ConfigStore.CommunicationPortTLAN;
					address = 1;
					if(com.IndexOf("COM") == -1)
					{
						MessageBox.Show(T.Get("%HOME.INVALIDCOM%", "Invalid COM port. Please choose a valid COM port."), 
							T.Get("%HOME.INVALIDCOMTITLE%", "Invalid COM port"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
						return RetInitDevice.InvalidCom;
					}
					break;
				case Store.DataDestinationOption.Rs485:
					protocolIndex = 1;
					com = Config.ConfigStore.CommunicationPortRS485;
					address = (uint)Config.ConfigStore.CommunicationAddress;
					if(com.IndexOf("COM") == -1)
					{
						MessageBox.Show(T.Get("%HOME.INVALIDCOM%", "Invalid COM port. Please choose a valid COM port."), 
							T.Get("%HOME.INVALIDCOMTITLE%", "Invalid COM port"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
						return RetInitDevice.InvalidCom;
					}
					break;
			}
			return InitDevice(reading, protocolIndex, speedIndex, com, address, dest);
		}

		/// <summary>
		/// Same mapping for a source; a None source returns Error without touching the driver.
		/// </summary>
		private RetInitDevice InitDevice(bool reading, Store.DataSourceOption source)
		{
			int protocolIndex = 0;
			int speedIndex = 0;  // not used in this driver version
			string com="";
			uint address = 0xFFFFFFFF;
			switch (source)
			{
				case Store.DataSourceOption.None:
					return RetInitDevice.Error;
				case Store.DataSourceOption.Model:
                    {
                        protocolIndex = 5;
                        break;
                }
				case Store.DataSourceOption.TLAN:
					protocolIndex = 7;
					com = Config.ConfigStore.CommunicationPortTLAN;
					address = 1;
					if(com.IndexOf("COM") == -1)
					{
						MessageBox.Show(T.Get("%HOME.INVALIDCOM%", "Invalid COM port. Please choose a valid COM port."), 
							T.Get("%HOME.INVALIDCOMTITLE%", "Invalid COM port"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
						return RetInitDevice.InvalidCom;
					}
					break;
				case Store.DataSourceOption.Rs485:
					protocolIndex = 1;
					com = Config.ConfigStore.CommunicationPortRS485;
					address = (uint)Config.ConfigStore.CommunicationAddress;
					if(com.IndexOf("COM") == -1)
					{
						MessageBox.Show(T.Get("%HOME.INVALIDCOM%", "Invalid COM port. Please choose a valid COM port."), 
							T.Get("%HOME.INVALIDCOMTITLE%", "Invalid COM port"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
						return RetInitDevice.InvalidCom;
					}
					break;
			}
			return InitDevice(reading, protocolIndex, speedIndex, com, address, source);
		}

		/// <summary>
		/// Selects the protocol and connects; once connected, any later failure yields
		/// ConnectedButError or Error. When reading, the firmware and hardware must be read and map
		/// to a 2CF path, and that file is loaded. When writing, those queries are skipped, Get2CF
		/// gets empty strings, its path is not required, and the configured File2CF is used. Either
		/// way packet size and checksum are set from the file. The connection is not closed here;
		/// callers disconnect.
		/// </summary>
		private RetInitDevice InitDevice(bool reading, int protocolIndex, int sourceTypeIndex, string com, uint address, object sourceOrDest)
		{
			RetInitDevice retInit = RetInitDevice.Error;

			string fw = "";
			string hw = "";
			string path2cf = "";

			if (plugin.Driver.Set_Communication_Protocol((ushort)protocolIndex) == IDriver.Driver_Err_List.Driver_Err_NoError)
			{
				if (plugin.Driver.Connect_Device(com, "", 0, 0, address, 0, 0) == IDriver.Driver_Err_List.Driver_Err_NoError)
				{
					retInit = RetInitDevice.ConnectedButError;
					if(!reading || plugin.Driver.Get_Firmware_Version(ref fw) == 0)
					{
						if(!reading || plugin.Driver.Get_Hardware_Type(ref hw) == 0)
						{
							path2cf = plugin.FWManager.Get2CF(fw, hw);
							if(path2cf != "" || !reading)
							{
								File2CF f2cf;
								if(reading)
								{
									f2cf = Get2CFQuick(path2cf);
								}
								else
								{
									f2cf = Config.ConfigStore.File2CF;
								}

								// The boxed enum's type selects the overloads, so packet size and
								// checksum follow the source for reads and the destination for
								// writes.
								if (sourceOrDest is Store.DataSourceOption)
								{
									plugin.SetPacketSize(f2cf, (Config.Store.DataSourceOption)sourceOrDest);
									plugin.SetCheckSum(f2cf, (Config.Store.DataSourceOption)sourceOrDest);
								}
								else if (sourceOrDest is Store.DataDestinationOption)
								{
									plugin.SetPacketSize(f2cf, (Config.Store.DataDestinationOption)sourceOrDest);
									plugin.SetCheckSum(f2cf, (Config.Store.DataDestinationOption)sourceOrDest);
								}
								retInit = RetInitDevice.Ok;
							}
							else
							{
								MessageBox.Show(T.Get("%SETUP.UNSUPPORTEDFWVER%", "Unsupported firmware version"), T.Get("%SETUP.UNSUPPORTEDFW%", "Unsupported Firmware"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
								retInit = RetInitDevice.Error;
							}
						}
					}
				}
			}
			return retInit;
		}
        


		/// <summary>
		/// Loads the 2CF file named by the firmware lookup, showing the wait cursor during the
		/// load.
		/// </summary>
		private File2CF Get2CFQuick(string path2cf)
		{
			File2CF file2cf = new File2CF();

			Cursor oldCursor = Cursor.Current;
			Cursor.Current = Cursors.WaitCursor;

			file2cf.Load(path2cf);

			Cursor.Current = oldCursor;

			return file2cf;
		}

		#endregion
		#region Graphic And Local behaviour
		/// <summary>
		/// Builds a Hide item and an Unhide submenu with one entry per hidden category, tagged with
		/// the category name and labelled with its translation or raw name. ItemClicked on this
		/// strip handles the top-level Hide item, while each submenu entry has its own item_Click
		/// handler.
		/// </summary>
		ContextMenuStrip SetupContextMenu(Dictionary<string, Category> categories)
		{
			Util.LogIt(Util.LogLevel.Detailed, "CommissioningDocument.SetupContextMenu categories.Count:{0}", categories.Count);
			ContextMenuStrip newContextMenu = new ContextMenuStrip();
			ToolStripMenuItem hide = new ToolStripMenuItem(T.Get("%SETUP.HIDE%", "Hide"));
			hide.Tag = MENUHIDE;
			ToolStripMenuItem unhide = new ToolStripMenuItem(T.Get("%SETUP.UNHIDE%", "Unhide"));
			unhide.Tag = MENUUNHIDE;

			foreach (Category category in categories.Values)
			{
				if (category.Hide)
				{
					string text = plugin.VarManager.GetCategoryTranslation(category.Name);
					if (text == "")
					{
                        text = category.Name;
					}
					ToolStripMenuItem mi = new ToolStripMenuItem(text);
					mi.Tag = category.Name;
					mi.Click += new EventHandler(item_Click);
					unhide.DropDownItems.Add(mi);
				}
			}
			newContextMenu.Items.Add(hide);
			newContextMenu.Items.Add(unhide);
			newContextMenu.ItemClicked += new ToolStripItemClickedEventHandler(menu_ItemClicked);
			return newContextMenu;
		}        

		/// <summary>
		/// Hide acts on the recorded right-clicked button: it hides it, saves the hidden state in
		/// the variable manager and rebuilds the bar. With no recorded button the lookup finds
		/// nothing and nothing happens. The Unhide entry itself does nothing here; its submenu
		/// entries do the work.
		/// </summary>
		private void menu_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			Util.LogIt(Util.LogLevel.Detailed, "CommissioningDocument.menu_ItemClicked");
			switch(e.ClickedItem.Tag.ToString())
			{
				case MENUHIDE:
                    {
                        ToolStripItem tsItem = tsCategories.Items[currentClickedCategoryTab];
                        if (tsItem != null)
                        {
                            tsItem.Visible = false;
                            plugin.VarManager.SetCategoryHide(currentClickedCategoryTab, true);
                            InitCategories();
                        }
                        break;
                    }
				case MENUUNHIDE:
					break;
			}
		}

		/// <summary>
		/// Shows the category's button again by its Tag key, clears its hidden state in the
		/// variable manager and rebuilds the bar and menu.
		/// </summary>
		private void item_Click(object sender, EventArgs e)
		{
			Util.LogIt(Util.LogLevel.Detailed, "CommissioningDocument.item_Click");
			ToolStripMenuItem item = (ToolStripMenuItem) sender;
			tsCategories.Items[item.Tag.ToString()].Visible = true;
			plugin.VarManager.SetCategoryHide(item.Tag.ToString(), false);
			InitCategories();
		}

		/// <summary>
		/// Result comes from the configuration list alone.
		/// </summary>
		public bool ApplyDefaults()
		{
			if (usrConfVarList.ApplyDefaults())
			{
				return true;
			}

			return false;
		}

		#endregion
		#region OpenClose
		/// <summary>
		/// Marks online and enables the buttons before connecting; the InitDevice result is not
		/// checked here.
		/// </summary>
		void openConnection()
		{
			bIsOnLine = true;
			adjustUserButtons();
			InitDevice(true, Config.ConfigStore.DataSource);
		}

		/// <summary>
		/// Stops list reading and writing before disconnecting. bIsOnLine is not changed here.
		/// </summary>
		void closeConnection()
		{
			usrConfVarList.StopRead();
			usrConfVarList.StopWrite();
			plugin.Driver.Disconnect_Device((uint)Config.ConfigStore.CommunicationAddress, false);
			plugin.SetOnLine(false);
		}

		/// <summary>
		/// Only a TLAN source is handled. Invoke runs openConnection on the UI thread and the
		/// caller waits until it finishes.
		/// </summary>
		public void OpenConnectionInvoke()
		{
			if(Config.ConfigStore.DataSource == Store.DataSourceOption.TLAN)
			{
				Invoke(new connectionInvoke(openConnection));
			}
		}

		/// <summary>
		/// Only a TLAN source is handled; the caller waits until closeConnection has run on the UI
		/// thread.
		/// </summary>
		public void CloseConnectionInvoke()
		{
			if(Config.ConfigStore.DataSource == Store.DataSourceOption.TLAN)
			{
				Invoke(new connectionInvoke(closeConnection));
			}
		}
		#endregion
		#endregion Configuration
		#endregion
		#region Designer
		/// <summary>
		/// Owns the timer, so disposing the panel with disposing true also disposes tmrDelay.
		/// </summary>
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Runs one deferred setup step, since tmrDelay_Tick stops it on the first tick.
		/// </summary>
		private System.Windows.Forms.Timer tmrDelay;
		private CommissioningEvdEvo.Common.VarToolBoxRed usrVarToolBox;
		private System.Windows.Forms.ToolStrip tsCategories;
		private System.Windows.Forms.TabControl tabPages;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Close calls this with true, which disposes the component container before the base
			// panel.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.tmrDelay = new System.Windows.Forms.Timer(this.components);
			this.tsCategories = new System.Windows.Forms.ToolStrip();
			this.tabPages = new System.Windows.Forms.TabControl();
            this.usrVarToolBox = new CommissioningEvdEvo.Common.VarToolBoxRed();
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
			// usrVarToolBox
			// 
			this.usrVarToolBox.Dock = System.Windows.Forms.DockStyle.Top;
			this.usrVarToolBox.Location = new System.Drawing.Point(0, 0);
			this.usrVarToolBox.Name = "usrVarToolBox";
			this.usrVarToolBox.Size = new System.Drawing.Size(844, 29);
			this.usrVarToolBox.TabIndex = 4;
			this.usrVarToolBox.VarManager = null;
			this.usrVarToolBox.OnChangedFilter += new CommissioningEvdEvo.Common.OnChangedFilterDelegate(this.usrVarToolBox_OnChangedFilter);
			this.usrVarToolBox.OnAction += new CommissioningEvdEvo.Common.OnActionDelegate(this.usrVarToolBox_OnAction);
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

		#endregion
        
    }

}
