/*
 * Lets a property grid edit a string through a closed drop-down whose choices travel with the
 * value itself. The converter reads the property's current value through the descriptor context
 * and builds one new instance for each listed string, each carrying the same list. It also turns a
 * string from the grid back into an instance that keeps the current list. Without a context the
 * list is lost: no choices are offered, and a converted value gets a null list.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace CommissioningCommon
{
    /// <summary>
    /// A property-grid value that the grid edits with a drop-down of strings (the list given with
    /// it); ToString() is the value. A choice in the grid makes a new CustomComboProperty with the
    /// chosen value and the same list.
    /// </summary>
    [TypeConverter(typeof(CustomComboProperty.ComboConverter))]
    public class CustomComboProperty
    {
        private readonly string value;
        /// <summary>
        /// The list that every instance built from this one passes on; when it is null the
        /// drop-down is empty.
        /// </summary>
        private readonly string[] values;

        public CustomComboProperty(string value, string[] values)
        {
            this.value = value;
            this.values = values;
        }

        public override string ToString()
        {
            return value;
        }

        /// <summary>Gives the grid the list of the property's current value, and reads a choice back.</summary>
        private class ComboConverter : TypeConverter
        {
            /// <summary>
            /// Returns null when the grid gives no context or no descriptor, so both callers must
            /// handle a missing current value.
            /// </summary>
            private static CustomComboProperty Current(ITypeDescriptorContext context)
            {
                if (context == null || context.PropertyDescriptor == null)
                {
                    return null;
                }
                return context.PropertyDescriptor.GetValue(context.Instance) as CustomComboProperty;
            }

            public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
            {
                return true;
            }

            public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
            {
                return true;
            }

            public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
            {
                CustomComboProperty current = Current(context);
                if (current == null || current.values == null)
                {
                    return new StandardValuesCollection(new CustomComboProperty[0]);
                }
                CustomComboProperty[] choices = new CustomComboProperty[current.values.Length];
                for (int i = 0; i < choices.Length; i++)
                {
                    // Each choice keeps the full list, so the next drop-down still shows every
                    // string. For example, with {"A","B"}, picking "B" gives value "B" and list
                    // {"A","B"}.
                    choices[i] = new CustomComboProperty(current.values[i], current.values);
                }
                return new StandardValuesCollection(choices);
            }

            public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
            {
                return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
            }

            public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
            {
                string text = value as string;
                if (text == null)
                {
                    return base.ConvertFrom(context, culture, value);
                }
                CustomComboProperty current = Current(context);
                // The new value takes the list of the value it replaces; text outside that list is
                // not rejected here.
                return new CustomComboProperty(text, current == null ? null : current.values);
            }
        }
    }
}
