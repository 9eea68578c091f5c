using System;
using System.Text;
using System.IO;
using System.Collections.Generic;

namespace ObjectStore.xml
{
	/// <summary>
	/// OffiDOC
	/// Description	: Contient les methodes par defaut d'edition d'un noeud XML
	/// </summary>
	public class XMLDefaultCustomFormatter : IXMLCustomFormatter
	{

		#region DéfinitionConstantes
	
		private const string TAG_BEGIN                    = "<" ;
				
		private const string TAG_END                      = ">" ;
				
		private const string TAG_END_NODE                 = "</" ;
				
		private const string EMPTY_SEP                    = " " ;
				
		private const string ATTRIBUTE_BEGIN              = "=\"" ;
				
		private const string ATTRIBUTE_END                = "\"" ;
		
		#endregion
		
		#region Constructeur
		
		public XMLDefaultCustomFormatter() 
		{
			
		}
		
		#endregion

		#region Méthodes publiques

		///<summary>
		/// Transforme le contenu d'un noeud XML en double chaine
		/// </summary>
		/// <param name="" >oXMLNode</param> 
		/// <param name="" >oBuffer</param> 
		public virtual void createString(IXMLNode oXMLNode , SimpleStringBuilder oBuffer)
		{
			
			createString( oXMLNode , oBuffer , true ) ;
			
		}

		///<summary>
		/// Transforme le contenu d'un noeud XML en double chaine
		/// </summary>
		/// <param name="" >oXMLNode</param> 
		/// <param name="" >oBuffer</param> 
		/// <param name="" >addXMLDef</param> 
		public virtual void createString(IXMLNode oXMLNode , SimpleStringBuilder oBuffer , bool addXMLDef)
		{

			// The declaration is written only when asked for. Children are always rendered with
			// false, so a document gets at most one declaration.
			if (addXMLDef) oBuffer.Append(oXMLNode.getXMLDefinitionString()) ;
				
			oBuffer.Append(TAG_BEGIN) ; 
						
			// The name is standardized once and reused for the closing tag, so the opening and
			// closing tags always match.
			string sNodeName = XMLTextCompliance.StandardizeNodeAndAttributesNames(oXMLNode.NodeName);
					
			oBuffer.Append(sNodeName) ; 
						
			if (oXMLNode.hasAttributes())
				
				foreach (KeyValuePair<String,String> entry in oXMLNode.Attributes)
					
				{
					oBuffer.Append(EMPTY_SEP);
					oBuffer.Append(XMLTextCompliance.StandardizeNodeAndAttributesNames(entry.Key));
					oBuffer.Append(ATTRIBUTE_BEGIN);
					// The value is always wrapped in double quotes, whatever parse returns.
					oBuffer.Append(XMLTextCompliance.parse(entry.Value));
					oBuffer.Append(ATTRIBUTE_END);
				}
						
			oBuffer.Append(TAG_END) ; 
						
			// The text is written before the children, so mixed content always comes out with the
			// text first.
			oBuffer.Append(XMLTextCompliance.parse(oXMLNode.TextValue));
					
			// Children are rendered through their own createStringBuffer with this formatter. An
			// override in a subclass therefore applies to the whole tree.
			if (0 < oXMLNode.size())
				
				for (int i = 0 ; i < oXMLNode.size() ; i ++)
					
					oXMLNode.getNode(i).createStringBuffer(this, oBuffer, false);
					
			// There is no self-closing form: an empty node named a gives "<a></a>".
			oBuffer.Append(TAG_END_NODE) ; 
						
			oBuffer.Append(sNodeName) ; 
							
			oBuffer.Append(TAG_END) ; 
						
		}
				

		///<summary>
		/// Transforme le contenu d'un noeud XML en chaine
		/// </summary>
		/// <param name="" >oXMLNode</param> 
		/// <param name="" >oBuffer</param> 
		public virtual void createString(IXMLNode oXMLNode , System.Text.StringBuilder oBuffer)
		{
			
			createString( oXMLNode , oBuffer , true ) ;

		}

