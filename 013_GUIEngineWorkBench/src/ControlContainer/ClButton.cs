/*
 * Wraps a System.Windows.Forms.Button behind the IButton interface, so callers use the engine's
 * own types instead of WinForms ones. Each property and method forwards to the one native button
 * held in internalObject. Enums are converted through the Enum* helper classes, and geometry,
 * image, font, cursor and region values through Cl* wrappers that expose NativeObject. Both
 * constructors store the native button, hand it to the base class's Control member and then call
 * InitEvents. InitEvents attaches one private WE_ handler to each native event, and each handler
 * re-raises the matching public event when it has subscribers. Mouse, key and paint arguments are
 * wrapped in Cl* types; the other arguments pass through unchanged.
 */
using System;
using GUIEngine.WorkBench.ControlEventArgs;
using ClEventArgs = GUIEngine.WorkBench.ControlEventArgs;

namespace GUIEngine.WorkBench.ControlContainer
{
    /// <summary>
    /// Adapter between IButton and a single native button. The members marked override are declared
    /// in ClControlItem; this class implements them by forwarding to the native button, like
    /// everything else here.
    /// </summary>
    public class ClButton : ClControlItem, IButton
    {
        /// <summary>
        /// The native button that every member reads and writes. Only the constructors assign it,
        /// so the handlers attached by InitEvents stay bound to this same instance.
        /// </summary>
        private System.Windows.Forms.Button internalObject;
        
        /// <summary>
        /// Lets other classes in the assembly reach the live native button, the same way the Cl*
        /// wrappers used below expose NativeObject when they are unwrapped. It returns the instance
        /// itself, so changes made through it show up in this wrapper.
        /// </summary>
        internal System.Windows.Forms.Button NativeObject
        {
            get { return internalObject; }
        }

        /// <summary>
        /// Creates a fresh native button with WinForms defaults. Dispose on this wrapper disposes
        /// that button.
        /// </summary>
        public ClButton()
        {
            internalObject = new System.Windows.Forms.Button();
            // Gives the base class the same native instance, so base-class members act on the
            // control this wrapper forwards to.
            this.Control = internalObject;
            // Must come after internalObject is assigned, because InitEvents subscribes to events
            // on it and would throw NullReferenceException on a null field. Without this call,
            // none of the public events below ever fires.
            this.InitEvents();
        }

        public override void InitForPopulation(IPoint location, ISize size)
        {
            
        }

        /// <summary>
        /// Wraps an existing native button instead of creating one. A null obj is not checked, so
        /// InitEvents throws NullReferenceException on its first subscription. Wrapping the same
        /// button twice attaches a second set of handlers, and each wrapper raises only its own
        /// public events.
        /// </summary>
        public ClButton(System.Windows.Forms.Button obj)
        {
            internalObject = obj;
            this.Control = internalObject;
            this.InitEvents();
        }

        #region IButton Members

        /// <summary>
        /// Enum-valued properties like this one convert on every access: I2W_ is applied to the
        /// native value on read and W2I_ to the incoming value on write. The mapping between the
        /// two enums therefore lives in the Enum* classes, not here.
        /// </summary>
        public AutoSizeMode AutoSizeMode
        {
            get
            {
                return EnumAutoSizeMode.I2W_AutoSizeMode(internalObject.AutoSizeMode);
            }
            set
            {
                internalObject.AutoSizeMode = EnumAutoSizeMode.W2I_AutoSizeMode(value);
            }
        }

        /// <summary>
        /// In WinForms, clicking a button whose DialogResult is not None inside a modal form sets
        /// that form's DialogResult and closes it.
        /// </summary>
        public DialogResult DialogResult
        {
            get
            {
                return EnumDialogResult.I2W_DialogResult(internalObject.DialogResult);
            }
            set
            {
                internalObject.DialogResult = EnumDialogResult.W2I_DialogResult(value);
            }
        }

        /// <summary>
        /// Plain bool, int, string and Color properties such as this one pass straight through to
        /// the native button with no conversion.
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
        /// System.Drawing.Color is a struct, so the value is copied in both directions and no
        /// wrapper is involved.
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
        /// Each read builds a new ClImage around the native Image. Two reads therefore give
        /// different wrapper objects, and a wrapper is returned even when no image is set.
        /// </summary>
        public override IImage Image
        {
            get
            {
                return new ClImage(internalObject.Image);
            }
            set
            {
                // Only a ClImage is accepted. Any other IImage implementation, or null, makes the
                // as-cast yield null, and the next line throws NullReferenceException. The same
                // precondition holds for every setter and method below that unwraps an interface
                // argument with as and NativeObject.
                ClImage objClImage = value as ClImage;
                internalObject.Image = objClImage.NativeObject;
            }
        }

        /// <summary>
        /// ImageAlign and TextAlign place the image and the caption independently within the
        /// button, and both go through EnumContentAlignment.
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
        /// ImageIndex and ImageKey both select an entry of ImageList. In WinForms, setting one
        /// clears the other, so whichever was set last decides the image.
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
        /// Follows the same pattern as Image: each read returns a new wrapper, and only a
        /// ClControlItem_ImageList is accepted on write.
        /// </summary>
        public IControlItem_ImageList ImageList
        {
            get
            {
                return new ClControlItem_ImageList(internalObject.ImageList);
            }
            set
            {
                ClControlItem_ImageList objClImageList = value as ClControlItem_ImageList;
                internalObject.ImageList = objClImageList.NativeObject;
            }
        }

