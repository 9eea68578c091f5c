using System;
using System.IO;
using System.Xml;
using CommissioningPJEZ;
using File2CFHelper.HighLevel;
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
            SyncConnection key = new SyncConnection(driver);
            Assert.True(key.Connect(SyncConnection.Devices.Key, "COM6", 199, ""));

            Easy easy = new Easy(4);
            foreach (string name in new[] { "ST", "AL_LOW", "CAL", "RD" })
                Assert.True(easy.EasyConf.AddVar(name, vm.GetVarData(name).EasyIndex, vm));
            for (int set = 1; set <= 4; set++)
            {
                Assert.True(easy.SetSetupVariableW(set, "ST", 10 * set));
                Assert.True(easy.SetSetupVariableW(set, "RD", 5 + set));
            }
            // Positions close up after a removal; RD then moves to the head: RD, ST, CAL.
            Assert.True(easy.EasyConf.RemoveVar("AL_LOW", vm));
            Assert.True(easy.EasyConf.MoveVar("RD", "ST"));
            Assert.True(easy.EasyConf.SaveConfiguration(driver));
            Assert.True(easy.WriteAll(driver, vm));
            Assert.Equal(0, driver.Flush_Variables());
            key.Disconnect(199, false);

            Assert.True(key.Connect(SyncConnection.Devices.Key, "COM6", 199, ""));
            Easy read = new Easy(4);
            Assert.True(read.EasyConf.ReadConfiguration(driver, vm));
            Assert.Equal(new[] { "RD", "ST", "CAL" }, new[] { read.EasyConf.GetName(0), read.EasyConf.GetName(1), read.EasyConf.GetName(2) });
            Assert.Equal(3, read.EasyConf.GetVarCount());
            Assert.True(read.ReadAll(driver, vm));
            int[] r, w;
            Assert.True(read.GetSetup(3, out r, out w));
            Assert.Equal(new[] { 8, 30, 200 }, w);
            key.Disconnect(199, false);
        }

        [Fact]
        public void LimitsNamingOtherVariablesTakeTheirValueFromTheSetThenTheMainSet()
        {
            // AL_LOW may not exceed AL_HIGH.
            XmlDocument xml = new XmlDocument();
            xml.Load(shipped);
            ((XmlElement)xml.SelectSingleNode("/File2CF/Configurations//Variable[@Name='AL_LOW']")).SetAttribute("MaxRif", "AL_HIGH");
            string path = Path.Combine(temp, "pjez_12_258.2cf");
            xml.Save(path);
            File2CF cf = new File2CF();
            Assert.True(cf.Load(path));
            VarManager vm = new VarManager(cf, null, null, "en", null);

            vm.SetVarWriteValue("AL_HIGH", 50);
            vm.SetVarWriteValue("AL_LOW", 60);
            Assert.True(vm.UpdateMinMax());
            Assert.Equal(50, vm.GetVarData("AL_LOW").Max);
            Assert.Equal(new[] { "AL_LOW" }, vm.CheckMinMax(null));

            Easy easy = new Easy(4);
            Assert.True(easy.EasyConf.AddVar("AL_LOW", 7, vm));
            Assert.True(easy.EasyConf.AddVar("AL_HIGH", 8, vm));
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
                edit.Show();
                Assert.Equal(vm.VarToShow(edit.Variable, false, 10), edit.Controls.Find("lblMax", true)[0].Text);
                edit.Controls.Find("txtVal", true)[0].Text = vm.VarToShow(edit.Variable, false, 5);
                edit.Close();
            }

            // Not in the set's list, the limit is the main set's value.
            Assert.True(easy.EasyConf.RemoveVar("AL_HIGH", vm));
            Assert.Empty(easy.CheckMinMaxSetup(1, vm, false));
            Assert.True(easy.SetSetupVariableW(1, "AL_LOW", 55));
            Assert.Equal(new[] { "AL_LOW" }, easy.CheckMinMaxSetup(1, vm, false));
        }
    }
}
