namespace ObjectStore.state
{
	/// <summary>
	/// IClipboardEnabled interface.
	/// </summary>
	public interface IClipboardEnabled
	{
		/// <summary>
		/// Summary description for Clipboard.
		/// </summary>
		CustomClipboard Clipboard
		{
			// Write-only; the clipboard is handed in by the owner and used by Copy, Cut and Paste.
			set;
		}
		/// <summary>
		/// Summary description for Copy.
		/// </summary>
		void Copy(int index);
		/// <summary>
		/// Summary description for Copy.
		/// </summary>
		void Copy(System.Collections.ICollection items);
		/// <summary>
		/// Summary description for Cut.
		/// </summary>
		void Cut(int index);   
		/// <summary>
		/// Summary description for Cut.
		/// </summary>
		void Cut(System.Collections.ICollection items);
		/// <summary>
		/// Summary description for Paste.
		/// </summary>
		void Paste(System.Collections.ICollection items);   
		/// <summary>
		/// Summary description for Paste.
		/// </summary>
		void Paste(IDescriptableItemState item); 
	}
}
