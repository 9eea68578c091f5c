/*
 * Wraps a Windows Forms GroupBox behind the library's IGroupBox interface, so callers work with
 * library types and not Windows Forms ones. Getters read the native control and return either a
 * new Cl wrapper around the result or an enum converted through the matching Enum helper class.
 * Setters and methods do the reverse: they cast incoming interface values to their Cl wrapper
 * types and pass that wrapper's NativeObject to the control. Events run the other way. Each
 * constructor calls InitEvents, which hooks a private WE_ forwarder onto each native event, and
 * each forwarder relays to the delegates callers attached through the matching public event. Those
 * delegates are kept in private fields that are updated with a compare-and-swap loop.
 */
using System;

using GUIEngine.WorkBench.ControlEventArgs;

namespace GUIEngine.WorkBench.ControlContainer
{
  /// <summary>
  /// The overrides of Text, Location, Name, Size, Visible, Focus and ToString send those base-type
  /// members straight to the native GroupBox. Every other member in the IGroupBox region also reads
  /// or writes internalObject and keeps no separate copy of the value.
  /// </summary>
  public class ClGroupBox : ClControlItem, GUIEngine.WorkBench.ControlContainer.IGroupBox
	{
    /// <summary>
    /// The wrapped native control. Only the two constructors assign it, and every property, method
    /// and event forwarder below goes through it.
    /// </summary>
    System.Windows.Forms.GroupBox internalObject;

    /// <summary>
    /// Gives other wrapper classes in the assembly the raw control, the same way this class reads
    /// NativeObject from ClPoint, ClSize and the other wrappers it receives.
    /// </summary>
    internal System.Windows.Forms.GroupBox NativeObject { get { return internalObject; } }

    /// <summary>
    /// Creates a fresh native GroupBox, passes it to the base class through Control, and then
    /// subscribes the forwarders. Until InitEvents has run, subscribers to the public events
    /// receive nothing, because the native events are not yet hooked.
    /// </summary>
    public ClGroupBox()
    { internalObject = new System.Windows.Forms.GroupBox();   Control = internalObject;  InitEvents(); }

    /// <summary>
    /// Adopts an existing GroupBox, for example one built by a designer. The control's own earlier
    /// subscribers stay in place, and this wrapper adds its forwarders beside them. A null obj
    /// makes construction fail with an exception by the time InitEvents makes its first
    /// subscription.
    /// </summary>
    public ClGroupBox(System.Windows.Forms.GroupBox obj)
    { internalObject = obj;   Control = internalObject;  InitEvents(); }


    #region IGroupBox Implementation

    /// <summary>
    /// Most members in this region copy a value straight through in both directions, with no
    /// caching. A value read right after a write is whatever the native control kept, which can
    /// differ from what was written if the control adjusts it.
    /// </summary>
    public bool AllowDrop
    {
      get { return internalObject.AllowDrop; }
      set { internalObject.AllowDrop = value; }
    }

    public bool AutoSize
    {
      get { return internalObject.AutoSize; }
      set { internalObject.AutoSize = value; }
    }

    public AutoSizeMode AutoSizeMode
    {
      // Reads go from the native enum through EnumAutoSizeMode.I2W_AutoSizeMode, and writes come
      // back through W2I_AutoSizeMode. The two helpers must map the same members in both
      // directions, or a value that is written and then read will not round-trip.
      get { return EnumAutoSizeMode.I2W_AutoSizeMode(internalObject.AutoSizeMode); }
      set { internalObject.AutoSizeMode = EnumAutoSizeMode.W2I_AutoSizeMode(value); }
    }

    /// <summary>
    /// Each read builds a new ClRectangle, so two reads give distinct objects even when the
    /// rectangle has not changed. A GroupBox reports its DisplayRectangle inset from
    /// ClientRectangle to leave room for the border and caption, so it is the area children should
    /// be laid out in.
    /// </summary>
    public IRectangle DisplayRectangle
    { get { return new ClRectangle(internalObject.DisplayRectangle); } }

    public FlatStyle FlatStyle
    {
      // FlatStyle uses the same I2W/W2I pair pattern as AutoSizeMode, here through EnumFlatStyle.
      get { return EnumFlatStyle.I2W_FlatStyle(internalObject.FlatStyle); }
      set { internalObject.FlatStyle = EnumFlatStyle.W2I_FlatStyle(value); }
    }

    public bool TabStop
    {
      get { return internalObject.TabStop; }
      set { internalObject.TabStop = value; }
    }

    /// <summary>
    /// Overrides the base member, so anything ClControlItem does with Text reads and writes the
    /// caption drawn in the group box border.
    /// </summary>
    public override string Text
    {
      get { return internalObject.Text; }
      set { internalObject.Text = value; }
    }

    public bool UseCompatibleTextRendering
    {
      get { return internalObject.UseCompatibleTextRendering; }
      set { internalObject.UseCompatibleTextRendering = value; }
    }

    public AnchorStyles Anchor
    {
      // Converted through EnumAnchorStyles in both directions. Anchor and Dock both affect how the
      // control is positioned when its parent resizes.
      get { return EnumAnchorStyles.I2W_AnchorStyles(internalObject.Anchor); }
      set { internalObject.Anchor = EnumAnchorStyles.W2I_AnchorStyles(value); }
    }

    public IPoint AutoScrollOffset
    {
      // The getter wraps a copy of the native Point in a new ClPoint each time.
      get { return new ClPoint(internalObject.AutoScrollOffset); }
      // The setter accepts only a ClPoint. Any other IPoint implementation, or null, leaves c
      // null, and the NativeObject access then throws NullReferenceException. Every setter and
      // method below that casts with as has the same requirement.
      set { ClPoint c = value as ClPoint;  internalObject.AutoScrollOffset = c.NativeObject; }
    }

    public System.Drawing.Color BackColor
    {
      get { return internalObject.BackColor; }
      set { internalObject.BackColor = value; }
    }

    public IImage BackgroundImage
    {
      // A new ClImage is built on every read, whether or not an image is set. What ClImage does
      // with a null native image is decided in ClImage.
      get { return new ClImage(internalObject.BackgroundImage); }
      // Needs a ClImage. Passing null does not clear the image, because c.NativeObject throws
      // first.
      set { ClImage c = value as ClImage;  internalObject.BackgroundImage = c.NativeObject; }
    }

    public ImageLayout BackgroundImageLayout
    {
      get { return EnumImageLayout.I2W_ImageLayout(internalObject.BackgroundImageLayout); }
      // Converted through EnumImageLayout, which decides how BackgroundImage is tiled, centred or
      // stretched.
      set { internalObject.BackgroundImageLayout = EnumImageLayout.W2I_ImageLayout(value); }
    }

    /// <summary>
    /// Read-only and derived by the native control as Top + Height. For example, Top 10 and Height
    /// 50 give Bottom 60.
    /// </summary>
    public int Bottom
    { get { return internalObject.Bottom; } }

    public IRectangle Bounds
    {
      get { return new ClRectangle(internalObject.Bounds); }
      // Moves and resizes in one assignment, so LocationChanged and SizeChanged can both follow
      // from this single write.
      set { ClRectangle c = value as ClRectangle;  internalObject.Bounds = c.NativeObject; }
    }

    /// <summary>
    /// A GroupBox is not itself selectable, so CanSelect normally reads false even when the box is
    /// visible and enabled.
    /// </summary>
    public bool CanFocus
    { get { return internalObject.CanFocus; } }

    public bool CanSelect
    { get { return internalObject.CanSelect; } }

    public bool Capture
    {
      get { return internalObject.Capture; }
      set { internalObject.Capture = value; }
    }

    public bool CausesValidation
    {
      get { return internalObject.CausesValidation; }
      set { internalObject.CausesValidation = value; }
    }

    /// <summary>
    /// The whole client area, including the caption band, unlike DisplayRectangle above.
    /// </summary>
    public IRectangle ClientRectangle
    { get { return new ClRectangle(internalObject.ClientRectangle); } }

    public ISize ClientSize
    {
      get { return new ClSize(internalObject.ClientSize); }
      // Needs a ClSize, for the same reason as AutoScrollOffset.
      set { ClSize c = value as ClSize;  internalObject.ClientSize = c.NativeObject; }
    }

    public string CompanyName
    { get { return internalObject.CompanyName; } }

    public bool ContainsFocus
    { get { return internalObject.ContainsFocus; } }

    /// <summary>
    /// Each read wraps the live native child collection in a new ClControlCollection, not a
    /// snapshot of it.
    /// </summary>
    public IControlCollection Controls
    { get { return new ClControlCollection(internalObject.Controls); } }

    public bool Created
    { get { return internalObject.Created; } }

    public ICursor Cursor
    {
      get { return new ClCursor(internalObject.Cursor); }
      // Needs a ClCursor. The cursor applies while the pointer is over the group box.
      set { ClCursor c = value as ClCursor;  internalObject.Cursor = c.NativeObject; }
    }

    public bool IsDisposed
    { get { return internalObject.IsDisposed; } }

    public bool Disposing
    { get { return internalObject.Disposing; } }

    public DockStyle Dock
    {
      get { return EnumDockStyle.I2W_DockStyle(internalObject.Dock); }
      // Converted through EnumDockStyle. A docked control takes its size and position from its
      // parent's layout, so Location, Size and Bounds writes may not persist while Dock is set.
      set { internalObject.Dock = EnumDockStyle.W2I_DockStyle(value); }
    }

    public bool Enabled
    {
      get { return internalObject.Enabled; }
      // Disabling the group box also disables its children for input, because Windows Forms
      // applies Enabled down the parent chain.
      set { internalObject.Enabled = value; }
    }

    public bool Focused
    { get { return internalObject.Focused; } }

    public IFont Font
    {
      get { return new ClFont(internalObject.Font); }
      // Needs a ClFont. The value is ambient, so children without their own font take this one.
      set { ClFont c = value as ClFont;  internalObject.Font = c.NativeObject; }
    }

    public System.Drawing.Color ForeColor
    {
      get { return internalObject.ForeColor; }
      set { internalObject.ForeColor = value; }
    }

    /// <summary>
    /// Reading Handle creates the native window if it does not exist yet. Check IsHandleCreated
    /// first to avoid that side effect.
    /// </summary>
    public System.IntPtr Handle
    { get { return internalObject.Handle; } }

    public bool HasChildren
    { get { return internalObject.HasChildren; } }

    public int Height
    {
      get { return internalObject.Height; }
      set { internalObject.Height = value; }
    }

    public bool IsHandleCreated
    { get { return internalObject.IsHandleCreated; } }

    /// <summary>
    /// True when the caller is on a thread other than the one that owns the handle. In that case
    /// the Invoke overloads below must be used instead of touching the control directly.
    /// </summary>
    public bool InvokeRequired
    { get { return internalObject.InvokeRequired; } }

    public bool IsAccessible
    {
      get { return internalObject.IsAccessible; }
      set { internalObject.IsAccessible = value; }
    }

    public bool IsMirrored
    { get { return internalObject.IsMirrored; } }

    public int Left
    {
      get { return internalObject.Left; }
      set { internalObject.Left = value; }
    }

