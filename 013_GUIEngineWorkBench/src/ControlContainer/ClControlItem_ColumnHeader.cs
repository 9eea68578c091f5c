namespace GUIEngine.WorkBench.ControlContainer
{
	using System;
	using System.Windows.Forms;

	/// <summary>
	/// Its TextAlign acts on the wrapped header, while Text, Index and Width act on this object's
	/// own base, not on the wrapped one.
	/// </summary>
	public class ClControlItem_ColumnHeader : System.Windows.Forms.ColumnHeader, IControlItem_ColumnHeader
	{
		private ColumnHeader internalHeader;

		public ClControlItem_ColumnHeader(ColumnHeader ch)
		{
			internalHeader = ch;
		}

		#region IControlItem_ColumnHeader Members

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
				base.Text = value;
			}
			get
			{
				return base.Text;
			}
		}

		int IControlItem_ColumnHeader.Index
		{
			get
			{
				return base.Index;
			}
		}

		int IControlItem_ColumnHeader.Width
		{
			set
			{
				base.Width = value;
			}
			get
			{
				return base.Width;
			}
		}
		#endregion
	}
}
