/*
 * Gathers the program's shared literal values in one type, so that components use the same keys,
 * file names and codes without retyping them. Nearly every member is a compile-time constant:
 * upper-case string identifiers, a few mixed-case ones, file names and extensions, Step-prefixed
 * identifiers, percent-delimited text tokens, and a series of integer result codes with zero as
 * success and negatives below it. Only two members, PARAMS and PARAM, are mutable static fields.
 * Nothing here runs or holds instance state, so there is no call order; callers read members
 * through the type name. Several members share a value, which matters wherever values rather than
 * names are compared or used as keys.
 */
using System;

namespace BusinessEngine
{
#region CLASS Constants
	/// <summary>
	/// Holds only constants, two static fields and an empty constructor. Const members are
	/// implicitly static in C#, so they are read as Constants.NAME, and an instance gives access to
	/// nothing extra. The class is neither static nor sealed, so it can still be instantiated or
	/// derived from, and neither changes any of these values.
	/// </summary>
	public class Constants
	{
		#region ENUMS

		/// <summary>
		/// Unlike the rest of the class, these two are mutable static fields, not constants. Any
		/// code can reassign them, and every later reader in the process sees the new value.
		/// Because they are not constant, they cannot appear as case labels in a switch or as
		/// attribute arguments, and they are read at run time rather than copied into callers when
		/// those callers compile.
		/// </summary>
		public static string PARAMS	= "PS";
		public static string PARAM		= "P";

		#endregion

		/// <summary>
		/// From here on the members are const, and the C# compiler copies a const value into every
		/// assembly that references it. A changed value here reaches other assemblies only after
		/// they are rebuilt; until then they keep comparing against the old literal.
		/// </summary>
		public const string ST_PLUGIN_NAME											= "STEditor";
		public const string ST_CORE_LIB_NAME										= "Core_ST";
		public const string ST_CALL_NAME											= "St_Call";
		/// <summary>
		/// The two page extensions carry their leading dot. They can be compared directly against
		/// the result of Path.GetExtension or appended to a bare file name; for example "Main" +
		/// PAGE_ST_EXTENSION gives "Main.st".
		/// </summary>
		public const string PAGE_ST_EXTENSION										= ".st";
		public const string PAGE_ST_INFO_EXTENSION									= ".stinfo";
		/// <summary>
		/// SUBROUTINE_ST uses an underscore where SUBROUTINE_ST_FOR_USER uses a space, so the two
		/// never compare equal. SUBRUTINE_ST further down holds exactly the same text as
		/// SUBROUTINE_ST.
		/// </summary>
		public const string SUBROUTINE_ST											= "Subroutine_ST";
		public const string SUBROUTINE_ST_FOR_USER									= "Subroutine ST";
		/// <summary>
		/// These two are whole file names ending in .tmp, not extensions or keys, so they are
		/// joined onto a directory as they stand.
		/// </summary>
		public const string ST_VV_XML_TMP											= "STVV.tmp";
		public const string ST_OUT_XML_TMP											= "STXML.tmp";
		/// <summary>
		/// Ends in the same ".st" as PAGE_ST_EXTENSION, so Path.GetExtension(ST_SYS_LIBRARY)
		/// returns ".st". Any filter that selects files by that extension alone also picks up this
		/// name, and telling it apart takes a comparison on the full file name.
		/// </summary>
		public const string ST_SYS_LIBRARY											= "library.st";

		/// <summary>
		/// PROP_MIG_GLO_BEGIN_FROM_MASK holds the same value as PARAM_BEGIN_FROM_MASK later in the
		/// class. Wherever the string is what gets compared, the two names are interchangeable.
		/// </summary>
		public const string PROP_MIG_GLO_ASSBOOL									= "ASSBOOL";
		public const string PROP_MIG_GLO_ASSINT										= "ASSINT";
		public const string PROP_MIG_GLO_RESIDENTFONT								= "RESIDENTFONT";
		public const string PROP_MIG_GLO_BEGIN_FROM_MASK							= "BEGIN_FROM_MASK";
		public const string PROP_MIG_GLO_ENABLE										= "ENABLE";
		public const string PROP_MIG_GLO_GLOBALKEY									= "GLOBALKEY";
		/// <summary>
		/// "BEGIN_FROM" is a prefix of PROP_MIG_GLO_BEGIN_FROM_MASK's "BEGIN_FROM_MASK", so a
		/// StartsWith test for this value also matches that longer key. Only whole-string equality
		/// keeps the two apart.
		/// </summary>
		public const string PROP_MIG_BEGIN_FROM										= "BEGIN_FROM";
		public const string PROP_MIG_STRING											= "STRING";
		public const string PROP_MIG_DISPMODE										= "DISPMODE";
		/// <summary>
		/// "USE_FIELD" is likewise a prefix of PROP_MIG_USE_FIELD_STORED's "USE_FIELD_STORED";
		/// partial matching on either one catches both.
		/// </summary>
		public const string PROP_MIG_USE_FIELD										= "USE_FIELD";
		public const string PROP_MIG_SIGNAL											= "SIGNAL";
		public const string PROP_MIG_REFER_TO										= "REFER_TO";
		public const string PROP_MIG_TXT											= "TXT";
		public const string PROP_MIG_USE_TXT										= "USE_TXT";
		public const string PROP_MIG_USE_TOUCH_SCHEMA								= "USE_TOUCH_SCHEMA";
		public const string PROP_MIG_USE_FIELD_STORED								= "USE_FIELD_STORED";
		public const string PROP_MIG_BACKGROUND										= "BACKGROUND";
		public const string PROP_MIG_DEFAULT_MASK_PROP								= "DEFAULT_MASK_PROP";
		/// <summary>
		/// PROP_MIG_RECTANGLE and PROP_MIG_LINE share their values with PARAM_RECTANGLE and
		/// PARAM_LINE further down. A collection keyed by these strings holds one entry for each
		/// pair, not two.
		/// </summary>
		public const string PROP_MIG_RECTANGLE										= "RECTANGLE";
		public const string PROP_MIG_LINE											= "LINE";
		/// <summary>
		/// The three PLACE members put PLACE last in their values, while the matching ORDER members
		/// below put it right after ORDER_. Building an order key by prefixing therefore fails for
		/// these three: "ORDER_" + PROP_MIG_PLACE_IMAGE gives "ORDER_IMAGE_PLACE", not the
		/// "ORDER_PLACE_IMAGE" held by PROP_MIG_ORDER_PLACE_IMAGE.
		/// </summary>
		public const string PROP_MIG_PLACE_IMAGE									= "IMAGE_PLACE";
		public const string PROP_MIG_PLACE_ANIMATION								= "ANIMATION_PLACE";
		public const string PROP_MIG_PLACE_TOUCH_KEY								= "TOUCH_KEY_PLACE";
		/// <summary>
		/// For the non-PLACE members, each ORDER value is exactly "ORDER_" followed by the base
		/// value; for example "ORDER_" + PROP_MIG_USE_FIELD equals PROP_MIG_ORDER_USE_FIELD.
		/// Reading the ORDER constants directly gives the right key in every case, the PLACE ones
		/// included.
		/// </summary>
		public const string PROP_MIG_ORDER_USE_FIELD								= "ORDER_USE_FIELD";
		public const string PROP_MIG_ORDER_USE_FIELD_STORED							= "ORDER_USE_FIELD_STORED";
		public const string PROP_MIG_ORDER_TXT										= "ORDER_TXT";
		public const string PROP_MIG_ORDER_BACKGROUND								= "ORDER_BACKGROUND";
		public const string PROP_MIG_ORDER_PLACE_ANIMATION							= "ORDER_PLACE_ANIMATION";
		public const string PROP_MIG_ORDER_PLACE_IMAGE								= "ORDER_PLACE_IMAGE";
		public const string PROP_MIG_ORDER_RECTANGLE								= "ORDER_RECTANGLE";
		public const string PROP_MIG_ORDER_LINE										= "ORDER_LINE";
		public const string PROP_MIG_ORDER_PLACE_TOUCH_KEY							= "ORDER_PLACE_TOUCH_KEY";

		/// <summary>
		/// PARAM_GK_CODE holds the same text as PARAM_MCODE, and PARAM_GK_VARIABLE the same as
		/// PARAM_VARIABLE and ENTITY_VARIABLE. Used against the same collection, these names
		/// resolve to one key.
		/// </summary>
		public const string PARAM_GK_KEYCODE										= "KEYCODE";
		public const string PARAM_GK_CODE											= "CODE";
		public const string PARAM_GK_VARIABLE										= "VARIABLE";

		/// <summary>
		/// Apart from PATHDISABLE, these values are in mixed case, such as "DataType" and
		/// "FractionalDigits". String equality and default dictionary lookups in .NET are
		/// case-sensitive, so PARAM_DATATYPE's "DATATYPE" is a different key from
		/// PROP_FLD_DATATYPE.
		/// </summary>
		public const string PROP_FLD_PATHDISABLE									= "PATHDISABLE";
		public const string PROP_FLD_DATATYPE										= "DataType";
		public const string PROP_FLD_DIRECTION										= "Direction";
		public const string PROP_FLD_FRACT_DIGITS									= "FractionalDigits";
		public const string PROP_FLD_INT_DIGITS										= "IntegralDigits";
		public const string PROP_FLD_SIGNED											= "Signed";
		public const string PROP_FLD_TEXT											= "Text";

