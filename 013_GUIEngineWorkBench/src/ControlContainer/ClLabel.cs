/*
 * Wraps a Windows Forms Label behind the ILabel and IControlItem interfaces, so callers work with
 * wrapper types and never touch native ones. Both constructors store the native label, hand the
 * same instance to the base class through Control, and then call InitEvents. InitEvents attaches a
 * private WE_ handler to each native event, and each handler re-raises the matching public event
 * when it has subscribers. Properties and methods forward straight to the label. Native objects
 * returned are wrapped in new Cl* instances on every read, and wrapper arguments are unwrapped
 * through NativeObject after an as-cast to the concrete Cl* class. Enum-typed members are
 * converted in both directions by the Enum* helper classes.
 */
using System;
using System.Windows.Forms;

using GUIEngine.WorkBench.ControlEventArgs;

namespace GUIEngine.WorkBench.ControlContainer
{
    /// <summary>
    /// Holds one native Label for its whole life. Only the constructors assign internalObject, so
    /// every forwarded call and every re-raised event refers to the same control.
    /// </summary>
    public class ClLabel : ClControlItem, IControlItem, ILabel
    {
        /// <summary>
        /// The wrapped label, read by every member below. It must be set before InitEvents runs,
        /// because InitEvents subscribes to its events.
        /// </summary>
        private Label internalObject;

        /// <summary>
        /// Lets code in the same assembly unwrap this label, the same way the setters here read
        /// NativeObject from ClImage, ClSize and the other wrappers.
        /// </summary>
        internal Label NativeObject { get { return internalObject; } }

        public ClLabel()
        {
            // Creates a new, unparented label with WinForms defaults. The caller places it through
            // Location, Size or Parent.
            internalObject = new Label();
            // Points the base class's Control at the same instance, so base-class code and these
            // forwarders act on one native label.
            Control = internalObject;
            // Must come after internalObject is assigned, because InitEvents subscribes to that
            // label's events and would throw on null.
            InitEvents();
        }

        public override void InitForPopulation(IPoint location, ISize size)
        {

        }

        /// <summary>
        /// Adopts an existing label, and handlers already attached to it elsewhere keep firing
        /// alongside the ones added here. A null obj makes InitEvents throw a
        /// NullReferenceException at its first subscription.
        /// </summary>
        public ClLabel(Label obj)
        {
            internalObject = obj;
            Control = internalObject;
            InitEvents();
        }

        #region ILabel Members

        /// <summary>
        /// When true, the label resizes itself to fit its text and image. A change raises
        /// AutoSizeChanged through WE_AutoSizeChanged.
        /// </summary>
        public bool AutoSize
        {
            get
            {
                return internalObject.AutoSize;
            }
            set
            {
                internalObject.AutoSize = value;
            }
        }

        /// <summary>
        /// Controls whether text that does not fit the label's width is cut off with an ellipsis.
        /// It matters when AutoSize is false, since an auto-sized label grows instead.
        /// </summary>
        public bool AutoEllipsis
        {
            get
            {
                return internalObject.AutoEllipsis;
            }
            set
            {
                internalObject.AutoEllipsis = value;
            }
        }

        /// <summary>
        /// Each read builds a new ClImage around the label's current image, so two reads never
        /// return the same wrapper object even when the native image is unchanged.
        /// </summary>
        public IImage BackgroundImage
        {
            get
            {
                return new ClImage(internalObject.BackgroundImage);
            }
            set
            {
                // The value must be a non-null ClImage. For null or any other IImage
                // implementation, the as-cast gives null and reading NativeObject throws a
                // NullReferenceException.
                ClImage obj = value as ClImage;
                internalObject.BackgroundImage = obj.NativeObject;
            }
        }

        /// <summary>
        /// The getter passes the native value through EnumImageLayout.I2W_ImageLayout and the
        /// setter through W2I_ImageLayout. BorderStyle, FlatStyle, ImageAlign, TextAlign, Anchor,
        /// Dock and RightToLeft use the same I2W_/W2I_ pairing with their own helper classes.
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

        public BorderStyle BorderStyle
        {
            get
            {
                return EnumBorderStyle.I2W_BorderStyle(internalObject.BorderStyle);
            }
            set
            {
                internalObject.BorderStyle = EnumBorderStyle.W2I_BorderStyle(value);
            }
        }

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
        /// Overrides the base member. Reads wrap the label's Image in a new ClImage, and writes
        /// need a non-null ClImage, exactly as BackgroundImage does.
        /// </summary>
        public override IImage Image
        {
            get
            {
                return new ClImage(internalObject.Image);
            }
            set
            {
                ClImage obj = value as ClImage;
                internalObject.Image = obj.NativeObject;
            }
        }

        /// <summary>
        /// Indexes into ImageList, with -1 meaning no image. In WinForms, setting ImageIndex clears
        /// ImageKey and the reverse, so only the later of the two assignments takes effect.
        /// </summary>
        public int ImageIndex
        {
            get
            {
                return internalObject.ImageIndex;
            }
            set
            {
                internalObject.ImageIndex = value;
            }
        }

        public string ImageKey
        {
            get
            {
                return internalObject.ImageKey;
            }
            set
            {
                internalObject.ImageKey = value;
            }
        }

        /// <summary>
        /// Wraps the native list in a new ClControlItem_ImageList on each read. The setter needs a
        /// ClControlItem_ImageList and assigns its NativeObject, so the label then uses that same
        /// native list.
        /// </summary>
        public IControlItem_ImageList ImageList
        {
            get
            {
                return new ClControlItem_ImageList(internalObject.ImageList);
            }
            set
            {
                ClControlItem_ImageList obj = value as ClControlItem_ImageList;
                internalObject.ImageList = obj.NativeObject;
            }
        }

