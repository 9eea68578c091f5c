/*
 * Runs checks inside the running PJEZ program: each public static job in PJEZJobs drives the live
 * PJ Easy user interface and asserts what it shows or stores, while the xUnit class PJEZStartTests
 * only passes a job's name to PJEZProgram.Instance or PJEZProgram.BesideEvdEvo to run there. The
 * jobs reach the plug-in and the workbench through the Plugin and WorkBench properties over
 * PJEZProgram.Host, so the host must already be set up when a job starts. Most key-based jobs
 * begin with HomeWithTheKey, and OpenCommissioningOnTheKey adds the commissioning read on top of
 * it. Dialogs raised by clicks are answered through Answer, and private members are reached by the
 * reflection helpers Call and GroupBarItem, with nested controls found through Descendants and
 * Find.
 */
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

using CommissioningCommon;
using CommissioningPJEZ;
using CommissioningPJEZ.HomePage;
using Crownwood.DotNetMagic.Controls;
using GUIEngine.WorkBench;
using GUIEngine.WorkBench.ControlContainer.ListTable.Models;

using Xunit;

namespace Tests.PJEZ
{
    /// <summary>
    /// The jobs of the PJEZ plug-in (005, 020), run in the program started with it (PJEZProgram, in
    /// its own application domain): each checks what it did.
    /// </summary>
    public static partial class PJEZJobs
    {
        /// <summary>
        /// Looks the plug-in up in the host's available plug-ins under the key PJEZProgram.Plugin
        /// and casts its instance; the lookup runs again on every read, so it gives the plug-in as
        /// loaded at that moment.
        /// </summary>
        private static PJEZPlugin Plugin
        {
            get { return (PJEZPlugin)PJEZProgram.Host.PluginManager.AvailablePlugins[PJEZProgram.Plugin].Instance; }
        }

        /// <summary>
        /// Read afresh from the host's GUI engine on each use rather than kept.
        /// </summary>
        private static IWorkBench WorkBench
        {
            get { return PJEZProgram.Host.GUIEngine.WorkBench; }
        }

        /// <summary>
        /// Checks that the plug-in loaded, that the main window has the expected title, that a
        /// welcome screen is among the windows shown at start (entries of ShownAtStart are matched
        /// by prefix), and that PJEZ's context is in front.
        /// </summary>
        public static void TheStartLoadsThePluginAndShowsItsHomePage()
        {
            Assert.NotNull(Plugin);
            Assert.Equal("Commissioning - PJ Easy", PJEZProgram.Host.MainForm.Text);
            // The Home page, shown at the start, offers to open a project or start a new one.
            Assert.Contains(PJEZProgram.ShownAtStart, s => s.StartsWith("WelcomeScreen"));
            Assert.Equal("CommissioningPJEZ", WorkBench.ForegroundContext);
        }

        /// <summary>
        /// Run in PJEZProgram.BesideEvdEvo: after the choice only PJ Easy's group bar, property grid
        /// and list are docked, its group bar in front.
        /// </summary>
        public static void OnlyTheChosenPluginsControlsAreDocked()
        {
            // The search result is typed as object, so its Control property is read by reflection
            // further down.
            object groupBar = WorkBench.ControlContainer.Search("CommissioningPJEZ.GroupBar1");

            Assert.Contains(PJEZProgram.ShownAtStart, s => s.StartsWith("PlugInSelector"));
            // The names of the visible docked controls, sorted, must be exactly these three;
            // another plug-in's control left visible, or one of these hidden, fails the
            // comparison.
            Assert.Equal(new[] { "CommissioningPJEZ.GroupBar1", "CommissioningPJEZ.ListView", "CommissioningPJEZ.PropertyConnection" },
                WorkBench.ControlContainer.Controls.Select(c => c.Name).Where(WorkBench.ControlContainer.IsItemVisible).OrderBy(n => n));
            // Being in front means the group bar's control is the active control of one of the
            // docking windows found anywhere under the main form.
            Assert.Contains(groupBar.GetType().GetProperty("Control").GetValue(groupBar, null),
                Descendants(PJEZProgram.Host.MainForm).OfType<Crownwood.DotNetMagic.Docking.Window>().Select(w => w.ActiveControl));
        }