		/// <summary>
		/// PARAM_WTYPE and PARAM_MTYPE both hold "TYPE", and PARAM_WNAME holds the same "NAME" as
		/// PARAM_NAME. The W and M letters appear only in the member names, so they do not keep
		/// these keys apart in a shared collection.
		/// </summary>
		public const string PARAM_WNAME												= "NAME";
		public const string PARAM_WREF												= "REF";
		public const string PARAM_WTYPE												= "TYPE";
		public const string PARAM_MPOS												= "POS";
		public const string PARAM_MROW												= "ROW";
		public const string PARAM_MCOL												= "COL";
		public const string PARAM_MINDENT											= "INDENT";
		public const string PARAM_MRGB												= "RGB";
		public const string PARAM_MTYPE												= "TYPE";
		public const string PARAM_MLANGUAGE											= "LANGUAGE";
		public const string PARAM_MPROPERTY											= "PROPERTY";
		public const string PARAM_MCODE												= "CODE";

		public const string PROPM_SHOW_GENERIC_GRAPH								= "SHOW_GENERIC_GRAPH";
		public const string PROPM_SHOW_LOG_GRAPH									= "SHOW_LOG_GRAPH";

		/// <summary>
		/// The four geometry keys differ only in their last segment: LOC_X, LOC_Y, SIZE_H and
		/// SIZE_W. PROP_PLACE_TOUCH_KEY holds "PLACE_TOUCH_KEY", which is not equal to
		/// PROP_MIG_PLACE_TOUCH_KEY's "TOUCH_KEY_PLACE".
		/// </summary>
		public const string PROP_TOUCHKEY_LOC_X										= "TOUCHKEY_LOC_X";
		public const string PROP_TOUCHKEY_LOC_Y										= "TOUCHKEY_LOC_Y";
		public const string PROP_TOUCHKEY_SIZE_H									= "TOUCHKEY_SIZE_H";
		public const string PROP_TOUCHKEY_SIZE_W									= "TOUCHKEY_SIZE_W";
		public const string PROP_PLACE_TOUCH_KEY									= "PLACE_TOUCH_KEY";
		public const string PROP_TOUCHKEY_RES_NORM									= "TOUCHKEY_RES_NORM";
		public const string PROP_TOUCHKEY_RES_PRESS									= "TOUCHKEY_RES_PRESS";
		/// <summary>
		/// PROP_TOUCHKEY_KEY is just "KEY" and PROP_TOUCHKEY_ISPRESS is "ISPRESSED". Unlike the
		/// keys above them, neither carries a TOUCHKEY prefix in its value.
		/// </summary>
		public const string PROP_TOUCHKEY_KEY										= "KEY";
		public const string PROP_TOUCHKEY_ISPRESS									= "ISPRESSED";

		/// <summary>
		/// The value is mixed case, "RefMacroBlock", unlike the upper-case PARAM_ values around it,
		/// so it has to be matched with that exact casing.
		/// </summary>
		public const string PARAM_MBK_ATTRIB										= "RefMacroBlock";
		public const string PARAM_ENTITY											= "ENTITY";
		public const string PARAM_PRINTER_SETTING									= "PRINTER_SETTING";
		public const string PARAM_CALL_CHANGEPROPERTY_NEUTRAL						= "CALL_CHANGEPROPERTY_NEUTRAL";
		public const string PARAM_OTHER_PARAM_ACTION								= "OTHER_PARAM_ACTION";
		/// <summary>
		/// These three use underscores, as in "PROPERTY_NAME". PROPERTY_NAME and PROPERTY_VALUE
		/// further down hold "PROPERTYNAME" and "PROPERTYVALUE" instead, so the pairs look alike
		/// but are distinct keys.
		/// </summary>
		public const string PARAM_PROPERTY_NAME										= "PROPERTY_NAME";
		public const string PARAM_PROPERTY_VALUE									= "PROPERTY_VALUE";
		public const string PARAM_PROPERTY_INDEX									= "PROPERTY_INDEX";
		public const string PARAM_FORCE_VISIBLE_ROW									= "FORCE_VISIBLE_ROW";
		public const string PARAM_WORKSHEET_REFERENCE								= "WORKSHEETREFERENCE";
		public const string PARAM_DICTIONARY_MASK									= "DICTIONARY_MASK";
		public const string PARAM_DICTIONARY_LOOP									= "DICTIONARY_LOOP";
		public const string PARAM_REQUEST_DICTIONARY_MASK_LOOP						= "REQUEST_DICTIONARY_MASK_LOOP";
		public const string PARAM_OBJ_TOSHOW_PROPERTY								= "OBJTOSHOWPROPERTY";
		public const string PARAM_SETPROPERTIESASREADONLY							= "SETPROPERTIESASREADONLY";
		public const string PARAM_DONTSETLASTPRJECTONGETELEMENT						= "DONTSETLASTPRJECTONGETELEMENT";
		public const string PARAM_GETINFOONLYWORKSHEET								= "GETINFOONLYWORKSHEET";
		public const string PARAM_GET_INFO_ONLY_MASK								= "GET_INFO_ONLY_MASK";
		public const string PARAM_GET_INFO_ONLY_LOOP								= "GET_INFO_ONLY_LOOP";
		public const string PARAM_ENABLED											= "ENABLED";
		public const string PARAM_ADDRESS											= "ADDRESS";
		public const string PARAM_IEFORM											= "IEFORM";
		public const string PARAM_PATHDICTIONARYXML_LIST_WS							= "PATHDICTIONARYXML_LIST_WS";
		public const string PARAM_SOLUTION_PATHDICTIONARYXML_LIST_WS				= "SOLUTION_PATHDICTIONARYXML_LIST_WS";
		public const string PARAM_SET_FOCUS_MESSAGE_CONTROL							= "SET_FOCUS_MESSAGE_CONTROL";
		public const string PARAM_DICTIONARY_USER_FORMATOT							= "DICTIONARY_USER_FORMATOT";
		public const string PARAM_DICTIONARY_SYS_FORMATOT							= "DICTIONARY_SYS_FORMATOT";
		public const string PARAM_DICTIONARY_FORMATOT								= "DICTIONARY_FORMATOT";
		public const string PARAM_DICTIONARY_FONT_REPLACED							= "DICTIONARY_FONT_REPLACED";
		/// <summary>
		/// Same text as PARAM_DICTIONARY_CODE further down; either name yields "DICTIONARYCODE".
		/// </summary>
		public const string PARAM_DICTIONARYCODE									= "DICTIONARYCODE";
		public const string PARAM_TITLEFORCODEEDITOR								= "TITLEFORCODEEDITOR";
		public const string PARAM_KEYLISTFORDICTIONARYCODE							= "KEYLISTFORDICTIONARYCODE";
		public const string PARAM_LISTBREAKPOINT									= "LISTBREAKPOINT";
		public const string PARAM_LISTBREAKPOINT_DISABLE							= "LISTBREAKPOINT_DISABLE";
		public const string PARAM_KEYNAME											= "KEYNAME";
		public const string PARAM_LANGUAGE											= "LANGUAGE";
		public const string PARAM_REQUESTLISTFIELDSYSTEM							= "REQUESTLISTFIELDSYSTEM";
		public const string PARAM_REQUESTLISTFIELDUSER								= "REQUESTLISTFIELDUSER";
		public const string PARAM_LISTFIELDSYSTEM									= "LISTFIELDSYSTEM";
		public const string PARAM_LISTFIELDUSER										= "LISTFIELDUSER";
		public const string PARAM_FIELDREFERENCE									= "FIELDREFERENCE";
		public const string PARAM_FIELDVARIABLEASSOCIATIONREFERENCE					= "FIELDVARIABLEASSOCIATIONREFERENCE";
		/// <summary>
		/// PARAM_FIELDMSK_REF below holds this identical value, so both members name the same key.
		/// </summary>
		public const string PARAM_FIELDINTOMASKPHNREFERENCE							= "FIELDINTOMASKPHNREFERENCE";
		public const string PARAM_FIELD_PROPERTY_NAME								= "FIELD_PROPERTY_NAME";
		public const string PARAM_FIELD_OLD_REPLACE									= "FIELD_OLD_REPLACE";
		public const string PARAM_FIELD_NEW_REPLACE									= "FIELD_NEW_REPLACE";
		public const string PARAM_FIELD												= "FIELD";
		public const string PARAM_FIELD_TYPE_REPLACE								= "FIELD_TYPE_REPLACE";
		public const string PARAM_LIST_FIELDS_MASK									= "LIST_FIELDS_MASK";
		public const string PARAM_LIST_GENERIC_FIELD								= "LIST_GENERIC_FIELD";
		public const string PARAM_LIST_MASK_PH										= "LIST_MASK_PH";
		public const string PARAM_LOOP												= "LOOP";
		public const string PARAM_LISTLOOP											= "LISTLOOP";
		public const string PARAM_LISTMASK											= "LISTMASK";
		public const string PARAM_LISTMASKORPHAN									= "LISTMASKORPHAN";
		public const string PARAM_DICTIONARY_MASKNAME_GENERIC						= "DICTIONARY_MASKNAME_GENERIC";
		public const string PARAM_LIST_INDEX_MASKS_TO_REALIGN_REFERTO				= "LIST_INDEX_MASKS_TO_REALIGN_REFERTO";
		public const string PARAM_LISTREFERENCE										= "LISTREFERENCE";
		public const string PARAM_DICTIONARY_WORKSHEET								= "DICTIONARY_WORKSHEET";
		public const string PARAM_DICTIONARY_TOUCHSCHEMA							= "DICTIONARY_TOUCHSCHEMA";
		public const string PARAM_TOUCHSCHEMA										= "TOUCHSCHEMA";
		public const string PARAM_TOUCHSCHEMA_NAME									= "TOUCHSCHEMA_NAME";
		public const string PARAM_TOUCHSCHEMA_REFERENCE								= "TOUCHSCHEMA_REFERENCE";
		public const string PARAM_MODULETERM_VIRTUAL_KEY_TABLE						= "MODULETERM_VIRTUAL_KEY_TABLE";
		public const string PARAM_MODULETERM_KEYPAD_KEY_LIST						= "MODULETERM_KEYPAD_KEY_LIST";
		public const string PARAM_GRAPHSCHEMA										= "GRAPHSCHEMA";
		public const string PARAM_DICTIONARY_GRAPHSCHEMA							= "DICTIONARY_GRAPHSCHEMA";
		public const string PARAM_GRAPHSCHEMA_REFERENCE								= "GRAPHSCHEMA_REFERENCE";
		public const string PARAM_ISLOGGRAPHSCHEMA									= "ISLOGGRAPHSCHEMA";
		public const string PARAM_GRAPHSINTOMASK									= "GRAPHSINTOMASK";
		public const string PARAM_DONT_RESET_SELECTION								= "DONT_RESET_SELECTION";
		public const string PARAM_PHYSICAL_MASK_REFERENCE							= "PHYSICAL_MASK_REFERENCE";
		public const string PARAM_NAME												= "NAME";
		public const string PARAM_NAMEWITHDESC										= "NAMEWITHDESC";
		public const string PARAM_DESCRIPTION										= "DESCRIPTION";
		public const string PARAM_STRUCTURE_ID										= "STRUCTURE_ID";
		public const string PARAM_EXIST_RESOURCE									= "EXIST_RESOURCE";

