/*
 * Wraps a Windows Forms tree view (a CustomTreeView) as a GUIEngine control item. It turns the
 * tree's native events into the engine's own delegate events and exposes a set of tree properties
 * through engine interfaces. The constructor creates the tree and subscribes a private handler to
 * each native event. Most handlers build an EventElementParams holding this item's ID and NAME,
 * wrap the native args, and call the matching public event only if it has subscribers. Label
 * editing keeps state across two calls: the before-edit handler records the node's text, and the
 * after-edit handler reports it as OLDNAME, applies any cancellation, then clears it. Properties
 * mostly pass straight through to the inner tree, converting between engine types (IPoint,
 * DockStyle, node interfaces) and Windows Forms types.
 */
namespace GUIEngine.WorkBench.ControlContainer
{
    using GUIEngine.WorkBench;
    using GUIEngine.WorkBench.ControlEventArgs;
    using System;
    using System.Drawing;
    using System.Threading;
    using System.Windows.Forms;

    /// <summary>
    /// Callers subscribe to the TreeViewItem_* events below rather than to the tree's own events.
    /// Those events give them the item's ID and NAME along with the wrapped event data.
    /// </summary>
    public class ClControlItem_TreeView : ClControlItem, IControlItem_TreeView, IControlItem
    {
        /// <summary>
        /// Typed reference to the same CustomTreeView object that base.Control holds. Every
        /// property and handler in this class reaches the tree through it, so it must be set before
        /// any event can fire.
        /// </summary>
        private CustomTreeView InternalTree;
        /// <summary>
        /// Backing fields for the public events below. Each stays null until something subscribes,
        /// and the matching Item_* handler checks it for null before raising.
        /// </summary>
        private EventItemClickDelegate itemClick;
        private EventItemDoubleClickDelegate itemDoubleClick;
        private EventTreeViewBeforeCheck beforeCheck;
        private EventTreeViewBeforeCollapse beforeCollapse;
        private EventTreeViewBeforeExpand beforeExpand;
        private EventTreeViewBeforeSelect beforeSelect;
        private EventTreeViewAfterCheck afterCheck;
        private EventTreeViewAfterCollapse afterCollapse;
        private EventTreeViewAfterExpand afterExpand;
        private EventTreeViewAfterSelect afterSelect;
        private EventTreeViewBeforeLabelEdit beforeLabelEdit;
        private EventTreeViewAfterLabelEdit afterLabelEdit;
        private EventTreeViewKeyDown keyDown;
        private EventTreeViewKeyUp keyUp;
        private EventTreeViewKeyPress keyPress;
        private EventTreeViewMouseDown mouseDown;
        private EventTreeViewMouseUp mouseUp;
        private EventTreeViewMouseMove mouseMove;
        private EventTreeViewGotFocus gotFocus;
        private EventTreeViewLostFocus lostFocus;
        /// <summary>
        /// Keeps the engine-level image list wrapper so the ImageList getter can return it. The
        /// tree itself only stores the Windows Forms ImageList taken from it.
        /// </summary>
        private IControlItem_ImageList InternalImageList;
        /// <summary>
        /// Holds the text a node had when label editing began. Item_BeforeLabelEdit fills it, and
        /// Item_AfterLabelEdit reports it as OLDNAME and then resets it to empty. Outside an edit
        /// it is the empty string.
        /// </summary>
        private string modifyingNodeOldName = string.Empty;

        /// <summary>
        /// Raised by Item_Click. Both accessors update itemClick without a lock: they read the
        /// field, build a new invocation list from that snapshot, and store it with a
        /// compare-and-swap. If another thread changed the field in the meantime, they retry, so
        /// concurrent subscriptions are not lost.
        /// </summary>
        public event EventItemClickDelegate TreeViewItem_Click
        {
            // Delegate.Combine appends value to the snapshot's invocation list. Combining with a
            // null field yields value itself, so the first subscriber needs no special case.
            add
            {
                EventItemClickDelegate delegate2;
                EventItemClickDelegate delegate3 = this.itemClick;
                do
                {
                    delegate2 = delegate3;
                    EventItemClickDelegate delegate4 = (EventItemClickDelegate) Delegate.Combine(delegate2, value);
                    // CompareExchange writes delegate4 only if itemClick still equals the snapshot
                    // delegate2, and it returns the value it found. A different result means
                    // another thread got there first, so the loop repeats using that newer list.
                    delegate3 = Interlocked.CompareExchange<EventItemClickDelegate>(ref this.itemClick, delegate4, delegate2);
                }
                while (delegate3 != delegate2);
            }
            // Delegate.Remove drops the last occurrence of value from the list. Removing a handler
            // that was never added leaves the list as it was. Removing the only handler sets the
            // field to null, which Item_Click treats as having no subscribers.
            remove
            {
                EventItemClickDelegate delegate2;
                EventItemClickDelegate delegate3 = this.itemClick;
                do
                {
                    delegate2 = delegate3;
                    EventItemClickDelegate delegate4 = (EventItemClickDelegate) Delegate.Remove(delegate2, value);
                    delegate3 = Interlocked.CompareExchange<EventItemClickDelegate>(ref this.itemClick, delegate4, delegate2);
                }
                while (delegate3 != delegate2);
            }
        }

        /// <summary>
        /// Raised by Item_DoubleClick. It uses the same compare-and-swap add and remove loop as
        /// TreeViewItem_Click, applied to itemDoubleClick.
        /// </summary>
        public event EventItemDoubleClickDelegate TreeViewItem_DoubleClick
        {
            add
            {
                EventItemDoubleClickDelegate delegate2;
                EventItemDoubleClickDelegate delegate3 = this.itemDoubleClick;
                do
                {
                    delegate2 = delegate3;
                    EventItemDoubleClickDelegate delegate4 = (EventItemDoubleClickDelegate) Delegate.Combine(delegate2, value);
                    delegate3 = Interlocked.CompareExchange<EventItemDoubleClickDelegate>(ref this.itemDoubleClick, delegate4, delegate2);
                }
                while (delegate3 != delegate2);
            }
            remove
            {
                EventItemDoubleClickDelegate delegate2;
                EventItemDoubleClickDelegate delegate3 = this.itemDoubleClick;
                do
                {
                    delegate2 = delegate3;
                    EventItemDoubleClickDelegate delegate4 = (EventItemDoubleClickDelegate) Delegate.Remove(delegate2, value);
                    delegate3 = Interlocked.CompareExchange<EventItemDoubleClickDelegate>(ref this.itemDoubleClick, delegate4, delegate2);
                }
                while (delegate3 != delegate2);
            }
        }

