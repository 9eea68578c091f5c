/*
 * Wraps a Windows Forms PictureBox behind the engine's IPictureBox interface. Every property and
 * method forwards to one private native PictureBox. Engine wrapper arguments such as ClImage,
 * ClSize, ClPoint and ClRectangle are unwrapped through their NativeObject members, and native
 * results are wrapped in new instances of them. Enum values pass through the I2W_ and W2I_ helper
 * pairs. Events run the other way: InitEvents attaches a private WE_ handler to each native event,
 * and that handler raises the wrapper event held in a private delegate field. Subscribers reach
 * those fields through custom add and remove accessors built on a lock-free compare-exchange loop.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms;
using GUIEngine.WorkBench.ControlEventArgs;

namespace GUIEngine.WorkBench.ControlContainer {
    /// <summary>
    /// The class holds no state of its own apart from the native control and one delegate field per
    /// event. Every call goes straight to the native PictureBox on the calling thread, so the usual
    /// Windows Forms rule applies: touch the control only from the thread that owns its handle, or
    /// go through Invoke or BeginInvoke.
    /// </summary>
    public class ClPictureBox : ClControlItem, IPictureBox {
        /// <summary>
        /// The single native control behind every member. It is assigned only in the constructors,
        /// so each wrapper stays bound to one PictureBox for its whole life, and all getters,
        /// setters and event handlers act on that one instance.
        /// </summary>
        private System.Windows.Forms.PictureBox internalObject;

        #region Control Events
        /// <summary>
        /// Backing delegate for the CausesValidationChanged event. It is null until the first
        /// subscriber is added, and it goes back to null when Delegate.Remove takes out the last
        /// one. Every field in this region follows that rule and is read only by its own add/remove
        /// accessor pair and its WE_ handler.
        /// </summary>
        private EventCausesValidationChanged CausesValidationChangedEvent;
        private EventForeColorChanged ForeColorChangedEvent;
        private EventFontChanged FontChangedEvent;
        /// <summary>
        /// Holds subscribers to completion of an image load. WE_LoadCompleted invokes it with the
        /// native AsyncCompletedEventArgs, unwrapped.
        /// </summary>
        private EventLoadCompleted LoadCompletedEvent;
        /// <summary>
        /// Holds subscribers to load progress. WE_LoadProgressChanged invokes it with the native
        /// ProgressChangedEventArgs, unwrapped.
        /// </summary>
        private EventLoadProgressChanged LoadProgressChangedEvent;
        private EventRightToLeftChanged RightToLeftChangedEvent;
        private EventSizeModeChanged SizeModeChangedEvent;
        private EventTabStopChanged TabStopChangedEvent;
        private EventTabIndexChanged TabIndexChangedEvent;
        private EventTextChanged TextChangedEvent;
        private EventEnter EnterEvent;
        /// <summary>
        /// Unlike most fields here, the key up and key down delegates are invoked with engine
        /// ClKeyEventArgs wrappers rather than the native arguments.
        /// </summary>
        private EventKeyUp KeyUpEvent;
        private EventKeyDown KeyDownEvent;
        private EventKeyPress KeyPressEvent;
        private EventLeave LeaveEvent;
        private EventAutoSizeChanged AutoSizeChangedEvent;
        private EventBackColorChanged BackColorChangedEvent;
        private EventBackgroundImageChanged BackgroundImageChangedEvent;
        private EventBackgroundImageLayoutChanged BackgroundImageLayoutChangedEvent;
        private EventClientSizeChanged ClientSizeChangedEvent;
        private EventCursorChanged CursorChangedEvent;
        private EventDockChanged DockChangedEvent;
        private EventEnabledChanged EnabledChangedEvent;
        private EventLocationChanged LocationChangedEvent;
        private EventMarginChanged MarginChangedEvent;
        private EventRegionChanged RegionChangedEvent;
        private EventSizeChanged SizeChangedEvent;
        private EventVisibleChanged VisibleChangedEvent;
        private EventClick ClickEvent;
        private EventDragDrop DragDropEvent;
        private EventDragEnter DragEnterEvent;
        private EventDragOver DragOverEvent;
        private EventDragLeave DragLeaveEvent;
        /// <summary>
        /// Invoked with a ClPaintEventArgs wrapper built around the native PaintEventArgs for each
        /// paint pass.
        /// </summary>
        private EventPaint PaintEvent;
        private EventDoubleClick DoubleClickEvent;
        private EventGotFocus GotFocusEvent;
        private EventLostFocus LostFocusEvent;
        /// <summary>
        /// Each of the mouse button, move and wheel delegates is invoked with a new
        /// ClMouseEventArgs wrapper; MouseEnter, MouseLeave, MouseHover and MouseCaptureChanged get
        /// plain EventArgs.
        /// </summary>
        private EventMouseClick MouseClickEvent;
        private EventMouseDoubleClick MouseDoubleClickEvent;
        private EventMouseCaptureChanged MouseCaptureChangedEvent;
        private EventMouseDown MouseDownEvent;
        private EventMouseEnter MouseEnterEvent;
        private EventMouseLeave MouseLeaveEvent;
        private EventMouseHover MouseHoverEvent;
        private EventMouseMove MouseMoveEvent;
        private EventMouseUp MouseUpEvent;
        private EventMouseWheel MouseWheelEvent;
        private EventMove MoveEvent;
        private EventResize ResizeEvent;
        private EventValidated ValidatedEvent;
        private EventParentChanged ParentChangedEvent;
        private EventDisposed DisposedEvent;
        #endregion Control Events

        #region NativeObject
        /// <summary>
        /// Returns the native PictureBox typed as object, so callers need a cast to use it as a
        /// control. It is the same instance that NativeObject returns.
        /// </summary>
        public object InternalObject {
            get{ return internalObject; }
        }
        /// <summary>
        /// Typed access to the native control for code in the same assembly. Other wrappers expose
        /// the same kind of property, and this class reads it from ClImage, ClSize and the rest
        /// when it unwraps their arguments.
        /// </summary>
        internal System.Windows.Forms.PictureBox NativeObject {
            get{ return internalObject; }
        }
        #endregion NativeObject
        
        #region Constructors
        /// <summary>
        /// Creates a new native PictureBox and also stores it in the inherited Control member.
        /// Unlike the other two constructors, this one does not call InitEvents, so events raised
        /// by the native control are not forwarded to subscribers of this wrapper. It also leaves
        /// ID, Name, Text and Context as the base class sets them.
        /// </summary>
        public ClPictureBox()
        {
			// The native control must exist before the next line can hand it to the base class.
			// The reverse order would give base.Control a null reference.
			internalObject = new System.Windows.Forms.PictureBox();
            // Stores the same instance in the inherited Control member, so this class and its base
            // act on one PictureBox.
            base.Control = internalObject;
        }

        /// <summary>
        /// Creates a native PictureBox, sets Context, Name and Text, assigns ID and wires events.
        /// Any native event raised during the Context, Name or Text assignments happens before
        /// InitEvents attaches the WE_ handlers, so it is not forwarded. No subscriber could exist
        /// yet in any case.
        /// </summary>
        public ClPictureBox( string Name, string Text, string Context )
        {
			internalObject = new System.Windows.Forms.PictureBox();
            base.Control = internalObject;
            this.Context = Context;
			this.Name = Name;
			this.Text = Text;
            // Only this constructor assigns the inherited ID, and it always uses 6. Wrappers built
            // with the default constructor or around an existing PictureBox keep the base value.
            base.ID = 6;
            // Event wiring comes last. InitEvents dereferences internalObject for every
            // subscription, so running it before the assignment above would throw a
            // NullReferenceException.
            this.InitEvents();
		}
        #endregion Constructors

        /// <summary>
        /// Overrides the base hook with an empty body. The location and size arguments are ignored,
        /// and the control keeps whatever bounds it already had.
        /// </summary>
        public override void InitForPopulation(IPoint location, ISize size)
        {
        }

        /// <summary>
        /// Wraps an existing native PictureBox instead of creating one, and wires events to it. If
        /// two wrappers are built over the same control, each attaches its own WE_ handlers, so
        /// each forwards every native event to its own subscribers. A null obj is stored as given,
        /// and InitEvents then throws a NullReferenceException.
        /// </summary>
        public ClPictureBox( System.Windows.Forms.PictureBox obj ) {
            this.internalObject = obj;
            // This is the same assignment as base.Control in the other constructors. The class
            // declares no Control member of its own, so this resolves to the inherited one.
            this.Control = internalObject;
            this.InitEvents();
		}
        #region Public Interface Implementation
        #region IControl

        #region implements only IPictureBox
        /// <summary>
        /// Moves the native control to the front of its parent's z-order, so it draws over
        /// overlapping siblings.
        /// </summary>
        public void BringToFront()
        {
            internalObject.BringToFront();
        }
        #endregion implements only IPictureBox

        #region implements IPictureBox
        #region Accessors
        /// <summary>
        /// When true, the native control accepts dragged data. That setting is what lets the native
        /// DragEnter, DragOver, DragDrop and DragLeave events reach the WE_ drag handlers further
        /// down.
        /// </summary>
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
        /// <summary>
        /// The getter converts the native value through EnumBorderStyle.I2W_BorderStyle. The setter
        /// converts the other way with W2I_BorderStyle and casts the result to
        /// System.Windows.Forms.BorderStyle. The other enum-typed properties below use the same
        /// pairing, each with its own Enum helper class.
        /// </summary>
        public BorderStyle BorderStyle
        {
            get
            {
                return EnumBorderStyle.I2W_BorderStyle( internalObject.BorderStyle );
            }
            set
            {
                internalObject.BorderStyle = (System.Windows.Forms.BorderStyle)EnumBorderStyle.W2I_BorderStyle( value );
            }
        }
        /// <summary>
        /// Forwarded unchanged. A change raises the native CausesValidationChanged event, which
        /// WE_CausesValidationChanged passes on when events are wired.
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
        /// The getter wraps whatever the native property holds in a new ClImage on every read, with
        /// no null check, unlike Image. The setter accepts only a ClImage. Any other IImage, or
        /// null, leaves obj null, and reading obj.NativeObject then throws a
        /// NullReferenceException.
        /// </summary>
        public IImage ErrorImage
        {
            get
            {
                return new ClImage(internalObject.ErrorImage);
            }
            set
            {
                ClImage obj = value as ClImage;
                internalObject.ErrorImage = obj.NativeObject;
            }
        }
        /// <summary>
        /// Color is a System.Drawing struct, so it passes through without a wrapper. A change
        /// raises the native ForeColorChanged event.
        /// </summary>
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
        /// Reads return a new ClFont around the native Font each time, so two reads are separate
        /// wrapper objects. The setter needs a ClFont, and anything else throws a
        /// NullReferenceException at obj.NativeObject, as in ErrorImage.
        /// </summary>
        public IFont Font
        {
            get
            {
                return new ClFont( internalObject.Font );
            }
            set
            {
                ClFont obj = value as ClFont;
                internalObject.Font = obj.NativeObject;
            }
        }
        /// <summary>
        /// Overrides the base Image and, unlike the other image properties, maps null in both
        /// directions. A native null image reads as null instead of a wrapper, and assigning null
        /// clears the native image. A non-null value that is not a ClImage still throws a
        /// NullReferenceException at obj.NativeObject.
        /// </summary>
        public override IImage Image
        {
            get
            {
                if( internalObject.Image == null )
                    return null;
                return new ClImage( internalObject.Image );
            }
            set
            {
                // The early return keeps the ClImage cast below from running on null, which is
                // what makes null a valid way to clear the picture.
                if( value == null )
                {
                    internalObject.Image = null;
                    return;
                }
                ClImage obj = value as ClImage;
                internalObject.Image = obj.NativeObject;
            }
        }
        /// <summary>
        /// The path or URL that Load() and LoadAsync() with no argument read from. The string goes
        /// to the native control unchanged, with no checking here.
        /// </summary>
        public string ImageLocation
        {
            get
            {
                return internalObject.ImageLocation;
            }
            set
            {
                internalObject.ImageLocation = value;
            }
        }
        /// <summary>
        /// The image the native control shows while another image is loading. It follows the same
        /// wrap and unwrap rules as ErrorImage, including a NullReferenceException on a null or
        /// non-ClImage value.
        /// </summary>
        public IImage InitialImage
        {
            get
            {
                return new ClImage( internalObject.InitialImage );
            }
            set
            {
                ClImage obj = value as ClImage;
                internalObject.InitialImage = obj.NativeObject;
            }
        }
        /// <summary>
        /// Converted through the EnumRightToLeft helpers in both directions. A change raises the
        /// native RightToLeftChanged event, forwarded by WE_RightToLeftChanged.
        /// </summary>
        public RightToLeft RightToLeft
        {
            get
            {
                return EnumRightToLeft.I2W_RightToLeft( internalObject.RightToLeft );
            }
            set
            {
                internalObject.RightToLeft = (System.Windows.Forms.RightToLeft)EnumRightToLeft.W2I_RightToLeft( value );
            }
        }
        /// <summary>
        /// Decides how the native control fits the image into its bounds, for example stretching it
        /// or centring it. Values go through EnumPictureBoxSizeMode, and a change raises
        /// SizeModeChanged.
        /// </summary>
        public PictureBoxSizeMode SizeMode
        {
            get
            {
                return EnumPictureBoxSizeMode.I2W_PictureBoxSizeMode( internalObject.SizeMode );
            }
            set
            {
                internalObject.SizeMode = (System.Windows.Forms.PictureBoxSizeMode)EnumPictureBoxSizeMode.W2I_PictureBoxSizeMode( value );
            }
        }
        /// <summary>
        /// Forwarded unchanged. A change raises the native TabStopChanged event.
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
        /// <summary>
        /// Position in the parent's tab order. It is forwarded unchanged, and a change raises
        /// TabIndexChanged.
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
        /// Forwarded unchanged. The native control reads it when it loads an image, to decide
        /// whether the load blocks the caller.
        /// </summary>
        public bool WaitOnLoad
        {
            get
            {
                return internalObject.WaitOnLoad;
            }
            set
            {
                internalObject.WaitOnLoad = value;
            }
        }
        #endregion Accessors

        #region Modifiers
        /// <summary>
        /// Cancels an asynchronous load started by LoadAsync. It has nothing to cancel after a
        /// synchronous Load.
        /// </summary>
        public void CancelAsync()
        {
            internalObject.CancelAsync();
        }

        /// <summary>
        /// Loads synchronously from the current ImageLocation and blocks the calling thread until
        /// the image has been read.
        /// </summary>
        public void Load()
        {
            internalObject.Load();
        }

        /// <summary>
        /// Sets the native ImageLocation to url and loads it synchronously, so ImageLocation
        /// afterwards reads back this url.
        /// </summary>
        public void Load(string url)
        {
            internalObject.Load(url);
        }

        /// <summary>
        /// Starts loading from ImageLocation without blocking. Progress and completion arrive
        /// through the native LoadProgressChanged and LoadCompleted events, which InitEvents hooks.
        /// Subscribers to this wrapper therefore hear about them only if the wrapper came from a
        /// constructor that called InitEvents.
        /// </summary>
        public void LoadAsync()
        {
            internalObject.LoadAsync();
        }

        /// <summary>
        /// Same as LoadAsync(), but it first makes url the native ImageLocation.
        /// </summary>
        public void LoadAsync(string url)
        {
            internalObject.LoadAsync(url);
        }

        /// <summary>
        /// Returns the native input method mode to its default.
        /// </summary>
        public void ResetImeMode()
        {
            internalObject.ResetImeMode();
        }
        #endregion Modifiers
        #endregion implements IPictureBox
        #endregion IControl

        #region IControl
        #region Accessors
        /// <summary>
        /// Converted with the EnumAnchorStyles helpers. Anchor is a flags value, so a combination
        /// such as top plus left passes through W2I_AnchorStyles as one value and is cast to the
        /// native AnchorStyles.
        /// </summary>
        public AnchorStyles Anchor
        {
            get
            {
                return EnumAnchorStyles.I2W_AnchorStyles( internalObject.Anchor );
            }
            set
            {
                internalObject.Anchor = (System.Windows.Forms.AnchorStyles)EnumAnchorStyles.W2I_AnchorStyles( value );
            }
        }
        /// <summary>
        /// Forwarded unchanged. A change raises the native AutoSizeChanged event, forwarded by
        /// WE_AutoSizeChanged.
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
        /// The getter wraps the native Point in a new ClPoint. The setter accepts only a ClPoint,
        /// and any other IPoint or null throws a NullReferenceException at obj.NativeObject.
        /// </summary>
        public IPoint AutoScrollOffset
        {
            get
            {
                return new ClPoint( internalObject.AutoScrollOffset );
            }
            set
            {
                ClPoint obj = value as ClPoint;
                internalObject.AutoScrollOffset = obj.NativeObject;
            }
        }
        /// <summary>
        /// Passed through as a System.Drawing.Color. A change raises BackColorChanged.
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
        /// Unlike Image, the getter has no null check and always builds a ClImage, even when the
        /// native control has no background image. The setter needs a ClImage.
        /// </summary>
        public IImage BackgroundImage
        {
            get
            {
                return new ClImage( internalObject.BackgroundImage );
            }
            set
            {
                ClImage obj = value as ClImage;
                internalObject.BackgroundImage = obj.NativeObject;
            }
        }
        /// <summary>
        /// Converted through the EnumImageLayout helpers. A change raises the native
        /// BackgroundImageLayoutChanged event.
        /// </summary>
        public ImageLayout BackgroundImageLayout
        {
            get 
            {
                return EnumImageLayout.I2W_ImageLayout( internalObject.BackgroundImageLayout );
            }
            set
            {
                internalObject.BackgroundImageLayout = (System.Windows.Forms.ImageLayout)EnumImageLayout.W2I_ImageLayout( value );
            }
        }
        /// <summary>
        /// Read-only. The native control computes it as Top plus Height, so Top 10 and Height 50
        /// give 60.
        /// </summary>
        public int Bottom
        {
            get
            {
                return internalObject.Bottom;
            }
        }
        /// <summary>
        /// Position and size in the parent's coordinates, wrapped in a new ClRectangle on each
        /// read. Setting it needs a ClRectangle and can raise LocationChanged, SizeChanged, Move
        /// and Resize.
        /// </summary>
        public IRectangle Bounds
        {
            get
            {
                return new ClRectangle( internalObject.Bounds );
            }
            set
            {
                ClRectangle obj = value as ClRectangle;
                internalObject.Bounds = obj.NativeObject;
            }
        }
        /// <summary>
        /// Read-only and forwarded as is; the native control decides whether it can take focus.
        /// </summary>
        public bool CanFocus
        {
            get
            {
                return internalObject.CanFocus;
            }
        }
        /// <summary>
        /// Read-only and forwarded as is from the native control.
        /// </summary>
        public bool CanSelect
        {
            get
            {
                return internalObject.CanSelect;
            }
        }
        /// <summary>
        /// While true, the native control receives mouse input even when the pointer is outside it.
        /// A change raises MouseCaptureChanged.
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
        /// Read-only. It returns a new ClRectangle around the native client rectangle, whose origin
        /// is the client area's top-left corner.
        /// </summary>
        public IRectangle ClientRectangle
        {
            get
            {
                return new ClRectangle(internalObject.ClientRectangle);
            }
        }
        /// <summary>
        /// Size of the client area, excluding borders. It follows the same wrapper rules as Size,
        /// with a ClSize required when setting.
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
        /// <summary>
        /// Read-only string taken straight from the native control.
        /// </summary>
        public string CompanyName
        {
            get
            {
                return internalObject.CompanyName;
            }
        }
        /// <summary>
        /// True when the native control or one of its children has focus.
        /// </summary>
        public bool ContainsFocus
        {
            get
            {
                return internalObject.ContainsFocus;
            }
        }
        /// <summary>
        /// The getter wraps the native ContextMenu in a new ClContextMenu on every read, without a
        /// null check. The setter requires a ClContextMenu.
        /// </summary>
        public IContextMenu ContextMenu
        {
            get
            {
                return new ClContextMenu( internalObject.ContextMenu );
            }
            set
            {
                ClContextMenu obj = value as ClContextMenu;
                internalObject.ContextMenu = obj.NativeObject;
            }
        }
        /// <summary>
        /// Each read wraps the native child collection in a new ClControlCollection. Changes made
        /// through it are made on the native collection that backs it.
        /// </summary>
        public IControlCollection Controls
        {
            get
            {
                return new ClControlCollection( internalObject.Controls );
            }
        }
        /// <summary>
        /// Read-only. Reports whether the native control has been fully created.
        /// </summary>
        public bool Created
        {
            get
            {
                return internalObject.Created;
            }
        }
        /// <summary>
        /// The getter wraps the native Cursor in a new ClCursor. The setter requires a ClCursor,
        /// and a change raises CursorChanged.
        /// </summary>
        public ICursor Cursor
        {
            get
            {
                return new ClCursor( internalObject.Cursor );
            }
            set
            {
                ClCursor obj = value as ClCursor;
                internalObject.Cursor = obj.NativeObject;
            }
        }
        /// <summary>
        /// Each read returns a new ClControlBindingsCollection wrapper over the native DataBindings
        /// collection.
        /// </summary>
        public IControlBindingsCollection DataBindings
        {
            get
            {
                return new ClControlBindingsCollection( internalObject.DataBindings );
            }
        }
        /// <summary>
        /// Read-only area available for content, wrapped in a new ClRectangle.
        /// </summary>
        public IRectangle DisplayRectangle
        {
            get
            {
                return new ClRectangle(internalObject.DisplayRectangle);
            }
        }
        /// <summary>
        /// True once the native control has been disposed, for example through Dispose below. After
        /// that, most native members throw ObjectDisposedException.
        /// </summary>
        public bool IsDisposed
        {
            get
            {
                return internalObject.IsDisposed;
            }
        }
        /// <summary>
        /// True only while the native control is in the middle of disposing.
        /// </summary>
        public bool Disposing
        {
            get
            {
                return internalObject.Disposing;
            }
        }
        /// <summary>
        /// Converted with the EnumDockStyle helpers. A change raises DockChanged and can also
        /// change Location and Size as the parent lays the control out.
        /// </summary>
        public DockStyle Dock
        {
            get
            {
                return EnumDockStyle.I2W_DockStyle( internalObject.Dock );
            }
            set
            {
                internalObject.Dock = (System.Windows.Forms.DockStyle)EnumDockStyle.W2I_DockStyle( value );
            }
        }
        /// <summary>
        /// Forwarded unchanged. A change raises EnabledChanged.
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
        /// <summary>
        /// Read-only. True when the native control itself holds keyboard focus.
        /// </summary>
        public bool Focused
        {
            get
            {
                return internalObject.Focused;
            }
        }
        /// <summary>
        /// Reading Handle creates the native window if it does not exist yet, so it has a side
        /// effect. Use IsHandleCreated to check without creating.
        /// </summary>
        public IntPtr Handle
        {
            get
            {
                return internalObject.Handle;
            }
        }
        /// <summary>
        /// True when the native control has at least one child in its Controls collection.
        /// </summary>
        public bool HasChildren
        {
            get
            {
                return internalObject.HasChildren;
            }
        }
        /// <summary>
        /// Forwarded unchanged. A change raises SizeChanged, ClientSizeChanged and Resize through
        /// the handlers InitEvents wires.
        /// </summary>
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
        /// <summary>
        /// Checks whether the native window exists without creating it, unlike reading Handle.
        /// </summary>
        public bool IsHandleCreated
        {
            get
            {
                return internalObject.IsHandleCreated;
            }
        }
        /// <summary>
        /// True when the caller is on a thread other than the one that owns the native handle. In
        /// that case, use Invoke or BeginInvoke below instead of touching the control directly.
        /// </summary>
        public bool InvokeRequired
        {
            get
            {
                return internalObject.InvokeRequired;
            }
        }
        /// <summary>
        /// Forwarded unchanged to the native control's accessibility setting.
        /// </summary>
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
        /// <summary>
        /// Read-only. Reports whether the native window has a mirrored layout.
        /// </summary>
        public bool IsMirrored
        {
            get
            {
                return internalObject.IsMirrored;
            }
        }
        /// <summary>
        /// X coordinate in the parent. Setting it moves the control and raises LocationChanged and
        /// Move.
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
        /// Overrides the base Location. The getter wraps the native Point in a new ClPoint. The
        /// setter needs a ClPoint and throws a NullReferenceException for any other IPoint or null.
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
        /// Upper bound the native control applies to its size. It follows the same ClSize wrap and
        /// unwrap rules as Size.
        /// </summary>
        public ISize MaximumSize
        {
            get
            {
                return new ClSize( internalObject.MaximumSize );
            }
            set
            {
                ClSize obj = value as ClSize;
                internalObject.MaximumSize = obj.NativeObject;
            }
        }
        /// <summary>
        /// Lower bound the native control applies to its size. The setter needs a ClSize.
        /// </summary>
        public ISize MinimumSize
        {
            get
            {
                return new ClSize( internalObject.MinimumSize );
            }
            set
            {
                ClSize obj = value as ClSize;
                internalObject.MinimumSize = obj.NativeObject;
            }
        }
        /// <summary>
        /// The getter wraps the native parent in a plain ClControl, not in a wrapper matching the
        /// parent's real type. The setter needs a ClControl and passes its NativeObject through an
        /// as-cast to Control. A NativeObject that is not a Control therefore assigns null, which
        /// detaches the native control from its current parent.
        /// </summary>
        public IControl Parent
        {
            get
            {
                return new ClControl( internalObject.Parent );
            }
            set
            {
                ClControl obj = value as ClControl;
                internalObject.Parent = obj.NativeObject as System.Windows.Forms.Control;
            }
        }
        /// <summary>
        /// Read-only string taken straight from the native control.
        /// </summary>
        public string ProductName
        {
            get
            {
                return internalObject.ProductName;
            }
        }
        /// <summary>
        /// Read-only string taken straight from the native control.
        /// </summary>
        public string ProductVersion
        {
            get
            {
                return internalObject.ProductVersion;
            }
        }
        /// <summary>
        /// True while the native control is destroying and recreating its window handle.
        /// </summary>
        public bool RecreatingHandle
        {
            get
            {
                return internalObject.RecreatingHandle;
            }
        }
        /// <summary>
        /// The getter wraps the native Region in a new ClRegion without a null check. The setter
        /// requires a ClRegion, and a change raises RegionChanged.
        /// </summary>
        public IRegion Region
        {
            get
            {
                return new ClRegion( internalObject.Region );
            }
            set
            {
                ClRegion obj = value as ClRegion;
                internalObject.Region = obj.NativeObject;
            }
        }
        /// <summary>
        /// Read-only. The native control computes it as Left plus Width, so Left 20 and Width 100
        /// give 120.
        /// </summary>
        public int Right
        {
            get
            {
                return internalObject.Right;
            }
        }
        /// <summary>
        /// The component site passes through unwrapped, both ways, as the System.ComponentModel
        /// type.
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
        /// Overrides the base Size. The getter returns a new ClSize, and the setter needs a ClSize.
        /// For example, setting 200 by 100 makes Width read 200 and Height read 100 afterwards.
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
        /// An arbitrary object stored on the native control and returned as is. The wrapper never
        /// reads it itself.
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
        /// <summary>
        /// Y coordinate in the parent. Setting it moves the control and raises LocationChanged and
        /// Move.
        /// </summary>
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
        /// Wraps the native top-level control in a new plain ClControl on each read.
        /// </summary>
        public IControl TopLevelControl
        {
            get
            {
                return new ClControl( internalObject.TopLevelControl );
            }
        }
        /// <summary>
        /// Forwarded unchanged. When true, the native control shows the wait cursor.
        /// </summary>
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
        /// Overrides the base Visible and forwards it unchanged. A change raises VisibleChanged.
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
        /// <summary>
        /// Forwarded unchanged. A change raises SizeChanged and Resize.
        /// </summary>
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
        #endregion Accessors

        #region Modifiers
        /// <summary>
        /// Converts a screen point to this control's client coordinates. Unlike PointToScreen, it
        /// needs a ClPoint. For example, with the client origin at screen (100, 200), the point
        /// (110, 220) becomes (10, 20).
        /// </summary>
        public IPoint PointToClient( IPoint p )
        {
            ClPoint obj = p as ClPoint;
            return new ClPoint( internalObject.PointToClient( obj.NativeObject ) );
        }

        /// <summary>
        /// Clears a BackColor set on the native control, so it uses its default again.
        /// </summary>
        public void ResetBackColor()
        {
            internalObject.ResetBackColor();
        }
        /// <summary>
        /// Clears an explicitly set Cursor on the native control.
        /// </summary>
        public void ResetCursor()
        {
            internalObject.ResetCursor();
        }

        /// <summary>
        /// Clears an explicitly set Font on the native control.
        /// </summary>
        public void ResetFont()
        {
            internalObject.ResetFont();
        }

        /// <summary>
        /// Clears an explicitly set ForeColor on the native control.
        /// </summary>
        public void ResetForeColor()
        {
            internalObject.ResetForeColor();
        }

        /// <summary>
        /// Clears an explicitly set RightToLeft on the native control.
        /// </summary>
        public void ResetRightToLeft()
        {
            internalObject.ResetRightToLeft();
        }

        /// <summary>
        /// Invalidates the native control and repaints it at once, which raises Paint through
        /// WE_Paint if there are subscribers.
        /// </summary>
        public void Refresh()
        {
            internalObject.Refresh();
        }

        /// <summary>
        /// Returns the native Text to its default value.
        /// </summary>
        public void ResetText()
        {
            internalObject.ResetText();
        }

        /// <summary>
        /// Ends one layout suspension started by SuspendLayout and lets pending layout run.
        /// </summary>
        public void ResumeLayout()
        {
            internalObject.ResumeLayout();
        }

        /// <summary>
        /// Same as ResumeLayout(), but performLayout false lifts the suspension without running
        /// pending layout.
        /// </summary>
        public void ResumeLayout( bool performLayout )
        {
            internalObject.ResumeLayout( performLayout );
        }

        /// <summary>
        /// Sets position and size in one call, for example SetBounds(10, 20, 300, 200). That raises
        /// fewer separate change notifications than setting Left, Top, Width and Height one at a
        /// time.
        /// </summary>
        public void SetBounds( int x, int y, int width, int height )
        {
            internalObject.SetBounds( x, y, width, height );
        }

        /// <summary>
        /// Suspensions nest on the native control. Layout stays suspended until every SuspendLayout
        /// has a matching ResumeLayout.
        /// </summary>
        public void SuspendLayout()
        {
            internalObject.SuspendLayout();
        }

        /// <summary>
        /// Forces the native control to lay out its children now.
        /// </summary>
        public void PerformLayout()
        {
            internalObject.PerformLayout();
        }

        /// <summary>
        /// affectedControl must be a ClControl, or reading obj.NativeObject throws. Its
        /// NativeObject is as-cast to Control, so a value of another type passes null to the native
        /// PerformLayout.
        /// </summary>
        public void PerformLayout( IControl affectedControl, string affectedProperty )
        {
            ClControl obj = affectedControl as ClControl;
            internalObject.PerformLayout( obj.NativeObject as System.Windows.Forms.Control, affectedProperty );
        }

        /// <summary>
        /// Unlike the other conversion methods, this one builds a System.Drawing.Point from p.X and
        /// p.Y, so any IPoint implementation works, not only ClPoint. For example, with the client
        /// origin at screen (100, 200), p (10, 20) gives (110, 220).
        /// </summary>
        public IPoint PointToScreen( IPoint p )
        {
            System.Drawing.Point param = new System.Drawing.Point( p.X, p.Y );
            System.Drawing.Point rec = System.Drawing.Point.Empty;
            // On an ArgumentException, the same conversion is run once more with the same point.
            // An exception from that second call propagates to the caller.
            try
            {
                rec = internalObject.PointToScreen( param );
            }
            catch( ArgumentException)
            {
                rec = internalObject.PointToScreen( param );
            }
            return new ClPoint( rec );
        }

        /// <summary>
        /// Converts a screen rectangle to client coordinates. It needs a ClRectangle, and any other
        /// IRectangle throws at obj.NativeObject.
        /// </summary>
        public IRectangle RectangleToClient( IRectangle r )
        {
            ClRectangle obj = r as ClRectangle;
            return new ClRectangle( internalObject.RectangleToClient( obj.NativeObject ) );
        }

        /// <summary>
        /// Converts a client rectangle to screen coordinates. It needs a ClRectangle, as in
        /// RectangleToClient.
        /// </summary>
        public IRectangle RectangleToScreen( IRectangle r )
        {
            ClRectangle obj = r as ClRectangle;
            return new ClRectangle( internalObject.RectangleToScreen( obj.NativeObject ) );
        }

        /// <summary>
        /// Uses one factor for both axes. A ratio of 2 becomes SizeF(2, 2), which scales the native
        /// control and its children to twice their size in each direction.
        /// </summary>
        public void Scale( float ratio )
        {
            internalObject.Scale( new SizeF( ratio, ratio) );
        }

        /// <summary>
        /// Separate factors per axis. For example, dx 2 and dy 0.5 double the widths and halve the
        /// heights.
        /// </summary>
        public void Scale( float dx, float dy )
        {
            internalObject.Scale( new SizeF( dx, dy ) );
        }

        /// <summary>
        /// factor must be a ClSizeF, whose NativeObject is passed straight to the native Scale. Any
        /// other ISizeF throws a NullReferenceException.
        /// </summary>
        public void Scale( ISizeF factor )
        {
            ClSizeF obj = factor as ClSizeF;
            internalObject.Scale( obj.NativeObject );
        }

        /// <summary>
        /// Asks the native control to become the active control. Whether it is selectable is
        /// decided by the native control.
        /// </summary>
        public void Select()
        {
            internalObject.Select();
        }

        /// <summary>
        /// ctl must be a ClControl. Its NativeObject is cast directly to Control, so a NativeObject
        /// of another type throws an InvalidCastException here, instead of becoming null as in
        /// Contains and PerformLayout.
        /// </summary>
        public bool SelectNextControl( IControl ctl, bool forward, bool tabStopOnly, bool nested, bool wrap )
        {
            ClControl obj = ctl as ClControl;
            return internalObject.SelectNextControl( (System.Windows.Forms.Control)obj.NativeObject, forward, tabStopOnly, nested, wrap );
        }

        /// <summary>
        /// Moves the native control to the back of its parent's z-order, the opposite of
        /// BringToFront.
        /// </summary>
        public void SendToBack()
        {
            internalObject.SendToBack();
        }

        /// <summary>
        /// Makes the native control visible, which has the same effect as setting Visible to true.
        /// </summary>
        public void Show()
        {
            internalObject.Show();
        }

        /// <summary>
        /// Paints any invalidated areas now. Invalidate only marks them, and Refresh does both.
        /// </summary>
        public void Update()
        {
            internalObject.Update();
        }

        /// <summary>
        /// Queues method to run on the thread that owns the native handle and returns at once. The
        /// IAsyncResult comes from the native control.
        /// </summary>
        public IAsyncResult BeginInvoke( Delegate method, object[] args )
        {
            return internalObject.BeginInvoke( method, args );
        }

        /// <summary>
        /// ctl must be a ClControl. Its NativeObject is as-cast to Control before the native check
        /// for whether it is this control's child.
        /// </summary>
        public bool Contains( IControl ctl )
        {
            ClControl obj = ctl as ClControl;
            return internalObject.Contains( obj.NativeObject as System.Windows.Forms.Control );
        }

        /// <summary>
        /// Each call asks the native control for a new Graphics object and wraps it in a Surface.
        /// </summary>
        public ISurface CreateGraphics()
        {
            return new Surface( internalObject.CreateGraphics() );
        }

        /// <summary>
        /// Overrides the base Focus. It returns the native result, which is false when the control
        /// could not take focus.
        /// </summary>
        public override bool Focus()
        {
            return internalObject.Focus();
        }

        /// <summary>
        /// Marks the whole client area for repainting. The Paint event fires on a later paint pass,
        /// not during this call.
        /// </summary>
        public void Invalidate()
        {
            internalObject.Invalidate();
        }

        /// <summary>
        /// Like Invalidate(), but also marks child controls when invalidateChildren is true.
        /// </summary>
        public void Invalidate( bool invalidateChildren )
        {
            internalObject.Invalidate( invalidateChildren );
        }

        /// <summary>
        /// Runs method on the thread that owns the native handle and blocks until it returns,
        /// passing args and returning its result.
        /// </summary>
        public object Invoke( Delegate method, object[] args )
        {
            return internalObject.Invoke( method, args );
        }

        /// <summary>
        /// Overload of BeginInvoke with no arguments for method.
        /// </summary>
        public IAsyncResult BeginInvoke( Delegate method )
        {
            return internalObject.BeginInvoke( method );
        }

        /// <summary>
        /// Forces creation of the native control and its handle if they do not exist yet.
        /// </summary>
        public void CreateControl()
        {
            internalObject.CreateControl();
        }

        /// <summary>
        /// Converts allowedEffects through W2I_EnumDragDropEffects, starts a drag with data from
        /// the native control, and converts the effect that ends the drag back through
        /// I2W_DragDropEffects.
        /// </summary>
        public DragDropEffects DoDragDrop( object data, DragDropEffects allowedEffects )
        {
            return EnumDragDropEffects.I2W_DragDropEffects( internalObject.DoDragDrop( data, (System.Windows.Forms.DragDropEffects)EnumDragDropEffects.W2I_EnumDragDropEffects( allowedEffects ) ) );
        }

        /// <summary>
        /// bitmap must be a ClBitmap and targetBounds a ClRectangle. The native control draws
        /// itself into the bitmap inside targetBounds.
        /// </summary>
        public void DrawToBitmap( IBitmap bitmap, IRectangle targetBounds )
        {
            ClBitmap obj = bitmap as ClBitmap;
            ClRectangle obj1 = targetBounds as ClRectangle;
            internalObject.DrawToBitmap( obj.NativeObject, obj1.NativeObject );
        }

        /// <summary>
        /// Wraps the native form that contains the control in a new Document on each call.
        /// </summary>
        public IDocument FindForm()
        {
            return new Document( internalObject.FindForm() );
        }

        /// <summary>
        /// pt must be a ClPoint in client coordinates. The child found there is wrapped in a plain
        /// ClControl.
        /// </summary>
        public IControl GetChildAtPoint( IPoint pt )
        {
            ClPoint obj = pt as ClPoint;
            return new ClControl( internalObject.GetChildAtPoint( obj.NativeObject ) );
        }

        /// <summary>
        /// ctl must be a ClControl. Its NativeObject is as-cast to Control, and the native
        /// neighbour in tab order, forwards or backwards, comes back wrapped in a new ClControl.
        /// </summary>
        public IControl GetNextControl( IControl ctl, bool forward )
        {
            ClControl obj = ctl as ClControl;
            return new ClControl( internalObject.GetNextControl( obj.NativeObject as System.Windows.Forms.Control, forward ) );
        }

        /// <summary>
        /// Hides the native control, which has the same effect as setting Visible to false.
        /// </summary>
        public void Hide()
        {
            internalObject.Hide();
        }

        /// <summary>
        /// region must be a ClRegion. Only that area of the native control is marked for
        /// repainting.
        /// </summary>
        public void Invalidate( IRegion region )
        {
            ClRegion obj = region as ClRegion;
            internalObject.Invalidate( obj.NativeObject );
        }

        /// <summary>
        /// Same as Invalidate(IRegion), and it also marks children when invalidateChildren is true.
        /// </summary>
        public void Invalidate( IRegion region, bool invalidateChildren )
        {
            ClRegion obj = region as ClRegion;
            internalObject.Invalidate( obj.NativeObject, invalidateChildren );
        }

        /// <summary>
        /// rc must be a ClRectangle in client coordinates. For example, (0, 0, 10, 10) marks only
        /// the top-left 10 by 10 pixels.
        /// </summary>
        public void Invalidate( IRectangle rc )
        {
            ClRectangle obj = rc as ClRectangle;
            internalObject.Invalidate( obj.NativeObject );
        }

        /// <summary>
        /// Rectangle form that also marks children when invalidateChildren is true. rc must be a
        /// ClRectangle.
        /// </summary>
        public void Invalidate( IRectangle rc, bool invalidateChildren ) {
            ClRectangle obj = rc as ClRectangle;
            internalObject.Invalidate( obj.NativeObject, invalidateChildren );
		}

        /// <summary>
        /// Overload of Invoke with no arguments. It blocks until method has run on the owning
        /// thread.
        /// </summary>
        public object Invoke( Delegate method )
        {
            return internalObject.Invoke( method );
        }

        /// <summary>
        /// proposedSize must be a ClSize. The native control returns the size it would like within
        /// that proposal, wrapped in a new ClSize.
        /// </summary>
        public ISize GetPreferredSize( ISize proposedSize )
        {
            ClSize obj = proposedSize as ClSize;
            return new ClSize( internalObject.GetPreferredSize( obj.NativeObject ) );
        }

        #region Data Binding
        /// <summary>
        /// Forwarded to the native control to reset its data bindings.
        /// </summary>
        public void ResetBindings()
        {
            internalObject.ResetBindings();
        }
        #endregion Data Binding
        #endregion Modifiers

        #region Object
        /// <summary>
        /// Compares native controls, not wrapper references. When obj is a ClPictureBox, its native
        /// control is compared with this one. Otherwise obj itself is compared, so a wrapper equals
        /// the raw PictureBox it wraps. Two wrappers built around the same PictureBox are equal.
        /// </summary>
        public override bool Equals( object obj )
        {
            ClPictureBox other = obj as ClPictureBox;
            return internalObject.Equals( other != null ? other.internalObject : obj );
        }

        /// <summary>
        /// Taken from the native control, so wrappers that Equals calls equal also share a hash
        /// code.
        /// </summary>
        public override int GetHashCode()
        {
            return internalObject.GetHashCode();
        }

        /// <summary>
        /// Read-only preferred size of the native control, wrapped in a new ClSize.
        /// </summary>
        public ISize PreferredSize
        {
            get
            {
                return new ClSize( internalObject.PreferredSize );
            }
        }
        #endregion Object
        #endregion IControl

        #region IControl
        #region Accessors
        /// <summary>
        /// The component container the native control belongs to, returned unwrapped.
        /// </summary>
        public System.ComponentModel.IContainer Container {
            get {
                return internalObject.Container;
            }
        }
        #endregion Accessors
        #region Modifiers

        #region IDisposable
        /// <summary>
        /// Disposes the native control, which raises its Disposed event. WE_Disposed forwards that
        /// when events are wired. Afterwards the wrapper stays usable only for members that the
        /// native control still allows.
        /// </summary>
        public void Dispose()
        {
            internalObject.Dispose();
        }
        #endregion IDisposable

        /// <summary>
        /// Control.SetStyle is protected, so it cannot be called from outside the control's class.
        /// This method finds it by reflection on the native control's runtime type and invokes it.
        /// The engine flag is converted through W2I_ControlStyles first.
        /// </summary>
        public void SetStyle( ControlStyles flag, bool value )
        {
            System.Windows.Forms.ControlStyles argFlag = EnumControlStyles.W2I_ControlStyles( flag );
            // GetType returns the runtime type, so a subclass of PictureBox passed to the wrapping
            // constructor is searched as well.
            System.Type type = internalObject.GetType();
            // Instance together with NonPublic is needed because the method is a protected
            // instance member. Without NonPublic, GetMethod would return null.
            System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
            System.Reflection.MethodInfo styleMethod = type.GetMethod( "SetStyle", flags );
            // Arguments are packed in the order the method takes them, flag and then value. An
            // exception thrown inside the method arrives wrapped in a TargetInvocationException.
            styleMethod.Invoke( internalObject, new object[]{ argFlag, value });
        }

        /// <summary>
        /// Calls the native control's protected UpdateStyles through the same reflection lookup as
        /// SetStyle, which applies style changes made earlier.
        /// </summary>
        public void UpdateStyles()
        {
            System.Type type = internalObject.GetType();
            System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
            System.Reflection.MethodInfo styleMethod = type.GetMethod( "UpdateStyles", flags );
            // The method takes no parameters, so null is passed as the argument array.
            styleMethod.Invoke( internalObject, null );
        }
        #endregion Modifiers
        #endregion IControl

        #region IControl

        #region Events
        #region Control Events
        /// <summary>
        /// Subscribers register here, not with the native control. Each handler is combined into
        /// CausesValidationChangedEvent, and WE_CausesValidationChanged invokes that field when the
        /// native event fires.
        /// </summary>
        public event EventCausesValidationChanged CausesValidationChanged {
            add {
                EventCausesValidationChanged current;
                // Reads the current delegate once as a starting guess for the compare-exchange
                // loop below.
                EventCausesValidationChanged envolved = CausesValidationChangedEvent;
                do {
                    current = envolved;
                    // Builds a new delegate from the guess plus value, without modifying the
                    // stored delegate. With handlers A and B already present, adding C gives A, B,
                    // C, and adding A again gives A, B, A, so A would run twice.
                    EventCausesValidationChanged combined = ( EventCausesValidationChanged )System.Delegate.Combine(current,value);
                    // Stores combined only if the field still holds current, and returns what the
                    // field actually held. If another thread changed it in between, the returned
                    // value differs from current and the loop retries with the newer delegate, so
                    // neither change is lost.
                    envolved = (EventCausesValidationChanged)System.Threading.Interlocked.CompareExchange<EventCausesValidationChanged>(ref CausesValidationChangedEvent, combined, current);
                } while ( envolved != current );
            }
            // Mirrors add with Delegate.Remove. Removing a handler that is not subscribed leaves
            // the field as it was. Removing the only subscriber sets the field to null.
            remove {
                EventCausesValidationChanged current;
                EventCausesValidationChanged envolved = CausesValidationChangedEvent;
                do {
                    current = envolved;
                    // With A, B, A subscribed, removing A takes out only the last A, leaving A, B.
                    EventCausesValidationChanged combined = ( EventCausesValidationChanged )System.Delegate.Remove(current,value);
                    envolved = (EventCausesValidationChanged)System.Threading.Interlocked.CompareExchange<EventCausesValidationChanged>(ref CausesValidationChangedEvent, combined, current);
                } while ( envolved != current );
            }
        }
        /// <summary>
        /// Receives the native event and calls every wrapper subscriber with the same sender and
        /// EventArgs. The sender is the native PictureBox, not this wrapper. With no subscribers it
        /// does nothing.
        /// </summary>
        private void WE_CausesValidationChanged( object sender, System.EventArgs e ) {
            if(CausesValidationChangedEvent != null)
                CausesValidationChangedEvent( sender, e );
        }
        /// <summary>
        /// Subscriber list for ForeColor changes. It uses the same lock-free add and remove loop as
        /// CausesValidationChanged.
        /// </summary>
        public event EventForeColorChanged ForeColorChanged {
            add {
                EventForeColorChanged current;
                EventForeColorChanged envolved = ForeColorChangedEvent;
                do {
                    current = envolved;
                    EventForeColorChanged combined = ( EventForeColorChanged )System.Delegate.Combine(current,value);
                    envolved = (EventForeColorChanged)System.Threading.Interlocked.CompareExchange<EventForeColorChanged>(ref ForeColorChangedEvent, combined, current);
                } while ( envolved != current );
            }
            remove {
                EventForeColorChanged current;
                EventForeColorChanged envolved = ForeColorChangedEvent;
                do {
                    current = envolved;
                    EventForeColorChanged combined = ( EventForeColorChanged )System.Delegate.Remove(current,value);
                    envolved = (EventForeColorChanged)System.Threading.Interlocked.CompareExchange<EventForeColorChanged>(ref ForeColorChangedEvent, combined, current);
                } while ( envolved != current );
            }
        }
        /// <summary>
        /// Relays the native ForeColorChanged unchanged. Subscribers receive the native control as
        /// sender and plain EventArgs.
        /// </summary>
        private void WE_ForeColorChanged( object sender, System.EventArgs e ) {
            if(ForeColorChangedEvent != null)
                ForeColorChangedEvent( sender, e );
        }
        /// <summary>
        /// Subscriber list for Font changes, fed from the native FontChanged event by InitEvents.
        /// </summary>
        public event EventFontChanged FontChanged {
            add {
                EventFontChanged current;
                EventFontChanged envolved = FontChangedEvent;
                do {
                    current = envolved;
                    EventFontChanged combined = ( EventFontChanged )System.Delegate.Combine(current,value);
                    envolved = (EventFontChanged)System.Threading.Interlocked.CompareExchange<EventFontChanged>(ref FontChangedEvent, combined, current);
                } while ( envolved != current );
            }
            remove {
                EventFontChanged current;
                EventFontChanged envolved = FontChangedEvent;
                do {
                    current = envolved;
                    EventFontChanged combined = ( EventFontChanged )System.Delegate.Remove(current,value);
                    envolved = (EventFontChanged)System.Threading.Interlocked.CompareExchange<EventFontChanged>(ref FontChangedEvent, combined, current);
                } while ( envolved != current );
            }
        }
        /// <summary>
        /// Relays the native FontChanged. A successful set of the Font property above is one way
        /// this fires.
        /// </summary>
        private void WE_FontChanged( object sender, System.EventArgs e ) {
            if(FontChangedEvent != null)
                FontChangedEvent( sender, e );
        }
        /// <summary>
        /// Subscribers hear when an image load started through Load or LoadAsync finishes.
        /// </summary>
        public event EventLoadCompleted LoadCompleted {
            add {
                EventLoadCompleted current;
                EventLoadCompleted envolved = LoadCompletedEvent;
                do {
                    current = envolved;
                    EventLoadCompleted combined = ( EventLoadCompleted )System.Delegate.Combine(current,value);
                    envolved = (EventLoadCompleted)System.Threading.Interlocked.CompareExchange<EventLoadCompleted>(ref LoadCompletedEvent, combined, current);
                } while ( envolved != current );
            }
            remove {
                EventLoadCompleted current;
                EventLoadCompleted envolved = LoadCompletedEvent;
                do {
                    current = envolved;
                    EventLoadCompleted combined = ( EventLoadCompleted )System.Delegate.Remove(current,value);
                    envolved = (EventLoadCompleted)System.Threading.Interlocked.CompareExchange<EventLoadCompleted>(ref LoadCompletedEvent, combined, current);
                } while ( envolved != current );
            }
        }
        /// <summary>
        /// Passes the native AsyncCompletedEventArgs through unwrapped. Its Error and Cancelled
        /// properties tell subscribers whether the load failed or was cancelled through
        /// CancelAsync.
        /// </summary>
        private void WE_LoadCompleted( object sender, System.ComponentModel.AsyncCompletedEventArgs e ) {
            if(LoadCompletedEvent != null)
                LoadCompletedEvent( sender, e );
        }
        /// <summary>
        /// Subscribers hear about progress of an asynchronous image load started by LoadAsync.
        /// </summary>
        public event EventLoadProgressChanged LoadProgressChanged {
            add {
                EventLoadProgressChanged current;
                EventLoadProgressChanged envolved = LoadProgressChangedEvent;
                do {
                    current = envolved;
                    EventLoadProgressChanged combined = ( EventLoadProgressChanged )System.Delegate.Combine(current,value);
                    envolved = (EventLoadProgressChanged)System.Threading.Interlocked.CompareExchange<EventLoadProgressChanged>(ref LoadProgressChangedEvent, combined, current);
                } while ( envolved != current );
            }
            remove {
                EventLoadProgressChanged current;
                EventLoadProgressChanged envolved = LoadProgressChangedEvent;
                do {
                    current = envolved;
                    EventLoadProgressChanged combined = ( EventLoadProgressChanged )System.Delegate.Remove(current,value);
                    envolved = (EventLoadProgressChanged)System.Threading.Interlocked.CompareExchange<EventLoadProgressChanged>(ref LoadProgressChangedEvent, combined, current);
                } while ( envolved != current );
            }
        }
        /// <summary>
        /// Passes the native ProgressChangedEventArgs through unwrapped. Its ProgressPercentage
        /// runs from 0 to 100 during a load, for example 50 halfway through.
        /// </summary>
        private void WE_LoadProgressChanged( object sender, System.ComponentModel.ProgressChangedEventArgs e ) {
            if(LoadProgressChangedEvent != null)
                LoadProgressChangedEvent( sender, e );
        }
        /// <summary>
        /// Subscriber list for RightToLeft changes, fed by the native RightToLeftChanged event.
        /// </summary>
        public event EventRightToLeftChanged RightToLeftChanged {
            add {
                EventRightToLeftChanged current;
                EventRightToLeftChanged envolved = RightToLeftChangedEvent;
                do {
                    current = envolved;
                    EventRightToLeftChanged combined = ( EventRightToLeftChanged )System.Delegate.Combine(current,value);
                    envolved = (EventRightToLeftChanged)System.Threading.Interlocked.CompareExchange<EventRightToLeftChanged>(ref RightToLeftChangedEvent, combined, current);
                } while ( envolved != current );
            }
            remove {
                EventRightToLeftChanged current;
                EventRightToLeftChanged envolved = RightToLeftChangedEvent;
                do {
                    current = envolved;
                    EventRightToLeftChanged combined = ( EventRightToLeftChanged )System.Delegate.Remove(current,value);
                    envolved = (EventRightToLeftChanged)System.Threading.Interlocked.CompareExchange<EventRightToLeftChanged>(ref RightToLeftChangedEvent, combined, current);
                } while ( envolved != current );
            }
        }
        /// <summary>
        /// Relays the native RightToLeftChanged with its original sender and EventArgs.
        /// </summary>
        private void WE_RightToLeftChanged( object sender, System.EventArgs e ) {
            if(RightToLeftChangedEvent != null)
                RightToLeftChangedEvent( sender, e );
        }
        /// <summary>
        /// Subscribers hear when SizeMode changes, whether through this wrapper's setter or
        /// directly on the native control.
        /// </summary>
        public event EventSizeModeChanged SizeModeChanged {
            add {
                EventSizeModeChanged current;
                EventSizeModeChanged envolved = SizeModeChangedEvent;
                do {
                    current = envolved;
                    EventSizeModeChanged combined = ( EventSizeModeChanged )System.Delegate.Combine(current,value);
                    envolved = (EventSizeModeChanged)System.Threading.Interlocked.CompareExchange<EventSizeModeChanged>(ref SizeModeChangedEvent, combined, current);
                } while ( envolved != current );
            }
            remove {
                EventSizeModeChanged current;
                EventSizeModeChanged envolved = SizeModeChangedEvent;
                do {
                    current = envolved;
                    EventSizeModeChanged combined = ( EventSizeModeChanged )System.Delegate.Remove(current,value);
                    envolved = (EventSizeModeChanged)System.Threading.Interlocked.CompareExchange<EventSizeModeChanged>(ref SizeModeChangedEvent, combined, current);
                } while ( envolved != current );
            }
        }
        /// <summary>
        /// Relays the native SizeModeChanged. It fires only when the value actually changes.
        /// </summary>
        private void WE_SizeModeChanged( object sender, System.EventArgs e ) {
            if(SizeModeChangedEvent != null)
                SizeModeChangedEvent( sender, e );
        }
        /// <summary>
        /// Subscriber list for TabStop changes, using the same compare-exchange accessors as the
        /// other events.
        /// </summary>
        public event EventTabStopChanged TabStopChanged {
            add {
                EventTabStopChanged current;
                EventTabStopChanged envolved = TabStopChangedEvent;
                do {
                    current = envolved;
                    EventTabStopChanged combined = ( EventTabStopChanged )System.Delegate.Combine(current,value);
                    envolved = (EventTabStopChanged)System.Threading.Interlocked.CompareExchange<EventTabStopChanged>(ref TabStopChangedEvent, combined, current);
                } while ( envolved != current );
            }
            remove {
                EventTabStopChanged current;
                EventTabStopChanged envolved = TabStopChangedEvent;
                do {
                    current = envolved;
                    EventTabStopChanged combined = ( EventTabStopChanged )System.Delegate.Remove(current,value);
                    envolved = (EventTabStopChanged)System.Threading.Interlocked.CompareExchange<EventTabStopChanged>(ref TabStopChangedEvent, combined, current);
                } while ( envolved != current );
            }
        }
        /// <summary>
        /// Relays the native TabStopChanged unchanged.
        /// </summary>
        private void WE_TabStopChanged( object sender, System.EventArgs e ) {
            if(TabStopChangedEvent != null)
                TabStopChangedEvent( sender, e );
        }
        /// <summary>
        /// Subscriber list for TabIndex changes.
        /// </summary>
        public event EventTabIndexChanged TabIndexChanged {
            add {
                EventTabIndexChanged current;
                EventTabIndexChanged envolved = TabIndexChangedEvent;
                do {
                    current = envolved;
                    EventTabIndexChanged combined = ( EventTabIndexChanged )System.Delegate.Combine(current,value);
                    envolved = (EventTabIndexChanged)System.Threading.Interlocked.CompareExchange<EventTabIndexChanged>(ref TabIndexChangedEvent, combined, current);
                } while ( envolved != current );
            }
            remove {
                EventTabIndexChanged current;
                EventTabIndexChanged envolved = TabIndexChangedEvent;
                do {
                    current = envolved;
                    EventTabIndexChanged combined = ( EventTabIndexChanged )System.Delegate.Remove(current,value);
                    envolved = (EventTabIndexChanged)System.Threading.Interlocked.CompareExchange<EventTabIndexChanged>(ref TabIndexChangedEvent, combined, current);
                } while ( envolved != current );
            }
        }
        /// <summary>
        /// Relays the native TabIndexChanged unchanged.
        /// </summary>
        private void WE_TabIndexChanged( object sender, System.EventArgs e ) {
            if(TabIndexChangedEvent != null)
                TabIndexChangedEvent( sender, e );
        }
        /// <summary>
        /// Subscriber list for Text changes on the native control.
        /// </summary>
        public event EventTextChanged TextChanged {
            add {
                EventTextChanged current;
                EventTextChanged envolved = TextChangedEvent;
                do {
                    current = envolved;
                    EventTextChanged combined = ( EventTextChanged )System.Delegate.Combine(current,value);
                    envolved = (EventTextChanged)System.Threading.Interlocked.CompareExchange<EventTextChanged>(ref TextChangedEvent, combined, current);
                } while ( envolved != current );
            }
            remove {
                EventTextChanged current;
                EventTextChanged envolved = TextChangedEvent;
                do {
                    current = envolved;
                    EventTextChanged combined = ( EventTextChanged )System.Delegate.Remove(current,value);
                    envolved = (EventTextChanged)System.Threading.Interlocked.CompareExchange<EventTextChanged>(ref TextChangedEvent, combined, current);
                } while ( envolved != current );
            }
        }
        /// <summary>
        /// Relays the native TextChanged. It fires for any change to the native Text, including
        /// ResetText.
        /// </summary>
        private void WE_TextChanged( object sender, System.EventArgs e ) {
            if(TextChangedEvent != null)
                TextChangedEvent( sender, e );
        }
        /// <summary>
        /// Subscribers hear when the native control becomes the active control in its form.
        /// </summary>
        public event EventEnter Enter {
            add {
                EventEnter current;
                EventEnter envolved = EnterEvent;
                do {
                    current = envolved;
                    EventEnter combined = ( EventEnter )System.Delegate.Combine(current,value);
                    envolved = (EventEnter)System.Threading.Interlocked.CompareExchange<EventEnter>(ref EnterEvent, combined, current);
                } while ( envolved != current );
            }
            remove {
                EventEnter current;
                EventEnter envolved = EnterEvent;
                do {
                    current = envolved;
                    EventEnter combined = ( EventEnter )System.Delegate.Remove(current,value);
                    envolved = (EventEnter)System.Threading.Interlocked.CompareExchange<EventEnter>(ref EnterEvent, combined, current);
                } while ( envolved != current );
            }
        }
        /// <summary>
        /// Relays the native Enter with its original arguments.
        /// </summary>
        private void WE_Enter( object sender, System.EventArgs e ) {
            if(EnterEvent != null)
                EnterEvent( sender, e );
        }
        /// <summary>
        /// Subscriber list for key releases. Handlers receive engine IKeyEventArgs rather than
        /// native KeyEventArgs.
        /// </summary>
        public event EventKeyUp KeyUp {
            add {
                EventKeyUp current;
                EventKeyUp envolved = KeyUpEvent;
                do {
                    current = envolved;
                    EventKeyUp combined = ( EventKeyUp )System.Delegate.Combine(current,value);
                    envolved = (EventKeyUp)System.Threading.Interlocked.CompareExchange<EventKeyUp>(ref KeyUpEvent, combined, current);
                } while ( envolved != current );
            }
            remove {
                EventKeyUp current;
                EventKeyUp envolved = KeyUpEvent;
                do {
                    current = envolved;
                    EventKeyUp combined = ( EventKeyUp )System.Delegate.Remove(current,value);
                    envolved = (EventKeyUp)System.Threading.Interlocked.CompareExchange<EventKeyUp>(ref KeyUpEvent, combined, current);
                } while ( envolved != current );
            }
        }
        /// <summary>
        /// Wraps the native KeyEventArgs in a new ClKeyEventArgs for each release, but only when
        /// someone is subscribed. With no subscribers, no wrapper is created.
        /// </summary>
        private void WE_KeyUp( object sender, System.Windows.Forms.KeyEventArgs e ) {
            if(KeyUpEvent != null)
            {
                ClKeyEventArgs argE = new ClKeyEventArgs(e);
                KeyUpEvent( sender, (IKeyEventArgs)argE );
            }
        }
        /// <summary>
        /// Subscriber list for key presses as key codes, delivered as engine IKeyEventArgs.
        /// </summary>
        public event EventKeyDown KeyDown {
            add {
                EventKeyDown current;
                EventKeyDown envolved = KeyDownEvent;
                do {
                    current = envolved;
                    EventKeyDown combined = ( EventKeyDown )System.Delegate.Combine(current,value);
                    envolved = (EventKeyDown)System.Threading.Interlocked.CompareExchange<EventKeyDown>(ref KeyDownEvent, combined, current);
                } while ( envolved != current );
            }
            remove {
                EventKeyDown current;
                EventKeyDown envolved = KeyDownEvent;
                do {
                    current = envolved;
                    EventKeyDown combined = ( EventKeyDown )System.Delegate.Remove(current,value);
                    envolved = (EventKeyDown)System.Threading.Interlocked.CompareExchange<EventKeyDown>(ref KeyDownEvent, combined, current);
                } while ( envolved != current );
            }
        }
        /// <summary>
        /// Same wrapping as WE_KeyUp. A new ClKeyEventArgs is built from the native arguments for
        /// each key down.
        /// </summary>
        private void WE_KeyDown( object sender, System.Windows.Forms.KeyEventArgs e ) {
            if(KeyDownEvent != null)
            {
                ClKeyEventArgs argE = new ClKeyEventArgs(e);
                KeyDownEvent( sender, (IKeyEventArgs)argE );
            }
        }
        /// <summary>
        /// Subscriber list for character input. Unlike KeyUp and KeyDown, it delivers the native
        /// KeyPressEventArgs.
        /// </summary>
        public event EventKeyPress KeyPress {
            add {
                EventKeyPress current;
                EventKeyPress envolved = KeyPressEvent;
                do {
                    current = envolved;
                    EventKeyPress combined = ( EventKeyPress )System.Delegate.Combine(current,value);
                    envolved = (EventKeyPress)System.Threading.Interlocked.CompareExchange<EventKeyPress>(ref KeyPressEvent, combined, current);
                } while ( envolved != current );
            }
            remove {
                EventKeyPress current;
                EventKeyPress envolved = KeyPressEvent;
                do {
                    current = envolved;
                    EventKeyPress combined = ( EventKeyPress )System.Delegate.Remove(current,value);
                    envolved = (EventKeyPress)System.Threading.Interlocked.CompareExchange<EventKeyPress>(ref KeyPressEvent, combined, current);
                } while ( envolved != current );
            }
        }
        /// <summary>
        /// Passes the native KeyPressEventArgs without wrapping, so a handler that sets its
        /// properties acts on the same object the native control reads afterwards.
        /// </summary>
        private void WE_KeyPress( object sender, System.Windows.Forms.KeyPressEventArgs e ) {
            if(KeyPressEvent != null)
                KeyPressEvent( sender, e );
        }
        /// <summary>
        /// Subscribers hear when the native control stops being the active control.
        /// </summary>
        public event EventLeave Leave {
            add {
                EventLeave current;
                EventLeave envolved = LeaveEvent;
                do {
                    current = envolved;
                    EventLeave combined = ( EventLeave )System.Delegate.Combine(current,value);
                    envolved = (EventLeave)System.Threading.Interlocked.CompareExchange<EventLeave>(ref LeaveEvent, combined, current);
                } while ( envolved != current );
            }
            remove {
                EventLeave current;
                EventLeave envolved = LeaveEvent;
                do {
                    current = envolved;
                    EventLeave combined = ( EventLeave )System.Delegate.Remove(current,value);
                    envolved = (EventLeave)System.Threading.Interlocked.CompareExchange<EventLeave>(ref LeaveEvent, combined, current);
                } while ( envolved != current );
            }
        }
        /// <summary>
        /// Relays the native Leave unchanged.
        /// </summary>
        private void WE_Leave( object sender, System.EventArgs e ) {
            if(LeaveEvent != null)
                LeaveEvent( sender, e );
        }
        /// <summary>
        /// Subscriber list for AutoSize changes.
        /// </summary>
        public event EventAutoSizeChanged AutoSizeChanged {
            add {
                EventAutoSizeChanged current;
                EventAutoSizeChanged envolved = AutoSizeChangedEvent;
                do {
                    current = envolved;
                    EventAutoSizeChanged combined = ( EventAutoSizeChanged )System.Delegate.Combine(current,value);
                    envolved = (EventAutoSizeChanged)System.Threading.Interlocked.CompareExchange<EventAutoSizeChanged>(ref AutoSizeChangedEvent, combined, current);
                } while ( envolved != current );
            }
            remove {
                EventAutoSizeChanged current;
                EventAutoSizeChanged envolved = AutoSizeChangedEvent;
                do {
                    current = envolved;
                    EventAutoSizeChanged combined = ( EventAutoSizeChanged )System.Delegate.Remove(current,value);
                    envolved = (EventAutoSizeChanged)System.Threading.Interlocked.CompareExchange<EventAutoSizeChanged>(ref AutoSizeChangedEvent, combined, current);
                } while ( envolved != current );
            }
        }
        /// <summary>
        /// Relays the native AutoSizeChanged unchanged.
        /// </summary>
        private void WE_AutoSizeChanged( object sender, System.EventArgs e ) {
            if(AutoSizeChangedEvent != null)
                AutoSizeChangedEvent( sender, e );
        }
        /// <summary>
        /// Subscriber list for BackColor changes, including those from ResetBackColor.
        /// </summary>
        public event EventBackColorChanged BackColorChanged {
            add {
                EventBackColorChanged current;
                EventBackColorChanged envolved = BackColorChangedEvent;
                do {
                    current = envolved;
                    EventBackColorChanged combined = ( EventBackColorChanged )System.Delegate.Combine(current,value);
                    envolved = (EventBackColorChanged)System.Threading.Interlocked.CompareExchange<EventBackColorChanged>(ref BackColorChangedEvent, combined, current);
                } while ( envolved != current );
            }
            remove {
                EventBackColorChanged current;
                EventBackColorChanged envolved = BackColorChangedEvent;
                do {
                    current = envolved;
                    EventBackColorChanged combined = ( EventBackColorChanged )System.Delegate.Remove(current,value);
                    envolved = (EventBackColorChanged)System.Threading.Interlocked.CompareExchange<EventBackColorChanged>(ref BackColorChangedEvent, combined, current);
                } while ( envolved != current );
            }
        }
        /// <summary>
        /// Relays the native BackColorChanged unchanged.
        /// </summary>
        private void WE_BackColorChanged( object sender, System.EventArgs e ) {
            if(BackColorChangedEvent != null)
                BackColorChangedEvent( sender, e );
        }
        /// <summary>
        /// Subscriber list for BackgroundImage changes.
        /// </summary>
        public event EventBackgroundImageChanged BackgroundImageChanged {
            add {
                EventBackgroundImageChanged current;
                EventBackgroundImageChanged envolved = BackgroundImageChangedEvent;
                do {
                    current = envolved;
                    EventBackgroundImageChanged combined = ( EventBackgroundImageChanged )System.Delegate.Combine(current,value);
                    envolved = (EventBackgroundImageChanged)System.Threading.Interlocked.CompareExchange<EventBackgroundImageChanged>(ref BackgroundImageChangedEvent, combined, current);
                } while ( envolved != current );
            }
            remove {
                EventBackgroundImageChanged current;
                EventBackgroundImageChanged envolved = BackgroundImageChangedEvent;
                do {
                    current = envolved;
                    EventBackgroundImageChanged combined = ( EventBackgroundImageChanged )System.Delegate.Remove(current,value);
                    envolved = (EventBackgroundImageChanged)System.Threading.Interlocked.CompareExchange<EventBackgroundImageChanged>(ref BackgroundImageChangedEvent, combined, current);
                } while ( envolved != current );
            }
        }
        /// <summary>
        /// Relays the native BackgroundImageChanged unchanged.
        /// </summary>
        private void WE_BackgroundImageChanged( object sender, System.EventArgs e ) {
            if(BackgroundImageChangedEvent != null)
                BackgroundImageChangedEvent( sender, e );
        }
        /// <summary>
        /// Subscriber list for BackgroundImageLayout changes.
        /// </summary>
        public event EventBackgroundImageLayoutChanged BackgroundImageLayoutChanged {
            add {
                EventBackgroundImageLayoutChanged current;
                EventBackgroundImageLayoutChanged envolved = BackgroundImageLayoutChangedEvent;
                do {
                    current = envolved;
                    EventBackgroundImageLayoutChanged combined = ( EventBackgroundImageLayoutChanged )System.Delegate.Combine(current,value);
                    envolved = (EventBackgroundImageLayoutChanged)System.Threading.Interlocked.CompareExchange<EventBackgroundImageLayoutChanged>(ref BackgroundImageLayoutChangedEvent, combined, current);
                } while ( envolved != current );
            }
            remove {
                EventBackgroundImageLayoutChanged current;
                EventBackgroundImageLayoutChanged envolved = BackgroundImageLayoutChangedEvent;
                do {
                    current = envolved;
                    EventBackgroundImageLayoutChanged combined = ( EventBackgroundImageLayoutChanged )System.Delegate.Remove(current,value);
                    envolved = (EventBackgroundImageLayoutChanged)System.Threading.Interlocked.CompareExchange<EventBackgroundImageLayoutChanged>(ref BackgroundImageLayoutChangedEvent, combined, current);
                } while ( envolved != current );
            }
        }
        /// <summary>
        /// Relays the native BackgroundImageLayoutChanged unchanged.
        /// </summary>
        private void WE_BackgroundImageLayoutChanged( object sender, System.EventArgs e ) {
            if(BackgroundImageLayoutChangedEvent != null)
                BackgroundImageLayoutChangedEvent( sender, e );
        }
        /// <summary>
        /// Subscriber list for client area size changes.
        /// </summary>
        public event EventClientSizeChanged ClientSizeChanged {
            add {
                EventClientSizeChanged current;
                EventClientSizeChanged envolved = ClientSizeChangedEvent;
                do {
                    current = envolved;
                    EventClientSizeChanged combined = ( EventClientSizeChanged )System.Delegate.Combine(current,value);
                    envolved = (EventClientSizeChanged)System.Threading.Interlocked.CompareExchange<EventClientSizeChanged>(ref ClientSizeChangedEvent, combined, current);
                } while ( envolved != current );
            }
            remove {
                EventClientSizeChanged current;
                EventClientSizeChanged envolved = ClientSizeChangedEvent;
                do {
                    current = envolved;
                    EventClientSizeChanged combined = ( EventClientSizeChanged )System.Delegate.Remove(current,value);
                    envolved = (EventClientSizeChanged)System.Threading.Interlocked.CompareExchange<EventClientSizeChanged>(ref ClientSizeChangedEvent, combined, current);
                } while ( envolved != current );
            }
        }
        /// <summary>
        /// Relays the native ClientSizeChanged. A Size or Height change usually causes one as well.
        /// </summary>
        private void WE_ClientSizeChanged( object sender, System.EventArgs e ) {
            if(ClientSizeChangedEvent != null)
                ClientSizeChangedEvent( sender, e );
        }
        /// <summary>
        /// Subscriber list for Cursor changes, including those from ResetCursor.
        /// </summary>
        public event EventCursorChanged CursorChanged {
            add {
                EventCursorChanged current;
                EventCursorChanged envolved = CursorChangedEvent;
                do {
                    current = envolved;
                    EventCursorChanged combined = ( EventCursorChanged )System.Delegate.Combine(current,value);
                    envolved = (EventCursorChanged)System.Threading.Interlocked.CompareExchange<EventCursorChanged>(ref CursorChangedEvent, combined, current);
                } while ( envolved != current );
            }
            remove {
                EventCursorChanged current;
                EventCursorChanged envolved = CursorChangedEvent;
                do {
                    current = envolved;
                    EventCursorChanged combined = ( EventCursorChanged )System.Delegate.Remove(current,value);
                    envolved = (EventCursorChanged)System.Threading.Interlocked.CompareExchange<EventCursorChanged>(ref CursorChangedEvent, combined, current);
                } while ( envolved != current );
            }
        }
        /// <summary>
        /// Relays the native CursorChanged unchanged.
        /// </summary>
        private void WE_CursorChanged( object sender, System.EventArgs e ) {
            if(CursorChangedEvent != null)
                CursorChangedEvent( sender, e );
        }
        /// <summary>
        /// Subscriber list for Dock changes.
        /// </summary>
        public event EventDockChanged DockChanged {
            add {
                EventDockChanged current;
                EventDockChanged envolved = DockChangedEvent;
                do {
                    current = envolved;
                    EventDockChanged combined = ( EventDockChanged )System.Delegate.Combine(current,value);
                    envolved = (EventDockChanged)System.Threading.Interlocked.CompareExchange<EventDockChanged>(ref DockChangedEvent, combined, current);
                } while ( envolved != current );
            }
            remove {
                EventDockChanged current;
                EventDockChanged envolved = DockChangedEvent;
                do {
                    current = envolved;
                    EventDockChanged combined = ( EventDockChanged )System.Delegate.Remove(current,value);
                    envolved = (EventDockChanged)System.Threading.Interlocked.CompareExchange<EventDockChanged>(ref DockChangedEvent, combined, current);
                } while ( envolved != current );
            }
        }
        /// <summary>
        /// Relays the native DockChanged unchanged.
        /// </summary>
        private void WE_DockChanged( object sender, System.EventArgs e ) {
            if(DockChangedEvent != null)
                DockChangedEvent( sender, e );
        }
        /// <summary>
        /// Subscriber list for Enabled changes.
        /// </summary>
        public event EventEnabledChanged EnabledChanged {
            add {
                EventEnabledChanged current;
                EventEnabledChanged envolved = EnabledChangedEvent;
                do {
                    current = envolved;
                    EventEnabledChanged combined = ( EventEnabledChanged )System.Delegate.Combine(current,value);
                    envolved = (EventEnabledChanged)System.Threading.Interlocked.CompareExchange<EventEnabledChanged>(ref EnabledChangedEvent, combined, current);
                } while ( envolved != current );
            }
            remove {
                EventEnabledChanged current;
                EventEnabledChanged envolved = EnabledChangedEvent;
                do {
                    current = envolved;
                    EventEnabledChanged combined = ( EventEnabledChanged )System.Delegate.Remove(current,value);
                    envolved = (EventEnabledChanged)System.Threading.Interlocked.CompareExchange<EventEnabledChanged>(ref EnabledChangedEvent, combined, current);
                } while ( envolved != current );
            }
        }
        /// <summary>
        /// Relays the native EnabledChanged unchanged.
        /// </summary>
        private void WE_EnabledChanged( object sender, System.EventArgs e ) {
            if(EnabledChangedEvent != null)
                EnabledChangedEvent( sender, e );
        }
        /// <summary>
        /// Subscriber list for position changes made through Location, Left, Top, Bounds or
        /// SetBounds.
        /// </summary>
        public event EventLocationChanged LocationChanged {
            add {
                EventLocationChanged current;
                EventLocationChanged envolved = LocationChangedEvent;
                do {
                    current = envolved;
                    EventLocationChanged combined = ( EventLocationChanged )System.Delegate.Combine(current,value);
                    envolved = (EventLocationChanged)System.Threading.Interlocked.CompareExchange<EventLocationChanged>(ref LocationChangedEvent, combined, current);
                } while ( envolved != current );
            }
            remove {
                EventLocationChanged current;
                EventLocationChanged envolved = LocationChangedEvent;
                do {
                    current = envolved;
                    EventLocationChanged combined = ( EventLocationChanged )System.Delegate.Remove(current,value);
                    envolved = (EventLocationChanged)System.Threading.Interlocked.CompareExchange<EventLocationChanged>(ref LocationChangedEvent, combined, current);
                } while ( envolved != current );
            }
        }
        /// <summary>
        /// Relays the native LocationChanged unchanged.
        /// </summary>
        private void WE_LocationChanged( object sender, System.EventArgs e ) {
            if(LocationChangedEvent != null)
                LocationChangedEvent( sender, e );
        }
        /// <summary>
        /// Subscriber list for Margin changes. This wrapper exposes no Margin property, so the
        /// changes come from code that works on the native control.
        /// </summary>
        public event EventMarginChanged MarginChanged {
            add {
                EventMarginChanged current;
                EventMarginChanged envolved = MarginChangedEvent;
                do {
                    current = envolved;
                    EventMarginChanged combined = ( EventMarginChanged )System.Delegate.Combine(current,value);
                    envolved = (EventMarginChanged)System.Threading.Interlocked.CompareExchange<EventMarginChanged>(ref MarginChangedEvent, combined, current);
                } while ( envolved != current );
            }
            remove {
                EventMarginChanged current;
                EventMarginChanged envolved = MarginChangedEvent;
                do {
                    current = envolved;
                    EventMarginChanged combined = ( EventMarginChanged )System.Delegate.Remove(current,value);
                    envolved = (EventMarginChanged)System.Threading.Interlocked.CompareExchange<EventMarginChanged>(ref MarginChangedEvent, combined, current);
                } while ( envolved != current );
            }
        }
        /// <summary>
        /// Relays the native MarginChanged unchanged.
        /// </summary>
        private void WE_MarginChanged( object sender, System.EventArgs e ) {
            if(MarginChangedEvent != null)
                MarginChangedEvent( sender, e );
        }
        /// <summary>
        /// Subscriber list for Region changes.
        /// </summary>
        public event EventRegionChanged RegionChanged {
            add {
                EventRegionChanged current;
                EventRegionChanged envolved = RegionChangedEvent;
                do {
                    current = envolved;
                    EventRegionChanged combined = ( EventRegionChanged )System.Delegate.Combine(current,value);
                    envolved = (EventRegionChanged)System.Threading.Interlocked.CompareExchange<EventRegionChanged>(ref RegionChangedEvent, combined, current);
                } while ( envolved != current );
            }
            remove {
                EventRegionChanged current;
                EventRegionChanged envolved = RegionChangedEvent;
                do {
                    current = envolved;
                    EventRegionChanged combined = ( EventRegionChanged )System.Delegate.Remove(current,value);
                    envolved = (EventRegionChanged)System.Threading.Interlocked.CompareExchange<EventRegionChanged>(ref RegionChangedEvent, combined, current);
                } while ( envolved != current );
            }
        }
        /// <summary>
        /// Relays the native RegionChanged unchanged.
        /// </summary>
        private void WE_RegionChanged( object sender, System.EventArgs e ) {
            if(RegionChangedEvent != null)
                RegionChangedEvent( sender, e );
        }
        /// <summary>
        /// Subscriber list for size changes from Size, Width, Height, Bounds, SetBounds, Dock or
        /// layout.
        /// </summary>
        public event EventSizeChanged SizeChanged {
            add {
                EventSizeChanged current;
                EventSizeChanged envolved = SizeChangedEvent;
                do {
                    current = envolved;
                    EventSizeChanged combined = ( EventSizeChanged )System.Delegate.Combine(current,value);
                    envolved = (EventSizeChanged)System.Threading.Interlocked.CompareExchange<EventSizeChanged>(ref SizeChangedEvent, combined, current);
                } while ( envolved != current );
            }
            remove {
                EventSizeChanged current;
                EventSizeChanged envolved = SizeChangedEvent;
                do {
                    current = envolved;
                    EventSizeChanged combined = ( EventSizeChanged )System.Delegate.Remove(current,value);
                    envolved = (EventSizeChanged)System.Threading.Interlocked.CompareExchange<EventSizeChanged>(ref SizeChangedEvent, combined, current);
                } while ( envolved != current );
            }
        }
        /// <summary>
        /// Relays the native SizeChanged unchanged.
        /// </summary>
        private void WE_SizeChanged( object sender, System.EventArgs e ) {
            if(SizeChangedEvent != null)
                SizeChangedEvent( sender, e );
        }
        /// <summary>
        /// Subscriber list for visibility changes from Visible, Show or Hide.
        /// </summary>
        public event EventVisibleChanged VisibleChanged {
            add {
                EventVisibleChanged current;
                EventVisibleChanged envolved = VisibleChangedEvent;
                do {
                    current = envolved;
                    EventVisibleChanged combined = ( EventVisibleChanged )System.Delegate.Combine(current,value);
                    envolved = (EventVisibleChanged)System.Threading.Interlocked.CompareExchange<EventVisibleChanged>(ref VisibleChangedEvent, combined, current);
                } while ( envolved != current );
            }
            remove {
                EventVisibleChanged current;
                EventVisibleChanged envolved = VisibleChangedEvent;
                do {
                    current = envolved;
                    EventVisibleChanged combined = ( EventVisibleChanged )System.Delegate.Remove(current,value);
                    envolved = (EventVisibleChanged)System.Threading.Interlocked.CompareExchange<EventVisibleChanged>(ref VisibleChangedEvent, combined, current);
                } while ( envolved != current );
            }
        }
        /// <summary>
        /// Relays the native VisibleChanged unchanged.
        /// </summary>
        private void WE_VisibleChanged( object sender, System.EventArgs e ) {
            if(VisibleChangedEvent != null)
                VisibleChangedEvent( sender, e );
        }
        /// <summary>
        /// Subscriber list for clicks, delivered with plain EventArgs. Use MouseClick to get button
        /// and position.
        /// </summary>
        public event EventClick Click {
            add {
                EventClick current;
                EventClick envolved = ClickEvent;
                do {
                    current = envolved;
                    EventClick combined = ( EventClick )System.Delegate.Combine(current,value);
                    envolved = (EventClick)System.Threading.Interlocked.CompareExchange<EventClick>(ref ClickEvent, combined, current);
                } while ( envolved != current );
            }
            remove {
                EventClick current;
                EventClick envolved = ClickEvent;
                do {
                    current = envolved;
                    EventClick combined = ( EventClick )System.Delegate.Remove(current,value);
                    envolved = (EventClick)System.Threading.Interlocked.CompareExchange<EventClick>(ref ClickEvent, combined, current);
                } while ( envolved != current );
            }
        }
        /// <summary>
        /// Relays the native Click unchanged.
        /// </summary>
        private void WE_Click( object sender, System.EventArgs e ) {
            if(ClickEvent != null)
                ClickEvent( sender, e );
        }
        /// <summary>
        /// Subscribers handle data dropped on the control. The native control raises this only
        /// while AllowDrop is true.
        /// </summary>
        public event EventDragDrop DragDrop {
            add {
                EventDragDrop current;
                EventDragDrop envolved = DragDropEvent;
                do {
                    current = envolved;
                    EventDragDrop combined = ( EventDragDrop )System.Delegate.Combine(current,value);
                    envolved = (EventDragDrop)System.Threading.Interlocked.CompareExchange<EventDragDrop>(ref DragDropEvent, combined, current);
                } while ( envolved != current );
            }
            remove {
                EventDragDrop current;
                EventDragDrop envolved = DragDropEvent;
                do {
                    current = envolved;
                    EventDragDrop combined = ( EventDragDrop )System.Delegate.Remove(current,value);
                    envolved = (EventDragDrop)System.Threading.Interlocked.CompareExchange<EventDragDrop>(ref DragDropEvent, combined, current);
                } while ( envolved != current );
            }
        }
        /// <summary>
        /// Passes the native DragEventArgs through unwrapped, so subscribers read the dropped data
        /// directly from it.
        /// </summary>
        private void WE_DragDrop( object sender, System.Windows.Forms.DragEventArgs e ) {
            if(DragDropEvent != null)
                DragDropEvent( sender, e );
        }
        /// <summary>
        /// Subscribers decide whether a drag entering the control may drop.
        /// </summary>
        public event EventDragEnter DragEnter {
            add {
                EventDragEnter current;
                EventDragEnter envolved = DragEnterEvent;
                do {
                    current = envolved;
                    EventDragEnter combined = ( EventDragEnter )System.Delegate.Combine(current,value);
                    envolved = (EventDragEnter)System.Threading.Interlocked.CompareExchange<EventDragEnter>(ref DragEnterEvent, combined, current);
                } while ( envolved != current );
            }
            remove {
                EventDragEnter current;
                EventDragEnter envolved = DragEnterEvent;
                do {
                    current = envolved;
                    EventDragEnter combined = ( EventDragEnter )System.Delegate.Remove(current,value);
                    envolved = (EventDragEnter)System.Threading.Interlocked.CompareExchange<EventDragEnter>(ref DragEnterEvent, combined, current);
                } while ( envolved != current );
            }
        }
        /// <summary>
        /// The native DragEventArgs is passed as is. A handler that sets its Effect therefore
        /// changes the object the native drag operation reads back.
        /// </summary>
        private void WE_DragEnter( object sender, System.Windows.Forms.DragEventArgs e ) {
            if(DragEnterEvent != null)
                DragEnterEvent( sender, e );
        }
        /// <summary>
        /// Subscribers are called repeatedly while a drag moves over the control.
        /// </summary>
        public event EventDragOver DragOver {
            add {
                EventDragOver current;
                EventDragOver envolved = DragOverEvent;
                do {
                    current = envolved;
                    EventDragOver combined = ( EventDragOver )System.Delegate.Combine(current,value);
                    envolved = (EventDragOver)System.Threading.Interlocked.CompareExchange<EventDragOver>(ref DragOverEvent, combined, current);
                } while ( envolved != current );
            }
            remove {
                EventDragOver current;
                EventDragOver envolved = DragOverEvent;
                do {
                    current = envolved;
                    EventDragOver combined = ( EventDragOver )System.Delegate.Remove(current,value);
                    envolved = (EventDragOver)System.Threading.Interlocked.CompareExchange<EventDragOver>(ref DragOverEvent, combined, current);
                } while ( envolved != current );
            }
        }
        /// <summary>
        /// Passes the native DragEventArgs unwrapped, as in DragEnter.
        /// </summary>
        private void WE_DragOver( object sender, System.Windows.Forms.DragEventArgs e ) {
            if(DragOverEvent != null)
                DragOverEvent( sender, e );
        }
        /// <summary>
        /// Subscribers hear when a drag leaves without dropping. It carries plain EventArgs.
        /// </summary>
        public event EventDragLeave DragLeave {
            add {
                EventDragLeave current;
                EventDragLeave envolved = DragLeaveEvent;
                do {
                    current = envolved;
                    EventDragLeave combined = ( EventDragLeave )System.Delegate.Combine(current,value);
                    envolved = (EventDragLeave)System.Threading.Interlocked.CompareExchange<EventDragLeave>(ref DragLeaveEvent, combined, current);
                } while ( envolved != current );
            }
            remove {
                EventDragLeave current;
                EventDragLeave envolved = DragLeaveEvent;
                do {
                    current = envolved;
                    EventDragLeave combined = ( EventDragLeave )System.Delegate.Remove(current,value);
                    envolved = (EventDragLeave)System.Threading.Interlocked.CompareExchange<EventDragLeave>(ref DragLeaveEvent, combined, current);
                } while ( envolved != current );
            }
        }
        /// <summary>
        /// Relays the native DragLeave unchanged.
        /// </summary>
        private void WE_DragLeave( object sender, System.EventArgs e ) {
            if(DragLeaveEvent != null)
                DragLeaveEvent( sender, e );
        }
        /// <summary>
        /// Subscribers draw on the control during paint passes. They receive engine
        /// IPaintEventArgs.
        /// </summary>
        public event EventPaint Paint {
            add {
                EventPaint current;
                EventPaint envolved = PaintEvent;
                do {
                    current = envolved;
                    EventPaint combined = ( EventPaint )System.Delegate.Combine(current,value);
                    envolved = (EventPaint)System.Threading.Interlocked.CompareExchange<EventPaint>(ref PaintEvent, combined, current);
                } while ( envolved != current );
            }
            remove {
                EventPaint current;
                EventPaint envolved = PaintEvent;
                do {
                    current = envolved;
                    EventPaint combined = ( EventPaint )System.Delegate.Remove(current,value);
                    envolved = (EventPaint)System.Threading.Interlocked.CompareExchange<EventPaint>(ref PaintEvent, combined, current);
                } while ( envolved != current );
            }
        }
        /// <summary>
        /// Builds a new ClPaintEventArgs around the native PaintEventArgs for each paint pass, only
        /// when someone is subscribed, and hands it to every handler in turn.
        /// </summary>
        private void WE_Paint( object sender, System.Windows.Forms.PaintEventArgs e ) {
            if(PaintEvent != null)
            {
                ClPaintEventArgs argE = new ClPaintEventArgs(e);
                PaintEvent( sender, (IPaintEventArgs)argE );
                e = (PaintEventArgs)argE.BaseEvent;
            }
        }
        /// <summary>
        /// Subscriber list for double clicks, with plain EventArgs.
        /// </summary>
        public event EventDoubleClick DoubleClick {
            add {
                EventDoubleClick current;
                EventDoubleClick envolved = DoubleClickEvent;
                do {
                    current = envolved;
                    EventDoubleClick combined = ( EventDoubleClick )System.Delegate.Combine(current,value);
                    envolved = (EventDoubleClick)System.Threading.Interlocked.CompareExchange<EventDoubleClick>(ref DoubleClickEvent, combined, current);
                } while ( envolved != current );
            }
            remove {
                EventDoubleClick current;
                EventDoubleClick envolved = DoubleClickEvent;
                do {
                    current = envolved;
                    EventDoubleClick combined = ( EventDoubleClick )System.Delegate.Remove(current,value);
                    envolved = (EventDoubleClick)System.Threading.Interlocked.CompareExchange<EventDoubleClick>(ref DoubleClickEvent, combined, current);
                } while ( envolved != current );
            }
        }
        /// <summary>
        /// Relays the native DoubleClick unchanged.
        /// </summary>
        private void WE_DoubleClick( object sender, System.EventArgs e ) {
            if(DoubleClickEvent != null)
                DoubleClickEvent( sender, e );
        }
        /// <summary>
        /// Subscriber list for the native GotFocus event.
        /// </summary>
        public event EventGotFocus GotFocus {
            add {
                EventGotFocus current;
                EventGotFocus envolved = GotFocusEvent;
                do {
                    current = envolved;
                    EventGotFocus combined = ( EventGotFocus )System.Delegate.Combine(current,value);
                    envolved = (EventGotFocus)System.Threading.Interlocked.CompareExchange<EventGotFocus>(ref GotFocusEvent, combined, current);
                } while ( envolved != current );
            }
            remove {
                EventGotFocus current;
                EventGotFocus envolved = GotFocusEvent;
                do {
                    current = envolved;
                    EventGotFocus combined = ( EventGotFocus )System.Delegate.Remove(current,value);
                    envolved = (EventGotFocus)System.Threading.Interlocked.CompareExchange<EventGotFocus>(ref GotFocusEvent, combined, current);
                } while ( envolved != current );
            }
        }
        /// <summary>
        /// Relays the native GotFocus unchanged.
        /// </summary>
        private void WE_GotFocus( object sender, System.EventArgs e ) {
            if(GotFocusEvent != null)
                GotFocusEvent( sender, e );
        }
        /// <summary>
        /// Subscriber list for the native LostFocus event.
        /// </summary>
        public event EventLostFocus LostFocus {
            add {
                EventLostFocus current;
                EventLostFocus envolved = LostFocusEvent;
                do {
                    current = envolved;
                    EventLostFocus combined = ( EventLostFocus )System.Delegate.Combine(current,value);
                    envolved = (EventLostFocus)System.Threading.Interlocked.CompareExchange<EventLostFocus>(ref LostFocusEvent, combined, current);
                } while ( envolved != current );
            }
            remove {
                EventLostFocus current;
                EventLostFocus envolved = LostFocusEvent;
                do {
                    current = envolved;
                    EventLostFocus combined = ( EventLostFocus )System.Delegate.Remove(current,value);
                    envolved = (EventLostFocus)System.Threading.Interlocked.CompareExchange<EventLostFocus>(ref LostFocusEvent, combined, current);
                } while ( envolved != current );
            }
        }
        /// <summary>
        /// Relays the native LostFocus unchanged.
        /// </summary>
        private void WE_LostFocus( object sender, System.EventArgs e ) {
            if(LostFocusEvent != null)
                LostFocusEvent( sender, e );
        }
        /// <summary>
        /// Subscriber list for clicks with button and position, delivered as engine
        /// IMouseEventArgs.
        /// </summary>
        public event EventMouseClick MouseClick {
            add {
                EventMouseClick current;
                EventMouseClick envolved = MouseClickEvent;
                do {
                    current = envolved;
                    EventMouseClick combined = ( EventMouseClick )System.Delegate.Combine(current,value);
                    envolved = (EventMouseClick)System.Threading.Interlocked.CompareExchange<EventMouseClick>(ref MouseClickEvent, combined, current);
                } while ( envolved != current );
            }
            remove {
                EventMouseClick current;
                EventMouseClick envolved = MouseClickEvent;
                do {
                    current = envolved;
                    EventMouseClick combined = ( EventMouseClick )System.Delegate.Remove(current,value);
                    envolved = (EventMouseClick)System.Threading.Interlocked.CompareExchange<EventMouseClick>(ref MouseClickEvent, combined, current);
                } while ( envolved != current );
            }
        }
        /// <summary>
        /// Wraps the native MouseEventArgs in a new ClMouseEventArgs per click, only when someone
        /// is subscribed.
        /// </summary>
        private void WE_MouseClick( object sender, System.Windows.Forms.MouseEventArgs e ) {
            if(MouseClickEvent != null)
            {
                ClMouseEventArgs argE = new ClMouseEventArgs(e);
                MouseClickEvent( sender, (IMouseEventArgs)argE );
            }
        }
        /// <summary>
        /// Subscriber list for double clicks with mouse details, delivered as IMouseEventArgs.
        /// </summary>
        public event EventMouseDoubleClick MouseDoubleClick {
            add {
                EventMouseDoubleClick current;
                EventMouseDoubleClick envolved = MouseDoubleClickEvent;
                do {
                    current = envolved;
                    EventMouseDoubleClick combined = ( EventMouseDoubleClick )System.Delegate.Combine(current,value);
                    envolved = (EventMouseDoubleClick)System.Threading.Interlocked.CompareExchange<EventMouseDoubleClick>(ref MouseDoubleClickEvent, combined, current);
                } while ( envolved != current );
            }
            remove {
                EventMouseDoubleClick current;
                EventMouseDoubleClick envolved = MouseDoubleClickEvent;
                do {
                    current = envolved;
                    EventMouseDoubleClick combined = ( EventMouseDoubleClick )System.Delegate.Remove(current,value);
                    envolved = (EventMouseDoubleClick)System.Threading.Interlocked.CompareExchange<EventMouseDoubleClick>(ref MouseDoubleClickEvent, combined, current);
                } while ( envolved != current );
            }
        }
        /// <summary>
        /// Same wrapping as WE_MouseClick, for double clicks.
        /// </summary>
        private void WE_MouseDoubleClick( object sender, System.Windows.Forms.MouseEventArgs e ) {
            if(MouseDoubleClickEvent != null)
            {
                ClMouseEventArgs argE = new ClMouseEventArgs(e);
                MouseDoubleClickEvent( sender, (IMouseEventArgs)argE );
            }
        }
        /// <summary>
        /// Subscriber list for changes of mouse capture, including those from setting Capture.
        /// </summary>
        public event EventMouseCaptureChanged MouseCaptureChanged {
            add {
                EventMouseCaptureChanged current;
                EventMouseCaptureChanged envolved = MouseCaptureChangedEvent;
                do {
                    current = envolved;
                    EventMouseCaptureChanged combined = ( EventMouseCaptureChanged )System.Delegate.Combine(current,value);
                    envolved = (EventMouseCaptureChanged)System.Threading.Interlocked.CompareExchange<EventMouseCaptureChanged>(ref MouseCaptureChangedEvent, combined, current);
                } while ( envolved != current );
            }
            remove {
                EventMouseCaptureChanged current;
                EventMouseCaptureChanged envolved = MouseCaptureChangedEvent;
                do {
                    current = envolved;
                    EventMouseCaptureChanged combined = ( EventMouseCaptureChanged )System.Delegate.Remove(current,value);
                    envolved = (EventMouseCaptureChanged)System.Threading.Interlocked.CompareExchange<EventMouseCaptureChanged>(ref MouseCaptureChangedEvent, combined, current);
                } while ( envolved != current );
            }
        }
        /// <summary>
        /// Relays the native MouseCaptureChanged with plain EventArgs.
        /// </summary>
        private void WE_MouseCaptureChanged( object sender, System.EventArgs e ) {
            if(MouseCaptureChangedEvent != null)
                MouseCaptureChangedEvent( sender, e );
        }
        /// <summary>
        /// Subscriber list for mouse button presses, delivered as IMouseEventArgs.
        /// </summary>
        public event EventMouseDown MouseDown {
            add {
                EventMouseDown current;
                EventMouseDown envolved = MouseDownEvent;
                do {
                    current = envolved;
                    EventMouseDown combined = ( EventMouseDown )System.Delegate.Combine(current,value);
                    envolved = (EventMouseDown)System.Threading.Interlocked.CompareExchange<EventMouseDown>(ref MouseDownEvent, combined, current);
                } while ( envolved != current );
            }
            remove {
                EventMouseDown current;
                EventMouseDown envolved = MouseDownEvent;
                do {
                    current = envolved;
                    EventMouseDown combined = ( EventMouseDown )System.Delegate.Remove(current,value);
                    envolved = (EventMouseDown)System.Threading.Interlocked.CompareExchange<EventMouseDown>(ref MouseDownEvent, combined, current);
                } while ( envolved != current );
            }
        }
        /// <summary>
        /// Creates one ClMouseEventArgs per press from the native arguments and passes it to all
        /// subscribers.
        /// </summary>
        private void WE_MouseDown( object sender, System.Windows.Forms.MouseEventArgs e ) {
            if(MouseDownEvent != null)
            {
                ClMouseEventArgs argE = new ClMouseEventArgs(e);
                MouseDownEvent( sender, (IMouseEventArgs)argE );
            }
        }
        /// <summary>
        /// Subscriber list for the pointer entering the control, with plain EventArgs.
        /// </summary>
        public event EventMouseEnter MouseEnter {
            add {
                EventMouseEnter current;
                EventMouseEnter envolved = MouseEnterEvent;
                do {
                    current = envolved;
                    EventMouseEnter combined = ( EventMouseEnter )System.Delegate.Combine(current,value);
                    envolved = (EventMouseEnter)System.Threading.Interlocked.CompareExchange<EventMouseEnter>(ref MouseEnterEvent, combined, current);
                } while ( envolved != current );
            }
            remove {
                EventMouseEnter current;
                EventMouseEnter envolved = MouseEnterEvent;
                do {
                    current = envolved;
                    EventMouseEnter combined = ( EventMouseEnter )System.Delegate.Remove(current,value);
                    envolved = (EventMouseEnter)System.Threading.Interlocked.CompareExchange<EventMouseEnter>(ref MouseEnterEvent, combined, current);
                } while ( envolved != current );
            }
        }
        /// <summary>
        /// Relays the native MouseEnter unchanged.
        /// </summary>
        private void WE_MouseEnter( object sender, System.EventArgs e ) {
            if(MouseEnterEvent != null)
                MouseEnterEvent( sender, e );
        }
        /// <summary>
        /// Subscriber list for the pointer leaving the control.
        /// </summary>
        public event EventMouseLeave MouseLeave {
            add {
                EventMouseLeave current;
                EventMouseLeave envolved = MouseLeaveEvent;
                do {
                    current = envolved;
                    EventMouseLeave combined = ( EventMouseLeave )System.Delegate.Combine(current,value);
                    envolved = (EventMouseLeave)System.Threading.Interlocked.CompareExchange<EventMouseLeave>(ref MouseLeaveEvent, combined, current);
                } while ( envolved != current );
            }
            remove {
                EventMouseLeave current;
                EventMouseLeave envolved = MouseLeaveEvent;
                do {
                    current = envolved;
                    EventMouseLeave combined = ( EventMouseLeave )System.Delegate.Remove(current,value);
                    envolved = (EventMouseLeave)System.Threading.Interlocked.CompareExchange<EventMouseLeave>(ref MouseLeaveEvent, combined, current);
                } while ( envolved != current );
            }
        }
        /// <summary>
        /// Relays the native MouseLeave unchanged.
        /// </summary>
        private void WE_MouseLeave( object sender, System.EventArgs e ) {
            if(MouseLeaveEvent != null)
                MouseLeaveEvent( sender, e );
        }
        /// <summary>
        /// Subscriber list for the pointer resting over the control.
        /// </summary>
        public event EventMouseHover MouseHover {
            add {
                EventMouseHover current;
                EventMouseHover envolved = MouseHoverEvent;
                do {
                    current = envolved;
                    EventMouseHover combined = ( EventMouseHover )System.Delegate.Combine(current,value);
                    envolved = (EventMouseHover)System.Threading.Interlocked.CompareExchange<EventMouseHover>(ref MouseHoverEvent, combined, current);
                } while ( envolved != current );
            }
            remove {
                EventMouseHover current;
                EventMouseHover envolved = MouseHoverEvent;
                do {
                    current = envolved;
                    EventMouseHover combined = ( EventMouseHover )System.Delegate.Remove(current,value);
                    envolved = (EventMouseHover)System.Threading.Interlocked.CompareExchange<EventMouseHover>(ref MouseHoverEvent, combined, current);
                } while ( envolved != current );
            }
        }
        /// <summary>
        /// Relays the native MouseHover unchanged.
        /// </summary>
        private void WE_MouseHover( object sender, System.EventArgs e ) {
            if(MouseHoverEvent != null)
                MouseHoverEvent( sender, e );
        }
        /// <summary>
        /// Subscriber list for pointer movement. It can fire many times per second, so handlers run
        /// often.
        /// </summary>
        public event EventMouseMove MouseMove {
            add {
                EventMouseMove current;
                EventMouseMove envolved = MouseMoveEvent;
                do {
                    current = envolved;
                    EventMouseMove combined = ( EventMouseMove )System.Delegate.Combine(current,value);
                    envolved = (EventMouseMove)System.Threading.Interlocked.CompareExchange<EventMouseMove>(ref MouseMoveEvent, combined, current);
                } while ( envolved != current );
            }
            remove {
                EventMouseMove current;
                EventMouseMove envolved = MouseMoveEvent;
                do {
                    current = envolved;
                    EventMouseMove combined = ( EventMouseMove )System.Delegate.Remove(current,value);
                    envolved = (EventMouseMove)System.Threading.Interlocked.CompareExchange<EventMouseMove>(ref MouseMoveEvent, combined, current);
                } while ( envolved != current );
            }
        }
        /// <summary>
        /// Wraps the native MouseEventArgs in a new ClMouseEventArgs for each move, only when
        /// someone is subscribed. That avoids allocating when nobody listens.
        /// </summary>
        private void WE_MouseMove( object sender, System.Windows.Forms.MouseEventArgs e ) {
            if(MouseMoveEvent != null)
            {
                ClMouseEventArgs argE = new ClMouseEventArgs(e);
                MouseMoveEvent( sender, (IMouseEventArgs)argE );
                e = (MouseEventArgs)argE.BaseEvent;
            }
        }
        /// <summary>
        /// Subscriber list for mouse button releases, delivered as IMouseEventArgs.
        /// </summary>
        public event EventMouseUp MouseUp {
            add {
                EventMouseUp current;
                EventMouseUp envolved = MouseUpEvent;
                do {
                    current = envolved;
                    EventMouseUp combined = ( EventMouseUp )System.Delegate.Combine(current,value);
                    envolved = (EventMouseUp)System.Threading.Interlocked.CompareExchange<EventMouseUp>(ref MouseUpEvent, combined, current);
                } while ( envolved != current );
            }
            remove {
                EventMouseUp current;
                EventMouseUp envolved = MouseUpEvent;
                do {
                    current = envolved;
                    EventMouseUp combined = ( EventMouseUp )System.Delegate.Remove(current,value);
                    envolved = (EventMouseUp)System.Threading.Interlocked.CompareExchange<EventMouseUp>(ref MouseUpEvent, combined, current);
                } while ( envolved != current );
            }
        }
        /// <summary>
        /// Wraps each release in a new ClMouseEventArgs before calling the subscribers.
        /// </summary>
        private void WE_MouseUp( object sender, System.Windows.Forms.MouseEventArgs e ) {
            if(MouseUpEvent != null)
            {
                ClMouseEventArgs argE = new ClMouseEventArgs(e);
                MouseUpEvent( sender, (IMouseEventArgs)argE );
                e = (MouseEventArgs)argE.BaseEvent;
            }
        }
        /// <summary>
        /// Subscriber list for wheel turns, delivered as IMouseEventArgs.
        /// </summary>
        public event EventMouseWheel MouseWheel {
            add {
                EventMouseWheel current;
                EventMouseWheel envolved = MouseWheelEvent;
                do {
                    current = envolved;
                    EventMouseWheel combined = ( EventMouseWheel )System.Delegate.Combine(current,value);
                    envolved = (EventMouseWheel)System.Threading.Interlocked.CompareExchange<EventMouseWheel>(ref MouseWheelEvent, combined, current);
                } while ( envolved != current );
            }
            remove {
                EventMouseWheel current;
                EventMouseWheel envolved = MouseWheelEvent;
                do {
                    current = envolved;
                    EventMouseWheel combined = ( EventMouseWheel )System.Delegate.Remove(current,value);
                    envolved = (EventMouseWheel)System.Threading.Interlocked.CompareExchange<EventMouseWheel>(ref MouseWheelEvent, combined, current);
                } while ( envolved != current );
            }
        }
        /// <summary>
        /// Wraps the native wheel arguments in a new ClMouseEventArgs before calling the
        /// subscribers.
        /// </summary>
        private void WE_MouseWheel( object sender, System.Windows.Forms.MouseEventArgs e ) {
            if(MouseWheelEvent != null)
            {
                ClMouseEventArgs argE = new ClMouseEventArgs(e);
                MouseWheelEvent( sender, (IMouseEventArgs)argE );
                e = (MouseEventArgs)argE.BaseEvent;
            }
        }
        /// <summary>
        /// Subscriber list for the native Move event, which accompanies position changes.
        /// </summary>
        public event EventMove Move {
            add {
                EventMove current;
                EventMove envolved = MoveEvent;
                do {
                    current = envolved;
                    EventMove combined = ( EventMove )System.Delegate.Combine(current,value);
                    envolved = (EventMove)System.Threading.Interlocked.CompareExchange<EventMove>(ref MoveEvent, combined, current);
                } while ( envolved != current );
            }
            remove {
                EventMove current;
                EventMove envolved = MoveEvent;
                do {
                    current = envolved;
                    EventMove combined = ( EventMove )System.Delegate.Remove(current,value);
                    envolved = (EventMove)System.Threading.Interlocked.CompareExchange<EventMove>(ref MoveEvent, combined, current);
                } while ( envolved != current );
            }
        }
        /// <summary>
        /// Relays the native Move unchanged.
        /// </summary>
        private void WE_Move( object sender, System.EventArgs e ) {
            if(MoveEvent != null)
                MoveEvent( sender, e );
        }
        /// <summary>
        /// Subscriber list for the native Resize event.
        /// </summary>
        public event EventResize Resize {
            add {
                EventResize current;
                EventResize envolved = ResizeEvent;
                do {
                    current = envolved;
                    EventResize combined = ( EventResize )System.Delegate.Combine(current,value);
                    envolved = (EventResize)System.Threading.Interlocked.CompareExchange<EventResize>(ref ResizeEvent, combined, current);
                } while ( envolved != current );
            }
            remove {
                EventResize current;
                EventResize envolved = ResizeEvent;
                do {
                    current = envolved;
                    EventResize combined = ( EventResize )System.Delegate.Remove(current,value);
                    envolved = (EventResize)System.Threading.Interlocked.CompareExchange<EventResize>(ref ResizeEvent, combined, current);
                } while ( envolved != current );
            }
        }
        /// <summary>
        /// Relays the native Resize unchanged.
        /// </summary>
        private void WE_Resize( object sender, System.EventArgs e ) {
            if(ResizeEvent != null)
                ResizeEvent( sender, e );
        }
        /// <summary>
        /// Subscriber list for the native Validated event, raised after validation succeeds while
        /// CausesValidation is in effect.
        /// </summary>
        public event EventValidated Validated {
            add {
                EventValidated current;
                EventValidated envolved = ValidatedEvent;
                do {
                    current = envolved;
                    EventValidated combined = ( EventValidated )System.Delegate.Combine(current,value);
                    envolved = (EventValidated)System.Threading.Interlocked.CompareExchange<EventValidated>(ref ValidatedEvent, combined, current);
                } while ( envolved != current );
            }
            remove {
                EventValidated current;
                EventValidated envolved = ValidatedEvent;
                do {
                    current = envolved;
                    EventValidated combined = ( EventValidated )System.Delegate.Remove(current,value);
                    envolved = (EventValidated)System.Threading.Interlocked.CompareExchange<EventValidated>(ref ValidatedEvent, combined, current);
                } while ( envolved != current );
            }
        }
        /// <summary>
        /// Relays the native Validated unchanged.
        /// </summary>
        private void WE_Validated( object sender, System.EventArgs e ) {
            if(ValidatedEvent != null)
                ValidatedEvent( sender, e );
        }
        /// <summary>
        /// Subscriber list for parent changes, including assignments through the Parent setter.
        /// </summary>
        public event EventParentChanged ParentChanged {
            add {
                EventParentChanged current;
                EventParentChanged envolved = ParentChangedEvent;
                do {
                    current = envolved;
                    EventParentChanged combined = ( EventParentChanged )System.Delegate.Combine(current,value);
                    envolved = (EventParentChanged)System.Threading.Interlocked.CompareExchange<EventParentChanged>(ref ParentChangedEvent, combined, current);
                } while ( envolved != current );
            }
            remove {
                EventParentChanged current;
                EventParentChanged envolved = ParentChangedEvent;
                do {
                    current = envolved;
                    EventParentChanged combined = ( EventParentChanged )System.Delegate.Remove(current,value);
                    envolved = (EventParentChanged)System.Threading.Interlocked.CompareExchange<EventParentChanged>(ref ParentChangedEvent, combined, current);
                } while ( envolved != current );
            }
        }
        /// <summary>
        /// Relays the native ParentChanged unchanged.
        /// </summary>
        private void WE_ParentChanged( object sender, System.EventArgs e ) {
            if(ParentChangedEvent != null)
                ParentChangedEvent( sender, e );
        }
        /// <summary>
        /// Subscribers hear when the native control is disposed, for example by Dispose above.
        /// </summary>
        public event EventDisposed Disposed {
            add {
                EventDisposed current;
                EventDisposed envolved = DisposedEvent;
                do {
                    current = envolved;
                    EventDisposed combined = ( EventDisposed )System.Delegate.Combine(current,value);
                    envolved = (EventDisposed)System.Threading.Interlocked.CompareExchange<EventDisposed>(ref DisposedEvent, combined, current);
                } while ( envolved != current );
            }
            remove {
                EventDisposed current;
                EventDisposed envolved = DisposedEvent;
                do {
                    current = envolved;
                    EventDisposed combined = ( EventDisposed )System.Delegate.Remove(current,value);
                    envolved = (EventDisposed)System.Threading.Interlocked.CompareExchange<EventDisposed>(ref DisposedEvent, combined, current);
                } while ( envolved != current );
            }
        }
        /// <summary>
        /// Relays the native Disposed. After it fires, IsDisposed reads true.
        /// </summary>
        private void WE_Disposed( object sender, System.EventArgs e ) {
            if(DisposedEvent != null)
                DisposedEvent( sender, e );
        }
        #endregion Control Events
        /// <summary>
        /// Attaches one WE_ handler to each native event whose wrapper event this class declares.
        /// Two constructors call it once each, after internalObject is set; the default constructor
        /// never does. Nothing in the class detaches these handlers, so through them the native
        /// control keeps a reference to this wrapper for as long as the control itself is
        /// reachable.
        /// </summary>
        private void InitEvents() {
            internalObject.CausesValidationChanged += new System.EventHandler( WE_CausesValidationChanged );
            internalObject.ForeColorChanged += new System.EventHandler( WE_ForeColorChanged );
            internalObject.FontChanged += new System.EventHandler( WE_FontChanged );
            // The load events use component-model delegate types rather than System.EventHandler,
            // matching the argument types their WE_ handlers pass on.
            internalObject.LoadCompleted += new System.ComponentModel.AsyncCompletedEventHandler( WE_LoadCompleted );
            internalObject.LoadProgressChanged += new System.ComponentModel.ProgressChangedEventHandler( WE_LoadProgressChanged );
            internalObject.RightToLeftChanged += new System.EventHandler( WE_RightToLeftChanged );
            internalObject.SizeModeChanged += new System.EventHandler( WE_SizeModeChanged );
            internalObject.TabStopChanged += new System.EventHandler( WE_TabStopChanged );
            internalObject.TabIndexChanged += new System.EventHandler( WE_TabIndexChanged );
            internalObject.TextChanged += new System.EventHandler( WE_TextChanged ); 
            internalObject.Enter += new System.EventHandler( WE_Enter );
            // The key events use KeyEventHandler. Their WE_ handlers rewrap the native arguments,
            // while KeyPress below keeps its native KeyPressEventArgs.
            internalObject.KeyUp += new System.Windows.Forms.KeyEventHandler( WE_KeyUp );
            internalObject.KeyDown += new System.Windows.Forms.KeyEventHandler( WE_KeyDown );
            internalObject.KeyPress += new System.Windows.Forms.KeyPressEventHandler( WE_KeyPress );
            internalObject.Leave += new System.EventHandler( WE_Leave );
            internalObject.AutoSizeChanged += new System.EventHandler( WE_AutoSizeChanged );
            internalObject.BackColorChanged += new System.EventHandler( WE_BackColorChanged );
            internalObject.BackgroundImageChanged += new System.EventHandler( WE_BackgroundImageChanged );
            internalObject.BackgroundImageLayoutChanged += new System.EventHandler( WE_BackgroundImageLayoutChanged );
            internalObject.ClientSizeChanged += new System.EventHandler( WE_ClientSizeChanged );
            internalObject.CursorChanged += new System.EventHandler( WE_CursorChanged );
            internalObject.DockChanged += new System.EventHandler( WE_DockChanged );
            internalObject.EnabledChanged += new System.EventHandler( WE_EnabledChanged );
            internalObject.LocationChanged += new System.EventHandler( WE_LocationChanged );
            internalObject.MarginChanged += new System.EventHandler( WE_MarginChanged );
            internalObject.RegionChanged += new System.EventHandler( WE_RegionChanged );
            internalObject.SizeChanged += new System.EventHandler( WE_SizeChanged );
            internalObject.VisibleChanged += new System.EventHandler( WE_VisibleChanged );
            internalObject.Click += new System.EventHandler( WE_Click );
            // The three drag events that carry data use DragEventHandler. DragLeave is a plain
            // EventHandler.
            internalObject.DragDrop += new System.Windows.Forms.DragEventHandler( WE_DragDrop );
            internalObject.DragEnter += new System.Windows.Forms.DragEventHandler( WE_DragEnter );
            internalObject.DragOver += new System.Windows.Forms.DragEventHandler( WE_DragOver );
            internalObject.DragLeave += new System.EventHandler( WE_DragLeave );
            // Paint gets a PaintEventHandler, and WE_Paint turns each native call into a
            // ClPaintEventArgs for subscribers.
            internalObject.Paint += new System.Windows.Forms.PaintEventHandler( WE_Paint );
            internalObject.DoubleClick += new System.EventHandler( WE_DoubleClick );
            internalObject.GotFocus += new System.EventHandler( WE_GotFocus );
            internalObject.LostFocus += new System.EventHandler( WE_LostFocus );
            // The mouse button, move and wheel events use MouseEventHandler, and each of their WE_
            // handlers wraps the arguments in ClMouseEventArgs.
            internalObject.MouseClick += new System.Windows.Forms.MouseEventHandler( WE_MouseClick );
            internalObject.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler( WE_MouseDoubleClick );
            internalObject.MouseCaptureChanged += new System.EventHandler( WE_MouseCaptureChanged );
            internalObject.MouseDown += new System.Windows.Forms.MouseEventHandler( WE_MouseDown );
            internalObject.MouseEnter += new System.EventHandler( WE_MouseEnter );
            internalObject.MouseLeave += new System.EventHandler( WE_MouseLeave );
            internalObject.MouseHover += new System.EventHandler( WE_MouseHover );
            internalObject.MouseMove += new System.Windows.Forms.MouseEventHandler( WE_MouseMove );
            internalObject.MouseUp += new System.Windows.Forms.MouseEventHandler( WE_MouseUp );
            internalObject.MouseWheel += new System.Windows.Forms.MouseEventHandler( WE_MouseWheel );
            internalObject.Move += new System.EventHandler( WE_Move );
            internalObject.Resize += new System.EventHandler( WE_Resize );
            internalObject.Validated += new System.EventHandler( WE_Validated );
            internalObject.ParentChanged += new System.EventHandler( WE_ParentChanged );
            // Disposed is wired last. Dispose on the native control therefore still reaches
            // wrapper subscribers, because this subscription stays in place.
            internalObject.Disposed += new System.EventHandler( WE_Disposed );
        }
        #endregion Events

        #endregion IControl
        #endregion Public Interface Implementation
    }
}
