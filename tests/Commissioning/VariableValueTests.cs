/*
 * Checks that GenericValue converts between raw cell bits and signed integers, and that the analog
 * edit dialog shows an integer with the decimals of its view format and writes the integer back.
 */
using System.Globalization;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CommissioningCommon;
using Xunit;

namespace Tests.Commissioning
{
    public class VariableValueTests
    {
        [Fact]
        public void RawValueBecomesSignedValueAndBack()
        {
            var v = new VariableData { Length = 8, Signed = true };

            // 0xFE in an 8-bit signed cell is -2.
            Assert.Equal(-2, GenericValue.ToInt(0xFE, v));

            // -125 goes back to the device in 8 bits.
            Assert.Equal(0x83u, GenericValue.ToUInt(-125, v));

            // Unsigned, the same raw bits are 254.
            v.Signed = false;
            Assert.Equal(254, GenericValue.ToInt(0xFE, v));
        }

        [Fact]
        public void EditDialogShowsDecimalsAndWritesTheIntegerBack()
        {
            var saved = Thread.CurrentThread.CurrentCulture;
            // Invariant culture pins the decimal separator to a dot, so the text checks pass on
            // any machine; the finally block restores the thread's culture.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                var v = new VariableData { Name = "St", Length = 16, Signed = true, Min = -500, Max = 500, ViewFormat = "0.0" };
                v.WriteValue = 123;
                using (var edit = new VarEditAnalogic())
                {
                    edit.Variable = v;
                    // With ViewFormat "0.0", the stored 123 is shown as 12.3, with one implied
                    // decimal.
                    Assert.Equal("12.3", Control<TextBox>(edit, "txtVal").Text);

                    Control<NumericUpDown>(edit, "nudVal").Value = -4.5m;
                    // -4.5 entered in the spinner becomes the integer -45, and the text box
                    // follows.
                    Assert.Equal(-45, edit.Value);
                    Assert.Equal("-4.5", Control<TextBox>(edit, "txtVal").Text);
                }
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = saved;
            }
        }

        private static T Control<T>(object form, string name)
        {
            // The fields are looked up on VarEditInteger, so the form must be of that type or
            // derive from it, as VarEditAnalogic does here.
            return (T)typeof(VarEditInteger).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
        }
    }
}
