using System.Linq;
using System.Windows.Forms;

using CommissioningCommon;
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
    

        private static HomePageDocument Home
        {
            get
            {
                TabbedGroups tabs = (TabbedGroups)WorkBench.DocumentContainer.MDIManagerControl;
                return tabs.TabPages.Cast<TabPage>().SelectMany(t => t.Controls.OfType<HomePageDocument>()).Single();
            }
        }

        private static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true)[0];
        }

        [Fact]
        public void HomeWithTheKeyAsSourceReadsTheDevicesFirmwareAndHardware()
        {
            StartedProgram.MenuItem(global::Starter.StarterHost.ITEM_EXTENSION_PREFIX + "CommissioningPJEZ").PerformClick();
            Config.ConfigStore.CommunicationPortKey = "COM1";

            Find<RadioButton>(Home, "radDirectKey").PerformClick();
            Application.DoEvents();

            Assert.Equal(Config.Store.DataSourceOption.Key, Config.ConfigStore.DataSource);
            Assert.Equal("Current Firmware template: 1.2 (key) (latest)", Find<Label>(Home, "lblFW").Text);
        }
    
        [Fact]
        public void CommissioningReadsAllSetsFromTheKey()
        {
            HomeWithTheKeyAsSourceReadsTheDevicesFirmwareAndHardware();
            ToolStrip toolbar = (ToolStrip)WorkBench.MenuContainer.Search("CommissioningPJEZ.ToolBar1").Component;

            // The key is blank: the user reads it, and takes each value the program proposes for
            // what is out of range.
            Answer(() => toolbar.Items["CommissioningPJEZ.ID_MOD_COMMISSIONING"].PerformClick(), "Yes", "Ok");

            VariableData setPoint = StartedProgram.Plugin<PJEZPlugin>("CommissioningPJEZ").VarManager.GetVarData("ST");
            Assert.False(Config.ConfigStore.NeedReadAll);
            Assert.Equal(VariableData.ReadStatusOption.Read, setPoint.ReadStatus);
        }

        /// <summary>
        /// Runs the action; the user answers each question it asks (a window with one of those
        /// buttons) with that button.
        /// </summary>
        private static void Answer(System.Action action, params string[] buttons)
        {
            System.EventHandler answer = delegate
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f != StartedProgram.Host.MainForm && f.Visible).ToList())
                    foreach (Button b in form.Controls.OfType<Button>().Where(b => buttons.Contains(b.Text)).ToList())
                        b.PerformClick();
            };
            Application.Idle += answer;
            try
            {
                action();
                Application.DoEvents();
            }
            finally
            {
                Application.Idle -= answer;
            }
        }
    }
}
