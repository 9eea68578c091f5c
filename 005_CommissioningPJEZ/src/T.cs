/*
 * Holds the localization keys of the commissioning plugin as string constants and turns them into
 * display text through one shared LocalizedDictionary. Init stores that dictionary in a static
 * field, and every Get overload reads it, so Init must run before lookups if translated text is
 * wanted. Until then, the one-argument Get returns the raw key and the longer forms return the
 * caller's default. The two-argument form also logs an error when a present dictionary gives back
 * null or an empty string. The three-argument form runs the resolved text through string.Format.
 */
using ObjectStore.dictionary;
using CommissioningCommon;

namespace CommissioningPJEZ
{
    /// <summary>
    /// A static class cannot be instantiated, so the dict field is shared by every caller in the
    /// program, and each Get sees whichever dictionary the most recent Init supplied. The members
    /// are const, so their values are compiled into any assembly that references them. Changing a
    /// key string therefore needs those callers rebuilt as well, not only this class.
    /// </summary>
    public static class T
    {
        //FileManagement
        public const string FILEMANAGEMENT_SAVEOK = "%FILEMANAGEMENT.SAVEOK%";
        /// <summary>
        /// Each key here wraps the constant's name in percent signs and turns only its first
        /// underscore into a dot. FILEMANAGEMENT_EXPORTCSV_COLNAME becomes
        /// %FILEMANAGEMENT.EXPORTCSV_COLNAME%, and the later underscore stays. Only the quoted
        /// value reaches the dictionary, so renaming a constant changes no lookup, while editing a
        /// value needs a matching entry in the dictionary given to Init.
        /// </summary>
        public const string FILEMANAGEMENT_SAVEFAIL = "%FILEMANAGEMENT.SAVEFAIL%";
        public const string FILEMANAGEMENT_SAVING = "%FILEMANAGEMENT.SAVING%";
        public const string FILEMANAGEMENT_LOADOK = "%FILEMANAGEMENT.LOADOK%";
        public const string FILEMANAGEMENT_LOADFAIL = "%FILEMANAGEMENT.LOADFAIL%";
        public const string FILEMANAGEMENT_LOADING = "%FILEMANAGEMENT.LOADING%";
        public const string FILEMANAGEMENT_EXPORTOK = "%FILEMANAGEMENT.EXPORTOK%";
        public const string FILEMANAGEMENT_EXPORTFAIL = "%FILEMANAGEMENT.EXPORTFAIL%";
        public const string FILEMANAGEMENT_EXPORTING = "%FILEMANAGEMENT.EXPORTING%";
        public const string FILEMANAGEMENT_DCPROJECT = "%FILEMANAGEMENT.DCPROJECT%";
        public const string FILEMANAGEMENT_DEVICEDEFINITION = "%FILEMANAGEMENT.DEVICEDEFINITION%";
        public const string FILEMANAGEMENT_OVERWRITE = "%FILEMANAGEMENT.OVERWRITE%";
        public const string FILEMANAGEMENT_SAVEBEFOREEXIT = "%FILEMANAGEMENT.SAVEBEFOREEXIT%";
        public const string FILEMANAGEMENT_SAVEPROJECT = "%FILEMANAGEMENT.SAVEPROJECT%";
        /// <summary>
        /// The EXPORTCSV keys below come in separate WINTEXT and WINTITLE keys for the same case,
        /// such as NOMODEL and SUCCESS. Each one is looked up on its own, so a dictionary holding
        /// only one of a pair resolves just that one, and the other falls back.
        /// </summary>
        public const string FILEMANAGEMENT_EXPORTCSV_WINTITLE = "%FILEMANAGEMENT.EXPORTCSV_WINTITLE%";
        public const string FILEMANAGEMENT_EXPORTCSV_COLNAME = "%FILEMANAGEMENT.EXPORTCSV_COLNAME%";
        public const string FILEMANAGEMENT_EXPORTCSV_COLMAINSET = "%FILEMANAGEMENT.EXPORTCSV_COLMAINSET%";
        public const string FILEMANAGEMENT_EXPORTCSV_COLVISIBILITY = "%FILEMANAGEMENT.EXPORTCSV_COLVISIBILITY%";
        public const string FILEMANAGEMENT_EXPORTCSV_COLSETX = "%FILEMANAGEMENT.EXPORTCSV_COLSETX%";
        public const string FILEMANAGEMENT_EXPORTCSV_NOMODEL_WINTEXT = "%FILEMANAGEMENT.EXPORTCSV_NOMODEL_WINTEXT%";
        public const string FILEMANAGEMENT_EXPORTCSV_NOMODEL_WINTITLE = "%FILEMANAGEMENT.EXPORTCSV_NOMODEL_WINTITLE%";
        public const string FILEMANAGEMENT_EXPORTCSV_SUCCESS_WINTEXT = "%FILEMANAGEMENT.EXPORTCSV_SUCCESS_WINTEXT%";
        public const string FILEMANAGEMENT_EXPORTCSV_SUCCESS_WINTITLE = "%FILEMANAGEMENT.EXPORTCSV_SUCCESS_WINTITLE%";

        //Wizard
        public const string WIZARD_BACK = "%WIZARD.BACK%";
        /// <summary>
        /// These keys are separate strings from the EGGSWIZARD keys further down, even where the
        /// suffix matches. A translation for %WIZARD.BACK% therefore has no effect on
        /// %EGGSWIZARD.BACK%, and each needs its own dictionary entry.
        /// </summary>
        public const string WIZARD_CANCEL = "%WIZARD.CANCEL%";
        public const string WIZARD_FINISH = "%WIZARD.FINISH%";
        public const string WIZARD_HELP = "%WIZARD.HELP%";
        public const string WIZARD_NEXT = "%WIZARD.NEXT%";

        //**********************************************************
        //PluginPropertyDevice
        //**********************************************************
        public const string PROPERTYDEVICE_DEVICE = "%PROPERTYDEVICE.DEVICE%";
        /// <summary>
        /// The key prefix is PROPERTYDEVICE, not the heading's PluginPropertyDevice, because only
        /// the quoted value counts. PROPERTYDEVICE_MODEL is looked up as %PROPERTYDEVICE.MODEL%.
        /// </summary>
        public const string PROPERTYDEVICE_FIRMWARE = "%PROPERTYDEVICE.FIRMWARE%";
        public const string PROPERTYDEVICE_MODEL = "%PROPERTYDEVICE.MODEL%";

        //**********************************************************
        //PluginPropertyCommunication
        //**********************************************************
        public const string PROPERTYCOMM_ADDRESS = "%PROPERTYCOMM.ADDRESS%";
        /// <summary>
        /// PROPERTYCOMM_PORTRS485 and PROPERTYCOMM_PORTTLAN are distinct keys from HOME_RS485 and
        /// HOME_TLAN further down. The same wording under both prefixes needs two dictionary
        /// entries, and changing one leaves the other as it was.
        /// </summary>
        public const string PROPERTYCOMM_COMMUNICATION = "%PROPERTYCOMM.COMMUNICATION%";
        public const string PROPERTYCOMM_PORT = "%PROPERTYCOMM.PORT%";
        public const string PROPERTYCOMM_PORTKEY = "%PROPERTYCOMM.PORTKEY%";
        public const string PROPERTYCOMM_PORTRS485 = "%PROPERTYCOMM.PORTRS485%";
        public const string PROPERTYCOMM_PORTTLAN = "%PROPERTYCOMM.PORTTLAN%";

