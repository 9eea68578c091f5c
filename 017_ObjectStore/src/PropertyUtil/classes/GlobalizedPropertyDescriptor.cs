/*
 * Wraps another PropertyDescriptor and forwards value access and type information to it. It also
 * makes descriptors sortable: ascending by OrderAttribute.Order, with properties lacking the
 * attribute treated as int.MaxValue so they sort last. Ties are broken by display name under the
 * current culture.
 */
using System;
using System.ComponentModel;

namespace ObjectStore.PropertyUtil.classes
{
    /// <summary>
    /// A property descriptor that passes everything to the one it wraps, and sorts by the
    /// property's OrderAttribute (properties without one last), then by display name.
    /// </summary>
    public class GlobalizedPropertyDescriptor : PropertyDescriptor, IComparable
    {
        private PropertyDescriptor basePropertyDescriptor;
        private GlobalizedPropertyAttributeBag attributeBag;

        public GlobalizedPropertyDescriptor(PropertyDescriptor basePropertyDescriptor, GlobalizedPropertyAttributeBag attributeBag)
            : base(basePropertyDescriptor)
        {
            this.basePropertyDescriptor = basePropertyDescriptor;
            this.attributeBag = attributeBag;
        }

        public override bool CanResetValue(object component) { return basePropertyDescriptor.CanResetValue(component); }
        public override Type ComponentType { get { return basePropertyDescriptor.ComponentType; } }
        public override object GetValue(object component) { return basePropertyDescriptor.GetValue(component); }
        public override bool IsReadOnly { get { return basePropertyDescriptor.IsReadOnly; } }
        public override Type PropertyType { get { return basePropertyDescriptor.PropertyType; } }
        public override void ResetValue(object component) { basePropertyDescriptor.ResetValue(component); }
        public override void SetValue(object component, object value) { basePropertyDescriptor.SetValue(component, value); }
        public override bool ShouldSerializeValue(object component) { return basePropertyDescriptor.ShouldSerializeValue(component); }

        private int Order
        {
            get
            {
                // If the collection yields no OrderAttribute, the property counts as int.MaxValue.
                // For example, against Order 5, MaxValue.CompareTo(5) is positive, so it sorts
                // after.
                OrderAttribute order = Attributes[typeof(OrderAttribute)] as OrderAttribute;
                return order == null ? int.MaxValue : order.Order;
            }
        }

        public int CompareTo(object obj)
        {
            GlobalizedPropertyDescriptor other = obj as GlobalizedPropertyDescriptor;
            // A null or non-descriptor argument returns -1, so this descriptor sorts ahead of it.
            if (other == null)
                return -1;
            int result = Order.CompareTo(other.Order);
            // For example, two properties with Order 3 named "Alpha" and "Beta" compare negative,
            // so "Alpha" comes first.
            return result != 0 ? result : string.Compare(DisplayName, other.DisplayName, StringComparison.CurrentCulture);
        }
    }
}
