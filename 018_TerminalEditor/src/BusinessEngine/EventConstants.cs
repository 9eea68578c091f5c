/*
 * Holds the names of events and of their parameters as public string constants. Comments group
 * them into undo/redo and document events, parameter keys, events to and from the simulator with
 * their parameters, export/import progress, compile/process progress, and one CAD event. The class
 * has no state and no methods, so using code gets only these literal values. C# copies const
 * values into every assembly that uses them at compile time, so a changed value takes effect there
 * only after that assembly is rebuilt.
 */
using System;

namespace BusinessEngine {
    /// <summary>
    /// The class is not static but holds only const members, which are implicitly static. They are
    /// reached as EventConstants.NAME, and an instance would carry no data.
    /// </summary>
    public class EventConstants {
        // contesti di evento (chi invia l'evento)
        public const String GLOBAL_CTX = "GLOBAL";

        // eventi
        public const string EVENT_BEGIN_UNDOREDO = "BEGIN_UNDOREDO";
        /// <summary>
        /// In this first group of event names, each value is its identifier without the EVENT_
        /// prefix; for example, EVENT_END_UNDOREDO holds END_UNDOREDO.
        /// </summary>
        public const string EVENT_END_UNDOREDO = "END_UNDOREDO";
        public const string EVENT_RAISING_CTX = "RAISING_CTX";
        public const string EVENT_STARTING_DOC = "STARTING_DOC";
        /// <summary>
        /// STARTING_DOC is a prefix of STARTING_DOC_REF, so only a whole-string comparison tells
        /// these two events apart.
        /// </summary>
        public const string EVENT_STARTING_DOC_REF = "STARTING_DOC_REF";

        public const string EVENT_UNDOREDO_SEND_DATA = "UNDOREDO_SEND_DATA";
        public const string EVENT_UNDOREDO_DATA_LIST = "UNDOREDO_DATA_LIST";

        public const string EVENT_PLUGINCONFIGURATIONCHANGED = "PLUGINCONFIGURATIONCHANGED";

        public const string EVENT_GETOBJECTPINCOLLECTION = "GETOBJECTPINCOLLECTION";

        // parametri di eventi
        public const string EVENTPARAM_ACTIONNAME = "ACTIONNAME";
        /// <summary>
        /// Most parameter keys are their identifier without the EVENTPARAM_ prefix, but several
        /// below are not. The value to rely on is the literal on the right.
        /// </summary>
        public const string EVENTPARAM_CANUNDO = "CANUNDO";
        public const string EVENTPARAM_CANREDO = "CANREDO";

        public const string EVENTPARAM_RAISINGCONTEXT = "RAISINGCONTEXT";
        public const string EVENTPARAM_OBJECTGUID = "OBJECTGUID";
        public const string EVENTPARAM_OBJECT_LIBRARY_ID = "OBJECT_LIBRARY_ID";
        /// <summary>
        /// This value is MOD_INTERNAL_NAME, a different string from the MODULEINTERNALNAME key
        /// further down, so the two constants name separate parameters.
        /// </summary>
        public const string EVENTPARAM_OBJECT_INTERNALNAME = "MOD_INTERNAL_NAME";
        public const string EVENTPARAM_PINCOLLECTION = "PINCOLLECTION";

        public const string EVENTPARAM_MODULEXMLDESCRIPTION = "MODULEXMLDESCRIPTION";
        public const string EVENTPARAM_MODULEPREVIEWICON = "MODULEPREVIEWICON";
        public const string EVENTPARAM_MODULEBACKGROUNDIMAGE = "MODULEBACKGROUNDIMAGE";
        public const string EVENTPARAM_MODULPORTNAME = "MODULEPORTNAME";

        public const string EVENTPARAM_PAGE = "PAGE";
        public const string EVENTPARAM_PAGEST = "PAGEST";
        public const string EVENTPARAM_PROJECTFULLPATH = "PROJECTFULLPATH";
        public const string EVENTPARAM_MASTERIMAGE = "MASTERIMAGE";
        public const string EVENTPARAM_WORKSHEET = "WORKSHEET";
        public const string EVENTPARAM_NETWORKSHEET = "NETWORKSHEET";
        public const string EVENTPARAM_WORKSHEETNAME = "WORKSHEETNAME";
        public const string EVENTPARAM_WORKSHEETOLDNAME = "WORKSHEETOLDNAME";
        public const string EVENTPARAM_TERMINALDISPLAYNAME = "TERMINALDISPLAYNAME";
        public const string EVENTPARAM_SOLUTION = "SOLUTION";

