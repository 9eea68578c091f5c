using System;
using System.Collections.Generic;
using System.Linq;
using CommissioningCommon;
using System.IO;
using System.Windows.Forms;

namespace CommissioningIR33
{
    /// <summary>
    /// Keeps lookup tables of device models built from template files: a family ID and a class ID
    /// are read from fixed positions in each template file name. PJEZ's three levels (family, class,
    /// model) over IR33's .txt templates, the families and classes read from the plug-in's settings
    /// file (IR33.XML).
    /// </summary>
    public class ModelsManagment
    {
        #region Variabili Private
        // Dizionario file per la scelta, K=nome dispositivo V=percorso del file .txt
        private Dictionary<string, string> availableModelTemplates;
        // Dizionario file per la scelta applicazioni custom, K=nome dispositivo V=percorso del file .txt
        private Dictionary<string, string> availableCustomModelTemplates;

        // Dizionario delle Famiglie
        private Dictionary<Int32, ModelObject> families;
        // Dizionario delle Classi
        private Dictionary<Int32, ModelObject> classes;
        // Dizionario degli Indici delle classi
        private Dictionary<Int32, Int32> classIndexes;

        // Indice della famiglia dei device custom
        private Int32 customIndex = -1;

        // Percorso file Template
        private string txtBasePath = "";
        // Percorso file Template Custom
        private string customTxtBasePath = "";
        #endregion

        #region Costruttori
        /// <summary>
        /// Costruttore della classe
        /// </summary>
        /// <param name="cfgFile">the settings file with Models/Families and Models/Classes</param>
        /// <param name="txtBasePath"></param>
        /// <param name="customTxtBasePath"></param>
        public ModelsManagment(string cfgFile, string txtBasePath, string customTxtBasePath)
        {
            this.txtBasePath = txtBasePath;
            this.customTxtBasePath = customTxtBasePath;
            this.UpdateClassesAndFamilies(new SettingsManager(cfgFile));
            this.UpdateTemplates(txtBasePath, customTxtBasePath);
        }
        #endregion

        #region Funzioni Private

        /// <summary>
        /// Funzione privata di caricamento file Template
        /// </summary>
        /// <param name="basePath"></param>
        /// <param name="customBasePath"></param>
        private void LoadTemplates(string basePath, string customBasePath)
        {
            // File di default
            foreach (string file in Directory.GetFiles(basePath, "*.txt"))
            {
                // Add throws on a duplicate name; the comparer makes names that differ only in
                // case count as duplicates.
                availableModelTemplates.Add(Path.GetFileNameWithoutExtension(file), file);
            }

            if (Directory.Exists(customBasePath))
            {
                // File personalizzati
                foreach (string file in Directory.GetFiles(customBasePath, "*.txt"))
                {
                    availableCustomModelTemplates.Add(Path.GetFileNameWithoutExtension(file), file);
                }
            }
            else
            {   // Creo la cartella
                // An empty custom folder is created here so that a later import has a destination.
                Directory.CreateDirectory(customBasePath);
            }
        }

        /// <summary>
        /// Funzione privata per l'aggiornamento Classi e Famiglie
        /// </summary>
        /// <param name="settings"></param>
        private void UpdateClassesAndFamilies(SettingsManager settings)
        {
            // Famiglie
            this.families = new Dictionary<int, ModelObject>();
            Int32 i = 0;
            foreach (SettingsManager.Family family in settings.ModelFamilies.Values)
            {
                // The post-increment gives the key and the Index the same value: for the first
                // family both are 0, and i becomes 1.
                this.families.Add(i, new ModelObject(i++, family.Name, family.Description));
            }
            // Classi
            this.classes = new Dictionary<int, ModelObject>();
            i = 0;
            foreach (SettingsManager.Class _class in settings.ModelClasses.Values)
            {
                this.classes.Add(i, new ModelObject(i++, _class.Name, _class.Description));
            }
        }

        /// <summary>
        /// Funzione privata di aggiornamento file Template
        /// </summary>
        /// <param name="txtBasePath"></param>
        /// <param name="customTxtBasePath"></param>
        private void UpdateTemplates(string txtBasePath, string customTxtBasePath)
        {
            // Modelli
            this.availableModelTemplates = new Dictionary<string, string>(new ModelComparer());
            // Case-insensitive keys let a lookup with "abcd" find a file named "ABCD.txt".
            this.availableCustomModelTemplates = new Dictionary<string, string>(new ModelComparer());
            this.LoadTemplates(txtBasePath, customTxtBasePath);
        }
        #endregion

