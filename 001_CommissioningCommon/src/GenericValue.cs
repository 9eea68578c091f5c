using System;

namespace CommissioningCommon
{
    /// <summary>
    /// The 32 bits of a variable's value: an integer value as its 32-bit two's complement, a
    /// 32-bit float as its IEEE bits. The static ToInt/ToUInt convert between the driver's raw
    /// value (the low Length bits) and the signed value the program shows and edits.
    /// </summary>
    public class GenericValue
    {
        private uint bits;

        /// <summary>The raw 32 bits.</summary>
        public uint GetBits()
        {
            return bits;
        }

        /// <summary>Replaces the raw 32 bits (a DWORD cell read from an image file).</summary>
        public void InjectBits(uint value)
        {
            bits = value;
        }

        /// <summary>The value as an integer.</summary>
        public int GetInt32(VariableData var)
        {
            return (int)bits;
        }

        /// <summary>Stores an integer value.</summary>
        public void SetInt32(int value, VariableData var)
        {
            bits = (uint)value;
        }

        /// <summary>The value the variable holds, as the VarManagers pass it to VarToShow.</summary>
        public int GetValue(VariableData var)
        {
            return GetInt32(var);
        }

        /// <summary>
        /// The signed value of a raw value read from the device: the low Length bits, sign-extended
        /// when the variable is signed.
        /// </summary>
        public static int ToInt(uint raw, VariableData var)
        {
            int len = var.Length;
            if (len <= 0 || len >= 32)
            {
                return (int)raw;
            }
            uint mask = (1u << len) - 1;
            uint value = raw & mask;
            if (var.Signed && (value & (1u << (len - 1))) != 0)
            {
                value |= ~mask;
            }
            return (int)value;
        }

        /// <summary>The raw value to send to the device: the value cut to the variable's Length bits.</summary>
        public static uint ToUInt(int value, VariableData var)
        {
            int len = var.Length;
            if (len <= 0 || len >= 32)
            {
                return (uint)value;
            }
            return (uint)value & ((1u << len) - 1);
        }
    }
}
