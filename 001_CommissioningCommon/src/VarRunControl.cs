using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ObjectStore.ui;

namespace CommissioningCommon
{
    /// <summary>
    /// Support for Run/pause/stop/step watching actions
    /// </summary>
    public class VarRunControl : UserControl
    {
        #region Private and protected members

        /// <summary>
        /// Delegate for Set view methods. Used to invoke in main thread
        /// </summary>
        private delegate void SetViewDelegate();

        /// <summary>
        /// Delegate for Run/pause/step/stop methods. Used to invoke in main thread
        /// </summary>
        private delegate bool OpDelegate();

        /// <summary>
        /// Delegate for Enabling all the buttons. Used to invoke in main thread
        /// </summary>
        /// <param name="enable">If true, will be enables; disbled otherwise</param>
        private delegate void EnableFuncDelegate(bool enable);

        protected IVarManager varManager;
        protected ICommissioningPlugin plugin;
        
        private int[] sampleOptionsSecs;
        private string[] sampleOptionsLabels;
        private int selectedOption;
        private bool stepIsEnabled;

        private int theoricMs;

        public delegate void OnCommandDelegate();
        /// <summary>
        /// New run event
        /// </summary>
        public event OnCommandDelegate OnRun;

        /// <summary>
        /// New stop event
        /// </summary>
        public event OnCommandDelegate OnStop;

        /// <summary>
        /// New pause event
        /// </summary>
        public event OnCommandDelegate OnPause;

        /// <summary>
        /// New step event
        /// </summary>
        public event OnCommandDelegate OnStep;

        /// <summary>
        /// Event before pressing /run. Could be used to cancel run event
        /// </summary>
        public event OnCommandDelegate OnBeforeRun;

        /// <summary>
        /// Event before pressing /stop. Could be used to cancel stop event
        /// </summary>
        public event OnCommandDelegate OnBeforeStop;

        /// <summary>
        /// Event before pressing /pause. Could be used to cancel pause event
        /// </summary>
        public event OnCommandDelegate OnBeforePause;

        /// <summary>
        /// Event before pressing /step. Could be used to cancel step event
        /// </summary>
        public event OnCommandDelegate OnBeforeStep;

        public delegate void OnNewSampleArrivedDelegate(int timeSample);

        /// <summary>
        /// Event raised after a new sample is arrived. Not garantees to be in main thread
        /// </summary>
        public event OnNewSampleArrivedDelegate OnNewSampleArrived;

        public delegate void OnNewEventSampleArrivedDelegate();

        /// <summary>
        /// Event raised after a new event sample is arrived. Not garantees to be in main thread
        /// </summary>
        public event OnNewEventSampleArrivedDelegate OnNewEventSampleArrived;

        private bool coloredBar = true;

        private bool stepAdvice = true;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.CheckBox chkStop;
        private System.Windows.Forms.CheckBox chkRun;
        private System.Windows.Forms.ComboBox cbxSamplePeriod;
        private System.Windows.Forms.Label lblSamplePeriod;
        private DelayedLED picReading;
        private System.Windows.Forms.Timer tmrReading;
        private System.Windows.Forms.CheckBox chkPause;
        private RunBar runBar;
        private System.Windows.Forms.CheckBox chkStep;
        private DelayedLED picEvent;
        private DelayedLED picDelay;

        #endregion

        #region Constructor and initialization

        /// <summary>
        /// Default checked constructor
        /// </summary>
        public VarRunControl()
        {
            InitializeComponent();

            // The Disposed handler detaches from varManager when VarManager has been assigned.
            Disposed += VarRunControl_Disposed;
        }

        /// <summary>
        /// Se the look and feel to all the buttons
        /// </summary>
        private void ResetButtons()
        {
            Util.LogIt(Util.LogLevel.RoutineDetails, "VarRunControl.ResetButtons");
            // All four buttons are cleared here. Each Set*View then checks and colours exactly
            // one.
            chkRun.Checked = false;
            chkStop.Checked = false;
            chkPause.Checked = false;
            chkStep.Checked = false;

            chkRun.ForeColor = Color.Black;
            chkStop.ForeColor = Color.Black;
            chkPause.ForeColor = Color.Black;
            chkStep.ForeColor = Color.Black;
        }

