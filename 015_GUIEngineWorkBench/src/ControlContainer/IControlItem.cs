namespace GUIEngine.WorkBench.ControlContainer
{
	/// <summary>
	/// An item of the control container: a docked tool panel (tree view, list view, group bar,
	/// property grid, status strip...) registered under a name and a context.
	/// </summary>
	public interface IControlItem
	{
		string Name { get; set; }
		string Text { get; set; }
		string Context { get; set; }
		short ID { get; set; }
		bool Visible { get; set; }
		ISize Size { get; set; }
		IPoint Location { get; set; }
		IImage Image { get; set; }
		bool CloseOnHide { get; set; }
		CloseRequestHandler CloseRequest { get; set; }
	}
}
