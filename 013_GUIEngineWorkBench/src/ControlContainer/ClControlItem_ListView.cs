/*
 * Hosts a WinForms ListView inside the ClControlItem framework and exposes it through
 * IControlItem_ListView. The constructor creates the ListView, stores it as the item's Control and
 * hooks its Click and DoubleClick events. Those events are re-raised as ListViewItem_Click and
 * ListViewItem_DoubleClick, with an IEventElementParams holding the item's ID and name. Most
 * members forward to the ListView. Items and Columns hand out fresh wrappers over its live
 * collections. EnsureVisible and item adds marshal to the UI thread when called from another
 * thread.
 */
namespace GUIEngine.WorkBench.ControlContainer
{
	using System;
	using System.Windows.Forms;

	using GUIEngine.WorkBench.ControlEventArgs;

	public class ClControlItem_ListView : ClControlItem, IControlItem_ListView
	{
		System.Windows.Forms.ListView InternalListView;

		public event EventItemClickDelegate ListViewItem_Click;
		public event EventItemDoubleClickDelegate ListViewItem_DoubleClick;

		#region EVENT_HANDLERS
		/// <summary>
		/// Any exception thrown while building the parameters, or by a subscriber, is caught and
		/// dropped, so a click never raises an error back into the ListView.
		/// </summary>
		private void ListView_Click(object sender, EventArgs e)
		{
			try
			{
				IEventElementParams eep = new EventElementParams();
				eep.Add("ID", ID);
				eep.Add("NAME", Name);

				if (ListViewItem_Click != null)
				{
					//Delegating to all events attached to the component click.
					ListViewItem_Click(sender, new ClEventArgs(e), eep);
				}
			}
			catch (Exception)
			{
			}
		}

		private void ListView_DoubleClick(object sender, EventArgs e)
		{
			try
			{
				IEventElementParams eep = new EventElementParams();
				eep.Add("ID", ID);
				eep.Add("NAME", Name);

				// With nothing selected, the double click is dropped before subscribers are
				// called. Otherwise the Tag of the first selected item is passed under TAG.
				if (InternalListView.SelectedItems.Count == 0) return;

				eep.Add("TAG", InternalListView.SelectedItems[0].Tag);

				if (ListViewItem_DoubleClick != null)
				{
					//Delegating to all events attached to the component click.
					ListViewItem_DoubleClick(sender, new ClEventArgs(e), eep);
				}
			}
			catch (Exception)
			{
			}
		}
		#endregion

		/// <summary>
		/// Default construction passes a null name, text and context and a Type of -1, which
		/// becomes the ID.
		/// </summary>
		public ClControlItem_ListView()
			: this(null, null, null, -1) { }

		public ClControlItem_ListView(string Name, string Text, string Context, short Type)
		{
			ID = Type;
			this.Name = Name;
			this.Text = Text;
			this.Context = Context;
			this.Visible = true;

			// Control must be assigned before the next steps, because InternalListView is simply
			// Control cast to ListView and the event hookups use it.
			this.Control = new System.Windows.Forms.ListView();

			this.Name = Name;

			needsDocking = true;

			InternalListView = this.Control as System.Windows.Forms.ListView;

			InternalListView.Click += new System.EventHandler(ListView_Click);
			InternalListView.DoubleClick += new System.EventHandler(ListView_DoubleClick);
			InternalListView.Alignment = System.Windows.Forms.ListViewAlignment.Left;
		}

		#region IControlItem_ListView Members

		/// <summary>
		/// Does nothing when there is no ListView. Maps the framework style to the WinForms one,
		/// and any value outside the three cases leaves the column unchanged.
		/// </summary>
		public void AutoResizeColumn(int columnIndex, IColumnHeaderAutoResizeStyle rs)
		{
			if (InternalListView == null) return;

			switch (rs)
			{
				case IColumnHeaderAutoResizeStyle.ColumnContent:
					InternalListView.AutoResizeColumn(columnIndex, ColumnHeaderAutoResizeStyle.ColumnContent);
					break;
				case IColumnHeaderAutoResizeStyle.HeaderSize:
					InternalListView.AutoResizeColumn(columnIndex, ColumnHeaderAutoResizeStyle.HeaderSize);
					break;
				case IColumnHeaderAutoResizeStyle.None:
					InternalListView.AutoResizeColumn(columnIndex, ColumnHeaderAutoResizeStyle.None);
					break;
			}
		}

		public override void InitForPopulation(IPoint location, ISize size)
		{
			Location = location;
			Size = size;
		}

		public System.Collections.ICollection SelectedItems
		{
			get
			{
				return InternalListView.SelectedItems;
			}
		}

		/// <summary>
		/// Out-of-range indexes are ignored. With 5 items, 0 to 4 put that item at the top, while 5
		/// or -1 do nothing.
		/// </summary>
		public void SetTopItem(int idx)
		{
			if (idx >= 0 && idx < InternalListView.Items.Count)
			{
				InternalListView.TopItem = InternalListView.Items[idx];
			}
		}
		/// <summary>
		/// Returns -1 when the ListView reports no top item.
		/// </summary>
		public int GetTopItemIndex()
		{
			if (InternalListView.TopItem == null) return -1;

			return InternalListView.TopItem.Index;
		}

