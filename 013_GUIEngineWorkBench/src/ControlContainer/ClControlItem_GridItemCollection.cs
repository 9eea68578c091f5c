/*
 * Wraps a Windows Forms GridItemCollection. Both indexers hand child rows out as new
 * ClControlItem_GridItem wrappers, one per access.
 */
namespace GUIEngine.WorkBench.ControlContainer
{
    using System.Collections;
    using System.Windows.Forms;

    public sealed class ClControlItem_GridItemCollection : IControlItem_GridItemCollection
    {
        private GridItemCollection internalObject;

        public ClControlItem_GridItemCollection(GridItemCollection ownerItem)
        {
            this.internalObject = ownerItem;
        }

        public int Count
        {
            get
            {
                return this.internalObject.Count;
            }
        }

        public IControlItem_GridItem this[int index]
        {
            get
            {
                return new ClControlItem_GridItem(this.internalObject[index]);
            }
        }

        public IControlItem_GridItem this[string label]
        {
            get
            {
                return new ClControlItem_GridItem(this.internalObject[label]);
            }
        }

        /// <summary>
        /// Unlike the indexers, enumeration yields the native GridItem objects rather than
        /// wrappers.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return this.internalObject.GetEnumerator();
        }
    }
}
