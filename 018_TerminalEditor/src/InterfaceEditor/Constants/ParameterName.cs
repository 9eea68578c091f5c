#region Usings


#endregion

namespace InterfaceEditor.Constants
{
	#region ParameterName
	/// <summary>
	/// This class contains the constants for the parameters used during the communication 
	/// with the properties manager.
	/// </summary>
	/// <remarks>
	/// - This class can be modified.
	/// </remarks>
	public class ParameterName
	{
		#region Constants
		/// <summary>
		/// The parameter that represents the inner name of the object, for example 
		/// the OT_SARA_MASK, then it contains a string.
		/// </summary>
		public const string TYPE="TYPE";

        /// <summary> 
        /// The parameter that contains the name of the object. 
        /// </summary> 
        public const string NAME = "NAME";

        //REALNAME contains the effective graphical name without translation. 
        //This parameter is need to perform the automatic translation in main window.
        public const string REALNAME = "REALNAME";

		/// <summary>
		/// The parameter that contains an identification text for the object.
		/// </summary>
		public const string DESCRIPTION="DESCRIPTION";

		/// <summary>
		/// The parameter that contains the identification text for the object
		/// that is stored in the languages dictionaries.
		/// </summary>
		public const string DESCRIPTIONDICTIONARY="DESCRIPTIONDICTIONARY";

		/// <summary>
		/// The parameter that contains the image to use as background for the mask.
		/// </summary>
		public const string BACKGROUND="BACKGROUND";

        /// <summary>
        /// The parameter that contains the image's name.
        /// </summary>
        public const string IMAGENAME = "IMAGENAME";

		/// <summary>
		/// The parameter that contains the key for the characteristics of the line in the dictionary file.
		/// </summary>
		public const string COORDINATE="COORDINATE";

		/// <summary>
		/// The parameter that contains the key for the characteristics of the loop in the dictionary file.
		/// </summary>
		public const string DIAMETERLOOP="DIAMETERLOOP";

        /// <summary>
		/// The parameter that tells if is or not a logical element.
		/// </summary>
        public const string ISLOGICALELEMENT = "ISLOGICALELEMENT";

        /// <summary>
        /// The parameter that contains the dictionary local placeholder associated to the object.
        /// </summary>
		public const string DICTIONARYPLACEHOLDERLOCAL="DICTIONARYPLACEHOLDERLOCAL";

		/// <summary>
		/// The parameter that contains the dictionary global placeholder associated to the object.
		/// </summary>
		public const string DICTIONARYPLACEHOLDERGLOBAL="DICTIONARYPLACEHOLDERGLOBAL";

		/// <summary>
		/// The parameter that contains the dictionary code associated to the object.
		/// </summary>
		public const string DICTIONARYCODE="DICTIONARYCODE";

		/// <summary>
		/// The parameter that contains the width of the object.
		/// </summary>
		public const string WIDTH="WIDTH";

		/// <summary>
		/// The parameter that contains the height of the object.
		/// </summary>
		public const string HEIGHT="HEIGHT";

		/// <summary>
		/// The parameter that contains the height of the object when is in collapse mode.
		/// </summary>
		public const string HEIGHTCOLLAPSE="HEIGHTCOLLAPSE";

		/// <summary>
		/// The parameter that contains the curveness of the rectangle of the mask.
		/// </summary>
		public const string MASKCURVE="MASKCURVE";

		/// <summary>
		/// The parameter that contains the index of the mask in the list.
		/// </summary>
		public const string MASKINDEX="MASKINDEX";

        /// <summary>
        /// The parameter that the object has been imported with the logical/physical feature; if is true the object is physical, else is logical.
        /// </summary>
        public const string MASK_PHYSICAL = "MASKPHYSICAL";
        
        /// <summary>
        /// The parameter that contains a list of masks physics associated to a mask default.
        /// </summary>
        public const string LISTMASKPHYSICS = "LISTMASKPHYSICS";

        /// <summary>
        /// The parameter that contains a reference to the item of the objectlist.
        /// </summary>
		public const string ITEMREFERENCE="ITEMREFERENCE";

        /// <summary>
        /// The parameter that if is true identifies the object is been imported.
        /// </summary>
        public const string IMPORTED = "IMPORTED";

        /// <summary>
        /// The parameter that identifies the language of the object is been imported.
        /// </summary>
        public const string LANG = "LANG";

		/// <summary>
		/// The name of the property of modified engineering.
		/// </summary>
		public const string PROPERTY_OT="DictionaryPropertyOT";
		
		/// <summary>
		/// The name of the field of the variable masks for enable.
		/// </summary>
		public const string ENABLE="Enable";
		
		/// <summary>
		/// The name of the field of the variable masks for signal alarm.
		/// </summary>
		public const string SIGNALALARMVARIABLE="SignalAlarmVariable";
		
		/// <summary>
		/// The name of the field of the variable masks for signal alarm memory.
		/// </summary>
		public const string SIGNALALARMMEMORYVARIABLE="SignalAlarmMemoryVariable";
		
		/// <summary>
		/// The name of the field of the variable masks for asset bool.
		/// </summary>
		public const string ASSBOOL="AssBool";
		
		/// <summary>
		/// The name of the field of the variable masks for asset int.
		/// </summary>
		public const string ASSINT="AssInt";

        /// <summary>
        /// The name of the field of the variable masks for assset int (new naming for characteristic list).
        /// </summary>
        public const string REFERTO = "ReferTo";
		
		/// <summary>
		/// The name of the field of the variable masks for fieldmaskot list.
		/// </summary>
		public const string LISTFIELDMASKOT="ListFieldMaskOT";
		
