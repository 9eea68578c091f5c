using System;
using ObjectStore.xml;

namespace ObjectStore.dictionary
{
	/// <summary>
	/// Utility for localization of item values (name, description)
	/// </summary>
	public class LocalizationUtil
	{
		public static readonly string DEFAULT_LANGUAGE = "defaultlang";
		public static readonly string UNSPECIFIED_LANGUAGE_ITEM = "?";
		public static readonly string TRANSLATION_ITEM = "translation";
		public static readonly string LANGUAGE_ITEM = "lang";
		public static readonly string LANGUAGE_ID = "code";

		/// <summary>
		/// The language whose localized values are looked up
		/// </summary>
		private string m_sLanguage = "";

		/// <summary>
		/// Flag to check if the developer has given a specific language to use, or
		/// should the application guess the language (if any)
		/// </summary>
		private bool m_bHasSpecifiedLanguage = false;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="sLanguage">The language of the system ("en_EN", "nb_NO", etc - see thread.CurrentThread.CurrentUICulture</param>
		/// <param name="bHasSpecifiedLanguage">Flag to indicate if a specific language is available in the dictionary - if not, choose the default item instead</param>
		public LocalizationUtil(string sLanguage, bool bHasSpecifiedLanguage)
		{
			m_sLanguage = sLanguage;
			m_bHasSpecifiedLanguage = bHasSpecifiedLanguage;
		}


		/// <summary>
		/// Try to locate the attribute for the correct language (with backup to non-localized item). LOCK the oNode object for exclusive access.
		/// </summary>
		/// <param name="oNode">The node to search</param>
		/// <param name="sAttributeName">The attribute name to return the value of</param>
		/// <returns></returns>
		public string getLocalizedText(IXMLNode oNode, string sAttributeName)
		{
			// The node instance itself is the lock, so every caller that walks the same node
			// serialises on it.
			lock (oNode)
			{
				// Get the regular attribute value
				string sValue = getAttributeText(oNode, sAttributeName);

				// No specified language? Quit searching other places
				if (!m_bHasSpecifiedLanguage) return sValue;

				// Does this node has a translation node?
				if (oNode.hasNode(TRANSLATION_ITEM))
				{
					// Yeah it does!
					IXMLNode oTranslationNode = oNode.getNode(TRANSLATION_ITEM);

					// Iterate all language nodes to see if one matches the language we want
					for (int i = 0; i < oTranslationNode.size(); i++)
					{
						// Child elements that are not named "lang" are skipped.
						IXMLNode oLanguageNode = oTranslationNode.getNode(i);
						if (oLanguageNode.NodeName.Equals(LANGUAGE_ITEM)) // .LANG
						{
							// Is this the specified language we want?
							if (oLanguageNode.hasAttribute(LANGUAGE_ID)) // .LANG[@code]
							{
								// Yes, this is indeed a language item (any item is valid, its all under the .TRANSLATION branch of the DOM)
								if (oLanguageNode.getAttribute(LANGUAGE_ID).Equals(m_sLanguage))
								{
									// Found the matching language! Return the attribute value of this node
									if (oLanguageNode.hasAttribute(sAttributeName))
									{
										// Okay, return this attribute, if its found (and not empty)
										string sOutput = oLanguageNode.getAttribute(sAttributeName);
										// An empty translated value falls through, so the search
										// continues and ends on the untranslated value.
										if (!sOutput.Equals("")) return sOutput;
									}
								}
							}
						}
					}
				}
				// no translation node, no value, return unspecified item
				return sValue;
			}
		}

		/// <summary>
		/// Tries to get the value of the specified attribute, or returns an unspecified item if the attribute is not valid
		/// </summary>
		/// <param name="oNode"></param>
		/// <param name="sAttributeName"></param>
		/// <returns></returns>
		public string getAttributeText(IXMLNode oNode, string sAttributeName)
		{
			// Check if the attribute is valid
			if (oNode.hasAttribute(sAttributeName))
			{
				// Ok, return either the value from attribute, or the UNSPECIFIED_LANGUAGE_ITEM
				string sOutput = oNode.getAttribute(sAttributeName);

				// Has something been set? If not, return the UNSPECIFIED_LANGUAGE_ITEM
				if (sOutput != null && !sOutput.Trim().Equals("")) return sOutput;

				// No, return the UNSPECIFIED_LANGUAGE_ITEM
				return UNSPECIFIED_LANGUAGE_ITEM;
			}

			// No, unknown attribute, return the UNSPECIFIED_LANGUAGE_ITEM
			return UNSPECIFIED_LANGUAGE_ITEM;
		}
	}
}
