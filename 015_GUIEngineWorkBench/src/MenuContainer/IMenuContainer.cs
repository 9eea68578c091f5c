using System.Collections.Generic;

namespace GUIEngine.WorkBench.MenuContainer
{
	/// <summary>
	/// A menu bar, toolbar or popup menu of the menu container. ID is its type
	/// (GlobalDefinitions.GUIE_MENUITEM_*); Component the WinForms strip behind it.
	/// </summary>
	public interface IMenuItem
	{
		string Name { get; set; }
		string Text { get; set; }
		string Context { get; set; }
		short ID { get; set; }
		bool Visible { get; set; }
		System.ComponentModel.Component Component { get; set; }
	}

	/// <summary>
	/// Items of a bar are found by their name (the action id, e.g. "Plugin.ID_MAIN_SAVE").
	/// FindItem gives a GUIEngine.WorkBench.ControlContainer.IMenuItem, or null.
	/// </summary>
	public interface IMenuItem_MenuBar : IMenuItem
	{
		void ItemVisible(string id, bool visible);
		void ItemEnable(string id, bool enable);
		object FindItem(string id);
	}

	public interface IMenuItem_ToolBar : IMenuItem
	{
		void ItemVisible(string id, bool visible);
		void ItemEnable(string id, bool enable);
		object FindItem(string id);
	}

	public interface IMenuItem_PopupMenu : IMenuItem
	{
		void ItemVisible(string id, bool visible);
		void ItemEnable(string id, bool enable);
		object FindItem(string id);
	}

	/// <summary>
	/// The menu bars, toolbars and popup menus of the workbench, grouped by context.
	/// </summary>
	public interface IMenuContainer
	{
		List<string> Contexts();
		void Show(string Context, bool Refresh);
		void Hide(string Context, bool Refresh);
		void ShowToolbar(string Context, string Name, bool Visible);
		IMenuItem Search(string Name);
		int Add(string Name, string Text, string Context, short Type);
		void Remove(string name, string context);
		void InitializeMainFrameBarManagement(object mdiContainer, int visualStyle);
		void RefreshIDE();
		void SaveLayout();
		void SaveLayout(string contextToSave);
		void Dispose();
	}
}