        /// <summary>
        /// Run in PJEZProgram.BesideEvdEvo: the welcome screen's Open of a workspace saved from the key,
        /// which names no model, opens it with its variable's level and description.
        /// </summary>
        public static void TheWelcomeScreenOpensAWorkspaceWithoutAModel()
        {
            Assert.Contains(PJEZProgram.ShownAtStart, s => s.StartsWith("WelcomeScreen"));
            // The opened workspace must be the one PJEZProgram names, and the empty model name
            // shows that the file set no model.
            Assert.Equal(PJEZProgram.Workspace, Config.ConfigStore.File2CWPath);
            Assert.Equal("", Config.ConfigStore.ModelName);
            // Level 2 and the description are read through the plug-in's variable manager after
            // the workspace was opened.
            Assert.Equal(2, Plugin.VarManager.GetVarData("ST").AccessLevel);
            Assert.Equal("Cabinet set point", Plugin.VarManager.GetVarData("ST").Description);
        }

        /// <summary>
        /// Run in PJEZProgram.BesideEvdEvo: Extensions offers only the plug-in chosen in the selector
        /// (EvdEvo gave no start page), and brings its context to the front.
        /// </summary>
        public static void ExtensionsOffersOnlyTheChosenPlugin()
        {
            // The Extensions menu is found through the starter host's constant; its drop-down must
            // hold exactly one item, whose text is PJEZ's name.
            ToolStripMenuItem extensions = PJEZProgram.MenuItem(global::Starter.StarterHost.MENU_EXTENSIONS);

            Assert.Equal(new[] { "CommissioningPJEZ" }, extensions.DropDownItems.Cast<ToolStripItem>().Select(i => i.Text));
            // PerformClick raises the click at once; DoEvents then runs any queued window messages
            // before the foreground context is checked.
            extensions.DropDownItems[0].PerformClick();
            Application.DoEvents();
            Assert.Equal("CommissioningPJEZ", WorkBench.ForegroundContext);
        }

        private static HomePageDocument Home
        {
            get
            {
                // Finds the Home page among the tab pages of the document container's tabbed MDI
                // control; Single throws if no tab, or more than one, holds a HomePageDocument, so
                // it must be read while exactly one is open.
                TabbedGroups tabs = (TabbedGroups)WorkBench.DocumentContainer.MDIManagerControl;
                return tabs.TabPages.Cast<TabPage>().SelectMany(t => t.Controls.OfType<HomePageDocument>()).Single();
            }
        }

