using System.Collections.Generic;

namespace ObjectStore.pool
{
	/// <summary>
	/// An object pool kept in a linked list: put adds at the end, get_Renamed takes the most
	/// recently put object (null when empty). A poolable object is reset when it is put back.
	/// </summary>
	public class LinkedListPool : IObjectPool
	{
		private LinkedList<object> m_oList = new LinkedList<object>();

		public bool Empty
		{
			get { lock (m_oList) { return m_oList.Count == 0; } }
		}

		public void clear()
		{
			lock (m_oList) { m_oList.Clear(); }
		}

		public object get_Renamed()
		{
			lock (m_oList)
			{
				if (m_oList.Count == 0)
					return null;
				object o = m_oList.Last.Value;
				m_oList.RemoveLast();
				return o;
			}
		}

		public void put(object o)
		{
			IPoolable p = o as IPoolable;
			if (p != null)
				p.resetObject();
			lock (m_oList) { m_oList.AddLast(o); }
		}

		public int size()
		{
			lock (m_oList) { return m_oList.Count; }
		}
	}
}
