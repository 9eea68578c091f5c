/*
 * Adds a Synoptic/Graphics toggle and an Enable Virtualization checkbox to VarSinopticControl and
 * turns their changes into events. Selecting a radio restyles both buttons and raises
 * OnSinopticSelected or OnGraphicsSelected. Changing the checkbox raises OnVirtualizationChanged
 * with its new state. The Run and Stop overrides lock the checkbox after a successful base run and
 * unlock it after a successful base stop.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CommissioningCommon.VarControls;

namespace CommissioningMPXPro
{
    public partial class VarSinopticSinopticControl : VarSinopticControl
    {
        /// <summary>
        /// Both selection events use this parameterless delegate, so subscribers tell them apart
        /// only by which event they joined.
        /// </summary>
        public delegate void OnxxxSelectedDelegate();
        public delegate void OnVirtualizationChangedDelegate(bool enabled);

        public event OnxxxSelectedDelegate OnSinopticSelected;
        public event OnxxxSelectedDelegate OnGraphicsSelected;
        public event OnVirtualizationChangedDelegate OnVirtualizationChanged;

        public VarSinopticSinopticControl():base()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Setting a value that differs from the current state fires CheckedChanged, so the setter
        /// also raises OnVirtualizationChanged.
        /// </summary>
        public bool EnableVirtualization
        {
            get { return chkEnableVirtualization.Checked; }
            set { chkEnableVirtualization.Checked = value; }
        }

        private void InitLang()
        {
            // Replaces the starred designer texts at Load time.
            radGraphics.Text = T.Get("%COMMON.GRAPHICS%","Graphics");
            radSinoptic.Text = T.Get("%COMMON.SYNOPTIC%", "Synoptic");
            chkEnableVirtualization.Text = T.Get("%SYNOPTIC.ENABLEVIRTUAL%", "Enable Virtualization");
        }

        /// <summary>
        /// CheckedChanged fires on both radios when the selection moves, so this handler also runs
        /// when Synoptic is cleared; it then returns without restyling or raising OnSinopticSelected.
        /// </summary>
        private void radSinoptic_CheckedChanged(object sender, EventArgs e)
        {
            if (!radSinoptic.Checked)
            {
                return;
            }
            radSinoptic.ForeColor = Color.MediumBlue;
            radGraphics.ForeColor = Color.Black;
            // Building a Font from the current one keeps its family and size and changes only the
            // style, so exactly one button ends up bold.
            radSinoptic.Font = new Font(radSinoptic.Font, FontStyle.Bold);
            radGraphics.Font = new Font(radGraphics.Font, FontStyle.Regular);

            if (OnSinopticSelected != null)
            {
                OnSinopticSelected();
            }
        }

        private void radGraphics_CheckedChanged(object sender, EventArgs e)
        {
            // The same early return as the Synoptic handler, for when Graphics is the radio being
            // cleared.
            if (!radGraphics.Checked)
            {
                return;
            }
            radSinoptic.ForeColor = Color.Black;
            radGraphics.ForeColor = Color.MediumBlue;
            radSinoptic.Font = new Font(radSinoptic.Font, FontStyle.Regular);
            radGraphics.Font = new Font(radGraphics.Font, FontStyle.Bold);

            if (OnGraphicsSelected != null)
            {
                OnGraphicsSelected();
            }
        }

        private void VarSinopticSinopticControl_Load(object sender, EventArgs e)
        {
            // Skipping translation in the designer keeps the starred placeholder texts there.
            if (this.DesignMode)
            {
                return;
            }
            InitLang();
        }

        private void chkEnableVirtualization_Click(object sender, EventArgs e)
        {
        }

        private void chkEnableVirtualization_CheckedChanged(object sender, EventArgs e)
        {
            if (OnVirtualizationChanged != null)
            {
                OnVirtualizationChanged(chkEnableVirtualization.Checked);
            }
        }

        /// <summary>
        /// Gives the same answer as the EnableVirtualization getter.
        /// </summary>
        public bool CanVirtualize()
        {
            return chkEnableVirtualization.Checked;
        }

        protected override bool Run()
        {
            // If the base run fails, the checkbox keeps its current enabled state.
            bool r= base.Run();
            if (r)
            {
                chkEnableVirtualization.Enabled = false;
            }
            return r;
        }

        protected override bool Stop()
        {
            // The checkbox is re-enabled only when the base stop succeeds.
            bool r = base.Stop();
            if (r)
            {
                chkEnableVirtualization.Enabled = true;
            }
            return r;
        }
    }
}
