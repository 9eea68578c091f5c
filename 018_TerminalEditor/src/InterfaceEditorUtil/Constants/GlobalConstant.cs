/*
 * Shared string constants for the application name, plugin names, a manifest file name, a property
 * prefix, dictionary names and a field mask name. Being const, every value is copied into each
 * assembly that uses it, so a change here takes effect there only after that assembly is rebuilt.
 */
namespace InterfaceEditorUtil.Constants
{
    public class GlobalConstant
    {
        public const string APP_NAME = "1tool";

        // Standard name plugin 
        public const string NAMEPLUGINMASK = "IEPlugin";
        public const string NAMEPLUGINSM = "SMPLUGIN";        
        public const string NAMEPLUGINSIM = "Sim";
        public const string NAMEPLUGINPCO = "CommissioningPCO";
        public const string NAMEPLUGINSTRATEGY = "ISPlugin";
        public const string NAMEPLUGINNET = "Net";
        public const string NAMEPLUGINLADDER = "LADDER";
        public const string NAMEPLUGINUPLOADMANAGER = "UPPLUGIN";
        public const string NAMEPLUGINVV = "VV";

        public const string NAMEMANIFESTFILEMASK = "InterfaceEditor";

        public const string PREF_ET_PROP = "OT_";
        
        public const string DICTIONARY_SM = "SMDICTNAME";
        /// <summary>
        /// This value is the same "VV" as NAMEPLUGINVV, so code that compares only the string
        /// cannot tell the dictionary and the plugin apart.
        /// </summary>
        public const string DICTIONARY_VV = "VV";
        public const string DICTIONARY_BE = "ObvaZoBE";

        public const string NAMEFIELDMASKOT = "FieldMaskOT";
    }   
}
