namespace ObjectStore.configuration
{
    /// <summary>
    /// Names of the configuration properties read through ConfigLoader (app.config sections
    /// properties/reloadable and properties/static, or .\conf\&lt;name&gt;.ini), and the defaults
    /// that go with them.
    /// </summary>
    public class GlobalConfiguration
    {
        private GlobalConfiguration() { }

        /// <summary>Any value turns ConfigLoader's debug output on.</summary>
        public const string LOW_LEVEL_DEBUG = "lowleveldebug";

        /// <summary>Type name of the IXMLNodeFactory that builds the configuration nodes.</summary>
        public const string IMPL_XMLFACTORY = "xmlfactory";
        public const string DEFAULT_IMPL_XMLFACTORY = "ObjectStore.xml.XMLNodeFactory";

        /// <summary>Encoding of the XML the nodes write.</summary>
        public const string DEFAULT_XML_ENCODING = "xmlencoding";
    }
}
