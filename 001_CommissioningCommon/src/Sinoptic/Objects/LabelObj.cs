using System.Drawing;
using System.Windows.Forms;

namespace CommissioningCommon.Sinoptic.Objects
{
	/// <summary>A text of a synoptic page: the item's text, translated, or the value it is given.</summary>
	public class LabelObj : BaseObject
	{
		protected Label lbl = new Label();

		public LabelObj(SinItem item) : base(item)
		{
			lbl.Dock = DockStyle.Fill;
			lbl.TextAlign = ContentAlignment.MiddleLeft;
			lbl.BackColor = Color.Transparent;
			Controls.Add(lbl);
			UpdateView();
		}

		public override void UpdateValue(string value)
		{
			updating = true;
			lbl.Text = value;
			updating = false;
		}

		public override void UpdateView()
		{
			lbl.Font = Font;
			lbl.Text = GetTranslation(item.ItemText);
		}
	}

	/// <summary>A value the device holds in tenths, shown with one decimal (215 as 21.5).</summary>
	public class NumericValue10Obj : LabelObj
	{
		public NumericValue10Obj(SinItem item) : base(item)
		{
		}

		public override void UpdateValue(string value)
		{
			int raw;
			base.UpdateValue(int.TryParse(value, out raw) ? (raw / 10f).ToString("0.0") : value);
		}
	}
}
