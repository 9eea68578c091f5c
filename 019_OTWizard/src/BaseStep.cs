/*
 * Keeps a step's settings in fields with set defaults; every setter stores its value and then
 * calls Raise with the matching Changed event, except those of StepShortTitle, TabIconIndex and
 * Wizard, which raise nothing. The Fire methods are the only way to raise ShowStep, ShowedStep and
 * ResetStep from outside the class, since a C# event can be invoked only inside the class that
 * declares it.
 */
namespace OTWizard {
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// Base of the wizard steps (a step is a UserControl the wizard docks in its step panel). Each
	/// property the wizard shows raises its Changed event when set, so the wizard updates its title,
	/// buttons and images while the step is current; the wizard raises ShowStep when it shows the
	/// step, ShowedStep once it is on screen, and ResetStep from ResetSteps.
	/// </summary>
	public class BaseStep : UserControl, IBaseStep {
		/// <summary>
		/// Texts start as empty strings, not null, so a step that never sets them still hands
		/// strings to the wizard.
		/// </summary>
		private string nextStep = string.Empty;
		private string previousStep = string.Empty;
		private string stepTitle = string.Empty;
		private string stepDescription = string.Empty;
		private string stepShortTitle = string.Empty;
		private PageLayout pageLayout = PageLayout.InteriorPage;
		private Image logo;
		private Image sideBarLogo;
		private Image sideBarImage;
		/// <summary>
		/// -1 matches the DefaultValue attribute on TabIconIndex, so the designer writes the
		/// property out only when it differs.
		/// </summary>
		private int tabIconIndex = -1;
		private BaseWizard wizard;

		public event EventHandler StepTitleChanged;
		public event EventHandler StepDescriptionChanged;
		public event EventHandler NextStepChanged;
		public event EventHandler PreviousStepChanged;
		public event EventHandler PageLayoutChanged;
		public event EventHandler LogoChanged;
		public event EventHandler SideBarLogoChanged;
		public event EventHandler SideBarImageChanged;

		public event EventHandler<ShowStepEventArgs> ShowStep;
		public event EventHandler<ShowStepEventArgs> ShowedStep;
		public event EventHandler ResetStep;

		/// <summary>
		/// An event with no subscribers is null, hence the check; every Changed event and ResetStep
		/// go through here with EventArgs.Empty.
		/// </summary>
		private void Raise(EventHandler handler) {
			if (handler != null)
				handler(this, EventArgs.Empty);
		}

		[Category("Wizard")]
		public string NextStep {
			get { return nextStep; }
			// Raised on every set, even when the value is the same, so a handler may run more
			// often than the value really changes.
			set { nextStep = value; Raise(NextStepChanged); }
		}

		[Category("Wizard")]
		public string PreviousStep {
			get { return previousStep; }
			set { previousStep = value; Raise(PreviousStepChanged); }
		}

		[Category("Wizard")]
		public string StepTitle {
			get { return stepTitle; }
			set { stepTitle = value; Raise(StepTitleChanged); }
		}

		[Category("Wizard")]
		public string StepDescription {
			get { return stepDescription; }
			set { stepDescription = value; Raise(StepDescriptionChanged); }
		}

		[Category("Wizard")]
		public string StepShortTitle {
			get { return stepShortTitle; }
			// Unlike the other wizard texts, no event is raised, so a change made while the step
			// is shown is not announced.
			set { stepShortTitle = value; }
		}

		[Category("Wizard")]
		public PageLayout PageLayout {
			get { return pageLayout; }
			set { pageLayout = value; Raise(PageLayoutChanged); }
		}

		[Category("Wizard")]
		public Image Logo {
			get { return logo; }
			set { logo = value; Raise(LogoChanged); }
		}

		[Category("Wizard")]
		public Image SideBarLogo {
			get { return sideBarLogo; }
			set { sideBarLogo = value; Raise(SideBarLogoChanged); }
		}

		[Category("Wizard")]
		public Image SideBarImage {
			get { return sideBarImage; }
			set { sideBarImage = value; Raise(SideBarImageChanged); }
		}

		[Category("Wizard")]
		[DefaultValue(-1)]
		public int TabIconIndex {
			get { return tabIconIndex; }
			set { tabIconIndex = value; }
		}

		/// <summary>
		/// Hidden from the property grid and left out of designer-generated code, so it is only
		/// ever set from code.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public BaseWizard Wizard {
			get { return wizard; }
			set { wizard = value; }
		}

		/// <summary>
		/// Control.Enabled also makes the step's child controls show as disabled.
		/// </summary>
		public void EnableStep(bool enable) {
			Enabled = enable;
		}

		public void FireShowEvent(ShowStepEventArgs e) {
			if (ShowStep != null)
				ShowStep(this, e);
		}

		public void FireShowedEvent(ShowStepEventArgs e) {
			if (ShowedStep != null)
				ShowedStep(this, e);
		}

		public void FireResetStepEvent() {
			Raise(ResetStep);
		}
	}
}
