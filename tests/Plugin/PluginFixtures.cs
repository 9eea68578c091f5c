using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

using BusinessEngine;
using GUIEngine.WorkBench.DocumentContainer;
using ObjectStore.pluginbase;
using ObjectStore.state;
using ObjectStore.xml;
using Plugin;

namespace Tests.Plugin
{
    /// <summary>
    /// A plug-in as a module would ship it: it records its life cycle and the METHOD actions it runs.
    /// </summary>
    public class TestPlugin : AbstractPlugin, IPluginInterface
    {
        public List<string> Calls = new List<string>();

        public new void Initialize()
        {
            // ReadConfigurationData has run before: its results are recorded with the call.
            Calls.Add("Initialize " + DefaultBusinessEngine);
            base.Initialize();
        }

        public new void Dispose()
        {
            Calls.Add("Dispose");
            base.Dispose();
        }

        public override void EventSubscription()
        {
            Calls.Add("EventSubscription");
        }

        public override void Refresh(object oData, string sAction)
        {
        }

        public override IDocumentView getNewDocument(string sDocType, IXMLNode oDocumentDefinition)
        {
            return null;
        }

        private int RunMethod(string sActionID, IManagedDocument oDocument, object oData)
        {
            Calls.Add("METHOD " + sActionID);
            return Executor.Constants.EXECUTOR_OK;
        }
    }

    /// <summary>
    /// An execution class of an EXTERNAL action (its lib is this test assembly).
    /// </summary>
    public class TestExecutionClass : IExternalExecutionClass
    {
        public static List<string> Calls = new List<string>();

        public void Reset()
        {
        }

        public int ExecuteAction(IPluginManager pluginManager, IBusinessAction action, IManagedDocument document, object data, string targetPlugin)
        {
            Calls.Add(action.ID + " " + targetPlugin);
            return Executor.Constants.EXECUTOR_OK;
        }
    }

    /// <summary>
    /// A business engine as a module would ship it: its data is one number; INC adds one (undoable).
    /// </summary>
    public class TestEngine : IBusinessEngine
    {
        public int Value;
        public ManifestFile Manifest;

        private class Result : ActionResult
        {
            public int Old, New;
            public Result(int oldValue, int newValue) : base(0) { Old = oldValue; New = newValue; }
        }

        private class IncAction : IBusinessEngineAction
        {
            public string ID { get { return "INC"; } }
            public string Description { get { return "Add one"; } }
            public UndoBehaviour canUndo { get { return UndoBehaviour.undoable; } }
            public bool isComposed { get { return false; } }
            public ICollection<IBusinessEngineAction> SubActions { get { return null; } }
            public string TargetBE { get { return "ObvaZoBE"; } }
        }

        public void Initialize() { }
        public void Initialize(ManifestFile oManifest) { Manifest = oManifest; }
        public void Dispose() { }
        public IBusinessEngineAction GetAction(string sActionID) { return sActionID == "INC" ? new IncAction() : null; }

        public ActionResult Execute(IManagedDocument oDocument, int iMacroActionID, string sActionID, Hashtable oData, object oReserved)
        {
            Value++;
            return new Result(Value - 1, Value);
        }

        public ObjectStateList RestoreState(ActionResult oActionResult, object oData, bool isUndo)
        {
            Result r = (Result)oActionResult;
            Value = isUndo ? r.Old : r.New;
            return null;
        }

        public void Refresh(object oData, ObjectStateList oStateList) { }
        public bool CanPaste() { return false; }
        public int Copy(IManagedDocument oDocument, Hashtable oData) { return -1; }
        public ActionResult Cut(IManagedDocument oDocument, int iMacroActionID, string sActionID, Hashtable oData, object oReserved) { return new ActionResult(-1); }
        public ActionResult Paste(IManagedDocument oDocument, int iMacroActionID, string sActionID, Hashtable oData, object oReserved, bool newClonedCopy) { return new ActionResult(-1); }
        public bool CanBeMonitor { get; set; }
    }

    /// <summary>
    /// A folder of manifests: the business engine ObvaZoBE (TestEngine) and the plug-ins added.
    /// </summary>
    public class ManifestFolder : IDisposable
    {
        public readonly string Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "plugtest-" + Guid.NewGuid().ToString("N"));
        private static readonly string Assembly = typeof(TestEngine).Assembly.Location;

        public ManifestFolder()
        {
            Directory.CreateDirectory(Path);
            Write("ObvaZoBE", "<LogicalType>BusinessEngine</LogicalType><CompleteName>Tests.Plugin.TestEngine</CompleteName><Version>1.2.0.0</Version>", string.Empty);
        }

        /// <summary>
        /// A plug-in (TestPlugin) loaded at the start, with its references and configuration sections.
        /// </summary>
        public string AddPlugin(string name, string references, string sections)
        {
            return Write(name, "<LogicalType>Plugin</LogicalType><CompleteName>Tests.Plugin.TestPlugin</CompleteName><LoadOnStartUp>true</LoadOnStartUp><References>" + references + "</References>", sections);
        }

        private string Write(string name, string fields, string sections)
        {
            string folder = System.IO.Path.Combine(Path, name);
            Directory.CreateDirectory(folder);
            File.WriteAllText(System.IO.Path.Combine(folder, name + ".manifest"),
                "<manifest><Name>" + name + "</Name><Folder>" + folder + "</Folder><NameFileAssembly>" + Assembly + "</NameFileAssembly>" + fields + sections + "</manifest>");
            return folder;
        }

        public void Dispose()
        {
            Directory.Delete(Path, true);
        }
    }
}
