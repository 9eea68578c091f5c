/*
 * Holds the state of a table of item states in a SortedDictionary keyed by IndexID and tracks the
 * largest key present. Every path that adds or removes a key calls updateMaxID afterwards, and
 * Clear resets the maximum, so MaxIndexID matches the dictionary. StateDescriptor exposes the live
 * dictionary and rebuilds it from a SortedDictionary or a Hashtable. Enumeration and CopyTo yield
 * key/value pairs in ascending key order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;

namespace ObjectStore.state
{
    public class ItemTableState : IDescriptableState
    {
        /// <summary>
        /// CAMPI DIRETTAMENTE SERIALIZZABILI
        /// </summary>
        private int m_iStructureID = -1;
        private int m_iIndexID = 0;
        private int m_iTypeID = 200; // ONLY ItemTable.ItemTableTypeID

        private SortedDictionary<int, IDescriptableItemState> m_oTable = new SortedDictionary<int, IDescriptableItemState>();

        private int m_iMaxIndexID = -1;

        /// <summary>
        /// On add it raises the maximum if needed. On remove it must run after the key is gone:
        /// only when the removed key was the maximum does it read the new largest key, the last of
        /// the sorted keys, or -1 for an empty table. With keys 1, 4 and 7, removing 7 gives 4,
        /// while removing 4 leaves 7.
        /// </summary>
        void updateMaxID(int val, Boolean add)
        {
            if (add == true)
            {
                if (val > m_iMaxIndexID)
                    m_iMaxIndexID = val;
            }
            else
            {
                if (val == m_iMaxIndexID)
                {
                    if (m_oTable.Count > 0)
                    {
                        List<int> list = new List<int>(m_oTable.Keys);
                        m_iMaxIndexID = list[list.Count - 1];
                        list.Clear();
                        list = null;
                    }
                    else
                    {
                        m_iMaxIndexID = -1;
                    }
                }
            }
        }
        /// <summary>
        /// This constructor also sets the static associated type.
        /// </summary>
        public ItemTableState(int iIndexID)
        {
            m_iIndexID = iIndexID;
            // The associated type is static, so every constructor call sets it for all instances.
            m_oAssociatedType = typeof(ItemTable);
        }

        /// <summary>
        /// Questo costruttore forza una copia dei valori
        /// </summary>
        /// <param name="iIndexID"></param>
        /// <param name="oList"></param>
        public ItemTableState(int iIndexID, SortedDictionary<int, IDescriptableItemState> oList)
        {
            m_iIndexID = iIndexID;
            if (null != oList)
                AddRange(oList);
            m_oAssociatedType = typeof(ItemTable);
        }
        
        /// <summary>
        /// Param NON DIRETTAMENTE SERIALIZZABILI
        /// </summary>
        /// 
        private static Type m_oAssociatedType = null;

        #region PROPRIETA'

        /// <summary>
        /// Ritorna l'ID piu alto
        /// </summary>
        public int MaxIndexID
        {
            get
            {
                return m_iMaxIndexID;
            }
        }

        /// <summary>
        /// ID Struttura
        /// </summary>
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

        /// <summary>
        /// ID INDICE
        /// </summary>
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

        /// <summary>
        /// type di oggetto
        /// </summary>
        public int TypeID
        {
            get
            {
                return m_iTypeID;
            }
        }

        public Object StateDescriptor
        {
            get
            {
                // The getter returns the live dictionary, so MaxIndexID is not updated for changes
                // made directly through it.
                return m_oTable;
            }

            set
            {
                // Only the values are taken, and each is re-keyed by its own IndexID. If two of
                // them share an IndexID, AddRange rolls back the whole batch, and since the table
                // was just cleared it ends up empty.
                ICollection oSource = null;
                SortedDictionary<int, IDescriptableItemState> oDict = value as SortedDictionary<int, IDescriptableItemState>;
                if (null != oDict)
                    oSource = new List<IDescriptableItemState>(oDict.Values);
                else if (value is Hashtable)
                    oSource = new ArrayList(((Hashtable)value).Values);
                Clear();
                AddRange(oSource);
            }
        }

        public Type AssociatedType
        {
            get { return m_oAssociatedType; }
        }

        #endregion

        #region METODI

        /// <summary>
        /// Fa una copia della struttura
        /// </summary>
        /// <returns></returns>
        public Object Clone()
        {
            // The clone copies the entries into a new dictionary and the structure id, but the
            // item states themselves are the same instances.
            ItemTableState clone = new ItemTableState(m_iIndexID, m_oTable);
            clone.StructureID = m_iStructureID;
            return clone;
        }


        public IDescriptableItemState this[int iIndexID]
        {
            get
            {
                IDescriptableItemState state = null;
                // A missing key yields null rather than an exception.
                if (false == m_oTable.TryGetValue(iIndexID, out state))
                {
                    state = null;
                }
                return state;
            }
            set
            {
                // The indexer setter also keeps MaxIndexID up to date.
                m_oTable[iIndexID] = value;
                updateMaxID(iIndexID, true);
            }
        }

        public void Add(IDescriptableItemState oItem)
        {
            // Keyed by the item's own IndexID; SortedDictionary.Add throws ArgumentException if
            // that key already exists.
            m_oTable.Add(oItem.IndexID, oItem);
            updateMaxID(oItem.IndexID, true);
        }

        public void Remove(int iIndexID)
        {
            m_oTable.Remove(iIndexID);
            // Removing a missing key leaves the table unchanged.
            updateMaxID(iIndexID, false);
        }

        /// <summary>
        /// All or nothing: a key that is already present, including one repeated within
        /// oCollection, makes it return -1 and remove every entry this call added. For a table
        /// holding 2, adding items with IndexID 5 and 2 adds 5, meets the duplicate 2 and removes 5
        /// again, and MaxIndexID goes from 5 back to 2.
        /// </summary>
        public int AddRange(ICollection oCollection)
        {
            int value = 0; // 0 OK, -1 duplicated entries
            ArrayList list = new ArrayList();
            foreach (IDescriptableItemState item in oCollection)
            {
                if (false == m_oTable.ContainsKey(item.IndexID))
                {
                    m_oTable.Add(item.IndexID, item);
                    list.Add(item.IndexID);
                    updateMaxID(item.IndexID, true);
                }
                else
                {
                    value = -1;
                }
            }
            if (value == -1)
            {
                foreach (int num in list)
                {
                    m_oTable.Remove(num);
                    updateMaxID(num, false);
                }
            }
            return value;
        }

        /// <summary>
        /// Unlike the other overload it has no rollback: an existing key throws from Add and leaves
        /// in place the entries added before it.
        /// </summary>
        public void AddRange(SortedDictionary<int, IDescriptableItemState> oCollection)
        {
            foreach (int iIndex in oCollection.Keys)
            {
                m_oTable.Add(iIndex, oCollection[iIndex]);
                updateMaxID(iIndex, true);
            }
        }

        public void Clear()
        {
            m_oTable.Clear();
            m_iMaxIndexID = -1;
        }
        #endregion

        #region proprietà derivate da collection (SortedDictionary)

        /// <summary>
        /// Keys and Values are live views of the dictionary in ascending key order.
        /// </summary>
        public ICollection Keys
        {
            get { return m_oTable.Keys; }
        }

        public ICollection Values
        {
            get { return m_oTable.Values; }
        }

        public bool ContainsKey(int key)
        {
            return m_oTable.ContainsKey(key);
        }

        public bool ContainsValue(IDescriptableItemState val)
        {
            return m_oTable.ContainsValue(val);
        }

        public bool TryGetValue(int index, out IDescriptableItemState val)
        {
            return m_oTable.TryGetValue(index, out val);
        }

        #endregion

        #region ICollection Membri di

        public int Count
        {
            get { return m_oTable.Count; }
        }

        public bool IsSynchronized
        {
            get { return true; }
        }

        public void CopyTo(Array array, int index)
        {
            if (array == null)
                throw new ArgumentNullException("array");
            if (index < 0)
                throw new ArgumentOutOfRangeException("index");
            if (array.Rank != 1)
                throw new System.ArgumentException("array is multidimensional.");
            if (index > array.Length)
                throw new System.ArgumentException("index is equal to or greater than the length of array.");
            if (array.Length - index < Count)
                throw new System.ArgumentException("The number of elements in the source BiDirectionalHashtable is greater than the available space from index to the end of the destination array.");

            Object obj;
            int j = index;

            // Each element written is a boxed KeyValuePair of key and item state, not the item
            // state alone.
            foreach (KeyValuePair<int, IDescriptableItemState> akp in m_oTable)
            {
                obj = akp;
                array.SetValue(obj, j);
                j++;
            }
        }

        public object SyncRoot
        {
            get { return null; }
        }

        public IEnumerator GetEnumerator()
        {
            return m_oTable.GetEnumerator() as IEnumerator;
        }

        #endregion
    }
}
