namespace OTWizard {
	/// <summary>
	/// Whether the wizard closes at once or asks first.
	/// </summary>
	public enum AllowClose {
		AlwaysAllow,
		Ask
	}
}
