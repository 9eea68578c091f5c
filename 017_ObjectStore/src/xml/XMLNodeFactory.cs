/*
 * Implements IXMLNodeFactory by handing every parse and create request to XMLDynamicNode and
 * passing itself to the parse helpers; creation always builds a fresh node rather than drawing on
 * a pool.
 */
using System.IO;
using ObjectStore.pool;
using ObjectStore.system.factory;

namespace ObjectStore.xml
{
	/// <summary>class that creates and parses objects that implement
	/// the IXMLNode interface </summary>
	/// <seealso cref="IXMLNode"/>
	public class XMLNodeFactory : IXMLNodeFactory
	{
		/// <summary>
		/// Same as parseFromString; the argument is treated as XML text, not a path.
		/// </summary>
		public virtual IXMLNode parse(string sXml, bool bReadOnly)
		{ return XMLDynamicNode.parseFromString(this, sXml, bReadOnly); }

		public virtual IXMLNode parseFromString(string sXmlString, bool bReadOnly)
		{ return XMLDynamicNode.parseFromString(this, sXmlString, bReadOnly); }

		/// <summary>
		/// Relative paths are resolved against the current working directory before parsing.
		/// </summary>
		public virtual IXMLNode parseFromFile(string sXmlFile, bool bReadOnly)
		{ return XMLDynamicNode.parseFromFile(this, Path.GetFullPath(sXmlFile), bReadOnly); }

		/// <summary>
		/// The argument is typed object; which node types are accepted is decided by
		/// XMLDynamicNode.
		/// </summary>
		public virtual IXMLNode parseFromNode(object oXmlNode, bool bReadOnly)
		{ return XMLDynamicNode.parseFromNode(this, oXmlNode, bReadOnly); }

		public virtual IXMLNode createNode(string sNodeName, string sTextValue, bool bReadOnly)
		{ return new XMLDynamicNode(sNodeName, sTextValue, bReadOnly); }

		public virtual IXMLNode createNode()
		{ return new XMLDynamicNode(); }

		public virtual IXMLNode createNode(string sNodeName, string sTextValue, string encoding, bool bReadOnly)
		{ return new XMLDynamicNode(sNodeName, sTextValue, encoding, bReadOnly); }

		public virtual IXMLNode createNode(string encoding)
		{ return new XMLDynamicNode(encoding); }
	}
}
