using System.Windows.Forms;
using GUIEngine.WorkBench.ControlContainer;

namespace GUIEngine.WorkBench.ControlEventArgs
{
	/// <summary>
	/// Wraps a native System.EventArgs; BaseEvent gives it back.
	/// </summary>
	public class ClEventArgs : IEventArgs
	{
		protected System.EventArgs baseEvent;

		public ClEventArgs(System.EventArgs e)
		{
			baseEvent = e;
		}

		public object BaseEvent { get { return baseEvent; } }
	}

	public class ClMouseEventArgs : ClEventArgs, IMouseEventArgs
	{
		public ClMouseEventArgs(MouseEventArgs e) : base(e) { }
		private MouseEventArgs Native { get { return (MouseEventArgs)baseEvent; } }
		public int X { get { return Native.X; } }
		public int Y { get { return Native.Y; } }
		public int Clicks { get { return Native.Clicks; } }
		public int Delta { get { return Native.Delta; } }
	}

	public class ClKeyEventArgs : ClEventArgs, IKeyEventArgs
	{
		public ClKeyEventArgs(KeyEventArgs e) : base(e) { }
		private KeyEventArgs Native { get { return (KeyEventArgs)baseEvent; } }
		public bool Handled { get { return Native.Handled; } set { Native.Handled = value; } }
		public bool SuppressKeyPress { get { return Native.SuppressKeyPress; } set { Native.SuppressKeyPress = value; } }
		public int KeyValue { get { return Native.KeyValue; } }
		public bool Control { get { return Native.Control; } }
		public bool Shift { get { return Native.Shift; } }
		public bool Alt { get { return Native.Alt; } }
	}

	public class ClPaintEventArgs : ClEventArgs, IPaintEventArgs
	{
		public ClPaintEventArgs(PaintEventArgs e) : base(e) { }
		public IRectangle ClipRectangle { get { return new ClRectangle(((PaintEventArgs)baseEvent).ClipRectangle); } }
	}

	public class ClScrollEventArgs : ClEventArgs, IScrollEventArgs
	{
		public ClScrollEventArgs(ScrollEventArgs e) : base(e) { }
		private ScrollEventArgs Native { get { return (ScrollEventArgs)baseEvent; } }
		public int NewValue { get { return Native.NewValue; } set { Native.NewValue = value; } }
		public int OldValue { get { return Native.OldValue; } }
	}

	public class ClDrawItemEventArgs : ClEventArgs, IDrawItemEventArgs
	{
		public ClDrawItemEventArgs(DrawItemEventArgs e) : base(e) { }
		public int Index { get { return ((DrawItemEventArgs)baseEvent).Index; } }
		public IRectangle Bounds { get { return new ClRectangle(((DrawItemEventArgs)baseEvent).Bounds); } }
	}

	public class ClTreeViewEventArgs : ClEventArgs, ITreeViewEventArgs
	{
		public ClTreeViewEventArgs(TreeViewEventArgs e) : base(e) { }
		public IControlItem_TreeNode Node { get { return ((TreeViewEventArgs)baseEvent).Node as IControlItem_TreeNode; } }
	}

	public class ClTreeViewCancelEventArgs : ClEventArgs, ITreeViewCancelEventArgs
	{
		public ClTreeViewCancelEventArgs(TreeViewCancelEventArgs e) : base(e) { }
		private TreeViewCancelEventArgs Native { get { return (TreeViewCancelEventArgs)baseEvent; } }
		public IControlItem_TreeNode Node { get { return Native.Node as IControlItem_TreeNode; } }
		public bool Cancel { get { return Native.Cancel; } set { Native.Cancel = value; } }
	}

	public class ClNodeLabelEditEventArgs : ClEventArgs, INodeLabelEditEventArgs
	{
		public ClNodeLabelEditEventArgs(NodeLabelEditEventArgs e) : base(e) { }
		private NodeLabelEditEventArgs Native { get { return (NodeLabelEditEventArgs)baseEvent; } }
		public IControlItem_TreeNode Node { get { return Native.Node as IControlItem_TreeNode; } }
		public string Label { get { return Native.Label; } }
		public bool CancelEdit { get { return Native.CancelEdit; } set { Native.CancelEdit = value; } }
	}

	public class ClPropertyValueChangedEventArgs : ClEventArgs, IPropertyValueChangedEventArgs
	{
		public ClPropertyValueChangedEventArgs(PropertyValueChangedEventArgs e) : base(e) { }
		public IControlItem_GridItem ChangedItem { get { return new ClControlItem_GridItem(((PropertyValueChangedEventArgs)baseEvent).ChangedItem); } }
		public object OldValue { get { return ((PropertyValueChangedEventArgs)baseEvent).OldValue; } }
	}

	/// <summary>
	/// Wraps a System.ComponentModel.CancelEventArgs (a page close request, a form closing).
	/// </summary>
	public class ClTabControlCancelEventArgs : ClEventArgs, ITabControlCancelEventArgs, IDocumentClosingEventArgs
	{
		public ClTabControlCancelEventArgs(System.ComponentModel.CancelEventArgs e) : base(e) { }
		public bool Cancel
		{
			get { return ((System.ComponentModel.CancelEventArgs)baseEvent).Cancel; }
			set { ((System.ComponentModel.CancelEventArgs)baseEvent).Cancel = value; }
		}
	}
}
