/*
 * Loads a configuration file set's variable definitions, categories, access levels and rule table
 * into in-memory dictionaries, lets the commissioning UI edit them, and moves values between those
 * dictionaries and a device through an IDriver. Init builds everything in a fixed order: variables
 * and rules, then categories, access levels and setups, then any stored workspace. Init must run
 * before most other calls. ApplyWorkspace and FillWorkspace load and save the user's changes as a
 * File2CD. Values pass through three rule stages: read rules plus decimal scaling for display in
 * VarToShow, write rules in VarFromEdit for edited text, and raw write rules just before
 * WriteVariableValue sends a value. Watching registers sampled variables with the driver; each
 * driver callback is deferred onto a timer thread that reads samples, feeds the logger and raises
 * OnNewSampleArrived, and stackDepth lets stop and virtualization calls wait until those reads
 * finish.
 */
using System;
using System.Collections.Generic;
using IDriver;
using System.Windows.Forms;
using File2CFHelper;
using File2CFHelper.HighLevel;
using File2CFHelper.HighLevel.CF;
using CommissioningCommon;
using System.Globalization;
using System.Threading;
using Category = CommissioningCommon.Category;

namespace CommissioningEvdEvo
{
    /// <summary>
    /// EvdEvo's variable manager: CommissioningMPXPro.VarManager's code (tied to its plug-in's
    /// Config.ConfigStore) over EvdEvo's Config, without the visibility, uploadability and
    /// first-startup attributes EvdEvo's variables and setups do not have.
    /// </summary>
    public class VarManager : IVarManager
    {
        /// <summary>
        /// Level held by this manager, starting below any real level. InitAccessLevels raises it to
        /// the highest level among the default access levels, and AccessLevelCanModify compares
        /// against it. Example: defaults at levels 1, 2 and 3 leave it at 3.
        /// </summary>
        int accessLevel = -1;

        /// <summary>
        /// Keyed by the bare variable name as declared in the main configurations. Public lookups
        /// first pass their argument through FixName, so a prefixed name such as "Cfg.Temp" finds
        /// the entry "Temp".
        /// </summary>
        Dictionary<string, VariableData> varList;   // List of the configuration variables
        File2CF file2CF;                            // Holder of the main file 2cf
        File2CD file2CD;                            // Holder of the default file 2cd
        File2CT file2CT;                            // Holder of the description file 2ct
        Dictionary<string, Category> categories;    // List of the Categories
        Dictionary<string, UserRight> accessLevels; // List of the Access Levels
        /// <summary>
        /// Sample period in milliseconds set by WatchRun; each successful sample reports it through
        /// OnNewSampleArrived.
        /// </summary>
        int watchPeriod;                            // Period of the watching
        Logger logger;                              // Logger instance
        IVarFilter filter;                          // Instance representing the Filter on the variables

        IDriver.IDriver Driver;

        string lang;                                // current language

        /// <summary>
        /// Maps a father name to the names of every variable that declares it, in load order. A
        /// variable with a father is itself in its father's list, so the list is the whole group
        /// the SetWrite methods update together.
        /// </summary>
        private Dictionary<string, List<string>> fathers;

        /// <summary>
        /// Every loaded variable name ordered by its ReadSeq; the write list below uses WriteSeq.
        /// Both are built at the end of LoadVarList.
        /// </summary>
        private List<string> sortedVarForRead;
        private List<string> sortedVarForWrite;
        /// <summary>
        /// Rule table taken from the main file, keyed by rule name. Read, write and raw write rule
        /// names on each variable are looked up here, so it must be set (by LoadVarList) before any
        /// value conversion.
        /// </summary>
        private Dictionary<string, File2CFHelper.HighLevel.CF.Rule> rules;

        /// <summary>
        /// With a null file2CF nothing is loaded, and varList, categories and rules stay null until
        /// Init is called. The driver is stored after Init because Init makes no driver calls.
        /// </summary>
        public VarManager(File2CF file2CF, File2CD file2CD, File2CT file2ct, string lang, IDriver.IDriver driver)
        {
            Util.LogIt(Util.LogLevel.ALERT, "VarManager Created");
            this.file2CF = file2CF;
            this.file2CD = file2CD;
            this.file2CT = file2ct;
            this.lang = lang;
            if (file2CF != null)
            {
                Init(file2CF, file2CD, file2ct);
            }
            this.Driver = driver;
        }


