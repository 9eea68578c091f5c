using System;
using System.Collections;


namespace ObjectStore.state
{
    /// <summary>
    /// Identifies a single object in the system.
    /// </summary>
	[Serializable]
	public class GenericItemReference : IDisposable
	{
        /// <summary>
        /// Identifies the database structure containing this item.
        /// </summary>
		private int m_iStructureID = -1;

        /// <summary>
        /// Identifies the item in the containing structure.
        /// </summary>
		private int m_iIndexID = -1;

        /// <summary>
        /// Identifies the type of the item (is 0 if a structure) 
        /// </summary>
		private int m_iTypeID = -1;

        /// <summary>
        /// Points to the type associated with this item (if any)
        /// </summary>
		private Type m_oAssociatedType = null;

        //save the hashcode to avoid many boxing and unboxing
        private int hashCode = 0;

        /// <summary>
        /// The hash is cached on first use, so it goes stale if IndexID is changed through its
        /// public setter afterwards. A computed hash that happens to be 0 is simply recomputed on
        /// every call.
        /// </summary>
        public override int GetHashCode()
        {
            if (hashCode == 0)
            {
                // Only the structure and index IDs feed the hash, which keeps it consistent with
                // Equals. For example, structure 3 and index 7 hash the string "3_7".
                hashCode = (m_iStructureID.ToString() + "_" + m_iIndexID.ToString()).GetHashCode();
            }
            return hashCode;
        }

        /// <summary>
        /// Instantiates a new reference to an item
        /// </summary>
        /// <param name="iStructureID">The ID of the structure containing the item</param>
        /// <param name="iIndexID">The ID of the item in the structure</param>
        /// <param name="iTypeID">The type of the item, zero if its a structure</param>
        /// <param name="oAssociatedType"></param>
		public GenericItemReference(int iStructureID, int iIndexID,
                                    int iTypeID, Type oAssociatedType)
		{
			m_iStructureID = iStructureID;
			m_iIndexID = iIndexID;
			m_iTypeID = iTypeID;
			m_oAssociatedType = oAssociatedType;

		}

        public GenericItemReference Clone()
        {
            GenericItemReference copygeneric = new GenericItemReference(m_iStructureID, m_iIndexID, m_iTypeID, m_oAssociatedType);
            return copygeneric;
        }

        /// <summary>
        /// Verifies if the two instances are equal
        /// </summary>
        /// <param name="objToCompare"></param>
        /// <returns></returns>
        public override bool Equals(object objToCompare)
        {
            // Equality ignores TypeID and AssociatedType, so two references to the same item with
            // different types are equal.
            GenericItemReference Reference = (objToCompare as GenericItemReference);
            if (Reference == null) return false;
            return (m_iIndexID == Reference.m_iIndexID && m_iStructureID == Reference.m_iStructureID);
        }

        /// <summary>
        /// Instantiates a new reference to an item
        /// </summary>
        /// <param name="iStructureID">The ID of the structure containing the item</param>
        /// <param name="iIndexID">The ID of the item in the structure</param>
		public GenericItemReference(int iStructureID, int iIndexID)
		{
			m_iStructureID = iStructureID;
			m_iIndexID = iIndexID;
		}

        /// <summary>
        /// The ID of the structure or chunk containing the item
        /// </summary>
        public int StructureID
        {
            get { return m_iStructureID; }
            protected set { m_iStructureID = value; }
        }

        /// <summary>
        /// The unique ID of the item, not its index; since they may change when structures are changed
        /// </summary>
        public int IndexID
        {
            // Changing IndexID after the reference is used as a hash key leaves the cached hash
            // out of date.
            get { return m_iIndexID; }
            set { m_iIndexID = value; }
        }

        /// <summary>
        /// Type of the item if its some attrib. type, class type, etc.
        /// </summary>
        public int TypeID
        {
            get { return m_iTypeID; }
            protected set { m_iTypeID = value; }
        }

