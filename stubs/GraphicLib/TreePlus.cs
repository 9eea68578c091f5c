// Stand-in for the TreePlus graph view of the zoomable scene-graph library that GraphicLib (012)
// builds on (no registry serves it), written from the calls of 012's TreePlusControl and PCloneNode.
// A graph is shown as a tree grown from a start node: an opened node shows its neighbours as
// children (an arrow gives each edge's direction); a neighbour already in the tree appears again as
// a grey cross link. Clicking a node makes it the focus, which opens it and colours the nodes it
// has edges to and from; nodes move to their new places over LayoutAnimationDuration. The canvas
// searches, finds shortest paths, marks, zooms and fits the tree in the window.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using GraphicLib.Entity;
using GraphicLib.Util;

namespace GraphicLib.Components.TreePlusControl
{
    /// <summary>A graph vertex: a box with the texts of its attributes, one a line.</summary>
    public class PGVNode : PNode
    {
        /// <summary>The attributes shown and their order; null: all, as the node holds them.</summary>
        public static List<string> AttrOrder;
        protected static readonly Font FONT = new Font("Arial", 9);
        private const float PAD = 4;
        private static readonly Graphics MEASURE = Graphics.FromImage(new Bitmap(1, 1));

        private string id;
        private Dictionary<object, string> texts = new Dictionary<object, string>();

        public string Id
        {
            get { return id; }
            set { id = value; }
        }

        public Dictionary<object, string> Texts
        {
            get { return texts; }
            set { texts = value; }
        }

        public List<string> ShownTexts
        {
            get
            {
                List<string> lines = new List<string>();
                if (AttrOrder == null)
                    lines.AddRange(texts.Values);
                else
                {
                    foreach (string name in AttrOrder)
                    {
                        string text;
                        if (texts.TryGetValue(name, out text))
                            lines.Add(text);
                    }
                }
                if (lines.Count == 0)
                    lines.Add(id);
                return lines;
            }
        }

        public string Label { get { return ShownTexts[0]; } }

        /// <summary>Sizes the box to its texts, keeping its place.</summary>
        public virtual void ComputeContentBounds()
        {
            float width = 0;
            List<string> lines = ShownTexts;
            foreach (string line in lines)
                width = Math.Max(width, MEASURE.MeasureString(line, FONT).Width);
            SetBounds(X, Y, width + 2 * PAD, lines.Count * FONT.GetHeight() + 2 * PAD);
        }

        protected virtual Color FillColor { get { return Color.White; } }
        protected virtual Color TextColor { get { return Color.Black; } }
        protected virtual Pen Border { get { return Pens.Gray; } }

        protected override void Paint(PPaintContext paintContext)
        {
            Graphics g = paintContext.Graphics;
            using (SolidBrush fill = new SolidBrush(FillColor))
            using (SolidBrush text = new SolidBrush(TextColor))
            {
                g.FillRectangle(fill, Bounds);
                g.DrawRectangle(Border, X, Y, Width, Height);
                float y = Y + PAD;
                foreach (string line in ShownTexts)
                {
                    g.DrawString(line, FONT, text, X + PAD, y);
                    y += FONT.GetHeight();
                }
            }
        }
    }

    /// <summary>A vertex as the tree shows it, coloured by its state in the layer.</summary>
    public class PTreePlusNode : PGVNode
    {
        private static readonly Pen MARK_PEN = new Pen(Color.Red, 2);
        private static readonly Pen PATH_PEN = new Pen(Color.Blue, 2);

        protected bool newlyAdded;
        protected bool crosslinked;
        protected bool fromFocusNode;
        protected bool toFocusNode;
        protected bool fromParent;
        protected bool toParent;
        protected TreePlusLayer treePlusLayer;
        /// <summary>The node's depth in the tree.</summary>
        protected int xLevel;

        internal PTreePlusNode TreeParent;
        internal readonly List<PTreePlusNode> TreeChildren = new List<PTreePlusNode>();
        internal PointF Start;
        internal PointF Target;

        public PTreePlusNode()
        {
        }

        public PTreePlusNode(string id, Dictionary<object, string> texts, TreePlusLayer layer)
        {
            Id = id;
            Texts = texts;
            treePlusLayer = layer;
            ComputeContentBounds();
        }

