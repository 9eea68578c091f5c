/*
 * Adapts WinForms event arguments to the engine-neutral IEventArgs interfaces, so handlers never
 * receive the native types. Each wrapper stores the native argument it was built over in
 * baseEvent, and BaseEvent returns that same object. Wrappers with Cancel or CancelEdit cast
 * baseEvent back to the type their constructor took and read or write the flag on it, so a
 * handler's choice reaches the event that raised it.
 */
using System.Windows.Forms;
using GUIEngine.WorkBench.ControlContainer;

namespace GUIEngine.WorkBench.ControlEventArgs
{
	/// <summary>
	/// Wraps a native System.EventArgs; BaseEvent gives it back.
	/// </summary>
	public class ClEventArgs : IEventArgs
	{
		/// <summary>
		/// Typed as System.EventArgs so one field serves every subclass; the subclass casts hold
		/// because each constructor accepts only its own native type.
		/// </summary>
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
	}

	public class ClKeyEventArgs : ClEventArgs, IKeyEventArgs
	{
		public ClKeyEventArgs(KeyEventArgs e) : base(e) { }
	}

	public class ClPaintEventArgs : ClEventArgs, IPaintEventArgs
	{
		public ClPaintEventArgs(PaintEventArgs e) : base(e) { }
	}

	public class ClScrollEventArgs : ClEventArgs, IScrollEventArgs
	{
		public ClScrollEventArgs(ScrollEventArgs e) : base(e) { }
	}

	public class ClTreeViewEventArgs : ClEventArgs, ITreeViewEventArgs
	{
		public ClTreeViewEventArgs(TreeViewEventArgs e) : base(e) { }
	}

	public class ClTreeViewCancelEventArgs : ClEventArgs, ITreeViewCancelEventArgs
	{
		public ClTreeViewCancelEventArgs(TreeViewCancelEventArgs e) : base(e) { }
		public bool Cancel
		{
			get { return ((TreeViewCancelEventArgs)baseEvent).Cancel; }
			set { ((TreeViewCancelEventArgs)baseEvent).Cancel = value; }
		}
	}

	public class ClNodeLabelEditEventArgs : ClEventArgs, INodeLabelEditEventArgs
	{
		public ClNodeLabelEditEventArgs(NodeLabelEditEventArgs e) : base(e) { }
		public bool CancelEdit
		{
			get { return ((NodeLabelEditEventArgs)baseEvent).CancelEdit; }
			set { ((NodeLabelEditEventArgs)baseEvent).CancelEdit = value; }
		}
	}

	public class ClPropertyValueChangedEventArgs : ClEventArgs, IPropertyValueChangedEventArgs
	{
		public ClPropertyValueChangedEventArgs(PropertyValueChangedEventArgs e) : base(e) { }
		/// <summary>
		/// Each read builds a new ClControlItem_GridItem, so two reads return different objects
		/// over the same changed item.
		/// </summary>
		public IControlItem_GridItem ChangedItem { get { return new ClControlItem_GridItem(((PropertyValueChangedEventArgs)baseEvent).ChangedItem); } }
	}

	/// <summary>
	/// Wraps a System.ComponentModel.CancelEventArgs (a page close request).
	/// </summary>
	public class ClTabControlCancelEventArgs : ClEventArgs, ITabControlCancelEventArgs
	{
		public ClTabControlCancelEventArgs(System.ComponentModel.CancelEventArgs e) : base(e) { }
		public bool Cancel
		{
			get { return ((System.ComponentModel.CancelEventArgs)baseEvent).Cancel; }
			// Setting true on the native argument keeps the page open.
			set { ((System.ComponentModel.CancelEventArgs)baseEvent).Cancel = value; }
		}
	}
}
