/*
 * Builds, reads and edits library archives. A library is a zip whose entries sit under a folder
 * named after the library file: a library.otlib XML header, and nested per-element zips under a
 * subfolder named by EntryType (Atom/ or Macroblock/). CreateZipLibrary stages a header and the
 * element zips in a temp folder and packs that folder with CreateZipFromFolder. The readers open a
 * library with SharpZipLib's ZipFile or ZipInputStream and return XML, images, metafiles, C
 * sources or precompiled blobs. Edits go through the project's ZipArchive type: AddEntryInLibrary
 * and RemoveEntriesFromLibrary are the building blocks that the copy, cut-and-paste, header-update
 * and image-replacement methods chain together. The methods that change an existing library first
 * call FileSystemPermissions.checkAndSetFileWritingAttributes and return early when it fails, and
 * all members are static and share no state apart from the files on disk.
 */
using System;
using System.Collections;
using System.Xml;
using System.IO;
using System.Collections.Generic;
 
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Checksum;
using ICSharpCode.SharpZipLib.GZip;
using System.Drawing;
using System.Text;
using System.Security.Permissions;
using System.Drawing.Imaging;
using ObjectStore.xml;
using ObjectStore.configuration;
using ObjectStore.factory;
using ObjectStore.Zip;
using ObjectStore.dictionary;
using ObjectStore.io;
using ObjectStore.events;
using System.Security;
using ZipEntry = ICSharpCode.SharpZipLib.Zip.ZipEntry;

namespace ObjectStore.ZipLibraryCreator
{
    /// <summary>
    /// Entry paths are computed from the library file's name without extension, used as the root
    /// folder inside the archive. If a library file is renamed on disk, the element and header
    /// paths computed here no longer match the folder stored inside it.
    /// </summary>
    public class ZipLibraryElementCreator
    {
        /// <summary>
        /// These are public English defaults for the permission-error box. raiseMessage takes its
        /// caption and text from the localized dictionary, not from these constants.
        /// </summary>
        public const string CAPTION_DEF = "File System permission handler";
        public const string MESSAGE_DEF = "Cannot complete the operation for library.Check file permissions ";

        /// <summary>
        /// The member names are used as folder names inside a library, so Atom gives
        /// &lt;lib&gt;/Atom/&lt;name&gt;.zip and renaming a member changes the paths written and
        /// searched. File is the exception: an entry of that type is addressed by exactly the path
        /// given, with no folder or .zip added.
        /// </summary>
        public enum EntryType { Atom = 0, Macroblock = 1, File = 2, Controller = 3, Terminal = 4, Parametric = 5 };

        // Crea la libreria, insierendo all'interno le istanze passate a parametro (macroblock o atomi a seconda del contenuto della definizione della libreria):
        public static bool CreateZipLibrary(string fullPathName,
                                            string scope,
                                            Dictionary<string, List<string>> libraryDefinition,
                                            XMLDynamicNode libraryDefinitionXML,
                                            Hashtable zipslibraryElementsPathList)
        {

            // A non-empty libraryDefinition switches to the generated Categories/SubCategories
            // layout below. An empty dictionary keeps the single category and subcategory that
            // libraryDefinitionXML already holds and only updates their Type.
            bool hasCategory = libraryDefinition.Count > 0;
            string destLibHeaderXmlName = "library.otlib";
            string newLibPrefixName = Path.GetFileNameWithoutExtension(fullPathName);
            // Without a name the staging folder below would be the temp folder itself.
            if (newLibPrefixName.Length == 0)
                return false;

            // The staging layout mirrors the final archive. For a target named Filters.zip the
            // folder is <temp>Filters\, with the header at its root and the element zips in Atom\
            // and Macroblock\. CreateZipFromFolder later turns this into entries such as
            // Filters/library.otlib and Filters/Atom/Lp.zip.
            string tmpDir = System.IO.Path.GetTempPath() + newLibPrefixName + System.IO.Path.DirectorySeparatorChar;
            string tmpDirAtomZips = tmpDir + "Atom" + System.IO.Path.DirectorySeparatorChar;
            string tmpDirMBZips = tmpDir + "Macroblock" + System.IO.Path.DirectorySeparatorChar;


            // A leftover staging folder from an earlier run for the same library name is wiped
            // first, so stale element zips are not packed into the new archive.
            if (Directory.Exists(tmpDir))
                // Crea la directory per la zip:
                Directory.Delete(tmpDir, true);
                
            Directory.CreateDirectory(tmpDir);
            Directory.CreateDirectory(tmpDirAtomZips);
            Directory.CreateDirectory(tmpDirMBZips);

            //........................................
            // Crea il file Xml di definizione della libreria:
            //-

            libraryDefinitionXML.setAttribute("format", "unified");
            // libraryDefinitionXML is edited in place. It is expected to already contain a
            // MacroGroups node with an item, plus Categories and SubCategories nodes (each with an
            // item when no categories are given), because this code only looks those nodes up and
            // never creates them.
            libraryDefinitionXML.setAttribute("Type", scope);

            IXMLNode mcgNode = libraryDefinitionXML.getNode("MacroGroups").getNode("item");
            mcgNode.setAttribute("Name", newLibPrefixName);
            mcgNode.setAttribute("Type", scope);

            // Keys are the paths of the element zip files, and every value must be an EntityInfo.
            // The sorted copy makes the order of the Item nodes in the header follow the path
            // order instead of the hashtable's enumeration order.
            List<string> libFileName_list = new List<string>();
            foreach (string libFileName in zipslibraryElementsPathList.Keys)
                libFileName_list.Add(libFileName);

            libFileName_list.Sort();

            if (hasCategory)
            {
                // Category ids are assigned 0, 1, 2... in the dictionary's key order and
                // remembered here, so that each subcategory generated below can refer to its
                // parent by id.
                Dictionary<string, string> categoryId = new Dictionary<string, string>();
                IXMLNode mbCategoriesNode = libraryDefinitionXML.getNode("Categories");
                // Any category items already in the XML are discarded and rebuilt from
                // libraryDefinition. MacroGroupId is fixed to 0, the single macro group whose name
                // and type were set above.
                mbCategoriesNode.removeNodes();
                int index = 0;
                foreach (string category in libraryDefinition.Keys)
                { // Genereo Categories node
                    categoryId.Add(category, index.ToString());

                    XMLDynamicNode catNode = new XMLDynamicNode();
                    catNode.NodeName = "item";
                    catNode.setAttribute("Name", category);
                    catNode.setAttribute("Id", index.ToString());
                    catNode.setAttribute("MacroGroupId", "0");
                    catNode.setAttribute("Type", scope);
                    index++;
                    mbCategoriesNode.addNode(catNode);
                }

                IXMLNode itemsNode = libraryDefinitionXML.getNode("SubCategories");
                itemsNode.removeNodes();
                // Subcategory ids restart at 0 but then keep counting across all categories.
                // Example: category A with x and y plus category B with z gives x=0, y=1, z=2,
                // with CategoryId 0, 0 and 1.
                index = 0;
                foreach (string category in libraryDefinition.Keys)
                { // genereo SubCategories Node
                    List<string> subCategories = libraryDefinition[category];
                    foreach(string subcat in subCategories)
                    {
                        XMLDynamicNode subNode = new XMLDynamicNode();
                        subNode.NodeName = "item";
                        subNode.setAttribute("Name", subcat);
                        subNode.setAttribute("Id", index.ToString());
                        subNode.setAttribute("CategoryId", categoryId[category]);
                        subNode.setAttribute("Type", scope);
                        index++;
                        // For each subcategory, every element is scanned and kept only when both
                        // its CategoryName and SubCategoryName match, compared ordinally and
                        // case-sensitively. An element that matches no pair gets no Item node in
                        // the header, but it is still copied into the archive below.
                        foreach (string libFileName in libFileName_list)
                        {
                            EntityInfo mbInfo = zipslibraryElementsPathList[libFileName] as EntityInfo;
                            if (mbInfo.CategoryName != category || mbInfo.SubCategoryName != subcat)
                                continue;

                            // Each element becomes a node named Item (capital I, unlike the item
                            // nodes for categories). Its Title is stored as Description, together
                            // with its Guid, Type and Name.
                            XMLDynamicNode mbNode = new XMLDynamicNode();
                            mbNode.NodeName = "Item";
                            mbNode.setAttribute("Description", mbInfo.Title);
                            mbNode.setAttribute("GUID", mbInfo.Guid);
                            mbNode.setAttribute("Type", mbInfo.Type);
                            mbNode.setAttribute("Name", mbInfo.Name);

                            subNode.addNode(mbNode);
                        }
                        itemsNode.addNode(subNode);
                    }
                    
                }
            }
            else
            {
                // Add item node into mb_categories:
                IXMLNode mbCategoriesNode = libraryDefinitionXML.getNode("Categories").getNode("item");
                // Without categories, the first item of Categories and of SubCategories is reused
                // and only its Type attribute is updated.
                mbCategoriesNode.setAttribute("Type", scope);

                IXMLNode itemsNode = libraryDefinitionXML.getNode("SubCategories");
                IXMLNode itemNode = itemsNode.getNode("item");
                itemsNode.setAttribute("Type", scope);
                itemNode.setAttribute("Type", scope);
                // All elements, in sorted path order, become Item nodes under that one
                // subcategory, whatever category names their EntityInfo carries.
                foreach (string libFileName in libFileName_list)
                {
                    EntityInfo mbInfo = zipslibraryElementsPathList[libFileName] as EntityInfo;

                    //Description="Filtro Passa Basso 500Hz" GUID="70EFC0A1-9C13-45c8-BC8B-B25E402E4361" Type="ATOM" Name="FilteLp"
                    XMLDynamicNode mbNode = new XMLDynamicNode();
                    mbNode.NodeName = "Item";
                    mbNode.setAttribute("Description", mbInfo.Title);
                    mbNode.setAttribute("GUID", mbInfo.Guid);
                    mbNode.setAttribute("Type", mbInfo.Type);
                    mbNode.setAttribute("Name", mbInfo.Name);
                    itemNode.addNode(mbNode);
                }
            }
            

            // SaveXML writes the header as UTF-16 with a byte-order mark, and GetXMLFileFromZip
            // later strips that mark when it reads the header back.
            SaveXML(libraryDefinitionXML, tmpDir + destLibHeaderXmlName);

            // Export the macroblock-atom xml in the zip
            foreach (string libFileName in zipslibraryElementsPathList.Keys)
            {
                // Only the file name of each source path is kept, so two inputs with the same file
                // name in different folders end up as one file, the later copy overwriting the
                // earlier.
                string fileName = System.IO.Path.GetFileName(libFileName);
                EntityInfo mbInfo = zipslibraryElementsPathList[libFileName] as EntityInfo;
                string destFile = null;
                // A Type of exactly "ATOM" (upper case) routes the file to Atom\; every other type
                // goes to Macroblock\.
                if (mbInfo.Type == "ATOM")
                    destFile = tmpDirAtomZips + fileName;
                else
                    destFile = tmpDirMBZips + fileName;

                // The copy is skipped when the source path string already equals the destination,
                // so a file is never copied onto itself. Overwrite is enabled, so any same-named
                // file already in the folder is replaced.
                if (libFileName != destFile)
                    System.IO.File.Copy(libFileName, destFile, true);
            }
            //........................................

            //........................................
            // Crea la zip: contiene la cartella creata in precedenza (tmp)
            // - Icona associata al file della libreria (Favicon.ico)
            // - File XML della libreria.

            CreateZipFromFolder(tmpDir, System.IO.Path.GetTempPath(), fullPathName, null);

            //Cancello i file temporanei:
            foreach (string libFileName in zipslibraryElementsPathList.Keys)
            {
                // The input element files are consumed: after packing, each one is made writable
                // and deleted, so callers must not expect them to remain after a successful call.
                // An exception from packing skips this step and leaves both the inputs and the
                // staging folder in place.
                FileSystemPermissions.MakeFileWritable_ByRemovingReadOnlyFlag(libFileName);
                System.IO.File.Delete(libFileName);
            }

            // Apart from the empty-name check near the start, failures surface as exceptions
            // rather than as a false result, so reaching this line means the archive was written.
            Directory.Delete(tmpDir, true);


            return true;
        }




