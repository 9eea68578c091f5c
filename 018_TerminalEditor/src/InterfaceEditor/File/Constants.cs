	#region Usings
	#endregion
	
namespace InterfaceEditor.File
{
	/// <summary> 
	/// This class contains the constants for the File operation.
	/// </summary>
	/// <remarks>
	/// - This class can be modified.
	/// </remarks>
	public class Constants
	{
		#region Constants
		/// <summary>
		/// The title of Image dialog.
		/// </summary>
		public const string IMG_DIALOG_title = "%FILE.IMG_DIALOG_title%";

		/// <summary>
		/// The filter of Image dialog.
		/// </summary>
		public const string IMG_DIALOG_filter = "%FILE.IMG_DIALOG_filter%";

		/// <summary>
		/// The title of Open dialog.
		/// </summary>
		public const string OPEN_DIALOG_title = "%FILE.OPEN_DIALOG_title%";

		/// <summary>
		/// The filter of Open dialog. 
		/// </summary> 
        public const string OPEN_DIALOG_filter = "%FILE.OPEN_DIALOG_filter%";

		/// <summary>
		/// The title of Save dialog.
		/// </summary>
		public const string SAVE_DIALOG_title = "%FILE.SAVE_DIALOG_title%";
				
		/// <summary>
		/// The filter of Save dialog.
		/// </summary>
		public const string SAVE_DIALOG_filter = "%FILE.SAVE_DIALOG_filter%";

		/// <summary>
		/// The title of Close dialog.
		/// </summary>
		public const string CLOSE_DIALOG_CAPTION = "%FILE.CLOSE_DIALOG_caption%";

		/// <summary>
		/// The text of Close dialog.
		/// </summary>
		public const string CLOSE_DIALOG_TEXT = "%FILE.CLOSE_DIALOG_text%";
		#endregion
	}
}