    /// <summary>
    /// Overrides the base member. The getter wraps a copy of the native Point, so changing the
    /// returned object does not move the control. Only assigning Location does.
    /// </summary>
    public override IPoint Location
    {
      get { return new ClPoint(internalObject.Location); }
      set { ClPoint c = value as ClPoint;  internalObject.Location = c.NativeObject; }
    }

    public ISize MaximumSize
    {
      get { return new ClSize(internalObject.MaximumSize); }
      // Needs a ClSize. In Windows Forms an empty size here means no upper limit, and the same
      // holds for MinimumSize below.
      set { ClSize c = value as ClSize;  internalObject.MaximumSize = c.NativeObject; }
    }

    public ISize MinimumSize
    {
      get { return new ClSize(internalObject.MinimumSize); }
      set { ClSize c = value as ClSize;  internalObject.MinimumSize = c.NativeObject; }
    }

    public override string Name
    {
      get { return internalObject.Name; }
      set { internalObject.Name = value; }
    }

    /// <summary>
    /// The getter always returns a new ClControl, even for a box that has no parent. The setter
    /// needs a ClControl and casts its NativeObject to a Windows Forms Control, which moves the
    /// group box into that control's child collection.
    /// </summary>
    public GUIEngine.WorkBench.ControlContainer.IControl Parent
    {
      get { return new ClControl(internalObject.Parent); }
      set { ClControl c = value as ClControl;  internalObject.Parent = (System.Windows.Forms.Control)c.NativeObject; }
    }

    public string ProductName
    { get { return internalObject.ProductName; } }

    public string ProductVersion
    { get { return internalObject.ProductVersion; } }

    public bool RecreatingHandle
    { get { return internalObject.RecreatingHandle; } }

    public IRegion Region
    {
      get { return new ClRegion(internalObject.Region); }
      // Needs a ClRegion. The region clips both painting and hit-testing to its shape.
      set { ClRegion c = value as ClRegion;  internalObject.Region = c.NativeObject; }
    }

    /// <summary>
    /// Derived as Left + Width. Left 10 and Width 200 give Right 210.
    /// </summary>
    public int Right
    { get { return internalObject.Right; } }

    public RightToLeft RightToLeft
    {
      get { return EnumRightToLeft.I2W_RightToLeft(internalObject.RightToLeft); }
      // Converted through EnumRightToLeft. The value is ambient, so children inherit it unless
      // they set their own.
      set { internalObject.RightToLeft = EnumRightToLeft.W2I_RightToLeft(value); }
    }

    public override ISize Size
    {
      get { return new ClSize(internalObject.Size); }
      // Overrides the base member. It needs a ClSize, and the native control clamps the result to
      // MinimumSize and MaximumSize.
      set { ClSize c = value as ClSize;  internalObject.Size = c.NativeObject; }
    }

    public int TabIndex
    {
      get { return internalObject.TabIndex; }
      // Sets the box's place in its parent's tab order. Children are ordered by their own TabIndex
      // inside the box.
      set { internalObject.TabIndex = value; }
    }

    public object Tag
    {
      get { return internalObject.Tag; }
      set { internalObject.Tag = value; }
    }

    public int Top
    {
      get { return internalObject.Top; }
      set { internalObject.Top = value; }
    }

    public GUIEngine.WorkBench.ControlContainer.IControl TopLevelControl
    { get { return new ClControl(internalObject.TopLevelControl); } }

    public bool UseWaitCursor
    {
      get { return internalObject.UseWaitCursor; }
      set { internalObject.UseWaitCursor = value; }
    }

    public override bool Visible
    {
      get { return internalObject.Visible; }
      set { internalObject.Visible = value; }
    }

    public int Width
    {
      get { return internalObject.Width; }
      set { internalObject.Width = value; }
    }

    /// <summary>
    /// The size the control would take if it could choose freely, read from the native layout.
    /// GetPreferredSize below computes it against a proposed size.
    /// </summary>
    public ISize PreferredSize
    { get { return new ClSize(internalObject.PreferredSize); } }

    /// <summary>
    /// Returns the native control's text and not a description of the wrapper.
    /// </summary>
    public override string ToString()
    { return internalObject.ToString(); }

    /// <summary>
    /// Converts a screen point to this box's client coordinates. If the client origin is at screen
    /// (200,150), the point (250,170) becomes (50,20). The argument must be a ClPoint.
    /// </summary>
    public IPoint PointToClient(IPoint p)
    {
      ClPoint c = p as ClPoint;
      return new ClPoint(internalObject.PointToClient(c.NativeObject));
    }

    /// <summary>
    /// The Reset methods clear the locally set value so the native control falls back to its
    /// ambient or default value, usually the parent's.
    /// </summary>
    public void ResetBackColor()
    { internalObject.ResetBackColor(); }

    public void ResetCursor()
    { internalObject.ResetCursor(); }

    public void ResetFont()
    { internalObject.ResetFont(); }

    public void ResetForeColor()
    { internalObject.ResetForeColor(); }

    public void ResetRightToLeft()
    { internalObject.ResetRightToLeft(); }

    public void Refresh()
    { internalObject.Refresh(); }

    public void ResetText()
    { internalObject.ResetText(); }

    /// <summary>
    /// SuspendLayout and ResumeLayout calls nest, and layout resumes only when the outermost
    /// ResumeLayout runs. This overload is the same as passing true, so pending layout is applied
    /// at once.
    /// </summary>
    public void ResumeLayout()
    { internalObject.ResumeLayout(); }

    /// <summary>
    /// With false, layout is re-enabled but pending changes wait until the next PerformLayout or
    /// layout-triggering change.
    /// </summary>
    public void ResumeLayout(bool performLayout)
    { internalObject.ResumeLayout(performLayout); }

    /// <summary>
    /// Sets all four edges at once. SetBounds(10, 20, 200, 100) gives Left 10, Top 20, Right 210
    /// and Bottom 120.
    /// </summary>
    public void SetBounds(int x, int y, int width, int height)
    { internalObject.SetBounds(x, y, width, height); }

    /// <summary>
    /// Pair every call with ResumeLayout. An unmatched call leaves the box skipping layout of its
    /// children.
    /// </summary>
    public void SuspendLayout()
    { internalObject.SuspendLayout(); }

    public void PerformLayout()
    { internalObject.PerformLayout(); }

    public void PerformLayout(GUIEngine.WorkBench.ControlContainer.IControl affectedControl, string affectedProperty)
    {
      ClControl c = affectedControl as ClControl;
      // Needs a ClControl whose NativeObject is a Windows Forms Control. The control and property
      // name are passed to the layout engine as the reason for the layout.
      internalObject.PerformLayout((System.Windows.Forms.Control)c.NativeObject, affectedProperty);
    }

    public IPoint PointToScreen(IPoint p)
    {
      ClPoint c = p as ClPoint;
      // The inverse of PointToClient. With the client origin at screen (200,150), client point
      // (50,20) becomes (250,170).
      return new ClPoint(internalObject.PointToScreen(c.NativeObject));
    }

    public IRectangle RectangleToClient(IRectangle r)
    {
      ClRectangle c = r as ClRectangle;
      // Converts the rectangle's location from screen to client coordinates and keeps its size.
      // The argument must be a ClRectangle.
      return new ClRectangle(internalObject.RectangleToClient(c.NativeObject));
    }

    public IRectangle RectangleToScreen(IRectangle r)
    {
      ClRectangle c = r as ClRectangle;
      // Converts client coordinates to screen coordinates and keeps the size. The argument must be
      // a ClRectangle.
      return new ClRectangle(internalObject.RectangleToScreen(c.NativeObject));
    }

    /// <summary>
    /// Uses one factor for both axes. Scale(2) turns a 100x50 box into 200x100, and the native
    /// scaling also scales its children.
    /// </summary>
    public void Scale(float ratio)
    { internalObject.Scale(new System.Drawing.SizeF(ratio, ratio)); }

    /// <summary>
    /// Uses separate factors, so Scale(2, 1) doubles only the width.
    /// </summary>
    public void Scale(float dx, float dy)
    { internalObject.Scale(new System.Drawing.SizeF(dx, dy)); }

    public void Scale(ISizeF factor)
    {
      // Needs a ClSizeF. This gives the same result as the two-float overload with the wrapper's
      // Width and Height.
      ClSizeF c = factor as ClSizeF;
      internalObject.Scale(c.NativeObject);
    }

    public void Select()
    { internalObject.Select(); }

    /// <summary>
    /// Searches the tab order from ctl, which must be a ClControl, and activates the next match. It
    /// returns false when no control qualifies. Passing wrap=true lets the search restart from the
    /// first control after reaching the last.
    /// </summary>
    public bool SelectNextControl(GUIEngine.WorkBench.ControlContainer.IControl ctl, bool forward, bool tabStopOnly, bool nested, bool wrap)
    {
      ClControl c = ctl as ClControl;
      return internalObject.SelectNextControl((System.Windows.Forms.Control)c.NativeObject, forward, tabStopOnly, nested, wrap);
    }

    public void SendToBack()
    { internalObject.SendToBack(); }

    public void Show()
    { internalObject.Show(); }

    public void Update()
    { internalObject.Update(); }

    /// <summary>
    /// True when ctl is a child of this box at any depth, not only a direct one. The argument must
    /// be a ClControl.
    /// </summary>
    public bool Contains(GUIEngine.WorkBench.ControlContainer.IControl ctl)
    {
      ClControl c = ctl as ClControl;
      return internalObject.Contains((System.Windows.Forms.Control)c.NativeObject);
    }

    /// <summary>
    /// Each call makes a new native Graphics wrapped in a new Surface. Drawing done through it is
    /// lost at the next repaint, so persistent drawing belongs in a Paint handler.
    /// </summary>
    public ISurface CreateGraphics()
    { return new Surface(internalObject.CreateGraphics()); }

    /// <summary>
    /// Returns whether focus was actually gained, which for a non-selectable GroupBox is normally
    /// false.
    /// </summary>
    public override bool Focus()
    { return internalObject.Focus(); }

    public void Invalidate()
    { internalObject.Invalidate(); }

    public void Invalidate(bool invalidateChildren)
    { internalObject.Invalidate(invalidateChildren); }

    /// <summary>
    /// Runs the delegate on the thread that owns the handle and blocks until it returns. It passes
    /// args through and hands back the delegate's return value, and it needs the handle to exist.
    /// </summary>
    public object Invoke(System.Delegate method, object[] args)
    { return internalObject.Invoke(method, args); }

    public void BringToFront()
    { internalObject.BringToFront(); }

    /// <summary>
    /// Forces creation of the native handle, so a later Invoke or Handle read does not create it
    /// implicitly.
    /// </summary>
    public void CreateControl()
    { internalObject.CreateControl(); }

    /// <summary>
    /// Both arguments must be wrappers: bitmap a ClBitmap and targetBounds a ClRectangle.
    /// targetBounds is in the bitmap's coordinates.
    /// </summary>
    public void DrawToBitmap(IBitmap bitmap, IRectangle targetBounds)
    {
      ClBitmap c = bitmap as ClBitmap;
      ClRectangle r = targetBounds as ClRectangle;
      internalObject.DrawToBitmap(c.NativeObject, r.NativeObject);
    }