        /// <summary>
        /// Raised by Item_AfterCheck after a node's check state changes. It updates afterCheck with
        /// the same retrying compare-and-swap loop.
        /// </summary>
        public event EventTreeViewAfterCheck TreeViewItem_AfterCheck
        {
            add
            {
                EventTreeViewAfterCheck delegate2;
                EventTreeViewAfterCheck delegate3 = this.afterCheck;
                do
                {
                    delegate2 = delegate3;
                    EventTreeViewAfterCheck delegate4 = (EventTreeViewAfterCheck) Delegate.Combine(delegate2, value);
                    delegate3 = Interlocked.CompareExchange<EventTreeViewAfterCheck>(ref this.afterCheck, delegate4, delegate2);
                }
                while (delegate3 != delegate2);
            }
            remove
            {
                EventTreeViewAfterCheck delegate2;
                EventTreeViewAfterCheck delegate3 = this.afterCheck;
                do
                {
                    delegate2 = delegate3;
                    EventTreeViewAfterCheck delegate4 = (EventTreeViewAfterCheck) Delegate.Remove(delegate2, value);
                    delegate3 = Interlocked.CompareExchange<EventTreeViewAfterCheck>(ref this.afterCheck, delegate4, delegate2);
                }
                while (delegate3 != delegate2);
            }
        }

        /// <summary>
        /// Raised by Item_AfterCollapse once a node has collapsed. The subscription loop stores
        /// into afterCollapse.
        /// </summary>
        public event EventTreeViewAfterCollapse TreeViewItem_AfterCollapse
        {
            add
            {
                EventTreeViewAfterCollapse delegate2;
                EventTreeViewAfterCollapse delegate3 = this.afterCollapse;
                do
                {
                    delegate2 = delegate3;
                    EventTreeViewAfterCollapse delegate4 = (EventTreeViewAfterCollapse) Delegate.Combine(delegate2, value);
                    delegate3 = Interlocked.CompareExchange<EventTreeViewAfterCollapse>(ref this.afterCollapse, delegate4, delegate2);
                }
                while (delegate3 != delegate2);
            }
            remove
            {
                EventTreeViewAfterCollapse delegate2;
                EventTreeViewAfterCollapse delegate3 = this.afterCollapse;
                do
                {
                    delegate2 = delegate3;
                    EventTreeViewAfterCollapse delegate4 = (EventTreeViewAfterCollapse) Delegate.Remove(delegate2, value);
                    delegate3 = Interlocked.CompareExchange<EventTreeViewAfterCollapse>(ref this.afterCollapse, delegate4, delegate2);
                }
                while (delegate3 != delegate2);
            }
        }

        /// <summary>
        /// Raised by Item_AfterExpand once a node has expanded. The subscription loop stores into
        /// afterExpand.
        /// </summary>
        public event EventTreeViewAfterExpand TreeViewItem_AfterExpand
        {
            add
            {
                EventTreeViewAfterExpand delegate2;
                EventTreeViewAfterExpand delegate3 = this.afterExpand;
                do
                {
                    delegate2 = delegate3;
                    EventTreeViewAfterExpand delegate4 = (EventTreeViewAfterExpand) Delegate.Combine(delegate2, value);
                    delegate3 = Interlocked.CompareExchange<EventTreeViewAfterExpand>(ref this.afterExpand, delegate4, delegate2);
                }
                while (delegate3 != delegate2);
            }
            remove
            {
                EventTreeViewAfterExpand delegate2;
                EventTreeViewAfterExpand delegate3 = this.afterExpand;
                do
                {
                    delegate2 = delegate3;
                    EventTreeViewAfterExpand delegate4 = (EventTreeViewAfterExpand) Delegate.Remove(delegate2, value);
                    delegate3 = Interlocked.CompareExchange<EventTreeViewAfterExpand>(ref this.afterExpand, delegate4, delegate2);
                }
                while (delegate3 != delegate2);
            }
        }

        /// <summary>
        /// Raised by Item_AfterLabelEdit. Subscribers receive NEWNAME and OLDNAME in the parameter
        /// bag and can cancel the edit through the wrapped args.
        /// </summary>
        public event EventTreeViewAfterLabelEdit TreeViewItem_AfterLabelEdit
        {
            add
            {
                EventTreeViewAfterLabelEdit delegate2;
                EventTreeViewAfterLabelEdit delegate3 = this.afterLabelEdit;
                do
                {
                    delegate2 = delegate3;
                    EventTreeViewAfterLabelEdit delegate4 = (EventTreeViewAfterLabelEdit) Delegate.Combine(delegate2, value);
                    delegate3 = Interlocked.CompareExchange<EventTreeViewAfterLabelEdit>(ref this.afterLabelEdit, delegate4, delegate2);
                }
                while (delegate3 != delegate2);
            }
            remove
            {
                EventTreeViewAfterLabelEdit delegate2;
                EventTreeViewAfterLabelEdit delegate3 = this.afterLabelEdit;
                do
                {
                    delegate2 = delegate3;
                    EventTreeViewAfterLabelEdit delegate4 = (EventTreeViewAfterLabelEdit) Delegate.Remove(delegate2, value);
                    delegate3 = Interlocked.CompareExchange<EventTreeViewAfterLabelEdit>(ref this.afterLabelEdit, delegate4, delegate2);
                }
                while (delegate3 != delegate2);
            }
        }

        /// <summary>
        /// Raised by Item_AfterSelect after the selected node changes. The subscription loop stores
        /// into afterSelect.
        /// </summary>
        public event EventTreeViewAfterSelect TreeViewItem_AfterSelect
        {
            add
            {
                EventTreeViewAfterSelect delegate2;
                EventTreeViewAfterSelect delegate3 = this.afterSelect;
                do
                {
                    delegate2 = delegate3;
                    EventTreeViewAfterSelect delegate4 = (EventTreeViewAfterSelect) Delegate.Combine(delegate2, value);
                    delegate3 = Interlocked.CompareExchange<EventTreeViewAfterSelect>(ref this.afterSelect, delegate4, delegate2);
                }
                while (delegate3 != delegate2);
            }
            remove
            {
                EventTreeViewAfterSelect delegate2;
                EventTreeViewAfterSelect delegate3 = this.afterSelect;
                do
                {
                    delegate2 = delegate3;
                    EventTreeViewAfterSelect delegate4 = (EventTreeViewAfterSelect) Delegate.Remove(delegate2, value);
                    delegate3 = Interlocked.CompareExchange<EventTreeViewAfterSelect>(ref this.afterSelect, delegate4, delegate2);
                }
                while (delegate3 != delegate2);
            }
        }