        /// <summary>
        /// The order of steps matters. LoadVarList fills varList and rules first. Access levels and
        /// setups are then built from the defaults so that ApplyWorkspaceNoInit can update or
        /// replace them. The filter is created last so it wraps the final variables and categories.
        /// The field accessLevel is never lowered here, so a re-Init keeps any higher value set
        /// before.
        /// </summary>
        public void Init(File2CF file2CF, File2CD file2CD, File2CT file2ct)
        {
            Util.LogIt(Util.LogLevel.TRACE, "VarManager.Init");
            this.file2CF = file2CF;
            this.file2CD = file2CD;
            this.file2CT = file2ct;
            varList = LoadVarList(file2CF, file2ct); 
            // Categories come from the first configuration name in the dictionary's enumeration
            // order. With no configurations, the categories field is left unchanged.
            if (file2CF.Configurations.Count > 0)
               InitCategories2CF(GetConfigurations(file2CF.Configurations)[0]);
            InitCategories2CD();
            InitAccessLevels();
            InitCustomSetups();
            ApplyWorkspaceNoInit(Config.ConfigStore.File2CW);
            filter = new VarFilter(this.varList, this.categories);
        }
        /// <summary>
        /// Replaces Config.ConfigStore.Setups with one Setup per default setup, each variable value
        /// cast to int. With no default file the store gets an empty dictionary, and Dictionary.Add
        /// throws if two setups share a name.
        /// </summary>
        private void InitCustomSetups()
        {
            Dictionary<string, Setup> setups = new Dictionary<string, Setup>();
            if (file2CD != null)
            {
                Setup setup;
                VarArray.Variable variable;
                foreach (File2CFHelper.HighLevel.CD.Setup s in file2CD.Setups.Values)
                {
                    setup = new Setup(s.Name);
                    foreach (File2CFHelper.HighLevel.CD.SetupVariable sv in s.Variables.Values)
                    {
                        variable = new VarArray.Variable(sv.Name, (int)sv.Value);
                        setup.AddVariable(variable);
                    }
                    setups.Add(setup.Name, setup);
                }
            }
            Config.ConfigStore.Setups = setups;
        }
        /// <summary>
        /// Replaces the logger for a new file. A running logger is stopped first, and the new one
        /// is started only when the old one was running, so watching keeps logging into the new
        /// file. If the target directory does not exist, the logger becomes null and
        /// GetLoggerStatus reports CANNOT_LOG.
        /// </summary>
        public void InitLogger(string filename)
        {
            bool wasRunning = false;
            if (this.logger != null && logger.IsRunning())
            {
                wasRunning = true;
                this.logger.Stop();
            }
            if (System.IO.Directory.Exists(System.IO.Path.GetDirectoryName(filename)))
            {
                this.logger = new Logger(filename);
                if (wasRunning)
                    this.logger.Start();
            }
            else
            {
                this.logger = null;
            }
        }
        public LoggerStatus GetLoggerStatus()
        {
            if (this.logger == null)
                return LoggerStatus.CANNOT_LOG;
            if (logger.IsRunning())
                return LoggerStatus.LOGGING;
            return LoggerStatus.LOGGER_READY;
        }
        /// <summary>
        /// Rebuilds categories from scratch for the one configuration whose name matches. Each file
        /// category becomes a visible, non-erasable category of origin FILE that holds its
        /// variables' names. CategoryRemove and CategoryRename both require Erasable, so these
        /// categories can be neither removed nor renamed.
        /// </summary>
        public void InitCategories2CF(string configuration)
        {
            Util.LogIt(Util.LogLevel.TRACE, "VarManager.InitCategories");
            categories = new Dictionary<string, Category>();
            categories.Clear();
            if (file2CF != null)
            {
                List<string> vars;
                Category cat;
                foreach (Configuration conf in this.file2CF.Configurations.Values)
                {
                    if (conf.Name == configuration)
                    {
                        foreach (File2CFHelper.HighLevel.CF.Category cf in conf.Categories.Values)
                        {
                            vars = new List<string>();
                            foreach (File2CFHelper.HighLevel.CF.Variable v in cf.Variables.Values)
                            {
                                vars.Add(v.Name);
                            }
                            cat = new CommissioningCommon.Category();
                            cat.Hide = false;
                            cat.Erasable = false;
                            cat.Name = cf.Name;
                            cat.Variables = vars;
                            cat.Origin = Origin.FILE;
                            cat.TranslationKey = cf.TrasnlationKey;
                            // A later category with the same name replaces the earlier one instead
                            // of making Add throw.
                            if (categories.ContainsKey(cf.Name))
                            {
                                categories.Remove(cf.Name);
                                
                            }
                            categories.Add(cf.Name, cat);
                        }
                    }
                }
            }
        }
        public void InitCategories2CD() { }
        /// <summary>
        /// Default access levels are stored with origin DEFAULT, so FillWorkspace does not save
        /// them unless a user change sets their origin to USER. A duplicate name makes Add throw.
        /// </summary>
        private void InitAccessLevels()
        {
            Util.LogIt(Util.LogLevel.TRACE, "VarManager.InitAccessLevels");
            this.accessLevels = new Dictionary<string, UserRight>();
            if (file2CD != null)
            {
                foreach (File2CFHelper.HighLevel.CD.AccessLevel al in file2CD.AccessLevels.Values)
                {
                    accessLevels.Add(al.Name, new UserRight(al.Name, al.Password, al.Level, Origin.DEFAULT));
                }
                foreach (UserRight acl in accessLevels.Values)
                    if (acl.AccessLevel > this.accessLevel)
                        this.accessLevel = acl.AccessLevel;
            }
        }
        /// <summary>
        /// Sets both read and write values to the default, cast to int, so HasBeenModified reports
        /// false for every variable afterwards. Nothing is sent to the device.
        /// </summary>
        public void RestoreDefaults()
        {
            Util.LogIt(Util.LogLevel.TRACE, "VarManager.RestoreDefaults");
            foreach (VariableData var in varList.Values)
            {
                var.ReadValue = (int)var.Default;
                var.ReadStatus = VariableData.ReadStatusOption.DEFAULT;
                var.WriteValue = (int)var.Default;
                var.WriteStatus = VariableData.WriteStatusOption.DEFAULT;
            }
        }
        /// <summary>
        /// Returns names from the given dictionary, in its enumeration order. The result is null
        /// rather than empty when no main file is loaded, so callers that index it need a file.
        /// </summary>
        public string[] GetConfigurations(Dictionary<string, Configuration> configs)
        {
            string[] confList = null;
            if (file2CF != null)
            {
                int index = 0;
                confList = new string[configs.Count];
                foreach (Configuration c in configs.Values)
                {
                    confList[index] = c.Name;
                    index++;
                }
            }
            return confList;
        }
        public Dictionary<string, Category> GetCategories()
        {
            return categories;
        }
        public Dictionary<string, UserRight> GetAccessLevels()
        {
            return accessLevels;
        }
        public Dictionary<string, VariableData> GetVariables()
        {
            return varList;
        }
        /// <summary>
        /// A null list, or one whose count equals the number of loaded variables, is taken as the
        /// whole set, and a copy of the full order is returned. Otherwise the full order is
        /// filtered by membership. Example: order [A, B, C] and list [C, A] give [A, C]. Each
        /// membership test is a linear search of the list.
        /// </summary>
        public List<string> GetSortedVariablesForRead(List<string> list)
        {
            if (list == null || list.Count == sortedVarForRead.Count)
            {
                return new List<string>(sortedVarForRead);
            }
            else
            {
                List<string> sortedList = new List<string>(list.Count);
                foreach (var v in sortedVarForRead)
                {
                    if (list.Contains(v))
                        sortedList.Add(v);
                }
                return sortedList;
            }
        }
        public List<string> GetSortedVariablesForWrite(List<string> list)
        {
            if (list == null || list.Count == sortedVarForWrite.Count)
            {
                return new List<string>(sortedVarForWrite);
            }
            else
            {
                List<string> sortedList = new List<string>(list.Count);
                foreach (var v in sortedVarForWrite)
                {
                    if (list.Contains(v))
                        sortedList.Add(v);
                }
                return sortedList;
            }
        }
        /// <summary>
        /// A null result from the filter means no filtering, and then the live key collection of
        /// varList is returned rather than a copy.
        /// </summary>
        public ICollection<string> GetFiltered()
        {
            List<string> c = filter.GetFiltered();
            if (c == null)
                return varList.Keys;
            return c;
        }
        /// <summary>
        /// Returns null for an unknown name, so callers must check before use.
        /// </summary>
        public VariableData GetVarData(string varName)
        {
            string name = FixName(varName);
            if (varList.ContainsKey(name))
                return varList[name];
            return null;
        }
        /// <summary>
        /// Throws KeyNotFoundException for a name that is not an access level.
        /// </summary>
        public int GetAccessLevelFromName(string name)
        {
            return accessLevels[name].AccessLevel;
        }
        /// <summary>
        /// Returns the first user name with that level in enumeration order, or null when none
        /// matches.
        /// </summary>
        public string GetAccessLevelFromValue(int level)
        {
            foreach (UserRight ur in accessLevels.Values)
                if (ur.AccessLevel == level)
                    return ur.UserName;
            return null;
        }
        /// <summary>
        /// Adds one entry per category that holds the variable, and each entry is the variable's
        /// name, so only the count carries meaning: the number of categories that contain the
        /// variable.
        /// </summary>
        private List<string> GetCategoriesContainingVar(string varName)
        {
            string name = FixName(varName);
            List<string> cats = new List<string>();
            foreach (Category cat in categories.Values)
                if (cat.Variables.Contains(name))
                    cats.Add(name);
            return cats;
        }
        public int GetVarCount()
        {
            return varList.Count;
        }
        /// <summary>
        /// An empty translation key falls back to the category name as key. An unknown category
        /// name throws KeyNotFoundException.
        /// </summary>
        public string GetCategoryTranslation(string categoryName)
        {
            string description = "", link = "", image = "";
            string key = this.categories[categoryName].TranslationKey;
            if (key == "")
                key = categoryName;
            CommissioningCommon.T.SetLanguageDescription(file2CT, lang, key, ref description, ref link, ref image);
            return description;
        }
        /// <summary>
        /// Stops at the first variable whose pending write value differs from the last read value.
        /// </summary>
        public bool HasBeenModified()
        {
            foreach (VariableData var in varList.Values)
            {
                if (this.HasBeenModified(var))
                    return true;
            }
            return false;
        }
        public bool HasBeenModified(VariableData var)
        {
            return var.ReadValue != var.WriteValue;
        }
        /// <summary>
        /// Throws for an unknown category. Setting origin USER marks the category as user-changed.
        /// </summary>
        public void SetCategoryHide(string category, bool hide)
        {
            categories[category].Hide = hide;
            categories[category].Origin = Origin.USER;
        }
        /// <summary>
        /// Setting VarOrigin to USER is what makes FillWorkspace save the variable's access level
        /// and note into the workspace.
        /// </summary>
        public void SetFlagSave(string varName, bool value)
        {
            string name = FixName(varName);
            if (this.varList.ContainsKey(name))
            {
                this.varList[name].Selected = value;
                this.varList[name].VarOrigin = Origin.USER;
            }
        }
        /// <summary>
        /// The level goes through a byte cast, so only its low 8 bits survive. Example: level 300
        /// becomes 44. An unknown dest throws KeyNotFoundException, while an unknown variable is
        /// ignored.
        /// </summary>
        public void SetAccessLevel(string varName, string dest)
        {
            string name = FixName(varName);
            if (varList.ContainsKey(name))
            {
                varList[name].AccessLevel = (int)(byte)this.accessLevels[dest].AccessLevel;
                varList[name].VarOrigin = Origin.USER;
            }
        }
        /// <summary>
        /// Does nothing for an unknown category or when the variable is already in it, so no
        /// duplicates are added.
        /// </summary>
        public void SetVarToCategory(string varName, string categoryName)
        {
            string name = FixName(varName);
            if (this.categories.ContainsKey(categoryName) && 
                !this.categories[categoryName].Variables.Contains(name))
            {
                this.categories[categoryName].Variables.Add(name);
                this.categories[categoryName].Origin = Origin.USER;
            }
        }
        /// <summary>
        /// Only stages the value. ReadValue is untouched, so HasBeenModified turns true until the
        /// next read, and the device sees the value only when WriteVariableValue runs.
        /// </summary>
        public void SetVarWriteValue(string varName, int newValue)
        {
            string name = FixName(varName);
            if (varList.ContainsKey(name))
            {
                varList[name].WriteValue = newValue;
                varList[name].WriteStatus = VariableData.WriteStatusOption.EDITED;
            }
        }
        /// <summary>
        /// The mode is consulted by Virtualize and SetVirtualizationVars. Setting it alone makes no
        /// driver call.
        /// </summary>
        public void SetVarMode(string varName, VariableData.RunMode mode)
        {
            string name = FixName(varName);
            if (varList.ContainsKey(name))
                varList[name].Mode = mode;
        }
        public void SetVarUserDescription(string varName, string description)
        {
            string name = FixName(varName);
            VariableData var;
            if (varList.ContainsKey(name))
            {
                var = varList[name];
                var.Description = description;
                var.VarOrigin = Origin.USER;
            }
        }
        /// <summary>
        /// True when this manager's level is at most the named level. Example: manager level 2 and
        /// a named level of 3 give true. An unknown name throws.
        /// </summary>
        public bool AccessLevelCanModify(string levelName)
        {
            return accessLevel <= accessLevels[levelName].AccessLevel;
        }
        /// <summary>
        /// Origin USER makes FillWorkspace save the changed password into the workspace.
        /// </summary>
        public bool AccessLevelChangePassword(string levelName, string newPassword)
        {
            if (accessLevels.ContainsKey(levelName))
            {
                UserRight ur = accessLevels[levelName];
                ur.Origin = Origin.USER;
                ur.Password = newPassword;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Origin USER makes FillWorkspace save the new level, after a byte cast.
        /// </summary>
        public bool AccessLevelChangeLevelitem(string levelName, int newLevel)
        {
            if (accessLevels.ContainsKey(levelName))
            {
                UserRight ur = accessLevels[levelName];
                ur.Origin = Origin.USER;
                ur.AccessLevel = newLevel;
                return true;
            }
            return false;
        }
        /// <summary>
        /// When the variable has a father, the value is copied to every member of that father's
        /// group. Because the variable is in its own group, it is set twice. A group member missing
        /// from varList would make GetVarData return null and throw here.
        /// </summary>
        public void SetWriteVisibility(string varName, VariableData.VisibilityOption visibility)
        {
            string name = FixName(varName);
            if (varList.ContainsKey(name))
            {
                VariableData var = varList[name];
                var.WriteVisibility = visibility;
                if (var.Father != "")
                {
                    foreach (string s in fathers[var.Father])
                    {
                        GetVarData(s).WriteVisibility = visibility;
                    }
                }
            }
        }
        /// <summary>
        /// Same group propagation as SetWriteVisibility, for the uploadability value.
        /// </summary>
        public void SetWriteUploadability(string varName, VariableData.UploadabilityOption uploadability)
        {
            string name = FixName(varName);
            if (varList.ContainsKey(name))
            {
                VariableData var = varList[name];
                var.WriteUploadability = uploadability;
                if (var.Father != "")
                {
                    foreach (string s in fathers[var.Father])
                    {
                        GetVarData(s).WriteUploadability = uploadability;
                    }
                }
            }
        }
        /// <summary>
        /// Same group propagation as SetWriteVisibility, for the first-startup value.
        /// </summary>
        public void SetWriteFirstStartup(string varName, VariableData.FirstStartupOption firstStartup)
        {
            string name = FixName(varName);
            if (varList.ContainsKey(name))
            {
                VariableData var = varList[name];
                var.WriteFirstStartup = firstStartup;
                if (var.Father != "")
                {
                    foreach (string s in fathers[var.Father])
                    {
                        GetVarData(s).WriteFirstStartup = firstStartup;
                    }
                }
            }
        }
        /// <summary>
        /// Returns the stored list itself, not a copy, so a caller that changes it also changes the
        /// group the SetWrite methods update. An unknown father gives a new empty list.
        /// </summary>
        public List<string> GetChilds(string father)
        {
            if (fathers.ContainsKey(father))
                return fathers[father];
            return new List<string>();
        }
        /// <summary>
        /// Reads the value where an address exists (EvdEvo's variables have no visibility,
        /// uploadability or first-startup attributes). A driver failure returns false. Reading a
        /// value also resets the edit value to it, so
        /// modification tracking is cleared. resetWriteValue and checkWritten are not used.
        /// </summary>
        public bool ReadVariableValue(string varName, bool resetWriteValue, bool checkWritten)
        {
            VariableData var = GetVarData(varName);
            int address, value;
            uint rawValue;
            // True is returned whenever no driver read fails: an unknown name, a write-only
            // variable or a negative address all return true with nothing read. A true result
            // therefore does not mean a value was read.
            if (var != null)
            {
                if (var.RW == VariableData.ReadWriteMode.R ||
                    var.RW == VariableData.ReadWriteMode.RW)
                {
                    address = Config.ConfigStore.GetAddress(var);
                    if (address >= 0)
                    {
                        // A zero return from the driver is treated as success. The raw value is
                        // turned into the variable's int form by GenericValue.ToInt using the
                        // variable's own description.
                        if (Driver.Get_VariableEx(address,
                            (byte)var.Length, (byte)var.BitPosition, (byte)var.Dimension, var.Signed, out rawValue) == 0)
                        {
                            value = GenericValue.ToInt(rawValue, var);
                            var.ReadValue = value;
                            var.ReadStatus = VariableData.ReadStatusOption.OK;
                            var.WriteValue = value;
                            var.WriteStatus = VariableData.WriteStatusOption.OK;
                        }
                        else
                            return false;
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Sends the pending WriteValue to the address for Config.ConfigStore.DataDestination. Only
        /// a failed driver call returns false, and the status then stays WRITING. ReadValue is not
        /// updated, so HasBeenModified stays true until the variable is read back.
        /// </summary>
        public bool WriteVariableValue(string varName)
        {   
            VariableData var = GetVarData(varName);
            int address;
            if (var != null)
            {
                address = Config.ConfigStore.GetAddress(var, Config.ConfigStore.DataDestination);
                if (address >= 0)
                {
                    // The raw write rule runs first, and its int result is reinterpreted as uint.
                    // Example: -1 is sent as 4294967295.
                    uint wireValue = (uint)ApplyRawWriteRule(var);
                    var.WriteStatus = VariableData.WriteStatusOption.WRITING;
                    if (Driver.Set_VariableEx(address, (byte)var.Length,
                        (byte)var.BitPosition, (byte)var.Dimension,var.Signed, wireValue) != 0)
                        return false;
                }
            }
            // A variable with no address for the destination is still marked WRITTEN, even though
            // no driver call was made.
            if (var != null)
                var.WriteStatus = VariableData.WriteStatusOption.WRITTEN;
            return true;
        }
        /// <summary>
        /// An existing name is left untouched. New levels are erasable, so AccessLevelRemove and
        /// AccessLevelRename accept them, and their USER origin makes FillWorkspace save them.
        /// </summary>
        public void AccessLevelAdd(string name, string password, int level)
        {
            if (this.accessLevels.ContainsKey(name))
                return;
            UserRight newUr = new UserRight(name, password, level, Origin.USER);
            newUr.Erasable = true;
            newUr.Origin = Origin.USER;
            this.accessLevels.Add(name, newUr);
        }
        /// <summary>
        /// Does nothing for unknown or non-erasable levels. Variables store levels as numbers, so
        /// removing a name leaves their levels as they are.
        /// </summary>
        public void AccessLevelRemove(string name)
        {
            if (accessLevels.ContainsKey(name) &&
                accessLevels[name].Erasable)
            {
                accessLevels.Remove(name);
            }
        }
        /// <summary>
        /// Builds a new UserRight with the old password, level and origin, because the dictionary
        /// key and the user name must both change. The target name must be free, and only erasable
        /// levels can be renamed.
        /// </summary>
        public void AccessLevelRename(string oldName, string newName)
        {
            if (this.accessLevels.ContainsKey(oldName) &&
                !this.accessLevels.ContainsKey(newName) && 
                accessLevels[oldName].Erasable)
            {
                UserRight old = accessLevels[oldName];
                UserRight newUr = new UserRight(newName, old.Password, old.AccessLevel, old.Origin);
                newUr.Erasable = true;
                accessLevels.Remove(oldName);
                accessLevels.Add(newName, newUr); 
            }
        }
        /// <summary>
        /// User categories are erasable and start empty. An existing name is left as it is.
        /// </summary>
        public void CategoryAdd(string categoryName)
        {
            if (!categories.ContainsKey(categoryName))
            {
                Category cat = new CommissioningCommon.Category();
                cat.Erasable = true;
                cat.Hide = false;
                cat.Name = categoryName;
                cat.Origin = Origin.USER;
                cat.Variables = new List<string>();
                categories.Add(categoryName, cat);
            }
        }
        public void CategoryRemove(string categoryName)
        {
            if (categories.ContainsKey(categoryName) && categories[categoryName].Erasable)
                categories.Remove(categoryName);
        }
        /// <summary>
        /// The same Category object moves to the new key with its Name updated, so its variable
        /// list and hide flag are kept.
        /// </summary>
        public void CategoryRename(string oldName, string newName)
        {
            if (categories.ContainsKey(oldName) &&
                !categories.ContainsKey(newName) &&
                categories[oldName].Erasable)
            {
                Category cat = categories[oldName];
                cat.Name = newName;
                categories.Remove(oldName);
                categories.Add(newName, cat);
            }
        }
        /// <summary>
        /// Removal is allowed only while the variable sits in more than one category, so every
        /// variable keeps at least one category. Otherwise a modal warning box is shown, which
        /// requires a UI thread.
        /// </summary>
        public void RemoveVarFromCategory(string varName, string categoryName)
        {
            string name = FixName(varName);
            if (this.categories.ContainsKey(categoryName) &&
                this.categories[categoryName].Variables.Contains(name))
            {
                if (this.GetCategoriesContainingVar(name).Count > 1)
                {
                    this.categories[categoryName].Variables.Remove(name);
                    this.categories[categoryName].Origin = Origin.USER;
                }
                else
                {
                    MessageBox.Show(T.Get("%COMMON.CANNOTREMOVEVARFROMCATEGORY%", "Cannot remove this variable from category because variable is only in this category."),
                                    T.Get("%COMMON.CANNOTREMOVEVAR%", "Cannot remove variable"),
                                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }
        /// <summary>
        /// True when no category other than the named one contains the variable. This is also true
        /// when the variable is in no category at all. Example: a variable in only "Main" gives
        /// true for "Main" and false for any other name.
        /// </summary>
        public bool CategoryContainsTheOnlyCopyOfVar(string category, string varName)
        {
            string name = FixName(varName);
            bool containsOnlyCopy = false;
            foreach (Category cat in categories.Values)
            {
                if (cat.Name != category && cat.Variables.Contains(name))
                {
                    containsOnlyCopy = true;
                    break;
                }
            }
            return !containsOnlyCopy;
        }
        /// <summary>
        /// A null workspace is ignored. Otherwise everything is rebuilt from the held files first,
        /// which discards all unsaved user changes. Init itself applies Config.ConfigStore.File2CW,
        /// and then the given workspace is layered on top.
        /// </summary>
        public void ApplyWorkspace(File2CD file2CW)
        {
            if (file2CW == null)
                return;
            Util.LogIt(Util.LogLevel.TRACE, "VarManager.ApplyWorkspace");
            this.Init(this.file2CF, this.file2CD, this.file2CT);
            ApplyWorkspaceNoInit(file2CW);
        }
        /// <summary>
        /// Merges a workspace into the current state. Matching access levels are overwritten and
        /// made erasable, and new ones are added; both get origin USER. Variables are matched by
        /// exact key, without FixName, and unknown names are skipped. Setups with the same name
        /// replace those in Config.ConfigStore.Setups.
        /// </summary>
        private void ApplyWorkspaceNoInit(File2CD file2CW)
        {
            if (file2CW == null)
                return;

            foreach (File2CFHelper.HighLevel.CD.AccessLevel al in file2CW.AccessLevels.Values)
            {
                if (this.accessLevels.ContainsKey(al.Name))
                {
                    this.accessLevels[al.Name].AccessLevel = al.Level;
                    this.accessLevels[al.Name].Password = al.Password;
                    this.accessLevels[al.Name].Origin = Origin.USER;
                    this.accessLevels[al.Name].Erasable = true;
                }
                else
                {
                    this.accessLevels.Add(al.Name, new UserRight(al.Name, al.Password, al.Level, Origin.USER));
                }
            }
            foreach (File2CFHelper.HighLevel.CD.Variable v in file2CW.Variables.Values)
            {
                if (this.varList.ContainsKey(v.VarName))
                {
                    // Same byte cast as SetAccessLevel: only the low 8 bits of the stored level
                    // are kept.
                    this.varList[v.VarName].AccessLevel = (int)(byte)v.AccessLevel;
                    this.varList[v.VarName].VarOrigin = Origin.USER;
                    this.varList[v.VarName].Description = v.Note;
                }
            }
            //Read Setups
            {
                Dictionary<string, Setup> setups = Config.ConfigStore.Setups;
                Setup setup;
                VarArray.Variable variable;
                foreach (File2CFHelper.HighLevel.CD.Setup s in file2CW.Setups.Values)
                {
                    if (setups.ContainsKey(s.Name))
                        setups.Remove(s.Name);
                    setup = new Setup(s.Name);
                    foreach (File2CFHelper.HighLevel.CD.SetupVariable sv in s.Variables.Values)
                    {
                        variable = new VarArray.Variable(sv.Name, (int)sv.Value);
                        setup.AddVariable(variable);
                    }
                    setups.Add(setup.Name, setup);
                }
            }
        }
        /// <summary>
        /// Builds a new workspace holding only user-origin access levels and variables plus every
        /// setup not flagged FullList; this is the data ApplyWorkspaceNoInit reads back. file2cd
        /// must be non-null, since its header supplies the file name and version.
        /// </summary>
        public File2CD FillWorkspace(File2CD file2cd)
        {
            Util.LogIt(Util.LogLevel.TRACE, "VarManager.FillWorkspace");
            File2CD file2CW = new File2CD();
            Dictionary<string, UserRight> ald = this.GetAccessLevels();
            File2CFHelper.HighLevel.CD.AccessLevel cda;
            foreach (UserRight ur in ald.Values)
            {
                if (ur.Origin == Origin.USER)
                {
                    cda = new File2CFHelper.HighLevel.CD.AccessLevel(ur.UserName);
                    cda.Name = ur.UserName;
                    cda.Password = ur.Password;
                    cda.Level = (int)(byte)ur.AccessLevel;
                    file2CW.AccessLevels.Add(cda.Name, cda);
                }
            }

            Dictionary<string, VariableData> vld = this.GetVariables();
            File2CFHelper.HighLevel.CD.Variable cdv;
            foreach (VariableData vl in vld.Values)
            {
                if (vl.VarOrigin == Origin.USER)
                {
                    cdv = new File2CFHelper.HighLevel.CD.Variable(vl.Name);
                    cdv.VarName = vl.Name;
                    cdv.AccessLevel = vl.AccessLevel;
                    // The saved note is the variable's UserDescription, and ApplyWorkspaceNoInit
                    // later loads the note back into Description.
                    cdv.Note = vl.UserDescription;
                    file2CW.Variables.Add(cdv.VarName, cdv);
                }
            }
            //Write Setups
            {
                Dictionary<string, Setup> setups = Config.ConfigStore.Setups;
                File2CFHelper.HighLevel.CD.Setup setup;
                File2CFHelper.HighLevel.CD.SetupVariable variable;
                foreach (Setup s in setups.Values)
                {
                    // Setups flagged FullList are not written into the workspace.
                    if (s.FullList)
                        continue;
                    setup = new File2CFHelper.HighLevel.CD.Setup(s.Name);
                    foreach (VarArray.Variable sv in s.GetVarList())
                    {
                        variable = new File2CFHelper.HighLevel.CD.SetupVariable(sv.Name);
                        variable.Value = sv.WValue;
                        setup.Variables.Add(variable.Name, variable);
                    }
                    file2CW.Setups.Add(setup.Name, setup);
                }
            }
            file2CW.Header.Filename2CF = file2cd.Header.Filename2CF;
            file2CW.Header.Version2CF = file2cd.Header.Version2CF;
            return file2CW;
        }
        /// <summary>
        /// Returns an empty string for an unknown variable.
        /// </summary>
        public string VarToShow(string varName, bool readVar, int value)
        {
            string viewFormat = "";
            VariableData var = GetVarData(varName);
            if (var != null)
                viewFormat = VarToShow(var, readVar, value);
            return viewFormat;
        }
        /// <summary>
        /// Converts a stored int to display text. If the variable's read rule exists and its
        /// parameter count matches, each parameter resolves to a value: the variable's own name or
        /// "MYVALUE" gives value; another variable's name gives its ReadValue when readVar is true
        /// and its WriteValue otherwise; any other text is parsed as an int. The rule's result is
        /// converted through ReturnType to double, divided by 10^Decimals and formatted with
        /// ViewFormat. Example with no rule: 235 with Decimals 1 and ViewFormat "0.0" shows "23.5"
        /// (decimal separator from the current culture).
        /// </summary>
        public string VarToShow(VariableData var, bool readVar, int value)
        {
            double val = (double)value;

            // These null checks only log an error line; the code after them runs regardless.
            if (var.ReadRuleName == null)
                Util.LogIt(Util.LogLevel.ERROR, " if(var.ReadRuleName == null) " + var.Name + " " + value);
            if (rules == null)
                Util.LogIt(Util.LogLevel.ERROR, " if(rules == null) " + var.Name + " " + value);
            if (rules.ContainsKey(var.ReadRuleName))
            {
                if (!rules.ContainsKey(var.ReadRuleName))
                    Util.LogIt(Util.LogLevel.ERROR, " if(!rules.ContainsKey(var.ReadRuleName) " + var.Name + " " + value);
                Rule rule = (Rule)rules[var.ReadRuleName];
                if (rule.Pars == null)
                    Util.LogIt(Util.LogLevel.ERROR, " if (rule.Pars == null) " + var.Name + " " + value);
                object[] pars = new object[rule.Pars.Count];
                if (var.ReadRulePars == null)
                    Util.LogIt(Util.LogLevel.ERROR, " if (var.ReadRulePars == null) " + var.Name + " " + value);
                // When the parameter counts differ, the rule is skipped and the raw value is only
                // scaled and formatted.
                if (var.ReadRulePars.Length == rule.Pars.Count)
                {
                    int index = 0;
                    int tmpVal;
                    foreach (RulePar rulePar in rule.Pars.Values)
                    {
                        if (varList == null)
                            Util.LogIt(Util.LogLevel.ERROR, " if(varList == null) " + var.Name + " " + value);
                        if (var.ReadRulePars[index] == var.Name || 
                            var.ReadRulePars[index] == "MYVALUE")
                        {
                            tmpVal = value;
                        }
                        else if (varList.ContainsKey(var.ReadRulePars[index].ToString()))
                        {
                            tmpVal = readVar ?
                                varList[var.ReadRulePars[index].ToString()].ReadValue :
                                varList[var.ReadRulePars[index].ToString()].WriteValue;
                        }
                        else
                        {
                            // Text that is neither a variable name nor a number makes int.Parse
                            // throw FormatException out of this method.
                            tmpVal = int.Parse(var.ReadRulePars[index].ToString());
                        }
                        if (rulePar.ParType == null)
                            Util.LogIt(Util.LogLevel.ERROR, "if(rulePar.ParType == null) " + var.Name + " " + value);
                        pars[index] = Convert.ChangeType(tmpVal, rulePar.ParType);
                        index++;
                    }
                    object retVal;
                    // A rule failure is logged with the variable and rule names, then rethrown to
                    // the caller.
                    try
                    {
                        retVal = rule.Execute.Invoke(pars);
                        val = Convert.ToDouble(Convert.ChangeType(retVal, rule.ReturnType));
                    }
                    catch (Exception e)
                    {
                        Util.LogIt(Util.LogLevel.ERROR, "VarManager.VarToShow var:{0} rule:{1} exception :{2}",
                            var.Name, rule.Name, e.Message);
                        throw e;
                    }
                }
            }

            if (var.Decimals > 0)
                val = val / Math.Pow(10, var.Decimals);

            if (var.ViewFormat == null)
                Util.LogIt(Util.LogLevel.ERROR, "if (var.ViewFormat == null) " + var.Name + " " + value);
            return val.ToString(var.ViewFormat);
        }
        /// <summary>
        /// The double is truncated toward zero before formatting. Example: 12.9 shows as 12, and
        /// -12.9 as -12.
        /// </summary>
        public string VarToShow(string varName, bool readVar, double value)
        {
            return VarToShow(varName, readVar, (int)value);
        }
        public string VarToShow(VariableData var, bool readVar, double value)
        {
            return VarToShow(var, readVar, (int)value);
        }
        /// <summary>
        /// An unknown variable gives 0, which callers cannot tell apart from a parsed zero.
        /// </summary>
        public int VarFromEdit(string varName, string valEdit)
        {
            int value = 0;
            VariableData var = GetVarData(varName);
            if (var != null)
                value = VarFromEdit(var, valEdit);
            return value;
        }
        /// <summary>
        /// Parses edited text into the stored int. Both '.' and ',' are first turned into the
        /// current culture's decimal separator, so "12,5" and "12.5" both mean 12.5. Text that does
        /// not parse gives 0. The value is multiplied by 10^Decimals and truncated. Example: "12.5"
        /// with Decimals 1 gives 125, while "0.29" gives 2.
        /// </summary>
        public int VarFromEdit(VariableData var, string valEdit)
        {
            double val;
            string newDecimalSeparator = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            valEdit = valEdit.Replace(".", newDecimalSeparator);
            valEdit = valEdit.Replace(",", newDecimalSeparator);

            if (Double.TryParse(valEdit, out val))
            {
                int retVal = (int)val;
                int index = 0;
                if (var.Decimals > 0)
                    val = val * Math.Pow(10, var.Decimals);

                retVal = (int)val;

                // The write rule receives the scaled but untruncated double for the variable
                // itself or "MYVALUE", another variable's WriteValue for its name, and any other
                // text parsed as double.
                if (rules.ContainsKey(var.WriteRuleName))
                {
                    Rule rule = (Rule)rules[var.WriteRuleName];
                    object[] pars = new object[rule.Pars.Count];
                    if (var.WriteRulePars.Length == rule.Pars.Count)
                    {
                        index = 0;
                        object tmpVal;
                        foreach (RulePar rulePar in rule.Pars.Values)
                        {
                            if (var.WriteRulePars[index] == var.Name ||
                                var.WriteRulePars[index] == "MYVALUE")
                            {
                                tmpVal = val;
                            }
                            else if (varList.ContainsKey(var.WriteRulePars[index]))
                            {
                                tmpVal = varList[var.WriteRulePars[index]].WriteValue;
                            }
                            else
                            {
                                tmpVal = double.Parse(var.WriteRulePars[index]);
                            }
                            // If the parameter type exposes MaxValue and MinValue fields, such as
                            // the integer types, the argument is clamped into that range so
                            // Convert.ChangeType cannot overflow. Example: 40000 for an Int16
                            // parameter becomes 32767.
                            System.Reflection.FieldInfo f_maxValue = rulePar.ParType.GetField("MaxValue");
                            System.Reflection.FieldInfo f_minValue = rulePar.ParType.GetField("MinValue");
                            if (f_maxValue != null && f_minValue != null)
                            {
                                double max = Convert.ToDouble(f_maxValue.GetValue(Activator.CreateInstance(rulePar.ParType)));
                                double min = Convert.ToDouble(f_minValue.GetValue(Activator.CreateInstance(rulePar.ParType)));
                                if (!Double.IsNaN(min) && !Double.IsNaN(max))
                                {
                                    double v = Convert.ToDouble(tmpVal);
                                    if (v > max) v = max;
                                    if (v < min) v = min;
                                    tmpVal = v;
                                }
                            }
                            pars[index] = Convert.ChangeType(tmpVal, rulePar.ParType);
                            index++;
                        }
                        try
                        {
                            // Convert.ToInt32 on a floating result rounds half to even. Example:
                            // 2.5 becomes 2 and 3.5 becomes 4. Exceptions from the rule are logged
                            // and rethrown.
                            retVal = Convert.ToInt32(Convert.ChangeType(rule.Execute.Invoke(pars), rule.ReturnType));
                        }
                        catch (Exception e)
                        {
                            Util.LogIt(Util.LogLevel.ERROR, "VarManager.VarFromEdit var:{0} rule:{1} exception :{2}",
                                var.Name, rule.Name, e.Message);
                            throw e;
                        }
                    }
                }
                return retVal;
            }
            return 0;
        }
        /// <summary>
        /// The int result is only widened, so the double never has a fractional part.
        /// </summary>
        public double VarFromEditD(string varName, string valEdit)
        {
            return this.VarFromEdit(varName, valEdit);
        }
        public double VarFromEditD(VariableData var, string valEdit)
        {
            return this.VarFromEdit(var, valEdit);
        }

        /// <summary>
        /// Turns WriteValue into the value sent to the device, using the variable's raw write rule
        /// when that rule exists and its parameter count matches; otherwise WriteValue is returned
        /// unchanged. Parameters resolve as in VarFromEdit, but without clamping, so
        /// Convert.ChangeType or Convert.ToInt32 can throw OverflowException for an out-of-range
        /// value.
        /// </summary>
        private int ApplyRawWriteRule(VariableData var)
        {
            int value = var.WriteValue;
            if (rules.ContainsKey(var.RawWriteRuleName))
            {
                Rule rule = (Rule)rules[var.RawWriteRuleName];
                object[] pars = new object[rule.Pars.Count];
                if (var.RawWriteRulePars.Length == rule.Pars.Count)
                {
                    int index = 0;
                    object tmpVal;
                    foreach (RulePar rulePar in rule.Pars.Values)
                    {
                        if (var.RawWriteRulePars[index] == var.Name ||
                            var.RawWriteRulePars[index] == "MYVALUE")
                        {
                            tmpVal = value;
                        }
                        else if (varList.ContainsKey(var.RawWriteRulePars[index]))
                        {
                            tmpVal = varList[var.RawWriteRulePars[index]].WriteValue;
                        }
                        else
                        {
                            tmpVal = double.Parse(var.RawWriteRulePars[index]);
                        }
                        pars[index] = Convert.ChangeType(tmpVal, rulePar.ParType);
                        index++;
                    }
                    value = Convert.ToInt32(Convert.ChangeType(rule.Execute.Invoke(pars), rule.ReturnType));
                }
            }
            return value;
        }

        /// <summary>
        /// Copies a referenced variable's WriteValue into Min or Max, so a limit follows pending
        /// edits as well as values read from the device. Reference names go through GetVarData, and
        /// unknown ones leave the limit unchanged. The method always returns true.
        /// </summary>
        public bool UpdateMinMax()
        {
            foreach (VariableData var in varList.Values)
            {
                if (var.MaxRifName != "")
                {
                    VariableData rif = this.GetVarData(var.MaxRifName);
                    if (rif != null)
                    {
                        var.Max = rif.WriteValue;
                    }
                }
                if (var.MinRifName != "")
                {
                    VariableData rif = this.GetVarData(var.MinRifName);
                    if (rif != null)
                    {
                        var.Min = rif.WriteValue;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Lists the read-write variables whose pending WriteValue lies outside [Min, Max], in
        /// varList order. Call UpdateMinMax first, so that referenced limits are current.
        /// </summary>
        public List<string> CheckMinMax(List<string> inList)
        {
            List<string> result = new List<string>();
            foreach (VariableData var in varList.Values) 
                if (var.RW == VariableData.ReadWriteMode.RW)
                {
                    if (var.WriteValue > var.Max || var.WriteValue < var.Min)
                    {
                        result.Add(var.Name);
                    }
                }
            return result;
        }
        /// <summary>
        /// Number of watched variables that the driver accepted when watching last started.
        /// </summary>
        int watchVarCount = 0;
        WatchStatus status = WatchStatus.STOP;


        // increments each time we enter the GetWatchedVars() function 
        // decrements each time we exit the GetWatchedVars() function 
        int stackDepth = 0;

        /// <summary>
        /// Lock object that makes overlapping timer callbacks read samples one at a time.
        /// </summary>
        string lockGetWatchedVars = "LOCK";


        /// <summary>
        /// Snapshot of the watched variables, rebuilt only on the change from STOP to RUN.
        /// Variables added on the fly are not in it.
        /// </summary>
        List<VariableData> watchedVarList;

        /// <summary>
        /// Change the status of watching to the desired status <c>newStatus</c>.<seealso cref="WatchStatus"/>
        /// </summary>
        private bool WatchChangeStatus(WatchStatus newStatus)
        {
            return this.WatchChangeStatus(newStatus, false);
        }

        /// <summary>
        /// Change the status of watching to the desired status <c>newStatus</c>.<seealso cref="WatchStatus"/>
        /// </summary>
        /// <param name="newStatus">The status you want to go in</param>
        private bool WatchChangeStatus(WatchStatus newStatus, bool forceStop)
        {
            Util.LogIt(Util.LogLevel.TRACE, "VarManager.WatchChangeStatus NewStatus:{0}", newStatus.ToString());
            // Only STOP to RUN and RUN to STOP do any work. Any other current status, such as
            // REPLAY, is left as it is, and the method reports whether it now equals the requested
            // status.
            switch (status)
            {
                case WatchStatus.STOP:
                    switch (newStatus)
                    {
                        case WatchStatus.STOP:
                            //Do nothing.
                            break;
                        case WatchStatus.RUN:
                            // Startup order: register the sampled variables, restart sampling,
                            // reset the depth counter, take the snapshot read by GetWatchedVars,
                            // clear and enable virtualization, then set the virtualization flags.
                            // Status becomes RUN only after all of these.
                            watchVarCount = SetWatchedVars();
                            Driver.Sampled_Variable_Control((byte)Sampled.Sampled_Restart);
                            stackDepth = 0;
                            BuildWatchedVarList();
                            Driver.Virtualized_Variable_Control((byte)Virtualized.Virtualized_Enable_Clear);
                            Driver.Virtualized_Variable_Control((byte)Virtualized.Virtualized_Enable);
                            this.SetVirtualizationVars();
                            status = WatchStatus.RUN;
                            break;
                    }
                    break;
                case WatchStatus.RUN:
                    switch (newStatus)
                    {
                        case WatchStatus.STOP:
                            // Sampling is removed first, so no new callbacks start. The loop then
                            // waits, in 200 ms steps, until in-flight reads have finished. This
                            // blocks the calling thread.
                            Driver.Sampled_Variable_Control((byte)Sampled.Sampled_Remove_All);
                            while (stackDepth > 0)
                            {
                                Thread.Sleep(200);
                            }
                            Driver.Virtualized_Variable_Control((byte)Virtualized.Virtualized_Disable);
                            this.status = WatchStatus.STOP;
                            break;
                        case WatchStatus.RUN:
                            break;
                    }
                    break;
            }




            // The logger follows the resulting status: it starts when watching runs and stops
            // otherwise. It also runs on a no-op request, if its state does not match.
            if (this.status == WatchStatus.RUN)
            {
                if (this.logger != null && !this.logger.IsRunning())
                {
                    this.logger.Start();
                }
            }
            else
            {
                if (this.logger != null && this.logger.IsRunning())
                {
                    this.logger.Stop();
                }
            }
            return this.status == newStatus;
        }

        private void BuildWatchedVarList()
        {
            watchedVarList = new List<VariableData>();
            foreach (VariableData var in varList.Values)
            {
                if (var.Watched)
                    watchedVarList.Add(var);
            }
        }

        /// <summary>
        /// Clears virtualization and then writes the WriteValue of each virtual variable in
        /// Virtualized mode to the device. It returns how many writes the driver accepted; all
        /// other modes are skipped.
        /// </summary>
        private int SetVirtualizedVars()
        {
            Util.LogIt(Util.LogLevel.TRACE, "VarManager.SetVirtualizedVars");
            Driver.Virtualized_Variable_Control((byte)Virtualized.Virtualized_Enable_Clear);

            int count = 0;
            foreach (VariableData var in varList.Values)
            {
                if (var.Virtual)
                {
                    switch (var.Mode)
                    {
                        case VariableData.RunMode.Real:
                        case VariableData.RunMode.SemiVirtualized:
                            continue;
                        case VariableData.RunMode.Virtualized:
                            if (Driver.Set_Variable(var.Address, (byte)var.Length,
                                (byte)var.BitPosition, var.Signed, GenericValue.ToUInt(var.WriteValue, var)) == 0)
                                count++;
                            break;
                        default:
                            continue;
                    }
                }
            }
            return count;
        }

        /// <summary>
        /// Turns on the driver's virtualization flag for each virtual variable in Virtualized mode
        /// and counts the accepted calls. Real and SemiVirtualized variables keep reading the
        /// device.
        /// </summary>
        private int SetVirtualizationVars()
        {
            Util.LogIt(Util.LogLevel.TRACE, "VarManager.SetVirtualizationVars");
            int count = 0;
            foreach (VariableData var in varList.Values)
            {
                if (var.Virtual)
                {
                    switch (var.Mode)
                    {
                        case VariableData.RunMode.Real:
                        case VariableData.RunMode.SemiVirtualized:
                            continue;
                        case VariableData.RunMode.Virtualized:
                            if (Driver.Set_Virtualization(var.Address, (byte)var.Length,
                                (byte)var.BitPosition, true) == 0)
                                count++;
                            break;
                        default:
                            continue;
                    }
                }
            }
            return count;
        }

        /// <summary>
        /// Removes all sampled variables from the driver before registering the watched ones, so a
        /// restart never keeps stale registrations.
        /// </summary>
        private int SetWatchedVars()
        {
            Util.LogIt(Util.LogLevel.TRACE, "VarManager.SetWatchedVars");
            Driver.Sampled_Variable_Control((byte)Sampled.Sampled_Remove_All);
            int count = 0;
            foreach (VariableData var in varList.Values)
            {
                if (var.Watched)
                    if (Driver.Set_Sampled_Variable(var.Address, (byte)var.Length,
                        (byte)var.BitPosition, true) == 0)
                        count++;
            }
            return count;
        }

        /// <summary>
        /// Runs on a timer thread for each driver sample. It updates ReadValue, timestamp and
        /// status of every snapshot variable but never WriteValue, so pending edits survive. On the
        /// first failed read it returns false, and variables read before that keep their new
        /// values. The depth counter is raised before the lock, so it also counts callbacks waiting
        /// on the lock.
        /// </summary>
        private bool GetWatchedVars()
        {
            this.stackDepth++;
            Util.LogIt(Util.LogLevel.TRACE, "VarManager.GetWatchedVars");
            uint rawValue;
            int value;
            lock (this.lockGetWatchedVars)
            {
                foreach (VariableData var in watchedVarList)
                {
                    value = 0;
                    if (Driver.Get_Sampled_VariableEx(var.Address, (byte)var.Length, (byte)var.BitPosition, (byte)var.Dimension, var.Signed, out rawValue) == 0)
                    {
                        value = GenericValue.ToInt(rawValue,var);
                        var.ReadValue = value;
                        var.Timestamp = DateTime.Now;
                        var.ReadStatus = VariableData.ReadStatusOption.OK;
                        // Logged variables are pushed as display text through VarToShow, using the
                        // timestamp in the culture's general date-time format.
                        if (var.Logged && logger != null)
                            logger.Push(var.Name, this.VarToShow(var.Name, true, var.ReadValueG.GetValue(var)), var.Timestamp.ToString("G"));
                    }
                    else
                    {
                        // An early return here releases this callback's count in stackDepth
                        // before leaving.
                        this.stackDepth--;
                        return false;
                    }
                }
            }
            // A depth above 5 means many callbacks have piled up. The counter is reset to zero and
            // false is returned, which the caller reports as -1. Example: six overlapping
            // callbacks trigger the reset.
            if (this.stackDepth > 5)
            {
                this.stackDepth = 0;
                return false;
            }
            else
            {
                this.stackDepth--;
                return true;
            }
        }

        /// <summary>
        /// Statistics are reset only when starting from STOP. A failed sample-time call returns
        /// false before anything else changes. The callback delegate is kept in a field, so it
        /// stays referenced while the driver holds it. When already running, only the period and
        /// callback are updated, and true is returned.
        /// </summary>
        public bool WatchRun(int millisecs)
        {
            Util.LogIt(Util.LogLevel.TRACE, "VarManager.WatchRun MilliSecs:{0}", millisecs);
            if (status == WatchStatus.STOP)
                foreach (VariableData var in varList.Values)
                    var.StatReset();
            watchPeriod = millisecs;
            if (Driver.Set_SampleTime(watchPeriod) != 0)
                return false;
            callback = new delegateMethod(this.WatchCallback);
            Driver.Sampled_Variable_Callback(callback);
            return this.WatchChangeStatus(WatchStatus.RUN); ;
        }

        /// <summary>
        /// Stop the watching function.
        /// </summary>
        /// <returns>True if status is STOP</returns>
        public bool WatchStop()
        {
            return this.WatchStop(false);
        }
        public bool WatchStop(bool force)
        {
            Util.LogIt(Util.LogLevel.TRACE, "VarManager.WatchStop");

            return this.WatchChangeStatus(WatchStatus.STOP, force);
        }

        /// <summary>
        /// Get the Watching status.<seealso cref="WatchStatus"/>
        /// </summary>
        public WatchStatus WatchGetStatus()
        {
            return status;
        }

        /// <summary>
        /// varName must name a loaded variable. Only the driver registration changes: the Watched
        /// flag and the snapshot do not, so samples for the added variable are not stored until
        /// watching restarts. With watch false nothing happens.
        /// </summary>
        public void WatchAddVarOnTheFly(string varName, bool watch, bool @event)
        {
            Util.LogIt(Util.LogLevel.TRACE, "VarManager.WatchAddVarOnTheFly VarName:{0}", varName);
            VariableData var = GetVarData(varName);
            if (watch)
            {
                Driver.Set_Sampled_Variable(var.Address, (byte)var.Length, (byte)var.BitPosition, true);
                if (status == WatchStatus.RUN || status == WatchStatus.REPLAY)
                {
                    // Invoca la procedura contenuta nel driver che rinizializza la 
                    Driver.Sampled_Variable_Control((byte)Sampled.Sampled_Restart);
                }
            }
        }

        /// <summary>
        /// varName must name a loaded variable. The variable stays in the snapshot until watching
        /// restarts, and it is removed only from the driver's sampling.
        /// </summary>
        public void WatchRemoveVarOnTheFly(string varName, bool watch, bool @event)
        {
            Util.LogIt(Util.LogLevel.TRACE, "VarManager.WatchRemoveVarOnTheFly VarName:{0}", varName);
            VariableData var = GetVarData(varName);
            if (watch)
            {
                Driver.Set_Sampled_Variable(var.Address, (byte)var.Length, (byte)var.BitPosition, false);
                if (status == WatchStatus.RUN || status == WatchStatus.REPLAY)
                {
                    // Invoca la procedura contenuta nel driver che rinizializza la 
                    Driver.Sampled_Variable_Control((byte)Sampled.Sampled_Restart);
                }
            }
        }

        #region EVENTS-DELEGATES

        delegateMethod callback;
        System.Threading.Timer timerDelayWatch;
        TimerCallback delayWatchCallBack;

        /// <summary>
        /// Defers the sample read to a one-shot thread-pool timer due after 1 ms; a period of -1
        /// means it does not repeat. Each callback creates a new timer and overwrites the field.
        /// </summary>
        private void WatchCallback()
        {
            // Wait for a very small time value before accessing getSampled
            delayWatchCallBack = new TimerCallback(DelayedWatchCallBack);
            timerDelayWatch = new System.Threading.Timer(delayWatchCallBack);
            timerDelayWatch.Change(1, -1);
        }
        /// <summary>
        /// A successful read raises OnNewSampleArrived with the sample period, and a failure raises
        /// it with -1. Any exception is logged and not rethrown. The depth counter is reset, which
        /// releases any stop or virtualization call waiting on it.
        /// </summary>
        private void DelayedWatchCallBack(Object state)
        {
            try
            {
                if (GetWatchedVars())
                {
                    if (this.OnNewSampleArrived != null)
                    {
                        this.OnNewSampleArrived(this.watchPeriod);
                    }
                }
                else
                {
                    if (this.OnNewSampleArrived != null)
                    {
                        this.OnNewSampleArrived(-1);
                    }
                }
            }
            catch (Exception e)
            {
                stackDepth = 0;
                Util.LogIt(Util.LogLevel.ERROR, "DelayedWatchCallBack Ex:" + e.Message);
            }

        }

        #endregion
        #region INIT

        /// <summary>
        /// Main configurations create one VariableData per variable; a name repeated anywhere makes
        /// Add throw. The E2PROM and text configurations then only attach alternative addresses to
        /// variables already loaded, and a name missing from the main configurations throws
        /// KeyNotFoundException. Finally the rules are stored and the name lists are sorted by read
        /// and write sequence.
        /// </summary>
        private Dictionary<string, VariableData> LoadVarList(File2CF file2CF, File2CT file2ct)
        {
            Util.LogIt(Util.LogLevel.TRACE, "VarManager.LoadVarList");
            fathers = new Dictionary<string, List<string>>();
            this.varList = new Dictionary<string, VariableData>();
            String configuration = "";

            List<string> vars = new List<string>();
            List<int> intR = new List<int>();
            List<int> intW = new List<int>();
            string[] pars;
            string readCode;
            string[] writePars;
            string writeCode;
            string[] rawpars;
            string rawcode;
            VariableData var;
            foreach (Configuration conf in file2CF.Configurations.Values)
            {
                configuration = conf.Name;
                foreach (File2CFHelper.HighLevel.CF.Category cat in conf.Categories.Values)
                {
                    foreach (File2CFHelper.HighLevel.CF.Variable v in cat.Variables.Values)
                    {
                        #region COMPILE_RULE
                        pars = new string[0];
                        readCode = "";
                        int index;
                        if (v.EvaluateReadCode != null)
                        {
                            index = 0;
                            pars = new string[v.EvaluateReadCode.Parameters.Count];
                            foreach (File2CFHelper.HighLevel.CF.Parameter p in v.EvaluateReadCode.Parameters.Values)
                            {
                                // A named parameter is kept as a name (a variable or "MYVALUE")
                                // and otherwise its literal value is kept. The rule evaluators
                                // depend on this to tell names from numbers.
                                if (!string.IsNullOrEmpty(p.Name))
                                    pars[index] = p.Name;
                                else
                                    pars[index] = p.Value;
                                index++;
                            }
                            readCode = v.EvaluateReadCode.Name;
                        }

                        writePars = new string[0];
                        writeCode = "";
                        if (v.EvaluateWriteCode != null)
                        {
                            index = 0;
                            writePars = new string[v.EvaluateWriteCode.Parameters.Count];
                            foreach (File2CFHelper.HighLevel.CF.Parameter p in v.EvaluateWriteCode.Parameters.Values)
                            {
                                if (!string.IsNullOrEmpty(p.Name))
                                    writePars[index] = p.Name;
                                else
                                    writePars[index] = p.Value;
                                index++;
                            }                            
                            writeCode = v.EvaluateWriteCode.Name;
                        }

                        rawpars = new string[0];
                        rawcode = "";
                        if (v.EvaluateRawWriteCode != null)
                        {
                            index = 0;
                            rawpars = new string[v.EvaluateRawWriteCode.Parameters.Count];
                            foreach (File2CFHelper.HighLevel.CF.Parameter p in v.EvaluateRawWriteCode.Parameters.Values)
                            {
                                if (!string.IsNullOrEmpty(p.Name))
                                    rawpars[index] = p.Name;
                                else
                                    rawpars[index] = p.Value;
                                index++;
                            }
                            rawcode = v.EvaluateRawWriteCode.Name;
                        }
                        #endregion

                        // Each variable records the name of the main configuration that declared
                        // it, and it starts with its default as both read and write value.
                        var = new VariableData(v.Name, v.Dimension, v.Length, v.BitPosition, v.Address,
                            v.Type, v.RW, v.AccessLevel, v.Signed, v.Min, v.Max, v.MinRif, v.MaxRif,
                            v.Volatile, v.Default, v.ViewFormat, v.Order, v.Description, v.DescriptionKey,
                            configuration, v.Virtualizable, VariableData.IODef.CURRENT, v.FieldFormat, v.Alarm,
                            false, v.Visibility, v.Visibility, v.Uploadability, v.Uploadability,
                            v.FirstStartup, v.FirstStartup, v.Default, v.Default, lang, v.Father,
                            v.VisibilityAddress, v.VisibilityLength, v.VisibilityBitPosition,v.VisibilityDefault,
                            v.UploadabilityAddress, v.UploadabilityLength, v.UploadabilityBitPosition, v.UploadabilityDefault,
                            v.FirstStartupAddress, v.FirstStartupLength, v.FirstStartupBitPosition, v.FirstStartupDefault,
                            v.FunctionType, readCode, pars, writeCode, writePars, rawcode, rawpars, v.Force, file2ct, v.EasyIndex, new int[0]
                            );
                        varList.Add(v.Name, var);
                        if (v.Father != "")
                        {
                            if (!fathers.ContainsKey(v.Father))
                                fathers.Add(v.Father, new List<string>());
                            fathers[v.Father].Add(v.Name);
                        }
                        vars.Add(v.Name);
                        intR.Add(v.ReadSeq);
                        intW.Add(v.WriteSeq);
                    }
                }
            }
            foreach (Configuration conf in file2CF.E2PROM_Configurations.Values)
            {
                configuration = conf.Name;
                foreach (File2CFHelper.HighLevel.CF.Category cat in conf.Categories.Values)
                {
                    foreach (File2CFHelper.HighLevel.CF.Variable v in cat.Variables.Values)
                    {
                        var = varList[v.Name];
                        var.AddressE2P = v.Address;
                        var.VisibilityAddressE2P = v.VisibilityAddress;
                        var.UploadabilityAddressE2P = v.UploadabilityAddress;
                        var.FirstStartupAddressE2P = v.FirstStartupAddress;
                    }
                }
            }

            foreach (Configuration conf in file2CF.File_Txt_Configurations.Values)
            {
                configuration = conf.Name;
                foreach (File2CFHelper.HighLevel.CF.Category cat in conf.Categories.Values)
                {
                    foreach (File2CFHelper.HighLevel.CF.Variable v in cat.Variables.Values)
                    {
                        var = varList[v.Name];
                        var.AddressTXT = v.Address;
                        var.VisibilityAddressTXT = v.VisibilityAddress;
                        var.UploadabilityAddressTXT = v.UploadabilityAddress;
                        var.FirstStartupAddressTXT = v.FirstStartupAddress;
                    }
                }
            }

            this.rules = file2CF.Rules;
            string[] tmpVarList1 = new string[vars.Count];
            vars.CopyTo(tmpVarList1, 0);
            string[] tmpVarList2 = new string[vars.Count];
            vars.CopyTo(tmpVarList2, 0);
            int[] tmpIntList1 = new int[intR.Count];
            intR.CopyTo(tmpIntList1, 0);
            int[] tmpIntList2 = new int[intW.Count];
            intW.CopyTo(tmpIntList2, 0);
            // Array.Sort with keys sorts the names by their sequence numbers. Example: names [A,
            // B, C] with sequences [3, 1, 2] give [B, C, A]. The sort is not stable, so names with
            // equal sequence numbers come out in no set order.
            Array.Sort(tmpIntList1, tmpVarList1);
            Array.Sort(tmpIntList2, tmpVarList2);
            sortedVarForRead = new List<string>(tmpVarList1);
            sortedVarForWrite = new List<string>(tmpVarList2);
            return varList;
        }
        /// <summary>
        /// Drops everything up to and including the first dot. Example: "A.B.C" becomes "B.C", and
        /// a name without a dot is returned as is. A null name throws.
        /// </summary>
        private string FixName(string varName)
        {
            string tmp;
            int dotPos = varName.IndexOf('.');
            if (dotPos >= 0)
                tmp = varName.Substring(dotPos + 1);
            else
                tmp = varName;
            return tmp;
        }
        #endregion

        public IVarFilter CurrentFilter
        {
            get { return filter; }
        }

        public int AccessLevel
        {
            get { return accessLevel; }
            // The setter also pushes the level to the filter once Init has created it.
            set { accessLevel = value; if (filter != null) filter.AccessLevel = value; }
        }

        #region IVarManager Members

        /// <summary>
        /// Raised from the timer thread in DelayedWatchCallBack, so handlers that touch the UI must
        /// marshal to its thread.
        /// </summary>
        public event OnNewSampleArrivedDelegate OnNewSampleArrived;

        public event OnNewEventSampleArrivedDelegate OnNewEventSampleArrived;

        /// <summary>
        /// Start or stop Virtualizing the variable <c>varName</c>
        /// </summary>
        public void Virtualize(string varName)
        {
            VariableData var = GetVarData(varName);
            this.Virtualize(var);
        }

        /// <summary>
        /// Acts only while watching and only for virtual variables. Real turns virtualization off;
        /// Virtualized turns it on and writes WriteValue to the device. Both first wait until no
        /// sample read is in progress. Other modes do nothing. Called through the public overload,
        /// an unknown name gives a null variable, which throws here.
        /// </summary>
        private void Virtualize(VariableData var)
        {
            if (this.status != WatchStatus.STOP)
            {
                if (var.Virtual)
                {
                    switch (var.Mode)
                    {
                        case VariableData.RunMode.Real:
                            while (stackDepth > 0)
                                Thread.Sleep(200);
                            Driver.Set_Virtualization(
                                var.Address, (byte)var.Length, (byte)var.BitPosition, false);
                            break;
                        case VariableData.RunMode.Virtualized:
                            while (stackDepth > 0)
                                Thread.Sleep(200);
                            Driver.Set_Virtualization(var.Address, (byte)var.Length,
                                (byte)var.BitPosition, true);
                            uint rawValue = GenericValue.ToUInt(var.WriteValue, var);
                            Driver.Set_VariableEx(
                                var.Address, (byte)var.Length, (byte)var.BitPosition,(byte)var.Dimension, var.Signed, rawValue);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// These members throw on every call; only running and stopping the watch are supported
        /// here.
        /// </summary>
        public bool WatchPause()
        {
            throw new Exception("VarManager.WatchPause: MPXPro does not support this method.");
        }

        public bool WatchStep()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public IWatch CurrentWatch
        {
            get { throw new Exception("VarManager.CurrentWatch: MPXPro does not support this method."); }
        }

        public void SetCondition(ICondition condition)
        {
            throw new Exception("VarManager.SetCondition: MPXPro does not support this method.");
        }

        public Dictionary<string, ICondition> ConditionList
        {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        #endregion
    }
}
