namespace GUIEngine.WorkBench.DocumentContainer
{
    #region USE

    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using Crownwood.DotNetMagic.Controls;
    using GUIEngine.WorkBench.ControlContainer;
    using GUIEngine.WorkBench.ControlEventArgs;
    #endregion USE

    /// <summary>
    /// The documents of the workbench, one tab each in the document area (the TabbedGroups the
    /// control container docks its panels around), grouped by context. The tabs of a context are
    /// there while it is shown; documents of the GLOBAL context are shown under every context.
    /// Closing a tab asks PageCloseRequest, which may cancel; a closed document leaves the
    /// container. A context's layout is the document that was in front.
    /// </summary>
    public class ClDocumentContainer : IDocumentContainer
    {
        public event EventPageChangedDelegate PageChanged;
        public event EventPageCloseRequestDelegate PageCloseRequest;
        public event EventPageLoadedDelegate PageLoaded;

        private readonly ClControlContainer controlContainer;
        private readonly ClContextManager docContextManager = new ClContextManager();
        private readonly Dictionary<ClDocumentItem, TabPage> pages = new Dictionary<ClDocumentItem, TabPage>();
        private readonly List<string> shownContexts = new List<string>();
        private readonly Dictionary<string, string> layouts = new Dictionary<string, string>();
        private TabbedGroups tabbedGroups;
        private int updating;

        public ClDocumentContainer(ClControlContainer controlContainer)
        {
            this.controlContainer = controlContainer;
        }

        /// <summary>
        /// The tabbed document area: the control container's inner control, once docking is set
        /// up.
        /// </summary>
        public object MDIManagerControl
        {
            get { return Tabs; }
        }

        private TabbedGroups Tabs
        {
            get
            {
                if (tabbedGroups == null && controlContainer != null && controlContainer.DockingManagerControl != null)
                {
                    tabbedGroups = controlContainer.DockingManagerInnerControl as TabbedGroups;
                    if (tabbedGroups != null)
                    {
                        tabbedGroups.PageChanged += new TabbedGroups.PageChangeHandler(tabbedGroups_PageChanged);
                        tabbedGroups.PageCloseRequest += new TabbedGroups.PageCloseRequestHandler(tabbedGroups_PageCloseRequest);
                    }
                }
                return tabbedGroups;
            }
        }

        public List<string> Contexts
        {
            get { return new List<string>(docContextManager.Keys); }
        }

        /// <summary>
        /// Registers the document and, when its context is shown (or is GLOBAL), puts it in front
        /// and raises PageLoaded. A name already present only brings that document to the front.
        /// Returns the document's index in Documents().
        /// </summary>
        public int Add(string name, string text, string context, IDocumentView document)
        {
            ClDocumentItem item = Find(name);
            if (item == null)
            {
                item = new ClDocumentItem();
                item.Name = name;
                item.Document = document;
                item.Text = text;
                item.Context = context;
                item.Visible = true;
                docContextManager.Add(context).AddItem(name, item);
            }
            if (IsShown(item.Context))
            {
                bool loaded = !pages.ContainsKey(item);
                TabPage page = ShowPage(item);
                if (Tabs != null)
                    Tabs.SelectedPage = page;
                if (loaded)
                    RaisePageLoaded(item);
            }
            return Documents().IndexOf(item);
        }

        /// <summary>
        /// Takes the document of that context out of the container and its tab away.
        /// </summary>
        public void Remove(string context, string name)
        {
            ClContextItems items = docContextManager.Search(context);
            if (items == null)
                return;
            ClDocumentItem item = items.Search(name) as ClDocumentItem;
            if (item == null)
                return;
            items.Remove(name);
            HidePage(item);
        }

        /// <summary>
        /// As Remove, and a document that is not in that context is looked for in the others.
        /// </summary>
        public void RemoveEx(string context, string name)
        {
            ClDocumentItem item = Find(name);
            ClContextItems items = docContextManager.Search(context);
            if (items != null && items.Search(name) != null)
            {
                Remove(context, name);
            }
            else if (item != null)
            {
                Remove(item.Context, name);
            }
        }

        public List<IDocumentItem> Documents()
        {
            List<IDocumentItem> result = new List<IDocumentItem>();
            foreach (ClContextItems items in docContextManager.Values)
                foreach (object o in items.Values)
                    if (o is IDocumentItem)
                        result.Add((IDocumentItem)o);
            return result;
        }

        /// <summary>
        /// The document in front, when it belongs to the context; else null.
        /// </summary>
        public IDocumentItem Selected(string context)
        {
            if (Tabs == null || Tabs.SelectedPage == null)
                return null;
            ClDocumentItem item = ItemOf(Tabs.SelectedPage);
            if (item != null && item.Context == context)
                return item;
            return null;
        }

        public IDocumentItem Search(string name)
        {
            return Find(name);
        }

        /// <summary>
        /// Puts the tabs of the context's documents up (those not marked Hidden).
        /// </summary>
        public void Show(string context, bool refresh)
        {
            if (!shownContexts.Contains(context))
                shownContexts.Add(context);
            ClContextItems items = docContextManager.Search(context);
            if (items != null)
            {
                foreach (object o in new List<object>(items.Values))
                {
                    ClDocumentItem item = o as ClDocumentItem;
                    if (item != null && !item.Hidden && !pages.ContainsKey(item))
                    {
                        ShowPage(item);
                        RaisePageLoaded(item);
                    }
                }
            }
            if (refresh)
                RefreshIDE();
        }