        /// <summary>
        /// Places Image inside the label's bounds. TextAlign below does the same for the text, and
        /// both go through EnumContentAlignment.
        /// </summary>
        public ContentAlignment ImageAlign
        {
            get
            {
                return EnumContentAlignment.I2W_ContentAlignment(internalObject.ImageAlign);
            }
            set
            {
                internalObject.ImageAlign = EnumContentAlignment.W2I_ContentAlignment(value);
            }
        }

        /// <summary>
        /// Read-only. The native label computes the height needed for one line of text in the
        /// current font, so it changes when Font changes.
        /// </summary>
        public int PreferredHeight
        {
            get
            {
                return internalObject.PreferredHeight;
            }
        }

        /// <summary>
        /// Read-only. It is the width the current Text needs on one line in the current font, so it
        /// grows with the text.
        /// </summary>
        public int PreferredWidth
        {
            get
            {
                return internalObject.PreferredWidth;
            }
        }

        /// <summary>
        /// Label defaults this to false. A change raises TabStopChanged through WE_TabStopChanged.
        /// </summary>
        public bool TabStop
        {
            get
            {
                return internalObject.TabStop;
            }
            set
            {
                internalObject.TabStop = value;
            }
        }

        public ContentAlignment TextAlign
        {
            get
            {
                return EnumContentAlignment.I2W_ContentAlignment(internalObject.TextAlign);
            }
            set
            {
                internalObject.TextAlign = EnumContentAlignment.W2I_ContentAlignment(value);
            }
        }

        /// <summary>
        /// Overrides the base member. With AutoSize true, a new text can also resize the label,
        /// raising SizeChanged and Resize besides TextChanged.
        /// </summary>
        public override string Text
        {
            get
            {
                return internalObject.Text;
            }
            set
            {
                internalObject.Text = value;
            }
        }

        /// <summary>
        /// True draws text with GDI+ Graphics instead of GDI TextRenderer. The two measure text
        /// differently, so switching can change PreferredWidth and the auto-sized width.
        /// </summary>
        public bool UseCompatibleTextRendering
        {
            get
            {
                return internalObject.UseCompatibleTextRendering;
            }
            set
            {
                internalObject.UseCompatibleTextRendering = value;
            }
        }

        /// <summary>
        /// When true, an ampersand in Text marks the next character as an access key. For example,
        /// "&amp;Name" shows Name with N underlined, Alt+N moves focus to the next control in tab
        /// order, and "&amp;&amp;" shows a single literal ampersand.
        /// </summary>
        public bool UseMnemonic
        {
            get
            {
                return internalObject.UseMnemonic;
            }
            set
            {
                internalObject.UseMnemonic = value;
            }
        }

        #endregion

        #region IControl Members

        public bool AllowDrop
        {
            get
            {
                return internalObject.AllowDrop;
            }
            set
            {
                internalObject.AllowDrop = value;
            }
        }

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

        /// <summary>
        /// Reads return a new ClPoint. The setter needs a non-null ClPoint, as with every
        /// wrapper-typed setter in this class.
        /// </summary>
        public IPoint AutoScrollOffset
        {
            get
            {
                return new ClPoint(internalObject.AutoScrollOffset);
            }
            set
            {
                ClPoint obj = value as ClPoint;
                internalObject.AutoScrollOffset = obj.NativeObject;
            }
        }

        /// <summary>
        /// Uses System.Drawing.Color directly, so no wrapper, cast or conversion is involved,
        /// unlike the interface-typed properties.
        /// </summary>
        public System.Drawing.Color BackColor
        {
            get
            {
                return internalObject.BackColor;
            }
            set
            {
                internalObject.BackColor = value;
            }
        }

        /// <summary>
        /// Read-only and equal to Top plus Height. A label at Top 10 with Height 23 reports Bottom
        /// 33.
        /// </summary>
        public int Bottom
        {
            get
            {
                return internalObject.Bottom;
            }
        }

        /// <summary>
        /// Moves and resizes in one assignment. LocationChanged and SizeChanged are re-raised
        /// through the handlers below for whichever part actually changed.
        /// </summary>
        public IRectangle Bounds
        {
            get
            {
                return new ClRectangle(internalObject.Bounds);
            }
            set
            {
                ClRectangle obj = value as ClRectangle;
                internalObject.Bounds = obj.NativeObject;
            }
        }

        public bool CanFocus
        {
            get
            {
                return internalObject.CanFocus;
            }
        }

        public bool CanSelect
        {
            get
            {
                return internalObject.CanSelect;
            }
        }

        /// <summary>
        /// While true, the label receives all mouse input, even outside its bounds, until capture
        /// is released. Changes raise MouseCaptureChanged.
        /// </summary>
        public bool Capture
        {
            get
            {
                return internalObject.Capture;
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
                return internalObject.CausesValidation;
            }
            set
            {
                internalObject.CausesValidation = value;
            }
        }

        /// <summary>
        /// Read-only area inside any border, starting at 0,0. It is returned as a new ClRectangle
        /// on each read.
        /// </summary>
        public IRectangle ClientRectangle
        {
            get
            {
                return new ClRectangle(internalObject.ClientRectangle);
            }
        }

        /// <summary>
        /// Size without the border. With a BorderStyle other than None, ClientSize is smaller than
        /// Size. The setter needs a ClSize.
        /// </summary>
        public ISize ClientSize
        {
            get
            {
                return new ClSize(internalObject.ClientSize);
            }
            set
            {
                ClSize obj = value as ClSize;
                internalObject.ClientSize = obj.NativeObject;
            }
        }

