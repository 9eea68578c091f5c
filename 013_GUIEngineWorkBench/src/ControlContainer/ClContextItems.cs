namespace GUIEngine.WorkBench.ControlContainer
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// The ClContextItems class holds a dictionary of objects, which could be
    /// any type of object from GUI elements (ListViewItem, TreeViewItems,...)
    /// to message structures or operation structures. This is dependent on the
    /// best way to store the information you need. Furthemore the class provides
    /// a Visible property, which is used to show or hide a specified context!
    /// </summary>
    internal class ClContextItems : Dictionary<string, Object>
    {
        private bool visible;

        /// <summary>
        /// Defaults to false, so a new context is hidden until Visible is set.
        /// </summary>
        public bool Visible { get { return visible; } set { visible = value; } }

        /// <summary>
        /// Function to add a item to the dictionary, if it does not exist there yet.
        /// </summary>
        public Object AddItem(string Name)
        {
            // Stores a null value under the name.
            return AddItem(Name, null);
        }
        
        /// <summary>
        /// Function to add a item with some extra information (e.g. object pointer) to the dictionary,
        /// if it does not exist there yet.
        /// </summary>
        public Object AddItem(string Name, Object Object)
        {
            Object newItem;
            newItem = Search(Name);

            // A key stored with a null value also reads back as null, so the key itself is
            // checked before adding.
            if (ContainsKey(Name) == false)
            {
                base.Add(Name, Object);
                newItem = Search(Name);
            }
            // When the name already exists, the stored object is returned and the new Object
            // argument is ignored.
            return newItem;
        }

        /// <summary>
        /// Search the dictionary for the desired object.
        /// </summary>
        public Object Search(string Name)
        {
            // Search cannot tell a missing name from one stored with a null value; both return
            // null.
            if (ContainsKey(Name) == true)
            {
                return base[Name];
            }
            return null;
        }
    }
}
