using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Plugin;
using Xunit;

namespace Tests.Plugin
{
    [Collection("Plugin")]
    public class PluginManagerTests
    {
        private static string Reference(string name, string type, string version)
        {
            return "<Reference Name=\"" + name + "\" Type=\"" + type + "\" Version=\"" + version + "\"/>";
        }

        private static string Sections(string actions)
        {
            return "<ApplicationData><DefaultBusinessEngine value=\"ObvaZoBE\"/><NotifyActions>" + actions + "</NotifyActions></ApplicationData>"
                + "<IDEComponents/><dictionary type=\"EXTERNAL\" file=\"missing.xml\"/>";
        }

        [Fact]
        public void ManagerLoadsPluginFromManifestRunsItsLifeCycleAndRefusesMissingDependency()
        {
            using (ManifestFolder folder = new ManifestFolder())
            {
                folder.AddPlugin("LoadA", Reference("ObvaZoBE", "BusinessEngine", "1.0.0.0"), Sections(string.Empty));
                folder.AddPlugin("LoadB", Reference("ObvaZoBE", "BusinessEngine", "2.0.0.0"), Sections(string.Empty));
                folder.AddPlugin("LoadC", Reference("LoadB", "Plugin", "0.0.0.0"), Sections(string.Empty));
                PluginManager manager = new PluginManager(null);
                manager.LoadPlugins(folder.Path);

                // LoadB needs a newer engine than the one there, and LoadC needs LoadB.
                Assert.Equal(new[] { "LoadA" }, manager.AvailablePlugins.Keys.ToArray());
                Assert.Null(manager.GetPlugin("LoadB"));
                Assert.Null(manager.GetPlugin("LoadC"));

                TestPlugin plugin = (TestPlugin)manager.GetPlugin("LoadA");
                Assert.Same(manager, plugin.PluginManager);
                Assert.Equal("LoadA", plugin.Name);
                Assert.Equal("LoadA", plugin.PluginManifest.Name);
                Assert.True(plugin.JustStart);
                Assert.True(plugin.PluginManifest.IsStarted);
                Assert.Equal(new[] { "Initialize ObvaZoBE", "EventSubscription" }, plugin.Calls);
            }
        }

        [Fact]
        public void NotifyRunsAnActionOfEachExectype()
        {
            using (ManifestFolder folder = new ManifestFolder())
            {
                string lib = typeof(TestExecutionClass).Assembly.Location;
                folder.AddPlugin("NotifyA", string.Empty, Sections(
                    "<action actid=\"M\" exectype=\"METHOD\" method=\"RunMethod\"/>"
                    + "<action actid=\"X\" exectype=\"EXTERNAL\" class=\"Tests.Plugin.TestExecutionClass\" lib=\"" + lib + "\"/>"
                    + "<action actid=\"F\" exectype=\"OTHERPLUGIN\" targetPI=\"NotifyB\"/>"));
                folder.AddPlugin("NotifyB", string.Empty, Sections("<action actid=\"F\" exectype=\"METHOD\" method=\"RunMethod\"/>"));
                PluginManager manager = new PluginManager(null);
                manager.LoadPlugins(folder.Path);
                TestPlugin a = (TestPlugin)manager.GetPlugin("NotifyA");
                TestPlugin b = (TestPlugin)manager.GetPlugin("NotifyB");
                List<string> notified = new List<string>();
                a.AfterNotify += delegate(string sAction, ObjectStore.state.IManagedDocument oDocument, object oData) { notified.Add(sAction); };

                a.Notify(null, new Hashtable { { "ACTION", "M" } });
                Assert.Equal("METHOD M", a.Calls.Last());

                TestExecutionClass.Calls.Clear();
                a.Notify(null, new Hashtable { { "ACTION", "X" } });
                Assert.Equal(new[] { "X NotifyA" }, TestExecutionClass.Calls);

                a.Notify(null, new Hashtable { { "ACTION", "F" }, { "TargetPluginName", "NotifyB" } });
                Assert.Equal("METHOD F", b.Calls.Last());
                Assert.Equal(new[] { "M", "X", "F" }, notified);
            }
        }
    }
}
