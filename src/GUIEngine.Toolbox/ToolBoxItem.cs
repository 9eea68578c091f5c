using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace GUIEngine.Toolbox
{
    public enum ViewMode
    {
        List,
        SmallIcon,
        LargeIcon,
    }

    public delegate void ItemClickHandler(ToolBoxItem sender, EventArgs e);
    public delegate void ItemMouseEventHandler(ToolBoxItem sender, MouseEventArgs e);
    public delegate void ItemSelectionChangedHandler(ToolBoxItem sender, EventArgs e);
    public delegate void TabSelectionChangedHandler(ToolBoxTab sender, EventArgs e);

    /// <summary>
    /// An entry of a tool box tab: a caption with an image and a tag object. Parent is the tool
    /// box that shows it.
    /// </summary>
    public class ToolBoxItem
    {
        private string caption;
        private bool enabled = true;
        internal ToolBoxTab tab;
        internal ToolBox parent;

        public ToolBoxItem(string caption, int smallImageIndex, int largeImageIndex)
        {
            this.caption = caption;
            SmallImageIndex = smallImageIndex;
            LargeImageIndex = largeImageIndex;
        }

        public string Caption
        {
            get { return caption; }
            set { caption = value; Invalidate(); }
        }

        public object Object { get; set; }

        public string ToolTip { get; set; }

        public bool AllowDrag { get; set; }

        public int SmallImageIndex { get; set; }

        public int LargeImageIndex { get; set; }

        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; Invalidate(); }
        }

        public ToolBox Parent
        {
            get { return parent; }
        }

        /// <summary>
        /// An item is selected when it is its tab's selected item; setting true selects it.
        /// </summary>
        public virtual bool Selected
        {
            get { return tab != null && tab.SelectedItem == this; }
            set
            {
                if (tab == null)
                    return;
                if (value)
                    tab.SelectedItemIndex = tab.Items.IndexOf(this);
                else if (tab.SelectedItem == this)
                    tab.SelectedItemIndex = -1;
            }
        }

        internal void Invalidate()
        {
            if (parent != null)
                parent.Invalidate();
        }
    }

    /// <summary>
    /// The items of a tab. Reading past the end gives null.
    /// </summary>
    public class ToolBoxItemCollection : IEnumerable
    {
        private readonly List<ToolBoxItem> list = new List<ToolBoxItem>();

        public int Count { get { return list.Count; } }

        public ToolBoxItem this[int index]
        {
            get { return (index >= 0 && index < list.Count) ? list[index] : null; }
        }

        public int IndexOf(ToolBoxItem item)
        {
            return list.IndexOf(item);
        }

        internal void Add(ToolBoxItem item)
        {
            list.Add(item);
        }

        public IEnumerator GetEnumerator()
        {
            return list.GetEnumerator();
        }
    }

    /// <summary>
    /// A tab of the tool box: a header with its own items, one of them selected.
    /// </summary>
    public class ToolBoxTab : ToolBoxItem
    {
        private readonly ToolBoxItemCollection items = new ToolBoxItemCollection();
        private int selectedItemIndex = -1;

        public ToolBoxTab(string caption, int imageIndex)
            : base(caption, imageIndex, imageIndex)
        {
        }

        public ToolBoxItemCollection Items { get { return items; } }

        public ToolBoxItem this[int index] { get { return items[index]; } }

        public ViewMode View { get; set; }

        /// <summary>
        /// The index of the selected item, -1 for none. A change raises the tool box's
        /// ItemSelectionChanged.
        /// </summary>
        public int SelectedItemIndex
        {
            get { return selectedItemIndex; }
            set
            {
                int index = (value >= 0 && value < items.Count) ? value : -1;
                if (index == selectedItemIndex)
                    return;
                selectedItemIndex = index;
                Invalidate();
                if (parent != null && index >= 0)
                    parent.OnItemSelectionChanged(items[index]);
            }
        }

        internal ToolBoxItem SelectedItem
        {
            get { return items[selectedItemIndex]; }
        }

        /// <summary>
        /// Adds an item and returns its index in the tab.
        /// </summary>
        public int AddItem(string caption, int smallImageIndex, int largeImageIndex)
        {
            ToolBoxItem item = new ToolBoxItem(caption, smallImageIndex, largeImageIndex);
            item.tab = this;
            item.parent = parent;
            items.Add(item);
            Invalidate();
            return items.Count - 1;
        }

        /// <summary>
        /// A tab is selected when it is the tool box's selected tab; setting true selects it.
        /// </summary>
        public override bool Selected
        {
            get { return parent != null && parent.SelectedTab == this; }
            set
            {
                if (parent != null && value)
                    parent.SelectedTab = this;
            }
        }

        internal void SetParent(ToolBox toolBox)
        {
            parent = toolBox;
            foreach (ToolBoxItem item in items)
                item.parent = toolBox;
        }
    }
}
