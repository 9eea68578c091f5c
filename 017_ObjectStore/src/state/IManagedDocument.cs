/*
 * Contract for an application-managed document: its type and name, file name, modified flag and
 * item reference, plus a close handshake whose status flags can be reset.
 */
using ObjectStore.xml;

namespace ObjectStore.state
{
	/// <summary>
	/// IManagedDocument interface.
	/// </summary>
	public interface IManagedDocument
	{
		int DocType
		{
			get;
		}
		string DocName
		{
			get;
		}
		bool Modified
		{
			get;set;
		}
		string FileName
		{
			get;set;
		}
		GenericItemReference ItemReference
		{
			get;set;
		}
		/// <summary>
		/// Summary description for ApplicativeClose.
		/// </summary>
		bool ApplicativeClose(bool onClose);
		bool IsOnClose
		{
			get;
		}
		bool IsOnCancelClose
		{
			get;
		}
		void ResetClosingStatus();

	}
}
