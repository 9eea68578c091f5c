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
    }
}
