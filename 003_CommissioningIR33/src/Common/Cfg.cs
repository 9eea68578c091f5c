/*
 * Reads values from an XML settings file that the constructor loads once. GetList follows a
 * slash-separated path from the document's top-level nodes, and each step enters the first node
 * with that name. Get scans the resulting children for a node whose "name" attribute matches and
 * returns its "value" attribute. The typed getters wrap Get, and GetSetting is fixed to the
 * IR33/Settings branch.
 */
using System;
using System.Xml;

using System.Runtime.Serialization.Formatters.Soap;
using System.Runtime.Serialization.Formatters.Binary;

using File2CFHelper.HighLevel;

namespace CommissioningIR33.Common
{
	public class Cfg
	{
		private XmlDocument xDoc;
		private string filename = "";

		public Cfg(string filename)
		{
			this.filename = filename;

			xDoc = new XmlDocument();
			xDoc.Load(filename);
		}

		public XmlAttribute Get(string tree, string attributeName)
		{
			XmlNodeList sibl = GetList(tree);

			XmlAttribute name;
			XmlAttribute value;

			
			foreach(XmlNode node in sibl)
			{
				name = node.Attributes == null ? null : node.Attributes["name"];

                if (name != null && name.Value == attributeName)
				{
					value = node.Attributes["value"];

					return value;
				}
			}

			return null;
		}

		public int GetInt(string tree, string attribute)
		{
			int i;

			// A value that does not parse as an int, such as "12a" or "", yields 0, so a stored 0
			// and an unparsable entry give the same result.
			if(int.TryParse(Get(tree, attribute).Value, out i))
			{
				return i;
			}
			else
			{
				return 0;
			}
		}

		public string GetString(string tree, string attribute)
		{
			return Get(tree, attribute).Value;
		}

		public string GetSetting(string setting)
		{
			return GetString("IR33/Settings", setting);
		}

		public int GetIntSetting(string setting)
		{
			int i;

			if(int.TryParse(GetSetting(setting), out i))
			{
				return i;
			}
			else
			{
				return 0;
			}
		}

		public XmlNodeList GetList(string tree)
		{
			string[] trees = tree.Split('/');
			
			XmlNodeList list;

			list = xDoc.ChildNodes;

			foreach(string s in trees)
			{
				list = GetChilds(list, s);
			}

			return list;
		}

		/// <summary>
		/// Only the first node whose name matches is followed, so for "IR33/Settings" any second
		/// IR33 element at the same level is never searched.
		/// </summary>
		private XmlNodeList GetChilds(XmlNodeList list, string itemName)
		{
			foreach(XmlNode node in list)
			{
				if(node.Name == itemName)
				{
					return node.ChildNodes;
				}
			}
			return null;
		}
	}
}
