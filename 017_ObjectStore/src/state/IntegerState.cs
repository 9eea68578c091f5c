using System;

namespace ObjectStore.state
{
    /// <summary>
    /// Holds one integer with its index and structure ids. StateDescriptor and Value read and write
    /// the same field.
    /// </summary>
    public class IntegerState : IDescriptableState, IDescriptableStateGeneric<object>, ICloneable
    {
        /// <summary>
        /// Static, so every constructor call sets it for all instances; AssociatedType stays null
        /// until the first instance is built.
        /// </summary>
        private static System.Type m_oAssociatedType = null;
        private int m_iStructureID = -1;
        private int m_iIndexID = -1;

        /// This attribute has been defined because of the constructor
        /// that doesn't take it as one parameter
        private int m_iTypeID = 0;
        /// <summary>
        /// No code here assigns m_iTypeID, so TypeID is always 0.
        /// </summary>
        private int m_iValue = 0;

        /// Constructor for the class. All the parameters are provided
        public IntegerState(int iIndexID, int iValue, int iStructureID)
        {
            m_iIndexID = iIndexID;
            m_iValue = iValue;
            m_iStructureID = iStructureID;

            m_oAssociatedType = typeof(IntegerItem);
        }

        /// All the getters and setters.
        /// The first four are implementations of the IDescriptableState interface
        /// The rest of the methods are specific of the class and are useful outside of XML Scripts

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

        /// This attribute has been defined because it is expected for the value to be immutable
        /// so a setter is not needed
        public int TypeID
        {
            get
            {
                return m_iTypeID;
            }
        }

        public System.Type AssociatedType
        {
            get
            {
                return m_oAssociatedType;
            }
        }


        public object StateDescriptor
        {
            get
            {
                return this.m_iValue;
            }
            set
            {
                // The unboxing cast needs a boxed int; a long, a string or null throws.
                this.m_iValue = (int)value;
            }
        }
        #region ICloneable Members
        public object Clone()
        {
            // Copies index, value and structure ids; TypeID is 0 in the copy just as in the
            // source.
            return new IntegerState(m_iIndexID,
                                    m_iValue,
                                    m_iStructureID);
        }

        #endregion
        public int Value
        {
            get
            {
                return m_iValue;
            }
            set
            {
                m_iValue = value;
            }
        }
    }
}
