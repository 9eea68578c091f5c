using System.Collections.Generic;

namespace GUIEngine.WorkBench.ControlContainer
{
	/// <summary>
	/// The docked tool panels of the workbench, grouped by context. Types are the
	/// CONSTANTS.CONTROLS codes.
	/// </summary>
	public interface IControlContainer
	{
		event EventControlVisibleChangedDelegate ControlVisibleChanged;
		event EventControlDisposed ControlDisposed;
		event EventFloatingFormActivated FloatingFormActivated;
		event EventFloatingFormActivated FloatingFormActivatedMouseUp;
		event EventFloatingFormActivated FloatingFormSdockFromDragAction;
		event EventControlWindowsActivated ControlWindowsActivated;

		object DockingManagerControl { get; }
		object DockingManagerOuterControl { get; }
		object DockingManagerInnerControl { get; }
		List<string> Contexts { get; }
		List<IControlItem> Controls { get; }
		int Count { get; }
		IControlItem this[string itemKey] { get; }
		bool Updating { get; }

		void Focus();
		void SetCustomLayoutFile(string context, string pathName);
		void Show(string context, bool refresh, bool forceReload);
		void Hide(string context, bool refresh);
		void Serialize(string context);
		IControlItem Search(string name);
		void ShowControl(string name, bool showAutoHidden);
		void ShowControl(string name);
		void HideControl(string name);
		bool ShowControlWithoutRefresh(string name);
		bool ShowControlWithoutRefresh(string name, bool showAutoHidden);
		bool ShowControlCopy(string name, string context);
		bool HideControlWithoutRefresh(string name);
		bool IsItemVisible(string name);
		int Add(string name, string context, short type, IControlItem itemControl);
		int Add(string name, string context, short type, IControlItem itemControl, IImage dockImage);
		int Add(string name, string context, short type, IControlItem itemControl, bool isVariableView);
		int Add(string name, string context, short type, object itemControl);
		int Add(string name, string text, string context, short type);
		int Add(string name, string text, string context, short type, IImage dockImage);
		void RemoveControl(string context, string name);
		IControlItem_Generic CreateGenericItem();
		void ControlItemDockingLink(object item, string text);
		void ControlItemDockingLink(IControlItem itemControl);
		void ControlDockingTitleUpdate(IControlItem itemControl);
		void ControlItemDockingAssociationUpdate(IControlItem item, object control);
		void InitializeDockingManagement(object mdiContainer, object innerControl, int visualStyle);
		void RefreshIDE();
		void LockFromUpdate();
		void UnLockFromUpdate();
		void LoadLayout();
		void SaveLayout();
		void Dispose();
		IFactory_ListViewItem GetListViewItemFactory();
		IFactory_TreeViewNode GetTreeViewNodeFactory();
		IFactory_ControlItem GetControlItemFactory();
	}
}
