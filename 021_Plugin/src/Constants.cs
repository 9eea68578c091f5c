/*
 * Holds the element and attribute names the plugin reads from its configuration, and the action
 * exec-type values.
 */
namespace Plugin
{
    public class Constants
    {
		// Constants for internal communication in the plugins
		public const string DEFAULT_BUSINESSENGINE = "DefaultBusinessEngine";
		/// <summary>
		/// Attribute of the DefaultBusinessEngine node that holds the engine name.
		/// </summary>
		public const string DEFAULT_BUSINESSENGINE_ATTR = "value";
		/// <summary>
		/// Its child nodes are each built into one notify action.
		/// </summary>
		public const string NOTIFY_ACTIONS = "NotifyActions";
        public const string LOGGING = "Logging";
        public const string APPLICATIVE_EVENTS = "ApplicativeEvents";
		public const string LOGGING_FILE = "file";
		public const string LOGGING_LOGGER = "logger";
		public const string LOGGING_LOGGER_NAME = "name";

        /// <summary>
        /// Attributes of each ApplicativeEvents entry: the event name and the plugin method that
        /// handles it.
        /// </summary>
        public const string EVENT_NAME = "name";
        public const string EVENT_DELEGATEMATHOD = "delegateMethod";

		public const string ACTION_ITEM = "action";
		public const string ACTION_ID = "actid";
		public const string ACTION_BE = "targetBE";
		public const string ACTION_PI = "targetPI";
		public const string ACTION_EXECTYPE = "exectype";
        public const string ACTION_METHOD = "method";
        public const string ACTION_CLASS = "class";
        public const string ACTION_LIB = "lib";
		public const string ACTION_EXITONERR = "exitonerr";

		/// <summary>
		/// Exec-type values, written in upper case unlike the attribute names above.
		/// </summary>
		public const string ACTION_EXEC_METHOD = "METHOD";
        public const string ACTION_EXEC_INTCL = "INTERNAL";
        public const string ACTION_EXEC_EXTCL = "EXTERNAL";
		public const string ACTION_EXEC_EXTPI = "OTHERPLUGIN";
    }
}
