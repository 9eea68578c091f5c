/*
 * Runs the firmware upload step of the wizard: it shows a summary of the selected devices, asks
 * for confirmation, then drives logic through four phases in order (save variables, start upload,
 * end upload, restore variables). Phases 1 and 2 run directly from the button click. A half-second
 * Windows Forms timer then polls GetUploadStatus until progress reaches 100, and StartUpload2 runs
 * phases 3 and 4 on the UI thread. Progress events from logic reach the controls through Invoke.
 * UpdatePhase compares logic.UploadPhase with the last phase it drew and recolours the four phase
 * labels, so each phase change is drawn only once.
 */
#region Using directives

using System;
using System.IO.Ports;
using System.Windows.Forms;
using System.Drawing;
using System.Threading;

#endregion

namespace MpxProUploadFW.Steps
{
    public partial class UploadControl : StepControl
    {
        /// <summary>
        /// Phase label colours: red-orange before a phase begins, yellow-green while it runs, lime
        /// once it has passed.
        /// </summary>
        private Color COLORNOTSTARTED = Color.OrangeRed;
        private Color COLORRUNNING = Color.GreenYellow;
        private Color COLORCOMPLETED = Color.Lime;

        /// <summary>
        /// Last phase drawn by UpdatePhase. Starting at Completed means the first call that sees
        /// any other phase redraws.
        /// </summary>
        UploadLogic.UploadPhases prevPhase = UploadLogic.UploadPhases.Completed;

        /// <summary>
        /// Set true when the user confirms, and set false only by UpdatePhase on the Idle phase.
        /// While false, UpdateView ignores progress, the timer stops polling, and the button asks
        /// for confirmation instead of interrupting.
        /// </summary>
        private bool running;
        /// <summary>
        /// Created disabled in the Load handler, enabled only by StartUpload or a tick that saw
        /// progress below 100, and disposed in CanGoNext.
        /// </summary>
        private System.Windows.Forms.Timer tmr;

        #region Constructors
        public UploadControl()
        {
            InitializeComponent();

            // Base class declarations \\
            step = StepsEnum.Upload;
        }

        #endregion

        #region LanguageManagement

        private void InitLang()
        {
            // The three summary labels are blanked here because UpdateSummary fills them right
            // after, in the Load handler.
            gbxSummary.Text = T.Get("%UPLOADFW.SUMMARY%", "Summary");
            lblFWFilename.Text = "";
            lblFWVersion.Text = "";
            lblSelDevices.Text = "";
            btnStartUpload.Text = T.Get("%UPLOADFW.STARTUPLOAD%", "Start Upload");
            lblUpload.Text = T.Get("%UPLOADFW.IDLE%", "Idle.");
            lblPhase1.Text = T.Get("%UPLOADFW.PHASE1%", "1.Save Vars");
            lblPhase2.Text = T.Get("%UPLOADFW.PHASE2%", "2.Upload");
            lblPhase3.Text = T.Get("%UPLOADFW.PHASE3%", "3.End Upload");
            lblPhase4.Text = T.Get("%UPLOADFW.PHASE4%", "4.Restore Vars");
        }

        #endregion

        /// <summary>
        /// Counts devices with userSelected set, and among those the ones not Compatible. For
        /// example, 3 selected with 1 incompatible gives "Selected 3 devices" and "Selected 1
        /// incompatible devices…".
        /// </summary>
        private void UpdateSummary()
        {
            int numDevSelected = 0, numIncompatibleDevSelected = 0;
            foreach (UploadLogic.DeviceInfo di in logic.Devices.Values)
            {
                if (di.userSelected)
                {
                    numDevSelected++;
                    if (!di.Compatible) numIncompatibleDevSelected++;
                }
            }

            lblFWVersion.Text = T.Get("%UPLOADFW.FWVER%", "Firmware Version: {0}", logic.GetFormattedFWVersion(logic.FwVersion));
            lblFWFilename.Text = T.Get("%UPLOADFW.FWFILE%", "Firmware Filename : {0}", logic.FwFilename);
            
            lblSelDevices.Text = T.Get("%UPLOADFW.SELECTEDDEVICES%", "Selected {0} devices", numDevSelected);
            lblSelDevicesIncompatible.Text = T.Get("%UPLOADFW.SELECTEDINCOMPATIBLEDEVICES%", "Selected {0} incompatible devices that need variable conversion", numIncompatibleDevSelected);
        }

