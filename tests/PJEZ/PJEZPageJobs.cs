using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

using CommissioningCommon;
using CommissioningCommon.Controls;
using CommissioningPJEZ;
using CommissioningPJEZ.HomePage;
using GUIEngine.WorkBench.ControlContainer.ListTable.Models;

using Xunit;

namespace Tests.PJEZ
{
    /// <summary>
    /// The PJEZ plug-in's pages (relays, summary, setups), the model template as the source, and
    /// the menu commands, from the program's start.
    /// </summary>
    public static partial class PJEZJobs
    {
        private static string Temp(string extension)
        {
            return Path.Combine(Path.GetTempPath(), "pjez-" + Guid.NewGuid().ToString("N") + extension);
        }

        /// <summary>
        /// Home with the model template PJEZS_R12 as the source, picked by its code.
        /// </summary>
        private static void HomeWithTheModel()
        {
            HomeWithTheKey();
            Tests.IR33.IR33Jobs.WithDialogs(() =>
            {
                Find<RadioButton>(Home, "radTxt").PerformClick();
                Find<ComboBox>(Home, "cbxCode").Text = "PJEZS_R12";
            }, f => Press(f, "Yes"));
        }

        /// <summary>
        /// The model template as the source: its values are the variables' values; Commissioning
        /// shows them and offers no read (the template is read on Home).
        /// </summary>
        public static void TheModelTemplateAsTheSourceGivesItsValues()
        {
            HomeWithTheModel();

            Assert.Equal(Config.Store.DataSourceOption.Model, Config.ConfigStore.DataSource);
            Assert.Equal("PJEZS_R12", Config.ConfigStore.ModelName);
            Assert.Equal(40, Plugin.VarManager.GetVarData("ST").WriteValue);
            Answer(() => Tool("ID_MOD_COMMISSIONING").PerformClick(), "Yes", "Ok");
            Assert.False(Find<Button>(PJEZProgram.Host.MainForm, "btnReadVar").Enabled);
            Table grid = Descendants(PJEZProgram.Host.MainForm).OfType<Table>().First(t => t.Visible);
            Assert.True(PJEZProgram.PumpUntil(() => Tests.IR33.IR33Jobs.Filled(grid) && Row(grid, "ST") >= 0));
            Assert.Contains("4.0", grid.TableModel.Rows[Row(grid, "ST")].Cells.Cast<Cell>().Select(c => c.Text));
        }

        public static void RelaysShowOneControlPerRelayAndGoToTheMainSetOnClose()
        {
            HomeWithTheModel();
            GroupBarItem(8);
            List<RelayControl> relays = Descendants(PJEZProgram.Host.MainForm).OfType<RelayControl>().ToList();
            Assert.Equal(new[] { "RL_AUX1", "RL_AUX2" }, relays.Select(r => r.VarName));
            Assert.Equal(new[] { 1, 2 }, relays.Select(r => r.GetValue()));

            Click(Find<CheckBox>(relays[1], "chkRelay3"));
            Assert.Equal(6, relays[1].GetValue());
            // Without multiple selection (PJEZ.XML allows it), two outputs may not hold the same
            // relays: RL_AUX1 taking relays 2 and 3, as RL_AUX2 has them, is refused.
            Config.ConfigStore.Settings.InOut.AllowMultipleSelection = false;
            Click(Find<CheckBox>(relays[0], "chkRelay1"));
            Click(Find<CheckBox>(relays[0], "chkRelay2"));
            Click(Find<CheckBox>(relays[0], "chkRelay3"));
            Config.ConfigStore.Settings.InOut.AllowMultipleSelection = true;
            Assert.Equal(2, relays[0].GetValue());

            Answer(() => Tool("ID_MOD_HOME").PerformClick(), "No");
            Assert.Equal(new[] { 2, 6 }, new[] { "RL_AUX1", "RL_AUX2" }.Select(v => Plugin.VarManager.GetVarData(v).WriteValue));
        }

        private static void Click(CheckBox box)
        {
            typeof(CheckBox).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(box, new object[] { EventArgs.Empty });
        }

