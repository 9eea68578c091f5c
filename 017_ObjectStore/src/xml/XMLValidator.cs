using System.Collections;
using System.Collections.Generic;
using System.Text;

using System.Xml;
using System.Xml.Schema;

using System.IO;

namespace ObjectStore.xml
{
    /// <summary>
    /// Validates XML text against every schema added through AddSchema. Messages from schema
    /// reading and from validation collect in ValidationErrorMessage.
    /// </summary>
    public class XMLValidator
    {
        private const string NEW_LINE = "\r\n";
        private const int INDENTATION = 4;
        
        private List<XmlSchema> m_schSchemas = new List<XmlSchema>();

        private bool m_bValidXML = false;
        private bool m_bValidSchema = true;

        private ArrayList m_sValidationError = new ArrayList();
        private ArrayList m_sSchemaError = new ArrayList();

        #region Constructors
        /// <summary>
        /// Default Constructor. Does not immediately load any Schema
        /// </summary>
        public XMLValidator()
        {
        }

        
        /// <summary>
        /// Constructor. Immediately passes the location of the XML Schema file
        /// </summary>
        /// <param name="schemaFileName">Location of the XML Schema file</param>
        public XMLValidator(string schemaFileName)
        {
            AddSchema(schemaFileName);
        }
        #endregion

        #region Properties

        public bool HasValidSchema
        {
            get { return m_bValidSchema; }
        }

        public ArrayList SchemaErrorMessage
        {
            get { return m_sSchemaError; }
        }

        public ArrayList ValidationErrorMessage
        {
            get { return m_sValidationError; }
        }
        #endregion

        public void AddSchema(string schemaFileName)
        {
            XmlTextReader xmlread = new XmlTextReader(schemaFileName);

            try
            {
                // With no resolver, external references in the schema file are not fetched while
                // it is read.
                xmlread.XmlResolver = null;

                XmlSchema sch = XmlSchema.Read(xmlread, new ValidationEventHandler(SchemaReadError));

                m_schSchemas.Add(sch);
            }
            catch (XmlException e)
            {
                // Malformed schema text ends up here, and that schema is not added to the list.
                SchemaGenericError(e, schemaFileName);
                m_bValidSchema = false;
            }
            finally
            {
                //
                // Free up resources
                //
                if (null != xmlread) xmlread.Close();
            }
        }

        #region Public Methods
        //
        // This method is a convenient method for customers who want to 
        // validate data inside an XML object.
        //
        public bool Parse(IXMLNode oXML)
        {
            // The object is first written out as indented text, then validated like any other
            // string.
            XMLIndentedFormatter oFormatter = new XMLIndentedFormatter(INDENTATION, NEW_LINE);
            StringBuilder oStringBuilder = new StringBuilder();
            oFormatter.createString(oXML, oStringBuilder);
            return Parse(oStringBuilder.ToString());
        }

        /// <summary>
        /// The main Validation method. Receives an XML string and returns true if the supplied
        /// XML string does NOT contain validation errors when parsed against a Schema.
        /// </summary>
        /// <param name="sXML">Passes in the XML string</param>
        public bool Parse(string sXML)
        {
            // Both are reset on every call, so earlier schema read messages in the same list are
            // cleared as well.
            m_bValidXML = true;
            m_sValidationError.Clear();

            // With no schemas loaded, any input counts as valid.
            if (m_schSchemas.Count == 0)
            {
                return m_bValidXML;
            }

            #region Setting the reader and the handler up
            XmlReaderSettings oDoc = new XmlReaderSettings();

            foreach (XmlSchema Schame in m_schSchemas)
            {
                oDoc.Schemas.Add(Schame);
            }

            oDoc.ValidationType = ValidationType.Schema;
            // Validation problems reach the handler instead of being thrown, so reading goes on
            // and collects them all. XML that is not well formed still throws XmlException out of
            // Parse.
            oDoc.ValidationEventHandler += new ValidationEventHandler(ValidationError);
            #endregion

            // create a document for the XML string
            XmlReader xmlrd = XmlReader.Create(new StringReader(sXML), oDoc);

            // Reading to the end is what drives validation; the nodes themselves are not used.
            try
            {
                while (xmlrd.Read()) ;
            }
            finally
            {
                //
                // Free up resources
                //
                if (null != xmlrd) xmlrd.Close();
            }

            return m_bValidXML;
        }
        #endregion

        #region Events And Handlers
        //
        // Triggered when an error occurs while reading a Schema file
        // Sets a class variable to indicate that the Schema is invalid
        public virtual void SchemaReadError(object sender, ValidationEventArgs arguments)
        {
            // The message goes to the validation error list; SchemaErrorMessage is not filled by
            // this class.
            m_bValidSchema = false;
            m_sValidationError.Add(arguments.Message);
        }

        //
        // Triggered by a non-XML error.
        // Sets a class variable to indicate that the Schema is invalid
        public virtual void SchemaGenericError(XmlException err, string schemaFileName)
        {
            m_bValidSchema = false;
            m_sValidationError.Add(err.Message);
        }

        //
        // Triggered when an error occurs while parsing an XML string
        // Sets a class variable to indicate that the XML string
        // does NOT conform to the schema.
        public virtual void ValidationError(object sender, ValidationEventArgs arguments)
        {
            //
            // There are some situations that a schema is valid but will trigger a warning
            // while a user just uses it. One example is an empty xs:sequence in an XML
            // schema. XMLValidator does not report that kind of warnings, if the
            // schema is correct. This means that XMLValidator uses Error only
            // As the severity type
            if (XmlSeverityType.Error == arguments.Severity)
            {
                m_bValidXML = false;
                m_sValidationError.Add(arguments.Message);
            }
        }
        #endregion
    }
}
