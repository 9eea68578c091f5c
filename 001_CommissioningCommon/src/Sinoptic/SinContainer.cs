using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Reflection;
using System.Xml;

namespace CommissioningCommon.Sinoptic
{
	/// <summary>
	/// The content of a synoptic file: its groups by name, in the file's order.
	/// The file (synoptic.syn) is XML: a root &lt;Synoptic&gt; holding &lt;Group&gt; elements, each
	/// holding &lt;Item&gt; and &lt;Alarm&gt; elements; every attribute is named as the property it
	/// sets (SinGroup, SinItem, SinAlarm), in invariant text; absent attributes keep the defaults.
	/// The properties taken from the variable (not browsable) are not stored.
	/// </summary>
	public class SinContainer
	{
		public Dictionary<string, SinGroup> Groups { get; } = new Dictionary<string, SinGroup>();

		/// <summary>Reads a synoptic file; a group, item or alarm name given twice keeps the last.</summary>
		public static SinContainer Read(string path)
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(path);
			SinContainer container = new SinContainer();
			foreach (XmlElement g in doc.DocumentElement.GetElementsByTagName("Group"))
			{
				SinGroup group = new SinGroup();
				ReadProperties(g, group);
				foreach (XmlElement node in g.ChildNodes.OfType<XmlElement>())
				{
					if (node.Name == "Item")
					{
						SinItem item = new SinItem();
						ReadProperties(node, item);
						group.Items[item.ItemName] = item;
					}
					else if (node.Name == "Alarm")
					{
						SinAlarm alarm = new SinAlarm();
						ReadProperties(node, alarm);
						group.Alarms[alarm.AlarmVarName] = alarm;
					}
				}
				container.Groups[group.Name] = group;
			}
			return container;
		}

		/// <summary>Writes the groups back in the format Read takes.</summary>
		public void Save(string path)
		{
			XmlDocument doc = new XmlDocument();
			XmlElement root = doc.CreateElement("Synoptic");
			doc.AppendChild(root);
			foreach (SinGroup group in Groups.Values)
			{
				XmlElement g = WriteProperties(root, "Group", group);
				foreach (SinItem item in group.Items.Values)
					WriteProperties(g, "Item", item);
				foreach (SinAlarm alarm in group.Alarms.Values)
					WriteProperties(g, "Alarm", alarm);
			}
			doc.Save(path);
		}

		private static IEnumerable<PropertyInfo> Stored(object record)
		{
			foreach (PropertyInfo p in record.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
			{
				BrowsableAttribute browsable = (BrowsableAttribute)Attribute.GetCustomAttribute(p, typeof(BrowsableAttribute));
				if (p.CanRead && p.CanWrite && (browsable == null || browsable.Browsable))
					yield return p;
			}
		}

		private static void ReadProperties(XmlElement element, object record)
		{
			foreach (PropertyInfo p in Stored(record))
			{
				if (element.HasAttribute(p.Name))
					p.SetValue(record, TypeDescriptor.GetConverter(p.PropertyType).ConvertFromInvariantString(element.GetAttribute(p.Name)), null);
			}
		}

		private static XmlElement WriteProperties(XmlElement parent, string name, object record)
		{
			XmlElement element = parent.OwnerDocument.CreateElement(name);
			parent.AppendChild(element);
			foreach (PropertyInfo p in Stored(record))
			{
				object value = p.GetValue(record, null);
				if (value != null)
					element.SetAttribute(p.Name, TypeDescriptor.GetConverter(p.PropertyType).ConvertToInvariantString(value));
			}
			return element;
		}
	}

	/// <summary>
	/// One group of a synoptic: the items drawn on the picture and the alarm variables shown beside
	/// it, each by name.
	/// </summary>
	public class SinGroup
	{
		public string Name { get; set; } = "";
		/// <summary>Picture file drawn behind the items (relative to the synoptic file).</summary>
		public string Background { get; set; } = "";
		/// <summary>Shortest sample time, in seconds, the group's variables are read at.</summary>
		public int MinSampleTime { get; set; } = 1;
		public Dictionary<string, SinItem> Items { get; } = new Dictionary<string, SinItem>();
		/// <summary>Alarm variables by variable name.</summary>
		public Dictionary<string, SinAlarm> Alarms { get; } = new Dictionary<string, SinAlarm>();
	}

	/// <summary>
	/// An alarm of a group: a variable and the text shown while its shown value lies outside
	/// AlarmMin..AlarmMax (both 0, the default: while it is not 0).
	/// </summary>
	public class SinAlarm
	{
		public string AlarmVarName { get; set; } = "";
		public string AlarmText { get; set; } = "";
		public double AlarmMin { get; set; }
		public double AlarmMax { get; set; }

		public bool IsOn(double value)
		{
			return value < AlarmMin || value > AlarmMax;
		}
	}
}
