using System;
using System.Reflection;
using System.Collections.Generic;

namespace GUIEngine.WorkBench.ControlContainer
{
    /// <summary>
    /// Singleton
    /// </summary>
    public sealed class ClExtendedControlBag
    {
        /// <summary>
        /// CLSID - classname
        /// </summary>
        private Dictionary<int, string> Gondrolls;
        /// <summary>
        /// CLSID - Assembly
        /// </summary>
        private Dictionary<int, Assembly> Assembli;

        /// <summary>
        /// Thread 'nd (instance) safe singleton
        /// </summary>
        private ClExtendedControlBag()
        {
            Gondrolls = new Dictionary<int, string>();
            Assembli = new Dictionary<int, Assembly>();
        }

        /// <summary>
        /// Adds the specified CLSID.
        /// </summary>
        /// <param name="clsid">The CLSID.</param>
        /// <param name="classname">The classname.</param>
        /// <param name="assembly">The assembly.</param>
        /// <returns>True on success. False when specified code allready registered.</returns>
        public bool Add(int clsid, string classname, Assembly assembly)
        {
            // Both maps are checked so that a duplicate id is refused without replacing the
            // existing class name or assembly.
            if (Gondrolls.ContainsKey(clsid) == false && 
                Assembli.ContainsKey(clsid) == false)
            {
                Gondrolls[clsid] = classname;
                Assembli[clsid] = assembly;
            }
            else
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Creates the control.
        /// </summary>
        /// <param name="clsid">The CLSID.</param>
        /// <param name="pars">The pars.</param>
        /// <returns></returns>
        public IControlItem CreateControl(int clsid, object[] pars)
        {
            // Returns null for an unknown id. Both maps must hold the id.
            string className = string.Empty;
            Assembly asm = null;
            if (Gondrolls.TryGetValue(clsid, out className) == true)
            {
                if (Assembli.TryGetValue(clsid, out asm) == true)
                {
                    return CreateControl(className, asm, pars);
                }
                else
                    return null;
            }
            else
                return null;
        }

        /// <summary>
        /// Creates the control.
        /// </summary>
        /// <param name="classname">The classname.</param>
        /// <param name="assembly">The assembly.</param>
        /// <param name="pars">The pars.</param>
        /// <returns></returns>
        private IControlItem CreateControl(string classname, Assembly assembly, object[] pars)
        {
            // An empty class name or a null assembly returns null instead of throwing.
            if (String.IsNullOrEmpty(classname) || assembly == null) 
                return null;

            // GetType returns null if the type is not found
            object Instance = Activator.CreateInstance(assembly.GetType(classname), pars);
            // If the created type does not implement IControlItem, the result is null.
            return Instance as IControlItem;
        }

        /// <summary>
        /// Gets the instance.
        /// </summary>
        public static ClExtendedControlBag Instance
        {
            get { return Nested.instance; }
        }

        /// <summary>
        /// The nested class delays creating the singleton until Instance is first read. CLR type
        /// initialization makes that creation thread safe.
        /// </summary>
        private class Nested
        {
            // Explicit static constructor to tell C# compiler
            // not to mark type as beforefieldinit
            static Nested() { }
            internal static readonly ClExtendedControlBag instance = new ClExtendedControlBag();            
        }
    }
}
