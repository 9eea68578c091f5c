using System.Text;

namespace ObjectStore.xml
{
	/// <summary>
	/// XMLCustomFormatter interface.
	/// </summary>
	public interface IXMLCustomFormatter
	{
		/// <summary>
		/// <code>createString</code>. It creates the text and lets it in the StringBuffer passed by parameter
		///  just on the buffer. Use the IXMLNode.StringBuffer.ToString() if you need.
		/// </summary>
		void createString(IXMLNode oXMLNode,SimpleStringBuilder sbBuffer);

		/// <summary>
		/// Summary description for createString.
		/// </summary>
		void createString(IXMLNode oXMLNode,SimpleStringBuilder sbBuffer,bool addXMLDef);

		/// <summary>
		/// Summary description for createString.
		/// </summary>
		void createString(IXMLNode oXMLNode,StringBuilder sbBuffer);

		/// <summary>
		/// Summary description for createString.
		/// </summary>
		void createString(IXMLNode oXMLNode,StringBuilder sbBuffer,bool addXMLDef);

		/// <summary>
		/// Summary description for createString.
		/// </summary>
		void createString(IXMLNode oXMLNode,System.IO.StreamWriter sbBuffer);

		/// <summary>
		/// Summary description for createString.
		/// </summary>
		void createString(IXMLNode oXMLNode,System.IO.StreamWriter sbBuffer,bool addXMLDef);

	}	
}
