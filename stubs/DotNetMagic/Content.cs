// Stand-in for Crownwood DotNetMagic (a commercial docking/tab library that no registry serves):
// Content (a control docked by the DockingManager), its collection, and the docking states.
// Plain WinForms; only the members the code calls.
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Crownwood.DotNetMagic.Docking
{
    /// <summary>
    /// Where a content docks. There is no floating in this stand-in.
    /// </summary>
    public enum State
    {
        DockLeft,
        DockRight,
        DockTop,
        DockBottom,
        Floating,
    }

    public class Content
    {
        private readonly DockingManager manager;
        private Control control;
        private string title;
        private string fullTitle;
        private string uniqueName;

        internal Content(DockingManager manager, Control control, string title)
        {
            this.manager = manager;
            this.control = control;
            this.title = title;
            this.fullTitle = title;
            this.uniqueName = title;
            DockState = State.DockLeft;
        }

        public string UniqueName
        {
            get { return uniqueName; }
            set { uniqueName = value; }
        }

        public string Title
        {
            get { return title; }
            set { title = value; manager.TitleChanged(this); }
        }

        public string FullTitle
        {
            get { return fullTitle; }
            set { fullTitle = value; manager.TitleChanged(this); }
        }

        public Icon Icon { get; set; }

        public Control Control
        {
            get { return control; }
            set { manager.ReplaceControl(this, control, value); control = value; }
        }

        /// <summary>
        /// True while the content is shown in its zone (also while its zone is auto-hidden).
        /// </summary>
        public bool Visible { get; internal set; }

        public bool CloseOnHide { get; set; }

        public bool IsAutoHidden
        {
            get { return Visible && manager.IsZoneAutoHidden(DockState); }
        }

        internal State DockState { get; set; }

        /// <summary>
        /// Makes this the selected tab of its zone.
        /// </summary>
        public void BringToFront()
        {
            manager.Select(this);
        }
    }

    public class ContentCollection : IEnumerable
    {
        private readonly DockingManager manager;
        private readonly List<Content> list = new List<Content>();

        internal ContentCollection(DockingManager manager)
        {
            this.manager = manager;
        }

        public int Count { get { return list.Count; } }

        public Content this[int index] { get { return list[index]; } }

        public Content this[string uniqueName]
        {
            get
            {
                foreach (Content c in list)
                    if (c.UniqueName == uniqueName)
                        return c;
                return null;
            }
        }

        /// <summary>
        /// Wraps the control in a new content; it shows once the manager is told where.
        /// </summary>
        public Content Add(Control control, string title)
        {
            Content c = new Content(manager, control, title);
            list.Add(c);
            return c;
        }

        public void Remove(Content content)
        {
            manager.HideContent(content);
            list.Remove(content);
        }

        public bool Contains(Content content)
        {
            return list.Contains(content);
        }

        public IEnumerator GetEnumerator()
        {
            return list.GetEnumerator();
        }
    }

    /// <summary>
    /// A floating window holding contents. This stand-in never floats contents, so none is made.
    /// </summary>
    public class FloatingForm : Form
    {
    }

    /// <summary>
    /// Details of a docking window (its title bar parts).
    /// </summary>
    public class WindowDetail : Control
    {
    }
}
