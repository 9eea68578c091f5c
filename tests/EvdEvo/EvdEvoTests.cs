using Xunit;

namespace Tests.EvdEvo
{
    public class EvdEvoTests
    {
        [Fact]
        public void TheStartLoadsThePluginFromItsManifestAndShowsItsHomePage()
        {
            EvdEvoProgram program = EvdEvoProgram.Instance;

            string[] home = program.Home();

            Assert.Equal(new string[0], program.Unexpected());
            Assert.Equal(new[] { EvdEvoProgram.Plugin, "CommissioningEvdEvo.HomePage.HomePageDocument", "True" }, home);
        }

        [Fact]
        public void HomeReadsTheDevicesFirmwareThroughRs485()
        {
            EvdEvoProgram program = EvdEvoProgram.Instance;

            string[] home = program.HomeFromRs485(new[] { "COM3", "COM1" }, "COM1");

            Assert.Equal(new string[0], program.Unexpected());
            Assert.Equal(new[] { "Rs485", "Current Firmware template: 1.2 (latest)", "V.12 " }, home);
        }
    }
}
