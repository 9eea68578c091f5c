using System;

namespace ObjectStore.util {
	/// <summary>
	/// This class provides support for manipulating a set of bit flags.  It 
	/// essentially wraps an 32-bit integer and provides methods for accessing 
	/// the individual bits.
	/// </summary>
	public struct FlagSupport {
		private int flags;
		
		/// <summary>
		/// The equals operator.
		/// </summary>
		public static bool operator == (FlagSupport a, FlagSupport b) {
			return a.flags == b.flags;
		}

		/// <summary>
		/// The not-equals operator.
		/// </summary>
		public static bool operator != (FlagSupport a, FlagSupport b) {
			return !(a == b);
		}

		/// <summary>
		/// A convenience method - given a starting position and a length, 
		/// provides an appropriate bit mask to use.
		/// </summary>
		public static int GetMask (int position, int length) {
			// Example: position 4, length 3 gives 7 << 4 = 0x70. C# uses only the low five bits of
			// a shift count, so length 32 yields a mask of 0, not all ones.
			int result = (1 << length) - 1;
			return result << position;
		}
		
        /// <summary>
		/// An alias for the entire set of flags.
		/// </summary>
		public int Flags {
			get { return flags; }
			set { flags = value; }
		}
		
		/// <summary>
		/// Tests if a particular bit is set.
		/// </summary>
		public bool GetBit (int position) {
			return GetFlag (1 << position);
		}
		
		/// <summary>
		/// Tests if a collection of bits intersect with the specified value.  In other
		/// words, returns <code>true</code> if <code>flags &amp; mask != 0</code>
		/// </summary>
		public bool GetFlag (int mask) {
			// True if any bit of mask is set, not only when all are.
			return (flags & mask) != 0;
		}
		
		/// <summary>
		/// Sets a particular bit.
		/// </summary>
		public void SetBit (int position, bool value) {
			SetFlag (1 << position, value);
		}
		
		/// <summary>
		/// Sets or clears a particular set of bits.
		/// </summary>
		public void SetFlag (int mask, bool value) {
			if (value)
				flags |= mask;
			else
				flags &= ~mask;
		}
		
		/// <summary>
		/// Treats the collection of bits starting at <code>position</code> and 
		/// continuing up to <code>length</code> as a numeric value and returns
		/// that value.
		/// </summary>
		public int GetSegment (int position, int length) {
			// If the segment reaches bit 31, >> on an int copies the sign bit, so the result can
			// be negative.
			return (flags & GetMask (position, length)) >> position; 
		}
		
		/// <summary>
		/// Treats the collection of bits starting at <code>position</code> and
		/// continuing up to <code>length</code> as a numeric value and assigns 
		/// <code>value</code> to that segment.
		/// </summary>
		public void SetSegment (int position, int length, int value) {
			// Bits of value beyond length are dropped by the mask: length 3 with value 9 stores 1.
			int mask = GetMask (position, length);
			// clear the bits first
			SetFlag (mask, false);
			// now assign the shifted value
			flags |= ((value << position) & mask);
		}

		public override bool Equals(object obj) {
			return obj is FlagSupport && this == (FlagSupport) obj;
		}
		/// <summary>
		/// Equal flags give equal hashes, which matches ==.
		/// </summary>
		public override int GetHashCode () {
			return flags;
		}
	}
}
