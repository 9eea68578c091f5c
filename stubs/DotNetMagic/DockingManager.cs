// Stand-in for Crownwood DotNetMagic (a commercial docking/tab library that no registry serves):
// DockingManager. Docks contents in a window on the left, right or bottom of the container
// around the inner control (the document area), shows, hides and auto-hides them, and saves and
// loads their layout in an XML file of its own. No floating windows. Plain WinForms.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Crownwood.DotNetMagic.Common;

namespace Crownwood.DotNetMagic.Docking
{
    public class DockingManager
    {
        public delegate void ContentHandler(Content c, EventArgs cea);
        public delegate void ContentHidingHandler(Content c, CancelEventArgs cea);
        public delegate void FloatingFormHandler(DockingManager dm, FloatingForm ff);
        public delegate void WindowHandler(DockingManager dm, Window wd);
        public delegate void ContextMenuHandler(ContentCollection cc, ContextMenuStrip cms, CancelEventArgs cea);
        public delegate void SaveCustomConfigHandler(XmlTextWriter xmlOut);
        public delegate void LoadCustomConfigHandler(XmlTextReader xmlIn);

        public event ContentHandler ContentShown;
        public event ContentHandler ContentHidden;
        public event ContentHidingHandler ContentHiding;
        /// <summary>
        /// FloatingFormActivated and FloatingFormSdockFromDragAction are never raised in this stub,
        /// since it makes no floating forms, unlike the library, where floating windows exist and
        /// raise them.
        /// </summary>
        public event FloatingFormHandler FloatingFormActivated;
        public event FloatingFormHandler FloatingFormSdockFromDragAction;
        public event WindowHandler WindowActivated;
        public event WindowHandler WindowDeactivated;
        public event ContextMenuHandler ContextMenu;
        public event SaveCustomConfigHandler SaveCustomConfig;
        public event LoadCustomConfigHandler LoadCustomConfig;

        private readonly Control container;
        private readonly ContentCollection contents;
        private readonly Dictionary<State, Window> windows = new Dictionary<State, Window>();
        private readonly Dictionary<State, Splitter> splitters = new Dictionary<State, Splitter>();
        private Control innerControl;
        private Control outerControl;

        public DockingManager(ContainerControl container, VisualStyle style)
            : this((Control)container, style)
        {
        }

        public DockingManager(ToolStripContentPanel container, VisualStyle style)
            : this((Control)container, style)
        {
        }

        private DockingManager(Control container, VisualStyle style)
        {
            this.container = container;
            Style = style;
            contents = new ContentCollection(this);
        }

        public Control Container { get { return container; } }

        public ContentCollection Contents { get { return contents; } }

        public VisualStyle Style { get; set; }

        public bool StubsShowAll { get; set; }

        /// <summary>
        /// The control that fills the space the docked windows leave (the document area).
        /// </summary>
        public Control InnerControl
        {
            get { return innerControl; }
            set
            {
                if (innerControl != null && innerControl.Parent == container)
                    container.Controls.Remove(innerControl);
                innerControl = value;
                if (innerControl != null)
                {
                    innerControl.Dock = DockStyle.Fill;
                    if (innerControl.Parent != container)
                        container.Controls.Add(innerControl);
                    innerControl.BringToFront();
                }
            }
        }

        /// <summary>
        /// A control docked windows stay inside of; kept as given.
        /// </summary>
        public Control OuterControl
        {
            get { return outerControl; }
            set { outerControl = value; }
        }

        public void AddContentWithState(Content content, State state)
        {
            if (!contents.Contains(content))
                return;
            // Floating and DockTop both land in the left window in this stub, whereas the library
            // itself can float a content or dock it along the top.
            content.DockState = (state == State.Floating || state == State.DockTop) ? State.DockLeft : state;
            ShowContent(content);
        }

        public void ShowContent(Content content)
        {
            if (content == null || content.Visible)
                return;
            WindowOf(content.DockState).AddContent(content);
            content.Visible = true;
            if (ContentShown != null)
                ContentShown(content, EventArgs.Empty);
        }