        /// <summary>
        /// Get the timer interval (in millisecs) acording to the choosed sample period
        /// </summary>
        /// <param name="index">Index of the selected sample period</param>
        /// <returns>Millisecs to wait for each sample</returns>
        private int GetMillisecs(int index)
        {
            // The index must be 0..5, matching sampleOptionsSecs, which is filled only in Load.
            // For example, index 4 gives 180 s, which is 180000 ms.
            return sampleOptionsSecs[index] * 1000;
        }

        /// <summary>
        /// Make a Run operation
        /// </summary>
        /// <returns>True if it was succesful</returns>
        private bool Run()
        {
            Util.LogIt(Util.LogLevel.RoutineDetails, "VarRunControl.Run");

            if (OnBeforeRun != null)
            {
                // This is raised before the manager call, even when WatchRun then fails.
                OnBeforeRun();
            }

            // The view, the OnRun event and the lock change only when WatchRun returns true. On
            // failure the click handler reverts the button.
            bool success = false;
            // The period comes from the combo's current index, so it must be set before Run. For
            // example, index 3 gives 60 s, which is 60000 ms passed to WatchRun.
            if (varManager.WatchRun(GetMillisecs(cbxSamplePeriod.SelectedIndex)))
            {
                SetRunView();
                chkStop.Enabled = true;
                chkPause.Enabled = true;
                if (OnRun != null)
                {
                    OnRun();
                }
                // Run, Pause and Step all set File2CxLocked. Only a successful Stop clears it.
                plugin.File2CxLocked = true;
                success = true;
            }
            return success;
        }

        /// <summary>
        /// Set the buttons, etc to the Run look and feel
        /// </summary>
        private void SetRunView()
        {
            ResetButtons();

            chkRun.Checked = true;
            chkRun.ForeColor = Color.Red;

            cbxSamplePeriod.Enabled = false;

            // The bar is animated only when ColoredBar is true. SetStopView stops it under the
            // same condition.
            if (coloredBar) runBar.Start();
        }

        /// <summary>
        /// Make a Stop operation
        /// </summary>
        /// <returns>True if it was succesful</returns>
        private bool Stop()
        {
            Util.LogIt(Util.LogLevel.RoutineDetails, "VarRunControl.Stop");

            if (OnBeforeStop != null)
            {
                OnBeforeStop();
            }

            // If WatchStop fails, the view, the OnStop event and the lock stay as they were.
            bool success = varManager.WatchStop();
            if (success)
            { 
                SetStopView();
                if (OnStop != null)
                {
                    OnStop();
                }

                plugin.File2CxLocked = false;
            }
            return success;
        }

        /// <summary>
        /// Set the buttons, etc to the Stop look and feel
        /// </summary>
        private void SetStopView()
        {
            ResetButtons();

            chkStop.Checked = true;
            chkStop.ForeColor = Color.Red;

            cbxSamplePeriod.Enabled = true;
            if (coloredBar) runBar.Stop();
        }

        /// <summary>
        /// Make a Pause operation
        /// </summary>
        /// <returns>True if it was succesful</returns>
        private bool Pause()
        {
            Util.LogIt(Util.LogLevel.RoutineDetails, "VarRunControl.Pause");

            if (OnBeforePause != null)
            {
                OnBeforePause();
            }

            bool success = varManager.WatchPause();
            if (success)
            {
                SetPauseView();
                if (OnPause != null)
                {
                    OnPause();
                }
                plugin.File2CxLocked = true;
            }
            return success;
        }

        /// <summary>
        /// Set the buttons, etc to the Pause look and feel
        /// </summary>
        private void SetPauseView()
        {
            ResetButtons();

            chkPause.Checked = true;
            chkPause.ForeColor = Color.Red;

            cbxSamplePeriod.Enabled = false;
        }

