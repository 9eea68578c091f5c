/*
 * Loads the shipped synoptic.syn files and drives Sinoptic against a RealProxy standing in for
 * IVarManager. The proxy serves variables from the MPXPro .2cf, converts between raw tenths and
 * text, and records writes and virtualizations in Calls. The tests check that the files name only
 * known variables, that values and range alarms appear only while enabled, that edits go through
 * virtualization and range checks, and that an item added in edit mode survives a save and a
 * reload.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Windows.Forms;
using CommissioningCommon;
using CommissioningCommon.Sinoptic;
using CommissioningCommon.Sinoptic.Objects;
using File2CFHelper.HighLevel;
using Xunit;

namespace Tests.Commissioning
{
    /// <summary>
    /// The synoptic engine of 001 (Sinoptic, SinContainer and the objects) on the shipped synoptic.syn
    /// of each plug-in, as the plug-ins' synoptic pages drive it.
    /// </summary>
    public class SinopticTests
    {
        /// <summary>
        /// Plug-in folders sit beside the File2CF assembly, one per plug-in name.
        /// </summary>
        private static string PluginFolder(string plugin)
        {
            return Path.Combine(Path.GetDirectoryName(new Uri(typeof(File2CF).Assembly.CodeBase).LocalPath), plugin);
        }

        /// <summary>The variable manager over the variables of the MPXPro .2cf: values in tenths shown with one decimal.</summary>
        private class Vars : RealProxy
        {
            /// <summary>
            /// Every variable from every category, all treated as signed 16-bit read-write, with
            /// Min, Max and ViewFormat taken from the file.
            /// </summary>
            public readonly Dictionary<string, VariableData> All = new Dictionary<string, VariableData>();
            /// <summary>
            /// Records WriteVariableValue and Virtualize calls in the order they are made.
            /// </summary>
            public readonly List<string> Calls = new List<string>();

            public Vars() : base(typeof(IVarManager))
            {
                File2CF cf = new File2CF();
                Assert.True(cf.Load(Path.Combine(PluginFolder("CommissioningMPXPro"), "2CF", "mpxpro_25_150.2cf")));
                foreach (var cat in cf.Configurations["Default"].Categories.Values)
                    foreach (var v in cat.Variables.Values)
                        All[v.Name] = new VariableData { Name = v.Name, Dimension = 16, Length = 16, Signed = true, Min = v.Min, Max = v.Max, ViewFormat = v.ViewFormat, RW = VariableData.ReadWriteMode.ReadWrite };
            }

            /// <summary>
            /// Dispatches on the method name; any other member throws NotSupportedException, so an
            /// unexpected call fails the test.
            /// </summary>
            public override IMessage Invoke(IMessage msg)
            {
                IMethodCallMessage call = (IMethodCallMessage)msg;
                object[] a = call.InArgs;
                object result = null;
                switch (call.MethodName)
                {
                    case "GetVarData":
                        VariableData var;
                        // A null name is mapped to the empty string, because a Dictionary key
                        // cannot be null; unknown names return null.
                        All.TryGetValue((string)a[0] ?? "", out var);
                        result = var;
                        break;
                    case "VarToShow":
                        VariableData shown = (VariableData)a[0];
                        // The raw value is divided by 10 to the power of Decimals and then
                        // formatted: 40 with one decimal becomes 4.0.
                        result = (Convert.ToDouble(a[2]) / Math.Pow(10, shown.Decimals)).ToString(shown.ViewFormat);
                        break;
                    case "VarFromEdit":
                        // The reverse of VarToShow: "7.5" times 10 gives 75, rounded to an int.
                        result = (int)Math.Round(double.Parse((string)a[1]) * Math.Pow(10, ((VariableData)a[0]).Decimals));
                        break;
                    case "WriteVariableValue":
                    case "Virtualize":
                        Calls.Add(call.MethodName + " " + a[0]);
                        // Both calls are logged as the method name followed by the first argument;
                        // only WriteVariableValue returns a value, true.
                        result = call.MethodName == "WriteVariableValue" ? (object)true : null;
                        break;
                    default:
                        throw new NotSupportedException(call.MethodName);
                }
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
        }

        /// <summary>
        /// Sets the proxy as the variable manager first, then reads the MPXPro synoptic.
        /// </summary>
        private static Sinoptic Open(Vars vars)
        {
            Sinoptic sinoptic = new Sinoptic();
            sinoptic.VarManager = (IVarManager)vars.GetTransparentProxy();
            sinoptic.ReadDataFile(Path.Combine(PluginFolder("CommissioningMPXPro"), "synoptic.syn"));
            return sinoptic;
        }

        private static T Item<T>(Sinoptic sinoptic, string name) where T : Control
        {
            // Searches only the synoptic's direct children, and throws if the name is absent.
            return (T)sinoptic.Controls.Find(name, false)[0];
        }

        private static string Shown(Control obj)
        {
            // The displayed text is taken from the object's first Label.
            return obj.Controls.OfType<Label>().First().Text;
        }

        [Fact]
        public void EachShippedSynopticNamesOnlyVariablesOfItsPlugin()
        {
            // Each plug-in's first .2cf supplies the known names. Every group must hold a Value
            // item, and every item variable and alarm key must be one of those names.
            foreach (string plugin in new[] { "CommissioningEvdEvo", "CommissioningMPXPro" })
            {
                File2CF cf = new File2CF();
                Assert.True(cf.Load(Directory.GetFiles(Path.Combine(PluginFolder(plugin), "2CF"), "*.2cf")[0]));
                HashSet<string> names = new HashSet<string>(cf.Configurations["Default"].Categories.Values.SelectMany(c => c.Variables.Keys));
                SinContainer container = SinContainer.Read(Path.Combine(PluginFolder(plugin), "synoptic.syn"));

                Assert.NotEmpty(container.Groups);
                foreach (SinGroup group in container.Groups.Values)
                {
                    Assert.Contains(group.Items.Values, i => i.ItemType == SinItemType.Value);
                    // Items with an empty variable name are left out of the name check.
                    foreach (SinItem item in group.Items.Values.Where(i => i.ItemVarName != ""))
                        Assert.Contains(item.ItemVarName, names);
                    foreach (string alarm in group.Alarms.Keys)
                        Assert.Contains(alarm, names);
                }
            }
        }

        [Fact]
        public void WhileWatchingTheValuesAreShownAndAnAlarmOutsideItsRange()
        {
            Vars vars = new Vars();
            Sinoptic sinoptic = Open(vars);
            Assert.Equal("Cabinet", sinoptic.SelectedGroupName);
            Control st = Item<Control>(sinoptic, "valST");
            Label alarms = sinoptic.Controls.OfType<Label>().Single();

            sinoptic.Enable(true);
            // Raw 40 in tenths is shown as 4.0.
            vars.All["ST"].ReadValue = 40;
            vars.All["RD"].ReadValue = 20;
            // UpdateValues pulls the read values through the proxy into the shown items.
            sinoptic.UpdateValues();
            Assert.Equal("4.0", Shown(st));
            Assert.False(alarms.Visible);

            // Set point 30.0 is outside the alarm's -5.0..10.0.
            vars.All["ST"].ReadValue = 300;
            sinoptic.UpdateValues();
            Assert.Equal("30.0", Shown(st));
            Assert.True(alarms.Visible);
            Assert.Equal("Set point out of -5.0..10.0 C", alarms.Text);

            // Not watching: nothing is put in.
            sinoptic.Enable(false);
            vars.All["ST"].ReadValue = 50;
            sinoptic.UpdateValues();
            // With watching off, the item keeps showing 30.0 even though the read value is now 50.
            Assert.Equal("30.0", Shown(st));
        }

        [Fact]
        public void AValueTypedInIsVirtualizedUntilCancelledAndOneOutOfRangeGoesNowhere()
        {
            Vars vars = new Vars();
            // RD is marked virtual before opening and virtualization is switched on; with this
            // set-up the RD item is editable.
            vars.All["RD"].Virtual = true;
            Sinoptic sinoptic = Open(vars);
            sinoptic.Virtualization = true;
            sinoptic.Enable(true);
            ValueObj rd = Item<ValueObj>(sinoptic, "valRD");
            Assert.True(rd.Editable);

            // 7.5 becomes 75 through VarFromEdit, and a Virtualize call is recorded rather than a
            // write.
            rd.Apply("7.5");
            Assert.Equal(new[] { "Virtualize RD" }, vars.Calls);
            Assert.Equal(VariableData.RunMode.Virtualized, vars.All["RD"].Mode);
            Assert.Equal(75, vars.All["RD"].WriteValue);

            // Cancelling puts RD back in real mode and records a second call.
            sinoptic.CancelVirtualization();
            Assert.Equal(VariableData.RunMode.Real, vars.All["RD"].Mode);
            Assert.Equal(2, vars.Calls.Count);

            // The differential's Max is 19.9: refused before anything is sent, with a tip on the page.
            using (Form page = new Form())
            {
                // The synoptic is hosted on a shown form so that the tip for a refused value has a
                // visible page to appear on.
                page.Controls.Add(sinoptic);
                page.Show();
                rd.Apply("25");
            }
            // The count is still 2, so the out-of-range value produced no new call.
            Assert.Equal(2, vars.Calls.Count);
            Assert.Equal(VariableData.RunMode.Real, vars.All["RD"].Mode);
        }

        [Fact]
        public void AnItemAddedInEditModeIsSavedAndReadBack()
        {
            string folder = Path.Combine(Path.GetTempPath(), "synoptic-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string file = Path.Combine(folder, "synoptic-test.syn");
            Vars vars = new Vars();
            Sinoptic sinoptic = Open(vars);
            // Edit mode is switched on before AddItem; the new item goes into the selected group,
            // Cabinet.
            sinoptic.EditMode = true;
            SinItem added = sinoptic.AddItem(SinItemType.Value10, new Point(360, 44));
            added.ItemVarName = "CAL";
            added.ItemFont = new Font(FontFamily.GenericSansSerif, 12f, FontStyle.Bold);

            sinoptic.SinContainer.Save(file);
            SinContainer read = SinContainer.Read(file);
            // The folder is deleted right after reading, before any of the checks.
            Directory.Delete(folder, true);

            Assert.Equal(sinoptic.SinContainer.Groups.Keys, read.Groups.Keys);
            SinItem item = read.Groups["Cabinet"].Items[added.ItemName];
            Assert.Equal(SinItemType.Value10, item.ItemType);
            Assert.Equal("CAL", item.ItemVarName);
            Assert.Equal(new Point(360, 44), item.ItemPos);
            Assert.Equal(12f, item.ItemFont.Size);
            Assert.True(item.ItemFont.Bold);
            // The RD alarm's maximum of 10 in the shipped file survives the save and the reload.
            Assert.Equal(10, read.Groups["Cabinet"].Alarms["RD"].AlarmMax);
        }
    }
}