        /// <summary>
        /// Raised by Item_BeforeCheck before a node's check state changes. It receives cancellable
        /// wrapped args.
        /// </summary>
        public event EventTreeViewBeforeCheck TreeViewItem_BeforeCheck
        {
            add
            {
                EventTreeViewBeforeCheck delegate2;
                EventTreeViewBeforeCheck delegate3 = this.beforeCheck;
                do
                {
                    delegate2 = delegate3;
                    EventTreeViewBeforeCheck delegate4 = (EventTreeViewBeforeCheck) Delegate.Combine(delegate2, value);
                    delegate3 = Interlocked.CompareExchange<EventTreeViewBeforeCheck>(ref this.beforeCheck, delegate4, delegate2);
                }
                while (delegate3 != delegate2);
            }
            remove
            {
                EventTreeViewBeforeCheck delegate2;
                EventTreeViewBeforeCheck delegate3 = this.beforeCheck;
                do
                {
                    delegate2 = delegate3;
                    EventTreeViewBeforeCheck delegate4 = (EventTreeViewBeforeCheck) Delegate.Remove(delegate2, value);
                    delegate3 = Interlocked.CompareExchange<EventTreeViewBeforeCheck>(ref this.beforeCheck, delegate4, delegate2);
                }
                while (delegate3 != delegate2);
            }
        }

        /// <summary>
        /// Raised by Item_BeforeCollapse before a node collapses. The subscription loop stores into
        /// beforeCollapse.
        /// </summary>
        public event EventTreeViewBeforeCollapse TreeViewItem_BeforeCollapse
        {
            add
            {
                EventTreeViewBeforeCollapse delegate2;
                EventTreeViewBeforeCollapse delegate3 = this.beforeCollapse;
                do
                {
                    delegate2 = delegate3;
                    EventTreeViewBeforeCollapse delegate4 = (EventTreeViewBeforeCollapse) Delegate.Combine(delegate2, value);
                    delegate3 = Interlocked.CompareExchange<EventTreeViewBeforeCollapse>(ref this.beforeCollapse, delegate4, delegate2);
                }
                while (delegate3 != delegate2);
            }
            remove
            {
                EventTreeViewBeforeCollapse delegate2;
                EventTreeViewBeforeCollapse delegate3 = this.beforeCollapse;
                do
                {
                    delegate2 = delegate3;
                    EventTreeViewBeforeCollapse delegate4 = (EventTreeViewBeforeCollapse) Delegate.Remove(delegate2, value);
                    delegate3 = Interlocked.CompareExchange<EventTreeViewBeforeCollapse>(ref this.beforeCollapse, delegate4, delegate2);
                }
                while (delegate3 != delegate2);
            }
        }

        /// <summary>
        /// Raised by Item_BeforeExpand before a node expands. The subscription loop stores into
        /// beforeExpand.
        /// </summary>
        public event EventTreeViewBeforeExpand TreeViewItem_BeforeExpand
        {
            add
            {
                EventTreeViewBeforeExpand delegate2;
                EventTreeViewBeforeExpand delegate3 = this.beforeExpand;
                do
                {
                    delegate2 = delegate3;
                    EventTreeViewBeforeExpand delegate4 = (EventTreeViewBeforeExpand) Delegate.Combine(delegate2, value);
                    delegate3 = Interlocked.CompareExchange<EventTreeViewBeforeExpand>(ref this.beforeExpand, delegate4, delegate2);
                }
                while (delegate3 != delegate2);
            }
            remove
            {
                EventTreeViewBeforeExpand delegate2;
                EventTreeViewBeforeExpand delegate3 = this.beforeExpand;
                do
                {
                    delegate2 = delegate3;
                    EventTreeViewBeforeExpand delegate4 = (EventTreeViewBeforeExpand) Delegate.Remove(delegate2, value);
                    delegate3 = Interlocked.CompareExchange<EventTreeViewBeforeExpand>(ref this.beforeExpand, delegate4, delegate2);
                }
                while (delegate3 != delegate2);
            }
        }

        /// <summary>
        /// Raised by Item_BeforeLabelEdit when editing starts. By this point the node's current
        /// text has already been recorded for OLDNAME.
        /// </summary>
        public event EventTreeViewBeforeLabelEdit TreeViewItem_BeforeLabelEdit
        {
            add
            {
                EventTreeViewBeforeLabelEdit delegate2;
                EventTreeViewBeforeLabelEdit delegate3 = this.beforeLabelEdit;
                do
                {
                    delegate2 = delegate3;
                    EventTreeViewBeforeLabelEdit delegate4 = (EventTreeViewBeforeLabelEdit) Delegate.Combine(delegate2, value);
                    delegate3 = Interlocked.CompareExchange<EventTreeViewBeforeLabelEdit>(ref this.beforeLabelEdit, delegate4, delegate2);
                }
                while (delegate3 != delegate2);
            }
            remove
            {
                EventTreeViewBeforeLabelEdit delegate2;
                EventTreeViewBeforeLabelEdit delegate3 = this.beforeLabelEdit;
                do
                {
                    delegate2 = delegate3;
                    EventTreeViewBeforeLabelEdit delegate4 = (EventTreeViewBeforeLabelEdit) Delegate.Remove(delegate2, value);
                    delegate3 = Interlocked.CompareExchange<EventTreeViewBeforeLabelEdit>(ref this.beforeLabelEdit, delegate4, delegate2);
                }
                while (delegate3 != delegate2);
            }
        }

