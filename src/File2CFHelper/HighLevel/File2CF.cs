/*
 * Loads a device description into its device ids, driver information codes, conversion rules,
 * three families of memory layouts and two sets of checksums. Load fills a scratch instance and
 * assigns its fields to this one only when no file error occurred, so a refused file leaves the
 * previous description in place. The three layout sections share ReadConfigurations, which nests
 * categories and variables and attaches their evaluations through ReadEvaluation; the two checksum
 * sections share ReadChecksums. Elements is also used by the .2cd and .2ct readers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using File2CFHelper.HighLevel.CF;

namespace File2CFHelper.HighLevel
{
    /// <summary>
    /// A device description (.2cf, XML with root File2CF): the device's firmware and hardware ids,
    /// its layouts (on the device, in a programming key, in a parameter file) with categories and
    /// variables, the checksums of the key and file layouts, and the conversion rules.
    /// </summary>
    public class File2CF
    {
        public Device Device = new Device();
        public DeviceInformation DeviceInformation = new DeviceInformation();
        public Dictionary<string, Configuration> Configurations = new Dictionary<string, Configuration>();
        public Dictionary<string, Configuration> E2PROM_Configurations = new Dictionary<string, Configuration>();
        public Dictionary<string, Configuration> File_Txt_Configurations = new Dictionary<string, Configuration>();
        public Information E2PROM_informations = new Information();
        public Information File_Txt_informations = new Information();
        public Dictionary<string, Rule> Rules = new Dictionary<string, Rule>();

        /// <summary>
        /// False, with the object left as it was, when the file is missing or is not a valid
        /// description.
        /// </summary>
        public bool Load(string filename)
        {
            File2CF read = new File2CF();
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(filename);
                XmlElement root = doc.DocumentElement;
                if (root.Name != "File2CF")
                    return false;
                XmlElement node = XmlRecord.Child(root, "Device");
                if (node != null)
                    XmlRecord.Read(node, read.Device);
                // Each Info's Type must parse as a ushort: a missing, non-numeric or out-of-range
                // code throws FormatException or OverflowException, and a repeated code
                // ArgumentException, all of which fail the load.
                foreach (XmlElement info in Elements(XmlRecord.Child(root, "DeviceInformation"), "Info"))
                    read.DeviceInformation.Infos.Add((DeviceInformation.Info)ushort.Parse(info.GetAttribute("Type")), info.GetAttribute("Value"));
                foreach (XmlElement r in Elements(XmlRecord.Child(root, "Rules"), "Rule"))
                {
                    // The constructor binds Execute to an evaluator that reads Expression and Pars
                    // when called, so these can be filled afterwards.
                    Rule rule = new Rule();
                    rule.Name = r.GetAttribute("Name");
                    rule.Expression = r.GetAttribute("Expression");
                    // A type name that ParseType cannot resolve throws FormatException and fails
                    // the whole load.
                    rule.ReturnType = ParseType(r.GetAttribute("ReturnType"));
                    // Pars is filled in the order of the Par elements, and Execute pairs its
                    // arguments with Pars in the dictionary's enumeration order, so the element
                    // order is the call order.
                    foreach (XmlElement p in Elements(r, "Par"))
                    {
                        RulePar par = new RulePar();
                        par.Name = p.GetAttribute("Name");
                        par.ParType = ParseType(p.GetAttribute("Type"));
                        rule.Pars.Add(par.Name, par);
                    }
                    read.Rules.Add(rule.Name, rule);
                }
                // An absent section gives an empty dictionary, since Child returns null and
                // Elements yields nothing for null.
                ReadConfigurations(XmlRecord.Child(root, "Configurations"), read.Configurations);
                ReadConfigurations(XmlRecord.Child(root, "E2PROM_Configurations"), read.E2PROM_Configurations);
                ReadConfigurations(XmlRecord.Child(root, "File_Txt_Configurations"), read.File_Txt_Configurations);
                ReadChecksums(XmlRecord.Child(root, "E2PROM_informations"), read.E2PROM_informations);
                ReadChecksums(XmlRecord.Child(root, "File_Txt_informations"), read.File_Txt_informations);
            }
            catch (Exception e) when (XmlRecord.IsFileError(e))
            {
                return false;
            }
            Device = read.Device;
            DeviceInformation = read.DeviceInformation;
            Configurations = read.Configurations;
            E2PROM_Configurations = read.E2PROM_Configurations;
            File_Txt_Configurations = read.File_Txt_Configurations;
            E2PROM_informations = read.E2PROM_informations;
            File_Txt_informations = read.File_Txt_informations;
            Rules = read.Rules;
            return true;
        }

        /// <summary>
        /// Builds configuration, category and variable dictionaries keyed by their Name attributes;
        /// a repeated name at any level throws ArgumentException. Fields whose attribute is absent
        /// keep their initial values, so a variable without Address stays at -1.
        /// </summary>
        private static void ReadConfigurations(XmlElement parent, Dictionary<string, Configuration> configurations)
        {
            foreach (XmlElement c in Elements(parent, "Configuration"))
            {
                Configuration conf = new Configuration();
                XmlRecord.Read(c, conf);
                foreach (XmlElement k in Elements(c, "Category"))
                {
                    Category cat = new Category();
                    XmlRecord.Read(k, cat);
                    foreach (XmlElement v in Elements(k, "Variable"))
                    {
                        Variable var = new Variable();
                        XmlRecord.Read(v, var);
                        // Each of the three evaluations is optional and stays null when its
                        // element is absent.
                        var.EvaluateReadCode = ReadEvaluation(XmlRecord.Child(v, "EvaluateReadCode"));
                        var.EvaluateWriteCode = ReadEvaluation(XmlRecord.Child(v, "EvaluateWriteCode"));
                        var.EvaluateRawWriteCode = ReadEvaluation(XmlRecord.Child(v, "EvaluateRawWriteCode"));
                        cat.Variables.Add(var.Name, var);
                    }
                    conf.Categories.Add(cat.Name, cat);
                }
                configurations.Add(conf.Name, conf);
            }
        }

        /// <summary>
        /// Returns null for a missing element. Parameters are keyed by position: the first
        /// Parameter element gets 0, the next 1, because the key is the count before the add.
        /// </summary>
        private static Evaluation ReadEvaluation(XmlElement node)
        {
            if (node == null)
                return null;
            Evaluation evaluation = new Evaluation();
            evaluation.Name = node.GetAttribute("Name");
            foreach (XmlElement p in Elements(node, "Parameter"))
            {
                Parameter par = new Parameter();
                XmlRecord.Read(p, par);
                evaluation.Parameters.Add(evaluation.Parameters.Count, par);
            }
            return evaluation;
        }

        private static void ReadChecksums(XmlElement parent, Information information)
        {
            foreach (XmlElement c in Elements(parent, "Checksum"))
            {
                Checksum chk = new Checksum();
                XmlRecord.Read(c, chk);
                information.Checksums.Add(chk.Name, chk);
            }
        }

        /// <summary>
        /// A CLR type by full name, or by its name in System ("Int32", "Double").
        /// </summary>
        private static Type ParseType(string name)
        {
            // A full name such as System.Int32 resolves at once; a short one such as Double fails
            // the first lookup and is retried as System.Double. Without an assembly name,
            // Type.GetType searches only the calling assembly and mscorlib.
            Type type = Type.GetType(name) ?? Type.GetType("System." + name);
            if (type == null)
                throw new FormatException("Unknown type '" + name + "'");
            return type;
        }

        /// <summary>
        /// Yields the direct child elements with exactly that name, skipping text, comments and
        /// other names; a null parent yields nothing, so callers can pass the result of Child
        /// without checking it. The sequence is lazy and reads the children as it is enumerated.
        /// </summary>
        internal static IEnumerable<XmlElement> Elements(XmlElement parent, string name)
        {
            if (parent == null)
                yield break;
            foreach (XmlNode node in parent.ChildNodes)
            {
                XmlElement element = node as XmlElement;
                if (element != null && element.Name == name)
                    yield return element;
            }
        }
    }
}