        public const string EVENTPARAM_OLDSIMREFERENCE = "OLDSIMREFERENCE";
        public const string EVENTPARAM_NEWSIMREFERENCE = "NEWSIMREFERENCE";

        public const string EVENTPARAM_OLDCADREFERENCE = "OLDCADREFERENCE";
        public const string EVENTPARAM_NEWCADREFERENCE = "NEWCADREFERENCE";
        public const string EVENTPARAM_CADITEMREFERENCE = "CADITEMREFERENCE";
        public const string EVENTPARAM_CADITEM = "CADITEM";
        public const string EVENTPARAM_CONTROLLERTYPE = "CONTROLLERTYPE";
        
        public const string EVENTPARAM_PROJECT = "PROJECT";
        public const string EVENTPARAM_PROJECTSOLUTIONNODE = "PROJECTSOLUTIONNODE";
        public const string EVENTPARAM_BACKGROUDCOMPILATION = " ISBACKGROUNDCOMPILATION";
        public const string EVENTPARAM_MISSEDPROJECTITEMS = " MISSEDPROJECTITEMS";
        public const string EVENTPARAM_SOLUTIONTREENODE = " SOLUTIONTREENODE";

        public const string EVENTPARAM_MODULEINTERNALNAME = "MODULEINTERNALNAME";
        public const string EVENTPARAM_TERMINALREFERENCE = "TERMINALREFERENCE";
        public const string EVENTPARAM_VARIABLE = "VARIABLE";
        /// <summary>
        /// These four keys keep the EVENTPARAM_ prefix inside their values (for example
        /// EVENTPARAM_VARIABLEORIGINALNAME), unlike the neighbouring VARIABLE and OLDVARIABLE.
        /// </summary>
        public const string EVENTPARAM_VARIABLEORIGINALNAME = "EVENTPARAM_VARIABLEORIGINALNAME";
        public const string EVENTPARAM_VARIABLEORIGINALDOMAIN = "EVENTPARAM_VARIABLEORIGINALDOMAIN";
        public const string EVENTPARAM_VARIABLEORIGINALLIMITS = "EVENTPARAM_VARIABLEORIGINALLIMITS";
        public const string EVENTPARAM_VARIABLEISLIMITPROP = "EVENTPARAM_VARIABLEISLIMITPROP";
        public const string EVENTPARAM_OLDVARIABLE = "OLDVARIABLE";
        public const string EVENTPARAM_PROJECTNAME = "PROJECTNAME";
        public const string EVENTPARAM_PROJECTOLDNAME = "PROJECTOLDNAME";
        public const string EVENTPARAM_PROJECTREFERENCE = "PROJECTREFERENCE";

        public const string EVENTPARAM_DEPENDENCYOBJECT = "DEPENDENCYOBJECT";
        public const string EVENTPARAM_DEPENDENCYNAME = "DEPENDENCYNAME";

        public const string EVENTPARAM_OLDLIBRARY = "OLDLIBRARY";
        public const string EVENTPARAM_NEWLIBRARY = "NEWLIBRARY";

        public const string EVENTPARAM_CLOSESOLUTION = "CLOSESOLUTION";
        public const string EVENTPARAM_CLONE = "CLONE";
        public const string EVENTPARAM_RESOURCENAME = "RESOURCENAME";
        public const string EVENTPARAM_TASKNAME = "TASKNAME";
        public const string EVENTPARAM_TASKREFERENCE = "TASKREFERENCE";
        public const string EVENTPARAM_PAGENAME = "PAGENAME";
        public const string EVENTPARAM_PAGEOLDNAME = "PAGEOLDNAME";
        public const string EVENTPARAM_PAGEOLDDESCRIPTION = "PAGEOLDDESCRIPTION";
        public const string EVENTPARAM_NETWORKSHEETOLDNAME = "NETWORKSHEETOLDNAME";
        public const string EVENTPARAM_GENERALOBJECT = "GENERALOBJECT";

        public const string EVENTPARAM_PRINTERSETTINGS = "PRINTERSETTINGS";
        public const string EVENTPARAM_ALLOWCANCEL = "ALLOWCANCEL";

        public const string EVENTPARAM_PAGEREFERENCE = "PAGEREFERENCE";
        public const string EVENTPARAM_PAGEFORMAT = "PAGEFORMAT";
        public const string EVENTPARAM_PAGEOLDFORMAT = "PAGEOLDFORMAT";

        public const string EVENTPARAM_MASTERVARIABLEREFERENCE = "MASTERVARIABLEREFERENCE";

        public const string EVENTPARAM_SOLUTIONNAME = "SOLUTIONNAME";
        public const string EVENTPARAM_SAVETOFILE = "SAVETOFILE";

