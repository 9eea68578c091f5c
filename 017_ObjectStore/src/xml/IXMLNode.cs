using System;
using System.Collections;
using System.Collections.Generic;

namespace ObjectStore.xml
{
	/// <summary>
	/// IXMLNode interface.
	/// </summary>
	public interface IXMLNode : System.ICloneable
	{
		/// <summary>
		/// Encoding name written in the XML declaration; see getXMLDefinitionString.
		/// </summary>
		string OutputEncoding
		{
			get;set;
		}
		string NodeName
		{
			get;set;
		}
		string TextValue
		{
			get;set;
		}
		/// <summary>
		/// Summary description for Attributes.
		/// </summary>
		Dictionary<string,string> Attributes
		{
			// Attributes by name; setAttribute adds or replaces an entry, so each name appears
			// only once.
			get;
		}
		/// <summary>
		/// Summary description for StringBuffer.
		/// </summary>
		SimpleStringBuilder StringBuffer
		{
			// Buffer that createStringBuffer writes into; text already in the buffer is kept and
			// comes first.
			get;
		}
		/// <summary>
		/// Summary description for Nodes.
		/// </summary>
		IEnumerable<IXMLNode> Nodes
		{
			// Child nodes in order; position arguments such as those of getNode(int) and setNode
			// count in this order.
			get;
		}
		/// <summary>
		/// <code>enableReadOnly</code> will enable the ReadOnly flag of this node and its children nodes.
		/// </summary>
		void enableReadOnly();

		/// <summary>
		/// Set the NodeName value and the Content Value (null or "" if none) for the node
		/// </summary>
		void setNodeName(string sNodeName,string sTextValue,bool bReadOnly);
		/// <summary>
		/// adds a new child node to the child's collection. Returns nothing.
		/// </summary>
		void addNode(string sNodeName,string sTextValue);
		/// <summary>
		/// Summary description for addNode.
		/// </summary>
		void addNode(string sNodeName,string sTextValue,bool bReadOnly);
		/// <summary>
		/// adds a new child node as XMLNode type to the child's collection. Returns nothing.
		/// </summary>
		void addNode(IXMLNode oXMLNode);

		/// <summary>
		/// Add multiple child nodes in one batch
		/// </summary>
		void addNodes(IXMLNode[] oXmlNodes);

		/// <summary>
		/// Summary description for setNode.
		/// </summary>
		void setNode(string sNodeName,int iPosition,IXMLNode oXMLNode);
		/// <summary>
		/// Summary description for setNode.
		/// </summary>
		void setNode(string sNodeName,IXMLNode oXMLNode);
		/// <summary>
		/// Summary description for removeNode.
		/// </summary>
		bool removeNode(string sNodeName);
		/// <summary>
		/// removeNode 
		/// </summary>
		bool removeNode(string sNodeName,int iPosition);
		/// <summary>
		/// removeNodes 
		/// </summary>
		bool removeNodes(string sNodeName);
		/// <summary>
		/// Summary description for removeNodes.
		/// </summary>
		bool removeNodes();
		/// <summary>
		/// Summary description for resetObject.
		/// </summary>
		void resetObject();
		/// <summary>
		/// <code>hasNode</code> method will return true if a child node with the node name given
		/// is contained in the collection, otherwise returns false
		/// </summary>
		bool hasNode(string sNodeName);
		/// <summary>
		/// Summary description for hasNode.
		/// </summary>
		bool hasNode(string sNodeName,int iPosition);
		/// <summary>
		/// Summary description for hasNodes.
		/// </summary>
		bool hasNodes();
		/// <summary>
		/// <code>getNode</code> return the first occurence of the child node with the node name given
		/// throws an exception if fails
		/// </summary>
		IXMLNode getNode(string sNodeName);
		/// <summary>
		/// Summary description for getNode.
		/// </summary>
		IXMLNode getNode(string sNodeName,bool bNullIfNotFound);
		/// <summary>
		/// <code>getNode</code> return the first occurence of the child node with the position given
		/// throws an exception if fails
		/// </summary>
		IXMLNode getNode(int iPosition);
		/// <summary>
		/// Summary description for getNode.
		/// </summary>
		IXMLNode getNode(string sNodeName,int iPosition);
		/// <summary>
		/// Summary description for getNode.
		/// </summary>
		IXMLNode getNode(string sNodeName,int iPosition,bool bNullIfNotFound);
		/// <summary>
		/// <code>getNode</code> return the first occurence of the Node that contains the attribute given value
		/// if the attribute value is null or not has been found returns null
		/// </summary>
		IXMLNode getNode(string sAttribName,string sAttribValue);
		/// <summary>
		/// Summary description for getNodes.
		/// </summary>
		IXMLNode[] getNodes();
		/// <summary>
		/// <code>getNodes</code> will return all child nodes with the node name given
		/// throws an exception if fails
		/// </summary>
		IXMLNode[] getNodes(string sNodeName);
		/// <summary>
		/// <code>getNodes</code> will return all child nodes that contains the attribute name given with the
		/// value given. Null if none.
		/// </summary>
		IXMLNode[] getNodes(string sAttribName,string sAttribValue);
		/// <summary>
		/// <code>getNodesSorted</code> will return all child nodes sorted by the comparer given
		/// throws an exception if fails
		/// </summary>
		IXMLNode[] getNodesSorted(IComparer<IXMLNode> comparer);

