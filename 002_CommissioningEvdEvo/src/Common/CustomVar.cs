/*
 * Turns an integer into a window of bit flags and names the set flags with the matching entries of
 * descr. The first constructor takes the flags from value, starting at bit startBit. The second
 * takes value from given flags, where index 0 is worth 1 and startBit is not applied. Both text
 * methods read only the first nrBit flags, and descr must have at least that many entries.
 */
using System;
using System.Collections.Generic;


namespace CommissioningEvdEvo.Common
{
    public class CustomVar
    {
        private int value;
        private int[] bitField;
        private int nrBit;
        private int startBit;
        private string[] descr;

        public CustomVar(int value, int nrBit, int startBit, string[] descr)
        {
            this.value = value;
            this.nrBit = nrBit;
            this.startBit = startBit;
            this.descr = descr;
            this.bitField = GetBitField(value, nrBit, startBit);
        }

        public CustomVar(int[] bitField, int startBit, string[] descr)
        {
            this.value = GetValue(bitField);
            this.nrBit = bitField.Length;
            this.startBit = startBit;
            this.descr = descr;
            this.bitField = bitField;
        }

        public string GetLongText()
        {
            List<String> selected = new List<String>();
            for (int i = 0; i < nrBit; i++)
            {
                if (bitField[i] == 1)
                    selected.Add(this.descr[i]);
            }
            // Example: with descr {"A","B"} and both flags set, value 12 prints "A,B 12(0xC)".
            // With no flag set, the text starts with a space.
            return string.Join(",", selected.ToArray()) + " " + value + "(0x" + value.ToString("X") + ")";
        }

        public string GetShortText()
        {
            List<String> selected = new List<String>();
            for (int i = 0; i < nrBit; i++)
            {
                if (bitField[i] == 1)
                    selected.Add(this.descr[i]);
            }
            // A "-" placeholder stands in when no flag is set, so the short text is never empty.
            if (selected.Count == 0)
                selected.Add("-");
            return string.Join(",", selected.ToArray());
        }

        public static int[] GetBitField(int value, int nrBit, int startBit)
        {
            // The array is nrBit + startBit long, but only the first nrBit slots are filled.
            // Example: value 12, nrBit 2, startBit 2 gives {1,1,0,0}, since (12>>2)%2 = 1 and
            // (12>>3)%2 = 1.
            int[] field = new int[nrBit + startBit];
            for (int i = 0; i < nrBit; i++)
            {
                field[i] = (value >> (i + startBit)) % 2;
            }
            return field;
        }

        public static int GetValue(int[] bitField)
        {
            int val = 0;
            for (int i = 0; i < bitField.Length; i++)
            {
                // Weights are 2^i from index 0. For example, {0,1,1} gives 6, whatever startBit
                // the instance holds.
                val += bitField[i] * (int)Math.Pow(2, i);
            }
            return val;
        }
    }
}
