/*
 * Shows the post-upload verification scan as a wizard step. Once the control loads, a short
 * one-shot timer starts the scan in the shared upload logic. A 500 ms polling timer then reads the
 * scan's progress, and each device the logic reports is passed to the UI thread and added as a
 * list row. StartVerify attaches the device event and StopVerify detaches it. The scanning flag
 * links them: it decides what the button does and whether the poll timer re-arms, and the scan
 * ends when the reported cycle passes 2 or the user presses Stop.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MpxProUploadFW.Steps
{
    public class VerifyControl : StepControl
    {
        /// <summary>
        /// Poll timer for scan progress. It is created in the constructor and ticks only while
        /// scanning is true.
        /// </summary>
        private Timer tmr;
        /// <summary>
        /// One-shot timer, created on load, that starts the first scan.
        /// </summary>
        private Timer delay;

        // verify
        bool scanning;

        /// <summary>
        /// Signature for AddToList, so it can be passed to Control.Invoke.
        /// </summary>
        private delegate void AddToListDelegate(UploadLogic.VerifyInfo verify);

        private IContainer components;
        private ProgressBar pbrScan;
        private ListView lstListDev;
        private ColumnHeader colAddress;
        private ColumnHeader colFWBefore;
        private ColumnHeader colFWAfter;
        private ColumnHeader colHW;
        private ColumnHeader colStatus;
        private Label lblScan;
        private Label lblScanStatus;
        private Button btnScan;

        public VerifyControl()
            : base()
        {
            this.InitializeComponent();
            this.step = StepsEnum.Verify;

            // create the timer
            tmr = new Timer();
            tmr.Interval = 500;
            tmr.Tick += new EventHandler(tmr_Tick);
        }

        /// <summary>
        /// Replaces the designer's asterisk-marked placeholder texts with translations. The button
        /// starts as Stop Scan because the scan begins automatically on load.
        /// </summary>
        private void InitLang()
        {
            colAddress.Text = T.Get(T.UPLOADFW_ADDRESS, "Address");
            colFWBefore.Text = T.Get(T.UPLOADFW_PREVIOUSFW, "Previous Firmware");
            colFWAfter.Text = T.Get(T.UPLOADFW_CURRENTFW, "Current Firmware");
            colHW.Text = T.Get(T.UPLOADFW_HW, "Hardware ID");
            colStatus.Text = T.Get(T.UPLOADFW_STATUS, "Status");

            btnScan.Text = T.Get(T.UPLOADFW_STOPSCAN, "Stop Scan");
            lblScan.Text = T.Get(T.UPLOADFW_SCANNING, "Scanning ...");
        }
        
        #region verify
        /// <summary>
        /// Subscribes before calling logic.StartVerify, so devices reported as soon as the scan
        /// starts still reach the list. On success the list is cleared, the labels switch to
        /// scanning and polling starts. The scan button stays disabled until the first successful
        /// status read in tmr_Tick. On failure only the failure text and the first SetButtons flag
        /// change.
        /// </summary>
        private void StartVerify()
        {
            lblScan.Text = T.Get(T.UPLOADFW_SCANINIT, "Initializing Scan ...");
            SetButtons(false, false, false);

            // attach events now we need status change
            logic.OnNewDeviceForVerify += new UploadLogic.onNewDeviceForVerifyDelegate(logic_OnNewDevice);

            btnScan.Enabled = false;
            if (logic.StartVerify())
            {
                scanning = true;
                SetButtons(false, false, false);
                lstListDev.Items.Clear();

                btnScan.Text = T.Get(T.UPLOADFW_STOPSCAN, "Stop Scan");
                lblScan.Text = T.Get(T.UPLOADFW_SCANNING, "Scanning ...");
                tmr.Enabled = true;
            }
            else
            {
                lblScan.Text = T.Get(T.UPLOADFW_SCANINITFAIL, "Unable to start scan.");
                btnScan.Enabled = false;
                SetButtons(true, false, false);
            }
        }

        /// <summary>
        /// Returns whether the logic stopped. The UI reset and the end of polling happen only on
        /// success, but the device handler is detached either way. Removing through a new delegate
        /// instance works because delegate equality compares target and method.
        /// </summary>
        private bool StopVerify()
        {
            bool ret = false;
            if (this.logic.StopVerify())
            {
                this.scanning = false;
                SetButtons(true, false, true);

                btnScan.Text = T.Get(T.UPLOADFW_STARTSCAN, "Start Scan");
                lblScan.Text = T.Get(T.UPLOADFW_IDLE, "Idle.");
                lblScanStatus.Text = "";
                pbrScan.Value = 0;
                tmr.Enabled = false;

                ret = true;
            }
            // detach events now we not need status change
            logic.OnNewDeviceForVerify -= new UploadLogic.onNewDeviceForVerifyDelegate(logic_OnNewDevice);
           
            return ret;
        }

        private void ScanControl_Load(object sender, EventArgs e)
        {
            // Keeps the designer from starting a scan.
            if (this.DesignMode) return;

            InitLang();

            SetTitle(T.Get("%UPLOADFW.VERIFYUPLOAD%", "Verify Upload results"), Color.LightGreen);

            
            
            // StartVerify runs from the first delay tick, 100 ms later, not inside the Load
            // handler.
            delay = new Timer();
            delay.Interval = 100;
            delay.Tick += new EventHandler(delay_Tick);
            delay.Enabled = true;
        }

        void delay_Tick(object sender, EventArgs e)
        {
            // Stopped first so the scan is started only once.
            this.delay.Stop();
            StartVerify();
        }

        #endregion

        private void tmr_Tick(object sender, EventArgs e)
        {
            // Paused while it runs, so slow status reads do not pile up ticks; re-enabled at the
            // end only while the verify scan runs.
            tmr.Enabled = false;
            if (logic.GetScanStatusForVerify(out UploadLogic.ScanStatus status))
            {
                btnScan.Enabled = true;
                if (status.Cycle > 2)
                {
                    // this range 0-620 (threee triple no zero bus)
                    this.StopVerify();
                }
                // Cycle is clamped for display, so Address 5 and Cycle 1 show "Device address
                // 005/207 Cycle 2/3".
                this.lblScanStatus.Text = T.Get("%UPLOADFW.SCANINFO%", "Device address {0}/{1} Cycle {2}/{3}", status.Address.ToString("000"), 207.ToString(), (Math.Min(status.Cycle, 2) + 1).ToString(), "3");
                // Progress spans three cycles of 207 addresses, 621 steps in all. Address 100 and
                // Cycle 1 give (100 + 207) * 100 / 621 = 30700 / 621 = 49 after integer division.
                pbrScan.Value = ((status.Address + status.Cycle * 207) * 100) / 621;
            }
            // After StopVerify clears scanning, the timer stays off.
            if (scanning) this.tmr.Enabled = true;
        }

        private void logic_OnNewDevice(UploadLogic.VerifyInfo verify)
        {
            AddToListDelegate ad = new AddToListDelegate(AddToList);
            // Invoke runs AddToList on the control's UI thread and blocks the caller until it
            // returns, so the handler works whichever thread raises the event.
            this.Invoke(ad, new object[] { verify });
        }

        private void AddToList(UploadLogic.VerifyInfo verify)
        {
            // Cell order must match the column order set in InitializeComponent: address, previous
            // firmware, current firmware, hardware, status.
            string[] row = new string[5] { verify.Address, verify.BeforeFWVersion, verify.AfterFWVersion, verify.HWType, this.GetVerifyString(verify.Status) };

            ListViewItem item = new ListViewItem(row);

            this.lstListDev.Items.Add(item);

            // scroll
            this.lstListDev.EnsureVisible(this.lstListDev.Items.Count - 1);
        }

        private string GetVerifyString(UploadLogic.VerifyStatus verifyStatus)
        {
            switch (verifyStatus)
            {
                case UploadLogic.VerifyStatus.Updated:
                    return T.Get(T.UPLOADFW_FWUPDATED, "Updated!");
                case UploadLogic.VerifyStatus.NotUpdated:
                    return T.Get(T.UPLOADFW_FWNOTUPDATED, "Not updated");
                case UploadLogic.VerifyStatus.Refreshed:
                    return T.Get(T.UPLOADFW_FWRESTORED, "Restored");
                case UploadLogic.VerifyStatus.NotSelected:
                    return T.Get(T.UPLOADFW_FWNOTSELECTED, "Not selected");
                case UploadLogic.VerifyStatus.New:
                    return T.Get(T.UPLOADFW_FWNEW, "Not present / not found before");
                case UploadLogic.VerifyStatus.Error:
                    return T.Get(T.UPLOADFW_FWERROR, "Not updated / not found!");
                case UploadLogic.VerifyStatus.Unknown:
                // Unknown and any value not listed above fall through to the same text.
                default:
                    return T.Get(T.UPLOADFW_FWUNKNOWN, "Unknown");
            }
        }

        private void btnScan_Click(object sender, EventArgs e) // Button
        {
            // The button toggles on the scanning flag, so the texts StartVerify and StopVerify
            // give it must stay in step with this flag.
            if (this.scanning == true)
                this.StopVerify();
            else
                this.StartVerify();
        }

        #region Windows Form Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();

            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. Every column header and the button get asterisk-marked texts that
        /// InitLang overwrites at load.
        /// </summary>
        private void InitializeComponent()
        {
            this.pbrScan = new System.Windows.Forms.ProgressBar();
            this.lstListDev = new System.Windows.Forms.ListView();
            this.colAddress = new System.Windows.Forms.ColumnHeader();
            this.colFWBefore = new System.Windows.Forms.ColumnHeader();
            this.colFWAfter = new System.Windows.Forms.ColumnHeader();
            this.colHW = new System.Windows.Forms.ColumnHeader();
            this.colStatus = new System.Windows.Forms.ColumnHeader();
            this.lblScan = new System.Windows.Forms.Label();
            this.lblScanStatus = new System.Windows.Forms.Label();
            this.btnScan = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // pbrScan
            // 
            this.pbrScan.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pbrScan.Location = new System.Drawing.Point(18, 105);
            this.pbrScan.Name = "pbrScan";
            this.pbrScan.Size = new System.Drawing.Size(463, 23);
            this.pbrScan.TabIndex = 5;
            // 
            // lstListDev
            // 
            this.lstListDev.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lstListDev.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colAddress,
            this.colFWBefore,
            this.colFWAfter,
            this.colHW,
            this.colStatus});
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
            // colFWBefore
            // 
            this.colFWBefore.Text = "*Previous Firmware Version";
            this.colFWBefore.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.colFWBefore.Width = 120;
            // 
            // colFWAfter
            // 
            this.colFWAfter.Text = "*Current Firmware Version";
            this.colFWAfter.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.colFWAfter.Width = 120;
            // 
            // colHW
            // 
            this.colHW.Text = "*Hardware ID";
            this.colHW.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.colHW.Width = 120;
            // 
            // colStatus
            // 
            this.colStatus.Text = "*Status";
            this.colStatus.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.colStatus.Width = 120;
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
            this.lblScanStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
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