        /// <summary>
        /// Show, then the document that was in front when the context's layout was saved comes
        /// to the front again.
        /// </summary>
        public void ShowEx(string context, bool refresh)
        {
            Show(context, refresh);
            LoadLayout(context);
        }

        /// <summary>
        /// Takes the tabs of the context's documents away; the documents stay registered.
        /// </summary>
        public void Hide(string context, bool refresh)
        {
            shownContexts.Remove(context);
            ClContextItems items = docContextManager.Search(context);
            if (items != null)
            {
                foreach (object o in items.Values)
                {
                    ClDocumentItem item = o as ClDocumentItem;
                    if (item != null)
                        HidePage(item);
                }
            }
            if (refresh)
                RefreshIDE();
        }

        public void ShowGlobalDocs()
        {
            Show(IGUIEngineConstants.GLOBAL_CONTEXT, false);
        }

        public void LockFromUpdate()
        {
            updating++;
            if (updating == 1 && Tabs != null)
                Tabs.SuspendLayout();
        }

        public void UnLockFromUpdate()
        {
            if (updating == 0)
                return;
            updating--;
            if (updating == 0 && Tabs != null)
                Tabs.ResumeLayout(true);
        }

        /// <summary>
        /// Remembers which of the context's documents is in front.
        /// </summary>
        public void SaveLayout(string context)
        {
            IDocumentItem selected = Selected(context);
            if (selected != null)
                layouts[context] = selected.Name;
        }

        /// <summary>
        /// Brings the document remembered by SaveLayout to the front, if it is still there.
        /// </summary>
        public void LoadLayout(string context)
        {
            string name;
            if (!layouts.TryGetValue(context, out name))
                return;
            ClDocumentItem item = Find(name);
            TabPage page;
            if (item != null && Tabs != null && pages.TryGetValue(item, out page))
                Tabs.SelectedPage = page;
        }

        /// <summary>
        /// Puts the documents' texts on their tabs.
        /// </summary>
        public void RefreshIDE()
        {
            foreach (KeyValuePair<ClDocumentItem, TabPage> pair in pages)
                pair.Value.Text = pair.Key.Text;
        }

        public void Dispose()
        {
            foreach (ClDocumentItem item in new List<ClDocumentItem>(pages.Keys))
                HidePage(item);
        }

        private bool IsShown(string context)
        {
            return context == IGUIEngineConstants.GLOBAL_CONTEXT || shownContexts.Contains(context);
        }

        private ClDocumentItem Find(string name)
        {
            foreach (ClContextItems items in docContextManager.Values)
            {
                ClDocumentItem item = items.Search(name) as ClDocumentItem;
                if (item != null)
                    return item;
            }
            return null;
        }

        private ClDocumentItem ItemOf(TabPage page)
        {
            foreach (KeyValuePair<ClDocumentItem, TabPage> pair in pages)
                if (pair.Value == page)
                    return pair.Key;
            return null;
        }

        private TabPage ShowPage(ClDocumentItem item)
        {
            TabPage page;
            if (pages.TryGetValue(item, out page) || Tabs == null)
                return page;
            Control view = (item.Document == null) ? null : item.Document.InnerForm as Control;
            page = Tabs.AddPage(item.Name, item.Text, view);
            pages[item] = page;
            // The first page becomes the selected one while it is added, before it is known here.
            if (Tabs.SelectedPage == page && pages.Count == 1 && PageChanged != null)
                PageChanged(this, NameParams(item.Name));
            return page;
        }

        private void HidePage(ClDocumentItem item)
        {
            TabPage page;
            if (!pages.TryGetValue(item, out page))
                return;
            pages.Remove(item);
            Tabs.RemovePage(page);
        }

        private void RaisePageLoaded(ClDocumentItem item)
        {
            if (PageLoaded != null)
                PageLoaded(NameParams(item.Name));
        }

        private static EventElementParams NameParams(string name)
        {
            EventElementParams eventParams = new EventElementParams();
            eventParams.Add("NAME", name);
            return eventParams;
        }

        private void tabbedGroups_PageChanged(TabbedGroups tg, TabPage tp)
        {
            ClDocumentItem item = (tp == null) ? null : ItemOf(tp);
            if (item != null && PageChanged != null)
                PageChanged(this, NameParams(item.Name));
        }

        /// <summary>
        /// The close button: the handlers may cancel; otherwise the document leaves the
        /// container (a handler may already have removed it).
        /// </summary>
        private void tabbedGroups_PageCloseRequest(TabbedGroups tg, TGCloseRequestEventArgs e)
        {
            ClDocumentItem item = ItemOf(e.TabPage);
            if (item == null)
                return;
            if (PageCloseRequest != null)
                PageCloseRequest(this, new ClTabControlCancelEventArgs(e), NameParams(item.Name));
            if (!e.Cancel)
                Remove(item.Context, item.Name);
        }
    }
}