        /// <summary>Not shown before the last layout: it grows out of its tree parent.</summary>
        public bool NewlyAdded { get { return newlyAdded; } }
        /// <summary>A repeat of a node shown elsewhere in the tree.</summary>
        public bool Crosslinked { get { return crosslinked; } }
        /// <summary>The focus node has an edge to this one.</summary>
        public bool FromFocusNode { get { return fromFocusNode; } set { fromFocusNode = value; } }
        /// <summary>This node has an edge to the focus node.</summary>
        public bool ToFocusNode { get { return toFocusNode; } set { toFocusNode = value; } }
        /// <summary>The tree parent has an edge to this node.</summary>
        public bool FromParent { get { return fromParent; } set { fromParent = value; } }
        /// <summary>This node has an edge to its tree parent.</summary>
        public bool ToParent { get { return toParent; } set { toParent = value; } }
        public int Level { get { return xLevel; } set { xLevel = value; } }

        protected override Color FillColor
        {
            get
            {
                if (treePlusLayer != null && treePlusLayer.IsFound(Id)) return Color.Yellow;
                if (treePlusLayer != null && treePlusLayer.FocusId == Id && !crosslinked) return Color.Orange;
                if (crosslinked) return Color.Gainsboro;
                if (fromFocusNode) return Color.LightSkyBlue;
                if (toFocusNode) return Color.LightGreen;
                return Color.White;
            }
        }

        protected override Color TextColor { get { return crosslinked ? Color.DimGray : Color.Black; } }

        protected override Pen Border
        {
            get
            {
                if (treePlusLayer != null && treePlusLayer.MarkedId == Id) return MARK_PEN;
                if (treePlusLayer != null && treePlusLayer.IsOnPath(Id)) return PATH_PEN;
                return Pens.Gray;
            }
        }
    }

    /// <summary>The layer that holds the tree of a graph and lays it out, one row per node.</summary>
    public class TreePlusLayer : PNode
    {
        /// <summary>Milliseconds the nodes take to move to a new layout (0: at once).</summary>
        public static int LayoutAnimationDuration = 400;
        public const float HALO = 6;
        private const float MARGIN = 10;
        private const float ROW_GAP = 6;

        private Graph graph;
        private Preferences preferences = new Preferences();
        private readonly Dictionary<string, PTreePlusNode> templates = new Dictionary<string, PTreePlusNode>();
        private Dictionary<string, PTreePlusNode> shown = new Dictionary<string, PTreePlusNode>();
        private readonly List<string> opened = new List<string>();
        private readonly HashSet<string> found = new HashSet<string>();
        private readonly HashSet<string> path = new HashSet<string>();
        private readonly List<PTreePlusNode> rows = new List<PTreePlusNode>();
        private string rootId;
        private string focusId;
        private string markedId;
        private readonly Timer animation = new Timer();
        private readonly Stopwatch clock = new Stopwatch();

        public TreePlusLayer()
        {
            animation.Interval = 15;
            animation.Tick += delegate { StepAnimation(); };
        }

        public Preferences Preferences
        {
            get { return preferences; }
            set { preferences = value ?? new Preferences(); }
        }

        public string FocusId { get { return focusId; } }
        public string MarkedId { get { return markedId; } set { markedId = value; InvalidateFullPaint(); } }
        public bool IsFound(string id) { return found.Contains(id); }
        public bool IsOnPath(string id) { return path.Contains(id); }

        public PTreePlusNode RootNode { get { return rows.Count == 0 ? null : rows[0]; } }

        public PTreePlusNode FocusNode
        {
            get
            {
                PTreePlusNode node;
                return focusId != null && shown.TryGetValue(focusId, out node) ? node : null;
            }
        }

        public void Clear()
        {
            FinishAnimation();
            RemoveAllChildren();
            graph = null;
            templates.Clear();
            shown.Clear();
            opened.Clear();
            found.Clear();
            path.Clear();
            rows.Clear();
            rootId = focusId = markedId = null;
        }

        /// <summary>Starts a tree of the graph at rootId, focused on it, with nothing opened.</summary>
        public void SetGraph(Graph g, string startId)
        {
            Clear();
            graph = g;
            foreach (string id in g.NodeIds)
            {
                Dictionary<object, string> texts = new Dictionary<object, string>();
                foreach (KeyValuePair<string, string> a in g.GetAttributes(id))
                    texts.Add(a.Key, a.Value);
                templates.Add(id, new PTreePlusNode(id, texts, this));
            }
            rootId = focusId = g.Contains(startId) ? startId : null;
        }

