#region Usings


#endregion

namespace InterfaceEditorUtil
{
	/// <summary> 
	/// This class contains the constants for the script.
	/// </summary>
    public class ConstantsEngine
    {
        #region Constants
        /// <summary>
        /// The name of type property for find item selection
        /// </summary>
        public const string PARAM_SELECT_TYPE = "TYPE";

        /// <summary>
        /// Key for the properties entry in a find-item selection. Its text is also used by
        /// PARAM_SELECT_OUTPUT_PROPERTIES, PARAM_ADD_OUT_PROPERTIES, PARAM_MOVE_OUT_PROPERTIES and
        /// PARAM_RESIZE_OUT_PROPERTIES, so one parameter collection cannot carry two of these as
        /// separate entries.
        /// </summary>
        public const string PARAM_SELECT_TYPE_PROPERTIES = "PROPERTIES";

        /// <summary>
        /// The name of type output wsobjectlist for find item selection
        /// </summary>
        public const string PARAM_SELECT_OBJECTWSLIST = "OBJECTWSLIST";

        /// <summary>
        /// The name of type output properties for find item selection
        /// </summary>
        public const string PARAM_SELECT_OUTPUT_PROPERTIES = "PROPERTIES";

        /// <summary>
        /// The name of parameter for find item selection
        /// </summary>
        public const string PARAM_SELECT_ID = "ID";

        /// <summary>
        /// The name of fisical data 
        /// </summary> 
        public const string PARAM_PROJECT = "PROJECT";

        /// <summary>
        /// Key for the project reference passed to engine calls. It differs from
        /// PARAM_PROJECTREFERENCE_NEW and from PARAM_GEN_PROJECTREFERENCE, which are separate keys
        /// with their own texts.
        /// </summary>
        public const string PARAM_PROJECT_REF = "PROJECTREF";

        /// <summary>
        /// The name of input data for method to reference a project.
        /// </summary>
        public const string PARAM_PROJECTREFERENCE_NEW = "PROJECTREFERENCE_NEW";

        /// <summary>
        /// Input key for the object list when adding an item. It has the same text as
        /// PARAM_SELECT_OBJECTWSLIST, PARAM_LOAD_OUT_OBJECTWSLIST, PARAM_MOVE_OBJECTWSLIST and
        /// PARAM_RESIZE_OBJECTWSLIST, so a value stored under any of them is found under all the
        /// others. Changing one of these texts alone breaks that match.
        /// </summary>
        public const string PARAM_ADD_OBJECTWSLIST = "OBJECTWSLIST";
        /// <summary>
        /// The name of input data  for add item.
        /// </summary>
        public const string PARAM_ADD_CONN_MASK = "CONN_MASK_REFERENCE";
        /// <summary>
        /// The name of input data  for add item.
        /// </summary>
        public const string PARAM_ADD_FILENAME = "FILENAME";
        /// <summary>
        /// The name of input data  for add item.
        /// </summary>
        public const string PARAM_ADD_SIZE = "SIZE";
        /// <summary>
        /// The name of input data  for add item.
        /// </summary>
        public const string PARAM_ADD_POSITION = "POSITION";
        /// <summary>
        /// The name of input data  for add item.
        /// </summary>
        public const string PARAM_ADD_NAME = "NAME";
        /// <summary>
        /// The name of input data  for add item.
        /// </summary>
        public const string PARAM_ADD_ID = "ID";
        /// <summary>
        /// The name of input data  for add item.
        /// </summary>
        public const string PARAM_ADD_TYPE = "TYPE";
        /// <summary>
        /// The name of input data  for add item.
        /// </summary>
        public const string PARAM_ADD_DUMMY = "ADD_DUMMY";
        /// <summary>
        /// The name of input data for add connection.
        /// </summary>
        public const string PARAM_ADD_START_POS = "START_POS";
        /// <summary>
        /// The name of input data for add connection.
        /// </summary>
        public const string PARAM_ADD_END_POS = "END_POS";
        /// <summary>
        /// The name of input data for add connection.
        /// </summary>
        public const string PARAM_ADD_START_ORIENT = "START_ORIENT";
        /// <summary>
        /// The name of input data for add connection.
        /// </summary>
        public const string PARAM_ADD_END_ORIENT = "END_ORIENT";
        /// <summary>
        /// The name of input data for add connection.
        /// </summary>
        public const string PARAM_ADD_START_NAME = "START_NAME";
        /// <summary>
        /// The name of input data for add connection.
        /// </summary>
        public const string PARAM_ADD_END_NAME = "END_NAME";
        /// <summary>
        /// The name of input data for add connection.
        /// </summary>
        public const string PARAM_ADD_START_ID = "START_ID";
        /// <summary>
        /// The name of input data for add connection.
        /// </summary>
        public const string PARAM_ADD_END_ID = "END_ID";
        /// <summary>
        /// The name of input data for add connection.
        /// </summary>
        public const string PARAM_ADD_START_TYPE = "START_TYPE";
        /// <summary>
        /// The name of input data for add connection.
        /// </summary>
        public const string PARAM_ADD_END_TYPE = "END_TYPE";
        /// <summary>
        /// The name of input data for add connection.
        /// </summary>
        public const string PARAM_ADD_DESCRIPTION = "DESCRIPTION";
        /// <summary>
        /// The name of input data for add connection.
        /// </summary>
        public const string PARAM_ADD_MASK_TYPE = "MASK_TYPE";
        /// <summary>
        /// The name of input data for add connection.
        /// </summary>
        public const string PARAM_ADD_IMGKEY = "IMGKEY";

