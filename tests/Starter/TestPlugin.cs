/*
 * Plug-in loaded from the manifests StartedProgram writes, with a document and option page through
 * which tests observe the host. When the host calls EventSubscription, it records whether its
 * manifest toolbar exists, adds one document under its own name and shows that context. Toolbar
 * clicks arrive through Menu_Click, which the manifest's event element names. The option page
 * raises OptionModify on Change, and the document counts close requests and refuses to close while
 * Modified.
 */
using System.Collections.Generic;
using System.Windows.Forms;

using GUIEngine;
using GUIEngine.WorkBench;
using GUIEngine.WorkBench.ControlEventArgs;
using GUIEngine.WorkBench.DocumentContainer;
using ObjectStore.pluginbase;
using ObjectStore.state;
using ObjectStore.xml;
using Plugin;

namespace Tests.Starter
{
    /// <summary>
    /// A plug-in with a minimal manifest (see StartedProgram): its context shows one document.
    /// </summary>
    public class TestPlugin : AbstractPlugin, IOptionsForPlugin
    {
        public TestDocument Document;

        IOptionsPageView IOptionsForPlugin.GetOptionWindow()
        {
            return new TestOptionsPage();
        }

        public bool ToolBarFound;
        public readonly List<string> Clicked = new List<string>();

        private void Menu_Click(object sender, IEventArgs e, IEventElementParams otherParams)
        {
            // Records the ITEM parameter per click, in order and with repeats, so tests can count
            // clicks of each item.
            Clicked.Add((string)otherParams["ITEM"]);
        }

        public override void EventSubscription()
        {
            // The searched name matches the manifest's ToolBar name, "<Name>.ToolBar1", so this is
            // false if the toolbar was not built before subscription.
            ToolBarFound = PluginManager.GUIEngine.WorkBench.MenuContainer.Search(Name + ".ToolBar1") != null;
            // The document is added with id "<Name>.Doc" in the context named after the plug-in
            // before that context is shown.
            Document = new TestDocument();
            Document.Text = Name + " document";
            PluginManager.GUIEngine.WorkBench.DocumentContainer.Add(Name + ".Doc", Document.Text, Name, Document);
            PluginManager.GUIEngine.WorkBench.Show(Name);
        }

        public override void Refresh(object oData, string sAction)
        {
        }

        public override IDocumentView getNewDocument(string sDocType, IXMLNode oDocumentDefinition)
        {
            return null;
        }
    }

    /// <summary>
    /// A plug-in's option page: Change reports a change of its options.
    /// </summary>
    public class TestOptionsPage : Panel, IOptionsPageView
    {
        public event OptionModifyHandler OptionModify;

        public IOptionsContainer Container { set { } }
        public string Context { get; set; }
        public string Contextlabel { get; set; }
        public bool AllowResetDefaultValues { get { return false; } }

        public void ResetDefaultValues()
        {
        }

        public void Change()
        {
            // The event is invoked without a null check, so call Change only after the options
            // window has subscribed to it.
            OptionModify(this);
        }
    }

    /// <summary>
    /// A document that, when modified, refuses to close (as when the user cancels the question
    /// whether to save it).
    /// </summary>
    public class TestDocument : Panel, IDocumentView, IManagedDocument
    {
        public int CloseRequests;

        public IGUIEngine SetGUIEngine { set { } }
        public object InnerForm { get { return this; } }

        public int DocType { get { return 0; } }
        public string DocName { get { return Text; } }
        public bool Modified { get; set; }
        public string FileName { get; set; }
        public GenericItemReference ItemReference { get; set; }
        public bool IsOnClose { get; private set; }
        public bool IsOnCancelClose { get { return false; } }

        public bool ApplicativeClose(bool onClose)
        {
            // Every request is counted; Modified true returns false and leaves IsOnClose false,
            // Modified false returns true with IsOnClose true. onClose is not used.
            CloseRequests++;
            IsOnClose = !Modified;
            return !Modified;
        }

        public void ResetClosingStatus()
        {
            IsOnClose = false;
        }
    }
}
