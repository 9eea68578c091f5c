/*
 * Draws a vertical stack of tab headers with the selected tab's items between them and routes
 * mouse input to tabs and items. The tab list and the selected index drive everything:
 * HeaderBounds and ItemBounds turn them into rectangles, and OnPaint and HitTest both use those
 * rectangles, so painting and clicking agree. A press on a header is remembered until the release,
 * which either swaps two tabs or selects one; a release on an enabled item selects and clicks it.
 * ScrollableToolBox wraps one tool box in an auto-scrolling panel.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace GUIEngine.Toolbox
{
    /// <summary>
    /// A tool box in the manner of an IDE's: tab headers stacked top to bottom, the selected
    /// tab's items listed under its header, one item per row. Clicking a header selects the tab,
    /// clicking an item selects it and clicks it. With AllowSwappingByDragDrop a header dropped
    /// on another swaps the two tabs.
    /// </summary>
    public class ToolBox : Control
    {
        public event ItemClickHandler ItemClick;
        public event ItemMouseEventHandler ItemMouseDown;
        public event ItemMouseEventHandler ItemMouseUp;
        public event ItemSelectionChangedHandler ItemSelectionChanged;
        public event TabSelectionChangedHandler TabSelectionChanged;

        private readonly List<ToolBoxTab> tabs = new List<ToolBoxTab>();
        private readonly ToolTip toolTip = new ToolTip();
        private int selectedTabIndex = -1;
        private int tabHeight = 18;
        private Size largeItemSize = new Size(100, 32);
        /// <summary>
        /// The header under the last mouse press, kept until the release to tell a click from a
        /// drop on another header.
        /// </summary>
        private ToolBoxTab pressedTab;
        /// <summary>
        /// Last item under the pointer, so the tool tip is reset only when the pointer reaches
        /// another item.
        /// </summary>
        private ToolBoxItem hoverItem;

        public ToolBox()
        {
            // ResizeRedraw repaints on every resize, which the layout needs because headers below
            // the selected tab are placed from the control's height.
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer
                | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            BackColor = SystemColors.Window;
        }

        /// <summary>
        /// The tab at the index, or null past the end.
        /// </summary>
        public ToolBoxTab this[int index]
        {
            get { return (index >= 0 && index < tabs.Count) ? tabs[index] : null; }
        }

        /// <summary>
        /// The first tab with that caption, or null.
        /// </summary>
        public ToolBoxTab this[string caption]
        {
            get
            {
                foreach (ToolBoxTab t in tabs)
                    if (t.Caption == caption)
                        return t;
                return null;
            }
        }

        public int TabHeight
        {
            get { return tabHeight; }
            set { tabHeight = value; Invalidate(); }
        }

        public Size LargeItemSize
        {
            get { return largeItemSize; }
            set { largeItemSize = value; Invalidate(); }
        }

        public bool AllowSwappingByDragDrop { get; set; }

        public bool ShowOnlyOneItemPerRow { get; set; }

        public ImageList SmallImageList { get; set; }

        public ImageList LargeImageList { get; set; }

        public ToolBoxTab SelectedTab
        {
            get { return this[selectedTabIndex]; }
            // A tab not in the list, or null, gives index -1, which the index setter ignores.
            set { SelectedTabIndex = tabs.IndexOf(value); }
        }

        /// <summary>
        /// A change raises TabSelectionChanged.
        /// </summary>
        public int SelectedTabIndex
        {
            get { return selectedTabIndex; }
            set
            {
                // Out-of-range or unchanged values are ignored, so TabSelectionChanged fires only
                // on a real change, with the newly selected tab as sender.
                if (value < 0 || value >= tabs.Count || value == selectedTabIndex)
                    return;
                selectedTabIndex = value;
                Invalidate();
                if (TabSelectionChanged != null)
                    TabSelectionChanged(tabs[value], EventArgs.Empty);
            }
        }

        /// <summary>
        /// Adds the tab last and returns its index; the first tab added is selected.
        /// </summary>
        public int AddTab(ToolBoxTab tab)
        {
            tab.SetParent(this);
            tabs.Add(tab);
            // The first tab goes through the property after it is in the list, so it is selected
            // and TabSelectionChanged is raised for it.
            if (selectedTabIndex < 0)
                SelectedTabIndex = 0;
            Invalidate();
            return tabs.Count - 1;
        }

        public void DeleteTab(ToolBoxTab tab)
        {
            int index = tabs.IndexOf(tab);
            if (index < 0)
                return;
            ToolBoxTab selected = SelectedTab;
            tabs.RemoveAt(index);
            tab.SetParent(null);
            // The field is set directly so that removing another tab only shifts the index of the
            // same selected tab, with no event: with A, B, C and C selected, deleting A leaves C
            // selected at index 1.
            selectedTabIndex = (selected == tab) ? -1 : tabs.IndexOf(selected);
            // When the selected tab itself was removed, the tab now at its position, or the last
            // one, is selected through the property, raising the event: deleting a selected C from
            // A, B, C selects B.
            if (selectedTabIndex < 0 && tabs.Count > 0)
                SelectedTabIndex = Math.Min(index, tabs.Count - 1);
            Invalidate();
        }

        internal void OnItemSelectionChanged(ToolBoxItem item)
        {
            if (ItemSelectionChanged != null)
                ItemSelectionChanged(item, EventArgs.Empty);
        }

        private int ItemHeight
        {
            // Rows are at least 20 pixels high and follow LargeItemSize's height in every view.
            get { return Math.Max(largeItemSize.Height, 20); }
        }

        private Rectangle HeaderBounds(int index)
        {
            // Headers up to the selected tab stack from the top; later ones stack up from the
            // bottom edge. With Height 200, TabHeight 18, four tabs and tab 1 selected, headers
            // sit at 0, 18, 164 and 182.
            int y = index * tabHeight;
            if (index > selectedTabIndex && selectedTabIndex >= 0)
                y = Height - (tabs.Count - index) * tabHeight;
            return new Rectangle(0, y, Width, tabHeight);
        }

        private Rectangle ItemBounds(int itemIndex)
        {
            // Items start just below the selected header: in that example at 36, with 32-pixel
            // rows, so item 1 covers 68 to 100.
            int top = (selectedTabIndex + 1) * tabHeight;
            return new Rectangle(0, top + itemIndex * ItemHeight, Width, ItemHeight);
        }

        private object HitTest(Point p)
        {
            // Headers are tested before items, so where an item row reaches under a bottom header
            // the header wins.
            for (int i = 0; i < tabs.Count; i++)
                if (HeaderBounds(i).Contains(p))
                    return tabs[i];
            ToolBoxTab tab = SelectedTab;
            if (tab != null)
                for (int j = 0; j < tab.Items.Count; j++)
                    if (ItemBounds(j).Contains(p))
                        return tab.Items[j];
            return null;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            for (int i = 0; i < tabs.Count; i++)
            {
                Rectangle r = HeaderBounds(i);
                g.FillRectangle(SystemBrushes.Control, r);
                ControlPaint.DrawBorder3D(g, r, Border3DStyle.RaisedInner);
                TextRenderer.DrawText(g, tabs[i].Caption, Font, r, SystemColors.ControlText,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            }
            ToolBoxTab tab = SelectedTab;
            if (tab == null)
                return;
            // The large view prefers LargeImageList and falls back to SmallImageList; other views
            // prefer the small list.
            ImageList images = (tab.View == ViewMode.LargeIcon) ? (LargeImageList ?? SmallImageList) : (SmallImageList ?? LargeImageList);
            for (int j = 0; j < tab.Items.Count; j++)
            {
                ToolBoxItem item = tab.Items[j];
                Rectangle r = ItemBounds(j);
                if (j == tab.SelectedItemIndex)
                    g.FillRectangle(SystemBrushes.Highlight, r);
                int x = 4;
                int imageIndex = (tab.View == ViewMode.LargeIcon) ? item.LargeImageIndex : item.SmallImageIndex;
                // An index outside the chosen list draws no image and leaves the caption at x 4;
                // with 16-pixel images in a 32-pixel row the image is drawn 8 pixels down and the
                // caption starts at 24.
                if (images != null && imageIndex >= 0 && imageIndex < images.Images.Count)
                {
                    g.DrawImage(images.Images[imageIndex], x, r.Top + (r.Height - images.ImageSize.Height) / 2);
                    x += images.ImageSize.Width + 4;
                }
                Color color = !item.Enabled ? SystemColors.GrayText
                    : (j == tab.SelectedItemIndex ? SystemColors.HighlightText : SystemColors.ControlText);
                TextRenderer.DrawText(g, item.Caption, Font, new Rectangle(x, r.Top, r.Width - x, r.Height), color,
                    TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            object hit = HitTest(e.Location);
            // Recorded on every press, and null when the press is not on a header.
            pressedTab = hit as ToolBoxTab;
            ToolBoxItem item = hit as ToolBoxItem;
            if (item != null && pressedTab == null && item.Enabled && ItemMouseDown != null)
                ItemMouseDown(item, e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            object hit = HitTest(e.Location);
            ToolBoxTab tab = hit as ToolBoxTab;
            if (tab != null)
            {
                // A release on a different header from the one pressed swaps the two when swapping
                // is allowed; otherwise the released header becomes the selected tab.
                if (AllowSwappingByDragDrop && pressedTab != null && pressedTab != tab)
                {
                    int a = tabs.IndexOf(pressedTab), b = tabs.IndexOf(tab);
                    ToolBoxTab selected = SelectedTab;
                    tabs[a] = tab;
                    tabs[b] = pressedTab;
                    // Selection follows the tab, not the position, and no event is raised: with A,
                    // B, C and B selected, dropping A on B gives B, A, C and index 0.
                    selectedTabIndex = tabs.IndexOf(selected);
                    Invalidate();
                }
                else
                {
                    SelectedTab = tab;
                }
            }
            else if (hit is ToolBoxItem)
            {
                ToolBoxItem item = (ToolBoxItem)hit;
                if (item.Enabled)
                {
                    if (ItemMouseUp != null)
                        ItemMouseUp(item, e);
                    // ItemMouseUp is raised first, then the item is selected, then ItemClick.
                    item.Selected = true;
                    if (ItemClick != null)
                        ItemClick(item, EventArgs.Empty);
                }
            }
            // Cleared so that a later release without a press on a header cannot swap.
            pressedTab = null;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            ToolBoxItem item = HitTest(e.Location) as ToolBoxItem;
            if (item is ToolBoxTab)
                item = null;
            if (item != hoverItem)
            {
                hoverItem = item;
                // A null item passes null text, which removes the tool tip.
                toolTip.SetToolTip(this, item == null ? null : item.ToolTip);
            }
        }
    }

    /// <summary>
    /// A scrolling panel around a tool box (InternalObject) that is taller than the view.
    /// </summary>
    public class ScrollableToolBox : Panel
    {
        private ToolBox internalObject;

        public ScrollableToolBox()
        {
            AutoScroll = true;
            InternalObject = new ToolBox();
        }

        public ToolBox InternalObject
        {
            get { return internalObject; }
            set
            {
                // The old box is removed from the panel but not disposed here.
                if (internalObject != null)
                    Controls.Remove(internalObject);
                internalObject = value;
                if (internalObject != null)
                {
                    // Docked to the top, the box takes the panel's width but keeps its own height,
                    // so a box taller than the panel lets AutoScroll show a scroll bar.
                    internalObject.Dock = DockStyle.Top;
                    Controls.Add(internalObject);
                }
            }
        }
    }
}