    /// <summary>
    /// Wraps the containing Form in a new Document, even when the box is not on any form.
    /// </summary>
    public GUIEngine.WorkBench.ControlContainer.IDocument FindForm()
    { return new Document(internalObject.FindForm()); }

    /// <summary>
    /// The point is in this box's client coordinates, and only direct children are considered. A
    /// new ClControl is returned even when no child is there.
    /// </summary>
    public GUIEngine.WorkBench.ControlContainer.IControl GetChildAtPoint(IPoint pt)
    {
      ClPoint c = pt as ClPoint;
      return new ClControl(internalObject.GetChildAtPoint(c.NativeObject));
    }

    /// <summary>
    /// Walks the tab order from ctl, forward or backward, and wraps whatever the native call
    /// returns in a new ClControl.
    /// </summary>
    public GUIEngine.WorkBench.ControlContainer.IControl GetNextControl(GUIEngine.WorkBench.ControlContainer.IControl ctl, bool forward)
    {
      ClControl c = ctl as ClControl;
      return new ClControl(internalObject.GetNextControl((System.Windows.Forms.Control)c.NativeObject, forward));
    }

    public void Hide()
    { internalObject.Hide(); }

    public void Invalidate(IRegion region)
    {
      ClRegion c = region as ClRegion;
      // Marks the region, in client coordinates, for repainting at the next paint cycle. Painting
      // does not happen here. The argument must be a ClRegion.
      internalObject.Invalidate(c.NativeObject);
    }

    public void Invalidate(IRegion region, bool invalidateChildren)
    {
      ClRegion c = region as ClRegion;
      // The same, and when invalidateChildren is true the child controls under the region are
      // repainted too.
      internalObject.Invalidate(c.NativeObject, invalidateChildren);
    }

    public void Invalidate(IRectangle rc)
    {
      ClRectangle c = rc as ClRectangle;
      // Rectangle form of the Invalidate(IRegion) overload above. The argument must be a
      // ClRectangle.
      internalObject.Invalidate(c.NativeObject);
    }

    public void Invalidate(IRectangle rc, bool invalidateChildren)
    {
      ClRectangle c = rc as ClRectangle;
      internalObject.Invalidate(c.NativeObject, invalidateChildren);
    }

    public object Invoke(System.Delegate method)
    { return internalObject.Invoke(method); }

    /// <summary>
    /// proposedSize must be a ClSize. The native layout fits its answer to it and returns the
    /// result as a new ClSize.
    /// </summary>
    public ISize GetPreferredSize(ISize proposedSize)
    {
      ClSize c = proposedSize as ClSize;
      return new ClSize(internalObject.GetPreferredSize(c.NativeObject));
    }

    public void ResetBindings()
    { internalObject.ResetBindings(); }

    public override void InitForPopulation(IPoint location, ISize size)
    { throw new Exception("The method or operation is not implemented."); }

    #endregion


    #region Event Implementation

    /// <summary>
    /// One backing field per public event. Each is null until the first subscriber is added and
    /// goes back to null when the last one is removed. The WE_ forwarders check these fields for
    /// null before raising the events.
    /// </summary>
    EventAutoSizeChanged autoSizeChangedHandler;
    EventTabStopChanged tabStopChangedHandler;
    EventClick clickHandler;
    EventMouseClick mouseClickHandler;
    EventDoubleClick doubleClickHandler;
    EventMouseDoubleClick mouseDoubleClickHandler;
    EventKeyUp keyUpHandler;
    EventKeyDown keyDownHandler;
    EventKeyPress keyPressHandler;
    EventMouseDown mouseDownHandler;
    EventMouseUp mouseUpHandler;
    EventMouseMove mouseMoveHandler;
    EventMouseEnter mouseEnterHandler;
    EventMouseLeave mouseLeaveHandler;
    EventBackColorChanged backColorChangedHandler;
    EventBackgroundImageChanged backgroundImageChangedHandler;
    EventBackgroundImageLayoutChanged backgroundImageLayoutChangedHandler;
    EventClientSizeChanged clientSizeChangedHandler;
    EventCursorChanged cursorChangedHandler;
    EventDockChanged dockChangedHandler;
    EventEnabledChanged enabledChangedHandler;
    EventFontChanged fontChangedHandler;
    EventForeColorChanged foreColorChangedHandler;
    EventLocationChanged locationChangedHandler;
    EventMarginChanged marginChangedHandler;
    EventRegionChanged regionChangedHandler;
    EventRightToLeftChanged rightToLeftChangedHandler;
    EventSizeChanged sizeChangedHandler;
    EventTabIndexChanged tabIndexChangedHandler;
    EventTextChanged textChangedHandler;
    EventVisibleChanged visibleChangedHandler;
    EventDragDrop dragDropHandler;
    EventDragEnter dragEnterHandler;
    EventDragOver dragOverHandler;
    EventDragLeave dragLeaveHandler;
    EventPaint paintHandler;
    EventEnter enterHandler;
    EventGotFocus gotFocusHandler;
    EventLeave leaveHandler;
    EventLostFocus lostFocusHandler;
    EventMouseCaptureChanged mouseCaptureChangedHandler;
    EventMouseHover mouseHoverHandler;
    EventMouseWheel mouseWheelHandler;
    EventMove moveHandler;
    EventResize resizeHandler;
    EventDisposed disposedHandler;

    /// <summary>
    /// Raised after the native AutoSize value changes. Subscribers are kept in
    /// autoSizeChangedHandler.
    /// </summary>
    public event EventAutoSizeChanged AutoSizeChanged
    {
      // Lock-free add. Read the current list into t, build lt = nt + value, and let
      // CompareExchange store lt only if the field still equals nt. CompareExchange returns the
      // field as it was, so if another thread changed it meanwhile, t differs from nt and the loop
      // retries with the newer list. For example, adding B to a field holding A stores A+B, and
      // adding A to a null field stores A.
      add
      { EventAutoSizeChanged nt;
        EventAutoSizeChanged t = autoSizeChangedHandler;
        do {
          nt = t;
          EventAutoSizeChanged lt = (EventAutoSizeChanged)System.Delegate.Combine(nt, value);
          t = System.Threading.Interlocked.CompareExchange<EventAutoSizeChanged>(ref autoSizeChangedHandler, lt, nt);
        } while (t != nt); }
      // The same loop with Delegate.Remove, which drops the last occurrence of value. Removing a
      // handler that was never added leaves the list unchanged, and removing the only handler
      // stores null.
      remove
      { EventAutoSizeChanged nt;
        EventAutoSizeChanged t = autoSizeChangedHandler;
        do {
          nt = t;
          EventAutoSizeChanged lt = (EventAutoSizeChanged)System.Delegate.Remove(nt, value);
          t = System.Threading.Interlocked.CompareExchange<EventAutoSizeChanged>(ref autoSizeChangedHandler, lt, nt);
        } while (t != nt); }
    }

    /// <summary>
    /// Passes the native sender and arguments through unchanged. The sender is the GroupBox raising
    /// the event, not this wrapper.
    /// </summary>
    private void WE_AutoSizeChanged(object sender, System.EventArgs e)
    { if (autoSizeChangedHandler != null) autoSizeChangedHandler(sender, e); }


    /// <summary>
    /// Fires when the native TabStop value changes, and uses the same compare-and-swap storage as
    /// AutoSizeChanged.
    /// </summary>
    public event EventTabStopChanged TabStopChanged
    {
      add
      { EventTabStopChanged nt;
        EventTabStopChanged t = tabStopChangedHandler;
        do {
          nt = t;
          EventTabStopChanged lt = (EventTabStopChanged)System.Delegate.Combine(nt, value);
          t = System.Threading.Interlocked.CompareExchange<EventTabStopChanged>(ref tabStopChangedHandler, lt, nt);
        } while (t != nt); }
      remove
      { EventTabStopChanged nt;
        EventTabStopChanged t = tabStopChangedHandler;
        do {
          nt = t;
          EventTabStopChanged lt = (EventTabStopChanged)System.Delegate.Remove(nt, value);
          t = System.Threading.Interlocked.CompareExchange<EventTabStopChanged>(ref tabStopChangedHandler, lt, nt);
        } while (t != nt); }
    }

    /// <summary>
    /// Relays the native EventArgs to the TabStopChanged subscribers.
    /// </summary>
    private void WE_TabStopChanged(object sender, System.EventArgs e)
    { if (tabStopChangedHandler != null) tabStopChangedHandler(sender, e); }

    /// <summary>
    /// Click fires for any click on the box, with no button or position. MouseClick below carries
    /// those details.
    /// </summary>
    public event EventClick Click
    {
      add
      { EventClick nt;
        EventClick t = clickHandler;
        do {
          nt = t;
          EventClick lt = (EventClick)System.Delegate.Combine(nt, value);
          t = System.Threading.Interlocked.CompareExchange<EventClick>(ref clickHandler, lt, nt);
        } while (t != nt); }
      remove
      { EventClick nt;
        EventClick t = clickHandler;
        do {
          nt = t;
          EventClick lt = (EventClick)System.Delegate.Remove(nt, value);
          t = System.Threading.Interlocked.CompareExchange<EventClick>(ref clickHandler, lt, nt);
        } while (t != nt); }
    }

    /// <summary>
    /// Relays the plain EventArgs, so Click subscribers receive no position.
    /// </summary>
    private void WE_Click(object sender, System.EventArgs e)
    { if (clickHandler != null) clickHandler(sender, e); }


    /// <summary>
    /// Fires on a mouse click over the box, with button, click count and client position.
    /// </summary>
    public event EventMouseClick MouseClick
    {
      add
      { EventMouseClick nt;
        EventMouseClick t = mouseClickHandler;
        do {
          nt = t;
          EventMouseClick lt = (EventMouseClick)System.Delegate.Combine(nt, value);
          t = System.Threading.Interlocked.CompareExchange<EventMouseClick>(ref mouseClickHandler, lt, nt);
        } while (t != nt); }
      remove
      { EventMouseClick nt;
        EventMouseClick t = mouseClickHandler;
        do {
          nt = t;
          EventMouseClick lt = (EventMouseClick)System.Delegate.Remove(nt, value);
          t = System.Threading.Interlocked.CompareExchange<EventMouseClick>(ref mouseClickHandler, lt, nt);
        } while (t != nt); }
    }

    /// <summary>
    /// Returns before allocating when nobody subscribed, so each click allocates a ClMouseEventArgs
    /// only if there are listeners. After the subscribers run, BaseEvent is cast back to
    /// MouseEventArgs, which throws InvalidCastException if a subscriber left another type in it.
    /// </summary>
    private void WE_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
    {
      if (mouseClickHandler == null)
        return;
      ClMouseEventArgs eArgs = new ClMouseEventArgs(e);
      mouseClickHandler(sender, eArgs);
      e = (System.Windows.Forms.MouseEventArgs)eArgs.BaseEvent;
    }
    /// <summary>
    /// Fires on a double click, after the Click events of the same gesture.
    /// </summary>
    public event EventDoubleClick DoubleClick
    {
      add
      { EventDoubleClick nt;
        EventDoubleClick t = doubleClickHandler;
        do {
          nt = t;
          EventDoubleClick lt = (EventDoubleClick)System.Delegate.Combine(nt, value);
          t = System.Threading.Interlocked.CompareExchange<EventDoubleClick>(ref doubleClickHandler, lt, nt);
        } while (t != nt); }
      remove
      { EventDoubleClick nt;
        EventDoubleClick t = doubleClickHandler;
        do {
          nt = t;
          EventDoubleClick lt = (EventDoubleClick)System.Delegate.Remove(nt, value);
          t = System.Threading.Interlocked.CompareExchange<EventDoubleClick>(ref doubleClickHandler, lt, nt);
        } while (t != nt); }
    }

