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
        public void RawValueBecomesShownValueAndBack()
        {
            var v = new VariableData { Length = 8, Signed = true, ViewFormat = "0.0" };

            // 0xFE in an 8-bit signed cell is -2; shown with one decimal it is -0.2.
            int value = GenericValue.ToInt(0xFE, v);
            Assert.Equal(-2, value);
            Assert.Equal(1, v.Decimals);
            Assert.Equal(-0.2m, Util.Int2Dec(value, v.Decimals));

            // The edited -12.5 goes back as -125, sent to the device in 8 bits.
            int edited = Util.Dec2Int(-12.5m, v.Decimals);
            Assert.Equal(-125, edited);
            Assert.Equal(0x83u, GenericValue.ToUInt(edited, v));

            // Unsigned, the same raw bits are 254.
            v.Signed = false;
            Assert.Equal(254, GenericValue.ToInt(0xFE, v));
        }

        [Fact]
        public void EditDialogShowsDecimalsAndWritesTheIntegerBack()
        {
            var saved = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                var v = new VariableData { Name = "St", Length = 16, Signed = true, Min = -500, Max = 500, ViewFormat = "0.0" };
                v.WriteValue = 123;
                using (var edit = new VarEditAnalogic())
                {
                    edit.Variable = v;
                    Assert.Equal("12.3", Control<TextBox>(edit, "txtVal").Text);

                    Control<NumericUpDown>(edit, "nudVal").Value = -4.5m;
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
            return (T)typeof(VarEditInteger).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
        }
    }
}
