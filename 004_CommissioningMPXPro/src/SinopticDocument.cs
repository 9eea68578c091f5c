/*
 * Hosts a synoptic view of device variables, a graphics view and a run/stop control bar as one
 * page of the workbench document container. The constructor subscribes to the container's page
 * changed, close request and loaded events, and each handler acts only when the event's NAME
 * equals the plugin name plus ".Sinoptic". The loaded event runs a one-time initialisation that
 * starts the variable manager, fills the synoptic from the stored container or a .syn file, and
 * wires the control bar. A run cycle then goes OnBeforeRun (connect and mark the selected group's
 * variables), OnRun (enable the view), one update per sample on the UI thread, and OnStop (clear
 * the flags and disconnect). The connected flag is shared by Connect, Disconnect and the
 * double-click edit toggle, and closing unsubscribes the events and removes the page.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using CommissioningCommon;
using CommissioningCommon.Sinoptic;
using CommissioningCommon.VarControls;
using System.Threading;

namespace CommissioningMPXPro
{
	/// <summary>
	/// Implements the workbench document view, so the container asks it whether the page may close
	/// and tells it when the page is shown or loaded.
	/// </summary>
	public class SinopticDocument : Panel, IModule , GUIEngine.WorkBench.DocumentContainer.IDocumentView, ObjectStore.state.IManagedDocument
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
        /// <summary>
        /// Synoptic drawing. It lives inside panSinoptic, and its variable manager is set from the
        /// plugin during load.
        /// </summary>
        Sinoptic sinoptic;
        /// <summary>
        /// Control bar docked at the bottom. Its run, stop, sample and group events drive the
        /// monitoring cycle.
        /// </summary>
        VarSinopticSinopticControl sinControl;
        /// <summary>
        /// Graphics view. Only one of graphics and panSinoptic is visible at a time, and the
        /// control bar switches between them.
        /// </summary>
        SinopticGraphics graphics;
        Panel panSinoptic;
        MPXProPlugin plugin;
        /// <summary>
        /// Set only after a successful load. A load that fails leaves it false.
        /// </summary>
        bool alreadyLoaded = false;
        /// <summary>
        /// Set by Connect and cleared by Disconnect. While it is true, double-click edit toggling
        /// is disabled.
        /// </summary>
        bool connected = false;
        /// <summary>
        /// Set when ApplicativeClose starts, and reset when the user cancels or the save is
        /// blocked.
        /// </summary>
        bool isOnClose = false;
        /// <summary>
        /// Created lazily in OnRun and then reused. Each sample marshals it onto the main thread.
        /// </summary>
        UpdateValuesDelegate UpdateValues;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.sinoptic = new Sinoptic();
            this.graphics = new SinopticGraphics();
            this.sinControl = new VarSinopticSinopticControl();
            this.panSinoptic = new System.Windows.Forms.Panel();
            this.panSinoptic.SuspendLayout();
            this.SuspendLayout();
            // 
            // sinoptic
            // 
            this.sinoptic.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.sinoptic.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.sinoptic.EditMode = false;
            this.sinoptic.Location = new System.Drawing.Point(0, 0);
            this.sinoptic.Name = "sinoptic";
            this.sinoptic.Size = new System.Drawing.Size(232, 144);
            this.sinoptic.TabIndex = 0;
            this.sinoptic.VarManager = null;
            // 
            // graphics
            // 
            this.graphics.AutoScroll = true;
            this.graphics.AutoScrollMinSize = new System.Drawing.Size(650, 600);
            this.graphics.Location = new System.Drawing.Point(24, 30);
            this.graphics.Name = "graphics";
            this.graphics.Plugin = null;
            this.graphics.Size = new System.Drawing.Size(232, 144);
            this.graphics.TabIndex = 0;
            this.graphics.Visible = false;
            // 
            // sinControl
            // 
            this.sinControl.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.sinControl.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.sinControl.Location = new System.Drawing.Point(0, 572);
            this.sinControl.Name = "sinControl";
            this.sinControl.SampleSelectedOption = 0;
            this.sinControl.SinopticOptions = null;
            this.sinControl.SinopticSelectedGroup = null;
            this.sinControl.Size = new System.Drawing.Size(870, 40);
            this.sinControl.MinimumSize = new System.Drawing.Size(650, 40);
            this.sinControl.TabIndex = 1;
            // 
            // panSinoptic
            // 
            this.panSinoptic.AutoScroll = true;
            this.panSinoptic.Controls.Add(this.sinoptic);
            this.panSinoptic.Location = new System.Drawing.Point(273, 30);
            this.panSinoptic.Name = "panSinoptic";
            this.panSinoptic.Size = new System.Drawing.Size(384, 243);
            this.panSinoptic.TabIndex = 2;
            // 
            // SinopticDocument
            // 
            this.Controls.Add(this.panSinoptic);
            this.Controls.Add(this.graphics);
            this.Controls.Add(this.sinControl);
            this.Name = "SinopticDocument";
            this.Size = new System.Drawing.Size(870, 605);
            this.panSinoptic.ResumeLayout(false);
            this.ResumeLayout(false);
        }
		#region constructor
		public SinopticDocument(Plugin.IPluginInterface plugin)
		{
            CommissioningCommon.Util.LogIt(Util.LogLevel.High, "CommissioningDocument Created");

			if (DesignMode) return;

            // The cast throws InvalidCastException when the interface is not an MPXProPlugin.
            this.plugin = (MPXProPlugin)plugin;
			InitializeComponent();

            //Register for main event handling (in substitution of old plugin graphicalobject)
            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageChanged +=
                new GUIEngine.WorkBench.DocumentContainer.EventPageChangedDelegate(DocumentContainer_PageChanged);

            // Close requests for this page are routed to SinopticDocument_FormClosing, which can
            // veto the close.
            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageCloseRequest +=
                new GUIEngine.WorkBench.DocumentContainer.EventPageCloseRequestDelegate(DocumentContainer_PageCloseRequest);

            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageLoaded +=
                new GUIEngine.WorkBench.DocumentContainer.EventPageLoadedDelegate(DocumentContainer_PageLoaded);
		}
        #endregion
        
        #region new plugin methods

        /// <summary>
        /// Every page change in the container raises this event. Only a change to this page
        /// activates the document, and any exception from the activation is discarded.
        /// </summary>
        private void DocumentContainer_PageChanged(object sender, GUIEngine.WorkBench.IEventElementParams otherElements)
        {
            string name = (string)otherElements["NAME"];
            if (plugin.Name + "." + DocName == name)
            {
                try
                {
                    SnopticDocument_Activated(sender);
                }
                catch 
                {
                }
            }
        }

        private void DocumentContainer_PageCloseRequest(object sender, GUIEngine.WorkBench.ControlEventArgs.ITabControlCancelEventArgs e, GUIEngine.WorkBench.IEventElementParams otherElements)
        {
            string name = (string)otherElements["NAME"];
            if (plugin.Name + "." + DocName == name)
            {
                SinopticDocument_FormClosing(sender, e);
            }
        }


        /// <summary>
        /// Loading is deferred to the container's page-loaded event rather than the constructor.
        /// CommissioningDocument_Load ignores repeated calls.
        /// </summary>
        private void DocumentContainer_PageLoaded(GUIEngine.WorkBench.IEventElementParams otherElements)
        {
            string message = (string)otherElements["NAME"];
            //Realize the initialize of the document
            if (plugin.Name + "." + DocName == message)
            {
                CommissioningDocument_Load();
            }
        }

        #endregion

        #region IDocumentView Members

        public GUIEngine.IGUIEngine SetGUIEngine
        {
            set
            {
                throw new Exception("The method or operation is not implemented.");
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

        public object InnerForm
        {
            get { return this; }
        }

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
                return "Sinoptic";
            }
        }

        /// <summary>
        /// Always reports modified, and the setter ignores its value.
        /// </summary>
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
        /// Asks whether to save before the application exits, and returns true when the exit may go
        /// ahead. Yes saves only when a model is selected and the firmware is unchanged; otherwise
        /// it warns and refuses the exit. No allows the exit without saving. Cancel or any other
        /// result refuses it. Once the exit is allowed, monitoring is stopped and the call blocks
        /// until the watch is idle.
        /// </summary>
        public bool ApplicativeClose(bool onClose)
        {
            DialogResult result;
            bool closeApplyed = false;

            isOnClose = true;

            result = MessageBox.Show(T.Get("%FILEMANAGEMENT.SAVEBEFOREEXIT%", "Save project before exit?"),
                T.Get("%FILEMANAGEMENT.SAVEPROJECT%", "Save project"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            switch (result)
            {
                case DialogResult.Yes:
                    // An empty model name or a firmware change made by the user blocks the save
                    // and the exit.
                    if (Config.ConfigStore.ModelName == "" || Config.ConfigStore.UserChangedFW)
                    {
                        MessageBox.Show(T.Get("%PLUGIN.SELECTMODELBEFORESAVE%", "No model has been selected or release firmware was changed. Please select a model before to save project"),
                                        T.Get("%PLUGIN.SELECTMODELBEFORESAVETITLE%", "Select model before save"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        isOnClose = false;
                        closeApplyed = false;
                    }
                    else
                    {
                        plugin.Save2CW(false);
                        closeApplyed = true;
                    }
                    break;

                case DialogResult.No:
                    closeApplyed = true;
                    break;

                case DialogResult.Cancel:
                    isOnClose = false;
                    closeApplyed = false;
                    break;
                default:
                    isOnClose = false;
                    closeApplyed = false;
                    break;
            }
            if (closeApplyed)
            {
                sinControl.ForceStop();
                // Polls every 200 ms on the calling thread. The UI stays frozen until the variable
                // manager reports Idle.
                while (plugin.VarManager.WatchGetStatus() != WatchStatus.Idle)
                {
                    Thread.Sleep(200);
                }
            }
            return closeApplyed;
        }

        public bool IsOnClose
        {
            get { return isOnClose; }
        }

        public bool IsOnCancelClose
        {
            get { return false; }
        }


        public void ResetClosingStatus()
        {
        }

        /// <summary>
        /// A close is allowed only while the synoptic's variable manager has no active watch.
        /// </summary>
        public bool CanClose()
        {
            return (sinoptic.VarManager.WatchGetStatus() == WatchStatus.Idle);
        }

        /// <summary>
        /// Undoes the NotificationHide done during load, detaches from the container events,
        /// removes the page and then disposes the panel.
        /// </summary>
        public void Close()
        {
            plugin.NotificationRestore();
            ExitDoc();
            Dispose(true);
        }

        bool GUIEngine.WorkBench.DocumentContainer.IDocumentView.Visible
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

        #region IModule Members
        public void UpdateWorkspace()
        {
        }
        public void UpdateUserRight()
        {
            //Nothing
        }
        public void EnableHelp(CommissioningCommon.Help help)
        {
            Util.LogIt(Util.LogLevel.Low, "SinopticDocument.EnableHelp");
            help.EnablePanelHelp(this);
        }
        public void UpdateView()
        {
        }
        public void DisableFunctionality(Services services)
        {
        }

        public bool IsWorking()
        {
            return false;
        }

        public bool[] ColsHidden
        {
            get { return null; }
            set
            {
            }
        }

        public void UpdateFromOT()
        {
        }

        #endregion


		#region Basic Event Functions
		/*************************/

		void CommissioningDocument_Load()
		{	//Load Event
			// Several loaded events may arrive. The flag is set only at the end, so a failed start
			// can be retried on a later event.
			if (alreadyLoaded)
                return;

            Util.LogIt(Util.LogLevel.Medium, "SinopticDocument_Load");

			if (DesignMode) return;

            // Close is called when the variable manager fails to start, and the method then
            // returns without running the initialisation below.
            if (!plugin.InitVarManager(false, false))
            {
                Close();
                return;
            }
            // Paired with NotificationRestore in Close.
            plugin.NotificationHide();

            // The order matters. InitSinoptic stores the synoptic container in the config, and
            // InitSinopticControlBar reads the group names from it. InitSinoptic also sets the
            // control bar's sample option.
            InitSinoptic();
            InitSinopticControlBar();
            InitGraphics();

			alreadyLoaded = true;
        }
        /// <summary>
        /// Clears only the Watched and Logged flags; Graphed is kept for the graphics view. Then
        /// disables the synoptic and drops the device connection.
        /// </summary>
        void sinControl_OnStop(ref bool cancel)
        {
            foreach (VariableData vdata in plugin.VarManager.GetVariables().Values)
            {
                vdata.Watched = false;
                vdata.Logged = false;
            }
            sinoptic.Enable(false);
            Disconnect();
        }
        /// <summary>
        /// Runs before monitoring starts. If the connection fails, setting cancel aborts the run.
        /// Otherwise it clears all three flags on every variable and then marks only the selected
        /// group's variables. Items are watched, logged and graphed, while alarms are only watched
        /// and logged.
        /// </summary>
        void sinControl_OnBeforeRun(ref bool cancel)
        {
            if (Connect())
            {
                foreach (VariableData vdata in plugin.VarManager.GetVariables().Values)
                {
                    vdata.Watched = false;
                    vdata.Logged = false;
                    vdata.Graphed = false;
                }

                VariableData vdataAux;
                foreach (SinItem sinItem in sinoptic.SinContainer.Groups[sinoptic.SelectedGroupName].Items.Values)
                {
                    vdataAux = plugin.VarManager.GetVarData(sinItem.ItemVarName);
                    // Item or alarm names that the variable manager doesn't know return null and
                    // are skipped.
                    if (vdataAux != null)
                    {
                        vdataAux.Watched = true;
                        vdataAux.Logged = true;
                        vdataAux.Graphed = true;
                    }
                }
                foreach (string alarmName in sinoptic.SinContainer.Groups[sinoptic.SelectedGroupName].Alarms.Keys)
                {
                    vdataAux = plugin.VarManager.GetVarData(alarmName);
                    if (vdataAux != null)
                    {
                        vdataAux.Watched = true;
                        vdataAux.Logged = true;
                    }
                }

                // When the control bar has virtualization off, any virtualization already active
                // in the synoptic is cancelled before the run.
                if (!sinControl.EnableVirtualization)
                {
                    sinoptic.CancelVirtualization();
                }

                graphics.InitUserControls();
            }
            else
            {
                cancel = true;
            }
        }
        /// <summary>
        /// Turns off edit mode and applies the control bar's virtualization choice before enabling
        /// the view. The update delegate is built once and kept across runs.
        /// </summary>
        void sinControl_OnRun(ref bool cancel)
        {
            sinoptic.EditMode = false;

            sinoptic.Virtualization = sinControl.EnableVirtualization;

            sinoptic.Enable(true);

            if (UpdateValues == null)
                UpdateValues = new UpdateValuesDelegate(sinoptic.UpdateValues);

            //Force redraw
            sinoptic.UpdateControlViews();
        }
        /// <summary>
        /// A timeSample of -1 marks a sample that did not arrive. It stops the run and warns the
        /// user only when the watch stopped by itself; any other status is ignored. Real samples
        /// refresh the synoptic on the main thread and pass the sample time to the graphics view.
        /// </summary>
        void sinControl_OnNewSampleArrived(int timeSample)
        {
            if (timeSample == -1)
            {
                if (plugin.VarManager.WatchGetStatus() == WatchStatus.AutomaticallyStopped)
                {
                    sinControl.ForceStop();
                    sinoptic.CancelVirtualization();
                    plugin.Driver.Virtualized_Variable_Control(3);
                    MessageBox.Show(T.Get("%SYNOPTIC.BANDWIDTHLIMIT%", "Device has been disconnected or bandwidth limit reached. To avoid to reach bandwidth limit please increase sample time or use a sinoptic with less monitored variables"),
                        T.Get("%SYNOPTIC.BANDWIDTHLIMITTITLE%", "Detected disconnection or bandwidth saturation"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
            else
            {
                ObjectStore.ui.Invoker.Instance.MainInvoke(UpdateValues);

                graphics.NewSampleArrived(timeSample);
            }
        }
        /// <summary>
        /// After the group switch, the sample time is recomputed from the new group's minimum, for
        /// example 7 s selects the 10 s option.
        /// </summary>
        void sinControl_OnGroupSelected(object sender, EventArgs e)
        {
            sinoptic.SetGroup(sinControl.SinopticSelectedGroup);
            plugin.Driver.Virtualized_Variable_Control(3);
            SetSampleTime(sinoptic.GetMinSampleTime());
        }
        
        void sinControl_OnGraphicsSelected()
        {
            graphics.Visible = true;
            panSinoptic.Visible = false;
        }

        void sinControl_OnSinopticSelected()
        {
            graphics.Visible = false;
            panSinoptic.Visible = true;
        }

        /// <summary>
        /// When the page is shown, the plugin menu is switched. The data destination is aligned
        /// with the source only for Rs485 and TLAN; other sources leave it unchanged.
        /// </summary>
        void SnopticDocument_Activated(object sender)
        {
            plugin.SetMenu(MPXProPlugin.Win.Sinoptic);
            switch (Config.ConfigStore.DataSource)
            {
                default:
                    return;

                case Config.Store.DataOption.Rs485:
                    Config.ConfigStore.DataDestination = Config.Store.DataOption.Rs485;
                    return;

                case Config.Store.DataOption.TLAN:
                    Config.ConfigStore.DataDestination = Config.Store.DataOption.TLAN;
                    return;
            }
        }

        /// <summary>
        /// Vetoes the tab close while a watch is running. Otherwise it detaches and removes the
        /// page.
        /// </summary>
        void SinopticDocument_FormClosing(object sender, GUIEngine.WorkBench.ControlEventArgs.ITabControlCancelEventArgs e)
        {
            if (CanClose())
            {
                ExitDoc();
            }
            else
            {
                e.Cancel = true;
            }
        }
        /// <summary>
        /// Removing handlers built from new delegate instances still works, because C# delegates
        /// compare equal when their target and method match.
        /// </summary>
        void ExitDoc()
        {
            Util.LogIt(Util.LogLevel.Medium, "SinopticDocument.SinopticDocument_FormClosing");

            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageChanged -= 
                new GUIEngine.WorkBench.DocumentContainer.EventPageChangedDelegate(DocumentContainer_PageChanged);
            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageCloseRequest -=
                new GUIEngine.WorkBench.DocumentContainer.EventPageCloseRequestDelegate(DocumentContainer_PageCloseRequest);
            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageLoaded -=
                new GUIEngine.WorkBench.DocumentContainer.EventPageLoadedDelegate(DocumentContainer_PageLoaded);

            // Removes the page by the plugin context plus ".Sinoptic".
            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.Remove(plugin.Context, plugin.Context + ".Sinoptic");
        }

        /*************************/
		#endregion

		#region Custom Methods
		/*************************/
        void sinoptic_OnGroupChanged(List<string> groups)
        {
            // Keeps the control bar's group list in step with the synoptic's groups.
            sinControl.SinopticOptions = groups.ToArray();
        }
        /// <summary>
        /// On the first load there is no container in the config. The language-specific
        /// synoptic.syn is then read, or failing that the one in the plugin folder, and the result
        /// is stored in the config. Later loads reuse the stored container and restore the saved
        /// group, keeping the group name that SetGroup returns.
        /// </summary>
        void InitSinoptic()
        {
            panSinoptic.Dock = DockStyle.Fill;

            sinoptic.Location = new Point(3, 3);
            sinoptic.MouseDoubleClick += new MouseEventHandler(sinoptic_MouseDoubleClick);
            sinoptic.OnGroupChanged += new Sinoptic.OnGroupChangedDelegate(sinoptic_OnGroupChanged);
            sinoptic.VarManager = plugin.VarManager;
            sinoptic.Dock = DockStyle.None;

            if(Config.ConfigStore.SinContainer == null)
            {
                string sinPath = "";
                sinPath = Path.Combine(plugin.LocalPath, plugin.PluginManager.Language);
                sinPath = Path.Combine(sinPath, "synoptic.syn");
                string sinPathDefault = Path.Combine(plugin.LocalPath, "synoptic.syn");
                if (File.Exists(sinPath))
                {
                    sinoptic.ReadDataFile(sinPath);
                }
                else if (File.Exists(sinPathDefault))
                {
                    sinoptic.ReadDataFile(sinPathDefault);
                }
                Config.ConfigStore.SinContainer = sinoptic.SinContainer;
                Config.ConfigStore.CurrentSinopticName = sinoptic.SelectedGroupName;
            }
            else
            {
                sinoptic.SetSinContainer(Config.ConfigStore.SinContainer);
                Config.ConfigStore.CurrentSinopticName = sinoptic.SetGroup(Config.ConfigStore.CurrentSinopticName, true);
            }
            // The sample time follows the smallest sample time required by the current group, and
            // the synoptic stays disabled until a run starts.
            plugin.Driver.Virtualized_Variable_Control(3);
            SetSampleTime(sinoptic.GetMinSampleTime());
            sinoptic.Enable(false);
        }
        /// <summary>
        /// Maps seconds to the index of the smallest option that is at least that long. For
        /// example, 0 gives index 0 (1 s), 7 gives index 3 (10 s), 60 gives index 6, and anything
        /// above 60 also falls back to the last index, 6.
        /// </summary>
        void SetSampleTime(int secs)
        {
            int n = 0;
            int[] values = new int[] { 1, 2, 5, 10, 15, 30, 60 };

            if(secs < values[0])
            {
                n = 0;
            }
            else
            {
                n = values.Length - 1;
                for (int i = 0; i < values.Length; i++)
			    {
                    if (secs <= values[i])
		            {
                        n = i;
                        break;
		            }
			    }
            }
            sinControl.SampleSelectedOption = n;
        }
        void InitGraphics()
        {
            graphics.Location = new Point(3, 3);
            graphics.Dock = DockStyle.Fill;
            graphics.Plugin = plugin;
        }
        /// <summary>
        /// Editing opens only when an allow.edit file exists in the startup folder. The file is
        /// deleted on the first double-click, so each file grants one use, and a failed delete is
        /// ignored. While disconnected, a middle-button double-click toggles edit mode, and any
        /// double-click in edit mode adds the context menu.
        /// </summary>
        void sinoptic_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            string FILE_GRAPHICAL_USER = Path.Combine(Application.StartupPath, "allow.edit");
            if (!File.Exists(FILE_GRAPHICAL_USER))
                return;
            
            try
            {
                File.Delete(FILE_GRAPHICAL_USER);
            }
            catch (Exception)
            {
            }

            if (!connected)
            {
                if (e.Button == MouseButtons.Middle)
                {
                    sinoptic.EditMode = !sinoptic.EditMode;
                }
                if (sinoptic.EditMode)
                {
                    sinoptic.AddContextMenu();
                }
            }
        }

        /// <summary>
        /// Wires every control bar event to this document and fills the group list from the
        /// container that InitSinoptic stored.
        /// </summary>
        void InitSinopticControlBar()
        {
            sinControl.Plugin = plugin; //ICommissioning
            sinControl.VarManager = plugin.VarManager;
            sinControl.OnNewSampleArrived += new VarSinopticControl.OnNewSampleArrivedDelegate(sinControl_OnNewSampleArrived);
            sinControl.OnRun += new VarSinopticControl.OnCommandDelegate(sinControl_OnRun);
            sinControl.OnBeforeRun += new VarSinopticControl.OnCommandDelegate(sinControl_OnBeforeRun);
            sinControl.OnStop += new VarSinopticControl.OnCommandDelegate(sinControl_OnStop);
            sinControl.OnGroupSelected += new EventHandler(sinControl_OnGroupSelected);
            sinControl.SinopticOptions = new List<string>(Config.ConfigStore.SinContainer.Groups.Keys).ToArray();
            sinControl.OnGraphicsSelected += new VarSinopticSinopticControl.OnxxxSelectedDelegate(sinControl_OnGraphicsSelected);
            sinControl.OnSinopticSelected+=new VarSinopticSinopticControl.OnxxxSelectedDelegate(sinControl_OnSinopticSelected);
        }

        /// <summary>
        /// Returns true at once when already connected. Only Rs485 and TLAN sources can connect;
        /// they use the same protocol code and differ in the source code and the configured port.
        /// Each driver step must return 0, and any failure returns false with connected left
        /// unchanged.
        /// </summary>
        bool Connect()
        {
            if (connected)
            {
                //Already connected
                return true;
            }                

            //Connect to device
            ushort communicationProtocol = 0;
            ushort dataSource = 0;
            string port = "";

            switch (Config.ConfigStore.DataSource)
            {
                case Config.Store.DataOption.Rs485:
                    communicationProtocol = (ushort)0x01; //RS485
                    dataSource = (ushort)0x00; //RS485
                    port = Config.ConfigStore.CommunicationPortRS485;
                    break;
                case Config.Store.DataOption.TLAN:
                
                    communicationProtocol = (ushort)0x01; //RS485
                    dataSource = (ushort)0x01; //TLAN
                    port = Config.ConfigStore.CommunicationPortTLAN;
                    break;

                default:
                    //Not Connected
                    return false;
            }
      
            if (plugin.Driver.Set_Communication_Protocol(communicationProtocol) == 0)
            {
                if (plugin.Driver.SetSourceType(dataSource) == 0)
                {
                    // True only for the TLAN branch. There the plugin gets a 20000 timeout and is
                    // marked time-demanding; the other branch clears only the flag and leaves the
                    // timeout as it was.
                    if ((communicationProtocol == (ushort)0x01) && (dataSource == (ushort)0x01))
                    {
                        //Optimizaciones para TLAN
                        plugin.Timeout = 20000;
                        plugin.TimeDemanding = true;
                    }
                    else
                    {
                        //Restore parameters for another case..
                        plugin.TimeDemanding = false;
                    }

                    // Connects to the configured device address. On success, the plugin is marked
                    // online before the flag is set.
                    if (plugin.Connect(port, "", 0, 0, (uint)Config.ConfigStore.CommunicationAddress, 0, 0) == 0)
                    {
                        plugin.SetOnLine(true);
                        connected = true;
                        return true;
                    }
                }
            }

            //Not Connected
            return false;
        }

        /// <summary>
        /// Always returns true. When not connected it does nothing; otherwise it disconnects the
        /// configured address and marks the plugin offline.
        /// </summary>
        bool Disconnect()
        {
            if (!connected)
                return true;

            plugin.Driver.Disconnect_Device((uint)Config.ConfigStore.CommunicationAddress, false);
            plugin.SetOnLine(false);
            connected = false;
            return true;
        }


		/*************************/
		#endregion

        #region Delegates broker
        private delegate void UpdateValuesDelegate();
        #endregion
    }
}