        /// <summary>
        /// Overrides the base-class Text to read and write the native caption. A changed value
        /// raises the native TextChanged, which WE_TextChanged forwards.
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
        /// When true, WinForms treats an ampersand in Text as the access-key marker. For example,
        /// "&amp;OK" shows OK with the O underlined, and Alt+O clicks the button.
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

        /// <summary>
        /// True makes WinForms draw text with GDI+, and false with GDI through TextRenderer. This
        /// changes measured text width and so also PreferredSize.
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
        /// When true, the visual-style background is drawn, and WinForms then does not paint
        /// BackColor.
        /// </summary>
        public bool UseVisualStyleBackColor
        {
            get
            {
                return internalObject.UseVisualStyleBackColor;
            }
            set
            {
                internalObject.UseVisualStyleBackColor = value;
            }
        }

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

        public IPoint AutoScrollOffset
        {
            get
            {
                return new ClPoint(internalObject.AutoScrollOffset);
            }
            set
            {
                ClPoint objClPoint = value as ClPoint;
                internalObject.AutoScrollOffset = objClPoint.NativeObject;
            }
        }

        /// <summary>
        /// Follows the same wrap-on-read and ClImage-only-on-write rule as Image.
        /// </summary>
        public IImage BackgroundImage
        {
            get
            {
                return new ClImage(internalObject.BackgroundImage);
            }
            set
            {
                ClImage objClImage = value as ClImage;
                internalObject.BackgroundImage = objClImage.NativeObject;
            }
        }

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
        /// Read-only because WinForms derives it as Top + Height. For example, Top 10 and Height 23
        /// give Bottom 33. Change Top or Height instead.
        /// </summary>
        public int Bottom
        {
            get
            {
                return internalObject.Bottom;
            }
        }

        /// <summary>
        /// Moves and resizes in one assignment, so LocationChanged and SizeChanged can both be
        /// forwarded from a single write.
        /// </summary>
        public IRectangle Bounds
        {
            get
            {
                return new ClRectangle(internalObject.Bounds);
            }
            set
            {
                ClRectangle objClRectangle = value as ClRectangle;
                internalObject.Bounds = objClRectangle.NativeObject;
            }
        }

        /// <summary>
        /// CanFocus and CanSelect are computed by WinForms from visibility and enabled state, so
        /// they have no setters here.
        /// </summary>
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
        /// Setting true routes mouse input to the button until capture is released. A change raises
        /// MouseCaptureChanged, which WE_MouseCaptureChanged forwards.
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

        /// <summary>
        /// Controls whether the previously focused control is validated when this button receives
        /// focus. A Cancel button set to false can be clicked without triggering validation
        /// elsewhere.
        /// </summary>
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
        /// The returned ClRectangle holds a copy of the native struct. Changing it does not resize
        /// the button; set ClientSize or Bounds for that.
        /// </summary>
        public IRectangle ClientRectangle
        {
            get
            {
                return new ClRectangle(internalObject.ClientRectangle);
            }
        }

        public ISize ClientSize
        {
            get
            {
                return new ClSize(internalObject.ClientSize);
            }
            set
            {
                ClSize objClSize = value as ClSize;
                internalObject.ClientSize = objClSize.NativeObject;
            }
        }

        /// <summary>
        /// WinForms reads CompanyName, ProductName and ProductVersion from the assembly that holds
        /// the native button's type, not from this wrapper's assembly.
        /// </summary>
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
        /// Each read returns a new ClControlCollection over the native child collection.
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