        /// <summary>Opens the nodes up to depth levels below the root.</summary>
        public void OpenToDepth(int depth)
        {
            List<string> level = new List<string>();
            if (rootId != null) level.Add(rootId);
            for (int d = 0; d < depth && level.Count > 0; d++)
            {
                List<string> next = new List<string>();
                foreach (string id in level)
                {
                    if (opened.Contains(id)) continue;
                    opened.Add(id);
                    next.AddRange(Neighbours(id));
                }
                level = next;
            }
        }

        private List<string> Neighbours(string id)
        {
            List<string> result = graph.Neighbours(id, true);
            foreach (string other in graph.Neighbours(id, false))
                if (!result.Contains(other)) result.Add(other);
            return result;
        }

        /// <summary>
        /// Makes id the focus and opens it; when it is not in the tree, the nodes on the shortest
        /// way from the root (edges either way) are opened first. False for an unknown id.
        /// </summary>
        public bool FocusOn(string id)
        {
            if (graph == null || !graph.Contains(id))
                return false;
            if (!shown.ContainsKey(id))
            {
                List<string> way = ShortestPath(rootId, step => step == id, Neighbours);
                if (way == null) return false;
                foreach (string step in way) if (!opened.Contains(step) && step != id) opened.Add(step);
            }
            focusId = id;
            if (!opened.Contains(id)) opened.Add(id);
            Rebuild();
            return true;
        }

        /// <summary>The ids of the graph's nodes whose id or texts hold the keyword (any case).</summary>
        public List<string> Search(string keyword)
        {
            found.Clear();
            List<string> result = new List<string>();
            if (graph != null && !string.IsNullOrEmpty(keyword))
            {
                foreach (PTreePlusNode t in templates.Values)
                {
                    if (Matches(t, keyword))
                    {
                        found.Add(t.Id);
                        result.Add(t.Id);
                    }
                }
            }
            InvalidateFullPaint();
            return result;
        }

        public void ResetSearch()
        {
            found.Clear();
            path.Clear();
            InvalidateFullPaint();
        }

        private static bool Matches(PTreePlusNode node, string keyword)
        {
            if (node.Id.IndexOf(keyword, StringComparison.OrdinalIgnoreCase) >= 0) return true;
            foreach (string text in node.Texts.Values)
                if (text != null && text.IndexOf(keyword, StringComparison.OrdinalIgnoreCase) >= 0) return true;
            return false;
        }

        /// <summary>
        /// The nearest node from the focus, along outgoing (or incoming) edges, whose texts hold the
        /// keyword: the nodes on the way are opened and marked as the path, and it becomes the
        /// focus. Null when none is reachable.
        /// </summary>
        public string FindShortestPath(string keyword, bool outgoing)
        {
            if (focusId == null || string.IsNullOrEmpty(keyword)) return null;
            string start = focusId;
            List<string> way = ShortestPath(start, id => id != start && Matches(templates[id], keyword), id => graph.Neighbours(id, outgoing));
            if (way == null) return null;
            string goal = way[way.Count - 1];
            path.Clear();
            path.UnionWith(way);
            foreach (string step in way) if (!opened.Contains(step) && step != goal) opened.Add(step);
            FocusOn(goal);
            return goal;
        }

