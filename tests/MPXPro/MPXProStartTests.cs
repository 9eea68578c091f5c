using System.Linq;
using System.Windows.Forms;

using CommissioningMPXPro;
using GUIEngine.WorkBench;
using GUIEngine.WorkBench.DocumentContainer;
using Starter;
using Xunit;

namespace Tests.Starter.MPXPro
{
    public class MPXProStartTests
    {
        private static IWorkBench WorkBench
        {
            get { return StartedProgram.Host.GUIEngine.WorkBench; }
        }

        [Fact]
        public void TheStartLoadsThePluginFromItsManifestAndShowsItsHomePage()
        {
            MPXProPlugin plugin = StartedProgram.Plugin<MPXProPlugin>(StartedProgram.MPXPro);

            Assert.NotNull(plugin);
            StartedProgram.MenuItem(StarterHost.ITEM_EXTENSION_PREFIX + StartedProgram.MPXPro).PerformClick();
            Application.DoEvents();
            Assert.Equal(StartedProgram.MPXPro, WorkBench.ForegroundContext);
            IDocumentItem home = WorkBench.DocumentContainer.Search(StartedProgram.MPXPro + ".Home");
            Assert.IsType<CommissioningMPXPro.HomePage.HomePageDocument>(home.Document);
            Assert.True(((Control)home.Document).Visible);
        }
    }
}