    /// <summary>
    /// Relays plain EventArgs with no position. MouseDoubleClick carries the position.
    /// </summary>
    private void WE_DoubleClick(object sender, System.EventArgs e)
    { if (doubleClickHandler != null) doubleClickHandler(sender, e); }

    
    /// <summary>
    /// Double-click counterpart of MouseClick, with button and position.
    /// </summary>
    public event EventMouseDoubleClick MouseDoubleClick
    {
      add
      { EventMouseDoubleClick nt;
        EventMouseDoubleClick t = mouseDoubleClickHandler;
        do {
          nt = t;
          EventMouseDoubleClick lt = (EventMouseDoubleClick)System.Delegate.Combine(nt, value);
          t = System.Threading.Interlocked.CompareExchange<EventMouseDoubleClick>(ref mouseDoubleClickHandler, lt, nt);
        } while (t != nt); }
      remove
      { EventMouseDoubleClick nt;
        EventMouseDoubleClick t = mouseDoubleClickHandler;
        do {
          nt = t;
          EventMouseDoubleClick lt = (EventMouseDoubleClick)System.Delegate.Remove(nt, value);
          t = System.Threading.Interlocked.CompareExchange<EventMouseDoubleClick>(ref mouseDoubleClickHandler, lt, nt);
        } while (t != nt); }
    }

    /// <summary>
    /// Same wrap-and-relay steps as WE_MouseClick, skipped when nobody subscribed.
    /// </summary>
    private void WE_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
    {
      if (mouseDoubleClickHandler == null)
        return;
      ClMouseEventArgs eArgs = new ClMouseEventArgs(e);
      mouseDoubleClickHandler(sender, eArgs);
      e = (System.Windows.Forms.MouseEventArgs)eArgs.BaseEvent;
    }

    /// <summary>
    /// Fires on key release while focus is within the box. Subscribers are kept in keyUpHandler.
    /// </summary>
    public event EventKeyUp KeyUp
    {
      add
      { EventKeyUp nt;
        EventKeyUp t = keyUpHandler;
        do {
          nt = t;
          EventKeyUp lt = (EventKeyUp)System.Delegate.Combine(nt, value);
          t = System.Threading.Interlocked.CompareExchange<EventKeyUp>(ref keyUpHandler, lt, nt);
        } while (t != nt); }
      remove
      { EventKeyUp nt;
        EventKeyUp t = keyUpHandler;
        do {
          nt = t;
          EventKeyUp lt = (EventKeyUp)System.Delegate.Remove(nt, value);
          t = System.Threading.Interlocked.CompareExchange<EventKeyUp>(ref keyUpHandler, lt, nt);
        } while (t != nt); }
    }

    /// <summary>
    /// Wraps the native KeyEventArgs in a ClKeyEventArgs only when there are subscribers, then
    /// casts BaseEvent back to KeyEventArgs after they run.
    /// </summary>
    private void WE_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
    {
      if (keyUpHandler == null)
        return;
      ClKeyEventArgs eArgs = new ClKeyEventArgs(e);
      keyUpHandler(sender, eArgs);
      e = (System.Windows.Forms.KeyEventArgs)eArgs.BaseEvent;
    }

    /// <summary>
    /// Fires on key press-down, before KeyPress for keys that produce a character.
    /// </summary>
    public event EventKeyDown KeyDown
    {
      add
      { EventKeyDown nt;
        EventKeyDown t = keyDownHandler;
        do {
          nt = t;
          EventKeyDown lt = (EventKeyDown)System.Delegate.Combine(nt, value);
          t = System.Threading.Interlocked.CompareExchange<EventKeyDown>(ref keyDownHandler, lt, nt);
        } while (t != nt); }
      remove
      { EventKeyDown nt;
        EventKeyDown t = keyDownHandler;
        do {
          nt = t;
          EventKeyDown lt = (EventKeyDown)System.Delegate.Remove(nt, value);
          t = System.Threading.Interlocked.CompareExchange<EventKeyDown>(ref keyDownHandler, lt, nt);
        } while (t != nt); }
    }

    /// <summary>
    /// Same wrap-and-relay steps as WE_KeyUp, for key-down.
    /// </summary>
    private void WE_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
    {
      if (keyDownHandler == null)
        return;
      ClKeyEventArgs eArgs = new ClKeyEventArgs(e);
      keyDownHandler(sender, eArgs);
      e = (System.Windows.Forms.KeyEventArgs)eArgs.BaseEvent;
    }

    /// <summary>
    /// Fires for character-producing keys. Unlike the other key events, its arguments are not
    /// wrapped.
    /// </summary>
    public event EventKeyPress KeyPress
    {
      add
      { EventKeyPress nt;
        EventKeyPress t = keyPressHandler;
        do {
          nt = t;
          EventKeyPress lt = (EventKeyPress)System.Delegate.Combine(nt, value);
          t = System.Threading.Interlocked.CompareExchange<EventKeyPress>(ref keyPressHandler, lt, nt);
        } while (t != nt); }
      remove
      { EventKeyPress nt;
        EventKeyPress t = keyPressHandler;
        do {
          nt = t;
          EventKeyPress lt = (EventKeyPress)System.Delegate.Remove(nt, value);
          t = System.Threading.Interlocked.CompareExchange<EventKeyPress>(ref keyPressHandler, lt, nt);
        } while (t != nt); }
    }

    /// <summary>
    /// Passes the native KeyPressEventArgs object itself. Setting Handled or KeyChar in a
    /// subscriber changes the same object Windows Forms reads back.
    /// </summary>
    private void WE_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
    {
      if (keyPressHandler == null)
        return;
      keyPressHandler(sender, e);
    }
    
    /// <summary>
    /// Fires when a mouse button goes down over the box, before MouseUp and MouseClick.
    /// </summary>
    public event EventMouseDown MouseDown
    {
      add
      { EventMouseDown nt;
        EventMouseDown t = mouseDownHandler;
        do {
          nt = t;
          EventMouseDown lt = (EventMouseDown)System.Delegate.Combine(nt, value);
          t = System.Threading.Interlocked.CompareExchange<EventMouseDown>(ref mouseDownHandler, lt, nt);
        } while (t != nt); }
      remove
      { EventMouseDown nt;
        EventMouseDown t = mouseDownHandler;
        do {
          nt = t;
          EventMouseDown lt = (EventMouseDown)System.Delegate.Remove(nt, value);
          t = System.Threading.Interlocked.CompareExchange<EventMouseDown>(ref mouseDownHandler, lt, nt);
        } while (t != nt); }
    }

    /// <summary>
    /// Wraps the arguments in a ClMouseEventArgs only when MouseDown has subscribers.
    /// </summary>
    private void WE_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
    {
      if (mouseDownHandler == null)
        return;
      ClMouseEventArgs eArgs = new ClMouseEventArgs(e);
      mouseDownHandler(sender, eArgs);
      e = (System.Windows.Forms.MouseEventArgs)eArgs.BaseEvent;
    }

    /// <summary>
    /// Fires when the button is released, and the native control follows it with Click and
    /// MouseClick.
    /// </summary>
    public event EventMouseUp MouseUp
    {
      add
      { EventMouseUp nt;
        EventMouseUp t = mouseUpHandler;
        do {
          nt = t;
          EventMouseUp lt = (EventMouseUp)System.Delegate.Combine(nt, value);
          t = System.Threading.Interlocked.CompareExchange<EventMouseUp>(ref mouseUpHandler, lt, nt);
        } while (t != nt); }
      remove
      { EventMouseUp nt;
        EventMouseUp t = mouseUpHandler;
        do {
          nt = t;
          EventMouseUp lt = (EventMouseUp)System.Delegate.Remove(nt, value);
          t = System.Threading.Interlocked.CompareExchange<EventMouseUp>(ref mouseUpHandler, lt, nt);
        } while (t != nt); }
    }

    /// <summary>
    /// Same wrapping steps as WE_MouseDown, for button release.
    /// </summary>
    private void WE_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
    {
      if (mouseUpHandler == null)
        return;
      ClMouseEventArgs eArgs = new ClMouseEventArgs(e);
      mouseUpHandler(sender, eArgs);
      e = (System.Windows.Forms.MouseEventArgs)eArgs.BaseEvent;
    }

    /// <summary>
    /// Fires for every pointer movement over the box, so subscribers here run very often.
    /// </summary>
    public event EventMouseMove MouseMove
    {
      add
      { EventMouseMove nt;
        EventMouseMove t = mouseMoveHandler;
        do {
          nt = t;
          EventMouseMove lt = (EventMouseMove)System.Delegate.Combine(nt, value);
          t = System.Threading.Interlocked.CompareExchange<EventMouseMove>(ref mouseMoveHandler, lt, nt);
        } while (t != nt); }
      remove
      { EventMouseMove nt;
        EventMouseMove t = mouseMoveHandler;
        do {
          nt = t;
          EventMouseMove lt = (EventMouseMove)System.Delegate.Remove(nt, value);
          t = System.Threading.Interlocked.CompareExchange<EventMouseMove>(ref mouseMoveHandler, lt, nt);
        } while (t != nt); }
    }

    /// <summary>
    /// The early return matters here, because it avoids allocating a ClMouseEventArgs on every move
    /// when nobody listens.
    /// </summary>
    private void WE_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
    {
      if (mouseMoveHandler == null)
        return;
      ClMouseEventArgs eArgs = new ClMouseEventArgs(e);
      mouseMoveHandler(sender, eArgs);
      e = (System.Windows.Forms.MouseEventArgs)eArgs.BaseEvent;
    }

    /// <summary>
    /// Fires once each time the pointer enters the box's area.
    /// </summary>
    public event EventMouseEnter MouseEnter
    {
      add
      { EventMouseEnter nt;
        EventMouseEnter t = mouseEnterHandler;
        do {
          nt = t;
          EventMouseEnter lt = (EventMouseEnter)System.Delegate.Combine(nt, value);
          t = System.Threading.Interlocked.CompareExchange<EventMouseEnter>(ref mouseEnterHandler, lt, nt);
        } while (t != nt); }
      remove
      { EventMouseEnter nt;
        EventMouseEnter t = mouseEnterHandler;
        do {
          nt = t;
          EventMouseEnter lt = (EventMouseEnter)System.Delegate.Remove(nt, value);
          t = System.Threading.Interlocked.CompareExchange<EventMouseEnter>(ref mouseEnterHandler, lt, nt);
        } while (t != nt); }
    }

