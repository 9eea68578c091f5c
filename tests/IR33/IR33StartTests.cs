using System.Linq;
using System.Windows.Forms;

using CommissioningIR33;
using CommissioningIR33.HomePage;
using GUIEngine.WorkBench;
using Starter;
using Xunit;

// In the started program's namespace: its collection runs after the others and before StartTests,
// whose last test closes the program.
namespace Tests.Starter.IR33
{
    /// <summary>
    /// The IR33 plug-in (003) as the program's start loads it from its manifest beside the program.
    /// </summary>
    public class IR33StartTests
    {
        private static IWorkBench WorkBench
        {
            get { return StartedProgram.Host.GUIEngine.WorkBench; }
        }

        private static HomePageDocument Home
        {
            get { return (HomePageDocument)WorkBench.DocumentContainer.Search("CommissioningIR33.Home").Document; }
        }

        private static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// The programming key plugged in: 003's 2CF names its sets' addresses (NR_BANKS at 4108 of
        /// each key set, the highest set in use).
        /// </summary>
        private static void KeyWithBanks(int banks)
        {
            IDriver.IDriver key = new DriverIR33.Driver();
            Assert.Equal(0, key.Set_Communication_Protocol(4));
            Assert.Equal(0, key.Connect_Device("COM5", "", 0, 0, 0, 0, 0));
            Assert.Equal(0, key.SetSourceType(1));
            Assert.Equal(0, key.Set_Current_ConfigSet(0));
            Assert.Equal(0, key.Set_Variable(4108, 16, 0, false, (uint)(banks - 1)));
            Assert.Equal(0, key.Flush_Variables());
            key.Disconnect_Device(0, false);
        }

        [Fact]
        public void TheStartLoadsThePluginFromItsManifestAndShowsItsHomePage()
        {
            StarterHost host = StartedProgram.Host;

            Assert.False(host.PluginManager.AvailablePlugins["CommissioningIR33"].InternalManifestFile.LoadingHasError);
            Assert.IsType<IR33Plugin>(host.PluginManager.AvailablePlugins["CommissioningIR33"].Instance);
            Assert.IsType<HomePageDocument>(WorkBench.DocumentContainer.Search("CommissioningIR33.Home").Document);
            Assert.Equal("CommissioningIR33", WorkBench.ForegroundContext);
            Assert.Contains(StartedProgram.ShownAtStart, s => s.StartsWith("WelcomeScreen"));
            Assert.Equal("Open 2CF...", StartedProgram.MenuItem("CommissioningIR33.ID_MAIN_OPEN_2CF").Text);
            // The model template is the first source: the latest firmware's 2CF and 2CD of the plug-in's folder.
            Assert.Equal(Config.Store.file2xxStatus.Valid, Config.ConfigStore.File2CFStatus);
            Assert.Equal(Config.Store.file2xxStatus.Valid, Config.ConfigStore.File2CDStatus);
            Assert.EndsWith("ir33_23_147.2cf", Config.ConfigStore.File2CFPath);
        }
    
        [Fact]
        public void HomeReadsTheKeysFirmwareAndBankCount()
        {
            StarterHost host = StartedProgram.Host;
            KeyWithBanks(3);
            Config.ConfigStore.CommunicationPortKey = "COM5";

            Find<RadioButton>(Home, "radKey").PerformClick();
            Application.DoEvents();

            Assert.Equal(Config.Store.DataOption.Key, Config.ConfigStore.DataSource);
            Assert.Equal("Current Firmware template: 2.3 (key) (latest)", Find<Label>(Home, "lblFW").Text);
            Assert.Equal(3, Config.ConfigStore.BanksNR);
            Assert.Equal(new[] { 0, 1, 2 }, Config.ConfigStore.Banks.Keys.ToArray());
        }
    }
}
