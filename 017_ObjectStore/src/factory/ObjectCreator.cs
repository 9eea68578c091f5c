using System;

using ObjectStore.log;
using ObjectStore.configuration;

namespace ObjectStore.factory
{ 

	
	/// <summary>
	/// Classe permettant de créer des instances de classes récupérées dynamiquement
	/// </summary>
	public class ObjectCreator{

		/// <summary>
		/// Contructeur privée
		/// </summary>
		private ObjectCreator(){}
		
		/// <summary>
		/// retourne l'instance créée   
		/// </summary>
		public static object createObject(string sClassName , string sDefaulClassName){
			
			object objResult = null ;
			
			// When sClassName cannot be resolved or created, the error goes to Console.Error and
			// the default class is built instead. Errors from the default class propagate.
			try{
			
					// Chargement dynamique de la classe
					objResult = System.Activator.CreateInstance( System.Type.GetType(sClassName) ) ;
					
					// retourne
					return objResult ;
				
			}catch (Exception e){
			
				SupportClass.WriteStackTrace(e, Console.Error);
		
			}

			return System.Activator.CreateInstance( System.Type.GetType(sDefaulClassName) ) ;
		}
		
		/// <summary>
		/// retourne l'instance créée   
		/// </summary>
		public static object createObject(string sClassName){
			
			// No fallback: any failure to resolve or create the type propagates.
			return System.Activator.CreateInstance( System.Type.GetType(sClassName) ) ;
				
		}

		/// <summary>
		/// retourne l'instance créée à partir d'une propriété de fichier de configuration  
		/// </summary>
		public static object createObjectFromProperty(string sPropertyName, string sDefaulPropertyValue)
		{
            // The default value serves both as the property default and as the fallback class
            // name, so it must be a type name that Type.GetType can load.
            return createObject(ConfigLoader.findMainProperty(sPropertyName, sDefaulPropertyValue), sDefaulPropertyValue);
		}

	}
	
}
