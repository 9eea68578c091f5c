/*
 * Identifies an item by an item name and a library name, joined into a string of the form
 * NAME-LIB-, and can also carry an XML definition node. The public constructors fill it either
 * from that string, which ParseString splits back into its parts, or from the two parts, which are
 * joined in upper case. SetLibname rebuilds the string the same way. Clone copies every field into
 * a new instance made through the private constructor.
 */
using System;
using ObjectStore.xml;

namespace ObjectStore.datastructure
{
    /// <summary>
    /// RIPETE LE CHIAVI X LA DEFINIZIONE NEL .XML qualora fossero state trovate
    /// ["ItemName"]
    /// ["LibName"]
    /// ["XmlDefinition"]
    /// ["XmlFilePath"]
    /// </summary>
    public class ObjectGUID
    {
        private string strGuid = string.Empty;
        private string itemName = string.Empty;
        private string libName = string.Empty;
        private IXMLNode xmlDefinition = null;
        private string xmlFilePath = string.Empty;

        public ObjectGUID(string guid, IXMLNode pXmlDefinition)
        {
            strGuid = guid;
            xmlDefinition = pXmlDefinition;
            // ParseString appends to libName, so it relies on that field still being empty here.
            ParseString(guid);
        }
        /*
         * crea un ObjectGUID a partire dalle sue componenti
         */
        public ObjectGUID(string itemName, string libName)
        {
            this.itemName = itemName;
            this.libName = libName;
            // Only the string is upper-cased: ItemName and LibName keep the case they were given,
            // so ("Pump","Lib1") gives "PUMP-LIB1-".
            strGuid = itemName.ToUpperInvariant() + "-" + libName.ToUpperInvariant() + "-";
        }
        
        /*
         * crea ObjectGUID a partire dalla stringa in input
         */
        public ObjectGUID(string guid)
        {
            strGuid = guid;
            ParseString(guid);
        }
        
        private ObjectGUID()
        {
        }

        public string ItemName
        {
            get { return itemName; }
        }

        public string LibName
        {
            get { return libName; }
        }
        
        public void SetLibname(string libraryName)
        {
            libName = libraryName;
            strGuid = itemName.ToUpperInvariant() + "-" + libName.ToUpperInvariant() + "-";
        }

        /// <summary>
        /// Splits on '-', takes the first piece as the item name and every piece between the first
        /// and the last as the library name, so hyphens inside a library name survive; the last
        /// piece is dropped. For "A-MY-LIB-" the pieces are A, MY, LIB and an empty one, which
        /// gives item A and library MY-LIB. Fewer than three pieces leave both names empty.
        /// </summary>
        private void ParseString(string guidString)
        {
            if (string.IsNullOrEmpty(guidString))
                return;

            String[] strArry = guidString.Split('-');
            
            if (null == strArry || strArry.Length < 3)
                return;

            // per nomi di libreria composti da catene -
            for (int i = 1; i < (strArry.Length - 1); i++)
            {
                if (i == strArry.Length - 2)
                    libName += strArry[i];
                else
                    libName += strArry[i] + "-";
            }

            itemName = strArry[0];
        }

        public string GUID
        {
            get { return strGuid; }
            // Setting the string does not parse it again, so ItemName and LibName keep their
            // previous values.
            set { this.strGuid = value; }
        }

        public IXMLNode XmlDefinition
        {
            get { return xmlDefinition; }
            set { this.xmlDefinition = value; }
        }

        public string XmlFilePath
        {
            get { return xmlFilePath; }
        }

        /// <summary>
        /// copia di un ObjectGUID
        /// </summary>
        /// <returns></returns>
        public ObjectGUID Clone()
        {
            //restituiamo un nuovo ObjectGUID costruito a partire dagli stessi dati
            ObjectGUID tmp = new ObjectGUID();
            tmp.strGuid = this.GUID;
            tmp.itemName = this.ItemName;
            tmp.libName = this.LibName;
            tmp.xmlDefinition = this.XmlDefinition;
            tmp.xmlFilePath = this.XmlFilePath;
            tmp.xmlDefinition = this.XmlDefinition;
            return tmp;
        }
    }
}
