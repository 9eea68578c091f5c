using System;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace ObjectStore.configuration
{
    /// <summary>
    /// The process's configuration properties. A property once loaded keeps its value: a later
    /// load adds only names not yet known.
    /// </summary>
    public class ProtectedSystemProperties
    {
        private static readonly Dictionary<string, string> properties = new Dictionary<string, string>();

        private ProtectedSystemProperties() { }

        /// <summary>
        /// Null when the property is not set.
        /// </summary>
        public static String getProperty(String sName)
        {
            lock (properties)
            {
                String sValue;
                properties.TryGetValue(sName, out sValue);
                return sValue;
            }
        }

        /// <summary>
        /// A null collection (a missing section) loads nothing.
        /// </summary>
        public static void loadProperties(NameValueCollection props, bool bReloadable)
        {
            if (props == null)
                return;
            lock (properties)
            {
                foreach (String sName in props.AllKeys)
                {
                    if (!properties.ContainsKey(sName))
                        properties.Add(sName, props[sName]);
                }
            }
        }
    }
}
