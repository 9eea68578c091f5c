/*
 * Builds a tree node that copies another node's id, texts, crosslink and focus/parent flags, and
 * layer, and keeps a reference to that source node, exposed read-only through OriginalNode.
 */
using System.Collections.Generic;
using System.Collections;

namespace GraphicLib.Components.TreePlusControl
{
    /// <summary>
    /// Summary description for PCloneNode.
    /// </summary>
    public class PCloneNode : PTreePlusNode
    {
        /// <summary>
        /// Node this clone was copied from; the parameterless constructor leaves it null.
        /// </summary>
        protected PTreePlusNode originalNode;

        public PCloneNode()
        {

        }

        public PCloneNode(PTreePlusNode node, bool crossLink, TreePlusLayer layer)
        {
            // Copy id and texts
            Dictionary<object, string> texts = new Dictionary<object, string>();
            IEnumerator ids = (IEnumerator)node.Texts.Keys.GetEnumerator();
            IEnumerator<string> txts = node.Texts.Values.GetEnumerator();
            // Pairs the nth key with the nth value and stops when either enumerator runs out.
            while (ids.MoveNext() && txts.MoveNext())
            {
                texts.Add(ids.Current, txts.Current);
            }            
            // The clone counts as newly added only when the source node has no parent.
            newlyAdded = (node.Parent == null);
            crosslinked = crossLink;
            Id = node.Id;
            Texts = texts;
            ComputeContentBounds();
            fromFocusNode = node.FromFocusNode;
            toFocusNode = node.ToFocusNode;
            fromParent = node.FromParent;
            toParent = node.ToParent;
            treePlusLayer = layer;
            originalNode = node;
            xLevel = int.MaxValue;
        }

        public PTreePlusNode OriginalNode
        {
            get
            {
                return originalNode;
            }
        }
    }
}