        public static void SummaryShowsTheMainSetAndTheEzSetsAndExportsThem()
        {
            HomeWithTheModel();
            // ST in the EZ sets' list, set 1 to write 5.5.
            Easy easy = Config.ConfigStore.EasyObj;
            Assert.True(easy.EasyConf.AddVar("ST", Plugin.VarManager.GetVarData("ST").EasyIndex, (VarManager)Plugin.VarManager));
            Assert.True(easy.SetSetupVariableW(1, "ST", 55));
            GroupBarItem(4);
            Table grid = Descendants(PJEZProgram.Host.MainForm).OfType<Table>().First(t => t.Visible);
            Assert.True(PJEZProgram.PumpUntil(() => Tests.IR33.IR33Jobs.Filled(grid) && Row(grid, "ST") >= 0));
            string[] shown = grid.TableModel.Rows[Row(grid, "ST")].Cells.Cast<Cell>().Select(c => c.Text).ToArray();
            Assert.Equal(new[] { "Name" }, grid.ColumnModel.Columns.Cast<Column>().Take(1).Select(c => c.Text));
            Assert.Contains("5.5", shown);

            string csv = Temp(".csv");
            CommissioningPJEZ.Summary.VarListSummaryControl list = Descendants(PJEZProgram.Host.MainForm).OfType<CommissioningPJEZ.Summary.VarListSummaryControl>().Single();
            Assert.Equal(new[] { "MessageBoxForm: Save CSV Ok OK" },
                Tests.IR33.IR33Jobs.WithDialogs(() => Call(list, "exportCSV_Click", null, EventArgs.Empty), f => AnswerFileDialog(f, csv)));
            string sep = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator;
            Assert.StartsWith("ST" + sep + "4.0" + sep, File.ReadAllLines(csv).Single(l => l.StartsWith("ST" + sep)));
            Assert.Contains(sep + "5.5", File.ReadAllLines(csv).Single(l => l.StartsWith("ST" + sep)));
            File.Delete(csv);
            Answer(() => Tool("ID_MOD_HOME").PerformClick(), "No");
        }

        public static void SetupsShowTheDefaultSetupAndThe2CDsSetups()
        {
            HomeWithTheModel();
            GroupBarItem(5);
            CommissioningPJEZ.Setups.SetupDocument setups = Descendants(PJEZProgram.Host.MainForm).OfType<CommissioningPJEZ.Setups.SetupDocument>().Single();
            Func<ToolStrip> bar = () => Descendants(setups).OfType<ToolStrip>().FirstOrDefault(t => t.Items.OfType<ToolStripButton>().Any());
            Table grid = Descendants(setups).OfType<Table>().Single();
            Assert.True(PJEZProgram.PumpUntil(() => bar() != null && Tests.IR33.IR33Jobs.Filled(grid) && grid.TableModel.Rows.Count > 0));

            Assert.Equal(new[] { "Default", "Freezer", "Cooler" }, bar().Items.OfType<ToolStripButton>().Select(b => b.Text));
            Assert.Contains("ST", grid.TableModel.Rows.Cast<Row>().Select(r => r.Cells[0].Text));
            Answer(() => Tool("ID_MOD_HOME").PerformClick(), "No");
        }

