/*
 * Routes text output and view commands to the component named OtStdOut. Each method packs its
 * arguments into a string-keyed dictionary and sends one of three named events through
 * SubscriptionManager. Write and WriteAsync build the same payload of plugin name and text, and
 * WriteAsync adds an async flag. ClearOutput sends an empty payload, and SetOutputView sends only
 * a plugin name. Empty text is dropped before any event is sent.
 */
using System.Collections.Generic;

using log4net;

using ObjectStore.events;

namespace ObjectStore.stdout
{
    public static class OtStdOutputParams
    {
        public static readonly string GENERAL_OUT_STRING = "General";
        public static readonly string BUILD_OUT_STRING = "Build";

        /// <summary>
        /// Payload dictionary keys under which the plugin name, the text and the async flag are
        /// stored.
        /// </summary>
        public static readonly string OUTPUT_STRING_PARAM = "3000";
        public static readonly string PLUGIN_NAME_PARAM = "3001";
        public static readonly string ISASYNCCALL_PARAM = "3002";        
    }

    public static class OtStdOutputEvents
    {
        public static readonly string FLUSH_TO_OTSTDOUT_EVENT = "FLUSH_TO_OTSTDOUT_EVENT";
        public static readonly string FLUSH_CLEAR_OTSTDOUT_EVENT = "CLEAR_OTSTDOUT_EVENT";
        public static readonly string FLUSH_SETVIEW_OTSTDOUT_EVENT = "SETVIEW_OTSTDOUT_EVENT";
    }

    public sealed class OtStdOutput
    {
        #region Constructor
        //
        // Constructor
        //

        public OtStdOutput() { }
        #endregion

        #region Fields

        public static readonly string OTSTDOUT_NAME = "OtStdOut";
        #endregion


        #region "Class Operations"

        /// <summary>
        /// The single-argument forms pass an empty plugin name, the same value a null plugin is
        /// turned into below.
        /// </summary>
        public static void Write(string output)
        {
            if (string.IsNullOrEmpty(output))
                return;

            Write(string.Empty, output);
        }

        
        public static void Write(string plugin, string output)
        {
            // A null plugin becomes empty before the text check, so the payload never carries a
            // null name.
            if (plugin == null)
                plugin = string.Empty;

            if (string.IsNullOrEmpty(output))
                return;

            Dictionary<string, object> argument = new Dictionary<string, object>();

            argument.Add(OtStdOutputParams.PLUGIN_NAME_PARAM, plugin);
            argument.Add(OtStdOutputParams.OUTPUT_STRING_PARAM, output);

            SubscriptionManager.SendEvent(OtStdOutput.OTSTDOUT_NAME, OtStdOutputEvents.FLUSH_TO_OTSTDOUT_EVENT, ref argument);
        }


        public static void WriteAsync(string output)
        {
            if (string.IsNullOrEmpty(output))
                return;

            WriteAsync(string.Empty, output);
        }
        
        
        public static void WriteAsync(string plugin, string output)
        {
            if (plugin == null)
                plugin = string.Empty;

            if (string.IsNullOrEmpty(output))
                return;

            Dictionary<string, object> argument = new Dictionary<string, object>();

            argument.Add(OtStdOutputParams.PLUGIN_NAME_PARAM, plugin);
            argument.Add(OtStdOutputParams.OUTPUT_STRING_PARAM, output);
            // This is the only difference from Write: the flag is stored as a boxed true, and
            // synchronous writes leave it out rather than setting it to false.
            argument.Add(OtStdOutputParams.ISASYNCCALL_PARAM, true);

            SubscriptionManager.SendEvent(OtStdOutput.OTSTDOUT_NAME, OtStdOutputEvents.FLUSH_TO_OTSTDOUT_EVENT, ref argument);
        }


        public static void ClearOutput()
        {
            Dictionary<string, object> argument = new Dictionary<string, object>();

            SubscriptionManager.SendEvent(OtStdOutput.OTSTDOUT_NAME, OtStdOutputEvents.FLUSH_CLEAR_OTSTDOUT_EVENT, ref argument);
        }


        public static void SetOutputView(string pluginName)
        {
            Dictionary<string, object> argument = new Dictionary<string, object>();

            // The plugin name is passed as given, without the null-to-empty step the writers
            // apply.
            argument.Add(OtStdOutputParams.PLUGIN_NAME_PARAM, pluginName);

            SubscriptionManager.SendEvent(OtStdOutput.OTSTDOUT_NAME, OtStdOutputEvents.FLUSH_SETVIEW_OTSTDOUT_EVENT, ref argument);
        }

        #endregion        
    }
}
