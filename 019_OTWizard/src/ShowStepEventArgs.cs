namespace OTWizard {
	using System;

	/// <summary>
	/// Data of a step's show events: how the wizard came to the step.
	/// </summary>
	public class ShowStepEventArgs : EventArgs {
		private StepDirection direction;

		public ShowStepEventArgs(StepDirection direction) {
			this.direction = direction;
		}

		public StepDirection Direction {
			get { return direction; }
		}
	}
}
