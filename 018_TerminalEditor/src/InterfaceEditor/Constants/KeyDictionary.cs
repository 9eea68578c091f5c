	#region Usings
	#endregion
	
namespace InterfaceEditor.Constants
{
	/// <summary> 
	/// This class contains the constants for the dictionary file. For stand-alone application
	/// this class contains more constants.
	/// </summary>
	/// <remarks>
	/// - This class can be modified.
	/// </remarks>
	public class KeyDictionary
	{
        #region Constants

        //menu masks
        public const string SECTIONMENUEDGE = "MENUEDGE";

        /// <summary>
        /// Dictionary keys for the mask menu. They are used together with SECTIONMENUEDGE and must
        /// match the key names in the dictionary file exactly.
        /// </summary>
        public const string NEWMASK = "NEWMASK";

        /// <summary>
        /// One key for each mask type offered when a new mask is created: normal, alarm, SMS and
        /// printer.
        /// </summary>
        public const string MASKNORMAL = "MASKNORMAL";
        public const string MASKALARM = "MASKALARM";
        public const string MASKSMS = "MASKSMS";       
        public const string MASKPRINTER = "MASKPRINTER";

        //compiler
        public const string COMPILER = "COMPILER";

        //document connection read dictionary
        public const string ERRORCONNECTION = "ERRORCONNECTION";

        //laod module text
        public const string LOOP_RECURSIVE = "LOOP_RECURSIVE";
        
        //action model
        public const string ACTION = "ACTION";
        
        //command paste negate
        public const string PASTENEGATE = "PASTENEGATE";

		/// <summary>
		/// The section for the dictionary file about errors.
		/// </summary>
		public const string SECTION_ERROR = "Error";

		/// <summary>
		/// The key for the message that notifies that a component was not founded.
		/// </summary>
		public const string COMPONENT_NOT_FOUND = "componentnotfound";

		/// <summary>
		/// The key in the dictionary file for Error text message.
		/// </summary>
		public const string TXT_ERROR="Error";

		/// <summary>
		/// The key in the dictionary file for Warning text message.
		/// </summary>
		public const string TXT_WARNING="Warning";
		
		/// <summary>
		/// The key in the dictionary file for Information text message.
		/// </summary>
		public const string TXT_INFO="Information";

		/// <summary>
		/// The section for the dictionary file about questions.
		/// </summary>
		public const string TXT_QUESTION="Question";
		
		/// <summary>
		/// The name of the combolanguage in the dictionary file.
		/// </summary>
		public const string COMBOLANGUAGE="ComboLanguage";

		/// <summary>
		/// The name of all word.
		/// </summary>
		public const string ALL="All";

		/// <summary>
		/// The section for the placeholder.
		/// </summary>
		public const string PH_SECTION="Placeholder";
		
		/// <summary>
		/// The title of the dialog for the reconfirming the upgrade global placeholder.
		/// </summary>
		public const string PH_CONFIRM_UPGRADE_GLOBAL_TITLE="Confirm_upgrade_placeholder_global_title";
		
		/// <summary>
		/// The text of the dialog for reconfirming the private placeholder.
		/// </summary>
		public const string PH_CONFIRM_UPGRADE_GLOBAL_DESC="Confirm_upgrade_placeholder_global_desc";

        //dialog messages for placeholder
		/// <summary>
		/// The title of the dialog for confirming the operation of deleting a placeholder.
		/// </summary>
		public const string PH_CONFIRM_DELETING_PH_TITLE="Confirm_deleting_placeholder_title";
		
		/// <summary>
		/// The title of the dialog for confirming the operation of deleting a placeholder.
		/// </summary>
		public const string PH_CONFIRM_DELETING_PH_DESC="Confirm_deleting_placeholder_desc";

		/// <summary>
		/// The section in the dictinary for the strings for modal dialogs.
		/// </summary>
		public const string SECTION_DIALOG="DIALOG";
		
