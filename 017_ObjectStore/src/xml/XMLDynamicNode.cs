/*
 * Holds one XML element as a mutable tree of nodes built through an IXMLNodeFactory from
 * System.Xml parse results. Parsing fills each node while it is still writable and locks it
 * afterwards, so read-only nodes are only ever produced bottom-up. Children are looked up by name
 * and position through one shared scan, indexOf, which the set, remove, has and get methods reuse.
 * Output goes through an IXMLCustomFormatter into a string, buffer or stream; equality and Clone
 * walk the tree recursively, and resetObject returns a pooled node to its empty state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using ObjectStore.pool;

namespace ObjectStore.xml
{
	/// <summary>
	/// The IXMLNode built by XMLNodeFactory: an element with a name, a text, attributes and child
	/// elements in order. Parsing keeps elements and their text (text and CDATA parts joined);
	/// comments, processing instructions and whitespace between elements are dropped. A read-only
	/// node refuses every change with an InvalidOperationException.
	/// Position arguments given together with a name count among the children of that name.
	/// </summary>
	public class XMLDynamicNode : IXMLNode, IPoolable
	{
		#region Fields
		private string m_sNodeName = string.Empty;
		private string m_sTextValue = string.Empty;
		/// <summary>
		/// Null means no encoding of its own, so OutputEncoding falls back to the process default
		/// each time it is read.
		/// </summary>
		private string m_sOutputEncoding = null;
		/// <summary>
		/// Set by enableReadOnly and cleared only by resetObject; every mutator checks it through
		/// checkWritable.
		/// </summary>
		private bool m_bReadOnly = false;
		private Dictionary<string, string> m_oAttributes = new Dictionary<string, string>();
		private List<IXMLNode> m_oNodes = new List<IXMLNode>();
		/// <summary>
		/// Created on first use of StringBuffer and dropped by resetObject.
		/// </summary>
		private SimpleStringBuilder m_oStringBuffer = null;
		#endregion

		#region Constructors
		public XMLDynamicNode()
		{
		}

		public XMLDynamicNode(string encoding)
		{
			m_sOutputEncoding = encoding;
		}

		public XMLDynamicNode(string sNodeName, string sTextValue, bool bReadOnly)
		{
			setNodeName(sNodeName, sTextValue, bReadOnly);
		}

		public XMLDynamicNode(string sNodeName, string sTextValue, string encoding, bool bReadOnly)
		{
			m_sOutputEncoding = encoding;
			setNodeName(sNodeName, sTextValue, bReadOnly);
		}
		#endregion

		#region Parsing
		public static IXMLNode parseFromString(IXMLNodeFactory oFactory, string sXml, bool bReadOnly)
		{
			XmlDocument oDoc = new XmlDocument();
			// With no resolver, no external DTD or entity is fetched while the text is loaded.
			oDoc.XmlResolver = null;
			oDoc.LoadXml(sXml);
			return parseFromNode(oFactory, oDoc, bReadOnly);
		}

		public static IXMLNode parseFromFile(IXMLNodeFactory oFactory, string sXmlFile, bool bReadOnly)
		{
			XmlDocument oDoc = new XmlDocument();
			oDoc.XmlResolver = null;
			oDoc.Load(sXmlFile);
			return parseFromNode(oFactory, oDoc, bReadOnly);
		}

		/// <summary>
		/// oXmlNode is a System.Xml XmlDocument (its root element is taken) or XmlElement.
		/// </summary>
		public static IXMLNode parseFromNode(IXMLNodeFactory oFactory, object oXmlNode, bool bReadOnly)
		{
			XmlNode oNode = oXmlNode as XmlNode;
			if (oNode is XmlDocument)
				oNode = ((XmlDocument)oNode).DocumentElement;
			if (!(oNode is XmlElement))
				throw new ArgumentException("An XmlDocument or XmlElement is needed", "oXmlNode");
			return build(oFactory, (XmlElement)oNode, bReadOnly);
		}

		private static IXMLNode build(IXMLNodeFactory oFactory, XmlElement oElement, bool bReadOnly)
		{
			// The node is created writable because the attribute, child and text setters below
			// would throw on a read-only node; it is locked only at the end.
			IXMLNode oResult = oFactory.createNode(oElement.Name, string.Empty, false);
			StringBuilder sbText = new StringBuilder();

			foreach (XmlAttribute oAttribute in oElement.Attributes)
				oResult.setAttribute(oAttribute.Name, oAttribute.Value);

			// Example: <a>x<b/>y</a> gives a node "a" with one child "b" and text "xy"; plain
			// whitespace nodes fall through the switch and are lost.
			foreach (XmlNode oChild in oElement.ChildNodes)
			{
				switch (oChild.NodeType)
				{
					case XmlNodeType.Element:
						// The child is already locked when bReadOnly is set, but adding it only
						// needs this parent to be writable, which it still is.
						oResult.addNode(build(oFactory, (XmlElement)oChild, bReadOnly));
						break;
					case XmlNodeType.Text:
					case XmlNodeType.CDATA:
					case XmlNodeType.SignificantWhitespace:
						sbText.Append(oChild.Value);
						break;
				}
			}
			oResult.TextValue = sbText.ToString();

			if (bReadOnly)
				oResult.enableReadOnly();
			return oResult;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Until set, the encoding that XMLEncodingDefault gives.
		/// </summary>
		public string OutputEncoding
		{
			get
			{
				// An empty string is treated like null here, so setting "" also restores the
				// default.
				if (string.IsNullOrEmpty(m_sOutputEncoding))
					return XMLEncodingDefault.Instance.Encoding;
				return m_sOutputEncoding;
			}
			set { checkWritable(); m_sOutputEncoding = value; }
		}

		public string NodeName
		{
			get { return m_sNodeName; }
			set { checkWritable(); m_sNodeName = value; }
		}

		public string TextValue
		{
			get { return m_sTextValue; }
			// Null is stored as an empty string, so readers never see a null text.
			set { checkWritable(); m_sTextValue = (value == null ? string.Empty : value); }
		}

		public Dictionary<string, string> Attributes
		{
			get { return m_oAttributes; }
		}

		public SimpleStringBuilder StringBuffer
		{
			get
			{
				if (m_oStringBuffer == null)
					m_oStringBuffer = new SimpleStringBuilder();
				return m_oStringBuffer;
			}
		}

		public IEnumerable<IXMLNode> Nodes
		{
			get { return m_oNodes; }
		}
		#endregion

		#region Name, read-only, reset
		public void enableReadOnly()
		{
			m_bReadOnly = true;
			// Locking is recursive and permanent: only resetObject clears the flag, and it does so
			// for this node only.
			foreach (IXMLNode oNode in m_oNodes)
				oNode.enableReadOnly();
		}

		private void checkWritable()
		{
			if (m_bReadOnly)
				throw new InvalidOperationException("The XML node " + m_sNodeName + " is read-only");
		}

		public void setNodeName(string sNodeName, string sTextValue, bool bReadOnly)
		{
			// Name and text go through the checked setters before locking; on a node that is
			// already read-only this call throws.
			NodeName = sNodeName;
			TextValue = sTextValue;
			if (bReadOnly)
				enableReadOnly();
		}

		/// <summary>
		/// Writes the fields directly, bypassing checkWritable, so a read-only node can be reset
		/// when it is put back into a pool.
		/// </summary>
		public void resetObject()
		{
			m_bReadOnly = false;
			m_sNodeName = string.Empty;
			m_sTextValue = string.Empty;
			m_sOutputEncoding = null;
			m_oAttributes.Clear();
			m_oNodes.Clear();
			m_oStringBuffer = null;
		}
		#endregion

		#region Children
		public void addNode(string sNodeName, string sTextValue)
		{
			addNode(sNodeName, sTextValue, false);
		}

		public void addNode(string sNodeName, string sTextValue, bool bReadOnly)
		{
			// The child gets the raw encoding field, so a parent without its own encoding gives
			// the child none either.
			addNode(new XMLDynamicNode(sNodeName, sTextValue, m_sOutputEncoding, bReadOnly));
		}

		public void addNode(IXMLNode oXMLNode)
		{
			checkWritable();
			m_oNodes.Add(oXMLNode);
		}

		public void addNodes(IXMLNode[] oXmlNodes)
		{
			checkWritable();
			m_oNodes.AddRange(oXmlNodes);
		}

		/// <summary>
		/// Index in the child list of the iPosition-th child named sNodeName, or -1.
		/// </summary>
		private int indexOf(string sNodeName, int iPosition)
		{
			// Example: with children a, b, a, c, indexOf("a", 1) skips the first "a" (counter
			// becomes 1) and returns 2; a negative position never matches and gives -1.
			int iFound = 0;
			for (int i = 0; i < m_oNodes.Count; i++)
			{
				if (m_oNodes[i].NodeName == sNodeName)
				{
					if (iFound == iPosition)
						return i;
					iFound++;
				}
			}
			return -1;
		}

		/// <summary>
		/// Replaces the iPosition-th child named sNodeName; adds the node when there is none.
		/// </summary>
		public void setNode(string sNodeName, int iPosition, IXMLNode oXMLNode)
		{
			checkWritable();
			int i = indexOf(sNodeName, iPosition);
			// With no match the node is appended at the end, whatever the position asked for;
			// setNode("a", 5, n) with two "a" children appends n.
			if (i < 0)
				m_oNodes.Add(oXMLNode);
			else
				m_oNodes[i] = oXMLNode;
		}

		public void setNode(string sNodeName, IXMLNode oXMLNode)
		{
			setNode(sNodeName, 0, oXMLNode);
		}

		public bool removeNode(string sNodeName)
		{
			return removeNode(sNodeName, 0);
		}

		public bool removeNode(string sNodeName, int iPosition)
		{
			checkWritable();
			int i = indexOf(sNodeName, iPosition);
			if (i < 0)
				return false;
			m_oNodes.RemoveAt(i);
			return true;
		}

		public bool removeNodes(string sNodeName)
		{
			checkWritable();
			return 0 < m_oNodes.RemoveAll(delegate(IXMLNode n) { return n.NodeName == sNodeName; });
		}

		public bool removeNodes()
		{
			checkWritable();
			bool bHad = m_oNodes.Count > 0;
			m_oNodes.Clear();
			return bHad;
		}

		public bool hasNode(string sNodeName)
		{
			return indexOf(sNodeName, 0) >= 0;
		}

		public bool hasNode(string sNodeName, int iPosition)
		{
			return indexOf(sNodeName, iPosition) >= 0;
		}

		public bool hasNodes()
		{
			return m_oNodes.Count > 0;
		}

		/// <summary>
		/// Throws an ArgumentException when there is no such child.
		/// </summary>
		public IXMLNode getNode(string sNodeName)
		{
			return getNode(sNodeName, 0, false);
		}

		public IXMLNode getNode(string sNodeName, bool bNullIfNotFound)
		{
			return getNode(sNodeName, 0, bNullIfNotFound);
		}

		public IXMLNode getNode(int iPosition)
		{
			// Counts over all children regardless of name; an index out of range throws from the
			// list indexer.
			return m_oNodes[iPosition];
		}

		public IXMLNode getNode(string sNodeName, int iPosition)
		{
			return getNode(sNodeName, iPosition, false);
		}

		public IXMLNode getNode(string sNodeName, int iPosition, bool bNullIfNotFound)
		{
			int i = indexOf(sNodeName, iPosition);
			if (i >= 0)
				return m_oNodes[i];
			if (bNullIfNotFound)
				return null;
			throw new ArgumentException("No node " + sNodeName + "[" + iPosition + "] in " + m_sNodeName);
		}

		public IXMLNode getNode(string sAttribName, string sAttribValue)
		{
			// A missing attribute reads as null, so a null value would otherwise match every child
			// lacking the attribute.
			if (sAttribValue == null)
				return null;
			foreach (IXMLNode oNode in m_oNodes)
			{
				if (sAttribValue == oNode.getAttribute(sAttribName))
					return oNode;
			}
			return null;
		}

		public IXMLNode[] getNodes()
		{
			return m_oNodes.ToArray();
		}

		public IXMLNode[] getNodes(string sNodeName)
		{
			return new List<IXMLNode>(GetNodesEnumerator(sNodeName)).ToArray();
		}

		public IXMLNode[] getNodes(string sAttribName, string sAttribValue)
		{
			// Unlike the other getNodes overloads, this returns null rather than an empty array
			// when nothing matches.
			List<IXMLNode> oFound = m_oNodes.FindAll(delegate(IXMLNode n) { return sAttribValue != null && sAttribValue == n.getAttribute(sAttribName); });
			return oFound.Count == 0 ? null : oFound.ToArray();
		}

		public IXMLNode[] getNodesSorted(IComparer<IXMLNode> comparer)
		{
			// Sorts a copy, so the node's own child order is left untouched.
			List<IXMLNode> oSorted = new List<IXMLNode>(m_oNodes);
			oSorted.Sort(comparer);
			return oSorted.ToArray();
		}

		public IEnumerable<IXMLNode> GetNodesEnumerator(string nodeName)
		{
			// Lazy: it reads the live list as it is enumerated, so adding or removing children
			// before the enumeration ends makes the list's enumerator throw.
			foreach (IXMLNode oNode in m_oNodes)
			{
				if (oNode.NodeName == nodeName)
					yield return oNode;
			}
		}

		public int size(string sNodeName)
		{
			return m_oNodes.FindAll(delegate(IXMLNode n) { return n.NodeName == sNodeName; }).Count;
		}

		public int size()
		{
			return m_oNodes.Count;
		}
		#endregion

		#region Attributes
		public void setAttribute(string sAttributeName, string sAttributeValue)
		{
			checkWritable();
			m_oAttributes[sAttributeName] = sAttributeValue;
		}

		public bool removeAttribute(string sAttributeName)
		{
			checkWritable();
			return m_oAttributes.Remove(sAttributeName);
		}

		public bool removeAttributes()
		{
			checkWritable();
			bool bHad = m_oAttributes.Count > 0;
			m_oAttributes.Clear();
			return bHad;
		}

		public bool hasAttribute(string sAttributeName)
		{
			return m_oAttributes.ContainsKey(sAttributeName);
		}

		public bool hasAttributes()
		{
			return m_oAttributes.Count > 0;
		}

		/// <summary>
		/// Null when the attribute is missing.
		/// </summary>
		public string getAttribute(string sAttributeName)
		{
			string sValue;
			m_oAttributes.TryGetValue(sAttributeName, out sValue);
			return sValue;
		}

		public string getAttribute(string sAttributeName, string sDefaultAttributeValue)
		{
			string sValue;
			return m_oAttributes.TryGetValue(sAttributeName, out sValue) ? sValue : sDefaultAttributeValue;
		}

		/// <summary>
		/// "true"/"false" in any case, or a number (not 0 is true); else the default.
		/// </summary>
		public bool getAttribute(string sAttributeName, bool bDefaultAttributeValue)
		{
			string sValue = getAttribute(sAttributeName);
			bool bValue;
			long lValue;
			// bool.TryParse ignores case, so " TRUE " gives true; "yes" fails both parses and
			// gives the default.
			if (sValue != null && bool.TryParse(sValue.Trim(), out bValue))
				return bValue;
			// Example: "-2" parses as an invariant integer and gives true, "0" gives false.
			if (sValue != null && long.TryParse(sValue.Trim(), System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out lValue))
				return lValue != 0;
			return bDefaultAttributeValue;
		}

		public long getAttribute(string sAttributeName, long lDefaultAttributeValue)
		{
			long lValue;
			string sValue = getAttribute(sAttributeName);
			// Integer style with the invariant culture allows surrounding whitespace and a leading
			// sign only, so "12" gives 12 and "0x10" or "1,000" gives the default.
			if (sValue != null && long.TryParse(sValue.Trim(), System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out lValue))
				return lValue;
			return lDefaultAttributeValue;
		}

		public int getAttribute(string sAttributeName, int lDefaultAttributeValue)
		{
			return (int)getAttribute(sAttributeName, (long)lDefaultAttributeValue);
		}
		#endregion

		#region Text
		/// <summary>
		/// The node and its children as XML text, without the XML declaration.
		/// </summary>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			// The default formatter is asked to leave out the declaration; getXMLDefinitionString
			// supplies it separately.
			createStringBuffer(new XMLDefaultCustomFormatter(), sb, false);
			return sb.ToString();
		}

		public void createStringBuffer(IXMLCustomFormatter oXMLCustomFormatter, SimpleStringBuilder oBuffer)
		{ oXMLCustomFormatter.createString(this, oBuffer); }

		public void createStringBuffer(IXMLCustomFormatter oXMLCustomFormatter, SimpleStringBuilder oBuffer, bool addXMLDef)
		{ oXMLCustomFormatter.createString(this, oBuffer, addXMLDef); }

		public void createStringBuffer(IXMLCustomFormatter oXMLCustomFormatter, StringBuilder oBuffer)
		{ oXMLCustomFormatter.createString(this, oBuffer); }

		public void createStringBuffer(IXMLCustomFormatter oXMLCustomFormatter, StringBuilder oBuffer, bool addXMLDef)
		{ oXMLCustomFormatter.createString(this, oBuffer, addXMLDef); }

		public void createStringBuffer(IXMLCustomFormatter oXMLCustomFormatter, StreamWriter oBuffer)
		{ oXMLCustomFormatter.createString(this, oBuffer); }

		public void createStringBuffer(IXMLCustomFormatter oXMLCustomFormatter, StreamWriter oBuffer, bool addXMLDef)
		{ oXMLCustomFormatter.createString(this, oBuffer, addXMLDef); }

		public string getXMLDefinitionString()
		{
			return "<?xml version=\"1.0\" encoding=\"" + OutputEncoding + "\"?>";
		}

		/// <summary>
		/// Writes the node to wText with the default formatter; the declaration (when def) names
		/// oEnc, or OutputEncoding when oEnc is null.
		/// </summary>
		public void PopulateStream(StreamWriter wText, Encoding oEnc, bool def)
		{
			if (def)
				wText.Write("<?xml version=\"1.0\" encoding=\"" + (oEnc != null ? oEnc.WebName : OutputEncoding) + "\"?>");
			createStringBuffer(new XMLDefaultCustomFormatter(), wText, false);
			// Flushes so the text reaches the underlying stream, but leaves the writer open for
			// the caller.
			wText.Flush();
		}
		#endregion

		#region Comparison and copy
		public bool equals(IXMLNode oXMLNode)
		{
			return equals(this, oXMLNode, StringComparison.Ordinal);
		}

		public bool equalsIgnoreCase(IXMLNode oXMLNode)
		{
			return equals(this, oXMLNode, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Same name, text, attributes and children (in order).
		/// </summary>
		private static bool equals(IXMLNode a, IXMLNode b, StringComparison cmp)
		{
			// Encoding and the read-only flag are not compared; counts are checked first so a
			// mismatch in size is found without walking the tree.
			if (b == null || !string.Equals(a.NodeName, b.NodeName, cmp) || !string.Equals(a.TextValue, b.TextValue, cmp)
				|| a.Attributes.Count != b.Attributes.Count || a.size() != b.size())
				return false;
			foreach (KeyValuePair<string, string> entry in a.Attributes)
			{
				string sOther = null;
				// The dictionaries are scanned pair by pair because their own lookup ignores cmp;
				// with case-insensitive comparison the last key that matches wins.
				foreach (KeyValuePair<string, string> other in b.Attributes)
				{
					if (string.Equals(entry.Key, other.Key, cmp))
						sOther = other.Value;
				}
				// With equal counts, finding each attribute of a in b is enough to show the sets
				// are the same.
				if (sOther == null || !string.Equals(entry.Value, sOther, cmp))
					return false;
			}
			for (int i = 0; i < a.size(); i++)
			{
				// Children are compared by position, so the same children in another order are not
				// equal.
				if (!equals(a.getNode(i), b.getNode(i), cmp))
					return false;
			}
			return true;
		}

		/// <summary>
		/// A deep, writable copy.
		/// </summary>
		public object Clone()
		{
			// The copy is built writable and the read-only flag is not carried over; whether the
			// cloned children are writable depends on their own Clone.
			XMLDynamicNode oCopy = new XMLDynamicNode(m_sNodeName, m_sTextValue, m_sOutputEncoding, false);
			foreach (KeyValuePair<string, string> entry in m_oAttributes)
				oCopy.m_oAttributes.Add(entry.Key, entry.Value);
			foreach (IXMLNode oNode in m_oNodes)
				oCopy.m_oNodes.Add((IXMLNode)oNode.Clone());
			return oCopy;
		}
		#endregion
	}
}
