/*
 * Runs and stops the variable watch of a synoptic and shows its state. Setting VarManager
 * subscribes to the manager's new-sample event, which this control passes on, and sets the
 * Run/Stop view from the watch status. Run raises OnBeforeRun, starts the watch at the chosen
 * period, switches the view, raises OnRun and sets the plug-in's File2CxLocked. Stop does the
 * reverse. VarManager and Plugin must both be set before Run or Stop is called. ForceRun and
 * ForceStop call these on the UI thread.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ObjectStore.ui;

namespace CommissioningCommon.VarControls
{
    /// <summary>
    /// The bar under a synoptic: Run/Stop of the variables' watch, the synoptic group shown and the
    /// sample period (1, 2, 5, 10, 15, 30 or 60 s; SampleSelectedOption is its index). The command
    /// events may cancel: OnBeforeRun before the watch starts, OnRun and OnStop after. Group and
    /// period can change only while the watch is stopped.
    /// </summary>
    public class VarSinopticControl : UserControl
    {
        #region Private and protected members

        /// <summary>
        /// Matches Run and Stop, so Invoke can call either one and hand back its bool as an object.
        /// </summary>
        private delegate bool OpDelegate();

        protected IVarManager varManager;
        protected ICommissioningPlugin plugin;

        /// <summary>
        /// Sample periods in seconds. selectedOption indexes this array, and the period combo lists
        /// the same entries in the same order.
        /// </summary>
        private static readonly int[] sampleOptionsSecs = new int[] { 1, 2, 5, 10, 15, 30, 60 };
        /// <summary>
        /// Starts at 0, which is 1 s. The SampleSelectedOption setter keeps it in range; the combo
        /// handler writes only non-negative indexes.
        /// </summary>
        private int selectedOption;

        /// <summary>
        /// cancel is passed by ref so that handlers can set it. Of the three command events, only
        /// OnBeforeRun's value is read.
        /// </summary>
        public delegate void OnCommandDelegate(ref bool cancel);
        public delegate void OnNewSampleArrivedDelegate(int timeSample);

        /// <summary>Raised before the watch starts; cancel keeps it stopped.</summary>
        public event OnCommandDelegate OnBeforeRun;
        public event OnCommandDelegate OnRun;
        public event OnCommandDelegate OnStop;

        /// <summary>Raised after a new sample arrived (-1: the watch ended). Not on the main thread.</summary>
        public event OnNewSampleArrivedDelegate OnNewSampleArrived;

        /// <summary>Raised when another group is selected (SinopticSelectedGroup).</summary>
        public event EventHandler OnGroupSelected;

        private System.Windows.Forms.CheckBox chkRun;
        private System.Windows.Forms.CheckBox chkStop;
        private System.Windows.Forms.ComboBox cbxGroup;
        private System.Windows.Forms.Label lblSamplePeriod;
        private System.Windows.Forms.ComboBox cbxSamplePeriod;

        #endregion

        public VarSinopticControl()
        {
            InitializeComponent();
            // Filled here so that SampleSelectedOption can select a period before Load; Load fills
            // the list again.
            FillSampleOptions();
            // Unhooks from the var manager, so samples stop reaching a disposed control.
            Disposed += VarSinopticControl_Disposed;
        }

        #region Operations

        /// <summary>Starts the watch at the selected period. True when it runs.</summary>
        protected virtual bool Run()
        {
            Util.LogIt(Util.LogLevel.RoutineDetails, "VarSinopticControl.Run");
            bool cancel = false;
            if (OnBeforeRun != null)
            {
                OnBeforeRun(ref cancel);
            }
            // Example: selectedOption 3 gives 10 s, so 10000 ms. When the run is cancelled or
            // WatchRun fails, the view and the lock stay as they were.
            if (cancel || !varManager.WatchRun(sampleOptionsSecs[selectedOption] * 1000))
            {
                return false;
            }
            SetRunView();
            if (OnRun != null)
            {
                // The watch already runs at this point, so a cancel set here has no effect.
                OnRun(ref cancel);
            }
            // Set only after a successful start; Stop clears it.
            plugin.File2CxLocked = true;
            return true;
        }

        /// <summary>Stops the watch. True when it stopped.</summary>
        protected virtual bool Stop()
        {
            Util.LogIt(Util.LogLevel.RoutineDetails, "VarSinopticControl.Stop");
            // On failure the view and the lock are unchanged.
            if (!varManager.WatchStop())
            {
                return false;
            }
            SetStopView();
            bool cancel = false;
            if (OnStop != null)
            {
                // Raised after the watch has stopped; any cancel set here is not read.
                OnStop(ref cancel);
            }
            plugin.File2CxLocked = false;
            return true;
        }

        private void SetRunView()
        {
            chkRun.Checked = true;
            chkRun.ForeColor = Color.Red;
            chkStop.Checked = false;
            chkStop.ForeColor = Color.Black;
            cbxGroup.Enabled = false;
            cbxSamplePeriod.Enabled = false;
        }

        private void SetStopView()
        {
            chkRun.Checked = false;
            chkRun.ForeColor = Color.Black;
            chkStop.Checked = true;
            chkStop.ForeColor = Color.Red;
            cbxGroup.Enabled = true;
            cbxSamplePeriod.Enabled = true;
        }

        /// <summary>Stops the watch from any thread. True when it stopped.</summary>
        public bool ForceStop()
        {
            // Invoke needs a window handle and blocks until Stop returns on the UI thread. Until
            // the handle exists, the call goes through Invoker.Instance.MainInvokeUI.
            if (IsHandleCreated)
                return (bool)Invoke(new OpDelegate(Stop));

            return (bool)Invoker.Instance.MainInvokeUI(new OpDelegate(Stop));
        }

        /// <summary>Starts the watch from any thread. True when it runs.</summary>
        public bool ForceRun()
        {
            if (IsHandleCreated)
                return (bool)Invoke(new OpDelegate(Run));

            return (bool)Invoker.Instance.MainInvokeUI(new OpDelegate(Run));
        }

        #endregion

        #region Event handlers

        private void FillSampleOptions()
        {
            // When T has no dictionary yet, these are the defaults.
            string labelSecs = " " + T.Get("%COMMON.RUN_SEC%", "secs.");
            string labelMin = " " + T.Get("%COMMON.RUN_MIN%", "mins.");
            cbxSamplePeriod.Items.Clear();
            foreach (int secs in sampleOptionsSecs)
            {
                // Example: 30 gives "30 secs." and 60 gives 60/60, so "1 mins.".
                cbxSamplePeriod.Items.Add(secs < 60 ? secs + labelSecs : secs / 60 + labelMin);
            }
            // Clearing the items drops the selection, so this restores the chosen period. It also
            // raises SelectedIndexChanged, which writes the same index back.
            cbxSamplePeriod.SelectedIndex = selectedOption;
        }

        private void VarSinopticControl_Load(object sender, EventArgs e)
        {
            // In the designer the translations are skipped, so the "*" texts set in
            // InitializeComponent stay.
            if (DesignMode)
                return;

            chkRun.Text = T.Get("%COMMON.RUN_RUN%", "Run");
            chkStop.Text = T.Get("%COMMON.RUN_STOP%", "Stop");
            lblSamplePeriod.Text = T.Get("%COMMON.RUN_SAMPLEPERIOD%", "Sample Period");
            FillSampleOptions();
        }

        private void chkRun_Click(object sender, EventArgs e)
        {
            // A button-style CheckBox toggles before Click: a failed Run puts it back.
            if (!Run())
            {
                // Unchecks the button again, so it does not show a run that never started.
                chkRun.Checked = false;
            }
        }

        private void chkStop_Click(object sender, EventArgs e)
        {
            if (!Stop())
            {
                // Same as for Run: a failed Stop leaves the button unchecked and the Run view as
                // it was.
                chkStop.Checked = false;
            }
        }

        private void cbxSamplePeriod_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Guards against the index -1 that the combo can report when nothing is selected, so
            // selectedOption stays a valid index into sampleOptionsSecs.
            if (cbxSamplePeriod.SelectedIndex >= 0)
            {
                selectedOption = cbxSamplePeriod.SelectedIndex;
            }
        }

        private void cbxGroup_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Also raised when SinopticOptions or SinopticSelectedGroup select a group in code.
            if (cbxGroup.SelectedIndex >= 0 && OnGroupSelected != null)
            {
                OnGroupSelected(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Runs on whatever thread the manager raises the sample on, so handlers must marshal any
        /// UI work themselves.
        /// </summary>
        private void VarManager_OnNewSampleArrived(int timeSample)
        {
            if (OnNewSampleArrived != null)
            {
                OnNewSampleArrived(timeSample);
            }
        }

        private void VarSinopticControl_Disposed(object sender, EventArgs e)
        {
            if (varManager != null)
            {
                varManager.OnNewSampleArrived -= VarManager_OnNewSampleArrived;
            }
        }

        #endregion

        #region Properties

        public IVarManager VarManager
        {
            set
            {
                // Unhooks the previous manager, so samples never arrive twice or from two
                // managers.
                if (varManager != null)
                {
                    varManager.OnNewSampleArrived -= VarManager_OnNewSampleArrived;
                }
                varManager = value;
                if (varManager == null)
                {
                    return;
                }
                varManager.OnNewSampleArrived += VarManager_OnNewSampleArrived;
                // Takes over a watch that is already running, for example when this control is
                // created while another one started the watch.
                if (varManager.WatchGetStatus() == WatchStatus.Running)
                    SetRunView();
                else
                    SetStopView();
            }
        }

        public ICommissioningPlugin Plugin
        {
            set
            {
                plugin = value;
                // The icons come from the plug-in now, so the value must not be null.
                chkRun.Image = Icon(ImageStore.ImageListEnum.WatchedRun);
                chkStop.Image = Icon(ImageStore.ImageListEnum.WatchedStop);
            }
        }

        /// <summary>The plug-in's image as a 16x16 button icon; none when its list has no such image.</summary>
        private Image Icon(ImageStore.ImageListEnum key)
        {
            Image image = plugin.Images[key];
            // Always scaled to 16x16, whatever the source size or aspect.
            return image == null ? null : image.GetThumbnailImage(16, 16, null, IntPtr.Zero);
        }

        /// <summary>The groups offered; the one selected stays when it is among them, else the first is.</summary>
        public string[] SinopticOptions
        {
            get
            {
                // A copy: changing the array does not change the combo.
                string[] options = new string[cbxGroup.Items.Count];
                cbxGroup.Items.CopyTo(options, 0);
                return options;
            }
            set
            {
                // Read before Clear, because Clear leaves no item selected.
                string current = SinopticSelectedGroup;
                cbxGroup.Items.Clear();
                if (value == null || value.Length == 0)
                {
                    return;
                }
                cbxGroup.Items.AddRange(value);
                // Example: with "B" selected and new options {"A","B"}, index 1 stays selected.
                // With "C" selected, the index is -1, so "A" is selected. Empty or null options
                // leave the combo empty.
                int index = current == null ? -1 : cbxGroup.Items.IndexOf(current);
                cbxGroup.SelectedIndex = index < 0 ? 0 : index;
            }
        }

        /// <summary>The group selected; null when none.</summary>
        public string SinopticSelectedGroup
        {
            get { return (string)cbxGroup.SelectedItem; }
            set { cbxGroup.SelectedItem = value; }
        }

        /// <summary>Index of the sample period (0: 1 s ... 6: 60 s).</summary>
        public int SampleSelectedOption
        {
            get { return selectedOption; }
            set
            {
                // Clamps to 0..6. For example, 9 becomes 6 (60 s) and -2 becomes 0.
                selectedOption = Math.Max(0, Math.Min(value, sampleOptionsSecs.Length - 1));
                // The constructor fills the 7 items, so normally the combo follows. The guard only
                // skips the combo when it has fewer items.
                if (cbxSamplePeriod.Items.Count > selectedOption)
                {
                    cbxSamplePeriod.SelectedIndex = selectedOption;
                }
            }
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Run and Stop are CheckBoxes with button appearance, so each stays pressed while its
        /// state holds. The "*" texts are replaced by translations on Load.
        /// </summary>
        private void InitializeComponent()
        {
            this.chkRun = new System.Windows.Forms.CheckBox();
            this.chkStop = new System.Windows.Forms.CheckBox();
            this.cbxGroup = new System.Windows.Forms.ComboBox();
            this.lblSamplePeriod = new System.Windows.Forms.Label();
            this.cbxSamplePeriod = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // chkRun
            // 
            this.chkRun.Appearance = System.Windows.Forms.Appearance.Button;
            this.chkRun.Location = new System.Drawing.Point(3, 6);
            this.chkRun.Name = "chkRun";
            this.chkRun.Size = new System.Drawing.Size(90, 28);
            this.chkRun.TabIndex = 0;
            this.chkRun.Text = "*Run";
            this.chkRun.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.chkRun.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.chkRun.UseVisualStyleBackColor = true;
            this.chkRun.Click += new System.EventHandler(this.chkRun_Click);
            // 
            // chkStop
            // 
            this.chkStop.Appearance = System.Windows.Forms.Appearance.Button;
            this.chkStop.Location = new System.Drawing.Point(99, 6);
            this.chkStop.Name = "chkStop";
            this.chkStop.Size = new System.Drawing.Size(90, 28);
            this.chkStop.TabIndex = 1;
            this.chkStop.Text = "*Stop";
            this.chkStop.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.chkStop.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.chkStop.UseVisualStyleBackColor = true;
            this.chkStop.Click += new System.EventHandler(this.chkStop_Click);
            // 
            // cbxGroup
            // 
            this.cbxGroup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxGroup.Location = new System.Drawing.Point(300, 11);
            this.cbxGroup.Name = "cbxGroup";
            this.cbxGroup.Size = new System.Drawing.Size(120, 21);
            this.cbxGroup.TabIndex = 2;
            this.cbxGroup.SelectedIndexChanged += new System.EventHandler(this.cbxGroup_SelectedIndexChanged);
            // 
            // lblSamplePeriod
            // 
            this.lblSamplePeriod.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSamplePeriod.Location = new System.Drawing.Point(650, 12);
            this.lblSamplePeriod.Name = "lblSamplePeriod";
            this.lblSamplePeriod.Size = new System.Drawing.Size(95, 20);
            this.lblSamplePeriod.TabIndex = 3;
            this.lblSamplePeriod.Text = "*Sample Period";
            this.lblSamplePeriod.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxSamplePeriod
            // 
            this.cbxSamplePeriod.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cbxSamplePeriod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxSamplePeriod.Location = new System.Drawing.Point(750, 11);
            this.cbxSamplePeriod.Name = "cbxSamplePeriod";
            this.cbxSamplePeriod.Size = new System.Drawing.Size(82, 21);
            this.cbxSamplePeriod.TabIndex = 4;
            this.cbxSamplePeriod.SelectedIndexChanged += new System.EventHandler(this.cbxSamplePeriod_SelectedIndexChanged);
            // 
            // VarSinopticControl
            // 
            this.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Controls.Add(this.chkRun);
            this.Controls.Add(this.chkStop);
            this.Controls.Add(this.cbxGroup);
            this.Controls.Add(this.lblSamplePeriod);
            this.Controls.Add(this.cbxSamplePeriod);
            this.Name = "VarSinopticControl";
            this.Size = new System.Drawing.Size(842, 46);
            this.Load += new System.EventHandler(this.VarSinopticControl_Load);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
