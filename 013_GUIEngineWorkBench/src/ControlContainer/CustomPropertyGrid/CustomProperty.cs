/*
 * Holds the data of one property-grid row: its category, identifying name, shown name, value,
 * description and flags. Every shorter constructor chains to the eight-argument one and fills the
 * gaps the same way: the name as display name, empty category and description, writable, visible
 * and not a password. Only Value, ReadOnly and Visible can change after construction.
 */
namespace GUIEngine.WorkBench.ControlContainer.CustomPropertyGrid
{
    /// <summary>
    /// One row of a property grid built at run time: Name identifies it (the grid's property
    /// descriptor carries it), DisplayName is what the grid shows.
    /// </summary>
    public class CustomProperty
    {
        /// <summary>
        /// These defaults are always overwritten, because every constructor reaches the full one; a
        /// null category passed in stays null.
        /// </summary>
        private string category = string.Empty;
        private string name;
        private string displayName;
        private object value;
        private string description = string.Empty;
        private bool readOnly;
        private bool visible = true;
        private bool isPassword;

        /// <summary>
        /// The name doubles as the display name, and the row is never a password field.
        /// </summary>
        public CustomProperty(string category, string name, object value, string description, bool readOnly, bool visible)
            : this(category, name, name, value, description, readOnly, visible, false)
        {
        }

        public CustomProperty(string name, object value)
            : this(string.Empty, name, name, value, string.Empty, false, true, false)
        {
        }

        public CustomProperty(string category, string name, string displayName, object value, string description, bool readOnly, bool visible)
            : this(category, name, displayName, value, description, readOnly, visible, false)
        {
        }

        public CustomProperty(string category, string name, string displayName, object value, string description, bool readOnly, bool visible, bool isPassword)
        {
            this.category = category;
            this.name = name;
            this.displayName = displayName;
            this.value = value;
            this.description = description;
            this.readOnly = readOnly;
            this.visible = visible;
            this.isPassword = isPassword;
        }

        /// <summary>
        /// Lets the shown name differ from the identifying name, with every other setting left at
        /// its default.
        /// </summary>
        public CustomProperty(string name, string displayName, object value)
            : this(string.Empty, name, displayName, value, string.Empty, false, true, false)
        {
        }

        public string Category { get { return category; } }
        public string Name { get { return name; } }
        public string DisplayName { get { return displayName; } }
        public string Description { get { return description; } }
        public bool IsPassword { get { return isPassword; } }

        /// <summary>
        /// Stored as given, with no check against the type of the earlier value.
        /// </summary>
        public object Value
        {
            get { return value; }
            set { this.value = value; }
        }

        public bool ReadOnly
        {
            get { return readOnly; }
            set { readOnly = value; }
        }

        public bool Visible
        {
            get { return visible; }
            set { visible = value; }
        }
    }
}
