using System;
using System.Collections.Generic;

namespace ObjectStore.state
{
    /// <summary>
    /// The state of a structure (an item table) given as the changes made to it: a
    /// ChangedStateDescriptor holds one as its old or new state.
    /// </summary>
    public class StructureChangeList : IDescriptableState
    {
        private int m_iStructureID = -1;
        private int m_iIndexID = -1;
        private List<StructureChange> m_oChanges = new List<StructureChange>();

        public void Add(StructureChange oChange)
        {
            m_oChanges.Add(oChange);
        }

        public int Count
        {
            get { return m_oChanges.Count; }
        }

        public StructureChange Get(int iPosition)
        {
            return m_oChanges[iPosition];
        }

        public int StructureID
        {
            get { return m_iStructureID; }
            set { m_iStructureID = value; }
        }

        public int IndexID
        {
            get { return m_iIndexID; }
            set { m_iIndexID = value; }
        }

        public int TypeID
        {
            get { return ItemTable.ItemTableTypeID; }
        }

        public Type AssociatedType
        {
            get { return typeof(ItemTable); }
        }

        /// <summary>
        /// The list of StructureChange.
        /// </summary>
        public object StateDescriptor
        {
            get { return m_oChanges; }
            set { m_oChanges = (List<StructureChange>)value; }
        }

        /// <summary>
        /// A new list holding the same changes.
        /// </summary>
        public object Clone()
        {
            StructureChangeList oCopy = new StructureChangeList();
            oCopy.m_iStructureID = m_iStructureID;
            oCopy.m_iIndexID = m_iIndexID;
            oCopy.m_oChanges.AddRange(m_oChanges);
            return oCopy;
        }
    }
}
