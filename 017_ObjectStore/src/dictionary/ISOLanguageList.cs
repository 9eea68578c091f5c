using System;
using System.Text;
using System.Collections;
using System.Globalization;

namespace ObjectStore.dictionary{
	
	/// <summary>
	/// Liste des langues disponibles pour l'utilisateur
	/// </summary>
	public class ISOLanguageList{
	
		private static Hashtable langLibrary;

		private static Hashtable encLibrary;
		
		/// <summary>
		/// Only neutral cultures such as "fr" are kept, never "fr-FR". Keys are upper-cased
		/// invariantly, so lookups must pass keys like "FR".
		/// </summary>
		static ISOLanguageList(){
			
			langLibrary = new Hashtable();

			encLibrary = new Hashtable();

			CultureInfo l_culture;

			Encoding l_encoding;

			CultureInfo[] l_cultures = CultureInfo.GetCultures(CultureTypes.AllCultures);

			for(int i = 0 ; i < l_cultures.Length ; i++){
				
				l_culture = l_cultures[i] ;
				
				if (l_culture.IsNeutralCulture){
					
					l_encoding = Encoding.GetEncoding(l_culture.TextInfo.ANSICodePage) ;
					
					langLibrary.Add( l_culture.Name.ToUpperInvariant()      , l_culture.NativeName + "  " + l_culture.EnglishName ) ;
					
					// Both tables share the same keys. Hashtable.Add throws on a duplicate key.
					encLibrary.Add(  l_culture.Name.ToUpperInvariant()       , l_encoding.HeaderName) ;
					
				}
			
			}
		
		}

		
		/// <summary>
		/// donne le nom de la langue en fonction sa clé
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		public static string GetLanguage(string key){

			// Returns null for an unknown key or one not in upper case.
			return langLibrary[key] as string ;

		}

		public static string GetEncodingFromLanguage(string key){

			return encLibrary[key] as string ;

		}


		/// <summary>
		/// défini si une clé est contenu
		/// </summary>
		public static bool ContainsKey(string key){

			return langLibrary.ContainsKey(key);
			
		}
		
		/// <summary>
		/// Retourne la liste des langues
		/// </summary>
		public static Hashtable LanguageList{
			
			get{
			
				// Returns a shallow copy, so callers cannot add to or remove from the shared
				// table.
				return langLibrary.Clone() as Hashtable ;
			
			}
			
		}

	}

}