        #region Funzioni Pubbliche

        /// <summary>
        /// Funzione pubblica per restituire correttamente il percorso del file corretto
        /// </summary>
        /// <param name="modelName"></param>
        /// <returns></returns>
        public string GetTxtFile(string modelName)
        {
            // Standard templates win over a custom template with the same name.
            if (availableModelTemplates.ContainsKey(modelName))
            {
                return availableModelTemplates[modelName];
            }
            else if (availableCustomModelTemplates.ContainsKey(modelName))
            {
                return availableCustomModelTemplates[modelName];
            }
            else
            {
                // An empty string means the model has no template file.
                return "";
            }
        }

        /// <summary>
        /// Funzione pubblica per la lista delle famiglie disponibili
        /// </summary>
        /// <returns></returns>
        public List<String> GetFamiliesDescriptions()
        {
            List<String> temp = new List<string>();
            foreach (ModelObject mo in this.families.Values)
            {
                temp.Add(mo.Description);
            }

            // Famiglia Personalizzata
            if (this.availableCustomModelTemplates.Count > 0)
            {
                // The custom entry always goes after the configured families, so its index equals
                // the family count. It stays -1 until this method has run with at least one custom
                // template.
                this.customIndex = temp.Count;
                temp.Add(T.Get("%COMMON.CUSTOM%", "Custom"));
            }

            return temp;
        }

        /// <summary>
        /// Funzione pubblica per la lista delle classi per una certa famiglia disponibili
        /// In base a quanto definito nel XML
        /// </summary>
        /// <param name="familyIndex">Indice della famiglia</param>
        /// <returns></returns>
        public List<String> GetClassesDescriptions(Int32 familyIndex)
        {
            // This rebuilds the map from list position to class index. GetModels and ExistModels
            // read it later, so it always reflects the last family requested.
            this.classIndexes = new Dictionary<Int32, Int32>();
            List<String> temp = new List<string>();
            if (familyIndex != this.customIndex)
            {
                Int32 j = 0;
                foreach (ModelObject mo in this.classes.Values)
                {
                    // ExistModels is called while classIndexes is still being filled, so it can
                    // already translate the indexes added so far.
                    if (this.ExistModels(familyIndex, mo.Index))
                    {
                        temp.Add(mo.Description);
                        this.classIndexes.Add(j, mo.Index);
                        j++;
                    }
                }
            }
            return temp;
        }

        /// <summary>
        /// Funzione pubblica restituisce gli indici corrispondenti a una lista di modelli
        /// </summary>
        /// <returns></returns>
        public List<string> GetModels()
        {
            List<string> temp = new List<string>();

            foreach (string model in availableModelTemplates.Values)
            {
                // Names are upper-cased so that they match the entries returned by
                // GetModels(family, class).
                temp.Add(Path.GetFileNameWithoutExtension(model).ToUpper());
            }
            return temp;
        }

        /// <summary>
        /// Funzione pubblica restituisce gli indici corrispondenti a una lista di modelli
        /// relazionati agli indici di famiglia e classe
        /// </summary>
        /// <param name="familyIndex"></param>
        /// <param name="classIndex"></param>
        /// <returns></returns>
        public List<string> GetModels(Int32 familyIndex, Int32 classIndex)
        {
            // Riconvertisco l'indice corretto
            if (this.classIndexes != null && this.classIndexes.ContainsKey(classIndex))
            {
                // The class index is treated as a list position and translated when it is in the
                // map; otherwise it is used as a raw class index.
                classIndex = this.classIndexes[classIndex];
            }

            // Controllo anche per i file custom
            string name = "";
            List<string> temp = new List<string>();

            if (familyIndex >= 0 && familyIndex < this.families.Count &&
                classIndex >= 0 && classIndex < this.classes.Count &&
                familyIndex != this.customIndex)
            {
                foreach (string model in availableModelTemplates.Values)
                {
                    name = Path.GetFileNameWithoutExtension(model);
                    // The file name holds the family ID in its first four characters and the class
                    // ID from the fifth character on. In "ABCDX1", family "ABCD" and class "X"
                    // match. A name shorter than four characters makes Substring throw. The family
                    // ID is compared unchanged, so it must already be in upper case.
                    if (name.ToUpper().StartsWith(this.families[familyIndex].ID) &&
                        name.ToUpper().Substring(4).StartsWith(this.classes[classIndex].ID.ToUpper()))
                    {
                        temp.Add((name.ToUpper()));
                    }
                }
            }
            else if (familyIndex == this.customIndex)
            {
                foreach (string model in availableCustomModelTemplates.Values)
                {
                    temp.Add(Path.GetFileNameWithoutExtension(model).ToUpper());
                }
            }

            return temp;
        }

