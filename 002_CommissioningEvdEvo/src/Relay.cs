/*
 * Converts a relay state between an integer and a per-bit array, least significant bit first, and
 * formats the set bits as 1-based relay numbers for display. Both constructors leave value, nrBit
 * and bitField describing the same state.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;

namespace CommissioningEvdEvo
{
	namespace Common
	{
        
        public class Relay
        {

            /// <summary>
            /// bitField[i] holds bit i of value; the array constructor keeps the caller's array
            /// itself.
            /// </summary>
            int[] bitField;
            int nrBit;
            int value;

            public Relay(int value, int nrBit)
            {
                this.value = value;
                this.nrBit = nrBit;
                bitField = GetBitField(value, nrBit);

            }

            public Relay(int[] bitField) 
            {
                this.value = GetValue(bitField);
                this.nrBit = bitField.Length;
                this.bitField = bitField;

            }

            /// <summary>
            /// For value 5, nrBit 3 and prefix Relay the result is "Relay 1,Relay 3 5(0x5)".
            /// </summary>
            public string GetLongText(string releTrans) 
            {
                List<string> l = new List<string>();

                for (int i = 0; i < nrBit; i++)
                {
                    if (bitField[i] == 1)
                        l.Add(releTrans + " " + (i + 1));
                }

                return string.Join(",", l.ToArray()) + " " + value + "(0x" + value.ToString("X") + ")";
            }

            /// <summary>
            /// Lists set positions as 1-based numbers, e.g. "1,3"; returns "-" when no bit is set.
            /// </summary>
            public string GetShortText() 
            {
                List<string> l = new List<string>();

                for (int i = 0; i < nrBit; i++)
                {
                    if (bitField[i] == 1)
                        l.Add((i + 1).ToString());
                }

                if (l.Count == 0)
                    l.Add("-");
                return string.Join(",", l.ToArray());
            }



            /// <summary>
            /// Keeps only the lowest nrBit bits, e.g. value 13 (binary 1101) with nrBit 3 gives
            /// [1,0,1].
            /// </summary>
            public static int[] GetBitField(int value, int nrBit) {

                int[] ret = new int[nrBit];

                for (int i = 0; i < nrBit; i++) {
                    ret[i] = (value >> i) % 2;
                }

                return ret;
            }

            /// <summary>
            /// Adds each entry times 2^i, e.g. [1,0,1] gives 1 + 4 = 5.
            /// </summary>
            public static int GetValue(int[] bitField) {
                int ret = 0;

                for (int i = 0; i < bitField.Length; i++) {
                    ret += bitField[i] * (int)Math.Pow(2, i);
                }

                return ret;
            }
        }


    }

}
