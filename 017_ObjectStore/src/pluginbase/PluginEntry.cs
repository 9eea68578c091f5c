/*
 * Pairs a plugin name with its assembly name; ToString prints both.
 */
using System;

namespace ObjectStore.pluginbase
{
    public class PluginEntry
    {
        public string Name;
        public string Assembly;
        /// <summary>
        /// The constructor leaves PluginType null; it is set from outside.
        /// </summary>
        public Type PluginType;
        public PluginEntry(string name, string assembly)
        {
            Name = name;
            Assembly = assembly;
        }
        public override string ToString()
        {
            return string.Format("Name:{0} Assembly:{1}", Name, Assembly);
        }

    }
}
