using System;
using System.Windows.Forms;

namespace GUIEngine.WorkBench.ControlContainer
{
	/// <summary>
	/// A document of the wrapper layer: a Form (a control's form, or a new one) behind IDocument.
	/// </summary>
	public class Document : IOTDocument, IDisposable
	{
		private Form internalObject;

		internal Form NativeObject { get { return internalObject; } }

		public Document()
		{
			internalObject = new Form();
		}

		public Document(Form obj)
		{
			internalObject = obj;
		}

		public string Text { get { return internalObject.Text; } set { internalObject.Text = value; } }

		public ISize ClientSize
		{
			get { return new ClSize(internalObject.ClientSize); }
			set { internalObject.ClientSize = (value as ClSize).NativeObject; }
		}

		public IControlCollection Controls { get { return new ClControlCollection(internalObject.Controls); } }

		public void Show() { internalObject.Show(); }
		public void Close() { internalObject.Close(); }
		public void Dispose() { internalObject.Dispose(); }
	}

	/// <summary>
	/// A menu (the native base of main menus, context menus and menu items); a source for
	/// MergeMenu. Built from engine menu items it is a context menu holding those items.
	/// </summary>
	public class ClMenu : IMenu
	{
		private Menu internalObject;

		internal Menu NativeObject { get { return internalObject; } }

		public ClMenu(Menu obj)
		{
			internalObject = obj;
		}

		public ClMenu(params IMenuItem[] items)
		{
			internalObject = new ContextMenu();
			foreach (IMenuItem item in items)
				internalObject.MenuItems.Add(((ClMenuItem)item).NativeObject);
		}

		public IMenuItem[] MenuItems
		{
			get
			{
				IMenuItem[] result = new IMenuItem[internalObject.MenuItems.Count];
				for (int i = 0; i < result.Length; i++)
					result[i] = new ClMenuItem(internalObject.MenuItems[i]);
				return result;
			}
		}
	}
}