        /// <summary>
        /// This has the same value, RESULT, as PARAM_SIM_RESULT in the simulator parameters, so the
        /// two constants are interchangeable as strings.
        /// </summary>
        public const string EVENTPARAM_RESULT = "RESULT";
        
        public const string EVENTPARAM_MASTERVARIABLE = "MASTERVARIABLE";
        public const string EVENTPARAM_SIMVARIABLES = "SIMVARIABLES";
        /// <summary>
        /// The value drops the SIM_ part of the identifier and is just FIND_LOCAL.
        /// </summary>
        public const string EVENTPARAM_SIM_FIND_LOCAL = "FIND_LOCAL";
        public const string EVENTPARAM_SIMMODULEPATHS = "SIMMODULEPATHS";
        public const string EVENTPARAM_SIMPINS = "SIMPINS";
        public const string EVENTPARAM_SIMVALUES = "SIMVALUES";
        public const string EVENTPARAM_MACROBLOCKVARIABLES = "MACROBLOCKVARIABLES";
        public const string EVENTPARAM_NEW_MACROBLOCK = "NEWMACROBLOCK";
        public const string EVENTPARAM_REFRESH_CADITEM_LIST = "REFRESH_CADITEM_LIST";
        public const string EVENTPARAM_DICT_VARS_NAME = "DICT_VARS_NAME";
        public const string EVENTPARAM_CHANGEDVARIABLES = "CHANGEDVARIABLES";
        public const string EVENTPARAM_MODULEOLDGENREFERENCE = "MODULEOLDGENREFERENCE";
        public const string EVENTPARAM_MODULENEWGENREFERENCE = "MODULENEWGENREFERENCE";
        public const string EVENTPARAM_COMPILERCONFIGURATION = "COMPILERCONFIGURATION";
        /// <summary>
        /// The value is spelled out as WORKSHEETREFERENCE, while the list key below keeps the short
        /// form WSREFERENCE_LIST.
        /// </summary>
        public const string EVENTPARAM_WSREFERENCE = "WORKSHEETREFERENCE";
        public const string EVENTPARAM_WSREFERENCE_LIST = "WSREFERENCE_LIST";
        public const string EVENTPARAM_VARIABLELIST = "VARIABLELIST";
        public const string EVENTPARAM_ISPIN_CHECKED = "ISPINCHECKED";
        public const string EVENTPARAM_LIBRARYRESOURCE = "LIBRARYRESOURCE";
        public const string EVENTPARAM_NETWORKSHEETREFERENCE = "NETWORKSHEETREFERENCE";
        public const string EVENTPARAM_LASTDROPPEDIMAGEPATH = "LASTDROPPEDIMAGEPATH";
        /// <summary>
        /// The value here is the short word SHOWN, not a form of the identifier.
        /// </summary>
        public const string EVENTPARAM_SHOWPINVALUESCHECKED = "SHOWN";

        public const string EVENTPARAM_VVDISABLEREFRESH = "VVDISABLEREFRESH";
        public const string EVENTPARAM_VVREQUIREREFRESH = "VVREQUIREREFRESH";

        public const string EVENTPARAM_RESOURCEREFERENCE = "RESOURCEREFERENCE";
        public const string EVENTPARAM_REFERENCE = "REFERENCE";
        public const string EVENTPARAM_VARIABLENAME = "VARIABLENAME";
        public const string EVENTPARAM_VARIABLEDOMAIN = "VARIABLEDOMAIN";
        public const string EVENTPARAM_INCLUDE_CONSTANT = "INCLUDE_CONSTANT";

        public const string EVENTPARAM_NEEDTOCREATEMASTER = "NEEDTOCREATEMASTER";

		public const string EVENTPARAM_NEED_UPDATE_DEP_TO_NEWER = "NEED_UPDATE_DEP_TO_NEWER";

		public const string EVENTPARAM_UNIQUE_INDEX_BMS = "UNIQUE_INDEX_BMS";

        /// <summary>
        /// The value adds underscores that the identifier lacks: MEMORY_ALLOC_DATA.
        /// </summary>
        public const string EVENTPARAM_MEMORYALLOCDATA = "MEMORY_ALLOC_DATA";

        /// <summary>
        /// The wizard keys drop WIZARD_ from their values and, in the first case, add _BUTTON,
        /// giving ENABLE_CANCEL_BUTTON and TAG_OBJECT.
        /// </summary>
        public const string EVENTPARAM_WIZARD_ENABLE_CANCEL = "ENABLE_CANCEL_BUTTON";
        public const string EVENTPARAM_WIZARD_TAG_OBJECT = "TAG_OBJECT";
        public const string EVENTPARAM_ALIGNMENT_PRJ_MOD_LANG = "ALIGNMENT_PRJ_MOD_LANG";