        /// <summary>
        /// Raised by Item_BeforeSelect before the selection moves. The subscription loop stores
        /// into beforeSelect.
        /// </summary>
        public event EventTreeViewBeforeSelect TreeViewItem_BeforeSelect
        {
            add
            {
                EventTreeViewBeforeSelect delegate2;
                EventTreeViewBeforeSelect delegate3 = this.beforeSelect;
                do
                {
                    delegate2 = delegate3;
                    EventTreeViewBeforeSelect delegate4 = (EventTreeViewBeforeSelect) Delegate.Combine(delegate2, value);
                    delegate3 = Interlocked.CompareExchange<EventTreeViewBeforeSelect>(ref this.beforeSelect, delegate4, delegate2);
                }
                while (delegate3 != delegate2);
            }
            remove
            {
                EventTreeViewBeforeSelect delegate2;
                EventTreeViewBeforeSelect delegate3 = this.beforeSelect;
                do
                {
                    delegate2 = delegate3;
                    EventTreeViewBeforeSelect delegate4 = (EventTreeViewBeforeSelect) Delegate.Remove(delegate2, value);
                    delegate3 = Interlocked.CompareExchange<EventTreeViewBeforeSelect>(ref this.beforeSelect, delegate4, delegate2);
                }
                while (delegate3 != delegate2);
            }
        }

        /// <summary>
        /// Raised by InternalTree_GotFocus. Its delegate takes only the sender, so no parameter bag
        /// is supplied.
        /// </summary>
        public event EventTreeViewGotFocus TreeViewItem_GotFocus
        {
            add
            {
                EventTreeViewGotFocus delegate2;
                EventTreeViewGotFocus delegate3 = this.gotFocus;
                do
                {
                    delegate2 = delegate3;
                    EventTreeViewGotFocus delegate4 = (EventTreeViewGotFocus) Delegate.Combine(delegate2, value);
                    delegate3 = Interlocked.CompareExchange<EventTreeViewGotFocus>(ref this.gotFocus, delegate4, delegate2);
                }
                while (delegate3 != delegate2);
            }
            remove
            {
                EventTreeViewGotFocus delegate2;
                EventTreeViewGotFocus delegate3 = this.gotFocus;
                do
                {
                    delegate2 = delegate3;
                    EventTreeViewGotFocus delegate4 = (EventTreeViewGotFocus) Delegate.Remove(delegate2, value);
                    delegate3 = Interlocked.CompareExchange<EventTreeViewGotFocus>(ref this.gotFocus, delegate4, delegate2);
                }
                while (delegate3 != delegate2);
            }
        }

        /// <summary>
        /// Raised by Item_KeyDown, with the key data wrapped in ClKeyEventArgs.
        /// </summary>
        public event EventTreeViewKeyDown TreeViewItem_KeyDown
        {
            add
            {
                EventTreeViewKeyDown delegate2;
                EventTreeViewKeyDown delegate3 = this.keyDown;
                do
                {
                    delegate2 = delegate3;
                    EventTreeViewKeyDown delegate4 = (EventTreeViewKeyDown) Delegate.Combine(delegate2, value);
                    delegate3 = Interlocked.CompareExchange<EventTreeViewKeyDown>(ref this.keyDown, delegate4, delegate2);
                }
                while (delegate3 != delegate2);
            }
            remove
            {
                EventTreeViewKeyDown delegate2;
                EventTreeViewKeyDown delegate3 = this.keyDown;
                do
                {
                    delegate2 = delegate3;
                    EventTreeViewKeyDown delegate4 = (EventTreeViewKeyDown) Delegate.Remove(delegate2, value);
                    delegate3 = Interlocked.CompareExchange<EventTreeViewKeyDown>(ref this.keyDown, delegate4, delegate2);
                }
                while (delegate3 != delegate2);
            }
        }

        /// <summary>
        /// Raised by Item_KeyPress. This event receives the native KeyPressEventArgs itself rather
        /// than a wrapper.
        /// </summary>
        public event EventTreeViewKeyPress TreeViewItem_KeyPress
        {
            add
            {
                EventTreeViewKeyPress delegate2;
                EventTreeViewKeyPress delegate3 = this.keyPress;
                do
                {
                    delegate2 = delegate3;
                    EventTreeViewKeyPress delegate4 = (EventTreeViewKeyPress) Delegate.Combine(delegate2, value);
                    delegate3 = Interlocked.CompareExchange<EventTreeViewKeyPress>(ref this.keyPress, delegate4, delegate2);
                }
                while (delegate3 != delegate2);
            }
            remove
            {
                EventTreeViewKeyPress delegate2;
                EventTreeViewKeyPress delegate3 = this.keyPress;
                do
                {
                    delegate2 = delegate3;
                    EventTreeViewKeyPress delegate4 = (EventTreeViewKeyPress) Delegate.Remove(delegate2, value);
                    delegate3 = Interlocked.CompareExchange<EventTreeViewKeyPress>(ref this.keyPress, delegate4, delegate2);
                }
                while (delegate3 != delegate2);
            }
        }

        /// <summary>
        /// Raised by Item_KeyUp, with the key data wrapped in ClKeyEventArgs.
        /// </summary>
        public event EventTreeViewKeyUp TreeViewItem_KeyUp
        {
            add
            {
                EventTreeViewKeyUp delegate2;
                EventTreeViewKeyUp delegate3 = this.keyUp;
                do
                {
                    delegate2 = delegate3;
                    EventTreeViewKeyUp delegate4 = (EventTreeViewKeyUp) Delegate.Combine(delegate2, value);
                    delegate3 = Interlocked.CompareExchange<EventTreeViewKeyUp>(ref this.keyUp, delegate4, delegate2);
                }
                while (delegate3 != delegate2);
            }
            remove
            {
                EventTreeViewKeyUp delegate2;
                EventTreeViewKeyUp delegate3 = this.keyUp;
                do
                {
                    delegate2 = delegate3;
                    EventTreeViewKeyUp delegate4 = (EventTreeViewKeyUp) Delegate.Remove(delegate2, value);
                    delegate3 = Interlocked.CompareExchange<EventTreeViewKeyUp>(ref this.keyUp, delegate4, delegate2);
                }
                while (delegate3 != delegate2);
            }
        }

        /// <summary>
        /// Raised by InternalTree_LostFocus. Like TreeViewItem_GotFocus, it passes only the sender.
        /// </summary>
        public event EventTreeViewLostFocus TreeViewItem_LostFocus
        {
            add
            {
                EventTreeViewLostFocus delegate2;
                EventTreeViewLostFocus delegate3 = this.lostFocus;
                do
                {
                    delegate2 = delegate3;
                    EventTreeViewLostFocus delegate4 = (EventTreeViewLostFocus) Delegate.Combine(delegate2, value);
                    delegate3 = Interlocked.CompareExchange<EventTreeViewLostFocus>(ref this.lostFocus, delegate4, delegate2);
                }
                while (delegate3 != delegate2);
            }
            remove
            {
                EventTreeViewLostFocus delegate2;
                EventTreeViewLostFocus delegate3 = this.lostFocus;
                do
                {
                    delegate2 = delegate3;
                    EventTreeViewLostFocus delegate4 = (EventTreeViewLostFocus) Delegate.Remove(delegate2, value);
                    delegate3 = Interlocked.CompareExchange<EventTreeViewLostFocus>(ref this.lostFocus, delegate4, delegate2);
                }
                while (delegate3 != delegate2);
            }
        }

