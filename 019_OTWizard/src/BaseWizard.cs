/*
 * Hosts a step-by-step wizard dialog. Each step is a user control registered by name, and only one
 * step at a time is shown inside panelStep. Steps are added during the LoadSteps event. OnLoad
 * then requires FirstStepName to be set, shows that step and resizes the form to fit the largest
 * step. Every move goes through SetCurrentStep: it unhooks the old step's change events, hooks the
 * new step's, and refreshes the title, description, button states, layout and images from it. The
 * buttons only raise events kept in the component's Events list, so subscribers or subclasses must
 * call MoveNext, MoveBack or MoveTo themselves. When tabs are shown, the order of the visible tabs
 * rewrites the PreviousStep and NextStep links of the tabbed steps.
 */
namespace OTWizard {
	using System;
	using System.Security.Permissions;
	using System.Collections;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
    using OTWizard.Properties;
    using System.Runtime.InteropServices;
    using OTForms;
    

	/// <summary>
	/// This class implements the basic functionality required of every wizard.  All
	/// other wizards should subclass this component.
	/// </summary>
	[DesignerCategory("UserControl")]
    [DefaultEvent("LoadSteps")]
    public class BaseWizard : OTForm, IBaseWizard {
        /// <summary>
        /// Builds the controls, then applies the static defaults: button texts, the shared tab
        /// image stream, tab visibility, and the logo and side images. The static Default* fields
        /// are read at this point, so changing them only affects wizards constructed afterwards.
        /// </summary>
        public BaseWizard() {
            try
            {
                // A failure here shows a message box and rethrows, so the constructor still fails
                // after the message.
                InitializeComponent();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Critical error during InitializeComponent of baseWizard. Please contact Pribero customer care.");
                throw ex;
            }
            
            // ILStreamer is read once into a static field; each instance loads that same stream
            // into its own image list.
            tabImageList_internal.ImageStream = ILStreamer;

            ApplyButtonText(this);
            StartPosition = FormStartPosition.CenterParent;

            // Runs the field's initial value (true) through the ShowTabs setter. This makes
            // tabStep visible, because InitializeComponent left it hidden.
            ShowTabs = showTabs; 

            DoubleBuffered = true;
            // The dictionary exists only from this point, so AddStep, GetStep and navigation
            // cannot be used before construction finishes.
            steps = new WizardStepDictionary();
            Logo = DefaultLogo;
            SideBarLogo = DefaultSideBarLogo;
            SideBarImage = DefaultSideBarImage;

            // The Shown handler selects the first step's tab once the form is actually displayed.
            this.Shown += BaseWizard_Shown;
            
        }

		/// <summary>This constructor is specifying manageCancelAsEvent that managees way to manage cancel button</summary>
		public BaseWizard(bool manageCancelAsEvent) : this() {
			// Runs after the parameterless constructor, so only this flag differs from a
			// default-constructed wizard.
			this.manageCancelAsEvent = manageCancelAsEvent;
        }


        /// <summary>This constructor is specifying wizard type <arg1> decides the logo</arg1></summary>
        public BaseWizard(int wizardtype) : this()
        {
            // Cases 0 to 2 write the image both to this picture box and to the static DefaultLogo.
            // OnLogoChanged puts DefaultLogo back on every step attach, so the choice also applies
            // to wizards created later. The default case sets only this picture box and leaves
            // DefaultLogo unchanged. An attach can then show whatever image an earlier wizard
            // stored.
            switch (wizardtype)
            {
                case 0:
                    BaseWizard.DefaultLogo = Resources.IconaPribero;
                    this.logo_internal.Image = Resources.IconaPribero;
                    break;
                case 1:
                    BaseWizard.DefaultLogo = Resources.IconaPriberoMod2;
                    this.logo_internal.Image = Resources.IconaPriberoMod2;
                    break;
                case 2:
                    BaseWizard.DefaultLogo = OTWizard.Properties.Resources.IconaPriberoMod;
                    this.logo_internal.Image = OTWizard.Properties.Resources.IconaPriberoMod;
                    break;
                default:
                    this.logo_internal.Image = OTWizard.Properties.Resources.IconaPribero;
                    break;
            }
            this.logo_internal.Refresh();
            // Reloads both side images from embedded resources and replaces the shared statics.
            // This happens after this() has already copied the old values into this instance's
            // properties. The new bitmaps therefore serve later wizards and the DefaultSideBar*
            // fallbacks used when no property image is set.
            BaseWizard.DefaultSideBarLogo = new System.Drawing.Bitmap(typeof(BaseWizard), "wizardSideLogoPribero.jpg");
            BaseWizard.DefaultSideBarImage = new System.Drawing.Bitmap(typeof(BaseWizard), "wizardSide.jpg");
        }

        /// <summary>
        /// Does nothing in design mode or when tabs are hidden. Otherwise it selects the first
        /// step's tab, which raises tabStep_SelectedIndexChanged. That handler only navigates if
        /// the selected name differs from the current step.
        /// </summary>
        private void BaseWizard_Shown(object sender, EventArgs e)
        {
            if (DesignMode)
                return;
            if (!showTabs)
                return;    

            tabStep.SelectTab(firstStep);

            BaseStep baseStep = currentStep as BaseStep;
            if (baseStep != null)
            {
                // OnLoad has already attached the step and raised its show event, so this is a
                // second, separate Showed notification with Jump direction.
                baseStep.FireShowedEvent(new ShowStepEventArgs(StepDirection.Jump));

                // This is a hack to force the control to re-layout
                int top = 4;
                int left = 4;
                // Sends two messages to the step's window handle. The lParam holds top in the low
                // 16 bits and left in the high 16 bits: 4 + (4 << 16) = 262148.
                SendMessage(baseStep.Handle, 0x201, 0, (top) + ((left) << 16));
                SendMessage(baseStep.Handle, 0x202, 0, (top) + ((left) << 16));
            }
        }

		/// <summary>Releases the unmanaged resources and optionally the managed resources.</summary>
		protected override void Dispose(bool disposing) {
			// When disposing explicitly, releases the step dictionary, the tab templates and the
			// bottom bar controls. Each field is nulled afterwards so a repeated call skips it.
			// The components container owns the tab image list.
			if (disposing) {
                if (steps != null)
                    {
                        steps.Dispose();
                        steps = null;
                }
                if (allTabPage != null)
                {
                    allTabPage.Clear();
                    allTabPage = null;
                }
				if (bottomPanel != null) {
					bottomPanel.Dispose();
					bottomPanel = null;
				}

				if (bottomLine != null) {
					bottomLine.Dispose();
					bottomLine = null;
				}
				
				if (cancel != null) {
					cancel.Dispose();
					cancel = null;
				}

				if (this.back != null) {
					back.Dispose();
					back = null;
				}

				if (next != null) {
					next.Dispose();
					next = null;
				}

				if (help != null) {
					help.Dispose();
					help = null;
				}

				if (this.finish != null) {
					finish.Dispose();
					finish = null;
				}

				if (components != null) {
					components.Dispose();
				}
			}
			// The base Form disposes the remaining child controls and the window handle.
			base.Dispose(disposing);
		}

        #region Generalized Variables

		/// <summary>
		/// Pixel width that LeftPanelVisible adds to or removes from the form when the left panel
		/// is toggled.
		/// </summary>
		protected int leftPanelWidth_internal = 200;

        protected bool animateLeftPanel_internal = false;

        /// <summary>
        /// Union of origin-anchored rectangles sized like each added step. Width and height grow
        /// independently, so steps of 300x200 and 250x260 give 300x260. OnLoad resizes the form so
        /// panelStep matches this box.
        /// </summary>
        protected Rectangle formBoundingBox = new Rectangle(0, 0, 0, 0);
        

        /// <summary>
        /// Name of the step shown at load. An empty value makes OnLoad throw.
        /// </summary>
        private string firstStep = "";

		// used for tab component

        private bool showTabs = true;