		/// <summary>
		/// Gives the children with the given name one at a time without building an array, unlike
		/// getNodes(string).
		/// </summary>
		IEnumerable<IXMLNode> GetNodesEnumerator(string nodeName);

		// returns the size (number of child nodes) of the node given
		int size(string sNodeName);
		// returns the size (number of child nodes) 
		int size();
		/// <summary>
		/// <code>setAttribute</code> will set or add the attribute with the value given
		/// </summary>
		void setAttribute(string sAttributeName,string sAttributeValue);
		/// <summary>
		/// Summary description for removeAttribute.
		/// </summary>
		bool removeAttribute(string sAttributeName);
		/// <summary>
		/// Summary description for removeAttributes.
		/// </summary>
		bool removeAttributes();
		/// <summary>
		/// Summary description for hasAttribute.
		/// </summary>
		bool hasAttribute(string sAttributeName);
		/// <summary>
		/// Summary description for hasAttributes.
		/// </summary>
		bool hasAttributes();
		/// <summary>
		/// Summary description for getAttribute.
		/// </summary>
		string getAttribute(string sAttributeName);
		/// <summary>
		/// Summary description for getAttribute.
		/// </summary>
		string getAttribute(string sAttributeName,string sDefaultAttributeValue);
		/// <summary>
		/// Summary description for getAttribute.
		/// </summary>
		bool getAttribute(string sAttributeName,bool bDefaultAttributeValue);
		/// <summary>
		/// Summary description for getAttribute.
		/// </summary>
		long getAttribute(string sAttributeName,long lDefaultAttributeValue);
		/// <summary>
		/// Summary description for getAttribute.
		/// </summary>
		int getAttribute(string sAttributeName,int lDefaultAttributeValue);
	
		/// <summary>
		/// <code>ToString</code> returns a string representation of the current node
		/// including eventually children nodes.
		/// </summary>
		string ToString();
		/// <summary>
		/// <code>createString</code>. It creates the text and lets it in the SimpleStringBuilder passed by parameter
		///  just on the buffer. Use the IXMLNode.StringBuffer.ToString() if you need.
		///  If the StringBuffer already has information the this information appears first.
		/// </summary>
		void createStringBuffer(IXMLCustomFormatter oXMLCustomFormatter,SimpleStringBuilder oBuffer);
		
		/// <summary>
		/// <code>createStringBuffer</code> Summary description for createStringBuffer.
		/// </summary>
		void createStringBuffer(IXMLCustomFormatter oXMLCustomFormatter,SimpleStringBuilder oBuffer,bool addXMLDef);
		/// <summary>
		/// <code>createString</code>. It creates the text and lets it in the SimpleStringBuilder passed by parameter
		///  just on the buffer. Use the IXMLNode.StringBuffer.ToString() if you need.
		///  If the StringBuffer already has information the this information appears first.
		/// </summary>
		void createStringBuffer(IXMLCustomFormatter oXMLCustomFormatter,System.Text.StringBuilder oBuffer);
		
		/// <summary>
		/// <code>createStringBuffer</code> Summary description for createStringBuffer.
		/// </summary>
		void createStringBuffer(IXMLCustomFormatter oXMLCustomFormatter,System.Text.StringBuilder oBuffer,bool addXMLDef);

		/// <summary>
		/// <code>createStringBuffer</code> Summary description for createStringBuffer.
		/// </summary>
		void createStringBuffer(IXMLCustomFormatter oXMLCustomFormatter,System.IO.StreamWriter oBuffer);

		/// <summary>
		/// <code>createStringBuffer</code> Summary description for createStringBuffer.
		/// </summary>
		void createStringBuffer(IXMLCustomFormatter oXMLCustomFormatter,System.IO.StreamWriter oBuffer,bool addXMLDef);

		/// <summary>
		/// Summary description for equals.
		/// </summary>
		bool equals(IXMLNode oXMLNode);
		/// <summary>
		/// Summary description for equalsIgnoreCase.
		/// </summary>
		bool equalsIgnoreCase(IXMLNode oXMLNode);
		/// <summary>
		/// Summary description for getXMLDefinitionString.
		/// </summary>
		string getXMLDefinitionString();
		/// <summary>
		/// <code>populateStream</code> will flush the xml text full content
		///   (based on the bDef flag whether to include the XML definition or not
		///   is used mostly for format the xml based on encodings with serializer methods.
		/// </summary>
		void PopulateStream(System.IO.StreamWriter wText,System.Text.Encoding oEnc,bool def);
	}
}
