// Stand-in for Crownwood DotNetMagic (a commercial docking/tab library that no registry serves):
// TabbedGroups, its tabbed document area. Here one WinForms TabControl (no nested groups), a close
// button, and the page events the workbench and the plugins use.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Crownwood.DotNetMagic.Controls
{
    /// <summary>
    /// Raised before a page closes through the close button or the page menu; Cancel keeps it.
    /// </summary>
    public class TGCloseRequestEventArgs : CancelEventArgs
    {
        private readonly TabPage tabPage;

        public TGCloseRequestEventArgs(TabPage tabPage)
        {
            this.tabPage = tabPage;
        }

        public TabPage TabPage { get { return tabPage; } }
    }

    /// <summary>
    /// Raised before the page menu shows; Cancel stops it. A plugin's handler takes it as a
    /// close request (IR33Plugin casts it so).
    /// </summary>
    public class TGContextMenuEventArgs : TGCloseRequestEventArgs
    {
        public TGContextMenuEventArgs(TabPage tabPage) : base(tabPage)
        {
        }
    }

    public class TabbedGroups : UserControl
    {
        public delegate void PageContextMenuHandler(TabbedGroups tg, TGContextMenuEventArgs e);
        public delegate void PageCloseRequestHandler(TabbedGroups tg, TGCloseRequestEventArgs e);
        public delegate void PageChangeHandler(TabbedGroups tg, TabPage tp);

        public event PageContextMenuHandler PageContextMenu;
        public event PageCloseRequestHandler PageCloseRequest;
        public event PageChangeHandler PageChanged;

        private readonly TabControl tabs;
        private readonly Label closeButton;
        private readonly ContextMenuStrip pageMenu;

        public TabbedGroups()
        {
            tabs = new TabControl();
            tabs.Dock = DockStyle.Fill;
            tabs.SelectedIndexChanged += delegate { OnPageChanged(); };
            tabs.MouseUp += new MouseEventHandler(tabs_MouseUp);

            closeButton = new Label();
            closeButton.Text = "x";
            closeButton.TextAlign = ContentAlignment.MiddleCenter;
            closeButton.BorderStyle = BorderStyle.FixedSingle;
            closeButton.Cursor = Cursors.Hand;
            closeButton.Size = new Size(18, 18);
            closeButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            closeButton.Visible = false;
            closeButton.Click += delegate { ClosePage(SelectedPage); };

            pageMenu = new ContextMenuStrip();
            pageMenu.Items.Add("Close", null, delegate { ClosePage(SelectedPage); });

            Controls.Add(closeButton);
            Controls.Add(tabs);
            closeButton.BringToFront();
            Resize += delegate { PlaceCloseButton(); };
        }

        /// <summary>
        /// The pages in tab order. Each page holds its document control, filling it.
        /// </summary>
        public TabControl.TabPageCollection TabPages
        {
            get { return tabs.TabPages; }
        }

        public TabPage SelectedPage
        {
            get { return tabs.SelectedTab; }
            set { tabs.SelectedTab = value; }
        }

        /// <summary>
        /// Adds a page showing the control and returns it; the first page added is selected.
        /// </summary>
        public TabPage AddPage(string name, string title, Control control)
        {
            TabPage page = new TabPage(title);
            page.Name = name;
            if (control != null)
            {
                if (control is Form)
                {
                    Form f = (Form)control;
                    f.TopLevel = false;
                    f.FormBorderStyle = FormBorderStyle.None;
                }
                control.Dock = DockStyle.Fill;
                page.Controls.Add(control);
                control.Visible = true;
            }
            tabs.TabPages.Add(page);
            closeButton.Visible = true;
            if (tabs.TabPages.Count == 1)
                OnPageChanged();
            return page;
        }

        /// <summary>
        /// Takes the page out of the tabs; its control is detached, not disposed.
        /// </summary>
        public void RemovePage(TabPage page)
        {
            if (page == null || !tabs.TabPages.Contains(page))
                return;
            page.Controls.Clear();
            tabs.TabPages.Remove(page);
            closeButton.Visible = tabs.TabPages.Count > 0;
        }

        /// <summary>
        /// Asks PageCloseRequest and removes the page unless a handler cancels. True when the
        /// page is gone.
        /// </summary>
        public bool ClosePage(TabPage page)
        {
            if (page == null)
                return false;
            TGCloseRequestEventArgs e = new TGCloseRequestEventArgs(page);
            if (PageCloseRequest != null)
                PageCloseRequest(this, e);
            if (e.Cancel)
                return false;
            RemovePage(page);
            return true;
        }

        private void OnPageChanged()
        {
            if (PageChanged != null)
                PageChanged(this, tabs.SelectedTab);
        }

        private void tabs_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right)
                return;
            for (int i = 0; i < tabs.TabCount; i++)
            {
                if (tabs.GetTabRect(i).Contains(e.Location))
                {
                    tabs.SelectedIndex = i;
                    TGContextMenuEventArgs args = new TGContextMenuEventArgs(tabs.TabPages[i]);
                    if (PageContextMenu != null)
                        PageContextMenu(this, args);
                    if (!args.Cancel)
                        pageMenu.Show(tabs, e.Location);
                    return;
                }
            }
        }

        private void PlaceCloseButton()
        {
            closeButton.Location = new Point(Width - closeButton.Width - 2, 1);
        }
    }
}