    /// <summary>
    /// Relays plain EventArgs. Read the pointer position elsewhere if it is needed.
    /// </summary>
    private void WE_MouseEnter(object sender, System.EventArgs e)
    { if (mouseEnterHandler != null) mouseEnterHandler(sender, e); }

    /// <summary>
    /// Fires when the pointer leaves the box's area, pairing with MouseEnter.
    /// </summary>
    public event EventMouseLeave MouseLeave
    {
      add
      { EventMouseLeave nt;
        EventMouseLeave t = mouseLeaveHandler;
        do {
          nt = t;
          EventMouseLeave lt = (EventMouseLeave)System.Delegate.Combine(nt, value);
          t = System.Threading.Interlocked.CompareExchange<EventMouseLeave>(ref mouseLeaveHandler, lt, nt);
        } while (t != nt); }
      remove
      { EventMouseLeave nt;
        EventMouseLeave t = mouseLeaveHandler;
        do {
          nt = t;
          EventMouseLeave lt = (EventMouseLeave)System.Delegate.Remove(nt, value);
          t = System.Threading.Interlocked.CompareExchange<EventMouseLeave>(ref mouseLeaveHandler, lt, nt);
        } while (t != nt); }
    }

    /// <summary>
    /// Relays plain EventArgs to MouseLeave subscribers.
    /// </summary>
    private void WE_MouseLeave(object sender, System.EventArgs e)
    { if (mouseLeaveHandler != null) mouseLeaveHandler(sender, e); }

    /// <summary>
    /// Fires when BackColor changes, including when a parent's change reaches a box that uses the
    /// ambient color.
    /// </summary>
    public event EventBackColorChanged BackColorChanged
    {
      add
      { EventBackColorChanged nt;
        EventBackColorChanged t = backColorChangedHandler;
        do {
          nt = t;
          EventBackColorChanged lt = (EventBackColorChanged)System.Delegate.Combine(nt, value);
          t = System.Threading.Interlocked.CompareExchange<EventBackColorChanged>(ref backColorChangedHandler, lt, nt);
        } while (t != nt); }
      remove
      { EventBackColorChanged nt;
        EventBackColorChanged t = backColorChangedHandler;
        do {
          nt = t;
          EventBackColorChanged lt = (EventBackColorChanged)System.Delegate.Remove(nt, value);
          t = System.Threading.Interlocked.CompareExchange<EventBackColorChanged>(ref backColorChangedHandler, lt, nt);
        } while (t != nt); }
    }

    /// <summary>
    /// Relays plain EventArgs to BackColorChanged subscribers.
    /// </summary>
    private void WE_BackColorChanged(object sender, System.EventArgs e)
    { if (backColorChangedHandler != null) backColorChangedHandler(sender, e); }

    /// <summary>
    /// Fires when BackgroundImage is replaced or cleared.
    /// </summary>
    public event EventBackgroundImageChanged BackgroundImageChanged
    {
      add
      { EventBackgroundImageChanged nt;
        EventBackgroundImageChanged t = backgroundImageChangedHandler;
        do {
          nt = t;
          EventBackgroundImageChanged lt = (EventBackgroundImageChanged)System.Delegate.Combine(nt, value);
          t = System.Threading.Interlocked.CompareExchange<EventBackgroundImageChanged>(ref backgroundImageChangedHandler, lt, nt);
        } while (t != nt); }
      remove
      { EventBackgroundImageChanged nt;
        EventBackgroundImageChanged t = backgroundImageChangedHandler;
        do {
          nt = t;
          EventBackgroundImageChanged lt = (EventBackgroundImageChanged)System.Delegate.Remove(nt, value);
          t = System.Threading.Interlocked.CompareExchange<EventBackgroundImageChanged>(ref backgroundImageChangedHandler, lt, nt);
        } while (t != nt); }
    }

    /// <summary>
    /// Relays plain EventArgs to BackgroundImageChanged subscribers.
    /// </summary>
    private void WE_BackgroundImageChanged(object sender, System.EventArgs e)
    { if (backgroundImageChangedHandler != null) backgroundImageChangedHandler(sender, e); }

    /// <summary>
    /// Fires when BackgroundImageLayout is set to a different value.
    /// </summary>
    public event EventBackgroundImageLayoutChanged BackgroundImageLayoutChanged
    {
      add
      { EventBackgroundImageLayoutChanged nt;
        EventBackgroundImageLayoutChanged t = backgroundImageLayoutChangedHandler;
        do {
          nt = t;
          EventBackgroundImageLayoutChanged lt = (EventBackgroundImageLayoutChanged)System.Delegate.Combine(nt, value);
          t = System.Threading.Interlocked.CompareExchange<EventBackgroundImageLayoutChanged>(ref backgroundImageLayoutChangedHandler, lt, nt);
        } while (t != nt); }
      remove
      { EventBackgroundImageLayoutChanged nt;
        EventBackgroundImageLayoutChanged t = backgroundImageLayoutChangedHandler;
        do {
          nt = t;
          EventBackgroundImageLayoutChanged lt = (EventBackgroundImageLayoutChanged)System.Delegate.Remove(nt, value);
          t = System.Threading.Interlocked.CompareExchange<EventBackgroundImageLayoutChanged>(ref backgroundImageLayoutChangedHandler, lt, nt);
        } while (t != nt); }
    }

    /// <summary>
    /// Relays plain EventArgs to BackgroundImageLayoutChanged subscribers.
    /// </summary>
    private void WE_BackgroundImageLayoutChanged(object sender, System.EventArgs e)
    { if (backgroundImageLayoutChangedHandler != null) backgroundImageLayoutChangedHandler(sender, e); }

    /// <summary>
    /// Fires when the client area changes size, usually together with SizeChanged and Resize.
    /// </summary>
    public event EventClientSizeChanged ClientSizeChanged
    {
      add
      { EventClientSizeChanged nt;
        EventClientSizeChanged t = clientSizeChangedHandler;
        do {
          nt = t;
          EventClientSizeChanged lt = (EventClientSizeChanged)System.Delegate.Combine(nt, value);
          t = System.Threading.Interlocked.CompareExchange<EventClientSizeChanged>(ref clientSizeChangedHandler, lt, nt);
        } while (t != nt); }
      remove
      { EventClientSizeChanged nt;
        EventClientSizeChanged t = clientSizeChangedHandler;
        do {
          nt = t;
          EventClientSizeChanged lt = (EventClientSizeChanged)System.Delegate.Remove(nt, value);
          t = System.Threading.Interlocked.CompareExchange<EventClientSizeChanged>(ref clientSizeChangedHandler, lt, nt);
        } while (t != nt); }
    }

    /// <summary>
    /// Relays plain EventArgs to ClientSizeChanged subscribers.
    /// </summary>
    private void WE_ClientSizeChanged(object sender, System.EventArgs e)
    { if (clientSizeChangedHandler != null) clientSizeChangedHandler(sender, e); }
    
    /// <summary>
    /// Fires when the Cursor property changes, including an ambient change inherited from the
    /// parent.
    /// </summary>
    public event EventCursorChanged CursorChanged
    {
      add
      { EventCursorChanged nt;
        EventCursorChanged t = cursorChangedHandler;
        do {
          nt = t;
          EventCursorChanged lt = (EventCursorChanged)System.Delegate.Combine(nt, value);
          t = System.Threading.Interlocked.CompareExchange<EventCursorChanged>(ref cursorChangedHandler, lt, nt);
        } while (t != nt); }
      remove
      { EventCursorChanged nt;
        EventCursorChanged t = cursorChangedHandler;
        do {
          nt = t;
          EventCursorChanged lt = (EventCursorChanged)System.Delegate.Remove(nt, value);
          t = System.Threading.Interlocked.CompareExchange<EventCursorChanged>(ref cursorChangedHandler, lt, nt);
        } while (t != nt); }
    }

    /// <summary>
    /// Relays plain EventArgs to CursorChanged subscribers.
    /// </summary>
    private void WE_CursorChanged(object sender, System.EventArgs e)
    { if (cursorChangedHandler != null) cursorChangedHandler(sender, e); }
    
    /// <summary>
    /// Fires when the Dock value changes.
    /// </summary>
    public event EventDockChanged DockChanged
    {
      add
      { EventDockChanged nt;
        EventDockChanged t = dockChangedHandler;
        do {
          nt = t;
          EventDockChanged lt = (EventDockChanged)System.Delegate.Combine(nt, value);
          t = System.Threading.Interlocked.CompareExchange<EventDockChanged>(ref dockChangedHandler, lt, nt);
        } while (t != nt); }
      remove
      { EventDockChanged nt;
        EventDockChanged t = dockChangedHandler;
        do {
          nt = t;
          EventDockChanged lt = (EventDockChanged)System.Delegate.Remove(nt, value);
          t = System.Threading.Interlocked.CompareExchange<EventDockChanged>(ref dockChangedHandler, lt, nt);
        } while (t != nt); }
    }

    /// <summary>
    /// Relays plain EventArgs to DockChanged subscribers.
    /// </summary>
    private void WE_DockChanged(object sender, System.EventArgs e)
    { if (dockChangedHandler != null) dockChangedHandler(sender, e); }
    
    /// <summary>
    /// Fires when the effective enabled state changes, including when a parent is disabled.
    /// </summary>
    public event EventEnabledChanged EnabledChanged
    {
      add
      { EventEnabledChanged nt;
        EventEnabledChanged t = enabledChangedHandler;
        do {
          nt = t;
          EventEnabledChanged lt = (EventEnabledChanged)System.Delegate.Combine(nt, value);
          t = System.Threading.Interlocked.CompareExchange<EventEnabledChanged>(ref enabledChangedHandler, lt, nt);
        } while (t != nt); }
      remove
      { EventEnabledChanged nt;
        EventEnabledChanged t = enabledChangedHandler;
        do {
          nt = t;
          EventEnabledChanged lt = (EventEnabledChanged)System.Delegate.Remove(nt, value);
          t = System.Threading.Interlocked.CompareExchange<EventEnabledChanged>(ref enabledChangedHandler, lt, nt);
        } while (t != nt); }
    }

    /// <summary>
    /// Relays plain EventArgs to EnabledChanged subscribers.
    /// </summary>
    private void WE_EnabledChanged(object sender, System.EventArgs e)
    { if (enabledChangedHandler != null) enabledChangedHandler(sender, e); }
    
    /// <summary>
    /// Fires when the effective font changes, including an inherited ambient change.
    /// </summary>
    public event EventFontChanged FontChanged
    {
      add
      { EventFontChanged nt;
        EventFontChanged t = fontChangedHandler;
        do {
          nt = t;
          EventFontChanged lt = (EventFontChanged)System.Delegate.Combine(nt, value);
          t = System.Threading.Interlocked.CompareExchange<EventFontChanged>(ref fontChangedHandler, lt, nt);
        } while (t != nt); }
      remove
      { EventFontChanged nt;
        EventFontChanged t = fontChangedHandler;
        do {
          nt = t;
          EventFontChanged lt = (EventFontChanged)System.Delegate.Remove(nt, value);
          t = System.Threading.Interlocked.CompareExchange<EventFontChanged>(ref fontChangedHandler, lt, nt);
        } while (t != nt); }
    }

