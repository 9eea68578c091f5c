/*
 * Reads and writes the device-defaults and workspace XML as five collections keyed by name. Load
 * parses into a fresh instance and copies its collections over only after every section has been
 * read without a file error, so a refused file leaves the current contents in place. Save builds
 * the whole document in memory and writes it in one call. Both go through XmlRecord, which maps
 * each record's simple public fields to attributes, and File2CF.Elements, which yields nothing for
 * an absent section, so a missing section loads as an empty collection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using File2CFHelper.HighLevel.CD;

namespace File2CFHelper.HighLevel
{
    /// <summary>
    /// A device's defaults (.2cd) or a user's workspace (.2cw), both XML with root File2CD: the
    /// .2cf they belong to, access levels, per-variable access levels and notes, setups, and the
    /// applications' custom values.
    /// </summary>
    public class File2CD
    {
        public Header Header = new Header();
        public Dictionary<string, AccessLevel> AccessLevels = new Dictionary<string, AccessLevel>();
        public Dictionary<string, CD.Variable> Variables = new Dictionary<string, CD.Variable>();
        public Dictionary<string, Setup> Setups = new Dictionary<string, Setup>();
        public Dictionary<string, Custom> Customs = new Dictionary<string, Custom>();

        /// <summary>
        /// False, with the object left as it was, when the file is missing or malformed.
        /// </summary>
        public bool Load(string filename)
        {
            // Everything is read into this scratch instance, and its fields replace ours only once
            // parsing has finished.
            File2CD read = new File2CD();
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(filename);
                XmlElement root = doc.DocumentElement;
                // A well-formed file with another root is refused before anything changes.
                if (root.Name != "File2CD")
                    return false;
                XmlElement header = XmlRecord.Child(root, "Header");
                if (header != null)
                    XmlRecord.Read(header, read.Header);
                foreach (XmlElement e in File2CF.Elements(XmlRecord.Child(root, "AccessLevels"), "AccessLevel"))
                {
                    // The empty name is replaced by the Name attribute that XmlRecord.Read copies
                    // in.
                    AccessLevel al = new AccessLevel("");
                    XmlRecord.Read(e, al);
                    // A second level with the same name makes Add throw ArgumentException, which
                    // IsFileError accepts, so the whole load returns false.
                    read.AccessLevels.Add(al.Name, al);
                }
                foreach (XmlElement e in File2CF.Elements(XmlRecord.Child(root, "Variables"), "Variable"))
                {
                    CD.Variable v = new CD.Variable("");
                    XmlRecord.Read(e, v);
                    read.Variables.Add(v.VarName, v);
                }
                foreach (XmlElement e in File2CF.Elements(XmlRecord.Child(root, "Setups"), "Setup"))
                {
                    // The setup's name comes from its attribute here, and its SetupVariable
                    // elements sit directly under the Setup element, matching what Save writes.
                    Setup s = new Setup(e.GetAttribute("Name"));
                    foreach (XmlElement sv in File2CF.Elements(e, "SetupVariable"))
                    {
                        SetupVariable v = new SetupVariable("");
                        XmlRecord.Read(sv, v);
                        s.Variables.Add(v.Name, v);
                    }
                    read.Setups.Add(s.Name, s);
                }
                foreach (XmlElement e in File2CF.Elements(XmlRecord.Child(root, "Customs"), "Custom"))
                {
                    Custom c = new Custom();
                    XmlRecord.Read(e, c);
                    // Customs are keyed App.Name, or just Name when App is empty: App "Tool" with
                    // Name "Zoom" gives "Tool.Zoom". Save writes no keys, so entries are keyed
                    // this way again on each load.
                    read.Customs.Add(c.App != "" ? c.App + "." + c.Name : c.Name, c);
                }
            }
            catch (Exception e) when (XmlRecord.IsFileError(e))
            {
                // Exceptions that IsFileError does not accept are not caught and reach the caller.
                return false;
            }
            Header = read.Header;
            AccessLevels = read.AccessLevels;
            Variables = read.Variables;
            Setups = read.Setups;
            Customs = read.Customs;
            return true;
        }

        /// <summary>
        /// Writes the whole object; false when the file cannot be written.
        /// </summary>
        public bool Save(string filename)
        {
            XmlDocument doc = new XmlDocument();
            doc.AppendChild(doc.CreateXmlDeclaration("1.0", "utf-8", null));
            XmlElement root = doc.CreateElement("File2CD");
            doc.AppendChild(root);
            // Every section is written, empty or not, and the enum fields of setup variables come
            // out as numbers through XmlRecord.Write.
            XmlRecord.Write(XmlRecord.Add(root, "Header"), Header);
            XmlElement list = XmlRecord.Add(root, "AccessLevels");
            foreach (AccessLevel al in AccessLevels.Values)
                XmlRecord.Write(XmlRecord.Add(list, "AccessLevel"), al);
            list = XmlRecord.Add(root, "Variables");
            foreach (CD.Variable v in Variables.Values)
                XmlRecord.Write(XmlRecord.Add(list, "Variable"), v);
            list = XmlRecord.Add(root, "Setups");
            foreach (Setup s in Setups.Values)
            {
                XmlElement setup = XmlRecord.Add(list, "Setup");
                setup.SetAttribute("Name", s.Name);
                foreach (SetupVariable sv in s.Variables.Values)
                    XmlRecord.Write(XmlRecord.Add(setup, "SetupVariable"), sv);
            }
            list = XmlRecord.Add(root, "Customs");
            foreach (Custom c in Customs.Values)
                XmlRecord.Write(XmlRecord.Add(list, "Custom"), c);
            // Only the write itself can fail; NotSupportedException covers a path in a form the
            // file system does not accept.
            try
            {
                doc.Save(filename);
            }
            catch (Exception e) when (XmlRecord.IsFileError(e) || e is NotSupportedException)
            {
                return false;
            }
            return true;
        }
    }
}
