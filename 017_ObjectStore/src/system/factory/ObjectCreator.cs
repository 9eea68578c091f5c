/*
 * Creates objects from type names through reflection, with an optional fallback type.
 */
using System;

namespace ObjectStore.system.factory
{
    public  class ObjectCreator
    {
        private ObjectCreator() { }

        public static Object createObject(string sClassName, string sDefaulClassName)
        {
            Object aProvider = null;
            try
            {
                aProvider = Activator.CreateInstance(Type.GetType(sClassName));
                return aProvider;

            }
            catch (Exception ex)
            {
                SupportClass.WriteStackTrace(ex, Console.Error);
            }
            // Reached after any failure above, including an unknown name, for which Type.GetType
            // returns null. The fallback itself is not guarded.
            return Activator.CreateInstance(Type.GetType(sDefaulClassName));
        }


        public static Object createObject(string sClassName)
        {
            return Activator.CreateInstance(Type.GetType(sClassName));
        }
    }
}
