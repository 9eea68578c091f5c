/*
 * Checks PluginManager against manifests written to a temporary ManifestFolder; each test builds
 * its own folder and manager, and the folder is deleted when the test ends. Reference and Sections
 * build the XML fragments that AddPlugin places inside a manifest. The tests cover four things:
 * version checks between manifests, configuration read from sections and language dictionaries,
 * the action types Notify runs, and a context close. For the close, a GUI engine assembled from
 * Fake proxies hands ClosePluginContext a list of document items that the test fills.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Executor;
using GUIEngine;
using GUIEngine.WorkBench;
using GUIEngine.WorkBench.DocumentContainer;
using ObjectStore.dictionary;
using ObjectStore.state;
using Plugin;
using Xunit;

namespace Tests.Plugin
{
    public class PluginManagerTests
    {
        private static string Reference(string name, string type, string version)
        {
            return "<Reference Name=\"" + name + "\" Type=\"" + type + "\" Version=\"" + version + "\"/>";
        }

        /// <summary>
        /// Sections name ObvaZoBE as default business engine and wrap the given action elements in
        /// NotifyActions. They add an empty IDEComponents and an EXTERNAL dictionary whose file
        /// missing.xml these tests never write.
        /// </summary>
        private static string Sections(string actions)
        {
            return "<ApplicationData><DefaultBusinessEngine value=\"ObvaZoBE\"/><NotifyActions>" + actions + "</NotifyActions></ApplicationData>"
                + "<IDEComponents/><dictionary type=\"EXTERNAL\" file=\"missing.xml\"/>";
        }

        [Fact]
        public void ManagerLoadsPluginFromManifestRunsItsLifeCycleAndRefusesMissingDependency()
        {
            // The using block deletes the temporary folder even when an assertion fails.
            using (ManifestFolder folder = new ManifestFolder())
            {
                folder.AddPlugin("LoadA", Reference("ObvaZoBE", "BusinessEngine", "1.0.0.0"), Sections(string.Empty));
                folder.AddPlugin("LoadB", Reference("ObvaZoBE", "BusinessEngine", "2.0.0.0"), Sections(string.Empty));
                folder.AddPlugin("LoadC", Reference("LoadB", "Plugin", "0.0.0.0"), Sections(string.Empty));
                // No GUI engine is needed to load plug-ins, so null is passed.
                PluginManager manager = new PluginManager(null);
                manager.LoadPlugins(folder.Path);

                // LoadB needs a newer engine than the one there, and LoadC needs LoadB.
                Assert.Equal(new[] { "LoadA" }, manager.AvailablePlugins.Keys.ToArray());
                Assert.Null(manager.GetPlugin("LoadB"));
                Assert.Null(manager.GetPlugin("LoadC"));

                TestPlugin plugin = (TestPlugin)manager.GetPlugin("LoadA");
                Assert.Same(manager, plugin.PluginManager);
                Assert.Equal("LoadA", plugin.Name);
                Assert.Equal("LoadA", plugin.PluginManifest.Name);
                Assert.True(plugin.JustStart);
                Assert.True(plugin.PluginManifest.IsStarted);
                // Initialize is recorded before EventSubscription, and DefaultBusinessEngine is
                // already set when Initialize runs.
                Assert.Equal(new[] { "Initialize ObvaZoBE", "EventSubscription" }, plugin.Calls);
                // The executor has the business engine its manifest names.
                Assert.IsType<TestEngine>(((ExecutorEngine)manager.Executor).AvailableBusinessEngine.Find("ObvaZoBE").Instance);
            }
        }

        [Fact]
        public void ReadConfigurationDataReadsTheSectionsAndDictionaries()
        {
            using (ManifestFolder folder = new ManifestFolder())
            {
                // ConfA has no references; its sections hold %CFG.BE% and %CFG.CAPTION%
                // placeholders, which the test expects to be resolved from ConfA.xml.
                string path = folder.AddPlugin("ConfA", string.Empty,
                    "<ApplicationData><DefaultBusinessEngine value=\"%CFG.BE%\"/></ApplicationData><IDEComponents><Caption text=\"%CFG.CAPTION%\"/></IDEComponents>"
                    + "<dictionary type=\"EXTERNAL\" file=\"ConfA.xml\"/><dictionary type=\"EXTERNAL\" file=\"Extra.xml\" name=\"ConfAExtra\"/>");
                PluginManager manager = new PluginManager(null);
                // The dictionary files sit in a subfolder named after the manager's Language. They
                // are written before LoadPlugins, because the configuration is read during
                // loading.
                string dictionaries = Path.Combine(path, manager.Language);
                Directory.CreateDirectory(dictionaries);
                File.WriteAllText(Path.Combine(dictionaries, "ConfA.xml"),
                    "<dictionary><section name=\"CFG\"><item name=\"BE\" value=\"ObvaZoBE\"/><item name=\"CAPTION\" value=\"Caption text\"/></section></dictionary>");
                File.WriteAllText(Path.Combine(dictionaries, "Extra.xml"), "<dictionary><section name=\"X\"><item name=\"Y\" value=\"Z\"/></section></dictionary>");
                manager.LoadPlugins(folder.Path);
                TestPlugin plugin = (TestPlugin)manager.GetPlugin("ConfA");

                Assert.Equal(plugin.PluginManifest.PathAbsolute, plugin.LocalPath);
                Assert.Equal("ObvaZoBE", plugin.DefaultBusinessEngine);
                Assert.Equal("Caption text", plugin.IDEData.getNode("Caption").getAttribute("text"));
                // The dictionary with no name attribute is registered under the plug-in's name;
                // Extra.xml is registered under its own name attribute.
                Assert.Equal("ConfA", plugin.GenericDictionary.Name);
                Assert.Same(plugin.GenericDictionary, DictionaryManager.Instance["ConfA"]);
                Assert.Equal("Z", DictionaryManager.Instance["ConfAExtra"].GetCompleteItem("%X.Y%"));
                // No Logging section: the plug-in logs to the application's log.
                Assert.Same(manager.Logger, plugin.Log);
            }
        }

        [Fact]
        public void NotifyRunsAnActionOfEachExectype()
        {
            using (ManifestFolder folder = new ManifestFolder())
            {
                // The EXTERNAL action's lib is this test assembly, so TestExecutionClass is loaded
                // from it.
                string lib = typeof(TestExecutionClass).Assembly.Location;
                folder.AddPlugin("NotifyA", string.Empty, Sections(
                    "<action actid=\"M\" exectype=\"METHOD\" method=\"RunMethod\"/>"
                    + "<action actid=\"X\" exectype=\"EXTERNAL\" class=\"Tests.Plugin.TestExecutionClass\" lib=\"" + lib + "\"/>"
                    + "<action actid=\"F\" exectype=\"OTHERPLUGIN\" targetPI=\"NotifyB\"/>"));
                // NotifyB declares the same action id F as a METHOD action, which NotifyA's
                // OTHERPLUGIN action forwards to.
                folder.AddPlugin("NotifyB", string.Empty, Sections("<action actid=\"F\" exectype=\"METHOD\" method=\"RunMethod\"/>"));
                PluginManager manager = new PluginManager(null);
                manager.LoadPlugins(folder.Path);
                TestPlugin a = (TestPlugin)manager.GetPlugin("NotifyA");
                TestPlugin b = (TestPlugin)manager.GetPlugin("NotifyB");
                List<string> notified = new List<string>();
                // AfterNotify collects the action id of each Notify, so the last assertion checks
                // that all three action types raise it.
                a.AfterNotify += delegate(string sAction, IManagedDocument oDocument, object oData) { notified.Add(sAction); };

                // Action M names RunMethod, which is private in TestPlugin; it is reached through
                // the method name in the manifest.
                a.Notify(null, new Hashtable { { "ACTION", "M" } });
                Assert.Equal("METHOD M", a.Calls.Last());

                // TestExecutionClass.Calls is static and outlives this test, so it is cleared
                // first.
                TestExecutionClass.Calls.Clear();
                a.Notify(null, new Hashtable { { "ACTION", "X" } });
                // The execution class receives the notifying plug-in's own name as target.
                Assert.Equal(new[] { "X NotifyA" }, TestExecutionClass.Calls);

                a.Notify(null, new Hashtable { { "ACTION", "F" }, { "TargetPluginName", "NotifyB" } });
                Assert.Equal("METHOD F", b.Calls.Last());
                Assert.Equal(new[] { "M", "X", "F" }, notified);
            }
        }

        /// <summary>
        /// Builds a GUI engine whose WorkBench leads to a DocumentContainer; every other member of
        /// these proxies answers null. The container answers any call with a new list of the call's
        /// return type. That list is filled from documents at the moment of the call, so items
        /// added after LoadPlugins are seen.
        /// </summary>
        private static IGUIEngine Workbench(List<IDocumentItem> documents)
        {
            IDocumentContainer container = Fake.Of<IDocumentContainer>(m =>
            {
                IList list = (IList)Activator.CreateInstance(m.ReturnType);
                foreach (IDocumentItem item in documents)
                    list.Add(item);
                return list;
            });
            IWorkBench workBench = Fake.Of<IWorkBench>(m => m.Name == "get_DocumentContainer" ? container : null);
            return Fake.Of<IGUIEngine>(m => m.Name == "get_WorkBench" ? workBench : null);
        }

        private static IDocumentItem Item(string context, TestDocument document)
        {
            // The object cast gives both branches of the conditional a common type.
            return Fake.Of<IDocumentItem>(m => m.Name == "get_Context" ? (object)context : m.Name == "get_Document" ? document : null);
        }

        [Fact]
        public void ClosePluginContextAsksEachModifiedManagedDocumentOfItsContext()
        {
            using (ManifestFolder folder = new ManifestFolder())
            {
                folder.AddPlugin("CloseA", string.Empty, Sections(string.Empty));
                List<IDocumentItem> documents = new List<IDocumentItem>();
                PluginManager manager = new PluginManager(Workbench(documents));
                manager.LoadPlugins(folder.Path);
                TestPlugin plugin = (TestPlugin)manager.GetPlugin("CloseA");

                // The four documents are: modified and agreeing; unmodified; modified but in
                // another context; modified and refusing.
                TestDocument first = new TestDocument(true, true), unmodified = new TestDocument(false, true), other = new TestDocument(true, false), last = new TestDocument(true, false);
                documents.Add(Item("CloseA", first));
                documents.Add(Item("CloseA", unmodified));
                documents.Add(Item("Other", other));
                documents.Add(Item("CloseA", last));

                // The close fails because last refuses. The test expects last to be focused and
                // asked even after first agreed, and expects unmodified documents and other
                // contexts' documents to be left alone.
                Assert.False(plugin.ClosePluginContext(manager));
                Assert.Equal(new[] { "Focus", "ApplicativeClose" }, first.Calls);
                Assert.Empty(unmodified.Calls);
                Assert.Empty(other.Calls);
                Assert.Equal(new[] { "Focus", "ApplicativeClose" }, last.Calls);

                // Once every modified document of CloseA agrees, the close succeeds.
                last.Agrees = true;
                Assert.True(plugin.ClosePluginContext(manager));
            }
        }
    }
}