        /// <summary>
        /// Consulted by OnClosing only when DialogResult is Cancel.
        /// </summary>
        private AllowClose allowClose = AllowClose.AlwaysAllow;

        /// <summary>
        /// Holds every tab page created by AddStep, in the order added, even after HideTabPage
        /// removes one from tabStep. ShowTabPage uses this order to put a restored tab back in its
        /// original position.
        /// </summary>
        private ArrayList allTabPage = new ArrayList();

		#endregion

        /// <summary>
        /// Builds the control tree. containerPanel fills the form and holds bottomPanel and
        /// tabStep, both docked to the bottom, and mainPanel. mainPanel holds wizardTop (the
        /// header), panelStep (which hosts the step) and sidePanel (hidden until an exterior
        /// layout). Layout stays suspended until the end so docking is resolved once.
        /// </summary>
        private void InitializeComponent() {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(BaseWizard));
            this.cancel = new Button();
            this.back = new Button();
            this.next = new Button();
            this.bottomPanel = new Panel();
            this.help = new Button();
            this.finish = new Button();
            this.tabStep = new TabControl();
            this.tabImageList_internal = new ImageList(this.components);
            this.leftPanel = new Panel();
            this.containerPanel = new Panel();
            this.mainPanel = new Panel();
            this.wizardTop = new Panel();
            this.logo_internal = new PictureBox();
            this.stepDescription = new Label();
            this.title_internal = new Label();
            this.panelStep = new Panel();
            this.sidePanel = new Panel();
            this.sideLogo = new PictureBox();
            this.topLine = new OTWizard.Controls.EtchedLine();
            this.bottomLine = new OTWizard.Controls.EtchedLine();
            this.bottomPanel.SuspendLayout();
            this.containerPanel.SuspendLayout();
            this.mainPanel.SuspendLayout();
            this.wizardTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.logo_internal)).BeginInit();
            this.sidePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sideLogo)).BeginInit();
            this.SuspendLayout();
            // 
            // cancel
            // 
            this.cancel.Anchor = ((AnchorStyles.Bottom | AnchorStyles.Left));
            this.cancel.DialogResult = DialogResult.Cancel;
            this.cancel.FlatStyle = FlatStyle.System;
            this.cancel.Location = new Point(88, 8);
            this.cancel.Name = "cancel";
            this.cancel.Size = new Size(70, 23);
            this.cancel.TabIndex = 3;
            this.cancel.Text = "Cancel";
            this.cancel.Click += new EventHandler(this.cancel_Click);
            // 
            // back
            // 
            this.back.Anchor = ((AnchorStyles.Bottom | AnchorStyles.Right));
            this.back.FlatStyle = FlatStyle.System;
            this.back.Location = new Point(342, 8);
            this.back.Name = "back";
            this.back.Size = new Size(70, 23);
            this.back.TabIndex = 4;
            this.back.Text = "< Back";
            this.back.Click += new EventHandler(this.back_Click);
            // 
            // next
            // 
            this.next.Anchor = ((AnchorStyles.Bottom | AnchorStyles.Right));
            this.next.FlatStyle = FlatStyle.System;
            this.next.Location = new Point(412, 8);
            this.next.Name = "next";
            this.next.Size = new Size(70, 23);
            this.next.TabIndex = 5;
            this.next.Text = "Next >";
            this.next.Click += new EventHandler(this.next_Click);
            // 
            // bottomPanel
            // 
            this.bottomPanel.Controls.Add(this.bottomLine);
            this.bottomPanel.Controls.Add(this.help);
            this.bottomPanel.Controls.Add(this.cancel);
            this.bottomPanel.Controls.Add(this.back);
            this.bottomPanel.Controls.Add(this.finish);
            this.bottomPanel.Controls.Add(this.next);
            this.bottomPanel.Dock = DockStyle.Bottom;
            this.bottomPanel.Location = new Point(0, 183);
            this.bottomPanel.Name = "bottomPanel";
            this.bottomPanel.Size = new Size(568, 40);
            this.bottomPanel.TabIndex = 8;
            // 
            // help
            // 
            this.help.Anchor = ((AnchorStyles.Bottom | AnchorStyles.Left));
            this.help.FlatStyle = FlatStyle.System;
            this.help.Location = new Point(12, 8);
            this.help.Name = "help";
            this.help.Size = new Size(70, 23);
            this.help.TabIndex = 3;
            this.help.Text = "Help";
            this.help.Click += new EventHandler(this.help_Click);
            // 
            // finish
            // 
            this.finish.Anchor = ((AnchorStyles.Bottom | AnchorStyles.Right));
            this.finish.FlatStyle = FlatStyle.System;
            this.finish.Location = new Point(488, 8);
            this.finish.Name = "finish";
            this.finish.Size = new Size(70, 23);
            this.finish.TabIndex = 5;
            this.finish.Text = "Finish";
            this.finish.Click += new EventHandler(this.finish_Click);
            // 
            // tabStep
            // 
            this.tabStep.Appearance = TabAppearance.FlatButtons;
            this.tabStep.Dock = DockStyle.Bottom;
            this.tabStep.HotTrack = true;
            this.tabStep.ImageList = this.tabImageList_internal;
            this.tabStep.Location = new Point(0, 160);
            this.tabStep.Name = "tabStep";
            this.tabStep.SelectedIndex = 0;
            this.tabStep.Size = new Size(568, 23);
            this.tabStep.TabIndex = 10;
            this.tabStep.Visible = false;
            this.tabStep.SelectedIndexChanged += new EventHandler(this.tabStep_SelectedIndexChanged);
            // 
            // tabImageList
            // 
            this.tabImageList_internal.ColorDepth = ColorDepth.Depth8Bit;
            this.tabImageList_internal.ImageSize = new Size(16, 16);
            this.tabImageList_internal.TransparentColor = Color.Transparent;
            // 
            // leftPanel
            // 
            this.leftPanel.BackColor = SystemColors.Control;
            this.leftPanel.Dock = DockStyle.Left;
            this.leftPanel.Location = new Point(0, 0);
            this.leftPanel.Name = "leftPanel";
            this.leftPanel.Size = new Size(0, 223);
            this.leftPanel.TabIndex = 12;
            // 
            // containerPanel
            // 
            this.containerPanel.Controls.Add(this.mainPanel);
            this.containerPanel.Controls.Add(this.tabStep);
            this.containerPanel.Controls.Add(this.bottomPanel);
            this.containerPanel.Dock = DockStyle.Fill;
            this.containerPanel.Location = new Point(0, 0);
            this.containerPanel.Name = "containerPanel";
            this.containerPanel.Size = new Size(568, 223);
            this.containerPanel.TabIndex = 14;
            // 
            // mainPanel
            // 
            this.mainPanel.Controls.Add(this.wizardTop);
            this.mainPanel.Controls.Add(this.panelStep);
            this.mainPanel.Controls.Add(this.sidePanel);
            this.mainPanel.Dock = DockStyle.Fill;
            this.mainPanel.Location = new Point(0, 0);
            this.mainPanel.Name = "mainPanel";
            this.mainPanel.Size = new Size(568, 160);
            this.mainPanel.TabIndex = 14;
            // 
            // wizardTop
            // 
            this.wizardTop.BackColor = Color.White;
            this.wizardTop.Controls.Add(this.logo_internal);
            this.wizardTop.Controls.Add(this.topLine);
            this.wizardTop.Controls.Add(this.stepDescription);
            this.wizardTop.Controls.Add(this.title_internal);
            this.wizardTop.Dock = DockStyle.Top;
            this.wizardTop.Location = new Point(164, 0);
            this.wizardTop.Name = "wizardTop";
            this.wizardTop.Size = new Size(404, 60);
            this.wizardTop.TabIndex = 11;
            // 
            // logo
            // 
            this.logo_internal.Dock = DockStyle.Right;
            this.logo_internal.Image = global::OTWizard.Properties.Resources.IconaPribero;
            this.logo_internal.Location = new Point(257, 0);
            this.logo_internal.Margin = new Padding(10);
            this.logo_internal.Name = "logo_internal";
            this.logo_internal.Size = new Size(147, 58);
            this.logo_internal.SizeMode = PictureBoxSizeMode.CenterImage;
            this.logo_internal.TabIndex = 6;
            this.logo_internal.TabStop = false;
            // 
            // stepDescription
            // 
            this.stepDescription.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.stepDescription.Location = new Point(16, 24);
            this.stepDescription.Name = "stepDescription";
            this.stepDescription.Size = new Size(258, 28);
            this.stepDescription.TabIndex = 4;
            this.stepDescription.Text = "Step Description";
            // 
            // title
            // 
            this.title_internal.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.title_internal.AutoSize = true;
            this.title_internal.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((Byte)(0)));
            this.title_internal.Location = new Point(8, 8);
            this.title_internal.Name = "title_internal";
            this.title_internal.Size = new Size(62, 13);
            this.title_internal.TabIndex = 3;
            this.title_internal.Text = "Step Text";
            // 
            // panelStep
            // 
            this.panelStep.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.panelStep.AutoSize = true;
            this.panelStep.Location = new Point(164, 64);
            this.panelStep.Name = "panelStep";
            this.panelStep.Padding = new Padding(8);
            this.panelStep.Size = new Size(403, 96);
            this.panelStep.TabIndex = 13;
            // 
            // sidePanel
            // 
            this.sidePanel.BackColor = Color.White;
            this.sidePanel.Controls.Add(this.sideLogo);
            this.sidePanel.Dock = DockStyle.Left;
            this.sidePanel.Location = new Point(0, 0);
            this.sidePanel.Name = "sidePanel";
            this.sidePanel.Size = new Size(164, 160);
            this.sidePanel.TabIndex = 12;
            this.sidePanel.Visible = false;
            // 
            // sideLogo
            // 
            this.sideLogo.BorderStyle = BorderStyle.FixedSingle;
            this.sideLogo.Location = new Point(88, 16);
            this.sideLogo.Name = "sideLogo";
            this.sideLogo.Size = new Size(61, 61);
            this.sideLogo.SizeMode = PictureBoxSizeMode.CenterImage;
            this.sideLogo.TabIndex = 9;
            this.sideLogo.TabStop = false;
            // 
            // topLine
            // 
            this.topLine.Dock = DockStyle.Bottom;
            this.topLine.Location = new Point(0, 58);
            this.topLine.Name = "topLine";
            this.topLine.Size = new Size(404, 2);
            this.topLine.TabIndex = 5;
            this.topLine.Text = "lineFrame1";
            // 
            // bottomLine
            // 
            this.bottomLine.Dock = DockStyle.Top;
            this.bottomLine.Location = new Point(0, 0);
            this.bottomLine.Name = "bottomLine";
            this.bottomLine.Size = new Size(568, 2);
            this.bottomLine.TabIndex = 2;
            this.bottomLine.Text = "lineFrame2";
            // 
            // BaseWizard
            // 
            this.AcceptButton = this.finish;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoSize = true;
            this.CancelButton = this.cancel;
            this.ClientSize = new Size(568, 223);
            this.Controls.Add(this.containerPanel);
            this.Controls.Add(this.leftPanel);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new Size(304, 232);
            this.Name = "BaseWizard";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Style = Crownwood.DotNetMagic.Common.VisualStyle.IDE;
            this.Text = "Wizard Title";
            this.bottomPanel.ResumeLayout(false);
            this.containerPanel.ResumeLayout(false);
            this.mainPanel.ResumeLayout(false);
            this.mainPanel.PerformLayout();
            this.wizardTop.ResumeLayout(false);
            this.wizardTop.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.logo_internal)).EndInit();
            this.sidePanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.sideLogo)).EndInit();
            this.ResumeLayout(false);
        }

		/// <summary>
		/// Applies the default button texts to the buttons of the given wizard.
		/// </summary>
        private static void ApplyButtonText(BaseWizard bw) {
            // Reads the public static texts at construction. Later changes to those statics reach
            // only new wizards; per-instance text goes through the *ButtonText properties.
            bw.help.Text = DefaultHelpText;
            bw.cancel.Text = DefaultCancelText;
            bw.back.Text = DefaultBackText;
            bw.next.Text = DefaultNextText;
            bw.finish.Text = DefaultFinishText;
        }

        /// <summary>
        /// Public, writable static texts shared by every wizard instance.
        /// </summary>
        public static string DefaultHelpText = "Help";
        public static string DefaultCancelText = "Cancel";
        public static string DefaultBackText = "< Back";
        public static string DefaultNextText = "Next >";
        public static string DefaultFinishText = "Finish";
        /// <summary>
        /// Unique keys under which handlers for each event are stored in the component's Events
        /// list, instead of one delegate field per event.
        /// </summary>
        private static Object backClicked = new Object();
        private static Object nextClicked = new Object();
        private static Object finishClicked = new Object();
        private static Object cancelClicked = new Object();
        private static Object helpClicked = new Object();
        private static Object loadSteps = new Object();

        /// <summary>
        /// Static initializers run once per process. The int constructor can replace this value and
        /// the side images afterwards.
        /// </summary>
        protected static Image DefaultLogo = Resources.IconaPribero;

        /// <summary>
        /// Loads an embedded bitmap from BaseWizard's assembly; the resource name is resolved
        /// relative to BaseWizard's namespace.
        /// </summary>
        protected static Image DefaultSideBarImage = new System.Drawing.Bitmap(typeof(BaseWizard), "wizardSide.jpg");

        /// <summary>
        /// Each tab's Name equals a step name. The navigation methods compare it with
        /// currentStep.Name, and UpdateStepMovements uses it as a key into steps.
        /// </summary>
        protected System.Windows.Forms.TabControl tabStep;
        protected System.Windows.Forms.ImageList tabImageList_internal;

        protected static Image DefaultSideBarLogo = new System.Drawing.Bitmap(typeof(BaseWizard), "wizardSideLogoPribero.jpg");

        #region DefaultImages
        protected System.Windows.Forms.Panel leftPanel;
        protected System.Windows.Forms.Panel containerPanel;
        protected System.Windows.Forms.Panel mainPanel;
        protected System.Windows.Forms.Panel wizardTop;
        protected System.Windows.Forms.PictureBox logo_internal;
        protected OTWizard.Controls.EtchedLine topLine;
        protected System.Windows.Forms.Label stepDescription;
        protected System.Windows.Forms.Label title_internal;
        protected System.Windows.Forms.Panel panelStep;
        protected System.Windows.Forms.Panel sidePanel;
        protected System.Windows.Forms.PictureBox sideLogo;

        /// <summary>
        /// Records whether LeftPanelWidth is currently added to the form, so the setter resizes
        /// only on a real change.
        /// </summary>
        protected bool leftPanelVisible_internal = false;

        private Image imageLogo;
        private Image imageSideBarLogo;
        private Image imageSideBarImage;
        /// <summary>
        /// The step hosted in panelStep, which is null until the first SetCurrentStep.
        /// tabStep_SelectedIndexChanged, IsFinish and the Previous/Next handlers read it without a
        /// null check, so they must only run once a step is attached.
        /// </summary>
        protected IBaseStep currentStep;
        /// <summary>
        /// Read by SetFinish. When the current step's next is "FINISHED", Next stays enabled only
        /// if this is true.
        /// </summary>
        private bool nextEnabledAsFinish;
        /// <summary>
        /// Steps keyed by name; the same names are used as tab page keys.
        /// </summary>
        private WizardStepDictionary steps;
        #endregion

        #region ButtonDefine
		// buttons to control wizard flow

        private bool manageCancelAsEvent = false;

		// Liens to mark sections of the wizard window

        protected System.Windows.Forms.Button cancel;
        protected System.Windows.Forms.Button back;
        protected System.Windows.Forms.Button next;
        protected System.Windows.Forms.Button help;
        protected System.Windows.Forms.Button finish;
        protected OTWizard.Controls.EtchedLine bottomLine;

        #endregion

        /// <summary>
        /// Changed only by the PageLayout setter, which works only in design mode. At runtime the
        /// layout comes from each step's PageLayout through OnPageLayoutChanged.
        /// </summary>
        private PageLayout currentLayout;
        protected System.Windows.Forms.Panel bottomPanel;

        private System.ComponentModel.IContainer components;

        #region Resource Chain
        /// <summary>
        /// A single static resource manager, so the tab image stream is read once per process.
        /// </summary>
        static System.ComponentModel.ComponentResourceManager staticResources = new System.ComponentModel.ComponentResourceManager(typeof(BaseWizard));
        static System.Windows.Forms.ImageListStreamer ILStreamer = staticResources.GetObject("tabImageList.ImageStream") as System.Windows.Forms.ImageListStreamer;

        #endregion

        #region Direct User/Wizard Control Variables

        /// <summary>
        /// Only stored and returned through FinishPress; this class never reads it itself.
        /// </summary>
        private bool isFinishPress = false;
        
        /// <summary>
        /// This flag and the next one are only stored and returned here; no code in this class
        /// reads them.
        /// </summary>
        private bool forceClearStack = false;
        
        private bool forceRefresh = false;
        
        /// <summary>
        /// Backing field for the Tag property declared below.
        /// </summary>
        private object tag = null;
        #endregion

        /// <summary>
        /// Explicit interface members forward to Form, so callers using IBaseWizard get normal
        /// dialog behaviour.
        /// </summary>
        DialogResult IBaseWizard.DialogResult {
            get { return ((Form)this).DialogResult; }
            set { ((Form)this).DialogResult = value; }
        }
        
        DialogResult IBaseWizard.ShowDialog() {
            return ((Form)this).ShowDialog();
        }
        
        /// <summary>
        /// Win32 SendMessage import, used only by BaseWizard_Shown.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern int SendMessage(IntPtr hwnd, uint wMsg, int wParam, int lParam);

        #region Properties
        /// <summary>
        /// The header label. It is overwritten with the current step's StepTitle on every attach
        /// and whenever the step raises StepTitleChanged.
        /// </summary>
        [Description("Gets/Sets the text that is displayed in the white area next to the logo")]
        [DefaultValue("Step Title")]
        [Category("Wizard")]
        [Browsable(true)]
        public string Title {
            get { return title_internal.Text; }
            set { title_internal.Text = value; }
        }
        
        [Description("Gets/Sets the image that is displayed in the upper-right corner of the wizard")]
        [DefaultValue(typeof(Image), "OTWizard.IconaPribero")]
        [Category("Wizard")]
        [Browsable(true)]
        public Image Logo {
            get { return imageLogo; }
            set {
                imageLogo = value;
                OnLogoChanged(null, EventArgs.Empty);
            }
        }
        
        [Description("Gets/Sets the image that is displayed along the left side of the wizard, seen only on Exterior pages")]
        [DefaultValue(typeof(Image), "OTWizard.wizardSideLogoPribero.jpg")]
        [Category("Wizard")]
        [Browsable(true)]
        public Image SideBarLogo {
            // Stores the image and refreshes sideLogo at once. The stored image shows only when
            // the current step has no SideBarLogo; if it is null, DefaultSideBarLogo is used.
            get { return imageSideBarLogo; }
            set {
                imageSideBarLogo = value;
                OnSideBarLogoChanged(null, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Passes straight through to Form.TopMost.
        /// </summary>
        public bool TopMostWizard
        {
            get { return this.TopMost; }
            set { this.TopMost = value; }
        }

        [Description("Gets/Sets whether the SideBarLogo will be shown")]
        [DefaultValue(true)]
        [Category("Wizard")]
        [Browsable(true)]
        public bool ShowSideBarLogo {
            // Control.Visible reads false while a parent is hidden. sidePanel is hidden outside
            // exterior layouts, so this getter can return false even after true was assigned.
            get { return sideLogo.Visible; }
            set { sideLogo.Visible = value; }
        }
        
        [Description("Gets/Sets the image that is displayed along the left side of the wizard, seen only on Exterior pages")]
        [DefaultValue(typeof(Image), "OTWizard.wizardSide.jpg")]
        [Category("Wizard")]
        [Browsable(true)]
        public Image SideBarImage {
            // Same precedence as SideBarLogo: the step's image first, then this one, then
            // DefaultSideBarImage.
            get { return imageSideBarImage; }
            set {
                imageSideBarImage = value;
                OnSideBarImageChanged(null, EventArgs.Empty);
            }
        }
        
        [Description("Gets/Sets whether the back button will be enabled")]
        [DefaultValue(true)]
        [Category("Wizard")]
        [Browsable(true)]
        public bool BackEnabled {
            // OnPreviousStepChanged overwrites this on every attach, so a direct assignment lasts
            // only until the next step change.
            get { return back.Enabled; }
            set { back.Enabled = value; }
        }
        
        [Description("Gets/Sets whether the next button will be enabled")]
        [DefaultValue(true)]
        [Category("Wizard")]
        [Browsable(true)]
        public bool NextEnabled {
            // OnNextStepChanged and SetFinish overwrite this on every attach or next-link change.
            get { return next.Enabled; }
            set { next.Enabled = value; }
        }
        
        [Description("Gets/Sets whether the cancel button will be enabled")]
        [DefaultValue(true)]
        [Category("Wizard")]
        [Browsable(true)]
        public bool CancelEnabled {
            get { return cancel.Enabled; }
            set { cancel.Enabled = value; }
        }
        
        [Description("Gets/Sets whether the next button will be enabled at finish and will operate like finish button")]
        [DefaultValue(false)]
        [Category("Wizard")]
        [Browsable(true)]
        public bool NextEnabledAsFinish {
            // Only stored here. It takes effect the next time OnNextStepChanged runs with a next
            // step of "FINISHED".
            get { return nextEnabledAsFinish; }
            set { nextEnabledAsFinish = value; }
        }

        [Description("Gets/Sets whether the finish button will be enabled")]
        [DefaultValue(true)]
        [Category("Wizard")]
        [Browsable(true)]
        public bool FinishEnabled {
            // Navigation code never changes the Finish button's enabled state, so this value
            // persists across steps.
            get { return finish.Enabled; }
            set { finish.Enabled = value; }
        }
        
        public bool FinishPress {
            get { return isFinishPress; }
            set { isFinishPress = value; }
        }
        
        [Description("Gets/Sets the name of the first step of the wizard")]
        [DefaultValue("")]
        [Category("Wizard")]
        [Browsable(true)]
        public virtual string FirstStepName {
            // Null becomes "" so that OnLoad's "" comparison catches an unset name. Otherwise
            // SetCurrentStep would throw an ArgumentException.
            get { return firstStep; }
            set {
                if (value == null) {
                    value = "";
                }
                firstStep = value;
            }
        }

        /// <summary>
        /// Used by wizard programmer to set what to do on cancel.
        /// </summary>
        [Description("Gets/Sets the kind of closing allowed")]
        [DefaultValue(AllowClose.AlwaysAllow)]
        [Category("Wizard")]
        [Browsable(true)]
        public AllowClose AllowClose {
            // Only Ask has an effect. AlwaysAllow and any other value let the close proceed.
            get { return allowClose; }
            set { allowClose = value; }
        }
        
        [Description("Gets/Sets the behaviour of Cancel button, identifiying if raising an event or using standard closing")]
        [DefaultValue(false)]
        [Category("Wizard")]
        [Browsable(true)]
        public bool ManageCancelAsEvent {
            get { return manageCancelAsEvent; }
            set { manageCancelAsEvent = value; }
        }
        
        /// <summary>
		/// Controls the layout of the step - which will effect how the logo or images
		/// will be displayed.  It is _NOT_ recommended that you set this value directly,
		/// as these values will automatically be updated by the wizard when the step is
		/// shown.
		/// </summary>
        [Description("Allows you to switch the design-time view from page layout to another")]
        [Category("Design")]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public PageLayout PageLayout {
            // Ignored at runtime. The getter returns the last design-time value.
            get { return currentLayout; }
            set {
                if (!DesignMode)
                    return;
                currentLayout = value;
                UpdateLayout(currentLayout);
            }
        }
        
        public bool ShowTabs {
            get { return showTabs; }
            set
            {
                // Each false assignment adds tabStep's height (23 at design size) to mainPanel,
                // and a true assignment does not subtract it. Steps added while this is false get
                // no tab page, and existing tabs are not removed.
                showTabs = value;
                if (showTabs == true) {
                    this.tabStep.Visible = true;
                }
                else {
                    this.tabStep.Visible = false;
                    this.mainPanel.Height += tabStep.Height; // just adding its height to it
                }
                this.Invalidate();
            }
        }
        
        [Description("Gets/Sets the imagelist that is associate to the tab control (if visible)")]
        [DefaultValue(null)]
        [Category("Wizard")]
        [Browsable(true)]
        public System.Windows.Forms.ImageList TabImageList {
            get { return tabImageList_internal; }
            set { tabImageList_internal = value; }
        }
        
        public bool BackVisible {
            get { return back.Visible; }
            set { back.Visible = value; }
        }
        
        public bool NextVisible {
            get { return next.Visible; }
            set { next.Visible = value; }
        }

        #endregion

        /// <summary>
		/// Hides the whole tab page , by calling this function
		/// </summary>
        public void HideTabPage(string tabPageName) {
            // Removes the tab with this key and relinks the remaining tabbed steps so navigation
            // skips it. For tabs A,B,C, hiding B leaves A.Next=C and C.Previous=A. An unknown name
            // changes nothing. The template stays in allTabPage so ShowTabPage can restore it.
            System.Windows.Forms.TabPage tp = tabStep.TabPages[tabPageName];
            if (tp != null) {
                if (tabStep.TabPages.Contains(tp)) {
                    tabStep.TabPages.Remove(tp);
                    UpdateStepMovements();
                }
            }
            tabStep.Appearance = TabAppearance.FlatButtons;
        }
        
        /// <summary>
		/// Shows the tab page with the specified Name
		/// </summary>
        public void ShowTabPage(string tabPageName) {
            // Does nothing if a tab with this name is already visible.
            foreach (System.Windows.Forms.TabPage tp in tabStep.TabPages) {
                if (tp.Name == tabPageName) {
                    return;
                }
            }
            System.Windows.Forms.TabPage newTabPage = null;
            int i;
            // If no template matches, i ends equal to allTabPage.Count and newTabPage stays null.
            for (i = 0; i < allTabPage.Count; i++) {
                if (((System.Windows.Forms.TabPage)allTabPage[i]).Name == tabPageName) {
                    newTabPage = (System.Windows.Forms.TabPage)allTabPage[i];
                    break;
                }
            }
            // Inserts a new tab before the first visible tab whose template comes later in
            // allTabPage. With templates A,B,C,D and B hidden, i=1. A is at j=0 and does not
            // trigger; C is at j=2 > 1, so B goes back in before C.
            foreach (System.Windows.Forms.TabPage tp in tabStep.TabPages) {
                for (int j = 0; j < allTabPage.Count; j++) {
                    if ((((System.Windows.Forms.TabPage)allTabPage[j]).Name == tp.Name) && (j > i)) {
                        // the allTabPages elements with higher index are to be added later.
                        // hence by inserting them before this offending tabpage will
                        // force their order to be as in alltabpages
                        tabStep.TabPages.Insert(tabStep.TabPages.IndexOf(tp), newTabPage.Name, newTabPage.Text, newTabPage.ImageIndex);
                        UpdateStepMovements();
                        return;
                    }
                }
            }
            // Reached when every visible tab's template precedes this one, so the page is appended
            // at the end.
            if (newTabPage != null)
                tabStep.TabPages.Add(newTabPage.Name, newTabPage.Text, newTabPage.ImageIndex);
            UpdateStepMovements();
            tabStep.Appearance = TabAppearance.FlatButtons;
        }
        
        /// <summary>
        /// Navigates by name through the string SetCurrentStep. An empty NextStep, or a name such
        /// as "FINISHED" that is not registered, throws ArgumentException there. When tabs are
        /// shown, the tab is then synced. The handler fired by that selection sees equal names and
        /// does nothing, and a Jump Showed event follows.
        /// </summary>
        public void MoveNext() {
            // Run some standard stuff
            // Do not need to check if currentStep has NextStep set, because even if it's not set
            // NULL is returned, which will result in a IndexOutOfBounds exception which
            // will be heavily publicized to all those attemping to make new Steps.
            if (currentStep != null) {
                SetCurrentStep(currentStep.NextStep, StepDirection.NextStep);
                if (showTabs == true) {
                    if (currentStep.Name != tabStep.SelectedTab.Name) {
                        tabStep.SelectTab(currentStep.Name);
                        BaseStep baseStep = currentStep as BaseStep;
                        if (baseStep != null) {
                            baseStep.FireShowedEvent(new ShowStepEventArgs(StepDirection.Jump));
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Same as MoveNext but with the previous link. After syncing the tab it raises no Showed
        /// event.
        /// </summary>
        public void MoveBack() {
            // Run some standard stuff
            if (currentStep != null) {
                SetCurrentStep(currentStep.PreviousStep, StepDirection.PreviousStep);
                if (showTabs == true) {
                    if (currentStep.Name != tabStep.SelectedTab.Name) {
                        tabStep.SelectTab(currentStep.Name);
                    }
                }
            }
        }
        
        /// <summary>
        /// Unlike MoveNext, this compares the requested name with the selected tab rather than with
        /// currentStep.Name.
        /// </summary>
        public void MoveTo(string step) {
            SetCurrentStep(step, StepDirection.Jump);
            if (showTabs == true) {
                if (step != tabStep.SelectedTab.Name) {
                    tabStep.SelectTab(step);
                    BaseStep baseStep = currentStep as BaseStep;
                    if (baseStep != null) {
                        baseStep.FireShowedEvent(new ShowStepEventArgs(StepDirection.Jump));
                    }
                }
            }
        }
        
        /// <summary>
        /// Derives each tabbed step's links from tab order. For tabs A,B,C this gives A: ""/B, B:
        /// A/C and C: B/"". The last tab therefore loses any "FINISHED" next value, and empty links
        /// disable Back or Next once the link handlers run. Every tab name must be a registered
        /// step, or aStep is null.
        /// </summary>
        private void UpdateStepMovements() {
            for (int i = 0; i < this.tabStep.TabPages.Count; i++) {
                string aTabName = this.tabStep.TabPages[i].Name;
                IBaseStep aStep = steps[aTabName];
                if (i > 0) {
                    aStep.PreviousStep = this.tabStep.TabPages[i - 1].Name;
                }
                else {
                    aStep.PreviousStep = string.Empty;
                }
                if (i < this.tabStep.TabPages.Count - 1) {
                    aStep.NextStep = this.tabStep.TabPages[i + 1].Name;
                }
                else {
                    aStep.NextStep = string.Empty;
                }
            }
        }
        
        /// <summary>
        ///  Mark a particular step as  {enabled/ disabled}=true/false
        /// </summary>
        /// <param name="stepName"> name of the step</param>
        /// <param name="enable"> enabled or disabled</param>
        public void EnableStep(string stepName, bool enable) {
            // The name must be registered; the step itself decides what enabling means.
            IBaseStep step;
            step = this.steps[stepName];
            step.EnableStep(enable);
        }
        
        #region User Control Variables

        /// <summary>
        /// When StepChange call BIND's clear stack then you and the steps
        /// Have to work together by seeing what has been cleared and what has
        /// not. If BIND is not able to clear this step and if you want to clear
        /// the KeyStack in anycase make this flag true
        /// </summary>

        public bool ForceClearStack
        {
            get { return forceClearStack; }
            set { forceClearStack = value; }
        }

        /// <summary>
        /// Read Carefully what has been written in the Description of forceClearStack. 
        /// This is the opposite. So if this flag is true BIND will not be allowed to 
        /// clear key stack Unless you force it to.
        /// </summary>
        public bool ForceRefresh
        {
            get { return forceRefresh; }
            set { forceRefresh = value; }
        }

        /// <summary>
        /// This declaration hides the inherited Control.Tag. A value set through a base-class
        /// reference goes to the other property, not to this field.
        /// </summary>
        public object Tag
        {

            get { return tag; }
            set { tag = value; }
        }


        #endregion
        /// <summary>
        /// Uses the step's own StepShortTitle as the tab text.
        /// </summary>
        public void AddStep(string name, IBaseStep step) {
            AddStep(name, step, step.StepShortTitle);
        }
        public void AddStep(string name, IBaseStep step, string shortDescription) {
            // A second call with the same name adds another tab page and another template under
            // that name.
            Steps[name] = step;
            // The step must be a UserControl, or this cast throws InvalidCastException.
            System.Windows.Forms.UserControl uc = (System.Windows.Forms.UserControl)step;
            formBoundingBox = Rectangle.Union(formBoundingBox, new Rectangle(0, 0, uc.Size.Width, uc.Size.Height));
            if (showTabs == true) {
                System.Windows.Forms.TabPage tabPage = new System.Windows.Forms.TabPage();
                tabPage.Name = name;
                tabPage.Text = shortDescription;
                // Tabs start with image index 1. A TabIconIndex of -1 keeps that default.
                tabPage.ImageIndex = 1;
                if (step.TabIconIndex != -1) {
                    tabPage.ImageIndex = step.TabIconIndex;
                }
                // The template is kept in allTabPage. tabStep receives a separate new page built
                // from the same key, text and image index. Links are not recomputed here, so the
                // steps' own Previous/Next values hold until a tab is hidden, shown or removed.
                allTabPage.Add(tabPage);
                tabStep.TabPages.Add(tabPage.Name, tabPage.Text, tabPage.ImageIndex);
            }
        }
        
        public IBaseStep GetStep(string name) {
            return Steps[name];
        }
        
        public IBaseStep RemoveStep(string name) {
            // Removes the name from the dictionary, from the visible tabs and from allTabPage, and
            // returns whatever the dictionary held.
            IBaseStep iBaseStep = Steps[name];
            // The step, its tab page and its template in allTabPage are removed.
            if (iBaseStep != null) Steps.Remove(name);
            if (tabStep.TabPages.ContainsKey(name)) {
                tabStep.TabPages.RemoveByKey(name);
                UpdateStepMovements();
            }
            // Iterates backwards so RemoveAt does not shift indexes still to be checked; every
            // template with that name is removed.
            for (int i = allTabPage.Count - 1; i >= 0; i--) {
                if (((System.Windows.Forms.TabPage)allTabPage[i]).Name == name) {
                    allTabPage.RemoveAt(i);
                }
            }
            return iBaseStep;
        }
        
        /// <summary>
        /// Casts each step to BaseStep, so every registered step must derive from it. OnLoad calls
        /// this before attaching the first step.
        /// </summary>
        public void ResetSteps() {
            WizardStepDictionary.WizardStepDictionaryEnumerator stepEnumerator = Steps.GetEnumerator();
            while (stepEnumerator.MoveNext())
            {
                ((BaseStep)stepEnumerator.Value).FireResetStepEvent();
            }
        }
        
        /// <summary>
        /// Rejects null, empty and unregistered names before anything is detached, so a bad name
        /// leaves the current step in place.
        /// </summary>
        public void SetCurrentStep(string name, StepDirection dir) {
            if ((name == null) || (name == "")) {
                throw new ArgumentException("Step is null or empty");
            }

            IBaseStep step = steps[name];

            if (step == null) {
                throw new ArgumentException("Step does not contain the name of a step in the wizard", "name");
            }

            SetCurrentStep(step, dir);
        }

        /// <summary>
        /// Layout is suspended across detach and attach so the panel swap is laid out once. The
        /// finally block resumes layout even if attaching throws. A null step throws when Wizard is
        /// assigned, after the old step has been detached.
        /// </summary>
        protected void SetCurrentStep(IBaseStep step, StepDirection dir) {
            this.SuspendLayout();
            try {
                if (currentStep != null) {
                    DetatchStep();
                }
                currentStep = step;
                currentStep.Wizard = this;
                AttachStep(dir);
            }
            finally {
                this.ResumeLayout(true);
            }
        }

        /// <summary>
        /// currentStep keeps pointing at the detached step. A later SetCurrentStep detaches it
        /// again, which only repeats the removals.
        /// </summary>
        public void DetatchCurrentStep() {
            if (currentStep != null) {
                DetatchStep();
            }
        }

        /// <summary>
        /// Unhooks the events of the current step and removes it from the step panel.
        /// </summary>
        private void DetatchStep()
        {
            // The handlers removed here are new delegate instances. Delegates compare equal by
            // target and method, so they match the ones added in AttachStep.
            BaseStep current = (BaseStep)currentStep;
            current.StepTitleChanged -= new EventHandler(OnStepTitleChanged);
            current.StepDescriptionChanged -= new EventHandler(OnStepDescriptionChanged);
            current.NextStepChanged -= new EventHandler(OnNextStepChanged);
            current.PreviousStepChanged -= new EventHandler(OnPreviousStepChanged);
            current.PageLayoutChanged -= new EventHandler(OnPageLayoutChanged);
            current.LogoChanged -= new EventHandler(OnLogoChanged);
            current.SideBarLogoChanged -= new EventHandler(OnSideBarLogoChanged);
            current.SideBarImageChanged -= new EventHandler(OnSideBarImageChanged);
            panelStep.Controls.Remove(current);
            currentStep.Wizard = null;
        }

        // called by the setter automatically
        private void AttachStep(StepDirection direction)
        {
            currentStep.Wizard = this;
            BaseStep current = (BaseStep)currentStep;
            current.StepTitleChanged += new EventHandler(OnStepTitleChanged);
            current.StepDescriptionChanged += new EventHandler(OnStepDescriptionChanged);
            current.NextStepChanged += new EventHandler(OnNextStepChanged);
            current.PreviousStepChanged += new EventHandler(OnPreviousStepChanged);
            current.PageLayoutChanged += new EventHandler(OnPageLayoutChanged);
            current.LogoChanged += new EventHandler(OnLogoChanged);
            current.SideBarLogoChanged += new EventHandler(OnSideBarLogoChanged);
            current.SideBarImageChanged += new EventHandler(OnSideBarImageChanged);

            // Title and description are set before the control joins panelStep. Buttons, layout
            // and images are refreshed after it is added. The show event fires last, so step
            // handlers see a fully set-up wizard and can still change links or images, which the
            // hooked events then apply.
            OnStepTitleChanged(null, EventArgs.Empty);
            OnStepDescriptionChanged(null, EventArgs.Empty);

            // Fill docking makes the step take the whole panelStep area, inside its 8-pixel
            // padding.
            current.Dock = DockStyle.Fill;
            
            panelStep.Controls.Add(current);
            
            OnPreviousStepChanged(null, EventArgs.Empty);
            OnNextStepChanged(null, EventArgs.Empty);
            OnPageLayoutChanged(null, EventArgs.Empty);
            OnLogoChanged(null, EventArgs.Empty);
            OnSideBarLogoChanged(null, EventArgs.Empty);
            OnSideBarImageChanged(null, EventArgs.Empty);

            current.FireShowEvent(new ShowStepEventArgs(direction));
        }

        /// <summary>
        /// Declared without override, so it hides Form.Close and runs only through a BaseWizard
        /// reference. Anything but OK becomes Cancel, which lets OnClosing apply AllowClose. A
        /// modal dialog closes because DialogResult is set, so base.Close is called only for
        /// modeless forms.
        /// </summary>
        public void Close()
        {
            if (DialogResult != DialogResult.OK)
            {
                DialogResult = DialogResult.Cancel;
            }
            if (Modal == false)
            {
                base.Close();
            }
        }

        /// <summary>
        /// These properties change this instance's button texts, unlike the static Default*Text
        /// fields.
        /// </summary>
        public string HelpButtonText
        {
            get { return help.Text; }
            set { help.Text = value; }
        }

        public string CancelButtonText
        {
            get { return cancel.Text; }
            set { cancel.Text = value; }
        }

        public string BackButtonText
        {
            get { return back.Text; }
            set { back.Text = value; }
        }

        public string NextButtonText
        {
            get { return next.Text; }
            set { next.Text = value; }
        }

        public string FinishButtonText
        {
            get { return finish.Text; }
            set { finish.Text = value; }
        }

        [Browsable(false)]
        protected WizardStepDictionary Steps
        {
            get { return steps; }
        }

        /// <summary>
        /// Determines if the next step is the last step.  This means that the current step
        /// would be the last Interior step in the wizard.
        /// </summary>
        [Browsable(false)]
        protected bool IsFinish
        {
            get
            {
                // "FINISHED" is a sentinel next-step value meaning the current step is the last
                // one.
                return (currentStep.NextStep == "FINISHED");
            }
        }

        public void DisposeAllSteps()
        {
            // Disposes the whole form, not only the steps.
            this.Dispose(true);
        }

        private void OnStepTitleChanged(object o, EventArgs e)
        {
            Title = currentStep.StepTitle;
        }

        private void OnStepDescriptionChanged(object o, EventArgs e)
        {
            stepDescription.Text = currentStep.StepDescription;
        }

        /// <summary>
        /// Back only raises BackClicked. Moving to the previous step is up to handlers calling
        /// MoveBack.
        /// </summary>
        private void back_Click(object sender, EventArgs e)
        {
            OnBackClicked(EventArgs.Empty);
        }

        private void help_Click(object sender, EventArgs e)
        {
            OnHelpClicked(EventArgs.Empty);
        }

        /// <summary>
        /// When the next link is "FINISHED", Next raises FinishClicked instead of NextClicked. The
        /// click can only arrive if SetFinish left Next enabled, which depends on
        /// NextEnabledAsFinish.
        /// </summary>
        private void next_Click(object sender, EventArgs e)
        {
            if (IsFinish)
            {
                OnFinishClicked(EventArgs.Empty);
            }
            else
            {
                OnNextClicked(EventArgs.Empty);
            }
        }

        private void finish_Click(object sender, EventArgs e)
        {
            OnFinishClicked(EventArgs.Empty);
        }

        /// <summary>
        /// The cancel button has DialogResult.Cancel, and a button assigns that result to the form
        /// before raising Click. Resetting it to None in event mode keeps a modal dialog open and
        /// leaves closing to the CancelClicked handlers.
        /// </summary>
        private void cancel_Click(object sender, EventArgs e)
        {
            if (manageCancelAsEvent)
            {
                this.DialogResult = DialogResult.None;
                OnCancelClicked(EventArgs.Empty);
            }
            else
            {
                // Calls this class's Close, which keeps the result as Cancel so OnClosing applies
                // AllowClose.
                Close();
            }
        }

        private void tabStep_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Follows tab clicks by the user. The name check stops recursion when the navigation
            // methods select the tab themselves.
            if (currentStep.Name != tabStep.SelectedTab.Name)
            {
                MoveTo(tabStep.SelectedTab.Name);
            }
        }

        /// <summary>
        /// Order matters. base.OnLoad raises Load, LoadSteps handlers register steps and set
        /// FirstStepName, that name is validated, steps are reset, then the first step is attached
        /// and the form is resized.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (!DesignMode)
            {
                OnLoadSteps(EventArgs.Empty);

                if ("" == FirstStepName)
                {
                    throw new InvalidOperationException("Wizard.FirstStepName must be be a non-empty string.");
                }

                ResetSteps();

                // Manages the size to be accurate
                SetCurrentStep(FirstStepName, StepDirection.InitialStep);
                
                // Changes the form by the difference so panelStep ends up the size of
                // formBoundingBox. If panelStep is 403x96 and the largest step is 450x150, the
                // height grows by 54 and the width by 47. If steps are smaller, the form shrinks
                // by the gap.
                int updown = 0;
                
                if (panelStep.Height < formBoundingBox.Height)
                {
                    updown = formBoundingBox.Height - panelStep.Height;
                    this.Height += updown;
                }
                else
                {
                    updown = panelStep.Height - formBoundingBox.Height;
                    this.Height -= updown;
                }
                
                int rightleft = 0;
                if (panelStep.Width < formBoundingBox.Width)
                {
                    rightleft = formBoundingBox.Width - panelStep.Width;
                    this.Width += rightleft;
                }
                else
                {
                    rightleft = panelStep.Width - formBoundingBox.Width;
                    this.Width -= rightleft;
                }
            }
            else
            {
                // In the designer, no steps are loaded; only the design-time layout is applied.
                UpdateLayout(currentLayout);
            }
            // Code access security demand for all-windows UI permission. A failed demand throws
            // SecurityException at the end of load.
            UIPermission uiPermission = new UIPermission(UIPermissionWindow.AllWindows);
            uiPermission.Demand();
        }

        /// <summary>
        /// A close is cancelled only when DialogResult is Cancel, AllowClose is Ask and the user
        /// answers No. Closes that end with OK are never questioned.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            if (DialogResult == DialogResult.Cancel)
            {
                switch (AllowClose)
                {
                    case AllowClose.AlwaysAllow:
                        break;
                    case AllowClose.Ask:
                        e.Cancel = !AskToClose();
                        break;
                    default:
                        break;
                }
            }
        }

        private bool AskToClose()
        {
            DialogResult dr = MessageBox.Show("Do you wish to quit the wizard now?\r\nYour changes won't be saved if you do", "Exit wizard?", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (dr == DialogResult.Yes)
                return true;
            return false;
        }

        private void OnPreviousStepChanged(object sender, EventArgs e)
        {
            // An empty previous link marks the first step and disables Back.
            if (currentStep.PreviousStep == "")
            {
                BackEnabled = false;
            }
            else
            {
                BackEnabled = true;
            }
        }

        private void OnNextStepChanged(object sender, EventArgs e)
        {
            // Three cases. An empty link disables Next. "FINISHED" enables Next and then lets
            // SetFinish decide from NextEnabledAsFinish. Any other name enables Next. SetFinish
            // runs after NextEnabled is set so it can override it.
            if (currentStep.NextStep == "")
            {
                SetFinish(false);
                NextEnabled = false;
            }
            else
            {
                if (currentStep.NextStep == "FINISHED")
                {
                    NextEnabled = true;
                    SetFinish(true);
                }
                else
                {
                    NextEnabled = true;
                    SetFinish(false);
                }
            }
        }

        private void OnPageLayoutChanged(object sender, EventArgs e)
        {
            // The step's layout wins at runtime; the wizard's own currentLayout is not consulted.
            UpdateLayout(currentStep.PageLayout);
        }

        protected virtual void OnLogoChanged(object sender, EventArgs e)
        {
            // Shows the static DefaultLogo, whichever image the int constructor or the static
            // initializer last stored there.
            logo_internal.Image = DefaultLogo;
        }

        private void OnSideBarLogoChanged(object sender, EventArgs e)
        {

            // Precedence is the step's own image, then the wizard's SideBarLogo, then
            // DefaultSideBarLogo. The else-if condition holds whenever the first test fails.
            if ((currentStep != null) && (currentStep.SideBarLogo != null))
            {
                sideLogo.Image = currentStep.SideBarLogo;
            }
            else if ((currentStep == null) || ((currentStep != null) && (currentStep.SideBarLogo == null)))
            {
                if (imageSideBarLogo == null)
                {
                    sideLogo.Image = DefaultSideBarLogo;
                }
                else
                {
                    sideLogo.Image = imageSideBarLogo;

                }

            }
        }

        private void OnSideBarImageChanged(object sender, EventArgs e)
        {

            // Same three-level precedence as the side logo, applied to sidePanel's background.
            if ((currentStep != null) && (currentStep.SideBarImage != null))
            {
                sidePanel.BackgroundImage = currentStep.SideBarImage;
            }
            else if ((currentStep == null) || ((currentStep != null) && (currentStep.SideBarImage == null)))
            {
                if (imageSideBarImage == null)
                {
                    sidePanel.BackgroundImage = DefaultSideBarImage;
                }
                else
                {

                    sidePanel.BackgroundImage = imageSideBarImage;
                }
            }
        }

        ////////////////////////////////
        ////   Wizard Event Section   //
        ////////////////////////////////

        [Browsable(false)]
        public event EventHandler BackClicked
        {
            // Handlers are kept in the inherited Events list under the static key. The On* methods
            // look them up there.
            add { Events.AddHandler(backClicked, value); }
            remove { Events.RemoveHandler(backClicked, value); }
        }

        /// <summary>
        /// Virtual, so a subclass can override it to navigate. If nothing is subscribed or
        /// overridden, Back does nothing.
        /// </summary>
        protected virtual void OnBackClicked(EventArgs e)
        {
            EventHandler clickHandler = (EventHandler)Events[backClicked];
            if (clickHandler != null) clickHandler(this, e);
        }

        [Browsable(false)]
        public event EventHandler CancelClicked {
            add { Events.AddHandler(cancelClicked, value); }
            remove { Events.RemoveHandler(cancelClicked, value); }
        }

        /// <summary>
        /// Raised only when ManageCancelAsEvent is true. The handler decides whether to call Close.
        /// </summary>
        protected virtual void OnCancelClicked(EventArgs e) {
            EventHandler clickHandler = (EventHandler)Events[cancelClicked];
            if (clickHandler != null) clickHandler(this, e);
        }
        
        [Browsable(false)]
        public event EventHandler HelpClicked {
            add { Events.AddHandler(helpClicked, value); }
            remove { Events.RemoveHandler(helpClicked, value); }
        }

        protected virtual void OnHelpClicked(EventArgs e) {
            EventHandler clickHandler = (EventHandler)Events[helpClicked];
            if (clickHandler != null) clickHandler(this, e);
        }
        [Browsable(false)]
        public event EventHandler NextClicked {
            add { Events.AddHandler(nextClicked, value); }
            remove { Events.RemoveHandler(nextClicked, value); }
        }

        /// <summary>
        /// Raised by Next unless the current step's next link is "FINISHED".
        /// </summary>
        protected virtual void OnNextClicked(EventArgs e) {
            EventHandler clickHandler = (EventHandler)Events[nextClicked];
            if (clickHandler != null) clickHandler(this, e);
        }
        
        [Browsable(false)]
        public event EventHandler FinishClicked {
            add { Events.AddHandler(finishClicked, value); }
            remove { Events.RemoveHandler(finishClicked, value); }
        }

        /// <summary>
        /// Raised by Finish, or by Next on a step whose next link is "FINISHED".
        /// </summary>
        protected virtual void OnFinishClicked(EventArgs e) {
            EventHandler clickHandler = (EventHandler)Events[finishClicked];
            if (clickHandler != null) clickHandler(this, e);
        }
        [Description("Fired when the wizard should add the initial steps to the wizard")]
        [Category("Wizard")]
        [Browsable(true)]
        public event EventHandler LoadSteps {
            add { Events.AddHandler(loadSteps, value); }
            remove { Events.RemoveHandler(loadSteps, value); }
        }
        
        #region Layout Handling Memnbers

        /// <summary>
        /// Runs from OnLoad before FirstStepName is checked. This is where AddStep calls and the
        /// first step name belong.
        /// </summary>
        protected virtual void OnLoadSteps(EventArgs e) {
            EventHandler clickHandler = (EventHandler)Events[loadSteps];
            if (clickHandler != null) clickHandler(this, e);
        }

        /// <summary>
        /// false does nothing, so callers set Next's state themselves. true leaves Next enabled
        /// only when NextEnabledAsFinish is set.
        /// </summary>
        protected void SetFinish(bool isFinished)
        {
            if (isFinished)
            {
                next.Enabled = (nextEnabledAsFinish == true);
            }
        }
         
        /// <summary>
        /// None leaves the layout unchanged, and any value other than the two page layouts throws.
        /// Interior shows the 64-pixel header on grey and hides the side panel. Exterior hides the
        /// header, turns the step area white and shows a 160-pixel side panel.
        /// </summary>
        protected virtual void UpdateLayout(PageLayout layout)
        {
            if (layout == PageLayout.None)
            {
                return;
            }
            this.SuspendLayout();
            try
            {
                switch (layout)
                {
                    case PageLayout.InteriorPage:
                        wizardTop.Visible = true;
                        wizardTop.Dock = DockStyle.Top;
                        wizardTop.Height = 64;
                        topLine.Visible = true;
                        topLine.Dock = DockStyle.Bottom;
                        sidePanel.Visible = false;
                        panelStep.Dock = DockStyle.Fill;
                        panelStep.DockPadding.All = 8;
                        this.BackColor = System.Drawing.SystemColors.Control;
                        mainPanel.BackColor = System.Drawing.SystemColors.Control;
                        panelStep.BackColor = System.Drawing.SystemColors.Control;
                        break;
                    case PageLayout.ExteriorPage:
                        wizardTop.Visible = false;
                        topLine.Visible = false;
                        panelStep.BackColor = Color.White;
                        panelStep.Dock = DockStyle.Fill;
                        mainPanel.BackColor = Color.White;
                        sidePanel.Visible = true;
                        sidePanel.Dock = DockStyle.Left;
                        sidePanel.Width = 160;
                        break;
                    default:
                        throw new InvalidOperationException("WizardLayout is not set to one of the allowed values");
                }
                // Docking is resolved in reverse z-order, so bringing panelStep to the front makes
                // it dock last. It then fills the space left by the header and the side panel.
                panelStep.BringToFront();
            }
            finally
            {
                this.ResumeLayout();
            }
        } 

        /// <summary> Controls the width of the left panel. </summary>
        /// <remarks> Controls the width of the left panel. </remarks>
        public int LeftPanelWidth
        {
            // LeftPanelVisible reads this at each toggle. Change it only while the panel is
            // hidden, or the width added and the width removed will differ.
            get { return leftPanelWidth_internal; }
            set { leftPanelWidth_internal = value; }
        }
        
        public bool LeftPanelVisible
        {
            get { return leftPanelVisible_internal; }
            set
            {
                // Returns early on an unchanged value, so the form is resized only on a real
                // transition.
                if (leftPanelVisible_internal == value) return;
                this.SuspendLayout();
                leftPanelVisible_internal = value;
                if (leftPanelVisible_internal)
                {
                    if (!DesignMode)
                    {
                        // Moves the form left by half the width as it grows. A width of 200 shifts
                        // it 100 pixels and adds 200, so it widens about its centre. In design
                        // mode the position is left alone.
                        Left -= LeftPanelWidth / 2;
                    }
                    this.Width += LeftPanelWidth;
                    leftPanel.Visible = true;
                    leftPanel.Width = LeftPanelWidth;
                    leftPanel.Enabled = true;
                }
                else
                {
                    if (!DesignMode)
                    {
                        this.Left += LeftPanelWidth / 2;
                    }
                    this.Width -= LeftPanelWidth;
                    leftPanel.Visible = false;
                    leftPanel.Enabled = false;
                }
                this.ResumeLayout();
            }
        }
        [DefaultValue(false)]
        public bool AnimateLeftPanel
        {
            // Only stored; nothing in this class reads it.
            get { return animateLeftPanel_internal; }
            set { animateLeftPanel_internal = value; }
        }

        public Rectangle FormBoundingBox
        {
            // OnLoad sizes the form to this box. A value set before load is still widened by the
            // union in later AddStep calls.
            get { return formBoundingBox; }
            set { formBoundingBox = value; }
        }

        #endregion

    }
}