		/// <summary>
		/// A sentinel of -1, numerically equal to BUSENG_RET_UNKNOWN and
		/// LIBRARY_ID_FOR_WRONG_LIBRARY. A bare comparison against -1 cannot show which of the
		/// three a variable carries, so the role of the variable being tested decides the meaning.
		/// </summary>
		public const int EMPTY_DOC_REFERENCE										= -1;

		/// <summary>
		/// This group's values are short lower-case or camel-case words such as "actid" and
		/// "delegateMethod". LOGGING_LOGGER_NAME and EVENT_NAME both hold "name", so they can be
		/// told apart only by where they are read, not by value.
		/// </summary>
		public const string BUSINESS_ACTIONS										= "BusinessActions";
		public const string LOGGING													= "Logging";
		public const string LOGGING_FILE											= "file";
		public const string LOGGING_LOGGER											= "logger";
		public const string LOGGING_LOGGER_NAME										= "name";
		public const string APPLICATIVE_EVENTS										= "ApplicativeEvents";
		public const string EVENT_NAME												= "name";
		public const string EVENT_DELEGATEMATHOD									= "delegateMethod";
		public const string ACTION_ITEM												= "action";
		public const string ACTION_ID												= "actid";
		public const string ACTION_BE												= "targetBE";
		public const string ACTION_EXECTYPE											= "exectype";
		public const string ACTION_METHOD											= "method";
		public const string ACTION_CLASS											= "class";
		public const string ACTION_LIB												= "lib";
		public const string ACTION_UNDO												= "undo";
		public const string ACTION_EXITONERR										= "exitonerr";
		public const string ACTION_DESCRIPTION										= "description";
		/// <summary>
		/// The ACTION_EXEC_ values are upper case, unlike the lower-case ACTION_ values just above.
		/// The RESEVED segment appears only in the member names of CUT, COPY, PASTE, UNDO and REDO,
		/// not in their values. Comparisons against these values are case-sensitive unless the
		/// caller chooses otherwise.
		/// </summary>
		public const string ACTION_EXEC_METHOD										= "METHOD";
		public const string ACTION_EXEC_INTCL										= "INTERNAL";
		public const string ACTION_EXEC_EXTCL										= "EXTERNAL";
		public const string ACTION_EXEC_EXTPI										= "OTHERPLUGIN";
		public const string ACTION_EXEC_RESEVED_CUT									= "CUT";
		public const string ACTION_EXEC_RESEVED_COPY								= "COPY";
		public const string ACTION_EXEC_RESEVED_PASTE								= "PASTE";
		public const string ACTION_EXEC_RESEVED_UNDO								= "UNDO";
		public const string ACTION_EXEC_RESEVED_REDO								= "REDO";