        /// <summary>
        /// Make a Step operation
        /// </summary>
        /// <returns>True if it was succesful</returns>
        private bool Step()
        {
            Util.LogIt(Util.LogLevel.RoutineDetails, "VarRunControl.Step");

            bool success = false;

            if (OnBeforeStep != null)
            {
                OnBeforeStep();
            }

            DialogResult canStep =DialogResult.Yes ;

            if (stepAdvice)
            {
                canStep = MessageBox.Show( T.Get ("%COMMON.RUN_STEPADVICE%","Step feature is potentially dangerous if you have connected devices that need to be controlled continuosly. Continue?"),
                    T.Get("%COMMON.RUN_STEPADVICETITLE%","Enable Step"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
            }
            // If the user answers No, success stays false, nothing changes, and chkStep_Click
            // unchecks the button again.
            if(canStep==DialogResult.Yes)
            {
                // The warning is cleared as soon as the user says Yes, before WatchStep runs. It
                // is then shown only once per control instance, even if that first step fails.
                stepAdvice = false;

                success = varManager.WatchStep();
                if (success)
                {
                    SetStepView();
                    if (OnStep != null)
                    {
                        OnStep();
                    }
                    plugin.File2CxLocked = true;
                }
            }
            return success;
        }

        /// <summary>
        /// Set the buttons, etc to the Step look and feel
        /// </summary>
        private void SetStepView()
        {
            ResetButtons();

            chkStep.Checked = true;
            chkStep.ForeColor = Color.Red;

            // While stepping, Stop and Pause are disabled, so only Run or Step can leave this
            // state.
            chkStop.Enabled = false;
            chkPause.Enabled = false;
            cbxSamplePeriod.Enabled = false;
        }

        private void ShowReadingEvent()
        {
            picReading.FlashImage();
        }

        private void ShowDelayEvent()
        {
            picDelay.FlashImage();
        }

        private void ShowEventEvent()
        {
            picEvent.FlashImage();
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Initialize all the internationalized strings
        /// </summary>
        private void InitLang()
        {
            chkPause.Text = T.Get("%COMMON.RUN_PAUSE%", "Pause");
            chkRun.Text = T.Get("%COMMON.RUN_RUN%", "Run");
            chkStop.Text = T.Get("%COMMON.RUN_STOP%", "Stop");
            chkStep.Text = T.Get("%COMMON.RUN_STEP%", "Step");
            lblSamplePeriod.Text = T.Get("%COMMON.RUN_SAMPLEPERIOD%", "Sample Period");
            

       }

        /// <summary>
        /// Complete the initialization based on the variable manager properties
        /// </summary>
        private void PostInit()
        {           
            // PostInit runs on every VarManager assignment. Assigning twice subscribes the
            // handlers twice.
            RegisterReceivingEvent();
            // The handler is removed in VarRunControl_Disposed with a new delegate instance. This
            // works because delegate equality compares target and method.
            varManager.OnNewEventSampleArrived += new CommissioningCommon.OnNewEventSampleArrivedDelegate(varManager_OnNewEventSampleArrived);
            // Any status other than these four leaves the buttons as they are.
            switch (varManager.WatchGetStatus())
            {
                case WatchStatus.Paused:
                    SetPauseView();
                    break;

                case WatchStatus.Running:
                    SetRunView();
                    break;

                case WatchStatus.Stopped:
                    SetStopView();
                    break;

                case WatchStatus.Stepping:
                    SetStepView();
                    break;
            }               
        }

        /// <summary>
        /// Enable/Disable the Run/Pause/Stop/Step acording to the connection status. Should run in main thread.
        /// </summary>
        /// <param name="enable">If true, must be enabled; otherwise false</param>
        private void EnableFunctionality(bool enable)
        {
            // Unlike Enable, this ignores stepIsEnabled and does not touch the sample combo or its
            // label.
            chkRun.Enabled = enable;
            chkPause.Enabled = enable;
            chkStop.Enabled = enable;
            chkStep.Enabled = enable;
        }

        /// <summary>
        /// Called at control initialization
        /// </summary>
        private void VarRunControl_Load(object sender, EventArgs e)
        {
            // Skipped in the designer, so no translation lookups or combo items are created there.
            if (DesignMode)
                return;

            // Initialize to the corresponding value
            string labelSecs = " " + T.Get("%COMMON.RUN_SEC%", "secs.");
            string labelMin = " " + T.Get("%COMMON.RUN_MIN%", "mins.");

            sampleOptionsSecs = new int[] { 1, 15, 30, 60, 180, 300 };
            // The labels must stay parallel to sampleOptionsSecs in length and order. For example,
            // 60 s is shown as "1 mins.".
            sampleOptionsLabels = new string[] { 1 + labelSecs, 15 + labelSecs, 30 + labelSecs, 1 + labelMin, 3 + labelMin, 5 + labelMin };

            cbxSamplePeriod.Items.AddRange(sampleOptionsLabels);

            // selectedOption can be set through SelectedOption before Load to choose the initial
            // period. It defaults to 0, which is 1 s. Setting it after Load does not move the
            // combo.
            cbxSamplePeriod.SelectedIndex = selectedOption;

            InitLang();
        }

        /// <summary>
        /// Store the selected option
        /// </summary>
        private void cbxSamplePeriod_SelectedIndexChanged(object sender, EventArgs e)
        {
            selectedOption = cbxSamplePeriod.SelectedIndex;
            // This keeps selectedOption in step with the user's choice so the SelectedOption
            // getter reports it.
            theoricMs = sampleOptionsSecs[selectedOption] * 1000;
        }

        /// <summary>
        /// Run variables watch
        /// </summary>
        private void chkRun_Click(object sender, EventArgs e)
        {
            bool success = Run();
            if (!success)
            {
                // A button-style CheckBox toggles Checked before Click fires, so a failed Run must
                // undo it. On success SetRunView has already set the final state.
                chkRun.Checked = false;
            }
        }

        /// <summary>
        /// Stop variables watch
        /// </summary>
        private void chkStop_Click(object sender, EventArgs e)
        {
            bool success = Stop();
            if (!success)
            {
                chkStop.Checked = false;
            }
        }

        /// <summary>
        /// Pause variables watch
        /// </summary>
        private void chkPause_Click(object sender, EventArgs e)
        {
            bool success = Pause();
            if (!success)
            {
                chkPause.Checked = false;
            }
        }

        /// <summary>
        /// Step variables watch
        /// </summary>
        private void chkStep_Click(object sender, EventArgs e)
        {
            bool success = Step();
            if (!success)
            {
                chkStep.Checked = false;
            }
        }

        /// <summary>
        /// Forward to own event
        /// </summary>
        /// <param name="timeSample">Timestamp</param>
        private void VarManager_OnNewSampleArrived(int timeSample)
        {
            // This runs on whatever thread the manager raises the event on. Subscribers get the
            // same thread.
            ShowReadingEvent();
            if (OnNewSampleArrived != null)
            {
                OnNewSampleArrived(timeSample);
            }
        }

        /// <summary>
        /// Forward new event
        /// </summary>
        private void varManager_OnNewEventSampleArrived()
        {
            ShowEventEvent();
            if (OnNewEventSampleArrived != null)
            {
                OnNewEventSampleArrived();
            }
        }

        /// <summary>
        /// Execute cleaning operations on disposing
        /// </summary>
        private void VarRunControl_Disposed(object sender, EventArgs e)
        {
            if (varManager == null)
                return;

            DeregisterReceivingEvent();

            varManager.OnNewEventSampleArrived -= new CommissioningCommon.OnNewEventSampleArrivedDelegate(varManager_OnNewEventSampleArrived);
        }

        /// <summary>
        /// Called when an error happened while trying to connect
        /// </summary>
        private void Connection_OnErrorConnecting(int err)
        {
            // Any exception from dispatching is discarded, so it never reaches the connection's
            // calling thread.
            try
            {
                // Invoke needs a window handle. Without one, the call is dispatched to the main
                // thread through Invoker.
                if (IsHandleCreated)
                {
                    Invoke(new EnableFuncDelegate(EnableFunctionality), false);
                }
                else
                {
                    Invoker.Instance.MainInvokeUI(new EnableFuncDelegate(EnableFunctionality), false);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Called when connection is closed. Change UI interface and set the stop state.
        /// </summary>
        private void Connection_OnDisconnected()
        {
            try
            {
                if (IsHandleCreated)
                {
                    // The stop view comes first and disabling second, so the buttons end disabled.
                    // SetStopView itself re-enables the sample combo.
                    Invoke(new SetViewDelegate(SetStopView));
                    Invoke(new EnableFuncDelegate(EnableFunctionality), false);
                }
                else
                {
                    Invoker.Instance.MainInvokeUI(new SetViewDelegate(SetStopView));
                    Invoker.Instance.MainInvokeUI(new EnableFuncDelegate(EnableFunctionality), false);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Called when a new connection has been opened. Change UI interface and set the stop state.
        /// </summary>
        private void Connection_OnConnected()
        {
            try
            {
                if (IsHandleCreated)
                {
                    // On a new connection the stop view is shown first, then all four buttons are
                    // enabled.
                    Invoke(new SetViewDelegate(SetStopView));
                    Invoke(new EnableFuncDelegate(EnableFunctionality), true);
                }
                else
                {
                    Invoker.Instance.MainInvokeUI(new SetViewDelegate(SetStopView));
                    Invoker.Instance.MainInvokeUI(new EnableFuncDelegate(EnableFunctionality), true);
                }
            }
            catch (Exception)
            {
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Set the variable manager to check Run/Stop/Pause status. Used at control initialization.
        /// </summary>
        public IVarManager VarManager
        {
            set
            {
                varManager = value;
                PostInit();
            }
        }

        /// <summary>
        /// Set the COMMON plugin to control its connection status. Used at control initialization.
        /// </summary>
        public ICommissioningPlugin Plugin
        {
            set
            {
                plugin = value;
                
                // Icons are loaded from plugin.Images before the connection events are attached.
                InitIcons();

                plugin.OnConnected += Connection_OnConnected;
                plugin.OnDisconnected += Connection_OnDisconnected;
                plugin.OnErrorConnecting += Connection_OnErrorConnecting;

                // The initial button state follows the connection state at the moment the plugin
                // is assigned.
                EnableFunctionality(plugin.Connection.IsConnected());
            }
        }

        /// <summary>
        /// Get or set if the color bar should be animated
        /// </summary>
        public bool ColoredBar
        {
            get
            {
                return coloredBar;
            }
            set
            {
                coloredBar = value;
                // This starts or stops the bar at once, whatever the current watch state.
                if (value)
                    runBar.Start();
                else
                    runBar.Stop();
            }
        }

        /// <summary>
        /// Visibility of the color bar
        /// </summary>
        public bool ColoredBarVisible
        {
            get
            {
                return runBar.Visible;
            }
            set
            {
                runBar.Visible = value;
            }
        }

        /// <summary>
        /// Gets the selected option in the sample time combo
        /// </summary>
        public int SelectedOption
        {
            get
            {
                return selectedOption;
            }
            set
            {
                selectedOption = value;
            }
        }

        #endregion

        #region Protected operation

        /// <summary>
        /// Init all the toolbar icons
        /// </summary>
        protected virtual void InitIcons()
        {
            int size = 16;

            // Every image is scaled to a 16x16 thumbnail to fit the 24-pixel-high buttons.
            chkRun.Image = plugin.Images[ImageStore.ImageListEnum.WatchedRun].GetThumbnailImage(size, size, null, IntPtr.Zero);
            chkPause.Image = plugin.Images[ImageStore.ImageListEnum.WatchedPause].GetThumbnailImage(size, size, null, IntPtr.Zero);
            chkStop.Image = plugin.Images[ImageStore.ImageListEnum.WatchedStop].GetThumbnailImage(size, size, null, IntPtr.Zero);
            chkStep.Image = plugin.Images[ImageStore.ImageListEnum.WatchedStep].GetThumbnailImage(size, size, null, IntPtr.Zero);

            picReading.ImageDelayed = plugin.Images[ImageStore.ImageListEnum.Tick].GetThumbnailImage(size, size, null, IntPtr.Zero);
            picEvent.ImageDelayed = plugin.Images[ImageStore.ImageListEnum.TickAlt].GetThumbnailImage(size, size, null, IntPtr.Zero);
            picDelay.ImageDelayed = plugin.Images[ImageStore.ImageListEnum.Delete].GetThumbnailImage(size, size, null, IntPtr.Zero);
        }

        /// <summary>
        /// Attach the to the OnNewSampleArrived event
        /// </summary>
        protected virtual void RegisterReceivingEvent()
        {
            Util.LogIt(Util.LogLevel.RoutineDetails, "VarRunControl.RegisterReceivingEvent");

            varManager.OnNewSampleArrived += VarManager_OnNewSampleArrived;
        }

        /// <summary>
        /// Dettach the to the OnNewSampleArrived event
        /// </summary>
        protected virtual void DeregisterReceivingEvent()
        {
            Util.LogIt(Util.LogLevel.RoutineDetails, "VarRunControl.DeregisterReceivingEvent");

            varManager.OnNewSampleArrived -= VarManager_OnNewSampleArrived;
        }
        
        #endregion

        #region Public methods

        /// <summary>
        /// Forces the run command executing the corresponding method. Exceptions not catched. Should run in main thread
        /// </summary>
        /// <returns>True if the operation was successful</returns>
        public bool ForceRun()
        {
            // Invoke blocks until Run finishes on the UI thread and returns its result boxed,
            // hence the cast.
            if (IsHandleCreated)
                return (bool) Invoke(new OpDelegate(Run));

            return (bool) Invoker.Instance.MainInvokeUI(new OpDelegate(Run));
        }

        /// <summary>
        /// Forces the pause command executing the corresponding method. Exceptions not catched. Should run in main thread
        /// </summary>
        /// <returns>True if the operation was successful</returns>
         public bool ForcePause()
        {
            if (IsHandleCreated)
                return (bool)Invoke(new OpDelegate(Pause));

            return (bool)Invoker.Instance.MainInvokeUI(new OpDelegate(Pause));
        }

        /// <summary>
        /// Forces the stop command executing the corresponding method. Exceptions not catched. Should run in main thread
        /// </summary>
        /// <returns>True if the operation was successful</returns>
        public bool ForceStop()
        {
            if (IsHandleCreated)
                return (bool)Invoke(new OpDelegate(Stop));

            return (bool)Invoker.Instance.MainInvokeUI(new OpDelegate(Stop));
        }

        /// <summary>
        /// Forces the step command executing the corresponding method. Exceptions not catched. Should run in main thread
        /// </summary>
        /// <returns>True if the operation was successful</returns>
        public bool ForceStep()
        {
            // Step may show the warning dialog, so this call can block until the user answers.
            if (IsHandleCreated)
                return (bool)Invoke(new OpDelegate(Step));

            return (bool)Invoker.Instance.MainInvokeUI(new OpDelegate(Step));
        }

        /// <summary>
        /// Enable/disable the control acording to the parameter
        /// </summary>
        /// <param name="enable"></param>
        public virtual void Enable(bool enable)
        {
            chkRun.Enabled = enable;
            // Step is enabled only when both the control and EnableStep allow it.
            chkStep.Enabled = enable && stepIsEnabled;
            chkStop.Enabled = enable;
            chkPause.Enabled = enable;
            lblSamplePeriod.Enabled = enable;
            if (varManager != null)
            {
                // The sample period can change only while watching is stopped. With no manager it
                // stays disabled.
                if (varManager.WatchGetStatus() == WatchStatus.Stopped)
                {
                    cbxSamplePeriod.Enabled = enable;
                }
                else
                {
                    cbxSamplePeriod.Enabled = false;
                }
            }
            else
            {
                cbxSamplePeriod.Enabled = false;
            }
        }
        
        /// <summary>
        /// Enable step button acording to the parameter
        /// </summary>
        public void EnableStep(bool enable)
        {
            stepIsEnabled = enable;
            // This sets the button directly, regardless of the last value passed to Enable.
            chkStep.Enabled = stepIsEnabled;
        }

        /// <summary>
        /// Hide Sample Time labels
        /// </summary>
        public void HideSampleTime()
        {
            lblSamplePeriod.Visible = false;
            cbxSamplePeriod.Visible = false;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }        

        #endregion

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.chkStop = new System.Windows.Forms.CheckBox();
            this.chkRun = new System.Windows.Forms.CheckBox();
            this.cbxSamplePeriod = new System.Windows.Forms.ComboBox();
            this.lblSamplePeriod = new System.Windows.Forms.Label();
            this.tmrReading = new System.Windows.Forms.Timer(this.components);
            this.chkPause = new System.Windows.Forms.CheckBox();
            this.chkStep = new System.Windows.Forms.CheckBox();
            this.picDelay = new DelayedLED();
            this.picEvent = new DelayedLED();
            this.picReading = new DelayedLED();
            this.runBar = new RunBar();
            ((System.ComponentModel.ISupportInitialize)(this.picDelay)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picEvent)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picReading)).BeginInit();
            this.SuspendLayout();
            // 
            // chkStop
            // 
            this.chkStop.Appearance = System.Windows.Forms.Appearance.Button;
            this.chkStop.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.chkStop.ImageKey = "Stop";
            this.chkStop.Location = new System.Drawing.Point(286, 2);
            this.chkStop.Name = "chkStop";
            this.chkStop.Size = new System.Drawing.Size(79, 24);
            this.chkStop.TabIndex = 27;
            this.chkStop.Text = "*Stop";
            this.chkStop.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.chkStop.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.chkStop.UseVisualStyleBackColor = true;
            this.chkStop.Click += new System.EventHandler(this.chkStop_Click);
            // 
            // chkRun
            // 
            this.chkRun.Appearance = System.Windows.Forms.Appearance.Button;
            this.chkRun.ImageKey = "Run";
            this.chkRun.Location = new System.Drawing.Point(3, 2);
            this.chkRun.Name = "chkRun";
            this.chkRun.Size = new System.Drawing.Size(79, 24);
            this.chkRun.TabIndex = 23;
            this.chkRun.Text = "*Run";
            this.chkRun.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.chkRun.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.chkRun.UseVisualStyleBackColor = true;
            this.chkRun.Click += new System.EventHandler(this.chkRun_Click);
            // 
            // cbxSamplePeriod
            // 
            this.cbxSamplePeriod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxSamplePeriod.FormattingEnabled = true;
            this.cbxSamplePeriod.Location = new System.Drawing.Point(771, 3);
            this.cbxSamplePeriod.Name = "cbxSamplePeriod";
            this.cbxSamplePeriod.Size = new System.Drawing.Size(82, 21);
            this.cbxSamplePeriod.TabIndex = 28;
            this.cbxSamplePeriod.SelectedIndexChanged += new System.EventHandler(this.cbxSamplePeriod_SelectedIndexChanged);
            // 
            // lblSamplePeriod
            // 
            this.lblSamplePeriod.Location = new System.Drawing.Point(690, 4);
            this.lblSamplePeriod.Name = "lblSamplePeriod";
            this.lblSamplePeriod.Size = new System.Drawing.Size(75, 20);
            this.lblSamplePeriod.TabIndex = 29;
            this.lblSamplePeriod.Text = "*Sample Period";
            this.lblSamplePeriod.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tmrReading
            // 
            this.tmrReading.Interval = 200;
            // 
            // chkPause
            // 
            this.chkPause.Appearance = System.Windows.Forms.Appearance.Button;
            this.chkPause.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.chkPause.ImageKey = "Pause";
            this.chkPause.Location = new System.Drawing.Point(116, 2);
            this.chkPause.Name = "chkPause";
            this.chkPause.Size = new System.Drawing.Size(79, 24);
            this.chkPause.TabIndex = 32;
            this.chkPause.Text = "*Pause";
            this.chkPause.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.chkPause.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.chkPause.UseVisualStyleBackColor = true;
            this.chkPause.Click += new System.EventHandler(this.chkPause_Click);
            // 
            // chkStep
            // 
            this.chkStep.Appearance = System.Windows.Forms.Appearance.Button;
            this.chkStep.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.chkStep.ImageKey = "Stop";
            this.chkStep.Location = new System.Drawing.Point(201, 2);
            this.chkStep.Name = "chkStep";
            this.chkStep.Size = new System.Drawing.Size(79, 24);
            this.chkStep.TabIndex = 34;
            this.chkStep.Text = "*Step";
            this.chkStep.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.chkStep.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.chkStep.UseVisualStyleBackColor = true;
            this.chkStep.Click += new System.EventHandler(this.chkStep_Click);
            // 
            // picDelay
            // 
            this.picDelay.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.picDelay.ImageDelayed = null;
            this.picDelay.Location = new System.Drawing.Point(88, 2);
            this.picDelay.Name = "picDelay";
            this.picDelay.Size = new System.Drawing.Size(22, 24);
            this.picDelay.TabIndex = 36;
            this.picDelay.TabStop = false;
            this.picDelay.Visible = false;
            // 
            // picEvent
            // 
            this.picEvent.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.picEvent.ImageDelayed = null;
            this.picEvent.Location = new System.Drawing.Point(88, 3);
            this.picEvent.Name = "picEvent";
            this.picEvent.Size = new System.Drawing.Size(22, 24);
            this.picEvent.TabIndex = 35;
            this.picEvent.TabStop = false;
            this.picEvent.Visible = false;
            // 
            // picReading
            // 
            this.picReading.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.picReading.ImageDelayed = null;
            this.picReading.Location = new System.Drawing.Point(88, 2);
            this.picReading.Name = "picReading";
            this.picReading.Size = new System.Drawing.Size(22, 25);
            this.picReading.TabIndex = 31;
            this.picReading.TabStop = false;
            this.picReading.Visible = false;
            // 
            // runBar
            // 
            this.runBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.runBar.BackColor = System.Drawing.Color.Transparent;
            this.runBar.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.runBar.Location = new System.Drawing.Point(371, 6);
            this.runBar.Margin = new System.Windows.Forms.Padding(4);
            this.runBar.Name = "runBar";
            this.runBar.Size = new System.Drawing.Size(133, 17);
            this.runBar.TabIndex = 33;
            this.runBar.Visible = false;
            // 
            // VarRunControl
            // 
            this.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Controls.Add(this.picDelay);
            this.Controls.Add(this.picEvent);
            this.Controls.Add(this.chkStep);
            this.Controls.Add(this.chkPause);
            this.Controls.Add(this.picReading);
            this.Controls.Add(this.lblSamplePeriod);
            this.Controls.Add(this.cbxSamplePeriod);
            this.Controls.Add(this.chkStop);
            this.Controls.Add(this.chkRun);
            this.Controls.Add(this.runBar);
            this.Name = "VarRunControl";
            this.Size = new System.Drawing.Size(856, 31);
            this.Load += new System.EventHandler(this.VarRunControl_Load);
            ((System.ComponentModel.ISupportInitialize)(this.picDelay)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picEvent)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picReading)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

    }
}
