using System;
using System.Text.RegularExpressions;
using ObjectStore.xml;

namespace ObjectStore.dictionary
{
	/// <summary>
	/// A dictionary of texts by section and key, read from XML:
	/// <code>
	/// &lt;dictionary name="SMDICTNAME"&gt;
	///   &lt;section name="FILEPERMISSIONS"&gt;
	///     &lt;item name="FP_TITLE" value="File permissions"&gt;
	///       &lt;translation&gt;&lt;lang code="it" value="Permessi"/&gt;&lt;/translation&gt;
	///     &lt;/item&gt;
	///   &lt;/section&gt;
	/// &lt;/dictionary&gt;
	/// </code>
	/// An item's text is its value attribute, or the value of its translation for the language
	/// (see LocalizationUtil). A text is asked for as "%SECTION.KEY%". Names compare without case.
	/// </summary>
	public class LocalizedDictionary
	{
		private const string NAME = "name";
		private const string SECTION = "section";
		private const string ITEM = "item";
		private const string VALUE = "value";

		private static readonly Regex ITEM_REFERENCE = new Regex(@"%([A-Za-z0-9_]+)\.([A-Za-z0-9_]+)%");

		private IXMLNode m_oDictionary;
		private string m_sLanguage;
		private bool m_bHasSpecifiedLanguage;
		private string m_sName;

		/// <summary>
		/// bHasSpecifiedLanguage: look for the items' translations into sLanguage.
		/// </summary>
		public LocalizedDictionary(IXMLNode oDictionary, string sLanguage, bool bHasSpecifiedLanguage)
		{
			m_oDictionary = oDictionary;
			m_sLanguage = sLanguage;
			m_bHasSpecifiedLanguage = bHasSpecifiedLanguage;
			m_sName = oDictionary.getAttribute(NAME, String.Empty);
		}

		/// <summary>
		/// Empty when the XML names none.
		/// </summary>
		public string Name
		{
			get { return m_sName; }
			set { m_sName = value; }
		}

		/// <summary>
		/// The text of "%SECTION.KEY%"; String.Empty when the dictionary has no such item. Any
		/// other text comes back as it is.
		/// </summary>
		public string GetCompleteItem(string sItem)
		{
			if (sItem == null)
				return null;
			Match m = ITEM_REFERENCE.Match(sItem);
			if (!m.Success || m.Length != sItem.Length)
				return sItem;
			return GetDefaultItem(m.Groups[1].Value, m.Groups[2].Value);
		}

		/// <summary>
		/// The text of the key in the section; String.Empty when there is none.
		/// </summary>
		public string GetDefaultItem(string sSection, string sKey)
		{
			string sText = lookup(m_sLanguage, sSection, sKey);
			return sText == null ? String.Empty : sText;
		}

		/// <summary>
		/// A copy of the XML whose texts and attribute values have each "%SECTION.KEY%" replaced
		/// by its text in sLanguage; a reference the dictionary does not hold stays as it is.
		/// </summary>
		public IXMLNode TranslateXML(string sLanguage, IXMLNode oXML)
		{
			IXMLNode oCopy = (IXMLNode)oXML.Clone();
			translate(sLanguage, oCopy);
			return oCopy;
		}

		private void translate(string sLanguage, IXMLNode oNode)
		{
			oNode.TextValue = translate(sLanguage, oNode.TextValue);
			foreach (string sAttribute in new System.Collections.Generic.List<string>(oNode.Attributes.Keys))
				oNode.setAttribute(sAttribute, translate(sLanguage, oNode.getAttribute(sAttribute)));
			for (int i = 0; i < oNode.size(); i++)
				translate(sLanguage, oNode.getNode(i));
		}

		private string translate(string sLanguage, string sText)
		{
			if (string.IsNullOrEmpty(sText) || sText.IndexOf('%') < 0)
				return sText;
			return ITEM_REFERENCE.Replace(sText, delegate(Match m)
			{
				string sFound = lookup(sLanguage, m.Groups[1].Value, m.Groups[2].Value);
				return sFound == null ? m.Value : sFound;
			});
		}

		/// <summary>
		/// Null when the item is missing.
		/// </summary>
		private string lookup(string sLanguage, string sSection, string sKey)
		{
			lock (m_oDictionary)
			{
				foreach (IXMLNode oSection in m_oDictionary.GetNodesEnumerator(SECTION))
				{
					if (!string.Equals(oSection.getAttribute(NAME), sSection, StringComparison.OrdinalIgnoreCase))
						continue;
					foreach (IXMLNode oItem in oSection.GetNodesEnumerator(ITEM))
					{
						if (string.Equals(oItem.getAttribute(NAME), sKey, StringComparison.OrdinalIgnoreCase))
							return new LocalizationUtil(sLanguage, m_bHasSpecifiedLanguage).getLocalizedText(oItem, VALUE);
					}
				}
			}
			return null;
		}
	}
}
