/*
 * Builds the wizard's pages. Create picks the page subclass for a step and gives it the shared
 * upload logic, and the base constructor lays out the common title, list, status line, progress
 * bar and navigation buttons. Button clicks raise OnPrevious, OnNext or OnExit with the page's
 * Step, but Previous and Next fire only when the subclass's CanPrevious or CanNext agrees. Once a
 * page enables the timer, Poll runs on each tick until it returns false or LeaveStep stops it.
 * OnUI moves calls from the logic's threads onto the page's thread.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PJEZUploadFW.Steps
{
    /// <summary>
    /// The wizard's steps in the order they run.
    /// </summary>
    public enum StepsEnum
    {
        SelectFW,
        Scan,
        SelectDevice,
        Upload,
        Verify
    }

    /// <summary>
    /// A page of the wizard: its title, its body, a status line with a progress bar, and the
    /// Previous, Next and Exit buttons, which each page enables as its work allows. The status
    /// timer polls the logic while the page's work runs.
    /// </summary>
    public abstract class StepControl : UserControl
    {
        public delegate void OnAction(StepsEnum step);
        public event OnAction OnPrevious;
        public event OnAction OnNext;
        public event OnAction OnExit;

        /// <summary>
        /// Create sets this only after the constructor has run, so it is still null inside any page
        /// constructor.
        /// </summary>
        protected IUploadLogic logic;
        protected readonly Label lblTitle = new Label();
        protected readonly Label lblStatus = new Label();
        protected readonly ProgressBar pbr = new ProgressBar();
        protected readonly Button btnPrevious = new Button();
        protected readonly Button btnNext = new Button();
        protected readonly Button btnExit = new Button();
        protected readonly Button btnAction = new Button();
        protected readonly ListView lst = new ListView();
        protected readonly Timer tmr = new Timer();

        public abstract StepsEnum Step { get; }

        public static StepControl Create(StepsEnum step, IUploadLogic logic)
        {
            StepControl ctrl;
            switch (step)
            {
                case StepsEnum.SelectFW: ctrl = new SelectFWControl(); break;
                case StepsEnum.Scan: ctrl = new ScanControl(); break;
                case StepsEnum.SelectDevice: ctrl = new SelectDeviceControl(); break;
                case StepsEnum.Upload: ctrl = new UploadControl(); break;
                // Any step other than the first four, including a value outside the enum, gets a
                // VerifyControl.
                default: ctrl = new VerifyControl(); break;
            }
            ctrl.logic = logic;
            return ctrl;
        }

        protected StepControl(string title, Color color, params string[] columns)
        {
            Size = new Size(500, 340);
            lblTitle.SetBounds(3, 3, 494, 37);
            lblTitle.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            lblTitle.BackColor = color;
            lblTitle.BorderStyle = BorderStyle.Fixed3D;
            lblTitle.Font = new Font(Font, FontStyle.Bold);
            lblTitle.TextAlign = ContentAlignment.MiddleCenter;
            lblTitle.Text = title;
            lst.SetBounds(3, 76, 494, 170);
            lst.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lst.View = View.Details;
            lst.FullRowSelect = true;
            // A page built with no columns shows no list.
            lst.Visible = columns.Length > 0;
            foreach (string column in columns)
                lst.Columns.Add(column, 110);
            btnAction.SetBounds(3, 46, 120, 24);
            btnAction.Visible = false;
            lblStatus.SetBounds(3, 252, 494, 20);
            lblStatus.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            pbr.SetBounds(3, 276, 494, 18);
            pbr.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            Button[] buttons = { btnPrevious, btnNext, btnExit };
            string[] texts = { T.Get("%UPLOADFW.PREVIOUS%", "Previous"), T.Get("%UPLOADFW.NEXT%", "Next"), T.Get("%UPLOADFW.EXIT%", "Exit") };
            for (int i = 0; i < buttons.Length; i++)
            {
                // The buttons are spaced 84 pixels apart from x = 244, so they sit at 244, 328 and
                // 412. Exit ends at 487, inside the 500-pixel page.
                buttons[i].SetBounds(244 + 84 * i, 308, 75, 23);
                buttons[i].Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
                buttons[i].Text = texts[i];
                // All three buttons start disabled, so each page must enable the ones it allows
                // through SetButtons.
                buttons[i].Enabled = false;
            }
            // Even an enabled button raises Previous or Next only when the page's check agrees.
            // Exit has no such check.
            btnPrevious.Click += delegate { if (CanPrevious() && OnPrevious != null) OnPrevious(Step); };
            btnNext.Click += delegate { if (CanNext() && OnNext != null) OnNext(Step); };
            btnExit.Click += delegate { if (OnExit != null) OnExit(Step); };
            tmr.Interval = 500;
            // The timer is stopped before Poll, so the next tick is timed from when Poll returns.
            // A false result leaves the timer stopped.
            tmr.Tick += delegate { tmr.Enabled = false; if (Poll()) tmr.Enabled = true; };
            Controls.AddRange(new Control[] { lblTitle, btnAction, lst, lblStatus, pbr, btnPrevious, btnNext, btnExit });
        }

        /// <summary>
        /// The page is shown: its work starts.
        /// </summary>
        public virtual void EnterStep()
        {
        }

        /// <summary>
        /// Another page replaces this one: its work stops.
        /// </summary>
        public virtual void LeaveStep()
        {
            // This stops the polling, so an override that skips the base call keeps the timer
            // ticking after the page is left.
            tmr.Enabled = false;
        }

        protected virtual bool CanPrevious() { return true; }
        protected virtual bool CanNext() { return true; }

        /// <summary>
        /// A tick of the status timer; true keeps it polling.
        /// </summary>
        protected virtual bool Poll() { return false; }

        /// <summary>
        /// Runs the action on the page's thread (the logic reports from its own threads).
        /// </summary>
        protected void OnUI(MethodInvoker action)
        {
            // An action that arrives after the page is disposed is dropped, since the page has no
            // window left to run it on.
            if (IsDisposed)
                return;
            if (InvokeRequired)
                BeginInvoke(action);
            else
                action();
        }

        protected void SetButtons(bool previous, bool next, bool exit)
        {
            btnPrevious.Enabled = previous;
            btnNext.Enabled = next;
            btnExit.Enabled = exit;
        }

        protected string YesNo(bool value)
        {
            // The Yes and No texts come from the dictionary, with the English words used when a
            // key is missing.
            return value ? T.Get("%UPLOADFW.YES%", "Yes") : T.Get("%UPLOADFW.NO%", "No");
        }
    }
}
