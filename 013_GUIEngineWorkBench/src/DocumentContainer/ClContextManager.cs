namespace GUIEngine.WorkBench.DocumentContainer
{
    #region USE

    using System.Collections.Generic;
    #endregion USE

    /// <summary>
    /// Maps context names to their item containers using the default case-sensitive string
    /// comparer.
    /// </summary>
    internal class ClContextManager :Dictionary<string, ClContextItems>
    {
        /// <summary>
        /// Add a new context to the container
        /// </summary>
        /// <param name="Name">Context name.</param>
        /// <returns>Context object.</returns>
        public ClContextItems Add(string Name)
        {
            // Returns the existing context when the name is taken, so calling Add twice with the
            // same name is harmless.
            ClContextItems koRetObj = Search(Name);
            if (koRetObj == null)
            {
                this.Add(Name, new ClContextItems());
                koRetObj = Search(Name);
            }
            return koRetObj;
        }

        /// <summary>
        /// Search for a context in the container.
        /// </summary>
        /// <param name="Name">Context name.</param>
        /// <returns>Context object.</returns>
        public ClContextItems Search(string Name)
        {
            // Null when the name is absent.
            return (ContainsKey(Name) == true) ? this[Name] : null;
        }
    }
}
