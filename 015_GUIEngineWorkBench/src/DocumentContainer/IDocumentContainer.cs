using System.Collections.Generic;
using GUIEngine.WorkBench.ControlEventArgs;

namespace GUIEngine.WorkBench.DocumentContainer
{
	/// <summary>
	/// A document page was brought to the front; "NAME" holds its name.
	/// </summary>
	public delegate void EventPageChangedDelegate(object sender, IEventElementParams otherElements);

	/// <summary>
	/// A document page is about to close; setting e.Cancel keeps it open. "NAME" holds its name.
	/// </summary>
	public delegate void EventPageCloseRequestDelegate(object sender, ITabControlCancelEventArgs e, IEventElementParams otherElements);

	/// <summary>
	/// A document page was added and shown; "NAME" holds its name.
	/// </summary>
	public delegate void EventPageLoadedDelegate(IEventElementParams otherElements);

	/// <summary>
	/// What a plugin hands to the document container: the control to show (InnerForm) and the
	/// text and visibility the container mirrors onto it.
	/// </summary>
	public interface IDocumentView
	{
		IGUIEngine SetGUIEngine { set; }
		object InnerForm { get; }
		string Text { get; set; }
		bool Visible { get; set; }
	}

	/// <summary>
	/// A document registered in the container under a name and a context.
	/// </summary>
	public interface IDocumentItem
	{
		string Name { get; set; }
		string Text { get; set; }
		string Context { get; set; }
		bool Visible { get; set; }
		bool Hidden { get; set; }
		IDocumentView Document { get; set; }
	}

	/// <summary>
	/// The document area of the workbench: documents in tabs, grouped by context. Documents of
	/// the GLOBAL context are shown under every context.
	/// </summary>
	public interface IDocumentContainer
	{
		event EventPageChangedDelegate PageChanged;
		event EventPageCloseRequestDelegate PageCloseRequest;
		event EventPageLoadedDelegate PageLoaded;

		object MDIManagerControl { get; }
		List<string> Contexts { get; }

		int Add(string name, string text, string context, IDocumentView document);
		void Remove(string context, string name);
		void RemoveEx(string context, string name);
		List<IDocumentItem> Documents();
		IDocumentItem Selected(string context);
		IDocumentItem Search(string name);
		void Show(string context, bool refresh);
		void ShowEx(string context, bool refresh);
		void Hide(string context, bool refresh);
		void ShowGlobalDocs();
		void LockFromUpdate();
		void UnLockFromUpdate();
		void SaveLayout(string context);
		void LoadLayout(string context);
		void RefreshIDE();
		void Dispose();
	}
}