		public const string PARAM_NEW_DATATYPE_SUPPORTED							= "NEW_DATATYPE_SUPPORTED";
		public const string PARAM_SKIP_CHECK_DUPLICATE								= "SKIP_CHECK_DUPLICATE";
		public const string PARAM_GET_ONLY_VAR										= "GET_ONLY_VAR";
		public const string PARAM_ALLOWGHOSTVARIABLES								= "ALLOWGHOSTVARIABLES";
		public const string PARAM_GUID_LIBRARY										= "GUID_LIBRARY";
		public const string PARAM_GUID_HAVEPARTMASK									= "GUID_HAVEPARTMASK";
		public const string PARAM_NEWDOC_DOCPROPERTIES								= "DOCPROPERTIES";
		public const string PARAM_GEN_DOCREFERENCE									= "DOCREFERENCE";
		public const string PARAM_ADDKEYCODEGLOBALEMPTY								= "ADDKEYCODEGLOBALEMPTY";
		public const string PARAM_PROJECTREFERENCE									= "PROJECTREFERENCE";
		public const string PARAM_PROJECTREFERENCE_NEW								= "PROJECTREFERENCE_NEW";
		public const string PARAM_CONCRETETYPE										= "CONCRETETYPE";
		public const string PARAM_PROJECTNAME										= "PROJECTNAME";
		public const string PARAM_SKIP_BINARY_GENERATION							= "SKIP_BINARY_GENERATION";
		public const string PARAM_REQUEST_ALL_PAGE									= "REQUEST_ALL_PAGE";
		/// <summary>
		/// Despite the PARAM_ prefix, this is a file name, "Export.xml", not an upper-case key. The
		/// two members after it hold mixed-case values, and PARAM_EXPORTEDFILE holds "TWK_FILE",
		/// which cannot be derived from its member name.
		/// </summary>
		public const string PARAM_EXPORTEDXMLFILENAME								= "Export.xml";
		public const string PARAM_EXPORTEDFULLFILENAME								= "ExporedFileFullName";
		public const string PARAM_EXPORTEDFOLDER									= "ExporedFolder";
		public const string PARAM_EXPORTEDFILE										= "TWK_FILE";
		public const string PARAM_IMAGELIST											= "IMAGELIST";
		public const string PARAM_ERRORMSG											= "ErrorMsg";
		public const string PARAM_PREVENTIVECHECK									= "PreventiveCheck";
		public const string PARAM_CHECKUR											= "CHECKUR";
		public const string PARAM_DELEGATE_STRING									= "DELEGATE_STRING";
		public const string EXPORT_LANGUAGES_DATA									= "EXPORT_LANGUAGES_DATA";
		public const string PARAM_LIST_INDEX_BMS_BOOL								= "LIST_INDEX_BMS_BOOL";
		public const string PARAM_LIST_INDEX_BMS_INT								= "LIST_INDEX_BMS_INT";
		public const string PARAM_LIST_INDEX_BMS_ANALOGIC							= "LIST_INDEX_BMS_ANALOGIC";
		public const string PARAM_REQUEST_BY_VIRTUAL								= "REQUEST_BY_VIRTUAL";
		public const string PARAM_TASKREFERENCE										= "TASKREFERENCE";
		public const string PARAM_PAGEREFERENCE										= "PAGEREFERENCE";
		public const string PARAM_MAKE_MASTER_FROM_LIB								= "MAKE_MASTER_FROM_LIB";
		public const string PARAM_PAGEREFERENCELIST									= "PAGEREFERENCELIST";
		public const string PARAM_TERMINAL_REFERENCE								= "TERMINALREFERENCE";
		public const string PARAM_ACTION_PASTE_CADPAGE								= "ACTION_PASTE_CADPAGE";
		public const string PARAM_ADD_BY_KEYPAD										= "ADD_BY_KEYPAD";
		public const string PARAM_START												= "START";
		public const string PARAM_CADITEMREFERENCE									= "CADITEMREFERENCE";
		public const string PARAM_CADTEXTREFERENCE									= "CADTEXTREFERENCE";
		public const string PARAM_REQUEST_GRAPHSCHEMA								= "REQUEST_GRAPHSCHEMA";
		/// <summary>
		/// Holds "VARIABLESLIST", while PARAM_LISTVARIABLES and PARAM_VARIABLE_LIST further down
		/// hold "LISTVARIABLES" and "VARIABLE_LIST"; all three are distinct keys.
		/// </summary>
		public const string PARAM_LIST_VARIABLES									= "VARIABLESLIST";
		public const string PARAM_MACROBLOCKINTERNALNAME							= "MACROBLOCKINTERNALNAME";
		public const string PARAM_CLONERESULT										= "CLONERESULT";
		public const string PARAM_NEWCADITEMREFERENCE								= "NEWCADITEMREFERENCE";
		public const string PARAM_LIST_SEQUENCE_VAR_MASK							= "LIST_SEQUENCE_VAR_MASK";
		public const string PARAM_NUM_MASK_ALARM									= "NUM_MASK_ALARM";
		public const string PARAM_LADDEROBJECT										= "LADDEROBJECT";
		public const string PARAM_LADDERNETWORKINDEX								= "LADDERNETWORKINDEX";
		public const string PARAM_NEED_TO_CLOSE_SOLUTION							= "NEED_TO_CLOSE_SOLUTION";
		public const string PARAM_MANAGE_DO_EVENT_AS_ERROR							= "MANAGE_DO_EVENT_AS_ERROR";
		public const string PARAM_MIGRATIONMODE										= "MIGRATIONMODE";
		public const string PARAM_CADITEM											= "CADITEM";
		public const string PARAM_LIBPREVIEWFILE									= "LIBPREVIEWFILE";
		public const string PARAM_MODULEBACKGROUNDIMAGE								= "MODULEBACKGROUNDIMAGE";
		public const string PARAM_MODULELIBRARYIMAGE								= "MODULELIBRARYIMAGE";
		public const string PARAM_VARIABLENAME										= "VARIABLENAME";
		public const string PARAM_VARIABLEFULLNAME									= "VARIABLEFULLNAME";
		/// <summary>
		/// The value adds VARIABLE at the end ("NEEDTOCREATEMASTERVARIABLE"), and PARAM_NETWORK on
		/// the next line holds "NETWORKSHEET". Neither value can be inferred from its member name.
		/// </summary>
		public const string PARAM_NEEDTOCREATEMASTER								= "NEEDTOCREATEMASTERVARIABLE";
		public const string PARAM_NETWORK											= "NETWORKSHEET";
		/// <summary>
		/// Holds "MASTERVARIABLEREFERNCE", which is spelled differently from the member name. Code
		/// matching this key must use the constant or copy the value exactly, because
		/// "MASTERVARIABLEREFERENCE" would not match.
		/// </summary>
		public const string PARAM_MASTERVARIABLEREFERENCE							= "MASTERVARIABLEREFERNCE";
		public const string PARAM_OBJECTREFERENCE									= "OBJECTREFERENCE";
		public const string PARAM_HTPROJECTS										= "HTPROJECTS";
		public const string PARAM_CONTROLLER										= "CONTROLLER";
		public const string PARAM_NUMBER											= "NUMBER";
		public const string PARAM_PLANS												= "PLANS";
		public const string PARAM_SAVESEARCHRESULTS									= "SAVESEARCHRESULTS";
		public const string PARAM_LISTLOOKFOR										= "LISTLOOKFOR";
		public const string PARAM_SIMPATH											= "SIMPATH";
		public const string PARAM_IDAUTOCONNECTION									= "IDAUTOCONNECTION";
		public const string PARAM_LINENUMBER										= "LINENUMBER";
		public const string PARAM_NEEDREMOVE										= "NEEDREMOVE";
		public const string PARAM_DONTLOADPRECOMP									= "DONTLOADPRECOMP";
		public const string PARAM_MATCHWHOLEWORD									= "MATCHWHOLEWORD";
		public const string PARAM_XML												= "XML";
		public const string PARAM_STFUNCTIONNAME									= "STFUNCTIONNAME";
		public const string PARAM_STENTITYTYPE										= "STENTITYTYPE";
		public const string PARAM_SILENT											= "SILENT";
		public const string PARAM_OLDMASTERREFERENCE								= "OLDMASTERREFERENCE";
		public const string PARAM_NEWMASTERREFERENCE								= "NEWMASTERREFERENCE";
		public const string PARAM_OLDSIMPATH										= "OLDSIMPATH";
		public const string PARAM_NEWSIMPATH										= "NEWSIMPATH";
		public const string PARAM_DECREMENTALIAS									= "DECREMENTALIAS";
		public const string PARAM_CANCEL											= "CANCEL";
		/// <summary>
		/// PARAM_ERROR_FIELDNAME holds just "ERROR", while PARAM_ERRORMSG above holds the
		/// mixed-case "ErrorMsg"; the two are separate keys.
		/// </summary>
		public const string PARAM_ERROR_FIELDNAME									= "ERROR";
		public const string PARAM_REPLACE_FIELD_NEW_REF								= "FIELD_NEW_REF";
		public const string PARAM_IS_SYSTEM_FIELDFORMAT								= "IS_SYSTEM_FIELDFORMAT";
		/// <summary>
		/// Holds "NEWUNIQUENAME", whereas the text "NEW_NAME_SF" belongs to PARAM_NEW_NAME_SPECF
		/// further down. The member names and values of these two cross over, so pick by value when
		/// matching an existing key.
		/// </summary>
		public const string PARAM_NEW_NAME_SF										= "NEWUNIQUENAME";
		public const string PARAM_FIELD_FORMAT										= "FIELDFORMATOT";
		public const string PARAM_FIELDMASK_ADDED									= "FIELDMASK_ADDED";
		public const string PARAM_FIELDMSK_REMOVED									= "FIELDMSK_REMOVED";
		public const string PARAM_MODE_CHAIN										= "MODE_CHAIN";
		/// <summary>
		/// Identical in value to PARAM_FIELDINTOMASKPHNREFERENCE, so both names address one key.
		/// </summary>
		public const string PARAM_FIELDMSK_REF										= "FIELDINTOMASKPHNREFERENCE";
		public const string PARAM_FIELDMASK_LIMHIGH									= "FIELDMASK_LIMHIGH";
		public const string PARAM_FIELDMASK_LIMLOW									= "FIELDMASK_LIMLOW";
		/// <summary>
		/// "PARENTREFERENCE" here, "PARENT_REFERENCE" in PARAM_PARENT_REFERENCE and
		/// "PARENTREFERNCE" in PARAM_PARENTREFERENCE are three different strings. These similarly
		/// named members are not interchangeable.
		/// </summary>
		public const string PARAM_PARENT_REF										= "PARENTREFERENCE";
		public const string PARAM_MASKPH_REFERENCE									= "MASKPH_REFERENCE";
		public const string PARAM_ALIGN_INFO_FROM_BE								= "ALIGN_INFO_FROM_BE";
		public const string PARAM_MASK_PH											= "MASKPH";
		public const string PARAM_OBJ_FORPREVIEW									= "OBJFORPREVIEW";
		public const string PARAM_MASK_BACKCOLOR									= "BACKCOLOR";
		public const string PARAM_ADDFIELD_FORALLMASKPH								= "ADDFIELDFORALLMASKPH";
		public const string PARAM_DICTIONARYLOGICALMASK								= "DICTIONARYLOGICALMASK";
		public const string PARAM_DICTIONARYLOGICALLOOP								= "DICTIONARYLOGICALLOOP";
		public const string PARAM_CHECKFORNEWELEMENT								= "CHECKFORNEWELEMENT";
		public const string PARAM_FIELDMASK_NAME									= "FIELDMASKNAME";
		public const string PARAM_NEWFIELD_FORMATOT									= "NEWFIELDFORMATOT";
		public const string PARAM_NEW_FORMATOT										= "NEWFORMATOT";
		public const string PARAM_OLD_FORMATOT										= "OLD_FIELDFORMATOT";
		public const string PARAM_FIELDMASKOT										= "FIELDMASKOT";
		public const string PARAM_NEW_DICTIONARY									= "NEWDICTIONARY";
		public const string PARAM_DICTIONARY_CODE									= "DICTIONARYCODE";
		public const string PARAM_NEW_NAME_SPECF									= "NEW_NAME_SF";
		public const string PARAM_OLD_NAME_SPECF									= "OLD_NAME_SF";
		public const string PARAM_IS_NEW_FIELDFORMAT								= "IS_NEW_FIELDFORMAT";
		public const string PARAM_EVENT_CHANGE_PROPERTY								= "EVENTCHANGEPROPERTY";
		public const string PARAM_ACTION											= "ACTION";
		public const string PARAM_ADD_FOR_PASTE_ACTION								= "ADD_FOR_PASTE_ACTION";
		public const string PARAM_PLUGIN_NAME										= "PLUGIN";
		public const string PARAM_DICTIONARY_OPTION_MASK							= "DICTIONARY_OPTION_MASK";
		public const string PARAM_SAVEREQUESTFROMLIBRARY							= "SAVEREQUESTFROMLIBRARY";
		/// <summary>
		/// Unlike PAGE_ST_EXTENSION, this extension has no leading dot, so combining it with a name
		/// needs the dot added: "Plant" + "." + NAME_SOLUTION_EXTENSION gives "Plant.ots". A direct
		/// comparison with Path.GetExtension, which returns ".ots", would fail.
		/// EXTENSION_KEY_LAYOUT further down has the same dotless form.
		/// </summary>
		public const string NAME_SOLUTION_EXTENSION									= "ots";
		public const string PARAM_SOLUTION_ALREADY_LOADED							= "SOLUTION_ALREADY_LOADED";
		public const string PARAM_NOTSAVEFLAG										= "NOTSAVEFLAG";
		public const string PARAM_OBVAZOBE											= "ObvaZoBE";
		public const string SUBRUTINE_ST											= "Subroutine_ST";
		/// <summary>
		/// A hyphenated mixed-case name, "Task-Main", rather than an upper-case key, so it matches
		/// only that exact spelling.
		/// </summary>
		public const string NAME_TASKMAIN											= "Task-Main";
		public const string PARAM_NOTIFY											= "NOTIFY";
		public const string PARAM_GEN_ENCODING										= "ENCODING";
		public const string PARAM_SKIP_WRITE_FLAG_PROJECT_SAVED						= "SKIP_WRITE_FLAG_PROJECT_SAVED";
		public const string PARAM_ADDMASKLOOPWIRE									= "ADDMASKLOOPWIRE";
		public const string PARAM_PROPERTIES										= "PROPERTIES";
		public const string PARAM_REFERENCE											= "REFERENCE";
		public const string PARAM_EXECUTIONORDER									= "EXECUTIONORDER";
		public const string PARAM_ISOPERATIONREVERSABLE								= "ISOPERATIONREVERSABLE";
		public const string PARAM_TYPENODE											= "TYPENODE";
		public const string PARAM_LIMIT_TO_MASKLOGIC								= "LIMIT_TO_MASKLOGIC";
		public const string PARAM_PARENT_REFERENCE									= "PARENT_REFERENCE";
		public const string PARAM_EQUALOPERATION									= "EQUALOPERATION";
		public const string PARAM_DONTCLONE											= "DONTCLONE";
		public const string PARAM_SOLUTION											= "SOLUTION";
		public const string PARAM_SOLUTIONNEEDSAVE									= "SOLUTIONNEEDSAVE";
		public const string PARAM_MODULE											= "MODULE";
		public const string PARAM_PROJECT											= "PROJECT";
		public const string PARAM_PROJECT_TE										= "PROJECT_TE";
		public const string PARAM_PROJECT_TYPE										= "PROJECT_TYPE";
		public const string PARAM_PROJECT_TYPE_LANGUAGE								= "PROJECT_TYPE_LANGUAGE";
		public const string PARAM_PROJECT_IMPORTED									= "ISIMPORTED";
		public const string PARAM_RESOURCE_PATH										= "RESOURCE_PATH";
		public const string PARAM_TASK												= "TASK";
		public const string PARAM_TASKNAME											= "TASKNAME";
		public const string PARAM_PAGE												= "PAGE";
		public const string PARAM_PAGERECT											= "PAGERECT";
		public const string PARAM_PAGENAME											= "PAGENAME";
		public const string PARAM_CADUR												= "CADUR";
		public const string PARAM_NODE_PROJECT										= "NODE_PROJECT";
		public const string PARAM_TERMINALDISPLAY									= "TERMINAL_DISPLAY";
		public const string PARAM_TERMINALLAYOUT									= "TERMINAL_LAYOUT";
		public const string PARAM_TERMINALPROPERTIES								= "TERMINALPROPERTIES";
		public const string PARAM_WORKSHEET											= "WORKSHEET";
		public const string PARAM_WORKSHEET_NODE									= "WORKSHEETNODE";
		public const string PARAM_TERMINAL											= "TERMINAL";
		public const string PARAM_DELETE_PERMANENTLY								= "DELETE_PERMANENTLY";
		public const string PARAM_WORKSHEETPROPERTIES								= "WORKSHEETPROPERTIES";
		public const string PARAM_PLACEHOLDER										= "PLACEHOLDER";
		public const string PARAM_SHOW_NONE_RES										= "SHOW_NONE_RES";
		public const string PARAM_WIRE												= "WIRE";
		public const string PARAM_WIREPARENTTYPE									= "WIREPARENTTYPE";
		public const string PARAM_OBJECTSLIST										= "OBJECTSLIST";
		/// <summary>
		/// These members, PROPERTY_GUID and the two FIRST_PROPERTY_ members carry no PARAM_ prefix
		/// in their names. FIRST_PROPERTY_NAME is "Name" in mixed case, the same text as
		/// PARAM_GEN_PROPERTYNAME.
		/// </summary>
		public const string PROPERTY_NAME											= "PROPERTYNAME";
		public const string PROPERTY_VALUE											= "PROPERTYVALUE";
		public const string PROPERTY_GUID											= "GUID";
		public const string FIRST_PROPERTY_NAME										= "Name";
		public const string FIRST_PROPERTY_REFERENCE								= "Reference";
		public const string LOOK_FOR												= "LOOKFOR";
		public const string LOOK_IN													= "LOOKIN";
		public const string LOOK_FOR_ALL											= "ALL";
		public const string SEARCH_FOR_WHAT											= "SEARCHFORWHAT";
		public const string FOCUS_IF_EMPTY											= "FOCUSIFEMPTY";
		public const string PARAM_LIST_WORKSHEET									= "LIST_WORKSHEET";