        public void HideContent(Content content)
        {
            HideContent(content, true, true, true);
        }

        /// <summary>
        /// record and reorder are kept for the callers; raiseEvents false hides without
        /// ContentHidden.
        /// </summary>
        public void HideContent(Content content, bool record, bool reorder, bool raiseEvents)
        {
            if (content == null || !content.Visible)
                return;
            Window w;
            if (windows.TryGetValue(content.DockState, out w))
                w.RemoveContent(content);
            content.Visible = false;
            if (raiseEvents && ContentHidden != null)
                ContentHidden(content, EventArgs.Empty);
        }

        /// <summary>
        /// Slides out the auto-hidden window that holds the content.
        /// </summary>
        public void BringAutoHideIntoView(Content content)
        {
            Window w;
            if (content != null && content.Visible && windows.TryGetValue(content.DockState, out w))
                w.SlideOut(content);
        }

        /// <summary>
        /// Pins (false) or auto-hides (true) the window on the content's side.
        /// </summary>
        public void ToggleContentAutoHide(Content content)
        {
            Window w;
            if (content != null && windows.TryGetValue(content.DockState, out w))
                w.AutoHidden = !w.AutoHidden;
        }

        internal bool IsZoneAutoHidden(State state)
        {
            Window w;
            return windows.TryGetValue(state, out w) && w.AutoHidden;
        }

        internal void Select(Content content)
        {
            Window w;
            if (content.Visible && windows.TryGetValue(content.DockState, out w))
                w.Select(content);
        }

        internal void TitleChanged(Content content)
        {
            Window w;
            if (windows.TryGetValue(content.DockState, out w))
                w.TitleChanged(content);
        }

        internal void ReplaceControl(Content content, Control oldControl, Control newControl)
        {
            Window w;
            if (content.Visible && windows.TryGetValue(content.DockState, out w))
                w.ReplaceControl(content, oldControl, newControl);
        }

        /// <summary>
        /// The close button of a window: ContentHiding may cancel, else the content hides.
        /// </summary>
        internal void UserHide(Content content)
        {
            CancelEventArgs e = new CancelEventArgs();
            if (ContentHiding != null)
                ContentHiding(content, e);
            if (!e.Cancel)
                HideContent(content);
        }

        internal void RaiseWindowActivated(Window w, bool activated)
        {
            WindowHandler h = activated ? WindowActivated : WindowDeactivated;
            if (h != null)
                h(this, w);
        }

        internal void RaiseContextMenu(Window w, Control at, Point location)
        {
            ContentCollection cc = new ContentCollection(this);
            ContextMenuStrip cms = new ContextMenuStrip();
            Content selected = w.SelectedContent;
            cms.Items.Add("Hide", null, delegate { if (selected != null) UserHide(selected); });
            cms.Items.Add("Auto Hide", null, delegate { w.AutoHidden = !w.AutoHidden; });
            CancelEventArgs e = new CancelEventArgs();
            if (ContextMenu != null)
                ContextMenu(cc, cms, e);
            if (!e.Cancel)
                cms.Show(at, location);
        }

        private Window WindowOf(State state)
        {
            Window w;
            if (windows.TryGetValue(state, out w))
                return w;
            w = new Window(this, state);
            Splitter s = new Splitter();
            switch (state)
            {
                case State.DockRight:
                    w.Dock = DockStyle.Right;
                    s.Dock = DockStyle.Right;
                    break;
                case State.DockBottom:
                    w.Dock = DockStyle.Bottom;
                    s.Dock = DockStyle.Bottom;
                    break;
                default:
                    w.Dock = DockStyle.Left;
                    s.Dock = DockStyle.Left;
                    break;
            }
            w.VisibleChanged += delegate { s.Visible = w.Visible; };
            windows[state] = w;
            splitters[state] = s;
            // Docked controls lay out from the back of the z-order, so the window goes behind its
            // splitter and the inner control stays in front, filling what is left.
            container.Controls.Add(s);
            container.Controls.Add(w);
            w.SendToBack();
            s.BringToFront();
            if (innerControl != null)
                innerControl.BringToFront();
            return w;
        }

