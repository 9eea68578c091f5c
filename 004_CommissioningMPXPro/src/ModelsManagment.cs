/*
 * Builds a three-level selection of family, class and firmware over model template text files, and
 * resolves a chosen model name to its file path. The constructor numbers families and classes in
 * the order the settings enumerate them. It then scans a standard folder and a custom folder for
 * .txt templates and derives the firmware list from the text after the first "_R" in each standard
 * name. Lists are meant to be filled in order, families then classes then firmware.
 * GetFamiliesDescriptions sets the position of the extra custom entry, and GetClassesDescriptions
 * builds the position-to-class map that GetModels and the ExistModels overloads read. Update and
 * ImportCustomModel rescan the folders but keep families and classes as they are.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;
using CommissioningCommon;
using File2CFHelper;
using MpxProUploadFW;
using System.IO;
using DriverMPXPro;


namespace CommissioningMPXPro
{
    public class ModelsManagment
    {
		/// <summary>
		/// Compares and hashes the upper-case forms of template names, so "abc" and "ABC" are the
		/// same key; a null name throws on ToUpper.
		/// </summary>
		private class ModelComparer : IEqualityComparer<string> 		
		{
			#region IEqualityComparer<string> Members

			public bool Equals(string x, string y)
			{
				return x.ToUpper() == y.ToUpper();
			}

			public int GetHashCode(string obj)
			{
				return obj.ToUpper().GetHashCode();
			}

			#endregion
		}

		/// <summary>
		/// Keys are file names without extension and values are full paths; GetTxtFile searches the
		/// standard set before the custom one.
		/// </summary>
		private Dictionary<string, string> availableModelTemplates = null;
		private Dictionary<string, string> availableCustomModelTemplates = null;

		/// <summary>
		/// Keyed by their own Index, counted from 0; template names start with the family ID, and
		/// the class ID is matched from the fifth character.
		/// </summary>
		private Dictionary<int, ModelObject> families = null;
		private Dictionary<int, ModelObject> classes = null;
		/// <summary>
		/// Filled only from standard templates, one entry per distinct text after "_R", numbered in
		/// the order first seen.
		/// </summary>
		private Dictionary<int, ModelObject> firmwares = null;
		private Dictionary<int, int> classIndexes = null; //used for filtering
		private Dictionary<int, int> firmwareIndexes = null; //used for filtering

		/// <summary>
		/// Stays -1 until GetFamiliesDescriptions finds custom templates, then holds the list
		/// position just after the last family, e.g. 3 with three families; Update does not reset
		/// it.
		/// </summary>
		private int customIndex = -1;
		private string txtBasePath = "";
		private string customTxtBasePath = "";

            public struct ModelObject
            {
                public int Index;
                public string ID;
                public string Description;
                public ModelObject(int index, string id, string description)
                {
                    this.Index = index;
                    this.ID = id;
                    this.Description = description;
                }
            }



		/// <summary>
		/// Families and classes must exist before UpdateTemplates, because later lookups index both
		/// sets.
		/// </summary>
		public ModelsManagment(SettingsManager settings, string txtBasePath, string customTxtBasePath)
		{
			this.txtBasePath = txtBasePath;
			this.customTxtBasePath = customTxtBasePath;

			UpdateClassesAndFamilies(settings);
			UpdateTemplates(txtBasePath, customTxtBasePath);
		}

		/// <summary>
		/// UpdateTemplates must create both dictionaries before this runs. A missing standard
		/// folder makes Directory.GetFiles throw, while a missing custom folder is created and
		/// leaves the custom set empty.
		/// </summary>
		private void LoadTemplates(string basePath, string customBasePath)
		{
			foreach (string file in Directory.GetFiles(basePath, "*.txt"))
			{
				availableModelTemplates.Add(Path.GetFileNameWithoutExtension(file), file);
			}

			if (Directory.Exists(customBasePath))
			{
				foreach (string file in Directory.GetFiles(customBasePath, "*.txt"))
				{
					availableCustomModelTemplates.Add(Path.GetFileNameWithoutExtension(file), file);
				}
			}
			else
			{
				Directory.CreateDirectory(customBasePath);
			}
		}

		/// <summary>
		/// Indexes follow the enumeration order of the settings dictionaries, so the same settings
		/// give the same numbering.
		/// </summary>
		private void UpdateClassesAndFamilies(SettingsManager settings)
		{

			families = new Dictionary<int, ModelObject>();
			classes = new Dictionary<int, ModelObject>();

			int i = 0;
			foreach (SettingsManager.Family fam in settings.ModelFamilies.Values)
			{
				families.Add(i, new ModelObject(i, fam.Name, fam.Description));
				i++;
			}

			i = 0;
			foreach (SettingsManager.Class c in settings.ModelClasses.Values)
			{
				classes.Add(i, new ModelObject(i, c.Name, c.Description));
				i++;
			}
		}

		/// <summary>
		/// Replaces both template sets and the firmware list; families, classes and customIndex are
		/// left untouched.
		/// </summary>
		private void UpdateTemplates(string txtBasePath, string customTxtBasePath)
		{
			availableModelTemplates = new Dictionary<string, string>(new ModelComparer());
			availableCustomModelTemplates = new Dictionary<string, string>(new ModelComparer());

			LoadTemplates(txtBasePath, customTxtBasePath);

			firmwares = new Dictionary<int, ModelObject>();
			int j = 0;
			List<string> alreadyAdded = new List<string>();
			string fwIndex;
			foreach (string model in availableModelTemplates.Keys)
			{
				// For "ABCDE_R21", IndexOf finds "_R" at 5 and the firmware ID becomes "21"; a
				// name without "_R" gives -1 + 2 = 1, so the ID is the whole name minus its first
				// character.
				fwIndex = model.ToUpper().Substring(model.ToUpper().IndexOf("_R") + 2);
				if (!alreadyAdded.Contains(fwIndex))
				{
					alreadyAdded.Add(fwIndex);
					firmwares.Add(j, new ModelObject(j, fwIndex, T.Get("%COMMON.RELEASE%", "Release") + " " + fwIndex));
					j++;
				}
			}
		}

		/// <summary>
		/// The lookup ignores letter case; a name found in both sets returns the standard path, and
		/// an unknown name returns an empty string.
		/// </summary>
		public string GetTxtFile(string modelName)
		{
			if (availableModelTemplates.ContainsKey(modelName))   //search in standard templates
			{
				return availableModelTemplates[modelName];
			}
			else if (availableCustomModelTemplates.ContainsKey(modelName))   //nothing found in Standard templates, search in custom templates
			{
				return availableCustomModelTemplates[modelName];
			}
			return "";
		}

		/// <summary>
		/// The custom entry is appended only when custom templates exist, and its position is
		/// stored for later comparisons.
		/// </summary>
		public List<string> GetFamiliesDescriptions()
		{
			List<string> items = new List<string>();

			foreach (ModelObject mo in families.Values)
				items.Add(mo.Description);

			if (availableCustomModelTemplates.Count > 0)
			{
				customIndex = items.Count;
				items.Add(T.Get("%COMMON.CUSTOM%", "Custom"));
			}

			return items;
		}

		/// <summary>
		/// Returns only the classes that have a standard template for the family, with the class of
		/// list position i stored as classIndexes[i]; the custom entry gets an empty list.
		/// </summary>
		public List<string> GetClassesDescriptions(int familyIndex)
		{
			classIndexes = new Dictionary<int, int>();

			List<string> items = new List<string>();

			if (familyIndex != customIndex)
			{
				int i = 0;
				foreach (ModelObject mo in classes.Values)
				{
					if (ExistModels(familyIndex, mo.Index))
					{
						items.Add(mo.Description);
						classIndexes.Add(i, mo.Index);
						i++;
					}
				}
			}

			return items;
		}

		/// <summary>
		/// ExistModels maps classIndex through classIndexes without a null check, so
		/// GetClassesDescriptions must have run first.
		/// </summary>
		public List<string> GetFirmwareDescriptions(int familyIndex, int classIndex)
		{
			firmwareIndexes = new Dictionary<int, int>();

			List<string> items = new List<string>();

			if (familyIndex != customIndex)
			{
				int i = 0;
				foreach (ModelObject mo in firmwares.Values)
				{
					if (ExistModels(familyIndex, classIndex, mo.Index))
					{
						items.Add(mo.Description);
						firmwareIndexes.Add(i, mo.Index);
						i++;
					}
				}
			}

			return items;
		}

		/// <summary>
		/// Returns the upper-case names of the standard templates only.
		/// </summary>
		public List<string> GetModels() 
		{
			List<string> files = new List<string>();

            foreach (string template in availableModelTemplates.Values)
			{
				files.Add(Path.GetFileNameWithoutExtension(template).ToUpper());
			}

			return files;
		}
		
		public List<string> GetModels(int familyIndex, int classIndex, int firmwareIndex)
		{
			// classIndex arrives as a position in the filtered class list and is mapped back to
			// the class's own index by the map the last GetClassesDescriptions call built; before
			// any such call there is no map and the index is used as it is.
			if (classIndexes != null && classIndexes.ContainsKey(classIndex))
				classIndex = (int)classIndexes[classIndex];

			List<string> items = new List<string>();

			// A standard model matches when its upper-case name starts with the family ID, the
			// text from its fifth character starts with the class ID, and the text after "_R"
			// equals the firmware ID; "ABCDE_R21" fits family "ABCD", class "E", firmware "21".
			// firmwareIndex is the firmware's own Index, not a filtered position.
			if (familyIndex >= 0 && familyIndex < families.Count &&
				classIndex >= 0 && classIndex < classes.Count &&
				firmwareIndex >= 0 && firmwareIndex < firmwares.Count &&
				familyIndex != customIndex)
			{
				string currFile;
				string currFW;
                foreach (string fileName in availableModelTemplates.Values)
				{
                    currFile = Path.GetFileNameWithoutExtension(fileName);
					currFW = currFile.ToUpper().Substring(currFile.ToUpper().IndexOf("_R") + 2);
					if (currFile.ToUpper().StartsWith(families[familyIndex].ID) &&
						currFile.ToUpper().Substring(4).StartsWith(classes[classIndex].ID.ToUpper()) &&
						currFW == firmwares[firmwareIndex].ID)
					{
						items.Add(currFile.ToUpper());
					}
				}
			}
			else if (familyIndex == customIndex)
			{
				foreach (string fileName in availableCustomModelTemplates.Values)
				{
					items.Add(Path.GetFileNameWithoutExtension(fileName).ToUpper());
				}
			}

			return items;
		}

		/// <summary>
		/// Uses the same prefix rules as GetModels and stops at the first match. For the custom
		/// entry it only checks that a custom template exists, and classIndexes must already exist.
		/// </summary>
		public bool ExistModels(int FamilyIndex, int classIndex)
		{
			if (classIndexes.ContainsKey(classIndex))
				classIndex = (int)classIndexes[classIndex];

			if (FamilyIndex >= 0 && FamilyIndex < families.Count &&
				classIndex >= 0 && classIndex < classes.Count &&
				FamilyIndex != customIndex)
			{
                foreach (string fileName in availableModelTemplates.Values)
				{
					string currFile = Path.GetFileNameWithoutExtension(fileName);
					if (currFile.ToUpper().StartsWith(families[FamilyIndex].ID))
						if (currFile.ToUpper().Substring(4).StartsWith(classes[classIndex].ID.ToUpper()))
							return true;
				}
			}
			else if (FamilyIndex == customIndex)
			{
				return availableCustomModelTemplates.Count > 0;
			}

			return false;
		}

		/// <summary>
		/// Adds the firmware test of GetModels to the two-argument check.
		/// </summary>
		public bool ExistModels(int FamilyIndex, int classIndex, int firmwareIndex)
		{
			if (classIndexes.ContainsKey(classIndex))
				classIndex = (int)classIndexes[classIndex];

			if (FamilyIndex >= 0 && FamilyIndex < families.Count &&
				classIndex >= 0 && classIndex < classes.Count  &&
				firmwareIndex >= 0 && firmwareIndex < firmwares.Count &&
				FamilyIndex != customIndex)
			{
                foreach (string fileName in availableModelTemplates.Values)
				{
					string currFile = Path.GetFileNameWithoutExtension(fileName);
					string currFW = currFile.ToUpper().Substring(currFile.ToUpper().IndexOf("_R") + 2);
					if (currFile.ToUpper().StartsWith(families[FamilyIndex].ID))
						if( currFile.ToUpper().Substring(4).StartsWith(classes[classIndex].ID.ToUpper()))
							if (currFW == firmwares[firmwareIndex].ID)
								return true;
				}
			}
			else if (FamilyIndex == customIndex)
			{
				return availableCustomModelTemplates.Count > 0;
			}

			return false;
		}

		/// <summary>
		/// Rescans both template folders and rebuilds the firmware list.
		/// </summary>
		public void Update()
		{
			UpdateTemplates(txtBasePath, customTxtBasePath);
		}
		
		/// <summary>
		/// Custom names return customIndex, which is -1 before GetFamiliesDescriptions has run.
		/// Other names must begin with a family ID that matches exactly, letter case included, and
		/// names shorter than four characters make Substring throw.
		/// </summary>
		public int GetFamilyIndex(string modelName)
		{
			if (modelName == "")
				return -1;

			if (availableCustomModelTemplates.ContainsKey(modelName))
				return customIndex;

			string currFamily = modelName.Substring(0, 4);
			foreach (ModelObject mo in families.Values)
			{
				if (mo.ID == currFamily)
					return mo.Index;
			}

			return -1;
		}

		/// <summary>
		/// Returns a position in the filtered class list rather than the class's own Index, or -1
		/// when the family has no template of that class. The class ID is taken from the fifth
		/// character.
		/// </summary>
		public int GetClassIndex(string modelName, int familyIndex)
		{
			if (modelName == "")
				return -1;
			
			string currClass = modelName.Substring(4,1);
			foreach (ModelObject mo in classes.Values)
			{
				if (mo.ID == currClass)
				{
					// Rebuilds classIndexes for this family, which changes the map that later
					// GetModels and ExistModels calls read.
					GetClassesDescriptions(familyIndex);

					int k = 0;
					foreach (int i in classIndexes.Values)
					{
						if (mo.Index == i)
							return k;

						k++;
					}
				}
			}

			return -1;
		}
		
		/// <summary>
		/// classIndex must be a filtered class position. The result is the firmware's position in
		/// the list that GetFirmwareDescriptions rebuilds here.
		/// </summary>
		public int GetFirmwareIndex(string modelName, int familyIndex, int classIndex)
		{
			if (modelName == "")
				return -1;

			string currFW = modelName.ToUpper().Substring(modelName.ToUpper().IndexOf("_R") + 2);
			foreach (ModelObject mo in firmwares.Values)
			{
				if (mo.ID == currFW)
				{
					GetFirmwareDescriptions(familyIndex, classIndex);

					int k = 0;
					foreach (int i in firmwareIndexes.Values)
					{
						if (mo.Index == i)
							return k;

						k++;
					}
				}
			}

			return -1;
		}
		
		/// <summary>
		/// GetModels yields upper-case names and the comparison is exact, so a lower-case modelName
		/// is never found.
		/// </summary>
		public int GetModelIndex(string modelName, int family, int @class, int firmware)
		{
			int i = 0;
			foreach (string s in GetModels(family, @class, firmware))
			{
				if (s == modelName)
					return i;

				i++;
			}
			return -1;
		}

		/// <summary>
		/// The lookup ignores letter case and checks both the standard and the custom set.
		/// </summary>
		public bool IsValidModel(string model)
		{
			if (availableModelTemplates.ContainsKey(model))
				return true;
			if (availableCustomModelTemplates.ContainsKey(model))
				return true;
			return false;
		}

		/// <summary>
		/// Moves the file into the custom folder rather than copying it, and asks before replacing
		/// a file of the same name. Returns false only when the move throws, so a declined
		/// overwrite still returns true and leaves both files where they were.
		/// </summary>
		public bool ImportCustomModel(string filename)
		{
			bool done = true;

			if (!Directory.Exists(customTxtBasePath))
			{
				Directory.CreateDirectory(customTxtBasePath);
			}

			bool fileAlreadyExist = File.Exists(Path.Combine(customTxtBasePath, Path.GetFileName(filename)));
			bool doOverWrite = false;
			if (fileAlreadyExist)
			{
				doOverWrite = MessageBox.Show(T.Get("%FILEMANAGEMENT.OVERWRITE%", "File already exist. Overwrite?"), Path.GetFileName(filename),
								 MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
			}

			string destination = Path.Combine(customTxtBasePath, Path.GetFileName(filename));

			if (fileAlreadyExist)
			{
				if (doOverWrite)
				{
					// The old file must go first because File.Move throws when the destination
					// exists.
					File.Delete(destination);
				}
			}
			if (!fileAlreadyExist || (fileAlreadyExist && (doOverWrite != false)))
			{
				try
				{
					File.Move(filename, destination);
				}
				catch (Exception)
				{
					done = false;
				}
			}

			// The rescan makes the imported name visible to GetTxtFile and IsValidModel.
			if (done)
				Update();

			return done;
		}
	}
}
