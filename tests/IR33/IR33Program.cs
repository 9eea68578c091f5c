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

namespace Tests.IR33
{
    /// <summary>
    /// The program started behind the key check (Program.Start) with the IR33 plug-in's folder, as
    /// the build puts it beside the program, its only plug-in. The user works with one commissioning
    /// plug-in per start (PlugInSelector) and the main window can be set once, so this start has an
    /// application domain of its own, beside the process's shared one (tests/Starter). The jobs
    /// (IR33Jobs) run in that domain.
    /// </summary>
    public class IR33Program : MarshalByRefObject
    {
        public const string Plugin = "CommissioningIR33";

        private static IR33Program instance;

        /// <summary>In the program's domain: the started program.</summary>
        public static StarterHost Host { get; private set; }

        /// <summary>In the program's domain: the windows the start opened, with their texts.</summary>
        public static readonly List<string> ShownAtStart = new List<string>();

        /// <summary>The started program, in its domain (started at the first use).</summary>
        public static IR33Program Instance
        {
            get
            {
                if (instance == null)
                {
                    AppDomain domain = AppDomain.CreateDomain(Plugin, null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory });
                    instance = (IR33Program)domain.CreateInstanceAndUnwrap(typeof(IR33Program).Assembly.FullName, typeof(IR33Program).FullName);
                    instance.Start();
                }
                return instance;
            }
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
                typeof(IR33Jobs).GetMethod(job).Invoke(null, null);
            }
            catch (TargetInvocationException e)
            {
                throw new Exception(e.InnerException.ToString());
            }
        }

        private void Start()
        {
            string root = Path.Combine(Path.GetTempPath(), "ir33-" + Guid.NewGuid().ToString("N"));
            string programFolder = Path.Combine(root, "program");
            string userFolder = Path.Combine(root, "user");
            Directory.CreateDirectory(userFolder);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", userFolder);
            string baseFolder = AppDomain.CurrentDomain.BaseDirectory;
            CopyFolder(Path.Combine(baseFolder, Plugin), Path.Combine(programFolder, Plugin));
            // The assembly the manifest names (../Framework.dll): the one already loaded.
            File.Copy(typeof(CommissioningIR33.IR33Plugin).Assembly.Location, Path.Combine(programFolder, "Framework.dll"));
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

            // The welcome screen's Open, with a workspace of the plug-in's 2CD (model IR330_R23,
            // level User, a description of AL_DELAY) picked in its file dialog; other windows of the
            // start are closed.
            Workspace = Path.Combine(root, "start.2cw");
            SaveWorkspace(Path.Combine(programFolder, Plugin, "2CF", "ir33_23_147.2cd"), Workspace, "IR33", "IR330_R23", "AL_DELAY", 3, "Door alarm delay");
            HashSet<Form> seen = new HashSet<Form>();
            EventHandler answer = delegate
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Modal && seen.Add(f)).ToList())
                {
                    ShownAtStart.Add(form.GetType().Name + ": " + form.Text + " " + string.Join(" ", form.Controls.Cast<Control>().Select(c => c.Text)));
                    if (!OpenFromWelcome(form, Workspace))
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

        /// <summary>In the program's domain: the workspace opened from the welcome screen.</summary>
        public static string Workspace { get; private set; }

        /// <summary>
        /// A workspace of the plug-in's 2CD as the plug-in saves one (app's customs: level User, no
        /// autologon, the model, "" when saved from a device or key), one variable with its level and note.
        /// </summary>
        public static void SaveWorkspace(string file2CD, string path, string app, string model, string variable, int level, string note)
        {
            File2CFHelper.HighLevel.File2CD workspace = new File2CFHelper.HighLevel.File2CD();
            workspace.Load(file2CD);
            foreach (string[] custom in new[] { new[] { "AccessLevel", "3" }, new[] { "Autologon", "False" }, new[] { "ModelName", model } })
                workspace.Customs.Add(app + "." + custom[0], new File2CFHelper.HighLevel.CD.Custom { App = app, Name = custom[0], Value = custom[1] });
            workspace.Variables.Add(variable, new File2CFHelper.HighLevel.CD.Variable(variable) { AccessLevel = level, Note = note });
            workspace.Save(path);
        }

        /// <summary>
        /// A window of the start answered as the user opening a workspace: the welcome screen's Open,
        /// then the workspace typed into the file dialog; false for any other window.
        /// </summary>
        public static bool OpenFromWelcome(Form form, string workspace)
        {
            ComboBox file = Descendants(form).OfType<ComboBox>().FirstOrDefault(c => c.DropDownStyle == ComboBoxStyle.DropDown);
            if (form is CommissioningCommon.WelcomeScreen)
                form.Controls.Find("btnOpen", true).OfType<Button>().Single().PerformClick();
            else if (file != null)
            {
                file.Text = workspace;
                Descendants(form).OfType<Button>().First(b => b.Text == "Open").PerformClick();
            }
            else
                return false;
            return true;
        }

        private static IEnumerable<Control> Descendants(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control c in Descendants(child))
                    yield return c;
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
