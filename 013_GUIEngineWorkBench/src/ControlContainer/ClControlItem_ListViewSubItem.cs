/*
 * A ListView sub-item that also implements IControlItem_ListViewSubItem, so sub-items can be built
 * through the framework. Its explicit interface members read and write the inherited Font,
 * BackColor, ForeColor and Text.
 */
namespace GUIEngine.WorkBench.ControlContainer
{
	using System.Windows.Forms;

	public class ClControlItem_ListViewSubItem : ListViewItem.ListViewSubItem, IControlItem_ListViewSubItem
	{
		public ClControlItem_ListViewSubItem()
		{
			// do nothing
		}

		#region IControlItem_ListViewSubItem Members

		System.Drawing.Font IControlItem_ListViewSubItem.Font
		{
			get
			{
				return base.Font;
			}
			set
			{
				base.Font = value;
			}
		}

		System.Drawing.Color IControlItem_ListViewSubItem.BackColor
		{
			get
			{
				return base.BackColor;
			}
			set
			{
				base.BackColor = value;
			}
		}

		System.Drawing.Color IControlItem_ListViewSubItem.ForeColor
		{
			get
			{
				return base.ForeColor;
			}
			set
			{
				base.ForeColor = value;
			}
		}

		string IControlItem_ListViewSubItem.Text
		{
			get
			{
				return base.Text;
			}
			set
			{
				base.Text = value;
			}
		}

		#endregion
	}
}