        public ICursor Cursor
        {
            get
            {
                return new ClCursor(internalObject.Cursor);
            }
            set
            {
                ClCursor objClCursor = value as ClCursor;
                internalObject.Cursor = objClCursor.NativeObject;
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
        /// True only while the native Dispose is running. IsDisposed becomes true after it
        /// finishes.
        /// </summary>
        public bool Disposing
        {
            get
            {
                return internalObject.Disposing;
            }
        }

        /// <summary>
        /// In WinForms, when Dock is not None it governs layout in the parent, and Anchor has no
        /// effect.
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

        /// <summary>
        /// Disabling the button stops it from raising Click and makes CanFocus false. The change
        /// raises EnabledChanged.
        /// </summary>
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

        public IFont Font
        {
            get
            {
                return new ClFont(internalObject.Font);
            }
            set
            {
                ClFont objClFont = value as ClFont;
                internalObject.Font = objClFont.NativeObject;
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
        /// Reading Handle makes WinForms create the window handle if it does not exist yet.
        /// IsHandleCreated and Created can therefore change as a side effect of this getter.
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
        /// True when the caller runs on a thread other than the one that created the handle. Pair
        /// it with Invoke below to run code on the UI thread.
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

        /// <summary>
        /// Writing Left moves the button horizontally only. Width is unchanged, so Right shifts by
        /// the same amount.
        /// </summary>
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
        /// Returns a new ClPoint on each read. The setter needs a ClPoint and raises
        /// LocationChanged and Move when the position changes.
        /// </summary>
        public override IPoint Location
        {
            get
            {
                return new ClPoint(internalObject.Location);
            }
            set
            {
                ClPoint objClPoint = value as ClPoint;
                internalObject.Location = objClPoint.NativeObject;
            }
        }

        /// <summary>
        /// WinForms clamps Size to MaximumSize and MinimumSize, and a zero component means no
        /// limit. For example, with MaximumSize 100 by 0, asking for width 150 gives 100 while
        /// height stays free.
        /// </summary>
        public ISize MaximumSize
        {
            get
            {
                return new ClSize(internalObject.MaximumSize);
            }
            set
            {
                ClSize objClSize = value as ClSize;
                internalObject.MaximumSize = objClSize.NativeObject;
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
                ClSize objClSize = value as ClSize;
                internalObject.MinimumSize = objClSize.NativeObject;
            }
        }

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
        /// Each read wraps the native parent in a new ClControl, whatever the parent's real kind
        /// is. The setter needs a ClControl whose NativeObject is a System.Windows.Forms.Control;
        /// anything else fails the cast with InvalidCastException. Setting Parent adds the button
        /// to that parent's Controls and raises ParentChanged.
        /// </summary>
        public IControl Parent
        {
            get
            {
                return new ClControl(internalObject.Parent);
            }
            set
            {
                ClControl objClControl = value as ClControl;
                internalObject.Parent = (System.Windows.Forms.Control)objClControl.NativeObject;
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

        public IRegion Region
        {
            get
            {
                return new ClRegion(internalObject.Region);
            }
            set
            {
                ClRegion objClRegion = value as ClRegion;
                internalObject.Region = objClRegion.NativeObject;
            }
        }

        /// <summary>
        /// Derived like Bottom as Left + Width. For example, Left 12 and Width 75 give Right 87,
        /// and there is no setter.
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
        /// Passes the ISite through as is, without any engine wrapper.
        /// </summary>
        public System.ComponentModel.ISite Site
        {
            get
            {
                return internalObject.Site;
            }
            set
            {
                internalObject.Site = value;
            }
        }

        /// <summary>
        /// Writing a new ClSize resizes the native button, and WinForms then raises Resize and
        /// SizeChanged, which are both forwarded.
        /// </summary>
        public override ISize Size
        {
            get
            {
                return new ClSize(internalObject.Size);
            }
            set
            {
                ClSize objClSize = value as ClSize;
                internalObject.Size = objClSize.NativeObject;
            }
        }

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

        /// <summary>
        /// Stored on the native control, so a second wrapper over the same button sees the same
        /// Tag.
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
        /// Show and Hide below act on the same native Visible value.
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
        /// The size WinForms computes to fit the content, returned as a new ClSize on each read.
        /// </summary>
        public ISize PreferredSize
        {
            get { return new ClSize(internalObject.PreferredSize); }
        }

        /// <summary>
        /// Tells the native button whether it is the form's default button, which in WinForms
        /// changes how it is drawn.
        /// </summary>
        public void NotifyDefault(bool value)
        {
            internalObject.NotifyDefault(value);
        }

        /// <summary>
        /// Raises the native Click when the button can be selected, and that Click reaches this
        /// wrapper's subscribers through WE_Click. MouseClick is not raised, because no mouse input
        /// is involved.
        /// </summary>
        public void PerformClick()
        {
            internalObject.PerformClick();
        }

        /// <summary>
        /// Describes the native button, including its current Text, rather than the wrapper.
        /// </summary>
        public override string ToString()
        {
            return internalObject.ToString();
        }

        /// <summary>
        /// Asks WinForms for the size that fits the content within proposedSize. The argument must
        /// be a ClSize.
        /// </summary>
        public ISize GetPreferredSize(ISize proposedSize)
        {
            ClSize objClSize_proposedSize = proposedSize as ClSize;
            return new ClSize(internalObject.GetPreferredSize(objClSize_proposedSize.NativeObject));
        }

        public void ResetImeMode()
        {
            internalObject.ResetImeMode();
        }

        public IPoint PointToClient(IPoint p)
        {
            ClPoint objClPoint_p = p as ClPoint;
            return new ClPoint(internalObject.PointToClient(objClPoint_p.NativeObject));
        }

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
        /// Refresh invalidates the button and its children and repaints at once. Invalidate only
        /// marks areas for a later Paint, and Update paints areas that are already pending.
        /// </summary>
        public void Refresh()
        {
            internalObject.Refresh();
        }

        public void ResetText()
        {
            internalObject.ResetText();
        }

        /// <summary>
        /// Each ResumeLayout must pair with a SuspendLayout. WinForms keeps a count, and layout
        /// resumes only when every suspend has been matched; this overload also performs any
        /// pending layout.
        /// </summary>
        public void ResumeLayout()
        {
            internalObject.ResumeLayout();
        }

        public void ResumeLayout(bool performLayout)
        {
            internalObject.ResumeLayout(performLayout);
        }

        /// <summary>
        /// Sets position and size in one native call. For example, SetBounds(10, 20, 75, 23) puts
        /// the top-left at (10, 20), which makes Right 85 and Bottom 43.
        /// </summary>
        public void SetBounds(int x, int y, int width, int height)
        {
            internalObject.SetBounds(x, y, width, height);
        }

        public void SuspendLayout()
        {
            internalObject.SuspendLayout();
        }

        public void PerformLayout()
        {
            internalObject.PerformLayout();
        }

        /// <summary>
        /// affectedControl must be a ClControl whose NativeObject is a WinForms Control, because it
        /// is unwrapped and cast like the Parent setter.
        /// </summary>
        public void PerformLayout(IControl affectedControl, string affectedProperty)
        {
            ClControl objClControl_affectedControl = affectedControl as ClControl;
            internalObject.PerformLayout((System.Windows.Forms.Control)objClControl_affectedControl.NativeObject, affectedProperty);
        }

        /// <summary>
        /// Adds the client area's screen position to the point. If the client top-left is at screen
        /// (300, 200), client point (5, 5) maps to (305, 205); PointToClient does the reverse.
        /// </summary>
        public IPoint PointToScreen(IPoint p)
        {
            ClPoint objClPoint_p = p as ClPoint;
            return new ClPoint(internalObject.PointToScreen(objClPoint_p.NativeObject));
        }

        /// <summary>
        /// The rectangle variants convert the same way as the point variants, applied to the
        /// rectangle's location while its size is unchanged.
        /// </summary>
        public IRectangle RectangleToClient(IRectangle r)
        {
            ClRectangle objClRectangle_r = r as ClRectangle;
            return new ClRectangle(internalObject.RectangleToClient(objClRectangle_r.NativeObject));
        }

        public IRectangle RectangleToScreen(IRectangle r)
        {
            ClRectangle objClRectangle_r = r as ClRectangle;
            return new ClRectangle(internalObject.RectangleToScreen(objClRectangle_r.NativeObject));
        }

        /// <summary>
        /// Applies one factor to both axes by building SizeF(ratio, ratio), so Scale(2f) and
        /// Scale(2f, 2f) have the same effect. WinForms scales location, size and children.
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
        /// factor must be a ClSizeF.
        /// </summary>
        public void Scale(ISizeF factor)
        {
            ClSizeF objClSizeF_factor = factor as ClSizeF;
            internalObject.Scale(objClSizeF_factor.NativeObject);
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
        /// Each call wraps a new native Graphics in a new Surface. Anything drawn on it is not kept
        /// once the next Paint redraws the button.
        /// </summary>
        public ISurface CreateGraphics()
        {
            return new Surface(internalObject.CreateGraphics());
        }

        /// <summary>
        /// Returns whether WinForms gave the button input focus. It is false when the button cannot
        /// take focus, for example when it is disabled or hidden.
        /// </summary>
        public override bool Focus()
        {
            return internalObject.Focus();
        }

        public void Invalidate()
        {
            internalObject.Invalidate();
        }

        public void Invalidate(bool invalidateChildren)
        {
            internalObject.Invalidate(invalidateChildren);
        }

        public void BringToFront()
        {
            internalObject.BringToFront();
        }

        public void CreateControl()
        {
            internalObject.CreateControl();
        }

        /// <summary>
        /// Renders the button into the bitmap at targetBounds. The two arguments must be the
        /// concrete ClBitmap and ClRectangle wrappers.
        /// </summary>
        public void DrawToBitmap(IBitmap bitmap, IRectangle targetBounds)
        {
            ClBitmap objClBitmap_bitmap = bitmap as ClBitmap;

            ClRectangle objClRectangle_targetBounds = targetBounds as ClRectangle;

            internalObject.DrawToBitmap(objClBitmap_bitmap.NativeObject, objClRectangle_targetBounds.NativeObject);
        }

        /// <summary>
        /// pt is in this button's client coordinates. The result is a new ClControl even when no
        /// child is at that point, so it is never null.
        /// </summary>
        public IControl GetChildAtPoint(IPoint pt)
        {
            ClPoint objClPoint_pt = pt as ClPoint;
            return new ClControl(internalObject.GetChildAtPoint(objClPoint_pt.NativeObject));
        }

        public void Hide()
        {
            internalObject.Hide();
        }

        /// <summary>
        /// The region and rectangle overloads mark only that area for repaint. Passing
        /// invalidateChildren as true also marks child controls.
        /// </summary>
        public void Invalidate(IRegion region)
        {
            ClRegion objClRegion_region = region as ClRegion;
            internalObject.Invalidate(objClRegion_region.NativeObject);
        }

        public void Invalidate(IRegion region, bool invalidateChildren)
        {
            ClRegion objClRegion_region = region as ClRegion;
            internalObject.Invalidate(objClRegion_region.NativeObject, invalidateChildren);
        }

        public void Invalidate(IRectangle rc)
        {
            ClRectangle objClRectangle_rc = rc as ClRectangle;
            internalObject.Invalidate(objClRectangle_rc.NativeObject);
        }

        public void Invalidate(IRectangle rc, bool invalidateChildren)
        {
            ClRectangle objClRectangle_rc = rc as ClRectangle;
            internalObject.Invalidate(objClRectangle_rc.NativeObject, invalidateChildren);
        }

        /// <summary>
        /// Runs method on the thread that owns the handle, blocks until it finishes, and returns
        /// its return value. No arguments are passed to it.
        /// </summary>
        public object Invoke(Delegate method)
        {
            return internalObject.Invoke(method);
        }

        public void ResetBindings()
        {
            internalObject.ResetBindings();
        }

        /// <summary>
        /// Disposes the native button, which raises its Disposed event and so this wrapper's
        /// Disposed through WE_Disposed. After that, IsDisposed is true, and members that need the
        /// handle throw ObjectDisposedException.
        /// </summary>
        public void Dispose()
        {
            internalObject.Dispose();
        }

        #endregion

        #region IButton Events Members

        #region DoubleClick

        /// <summary>
        /// Every public event is raised only by the private WE_ handler beside it, which InitEvents
        /// attaches to the native event of the same name. The sender passed on is the native
        /// button, not this wrapper. A WinForms Button does not raise DoubleClick or
        /// MouseDoubleClick by default.
        /// </summary>
        public event EventDoubleClick DoubleClick;

        /// <summary>
        /// The null test skips the call when there are no subscribers. The native EventArgs are
        /// passed through as they are.
        /// </summary>
        private void WE_DoubleClick(object sender, System.EventArgs e)
        {
            if (DoubleClick != null)
            {
                DoubleClick(sender, e);
            }
        }

        #endregion

        #region MouseDoubleClick

        public event EventMouseDoubleClick MouseDoubleClick;

        private void WE_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (MouseDoubleClick != null)
            {
                // The native MouseEventArgs is wrapped in a new ClMouseEventArgs only when someone
                // is subscribed, so unobserved mouse events allocate nothing.
                ClMouseEventArgs e1 = new ClMouseEventArgs(e);
                MouseDoubleClick(sender, e1);
                e = (System.Windows.Forms.MouseEventArgs)e1.BaseEvent;
            }
        }

        #endregion

        #region AutoSizeChanged

        public event EventAutoSizeChanged AutoSizeChanged;

        private void WE_AutoSizeChanged(object sender, System.EventArgs e)
        {
            if (AutoSizeChanged != null)
            {
                AutoSizeChanged(sender, e);
            }
        }

        #endregion

        #region BackColorChanged

        public event EventBackColorChanged BackColorChanged;

        private void WE_BackColorChanged(object sender, System.EventArgs e)
        {
            if (BackColorChanged != null)
            {
                BackColorChanged(sender, e);
            }
        }

        #endregion

        #region BackgroundImageChanged

        public event EventBackgroundImageChanged BackgroundImageChanged;

        private void WE_BackgroundImageChanged(object sender, System.EventArgs e)
        {
            if (BackgroundImageChanged != null)
            {
                BackgroundImageChanged(sender, e);
            }
        }

        #endregion

        #region BackgroundImageLayoutChanged

        public event EventBackgroundImageLayoutChanged BackgroundImageLayoutChanged;

        private void WE_BackgroundImageLayoutChanged(object sender, System.EventArgs e)
        {
            if (BackgroundImageLayoutChanged != null)
            {
                BackgroundImageLayoutChanged(sender, e);
            }
        }

        #endregion

        #region ClientSizeChanged

        public event EventClientSizeChanged ClientSizeChanged;

        private void WE_ClientSizeChanged(object sender, System.EventArgs e)
        {
            if (ClientSizeChanged != null)
            {
                ClientSizeChanged(sender, e);
            }
        }

        #endregion

        #region CursorChanged

        public event EventCursorChanged CursorChanged;

        private void WE_CursorChanged(object sender, System.EventArgs e)
        {
            if (CursorChanged != null)
            {
                CursorChanged(sender, e);
            }
        }

        #endregion

        #region DockChanged

        public event EventDockChanged DockChanged;

        private void WE_DockChanged(object sender, System.EventArgs e)
        {
            if (DockChanged != null)
            {
                DockChanged(sender, e);
            }
        }

        #endregion

        #region EnabledChanged

        public event EventEnabledChanged EnabledChanged;

        private void WE_EnabledChanged(object sender, System.EventArgs e)
        {
            if (EnabledChanged != null)
            {
                EnabledChanged(sender, e);
            }
        }

        #endregion

        #region FontChanged

        public event EventFontChanged FontChanged;

        private void WE_FontChanged(object sender, System.EventArgs e)
        {
            if (FontChanged != null)
            {
                FontChanged(sender, e);
            }
        }

        #endregion

        #region ForeColorChanged

        public event EventForeColorChanged ForeColorChanged;

        private void WE_ForeColorChanged(object sender, System.EventArgs e)
        {
            if (ForeColorChanged != null)
            {
                ForeColorChanged(sender, e);
            }
        }

        #endregion

        #region LocationChanged

        /// <summary>
        /// Raised after Location, Left, Top, Bounds or SetBounds moves the button.
        /// </summary>
        public event EventLocationChanged LocationChanged;

        private void WE_LocationChanged(object sender, System.EventArgs e)
        {
            if (LocationChanged != null)
            {
                LocationChanged(sender, e);
            }
        }

        #endregion

        #region RegionChanged

        public event EventRegionChanged RegionChanged;

        private void WE_RegionChanged(object sender, System.EventArgs e)
        {
            if (RegionChanged != null)
            {
                RegionChanged(sender, e);
            }
        }

        #endregion

        #region RightToLeftChanged

        public event EventRightToLeftChanged RightToLeftChanged;

        private void WE_RightToLeftChanged(object sender, System.EventArgs e)
        {
            if (RightToLeftChanged != null)
            {
                RightToLeftChanged(sender, e);
            }
        }

        #endregion

        #region SizeChanged

        /// <summary>
        /// Raised after Size, Width, Height, ClientSize, Bounds or SetBounds changes the size.
        /// </summary>
        public event EventSizeChanged SizeChanged;

        private void WE_SizeChanged(object sender, System.EventArgs e)
        {
            if (SizeChanged != null)
            {
                SizeChanged(sender, e);
            }
        }

        #endregion

        #region TabIndexChanged

        public event EventTabIndexChanged TabIndexChanged;

        private void WE_TabIndexChanged(object sender, System.EventArgs e)
        {
            if (TabIndexChanged != null)
            {
                TabIndexChanged(sender, e);
            }
        }

        #endregion

        #region TabStopChanged

        public event EventTabStopChanged TabStopChanged;

        private void WE_TabStopChanged(object sender, System.EventArgs e)
        {
            if (TabStopChanged != null)
            {
                TabStopChanged(sender, e);
            }
        }

        #endregion

        #region TextChanged

        public event EventTextChanged TextChanged;

        private void WE_TextChanged(object sender, System.EventArgs e)
        {
            if (TextChanged != null)
            {
                TextChanged(sender, e);
            }
        }

        #endregion

        #region VisibleChanged

        public event EventVisibleChanged VisibleChanged;

        private void WE_VisibleChanged(object sender, System.EventArgs e)
        {
            if (VisibleChanged != null)
            {
                VisibleChanged(sender, e);
            }
        }

        #endregion

        #region Click

        /// <summary>
        /// Raised for a mouse click, for Space or Enter while the button has focus, and for
        /// PerformClick. Subscribe to MouseClick instead to get the mouse button and position.
        /// </summary>
        public event EventClick Click;

        private void WE_Click(object sender, System.EventArgs e)
        {
            if (Click != null)
            {
                Click(sender, e);
            }
        }

        #endregion

        #region DragDrop

        /// <summary>
        /// Drag handlers pass the native DragEventArgs through unwrapped, so subscribers set Effect
        /// on the WinForms object directly. These events fire only when AllowDrop is true.
        /// </summary>
        public event EventDragDrop DragDrop;

        private void WE_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
            if (DragDrop != null)
            {
                DragDrop(sender, e);
            }
        }

        #endregion

        #region DragEnter

        public event EventDragEnter DragEnter;

        private void WE_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
        {
            if (DragEnter != null)
            {
                DragEnter(sender, e);
            }
        }

        #endregion

        #region DragOver

        public event EventDragOver DragOver;

        private void WE_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
        {
            if (DragOver != null)
            {
                DragOver(sender, e);
            }
        }

        #endregion

        #region DragLeave

        public event EventDragLeave DragLeave;

        private void WE_DragLeave(object sender, System.EventArgs e)
        {
            if (DragLeave != null)
            {
                DragLeave(sender, e);
            }
        }

        #endregion

        #region Paint

        public event EventPaint Paint;

        private void WE_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            if (Paint != null)
            {
                // Subscribers receive a ClPaintEventArgs around the native args. The native
                // Graphics inside it is valid only during this handler call.
                ClPaintEventArgs e1 = new ClPaintEventArgs(e);
                Paint(sender, e1);
                e = (System.Windows.Forms.PaintEventArgs)e1.BaseEvent;
            }
        }

        #endregion

        #region Enter

        /// <summary>
        /// When focus moves by keyboard, WinForms raises Enter, GotFocus, Leave, then validation,
        /// and finally LostFocus.
        /// </summary>
        public event EventEnter Enter;

        private void WE_Enter(object sender, System.EventArgs e)
        {
            if (Enter != null)
            {
                Enter(sender, e);
            }
        }

        #endregion

        #region GotFocus

        public event EventGotFocus GotFocus;

        private void WE_GotFocus(object sender, System.EventArgs e)
        {
            if (GotFocus != null)
            {
                GotFocus(sender, e);
            }
        }

        #endregion

        #region KeyDown

        public event EventKeyDown KeyDown;

        private void WE_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (KeyDown != null)
            {
                // KeyDown and KeyUp wrap their arguments in ClKeyEventArgs, while KeyPress below
                // passes the native KeyPressEventArgs through.
                ClKeyEventArgs e1 = new ClKeyEventArgs(e);
                KeyDown(sender, e1);
                e = (System.Windows.Forms.KeyEventArgs)e1.BaseEvent;
            }
        }

        #endregion

        #region KeyPress

        public event EventKeyPress KeyPress;

        private void WE_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            if (KeyPress != null)
            {
                KeyPress(sender, e);
            }
        }

        #endregion

        #region KeyUp

        public event EventKeyUp KeyUp;

        private void WE_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (KeyUp != null)
            {
                ClKeyEventArgs e1 = new ClKeyEventArgs(e);
                KeyUp(sender, e1);
                e = (System.Windows.Forms.KeyEventArgs)e1.BaseEvent;
            }
        }

        #endregion

        #region Leave

        public event EventLeave Leave;

        private void WE_Leave(object sender, System.EventArgs e)
        {
            if (Leave != null)
            {
                Leave(sender, e);
            }
        }

        #endregion

        #region LostFocus

        public event EventLostFocus LostFocus;

        private void WE_LostFocus(object sender, System.EventArgs e)
        {
            if (LostFocus != null)
            {
                LostFocus(sender, e);
            }
        }

        #endregion

        #region MouseClick

        public event EventMouseClick MouseClick;

        private void WE_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (MouseClick != null)
            {
                ClMouseEventArgs e1 = new ClMouseEventArgs(e);
                MouseClick(sender, e1);
                e = (System.Windows.Forms.MouseEventArgs)e1.BaseEvent;
            }
        }