    /// <summary>
    /// Relays plain EventArgs to FontChanged subscribers.
    /// </summary>
    private void WE_FontChanged(object sender, System.EventArgs e)
    { if (fontChangedHandler != null) fontChangedHandler(sender, e); }

    /// <summary>
    /// Fires when the effective ForeColor changes.
    /// </summary>
    public event EventForeColorChanged ForeColorChanged
    {
      add
      { EventForeColorChanged nt;
        EventForeColorChanged t = foreColorChangedHandler;
        do {
          nt = t;
          EventForeColorChanged lt = (EventForeColorChanged)System.Delegate.Combine(nt, value);
          t = System.Threading.Interlocked.CompareExchange<EventForeColorChanged>(ref foreColorChangedHandler, lt, nt);
        } while (t != nt); }
      remove
      { EventForeColorChanged nt;
        EventForeColorChanged t = foreColorChangedHandler;
        do {
          nt = t;
          EventForeColorChanged lt = (EventForeColorChanged)System.Delegate.Remove(nt, value);
          t = System.Threading.Interlocked.CompareExchange<EventForeColorChanged>(ref foreColorChangedHandler, lt, nt);
        } while (t != nt); }
    }

    /// <summary>
    /// Relays plain EventArgs to ForeColorChanged subscribers.
    /// </summary>
    private void WE_ForeColorChanged(object sender, System.EventArgs e)
    { if (foreColorChangedHandler != null) foreColorChangedHandler(sender, e); }
    
    /// <summary>
    /// Fires after the box moves. Move below fires for the same change.
    /// </summary>
    public event EventLocationChanged LocationChanged
    {
      add
      { EventLocationChanged nt;
        EventLocationChanged t = locationChangedHandler;
        do {
          nt = t;
          EventLocationChanged lt = (EventLocationChanged)System.Delegate.Combine(nt, value);
          t = System.Threading.Interlocked.CompareExchange<EventLocationChanged>(ref locationChangedHandler, lt, nt);
        } while (t != nt); }
      remove
      { EventLocationChanged nt;
        EventLocationChanged t = locationChangedHandler;
        do {
          nt = t;
          EventLocationChanged lt = (EventLocationChanged)System.Delegate.Remove(nt, value);
          t = System.Threading.Interlocked.CompareExchange<EventLocationChanged>(ref locationChangedHandler, lt, nt);
        } while (t != nt); }
    }

    /// <summary>
    /// Relays plain EventArgs to LocationChanged subscribers.
    /// </summary>
    private void WE_LocationChanged(object sender, System.EventArgs e)
    { if (locationChangedHandler != null) locationChangedHandler(sender, e); }
    
    /// <summary>
    /// Fires when the native Margin changes. This wrapper offers no Margin property, so the change
    /// comes from direct access to the native control.
    /// </summary>
    public event EventMarginChanged MarginChanged
    {
      add
      { EventMarginChanged nt;
        EventMarginChanged t = marginChangedHandler;
        do {
          nt = t;
          EventMarginChanged lt = (EventMarginChanged)System.Delegate.Combine(nt, value);
          t = System.Threading.Interlocked.CompareExchange<EventMarginChanged>(ref marginChangedHandler, lt, nt);
        } while (t != nt); }
      remove
      { EventMarginChanged nt;
        EventMarginChanged t = marginChangedHandler;
        do {
          nt = t;
          EventMarginChanged lt = (EventMarginChanged)System.Delegate.Remove(nt, value);
          t = System.Threading.Interlocked.CompareExchange<EventMarginChanged>(ref marginChangedHandler, lt, nt);
        } while (t != nt); }
    }

    /// <summary>
    /// Relays plain EventArgs to MarginChanged subscribers.
    /// </summary>
    private void WE_MarginChanged(object sender, System.EventArgs e)
    { if (marginChangedHandler != null) marginChangedHandler(sender, e); }
    
    /// <summary>
    /// Fires when Region is assigned, including through the wrapper's setter.
    /// </summary>
    public event EventRegionChanged RegionChanged
    {
      add
      { EventRegionChanged nt;
        EventRegionChanged t = regionChangedHandler;
        do {
          nt = t;
          EventRegionChanged lt = (EventRegionChanged)System.Delegate.Combine(nt, value);
          t = System.Threading.Interlocked.CompareExchange<EventRegionChanged>(ref regionChangedHandler, lt, nt);
        } while (t != nt); }
      remove
      { EventRegionChanged nt;
        EventRegionChanged t = regionChangedHandler;
        do {
          nt = t;
          EventRegionChanged lt = (EventRegionChanged)System.Delegate.Remove(nt, value);
          t = System.Threading.Interlocked.CompareExchange<EventRegionChanged>(ref regionChangedHandler, lt, nt);
        } while (t != nt); }
    }

    /// <summary>
    /// Relays plain EventArgs to RegionChanged subscribers.
    /// </summary>
    private void WE_RegionChanged(object sender, System.EventArgs e)
    { if (regionChangedHandler != null) regionChangedHandler(sender, e); }
    
    /// <summary>
    /// Fires when the effective RightToLeft value changes.
    /// </summary>
    public event EventRightToLeftChanged RightToLeftChanged
    {
      add
      { EventRightToLeftChanged nt;
        EventRightToLeftChanged t = rightToLeftChangedHandler;
        do {
          nt = t;
          EventRightToLeftChanged lt = (EventRightToLeftChanged)System.Delegate.Combine(nt, value);
          t = System.Threading.Interlocked.CompareExchange<EventRightToLeftChanged>(ref rightToLeftChangedHandler, lt, nt);
        } while (t != nt); }
      remove
      { EventRightToLeftChanged nt;
        EventRightToLeftChanged t = rightToLeftChangedHandler;
        do {
          nt = t;
          EventRightToLeftChanged lt = (EventRightToLeftChanged)System.Delegate.Remove(nt, value);
          t = System.Threading.Interlocked.CompareExchange<EventRightToLeftChanged>(ref rightToLeftChangedHandler, lt, nt);
        } while (t != nt); }
    }

    /// <summary>
    /// Relays plain EventArgs to RightToLeftChanged subscribers.
    /// </summary>
    private void WE_RightToLeftChanged(object sender, System.EventArgs e)
    { if (rightToLeftChangedHandler != null) rightToLeftChangedHandler(sender, e); }
    
    /// <summary>
    /// Fires after the box's size changes, along with Resize.
    /// </summary>
    public event EventSizeChanged SizeChanged
    {
      add
      { EventSizeChanged nt;
        EventSizeChanged t = sizeChangedHandler;
        do {
          nt = t;
          EventSizeChanged lt = (EventSizeChanged)System.Delegate.Combine(nt, value);
          t = System.Threading.Interlocked.CompareExchange<EventSizeChanged>(ref sizeChangedHandler, lt, nt);
        } while (t != nt); }
      remove
      { EventSizeChanged nt;
        EventSizeChanged t = sizeChangedHandler;
        do {
          nt = t;
          EventSizeChanged lt = (EventSizeChanged)System.Delegate.Remove(nt, value);
          t = System.Threading.Interlocked.CompareExchange<EventSizeChanged>(ref sizeChangedHandler, lt, nt);
        } while (t != nt); }
    }

    /// <summary>
    /// Relays plain EventArgs to SizeChanged subscribers.
    /// </summary>
    private void WE_SizeChanged(object sender, System.EventArgs e)
    { if (sizeChangedHandler != null) sizeChangedHandler(sender, e); }
    
    /// <summary>
    /// Fires when TabIndex is set to a different value.
    /// </summary>
    public event EventTabIndexChanged TabIndexChanged
    {
      add
      { EventTabIndexChanged nt;
        EventTabIndexChanged t = tabIndexChangedHandler;
        do {
          nt = t;
          EventTabIndexChanged lt = (EventTabIndexChanged)System.Delegate.Combine(nt, value);
          t = System.Threading.Interlocked.CompareExchange<EventTabIndexChanged>(ref tabIndexChangedHandler, lt, nt);
        } while (t != nt); }
      remove
      { EventTabIndexChanged nt;
        EventTabIndexChanged t = tabIndexChangedHandler;
        do {
          nt = t;
          EventTabIndexChanged lt = (EventTabIndexChanged)System.Delegate.Remove(nt, value);
          t = System.Threading.Interlocked.CompareExchange<EventTabIndexChanged>(ref tabIndexChangedHandler, lt, nt);
        } while (t != nt); }
    }

    /// <summary>
    /// Relays plain EventArgs to TabIndexChanged subscribers.
    /// </summary>
    private void WE_TabIndexChanged(object sender, System.EventArgs e)
    { if (tabIndexChangedHandler != null) tabIndexChangedHandler(sender, e); }
    
    /// <summary>
    /// Fires when the caption changes, including through the Text setter or ResetText.
    /// </summary>
    public event EventTextChanged TextChanged
    {
      add
      { EventTextChanged nt;
        EventTextChanged t = textChangedHandler;
        do {
          nt = t;
          EventTextChanged lt = (EventTextChanged)System.Delegate.Combine(nt, value);
          t = System.Threading.Interlocked.CompareExchange<EventTextChanged>(ref textChangedHandler, lt, nt);
        } while (t != nt); }
      remove
      { EventTextChanged nt;
        EventTextChanged t = textChangedHandler;
        do {
          nt = t;
          EventTextChanged lt = (EventTextChanged)System.Delegate.Remove(nt, value);
          t = System.Threading.Interlocked.CompareExchange<EventTextChanged>(ref textChangedHandler, lt, nt);
        } while (t != nt); }
    }

    /// <summary>
    /// Relays plain EventArgs to TextChanged subscribers.
    /// </summary>
    private void WE_TextChanged(object sender, System.EventArgs e)
    { if (textChangedHandler != null) textChangedHandler(sender, e); }
    
    /// <summary>
    /// Fires when the effective visibility changes, including through Show, Hide or a parent
    /// becoming hidden.
    /// </summary>
    public event EventVisibleChanged VisibleChanged
    {
      add
      { EventVisibleChanged nt;
        EventVisibleChanged t = visibleChangedHandler;
        do {
          nt = t;
          EventVisibleChanged lt = (EventVisibleChanged)System.Delegate.Combine(nt, value);
          t = System.Threading.Interlocked.CompareExchange<EventVisibleChanged>(ref visibleChangedHandler, lt, nt);
        } while (t != nt); }
      remove
      { EventVisibleChanged nt;
        EventVisibleChanged t = visibleChangedHandler;
        do {
          nt = t;
          EventVisibleChanged lt = (EventVisibleChanged)System.Delegate.Remove(nt, value);
          t = System.Threading.Interlocked.CompareExchange<EventVisibleChanged>(ref visibleChangedHandler, lt, nt);
        } while (t != nt); }
    }

    /// <summary>
    /// Relays plain EventArgs to VisibleChanged subscribers.
    /// </summary>
    private void WE_VisibleChanged(object sender, System.EventArgs e)
    { if (visibleChangedHandler != null) visibleChangedHandler(sender, e); }
    