        /// <summary>
        /// Estrae l'xml dalla libreria. Il nome dell'xml è arbitrario
        /// </summary>
        /// <param name="libraryFileName">nome della libreria</param>
        /// <returns></returns>
        public static IXMLNode getXMLOTLIBFileFromZip(string libraryFileName)
        {
            // A missing library file gives null before anything is opened.
            if( !File.Exists( libraryFileName)) return null;

            // FileStream with only FileMode.Open asks for read-write access. A library file that
            // cannot be opened for writing therefore throws here, outside the try block.
            System.IO.FileStream fs = new System.IO.FileStream(libraryFileName, System.IO.FileMode.Open);
            ZipFile zf = null;

            try
            {
                zf = new ZipFile( fs );
                string entryName = "";
                System.Collections.IEnumerator enumerator = zf.GetEnumerator();
                enumerator.MoveNext();
                // The header is taken to be whichever entry the archive lists first, and that
                // entry's string form is used as its name. This returns the header only when that
                // first entry is the header and holds UTF-16 XML.
                entryName = enumerator.Current.ToString();
                // Both handles are released before the nested call because GetXMLFileFromZip opens
                // its own read-write FileStream on the same path, which the still-open stream
                // would block. The finally block closes them again, after the nested call has
                // returned.
                zf.Close();
                fs.Close();
                return GetXMLFileFromZip(libraryFileName, entryName);
            }
            finally
            {
                if (zf != null)
                    zf.Close();
                if (fs != null)
                    fs.Close();
            }
        }





