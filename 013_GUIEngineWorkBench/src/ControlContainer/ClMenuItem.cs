/*
 * Wraps a Windows Forms menu item behind IMenuItem. Each property and method forwards to the
 * native item, and any native menu or item returned is wrapped in a new wrapper object. Both
 * constructors store the native item and then call InitEvents, which attaches relays to the native
 * Click, Popup, Select and Disposed events. Each relay hands the native sender and arguments to
 * the handlers added through this wrapper's own events. Child items, clones and lookups are
 * wrapped afresh on every call, so several wrappers can exist for one native item, each with its
 * own handler lists.
 */
using System;
using System.ComponentModel;
using System.Resources;
using System.Windows.Forms;
using GUIEngine.WorkBench;

namespace GUIEngine.WorkBench.ControlContainer
{
    internal class ClMenuItem : IMenuItem
    {
        /// <summary>
        /// Internal rather than private, so code in this assembly can read or replace it directly
        /// as well as through NativeObject. Replacing it leaves the event relays hooked on the old
        /// item.
        /// </summary>
        internal System.Windows.Forms.MenuItem internalObject;

        internal System.Windows.Forms.MenuItem NativeObject
        {
            get { return internalObject; }
        }

        #region public ClMenuItem(string menuItemText)
        public ClMenuItem(string menuItemText)
        {
            // Creates a new native item with the given caption, then hooks its events.
            internalObject = new System.Windows.Forms.MenuItem(menuItemText);
            InitEvents();
        }
        #endregion

        #region public ClMenuItem(System.Windows.Forms.MenuItem obj)
        public ClMenuItem(System.Windows.Forms.MenuItem obj)
        {
            internalObject = obj;
            // Wraps an existing native item without copying it; each call adds another set of
            // relays to that item's events.
            InitEvents();
        }
        #endregion

        #region public bool BarBreak
        public bool BarBreak
        {
            get { return internalObject.BarBreak; }
            set { internalObject.BarBreak = value; }
        }
        #endregion

        #region public bool Break
        public bool Break
        {
            get { return internalObject.Break; }
            set { internalObject.Break = value; }
        }
        #endregion

        #region public bool Checked
        public bool Checked
        {
            get { return internalObject.Checked; }
            set { internalObject.Checked = value; }
        }
        #endregion

        #region public bool DefaultItem
        public bool DefaultItem
        {
            get { return internalObject.DefaultItem; }
            set { internalObject.DefaultItem = value; }
        }
        #endregion

        #region public bool OwnerDraw
        public bool OwnerDraw
        {
            get { return internalObject.OwnerDraw; }
            set { internalObject.OwnerDraw = value; }
        }
        #endregion

        #region public bool Enabled
        public bool Enabled
        {
            get { return internalObject.Enabled; }
            set { internalObject.Enabled = value; }
        }
        #endregion

        #region public int Index
        public int Index
        {
            get { return internalObject.Index; }
            // Setting Index moves the item to that position in its parent's item collection.
            set { internalObject.Index = value; }
        }
        #endregion

        #region public bool IsParent
        public bool IsParent
        {
            get { return internalObject.IsParent; }
        }
        #endregion

        #region public bool MdiList
        public bool MdiList
        {
            get { return internalObject.MdiList; }
            set { internalObject.MdiList = value; }
        }
        #endregion

        #region public MenuMerge MergeType
        public MenuMerge MergeType
        {
            // Converted through EnumMenuMerge in both directions, keeping the interface's
            // MenuMerge apart from the native one.
            get { return EnumMenuMerge.I2W_MenuMerge(internalObject.MergeType); }
            set { internalObject.MergeType = EnumMenuMerge.W2I_MenuMerge(value); }
        }
        #endregion

        #region public int MergeOrder
        public int MergeOrder
        {
            get { return internalObject.MergeOrder; }
            set { internalObject.MergeOrder = value; }
        }
        #endregion

        #region public char Mnemonic
        public char Mnemonic
        {
            // Read-only and derived from Text: for a caption such as "&Open" the native item
            // reports 'O', and a caption without an ampersand gives the zero character.
            get { return internalObject.Mnemonic; }
        }
        #endregion