    /// <summary>
    /// Fires when a drag is dropped on the box. Native drag events require AllowDrop to be true.
    /// </summary>
    public event EventDragDrop DragDrop
    {
      add
      { EventDragDrop nt;
        EventDragDrop t = dragDropHandler;
        do {
          nt = t;
          EventDragDrop lt = (EventDragDrop)System.Delegate.Combine(nt, value);
          t = System.Threading.Interlocked.CompareExchange<EventDragDrop>(ref dragDropHandler, lt, nt);
        } while (t != nt); }
      remove
      { EventDragDrop nt;
        EventDragDrop t = dragDropHandler;
        do {
          nt = t;
          EventDragDrop lt = (EventDragDrop)System.Delegate.Remove(nt, value);
          t = System.Threading.Interlocked.CompareExchange<EventDragDrop>(ref dragDropHandler, lt, nt);
        } while (t != nt); }
    }

    /// <summary>
    /// Passes the native DragEventArgs itself, so subscribers read Data and set Effect on the same
    /// object Windows Forms uses.
    /// </summary>
    private void WE_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
    { if (dragDropHandler != null) dragDropHandler(sender, e); }
    
    /// <summary>
    /// Fires when a drag first enters the box. Setting Effect here decides whether a drop is
    /// accepted.
    /// </summary>
    public event EventDragEnter DragEnter
    {
      add
      { EventDragEnter nt;
        EventDragEnter t = dragEnterHandler;
        do {
          nt = t;
          EventDragEnter lt = (EventDragEnter)System.Delegate.Combine(nt, value);
          t = System.Threading.Interlocked.CompareExchange<EventDragEnter>(ref dragEnterHandler, lt, nt);
        } while (t != nt); }
      remove
      { EventDragEnter nt;
        EventDragEnter t = dragEnterHandler;
        do {
          nt = t;
          EventDragEnter lt = (EventDragEnter)System.Delegate.Remove(nt, value);
          t = System.Threading.Interlocked.CompareExchange<EventDragEnter>(ref dragEnterHandler, lt, nt);
        } while (t != nt); }
    }

    /// <summary>
    /// Passes the native DragEventArgs through unwrapped, like WE_DragDrop.
    /// </summary>
    private void WE_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
    { if (dragEnterHandler != null) dragEnterHandler(sender, e); }
    
    /// <summary>
    /// Fires repeatedly while a drag moves over the box.
    /// </summary>
    public event EventDragOver DragOver
    {
      add
      { EventDragOver nt;
        EventDragOver t = dragOverHandler;
        do {
          nt = t;
          EventDragOver lt = (EventDragOver)System.Delegate.Combine(nt, value);
          t = System.Threading.Interlocked.CompareExchange<EventDragOver>(ref dragOverHandler, lt, nt);
        } while (t != nt); }
      remove
      { EventDragOver nt;
        EventDragOver t = dragOverHandler;
        do {
          nt = t;
          EventDragOver lt = (EventDragOver)System.Delegate.Remove(nt, value);
          t = System.Threading.Interlocked.CompareExchange<EventDragOver>(ref dragOverHandler, lt, nt);
        } while (t != nt); }
    }

    /// <summary>
    /// Passes the native DragEventArgs through, so the Effect set by each call updates the drag
    /// feedback.
    /// </summary>
    private void WE_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
    { if (dragOverHandler != null) dragOverHandler(sender, e); }
    
    /// <summary>
    /// Fires when a drag leaves without dropping. It carries only plain EventArgs.
    /// </summary>
    public event EventDragLeave DragLeave
    {
      add
      { EventDragLeave nt;
        EventDragLeave t = dragLeaveHandler;
        do {
          nt = t;
          EventDragLeave lt = (EventDragLeave)System.Delegate.Combine(nt, value);
          t = System.Threading.Interlocked.CompareExchange<EventDragLeave>(ref dragLeaveHandler, lt, nt);
        } while (t != nt); }
      remove
      { EventDragLeave nt;
        EventDragLeave t = dragLeaveHandler;
        do {
          nt = t;
          EventDragLeave lt = (EventDragLeave)System.Delegate.Remove(nt, value);
          t = System.Threading.Interlocked.CompareExchange<EventDragLeave>(ref dragLeaveHandler, lt, nt);
        } while (t != nt); }
    }

    /// <summary>
    /// Relays plain EventArgs to DragLeave subscribers.
    /// </summary>
    private void WE_DragLeave(object sender, System.EventArgs e)
    { if (dragLeaveHandler != null) dragLeaveHandler(sender, e); }
    
    /// <summary>
    /// Fires whenever the box repaints, for example after one of the Invalidate overloads.
    /// </summary>
    public event EventPaint Paint
    {
      add
      { EventPaint nt;
        EventPaint t = paintHandler;
        do {
          nt = t;
          EventPaint lt = (EventPaint)System.Delegate.Combine(nt, value);
          t = System.Threading.Interlocked.CompareExchange<EventPaint>(ref paintHandler, lt, nt);
        } while (t != nt); }
      remove
      { EventPaint nt;
        EventPaint t = paintHandler;
        do {
          nt = t;
          EventPaint lt = (EventPaint)System.Delegate.Remove(nt, value);
          t = System.Threading.Interlocked.CompareExchange<EventPaint>(ref paintHandler, lt, nt);
        } while (t != nt); }
    }

    /// <summary>
    /// Wraps the native PaintEventArgs in a ClPaintEventArgs only when someone subscribed. Its
    /// Graphics and clip area are valid only for this call, so subscribers must not keep them.
    /// </summary>
    private void WE_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
    {
      if (paintHandler == null)
        return;
      ClPaintEventArgs eArgs = new ClPaintEventArgs(e);
      paintHandler(sender, eArgs);
      e = (System.Windows.Forms.PaintEventArgs)eArgs.BaseEvent;
    }

    /// <summary>
    /// Fires when focus moves into the box or any child. Because a GroupBox itself is not
    /// selectable, this is the usual way to see focus arriving.
    /// </summary>
    public event EventEnter Enter
    {
      add
      { EventEnter nt;
        EventEnter t = enterHandler;
        do {
          nt = t;
          EventEnter lt = (EventEnter)System.Delegate.Combine(nt, value);
          t = System.Threading.Interlocked.CompareExchange<EventEnter>(ref enterHandler, lt, nt);
        } while (t != nt); }
      remove
      { EventEnter nt;
        EventEnter t = enterHandler;
        do {
          nt = t;
          EventEnter lt = (EventEnter)System.Delegate.Remove(nt, value);
          t = System.Threading.Interlocked.CompareExchange<EventEnter>(ref enterHandler, lt, nt);
        } while (t != nt); }
    }

    /// <summary>
    /// Relays plain EventArgs to Enter subscribers.
    /// </summary>
    private void WE_Enter(object sender, System.EventArgs e)
    { if (enterHandler != null) enterHandler(sender, e); }
    
    /// <summary>
    /// Fires only when the native control itself gains focus, not its children, so it seldom fires
    /// for a GroupBox.
    /// </summary>
    public event EventGotFocus GotFocus
    {
      add
      { EventGotFocus nt;
        EventGotFocus t = gotFocusHandler;
        do {
          nt = t;
          EventGotFocus lt = (EventGotFocus)System.Delegate.Combine(nt, value);
          t = System.Threading.Interlocked.CompareExchange<EventGotFocus>(ref gotFocusHandler, lt, nt);
        } while (t != nt); }
      remove
      { EventGotFocus nt;
        EventGotFocus t = gotFocusHandler;
        do {
          nt = t;
          EventGotFocus lt = (EventGotFocus)System.Delegate.Remove(nt, value);
          t = System.Threading.Interlocked.CompareExchange<EventGotFocus>(ref gotFocusHandler, lt, nt);
        } while (t != nt); }
    }

    /// <summary>
    /// Relays plain EventArgs to GotFocus subscribers.
    /// </summary>
    private void WE_GotFocus(object sender, System.EventArgs e)
    { if (gotFocusHandler != null) gotFocusHandler(sender, e); }
    
    /// <summary>
    /// Fires when focus moves from the box and all its children to a control outside, pairing with
    /// Enter.
    /// </summary>
    public event EventLeave Leave
    {
      add
      { EventLeave nt;
        EventLeave t = leaveHandler;
        do {
          nt = t;
          EventLeave lt = (EventLeave)System.Delegate.Combine(nt, value);
          t = System.Threading.Interlocked.CompareExchange<EventLeave>(ref leaveHandler, lt, nt);
        } while (t != nt); }
      remove
      { EventLeave nt;
        EventLeave t = leaveHandler;
        do {
          nt = t;
          EventLeave lt = (EventLeave)System.Delegate.Remove(nt, value);
          t = System.Threading.Interlocked.CompareExchange<EventLeave>(ref leaveHandler, lt, nt);
        } while (t != nt); }
    }

    /// <summary>
    /// Relays plain EventArgs to Leave subscribers.
    /// </summary>
    private void WE_Leave(object sender, System.EventArgs e)
    { if (leaveHandler != null) leaveHandler(sender, e); }
    
    /// <summary>
    /// Counterpart of GotFocus, and also limited to the native control itself.
    /// </summary>
    public event EventLostFocus LostFocus
    {
      add
      { EventLostFocus nt;
        EventLostFocus t = lostFocusHandler;
        do {
          nt = t;
          EventLostFocus lt = (EventLostFocus)System.Delegate.Combine(nt, value);
          t = System.Threading.Interlocked.CompareExchange<EventLostFocus>(ref lostFocusHandler, lt, nt);
        } while (t != nt); }
      remove
      { EventLostFocus nt;
        EventLostFocus t = lostFocusHandler;
        do {
          nt = t;
          EventLostFocus lt = (EventLostFocus)System.Delegate.Remove(nt, value);
          t = System.Threading.Interlocked.CompareExchange<EventLostFocus>(ref lostFocusHandler, lt, nt);
        } while (t != nt); }
    }

    /// <summary>
    /// Relays plain EventArgs to LostFocus subscribers.
    /// </summary>
    private void WE_LostFocus(object sender, System.EventArgs e)
    { if (lostFocusHandler != null) lostFocusHandler(sender, e); }
    
    /// <summary>
    /// Fires when the box loses mouse capture, including when Capture is set to false.
    /// </summary>
    public event EventMouseCaptureChanged MouseCaptureChanged
    {
      add
      { EventMouseCaptureChanged nt;
        EventMouseCaptureChanged t = mouseCaptureChangedHandler;
        do {
          nt = t;
          EventMouseCaptureChanged lt = (EventMouseCaptureChanged)System.Delegate.Combine(nt, value);
          t = System.Threading.Interlocked.CompareExchange<EventMouseCaptureChanged>(ref mouseCaptureChangedHandler, lt, nt);
        } while (t != nt); }
      remove
      { EventMouseCaptureChanged nt;
        EventMouseCaptureChanged t = mouseCaptureChangedHandler;
        do {
          nt = t;
          EventMouseCaptureChanged lt = (EventMouseCaptureChanged)System.Delegate.Remove(nt, value);
          t = System.Threading.Interlocked.CompareExchange<EventMouseCaptureChanged>(ref mouseCaptureChangedHandler, lt, nt);
        } while (t != nt); }
    }

