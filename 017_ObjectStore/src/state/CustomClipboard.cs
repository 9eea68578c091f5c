/*
 * Holds a list of objects put on a clipboard and hands them back as a copied collection. In
 * non-persistent mode each Get also empties the list, so the contents can be read only once.
 * IsCopy is only stored here.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using ObjectStore.Core;
using System.ComponentModel.Design;
using ObjectStore.datastructure;
using System.Drawing.Design;

namespace ObjectStore.state
{
    public class CustomClipboard
    {
        private ArrayList m_oObjectList = new ArrayList();
        private bool m_bPersistent = true;
        private bool m_bIsCopy = true;

        public CustomClipboard(bool persistance)
        {
            m_bPersistent = persistance;
        }

        public bool IsEmpty
        {
            get { return (0 == m_oObjectList.Count); }
        }

        public bool Persistance
        {
            get
            {
                return m_bPersistent;
            }
            set
            {
                m_bPersistent = value;
            }
        }

        public void Put(object obj)
        {
            m_oObjectList.Add(obj);
        }

        public void Put(ICollection collection)
        {
            // Adds each element of the collection, not the collection as a single entry.
            m_oObjectList.AddRange(collection);
        }

        public ICollection Get()
        {
            // ArrayList.Clone is shallow: the returned list is separate, but the objects in it are
            // the same instances.
            ICollection result = m_oObjectList.Clone() as ICollection;

            if (false == m_bPersistent)
                m_oObjectList.Clear();

            return result;
        }

        public void Clear()
        {
            m_oObjectList.Clear();
        }

        public bool IsCopy
        {
            get { return m_bIsCopy; }
            set { m_bIsCopy = value; }
        }
    }
}