        //**********************************************************
        //DLLResult
        //**********************************************************
        public const string DLLRESULT_BADFILETYPE = "%DLLRESULT.BADFILETYPE%";
        /// <summary>
        /// The keys of this group carry the DLLRESULT prefix and are looked up one by one. The
        /// class keeps no mapping from numeric result codes to these strings, so whatever code
        /// picks a key must do so before calling Get.
        /// </summary>
        public const string DLLRESULT_BADPCOPASSWORD = "%DLLRESULT.BADPCOPASSWORD%";
        public const string DLLRESULT_BADPCOTYPE = "%DLLRESULT.BADPCOTYPE%";
        public const string DLLRESULT_BAUDRATE_NOT_SUPPORTED = "%DLLRESULT.BAUDRATE_NOT_SUPPORTED%";
        public const string DLLRESULT_CODENOAVAILABLE = "DLLRESULT.CODENOAVAILABLE";
        public const string DLLRESULT_DISKFULL = "%DLLRESULT.DISKFULL%";
        public const string DLLRESULT_DLLALREADYOPENED = "%DLLRESULT.DLLALREADYOPENED%";
        public const string DLLRESULT_DLLNOTINITIALIZED = "%DLLRESULT.DLLNOTINITIALIZED%";
        public const string DLLRESULT_DLLREMOTOERROR = "%DLLRESULT.DLLREMOTOERROR%";
        public const string DLLRESULT_ERRORINZIPFILE = "%DLLRESULT.ERRORINZIPFILE%";
        public const string DLLRESULT_EXECUTEDSUCCESSFULLY = "%DLLRESULT.EXECUTEDSUCCESSFULLY%";
        public const string DLLRESULT_FILENOTOPEN = "%DLLRESULT.FILENOTOPEN%";
        public const string DLLRESULT_GENERICERROR = "%DLLRESULT.GENERICERROR%";
        public const string DLLRESULT_HARDWARENOTAVAILABLE = "%DLLRESULT.HARDWARENOTAVAILABLE%";
        public const string DLLRESULT_INSUFFICIENTMEMORYZIP = "%DLLRESULT.INSUFFICIENTMEMORYZIP%";
        /// <summary>
        /// The numbered INSUFFICIENTMEMORYZIP keys, 2 through 5, are unrelated to the unnumbered
        /// one as far as lookup goes. A missing %DLLRESULT.INSUFFICIENTMEMORYZIP3% never falls back
        /// to %DLLRESULT.INSUFFICIENTMEMORYZIP%; it only falls back to the caller's default or to
        /// the raw key.
        /// </summary>
        public const string DLLRESULT_INSUFFICIENTMEMORYZIP2 = "%DLLRESULT.INSUFFICIENTMEMORYZIP2%";
        public const string DLLRESULT_INSUFFICIENTMEMORYZIP3 = "%DLLRESULT.INSUFFICIENTMEMORYZIP3%";
        public const string DLLRESULT_INSUFFICIENTMEMORYZIP4 = "%DLLRESULT.INSUFFICIENTMEMORYZIP4%";
        public const string DLLRESULT_INSUFFICIENTMEMORYZIP5 = "%DLLRESULT.INSUFFICIENTMEMORYZIP5%";
        public const string DLLRESULT_INTERNALERROR = "%DLLRESULT.INTERNALERROR%";
        public const string DLLRESULT_INVALIDDATA = "%DLLRESULT.INVALIDDATA%";
        public const string DLLRESULT_INVALIDDIRECTORY = "%DLLRESULT.INVALIDDIRECTORY%";
        public const string DLLRESULT_INVALIDPARAM = "%DLLRESULT.INVALIDPARAM%";
        public const string DLLRESULT_LCTREADERROR = "%DLLRESULT.LCTREADERROR%";
        public const string DLLRESULT_LOGSREADERROR = "%DLLRESULT.LOGSREADERROR%";
        public const string DLLRESULT_NOMODEMFOUND = "%DLLRESULT.NOMODEMFOUND%";
        public const string DLLRESULT_NOMEMORYFORLOGS = "%DLLRESULT.NOMEMORYFORLOGS%";
        public const string DLLRESULT_NOBIOSINPCO = "%DLLRESULT.NOBIOSINPCO%";
        public const string DLLRESULT_NOFILE = "%DLLRESULT.NOFILE%";
        public const string DLLRESULT_NOFILEFOUNDINZIPFILE = "%DLLRESULT.NOFILEFOUNDINZIPFILE%";
        public const string DLLRESULT_NOLCTINPCO = "%DLLRESULT.NOLCTINPCO%";
        public const string DLLRESULT_NOPVTINPCO = "%DLLRESULT.NOPVTINPCO%";
        public const string DLLRESULT_OFFLINE = "%DLLRESULT.OFFLINE%";
        public const string DLLRESULT_PATHTOOLARGE = "%DLLRESULT.PATHTOOLARGE%";
        public const string DLLRESULT_PCOEEPROMREADERROR = "%DLLRESULT.PCOEEPROMREADERROR%";
        public const string DLLRESULT_PCOEEPROMWRITEERROR = "%DLLRESULT.PCOEEPROMWRITEERROR%";
        public const string DLLRESULT_PCOFLASHWRITEERROR = "%DLLRESULT.PCOFLASHWRITEERROR%";
        public const string DLLRESULT_PCOFLASHERASEERROR = "%DLLRESULT.PCOFLASHERASEERROR%";
        /// <summary>
        /// Past this point the group is no longer in alphabetical order, so when adding a result
        /// key, search the whole group first. A second constant holding an existing key would still
        /// resolve to the same text, but the two names would drift apart.
        /// </summary>
        public const string DLLRESULT_PCOBADRESPONSE = "%DLLRESULT.PCOBADRESPONSE%";
        public const string DLLRESULT_PCOLOCKED = "%DLLRESULT.PCOLOCKED%";
        public const string DLLRESULT_PCONOTCONNECTED = "%DLLRESULT.PCONOTCONNECTED%";
        public const string DLLRESULT_PVTREADERROR = "%DLLRESULT.PVTREADERROR%";
        public const string DLLRESULT_SERIALPORTNOTAVAILABLE = "%DLLRESULT.SERIALPORTNOTAVAILABLE%";
        public const string DLLRESULT_SEVEREERRORINZIPFILE = "%DLLRESULT.SEVEREERRORINZIPFILE%";
        public const string DLLRESULT_SLAVEINFONOAVAILABLE = "DLLRESULT.SLAVEINFONOAVAILABLE";
        public const string DLLRESULT_SLAVEINFOERROR = "%DLLRESULT.SLAVEINFOERROR%";
        public const string DLLRESULT_FILECREATIONERROR = "%DLLRESULT.FILECREATIONERROR%";
        public const string DLLRESULT_FILEALREADYINLIST = "%DLLRESULT.FILEALREADYINLIST%";
        public const string DLLRESULT_UNZIPDLLERROR = "%DLLRESULT.UNZIPDLLERROR%";
        public const string DLLRESULT_NOAPPLICATIONINPCO = "%DLLRESULT.NOAPPLICATIONINPCO%";
        public const string DLLRESULT_APPLICATIONTOOLARGE = "%DLLRESULT.APPLICATIONTOOLARGE%";
        public const string DLLRESULT_APPLICATIONPARTIALLYDEFINED = "%DLLRESULT.APPLICATIONPARTIALLYDEFINED%";
        public const string DLLRESULT_BIOSVERSIONNOTCOMPATIBLE = "%DLLRESULT.BIOSVERSIONNOTCOMPATIBLE%";
        public const string DLLRESULT_UNABLETOEXTRATBIOS = "%DLLRESULT.UNABLETOEXTRATBIOS%";
        public const string DLLRESULT_UNEXPECTEDEOF = "%DLLRESULT.UNEXPECTEDEOF%";
        public const string DLLRESULT_WARNINGERRORZIP = "%DLLRESULT.WARNINGERRORZIP%";
        public const string DLLRESULT_ZIPBUFFERERROR = "%DLLRESULT.ZIPBUFFERERROR%";
        public const string DLLRESULT_ZIPFILENOTFOUND = "%DLLRESULT.ZIPFILENOTFOUND%";
        public const string DLLRESULT_ZIPWRITEERROR = "%DLLRESULT.ZIPWRITEERROR%";
        public const string DLLRESULT_BADPARAMSZIP = "%DLLRESULT.BADPARAMSZIP%";
        public const string DLLRESULT_GRPFILEERROR = "%DLLRESULT.GRPFILEERROR%";
        public const string DLLRESULT_TOOMANYFILES = "%DLLRESULT.TOOMANYFILES%";
        public const string DLLRESULT_FILETOOLARGE = "%DLLRESULT.FILETOOLARGE%";

        //PluginSetup
        public const string SETUP_READALLVAR = "%SETUP.READALLVAR%";
        /// <summary>
        /// The SETUP keys are split into blocks by blank lines instead of headings. Lines in one
        /// block usually share a sub-prefix such as SETUP_LIST_ or SETUP_ERROR_, and that
        /// sub-prefix stays after the dot in the key.
        /// </summary>
        public const string SETUP_READSELVAR = "%SETUP.READSELVAR%";
        public const string SETUP_READOPTIONS = "%SETUP.READOPTIONS%";
        public const string SETUP_WRITEALLVAR = "%SETUP.WRITEALLVAR%";
        public const string SETUP_WRITEMODVAR = "%SETUP.WRITEMODVAR%";
        public const string SETUP_WRITESELVAR = "%SETUP.WRITESELVAR%";
        public const string SETUP_WRITEOPTIONS = "%SETUP.WRITEOPTIONS%";

        /// <summary>
        /// SETUP_ALL resolves as %SETUP.ALL%. Short, generic suffixes like ALL, HIDE and UNHIDE
        /// also appear under other prefixes, such as COMMON_FILTER_ALL, and each prefix is its own
        /// key.
        /// </summary>
        public const string SETUP_ALL = "%SETUP.ALL%";
        public const string SETUP_HIDE = "%SETUP.HIDE%";
        public const string SETUP_UNHIDE = "%SETUP.UNHIDE%";

        /// <summary>
        /// The LIST_ keys keep their underscore after the dot. SETUP_LIST_DEFAULT is
        /// %SETUP.LIST_DEFAULT%, not %SETUP.LIST.DEFAULT%, so a dictionary entry written with two
        /// dots would never match.
        /// </summary>
        public const string SETUP_LIST_NAME = "%SETUP.LIST_NAME%";
        public const string SETUP_LIST_MIN = "%SETUP.LIST_MIN%";
        public const string SETUP_LIST_MAX = "%SETUP.LIST_MAX%";
        public const string SETUP_LIST_DEFAULT = "%SETUP.LIST_DEFAULT%";
        public const string SETUP_LIST_READ = "%SETUP.LIST_READ%";
        public const string SETUP_LIST_WRITTEN = "%SETUP.LIST_WRITTEN%";
        public const string SETUP_LIST_SELECTED = "%SETUP.LIST_SELECTED%";
        public const string SETUP_LIST_READALL = "%SETUP.LIST_READALL%";
        public const string SETUP_LIST_READSEL = "%SETUP.LIST_READSEL%";
        public const string SETUP_LIST_WRITEALL = "%SETUP.LIST_WRITEALL%";
        public const string SETUP_LIST_WRITESEL = "%SETUP.LIST_WRITESEL%";
        public const string SETUP_LIST_WRITEMOD = "%SETUP.LIST_WRITEMOD%";

        /// <summary>
        /// This key is the single entry of its block. SETUPS_ further down is a separate prefix
        /// differing by one letter, so %SETUP.CATEGORIES% and any SETUPS key are never confused by
        /// the lookup.
        /// </summary>
        public const string SETUP_CATEGORIES = "%SETUP.CATEGORIES%";

        public const string SETUP_DESCRIPTION = "%SETUP.DESCRIPTION%";

        /// <summary>
        /// MAXBANKSREACHED and TOOMUCHBANKS also exist under the COMMON prefix. The SETUP and
        /// COMMON versions are independent keys, so each has to be kept in the dictionary.
        /// </summary>
        public const string SETUP_MAXBANKSREACHED = "%SETUP.MAXBANKSREACHED%";
        public const string SETUP_TOOMUCHBANKS = "%SETUP.TOOMUCHBANKS%";

        public const string SETUP_BANK = "%SETUP.BANK%";
        public const string SETUP_ADDBANK = "%SETUP.ADDBANK%";
        public const string SETUP_REMOVECURRENTBANK = "%SETUP.REMOVECURRENTBANK%";
        public const string SETUP_REMOVEBANK = "%SETUP.REMOVEBANK%";
        public const string SETUP_LIST_VISIBILITY = "%SETUP.LIST_VISIBILITY%";
        /// <summary>
        /// SETUP_LIST_C and SETUP_LIST_F have one-letter suffixes. Their keys are exactly
        /// %SETUP.LIST_C% and %SETUP.LIST_F%, and matching in the dictionary must be on that exact
        /// text.
        /// </summary>
        public const string SETUP_LIST_MASK = "%SETUP.LIST_MASK%";
        public const string SETUP_LIST_C = "%SETUP.LIST_C%";
        public const string SETUP_LIST_F = "%SETUP.LIST_F%";
        public const string SETUP_RELAY = "%SETUP.RELAY%";
        public const string SETUP_VALUEBETWEEN = "%SETUP.VALUEBETWEEN%";
        public const string SETUP_ANALOGVALUENOTVALID = "%SETUP.ANALOGVALUENOTVALID%";
        public const string SETUP_DIGITALVALUENOTVALID = "%SETUP.DIGITALVALUENOTVALID%";
        public const string SETUP_INTEGERVALUENOTVALID = "%SETUP.INTEGERVALUENOTVALID%";
        /// <summary>
        /// There are three APPLYDEFAULT keys: the bare one, TOALL and TOSELECTED. They are separate
        /// entries, so one key cannot be derived from another by adding a suffix at run time.
        /// </summary>
        public const string SETUP_APPLYDEFAULT = "%SETUP.APPLYDEFAULT%";
        public const string SETUP_APPLYDEFAULTTOALL = "%SETUP.APPLYDEFAULTTOALL%";
        public const string SETUP_APPLYDEFAULTTOSELECTED = "%SETUP.APPLYDEFAULTTOSELECTED%";
        public const string SETUP_APPLYSETUP = "%SETUP.APPLYSETUP%";
        public const string SETUP_COPYBANK = "%SETUP.COPYBANK%";
        public const string SETUP_ATLEASTONEBANK = "%SETUP.ATLEASTONEBANK%";
        public const string SETUP_CANNOTREMOVEBANK = "%SETUP.CANNOTREMOVEBANK%";
        /// <summary>
        /// The READ_ERROR and WRITE_ERROR keys here differ from ERROR_READING and ERROR_WRITING in
        /// the next block. All four are distinct strings, and each resolves on its own.
        /// </summary>
        public const string SETUP_READ_ERROR = "%SETUP.READ_ERROR%";
        public const string SETUP_WRITE_ERROR = "%SETUP.WRITE_ERROR%";
        public const string SETUP_BANKREPLACING_WARNING= "%SETUP.BANKREPLACING_WARNING%";
        public const string SETUP_NOT_IMPLEMENTED = "%SETUP.NOT_IMPLEMENTED%";

