// Stand-in for the input events of the zoomable scene-graph library that GraphicLib (012) builds on
// (no registry serves it), written from 012's calls: the arguments the canvas (PCanvas) gives the
// picked node's handlers, and the cell and text events of the text editor (PTextEditor).
using System;
using System.Drawing;
using System.Windows.Forms;
using GraphicLib.Nodes;

namespace GraphicLib.Event
{
    public delegate void PInputEventHandler(object sender, PInputEventArgs e);

    public delegate void CellPositionHandler(object sender, EventPTextArgs e);

    public delegate void CellDragDropPositionHandler(object sender, EventPTextArgs e, PInputEventArgs dropEvent);

    public delegate void ChangeTextHandler(object sender, string text);

    public delegate void RequestShowCursorHandler(PTextEditor sender, int indexCell);

    /// <summary>
    /// A mouse, key or drag event on a node. Positions are in the canvas layer's (global)
    /// coordinates; a handler that sets Handled stops the event going up to the node's ancestors.
    /// </summary>
    public class PInputEventArgs : EventArgs
    {
        public PNode PickedNode;
        public PointF Position;
        /// <summary>The mouse's move since the last event of the drag, in global coordinates.</summary>
        public SizeF Delta;
        public MouseButtons Button;
        public Keys KeyData;
        public char KeyChar;
        public IDataObject Data;
        public DragDropEffects Effect;
        public bool Handled;

        public Keys KeyCode { get { return KeyData & Keys.KeyCode; } }

        public Keys Modifiers { get { return KeyData & Keys.Modifiers; } }
    }

    /// <summary>The character cell (a PText of the editor) an event happened on.</summary>
    public class EventPTextArgs : EventArgs
    {
        private readonly PText cell;

        public EventPTextArgs(PText cell)
        {
            this.cell = cell;
        }

        public PText Cell { get { return cell; } }

        public int IndexChar { get { return cell.IndexChar; } }
    }
}
