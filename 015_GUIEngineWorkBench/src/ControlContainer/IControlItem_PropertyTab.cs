namespace GUIEngine.WorkBench.ControlContainer
{
	/// <summary>
	/// Summary description for IControlItem_PropertyTab.
	/// </summary>
	public interface IControlItem_PropertyTab
	{
		string TabName { get; }
	}
}
