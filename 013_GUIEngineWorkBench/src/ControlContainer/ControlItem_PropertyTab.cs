namespace GUIEngine.WorkBench.ControlContainer
{
	using System;
	using System.Collections;
	using System.Windows.Forms;
	using System.Windows.Forms.Design;

	/// <summary>
	/// Wraps a PropertyTab; an argument of any other type leaves the wrapper null, and TabName then
	/// throws NullReferenceException.
	/// </summary>
	public class ClControlItem_PropertyTab : IControlItem_PropertyTab
	{
		private PropertyTab intenalObject;
		public ClControlItem_PropertyTab(object tab)
		{
			intenalObject = tab as PropertyTab;
		}

		#region IControlItem_PropertyTab Members

		public string TabName
		{
			get
			{
				return intenalObject.TabName;
			}
		}
		#endregion
	}

	/// <summary>
	/// Exposes a PropertyGrid's tab collection to the engine, turning engine scope values into
	/// Windows Forms ones.
	/// </summary>
	public sealed class ClControlItem_PropertyTabCollection : IControlItem_PropertyTabCollection
	{
		PropertyGrid.PropertyTabCollection internalObject;
		public ClControlItem_PropertyTabCollection(PropertyGrid.PropertyTabCollection grOwner)
		{
			internalObject = grOwner;
		}

		#region IEnumerable Members

		/// <summary>Enumerates all tabs</summary>
		/// <returns>An that enumerates the elements in the property tab collection. </returns>

		public IEnumerator GetEnumerator()
		{
			return internalObject.GetEnumerator();
		}

		#endregion

		#region IControlItem_PropertyTabCollection Members

		/// <summary>Adds a tab to the container of property tabs.</summary>
		/// <param name="type">The type of the PropertyTab to add.</param>
		/// <param name="scope">A <see cref="WorkBench.PropertyTabScope"></see> that defines the scope of the tab.</param>
		public void AddTabType(System.Type type, PropertyTabScope scope)
		{
			internalObject.AddTabType(type, EnumPropertyTabScope.W2I_PropertyTabScope(scope));
		}

		/// <summary>Gets the PropertyTab at the specified index.</summary>
		public IControlItem_PropertyTab this[int index]
		{
			get
			{
				// Each index access returns a new wrapper, so two reads of one tab are different
				// objects.
				return new ClControlItem_PropertyTab(internalObject[index]);
			}
		}
		/// <summary>Clears all the tabs with the given scope.</summary>
		/// <param name="tabScope">A PropertyTabScope.</param>
		public void Clear(PropertyTabScope tabScope)
		{
			// Only tabs with the given scope are removed.
			internalObject.Clear(EnumPropertyTabScope.W2I_PropertyTabScope(tabScope));
		}
		#endregion
	}
}
