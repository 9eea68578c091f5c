/*
 * Wraps a Windows Forms GridItem behind IControlItem_GridItem and forwards each read to the
 * wrapped item. Parent and GridItems build new wrappers on every read, so callers can walk the row
 * tree without touching GridItem itself. NativeObject hands the native item back to code in the
 * same assembly, such as the property grid's SelectedGridItem setter.
 */
namespace GUIEngine.WorkBench.ControlContainer
{
    using System.ComponentModel;
    using System.Windows.Forms;

    public class ClControlItem_GridItem : IControlItem_GridItem
    {
        private GridItem internalObject;

        internal GridItem NativeObject
        {
            get
            {
                return this.internalObject;
            }
        }

        public ClControlItem_GridItem()
        {
        }

        public ClControlItem_GridItem(GridItem item)
        {
            this.internalObject = item;
        }

        /// <summary>
        /// The as cast gives null for anything that is not a GridItem. The wrapper is then as empty
        /// as one built by the parameterless constructor, and every member except NativeObject
        /// reads through null.
        /// </summary>
        public ClControlItem_GridItem(object item)
        {
            this.internalObject = item as GridItem;
        }

        public object Value
        {
            get
            {
                return this.internalObject.Value;
            }
        }

        public GridItemType GridItemType
        {
            get
            {
                return EnumGridItemType.I2W_PropertyTabScope(this.internalObject.GridItemType);
            }
        }

        /// <summary>
        /// For a root item, Parent is null.
        /// </summary>
        public IControlItem_GridItem Parent
        {
            get
            {
                if (this.internalObject.Parent == null) return null;
                // A new wrapper is made on each read, so two reads of Parent are never the same
                // reference; compare NativeObject instead.
                return new ClControlItem_GridItem(this.internalObject.Parent);
            }
        }

        public PropertyDescriptor PropertyDescriptor
        {
            get
            {
                return this.internalObject.PropertyDescriptor;
            }
        }

        public IControlItem_GridItemCollection GridItems
        {
            get
            {
                return new ClControlItem_GridItemCollection(this.internalObject.GridItems);
            }
        }
    }
}
