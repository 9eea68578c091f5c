using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using CommissioningEvdEvo;
using static CommissioningEvdEvo.Config;

namespace Tests.EvdEvo
{
    /// <summary>The synoptic's jobs (group bar item 8) the tests run in the started program's domain.</summary>
    public partial class EvdEvoProgram
    {
        /// <summary>
        /// The Synoptic page as the group bar opens it, all read first (Commissioning) so that the
        /// item is enabled; the group bar's Home item first, as its item last clicked opens nothing.
        /// The jobs end on the group bar's Home, so that the next job's item opens again.
        /// </summary>
        private Control OpenSynoptic()
        {
            ClickGroupBarItem(1);
            if (ConfigStore.NeedReadAll)
            {
                MenuItem(Plugin + ".ID_MOD_COMMISSIONING").PerformClick();
                PumpUntil(() => !ConfigStore.NeedReadAll);
            }
            ClickGroupBarItem(8);
            return (Control)host.GUIEngine.WorkBench.DocumentContainer.Search(Plugin + ".Sinoptic").Document;
        }

        private static string Names(ListView list)
        {
            return string.Join(", ", list.Items.Cast<ListViewItem>().Select(i => i.Text));
        }

        private static string[] Shown(Control sinoptic)
        {
            return Descendants(sinoptic).Where(c => c.Visible && c.Text != "").Select(c => c.Text).ToArray();
        }

        /// <summary>
        /// On the Synoptic page the user picks a group, then the first again. The groups offered,
        /// the sample period shown with the group picked and with the first, the variables its
        /// graph offers with each, then the texts of the group's items.
        /// </summary>
        public string[] SynopticGroups(string group)
        {
            Control page = OpenSynoptic();
            ComboBox groups = Find<ComboBox>(page, "cbxGroup");
            ComboBox period = Find<ComboBox>(page, "cbxSamplePeriod");
            string offered = string.Join(", ", groups.Items.Cast<object>());
            ListView graphed = Find<ListView>(page, "lstVars");
            groups.SelectedItem = group;
            string[] items = Shown(Find<Control>(page, "sinoptic"));
            string periodOfGroup = period.Text;
            string graphedOfGroup = Names(graphed);
            groups.SelectedIndex = 0;
            string[] job = new[] { offered, periodOfGroup, period.Text, graphedOfGroup, Names(graphed) }.Concat(items).ToArray();
            ClickGroupBarItem(1);
            return job;
        }

        /// <summary>
        /// A cell of the device has been changed on the device itself. On the Synoptic page (first
        /// group) the user picks the sample period and runs the page until it shows that value, then
        /// opens its graph and ticks the variable, until the graph plots it; then stops. Whether the
        /// value was shown, the alarms shown, the variables the graph offers, whether it plotted the
        /// variable at that value, and its unit line.
        /// </summary>
        public string[] SynopticWatchAlarmAndGraph(int cell, uint value, string variable, string shown, int periodIndex)
        {
            SetDeviceCell(cell, value);
            Control page = OpenSynoptic();
            Control sinoptic = Find<Control>(page, "sinoptic");
            Find<ComboBox>(page, "cbxGroup").SelectedIndex = 0;
            Find<ComboBox>(page, "cbxSamplePeriod").SelectedIndex = periodIndex;
            Click(Find<CheckBox>(page, "chkRun"));
            try
            {
                bool run = PumpUntil(() => Descendants(sinoptic).Any(c => c.Text == shown));
                Label alarms = Descendants(sinoptic).OfType<Label>().Single(l => l.ForeColor == System.Drawing.Color.Red);
                PumpUntil(() => alarms.Visible);
                string alarm = alarms.Visible ? alarms.Text : "";

                Find<RadioButton>(page, "radGraphics").Checked = true;
                SinopticMultipleFullVarGraph graph = Descendants(page).OfType<SinopticMultipleFullVarGraph>().Single();
                ListView vars = Find<ListView>(graph, "lstVars");
                string offered = Names(vars);
                vars.Items[variable].Checked = true;
                bool plotted = PumpUntil(() => Find<TextBox>(graph, "txtCurrent").Text == shown && graph.GraphStoreList.Values.Any(s => s.VarName == variable && s.PointList.Count > 1));
                string unit = Find<Label>(graph, "lblUnit").Text;
                return new[] { run.ToString(), alarm, offered, plotted.ToString(), unit };
            }
            finally
            {
                Click(Find<CheckBox>(page, "chkStop"));
                Find<RadioButton>(page, "radSinoptic").Checked = true;
                PumpUntil(() => EvdEvo.VarManager.WatchGetStatus() == CommissioningCommon.WatchStatus.Stopped);
                ClickGroupBarItem(1);
            }
        }