        /// <summary>
        /// Funzione pubblica per verificare l'esistenza di un Modello attraverso i suoi parametri di famiglia e classe
        /// </summary>
        /// <param name="FamilyIndex">Indice della famiglia</param>
        /// <param name="classIndex">Indice della classe</param>
        /// <returns></returns>
        public bool ExistModels(Int32 FamilyIndex, Int32 classIndex)
        {
            // Riconvertisco l'indice corretto
            if (this.classIndexes.ContainsKey(classIndex))
            {
                classIndex = this.classIndexes[classIndex];
            }

            string name = "";
            if (FamilyIndex >= 0 && FamilyIndex < this.families.Count &&
                classIndex >= 0 && classIndex < this.classes.Count &&
                FamilyIndex != this.customIndex)
            {
                foreach (string model in availableModelTemplates.Values)
                {
                    name = Path.GetFileNameWithoutExtension(model);
                    if (name.ToUpper().StartsWith(this.families[FamilyIndex].ID) &&
                        name.ToUpper().Substring(4).StartsWith(this.classes[classIndex].ID.ToUpper()))
                    {
                        return true;
                    }
                }
            }
            else if (FamilyIndex == this.customIndex)
            {
                // The custom family has no classes, so any class index matches when at least one
                // custom template exists.
                return this.availableCustomModelTemplates.Count > 0;
            }
            return false;
        }

        /// <summary>
        /// Funzione pubblica di aggiornamento template
        /// </summary>
        public void Update()
        {
            // The dictionaries are recreated, so removed files disappear and new ones are added.
            this.UpdateTemplates(this.txtBasePath, this.customTxtBasePath);
        }