		/// <summary>
		/// Most STEP_ values are "Step" plus a word from the member name, but some are not.
		/// STEP_COMUNICATION holds "StepLimiti", STEP_EXTEND holds "StepVarExt" and
		/// STEP_ADD_TOUCH_EDITOR_PROJECT holds "StepAddProjectTe", while STEP_FINISHED is upper
		/// case and has no Step prefix. Search by value when tracing where a step is used.
		/// </summary>
		public const string STEP_FINISHED											= "FINISHED";
		public const string STEP_GENERAL											= "StepGeneral";
		public const string STEP_COMMISSIONING										= "StepCommiss";
		public const string STEP_COMUNICATION										= "StepLimiti";
		public const string STEP_PIN												= "StepPin";
		public const string STEP_LOG												= "StepLog";
		public const string STEP_EXTEND												= "StepVarExt";
		public const string STEP_DEVICES											= "StepDevices";
		public const string STEP_SETTING											= "StepSetting";
		public const string STEP_INTRO_TERM											= "StepIntroNewTerminal";
		public const string STEP_LANG_SUPPORT										= "StepLanguageSupported";
		public const string STEP_HARDWARE											= "StepHardware";
		public const string STEP_NEW_SOLUTION										= "StepNewSolution";
		public const string STEP_NEW_PROJECT										= "StepNewProject";
		public const string STEP_ADD_PROJECT										= "StepAddProjects";
		public const string STEP_NEW_PROJECT_TEMPLATE								= "StepNewProjectTemplate";
		public const string STEP_ADD_TOUCH_EDITOR_PROJECT							= "StepAddProjectTe";
		/// <summary>
		/// A plain .jpg file name with no path, unlike the keys around it.
		/// </summary>
		public const string PRIBERO_ICO_JPG											= "Pribero.jpg";
		/// <summary>
		/// Two-letter upper-case language codes. The PROJECT_TYPE_ values after them are mixed case
		/// ("Atom", "Module", "Application"), so they compare unequal to upper-case spellings.
		/// </summary>
		public const string ITALIAN_LANGUAGE										= "IT";
		public const string ENGLISH_LANGUAGE										= "EN";
		public const string LANGUAGES_PARAM											= "LANGUAGES";
		public const string WIZARD_KEY												= "WIZARD";
		public const string PROJECT_TYPE_ATOM										= "Atom";
		public const string PROJECT_TYPE_MODULE										= "Module";
		public const string PROJECT_TYPE_APPLICATION								= "Application";
		public const string PROJECT_OPEN											= "IS_OPENING";

