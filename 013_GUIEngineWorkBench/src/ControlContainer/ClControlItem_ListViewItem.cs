/*
 * A ListViewItem that also implements IControlItem_ListViewItem. Its constructors mirror the base
 * ones, and its explicit interface members forward to the inherited properties.
 * ClControlItem_ListViewItemFromListViewItem copies a plain ListViewItem into this type and makes
 * the copy report the source's hash code.
 */
namespace GUIEngine.WorkBench.ControlContainer
{
	using System;
	using System.Collections;
	using System.Windows.Forms;
	using System.Drawing;

	public class ClControlItem_ListViewItem : ListViewItem, IControlItem_ListViewItem
	{
		public new IList SubItems
		{
			get { return base.SubItems; }
		}

		/// <summary>
		/// When customHashing is true, GetHashCode returns hashCode instead of the base value. Only
		/// the copy factory sets these two fields.
		/// </summary>
		private bool customHashing = false;
		private int hashCode = -1;

		public ClControlItem_ListViewItem()
		{
		}

		public override int GetHashCode()
		{
			if (customHashing == true)
				return hashCode;
			else
				return base.GetHashCode();
		}

		public static ClControlItem_ListViewItem ClControlItem_ListViewItemFromListViewItem(ListViewItem li)
		{
			ClControlItem_ListViewItem cli = new ClControlItem_ListViewItem(li.Text);
			cli.Tag = li.Tag;

			// Starts at 1 because index 0 of SubItems is the item's own text, already set by the
			// constructor. For an item with text and two sub-items, SubItems[1] and SubItems[2]
			// are copied.
			for (int i = 1; i < li.SubItems.Count; i++)
			{
				cli.SubItems.Add(li.SubItems[i]);
			}

			// From here on the copy reports the source item's hash code rather than its own.
			cli.customHashing = true;
			cli.hashCode = li.GetHashCode();
			return cli;
		}
		public ClControlItem_ListViewItem(string txt)
			: base(txt)
		{
		}

		public ClControlItem_ListViewItem(string[] items)
			: base(items)
		{
		}
		public ClControlItem_ListViewItem(string txt, int imgIndex)
			: base(txt, imgIndex)
		{
		}
		/// <summary>
		/// Each string is first turned into a ClControlItem_ListViewSubItem. The array cast
		/// succeeds because ConvertToSubItems builds a ClControlItem_ListViewSubItem array, which
		/// array covariance lets pass as ListViewSubItem[].
		/// </summary>
		public ClControlItem_ListViewItem(string[] items, int imgIndex)
			: base(ConvertToSubItems(items) as ListViewItem.ListViewSubItem[], imgIndex)
		{
		}

		public ClControlItem_ListViewItem(string[] items, int imgIndex, Color fColor, Color bColor, Font ft)
			: base(items, imgIndex, fColor, bColor, ft)
		{
		}
		/// <summary>
		/// Only an array whose runtime type is ClControlItem_ListViewSubItem[] is accepted. Any
		/// other object array ends in an exception.
		/// </summary>
		public ClControlItem_ListViewItem(object[] items, int imgIndex)
			: base(items as ClControlItem_ListViewSubItem[], imgIndex)
		{
			if (!(items is ClControlItem_ListViewSubItem[]))
				throw new System.Exception();
		}
		private static IControlItem_ListViewSubItem[] ConvertToSubItems(string[] items)
		{
			ClControlItem_ListViewSubItem[] lvsubItems = new ClControlItem_ListViewSubItem[items.Length];
			for (int i = 0; i < items.Length; i++)
			{
				ClControlItem_ListViewSubItem lvsubItem = new ClControlItem_ListViewSubItem();
				lvsubItem.Text = items[i];
				lvsubItems[i] = lvsubItem;
			}
			return lvsubItems;
		}

		#region IControlItem_ListViewItem Members

		/// <summary>
		/// This and the following explicit interface members read and write the inherited
		/// ListViewItem properties. Index is read-only.
		/// </summary>
		Font IControlItem_ListViewItem.Font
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

		Color IControlItem_ListViewItem.BackColor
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

		Color IControlItem_ListViewItem.ForeColor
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

		bool IControlItem_ListViewItem.Selected
		{
			get
			{
				return base.Selected;
			}
			set
			{
				base.Selected = value;
			}
		}

		object IControlItem_ListViewItem.Tag
		{
			get
			{
				return base.Tag;
			}
			set
			{
				base.Tag = value;
			}
		}

		string IControlItem_ListViewItem.Text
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

		int IControlItem_ListViewItem.Index
		{
			get
			{
				return base.Index;
			}
		}

		int IControlItem_ListViewItem.ImageIndex
		{
			get
			{
				return base.ImageIndex;
			}
			set
			{
				base.ImageIndex = value;
			}
		}

		#endregion
	}
}