		/// <summary>
		/// Each read builds a new wrapper over the live Items collection. Adds through it go
		/// straight to this ListView, so the wrapper need not be kept between calls.
		/// </summary>
		public IControlItem_ListViewItemCollection Items
		{
			get
			{
				ClControlItem_ListViewItemCollection clLvItemCol = new ClControlItem_ListViewItemCollection(InternalListView.Items, InternalListView);
				return clLvItemCol;
			}
		}

		/// <summary>
		/// Like Items, this builds a new wrapper over the live column collection on each read.
		/// </summary>
		public IControlItem_ColumnHeaderCollection Columns
		{
			get
			{
				ClControlItem_ColumnHeaderCollection colHeaderCol = new ClControlItem_ColumnHeaderCollection(InternalListView.Columns, InternalListView);
				return colHeaderCol;
			}
		}

		public bool GridLines
		{
			get
			{
				return InternalListView.GridLines;
			}
			set
			{
				InternalListView.GridLines = value;
			}
		}

		public bool Enabled
		{
			get
			{
				return InternalListView.Enabled;
			}
			set
			{
				InternalListView.Enabled = value;
			}
		}

		public bool Scrollable
		{
			get
			{
				return InternalListView.Scrollable;
			}
			set
			{
				InternalListView.Scrollable = value;
			}
		}

		public bool FullRowSelect
		{
			get
			{
				return InternalListView.FullRowSelect;
			}
			set
			{
				InternalListView.FullRowSelect = value;
			}
		}

		private delegate void EnsureVisibleDelegate(int item);
		/// <summary>
		/// Called off the UI thread, the call is re-issued on that thread through Invoke with the
		/// same index and blocks until it is done. On the UI thread, the item is scrolled into view
		/// directly.
		/// </summary>
		public void EnsureVisible(int item)
		{
			if (InternalListView.InvokeRequired)
			{
				EnsureVisibleDelegate e = new EnsureVisibleDelegate(EnsureVisible);
				InternalListView.Invoke(e, new object[] { item });
			}
			else
			{
				InternalListView.EnsureVisible(item);
			}
		}

		public bool AutoArrange
		{
			get
			{
				return InternalListView.AutoArrange;
			}
			set
			{
				InternalListView.AutoArrange = value;
			}
		}

		public int ItemsCount
		{
			get
			{
				return InternalListView.Items.Count;
			}
		}

		public View View
		{
			get
			{
				return EnumTranslation.I2W_View(InternalListView.View);
			}
			set
			{
				InternalListView.View = EnumTranslation.W2I_View(value);
			}
		}

		public ColumnHeaderStyle HeaderStyle
		{
			get
			{
				return EnumTranslation.I2W_ColumnHeaderStyle(InternalListView.HeaderStyle);
			}
			set
			{

				InternalListView.HeaderStyle = EnumTranslation.W2I_ColumnHeaderStyle(value);
			}
		}

		/// <summary>
		/// The setter needs a ClControlItem_ImageList, because the WinForms list is taken from that
		/// type. The same list serves both small and large icons, and the getter returns the
		/// wrapper stored here.
		/// </summary>
		public IControlItem_ImageList ImageList
		{
			get
			{
				return InternalImageList;
			}
			set
			{
				InternalImageList = value;
				InternalListView.SmallImageList = (value as ClControlItem_ImageList).ImageList;
				InternalListView.LargeImageList = (value as ClControlItem_ImageList).ImageList;
			}
		}
		public void SuspendLayout()
		{
			if (InternalListView != null)
				InternalListView.SuspendLayout();
		}
		public void ResumeLayout()
		{
			if (InternalListView != null)
				InternalListView.ResumeLayout();
		}

		/// <summary>
		/// Both AddNewItem overloads go through Items.Add, which switches to the UI thread when
		/// needed and returns the added item.
		/// </summary>
		public IControlItem_ListViewItem AddNewItem()
		{
			ClControlItem_ListViewItem lvItem = new ClControlItem_ListViewItem();
			return Items.Add(lvItem);
		}

		public IControlItem_ListViewItem AddNewItem(string itemText)
		{
			return Items.Add(itemText);
		}

		/// <summary>
		/// Creates an empty sub-item, appends it to the parent's sub-item list and returns it for
		/// the caller to fill in.
		/// </summary>
		public IControlItem_ListViewSubItem AddNewSubItem(IControlItem_ListViewItem parentItem)
		{
			ClControlItem_ListViewSubItem lvsi = new ClControlItem_ListViewSubItem();
			parentItem.SubItems.Add(lvsi);
			return lvsi;
		}

		/// <summary>
		/// Holds the wrapper last set, so the ImageList getter can return it.
		/// </summary>
		private IControlItem_ImageList InternalImageList;
		#endregion
	}
}