        #region public IMenu Parent
        public IMenu Parent
        {
            // A new ClMenu wrapper is made on each read, so two reads give distinct wrappers.
            get { return new ClMenu(internalObject.Parent); }
        }
        #endregion

        #region public bool RadioCheck
        public bool RadioCheck
        {
            get { return internalObject.RadioCheck; }
            set { internalObject.RadioCheck = value; }
        }
        #endregion

        #region public string Text
        public string Text
        {
            get { return internalObject.Text; }
            set { internalObject.Text = value; }
        }
        #endregion

        #region public Shortcut Shortcut
        public Shortcut Shortcut
        {
            // Converted through EnumShortcut in both directions, like MergeType.
            get { return EnumShortcut.I2W_Shortcut(internalObject.Shortcut); }
            set { internalObject.Shortcut = EnumShortcut.W2I_Shortcut(value); }
        }
        #endregion

        #region public bool ShowShortcut
        public bool ShowShortcut
        {
            get { return internalObject.ShowShortcut; }
            set { internalObject.ShowShortcut = value; }
        }
        #endregion

        #region public bool Visible
        public bool Visible
        {
            get { return internalObject.Visible; }
            set { internalObject.Visible = value; }
        }
        #endregion

        #region public IntPtr Handle

        public IntPtr Handle
        {
            get { return internalObject.Handle; }
        }

        #endregion

        #region public IMenuItem MdiListItem
        public IMenuItem MdiListItem
        {
            // A fresh wrapper is created on each read; null is returned when there is no item.
            get { System.Windows.Forms.MenuItem item = internalObject.MdiListItem; return item == null ? null : new ClMenuItem(item); }
        }
        #endregion

        #region public string Name
        public string Name
        {
            get { return internalObject.Name; }
            set { internalObject.Name = value; }
        }
        #endregion

        #region public IMenuItem[] MenuItems
        public IMenuItem[] MenuItems
        {
            get {
                // Builds a snapshot: one new ClMenuItem per child item, in collection order. An
                // item with no children yields an empty array, and later changes to the collection
                // do not alter an array already returned.
                System.Windows.Forms.Menu.MenuItemCollection items = internalObject.MenuItems;
                ClMenuItem[] result = new ClMenuItem[items.Count];
                for (int i = 0; i < items.Count; ++i)
                    result[i] = new ClMenuItem(items[i]);
                return result;
            }
        }
        #endregion

        #region public object Tag
        public object Tag
        {
            get { return internalObject.Tag; }
            set { internalObject.Tag = value; }
        }
        #endregion

        #region public ISite Site
        public System.ComponentModel.ISite Site
        {
            get { return internalObject.Site; }
            set { internalObject.Site = value; }
        }
        #endregion

        #region public IContainer Container
        public System.ComponentModel.IContainer Container
        {
            get { return internalObject.Container; }
        }
        #endregion

        #region public IMenuItem CloneMenu()
        public IMenuItem CloneMenu()
        {
            // The native clone is a separate item, and the new wrapper hooks that clone's events,
            // so handlers on this wrapper do not carry over.
            return new ClMenuItem(internalObject.CloneMenu());
        }
        #endregion

        #region public IMenuItem MergeMenu()
        public IMenuItem MergeMenu()
        {
            // Wraps the merged item the native call produces; this wrapper still refers to the
            // original item.
            return new ClMenuItem(internalObject.MergeMenu());
        }

        public void MergeMenu(IMenuItem itemSrc)
        {
            // The source must be a ClMenuItem, since its native item is what gets merged into this
            // one.
            ClMenuItem waSrc = itemSrc as ClMenuItem;
            internalObject.MergeMenu(waSrc.NativeObject);
        }
        #endregion

        #region public void PerformClick()
        public void PerformClick()
        {
            // Raises the native Click event, which WE_Click relays to this wrapper's Click
            // handlers and to those of any other wrapper of the same native item.
            internalObject.PerformClick();
        }
        #endregion

        #region public void PerformSelect()
        public void PerformSelect()
        {
            // Raises the native Select event, which reaches the Select handlers through WE_Select
            // in the same way.
            internalObject.PerformSelect();
        }
        #endregion

        #region public override string ToString()
        public override string ToString()
        {
            return internalObject.ToString();
        }
        #endregion

