/*
 * Checks the number helpers. ConvertNumber runs under an Italian culture, whose decimal separator
 * is a comma, and must read both comma and point text while always writing invariant text with a
 * point. InvariantDecimalFormatter converts numbers to invariant text and back. FlagSupport and
 * UintFlagSupport read and write single bits, masks and multi-bit segments.
 */
using System.Globalization;
using System.Threading;
using ObjectStore.util;
using Xunit;

namespace Tests.ObjectStore
{
    public class UtilTests
    {
        [Fact]
        public void ConvertNumberReadsCommaOrPointAndWritesInvariant()
        {
            // The culture is per thread, so it is saved and restored in finally to keep other
            // tests unaffected.
            var saved = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("it-IT");
            try
            {
                Assert.Equal(1.5m, ConvertNumber.ToDecimal("1,5"));
                Assert.Equal(-2.25, ConvertNumber.ToDouble("-2.25"));
                Assert.Equal(1000f, ConvertNumber.ToFloat("1e3"));
                // Text that is not a number gives 0 and does not throw.
                Assert.Equal(0m, ConvertNumber.ToDecimal("abc"));
                Assert.Equal("12.5", ConvertNumber.FromDecimal(12.5m));
                Assert.Equal("0.25", ConvertNumber.FromDouble(0.25));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = saved;
            }
        }

        [Fact]
        public void InvariantFormatterConvertsNumbersToInvariantText()
        {
            Assert.Equal("3.75", InvariantDecimalFormatter.ParseNumberToInvariantString(3.75m));
            // A null number gives an empty string.
            Assert.Equal(string.Empty, InvariantDecimalFormatter.ParseNumberToInvariantString(null));
            decimal d;
            Assert.True(InvariantDecimalFormatter.TryParseDecimalInvariantToCurrent("-4.5", out d));
            Assert.Equal(-4.5m, d);
            Assert.False(InvariantDecimalFormatter.TryParseDecimalInvariantToCurrent("x", out d));
        }

        [Fact]
        public void FlagSupportReadsAndWritesBitSegments()
        {
            var f = new FlagSupport();
            // Three bits starting at bit 4 cover bits 4 to 6: binary 111 shifted left 4 is 0x70.
            Assert.Equal(0x70, FlagSupport.GetMask(4, 3));
            // 9 is binary 1001, and only its low three bits 001 fit the segment, so the segment
            // reads 1 and Flags becomes 0x10.
            f.SetSegment(4, 3, 9);
            Assert.Equal(1, f.GetSegment(4, 3));
            Assert.Equal(0x10, f.Flags);
            f.SetBit(0, true);
            Assert.True(f.GetBit(0));
            // With bits 0 and 4 both set (Flags 0x11), GetFlag(0x11) is true. SetFlag(0x11, false)
            // then clears both, leaving 0.
            Assert.True(f.GetFlag(0x11));
            f.SetFlag(0x11, false);
            Assert.Equal(0, f.Flags);

            // 0x80000001 has only bit 31 and bit 0 set.
            var u = new UintFlagSupport(0x80000001u);
            Assert.True(u.GetBit(31));
            Assert.True(u.GetBit(0));
            Assert.False(u.GetBit(1));
        }
    }
}
