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
		int X { get; }
		int Y { get; }
		int Clicks { get; }
		int Delta { get; }
	}

	public interface IKeyEventArgs : IEventArgs
	{
		bool Handled { get; set; }
		bool SuppressKeyPress { get; set; }
		int KeyValue { get; }
		bool Control { get; }
		bool Shift { get; }
		bool Alt { get; }
	}

	public interface IPaintEventArgs : IEventArgs
	{
		IRectangle ClipRectangle { get; }
	}

	public interface IScrollEventArgs : IEventArgs
	{
		int NewValue { get; set; }
		int OldValue { get; }
	}

	public interface IDrawItemEventArgs : IEventArgs
	{
		int Index { get; }
		IRectangle Bounds { get; }
	}

	public interface ITreeViewEventArgs : IEventArgs
	{
		IControlItem_TreeNode Node { get; }
	}

	public interface ITreeViewCancelEventArgs : IEventArgs
	{
		IControlItem_TreeNode Node { get; }
		bool Cancel { get; set; }
	}

	public interface INodeLabelEditEventArgs : IEventArgs
	{
		IControlItem_TreeNode Node { get; }
		string Label { get; }
		bool CancelEdit { get; set; }
	}

	public interface IPropertyValueChangedEventArgs : IEventArgs
	{
		IControlItem_GridItem ChangedItem { get; }
		object OldValue { get; }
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
		bool Cancel { get; set; }
	}
}