        /// <summary>
        /// On the Synoptic page (first group) run, the user double-clicks the variable's value,
        /// types a value beyond its limits and presses Enter, then one within them; then stops.
        /// The text shown before, after each (after the one beyond, with the tool tip shown), and the
        /// device's cell then (EvdEvo's synoptic writes what is typed in: it has no virtualization).
        /// </summary>
        public string[] SynopticValueTypedIn(string variable, int cell, string beyond, string within)
        {
            Control page = OpenSynoptic();
            Control sinoptic = Find<Control>(page, "sinoptic");
            Find<ComboBox>(page, "cbxGroup").SelectedIndex = 0;
            CommissioningCommon.Sinoptic.Objects.ValueObj value = Descendants(sinoptic).OfType<CommissioningCommon.Sinoptic.Objects.ValueObj>().Single(o => o.Item.ItemVarName == variable);
            Label shown = value.Controls.OfType<Label>().Single();
            string before, afterBeyond, tip, afterWithin;
            Click(Find<CheckBox>(page, "chkRun"));
            try
            {
                PumpUntil(() => shown.Text != "---");
                before = shown.Text;
                TypeInto(value, beyond);
                afterBeyond = shown.Text;
                // The item's tool tip, as Mono's window for it holds it.
                ToolTip toolTip = (ToolTip)typeof(CommissioningCommon.Sinoptic.Objects.BaseObject).GetField("toolTip", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(value);
                tip = ((Control)typeof(ToolTip).GetField("tooltip_window", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(toolTip)).Text;
                TypeInto(value, within);
                afterWithin = shown.Text;
            }
            finally
            {
                Click(Find<CheckBox>(page, "chkStop"));
                PumpUntil(() => EvdEvo.VarManager.WatchGetStatus() == CommissioningCommon.WatchStatus.Stopped);
                ClickGroupBarItem(1);
            }
            return new[] { before, afterBeyond, tip, afterWithin, DeviceCell(ConfigStore.CommunicationPortRS485, ConfigStore.CommunicationAddress, cell).ToString() };
        }

        /// <summary>The user double-clicks the value item, types the text and presses Enter.</summary>
        private static void TypeInto(CommissioningCommon.Sinoptic.Objects.ValueObj value, string text)
        {
            typeof(Control).GetMethod("OnDoubleClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(value.Controls.OfType<Label>().Single(), new object[] { EventArgs.Empty });
            TextBox box = value.Controls.OfType<TextBox>().Single(b => b.Visible);
            box.Text = text;
            typeof(Control).GetMethod("OnKeyDown", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(box, new object[] { new KeyEventArgs(Keys.Enter) });
        }

        /// <summary>
        /// Without a synoptic.syn beside the plug-in (nor in its language folder), a start that has
        /// read none opens the Synoptic page. The groups it has, the groups offered, the items drawn
        /// and the sample period shown. The file is back after.
        /// </summary>
        public string[] SynopticWithoutFile()
        {
            string file = Path.Combine(EvdEvo.LocalPath, "synoptic.syn");
            string language = Path.Combine(EvdEvo.LocalPath, EvdEvo.PluginManager.Language, "synoptic.syn");
            CommissioningCommon.Sinoptic.SinContainer read = ConfigStore.SinContainer;
            ConfigStore.SinContainer = null;
            File.Move(file, file + ".aside");
            try
            {
                Control page = OpenSynoptic();
                CommissioningCommon.Sinoptic.Sinoptic sinoptic = Find<CommissioningCommon.Sinoptic.Sinoptic>(page, "sinoptic");
                return new[] { File.Exists(language).ToString(), sinoptic.SinContainer.Groups.Count.ToString(), Find<ComboBox>(page, "cbxGroup").Items.Count.ToString(),
                    Descendants(sinoptic).OfType<CommissioningCommon.Sinoptic.Objects.BaseObject>().Count().ToString(), Find<ComboBox>(page, "cbxSamplePeriod").Text };
            }
            finally
            {
                File.Move(file + ".aside", file);
                ConfigStore.SinContainer = read;
                ClickGroupBarItem(1);
            }
        }

        /// <summary>A cell of the device written with a driver of its own, as on the device itself.</summary>
        private static void SetDeviceCell(int cell, uint value)
        {
            IDriver.IDriver driver = new DriverEvdEvo.Driver();
            driver.Set_Communication_Protocol(1);
            driver.Connect_Device(ConfigStore.CommunicationPortRS485, "", 0, 0, (uint)ConfigStore.CommunicationAddress, 0, 0);
            driver.Set_Current_ConfigSet(0);
            driver.Set_VariableEx(cell, 16, 0, 16, false, value);
            driver.Disconnect_Device((uint)ConfigStore.CommunicationAddress, false);
        }
    }
}
