/*
 * Queries the plugin host through events rather than direct calls. Each check puts its argument
 * into an OTAppEventArgs, raises a named event through SubscriptionManager, then reads a bool
 * answer back from the same EventData. A null or empty name, or an answer that is not a bool,
 * yields false.
 */
using ObjectStore.events;

namespace ObjectStore.pluginbase.functions
{
    public static class PluginFunctions
    {
        #region Functions
        public static bool IsPluginExist(string pluginName)
        {
            if (string.IsNullOrEmpty(pluginName))
                return false;

            string sEvent = "ISPLUGINLOADED";

            OTAppEventArgs eventArg = new OTAppEventArgs("PluginFunctions");

            eventArg.EventData.Add("GENERALOBJECT", pluginName);

            // A handler is expected to overwrite GENERALOBJECT with a bool; if it still holds the
            // plugin name string, the check below fails and false is returned.
            SubscriptionManager.Instance.RaiseEvent(sEvent, eventArg);

            if (eventArg.EventData.ContainsKey("GENERALOBJECT") && eventArg.EventData["GENERALOBJECT"] is bool)
                return (bool)eventArg.EventData["GENERALOBJECT"];

            return false;
        }
        #region Check For Foreground plugin

        public static bool IsForePlugin(string pluginName)
        {
            if (string.IsNullOrEmpty(pluginName))
                return false;

            string sEvent = "ISFOREPLUGIN";

            OTAppEventArgs eventArg = new OTAppEventArgs("PluginFunctions");

            eventArg.EventData.Add("GENERALOBJECT", pluginName);

            SubscriptionManager.Instance.RaiseEvent(sEvent, eventArg);

            if (eventArg.EventData.ContainsKey("GENERALOBJECT") && eventArg.EventData["GENERALOBJECT"] is bool)
                return (bool)eventArg.EventData["GENERALOBJECT"];

            return false;
        }

        #endregion

        #region IsExistManifest
        /// <summary>
        /// Verify if manifest exist
        /// </summary>
        public static bool IsExistManifest(string manifestName)
        {
            if (string.IsNullOrEmpty(manifestName))
                return false;

            OTAppEventArgs eventArg = new OTAppEventArgs("PluginFunctions");

            eventArg.EventData.Add("MANIFEST_NAME", manifestName);

            SubscriptionManager.Instance.RaiseEvent("EXIST_MANIFEST", eventArg);

            // Here the request and the reply use different keys, MANIFEST_NAME and MANIFEST_EXIST,
            // unlike the plugin checks, which share one key.
            if (eventArg.EventData.ContainsKey("MANIFEST_EXIST") && eventArg.EventData["MANIFEST_EXIST"] is bool)
                return (bool)eventArg.EventData["MANIFEST_EXIST"];

            return false;
        }
        #endregion
        #endregion
    }
}
