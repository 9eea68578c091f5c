/*
 * Hosts a Windows Forms PropertyGrid as a ClControlItem and fills it from a CustomPropertyClass
 * list, or from any object set through SelectedObject. Each custom-property method edits
 * CProperties, then reassigns the list as the grid's SelectedObject and refreshes, so the grid
 * shows the list as it stands after that call. The grid's Click and PropertyValueChanged events
 * are re-raised as PropertyGridItem_Click and PropertyGridItem_Changed, each carrying the item's
 * ID and NAME. Most other members pass grid settings through, wrapping tabs and grid items in the
 * container's own types.
 */
namespace GUIEngine.WorkBench.ControlContainer
{
    using GUIEngine.WorkBench;
    using GUIEngine.WorkBench.ControlContainer.CustomPropertyGrid;
    using GUIEngine.WorkBench.ControlEventArgs;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Threading;
    using System.Windows.Forms;

    public class ClControlItem_PropertyGrid : ClControlItem, IControlItem_PropertyGrid, IControlItem
    {
        /// <summary>
        /// Backing list for every custom-property method. Direct edits to it reach the grid only
        /// when one of those methods or SelectedObject binds it again.
        /// </summary>
        public CustomPropertyClass CProperties;
        private EventPropertyGridClickDelegate propertyGridItemClick;
        private EventPropertyGridChangedDelegate propertyGridItemChanged;

        public event EventPropertyGridClickDelegate PropertyGridItem_Click
        {
            add
            {
                // Lock-free subscribe: combine the handler with the last list seen and swap it in
                // only if the field still holds that list. If another thread changed it in
                // between, CompareExchange returns the newer list and the loop retries with it.
                EventPropertyGridClickDelegate propertyGridItem_Click = this.propertyGridItemClick;
                while (true)
                {
                    EventPropertyGridClickDelegate a = propertyGridItem_Click;
                    EventPropertyGridClickDelegate objB = (EventPropertyGridClickDelegate) Delegate.Combine(a, value);
                    propertyGridItem_Click = Interlocked.CompareExchange<EventPropertyGridClickDelegate>(ref this.propertyGridItemClick, objB, a);
                    if (ReferenceEquals(propertyGridItem_Click, a))
                    {
                        return;
                    }
                }
            }
            remove
            {
                // Same retry loop as add, using Delegate.Remove; removing a handler that was never
                // added leaves the list unchanged.
                EventPropertyGridClickDelegate propertyGridItem_Click = this.propertyGridItemClick;
                while (true)
                {
                    EventPropertyGridClickDelegate source = propertyGridItem_Click;
                    EventPropertyGridClickDelegate delegate3 = (EventPropertyGridClickDelegate) Delegate.Remove(source, value);
                    propertyGridItem_Click = Interlocked.CompareExchange<EventPropertyGridClickDelegate>(ref this.propertyGridItemClick, delegate3, source);
                    if (ReferenceEquals(propertyGridItem_Click, source))
                    {
                        return;
                    }
                }
            }
        }

