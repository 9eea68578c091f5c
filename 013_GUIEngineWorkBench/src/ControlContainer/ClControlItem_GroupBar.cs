/*
 * Wraps a ToolBox tab-and-item control as a control item that can be filled with tabs and items.
 * It turns the ToolBox's click, mouse and selection events into the container's own events, and
 * each one carries an EventElementParams bag with ID, NAME, CATEGORYINDEX, TAGOBJECT and, for item
 * events, SELECTEDINDEX. Construction first runs InitControl to create the inner control and then
 * ItializeEvents to hook handlers onto it. With drag enabled, pressing an item starts a copy drag
 * instead of raising the mouse-down event. A scrollable subclass points GroupBar at an inner
 * ToolBox, and a sealed class forwards vertical scroll settings.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using GUIEngine.Toolbox;
using GUIEngine.WorkBench;
using GUIEngine.WorkBench.ControlEventArgs;

namespace GUIEngine.WorkBench.ControlContainer
{    
    /// <summary>
    /// Every member that reaches the ToolBox goes through the virtual GroupBar property, so a
    /// subclass that overrides it redirects all tab, item and event work to another ToolBox.
    /// </summary>
    public class ClControlItem_GroupBar : ClControlItem, IControlItem_GroupBar
    {
        #region Class Events
        /// <summary>
        /// Each event is raised with the ToolBox object as sender, the framework arguments wrapped
        /// in a Cl argument type, and a fresh parameter bag built by the matching handler.
        /// </summary>
        public event ControlContainer.EventGroupClickDelegate GroupBar_Click;
        public event ControlContainer.EventItemSelectionChanged GroupBarItem_SelectionChanged;
        public event ControlContainer.EventTabSelectionChanged GroupBarTab_SelectionChanged;
        public event ControlContainer.EventItemMouseUp GroupBarItem_MouseUp;
        public event ControlContainer.EventItemMouseDown GroupBarItem_MouseDown;
        public event ControlContainer.EventItemClick GroupBarItem_Click;
        #endregion

        #region GroupBar Events
        /// <summary>
        /// Fires only when the sender is a ToolBox with a selected tab. ID and NAME here are this
        /// control item's own values, unlike the item handlers, which send the item caption.
        /// </summary>
        private void Bar_Click(object sender, EventArgs e)
        {
            ToolBox barSource = sender as ToolBox;

            if (barSource != null && barSource.SelectedTab != null) {

                EventElementParams elemParam = new EventElementParams();
                elemParam.Add("ID", this.ID);
                elemParam.Add("NAME", this.Name);
                elemParam.Add("CATEGORYINDEX", barSource.SelectedTabIndex);
                elemParam.Add("TAGOBJECT", ((ToolBoxTab)barSource.SelectedTab).Object);

                if (GroupBar_Click != null) {
                    GroupBar_Click(sender, new ClEventArgs(e), elemParam);
                }
            }
        }
        #endregion

        #region Object Constructor/Destructor
        /// <summary>
        /// Passing sType -1 gives this item an ID of -1, and drag stays enabled through the chained
        /// constructor.
        /// </summary>
        public ClControlItem_GroupBar() :
            this(null, null, null, -1)
        {
        }

        /// <summary>
        /// Chains with drag enabled, so item presses start drag-and-drop by default.
        /// </summary>
        public ClControlItem_GroupBar(string Name, string Text, string Context, short sType) :
            this(Name, Text, Context, sType, true)
        {
        }

        /// <summary>
        /// Read by ItializeEvents to choose which mouse-down handler to attach, so InitControl must
        /// set it before the events are wired.
        /// </summary>
        private bool dragEnabled = true;
		public ClControlItem_GroupBar(String Name, String Text, String Context, Int16 sType, bool EnableDrag)
		{
            // The order matters because ItializeEvents subscribes to GroupBar, which only resolves
            // once InitControl has assigned Control.
            InitControl(Name, Text, Context, sType, EnableDrag);

            ItializeEvents();
		}

        /// <summary>
        /// Virtual so a subclass can create a different inner control. TabHeight is set after
        /// Control is assigned, because GroupBar reads Control.
        /// </summary>
        public virtual void InitControl(string Name, string Text, string Context, short sType, bool EnableDrag)
        {
            ID = (short)sType;
            this.Text = Text;
            this.Context = Context;
            Visible = true;
            Control = new ToolBox();
            this.Name = Name;

            dragEnabled = EnableDrag;
            GroupBar.TabHeight = 18;

            needsDocking = true;
        }

        public virtual void ItializeEvents()
        {
            GroupBar.Click += new EventHandler(Bar_Click);

            // Only one of the two mouse-down handlers is attached. With drag on, a press starts a
            // drag and GroupBarItem_MouseDown is not raised.
            if (!dragEnabled)
            {
                GroupBar.ItemMouseDown += new ItemMouseEventHandler(Item_MouseDown);
            }
            else
            {
                GroupBar.ItemMouseDown += new ItemMouseEventHandler(gv_MouseDown);
            }

            GroupBar.ItemSelectionChanged += new ItemSelectionChangedHandler(Item_SelectionChanged);
            GroupBar.ItemMouseUp += new ItemMouseEventHandler(Item_MouseUp);
            GroupBar.TabSelectionChanged += new TabSelectionChangedHandler(Tab_SelectionChanged);
            GroupBar.ItemClick += new ItemClickHandler(GroupBar_ItemClick);
            GroupBar.Resize += new EventHandler(GroupBar_Resize);
        }

        public bool DragEnabled
        {
            get
            {
                return dragEnabled;
            }

            set
            {
                dragEnabled = value;
                if (dragEnabled)
                {
                    // Removing the handler before adding it keeps repeated true assignments from
                    // stacking several drag handlers on the same event.
                    GroupBar.ItemMouseDown -= new ItemMouseEventHandler(gv_MouseDown);

                    GroupBar.ItemMouseDown += new ItemMouseEventHandler(gv_MouseDown);
                }
                else
                {
                    GroupBar.ItemMouseDown -= new ItemMouseEventHandler(gv_MouseDown);
                }
            }
        }

        /// <summary>
        /// Holds no local state; it reads and writes the ToolBox's tab swapping flag directly.
        /// </summary>
        public bool TabDragEnabled
        {
            get
            {
                return GroupBar.AllowSwappingByDragDrop;
            }

            set
            {
                GroupBar.AllowSwappingByDragDrop = value;
            }
        }

        public bool OneItemPerRow
        {
            get
            {
                return GroupBar.ShowOnlyOneItemPerRow;
            }

            set
            {
                GroupBar.ShowOnlyOneItemPerRow = value;

                // Turning the mode on fits item width at once, and GroupBar_Resize keeps the width
                // fitted as the control changes size.
                if(value)
                    setAutoWidth();
            }
        }

        void GroupBar_Resize(object sender, EventArgs e)
        {
            if (GroupBar.ShowOnlyOneItemPerRow)
                setAutoWidth();
        }

        /// <summary>
        /// The item width is the control width minus both margins plus one pixel on each side. For
        /// example, width 200 with left and right margins of 3 gives 200 - (3+1+3+1) = 192, while
        /// the item height is kept.
        /// </summary>
        private void setAutoWidth()
        {
            int newWidth = GroupBar.Width - (GroupBar.Margin.Right + 1 + GroupBar.Margin.Left + 1);
            GroupBar.LargeItemSize = new Size(newWidth, GroupBar.LargeItemSize.Height);
        }

		/// <summary>
		/// Used only when drag is disabled. It reads sender.Parent and its SelectedTab, so the item
		/// must belong to a ToolBox that has a selected tab.
		/// </summary>
		private void Item_MouseDown(ToolBoxItem sender, MouseEventArgs e)
		{
            EventElementParams elemParam = new EventElementParams();
            elemParam.Add("ID", this.ID);
            elemParam.Add("NAME", sender.Caption);
            elemParam.Add("CATEGORYINDEX", sender.Parent.SelectedTabIndex);
            elemParam.Add("SELECTEDINDEX", sender.Parent.SelectedTab.SelectedItemIndex);
            elemParam.Add("TAGOBJECT", sender.Object);

            if (GroupBarItem_MouseDown != null)
            {
                GroupBarItem_MouseDown(sender, new ClMouseEventArgs(e), elemParam);
            }
		}

        /// <summary>
        /// Builds the same parameter set as the mouse-down handler; it is wired whether or not drag
        /// is enabled.
        /// </summary>
        private void Item_MouseUp(ToolBoxItem sender, MouseEventArgs e)
        {
            EventElementParams elemParam = new EventElementParams();
            elemParam.Add("ID", this.ID);
            elemParam.Add("NAME", sender.Caption);
            elemParam.Add("CATEGORYINDEX", sender.Parent.SelectedTabIndex);
            elemParam.Add("SELECTEDINDEX", sender.Parent.SelectedTab.SelectedItemIndex);
            elemParam.Add("TAGOBJECT", sender.Object);

            if (GroupBarItem_MouseUp != null)
            {
                GroupBarItem_MouseUp(sender, new ClMouseEventArgs(e), elemParam);
            }
        }

		/// <summary>
		/// SELECTEDINDEX comes from the parent's selected tab, not from the sender's own position.
		/// </summary>
		private void Item_SelectionChanged(ToolBoxItem sender, EventArgs e)
		{
            EventElementParams elemParam = new EventElementParams();
            elemParam.Add("ID", this.ID);
            elemParam.Add("NAME", sender.Caption);
            elemParam.Add("CATEGORYINDEX", sender.Parent.SelectedTabIndex);
            elemParam.Add("SELECTEDINDEX", sender.Parent.SelectedTab.SelectedItemIndex);
            elemParam.Add("TAGOBJECT", sender.Object);

            if (GroupBarItem_SelectionChanged != null)
            {
                GroupBarItem_SelectionChanged(sender, new ClEventArgs(e), elemParam);
            }
		}

        private void GroupBar_ItemClick(ToolBoxItem sender, EventArgs e)
        {
            EventElementParams elemParam = new EventElementParams();
            elemParam.Add("ID", this.ID);
            elemParam.Add("NAME", sender.Caption);
            elemParam.Add("CATEGORYINDEX", sender.Parent.SelectedTabIndex);
            elemParam.Add("SELECTEDINDEX", sender.Parent.SelectedTab.SelectedItemIndex);
            elemParam.Add("TAGOBJECT", sender.Object);

            if (GroupBarItem_Click != null)
            {
                GroupBarItem_Click(sender, new ClEventArgs(e), elemParam);
            }
        }

        /// <summary>
        /// Tab events carry no SELECTEDINDEX; NAME is the tab caption and CATEGORYINDEX is the
        /// parent's currently selected tab.
        /// </summary>
        private void Tab_SelectionChanged(ToolBoxTab sender, EventArgs e)
        {
            EventElementParams elemParam = new EventElementParams();
            elemParam.Add("ID", this.ID);
            elemParam.Add("NAME", sender.Caption);
            elemParam.Add("CATEGORYINDEX", sender.Parent.SelectedTabIndex);
            elemParam.Add("TAGOBJECT", sender.Object);

            if (GroupBarTab_SelectionChanged != null)
            {
                GroupBarTab_SelectionChanged(sender, new ClEventArgs(e), elemParam);
            }
        }
        #endregion

        #region Interface Implementation
        #region IControl_GroupBar
        /// <summary>
        /// Only stores position and size; the caller fills the bar afterwards with the
        /// AddGroupBarTab and AddGroupBarTabItem methods.
        /// </summary>
        public override void InitForPopulation(IPoint location, ISize size)
        {
            this.Location = location;
            this.Size = size;
        }
   
		/// <summary>
		/// Returns the new tab's index.
		/// </summary>
		public Int32 AddGroupBarTab(String Name)
		{
            return AddGroupBarTab(Name, null);
		}
   
        public Int32 AddGroupBarTab(String Name, string TagObject)
        {
            // The -1 second argument is passed through unchanged, and the tag string becomes the
            // tab's Object, which SelectGroup and the item lookups later match against.
            ToolBoxTab grpTab = new ToolBoxTab(Name, -1);
            grpTab.Object = TagObject;
            int index = GroupBar.AddTab(grpTab);
            ((ToolBoxTab)grpTab).View = ViewMode.LargeIcon;

            return index;
        }

        /// <summary>
        /// The one image index is used for both the small and the large image.
        /// </summary>
        public Int32 AddGroupBarTabItem(String TabName, String Name, Int32 ImageIndex)
		{
            return AddGroupBarTabItem(TabName, Name, ImageIndex, null);
		}
   
        public Int32 AddGroupBarTabItem(String TabName, String Name, Int32 ImageIndex, object TagObject)
		{
            // The tab is found by its name. The id returned by AddItem is then used as the index
            // for every later property set.
            ToolBoxTab pTab = GroupBar[TabName];
			Int32 lNewId = pTab.AddItem(Name, ImageIndex, ImageIndex);
            pTab[lNewId].Selected = false;
            // An empty or null name gets the tooltip "[null]" and a caption built from the id, so
            // the item with id 3 shows "[3]".
            if (Name != null && Name != string.Empty)
            {
                pTab[lNewId].ToolTip = Name;
            }
            else
            {
                pTab[lNewId].ToolTip = "[null]";
                pTab[lNewId].Caption = "[" + lNewId.ToString() + "]";
            }
            pTab[lNewId].AllowDrag = true;
            pTab[lNewId].Object = TagObject;
            return lNewId;
		}
   
        /// <summary>
        /// Walks the tab indexer from 0 until it returns null, so the list ends at the first empty
        /// slot.
        /// </summary>
        public String[] GetTabList()
        {
            List<string> retStringList = new List<string>();
            ToolBox theGroupBar = (ToolBox)control;            
            int index = 0;
            while (theGroupBar[index] != null)
            {
                retStringList.Add(theGroupBar[index++].Caption);
            }
            return retStringList.ToArray();
        }

        /// <summary>
        /// An index with no tab is ignored silently.
        /// </summary>
        public void SetTabCaption(int tabIndex, string text)
        {
            ToolBox theGroupBar = (ToolBox)control;
            
            if (theGroupBar[tabIndex] != null)
            {
                theGroupBar[tabIndex].Caption = text;
            }
        }

        /// <summary>
        /// Returns an empty array when no tab exists at that index.
        /// </summary>
        public String[] GetTabItemList(int tabIndex)
        {
            List<string> retStringList = new List<string>();
            ToolBox theGroupBar = (ToolBox)control;

            if (theGroupBar[tabIndex] != null)
            {
                ToolBoxTab tab = theGroupBar[tabIndex];
                foreach (ToolBoxItem item in tab.Items)
                {
                    retStringList.Add(item.Caption);
                }
            }

            return retStringList.ToArray();
        }

        /// <summary>
        /// Either a missing tab or a missing item leaves everything unchanged.
        /// </summary>
        public void SetTabItemCaption(int tabIndex, int itemIndex, string text)
        {
            ToolBox theGroupBar = (ToolBox)control;

            if (theGroupBar[tabIndex] != null)
            {
                ToolBoxTab tab = theGroupBar[tabIndex];
                if (tab != null)
                {
                    ToolBoxItem item = tab[itemIndex];
                    if (item != null)
                    {
                        item.Caption = text;
                    }
                }
            }
        }

        /// <summary>
        /// Returns 0 whether or not a tab with that name was found and deleted.
        /// </summary>
        public Int32 RemoveGroupBarTab(String Name)
		{
			// Find tab by name
			ToolBoxTab pTab = GroupBar[Name];
			
			if (pTab != null)
				GroupBar.DeleteTab(pTab);

			return 0;
		}
   
		/// <summary>
		/// A tab matches when the string form of its Object equals the id's string form, so a tag
		/// of "7" matches GroupId 7. Only the first match is selected, and its SelectedItemIndex is
		/// set to 0.
		/// </summary>
		public void SelectGroup(Int32 GroupId)
		{
			// Check the tabs
			int i = 0;
			
			while (GroupBar[i] != null)
			{
                if (Convert.ToString(((ToolBoxItem)GroupBar[i]).Object) == GroupId.ToString())
				{
					// Select tab
					((ToolBoxItem)GroupBar[i]).Selected = true;
					
					// Unselect item
					GroupBar[i].SelectedItemIndex = 0;

					return;
				}
				
				i++;
			}
		}

		/// <summary>
		/// A matching tab is selected even if none of its items match, and the search then goes on
		/// to later tabs. It stops at the first item whose tag matches ItemID.
		/// </summary>
		public void SelectItem(Int32 GroupId, Int32 ItemID)
		{
			// Check the tabs
            int i = 0, j = 0;
			
			while (GroupBar[i] != null)
			{
                if (Convert.ToString(((ToolBoxItem)GroupBar[i]).Object) == GroupId.ToString())
				{
					// Select tab
					((ToolBoxItem)GroupBar[i]).Selected = true;

					// Check the items
					j = 0;
					
					while (GroupBar[i].Items[j] != null)
					{
                        if (Convert.ToString(GroupBar[i].Items[j].Object) == ItemID.ToString())
						{
							// Select item
							GroupBar[i].SelectedItemIndex = j;

							return;
						}
						
						j++;
					}
				}
				
				i++;
			}
		}

        /// <summary>
        /// Besides changing the item, this selects the matching tab as a side effect. Only the
        /// first item whose tag matches is changed.
        /// </summary>
        public void ItemEnable(Int32 GroupId, Int32 ItemID, bool State)
        {
            // Check the tabs
            int i = 0, j = 0;

            while (GroupBar[i] != null)
            {
                if (Convert.ToString((GroupBar[i]).Object) == GroupId.ToString())
                {
                    // Select tab
                    ((ToolBoxItem)GroupBar[i]).Selected = true;

                    // Check the items
                    j = 0;

                    while (GroupBar[i].Items[j] != null)
                    {
                        if (Convert.ToString(GroupBar[i].Items[j].Object) == ItemID.ToString())
                        {
                            GroupBar[i].Items[j].Enabled = State;
                            return;
                        }

                        j++;
                    }
                }

                i++;
            }
        }

        /// <summary>
        /// Selects the matching tab just as ItemEnable does. It returns false both when the item is
        /// disabled and when no match exists, so callers cannot tell the two apart.
        /// </summary>
        public bool IsItemEnable(Int32 GroupId, Int32 ItemID)
        {
            // Check the tabs
            int i = 0, j = 0;

            while (GroupBar[i] != null)
            {
                if (Convert.ToString((GroupBar[i]).Object) == GroupId.ToString())
                {
                    // Select tab
                    ((ToolBoxItem)GroupBar[i]).Selected = true;

                    // Check the items
                    j = 0;

                    while (GroupBar[i].Items[j] != null)
                    {
                        if (Convert.ToString(GroupBar[i].Items[j].Object) == ItemID.ToString())
                        {
                            return GroupBar[i].Items[j].Enabled;
                        }

                        j++;
                    }
                }

                i++;
            }
            return false;
        }

		public IControlItem_ImageList ImageList
		{
			get
			{
				return InternalImageList;
			}
			set
			{
                // The setter expects a ClControlItem_ImageList. Its native list feeds both the
                // small and the large images, so item indexes refer to one image set.
                ClControlItem_ImageList imgItem = value as ClControlItem_ImageList;
                InternalImageList = imgItem;
				GroupBar.SmallImageList = imgItem.ImageList;
				GroupBar.LargeImageList = imgItem.ImageList;
			}
		}
		
        // Group bar property
        internal virtual ToolBox GroupBar
		{
			// The base class treats Control itself as the ToolBox. The scrollable subclass
			// overrides this to reach the ToolBox held inside its wrapper.
			get	{ return Control as ToolBox; }
            set { Control = value; }
		}

        #endregion
        #endregion

        #region events

        /// <summary>
        /// Keeps the wrapper object so the ImageList getter returns the same object that was
        /// assigned.
        /// </summary>
        private ClControlItem_ImageList InternalImageList;

        /// <summary>
        /// The drag payload's keys ignore case, so a drop target can read "id" or "ID". Its ID is
        /// the item's small image index, not the numeric tag used by SelectItem.
        /// </summary>
        void gv_MouseDown(ToolBoxItem sender, MouseEventArgs e)
        {

            Dictionary<string, object> dataToDrag = new Dictionary<string, object>(StringComparer.InvariantCultureIgnoreCase);
            dataToDrag["ID"] = sender.SmallImageIndex;
            dataToDrag["TAG"] = sender.Object;

            GroupBar.DoDragDrop(dataToDrag, System.Windows.Forms.DragDropEffects.Copy);
        }
        #endregion
    }


    /// <summary>
    /// Same behaviour as the base class, but the ToolBox sits inside a ScrollableToolBox, which
    /// supplies the scrolling.
    /// </summary>
    internal class ClControlItem_ScrollableGroupBar : ClControlItem_GroupBar, IControlItem_GroupBar
    {
        public ClControlItem_ScrollableGroupBar()
            : base() { }

        public ClControlItem_ScrollableGroupBar(string Name, string Text, string Context, Int16 sType, bool EnableDrag)
            : base(Name, Text, Context, sType, EnableDrag)
        { }


        /// <summary>
        /// The base constructor calls this before ItializeEvents. With EnableDrag false, the
        /// DragEnabled setter clears the flag and removes a handler that was never attached.
        /// ItializeEvents then sees false and wires Item_MouseDown. The fixed height of 800 is
        /// applied to the inner ToolBox.
        /// </summary>
        public override void InitControl(String Name, String Text, String Context, Int16 sType, bool EnableDrag)
        {
            ID = (short)sType;
            this.Text = Text;
            this.Context = Context;
            Visible = true;
            Control = new ScrollableToolBox();
            this.Name = Name;

            if (!EnableDrag)
                DragEnabled = false;
            GroupBar.TabHeight = 18;
            GroupBar.Height = 800;

            needsDocking = true;
        }

        internal override ToolBox GroupBar
        {
            // Both accessors cast Control, so Control must already hold a ScrollableToolBox, which
            // InitControl creates.
            get { return ((ScrollableToolBox)Control).InternalObject; }
            set { ((ScrollableToolBox)Control).InternalObject = value; }
        }
    }


    /// <summary>
    /// Forwards each scroll property straight to a wrapped VScrollProperties and caches nothing.
    /// Only the internal constructor sets the wrapped object.
    /// </summary>
    internal sealed class ClVScrollProperties : IVScrollProperties
    {
        private VScrollProperties internalObject;

        /// <summary>
        /// Gives internal code the wrapped framework object so it can be handed back to native
        /// controls.
        /// </summary>
        internal VScrollProperties NativeObject
        {
            get { return internalObject; }
        }

        public ClVScrollProperties()
        {
        }

        internal ClVScrollProperties(VScrollProperties obj)
        {
            this.internalObject = obj;
        }

        #region IVScrollProperties Members

        public bool Enabled
        {
            get { return internalObject.Enabled; }
            set { internalObject.Enabled = value; }
        }

        public int LargeChange
        {
            get { return internalObject.LargeChange; }
            set { internalObject.LargeChange = value; }
        }

        public int Maximum
        {
            get { return internalObject.Maximum; }
            set { internalObject.Maximum = value; }
        }

        public int Minimum
        {
            get { return internalObject.Minimum; }
            set { internalObject.Minimum = value; }
        }

        public int SmallChange
        {
            get { return internalObject.SmallChange; }
            set { internalObject.SmallChange = value; }
        }

        public int Value
        {
            get { return internalObject.Value; }
            set { internalObject.Value = value; }
        }

        public bool Visible
        {
            get { return internalObject.Visible; }
            set { internalObject.Visible = value; }
        }

        #endregion

        #region IVScrollProperties Members


        /// <summary>
        /// The explicit interface member returns the runtime type through object.GetType.
        /// </summary>
        Type IVScrollProperties.GetType()
        {
            return base.GetType();
        }

        #endregion
    }
}
