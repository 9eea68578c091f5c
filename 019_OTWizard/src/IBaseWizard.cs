namespace OTWizard {
	using System.Windows.Forms;

	/// <summary>
	/// A wizard as its callers see it: shown as a dialog, with the result it closed with.
	/// </summary>
	public interface IBaseWizard {
		DialogResult DialogResult { get; set; }
		DialogResult ShowDialog();
	}
}