        public const string SETUP_ERROR_READING = "%SETUP.ERROR_READING%";
        public const string SETUP_ERROR_WRITING = "%SETUP.ERROR_WRITING%";
        public const string SETUP_ERROR_BANKS = "%SETUP.ERROR_BANKS%";

        /// <summary>
        /// SETUP_WAIT is distinct from PLUGIN_WAIT and UPLOAD_WAIT. The three resolve separately,
        /// even if their texts end up the same in a given dictionary.
        /// </summary>
        public const string SETUP_WAIT = "%SETUP.WAIT%";
        public const string SETUP_SINGLE_READ = "%SETUP.SINGLE_READ%";
        public const string SETUP_SINGLE_WRITE = "%SETUP.SINGLE_WRITE%";
        public const string SETUP_VALUENOTVALID = "%SETUP.VALUENOTVALID%";
        public const string SETUP_KEYMOREBANKS = "%SETUP.KEYMOREBANKS%";
        public const string SETUP_NOSPACE = "%SETUP.NOSPACE%";
        public const string SETUP_KEYLESSBANKS = "%SETUP.KEYLESSBANKS%";
        public const string SETUP_KEYNOSPACE = "%SETUP.KEYNOSPACE%";

        /// <summary>
        /// UNSUPPORTEDFWVER and UNSUPPORTEDFW are two keys, not one key with an optional tail. A
        /// dictionary lacking the longer one falls back to the default, not to the shorter one.
        /// </summary>
        public const string SETUP_UNSUPPORTEDFWVER = "%SETUP.UNSUPPORTEDFWVER%";
        public const string SETUP_UNSUPPORTEDFW = "%SETUP.UNSUPPORTEDFW%";
        public const string SETUP_ERRORNODATAPROCESSED = "%SETUP.ERRORNODATAPROCESSED%";
        public const string SETUP_ERRORGENERIC = "%SETUP.ERRORGENERIC%";
        public const string SETUP_APPLYINGDEFAULTS = "%SETUP.APPLYINGDEFAULTS%";

        public const string SETUP_KEY = "%SETUP.KEY%";
        public const string SETUP_DEVICE = "%SETUP.DEVICE%";
        public const string SETUP_READFROM = "%SETUP.READFROM%";
        public const string SETUP_WRITETO = "%SETUP.WRITETO%";

        /// <summary>
        /// Most TIP keys pair with a SETUP_LIST_ key of the same stem, such as LIST_NAME with
        /// LIST_NAMETIP. LIST_DESCRIPTIONTIP pairs with no SETUP_LIST_DESCRIPTION, since the plain
        /// key in this group is SETUP_DESCRIPTION.
        /// </summary>
        public const string SETUP_LIST_NAMETIP = "%SETUP.LIST_NAMETIP%";
        public const string SETUP_LIST_DESCRIPTIONTIP = "%SETUP.LIST_DESCRIPTIONTIP%";
        public const string SETUP_LIST_MINTIP = "%SETUP.LIST_MINTIP%";
        public const string SETUP_LIST_MAXTIP = "%SETUP.LIST_MAXTIP%";
        public const string SETUP_LIST_READTIP = "%SETUP.LIST_READTIP%";
        public const string SETUP_LIST_VISIBILITYTIP = "%SETUP.LIST_VISIBILITYTIP%";
        public const string SETUP_LIST_UPLOADABILITY = "%SETUP.LIST_UPLOADABILITY%";
        public const string SETUP_LIST_UPLOADABILITYTIP = "%SETUP.LIST_UPLOADABILITYTIP%";
        public const string SETUP_LIST_WRITTENTIP = "%SETUP.LIST_WRITTENTIP%";
        public const string SETUP_LIST_MASKTIP = "%SETUP.LIST_MASKTIP%";
        public const string SETUP_LIST_CTIP = "%SETUP.LIST_CTIP%";
        public const string SETUP_LIST_FTIP = "%SETUP.LIST_FTIP%";
        /// <summary>
        /// UPLOADABILITYWRITE and its TIP sit beside the UPLOADABILITY pair. Both stems begin the
        /// same way but are whole, separate keys, so the lookup never matches one by a prefix of
        /// the other.
        /// </summary>
        public const string SETUP_LIST_UPLOADABILITYWRITE = "%SETUP.LIST_UPLOADABILITYWRITE%";
        public const string SETUP_LIST_UPLOADABILITYWRITETIP = "%SETUP.LIST_UPLOADABILITYWRITETIP%";
        public const string SETUP_LIST_MODIFIED = "%SETUP.LIST_MODIFIED%";
        public const string SETUP_LIST_MODIFIEDTIP = "%SETUP.LIST_MODIFIEDTIP%";

        /// <summary>
        /// INVALIDMINMAX and INVALIDMINMAXTITLE form a text-and-title pair. The same pattern of a
        /// key plus the same key with TITLE appended recurs under HOME, PLUGIN, UPLOAD and SUMMARY.
        /// </summary>
        public const string SETUP_INVALIDMINMAX = "%SETUP.INVALIDMINMAX%";
        public const string SETUP_INVALIDMINMAXTITLE = "%SETUP.INVALIDMINMAXTITLE%";

        /// <summary>
        /// These keys end in EASY. The one after the dot is kept whole, so SETUP_EASYLISTFULLTITLE
        /// resolves as %SETUP.EASYLISTFULLTITLE%.
        /// </summary>
        public const string SETUP_ADDTOEASY = "%SETUP.ADDTOEASY%";
        public const string SETUP_REMOVEFROMEASY = "%SETUP.REMOVEFROMEASY%";
        public const string SETUP_EASYLISTFULL = "%SETUP.EASYLISTFULL%";
        public const string SETUP_EASYLISTFULLTITLE = "%SETUP.EASYLISTFULLTITLE%";

        /// <summary>
        /// READINGMAIN and READINGSET form one pair and WRITINGMAIN and WRITINGSET another. Each of
        /// the four resolves on its own.
        /// </summary>
        public const string SETUP_READINGMAIN = "%SETUP.READINGMAIN%";
        public const string SETUP_READINGSET = "%SETUP.READINGSET%";
        public const string SETUP_WRITINGMAIN = "%SETUP.WRITINGMAIN%";
        public const string SETUP_WRITINGSET = "%SETUP.WRITINGSET%";

        /// <summary>
        /// These last two SETUP keys close the group. Anything added to SETUP should follow the
        /// same %SETUP.SUFFIX% form, or no dictionary entry written in that form will match it.
        /// </summary>
        public const string SETUP_INCOMPATIBLE = "%SETUP.INCOMPATIBLE%";
        public const string SETUP_CHECKMINMAX = "%SETUP.CHECKMINMAX%";

        //Plugin Common
        //dialogs
        public const string COMMON_INVALIDPASSWORD = "%COMMON.INVALIDPASSWORD%";
        /// <summary>
        /// The COMMON keys are grouped by the plain comments above each block, but the grouping
        /// only names the constants. The keys themselves all start %COMMON. and share one namespace
        /// in the dictionary.
        /// </summary>
        public const string COMMON_INPUTUSERNAMEPASSWORD = "%COMMON.INPUTUSERNAMEPASSWORD%";
        public const string COMMON_PLEASEWAIT = "%COMMON.PLEASEWAIT%";
        public const string COMMON_OK = "%COMMON.OK%";
        public const string COMMON_CANCEL = "%COMMON.CANCEL%";
        public const string COMMON_WELLCOME = "%COMMON.WELLCOME%";
        public const string COMMON_NEW = "%COMMON.NEW%";
        public const string COMMON_OPEN = "%COMMON.OPEN%";
        public const string COMMON_CHANGEPASSWORD = "%COMMON.CHANGEPASSWORD%";
        public const string COMMON_MESSAGE = "%COMMON.MESSAGE%";
        public const string COMMON_NEWPASSWORD = "%COMMON.NEWPASSWORD%";
        public const string COMMON_RETYPEPASSWORD = "%COMMON.RETYPEPASSWORD%";

        //filters
        public const string COMMON_FILTER_ALARMS = "%COMMON.FILTER_ALARMS%";
        /// <summary>
        /// Filter keys keep FILTER_ after the dot. COMMON_FILTER_STARTWITH is looked up as
        /// %COMMON.FILTER_STARTWITH%.
        /// </summary>
        public const string COMMON_FILTER_ALL = "%COMMON.FILTER_ALL%";
        public const string COMMON_FILTER_ANALOGIC = "%COMMON.FILTER_ANALOGIC%";
        public const string COMMON_FILTER_DIGITAL = "%COMMON.FILTER_DIGITAL%";
        public const string COMMON_FILTER_INTEGER = "%COMMON.FILTER_INTEGER%";
        public const string COMMON_FILTER_SELECTED = "%COMMON.FILTER_SELECTED%";
        public const string COMMON_FILTER_UNSELECTED = "%COMMON.FILTER_UNSELECTED%";
        public const string COMMON_FILTER_CONTAINING = "%COMMON.FILTER_CONTAINING%";
        public const string COMMON_FILTER_STARTWITH = "%COMMON.FILTER_STARTWITH%";
        public const string COMMON_FILTER_SEARCH = "%COMMON.FILTER_SEARCH%";
        public const string COMMON_FILTER_INPUT = "%COMMON.FILTER_INPUT%";
        public const string COMMON_FILTER_OUTPUT = "%COMMON.FILTER_OUTPUT%";
        public const string COMMON_FILTER_WATCHED = "%COMMON.FILTER_WATCHED%";
        public const string COMMON_FILTER_LOGGED = "%COMMON.FILTER_LOGGED%";
        public const string COMMON_FILTER_VOLATILE = "%COMMON.FILTER_VOLATILE%";
        public const string COMMON_FILTER_PERMANENT = "%COMMON.FILTER_PERMANENT%";

        //generic list
        public const string COMMON_LIST_NOITEMS = "%COMMON.LIST_NOITEMS%";
        /// <summary>
        /// LOADFROMHW and SAVETOHW are separate keys. Neither is built from the other at run time,
        /// so both need their own dictionary entries.
        /// </summary>
        public const string COMMON_LIST_LOADFROMHW = "%COMMON.LIST_LOADFROMHW%";
        public const string COMMON_LIST_ADVICEUPDATEFAIL = "%COMMON.LIST_ADVICEUPDATEFAIL%";
        public const string COMMON_LIST_SAVETOHW = "%COMMON.LIST_SAVETOHW%";
        public const string COMMON_LIST_FETCHING = "%COMMON.LIST_FETCHING%";