		/// <summary>
		/// The name of the field of the variable masks for display mode font code.
		/// </summary>
		public const string DISPMODEFONTCODE="DispModeFontCode";
		
		/// <summary>
		/// The name of the field of the variable masks for display mode zoom code.
		/// </summary>
		public const string DISPMODEZOOMCODE="DispModeZoomCode";
		
		/// <summary>
		/// The name of the field of the variable masks for log graph.
		/// </summary>
		public const string LOGGRAPHMASK="LogGraphMaskOT";
		
		/// <summary>
		/// The name of the field of the variable masks for graph.
		/// </summary>
		public const string GRAPHMASK="GraphMaskOT";
		
		/// <summary>
		/// The name of the field of the connection masks for start connection.
		/// </summary>
		public const string STARTCONNECTION="startconnection";
		
		/// <summary>
		/// The name of the field of the connection masks for end connection.
		/// </summary>
		public const string ENDCONNECTION="endconnection";

		/// <summary>
		/// The name of the field of the connection masks for enabling the insertion of a loop from the terminal.
		/// </summary>
		public const string ENABLEDRAGISTRUCTION="ENABLEDRAGISTRUCTION";

        /// <summary>
        /// The name of the field of the connection masks for path disable.
        /// </summary>
        public const string PATHDISABLE = "PathDisableOT";

		/// <summary>
		/// The name of the field of the mask for list user text.
		/// </summary>
		public const string LISTUSERTXT = "ListUsetxtOT";
		
		/// <summary>
		/// The parameter that save a reference to the terminal where the document object belong.
		/// </summary>
		public const string TERMINALREFERENCE = "TERMINALREFERENCE";

		/// <summary>
		/// The parameter that save a reference to the project where the terminal object belong.
		/// </summary>
		public const string PROJECTREFERENCE = "PROJECTREFERENCE";
		
		/// <summary>
		/// The parameter to activate the begin from cursor.
		/// </summary>
		public const string BEGINFROMCURSOR = "BeginFromCursorOT";

        /// <summary>
        /// The parameter for the variables of function for ULIM
        /// </summary>
        public const string FUNZVAR = "FunctionsVariables";

        /// <summary>
        /// The parameter for the variables of icon for ULIM
        /// </summary>
        public const string ICONVAR = "IconsVariables";

        /// <summary>
        /// The parameter with value true if the document is alarm type for ULIM
        /// </summary>
        public const string ALARMVAR = "AlarmsVariables";

        /// <summary>
        /// The parameter with value true if the document is scheduler type for ULIM
        /// </summary>
        public const string SCHVAR = "SchedulerVariables";

        /// <summary>
        /// The parameter with value true if the document is parameter type for ULIM
        /// </summary>
        public const string PARVAR = "ParameterVariables";

        /// <summary>
        /// Property key for the position type, given in mixed case like the field names above
        /// rather than in the upper-case form of the object parameters.
        /// </summary>
        public const string TYPEPOSITION = "TypePosition";

        /// <summary>
        /// Property key for the macro block reference. Lookups must use this exact text.
        /// </summary>
        public const string MACROBLOCKREFERENCE = "MacroBlockReference";

		#endregion
    }
    #endregion

    #region Dialog
    /// <summary>
    /// This class contains the constants for the parameters used during the dialog.
    /// </summary>
    /// <remarks>
    /// - This class can be modified.
    /// </remarks>
    public class Dialog
    {
        #region Constants
        // Keys
        /// <summary>
        /// The section of the dictionary file that contains the keys for the dialog.
        /// </summary>
        public const string SECTION = "DIALOG";

        /// <summary>
        /// The key to check if the mask that is deleted has connections.
        /// </summary>
        public const string CONFIRMDELETECONNECTEDMASK = "CONFIRMDELETECONNECTEDMASK";

        /// <summary>
        /// The key to check if the title of dialog to check if the mask that is deleted has connections.
        /// </summary>
        public const string TITLECONFIRMDELETECONNECTEDMASK = "TITLECONFIRMDELETECONNECTEDMASK";
        #endregion
    }
    #endregion

    #region NameMenuItem
    /// <summary>
    /// This class contains the constants for the parameters used to perform the translation 
    /// for the popup menu.
    /// </summary>
    /// <remarks>
    /// - This class can be modified.
    /// </remarks>
    public class NameMenuItem
    {
        #region Constants
        // Notes
        /// <summary>
        /// The name of the popup menu.
        /// </summary>
        public const string NAMEPOPUPMENUDOC = "MaskPopupMenuDoc";	// name of the popup menu
        #endregion
    }
    #endregion

    /// <summary>
    /// Constants used for language management
    /// </summary>
    public class LanguagePrefix
    {
        #region consts
        //# version of MASK
        public const string VERSION = "V";
        
        //# version 1.0
        public const string VERSION_1_0 = "1.0";

        //# version 2.0
        public const string VERSIONTWO = "2";

        //# version 2.1
        public const string VERSIONTWO_POINT_ONE = "2.1";

        //# version 2.100
        public const string VERSIONTWOHUNDRED = "2.100";


        //# last version of language file for MASK
        public const string LASTVERSIONMASK = VERSIONTWOHUNDRED;

        //# default language of the file
        public const string LANGUAGEALL = "*";

        //# default language node of the file
        public const string NODENAME_LANGUAGE = "Language";

        //# default ATTRIBUTE_LANGUAGE
        public const string ATTRIBUTE_LANGUAGE = "Name";

        //# default UNIQUE_ID 
        public const string UNIQUE_ID = "UniqueID";

        #endregion
    }
}
