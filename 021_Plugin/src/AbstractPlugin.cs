/*
 * Loads a plugin's configuration, dictionaries, log, notify actions and event handlers, and
 * carries out undo, clipboard and notify requests on its behalf. ReadConfigurationData fills the
 * ApplicationData and IDE nodes that AssignLogInfo, AssignDefaultBusinessEngine, ReadNotifyActions
 * and SubscribeToApplicativeEvents later read, so it must run before Initialize. Notify looks up
 * an action by name in the table built from NotifyActions and hands it to ExecuteAction.
 * ExecuteAction runs the action, expands it into sub-actions, or forwards it to another plugin.
 * The undo/redo state is static and shared by every plugin instance; the static constructor fills
 * it from three subscription-manager events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

using GUIEngine.WorkBench.ControlContainer;
using GUIEngine.WorkBench.DocumentContainer;

using ObjectStore.configuration;
using ObjectStore.dictionary;
using ObjectStore.events;
using ObjectStore.factory;
using ObjectStore.log;
using ObjectStore.pluginbase;
using ObjectStore.reflection;
using ObjectStore.state;
using ObjectStore.xml;

namespace Plugin
{
    /// <summary>
    /// Base for concrete plugins, which supply Refresh, getNewDocument and EventSubscription; the
    /// options-page methods here return null.
    /// </summary>
    public abstract class AbstractPlugin:IPluginInterface, IOptionsForPlugin
    {
        /// <summary>
        /// Raised by Notify after the action has run, with the action name read from the ACTION key
        /// of the data.
        /// </summary>
        public event AfterNotifyDelegate AfterNotify;

        #region Undo/Redo data management

        #region Notification events

        /// <summary>
        /// Static, so one undo/redo flag is seen by every plugin instance; OngoingUndoRedo exposes
        /// it per instance.
        /// </summary>
        private static bool onUndoRedo = false;
        public bool OngoingUndoRedo { get { return onUndoRedo; } }

        /// <summary>
        /// Static events, raised from the static handlers below, so subscribers hear about
        /// undo/redo started from any plugin.
        /// </summary>
        public static event UndoRedoNotificationDelegate OnBeginUndoRedo;
        public static event UndoRedoNotificationDelegate OnEndUndoRedo;
        public static event UndoRedoNotificationDelegate OnUndoRedoDataArrival;

        /// <summary>
        /// Context and starting document of the undo/redo in progress, copied from the
        /// BEGIN_UNDOREDO event data.
        /// </summary>
        static private string onUndoRedo_RaisingContext = String.Empty;
        static private int onUndoRedo_RelatedDocument = Executor.Constants.GLOBAL_UNDOREDO;
        static private GenericItemReference onUndoRedo_RelatedDocument_Ref = null;

        #endregion Notification events

        #region Undo data management

        /// <summary>
        /// Changes gathered during one undo/redo: structure ID maps to a list of index IDs and the
        /// change operations seen for each.
        /// </summary>
        static private ChangeDictionary undoRedoData = new ChangeDictionary();
        public ChangeDictionary UndoRedoData { get { return undoRedoData; } }

        #endregion Undo data management

        #region Static initializer

        /// <summary>
        /// A static constructor runs once per type, so these three subscriptions are made a single
        /// time however many plugins are created.
        /// </summary>
        static AbstractPlugin()
        {
            SubscriptionManager.Instance.AddDelegateSubscription("BEGIN_UNDOREDO", new OTHandler(ManageStartUndoRedo));
            SubscriptionManager.Instance.AddDelegateSubscription("END_UNDOREDO", new OTHandler(ManageEndUndoRedo));
            SubscriptionManager.Instance.AddDelegateSubscription("UNDOREDO_SEND_DATA", new OTHandler(GetPartialUndoRedoInfo));
        }

        #endregion Static initializer

        #region Event handlers

        /// <summary>
        /// Sets the flag and empties the change data before OnBeginUndoRedo fires, so its handlers
        /// see a clean state for the new operation.
        /// </summary>
        static private void ManageStartUndoRedo(OTAppEventArgs e)
        {
            onUndoRedo = true;
            undoRedoData.Clear();

            onUndoRedo_RaisingContext = e.EventData["RAISING_CTX"] as string;
            onUndoRedo_RelatedDocument = (int)e.EventData["STARTING_DOC"];
            onUndoRedo_RelatedDocument_Ref = e.EventData["STARTING_DOC_REF"] as GenericItemReference;

            if (OnBeginUndoRedo != null) OnBeginUndoRedo();
        }

        /// <summary>
        /// OnEndUndoRedo fires before the data is cleared, so its handlers can still read
        /// UndoRedoData; the flag drops only after both steps.
        /// </summary>
        static private void ManageEndUndoRedo(OTAppEventArgs e)
        {
            if (OnEndUndoRedo != null) OnEndUndoRedo();
            undoRedoData.Clear();

            onUndoRedo = false;
        }

        /// <summary>
        /// Data that arrives outside a BEGIN/END pair, or without a UNDOREDO_DATA_LIST of the
        /// expected type, is dropped without raising OnUndoRedoDataArrival.
        /// </summary>
        static private void GetPartialUndoRedoInfo(OTAppEventArgs e)
        {
            if (!onUndoRedo) return;

            // Retrieve the information list from the EVENTDATA
            object oUndoRedoData = null;
            List<ExtGenericItemReference> undoData = null;
            if (!e.EventData.TryGetValue("UNDOREDO_DATA_LIST", out oUndoRedoData)) return;
            undoData = oUndoRedoData as List<ExtGenericItemReference>;
            if (undoData == null) return;

            int index = 0;
            SortedList<int, StateChangeOperation> item;
            foreach (ExtGenericItemReference elem in undoData)
            {
                index = elem.IndexID;
                item = null;
                // A structure seen for the first time gets its own sorted list, keyed by index ID.
                if (!undoRedoData.TryGetValue(elem.StructureID, out item))
                {
                    item = new SortedList<int, StateChangeOperation>();
                    undoRedoData.Add(elem.StructureID, item);
                }

                // Repeated entries for the same structure and index are merged with a bitwise OR:
                // an operation A followed by B for index 5 leaves A | B stored at 5.
                if (item.ContainsKey(index))
                    item[index] = item[index] | elem.ChangeOperation;
                else
                    item.Add(index, elem.ChangeOperation);
            }

            // Fires once per data batch, after all entries of the batch have been merged.
            if (OnUndoRedoDataArrival != null) OnUndoRedoDataArrival();
        }

        #endregion Event handlers

        #endregion Undo/Redo data management

        #region Global members

        public string LocalPath { get {return myLocalPath;}}
        public string Description { get { return myDescription; } }
        public string Author { get { return myAuthor; } }
        public string Name { get { return myName; } internal set { myName=value; } }
        public int MajorVersion { get { return myMajorVersion; } }
        public int MinorVersion { get { return myMinorVersion; } }
        public bool JustStart { get { return myJustStart; } set { myJustStart = value; } }
        public LocalizedDictionary GenericDictionary { get { return myLocalizedDictionary; } }
        public abstract void Refresh(object oData, string sAction);
        public IPluginManager PluginManager { get { return myPluginManager; } set { myPluginManager = value; } }
        public ManifestFile PluginManifest { get { return myManifest; } set { myManifest = value; } }
        public LogWrapper Log { get { return log; } }
        public abstract IDocumentView getNewDocument(String sDocType, IXMLNode oDocumentDefinition);
        public IXMLNode ApplicationData { get { return myApplicationData; } }
        public IXMLNode IDEData { get { return myIDEData; } }
        /// <summary>
        /// Read by Notify; when false, Notify does nothing and AfterNotify is not raised.
        /// </summary>
        public bool EnableNotify
        {
            get { return this.m_bEnableNotify; }
            set { this.m_bEnableNotify = value; }
        }
        public string DefaultBusinessEngine { get { return myDefaultBusinessEngine; } }
        public bool ErrorWhileLoading { get { return LoadError; } }

        public void RaiseEvent(string eventName, OTAppEventArgs eventArgs)
        {
            SubscriptionManager.Instance.RaiseEvent(eventName, eventArgs);
        }

        public void RaiseAsyncEvent(string eventName, OTAppEventArgs eventArgs)
        {
            SubscriptionManager.Instance.RaiseAsyncEvent(eventName, eventArgs);
        }

        public void RaiseAsyncEvent(string eventName, OTAppEventArgs eventArgs, bool waitForAllCompleted)
        {
            SubscriptionManager.Instance.RaiseAsyncEvent(eventName, eventArgs, waitForAllCompleted);
        }

        /// <summary>
        /// Hands this plugin to the manager, which decides how the application is closed.
        /// </summary>
        public void RequestForAppClose()
        {
            myPluginManager.CloseApplication(this as IPluginInterface);
        }

        /// <summary>
        /// Transaction calls pass straight to the manager's executor and return its result.
        /// </summary>
        public bool StartManualTransaction()
        {
            return myPluginManager.Executor.StartManualTransaction();
        }

        public bool CommitManualTransaction()
        {
            return myPluginManager.Executor.CommitManualTransaction();
        }

        public bool RollbackCurrentTransaction()
        {
            return myPluginManager.Executor.RollbackCurrentTransaction();
        }

        /// <summary>
        /// Returns false at once when the given manager is not this plugin's own, when a document
        /// of this plugin is cancelling its close, or when an applicative close fails.
        /// </summary>
        public bool ClosePluginContext(IPluginManager pluginManager)
        {
            //  Try to close all MangedDocument belonging to this plugin.
            //  If one is not closed, return false and plugin context will not be closed.
            if (this.myPluginManager.Equals(pluginManager))
            {
                // Copied into an array, so documents closing during the loop do not change what is
                // being enumerated.
                object[] documents = myPluginManager.GUIEngine.WorkBench.DocumentContainer.Documents().ToArray();
                IManagedDocument mDoc;
                bool bClosed = true;
                foreach (IDocumentItem doc in documents)
                {
                    // Documents belong to this plugin when their Context matches the plugin Name.
                    if (doc != null && doc.Context.Equals(Name))
                    {
                        mDoc = doc.Document as IManagedDocument;
                        // A document of this context that is not managed is skipped, and any
                        // later documents are still checked.
                        if (mDoc == null)
                        {
                            continue;
                        }
                        else
                        {
                            // Only modified documents not already closing are closed here;
                            // unmodified ones are left open and do not change the result.
                            if (mDoc.IsOnCancelClose)
                                return false;
                            else if (!mDoc.IsOnClose && mDoc.Modified)
                            {
                                // The public Focus method is invoked through reflection on the
                                // document's own type, so the document is brought forward before
                                // ApplicativeClose runs.
                                doc.Document.GetType().InvokeMember("Focus", BindingFlags.Instance | BindingFlags.Public | BindingFlags.InvokeMethod, null, doc.Document, null);
                                bClosed = mDoc.ApplicativeClose(false);
                                if (!bClosed)
                                    return bClosed;
                            }
                        }
                    }
                }
                return true;
            }
            else return false;
        }

        /// <summary>
        /// Rereads the plugin's sections, rebuilds its dictionaries and then derives log, business
        /// engine and notify actions from the translated data.
        /// </summary>
        public void ReadConfigurationData(string pLocalPath)
        {
            // Clears the manager's XML cache first, so the sections read below come from the
            // current configuration rather than an earlier copy.
            myPluginManager.CleanPluginXMLCache();

            this.myLocalPath = pLocalPath;

            myApplicationData = myPluginManager.GetPluginConfigurationSection(this as IPluginInterface, "ApplicationData");
            myIDEData = myPluginManager.GetPluginConfigurationSection(this as IPluginInterface, "IDEComponents");

            // Retrieve all dictionary nodes for the plugin.
            IXMLNode[] nlDictionaries = myPluginManager.GetMultiNodePluginConfigurationSection(this, "dictionary");
            if (nlDictionaries != null)
            {
                // First, retrieve the "main" dictionary - seek for an "external" dictionary.
                for (int i = 0; i < nlDictionaries.Length; i++)
                {
                    IXMLNode node = nlDictionaries[i];
                    // Only dictionary nodes with type EXTERNAL and a file attribute are handled;
                    // the rest are skipped.
                    if (node.hasAttribute("type") && node.getAttribute("type").Equals("EXTERNAL") && node.hasAttribute("file"))
                    {
                        string dictfile = Path.Combine(pLocalPath, myPluginManager.Language);
                        dictfile = Path.Combine(dictfile, node.getAttribute("file"));
                        if (!File.Exists(dictfile))
                        {
                            // Fallback file is <local path>/<language>/<manifest folder>.xml; when
                            // neither exists the path becomes empty.
                            dictfile = Path.Combine(pLocalPath, myPluginManager.Language);
                            dictfile = Path.Combine(dictfile, myManifest.Folder + ".xml");
                            if (!File.Exists(dictfile))
                            {   
                                dictfile = String.Empty;
                            }
                        }      
                     
                        // With a file found, the dictionary is built from its parsed root;
                        // otherwise the configuration node itself is used.
                        if (!String.IsNullOrEmpty(dictfile))
                        {
                            node = (ObjectCreator.createObjectFromProperty(GlobalConfiguration.IMPL_XMLFACTORY, GlobalConfiguration.DEFAULT_IMPL_XMLFACTORY) as IXMLNodeFactory).parseFromFile(dictfile, false);
                        }

                        // The node at position 0 becomes the plugin's own dictionary, returned by
                        // GenericDictionary and used below to translate the configuration.
                        if (i == 0) // If at the first iteration
                        {
                            // Create a new LocalizedDictionary, and register the dictionary id registration has been demanded.
                            myLocalizedDictionary = new LocalizedDictionary(node, myPluginManager.Language, true);
                            // An unnamed dictionary takes the plugin name, so it can be registered
                            // and looked up under that name.
                            if (myLocalizedDictionary.Name == String.Empty)
                            { // Generic dictionary - set the dictionary name from the plugin where it applies.
                                myLocalizedDictionary.Name = this.Name;
                            }

                            // Registered only when no dictionary of that name exists yet, so an
                            // earlier registration is kept.
                            if (!DictionaryManager.Instance.Contains(myLocalizedDictionary.Name))
                            {
                                DictionaryManager.Instance.AddDictionary(myLocalizedDictionary.Name, myLocalizedDictionary);
                            }
                        }
                        else
                        {
                            // Later dictionaries use their name attribute, or the plugin name plus
                            // the position: plugin "Editor" at position 2 gives "Editor2".
                            string sDictName = String.Empty;
                            if (nlDictionaries[i].hasAttribute("name"))
                            {
                                sDictName = nlDictionaries[i].getAttribute("name");
                            }
                            else
                            {
                                sDictName = this.Name + i.ToString();
                            }

                            // On a name clash the counter rises from the position: if "Editor2" is
                            // taken, "Editor3" is tried, and so on. A clashing name attribute at
                            // position 1 falls back to "Editor2".
                            int j = i;
                            while (DictionaryManager.Instance.Contains(sDictName))
                            {
                                j += 1;
                                sDictName = this.Name + j.ToString();
                            }

                            // A failure while building or adding one extra dictionary is
                            // swallowed, so the others are still loaded.
                            try
                            {
                                DictionaryManager.Instance.AddDictionary(sDictName, new LocalizedDictionary(node, myPluginManager.Language, true));
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }
            }

            // Translate these XMLs
            myApplicationData = myLocalizedDictionary.TranslateXML(myPluginManager.Language, myApplicationData);
            // Both sections are translated with the plugin's dictionary before being read. The
            // later steps keep their order: AssignDefaultBusinessEngine must set the default
            // before ReadNotifyActions passes it to each BusinessAction.
            myIDEData = myLocalizedDictionary.TranslateXML(myPluginManager.Language, myIDEData);

            // Assign log info
            AssignLogInfo();
            // Assign default BE info
            AssignDefaultBusinessEngine();

            // Read Notify actions
            ReadNotifyActions();
        }

        /// <summary>
        /// Shares the ApplicationData node, so setting OptionsData replaces what ApplicationData
        /// returns.
        /// </summary>
        public IXMLNode OptionsData
        { get { return myApplicationData; } set { myApplicationData = value; } }

        public IOptionsPageView GetOptionWindow()
        {
            return null;
        }

        public IOptionsPageView GetOptionWindow(IPluginInterface plugin)
        {
            return null;
        }

        public IOptionsPageView GetOptionWindow(ManifestFile manifest)
        {
            return null;
        }

        public abstract void EventSubscription();

        /// <summary>
        /// Registers the handlers named in ApplicativeEvents, so ReadConfigurationData must have
        /// filled ApplicationData first.
        /// </summary>
        public void Initialize()
        {
            SubscribeToApplicativeEvents();
        }

        /// <summary>
        /// Removes the handlers gathered by SubscribeToApplicativeEvents, one list per event name.
        /// </summary>
        public void Dispose()
        {
            foreach (String hanlder in myApplicativeHandlers.Keys)
            {
                SubscriptionManager.Instance.RemoveDelegateSubscription(hanlder, myApplicativeHandlers[hanlder]);
            }
        }

        /// <summary>
        /// The executor fills the output table; Refresh is called with it only when the result is
        /// EXECUTOR_OK, and the result code is returned either way.
        /// </summary>
        public int Undo(string sContext, IManagedDocument oDocument)
        {
            Hashtable output = new Hashtable();
            int ret = myPluginManager.Executor.Undo(sContext, oDocument, output);
            if (ret == Executor.Constants.EXECUTOR_OK)
            {
                Refresh(output, "UNDO");
            }
            return ret;
        }

        /// <summary>
        /// Calls Refresh with the same "UNDO" action tag as Undo.
        /// </summary>
        public int Redo(string sContext, IManagedDocument oDocument)
        {
            Hashtable output = new Hashtable();
            int ret = myPluginManager.Executor.Redo(sContext, oDocument, output);
            if (ret == Executor.Constants.EXECUTOR_OK)
            {
                Refresh(output, "UNDO");
            }
            return ret;
        }

        /// <summary>
        /// The short overloads use the plugin Name as context and, for the clipboard calls, the
        /// default business engine.
        /// </summary>
        public int Undo(IManagedDocument oDocument)
        {
            return Undo(Name, oDocument);
        }

        public int Redo(IManagedDocument oDocument)
        {
            return this.Redo(Name, oDocument);
        }

        /// <summary>
        /// Cut and Copy use a fresh output table filled by the executor and passed to Refresh on
        /// success, tagged "CUT" or "COPY".
        /// </summary>
        public int Cut(string sContext, IManagedDocument oDocument, string sBusinessEngine)
        {
            Hashtable output = new Hashtable();
            int ret = myPluginManager.Executor.Cut(sContext, oDocument, sBusinessEngine, output);
            if (ret == Executor.Constants.EXECUTOR_OK)
            {
                Refresh(output, "CUT");
            }
            return ret;
        }

        public int Copy(string sContext, IManagedDocument oDocument, string sBusinessEngine)
        {
            Hashtable output = new Hashtable();
            int ret = myPluginManager.Executor.Copy(sContext, oDocument, sBusinessEngine, output);
            if (ret == Executor.Constants.EXECUTOR_OK)
            {
                Refresh(output, "COPY");
            }
            return ret;
        }

        /// <summary>
        /// Unlike Cut and Copy, Paste refreshes with the pasted data itself rather than an executor
        /// output table.
        /// </summary>
        public int Paste(string sContext, IManagedDocument oDocument, string sBusinessEngine, object oData, bool newClonedCopy)
        {
            int ret = myPluginManager.Executor.Paste(sContext, oDocument, sBusinessEngine, oData, newClonedCopy);
            if (ret == Executor.Constants.EXECUTOR_OK)
            {
                Refresh(oData, "PASTE");
            }
            return ret;
        }

        public int Cut(IManagedDocument oDocument)
        {
            return this.Cut(Name, oDocument, myDefaultBusinessEngine);
        }

        public int Copy(IManagedDocument oDocument)
        {
            return this.Copy(Name, oDocument, myDefaultBusinessEngine);
        }

        public int Paste(IManagedDocument oDocument, object oData, bool newClonedCopy)
        {
            return Paste(Name, oDocument, myDefaultBusinessEngine, oData, newClonedCopy);
        }

        /// <summary>
        /// Expects a Hashtable whose ACTION key names a notify action read from the configuration.
        /// </summary>
        public void Notify(IManagedDocument oDocument, object oData)
        {
            if (EnableNotify)
            {
                string sPlugIn = Name;
                Hashtable hDatos = oData as Hashtable;
                string sAction = hDatos["ACTION"] as string;                
                
                //If the hash contains a TargetPIN key the action will be running at the TargetPIN plugin
                if (hDatos.ContainsKey("TargetPluginName"))
                {
                    // A non-empty TargetPluginName sends the action to that plugin; otherwise it
                    // runs on this one.
                    string targetPIN = (string)hDatos["TargetPluginName"];
                    if (!string.IsNullOrEmpty(targetPIN))
                    {
                       sPlugIn = targetPIN;
                    }
                }

                // An unknown action name yields null, which ExecuteAction ignores, but AfterNotify
                // is still raised.
                IBusinessAction oAction = myNotifyActionList[sAction] as IBusinessAction;
                ExecuteAction(oAction, oDocument, oData, sPlugIn);
                if (AfterNotify != null) AfterNotify(sAction, oDocument, oData);
            }
        }

        /// <summary>
        /// Invalid or null actions are ignored; composed actions run their sub-actions; others run
        /// here when the target is this plugin or are forwarded to the target plugin.
        /// </summary>
        private void ExecuteAction(IBusinessAction oAction, IManagedDocument oDocument, Object oData, string sTargetPlugIn)
        {
            if (oAction != null && oAction.isValid)
            {
                // Each sub-action is looked up again by ID in this plugin's action table and runs
                // with its own target plugin, recursing for nested compositions.
                if (oAction.isComposed)
                {
                    ICollection SubActions = oAction.SubActions;
                    foreach (IBusinessAction subAction in SubActions)
                    {
                        IBusinessAction oSubAction = myNotifyActionList[subAction.ID] as IBusinessAction;
                        ExecuteAction(oSubAction, oDocument, oData, subAction.TargetPI);
                    }
                }
                else if (sTargetPlugIn.Equals(Name)) // If not composed and related to this pligin
                {
                    // Method execution calls a non-public instance method, named by the action, on
                    // the plugin named in TargetPI, with the arguments (action ID, document, data)
                    // and an int result.
                    if (oAction.isInternalMethodExec)
                    { // method execution internal
                        object oPlugInToExec = myPluginManager.GetPlugin(oAction.TargetPI);
                        object[] oParamList = { oAction.ID, oDocument, oData };
                        int ret = Executor.Constants.EXECUTOR_UNKNOWN;
                        Type oPlugInClass = oPlugInToExec.GetType().UnderlyingSystemType;
                        MethodInfo oMethod = oPlugInClass.GetMethod(oAction.Method, BindingFlags.NonPublic | BindingFlags.Instance);
                        DynamicInvokeHandler dynaMeth = DynamicInvoker.GetMethodInvoker(oPlugInClass, oMethod);
                        ret = (int)dynaMeth(oPlugInToExec, oParamList);
                        if (ret != Executor.Constants.EXECUTOR_OK && oAction.ExitOnErr) return; // if not processed correctly
                    }
                    else if (oAction.isInternalClassExec || oAction.isExternalClassExec)
                    { //if the action to execute is an internal or external execution class...
                        // Class instances are cached by class name for internal classes and by
                        // lib, separator and class for external ones: lib "Ext.dll" with class
                        // "Ns.Act" gives "Ext.dll:Ns.Act".
                        IExternalExecutionClass oExtExecClass = null;

                        //check if is in the cachee
                        bool containsClass = oAction.isInternalClassExec ? myIntExecutionClassList.ContainsKey(oAction.Class) : myExtExecutionClassList.ContainsKey(oAction.Lib + LIB_CLASS_SEPARATOR + oAction.Class);
                        if (containsClass)
                        {
                            oExtExecClass = (oAction.isInternalClassExec ? myIntExecutionClassList[oAction.Class] : myExtExecutionClassList[oAction.Lib + LIB_CLASS_SEPARATOR + oAction.Class]) as IExternalExecutionClass;
                        }

                        //get the assmebly 
                        Assembly assembly = null;

                        // Internal classes are looked up in this assembly; external ones in the
                        // assembly loaded from the Lib path.
                        if (oAction.isInternalClassExec) //the class will be defined in the main assembly
                            assembly = Assembly.GetExecutingAssembly();
                        else if (oAction.isExternalClassExec) //the class will be defined in the assembly specified in the attrib 'Lib'
                            assembly = Assembly.LoadFrom(oAction.Lib);                            

                        //create an instance of the action refernced by the 'Class'
                        Type cachedType = assembly.GetType(oAction.Class);

                        // When the type is not found, nothing runs for this action.
                        if (cachedType != null)
                        {
                            // A new instance is created and reset before each run, and it is
                            // stored only when no entry exists yet for its key.
                            oExtExecClass = Activator.CreateInstance(cachedType) as IExternalExecutionClass;

                            //reset cache
                            oExtExecClass.Reset();

                            //execute the action 
                            int results = oExtExecClass.ExecuteAction(myPluginManager, oAction, oDocument, oData, oAction.TargetPI);

                            //add the action to the cache?
                            if (!containsClass)
                            {
                                if (oAction.isInternalClassExec)
                                    myIntExecutionClassList[oAction.Class] = oExtExecClass;
                                else                                    
                                    myExtExecutionClassList[oAction.Lib + LIB_CLASS_SEPARATOR + oAction.Class] = oExtExecClass;
                            }

                            if (results != Executor.Constants.EXECUTOR_OK && oAction.ExitOnErr) 
                                return; // if not processed correctly
                        }
                    }
                }
                else // if not composed related to other plugin
                {
                    ((Hashtable)oData)["ACTION"] = oAction.ID;
                    // Forwarding rewrites ACTION in the shared table to this action's ID, so the
                    // other plugin's Notify looks it up by that ID; a missing plugin shows an
                    // error box instead.
                    IPluginInterface oOtherPlugin = myPluginManager.GetPlugin(sTargetPlugIn);
                    if (oOtherPlugin != null)
                        oOtherPlugin.Notify(oDocument, oData);
                    else
                    {
                        IBox oNewBox = PluginManager.GUIEngine.NewBox();
                        oNewBox.Show(" Can not find plugin [" + sTargetPlugIn + "].", "PluginManager", BoxButtons.OK, BoxIcon.Error);
                    }
                }
            }
        }

        /// <summary>
        /// Leaves the default business engine unchanged when the node or its value attribute is
        /// absent.
        /// </summary>
        private void AssignDefaultBusinessEngine()
        {
            // Retrieve the default Business Engine
            if (myApplicationData.hasNode(Constants.DEFAULT_BUSINESSENGINE) && myApplicationData.getNode(Constants.DEFAULT_BUSINESSENGINE).hasAttribute(Constants.DEFAULT_BUSINESSENGINE_ATTR))
            {
                myDefaultBusinessEngine = myApplicationData.getNode(Constants.DEFAULT_BUSINESSENGINE).getAttribute(Constants.DEFAULT_BUSINESSENGINE_ATTR);
            }
        }

        /// <summary>
        /// Builds BusinessAction objects from the children of NotifyActions, with the default
        /// business engine and this plugin's name.
        /// </summary>
        private void ReadNotifyActions()
        {
            IXMLNode noodle = null;
            if (!myApplicationData.hasNode(Constants.NOTIFY_ACTIONS)) return;
            noodle = myApplicationData.getNode(Constants.NOTIFY_ACTIONS);
            if (noodle != null)
            {
                for (int i = 0; i < noodle.size(); i++)
                {
                    IXMLNode oActionNode = noodle.getNode(i);
                    IBusinessAction action = new BusinessAction(oActionNode, myDefaultBusinessEngine, Name);
                    // Invalid actions are skipped, and for a repeated ID the first entry is kept;
                    // a later reload therefore does not replace actions already in the table.
                    if (action.isValid && !myNotifyActionList.ContainsKey(action.ID))
                        myNotifyActionList.Add(action.ID, action);
                }
            }
        }

        /// <summary>
        /// Uses a separate log file only when Logging has a non-blank file attribute and a logger
        /// child; the file path is relative to LocalPath.
        /// </summary>
        private void AssignLogInfo()
        {
            IXMLNode loggingNode = null;

            // Check if the .manifest has specified a individual log file for this plugin
            if (myApplicationData.hasNode(Constants.LOGGING))
            {
                loggingNode = myApplicationData.getNode(Constants.LOGGING);
                if (loggingNode != null && loggingNode.hasAttribute(Constants.LOGGING_FILE))
                {
                    string logFile = loggingNode.getAttribute(Constants.LOGGING_FILE);
                    if (!String.IsNullOrEmpty(logFile.Trim()) && loggingNode.hasNode(Constants.LOGGING_LOGGER))
                    {
                        string loggerName = loggingNode.getNode(Constants.LOGGING_LOGGER).getAttribute(Constants.LOGGING_LOGGER_NAME);
                        log = new LogWrapper(Path.Combine(LocalPath, logFile), loggerName);
                    }
                }
            }
            // Falls back to the application's logger whenever the current wrapper is not valid,
            // including the default wrapper set at construction.
            if (!log.IsValid)
            {
                // If not has, inherit the application log
                log = myPluginManager.ApplicationContainer.Logger;
            }
        }

        /// <summary>
        /// The configuration-change handler is added before the early return, so it is registered
        /// even when ApplicativeEvents is missing.
        /// </summary>
        private void SubscribeToApplicativeEvents()
        {
            // First, add the .manifest subscription to plugin configuration changed
            OTHandler pluginConfigurationChanged = new OTHandler(ConfigurationChanged);
            SubscriptionManager.Instance.AddDelegateSubscription("PLUGINCONFIGURATIONCHANGED", pluginConfigurationChanged);

            IXMLNode node = null;
            if (!myApplicationData.hasNode(Constants.APPLICATIVE_EVENTS))
                return;
            node = myApplicationData.getNode(Constants.APPLICATIVE_EVENTS);
            if (node != null)
            {
                IXMLNode eventNode = null;
                for (int i = 0; i < node.size(); ++i)
                {
                    eventNode = node.getNode(i);
                    try
                    {
                        // Each event entry needs non-blank name and delegateMethod attributes;
                        // errors in one entry are swallowed so the remaining entries are still
                        // read.
                        if (eventNode.hasAttribute(Constants.EVENT_NAME) && eventNode.hasAttribute(Constants.EVENT_DELEGATEMATHOD))
                        {
                            string eventName = eventNode.getAttribute(Constants.EVENT_NAME).Trim();
                            string eventDelegate = eventNode.getAttribute(Constants.EVENT_DELEGATEMATHOD).Trim();
                            if (!string.IsNullOrEmpty(eventName) && !string.IsNullOrEmpty(eventDelegate))
                            {
                                // The handler is resolved by method name against this instance and
                                // its runtime type, so a derived plugin can name its own methods.
                                OTHandler delegateMethod = SubscriptionManager.GetHandler(eventDelegate, this, GetType());
                                if (delegateMethod != null)
                                {
                                    // Handlers are grouped by event name, so several entries for
                                    // one event register together below.
                                    if (!myApplicativeHandlers.ContainsKey(eventName)) myApplicativeHandlers.Add(eventName, new List<OTHandler>());
                                    myApplicativeHandlers[eventName].Add(delegateMethod);
                                }
                            }
                        }
                    }
                    catch (Exception) { }
                }
            }

            foreach (String ev in myApplicativeHandlers.Keys)
            {
                SubscriptionManager.Instance.AddDelegateSubscription(ev, myApplicativeHandlers[ev]);
            }
        }

        /// <summary>
        /// Reloads the configuration when this plugin's Name is among the changed contexts; events
        /// without CONTEXTSLIST are ignored.
        /// </summary>
        private void ConfigurationChanged(OTAppEventArgs eventArgs)
        {
            // Retrieve the information list from the EVENTDATA
            object oChangedContexts = null;
            if (!eventArgs.EventData.TryGetValue("CONTEXTSLIST", out oChangedContexts))
                return;
            List<string> contexts = oChangedContexts as List<string>;
            // Check if this context is.
            foreach (string c in contexts)
            {
                if (c == Name)
                {
                    ReadConfigurationData(LocalPath);
                    break;
                }
            }
        }
        #endregion

        protected string myName = String.Empty;
        protected string myDescription = String.Empty;
        protected string myAuthor = String.Empty;
        /// <summary>
        /// Joins library and class name in the keys of the external execution-class cache.
        /// </summary>
        private const string LIB_CLASS_SEPARATOR = ":";
        protected int myMinorVersion;
        protected int myMajorVersion;
        protected ManifestFile myManifest;
        protected bool myJustStart;
        protected string myDefaultBusinessEngine = String.Empty;
        /// <summary>
        /// Starts as a default wrapper; AssignLogInfo replaces it with a file log or the
        /// application logger.
        /// </summary>
        protected LogWrapper log = new LogWrapper();

        /// <summary>
        /// variable to enable or disable the Notify()function
        /// </summary>
        protected bool m_bEnableNotify = true;

        /// <summary>
        ///  Variable that will store the "NotifyAction" nodes from the .manifest file.
        /// </summary>
        protected Hashtable myNotifyActionList = new Hashtable();
        
        /// <summary>
        /// Tables to store reusable instances of action classes
        /// </summary>
        protected Hashtable myIntExecutionClassList = new Hashtable();        
        /// <summary>
        /// Holds instances of external execution classes, keyed by library path, separator and
        /// class name.
        /// </summary>
        protected Hashtable myExtExecutionClassList = new Hashtable();

        /// <summary>
        /// Event name to the handlers resolved from ApplicativeEvents, kept so Dispose can remove
        /// the same handlers.
        /// </summary>
        private Dictionary<string, List<OTHandler>> myApplicativeHandlers = new Dictionary<string, List<OTHandler>>();

        /// <summary>
        /// Returned by ErrorWhileLoading; it is not set anywhere in this class.
        /// </summary>
        protected bool LoadError;

        protected string myLocalPath = String.Empty;

        protected LocalizedDictionary myLocalizedDictionary;
        protected IPluginManager myPluginManager;
        protected IXMLNode myApplicationData;
        protected IXMLNode myIDEData;
    }
}