        //graph
        public const string COMMON_RUN_EVENT = "%COMMON.RUN_EVENT%";
        /// <summary>
        /// The RUN_ keys form one block. COMMON_RUN_SEC resolves as %COMMON.RUN_SEC%, and any text
        /// that must hold a number has to be formatted through the three-argument Get.
        /// </summary>
        public const string COMMON_RUN_PAUSE = "%COMMON.RUN_PAUSE%";
        public const string COMMON_RUN_RUN = "%COMMON.RUN_RUN%";
        public const string COMMON_RUN_STOP = "%COMMON.RUN_STOP%";
        public const string COMMON_RUN_SAMPLEPERIOD = "%COMMON.RUN_SAMPLEPERIOD%";
        public const string COMMON_RUN_SEC = "%COMMON.RUN_SEC%";

        //log
        public const string COMMON_LOG_DIMENSION = "%COMMON.LOG_DIMENSION%";
        /// <summary>
        /// The LOG_TYPE_EVENT and LOG_TYPE_FREQ keys extend LOG_TYPE, but the lookup is exact-match
        /// only. A missing %COMMON.LOG_TYPE_FREQ% never resolves to the text of %COMMON.LOG_TYPE%.
        /// </summary>
        public const string COMMON_LOG_MEMORY = "%COMMON.LOG_MEMORY%";
        public const string COMMON_LOG_NAME = "%COMMON.LOG_NAME%";
        public const string COMMON_LOG_TYPE = "%COMMON.LOG_TYPE%";
        public const string COMMON_LOG_TYPE_EVENT = "%COMMON.LOG_TYPE_EVENT%";
        public const string COMMON_LOG_TYPE_FREQ = "%COMMON.LOG_TYPE_FREQ%";
        public const string COMMON_LOG_LOGGEDVARS = "%COMMON.LOG_LOGGEDVARS%";
        public const string COMMON_LOG_NREVENTS = "%COMMON.LOG_NREVENTS%";
        public const string COMMON_LOG_NRGARANTRECS = "%COMMON.LOG_NRGARANTRECS%";
        public const string COMMON_LOG_SAMPLETIME = "%COMMON.LOG_SAMPLETIME%";
        public const string COMMON_LOG_TOTALTIME = "%COMMON.LOG_TOTALTIME%";
        public const string COMMON_LOG_STOPEVENT = "%COMMON.LOG_STOPEVENT%";
        public const string COMMON_LOG_STOREDMEM = "%COMMON.LOG_STOREDMEM%";

        /// <summary>
        /// These three keys sit outside any commented block but still use the COMMON prefix.
        /// CANNOTREMOVEVARFROMCATEGORY and CANNOTREMOVEVAR are distinct despite sharing a start.
        /// </summary>
        public const string COMMON_CANNOTREMOVEVARFROMCATEGORY = "%COMMON.CANNOTREMOVEVARFROMCATEGORY%";
        public const string COMMON_CANNOTREMOVEVAR = "%COMMON.CANNOTREMOVEVAR%";
        public const string COMMON_RECORDFETCHED = "%COMMON.RECORDFETCHED%";

        //db2CD
        public const string COMMON_VIEW_ACCESSLEVEL = "%COMMON.VIEW_ACCESSLEVEL%";
        /// <summary>
        /// VIEW_READONLY and VIEW_READWRITE are separate from VIEW_RW. Likewise VIEW_ANALOGIC,
        /// VIEW_INTEGER and VIEW_DIGITAL are distinct from the FILTER_ keys with the same endings.
        /// </summary>
        public const string COMMON_VIEW_ADDRESS = "%COMMON.VIEW_ADDRESS%";
        public const string COMMON_VIEW_BITPOSITION = "%COMMON.VIEW_BITPOSITION%";
        public const string COMMON_VIEW_CONFIGURATION = "%COMMON.VIEW_CONFIGURATION%";
        public const string COMMON_VIEW_DEFAULT = "%COMMON.VIEW_DEFAULT%";
        public const string COMMON_VIEW_DESCRIPTION = "%COMMON.VIEW_DESCRIPTION%";
        public const string COMMON_VIEW_DIMENSION = "%COMMON.VIEW_DIMENSION%";
        public const string COMMON_VIEW_LENGTH = "%COMMON.VIEW_LENGTH%";
        public const string COMMON_VIEW_MAX = "%COMMON.VIEW_MAX%";
        public const string COMMON_VIEW_MIN = "%COMMON.VIEW_MIN%";
        public const string COMMON_VIEW_ORDER = "%COMMON.VIEW_ORDER%";
        public const string COMMON_VIEW_RW = "%COMMON.VIEW_RW%";
        public const string COMMON_VIEW_READONLY = "%COMMON.VIEW_READONLY%";
        public const string COMMON_VIEW_READWRITE = "%COMMON.VIEW_READWRITE%";
        public const string COMMON_VIEW_SIGNED = "%COMMON.VIEW_SIGNED%";
        public const string COMMON_VIEW_UNSIGNED = "%COMMON.VIEW_UNSIGNED%";
        public const string COMMON_VIEW_TYPE = "%COMMON.VIEW_TYPE%";
        public const string COMMON_VIEW_ANALOGIC = "%COMMON.VIEW_ANALOGIC%";
        public const string COMMON_VIEW_INTEGER = "%COMMON.VIEW_INTEGER%";
        public const string COMMON_VIEW_DIGITAL = "%COMMON.VIEW_DIGITAL%";
        public const string COMMON_VIEW_VOLATILE = "%COMMON.VIEW_VOLATILE%";
        public const string COMMON_VIEW_PERMANENT = "%COMMON.VIEW_PERMANENT%";

        //common variables tags
        public const string COMMON_IO = "%COMMON.IO%";
        /// <summary>
        /// Several keys here repeat suffixes from SETUP, such as COPYBANK, APPLYSETUP, ADDBANK,
        /// MAXBANKSREACHED and TOOMUCHBANKS. %COMMON.COPYBANK% and %SETUP.COPYBANK% are separate
        /// entries, so changing one translation leaves the other as it was.
        /// </summary>
        public const string COMMON_AUTO = "%COMMON.AUTO%";
        public const string COMMON_MANUAL = "%COMMON.MANUAL%";
        public const string COMMON_STIMULUS = "%COMMON.STIMULUS%";
        public const string COMMON_MANUALINFO = "%COMMON.MANUALINFO%";
        public const string COMMON_AUTOINFO = "%COMMON.AUTOINFO%";
        public const string COMMON_DESCRIPTION = "%COMMON.DESCRIPTION%";
        public const string COMMON_CUSTOM = "%COMMON.CUSTOM%";
        public const string COMMON_BANK = "%COMMON.BANK%";
        public const string COMMON_COPYBANK = "%COMMON.COPYBANK%";
        public const string COMMON_NOBANKS = "%COMMON.NOBANKS%";
        public const string COMMON_APPLYSETUP = "%COMMON.APPLYSETUP%";
        public const string COMMON_NOSETUPS = "%COMMON.NOSETUPS%";
        public const string COMMON_READ = "%COMMON.READ%";
        public const string COMMON_READALL = "%COMMON.READALL%";
        public const string COMMON_READCURRENT = "%COMMON.READCURRENT%";
        public const string COMMON_WRITE = "%COMMON.WRITE%";
        public const string COMMON_WRITEALL = "%COMMON.WRITEALL%";
        public const string COMMON_WRITECURRENT = "%COMMON.WRITECURRENT%";
        public const string COMMON_MAXBANKSREACHED = "%COMMON.MAXBANKSREACHED%";
        public const string COMMON_TOOMUCHBANKS = "%COMMON.TOOMUCHBANKS%";
        public const string COMMON_ADDBANK = "%COMMON.ADDBANK%";
        public const string COMMON_REMOVEBANK = "%COMMON.REMOVEBANK%";
        /// <summary>
        /// READING and WRITING are short keys with no sub-prefix. They are %COMMON.READING% and
        /// %COMMON.WRITING%, unrelated to SETUP_READINGMAIN or CONNECTION_CONNECTING.
        /// </summary>
        public const string COMMON_READING = "%COMMON.READING%";
        public const string COMMON_WRITING = "%COMMON.WRITING%";
        public const string COMMON_OUTOFRANGE = "%COMMON.OUTOFRANGE%";
        public const string COMMON_DESTINATIONADVICE = "%COMMON.DESTINATIONADVICE%";
        public const string COMMON_GRAPHICS = "%COMMON.GRAPHICS%";
        public const string COMMON_SYNOPTIC = "%COMMON.SYNOPTIC%";
        public const string COMMON_DEVICEDESTINATION = "%COMMON.DEVICEDESTINATION%";
        public const string COMMON_MAINBANK = "%COMMON.MAINBANK%";
        public const string COMMON_KEYMUSTBEREAD = "%COMMON.KEYMUSTBEREAD%";

        //Plugin AccessLevel
        public const string ACCESSLEVEL_INSERTSTRINGNAME = "%ACCESSLEVEL.INSERTSTRINGNAME%";
        /// <summary>
        /// The ACCESSLEVEL keys include ACCESSLEVEL_ACCESSLEVEL and ACCESSLEVEL_ACCESSLEVELS. Their
        /// keys are %ACCESSLEVEL.ACCESSLEVEL% and %ACCESSLEVEL.ACCESSLEVELS%, two entries that
        /// differ only by the final letter.
        /// </summary>
        public const string ACCESSLEVEL_INSERTSTRINGPASSWORD = "%ACCESSLEVEL.INSERTSTRINGPASSWORD%";
        public const string ACCESSLEVEL_LEVELALREADYPRESENT = "%ACCESSLEVEL.LEVELALREADYPRESENT%";
        public const string ACCESSLEVEL_NAME = "%ACCESSLEVEL.NAME%";
        public const string ACCESSLEVEL_LEVEL = "%ACCESSLEVEL.LEVEL%";
        public const string ACCESSLEVEL_PASSWORD = "%ACCESSLEVEL.PASSWORD%";
        public const string ACCESSLEVEL_OK = "%ACCESSLEVEL.OK%";
        public const string ACCESSLEVEL_ACCESSLEVEL = "%ACCESSLEVEL.ACCESSLEVEL%";
        public const string ACCESSLEVEL_NEW = "%ACCESSLEVEL.NEW%";
        public const string ACCESSLEVEL_RENAME = "%ACCESSLEVEL.RENAME%";
        public const string ACCESSLEVEL_REMOVE = "%ACCESSLEVEL.REMOVE%";
        public const string ACCESSLEVEL_VARMOVED = "%ACCESSLEVEL.VARMOVED%";
        public const string ACCESSLEVEL_CONTINUE = "%ACCESSLEVEL.CONTINUE%";
        public const string ACCESSLEVEL_MOVEVAR = "%ACCESSLEVEL.MOVEVAR%";
        public const string ACCESSLEVEL_DESCRIPTION = "%ACCESSLEVEL.DESCRIPTION%";
        public const string ACCESSLEVEL_SENDTO = "%ACCESSLEVEL.SENDTO%";
        public const string ACCESSLEVEL_ACCESSLEVELS = "%ACCESSLEVEL.ACCESSLEVELS%";

