using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

using CommissioningCommon;
using ObjectStore.configuration;
using ObjectStore.dictionary;
using Starter;
using Xunit.Abstractions;
using Xunit.Sdk;

namespace Tests.Starter
{
    /// <summary>
    /// The program started once behind the key check (Program.Start), as the tests of the start
    /// share it: the main window and its invoker can be set once per process. The program's folder
    /// is a folder of the test's own with the manifests of two test plug-ins; the user's folder
    /// (XDG_CONFIG_HOME under Mono) is another.
    /// </summary>
    public static class StartedProgram
    {
        public static readonly string[] Plugins = { "TestPluginA", "TestPluginB" };
        /// <summary>
        /// The MPXPro plug-in, its folder as the build puts it beside the program.
        /// </summary>
        public const string MPXPro = "CommissioningMPXPro";

        private static StarterHost host;

        public static StarterHost Host
        {
            get
            {
                if (host == null)
                    host = Start();
                return host;
            }
        }

        private static StarterHost Start()
        {
            string root = Path.Combine(Path.GetTempPath(), "start-" + Guid.NewGuid().ToString("N"));
            string programFolder = Path.Combine(root, "program");
            string userFolder = Path.Combine(root, "user");
            Directory.CreateDirectory(programFolder);
            Directory.CreateDirectory(userFolder);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", userFolder);
            foreach (string name in Plugins)
                File.WriteAllText(Path.Combine(programFolder, name + ".manifest"),
                    "<Manifest><Name>" + name + "</Name><CompleteName>" + typeof(TestPlugin).FullName + "</CompleteName>" +
                    "<LogicalType>Plugin</LogicalType><Version>1.0.0.0</Version><LoadOnStartUp>true</LoadOnStartUp>" +
                    "<HasOptionPage>" + (name == Plugins[0]) + "</HasOptionPage>" +
                    "<NameFileAssembly>" + typeof(TestPlugin).Assembly.Location + "</NameFileAssembly>" +
                    "<ApplicationData/>" +
                    "<IDEComponents><ToolBar name=\"" + name + ".ToolBar1\" text=\"" + name + "\">" +
                    "<item name=\"" + name + ".ID_HELLO\" text=\"%TEST.HELLO%\"/><event name=\"Click\" method=\"Menu_Click\"/></ToolBar></IDEComponents>" +
                    "<dictionary type=\"EXTERNAL\" file=\"" + name + ".xml\"><section name=\"TEST\"><item name=\"HELLO\" value=\"Hello\"/></section></dictionary></Manifest>");

            CopyFolder(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, MPXPro), Path.Combine(programFolder, MPXPro));
            // Its driver's native stand-in, as Tests.Devices loads it (the runner's shadow copy).
            Tests.Devices.NativeStandIns.Load();
            // The assembly the MPXPro manifest names (../Framework.dll): the one already loaded.
            File.Copy(typeof(CommissioningMPXPro.MPXProPlugin).Assembly.Location, Path.Combine(programFolder, "Framework.dll"));

            BaseSupport support = new Support();
            OTEnvironment.APP_NAME = support.ApplicationName;
            NameValueCollection settings = new NameValueCollection();
            settings["title"] = "Commissioning";
            settings["language"] = "en";
            settings["versionlabelex"] = "1.0.0";
            StarterEnvironment.Configure(programFolder, settings);
            LocalizedDictionary dictionary = StarterEnvironment.LoadDictionary(AppDomain.CurrentDomain.BaseDirectory);

            // A new process: no plug-in has asked the user which device to work with yet. The
            // user answers MPXPro, and starts a new project on its welcome screen.
            typeof(PlugInSelector).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            PlugInSelector.pluginSelectorInstance.Init(Plugins.Concat(new[] { MPXPro }).ToList(),
                Plugins.Concat(new[] { MPXPro }).Select(p => (Image)new Bitmap(16, 16)).ToList(), Plugins.Concat(new[] { MPXPro }).ToList(), "Select device to work with");
            EventHandler user = delegate
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToList())
                {
                    if (form is PlugInSelector)
                        form.Controls.Find("pnlPlugins", true)[0].Controls.OfType<Button>().Single(b => (string)b.Tag == MPXPro).PerformClick();
                    else if (form is WelcomeScreen)
                        ((Button)form.Controls.Find("btnNew", true)[0]).PerformClick();
                }
            };
            Application.Idle += user;
            try
            {
                StarterHost started = Program.Start(support, dictionary);
                started.MainForm.Show();
                Application.DoEvents();
                return started;
            }
            finally
            {
                Application.Idle -= user;
            }
        }

        private static void CopyFolder(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string file in Directory.GetFiles(from))
                File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
            foreach (string folder in Directory.GetDirectories(from))
                CopyFolder(folder, Path.Combine(to, Path.GetFileName(folder)));
        }

        public static T Plugin<T>(string name) where T : class
        {
            return Host.PluginManager.AvailablePlugins[name].Instance as T;
        }

        public static ToolStripMenuItem MenuItem(string name)
        {
            return All(Host.MainForm.MainMenuStrip.Items).Single(i => i.Name == name);
        }

        private static IEnumerable<ToolStripMenuItem> All(ToolStripItemCollection items)
        {
            foreach (ToolStripMenuItem item in items.OfType<ToolStripMenuItem>())
            {
                yield return item;
                foreach (ToolStripMenuItem child in All(item.DropDownItems))
                    yield return child;
            }
        }

        /// <summary>
        /// Handles the main window's messages until the condition holds (or a minute has passed).
        /// </summary>
        public static bool PumpUntil(Func<bool> condition)
        {
            DateTime end = DateTime.Now.AddMinutes(1);
            while (!condition() && DateTime.Now < end)
                Application.DoEvents();
            return condition();
        }

        /// <summary>
        /// Clicks the menu item; the modal dialog it opens is given to the handler once shown,
        /// and closed after it. Any other window opened meanwhile (a message box) is closed and
        /// its text returned in unexpected.
        /// </summary>
        public static void ClickWithDialog<T>(string item, Action<T> handler, List<string> unexpected) where T : Form
        {
            HashSet<Form> seen = new HashSet<Form>();
            EventHandler idle = delegate
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (form == Host.MainForm || !form.Visible || !seen.Add(form))
                        continue;
                    T dialog = form as T;
                    if (dialog != null)
                        handler(dialog);
                    else
                        unexpected.Add(form.Text + ": " + string.Join(" ", form.Controls.Cast<Control>().Select(c => c.Text)));
                    if (!form.IsDisposed)
                        form.Close();
                }
            };
            Application.Idle += idle;
            try
            {
                MenuItem(item).PerformClick();
            }
            finally
            {
                Application.Idle -= idle;
            }
        }
    }

    /// <summary>
    /// Runs the closing tests of a class after its other tests.
    /// </summary>
    public class ClosingLastOrderer : ITestCaseOrderer
    {
        public IEnumerable<TTestCase> OrderTestCases<TTestCase>(IEnumerable<TTestCase> testCases) where TTestCase : ITestCase
        {
            return testCases.OrderBy(t => t.TestMethod.Method.Name.StartsWith("Closing") ? 1 : 0).ToList();
        }
    }
}
