/*
 * value is one bit mask shared by every relay button; relay k is pressed when all of its nonzero
 * relayBits[k] are set in it. SetRelays rebuilds the buttons, and every change of value, image or
 * relays ends in UpdateRelays, which sets Checked and the picture from the mask alone. Buttons do
 * not check themselves; chk_Click changes the mask and lets OnFireClick handlers veto it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CommissioningCommon.Controls
{
    /// <summary>
    /// One relay output on the relay screens: the variable's name and description, and a button per
    /// relay, pressed when the relay serves this output. The value is the variable's stored value;
    /// ReleInOutManager.FillControl gives each relay the stored bits it stands for. A click toggles
    /// the relay, then raises OnFireClick with the new value in place: a handler that cancels
    /// puts the old value back.
    /// </summary>
    public class RelayControl : UserControl
    {
        private int value;
        /// <summary>
        /// Empty until SetRelays, so UpdateRelays and ResizeControls do nothing before then.
        /// </summary>
        private int[] relayBits = new int[0];
        private CheckBox[] relayControls = new CheckBox[0];
        private Image imageSel;
        private Image imageUnsel;

        private Label lblName;
        private Label lblDescription;
        private Panel panRelay;

        public event CancelEventHandler OnFireClick;

        public RelayControl()
        {
            InitializeComponent();
        }

        public string VarName { get; set; } = "";

        public Image ImageSel
        {
            get { return imageSel; }
            set { imageSel = value; UpdateRelays(); }
        }

        public Image ImageUnsel
        {
            get { return imageUnsel; }
            set { imageUnsel = value; UpdateRelays(); }
        }

        public int GetValue()
        {
            return value;
        }

        public void SetValue(int value)
        {
            // Does not raise OnFireClick; only a click does.
            this.value = value;
            UpdateRelays();
        }

        /// <summary>
        /// The variable shown and its relays: relayBits[k] holds the stored bits of relay k+1.
        /// </summary>
        internal void SetRelays(string varName, string description, int[] relayBits)
        {
            VarName = varName;
            lblName.Text = varName;
            lblDescription.Text = description;
            this.relayBits = relayBits;
            panRelay.Controls.Clear();
            relayControls = new CheckBox[relayBits.Length];
            // Added from the last down, so that with Dock Left relay 1 is leftmost.
            for (int k = relayBits.Length - 1; k >= 0; k--)
            {
                CheckBox chk = new CheckBox();
                chk.Tag = k;
                chk.Name = "chkRelay" + (k + 1).ToString();
                chk.Dock = DockStyle.Left;
                chk.Appearance = Appearance.Button;
                // Without this a click would flip Checked on its own, apart from the mask.
                chk.AutoCheck = false;
                chk.Text = T.Get("%RELAY.RELAY%", "Relay") + " " + (k + 1).ToString();
                chk.TextAlign = ContentAlignment.MiddleCenter;
                chk.ImageAlign = ContentAlignment.MiddleRight;
                chk.TextImageRelation = TextImageRelation.TextBeforeImage;
                chk.Click += new EventHandler(chk_Click);
                relayControls[k] = chk;
                panRelay.Controls.Add(chk);
            }
            UpdateRelays();
            ResizeControls();
        }

        private bool IsSelected(int k)
        {
            // Zero bits never count as pressed; with bits 6 and value 2 only part is set, so the
            // relay is off.
            return relayBits[k] != 0 && (value & relayBits[k]) == relayBits[k];
        }

        private void chk_Click(object sender, EventArgs e)
        {
            int k = (int)((CheckBox)sender).Tag;
            int old = value;
            // A pressed relay clears all its bits, an unpressed one sets them: with bits {1,2,4}
            // and value 5, relay 2 gives 7, then relay 1 gives 6.
            value = IsSelected(k) ? value & ~relayBits[k] : value | relayBits[k];
            CancelEventArgs args = new CancelEventArgs();
            // Raised after the change, so a handler reads the new value through GetValue and may
            // set Cancel.
            if (OnFireClick != null)
                OnFireClick(this, args);
            if (args.Cancel)
                value = old;
            UpdateRelays();
        }

        private void UpdateRelays()
        {
            for (int k = 0; k < relayControls.Length; k++)
            {
                relayControls[k].Checked = IsSelected(k);
                relayControls[k].Image = relayControls[k].Checked ? imageSel : imageUnsel;
            }
        }

        private void ResizeControls()
        {
            lblName.Width = (int)(Width * 0.2);
            if (relayControls.Length > 0)
            {
                // The rest, less 10 pixels, is shared out: Width 744 with three relays gives
                // (int)585.2 / 3 = 195 each.
                int width = (int)(Width * 0.8 - 10) / relayControls.Length;
                foreach (CheckBox chk in relayControls)
                    chk.Width = width;
            }
        }

        private void RelayControl_Resize(object sender, EventArgs e)
        {
            ResizeControls();
        }

        /// <summary>
        /// The description docks on top, the name on the left below it and the panel fills the
        /// rest, as the last control added is docked first.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblName = new System.Windows.Forms.Label();
            this.panRelay = new System.Windows.Forms.Panel();
            this.lblDescription = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // lblName
            this.lblName.BackColor = System.Drawing.Color.MediumBlue;
            this.lblName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblName.Dock = System.Windows.Forms.DockStyle.Left;
            this.lblName.ForeColor = System.Drawing.Color.White;
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(148, 33);
            this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // panRelay
            this.panRelay.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panRelay.Name = "panRelay";
            // lblDescription
            this.lblDescription.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblDescription.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(744, 16);
            // RelayControl
            this.Controls.Add(this.panRelay);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.lblDescription);
            this.Margin = new System.Windows.Forms.Padding(5);
            this.Name = "RelayControl";
            this.Size = new System.Drawing.Size(744, 49);
            this.Resize += new System.EventHandler(this.RelayControl_Resize);
            this.ResumeLayout(false);
        }
    }
}
