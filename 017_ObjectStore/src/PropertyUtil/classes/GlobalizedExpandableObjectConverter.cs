using System;
using System.ComponentModel;
using System.Collections;

namespace ObjectStore.PropertyUtil.classes
{
    /// <summary>A class like the ExpandableObjectConverter that allows further configuration.</summary>
    public class GlobalizedExpandableObjectConverter : ExpandableObjectConverter
    {
        /// <summary>This method is being called to get the properties inside this object.</summary>
        /// <param name="context">An ITypeDescriptorContext object so you can convert back to the object it is generated for.</param>
        /// <param name="value">The value that we want to generate the properties for.</param>
        /// <param name="attributes">A given set of attributes to filter out.</param>
        /// <returns>A set of property descriptors.</returns>
        protected virtual PropertyDescriptorCollection GetPropertiesBase(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            // Override this to change the base set of properties before they are filtered and
            // wrapped.
            return (base.GetProperties(context, value, attributes));
        }

        /// <summary>This method is being called to get the properties inside this object.</summary>
        /// <param name="context">An ITypeDescriptorContext object so you can convert back to the object it is generated for.</param>
        /// <param name="value">The value that we want to generate the properties for.</param>
        /// <param name="attributes">A given set of attributes to filter out.</param>
        /// <returns>A set of property descriptors.</returns>
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            object instance = null;

            // context can be null, and then every attribute bag is built with a null instance.
            if (context != null)
                instance = context.Instance;

            PropertyDescriptorCollection properties = null;

            properties = GetPropertiesBase(context, value, attributes);

            ArrayList list = new ArrayList();
            foreach (PropertyDescriptor descriptor in properties)
            {
                GlobalizedPropertyAttributeBag superBag = new GlobalizedPropertyAttributeBag(descriptor, instance);
                // Properties that their attribute bag reports as not browsable are left out.
                if (superBag.IsBrowsable)
                {
                    list.Add(new GlobalizedPropertyDescriptor(descriptor, superBag));
                }
            }
            // ArrayList.Sort uses the descriptors' own comparison; an element that is not
            // IComparable makes it throw InvalidOperationException.
            list.Sort();

            string[] arrayString = new string[list.Count];

            int index = 0;
            foreach (PropertyDescriptor value_0 in list)
            {
                arrayString[index++] = value_0.Name;
            }

            // The names taken from the sorted list fix the final order, because Sort(string[])
            // puts those names first in the given sequence.
            return new PropertyDescriptorCollection((PropertyDescriptor[])list.ToArray(typeof(PropertyDescriptor))).Sort(arrayString);
        }
    }
}
