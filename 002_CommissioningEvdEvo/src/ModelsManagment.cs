using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml;
namespace CommissioningEvdEvo
{
    /// <summary>
    /// Clase para gestionar los distintos modelos disponibles
    /// </summary>
    public class ModelsManagment
    {
        /// <summary>
        /// Estructura de datos para almacenar los modelos
        /// </summary>
        public struct ModelObject
        {
            /// <summary>
            /// Array index
            /// </summary>
            public int Index;
            /// <summary>
            /// Identificador del modelo
            /// </summary>
            public string ID;
            /// <summary>
            /// Descripcion del modelo
            /// </summary>
            public string Description;

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="index">Array index</param>
            /// <param name="id">Identificador del modelo</param>
            /// <param name="description">Descripcion</param>
            public ModelObject(int index, string id, string description)
            {
                Index = index;
                ID = id;
                Description = description;
            }
        }
        /// <summary>
        /// comparador de los modelos
        /// </summary>
        private class ModelComparer : IEqualityComparer<string>
        {
            #region IEqualityComparer<string> Members

            public bool Equals(string x, string y)
            {
                // Names are matched case-insensitively, so template files differing only in case
                // count as the same model.
                return x.ToUpper() == y.ToUpper();
            }
            public int GetHashCode(string obj)
            {
                return obj.ToUpper().GetHashCode();
            }
            #endregion
        }
        /// <summary>
        /// Modelos plantilla (los que existen fisicamente en el sistema)
        /// </summary>
        private Dictionary<string, string> availableModelTemplates;
        /// <summary>
        /// Modelos plantilla personalizados(los que existen fisicamente en el sistema)
        /// </summary>
        private Dictionary<string, string> availableCustomModelTemplates;
        /// <summary>
        /// Lista de familias
        /// </summary>
        private Dictionary<int, ModelObject> families;
        /// <summary>
        /// Lista de clases
        /// </summary>
        private Dictionary<int, ModelObject> classes;
        /// <summary>
        /// Lista de firmwares
        /// </summary>
        private Dictionary<int, ModelObject> firmwares;
        /// <summary>
        /// Indientificador visual de custom
        /// </summary>
        private int customIndex = -1;
        /// <summary>
        /// Relacion del indice de la familia y el indice de clase dentro de las disponibles (si no existe clase disponible para dicha familia)
        /// </summary>
        private Dictionary<int, int> classIndexes;
        /// <summary>
        /// Relacion del indice de la familia y de la clase con la lista para cargar en formulario
        /// </summary>
        private Dictionary<int, int> firmwareIndexes;
        /// <summary>
        /// Archivo de configuración de modelos
        /// </summary>
        private string cfgFile = "";
        /// <summary>
        /// Ruta de plantillas
        /// </summary>
        private string txtBasePath = "";
        /// <summary>
        /// Ruta alternativa de plantillas
        /// </summary>
        private string customTxtBasePath = "";
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="cfgFile">archivo de configuración de modelos</param>
        /// <param name="txtBasePath">ruta de plantillas</param>
        /// <param name="customTxtBasePath">ruta alternativa de plantillas</param>
        public ModelsManagment(string cfgFile, string txtBasePath, string customTxtBasePath)
        {
            // Families and classes come from the config once; templates can be reloaded later
            // through Update.
            this.cfgFile = cfgFile;
            this.txtBasePath = txtBasePath;
            this.customTxtBasePath = customTxtBasePath;
            UpdateClassesAndFamilies(cfgFile);
            UpdateTemplates(txtBasePath, customTxtBasePath);
        }
        /// <summary>
        /// Carga de platillas
        /// </summary>
        /// <param name="basePath">ruta principal de plantillas</param>
        /// <param name="customBasePath">ruta alternativa de plantillas</param>
        private void LoadTemplates(string basePath, string customBasePath)
        {
            // GetFiles throws if the main template folder is missing; only the custom folder is
            // created on demand. Two files whose names differ only in case make Add throw.
            foreach (string file in Directory.GetFiles(basePath, "*.hex"))
            {
                availableModelTemplates.Add(Path.GetFileNameWithoutExtension(file), file);
            }
            if (Directory.Exists(customBasePath))
            {
                foreach (string file in Directory.GetFiles(customBasePath, "*.hex"))
                {
                    availableCustomModelTemplates.Add(Path.GetFileNameWithoutExtension(file), file);
                }
            }
            else Directory.CreateDirectory(customBasePath);
            
        }
        /// <summary>
        /// Carga de modelos
        /// </summary>
        /// <param name="filename">nombre del archivo de configuración</param>
        private void LoadModelCfgFile(string filename)
        {
            Common.Cfg config = new Common.Cfg(filename);
            int index = 0;
            foreach (XmlNode node in config.GetList("EvdEvo/Models/Families"))
            {
                // Dictionary keys are consecutive from 0 in config order, which is what the range
                // checks against Count rely on. A missing name or description attribute throws.
                families.Add(
                    index,
                    new ModelObject(index++, node.Attributes["name"].Value, node.Attributes["description"].Value)
                    );
            }
            index = 0;
            foreach (XmlNode node in config.GetList("EvdEvo/Models/Classes"))
            {
                classes.Add(
                    index,
                    new ModelObject(index++, node.Attributes["name"].Value, node.Attributes["description"].Value)
                    );
            }
        }
        /// <summary>
        /// Actualizar familias y clases desde el archivo de config
        /// </summary>
        /// <param name="cfgFile">ruta al archivo cfg</param>
        private void UpdateClassesAndFamilies(string cfgFile)
        {
            families = new Dictionary<int, ModelObject>();
            classes = new Dictionary<int, ModelObject>();

            LoadModelCfgFile(cfgFile);
        }
        /// <summary>
        /// Actualizar modelos desde la carpeta de plantillas
        /// </summary>
        /// <param name="txtBasePath">Ruta de las plantillas</param>
        /// <param name="customTxtBasePath">Ruta alternativa de las plantillas</param>
        private void UpdateTemplates(string txtBasePath, string customTxtBasePath)
        {
            // Both maps are rebuilt from disk, so templates that were deleted disappear after an
            // update.
            availableModelTemplates = new Dictionary<string, string>(new ModelComparer());
            availableCustomModelTemplates = new Dictionary<string, string>(new ModelComparer());
            
            LoadTemplates(txtBasePath, customTxtBasePath);
            // Release ids come only from standard templates, never from custom ones; they are
            // numbered in the order files are first seen.
            firmwares = new Dictionary<int, ModelObject>();
            int index = 0;
            List<string> aux = new List<string>();
            string id;
            foreach (string filename in availableModelTemplates.Keys)
            {
                // The release id is the text after the first "_R" in the upper-cased name, e.g.
                // "ABCDX_R12" gives "12". Without "_R", IndexOf returns -1 and the id is the name
                // from its second character on.
                id = filename.ToUpper().Substring(filename.ToUpper().IndexOf("_R") + 2);
                // Several models of one release give a single entry.
                if (!aux.Contains(id))
                {
                    aux.Add(id);
                    firmwares.Add(
                        index,
                        new ModelObject(index++, id, T.Get("%COMMON.RELEASE%", "Release") + " " + id)
                        );
                }
            }
        }
        #region funciones de obtencion de modelos
        /// <summary>
        /// Obtener el fichero de un modelo
        /// </summary>
        /// <param name="modelName">nombre de modelo</param>
        /// <returns>ruta del fichero</returns>
        public string GetTxtFile(string modelName)
        {
            // Standard templates win over custom ones of the same name; an unknown name gives an
            // empty string rather than null.
            if (availableModelTemplates.ContainsKey(modelName))
            {
                return availableModelTemplates[modelName];
            }
            else if (availableCustomModelTemplates.ContainsKey(modelName))
            {
                return availableCustomModelTemplates[modelName];
            }
            return "";
        }
        /// <summary>
        /// Obtener las descripciones de las familias de modelo
        /// </summary>
        /// <returns>lista de descripciones</returns>
        public List<string> GetFamiliesDescriptions()
        {
            List<string> names = new List<string>();
            foreach (ModelObject model in families.Values)
            {
                names.Add(model.Description);
            }
            if (availableCustomModelTemplates.Count > 0)
            {
                // The custom entry is always last, one past the last family index; with no custom
                // templates, customIndex keeps its last value.
                customIndex = names.Count;
                names.Add(T.Get("%COMMON.CUSTOM%", "Custom"));
            }
            return names;
        }
        /// <summary>
        /// Obtener las descripciones de las clases por indice de familia
        /// </summary>
        /// <param name="familyIndex">indice de familia</param>
        /// <returns>lista de descripciones</returns>
        public List<string> GetClassesDescriptions(int familyIndex)
        {
            // Rebuilt on each call: it maps a position in the list shown to the user to the real
            // class index. Other methods read it, so this must run before them.
            classIndexes = new Dictionary<int, int>();
            List<string> names = new List<string>();
            if (familyIndex != customIndex)
            {
                int count = 0;
                foreach (ModelObject model in classes.Values)
                {
                    // Classes with no template in the family are left out, so list positions and
                    // class indexes can differ.
                    if (ExistModels(familyIndex, model.Index))
                    {
                        names.Add(model.Description);
                        classIndexes.Add(count, model.Index);
                        count++;
                    }
                }
            }
            return names;
        }
        /// <summary>
        /// Obtener las descripciones de los firmwares por indice de familia y clase
        /// </summary>
        /// <param name="familyIndex">indice de familia</param>
        /// <param name="classIndex">indice de clase</param>
        /// <returns>lista de descripciones</returns>
        public List<string> GetFirmwareDescriptions(int familyIndex, int classIndex)
        {
            // Same mapping as classIndexes, for releases filtered by family and class.
            firmwareIndexes = new Dictionary<int, int>();
            List<string> names = new List<string>();
            if (familyIndex != customIndex)
            {
                int count = 0;
                foreach (ModelObject model in firmwares.Values)
                {
                    if (ExistModels(familyIndex, classIndex, model.Index))
                    {
                        names.Add(model.Description);
                        firmwareIndexes.Add(count, model.Index);
                        count++;
                    }
                }
            }
            return names;
        }
        /// <summary>
        /// Obtener lista de modelos existentes
        /// </summary>
        /// <returns>lista de nombres de modelos</returns>
        public List<string> GetModels()
        {
            List<string> model = new List<string>();
            foreach (string filename in availableModelTemplates.Values)
            {
                model.Add(Path.GetFileNameWithoutExtension(filename).ToUpper());
            }
            return model;
        }
        /// <summary>
        /// Obtener lista de modelos existentes para la tripleta familia, clase y firmware indicadas
        /// </summary>
        /// <param name="familyIndex">Indice de familia</param>
        /// <param name="classIndex">indice de clase</param>
        /// <param name="firmwareIndex">indice de firmware</param>
        /// <returns>lista de modelos que cumplen las condiciones</returns>
        public List<string> GetModels(int familyIndex, int classIndex, int firmwareIndex)
        {
            // The incoming class is a list position translated through the last class list built,
            // if GetClassesDescriptions has run.
            if (classIndexes != null && classIndexes.ContainsKey(classIndex))
            {
                classIndex = classIndexes[classIndex];
            }
            string name;
            List<string> model = new List<string>();
            #region agregar normales
            if (familyIndex >= 0 && familyIndex < families.Count &&
                firmwareIndex >= 0 && firmwareIndex < firmwares.Count && familyIndex != customIndex)
            {
                string firmwareID;
                foreach (string filename in availableModelTemplates.Values)
                {
                    name = Path.GetFileNameWithoutExtension(filename);
                    firmwareID = name.ToUpper().Substring(name.ToUpper().IndexOf("_R") + 2);
                    // The family id must prefix the name in upper case, so family ids from the
                    // config must already be upper case to match. Class is not checked here.
                    if (name.ToUpper().StartsWith(families[familyIndex].ID) &&
                        firmwareID == firmwares[firmwareIndex].ID)
                    {
                        model.Add(name.ToUpper());
                    }
                }
            }
            else if (familyIndex == customIndex)
            {
                // For the custom entry, all custom templates are listed regardless of class and
                // release.
                foreach (string filename in availableCustomModelTemplates.Values)
                {
                    model.Add(Path.GetFileNameWithoutExtension(filename).ToUpper());
                }
            }
            #endregion
            return model;
        }
        /// <summary>
        /// Comprobar la existencia de algun modelo en la familia y clase indicada
        /// </summary>
        /// <param name="FamilyIndex">indice de familia</param>
        /// <param name="classIndex">indice de clase</param>
        /// <returns>true en caso afirmativo - false en caso negativo</returns>
        public bool ExistModels(int FamilyIndex, int classIndex)
        {
            if (classIndexes.ContainsKey(classIndex))
            {
                classIndex = classIndexes[classIndex];
            }
            string name;
            if (FamilyIndex >= 0 && FamilyIndex < families.Count &&
                classIndex >= 0 && classIndex < classes.Count && FamilyIndex != customIndex)
            {
                foreach (string filename in availableModelTemplates.Values)
                {
                    name = Path.GetFileNameWithoutExtension(filename);
                    // The class id is compared from the fifth character on, so model names are
                    // laid out as four characters of family then the class. A name shorter than
                    // four characters throws.
                    if (name.ToUpper().StartsWith(families[FamilyIndex].ID) &&
                        name.ToUpper().Substring(4).StartsWith(classes[classIndex].ID.ToUpper()))
                    {
                        return true;
                    }
                }
            }
            else if (FamilyIndex == customIndex)
            {
                return availableCustomModelTemplates.Count > 0;
            }
            return false;
        }
        /// <summary>
        /// Comprobar la existencia de algun modelo en la familia, clase y firmware indicadas
        /// </summary>
        /// <param name="FamilyIndex">indice de familia</param>
        /// <param name="classIndex">indice de clase</param>
        /// <param name="firmwareIndex">indice de firmware</param>
        /// <returns>true en caso afirmativo - false en caso negativo</returns>
        public bool ExistModels(int FamilyIndex, int classIndex, int firmwareIndex)
        {
            // The class index is translated but not used below; the match depends on family and
            // release only.
            if (classIndexes.ContainsKey(classIndex))
            {
                classIndex = classIndexes[classIndex];
            }
            string name;
            string firmwareID;
            if (FamilyIndex >= 0 && FamilyIndex < families.Count &&
                firmwareIndex >= 0 && firmwareIndex < firmwares.Count && FamilyIndex != customIndex)
            {
                foreach (string filename in availableModelTemplates.Values)
                {
                    name = Path.GetFileNameWithoutExtension(filename);
                    firmwareID = name.ToUpper().Substring(name.ToUpper().IndexOf("_R") + 2);
                    if (name.ToUpper().StartsWith(families[FamilyIndex].ID) &&
                        firmwareID == firmwares[firmwareIndex].ID)
                    {
                        return true;
                    }
                }
            }
            else if (FamilyIndex == customIndex)
            {
                return availableCustomModelTemplates.Count > 0;
            }
            return false;
        }
        #endregion
        #region dynamic Data Form (targets) functions
        /// <summary>
        /// Actualizar listado de modelos
        /// </summary>
        public void Update() 
        {
            UpdateTemplates(txtBasePath, customTxtBasePath);
        }
        /// <summary>
        /// Obtener el indice de familia a partir del nombre del modelo
        /// </summary>
        /// <param name="modelName">nombre del modelo</param>
        /// <returns>indice de familia</returns>
        public int GetFamilyIndex(string modelName) 
        {
            if (modelName == "") return -1;
            if (availableCustomModelTemplates.ContainsKey(modelName))
            {
                return customIndex;
            }
            // Assumes a family id of exactly four characters; names shorter than four characters
            // throw. Custom names are resolved earlier and skip this.
            string fID = modelName.Substring(0, 4);
            foreach (ModelObject obj in families.Values)
            {
                if (obj.ID == fID)
                {
                    return obj.Index;
                }
            }
            // An unknown family falls back to index 0, unlike an empty name, which gives -1.
            return 0;
        }
        /// <summary>
        /// Obtener el indice de clase a partir del nombre del modelo y el indice de familia
        /// </summary>
        /// <param name="modelName">nombre del modelo</param>
        /// <param name="familyIndex">indice de familia</param>
        /// <returns>indice de clase</returns>
        public int GetClassIndex(string modelName, int familyIndex) 
        {
            if (modelName == "") return -1;
            // Reads the class id from the fifth character only, so class ids are single
            // characters.
            string cID = modelName.Substring(4, 1);
            foreach (ModelObject obj in classes.Values)
            {
                if (obj.ID == cID)
                {
                    // Rebuilds classIndexes for this family, which changes how later calls
                    // translate class positions.
                    GetClassesDescriptions(familyIndex);//Mapea el array de indices
                    int i = 0;
                    foreach (int index in classIndexes.Values)
                    {
                        if (obj.Index == index)
                        {
                            return i;
                        }
                        i++;
                    }
                }
            }
            // Returns the list position, not the raw class index; unknown gives 0.
            return 0;
        }
        /// <summary>
        /// Obtener el indice del firmware a partir del nombre del modelo, 
        /// el indice de familia y la clase
        /// </summary>
        /// <param name="modelName">nombre del modelo</param>
        /// <param name="familyIndex">indice de familia</param>
        /// <param name="classIndex">indice de la clase</param>
        /// <returns>indice de firwmare</returns>
        public int GetFirmwareIndex(string modelName, int familyIndex, int classIndex) 
        {
            if (modelName == "") 
                return -1;
            // Release id worked out the same way as in UpdateTemplates, so both must stay in step.
            string fID = modelName.ToUpper().Substring(modelName.ToUpper().IndexOf("_R") + 2);
            foreach (ModelObject obj in firmwares.Values)
            {
                if (obj.ID == fID)
                {
                    // Also rebuilds firmwareIndexes; the result is a position in the filtered
                    // release list, -1 if not found.
                    GetFirmwareDescriptions(familyIndex, classIndex);
                    int index = 0;
                    foreach (int i in firmwareIndexes.Values)
                    {
                        if (obj.Index == i)
                        {
                            return index;
                        }
                        index++;
                    }
                }
            }
            return -1;
        }
        /// <summary>
        /// Obtener el indice del modelo a partir del indice de familia, clase y firmware
        /// </summary>
        /// <param name="modelName">nombre del modelo</param>
        /// <param name="family">indice de familia</param>
        /// <param name="class">indice de la clase</param>
        /// <param name="firmware">indice de firmware</param>
        /// <returns>indice del modelo</returns>
        public int GetModelIndex(string modelName, int family, int @class, int firmware)
        {
            int index = 0;
            // The comparison is case-sensitive against the upper-cased names GetModels returns, so
            // modelName must be upper case to be found.
            foreach (string modelName2 in GetModels(family, @class, firmware))
            {
                if (modelName2 == modelName) 
                {
                    return index;    
                }
                index++;
            }
            // Falls back to the first model instead of failing.
            return 0;//Asumiendo el error - mejor asesorar de cambiar a modelo por defecto que bloquear
        }
        /// <summary>
        /// Comprobar si un modelo existe
        /// </summary>
        /// <param name="model">nombre del modelo</param>
        /// <returns>true si es válido - false si no es válido</returns>
        public bool IsValidModel(string model)
        {
            if (availableModelTemplates.ContainsKey(model))
            {
                return true;
            }
            else if (availableCustomModelTemplates.ContainsKey(model))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Importar un fichero de modelo personalizado
        /// </summary>
        /// <param name="filename">nombre con ruta del fichero</param>
        /// <returns>true en caso de éxito - false en caso negativo</returns>
        public bool ImportCustomModel(string filename)
        {
            bool result = true;
            if (!Directory.Exists(customTxtBasePath))
            {
                Directory.CreateDirectory(customTxtBasePath);
            }
            // Only the file name is kept, so an import replaces a custom template of the same
            // name.
            bool fileExist = File.Exists(Path.Combine(customTxtBasePath, Path.GetFileName(filename)));
            bool overWrite = false;
            if (fileExist)
            {
                overWrite = MessageBox.Show(T.Get("%FILEMANAGEMENT.OVERWRITE%", "File already exist. Overwrite?"), Path.GetFileName(filename), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
            }
            string dest = Path.Combine(customTxtBasePath, Path.GetFileName(filename));
            if (fileExist)
            {
                if (overWrite)
                {
                    File.Delete(dest);
                }
            }
            // With an existing file and a "No" answer nothing is moved and result stays true, so
            // Update still runs.
            if(!fileExist || (fileExist && overWrite != false))
            {
                try
                {
                    // Move, not copy: the source file is gone after a successful import. The
                    // existing file was already deleted before this point, so if the move fails it
                    // is lost.
                    File.Move(filename, dest);
                }
                catch (Exception)
                {
                    result = false;
                }
            }
            // Reloads templates so the imported model shows up; a failed move skips the reload.
            if (result) Update();
            return result;
        }
        #endregion
    }
}
