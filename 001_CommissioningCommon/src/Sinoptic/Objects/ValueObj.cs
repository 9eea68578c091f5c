using System.Drawing;
using System.Windows.Forms;

namespace CommissioningCommon.Sinoptic.Objects
{
	/// <summary>
	/// The shown value of an item's variable. While Editable (watching, and the item may be written
	/// or virtualized), a double click opens an editor: Enter applies the value typed in, virtualized
	/// when Virtualization is on and the variable can be, else written; Esc closes it; an empty value
	/// ends the item's virtualization. A virtualized value is shown in blue.
	/// </summary>
	public class ValueObj : LabelObj
	{
		private TextBox txt = new TextBox();
		private bool virtualized;

		public ValueObj(SinItem item) : base(item)
		{
			txt.Dock = DockStyle.Fill;
			txt.Visible = false;
			txt.KeyDown += txt_KeyDown;
			txt.LostFocus += (s, e) => txt.Visible = false;
			Controls.Add(txt);
			lbl.DoubleClick += lbl_DoubleClick;
		}

		/// <summary>Set by the synoptic: a value may be typed in.</summary>
		public bool Editable { get; set; }

		public bool Virtualized
		{
			get { return virtualized; }
		}

		public override void CancelVirtualization()
		{
			if (virtualized)
				base.CancelVirtualization();
			virtualized = false;
			lbl.ForeColor = ForeColor;
		}

		private void lbl_DoubleClick(object sender, System.EventArgs e)
		{
			if (!Editable || editMode)
				return;
			txt.Text = lbl.Text;
			txt.Visible = true;
			txt.BringToFront();
			txt.Focus();
			txt.SelectAll();
		}

		private void txt_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Escape)
			{
				txt.Visible = false;
			}
			else if (e.KeyCode == Keys.Enter)
			{
				e.SuppressKeyPress = true;
				txt.Visible = false;
				Apply(txt.Text.Trim());
			}
		}

		/// <summary>Applies a value typed in, as the editor does on Enter.</summary>
		public void Apply(string text)
		{
			if (text == "")
			{
				CancelVirtualization();
				return;
			}
			string outVal = text;
			if (!CheckMinMax(item.ItemVarName, text, ref outVal, this))
				return;
			if (Virtualization && item.Virtualizable)
			{
				CallOnVirtualize(item.ItemVarName, outVal, true);
				virtualized = true;
				lbl.ForeColor = Color.Blue;
			}
			else if (item.Writable)
			{
				CallOnSetValue(item.ItemVarName, outVal);
			}
			lbl.Text = outVal;
		}
	}
}