        /// <summary>
        /// Returns the file informations in a IXMLNode object if the stream is a xml
        /// information.
        /// The user can specify more name for the xml file, throw a collection of names.
        /// </summary>
        /// <param name="libraryFileName">Name of the library</param>
        /// <param name="entryName">Name of the file into the library</param>
        /// <returns>Node under generic node</returns>
        public static Metafile getMetafileFromZip(string libraryFileName, string entryName)
        {
            // The archive is read sequentially. An entry matches when the requested name ends with
            // the entry's name, ignoring case; for example, asking for Lib/Pics/a.emf matches an
            // entry named a.emf or Pics/a.emf.
            if( !File.Exists( libraryFileName)) return null;

            ZipInputStream ziplibStream = new ZipInputStream(File.OpenRead(libraryFileName));
            ZipEntry entry;
            Metafile retMetafile = null;
            try
            {
                while ((entry = ziplibStream.GetNextEntry()) != null)
                {
                    string fileName = entry.Name.ToUpperInvariant();
                    if (entryName.ToLowerInvariant().EndsWith(fileName.ToLowerInvariant()) && !string.IsNullOrEmpty(entryName))
                    {
                        try
                        {
                            // A matching entry that parses as a Metafile is returned at once, and
                            // any fallback kept earlier is disposed. If the matching entry does
                            // not parse, the exception is dropped and the scan continues.
                            Metafile retMetafileOk = new Metafile(ziplibStream);
                            ziplibStream.Close();
                            if(retMetafile!=null)
                            {
                                retMetafile.Dispose();
                                retMetafile = null;
                            }
                            return retMetafileOk;
                        }
                        catch
                        {
                        }
                    }
                    else
                    {
                        // The first non-matching entry that the Metafile constructor accepts is
                        // kept as a fallback, for use when no matching entry parses. Entries the
                        // constructor rejects are skipped.
                        if (retMetafile == null)
                        {
                            try
                            {
                                retMetafile = new Metafile(ziplibStream);
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }
                // When nothing matched, the fallback is returned, and it may be null. The caller
                // owns any returned metafile and must dispose it.
                ziplibStream.Close();
                return retMetafile;
            }
            finally
            {
                ziplibStream.Close();
            }
        }




        /// <summary>
        /// Returns the information of an image inserted in a library.
        /// </summary>
        /// <param name="libraryFileName">Name of the library</param>
        /// <param name="entryName">Name of the entry to extract</param>
        /// <returns>A xmltree containing the information extracted from the library</returns>
        public static Image getImageFromZip(string libraryFileName, string entryName)
        {
            if(!File.Exists( libraryFileName)) return null;

            Image img = null;
            // The stream is opened read-write outside the try block, so a library that cannot be
            // opened that way throws to the caller instead of returning null.
            FileStream fs = new FileStream(libraryFileName, FileMode.Open);
            ZipFile zf = null;
            ZipEntry entry = null;

            try
            {
                // A single leading slash is dropped, so "/img/a.png" is looked up as "img/a.png".
                // A lone "/" is left unchanged.
                if (entryName.StartsWith("/") && entryName.Length > 1)
                    entryName = entryName.Substring(1, entryName.Length - 1);
                zf = new ZipFile(fs);
                entry = zf.GetEntry(entryName);
                if (entry != null)
                {
                    BinaryReader br = new BinaryReader(zf.GetInputStream(entry.ZipFileIndex));
                    // The entry is read whole into memory, sized by its uncompressed length,
                    // before decoding. Image.FromStream throws on data that is not an image, and
                    // the catch below turns that into null.
                    img = Image.FromStream(new MemoryStream(br.ReadBytes((int)entry.Size)));
                    br.Close();
                }
                if (img != null)
                {
                    return img;
                }
                else
                {
                    // Fallback: the name is prefixed with the library folder and looked up again
                    // by recursion. For Filters.zip, "img/a.png" is retried as
                    // "Filters/img/a.png"; that retry already starts with the prefix, so it
                    // returns null instead of recursing again. The handles are closed first
                    // because the recursive call reopens the file read-write.
                    string libraryName = Path.GetFileNameWithoutExtension(libraryFileName);
                    if (!entryName.StartsWith(libraryName + "/"))
                    {
                        entryName = libraryName + "/" + entryName;
                        if (zf != null)
                            zf.Close();
                        if (fs != null)
                            fs.Close();
                        zf = null;
                        fs = null;

                        return getImageFromZip(libraryFileName, entryName);
                    }
                    else
                        return null;
                }
            }
            catch { return null; }
            finally
            {
                if (zf != null)
                    zf.Close();
                if (fs != null)
                    fs.Close();
                zf = null;
                fs = null;
            }
            return null;
        }

        /// <summary>
        /// Returns the file informations in a IXMLNode object if the stream is a xml
        /// information.
        /// The user can specify more name for the xml file, throw a collection of names.
        /// </summary>
        /// <param name="libraryFileName">Name of the library</param>
        /// <param name="entryName">Name of the file into the library</param>
        /// <returns>Node under generic node</returns>
        public static IXMLNode GetXMLFromStringFileInZip(string libraryFileName, string entryName, Encoding encoding)
        {
            // Here the caller chooses the text encoding. A failure opening the archive or looking
            // up the entry gives null, while read or parse errors propagate after the finally
            // block closes the file.
            if(!File.Exists( libraryFileName)) return null;

            System.IO.FileStream fs = new System.IO.FileStream(libraryFileName, System.IO.FileMode.Open);
            ZipFile zf = null;
            ZipEntry entry = null;

            try
            {
                try
                {
                    zf = new ZipFile(fs);
                    entry = zf.GetEntry(entryName);
                }
                catch
                {
                    return null;
                }

                if (entry == null)
                {
                    // The fallback folder is the entry's own name without extension, not the
                    // library name: entry foo.xml is retried as foo/foo.xml.
                    string libraryDirName = Path.GetFileNameWithoutExtension(entryName);
                    entryName = libraryDirName + "/" + entryName;
                    entry = zf.GetEntry(entryName);
                }
                if (entry == null)
                    return null;

                BinaryReader br = new BinaryReader(zf.GetInputStream(entry.ZipFileIndex));

                string fileContents_s = encoding.GetString(br.ReadBytes((int)entry.Size));
                // Leading characters are dropped one at a time until a '<' comes first, which
                // removes a byte-order mark or any other leading text. Content with no '<' at all
                // ends in an exception once the string is used up, and that exception propagates
                // after the file is closed.
                while (fileContents_s[0] != '<')
                    fileContents_s = fileContents_s.Substring(1);
            

                // The parser is created by ObjectCreator from the IMPL_XMLFACTORY configuration
                // property, falling back to DEFAULT_IMPL_XMLFACTORY, so the concrete IXMLNode type
                // depends on configuration.
                IXMLNodeFactory factory = ObjectCreator.createObjectFromProperty(GlobalConfiguration.IMPL_XMLFACTORY, GlobalConfiguration.DEFAULT_IMPL_XMLFACTORY) as IXMLNodeFactory;
                IXMLNode xmltree = factory.parse(fileContents_s, false);
                zf.Close();
                fs.Close();
                return xmltree;
            }
            finally
            {
                if (zf != null)
                    zf.Close();
                if (fs != null)
                    fs.Close();
                zf = null;
                fs = null;
            }
        }



        /// <summary>
        /// Returns the file informations in a IXMLNode object if the stream is a xml
        /// information.
        /// The user can specify more name for the xml file, throw a collection of names.
        /// </summary>
        /// <param name="libraryFileName">Name of the library</param>
        /// <param name="entryName">Name of the file into the library</param>
        /// <returns>Node under generic node</returns>
        public static IXMLNode GetXMLFileFromZip(string libraryFileName, string entryName)
        {
            // The entry is decoded as UTF-16 little-endian (Encoding.Unicode), the encoding that
            // SaveXML and UpdateXMLFileInZip write. Any failure inside the archive gives null,
            // while a file that cannot be opened read-write throws from the FileStream constructor
            // outside the try.
            if(!File.Exists( libraryFileName)) return null;

            IXMLNode xmltree = null;

            FileStream fs = new FileStream(libraryFileName, FileMode.Open);
            ZipFile zf = null;
            ZipEntry entry = null;

            try
            {
                zf = new ZipFile(fs);
                // GetEntry returns null for an absent entry. The next line then throws, and the
                // catch turns that into a null result.
                entry = zf.GetEntry(entryName);
                BinaryReader br = new BinaryReader(zf.GetInputStream(entry.ZipFileIndex));

                string str = Encoding.Unicode.GetString(br.ReadBytes((int)entry.Size));
                if (str.Substring(1, 1) == "<")
                {
                    str = str.Substring(1);
                }
                IXMLNodeFactory factory = ObjectCreator.createObjectFromProperty(GlobalConfiguration.IMPL_XMLFACTORY, GlobalConfiguration.DEFAULT_IMPL_XMLFACTORY) as IXMLNodeFactory;
                xmltree = factory.parse(str, false);
            }
            catch {
                return null;
            }
            finally
            {
                if (zf != null)
                    zf.Close();
                if (fs != null)
                    fs.Close();
                zf = null;
                fs = null;
            }

            return xmltree;
        }

        /// <summary>
        /// Estrae dalla libreria "libraryFileName" gli script indicati nel dizionario
        /// il quale contiene le coppie <nomescript, password>
        /// 
        /// restituisce hashtable con dentro un hash di hash e di hash 
        /// nelle chaivi principali metto i path mentre dentro ci stanno gli array dei precompilati e delle altre informazioni 
        /// 
        /// </summary>
        /// <param name="libraryFileName">libreria</param>
        /// <param name="entries">coppie <nomescript, password></param>
        /// <returns></returns>
        public static Hashtable getRequestedPrecompiledCodesFromZipLibrary(string libraryFileName
                                                                         , Dictionary<string, string> entries)
        {
            // Overload without a progress callback.
            return getRequestedPrecompiledCodesFromZipLibrary(libraryFileName
                                                            , entries
                                                            , null);
        }
        /// <summary>
        /// come sopra
        /// </summary>
        /// <param name="libraryFileName"></param>
        /// <param name="entries"></param>
        /// <param name="delegateRefresh"></param>
        /// <returns></returns>
        public static Hashtable getRequestedPrecompiledCodesFromZipLibrary(string libraryFileName
                                                                         , Dictionary<string, string> entries
                                                                         , OTApplicationDoEvent delegateRefresh)
        {
            // Result: key "PC_CODES" maps to a Dictionary<string, MemoryStream> of precomp.bin
            // contents, and "SOURCES_CODES" maps to a Dictionary<string, string> of .c sources.
            // Both are keyed "[LIBRARY].[ELEMENT]" in upper case, so library Filters.zip and key
            // Lp give "[FILTERS].[LP]". A missing file gives null; a file that cannot be opened
            // raises a message and gives an empty table with neither key.
            if(!File.Exists( libraryFileName)) return null;

            Hashtable retPrecompTable = new Hashtable();

            Dictionary<string, MemoryStream> buffers = new Dictionary<string,MemoryStream>();
            Dictionary<string, string> sources = new Dictionary<string, string>();

            string libraryName = Path.GetFileNameWithoutExtension(libraryFileName);

            FileStream fis = null;
            try
            {
                fis = new FileStream(libraryFileName, FileMode.Open);
            }
            catch(Exception ex)
            {
                raiseMessage(ex.Message);
                return retPrecompTable;
            }

            ZipFile zipFile = null;
            ZipEntry entry = null;

            // entries maps element names to the password of each element's nested zip. The outer
            // library is read without a password.
            zipFile = new ZipFile(fis);
            
            //ogni entry(a,m) mi da' il codice sorgente .c e il pre-compilato .bin
            foreach (string key in entries.Keys)
            {
                // The optional callback runs once per requested element and once per nested entry,
                // so the application can refresh during long extractions.
                if (delegateRefresh != null) delegateRefresh();

                // The Atom location is checked first with FindEntry, ignoring case. Only when it
                // is absent is the Macroblock location tried, and an element found in neither
                // place is skipped without any report.
                string ATOMentryPrefix = libraryName + "/Atom/" + key + ".zip";
                string MBentryPrefix = libraryName + "/Macroblock/" + key + ".zip";
                int index = zipFile.FindEntry(ATOMentryPrefix, true);

                entry = null;
                if (index != -1)
                    entry = zipFile.GetEntry(ATOMentryPrefix);
                else
                    entry = zipFile.GetEntry(MBentryPrefix);

                    if (entry == null)
                    {
                        continue;
                    }

                // The element's nested zip is streamed straight out of the library and decrypted
                // with that element's password. This loop has no try block, so errors from reading
                // it propagate to the caller.
                ZipInputStream libStream = new ZipInputStream(zipFile.GetInputStream(entry.ZipFileIndex));
                libStream.Password = entries[key];

                ZipEntry currEntry = null;

                while ((currEntry = libStream.GetNextEntry()) != null)
                {
                    if (delegateRefresh != null) delegateRefresh();

                    // Any nested entry whose name ends with <key>.c is decoded as ASCII, and bytes
                    // above 127 become '?'. Reading in 4096-byte chunks cannot split a character,
                    // because every ASCII character is one byte. A later matching .c entry
                    // replaces an earlier one.
                    if (currEntry.Name.EndsWith(key + ".c"))
                    {
                        string keyName = string.Format("[{0}].[{1}]", libraryName, key).ToUpperInvariant();
                        int size = 4096;
                        byte[] buffer = new byte[size];

                        StringBuilder temp = new StringBuilder();

                        for (;;)
                        {
                            size = libStream.Read(buffer, 0, buffer.Length);

                            if (size > 0)
                                temp.Append(System.Text.Encoding.ASCII.GetString(buffer, 0, size));
                            else
                                break;
                        }

                        string source = temp.ToString();

                        if (sources.ContainsKey(keyName))
                            sources.Remove(keyName);
                        sources.Add(keyName, source);
                    }
                    else
                    {
                        // Each precomp.bin blob is copied into a MemoryStream and rewound to
                        // position 0, ready for the caller to read. Unlike sources, the first blob
                        // found for a key is kept and later ones are not added. The caller owns
                        // these streams.
                        if (currEntry.Name.EndsWith("precomp.bin"))
                        {
                            string keyName = string.Format("[{0}].[{1}]", libraryName, key).ToUpperInvariant();
                            MemoryStream mem = new MemoryStream();

                            int bufferSize = 4096; //4Kb
                            byte[] Buffer = new byte[bufferSize];
                            while ((bufferSize = libStream.Read(Buffer, 0, Buffer.Length)) != 0)
                                mem.Write(Buffer, 0, bufferSize);
                            mem.Seek(0, SeekOrigin.Begin);

                            if (buffers.ContainsKey(keyName) == false)
                            {
                                buffers.Add(keyName, mem);
                            }
                        }
                    }
                }

                // Only the nested stream is closed for each element. The outer ZipFile stays open
                // across the loop and is closed once at the end.
                libStream.Close();
                libStream.Dispose();
                libStream = null;
            }

            zipFile.Close();
            fis.Close();
            fis.Dispose();

            retPrecompTable.Add("PC_CODES", buffers);
            retPrecompTable.Add("SOURCES_CODES", sources);

            return retPrecompTable;
        }




        public static void SetPreviewImage(string sourceLibPath,
                                           string libElementName,
                                           EntryType elementType,
                                           string previewImagePath,
                                           string password)
        {
                //Controllo permessi di scrittura su sourceLibPath e destinationLibPath:
            if (!FileSystemPermissions.checkAndSetFileWritingAttributes(sourceLibPath))
                return;


            // Replaces <element>/preview.bmp inside the element's nested zip. The element is
            // extracted to <temp><lib>\<Type>\<element>.zip, patched there, then removed from the
            // library and added back as a whole entry. This temp folder has the same name as the
            // staging folder CreateZipLibrary uses for a library of the same name.
            string previewImageEntryName = "preview.bmp";
            string libPrefixName = Path.GetFileNameWithoutExtension(sourceLibPath);
            string localTmpPath = System.IO.Path.GetTempPath() + libPrefixName + System.IO.Path.DirectorySeparatorChar;
            ExtractLibraryElement(sourceLibPath, libElementName, localTmpPath, elementType, password);
            // This path must match what ExtractLibraryElement writes, namely destinationPath +
            // type name + separator + the entry's file name. For a library element that file name
            // is <element>.zip.
            string tmpFilePath = localTmpPath + elementType.ToString() + System.IO.Path.DirectorySeparatorChar + libElementName + ".zip";

            // When the image file does not exist, no image changes, but the element is still
            // removed and re-added from the extracted copy.
            if( System.IO.File.Exists( previewImagePath))
            { 
                //Leggo il file dell'immagine:
                FileStream fis = new FileStream(previewImagePath, FileMode.Open);
                Byte[] previewImageData = new Byte[fis.Length];
                fis.Read(previewImageData, 0, previewImageData.Length);

                fis.Close();


                //Aggiungo la nuova immagine nel file zip:
                string previewImageEntryRelPath = libElementName + "/" + previewImageEntryName;
                Hashtable entries = new Hashtable();
                // With EntryType.File, RemoveEntriesFromLibrary and AddEntryInLibrary use this
                // relative path as the exact entry name inside the nested zip. For element Lp that
                // is "Lp/preview.bmp"; the old image is removed first and then written anew.
                entries.Add(previewImageEntryRelPath, EntryType.File);

                RemoveEntriesFromLibrary(tmpFilePath, entries);
                AddEntryInLibrary(tmpFilePath, previewImageEntryRelPath, EntryType.File, previewImageData);

                fis.Close();
                fis.Dispose();
            }

            Hashtable deleteEntries = new Hashtable();
            deleteEntries.Add(libElementName, elementType);

            // Removal and re-add use the same name and type, so the library entry
            // <lib>/<Type>/<element>.zip is replaced by the patched copy, which is read fully into
            // memory below.
            RemoveEntriesFromLibrary(sourceLibPath, deleteEntries);

            //rimetto la spada nel fodero:
            FileStream fsAtomZip = new FileStream(tmpFilePath, FileMode.Open);
            Byte[] atomZipData = new Byte[fsAtomZip.Length];
            fsAtomZip.Read(atomZipData, 0, atomZipData.Length);
            fsAtomZip.Close();
            fsAtomZip.Dispose();

            AddEntryInLibrary(sourceLibPath, libElementName, elementType, atomZipData);

            try
            {
                // A failure deleting the temp folder is only written to the console; the library
                // update has already been done and is kept.
                if (Directory.Exists(localTmpPath))
                    Directory.Delete(localTmpPath, true);
            }
            catch (Exception e)
            {
                System.Console.WriteLine(e.ToString());
            }

        }

        /// <summary>
        /// Works on the library file directly inside a SharpZipLib update session, from BeginUpdate
        /// to CommitUpdate. The element entry is looked up at
        /// &lt;lib&gt;/&lt;Type&gt;/&lt;element&gt;.zip.
        /// </summary>
        public static void SetPasswordOnZip(string sourceLibPath,
        											string libElementName,
                                           EntryType elementType,
                                           string password)
        {
            //Controllo permessi di scrittura su sourceLibPath e destinationLibPath:
            if (!FileSystemPermissions.checkAndSetFileWritingAttributes(sourceLibPath))
                return;

            // The element entry is marked as encrypted inside an update.
            FileStream zipFile = new FileStream(sourceLibPath, FileMode.Open, FileAccess.ReadWrite);

            try
            {

                string libraryName = Path.GetFileNameWithoutExtension(sourceLibPath);
                ZipFile fileZip = new ZipFile(zipFile);
                try
                {
                    fileZip.BeginUpdate();
                    fileZip.Password = password;
                    ZipEntry scriptLibEntry = fileZip.GetEntry(libraryName + "/"
                                                                + elementType.ToString() + "/"
                                                                + libElementName + ".zip");
                    // If that entry is absent, nothing is marked, but the update is still
                    // committed and the archive closed.
                    if (scriptLibEntry != null)
                    { 
                        ZipOutputStream fooo = new ZipOutputStream(fileZip.GetInputStream(scriptLibEntry.ZipFileIndex));
                        try
                        {
                            fooo.Password = password;
                            fooo.Close();
                        }
                        finally
                        {   
                           if(fooo != null) 
                              fooo.Dispose();
                        }
                        scriptLibEntry.IsCrypted = true;
                    }

                    if (fileZip != null)
                    {
                        fileZip.CommitUpdate();
                        fileZip.Close();
                    }
                }
                finally
                {                    
                    if(fileZip != null)
                        ((IDisposable)fileZip).Dispose();
                }
                if (zipFile != null)
                    zipFile.Close();
            }
            finally
            {
                if (zipFile != null)
                    zipFile.Dispose();
            }
        }
        /// <summary>
        /// Same flow as SetPreviewImage, but for &lt;element&gt;/background.bmp. The final
        /// temp-folder removal has no try block, so a failure there reaches the caller after the
        /// library has already been updated.
        /// </summary>
        public static void SetBackgroundImage(string sourceLibPath,
                                           string libElementName,
                                           EntryType elementType,
                                           string previewImagePath,
                                           string password)
        {
            //Controllo permessi di scrittura su sourceLibPath e destinationLibPath:
            if (!FileSystemPermissions.checkAndSetFileWritingAttributes(sourceLibPath))
                return;


            string previewImageEntryName = "background.bmp";
            string libPrefixName = Path.GetFileNameWithoutExtension(sourceLibPath);
            string localTmpPath = System.IO.Path.GetTempPath() + libPrefixName + System.IO.Path.DirectorySeparatorChar;
            ExtractLibraryElement(sourceLibPath, libElementName, localTmpPath, elementType, password);
            string tmpFilePath = localTmpPath + elementType.ToString() + System.IO.Path.DirectorySeparatorChar + libElementName + ".zip";

            if (System.IO.File.Exists(previewImagePath))
            {
                //Leggo il file dell'immagine:
                FileStream fis = new FileStream(previewImagePath, FileMode.Open);
                Byte[] previewImageData = new Byte[fis.Length];
                fis.Read(previewImageData, 0, previewImageData.Length);
            
                fis.Close();


                //Aggiungo la nuova immagine nel file zip:
                string previewImageEntryRelPath = libElementName + "/" + previewImageEntryName;
                Hashtable entries = new Hashtable();
                entries.Add(previewImageEntryRelPath, EntryType.File);

                RemoveEntriesFromLibrary(tmpFilePath, entries);
                AddEntryInLibrary(tmpFilePath, previewImageEntryRelPath, EntryType.File, previewImageData);
            }

            Hashtable deleteEntries = new Hashtable();
            deleteEntries.Add(libElementName, elementType);

            RemoveEntriesFromLibrary(sourceLibPath, deleteEntries);

            //rimetto la spada nel fodero:
            FileStream fsAtomZip = new FileStream(tmpFilePath, FileMode.Open);
            Byte[] atomZipData = new Byte[fsAtomZip.Length];
            fsAtomZip.Read(atomZipData, 0, atomZipData.Length);
            fsAtomZip.Close();

            AddEntryInLibrary(sourceLibPath, libElementName, elementType, atomZipData);


            Directory.Delete(localTmpPath, true);
        }
        /// <summary>
        /// Sposta le entries indicate nella vecchia libreria all'interno della nuova e aggiorna i rispettivi header XML.
        /// </summary>
        /// <param name="sourceLibPath"></param>
        /// <param name="newSourceXmlLibraryHeader"></param>
        /// <param name="destinationLibPath"></param>
        /// <param name="newDestinationXmlLibraryHeader"></param>
        /// <param name="sourceEntriesFullname_entryType">Hastable del tipo: </param><key>EntryName</key><value>EntryType</value>
        public static void CutandPasteLibraryElements(string sourceLibPath,
                                                   IXMLNode newSourceXmlLibraryHeader,
                                                   string destinationLibPath,
                                                   IXMLNode newDestinationXmlLibraryHeader, 
                                                   Hashtable entriesTable)
        {
            //WIN7 ;)
            //Controllo permessi di scrittura su sourceLibPath e destinationLibPath:
            if (!(FileSystemPermissions.checkAndSetFileWritingAttributes(sourceLibPath) && FileSystemPermissions.checkAndSetFileWritingAttributes(destinationLibPath)))
                return;


            // Source entries are removed only after a copy that reports success. Any exception
            // during the copy is swallowed and leaves every source element in place, though the
            // destination may already hold some of the copied entries.
            bool haveToDeleteEntries = false;
            try
            {
                haveToDeleteEntries = CopyLibraryElementsTo(sourceLibPath, null, destinationLibPath, newDestinationXmlLibraryHeader, entriesTable);
            }
            catch (Exception)
            {
                //Problema durante la copia -> Non faccio niente
            }
            if (haveToDeleteEntries)
            {
                // The source header is rewritten before the entries are deleted, and both steps
                // use the same entriesTable, whose keys are names and whose values are EntryType,
                // as the copy.
                UpdateXMLLibraryHeaderDefinition(sourceLibPath, newSourceXmlLibraryHeader);
                RemoveEntriesFromLibrary(sourceLibPath, entriesTable);
            }
            
        }


        /// <summary>
        /// Writes buffer as a single entry through the project's ZipArchive. Element types address
        /// &lt;lib&gt;/&lt;Type&gt;/&lt;name&gt;.zip, while File addresses name exactly as given,
        /// so File callers must include any folder themselves. Example: library
        /// D:\libs\Filters.zip, type Atom and name Lp give Filters/Atom/Lp.zip.
        /// </summary>
        public static bool AddEntryInLibrary(string sourceLibPath, string entryName, EntryType type, Byte[] buffer)
        {
            //WIN7 ;)
            //Controllo permessi di scrittura su sourceLibPath e destinationLibPath:
            if (!FileSystemPermissions.checkAndSetFileWritingAttributes(sourceLibPath))
                return false;

            ZipArchive zip = null;
            try
            {
                // The archive is opened for writing and closed after this one write. Any exception
                // closes it and becomes a message plus a false result.
                zip = new ZipArchive(sourceLibPath, FileAccess.Write);
                string libraryName = Path.GetFileNameWithoutExtension(sourceLibPath);
                string entryNameRelPath = libraryName + "/";

                if (type == EntryType.File)
                {
                    entryNameRelPath = entryName;
                }
                else
                {
                    entryNameRelPath = entryNameRelPath + type.ToString()
                                    + "/"
                                    + entryName
                                    + ".zip";
                }
                Stream opener = zip[entryNameRelPath];
                opener.Write(buffer, 0, buffer.Length);
                zip.Close();
                zip = null;
                return true;
            }
            catch (Exception)
            {
                if (zip != null)
                    zip.Close();
                zip = null;
                // Errors are not thrown to the caller; they are reported through the message box
                // event with the library path added, and false is returned.
                raiseMessage(sourceLibPath);
                return false;
            }

        }

        /// <summary>
        /// Gestisce una EMFEVT di notifica in caso di errori di accesso esclusivo ai file di libreria.
        /// </summary>
        /// <param name="name"></param>
        private static void raiseMessage(string name)
        {
            // Caption and text come from the FILEPERMISSIONS group of the SMDICTNAME dictionary.
            // name, which callers pass as a library path or an exception message, is appended
            // directly to the text.
            LocalizedDictionary smdn = DictionaryManager.Instance["SMDICTNAME"];

            string title = smdn.GetDefaultItem("FILEPERMISSIONS", "FP_TITLE");
            string body = smdn.GetDefaultItem("FILEPERMISSIONS", "FP_MESSAGE");

            OTAppEventArgs aevent = new OTAppEventArgs("ObjectStore");
            aevent.EventData.Add("CAPTION", title);
            aevent.EventData.Add("MESSAGE", body + name);

            SubscriptionManager.Instance.RaiseAsyncEvent("SYSTEM_SHOW_MSGBOX", aevent, false);
        }

        /// <summary>
        /// Sostituisce or inserisce il file xml indicato all'interno della libreria indicata
        /// </summary>
        /// <param name="zipFilePath"></param>
        /// <param name="entryName"></param>
        /// <param name="xml"></param>
        public static void UpdateXMLFileInZip(string zipFilePath, string entryName, IXMLNode xml)
        {
            //WIN7:
            //Controllo permessi di scrittura su zipFilePath:
            if (!FileSystemPermissions.checkAndSetFileWritingAttributes(zipFilePath))
                return;
                
            // The entry is replaced by removing it and then adding it again: the old entry is
            // deleted by its exact name (EntryType.File), and the formatted XML is then added
            // under the same name.
            Hashtable entry = new Hashtable();
            entry.Add(entryName, EntryType.File);
            RemoveEntriesFromLibrary(zipFilePath, entry);

            // The XML node is told it is output as UTF-16, which is the encoding of the bytes
            // produced below.
            xml.OutputEncoding = "UTF-16";
            XMLIndentedFormatter writer = new XMLIndentedFormatter();

            StringBuilder stringBuilder = new StringBuilder();
            writer.createString(xml, stringBuilder, true);

            // ASCIIEncoding.Unicode is the static Encoding.Unicode inherited from Encoding, so
            // these bytes are UTF-16 little-endian with no byte-order mark, which
            // GetXMLFileFromZip reads back unchanged.
            Byte[] xmlBuff = System.Text.ASCIIEncoding.Unicode.GetBytes(stringBuilder.ToString());
            AddEntryInLibrary(zipFilePath, entryName, EntryType.File, xmlBuff);
        }


        /// <summary>
        /// Replaces &lt;lib&gt;/library.otlib with the formatted header XML, using the same UTF-16
        /// bytes as UpdateXMLFileInZip.
        /// </summary>
        public static void UpdateXMLLibraryHeaderDefinition(string sourceLibPath, IXMLNode xmlLibraryHeader)
        {
            //WIN7:
            //Controllo permessi di scrittura su zipFilePath:
            if (!FileSystemPermissions.checkAndSetFileWritingAttributes(sourceLibPath))
                return;

            string libraryName = Path.GetFileNameWithoutExtension(sourceLibPath);

            string libraryDefinitionEntry = libraryName + "/library.otlib";
            // The placeholder entry is added before the old header is removed and is deleted only
            // after the new header is written, so the archive holds one extra entry throughout the
            // swap. Each step opens and closes the archive separately.
            string tmpEntry = libraryName + "/tmpEntry.tmpEntry";

            //Aggiungo un falso file:
            AddEntryInLibrary(sourceLibPath, tmpEntry, EntryType.File, Encoding.Unicode.GetBytes("tmp"));

            //Elimino il vecchio xml:
            Hashtable entry = new Hashtable();
            entry.Add(libraryDefinitionEntry, EntryType.File);
            RemoveEntriesFromLibrary(sourceLibPath, entry);

            xmlLibraryHeader.OutputEncoding = "UTF-16";
            XMLIndentedFormatter writer = new XMLIndentedFormatter();

            StringBuilder stringBuilder = new StringBuilder();
            writer.createString(xmlLibraryHeader, stringBuilder, true);

            Byte[] xmlBuff = System.Text.ASCIIEncoding.Unicode.GetBytes(stringBuilder.ToString());
            AddEntryInLibrary(sourceLibPath, libraryDefinitionEntry, EntryType.File, xmlBuff);

            entry = new Hashtable();
            entry.Add(tmpEntry, EntryType.File);
            RemoveEntriesFromLibrary(sourceLibPath, entry);
        }



        /// <summary>
        /// Rimuove le entries indicate nella libreria.
        /// </summary>
        /// <param name="sourceLibPath"></param>
        /// <param name="entriesTable">Hastable di entries nella quale il nome dei singoli atom/macroblock sono in chiave e il tipo dell'atomo/macroblock (Macroblock/Atom) nel valore.</param>
        public static void RemoveEntriesFromLibrary(string sourceLibPath, Hashtable entriesTable)
        {
            //WIN7
            //Controllo permessi di scrittura su sourceLibPath e destinationLibPath:
            if (!FileSystemPermissions.checkAndSetFileWritingAttributes(sourceLibPath))
                return;
                
            
            // The archive is opened before the try block, so an exception while opening reaches
            // the caller. Failures during deletion are caught: they close the archive and raise a
            // message instead.
            ZipArchive zipLibrarySource = new ZipArchive(sourceLibPath, FileAccess.Write);

            string libraryName = Path.GetFileNameWithoutExtension(sourceLibPath);
            string entryNameRelPath = libraryName + "/";
            string entryNameFullPath;
            string entryNameRelPath_upper;

            try
            {
                foreach (string entryKey in entriesTable.Keys)
                {
                    // Each value must be a boxed EntryType. For File, the key is a full entry path
                    // and is deleted as it is; for any other type, the key is an element name.
                    EntryType type = (EntryType)entriesTable[entryKey];

                    if (type == EntryType.File)
                    {
                        zipLibrarySource.Delete(entryKey);
                        continue;
                    }


                    // Element names are deleted in two spellings under the type folder, as given
                    // and upper-cased. Example: library Filters.zip, type Atom and key Lp delete
                    // Filters/Atom/Lp.zip and Filters/Atom/LP.zip; the library folder keeps its
                    // own case.
                    entryNameFullPath = entryNameRelPath
                                + type.ToString()
                                + "/"
                                + entryKey
                                + ".zip";

                    entryNameRelPath_upper = entryNameRelPath
                                + type.ToString()
                                + "/"
                                + entryKey.ToUpperInvariant()
                                + ".zip";

                    zipLibrarySource.Delete(entryNameFullPath);
                    zipLibrarySource.Delete(entryNameFullPath);
                    zipLibrarySource.Delete(entryNameRelPath_upper);
                    zipLibrarySource.Delete(entryNameRelPath_upper);
                }
            }
            catch (Exception)
            {
                if (zipLibrarySource != null)
                    zipLibrarySource.Close();

                zipLibrarySource = null;
                //Cattura dell' eccezione nel caso in cui non si riesce a leggere il nome della libreria:
                raiseMessage(sourceLibPath); 
            }
            // After success the archive is closed here. After a caught failure the reference is
            // already null, so this is skipped.
            if (zipLibrarySource != null)
                zipLibrarySource.Close();

        }


        public static void AddZipLibraryElementToLibrary(string destinationLibPath,
                                                        IXMLNode newDestinationXmlLibraryHeader,
                                                        string sourceZipElementPathName,
                                                        EntryType type)
        {
            //WIN7
            //Controllo permessi di scrittura su sourceLibPath e destinationLibPath:
            if (FileSystemPermissions.checkAndSetFileWritingAttributes(destinationLibPath)
                && FileSystemPermissions.checkAndSetFileWritingAttributes(sourceZipElementPathName))
            {

                // The whole element file is read into memory, and its name supplies the entry
                // name: Lp.zip becomes the element Lp.
                byte[] zipData = File.ReadAllBytes(sourceZipElementPathName);
                string zipName = Path.GetFileNameWithoutExtension(sourceZipElementPathName);

                AddEntryInLibrary(destinationLibPath, zipName, type, zipData);
                UpdateXMLLibraryHeaderDefinition(destinationLibPath, newDestinationXmlLibraryHeader);
            }

        }


        /// <summary>
        /// Raised between steps of the copy methods so that subscribers get control during long
        /// copies.
        /// </summary>
        private static void DoAppEvent()
        {
            SubscriptionManager.Instance.RaiseEvent("DoAppEvent", new OTAppEventArgs("ZipLibraryElementCreator"));
        }

        /// <summary>
        /// Copia le entries indicate nella nuova libreria.
        /// </summary>
        /// <param name="sourceLibPath"></param>
        /// <param name="destinationLibPath"></param>
        /// <param name="sourceEntriesFullname_entryType">Hastable del tipo: </param><key>EntryName</key><value>EntryType</value>
        public static void CopyLibraryElementsTo(string sourceLibPath,
                                                  string destinationLibPath,
                                                  IXMLNode newDestinationXmlLibraryHeader,
                                                  Hashtable entriesTable)
        {
            //WIN7 ;)
            //Controllo permessi di scrittura su sourceLibPath e destinationLibPath:
            if (FileSystemPermissions.checkAndSetFileWritingAttributes(destinationLibPath))
            {
                string libraryName = Path.GetFileNameWithoutExtension(sourceLibPath);
                string entryNameRelPath = libraryName + "/";

                // Only the destination is permission-checked in this overload. Each requested
                // entry is found by scanning the source archive for an exact, case-sensitive name
                // match.
                ZipArchive tmpZipLibrarySource = new ZipArchive(sourceLibPath, FileAccess.ReadWrite);

                foreach (string entryKey in entriesTable.Keys)
                {
                    if (tmpZipLibrarySource == null)
                        tmpZipLibrarySource = new ZipArchive(sourceLibPath, FileAccess.ReadWrite); //apertura del file

                    EntryType type = (EntryType)entriesTable[entryKey];
                    entryNameRelPath = libraryName + "/";

                    // File keys are used as complete entry names. Element keys become
                    // <lib>/<Type>/<key>.zip and are written under the destination's own folder
                    // name, so Lp copied from Filters.zip to Tools.zip is read from
                    // Filters/Atom/Lp.zip and written to Tools/Atom/Lp.zip.
                    if (type == EntryType.File)
                    {
                        entryNameRelPath = entryKey;
                    }
                    else
                    {
                        entryNameRelPath = entryNameRelPath + type.ToString()
                                + "/"
                                + entryKey
                                + ".zip";
                    }

                    foreach (ObjectStore.Zip.ZipEntry entry in tmpZipLibrarySource)
                    {
                        DoAppEvent();
                        if (entry.Name == entryNameRelPath)
                        {
                            Byte[] fileBuffer = new Byte[entry.Length];
                            tmpZipLibrarySource[entry.Name].Read(fileBuffer, 0, fileBuffer.Length);

                            //Chiudo il file:
                            tmpZipLibrarySource.Close();
                            // The source is closed before writing to the destination, so the two
                            // archives are not open at the same time; the null check at the top of
                            // the loop reopens it for the next key. The break is needed because
                            // the archive being enumerated is now closed.
                            tmpZipLibrarySource = null;
                            AddEntryInLibrary(destinationLibPath, entryKey, type, fileBuffer);
                            break;
                        }
                        DoAppEvent();
                    }
                    DoAppEvent();
                }
                DoAppEvent();
                // Once all entries are copied, the destination header is replaced a single time;
                // the source header is not touched.
                UpdateXMLLibraryHeaderDefinition(destinationLibPath, newDestinationXmlLibraryHeader);
                DoAppEvent();
            }
        }
        /// <summary>
        /// Copia le entries indicate nella nuova libreria.
        /// </summary>
        /// <param name="sourceLibPath"></param>
        /// <param name="destinationLibPath"></param>
        /// <param name="sourceEntriesFullname_entryType">Hastable del tipo: </param><key>EntryName</key><value>EntryType</value>
        /// <returns>returns false if fails to copy, true otherwise.</returns>
        public static bool CopyLibraryElementsTo(string sourceLibPath,
                                                 IXMLNode newSourceXmlLibraryHeader,
                                                 string destinationLibPath,
                                                  IXMLNode newDestinationXmlLibraryHeader,
                                                  Hashtable entriesTable)
        {
            //WIN7 ;)
            //Controllo permessi di scrittura su sourceLibPath e destinationLibPath:
            if (!FileSystemPermissions.checkAndSetFileWritingAttributes(destinationLibPath)
                || !FileSystemPermissions.checkAndSetFileWritingAttributes(sourceLibPath))
                return false;

            // Returns false when either library fails the permission check, when opening the
            // source throws a ZipException, when an entry cannot be added, or when the header
            // update throws. Entries copied before a failure stay in the destination.
            string libraryName = Path.GetFileNameWithoutExtension(sourceLibPath);
            string entryNameRelPath = libraryName + "/";
            ZipArchive tmpZipLibrarySource;

            try
            {
                tmpZipLibrarySource = new ZipArchive(sourceLibPath, FileAccess.ReadWrite);
            }
            catch (ObjectStore.Zip.ZipException)
            {
                //file is open by other process
                return false;
            }

            foreach (string entryKey in entriesTable.Keys)
            {
                DoAppEvent();
                if (tmpZipLibrarySource == null)
                {
                    try
                    {
                        tmpZipLibrarySource = new ZipArchive(sourceLibPath, FileAccess.ReadWrite); //apertura del file
                    }
                    catch (ObjectStore.Zip.ZipException)
                    {
                        //file is open by other process
                        return false;
                    }
                }

                EntryType type = (EntryType)entriesTable[entryKey];
                entryNameRelPath = libraryName + "/";

                if (type == EntryType.File)
                {
                    entryNameRelPath = entryKey;
                }
                else
                {
                    entryNameRelPath = entryNameRelPath + type.ToString()
                            + "/"
                            + entryKey
                            + ".zip";
                }

                // The same exact-name scan as the void overload. A key with no matching entry is
                // skipped without failing the copy, and the source stays open for the next key.
                foreach (ObjectStore.Zip.ZipEntry entry in tmpZipLibrarySource)
                {
                    if (entry.Name == entryNameRelPath)
                    {
                        Byte[] fileBuffer = new Byte[entry.Length];
                        tmpZipLibrarySource[entry.Name].Read(fileBuffer, 0, fileBuffer.Length);

                        //Chiudo il file:
                        tmpZipLibrarySource.Close();
                        tmpZipLibrarySource = null;
                        DoAppEvent();
                        // A failed add stops the copy at once, so later keys and the header update
                        // are skipped and the caller sees false.
                        if (!AddEntryInLibrary(destinationLibPath, entryKey, type, fileBuffer))
                            return false;
                        DoAppEvent();
                        break;
                    }
                }
            }
            // The header update is wrapped so that a failure there is reported as false rather
            // than thrown. CutandPasteLibraryElements uses this result to decide whether to delete
            // the source entries.
            try
            {
                DoAppEvent();
                UpdateXMLLibraryHeaderDefinition(destinationLibPath, newDestinationXmlLibraryHeader);
                DoAppEvent();
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }



        /// <summary>
        /// Estrae le entries indicate all'interno della cartella
        /// </summary>
        /// <param name="libPathName"></param>
        /// <param name="entriesPathName"></param>
        /// <param name="destinationPath"></param>
        /// <param name="entriesTable">Hastable del tipo:</param><key>EntryName</key><value>EntryType</value>
        public static void ExtractLibraryElement(string libPathName, string entryName, string destinationPath, EntryType type, string password)
        {
            // Scans the outer library and extracts the first entry whose file name without
            // extension equals entryName, ignoring case and folder. The output is destinationPath
            // + type name + separator + file name, so destinationPath must end with a separator;
            // for example, Lp, Atom and <temp>Filters\ write <temp>Filters\Atom\Lp.zip.
            ZipInputStream libStream = new ZipInputStream(File.OpenRead(libPathName));
            // The password applies to the outer library's entries. The extracted element zip is
            // written with its bytes as stored, so any protection it has of its own is kept.
            libStream.Password = password;

            ZipEntry entry = null;

            int bufferSize = 4096; //4Kb
            byte[] Buffer = new byte[bufferSize];
            while ((entry = libStream.GetNextEntry()) != null)
            {
                string fileName = Path.GetFileName(entry.Name);
                string fileNameWithoutExt = Path.GetFileNameWithoutExtension(entry.Name);

                // Only the bare name is compared, so a same-named entry in another type folder, or
                // a file such as Lp.bmp, also matches if it comes first, and it is still written
                // into the folder of the requested type.
                if (fileNameWithoutExt.ToUpperInvariant() != entryName.ToUpperInvariant())
                    continue;

                string destPath = destinationPath + type.ToString() + System.IO.Path.DirectorySeparatorChar;
                string outputName = destPath + fileName;

                try
                {
                    if (!Directory.Exists(destPath))
                        Directory.CreateDirectory(destPath);
                    FileStream fileStream = File.Create(outputName);
                    while (true)
                    {
                        bufferSize = libStream.Read(Buffer, 0, Buffer.Length);
                        if (bufferSize > 0)
                        {
                            fileStream.Write(Buffer, 0, bufferSize);
                        }
                        else
                        {
                            break;
                        }
                    }

                    fileStream.Close();
                }
                catch (Exception)
                {
                    // A write failure moves on to later matching entries, and the first successful
                    // write ends the scan. When nothing matches, nothing is written and no error
                    // is reported.
                    continue;
                }
                break;

            }
            libStream.Close();
        }




        /// <summary>
        /// Estrae tutta la libreria nella cartella indicata
        /// </summary>
        /// <param name="libPathName"></param>
        /// <param name="destinationPath"></param>
        public static bool UnzipLibrary(string libPathName, string destinationPath, string password)
        {
            // Extracts every entry under destinationPath, keeping each entry's directory part, so
            // destinationPath must end with a separator. Per-file errors are swallowed and true is
            // returned whenever the scan finishes; errors from GetNextEntry itself are not caught.
            ZipInputStream libStream = new ZipInputStream(File.OpenRead(libPathName));

            libStream.Password = password;

            ZipEntry entry = null;

            bool retVal = true;

            int bufferSize = 4096; //4Kb
            byte[] Buffer = new byte[bufferSize];
            while ((entry = libStream.GetNextEntry()) != null)
            {
                // Entries with rooted paths, colons or dot-only segments are skipped; a name such
                // as ../x or C:/x would otherwise resolve outside destinationPath.
                if (!IsRelativeEntryName(entry.Name))
                    continue;

                string fileName = Path.GetFileName(entry.Name);
                string fileNameWithoutExt = Path.GetFileNameWithoutExtension(entry.Name);
                string dataDir = Path.GetDirectoryName(entry.Name);

                string destPath = destinationPath + dataDir + System.IO.Path.DirectorySeparatorChar;

                if (!Directory.Exists(destPath))
                {
                    Directory.CreateDirectory(destPath);
                }

                // Directory entries have an empty file name, so their folder is created above and
                // nothing is written. For example, Filters/Atom/ only creates <dest>Filters/Atom.
                if (fileNameWithoutExt == "")
                    continue;

                string outputName = destPath + fileName;

                try
                {
                    FileStream fileStream = null;
                    try
                    {
                       fileStream = File.Create(outputName);
                    }
                    catch (PathTooLongException)
                    {
                        // Only this exception triggers the fallback. Other file-creation errors
                        // skip the entry through the outer catch.
                        fileStream = Win32File.OpenWrite(outputName);
                    }
                    while (true)
                    {
                        bufferSize = libStream.Read(Buffer, 0, Buffer.Length);
                        if (bufferSize > 0)
                        {
                            fileStream.Write(Buffer, 0, bufferSize);
                        }
                        else
                        {
                            break;
                        }
                    }

                    fileStream.Close();
                }
                catch (Exception)
                {
                }
            }
            libStream.Close();

            return retVal;
        }


        /// <summary>
        /// Returns all entries into a zip file
        /// </summary>
        public static List<string> GetEntriesInZip(string libPathName, string baseEntryName)
        {
            // This overload reads the archive without a password.
            return GetEntriesInZip(libPathName, baseEntryName, String.Empty);
        }

        public static List<string> GetEntriesInZip(string libPathName, string baseEntryName, string password)
        {
            // Lists the full names of file entries, skipping directory entries, whose file name is
            // empty. Any exception stops the scan and returns the names collected so far, which is
            // an empty list when the file cannot be opened.
            List<string> lst = new List<string>();


            FileStream fs = null;
            ZipInputStream libStream = null;
            try
            {
                fs = File.OpenRead(libPathName);
                libStream = new ZipInputStream(fs);
                libStream.Password = password;

                ZipEntry entry = null;
                while ((entry = libStream.GetNextEntry()) != null)
                {
                    string fileName = Path.GetFileName(entry.Name);
                    if (fileName != string.Empty)
                    {
                        lst.Add(entry.Name);
                    }
                }
            }
            catch (Exception)
            {
                //do nothing , the list is empty
            }
            finally
            {
                if (fs != null)
                {
                    fs.Dispose();
                    fs.Close();
                    fs = null;
                }
                if (libStream != null)
                {
                    // Disposed although fs has already been disposed, which it tolerates.
                    libStream.Dispose();
                    libStream = null;
                }
            }
            return lst;
        }


        public static List<string> GetEntriesInZipStartWith(string libPathName, string startWith)
        {
            return GetEntriesInZipStartWith(libPathName, startWith, false);
        }

        public static List<string> GetEntriesInZipStartWith(string libPathName, string startWith, bool trasformResultUpperCase)
        {
            List<string> lst = new List<string>();
            // Prefix matching ignores case, because both the prefix and each entry name are
            // lower-cased before StartsWith. An empty prefix lists every file entry, which
            // RenameEntry uses together with upper-case output. Directory entries are skipped, and
            // an exception returns the partial list.
            startWith = startWith.ToLowerInvariant();

            ZipInputStream libStream = null;
            FileStream fs = null;
            try
            {
                fs = File.OpenRead(libPathName);
                libStream = new ZipInputStream(fs);


                ZipEntry entry = null;
                while ((entry = libStream.GetNextEntry()) != null)
                {
                    string fileName = Path.GetFileName(entry.Name).ToLowerInvariant();
                    if (!string.IsNullOrEmpty(fileName))
                    {
                        if (entry.Name.ToLowerInvariant().StartsWith(startWith))
                        {
                            if (trasformResultUpperCase == false)
                                lst.Add(entry.Name);
                            else
                                lst.Add(entry.Name.ToUpperInvariant());

                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                if (fs != null)
                {
                    fs.Close();
                    fs.Dispose();
                    fs = null;
                }
                if (libStream != null)
                {
                    libStream.Dispose();
                    ((System.IO.Stream)libStream).Dispose();
                    libStream = null;
                }
            }
            return lst;
        }


        /// <summary>
        /// Returns true only when the file exists, passes the permission check, contains the old
        /// name and does not contain the new one. Every exception is caught and gives false.
        /// </summary>
        public static bool RenameEntry(string pathZip, string oldFullPathEntryName, string newFullPathEntryName)
        {

            try
            {
                //check input
                if (!File.Exists(pathZip)) return false;

                //wi7 filesecurity
                if (!FileSystemPermissions.checkAndSetFileWritingAttributes(pathZip)) return false;

                //Check that the oldName exists and new doesn't 
                List<string> lst = ZipLibraryElementCreator.GetEntriesInZipStartWith(pathZip, "", true);
                // The check compares the full entry names against every entry name in upper case,
                // and it refuses when the new name already exists.
                if (lst.Contains(oldFullPathEntryName.ToUpperInvariant()) && !lst.Contains(newFullPathEntryName.ToUpperInvariant()))
                {
                    // The rename copies the entry's bytes into memory, deletes the old entry and
                    // writes the bytes under the new name. The archive calls use the names exactly
                    // as passed, while the existence check above ignores case.
                    ZipArchive arch = new ZipArchive(pathZip, FileAccess.ReadWrite);
                    Stream oldE = arch[oldFullPathEntryName];
                    byte[] buffer = new byte[oldE.Length]; //buffer temporaneo per dati
                    oldE.Read(buffer, 0, buffer.Length);

                    arch.Delete(oldFullPathEntryName);

                    arch[newFullPathEntryName].Write(buffer, 0, buffer.Length);

                    arch.Close();
                    arch = null;
                    return true;
                }
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// Estraggo il file indicato nella cartella destinationFolder mantenendo la sua gerarchia (se la password è valida)
        /// </summary>
        /// <param name="libPathName"></param>
        /// <param name="destinationFolder"></param>
        /// <param name="password"></param>
        public static bool UnzipLibraryElement(string libPathName, string entryName, string destinationFolder, EntryType type, string password)
        {
            //WIN7
            //Controllo permessi di scrittura su sourceLibPath e destinationLibPath:
            if (!FileSystemPermissions.checkAndSetFileWritingAttributes(libPathName))
            {
                return false;
            }

            // entryName is used as the last path segment as given, so it must include the .zip
            // extension: Lp.zip in library Filters.zip with type Atom looks up
            // Filters/Atom/Lp.zip. A missing entry extracts nothing and still returns true.
            string libraryName = Path.GetFileNameWithoutExtension(libPathName);
            string folderPrefix = libraryName + "/" + type.ToString() + "/" + entryName;

            FileStream fs = new FileStream(libPathName, FileMode.Open);
            ZipFile zf = null;
            ZipEntry entry = null;
            ZipInputStream libStream = null;

            try
            {
                zf = new ZipFile(fs);
                entry = zf.GetEntry(folderPrefix);
                if (entry != null)
                {
                    libStream = new ZipInputStream(zf.GetInputStream(entry.ZipFileIndex));
                    // The nested element zip is decrypted with password. Read errors such as a
                    // wrong password reach the outer catch, which returns false.
                    libStream.Password = password;

                    ZipEntry file = null;
                    while ((file = libStream.GetNextEntry()) != null)
                    {
                        if (!IsRelativeEntryName(file.Name))
                            continue;

                        string fileName = Path.GetFileName(file.Name);
                        string entryNameWithoutExt = Path.GetFileNameWithoutExtension(entryName);
                        string fileParentFolder = string.Empty;
                        // Without a password, the nested files keep their own folders directly
                        // under destinationFolder. With a password, they go under an extra folder
                        // named after the element: src/a.c inside Lp.zip goes to <dest>src without
                        // a password and to <dest>Lp/src with one.
                        if (string.IsNullOrEmpty(password))
                            fileParentFolder = Path.GetDirectoryName(file.Name);
                        else
                        {
                            fileParentFolder = entryNameWithoutExt + System.IO.Path.DirectorySeparatorChar + Path.GetDirectoryName(file.Name);
                        }
                        string destPath = destinationFolder + fileParentFolder + System.IO.Path.DirectorySeparatorChar;

                        if (!Directory.Exists(destPath))
                        {
                            Directory.CreateDirectory(destPath);
                        }

                        if (string.IsNullOrEmpty(fileName))
                            continue;

                        string outputName = destPath + fileName;

                        int bufferSize = 4096; //4Kb
                        byte[] Buffer = new byte[bufferSize];

                        try
                        {
                            FileStream fileStream = File.Create(outputName);
                            while (true)
                            {
                                bufferSize = libStream.Read(Buffer, 0, Buffer.Length);
                                if (bufferSize > 0)
                                {
                                    fileStream.Write(Buffer, 0, bufferSize);
                                }
                                else
                                {
                                    break;
                                }
                            }

                            // A failure writing one file is ignored, so the remaining files are
                            // still extracted.
                            fileStream.Close();
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
            catch //bad passwd
            {
                return false;
            }
            finally
            {
                if (zf != null)
                    zf.Close();
                if (fs != null)
                {
                    fs.Close();
                    fs.Dispose();
                }
                if (libStream != null)
                {
                    libStream.Close();
                    libStream.Dispose();
                }


            }
            return true;
        }

        /// <summary>
        /// Rejects names that are rooted, contain a colon, or have a segment made only of two or
        /// more dots after trimming spaces; both slash kinds are treated as separators. So ../a.c,
        /// x/ .. /y and C:/a are rejected, while ./a.c, a..b.c and .hidden are accepted. A null or
        /// empty name is accepted.
        /// </summary>
        private static bool IsRelativeEntryName(string name)
        {
            if (string.IsNullOrEmpty(name))
                return true;
            if (Path.IsPathRooted(name) || name.IndexOf(':') >= 0)
                return false;
            foreach (string part in name.Split('/', '\\'))
            {
                string trimmed = part.Trim();
                if (trimmed.Length >= 2 && trimmed.Trim('.').Length == 0)
                    return false;
            }
            return true;
        }

        public static bool CreateZipFromFolder(string basePath, string prefixBasePathToRemove, string newLibPathFile, string password)
        {
            // Packs every file below basePath, recursively, into a new archive at newLibPathFile,
            // replacing any existing file. The file list is taken once before any file is
            // processed. With the temp path as prefix, <temp>Filters\Atom\Lp.zip becomes the entry
            // Filters/Atom/Lp.zip.
            string[] fileList = System.IO.Directory.GetFiles(basePath, "*.*", System.IO.SearchOption.AllDirectories);
            Crc32 crc32 = new Crc32();

            try
            {
                // The destination folder is created when missing. Errors here are ignored and show
                // up instead when File.Create opens the output.
                string path = Path.GetDirectoryName(newLibPathFile);
                if (!string.IsNullOrEmpty(path))
                {
                    if (!Directory.Exists(path))
                    {
                        Directory.CreateDirectory(path);
                    }
                }
            }
            catch (Exception)
            {
            }

            ZipOutputStream newLibStream = new ZipOutputStream(File.Create(newLibPathFile));

            if (!string.IsNullOrEmpty(password))
                newLibStream.Password = password;

            // Level 6 on SharpZipLib's 0 to 9 compression scale. A null or empty password leaves
            // the entries unencrypted.
            newLibStream.SetLevel(6);

            string zipEntryFileName = string.Empty;
            foreach (string filePath in fileList)
            {
                string ext = System.IO.Path.GetExtension(filePath);
                // Files whose extension starts with .bak are deleted from the source folder
                // instead of being packed, after any read-only flag is cleared.
                if (ext.StartsWith("bak") || ext.StartsWith(".bak"))
                {
                    FileSystemPermissions.MakeFileWritable_ByRemovingReadOnlyFlag(filePath);
                    File.Delete(filePath);
                    continue;
                }

                FileStream fisLibElemFile = File.OpenRead(filePath);
                byte[] dataLibElemFile = new byte[fisLibElemFile.Length];
                fisLibElemFile.Read(dataLibElemFile, 0, dataLibElemFile.Length);

                // string.Replace removes every occurrence of the prefix in the path, not only the
                // leading one. An empty prefix keeps the full path as the entry name.
                if (prefixBasePathToRemove != string.Empty)
                    zipEntryFileName = filePath.Replace(prefixBasePathToRemove, "");
                else
                    zipEntryFileName = filePath;
                zipEntryFileName = zipEntryFileName.Replace('\\', '/');

                ZipEntry libElemEntry = new ZipEntry(zipEntryFileName);

                // Each entry gets the current time, the file's length and a CRC-32 computed over
                // the whole file before PutNextEntry. The shared Crc32 instance is reset for each
                // file.
                libElemEntry.DateTime = DateTime.Now;
                libElemEntry.Size = fisLibElemFile.Length;

                fisLibElemFile.Close();

                crc32.Reset();
                crc32.Update(dataLibElemFile);
                libElemEntry.Crc = crc32.Value;

                newLibStream.PutNextEntry(libElemEntry);
                newLibStream.Write(dataLibElemFile, 0, dataLibElemFile.Length);
            }

            // Finish writes the zip's central directory. True is returned whenever the method
            // completes; read and write errors propagate as exceptions.
            newLibStream.Finish();
            newLibStream.Close();
            newLibStream.Dispose();

            return true;
        }

        public static bool SaveXML(IXMLNode xmlStructure, string fileName)
        {
            // Creates or overwrites fileName and writes the XML as UTF-16, indented by 4 with CRLF
            // line ends. The StreamWriter writes the UTF-16 byte-order mark first, which
            // GetXMLFileFromZip later strips.
            FileStream stream = new FileStream(fileName, FileMode.Create);

            if (stream != null)
            {
                xmlStructure.OutputEncoding = "UTF-16";
                Encoding textEncoding = System.Text.Encoding.GetEncoding("UTF-16");
                StreamWriter writer = null;

                writer = new StreamWriter(stream, textEncoding);

                StringBuilder str = new StringBuilder();
                IXMLCustomFormatter formatter = new XMLIndentedFormatter(4, "\r\n");
                formatter.createString(xmlStructure, str);
                // Write and close errors are swallowed, and true is returned either way, so the
                // result does not show whether the file was written.
                try
                {
                    writer.Write(str.ToString());
                }
                catch (Exception)
                {
                }
                try
                {
                    if (writer != null)
                        writer.Close();


                    if (stream != null)
                        stream.Close();

                }
                catch (Exception)
                {
                }
            }

            return true;
        }
    }
}