		/// <summary>
		/// The section in the dictionary for the string for the dialog for new field insertion.
		/// </summary>
		public const string SECTION_DIALOGINSERTFIELD="DialogInsertField";

        // description for text
		/// <summary>
		/// The title for the dialog for new field insertion.
		/// </summary>
		public const string TXT_DIALOGINSERTFIELD_TITLE="Title";
		
		/// <summary>
		/// The title for the window of the dialog for new field insertion.
		/// </summary>
		public const string TXT_DIALOGINSERTFIELD_TITLEWINDOW="TitleWindow";

		/// <summary>
		/// The text for the OK button.
		/// </summary>
		public const string TXT_DIALOGINSERTFIELD_OK="OK";
		
		/// <summary>
		/// The text for the Cancel button.
		/// </summary>
		public const string TXT_DIALOGINSERTFIELD_CANCEL="Cancel";
	
		/// <summary>
		/// The text for the New button.
		/// </summary>
		public const string TXT_DIALOGINSERTFIELD_NEW="New";
		
		/// <summary>
		/// The text for the Reset button.
		/// </summary>
		public const string TXT_DIALOGINSERTFIELD_RESET="Reset";

		/// <summary>
		/// The text for the Default button.
		/// </summary>
		public const string TXT_DIALOGINSERTFIELD_DEFAULT="Default";
		
		/// <summary>
		/// The text for the SpecialField button.
		/// </summary>
		public const string TXT_DIALOGINSERTFIELD_SPECIALFIELD="SpecField";
	
        /// <summary>
        /// The name of the group box
        /// </summary>
        public const string TXT_GROUPBY = "GroupBy";

		/// <summary>
		/// The name of the field name.
		/// </summary>
		public const string TXT_NAME_FIELD="Name";
		
		/// <summary>
		/// The name of the field direction.
		/// </summary>
		public const string TXT_DIRECTION_FIELD="Direction";

		/// <summary>
		/// The name of the field type.
		/// </summary>
		public const string TXT_TYPE_FIELD="Type";
		
		/// <summary>
		/// The name of the field format.
		/// </summary>
		public const string TXT_FORMAT_FIELD="Format";

		/// <summary>
		/// The name of the field Var_associated field.
		/// </summary>
		public const string TXT_FIELD_VAR_ASSOCIATED="Var_associated";
		
        /// <summary>
        /// The key for the legend title 
        /// </summary>
        public const string LEGEND = "Legend";

        /// <summary>
        /// The key for the translate user button
        /// </summary>
        public const string USER="User";

        /// <summary>
        /// The key for the button reset.
        /// </summary>
        public const string RESET="Reset";

        /// <summary>
        /// The key for the translate system button.
        /// </summary>
        public const string SYSTEM="System";

		/// <summary>
		/// The key in the dictionary for a generic error info.
		/// </summary>
		public const string TXT_ERR_MESS = "ErrMessDlgInsField";

        /// <summary>
        /// The key for the message that notifies that a component is only for application start
        /// </summary>
        public const string ONLYAPPLICATION_START = "OnlyApplicationStart";

        /// <summary>
        /// The key for the message that asks to select a controller
        /// </summary>
        public const string SELECT_CONTROLLER = "SelectController";

        /// <summary>
        /// The key of the dictionary for the message when a variable is no good..
        /// </summary>
        public const string VAR_NOGOOD = "VarNoGood";

        /// <summary>
        /// The key of the dictionary for the message when the user should delete the variable.
        /// </summary>
        public const string VAR_DELETE = "VarDelete";

        /// <summary>
        /// The key in the dictionary for the message that the user didn't select the
        /// field.
        /// </summary>
        public const string MESSAGE_MUSTSELECTFIELD = "MustSelectField";

        /// <summary>
        /// The key in the dictionary for the message that the user didn't select the
        /// variable.
        /// </summary>
        public const string MESSAGE_MUSTSELECTVAR = "MustSelectVar";

        /// <summary>
        /// The section in the dictionary for the general message.
        /// </summary>
        public const string SECTION_STD= "STANDARD";

        #endregion
	}
}
