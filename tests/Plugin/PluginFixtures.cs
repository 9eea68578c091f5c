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

namespace Tests.Plugin
{
    using System.Reflection;
    using System.Runtime.Remoting.Messaging;
    using System.Runtime.Remoting.Proxies;

    /// <summary>
    /// An object of an interface whose calls the test answers (the parts of the GUI engine that a
    /// plug-in asks).
    /// </summary>
    public class Fake : RealProxy
    {
        private readonly Func<MethodInfo, object> answer;

        private Fake(Type type, Func<MethodInfo, object> answer) : base(type)
        {
            this.answer = answer;
        }

        public static T Of<T>(Func<MethodInfo, object> answer)
        {
            return (T)new Fake(typeof(T), answer).GetTransparentProxy();
        }

        public override IMessage Invoke(IMessage msg)
        {
            IMethodCallMessage call = (IMethodCallMessage)msg;
            return new ReturnMessage(answer((MethodInfo)call.MethodBase), null, 0, call.LogicalCallContext, call);
        }
    }

    /// <summary>
    /// A managed document of a view; it records what it is asked and agrees to close when Agrees.
    /// </summary>
    public class TestDocument : IDocumentView, IManagedDocument
    {
        public List<string> Calls = new List<string>();
        public bool Agrees;

        public TestDocument(bool modified, bool agrees)
        {
            Modified = modified;
            Agrees = agrees;
        }

        public void Focus()
        {
            Calls.Add("Focus");
        }

        public bool ApplicativeClose(bool onClose)
        {
            Calls.Add("ApplicativeClose");
            return Agrees;
        }

        public GUIEngine.IGUIEngine SetGUIEngine { set { } }
        public object InnerForm { get { return null; } }
        public string Text { get; set; }
        public bool Visible { get; set; }
        public int DocType { get { return 0; } }
        public string DocName { get { return "Doc"; } }
        public bool Modified { get; set; }
        public string FileName { get; set; }
        public GenericItemReference ItemReference { get; set; }
        public bool IsOnClose { get { return false; } }
        public bool IsOnCancelClose { get { return false; } }
        public void ResetClosingStatus() { }
    }
}
