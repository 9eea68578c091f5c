/*
 * Writes four bit-packed variables into a .dev image with DevManager.ToDEVFile, checks the packed
 * bytes at fixed offsets, and reads them back with FromDEVFile into a zeroed set. Each run uses
 * its own temporary folder, which is removed in the finally block even when an assertion fails.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CommissioningCommon;
using Xunit;

namespace Tests.Commissioning
{
    public class DevFileTests
    {
        private const int BASE = 0x24C242; // pco1 parameters

        /// <summary>
        /// A and B are 3-bit fields sharing the byte at BASE, C is a full signed 16-bit word at
        /// BASE+2, and D is a 4-bit field at bit 4 of the word at BASE+4. The same layout serves
        /// both for writing and for reading back.
        /// </summary>
        private static Dictionary<string, VariableData> Vars(int a, int b, int c, int d)
        {
            var list = new Dictionary<string, VariableData>();
            void Add(string name, int addr, int dim, int len, int bit, bool signed, int value)
            {
                var v = new VariableData { Name = name, Address = addr, Dimension = dim, Length = len, BitPosition = bit, Signed = signed };
                v.WriteValue = value;
                list.Add(name, v);
            }
            Add("A", BASE, 8, 3, 2, false, a);
            Add("B", BASE, 8, 3, 5, false, b);
            Add("C", BASE + 2, 16, 16, 0, true, c);
            Add("D", BASE + 4, 16, 4, 4, false, d);
            return list;
        }

        [Fact]
        public void ValuesGoIntoTheirBitsOfTheImageAndComeBack()
        {
            string folder = Path.Combine(Path.GetTempPath(), "devfile-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string file = Path.Combine(folder, "cc_devfile_test.dev");
            try
            {
                var dev = new DevManager();
                Assert.True(dev.ToDEVFile("pco1", Vars(5, 6, -300, 9), file, true));

                // Worked bytes: A=5 is 101 and B=6 is 110, so the byte is 00101110 = 0x2E. -300 in
                // 16-bit two's complement is 65236 = 0xFED4, high byte first. D=9 is 1001 in bits
                // 4..7 of its word's first byte, giving 0x09.
                byte[] image = File.ReadAllBytes(file);
                // A (bits 2..4 from the MSB) and B (bits 5..7) share the first byte: 101 110.
                Assert.Equal(0x2E, image[18]);
                // C is big-endian -300; D sits in bits 4..7 of its word.
                Assert.Equal(new byte[] { 0xFE, 0xD4, 0x09, 0x00 }, new[] { image[20], image[21], image[22], image[23] });

                // Reading into values of zero ensures that any value checked below can only have
                // come from the file.
                var read = Vars(0, 0, 0, 0);
                Assert.True(dev.FromDEVFile("pco1", read, file, true));
                Assert.Equal(new[] { 5, 6, -300, 9 }, new[] { read["A"].WriteValue, read["B"].WriteValue, read["C"].WriteValue, read["D"].WriteValue });
                Assert.Equal(VariableData.WriteStatusOption.Modified, read["C"].WriteStatus);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
