using System.Linq;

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
            Assert.Equal(Config.Store.DataOption.Model, Config.ConfigStore.DataSource);
            Assert.Equal(Config.Store.file2xxStatus.Valid, Config.ConfigStore.File2CFStatus);
            Assert.Equal(Config.Store.file2xxStatus.Valid, Config.ConfigStore.File2CDStatus);
            Assert.EndsWith("ir33_23_147.2cf", Config.ConfigStore.File2CFPath);
        }
    }
}
