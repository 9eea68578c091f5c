/*
 * Answers per-bit queries on a 32-bit flag word; zero flags or indices outside 0..31 read false.
 */
using System;
using System.Text;
using System.Collections;

namespace ObjectStore.util
{
    public class UintFlagSupport
    {
        private BitArray bitArray = null;
        
        public UintFlagSupport(uint pFlags)
        {
            if (pFlags == 0)
                return;

            // On little-endian hosts index 0 is the lowest bit: flags 5 set indices 0 and 2.
            bitArray = new BitArray(BitConverter.GetBytes(pFlags));
        }


        public bool GetBit(int index)
        {
            if (bitArray == null)
                return false;

            if (index >= 0 && index < 32)
            {
                return bitArray.Get(index);
            }

            return false;
        }
    }
}