        /// <summary>
        /// Raised by Item_MouseDown, with button and position wrapped in ClMouseEventArgs.
        /// </summary>
        public event EventTreeViewMouseDown TreeViewItem_MouseDown
        {
            add
            {
                EventTreeViewMouseDown delegate2;
                EventTreeViewMouseDown delegate3 = this.mouseDown;
                do
                {
                    delegate2 = delegate3;
                    EventTreeViewMouseDown delegate4 = (EventTreeViewMouseDown) Delegate.Combine(delegate2, value);
                    delegate3 = Interlocked.CompareExchange<EventTreeViewMouseDown>(ref this.mouseDown, delegate4, delegate2);
                }
                while (delegate3 != delegate2);
            }
            remove
            {
                EventTreeViewMouseDown delegate2;
                EventTreeViewMouseDown delegate3 = this.mouseDown;
                do
                {
                    delegate2 = delegate3;
                    EventTreeViewMouseDown delegate4 = (EventTreeViewMouseDown) Delegate.Remove(delegate2, value);
                    delegate3 = Interlocked.CompareExchange<EventTreeViewMouseDown>(ref this.mouseDown, delegate4, delegate2);
                }
                while (delegate3 != delegate2);
            }
        }

        /// <summary>
        /// Raised by Item_MouseMove. The tree raises MouseMove for every pointer movement over it,
        /// so subscribers are called often.
        /// </summary>
        public event EventTreeViewMouseMove TreeViewItem_MouseMove
        {
            add
            {
                EventTreeViewMouseMove delegate2;
                EventTreeViewMouseMove delegate3 = this.mouseMove;
                do
                {
                    delegate2 = delegate3;
                    EventTreeViewMouseMove delegate4 = (EventTreeViewMouseMove) Delegate.Combine(delegate2, value);
                    delegate3 = Interlocked.CompareExchange<EventTreeViewMouseMove>(ref this.mouseMove, delegate4, delegate2);
                }
                while (delegate3 != delegate2);
            }
            remove
            {
                EventTreeViewMouseMove delegate2;
                EventTreeViewMouseMove delegate3 = this.mouseMove;
                do
                {
                    delegate2 = delegate3;
                    EventTreeViewMouseMove delegate4 = (EventTreeViewMouseMove) Delegate.Remove(delegate2, value);
                    delegate3 = Interlocked.CompareExchange<EventTreeViewMouseMove>(ref this.mouseMove, delegate4, delegate2);
                }
                while (delegate3 != delegate2);
            }
        }

        /// <summary>
        /// Raised by Item_MouseUp, with button and position wrapped in ClMouseEventArgs.
        /// </summary>
        public event EventTreeViewMouseUp TreeViewItem_MouseUp
        {
            add
            {
                EventTreeViewMouseUp delegate2;
                EventTreeViewMouseUp delegate3 = this.mouseUp;
                do
                {
                    delegate2 = delegate3;
                    EventTreeViewMouseUp delegate4 = (EventTreeViewMouseUp) Delegate.Combine(delegate2, value);
                    delegate3 = Interlocked.CompareExchange<EventTreeViewMouseUp>(ref this.mouseUp, delegate4, delegate2);
                }
                while (delegate3 != delegate2);
            }
            remove
            {
                EventTreeViewMouseUp delegate2;
                EventTreeViewMouseUp delegate3 = this.mouseUp;
                do
                {
                    delegate2 = delegate3;
                    EventTreeViewMouseUp delegate4 = (EventTreeViewMouseUp) Delegate.Remove(delegate2, value);
                    delegate3 = Interlocked.CompareExchange<EventTreeViewMouseUp>(ref this.mouseUp, delegate4, delegate2);
                }
                while (delegate3 != delegate2);
            }
        }

        /// <summary>
        /// Forwards the tree's AfterCheck. The node and action are wrapped in ClTreeViewEventArgs
        /// and passed with the ID/NAME bag. The bag is built even when nobody is subscribed.
        /// </summary>
        private void Item_AfterCheck(object sender, TreeViewEventArgs e)
        {
            EventElementParams parameter = new EventElementParams();
            parameter.Add("ID", this.ID);
            parameter.Add("NAME", this.Name);
            if (this.afterCheck != null)
            {
                ClTreeViewEventArgs arg = new ClTreeViewEventArgs(e);
                this.afterCheck(sender, arg, parameter);
            }
        }

        /// <summary>
        /// Forwards AfterCollapse in the same way as Item_AfterCheck.
        /// </summary>
        private void Item_AfterCollapse(object sender, TreeViewEventArgs e)
        {
            EventElementParams parameter = new EventElementParams();
            parameter.Add("ID", this.ID);
            parameter.Add("NAME", this.Name);
            if (this.afterCollapse != null)
            {
                ClTreeViewEventArgs arg = new ClTreeViewEventArgs(e);
                this.afterCollapse(sender, arg, parameter);
            }
        }

        /// <summary>
        /// Forwards AfterExpand in the same way as Item_AfterCheck.
        /// </summary>
        private void Item_AfterExpand(object sender, TreeViewEventArgs e)
        {
            EventElementParams parameter = new EventElementParams();
            parameter.Add("ID", this.ID);
            parameter.Add("NAME", this.Name);
            if (this.afterExpand != null)
            {
                ClTreeViewEventArgs arg = new ClTreeViewEventArgs(e);
                this.afterExpand(sender, arg, parameter);
            }
        }

