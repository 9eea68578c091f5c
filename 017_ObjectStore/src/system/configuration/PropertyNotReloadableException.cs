/*
 * Serializable exception with a parameterless and a message constructor; it adds nothing to the
 * base Exception.
 */
using System;

namespace ObjectStore.system.configuration
{
    [Serializable]
    public class PropertyNotReloadableException : Exception 
    {

        public PropertyNotReloadableException()
         : base()
        {
        }

        public PropertyNotReloadableException(string sMessage)
                : base(sMessage)
        {
        }

    }
}