        /// <summary>
        /// The type associated with this item (if any)
        /// </summary>
        public Type AssociatedType
        {
            get { return m_oAssociatedType; }
            protected set { m_oAssociatedType = value; }
        }

        /// <summary>
        /// Compares two references without using instance equals
        /// </summary>
        /// <param name="reference1"></param>
        /// <param name="reference2"></param>
        /// <returns></returns>
        public static bool Compare(GenericItemReference reference1,
                                   GenericItemReference reference2)
        {
            // A null argument always gives false, even when both arguments are null.
            if (reference1 == null || reference2 == null) return false;

            if (reference1.m_iIndexID == reference2.m_iIndexID &&
                reference1.m_iStructureID == reference2.m_iStructureID)
                return true;

            return false;
        }

        public override string ToString()
        {
            return "ID: " + m_iIndexID.ToString() + " - Str: " + m_iStructureID.ToString();
        }

        /// <summary>
        /// A simpler format, to generate comma-separated string formats: IndexID,StructureID
        /// </summary>
        /// <param name="gir"></param>
        /// <returns></returns>
        public static string ToCommaSeparatedString(GenericItemReference gir)
        {
            // The order is index first, then structure. For example, index 7 in structure 3 gives
            // "7,3".
            return gir.m_iIndexID.ToString() + "," + gir.m_iStructureID.ToString();
        }

        /// <summary>
        /// Parses the simple comma-separated format into a GIR. If empty, return GIR(-1,-1)
        /// </summary>
        /// <param name="css"></param>
        /// <returns></returns>
        public static GenericItemReference FromCommaSeparatedString(string css)
        {
            // Null or empty input yields (-1,-1). Input without a comma returns null instead, and
            // non-numeric parts make Convert.ToInt32 throw.
            if (string.IsNullOrEmpty(css)) return new GenericItemReference(-1, -1);

            string[] splitString = css.Split(new char[] { ',' });

            GenericItemReference gir = null;

            // Format is IndexID,StructureID
            if (splitString.Length > 1)
            {
                // The parts are swapped on purpose: the second part is the structure ID and the
                // first is the index ID.
                gir = new GenericItemReference(Convert.ToInt32(splitString[1]),
                                               Convert.ToInt32(splitString[0]));
            }

            return gir;
        }

        /// <summary>
        /// Reads the node attributes for structureid and itemid, and instantiate a new GIR with this data
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        public static GenericItemReference ParseFromXML_Attrib(xml.IXMLNode node)
        {
            int iStructureID = -1;
            int iIndexID = -1;

            // A missing or unparseable attribute leaves -1 in place, because a failed TryParse
            // writes 0 and the value is not checked.
            if (node.hasAttribute("StructureID")) int.TryParse(node.getAttribute("StructureID"), out iStructureID);
            if (node.hasAttribute("IndexID")) int.TryParse(node.getAttribute("IndexID"), out iIndexID);

            return new GenericItemReference(iStructureID, iIndexID);
        }

        /// <summary>
        ///  Instance to StructureID="X" and IndexID="Y" attributes
        /// </summary>
        /// <param name="refer"></param>
        /// <returns></returns>
        public static Hashtable ParseToXML_Attrib(GenericItemReference refer)
        {
            Hashtable hashtab = new Hashtable();
            if (refer != null)
            {
                hashtab.Add("IndexID", refer.IndexID);
                hashtab.Add("StructureID", refer.StructureID);
            }
            return hashtab;
        }

        #region IDisposable Members

        /// <summary>
        /// Free up resources and set the object fields to null or zero
        /// </summary>
        public void Dispose()
        {
            // Dispose resets the IDs to 0, not -1, so a disposed reference becomes equal to any
            // other (0,0) reference.
            m_iStructureID = 0;
            m_iIndexID = 0;
            m_iTypeID = 0;
            m_oAssociatedType = null;
            hashCode = 0;    
        }

        #endregion
	}
}