        //Plugin Category
        public const string CATEGORY_VARMOVED = "%CATEGORY.VARMOVED%";
        /// <summary>
        /// Many CATEGORY suffixes, such as VARMOVED, CONTINUE, NEW, RENAME, REMOVE, NAME and
        /// DESCRIPTION, also exist under ACCESSLEVEL. Each prefix resolves on its own, so a
        /// translation for one group is not reused by the other.
        /// </summary>
        public const string CATEGORY_CONTINUE = "%CATEGORY.CONTINUE%";
        public const string CATEGORY_MOVEVARS = "%CATEGORY.MOVEVARS%";
        public const string CATEGORY_VARCOPIED = "%CATEGORY.VARCOPIED%";
        public const string CATEGORY_COPYVAR = "%CATEGORY.COPYVAR%";
        public const string CATEGORY_NEW = "%CATEGORY.NEW%";
        public const string CATEGORY_REMOVE = "%CATEGORY.REMOVE%";
        public const string CATEGORY_RENAME = "%CATEGORY.RENAME%";
        public const string CATEGORY_CATEGORY = "%CATEGORY.CATEGORY%";
        public const string CATEGORY_NAME = "%CATEGORY.NAME%";
        public const string CATEGORY_COPY = "%CATEGORY.COPY%";
        public const string CATEGORY_MOVE = "%CATEGORY.MOVE%";
        public const string CATEGORY_DESCRIPTION = "%CATEGORY.DESCRIPTION%";
        /// <summary>
        /// COPYTO, MOVETO and REMOVEFROM recur under SETUPS with the same suffixes. Again,
        /// %CATEGORY.COPYTO% and %SETUPS.COPYTO% are unrelated lookups.
        /// </summary>
        public const string CATEGORY_COPYTO = "%CATEGORY.COPYTO%";
        public const string CATEGORY_MOVETO = "%CATEGORY.MOVETO%";
        public const string CATEGORY_NEWCATEGORY = "%CATEGORY.NEWCATEGORY%";
        public const string CATEGORY_NEWCATEGORYNAME = "%CATEGORY.NEWCATEGORYNAME%";
        public const string CATEGORY_REMOVEFROM = "%CATEGORY.REMOVEFROM%";
        public const string CATEGORY_CATEGORIES = "%CATEGORY.CATEGORIES%";

        //HomePage 
        public const string HOME_2CF_CREATION = "%HOME.2CF_CREATION%";
        /// <summary>
        /// HOME keys keep the 2CF_ and 2CD_ parts after the dot. HOME_2CF_CREATION resolves as
        /// %HOME.2CF_CREATION%, and the leading digit is part of the key like any other character.
        /// </summary>
        public const string HOME_2CF_LASTMOD = "%HOME.2CF_LASTMOD%";
        public const string HOME_2CF_INVALID = "%HOME.2CF_INVALID%";
        public const string HOME_2CF_HWTYPE = "%HOME.2CF_HWTYPE%";
        public const string HOME_2CF_LITTLEENDIAN = "%HOME.2CF_LITTLEENDIAN%";
        public const string HOME_2CF_BIGENDIAN = "%HOME.2CF_BIGENDIAN%";
        public const string HOME_2CF_BIOSVER = "%HOME.2CF_BIOSVER%";
        public const string HOME_2CF_BOOTVER = "%HOME.2CF_BOOTVER%";
        public const string HOME_2CF_FIRMVER = "%HOME.2CF_FIRMVER%";

        /// <summary>
        /// The 2CD block repeats CREATION and LASTMOD from the 2CF block. The keys differ only in
        /// 2CD versus 2CF, so a typo in either part matches the other family's entry or none at
        /// all.
        /// </summary>
        public const string HOME_2CD_CREATION = "%HOME.2CD_CREATION%";
        public const string HOME_2CD_LASTMOD = "%HOME.2CD_LASTMOD%";
               
        public const string HOME_PASSWORD = "%HOME.PASSWORD%";
        public const string HOME_INSERTPASSWORD = "%HOME.INSERTPASSWORD%";

        /// <summary>
        /// INVALID and NOTFOUND keys appear for 2CF, 2CD and 2CW, but not as complete sets. For
        /// example, HOME_2CF_INVALID is in the block above and HOME_2CF_NOTFOUND is here.
        /// </summary>
        public const string HOME_INIT = "%HOME.INIT%";
        public const string HOME_READY = "%HOME.READY%";
        public const string HOME_2CF_NOTFOUND = "%HOME.2CF_NOTFOUND%";
        public const string HOME_2CD_INVALID = "%HOME.2CD_INVALID%";
        public const string HOME_2CD_NOTFOUND = "%HOME.2CD_NOTFOUND%";
        public const string HOME_2CW_INVALID = "%HOME.2CW_INVALID%";
        public const string HOME_2CW_NOTFOUND = "%HOME.2CW_NOTFOUND%";

        /// <summary>
        /// The CURRENT and GROUP keys share the HOME prefix. HOME_GROUPACCESSLEVEL is
        /// %HOME.GROUPACCESSLEVEL%, distinct from anything under the ACCESSLEVEL prefix.
        /// </summary>
        public const string HOME_CURRENT2CD = "%HOME.CURRENT2CD%";
        public const string HOME_CURRENT2CF = "%HOME.CURRENT2CF%";
        public const string HOME_CURRENT2CW = "%HOME.CURRENT2CW%";
        public const string HOME_CURRENTACCESSLEVEL = "%HOME.CURRENTACCESSLEVEL%";
             
        public const string HOME_GROUP2CD = "%HOME.GROUP2CD%";
        public const string HOME_GROUP2CF = "%HOME.GROUP2CF%";
        public const string HOME_GROUPACCESSLEVEL = "%HOME.GROUPACCESSLEVEL%";
               
        public const string HOME_NRAVAIL = "%HOME.NRAVAIL%";
        public const string HOME_NOINTERNET = "%HOME.NOINTERNET%";
        public const string HOME_CHOOSESOURCE = "%HOME.CHOOSESOURCE%";

        /// <summary>
        /// The FW keys, such as CURRENTFW, FWKEY, FWLATEST, FWNOTFOUND and FWDEVICE, are each a
        /// separate entry. No lookup composes them, so every one must exist in the dictionary to
        /// avoid the fallback.
        /// </summary>
        public const string HOME_DEVINFO = "%HOME.DEVINFO%";
        public const string HOME_MODELSELECTION = "%HOME.MODELSELECTION%";
        public const string HOME_NOFW = "%HOME.NOFW%";
        public const string HOME_E2PROMKEY = "%HOME.E2PROMKEY%";
        public const string HOME_MODELTEMPLATE = "%HOME.MODELTEMPLATE%";
        public const string HOME_LOADFROMKEY = "%HOME.LOADFROMKEY%";
        public const string HOME_CURRENTFW = "%HOME.CURRENTFW%";
        public const string HOME_FWKEY = "%HOME.FWKEY%";
        public const string HOME_FWLATEST = "%HOME.FWLATEST%";
        public const string HOME_FWNOTFOUND = "%HOME.FWNOTFOUND%";
        public const string HOME_KEYREQUIREFW = "%HOME.KEYREQUIREFW%";
        public const string HOME_MISSTXTFILE = "%HOME.MISSTXTFILE%";
        public const string HOME_SEARCHMODEL = "%HOME.SEARCHMODEL%";
        public const string HOME_FAMILIES = "%HOME.FAMILIES%";
        public const string HOME_CLASSES= "%HOME.CLASSES%";
        public const string HOME_MODELS = "%HOME.MODELS%";

        /// <summary>
        /// ERROR_ keys under HOME keep their underscore. HOME_ERROR_PROTOCOL is
        /// %HOME.ERROR_PROTOCOL%, separate from CONNECTION_ERROR and UPLOAD_ERROR.
        /// </summary>
        public const string HOME_ERROR_NUMBERSET = "%HOME.ERROR_NUMBERSET%";
        public const string HOME_ERROR_CONNECTION = "%HOME.ERROR_CONNECTION%";
        public const string HOME_ERROR_PROTOCOL = "%HOME.ERROR_PROTOCOL%";
        public const string HOME_AUTOLOGON = "%HOME.AUTOLOGON%";
        public const string HOME_SEARCHFAMILY = "%HOME.SEARCHFAMILY%";
        public const string HOME_SEARCHCODE = "%HOME.SEARCHCODE%";
        public const string HOME_CODE = "%HOME.CODE%";
        public const string HOME_AUTOLOGONADVICE = "%HOME.AUTOLOGONADVICE%";
        public const string HOME_USERCHANGED = "%HOME.USERCHANGED%";
        public const string HOME_KEY = "%HOME.KEY%";

        /// <summary>
        /// MODELINVALID, LOADNEWMODELADVICE and INVALIDCOM each come with a TITLE twin. Both halves
        /// of a pair are fetched by separate Get calls, so one can be translated while the other
        /// falls back.
        /// </summary>
        public const string HOME_UNABLECONNECT = "%HOME.UNABLECONNECT%";
        public const string HOME_UNABLESOURCETYPE = "%HOME.UNABLESOURCETYPE%";
        public const string HOME_FWDEVICE = "%HOME.FWDEVICE%";
        public const string HOME_DEVICEREQUIREFW = "%HOME.DEVICEREQUIREFW%";
        public const string HOME_MODELINVALID = "%HOME.MODELINVALID%";
        public const string HOME_MODELINVALIDTITLE = "%HOME.MODELINVALIDTITLE%";
        public const string HOME_LOADNEWMODELADVICE = "%HOME.LOADNEWMODELADVICE%";
        public const string HOME_LOADNEWMODELADVICETITLE = "%HOME.LOADNEWMODELADVICETITLE%";

        public const string HOME_RS485 = "%HOME.RS485%";
        public const string HOME_TLAN = "%HOME.TLAN%";
        public const string HOME_INVALIDCOM = "%HOME.INVALIDCOM%";
        public const string HOME_INVALIDCOMTITLE = "%HOME.INVALIDCOMTITLE%";

        //Plugin Connection
        //dialogs
        public const string CONNECTION_CONNECTINGREMOTELY = "%CONNECTION.CONNECTINGREMOTELY%";
        /// <summary>
        /// CONNECTING, CONNECTING_AUTOPLAN and CONNECTING_AUTOSV are three entries. The last two
        /// keep their inner underscore after the dot, as in %CONNECTION.CONNECTING_AUTOSV%.
        /// </summary>
        public const string CONNECTION_DISCONNECTED = "%CONNECTION.DISCONNECTED%";
        public const string CONNECTION_CONNECTING = "%CONNECTION.CONNECTING%";
        public const string CONNECTION_CONNECTING_AUTOPLAN = "%CONNECTION.CONNECTING_AUTOPLAN%";
        public const string CONNECTION_CONNECTING_AUTOSV = "%CONNECTION.CONNECTING_AUTOSV%";
        public const string CONNECTION_DISCONNECTING = "%CONNECTION.DISCONNECTING%";
        public const string CONNECTION_ONLINE = "%CONNECTION.ONLINE%";
        public const string CONNECTION_OFFLINE = "%CONNECTION.OFFLINE%";
        public const string CONNECTION_ERROR = "%CONNECTION.ERROR%";