        /// <summary>
        /// The name of input for XML properties
        /// </summary>
        public const string PARAM_ADD_XMLPROPERTIES = "XMLPROPERTIES";
        /// <summary>
        /// The name of output for reference objects
        /// </summary>
        public const string PARAM_ADD_OUT_OBJECTWSREFERENCE = "OBJECTWSREFERENCE";

        /// <summary>
        /// The name of output for reference
        /// </summary>
        public const string PARAM_ADD_OUT_CONN_MASK = "CONN_MASK_REFERENCE";
        /// <summary>
        /// The name of output for item
        /// </summary>
        public const string PARAM_ADD_OUT_PROPERTIES = "PROPERTIES";

        /// <summary>
        /// The name of output for type string
        /// </summary>
        public const string PARAM_ADD_OUT_OUTPUTOBJECTWS = "OUTPUTOBJECTWS";

        /// <summary>
        /// The name of output for mask physical string
        /// </summary>
        public const string PARAM_ADD_OUT_OUTPUT_MASKPHYSICAL = "MASKPHYSICAL";

        /// <summary>
        /// The name of type for selection document
        /// </summary>
        public const string PARAM_ADD_LOOP = "LOOP";

        /// <summary>
        /// The name of mask for selection document  
        /// </summary>
        public const string PARAM_ADD_MASK = "MASK";

        /// <summary>
        /// The name of worksheet for selection document  
        /// </summary>
        public const string PARAM_ADD_WORKSHEET = "WORKSHEET";

        /// <summary>
        /// The name of wire for selection document  
        /// </summary>
        public const string PARAM_ADD_WIRE = "WIRE";

        /// <summary>
        /// The name of field for selection document  
        /// </summary>
        public const string PARAM_ADD_FIELD = "FIELD";

        /// <summary>
        /// The name of library version for save function
        /// </summary>
        public const string PARAM_SAVE_LIBRARYVERSION = "LIBRARYVERSION";

        /// <summary>
        /// The name of project content for save function
        /// </summary>
        public const string PARAM_SAVE_PROJECTCONTENT = "PROJECTCONTENT";

        /// <summary>
        /// The name of path for save function
        /// </summary>
        public const string PARAM_SAVE_PROJECTPATH = "PROJECTPATH";

        /// <summary>
        /// The name of dontsndsaveevent for save function
        /// </summary>
        public const string PARAM_DONTSENDSAVEEVENT = "DONTSENDSAVEEVENT";

        /// <summary>
        /// The name of properties for new worksheet
        /// </summary>
        public const string PARAM_NEWWRKSH_WORKSHEETPROP = "WORKSHEETPROPERTIES";
        /// <summary>
        /// Output key for the properties of a new worksheet. It has the same text as the input key
        /// PARAM_NEWWRKSH_WORKSHEETPROP, so if input and output share one collection, the output
        /// replaces the input.
        /// </summary>
        public const string PARAM_NEWWRKSH_OUT_WRKSHPROPERTIES = "WORKSHEETPROPERTIES";

        /// <summary>
        /// The name of filename for load project
        /// </summary>
        public const string PARAM_LOAD_FILENAME = "FILENAME";

