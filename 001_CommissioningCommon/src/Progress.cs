using System;
using System.Drawing;
using System.Windows.Forms;

namespace CommissioningCommon
{
    /// <summary>
    /// A small window shown (Show, not modal) while work runs: the Title above a bar that shows
    /// ProgressValue (0-100), or that moves on its own while AutoProgress is set. With EnableESC,
    /// the ESC key sets RequestedESC, which the work reads (also from a pool thread) to stop; the
    /// window stays until the caller closes or disposes it.
    /// </summary>
    public class Progress : Form
    {
        private Label lblTitle;
        private ProgressBar pbrProgress;
        private Timer tmrAuto;
        private bool enableESC;
        private volatile bool requestedESC;

        public Progress()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lblTitle = new System.Windows.Forms.Label();
            this.pbrProgress = new System.Windows.Forms.ProgressBar();
            this.tmrAuto = new System.Windows.Forms.Timer();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Location = new System.Drawing.Point(8, 8);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(344, 32);
            this.lblTitle.TabIndex = 0;
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pbrProgress
            // 
            this.pbrProgress.Location = new System.Drawing.Point(8, 44);
            this.pbrProgress.Name = "pbrProgress";
            this.pbrProgress.Size = new System.Drawing.Size(344, 20);
            this.pbrProgress.TabIndex = 1;
            // 
            // tmrAuto
            // 
            this.tmrAuto.Interval = 100;
            this.tmrAuto.Tick += new System.EventHandler(this.tmrAuto_Tick);
            // 
            // Progress
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(360, 72);
            this.ControlBox = false;
            this.Controls.Add(this.pbrProgress);
            this.Controls.Add(this.lblTitle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "Progress";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
        }

        public string Title
        {
            get { return lblTitle.Text; }
            set { lblTitle.Text = value; }
        }

        /// <summary>The bar moves on its own (while messages are pumped) instead of showing ProgressValue.</summary>
        public bool AutoProgress
        {
            get { return tmrAuto.Enabled; }
            set { tmrAuto.Enabled = value; }
        }

        /// <summary>Percentage done, 0-100.</summary>
        public int ProgressValue
        {
            get { return pbrProgress.Value; }
            set { pbrProgress.Value = value; }
        }

        public bool EnableESC
        {
            get { return enableESC; }
            set { enableESC = value; }
        }

        /// <summary>True once ESC was pressed while EnableESC was set.</summary>
        public bool RequestedESC
        {
            get { return requestedESC; }
        }

        /// <summary>While AutoProgress: the bar fills in steps and starts again.</summary>
        private void tmrAuto_Tick(object sender, EventArgs e)
        {
            int next = pbrProgress.Value + 5;
            pbrProgress.Value = next > pbrProgress.Maximum ? 0 : next;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                tmrAuto.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>ESC pressed anywhere in the window.</summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Escape && enableESC)
            {
                Util.LogIt(Util.LogLevel.Debug, "Progress: ESC requested");
                requestedESC = true;
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
    }
}
