/*
 * Wraps a Windows Forms context menu behind IContextMenu. Each member forwards to the native menu
 * the wrapper holds, and any native menu, item or control that comes back is wrapped in a new
 * wrapper object. Both constructors store the native menu and then call InitEvents, which attaches
 * private relays to the native Popup, Collapse and Disposed events. Those relays pass each native
 * event, with its native sender, on to the handlers added through this wrapper's own events.
 * Arguments typed by interface must be the matching wrapper classes, because their native objects
 * are read directly.
 */
using System;
using System.ComponentModel;
using System.Resources;
using System.Windows.Forms;
using GUIEngine.WorkBench;

namespace GUIEngine.WorkBench.ControlContainer
{
    internal class ClContextMenu : IContextMenu
    {
        /// <summary>
        /// The native menu that every member reads from and writes to; it is set only by a
        /// constructor.
        /// </summary>
        private System.Windows.Forms.ContextMenu internalObject;

        internal System.Windows.Forms.ContextMenu NativeObject
        {
            get { return internalObject; }
        }

        #region public ClContextMenu()
        public ClContextMenu()
        {
            internalObject = new System.Windows.Forms.ContextMenu();
            InitEvents();
        }
        #endregion

        #region public ClContextMenu(System.Windows.Forms.ContextMenu obj)
        /// <summary>
        /// Wraps an existing native menu without copying it, so changes made through this wrapper
        /// show on the native menu itself. Each wrapper hooks the native events again, so handlers
        /// added to one wrapper are not raised through another wrapper of the same menu.
        /// </summary>
        public ClContextMenu(System.Windows.Forms.ContextMenu obj)
        {
            internalObject = obj;
            InitEvents();
        }
        #endregion

        #region public IControl SourceControl
        public IControl SourceControl
        {
            // A new ClControl is built on each read, so two reads give distinct wrapper objects
            // around the same native control.
            get { return new ClControl(internalObject.SourceControl); }
        }
        #endregion

        #region public RightToLeft RightToLeft
        public RightToLeft RightToLeft
        {
            // Values are converted through EnumRightToLeft in both directions, keeping the
            // interface's RightToLeft type apart from the native one.
            get { return EnumRightToLeft.I2W_RightToLeft(internalObject.RightToLeft); }
            set { internalObject.RightToLeft = EnumRightToLeft.W2I_RightToLeft(value); }
        }
        #endregion

        #region public IntPtr Handle
        public IntPtr Handle
        {
            get { return internalObject.Handle; }
        }
        #endregion

        #region public bool IsParent
        public bool IsParent
        {
            get { return internalObject.IsParent; }
        }
        #endregion

        #region public IMenuItem MdiListItem
        public IMenuItem MdiListItem
        {
            // Returns null rather than a wrapper when the native menu has no such item; otherwise
            // a new ClMenuItem is made on each read.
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
                // Builds a snapshot: one new ClMenuItem per native item, in collection order.
                // Later additions or removals do not change an array already returned, and an
                // empty menu gives an empty array rather than null.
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

        #region public void Show(IControl control, IPoint pos)
        public void Show(IControl control, IPoint pos)
        {
            // Both arguments must be ClControl and ClPoint wrappers, since the native control and
            // point are taken from them; the menu appears at pos relative to that control.
            ClControl waCtrl = control as ClControl;
            ClPoint waPos = pos as ClPoint;
            internalObject.Show((System.Windows.Forms.Control)waCtrl.NativeObject, waPos.NativeObject);
        }
        #endregion

        #region public IMenuItem FindMenuItem(int type, IntPtr value)
        public IMenuItem FindMenuItem(int type, IntPtr value)
        {
            // A native search that finds nothing is passed on as null instead of as an empty
            // wrapper.
            System.Windows.Forms.MenuItem item = internalObject.FindMenuItem(type, value);
            return item == null ? null : new ClMenuItem(item);
        }
        #endregion

        #region public IContextMenu GetContextMenu()
        public IContextMenu GetContextMenu()
        {
            return new ClContextMenu(internalObject.GetContextMenu());
        }
        #endregion

        #region public IMainMenu GetMainMenu()
        public IMainMenu GetMainMenu()
        {
            return new ClMainMenu(internalObject.GetMainMenu());
        }
        #endregion

        #region public void MergeMenu(IMenu menuSrc)
        public void MergeMenu(IMenu menuSrc)
        {
            // The source must be a ClMenu wrapper, because its native menu is what gets merged
            // into this one.
            ClMenu waSrc = menuSrc as ClMenu;
            internalObject.MergeMenu(waSrc.NativeObject);
        }
        #endregion

        #region public void Dispose()
        public void Dispose()
        {
            // Disposing the native menu raises its Disposed event, which WE_Disposed relays to
            // this wrapper's Disposed handlers.
            internalObject.Dispose();
        }
        #endregion

        #region itf public event EventPopup Popup
        /// <summary>
        /// Combined delegate for Popup subscribers. The add and remove accessors change it under
        /// lock (this), so two threads subscribing at once cannot overwrite each other's change.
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
            // The delegate is copied to a local first, so a removal on another thread between the
            // null check and the call cannot leave it null.
            EventPopup handler = popupHandler;
            if (handler != null)
                handler( sender, e );
        }
        #endregion

        #region itf public event EventCollapse Collapse
        private EventCollapse collapseHandler;
        public event EventCollapse Collapse
        {
            add {
                lock (this)
                {
                    collapseHandler += value;
                }
            }
            remove {
                lock (this)
                {
                    collapseHandler -= value;
                }
            }
        }

        private void WE_Collapse(object sender, EventArgs e)
        {
            // Same copy-then-call pattern as WE_Popup; the sender passed on is the native menu,
            // not this wrapper.
            EventCollapse handler = collapseHandler;
            if (handler != null)
                handler( sender, e );
        }
        #endregion

        #region itf public event EventDisposed Disposed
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
            // The native menu keeps these three delegates, and with them this wrapper, for as long
            // as the native menu lives.
            internalObject.Popup += new System.EventHandler( WE_Popup );
            internalObject.Collapse += new System.EventHandler( WE_Collapse );
            internalObject.Disposed += new System.EventHandler( WE_Disposed );
        }
        #endregion
    }
}
