/*
 * Exposes a System.Drawing.Imaging WmfPlaceableFileHeader through IWmfPlaceableFileHeader by
 * forwarding every property get and set to the one wrapped header. Nothing is cached, so a set is
 * seen at once through NativeObject and by any other holder of that header. Equality and hash code
 * both come from the wrapped header, which keeps the two consistent.
 */
using System;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace GUIEngine.WorkBench.ControlContainer
{
	internal class ClWmfPlaceableFileHeader : IWmfPlaceableFileHeader
	{
		/// <summary>
		/// Holds a reference to the header rather than a copy, so changes made here and through
		/// NativeObject affect the same object.
		/// </summary>
		private WmfPlaceableFileHeader internalObject;

		internal WmfPlaceableFileHeader NativeObject
		{
			get
			{
				return this.internalObject;
			}
		}

		public ClWmfPlaceableFileHeader()
		{
		}

		public ClWmfPlaceableFileHeader(WmfPlaceableFileHeader obj)
		{
			this.internalObject = obj;
		}

		public int Key
		{
			get
			{
				return this.internalObject.Key;
			}
			set
			{
				this.internalObject.Key = value;
			}
		}

		public short Hmf
		{
			get
			{
				return this.internalObject.Hmf;
			}
			set
			{
				this.internalObject.Hmf = value;
			}
		}

		public short BboxLeft
		{
			get
			{
				return this.internalObject.BboxLeft;
			}
			set
			{
				this.internalObject.BboxLeft = value;
			}
		}

		public short BboxTop
		{
			get
			{
				return this.internalObject.BboxTop;
			}
			set
			{
				this.internalObject.BboxTop = value;
			}
		}

		public short BboxRight
		{
			get
			{
				return this.internalObject.BboxRight;
			}
			set
			{
				this.internalObject.BboxRight = value;
			}
		}

		public short BboxBottom
		{
			get
			{
				return this.internalObject.BboxBottom;
			}
			set
			{
				this.internalObject.BboxBottom = value;
			}
		}

		public short Inch
		{
			get
			{
				return this.internalObject.Inch;
			}
			set
			{
				this.internalObject.Inch = value;
			}
		}

		public int Reserved
		{
			get
			{
				return this.internalObject.Reserved;
			}
			set
			{
				this.internalObject.Reserved = value;
			}
		}

		/// <summary>
		/// The value is stored as given; nothing here recomputes the checksum when the other fields
		/// change.
		/// </summary>
		public short Checksum
		{
			get
			{
				return this.internalObject.Checksum;
			}
			set
			{
				this.internalObject.Checksum = value;
			}
		}

		/// <summary>
		/// Compares the wrapped header with obj's wrapped header when obj is a wrapper, else with obj itself.
		/// </summary>
		public override bool Equals(object obj)
		{
			return this.internalObject.Equals(obj is ClWmfPlaceableFileHeader ? ((ClWmfPlaceableFileHeader)obj).internalObject : obj);
		}

		public override int GetHashCode()
		{
			// Hashing the wrapped header lets wrappers that Equals treats as equal produce the
			// same hash.
			return this.internalObject.GetHashCode();
		}
	}
}