        //Plugin IOLayouts
        public const string PLUGIN_DOCWINLOAD = "%PLUGIN.DOCWINLOAD%";
        /// <summary>
        /// The DOC keys continue later in this class under the Macro headings, with DOCSUMMARY,
        /// DOCSETUPS, DOCUPLOAD, DOCRELAYS, DOCUPLOADFW and DOCSINOPTIC. They all share the PLUGIN
        /// prefix, so a new DOC key must not reuse one of those suffixes.
        /// </summary>
        public const string PLUGIN_DOCSETUP = "%PLUGIN.DOCSETUP%";
        public const string PLUGIN_DOCACCESSLEVEL = "%PLUGIN.DOCACCESSLEVEL%";
        public const string PLUGIN_DOCCATEGORY = "%PLUGIN.DOCCATEGORY%";
        public const string PLUGIN_DOCVIRTUALIO = "%PLUGIN.DOCVIRTUALIO%";
        public const string PLUGIN_DOCWATCH = "%PLUGIN.DOCWATCH%";
        public const string PLUGIN_DOCALLVARS = "%PLUGIN.DOCALLVARS%";
        public const string PLUGIN_DOCALARMS = "%PLUGIN.DOCALARMS%";
        public const string PLUGIN_DOCLOGEDITOR = "%PLUGIN.DOCLOGEDITOR%";
        public const string PLUGIN_DOCHOME = "%PLUGIN.DOCHOME%";

        /// <summary>
        /// The FILE2CF and FILE2CW keys each have an INVALID and INVALIDMSG form. These are four
        /// separate keys, and the MSG ones are not produced by adding text to the shorter ones.
        /// </summary>
        public const string PLUGIN_FILE2CFINVALIDMSG = "%PLUGIN.FILE2CFINVALIDMSG%";
        public const string PLUGIN_FILE2CFINVALID = "%PLUGIN.FILE2CFINVALID%";
        public const string PLUGIN_FILE2CWINVALIDMSG = "%PLUGIN.FILE2CWINVALIDMSG%";
        public const string PLUGIN_FILE2CWINVALID = "%PLUGIN.FILE2CWINVALID%";
        public const string PLUGIN_SELECTDEFAULT2CFDIR = "%PLUGIN.SELECTDEFAULT2CFDIR%";
        public const string PLUGIN_SELECTDEFAULTUPLOADDIR = "%PLUGIN.SELECTDEFAULTUPLOADDIR%";
        public const string PLUGIN_SELECTDEFAULTDOWNLOADDIR = "%PLUGIN.SELECTDEFAULTDOWNLOADDIR%";
        public const string PLUGIN_EXPORTDEV = "%PLUGIN.EXPORTDEV%";
        public const string PLUGIN_IMPORTDEV = "%PLUGIN.IMPORTDEV%";
      
        /// <summary>
        /// FILE and SAVE or OPEN keys recur for 2CW, LEF, 2CF, 2CD, PVT and OTP across the next
        /// blocks. Each file kind uses its own keys, so adding a kind means adding its own pair of
        /// constants and dictionary entries.
        /// </summary>
        public const string PLUGIN_FILE2CW = "%PLUGIN.FILE2CW%";
        public const string PLUGIN_SAVE2CW = "%PLUGIN.SAVE2CW%";

        public const string PLUGIN_FILELEF = "%PLUGIN.FILELEF%";
        public const string PLUGIN_SAVELEF = "%PLUGIN.SAVELEF%";

        public const string PLUGIN_FILE2CF = "%PLUGIN.FILE2CF%";
        public const string PLUGIN_OPEN2CF = "%PLUGIN.OPEN2CF%";
        public const string PLUGIN_OPEN2CW = "%PLUGIN.OPEN2CW%";
        public const string PLUGIN_FILE2CD = "%PLUGIN.FILE2CD%";
        public const string PLUGIN_OPEN2CD = "%PLUGIN.OPEN2CD%";
      
        /// <summary>
        /// LOGFILE and LOGFILENAME are separate keys. The longer one is not the shorter with a
        /// suffix applied at lookup.
        /// </summary>
        public const string PLUGIN_LOGFILE = "%PLUGIN.LOGFILE%";
        public const string PLUGIN_LOGFILENAME = "%PLUGIN.LOGFILENAME%";

        public const string PLUGIN_OPENLEF = "%PLUGIN.OPENLEF%";
        public const string PLUGIN_FILEPVT = "%PLUGIN.FILEPVT%";
        public const string PLUGIN_OPENPVT = "%PLUGIN.OPENPVT%";

        /// <summary>
        /// PLUGIN_UNKNOWNERROR is the catch-all key of this block. Like every key here, it resolves
        /// through the shared dictionary, and without one it comes back as its raw key or as the
        /// caller's default.
        /// </summary>
        public const string PLUGIN_2CFBEFORE = "%PLUGIN.2CFBEFORE%";
        public const string PLUGIN_SAVEBEFORECLOSE = "%PLUGIN.SAVEBEFORECLOSE%";
        public const string PLUGIN_NOVALID2CFSELECTED = "%PLUGIN.NOVALID2CFSELECTED%";
        public const string PLUGIN_NOVALIDADDRESS = "PLUGIN.NOVALIDADDRESS";
        public const string PLUGIN_INVALIDADDRESS = "PLUGIN.INVALIDADDRESS";
        public const string PLUGIN_UNKNOWNERROR = "%PLUGIN.UNKNOWNERROR%";

        public const string PLUGIN_FILEOTP = "%PLUGIN.FILEOTP%";
        public const string PLUGIN_OPENOTP = "%PLUGIN.OPENOTP%";

        /// <summary>
        /// PLUGIN_AUTO and PLUGIN_MANUAL are distinct from COMMON_AUTO and COMMON_MANUAL. FILESAVED
        /// and FILENOTSAVED are likewise distinct from the FILEMANAGEMENT save keys.
        /// </summary>
        public const string PLUGIN_AUTO = "%PLUGIN.AUTO%";
        public const string PLUGIN_MANUAL = "%PLUGIN.MANUAL%";
        public const string PLUGIN_FILESAVED = "%PLUGIN.FILESAVED%";
        public const string PLUGIN_FILENOTSAVED = "%PLUGIN.FILENOTSAVED%";

        /// <summary>
        /// PLUGIN_TRUE and PLUGIN_FALSE are ordinary string keys. They resolve to whatever text the
        /// dictionary holds and carry no bool value, so code that needs a bool must not parse the
        /// translated text.
        /// </summary>
        public const string PLUGIN_TRUE = "%PLUGIN.TRUE%";
        public const string PLUGIN_FALSE = "%PLUGIN.FALSE%";

        //About form
        public const string PLUGIN_ABOUT = "%PLUGIN.ABOUT%";
        /// <summary>
        /// The About keys resolve like the rest. Any text needing a version number inserted must be
        /// fetched with the three-argument Get and hold a {0}-style placeholder in its translation.
        /// </summary>
        public const string PLUGIN_PROGRAMVERSION = "%PLUGIN.PROGRAMVERSION%";
        public const string PLUGIN_DLLVERSION = "%PLUGIN.DLLVERSION%";
        public const string PLUGIN_RIGHTSRESERVED = "%PLUGIN.RIGHTSRESERVED%";

        //Macro 3 : S E T U P
        public const string PLUGIN_DEFAULTSETUP = "%PLUGIN.DEFAULTSETUP%";
        /// <summary>
        /// The DOC keys under this Macro heading share the PLUGIN prefix with the earlier DOC
        /// block. Their suffixes differ from those earlier ones, so the lookups stay apart.
        /// </summary>
        public const string PLUGIN_DOCSUMMARY = "%PLUGIN.DOCSUMMARY%";
        public const string PLUGIN_DOCSETUPS = "%PLUGIN.DOCSETUPS%";
        public const string PLUGIN_DOCUPLOAD = "%PLUGIN.DOCUPLOAD%";
        public const string PLUGIN_DOCRELAYS = "%PLUGIN.DOCRELAYS%";

        //Macro 4 : M O D E L S
        public const string PLUGIN_MODELFILE = "%PLUGIN.MODELFILE%";
        /// <summary>
        /// MODELFILE and MODELZIPFILE, and OPENMODEL and OPENMODELZIP, are separate keys. A zip
        /// variant never falls back to the plain one.
        /// </summary>
        public const string PLUGIN_MODELZIPFILE = "%PLUGIN.MODELZIPFILE%";
        public const string PLUGIN_OPENMODELZIP = "%PLUGIN.OPENMODELZIP%";
        public const string PLUGIN_OPENMODEL = "%PLUGIN.OPENMODEL%";

        public const string PLUGIN_PASSWORD = "%PLUGIN.PASSWORD%";
        public const string PLUGIN_SAVEMODEL = "%PLUGIN.SAVEMODEL%";

        //MACRO 5 : U P L O A D
        public const string PLUGIN_ERRORSOCCURED = "%PLUGIN.ERRORSOCCURED%";
        /// <summary>
        /// The TXT keys come in pairs such as LOADTXTOK and MSG_LOADTXTOK. In the key the MSG_ part
        /// sits after the dot, as in %PLUGIN.MSG_LOADTXTOK%, so both halves of each pair need their
        /// own entry.
        /// </summary>
        public const string PLUGIN_ERRORS = "%PLUGIN.ERRORS%";
        public const string PLUGIN_WAIT = "%PLUGIN.WAIT%";
        public const string PLUGIN_LOADTXTOK = "%PLUGIN.LOADTXTOK%";
        public const string PLUGIN_MSG_LOADTXTOK = "%PLUGIN.MSG_LOADTXTOK%";
        public const string PLUGIN_LOADTXTFAILED = "%PLUGIN.LOADTXTFAILED%";
        public const string PLUGIN_MSG_LOADTXTFAILED = "%PLUGIN.MSG_LOADTXTFAILED%";
        public const string PLUGIN_SAVETXTOK = "%PLUGIN.SAVETXTOK%";
        public const string PLUGIN_MSG_SAVETXTOK = "%PLUGIN.MSG_SAVETXTOK%";
        public const string PLUGIN_SAVETXTFAILED = "%PLUGIN.SAVETXTFAILED%";
        public const string PLUGIN_MSG_SAVETXTFAILED = "%PLUGIN.MSG_SAVETXTFAILED%";

        /// <summary>
        /// PLUGIN_SAVING and PLUGIN_LOADING are separate from FILEMANAGEMENT_SAVING,
        /// FILEMANAGEMENT_LOADING and UPLOAD_LOADING. SELECTMODELBEFORESAVE follows the
        /// text-and-title pair pattern.
        /// </summary>
        public const string PLUGIN_SAVING = "%PLUGIN.SAVING%";
        public const string PLUGIN_LOADING = "%PLUGIN.LOADING%";
        public const string PLUGIN_FILECONTAINSTOOMUCHBANKS = "%PLUGIN.FILECONTAINSTOOMUCHBANKS%";
        public const string PLUGIN_SELECTMODELBEFORESAVE = "%PLUGIN.SELECTMODELBEFORESAVE%";
        public const string PLUGIN_SELECTMODELBEFORESAVETITLE = "%PLUGIN.SELECTMODELBEFORESAVETITLE%";

