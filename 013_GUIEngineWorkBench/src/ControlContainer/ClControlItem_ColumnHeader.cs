/*
 * Wraps an existing ListView column header so it can be used through IControlItem_ColumnHeader.
 * The class derives from ColumnHeader, but its interface members read and write the header given
 * to the constructor rather than the inherited one. Alignment values are converted both ways with
 * EnumTranslation.
 */
namespace GUIEngine.WorkBench.ControlContainer
{
	using System;
	using System.Windows.Forms;

	/// <summary>
	/// Its TextAlign, Text, Index and Width act on the wrapped header.
	/// </summary>
	public class ClControlItem_ColumnHeader : System.Windows.Forms.ColumnHeader, IControlItem_ColumnHeader
	{
		private ColumnHeader internalHeader;

		public ClControlItem_ColumnHeader(ColumnHeader ch)
		{
			internalHeader = ch;
		}

		#region IControlItem_ColumnHeader Members

		/// <summary>
		/// Declared with new, so this reaches the wrapped header even through a
		/// ClControlItem_ColumnHeader reference. Text, Index and Width are explicit interface
		/// members, so they reach it only through IControlItem_ColumnHeader; through the class type
		/// they resolve to the inherited ColumnHeader.
		/// </summary>
		public new HorizontalAlignment TextAlign
		{
			set
			{
				internalHeader.TextAlign = EnumTranslation.W2I_HorizontalAlignment(value);
			}
			get
			{
				return EnumTranslation.I2W_HorizontalAlignment(internalHeader.TextAlign);
			}
		}

		string IControlItem_ColumnHeader.Text
		{
			set
			{
				internalHeader.Text = value;
			}
			get
			{
				return internalHeader.Text;
			}
		}

		int IControlItem_ColumnHeader.Index
		{
			get
			{
				return internalHeader.Index;
			}
		}

		int IControlItem_ColumnHeader.Width
		{
			set
			{
				internalHeader.Width = value;
			}
			get
			{
				return internalHeader.Width;
			}
		}
		#endregion
	}
}