		/// <summary>
		/// OLDVARIABLE and PARAM_OLD_VARIABLE hold the same text, as do ENTITY_VARIABLE and
		/// PARAM_VARIABLE; each pair is one key under two names.
		/// </summary>
		public const string OLDVARIABLE												= "OLDVARIABLE";
		public const string ENTITY_VARIABLE											= "VARIABLE";
		public const string PARAM_OLD_VARIABLE										= "OLDVARIABLE";
		public const string PARAM_VARIABLE											= "VARIABLE";
		public const string PARAM_VARIABLE_LIST										= "VARIABLE_LIST";
		public const string PARAM_VAR_NAME											= "VAR_NAME";
		public const string PARAM_VAR_TYPE											= "VAR_TYPE";
		public const string PARAM_DICT_VARS_NAME									= "DICT_VARS_NAME";
		public const string PARAM_MACROBLOCK_REF									= "MB_REF";
		public const string PARAM_MB_INT_NAME										= "MACROBLOCK_INT_NAME";
		public const string PARAM_MASK												= "MASK";
		public const string PARAM_MACROBLOCK_VARLIST								= "LISTVARMACROBLOCK";
		public const string PARAM_VAR_MEMORY										= "VARIABLE_MEMORY";
		public const string PARAM_VAR_DATATYPE										= "VARIABLE_DATATYPE";
		public const string PARAM_NOEVENTSEXECUTION									= "NOEVENTSEXECUTION";
		public const string PARAM_NOEVENTSEXECUTION_FORUNUSEDRESOURCE				= "NOEVENTSEXECUTION_FORUNUSEDRESOURCE";
		public const string PARAM_DONT_CLOSE_WS										= "DONT_CLOSE_WS";
		public const string PARAM_PROJECTFILENAME									= "PROJECTFILENAME";
		public const string PARAM_RECTANGLE											= "RECTANGLE";
		public const string PARAM_ARC												= "ARC";
		public const string PARAM_LINE												= "LINE";
		public const string PARAM_TEXT												= "TEXT";
		public const string PARAM_IMAGE												= "IMAGE";
		public const string PARAM_GRAPHICSDATA										= "GRAPHICSDATA";
		public const string PARAM_REFERENCE_TABLE									= "REFTABLE";
		public const string PARAM_PROJECTPATH										= "PROJECTPATH";
		public const string PARAM_PROJECTABSOLUTPATH								= "PROJECTABSOLUTPATH";
		public const string PARAM_PROJECTXMLDEFINITION								= "PROJECTXMLDEFINITION";
		public const string PARAM_SOLUTIONPATH										= "SOLUTIONPATH";
		public const string PARAM_PAGE_ELEMENTS_LIST								= "PAGEELEMENTSLIST";
		public const string PARAM_MOVE_ITEMLIST										= "MOVEITEMLIST";
		public const string PARAM_MOVE_MOVEMENT										= "MOVEMOVEMENT";
		public const string PARAM_MODULE_REFERENCE									= "PARAMMODULEREFERENCE";
		public const string PARAM_LIBFILE											= "LIBFILENAME";
		public const string PARAM_DATATYPE											= "DATATYPE";
		public const string PARAM_ITEMSPACE											= "ITEMSPACE";
		public const string PARAM_COMMAND											= "COMMAND";
		public const string PARAM_PINNAME											= "PINNAME";
		public const string PARAM_PINCOLLECTION										= "PINCOLLECTION";
		public const string PARAM_CUSTOMPINCOLLECTION								= "CUSTOMPINCOLLECTION";
		public const string PARAM_GENERALOBJECT										= "GENERALOBJECT";
		public const string PARAM_ALIAS_BLOCK										= "ALIAS_BLOCK";
		public const string PARAM_DUPPLICATEDCADS									= "DUPPLICATEDCADS";
		public const string PARAM_NEEDDUPPLICATESCONTROL							= "NEEDDUPPLICATESCONTROL";
		public const string PARAM_SAVEDSEARCHRESULTS								= "SAVEDSEARCHRESULTS";
		public const string PARAM_NEXTSEARCHCICLE									= "NEXTSEARCHCICLE";
		public const string PARAM_MODIFYVARIABLEVALUE								= "MODIFYVARIABLEVALUE";
		public const string PARAM_VARIABLEREFERENCE									= "VARIABLEREFERENCE";
		public const string PARAM_CADRECTANGLEREFERENCE								= "CADRECTANGLEREFERENCE";
		public const string PARAM_SINGLEVARIABLECHANGE								= "SINGLEVARIABLECHANGE";
		public const string PARAM_VARIABLEISPUBBLIC									= "VARIABLEISPUBBLIC";
		public const string PARAM_VARIABLEISMACROBLOCK								= "VARIABLEISMACROBLOCK";
		public const string PARAM_RESOURCESRELATIVEPATH								= "RESOURCES_RELATIVE_PATH";
		public const string PARAM_NETTERMINAL										= "NETTERMINAL";
		public const string PARAM_NETWORKSHEETREFERENCE								= "NETWORKSHEETREFERENCE";
		public const string PARAM_SKIP_RAISE_EVENT_ADD_RES							= "SKIP_RAISE_EVENT_ADD_RES";
		public const string PARAM_PIN												= "PIN";
		public const string PARAM_PINSTART											= "PINSTART";
		public const string PARAM_PINEND											= "PINEND";
		public const string PARAM_PARENTITEM										= "PARENTITEM";
		public const string PARAM_BEGIN_FROM_MASK									= "BEGIN_FROM_MASK";
		public const string PARAM_COMPILECONFIGURATION								= "COMPILECONFIGURATION";
		public const string PARAM_COMPILERPROJECTREFERENCE							= "COMPILERPROJECTREFERENCE";
		public const string PARAM_COMPILERTASKREFERENCE								= "COMPILERTASKREFERENCE";
		public const string PARAM_COMPILERPAGEREFERENCE								= "COMPILERPAGEREFERENCE";
		public const string PARAM_COMPILERITEMREFERENCE								= "COMPILERITEMREFERENCE";
		public const string PARAM_COMPILERPAGENAME									= "COMPILERPAGENAME";
		public const string PARAM_COMPILERTASKNAME									= "COMPILERTASKNAME";
		public const string PARAM_COMPILERREFERENCE									= "COMPILERREFERENCE";
		public const string PARAM_HASCOMPILERINFO									= "HASCOMPILERINFO";
		public const string PARAM_OBJECTGUID										= "OBJECTGUID";
		public const string PARAM_OBJECTNEWGUID										= "OBJECTNEWGUID";
		public const string PARAM_LIBRARYNAME										= "LIBRARYNAME";
		public const string PARAM_LIBRARYVERSION									= "LIBRARYVERSION";
		public const string PARAM_ITEMNAME											= "ITEMNAME";
		/// <summary>
		/// Holds "REPLACEDIABLEDITEMS", which differs from the member name in its middle letters.
		/// Matching must use this constant or its exact value.
		/// </summary>
		public const string PARAM_REPLACEDISABLEDITEMS								= "REPLACEDIABLEDITEMS";
		public const string PARAM_FORCELOADCACHE									= "FORCELOADCACHE";
		public const string PARAM_LIST_CADITEM_TOREPLACE							= "LIST_CADITEM_TOREPLACE";
		public const string PARAM_REALIGN_INFO_FROM_MODULE							= "REALIGN_INFO_FROM_MODULE";
		public const string PARAM_OBJECT											= "OBJECT";
		/// <summary>
		/// "Name" here differs from PARAM_NAME's "NAME" only in case, so case-sensitive lookups
		/// treat them as separate keys. PARAM_GEN_LIBVERSION is entirely lower case.
		/// </summary>
		public const string PARAM_GEN_PROPERTYNAME									= "Name";
		public const string PARAM_GEN_LIBVERSION									= "libversion";
		public const string PARAM_REQUESTLISTVARIABLESYSTEM							= "REQUESTLISTVARIABLESYSTEM";
		public const string PARAM_REQUESTLISTVARIABLEUSER							= "REQUESTLISTVARIABLEUSER";
		public const string PARAM_REQUESTLISTVARIABLENEWLANGUAGE					= "REQUESTLISTVARIABLENEWLANGUAGE";
		public const string PARAM_REQUESTLISTVARIABLEMACROB							= "REQUESTLISTVARIABLEMACROB";
		public const string PARAM_REQUESTLISTVARIABLE_IEC							= "REQUESTLISTVARIABLE_IEC";
		public const string PARAM_REQUESTLISTONLYVAR_USER							= "REQUESTLISTONLYVAR_USER";
		public const string PARAM_REQUESTLISTONLYVAR_MB								= "REQUESTLISTONLYVAR_MB";
		public const string PARAM_REQUESTDIZVARIABLESYSTEM							= "REQUESTDIZVARIABLESYSTEM";
		public const string PARAM_REQUESTDIZVARIABLEUSER							= "REQUESTDIZVARIABLEUSER";
		public const string PARAM_DICTIONARYINDEXTERMINALBEGINFROMMASK				= "DICTIONARYINDEXTERMINALBEGINFROMMASK";
		public const string PARAM_LISTVARIABLES										= "LISTVARIABLES";
		public const string PARAM_LISTVARIABLESUSER									= "LISTVARIABLESUSER";
		public const string PARAM_LISTVARIABLESNEWLANGUAGE							= "LISTVARIABLESNEWLANGUAGE";
		public const string PARAM_LISTVARIABLESSYSTEM								= "LISTVARIABLESSYSTEM";
		public const string PARAM_LISTVARIABLESMACROB								= "LISTVARIABLESMACROB";
		public const string PARAM_LISTVARIABLES_IEC									= "LISTVARIABLES_IEC";
		public const string PARAM_LISTFIELDPRESENTOINTOMASKPH						= "LISTFIELDPRESENTOINTOMASKPH";
		public const string PARAM_DIZVARIABLESUSER									= "DIZVARIABLESUSER";
		public const string PARAM_DIZVARIABLESSYSTEM								= "DIZVARIABLESSYSTEM";
		public const string PARAM_TYPE_RESOURCE										= "TYPE_RESOURCE";
		public const string PARAM_LIST_FONTS										= "LIST_FONTS";
		public const string PARAM_LIST_SEARCH_OBJ									= "LIST_SEARCH_OBJ";
		public const string PARAM_IS_REM_VAR_MB_NO_MORE_ASK							= "IS_REM_VAR_MB_NO_MORE_ASK";
		/// <summary>
		/// These form two parallel triples of NAME, DESC and TXT. The NAME value has no spaces, the
		/// DESC value spells the same words with a space, and both TXT values are "Text", equal to
		/// PROP_FLD_TEXT.
		/// </summary>
		public const string OLDKEY_NAME												= "OldKey";
		public const string OLDKEY_DESC												= "Old Key";
		public const string OLDKEY_TXT												= "Text";
		public const string LIBVER_NAME												= "LibVer";
		public const string LIBVER_DESC												= "Library Version";
		public const string LIBVER_TXT												= "Text";
		public const string PARAM_FONT												= "FONT";
		public const string PARAM_SYSLIBPATH										= "SYSLIBPATH";
		public const string PARAM_USRLIBPATH										= "USRLIBPATH";
		public const string PARAM_DESTINATION_PATH									= "DESTINATION_PATH";
		public const string PARAM_FROM_UI											= "FROM_UI";
		public const string PARAM_ERROR_PROXY_CHANGE_PROPERTY						= "ERROR_PROXY_CHANGE_PROPERTY";

