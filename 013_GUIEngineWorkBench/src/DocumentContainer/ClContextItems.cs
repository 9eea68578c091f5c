namespace GUIEngine.WorkBench.DocumentContainer
{
    #region USE

    using System;
    using System.Collections.Generic;

    using GUIEngine.WorkBench.ControlContainer;
    #endregion USE

    /// <summary>
    /// Container for the document's context.
    /// </summary>
    internal class ClContextItems : Dictionary<string, object>
    {

        /// <summary>
        /// Adds a new object to the context.
        /// </summary>
        /// <param name="Name">Context name.</param>
        /// <returns>The object already stored under the name, or null when it was added.</returns>
        public object AddItem(string Name)
        {
            return AddItem(Name, null);
        }


        /// <summary>
        /// Adds a new object to the context.
        /// </summary>
        /// <param name="Name">Context name.</param>
        /// <param name="Object">Object to be stored in the context.</param>
        /// <returns>The object already stored under the name, or null when it was added.</returns>
        public object AddItem(string Name, object Object)
        {
            // Search returns null both for a missing key and for a key stored with null, hence the
            // extra ContainsKey check.
            object koRetObj = Search(Name);
            if (koRetObj == null && !ContainsKey(Name)) 
            {
                this.Add(Name, Object);
                // The recursive call finds the key just added and returns without changing
                // anything.
                AddItem(Name);
            }

            // Null both after a fresh add and when the existing value is itself null.
            return koRetObj;
        }

        /// <summary>
        /// Searchs for an object in the context.
        /// </summary>
        /// <param name="Name">Context name.</param>
        /// <returns>Context object.</returns>
         public object Search(string Name) 
         {
             return (ContainsKey(Name) == true) ? this[Name] : null;
         }
    }
}
