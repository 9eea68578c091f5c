using CommissioningCommon;
using Xunit;

namespace Tests.EvdEvo
{
    public class EvdEvoTests
    {
        [Fact]
        public void TheStartLoadsThePluginFromItsManifestAndShowsItsHomePage()
        {
            EvdEvoProgram program = EvdEvoProgram.Instance;

            string[] home = program.Started();

            Assert.Equal(new string[0], program.Unexpected());
            Assert.Equal(new[] { EvdEvoProgram.Plugin, "CommissioningEvdEvo.HomePage.HomePageDocument", "True" }, home);
        }

        [Fact]
        public void HomeReadsTheDevicesFirmwareThroughRs485()
        {
            EvdEvoProgram program = EvdEvoProgram.Instance;

            string[] home = program.HomeFromRs485(new[] { "COM3", "COM1" }, "COM1", 1);

            Assert.Equal(new string[0], program.Unexpected());
            Assert.Equal(new[] { "Rs485", "Current Firmware template: 1.2 (latest)", "V.12 " }, home);
        }

        [Fact]
        public void CommissioningReadsAllThenWritesAnEditedValueAndReadsItBack()
        {
            EvdEvoProgram program = EvdEvoProgram.Instance;
            program.HomeFromRs485(new[] { "COM1" }, "COM1", 1);

            string[] job = program.CommissioningReadEditWriteReadBack("SH_SET", "12.5");

            Assert.Equal(new string[0], program.Unexpected());
            Assert.Equal(new[] { "True", "On line", VariableData.WriteStatusOption.Modified.ToString(), "12.5", "12.5" }, job);
        }

        [Fact]
        public void ChoosingTlanKeepsTheAddressGivenForRs485()
        {
            EvdEvoProgram program = EvdEvoProgram.Instance;

            string[] home = program.HomeFromTlan("COM2", 5);

            Assert.Equal(new string[0], program.Unexpected());
            Assert.Equal(new[] { "TLAN", "Current Firmware template: 1.2 (device) (latest)", "5" }, home);
        }

        [Fact]
        public void UploadWritesAModelFilesValuesToTheDeviceThroughRs485()
        {
            EvdEvoProgram program = EvdEvoProgram.Instance;
            string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "EVD0S_R12-" + System.Guid.NewGuid().ToString("N") + ".hex");
            string template = System.IO.File.ReadAllText(System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, EvdEvoProgram.Plugin, "TXT", "TXT_32", "EVD0S_R12.hex"));
            // The device's own address, and a superheat set point of 7.7 K.
            System.IO.File.WriteAllText(file, template.Replace("8192=198", "8192=1").Replace("8196=110", "8196=77"));

            string[] upload = program.UploadToRs485(file, "COM1", 1, 4);

            Assert.Equal(new string[0], program.Unexpected());
            Assert.Equal(new[] { "Uploading process completed successfully.", "77" }, upload);
        }

        [Fact]
        public void AWorkspaceWithoutTheToolsOwnEntriesOpens()
        {
            EvdEvoProgram program = EvdEvoProgram.Instance;
            string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "evdevo-" + System.Guid.NewGuid().ToString("N") + ".2cw");
            System.IO.File.Copy(System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, EvdEvoProgram.Plugin, "2CF", "evdevo_12_172.2cd"), file);

            string[] opened = program.OpenWorkspace(file);

            Assert.Equal(new string[0], program.Unexpected());
            Assert.Equal(System.IO.Path.GetFileName(file), opened[0]);
            Assert.Contains("Low superheat, R404A", opened[1]);
        }
    }
}
