using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

using CommissioningCommon;
using CommissioningEvdEvo;
using CommissioningEvdEvo.HomePage;
using GUIEngine.WorkBench.ControlContainer;
using GUIEngine.WorkBench.DocumentContainer;
using static CommissioningEvdEvo.Config;

namespace Tests.EvdEvo
{
    /// <summary>The jobs the tests run in the started program's domain.</summary>
    public partial class EvdEvoProgram
    {
        private EvdEvoPlugin EvdEvo
        {
            get { return (EvdEvoPlugin)host.PluginManager.AvailablePlugins[Plugin].Instance; }
        }

        /// <summary>The foreground context, and the Home page's type and visibility.</summary>
        public string[] Home()
        {
            host.GUIEngine.WorkBench.Show(Plugin);
            Application.DoEvents();
            IDocumentItem home = host.GUIEngine.WorkBench.DocumentContainer.Search(Plugin + ".Home");
            return new[] { host.GUIEngine.WorkBench.ForegroundContext, home == null ? "" : home.Document.GetType().FullName, home == null ? "" : ((Control)home.Document).Visible.ToString() };
        }

        private HomePageDocument HomePage
        {
            get { return (HomePageDocument)host.GUIEngine.WorkBench.DocumentContainer.Search(Plugin + ".Home").Document; }
        }

        /// <summary>
        /// The user gives the serial port of the RS485 line in the property grid (the machine's
        /// ports: portNames), then chooses RS485 as the source on Home: the device's firmware and
        /// hardware are read. The source, the firmware text Home shows, and the status bar's.
        /// </summary>
        public string[] HomeFromRs485(string[] portNames, string port)
        {
            ComPortUtility.COM_Port_Utility.PortNames = () => portNames;
            ChangeProperty(EvdEvoPlugin.PROPPORTRS485, new CustomComboProperty(port, ConfigStore.GetCOMPorts()));
            Find<RadioButton>(HomePage, "radDirectRs485").PerformClick();
            Application.DoEvents();
            return new[] { ConfigStore.DataSource.ToString(), Find<Label>(HomePage, "lblFW").Text, StatusText(Plugin + ".FW") };
        }

        private string StatusText(string name)
        {
            StatusStrip strip = (StatusStrip)((IControlItem_StatusStrip)host.GUIEngine.WorkBench.ControlContainer.Search("GLOBAL.StatusStrip1")).StatusStripControl;
            return strip.Items[name].Text;
        }

        /// <summary>
        /// A property of the plug-in's property grid changed as the user does: the grid's value,
        /// then its change event.
        /// </summary>
        private void ChangeProperty(string name, object value)
        {
            PropertyGrid grid = (PropertyGrid)((ClControlItem)host.GUIEngine.WorkBench.ControlContainer.Search(Plugin + ".PropertyConnection")).Control;
            GridItem root = grid.SelectedGridItem;
            while (root.Parent != null)
                root = root.Parent;
            GridItem item = Items(root).First(g => g.PropertyDescriptor != null && g.PropertyDescriptor.Name == name);
            object old = item.Value;
            item.PropertyDescriptor.SetValue(grid.SelectedObject, value);
            typeof(PropertyGrid).GetMethod("OnPropertyValueChanged", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(grid, new object[] { new PropertyValueChangedEventArgs(item, old) });
            Application.DoEvents();
        }

        private static IEnumerable<GridItem> Items(GridItem parent)
        {
            foreach (GridItem item in parent.GridItems)
            {
                yield return item;
                foreach (GridItem child in Items(item))
                    yield return child;
            }
        }
    }
}
