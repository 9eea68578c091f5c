using System;

namespace ObjectStore.factory
{

	/// <summary>
	/// Description résumée de ImplementationNotFoundException.
	/// </summary>	 
	[Serializable()]	
	public class ImplementationNotFoundException : SystemException{
			
		/// <summary>
		/// constructeur
		/// </summary>
		public ImplementationNotFoundException(String sMessage):base(sMessage){
			
		}
		
		/// <summary>
		/// constructeur
		/// </summary>
		public ImplementationNotFoundException():base(){
			
		}
	}
}