        /// <summary>
        /// Ends a label edit. It reports the new and old text, lets subscribers cancel, and rejects
        /// blank labels. It then clears the recorded old text whatever the outcome.
        /// </summary>
        private void Item_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            EventElementParams parameter = new EventElementParams();
            parameter.Add("ID", this.ID);
            parameter.Add("NAME", this.Name);
            // In Windows Forms, e.Label is null when the user cancels the edit, so NEWNAME can be
            // null.
            parameter.Add("NEWNAME", e.Label);
            // This is the text captured by Item_BeforeLabelEdit. If no before event preceded this
            // call, it is the empty string.
            parameter.Add("OLDNAME", this.modifyingNodeOldName);
            // The wrapper is created whether or not anyone is subscribed, because its CancelEdit
            // flag is read below either way.
            INodeLabelEditEventArgs arg = new ClNodeLabelEditEventArgs(e);
            // Subscribers run before the blank-label check, so they can still see a
            // whitespace-only NEWNAME.
            if (this.afterLabelEdit != null)
            {
                this.afterLabelEdit(sender, arg, parameter);
            }
            // Rejects labels that are empty or only whitespace. For example, if the node read
            // "Docs" and the user typed three spaces, Trim gives "", CancelEdit is set, and the
            // node keeps "Docs". A null label skips this test.
            if ((e.Label != null) && (e.Label.Trim() == string.Empty))
            {
                e.CancelEdit = true;
            }
            // Copies a cancellation a subscriber requested on the wrapper back to the native args.
            // This step only ever sets CancelEdit, so it cannot undo the blank-label cancellation
            // above.
            if (arg.CancelEdit)
            {
                e.CancelEdit = true;
            }
            // Cleared on every path, so the next edit cannot report a stale OLDNAME.
            this.modifyingNodeOldName = string.Empty;
        }

        /// <summary>
        /// Forwards AfterSelect with the selected node wrapped in ClTreeViewEventArgs.
        /// </summary>
        private void Item_AfterSelect(object sender, TreeViewEventArgs e)
        {
            EventElementParams parameter = new EventElementParams();
            parameter.Add("ID", this.ID);
            parameter.Add("NAME", this.Name);
            if (this.afterSelect != null)
            {
                ClTreeViewEventArgs arg = new ClTreeViewEventArgs(e);
                this.afterSelect(sender, arg, parameter);
            }
        }

        /// <summary>
        /// Wraps the cancellable native args in ClTreeViewCancelEventArgs. Unlike
        /// Item_AfterLabelEdit, nothing here copies a flag back from the wrapper to e.
        /// </summary>
        private void Item_BeforeCheck(object sender, TreeViewCancelEventArgs e)
        {
            EventElementParams parameter = new EventElementParams();
            parameter.Add("ID", this.ID);
            parameter.Add("NAME", this.Name);
            if (this.beforeCheck != null)
            {
                ClTreeViewCancelEventArgs arg = new ClTreeViewCancelEventArgs(e);
                this.beforeCheck(sender, arg, parameter);
            }
        }

        /// <summary>
        /// Forwards BeforeCollapse in the same way as Item_BeforeCheck.
        /// </summary>
        private void Item_BeforeCollapse(object sender, TreeViewCancelEventArgs e)
        {
            EventElementParams parameter = new EventElementParams();
            parameter.Add("ID", this.ID);
            parameter.Add("NAME", this.Name);
            if (this.beforeCollapse != null)
            {
                ClTreeViewCancelEventArgs arg = new ClTreeViewCancelEventArgs(e);
                this.beforeCollapse(sender, arg, parameter);
            }
        }

