using System.Text;
using System.Xml;

namespace ObjectStore.xml
{
	/// <summary>
	/// Makes names and texts fit to be written into XML.
	/// </summary>
	public class XMLTextCompliance
	{
		private XMLTextCompliance() { }

		/// <summary>
		/// A valid name comes back as it is; in another, each character that a name cannot hold
		/// becomes '_' (and '_' is put before a first character that cannot start one).
		/// </summary>
		public static string StandardizeNodeAndAttributesNames(string sName)
		{
			if (string.IsNullOrEmpty(sName))
				return sName;

			StringBuilder sb = new StringBuilder(sName.Length + 1);
			if (!XmlConvert.IsStartNCNameChar(sName[0]) && sName[0] != ':')
				sb.Append('_');
			foreach (char c in sName)
				sb.Append(XmlConvert.IsNCNameChar(c) || c == ':' ? c : '_');
			return sb.ToString();
		}

		/// <summary>
		/// Escapes the text for an element's content or a double-quoted attribute value; null
		/// gives an empty string. Line ends and tabs are written as character references, so that
		/// they survive in attribute values too. Characters that XML cannot hold at all are left out.
		/// </summary>
		public static string parse(string sText)
		{
			if (string.IsNullOrEmpty(sText))
				return string.Empty;

			StringBuilder sb = new StringBuilder(sText.Length);
			for (int i = 0; i < sText.Length; i++)
			{
				char c = sText[i];
				switch (c)
				{
					case '&': sb.Append("&amp;"); break;
					case '<': sb.Append("&lt;"); break;
					case '>': sb.Append("&gt;"); break;
					case '"': sb.Append("&quot;"); break;
					case '\'': sb.Append("&apos;"); break;
					case '\r': sb.Append("&#xD;"); break;
					case '\n': sb.Append("&#xA;"); break;
					case '\t': sb.Append("&#x9;"); break;
					default:
						if (char.IsSurrogatePair(sText, i))
						{
							sb.Append(c).Append(sText[++i]);
						}
						else if (XmlConvert.IsXmlChar(c))
						{
							sb.Append(c);
						}
						break;
				}
			}
			return sb.ToString();
		}
	}
}
