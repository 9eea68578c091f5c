namespace OTWizard {
	using System.Drawing;

	/// <summary>
	/// A step of a wizard: its name, the steps before and after it, its texts, layout and images,
	/// and the wizard that shows it.
	/// </summary>
	public interface IBaseStep {
		string Name { get; }
		string NextStep { get; set; }
		string PreviousStep { get; set; }
		PageLayout PageLayout { get; }
		Image SideBarImage { get; }
		Image SideBarLogo { get; }
		string StepTitle { get; }
		string StepDescription { get; }
		string StepShortTitle { get; }
		/// <summary>Image of the step's tab; -1 for the wizard's default.</summary>
		int TabIconIndex { get; }
		BaseWizard Wizard { get; set; }
		void EnableStep(bool enable);
	}
}
