namespace GUIEngine
{
    /// <summary>
    /// Many pound defines for the work with Workbench and the onboard DocSuite
    /// </summary>
    public class IGUIEngineConstants
    {
        /// <summary>
        /// Global context string
        /// Every content belongs at least to this context
        /// </summary>
        public const string GLOBAL_CONTEXT = "GLOBAL";

        /// <summary>
        /// Shared context string
        /// Contents belonging to this context should be visible to every context
        /// </summary>
        public const string SHARED_CONTEXT = "SHARED";

        /// <summary>
        /// These context names start with "GLOBAL.", so the content belongs under the global
        /// context.
        /// </summary>
        public const string GLOBAL_TOOLBARAPP = "GLOBAL.ToolBarApp";

        public const string GLOBAL_MAINBAR = "GLOBAL.MainBar";

        public const string GLOBAL_STATUSSTRIP_1 = "GLOBAL.StatusStrip1";

        /// <summary>
        /// Link to plugin imagelist for usage in other IControlItem(i.e. ListView)
        /// </summary>
        public const string GLOBAL_PLUGINIMAGELIST = "GLOBAL.PluginImageList";

        /// <summary>
        /// Used by IWorkbench.RegisterPluginMenuContainer to determine plugin icon
        /// </summary>
        public const string PLUGIN_ICONFILE = "PluginIconFile";

        /// <summary>
        /// Used by IWorkbench.RegisterPluginMenuContainer to determine unique plugin menucontainer name
        /// </summary>
        public const string PLUGIN_BARID = "PluginBarID";

        /// <summary>
        /// Used by IWorkbench.RegisterPluginMenuContainer to determine plugin name
        /// This will be used in plugin menu bar
        /// </summary>
        public const string PLUGIN_BARTEXT = "PluginBarText";

        /// <summary>
        /// Filename of global icon file.
        /// The workbench will load this file(use BasePath/BinaryPath) at startup
        /// and use its content as main icon.
        /// </summary>
        public const string GLOBAL_ICON = "GLOBAL.ico";
    }
}
