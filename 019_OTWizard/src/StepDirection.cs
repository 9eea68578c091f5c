namespace OTWizard {
	/// <summary>
	/// How the wizard came to show a step.
	/// </summary>
	public enum StepDirection {
		InitialStep,
		NextStep,
		PreviousStep,
		Jump
	}
}
