/*
 * Wrappers over WinForms system objects that the engine exposes through its interfaces: a list box
 * that serves as a container item, the primary screen, system metrics, the running application and
 * the open-file dialog. Most members forward straight to the WinForms object or static class.
 * Returned sizes and rectangles are wrapped in new engine objects.
 */
using System;
using System.Windows.Forms;

namespace GUIEngine.WorkBench.ControlContainer
{
	/// <summary>
	/// Wraps a ListBox.
	/// </summary>
	public class ClListBox : ClControlItem, IListBox
	{
		private ListBox internalObject;

		internal ListBox NativeObject { get { return internalObject; } }

		public ClListBox()
		{
			internalObject = new ListBox();
			// The base item works through Control, so the list box is assigned to it here.
			Control = internalObject;
		}

		public override void InitForPopulation(IPoint location, ISize size)
		{
			Location = location;
			Size = size;
		}

		/// <summary>
		/// Gives a new wrapper on each call over the same live item collection.
		/// </summary>
		public IObjectCollection Items { get { return new ClObjectCollection(internalObject.Items); } }

		public int SelectedIndex
		{
			// -1 when nothing is selected.
			get { return internalObject.SelectedIndex; }
			set { internalObject.SelectedIndex = value; }
		}

		/// <summary>
		/// Null when nothing is selected.
		/// </summary>
		public object SelectedItem { get { return internalObject.SelectedItem; } }
	}

	/// <summary>
	/// The screen the main window shows on (the primary one).
	/// </summary>
	public class ClScreen : IScreen
	{
		/// <summary>
		/// The primary screen is read once, when this object is made.
		/// </summary>
		private Screen internalObject = Screen.PrimaryScreen;

		public IRectangle Bounds { get { return new ClRectangle(internalObject.Bounds); } }
		/// <summary>
		/// The working area leaves out the taskbar and docked toolbars.
		/// </summary>
		public IRectangle WorkingArea { get { return new ClRectangle(internalObject.WorkingArea); } }
		public string DeviceName { get { return internalObject.DeviceName; } }
	}

	/// <summary>
	/// The system's metrics.
	/// </summary>
	public class ClSystemInformation : ISystemInformation
	{
		public ISize PrimaryMonitorSize { get { return new ClSize(SystemInformation.PrimaryMonitorSize); } }
		public int CaptionHeight { get { return SystemInformation.CaptionHeight; } }
		/// <summary>
		/// The time in milliseconds.
		/// </summary>
		public int DoubleClickTime { get { return SystemInformation.DoubleClickTime; } }
	}

	/// <summary>
	/// The running application as a plugin sees it.
	/// </summary>
	public class ClPluginApplication : IPluginApplication
	{
		public string StartupPath { get { return Application.StartupPath; } }
		public string ProductName { get { return Application.ProductName; } }
		/// <summary>
		/// Processes the queued window messages, so event handlers can run before this call
		/// returns.
		/// </summary>
		public void DoEvents() { Application.DoEvents(); }
	}

	/// <summary>
	/// Wraps an OpenFileDialog.
	/// </summary>
	public class ClOpenFileDialog : IOpenFileDialog, IDisposable
	{
		private OpenFileDialog internalObject = new OpenFileDialog();

		internal OpenFileDialog NativeObject { get { return internalObject; } }

		public string FileName { get { return internalObject.FileName; } set { internalObject.FileName = value; } }
		public string[] FileNames { get { return internalObject.FileNames; } }
		public string Filter { get { return internalObject.Filter; } set { internalObject.Filter = value; } }
		/// <summary>
		/// A 1-based index into the filter's description and pattern pairs.
		/// </summary>
		public int FilterIndex { get { return internalObject.FilterIndex; } set { internalObject.FilterIndex = value; } }
		public string InitialDirectory { get { return internalObject.InitialDirectory; } set { internalObject.InitialDirectory = value; } }
		public string Title { get { return internalObject.Title; } set { internalObject.Title = value; } }
		public bool Multiselect { get { return internalObject.Multiselect; } set { internalObject.Multiselect = value; } }
		public bool CheckFileExists { get { return internalObject.CheckFileExists; } set { internalObject.CheckFileExists = value; } }
		/// <summary>
		/// The WinForms result is converted into the engine's DialogResult.
		/// </summary>
		public DialogResult ShowDialog() { return EnumDialogResult.I2W_DialogResult(internalObject.ShowDialog()); }
		public void Dispose() { internalObject.Dispose(); }
	}
}
