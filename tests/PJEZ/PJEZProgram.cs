using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

using ObjectStore.configuration;
using ObjectStore.dictionary;
using Starter;

namespace Tests.PJEZ
{
    /// <summary>
    /// The program started behind the key check (Program.Start) with the PJEZ plug-in's folder, as
    /// the build puts it beside the program, its only plug-in. The user works with one commissioning
    /// plug-in per start (PlugInSelector) and the main window can be set once, so this start has an
    /// application domain of its own, beside the process's shared one (tests/Starter). The jobs
    /// (PJEZJobs) run in that domain.
    /// </summary>
    public class PJEZProgram : MarshalByRefObject
    {
        public const string Plugin = "CommissioningPJEZ";

        private static PJEZProgram instance;
        private static PJEZProgram besideEvdEvo;

        /// <summary>In the program's domain: the started program.</summary>
        public static StarterHost Host { get; private set; }

        /// <summary>In the program's domain: the windows the start opened, with their texts.</summary>
        public static readonly List<string> ShownAtStart = new List<string>();

        /// <summary>In the program's domain beside EvdEvo: the workspace opened from the welcome screen.</summary>
        public static string Workspace { get; private set; }

        /// <summary>The started program, in its domain (started at the first use).</summary>
        public static PJEZProgram Instance
        {
            get { return instance ?? (instance = Started(Plugin)); }
        }

        /// <summary>
        /// The program started with EvdEvo's folder beside PJEZ's, in a domain of its own (at the
        /// first use): the selector asks which device first, and the user picks PJ Easy.
        /// </summary>
        public static PJEZProgram BesideEvdEvo
        {
            get { return besideEvdEvo ?? (besideEvdEvo = Started(Plugin, Tests.EvdEvo.EvdEvoProgram.Plugin)); }
        }

        private static PJEZProgram Started(params string[] plugins)
        {
            AppDomain domain = AppDomain.CreateDomain(string.Join("+", plugins), null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory });
            PJEZProgram started = (PJEZProgram)domain.CreateInstanceAndUnwrap(typeof(PJEZProgram).Assembly.FullName, typeof(PJEZProgram).FullName);
            started.Start(plugins);
            return started;
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }

        /// <summary>Runs the job in the program's domain; what it found wrong comes back as the failure's text.</summary>
        public void Run(string job)
        {
            try
            {
                typeof(PJEZJobs).GetMethod(job).Invoke(null, null);
            }
            catch (TargetInvocationException e)
            {
                throw new Exception(e.InnerException.ToString());
            }
        }

        private void Start(string[] plugins)
        {
            string root = Path.Combine(Path.GetTempPath(), "pjez-" + Guid.NewGuid().ToString("N"));
            string programFolder = Path.Combine(root, "program");
            string userFolder = Path.Combine(root, "user");
            Directory.CreateDirectory(userFolder);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", userFolder);
            string baseFolder = AppDomain.CurrentDomain.BaseDirectory;
            foreach (string plugin in plugins)
                CopyFolder(Path.Combine(baseFolder, plugin), Path.Combine(programFolder, plugin));
            // The assembly the manifest names (../Framework.dll): the one already loaded.
            File.Copy(typeof(CommissioningPJEZ.PJEZPlugin).Assembly.Location, Path.Combine(programFolder, "Framework.dll"));
            File.Copy(Path.Combine(baseFolder, "starter.log.config"), Path.Combine(programFolder, "starter.log.config"));
            Tests.Devices.NativeStandIns.Load();

            BaseSupport support = new Support();
            OTEnvironment.APP_NAME = support.ApplicationName;
            NameValueCollection settings = new NameValueCollection();
            settings["title"] = "Commissioning";
            settings["language"] = "en";
            settings["versionlabelex"] = "1.0.0";
            StarterEnvironment.Configure(programFolder, settings);
            LocalizedDictionary dictionary = StarterEnvironment.LoadDictionary(baseFolder);

            // In the selector the user picks PJ Easy. The welcome screen is closed (a new project);
            // beside EvdEvo, the user opens a workspace saved from the key (no model, ST at level
            // Service with a note of its own) instead. Other windows of the start are closed.
            if (plugins.Length > 1)
            {
                Workspace = Path.Combine(root, "key.2cw");
                Tests.IR33.IR33Program.SaveWorkspace(Path.Combine(programFolder, Plugin, "2CF", "pjez_12_258.2cd"), Workspace, "PJEZ", "", "ST", 2, "Cabinet set point");
            }
            HashSet<Form> seen = new HashSet<Form>();
            EventHandler answer = delegate
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Modal && seen.Add(f)).ToList())
                {
                    ShownAtStart.Add(form.GetType().Name + ": " + form.Text + " " + string.Join(" ", form.Controls.Cast<Control>().Select(c => c.Text)));
                    if (form is CommissioningCommon.PlugInSelector)
                        form.Controls.Find("pnlPlugins", true)[0].Controls.OfType<Button>().Single(b => (string)b.Tag == Plugin).PerformClick();
                    else if (Workspace == null || !Tests.IR33.IR33Program.OpenFromWelcome(form, Workspace))
                        form.Close();
                }
            };
            Application.Idle += answer;
            try
            {
                Host = Program.Start(support, dictionary);
                Host.MainForm.Show();
                Application.DoEvents();
            }
            finally
            {
                Application.Idle -= answer;
            }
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

        private static void CopyFolder(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string file in Directory.GetFiles(from))
                File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
            foreach (string folder in Directory.GetDirectories(from))
                CopyFolder(folder, Path.Combine(to, Path.GetFileName(folder)));
        }
    }
}
