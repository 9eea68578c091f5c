/*
 * Four button-styled check boxes act as a one-of-four selector for Run, Pause, Stop and Cicle.
 * Clicking one clears all four, marks the clicked button checked and red, then raises its matching
 * event if any handler is subscribed. The designer half sets each button's icon by key from the
 * image list and wires its Click to the handler here.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using ObjectStore;

namespace CommissioningCommon
{
    public partial class RunControl : UserControl
    {
        #region Delegates
        /// <summary>
        /// Parameterless callback shared by all four events, so a host learns only which button was
        /// pressed.
        /// </summary>
        public delegate void OnCommand();
        #endregion
        #region Events
        public event OnCommand OnRun;
        public event OnCommand OnStop;
        public event OnCommand OnPause;
        public event OnCommand OnCicle;
        #endregion
        
        public RunControl()
            : base()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Clears the checked state and red text on every button, so that after a click only one
        /// appears active.
        /// </summary>
        private void ResetButtons()
        {
            chkRun.Checked = false;
            chkPause.Checked = false;
            chkStop.Checked = false;
            chkCicle.Checked = false;
            chkRun.ForeColor = Color.Black;
            chkPause.ForeColor = Color.Black;
            chkStop.ForeColor = Color.Black;
            chkCicle.ForeColor = Color.Black;
        }

        private void chkRun_Click(object sender, EventArgs e)
        {
            bool b;
            b = true;

            if (b)
            {
                // Resetting first and then setting Checked keeps the clicked button checked even
                // if it was already active before the click.
                ResetButtons();
                chkRun.Checked = true;
                chkRun.ForeColor = Color.Red;
                // The null check skips raising the event when no host has subscribed.
                if (OnRun != null)
                {
                    OnRun();
                }
            }
        }

        private void chkPause_Click(object sender, EventArgs e)
        {
            bool b;
            b = true;

            if (b)
            {
                ResetButtons();
                chkPause.Checked = true;
                chkPause.ForeColor = Color.Red;
                if (OnPause != null)
                {
                    OnPause();
                }
            }
        }

        private void chkStop_Click(object sender, EventArgs e)
        {
            bool b;
            b = true;

            if (b)
            {
                ResetButtons();
                chkStop.Checked = true;
                chkStop.ForeColor = Color.Red;
                if (OnStop != null)
                {
                    OnStop();
                }
            }
        }

        private void chkCicle_Click(object sender, EventArgs e)
        {
            bool b;
            b = true;

            if (b)
            {
                ResetButtons();
                chkCicle.Checked = true;
                chkCicle.ForeColor = Color.Red;
                if (OnCicle != null)
                {
                    OnCicle();
                }
            }
        }
    }
}
