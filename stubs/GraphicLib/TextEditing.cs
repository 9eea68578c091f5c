// Stand-in for the text-editing pieces of the zoomable scene-graph library that GraphicLib (012)
// builds on (no registry serves it), written from PTextEditor's calls: the editor's text and caret
// index with the keys that edit them (InternalClassText), the cell size, the editing modes, and a
// caret (Caret) that is managed code drawn over its control, with static CreateCaret/SetCaretPos
// named as user32's and working the same way on every platform.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using GraphicLib.Event;
using GraphicLib.Nodes;

namespace GraphicLib.Util
{
    public interface ICellSize
    {
        SizeF SizeCell { get; set; }
    }

    public class PTextEditorEnum
    {
        /// <summary>Insert puts a typed character before the caret; Overwrite replaces the one after it.</summary>
        public enum EditingMode
        {
            Insert,
            Overwrite,
        }
    }

    /// <summary>
    /// The text of a PTextEditor and its caret index (0 = before the first character). Typed
    /// characters go in at the caret (Backspace and Delete remove one); Left, Right, Home and End
    /// move it; Insert switches the mode; Enter and Escape ask to stop editing; F2 asks for the
    /// character map. Keys it acts on are marked handled.
    /// </summary>
    [Serializable]
    public class InternalClassText
    {
        private readonly PTextEditor owner;
        private string text = "";
        private int cursor;
        private int maxLenght = int.MaxValue;
        private bool readOnly;
        private bool tracking;
        private PTextEditorEnum.EditingMode mode;

        [field: NonSerialized] public event EventHandler TextChanged;
        [field: NonSerialized] public event EventHandler RequestCharMap;
        [field: NonSerialized] public event EventHandler RequestStopEditing;
        [field: NonSerialized] public event RequestShowCursorHandler RequestShowCursor;

        public InternalClassText(PTextEditor owner)
        {
            this.owner = owner;
        }

        /// <summary>Empty text, caret at the start, insert mode.</summary>
        public void Initialized()
        {
            text = "";
            cursor = 0;
            mode = PTextEditorEnum.EditingMode.Insert;
        }

        /// <summary>Setting the text raises no event (edits do); the caret stays within it.</summary>
        public string Text
        {
            get { return text; }
            set
            {
                text = value ?? "";
                cursor = Math.Min(cursor, text.Length);
            }
        }

        public int CursorPositionIndex
        {
            get { return cursor; }
            set { cursor = Math.Max(0, Math.Min(value, text.Length)); }
        }

        public List<string> Lines { get { return new List<string>(text.Split('\n')); } }

        public bool ReadOnly { get { return readOnly; } set { readOnly = value; } }
        public int MaxLenght { get { return maxLenght; } set { maxLenght = value; } }
        /// <summary>When set, the caret is shown again where each edit leaves it.</summary>
        public bool Tracking { get { return tracking; } set { tracking = value; } }
        public PTextEditorEnum.EditingMode Mode { get { return mode; } set { mode = value; } }

        public void OnKeyPress(PInputEventArgs e)
        {
            char c = e.KeyChar;
            if (readOnly || (c < ' ' && c != '\b'))
                return;
            if (c == '\b')
            {
                if (cursor > 0)
                {
                    cursor--;
                    Edit(text.Remove(cursor, 1));
                }
            }
            else if (mode == PTextEditorEnum.EditingMode.Overwrite && cursor < text.Length)
            {
                cursor++;
                Edit(text.Remove(cursor - 1, 1).Insert(cursor - 1, c.ToString()));
            }
            else if (text.Length < maxLenght)
            {
                cursor++;
                Edit(text.Insert(cursor - 1, c.ToString()));
            }
            e.Handled = true;
        }

        public void OnKeyDown(PInputEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Left: MoveCursor(cursor - 1); break;
                case Keys.Right: MoveCursor(cursor + 1); break;
                case Keys.Home: MoveCursor(0); break;
                case Keys.End: MoveCursor(text.Length); break;
                case Keys.Insert:
                    mode = mode == PTextEditorEnum.EditingMode.Insert ? PTextEditorEnum.EditingMode.Overwrite : PTextEditorEnum.EditingMode.Insert;
                    break;
                case Keys.Delete:
                    if (!readOnly && cursor < text.Length)
                        Edit(text.Remove(cursor, 1));
                    break;
                case Keys.Enter:
                case Keys.Escape:
                    Raise(RequestStopEditing);
                    break;
                case Keys.F2:
                    Raise(RequestCharMap);
                    break;
                default:
                    return;
            }
            e.Handled = true;
        }

        /// <summary>No key acts on its release.</summary>
        public void OnKeyUp(PInputEventArgs e)
        {
        }

        private void MoveCursor(int index)
        {
            CursorPositionIndex = index;
            ShowCursor();
        }

        private void Edit(string newText)
        {
            text = newText;
            Raise(TextChanged);
            if (tracking)
                ShowCursor();
        }

        private void ShowCursor()
        {
            if (RequestShowCursor != null)
                RequestShowCursor(owner, cursor);
        }

        private void Raise(EventHandler handler)
        {
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// A text caret over a control: a bar of Size at the position SetCaretPos gives (client
    /// pixels), drawn after the control paints, while the control has the caret and the focus. As
    /// with the system caret there is one at a time: CreateCaret gives it to the window, SetCaretPos
    /// moves it.
    /// </summary>
    public class Caret : IDisposable
    {
        private static Caret current;
        private static Point position;
        private readonly Control control;
        private Size size = new Size(2, 16);
        private bool shown = true;

        public Caret(Control control)
        {
            this.control = control;
            control.Paint += DrawCaret;
            control.GotFocus += OnGotFocus;
            control.LostFocus += OnLostFocus;
            Show(false);
            current = this;
        }

        public Size Size
        {
            get { return size; }
            set { size = value; }
        }

        public static Point Position { get { return position; } }

        /// <summary>True when this caret is the one shown, on its control.</summary>
        public bool Visible { get { return current == this && shown && !control.IsDisposed; } }

        /// <summary>Gives the caret to the window's Caret (width and height 0: keep its Size). Nonzero on success.</summary>
        public static int CreateCaret(IntPtr hWnd, IntPtr hBitmap, int width, int height)
        {
            Caret caret = current;
            if (caret == null || caret.control.Handle != hWnd)
                return 0;
            if (width > 0 && height > 0)
                caret.size = new Size(width, height);
            caret.Show(true);
            return 1;
        }

        public static bool SetCaretPos(int x, int y)
        {
            Caret caret = current;
            if (caret == null)
                return false;
            caret.Invalidate();
            position = new Point(x, y);
            caret.Invalidate();
            return true;
        }

        public virtual void OnGotFocus(object sender, EventArgs e)
        {
            Show(true);
        }

        public virtual void OnLostFocus(object sender, EventArgs e)
        {
            Show(false);
        }

        private void Show(bool value)
        {
            shown = value;
            Invalidate();
        }

        private void Invalidate()
        {
            if (!control.IsDisposed)
                control.Invalidate(new Rectangle(position, size));
        }

        private void DrawCaret(object sender, PaintEventArgs e)
        {
            if (Visible)
                e.Graphics.FillRectangle(Brushes.Black, new Rectangle(position, size));
        }

        public void Dispose()
        {
            Invalidate();
            control.Paint -= DrawCaret;
            control.GotFocus -= OnGotFocus;
            control.LostFocus -= OnLostFocus;
            if (current == this)
                current = null;
        }
    }
}
