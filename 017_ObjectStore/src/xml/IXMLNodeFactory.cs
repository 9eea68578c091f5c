namespace ObjectStore.xml
{
	/// <summary>
	/// IXMLNodeFactory interface.
	/// </summary>
	public interface IXMLNodeFactory
	{
		/// <summary>
		/// <code>parse</code>
		/// </summary>
		IXMLNode parse(string sXml,bool bReadOnly);

		/// <summary>
		/// Summary description for parseFromFile.
		/// </summary>
		IXMLNode parseFromFile(string sXmlFile,bool bReadOnly);

		/// <summary>
		/// Summary description for parseFromNode.
		/// </summary>
		IXMLNode parseFromNode(object oXmlNode,bool bReadOnly);

		/// <summary>
		/// Summary description for createNode.
		/// </summary>
		IXMLNode createNode(string sNodeName,string sTextValue,string encoding,bool bReadOnly);

		/// <summary>
		/// Summary description for createNode.
		/// </summary>
		IXMLNode createNode(string encoding);

		/// <summary>
		/// Summary description for createNode.
		/// </summary>
		IXMLNode createNode(string sNodeName,string sTextValue,bool bReadOnly);

		/// <summary>
		/// Summary description for createNode.
		/// </summary>
		IXMLNode createNode();
	}
}