        /// <summary>
        /// FIRMWAREDIFFERENT and CONTINUE sit together. PLUGIN_CONTINUE is %PLUGIN.CONTINUE%,
        /// distinct from the ACCESSLEVEL and CATEGORY CONTINUE keys.
        /// </summary>
        public const string PLUGIN_FIRMWAREDIFFERENT = "%PLUGIN.FIRMWAREDIFFERENT%";
        public const string PLUGIN_CONTINUE = "%PLUGIN.CONTINUE%";

        //Macro Software Update
        public const string PLUGIN_VPMVERSION = "%PLUGIN.VPMVERSION%";
        /// <summary>
        /// PLUGIN_SELECTDEVICE is the second key under this heading. Like all of them, it yields
        /// the raw %PLUGIN.SELECTDEVICE% text if Get runs before Init.
        /// </summary>
        public const string PLUGIN_SELECTDEVICE = "%PLUGIN.SELECTDEVICE%";

        //Macro 6 : I N F O
        public const string PLUGIN_DOCUPLOADFW = "%PLUGIN.DOCUPLOADFW%";

        //Macro 2 : S Y N O P T I C
        public const string PLUGIN_DOCSINOPTIC = "%PLUGIN.DOCSINOPTIC%";

        //address 0
        public const string PLUGIN_ADDRESS0ADVICE = "%PLUGIN.ADDRESS0ADVICE%";
        /// <summary>
        /// ADDRESS0ADVICE and its TITLE form a pair. The digit 0 is part of the key, so the
        /// dictionary entry must be written %PLUGIN.ADDRESS0ADVICE% exactly.
        /// </summary>
        public const string PLUGIN_ADDRESS0ADVICETITLE = "%PLUGIN.ADDRESS0ADVICETITLE%";

        //key init
        public const string PLUGIN_INITKEYOK = "%PLUGIN.INITKEYOK%";
        /// <summary>
        /// The INITKEY keys give two outcomes, OK and FAIL, each with a TITLE twin, for four
        /// entries in all.
        /// </summary>
        public const string PLUGIN_INITKEYOKTITLE = "%PLUGIN.INITKEYOKTITLE%";
        public const string PLUGIN_INITKEYFAIL = "%PLUGIN.INITKEYFAIL%";
        public const string PLUGIN_INITKEYFAILTITLE = "%PLUGIN.INITKEYFAILTITLE%";

        /// <summary>
        /// Three more text-and-title pairs follow: UNABLEREADFILE, UNABLEWRITEKEY and
        /// UNABLECONNECTKEY. They are six lookups, each resolved on its own.
        /// </summary>
        public const string PLUGIN_UNABLEREADFILE = "%PLUGIN.UNABLEREADFILE%";
        public const string PLUGIN_UNABLEREADFILETITLE = "%PLUGIN.UNABLEREADFILETITLE%";
        public const string PLUGIN_UNABLEWRITEKEY = "%PLUGIN.UNABLEWRITEKEY%";
        public const string PLUGIN_UNABLEWRITEKEYTITLE = "%PLUGIN.UNABLEWRITEKEYTITLE%";
        public const string PLUGIN_UNABLECONNECTKEY = "%PLUGIN.UNABLECONNECTKEY%";
        public const string PLUGIN_UNABLECONNECTKEYTITLE = "%PLUGIN.UNABLECONNECTKEYTITLE%";

        /// <summary>
        /// READINGMODEL and WRITINGKEY have EZ-suffixed variants in the next block.
        /// %PLUGIN.READINGMODELEZ% is a different key from %PLUGIN.READINGMODEL%, and neither falls
        /// back to the other.
        /// </summary>
        public const string PLUGIN_READINGMODEL = "%PLUGIN.READINGMODEL%";
        public const string PLUGIN_REMAINING = "%PLUGIN.REMAINING%";
        public const string PLUGIN_WRITINGKEY = "%PLUGIN.WRITINGKEY%";

        public const string PLUGIN_READINGMODELEZ = "%PLUGIN.READINGMODELEZ%";
        public const string PLUGIN_WRITINGKEYEZ = "%PLUGIN.WRITINGKEYEZ%";


        //Plugin Relays
        public const string RELAY_RELAY = "%RELAY.RELAY%";
        /// <summary>
        /// The RELAY prefix has its own NOBANKS key, separate from COMMON_NOBANKS. RELAY_RELAY
        /// resolves as %RELAY.RELAY%.
        /// </summary>
        public const string RELAY_NOBANKS = "%RELAY.NOBANKS%";
        public const string RELAY_ENABLE = "%RELAY.ENABLE%";

        //Plugin Setups
        public const string SETUPS_SETUPS = "%SETUPS.SETUPS%";
        /// <summary>
        /// The SETUPS prefix differs from SETUP by one letter. %SETUPS.VALUEBETWEEN% and
        /// %SETUP.VALUEBETWEEN% are two entries, and a dictionary that has only one of them leaves
        /// the other to fall back.
        /// </summary>
        public const string SETUPS_SETUP = "%SETUPS.SETUP%";
        public const string SETUPS_NAME = "%SETUPS.NAME%";
        public const string SETUPS_COPY = "%SETUPS.COPY%";
        public const string SETUPS_MOVE = "%SETUPS.MOVE%";
        public const string SETUPS_LIST_NAME = "%SETUPS.LIST_NAME%";
        public const string SETUPS_LIST_DESCRIPTION = "%SETUPS.LIST_DESCRIPTION%";
        public const string SETUPS_LIST_MIN = "%SETUPS.LIST_MIN%";
        public const string SETUPS_LIST_MAX = "%SETUPS.LIST_MAX%";
        public const string SETUPS_LIST_VALUE = "%SETUPS.LIST_VALUE%";
        public const string SETUPS_LIST_MASK = "%SETUPS.LIST_MASK%";
        public const string SETUPS_LIST_C = "%SETUPS.LIST_C%";
        public const string SETUPS_LIST_F = "%SETUPS.LIST_F%";
        public const string SETUPS_COPYTO = "%SETUPS.COPYTO%";
        public const string SETUPS_MOVETO = "%SETUPS.MOVETO%";
        public const string SETUPS_NEWSETUP = "%SETUPS.NEWSETUP%";
        public const string SETUPS_NEWSETUPNAME = "%SETUPS.NEWSETUPNAME%";
        public const string SETUPS_REMOVEFROM = "%SETUPS.REMOVEFROM%";
        /// <summary>
        /// The VALUENOTVALID keys for analog, integer and digital values mirror those in SETUP but
        /// under the SETUPS prefix. REMOVESETUPADVICE follows the text-and-title pair pattern.
        /// </summary>
        public const string SETUPS_VALUENOTVALID = "%SETUPS.VALUENOTVALID%";
        public const string SETUPS_VALUEBETWEEN = "%SETUPS.VALUEBETWEEN%";
        public const string SETUPS_ANALOGVALUENOTVALID = "%SETUPS.ANALOGVALUENOTVALID%";
        public const string SETUPS_INTEGERVALUENOTVALID = "%SETUPS.INTEGERVALUENOTVALID%";
        public const string SETUPS_DIGITALVALUENOTVALID = "%SETUPS.DIGITALVALUENOTVALID%";
        public const string SETUPS_REMOVESETUPADVICE = "%SETUPS.REMOVESETUPADVICE%";
        public const string SETUPS_REMOVESETUPADVICETITLE = "%SETUPS.REMOVESETUPADVICETITLE%";
        public const string SETUPS_LIST_UPLOADABILITY = "%SETUPS.LIST_UPLOADABILITY%";

        //Plugin Summary
        public const string SUMMARY_LIST_BANK = "%SUMMARY.LIST_BANK%";

        /// <summary>
        /// The SUMMARY keys reuse suffixes from SETUP, such as LIST_VISIBILITY, the TIP forms and
        /// the one-letter C and F. They stay independent because the prefix differs.
        /// </summary>
        public const string SUMMARY_LIST_VISIBILITY = "%SUMMARY.LIST_VISIBILITY%";
        public const string SUMMARY_RELAY = "%SUMMARY.RELAY%";
        public const string SUMMARY_MASK = "%SUMMARY.MASK%";
        public const string SUMMARY_C = "%SUMMARY.C%";
        public const string SUMMARY_F = "%SUMMARY.F%";
        public const string SUMMARY_LIST_VISIBILITYTIP = "%SUMMARY.LIST_VISIBILITYTIP%";

        /// <summary>
        /// UPLOADABILITY and its TIP form a pair under SUMMARY. The same suffix appears under SETUP
        /// and SETUPS as separate keys.
        /// </summary>
        public const string SUMMARY_LIST_UPLOADABILITY = "%SUMMARY.LIST_UPLOADABILITY%";
        public const string SUMMARY_LIST_UPLOADABILITYTIP = "%SUMMARY.LIST_UPLOADABILITYTIP%";

        public const string SUMMARY_LIST_MAINSET = "%SUMMARY.LIST_MAINSET%";
        public const string SUMMARY_LIST_SET = "%SUMMARY.LIST_SET%";
        
        /// <summary>
        /// EXPORTCSV and FILECSV under SUMMARY are separate from the FILEMANAGEMENT_EXPORTCSV keys.
        /// SAVEOK and SAVEFAIL each have a TITLE twin.
        /// </summary>
        public const string SUMMARY_EXPORTCSV = "%SUMMARY.EXPORTCSV%";
        public const string SUMMARY_FILECSV = "%SUMMARY.FILECSV%";
        public const string SUMMARY_EXPORT = "%SUMMARY.EXPORT%";
        public const string SUMMARY_SAVEOK = "%SUMMARY.SAVEOK%";
        public const string SUMMARY_SAVEOKTITLE = "%SUMMARY.SAVEOKTITLE%";
        public const string SUMMARY_SAVEFAIL = "%SUMMARY.SAVEFAIL%";
        public const string SUMMARY_SAVEFAILTITLE = "%SUMMARY.SAVEFAILTITLE%";


        /// <summary>
        /// These four short SUMMARY keys end the group. SUMMARY_VIS is %SUMMARY.VIS%, unrelated to
        /// the longer %SUMMARY.LIST_VISIBILITY%.
        /// </summary>
        public const string SUMMARY_NAME = "%SUMMARY.NAME%";
        public const string SUMMARY_MAINSETVAL = "%SUMMARY.MAINSETVAL%";
        public const string SUMMARY_VIS = "%SUMMARY.VIS%";
        public const string SUMMARY_SET = "%SUMMARY.SET%";

