using System;
using System.Globalization;
using System.Reflection;
using System.Xml;

namespace File2CFHelper
{
    /// <summary>
    /// Maps the public fields of a record (strings, numbers, booleans, enums) to the attributes of
    /// an XML element of the same names. Attributes that are absent leave the field at its initial
    /// value; numbers are written and read in the invariant culture, enums are read by name or number.
    /// </summary>
    internal static class XmlRecord
    {
        public static void Read(XmlElement element, object record)
        {
            foreach (FieldInfo field in record.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!IsSimple(field.FieldType) || !element.HasAttribute(field.Name))
                    continue;
                string text = element.GetAttribute(field.Name);
                object value;
                if (field.FieldType == typeof(string))
                    value = text;
                else if (field.FieldType.IsEnum)
                    value = Enum.Parse(field.FieldType, text, true);
                else
                    value = Convert.ChangeType(text, field.FieldType, CultureInfo.InvariantCulture);
                field.SetValue(record, value);
            }
        }

        public static void Write(XmlElement element, object record)
        {
            foreach (FieldInfo field in record.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!IsSimple(field.FieldType))
                    continue;
                object value = field.GetValue(record);
                // Enums are written as numbers: several names may stand for one value.
                if (value is Enum)
                    value = Convert.ChangeType(value, Enum.GetUnderlyingType(field.FieldType));
                if (value != null)
                    element.SetAttribute(field.Name, Convert.ToString(value, CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// The child element of that name, or null.
        /// </summary>
        public static XmlElement Child(XmlElement parent, string name)
        {
            return parent == null ? null : parent[name];
        }

        public static XmlElement Add(XmlElement parent, string name)
        {
            XmlElement child = parent.OwnerDocument.CreateElement(name);
            parent.AppendChild(child);
            return child;
        }

        /// <summary>
        /// The errors that make a file unreadable as a description: missing, not accessible, not
        /// XML, or holding values of the wrong form.
        /// </summary>
        public static bool IsFileError(Exception e)
        {
            return e is XmlException || e is System.IO.IOException || e is UnauthorizedAccessException ||
                e is FormatException || e is ArgumentException || e is InvalidCastException || e is OverflowException;
        }

        private static bool IsSimple(Type type)
        {
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal);
        }
    }
}
