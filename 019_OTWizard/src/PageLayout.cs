namespace OTWizard {
	/// <summary>
	/// The layout of a step: none, interior (title bar with the logo on top) or exterior (side bar
	/// with its image on the left).
	/// </summary>
	public enum PageLayout {
		None,
		InteriorPage,
		ExteriorPage
	}
}