		///<summary>
		/// Transforme le contenu d'un noeud XML en chaine
		/// </summary>
		/// <param name="" >oXMLNode</param> 
		/// <param name="" >oBuffer</param> 
		/// <param name="" >addXMLDef</param> 
		public virtual void createString(IXMLNode oXMLNode , System.Text.StringBuilder oBuffer , bool addXMLDef)
		{

			if (addXMLDef) oBuffer.Append(oXMLNode.getXMLDefinitionString()) ;
				
			oBuffer.Append(TAG_BEGIN) ; 
						
			string sNodeName = XMLTextCompliance.StandardizeNodeAndAttributesNames(oXMLNode.NodeName);
					
			oBuffer.Append(sNodeName) ; 
						
			if (oXMLNode.hasAttributes())
				
				foreach (KeyValuePair<String,String> entry in oXMLNode.Attributes)
					
				{
					oBuffer.Append(EMPTY_SEP);
					oBuffer.Append(XMLTextCompliance.StandardizeNodeAndAttributesNames(entry.Key));
					oBuffer.Append(ATTRIBUTE_BEGIN);
					oBuffer.Append(XMLTextCompliance.parse(entry.Value));
					oBuffer.Append(ATTRIBUTE_END);
				}
						
			oBuffer.Append(TAG_END) ; 
						
			oBuffer.Append(XMLTextCompliance.parse(oXMLNode.TextValue));
					
			if (0 < oXMLNode.size())
				
				for (int i = 0 ; i < oXMLNode.size() ; i ++)
					
					oXMLNode.getNode(i).createStringBuffer(this, oBuffer, false);
					
			oBuffer.Append(TAG_END_NODE) ; 
						
			oBuffer.Append(sNodeName) ; 

			oBuffer.Append(TAG_END) ; 
						
		}

		///<summary>
		/// Transforme le contenu d'un noeud XML en fichier
		/// </summary>
		/// <param name="" >oXMLNode</param> 
		/// <param name="" >oBuffer</param> 
		public virtual void createString(IXMLNode oXMLNode , System.IO.StreamWriter oBuffer)
		{
			
			createString( oXMLNode , oBuffer , true ) ;
			
		}

		///<summary>
		/// Transforme le contenu d'un noeud XML en fichier
		/// </summary>
		/// <param name="" >oXMLNode</param> 
		/// <param name="" >oBuffer</param> 
		/// <param name="" >addXMLDef</param> 
		public virtual void createString(IXMLNode oXMLNode , System.IO.StreamWriter oBuffer , bool addXMLDef)
		{

			if (addXMLDef) oBuffer.Write(oXMLNode.getXMLDefinitionString()) ;
				
			oBuffer.Write(TAG_BEGIN) ; 
						
			string sNodeName = XMLTextCompliance.StandardizeNodeAndAttributesNames(oXMLNode.NodeName);
					
			oBuffer.Write(sNodeName) ; 
						
			if (oXMLNode.hasAttributes())
				
				foreach (KeyValuePair<String,String> entry in oXMLNode.Attributes)
					
				{
					oBuffer.Write(EMPTY_SEP);
					oBuffer.Write(XMLTextCompliance.StandardizeNodeAndAttributesNames(entry.Key));
					oBuffer.Write(ATTRIBUTE_BEGIN);
					oBuffer.Write(XMLTextCompliance.parse(entry.Value));
					oBuffer.Write(ATTRIBUTE_END);
				}
						
			oBuffer.Write(TAG_END) ; 
						
			oBuffer.Write(XMLTextCompliance.parse(oXMLNode.TextValue));
					
			if (0 < oXMLNode.size())
				
				for (int i = 0 ; i < oXMLNode.size() ; i ++)
					
					oXMLNode.getNode(i).createStringBuffer(this, oBuffer, false);
					
			oBuffer.Write(TAG_END_NODE) ; 
						
			oBuffer.Write(sNodeName) ; 
							
			oBuffer.Write(TAG_END) ; 
						
		}
		#endregion

	}

}