        public string CompanyName
        {
            get
            {
                return internalObject.CompanyName;
            }
        }

        public bool ContainsFocus
        {
            get
            {
                return internalObject.ContainsFocus;
            }
        }

        /// <summary>
        /// Wraps the label's native child collection in a new ClControlCollection on each read.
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
                return internalObject.Created;
            }
        }

        /// <summary>
        /// Reads wrap the native cursor in a new ClCursor. The setter needs a non-null ClCursor.
        /// </summary>
        public ICursor Cursor
        {
            get
            {
                return new ClCursor(internalObject.Cursor);
            }
            set
            {
                ClCursor obj = value as ClCursor;
                internalObject.Cursor = obj.NativeObject;
            }
        }

        public IRectangle DisplayRectangle
        {
            get
            {
                return new ClRectangle(internalObject.DisplayRectangle);
            }
        }

        public bool IsDisposed
        {
            get
            {
                return internalObject.IsDisposed;
            }
        }

        /// <summary>
        /// True only while the native label is inside its Dispose call. IsDisposed above reports
        /// the finished state.
        /// </summary>
        public bool Disposing
        {
            get
            {
                return internalObject.Disposing;
            }
        }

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

        public bool Enabled
        {
            get
            {
                return internalObject.Enabled;
            }
            set
            {
                internalObject.Enabled = value;
            }
        }

        public bool Focused
        {
            get
            {
                return internalObject.Focused;
            }
        }

        /// <summary>
        /// Wraps the native Font in a new ClFont on each read. Setting it raises FontChanged and,
        /// with AutoSize true, can resize the label.
        /// </summary>
        public IFont Font
        {
            get
            {
                return new ClFont(internalObject.Font);
            }
            set
            {
                ClFont obj = value as ClFont;
                internalObject.Font = obj.NativeObject;
            }
        }

        public System.Drawing.Color ForeColor
        {
            get
            {
                return internalObject.ForeColor;
            }
            set
            {
                internalObject.ForeColor = value;
            }
        }

        /// <summary>
        /// Reading Handle creates the native window if it does not exist yet, so IsHandleCreated
        /// can change from false to true as a side effect. Check IsHandleCreated to test without
        /// creating.
        /// </summary>
        public IntPtr Handle
        {
            get
            {
                return internalObject.Handle;
            }
        }

        public bool HasChildren
        {
            get
            {
                return internalObject.HasChildren;
            }
        }

        public int Height
        {
            get
            {
                return internalObject.Height;
            }
            set
            {
                internalObject.Height = value;
            }
        }

        public bool IsHandleCreated
        {
            get
            {
                return internalObject.IsHandleCreated;
            }
        }

        /// <summary>
        /// True when the calling thread is not the one that created the label's handle. Such
        /// callers must go through Invoke rather than using the other members directly.
        /// </summary>
        public bool InvokeRequired
        {
            get
            {
                return internalObject.InvokeRequired;
            }
        }

        public bool IsAccessible
        {
            get
            {
                return internalObject.IsAccessible;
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
                return internalObject.IsMirrored;
            }
        }

        public int Left
        {
            get
            {
                return internalObject.Left;
            }
            set
            {
                internalObject.Left = value;
            }
        }

        /// <summary>
        /// Overrides the base member. Point is a struct, so the ClPoint holds the position at the
        /// time of the read: later moves do not show in it, and changes to it reach the label only
        /// when assigned back here.
        /// </summary>
        public override IPoint Location
        {
            get
            {
                return new ClPoint(internalObject.Location);
            }
            set
            {
                ClPoint obj = value as ClPoint;
                internalObject.Location = obj.NativeObject;
            }
        }

        /// <summary>
        /// A zero width or height means no limit on that axis. With AutoSize true, a nonzero
        /// MaximumSize width makes the label wrap its text at that width.
        /// </summary>
        public ISize MaximumSize
        {
            get
            {
                return new ClSize(internalObject.MaximumSize);
            }
            set
            {
                ClSize obj = value as ClSize;
                internalObject.MaximumSize = obj.NativeObject;
            }
        }

        public ISize MinimumSize
        {
            get
            {
                return new ClSize(internalObject.MinimumSize);
            }
            set
            {
                ClSize obj = value as ClSize;
                internalObject.MinimumSize = obj.NativeObject;
            }
        }

        /// <summary>
        /// Overrides the base member and forwards to the native Name, which is independent of Text.
        /// </summary>
        public override string Name
        {
            get
            {
                return internalObject.Name;
            }
            set
            {
                internalObject.Name = value;
            }
        }

        /// <summary>
        /// Each read wraps the native parent in a new ClControl, which is a generic control wrapper
        /// whatever the parent's actual type. The setter needs a ClControl, and assigning it moves
        /// the label into that parent's Controls collection.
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
                internalObject.Parent = (Control)obj.NativeObject;
            }
        }

        public string ProductName
        {
            get
            {
                return internalObject.ProductName;
            }
        }

        public string ProductVersion
        {
            get
            {
                return internalObject.ProductVersion;
            }
        }

        public bool RecreatingHandle
        {
            get
            {
                return internalObject.RecreatingHandle;
            }
        }

        /// <summary>
        /// Shapes the label's window to the region's area. Reads wrap it in a new ClRegion, and the
        /// setter needs a ClRegion.
        /// </summary>
        public IRegion Region
        {
            get
            {
                return new ClRegion(internalObject.Region);
            }
            set
            {
                ClRegion obj = value as ClRegion;
                internalObject.Region = obj.NativeObject;
            }
        }

        /// <summary>
        /// Read-only and equal to Left plus Width. Left 12 with Width 100 gives Right 112.
        /// </summary>
        public int Right
        {
            get
            {
                return internalObject.Right;
            }
        }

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
        /// Overrides the base member. Size is a struct, so each read gives a new ClSize holding the
        /// value at that moment. The setter needs a ClSize.
        /// </summary>
        public override ISize Size
        {
            get
            {
                return new ClSize(internalObject.Size);
            }
            set
            {
                ClSize obj = value as ClSize;
                internalObject.Size = obj.NativeObject;
            }
        }

        /// <summary>
        /// Position in the parent's tab order. A change raises TabIndexChanged.
        /// </summary>
        public int TabIndex
        {
            get
            {
                return internalObject.TabIndex;
            }
            set
            {
                internalObject.TabIndex = value;
            }
        }

        /// <summary>
        /// Stores any caller object on the native label. Reads return the same reference that was
        /// stored, with no wrapping.
        /// </summary>
        public object Tag
        {
            get
            {
                return internalObject.Tag;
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
                return internalObject.Top;
            }
            set
            {
                internalObject.Top = value;
            }
        }

        /// <summary>
        /// Wraps the outermost ancestor, usually the form, in a new ClControl on each read.
        /// </summary>
        public IControl TopLevelControl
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
                return internalObject.UseWaitCursor;
            }
            set
            {
                internalObject.UseWaitCursor = value;
            }
        }

        /// <summary>
        /// Overrides the base member. Reads report false while any parent is hidden, even if this
        /// label's own setting is true.
        /// </summary>
        public override bool Visible
        {
            get
            {
                return internalObject.Visible;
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
                return internalObject.Width;
            }
            set
            {
                internalObject.Width = value;
            }
        }

        /// <summary>
        /// The size the label would take to fit its content, wrapped in a new ClSize on each read.
        /// </summary>
        public ISize PreferredSize
        {
            get
            {
                return new ClSize(internalObject.PreferredSize);
            }
        }

        /// <summary>
        /// Unwraps the proposed ClSize and asks the label for the size that fits its content within
        /// it. The answer is wrapped in a new ClSize. The argument must be a ClSize.
        /// </summary>
        public ISize GetPreferredSize(ISize proposedSize)
        {
            ClSize obj = proposedSize as ClSize;
            return new ClSize(internalObject.GetPreferredSize(obj.NativeObject));
        }

        /// <summary>
        /// Returns the native label's string, which includes its type and Text, rather than this
        /// wrapper's type name.
        /// </summary>
        public override string ToString()
        {
            return internalObject.ToString();
        }

        public void ResetImeMode()
        {
            internalObject.ResetImeMode();
        }

        /// <summary>
        /// Converts screen coordinates to the label's client coordinates. If the client origin is
        /// at screen 100,200, then screen point 110,205 becomes client point 10,5. p must be a
        /// ClPoint.
        /// </summary>
        public IPoint PointToClient(IPoint p)
        {
            ClPoint obj = p as ClPoint;
            return new ClPoint(internalObject.PointToClient(obj.NativeObject));
        }

        /// <summary>
        /// Returns BackColor to its ambient value, normally the parent's, raising BackColorChanged
        /// if it changes. The other Reset methods below do the same for their own properties.
        /// </summary>
        public void ResetBackColor()
        {
            internalObject.ResetBackColor();
        }

        public void ResetCursor()
        {
            internalObject.ResetCursor();
        }

        public void ResetFont()
        {
            internalObject.ResetFont();
        }

        public void ResetForeColor()
        {
            internalObject.ResetForeColor();
        }

        public void ResetRightToLeft()
        {
            internalObject.ResetRightToLeft();
        }

        /// <summary>
        /// Invalidates the label and its children and repaints at once. Invalidate only queues a
        /// repaint, and Update only paints what is already invalid.
        /// </summary>
        public void Refresh()
        {
            internalObject.Refresh();
        }

        /// <summary>
        /// Sets Text back to its default, raising TextChanged if the text changes.
        /// </summary>
        public void ResetText()
        {
            internalObject.ResetText();
        }

        /// <summary>
        /// Ends a SuspendLayout, and each SuspendLayout should be matched by one ResumeLayout. This
        /// overload applies any pending layout immediately.
        /// </summary>
        public void ResumeLayout()
        {
            internalObject.ResumeLayout();
        }

        /// <summary>
        /// With performLayout false, the suspension ends but no layout runs. Call PerformLayout
        /// later to apply pending changes.
        /// </summary>
        public void ResumeLayout(bool performLayout)
        {
            internalObject.ResumeLayout(performLayout);
        }

        /// <summary>
        /// Sets position and size in one step. SetBounds(10, 20, 120, 23) gives Right 130 and
        /// Bottom 43.
        /// </summary>
        public void SetBounds(int x, int y, int width, int height)
        {
            internalObject.SetBounds(x, y, width, height);
        }

        /// <summary>
        /// Defers layout logic until ResumeLayout, so several size or position changes lay out once
        /// instead of after each one.
        /// </summary>
        public void SuspendLayout()
        {
            internalObject.SuspendLayout();
        }

        public void PerformLayout()
        {
            internalObject.PerformLayout();
        }

        /// <summary>
        /// affectedControl must be a ClControl. Its NativeObject is cast to Control before it is
        /// handed to the native layout call.
        /// </summary>
        public void PerformLayout(IControl affectedControl, string affectedProperty)
        {
            ClControl obj = affectedControl as ClControl;
            internalObject.PerformLayout((Control)obj.NativeObject, affectedProperty);
        }

        /// <summary>
        /// The reverse of PointToClient. With the client origin at screen 100,200, client point
        /// 10,5 becomes screen point 110,205.
        /// </summary>
        public IPoint PointToScreen(IPoint p)
        {
            ClPoint obj = p as ClPoint;
            return new ClPoint(internalObject.PointToScreen(obj.NativeObject));
        }

        /// <summary>
        /// Applies the PointToClient shift to the rectangle's corner, leaving width and height
        /// unchanged. r must be a ClRectangle, and RectangleToScreen below works the same way in
        /// the other direction.
        /// </summary>
        public IRectangle RectangleToClient(IRectangle r)
        {
            ClRectangle obj = r as ClRectangle;
            return new ClRectangle(internalObject.RectangleToClient(obj.NativeObject));
        }

        public IRectangle RectangleToScreen(IRectangle r)
        {
            ClRectangle obj = r as ClRectangle;
            return new ClRectangle(internalObject.RectangleToScreen(obj.NativeObject));
        }

        /// <summary>
        /// Builds a SizeF with ratio on both axes, so 1.5 scales width and height alike. The
        /// two-argument overload lets each axis differ.
        /// </summary>
        public void Scale(float ratio)
        {
            internalObject.Scale(new System.Drawing.SizeF(ratio, ratio));
        }

        public void Scale(float dx, float dy)
        {
            internalObject.Scale(new System.Drawing.SizeF(dx, dy));
        }

        /// <summary>
        /// factor must be a ClSizeF, whose NativeObject is handed to the native Scale.
        /// </summary>
        public void Scale(ISizeF factor)
        {
            ClSizeF obj = factor as ClSizeF;
            internalObject.Scale(obj.NativeObject);
        }

        public void Select()
        {
            internalObject.Select();
        }

        public void SendToBack()
        {
            internalObject.SendToBack();
        }

        public void Show()
        {
            internalObject.Show();
        }

        public void Update()
        {
            internalObject.Update();
        }

        /// <summary>
        /// True when ctl's native control is a child of this label at any depth. ctl must be a
        /// ClControl, and its NativeObject is cast to Control.
        /// </summary>
        public bool Contains(IControl ctl)
        {
            ClControl obj = ctl as ClControl;
            return internalObject.Contains((Control)obj.NativeObject);
        }

        /// <summary>
        /// Each call asks the label for a new Graphics and wraps it in a new Surface. Anything
        /// drawn through it goes straight onto the label and is lost at the next repaint.
        /// </summary>
        public ISurface CreateGraphics()
        {
            return new Surface(internalObject.CreateGraphics());
        }

        /// <summary>
        /// Waits for an operation started with BeginInvoke on this label's thread and returns its
        /// result.
        /// </summary>
        public object EndInvoke(System.IAsyncResult asyncResult)
        {
            return internalObject.EndInvoke(asyncResult);
        }

        /// <summary>
        /// Overrides the base member and returns whether focus moved to the label.
        /// </summary>
        public override bool Focus()
        {
            return internalObject.Focus();
        }

        /// <summary>
        /// Marks the whole label for repaint without painting now. The other Invalidate overloads
        /// narrow it to a region or rectangle, or include children.
        /// </summary>
        public void Invalidate()
        {
            internalObject.Invalidate();
        }

        public void Invalidate(bool invalidateChildren)
        {
            internalObject.Invalidate(invalidateChildren);
        }

        /// <summary>
        /// Runs method on the thread that owns the label's handle, blocks until it finishes, and
        /// returns its return value. args are passed as its parameters.
        /// </summary>
        public object Invoke(Delegate method, object[] args)
        {
            return internalObject.Invoke(method, args);
        }

        #endregion

        #region IControl Members

        /// <summary>
        /// Each public event below is paired with a private WE_ handler that InitEvents attaches to
        /// the native label. The handler raises the event only when it has subscribers and passes
        /// the native sender unchanged, so subscribers get the Label itself as sender, not this
        /// wrapper.
        /// </summary>
        public event EventAutoSizeChanged AutoSizeChanged;

        private void WE_AutoSizeChanged(object sender, EventArgs e)
        {
            if (AutoSizeChanged != null)
                AutoSizeChanged(sender, e);
        }

        public event EventBackgroundImageChanged BackgroundImageChanged;

        private void WE_BackgroundImageChanged(object sender, EventArgs e)
        {
            if (BackgroundImageChanged != null)
                BackgroundImageChanged(sender, e);
        }

        public event EventBackgroundImageLayoutChanged BackgroundImageLayoutChanged;

        private void WE_BackgroundImageLayoutChanged(object sender, EventArgs e)
        {
            if (BackgroundImageLayoutChanged != null)
                BackgroundImageLayoutChanged(sender, e);
        }

        public event EventKeyUp KeyUp;

        /// <summary>
        /// Key up and key down wrap the native arguments. Subscribers receive a ClKeyEventArgs
        /// built around e, and it is built only when KeyUp has subscribers.
        /// </summary>
        private void WE_KeyUp(object sender, KeyEventArgs e)
        {
            if (KeyUp != null)
            {
                ClKeyEventArgs p_e = new ClKeyEventArgs(e);
                KeyUp(sender, p_e);
                e = (KeyEventArgs)p_e.BaseEvent;
            }
        }

        public event EventKeyDown KeyDown;

        private void WE_KeyDown(object sender, KeyEventArgs e)
        {
            if (KeyDown != null)
            {
                ClKeyEventArgs p_e = new ClKeyEventArgs(e);
                KeyDown(sender, p_e);
                e = (KeyEventArgs)p_e.BaseEvent;
            }
        }

        public event EventKeyPress KeyPress;

        /// <summary>
        /// Unlike KeyUp and KeyDown, key presses go out with the native KeyPressEventArgs and no
        /// wrapper.
        /// </summary>
        private void WE_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (KeyPress != null)
                KeyPress(sender, e);
        }

        public event EventTabStopChanged TabStopChanged;

        private void WE_TabStopChanged(object sender, EventArgs e)
        {
            if (TabStopChanged != null)
                TabStopChanged(sender, e);
        }

        public event EventTextAlignChanged TextAlignChanged;

        private void WE_TextAlignChanged(object sender, EventArgs e)
        {
            if (TextAlignChanged != null)
                TextAlignChanged(sender, e);
        }

        public event EventBackColorChanged BackColorChanged;

        private void WE_BackColorChanged(object sender, EventArgs e)
        {
            if (BackColorChanged != null)
                BackColorChanged(sender, e);
        }

        public event EventClientSizeChanged ClientSizeChanged;

        private void WE_ClientSizeChanged(object sender, EventArgs e)
        {
            if (ClientSizeChanged != null)
                ClientSizeChanged(sender, e);
        }

        public event EventCursorChanged CursorChanged;

        private void WE_CursorChanged(object sender, EventArgs e)
        {
            if (CursorChanged != null)
                CursorChanged(sender, e);
        }

        public event EventDockChanged DockChanged;

        private void WE_DockChanged(object sender, EventArgs e)
        {
            if (DockChanged != null)
                DockChanged(sender, e);
        }

        public event EventEnabledChanged EnabledChanged;

        private void WE_EnabledChanged(object sender, EventArgs e)
        {
            if (EnabledChanged != null)
                EnabledChanged(sender, e);
        }

        public event EventFontChanged FontChanged;

        private void WE_FontChanged(object sender, EventArgs e)
        {
            if (FontChanged != null)
                FontChanged(sender, e);
        }

        public event EventForeColorChanged ForeColorChanged;

        private void WE_ForeColorChanged(object sender, EventArgs e)
        {
            if (ForeColorChanged != null)
                ForeColorChanged(sender, e);
        }

        public event EventLocationChanged LocationChanged;

        private void WE_LocationChanged(object sender, EventArgs e)
        {
            if (LocationChanged != null)
                LocationChanged(sender, e);
        }

        public event EventRegionChanged RegionChanged;

        private void WE_RegionChanged(object sender, EventArgs e)
        {
            if (RegionChanged != null)
                RegionChanged(sender, e);
        }

        public event EventRightToLeftChanged RightToLeftChanged;

        private void WE_RightToLeftChanged(object sender, EventArgs e)
        {
            if (RightToLeftChanged != null)
                RightToLeftChanged(sender, e);
        }

        public event EventSizeChanged SizeChanged;

        private void WE_SizeChanged(object sender, EventArgs e)
        {
            if (SizeChanged != null)
                SizeChanged(sender, e);
        }

        public event EventTabIndexChanged TabIndexChanged;

        private void WE_TabIndexChanged(object sender, EventArgs e)
        {
            if (TabIndexChanged != null)
                TabIndexChanged(sender, e);
        }

        public event EventTextChanged TextChanged;

        private void WE_TextChanged(object sender, EventArgs e)
        {
            if (TextChanged != null)
                TextChanged(sender, e);
        }

        public event EventVisibleChanged VisibleChanged;

        private void WE_VisibleChanged(object sender, EventArgs e)
        {
            if (VisibleChanged != null)
                VisibleChanged(sender, e);
        }

        public event EventClick Click;

        private void WE_Click(object sender, EventArgs e)
        {
            if (Click != null)
                Click(sender, e);
        }

        public event EventDragDrop DragDrop;

        /// <summary>
        /// Drag events pass the native DragEventArgs through without a wrapper.
        /// </summary>
        private void WE_DragDrop(object sender, DragEventArgs e)
        {
            if (DragDrop != null)
                DragDrop(sender, e);
        }

        public event EventDragEnter DragEnter;

        private void WE_DragEnter(object sender, DragEventArgs e)
        {
            if (DragEnter != null)
                DragEnter(sender, e);
        }

        public event EventDragOver DragOver;

        private void WE_DragOver(object sender, DragEventArgs e)
        {
            if (DragOver != null)
                DragOver(sender, e);
        }

        public event EventDragLeave DragLeave;

        private void WE_DragLeave(object sender, EventArgs e)
        {
            if (DragLeave != null)
                DragLeave(sender, e);
        }
        
        public event EventPaint Paint;

        /// <summary>
        /// Paint subscribers get a new ClPaintEventArgs around the native arguments, built on each
        /// paint only while Paint has subscribers.
        /// </summary>
        private void WE_Paint(object sender, PaintEventArgs e)
        {
            if (Paint != null)
            {
                ClPaintEventArgs p_e = new ClPaintEventArgs(e);
                Paint(sender, p_e);
                e = (PaintEventArgs)p_e.BaseEvent;
            }
        }

        public event EventDoubleClick DoubleClick;

        private void WE_DoubleClick(object sender, EventArgs e)
        {
            if (DoubleClick != null)
                DoubleClick(sender, e);
        }

        public event EventEnter Enter;

        private void WE_Enter(object sender, EventArgs e)
        {
            if (Enter != null)
                Enter(sender, e);
        }

        public event EventGotFocus GotFocus;

        private void WE_GotFocus(object sender, EventArgs e)
        {
            if (GotFocus != null)
                GotFocus(sender, e);
        }

        public event EventLeave Leave;

        private void WE_Leave(object sender, EventArgs e)
        {
            if (Leave != null)
                Leave(sender, e);
        }

        public event EventLostFocus LostFocus;

        private void WE_LostFocus(object sender, EventArgs e)
        {
            if (LostFocus != null)
                LostFocus(sender, e);
        }

        public event EventMouseClick MouseClick;

        /// <summary>
        /// MouseClick, MouseDoubleClick, MouseDown, MouseMove, MouseUp and MouseWheel each wrap
        /// their MouseEventArgs in a new ClMouseEventArgs. MouseEnter, MouseLeave, MouseHover and
        /// MouseCaptureChanged pass plain EventArgs.
        /// </summary>
        private void WE_MouseClick(object sender, MouseEventArgs e)
        {
            if (MouseClick != null)
            {
                ClMouseEventArgs p_e = new ClMouseEventArgs(e);
                MouseClick(sender, p_e);
                e = (MouseEventArgs)p_e.BaseEvent;
            }
        }

        public event EventMouseDoubleClick MouseDoubleClick;

        private void WE_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (MouseDoubleClick != null)
            {
                ClMouseEventArgs p_e = new ClMouseEventArgs(e);
                MouseDoubleClick(sender, p_e);
                e = (MouseEventArgs)p_e.BaseEvent;
            }
        }

        public event EventMouseCaptureChanged MouseCaptureChanged;

        private void WE_MouseCaptureChanged(object sender, EventArgs e)
        {
            if (MouseCaptureChanged != null)
                MouseCaptureChanged(sender, e);
        }

        public event EventMouseDown MouseDown;

        private void WE_MouseDown(object sender, MouseEventArgs e)
        {
            if (MouseDown != null)
            {
                ClMouseEventArgs p_e = new ClMouseEventArgs(e);
                MouseDown(sender, p_e);
                e = (MouseEventArgs)p_e.BaseEvent;
            }
        }

        public event EventMouseEnter MouseEnter;

        private void WE_MouseEnter(object sender, EventArgs e)
        {
            if (MouseEnter != null)
                MouseEnter(sender, e);
        }

        public event EventMouseLeave MouseLeave;

        private void WE_MouseLeave(object sender, EventArgs e)
        {
            if (MouseLeave != null)
                MouseLeave(sender, e);
        }

        public event EventMouseHover MouseHover;

        private void WE_MouseHover(object sender, EventArgs e)
        {
            if (MouseHover != null)
                MouseHover(sender, e);
        }

        public event EventMouseMove MouseMove;

        /// <summary>
        /// Fires for every pointer movement over the label, so a ClMouseEventArgs is allocated per
        /// move while MouseMove has subscribers.
        /// </summary>
        private void WE_MouseMove(object sender, MouseEventArgs e)
        {
            if (MouseMove != null)
            {
                ClMouseEventArgs p_e = new ClMouseEventArgs(e);
                MouseMove(sender, p_e);
                e = (MouseEventArgs)p_e.BaseEvent;
            }
        }

        public event EventMouseUp MouseUp;

        private void WE_MouseUp(object sender, MouseEventArgs e)
        {
            if (MouseUp != null)
            {
                ClMouseEventArgs p_e = new ClMouseEventArgs(e);
                MouseUp(sender, p_e);
                e = (MouseEventArgs)p_e.BaseEvent;
            }
        }

        public event EventMouseWheel MouseWheel;

        private void WE_MouseWheel(object sender, MouseEventArgs e)
        {
            if (MouseWheel != null)
            {
                ClMouseEventArgs p_e = new ClMouseEventArgs(e);
                MouseWheel(sender, p_e);
                e = (MouseEventArgs)p_e.BaseEvent;
            }
        }

        public event EventMove Move;

        private void WE_Move(object sender, EventArgs e)
        {
            if (Move != null)
                Move(sender, e);
        }

        public event EventResize Resize;

        private void WE_Resize(object sender, EventArgs e)
        {
            if (Resize != null)
                Resize(sender, e);
        }

        public event EventStyleChanged StyleChanged;

        private void WE_StyleChanged(object sender, EventArgs e)
        {
            if (StyleChanged != null)
                StyleChanged(sender, e);
        }

        public event EventSystemColorsChanged SystemColorsChanged;

        private void WE_SystemColorsChanged(object sender, EventArgs e)
        {
            if (SystemColorsChanged != null)
                SystemColorsChanged(sender, e);
        }

        public event EventDisposed Disposed;

        /// <summary>
        /// Raised when the native label is disposed. Like the others, handlers get the native label
        /// as sender.
        /// </summary>
        private void WE_Disposed(object sender, EventArgs e)
        {
            if (Disposed != null)
                Disposed(sender, e);
        }
        /// <summary>
        /// Attaches one WE_ handler to each native event, once per constructor call, and no code in
        /// this class removes them. A second call would attach them again, and each event would
        /// then be re-raised twice. The attached delegates keep this wrapper reachable for as long
        /// as the native label is.
        /// </summary>
        private void InitEvents()
        {
            internalObject.AutoSizeChanged += new EventHandler(WE_AutoSizeChanged);
            internalObject.BackgroundImageChanged += new EventHandler(WE_BackgroundImageChanged);
            internalObject.BackgroundImageLayoutChanged += new EventHandler(WE_BackgroundImageLayoutChanged);
            internalObject.KeyUp += new KeyEventHandler(WE_KeyUp);
            internalObject.KeyDown += new KeyEventHandler(WE_KeyDown);
            internalObject.KeyPress += new KeyPressEventHandler(WE_KeyPress);
            internalObject.TabStopChanged += new EventHandler(WE_TabStopChanged);
            internalObject.TextAlignChanged += new EventHandler(WE_TextAlignChanged);
            internalObject.BackColorChanged += new EventHandler(WE_BackColorChanged);
            internalObject.ClientSizeChanged += new EventHandler(WE_ClientSizeChanged);
            internalObject.CursorChanged += new EventHandler(WE_CursorChanged);
            internalObject.DockChanged += new EventHandler(WE_DockChanged);
            internalObject.EnabledChanged += new EventHandler(WE_EnabledChanged);
            internalObject.FontChanged += new EventHandler(WE_FontChanged);
            internalObject.ForeColorChanged += new EventHandler(WE_ForeColorChanged);
            internalObject.LocationChanged += new EventHandler(WE_LocationChanged);
            internalObject.RegionChanged += new EventHandler(WE_RegionChanged);
            internalObject.RightToLeftChanged += new EventHandler(WE_RightToLeftChanged);
            internalObject.SizeChanged += new EventHandler(WE_SizeChanged);
            internalObject.TabIndexChanged += new EventHandler(WE_TabIndexChanged);
            internalObject.TextChanged += new EventHandler(WE_TextChanged);
            internalObject.VisibleChanged += new EventHandler(WE_VisibleChanged);
            internalObject.Click += new EventHandler(WE_Click);
            internalObject.DragDrop += new DragEventHandler(WE_DragDrop);
            internalObject.DragEnter += new DragEventHandler(WE_DragEnter);
            internalObject.DragOver += new DragEventHandler(WE_DragOver);
            internalObject.DragLeave += new EventHandler(WE_DragLeave);
            internalObject.Paint += new PaintEventHandler(WE_Paint);
            internalObject.DoubleClick += new EventHandler(WE_DoubleClick);
            internalObject.Enter += new EventHandler(WE_Enter);
            internalObject.GotFocus += new EventHandler(WE_GotFocus);
            internalObject.Leave += new EventHandler(WE_Leave);
            internalObject.LostFocus += new EventHandler(WE_LostFocus);
            internalObject.MouseClick += new MouseEventHandler(WE_MouseClick);
            internalObject.MouseDoubleClick += new MouseEventHandler(WE_MouseDoubleClick);
            internalObject.MouseCaptureChanged += new EventHandler(WE_MouseCaptureChanged);
            internalObject.MouseDown += new MouseEventHandler(WE_MouseDown);
            internalObject.MouseEnter += new EventHandler(WE_MouseEnter);
            internalObject.MouseLeave += new EventHandler(WE_MouseLeave);
            internalObject.MouseHover += new EventHandler(WE_MouseHover);
            internalObject.MouseMove += new MouseEventHandler(WE_MouseMove);
            internalObject.MouseUp += new MouseEventHandler(WE_MouseUp);
            internalObject.MouseWheel += new MouseEventHandler(WE_MouseWheel);
            internalObject.Move += new EventHandler(WE_Move);
            internalObject.Resize += new EventHandler(WE_Resize);
            internalObject.StyleChanged += new EventHandler(WE_StyleChanged);
            internalObject.SystemColorsChanged += new EventHandler(WE_SystemColorsChanged);
            internalObject.Disposed += new EventHandler(WE_Disposed);
        }

        public void ResetBindings()
        {
            internalObject.ResetBindings();
        }

        /// <summary>
        /// Repaints only the area of the region. region must be a ClRegion, whose NativeObject is
        /// handed to the native call.
        /// </summary>
        public void Invalidate(IRegion region)
        {
            ClRegion obj = region as ClRegion;
            internalObject.Invalidate(obj.NativeObject);
        }

        public void Invalidate(IRegion region, bool invalidateChildren)
        {
            ClRegion obj = region as ClRegion;
            internalObject.Invalidate(obj.NativeObject, invalidateChildren);
        }

        /// <summary>
        /// Moves the label to the front of its parent's z-order, so it draws above overlapping
        /// siblings.
        /// </summary>
        public void BringToFront()
        {
            internalObject.BringToFront();
        }

        /// <summary>
        /// Creates the native handle and child controls if the label is visible. Unlike reading
        /// Handle, it does nothing for a hidden label.
        /// </summary>
        public void CreateControl()
        {
            internalObject.CreateControl();
        }

        /// <summary>
        /// Renders the label into bitmap within targetBounds. The arguments must be a ClBitmap and
        /// a ClRectangle; otherwise an as-cast gives null and reading NativeObject throws a
        /// NullReferenceException.
        /// </summary>
        public void DrawToBitmap(IBitmap bitmap, IRectangle targetBounds)
        {
            ClBitmap obj = bitmap as ClBitmap;
            ClRectangle obj2 = targetBounds as ClRectangle;
            internalObject.DrawToBitmap(obj.NativeObject, obj2.NativeObject);
        }

        /// <summary>
        /// pt is in the label's client coordinates. The native result is wrapped in a new
        /// ClControl.
        /// </summary>
        public IControl GetChildAtPoint(IPoint pt)
        {
            ClPoint obj = pt as ClPoint;
            return new ClControl(internalObject.GetChildAtPoint(obj.NativeObject));
        }

        /// <summary>
        /// Same effect as setting Visible to false, raising VisibleChanged if the label was shown.
        /// </summary>
        public void Hide()
        {
            internalObject.Hide();
        }

        /// <summary>
        /// Repaints only the given rectangle, in client coordinates. rc must be a ClRectangle.
        /// </summary>
        public void Invalidate(IRectangle rc)
        {
            ClRectangle obj = rc as ClRectangle;
            internalObject.Invalidate(obj.NativeObject);
        }

        public void Invalidate(IRectangle rc, bool invalidateChildren)
        {
            ClRectangle obj = rc as ClRectangle;
            internalObject.Invalidate(obj.NativeObject, invalidateChildren);
        }

        /// <summary>
        /// Same as the two-argument Invoke with no parameters. It blocks until the delegate has run
        /// on the label's thread and returns its result.
        /// </summary>
        public object Invoke(Delegate method)
        {
            return internalObject.Invoke(method);
        }
        
        #endregion
    }
}
