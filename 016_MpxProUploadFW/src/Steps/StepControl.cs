/*
 * A base user control for one step of a wizard: it shows a title label plus Previous, Next and
 * Exit buttons, all disabled until a derived step enables them through SetButtons. A button click
 * asks the matching CanGo method and, if it returns true, raises the matching event with the
 * control's step value. The owner supplies that value, the UploadLogic and the port delegate
 * through properties. On load, outside the designer, the button captions are replaced through
 * InitLang.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using CommissioningCommon;

namespace MpxProUploadFW.Steps
{
    public class StepControl : UserControl
    {
        /// <summary>
        /// Handlers receive the step value of the control that raised the event, so one handler can
        /// serve several steps.
        /// </summary>
        public delegate void OnAction(StepsEnum step);

        #region Private_Variables
        /// <summary>
        /// Set by the owner through Step and passed unchanged to every Previous, Next or Exit
        /// handler.
        /// </summary>
        protected StepsEnum step;
        protected UploadLogic logic;
        protected UpdatePortDelegate UpdatePort;
        private OnAction OnPreviousEvent = null;
        private OnAction OnNextEvent = null;
        private OnAction OnExitEvent = null;
        /// <summary>
        /// Set while a handler runs, so a second click arriving before the first handler returns is
        /// ignored instead of nesting.
        /// </summary>
        private bool EventBusy;

        private IContainer components = null;
        private Label lblMain;
        private Button btnExit;
        private Button btnNext;
        private Button btnPrevious;

        #endregion

        #region Public_Events_and_Properties
        /// <summary>
        /// The add and remove accessors store subscribers in the private fields above, so the click
        /// handlers can null-check and invoke them directly.
        /// </summary>
        public event OnAction OnPrevious
        {
            add { OnPreviousEvent += value; }
            remove { OnPreviousEvent -= value; }
        }
        public event OnAction OnNext
        {
            add { OnNextEvent += value; }
            remove { OnNextEvent -= value; }
        }
        public event OnAction OnExit
        {
            add { OnExitEvent += value; }
            remove { OnExitEvent -= value; }
        }

        public StepsEnum Step
        {
            get { return step; }
            set { step = value; }
        }
        public UploadLogic Logic
        {
            get { return logic; }
            set { logic = value; }
        }
        /// <summary>
        /// Write-only: derived steps read the protected UpdatePort field directly.
        /// </summary>
        public UpdatePortDelegate UpdatePortRoutine
        {
            set { UpdatePort = value; }
        }
        #endregion

        #region Initialization
        public StepControl()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// All three buttons start disabled, and their asterisked captions are replaced in InitLang
        /// when the control loads.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblMain = new Label();
            this.btnExit = new Button();
            this.btnNext = new Button();
            this.btnPrevious = new Button();
            this.SuspendLayout();
            // 
            // lblMain
            // 
            this.lblMain.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
            this.lblMain.BackColor = Color.LightBlue;
            this.lblMain.BorderStyle = BorderStyle.Fixed3D;
            this.lblMain.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lblMain.Location = new Point(3, 35);
            this.lblMain.Name = "lblMain";
            this.lblMain.Size = new Size(494, 37);
            this.lblMain.TabIndex = 1;
            this.lblMain.Text = "Title";
            this.lblMain.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // btnExit
            // 
            this.btnExit.Anchor = ((AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Right));
            this.btnExit.Enabled = false;
            this.btnExit.Location = new Point(406, 310);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new Size(75, 23);
            this.btnExit.TabIndex = 2;
            this.btnExit.Text = "*Exit";
            this.btnExit.UseVisualStyleBackColor = true;
            this.btnExit.Click += new EventHandler(this.btnExit_Click);
            // 
            // btnNext
            // 
            this.btnNext.Anchor = ((AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Right));
            this.btnNext.Enabled = false;
            this.btnNext.Location = new Point(325, 310);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new Size(75, 23);
            this.btnNext.TabIndex = 3;
            this.btnNext.Text = "*Next";
            this.btnNext.UseVisualStyleBackColor = true;
            this.btnNext.Click += new EventHandler(this.btnNext_Click);
            // 
            // btnPrevious
            // 
            this.btnPrevious.Anchor = ((AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Left));
            this.btnPrevious.Enabled = false;
            this.btnPrevious.Location = new Point(18, 310);
            this.btnPrevious.Name = "btnPrevious";
            this.btnPrevious.Size = new Size(75, 23);
            this.btnPrevious.TabIndex = 4;
            this.btnPrevious.Text = "*Previuos";
            this.btnPrevious.UseVisualStyleBackColor = true;
            this.btnPrevious.Click += new EventHandler(this.btnPrevious_Click);
            // 
            // StepControl
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.btnPrevious);
            this.Controls.Add(this.btnNext);
            this.Controls.Add(this.btnExit);
            this.Controls.Add(this.lblMain);
            this.MinimumSize = new Size(500, 350);
            this.Name = "StepControl";
            this.Size = new Size(500, 350);
            this.Load += new EventHandler(this.StepControl_Load);
            this.ResumeLayout(false);
        }
        #endregion

        #region Control_Operations

        private void StepControl_Load(object sender, EventArgs e)
        {
            // When hosted by the designer, the captions are left as set here.
            if((Site != null) && (Site.DesignMode))
                return;
            InitLang();
        }

        private void btnPrevious_Click(object sender, EventArgs e)
        {
            if (EventBusy == true)
                return;

            EventBusy = true;
            // The veto runs first, and the event is raised only when CanGoPrevious returns true
            // and a subscriber exists.
            if ((CanGoPrevious() == true) && (OnPreviousEvent != null))
                OnPreviousEvent(step);
            EventBusy = false;
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            if (EventBusy == true)
                return;

            EventBusy = true;
            if ((CanGoNext() == true) && (OnNextEvent != null))
                OnNextEvent(step);
            EventBusy = false;
        }

        private void btnExit_Click(object sender, EventArgs e)
        {
            if (EventBusy == true)
                return;
            
            EventBusy = true;
            if ((CanGoExit() == true) && (OnExitEvent != null))
                OnExitEvent(step);
            EventBusy = false;
        }

        /// <summary>
        /// Derived steps override these to block a move; the base always allows it.
        /// </summary>
        protected virtual bool CanGoNext()
        {
            return true;
        }

        protected virtual bool CanGoPrevious()
        {
            return true;
        }

        protected virtual bool CanGoExit()
        {
            return true;
        }

        #endregion

        #region Public_Methods

        protected void SetTitle(string text)
        {
            lblMain.Text = text;
        }

        protected void SetTitle(string text, Color backColor)
        {
            lblMain.Text = text;
            lblMain.BackColor = backColor;
        }

        protected void SetTitle(string text, Color backColor, Color foreColor)
        {
            lblMain.Text = text;
            lblMain.BackColor = backColor;
            lblMain.ForeColor = foreColor;
        }

        /// <summary>
        /// Since the designer disables every button, a derived step must call this for any button
        /// to become usable.
        /// </summary>
        protected void SetButtons(bool previous, bool next, bool exit)
        {
            btnPrevious.Enabled = previous;
            btnNext.Enabled = next;
            btnExit.Enabled = exit;
        }

        #endregion

        #region Private_Methods

        private void InitLang()
        {
            btnExit.Text = T.Get("%UPLOADFW.EXIT%", "Exit");
            btnPrevious.Text = T.Get("%UPLOADFW.PREVIOUS%", "Previous");
            btnNext.Text = T.Get("%UPLOADFW.NEXT%", "Next");
        }

        #endregion

    }
}
