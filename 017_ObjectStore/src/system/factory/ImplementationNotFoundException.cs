using System;

namespace ObjectStore.system.factory
{
	/// <summary>Exception raised when an implementation is not found</summary>
	/// <seealso cref="Serializable"></seealso>
	[Serializable()]
	public class ImplementationNotFoundException : SystemException
	{
		/// <summary>
		/// Derives from SystemException; the parameterless constructor keeps the base default
		/// message.
		/// </summary>
		public ImplementationNotFoundException(string sMessage)
			: base(sMessage)
		{
		}

		public ImplementationNotFoundException()
		{
		}
	}
}
