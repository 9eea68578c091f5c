namespace GUIEngine.WorkBench.ControlContainer
{
	using System;
	
	/// <summary>
	/// The ClControlItemFactory class is a Factory, which can be used to dynamicly
	/// create the correct IControlItem derived object for creating a container node
	/// within the TreeView.
	/// </summary>
	internal class ClControlItemFactory
	{
		/// <summary>
		/// Create an IControlItem object by a given type
		/// </summary>
		public virtual IControlItem CreateItem(string name, string text, string context, short type)
		{
			// Type codes 1 to 5, 9, 11 and 14 are built here; any other code goes to the extended
			// control bag.
			switch (type) 
			{
				case 1: 
					return new ClControlItem_TreeView(name, text, context, type);
				case 2: 
					return new ClControlItem_ListView(name, text, context, type);
				case 3: 
					return new ClControlItem_GroupBar(name, text, context, type);
				case 4:
					return new ClControlItem_ImageList(name, text, context, type);
				case 5: 
					return new ClControlItem_PropertyGrid(name, text, context, type);
				case 9:
					return new ClControlItem_Generic(name, text, context, type);
				case 11:
					return new ClControlItem_StatusStrip(name, text, context, type);

				case 14:
                    // The extra true argument is passed only for code 14.
                    return new ClControlItem_ScrollableGroupBar(name, text, context, type, true);

				default: 
                    // The init data follows the same name, text, context, type order as the
                    // constructors above.
                    System.Object[] initData = new Object[] { name, text ,context, type };

                    // The cast throws if the bag returns an object that does not implement
                    // IControlItem.
                    IControlItem item = (IControlItem)ClExtendedControlBag.Instance.CreateControl((int)type, initData);
                    return item;	 
			}
		}

        /// <summary>
        /// Create a generic control item object
        /// </summary>
        public static IControlItem_Generic CreateGenericItem()
        {
            return new ClControlItem_Generic();
        }
	}
}