        /// <summary>
        /// This constant has no EVENTPARAM_ prefix but is declared among the parameter keys; its
        /// value equals its identifier.
        /// </summary>
        public const string MACROBLOCK_ALIAS = "MACROBLOCK_ALIAS";

        public const string EVENTPARAM_RESOURCE_ENABLE = "RESOURCE_ENABLE";
        
        public const string EVENTPARAM_IMPORTED_ONLY_AS_STRATEGY = "IMPORTED_ONLY_AS_STRATEGY";
        public const string EVENTPARAM_TABLE_LANG_NOT_ALIGNED = "TABLE_LANG_NOT_ALIGNED";
        /// <summary>
        /// The value carries a MODULE_ prefix that the identifier does not: MODULE_IMPORTED_MODE.
        /// </summary>
        public const string EVENTPARAM_IMPORTED_MODE = "MODULE_IMPORTED_MODE";
        public const string EVENTPARAM_PASTE_IMPORTED_IN_SAME_PRJ = "PASTE_IMPORTED_IN_SAME_PRJ";
        
        public const string EVENTPARAM_LOAD_ONLY_MODULES_WITH_MASKS = "LOAD_ONLY_MODULES_WITH_MASKS";

        // events sent from simulator environment:
        public const string EVENT_SIM_PROJECTSIMULATIONSTARTED = @"ProjectSimulationStarted";
        /// <summary>
        /// Unlike the upper-case names elsewhere, these simulator event names are mixed case. The @
        /// verbatim marker changes nothing because the strings contain no escapes. C# string
        /// equality is case-sensitive by default, so ProjectSimulationStopped does not equal
        /// PROJECTSIMULATIONSTOPPED.
        /// </summary>
        public const string EVENT_SIM_PROJECTSIMULATIONSTOPPED = @"ProjectSimulationStopped";
        public const string EVENT_SIM_PROJECTSIMULATIONPAUSED = @"ProjectSimulationPaused";

        public const string EVENT_SIM_GETOBJECTFROMGENERICITEMREFERENCEEVENT = @"GetObjectFromGenericItemReferenceEvent";
        public const string EVENT_SIM_CHANGEDVARIABLESBROADCAST = @"ChangedVariablesBroadcast";
        public const string EVENT_SIM_SHOWPINVALUES = @"ShowPinValuesEvent";

        // events sent to simulator environment:

        public const string EVENT_SIM_BREAKPOINTSHOWSOURCE = @"BREAKPOINTSHOWSOURCE";
        /// <summary>
        /// Events in this outgoing group return to upper-case values that match their identifiers,
        /// apart from the two query names below.
        /// </summary>
        public const string EVENT_SIM_BREAKPOINTREACHED = @"BREAKPOINTREACHED";
        public const string EVENT_SIM_SILENTBREAKPOINTREACHED = @"SILENTBREAKPOINTREACHED";
        public const string EVENT_SIM_EXECUTINGATOM = @"EXECUTINGATOM";

        public const string EVENT_SIM_BREAKPOINTREMOVED = @"BREAKPOINTREMOVED";
        public const string EVENT_SIM_BREAKPOINTCHANGED = @"BREAKPOINTCHANGED";
        /// <summary>
        /// The value reverses the word order of the identifier: PINVALUESHOWNQUERY.
        /// </summary>
        public const string EVENT_SIM_QUERYPINVALUESSHOWN = "PINVALUESHOWNQUERY";
        /// <summary>
        /// This value is mixed case, GetBreakpointCrossTableInfo, and shares no spelling with the
        /// identifier's QUERY prefix.
        /// </summary>
        public const string EVENT_SIM_QUERYBREAKPOINTCROSSTABLE_INFO = "GetBreakpointCrossTableInfo";

        public const string EVENT_SIM_GET_CURRENTFORM_CADPINS = "GET_CURRENTFORM_CADPINS";

        // sim events' params:
        public const string PARAM_SIM_DESTINATIONCONTEXT = "DESTINATIONCONTEXT";
        /// <summary>
        /// Simulator parameter values drop the PARAM_SIM_ prefix, so PARAM_SIM_BREAKPOINT holds
        /// BREAKPOINT.
        /// </summary>
        public const string PARAM_SIM_BREAKPOINT = "BREAKPOINT";
        public const string PARAM_SIM_BREAKPOINTUSERNAME = "BREAKPOINTUSERNAME";
        public const string PARAM_SIM_BREAKPOINTLIST = "BREAKPOINTLIST";
        public const string PARAM_SIM_BREAKPOINTPATHLIST = "BREAKPOINTPATHLIST";