        #region public IMenuItem FindMenuItem(int type, IntPtr value)
        public IMenuItem FindMenuItem(int type, IntPtr value)
        {
            // Wraps the item the native search returns, or returns null when none was found.
            System.Windows.Forms.MenuItem item = internalObject.FindMenuItem(type, value);
            return item == null ? null : new ClMenuItem(item);
        }
        #endregion

        #region public IContextMenu GetContextMenu()
        public IContextMenu GetContextMenu()
        {
            // Wraps the native context menu containing this item in a new ClContextMenu, which
            // hooks that menu's events anew.
            return new ClContextMenu(internalObject.GetContextMenu());
        }
        #endregion

        #region public IMainMenu GetMainMenu()
        public IMainMenu GetMainMenu()
        {
            // Wraps the native main menu containing this item in a new ClMainMenu.
            return new ClMainMenu(internalObject.GetMainMenu());
        }
        #endregion

        #region public void MergeMenu(IMenu menuSrc)
        public void MergeMenu(IMenu menuSrc)
        {
            // The source must be a ClMenu wrapper, whose native menu is merged into this item.
            ClMenu waSrc = menuSrc as ClMenu;
            internalObject.MergeMenu(waSrc.NativeObject);
        }
        #endregion

        #region itf public event EventClick Click
        /// <summary>
        /// Combined delegate for Click subscribers. It is changed only under lock (this), so
        /// concurrent adds and removes are not lost.
        /// </summary>
        private EventClick clickHandler;
        public event EventClick Click
        {
            add {
                lock (this)
                {
                    clickHandler += value;
                }
            }
            remove {
                lock (this)
                {
                    clickHandler -= value;
                }
            }
        }

        private void WE_Click(object sender, EventArgs e)
        {
            // Copied to a local before the null check, so a concurrent removal cannot null it
            // between check and call; the sender passed on is the native item.
            EventClick handler = clickHandler;
            if (handler != null)
                handler( sender, e );
        }
        #endregion

        #region itf public event EventPopup Popup
        /// <summary>
        /// Popup subscribers, guarded by the same lock as clickHandler.
        /// </summary>
        private EventPopup popupHandler;
        public event EventPopup Popup
        {
            add {
                lock (this)
                {
                    popupHandler += value;
                }
            }
            remove {
                lock (this)
                {
                    popupHandler -= value;
                }
            }
        }

        private void WE_Popup(object sender, EventArgs e)
        {
            EventPopup handler = popupHandler;
            if (handler != null)
                handler( sender, e );
        }
        #endregion

        #region itf public event EventSelect Select
        /// <summary>
        /// Select subscribers, guarded by the same lock as clickHandler.
        /// </summary>
        private EventSelect selectHandler;
        public event EventSelect Select
        {
            add {
                lock (this)
                {
                    selectHandler += value;
                }
            }
            remove {
                lock (this)
                {
                    selectHandler -= value;
                }
            }
        }

        private void WE_Select(object sender, EventArgs e)
        {
            EventSelect handler = selectHandler;
            if (handler != null)
                handler( sender, e );
        }
        #endregion

        #region itf public event EventDisposed Disposed
        /// <summary>
        /// Disposed subscribers, guarded by the same lock as clickHandler. The native item raises
        /// this event when it is disposed.
        /// </summary>
        private EventDisposed disposedHandler;
        public event EventDisposed Disposed
        {
            add {
                lock (this)
                {
                    disposedHandler += value;
                }
            }
            remove {
                lock (this)
                {
                    disposedHandler -= value;
                }
            }
        }

        private void WE_Disposed(object sender, EventArgs e)
        {
            EventDisposed handler = disposedHandler;
            if (handler != null)
                handler( sender, e );
        }
        #endregion
        
        #region private void InitEvents()
        private void InitEvents()
        {
            // Runs once per constructor call. A native item that is wrapped several times raises
            // each event once per wrapper, and each relay reaches only its own wrapper's handlers.
            internalObject.Click += new System.EventHandler( WE_Click );
            internalObject.Popup += new System.EventHandler( WE_Popup );
            internalObject.Select += new System.EventHandler( WE_Select );
            internalObject.Disposed += new System.EventHandler( WE_Disposed );
        }
        #endregion
    }
}
