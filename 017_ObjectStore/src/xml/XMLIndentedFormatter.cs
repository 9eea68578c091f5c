using System;
using System.IO;
using System.Text;
using System.Collections.Generic;

namespace ObjectStore.xml
{
	/// <summary>
	/// Writes a node as XML text with one element a line, each child indented by a number of
	/// spaces more than its parent. An element's text stays on the line of its opening tag; an
	/// element without children closes on that line too. The declaration, when asked for, has a
	/// line of its own.
	/// </summary>
	public class XMLIndentedFormatter : IXMLCustomFormatter
	{
		private const int DEFAULT_INDENTATION = 4;
		private const string DEFAULT_NEW_LINE = "\r\n";

		private int m_iIndentation;
		private string m_sNewLine;
		// Depth of the node being written; children come back through createStringBuffer.
		private int m_iDepth = 0;

		public XMLIndentedFormatter() : this(DEFAULT_INDENTATION, DEFAULT_NEW_LINE)
		{
		}

		public XMLIndentedFormatter(int iIndentation, string sNewLine)
		{
			m_iIndentation = iIndentation;
			m_sNewLine = sNewLine;
		}

		public virtual void createString(IXMLNode oXMLNode, SimpleStringBuilder sbBuffer)
		{ createString(oXMLNode, sbBuffer, true); }

		public virtual void createString(IXMLNode oXMLNode, SimpleStringBuilder sbBuffer, bool addXMLDef)
		{
			sbBuffer.Append(write(oXMLNode, addXMLDef, delegate(IXMLNode child) { child.createStringBuffer(this, sbBuffer, false); }, delegate(string s) { sbBuffer.Append(s); }));
		}

		public virtual void createString(IXMLNode oXMLNode, StringBuilder sbBuffer)
		{ createString(oXMLNode, sbBuffer, true); }

		public virtual void createString(IXMLNode oXMLNode, StringBuilder sbBuffer, bool addXMLDef)
		{
			sbBuffer.Append(write(oXMLNode, addXMLDef, delegate(IXMLNode child) { child.createStringBuffer(this, sbBuffer, false); }, delegate(string s) { sbBuffer.Append(s); }));
		}

		public virtual void createString(IXMLNode oXMLNode, StreamWriter sbBuffer)
		{ createString(oXMLNode, sbBuffer, true); }

		public virtual void createString(IXMLNode oXMLNode, StreamWriter sbBuffer, bool addXMLDef)
		{
			sbBuffer.Write(write(oXMLNode, addXMLDef, delegate(IXMLNode child) { child.createStringBuffer(this, sbBuffer, false); }, delegate(string s) { sbBuffer.Write(s); }));
		}

		/// <summary>
		/// Puts out the node up to its children through output, the children through child, and
		/// returns the rest (the closing tag).
		/// </summary>
		private string write(IXMLNode oXMLNode, bool addXMLDef, Action<IXMLNode> child, Action<string> output)
		{
			string sIndent = new string(' ', m_iDepth * m_iIndentation);
			StringBuilder sb = new StringBuilder();

			if (addXMLDef)
				sb.Append(oXMLNode.getXMLDefinitionString()).Append(m_sNewLine);

			string sNodeName = XMLTextCompliance.StandardizeNodeAndAttributesNames(oXMLNode.NodeName);
			sb.Append(sIndent).Append('<').Append(sNodeName);
			foreach (KeyValuePair<string, string> entry in oXMLNode.Attributes)
			{
				sb.Append(' ').Append(XMLTextCompliance.StandardizeNodeAndAttributesNames(entry.Key));
				sb.Append("=\"").Append(XMLTextCompliance.parse(entry.Value)).Append('"');
			}
			sb.Append('>').Append(XMLTextCompliance.parse(oXMLNode.TextValue));

			if (oXMLNode.size() == 0)
				return sb.Append("</").Append(sNodeName).Append('>').Append(depthEnd()).ToString();

			output(sb.Append(m_sNewLine).ToString());
			m_iDepth++;
			try
			{
				for (int i = 0; i < oXMLNode.size(); i++)
					child(oXMLNode.getNode(i));
			}
			finally
			{
				m_iDepth--;
			}
			return sIndent + "</" + sNodeName + ">" + depthEnd();
		}

		// A line end after every element but the outermost.
		private string depthEnd()
		{
			return m_iDepth > 0 ? m_sNewLine : string.Empty;
		}
	}
}