		/// <summary>
		/// Result codes: zero is success, and every other code in this block is negative, running
		/// from -1 down to -26. A test of result &lt; 0 treats all of them as failures; only an
		/// equality test tells which one occurred.
		/// </summary>
		public const int BUSENG_RET_OK												= 0;
		public const int BUSENG_RET_UNKNOWN											= -1;
		public const int BUSENG_RET_ERROR_LOADING_BE_UNKNOWN						= -2;
		public const int BUSENG_RET_ERROR_LOADING_BE_MISSING_REFERENCE				= -3;
		public const int BUSENG_RET_PLANFULL										= -4;
		public const int BUSENG_RET_DUPPLICATEZEROADDRESS							= -5;
		public const int BUSENG_RET_NOALOCATEDADDRESSES								= -6;
		public const int BUSENG_RET_PLANHASPLACEHOLDER								= -7;
		/// <summary>
		/// Though named like a parameter key, this is an int and takes the -8 place in the
		/// result-code series, between -7 and -9.
		/// </summary>
		public const int PARAM_DUPPLICATEREFERENCESONTHEPAGE					    = -8;
		public const int BUSENG_RET_ERROR_NEEDRECOMPILATION							= -9;
		/// <summary>
		/// Sits in the same series at -10 without the BUSENG_ prefix, so it is negative like the
		/// failures around it and also passes a result &lt; 0 test.
		/// </summary>
		public const int EVENT_CANCELED                                             = -10;
		public const int BUSENG_RET_ERROR_NOTALOWEDNESTEDMASK						= -11;
		public const int BUSENG_RET_CORRUPTEDOBJECT									= -12;
		public const int BUSENG_RET_ERROR_NEEDTOBESAVED								= -13;
		public const int BUSENG_RET_SAME_VERSION_DOCUMENT							= -14;
		public const int BUSENG_RET_OLD_VERSION_DOCUMENT							= -15;
		public const int BUSENG_RET_CONTROLLER_NOT_SUPPORTED						= -16;
		public const int BUSENG_NOT_VALID_NAME_FORVAR								= -17;
		public const int BUSENG_NOT_COMPATIBLE_LIB_CONTENT							= -18;
		public const int BUSENG_PATH_TOO_LONG										= -19;
		public const int BUSENG_RET_DUPLICATE_RESOURCE								= -20;
		public const int BUSENG_RET_NOT_DELETE_BINFOLDER							= -20;
		/// <summary>
		/// The CSV, dependency, library and locked-file codes continue the descending series,
		/// ending at -26.
		/// </summary>
		public const int BUSENG_RET_CSV_GENERATION_INTERNAL_ERROR					= -21;
		public const int BUSENG_DEPENDENCY_ERROR                                    = -22;
		public const int BUSENG_LIBRARY_LOADING_ERROR                               = -23;
		public const int BUSENG_DEPENDENCY_CANCEL                                   = -24;
		public const int BUSENG_DEPENDENCY_DIDNT_SELECT                             = -25;
		public const int BUSENG_LOCKED_FILE											= -26;

		/// <summary>
		/// Holds "PARENTREFERNCE"; PARAM_PARENT_REF and PARAM_PARENT_REFERENCE hold different
		/// strings and are separate keys.
		/// </summary>
		public const string PARAM_PARENTREFERENCE									= "PARENTREFERNCE";
		public const string PARAM_SIMULATOR_RUNNING									= "SIMULATORRUNNING";
		public const string PARAM_TERMINALSIMULATOR									= "TERMINALSIMULATOR";
		public const string PARAM_SIMULATORWASPAUSED								= "SIMULATORWASPAUSED";
		
		public const string PARAM_ISTEST											= "ISTEST";
		/// <summary>
		/// Despite the INT in its member name, this is a string key, "VALUE"; the value gives no
		/// type for whatever is stored under it.
		/// </summary>
		public const string PARAM_INTVALUE											= "VALUE";
		

		public const string PARAM_GET_ILIBRARYVIEW									= "GET_ILIBRARYVIEW";
		public const string PARAM_GET_IMAGE_OFFESET_DICTIONARY						= "GET_IMAGE_OFFESET_DICTIONARY";

		public const string PARAM_CONTEXTSLIST										= "CONTEXTSLIST";


		public const string PARAM_MASK_IMPORTED_MODE								= "MASK_IMPORTED_MODE";
		public const string PARAM_IMPORTONLYMISSEDMASKS								= "IMPORTONLYMISSEDMASKS";

		public const string PARAM_HELP_URL											= "HELP_URL";
		public const string PARAM_HELP_ACTIVE_CXT									= "ACTIVE_CTX_URL";
		public const string PARAM_HELP_CADOBJECTNAME								= "HELPCADOBJECTNAME";
		public const string PARAM_HELP_CADOBJECTLIBRARYNAME							= "HELPCADOBJECTLIBRARYNAME";
		public const string PARAM_HELP_VARIABLE										= "HELPVARIABLE";
		public const string PARAM_HELP_CSHARPTOKEN									= "CSHARPTOKEN";
		public const string PARAM_HELP_SENDER_CONTROL								= "SENDER_CONTROL";

		public const string PARAM_LIST_PAGEST										= "LIST_PAGEST";
		public const string PARAM_ORDER												= "ORDER";
		public const string PARAM_DUPLICATE											= "DUPLICATE";
		public const string PARAM_SAVE_FOR_SHAPE									= "SAVE_FOR_SHAPE";

		public const string PARAM_PRESS_CTRL										= "PRESS_CTRL";

		public const string PARAM_ERRORSCOUNT										= "ERRORSCOUNT";

		public const string PARAM_FORCE_DONT_SET_FLAG_SAVE							= "FORCE_DONT_SET_FLAG_SAVE";

		public const string PARAM_FUNCTION_NAME										= "FUNCTION_NAME";

		public const string PARAM_LIST_RESOURCES                                    = "LIST_RESOURCES";

		public const string PARAM_EXCLUDE_RESOURCES_MB                                    = "EXCLUDE_RESOURCES_MB";
		public const string PARAM_REPLACE_RESOURCE_LIST                                 = "REPLACE_RESOURCE_LIST";
		public const string PARAM_REPLACE_RESOURCE_NAME                                 = "REPLACE_RESOURCE_NAME";

		public const string PARAM_LIST_RESOURCES_FILTER_EXT							= "LIST_RESOURCES_FILTER_EXT";

		public const string PARAM_FILTER_ONLY_HIDDEN_PINS							= "FILTER_ONLY_HIDDEN_PINS";
		public const string PARAM_ALIGNMENT_LANG_PRJ_MOD							= "ALIGNMENT_LANG_PRJ_MOD";
		
		public const string PARAM_MODULE_LINKED_TABLE								= "MODULE_LINKED_TABLE";
		public const string PARAM_MODULE_LINKED_LIST								= "MODULE_LINKED_LIST";

		public const string MACROBLOCK_ALIAS										= "MACROBLOCK_ALIAS";
		public const string DELETE_FOR_REPLACE										= "DELETE_FOR_REPLACE";
		public const string CHANGE_AFTER_SAVE_TO_LIB								= "CHANGE_AFTER_SAVE_TO_LIB";
        public const string CHANGE_AFTER_COPY_TO_LIB                                = "CHANGE_AFTER_COPY_TO_LIB";		
		public const string PARAM_SOURCE_MACROBLOCK_ALIAS							= "SOURCE_MACROBLOCK_ALIAS";
		public const string PARAM_MAINTAIN_LAYOUT									= "MAINTAIN_LAYOUT";
		public const string PARAM_REPLACING_MACROBLOCK_GUID							= "REPLACING_MACROBLOCK_GUID";
		/// <summary>
		/// The value repeats the PARAM_ prefix, "PARAM_REPLACING_CAD_OBJECT_LIBRARYID", unlike most
		/// keys here. PARAM_NEW_SHAPE_ELEMENT, PARAM_LOADTW, the two backup-needed flags and
		/// PARAM_ADD_NEW_LIBRARY_FROM_LIB do the same, so stripping PARAM_ from a member name does
		/// not give their value.
		/// </summary>
		public const string PARAM_REPLACING_CAD_OBJECT_LIBRARYID					= "PARAM_REPLACING_CAD_OBJECT_LIBRARYID";
		
		public const int LIBRARY_ID_FOR_WRONG_LIBRARY								= -1;  // Means that older library need update
		public const int LIBRARY_ID_FOR_MINIMUM_1TOOLVERSION_BIGGER					= -5; //Means that library is buggy and there's no turning back
		public const string FORCE_MERGE												= "FORCE_MERGE";	// 0:Don't force, 1:Firmware, 2:project, 3:Both
		public const string PARAM_SAVE_MASK_DECORATION								= "SAVE_MASK_DECORATION";
		public const string PARAM_COPY_LOCALLY_RESOURCE								= "COPY_LOCALLY_RESOURCE";
		public const string PARAM_MODULE_IMPORTED_MODE								= "MODULE_IMPORTED_MODE";

		public const string PARAM_MASK_LOGIC_REF									= "MASK_LOGIC_REF";

		public const string PARAM_WS_GRAPH											= "WORKSHEET_GRAPH";

		public const string PARAM_SKIP_REMOVE_NODE_FROM_SOLUTIONEXPLORER			= "SKIP_REMOVE_NODE_FROM_SOLUTIONEXPLORER";
		public const string PARAM_ADD_EXISTING_PROJECT								= "ADDEXISTINGPROJECT";
		public const string PARAM_OPEN_MODULE										= "OPENMODULE";

		public const string PARAM_RELOAD_PROJECT_MODE								= "RELOADPROJECTMODE";

		public const string PARAM_MULTI_ROWSEL                                      = "MULTI_ROWSEL";
        public const string PARAM_YES_TOALL                                         = "YES_TOALL";

		public const string PARAM_PROJECTSLIST                                      = "PROJECTSLIST";

		public const string PARAM_MUST_SELECT                                       = "MUST_SELECT";
        public const string PARAM_REQUIRE_OBJECT                                    = "REQUIRE_OBJECT";
        public const string PARAM_REQUIRE_NAME                                      = "REQUIRE_NAME";

