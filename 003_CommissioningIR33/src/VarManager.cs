/*
 * Builds an in-memory parameter model from a File2CF and moves its values to and from a controller
 * through the driver. LoadVarList fills one dictionary of VariableData from every configuration,
 * adds E2PROM and text-file addresses, and orders names by their read and write sequence numbers.
 * Init then loads categories (first configuration only), access levels and setups, the setups
 * going into the shared Config.ConfigStore.Setups. Editing calls tag entries with
 * Origin.Workspace; FillWorkspace exports only those entries, and ApplyWorkspace runs Init again
 * before merging a saved workspace back in. Watching runs as WatchRun, then WatchChangeStatus;
 * each driver callback starts a one-shot timer that reads samples, logs them and raises
 * OnNewSampleArrived. Init must have run, which the constructor does when given a 2CF, before most
 * other calls, because they dereference varList, categories, rules and fathers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using CommissioningCommon;
using File2CFHelper.HighLevel;
using File2CFHelper.HighLevel.CF;
using IDriver;
using Category = CommissioningCommon.Category;

namespace CommissioningIR33
{
    /// <summary>
    /// Holds the parameter model for one controller. It keeps variable definitions, categories,
    /// access levels and rules built from the configuration files. It moves values between the
    /// model and the device through the driver, and runs sampled watching with optional logging.
    /// PJEZ's VarManager over IR33's Config.ConfigStore (the addresses of the source and of DataDest),
    /// reading and writing through the calls the IR33 driver serves (Get/Set_Variable, Get/Set_Visibility).
    /// </summary>
    public class VarManager : IVarManager
    {
        #region Attributes

        /// <summary>
        /// Keyed by the variable name exactly as the 2CF gives it; public lookups pass through
        /// FixName first. LoadVarList replaces this dictionary on each Init.
        /// </summary>
        private Dictionary<string, VariableData> varList;
        /// <summary>
        /// The three source files are kept so that ApplyWorkspace can rebuild the whole model from
        /// them before it applies workspace changes.
        /// </summary>
        private File2CF file2CF;
        private File2CD file2CD;
        private File2CT file2CT;
        /// <summary>
        /// Built only from the configuration whose name GetConfigurations returns first, plus any
        /// categories added later by CategoryAdd. Keyed by category name.
        /// </summary>
        private Dictionary<string, Category> categories;
        /// <summary>
        /// Keyed by level name; entries come from the 2CD, from AccessLevelAdd and from
        /// ApplyWorkspace.
        /// </summary>
        private Dictionary<string, UserRight> accessLevels;
        private int accessLevel = -1; //maximum access level loaded
        /// <summary>
        /// Sample period in milliseconds, handed to Set_SampleTime and passed to OnNewSampleArrived
        /// after each successful sample.
        /// </summary>
        private int watchPeriod;
        /// <summary>
        /// Null when no logger has been set up, or when InitLogger was given a path whose directory
        /// does not exist.
        /// </summary>
        private Logger logger;
        /// <summary>
        /// Rebuilt by every Init over the current varList and categories; GetFiltered falls back to
        /// every variable name when the filter yields null.
        /// </summary>
        private IVarFilter filter;
        /// <summary>
        /// Assigned after Init in the constructor; loading and Init make no device calls, so a
        /// manager can be built before any driver exists.
        /// </summary>
        private IDriver.IDriver Driver;
        private string lang;
        /// <summary>
        /// Maps each father name to the names of the variables that list it as father; the
        /// SetWrite* methods use it to copy a setting to every sibling.
        /// </summary>
        private Dictionary<string, List<string>> fathers;
        /// <summary>
        /// Every variable name ordered by its read sequence number; GetSortedVariablesForRead
        /// filters this list.
        /// </summary>
        private List<string> sortedVarForRead;
        private List<string> sortedVarForWrite;
        /// <summary>
        /// Rule objects from the 2CF, keyed by rule name; VarToShow, VarFromEdit and
        /// ApplyRawWriteRule look them up by the names stored in each variable.
        /// </summary>
        private Dictionary<string, Rule> rules;
        /// <summary>
        /// How many variables the driver accepted for sampling at the last start; it is stored but
        /// not read anywhere here.
        /// </summary>
        private int watchVarCount;
        /// <summary>
        /// Changed only by WatchChangeStatus, which moves between Stopped and Running.
        /// </summary>
        private WatchStatus status;
        /// <summary>
        /// Number of GetWatchedVars calls running at once, changed with Interlocked because timer
        /// callbacks run on thread-pool threads.
        /// </summary>
        private int stackDepth;
        /// <summary>
        /// A snapshot of the Watched variables taken when watching starts; GetWatchedVars reads
        /// only these.
        /// </summary>
        private List<VariableData> watchedVarList;
        /// <summary>
        /// Holds the delegate that WatchRun hands to the driver, so the manager keeps a reference
        /// to it for as long as the manager lives.
        /// </summary>
        private delegateMethod callback;
        /// <summary>
        /// Replaced on every driver callback by a new one-shot timer.
        /// </summary>
        private System.Threading.Timer timerDelayWatch;
        private TimerCallback delayWatchCallBack;
        #endregion

        #region Constructors

        public VarManager(File2CF file2CF, File2CD file2CD, File2CT file2ct, String lang, IDriver.IDriver driver)
        {
            Util.LogIt(Util.LogLevel.Notify, "VarManager Created");
            this.file2CF = file2CF;
            this.file2CD = file2CD;
            file2CT = file2ct;
            this.lang = lang;

            // Without a 2CF, varList, categories, rules and the sorted lists stay null until Init
            // is called explicitly.
            if (file2CF != null)
            {
                Init( file2CF, file2CD, file2ct );
            }

            this.Driver = driver;
        }

        #endregion

        #region Methods

        #region VarManager Managment

        /// <summary>
        /// Initialize VarManager with some source file
        /// </summary>
        /// <param name="file2CF">Source for initialize</param>
        /// <param name="file2CD">Source for initialize</param>
        /// <param name="file2ct">Source for initialize</param>
        public void Init( File2CF file2CF, File2CD file2CD, File2CT file2ct )
        {
            // The order below matters: categories and the filter refer to names that LoadVarList
            // has just loaded, and InitAccessLevels and InitCustomSetups read the 2CD stored just
            // above.
            Util.LogIt( Util.LogLevel.Debug, "VarManager.Init" );

            DateTime start = DateTime.Now;

            this.file2CF = file2CF;
            this.file2CD = file2CD;
            file2CT = file2ct;

            // LoadVarList also rebuilds fathers, rules and both sorted name lists, and it assigns
            // the varList field itself as well as returning it.
            varList = this.LoadVarList( file2CF, file2ct );

            // Categories come from only one configuration: the first name GetConfigurations
            // yields, in dictionary enumeration order. With no configurations, categories keeps
            // its previous value, which is null on the first Init.
            if ( file2CF.Configurations.Count > 0 )
            {
                InitCategories2CF( this.GetConfigurations( file2CF.Configurations )[ 0 ] );
            }

            InitCategories2CD();
            InitAccessLevels();
            InitCustomSetups();

            // A new filter is built on every Init, so a filter obtained earlier through
            // CurrentFilter no longer reflects this manager's lists.
            filter = new VarFilter( varList, categories );
        }

        private void InitCustomSetups()
        {
            // A fresh dictionary is built each time, so setups from an earlier Init or workspace
            // are dropped; with no 2CD the shared store ends up empty.
            Dictionary<string, Setup> setups = new Dictionary<string, Setup>();

            if ( file2CD != null )
            {
                Setup setup;
                VarArray.Variable var;
                foreach (File2CFHelper.HighLevel.CD.Setup fileSetup in file2CD.Setups.Values)
                {
                    setup = new Setup( fileSetup.Name );
                    foreach ( File2CFHelper.HighLevel.CD.SetupVariable fileVar in fileSetup.Variables.Values )
                    {
                        // Each setup variable keeps the file's value, cast to int, and its
                        // visibility; setup.AddVariable decides how repeated names are handled.
                        var = new VarArray.Variable( fileVar.Name, (int)fileVar.Value, fileVar.Visibility );
                        setup.AddVariable( var );
                    }

                    setups.Add( setup.Name, setup );
                }
            }

            // Replaces the shared static store that ApplyWorkspace later merges into and
            // FillWorkspace reads from.
            Config.ConfigStore.Setups = setups;
        }

        /// <summary>
        /// Initialize logger with new filename; verify if directory passed exists; if logger is running will continue logging after new file opens
        /// </summary>
        /// <param name="filename">new filename</param>
        public void InitLogger(String filename)
        {
            // Records whether logging was active so the new logger can resume it; a stopped logger
            // stays stopped after the swap.
            bool restart = false;

            //if is running must restart at the end
            if (logger != null)
            {
                if (logger.IsRunning())
                {
                    restart = true;
                    logger.Stop();
                }
            }

            //verify if directory exists
            if (Directory.Exists(Path.GetDirectoryName(filename)))
            {
                logger = new Logger(filename);

                if (restart)
                {
                    logger.Start();
                }
            }
            else
            {
                // Dropping the logger means watching continues but no samples are pushed, because
                // GetWatchedVars and WatchChangeStatus both check for null.
                logger = null;
            }
        }

        public LoggerStatus GetLoggerStatus()
        {
            if (logger == null)
            {
                return LoggerStatus.DoNotExist;
            }

            return logger.IsRunning() ? LoggerStatus.Running : LoggerStatus.Stopped;
        }

        /// <summary>
        /// Initialize categories with file '2CF'
        /// </summary>
        public void InitCategories2CF( String configuration )
        {
            // Rebuilds the category dictionary from scratch, so workspace changes made to
            // categories earlier are lost.
            Util.LogIt( Util.LogLevel.Debug, "VarManager.InitCategories" );
            categories = new Dictionary<string, Category>();
            categories.Clear();

            if ( file2CF != null )
            {
                List<string> list;
                Category category;
                // Every configuration whose name matches is scanned; if the same category name
                // appears more than once, the last one read replaces the earlier ones.
                foreach (Configuration config in file2CF.Configurations.Values)
                {
                    if(config.Name == configuration)
                    {
                        foreach (File2CFHelper.HighLevel.CF.Category fileCat in config.Categories.Values)
                        {
                            list = new List<string>();

                            foreach (File2CFHelper.HighLevel.CF.Variable fileVar in fileCat.Variables.Values)
                            {
                                list.Add( fileVar.Name );
                            }

                            // File categories are not erasable, so CategoryRemove and
                            // CategoryRename leave them in place.
                            category = new Category();
                            category.Hide = false;
                            category.Erasable = false;
                            category.Name = fileCat.Name;
                            category.Variables = list;
                            category.Origin = Origin.File;
                            // An empty translation key makes GetCategoryTranslation fall back to
                            // the category name.
                            category.TranslationKey = fileCat.TrasnlationKey;

                            if ( categories.ContainsKey( fileCat.Name ) )
                            {
                                categories.Remove( fileCat.Name );
                            }

                            categories.Add( fileCat.Name, category );
                        }
                    }
                }
            }
        }

        public void InitCategories2CD()
        {
            //Workspace not manage categories
        }

        /// <summary>
        /// Initialize access levels with file '2CD'
        /// </summary>
        private void InitAccessLevels()
        {
            Util.LogIt( Util.LogLevel.Debug, "VarManager.InitAccessLevels" );

            // Without a 2CD the dictionary stays empty, and lookups by name such as
            // GetAccessLevelFromName then throw.
            accessLevels = new Dictionary<string, UserRight>();
            if ( file2CD != null )
            {
                foreach (File2CFHelper.HighLevel.CD.AccessLevel fileAccessLevel in file2CD.AccessLevels.Values)
                {
                    // Dictionary.Add throws if the 2CD lists the same level name twice.
                    accessLevels.Add( fileAccessLevel.Name, new UserRight( fileAccessLevel.Name, fileAccessLevel.Password, fileAccessLevel.Level, Origin.Default ) );
                }

                // Raises accessLevel to the highest level number loaded; for example, with levels
                // 1, 3 and 2 and a start of -1, it ends at 3. The value is never lowered here.
                foreach (UserRight level in accessLevels.Values)
                {
                    if ( level.AccessLevel > accessLevel )
                    {
                        accessLevel = level.AccessLevel;
                    }
                }
            }
        }

        /// <summary>
        /// Restore the default value of variables
        /// </summary>
        public void RestoreDefaults()
        {
            Util.LogIt( Util.LogLevel.Debug, "VarManager.RestoreDefaults" );

            // Both the read and write sides are reset to the default, so HasBeenModified reports
            // false afterwards; visibility and the other flags are left as they are.
            foreach ( VariableData var in varList.Values )
            {
                var.ReadValue = (int)var.Default;
                var.ReadStatus = VariableData.ReadStatusOption.NotRead;
                var.WriteValue = (int)var.Default;
                var.WriteStatus = VariableData.WriteStatusOption.NotWritten;
            }
        }


        #endregion

        #region CommissioningManager Interface

        public IVarFilter CurrentFilter
        {
            // Returns the filter object that Init built; it is replaced on the next Init.
            get { return this.filter; } 
        }

        #region Special Methods

        /// <summary>
        /// Return a string of configurations name that are into the configs argument passed
        /// </summary>
        /// <param name="configs">Configurations that should be returned</param>
        /// <returns>string[] of configuration names</returns>
        public String[] GetConfigurations( Dictionary<String, Configuration> configs )
        {
            String[] list = null;
            // Returns null instead of an empty array when no 2CF is loaded. The order follows
            // dictionary enumeration, which Init relies on to pick the first configuration.
            if ( file2CF != null )
            {
                int i = 0;
                list = new String[configs.Count];
                foreach (Configuration cfg in configs.Values)
                {
                    list[i] = cfg.Name;
                    i++;
                }
            }
            return list;
        }

        /// <summary>
        /// Return a dictionary with all categories - from '2CF' or '2CD'
        /// </summary>
        /// <returns>Dictionary with categories</returns>
        public Dictionary<String, Category> GetCategories()
        {
            // The live dictionary is returned, so callers' changes go straight into the model.
            return categories;
        }

        /// <summary>
        /// Return a dictionary with all access levels - from '2CD'
        /// </summary>
        /// <returns>Dictionary with access levels</returns>
        public Dictionary<String, UserRight> GetAccessLevels()
        {
            return accessLevels;
        }

        /// <summary>
        /// Return a dictionary with all variables - from '2CF' or '2CD'
        /// </summary>
        /// <returns>Dictionary with variables</returns>
        public Dictionary<String, VariableData> GetVariables()
        {
            return varList;
        }

        public List <string> GetSortedVariablesForRead( List<string> list )
        {
            // The shortcut assumes that a list of the same length names every variable; it returns
            // a copy of the full ordered list without checking membership.
            if ( ( list == null ) || ( list.Count == this.sortedVarForRead.Count ) )
            {
                return new List<string>( this.sortedVarForRead );
            }

            // Keeps the sequence order rather than the caller's order; for example, sorted [A, B,
            // C] with list [C, A] gives [A, C]. Names not in the model are dropped.
            List<string> listOut = new List<string>( list.Count );
            foreach( string s in this.sortedVarForRead )
            {
                if ( list.Contains( s ) )
                {
                    listOut.Add( s );
                }
            }

            return listOut;
        }

        public List<string> GetSortedVariablesForWrite( List<string> list )
        {
            // Same rule as the read version, but over the write sequence order.
            if ( ( list == null ) || ( list.Count == this.sortedVarForWrite.Count ) )
            {
                return new List<string>( this.sortedVarForWrite );
            }

            List<string> listOut = new List<string>( list.Count );
            foreach ( string s in this.sortedVarForWrite )
            {
                if ( list.Contains( s ) )
                {
                    listOut.Add( s );
                }
            }

            return listOut;
        }

        public System.Collections.Generic.ICollection<string> GetFiltered()
        {
            // The local varList hides the field; a null result from the filter means that no
            // filtering is applied.
            List<string> varList = filter.GetFiltered();
            if ( varList == null )
            {
                // Returns the live key collection of the field, not a copy, so it changes if the
                // model is reloaded.
                return this.varList.Keys;
            }

            return varList;
        }

        #endregion

        #region Info Methods

        /// <summary>
        /// Return the VariableData of requested variable - from '2CF' or '2CD'
        /// </summary>
        /// <param name="varName">Variable name</param>
        /// <returns>VariableData of variable name</returns>
        public VariableData GetVarData( String varName )
        {
            // Strips any prefix up to the first dot, so "Cfg.Temp" and "Temp" both find the entry
            // "Temp".
            varName = FixName( varName );

            if ( varList.ContainsKey( varName ) )
            {
                return varList[ varName ];
            }

            return null;
        }

        /// <summary>
        /// Get the value of access level
        /// </summary>
        /// <param name="name">Original name of access level</param>
        /// <returns>Value access level</returns>
        public int GetAccessLevelFromName( String name )
        {
            // Throws KeyNotFoundException for a name that is not loaded; there is no fallback
            // value.
            return accessLevels[ name ].AccessLevel;
        }

        /// <summary>
        /// Get the name of access level
        /// </summary>
        /// <param name="level">Value of access level</param>
        /// <returns>Name</returns>
        public String GetAccessLevelFromValue( int level )
        {
            // Returns the first level with that number in enumeration order; if several levels
            // share a number, only one name can come back.
            foreach (UserRight right in accessLevels.Values)
            {
                if ( right.AccessLevel == level )
                {
                    return right.UserName;
                }
            }

            return null;
        }

        /// <summary>
        /// Return a list with one entry for each category that contains the variable passed
        /// </summary>
        /// <param name="varName">Variable name</param>
        /// <returns>List with one entry per containing category</returns>
        private List<String> GetCategoriesContainingVar( String varName )
        {
            varName = FixName( varName );

            List<String> list = new List<String>();
            // The caller uses only the count of this list, which is how many categories hold the
            // variable.
            foreach (Category cat in categories.Values)
            {
                if ( cat.Variables.Contains( varName ) )
                {
                    list.Add( varName );
                }
            }

            return list;
        }

        /// <summary>
        /// Return int of variables count
        /// </summary>
        /// <returns></returns>
        public int GetVarCount()
        {
            return varList.Count;
        }

        /// <summary>
        /// Get the translation of category
        /// </summary>
        /// <param name="categoryName">Category name</param>
        /// <returns>Translated category name</returns>
        public String GetCategoryTranslation( String categoryName )
        {
            String translated1 = "";
            String translated2 = "";
            String translated3 = "";

            // An unknown category name throws here before any translation is tried.
            string key = categories[ categoryName ].TranslationKey;
            if ( key == "" )
            {
                key = categoryName;
            }

            // Only the first of the three texts filled in by SetLanguageDescription is returned.
            CommissioningCommon.T.SetLanguageDescription( file2CT, lang, key, ref translated1, ref translated2, ref translated3 );

            return translated1;
        }

        /// <summary>
        /// Boolean true if Read Value and Write Value are differents for any variable
        /// </summary>
        /// <returns></returns>
        public bool HasBeenModified()
        {
            // Stops at the first variable whose read and write values differ.
            foreach (VariableData var in varList.Values)
            {
                if ( HasBeenModified( var ) )
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Boolean true if Read value and Write value are differents in the variable passed
        /// </summary>
        /// <param name="var">VariableData</param>
        /// <returns></returns>
        public bool HasBeenModified( VariableData var )
        {
            // ReadVariableValue and RestoreDefaults set both sides equal; SetVarWriteValue changes
            // only the write side, which makes this return true.
            return ( var.ReadValue != var.WriteValue );
        }

        #endregion

        #region Change Methods

        /// <summary>
        /// Set flag hide for category
        /// </summary>
        /// <param name="category">Category</param>
        /// <param name="hide">Hide (true or false)</param>
        public void SetCategoryHide( String category, bool hide )
        {
            // Throws for an unknown category. Origin becomes Workspace even when the flag does not
            // change.
            categories[ category ].Hide = hide;
            categories[ category ].Origin = Origin.Workspace;
        }

        public void SetFlagSave( String varName, bool value )
        {
            // Unknown names are ignored without an error.
            varName = FixName( varName );

            if ( varList.ContainsKey( varName ) )
            {
                // Setting the origin to Workspace is what makes FillWorkspace export this
                // variable, together with its access level and note.
                varList[ varName ].Selected = value;
                varList[ varName ].VarOrigin = Origin.Workspace;
            }
        }

        /// <summary>
        /// Set Access Level of variable
        /// </summary>
        /// <param name="varName">Variable name</param>
        /// <param name="dest">Access Level name</param>
        public void SetAccessLevel( String varName, String dest )
        {
            varName = FixName( varName );
            if ( varList.ContainsKey( varName ) )
            {
                // Throws if dest is not a known level. The cast keeps only the low eight bits, so
                // a level of 256 would be stored as 0.
                varList[ varName ].AccessLevel = (byte)accessLevels[ dest ].AccessLevel;
                varList[ varName ].VarOrigin = Origin.Workspace;
            }
        }

        /// <summary>
        /// Put variable into category
        /// </summary>
        /// <param name="varName">Variable name</param>
        /// <param name="categoryName">Category name</param>
        public void SetVarToCategory( String varName, String categoryName )
        {

            varName = FixName( varName );
            // Unknown categories and names already present are ignored; the name is not checked
            // against varList.
            if ( categories.ContainsKey( categoryName ) && !categories[ categoryName ].Variables.Contains( varName ) )
            {
                categories[ categoryName ].Variables.Add( varName );
                categories[ categoryName ].Origin = Origin.Workspace;
            }
        }

        /// <summary>
        /// Using to store the user value
        /// </summary>
        /// <param name="varName">Variable name</param>
        /// <param name="newValue">Value that should be stored</param>
        public void SetVarWriteValue( String varName, int newValue )
        {
            varName = FixName( varName );
            if ( varList.ContainsKey( varName ) )
            {
                // No range check is done here; CheckMinMax reports out-of-range write values
                // later.
                varList[ varName ].WriteValue = newValue;
                varList[ varName ].WriteStatus = VariableData.WriteStatusOption.Changed;
            }
        }

        /// <summary>
        /// Set the mode that a variable can Read and/or Write 
        /// </summary>
        /// <param name="varName">Variable name</param>
        /// <param name="mode">Mode: OnlyRead, ReadWrite, OnlyWrite</param>
        public void SetVarMode( String varName, VariableData.RunMode mode )
        {
            varName = FixName( varName );
            if ( varList.ContainsKey( varName ) )
            {
                // The mode decides how SetVirtualizationVars and Virtualize register the variable
                // with the driver.
                varList[ varName ].Mode = mode;
            }
        }

        /// <summary>
        /// Set the new description of var 
        /// </summary>
        /// <param name="varName">Name of the var to be changed</param>
        /// <param name="description">New description for the var</param>
        public void SetVarUserDescription( String varName, String description )
        {
            varName = FixName( varName );
            if ( varList.ContainsKey( varName ) )
            {
                VariableData var = varList[ varName ];
                // The note is stored in Description and the origin is set to Workspace, so the
                // variable is included in the next FillWorkspace.
                var.Description = description;

                var.VarOrigin = Origin.Workspace;
            }
        }

        /// <summary>
        /// Returns if the levelName has enough access to modify an access level
        /// </summary>
        /// <param name="levelName">Access level name</param>
        /// <returns>true if level has access</returns>
        public bool AccessLevelCanModify( String levelName )
        {
            // True when the current accessLevel is at or below the named level; for example,
            // accessLevel 2 against a level of 3 gives true. An unknown name throws.
            return accessLevel <= accessLevels[ levelName ].AccessLevel;
        }

        /// <summary>
        /// Change the password of a user
        /// </summary>
        /// <param name="levelName">User to be changed</param>
        /// <param name="newPassword">New password</param>
        /// <returns>true if succeded</returns>
        public bool AccessLevelChangePassword( String levelName, String newPassword )
        {
            if ( accessLevels.ContainsKey( levelName ) )
            {
                UserRight right = accessLevels[ levelName ];
                // Marking the level Workspace makes FillWorkspace write it out with the new
                // password.
                right.Origin = Origin.Workspace;
                right.Password = newPassword;

                return true;
            }

            return false;
        }

        /// <summary>
        /// Change the level of a user
        /// </summary>
        /// <param name="levelName">User to be changed</param>
        /// <param name="newLevel">New level</param>
        /// <returns>true if succeded</returns>
        public bool AccessLevelChangeLevelitem( String levelName, int newLevel )
        {
            if ( accessLevels.ContainsKey( levelName ) )
            {
                UserRight right = accessLevels[ levelName ];
                right.Origin = Origin.Workspace;
                // The level number changes in place; the maximum in accessLevel is not
                // recalculated.
                right.AccessLevel = newLevel;

                return true;

            }

            return false;
        }
       
        /// <summary>
        /// Change the visibility value of variable
        /// </summary>
        /// <param name="varName">Variable name</param>
        /// <param name="visibility">New visibility value</param>
        public void SetWriteVisibility( String varName, VariableData.VisibilityOption visibility )
        {
            varName = FixName( varName );
            if ( varList.ContainsKey( varName ) )
            {
                VariableData var = varList[ varName ];
                var.WriteVisibility = visibility;

                // The setting spreads sideways to every variable listed under the same father,
                // this one included, since LoadVarList registers it there. Variables whose father
                // is this variable are not changed.
                if ( var.Father != "" )
                {
                    List<string> l = this.fathers[ var.Father ];

                    foreach ( string childName in l )
                    {
                        // GetVarData applies FixName to each child name before the lookup.
                        this.GetVarData( childName ).WriteVisibility = visibility;
                    }
                }
            }
        }

        public void SetWriteUploadability( string varName, VariableData.UploadabilityOption uploadability )
        {
            varName = FixName( varName );
            if ( varList.ContainsKey( varName ) )
            {
                VariableData var = varList[ varName ];
                var.WriteUploadability = uploadability;

                // The same sibling spread as for visibility, applied to the uploadability flag.
                if ( var.Father != "" )
                {
                    List<string> l = this.fathers[ var.Father ];

                    foreach ( string childName in l )
                    {
                        this.GetVarData( childName ).WriteUploadability = uploadability;
                    }
                }
            }
        }

        public void SetWriteFirstStartup( string varName, VariableData.FirstStartupOption firstStartup )
        {
            varName = FixName( varName );
            if ( varList.ContainsKey( varName ) )
            {
                VariableData var = varList[ varName ];
                var.WriteFirstStartup = firstStartup;

                // The same sibling spread, applied to the first-startup flag.
                if ( var.Father != "" )
                {
                    List<string> l = this.fathers[ var.Father ];

                    foreach ( string childName in l )
                    {
                        this.GetVarData( childName ).WriteFirstStartup = firstStartup;
                    }
                }
            }
        }

        public System.Collections.Generic.List<string> GetChilds( string father )
        {
            // Returns the live child list, so callers' changes alter what the SetWrite* methods
            // spread to; an unknown father gives a new empty list.
            if ( this.fathers.ContainsKey( father ) )
            {
                return this.fathers[ father ];
            }

            return new List<string>();
        }

        #endregion

        #region Firmware Callers

        #region 1

        /// <summary>
        /// Read the value of variable from firmware
        /// </summary>
        /// <param name="varName">Variable name</param>
        /// <returns></returns>
        public bool ReadVariableValue( String varName, bool resetWriteValue, bool checkWritten )
        {
            // An unknown name makes the method return true without any device access.
            VariableData var = GetVarData( varName );

            if ( var != null )
            {                
                // Variables marked OnlyWrite skip the value read, but their visibility is still
                // read below.
                if ( var.RW != VariableData.ReadWriteMode.OnlyWrite )
                {
                    // A negative address means the current source has no address for the value, so
                    // the value part is skipped without failing.
                    int address = Config.ConfigStore.GetAddress( var );
                    if ( address >= 0 )
                    {
                        // The driver's zero return is treated as success; any other return makes
                        // the method return false before visibility is read.
                        if ( this.Driver.Get_Variable( address, (byte)var.Length, (byte)var.BitPosition, var.Signed, out uint value ) == 0 )
                        {
                            // GenericValue turns the raw unsigned word into the variable's integer
                            // form using its own metadata, such as sign and length.
                            int iValue = GenericValue.ToInt( value, var );

                            var.ReadValue = iValue;
                            var.ReadStatus = VariableData.ReadStatusOption.Read;

                            // The write side is overwritten with the value just read, so any
                            // pending user edit is discarded and HasBeenModified becomes false for
                            // this variable.
                            var.WriteValue = iValue;
                            var.WriteStatus = VariableData.WriteStatusOption.Read;
                        }
                        else
                        {
                            return false;
                        }
                    }
                }

                // Visibility has its own address and is read even when the value had no address.
                int aV = Config.ConfigStore.GetVisibilityAddress( var );
                if ( aV >= 0 )
                {
                    //Read visibility only
                    if ( this.Driver.Get_Visibility( aV, (byte)var.VisibilityLength, (byte)var.VisibilityBitPosition, out ushort value ) == 0 )
                    {
                        // The raw visibility word is cast straight to the enum; the same value
                        // goes to both the read and write sides.
                        var.ReadVisibility = (VariableData.VisibilityOption)( value );
                        var.WriteVisibility = (VariableData.VisibilityOption)( value );
                    }
                    else
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        #endregion

        #region 2

        /// <summary>
        /// Using to write a variable into firmware
        /// </summary>
        /// <param name="varName">Variable name</param>
        /// <returns></returns>
        public bool WriteVariableValue( String varName )
        {
            VariableData var = GetVarData( varName );

            if ( var != null )
            {
                // Writes are addressed against Config.ConfigStore.DataDest, while reads use the
                // default source, so one manager can read one memory and write another.
                int address = Config.ConfigStore.GetAddress( var, Config.ConfigStore.DataDest );

                if ( address >= 0 )
                {
                    // The raw write rule, if any, turns the stored write value into the word sent
                    // to the device.
                    uint value = (uint)ApplyRawWriteRule( var );

                    // The status is set to Written before the driver call; if either write then
                    // fails, the method returns false and leaves it as Written.
                    var.WriteStatus = VariableData.WriteStatusOption.Written;

                    if(this.Driver.Set_Variable(address, (byte)var.Length, (byte)var.BitPosition, var.Signed, value) != 0)
                    {
                        return false;
                    }
                }

                // The visibility write is attempted only after the value write succeeded, or when
                // the value has no destination address.
                int aV = Config.ConfigStore.GetVisibilityAddress( var, Config.ConfigStore.DataDest );
                if ( aV >= 0 )
                {
                    //Write visibility only
                    if ( this.Driver.Set_Visibility( aV, (byte)var.VisibilityLength, (byte)var.VisibilityBitPosition, (ushort)var.WriteVisibility ) != 0 )
                    {
                        return false;
                    }
                }

                // Autostored is reached only when every write that applied to this variable
                // succeeded.
                var.WriteStatus = VariableData.WriteStatusOption.Autostored;
            }

            return true;
        }

        #endregion

        #region 3

        #region Access Level Access

        /// <summary>
        /// Add an access level
        /// </summary>
        /// <param name="name">Access level name</param>
        /// <param name="password">password</param>
        /// <param name="level">level value</param>
        public void AccessLevelAdd( String name, String password, int level )
        {
            // Duplicate names are ignored without an error, and the existing level is kept
            // unchanged.
            if ( accessLevels.ContainsKey( name ) )
            {
                return;
            }

            UserRight right = new UserRight( name, password, level, Origin.Workspace );
            // Levels added here can later be removed or renamed, unlike the levels loaded from the
            // 2CD here.
            right.Erasable = true;
            right.Origin = Origin.Workspace;

            accessLevels.Add( name, right );
        }

        /// <summary>
        /// Remove an access level
        /// </summary>
        /// <param name="name">Access level name</param>
        public void AccessLevelRemove( String name )
        {
            if ( !accessLevels.ContainsKey( name ) )
            {
                return;
            }

            // Only erasable levels can be removed: those added here or replaced by a workspace.
            if ( !accessLevels[ name ].Erasable )
            {
                return;
            }

            accessLevels.Remove( name );
        }

        /// <summary>
        /// Rename an access level
        /// </summary>
        /// <param name="oldName">Old access level name</param>
        /// <param name="newName">New access level name</param>
        public void AccessLevelRename( String oldName, String newName )
        {
            if ( !accessLevels.ContainsKey( oldName ) )
            {
                return;
            }

            if ( accessLevels.ContainsKey( newName ) )
            {
                return;
            }

            if ( !accessLevels[ oldName ].Erasable )
            {
                return;
            }

            UserRight right = accessLevels[ oldName ];
            // A new object carries over the password, number and origin under the new key; the old
            // entry is then removed.
            UserRight newRight = new UserRight( newName, right.Password, right.AccessLevel, right.Origin );
            newRight.Erasable = true;

            accessLevels.Remove( oldName );
            accessLevels.Add( newName, newRight );
        }

        #endregion

        #region Category Access

        /// <summary>
        /// Add a category
        /// </summary>
        /// <param name="categoryName">Category name</param>
        public void CategoryAdd( String categoryName )
        {
            // Duplicate category names are ignored, and the existing category keeps its variables.
            if ( categories.ContainsKey( categoryName ) )
                return;

            Category category = new Category();
            category.Erasable = true;
            category.Hide = false;
            category.Name = categoryName;
            category.Origin = Origin.Workspace;
            category.Variables = new List<String>();

            categories.Add( categoryName, category );
        }

        /// <summary>
        /// Remove a category
        /// </summary>
        /// <param name="categoryName">Category name</param>
        public void CategoryRemove( String categoryName )
        {
            if ( !categories.ContainsKey( categoryName ) )
                return;

            // Categories loaded from the 2CF are not erasable, so they cannot be removed.
            if ( !categories[ categoryName ].Erasable )
                return;

            categories.Remove( categoryName );
        }

        /// <summary>
        /// Rename a category
        /// </summary>
        /// <param name="oldName">Old category name</param>
        /// <param name="newName">New category name</param>
        public void CategoryRename( String oldName, String newName )
        {
            if ( !categories.ContainsKey( oldName ) )
                return;

            if ( categories.ContainsKey( newName ) )
                return;

            if ( !categories[ oldName ].Erasable )
                return;

            // The same Category object is moved to the new key after its Name is updated, so its
            // variable list and flags are kept.
            Category category = categories[ oldName ];

            category.Name = newName;
            categories.Remove( oldName );
            categories.Add( newName, category );
        }

        /// <summary>
        /// Remove variable from category
        /// </summary>
        /// <param name="varName">Variable name</param>
        /// <param name="categoryName">Category name</param>
        public void RemoveVarFromCategory( String varName, String categoryName )
        {
            varName = FixName( varName );
            if ( !categories.ContainsKey( categoryName ) )
                return;

            if ( !categories[ categoryName ].Variables.Contains( varName ) )
                return;

            // A variable held by only one category cannot leave it, so every variable stays
            // reachable through at least one category; the user is told through a modal dialog.
            if ( GetCategoriesContainingVar( varName ).Count <= 1 )
            {
                // T.Get returns the given English text when no dictionary is set or a key has no
                // translation.
                MessageBox.Show( T.Get( "%COMMON.CANNOTREMOVEVARFROMCATEGORY%", "Cannot remove this variable from category because variable is only in this category." ), T.Get( "%COMMON.CANNOTREMOVEVAR%", "Cannot remove variable" ), MessageBoxButtons.OK, MessageBoxIcon.Exclamation );
                return;
            }

            categories[ categoryName ].Variables.Remove( varName );
            categories[ categoryName ].Origin = Origin.Workspace;
        }

        /// <summary>
        /// Verify if category has the only copy of a variable - in another species that will disable the remove
        /// </summary>
        /// <param name="category">Category that variables will be verify if the other categories contain it</param>
        /// <param name="varName">Variable to be verified</param>
        /// <returns></returns>
        public bool CategoryContainsTheOnlyCopyOfVar( string category, string varName )
        {
            varName = FixName( varName );

            bool contain = false;

            foreach ( Category cat in this.categories.Values )
            {
                // Categories are compared by their Name property, so the named category itself is
                // skipped.
                if ( ( cat.Name != category ) && ( cat.Variables.Contains( varName ) ) )
                {
                    contain = true;
                    break;
                }
            }

            // Also returns true when the variable is in no category at all. For example, a
            // variable found only in "Temp" gives true for "Temp" and false for any other
            // category.
            return !contain;
        }

        #endregion

        #region Workspace Access

        /// <summary>
        /// Apply a workspace
        /// </summary>
        /// <param name="file2CW">File2CD with the workspace</param>
        public void ApplyWorkspace( File2CD file2CW )
        {
            Util.LogIt( Util.LogLevel.Debug, "VarManager.ApplyWorkspace" );
            // A null workspace leaves the model unchanged; the Init below is skipped as well.
            if ( file2CW == null )
            {
                return;
            }

            //Re-initialize
            Init( file2CF, file2CD, file2CT );

            //Access Levels
            foreach ( File2CFHelper.HighLevel.CD.AccessLevel level in file2CW.AccessLevels.Values )
            {
                // Init has just rebuilt every list from the files, so edits not yet saved are
                // discarded before the workspace values are laid over the file values. Matched
                // levels become erasable and Workspace-origin.
                if ( accessLevels.ContainsKey( level.Name ) )
                {
                    accessLevels[ level.Name ].AccessLevel = level.Level;
                    accessLevels[ level.Name ].Password = level.Password;
                    accessLevels[ level.Name ].Origin = Origin.Workspace;
                    accessLevels[ level.Name ].Erasable = true;
                }
                else
                {
                    accessLevels.Add( level.Name, new UserRight( level.Name, level.Password, level.Level, Origin.Workspace ) );
                }
            }

            //Variables
            foreach ( File2CFHelper.HighLevel.CD.Variable var in file2CW.Variables.Values )
            {
                // Workspace variables missing from the 2CF are skipped; their names are used as
                // stored, without FixName.
                if ( varList.ContainsKey( var.VarName ) )
                {
                    varList[ var.VarName ].AccessLevel = var.AccessLevel;
                    varList[ var.VarName ].VarOrigin = Origin.Workspace;
                    // The workspace note replaces the description from the 2CF.
                    varList[ var.VarName ].Description = var.Note;
                }
            }

            //Setups
            {
                // Merges into the setups that Init just loaded from the 2CD; a workspace setup
                // with the same name replaces the file one entirely.
                Dictionary<string, Setup> setups = Config.ConfigStore.Setups;

                Setup setup;
                VarArray.Variable var;

                foreach (File2CFHelper.HighLevel.CD.Setup fileSetup in file2CW.Setups.Values)
                {
                    if ( setups.ContainsKey( fileSetup.Name ) )
                    {
                        setups.Remove( fileSetup.Name );
                    }

                    setup = new Setup( fileSetup.Name );
                    foreach ( File2CFHelper.HighLevel.CD.SetupVariable fileVar in fileSetup.Variables.Values )
                    {
                        var = new VarArray.Variable( fileVar.Name, (int) fileVar.Value, fileVar.Visibility );
                        setup.AddVariable( var );
                    }

                    setups.Add( setup.Name, setup );
                }
            }
        }

        /// <summary>
        /// Fill a new workspace file with the changes made by the user
        /// </summary>
        /// <param name="file2cd">File2CD whose header is copied</param>
        /// <returns></returns>
        public File2CD FillWorkspace( File2CD file2cd )
        {
            Util.LogIt( Util.LogLevel.Debug, "VarManager.FillWorkspace" );
            // Exports only what carries Workspace origin, so file defaults that were not touched
            // are left out of the workspace.
            File2CD file2cw = new File2CD();

            Dictionary<string, UserRight> levels = GetAccessLevels();
            foreach (UserRight level in levels.Values)
            {
                if ( level.Origin == Origin.Workspace )
                {
                    // The constructor already receives the name; Name is set again before the
                    // dictionary key is taken from it.
                    File2CFHelper.HighLevel.CD.AccessLevel newLevel = new File2CFHelper.HighLevel.CD.AccessLevel( level.UserName );
                    newLevel.Name = level.UserName;
                    newLevel.Password = level.Password;
                    newLevel.Level = level.AccessLevel;
                    file2cw.AccessLevels.Add( newLevel.Name, newLevel );
                }
            }

            Dictionary<string, VariableData> vars = GetVariables();
            foreach (VariableData var in vars.Values)
            {
                // Only variables touched by SetFlagSave, SetAccessLevel, SetVarUserDescription or
                // ApplyWorkspace have Workspace origin.
                if ( var.VarOrigin == Origin.Workspace )
                {
                    File2CFHelper.HighLevel.CD.Variable newVar = new File2CFHelper.HighLevel.CD.Variable( var.Name );
                    newVar.VarName = var.Name;
                    newVar.AccessLevel = var.AccessLevel;
                    newVar.Note = var.UserDescription;
                    file2cw.Variables.Add( newVar.VarName, newVar );
                }
            }

            //Write Setups
            {
                Dictionary<string, Setup> setups = Config.ConfigStore.Setups;
                foreach ( Setup setup in setups.Values )
                {
                    // Setups flagged FullList are not exported.
                    if ( setup.FullList )
                        continue;

                    File2CFHelper.HighLevel.CD.Setup fileSetup = new File2CFHelper.HighLevel.CD.Setup( setup.Name );
                    foreach ( VarArray.Variable var in setup.GetVarList() )
                    {
                        File2CFHelper.HighLevel.CD.SetupVariable fileVar = new File2CFHelper.HighLevel.CD.SetupVariable( var.Name );
                        // The setup's write-side value and visibility are saved, not the values
                        // last read.
                        fileVar.Value = var.WValue;
                        fileVar.Visibility = var.WVisibility;
                        fileSetup.Variables.Add( fileVar.Name, fileVar );
                    }

                    file2cw.Setups.Add( fileSetup.Name, fileSetup );
                }
            }

            // The new file points at the same 2CF name and version as the given file2cd; passing
            // null throws here.
            file2cw.Header.Filename2CF = file2cd.Header.Filename2CF;
            file2cw.Header.Version2CF = file2cd.Header.Version2CF;

            return file2cw;
        }

        #region Visualization Mode

        /// <summary>
        /// Prepare the var to be viewed
        /// </summary>
        /// <param name="varName">Variable name that will be viewed</param>
        /// <param name="readVar">True: the value is from read; False: the value is from write</param>
        /// <param name="value">The value that was readed</param>
        /// <returns>Should be the value read using the view format</returns>
        public String VarToShow( String varName, bool readVar, int value )
        {
            String text = "";
            // An unknown variable gives an empty string.
            VariableData var = GetVarData( varName );

            if ( var != null )
                text = VarToShow( var, readVar, value );

            return text;
        }

        /// <summary>
        /// Prepare the var to be viewed
        /// </summary>
        /// <param name="var">VariableData that will be viewed</param>
        /// <param name="readVar">True: the value is from read; False: the value is from write</param>
        /// <param name="value">The value that was readed</param>
        /// <returns>Should be the value read using the view format</returns>
        public String VarToShow( VariableData var, bool readVar, int value )
        {
            double converted = value;

            // Without a matching read rule the raw value goes straight to decimal scaling.
            if ( rules.ContainsKey( var.ReadRuleName ) )
            {
                Rule rule = rules[ var.ReadRuleName ];

                object[] pars = new object[ rule.Pars.Count ];
                // The rule runs only when the stored parameter count equals the rule's count;
                // otherwise it is skipped and the raw value is shown.
                if ( var.ReadRulePars.Length == rule.Pars.Count )
                {
                    int i = 0;
                    int converting;
                    foreach ( RulePar par in rule.Pars.Values )
                    {
                        // Parameters pair up by position with rule.Pars. The variable's own name
                        // or "MYVALUE" stands for the value shown; another variable's name takes
                        // its read or write value according to readVar; anything else is parsed as
                        // an integer literal.
                        if ( ( var.ReadRulePars[ i ] == var.Name ) || ( var.ReadRulePars[ i ] == "MYVALUE" ) )
                        {
                            converting = value;
                        }
                        else if ( varList.ContainsKey( var.ReadRulePars[ i ].ToString() ) )
                        {
                            converting = readVar ? varList[ var.ReadRulePars[ i ].ToString() ].ReadValue : varList[ var.ReadRulePars[ i ].ToString() ].WriteValue;
                        }
                        else
                        {
                            // int.Parse throws FormatException for text that is neither a known
                            // variable nor an integer, such as "1.5".
                            converting = int.Parse( var.ReadRulePars[ i ].ToString() );
                        }
                        // Each argument is converted to the rule parameter's declared type before
                        // the call.
                        pars[ i ] = Convert.ChangeType( converting, par.ParType );
                        i++;
                    }

                    try
                    {
                        object return1 = rule.Execute( pars );
                        // The result is coerced to the rule's declared return type and then to
                        // double, so scaling below works on any numeric return.
                        converted = Convert.ToDouble( Convert.ChangeType( return1, rule.ReturnType ) );
                    }
                    catch ( Exception e )
                    {
                        Util.LogIt( Util.LogLevel.Error, "VarManager.VarToShow var:{0} rule:{1} exception :{2}", var.Name, rule.Name, e.Message );
                        // The failure is logged with the variable and rule names, then rethrown to
                        // the caller.
                        throw e;
                    }
                }
            }

            // Decimal scaling: a value of 215 with Decimals 1 becomes 21.5 before formatting.
            if ( var.Decimals > 0 )
            {
                converted /= Math.Pow( 10, var.Decimals );
            }

            // Formatting uses ViewFormat with the current culture, so the decimal separator
            // follows the user's settings.
            return converted.ToString( var.ViewFormat );

        }

        /// <summary>
        /// Prepare the var to be viewed
        /// </summary>
        /// <param name="varName">Variable name that will be viewed</param>
        /// <param name="readVar">True: the value is from read; False: the value is from write</param>
        /// <param name="value">The value that was readed</param>
        /// <returns>Should be the value read using the view format</returns>
        public String VarToShow( String varName, bool readVar, double value )
        {
            // The cast truncates toward zero, so 21.9 is treated as 21 before any rule or scaling.
            return VarToShow( varName, readVar, (int)value );
        }

        /// <summary>
        /// Prepare the var to be viewed
        /// </summary>
        /// <param name="var">VariableData that will be viewed</param>
        /// <param name="readVar">True: the value is from read; False: the value is from write</param>
        /// <param name="value">The value that was readed</param>
        /// <returns>Should be the value read using the view format</returns>
        public String VarToShow( VariableData var, bool readVar, double value )
        {
            return VarToShow( var, readVar, (int)value );
        }

        /// <summary>
        /// Prepare the user input to be sent to the driver
        /// </summary>
        /// <param name="varName">Variable name that the value is stored</param>
        /// <param name="valEdit">The value of user input</param>
        /// <returns>Should be sent to the driver</returns>
        public int VarFromEdit( String varName, String valEdit )
        {
            int value = 0;
            // An unknown variable gives 0.
            VariableData var = GetVarData( varName );

            if ( var != null )
                value = VarFromEdit( var, valEdit );

            return value;
        }

        /// <summary>
        /// Prepare the user input to be sent to the driver
        /// </summary>
        /// <param name="var">VariableData that the value is stored</param>
        /// <param name="valEdit">The value of user input</param>
        /// <returns>Should be sent to the driver</returns>
        public int VarFromEdit( VariableData var, String valEdit )
        {
            double converting;
            // Both '.' and ',' are turned into the current culture's separator, so "21.5" and
            // "21,5" parse the same way. A value with a group separator, such as "1,234.5", then
            // fails to parse.
            string numberDecimalSeparator = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            valEdit = valEdit.Replace( ".", numberDecimalSeparator );
            valEdit = valEdit.Replace( ",", numberDecimalSeparator );

            // Text that does not parse gives 0, which callers cannot tell apart from a typed zero.
            if ( double.TryParse( valEdit, out converting ) )
            {
                int converted = (int)converting;
                int i = 0;

                if ( var.Decimals > 0 )
                {
                    // Scales the typed value up to the device's integer form; "21.5" with Decimals
                    // 1 becomes 215.0.
                    converting = converting * Math.Pow( 10, var.Decimals );
                }

                // Truncates toward zero, so "21.55" with Decimals 1 gives 215.5 and then 215.
                converted = (int)converting;

                if ( rules.ContainsKey( var.WriteRuleName ) )
                {
                    Rule rule = rules[ var.WriteRuleName ];

                    object[] pars = new object[ rule.Pars.Count ];
                    if ( var.WriteRulePars.Length == rule.Pars.Count )
                    {
                        object convertValue;
                        i = 0;
                        foreach ( RulePar par in rule.Pars.Values )
                        {
                            // The own name or "MYVALUE" passes the scaled double; another
                            // variable's name passes its write value; anything else is parsed as a
                            // double literal.
                            if ( ( var.WriteRulePars[ i ] == var.Name ) || ( var.WriteRulePars[ i ] == "MYVALUE" ) )
                            {
                                convertValue = converting;
                            }
                            else if ( varList.ContainsKey( var.WriteRulePars[ i ] ) )
                            {
                                convertValue = varList[ var.WriteRulePars[ i ] ].WriteValue;
                            }
                            else
                            {
                                convertValue = Double.Parse( var.WriteRulePars[ i ] );
                            }

                            //check limite min e max
                            System.Reflection.FieldInfo maxLimit = par.ParType.GetField( "MaxValue" );
                            System.Reflection.FieldInfo minLimit = par.ParType.GetField( "MinValue" );

                            // Types without both fields are converted without clamping.
                            if ( ( maxLimit != null ) && ( minLimit != null ) )
                            {
                                double max = Convert.ToDouble( maxLimit.GetValue( Activator.CreateInstance( par.ParType ) ) );
                                double min = Convert.ToDouble( minLimit.GetValue( Activator.CreateInstance( par.ParType ) ) );

                                if ( !double.IsNaN( min ) && !double.IsNaN( max ) )
                                {
                                    double vConv = Convert.ToDouble( convertValue );

                                    if ( vConv > max )
                                    {
                                        vConv = max;
                                    }

                                    if ( vConv < min )
                                    {
                                        vConv = min;
                                    }

                                    convertValue = vConv;
                                }
                            }

                            // Clamping keeps ChangeType from throwing OverflowException for
                            // out-of-range integers.
                            pars[ i ] = Convert.ChangeType( convertValue, par.ParType );
                            i++;
                        }

                        try
                        {
                            // Convert.ToInt32 of a double rounds to the nearest integer, with
                            // halves going to the even neighbour, so a rule result of 2.5 becomes
                            // 2.
                            converted = Convert.ToInt32( Convert.ChangeType( rule.Execute( pars ), rule.ReturnType ) );
                        }
                        catch ( Exception e )
                        {
                            Util.LogIt( Util.LogLevel.Error, "VarManager.VarFromEdit var:{0} rule:{1} exception :{2}", var.Name, rule.Name, e.Message );
                            throw e;
                        }
                    }
                }

                return converted;
            }

            return 0;
        }

        /// <summary>
        /// Prepare the user input to be sent to the driver. If the user entry format is float the number is enlarged 10 to the power of var.Decimals
        /// </summary>
        /// <param name="varName">Variable name that the value is stored</param>
        /// <param name="valEdit">The value of user input</param>
        /// <returns>Should be sent to the driver</returns>
        public double VarFromEditD( String varName, String valEdit )
        {
            // The result is the integer from VarFromEdit widened to double, so it never has a
            // fractional part.
            return VarFromEdit( varName, valEdit );
        }

        /// <summary>
        /// Prepare the user input to be sent to the driver. If the user entry format is float the number is enlarged 10 to the power of var.Decimals
        /// </summary>
        /// <param name="var">VariableData that the value is stored</param>
        /// <param name="valEdit">The value of user input</param>
        /// <returns>Should be sent to the driver</returns>
        public double VarFromEditD( VariableData var, String valEdit )
        {
            return VarFromEdit( var, valEdit );
        }

        /// <summary>
        /// Prepare the value of var in me to be sent to driver
        /// </summary>
        private int ApplyRawWriteRule( VariableData var )
        {
            // Starts from the stored write value; without a matching rule, or with a parameter
            // count that does not match, that value is sent unchanged.
            int value = var.WriteValue;

            if ( rules.ContainsKey( var.RawWriteRuleName ) )
            {
                Rule rule = rules[ var.RawWriteRuleName ];

                object[] pars = new object[ rule.Pars.Count ];
                if ( var.RawWriteRulePars.Length == rule.Pars.Count )
                {
                    int i = 0;
                    object convert;
                    foreach ( RulePar par in rule.Pars.Values )
                    {
                        // The same parameter pairing as in VarFromEdit: own name or "MYVALUE",
                        // then another variable's write value, then a double literal.
                        if ( ( var.RawWriteRulePars[ i ] == var.Name ) || ( var.RawWriteRulePars[ i ] == "MYVALUE" ) )
                        {
                            convert = value;
                        }
                        else if ( varList.ContainsKey( var.RawWriteRulePars[ i ] ) )
                        {
                            convert = varList[ var.RawWriteRulePars[ i ] ].WriteValue;
                        }
                        else
                        {
                            convert = Double.Parse( var.RawWriteRulePars[ i ] );
                        }
                        pars[ i ] = Convert.ChangeType( convert, par.ParType );
                        i++;
                    }

                    // Exceptions from the rule are not caught here, so they reach the caller of
                    // WriteVariableValue.
                    value = Convert.ToInt32( Convert.ChangeType( rule.Execute( pars ), rule.ReturnType ) );
                }
            }

            return value;

        }

        #endregion

        #endregion

        /// <summary>
        /// Update the max and min values using max and min RIF values
        /// </summary>
        /// <returns>Return true if any variable was changed</returns>
        public bool UpdateMinMax()
        {
            bool change = false;
            foreach ( VariableData var in varList.Values )
            {
                // A non-empty MaxRifName makes this variable's Max follow the named variable's
                // write value. For example, if X names Y and Y's write value is 80 while X.Max is
                // 100, X.Max becomes 80 and the method returns true.
                if ( var.MaxRifName != "" )
                {
                    VariableData max = GetVarData( var.MaxRifName );
                    // A reference to an unknown variable leaves the limit unchanged.
                    if ( max != null )
                    {
                        if ( var.Max != max.WriteValue )
                        {
                            var.Max = max.WriteValue;

                            change = true;
                        }
                    }
                }

                if ( var.MinRifName != "" )
                {
                    VariableData min = GetVarData( var.MinRifName );
                    if ( min != null )
                    {
                        if ( var.Min != min.WriteValue )
                        {
                            var.Min = min.WriteValue;

                            change = true;
                        }
                    }
                }
            }

            return change;
        }

        /// <summary>
        /// Check if the write value of variable is too hight or too low
        /// </summary>
        /// <param name="inList">Not used: all read/write variables are checked</param>
        /// <returns>All variables that are not in limit</returns>
        public List<string> CheckMinMax( List<string> inList )
        {
            List<string> outList = new List<string>();

            foreach ( VariableData var in varList.Values )
            {
                // Only ReadWrite variables are checked; OnlyRead and OnlyWrite ones are never
                // reported.
                if ( ( var.RW == VariableData.ReadWriteMode.ReadWrite ) )
                {
                    // Both limits are inclusive: a write value equal to Min or Max passes.
                    if ( ( var.WriteValue > var.Max ) || ( var.WriteValue < var.Min ) )
                    {
                        outList.Add( var.Name );
                    }
                }
            }

            return outList;
        }

        #region Watch Methods

        private bool WatchChangeStatus( WatchStatus newStatus )
        {
            // Delegates with forceStop false.
            return WatchChangeStatus( newStatus, false );
        }
        private bool WatchChangeStatus( WatchStatus newStatus, bool forceStop )
        {
            Util.LogIt( Util.LogLevel.Debug, "VarManager.WatchChangeStatus NewStatus:{0}", newStatus );

            // A two-state machine: only Stopped to Running and Running to Stopped cause device
            // calls; any other request leaves the status as it is.
            switch ( status )
            {
                case WatchStatus.Stopped:
                    {
                        switch ( newStatus )
                        {
                            case WatchStatus.Stopped:
                                break;
                            case WatchStatus.Running:

                                // SetWatchedVars clears the driver's sampled list before
                                // registering each Watched variable, so earlier registrations do
                                // not pile up.
                                watchVarCount = this.SetWatchedVars();
                                Driver.Sampled_Variable_Control( (byte)SampleCommand.Start );

                                // Virtualization is started only if at least one ReadWrite virtual
                                // variable was accepted by the driver.
                                int virtualizationCount = this.SetVirtualizationVars();
                                if ( virtualizationCount > 0 )
                                {
                                    Driver.Virtualized_Variable_Control( (byte)VirtualizeCommand.Start );
                                }

                                // Resets the depth counter that GetWatchedVars uses to detect
                                // overlapping calls.
                                stackDepth = 0;

                                // The snapshot is taken after registration; later changes to
                                // Watched flags are only picked up the next time watching starts.
                                this.BuildWatchedVarList();

                                status = WatchStatus.Running;
                                break;
                        }
                        break;
                    }
                case WatchStatus.Running:
                    {
                        switch ( newStatus )
                        {
                            case WatchStatus.Stopped:
                                // Stopping clears all sampled variables on the driver and sends
                                // Maintain to virtualization.
                                Driver.Sampled_Variable_Control( (byte)SampleCommand.ClearAll );
                                Driver.Virtualized_Variable_Control( (byte)VirtualizeCommand.Maintain );
                                status = WatchStatus.Stopped;
                                break;
                        }
                        break;
                    }
            }

            // The logger follows the resulting status: it starts when watching runs and stops
            // otherwise, whatever the requested status was.
            if ( status == WatchStatus.Running )
            {
                if ( logger != null && !logger.IsRunning() )
                {
                    logger.Start();
                }
            }
            else
            {
                if ( logger != null && logger.IsRunning() )
                {
                    logger.Stop();
                }
            }

            // True when the status ends up as requested; asking to stop while already stopped
            // gives true, while asking for Paused gives false.
            return ( status == newStatus );
        }

        void BuildWatchedVarList()
        {
            // A new list each time, so the snapshot does not hold variables from an earlier run.
            watchedVarList = new List<VariableData>();

            foreach ( VariableData var in varList.Values )
            {
                if ( var.Watched )
                {
                    watchedVarList.Add( var );
                }
            }
        }

        int SetVirtualizedVars()
        {
            Util.LogIt( Util.LogLevel.Debug, "VarManager.SetVirtualizedVars" );

            this.Driver.Virtualized_Variable_Control( (byte)VirtualizeCommand.ClearAll );

            int virtualized = 0;
            foreach ( VariableData var in varList.Values )
            {
                if ( var.Virtual )
                {
                    switch ( var.Mode )
                    {
                        case VariableData.RunMode.ReadWrite:
                            {
                                if ( this.Driver.Set_Variable( var.Address, (byte)var.Length, (byte)var.BitPosition, var.Signed, GenericValue.ToUInt( var.WriteValue, var ) ) == 0 )
                                {
                                    virtualized++;
                                }
                            }
                            break;
                    }
                }
            }

            return virtualized;
        }

        int SetVirtualizationVars()
        {
            Util.LogIt( Util.LogLevel.Debug, "VarManager.SetVirtualizationVars" );

            int virtualized = 0;
            foreach ( VariableData var in varList.Values )
            {
                // OnlyRead virtual variables are registered with a false flag and are not counted;
                // ReadWrite ones are registered with true and are counted only on success; other
                // modes are ignored.
                if ( var.Virtual )
                {
                    switch ( var.Mode )
                    {
                        case VariableData.RunMode.OnlyRead:
                            {
                                this.Driver.Set_Virtualization( var.Address, (byte)var.Length, (byte)var.BitPosition, false );
                            }
                            break;
                        case VariableData.RunMode.ReadWrite:
                            {
                                if ( this.Driver.Set_Virtualization( var.Address, (byte)var.Length, (byte)var.BitPosition, true ) == 0 )
                                {
                                    virtualized++;
                                }
                            }
                            break;
                    }
                }
            }

            return virtualized;
        }

        int SetWatchedVars()
        {
            Util.LogIt( Util.LogLevel.Debug, "VarManager.SetWatchedVars" );

            // Clears every sampled registration first, so after this call the driver samples
            // exactly the Watched variables it accepted.
            Driver.Sampled_Variable_Control( (byte)SampleCommand.ClearAll );

            int sampled = 0;
            foreach ( VariableData var in varList.Values )
            {
                if ( var.Watched )
                {
                    // Only registrations with a zero return are counted; a refused variable is
                    // still in watchedVarList and will be read later.
                    if ( Driver.Set_Sampled_Variable( var.Address, (byte)var.Length, (byte)var.BitPosition, true ) == 0 )
                    {
                        sampled++;
                    }
                }
            }

            return sampled;
        }

        bool GetWatchedVars()
        {
            Interlocked.Increment( ref stackDepth );
            try
            {
                Util.LogIt( Util.LogLevel.Debug, "VarManager.GetWatchedVars" );

                int value = 0;
                // A failure on any variable ends the pass at once with false; variables earlier in
                // the list keep their new values.
                foreach ( VariableData var in watchedVarList )
                {
                    value = 0;
                    if ( Driver.Get_Sampled_VariableEx( var.Address, (byte)var.Length, (byte)var.BitPosition, (byte)var.Dimension, var.Signed, out uint rawValue ) != 0 )
                    {
                        return false;
                    }

                    // The same raw-to-int conversion as ReadVariableValue, but only the read side
                    // is updated, so pending write edits survive watching.
                    value = GenericValue.ToInt( rawValue, var );
                    var.ReadValue = value;
                    // Each variable gets its own local time stamp, taken after its value is
                    // converted.
                    var.Timestamp = DateTime.Now;
                    var.ReadStatus = VariableData.ReadStatusOption.Read;
                    if ( var.Logged && logger != null )
                    {
                        // The logged text is the formatted read value, run through VarToShow, and
                        // the time stamp uses the culture's general date-time format.
                        logger.Push( var.Name, VarToShow( var.Name, true, var.ReadValueG.GetValue( var ) ), var.Timestamp.ToString( "G" ) );
                    }
                }

                // Each call raises stackDepth and lowers it again on every exit. Once more than 5
                // calls are in progress at the same time the method returns false.
                if ( Thread.VolatileRead( ref stackDepth ) > 5 )
                {
                    return false;
                }

                return true;
            }
            finally
            {
                Interlocked.Decrement( ref stackDepth );
            }
        }

        /// <summary>
        /// Run watch
        /// </summary>
        /// <param name="millisecs">Time between watched</param>
        public bool WatchRun(int millisecs)
        {
            Util.LogIt(Util.LogLevel.Debug, "VarManager.WatchRun MilliSecs:{0}", millisecs);
            // Statistics are reset only when starting from Stopped; calling WatchRun while running
            // keeps them.
            if (status == WatchStatus.Stopped)
            {
                foreach ( VariableData var in varList.Values )
                {
                    var.StatReset();
                }
            }
            // The new period is stored before the driver accepts it, so a failed call still
            // changes watchPeriod.
            watchPeriod = millisecs;

            // A non-zero return means the sample time was refused; the method then returns false
            // before any callback or state change.
            if ( Driver.Set_SampleTime( watchPeriod ) != 0 )
            {
                return false;
            }

            // A fresh delegate is registered on every call, and the field keeps a reference to it.
            callback = new delegateMethod( this.WatchCallback );
            Driver.Sampled_Variable_Callback( callback );

            // If watching is already Running, the transition does nothing and returns true, so a
            // repeated WatchRun only changes the period and callback.
            return WatchChangeStatus( WatchStatus.Running );
        }

        /// <summary>
        /// Pause watch
        /// </summary>
        /// <returns></returns>
        public bool WatchPause()
        {
            throw new Exception("VarManager.WatchPause: IR33 does not support this method.");
        }

        public bool WatchStop()
        {
            return this.WatchStop( false );
        }
        public bool WatchStop( bool force )
        {
            Util.LogIt(Util.LogLevel.Debug, "VarManager.WatchStop");
            // The force flag is handed on to WatchChangeStatus.
            return this.WatchChangeStatus( WatchStatus.Stopped, force );
        }

        public WatchStatus WatchGetStatus()
        {
            return this.status;
        }

        public bool WatchStep()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void WatchAddVarOnTheFly( string varName, bool watch, bool @event )
        {
            Util.LogIt( Util.LogLevel.Debug, "VarManager.WatchAddVarOnTheFly VarName:{0}", varName );

            // The name must match a loaded variable; otherwise var is null and the next device
            // call throws NullReferenceException.
            VariableData var = this.GetVarData( varName );

            if ( watch )
            {
                // Registers the variable with the driver only; watchedVarList is not updated, so
                // GetWatchedVars does not read this variable until watching restarts from Stopped.
                this.Driver.Set_Sampled_Variable( var.Address, (byte)var.Length, (byte)var.BitPosition, true );

                // The Start command is sent again while watching, so the driver runs with the
                // changed sampling set.
                if ( ( status == WatchStatus.Running ) || ( status == WatchStatus.Paused ) )
                {
                    this.Driver.Sampled_Variable_Control( (byte)SampleCommand.Start );
                }
            }
        }

        public void WatchRemoveVarOnTheFly( string varName, bool watch, bool @event )
        {
            Util.LogIt( Util.LogLevel.Debug, "VarManager.WatchRemoveVarOnTheFly VarName:{0}", varName );

            VariableData var = this.GetVarData( varName );

            if ( watch )
            {
                // Unregisters the variable on the driver, while watchedVarList is left as it was.
                this.Driver.Set_Sampled_Variable( var.Address, (byte)var.Length, (byte)var.BitPosition, false );

                if ( ( status == WatchStatus.Running ) || ( status == WatchStatus.Paused ) )
                {
                    this.Driver.Sampled_Variable_Control( (byte)SampleCommand.Start );
                }
            }
        }

        #endregion

        #endregion

        #endregion

        #endregion

        #endregion

        /// <summary>
        /// Callback of Watch list loaded
        /// </summary>
        void WatchCallback()
        {
            // The driver's callback only arms a one-shot timer with a 1 ms due time and no period,
            // so the sample is read on a thread-pool thread and the driver's call returns at once.
            delayWatchCallBack = new TimerCallback( DelayedWatchCallBack );
            timerDelayWatch = new System.Threading.Timer( delayWatchCallBack );
            timerDelayWatch.Change( 1, Timeout.Infinite );
        }
        
        void DelayedWatchCallBack(object state)
        {
            bool br;

            // Any exception from reading or from event subscribers is caught and dropped here, so
            // none escapes the timer thread, and no failure value is reported in that case.
            try
            {
                br = GetWatchedVars();
                if ( br == true )
                {
                    if ( OnNewSampleArrived != null )
                    {
                        // On success subscribers get the sample period in milliseconds.
                        OnNewSampleArrived( watchPeriod );
                    }
                }
                else
                {
                    if ( OnNewSampleArrived != null )
                    {
                        // On failure subscribers get -1 in place of the period, which lets them
                        // tell a failed pass from a good one.
                        OnNewSampleArrived( -1 );
                    }
                }
            }
            catch(Exception)
            {
            }
        }

        public event OnNewSampleArrivedDelegate OnNewSampleArrived;

        #region Initialize

        public event OnNewEventSampleArrivedDelegate OnNewEventSampleArrived;
        #endregion //event assessors

        #region Management Manager interface
        public int AccessLevel
        {
            get { return this.accessLevel; }
            // Also passes the value to the current filter, if there is one, so filtering follows
            // the new level; AccessLevelCanModify compares against this same value.
            set 
            {
                this.accessLevel = value;
                if ( this.filter != null )
                {
                    this.filter.AccessLevel = value;
                }
            }
        }

        /// <summary>
        /// Load the variables from file 2CF - also make the calculations for SA, SNA, RSA, RSNA and Control
        /// </summary>
        private Dictionary<string, VariableData> LoadVarList(File2CF file2CF, File2CT file2ct)
        {
            Util.LogIt(Util.LogLevel.Debug, "VarManager.LoadVarList");
            DateTime inicio = DateTime.Now;

            // Father links are rebuilt together with the variables, so they always match the
            // current varList.
            this.fathers = new Dictionary<string, List<string>>();

            varList = new Dictionary<String, VariableData>();

            string config = "";
            List<string> varNamesRead = new List<string>();
            List<int> varSeqsRead = new List<int>();
            List<int> varSeqsWrite = new List<int>();
            // Variables from all configurations go into one dictionary; a name repeated in two
            // configurations or categories makes Dictionary.Add throw ArgumentException.
            foreach (File2CFHelper.HighLevel.CF.Configuration cfg in file2CF.Configurations.Values)
            {
                // The configuration name is stored in each VariableData built from it.
                config = cfg.Name;
                foreach (File2CFHelper.HighLevel.CF.Category cat in cfg.Categories.Values)
                {
                    foreach (File2CFHelper.HighLevel.CF.Variable var in cat.Variables.Values)
                    {
                        int i;
                        string[] readPars = new string[0];
                        String readRuleName = "";
                        if ( var.EvaluateReadCode != null )
                        {
                            i = 0;
                            readPars = new string[ var.EvaluateReadCode.Parameters.Count ];
                            foreach(File2CFHelper.HighLevel.CF.Parameter par in var.EvaluateReadCode.Parameters.Values)
                            {
                                // A rule parameter is stored as its Name when it has one,
                                // otherwise as its literal Value; these strings are what the rule
                                // methods later match against variable names and "MYVALUE".
                                if ( !string.IsNullOrEmpty( par.Name ) )
                                {
                                    readPars[ i ] = par.Name;
                                }
                                else
                                {
                                    readPars[ i ] = par.Value;
                                }

                                i++;
                            }
                            // The rule name is stored only when the variable has read code;
                            // otherwise it stays empty, and VarToShow shows the raw value.
                            readRuleName = var.EvaluateReadCode.Name;
                        }

                        string[] writePars = new string[ 0 ];
                        String writeRuleName = "";
                        if ( var.EvaluateWriteCode != null )
                        {
                            i = 0;
                            writePars = new string[ var.EvaluateWriteCode.Parameters.Count ];
                            foreach(File2CFHelper.HighLevel.CF.Parameter par in var.EvaluateWriteCode.Parameters.Values)
                            {
                                if ( !string.IsNullOrEmpty( par.Name ) )
                                {
                                    writePars[ i ] = par.Name;
                                }
                                else
                                {
                                    writePars[ i ] = par.Value;
                                }
                                i++;
                            }
                            writeRuleName = var.EvaluateWriteCode.Name;
                        }

                        string[] rawWritePars = new string[ 0 ];
                        String rawWriteRuleName = "";
                        if ( var.EvaluateRawWriteCode != null )
                        {
                            i = 0;
                            rawWritePars = new string[ var.EvaluateRawWriteCode.Parameters.Count ];
                            foreach(File2CFHelper.HighLevel.CF.Parameter par in var.EvaluateRawWriteCode.Parameters.Values)
                            {
                                if ( !string.IsNullOrEmpty( par.Name ) )
                                {
                                    rawWritePars[ i ] = par.Name;
                                }
                                else
                                {
                                    rawWritePars[ i ] = par.Value;
                                }
                                i++;
                            }
                            rawWriteRuleName = var.EvaluateRawWriteCode.Name;
                        }

                        // The file's visibility, uploadability, first-startup flag and default
                        // each fill both the read side and the write side, so a new variable
                        // starts unmodified.
                        VariableData newVar = new VariableData (var.Name, var.Dimension, var.Length, var.BitPosition, var.Address, var.Type, var.RW, 
                            var.AccessLevel, var.Signed, var.Min, var.Max, var.MinRif, var.MaxRif, var.Volatile, var.Default, var.ViewFormat,
                            var.Order, var.Description, var.DescriptionKey, config, false, VariableData.IODef.NotSet,
                            var.FieldFormat, var.Alarm, false, var.Visibility, var.Visibility, var.Uploadability, var.Uploadability,
                            var.FirstStartup, var.FirstStartup, var.Default, var.Default, lang, var.Father,
                            var.VisibilityAddress, var.VisibilityLength, var.VisibilityBitPosition,
                            var.VisibilityDefault, var.UploadabilityAddress, var.UploadabilityLength, var.UploadabilityBitPosition,
                            var.UploadabilityDefault, var.FirstStartupAddress, var.FirstStartupLength, var.FirstStartupBitPosition,
                            var.FirstStartupDefault, var.FunctionType, readRuleName, readPars, writeRuleName, writePars, rawWriteRuleName, rawWritePars, var.Force, file2ct, var.EasyIndex, new int[0] );

                        varList.Add( var.Name, newVar );

                        // An empty father string means that the variable has no father.
                        if (var.Father != "")
                        {
                            if (! this.fathers.ContainsKey(var.Father))
                            {
                                this.fathers.Add(var.Father, new List<string>());
                            }

                            this.fathers[var.Father].Add( var.Name );
                        }

                        // Names and both sequence lists grow in the same order, so the sorts below
                        // can pair them up by index.
                        varNamesRead.Add( var.Name );
                        varSeqsRead.Add( var.ReadSeq );
                        varSeqsWrite.Add( var.WriteSeq );
                    }
                }
            }

            // E2PROM configurations only add alternative addresses to variables already loaded; a
            // name that is not in the main configurations throws KeyNotFoundException.
            foreach ( File2CFHelper.HighLevel.CF.Configuration cfg in file2CF.E2PROM_Configurations.Values )
            {
                config = cfg.Name;
                foreach ( File2CFHelper.HighLevel.CF.Category cat in cfg.Categories.Values )
                {
                    foreach ( File2CFHelper.HighLevel.CF.Variable var in cat.Variables.Values )
                    {
                        VariableData varRead = this.varList[ var.Name ];
                        varRead.AddressE2P = var.Address;
                        varRead.VisibilityAddressE2P = var.VisibilityAddress;
                        varRead.UploadabilityAddressE2P = var.UploadabilityAddress;
                        varRead.FirstStartupAddressE2P = var.FirstStartupAddress;
                    }
                }
            }

            // The same rule applies to the text-file addresses: every name must already be loaded.
            foreach ( File2CFHelper.HighLevel.CF.Configuration cfg in file2CF.File_Txt_Configurations.Values )
            {
                config = cfg.Name;
                foreach ( File2CFHelper.HighLevel.CF.Category cat in cfg.Categories.Values )
                {
                    foreach ( File2CFHelper.HighLevel.CF.Variable var in cat.Variables.Values )
                    {
                        VariableData varRead = this.varList[ var.Name ];
                        varRead.AddressTXT = var.Address;
                        varRead.VisibilityAddressTXT = var.VisibilityAddress;
                        varRead.UploadabilityAddressTXT = var.UploadabilityAddress;
                        varRead.FirstStartupAddressTXT = var.FirstStartupAddress;
                    }
                }
            }

            // The rule dictionary is shared with the 2CF object, not copied.
            rules = file2CF.Rules;

            #region Order var vector
            string[] aVarRead = new string[varNamesRead.Count];
            varNamesRead.CopyTo(aVarRead, 0);
            // Both name arrays start as copies of the same name list; only the sort keys differ.
            string[] aVarWrite = new string[varNamesRead.Count];
            varNamesRead.CopyTo( aVarWrite, 0 );

            int[] aSeqRead = new int[varSeqsRead.Count];
            varSeqsRead.CopyTo(aSeqRead, 0);
            int[] aSeqWrite = new int[varSeqsWrite.Count];
            varSeqsWrite.CopyTo( aSeqWrite, 0 );

            // Array.Sort with a key array reorders the names by sequence number; for example,
            // names [A, B, C] with read sequences [3, 1, 2] give [B, C, A]. The sort is not
            // stable, so equal sequence numbers can come out in any order.
            Array.Sort( aSeqRead, aVarRead );
            Array.Sort( aSeqWrite, aVarWrite );

            this.sortedVarForRead = new List<string>( aVarRead );
            this.sortedVarForWrite = new List<string>( aVarWrite );
            #endregion

            DateTime fim = DateTime.Now;
            TimeSpan span = inicio.Subtract( fim );

            return varList;
        }

        #endregion

        private string FixName(string varName)
        {
            string strFix;

            // Only the text after the first dot is kept, so "Cfg.Sub.X" gives "Sub.X", a name
            // without a dot is returned unchanged, and a null name throws.
            int posPonto = varName.IndexOf('.');
            if (posPonto >= 0)
            {
                strFix = varName.Substring(posPonto + 1);
            }
            else
            {
                strFix = varName;
            }

            return strFix;
        }

        public void Virtualize( string varName )
        {
            // An unknown name gives a null var, and the call below then throws
            // NullReferenceException.
            VariableData var = GetVarData( varName );
            this.Virtualize( var );
        }

        private void Virtualize( VariableData var )
        {
            // Works only while watching is not Stopped, and only for variables flagged Virtual.
            if ( this.status != WatchStatus.Stopped && var.Virtual )
            {
                switch ( var.Mode )
                {
                    case VariableData.RunMode.OnlyRead:
                        {
                            // OnlyRead variables are registered with a false flag and return
                            // without sending a value.
                            this.Driver.Set_Virtualization( var.Address, (byte)var.Length, (byte)var.BitPosition, false );
                        }
                        return;
                    case VariableData.RunMode.ReadWrite:
                        {
                            this.Driver.Set_Virtualization( var.Address, (byte)var.Length, (byte)var.BitPosition, true );
                        }
                        break;
                    default: return;
                }

                // Only ReadWrite variables reach this point: after they are registered, their
                // current write value is converted to the raw form and pushed to the device.
                uint value = GenericValue.ToUInt( var.WriteValue, var );
                this.Driver.Set_Variable( var.Address, (byte)var.Length, (byte)var.BitPosition, var.Signed, value );
            }
        }

        public CommissioningCommon.IWatch CurrentWatch
        {
            get { throw new Exception("VarManager.CurrentWatch: IR33 does not support this method."); }
        }

        public void SetCondition( CommissioningCommon.ICondition condition )
        {
            throw new Exception("VarManager.SetCondition: IR33 does not support this method.");
        }

        public Dictionary<string, CommissioningCommon.ICondition> ConditionList
        {
            get { throw new Exception("The method or operation is not implemented."); }
        }
    }
}
