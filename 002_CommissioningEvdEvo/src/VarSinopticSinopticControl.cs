/*
 * Two radio buttons drawn as push buttons act as a toggle between a synoptic and a graphics view.
 * The checked one is styled bold and blue and the other regular and black, and the matching event
 * fires for subscribers. Captions are replaced with translated text on load.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CommissioningCommon.VarControls;

namespace CommissioningEvdEvo
{
    public partial class VarSinopticSinopticControl : VarSinopticControl
    {
        /// <summary>
        /// Parameterless signature shared by both selection events.
        /// </summary>
        public delegate void OnxxxSelectedDelegate();
        public event OnxxxSelectedDelegate OnSinopticSelected;
        public event OnxxxSelectedDelegate OnGraphicsSelected;

        public VarSinopticSinopticControl()
        {
            InitializeComponent();
        }

        private void InitLang()
        {
            radGraphics.Text = T.Get("%COMMON.GRAPHICS%", "Graphics");
            radSinoptic.Text = T.Get("%COMMON.SYNOPTIC%", "Synoptic");
        }

        /// <summary>
        /// Runs both when this button is checked and when it is unchecked, but the event fires only
        /// when it is checked.
        /// </summary>
        private void radSinoptic_CheckedChanged(object sender, EventArgs e)
        {
            radSinoptic.ForeColor = Color.MediumBlue;
            radGraphics.ForeColor = Color.Black;

            radSinoptic.Font = new Font(radSinoptic.Font, FontStyle.Bold);
            radGraphics.Font = new Font(radGraphics.Font, FontStyle.Regular);

            if (radSinoptic.Checked && OnSinopticSelected != null)
                OnSinopticSelected();
        }

        private void radGraphics_CheckedChanged(object sender, EventArgs e)
        {
            radSinoptic.ForeColor = Color.Black;
            radGraphics.ForeColor = Color.MediumBlue;

            radSinoptic.Font = new Font(radSinoptic.Font, FontStyle.Regular);
            radGraphics.Font = new Font(radGraphics.Font, FontStyle.Bold);

            if (radGraphics.Checked && OnGraphicsSelected != null)
                OnGraphicsSelected();
        }

        private void VarSinopticSinopticControl_Load(object sender, EventArgs e)
        {
            // At design time the captions keep their designer text.
            if (DesignMode)
                return;

            InitLang();
        }
    }
}
