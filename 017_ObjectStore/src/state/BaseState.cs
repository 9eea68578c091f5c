/*
 * Generic state record that pairs a value of class type T with an index id and a structure id.
 * TypeID and AssociatedType come from static fields shared by every BaseState with the same T, and
 * they are -1 and null unless assigned elsewhere. Clone makes a deep copy through T.Clone, and
 * Value is a typed view of StateDescriptor.
 */
using System;

namespace ObjectStore.state
{
    /// <summary>
    /// struttura base
    /// </summary>
    public class BaseState<T> : IDescriptableState
        where T : class, ICloneable
    {
        protected T m_oValue;
        protected int m_iStructureID = -1;
        protected int m_iIndexID = -1;
        protected static int m_iTypeID = -1; // _iTypeID == ClassEntry.UnknownTypeID = -1
        protected static Type m_oAssociatedType = null;

        public BaseState()
        { }

        public BaseState(int iIndexID, T oValue, int iStructureID)
        {
            m_iIndexID = iIndexID;
            m_oValue = oValue;
            m_iStructureID = iStructureID;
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
                return BaseState<T>.m_iTypeID;
            }
        }

        public Type AssociatedType
        {
            get { return BaseState<T>.m_oAssociatedType; }
        }

        public Object StateDescriptor
        {
            get
            {
                return m_oValue;
            }

            set
            {
                // A value that is not a T is stored as null rather than rejected.
                m_oValue = value as T;
            }
        }

        public virtual Object Clone()
        {
            if (null != m_oValue)
                return new BaseState<T>(m_iIndexID, m_oValue.Clone() as T, m_iStructureID);
            // A null value clones to a state with a null value and the same ids.
            return new BaseState<T>(m_iIndexID, null, m_iStructureID);
        }
        
        public T Value
        {
            get
            {
                return StateDescriptor as T;
            }

            set
            {
                StateDescriptor = value;
            }
        }
    }
}