        /// <summary>
        /// On the Setups page the user picks Freezer and double-clicks ST's value: the system's
        /// messages, each press starting the rows' drag that its release ends. A value out of range
        /// is refused with the page's message (the range as the grid shows it) and stays in the
        /// editor; one in range is kept in the setup and saved with it.
        /// </summary>
        public static void SetupsEditAValueInTheGridAndSaveItWithTheSetup()
        {
            HomeWithTheModel();
            GroupBarItem(5);
            CommissioningPJEZ.Setups.SetupDocument setups = Descendants(PJEZProgram.Host.MainForm).OfType<CommissioningPJEZ.Setups.SetupDocument>().Single();
            Func<ToolStripButton> freezer = () => Descendants(setups).OfType<ToolStrip>().SelectMany(t => t.Items.OfType<ToolStripButton>()).FirstOrDefault(b => b.Text == "Freezer");
            Assert.True(PJEZProgram.PumpUntil(() => freezer() != null));
            freezer().PerformClick();
            Table grid = Descendants(setups).OfType<Table>().Single();
            Assert.True(PJEZProgram.PumpUntil(() => Tests.IR33.IR33Jobs.Filled(grid) && grid.TableModel.Rows.Count == 2));

            Rectangle cell = (Rectangle)Call(grid, "CellRect", Row(grid, "ST"), grid.GetInternalIndex(4));
            IntPtr at = (IntPtr)((cell.Y + cell.Height / 2) << 16 | (cell.X + cell.Width / 2));
            // Press, release, the press that completes the double click, release (Mono's queue).
            Type msg = typeof(Control).Assembly.GetType("System.Windows.Forms.Msg");
            MethodInfo post = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUI")
                .GetMethod("PostMessage", BindingFlags.Static | BindingFlags.NonPublic, null, new[] { typeof(IntPtr), msg, typeof(IntPtr), typeof(IntPtr) }, null);
            foreach (int message in new[] { 0x201, 0x202, 0x203, 0x202 })
                post.Invoke(null, new object[] { grid.Handle, Enum.ToObject(msg, message), (IntPtr)(message == 0x202 ? 0 : 1), at });
            Application.DoEvents();
            TextBox editor = grid.Controls.OfType<TextBox>().Single(b => b.Visible);
            Message enter = Message.Create(grid.Handle, 0x100, (IntPtr)(int)Keys.Enter, IntPtr.Zero);
            editor.Text = "99";
            // A message box draws its text: Mono keeps it in msgbox_text.
            string refused = null;
            Assert.Empty(Tests.IR33.IR33Jobs.WithDialogs(() => Call(grid, "ProcessCmdKey", enter, Keys.Enter), f =>
            {
                refused = f.Text + ": " + f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(f);
                f.Close();
                return true;
            }));
            Assert.Equal("Value Not valid: Value must be between -50.0 and 50.0", refused);
            Assert.True(editor.Visible);
            editor.Text = "12.5";
            Assert.Empty(Tests.IR33.IR33Jobs.WithDialogs(() => Call(grid, "ProcessCmdKey", enter, Keys.Enter), f => false));

            Assert.Equal("12.5", grid.TableModel.Rows[Row(grid, "ST")].Cells[grid.GetInternalIndex(4)].Text);
            string folder = Temp("");
            Directory.CreateDirectory(folder);
            string workspace = Path.Combine(folder, "setups.2cw");
            Assert.Empty(Tests.IR33.IR33Jobs.WithDialogs(() => Menu("ID_MAIN_SAVEAS"), f => AnswerFileDialog(f, workspace)));
            File2CFHelper.HighLevel.File2CD saved = new File2CFHelper.HighLevel.File2CD();
            Assert.True(saved.Load(workspace));
            Assert.Equal(125, saved.Setups["Freezer"].Variables["ST"].Value);
            // The folder stays: Mono's file dialogs start in the last one used (a missing one
            // makes them start on a Desktop that does not exist, where no file can be chosen).
            File.Delete(workspace);
            Answer(() => Tool("ID_MOD_HOME").PerformClick(), "No");
        }

        private static int Row(Table grid, string variable)
        {
            return grid.TableModel.Rows.Cast<Row>().ToList().FindIndex(r => r.Cells.Count > 0 && r.Cells[0].Text == variable);
        }

        /// <summary>Presses the window's button of that text, if it has one.</summary>
        private static bool Press(Form f, string text)
        {
            Button button = Descendants(f).OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == text);
            if (button == null)
                return false;
            button.PerformClick();
            return true;
        }

        /// <summary>Types the path into the file dialog and confirms it.</summary>
        private static bool AnswerFileDialog(Form f, string path)
        {
            ComboBox name = Descendants(f).OfType<ComboBox>().FirstOrDefault(c => c.DropDownStyle == ComboBoxStyle.DropDown);
            if (name == null)
                return false;
            name.Text = path;
            Descendants(f).OfType<Button>().First(b => b.Text == "Save" || b.Text == "Open").PerformClick();
            return true;
        }
    }

    public class PJEZPageTests
    {
        [Fact]
        public void TheModelTemplateAsTheSourceGivesItsValues()
        {
            PJEZProgram.Instance.Run(nameof(PJEZJobs.TheModelTemplateAsTheSourceGivesItsValues));
        }

        [Fact]
        public void RelaysShowOneControlPerRelayAndGoToTheMainSetOnClose()
        {
            PJEZProgram.Instance.Run(nameof(PJEZJobs.RelaysShowOneControlPerRelayAndGoToTheMainSetOnClose));
        }

        [Fact]
        public void SummaryShowsTheMainSetAndTheEzSetsAndExportsThem()
        {
            PJEZProgram.Instance.Run(nameof(PJEZJobs.SummaryShowsTheMainSetAndTheEzSetsAndExportsThem));
        }

        [Fact]
        public void SetupsShowTheDefaultSetupAndThe2CDsSetups()
        {
            PJEZProgram.Instance.Run(nameof(PJEZJobs.SetupsShowTheDefaultSetupAndThe2CDsSetups));
        }

        [Fact]
        public void SetupsEditAValueInTheGridAndSaveItWithTheSetup()
        {
            PJEZProgram.Instance.Run(nameof(PJEZJobs.SetupsEditAValueInTheGridAndSaveItWithTheSetup));
        }
    }
}
