/*
 * Hosts a single TreePlusCanvas that fills the control and forwards nearly every public call to
 * it: showing a graph, search, zoom, selection, preferences and legend display. Four events are
 * kept in private delegate fields, changed through lock-free add/remove accessors and raised by
 * the public Fire* methods. Two members write static state rather than canvas state:
 * SetAnimationTime writes TreePlusLayer.LayoutAnimationDuration and AttrOrder writes
 * PGVNode.AttrOrder, so they reach beyond this instance. The canvas is created in the constructor,
 * so every forwarding member relies on construction having completed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GraphicLib.Entity;

namespace GraphicLib.Components.TreePlusControl
{
    public class TreePlusControl : UserControl
    {
        // required designer variable
        private IContainer components;

        /// <summary>
        /// Handler signatures pass plain values (a node id, a menu text, a flag or a key) instead
        /// of a sender and EventArgs pair.
        /// </summary>
        public delegate void FocusNodeChangedEventHandler(string id);

        public delegate void MenuItemSelectedEventHandler(string id, string menuText);

        public delegate void SelectedNodeChangedEventHandler(string id, bool open);

        public delegate void KeyDownEventHandler(Keys key);

        /// <summary>
        /// Backing fields for the four events; each is null until a handler is added and becomes
        /// null again once its last handler is removed.
        /// </summary>
        private FocusNodeChangedEventHandler focusNodeChangedEvent;
        private KeyDownEventHandler keyDownEvent;
        private MenuItemSelectedEventHandler menuItemSelectedEvent;
        private SelectedNodeChangedEventHandler selectedNodeChangedEvent;

        /// <summary>
        /// Protected so derived controls can reach the canvas; it stays null until the constructor
        /// assigns it.
        /// </summary>
        protected TreePlusCanvas treePlusCanvas = null;

        public TreePlusControl(bool showLegend)
        {
            // components stays null because InitializeComponent adds nothing, so the components
            // branch in Dispose never runs. The canvas is a child control, so base.Dispose
            // disposes it.
            components = null;

            InitializeComponent();

            treePlusCanvas = new TreePlusCanvas(showLegend);
            // Sized from Width and Height as they are at construction time, so the canvas starts
            // out covering the whole client area.
            treePlusCanvas.SetBounds(0, 0, Width, Height);
            // Adding Bottom and Right to the default anchor makes the canvas stretch with later
            // resizes instead of keeping its initial size.
            treePlusCanvas.Anchor = treePlusCanvas.Anchor | AnchorStyles.Bottom | AnchorStyles.Right;
            Controls.Add(treePlusCanvas);
        }

        public void CancelPrevActivities()
        {
            treePlusCanvas.CancelPrevActivities();
        }

        public void Clear()
        {
            treePlusCanvas.Clear();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Only forwards the keyword and the outgoing direction flag; how the path is found is left
        /// to the canvas.
        /// </summary>
        public void FindShortestPath(string keyword, bool outgoing)
        {
            treePlusCanvas.FindShortestPath(keyword, outgoing);
        }

        /// <summary>
        /// The Fire* methods call every subscribed handler in subscription order and do nothing
        /// when none is subscribed, so callers need no null check.
        /// </summary>
        public void FireFocusNodeChangedEvent(string id)
        {
            if (focusNodeChangedEvent != null)
                focusNodeChangedEvent(id);
        }

        public void FireKeyDownEvent(Keys key)
        {
            if (keyDownEvent != null)
                keyDownEvent(key);
        }

        public void FireMenuItemSelectedEvent(string id, string menuText)
        {
            if (menuItemSelectedEvent != null)
                menuItemSelectedEvent(id, menuText);
        }

        public void FireSelectedNodeChangedEvent(string id, bool open)
        {
            if (selectedNodeChangedEvent != null)
                selectedNodeChangedEvent(id, open);
        }

        /// <summary>
        /// Returns the canvas's result unchanged.
        /// </summary>
        public int FitinWindow()
        {
            return treePlusCanvas.FitinWindow();
        }

        public RectangleF GetHaloBounds()
        {
            return treePlusCanvas.GetHaloBounds();
        }

        public void Home()
        {
            treePlusCanvas.Home();
        }

        private void InitializeComponent()
        {
        }

        /// <summary>
        /// add uses a compare-and-swap loop instead of a lock. It snapshots the field, builds the
        /// combined delegate, and CompareExchange stores it only if the field still holds the
        /// snapshot. If another thread changed the field in between, the returned value differs
        /// from the snapshot and the loop retries on the new value. For example, if this thread
        /// snapshots h1 while another stores h1+h2, the exchange returns h1+h2, which is not h1, so
        /// the retry combines onto h1+h2 and keeps both handlers.
        /// </summary>
        public event FocusNodeChangedEventHandler FocusNodeChanged
        {
            add
            {
                FocusNodeChangedEventHandler focusNodeChangedEventHandler = focusNodeChangedEvent;
                FocusNodeChangedEventHandler focusNodeChangedEventHandler2;
                do
                {
                    focusNodeChangedEventHandler2 = focusNodeChangedEventHandler;
                    FocusNodeChangedEventHandler value2 =
                        (FocusNodeChangedEventHandler) Delegate.Combine(focusNodeChangedEventHandler2, value);
                    focusNodeChangedEventHandler =
                        System.Threading.Interlocked.CompareExchange(ref focusNodeChangedEvent, value2,
                                                                     focusNodeChangedEventHandler2);
                } while (focusNodeChangedEventHandler != focusNodeChangedEventHandler2);
            }
            // Same retry loop, using Delegate.Remove. That removes the last occurrence of the
            // handler, leaves the list unchanged if the handler is absent, and yields null when it
            // was the only one.
            remove
            {
                FocusNodeChangedEventHandler focusNodeChangedEventHandler = focusNodeChangedEvent;
                FocusNodeChangedEventHandler focusNodeChangedEventHandler2;
                do
                {
                    focusNodeChangedEventHandler2 = focusNodeChangedEventHandler;
                    FocusNodeChangedEventHandler value2 =
                        (FocusNodeChangedEventHandler) Delegate.Remove(focusNodeChangedEventHandler2, value);
                    focusNodeChangedEventHandler =
                        System.Threading.Interlocked.CompareExchange(ref focusNodeChangedEvent, value2,
                                                                     focusNodeChangedEventHandler2);
                } while (focusNodeChangedEventHandler != focusNodeChangedEventHandler2);
            }
        }

        /// <summary>
        /// Same lock-free add/remove pattern as FocusNodeChanged, applied to menuItemSelectedEvent.
        /// </summary>
        public event MenuItemSelectedEventHandler MenuItemSelected
        {
            add
            {
                MenuItemSelectedEventHandler menuItemSelectedEventHandler = menuItemSelectedEvent;
                MenuItemSelectedEventHandler menuItemSelectedEventHandler2;
                do
                {
                    menuItemSelectedEventHandler2 = menuItemSelectedEventHandler;
                    MenuItemSelectedEventHandler value2 =
                        (MenuItemSelectedEventHandler) Delegate.Combine(menuItemSelectedEventHandler2, value);
                    menuItemSelectedEventHandler =
                        System.Threading.Interlocked.CompareExchange(ref menuItemSelectedEvent, value2,
                                                                     menuItemSelectedEventHandler2);
                } while (menuItemSelectedEventHandler != menuItemSelectedEventHandler2);
            }
            remove
            {
                MenuItemSelectedEventHandler menuItemSelectedEventHandler = menuItemSelectedEvent;
                MenuItemSelectedEventHandler menuItemSelectedEventHandler2;
                do
                {
                    menuItemSelectedEventHandler2 = menuItemSelectedEventHandler;
                    MenuItemSelectedEventHandler value2 =
                        (MenuItemSelectedEventHandler) Delegate.Remove(menuItemSelectedEventHandler2, value);
                    menuItemSelectedEventHandler =
                        System.Threading.Interlocked.CompareExchange(ref menuItemSelectedEvent, value2,
                                                                     menuItemSelectedEventHandler2);
                } while (menuItemSelectedEventHandler != menuItemSelectedEventHandler2);
            }
        }

        /// <summary>
        /// MarkNode, SelectNode, Search and ResetSearch only pass their arguments to the canvas;
        /// any lookup of the id or keyword happens there.
        /// </summary>
        public void MarkNode(string id)
        {
            treePlusCanvas.MarkNode(id);
        }

        public void ResetSearch()
        {
            treePlusCanvas.ResetSearch();
        }

        public void Search(string keyword)
        {
            treePlusCanvas.Search(keyword);
        }

        public void SelectNode(string id)
        {
            treePlusCanvas.SelectNode(id);
        }

        /// <summary>
        /// Writes a static field, so the duration changes for every TreePlusLayer, not just this
        /// control's canvas. The value is stored without any range check.
        /// </summary>
        public void SetAnimationTime(int time)
        {
            TreePlusLayer.LayoutAnimationDuration = time;
        }

        /// <summary>
        /// Passes the handler straight to the canvas; this control keeps no reference to it.
        /// </summary>
        public void setMacHandler(GraphicLib.Entity.MacHandler.Handler m)
        {
            treePlusCanvas.setMacHandler(m);
        }

        /// <summary>
        /// Same lock-free add/remove pattern, applied to selectedNodeChangedEvent.
        /// </summary>
        public event SelectedNodeChangedEventHandler SelectedNodeChanged
        {
            add
            {
                SelectedNodeChangedEventHandler selectedNodeChangedEventHandler = selectedNodeChangedEvent;
                SelectedNodeChangedEventHandler selectedNodeChangedEventHandler2;
                do
                {
                    selectedNodeChangedEventHandler2 = selectedNodeChangedEventHandler;
                    SelectedNodeChangedEventHandler value2 =
                        (SelectedNodeChangedEventHandler) Delegate.Combine(selectedNodeChangedEventHandler2, value);
                    selectedNodeChangedEventHandler =
                        System.Threading.Interlocked.CompareExchange(ref selectedNodeChangedEvent, value2,
                                                                     selectedNodeChangedEventHandler2);
                } while (selectedNodeChangedEventHandler != selectedNodeChangedEventHandler2);
            }
            remove
            {
                SelectedNodeChangedEventHandler selectedNodeChangedEventHandler = selectedNodeChangedEvent;
                SelectedNodeChangedEventHandler selectedNodeChangedEventHandler2;
                do
                {
                    selectedNodeChangedEventHandler2 = selectedNodeChangedEventHandler;
                    SelectedNodeChangedEventHandler value2 =
                        (SelectedNodeChangedEventHandler) Delegate.Remove(selectedNodeChangedEventHandler2, value);
                    selectedNodeChangedEventHandler =
                        System.Threading.Interlocked.CompareExchange(ref selectedNodeChangedEvent, value2,
                                                                     selectedNodeChangedEventHandler2);
                } while (selectedNodeChangedEventHandler != selectedNodeChangedEventHandler2);
            }
        }

        /// <summary>
        /// Write-only, and it assigns a static on PGVNode, so the attribute order set here is
        /// shared by all nodes, not only this control's.
        /// </summary>
        public List<string> AttrOrder
        {
            set { PGVNode.AttrOrder = value; }
        }

        /// <summary>
        /// This overload takes a list of node ids to open, while the next takes a start node id
        /// plus Preferences; both just forward to the matching canvas overload.
        /// </summary>
        public void ShowGraph(Graph g, List<string> openSeq, bool showLegend)
        {
            treePlusCanvas.ShowGraph(g, openSeq, showLegend);
        }

        public void ShowGraph(Graph g, string startNodeId, Preferences pref, bool showLegend)
        {
            treePlusCanvas.ShowGraph(g, startNodeId, pref, showLegend);
        }

        public void ShowLegend(bool showLegend)
        {
            treePlusCanvas.ShowLegend(showLegend);
        }

        /// <summary>
        /// Both read-only properties query the canvas on each access instead of caching, so they
        /// reflect its current state.
        /// </summary>
        public string RootNodeName
        {
            get { return treePlusCanvas.GetRootNodeName(); }
        }

        public string SelectedNodeId
        {
            get { return treePlusCanvas.GetSelectedNodeId(); }
        }

        /// <summary>
        /// Same lock-free add/remove pattern, applied to keyDownEvent; the event is named
        /// TP_KeyDown so it does not collide with the inherited Control.KeyDown.
        /// </summary>
        public event KeyDownEventHandler TP_KeyDown
        {
            add
            {
                KeyDownEventHandler keyDownEventHandler = keyDownEvent;
                KeyDownEventHandler keyDownEventHandler2;
                do
                {
                    keyDownEventHandler2 = keyDownEventHandler;
                    KeyDownEventHandler value2 =
                        (KeyDownEventHandler) Delegate.Combine(keyDownEventHandler2, value);
                    keyDownEventHandler =
                        System.Threading.Interlocked.CompareExchange(ref keyDownEvent, value2,
                                                                     keyDownEventHandler2);
                } while (keyDownEventHandler != keyDownEventHandler2);
            }
            remove
            {
                KeyDownEventHandler keyDownEventHandler = keyDownEvent;
                KeyDownEventHandler keyDownEventHandler2;
                do
                {
                    keyDownEventHandler2 = keyDownEventHandler;
                    KeyDownEventHandler value2 =
                        (KeyDownEventHandler) Delegate.Remove(keyDownEventHandler2, value);
                    keyDownEventHandler =
                        System.Threading.Interlocked.CompareExchange(ref keyDownEvent, value2,
                                                                     keyDownEventHandler2);
                } while (keyDownEventHandler != keyDownEventHandler2);
            }
        }

        /// <summary>
        /// The redraw flag is passed through, letting the canvas decide whether to repaint after
        /// taking the new preferences.
        /// </summary>
        public void UpdatePreferences(Preferences prefs, bool redraw)
        {
            treePlusCanvas.UpdatePreferences(prefs, redraw);
        }

        /// <summary>
        /// The zoom factor is forwarded unchanged and unvalidated.
        /// </summary>
        public void Zoom(int zoomFactor)
        {
            treePlusCanvas.Zoom(zoomFactor);
        }
    }
}