        /// <summary>
        /// Order matters: texts first, then the summary, then the logic event subscriptions, and
        /// last the timer, which stays off until StartUpload enables it.
        /// </summary>
        private void UploadControl_Load(object sender, EventArgs e)
        {
            InitLang();
            SetButtons(true, false, true);

            SetTitle(T.Get("%UPLOADFW.UPLOADFW%", "Upload Firmware"), Color.LightCoral);

            UpdateSummary();
            logic.OnUploadProgress += new UploadLogic.onUploadProgressDelegate(logic_OnUploadProgress);
            logic.OnInterrupted += new UploadLogic.onInterruptedDelegate(logic_OnInterrupted);
            tmr = new System.Windows.Forms.Timer();
            tmr.Enabled = false;
            tmr.Tick += new EventHandler(tmr_Tick);
            tmr.Interval = 500; // 0.5s
        }

        /// <summary>
        /// Passes true so that, if logic is back in the Idle phase, the first SetButtons argument
        /// is true again.
        /// </summary>
        private void logic_OnInterrupted(UploadLogic.UploadPhases phase)
        {
            UpdatePhase(true);
        }

        /// <summary>
        /// The same button both starts the process (after a Yes/No confirmation) and, while
        /// running, requests an interruption.
        /// </summary>
        private void btnStartUpload_Click(object sender, EventArgs e)
        {
            if (!running)
            {
                DialogResult dr = MessageBox.Show(T.Get("%UPLOADFW.UPLOADSTARTING%", "Upload procedure is starting and could take several minutes. Are you sure to continue?"), T.Get("%UPLOADFW.UPLOADSTARTINGTITLE%", "Upload starting"), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (dr == DialogResult.Yes)
                {
                    running = true;
                    btnStartUpload.Text = T.Get("%UPLOADFW.STOPPROCESS%", "Stop Process");
                    StartUpload();
                }
            }
            else
            {
                // Process started: Interrupt it!
                btnStartUpload.Text = T.Get("%UPLOADFW.STOPPINGPROCESS%", "Stopping Process");
                // The button text returns to "Start Upload" only when UpdatePhase later sees the
                // Idle phase.
                logic.Interrupt();
            }
        }

        /// <summary>
        /// Splits the progress bar width into four equal phase labels laid side by side from
        /// lblPhase1's position. For example, width 463 gives l = 115 by integer division, so
        /// labels start at x, x+115, x+230 and x+345, leaving 3 pixels uncovered.
        /// </summary>
        private void UploadControl_Resize(object sender, EventArgs e)
        {
            int h = lblPhase1.Size.Height;
            int l = pbrScan.Size.Width /4;
            int x = lblPhase1.Location.X;
            int y = lblPhase1.Location.Y;
            lblPhase1.Size = new Size(l, h); lblPhase1.Location = new Point(x, y);
            lblPhase2.Size = new Size(l, h); lblPhase2.Location = new Point(x+l, y);
            lblPhase3.Size = new Size(l, h); lblPhase3.Location = new Point(x + 2 * l, y);
            lblPhase4.Size = new Size(l, h); lblPhase4.Location = new Point(x + 3 * l, y);
        }

        /// <summary>
        /// Invoke runs UpdateView on the UI thread and waits for it. DoEvents then processes queued
        /// window messages so the form repaints while logic is busy.
        /// </summary>
        void logic_OnUploadProgress(int progress, string detailedInfo, UploadLogic.UploadPhases phase)
        {
            UpdateViewDelegate myDelegate = new UpdateViewDelegate(UpdateView);
            this.Invoke(myDelegate, new object[] { progress, detailedInfo });
            Application.DoEvents();
        }

        private delegate void UpdateViewDelegate(int progress, string detail);

        /// <summary>
        /// Progress must lie within pbrScan's Minimum..Maximum (0–100 unless changed), or the
        /// ProgressBar.Value setter throws. Updates arriving after running is cleared are dropped.
        /// </summary>
        private void UpdateView(int progress, string detail)
        {
            if (running)
            {
                pbrScan.Value = progress;
                lblUpload.Text = detail;
                UpdatePhase(false);
            }
        }

        /// <summary>
        /// Phases 1 and 2 run synchronously on the UI thread. A failure in either shows a message
        /// and calls UpdatePhase(true), and the timer is never started.
        /// </summary>
        private void StartUpload()
        {
            bool ok = true;

            ok = logic.Upload1SaveVar();
            if (!ok)
            {
                MessageBox.Show(T.Get("%UPLOADFW.UPLOADSAVEPARSFAILED%", "Parameters saving procedure is failed. Please retry."), T.Get("%UPLOADFW.UPLOADSAVEPARSFAILEDTITLE%", "Save Pars Failed"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                UpdatePhase(true);
                return;
            }
            UpdatePhase(false);

            ok = logic.Upload2Start();
            if (!ok)
            {
                MessageBox.Show(T.Get("%UPLOADFW.UPLOADMAINFAILED%", "Upload is failed. Please retry."), T.Get("%UPLOADFW.UPLOADMAINFAILEDTITLE%", "Upload Failed"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                UpdatePhase(true);
                return;
            }
            // The button stays disabled until a tick sees nonzero progress, so it cannot interrupt
            // before the device reports any.
            btnStartUpload.Enabled = false;
            tmr.Enabled = true;
        }

        private void tmr_Tick(object sender, EventArgs e)
        {
            // Stops the timer before polling, so no tick fires during the slow work below. It is
            // re-enabled only when progress is still under 100.
            tmr.Enabled = false;
            int progress;
            logic.GetUploadStatus(out progress);

            string detail;
            // A progress of 0 shows "(init)". Any other value, for example 42, shows "Uploading
            // ... 42%" and re-enables the button so the user can stop the process.
            if (progress == 0) detail = "(init)";
            else
            {
                detail = progress.ToString() + "%"; 
                btnStartUpload.Enabled = true; // Enable at first detected progress
            }

            UpdateView(progress, T.Get("%UPLOADFW.UPLOADING%", "Uploading ...") + " " + detail);
            // Polling ends once progress reaches 100 or the process is no longer running; any
            // lower value, including one that stays at 0, keeps the timer ticking every 0.5 s.
            if (!running) return;
            if (progress < 100) tmr.Enabled = true;
            else StartUpload2();
        }

        /// <summary>
        /// Phases 3 and 4 block the UI thread, including the 1 s and 2 s sleeps. On failure here
        /// UpdatePhase gets false, unlike the phase 1 and 2 failures in StartUpload.
        /// </summary>
        private void StartUpload2()
        {
            bool ok = false;
            UpdatePhase(false);
            
            // Wait for the MCF card to be ready to get the identification command.
            System.Threading.Thread.Sleep(1000);
            
            ok = logic.Upload3End();
            if (!ok)
            {
                MessageBox.Show(T.Get("%UPLOADFW.UPLOADENDFAILED%", "Upload ending operation is failed. Please retry."), T.Get("%UPLOADFW.UPLOADENDFAILEDTITLE%", "Upload End Failed"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                UpdatePhase(false);
                return;
            }

            // Wait for the MCF card to be ready to get the identification command.
            System.Threading.Thread.Sleep(2000);
            // Redraws before phase 4 so the labels show phase 3 as passed while the restore runs.
            UpdatePhase(false);

            ok = logic.Upload4LoadVar();
            if (!ok)
            {
                MessageBox.Show(T.Get("%UPLOADFW.UPLOADLOADPARSFAILED%", "Parameters restoring procedure is failed. Please retry."), T.Get("%UPLOADFW.UPLOADLOADPARSFAILEDTITLE%", "Restore Pars Failed"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                UpdatePhase(false);
                return;
            }
            UpdatePhase(false); // completed.
        }

        /// <summary>
        /// Each case marks the previous phase label lime and regular and the current one
        /// yellow-green and bold, so the labels advance one step per phase. Idle instead resets
        /// every label, the progress bar and the button, and clears running. Refresh repaints at
        /// once, since the caller may go on to block the UI thread.
        /// </summary>
        private void UpdatePhase(bool bWantGoBack)
        {
            // Skips the redraw when the phase has not changed since the last call, so repeated
            // progress events do not rebuild fonts.
            if (prevPhase == logic.UploadPhase) return;

            switch (logic.UploadPhase)
            {
                case UploadLogic.UploadPhases.Idle:
                    running = false;
                    lblUpload.Text = T.Get("%UPLOADFW.IDLE%", "Idle.");
                    btnStartUpload.Text = T.Get("%UPLOADFW.STARTUPLOAD%", "Start Upload");
                    pbrScan.Value = pbrScan.Minimum;
                    SetButtons(bWantGoBack, true, true);

                    lblPhase1.BackColor = COLORNOTSTARTED;
                    lblPhase2.BackColor = COLORNOTSTARTED;
                    lblPhase3.BackColor = COLORNOTSTARTED;
                    lblPhase4.BackColor = COLORNOTSTARTED;
                    lblPhase1.Visible = false;
                    lblPhase2.Visible = false;
                    lblPhase3.Visible = false;
                    lblPhase4.Visible = false;
                    lblPhase1.Font = new Font(lblPhase1.Font, FontStyle.Regular); lblPhase2.Font = new Font(lblPhase2.Font, FontStyle.Regular);
                    lblPhase3.Font = new Font(lblPhase3.Font, FontStyle.Regular); lblPhase4.Font = new Font(lblPhase4.Font, FontStyle.Regular);                 
                    break;
                case UploadLogic.UploadPhases.SaveVar:
                    SetButtons(false, false, false);
                    lblPhase1.Visible = true;
                    lblPhase2.Visible = true;
                    lblPhase3.Visible = true;
                    lblPhase4.Visible = true;

                    lblPhase1.BackColor = COLORRUNNING;
                    lblPhase1.Font = new Font(lblPhase1.Font, FontStyle.Bold);
                    break;
                case UploadLogic.UploadPhases.Start:
                    lblPhase1.BackColor = COLORCOMPLETED; lblPhase1.Font = new Font(lblPhase1.Font, FontStyle.Regular);
                    lblPhase2.BackColor = COLORRUNNING; lblPhase2.Font = new Font(lblPhase2.Font, FontStyle.Bold);
                    break;
                case UploadLogic.UploadPhases.End:
                    lblPhase2.BackColor = COLORCOMPLETED; lblPhase2.Font = new Font(lblPhase2.Font, FontStyle.Regular);
                    lblPhase3.BackColor = COLORRUNNING; lblPhase3.Font = new Font(lblPhase3.Font, FontStyle.Bold);
                    break;
                case UploadLogic.UploadPhases.LoadVar:
                    lblPhase3.BackColor = COLORCOMPLETED; lblPhase3.Font = new Font(lblPhase3.Font, FontStyle.Regular);
                    lblPhase4.BackColor = COLORRUNNING; lblPhase4.Font = new Font(lblPhase4.Font, FontStyle.Bold);
                    break;
                case UploadLogic.UploadPhases.Completed:
                    lblPhase4.BackColor = COLORCOMPLETED; lblPhase4.Font = new Font(lblPhase4.Font, FontStyle.Regular);
                    break;
            }
            prevPhase = logic.UploadPhase;
            Refresh();
        }

        /// <summary>
        /// Unsubscribes and disposes the timer before moving on; removal with a new delegate works
        /// because delegates to the same method on the same instance compare equal.
        /// </summary>
        protected override bool CanGoNext()
        {
            tmr.Tick -= new EventHandler(tmr_Tick);
            tmr.Dispose();
            return base.CanGoNext();
        }
    }
}
