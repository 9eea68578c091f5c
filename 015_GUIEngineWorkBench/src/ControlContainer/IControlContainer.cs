/*
 * Declares the contract for a container of docked tool panels: items are registered by name,
 * context and type code through the Add overloads, then found, shown or hidden one at a time by
 * name, while Show and Hide act on a whole context. The docking manager objects are typed as
 * object, so callers need no reference to the docking library.
 */
using System.Collections.Generic;

namespace GUIEngine.WorkBench.ControlContainer
{
	/// <summary>
	/// The docked tool panels of the workbench, grouped by context. Types are the
	/// CONSTANTS.CONTROLS codes.
	/// </summary>
	public interface IControlContainer
	{
		object DockingManagerControl { get; }
		object DockingManagerInnerControl { get; }
		List<string> Contexts { get; }
		List<IControlItem> Controls { get; }

		void Focus();
		void Show(string context, bool refresh, bool forceReload);
		void Hide(string context, bool refresh);
		IControlItem Search(string name);
		void ShowControl(string name);
		void HideControl(string name);
		bool ShowControlWithoutRefresh(string name);
		bool HideControlWithoutRefresh(string name);
		bool IsItemVisible(string name);
		int Add(string name, string context, short type, IControlItem itemControl);
		int Add(string name, string context, short type, object itemControl);
		int Add(string name, string text, string context, short type);
		void InitializeDockingManagement(object mdiContainer, object innerControl, int visualStyle);
		void RefreshIDE();
		void SaveLayout();
		void Dispose();
		IFactory_ListViewItem GetListViewItemFactory();
		IFactory_ControlItem GetControlItemFactory();
	}
}