        //Plugin Upload
        public const string UPLOAD_DEVICEFILE = "%UPLOAD.DEVICEFILE%";
        /// <summary>
        /// The FAIL keys of the UPLOAD group, such as FAILREADFW, FAILCONNECT and FAILUPLOAD, are
        /// each a separate entry. NOTROOMONKEY follows the text-and-title pair pattern.
        /// </summary>
        public const string UPLOAD_PARAMETERLIST = "%UPLOAD.PARAMETERLIST%";
        public const string UPLOAD_DEVICEFILESELECT = "%UPLOAD.DEVICEFILESELECT%";
        public const string UPLOAD_CONNECTKEY = "%UPLOAD.CONNECTKEY%";
        public const string UPLOAD_INVALIDFILE = "%UPLOAD.INVALIDFILE%";
        public const string UPLOAD_SELECTFILE = "%UPLOAD.SELECTFILE%";
        public const string UPLOAD_UPLOAD = "%UPLOAD.UPLOAD%";
        public const string UPLOAD_ERROR = "%UPLOAD.ERROR%";
        public const string UPLOAD_FIRMWAREVERSION = "%UPLOAD.FIRMWAREVERSION%";
        public const string UPLOAD_FILEOK = "%UPLOAD.FILEOK%";
        public const string UPLOAD_NOTROOMONKEY = "%UPLOAD.NOTROOMONKEY%";
        public const string UPLOAD_NOTROOMONKEYTITLE = "%UPLOAD.NOTROOMONKEYTITLE%";
        public const string UPLOAD_USERABORT = "%UPLOAD.USERABORT%";
        public const string UPLOAD_LOADING = "%UPLOAD.LOADING%";
        public const string UPLOAD_UPLOADING = "%UPLOAD.UPLOADING%";
        public const string UPLOAD_SUCCESS = "%UPLOAD.SUCCESS%";
        public const string UPLOAD_SOURCENOTEXIST = "%UPLOAD.SOURCENOTEXIST%";
        public const string UPLOAD_SOURCEINVALID = "%UPLOAD.SOURCEINVALID%";
        public const string UPLOAD_FAILREADFW = "%UPLOAD.FAILREADFW%";
        public const string UPLOAD_UNSUPPORTEDFW = "%UPLOAD.UNSUPPORTEDFW%";
        public const string UPLOAD_FAILOPENSOURCE = "%UPLOAD.FAILOPENSOURCE%";
        public const string UPLOAD_FAILCONNECT = "%UPLOAD.FAILCONNECT%";
        public const string UPLOAD_FAILGETNRBANKS = "%UPLOAD.FAILGETNRBANKS%";
        public const string UPLOAD_FAILDISCONNECT = "%UPLOAD.FAILDISCONNECT%";
        public const string UPLOAD_FAILUPLOAD = "%UPLOAD.FAILUPLOAD%";
        public const string UPLOAD_FAILREAD = "%UPLOAD.FAILREAD%";
        public const string UPLOAD_FAILREADHW = "%UPLOAD.FAILREADHW%";

        /// <summary>
        /// UPLOADINGMAINSET and LOADINGMAINSET are separate from UPLOAD_UPLOADING and
        /// UPLOAD_LOADING in the block above.
        /// </summary>
        public const string UPLOAD_UPLOADINGMAINSET = "%UPLOAD.UPLOADINGMAINSET%";
        public const string UPLOAD_SETNOTPRESENT = "%UPLOAD.SETNOTPRESENT%";
        public const string UPLOAD_LOADINGMAINSET = "%UPLOAD.LOADINGMAINSET%";

        /// <summary>
        /// UPLOAD_WAIT is the last key of the UPLOAD group and is distinct from SETUP_WAIT and
        /// PLUGIN_WAIT.
        /// </summary>
        public const string UPLOAD_WAIT = "%UPLOAD.WAIT%";
		
		#region EggsWizard
        /// <summary>
        /// The EGGSWIZARD buttons repeat the WIZARD suffixes under their own prefix. Both sets must
        /// be present in the dictionary for either set of buttons to show translated text.
        /// </summary>
        public const string EGGSWIZARD_HELP = "%EGGSWIZARD.HELP%";
        public const string EGGSWIZARD_CANCEL = "%EGGSWIZARD.CANCEL%";
        public const string EGGSWIZARD_BACK = "%EGGSWIZARD.BACK%";
        public const string EGGSWIZARD_NEXT = "%EGGSWIZARD.NEXT%";
        public const string EGGSWIZARD_FINISH = "%EGGSWIZARD.FINISH%";


        /// <summary>
        /// Each EGGSWIZARD step has a STEPDESCRIPTION key and some of DESCRIPTIONTEXT and numbered
        /// LABEL keys. The steps are not uniform, so a step's keys can't be built in a loop over a
        /// fixed set of suffixes.
        /// </summary>
        public const string EGGSWIZARD_INTROSTEPDESCRIPTION = "%EGGSWIZARD.INTROSTEPDESCRIPTION%";
        public const string EGGSWIZARD_INTRODESCRIPTIONTEXT = "%EGGSWIZARD.INTRODESCRIPTIONTEXT%";
        public const string EGGSWIZARD_INTROLABEL1TEXT = "%EGGSWIZARD.INTROLABEL1TEXT%";
        public const string EGGSWIZARD_INTROLABEL2TEXT = "%EGGSWIZARD.INTROLABEL2TEXT%";


        /// <summary>
        /// The DISCONNECT step has a description text and two labels, the same shape as the INTRO
        /// step.
        /// </summary>
        public const string EGGSWIZARD_DISCONNECTSTEPDESCRIPTION = "%EGGSWIZARD.DISCONNECTSTEPDESCRIPTION%";
        public const string EGGSWIZARD_DISCONNECTDESCRIPTIONTEXT = "%EGGSWIZARD.DISCONNECTDESCRIPTIONTEXT%";
        public const string EGGSWIZARD_DISCONNECTLABEL1TEXT = "%EGGSWIZARD.DISCONNECTLABEL1TEXT%";
        public const string EGGSWIZARD_DISCONNECTLABEL2TEXT = "%EGGSWIZARD.DISCONNECTLABEL2TEXT%";


        /// <summary>
        /// The RECONNECT step has no DESCRIPTIONTEXT key, only its step description and two labels.
        /// </summary>
        public const string EGGSWIZARD_RECONNECTSTEPDESCRIPTION = "%EGGSWIZARD.RECONNECTSTEPDESCRIPTION%";
        public const string EGGSWIZARD_RECONNECTLABEL1TEXT = "%EGGSWIZARD.RECONNECTLABEL1TEXT%";
        public const string EGGSWIZARD_RECONNECTLABEL2TEXT = "%EGGSWIZARD.RECONNECTLABEL2TEXT%";

        /// <summary>
        /// The FAILED step has LABEL2TEXT but no LABEL1TEXT, so a LABEL1 lookup for this step would
        /// match no constant here.
        /// </summary>
        public const string EGGSWIZARD_FAILEDSTEPDESCRIPTION = "%EGGSWIZARD.FAILEDSTEPDESCRIPTION%";
        public const string EGGSWIZARD_FAILEDLABEL2TEXT = "%EGGSWIZARD.FAILEDLABEL2TEXT%";
        public const string EGGSWIZARD_FAILEDDESCRIPTIONTEXT = "%EGGSWIZARD.FAILEDDESCRIPTIONTEXT%";


        /// <summary>
        /// The FINISH step is the only one with a LABEL3TEXT key.
        /// </summary>
        public const string EGGSWIZARD_FINISHSTEPDESCRIPTION = "%EGGSWIZARD.FINISHSTEPDESCRIPTION%";
        public const string EGGSWIZARD_FINISHDESCRIPTIONTEXT = "%EGGSWIZARD.FINISHDESCRIPTIONTEXT%";
        public const string EGGSWIZARD_FINISHLABEL1TEXT = "%EGGSWIZARD.FINISHLABEL1TEXT%";
        public const string EGGSWIZARD_FINISHLABEL2TEXT = "%EGGSWIZARD.FINISHLABEL2TEXT%";
        public const string EGGSWIZARD_FINISHLABEL3TEXT = "%EGGSWIZARD.FINISHLABEL3TEXT%";

        /// <summary>
        /// MESSAGEEXIT ends the EGGSWIZARD keys. It resolves as %EGGSWIZARD.MESSAGEEXIT%.
        /// </summary>
        public const string EGGSWIZARD_MESSAGEEXIT = "%EGGSWIZARD.MESSAGEEXIT%";
		#endregion
		
        //Globals
        static LocalizedDictionary dict = null;
        /// <summary>
        /// Replaces the shared dictionary for every later lookup, from any caller. There is no
        /// per-caller dictionary. Passing null sends every Get back to its fallback path: the raw
        /// key, or the default without logging.
        /// </summary>
        public static void Init(LocalizedDictionary dict)
        {
            // The parameter shares the field's name, so the class-qualified T.dict is what reaches
            // the static field. A bare dict = dict would only assign the parameter to itself and
            // leave the shared dictionary unchanged.
            T.dict = dict;    
        }

        /// <summary>
        /// One-argument lookup with no default and no logging. It suits keys whose text must always
        /// come straight from the dictionary.
        /// </summary>
        public static string Get(string key)
        {
            // The null check is the only guard. Once a dictionary is set, whatever it answers is
            // returned, and the null and empty checks of the two-argument overload do not apply.
            if (dict != null)
            {
                // GetCompleteItem's result is passed through unchanged, so for a key the
                // dictionary lacks, the caller receives exactly what that method yields for a
                // missing key.
                return dict.GetCompleteItem(key);
            }
            else
            {
                // Before Init, or after Init(null), the key itself is the result. Get(T.COMMON_OK)
                // then returns the literal %COMMON.OK%, so untranslated text shows up as its
                // percent-wrapped key instead of as nothing.
                return key;
            }
        }

        /// <summary>
        /// Lookup with a fallback text, used when a missing entry should give readable text and be
        /// logged. It is also the step the three-argument overload builds on.
        /// </summary>
        public static string Get(string key, string def)
        {
            // Setting the result to def first means every path that finds no usable translation
            // returns def, including when no dictionary is set at all.
            string defVal = def;
            if (dict != null)
            {
                // The dictionary is asked once, and only the returned value is examined. There is
                // no second attempt with another key.
                string val = dict.GetCompleteItem(key);
                // Null and the empty string both count as missing, but whitespace does not. A
                // dictionary answer of " " is accepted and returned as the translation.
                if ((val != null) && (val != ""))
                {
                    defVal = val;
                }
                else
                {
                    // The log entry is only written when a dictionary is present. With dict still
                    // null, every key quietly returns def, so missing translations show up in the
                    // log only after Init.
                    Util.LogIt(Util.LogLevel.ERROR, "Missing Translation Key:{0}", key);
                }
            }

            // If the caller passed null for def and no translation is found, null is returned.
            return defVal;
        }

        /// <summary>
        /// Formatting lookup: the resolved text, whether a translation or def, becomes the format
        /// string. Get(key, "From {0} to {1}", 1, 5) with no entry for key returns "From 1 to 5".
        /// </summary>
        public static string Get(string key, string def, params object[] pars)
        {
            // string.Format raises FormatException if the text refers to an argument index beyond
            // pars, or holds an unpaired brace. A literal brace in a translation or default must
            // be doubled. If def is null and no translation exists, the null format string makes
            // string.Format throw ArgumentNullException.
            return string.Format(Get(key, def), pars);
        }

    }
}
