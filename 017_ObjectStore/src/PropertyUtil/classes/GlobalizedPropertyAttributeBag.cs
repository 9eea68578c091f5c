using System.ComponentModel;

namespace ObjectStore.PropertyUtil.classes
{
    /// <summary>
    /// The attributes of a property of an object (the object may be null) that decide how it is
    /// shown.
    /// </summary>
    public class GlobalizedPropertyAttributeBag
    {
        private PropertyDescriptor descriptor;
        private object instance;

        public GlobalizedPropertyAttributeBag(PropertyDescriptor descriptor, object instance)
        {
            this.descriptor = descriptor;
            this.instance = instance;
        }

        /// <summary>
        /// As the property's Browsable attribute says (true without one).
        /// </summary>
        public bool IsBrowsable
        {
            get { return descriptor.IsBrowsable; }
        }
    }
}
