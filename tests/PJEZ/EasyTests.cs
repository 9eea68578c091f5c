/*
 * Tests the PJEZ model layer on the shipped firmware file. The first test builds an EZ set list
 * (variables with a value per set), writes it to the key connection and reads it back after a
 * removal and a reorder. Each set's values must stay with their variable names. The second test
 * uses a modified copy of the file, where AL_LOW's maximum names AL_HIGH. It checks the limit in
 * the main set, in each EZ set, in the edit dialog and in the commissioning grid, whose context
 * menu removes the variable. Each test gets a fresh temp folder for changed files.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using CommissioningPJEZ;
using CommissioningPJEZ.Commissioning;
using File2CFHelper.HighLevel;
using GUIEngine.WorkBench.ControlContainer.ListTable.Models;
using Tests.Devices;
using Xunit;

namespace Tests.PJEZ
{
    /// <summary>
    /// 005's model layer over the shipped pjez_12_258 files: the EZ sets' list (EasyIndex table)
    /// on the programming key stand-in, and min/max limits that name other variables, which the
    /// shipped files do not use.
    /// </summary>
    public class EasyTests : IDisposable
    {
        private readonly string temp = Path.Combine(Path.GetTempPath(), "pjez-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The shipped file is only read; the second test saves its edited copy under temp.
        /// </summary>
        private readonly string shipped = Path.Combine(DeviceTestBase.PluginFolder("CommissioningPJEZ"), "2CF", "pjez_12_258.2cf");

        public EasyTests()
        {
            Directory.CreateDirectory(temp);
        }

        public void Dispose()
        {
            Directory.Delete(temp, true);
        }

        [Fact]
        public void EzListKeepsEachSetsValuesByNameAfterRemovalAndReorderOnTheKey()
        {
            NativeStandIns.Load();
            IDriver.IDriver driver = new DriverPJEZ.Driver();
            File2CF cf = new File2CF();
            Assert.True(cf.Load(shipped));
            VarManager vm = new VarManager(cf, null, null, "en", driver);
            // A connection to the key on COM6, opened again after each disconnect so that the read
            // below comes from the key.
            SyncConnection key = new SyncConnection(driver);
            Assert.True(key.Connect(SyncConnection.Devices.Key, "COM6", 199, ""));

            // Four EZ sets; each variable is added with its EasyIndex from the file.
            Easy easy = new Easy(4);
            foreach (string name in new[] { "ST", "AL_LOW", "CAL", "RD" })
                Assert.True(easy.EasyConf.AddVar(name, vm.GetVarData(name).EasyIndex, vm));
            // Set k gets ST 10k and RD 5+k; for set 3 that is ST 30 and RD 8.
            for (int set = 1; set <= 4; set++)
            {
                Assert.True(easy.SetSetupVariableW(set, "ST", 10 * set));
                Assert.True(easy.SetSetupVariableW(set, "RD", 5 + set));
            }
            // Positions close up after a removal; RD then moves to the head: RD, ST, CAL.
            Assert.True(easy.EasyConf.RemoveVar("AL_LOW", vm));
            // Moving RD to ST's place puts RD first; the values must follow the names, not the old
            // positions.
            Assert.True(easy.EasyConf.MoveVar("RD", "ST"));
            Assert.True(easy.EasyConf.SaveConfiguration(driver));
            Assert.True(easy.WriteAll(driver, vm));
            // Flush_Variables returns 0 when every pending write has gone to the key.
            Assert.Equal(0, driver.Flush_Variables());
            key.Disconnect(199, false);

            Assert.True(key.Connect(SyncConnection.Devices.Key, "COM6", 199, ""));
            // A fresh Easy object reads both the list and the values from the key, so nothing
            // comes from the object that wrote them.
            Easy read = new Easy(4);
            Assert.True(read.EasyConf.ReadConfiguration(driver, vm));
            Assert.Equal(new[] { "RD", "ST", "CAL" }, new[] { read.EasyConf.GetName(0), read.EasyConf.GetName(1), read.EasyConf.GetName(2) });
            Assert.Equal(3, read.EasyConf.GetVarCount());
            Assert.True(read.ReadAll(driver, vm));
            int[] r, w;
            Assert.True(read.GetSetup(3, out r, out w));
            // Set 3's written values follow the new order RD, ST, CAL: 8 is 5+3 and 30 is 10 times
            // 3.
            Assert.Equal(new[] { 8, 30, 200 }, w);
            key.Disconnect(199, false);
        }

        [Fact]
        public void LimitsNamingOtherVariablesTakeTheirValueFromTheSetThenTheMainSet()
        {
            // AL_LOW may not exceed AL_HIGH.
            XmlDocument xml = new XmlDocument();
            // The copy is edited so that AL_LOW's maximum is the variable AL_HIGH and its parent
            // is ALARMS.
            xml.Load(shipped);
            ((XmlElement)xml.SelectSingleNode("/File2CF/Configurations//Variable[@Name='AL_LOW']")).SetAttribute("MaxRif", "AL_HIGH");
            // AL_LOW is a child of ALARMS: the grid's rows show it as ALARMS.AL_LOW.
            ((XmlElement)xml.SelectSingleNode("/File2CF/Configurations//Variable[@Name='AL_LOW']")).SetAttribute("Father", "ALARMS");
            string path = Path.Combine(temp, "pjez_12_258.2cf");
            xml.Save(path);
            File2CF cf = new File2CF();
            Assert.True(cf.Load(path));
            // No driver is given; this test only uses the model and the forms.
            VarManager vm = new VarManager(cf, null, null, "en", null);

            // With AL_HIGH 50, UpdateMinMax sets AL_LOW's Max to 50, and CheckMinMax lists AL_LOW
            // because 60 exceeds 50.
            vm.SetVarWriteValue("AL_HIGH", 50);
            vm.SetVarWriteValue("AL_LOW", 60);
            Assert.True(vm.UpdateMinMax());
            Assert.Equal(50, vm.GetVarData("AL_LOW").Max);
            Assert.Equal(new[] { "AL_LOW" }, vm.CheckMinMax(null));

            Easy easy = new Easy(4);
            Assert.True(easy.EasyConf.AddVar("AL_LOW", 7, vm));
            Assert.True(easy.EasyConf.AddVar("AL_HIGH", 8, vm));
            // Each set takes AL_HIGH from its own values. Set 1 has 20 over 10 and fails, while
            // set 2 has 20 under 30 and passes, though the main set's limit is 50.
            Assert.True(easy.SetSetupVariableW(1, "AL_HIGH", 10));
            Assert.True(easy.SetSetupVariableW(1, "AL_LOW", 20));
            Assert.True(easy.SetSetupVariableW(2, "AL_HIGH", 30));
            Assert.True(easy.SetSetupVariableW(2, "AL_LOW", 20));
            Assert.Equal(new[] { "AL_LOW" }, easy.CheckMinMaxSetup(1, vm, false));
            Assert.Empty(easy.CheckMinMaxSetup(2, vm, false));

            // The dialog that fixes set 1's AL_LOW shows the limit that the set gives it.
            using (VarEditSetupMinMax edit = new VarEditSetupMinMax())
            {
                edit.Variable = vm.GetVarData("AL_LOW");
                edit.VarManager = vm;
                edit.Easy = easy;
                edit.SetNr = 1;
                // The form is shown so that lblMax holds set 1's limit, 10, formatted the same way
                // VarToShow formats it.
                edit.Show();
                Assert.Equal(vm.VarToShow(edit.Variable, false, 10), edit.Controls.Find("lblMax", true)[0].Text);
                edit.Controls.Find("txtVal", true)[0].Text = vm.VarToShow(edit.Variable, false, 5);
                edit.Close();
            }

            // Not in the set's list, the limit is the main set's value.
            Assert.True(easy.EasyConf.RemoveVar("AL_HIGH", vm));
            // With AL_HIGH gone from the list, set 1's AL_LOW is checked against the main set's
            // 50: 20 passes and 55 fails.
            Assert.Empty(easy.CheckMinMaxSetup(1, vm, false));
            Assert.True(easy.SetSetupVariableW(1, "AL_LOW", 55));
            Assert.Equal(new[] { "AL_LOW" }, easy.CheckMinMaxSetup(1, vm, false));

            // Set 1's grid shows AL_LOW as ALARMS.AL_LOW. The user right-clicks its row and picks
            // Remove From Easy list: AL_LOW leaves the list, kept by its own name.
            Easy shown = Config.ConfigStore.EasyObj;
            // The grid reads the shared configuration store, so this Easy is put there and the
            // previous one is restored in finally.
            Config.ConfigStore.EasyObj = easy;
            try
            {
                using (VarListCommissioningControl list = new VarListCommissioningControl { VarManager = vm, SetNr = 1 })
                {
                    list.CreateControl();
                    list.FillTable();
                    Table grid = list.Controls.OfType<Table>().Single();
                    // The grid fills asynchronously, so messages are pumped until it is filled.
                    // AL_LOW is then the only variable left in the list and shows with its
                    // parent's name.
                    Assert.True(PJEZProgram.PumpUntil(() => Tests.IR33.IR33Jobs.Filled(grid)));
                    Assert.Equal("ALARMS.AL_LOW", grid.TableModel.Rows.Cast<Row>().Single().Cells[grid.GetInternalIndex(0)].Text);
                    // The private cell mouse handler is invoked for row 0, column 0 with the right
                    // button, as a right click does.
                    typeof(VarListCommissioningControl).GetMethod("MouseDownOnCell", BindingFlags.Instance | BindingFlags.NonPublic)
                        .Invoke(list, new object[] { 0, 0, MouseButtons.Right, Point.Empty });
                    // The menu the right click showed (Mono keeps the tool strips made).
                    ContextMenuStrip menu = ((List<WeakReference>)typeof(ToolStripManager).GetField("toolstrips", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null))
                        .Select(w => w.Target).OfType<ContextMenuStrip>().Single(m => m.Visible);
                    // Clicking the item empties the list and closes the menu.
                    menu.Items.OfType<ToolStripMenuItem>().Single(i => i.Text == "Remove From Easy list").PerformClick();
                    Assert.True(PJEZProgram.PumpUntil(() => Tests.IR33.IR33Jobs.Filled(grid)));
                    Assert.Equal(0, easy.EasyConf.GetVarCount());
                    Assert.False(menu.Visible);
                }
            }
            finally
            {
                Config.ConfigStore.EasyObj = shown;
            }
        }
    }
}