        /// <summary>
        /// The name of library for load project
        /// </summary>
        public const string PARAM_LOAD_LIBRARY = "LIBRARY";

        /// <summary>
        /// The name of library version for load project
        /// </summary>
        public const string PARAM_LOAD_LIBRARYVERSION = "LIBRARYVERSION";

        /// <summary>
        /// The name of image for load project
        /// </summary>
        public const string PARAM_LOAD_ERRIMAGE = "ERRIMAGE";
        /// <summary>
        /// The name of object wsobjectlist for load project
        /// </summary>
        public const string PARAM_LOAD_OUT_OBJECTWSLIST = "OBJECTWSLIST";
        /// <summary>
        /// The name of object ItemList for load project
        /// </summary>
        public const string PARAM_LOAD_OUT_MASKLIST = "ITEMLIST";
        /// <summary>
        /// The name of object LoopList for load project
        /// </summary>
        public const string PARAM_LOAD_OUT_LOOPLIST = "LOOPLIST";

        /// <summary>
        /// The name of object Values for load project
        /// </summary>
        public const string PARAM_LOAD_OUT_VALUES = "VALUES";
        /// <summary>
        /// The name of object ItemList for load project
        /// </summary>
        public const string PARAM_LOAD_OUT_ITEMLIST = "MASKLIST";
        /// <summary>
        /// The name of object WorksheetProperties for load project
        /// </summary>
        public const string PARAM_LOAD_OUT_WORKSHEETPROPERTIES = "WORKSHEETPROPERTIES";
        /// <summary>
        /// The name of object WorksheetReference for load project
        /// </summary>
        public const string PARAM_LOAD_OUT_WORKSHEETREFERENCE = "WORKSHEETREFERENCE";
        /// <summary>
        /// The name of object LOAD_OUT_SEPARATED_LIST_MASK for load project
        /// </summary>
        public const string PARAM_LOAD_OUT_SEPARATED_LIST_MASK = "LOAD_OUT_SEPARATED_LIST_MASK";
        /// <summary>
        /// The name of object LOAD_OUT_SEPARATED_LIST_WIRE for load project
        /// </summary>
        public const string PARAM_LOAD_OUT_SEPARATED_LIST_WIRE = "LOAD_OUT_SEPARATED_LIST_WIRE";
        /// <summary>
        /// The name of object LOAD_OUT_SEPARATED_LIST_LOOP for load project
        /// </summary>
        public const string PARAM_LOAD_OUT_SEPARATED_LIST_LOOP = "LOAD_OUT_SEPARATED_LIST_LOOP";

        // name of parameters for the method LoadProject, it defines a key-value with the id  of terminal and the name of loop.
        public const string PARAM_DICTIONARY_TERMINAL_LOOPNAME = "DICTIONARY_TERMINAL_LOOPNAME";

        /// <summary>
        /// The name of objectwslist for move connection
        /// </summary>
        public const string PARAM_MOVE_OBJECTWSLIST = "OBJECTWSLIST";

        /// <summary>
        /// The name of type movement for move connection
        /// </summary>
        public const string PARAM_MOVE_MOVEMENT = "MOVEMENT";

        /// <summary>
        /// The properties for move connection.
        /// </summary>
        public const string PARAM_MOVE_OUT_PROPERTIES = "PROPERTIES";

        /// <summary>
        /// The name of objectwslist for resize connection
        /// </summary>
        public const string PARAM_RESIZE_OBJECTWSLIST = "OBJECTWSLIST";
        /// <summary>
        /// The name of size for resize connection
        /// </summary>
        public const string PARAM_RESIZE_SIZE = "SIZE";
        /// <summary>
        /// The name of type movement for move connection
        /// </summary>
        public const string PARAM_RESIZE_MOVEMENT = "MOVEMENT";
        /// <summary>
        /// The name of output properties for resize connection
        /// </summary>
        public const string PARAM_RESIZE_OUT_PROPERTIES = "PROPERTIES";

        /// <summary>
        /// The name of Filename for save As
        /// </summary>
        public const string PARAM_SAVEFILENAME = "SAVEFILENAME";

