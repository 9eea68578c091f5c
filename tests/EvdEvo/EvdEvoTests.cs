using System.Linq;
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
            // The device's own address, and a superheat set point of 7.7 K.
            string file = ModelFile("8192=1", "8196=77");

            string[] upload = program.UploadToRs485(file, "COM1", 1, 4);

            Assert.Equal(new string[0], program.Unexpected());
            Assert.Equal(new[] { "Uploading process completed successfully.", "77" }, upload);
        }

        [Fact]
        public void CommissioningWritesAModelsValuesToTheDeviceThroughRs485()
        {
            EvdEvoProgram program = EvdEvoProgram.Instance;
            // The device's own address, and a superheat set point of 8.8 K.
            string file = ModelFile("8192=1", "8196=88");

            string[] written = program.ModelWrittenToRs485(file, "COM1", 1, "SH_SET", 4);

            Assert.Equal(new string[0], program.Unexpected());
            Assert.Equal(new[] { VariableData.WriteStatusOption.NotWrittenForReadback.ToString(), "88" }, written);
        }

        /// <summary>A copy of the shipped model template with these cells changed (address=value).</summary>
        private static string ModelFile(params string[] cells)
        {
            string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "EVD0S_R12-" + System.Guid.NewGuid().ToString("N") + ".hex");
            string[] lines = System.IO.File.ReadAllLines(System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, EvdEvoProgram.Plugin, "TXT", "TXT_32", "EVD0S_R12.hex"));
            foreach (string cell in cells)
                lines = lines.Select(l => l.Split('=')[0] == cell.Split('=')[0] ? cell : l).ToArray();
            System.IO.File.WriteAllLines(file, lines);
            return file;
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
