/*
 * Checks the shared PlugInSelector: once initialised with names, images and plug-in identifiers,
 * the first Choose shows the window, and the handler clicks the pJ Easy button. A later Choose
 * returns the same identifier without showing the window again, as the single-handled-window count
 * confirms.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CommissioningCommon;
using Xunit;

namespace Tests.Commissioning
{
    public class PlugInSelectorTests
    {
        [Fact]
        public void EveryPlugInGetsTheOneChoiceTheUserMade()
        {
            // The selector is a single shared instance, so the test expects it not to have been
            // initialised earlier in the run.
            PlugInSelector selector = PlugInSelector.pluginSelectorInstance;
            Assert.False(selector.Initialized);
            selector.Init(new[] { "EVD evolution", "pJ Easy" }, new Image[] { new Bitmap(16, 16), new Bitmap(16, 16) },
                new[] { "CommissioningEvdEvo", "CommissioningPJEZ" }, "Select device to work with");
            Assert.True(selector.Initialized);
            // The handler finds the button labelled pJ Easy in the selector's only FlowLayoutPanel
            // and clicks it.
            using (ShownDialogs<PlugInSelector> user = new ShownDialogs<PlugInSelector>(f =>
                f.Controls.OfType<FlowLayoutPanel>().Single().Controls.OfType<Button>().Single(b => b.Text == "pJ Easy").PerformClick()))
            {
                // Each loaded plug-in asks; only the first question reaches the user.
                Assert.Equal("CommissioningPJEZ", PlugInSelector.pluginSelectorInstance.Choose());
                Assert.Equal("CommissioningPJEZ", PlugInSelector.pluginSelectorInstance.Choose());
                Assert.Equal(1, user.Count);
            }
        }
    }
}
