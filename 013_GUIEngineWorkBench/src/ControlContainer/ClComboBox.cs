/*
 * Wraps a Windows Forms ComboBox behind the engine's IComboBox interface, so callers work with
 * engine types instead of native ones. Both constructors store the native combo box, hand it to
 * the inherited Control member and call InitEvents, which subscribes one private relay handler to
 * each native event it lists. Properties and methods forward straight to the native control. Enums
 * are converted through the Enum* helper pairs, and engine value types are unwrapped through their
 * NativeObject members. Getters that return engine types build a new wrapper on every read. Each
 * relay re-raises its public event only when that event has subscribers, wrapping key, mouse and
 * paint arguments in the engine's own argument classes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GUIEngine.WorkBench;
using GUIEngine.WorkBench.ControlEventArgs;

namespace GUIEngine.WorkBench.ControlContainer
{
    /// <summary>
    /// Both the combo box members and the IControl members read and write the single native
    /// ComboBox held in internalObject. All control state therefore lives on that native object;
    /// the wrapper itself keeps only the subscriber lists of its public events.
    /// </summary>
    public class ClComboBox : ClControlItem, IComboBox
    {
        /// <summary>
        /// Starts null, and each constructor assigns it before InitEvents runs. InitEvents
        /// subscribes to this object's events and would throw on a null reference.
        /// </summary>
        private ComboBox internalObject = null;
    
        /// <summary>
        /// Gives code in the same assembly the native ComboBox, so it can unwrap this wrapper the
        /// same way this class unwraps ClSize, ClPoint or ClRectangle values through their
        /// NativeObject members.
        /// </summary>
        internal ComboBox NativeObject { get { return this.internalObject; } }
        // ***********Constructors*********//

        public ClComboBox()
        {
            // Creates a fresh native ComboBox that has no parent yet; it appears on screen only
            // after a caller places it, for example by setting Parent.
            internalObject = new ComboBox();
            // Passes the native control to the inherited Control member, so that member and
            // internalObject refer to the same ComboBox.
            Control = internalObject;
            // Subscribes the relays last, once internalObject is set.
            InitEvents();
        }

        /// <summary>
        /// Wraps an existing ComboBox, which the wrapper then shares with any other code that holds
        /// it. A null argument makes InitEvents throw a NullReferenceException on its first
        /// subscription.
        /// </summary>
        public ClComboBox(ComboBox obj)
        {
            internalObject = obj;
            Control = internalObject;
            // Wrapping the same ComboBox in a second ClComboBox subscribes that wrapper's relays
            // as well, so each wrapper raises its own copy of every event.
            InitEvents();
        }


        //***********Properties*********//

        public Color BackColor
        {
            // Colors pass through unchanged because this property and the native one both use
            // System.Drawing.Color.
            get
            {
                return this.internalObject.BackColor;
            }
            set
            {
                internalObject.BackColor = value;
            }
        }

        /// <summary>
        /// Each read wraps the native image in a new ClImage, so two reads return different wrapper
        /// objects around the same image. The setter accepts only a ClImage: any other IImage, or
        /// null, makes the as-cast yield null, and the next line then throws a
        /// NullReferenceException.
        /// </summary>
        public IImage BackgroundImage
        {
            get
            {
                return new ClImage(internalObject.BackgroundImage);
            }
            set
            {
                ClImage image = value as ClImage;
                this.internalObject.BackgroundImage = image.NativeObject;
            }
        }

        /// <summary>
        /// The getter converts the native layout with EnumImageLayout.I2W_ImageLayout and the
        /// setter converts back with W2I_ImageLayout, so that helper pair decides how each value
        /// maps in each direction.
        /// </summary>
        public ImageLayout BackgroundImageLayout
        {
            get
            {
                return EnumImageLayout.I2W_ImageLayout(internalObject.BackgroundImageLayout);
            }
            set
            {
                internalObject.BackgroundImageLayout = EnumImageLayout.W2I_ImageLayout(value);
            }
        }

        /// <summary>
        /// Width in pixels of the opened list. It is separate from the control's own Width, so the
        /// list can be wider than the box.
        /// </summary>
        public int DropDownWidth
        {
            get
            {
                return this.internalObject.DropDownWidth;
            }
            set
            {
                internalObject.DropDownWidth = value;
            }
        }

        /// <summary>
        /// Height in pixels of the opened list.
        /// </summary>
        public int DropDownHeight
        {
            get
            {
                return this.internalObject.DropDownHeight;
            }
            set
            {
                internalObject.DropDownHeight = value;
            }
        }

        /// <summary>
        /// Setting true opens the list and setting false closes it; reading tells whether it is
        /// open right now.
        /// </summary>
        public  bool DroppedDown
        {
            get
            {
                return this.internalObject.DroppedDown;
            }
            set
            {
                internalObject.DroppedDown = value;
            }
        }

        /// <summary>
        /// Converted in both directions through the EnumFlatStyle helper pair, like the other
        /// enum-typed properties here.
        /// </summary>
        public FlatStyle FlatStyle
        {
            get
            {
                return EnumFlatStyle.I2W_FlatStyle(internalObject.FlatStyle);
            }
            set
            {
                internalObject.FlatStyle = EnumFlatStyle.W2I_FlatStyle(value);
            }
        }

        /// <summary>
        /// Read-only. To move focus, use Focus or Select.
        /// </summary>
        public  bool Focused
        {
            get
            {
                return this.internalObject.Focused;
            }
        }

        public  Color ForeColor
        {
            get
            {
                return this.internalObject.ForeColor;
            }
            set
            {
                internalObject.ForeColor = value;
            }
        }

        /// <summary>
        /// When true, the native control trims the list height so that no item is shown cut off.
        /// </summary>
        public bool IntegralHeight
        {
            get
            {
                return this.internalObject.IntegralHeight;
            }
            set
            {
                internalObject.IntegralHeight = value;
            }
        }

        /// <summary>
        /// Height of one list item in pixels. GetItemHeight reads the height of a single index.
        /// </summary>
        public int ItemHeight
        {
            get
            {
                return this.internalObject.ItemHeight;
            }
            set
            {
                internalObject.ItemHeight = value;
            }
        }

        /// <summary>
        /// Each read wraps the live native Items collection in a new ClObjectCollection. When
        /// adding many items, call BeginUpdate first and EndUpdate afterwards so the list is not
        /// redrawn after each one.
        /// </summary>
        public IObjectCollection Items
        {
            get
            {
                return new ClObjectCollection(internalObject.Items);
            }
        }

        /// <summary>
        /// Upper bound on how many rows the open list shows before it scrolls.
        /// </summary>
        public int MaxDropDownItems
        {
            get
            {
                return this.internalObject.MaxDropDownItems;
            }
            set
            {
                internalObject.MaxDropDownItems = value;
            }
        }

        /// <summary>
        /// A zero width or height here means no limit on that side. Like the other ISize setters in
        /// this class, the value must be a ClSize, or the dereference on the next line throws a
        /// NullReferenceException.
        /// </summary>
        public ISize MaximumSize
        {
            get
            {
                return new ClSize(internalObject.MaximumSize);
            }
            set
            {
                ClSize size = value as ClSize;
                this.internalObject.MaximumSize = size.NativeObject;
            }
        }
        
        /// <summary>
        /// Same rule as MaximumSize: the setter requires a ClSize, and the getter returns a new
        /// wrapper on each read.
        /// </summary>
        public ISize MinimumSize
        {
            get
            {
                return new ClSize(internalObject.MinimumSize);
            }
            set
            {
                ClSize size = value as ClSize;
                this.internalObject.MinimumSize = size.NativeObject;
            }
        }

        /// <summary>
        /// Caps how many characters a user can type into the edit portion; 0 means no limit beyond
        /// the system's own.
        /// </summary>
        public int MaxLength
        {
            get
            {
                return this.internalObject.MaxLength;
            }
            set
            {
                internalObject.MaxLength = value;
            }
        }
        
        /// <summary>
        /// Read-only height that the native control computes from its font for the edit portion, as
        /// opposed to PreferredSize, which covers the whole control.
        /// </summary>
        public int PreferredHeight
        {
            get
            {
                return this.internalObject.PreferredHeight;
            }
        }

        /// <summary>
        /// A value of -1 means nothing is selected, and setting -1 clears the selection. Any index
        /// outside 0 to Items.Count-1 makes the native control throw ArgumentOutOfRangeException;
        /// with three items, the valid values are -1, 0, 1 and 2.
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                return this.internalObject.SelectedIndex;
            }
            set
            {
                internalObject.SelectedIndex = value;
            }
        }

        /// <summary>
        /// Returns the object in Items at SelectedIndex, or null when nothing is selected.
        /// </summary>
        public object SelectedItem
        {
            get
            {
                return this.internalObject.SelectedItem;
            }
            set
            {
                internalObject.SelectedItem = value;
            }
        }

        /// <summary>
        /// Works on the highlighted part of the edit portion, not on the list. Setting it replaces
        /// the highlighted text with the new string.
        /// </summary>
        public  string SelectedText
        {
            get
            {
                return this.internalObject.SelectedText;
            }
            set
            {
                internalObject.SelectedText = value;
            }
        }

        /// <summary>
        /// Together with SelectionStart, describes the highlight. With Text "abcdef", a
        /// SelectionStart of 2 and a SelectionLength of 3, SelectedText is "cde".
        /// </summary>
        public int SelectionLength
        {
            get
            {
                return this.internalObject.SelectionLength;
            }
            set
            {
                internalObject.SelectionLength = value;
            }
        }

        /// <summary>
        /// Zero-based character position where the highlight in the edit portion begins.
        /// </summary>
        public int SelectionStart
        {
            get
            {
                return this.internalObject.SelectionStart;
            }
            set
            {
                internalObject.SelectionStart = value;
            }
        }

        /// <summary>
        /// When true, the native control keeps Items in alphabetical order. It cannot be switched
        /// on while DataSource is set.
        /// </summary>
        public bool Sorted
        {
            get
            {
                return this.internalObject.Sorted;
            }
            set
            {
                internalObject.Sorted = value;
            }
        }

        /// <summary>
        /// Converted through the EnumComboBoxStyle pair. The style decides whether the user can
        /// type in the edit portion or can only pick from the list.
        /// </summary>
        public ComboBoxStyle DropDownStyle
        {
            get
            {
                return EnumComboBoxStyle.I2W_ComboBoxStyle(internalObject.DropDownStyle);
            }
            set
            {
                internalObject.DropDownStyle = EnumComboBoxStyle.W2I_ComboBoxStyle(value);
            }
        }

        /// <summary>
        /// Overrides the base member so the text always comes from the native control: with an
        /// editable style it is the typed text, otherwise the display text of the selected item.
        /// </summary>
        public override string Text
        {
            get
            {
                return this.internalObject.Text;
            }
            set
            {
                internalObject.Text = value;
            }
        }

        /// <summary>
        /// Names the property of each data-bound item whose value is shown in the list. GetItemText
        /// applies the same rule to a single item.
        /// </summary>
        public string DisplayMember
        {
            get
            {
                return this.internalObject.DisplayMember;
            }
            set
            {
                internalObject.DisplayMember = value;
            }
        }

        /// <summary>
        /// Format specifier applied to each item's display text. It takes effect only while
        /// FormattingEnabled is true.
        /// </summary>
        public string FormatString
        {
            get
            {
                return this.internalObject.FormatString;
            }
            set
            {
                internalObject.FormatString = value;
            }

        }

        public bool FormattingEnabled
        {
            get
            {
                return this.internalObject.FormattingEnabled;
            }
            set
            {
                internalObject.FormattingEnabled = value;
            }
        }

        /// <summary>
        /// Names the property that is read from the selected item to produce SelectedValue.
        /// </summary>
        public string ValueMember
        {
            get
            {
                return this.internalObject.ValueMember;
            }
            set
            {
                internalObject.ValueMember = value;
            }
        }

        /// <summary>
        /// With ValueMember set, reading returns that property of SelectedItem, and setting selects
        /// the first item whose ValueMember property equals the value. Setting it while ValueMember
        /// is empty makes the native control throw InvalidOperationException.
        /// </summary>
        public object SelectedValue
        {
            get
            {
                return this.internalObject.SelectedValue;
            }
            set
            {
                internalObject.SelectedValue = value;
            }
        }
        #region IControl Members

        /// <summary>
        /// Must be true before the native control raises drag events, so the DragEnter, DragOver
        /// and DragDrop relays below depend on it.
        /// </summary>
        public bool AllowDrop
        {
            get
            {
                return internalObject.AllowDrop;
            }
            set
            {
                this.internalObject.AllowDrop = value;
            }
        }

        /// <summary>
        /// Converted in both directions through the EnumAnchorStyles pair. Anchoring fixes the
        /// chosen edges at their distance from the parent's edges when the parent is resized.
        /// </summary>
        public AnchorStyles Anchor
        {
            get
            {
                return EnumAnchorStyles.I2W_AnchorStyles(internalObject.Anchor);
            }
            set
            {
                internalObject.Anchor = EnumAnchorStyles.W2I_AnchorStyles(value);
            }
        }

        public bool AutoSize
        {
            get
            {
                return this.internalObject.AutoSize;
            }
            set
            {
                internalObject.AutoSize = value;
            }
        }

        /// <summary>
        /// The setter requires a ClPoint, for the same reason as the other wrapped-type setters in
        /// this class.
        /// </summary>
        public IPoint AutoScrollOffset
        {
            get
            {
                return new ClPoint(internalObject.AutoScrollOffset);
            }
            set
            {
                ClPoint point = value as ClPoint;
                this.internalObject.AutoScrollOffset = point.NativeObject;
            }
        }

        /// <summary>
        /// Read-only Top plus Height; for example, a Top of 10 and a Height of 21 give a Bottom of
        /// 31.
        /// </summary>
        public int Bottom
        {
            get
            {
                return this.internalObject.Bottom;
            }
        }

        /// <summary>
        /// Location and size in the parent's client coordinates, combined in one rectangle. Setting
        /// it moves and resizes the control in one step, and the value must be a ClRectangle.
        /// </summary>
        public IRectangle Bounds
        {
            get
            {
                return new ClRectangle(internalObject.Bounds);
            }
            set
            {
                ClRectangle rect = value as ClRectangle;
                this.internalObject.Bounds = rect.NativeObject;
            }
        }

        public bool CanFocus
        {
            get
            {
                return this.internalObject.CanFocus;
            }
        }

        public  bool CanSelect
        {
            get
            {
                return this.internalObject.CanSelect;
            }
        }

        /// <summary>
        /// True while the control holds mouse capture and so receives mouse input even outside its
        /// bounds. Each change raises MouseCaptureChanged.
        /// </summary>
        public bool Capture
        {
            get
            {
                return this.internalObject.Capture;
            }
            set
            {
                internalObject.Capture = value;
            }
        }

        public bool CausesValidation
        {
            get
            {
                return this.internalObject.CausesValidation;
            }
            set
            {
                internalObject.CausesValidation = value;
            }
        }

        /// <summary>
        /// Read-only. Its location is always (0, 0) and its size is the client size, so it is in
        /// the control's own coordinates.
        /// </summary>
        public IRectangle ClientRectangle
        {
            get
            {
                return new ClRectangle(internalObject.ClientRectangle);
            }
        }

        /// <summary>
        /// The setter requires a ClSize; changing it resizes the whole control so that the client
        /// area reaches the requested size.
        /// </summary>
        public ISize ClientSize
        {
            get
            {
                return new ClSize(internalObject.ClientSize);
            }
            set
            {
                ClSize size = value as ClSize;
                this.internalObject.ClientSize = size.NativeObject;
            }
        }

        public string CompanyName
        {
            get
            {
                return this.internalObject.CompanyName;
            }
        }

        public bool ContainsFocus
        {
            get
            {
                return this.internalObject.ContainsFocus;
            }
        }

        /// <summary>
        /// Each read wraps the native child collection in a new ClControlCollection.
        /// </summary>
        public IControlCollection Controls
        {
            get
            {
                return new ClControlCollection(internalObject.Controls);
            }
        }

        public bool Created
        {
            get
            {
                return this.internalObject.Created;
            }
        }

        /// <summary>
        /// Each read wraps the native cursor in a new ClCursor; the setter requires a ClCursor.
        /// </summary>
        public ICursor Cursor
        {
            get
            {
                return new ClCursor(internalObject.Cursor);
            }
            set
            {
                ClCursor cur = value as ClCursor;
                this.internalObject.Cursor = cur.NativeObject;
            }
        }

        public IRectangle DisplayRectangle
        {
            get
            {
                return new ClRectangle(internalObject.DisplayRectangle);
            }
        }

        /// <summary>
        /// Disposing is true only while disposal is in progress; IsDisposed is true once it has
        /// finished.
        /// </summary>
        public bool IsDisposed
        {
            get
            {
                return this.internalObject.IsDisposed;
            }
        }

        public bool Disposing
        {
            get
            {
                return this.internalObject.Disposing;
            }
        }

        /// <summary>
        /// Converted through the EnumDockStyle pair. Docking overrides Anchor and sizes the control
        /// against the chosen parent edge.
        /// </summary>
        public DockStyle Dock
        {
            get
            {
                return EnumDockStyle.I2W_DockStyle(internalObject.Dock);
            }
            set
            {
                internalObject.Dock = EnumDockStyle.W2I_DockStyle(value);
            }
        }

        public  bool Enabled
        {
            get
            {
                return this.internalObject.Enabled;
            }
            set
            {
                internalObject.Enabled = value;
            }
        }

        /// <summary>
        /// Each read wraps the native font in a new ClFont, and the setter requires a ClFont. A
        /// font change also changes ItemHeight and PreferredHeight.
        /// </summary>
        public IFont Font
        {
            get
            {
                return new ClFont(internalObject.Font);
            }
            set
            {
                ClFont font = value as ClFont;
                internalObject.Font = font.NativeObject;
            }
        }

        /// <summary>
        /// Reading Handle creates the native window if it does not exist yet, so this can force
        /// handle creation earlier than showing the control would.
        /// </summary>
        public IntPtr Handle
        {
            get
            {
                return this.internalObject.Handle;
            }
        }

        public bool HasChildren
        {
            get
            {
                return this.internalObject.HasChildren;
            }
        }

        public int Height
        {
            get
            {
                return this.internalObject.Height;
            }
            set
            {
                internalObject.Height = value;
            }
        }

        /// <summary>
        /// Reports whether the native window exists without forcing its creation, unlike Handle.
        /// </summary>
        public  bool IsHandleCreated
        {
            get
            {
                return this.internalObject.IsHandleCreated;
            }
        }

        /// <summary>
        /// True when the caller runs on a thread other than the one that created the handle; such
        /// callers reach the control through Invoke.
        /// </summary>
        public bool InvokeRequired
        {
            get
            {
                return this.internalObject.InvokeRequired;
            }
        }

        public bool IsAccessible
        {
            get
            {
                return this.internalObject.IsAccessible;
            }
            set
            {
                internalObject.IsAccessible = value;
            }
        }

        public bool IsMirrored
        {
            get
            {
                return this.internalObject.IsMirrored;
            }
        }

        public int Left
        {
            get
            {
                return this.internalObject.Left;
            }
            set
            {
                internalObject.Left = value;
            }
        }

        /// <summary>
        /// Overrides the base member. The position is relative to the parent's client area, and the
        /// setter requires a ClPoint.
        /// </summary>
        public override IPoint Location
        {
            get
            {
                return new ClPoint(internalObject.Location);
            }
            set
            {
                ClPoint point = value as ClPoint;
                this.internalObject.Location = point.NativeObject;
            }
        }

        /// <summary>
        /// Overrides the base member and stores the name on the native control itself, so the
        /// wrapper and the native object always report the same name.
        /// </summary>
        public override string Name
        {
            get
            {
                return this.internalObject.Name;
            }
            set
            {
                internalObject.Name = value;
            }
        }

        /// <summary>
        /// Each read wraps the native parent in a new ClControl. Setting requires a ClControl whose
        /// NativeObject can be cast to Control. It moves the native combo box into that parent's
        /// Controls collection, which raises ParentChanged.
        /// </summary>
        public IControl Parent
        {
            get
            {
                return new ClControl(internalObject.Parent);
            }
            set
            {
                ClControl obj = value as ClControl;
                this.internalObject.Parent = (Control)obj.NativeObject;
            }
        }

        public  string ProductName
        {
            get
            {
                return this.internalObject.ProductName;
            }
        }

        public string ProductVersion
        {
            get
            {
                return this.internalObject.ProductVersion;
            }
        }

        public  bool RecreatingHandle
        {
            get
            {
                return this.internalObject.RecreatingHandle;
            }
        }

        /// <summary>
        /// Each read wraps the native region in a new ClRegion, and the setter requires a ClRegion.
        /// The region shapes the area the control paints and receives input in.
        /// </summary>
        public IRegion Region
        {
            get
            {
                return new ClRegion(internalObject.Region);
            }
            set
            {
                ClRegion region = value as ClRegion;
                this.internalObject.Region = region.NativeObject;
            }
        }

        /// <summary>
        /// Read-only Left plus Width; for example, a Left of 5 and a Width of 120 give a Right of
        /// 125.
        /// </summary>
        public int Right
        {
            get
            {
                return this.internalObject.Right;
            }
        }

        /// <summary>
        /// Converted through the EnumRightToLeft pair; a change raises RightToLeftChanged.
        /// </summary>
        public RightToLeft RightToLeft
        {
            get
            {
                return EnumRightToLeft.I2W_RightToLeft(internalObject.RightToLeft);
            }
            set
            {
                internalObject.RightToLeft = EnumRightToLeft.W2I_RightToLeft(value);
            }
        }

        /// <summary>
        /// Overrides the base member. The setter requires a ClSize and applies width and height
        /// together.
        /// </summary>
        public override ISize Size
        {
            get
            {
                return new ClSize(internalObject.Size);
            }
            set
            {
                ClSize size = value as ClSize;
                this.internalObject.Size = size.NativeObject;
            }
        }

        public int TabIndex
        {
            get
            {
                return this.internalObject.TabIndex;
            }
            set
            {
                internalObject.TabIndex = value;
            }
        }

        public bool TabStop
        {
            get
            {
                return this.internalObject.TabStop;
            }
            set
            {
                internalObject.TabStop = value;
            }
        }

        /// <summary>
        /// Stored on the native control, so code holding NativeObject sees the same Tag.
        /// </summary>
        public object Tag
        {
            get
            {
                return this.internalObject.Tag;
            }
            set
            {
                internalObject.Tag = value;
            }
        }

        public int Top
        {
            get
            {
                return this.internalObject.Top;
            }
            set
            {
                internalObject.Top = value;
            }
        }

        /// <summary>
        /// Each read wraps, in a new ClControl, the top of the native parent chain, which is
        /// usually the containing form.
        /// </summary>
        public  IControl TopLevelControl
        {
            get
            {
                return new ClControl(internalObject.TopLevelControl);
            }
        }

        public bool UseWaitCursor
        {
            get
            {
                return this.internalObject.UseWaitCursor;
            }
            set
            {
                internalObject.UseWaitCursor = value;
            }
        }

        /// <summary>
        /// Overrides the base member; a change raises VisibleChanged.
        /// </summary>
        public override bool Visible
        {
            get
            {
                return this.internalObject.Visible;
            }
            set
            {
                internalObject.Visible = value;
            }
        }

        public int Width
        {
            get
            {
                return this.internalObject.Width;
            }
            set
            {
                internalObject.Width = value;
            }
        }
 
        public ISize PreferredSize
        {
            get
            {
                return new ClSize(internalObject.PreferredSize);
            }
        }

        /// <summary>
        /// Returns Text to its default value, which raises TextChanged when the text actually
        /// changes.
        /// </summary>
        public void ResetText( )
        {
            this.internalObject.ResetText();
        }

        /// <summary>
        /// Delegates to the native control, so the string describes the native ComboBox and not
        /// this wrapper.
        /// </summary>
        public override string ToString()
        {
            return this.internalObject.ToString();
        }

        /// <summary>
        /// Stops the native control from redrawing while many items are added. Each call must be
        /// matched by EndUpdate, or the list stays frozen.
        /// </summary>
        public void BeginUpdate()
        {
            this.internalObject.BeginUpdate();
        }

        /// <summary>
        /// Resumes drawing once every BeginUpdate call has been matched by an EndUpdate.
        /// </summary>
        public void EndUpdate()
        {
            this.internalObject.EndUpdate();
        }

        /// <summary>
        /// Returns the index of the first item whose display text starts with s, ignoring case, or
        /// -1 if there is none. With the items "Apple", "apricot" and "Banana", FindString("ap")
        /// returns 0.
        /// </summary>
        public int FindString(string s)
        {
            return this.internalObject.FindString(s);
        }

        /// <summary>
        /// The search begins at the item after startIndex and wraps around past the end. With the
        /// same items, FindString("ap", 0) returns 1. A startIndex of -1 searches from the first
        /// item.
        /// </summary>
        public int FindString(string s, int startIndex)
        {
            return this.internalObject.FindString(s, startIndex);
        }

        /// <summary>
        /// Matches the whole display text, ignoring case. "apple" finds index 0, but "app" returns
        /// -1.
        /// </summary>
        public int FindStringExact(string s)
        {
            return this.internalObject.FindStringExact(s);
        }

        /// <summary>
        /// Uses the same start-after and wrap-around rule as FindString(s, startIndex), but needs
        /// an exact match.
        /// </summary>
        public int FindStringExact(string s, int startIndex)
        {
            return this.internalObject.FindStringExact(s, startIndex);
        }

        /// <summary>
        /// Height in pixels of the item at index, read from the native list.
        /// </summary>
        public int GetItemHeight(int index)
        {
            return this.internalObject.GetItemHeight(index);
        }

        /// <summary>
        /// Highlights text in the edit portion, the same as setting SelectionStart and then
        /// SelectionLength. Select(0, 3) on "abcdef" highlights "abc".
        /// </summary>
        public void Select(int start, int length)
        {
            this.internalObject.Select(start, length);
        }

        /// <summary>
        /// Highlights all text in the edit portion.
        /// </summary>
        public void SelectAll()
        {
            this.internalObject.SelectAll();
        }

        #endregion

        /// <summary>
        /// Does nothing, as for the other control wrappers: the location and size passed in are
        /// ignored.
        /// </summary>
        public override void InitForPopulation(IPoint location, ISize size)
        {
        }

        /// <summary>
        /// Returns the text the list would show for item, applying DisplayMember and, while
        /// FormattingEnabled is true, FormatString.
        /// </summary>
        public string GetItemText(object item)
        {
            return this.internalObject.GetItemText(item);
        }

        /// <summary>
        /// Returns the input method mode to its default.
        /// </summary>
        public void ResetImeMode()
        {
            this.internalObject.ResetImeMode();
        }

        /// <summary>
        /// Converts a screen point into this control's client coordinates. If the client area's
        /// top-left corner is at screen (100, 50), then screen (130, 60) becomes (30, 10). p must
        /// be a ClPoint, and the result is a new ClPoint.
        /// </summary>
        public IPoint PointToClient(IPoint p)
        {
            ClPoint point = p as ClPoint;
            ClPoint res = new ClPoint(this.internalObject.PointToClient(point.NativeObject));
            return res;

        }

        /// <summary>
        /// Clears an explicitly set BackColor so the control takes its color from its parent again.
        /// </summary>
        public void ResetBackColor()
        {
            this.internalObject.ResetBackColor();
        }

        /// <summary>
        /// Clears an explicitly set Cursor so the parent's cursor applies again.
        /// </summary>
        public void ResetCursor()
        {
            this.internalObject.ResetCursor();
        }

        /// <summary>
        /// Clears an explicitly set Font so the parent's font applies again, which can change
        /// ItemHeight.
        /// </summary>
        public void ResetFont()
        {
            this.internalObject.ResetFont();
        }

        /// <summary>
        /// Clears an explicitly set ForeColor so the parent's color applies again.
        /// </summary>
        public void ResetForeColor()
        {
            this.internalObject.ResetForeColor();
        }

        /// <summary>
        /// Clears an explicitly set RightToLeft so the parent's value applies again.
        /// </summary>
        public void ResetRightToLeft()
        {
            this.internalObject.ResetRightToLeft();
        }

        /// <summary>
        /// Invalidates the control and its children and repaints them at once, unlike Invalidate,
        /// which only queues a repaint.
        /// </summary>
        public void Refresh()
        {
            this.internalObject.Refresh();
        }

        /// <summary>
        /// Ends a SuspendLayout block and runs any pending layout, the same as ResumeLayout(true).
        /// </summary>
        public void ResumeLayout()
        {
            this.internalObject.ResumeLayout();
        }

        /// <summary>
        /// Passing false leaves pending layout unapplied until a later PerformLayout.
        /// </summary>
        public void ResumeLayout(bool performLayout)
        {
            this.internalObject.ResumeLayout(performLayout);
        }

        /// <summary>
        /// Sets Left, Top, Width and Height in one call, in the parent's client coordinates,
        /// instead of four separate property writes.
        /// </summary>
        public void SetBounds(int x, int y, int width, int height)
        {
            this.internalObject.SetBounds(x, y, width, height);
        }

        /// <summary>
        /// Layout suspension nests, so layout does not run again until each call has been matched
        /// by a ResumeLayout.
        /// </summary>
        public void SuspendLayout()
        {
            this.internalObject.SuspendLayout();
        }

        /// <summary>
        /// Runs layout logic for the control and its children now, even if none is pending.
        /// </summary>
        public void PerformLayout()
        {
            this.internalObject.PerformLayout();
        }

        /// <summary>
        /// affectedControl must be a ClControl whose NativeObject can be cast to Control;
        /// affectedProperty names the property that changed.
        /// </summary>
        public void PerformLayout(IControl affectedControl, string affectedProperty)
        {
            ClControl cl = affectedControl as ClControl;
            this.internalObject.PerformLayout((Control)cl.NativeObject, affectedProperty);
        }

        /// <summary>
        /// The reverse of PointToClient: with the client top-left corner at screen (100, 50),
        /// client (30, 10) becomes screen (130, 60).
        /// </summary>
        public IPoint PointToScreen(IPoint p)
        {
            ClPoint point = p as ClPoint;
            ClPoint res = new ClPoint(this.internalObject.PointToScreen(point.NativeObject));
            return res;
        }

        /// <summary>
        /// Converts only the location and keeps the size: a screen rectangle at (130, 60) sized 40
        /// by 20 becomes (30, 10) sized 40 by 20 when the client origin is at screen (100, 50).
        /// </summary>
        public IRectangle RectangleToClient(IRectangle r)
        {
            ClRectangle rc = r as ClRectangle;
            ClRectangle res = new ClRectangle(this.internalObject.RectangleToClient(rc.NativeObject));
            return res;
        }

        /// <summary>
        /// Converts a client rectangle to screen coordinates, keeping its size; the argument must
        /// be a ClRectangle.
        /// </summary>
        public IRectangle RectangleToScreen(IRectangle r)
        {
            ClRectangle rc = r as ClRectangle;
            ClRectangle res = new ClRectangle(this.internalObject.RectangleToScreen(rc.NativeObject));
            return res;
        }

        /// <summary>
        /// Uses one factor for both axes, so it becomes a SizeF with equal width and height. With
        /// Scale(2), a Left of 10 becomes 20 and a Width of 100 becomes 200; child controls are
        /// scaled too.
        /// </summary>
        public void Scale(float ratio)
        {
            this.internalObject.Scale(new SizeF(ratio, ratio));
        }

        /// <summary>
        /// Uses separate horizontal and vertical factors; Scale(2, 1) doubles horizontal measures
        /// and leaves vertical ones unchanged.
        /// </summary>
        public void Scale(float dx, float dy)
        {
            this.internalObject.Scale(new SizeF(dx, dy));
        }

        /// <summary>
        /// The factor must be a ClSizeF.
        /// </summary>
        public void Scale(ISizeF factor)
        {
            ClSizeF size = factor as ClSizeF;
            this.internalObject.Scale(size.NativeObject);
        }

        /// <summary>
        /// Activates the control, making it the active control of its container.
        /// </summary>
        public void Select()
        {
            this.internalObject.Select();
        }

        /// <summary>
        /// Moves the control to the back of the z-order among its siblings in the parent's Controls
        /// collection.
        /// </summary>
        public void SendToBack()
        {
            this.internalObject.SendToBack();
        }

        /// <summary>
        /// Has the same effect as setting Visible to true.
        /// </summary>
        public void Show()
        {
            this.internalObject.Show();
        }


        /// <summary>
        /// Paints any area that is already invalidated right away, without invalidating anything
        /// new.
        /// </summary>
        public void Update()
        {
            this.internalObject.Update();
        }

        /// <summary>
        /// Each call creates a new Graphics for the client area and wraps it in a new Surface.
        /// Anything drawn through it is not kept and is overwritten by the next Paint.
        /// </summary>
        public ISurface CreateGraphics()
        {
            Surface sr = new Surface(this.internalObject.CreateGraphics());
            return sr;
        }

        /// <summary>
        /// Blocks until the asynchronous call identified by asyncResult finishes, then returns that
        /// call's result.
        /// </summary>
        public object EndInvoke(IAsyncResult asyncResult)
        {
            return this.internalObject.EndInvoke(asyncResult);
        }

        /// <summary>
        /// Overrides the base member. Returns true only if the input focus actually moved here; it
        /// fails, for example, while the control is hidden or disabled.
        /// </summary>
        public override bool Focus()
        {
            return this.internalObject.Focus( );
        }
        

        /// <summary>
        /// Queues a repaint of the whole control; Paint fires later, when the message loop
        /// processes it.
        /// </summary>
        public void Invalidate()
        {
            this.internalObject.Invalidate();
        }

        /// <summary>
        /// When invalidateChildren is true, child controls are marked for repaint as well.
        /// </summary>
        public void Invalidate(bool invalidateChildren)
        {
            this.internalObject.Invalidate(invalidateChildren);
        }

        /// <summary>
        /// Runs method with args on the thread that owns the handle, waits for it to finish and
        /// returns its result.
        /// </summary>
        public object Invoke(Delegate method, object[] args)
        {
            return this.internalObject.Invoke(method, args);
        }

        /// <summary>
        /// Moves the control to the front of the z-order among its siblings.
        /// </summary>
        public void BringToFront()
        {
            this.internalObject.BringToFront();
        }


        /// <summary>
        /// Binds the list to a data source. While it is set, Items is filled from the source and
        /// cannot be changed directly; DisplayMember and ValueMember choose which property is shown
        /// and which is returned.
        /// </summary>
        public object DataSource
        {
            get
            {
                return this.internalObject.DataSource;
            }
            set
            {
                internalObject.DataSource = value;
            }
        }
       
        /// <summary>
        /// Forces creation of the native window for the control and its visible children, without
        /// showing anything.
        /// </summary>
        public void CreateControl()
        {
            this.internalObject.CreateControl();
        }

        /// <summary>
        /// Renders the control into the bitmap within targetBounds. The bitmap must be a ClBitmap
        /// and the bounds a ClRectangle.
        /// </summary>
        public void DrawToBitmap(IBitmap bitmap, IRectangle targetBounds)
        {
            ClBitmap bmp = bitmap as ClBitmap;
            ClRectangle rc = targetBounds as ClRectangle;
            this.internalObject.DrawToBitmap(bmp.NativeObject, rc.NativeObject);
        }

        /// <summary>
        /// The point is in this control's client coordinates and must be a ClPoint; the native
        /// result is wrapped in a new ClControl.
        /// </summary>
        public IControl GetChildAtPoint(IPoint pt)
        {
            ClPoint point = pt as ClPoint;
            ClControl cl = new ClControl(this.internalObject.GetChildAtPoint(point.NativeObject));
            return cl;
        }

        /// <summary>
        /// Finds the next child control in tab order after ctl, or the previous one when forward is
        /// false. ctl must be a ClControl.
        /// </summary>
        public IControl GetNextControl(IControl ctl, bool forward)
        {
            ClControl cl = ctl as ClControl;
            ClControl res = new ClControl(this.internalObject.GetNextControl((Control)cl.NativeObject, forward));
            return res;
        }

        /// <summary>
        /// Has the same effect as setting Visible to false.
        /// </summary>
        public void Hide()
        {
            this.internalObject.Hide();

        }

        /// <summary>
        /// Limits the queued repaint to the given region, which must be a ClRegion.
        /// </summary>
        public void Invalidate(IRegion region)
        {
            ClRegion reg = region as ClRegion;
            this.internalObject.Invalidate(reg.NativeObject);
        }

        /// <summary>
        /// Limits the repaint to the region; invalidateChildren also marks children that overlap
        /// it.
        /// </summary>
        public void Invalidate(IRegion region, bool invalidateChildren)
        {
            ClRegion reg = region as ClRegion;
            this.internalObject.Invalidate(reg.NativeObject, invalidateChildren);
        }

        /// <summary>
        /// Limits the repaint to a rectangle in client coordinates; for example, (0, 0) sized 20 by
        /// 10 repaints only that corner. rc must be a ClRectangle.
        /// </summary>
        public void Invalidate(IRectangle rc)
        {
            ClRectangle rect = rc as ClRectangle;
            this.internalObject.Invalidate(rect.NativeObject);
        }

        /// <summary>
        /// Limits the repaint to the rectangle; invalidateChildren also marks children that overlap
        /// it.
        /// </summary>
        public void Invalidate(IRectangle rc, bool invalidateChildren)
        {
            ClRectangle rect = rc as ClRectangle;
            this.internalObject.Invalidate(rect.NativeObject, invalidateChildren);
        }


        /// <summary>
        /// proposedSize must be a ClSize. The native control returns the size it would like within
        /// that proposal, wrapped in a new ClSize.
        /// </summary>
        public ISize GetPreferredSize(ISize proposedSize)
        {
            ClSize size = proposedSize as ClSize;
            ClSize res = new ClSize(internalObject.GetPreferredSize(size.NativeObject));
            return res;
        }
        // ****************** Events ************** //
        # region Events

        public event EventBackgroundImageChanged BackgroundImageChanged;
        /// <summary>
        /// Every relay below follows this pattern: it raises the public event only when something
        /// has subscribed, passing on the native sender and arguments, so with no subscribers the
        /// native event ends here.
        /// </summary>
        private void WE_BackgroundImageChanged(object sender, EventArgs e)
        {
            if (BackgroundImageChanged != null)
                this.BackgroundImageChanged(sender, e); 
        }

        public event EventBackgroundImageLayoutChanged BackgroundImageLayoutChanged;
        /// <summary>
        /// Fires after BackgroundImageLayout changes on the native control.
        /// </summary>
        private void WE_BackgroundImageLayoutChanged(object sender, EventArgs e)
        {
            if (BackgroundImageLayoutChanged != null)
                this.BackgroundImageLayoutChanged(sender, e); 
        }

        public event EventPaddingChanged PaddingChanged;
        /// <summary>
        /// Fires when the native control's padding changes.
        /// </summary>
        private void WE_PaddingChanged(object sender, EventArgs e)
        {
            if (PaddingChanged != null)
                this.PaddingChanged(sender, e); 
        }
        
        public event EventDoubleClick DoubleClick;
        /// <summary>
        /// Relays the native double-click.
        /// </summary>
        private void WE_DoubleClick(object sender, EventArgs e)
        {
            if (DoubleClick != null)
                this.DoubleClick(sender, e);
        }

        public event EventDropDown DropDown;
        /// <summary>
        /// Unlike the other relays, this one passes the wrapper itself as sender instead of the
        /// native sender, so DropDown handlers receive this ClComboBox while the others receive the
        /// native ComboBox.
        /// </summary>
        private void WE_DropDown(object sender, EventArgs e)
        {
            if (DropDown != null)
                this.DropDown(this, e);
        }

        public event EventSelectedIndexChanged SelectedIndexChanged;
        /// <summary>
        /// Fires for both user and programmatic changes of SelectedIndex, including setting it to
        /// -1.
        /// </summary>
        private void WE_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (SelectedIndexChanged != null)
                this.SelectedIndexChanged(sender, e); 
        }

        public event EventSelectionChangeCommitted SelectionChangeCommitted;
        /// <summary>
        /// Fires only when the user commits a new choice, not when code sets SelectedIndex.
        /// </summary>
        private void WE_SelectionChangeCommitted(object sender, EventArgs e)
        {
            if (SelectionChangeCommitted != null)
                this.SelectionChangeCommitted(sender, e); 
        }

        public event EventDropDownStyleChanged DropDownStyleChanged;
        /// <summary>
        /// Fires when DropDownStyle changes.
        /// </summary>
        private void WE_DropDownStyleChanged(object sender, EventArgs e)
        {
            if (DropDownStyleChanged != null)
                this.DropDownStyleChanged(sender, e); 
        }

        public event EventPaint Paint;
        /// <summary>
        /// Builds a ClPaintEventArgs around the native arguments only when someone has subscribed,
        /// so no wrapper is allocated otherwise. Handlers receive the engine argument type, not
        /// PaintEventArgs.
        /// </summary>
        private void WE_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            if (Paint != null)
            {
                ClPaintEventArgs arg = new ClPaintEventArgs(e);
                this.Paint(sender, arg);
                e = arg.BaseEvent as PaintEventArgs;
            }
        }

        public event EventTextUpdate TextUpdate;
        /// <summary>
        /// Fires when the user changes the edit text, before it is displayed; programmatic changes
        /// to Text raise only TextChanged.
        /// </summary>
        private void WE_TextUpdate(object sender, EventArgs e)
        {
            if (TextUpdate != null)
                this.TextUpdate(sender, e); 
        }

        public event EventDropDownClosed DropDownClosed;
        /// <summary>
        /// Pairs with DropDown: it fires when the open list closes, whether or not a new item was
        /// chosen.
        /// </summary>
        private void WE_DropDownClosed(object sender, EventArgs e)
        {
            if (DropDownClosed != null)
                this.DropDownClosed(sender, e); 
        }

        public event EventDisplayMemberChanged DisplayMemberChanged;
        /// <summary>
        /// Fires when DisplayMember changes, which alters how every item's text is produced.
        /// </summary>
        private void WE_DisplayMemberChanged(object sender, EventArgs e)
        {
            if (DisplayMemberChanged != null)
                this.DisplayMemberChanged(sender, e); 
        }

        public event EventValueMemberChanged ValueMemberChanged;
        /// <summary>
        /// Fires when ValueMember changes, which alters what SelectedValue returns.
        /// </summary>
        private void WE_ValueMemberChanged(object sender, EventArgs e)
        {
            if (ValueMemberChanged != null)
                this.ValueMemberChanged(sender, e); 
        }

        public event EventSelectedValueChanged SelectedValueChanged;
        /// <summary>
        /// Fires when SelectedValue changes, which with data binding follows the selected item.
        /// </summary>
        private void WE_SelectedValueChanged(object sender, EventArgs e)
        {
            if (SelectedValueChanged != null)
                this.SelectedValueChanged(sender, e); 
        }

        #endregion
        #region IControl
        public event EventAutoSizeChanged AutoSizeChanged;
        /// <summary>
        /// The relays in this region cover the general control events and pass the native sender
        /// and arguments on unchanged.
        /// </summary>
        private void WE_AutoSizeChanged(object sender, EventArgs e)
        {
            if (AutoSizeChanged != null)
                this.AutoSizeChanged(sender, e);
        }

        public event EventBackColorChanged BackColorChanged;
        /// <summary>
        /// Fires on explicit changes and also when the parent's color, which this control inherits,
        /// changes.
        /// </summary>
        private void WE_BackColorChanged(object sender, EventArgs e)
        {
            if (BackColorChanged != null)
                this.BackColorChanged(sender, e);
        }

        public event EventClientSizeChanged ClientSizeChanged;
        /// <summary>
        /// Fires whenever the client area's size changes, including changes caused by a new Size or
        /// Bounds.
        /// </summary>
        private void WE_ClientSizeChanged(object sender, EventArgs e)
        {
            if (ClientSizeChanged != null)
                this.ClientSizeChanged(sender, e);
        }


        public event EventCursorChanged CursorChanged;
        private void WE_CursorChanged(object sender, EventArgs e)
        {
            if (CursorChanged != null)
                this.CursorChanged(sender, e);
        }

        public event EventDockChanged DockChanged;
        private void WE_DockChanged(object sender, EventArgs e)
        {
            if (DockChanged != null)
                this.DockChanged(sender, e);
        }

        public event EventEnabledChanged EnabledChanged;
        /// <summary>
        /// Fires when Enabled changes, including through a change in a parent's Enabled.
        /// </summary>
        private void WE_EnabledChanged(object sender, EventArgs e)
        {
            if (EnabledChanged != null)
                this.EnabledChanged(sender, e);
        }
        
        public event EventFontChanged FontChanged;
        /// <summary>
        /// Fires on font changes, including a font inherited from the parent.
        /// </summary>
        private void WE_FontChanged(object sender, EventArgs e)
        {
            if (FontChanged != null)
                this.FontChanged(sender, e);
        }

        public event EventForeColorChanged ForeColorChanged;
        private void WE_ForeColorChanged(object sender, EventArgs e)
        {
            if (ForeColorChanged != null)
                this.ForeColorChanged(sender, e);
        }

        public event EventLocationChanged LocationChanged;
        /// <summary>
        /// Fires when Location changes, including through SetBounds, Bounds or Left and Top.
        /// </summary>
        private void WE_LocationChanged(object sender, EventArgs e)
        {
            if (LocationChanged != null)
                this.LocationChanged(sender, e);
        }

        public event EventMarginChanged MarginChanged;
        private void WE_MarginChanged(object sender, EventArgs e)
        {
            if (MarginChanged != null)
                this.MarginChanged(sender, e);
        }

        public event EventRegionChanged RegionChanged;
        private void WE_RegionChanged(object sender, EventArgs e)
        {
            if (RegionChanged != null)
                this.RegionChanged(sender, e);
        }

        public event EventRightToLeftChanged RightToLeftChanged;
        private void WE_RightToLeftChanged(object sender, EventArgs e)
        {
            if (RightToLeftChanged != null)
                this.RightToLeftChanged(sender, e);
        }

        public event EventSizeChanged SizeChanged;
        /// <summary>
        /// Fires after Size changes, and also after Bounds or SetBounds change the size.
        /// </summary>
        private void WE_SizeChanged(object sender, EventArgs e)
        {
            if (SizeChanged != null)
                this.SizeChanged(sender, e);
        }

        public event EventTabIndexChanged TabIndexChanged;
        private void WE_TabIndexChanged(object sender, EventArgs e)
        {
            if (TabIndexChanged != null)
                this.TabIndexChanged(sender, e);
        }

        public event EventTabStopChanged TabStopChanged;
        private void WE_TabStopChanged(object sender, EventArgs e)
        {
            if (TabStopChanged != null)
                this.TabStopChanged(sender, e);
        }

        public event EventTextChanged TextChanged;
        /// <summary>
        /// Fires for every change of Text, whether it comes from the user or from code.
        /// </summary>
        private void WE_TextChanged(object sender, EventArgs e)
        {
            if (TextChanged != null)
                this.TextChanged(sender, e);
        }

        public event EventVisibleChanged VisibleChanged;
        /// <summary>
        /// Fires when Visible changes, including through Show and Hide.
        /// </summary>
        private void WE_VisibleChanged(object sender, EventArgs e)
        {
            if (VisibleChanged != null)
                this.VisibleChanged(sender, e);
        }
 
        

        public event EventClick Click;
        private void WE_Click(object sender, EventArgs e)
        {
            if (Click != null)
                this.Click(sender, e);
        }

        public event EventDragDrop DragDrop;
        /// <summary>
        /// Handlers get the native DragEventArgs object itself, so an Effect they set is seen by
        /// the native drag operation.
        /// </summary>
        private void WE_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
            if (DragDrop != null)
                this.DragDrop(sender, e);
        }

        public event EventDragEnter DragEnter;
        /// <summary>
        /// Fires only while AllowDrop is true; handlers choose the allowed drop effect here.
        /// </summary>
        private void WE_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
        {
            if (DragEnter != null)
                this.DragEnter(sender, e);
        }

        public event EventDragOver DragOver;
        /// <summary>
        /// Fires repeatedly as the drag moves over the control.
        /// </summary>
        private void WE_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
        {
            if (DragOver != null)
                this.DragOver(sender, e);
        }

        public event EventDragLeave DragLeave;
        /// <summary>
        /// Fires when the drag leaves the control without dropping.
        /// </summary>
        private void WE_DragLeave(object sender, EventArgs e)
        {
            if (DragLeave != null)
                this.DragLeave(sender, e);
        }

        public event EventEnter Enter;
        /// <summary>
        /// Enter and Leave track activation, while GotFocus and LostFocus below track the keyboard
        /// focus itself.
        /// </summary>
        private void WE_Enter(object sender, EventArgs e)
        {
            if (Enter != null)
                this.Enter(sender, e);
        }

        public event EventGotFocus GotFocus;
        private void WE_GotFocus(object sender, EventArgs e)
        {
            if (GotFocus != null)
                this.GotFocus(sender, e);
        }

        public event EventKeyDown KeyDown;
        /// <summary>
        /// When someone has subscribed, each key press builds a new ClKeyEventArgs around the
        /// native arguments and passes it on instead of KeyEventArgs.
        /// </summary>
        private void WE_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (KeyDown != null)
            {
                ClKeyEventArgs arg = new ClKeyEventArgs(e);
                this.KeyDown(sender, arg);
                e = arg.BaseEvent as KeyEventArgs;
            }
        }

        public event EventKeyPress KeyPress;
        /// <summary>
        /// Unlike KeyDown and KeyUp, this relay passes the native KeyPressEventArgs on unchanged.
        /// </summary>
        private void WE_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            if (KeyPress != null)
                this.KeyPress(sender, e);
        }

        public event EventKeyUp KeyUp;
        /// <summary>
        /// Wraps the native arguments in a new ClKeyEventArgs, like KeyDown.
        /// </summary>
        private void WE_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (KeyUp != null)
            {
                ClKeyEventArgs arg = new ClKeyEventArgs(e);
                this.KeyUp(sender, arg);
                e = arg.BaseEvent as KeyEventArgs;
            } 
        }

        public event EventLeave Leave;
        private void WE_Leave(object sender, EventArgs e)
        {
            if (Leave != null)
                this.Leave(sender, e);
        }

        public event EventLostFocus LostFocus;
        private void WE_LostFocus(object sender, EventArgs e)
        {
            if (LostFocus != null)
                this.LostFocus(sender, e);
        }
             
        public event EventMouseClick MouseClick;
        /// <summary>
        /// When someone has subscribed, each mouse relay from here on that takes MouseEventArgs
        /// builds a new ClMouseEventArgs and passes that on instead.
        /// </summary>
        private void WE_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (MouseClick != null)
            {
                ClMouseEventArgs arg = new ClMouseEventArgs(e);
                this.MouseClick(sender, arg);
                e = arg.BaseEvent as MouseEventArgs;
            } 
        }

        public event EventMouseDoubleClick MouseDoubleClick;
        private void WE_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (MouseDoubleClick != null)
            {
                ClMouseEventArgs arg = new ClMouseEventArgs(e);
                this.MouseDoubleClick(sender, arg);
                e = arg.BaseEvent as MouseEventArgs;
            }
        }

        public event EventMouseCaptureChanged MouseCaptureChanged;
        /// <summary>
        /// Fires when Capture changes, whether the capture was taken or released.
        /// </summary>
        private void WE_MouseCaptureChanged(object sender, EventArgs e)
        {
            if (MouseCaptureChanged != null)
                this.MouseCaptureChanged(sender, e);
        }

        public event EventMouseDown MouseDown;
        private void WE_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (MouseDown != null)
            {
                ClMouseEventArgs arg = new ClMouseEventArgs(e);
                this.MouseDown(sender, arg);
                e = arg.BaseEvent as MouseEventArgs;
            } 
        }

        public event EventMouseEnter MouseEnter;
        private void WE_MouseEnter(object sender, EventArgs e)
        {
            if (MouseEnter != null)
                this.MouseEnter(sender, e);
        }

        public event EventMouseLeave MouseLeave;
        private void WE_MouseLeave(object sender, EventArgs e)
        {
            if (MouseLeave != null)
                this.MouseLeave(sender, e);
        }

        public event EventMouseHover MouseHover;
        /// <summary>
        /// Fires once when the pointer rests over the control.
        /// </summary>
        private void WE_MouseHover(object sender, EventArgs e)
        {
            if (MouseHover != null)
                this.MouseHover(sender, e);
        }

        public event EventMouseMove MouseMove;
        private void WE_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (MouseMove != null)
            {
                ClMouseEventArgs arg = new ClMouseEventArgs(e);
                this.MouseMove(sender, arg);
                e = arg.BaseEvent as MouseEventArgs;
            } 
        }

        public event EventMouseUp MouseUp;
        private void WE_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (MouseUp != null)
            {
                ClMouseEventArgs arg = new ClMouseEventArgs(e);
                this.MouseUp(sender, arg);
                e = arg.BaseEvent as MouseEventArgs;
            }
        }

        public event EventMouseWheel MouseWheel;
        /// <summary>
        /// Wraps the wheel arguments in a new ClMouseEventArgs like the other mouse relays; the
        /// wheel amount travels inside the native arguments.
        /// </summary>
        private void WE_MouseWheel(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (MouseWheel != null)
            {
                ClMouseEventArgs arg = new ClMouseEventArgs(e);
                this.MouseWheel(sender, arg);
                e = arg.BaseEvent as MouseEventArgs;
            }
        }

        public event EventMove Move;
        /// <summary>
        /// Move follows position changes, and Resize below follows size changes.
        /// </summary>
        private void WE_Move(object sender, EventArgs e)
        {
            if (Move != null)
                this.Move(sender, e);
        }

        public event EventResize Resize;
        private void WE_Resize(object sender, EventArgs e)
        {
            if (Resize != null)
                this.Resize(sender, e);
        }

        public event EventStyleChanged StyleChanged;
        /// <summary>
        /// Fires when the native window style changes.
        /// </summary>
        private void WE_StyleChanged(object sender, EventArgs e)
        {
            if (StyleChanged != null)
                this.StyleChanged(sender, e);
        }

        public event EventParentChanged ParentChanged;
        /// <summary>
        /// Fires when the native control gets a new parent, including through the Parent setter.
        /// </summary>
        private void WE_ParentChanged(object sender, EventArgs e)
        {
            if (ParentChanged != null)
                this.ParentChanged(sender, e);
        }

        public event EventDisposed Disposed;
        /// <summary>
        /// Fires once the native control has been disposed; after that, IsDisposed reads true.
        /// </summary>
        private void WE_Disposed(object sender, EventArgs e)
        {
            if (Disposed != null)
                this.Disposed(sender, e);
        }
        #endregion
        /// <summary>
        /// Attaches one relay to each native event, in the order below. Both constructors call it
        /// once, after internalObject is set. This class never removes the relays, so they stay
        /// attached for as long as the native control exists.
        /// </summary>
        private void InitEvents()
        {
            this.internalObject.BackgroundImageChanged += new System.EventHandler(this.WE_BackgroundImageChanged);
            this.internalObject.BackgroundImageLayoutChanged += new System.EventHandler(this.WE_BackgroundImageLayoutChanged);
            this.internalObject.PaddingChanged += new System.EventHandler(this.WE_PaddingChanged);
            this.internalObject.DoubleClick += new System.EventHandler(this.WE_DoubleClick);
            this.internalObject.DropDown += new System.EventHandler(this.WE_DropDown);
            this.internalObject.SelectedIndexChanged += new System.EventHandler(this.WE_SelectedIndexChanged);
            this.internalObject.SelectionChangeCommitted += new System.EventHandler(this.WE_SelectionChangeCommitted);
            this.internalObject.DropDownStyleChanged += new System.EventHandler(this.WE_DropDownStyleChanged);
            // Paint uses PaintEventHandler rather than EventHandler, matching the native event's
            // signature.
            this.internalObject.Paint += new System.Windows.Forms.PaintEventHandler(WE_Paint);
            this.internalObject.TextUpdate += new System.EventHandler(this.WE_TextUpdate);
            this.internalObject.DropDownClosed += new System.EventHandler(this.WE_DropDownClosed);
            this.internalObject.DisplayMemberChanged += new System.EventHandler(this.WE_DisplayMemberChanged);
            this.internalObject.ValueMemberChanged += new System.EventHandler(this.WE_ValueMemberChanged);
            this.internalObject.SelectedValueChanged += new System.EventHandler(this.WE_SelectedValueChanged);

            // IControl events
            this.internalObject.AutoSizeChanged += new System.EventHandler(this.WE_AutoSizeChanged);
            // From here on the subscriptions cover the general control events relayed in the
            // IControl region.
            this.internalObject.BackColorChanged += new System.EventHandler(this.WE_BackColorChanged);
            this.internalObject.ClientSizeChanged += new System.EventHandler(this.WE_ClientSizeChanged);
            this.internalObject.CursorChanged += new System.EventHandler(this.WE_CursorChanged);
            this.internalObject.DockChanged += new System.EventHandler(this.WE_DockChanged);
            this.internalObject.EnabledChanged += new System.EventHandler(this.WE_EnabledChanged);
            this.internalObject.FontChanged += new System.EventHandler(this.WE_FontChanged);
            this.internalObject.ForeColorChanged += new System.EventHandler(this.WE_ForeColorChanged);
            this.internalObject.LocationChanged += new System.EventHandler(this.WE_LocationChanged);
            this.internalObject.MarginChanged += new System.EventHandler(this.WE_MarginChanged);
            this.internalObject.RegionChanged += new System.EventHandler(this.WE_RegionChanged);
            this.internalObject.RightToLeftChanged += new System.EventHandler(this.WE_RightToLeftChanged);
            this.internalObject.SizeChanged += new System.EventHandler(this.WE_SizeChanged);
            this.internalObject.TabIndexChanged += new System.EventHandler(this.WE_TabIndexChanged);
            this.internalObject.TabStopChanged += new System.EventHandler(this.WE_TabStopChanged);
            this.internalObject.TextChanged += new System.EventHandler(this.WE_TextChanged);
            this.internalObject.VisibleChanged += new System.EventHandler(this.WE_VisibleChanged);
            this.internalObject.Click += new System.EventHandler(this.WE_Click);
            // The three drag events that carry DragEventArgs use DragEventHandler; they fire only
            // while AllowDrop is true.
            this.internalObject.DragDrop += new System.Windows.Forms.DragEventHandler(this.WE_DragDrop);
            this.internalObject.DragEnter += new System.Windows.Forms.DragEventHandler(this.WE_DragEnter);
            this.internalObject.DragOver += new System.Windows.Forms.DragEventHandler(this.WE_DragOver);
            this.internalObject.DragLeave += new System.EventHandler(this.WE_DragLeave);
            this.internalObject.Enter += new System.EventHandler(this.WE_Enter);
            this.internalObject.GotFocus += new System.EventHandler(this.WE_GotFocus);
            // KeyDown and KeyUp use KeyEventHandler, while KeyPress on the next line uses
            // KeyPressEventHandler.
            this.internalObject.KeyDown += new System.Windows.Forms.KeyEventHandler(this.WE_KeyDown);
            this.internalObject.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.WE_KeyPress);
            this.internalObject.KeyUp += new System.Windows.Forms.KeyEventHandler(this.WE_KeyUp);
            this.internalObject.Leave += new System.EventHandler(this.WE_Leave);
            this.internalObject.LostFocus += new System.EventHandler(this.WE_LostFocus);
            // Mouse events that carry button and position data use MouseEventHandler; enter,
            // leave, hover and capture use EventHandler.
            this.internalObject.MouseClick += new System.Windows.Forms.MouseEventHandler(this.WE_MouseClick);
            this.internalObject.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.WE_MouseDoubleClick);
            this.internalObject.MouseCaptureChanged += new System.EventHandler(this.WE_MouseCaptureChanged);
            this.internalObject.MouseDown += new System.Windows.Forms.MouseEventHandler(this.WE_MouseDown);
            this.internalObject.MouseEnter += new System.EventHandler(this.WE_MouseEnter);
            this.internalObject.MouseLeave += new System.EventHandler(this.WE_MouseLeave);
            this.internalObject.MouseHover += new System.EventHandler(this.WE_MouseHover);
            this.internalObject.MouseMove += new System.Windows.Forms.MouseEventHandler(this.WE_MouseMove);
            this.internalObject.MouseUp += new System.Windows.Forms.MouseEventHandler(this.WE_MouseUp);
            this.internalObject.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.WE_MouseWheel);
            this.internalObject.Move += new System.EventHandler(this.WE_Move);
            this.internalObject.Resize += new System.EventHandler(this.WE_Resize);
            this.internalObject.StyleChanged += new System.EventHandler(this.WE_StyleChanged);
            this.internalObject.ParentChanged += new System.EventHandler(this.WE_ParentChanged);
            // Subscribing Disposed lets wrapper subscribers learn when the native control has been
            // disposed.
            this.internalObject.Disposed += new System.EventHandler(this.WE_Disposed);

        }
    }
}