        /// <summary>
        /// Forwards BeforeExpand in the same way as Item_BeforeCheck.
        /// </summary>
        private void Item_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            EventElementParams parameter = new EventElementParams();
            parameter.Add("ID", this.ID);
            parameter.Add("NAME", this.Name);
            if (this.beforeExpand != null)
            {
                ClTreeViewCancelEventArgs arg = new ClTreeViewCancelEventArgs(e);
                this.beforeExpand(sender, arg, parameter);
            }
        }

        /// <summary>
        /// Starts a label edit. The node's current text is stored before subscribers run, so
        /// OLDNAME shows the text as it was when editing began.
        /// </summary>
        private void Item_BeforeLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            EventElementParams parameter = new EventElementParams();
            parameter.Add("ID", this.ID);
            parameter.Add("NAME", this.Name);
            this.modifyingNodeOldName = e.Node.Text;
            if (this.beforeLabelEdit != null)
            {
                ClNodeLabelEditEventArgs arg = new ClNodeLabelEditEventArgs(e);
                this.beforeLabelEdit(sender, arg, parameter);
            }
        }

        /// <summary>
        /// Forwards BeforeSelect in the same way as Item_BeforeCheck.
        /// </summary>
        private void Item_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            EventElementParams parameter = new EventElementParams();
            parameter.Add("ID", this.ID);
            parameter.Add("NAME", this.Name);
            if (this.beforeSelect != null)
            {
                ClTreeViewCancelEventArgs arg = new ClTreeViewCancelEventArgs(e);
                this.beforeSelect(sender, arg, parameter);
            }
        }

        /// <summary>
        /// Click is a control-level event, so ClEventArgs carries no node. Subscribers that need
        /// the node can use SelectedNode or GetNodeAt.
        /// </summary>
        private void Item_Click(object sender, EventArgs e)
        {
            EventElementParams parameter = new EventElementParams();
            parameter.Add("ID", this.ID);
            parameter.Add("NAME", this.Name);
            if (this.itemClick != null)
            {
                ClEventArgs param = new ClEventArgs(e);
                this.itemClick(sender, param, parameter);
            }
        }

        /// <summary>
        /// DoubleClick is also control-level and carries no node; it is forwarded like Item_Click.
        /// </summary>
        private void Item_DoubleClick(object sender, EventArgs e)
        {
            EventElementParams parameter = new EventElementParams();
            parameter.Add("ID", this.ID);
            parameter.Add("NAME", this.Name);
            if (this.itemDoubleClick != null)
            {
                ClEventArgs param = new ClEventArgs(e);
                this.itemDoubleClick(sender, param, parameter);
            }
        }

        /// <summary>
        /// Wraps KeyEventArgs in ClKeyEventArgs before passing it to keyDown subscribers.
        /// </summary>
        private void Item_KeyDown(object sender, KeyEventArgs e)
        {
            EventElementParams parameter = new EventElementParams();
            parameter.Add("ID", this.ID);
            parameter.Add("NAME", this.Name);
            if (this.keyDown != null)
            {
                ClKeyEventArgs args = new ClKeyEventArgs(e);
                this.keyDown(sender, args, parameter);
            }
        }

        /// <summary>
        /// Unlike the key down and key up handlers, this passes the native KeyPressEventArgs on
        /// unwrapped. A subscriber that sets Handled or KeyChar therefore acts directly on the
        /// tree's event.
        /// </summary>
        private void Item_KeyPress(object sender, KeyPressEventArgs e)
        {
            EventElementParams parameter = new EventElementParams();
            parameter.Add("ID", this.ID);
            parameter.Add("NAME", this.Name);
            if (this.keyPress != null)
            {
                this.keyPress(sender, e, parameter);
            }
        }

        /// <summary>
        /// Wraps KeyEventArgs in ClKeyEventArgs before passing it to keyUp subscribers.
        /// </summary>
        private void Item_KeyUp(object sender, KeyEventArgs e)
        {
            EventElementParams parameter = new EventElementParams();
            parameter.Add("ID", this.ID);
            parameter.Add("NAME", this.Name);
            if (this.keyUp != null)
            {
                ClKeyEventArgs args = new ClKeyEventArgs(e);
                this.keyUp(sender, args, parameter);
            }
        }

        /// <summary>
        /// Wraps MouseEventArgs in ClMouseEventArgs. Its coordinates are in the tree's client
        /// space, so they can be passed straight to GetNodeAt.
        /// </summary>
        private void Item_MouseDown(object sender, MouseEventArgs e)
        {
            EventElementParams parameter = new EventElementParams();
            parameter.Add("ID", this.ID);
            parameter.Add("NAME", this.Name);
            if (this.mouseDown != null)
            {
                ClMouseEventArgs args = new ClMouseEventArgs(e);
                this.mouseDown(sender, args, parameter);
            }
        }

        /// <summary>
        /// Builds a new parameter bag on every mouse move, even when nothing is subscribed.
        /// </summary>
        private void Item_MouseMove(object sender, MouseEventArgs e)
        {
            EventElementParams parameter = new EventElementParams();
            parameter.Add("ID", this.ID);
            parameter.Add("NAME", this.Name);
            if (this.mouseMove != null)
            {
                ClMouseEventArgs args = new ClMouseEventArgs(e);
                this.mouseMove(sender, args, parameter);
            }
        }

        /// <summary>
        /// Wraps MouseEventArgs in ClMouseEventArgs, like Item_MouseDown.
        /// </summary>
        private void Item_MouseUp(object sender, MouseEventArgs e)
        {
            EventElementParams parameter = new EventElementParams();
            parameter.Add("ID", this.ID);
            parameter.Add("NAME", this.Name);
            if (this.mouseUp != null)
            {
                ClMouseEventArgs args = new ClMouseEventArgs(e);
                this.mouseUp(sender, args, parameter);
            }
        }

        /// <summary>
        /// Suspends the tree's layout logic, which is not the same as TreeView.BeginUpdate. Calls
        /// nest, so each one must be paired with EndUpdate before layout runs again.
        /// </summary>
        public void BeginUpdate()
        {
            this.InternalTree.SuspendLayout();
        }

        /// <summary>
        /// Chains to the full constructor with null name, text and context and a Type of -1, so ID
        /// becomes -1.
        /// </summary>
        public ClControlItem_TreeView() : this(null, null, null, -1)
        {
        }

        /// <summary>
        /// Type becomes the base ID that every forwarding handler reports under "ID". All native
        /// events are wired here, so they are forwarded for the whole life of the item.
        /// </summary>
        public ClControlItem_TreeView(string Name, string Text, string Context, short Type)
        {
            base.ID = Type;
            this.Text = Text;
            this.Context = Context;
            base.Visible = true;
            // The tree is created before Name is assigned and before InternalTree is read back
            // below.
            this.Control = new CustomTreeView();
            this.Name = Name;
            base.needsDocking = true;
            // Reads the control back through base.Control and casts it, so InternalTree points at
            // the CustomTreeView just created.
            this.InternalTree = base.Control as CustomTreeView;
            // Each native event goes to exactly one private handler. GotFocus and LostFocus go to
            // the InternalTree_* handlers, which forward only the sender.
            this.InternalTree.Click += new EventHandler(this.Item_Click);
            this.InternalTree.DoubleClick += new EventHandler(this.Item_DoubleClick);
            this.InternalTree.BeforeCheck += new TreeViewCancelEventHandler(this.Item_BeforeCheck);
            this.InternalTree.BeforeCollapse += new TreeViewCancelEventHandler(this.Item_BeforeCollapse);
            this.InternalTree.BeforeExpand += new TreeViewCancelEventHandler(this.Item_BeforeExpand);
            this.InternalTree.BeforeSelect += new TreeViewCancelEventHandler(this.Item_BeforeSelect);
            this.InternalTree.AfterCheck += new TreeViewEventHandler(this.Item_AfterCheck);
            this.InternalTree.AfterCollapse += new TreeViewEventHandler(this.Item_AfterCollapse);
            this.InternalTree.AfterExpand += new TreeViewEventHandler(this.Item_AfterExpand);
            this.InternalTree.AfterSelect += new TreeViewEventHandler(this.Item_AfterSelect);
            this.InternalTree.BeforeLabelEdit += new NodeLabelEditEventHandler(this.Item_BeforeLabelEdit);
            this.InternalTree.AfterLabelEdit += new NodeLabelEditEventHandler(this.Item_AfterLabelEdit);
            this.InternalTree.KeyDown += new KeyEventHandler(this.Item_KeyDown);
            this.InternalTree.KeyUp += new KeyEventHandler(this.Item_KeyUp);
            this.InternalTree.KeyPress += new KeyPressEventHandler(this.Item_KeyPress);
            this.InternalTree.MouseDown += new MouseEventHandler(this.Item_MouseDown);
            this.InternalTree.MouseUp += new MouseEventHandler(this.Item_MouseUp);
            this.InternalTree.MouseMove += new MouseEventHandler(this.Item_MouseMove);
            this.InternalTree.GotFocus += new EventHandler(this.InternalTree_GotFocus);
            this.InternalTree.LostFocus += new EventHandler(this.InternalTree_LostFocus);
        }

        /// <summary>
        /// Control.Invoke runs method on the thread that owns the tree's window handle, blocks
        /// until it finishes, and returns its return value.
        /// </summary>
        public object Invoke(Delegate method)
        {
            return this.InternalTree.Invoke(method);
        }

        /// <summary>
        /// Same as Invoke(Delegate), but parameters are passed to method as its arguments.
        /// </summary>
        public object Invoke(Delegate method, object[] parameters)
        {
            return this.InternalTree.Invoke(method, parameters);
        }

        /// <summary>
        /// Forwards only the sender. gotFocus subscribers get neither event args nor the ID/NAME
        /// bag.
        /// </summary>
        private void InternalTree_GotFocus(object sender, EventArgs e)
        {
            if (this.gotFocus != null)
            {
                this.gotFocus(sender);
            }
        }

        /// <summary>
        /// Mirrors InternalTree_GotFocus for loss of focus.
        /// </summary>
        private void InternalTree_LostFocus(object sender, EventArgs e)
        {
            if (this.lostFocus != null)
            {
                this.lostFocus(sender);
            }
        }

        /// <summary>
        /// Applies the location and size chosen by the container, then resets four display options
        /// to fixed starting values. Settings made to ImageIndex, SelectedImageIndex, ShowPlusMinus
        /// or ShowRootLines before this call are overwritten.
        /// </summary>
        public override void InitForPopulation(IPoint location, ISize size)
        {
            base.Location = location;
            base.Size = size;
            this.ImageIndex = -1;
            this.ShowPlusMinus = true;
            this.ShowRootLines = true;
            this.SelectedImageIndex = -1;
        }

        /// <summary>
        /// ResumeLayout(true) ends one BeginUpdate suspension and, once no suspension remains, runs
        /// any pending layout immediately.
        /// </summary>
        public void EndUpdate()
        {
            this.InternalTree.ResumeLayout(true);
        }

        /// <summary>
        /// p is in the tree's client coordinates. Because of the as cast, the result is null both
        /// where no node is hit and where the hit node does not implement IControlItem_TreeNode.
        /// </summary>
        public IControlItem_TreeNode GetNodeAt(System.Drawing.Point p)
        {
            return (this.InternalTree.GetNodeAt(p) as IControlItem_TreeNode);
        }

        /// <summary>
        /// Converts a point in the tree's client coordinates to screen coordinates. For example, if
        /// the client origin sits at screen (100, 50), point (10, 20) becomes (110, 70).
        /// </summary>
        public IPoint PointToScreen(IPoint point)
        {
            ClPoint point2 = new ClPoint(this.InternalTree.PointToScreen(new System.Drawing.Point(point.X, point.Y)));
            return point2;
        }

        /// <summary>
        /// Each read builds a new ClControlItem_TreeNodeCollection over the tree's root-level
        /// nodes. Two reads therefore return different wrapper objects.
        /// </summary>
        public IControlItem_TreeNodeCollection Nodes
        {
            get
            {
                return new ClControlItem_TreeNodeCollection(this.InternalTree.Nodes);
            }
        }

        /// <summary>
        /// Converts between the engine's dock style and the Windows Forms one using the
        /// EnumDockStyle helpers, I2W_DockStyle on read and W2I_DockStyle on write.
        /// </summary>
        public DockStyle Dock
        {
            get
            {
                return EnumDockStyle.I2W_DockStyle(this.InternalTree.Dock);
            }
            set
            {
                this.InternalTree.Dock = EnumDockStyle.W2I_DockStyle(value);
            }
        }

        /// <summary>
        /// The getter returns the wrapper that was last assigned. The setter passes the wrapped
        /// Windows Forms ImageList to the tree, reading it through a ClControlItem_ImageList cast,
        /// so value must be of that type.
        /// </summary>
        public IControlItem_ImageList ImageList
        {
            get
            {
                return this.InternalImageList;
            }
            set
            {
                this.InternalImageList = value;
                this.InternalTree.ImageList = (value as ClControlItem_ImageList).ImageList;
            }
        }

        /// <summary>
        /// The default image index for nodes in the tree's ImageList. InitForPopulation resets it
        /// to -1.
        /// </summary>
        public int ImageIndex
        {
            get
            {
                return this.InternalTree.ImageIndex;
            }
            set
            {
                this.InternalTree.ImageIndex = value;
            }
        }

        /// <summary>
        /// Must be true before users can edit node labels, which is what drives
        /// Item_BeforeLabelEdit and Item_AfterLabelEdit.
        /// </summary>
        public bool LabelEdit
        {
            get
            {
                return this.InternalTree.LabelEdit;
            }
            set
            {
                this.InternalTree.LabelEdit = value;
            }
        }

        /// <summary>
        /// The string the tree places between node texts when building a node's FullPath.
        /// </summary>
        public string PathSeparator
        {
            get
            {
                return this.InternalTree.PathSeparator;
            }
            set
            {
                this.InternalTree.PathSeparator = value;
            }
        }

        /// <summary>
        /// Returns the tree's TopNode. In Windows Forms this is the first fully visible node, so it
        /// follows the scroll position rather than always being the first root. The direct cast
        /// requires that node to implement IControlItem_TreeNode.
        /// </summary>
        public IControlItem_TreeNode RootNode
        {
            get
            {
                return (IControlItem_TreeNode) this.InternalTree.TopNode;
            }
        }

        /// <summary>
        /// Both directions use direct casts. Reading requires the selected node to implement
        /// IControlItem_TreeNode, and writing requires a TreeNode subclass. Assigning null clears
        /// the selection.
        /// </summary>
        public IControlItem_TreeNode SelectedNode
        {
            get
            {
                return (IControlItem_TreeNode) this.InternalTree.SelectedNode;
            }
            set
            {
                this.InternalTree.SelectedNode = (TreeNode) value;
            }
        }

        /// <summary>
        /// The image index shown for the selected node. InitForPopulation resets it to -1.
        /// </summary>
        public int SelectedImageIndex
        {
            get
            {
                return this.InternalTree.SelectedImageIndex;
            }
            set
            {
                this.InternalTree.SelectedImageIndex = value;
            }
        }

        /// <summary>
        /// Shows or hides the expand and collapse buttons. InitForPopulation sets it to true.
        /// </summary>
        public bool ShowPlusMinus
        {
            get
            {
                return this.InternalTree.ShowPlusMinus;
            }
            set
            {
                this.InternalTree.ShowPlusMinus = value;
            }
        }

        /// <summary>
        /// Shows or hides the lines joining root-level nodes. InitForPopulation sets it to true.
        /// </summary>
        public bool ShowRootLines
        {
            get
            {
                return this.InternalTree.ShowRootLines;
            }
            set
            {
                this.InternalTree.ShowRootLines = value;
            }
        }

        /// <summary>
        /// Returns the same CustomTreeView object that InternalTree refers to, typed as object.
        /// </summary>
        public object WindowsControl
        {
            get
            {
                return base.Control;
            }
        }
    }
}