        /// <summary>
        /// Searches all nested controls by name and takes the first match; an unknown name throws
        /// IndexOutOfRangeException on the empty array, and a control of another type throws
        /// InvalidCastException.
        /// </summary>
        private static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true)[0];
        }

        private static ToolStripItem Tool(string name)
        {
            // Items on the plug-in's toolbar are keyed with the prefix CommissioningPJEZ.; a name
            // that is not on the bar gives null from the indexer.
            return ((ToolStrip)WorkBench.MenuContainer.Search("CommissioningPJEZ.ToolBar1").Component).Items["CommissioningPJEZ." + name];
        }

        /// <summary>
        /// The Home page (the user leaving the page in front without saving), the key on COM1 as
        /// the source.
        /// </summary>
        private static void HomeWithTheKey()
        {
            // Opens PJEZ through its Extensions item, whose name is the starter host's prefix
            // followed by the plug-in name.
            PJEZProgram.MenuItem(global::Starter.StarterHost.ITEM_EXTENSION_PREFIX + "CommissioningPJEZ").PerformClick();
            Answer(() => Tool("ID_MOD_HOME").PerformClick(), "No");
            // The port is put in the config store before the radio button is clicked, so COM1 is
            // already in place when the key is chosen as the source.
            Config.ConfigStore.CommunicationPortKey = "COM1";
            Find<RadioButton>(Home, "radDirectKey").PerformClick();
            // Lets the click's queued messages run before callers read the Home page.
            Application.DoEvents();
        }

        public static void HomeWithTheKeyAsSourceReadsTheDevicesFirmwareAndHardware()
        {
            HomeWithTheKey();

            // The data source must have switched to Key, and the firmware label must show the
            // template read from the key, marked as the latest.
            Assert.Equal(Config.Store.DataSourceOption.Key, Config.ConfigStore.DataSource);
            Assert.Equal("Current Firmware template: 1.2 (key) (latest)", Find<Label>(Home, "lblFW").Text);
        }

        /// <summary>
        /// Commissioning on the key: the user reads the key, when asked and with Read (on a blank
        /// key taking each value the program proposes for what is out of range).
        /// </summary>
        private static void OpenCommissioningOnTheKey()
        {
            HomeWithTheKey();
            // Yes and Ok are tried in turn on each dialog that opening commissioning raises.
            Answer(() => Tool("ID_MOD_COMMISSIONING").PerformClick(), "Yes", "Ok");
            // Read is answered the same way, so each value the program proposes for an
            // out-of-range entry is accepted.
            Answer(() => Find<Button>(PJEZProgram.Host.MainForm, "btnReadVar").PerformClick(), "Yes", "Ok");
        }

        public static void CommissioningReadsAllSetsFromTheKey()
        {
            OpenCommissioningOnTheKey();

            VariableData setPoint = Plugin.VarManager.GetVarData("ST");
            // After the read no full read is still pending, and ST itself is marked Read.
            Assert.False(Config.ConfigStore.NeedReadAll);
            Assert.Equal(VariableData.ReadStatusOption.Read, setPoint.ReadStatus);
        }

        public static void CommissioningWritesAllSetsToTheKeyAndReadsThemBack()
        {
            OpenCommissioningOnTheKey();
            VarManager varManager = (VarManager)Plugin.VarManager;
            Form main = PJEZProgram.Host.MainForm;

            // 123 is written to the key, then the write value is set to 0, so that after the next
            // read 123 can only have come back from the key.
            varManager.SetVarWriteValue("ST", 123);
            Answer(() => Find<Button>(main, "btnWriteVar").PerformClick(), "Yes", "Ok");
            varManager.SetVarWriteValue("ST", 0);
            Answer(() => Find<Button>(main, "btnReadVar").PerformClick(), "Yes", "Ok");

            Assert.Equal(123, varManager.GetVarData("ST").ReadValue);
        }

        /// <summary>
        /// With ST in the EZ sets' list, the user selects ST and another variable of the sets in the
        /// grid and picks Add to Easy list: the other one is added and ST stays once, so the sets
        /// are then written to the key.
        /// </summary>
        public static void AddToEasyListTakesOnlyTheVariablesNotInTheList()
        {
            OpenCommissioningOnTheKey();
            SetPointInTheEzSets();
            Easy easy = Config.ConfigStore.EasyObj;
            // Picks the first variable whose EasyIndex is zero or more and that the EZ
            // configuration does not yet hold; First throws if there is none.
            string other = Plugin.VarManager.GetVariables().Values.First(v => v.EasyIndex >= 0 && !easy.EasyConf.Contains(v.Name)).Name;
            CommissioningPJEZ.Commissioning.VarListCommissioningControl list = Descendants(PJEZProgram.Host.MainForm).OfType<CommissioningPJEZ.Commissioning.VarListCommissioningControl>().First(l => l.Visible);
            // Sets the control's private selectedVarNames field directly, as if ST and the other
            // variable were both selected in the grid.
            list.GetType().GetField("selectedVarNames", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(list, new System.Collections.Generic.List<string> { "ST", other });

            // Calls the private click handler by reflection, with a null sender and empty event
            // arguments.
            Call(list, "addVarToEasy_Click", null, System.EventArgs.Empty);

            // OrderBy on n == other puts false before true, so ST sorts first and the other last;
            // a second ST, or the other one missing, breaks the equality with the two-item array.
            Assert.Equal(new[] { "ST", other }, Enumerable.Range(0, easy.EasyConf.GetVarCount()).Select(i => easy.EasyConf.GetName(i)).OrderBy(n => n == other));
            // Writes the sets, now holding the added variable, back to the key.
            Answer(() => Find<Button>(PJEZProgram.Host.MainForm, "btnWriteVar").PerformClick(), "Yes", "Ok");
        }

        public static void CommissioningRefusesAnInPlaceEditOutOfRange()
        {
            OpenCommissioningOnTheKey();
            VariableData setPoint = Plugin.VarManager.GetVarData("ST");
            // Kept so that the write value can be compared after the refused edit.
            int written = setPoint.WriteValue;
            Table table = Descendants(PJEZProgram.Host.MainForm).OfType<Table>().First(t => t.Visible);
            // Finds ST's row by the text in model column 0, mapped through GetInternalIndex to the
            // table's own column index.
            int row = table.TableModel.Rows.Cast<Row>().ToList().FindIndex(r => r.Cells[table.GetInternalIndex(0)].Text == "ST");
            int column = table.GetInternalIndex(7);

            // Double-clicks the centre of the rectangle that the table's CellRect gives, so the
            // in-place editor opens on that cell.
            Rectangle cell = (Rectangle)Call(table, "CellRect", row, column);
            MouseEventArgs at = new MouseEventArgs(MouseButtons.Left, 2, cell.X + cell.Width / 2, cell.Y + cell.Height / 2, 0);
            Call(table, "OnMouseDoubleClick", at);
            // Single throws unless exactly one TextBox editor is open in the table.
            TextBox editor = table.Controls.OfType<TextBox>().Single();
            editor.Text = "99.0";
            // Sends a Windows key-down message for Enter through the table's ProcessCmdKey, as
            // typing would; the refusal dialog is answered with OK or Ok.
            Message enter = Message.Create(table.Handle, 0x100, (System.IntPtr)(int)Keys.Enter, System.IntPtr.Zero);
            Answer(() => Call(table, "ProcessCmdKey", enter, Keys.Enter), "OK", "Ok");

            // A refused edit keeps the editor open and leaves the write value as it was.
            Assert.True(editor.Visible);
            Assert.Equal(written, setPoint.WriteValue);
            // Escape, sent the same way, then closes the editor.
            Message escape = Message.Create(table.Handle, 0x100, (System.IntPtr)(int)Keys.Escape, System.IntPtr.Zero);
            Call(table, "ProcessCmdKey", escape, Keys.Escape);
            Assert.False(editor.Visible);
        }

        private static System.Collections.Generic.IEnumerable<Control> Descendants(Control parent)
        {
            // Yields every control below parent depth-first, each before its own children; parent
            // itself is not included, and the recursion runs lazily as the result is enumerated.
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Descendants(c)));
        }

        private static object Call(object target, string method, params object[] args)
        {
            // Takes the first instance method, public or not, whose name matches and whose
            // parameter count equals the number of arguments; parameter types are not compared,
            // and any exception the method throws comes wrapped in TargetInvocationException.
            return target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
                .First(m => m.Name == method && m.GetParameters().Length == args.Length).Invoke(target, args);
        }

        public static void UploadWritesAParameterFileToTheKey()
        {
            PJEZPlugin plugin = Plugin;
            Form main = PJEZProgram.Host.MainForm;
            OpenCommissioningOnTheKey();
            ((VarManager)plugin.VarManager).SetVarWriteValue("ST", 123);
            Answer(() => Find<Button>(main, "btnWriteVar").PerformClick(), "Yes", "Ok");
            HomeWithTheKey();
            GroupBarItem(6);

            // The parameter file is chosen by setting the combo box text to a path in the
            // plug-in's local TXT folder; DoEvents lets the page react before Upload is clicked.
            Find<ComboBox>(main, "cbxTxtPath").Text = System.IO.Path.Combine(plugin.LocalPath, "TXT", "TXT_32", "PJEZS_R12.hex");
            Application.DoEvents();
            // Each dialog of the upload is answered by trying Yes, Ok and OK in that order.
            Answer(() => Find<Button>(main, "btnUpload").PerformClick(), "Yes", "Ok", "OK");

            Assert.Equal("Uploading process completed successfully.", Find<Label>(main, "lblAdvice").Text);
            // Reading the key again must give 40 for ST rather than the 123 written before, so
            // that value came from the uploaded file.
            OpenCommissioningOnTheKey();
            Assert.Equal(40, plugin.VarManager.GetVarData("ST").ReadValue);
        }

        /// <summary>
        /// The firmware upload wizard from the functions bar, on the key's port: the PJ Easy firmware
        /// file chosen, the bus scanned (fwulib.ini: nodes 11 and 12, PJ Easy 1.2 and 1.1, answer on
        /// the RS485 protocol the wizard sets), node 12 chosen, uploaded and the bus scanned again.
        /// </summary>
        public static void UploadFirmwareGivesTheChosenNodeTheFilesFirmware()
        {
            HomeWithTheKey();
            GroupBarItem(7);
            // Single throws unless exactly one wizard control is under the main form.
            PJEZUploadFW.UploadFWControl wizard = Descendants(PJEZProgram.Host.MainForm).OfType<PJEZUploadFW.UploadFWControl>().Single();
            // These lookups run again on every call, so they always see the step shown at that
            // moment.
            System.Func<PJEZUploadFW.Steps.StepControl> step = () => wizard.Controls.OfType<PJEZUploadFW.Steps.StepControl>().Single();
            System.Func<string, Button> button = text => step().Controls.OfType<Button>().Single(b => b.Text == text);
            // Each row is its subitem texts joined with spaces, and the rows are sorted, so the
            // order in which nodes answer does not matter.
            System.Func<string[]> rows = () => step().Controls.OfType<ListView>().Single().Items.Cast<ListViewItem>()
                .Select(i => string.Join(" ", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text))).OrderBy(r => r).ToArray();

            ((PJEZUploadFW.Steps.SelectFWControl)step()).SelectFile(System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "FW", "pjez_103.fwp"));
            // The wizard takes the port that HomeWithTheKey put in place.
            Assert.Equal("COM1", wizard.COMPort);
            Answer(() => button("Next").PerformClick(), "OK");
            Assert.Equal(PJEZUploadFW.Steps.StepsEnum.Scan, wizard.CurrentStep);
            // Assert.True fails if PumpUntil reports that Next was never enabled.
            Assert.True(PJEZProgram.PumpUntil(() => button("Next").Enabled));
            Assert.Equal(new[] { "011 1.2 258 Yes", "012 1.1 258 Yes" }, rows());

            button("Next").PerformClick();
            // Only node 012's row is checked; 011 stays unchecked.
            step().Controls.OfType<ListView>().Single().Items.Cast<ListViewItem>().Single(i => i.Text == "012").Checked = true;
            button("Next").PerformClick();
            Assert.Equal(PJEZUploadFW.Steps.StepsEnum.Upload, wizard.CurrentStep);
            button("Start Upload").PerformClick();
            Assert.True(PJEZProgram.PumpUntil(() => button("Next").Enabled));
            Assert.Equal("Process Completed!", step().Controls.OfType<Label>().Single(l => l.Text.StartsWith("Process")).Text);

            button("Next").PerformClick();
            Assert.True(PJEZProgram.PumpUntil(() => button("Exit").Enabled));
            // After the second scan 012 shows the file's firmware 1.3 and Updated, while 011 keeps
            // 1.2 and shows NotSelected.
            Assert.Equal(new[] { "011 1.2 1.2 NotSelected", "012 1.1 1.3 Updated" }, rows());
            button("Exit").PerformClick();
            // Exit brings the wizard back to its first step.
            Assert.Equal(PJEZUploadFW.Steps.StepsEnum.SelectFW, wizard.CurrentStep);
        }

        public static void AccessLevelsListTheLevelsOfThe2CD()
        {
            HomeWithTheKey();
            GroupBarItem(3);
            // Found by its key in the document container and cast to the AccessLevelDocument type.
            CommissioningConfAccessLevel.AccessLevelDocument levels = (CommissioningConfAccessLevel.AccessLevelDocument)WorkBench.DocumentContainer.Search("CommissioningPJEZ.AccessLevel").Document;
            // Among the document's list views, takes the one whose first column is titled Name.
            ListView list = Descendants(levels).OfType<ListView>().Single(l => l.Columns.Count > 0 && l.Columns[0].Text == "Name");

            Assert.Equal(new[] { "Manufacturer", "Service", "User" }, list.Items.Cast<ListViewItem>().Select(i => i.Text));
        }

        /// <summary>
        /// A click on the item of the functions bar with that tag.
        /// </summary>
        private static void GroupBarItem(int tag)
        {
            // Clicks the item the same way a mouse click would reach the toolbox's handlers, then
            // pumps messages.
            object groupBar = WorkBench.ControlContainer.Search("CommissioningPJEZ.GroupBar1");
            GUIEngine.Toolbox.ToolBox bar = (GUIEngine.Toolbox.ToolBox)groupBar.GetType().GetProperty("Control").GetValue(groupBar, null);
            // Only the first group, bar[0], is searched; items keep their tag as a string in
            // Object, so tag 6 matches "6", and First throws when no item has it.
            GUIEngine.Toolbox.ToolBoxItem item = Enumerable.Range(0, bar[0].Items.Count).Select(i => bar[0][i]).First(i => (string)i.Object == tag.ToString());
            // The toolbox's private ItemClick delegate is read by reflection and invoked directly
            // with the item, so every handler attached to it runs.
            System.Delegate click = (System.Delegate)typeof(GUIEngine.Toolbox.ToolBox).GetField("ItemClick", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(bar);
            click.DynamicInvoke(item, System.EventArgs.Empty);
            Application.DoEvents();
        }

        /// <summary>
        /// Runs the action; the user answers each question it asks (a window with one of those
        /// buttons) with that button.
        /// </summary>
        private static void Answer(System.Action action, params string[] buttons)
        {
            // Passes WithDialogs a predicate that tries Press with each button text in order and
            // stops at the first for which it returns true.
            Tests.IR33.IR33Jobs.WithDialogs(action, f => buttons.Any(b => Press(f, b)));
        }
    }

    /// <summary>
    /// Each fact runs the PJEZJobs method it names through nameof, so the string always matches the
    /// method, either in PJEZProgram.Instance or in PJEZProgram.BesideEvdEvo.
    /// </summary>
    public class PJEZStartTests
    {
        [Fact]
        public void TheStartLoadsThePluginAndShowsItsHomePage()
        {
            PJEZProgram.Instance.Run(nameof(PJEZJobs.TheStartLoadsThePluginAndShowsItsHomePage));
        }

        [Fact]
        public void WithEvdEvoBesideItOnlyTheChosenPluginsControlsAreDocked()
        {
            // The BesideEvdEvo jobs check the plug-in selector and the choice between plug-ins, so
            // they must run in that program.
            PJEZProgram.BesideEvdEvo.Run(nameof(PJEZJobs.OnlyTheChosenPluginsControlsAreDocked));
        }

        [Fact]
        public void WithEvdEvoBesideItTheWelcomeScreenOpensAWorkspaceWithoutAModel()
        {
            PJEZProgram.BesideEvdEvo.Run(nameof(PJEZJobs.TheWelcomeScreenOpensAWorkspaceWithoutAModel));
        }

        [Fact]
        public void WithEvdEvoBesideItExtensionsOffersOnlyTheChosenPlugin()
        {
            PJEZProgram.BesideEvdEvo.Run(nameof(PJEZJobs.ExtensionsOffersOnlyTheChosenPlugin));
        }

        [Fact]
        public void HomeWithTheKeyAsSourceReadsTheDevicesFirmwareAndHardware()
        {
            PJEZProgram.Instance.Run(nameof(PJEZJobs.HomeWithTheKeyAsSourceReadsTheDevicesFirmwareAndHardware));
        }

        [Fact]
        public void CommissioningReadsAllSetsFromTheKey()
        {
            PJEZProgram.Instance.Run(nameof(PJEZJobs.CommissioningReadsAllSetsFromTheKey));
        }

        [Fact]
        public void CommissioningWritesAllSetsToTheKeyAndReadsThemBack()
        {
            PJEZProgram.Instance.Run(nameof(PJEZJobs.CommissioningWritesAllSetsToTheKeyAndReadsThemBack));
        }

        [Fact]
        public void AddToEasyListTakesOnlyTheVariablesNotInTheList()
        {
            PJEZProgram.Instance.Run(nameof(PJEZJobs.AddToEasyListTakesOnlyTheVariablesNotInTheList));
        }

        [Fact]
        public void CommissioningRefusesAnInPlaceEditOutOfRange()
        {
            PJEZProgram.Instance.Run(nameof(PJEZJobs.CommissioningRefusesAnInPlaceEditOutOfRange));
        }

        [Fact]
        public void UploadWritesAParameterFileToTheKey()
        {
            PJEZProgram.Instance.Run(nameof(PJEZJobs.UploadWritesAParameterFileToTheKey));
        }

        [Fact]
        public void AccessLevelsListTheLevelsOfThe2CD()
        {
            PJEZProgram.Instance.Run(nameof(PJEZJobs.AccessLevelsListTheLevelsOfThe2CD));
        }

        [Fact]
        public void UploadFirmwareGivesTheChosenNodeTheFilesFirmware()
        {
            PJEZProgram.Instance.Run(nameof(PJEZJobs.UploadFirmwareGivesTheChosenNodeTheFilesFirmware));
        }
    }
}
