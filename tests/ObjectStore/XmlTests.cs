/*
 * Tests the XML node layer built by the factory named in the global configuration. One test reads
 * a manifest's attributes, children and escaped text, edits it and writes it out indented as
 * UTF-16; the parsed file and the parsed ToString text must both equal the edited tree. A second
 * test covers missing nodes and attributes and read-only parsing. A third uses LocalizedDictionary
 * to resolve %SECTION.ITEM% keys to a language's translation or the default value, and to
 * translate a whole XML tree.
 */
using System;
using System.IO;
using System.Text;
using ObjectStore.configuration;
using ObjectStore.dictionary;
using ObjectStore.factory;
using ObjectStore.xml;
using Xunit;

namespace Tests.ObjectStore
{
    public class XmlTests
    {
        private static IXMLNodeFactory Factory()
        {
            // A new factory is created on each call, from the configured implementation or the
            // default one when none is set.
            return ObjectCreator.createObjectFromProperty(GlobalConfiguration.IMPL_XMLFACTORY, GlobalConfiguration.DEFAULT_IMPL_XMLFACTORY) as IXMLNodeFactory;
        }

        /// <summary>
        /// The manifest holds a comment, an escaped ampersand and two action nodes that differ only
        /// by attribute, which the lookups below rely on.
        /// </summary>
        private const string MANIFEST =
            "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<!-- a plug-in -->\n<manifest name=\"EvdEvo\" version=\"1.2.0.0\" loadonstartup=\"true\">\n" +
            "  <ApplicationData>\n    <DefaultBusinessEngine value=\"ObvaZoBE\"/>\n" +
            "    <NotifyActions><action actid=\"A1\" exectype=\"METHOD\"/><action actid=\"A2\" exectype=\"OTHERPLUGIN\"/></NotifyActions>\n" +
            "    <Log Level=\"3\">log &amp; trace</Log>\n  </ApplicationData>\n</manifest>";

        [Fact]
        public void ConfigurationXmlReadsValuesAndChildrenAndWritesBackTheSame()
        {
            // A unique temp folder per run, removed in finally even when an assertion fails.
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                string file = Path.Combine(dir, "plugin.manifest");
                File.WriteAllText(file, MANIFEST);

                // False gives an editable tree; the read-only test shows that true makes addNode
                // throw.
                IXMLNode root = Factory().parseFromFile(file, false);
                Assert.Equal("manifest", root.NodeName);
                Assert.Equal("EvdEvo", root.getAttribute("name"));
                Assert.True(root.getAttribute("loadonstartup", false));
                IXMLNode data = root.getNode("ApplicationData");
                Assert.Equal("ObvaZoBE", data.getNode("DefaultBusinessEngine").getAttribute("value"));
                Assert.Equal(2, data.getNode("NotifyActions").size("action"));
                // getNode with an attribute name and value picks the child whose actid is A2 among
                // the two actions.
                Assert.Equal("OTHERPLUGIN", data.getNode("NotifyActions").getNode("actid", "A2").getAttribute("exectype"));
                // The text is read back decoded: "&amp;" becomes "&".
                Assert.Equal("log & trace", data.getNode("Log").TextValue);
                Assert.Equal(3, data.getNode("Log").getAttribute("Level", 0));

                // This value holds characters that must be escaped when written; the assertion
                // after reading checks they come back unchanged.
                data.getNode("Log").setAttribute("Level", "1 < 2 \"q\"");
                data.addNode("Extra", "line1\nline2");
                string outFile = Path.Combine(dir, "out.xml");
                // The declared encoding is set to UTF-16 to match the Unicode StreamWriter below,
                // which the reparse must accept.
                root.OutputEncoding = "UTF-16";
                using (StreamWriter w = new StreamWriter(outFile, false, Encoding.Unicode))
                    new XMLIndentedFormatter().createString(root, w);

                IXMLNode back = Factory().parseFromFile(outFile, false);
                Assert.True(back.equals(root));
                Assert.Equal("1 < 2 \"q\"", back.getNode("ApplicationData").getNode("Log").getAttribute("Level"));
                Assert.True(Factory().parse(root.ToString(), false).equals(root));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void MissingNodesAndReadOnlyNodes()
        {
            IXMLNode root = Factory().parse(MANIFEST, true);
            // With true, a missing node gives null; without it, the lookup throws
            // ArgumentException.
            Assert.Null(root.getNode("Nothing", true));
            Assert.Throws<ArgumentException>(() => root.getNode("Nothing"));
            Assert.Null(root.getAttribute("nothing"));
            // A missing attribute with a default returns that default.
            Assert.Equal(-1, root.getAttribute("nothing", -1));
            // The tree was parsed with true, so adding a node throws InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => root.getNode("ApplicationData").addNode("x", "y"));
        }

        /// <summary>
        /// BUTTON_SAVE has an Italian translation and TITLE has none, so TITLE tests the fallback
        /// to the default value.
        /// </summary>
        private const string DICTIONARY =
            "<dictionary name=\"SMDICTNAME\">" +
            "<section name=\"LAYOUTPANEL\"><item name=\"BUTTON_SAVE\" value=\"Save\"><translation><lang code=\"it\" value=\"Salva\"/></translation></item>" +
            "<item name=\"TITLE\" value=\"Layouts\"/></section></dictionary>";

        [Fact]
        public void DictionaryTranslatesItemsAndWholeXml()
        {
            LocalizedDictionary en = new LocalizedDictionary(Factory().parse(DICTIONARY, false), "en", true);
            LocalizedDictionary it = new LocalizedDictionary(Factory().parse(DICTIONARY, false), "it", true);
            Assert.Equal("SMDICTNAME", en.Name);
            Assert.Equal("Save", en.GetCompleteItem("%LAYOUTPANEL.BUTTON_SAVE%"));
            Assert.Equal("Salva", it.GetCompleteItem("%LAYOUTPANEL.BUTTON_SAVE%"));
            // TITLE has no Italian entry, so the default value "Layouts" is returned.
            Assert.Equal("Layouts", it.GetDefaultItem("LAYOUTPANEL", "TITLE"));
            // An unknown key gives an empty string.
            Assert.Equal(string.Empty, en.GetCompleteItem("%LAYOUTPANEL.MISSING%"));

            IXMLNode menu = Factory().parse("<menu text=\"%LAYOUTPANEL.TITLE%\"><item text=\"%LAYOUTPANEL.BUTTON_SAVE% / %NO.SUCH%\">%LAYOUTPANEL.TITLE%</item></menu>", false);
            // Translation into Italian goes through the English dictionary. Known keys inside
            // longer text are replaced, an unknown key such as %NO.SUCH% is left as written, and
            // the result is a new tree: menu keeps its keys.
            IXMLNode translated = en.TranslateXML("it", menu);
            Assert.Equal("Layouts", translated.getAttribute("text"));
            Assert.Equal("Salva / %NO.SUCH%", translated.getNode("item").getAttribute("text"));
            Assert.Equal("Layouts", translated.getNode("item").TextValue);
            Assert.Equal("%LAYOUTPANEL.TITLE%", menu.getAttribute("text"));
        }
    }
}
