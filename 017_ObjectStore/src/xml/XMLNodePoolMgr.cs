/*
 * Recycles IXMLNode instances through one shared LinkedListPool. putXMLNode hands a node back to
 * the pool. Each getXMLNode overload reuses a pooled node when one is available, resetting the
 * name, text, read-only flag or encoding it was given; otherwise it builds a new XMLDynamicNode.
 */
using ObjectStore.pool;

namespace ObjectStore.xml
{
	class XMLNodePoolMgr
	{
		/// <summary>
		/// The static pool is assigned only here, so an instance must be constructed before any
		/// static method is used, and each new instance replaces the pool.
		/// </summary>
		protected internal XMLNodePoolMgr()
		{
			m_oXmlObjectPool = new LinkedListPool();
		}

		protected internal static void putXMLNode(IXMLNode oXMLNode)
		{ m_oXmlObjectPool.put(oXMLNode); }

		protected internal static IXMLNode getXMLNode()
		{
			// A node reused by this overload keeps whatever state it had when it was returned to
			// the pool.
			if (0 < m_oXmlObjectPool.size())
				return m_oXmlObjectPool.get_Renamed() as IXMLNode;


			return new XMLDynamicNode();
		}

		protected internal static IXMLNode getXMLNode(string encoding)
		{
			if (0 < m_oXmlObjectPool.size())
			{
				IXMLNode ret = m_oXmlObjectPool.get_Renamed() as IXMLNode;
				ret.OutputEncoding = encoding;
				return ret;
			}


			return new XMLDynamicNode(encoding);
		}

		protected internal static IXMLNode getXMLNode(string sNodeName, string sTextValue, bool bReadOnly)
		{
			if (0 < m_oXmlObjectPool.size())
			{
				IXMLNode ret = m_oXmlObjectPool.get_Renamed() as IXMLNode;
				ret.setNodeName(sNodeName, sTextValue, bReadOnly);
				return ret;
			}

			return new XMLDynamicNode(sNodeName, sTextValue, bReadOnly);
		}

		protected internal static IXMLNode getXMLNode(string sNodeName, string sTextValue, string encoding, bool bReadOnly)
		{
			if (0 < m_oXmlObjectPool.size())
			{
				IXMLNode ret = m_oXmlObjectPool.get_Renamed() as IXMLNode;
				ret.setNodeName(sNodeName, sTextValue, bReadOnly);
				ret.OutputEncoding = encoding;
				return ret;
			}

			return new XMLDynamicNode(sNodeName, sTextValue, encoding, bReadOnly);
		}

		private static IObjectPool m_oXmlObjectPool = null;
	}
}
