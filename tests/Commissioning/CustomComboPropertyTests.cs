/*
 * Checks that a CustomComboProperty added to ClControlItem_PropertyGrid shows up in a hosted
 * PropertyGrid as a drop-down. The drop-down starts on its initial text, offers only its three
 * listed values, and after a choice is made through the grid's own converter it hands back a
 * CustomComboProperty carrying that text. The form must be shown before the property is added so
 * that the grid has a selected item to search from.
 */
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using CommissioningCommon;
using GUIEngine.WorkBench.ControlContainer;
using Xunit;

namespace Tests.Commissioning
{
    public class CustomComboPropertyTests
    {
        [Fact]
        public void ThePortIsChosenFromItsListInThePropertyGrid()
        {
            ClControlItem_PropertyGrid grid = new ClControlItem_PropertyGrid("Props", "Props", "Test", 1);
            using (Form form = new Form())
            {
                PropertyGrid pg = (PropertyGrid)grid.Control;
                form.Controls.Add(pg);
                form.Show();
                grid.AddCustomProperty("Communication", "PORTRS485", "Port RS485", new CustomComboProperty("COM1", new[] { "COM1", "COM2", "Wizard" }), "", false, true);
                // The new property is found among the siblings of the selected item, that is,
                // inside the selected item's category, by its display label rather than by its
                // key.
                GridItem port = pg.SelectedGridItem.Parent.GridItems.Cast<GridItem>().First(g => g.Label == "Port RS485");
                // The grid item is passed as the descriptor context that the converter's
                // standard-value and conversion methods take.
                System.ComponentModel.ITypeDescriptorContext context = (System.ComponentModel.ITypeDescriptorContext)port;
                System.ComponentModel.TypeConverter converter = port.PropertyDescriptor.Converter;

                Assert.Equal("COM1", port.Value.ToString());
                // Exclusive means the grid lets the user pick only from the list and never type
                // free text.
                Assert.True(converter.GetStandardValuesExclusive(context));
                Assert.Equal(new[] { "COM1", "COM2", "Wizard" }, converter.GetStandardValues(context).Cast<object>().Select(v => v.ToString()));

                // The text chosen in the drop-down comes back as the plug-ins read it.
                port.PropertyDescriptor.SetValue(pg.SelectedObject, converter.ConvertFrom(context, CultureInfo.InvariantCulture, "COM2"));
                CustomComboProperty chosen = (CustomComboProperty)grid.GetPropertyValue("PORTRS485");
                Assert.Equal("COM2", chosen.ToString());
                // Choosing COM2 neither adds an entry to the list nor drops one: it still holds
                // three values.
                Assert.Equal(3, converter.GetStandardValues(context).Count);
            }
        }
    }
}