        public const string PARAM_COMPILE_SAVE                                      = "COMPILE_SAVE";


		public const string PARAM_SHOW_ONLY_BIOS_COMPATIBLE_FOR_CA_ST_LD			= "SHOW_ONLY_BIOS_COMPATIBLE_FOR_CA_ST_LD";

		public const string PARAM_NEW_SHAPE											= "NEW_SHAPE";
		/// <summary>
		/// PARAM_SHAPE_ELEMENT holds "SHAPE_ELEMENT_XML", with a suffix its member name lacks, and
		/// PARAM_NEW_SHAPE_ELEMENT on the next line carries the PARAM_ prefix inside its value.
		/// </summary>
		public const string PARAM_SHAPE_ELEMENT										= "SHAPE_ELEMENT_XML";
		public const string PARAM_NEW_SHAPE_ELEMENT									= "PARAM_NEW_SHAPE_ELEMENT";
		public const string PARAM_SHAPE_OBJ											= "SHAPE_OBJ";
		public const string EXECUTE_NEW_SHAPE										= "EXECUTE_NEW_SHAPE";

		
		public const string PARAM_LOADTW											= "PARAM_LOADTW";

		public const string PARAM_PARENT_PATH                                      = "PARENT_PATH";

		public const string PARAM_FULLPATH_IMAGE                                   = "FULLPATH_IMAGE";

		public const string PARAM_VERY_FULLPATH_IMAGE                              = "VERY_FULLPATH_IMAGE";

		public const string PARAM_REF_IMAGE                                        = "REF_IMAGE";
		public const string PARAM_IMAGE_OF_PROJECT                                 = "IMAGE_OF_PROJECT";
		public const string PARAM_IMAGE_OF_SOLUTION                                = "IMAGE_OF_SOLUTION";

		public const string PARAM_SAVING_SOLUTION                                  = "SAVING_SOLUTION";		
		
		public const string PARAM_BACKUP_PROJECT_IS_NEEDED                         = "PARAM_BACKUP_PROJECT_IS_NEEDED";
		public const string PARAM_BACKUP_SOLUTION_IS_NEEDED                        = "PARAM_BACKUP_SOLUTION_IS_NEEDED";
		/// <summary>
		/// Both values begin with a space before the flag. Appending one to an existing string
		/// therefore yields a separate token: "x" + BACKUP_PROJECT gives "x -p". Trimming the value
		/// would run the flag into the preceding text.
		/// </summary>
		public const string BACKUP_SOLUTION															= " -s";
		public const string BACKUP_PROJECT															= " -p";
		/// <summary>
		/// Bare file and directory names with no separators, suited to Path.Combine onto a base
		/// directory. For example, Path.Combine(dir, XCOPY_LOG_DIR, XCOPY_LOG_FILE) ends in Log
		/// followed by xCopy.log.
		/// </summary>
		public const string XCOPY_LOG_FILE                                          = "xCopy.log";
		public const string XCOPY_LOG_DIR                                           = "Log";
		public const string FRAMEWORK_DIR                                           = "Framework";

		/// <summary>
		/// Mixed-case keys, "BackupPath" and "Item_To_Backup", which do not match upper-case
		/// spellings.
		/// </summary>
		public const string PARAM_BACKUP_PATH                                       = "BackupPath";
		public const string PARAM_ITEM_TO_BACKUP                                    = "Item_To_Backup";

        //Checks
        public const string DUPLICATED_UR_EXISTING                                  = "DuplicatedUR_Existing";

        /// <summary>
        /// Each value is a token enclosed in percent signs: a shared group prefix, a dot, and the
        /// member's own name. The three closing and save members below use the same shape and
        /// prefix, and new entries in this group should keep that shape so they look like the
        /// existing tokens.
        /// </summary>
        public const string BACKUPFAILED_ASK_ALTERNATIVE_PATH						= "%SAFESAVE.BACKUPFAILED_ASK_ALTERNATIVE_PATH%";
		public const string BACKUPFAILED_PROJECT_CONTINUE							= "%SAFESAVE.BACKUPFAILED_PROJECT_CONTINUE%";
		public const string BACKUPFAILED_SOLUTION_CONTINUE							= "%SAFESAVE.BACKUPFAILED_SOLUTION_CONTINUE%";
		public const string BACKUPFAILED_WARNING									= "%SAFESAVE.BACKUPFAILED_WARNING%";
		public const string BACKUPFAILED_ERROR										= "%SAFESAVE.BACKUPFAILED_ERROR%";
		public const string BACKUPPING_SOLUTION										= "%SAFESAVE.BACKUPPING_SOLUTION%";
		public const string BACKUPPING_PROJECT										= "%SAFESAVE.BACKUPPING_PROJECT%";
		public const string BACKUPFAILED_PATH_TOO_LONG								= "%SAFESAVE.BACKUPFAILED_PATH_TOO_LONG%";

		public const string CLOSING1TOOL											= "%SAFESAVE.CLOSING1TOOL%";
		public const string CLOSING1TOOL_REFRESH									= "%SAFESAVE.CLOSING1TOOL_REFRESH%";
		public const string SAVE_OK_CLOSE1TOOL										= "%SAFESAVE.SAVE_OK_CLOSE1TOOL%";
        public const string EXTENSION_KEY_LAYOUT                                    = "1kl";
        public const string PARAM_RELOAD_FROM_BE                                    = "RELOAD_FROM_BE";

		public const string PARAM_FILENAME											= "FILENAME";



		public const string PARAM_IMPORTMODE                                        = "IMPORTMODE";

		public const string PARAM_BREAKPOINTCROSSTABLE_ORDERED						= "BREAKPOINTCROSSTABLE_ORDERED";
		public const string PARAM_BREAKPOINTCROSSTABLE_DISPLAY_LANGUAGE				= "BREAKPOINTCROSSTABLE_DISPLAY_LANGUAGE";
		public const string PARAM_BREAKPOINTCROSSTABLE_LADDER_OFFSET				= "BREAKPOINTCROSSTABLE_LADDER_OFFSET";
		

		public const string PARAM_ADD_NEW_LIBRARY_FROM_LIB                          = "PARAM_ADD_NEW_LIBRARY_FROM_LIB";
		/// <summary>
		/// HEADER_NODE and SHAPE_NODE are upper case, while CADENTITY_NODE and OBJECTGUID_NODE are
		/// mixed case ("CadEntity", "ObjectGUID"). Name matching against these is case-sensitive by
		/// default, so each must be written exactly as here.
		/// </summary>
		public const string HEADER_NODE												= "HEADER";
		public const string SHAPE_NODE												= "SHAPE";
		public const string CADENTITY_NODE											= "CadEntity";
		public const string OBJECTGUID_NODE											= "ObjectGUID";
		public const string PARAM_PLANID											= "PLANID";

		public const string PARAM_UNITADDRESS 										= "UNITADDRESS";

		/// <summary>
		/// PARAM_LINK holds "NETLINK" and PARAM_PLANS_LIST holds "NETPLANSLIST", both with a NET
		/// prefix that their member names lack. The earlier PARAM_PLANS holds plain "PLANS" and is
		/// a separate key.
		/// </summary>
		public const string PARAM_NETLINKLIST										= "NETLINKLIST";
		public const string PARAM_LINK												= "NETLINK";
		public const string PARAM_PARAMETRIC										= "PARAMETRIC";
		public const string PARAM_PLANS_LIST                                        = "NETPLANSLIST";

		public const string PARAM_NETPLANID											= "NETPLANID";
		public const string PARAM_NETPLANADDRESS									= "NETPLANADDRESS";
		public const string PARAM_NETPLACEHODER										= "NETPLACEHODER";
		
		public const string PARAM_MAX_PLAN_NUMBER									= "MAX_PLAN_NUMBER";
		public const string PARAM_ADD_PLAN_VARIABLES								= "ADD_PLAN_VARIABLES";
		/// <summary>
		/// Holds "TARGET_COMPARE", without the PLAN segment of its member name.
		/// </summary>
		public const string PARAM_PLAN_TARGET_COMPARE								= "TARGET_COMPARE";

		/// <summary>
		/// Lower-case phrases with spaces rather than key-style identifiers, so they compare equal
		/// only to text with the same spacing and case.
		/// </summary>
		public const string NEED_UPDATE_DEP                                         = "need update dependency";
		public const string WRONG_DEP_VERSION                                       = "wrong dependency version";
		public const string CONVERT_DEP_TO_VERSION                                  = "convert dependency to version";

		//Autotest e DRMT
		/// <summary>
		/// Prefisso del nome degli oggetti contententi i risultati delle Azioni chiamate dal riquadro AutoTest
		/// </summary>
		public const string AUTOTEST_TEST_RESULT_PREFIX								= "Exe_";
		/// <summary>
		/// Declared as char rather than string, so they compare directly with a single character of
		/// a name and fit char-based calls such as IndexOf or Split.
		/// </summary>
		public const char AUTOTEST_TEST_LEFT_BRACKET								= '(';
		public const char AUTOTEST_TEST_RIGHT_BRACKET								= ')';
		#region CONSTRUCTOR

		/// <summary>
		/// Empty and public, so new Constants() compiles, but the instance carries no state and
		/// reaches nothing that the type name does not already reach.
		/// </summary>
		public Constants()
		{
		}

		#endregion

	}
	#endregion
}
