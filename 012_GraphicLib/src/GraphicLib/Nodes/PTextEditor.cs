/*
 * Implements an editable text node on a path: the text itself lives in an InternalClassText
 * instance, and this node renders it as child PText nodes. With UseFixelFont on, each character
 * gets its own node in a fixed-width cell; with it off, one node holds the whole string and is
 * aligned by HorAlign. Setting Text, Font or HorAlign calls Refresh, which rebuilds the children
 * unless refresh is suspended, then RecomputeBounds resizes the path to the text. The child nodes
 * forward mouse, key and drag input back here. Clicks become a cursor index in the
 * InternalClassText, and the other input is re-raised as this class's own events. Clip mode keeps
 * painting, repainting and picking inside the node's own path.
 */
using GraphicLib.Event;
using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.Security.Permissions;
using GraphicLib.Util;
using System.Collections.Generic;
using System.ComponentModel;
using GraphicLib.Handles;

namespace GraphicLib.Nodes
{
    /// <summary>
    /// Serializable through ISerializable: the protected constructor and GetObjectData read and
    /// write the text brush by hand on top of the base path data.
    /// </summary>
    [Serializable()]
    public class PTextEditor
        : PPath, ISerializable, ICellSize
    {
        /// <summary>
        /// Property codes paired with the TextChanged and FontChanged notifications.
        /// </summary>
        public const int PROPERTY_CODE_TEXT = 0x00020000;
        public const int PROPERTY_CODE_FONT = 0x00040000;

        /// <summary>
        /// Keys under which TextChanged and FontChanged subscribers are stored in HandlerList.
        /// </summary>
        protected static readonly object PROPERTY_KEY_TEXT = new object();
        protected static readonly object PROPERTY_KEY_FONT = new object();

        /// <summary>
        /// Returned by the Font getter whenever the font field is null; this one instance is shared
        /// by every editor.
        /// </summary>
        public static Font DEFAULT_FONT = new Font("Arial", 12);
        /// <summary>
        /// A measuring surface on a 1x1 bitmap, shared by all instances. It is used to size a cell
        /// from the string "X" and to measure per-character bounds for click hit-testing.
        /// </summary>
        private static Graphics GRAPHICS = Graphics.FromImage(new Bitmap(1, 1));

        //temp region for clipping info
        private static Region TEMP_REGION = null;

        /// <summary>
        /// Not serialized as a field; GetObjectData writes it under "textbrush" and the
        /// serialization constructor reads it back.
        /// </summary>
        [NonSerialized()]
        private Brush textBrush;

        private Font font;
        /// <summary>
        /// Records the last value passed to the FontStyle property; InvalidateFontStyle changes the
        /// font without updating it.
        /// </summary>
        private FontStyle fontstyle = FontStyle.Regular;
        /// <summary>
        /// Only its Alignment is written to the serialization data.
        /// </summary>
        [NonSerialized()]
        private StringFormat stringFormat = new StringFormat();
        /// <summary>
        /// Only stored and returned here.
        /// </summary>
        private PointF logicalposition = PointF.Empty;
        /// <summary>
        /// Size of one character cell, measured from "X" in the current font. An empty value makes
        /// RemakeChildText and RecomputeBounds measure it again.
        /// </summary>
        private SizeF mCellSize = SizeF.Empty;

        /// <summary>
        /// Owns the text, the cursor index, the lines, the mode and read-only state. Every child
        /// text node gets it as Tag, so key input on a child reaches it.
        /// </summary>
        private InternalClassText tclass;

        /// <summary>
        /// Mirrored into tclass by the ReadOnly setter.
        /// </summary>
        private bool flagreadonly = false;

        private bool mDragging = false;
        private bool mForceSizeText = false;
        private bool mSuspendRefresh = false;
        private bool mEnableRaiseOnTextChange = false;
        /// <summary>
        /// True gives one PText per character laid out in fixed cells; false gives the single
        /// nodeRealText holding the whole string.
        /// </summary>
        private bool mUseFixelFont = true; //Para hacer una celda fija
        /// <summary>
        /// Caps how many character nodes RemakeChildText creates; it is also passed to tclass.
        /// </summary>
        private int maxLenght = int.MaxValue;

        /// <summary>
        /// Read by ComputeFullBounds, RepaintFrom, Paint, PaintAfterChildren and FullPick.
        /// </summary>
        private bool mClipModeEnabled = false;
        private bool mConstrainWidthHeightToTextSize = true;
        /// <summary>
        /// The single child used in whole-string mode; RemakeChildCompleteText creates it the first
        /// time it runs.
        /// </summary>
        private PText nodeRealText;

        /// <summary>
        /// Floors the left and top and ceils the right and bottom, so the integer rectangle covers
        /// the whole float rectangle. For example, (1.2, 3.7, width 2.5, height 1.0) gives left 1,
        /// top 3, right 4, bottom 5, which is Rectangle(1, 3, 3, 2).
        /// </summary>
        public static Rectangle RoundRectangle(RectangleF rectF)
        {
            float x0 = (float)Math.Floor(rectF.Left);
            float y0 = (float)Math.Floor(rectF.Top);
            float x1 = (float)Math.Ceiling(rectF.Right);
            float y1 = (float)Math.Ceiling(rectF.Bottom);
            return Rectangle.Truncate(RectangleF.FromLTRB(x0, y0, x1, y1));
        }

        public static bool IsPointInRectangle(Point pt, Rectangle rect)
        {
            return IsPointInRectangle(pt.X, pt.Y, rect);
        }

        /// <summary>
        /// The left and top edges count as inside; the right and bottom edges do not. For a
        /// rectangle at 0,0 of size 10x10, x = 9 is inside and x = 10 is not.
        /// </summary>
        public static bool IsPointInRectangle(int x, int y, Rectangle rect)
        {
            if (x < rect.X | y < rect.Y | x >= rect.Right | y >= rect.Bottom)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Integer division truncates, so a rectangle at 0,0 of size 5x5 has its center at (2, 2);
        /// the float overload below gives (2.5, 2.5).
        /// </summary>
        public static Point GetRectangleCenter(Rectangle rect)
        {
            return new Point((rect.Left + rect.Right) / 2, (rect.Top + rect.Bottom) / 2);
        }

        public static PointF GetRectangleCenter(RectangleF rect)
        {
            return new PointF((rect.Left + rect.Right) / 2, (rect.Top + rect.Bottom) / 2);
        }

        #region Handler
        /// <summary>
        /// The per-cell events are raised from the nodechar_* handlers attached to every child text
        /// node. OnMouseEnteredCellChar is also gated by EnableRaiseOnTextChange.
        /// </summary>
        public event CellPositionHandler OnMouseDragLeaveCellChar;
        public event CellDragDropPositionHandler OnMouseDragDropCellChar;
        public event CellPositionHandler OnMouseDragEnterCellChar;
        public event CellPositionHandler OnMouseDragOverCellChar;
        public event CellPositionHandler OnMouseEnteredCellChar;
        public event CellPositionHandler OnMouseLeavedCellChar;

        public event ChangeTextHandler OnChangeTextHandler;
        public event EventHandler OnRequestCharMap;
        public event EventHandler OnRequestStopEditing;

        public event RequestShowCursorHandler OnRequestShowCursor;
        public event EventHandler OnRequestHideCursor;
        #endregion

        /// <summary>
        /// tclass must exist before anything reads Text, because Text is stored there. The Brush
        /// setter also records Transparent as the background that BkTransparent restores. mCellSize
        /// is still empty here, so the first bounds are 0x0.
        /// </summary>
        public PTextEditor()
        {
            textBrush = Brushes.Black;

            tclass = new InternalClassText(this);
            tclass.Initialized();
            tclass.TextChanged += new EventHandler(tclass_TextChanged);
            tclass.RequestCharMap += new EventHandler(tclass_RequestCharMap);
            tclass.RequestStopEditing += new EventHandler(tclass_RequestStopEditing);
            tclass.RequestShowCursor += new RequestShowCursorHandler(tclass_RequestShowCursor);

            this.Brush = Brushes.Transparent;
            font = new System.Drawing.Font("Arial", 12);
            this.Pen = Pens.Transparent;
            this.SetBounds(0, 0, mCellSize.Width, mCellSize.Height);
        }

        public override bool SetBounds(float x, float y, float width, float height)
        {
            return base.SetBounds(x, y, width, height);
        }

        /// <summary>
        /// Assigning Text after this() has built tclass triggers Refresh, which builds the
        /// character nodes.
        /// </summary>
        public PTextEditor(string aText)
            : this()
        {
            this.Text = aText;
            textBrush = Brushes.Black;

        }

        /// <summary>
        /// The font is set before Text, so the nodes built by Refresh already use it. The cell size
        /// is then one "X" of that font.
        /// </summary>
        public PTextEditor(string aText, Font aFont)
            : this()
        {
            font = aFont;
            this.Text = aText;
            mCellSize = (SizeF)GRAPHICS.MeasureString("X", font);
            textBrush = Brushes.Black;

        }
        /// <summary>
        /// Actualizar el evento de cambio de texto del control interno
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tclass_TextChanged(object sender, EventArgs e)
        {
            // Writing back through the Text setter rebuilds the children before
            // OnChangeTextHandler subscribers see the new text. This event is not gated by
            // EnableRaiseOnTextChange.
            Text = (sender as InternalClassText).Text;
            RaiseOnTextChange(this.Text);
        }

        /// <summary>
        /// Lanza el mapa del caracter
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tclass_RequestCharMap(object sender, EventArgs e)
        {
            RaiseRequestCharMap();
        }
        private void tclass_RequestStopEditing(object sender, EventArgs e)
        {
            RaiseRequestStopEditing();
        }

        /// <summary>
        /// Re-raises the cursor request with this editor as sender and the cell index chosen by
        /// tclass.
        /// </summary>
        private void tclass_RequestShowCursor(PTextEditor sender, int indexCell)
        {
            RaiseRequestShowCursor(indexCell);
        }

        #region Handler Properties

        /// <summary>
        /// Subscribers are kept in the node's HandlerList under PROPERTY_KEY_TEXT instead of in a
        /// delegate field.
        /// </summary>
        virtual public event PPropertyEventHandler TextChanged
        {
            add
            {
                HandlerList.AddHandler(PROPERTY_KEY_TEXT, value);
            }
            remove
            {
                HandlerList.RemoveHandler(PROPERTY_KEY_TEXT, value);
            }
        }

        virtual public event PPropertyEventHandler FontChanged
        {
            add
            {
                HandlerList.AddHandler(PROPERTY_KEY_FONT, value);
            }
            remove
            {
                HandlerList.RemoveHandler(PROPERTY_KEY_FONT, value);
            }
        }

        #endregion

        #region Chars

        /// <summary>
        /// Rebuilds the per-character child nodes so their count, text, font and position match
        /// Text. It first grows or shrinks the child list, then lays out each node, then recomputes
        /// bounds and repaints. In whole-string mode the work is handed to RemakeChildCompleteText.
        /// </summary>
        private void RemakeChildText()
        {

            if (!mUseFixelFont) //Si el FixelFont esta desactivado
            {
                RemakeChildCompleteText();
                return;
            }
            if (IsDisposed)
            {
                return;
            }
            // Child painting is switched off while nodes are added, moved and removed, and
            // switched back on at the end.
            this.ChildPaintInvalid = false;

            // Characters beyond MaxLenght get no node. With Text "HELLO" and MaxLenght 3, only H,
            // E and L are shown.
            int characterCount = this.Text.Length;
            if (characterCount > maxLenght)
            {
                characterCount = maxLenght;
            }
            // Bounds handles are taken off before the children are counted and indexed. They are
            // put back in yellow once layout is done.
            bool usingHandles = PBoundsHandleRectangle.HasBoundsMoverHandlesFrom(this);
            if (usingHandles)
            {
                PBoundsHandleRectangle.RemoveBoundsHandlesFrom(this);
            }
            int originalCount = ChildrenCount;
            // A positive difference adds that many nodes; a negative one removes nodes from the
            // end. With 5 children and 3 characters the difference is -2, so this[4] and then
            // this[3] are removed.
            int charDifference = characterCount - originalCount;

            PText charNode = null;
            for (int i = 0; i < charDifference; i++)
            {
                if (characterCount == 1 && !this.UseFixelFont)
                {
                    charNode = new PText(this.Text, font);
                }
                else
                {
                    // New nodes start as a space; the layout loop below sets their real character.
                    charNode = new PText(" ", font);
                }
                // The Tag lets the key handlers find tclass through the picked node.
                charNode.Tag = tclass;
                charNode.TextBrush = TextBrush;
                AddChild(charNode);
                charNode.MouseEnter += new GraphicLib.Event.PInputEventHandler(this.nodechar_MouseEnter);
                charNode.MouseLeave += new GraphicLib.Event.PInputEventHandler(this.nodechar_MouseLeave);
                charNode.MouseUp += new GraphicLib.Event.PInputEventHandler(this.nodechar_MouseUp);
                charNode.DoubleClick += new GraphicLib.Event.PInputEventHandler(this.nodechar_DoubleClick);
                charNode.KeyUp += new PInputEventHandler(this.nodechar_KeyUp);
                charNode.KeyDown += new PInputEventHandler(this.nodechar_KeyDown);
                charNode.KeyPress += new PInputEventHandler(this.nodechar_KeyPress);
                charNode.DragEnter += new GraphicLib.Event.PInputEventHandler(this.nodechar_DragEnter);
                charNode.DragOver += new GraphicLib.Event.PInputEventHandler(this.nodechar_DragOver);
                charNode.DragDrop += new GraphicLib.Event.PInputEventHandler(this.nodechar_DragDrop);
                charNode.DragLeave += new GraphicLib.Event.PInputEventHandler(this.nodechar_DragLeave);
            }

            if (charDifference < 0)
            {
                for (int i = 0; i < originalCount - characterCount; i++)
                {
                    this[originalCount - 1 - i].RemoveFromParent();
                }
            }

            // The cell is measured lazily, so a cell size set through SizeCell is kept until it is
            // reset to empty.
            if (mCellSize.IsEmpty)
            {
                this.mCellSize = (SizeF)GRAPHICS.MeasureString("X", font);
            }

            PNodeList children = this.ChildrenReference;
            PText charactersNode = null;
            string str = this.Text;
            string ch = string.Empty;
            float y = 0;
            // An editor with zero height centers characters in one cell height instead.
            float realHeight = this.Height;
            if (realHeight == 0)
            {
                realHeight = this.mCellSize.Height;
            }
            for (int i = 0; i < characterCount; i++)
            {
                // The layout assumes the first characterCount children are the character nodes; a
                // child that is not a PText is skipped but still uses up index i.
                if (children[i] is PText)
                {
                    charactersNode = children[i] as PText;
                    ch = str.Substring(i, 1);
                    charactersNode.IndexChar = i;
                    if (charactersNode.Font != this.font)
                    {
                        charactersNode.Font = this.font;
                    }
                    if (charactersNode.Text != ch)
                    {
                        charactersNode.Text = ch;
                    }
                    if (!charactersNode.Visible)
                    {
                        charactersNode.Visible = true;
                    }

                    if (mUseFixelFont) //Si el fixelFont esta activo
                    {
                        // Each cell starts at X + i * cell width, and the character is centered
                        // vertically. With X 50 and a cell width of 10, character 3 sits at 80.
                        // With height 30 and a node height of 20, it sits at Y + 5.
                        if (charactersNode.X != X + (i * mCellSize.Width))
                        {
                            charactersNode.X = X + (i * mCellSize.Width);
                        }
                        y = Y + (realHeight - charactersNode.Height) / 2;
                    }
                    else
                    {
                        if (i != 0) //No es el primer caso
                        {
                            charactersNode.X = children[i - 1].X + children[i - 1].Width;
                        }
                        else
                        {
                            charactersNode.X = X;
                        }
                        y = Y;
                    }

                    if (charactersNode.Y != y)
                    {
                        charactersNode.Y = y;
                    }
                }
            }
            // Painting is re-enabled, the path is resized to the new text, and the node is
            // repainted.
            this.ChildPaintInvalid = true;
            this.RecomputeBounds();
            this.InvalidatePaint();
            if (usingHandles)
            {
                PBoundsHandleRectangle.AddBoundsHandlesTo(this, Color.Yellow);
            }
        }

        /// <summary>
        /// Nueva función de compilar texto (Con fuente real)
        /// </summary>
        private void RemakeChildCompleteText()
        {
            // Whole-string variant of RemakeChildText. The single node is created and wired to the
            // same input handlers on first use, then its font and text are synced and it is placed
            // by HorAlign.
            if (IsDisposed)
            {
                return;
            }
            this.ChildPaintInvalid = false;

            if (nodeRealText == null)
            {
                nodeRealText = new PText(this.Text, font);
                nodeRealText.Tag = tclass;
                nodeRealText.TextBrush = TextBrush;
                AddChild(nodeRealText);
                nodeRealText.X = this.X;
                nodeRealText.Y = this.Y;
                nodeRealText.MouseEnter += new GraphicLib.Event.PInputEventHandler(this.nodechar_MouseEnter);
                nodeRealText.MouseLeave += new GraphicLib.Event.PInputEventHandler(this.nodechar_MouseLeave);
                nodeRealText.MouseUp += new GraphicLib.Event.PInputEventHandler(this.nodechar_MouseUp);
                nodeRealText.DoubleClick += new GraphicLib.Event.PInputEventHandler(this.nodechar_DoubleClick);
                nodeRealText.KeyUp += new PInputEventHandler(this.nodechar_KeyUp);
                nodeRealText.KeyDown += new PInputEventHandler(this.nodechar_KeyDown);
                nodeRealText.KeyPress += new PInputEventHandler(this.nodechar_KeyPress);
                nodeRealText.DragEnter += new GraphicLib.Event.PInputEventHandler(this.nodechar_DragEnter);
                nodeRealText.DragOver += new GraphicLib.Event.PInputEventHandler(this.nodechar_DragOver);
                nodeRealText.DragDrop += new GraphicLib.Event.PInputEventHandler(this.nodechar_DragDrop);
                nodeRealText.DragLeave += new GraphicLib.Event.PInputEventHandler(this.nodechar_DragLeave);
            }
            if (nodeRealText != null)
            {
                if (nodeRealText.Font != font)
                {
                    nodeRealText.Font = font;
                }
                if (nodeRealText.Text != this.Text)
                {
                    nodeRealText.Text = this.Text;
                }

                //Calculo de centrado
                float width = Width;
                float cwidth = nodeRealText.Width;
                float x = nodeRealText.X;

                switch (mHorAlign)
                {
                    case TextAlign.Left:
                        x = X;
                        break;
                    case TextAlign.Center:
                        x = X + ((width / 2) - (cwidth / 2));
                        break;
                    case TextAlign.Right:
                        x = X + (width - cwidth);
                        break;
                }
                if (x != nodeRealText.X)
                {
                    nodeRealText.X = x;
                }
            }
            // Applies the forced bold, italic and underline flags. Any font change goes back
            // through the Font setter and Refresh into this method again, which stops once the
            // style already matches.
            InvalidateFontStyle();
        }
        #endregion

        /// <summary>
        /// Recorta el texto para se visto dentro de los limites del texto
        /// </summary>
        public bool ClipModeEnabled
        {
            // When on, content outside the node's own path is neither painted nor pickable.
            get { return mClipModeEnabled; }
            set { mClipModeEnabled = value; }
        }

        public PointF LogicalPosition
        {
            // Only stored and returned here.
            set { this.logicalposition = value; }
            get { return this.logicalposition; }
        }

        /// <summary>
        /// Nothing happens while read-only. Otherwise OnRequestShowCursor is raised with the cursor
        /// index currently held by tclass.
        /// </summary>
        private void SetPositionCursor()
        {
            if (ReadOnly)
                return;

            if (OnRequestShowCursor!=null && tclass !=null )
            {
                OnRequestShowCursor(this, tclass.CursorPositionIndex);
            }
        }

        /// <summary>
        /// Leaves the cursor index in tclass unchanged; it only asks listeners to hide the cursor.
        /// </summary>
        public void HideCursor()
        {
            if (OnRequestHideCursor != null)
            {
                OnRequestHideCursor(this, EventArgs.Empty);
            }
        }

        public void ShowCursor()
        {
            SetPositionCursor();
        }

        /// <summary>
        /// Forza la muestra del cursor en un indice especifico
        /// </summary>
        /// <param name="index"></param>
        public void ShowCursorAtIndex(int index)
        {
            // The index is stored in tclass without a range check before listeners are asked to
            // show the cursor there.
            tclass.CursorPositionIndex = index;
            SetPositionCursor();
        }
        /// <summary>
        /// While suspended, nothing is rebuilt. ResumeRefresh only clears the flag, so Refresh has
        /// to be called afterwards to show changes made in between.
        /// </summary>
        public void Refresh()
        {
            if (mSuspendRefresh)
                return;
            RemakeChildText();
            InvalidatePaint();
        }

        /// <summary>
        /// Key input on a child is passed to the InternalClassText in the picked node's Tag, and
        /// only if no earlier handler marked it handled.
        /// </summary>
        private void nodechar_KeyPress(object sender, GraphicLib.Event.PInputEventArgs e)
        {
            if (!e.Handled)
                if (e.PickedNode.Tag is InternalClassText)
                    (e.PickedNode.Tag as InternalClassText).OnKeyPress(e);
        }

        private void nodechar_KeyDown(object sender, GraphicLib.Event.PInputEventArgs e)
        {
            if (!e.Handled)
                if (e.PickedNode.Tag is InternalClassText)
                    (e.PickedNode.Tag as InternalClassText).OnKeyDown(e);
        }

        private void nodechar_KeyUp(object sender, GraphicLib.Event.PInputEventArgs e)
        {
            if (!e.Handled)
                if (e.PickedNode.Tag is InternalClassText)
                    (e.PickedNode.Tag as InternalClassText).OnKeyUp(e);
        }

        /// <summary>
        /// Dictionary which contains a rectangle for every character in the string including trailing whitespace for lines that begin with whitespace
        /// </summary>
        public Dictionary<int, RectangleF> GetDictionaryCharBound(Graphics g, string measureString, Font stringFont)
        {
            // Maps each character index of measureString to its layout rectangle, placed relative
            // to a layout box at 0,0 sized to the whole string. MeasureCharacterRanges accepts at
            // most 32 ranges, so characters are measured in batches of 32. For example, a
            // 70-character string is measured as 0-31, 32-63 and 64-69. An empty or null string
            // gives an empty dictionary.
            Dictionary<int, RectangleF> dictionary = new Dictionary<int, RectangleF>();

            if (string.IsNullOrEmpty(measureString))
            {
                return dictionary;
            }
            // Get a character ranges array for graphics measurements
            string text = measureString;
            StringFormat format = new StringFormat();
            // Trailing spaces are measured so spaces still get a rectangle a click can land on.
            format.FormatFlags = StringFormatFlags.FitBlackBox | StringFormatFlags.MeasureTrailingSpaces | StringFormatFlags.NoClip;

            CharacterRange[] ranges;
            Region[] regions;

            SizeF size = g.MeasureString(measureString, stringFont);
            RectangleF stringRectangle = new RectangleF(0f, 0f, size.Width, size.Height);

            for (int i = 0; i < text.Length; i += 32)
            {
                if (text.Length - i < 1)
                {
                    break;
                }

                if (text.Length - i > 32)
                {
                    ranges = new CharacterRange[32];
                }
                else
                {
                    ranges = new CharacterRange[text.Length - i];
                }

                for (int j = 0; j < ranges.Length; j++)
                {
                    ranges[j] = new CharacterRange(i + j, 1);
                }

                format.SetMeasurableCharacterRanges(ranges);

                regions = g.MeasureCharacterRanges(text, stringFont, stringRectangle, format);

                for (int j = 0; j < regions.Length; j++)
                {
                    dictionary.Add(i + j, regions[j].GetBounds(g));
                }
            }
            return dictionary;
        }

        /// <summary>
        /// Turns a click into a cursor index in tclass, then asks for the cursor to be shown.
        /// </summary>
        private void nodechar_MouseUp(object sender, GraphicLib.Event.PInputEventArgs e)
        {
            //Se insertara información nueva al pulsar, dependiendo de la ubicación del click
            PointF lloca = e.Position;
            lloca = GlobalToLocal(lloca);

            if (mUseFixelFont) //caracteres diferenciados
            {
                if (e.PickedNode.Parent != null)
                {
                    // In fixed-cell mode, a click on the right half of a character puts the cursor
                    // after it. With a cell width of 10, a click at 7 from the cell's left edge on
                    // child 2 gives index 3.
                    float flotscharx = e.PickedNode.GlobalToLocal(e.Position).X - e.PickedNode.Bounds.X;
                    int index = e.PickedNode.Parent.IndexOfChild(e.PickedNode);
                    if (e.PickedNode.Bounds.Width / 2 < flotscharx)
                    {
                        index = index + 1;
                    }
                    tclass.CursorPositionIndex = index;
                    SetPositionCursor();
                }
            }
            else //Cadenas completas
            {
                string txt = Text;
                int indexMove = 0; //caracter más proximo al mouse, (Puede equivaler al último)

                if (nodeRealText != null && !string.IsNullOrEmpty(Text))
                {
                    // In whole-string mode, each character rectangle is shifted so the first one
                    // starts at the editor's X, and also by Y. The first rectangle that contains
                    // the click point, in editor-local coordinates, gives the index. If none does,
                    // the index stays 0.
                    float x = X;
                    float y = Y;
                    Dictionary<int, RectangleF> dicRect = GetDictionaryCharBound(GRAPHICS, txt, font);
                    float startPosx = 0;
                    if (dicRect.Count > 0)
                    {
                        startPosx = dicRect[0].X;
                    }

                    foreach (int pos in dicRect.Keys)
                    {
                        RectangleF rect = dicRect[pos];
                        rect.Offset(x - startPosx, y);

                        if (rect.Contains(lloca.X, lloca.Y))
                        {
                            indexMove = pos;
                            break;
                        }
                    }
                }
                tclass.CursorPositionIndex = indexMove;
                SetPositionCursor();
            }
        }

        /// <summary>
        /// Uses the same half-width rule as the fixed-cell branch of nodechar_MouseUp, whatever the
        /// mode.
        /// </summary>
        private void nodechar_DoubleClick(object sender, GraphicLib.Event.PInputEventArgs e)
        {
            if (e.PickedNode.Parent != null)
            {
                float flotscharx = e.PickedNode.GlobalToLocal(e.Position).X - e.PickedNode.Bounds.X;
                int index = e.PickedNode.Parent.IndexOfChild(e.PickedNode);
                if (e.PickedNode.Bounds.Width / 2 < flotscharx)
                {
                    index = index + 1;
                }
                tclass.CursorPositionIndex = index;
                SetPositionCursor();
            }
        }
        /// <summary>
        /// Funcion que dice donde esta el mause
        /// </summary>
        private void nodechar_MouseEnter(object sender, GraphicLib.Event.PInputEventArgs e)
        {
            // Only picked nodes that are PText are reported as cells.
            PText txt = e.PickedNode as PText;
            if (txt != null)
                RaiseOnMouseEnter(txt);
        }

        private void nodechar_MouseLeave(object sender, GraphicLib.Event.PInputEventArgs e)
        {
            PText txt = e.PickedNode as PText;
            if (txt != null)
                RaiseOnMouseLeave(txt);
        }

        private void nodechar_GotFocus(object sender, GraphicLib.Event.PInputEventArgs e)
        {
        }

        private void nodechar_DragLeave(object sender, GraphicLib.Event.PInputEventArgs e)
        {
            PText txt = e.PickedNode as PText;
            if (txt != null)
                RaiseOnMouseDragLeave(txt);
        }

        private void nodechar_DragDrop(object sender, GraphicLib.Event.PInputEventArgs e)
        {
            PText txt = e.PickedNode as PText;
            if (txt != null)
                RaiseOnMouseDragDrop(txt, e);
        }

        private void nodechar_DragOver(object sender, GraphicLib.Event.PInputEventArgs e)
        {
            PText txt = e.PickedNode as PText;
            if (txt != null)
                RaiseOnMouseDragOver(txt);
        }

        private void nodechar_DragEnter(object sender, GraphicLib.Event.PInputEventArgs e)
        {
            PText txt = e.PickedNode as PText;
            if (txt != null)
                RaiseOnMouseDragEnter(txt);
        }
        #region incluyendo
        /// <summary>
        /// Despite its name, this flag gates only OnMouseEnteredCellChar; OnChangeTextHandler is
        /// raised regardless.
        /// </summary>
        public bool EnableRaiseOnTextChange
        {
            get { return mEnableRaiseOnTextChange; }
            set { mEnableRaiseOnTextChange = value; }
        }

        #endregion

        #region Eventos lanzados
        /// <summary>
        /// Each Raise* method checks for subscribers first and passes this editor as sender.
        /// </summary>
        private void RaiseOnTextChange(string text)
        {
            if (OnChangeTextHandler != null)
            {
                OnChangeTextHandler(this, text);
            }
        }

        private void RaiseRequestCharMap()
        {
            if (OnRequestCharMap != null)
            {
                OnRequestCharMap(this, EventArgs.Empty);
            }
        }

        private void RaiseRequestStopEditing()
        {
            if (OnRequestStopEditing != null)
            {
                OnRequestStopEditing(this, EventArgs.Empty);
            }
        }

        private void RaiseRequestShowCursor(int indexCell)
        {
            if (OnRequestShowCursor != null)
            {
                OnRequestShowCursor(this, indexCell);
            }
        }

        /// <summary>
        /// Lanzar el evento mouse entrando a la celda
        /// </summary>
        /// <param name="cell"></param>
        private void RaiseOnMouseEnter(PText cell)
        {
            // The only per-cell event that depends on EnableRaiseOnTextChange.
            if (mEnableRaiseOnTextChange)
            {
                if (OnMouseEnteredCellChar != null)
                {
                    OnMouseEnteredCellChar(this, new EventPTextArgs(cell));
                }
            }
        }

        private void RaiseOnMouseLeave(PText cell)
        {
            if (OnMouseLeavedCellChar != null)
            {
                OnMouseLeavedCellChar(this, new EventPTextArgs(cell));
            }
        }

        private void RaiseOnMouseDragOver(PText cell)
        {
            if (OnMouseDragOverCellChar != null)
            {
                OnMouseDragOverCellChar(this, new EventPTextArgs(cell));
            }
        }

        private void RaiseOnMouseDragEnter(PText cell)
        {
            if (OnMouseDragEnterCellChar != null)
            {
                OnMouseDragEnterCellChar(this, new EventPTextArgs(cell));
            }
        }

        private void RaiseOnMouseDragDrop(PText cell, GraphicLib.Event.PInputEventArgs e)
        {
            if (OnMouseDragDropCellChar != null)
            {
                // Drag-drop listeners also receive the original input arguments, so they can read
                // the dragged data.
                OnMouseDragDropCellChar(this, new EventPTextArgs(cell), e);
            }
        }

        private void RaiseOnMouseDragLeave(PText cell)
        {
            if (OnMouseDragLeaveCellChar != null)
            {
                OnMouseDragLeaveCellChar(this, new EventPTextArgs(cell));
            }
        }
        #endregion

        #region Atributos género
        //Texto
        virtual public string Text
        {
            // tclass owns the text. While refresh is suspended, only tclass changes and the
            // children keep showing the old text.
            set
            {
                tclass.Text = value;
                this.Refresh();
            }
            get
            {
                return tclass.Text;
            }

        }

        //Indicar de solo lectura, los objetos PTextEditor
        public bool ReadOnly
        {
            // Stored here and in tclass. SetPositionCursor checks it to suppress cursor requests.
            set
            {
                flagreadonly = value;

                if (tclass != null)
                {
                    tclass.ReadOnly = value;
                }
            }
            get
            {
                return flagreadonly;
            }

        }

        public bool Dragging
        {
            set { mDragging = value; }
            get { return mDragging; }
        }

        public bool StateSuspendRefresh
        {
            get { return mSuspendRefresh; }
        }

        public bool UseFixelFont
        {
            // Switching modes takes effect on the next Refresh.
            get { return mUseFixelFont; }
            set { mUseFixelFont = value; }
        }

        /// <summary>
        /// Suspension has no counter: a single ResumeRefresh clears however many SuspendRefresh
        /// calls were made.
        /// </summary>
        public void SuspendRefresh()
        {
            mSuspendRefresh = true;
        }

        public void ResumeRefresh()
        {
            mSuspendRefresh = false;
        }



        //Maxima longitud del texto
        public int MaxLenght
        {
            get { return maxLenght; }
            // Passed on to tclass; the shown characters only change on the next Refresh.
            set { maxLenght = value; if (tclass != null) tclass.MaxLenght = maxLenght; }
        }
        /// <summary>
        /// Forza la bandera al dimesionar el texto
        /// </summary>
        public bool ForceSizeText
        {
            // Only stored and returned here.
            get { return mForceSizeText; }
            set { mForceSizeText = value; }
        }


        //Brush
        virtual public System.Drawing.Brush TextBrush
        {
            // Pushed to every PText child now. Nodes created later take it when they are built.
            set
            {
                textBrush = value;


                for (int i = 0; i < ChildrenReference.Count; i++)
                {
                    if (ChildrenReference[i] is GraphicLib.Nodes.PText)
                    {
                        (ChildrenReference[i] as PText).TextBrush = value;
                    }
                }
                this.InvalidatePaint();
            }
            get
            {

                return textBrush;
            }
        }

        /// <summary>
        /// The background to restore when BkTransparent is turned off; it follows the Brush setter.
        /// </summary>
        private Brush textBackGround;
        public override Brush Brush
        {
            get
            {
                return base.Brush;
            }
            set
            {
                base.Brush = value;
                this.textBackGround = value;
            }
        }
        /// <summary>
        /// Changes only the remembered background, without repainting; it shows the next time
        /// BkTransparent is set to false.
        /// </summary>
        public Brush ForceBrush
        {
            set
            {
                this.textBackGround = value;
            }
        }

        //Font
        virtual public Font Font
        {
            //si esta vacio colocar la fuente por defecto
            set
            {
                // Refresh rebuilds the children with the new font. mCellSize is not measured again
                // because it is not empty, so fixed cells keep their old size until SizeCell is
                // reset to empty.
                this.font = value;
                this.Refresh();
            }
            get
            {
                // Falls back to the shared DEFAULT_FONT when no font has been set.
                if (font == null)  //NO borrar
                {
                    font = DEFAULT_FONT;
                }
                return this.font;
            }
        }

        ///para ajustar la fuente en el texto
        public System.Drawing.FontStyle FontStyle
        {
            get { return this.fontstyle; }
            set
            {
                // Builds a new font from the current family and size with exactly this style,
                // replacing earlier style bits, and applies it through the Font setter. The forced
                // bold, italic and underline flags may add bits back afterwards.
                this.fontstyle = value;
                this.Font = new Font(this.Font.FontFamily, this.Font.Size, value);
            }
        }

        ///para que el punto se pegar al texto
        public bool Tracking
        {
            // Tracking and Mode are stored in tclass, not in this node.
            get { return tclass.Tracking; }
            set { tclass.Tracking = value; }
        }

        ///para definir el modo de entrada en el texto
        public PTextEditorEnum.EditingMode Mode
        {
            get
            {
                return tclass.Mode;
            }

            set
            {
                tclass.Mode = value;
            }
        }

        /// <summary>
        /// Propiedad que indica el ajuste de anchura y altura de acuerdo al texto
        /// </summary>
        public bool ConstrainWidthHeightToTextSize
        {
            get
            {
                return mConstrainWidthHeightToTextSize;
            }
            set
            {
                mConstrainWidthHeightToTextSize = value;
            }
        }

        ///Para escribir en el texto
        public override void OnKeyDown(GraphicLib.Event.PInputEventArgs e)
        {
            // Key input sent to the editor itself goes to tclass, the same target the child key
            // handlers use.
            if (tclass != null && e != null && !e.Handled)
            {
                tclass.OnKeyDown(e);
            }
        }

       /// <summary>
        /// Clase PTextEditor: Cuando se recalcula el bounds (Ajuste de tamaño) se reestablece al path contenedor
       /// </summary>
        public override void UpdateBoundsFromPath()
        {
            //No hace nada
        }


        public override void OnKeyUp(GraphicLib.Event.PInputEventArgs e)
        {
            if (tclass != null && e != null && !e.Handled)
            {
                tclass.OnKeyUp(e);
            }
        }

        public override void OnKeyPress(GraphicLib.Event.PInputEventArgs e)
        {
            if (tclass != null && e != null && !e.Handled)
            {
                tclass.OnKeyPress(e);
            }
        }
        #endregion

        
        #region cambio mío
        /// <summary>
        /// Metodo de sobre escribe en las prop.
        /// </summary>
        /// <param name="x">ajusta en x</param>
        /// <param name="y">ajusta en y</param>
        /// <param name="width">ajusta en w</param>
        /// <param name="height">ajusta en h</param>
        protected override void InternalUpdateBounds(float x, float y, float width, float height)
        {
            // Only when not constrained to the text does a bounds change rebuild the path
            // rectangle, through the second branch of RecomputeBounds, from the new Width and
            // Height.
            if (!mConstrainWidthHeightToTextSize)
            {
                RecomputeBounds();
            }
        }

        /// <summary>
        /// Metodo que recalcula el bounds del obj.
        /// </summary>
        public virtual void RecomputeBounds()
        {
            

            // When constrained, the size comes from the text: height is the cell height times the
            // line count from tclass. Width is the cell width times the character count in
            // fixed-cell mode, or the sum of the child text widths otherwise. For example, a 10x20
            // cell, 3 lines and "ABCDE" give 50x60. The path is replaced by that rectangle, with a
            // zero width raised to 1.
            if (Text != null && mConstrainWidthHeightToTextSize)
            {
                float width = 1;
                float height = 1;

                if (mCellSize.IsEmpty)
                {
                    mCellSize = new SizeF(GRAPHICS.MeasureString("X", this.Font).Width, GRAPHICS.MeasureString("X", this.Font).Height);
                }

                height = mCellSize.Height;

                //Saber el número de filas en las que esta escrito
                if (tclass != null && tclass.Lines != null)
                {
                    // The full Text.Length is used for the width below, not the MaxLenght cap on
                    // nodes. A Lines list with no entries gives a height of 0.
                    height = mCellSize.Height * tclass.Lines.Count;
                }

                //Determinar el ancho de las celdas
                if (mUseFixelFont)
                {
                    width = mCellSize.Width * Text.Length;
                }
                else if (Text.Length > 0 && ChildrenCount > 0)
                {
                    width = 0;
                    foreach (PNode node in ChildrenReference)
                    {
                        if (node is PText)
                        {
                            width += node.Bounds.Width;
                        }
                    }
                }

                if (PathReference != null)
                {
                    PathReference.Reset();
                    if (width == 0)
                    {
                        width = 1;
                    }
                    PathReference.AddRectangle(new RectangleF(X, Y, width, height));
                }
                SetBounds(X, Y, width, height);
            }
            else
            {
                // When not constrained, the path is redrawn at the current size. A side that
                // truncates to 0, such as 0.6, is raised to 1.
                if (PathReference != null)
                {
                    PathReference.Reset();
                    float h = Height;
                    float w = Width;
                    if ((int)h == 0)
                    {
                        h = 1;
                    }
                    if ((int)w == 0)
                    {
                        w = 1;
                    }
                    PathReference.AddRectangle(new RectangleF(X, Y, w, h));
                }
            }
        }


        #endregion

        #region Clipping info
        /// <summary>
        /// In clip mode, children that overflow do not enlarge the full bounds; only the node's own
        /// bounds, in parent coordinates, count.
        /// </summary>
        public override RectangleF ComputeFullBounds()
        {
            if (mClipModeEnabled)
            {
                RectangleF newFullBounds = LocalToParent(this.Bounds);
                return newFullBounds;
            }
            else
            {
                return base.ComputeFullBounds();
            }
        }

        /// <summary>
        /// In clip mode, damage from a child is cut to this node's bounds. Handles are exempt so
        /// they can repaint outside the node.
        /// </summary>
        public override void RepaintFrom(RectangleF bounds, PNode childOrThis)
        {
            if (mClipModeEnabled)
            {
                if (childOrThis != this)
                {
                    if (childOrThis is PHandle)
                    {
                        base.RepaintFrom(bounds, childOrThis);
                        return;
                    }
                    bounds = RectangleF.Intersect(Bounds, bounds);
                    base.RepaintFrom(bounds, childOrThis);
                }
                else
                {
                    base.RepaintFrom(bounds, childOrThis);
                }
            }
            else
            {
                base.RepaintFrom(bounds, childOrThis);
            }
        }

        /// <summary>
        /// One static region is shared by every instance: it is reset to infinite and cut to this
        /// node's path on each paint. The clip pushed here is popped in PaintAfterChildren, so the
        /// two calls must stay paired.
        /// </summary>
        protected override void Paint(PPaintContext paintContext)
        {
            if (mClipModeEnabled)
            {
                if (TEMP_REGION == null)
                {
                    TEMP_REGION = new Region();
                }
                TEMP_REGION.MakeInfinite();
                TEMP_REGION.Intersect(PathReference);
                paintContext.PushClip(TEMP_REGION);
                base.Paint(paintContext);
            }
            else
            {
                base.Paint(paintContext);
            }
        }

        /// <summary>
        /// The clip is popped before the outline is drawn, so the pen is not cut by the path. In
        /// clip mode the base PaintAfterChildren is not called.
        /// </summary>
        protected override void PaintAfterChildren(PPaintContext paintContext)
        {
            if (mClipModeEnabled)
            {
                paintContext.PopClip();
                if (Pen != null)
                {
                    Graphics g = paintContext.Graphics;
                    g.DrawPath(Pen, PathReference);
                }
            }
            else
            {
                base.PaintAfterChildren(paintContext);
            }
        }

        /// <summary>
        /// In clip mode, children are picked only if the pick bounds touch this node's path, and
        /// the last child is tried first. On a miss, the matrix and node pushed here are popped
        /// before returning false.
        /// </summary>
        public override bool FullPick(PPickPath pickPath)
        {
            if (mClipModeEnabled)
            {
                if (Pickable && FullIntersects(pickPath.PickBounds))
                {
                    pickPath.PushNode(this);
                    pickPath.PushMatrix(MatrixReference);
                    if (Pick(pickPath))
                    {
                        return true;
                    }
                    if (ChildrenPickable && PUtil.PathIntersectsRect(PathReference, pickPath.PickBounds))
                    {
                        int count = ChildrenCount;
                        for (int i = count - 1; i >= 0; i--)
                        {
                            PNode each = GetChild(i);
                            if (each.FullPick(pickPath))
                            {
                                return true;
                            }
                        }
                    }
                    if (PickAfterChildren(pickPath))
                    {
                        return true;
                    }
                    pickPath.PopMatrix(MatrixReference);
                    pickPath.PopNode(this);
                }
            }
            else
            {
                return base.FullPick(pickPath);
            }
            return false;
        }
        #endregion

        #region Layout
        public override RectangleF Bounds
        {
            get
            {
                return base.Bounds;
            }
            set
            {
                base.Bounds = value;
            }
        }

        /// <summary>
        /// A system caret for the editor: 2 pixels wide and as tall as the given height rounded up,
        /// placed at pos.
        /// </summary>
        public class PTextEditorCursor
            : Caret
        {
            public PTextEditorCursor(System.Windows.Forms.Control ctrl, float height, Point pos)
                : base(ctrl)
            {
                Size = new Size(2, (int)Math.Ceiling(height));

                int s0 = Caret.CreateCaret(ctrl.Handle, IntPtr.Zero, 0, 0);
                Caret.SetCaretPos(pos.X, pos.Y);
                if (s0 != 0)
                {
                    PUtil.GetLastError();
                }
            }

            public override void OnGotFocus(object sender, EventArgs e)
            {
                base.OnGotFocus(sender, e);
            }

            public override void OnLostFocus(object sender, EventArgs e)
            {
                base.OnLostFocus(sender, e);
            }
        }


        /// <summary>
        /// Only the text brush is read back here, under the same key that GetObjectData writes.
        /// </summary>
        protected PTextEditor(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            textBrush = PUtil.ReadBrush(info, "textbrush");
        }
        /// <summary>
        /// Adds the text brush and the string format's alignment to the base node data.
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            PUtil.WriteBrush(textBrush, "textbrush", info);
            info.AddValue("alignment", stringFormat.Alignment);
        }




        /// <summary>
        /// Setting it replaces the measured cell without a refresh. Setting SizeF.Empty makes the
        /// next rebuild or RecomputeBounds measure "X" again.
        /// </summary>
        public SizeF SizeCell
        {
            get { return mCellSize; }
            set { mCellSize = value; }
        }

        /// <summary>
        /// Returns the same instance the child nodes use as Tag, so changes through it affect this
        /// editor directly.
        /// </summary>
        public InternalClassText GetInternalClassText
        {
            get
            {
                return tclass;
            }
        }

        private bool mBkTransparent = false;

        /// <summary>
        /// Turning it on clears the editor's brush and every PText child's brush. Turning it off
        /// restores only the editor's own brush, from textBackGround; child brushes stay null.
        /// </summary>
        public bool BkTransparent
        {
            get { return mBkTransparent; }
            set
            {
                this.mBkTransparent = value;
                if (value)
                {
                    base.Brush = null;
                    for (int i = 0; i < ChildrenReference.Count; i++)
                    {
                        if (ChildrenReference[i] is GraphicLib.Nodes.PText)
                        {
                            (ChildrenReference[i] as PText).Brush = null;
                        }
                    }
                    this.InvalidatePaint();
                }
                else
                {
                    this.Brush = textBackGround;
                }

            }
        }

        /// <summary>
        /// Each of the three force flags applies at once through InvalidateFontStyle.
        /// </summary>
        public bool ForceBoldText
        {
            get { return mForceBoldText; }
            set
            {
                mForceBoldText = value;
                InvalidateFontStyle();
            }
        }
        public bool ForceItalicText
        {
            get { return mForceItalicText; }
            set
            {
                mForceItalicText = value;
                InvalidateFontStyle();
            }
        }

        public bool ForceUnderlineText
        {
            get { return mForceUnderlineText; }
            set
            {
                mForceUnderlineText = value;
                InvalidateFontStyle();
            }
        }

        private bool mForceBoldText = false;
        private bool mForceItalicText = false;
        private bool mForceUnderlineText = false;

        /// <summary>
        /// For bold, italic and underline in turn, adds the bit when forced and missing, or removes
        /// it when not forced and present. Each change only happens if the family supports the
        /// resulting style and goes through the Font setter and Refresh, so up to three rebuilds
        /// can follow. For example, regular Arial with bold and italic forced becomes Bold, then
        /// Bold|Italic.
        /// </summary>
        private void InvalidateFontStyle()
        {
            if (mForceBoldText)
            {
                if (!font.Bold && font.FontFamily.IsStyleAvailable((Font.Style | FontStyle.Bold)))
                {
                    Font = new Font(Font.FontFamily, Font.Size, Font.Style | FontStyle.Bold);
                }
            }
            else
            {
                if (font.Bold && font.FontFamily.IsStyleAvailable(Font.Style & ~FontStyle.Bold))
                {
                    Font = new Font(Font.FontFamily, Font.Size, Font.Style & ~FontStyle.Bold);
                }
            }

            if (mForceItalicText)
            {
                if (!font.Italic && font.FontFamily.IsStyleAvailable((Font.Style | FontStyle.Italic)))
                {
                    Font = new Font(Font.FontFamily, Font.Size, Font.Style | FontStyle.Italic);
                }
            }
            else
            {
                if (font.Italic && font.FontFamily.IsStyleAvailable(Font.Style & ~FontStyle.Italic))
                {
                    Font = new Font(Font.FontFamily, Font.Size, Font.Style & ~FontStyle.Italic);
                }
            }

            if (mForceUnderlineText)
            {
                if (!font.Underline && font.FontFamily.IsStyleAvailable((Font.Style | FontStyle.Underline)))
                {
                    Font = new Font(Font.FontFamily, Font.Size, Font.Style | FontStyle.Underline);
                }

            }
            else
            {
                if (font.Underline && font.FontFamily.IsStyleAvailable(Font.Style & ~FontStyle.Underline))
                {
                    Font = new Font(Font.FontFamily, Font.Size, Font.Style & ~FontStyle.Underline);
                }
            }
        }

        /// <summary>
        /// Used only by the whole-string layout in RemakeChildCompleteText.
        /// </summary>
        public enum TextAlign
        {
            Left,
            Center,
            Right,
        }

        private TextAlign mHorAlign = TextAlign.Left;
       
        /// <summary>
        /// Refreshes at once. In fixed-cell mode the value is stored but does not change where
        /// characters are placed.
        /// </summary>
        public TextAlign HorAlign
        {
            get
            {

                return mHorAlign;
            }
            set
            {
                mHorAlign = value;
                Refresh(); //Actualizar el nodo
            }
        }
        #endregion
    }
}
