/*
 * Runs the network scan step: shortly after the control loads it refreshes the compatible firmware
 * setting and asks the upload logic to start scanning. A 500 ms UI timer then polls the scan
 * status to drive the progress bar and status label. Devices reported through OnNewDevice are
 * marshalled with Invoke onto the UI thread, where each becomes a list row with its compatibility
 * highlighted. The scanning flag ties these together: it decides whether the button starts or
 * stops a scan and whether the poll timer rearms itself. A scan ends on the button or when the
 * status first reports a fourth cycle.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


namespace MpxProUploadFW.Steps
{
    /// <summary>
    /// Scan step
    /// </summary>
    public class ScanControl : StepControl
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ScanControl()
        {
            InitializeComponent();
            step = StepsEnum.Scan;
            // The poll timer is created here but stays disabled until StartScan succeeds; as a
            // Windows Forms timer it ticks on the UI thread, so tmr_Tick can touch controls
            // directly.
            tmr = new Timer();
            tmr.Interval = 500;
            tmr.Tick += new EventHandler(tmr_Tick);
        }
        
        /// <summary>
        /// Initialize language
        /// </summary>
        private void InitLang()
        {
            // Replaces the '*'-prefixed design texts with translated ones; the button starts as
            // Stop Scan because a scan begins automatically after load.
            colAddress.Text = T.Get("%UPLOADFW.ADDRESS%", "Address");
            colFW.Text = T.Get("%UPLOADFW.FW%", "Firmware");
            colHW.Text = T.Get("%UPLOADFW.HW%", "Hardware ID");
            colCompatibility.Text = T.Get("%UPLOADFW.COMPATIBLE%", "Compatible");
            btnScan.Text = T.Get("%UPLOADFW.STOPSCAN%", "Stop Scan");
            lblScan.Text = T.Get("%UPLOADFW.SCANNING%", "Scanning ...");
        }

        /// <summary>
        /// Start scan
        /// </summary>
        private void StartScan()
        {
            // Try to scan
            lblScan.Text = T.Get("%UPLOADFW.SCANINIT%", "Initializing Scan ...");

            // Buttons params
            SetButtons(false, false, false);

            // Start scan with driver
            logic.OnNewDevice += new UploadLogic.onNewDeviceDelegate(logic_OnNewDevice);
            
            // Initialize scan, it's long.
            btnScan.Enabled = false;
            // logic.StartScan holds the UI thread while it initializes; the scan button stays
            // disabled until the first successful status poll in tmr_Tick re-enables it.
            if (logic.StartScan())
            {
                // Started
                scanning = true;

                // Buttons params
                SetButtons(false, false, false);

                // Empty liste
                lstListDev.Items.Clear();

                // Progress bar timer
                btnScan.Text = T.Get("%UPLOADFW.STOPSCAN%", "Stop Scan");
                lblScan.Text = T.Get("%UPLOADFW.SCANNING%", "Scanning ...");
                // Polling starts only once the scan is running; the first tick comes 500 ms later.
                tmr.Enabled = true;
            }
            else
            {
                // Not started, can go back
                lblScan.Text = T.Get("%UPLOADFW.SCANINITFAIL%", "Unable to start scan.");
                // The scan button stays disabled, because the poll timer, which is what re-enables
                // it, is not started on this path.
                btnScan.Enabled = false;
                SetButtons(true, false, false);
            }
        }

        /// <summary>
        /// Stop scan
        /// </summary>
        private bool StopScan()
        {
            // Remove event
            logic.OnNewDevice -= new UploadLogic.onNewDeviceDelegate(logic_OnNewDevice);
           
            // Stop scan
            if (logic.StopScan())
            {
                // Only a successful stop resets the state; if logic.StopScan fails, scanning stays
                // true, the button keeps offering Stop and a tick-driven call still rearms the
                // timer.
                scanning = false;
                SetButtons(true, true, true);
                btnScan.Text = T.Get("%UPLOADFW.STARTSCAN%", "Start Scan");
                lblScan.Text = T.Get("%UPLOADFW.IDLE%", "Idle.");
                lblScanStatus.Text = "";
                // When called from tmr_Tick, the caller rewrites the bar and status label right
                // after this, so the final progress stays on screen.
                pbrScan.Value = 0;
                tmr.Enabled = false;
                return true;
            }

            return false;
        }
        

       #region Controls events

        /// <summary>
        /// Load scan control
        /// </summary>
        private void ScanControl_Load(object sender, EventArgs e)
        {
            // Design mode?
            if (DesignMode) return;
                      
            // Init lang
            InitLang();

            // Set header
            SetTitle(T.Get("%UPLOADFW.SCANNETWORK%", "Scan Network"), Color.LightGreen);

            // Start scan
            delay = new Timer();
            // Starting the scan from a short one-shot timer lets Load return and the step appear
            // before the slow scan initialization; delay_Tick stops the timer on its first tick,
            // refreshes compatible firmware, then starts scanning.
            delay.Interval = 100;
            delay.Tick += new EventHandler(delay_Tick);
            delay.Enabled = true;
        }
        
        /// <summary>
        /// Auto scan
        /// </summary>
        private void delay_Tick(object sender, EventArgs e)
        {
            // Once
            delay.Stop();
            
            // Update compatible firmware in config file
            logic.SetCompatibleFirmware();

            // Start
            StartScan();
        }

        /// <summary>
        /// Timer to update scan status
        /// </summary>
        private void tmr_Tick(object sender, EventArgs e)
        {
            // Stop timer
            tmr.Enabled = false;

            // Get status
            UploadLogic.ScanStatus status;
            // The timer was disabled above so that a StopScan during this tick is not undone; if
            // the status cannot be read, nothing is updated but polling continues while scanning.
            // Cycles count from 0, so cycles 0, 1 and 2 are the three passes and the scan stops
            // when Cycle 3 is first reported.
            if (logic.GetScanStatus(out status))
            {
                // Enable button
                btnScan.Enabled = true;

                // Stop automatically after 3 cycles
                if (status.Cycle > 2) StopScan();

                // Get percent done
                lblScanStatus.Text = T.Get("%UPLOADFW.SCANINFO%", "Device address {0}/{1} Cycle {2}/{3}", status.Address.ToString("000"), 207.ToString(), (Math.Min(status.Cycle, 2) + 1).ToString(), "3");
                // Each cycle covers 207 addresses, so three cycles make 621 steps; address 100 in
                // cycle 1 gives (100 + 207) * 100 / 621 = 49 percent with integer division.
                // Math.Min above keeps the label at cycle 3/3 when Cycle 3 is reported.
                pbrScan.Value = ((status.Address + status.Cycle * 207) * 100) / 621;
                
            }

            // Restart while scanning: a stopped scan (this step left) polls no more
            if (scanning) tmr.Enabled = true;

        }

        /// <summary>
        /// New device found by scanner
        /// </summary>
        private void logic_OnNewDevice(UploadLogic.DeviceInfo info)
        {
            // From thread
            AddToListDelegate add = new AddToListDelegate(AddToList);
            // Invoke runs AddToList on the UI thread and blocks the calling thread until the row
            // is added.
            Invoke(add, info);
        }
        /// <summary>
        /// Add found device to list
        /// </summary>
        /// <param name="info"></param>
        private void AddToList(UploadLogic.DeviceInfo info)
        {
            // Create new list view item
            ListViewItem newItem = new ListViewItem();
            // Turning off the item style lets the Compatible cell keep its own colors instead of
            // taking the row's.
            newItem.UseItemStyleForSubItems = false;
            // The address is padded to three digits, e.g. 7 becomes 007, matching the status
            // label.
            newItem.Text = info.Address.ToString("000");
            newItem.SubItems.Add(logic.GetFormattedFWVersion(info.FWVersion));
            newItem.SubItems.Add(info.HWType.ToString());
            // Compatible devices get a lime Compatible cell, others a white one.
            Color background = info.Compatible ? Color.Lime : Color.White;
            string compatible = info.Compatible ? T.Get("%UPLOADFW.YES%", "Yes") : T.Get("%UPLOADFW.NO%", "No"); ;
            newItem.SubItems.Add(compatible, Color.Black, background, this.Font);

            // Add
            lstListDev.Items.Add(newItem);
            // Scrolls so the newest device stays in view.
            lstListDev.EnsureVisible(lstListDev.Items.Count - 1);
        }

        /// <summary>
        /// Scan button
        /// </summary>
        private void btnScan_Click(object sender, EventArgs e)
        {
            // Stop scan or start
            if (scanning) StopScan(); else StartScan();
        }

        #endregion

        #region Fields

        /// <summary>
        /// Signature Invoke needs to call AddToList across threads.
        /// </summary>
        private delegate void AddToListDelegate(UploadLogic.DeviceInfo info);
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ProgressBar pbrScan;
        private System.Windows.Forms.ListView lstListDev;
        private System.Windows.Forms.Label lblScan;
        private System.Windows.Forms.Label lblScanStatus;
        private System.Windows.Forms.Button btnScan;
        private System.Windows.Forms.ColumnHeader colAddress;
        private System.Windows.Forms.ColumnHeader colFW;
        private System.Windows.Forms.ColumnHeader colHW;
        private System.Windows.Forms.ColumnHeader colCompatibility;
        private Timer tmr;
        private Timer delay;
        /// <summary>
        /// True from a successful StartScan until a successful StopScan; it picks the button action
        /// and decides whether tmr_Tick rearms the timer.
        /// </summary>
        private bool scanning;

        #endregion

        #region Component Designer

        protected override void Dispose( bool disposing )
        {
            if( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// InitLang overwrites the '*'-prefixed header and button texts at load, and tmr_Tick fills
        /// lblScanStatus.
        /// </summary>
        private void InitializeComponent()
        {
            this.pbrScan = new System.Windows.Forms.ProgressBar();
            this.lstListDev = new System.Windows.Forms.ListView();
            this.colAddress = new System.Windows.Forms.ColumnHeader();
            this.colFW = new System.Windows.Forms.ColumnHeader();
            this.colHW = new System.Windows.Forms.ColumnHeader();
            this.colCompatibility = new System.Windows.Forms.ColumnHeader();
            this.lblScan = new System.Windows.Forms.Label();
            this.lblScanStatus = new System.Windows.Forms.Label();
            this.btnScan = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // pbrScan
            //
            this.pbrScan.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.pbrScan.Location = new System.Drawing.Point(18, 105);
            this.pbrScan.Name = "pbrScan";
            this.pbrScan.Size = new System.Drawing.Size(463, 23);
            this.pbrScan.TabIndex = 5;
            // 
            // lstListDev
            // 
            this.lstListDev.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
            this.lstListDev.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colAddress,
            this.colFW,
            this.colHW,
            this.colCompatibility});
            this.lstListDev.Location = new System.Drawing.Point(18, 143);
            this.lstListDev.Name = "lstListDev";
            this.lstListDev.Size = new System.Drawing.Size(463, 161);
            this.lstListDev.TabIndex = 6;
            this.lstListDev.UseCompatibleStateImageBehavior = false;
            this.lstListDev.View = System.Windows.Forms.View.Details;
            // 
            // colAddress
            // 
            this.colAddress.Text = "*Address";
            this.colAddress.Width = 80;
            // 
            // colFW
            // 
            this.colFW.Text = "*Firmware Version";
            this.colFW.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.colFW.Width = 120;
            // 
            // colHW
            // 
            this.colHW.Text = "*Hardware ID";
            this.colHW.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.colHW.Width = 120;
            // 
            // colCompatibility
            // 
            this.colCompatibility.Text = "*Compatible";
            this.colCompatibility.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.colCompatibility.Width = 120;
            // 
            // lblScan
            // 
            this.lblScan.AutoSize = true;
            this.lblScan.Location = new System.Drawing.Point(18, 86);
            this.lblScan.Name = "lblScan";
            this.lblScan.Size = new System.Drawing.Size(16, 13);
            this.lblScan.TabIndex = 7;
            this.lblScan.Text = "...";
            // 
            // lblScanStatus
            // 
            this.lblScanStatus.Anchor = (System.Windows.Forms.AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right);
            this.lblScanStatus.Location = new System.Drawing.Point(238, 86);
            this.lblScanStatus.Name = "lblScanStatus";
            this.lblScanStatus.Size = new System.Drawing.Size(243, 13);
            this.lblScanStatus.TabIndex = 8;
            this.lblScanStatus.Text = "...";
            this.lblScanStatus.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnScan
            // 
            this.btnScan.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnScan.Location = new System.Drawing.Point(241, 310);
            this.btnScan.Name = "btnScan";
            this.btnScan.Size = new System.Drawing.Size(75, 23);
            this.btnScan.TabIndex = 9;
            this.btnScan.Text = "*Stop Scan";
            this.btnScan.UseVisualStyleBackColor = true;
            this.btnScan.Click += new System.EventHandler(this.btnScan_Click);
            // 
            // ScanControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnScan);
            this.Controls.Add(this.lblScanStatus);
            this.Controls.Add(this.lblScan);
            this.Controls.Add(this.pbrScan);
            this.Controls.Add(this.lstListDev);
            this.Name = "ScanControl";
            this.Load += new System.EventHandler(this.ScanControl_Load);
            this.Controls.SetChildIndex(this.lstListDev, 0);
            this.Controls.SetChildIndex(this.pbrScan, 0);
            this.Controls.SetChildIndex(this.lblScan, 0);
            this.Controls.SetChildIndex(this.lblScanStatus, 0);
            this.Controls.SetChildIndex(this.btnScan, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }


}