    /// <summary>
    /// Relays plain EventArgs to MouseCaptureChanged subscribers.
    /// </summary>
    private void WE_MouseCaptureChanged(object sender, System.EventArgs e)
    { if (mouseCaptureChangedHandler != null) mouseCaptureChangedHandler(sender, e); }
    
    /// <summary>
    /// Fires once after the pointer rests over the box for the system hover time. It fires again
    /// only after the pointer leaves and re-enters.
    /// </summary>
    public event EventMouseHover MouseHover
    {
      add
      { EventMouseHover nt;
        EventMouseHover t = mouseHoverHandler;
        do {
          nt = t;
          EventMouseHover lt = (EventMouseHover)System.Delegate.Combine(nt, value);
          t = System.Threading.Interlocked.CompareExchange<EventMouseHover>(ref mouseHoverHandler, lt, nt);
        } while (t != nt); }
      remove
      { EventMouseHover nt;
        EventMouseHover t = mouseHoverHandler;
        do {
          nt = t;
          EventMouseHover lt = (EventMouseHover)System.Delegate.Remove(nt, value);
          t = System.Threading.Interlocked.CompareExchange<EventMouseHover>(ref mouseHoverHandler, lt, nt);
        } while (t != nt); }
    }

    /// <summary>
    /// Relays plain EventArgs to MouseHover subscribers.
    /// </summary>
    private void WE_MouseHover(object sender, System.EventArgs e)
    { if (mouseHoverHandler != null) mouseHoverHandler(sender, e); }
    
    /// <summary>
    /// Fires when the wheel turns while the box has focus. Its Delta is a multiple of 120 per
    /// notch, so one notch away from the user gives +120.
    /// </summary>
    public event EventMouseWheel MouseWheel
    {
      add
      { EventMouseWheel nt;
        EventMouseWheel t = mouseWheelHandler;
        do {
          nt = t;
          EventMouseWheel lt = (EventMouseWheel)System.Delegate.Combine(nt, value);
          t = System.Threading.Interlocked.CompareExchange<EventMouseWheel>(ref mouseWheelHandler, lt, nt);
        } while (t != nt); }
      remove
      { EventMouseWheel nt;
        EventMouseWheel t = mouseWheelHandler;
        do {
          nt = t;
          EventMouseWheel lt = (EventMouseWheel)System.Delegate.Remove(nt, value);
          t = System.Threading.Interlocked.CompareExchange<EventMouseWheel>(ref mouseWheelHandler, lt, nt);
        } while (t != nt); }
    }

    /// <summary>
    /// Same wrap-and-relay steps as the other mouse forwarders, with the Delta carried inside the
    /// wrapped arguments.
    /// </summary>
    private void WE_MouseWheel(object sender, System.Windows.Forms.MouseEventArgs e)
    {
      if (mouseWheelHandler == null)
        return;
      ClMouseEventArgs eArgs = new ClMouseEventArgs(e);
      mouseWheelHandler(sender, eArgs);
      e = (System.Windows.Forms.MouseEventArgs)eArgs.BaseEvent;
    }

    /// <summary>
    /// Fires when the box moves, alongside LocationChanged.
    /// </summary>
    public event EventMove Move
    {
      add
      { EventMove nt;
        EventMove t = moveHandler;
        do {
          nt = t;
          EventMove lt = (EventMove)System.Delegate.Combine(nt, value);
          t = System.Threading.Interlocked.CompareExchange<EventMove>(ref moveHandler, lt, nt);
        } while (t != nt); }
      remove
      { EventMove nt;
        EventMove t = moveHandler;
        do {
          nt = t;
          EventMove lt = (EventMove)System.Delegate.Remove(nt, value);
          t = System.Threading.Interlocked.CompareExchange<EventMove>(ref moveHandler, lt, nt);
        } while (t != nt); }
    }

    /// <summary>
    /// Relays plain EventArgs to Move subscribers.
    /// </summary>
    private void WE_Move(object sender, System.EventArgs e)
    { if (moveHandler != null) moveHandler(sender, e); }
    
    /// <summary>
    /// Fires when the box is resized, alongside SizeChanged.
    /// </summary>
    public event EventResize Resize
    {
      add
      { EventResize nt;
        EventResize t = resizeHandler;
        do {
          nt = t;
          EventResize lt = (EventResize)System.Delegate.Combine(nt, value);
          t = System.Threading.Interlocked.CompareExchange<EventResize>(ref resizeHandler, lt, nt);
        } while (t != nt); }
      remove
      { EventResize nt;
        EventResize t = resizeHandler;
        do {
          nt = t;
          EventResize lt = (EventResize)System.Delegate.Remove(nt, value);
          t = System.Threading.Interlocked.CompareExchange<EventResize>(ref resizeHandler, lt, nt);
        } while (t != nt); }
    }

    /// <summary>
    /// Relays plain EventArgs to Resize subscribers.
    /// </summary>
    private void WE_Resize(object sender, System.EventArgs e)
    { if (resizeHandler != null) resizeHandler(sender, e); }
    
    /// <summary>
    /// Fires when the native control is disposed. After that, reading members of this wrapper
    /// reaches a disposed control.
    /// </summary>
    public event EventDisposed Disposed
    {
      add
      { EventDisposed nt;
        EventDisposed t = disposedHandler;
        do {
          nt = t;
          EventDisposed lt = (EventDisposed)System.Delegate.Combine(nt, value);
          t = System.Threading.Interlocked.CompareExchange<EventDisposed>(ref disposedHandler, lt, nt);
        } while (t != nt); }
      remove
      { EventDisposed nt;
        EventDisposed t = disposedHandler;
        do {
          nt = t;
          EventDisposed lt = (EventDisposed)System.Delegate.Remove(nt, value);
          t = System.Threading.Interlocked.CompareExchange<EventDisposed>(ref disposedHandler, lt, nt);
        } while (t != nt); }
    }

    /// <summary>
    /// Relays plain EventArgs to Disposed subscribers.
    /// </summary>
    private void WE_Disposed(object sender, System.EventArgs e)
    { if (disposedHandler != null) disposedHandler(sender, e); }
    

    /// <summary>
    /// Called once by each constructor. A second call would subscribe every forwarder again, and
    /// each event would then reach its subscribers twice. The delegates registered here reference
    /// this wrapper, so it stays reachable for as long as the native control is.
    /// </summary>
    private void InitEvents()
    {
      // The order of these subscriptions does not matter, because each native event gets its own
      // forwarder.
      internalObject.AutoSizeChanged += new System.EventHandler(WE_AutoSizeChanged);
      internalObject.TabStopChanged += new System.EventHandler(WE_TabStopChanged);
      internalObject.Click += new System.EventHandler(WE_Click);
      // Click and MouseClick are hooked separately, so one physical click reaches both the Click
      // and MouseClick subscribers.
      internalObject.MouseClick += new System.Windows.Forms.MouseEventHandler(WE_MouseClick);
      internalObject.DoubleClick += new System.EventHandler(WE_DoubleClick);
      internalObject.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(WE_MouseDoubleClick);
      internalObject.KeyUp += new System.Windows.Forms.KeyEventHandler(WE_KeyUp);
      internalObject.KeyDown += new System.Windows.Forms.KeyEventHandler(WE_KeyDown);
      // KeyPress uses its own delegate type, KeyPressEventHandler, to match the unwrapped
      // arguments WE_KeyPress passes on.
      internalObject.KeyPress += new System.Windows.Forms.KeyPressEventHandler(WE_KeyPress);
      internalObject.MouseDown += new System.Windows.Forms.MouseEventHandler(WE_MouseDown);
      internalObject.MouseUp += new System.Windows.Forms.MouseEventHandler(WE_MouseUp);
      internalObject.MouseMove += new System.Windows.Forms.MouseEventHandler(WE_MouseMove);
      internalObject.MouseEnter += new System.EventHandler(WE_MouseEnter);
      internalObject.MouseLeave += new System.EventHandler(WE_MouseLeave);
      internalObject.BackColorChanged += new System.EventHandler(WE_BackColorChanged);
      internalObject.BackgroundImageChanged += new System.EventHandler(WE_BackgroundImageChanged);
      internalObject.BackgroundImageLayoutChanged += new System.EventHandler(WE_BackgroundImageLayoutChanged);
      internalObject.ClientSizeChanged += new System.EventHandler(WE_ClientSizeChanged);
      internalObject.CursorChanged += new System.EventHandler(WE_CursorChanged);
      internalObject.DockChanged += new System.EventHandler(WE_DockChanged);
      internalObject.EnabledChanged += new System.EventHandler(WE_EnabledChanged);
      internalObject.FontChanged += new System.EventHandler(WE_FontChanged);
      internalObject.ForeColorChanged += new System.EventHandler(WE_ForeColorChanged);
      internalObject.LocationChanged += new System.EventHandler(WE_LocationChanged);
      internalObject.MarginChanged += new System.EventHandler(WE_MarginChanged);
      internalObject.RegionChanged += new System.EventHandler(WE_RegionChanged);
      internalObject.RightToLeftChanged += new System.EventHandler(WE_RightToLeftChanged);
      internalObject.SizeChanged += new System.EventHandler(WE_SizeChanged);
      internalObject.TabIndexChanged += new System.EventHandler(WE_TabIndexChanged);
      internalObject.TextChanged += new System.EventHandler(WE_TextChanged);
      internalObject.VisibleChanged += new System.EventHandler(WE_VisibleChanged);
      // The three drag events with data use DragEventHandler, while DragLeave below uses plain
      // EventHandler.
      internalObject.DragDrop += new System.Windows.Forms.DragEventHandler(WE_DragDrop);
      internalObject.DragEnter += new System.Windows.Forms.DragEventHandler(WE_DragEnter);
      internalObject.DragOver += new System.Windows.Forms.DragEventHandler(WE_DragOver);
      internalObject.DragLeave += new System.EventHandler(WE_DragLeave);
      // Paint gets a PaintEventHandler because its forwarder needs the PaintEventArgs to build a
      // ClPaintEventArgs.
      internalObject.Paint += new System.Windows.Forms.PaintEventHandler(WE_Paint);
      internalObject.Enter += new System.EventHandler(WE_Enter);
      internalObject.GotFocus += new System.EventHandler(WE_GotFocus);
      internalObject.Leave += new System.EventHandler(WE_Leave);
      internalObject.LostFocus += new System.EventHandler(WE_LostFocus);
      internalObject.MouseCaptureChanged += new System.EventHandler(WE_MouseCaptureChanged);
      internalObject.MouseHover += new System.EventHandler(WE_MouseHover);
      // MouseWheel shares MouseEventHandler with the other pointer events, since the wheel Delta
      // travels in MouseEventArgs.
      internalObject.MouseWheel += new System.Windows.Forms.MouseEventHandler(WE_MouseWheel);
      internalObject.Move += new System.EventHandler(WE_Move);
      internalObject.Resize += new System.EventHandler(WE_Resize);
      // Subscribed last, and it is the only hook here that reports the native control's end of
      // life.
      internalObject.Disposed += new System.EventHandler(WE_Disposed);
    }


    #endregion

  }
}
