/*
 * A WinForms user control that shows a name label beside a row of toggle buttons, one per bit of
 * an integer relay mask. On Load, InitRelays builds relaysNr check boxes from the current
 * RelayValue, and each click recomputes RelayValue from every box and swaps that box's icon.
 * Resize keeps the label at a fifth of the width and splits the rest evenly. RelaysNr and the
 * starting RelayValue must be set before Load, because later changes do not alter buttons already
 * built.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CommissioningIR33.Relays
{
    public partial class RelayControl : UserControl
    {
        int relayValue;
        CheckBox[] relayControls = null;
        Image imageSel = null;
        Image imageUnsel = null;
        int relaysNr = 5;

        public string Text
        {
            get { return lblName.Text; }
            set { lblName.Text = value; }
        }

        public string Description
        {
            set { lblDescription.Text = value; }
        }

        public int RelaysNr
        {
            get { return relaysNr; }
            set { relaysNr = value; }
        }

        public int RelayValue
        {
            get { return relayValue; }
            set { relayValue = value; }
        }

        public Image ImageUnsel
        {
            get { return imageUnsel; }
            set { imageUnsel = value; }
        }

        public Image ImageSel
        {
            get { return imageSel; }
            set { imageSel = value; }
        }

        public RelayControl()
        {
            InitializeComponent();
        }

        void InitRelays()
        {
            relayControls = new CheckBox[relaysNr];
            // The boxes are added from the highest bit down so that, with Left docking, Relay 1
            // ends up leftmost.
            for (int i = relaysNr - 1; i >= 0; i--)
            {
                CheckBox chkCtrl = new CheckBox();
                chkCtrl.Tag = i;
                chkCtrl.Dock = DockStyle.Left;
                chkCtrl.Appearance = Appearance.Button;
                chkCtrl.Text = T.Get("%RELAY.RELAY%", "Relay") + " " + (i + 1).ToString();
                chkCtrl.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
                chkCtrl.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
                chkCtrl.TextImageRelation = TextImageRelation.TextBeforeImage;
                // Box i is checked when bit i is set; for example, relayValue 5 (binary 101)
                // checks Relay 1 and Relay 3.
                chkCtrl.Checked = ((relayValue >> i) & 0x01) == 1;
                chkCtrl.Name = "chkRelay" + (i + 1).ToString();

                UpdateImage(chkCtrl);

                relayControls[i] = chkCtrl;
                panRelay.Controls.Add(chkCtrl);

                chkCtrl.Click += new EventHandler(ctrl_Click);
            }

            ResizeControls();
        }

        void ResizeControls()
        {
            lblName.Size = new System.Drawing.Size((int)(Width * 0.2), Height);

            if (relayControls != null)
            {
                // For example, a Width of 744 with 5 relays gives (int)(595.2 - 10) = 585, and 585
                // / 5 = 117 pixels per button.
                int width = (int)(Width * 0.8 - 10) / relaysNr;
                foreach (CheckBox ctrl in relayControls)
                    ctrl.Size = new System.Drawing.Size(width, Height);
            }
        }

        /// <summary>
        /// The mask is rebuilt from zero by adding 1 &lt;&lt; Tag for each checked box, so Relay 1
        /// and Relay 3 checked gives 1 + 4 = 5.
        /// </summary>
        void UpdateValue()
        {
            RelayValue = 0;
            foreach (CheckBox chk in relayControls)
                if (chk.Checked)
                    RelayValue += (1 << (int)chk.Tag);
        }

        /// <summary>
        /// The icon is a 16x16 thumbnail of the image for the current state. If that image is null,
        /// the previous icon stays.
        /// </summary>
        void UpdateImage(CheckBox chk)
        {
            if (chk.Checked)
            {
                if (imageSel != null)
                    chk.Image = imageSel.GetThumbnailImage(16,16, null,IntPtr.Zero);
            }
            else
            {
                if (imageUnsel != null)
                    chk.Image = imageUnsel.GetThumbnailImage(16,16, null, IntPtr.Zero);
            }

        }

        private void RelayControl_Load(object sender, EventArgs e)
        {
            InitRelays();
        }

        private void ctrl_Click(object sender, EventArgs e)
        {
            UpdateValue();
            UpdateImage((CheckBox)sender);
        }

        private void RelayControl_Resize(object sender, EventArgs e)
        {
            ResizeControls();
        }
    }
}
