using GUIEngine.WorkBench.ControlContainer;

namespace GUIEngine.WorkBench.ControlEventArgs
{
	/// <summary>
	/// Engine-neutral event arguments. BaseEvent is the native argument object the wrapper was
	/// built over; handlers that need more than the members below cast it.
	/// </summary>
	public interface IEventArgs
	{
		object BaseEvent { get; }
	}

	public interface IMouseEventArgs : IEventArgs
	{
	}

	public interface IKeyEventArgs : IEventArgs
	{
	}

	public interface IPaintEventArgs : IEventArgs
	{
	}

	public interface IScrollEventArgs : IEventArgs
	{
	}

	public interface IDrawItemEventArgs : IEventArgs
	{
	}

	public interface ITreeViewEventArgs : IEventArgs
	{
	}

	/// <summary>
	/// Setting Cancel stops the tree's change (ClControlItem_TreeView's Before* events).
	/// </summary>
	public interface ITreeViewCancelEventArgs : IEventArgs
	{
		bool Cancel { get; set; }
	}

	public interface INodeLabelEditEventArgs : IEventArgs
	{
		bool CancelEdit { get; set; }
	}

	public interface IPropertyValueChangedEventArgs : IEventArgs
	{
		IControlItem_GridItem ChangedItem { get; }
	}

	/// <summary>
	/// A request to close a document: setting Cancel keeps it open.
	/// </summary>
	public interface ITabControlCancelEventArgs : IEventArgs
	{
		bool Cancel { get; set; }
	}

	public interface IDocumentClosingEventArgs : IEventArgs
	{
	}
}
