/*
 * xUnit tests of the MPXPro plug-in's synoptic page inside the program StartedProgram starts once
 * per process, so every test works on shared state. Open reaches the page along the user's path:
 * the MPXPro extension, Home with direct RS485 on COM1, a Commissioning read while the
 * configuration still needs one, then the plug-in's non-public group bar handler. Tests act
 * through the page's named controls, raising protected event methods by reflection where a
 * property setter would not fire the event. They undo what they change (watch state, device value,
 * files, configuration) in finally blocks or closing steps.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

using CommissioningCommon.Controls;
using CommissioningMPXPro;
using GUIEngine.WorkBench.DocumentContainer;
using Starter;
using Tests.Starter.MPXPro;
using Xunit;

// The namespace sorts before Tests.Starter.StartTests (which closes the program): "Synoptic" would not.
namespace Tests.Starter.Sinoptic
{
    /// <summary>
    /// The MPXPro plug-in's synoptic (group bar item 9) in the started program, its driver reaching
    /// the device stand-in (stubs/DriverMPXProDevice) on RS485, and the shipped synoptic.syn.
    /// </summary>
    public class MPXProSynopticTests : IDisposable
    {
        /// <summary>
        /// xUnit disposes the test class after each test, so User.Home runs after every test,
        /// whatever the test left open.
        /// </summary>
        public void Dispose()
        {
            User.Home();
        }

        private static SinopticDocument Open()
        {
            MPXProPlugin plugin = StartedProgram.Plugin<MPXProPlugin>(StartedProgram.MPXPro);
            StartedProgram.MenuItem(StarterHost.ITEM_EXTENSION_PREFIX + StartedProgram.MPXPro).PerformClick();
            // DoEvents lets the extension's selection be processed before its own menu items are
            // clicked.
            Application.DoEvents();
            // Home, the source RS485: the synoptic needs it.
            StartedProgram.MenuItem(StartedProgram.MPXPro + ".ID_MOD_HOME").PerformClick();
            IDocumentContainer documents = StartedProgram.Host.GUIEngine.WorkBench.DocumentContainer;
            // PumpUntil handles messages for up to a minute until the Home document is in the
            // container; the assertion fails the test otherwise.
            Assert.True(StartedProgram.PumpUntil(() => documents.Search(StartedProgram.MPXPro + ".Home") != null));
            Control home = (Control)documents.Search(StartedProgram.MPXPro + ".Home").Document;
            // The RS485 port is stored before the radio button is clicked, so the choice of direct
            // RS485 finds COM1 already set.
            Config.ConfigStore.CommunicationPortRS485 = "COM1";
            Find<RadioButton>(home, "radDirectRs485").PerformClick();
            Application.DoEvents();
            // The synoptic's item is enabled once all was read (Commissioning).
            if (Config.ConfigStore.NeedReadAll)
            {
                StartedProgram.MenuItem(StartedProgram.MPXPro + ".ID_MOD_COMMISSIONING").PerformClick();
                // Pumps until the read clears NeedReadAll; when an earlier test already read all,
                // this step is skipped.
                Assert.True(StartedProgram.PumpUntil(() => !Config.ConfigStore.NeedReadAll));
            }
            // GroupBarManagerItem is non-public, so it is invoked by reflection with item 9, and
            // the page is then looked up as "<MPXPro>.Sinoptic". If no such document was added,
            // item is null and the next line throws; the cast fails if the document has another
            // type.
            typeof(MPXProPlugin).GetMethod("GroupBarManagerItem", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(plugin, new object[] { 9 });
            IDocumentItem item = StartedProgram.Host.GUIEngine.WorkBench.DocumentContainer.Search(StartedProgram.MPXPro + ".Sinoptic");
            return (SinopticDocument)item.Document;
        }

        private static T Find<T>(Control parent, string name) where T : Control
        {
            // Searches all descendants; Single throws when no control, or more than one, carries
            // the name, so each name used must be unique on the page.
            return (T)parent.Controls.Find(name, true).Single();
        }

        private static IEnumerable<Control> All(Control parent)
        {
            // Yields depth first, a parent before its children, and lazily: each PumpUntil
            // condition that calls All walks the tree anew and so sees controls created meanwhile.
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control grandChild in All(child))
                    yield return grandChild;
            }
        }

        private static void Click(CheckBox box)
        {
            // OnClick is raised by reflection as a mouse click would, toggling the box and firing
            // Click; setting Checked alone would not fire Click.
            typeof(CheckBox).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(box, new object[] { EventArgs.Empty });
        }

        /// <summary>ST (cell 0) written on the device itself.</summary>
        private static void WriteDevice(uint value)
        {
            IDriver.IDriver driver = StartedProgram.Plugin<MPXProPlugin>(StartedProgram.MPXPro).Driver;
            uint address = (uint)Config.ConfigStore.CommunicationAddress;
            // Opens its own session through the plug-in's driver: protocol 1, source 0, a
            // connection on COM1 at the configured address, then configuration set 0, each
            // asserted to return 0 before the write. The value is in tenths, so 125 is 12.5 and 40
            // is 4.0. Disconnecting is not asserted.
            Assert.Equal(0, driver.Set_Communication_Protocol(1));
            Assert.Equal(0, driver.SetSourceType(0));
            Assert.Equal(0, driver.Connect_Device("COM1", "", 0, 0, address, 0, 0));
            Assert.Equal(0, driver.Set_Current_ConfigSet(0));
            Assert.Equal(0, driver.Set_VariableEx(0, 16, 0, 16, false, value));
            driver.Disconnect_Device(address, false);
        }

        [Fact]
        public void GroupsRunTheWatchShowTheDevicesValueItsAlarmAndItsGraph()
        {
            using (User user = new User())
            {
                SinopticDocument page = Open();
                // ST is set to 12.5 on the device itself (the plug-in read 4.0): above its alarm's 10.0.
                WriteDevice(125);
                CommissioningCommon.Sinoptic.Sinoptic sinoptic = Find<CommissioningCommon.Sinoptic.Sinoptic>(page, "sinoptic");
                ComboBox groups = Find<ComboBox>(page, "cbxGroup");
                ComboBox period = Find<ComboBox>(page, "cbxSamplePeriod");
                Assert.Equal(new object[] { "Cabinet", "Clock", "Network" }, groups.Items.Cast<object>().ToArray());

                // A group shows its items and picks its sample period (Clock: 2 s); back to Cabinet (1 s).
                groups.SelectedItem = "Clock";
                Assert.Contains("Real-time clock", All(sinoptic).Select(c => c.Text));
                Assert.Equal(1, period.SelectedIndex);
                groups.SelectedItem = "Cabinet";
                Assert.Contains("Showcase control", All(sinoptic).Select(c => c.Text));
                Assert.DoesNotContain("Real-time clock", All(sinoptic).Select(c => c.Text));
                // The user's sample period: 2 s, the watch's.
                period.SelectedIndex = 1;
                // The handler keeps the last interval reported and is removed before the check;
                // 2000 ms matches the 2 s chosen above, which is set after Cabinet because
                // selecting a group sets the period itself.
                int sampled = 0;
                CommissioningCommon.IVarManager watch = StartedProgram.Plugin<MPXProPlugin>(StartedProgram.MPXPro).VarManager;
                CommissioningCommon.OnNewSampleArrivedDelegate sample = t => sampled = t;
                watch.OnNewSampleArrived += sample;

                // The watch must report Running right after the click, before any message is
                // pumped.
                Click(Find<CheckBox>(page, "chkRun"));
                Assert.Equal(CommissioningCommon.WatchStatus.Running, StartedProgram.Plugin<MPXProPlugin>(StartedProgram.MPXPro).VarManager.WatchGetStatus());
                Assert.True(StartedProgram.PumpUntil(() => All(sinoptic).Any(c => c.Text == "12.5")));
                // Matched by visibility and exact text, so a hidden or differently worded alarm
                // label does not satisfy the wait.
                Assert.True(StartedProgram.PumpUntil(() => All(sinoptic).OfType<Label>().Any(l => l.Visible && l.Text == "Set point out of -5.0..10.0 C")));
                Assert.True(StartedProgram.PumpUntil(() => sampled != 0));
                watch.OnNewSampleArrived -= sample;
                Assert.Equal(2000, sampled);

                // The graph lists the variables the items show and plots the one chosen.
                Find<RadioButton>(page, "radGraphics").Checked = true;
                // Setting Checked on a radio button raises CheckedChanged, so no reflection is
                // needed; the graph is the first FullVarGraph found in the page.
                FullVarGraph graph = All(page).OfType<FullVarGraph>().First();
                Assert.True(graph.Visible);
                ComboBox vars = Find<ComboBox>(graph, "cbxVar");
                // Those of the group's items (not the relays: no graph draws them).
                Assert.Equal(new object[] { "", "ST", "RD", "CAL", "DEF_MODE" }, vars.Items.Cast<object>().ToArray());
                // The empty first entry stands for no variable; choosing ST makes the graph plot
                // it, so its current box shows 12.5 and more than one point is stored.
                vars.SelectedItem = "ST";
                Assert.True(StartedProgram.PumpUntil(() => Find<TextBox>(graph, "txtCurrent").Text == "12.5" && graph.GraphStore.PointList.Count > 1));

                Click(Find<CheckBox>(page, "chkStop"));
                Find<RadioButton>(page, "radSinoptic").Checked = true;
                // Stop is clicked and the page switched back before waiting for Idle; only then is
                // ST written back to 4.0, the value the plug-in read, for the tests that follow.
                Assert.True(StartedProgram.PumpUntil(() => StartedProgram.Plugin<MPXProPlugin>(StartedProgram.MPXPro).VarManager.WatchGetStatus() == CommissioningCommon.WatchStatus.Idle));
                WriteDevice(40);
            }
        }

        /// <summary>The user double-clicks the value item, types the text and presses Enter.</summary>
        private static void Type(CommissioningCommon.Sinoptic.Objects.ValueObj value, string text)
        {
            // Double-clicking the single label opens the value's TextBox, which must then be
            // visible, and Enter is delivered through OnKeyDown. Both methods are protected, so
            // reflection raises them as user input would, without focus or a real key press.
            typeof(Control).GetMethod("OnDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(value.Controls.OfType<Label>().Single(), new object[] { EventArgs.Empty });
            TextBox box = value.Controls.OfType<TextBox>().Single();
            Assert.True(box.Visible);
            box.Text = text;
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(box, new object[] { new KeyEventArgs(Keys.Enter) });
        }

        [Fact]
        public void AValueTypedInWithVirtualizationOnIsVirtualizedUntilItIsCancelled()
        {
            using (User user = new User())
            {
                SinopticDocument page = Open();
                CommissioningCommon.Sinoptic.Sinoptic sinoptic = Find<CommissioningCommon.Sinoptic.Sinoptic>(page, "sinoptic");
                CommissioningCommon.IVarManager vars = StartedProgram.Plugin<MPXProPlugin>(StartedProgram.MPXPro).VarManager;
                Find<ComboBox>(page, "cbxGroup").SelectedItem = "Cabinet";
                // Virtualization is enabled before Run is clicked; the finally block stops the
                // watch and disables virtualization again for later tests.
                Find<CheckBox>(page, "chkEnableVirtualization").Checked = true;
                Click(Find<CheckBox>(page, "chkRun"));
                try
                {
                    // RD (Differential) is virtualizable (the .2cf says so); its value as the device has it.
                    CommissioningCommon.VariableData rd = vars.GetVarData("RD");
                    CommissioningCommon.Sinoptic.Objects.ValueObj value = All(sinoptic).OfType<CommissioningCommon.Sinoptic.Objects.ValueObj>().Single(o => o.Item.ItemVarName == "RD");
                    // Waits until RD is read OK and its label no longer shows "---", so own below
                    // holds the device's value.
                    Assert.True(StartedProgram.PumpUntil(() => rd.ReadStatus == CommissioningCommon.VariableData.ReadStatusOption.OK && value.Controls.OfType<Label>().Single().Text != "---"));
                    int own = rd.ReadValue;

                    // 3.5 K typed in: the device's value is replaced by it, shown in blue.
                    Type(value, "3.5");
                    Assert.True(value.Virtualized);
                    Assert.Equal(CommissioningCommon.VariableData.RunMode.Virtualized, rd.Mode);
                    // Values are held in tenths: 3.5 typed in becomes 35.
                    Assert.True(StartedProgram.PumpUntil(() => rd.ReadValue == 35));
                    Assert.Equal(System.Drawing.Color.Blue, value.Controls.OfType<Label>().Single().ForeColor);

                    // An empty value cancels it: the device's own value is back.
                    Type(value, "");
                    Assert.False(value.Virtualized);
                    Assert.Equal(CommissioningCommon.VariableData.RunMode.Real, rd.Mode);
                    Assert.True(StartedProgram.PumpUntil(() => rd.ReadValue == own));
                    // The label shows the raw value divided by ten with one decimal: own 20 would
                    // show 2.0.
                    Assert.True(StartedProgram.PumpUntil(() => value.Controls.OfType<Label>().Single().Text == (own / 10.0).ToString("0.0")));
                }
                finally
                {
                    Click(Find<CheckBox>(page, "chkStop"));
                    Find<CheckBox>(page, "chkEnableVirtualization").Checked = false;
                }
            }
        }

        [Fact]
        public void WithoutASynopticFileAnEmptySynopticOpens()
        {
            using (User user = new User())
            {
                // A start that has read no synoptic yet, and no synoptic.syn (nor a language folder's) beside the plug-in.
                MPXProPlugin plugin = StartedProgram.Plugin<MPXProPlugin>(StartedProgram.MPXPro);
                string file = Path.Combine(plugin.LocalPath, "synoptic.syn");
                // Moving the plug-in's own file aside would not hide a language-folder
                // synoptic.syn, so the test requires that none exists there.
                Assert.False(File.Exists(Path.Combine(plugin.LocalPath, plugin.PluginManager.Language, "synoptic.syn")));
                CommissioningCommon.Sinoptic.SinContainer read = Config.ConfigStore.SinContainer;
                // The configuration's container is cleared and the file moved aside so Open finds
                // nothing to show; both are restored in finally for later tests.
                Config.ConfigStore.SinContainer = null;
                File.Move(file, file + ".aside");
                try
                {
                    SinopticDocument page = Open();
                    CommissioningCommon.Sinoptic.Sinoptic sinoptic = Find<CommissioningCommon.Sinoptic.Sinoptic>(page, "sinoptic");
                    // With nothing read, the page has no groups, no objects and the first sample
                    // period.
                    Assert.Empty(sinoptic.SinContainer.Groups);
                    Assert.Empty(Find<ComboBox>(page, "cbxGroup").Items);
                    Assert.Empty(All(sinoptic).OfType<CommissioningCommon.Sinoptic.Objects.BaseObject>());
                    Assert.Equal(0, Find<ComboBox>(page, "cbxSamplePeriod").SelectedIndex);
                }
                finally
                {
                    File.Move(file + ".aside", file);
                    Config.ConfigStore.SinContainer = read;
                }
            }
        }

        [Fact]
        public void EditModeOpensOnlyWithTheAllowEditFileBesideTheProgram()
        {
            using (User user = new User())
            {
                SinopticDocument page = Open();
                CommissioningCommon.Sinoptic.Sinoptic sinoptic = Find<CommissioningCommon.Sinoptic.Sinoptic>(page, "sinoptic");
                // A middle-button double-click at (5, 5) is raised straight through
                // OnMouseDoubleClick; the first, with no allow.edit file beside the program, must
                // leave edit mode off.
                MethodInfo doubleClick = typeof(Control).GetMethod("OnMouseDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic);
                MouseEventArgs middle = new MouseEventArgs(MouseButtons.Middle, 2, 5, 5, 0);
                string allow = Path.Combine(Application.StartupPath, "allow.edit");

                doubleClick.Invoke(sinoptic, new object[] { middle });
                Assert.False(sinoptic.EditMode);

                // Only the file's existence matters, so it is written empty.
                File.WriteAllText(allow, "");
                try
                {
                    doubleClick.Invoke(sinoptic, new object[] { middle });
                    Assert.True(sinoptic.EditMode);
                    Assert.NotNull(sinoptic.ContextMenuStrip);
                    // The file serves once.
                    Assert.False(File.Exists(allow));
                }
                finally
                {
                    // File.Delete does nothing when the file is already gone, as the assertion
                    // above expects; EditMode is reset for later tests.
                    File.Delete(allow);
                    sinoptic.EditMode = false;
                }
            }
        }
    }
}
