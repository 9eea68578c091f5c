/*
 * Shows the connection state as a 10-pixel lamp next to a text label. On line, the lamp flashes
 * between lime and dark green on a timer and OnLineText is shown; off line, the lamp stays red and
 * OffLineText is shown. SetOnLine and both text setters redraw through ShowState, which also
 * starts or stops the flashing timer.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CommissioningCommon
{
    /// <summary>
    /// The connection state in the plug-in's status bar: a lamp and OnLineText while on line (the
    /// lamp flashes every FlashInterval milliseconds), a steady red lamp and OffLineText while off
    /// line. SetOnLine may be called from the driver's thread.
    /// </summary>
    public class OnLineControl : UserControl
    {
        private static readonly Color OnLineLit = Color.Lime;
        private static readonly Color OnLineDark = Color.DarkGreen;
        private static readonly Color OffLineColor = Color.Red;

        private Panel pnlLamp;
        private Label lblState;
        private Timer tmrFlash;
        private string onLineText = "";
        private string offLineText = "";
        private bool onLine;

        public OnLineControl()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.pnlLamp = new System.Windows.Forms.Panel();
            this.lblState = new System.Windows.Forms.Label();
            this.tmrFlash = new System.Windows.Forms.Timer();
            this.SuspendLayout();
            // 
            // pnlLamp
            // 
            this.pnlLamp.BackColor = OffLineColor;
            this.pnlLamp.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlLamp.Location = new System.Drawing.Point(2, 4);
            this.pnlLamp.Name = "pnlLamp";
            this.pnlLamp.Size = new System.Drawing.Size(10, 10);
            // 
            // lblState
            // 
            this.lblState.Location = new System.Drawing.Point(16, 0);
            this.lblState.Name = "lblState";
            this.lblState.Size = new System.Drawing.Size(74, 18);
            this.lblState.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tmrFlash
            // 
            this.tmrFlash.Interval = 500;
            this.tmrFlash.Tick += new System.EventHandler(this.tmrFlash_Tick);
            // 
            // OnLineControl
            // 
            this.Controls.Add(this.lblState);
            this.Controls.Add(this.pnlLamp);
            this.Name = "OnLineControl";
            this.Size = new System.Drawing.Size(90, 18);
            this.ResumeLayout(false);
        }

        public string OnLineText
        {
            get { return onLineText; }
            set { onLineText = value; ShowState(); }
        }

        public string OffLineText
        {
            get { return offLineText; }
            set { offLineText = value; ShowState(); }
        }

        /// <summary>Milliseconds between the lamp's flashes while on line.</summary>
        public int FlashInterval
        {
            get { return tmrFlash.Interval; }
            set { tmrFlash.Interval = value; }
        }

        public void SetOnLine(bool onLine)
        {
            if (InvokeRequired)
            {
                // From another thread, the call is queued to the UI thread and returns at once, so
                // onLine and the controls are only touched on the UI thread; the change shows
                // after SetOnLine has returned.
                BeginInvoke(new Action<bool>(SetOnLine), onLine);
                return;
            }
            this.onLine = onLine;
            ShowState();
        }

        private void ShowState()
        {
            lblState.Text = onLine ? onLineText : offLineText;
            pnlLamp.BackColor = onLine ? OnLineLit : OffLineColor;
            // Disabling the timer off line stops ticks from turning the red lamp green again, and
            // each on-line period starts with the lamp lit.
            tmrFlash.Enabled = onLine;
        }

        private void tmrFlash_Tick(object sender, EventArgs e)
        {
            pnlLamp.BackColor = pnlLamp.BackColor == OnLineLit ? OnLineDark : OnLineLit;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                tmrFlash.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