        public const string PARAM_SIM_ADDRESS = "ADDRESS";
        public const string PARAM_SIM_FATALERROR = "FATALERROR";
        public const string PARAM_SIM_PATH = "PATH";
        /// <summary>
        /// These three keep SIM_ in their values, for example SIM_CAN_STEPATOM, unlike the other
        /// simulator parameters.
        /// </summary>
        public const string PARAM_SIM_CAN_STEPATOM = "SIM_CAN_STEPATOM";
        public const string PARAM_SIM_OUTOFBOUND = "SIM_OUTOFBOUND";
        public const string PARAM_SIM_STEPINTO = "SIM_STEPINTO";

        public const string PARAM_CADLASTSIM_PATH = "CADLASTSIM_PATH";

        public const string PARAM_SIM_CONDITION = "CONDITION";
        public const string PARAM_SIM_CRITICALVALUE = "CRITICALVALUE";
        public const string PARAM_SIM_TESTVARIABLE = "TESTVARIABLE";
        public const string PARAM_SIM_ENABLED = "ENABLED";
        public const string PARAM_SIM_GOTOBREAKPOINTSOURCE = "GOTOBREAKPOINTSOURCE";
        public const string PARAM_SIM_CRITICALVARIABLE = "CRITICALVARIABLE";
        public const string PARAM_SIM_CRITICALISVARIABLE = "CRITICALISVARIABLE";
        /// <summary>
        /// The value RESULT is identical to EVENTPARAM_RESULT.
        /// </summary>
        public const string PARAM_SIM_RESULT = "RESULT";
        public const string PARAM_SIM_FULLPATH = "FULLPATH";
        /// <summary>
        /// These keys sit under the simulator parameters but use the PARAM_ prefix without SIM_;
        /// each value is the identifier minus PARAM_, with STACK_TOPVALUE losing its underscore to
        /// become STACKTOPVALUE.
        /// </summary>
        public const string PARAM_ISMACROBLOCK = "ISMACROBLOCK";
        public const string PARAM_STACK_TOPVALUE = "STACKTOPVALUE";

        public const string PARAM_ABSOLUTE_IMAGE_FILEPATH = "ABSOLUTE_IMAGE_FILEPATH";
        public const string PARAM_IMAGE_NAME = "IMAGE_NAME";

        public const string EVENTPARAM_MODULE_NAME = "MODULE_NAME";
        public const string EVENTPARAM_TERMINALS_AND_LANGUAGES_LIST = "TERMINALS_AND_LANGUAGES_LIST";

        public const string EVENTPARAM_LIB_NAME = "LIB_NAME";
        public const string EVENTPARAM_LIB_PATH = "LIB_PATH";

        public const string EVENTPARAM_GUID_NEW_OBJECT = "GUID_NEW_OBJECT";
        public const string EVENTPARAM_OLD_CAD_OBJECT = "OLD_CAD_OBJECT";

        // export import progress events
        public const string EVENT_EXPORTIMPORTSTART = "EXPORTIMPORT_START";
        /// <summary>
        /// The START, STEP and END values share the EXPORTIMPORT_ prefix and differ only in the
        /// suffix.
        /// </summary>
        public const string EVENT_EXPORTIMPORTSTEP = "EXPORTIMPORT_STEP";
        public const string EVENT_EXPORTIMPORTEND = "EXPORTIMPORT_END";

        // compile/process events
        public const string EVENT_PROC_SOL = "PROC_SOL";
        public const string EVENT_PROC_PRJ = "PROC_PRJ";
        /// <summary>
        /// The COUNT_ names are distinct strings from the matching PROC_ and COMPILE_ names, so
        /// COUNT_PROC_FILE never equals PROC_FILE.
        /// </summary>
        public const string EVENT_COUNT_PROC_FILE = "COUNT_PROC_FILE";
        public const string EVENT_PROC_FILE = "PROC_FILE";
        public const string EVENT_PROC_FILE_DETAILS = "PROC_FILE_DETAILS";

        public const string EVENT_COMPILE_SOL = "COMPILE_SOL";
        public const string EVENT_COMPILE_PRJ = "COMPILE_PRJ";
        public const string EVENT_COUNT_COMPILE_PRJ = "COUNT_COMPILE_PRJ";
        public const string EVENT_COMPILE_FILE = "COMPILE_FILE";
        public const string EVENT_COMPILE_FILE_DETAILS = "COMPILE_FILE_DETAILS";

        // CAD event
        public const string EVENT_CUT_SHAPE = "CUT_SHAPE";
    }
}
