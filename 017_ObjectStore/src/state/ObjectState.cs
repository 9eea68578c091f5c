/*
 * State record for a single untyped value with index and structure ids. TypeID is fixed at 0, and
 * every constructor call sets the shared static AssociatedType. StateDescriptor and Value read and
 * write the same field.
 */
using System;

namespace ObjectStore.state
{
    /// <summary>
    /// _iTypeID == ObjectItem.ObjectTypeID = 0
    /// </summary>
    public class ObjectState : IDescriptableState
    {
        protected int m_iStructureID = -1;
        protected int m_iIndexID = -1;
        protected int m_iTypeID = 0; // ONLY ObjectItem.ObjectTypeID
        protected Object m_oValue = null;
        private static Type m_oAssociatedType = null;

        public ObjectState(int iIndexID, Object oValue, int iStructureID)
        {
            m_iIndexID = iIndexID;
            m_oValue = oValue;
            m_iStructureID = iStructureID;

            m_oAssociatedType = typeof(ObjectItem);
        }

        public int StructureID
        {
            get
            {
                return m_iStructureID;
            }

            set
            {
                m_iStructureID = value;
            }
        }

        public int IndexID
        {
            get
            {
                return m_iIndexID;
            }

            set
            {
                m_iIndexID = value;
            }
        }

        public int TypeID
        {
            get
            {
                return m_iTypeID;
            }
        }

        public Type AssociatedType
        {
            get { return m_oAssociatedType; }
        }

        public Object StateDescriptor
        {
            get
            {
                return m_oValue;
            }

            set
            {
                m_oValue = value;
            }
        }

        public Object Clone()
        {
            // A value that implements ICloneable is cloned; any other value, and null, is shared
            // by reference between the original and the copy.
            ICloneable clone = m_oValue as ICloneable;
            if (null == clone)
                return new ObjectState(m_iIndexID, m_oValue, m_iStructureID);

            return new ObjectState(m_iIndexID, clone.Clone(), m_iStructureID);
        }

        public Object Value
        {
            get
            {
                return m_oValue;
            }

            set
            {
                m_oValue = value;
            }
        }
    }
}
