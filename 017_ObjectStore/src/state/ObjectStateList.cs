using System;
using System.Collections.Generic;

namespace ObjectStore.state
{
    /// <summary>
    /// The changes recorded by the items of a document, in the order they were made.
    /// </summary>
    public class ObjectStateList : ICloneable
    {
        private List<ChangedStateDescriptor> m_oList = new List<ChangedStateDescriptor>();

        public void Add(ChangedStateDescriptor oCSD)
        {
            m_oList.Add(oCSD);
        }

        public int Count
        {
            get { return m_oList.Count; }
        }

        public ChangedStateDescriptor Get(int iPosition)
        {
            return m_oList[iPosition];
        }

        /// <summary>
        /// A new list holding the same descriptors.
        /// </summary>
        public object Clone()
        {
            ObjectStateList oCopy = new ObjectStateList();
            oCopy.m_oList.AddRange(m_oList);
            return oCopy;
        }
    }
}