        #endregion

        #region MouseCaptureChanged

        public event EventMouseCaptureChanged MouseCaptureChanged;

        private void WE_MouseCaptureChanged(object sender, System.EventArgs e)
        {
            if (MouseCaptureChanged != null)
            {
                MouseCaptureChanged(sender, e);
            }
        }

        #endregion

        #region MouseDown

        public event EventMouseDown MouseDown;

        private void WE_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (MouseDown != null)
            {
                ClMouseEventArgs e1 = new ClMouseEventArgs(e);
                MouseDown(sender, e1);
                e = (System.Windows.Forms.MouseEventArgs)e1.BaseEvent;
            }
        }

        #endregion

        #region MouseEnter

        public event EventMouseEnter MouseEnter;

        private void WE_MouseEnter(object sender, System.EventArgs e)
        {
            if (MouseEnter != null)
            {
                MouseEnter(sender, e);
            }
        }

        #endregion

        #region MouseLeave

        public event EventMouseLeave MouseLeave;

        private void WE_MouseLeave(object sender, System.EventArgs e)
        {
            if (MouseLeave != null)
            {
                MouseLeave(sender, e);
            }
        }

        #endregion

        #region MouseHover

        /// <summary>
        /// Fires once per entry, after the pointer has rested over the button for the system hover
        /// time.
        /// </summary>
        public event EventMouseHover MouseHover;

