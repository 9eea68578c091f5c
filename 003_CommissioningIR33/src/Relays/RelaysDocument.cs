/*
 * Shows one relay control per boolean variable of the first configured bank and, when the page
 * closes, writes the chosen relay values back into every bank. The constructor subscribes to the
 * workbench document container's page events. Each handler reacts only when the page name is the
 * plugin name, a dot and DocName. Load builds the controls once and activation sets the plugin
 * menu. A close request or Close() runs ExitDoc, which copies values to the banks, unsubscribes
 * and removes the page.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

using GUIEngine.WorkBench;
using GUIEngine.WorkBench.DocumentContainer;
using GUIEngine.WorkBench.ControlEventArgs;
using ObjectStore.state;
using File2CFHelper;
using CommissioningCommon;

namespace CommissioningIR33.Relays
{
	public class RelaysDocument : System.Windows.Forms.Panel, GUIEngine.WorkBench.DocumentContainer.IDocumentView, ObjectStore.state.IManagedDocument, CommissioningCommon.IModule
	{
		private IR33Plugin plugin;
		public IR33Plugin Plugin {
			get { return plugin; }
			set { plugin = value; }
		}
		private bool working = false;
		
		private System.ComponentModel.IContainer components;
		
		public RelaysDocument(Plugin.IPluginInterface plugin)
		{
			// The argument must be an IR33Plugin, otherwise this cast throws InvalidCastException.
			this.plugin = (IR33Plugin)plugin;
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			InitializeComponent();
			
			// The container raises these events for every page, so the handlers filter by name;
			// ExitDoc removes the same three subscriptions.
			plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageChanged += new EventPageChangedDelegate(DocumentContainer_PageChanged);
			plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageCloseRequest += new EventPageCloseRequestDelegate(DocumentContainer_PageCloseRequest);
			plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageLoaded += new EventPageLoadedDelegate(DocumentContainer_PageLoaded);
		}
		
		#region IDocumentView Members
		public GUIEngine.IGUIEngine SetGUIEngine {
			set { throw new Exception("The method or operation is not implemented."); }
		}

		/// <summary>
		/// Set true while ApplicativeClose asks the user and reset to false whenever the close is
		/// refused, so it stays true only after a save or a "No" answer.
		/// </summary>
		private bool isOnClose = false;
		public object InnerForm {
			get { return this; }
		}
		public int DocType {
			get { return 1; }
		}
		
		public string DocName {
			get { return "Relays"; }
		}
		public bool Modified {
			get { return true; }
			set {  }
		}
		public string FileName {
			get { return ""; }
			set {  }
		}
		public GenericItemReference ItemReference {
			get { return null; }
			set {  }
		}
		/// <summary>
		/// Returns true to let the application close and false to stop it.
		/// </summary>
		public bool ApplicativeClose(bool onClose) {
			isOnClose = true;
			DialogResult dr = MessageBox.Show(T.Get("%FILEMANAGEMENT.SAVEBEFOREEXIT%", "Save project before exit?"), T.Get("%FILEMANAGEMENT.SAVEPROJECT%", "Save project"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
			switch (dr) {
				case DialogResult.Yes:
					// The save is refused when no model is chosen or the firmware was changed; the
					// user is warned and the close is cancelled.
					if (Config.ConfigStore.ModelName == "" || Config.ConfigStore.UserChangedFW == true)
          {
          	MessageBox.Show(T.Get("%PLUGIN.SELECTMODELBEFORESAVE%",
          	                    "No model has been selected or release firmware was changed. Please select a model before to save project"), 
           	                 T.Get("%PLUGIN.SELECTMODELBEFORESAVETITLE%", "Select model before save"),
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Stop);
         			isOnClose = false;
         			return false;
          }
					// Saves through the plugin and then allows the close.
					plugin.Save2CW(false);
					return true;
				case DialogResult.No:
					return true;
				case DialogResult.Cancel:
					isOnClose = false;
					return false;
				// Any other dialog result is handled like Cancel.
				default:
					isOnClose = false;
					return false;
			}
		}
		public bool IsOnClose {
			get { return isOnClose; }
		}
		public bool IsOnCancelClose {
			get { return false; }
		}
		public void ResetClosingStatus() {
		}
		public bool CanClose() {
			return true;
		}
		/// <summary>
		/// ExitDoc runs before disposal so the relay values reach the banks while the relay
		/// controls still exist.
		/// </summary>
		public void Close() {
			ExitDoc();
			this.Dispose(true);
		}
		public void UpdateWorkspace() {
		}
		public void UpdateUserRight() {
		}
		public void UpdateView() {
		}

		bool GUIEngine.WorkBench.DocumentContainer.IDocumentView.Visible {
			get { return this.Visible; }
			set { this.Visible = value; }
		}

		#region new Help
		public void EnableHelp(CommissioningCommon.Help help) {
			help.EnablePanelHelp(this);
		}
		#endregion

		#region new require
		public void DisableFunctionality(Services services) {
		}
		#endregion

		public bool IsWorking() { return working; }

		#region cols hidden
		public bool[] ColsHidden {
			get { return null; }
			set {  }
		}
		#endregion
		#endregion

		public void UpdateFromOT() { }

		/// <summary>
		/// Exceptions from activation are caught here and go no further.
		/// </summary>
		void DocumentContainer_PageChanged(object sender, IEventElementParams otherElements) {
			// If the plugin name were P, only the page named "P.Relays" is handled.
			string name = (string)otherElements["NAME"];
			if (plugin.Name + "." + this.DocName == name) {
				try {
					RelaysDocument_Activated(sender);
				} catch (Exception) { }
			}
		}
		void DocumentContainer_PageCloseRequest(object sender, ITabControlCancelEventArgs e, IEventElementParams otherElements)
		{
			string name = (string)otherElements["NAME"];
			if (plugin.Name + "." + this.DocName == name) {
				RelaysDocument_FormClosing(sender, e);
			}
		}
		void DocumentContainer_PageLoaded(IEventElementParams otherElements) {
			string name = (string)otherElements["NAME"];
			if (plugin.Name + "." + this.DocName == name) {
				RelaysDocument_Load();
			}
		}
		
		void RelaysDocument_Activated(object sender)
		{
			plugin.SetMenu(this);
		}
		
		void RelaysDocument_FormClosing(object sender, ITabControlCancelEventArgs e)
		{
			ExitDoc();
		}

		void RelaysDocument_Load()
		{
			
			InitControls();
		}
		
		void panLayout_Resize(object sender, EventArgs e)
		{
			ResizeControls();
		}
		
		/// <summary>
		/// Each child takes the panel's width and keeps its own height, which gives full-width rows
		/// in the top-down, non-wrapping flow panel.
		/// </summary>
		void ResizeControls() {
			foreach (Control c in this.panLayout.Controls) {
				c.Size = new Size(this.panLayout.Width, c.Height);
			}
		}
		
		/// <summary>
		/// Guards InitControls so that a repeated PageLoaded event does not add duplicate controls.
		/// </summary>
		bool alreadyDone = false;

		void InitControls() {
			if (alreadyDone)
				return;
			if (Config.ConfigStore.BanksNR > 0) {
				// Only the first entry the dictionary enumerator yields is loaded into the
				// variable manager; the other banks are touched only when the page closes.
				Dictionary<int, Bank>.Enumerator e = Config.ConfigStore.Banks.GetEnumerator();
				e.MoveNext();
				Bank banco = e.Current.Value;
				VarArray.SetToVarManager(banco, plugin.VarManager, true, true);
				
				int i = 0;
				foreach (VariableData variable in plugin.VarManager.GetVariables().Values) {
		        	// A control is made only for a Bool variable whose access level is at least
		        	// the manager's level. Its Text is the variable name, which
		        	// ApplyRelaysConfToBanks later uses as the lookup key.
		        	if (variable.Type == CommissioningCommon.VarType.Bool && variable.AccessLevel >= plugin.VarManager.AccessLevel) {
		        		RelayControl relay = new RelayControl();
		        		relay.RelaysNr = Config.ConfigStore.NrRelays;
		        		relay.Text = variable.Name;
		        		relay.Description = variable.Description;
		        		relay.RelayValue = variable.WriteValue;
		        		relay.ImageSel   = this.plugin.Images[CommissioningCommon.ImageStore.ImageListEnum.MAINICON_Relay];
		        		relay.ImageUnsel = this.plugin.Images[CommissioningCommon.ImageStore.ImageListEnum.MAINICON_NoRelay];
		        		this.panLayout.Controls.Add(relay);
		        		i++;
		        	}
				}
			} else {
				// With no banks, a single label is shown in place of relay controls.
				Label forAlert = new Label();
				forAlert.Text = T.Get("%RELAY.NOBANKS%", "No banks are available");
				panLayout.Controls.Add(forAlert);
			}
			// Runs in both branches, so the firmware property is read-only once this page is
			// built.
			this.plugin.PropertyGrid.SetPropertyReadOnly("FirmWare", true);
			alreadyDone = true;
			ResizeControls();
		}
		
		void ApplyRelaysConfToBanks() {
			// When there are no banks this outer loop is empty, so the label added in that case is
			// never cast to RelayControl.
			foreach (Bank banco in Config.ConfigStore.Banks.Values) {
				foreach (RelayControl relay in panLayout.Controls) {
					// A bank that has no variable with the relay's name is skipped for that relay.
					VarArray.Variable variable = banco.GetVardata(relay.Text);
					if (variable != null) {
						variable.WValue = relay.RelayValue;
					}
				}
			}
		}
		
		void ExitDoc() {
        	ApplyRelaysConfToBanks();
        	// Removal works with new delegate instances because delegates compare equal by target
        	// and method.
        	plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageChanged -= new EventPageChangedDelegate(DocumentContainer_PageChanged);
			plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageCloseRequest -= new EventPageCloseRequestDelegate(DocumentContainer_PageCloseRequest);
			plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageLoaded -= new EventPageLoadedDelegate(DocumentContainer_PageLoaded);
			// The page is removed by the key formed from the plugin context and ".Relays".
			plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.Remove(plugin.Context, plugin.Context + ".Relays");
		}
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) {
				components.Dispose();
			}
			
			base.Dispose(disposing);
		}
		
		#region Windows Forms Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.panLayout = new System.Windows.Forms.FlowLayoutPanel();
			this.SuspendLayout();
			// 
			// panLayout
			// 
			this.panLayout.AutoScroll = true;
			this.panLayout.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panLayout.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
			this.panLayout.Location = new System.Drawing.Point(0, 0);
			this.panLayout.Name = "panLayout";
			this.panLayout.Size = new System.Drawing.Size(666, 402);
			this.panLayout.TabIndex = 0;
			this.panLayout.WrapContents = false;
			this.panLayout.Resize += new System.EventHandler(this.panLayout_Resize);
			// 
			// RelaysDocument
			// 
			this.Controls.Add(this.panLayout);
			this.Name = "RelaysDocument";
			this.Size = new System.Drawing.Size(666, 402);
			this.ResumeLayout(false);

		}
		private System.Windows.Forms.FlowLayoutPanel panLayout;
		#endregion
	}
}
