using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using File2CFHelper.HighLevel;

namespace CommissioningCommon
{
    /// <summary>
    /// A plug-in's settings file (&lt;Family&gt;.XML): under its root element, Settings holds
    /// &lt;Setting name value/&gt; entries, Models/Families and Models/Classes the model families
    /// and classes (name, description), and InOut whether a relay may serve several functions
    /// and per-variable rules that turn a stored value into the relay mask shown. Descriptions
    /// may be .2ct keys (see Translate).
    /// </summary>
    public class SettingsManager
    {
        public class Family
        {
            public string Name = "";
            public string Description = "";
            internal string Key = "";
        }

        public class Class
        {
            public string Name = "";
            public string Description = "";
            internal string Key = "";
        }

        /// <summary>
        /// OnShow turns a variable's stored value into the relay mask shown: an expression over
        /// "value" (the operators of the .2cf rules).
        /// </summary>
        public class InOutRule
        {
            public string VarName = "";
            public string OnShow = "";
        }

        public class InOutSettings
        {
            public bool AllowMultipleSelection;
            public Dictionary<string, InOutRule> Rules = new Dictionary<string, InOutRule>();

            /// <summary>
            /// The value unchanged when the variable has no OnShow rule.
            /// </summary>
            public int ApplyOnShowRule(string varName, int value)
            {
                InOutRule rule;
                if (!Rules.TryGetValue(varName, out rule) || rule.OnShow == "")
                    return value;
                return Apply(rule.OnShow, value);
            }

            private static int Apply(string expression, int value)
            {
                Dictionary<string, double> values = new Dictionary<string, double>();
                values["value"] = value;
                return (int)File2CFHelper.Expression.Evaluate(expression, values);
            }
        }

        private Dictionary<string, string> settings = new Dictionary<string, string>();
        private Dictionary<string, Family> modelFamilies = new Dictionary<string, Family>();
        private Dictionary<string, Class> modelClasses = new Dictionary<string, Class>();
        private InOutSettings inOut = new InOutSettings();

        /// <summary>
        /// Reads the whole file; a missing or malformed file throws, as the plug-ins' own Cfg does.
        /// </summary>
        public SettingsManager(string filename)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(filename);
            XmlElement root = doc.DocumentElement;
            foreach (XmlElement e in Children(root["Settings"], "Setting"))
                settings[e.GetAttribute("name")] = e.GetAttribute("value");
            XmlElement models = root["Models"];
            if (models != null)
            {
                foreach (XmlElement e in Children(models["Families"], "Family"))
                {
                    Family f = new Family();
                    f.Name = e.GetAttribute("name");
                    f.Key = f.Description = e.GetAttribute("description");
                    modelFamilies.Add(f.Name, f);
                }
                foreach (XmlElement e in Children(models["Classes"], "Class"))
                {
                    Class c = new Class();
                    c.Name = e.GetAttribute("name");
                    c.Key = c.Description = e.GetAttribute("description");
                    modelClasses.Add(c.Name, c);
                }
            }
            XmlElement io = root["InOut"];
            if (io != null)
            {
                inOut.AllowMultipleSelection = string.Equals(io.GetAttribute("allowMultipleSelection"), "true", StringComparison.OrdinalIgnoreCase);
                foreach (XmlElement e in Children(io, "Rule"))
                {
                    InOutRule r = new InOutRule();
                    r.VarName = e.GetAttribute("var");
                    r.OnShow = e.GetAttribute("onShow");
                    inOut.Rules.Add(r.VarName, r);
                }
            }
        }

        public Dictionary<string, Family> ModelFamilies
        {
            get { return modelFamilies; }
        }

        public Dictionary<string, Class> ModelClasses
        {
            get { return modelClasses; }
        }

        public InOutSettings InOut
        {
            get { return inOut; }
        }

        /// <summary>
        /// The value of a setting, or "" when the file does not name it.
        /// </summary>
        public string GetSetting(string name)
        {
            string value;
            return settings.TryGetValue(name, out value) ? value : "";
        }

        /// <summary>
        /// A setting as a number; 0 when missing or not a number.
        /// </summary>
        public int GetIntSetting(string name)
        {
            int value;
            return int.TryParse(GetSetting(name), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
        }

        /// <summary>
        /// Replaces the descriptions by their text in that language from the .2ct, where it holds
        /// the file's text as a key; the others keep the file's text.
        /// </summary>
        public void Translate(string language, File2CT file2ct)
        {
            foreach (Family f in modelFamilies.Values)
                f.Description = Lookup(file2ct, language, f.Key);
            foreach (Class c in modelClasses.Values)
                c.Description = Lookup(file2ct, language, c.Key);
        }

        private static string Lookup(File2CT file2ct, string language, string key)
        {
            string description = key, link = "", image = "";
            if (file2ct != null)
                file2ct.GetText(language, key, ref description, ref link, ref image);
            return description;
        }

        private static IEnumerable<XmlElement> Children(XmlElement parent, string name)
        {
            if (parent == null)
                yield break;
            foreach (XmlNode node in parent.ChildNodes)
                if (node is XmlElement && node.Name == name)
                    yield return (XmlElement)node;
        }
    }
}
