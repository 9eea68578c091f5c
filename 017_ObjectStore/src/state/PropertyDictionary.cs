/*
 * Reads and writes properties of TI by name through reflection. Each PropertyInfo is cached in the
 * dictionary this class derives from, so the reflection lookup runs once per property name.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Collections.Concurrent;

namespace ObjectStore.state
{
    public class PropertyDictionary : Dictionary <string, PropertyInfo>
    {
    }

    public class TypePropertyDictionary<TI> : PropertyDictionary
        where TI : class
    {
        private static Type TIType = typeof(TI);

        public void SetPropertyValue(TI src, string property, object value)
        {
            SetPropertyValue(src, property, value, null);
        }

        public void SetPropertyValue(TI src, string property, object value, object[] index)
        {
            // lasciamo perdere la thread safety che tanto essendo datastruct Single Threaded non fa molto differenza
            PropertyInfo propInfo = null;
            if (!TryGetValue(property, out propInfo))
            {
                propInfo = TIType.GetProperty(property);
                // A name that TI lacks is cached as null too, so later calls skip the lookup; such
                // properties, like read-only ones, are silently ignored.
                Add(property, propInfo);
            }

            if (propInfo != null && propInfo.CanWrite)
            {
                // index is passed to PropertyInfo for indexed properties and is null for ordinary
                // ones.
                propInfo.SetValue(src, value, index);
            }
        }

        public object GetPropertyValue(TI src, string property, object[] index)
        {
            PropertyInfo propInfo = null;
            if (!TryGetValue(property, out propInfo))
            {
                propInfo = TIType.GetProperty(property);
                Add(property, propInfo);
            }

            if (propInfo != null && propInfo.CanRead)
            {
                object value = propInfo.GetValue(src, index);

                if (null != value)
                {
                    Type type = value.GetType();
                    if (type.IsClass)
                    {
                        // Reference-type values that implement ICloneable are returned as clones,
                        // so the caller holds a copy that later changes to the object do not
                        // affect; value types come back boxed as they were read.
                        if (null != value as ICloneable)
                            return (value as ICloneable).Clone();
                    }
                }
                return value;
            }
            return null;
        }
    }
}
