using System.Linq;
using System.Windows.Forms;

using CommissioningPJEZ;
using CommissioningPJEZ.HomePage;
using Crownwood.DotNetMagic.Controls;
using GUIEngine.WorkBench;

using Xunit;

namespace Tests.Starter.PJEZ
{
    /// <summary>
    /// The PJEZ plug-in as the program's start loads it from its manifest beside the program.
    /// </summary>
    public class PJEZStartTests
    {
        private static IWorkBench WorkBench
        {
            get { return StartedProgram.Host.GUIEngine.WorkBench; }
        }

        [Fact]
        public void TheStartLoadsThePluginAndShowsItsHomePage()
        {
            PJEZPlugin plugin = StartedProgram.Plugin<PJEZPlugin>("CommissioningPJEZ");

            Assert.NotNull(plugin);
            StartedProgram.MenuItem(global::Starter.StarterHost.ITEM_EXTENSION_PREFIX + "CommissioningPJEZ").PerformClick();
            Application.DoEvents();
            Assert.Equal("CommissioningPJEZ", WorkBench.ForegroundContext);
            TabbedGroups tabs = (TabbedGroups)WorkBench.DocumentContainer.MDIManagerControl;
            Assert.Contains(tabs.TabPages.Cast<TabPage>(), t => t.Controls.OfType<HomePageDocument>().Any());
        }
    }
}
