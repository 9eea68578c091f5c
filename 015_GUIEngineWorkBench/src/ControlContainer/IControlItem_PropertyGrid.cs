/*
 * Property grid contract that shows either a selected object or a set of custom properties.
 * AddCustomProperty overloads add custom properties and return an int. Those properties are then
 * addressed by name or by int index for removal and for read-only and visibility changes, read
 * with GetPropertyValue and written with SetPropertyValue. Tabs, grid items, display options and
 * Reset complete the contract, and clicks and value changes arrive as events.
 */
using System;

namespace GUIEngine.WorkBench.ControlContainer
{
	/// <summary>
	/// Summary description for IControlItem_PropertyGrid.
	/// </summary>
	public interface IControlItem_PropertyGrid : IControlItem
	{
		int SetSelectedObject (object Value);
		int AddCustomProperty (string CategoryName, string PropertyName, object Value, string Description, bool ReadOnly, bool Visible);
		int AddCustomProperty (string PropertyName, object Value);
		int AddCustomProperty (string CategoryName, string PropertyName, string PropertyDisplayName, object Value, string Description, bool ReadOnly, bool Visible);
		/// <summary>
		/// Widest overload: the same as the seven-argument form plus an IsPwd flag.
		/// </summary>
		int AddCustomProperty (string CategoryName, string PropertyName, string PropertyDisplayName, object Value, string Description, bool ReadOnly, bool Visible, bool IsPwd);
		int AddCustomProperty (string PropertyName, string PropertyDisplayName, object Value);
		void RemoveCustomProperty (string PropertyName);
		void RemoveCustomProperty (int Index);
		void Reset ();
		void SetPropertyReadOnly(int Index, bool ReadOnly);
		void SetPropertyReadOnly(string PropertyName, bool ReadOnly);
		void SetPropertyVisible(int Index, bool Visible);
		void SetPropertyValue(string PropertyName, object value);
		void SetPropertyVisible(string PropertyName, bool Visible);
		IControlItem_PropertyTab SelectedTab {get; }
		IControlItem_PropertyTabCollection PropertyTabs { get; }
		IControlItem_GridItem SelectedGridItem { get; }
		object GetPropertyValue (string PropertyName);
		object SelectedObject { get; set;}
		bool CommandsVisibleIfAvailable {set; get;}
		bool LargeButtons { set; get;}
		/// <summary>
		/// Tests by name whether a custom property exists.
		/// </summary>
		bool IsCustomPropertyExist(string propertyName);
		bool ToolBarVisible { set; get;}
		PropertySort PropertySort { set; get;}
		bool UseCompatibleTextRendering { set; get;}
        void ExpandAllGridItems();
        void ExpandProperty(string category);
        bool Enabled { get; set; }

		event EventPropertyGridClickDelegate PropertyGridItem_Click;
		event EventPropertyGridChangedDelegate PropertyGridItem_Changed;
	}
}