        /// <summary>The ids from start to the nearest goal, breadth first; null when none is reachable.</summary>
        private static List<string> ShortestPath(string start, Func<string, bool> isGoal, Func<string, List<string>> neighbours)
        {
            if (start == null) return null;
            Dictionary<string, string> from = new Dictionary<string, string>();
            Queue<string> queue = new Queue<string>();
            from[start] = null;
            queue.Enqueue(start);
            while (queue.Count > 0)
            {
                string id = queue.Dequeue();
                if (isGoal(id))
                {
                    List<string> way = new List<string>();
                    for (string s = id; s != null; s = from[s]) way.Insert(0, s);
                    return way;
                }
                foreach (string next in neighbours(id))
                {
                    if (!from.ContainsKey(next))
                    {
                        from[next] = id;
                        queue.Enqueue(next);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Builds the tree again from the opened nodes, breadth first (a node is placed where it is
        /// nearest the root; its other places are cross links), then lays it out.
        /// </summary>
        public void Rebuild()
        {
            FinishAnimation();
            Dictionary<string, PTreePlusNode> old = shown;
            shown = new Dictionary<string, PTreePlusNode>();
            rows.Clear();
            if (rootId != null)
            {
                PTreePlusNode root = Clone(rootId, false, old);
                shown[rootId] = root;
                Queue<PTreePlusNode> queue = new Queue<PTreePlusNode>();
                queue.Enqueue(root);
                while (queue.Count > 0)
                {
                    PTreePlusNode node = queue.Dequeue();
                    if (node.Crosslinked || !opened.Contains(node.Id)) continue;
                    foreach (string id in Neighbours(node.Id))
                    {
                        if (node.TreeParent != null && id == node.TreeParent.Id) continue;
                        PCloneNode child = Clone(id, shown.ContainsKey(id), old);
                        if (!child.Crosslinked) shown[id] = child;
                        child.TreeParent = node;
                        child.FromParent = graph.HasEdge(node.Id, id);
                        child.ToParent = graph.HasEdge(id, node.Id);
                        node.TreeChildren.Add(child);
                        queue.Enqueue(child);
                    }
                }
                AddRows(root);
            }
            RemoveAllChildren();
            foreach (PTreePlusNode node in rows)
            {
                node.FromFocusNode = focusId != null && graph.HasEdge(focusId, node.Id);
                node.ToFocusNode = focusId != null && graph.HasEdge(node.Id, focusId);
                AddChild(node);
            }
            Layout();
        }

        private PCloneNode Clone(string id, bool crossLink, Dictionary<string, PTreePlusNode> old)
        {
            PTreePlusNode source;
            if (crossLink) source = shown[id];
            else if (!old.TryGetValue(id, out source)) source = templates[id];
            return new PCloneNode(source, crossLink, this);
        }

        /// <summary>The rows: the node, then its subtrees; each starts where it was shown, or at its tree parent.</summary>
        private void AddRows(PTreePlusNode node)
        {
            PTreePlusNode treeParent = node.TreeParent;
            node.Level = treeParent == null ? 0 : treeParent.Level + 1;
            node.Start = !node.NewlyAdded ? ((PCloneNode)node).OriginalNode.Bounds.Location
                : treeParent != null ? treeParent.Start : PointF.Empty;
            rows.Add(node);
            foreach (PTreePlusNode child in node.TreeChildren)
                AddRows(child);
        }

        /// <summary>Places the rows one under the other, each level indented, and moves the nodes there.</summary>
        public void Layout()
        {
            float y = MARGIN;
            foreach (PTreePlusNode node in rows)
            {
                node.Target = new PointF(MARGIN + node.Level * preferences.LevelIndent, y);
                y += node.Height + ROW_GAP;
            }
            if (LayoutAnimationDuration <= 0)
            {
                FinishAnimation();
                return;
            }
            clock.Reset();
            clock.Start();
            StepAnimation();
            animation.Start();
        }

        private void StepAnimation()
        {
            float t = Math.Min(1f, clock.ElapsedMilliseconds / (float)Math.Max(1, LayoutAnimationDuration));
            foreach (PTreePlusNode n in rows)
                n.SetBounds(n.Start.X + (n.Target.X - n.Start.X) * t, n.Start.Y + (n.Target.Y - n.Start.Y) * t, n.Width, n.Height);
            if (t >= 1)
                FinishAnimation();
            InvalidateFullPaint();
        }

        /// <summary>Stops a running layout animation with every node at its place.</summary>
        public void FinishAnimation()
        {
            animation.Stop();
            clock.Reset();
            foreach (PTreePlusNode n in rows)
            {
                n.Start = n.Target;
                n.SetBounds(n.Target.X, n.Target.Y, n.Width, n.Height);
            }
        }

        /// <summary>The bounds of the tree at its places, in global coordinates.</summary>
        public RectangleF TargetBounds
        {
            get
            {
                RectangleF result = RectangleF.Empty;
                foreach (PTreePlusNode n in rows)
                {
                    RectangleF b = new RectangleF(n.Target, n.Bounds.Size);
                    result = result.IsEmpty ? b : RectangleF.Union(result, b);
                }
                return result;
            }
        }

        /// <summary>The halo drawn round the focus node, in global coordinates; empty without a focus.</summary>
        public RectangleF HaloBounds
        {
            get
            {
                PTreePlusNode focus = FocusNode;
                if (focus == null) return RectangleF.Empty;
                RectangleF b = focus.Bounds;
                b.Inflate(HALO, HALO);
                return b;
            }
        }

        protected override void Paint(PPaintContext paintContext)
        {
            Graphics g = paintContext.Graphics;
            RectangleF halo = HaloBounds;
            if (!halo.IsEmpty)
            {
                using (SolidBrush b = new SolidBrush(Color.FromArgb(90, Color.Orange)))
                {
                    g.FillRectangle(b, halo);
                }
            }
            using (Pen pen = new Pen(Color.Gray, 1))
            {
                pen.CustomEndCap = new AdjustableArrowCap(4, 4);
                foreach (PTreePlusNode n in rows)
                {
                    PTreePlusNode p = n.TreeParent;
                    if (p == null) continue;
                    pen.DashStyle = n.Crosslinked ? DashStyle.Dash : DashStyle.Solid;
                    PointF[] line = { new PointF(p.X + 8, p.Y + p.Height), new PointF(p.X + 8, n.Y + n.Height / 2), new PointF(n.X, n.Y + n.Height / 2) };
                    if (!n.FromParent) Array.Reverse(line);
                    g.DrawLines(pen, line);
                }
            }
        }
    }

    /// <summary>The canvas of a TreePlusControl: a TreePlusLayer under a zoomable view, with a legend.</summary>
    public class TreePlusCanvas : PCanvas
    {
        private const float FIT_MARGIN = 10;
        private readonly TreePlusLayer treePlusLayer;
        private bool showLegend;
        private MacHandler.Handler macHandler;

        public TreePlusCanvas(bool showLegend) : base(new TreePlusLayer())
        {
            treePlusLayer = (TreePlusLayer)Layer;
            this.showLegend = showLegend;
            treePlusLayer.Click += NodeClick;
            treePlusLayer.DoubleClick += NodeDoubleClick;
        }

        private TreePlusControl Host { get { return Parent as TreePlusControl; } }

        public void CancelPrevActivities()
        {
            treePlusLayer.FinishAnimation();
        }

        public void Clear()
        {
            treePlusLayer.Clear();
            Invalidate();
        }

        public void ShowGraph(Graph g, List<string> openSeq, bool showLegend)
        {
            treePlusLayer.SetGraph(g, openSeq.Count > 0 ? openSeq[0] : null);
            foreach (string id in openSeq)
                treePlusLayer.FocusOn(id);
            treePlusLayer.Rebuild();
            ShowLegend(showLegend);
        }

        public void ShowGraph(Graph g, string startNodeId, Preferences pref, bool showLegend)
        {
            treePlusLayer.Preferences = pref;
            treePlusLayer.SetGraph(g, startNodeId);
            treePlusLayer.OpenToDepth(treePlusLayer.Preferences.OpenDepth);
            treePlusLayer.Rebuild();
            ShowLegend(showLegend);
        }

        public void UpdatePreferences(Preferences prefs, bool redraw)
        {
            treePlusLayer.Preferences = prefs;
            if (redraw)
            {
                treePlusLayer.Layout();
                Invalidate();
            }
        }

        public void ShowLegend(bool showLegend)
        {
            this.showLegend = showLegend;
            Invalidate();
        }

        public string GetRootNodeName()
        {
            PTreePlusNode root = treePlusLayer.RootNode;
            return root == null ? null : root.Label;
        }

        public string GetSelectedNodeId()
        {
            return treePlusLayer.FocusId;
        }

        /// <summary>Focuses the node (opening the way to it) and scrolls it into view.</summary>
        public void SelectNode(string id)
        {
            if (!treePlusLayer.FocusOn(id))
                return;
            RectangleF r = GlobalToCanvas(treePlusLayer.HaloBounds);
            float dx = r.Right > ClientSize.Width ? ClientSize.Width - r.Right : 0;
            float dy = r.Bottom > ClientSize.Height ? ClientSize.Height - r.Bottom : 0;
            dx = r.Left + dx < 0 ? -r.Left : dx;
            dy = r.Top + dy < 0 ? -r.Top : dy;
            ViewMatrix.MatrixReference.Translate(dx, dy, MatrixOrder.Append);
            Invalidate();
            if (Host != null)
                Host.FireFocusNodeChangedEvent(id);
        }

        public void MarkNode(string id)
        {
            treePlusLayer.MarkedId = id;
        }

        /// <summary>Colours the nodes that hold the keyword and selects the first.</summary>
        public void Search(string keyword)
        {
            List<string> hits = treePlusLayer.Search(keyword);
            if (hits.Count > 0)
                SelectNode(hits[0]);
        }

        public void ResetSearch()
        {
            treePlusLayer.ResetSearch();
        }

        public void FindShortestPath(string keyword, bool outgoing)
        {
            string id = treePlusLayer.FindShortestPath(keyword, outgoing);
            if (id != null)
                SelectNode(id);
        }

        /// <summary>Back to the root as the focus, at 100% with no pan.</summary>
        public void Home()
        {
            ViewMatrix = new PMatrix();
            SelectNode(GetRootId());
        }

        private string GetRootId()
        {
            PTreePlusNode root = treePlusLayer.RootNode;
            return root == null ? null : root.Id;
        }

        /// <summary>Zooms to zoomFactor percent, keeping the middle of the window in place.</summary>
        public void Zoom(int zoomFactor)
        {
            PointF middle = new PointF(ClientSize.Width / 2f, ClientSize.Height / 2f);
            PointF centre = CanvasToGlobal(middle);
            float scale = zoomFactor / 100f;
            PMatrix view = new PMatrix();
            view.TranslateBy(middle.X, middle.Y);
            view.ScaleBy(scale, scale);
            view.TranslateBy(-centre.X, -centre.Y);
            ViewMatrix = view;
        }

        /// <summary>Zooms and pans so the whole tree shows; returns the zoom in percent.</summary>
        public int FitinWindow()
        {
            RectangleF b = treePlusLayer.TargetBounds;
            if (b.IsEmpty)
                return (int)Math.Round(ViewMatrix.Scale * 100);
            float scale = Math.Min((ClientSize.Width - 2 * FIT_MARGIN) / b.Width, (ClientSize.Height - 2 * FIT_MARGIN) / b.Height);
            PMatrix view = new PMatrix();
            view.TranslateBy(FIT_MARGIN, FIT_MARGIN);
            view.ScaleBy(scale, scale);
            view.TranslateBy(-b.X, -b.Y);
            ViewMatrix = view;
            return (int)Math.Round(scale * 100);
        }

        /// <summary>The focus node's halo in the canvas's pixels.</summary>
        public RectangleF GetHaloBounds()
        {
            return GlobalToCanvas(treePlusLayer.HaloBounds);
        }

        public void setMacHandler(MacHandler.Handler m)
        {
            macHandler = m;
        }

        private void NodeClick(object sender, Event.PInputEventArgs e)
        {
            PTreePlusNode node = e.PickedNode as PTreePlusNode;
            if (node == null)
                return;
            if (e.Button == MouseButtons.Right)
            {
                ShowMenu(node.Id, e.Position);
                return;
            }
            SelectNode(node.Id);
            if (Host != null)
                Host.FireSelectedNodeChangedEvent(node.Id, false);
        }

        private void NodeDoubleClick(object sender, Event.PInputEventArgs e)
        {
            PTreePlusNode node = e.PickedNode as PTreePlusNode;
            if (node != null && Host != null)
                Host.FireSelectedNodeChangedEvent(node.Id, true);
        }

        private void ShowMenu(string id, PointF global)
        {
            string[] items = macHandler == null ? null : macHandler(id);
            if (items == null || items.Length == 0)
                return;
            ContextMenuStrip menu = new ContextMenuStrip();
            foreach (string text in items)
            {
                string itemText = text;
                menu.Items.Add(itemText, null, delegate
                {
                    if (Host != null) Host.FireMenuItemSelectedEvent(id, itemText);
                });
            }
            PointF p = ViewMatrix.Transform(global);
            menu.Show(this, Point.Round(p));
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (Host != null)
                Host.FireKeyDownEvent(e.KeyCode);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (!showLegend)
                return;
            string[] names = { "focus", "from focus", "to focus", "cross link", "found" };
            Color[] colors = { Color.Orange, Color.LightSkyBlue, Color.LightGreen, Color.Gainsboro, Color.Yellow };
            Font font = SystemFonts.DefaultFont;
            int x = ClientSize.Width - 90, y = 6, step = font.Height + 2;
            e.Graphics.FillRectangle(Brushes.WhiteSmoke, x - 4, y - 2, 90, names.Length * step + 4);
            for (int i = 0; i < names.Length; i++, y += step)
            {
                using (SolidBrush b = new SolidBrush(colors[i]))
                {
                    e.Graphics.FillRectangle(b, x, y + 2, 10, 10);
                }
                e.Graphics.DrawRectangle(Pens.Gray, x, y + 2, 10, 10);
                e.Graphics.DrawString(names[i], font, Brushes.Black, x + 14, y);
            }
        }
    }
}