        // Names
        /// <summary>
        /// The project file root section
        /// </summary>
        public const string PROJECTFILE_ROOT_SECT = "Project";
        /// <summary>
        /// The name of data section
        /// </summary>
        public const string PROJECTFILE_INTERFACE_SECT = "Interface";
        /// <summary>
        /// The name of items section
        /// </summary>
        public const string PROJECTFILE_WORKSHEET_SECT = "WorkSheet";
        /// <summary>
        /// The name of terminal section
        /// </summary>
        public const string PROJECTFILE_TERMINAL_SECT = "Terminal";

        /// <summary>
        /// The name of mask section
        /// </summary>
        public const string WORKSHEET_MASK_SECT = "Mask";

        /// <summary>
        /// The name of loop section
        /// </summary>
        public const string WORKSHEET_LOOP_SECT = "Loop";

        /// <summary>
        /// The name of wire section
        /// </summary>
        public const string WORKSHEET_WIRE_SECT = "Wire";

        /// <summary>
        /// The name of items section
        /// </summary>
        public const string PROJECTFILE_ITEMS_SECT = "Items";
        
        /// <summary>
        /// The name of items section
        /// </summary>
        public const string PROJECTFILE_ITEM_DYNPROP = "DynamicProperties";

        /// <summary>
        /// The name of parameter for DIZ guid check.
        /// </summary>
        public const string PARAM_DIZ_CHECK_GUID = "DIZ_CHECK_GUID";

        /// <summary>
        /// The workssheet creation for copy/paste
        /// </summary>
        public const string PARAM_GEN_ACTIVEWORKSHEET = "ACTIVEWORKSHEET";
        /// <summary>
        /// The name reference for worksheet
        /// </summary>
        public const string PARAM_GEN_WORKSHEETREFERENCE = "WORKSHEETREFERENCE";
        /// <summary>
        /// The name parameter key for extra info load module. (contains Terminal)
        /// </summary>
        public const string PARAM_WORKSHEET_LOADMODULE_EXTRAINFO = "WORKSHEET_LOADMODULE_EXTRAINFO";
        /// <summary>
        /// The name parameter key for XmlNode worksheet.
        /// </summary>
        public const string PARAM_XML_NODE_WORKSHEET = "XML_NODE_WORKSHEET";
        /// <summary>
        /// The name referece for mask
        /// </summary>
        public const string PARAM_GEN_MASKREFERENCE = "MASKREFERENCE";

        /// <summary>
        /// The name reference for field
        /// </summary>
        public const string PARAM_GEN_FIELDREFERENCE = "FIELDREFERENCE";

        /// <summary>
        /// The name reference for loop
        /// </summary>
        public const string PARAM_GEN_LOOPREFERENCE = "LOOPREFERENCE";
        /// <summary>
        /// The name encoging in ID! For Script copy/paste
        /// </summary>
        public const string PARAM_GEN_ENCODING = "ENCODING";

        /// <summary>
        /// The name worksheet for copy/paste
        /// </summary>
        public const string PARAM_WORKSHEET = "WORKSHEET";

        //Script: terminal reference
        public const string PARAM_GEN_TERMINAL = "TERMINALREFERENCE";
        //Script:Add project reference in parameters
        public const string PARAM_GEN_PROJECTREFERENCE = "PROJECTREFERENCE";

        /// <summary>
        /// The name parameter for key dictionary zoom mode Terminal.
        /// </summary>
        public const string PARAM_DICT_ZOOMMODE_TERMINAL = "DICTZOOMMODETERMINAL";

        /// <summary>
        /// The name reference for document translated.
        /// </summary>
        public const string PARAM_GEN_DOCUMENTTRANSLATEDREFERENCE = "DOCUMENTTRANSLATEDREFERENCE";

        /// <summary>
        /// The name fullpath reference for resource project in IE.
        /// </summary>
        public const string PARAM_RESOURCEPROJECT_FULLPATH = "RESOURCEPROJECT_FULLPATH";

        /// <summary>
        /// The parameter name for insert field by dialog
        /// </summary>
        public const string PARAM_FIELDBYDIALOG = "FIELDBYDIALOG";

        /// <summary>
        /// Parameter key for the foreground context. It is a plain text key, so callers and
        /// receivers must use this exact text.
        /// </summary>
        public const string PARAM_FOREGROUNDCONTEXT = "FOREGROUNDCONTEXT";

        // Alignment
        public const string PARAM_ALIGNMENT_LANG_PRJ_MOD = "ALIGNMENT_LANG_PRJ_MOD";
        #endregion
    }
}
