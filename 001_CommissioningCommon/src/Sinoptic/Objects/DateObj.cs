/*
 * A label showing the current date and time in the item's date format, refreshed on each update.
 */
using System;


namespace CommissioningCommon.Sinoptic.Objects
{
	public class DateObj:LabelObj
	{
		public DateObj(SinItem item):base(item) 
		{
		}
		#region UpdateView
		public override void UpdateView()
		{
			base.UpdateView();
			lbl.Text = DateTime.Now.ToString(item.ItemDateFormat);
		}
		#endregion
	}
}
