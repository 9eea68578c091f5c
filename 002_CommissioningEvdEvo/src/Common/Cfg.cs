/*
 * Loads an XML configuration file into memory once and looks up values by a slash-separated
 * element path. GetList walks the path from the document root, taking the children of the first
 * element that matches each segment. Get then scans those children for one whose "name" attribute
 * matches and returns its "value" attribute. The string and int accessors wrap this and fall back
 * to an empty string or 0 when anything is missing.
 */
using System;
using System.Xml;

namespace CommissioningEvdEvo.Common
{
    public class Cfg
    {
        private XmlDocument xDoc;
        private string filename = "";

        public Cfg(string filename) 
        {
            this.filename = filename;
            xDoc = new XmlDocument();
            // The file is parsed here, so a missing or malformed file makes construction throw.
            xDoc.Load(filename);
        }

        public XmlAttribute Get(string tree, string attributeName)
        {
            XmlNodeList list = GetList(tree);
            if (list == null)
            {
                return null;
            }

            foreach (XmlNode node in list)
            {
                // Text or comment nodes have no attributes and are skipped.
                var attr = node.Attributes != null ? node.Attributes["name"] : null;
                if (attr != null)
                {
                    if (attr.Value == attributeName)
                    {
                        // The first match wins, and a match without a "value" attribute yields
                        // null.
                        return node.Attributes["value"];
                    }
                }
            }

            return null;
        }

        public int GetInt(string tree, string attribute)
        {            
            int i;

            // Missing and non-numeric values both give 0, indistinguishable from a stored 0.
            if (int.TryParse(GetString(tree, attribute), out i))
            {
                return i;
            }

            return 0;
        }

        public string GetString(string tree, string attribute)
        {
            XmlAttribute node = Get(tree, attribute);

            if (node != null)
            {
                return node.Value;
            }

            return "";
        }

        public String GetSetting(String setting)
        {
            return GetString("EvdEvo/Settings", setting);
        }

        public int GetIntSetting(String setting)
        {
            int i;
            if (Int32.TryParse(GetSetting(setting), out i))
            {
                return i;
            }

            return 0;
        }

        public XmlNodeList GetList(string tree)
        {
            string[] ar = tree.Split('/');
            // Example: "EvdEvo/Settings" takes the root EvdEvo element's children, then those of
            // its first Settings child.
            XmlNodeList current = xDoc.ChildNodes;

            foreach (string item in ar)
            {
                if (current == null)
                {
                    return null;
                }
                current = GetChilds(current, item);
            }

            return current;
        }

        private XmlNodeList GetChilds(XmlNodeList list, string itemName)
        {
            foreach (XmlNode node in list)
            {
                if (node.Name == itemName)
                {
                    return node.ChildNodes;
                }
            }

            return null;
        }
    }
}