        private void WE_MouseHover(object sender, System.EventArgs e)
        {
            if (MouseHover != null)
            {
                MouseHover(sender, e);
            }
        }

        #endregion

        #region MouseMove

        public event EventMouseMove MouseMove;

        private void WE_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (MouseMove != null)
            {
                ClMouseEventArgs e1 = new ClMouseEventArgs(e);
                MouseMove(sender, e1);
                e = (System.Windows.Forms.MouseEventArgs)e1.BaseEvent;
            }
        }

        #endregion

        #region MouseUp

        public event EventMouseUp MouseUp;

        private void WE_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (MouseUp != null)
            {
                ClMouseEventArgs e1 = new ClMouseEventArgs(e);
                MouseUp(sender, e1);
                e = (System.Windows.Forms.MouseEventArgs)e1.BaseEvent;
            }
        }

        #endregion

        #region MouseWheel

        /// <summary>
        /// The wheel amount arrives in the native Delta, which is 120 per detent on a standard
        /// wheel, and it reaches the button only when it has focus.
        /// </summary>
        public event EventMouseWheel MouseWheel;

        private void WE_MouseWheel(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (MouseWheel != null)
            {
                ClMouseEventArgs e1 = new ClMouseEventArgs(e);
                MouseWheel(sender, e1);
                e = (System.Windows.Forms.MouseEventArgs)e1.BaseEvent;
            }
        }

        #endregion

        #region Move

        /// <summary>
        /// Move accompanies LocationChanged, and Resize accompanies SizeChanged. A subscriber to
        /// both events of a pair sees each change twice.
        /// </summary>
        public event EventMove Move;

        private void WE_Move(object sender, System.EventArgs e)
        {
            if (Move != null)
            {
                Move(sender, e);
            }
        }

        #endregion

        #region Resize

        public event EventResize Resize;

        private void WE_Resize(object sender, System.EventArgs e)
        {
            if (Resize != null)
            {
                Resize(sender, e);
            }
        }

        #endregion

        #region StyleChanged

        public event EventStyleChanged StyleChanged;

        private void WE_StyleChanged(object sender, System.EventArgs e)
        {
            if (StyleChanged != null)
            {
                StyleChanged(sender, e);
            }
        }

        #endregion

        #region SystemColorsChanged

        public event EventSystemColorsChanged SystemColorsChanged;

        private void WE_SystemColorsChanged(object sender, System.EventArgs e)
        {
            if (SystemColorsChanged != null)
            {
                SystemColorsChanged(sender, e);
            }
        }

        #endregion

        #region Validated

        /// <summary>
        /// Fires after the button passes validation when focus leaves it.
        /// </summary>
        public event EventValidated Validated;

        private void WE_Validated(object sender, System.EventArgs e)
        {
            if (Validated != null)
            {
                Validated(sender, e);
            }
        }

        #endregion

        #region ParentChanged

        public event EventParentChanged ParentChanged;

        private void WE_ParentChanged(object sender, System.EventArgs e)
        {
            if (ParentChanged != null)
            {
                ParentChanged(sender, e);
            }
        }

        #endregion

        #region Disposed

        /// <summary>
        /// Raised once when the native button is disposed, including through this wrapper's
        /// Dispose.
        /// </summary>
        public event EventDisposed Disposed;

        private void WE_Disposed(object sender, System.EventArgs e)
        {
            if (Disposed != null)
            {
                Disposed(sender, e);
            }
        }

        #endregion

        /// <summary>
        /// Called once from each constructor. To forward another native event, add a public event,
        /// its WE_ handler and one subscription line here; an event not subscribed here never
        /// fires. The subscriptions last as long as the native button, which keeps a reference to
        /// this wrapper through them.
        /// </summary>
        private void InitEvents()
        {
            internalObject.DoubleClick += new System.EventHandler(WE_DoubleClick);
            internalObject.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(WE_MouseDoubleClick);
            internalObject.AutoSizeChanged +=new System.EventHandler(WE_AutoSizeChanged);
            internalObject.BackColorChanged +=new System.EventHandler(WE_BackColorChanged);
            internalObject.BackgroundImageChanged +=new System.EventHandler(WE_BackgroundImageChanged);
            internalObject.BackgroundImageLayoutChanged +=new System.EventHandler(WE_BackgroundImageLayoutChanged);
            internalObject.ClientSizeChanged +=new System.EventHandler(WE_ClientSizeChanged);
            internalObject.CursorChanged +=new System.EventHandler(WE_CursorChanged);
            internalObject.DockChanged +=new System.EventHandler(WE_DockChanged);
            internalObject.EnabledChanged +=new System.EventHandler(WE_EnabledChanged);
            internalObject.FontChanged +=new System.EventHandler(WE_FontChanged);
            internalObject.ForeColorChanged +=new System.EventHandler(WE_ForeColorChanged);
            internalObject.LocationChanged +=new System.EventHandler(WE_LocationChanged);
            internalObject.RegionChanged +=new System.EventHandler(WE_RegionChanged);
            internalObject.RightToLeftChanged +=new System.EventHandler(WE_RightToLeftChanged);
            internalObject.SizeChanged +=new System.EventHandler(WE_SizeChanged);
            internalObject.TabIndexChanged +=new System.EventHandler(WE_TabIndexChanged);
            internalObject.TabStopChanged +=new System.EventHandler(WE_TabStopChanged);
            internalObject.TextChanged +=new System.EventHandler(WE_TextChanged);
            internalObject.VisibleChanged +=new System.EventHandler(WE_VisibleChanged);
            internalObject.Click +=new System.EventHandler(WE_Click);
            internalObject.DragDrop +=new System.Windows.Forms.DragEventHandler(WE_DragDrop);
            internalObject.DragEnter +=new System.Windows.Forms.DragEventHandler(WE_DragEnter);
            internalObject.DragOver +=new System.Windows.Forms.DragEventHandler(WE_DragOver);
            internalObject.DragLeave +=new System.EventHandler(WE_DragLeave);
            internalObject.Paint +=new System.Windows.Forms.PaintEventHandler(WE_Paint);
            internalObject.Enter +=new System.EventHandler(WE_Enter);
            internalObject.GotFocus +=new System.EventHandler(WE_GotFocus);
            internalObject.KeyDown +=new System.Windows.Forms.KeyEventHandler(WE_KeyDown);
            internalObject.KeyPress +=new System.Windows.Forms.KeyPressEventHandler(WE_KeyPress);
            internalObject.KeyUp +=new System.Windows.Forms.KeyEventHandler(WE_KeyUp);
            internalObject.Leave +=new System.EventHandler(WE_Leave);
            internalObject.LostFocus +=new System.EventHandler(WE_LostFocus);
            internalObject.MouseClick +=new System.Windows.Forms.MouseEventHandler(WE_MouseClick);
            internalObject.MouseCaptureChanged +=new System.EventHandler(WE_MouseCaptureChanged);
            internalObject.MouseDown +=new System.Windows.Forms.MouseEventHandler(WE_MouseDown);
            internalObject.MouseEnter +=new System.EventHandler(WE_MouseEnter);
            internalObject.MouseLeave +=new System.EventHandler(WE_MouseLeave);
            internalObject.MouseHover +=new System.EventHandler(WE_MouseHover);
            internalObject.MouseMove +=new System.Windows.Forms.MouseEventHandler(WE_MouseMove);
            internalObject.MouseUp +=new System.Windows.Forms.MouseEventHandler(WE_MouseUp);
            internalObject.MouseWheel +=new System.Windows.Forms.MouseEventHandler(WE_MouseWheel);
            internalObject.Move +=new System.EventHandler(WE_Move);
            internalObject.Resize +=new System.EventHandler(WE_Resize);
            internalObject.StyleChanged +=new System.EventHandler(WE_StyleChanged);
            internalObject.SystemColorsChanged +=new System.EventHandler(WE_SystemColorsChanged);
            internalObject.Validated +=new System.EventHandler(WE_Validated);
            internalObject.ParentChanged +=new System.EventHandler(WE_ParentChanged);
            internalObject.Disposed +=new System.EventHandler(WE_Disposed);
        }

        #endregion
    }
}
