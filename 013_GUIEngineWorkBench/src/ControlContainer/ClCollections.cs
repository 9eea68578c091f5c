using System;
using System.Collections;
using System.Windows.Forms;

namespace GUIEngine.WorkBench.ControlContainer
{
	/// <summary>
	/// A control's child controls. Items of the same engine are added as their native controls;
	/// reads wrap the native child in a new ClControl.
	/// </summary>
	public class ClControlCollection : IControlCollection
	{
		private Control.ControlCollection internalObject;

		internal Control.ControlCollection NativeObject { get { return internalObject; } }

		public ClControlCollection(Control.ControlCollection obj)
		{
			internalObject = obj;
		}

		/// <summary>
		/// The native control behind an engine item or a native control.
		/// </summary>
		internal static Control Native(object value)
		{
			ClControlItem item = value as ClControlItem;
			return item != null ? item.Control : value as Control;
		}

		public int Count { get { return internalObject.Count; } }
		public IControl this[int index] { get { return new ClControl(internalObject[index]); } }
		public void Add(IControlItem value) { internalObject.Add(Native(value)); }
		public void Remove(IControlItem value) { internalObject.Remove(Native(value)); }
		public bool Contains(IControlItem value) { return internalObject.Contains(Native(value)); }
		public int IndexOf(IControlItem value) { return internalObject.IndexOf(Native(value)); }
		public void Clear() { internalObject.Clear(); }

		/// <summary>
		/// Puts the child (an engine item or a native control) last in the z-order.
		/// </summary>
		public void SendToBack(object value)
		{
			internalObject.SetChildIndex(Native(value), internalObject.Count - 1);
		}

		/// <summary>
		/// Puts the child (an engine item or a native control) first in the z-order.
		/// </summary>
		public void BringToFront(object value)
		{
			internalObject.SetChildIndex(Native(value), 0);
		}
	}

	/// <summary>
	/// The items of a combo box or list box.
	/// </summary>
	public class ClObjectCollection : IObjectCollection
	{
		private IList internalObject;

		public ClObjectCollection(IList obj)
		{
			internalObject = obj;
		}

		public int Count { get { return internalObject.Count; } }
		public object this[int index] { get { return internalObject[index]; } set { internalObject[index] = value; } }
		public int Add(object item) { return internalObject.Add(item); }
		public void Remove(object item) { internalObject.Remove(item); }
		public bool Contains(object item) { return internalObject.Contains(item); }
		public int IndexOf(object item) { return internalObject.IndexOf(item); }
		public void Clear() { internalObject.Clear(); }
	}

	/// <summary>
	/// Wraps one panel of a StatusBar.
	/// </summary>
	public class ClStatusBarPanel : IStatusBarPanel
	{
		private StatusBarPanel internalObject;

		internal StatusBarPanel NativeObject { get { return internalObject; } }

		public ClStatusBarPanel()
		{
			internalObject = new StatusBarPanel();
		}

		public ClStatusBarPanel(StatusBarPanel obj)
		{
			internalObject = obj;
		}

		public string Text { get { return internalObject.Text; } set { internalObject.Text = value; } }
		public string ToolTipText { get { return internalObject.ToolTipText; } set { internalObject.ToolTipText = value; } }
		public int Width { get { return internalObject.Width; } set { internalObject.Width = value; } }
	}

	/// <summary>
	/// The panels of a StatusBar.
	/// </summary>
	public class ClStatusBarPanelCollection : IStatusBarPanelCollection
	{
		private StatusBar.StatusBarPanelCollection internalObject;

		public ClStatusBarPanelCollection(StatusBar.StatusBarPanelCollection obj)
		{
			internalObject = obj;
		}

		public int Count { get { return internalObject.Count; } }
		public IStatusBarPanel this[int index] { get { return new ClStatusBarPanel(internalObject[index]); } }
		public int Add(IStatusBarPanel value) { return internalObject.Add((value as ClStatusBarPanel).NativeObject); }
		public IStatusBarPanel Add(string text) { return new ClStatusBarPanel(internalObject.Add(text)); }
		public void Remove(IStatusBarPanel value) { internalObject.Remove((value as ClStatusBarPanel).NativeObject); }
		public void Clear() { internalObject.Clear(); }
	}
}
