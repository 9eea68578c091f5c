/*
 * UI tests against a single program started once and shared through StartedProgram, which gives
 * the host, the test plug-in names, menu lookup, dialog handling and message pumping. Because the
 * program is shared, a test's changes can reach later tests: the foreground context, subscriptions
 * and static hooks. Tests therefore undo their subscriptions and hooks in finally blocks. The
 * closing test disposes the main window and unloads every plug-in, which is why the class names a
 * test case orderer. The hardware-key test is the only one that does not use the started program.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using Crownwood.DotNetMagic.Controls;
using GUIEngine;
using GUIEngine.WorkBench;
using ObjectStore.Core;
using ObjectStore.configuration;
using ObjectStore.dictionary;
using ObjectStore.events;
using ObjectStore.pluginbase.functions;
using ObjectStore.ui;
using Starter;
using Starter.Helpers;
using Xunit;

namespace Tests.Starter
{
    /// <summary>
    /// ClosingIsRefusedByAModifiedDocumentAndDoneWithoutOne leaves no main window and no plug-ins
    /// behind, so the order that this orderer sets decides what the other tests find.
    /// </summary>
    [TestCaseOrderer("Tests.Starter.ClosingLastOrderer", "Tests")]
    public class StartTests
    {
        private static IWorkBench WorkBench
        {
            get { return StartedProgram.Host.GUIEngine.WorkBench; }
        }

        [Fact]
        public void TheKeyIsNotFoundAndTheStartIsRefusedWithItsMessage()
        {
            // The language is set before the dictionary is loaded, so the refusal message is the
            // English one compared below.
            OTEnvironment.Set(OTEnvironment.APP_LANGUAGE, "en");
            LocalizedDictionary dictionary = StarterEnvironment.LoadDictionary(AppDomain.CurrentDomain.BaseDirectory);

            string message;
            Assert.False(Program.VerifyHardwareKey(new Support(), "en", dictionary, out message));
            Assert.Equal("Hardware key not found. Insert the key and start the program again.", message);
        }

        [Fact]
        public void TheStartShowsTheMainWindowWithGlobalAndThePluginsContexts()
        {
            StarterHost host = StartedProgram.Host;

            Assert.True(host.MainForm.Visible);
            // The title, as the MPXPro plug-in completes it with its device's name.
            Assert.Equal("Commissioning - MPX Pro 2.0", host.MainForm.Text);
            Assert.Same(host.MainForm, OTEnvironment.MainForm);
            // MainInvoke runs the delegate and returns its result; 42 only shows that the value
            // comes back.
            Assert.Equal(42, Invoker.Instance.MainInvoke(new Func<int>(() => 42)));
            Assert.Contains(IGUIEngineConstants.GLOBAL_CONTEXT, WorkBench.Contexts);
            foreach (string plugin in StartedProgram.Plugins)
            {
                Assert.Contains(plugin, WorkBench.Contexts);
                // Each plug-in's assembly is expected as a copy under TmpBasePath, in a folder
                // named after the plug-in.
                Assert.True(File.Exists(Path.Combine(host.TmpBasePath, plugin, "Tests.dll")));
            }
            // Item names containing a dot are dropped, so only the host's own top-level menus are
            // compared, in their order.
            Assert.Equal(new[] { StarterHost.MENU_EDIT, StarterHost.MENU_OPTIONS, StarterHost.MENU_EXTENSIONS, StarterHost.MENU_HELP },
                host.MainForm.MainMenuStrip.Items.Cast<ToolStripItem>().Select(i => i.Name).Where(n => !n.Contains(".")).ToArray());
            Assert.Equal(new[] { "Extensions' options...", "Export layout...", "Import layout..." },
                StartedProgram.MenuItem(StarterHost.MENU_OPTIONS).DropDownItems.Cast<ToolStripItem>().Select(i => i.Text).ToArray());
            // Both sides are sorted, so the Extensions menu must list the test plug-ins plus one
            // more, in any order.
            Assert.Equal(StartedProgram.Plugins.Concat(new[] { StartedProgram.MPXPro }).OrderBy(p => p),
                StartedProgram.MenuItem(StarterHost.MENU_EXTENSIONS).DropDownItems.Cast<ToolStripItem>().Select(i => i.Text).OrderBy(p => p));
        }

        [Fact]
        public void EachPluginsIDEComponentsBecomeItsToolbarWithItsHandlerBoundByName()
        {
            TestPlugin plugin = StartedProgram.Plugin<TestPlugin>("TestPluginA");
            // The toolbar and its items are found by names prefixed with the plug-in's name.
            ToolStrip toolbar = (ToolStrip)WorkBench.MenuContainer.Search("TestPluginA.ToolBar1").Component;

            Assert.True(plugin.ToolBarFound);
            ToolStripItem hello = toolbar.Items["TestPluginA.ID_HELLO"];
            Assert.Equal("Hello", hello.Text);
            // The click must reach the plug-in's handler, which records the item's full name.
            hello.PerformClick();
            Assert.Equal(new[] { "TestPluginA.ID_HELLO" }, plugin.Clicked);
        }

        [Fact]
        public void TheExtensionsMenuSwitchesBetweenThePluginsContexts()
        {
            TabbedGroups tabs = (TabbedGroups)WorkBench.DocumentContainer.MDIManagerControl;

            StartedProgram.MenuItem(StarterHost.ITEM_EXTENSION_PREFIX + "TestPluginA").PerformClick();
            // DoEvents lets the context switch finish before the foreground context and tabs are
            // checked.
            Application.DoEvents();
            Assert.Equal("TestPluginA", WorkBench.ForegroundContext);
            // Only the foreground context's document is shown as a tab.
            Assert.Equal(new[] { "TestPluginA document" }, tabs.TabPages.Cast<TabPage>().Select(t => t.Text));

            StartedProgram.MenuItem(StarterHost.ITEM_EXTENSION_PREFIX + "TestPluginB").PerformClick();
            Application.DoEvents();
            Assert.Equal("TestPluginB", WorkBench.ForegroundContext);
            Assert.Equal(new[] { "TestPluginB document" }, tabs.TabPages.Cast<TabPage>().Select(t => t.Text));
        }

        [Fact]
        public void HelpAboutShowsTheProgramsData()
        {
            List<string> unexpected = new List<string>();
            string shown = null;

            // ClickWithDialog clicks the menu item and hands the dialog of the given type to the
            // callback. The test expects unexpected to stay empty here, while a failing import
            // below adds one entry to it.
            StartedProgram.ClickWithDialog<AboutDlg>(StarterHost.ITEM_ABOUT, d => shown = d.Product + " " + d.Version, unexpected);

            Assert.Empty(unexpected);
            Assert.Equal("Commissioning 1.0.0", shown);
        }

        [Fact]
        public void TheOptionsOfAPluginChangedInTheOptionsDialogMakeItReadItsConfigurationAgain()
        {
            List<string> unexpected = new List<string>();
            List<string> pages = null;
            object changed = null;
            OTHandler configurationChanged = a => changed = a.EventData["CONTEXTSLIST"];
            // The subscription is removed in finally, so events raised by later tests do not write
            // into this test's variable.
            SubscriptionManager.Instance.AddDelegateSubscription("PLUGINCONFIGURATIONCHANGED", configurationChanged);
            try
            {
                StartedProgram.ClickWithDialog<OptionsDlg>(StarterHost.ITEM_OPTIONS, d =>
                {
                    // The options pages are collected from every tab; only TestPluginA is expected
                    // to supply one.
                    List<TestOptionsPage> shown = d.Controls.Find("pagesTabControl", true)[0].Controls.Cast<TabPage>()
                        .SelectMany(t => t.Controls.OfType<TestOptionsPage>()).ToList();
                    pages = shown.Select(p => p.Context).ToList();
                    // Changing the first page and pressing OK should raise
                    // PLUGINCONFIGURATIONCHANGED with that page's context.
                    shown[0].Change();
                    ((Button)d.Controls.Find("okButton", true)[0]).PerformClick();
                }, unexpected);
            }
            finally
            {
                SubscriptionManager.Instance.RemoveDelegateSubscription("PLUGINCONFIGURATIONCHANGED", new List<OTHandler> { configurationChanged });
            }

            Assert.Empty(unexpected);
            Assert.Equal(new[] { "TestPluginA" }, pages);
            Assert.Equal(new List<string> { "TestPluginA" }, changed);
        }

        [Fact]
        public void TheOptionsMenuExportsTheLayoutAndImportsItBack()
        {
            StarterHost host = StartedProgram.Host;
            List<string> unexpected = new List<string>();
            string docking = DirectoryManager.Combine(DirectoryContext.Base, "Docking");
            // The name typed into the editor, saved, becomes the archive saved.olb in the Layouts
            // folder.
            string layout = Path.Combine(DirectoryManager.Combine(DirectoryContext.Base, "Layouts"), "saved.olb");

            StartedProgram.ClickWithDialog<LayoutEditorForm>(StarterHost.ITEM_LAYOUT_EXPORT, f =>
            {
                f.Controls.Find("textBoxEditLayout", true)[0].Text = "saved";
                ((Button)f.Controls.Find("openSaveButton", true)[0]).PerformClick();
            }, unexpected);

            Assert.Empty(unexpected);
            Assert.True(File.Exists(layout));
            string[] saved = Directory.GetFiles(docking).Select(Path.GetFileName).OrderBy(n => n).ToArray();
            Assert.NotEmpty(saved);
            // The docking files are deleted so that the import must recreate them; the names
            // listed before deleting are what it must restore.
            foreach (string file in Directory.GetFiles(docking))
                File.Delete(file);

            StartedProgram.ClickWithDialog<LayoutEditorForm>(StarterHost.ITEM_LAYOUT_IMPORT, f =>
            {
                f.Controls.Find("textBoxEditLayout", true)[0].Text = "saved";
                ((Button)f.Controls.Find("openSaveButton", true)[0]).PerformClick();
            }, unexpected);

            Assert.Empty(unexpected);
            Assert.Equal(saved, Directory.GetFiles(docking).Select(Path.GetFileName).OrderBy(n => n).ToArray());

            // A layout that is no archive: the import tells the error and the docking files stay.
            File.WriteAllText(Path.Combine(Path.GetDirectoryName(layout), "broken.olb"), "not an archive");
            // Importing broken.olb must add one entry to unexpected and leave the restored docking
            // files as they were.
            StartedProgram.ClickWithDialog<LayoutEditorForm>(StarterHost.ITEM_LAYOUT_IMPORT, f =>
            {
                f.Controls.Find("textBoxEditLayout", true)[0].Text = "broken";
                ((Button)f.Controls.Find("openSaveButton", true)[0]).PerformClick();
            }, unexpected);
            // broken.olb is removed so it stays out of the Layouts folder for later tests.
            File.Delete(Path.Combine(Path.GetDirectoryName(layout), "broken.olb"));

            Assert.Single(unexpected);
            Assert.Equal(saved, Directory.GetFiles(docking).Select(Path.GetFileName).OrderBy(n => n).ToArray());
        }

        [Fact]
        public void SystemShowMsgboxShowsItsMessageOverTheMainWindow()
        {
            StarterHost host = StartedProgram.Host;
            List<string> shown = new List<string>();
            // ShowMessageBox is a static hook; the test swaps in a recorder and restores the old
            // one in finally.
            MessageBoxHandler saved = StarterHost.ShowMessageBox;
            StarterHost.ShowMessageBox = (owner, text, caption, buttons, icon) =>
            {
                shown.Add(caption + ": " + text + (owner == host.MainForm ? " over the main window" : ""));
                return DialogResult.OK;
            };
            try
            {
                OTAppEventArgs args = new OTAppEventArgs("test");
                args.EventData.Add("CAPTION", "File permissions");
                args.EventData.Add("MESSAGE", "The file cannot be written");
                // The event is raised asynchronously, so PumpUntil pumps messages until the box is
                // recorded; the assertion fails if it never is.
                SubscriptionManager.Instance.RaiseAsyncEvent("SYSTEM_SHOW_MSGBOX", args, false);

                Assert.True(StartedProgram.PumpUntil(() => shown.Count > 0));
                Assert.Equal(new[] { "File permissions: The file cannot be written over the main window" }, shown);
            }
            finally
            {
                StarterHost.ShowMessageBox = saved;
            }
        }

        [Fact]
        public void TheHostAnswersThePluginsQuestionsAndFollowsTheirUndoableActions()
        {
            // TestPluginA is made the foreground context for the IsForePlugin checks.
            StartedProgram.MenuItem(StarterHost.ITEM_EXTENSION_PREFIX + "TestPluginA").PerformClick();

            Assert.True(PluginFunctions.IsPluginExist("TestPluginA"));
            Assert.False(PluginFunctions.IsPluginExist("Missing"));
            Assert.True(PluginFunctions.IsForePlugin("TestPluginA"));
            Assert.False(PluginFunctions.IsForePlugin("TestPluginB"));
            // TestPluginB is not in front, yet its manifest exists.
            Assert.True(PluginFunctions.IsExistManifest("TestPluginB"));
            Assert.False(PluginFunctions.IsExistManifest("Missing"));

            OTAppEventArgs args = new OTAppEventArgs("Executor");
            args.EventData.Add("ACTIONNAME", "INC");
            args.EventData.Add("CANUNDO", true);
            args.EventData.Add("CANREDO", false);
            args.EventData.Add("RAISINGCONTEXT", "TestPluginA");
            // CANUNDO true and CANREDO false are expected to enable Undo and disable Redo.
            SubscriptionManager.Instance.RaiseEvent("UNDOABLEACTIONEXECUTED", args);
            Assert.True(StartedProgram.MenuItem(StarterHost.ITEM_UNDO).Enabled);
            Assert.False(StartedProgram.MenuItem(StarterHost.ITEM_REDO).Enabled);
        }

        [Fact]
        public void ClosingIsRefusedByAModifiedDocumentAndDoneWithoutOne()
        {
            StarterHost host = StartedProgram.Host;
            TestDocument document = StartedProgram.Plugin<TestPlugin>("TestPluginA").Document;

            // The MPXPro plug-in's Home page asks whether to save the project first: no.
            using (new Tests.Commissioning.ShownDialogs<Form>(f => { if (f != host.MainForm) Tests.Commissioning.ShownDialogs<Form>.ButtonOf(f, "No").PerformClick(); }))
            {
            // A modified document refuses the close: the test expects one close request and the
            // main window to stay open.
            document.Modified = true;
            host.MainForm.Close();
            Application.DoEvents();
            Assert.Equal(1, document.CloseRequests);
            Assert.False(host.MainForm.IsDisposed);
            Assert.True(host.MainForm.Visible);

            // Without the modification, the same close goes through and disposes the main window.
            document.Modified = false;
            host.MainForm.Close();
            Application.DoEvents();
            Assert.True(host.MainForm.IsDisposed);
            }
            // After closing, the plug-ins are unloaded, the temporary folder is removed and the
            // user settings file is written.
            Assert.Empty(host.PluginManager.AvailablePlugins);
            Assert.False(Directory.Exists(host.TmpBasePath));
            Assert.True(File.Exists(DirectoryManager.GetFullPath(DirectoryContext.UserDirectory, UserConfigurationManager.UserSettingsFileName)));
        }
    }
}