        /// <summary>
        /// Writes the windows' sizes and auto-hide states, each content's side and visibility,
        /// then the custom data the SaveCustomConfig handlers write.
        /// </summary>
        public void SaveConfigToFile(string filename)
        {
            string dir = Path.GetDirectoryName(filename);
            if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
                Directory.CreateDirectory(dir);
            using (XmlTextWriter xmlOut = new XmlTextWriter(filename, System.Text.Encoding.UTF8))
            {
                xmlOut.Formatting = Formatting.Indented;
                xmlOut.WriteStartDocument();
                xmlOut.WriteStartElement("DockingConfig");
                xmlOut.WriteStartElement("Windows");
                foreach (Window w in windows.Values)
                {
                    xmlOut.WriteStartElement("Window");
                    xmlOut.WriteAttributeString("State", w.State.ToString());
                    xmlOut.WriteAttributeString("Size", w.DockedSize.ToString());
                    xmlOut.WriteAttributeString("AutoHidden", w.AutoHidden.ToString());
                    xmlOut.WriteEndElement();
                }
                xmlOut.WriteEndElement();
                xmlOut.WriteStartElement("Contents");
                foreach (Content c in contents)
                {
                    xmlOut.WriteStartElement("Content");
                    xmlOut.WriteAttributeString("UniqueName", c.UniqueName);
                    xmlOut.WriteAttributeString("State", c.DockState.ToString());
                    xmlOut.WriteAttributeString("Visible", c.Visible.ToString());
                    xmlOut.WriteEndElement();
                }
                xmlOut.WriteEndElement();
                xmlOut.WriteStartElement("CustomToSave");
                if (SaveCustomConfig != null)
                    SaveCustomConfig(xmlOut);
                xmlOut.WriteEndElement();
                xmlOut.WriteEndElement();
                xmlOut.WriteEndDocument();
            }
        }

        /// <summary>
        /// Reads back what SaveConfigToFile wrote: contents not named in the file stay as they
        /// are. The LoadCustomConfig handlers get the reader on the first element of the custom
        /// data. A file that is not such a layout throws.
        /// </summary>
        public void LoadConfigFromFile(string filename)
        {
            using (XmlTextReader xmlIn = new XmlTextReader(filename))
            {
                xmlIn.WhitespaceHandling = WhitespaceHandling.None;
                xmlIn.MoveToContent();
                if (xmlIn.Name != "DockingConfig")
                    throw new ArgumentException("Not a docking layout: " + filename);
                while (xmlIn.Read())
                {
                    if (xmlIn.NodeType != XmlNodeType.Element)
                        continue;
                    if (xmlIn.Name == "Window")
                    {
                        State state = (State)Enum.Parse(typeof(State), xmlIn.GetAttribute("State"));
                        Window w = WindowOf(state);
                        w.DockedSize = Convert.ToInt32(xmlIn.GetAttribute("Size"));
                        w.AutoHidden = Convert.ToBoolean(xmlIn.GetAttribute("AutoHidden"));
                        w.Visible = w.Shown.Count > 0;
                    }
                    else if (xmlIn.Name == "Content")
                    {
                        Content c = contents[xmlIn.GetAttribute("UniqueName")];
                        if (c == null)
                            continue;
                        State state = (State)Enum.Parse(typeof(State), xmlIn.GetAttribute("State"));
                        bool visible = Convert.ToBoolean(xmlIn.GetAttribute("Visible"));
                        if (c.DockState != state)
                        {
                            HideContent(c);
                            c.DockState = state;
                        }
                        if (visible)
                            ShowContent(c);
                        else
                            HideContent(c);
                    }
                    else if (xmlIn.Name == "CustomToSave")
                    {
                        if (xmlIn.IsEmptyElement || !xmlIn.Read())
                            break;
                        if (xmlIn.NodeType == XmlNodeType.Element && LoadCustomConfig != null)
                            LoadCustomConfig(xmlIn);
                        break;
                    }
                }
            }
        }
    }
}
