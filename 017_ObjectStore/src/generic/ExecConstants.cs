/*
 * String constants for an action parameter key, a relative XML path base and extension, a
 * backslash separator and two keys.
 */
namespace ObjectStore.generic
{
    public class ExecConstants
    {
        public const string PARAM_ACTION = "ACTION";
        public const string PATH_BECFG_BASE = @".\";
        public const string PATH_BECFG_EXT = ".xml";
        public const string TARGET_PLUGIN = @"TargetPluginName";
        public const string FOLDER_SEPARATOR = @"\";
        public const string DICT_DATA = @"DICT_DATA";
    }
}