        public event EventPropertyGridChangedDelegate PropertyGridItem_Changed
        {
            add
            {
                // Same compare-and-swap pattern as PropertyGridItem_Click, applied to the
                // changed-event field.
                EventPropertyGridChangedDelegate propertyGridItem_Changed = this.propertyGridItemChanged;
                while (true)
                {
                    EventPropertyGridChangedDelegate a = propertyGridItem_Changed;
                    EventPropertyGridChangedDelegate objB = (EventPropertyGridChangedDelegate) Delegate.Combine(a, value);
                    propertyGridItem_Changed = Interlocked.CompareExchange<EventPropertyGridChangedDelegate>(ref this.propertyGridItemChanged, objB, a);
                    if (ReferenceEquals(propertyGridItem_Changed, a))
                    {
                        return;
                    }
                }
            }
            remove
            {
                EventPropertyGridChangedDelegate propertyGridItem_Changed = this.propertyGridItemChanged;
                while (true)
                {
                    EventPropertyGridChangedDelegate source = propertyGridItem_Changed;
                    EventPropertyGridChangedDelegate delegate3 = (EventPropertyGridChangedDelegate) Delegate.Remove(source, value);
                    propertyGridItem_Changed = Interlocked.CompareExchange<EventPropertyGridChangedDelegate>(ref this.propertyGridItemChanged, delegate3, source);
                    if (ReferenceEquals(propertyGridItem_Changed, source))
                    {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Handles the grid's own Click. Subscribers receive this item as sender, the original args
        /// wrapped in ClEventArgs, and ID and NAME in the parameters. With no subscribers the
        /// parameters are built and dropped.
        /// </summary>
        private void Property_Click(object sender, EventArgs e)
        {
            EventElementParams eventParams = new EventElementParams();
            eventParams.Add("ID", this.ID);
            eventParams.Add("NAME", this.Name);
            if (this.propertyGridItemClick != null)
            {
                this.propertyGridItemClick(this, new ClEventArgs(e), eventParams);
            }
        }

        /// <summary>
        /// Asks CustomPropertyClass.IsExist, so it checks only the custom list and never consults
        /// an object assigned through SelectedObject.
        /// </summary>
        public bool IsCustomPropertyExist(string propertyName)
        {
            return this.CProperties.IsExist(propertyName);
        }
        
        /// <summary>
        /// Runs after the user commits a value in the grid. The native args, which carry the
        /// changed row and its old value, are wrapped in ClPropertyValueChangedEventArgs.
        /// </summary>
        private void Property_Changed(object sender, PropertyValueChangedEventArgs e)
        {
            EventElementParams eventParams = new EventElementParams();
            eventParams.Add("ID", this.ID);
            eventParams.Add("NAME", this.Name);
            if (this.propertyGridItemChanged != null)
            {
                this.propertyGridItemChanged(this, new ClPropertyValueChangedEventArgs(e), eventParams);
            }
        }

        /// <summary>
        /// Default item: null name, text and context, and -1 as the ID.
        /// </summary>
        public ClControlItem_PropertyGrid() : this(null, null, null, -1)
        {
        }

        public ClControlItem_PropertyGrid(string Name, string Text, string Context, short Type)
        {
            // The Type argument is stored as ID, which both events later report in their
            // parameters.
            this.ID = Type;
            this.Text = Text;
            this.Context = Context;
            this.Visible = true;
            this.CProperties = new CustomPropertyClass();
            // Control must hold the PropertyGrid before the next two lines run, because the
            // PropertyGrid getter casts Control and would otherwise return null.
            this.Control = new System.Windows.Forms.PropertyGrid();
            this.PropertyGrid.Click += new EventHandler(this.Property_Click);
            this.PropertyGrid.PropertyValueChanged += new PropertyValueChangedEventHandler(this.Property_Changed);
            this.Name = Name;
            (this.Control as System.Windows.Forms.PropertyGrid).Font = new Font(FontFamily.GenericSansSerif.Name, 8f);
            this.needsDocking = true;
        }
        
        /// <summary>
        /// Applies only location and size; the grid's contents come from the custom-property
        /// methods or SelectedObject.
        /// </summary>
        public override void InitForPopulation(IPoint location, ISize size)
        {
            this.Location = location;
            this.Size = size;
        }

        internal System.Windows.Forms.PropertyGrid PropertyGrid
        {
            get
            {
                // Null whenever Control holds something that is not a PropertyGrid. Most members
                // below use it without a check; Enabled and ExpandProperty are the exceptions.
                return (Control as System.Windows.Forms.PropertyGrid);
            }
            set
            {
                this.Control = value;
            }
        }
        
        /// <summary>
        /// Returns 0 on success and -1 when the assignment throws, including when the grid is
        /// missing; the exception itself is discarded.
        /// </summary>
        public int SetSelectedObject(object Value)
        {
            try
            {
                this.PropertyGrid.SelectedObject = Value;
            }
            catch (Exception)
            {
                return -1;
            }
            return 0;
        }

        public int AddCustomProperty(string CategoryName, string PropertyName, object Value, string Description, bool ReadOnly, bool Visible)
        {
            CustomProperty value = new CustomProperty(CategoryName, PropertyName, Value, Description, ReadOnly, Visible);
            this.CProperties.Add(value);
            // Reassigning the same list makes the grid rebuild its rows on .NET; Mono's grid ignores
            // the same object, so Refresh makes it read the rows again. The new entry appears at once.
            this.PropertyGrid.SelectedObject = this.CProperties; this.PropertyGrid.Refresh();
            // Every AddCustomProperty overload returns 0; nothing is caught, so any exception from
            // CustomProperty or the list propagates to the caller.
            return 0;
        }

        /// <summary>
        /// Short form with only a name and value; the other fields are whatever the two-argument
        /// CustomProperty constructor sets.
        /// </summary>
        public int AddCustomProperty(string PropertyName, object Value)
        {
            this.CProperties.Add(new CustomProperty(PropertyName, Value));
            this.PropertyGrid.SelectedObject = this.CProperties; this.PropertyGrid.Refresh();
            return 0;
        }

        public int AddCustomProperty(string CategoryName, string PropertyName, string PropertyDisplayName, object Value, string Description, bool ReadOnly, bool Visible)
        {
            CustomProperty value = new CustomProperty(CategoryName, PropertyName, PropertyDisplayName, Value, Description, ReadOnly, Visible);
            this.CProperties.Add(value);
            this.PropertyGrid.SelectedObject = this.CProperties; this.PropertyGrid.Refresh();
            return 0;
        }

        /// <summary>
        /// IsPwd is passed to CustomProperty unchanged; any effect on display is decided there.
        /// </summary>
        public int AddCustomProperty(string CategoryName, string PropertyName, string PropertyDisplayName, object Value, string Description, bool ReadOnly, bool Visible, bool IsPwd)
        {
            CustomProperty value = new CustomProperty(CategoryName, PropertyName, PropertyDisplayName, Value, Description, ReadOnly, Visible, IsPwd);
            this.CProperties.Add(value);
            this.PropertyGrid.SelectedObject = this.CProperties; this.PropertyGrid.Refresh();
            return 0;
        }

        public int AddCustomProperty(string PropertyName, string PropertyDisplayName, object Value)
        {
            this.CProperties.Add(new CustomProperty(PropertyName, PropertyDisplayName, Value));
            this.PropertyGrid.SelectedObject = this.CProperties; this.PropertyGrid.Refresh();
            return 0;
        }

        /// <summary>
        /// Removes by name through CustomPropertyClass.Remove, then binds the list again.
        /// </summary>
        public void RemoveCustomProperty(string PropertyName)
        {
            this.CProperties.Remove(PropertyName);
            this.PropertyGrid.SelectedObject = this.CProperties; this.PropertyGrid.Refresh();
        }

        public void RemoveCustomProperty(int Index)
        {
            this.CProperties.RemoveAt(Index);
            this.PropertyGrid.SelectedObject = this.CProperties; this.PropertyGrid.Refresh();
        }

        /// <summary>
        /// Index is a position in CProperties, not a row position in the grid, which may sort or
        /// categorise rows differently.
        /// </summary>
        public void SetPropertyReadOnly(int Index, bool ReadOnly)
        {
            this.CProperties[Index].ReadOnly = ReadOnly;
            this.PropertyGrid.SelectedObject = this.CProperties; this.PropertyGrid.Refresh();
        }

        public void SetPropertyReadOnly(string PropertyName, bool ReadOnly)
        {
            // Every property with that name is changed, not just the first. With no match nothing
            // changes, but the grid is still bound again.
            foreach (CustomProperty property in this.CProperties)
            {
                if (property.Name == PropertyName)
                {
                    property.ReadOnly = ReadOnly;
                }
            }
            this.PropertyGrid.SelectedObject = this.CProperties; this.PropertyGrid.Refresh();
        }

        public void SetPropertyVisible(int Index, bool Visible)
        {
            this.CProperties[Index].Visible = Visible;
            this.PropertyGrid.SelectedObject = this.CProperties; this.PropertyGrid.Refresh();
        }

        public void SetPropertyValue(string PropertyName, object value)
        {
            // As with the other name-based setters, every match receives the value. Setting Value
            // here raises no PropertyGridItem_Changed, because that event follows only the grid's
            // PropertyValueChanged.
            foreach (CustomProperty property in this.CProperties)
            {
                if (property.Name == PropertyName)
                {
                    property.Value = value;
                }
            }
            this.PropertyGrid.SelectedObject = this.CProperties; this.PropertyGrid.Refresh();
        }

        public void SetPropertyVisible(string PropertyName, bool Visible)
        {
            foreach (CustomProperty property in this.CProperties)
            {
                if (property.Name == PropertyName)
                {
                    property.Visible = Visible;
                }
            }
            this.PropertyGrid.SelectedObject = this.CProperties; this.PropertyGrid.Refresh();
        }

        /// <summary>
        /// Empties the list and binds the empty list, so the grid shows no rows; this also replaces
        /// any object assigned through SelectedObject.
        /// </summary>
        public void Reset()
        {
            this.CProperties.Clear();
            this.PropertyGrid.SelectedObject = this.CProperties; this.PropertyGrid.Refresh();
        }

        public object GetPropertyValue(string PropertyName)
        {
            // Returns the first match's value, or null when no property has that name, which looks
            // the same as a property whose value is null. It reads the list, not the grid, so an
            // object set through SelectedObject is ignored.
            foreach (CustomProperty property in this.CProperties)
            {
                if (property.Name == PropertyName)
                {
                    return property.Value;
                }
            }
            return null;
        }
        
        public object SelectedObject
        {
            get
            {
                return this.PropertyGrid.SelectedObject;
            }
            // Assigning here bypasses CProperties. The grid shows the given object until a
            // custom-property method binds the list again.
            set
            {
                this.PropertyGrid.SelectedObject = value;
            }
        }

        public IControlItem_PropertyTab SelectedTab
        {
            get
            {
                // A new wrapper is built on each read.
                return new ClControlItem_PropertyTab(this.PropertyGrid.SelectedTab);
            }
        }

        public IControlItem_GridItem SelectedGridItem
        {
            get
            {
                return new ClControlItem_GridItem(this.PropertyGrid.SelectedGridItem);
            }
            set
            {
                // Value must be a ClControlItem_GridItem. For any other IControlItem_GridItem type
                // the cast gives null, and reading NativeObject then throws
                // NullReferenceException.
                ClControlItem_GridItem item = value as ClControlItem_GridItem;
                this.PropertyGrid.SelectedGridItem = item.NativeObject;
            }
        }

        public void ExpandAllGridItems()
        {
            // Expands every expandable row of whatever object the grid currently shows.
            this.PropertyGrid.ExpandAllGridItems();
        }

        public void ExpandProperty(string property)
        {
            // Uses its own cast, so a missing grid makes this a no-op rather than an exception.
            System.Windows.Forms.PropertyGrid control = this.Control as System.Windows.Forms.PropertyGrid;
            if (control != null)
            {
                // The search starts from the root, reached by climbing Parent from the current
                // selection; with nothing selected there is no starting point and nothing is
                // expanded. Example: a selection 'Width' under the category 'Layout' climbs Width,
                // then Layout, then the root, whose Parent is null.
                GridItem selectedGridItem = control.SelectedGridItem;
                while ((selectedGridItem != null) && (selectedGridItem.Parent != null))
                {
                    selectedGridItem = selectedGridItem.Parent;
                }
                if (selectedGridItem != null)
                {
                    bool finded = false;
                    this.InternalExpandProperty(selectedGridItem, property, ref finded);
                }
            }
        }

        /// <summary>
        /// Depth-first search that matches PropertyDescriptor.Name rather than the displayed label;
        /// rows without a descriptor, such as categories, are searched into but never matched. The
        /// ref flag is shared by every recursion level, so the first match anywhere ends the whole
        /// search. Only the matched row is expanded, and only if it is Expandable; collapsed
        /// ancestors stay collapsed.
        /// </summary>
        private void InternalExpandProperty(GridItem g, string property, ref bool finded)
        {
            if (!finded)
            {
                foreach (GridItem item in g.GridItems)
                {
                    if ((item.PropertyDescriptor != null) && (item.PropertyDescriptor.Name == property))
                    {
                        if (item.Expandable)
                        {
                            item.Expanded = true;
                        }
                        finded = true;
                        break;
                    }
                    if (item.GridItems.Count > 0)
                    {
                        this.InternalExpandProperty(item, property, ref finded);
                    }
                    // The recursive call sets this flag when the match lies deeper in this child's
                    // subtree.
                    if (finded)
                    {
                        return;
                    }
                }
            }
        }

        public bool UseCompatibleTextRendering
        {
            get
            {
                return this.PropertyGrid.UseCompatibleTextRendering;
            }
            set
            {
                this.PropertyGrid.UseCompatibleTextRendering = value;
            }
        }

        public bool LargeButtons
        {
            get
            {
                return this.PropertyGrid.LargeButtons;
            }
            set
            {
                this.PropertyGrid.LargeButtons = value;
            }
        }

        public bool CommandsVisibleIfAvailable
        {
            get
            {
                return this.PropertyGrid.CommandsVisibleIfAvailable;
            }
            set
            {
                this.PropertyGrid.CommandsVisibleIfAvailable = value;
            }
        }

        public IControlItem_PropertyTabCollection PropertyTabs
        {
            get
            {
                return new ClControlItem_PropertyTabCollection(this.PropertyGrid.PropertyTabs);
            }
        }

        public bool ToolBarVisible
        {
            get
            {
                return this.PropertyGrid.ToolbarVisible;
            }
            set
            {
                this.PropertyGrid.ToolbarVisible = value;
            }
        }

        public PropertySort PropertySort
        {
            get
            {
                // Converted by EnumTranslation in each direction: I2W_PropertySort on read,
                // W2I_PropertySort on write.
                return EnumTranslation.I2W_PropertySort(this.PropertyGrid.PropertySort);
            }
            set
            {
                this.PropertyGrid.PropertySort = EnumTranslation.W2I_PropertySort(value);
            }
        }

        public bool Enabled
        {
            get
            {
                // Unlike the other pass-through properties, this one tolerates a missing grid: it
                // reads as false and ignores writes.
                return ((this.PropertyGrid != null) && this.PropertyGrid.Enabled);
            }
            set
            {
                if (this.PropertyGrid != null)
                {
                    this.PropertyGrid.Enabled = value;
                }
            }
        }
    }
}