        /// <summary>
        /// Funzione pubblica che restituisce l'indice della famiglia corrente per un dato Modello
        /// </summary>
        /// <param name="modelName"></param>
        /// <returns></returns>
        public int GetFamilyIndex(string modelName)
        {
            if (modelName != "")
            {
                if (availableCustomModelTemplates.ContainsKey(modelName))
                {
                    // A custom model returns customIndex, which is still -1 if
                    // GetFamiliesDescriptions has not run yet.
                    return customIndex;
                }

                // Default
                string fam1 = modelName.Substring(0, 4);
                foreach (ModelObject mo in families.Values)
                {
                    // The family ID is compared with the start of the four characters, so IDs
                    // shorter than four characters also match. An ID longer than four characters
                    // makes Substring throw.
                    if (mo.ID == fam1.Substring(0, mo.ID.Length))
                    {
                        return mo.Index;
                    }
                }

                // An unknown family falls back to the first family.
                return 0;
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// Funzione pubblica che restituisce l'indice della classe corrente per un dato Modello
        /// </summary>
        /// <param name="modelName"></param>
        /// <returns></returns>
        public int GetClassIndex(string modelName, int familyIndex)
        {
            if (modelName != "")
            {
                // Default
                string class1 = modelName.Substring(4, 1);
                foreach (ModelObject mo in classes.Values)
                {
                    if (mo.ID == class1)
                    {
                        // This rebuilds classIndexes for the family, so the result is a position
                        // in that family's class list.
                        this.GetClassesDescriptions(familyIndex);
                        Int32 i = 0;
                        foreach (Int32 j in this.classIndexes.Values)
                        {
                            if (mo.Index == j)
                            {
                                return i;
                            }
                            i++;
                        }
                    }
                }

                // If the class is not found, position 0 is returned; an empty name returns -1.
                return 0;
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// Funzione pubblica che restituisce l'indice del modello corrente per un dato Modello
        /// </summary>
        /// <param name="modelName"></param>
        /// <param name="family"></param>
        /// <param name="class"></param>
        /// <returns></returns>
        public int GetModelIndex(string modelName, int family, int @class)
        {
            Int32 i = 0;
            // The name is compared exactly with upper-cased entries, so modelName must already be
            // in upper case. A name that is not found gives 0.
            foreach (string s in GetModels(family, @class))
            {
                if (s == modelName)
                {
                    return i;
                }
                i++;
            }
            return 0;
        }

        /// <summary>
        /// Funzione pubblica controllo validità modello
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public bool IsValidModel(string model)
        {
            if (availableModelTemplates.ContainsKey(model))
            {
                return true;
            }
            if (availableCustomModelTemplates.ContainsKey(model))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Funzione pubblica di importazione Modelli custom
        /// </summary>
        /// <param name="filename">Percorso del file da importare</param>
        /// <returns>True se l'operazione è avvenuta correttamente</returns>
        public bool ImportCustomModel(string filename)
        {
            // Valore di return
            bool result = true;

            // Se non esiste creo il percorso fisico
            if (!Directory.Exists(this.customTxtBasePath))
            {
                Directory.CreateDirectory(this.customTxtBasePath);
            }

            // Controllo se esiste già il file
            bool exist = File.Exists(Path.Combine(this.customTxtBasePath, Path.GetFileName(filename)));

            bool overwrite = false;
            // Se esiste chiedo se vuole sovrascriverlo
            if (exist)
            {
                // The dialog title is the file name, so the user can see which file would be
                // replaced.
                overwrite = MessageBox.Show(T.Get("%FILEMANAGEMENT.OVERWRITE%", "File already exist. Overwrite?"), Path.GetFileName(filename), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
            }

            // Percorso destinazione del file
            string dest = Path.Combine(this.customTxtBasePath, Path.GetFileName(filename));
            if (exist)
            {
                // Cancello il file
                if (overwrite)
                {
                    // The target is deleted first because File.Move fails when the destination
                    // already exists.
                    File.Delete(dest);
                }
            }

            // Copio il file se non esiste o se esiste ed è richiesto di sovrascriverlo
            if (!exist || (exist && overwrite != false))
            {
                try
                {
                    // Move, not copy: on success the source file no longer exists at its old path.
                    File.Move(filename, dest);
                }
                catch (Exception)
                {
                    // Any failure is reported only through the return value, with no message to
                    // the user.
                    result = false;
                }
            }

            // Se correttamente aggiorno dizionario dei template
            if (result)
            {
                // A declined overwrite still returns true and triggers a reload.
                this.Update();
            }

            return result;
        }

        #endregion

        #region Classi di supporto

        /// <summary>
        /// Struttura per la gestione di famiglie/classi del dispositivo
        /// </summary>
        public struct ModelObject
        {
            /// <summary>
            /// Indice interno Famiglia/Classe
            /// </summary>
            public Int32 Index;
            /// <summary>
            /// Identificativo di Famiglia/Classe
            /// Se è una famiglia deve avere una assoluta corrispondenza con quelle usate
            /// per identificare i modelli .txt
            /// Se è una classe contiene un solo carattere
            /// </summary>
            public string ID;
            /// <summary>
            /// Descrizione di Famiglia/Classe
            /// </summary>
            public string Description;

            /// <summary>
            /// Costruttore della struttura
            /// </summary>
            /// <param name="index"></param>
            /// <param name="id"></param>
            /// <param name="description"></param>
            public ModelObject(Int32 index, string id, string description)
            {
                this.Index = index;
                this.ID = id;
                this.Description = description;
            }
        }

        /// <summary>
        /// Equality and hash both use upper-cased text, so the two always agree; a null key makes
        /// either of them throw.
        /// </summary>
        private class ModelComparer : IEqualityComparer<string>
        {
            public bool Equals(string x, string y)
            {
                return x.ToUpper() == y.ToUpper();
            }

            public int GetHashCode(string obj)
            {
                return obj.ToUpper().GetHashCode();
            }
        }
        #endregion

    }
}
