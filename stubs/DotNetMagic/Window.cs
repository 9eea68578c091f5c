// Stand-in for Crownwood DotNetMagic (a commercial docking/tab library that no registry serves):
// Window, the docked panel on one side of the container that shows its visible contents as
// tabs, with a title bar (auto-hide pin, close) and, while auto-hidden, a narrow strip of buttons.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Crownwood.DotNetMagic.Docking
{
    public class Window : Panel
    {
        internal const int StripSize = 24;

        private readonly DockingManager manager;
        private readonly State state;
        private readonly Panel header;
        private readonly Label caption;
        private readonly Label pinButton;
        private readonly Label closeButton;
        private readonly TabControl tabs;
        private readonly FlowLayoutPanel strip;
        private readonly List<Content> shown = new List<Content>();
        private bool autoHidden;
        private bool slidOut;
        private int dockedSize = 200;

        internal Window(DockingManager manager, State state)
        {
            this.manager = manager;
            this.state = state;
            Name = "Docking." + state;

            header = new Panel();
            header.Dock = DockStyle.Top;
            header.Height = 20;
            header.BackColor = SystemColors.ActiveCaption;

            caption = new Label();
            caption.Dock = DockStyle.Fill;
            caption.TextAlign = ContentAlignment.MiddleLeft;
            caption.ForeColor = SystemColors.ActiveCaptionText;

            pinButton = NewHeaderButton("-");
            pinButton.Click += delegate { AutoHidden = !autoHidden; };
            closeButton = NewHeaderButton("x");
            closeButton.Click += delegate
            {
                Content c = SelectedContent;
                if (c != null)
                    manager.UserHide(c);
            };
            header.Controls.Add(caption);
            header.Controls.Add(pinButton);
            header.Controls.Add(closeButton);
            header.MouseUp += new MouseEventHandler(header_MouseUp);
            caption.MouseUp += new MouseEventHandler(header_MouseUp);

            tabs = new TabControl();
            tabs.Dock = DockStyle.Fill;
            tabs.Alignment = TabAlignment.Bottom;
            tabs.SelectedIndexChanged += delegate { UpdateCaption(); };

            strip = new FlowLayoutPanel();
            strip.Dock = DockStyle.Fill;
            strip.Visible = false;
            strip.FlowDirection = (state == State.DockBottom) ? FlowDirection.LeftToRight : FlowDirection.TopDown;

            Controls.Add(tabs);
            Controls.Add(header);
            Controls.Add(strip);

            Enter += delegate { manager.RaiseWindowActivated(this, true); };
            Leave += delegate { manager.RaiseWindowActivated(this, false); };
            ApplySize();
        }

        private static Label NewHeaderButton(string text)
        {
            Label b = new Label();
            b.Text = text;
            b.Dock = DockStyle.Right;
            b.Width = 18;
            b.TextAlign = ContentAlignment.MiddleCenter;
            b.ForeColor = SystemColors.ActiveCaptionText;
            b.Cursor = Cursors.Hand;
            return b;
        }

        /// <summary>
        /// The control of the selected content.
        /// </summary>
        public new Control ActiveControl
        {
            get
            {
                Content c = SelectedContent;
                return (c == null) ? null : c.Control;
            }
        }

        public string FullTitle
        {
            get
            {
                Content c = SelectedContent;
                return (c == null) ? string.Empty : c.FullTitle;
            }
        }

        internal State State { get { return state; } }

        internal List<Content> Shown { get { return shown; } }

        internal Content SelectedContent
        {
            get
            {
                if (tabs.SelectedTab == null)
                    return null;
                return tabs.SelectedTab.Tag as Content;
            }
        }

        /// <summary>
        /// The docked width (left, right) or height (bottom), kept while auto-hidden.
        /// </summary>
        internal int DockedSize
        {
            get { return dockedSize; }
            set { dockedSize = Math.Max(value, StripSize * 2); ApplySize(); }
        }

        internal bool AutoHidden
        {
            get { return autoHidden; }
            set
            {
                if (!autoHidden && value)
                    dockedSize = (state == State.DockBottom) ? Height : Width;
                autoHidden = value;
                slidOut = false;
                ApplySize();
            }
        }

        internal void AddContent(Content c)
        {
            if (shown.Contains(c))
                return;
            shown.Add(c);
            TabPage page = new TabPage(c.Title);
            page.Tag = c;
            if (c.Control != null)
            {
                c.Control.Dock = DockStyle.Fill;
                page.Controls.Add(c.Control);
                c.Control.Visible = true;
            }
            tabs.TabPages.Add(page);
            tabs.SelectedTab = page;
            RebuildStrip();
            Visible = true;
            UpdateCaption();
        }

        internal void RemoveContent(Content c)
        {
            if (!shown.Contains(c))
                return;
            shown.Remove(c);
            TabPage page = PageOf(c);
            if (page != null)
            {
                page.Controls.Clear();
                tabs.TabPages.Remove(page);
            }
            RebuildStrip();
            Visible = shown.Count > 0;
            UpdateCaption();
        }

        internal void ReplaceControl(Content c, Control oldControl, Control newControl)
        {
            TabPage page = PageOf(c);
            if (page == null)
                return;
            page.Controls.Clear();
            if (newControl != null)
            {
                newControl.Dock = DockStyle.Fill;
                page.Controls.Add(newControl);
            }
        }

        internal void Select(Content c)
        {
            TabPage page = PageOf(c);
            if (page != null)
                tabs.SelectedTab = page;
        }

        /// <summary>
        /// Shows the auto-hidden window at its docked size until it is pinned or hidden again.
        /// </summary>
        internal void SlideOut(Content c)
        {
            if (!autoHidden)
                return;
            slidOut = true;
            ApplySize();
            Select(c);
        }

        internal void TitleChanged(Content c)
        {
            TabPage page = PageOf(c);
            if (page != null)
                page.Text = c.Title;
            RebuildStrip();
            UpdateCaption();
        }

        private TabPage PageOf(Content c)
        {
            foreach (TabPage p in tabs.TabPages)
                if (p.Tag == c)
                    return p;
            return null;
        }

        private void ApplySize()
        {
            bool collapsed = autoHidden && !slidOut;
            tabs.Visible = !collapsed;
            header.Visible = !collapsed;
            strip.Visible = collapsed;
            pinButton.Text = autoHidden ? "+" : "-";
            int size = collapsed ? StripSize : dockedSize;
            if (state == State.DockBottom)
                Height = size;
            else
                Width = size;
        }

        private void RebuildStrip()
        {
            strip.Controls.Clear();
            foreach (Content c in shown)
            {
                Button b = new Button();
                b.Text = c.Title;
                b.AutoSize = true;
                b.Tag = c;
                b.Click += delegate(object sender, EventArgs e) { SlideOut((Content)((Control)sender).Tag); };
                strip.Controls.Add(b);
            }
        }

        private void UpdateCaption()
        {
            Content c = SelectedContent;
            caption.Text = (c == null) ? string.Empty : c.FullTitle;
        }

        private void header_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
                manager.RaiseContextMenu(this, header, e.Location);
        }
    }
}
