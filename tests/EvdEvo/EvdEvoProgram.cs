using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using ObjectStore.configuration;
using ObjectStore.dictionary;
using Starter;

namespace Tests.EvdEvo
{
    /// <summary>
    /// The program started behind the key check (Program.Start) with the EvdEvo plug-in's folder,
    /// as the build puts it beside the program, its only plug-in. The user works with one
    /// commissioning plug-in per start (PlugInSelector) and the main window can be set once, so this
    /// start has an application domain of its own, beside the process's shared one (tests/Starter).
    /// The jobs run in that domain, through the program's windows; they return what the tests check.
    /// </summary>
    public partial class EvdEvoProgram : MarshalByRefObject
    {
        public const string Plugin = "CommissioningEvdEvo";

        private static EvdEvoProgram instance;

        private StarterHost host;
        private string[] started;
        private readonly List<string> unexpected = new List<string>();
        private readonly List<KeyValuePair<Type, Action<Form>>> answers = new List<KeyValuePair<Type, Action<Form>>>();
        private readonly HashSet<Form> seen = new HashSet<Form>();

        /// <summary>The started program, in its domain (started at the first use).</summary>
        public static EvdEvoProgram Instance
        {
            get
            {
                if (instance == null)
                {
                    AppDomain domain = AppDomain.CreateDomain(Plugin, null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory });
                    instance = (EvdEvoProgram)domain.CreateInstanceAndUnwrap(typeof(EvdEvoProgram).Assembly.FullName, typeof(EvdEvoProgram).FullName);
                    instance.Start();
                }
                return instance;
            }
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }

        private void Start()
        {
            string root = Path.Combine(Path.GetTempPath(), "evdevo-" + Guid.NewGuid().ToString("N"));
            string programFolder = Path.Combine(root, "program");
            string userFolder = Path.Combine(root, "user");
            Directory.CreateDirectory(userFolder);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", userFolder);
            CopyFolder(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Plugin), Path.Combine(programFolder, Plugin));
            // The assembly the manifest names (../Framework.dll): the one already loaded.
            File.Copy(typeof(CommissioningEvdEvo.EvdEvoPlugin).Assembly.Location, Path.Combine(programFolder, "Framework.dll"));

            FactorySettings(Path.Combine(programFolder, Plugin, "TXT", "TXT_32", "EVD0S_R12.hex"));

            BaseSupport support = new Support();
            OTEnvironment.APP_NAME = support.ApplicationName;
            NameValueCollection settings = new NameValueCollection();
            settings["title"] = "Commissioning";
            settings["language"] = "en";
            settings["versionlabelex"] = "1.0.0";
            StarterEnvironment.Configure(programFolder, settings);
            LocalizedDictionary dictionary = StarterEnvironment.LoadDictionary(AppDomain.CurrentDomain.BaseDirectory);

            // The user starts a new project on the plug-in's welcome screen.
            WhenShown<CommissioningCommon.WelcomeScreen>(w => Find<Button>(w, "btnNew").PerformClick());
            Application.Idle += Answer;
            host = Program.Start(support, dictionary);
            host.MainForm.Show();
            Application.DoEvents();
            started = Home();
        }

        /// <summary>
        /// The device on the line (the driver library's stand-in, shared by the process) holds the
        /// values of its model template (cells it does not list are 0), with its network address,
        /// 1, as its address parameter.
        /// </summary>
        private static void FactorySettings(string template)
        {
            IDriver.IDriver driver = new DriverEvdEvo.Driver();
            driver.InitDLL();
            driver.Set_Communication_Protocol(1);
            driver.Connect_Device("COM1", "", 0, 0, 1, 0, 0);
            driver.Set_Current_ConfigSet(0);
            Dictionary<int, uint> cells = File.ReadAllLines(template).Select(l => l.Split('=')).Where(c => c.Length == 2 && c[0].All(char.IsDigit))
                .ToDictionary(c => int.Parse(c[0]) - 8192, c => uint.Parse(c[1]));
            for (int address = 0; address < 16; address++)
                driver.Set_VariableEx(address, 16, 0, 16, false, address == 0 ? 1u : (cells.ContainsKey(address) ? cells[address] : 0u));
            driver.Flush_Variables();
            driver.Disconnect_Device(1, false);
        }

        private static void CopyFolder(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string file in Directory.GetFiles(from))
                File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
            foreach (string folder in Directory.GetDirectories(from))
                CopyFolder(folder, Path.Combine(to, Path.GetFileName(folder)));
        }

        /// <summary>
        /// The user's answer to the next window of type T that shows (from the modal loops' idle
        /// time); any other window is closed and its texts kept (Unexpected).
        /// </summary>
        private void WhenShown<T>(Action<T> answer) where T : Form
        {
            answers.Add(new KeyValuePair<Type, Action<Form>>(typeof(T), f => answer((T)f)));
        }

        private void Answer(object sender, EventArgs e)
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
            {
                // The progress windows of the work in course are the program's own.
                if (form == OTEnvironment.MainForm || form is CommissioningCommon.Progress || !form.Visible || !seen.Add(form))
                    continue;
                int i = answers.FindIndex(a => a.Key.IsInstanceOfType(form));
                if (i >= 0)
                {
                    Action<Form> answer = answers[i].Value;
                    answers.RemoveAt(i);
                    answer(form);
                }
                else
                {
                    unexpected.Add(form.Text + ": " + string.Join(" ", Texts(form)));
                    form.Close();
                }
            }
        }

        private static IEnumerable<string> Texts(Control control)
        {
            foreach (Control child in control.Controls)
            {
                if (child.Text != "")
                    yield return child.Text;
                foreach (string text in Texts(child))
                    yield return text;
            }
        }

        /// <summary>The windows nobody expected since the last call, with their texts.</summary>
        public string[] Unexpected()
        {
            string[] shown = unexpected.ToArray();
            unexpected.Clear();
            return shown;
        }

        /// <summary>
        /// Handles the windows' messages until the condition holds (or a minute has passed).
        /// </summary>
        private static bool PumpUntil(Func<bool> condition)
        {
            DateTime end = DateTime.Now.AddMinutes(1);
            while (!condition() && DateTime.Now < end)
                Application.DoEvents();
            return condition();
        }

        private static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }
    }
}
