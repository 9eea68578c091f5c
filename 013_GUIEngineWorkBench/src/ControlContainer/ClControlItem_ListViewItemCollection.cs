/*
 * Adapts a ListView's item collection to IControlItem_ListViewItemCollection. Every add funnels
 * into Add(IControlItem_ListViewItem), which moves the call onto the ListView's UI thread when
 * needed and adds to the collection passed to the constructor.
 */
namespace GUIEngine.WorkBench.ControlContainer
{
	using System;
	using System.Windows.Forms;

	public class ClControlItem_ListViewItemCollection : System.Windows.Forms.ListView.ListViewItemCollection, IControlItem_ListViewItemCollection
	{
		#region INTERNAL_METHODS
		System.Windows.Forms.ListView.ListViewItemCollection internalCollection;
		System.Windows.Forms.ListView listview;
		#endregion

		#region CONSTRUCTORS_DESTRUCTORS
		public ClControlItem_ListViewItemCollection(System.Windows.Forms.ListView.ListViewItemCollection itemCollection, System.Windows.Forms.ListView owner)
			: base(owner)
		{
			internalCollection = itemCollection;
			listview = owner;
		}
		#endregion
		#region IControlItem_ListViewItemCollection Members

		public IControlItem_ListViewItem Add(string Text)
		{
			ClControlItem_ListViewItem it = new ClControlItem_ListViewItem(Text);
			return Add(it);
		}

		public IControlItem_ListViewItem Add(string Name, int ImageIndex)
		{
			IControlItem_ListViewItem item = new ClControlItem_ListViewItem(Name, ImageIndex);
			return Add(item);
		}


		private delegate IControlItem_ListViewItem AddListviewDeletegate(IControlItem_ListViewItem lvItem); 
		/// <summary>
		/// On the UI thread, only ClControlItem_ListViewItem instances are added and returned, and
		/// any other implementation reaches the final return null. Off the UI thread, this same
		/// method is invoked on the UI thread synchronously and its result is returned.
		/// </summary>
		public IControlItem_ListViewItem Add(IControlItem_ListViewItem lvItem)
		{
			if (!listview.InvokeRequired)
			{
				if (lvItem is ClControlItem_ListViewItem)
				{
					return internalCollection.Add(lvItem as ClControlItem_ListViewItem) as IControlItem_ListViewItem;
				}
			}
			else
			{
				AddListviewDeletegate addListViewItem = new AddListviewDeletegate(Add);
				return listview.Invoke(addListViewItem, new object[] { lvItem }) as IControlItem_ListViewItem;
			}
			return null;
		}
		/// <summary>
		/// Hides the inherited Add(object) so items take the thread-aware path. Returns the new
		/// item's index, or -1 when obj is not an IControlItem_ListViewItem.
		/// </summary>
		public new int Add(object obj)
		{
			if (obj is IControlItem_ListViewItem)
			{
				IControlItem_ListViewItem item = Add((IControlItem_ListViewItem)obj);
				return item.Index;
			}
			else
			{
				return -1;
			}
		}
		#endregion
	}
}
