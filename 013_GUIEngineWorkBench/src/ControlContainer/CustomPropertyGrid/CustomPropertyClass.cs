/*
 * Presents a list of CustomProperty entries to a PropertyGrid as if they were the properties of
 * one object. The grid calls the ICustomTypeDescriptor members. GetProperties wraps each visible
 * entry in a nested descriptor, and GetPropertyOwner hands this list back as the component the
 * grid reads and writes through. The descriptors hold the entries themselves, so an edit in the
 * grid lands in the entry's Value, and a change made to an entry shows on the grid's next read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace GUIEngine.WorkBench.ControlContainer.CustomPropertyGrid
{
    /// <summary>
    /// A list of CustomProperty that a PropertyGrid shows as an object: each visible entry is a
    /// property of it, under its category, with its display name and read-only flag.
    /// </summary>
    public class CustomPropertyClass : CollectionBase, ICustomTypeDescriptor
    {
        public CustomProperty this[int index]
        {
            get { return (CustomProperty)List[index]; }
            set { List[index] = value; }
        }

        public void Add(CustomProperty value)
        {
            List.Add(value);
        }

        /// <summary>
        /// Removes the first entry with that name.
        /// </summary>
        public void Remove(string name)
        {
            // Only the first match is removed. The return right after List.Remove leaves the loop
            // before the enumerator moves again, which would throw because the list changed under
            // it.
            foreach (CustomProperty property in List)
            {
                if (property.Name == name)
                {
                    List.Remove(property);
                    return;
                }
            }
        }

        public bool IsExist(string name)
        {
            foreach (CustomProperty property in List)
                if (property.Name == name)
                    return true;
            return false;
        }

        /// <summary>
        /// The attributes argument is not used as a filter: entries with Visible false are skipped,
        /// and the rest come out in list order.
        /// </summary>
        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            List<PropertyDescriptor> props = new List<PropertyDescriptor>();
            foreach (CustomProperty property in List)
            {
                if (!property.Visible)
                    continue;
                List<Attribute> attrs = new List<Attribute>();
                // Makes the grid mask the entry's text.
                if (property.IsPassword)
                    attrs.Add(new PasswordPropertyTextAttribute(true));
                // The descriptor's name is the entry's Name; the grid shows its DisplayName
                // instead.
                props.Add(new CustomPropertyDescriptor(property, attrs.ToArray()));
            }
            return new PropertyDescriptorCollection(props.ToArray());
        }

        public PropertyDescriptorCollection GetProperties()
        {
            return GetProperties(new Attribute[0]);
        }

        /// <summary>
        /// Passing true makes TypeDescriptor read this class's own metadata without calling back
        /// into these ICustomTypeDescriptor members, which would recurse.
        /// </summary>
        public AttributeCollection GetAttributes() { return TypeDescriptor.GetAttributes(this, true); }
        public string GetClassName() { return TypeDescriptor.GetClassName(this, true); }
        public string GetComponentName() { return TypeDescriptor.GetComponentName(this, true); }
        public TypeConverter GetConverter() { return TypeDescriptor.GetConverter(this, true); }
        public EventDescriptor GetDefaultEvent() { return TypeDescriptor.GetDefaultEvent(this, true); }
        public PropertyDescriptor GetDefaultProperty() { return null; }
        public object GetEditor(Type editorBaseType) { return TypeDescriptor.GetEditor(this, editorBaseType, true); }
        public EventDescriptorCollection GetEvents(Attribute[] attributes) { return TypeDescriptor.GetEvents(this, attributes, true); }
        public EventDescriptorCollection GetEvents() { return TypeDescriptor.GetEvents(this, true); }
        /// <summary>
        /// Each descriptor below reads its own entry and ignores the component, but the grid still
        /// passes this list as that component.
        /// </summary>
        public object GetPropertyOwner(PropertyDescriptor pd) { return this; }

        /// <summary>
        /// The grid's view of one CustomProperty; reads and writes its Value.
        /// </summary>
        private class CustomPropertyDescriptor : PropertyDescriptor
        {
            private readonly CustomProperty property;

            public CustomPropertyDescriptor(CustomProperty property, Attribute[] attrs)
                : base(property.Name, attrs)
            {
                this.property = property;
            }

            public override string DisplayName { get { return property.DisplayName; } }
            public override string Category { get { return property.Category; } }
            public override string Description { get { return property.Description; } }
            public override bool IsReadOnly { get { return property.ReadOnly; } }
            public override Type ComponentType { get { return typeof(CustomPropertyClass); } }

            public override Type PropertyType
            {
                // The grid picks its editor from this type. An entry whose Value is null is edited
                // as text, and the type follows whatever value was stored last.
                get { return property.Value == null ? typeof(string) : property.Value.GetType(); }
            }

            public override bool CanResetValue(object component) { return false; }
            public override void ResetValue(object component) { }
            /// <summary>
            /// With no reset and nothing to serialise, the grid never marks a value as changed from
            /// a default.
            /// </summary>
            public override bool ShouldSerializeValue(object component) { return false; }

            public override object GetValue(object component)
            {
                return property.Value;
            }

            public override void SetValue(object component, object value)
            {
                property.Value = value;
                // Notifies the handlers added through AddValueChanged for this descriptor.
                OnValueChanged(component, EventArgs.Empty);
            }
        }
    }
}
