// Stand-in for the graph entities of the TreePlus view in the zoomable scene-graph library that
// GraphicLib (012) builds on (no registry serves it), written from TreePlusControl's calls: the
// graph shown (nodes with named attributes, directed edges), the view's preferences, and the
// handler that gives a node's context-menu items.
using System;
using System.Collections.Generic;

namespace GraphicLib.Entity
{
    public class Graph
    {
        private readonly List<string> ids = new List<string>();
        private readonly Dictionary<string, Dictionary<string, string>> attributes = new Dictionary<string, Dictionary<string, string>>();
        private readonly List<KeyValuePair<string, string>> edges = new List<KeyValuePair<string, string>>();

        /// <summary>Adds the node if it is new; returns its attributes (name to text) to fill.</summary>
        public Dictionary<string, string> AddNode(string id)
        {
            Dictionary<string, string> attrs;
            if (!attributes.TryGetValue(id, out attrs))
            {
                attrs = new Dictionary<string, string>();
                attributes.Add(id, attrs);
                ids.Add(id);
            }
            return attrs;
        }

        public void AddEdge(string fromId, string toId)
        {
            AddNode(fromId);
            AddNode(toId);
            edges.Add(new KeyValuePair<string, string>(fromId, toId));
        }

        public IList<string> NodeIds { get { return ids.AsReadOnly(); } }

        public bool Contains(string id)
        {
            return attributes.ContainsKey(id);
        }

        public Dictionary<string, string> GetAttributes(string id)
        {
            return attributes[id];
        }

        public bool HasEdge(string fromId, string toId)
        {
            return edges.Exists(e => e.Key == fromId && e.Value == toId);
        }

        /// <summary>The nodes an edge from id goes to (outgoing) or comes from, in the order the edges were added.</summary>
        public List<string> Neighbours(string id, bool outgoing)
        {
            List<string> result = new List<string>();
            foreach (KeyValuePair<string, string> e in edges)
            {
                string other = outgoing ? (e.Key == id ? e.Value : null) : (e.Value == id ? e.Key : null);
                if (other != null && !result.Contains(other))
                    result.Add(other);
            }
            return result;
        }
    }

    public class Preferences
    {
        private int openDepth = 1;
        private float levelIndent = 30;

        /// <summary>How many levels below the start node ShowGraph opens.</summary>
        public int OpenDepth
        {
            get { return openDepth; }
            set { openDepth = Math.Max(0, value); }
        }

        /// <summary>The horizontal step from one tree level to the next.</summary>
        public float LevelIndent
        {
            get { return levelIndent; }
            set { levelIndent = value; }
        }
    }

    public class MacHandler
    {
        /// <summary>The context-menu items of a node (none: no menu).</summary>
        public delegate string[] Handler(string id);
    }
}
