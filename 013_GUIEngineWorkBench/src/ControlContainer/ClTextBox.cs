/*
 * Wraps a Windows Forms TextBox behind the engine's ITextBox and IControlItem interfaces, so
 * callers use engine types while properties and methods forward to the single native TextBox held
 * in internalObject. Each constructor stores the TextBox, gives it to the base ClControlItem
 * through Control, and then calls InitEvents, which attaches a private WE_ forwarder to each
 * native event it lists. Property getters that return engine interface types build a new Cl
 * wrapper around the native value on each read, and setters cast the incoming interface back to
 * its Cl class to pass on its NativeObject. Enum-typed members go through the I2W_/W2I_ translator
 * pairs in both directions. Public events keep their subscribers in private delegate fields
 * updated by a compare-and-swap loop, and the forwarders invoke those fields when the native event
 * fires.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;

using GUIEngine;
using GUIEngine.WorkBench;
using GUIEngine.WorkBench.ControlEventArgs;
using GUIEngine.WorkBench.ControlContainer;

namespace GUIEngine.WorkBench.ControlContainer
{
	/// <summary>
	/// Adapter from the engine's control contracts to one native TextBox; the binding lasts for the
	/// life of the instance, because internalObject is private, has no setter and is assigned only
	/// in the constructors.
	/// </summary>
	public class ClTextBox : ClControlItem, IControlItem, ITextBox
	{
		/// <summary>
		/// The native control; the base class's Control holds the same reference, and InitEvents
		/// attaches every forwarder to this instance, so these subscriptions belong to whatever
		/// object was stored here at construction.
		/// </summary>
		private TextBox internalObject;

		/// <summary>
		/// Hands code in the same assembly the stored TextBox reference itself, so state changed
		/// through it is exactly what this wrapper's properties read back.
		/// </summary>
		internal TextBox NativeObject
		{
			get
			{
				return internalObject;
			}
		}

		/// <summary>
		/// Builds its own TextBox. The field has to be set before InitEvents runs, since InitEvents
		/// subscribes through internalObject and a null field would throw NullReferenceException on
		/// the first subscription.
		/// </summary>
		public ClTextBox()
		{
			internalObject = new TextBox();
			// Stores the same instance in the base class's Control member, so the base and this
			// class refer to one control.
			Control = internalObject;
			
			// Runs once per instance; each subscription in InitEvents uses +=, so a second call
			// would make every native event reach subscribers twice.
			InitEvents();
		}

		/// <summary>
		/// Wraps a TextBox created elsewhere; a null obj is stored as given and the first
		/// subscription in InitEvents then throws NullReferenceException.
		/// </summary>
		public ClTextBox(TextBox obj)
		{
			internalObject = obj;
			// Same hand-off to the base class as in the parameterless constructor, done before
			// events are wired.
			Control = internalObject;
			// Adds the forwarders alongside any handlers obj already has; those earlier handlers
			// keep running directly on the native control and do not pass through this wrapper's
			// events.
			InitEvents();
		}

		public override void InitForPopulation(IPoint location, ISize size)
		{}

		#region ModuleSpecific

		/// <summary>
		/// Pass-through to the native AcceptsReturn; it matters only for a multiline box, where
		/// true makes Enter insert a new line instead of pressing the form's accept button.
		/// </summary>
		public bool AcceptsReturn
		{
			get
			{
				return internalObject.AcceptsReturn;
			}
			set
			{
				internalObject.AcceptsReturn = value;
			}
		}

		/// <summary>
		/// Setting a different value makes the native TextBox raise MultilineChanged, which reaches
		/// subscribers through WE_MultilineChanged; AcceptsReturn, AcceptsTab and WordWrap only
		/// have effect while this is true.
		/// </summary>
		public bool Multiline
		{
			get
			{
				return internalObject.Multiline;
			}
			set
			{
				internalObject.Multiline = value;
			}
		}

		/// <summary>
		/// A non-zero character masks each typed character in a single-line box; the native control
		/// ignores it while Multiline is true, and UseSystemPasswordChar takes priority over it
		/// when that is set.
		/// </summary>
		public char PasswordChar
		{
			get
			{
				return internalObject.PasswordChar;
			}
			set
			{
				internalObject.PasswordChar = value;
			}
		}

		/// <summary>
		/// Overrides the base Text so reads and writes go straight to the native control; writing a
		/// different value raises the native TextChanged and therefore this wrapper's TextChanged.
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
		/// The getter converts the native value with I2W_HorizontalAlignment and the setter
		/// converts back with W2I_HorizontalAlignment, so callers only see the engine's type; a
		/// changed value raises TextAlignChanged.
		/// </summary>
		public HorizontalAlignment TextAlign
		{
			get
			{
				return EnumTranslation.I2W_HorizontalAlignment(internalObject.TextAlign);
			}
			set
			{
				internalObject.TextAlign = EnumTranslation.W2I_HorizontalAlignment(value);
			}
		}

		/// <summary>
		/// When true the native control draws the system password glyph, which takes priority over
		/// any PasswordChar.
		/// </summary>
		public bool UseSystemPasswordChar
		{
			get
			{
				return internalObject.UseSystemPasswordChar;
			}
			set
			{
				internalObject.UseSystemPasswordChar = value;
			}
		}

		#endregion
		
		/// <summary>
		/// With true, Tab inside a multiline box inserts a tab character instead of moving focus to
		/// the next control; changes raise AcceptsTabChanged.
		/// </summary>
		public bool AcceptsTab
		{
			get
			{
				return internalObject.AcceptsTab;
			}
			set
			{
				internalObject.AcceptsTab = value;
			}
		}

		/// <summary>
		/// Decides whether the native shortcut keys such as Ctrl+C and Ctrl+V, and the built-in
		/// context menu, work inside the box.
		/// </summary>
		public bool ShortcutsEnabled
		{
			get
			{
				return internalObject.ShortcutsEnabled;
			}
			set
			{
				internalObject.ShortcutsEnabled = value;
			}
		}

		/// <summary>
		/// Pass-through to the native AutoSize, which lets a TextBox take its height from its font;
		/// changes raise AutoSizeChanged.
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
		/// Reads and writes the native Color value directly with no wrapper object; a change raises
		/// BackColorChanged.
		/// </summary>
		public Color BackColor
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
		/// Each read builds a new ClImage from the native BackgroundImage, so two reads give two
		/// distinct wrapper objects even when the image has not changed; the native value is passed
		/// on without a null check.
		/// </summary>
		public IImage BackgroundImage
		{
			get
			{
				return new ClImage(internalObject.BackgroundImage);
			}
			set
			{
				// The incoming value has to be a ClImage: for any other IImage implementation, or
				// for null, the as-cast yields null and the next line throws
				// NullReferenceException before the native property is touched.
				ClImage tempObj = value as ClImage;
				internalObject.BackgroundImage = tempObj.NativeObject;
			}
		}

		/// <summary>
		/// Translated through EnumImageLayout in both directions; the native setter raises
		/// BackgroundImageLayoutChanged when the value changes.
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
		/// Maps between the engine's BorderStyle and the native one with EnumBorderStyle; the
		/// native setter raises BorderStyleChanged, and the chosen style also changes
		/// PreferredHeight.
		/// </summary>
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

		/// <summary>
		/// True after an edit that Undo can revert, and false again after ClearUndo.
		/// </summary>
		public bool CanUndo
		{
			get
			{
				return internalObject.CanUndo;
			}
		}

		/// <summary>
		/// Passes the native Color both ways; a change raises ForeColorChanged.
		/// </summary>
		public Color ForeColor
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
		/// When true the selection highlight is hidden while the box lacks focus; changes raise
		/// HideSelectionChanged.
		/// </summary>
		public bool HideSelection
		{
			get
			{
				return internalObject.HideSelection;
			}
			set
			{
				internalObject.HideSelection = value;
			}
		}

		/// <summary>
		/// Presents Text as an array with one entry per line; setting it replaces the whole Text,
		/// so TextChanged fires when the result differs.
		/// </summary>
		public string[] Lines
		{
			get
			{
				return internalObject.Lines;
			}
			set
			{
				internalObject.Lines = value;
			}
		}

		/// <summary>
		/// Caps how many characters the user can type; the native setter throws
		/// ArgumentOutOfRangeException for a negative value, and text assigned in code through Text
		/// is not cut to this length.
		/// </summary>
		public int MaxLength
		{
			get
			{
				return internalObject.MaxLength;
			}
			set
			{
				internalObject.MaxLength = value;
			}
		}

		/// <summary>
		/// The native control sets this to true when the user edits the text; writing false lets
		/// callers detect later edits.
		/// </summary>
		public bool Modified
		{
			get
			{
				return internalObject.Modified;
			}
			set
			{
				internalObject.Modified = value;
			}
		}

		/// <summary>
		/// Computed by the native control from the font and border style, independent of the
		/// current Height.
		/// </summary>
		public int PreferredHeight
		{
			get
			{
				return internalObject.PreferredHeight;
			}
		}

		/// <summary>
		/// While true the user cannot edit, though code can still change Text; changes raise
		/// ReadOnlyChanged.
		/// </summary>
		public bool ReadOnly
		{
			get
			{
				return internalObject.ReadOnly;
			}
			set
			{
				internalObject.ReadOnly = value;
			}
		}

		/// <summary>
		/// Writing replaces the current selection with the given string, or inserts it at the caret
		/// when nothing is selected, which raises TextChanged.
		/// </summary>
		public string SelectedText
		{
			get
			{
				return internalObject.SelectedText;
			}
			set
			{
				internalObject.SelectedText = value;
			}
		}

		/// <summary>
		/// Count of selected characters starting at SelectionStart; the native setter throws
		/// ArgumentOutOfRangeException for a negative value.
		/// </summary>
		public int SelectionLength
		{
			get
			{
				return internalObject.SelectionLength;
			}
			set
			{
				internalObject.SelectionLength = value;
			}
		}

		/// <summary>
		/// Zero-based index of the first selected character, or of the caret when nothing is
		/// selected; for text "hello", SelectionStart 1 with SelectionLength 3 selects "ell".
		/// </summary>
		public int SelectionStart
		{
			get
			{
				return internalObject.SelectionStart;
			}
			set
			{
				internalObject.SelectionStart = value;
			}
		}

		/// <summary>
		/// Number of characters in Text; for "hello" it is 5.
		/// </summary>
		public int TextLength
		{
			get
			{
				return internalObject.TextLength;
			}
		}

		/// <summary>
		/// Only affects multiline boxes; when true long lines wrap at the right edge instead of
		/// needing horizontal scrolling.
		/// </summary>
		public bool WordWrap
		{
			get
			{
				return internalObject.WordWrap;
			}
			set
			{
				internalObject.WordWrap = value;
			}
		}

        /// <summary>
        /// Has to be true for the native control to raise DragEnter, DragOver, DragDrop and
        /// DragLeave, so those forwarded events stay silent while it is false.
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
        /// Converted with EnumAnchorStyles in both directions; anchored edges keep a fixed distance
        /// to the parent's matching edges when the parent resizes.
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

        /// <summary>
        /// The getter wraps the native Point in a new ClPoint; the setter needs a ClPoint and
        /// throws NullReferenceException for any other IPoint or null.
        /// </summary>
        public IPoint AutoScrollOffset
        {
            get
            {
                return new ClPoint(internalObject.AutoScrollOffset);
            }
            set
            {
                ClPoint tempObj = value as ClPoint;
                internalObject.AutoScrollOffset = tempObj.NativeObject;
            }
        }

        /// <summary>
        /// Top plus Height, so Top 10 and Height 20 give 30; it has no setter, so the control is
        /// moved through Top, Location or Bounds.
        /// </summary>
        public int Bottom
        {
            get
            {
                return internalObject.Bottom;
            }
        }

        /// <summary>
        /// Position and size in the parent's client coordinates as one rectangle; setting it moves
        /// and resizes at once, so LocationChanged and SizeChanged can both fire.
        /// </summary>
        public IRectangle Bounds
        {
            get
            {
                return new ClRectangle(internalObject.Bounds);
            }
            set
            {
                // Only a ClRectangle supplies NativeObject here; any other IRectangle or null
                // leaves tempObj null and the assignment throws NullReferenceException.
                ClRectangle tempObj = value as ClRectangle;
                internalObject.Bounds = tempObj.NativeObject;
            }
        }

        /// <summary>
        /// False until the native control has a handle and is visible and enabled, and while it is
        /// false Focus returns false.
        /// </summary>
        public bool CanFocus
        {
            get
            {
                return internalObject.CanFocus;
            }
        }

        /// <summary>
        /// True when the native control and its parents allow it to be selected by Select.
        /// </summary>
        public bool CanSelect
        {
            get
            {
                return internalObject.CanSelect;
            }
        }

        /// <summary>
        /// When true the control receives mouse input even outside its bounds; losing capture
        /// raises MouseCaptureChanged.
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
        /// Decides whether entering this control makes the control that held focus validate;
        /// changes raise CausesValidationChanged.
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
        /// The native client area, which starts at 0,0, wrapped in a new ClRectangle on each read.
        /// </summary>
        public IRectangle ClientRectangle
        {
            get
            {
                return new ClRectangle(internalObject.ClientRectangle);
            }
        }

        /// <summary>
        /// Setting it resizes the whole control so its client part matches, which can raise
        /// ClientSizeChanged and SizeChanged; the setter needs a ClSize.
        /// </summary>
        public ISize ClientSize
        {
            get
            {
                return new ClSize(internalObject.ClientSize);
            }
            set
            {
                ClSize tempObj = value as ClSize;
                // Same cast rule as the other setters: any ISize that is not a ClSize makes this
                // line throw NullReferenceException.
                internalObject.ClientSize = tempObj.NativeObject;
            }
        }

        /// <summary>
        /// Reported by the native control from the metadata of the assembly containing the
        /// application.
        /// </summary>
        public string CompanyName
        {
            get
            {
                return internalObject.CompanyName;
            }
        }

        /// <summary>
        /// True when this control or any child has input focus.
        /// </summary>
        public bool ContainsFocus
        {
            get
            {
                return internalObject.ContainsFocus;
            }
        }

        /// <summary>
        /// Wraps the native child collection in a new ClControlCollection on every read.
        /// </summary>
        public IControlCollection Controls
        {
            get
            {
                return new ClControlCollection(internalObject.Controls);
            }
        }

        /// <summary>
        /// True once the native control has finished creation, for example after CreateControl.
        /// </summary>
        public bool Created
        {
            get
            {
                return internalObject.Created;
            }
        }

        /// <summary>
        /// The getter wraps the native Cursor in a new ClCursor each read; the setter needs a
        /// ClCursor, and a change raises CursorChanged.
        /// </summary>
        public ICursor Cursor
        {
            get
            {
                return new ClCursor(internalObject.Cursor);
            }
            set
            {
                ClCursor tempObj = value as ClCursor;
                internalObject.Cursor = tempObj.NativeObject;
            }
        }

        /// <summary>
        /// Wraps the native binding collection so callers can bind properties such as Text to a
        /// data source; a new wrapper is built on each read.
        /// </summary>
        public IControlBindingsCollection DataBindings
        {
            get
            {
                return new ClControlBindingsCollection(internalObject.DataBindings);
            }
        }

        /// <summary>
        /// Native display area wrapped in a new ClRectangle on each read.
        /// </summary>
        public IRectangle DisplayRectangle
        {
            get
            {
                return new ClRectangle(internalObject.DisplayRectangle);
            }
        }

        /// <summary>
        /// Stays true once the native control has been disposed; reading Handle after that throws
        /// ObjectDisposedException.
        /// </summary>
        public bool IsDisposed
        {
            get
            {
                return internalObject.IsDisposed;
            }
        }

        /// <summary>
        /// True only while the native Dispose is in progress.
        /// </summary>
        public bool Disposing
        {
            get
            {
                return internalObject.Disposing;
            }
        }

        /// <summary>
        /// Converted with EnumDockStyle in both directions; a docked control has its bounds set by
        /// the parent's layout, and changes raise DockChanged.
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
        /// False blocks user input and greys the box; a change raises EnabledChanged.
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
        /// True only while this exact control holds keyboard focus.
        /// </summary>
        public bool Focused
        {
            get
            {
                return internalObject.Focused;
            }
        }

        /// <summary>
        /// Each read wraps the native Font in a new ClFont; the setter needs a ClFont, raises
        /// FontChanged and changes PreferredHeight.
        /// </summary>
        public IFont Font
        {
            get
            {
                return new ClFont(internalObject.Font);
            }
            set
            {
                ClFont tempObj = value as ClFont;
                internalObject.Font = tempObj.NativeObject;
            }
        }

        /// <summary>
        /// Reading this creates the native window handle when it does not exist yet, whereas
        /// IsHandleCreated only checks for it.
        /// </summary>
        public IntPtr Handle
        {
            get
            {
                return internalObject.Handle;
            }
        }

        /// <summary>
        /// True when the native Controls collection holds at least one control.
        /// </summary>
        public bool HasChildren
        {
            get
            {
                return internalObject.HasChildren;
            }
        }

        /// <summary>
        /// Setting it changes Size and can raise SizeChanged and Resize; Bottom follows it.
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
        /// Checks for a handle without creating one, so it can be tested before Invoke or
        /// BeginInvoke.
        /// </summary>
        public bool IsHandleCreated
        {
            get
            {
                return internalObject.IsHandleCreated;
            }
        }

        /// <summary>
        /// True when the calling thread is not the thread that created the handle, in which case
        /// the control is reached through Invoke or BeginInvoke.
        /// </summary>
        public bool InvokeRequired
        {
            get
            {
                return internalObject.InvokeRequired;
            }
        }

        /// <summary>
        /// Whether the native control is exposed to accessibility clients.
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
        /// True when the native window uses mirrored right-to-left layout.
        /// </summary>
        public bool IsMirrored
        {
            get
            {
                return internalObject.IsMirrored;
            }
        }

        /// <summary>
        /// X coordinate in the parent's client space; changing it raises LocationChanged and Move,
        /// and Right follows it.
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
        /// Overrides the base Location; reads give a new ClPoint each time, and the setter needs a
        /// ClPoint or throws NullReferenceException.
        /// </summary>
        public override IPoint Location
        {
            get
            {
                return new ClPoint(internalObject.Location);
            }
            set
            {
                ClPoint tempObj = value as ClPoint;
                internalObject.Location = tempObj.NativeObject;
            }
        }

        /// <summary>
        /// A size of zero in either dimension means no limit there; setting a maximum below the
        /// current Size shrinks the control.
        /// </summary>
        public ISize MaximumSize
        {
            get
            {
                return new ClSize(internalObject.MaximumSize);
            }
            set
            {
                ClSize tempObj = value as ClSize;
                internalObject.MaximumSize = tempObj.NativeObject;
            }
        }

        /// <summary>
        /// Setting a minimum above the current Size grows the control to fit it.
        /// </summary>
        public ISize MinimumSize
        {
            get
            {
                return new ClSize(internalObject.MinimumSize);
            }
            set
            {
                ClSize tempObj = value as ClSize;
                internalObject.MinimumSize = tempObj.NativeObject;
            }
        }

        /// <summary>
        /// Overrides the base Name so the value is stored on the native control, where native
        /// lookups by name find it.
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
        /// The getter passes the native Parent to a new ClControl without a null check, so a box
        /// with no parent still yields a ClControl object.
        /// </summary>
        public IControl Parent
        {
            get
            {
                return new ClControl(internalObject.Parent);
            }
            set
            {
                ClControl tempObj = value as ClControl;
                // NativeObject is cast to Control, so the value has to be a ClControl wrapping a
                // Control; a null value makes the dereference throw NullReferenceException.
                // Setting it moves the TextBox into that parent's Controls and raises
                // ParentChanged.
                internalObject.Parent = (Control)tempObj.NativeObject;
            }
        }

        /// <summary>
        /// Taken by the native control from the metadata of the assembly containing the
        /// application.
        /// </summary>
        public string ProductName
        {
            get
            {
                return internalObject.ProductName;
            }
        }

        /// <summary>
        /// Taken from the same assembly metadata as ProductName.
        /// </summary>
        public string ProductVersion
        {
            get
            {
                return internalObject.ProductVersion;
            }
        }

        /// <summary>
        /// True while the native control is destroying and recreating its handle, which happens
        /// after some style changes.
        /// </summary>
        public bool RecreatingHandle
        {
            get
            {
                return internalObject.RecreatingHandle;
            }
        }

        /// <summary>
        /// The getter wraps the native Region in a new ClRegion; the setter needs a ClRegion, clips
        /// the window shape to it, and raises RegionChanged.
        /// </summary>
        public IRegion Region
        {
            get
            {
                return new ClRegion(internalObject.Region);
            }
            set
            {
                ClRegion tempObj = value as ClRegion;
                internalObject.Region = tempObj.NativeObject;
            }
        }

        /// <summary>
        /// Left plus Width, so Left 5 and Width 100 give 105; read-only.
        /// </summary>
        public int Right
        {
            get
            {
                return internalObject.Right;
            }
        }

        /// <summary>
        /// Converted with EnumRightToLeft in both directions; changes raise RightToLeftChanged.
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
        /// Overrides the base Size; each read gives a new ClSize, and MinimumSize and MaximumSize
        /// bound what the setter achieves.
        /// </summary>
        public override ISize Size
        {
            get
            {
                return new ClSize(internalObject.Size);
            }
            set
            {
                ClSize tempObj = value as ClSize;
                internalObject.Size = tempObj.NativeObject;
            }
        }

        /// <summary>
        /// Position in the order Tab moves focus among sibling controls; changes raise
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
        /// Whether Tab stops on this box at all; changes raise TabStopChanged.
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
        /// Any object the caller wants to attach; it is stored on the native control, so code
        /// holding the raw TextBox sees the same value.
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
        /// Y coordinate in the parent's client space; Bottom follows it.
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
        /// Like Parent, passes the native TopLevelControl to a new ClControl without a null check.
        /// </summary>
        public IControl TopLevelControl
        {
            get
            {
                return new ClControl(internalObject.TopLevelControl);
            }
        }

        /// <summary>
        /// When true the wait cursor shows over this control and its children.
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
        /// Overrides the base Visible; changes raise VisibleChanged, and a control inside a hidden
        /// parent reads false even after being set true.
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
        /// Setting Width changes Right and can raise SizeChanged and Resize.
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

        /// <summary>
        /// The native preferred size wrapped in a new ClSize on each read.
        /// </summary>
        public ISize PreferredSize
        {
            get
            {
                return new ClSize(internalObject.PreferredSize);
            }
        }

        /// <summary>
        /// Adds text after the current content and moves the caret to the end; TextLength grows by
        /// the added length.
        /// </summary>
        public void AppendText(string text)
        {
            internalObject.AppendText(text);
        }

        /// <summary>
        /// Empties the text, which raises TextChanged when there was text.
        /// </summary>
        public void Clear()
        {
            internalObject.Clear();
        }

        /// <summary>
        /// Drops the undo information, so CanUndo becomes false.
        /// </summary>
        public void ClearUndo()
        {
            internalObject.ClearUndo();
        }

        /// <summary>
        /// Puts the selected text on the clipboard.
        /// </summary>
        public void Copy()
        {
            internalObject.Copy();
        }

        /// <summary>
        /// Copies the selection to the clipboard and removes it from the box, which raises
        /// TextChanged.
        /// </summary>
        public void Cut()
        {
            internalObject.Cut();
        }

        /// <summary>
        /// Replaces the selection with the clipboard text, or inserts it at the caret.
        /// </summary>
        public void Paste()
        {
            internalObject.Paste();
        }

        /// <summary>
        /// The point has to be a ClPoint; returns the character closest to that client-area
        /// position.
        /// </summary>
        public char GetCharFromPosition(IPoint pt)
        {
            ClPoint tempObj = pt as ClPoint;

            return internalObject.GetCharFromPosition(tempObj.NativeObject);
        }

        /// <summary>
        /// Same ClPoint requirement; returns the zero-based index of the character closest to the
        /// point.
        /// </summary>
        public int GetCharIndexFromPosition(IPoint pt)
        {
            ClPoint tempObj = pt as ClPoint; 

            return internalObject.GetCharIndexFromPosition(tempObj.NativeObject);
        }

        /// <summary>
        /// Zero-based line number for a character index, counting wrapped display lines in a
        /// multiline box.
        /// </summary>
        public int GetLineFromCharIndex(int index)
        {
            return internalObject.GetLineFromCharIndex(index);
        }

        /// <summary>
        /// Unlike the other position members this returns a native System.Drawing.Point, not an
        /// IPoint wrapper.
        /// </summary>
        public System.Drawing.Point GetPositionFromCharIndex(int index)
        {
            return internalObject.GetPositionFromCharIndex(index);
        }

        public int GetFirstCharIndexFromLine(int lineNumber)
        {
            return internalObject.GetFirstCharIndexFromLine(lineNumber);
        }

        /// <summary>
        /// Same result as GetFirstCharIndexFromLine for the line that holds the caret.
        /// </summary>
        public int GetFirstCharIndexOfCurrentLine()
        {
            return internalObject.GetFirstCharIndexOfCurrentLine();
        }

        /// <summary>
        /// Scrolls until the caret, placed with SelectionStart or Select, is in view.
        /// </summary>
        public void ScrollToCaret()
        {
            internalObject.ScrollToCaret();
        }

        /// <summary>
        /// Sets SelectionLength to 0, leaving the caret in place.
        /// </summary>
        public void DeselectAll()
        {
            internalObject.DeselectAll();
        }

        /// <summary>
        /// Selects length characters from start; with "hello", Select(1, 3) selects "ell", and a
        /// negative start throws ArgumentOutOfRangeException.
        /// </summary>
        public void Select(int start, int length)
        {
            internalObject.Select(start, length);
        }

        /// <summary>
        /// Selects the whole text, so SelectionStart becomes 0 and SelectionLength equals
        /// TextLength.
        /// </summary>
        public void SelectAll()
        {
            internalObject.SelectAll();
        }

        /// <summary>
        /// Returns the native control's string, which names the TextBox type and includes its text.
        /// </summary>
        public override string ToString()
        {
            return internalObject.ToString();
        }

        /// <summary>
        /// Reverts the last edit when CanUndo is true.
        /// </summary>
        public void Undo()
        {
            internalObject.Undo();
        }

        /// <summary>
        /// Returns the native ImeMode to its default.
        /// </summary>
        public void ResetImeMode()
        {
            internalObject.ResetImeMode();
        }

        /// <summary>
        /// Converts a screen point into this control's client coordinates; the argument has to be a
        /// ClPoint and the result is a new ClPoint.
        /// </summary>
        public IPoint PointToClient(IPoint p)
        {
            ClPoint tempObj = p as ClPoint;
            return new ClPoint(internalObject.PointToClient(tempObj.NativeObject));
        }

        /// <summary>
        /// Makes BackColor follow its ambient default again, which can raise BackColorChanged.
        /// </summary>
        public void ResetBackColor()
        {
            internalObject.ResetBackColor();
        }

        /// <summary>
        /// Returns Cursor to its default, which can raise CursorChanged.
        /// </summary>
        public void ResetCursor()
        {
            internalObject.ResetCursor();
        }

        /// <summary>
        /// Makes Font follow its ambient default again, which can raise FontChanged and change
        /// PreferredHeight.
        /// </summary>
        public void ResetFont()
        {
            internalObject.ResetFont();
        }

        /// <summary>
        /// Returns ForeColor to its ambient default, which can raise ForeColorChanged.
        /// </summary>
        public void ResetForeColor()
        {
            internalObject.ResetForeColor();
        }

        /// <summary>
        /// Returns RightToLeft to its ambient default, which can raise RightToLeftChanged.
        /// </summary>
        public void ResetRightToLeft()
        {
            internalObject.ResetRightToLeft();
        }

        /// <summary>
        /// Invalidates the control and its children and repaints them straight away.
        /// </summary>
        public void Refresh()
        {
            internalObject.Refresh();
        }

        /// <summary>
        /// Returns Text to its default.
        /// </summary>
        public void ResetText()
        {
            internalObject.ResetText();
        }

        /// <summary>
        /// Ends a suspension begun by SuspendLayout and runs any pending layout.
        /// </summary>
        public void ResumeLayout()
        {
            internalObject.ResumeLayout();
        }

        /// <summary>
        /// With false, ends the suspension without running the pending layout.
        /// </summary>
        public void ResumeLayout(bool performLayout)
        {
            internalObject.ResumeLayout(performLayout);
        }

        /// <summary>
        /// Sets all four bounds in one call; SetBounds(10, 20, 100, 24) gives Right 110 and Bottom
        /// 44.
        /// </summary>
        public void SetBounds(int x, int y, int width, int height)
        {
            internalObject.SetBounds(x, y, width, height);
        }

        /// <summary>
        /// Pauses layout logic; each call is paired with a ResumeLayout.
        /// </summary>
        public void SuspendLayout()
        {
            internalObject.SuspendLayout();
        }

        /// <summary>
        /// Runs layout now.
        /// </summary>
        public void PerformLayout()
        {
            internalObject.PerformLayout();
        }

        /// <summary>
        /// The reverse of PointToClient: client coordinates to screen coordinates, with the same
        /// ClPoint requirement.
        /// </summary>
        public IPoint PointToScreen(IPoint p)
        {
            ClPoint tempObj = p as ClPoint;
            return new ClPoint(internalObject.PointToScreen(tempObj.NativeObject));
        }

        /// <summary>
        /// Converts a screen rectangle into client coordinates; the argument has to be a
        /// ClRectangle and the result is a new ClRectangle.
        /// </summary>
        public IRectangle RectangleToClient(IRectangle r)
        {
            ClRectangle tempObj = r as ClRectangle;
            return new ClRectangle(internalObject.RectangleToClient(tempObj.NativeObject));
        }

        /// <summary>
        /// Converts a client rectangle into screen coordinates, with the same ClRectangle
        /// requirement.
        /// </summary>
        public IRectangle RectangleToScreen(IRectangle r)
        {
            ClRectangle tempObj = r as ClRectangle;
            return new ClRectangle(internalObject.RectangleToScreen(tempObj.NativeObject));
        }

        /// <summary>
        /// Uniform scaling: the same ratio is used on both axes, so Scale(2) equals Scale(2, 2) and
        /// doubles position and size.
        /// </summary>
        public void Scale(float ratio)
        {
            internalObject.Scale(new SizeF(ratio, ratio));
        }

        /// <summary>
        /// Independent factors, so Scale(2, 1) doubles the horizontal values and keeps the vertical
        /// ones.
        /// </summary>
        public void Scale(float dx, float dy)
        {
            internalObject.Scale(new SizeF(dx, dy));
        }

        /// <summary>
        /// The factor has to be a ClSizeF; its native SizeF is applied as given.
        /// </summary>
        public void Scale(ISizeF factor)
        {
            ClSizeF tempObj = factor as ClSizeF;
            internalObject.Scale(tempObj.NativeObject);
        }

        /// <summary>
        /// Activates the control; unlike Focus it reports nothing back.
        /// </summary>
        public void Select()
        {
            internalObject.Select();
        }

        /// <summary>
        /// Moves the control to the back of its parent's z-order.
        /// </summary>
        public void SendToBack()
        {
            internalObject.SendToBack();
        }

        /// <summary>
        /// Sets Visible to true.
        /// </summary>
        public void Show()
        {
            internalObject.Show();
        }

        /// <summary>
        /// Paints any area already marked invalid at once, without marking more.
        /// </summary>
        public void Update()
        {
            internalObject.Update();
        }

        /// <summary>
        /// Queues method with args on the thread that owns the handle and returns immediately; pass
        /// the result to EndInvoke to wait for the call and get its return value.
        /// </summary>
        public IAsyncResult BeginInvoke(Delegate method, object[] args)
        {
            return internalObject.BeginInvoke(method, args);
        }

        /// <summary>
        /// Needs a ClControl wrapping a Control; true when that control is a child of this one at
        /// any depth.
        /// </summary>
        public bool Contains(IControl ctl)
        {
            ClControl tempObj = ctl as ClControl;
            return internalObject.Contains((Control)tempObj.NativeObject);
        }

        /// <summary>
        /// Each call obtains a new Graphics from the native control and hands it to a new Surface;
        /// this class keeps no reference to either.
        /// </summary>
        public ISurface CreateGraphics()
        {
            return new Surface(internalObject.CreateGraphics());
        }

        /// <summary>
        /// Waits for the BeginInvoke call behind asyncResult to finish and returns the delegate's
        /// result.
        /// </summary>
        public object EndInvoke(IAsyncResult asyncResult)
        {
            return internalObject.EndInvoke(asyncResult);
        }

        /// <summary>
        /// Overrides the base Focus; returns false when the native control cannot take focus, for
        /// example while CanFocus is false.
        /// </summary>
        public override bool Focus()
        {
            return internalObject.Focus();
        }

        /// <summary>
        /// Marks the whole control for repainting; painting happens on a later message, not inside
        /// this call.
        /// </summary>
        public void Invalidate()
        {
            internalObject.Invalidate();
        }

        /// <summary>
        /// With true, child controls are marked too.
        /// </summary>
        public void Invalidate(bool invalidateChildren)
        {
            internalObject.Invalidate(invalidateChildren);
        }

        /// <summary>
        /// Runs method with args on the thread that owns the handle and waits for its result.
        /// </summary>
        public object Invoke(Delegate method, object[] args)
        {
            return internalObject.Invoke(method, args);
        }

        /// <summary>
        /// BeginInvoke without arguments, for delegates that take none.
        /// </summary>
        public IAsyncResult BeginInvoke(Delegate method)
        {
            return internalObject.BeginInvoke(method);
        }

        /// <summary>
        /// Moves the control to the front of its parent's z-order.
        /// </summary>
        public void BringToFront()
        {
            internalObject.BringToFront();
        }

        /// <summary>
        /// Creates the handle and child controls when they do not exist yet; Created becomes true.
        /// </summary>
        public void CreateControl()
        {
            internalObject.CreateControl();
        }

        /// <summary>
        /// allowedEffects is converted with W2I_EnumDragDropEffects, the native call runs the drag
        /// until the drop ends, and the effect it reports is converted back with
        /// I2W_DragDropEffects.
        /// </summary>
        public DragDropEffects DoDragDrop(object data, DragDropEffects allowedEffects)
        {
            return EnumDragDropEffects.I2W_DragDropEffects(internalObject.DoDragDrop(
                data, EnumDragDropEffects.W2I_EnumDragDropEffects(allowedEffects)));
        }

        /// <summary>
        /// Both arguments have to be the concrete ClBitmap and ClRectangle; the control is drawn
        /// into targetBounds of the bitmap.
        /// </summary>
        public void DrawToBitmap(IBitmap bitmap, IRectangle targetBounds)
        {
            ClBitmap tempObj1 = bitmap as ClBitmap;
            ClRectangle tempObj2 = targetBounds as ClRectangle;

            // Either cast producing null makes this call throw NullReferenceException before any
            // drawing.
            internalObject.DrawToBitmap(tempObj1.NativeObject, tempObj2.NativeObject);
        }

        /// <summary>
        /// Passes the native FindForm result, the form containing this box, to a new Document
        /// without a null check.
        /// </summary>
        public IDocument FindForm()
        {
            return new Document(internalObject.FindForm());
        }

        /// <summary>
        /// Needs a ClPoint; passes the native child at that point to a new ClControl even when no
        /// child is there.
        /// </summary>
        public IControl GetChildAtPoint(IPoint pt)
        {
            ClPoint tempObj = pt as ClPoint;
            return new ClControl(internalObject.GetChildAtPoint(tempObj.NativeObject));
        }

        /// <summary>
        /// Sets Visible to false.
        /// </summary>
        public void Hide()
        {
            internalObject.Hide();
        }

        /// <summary>
        /// Marks the area covered by a ClRegion for repainting.
        /// </summary>
        public void Invalidate(IRegion region)
        {
            ClRegion tempObj = region as ClRegion;
            internalObject.Invalidate(tempObj.NativeObject);
        }

        /// <summary>
        /// As above, and also marks children when invalidateChildren is true.
        /// </summary>
        public void Invalidate(IRegion region, bool invalidateChildren)
        {
            ClRegion tempObj = region as ClRegion;
            internalObject.Invalidate(tempObj.NativeObject, invalidateChildren);
        }

        /// <summary>
        /// Marks a ClRectangle area for repainting.
        /// </summary>
        public void Invalidate(IRectangle rc)
        {
            ClRectangle tempObj = rc as ClRectangle;
            internalObject.Invalidate(tempObj.NativeObject);
        }

        /// <summary>
        /// As above, and also marks children when invalidateChildren is true.
        /// </summary>
        public void Invalidate(IRectangle rc, bool invalidateChildren)
        {
            ClRectangle tempObj = rc as ClRectangle;
            internalObject.Invalidate(tempObj.NativeObject, invalidateChildren);
        }

        /// <summary>
        /// Invoke without arguments, for delegates that take none.
        /// </summary>
        public object Invoke(Delegate method)
        {
            return internalObject.Invoke(method);
        }

        /// <summary>
        /// Needs a ClSize; returns the native preferred size for that proposed size as a new
        /// ClSize.
        /// </summary>
        public ISize GetPreferredSize(ISize proposedSize)
        {
            ClSize tempObj = proposedSize as ClSize;
            return new ClSize(internalObject.GetPreferredSize(tempObj.NativeObject));
        }


		#region Events

		#region ModuleSpecific

		/// <summary>
		/// Subscribers of TextAlignChanged; null while none are attached, and swapped for a new
		/// delegate on each change, since delegates are immutable.
		/// </summary>
		private EventTextAlignChanged textAlignChangedHandler;
		/// <summary>
		/// Explicit accessors store subscribers in textAlignChangedHandler, which
		/// WE_TextAlignChanged reads when the native event fires.
		/// </summary>
		public event EventTextAlignChanged TextAlignChanged
		{
			add
			{
				EventTextAlignChanged calldelegateInitial;
				EventTextAlignChanged calldelegateTemp;
				// Retry loop: read the current list, build the new one, and store it only if
				// nobody changed the field meanwhile.
				do
				{
					calldelegateInitial = textAlignChangedHandler;
					// Adding null leaves the list unchanged, because Delegate.Combine returns the
					// other operand when one is null.
					EventTextAlignChanged calldelegateLocalized = value;

					// CompareExchange stores the combined delegate only if the field still holds
					// calldelegateInitial, and returns what it found. Example: thread A reads
					// null, thread B stores h2, A's exchange then returns h2, not null, so A
					// loops, reads h2 and stores h2 plus h1, and no subscription is lost.
					calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref textAlignChangedHandler,
						(EventTextAlignChanged)Delegate.Combine(calldelegateInitial,
						calldelegateLocalized), calldelegateInitial);
				}
				while (calldelegateTemp != calldelegateInitial);
			}
			// Same retry loop with Delegate.Remove, which drops the last occurrence of value;
			// removing a handler that is not attached leaves the list as it was, and removing the
			// only one leaves null.
			remove
			{
				EventTextAlignChanged calldelegateInitial;
				EventTextAlignChanged calldelegateTemp;
				do
				{
					// Rereading the field on each pass lets the loop retry with a list another
					// thread has just changed.
					calldelegateInitial = textAlignChangedHandler;
					EventTextAlignChanged calldelegateLocalized = value;

					calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref textAlignChangedHandler,
						(EventTextAlignChanged)Delegate.Remove(calldelegateInitial,
						calldelegateLocalized), calldelegateInitial);
				}
				while (calldelegateTemp != calldelegateInitial);
			}
		}

		/// <summary>
		/// Forwarder attached by InitEvents; sender and EventArgs pass through unchanged, so
		/// subscribers receive the native TextBox as sender, not this wrapper.
		/// </summary>
		private void WE_TextAlignChanged(object sender, EventArgs e)
		{
			if (textAlignChangedHandler != null)
			{
				textAlignChangedHandler(sender, e);
			}
		}

		/// <summary>
		/// Subscribers of AcceptsTabChanged, maintained by the same compare-and-swap accessors as
		/// TextAlignChanged.
		/// </summary>
		private EventAcceptsTabChanged acceptsTabChangedHandler;
		public event EventAcceptsTabChanged AcceptsTabChanged
		{
			add
			{
				EventAcceptsTabChanged calldelegateInitial;
				EventAcceptsTabChanged calldelegateTemp;
				do
				{
					calldelegateInitial = acceptsTabChangedHandler;
					EventAcceptsTabChanged calldelegateLocalized = value;

					// Combine appends, so handlers run in the order they were added.
					calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref acceptsTabChangedHandler,
						(EventAcceptsTabChanged)Delegate.Combine(calldelegateInitial,
						calldelegateLocalized), calldelegateInitial);
				}
				while (calldelegateTemp != calldelegateInitial);
			}
			remove
			{
				EventAcceptsTabChanged calldelegateInitial;
				EventAcceptsTabChanged calldelegateTemp;
				do
				{
					calldelegateInitial = acceptsTabChangedHandler;
					EventAcceptsTabChanged calldelegateLocalized = value;

					// Remove with a handler added twice drops only its last occurrence, so the
					// other still runs.
					calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref acceptsTabChangedHandler,
						(EventAcceptsTabChanged)Delegate.Remove(calldelegateInitial,
						calldelegateLocalized), calldelegateInitial);
				}
				while (calldelegateTemp != calldelegateInitial);
			}
		}

		/// <summary>
		/// Forwards the native AcceptsTabChanged raised by the AcceptsTab setter.
		/// </summary>
		private void WE_AcceptsTabChanged(object sender, EventArgs e)
		{
			if (acceptsTabChangedHandler != null)
			{
				acceptsTabChangedHandler(sender, e);
			}
		}

		/// <summary>
		/// Subscribers of AutoSizeChanged.
		/// </summary>
		private EventAutoSizeChanged autoSizeChangedHandler;
		public event EventAutoSizeChanged AutoSizeChanged
		{
			add
			{
				EventAutoSizeChanged calldelegateInitial;
				EventAutoSizeChanged calldelegateTemp;
				do
				{
					calldelegateInitial = autoSizeChangedHandler;
					EventAutoSizeChanged calldelegateLocalized = value;

					calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref autoSizeChangedHandler,
						(EventAutoSizeChanged)Delegate.Combine(calldelegateInitial,
						calldelegateLocalized), calldelegateInitial);
				}
				while (calldelegateTemp != calldelegateInitial);
			}
			remove
			{
				EventAutoSizeChanged calldelegateInitial;
				EventAutoSizeChanged calldelegateTemp;
				do
				{
					calldelegateInitial = autoSizeChangedHandler;
					EventAutoSizeChanged calldelegateLocalized = value;

					calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref autoSizeChangedHandler,
						(EventAutoSizeChanged)Delegate.Remove(calldelegateInitial,
						calldelegateLocalized), calldelegateInitial);
				}
				while (calldelegateTemp != calldelegateInitial);
			}
		}

		/// <summary>
		/// Runs when the native AutoSize value changes.
		/// </summary>
		private void WE_AutoSizeChanged(object sender, EventArgs e)
		{
			if (autoSizeChangedHandler != null)
			{
				autoSizeChangedHandler(sender, e);
			}
		}

		/// <summary>
		/// Subscribers of BackgroundImageChanged.
		/// </summary>
		private EventBackgroundImageChanged backgroundImageChangedHandler;
		public event EventBackgroundImageChanged BackgroundImageChanged
		{
			add
			{
				EventBackgroundImageChanged calldelegateInitial;
				EventBackgroundImageChanged calldelegateTemp;
				do
				{
					calldelegateInitial = backgroundImageChangedHandler;
					EventBackgroundImageChanged calldelegateLocalized = value;

					calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref backgroundImageChangedHandler,
						(EventBackgroundImageChanged)Delegate.Combine(calldelegateInitial,
						calldelegateLocalized), calldelegateInitial);
				}
				while (calldelegateTemp != calldelegateInitial);
			}
			remove
			{
				EventBackgroundImageChanged calldelegateInitial;
				EventBackgroundImageChanged calldelegateTemp;
				do
				{
					calldelegateInitial = backgroundImageChangedHandler;
					EventBackgroundImageChanged calldelegateLocalized = value;

					calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref backgroundImageChangedHandler,
						(EventBackgroundImageChanged)Delegate.Remove(calldelegateInitial,
						calldelegateLocalized), calldelegateInitial);
				}
				while (calldelegateTemp != calldelegateInitial);
			}
		}

		/// <summary>
		/// Runs after the native BackgroundImage changes, including through the BackgroundImage
		/// setter above.
		/// </summary>
		private void WE_BackgroundImageChanged(object sender, EventArgs e)
		{
			if (backgroundImageChangedHandler != null)
			{
				backgroundImageChangedHandler(sender, e);
			}
		}

		/// <summary>
		/// Subscribers of BackgroundImageLayoutChanged.
		/// </summary>
		private EventBackgroundImageLayoutChanged backgroundImageLayoutChangedHandler;
		public event EventBackgroundImageLayoutChanged BackgroundImageLayoutChanged
		{
			add
			{
				EventBackgroundImageLayoutChanged calldelegateInitial;
				EventBackgroundImageLayoutChanged calldelegateTemp;
				do
				{
					calldelegateInitial = backgroundImageLayoutChangedHandler;
					EventBackgroundImageLayoutChanged calldelegateLocalized = value;

					calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref backgroundImageLayoutChangedHandler,
						(EventBackgroundImageLayoutChanged)Delegate.Combine(calldelegateInitial,
						calldelegateLocalized), calldelegateInitial);
				}
				while (calldelegateTemp != calldelegateInitial);
			}
			remove
			{
				EventBackgroundImageLayoutChanged calldelegateInitial;
				EventBackgroundImageLayoutChanged calldelegateTemp;
				do
				{
					calldelegateInitial = backgroundImageLayoutChangedHandler;
					EventBackgroundImageLayoutChanged calldelegateLocalized = value;

					calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref backgroundImageLayoutChangedHandler,
						(EventBackgroundImageLayoutChanged)Delegate.Remove(calldelegateInitial,
						calldelegateLocalized), calldelegateInitial);
				}
				while (calldelegateTemp != calldelegateInitial);
			}
		}

		/// <summary>
		/// Runs after the native layout value changes.
		/// </summary>
		private void WE_BackgroundImageLayoutChanged(object sender, EventArgs e)
		{
			if (backgroundImageLayoutChangedHandler != null)
			{
				backgroundImageLayoutChangedHandler(sender, e);
			}
		}

		/// <summary>
		/// Subscribers of BorderStyleChanged.
		/// </summary>
		private EventBorderStyleChanged borderStyleChangedHandler;
		public event EventBorderStyleChanged BorderStyleChanged
		{
			add
			{
				EventBorderStyleChanged calldelegateInitial;
				EventBorderStyleChanged calldelegateTemp;
				do
				{
					calldelegateInitial = borderStyleChangedHandler;
					EventBorderStyleChanged calldelegateLocalized = value;

					calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref borderStyleChangedHandler,
						(EventBorderStyleChanged)Delegate.Combine(calldelegateInitial,
						calldelegateLocalized), calldelegateInitial);
				}
				while (calldelegateTemp != calldelegateInitial);
			}
			remove
			{
				EventBorderStyleChanged calldelegateInitial;
				EventBorderStyleChanged calldelegateTemp;
				do
				{
					calldelegateInitial = borderStyleChangedHandler;
					EventBorderStyleChanged calldelegateLocalized = value;

					calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref borderStyleChangedHandler,
						(EventBorderStyleChanged)Delegate.Remove(calldelegateInitial,
						calldelegateLocalized), calldelegateInitial);
				}
				while (calldelegateTemp != calldelegateInitial);
			}
		}

		/// <summary>
		/// Runs after the native BorderStyle changes.
		/// </summary>
		private void WE_BorderStyleChanged(object sender, EventArgs e)
		{
			if (borderStyleChangedHandler != null)
			{
				borderStyleChangedHandler(sender, e);
			}
		}

		/// <summary>
		/// Subscribers of Click, which carries plain EventArgs and no mouse position.
		/// </summary>
		private EventClick clickHandler;
		public event EventClick Click
		{
			add
			{
				EventClick calldelegateInitial;
				EventClick calldelegateTemp;
				do
				{
					calldelegateInitial = clickHandler;
					EventClick calldelegateLocalized = value;

					calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref clickHandler,
						(EventClick)Delegate.Combine(calldelegateInitial,
						calldelegateLocalized), calldelegateInitial);
				}
				while (calldelegateTemp != calldelegateInitial);
			}
			remove
			{
				EventClick calldelegateInitial;
				EventClick calldelegateTemp;
				do
				{
					calldelegateInitial = clickHandler;
					EventClick calldelegateLocalized = value;

					calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref clickHandler,
						(EventClick)Delegate.Remove(calldelegateInitial,
						calldelegateLocalized), calldelegateInitial);
				}
				while (calldelegateTemp != calldelegateInitial);
			}
		}

		/// <summary>
		/// Passes the native Click through with its plain EventArgs.
		/// </summary>
		private void WE_Click(object sender, EventArgs e)
		{
			if (clickHandler != null)
			{
				clickHandler(sender, e);
			}
		}

		/// <summary>
		/// Subscribers of MouseClick, which unlike Click receive mouse details through
		/// ClMouseEventArgs.
		/// </summary>
		private EventMouseClick mouseClickHandler;
		public event EventMouseClick MouseClick
		{
			add
			{
				EventMouseClick calldelegateInitial;
				EventMouseClick calldelegateTemp;
				do
				{
					calldelegateInitial = mouseClickHandler;
					EventMouseClick calldelegateLocalized = value;

					calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref mouseClickHandler,
						(EventMouseClick)Delegate.Combine(calldelegateInitial,
						calldelegateLocalized), calldelegateInitial);
				}
				while (calldelegateTemp != calldelegateInitial);
			}
			remove
			{
				EventMouseClick calldelegateInitial;
				EventMouseClick calldelegateTemp;
				do
				{
					calldelegateInitial = mouseClickHandler;
					EventMouseClick calldelegateLocalized = value;

					calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref mouseClickHandler,
						(EventMouseClick)Delegate.Remove(calldelegateInitial,
						calldelegateLocalized), calldelegateInitial);
				}
				while (calldelegateTemp != calldelegateInitial);
			}
		}

		/// <summary>
		/// The ClMouseEventArgs wrapper is built only when someone is subscribed.
		/// </summary>
		private void WE_MouseClick(object sender, MouseEventArgs e)
		{
			if (mouseClickHandler != null)
			{
				// Wraps the native MouseEventArgs so subscribers receive the engine's argument
				// type.
				ClMouseEventArgs tempObj = new ClMouseEventArgs(e);
				mouseClickHandler(sender, tempObj);
				e = (MouseEventArgs)tempObj.BaseEvent;
			}
		}

		/// <summary>
		/// Subscribers of HideSelectionChanged.
		/// </summary>
		private EventHideSelectionChanged hideSelectionChangedHandler;
		public event EventHideSelectionChanged HideSelectionChanged
		{
			add
			{
				EventHideSelectionChanged calldelegateInitial;
				EventHideSelectionChanged calldelegateTemp;
				do
				{
					calldelegateInitial = hideSelectionChangedHandler;
					EventHideSelectionChanged calldelegateLocalized = value;

					calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref hideSelectionChangedHandler,
						(EventHideSelectionChanged)Delegate.Combine(calldelegateInitial,
						calldelegateLocalized), calldelegateInitial);
				}
				while (calldelegateTemp != calldelegateInitial);
			}
			remove
			{
				EventHideSelectionChanged calldelegateInitial;
				EventHideSelectionChanged calldelegateTemp;
				do
				{
					calldelegateInitial = hideSelectionChangedHandler;
					EventHideSelectionChanged calldelegateLocalized = value;

					calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref hideSelectionChangedHandler,
						(EventHideSelectionChanged)Delegate.Remove(calldelegateInitial,
						calldelegateLocalized), calldelegateInitial);
				}
				while (calldelegateTemp != calldelegateInitial);
			}
		}

		/// <summary>
		/// Runs after the native HideSelection value changes.
		/// </summary>
		private void WE_HideSelectionChanged(object sender, EventArgs e)
		{
			if (hideSelectionChangedHandler != null)
			{
				hideSelectionChangedHandler(sender, e);
			}
		}

		/// <summary>
		/// Subscribers of MultilineChanged.
		/// </summary>
		private EventMultilineChanged multilineChangedHandler;
		public event EventMultilineChanged MultilineChanged
		{
			add
			{
				EventMultilineChanged calldelegateInitial;
				EventMultilineChanged calldelegateTemp;
				do
				{
					calldelegateInitial = multilineChangedHandler;
					EventMultilineChanged calldelegateLocalized = value;

					calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref multilineChangedHandler,
						(EventMultilineChanged)Delegate.Combine(calldelegateInitial,
						calldelegateLocalized), calldelegateInitial);
				}
				while (calldelegateTemp != calldelegateInitial);
			}
			remove
			{
				EventMultilineChanged calldelegateInitial;
				EventMultilineChanged calldelegateTemp;
				do
				{
					calldelegateInitial = multilineChangedHandler;
					EventMultilineChanged calldelegateLocalized = value;

					calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref multilineChangedHandler,
						(EventMultilineChanged)Delegate.Remove(calldelegateInitial,
						calldelegateLocalized), calldelegateInitial);
				}
				while (calldelegateTemp != calldelegateInitial);
			}
		}

		/// <summary>
		/// Runs after the native Multiline value changes.
		/// </summary>
		private void WE_MultilineChanged(object sender, EventArgs e)
		{
			if (multilineChangedHandler != null)
			{
				multilineChangedHandler(sender, e);
			}
		}

		/// <summary>
		/// Subscribers of ReadOnlyChanged.
		/// </summary>
		private EventReadOnlyChanged readOnlyChangedHandler;
		public event EventReadOnlyChanged ReadOnlyChanged
		{
			add
			{
				EventReadOnlyChanged calldelegateInitial;
				EventReadOnlyChanged calldelegateTemp;
				do
				{
					calldelegateInitial = readOnlyChangedHandler;
					EventReadOnlyChanged calldelegateLocalized = value;

					calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref readOnlyChangedHandler,
						(EventReadOnlyChanged)Delegate.Combine(calldelegateInitial,
						calldelegateLocalized), calldelegateInitial);
				}
				while (calldelegateTemp != calldelegateInitial);
			}
			remove
			{
				EventReadOnlyChanged calldelegateInitial;
				EventReadOnlyChanged calldelegateTemp;
				do
				{
					calldelegateInitial = readOnlyChangedHandler;
					EventReadOnlyChanged calldelegateLocalized = value;

					calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref readOnlyChangedHandler,
						(EventReadOnlyChanged)Delegate.Remove(calldelegateInitial,
						calldelegateLocalized), calldelegateInitial);
				}
				while (calldelegateTemp != calldelegateInitial);
			}
		}

		/// <summary>
		/// Runs after the native ReadOnly value changes.
		/// </summary>
		private void WE_ReadOnlyChanged(object sender, EventArgs e)
		{
			if (readOnlyChangedHandler != null)
			{
				readOnlyChangedHandler(sender, e);
			}
		}

		/// <summary>
		/// Subscribers of Paint; a TextBox draws itself through the system and normally does not
		/// raise it.
		/// </summary>
		private EventPaint paintHandler;
		public event EventPaint Paint
		{
			add
			{
				EventPaint calldelegateInitial;
				EventPaint calldelegateTemp;
				do
				{
					calldelegateInitial = paintHandler;
					EventPaint calldelegateLocalized = value;

					calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref paintHandler,
						(EventPaint)Delegate.Combine(calldelegateInitial,
						calldelegateLocalized), calldelegateInitial);
				}
				while (calldelegateTemp != calldelegateInitial);
			}
			remove
			{
				EventPaint calldelegateInitial;
				EventPaint calldelegateTemp;
				do
				{
					calldelegateInitial = paintHandler;
					EventPaint calldelegateLocalized = value;

					calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref paintHandler,
						(EventPaint)Delegate.Remove(calldelegateInitial,
						calldelegateLocalized), calldelegateInitial);
				}
				while (calldelegateTemp != calldelegateInitial);
			}
		}

		/// <summary>
		/// Builds the engine's paint arguments only when a subscriber exists.
		/// </summary>
		private void WE_Paint(object sender, PaintEventArgs e)
		{
			if (paintHandler != null)
			{
				// Wraps the native PaintEventArgs in ClPaintEventArgs before calling subscribers.
				ClPaintEventArgs tempObj = new ClPaintEventArgs(e);
				paintHandler(sender, tempObj);
				e = (PaintEventArgs)tempObj.BaseEvent;
			}
		}

		/// <summary>
		/// Subscribers of BackColorChanged.
		/// </summary>
		private EventBackColorChanged backColorChangedHandler;
		public event EventBackColorChanged BackColorChanged
		{
			add
			{
				EventBackColorChanged calldelegateInitial;
				EventBackColorChanged calldelegateTemp;
				do
				{
					calldelegateInitial = backColorChangedHandler;
					EventBackColorChanged calldelegateLocalized = value;

					calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref backColorChangedHandler,
						(EventBackColorChanged)Delegate.Combine(calldelegateInitial,
						calldelegateLocalized), calldelegateInitial);
				}
				while (calldelegateTemp != calldelegateInitial);
			}
			remove
			{
				EventBackColorChanged calldelegateInitial;
				EventBackColorChanged calldelegateTemp;
				do
				{
					calldelegateInitial = backColorChangedHandler;
					EventBackColorChanged calldelegateLocalized = value;

					calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref backColorChangedHandler,
						(EventBackColorChanged)Delegate.Remove(calldelegateInitial,
						calldelegateLocalized), calldelegateInitial);
				}
				while (calldelegateTemp != calldelegateInitial);
			}
		}

		/// <summary>
		/// Runs after BackColor changes, including through ResetBackColor.
		/// </summary>
		private void WE_BackColorChanged(object sender, EventArgs e)
		{
			if (backColorChangedHandler != null)
			{
				backColorChangedHandler(sender, e);
			}
		}

		/// <summary>
		/// Subscribers of BindingContextChanged.
		/// </summary>
		private EventBindingContextChanged bindingContextChangedHandler;
		public event EventBindingContextChanged BindingContextChanged
		{
			add
			{
				EventBindingContextChanged calldelegateInitial;
				EventBindingContextChanged calldelegateTemp;
				do
				{
					calldelegateInitial = bindingContextChangedHandler;
					EventBindingContextChanged calldelegateLocalized = value;

					calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref bindingContextChangedHandler,
						(EventBindingContextChanged)Delegate.Combine(calldelegateInitial,
						calldelegateLocalized), calldelegateInitial);
				}
				while (calldelegateTemp != calldelegateInitial);
			}
			remove
			{
				EventBindingContextChanged calldelegateInitial;
				EventBindingContextChanged calldelegateTemp;
				do
				{
					calldelegateInitial = bindingContextChangedHandler;
					EventBindingContextChanged calldelegateLocalized = value;

					calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref bindingContextChangedHandler,
						(EventBindingContextChanged)Delegate.Remove(calldelegateInitial,
						calldelegateLocalized), calldelegateInitial);
				}
				while (calldelegateTemp != calldelegateInitial);
			}
		}

		/// <summary>
		/// Runs when the native control's binding context changes, for example after it gets a
		/// parent.
		/// </summary>
		private void WE_BindingContextChanged(object sender, EventArgs e)
		{
			if (bindingContextChangedHandler != null)
			{
				bindingContextChangedHandler(sender, e);
			}
		}

		/// <summary>
		/// Subscribers of CausesValidationChanged.
		/// </summary>
		private EventCausesValidationChanged causesValidationChangedHandler;
		public event EventCausesValidationChanged CausesValidationChanged
		{
			add
			{
				EventCausesValidationChanged calldelegateInitial;
				EventCausesValidationChanged calldelegateTemp;
				do
				{
					calldelegateInitial = causesValidationChangedHandler;
					EventCausesValidationChanged calldelegateLocalized = value;

					calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref causesValidationChangedHandler,
						(EventCausesValidationChanged)Delegate.Combine(calldelegateInitial,
						calldelegateLocalized), calldelegateInitial);
				}
				while (calldelegateTemp != calldelegateInitial);
			}
			remove
			{
				EventCausesValidationChanged calldelegateInitial;
				EventCausesValidationChanged calldelegateTemp;
				do
				{
					calldelegateInitial = causesValidationChangedHandler;
					EventCausesValidationChanged calldelegateLocalized = value;

					calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref causesValidationChangedHandler,
						(EventCausesValidationChanged)Delegate.Remove(calldelegateInitial,
						calldelegateLocalized), calldelegateInitial);
				}
				while (calldelegateTemp != calldelegateInitial);
			}
		}

		/// <summary>
		/// Runs after the native CausesValidation value changes.
		/// </summary>
		private void WE_CausesValidationChanged(object sender, EventArgs e)
		{
			if (causesValidationChangedHandler != null)
			{
				causesValidationChangedHandler(sender, e);
			}
		}

		/// <summary>
		/// Subscribers of ClientSizeChanged.
		/// </summary>
		private EventClientSizeChanged clientSizeChangedHandler;
		public event EventClientSizeChanged ClientSizeChanged
		{
			add
			{
				EventClientSizeChanged calldelegateInitial;
				EventClientSizeChanged calldelegateTemp;
				do
				{
					calldelegateInitial = clientSizeChangedHandler;
					EventClientSizeChanged calldelegateLocalized = value;

					calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref clientSizeChangedHandler,
						(EventClientSizeChanged)Delegate.Combine(calldelegateInitial,
						calldelegateLocalized), calldelegateInitial);
				}
				while (calldelegateTemp != calldelegateInitial);
			}
			remove
			{
				EventClientSizeChanged calldelegateInitial;
				EventClientSizeChanged calldelegateTemp;
				do
				{
					calldelegateInitial = clientSizeChangedHandler;
					EventClientSizeChanged calldelegateLocalized = value;

					calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref clientSizeChangedHandler,
						(EventClientSizeChanged)Delegate.Remove(calldelegateInitial,
						calldelegateLocalized), calldelegateInitial);
				}
				while (calldelegateTemp != calldelegateInitial);
			}
		}

		/// <summary>
		/// Runs when the native client area size changes.
		/// </summary>
		private void WE_ClientSizeChanged(object sender, EventArgs e)
		{
			if (clientSizeChangedHandler != null)
			{
				clientSizeChangedHandler(sender, e);
			}
		}

		/// <summary>
		/// Subscribers of CursorChanged.
		/// </summary>
		private EventCursorChanged cursorChangedHandler;
		public event EventCursorChanged CursorChanged
		{
			add
			{
				EventCursorChanged calldelegateInitial;
				EventCursorChanged calldelegateTemp;
				do
				{
					calldelegateInitial = cursorChangedHandler;
					EventCursorChanged calldelegateLocalized = value;

					calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref cursorChangedHandler,
						(EventCursorChanged)Delegate.Combine(calldelegateInitial,
						calldelegateLocalized), calldelegateInitial);
				}
				while (calldelegateTemp != calldelegateInitial);
			}
			remove
			{
				EventCursorChanged calldelegateInitial;
				EventCursorChanged calldelegateTemp;
				do
				{
					calldelegateInitial = cursorChangedHandler;
					EventCursorChanged calldelegateLocalized = value;

					calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref cursorChangedHandler,
						(EventCursorChanged)Delegate.Remove(calldelegateInitial,
						calldelegateLocalized), calldelegateInitial);
				}
				while (calldelegateTemp != calldelegateInitial);
			}
		}

		/// <summary>
		/// Runs after Cursor changes, including through ResetCursor.
		/// </summary>
		private void WE_CursorChanged(object sender, EventArgs e)
		{
			if (cursorChangedHandler != null)
			{
				cursorChangedHandler(sender, e);
			}
		}

		/// <summary>
		/// Subscribers of DockChanged.
		/// </summary>
		private EventDockChanged dockChangedHandler;
		public event EventDockChanged DockChanged
		{
			add
			{
				EventDockChanged calldelegateInitial;
				EventDockChanged calldelegateTemp;
				do
				{
					calldelegateInitial = dockChangedHandler;
					EventDockChanged calldelegateLocalized = value;

					calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref dockChangedHandler,
						(EventDockChanged)Delegate.Combine(calldelegateInitial,
						calldelegateLocalized), calldelegateInitial);
				}
				while (calldelegateTemp != calldelegateInitial);
			}
			remove
			{
				EventDockChanged calldelegateInitial;
				EventDockChanged calldelegateTemp;
				do
				{
					calldelegateInitial = dockChangedHandler;
					EventDockChanged calldelegateLocalized = value;

					calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref dockChangedHandler,
						(EventDockChanged)Delegate.Remove(calldelegateInitial,
						calldelegateLocalized), calldelegateInitial);
				}
				while (calldelegateTemp != calldelegateInitial);
			}
		}

		/// <summary>
		/// Runs after the native Dock value changes.
		/// </summary>
		private void WE_DockChanged(object sender, EventArgs e)
		{
			if (dockChangedHandler != null)
			{
				dockChangedHandler(sender, e);
			}
		}

		/// <summary>
		/// Subscribers of EnabledChanged.
		/// </summary>
		private EventEnabledChanged enabledChangedHandler;
		public event EventEnabledChanged EnabledChanged
		{
			add
			{
				EventEnabledChanged calldelegateInitial;
				EventEnabledChanged calldelegateTemp;
				do
				{
					calldelegateInitial = enabledChangedHandler;
					EventEnabledChanged calldelegateLocalized = value;

					calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref enabledChangedHandler,
						(EventEnabledChanged)Delegate.Combine(calldelegateInitial,
						calldelegateLocalized), calldelegateInitial);
				}
				while (calldelegateTemp != calldelegateInitial);
			}
			remove
			{
				EventEnabledChanged calldelegateInitial;
				EventEnabledChanged calldelegateTemp;
				do
				{
					calldelegateInitial = enabledChangedHandler;
					EventEnabledChanged calldelegateLocalized = value;

					calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref enabledChangedHandler,
						(EventEnabledChanged)Delegate.Remove(calldelegateInitial,
						calldelegateLocalized), calldelegateInitial);
				}
				while (calldelegateTemp != calldelegateInitial);
			}
		}

		/// <summary>
		/// Runs after the native Enabled value changes.
		/// </summary>
		private void WE_EnabledChanged(object sender, EventArgs e)
		{
			if (enabledChangedHandler != null)
			{
				enabledChangedHandler(sender, e);
			}
		}

		/// <summary>
		/// Subscribers of FontChanged.
		/// </summary>
		private EventFontChanged fontChangedHandler;
		public event EventFontChanged FontChanged
		{
			add
			{
				EventFontChanged calldelegateInitial;
				EventFontChanged calldelegateTemp;
				do
				{
					calldelegateInitial = fontChangedHandler;
					EventFontChanged calldelegateLocalized = value;

					calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref fontChangedHandler,
						(EventFontChanged)Delegate.Combine(calldelegateInitial,
						calldelegateLocalized), calldelegateInitial);
				}
				while (calldelegateTemp != calldelegateInitial);
			}
			remove
			{
				EventFontChanged calldelegateInitial;
				EventFontChanged calldelegateTemp;
				do
				{
					calldelegateInitial = fontChangedHandler;
					EventFontChanged calldelegateLocalized = value;

					calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref fontChangedHandler,
						(EventFontChanged)Delegate.Remove(calldelegateInitial,
						calldelegateLocalized), calldelegateInitial);
				}
				while (calldelegateTemp != calldelegateInitial);
			}
		}

		/// <summary>
		/// Runs after Font changes, including through ResetFont.
		/// </summary>
		private void WE_FontChanged(object sender, EventArgs e)
		{
			if (fontChangedHandler != null)
			{
				fontChangedHandler(sender, e);
			}
		}

		/// <summary>
		/// Subscribers of ForeColorChanged.
		/// </summary>
		private EventForeColorChanged foreColorChangedHandler;
		public event EventForeColorChanged ForeColorChanged
		{
			add
			{
				EventForeColorChanged calldelegateInitial;
				EventForeColorChanged calldelegateTemp;
				do
				{
					calldelegateInitial = foreColorChangedHandler;
					EventForeColorChanged calldelegateLocalized = value;

					calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref foreColorChangedHandler,
						(EventForeColorChanged)Delegate.Combine(calldelegateInitial,
						calldelegateLocalized), calldelegateInitial);
				}
				while (calldelegateTemp != calldelegateInitial);
			}
			remove
			{
				EventForeColorChanged calldelegateInitial;
				EventForeColorChanged calldelegateTemp;
				do
				{
					calldelegateInitial = foreColorChangedHandler;
					EventForeColorChanged calldelegateLocalized = value;

					calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref foreColorChangedHandler,
						(EventForeColorChanged)Delegate.Remove(calldelegateInitial,
						calldelegateLocalized), calldelegateInitial);
				}
				while (calldelegateTemp != calldelegateInitial);
			}
		}

		/// <summary>
		/// Runs after ForeColor changes, including through ResetForeColor.
		/// </summary>
		private void WE_ForeColorChanged(object sender, EventArgs e)
		{
			if (foreColorChangedHandler != null)
			{
				foreColorChangedHandler(sender, e);
			}
		}

		/// <summary>
		/// Subscribers of LocationChanged.
		/// </summary>
		private EventLocationChanged locationChangedHandler;
		public event EventLocationChanged LocationChanged
		{
			add
			{
				EventLocationChanged calldelegateInitial;
				EventLocationChanged calldelegateTemp;
				do
				{
					calldelegateInitial = locationChangedHandler;
					EventLocationChanged calldelegateLocalized = value;

					calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref locationChangedHandler,
						(EventLocationChanged)Delegate.Combine(calldelegateInitial,
						calldelegateLocalized), calldelegateInitial);
				}
				while (calldelegateTemp != calldelegateInitial);
			}
			remove
			{
				EventLocationChanged calldelegateInitial;
				EventLocationChanged calldelegateTemp;
				do
				{
					calldelegateInitial = locationChangedHandler;
					EventLocationChanged calldelegateLocalized = value;

					calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref locationChangedHandler,
						(EventLocationChanged)Delegate.Remove(calldelegateInitial,
						calldelegateLocalized), calldelegateInitial);
				}
				while (calldelegateTemp != calldelegateInitial);
			}
		}

		/// <summary>
		/// Runs after Location, Left, Top, Bounds or SetBounds move the control.
		/// </summary>
		private void WE_LocationChanged(object sender, EventArgs e)
		{
			if (locationChangedHandler != null)
			{
				locationChangedHandler(sender, e);
			}
		}

		/// <summary>
		/// Subscribers of RegionChanged.
		/// </summary>
		private EventRegionChanged regionChangedHandler;
		public event EventRegionChanged RegionChanged
		{
			add
			{
				EventRegionChanged calldelegateInitial;
				EventRegionChanged calldelegateTemp;
				do
				{
					calldelegateInitial = regionChangedHandler;
					EventRegionChanged calldelegateLocalized = value;

					calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref regionChangedHandler,
						(EventRegionChanged)Delegate.Combine(calldelegateInitial,
						calldelegateLocalized), calldelegateInitial);
				}
				while (calldelegateTemp != calldelegateInitial);
			}
			remove
			{
				EventRegionChanged calldelegateInitial;
				EventRegionChanged calldelegateTemp;
				do
				{
					calldelegateInitial = regionChangedHandler;
					EventRegionChanged calldelegateLocalized = value;

					calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref regionChangedHandler,
						(EventRegionChanged)Delegate.Remove(calldelegateInitial,
						calldelegateLocalized), calldelegateInitial);
				}
				while (calldelegateTemp != calldelegateInitial);
			}
		}

		/// <summary>
		/// Runs after the native Region changes.
		/// </summary>
		private void WE_RegionChanged(object sender, EventArgs e)
		{
			if (regionChangedHandler != null)
			{
				regionChangedHandler(sender, e);
			}
		}

		/// <summary>
		/// Subscribers of RightToLeftChanged.
		/// </summary>
		private EventRightToLeftChanged rightToLeftChangedHandler;
		public event EventRightToLeftChanged RightToLeftChanged
		{
			add
			{
				EventRightToLeftChanged calldelegateInitial;
				EventRightToLeftChanged calldelegateTemp;
				do
				{
					calldelegateInitial = rightToLeftChangedHandler;
					EventRightToLeftChanged calldelegateLocalized = value;

					calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref rightToLeftChangedHandler,
						(EventRightToLeftChanged)Delegate.Combine(calldelegateInitial,
						calldelegateLocalized), calldelegateInitial);
				}
				while (calldelegateTemp != calldelegateInitial);
			}
			remove
			{
				EventRightToLeftChanged calldelegateInitial;
				EventRightToLeftChanged calldelegateTemp;
				do
				{
					calldelegateInitial = rightToLeftChangedHandler;
					EventRightToLeftChanged calldelegateLocalized = value;

					calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref rightToLeftChangedHandler,
						(EventRightToLeftChanged)Delegate.Remove(calldelegateInitial,
						calldelegateLocalized), calldelegateInitial);
				}
				while (calldelegateTemp != calldelegateInitial);
			}
		}

		/// <summary>
		/// Runs after RightToLeft changes, including through ResetRightToLeft.
		/// </summary>
		private void WE_RightToLeftChanged(object sender, EventArgs e)
		{
			if (rightToLeftChangedHandler != null)
			{
				rightToLeftChangedHandler(sender, e);
			}
		}

		/// <summary>
		/// Subscribers of SizeChanged.
		/// </summary>
		private EventSizeChanged sizeChangedHandler;
		public event EventSizeChanged SizeChanged
		{
			add
			{
				EventSizeChanged calldelegateInitial;
				EventSizeChanged calldelegateTemp;
				do
				{
					calldelegateInitial = sizeChangedHandler;
					EventSizeChanged calldelegateLocalized = value;

					calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref sizeChangedHandler,
						(EventSizeChanged)Delegate.Combine(calldelegateInitial,
						calldelegateLocalized), calldelegateInitial);
				}
				while (calldelegateTemp != calldelegateInitial);
			}
			remove
			{
				EventSizeChanged calldelegateInitial;
				EventSizeChanged calldelegateTemp;
				do
				{
					calldelegateInitial = sizeChangedHandler;
					EventSizeChanged calldelegateLocalized = value;

					calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref sizeChangedHandler,
						(EventSizeChanged)Delegate.Remove(calldelegateInitial,
						calldelegateLocalized), calldelegateInitial);
				}
				while (calldelegateTemp != calldelegateInitial);
			}
		}

		/// <summary>
		/// Runs after Size, Width, Height, Bounds or SetBounds resize the control.
		/// </summary>
		private void WE_SizeChanged(object sender, EventArgs e)
		{
			if (sizeChangedHandler != null)
			{
				sizeChangedHandler(sender, e);
			}
		}

		/// <summary>
		/// Subscribers of TabIndexChanged.
		/// </summary>
		private EventTabIndexChanged tabIndexChangedHandler;
		public event EventTabIndexChanged TabIndexChanged
		{
			add
			{
				EventTabIndexChanged calldelegateInitial;
				EventTabIndexChanged calldelegateTemp;
				do
				{
					calldelegateInitial = tabIndexChangedHandler;
					EventTabIndexChanged calldelegateLocalized = value;

					calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref tabIndexChangedHandler,
						(EventTabIndexChanged)Delegate.Combine(calldelegateInitial,
						calldelegateLocalized), calldelegateInitial);
				}
				while (calldelegateTemp != calldelegateInitial);
			}
			remove
			{
				EventTabIndexChanged calldelegateInitial;
				EventTabIndexChanged calldelegateTemp;
				do
				{
					calldelegateInitial = tabIndexChangedHandler;
					EventTabIndexChanged calldelegateLocalized = value;

					calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref tabIndexChangedHandler,
						(EventTabIndexChanged)Delegate.Remove(calldelegateInitial,
						calldelegateLocalized), calldelegateInitial);
				}
				while (calldelegateTemp != calldelegateInitial);
			}
		}

		/// <summary>
		/// Runs after the native TabIndex changes.
		/// </summary>
		private void WE_TabIndexChanged(object sender, EventArgs e)
		{
			if (tabIndexChangedHandler != null)
			{
				tabIndexChangedHandler(sender, e);
			}
		}

		/// <summary>
		/// Subscribers of TabStopChanged.
		/// </summary>
		private EventTabStopChanged tabStopChangedHandler;
		public event EventTabStopChanged TabStopChanged
		{
			add
			{
				EventTabStopChanged calldelegateInitial;
				EventTabStopChanged calldelegateTemp;
				do
				{
					calldelegateInitial = tabStopChangedHandler;
					EventTabStopChanged calldelegateLocalized = value;

					calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref tabStopChangedHandler,
						(EventTabStopChanged)Delegate.Combine(calldelegateInitial,
						calldelegateLocalized), calldelegateInitial);
				}
				while (calldelegateTemp != calldelegateInitial);
			}
			remove
			{
				EventTabStopChanged calldelegateInitial;
				EventTabStopChanged calldelegateTemp;
				do
				{
					calldelegateInitial = tabStopChangedHandler;
					EventTabStopChanged calldelegateLocalized = value;

					calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref tabStopChangedHandler,
						(EventTabStopChanged)Delegate.Remove(calldelegateInitial,
						calldelegateLocalized), calldelegateInitial);
				}
				while (calldelegateTemp != calldelegateInitial);
			}
		}

		/// <summary>
		/// Runs after the native TabStop changes.
		/// </summary>
		private void WE_TabStopChanged(object sender, EventArgs e)
		{
			if (tabStopChangedHandler != null)
			{
				tabStopChangedHandler(sender, e);
			}
		}

		/// <summary>
		/// Subscribers of TextChanged.
		/// </summary>
		private EventTextChanged textChangedHandler;
		public event EventTextChanged TextChanged
		{
			add
			{
				EventTextChanged calldelegateInitial;
				EventTextChanged calldelegateTemp;
				do
				{
					calldelegateInitial = textChangedHandler;
					EventTextChanged calldelegateLocalized = value;

					calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref textChangedHandler,
						(EventTextChanged)Delegate.Combine(calldelegateInitial,
						calldelegateLocalized), calldelegateInitial);
				}
				while (calldelegateTemp != calldelegateInitial);
			}
			remove
			{
				EventTextChanged calldelegateInitial;
				EventTextChanged calldelegateTemp;
				do
				{
					calldelegateInitial = textChangedHandler;
					EventTextChanged calldelegateLocalized = value;

					calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref textChangedHandler,
						(EventTextChanged)Delegate.Remove(calldelegateInitial,
						calldelegateLocalized), calldelegateInitial);
				}
				while (calldelegateTemp != calldelegateInitial);
			}
		}

		/// <summary>
		/// Runs on every change to the text, whether typed by the user or set through Text, Lines,
		/// AppendText, Clear, Cut, Paste or SelectedText.
		/// </summary>
		private void WE_TextChanged(object sender, EventArgs e)
		{
			if (textChangedHandler != null)
			{
				textChangedHandler(sender, e);
			}
		}

		/// <summary>
		/// Subscribers of VisibleChanged.
		/// </summary>
		private EventVisibleChanged visibleChangedHandler;
		public event EventVisibleChanged VisibleChanged
		{
			add
			{
				EventVisibleChanged calldelegateInitial;
				EventVisibleChanged calldelegateTemp;
				do
				{
					calldelegateInitial = visibleChangedHandler;
					EventVisibleChanged calldelegateLocalized = value;

					calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref visibleChangedHandler,
						(EventVisibleChanged)Delegate.Combine(calldelegateInitial,
						calldelegateLocalized), calldelegateInitial);
				}
				while (calldelegateTemp != calldelegateInitial);
			}
			remove
			{
				EventVisibleChanged calldelegateInitial;
				EventVisibleChanged calldelegateTemp;
				do
				{
					calldelegateInitial = visibleChangedHandler;
					EventVisibleChanged calldelegateLocalized = value;

					calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref visibleChangedHandler,
						(EventVisibleChanged)Delegate.Remove(calldelegateInitial,
						calldelegateLocalized), calldelegateInitial);
				}
				while (calldelegateTemp != calldelegateInitial);
			}
		}

		/// <summary>
		/// Runs after Visible changes, including through Show and Hide.
		/// </summary>
		private void WE_VisibleChanged(object sender, EventArgs e)
		{
			if (visibleChangedHandler != null)
			{
				visibleChangedHandler(sender, e);
			}
		}

		/// <summary>
		/// Subscribers of DragDrop; its delegate takes the native DragEventArgs, so no engine
		/// wrapper is built.
		/// </summary>
		private EventDragDrop dragDropHandler;
        public event EventDragDrop DragDrop
        {
            // Same compare-and-swap add as the other events.
            add
            {
                EventDragDrop calldelegateInitial;
                EventDragDrop calldelegateTemp;
                do
                {
                    calldelegateInitial = dragDropHandler;
                    EventDragDrop calldelegateLocalized = value;

                    calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref dragDropHandler,
                        (EventDragDrop)Delegate.Combine(calldelegateInitial,
                        calldelegateLocalized), calldelegateInitial);
                }
                while (calldelegateTemp != calldelegateInitial);
            }
            remove
            {
                EventDragDrop calldelegateInitial;
                EventDragDrop calldelegateTemp;
                do
                {
                    calldelegateInitial = dragDropHandler;
                    EventDragDrop calldelegateLocalized = value;

                    calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref dragDropHandler,
                        (EventDragDrop)Delegate.Remove(calldelegateInitial,
                        calldelegateLocalized), calldelegateInitial);
                }
                while (calldelegateTemp != calldelegateInitial);
            }
        }

        /// <summary>
        /// Runs when data is dropped on the box, which requires AllowDrop to be true.
        /// </summary>
        private void WE_DragDrop(object sender, DragEventArgs e)
        {
            if (dragDropHandler != null)
            {
                // Subscribers receive the native DragEventArgs object itself, so they read the
                // dropped data from it directly.
                dragDropHandler(sender, e);
            }
        }

        /// <summary>
        /// Subscribers of DragEnter.
        /// </summary>
        private EventDragEnter dragEnterHandler;
        public event EventDragEnter DragEnter
        {
            add
            {
                EventDragEnter calldelegateInitial;
                EventDragEnter calldelegateTemp;
                do
                {
                    calldelegateInitial = dragEnterHandler;
                    EventDragEnter calldelegateLocalized = value;

                    calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref dragEnterHandler,
                        (EventDragEnter)Delegate.Combine(calldelegateInitial,
                        calldelegateLocalized), calldelegateInitial);
                }
                while (calldelegateTemp != calldelegateInitial);
            }
            remove
            {
                EventDragEnter calldelegateInitial;
                EventDragEnter calldelegateTemp;
                do
                {
                    calldelegateInitial = dragEnterHandler;
                    EventDragEnter calldelegateLocalized = value;

                    calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref dragEnterHandler,
                        (EventDragEnter)Delegate.Remove(calldelegateInitial,
                        calldelegateLocalized), calldelegateInitial);
                }
                while (calldelegateTemp != calldelegateInitial);
            }
        }

        /// <summary>
        /// Passes the native DragEventArgs itself, so an Effect set by a subscriber reaches the
        /// native drag operation.
        /// </summary>
        private void WE_DragEnter(object sender, DragEventArgs e)
        {
            if (dragEnterHandler != null)
            {
                dragEnterHandler(sender, e);
            }
        }

        /// <summary>
        /// Subscribers of DragOver.
        /// </summary>
        private EventDragOver dragOverHandler;
        public event EventDragOver DragOver
        {
            add
            {
                EventDragOver calldelegateInitial;
                EventDragOver calldelegateTemp;
                do
                {
                    calldelegateInitial = dragOverHandler;
                    EventDragOver calldelegateLocalized = value;

                    calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref dragOverHandler,
                        (EventDragOver)Delegate.Combine(calldelegateInitial,
                        calldelegateLocalized), calldelegateInitial);
                }
                while (calldelegateTemp != calldelegateInitial);
            }
            remove
            {
                EventDragOver calldelegateInitial;
                EventDragOver calldelegateTemp;
                do
                {
                    calldelegateInitial = dragOverHandler;
                    EventDragOver calldelegateLocalized = value;

                    calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref dragOverHandler,
                        (EventDragOver)Delegate.Remove(calldelegateInitial,
                        calldelegateLocalized), calldelegateInitial);
                }
                while (calldelegateTemp != calldelegateInitial);
            }
        }

        /// <summary>
        /// Fires repeatedly while a drag moves over the box; the native DragEventArgs is passed
        /// through, so Effect set here reaches the drag operation.
        /// </summary>
        private void WE_DragOver(object sender, DragEventArgs e)
        {
            if (dragOverHandler != null)
            {
                dragOverHandler(sender, e);
            }
        }

        /// <summary>
        /// Subscribers of DragLeave; the native event carries plain EventArgs.
        /// </summary>
        private EventDragLeave dragLeaveHandler;
        public event EventDragLeave DragLeave
        {
            add
            {
                EventDragLeave calldelegateInitial;
                EventDragLeave calldelegateTemp;
                do
                {
                    calldelegateInitial = dragLeaveHandler;
                    EventDragLeave calldelegateLocalized = value;

                    calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref dragLeaveHandler,
                        (EventDragLeave)Delegate.Combine(calldelegateInitial,
                        calldelegateLocalized), calldelegateInitial);
                }
                while (calldelegateTemp != calldelegateInitial);
            }
            remove
            {
                EventDragLeave calldelegateInitial;
                EventDragLeave calldelegateTemp;
                do
                {
                    calldelegateInitial = dragLeaveHandler;
                    EventDragLeave calldelegateLocalized = value;

                    calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref dragLeaveHandler,
                        (EventDragLeave)Delegate.Remove(calldelegateInitial,
                        calldelegateLocalized), calldelegateInitial);
                }
                while (calldelegateTemp != calldelegateInitial);
            }
        }

        /// <summary>
        /// Runs when a drag leaves the box without dropping.
        /// </summary>
        private void WE_DragLeave(object sender, EventArgs e)
        {
            if (dragLeaveHandler != null)
            {
                dragLeaveHandler(sender, e);
            }
        }

        /// <summary>
        /// Subscribers of DoubleClick, which carries plain EventArgs.
        /// </summary>
        private EventDoubleClick doubleClickHandler;
        public event EventDoubleClick DoubleClick
        {
            add
            {
                EventDoubleClick calldelegateInitial;
                EventDoubleClick calldelegateTemp;
                do
                {
                    calldelegateInitial = doubleClickHandler;
                    EventDoubleClick calldelegateLocalized = value;

                    calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref doubleClickHandler,
                        (EventDoubleClick)Delegate.Combine(calldelegateInitial,
                        calldelegateLocalized), calldelegateInitial);
                }
                while (calldelegateTemp != calldelegateInitial);
            }
            remove
            {
                EventDoubleClick calldelegateInitial;
                EventDoubleClick calldelegateTemp;
                do
                {
                    calldelegateInitial = doubleClickHandler;
                    EventDoubleClick calldelegateLocalized = value;

                    calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref doubleClickHandler,
                        (EventDoubleClick)Delegate.Remove(calldelegateInitial,
                        calldelegateLocalized), calldelegateInitial);
                }
                while (calldelegateTemp != calldelegateInitial);
            }
        }

        /// <summary>
        /// Passes the native DoubleClick through unchanged.
        /// </summary>
        private void WE_DoubleClick(object sender, EventArgs e)
        {
            if (doubleClickHandler != null)
            {
                doubleClickHandler(sender, e);
            }
        }

        /// <summary>
        /// Subscribers of Enter.
        /// </summary>
        private EventEnter enterHandler;
        public event EventEnter Enter
        {
            add
            {
                EventEnter calldelegateInitial;
                EventEnter calldelegateTemp;
                do
                {
                    calldelegateInitial = enterHandler;
                    EventEnter calldelegateLocalized = value;

                    calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref enterHandler,
                        (EventEnter)Delegate.Combine(calldelegateInitial,
                        calldelegateLocalized), calldelegateInitial);
                }
                while (calldelegateTemp != calldelegateInitial);
            }
            remove
            {
                EventEnter calldelegateInitial;
                EventEnter calldelegateTemp;
                do
                {
                    calldelegateInitial = enterHandler;
                    EventEnter calldelegateLocalized = value;

                    calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref enterHandler,
                        (EventEnter)Delegate.Remove(calldelegateInitial,
                        calldelegateLocalized), calldelegateInitial);
                }
                while (calldelegateTemp != calldelegateInitial);
            }
        }

        /// <summary>
        /// Among the focus events, keyboard focus entering raises Enter before GotFocus.
        /// </summary>
        private void WE_Enter(object sender, EventArgs e)
        {
            if (enterHandler != null)
            {
                enterHandler(sender, e);
            }
        }

        /// <summary>
        /// Subscribers of GotFocus.
        /// </summary>
        private EventGotFocus gotFocusHandler;
        public event EventGotFocus GotFocus
        {
            add
            {
                EventGotFocus calldelegateInitial;
                EventGotFocus calldelegateTemp;
                do
                {
                    calldelegateInitial = gotFocusHandler;
                    EventGotFocus calldelegateLocalized = value;

                    calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref gotFocusHandler,
                        (EventGotFocus)Delegate.Combine(calldelegateInitial,
                        calldelegateLocalized), calldelegateInitial);
                }
                while (calldelegateTemp != calldelegateInitial);
            }
            remove
            {
                EventGotFocus calldelegateInitial;
                EventGotFocus calldelegateTemp;
                do
                {
                    calldelegateInitial = gotFocusHandler;
                    EventGotFocus calldelegateLocalized = value;

                    calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref gotFocusHandler,
                        (EventGotFocus)Delegate.Remove(calldelegateInitial,
                        calldelegateLocalized), calldelegateInitial);
                }
                while (calldelegateTemp != calldelegateInitial);
            }
        }

        /// <summary>
        /// Runs after Enter when the box receives focus.
        /// </summary>
        private void WE_GotFocus(object sender, EventArgs e)
        {
            if (gotFocusHandler != null)
            {
                gotFocusHandler(sender, e);
            }
        }

        /// <summary>
        /// Subscribers of KeyDown, which receive key details through ClKeyEventArgs.
        /// </summary>
        private EventKeyDown keyDownHandler;
		public event EventKeyDown KeyDown
		{
			add
			{
				EventKeyDown calldelegateInitial;
				EventKeyDown calldelegateTemp;
				do
				{
					calldelegateInitial = keyDownHandler;
					EventKeyDown calldelegateLocalized = value;

					calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref keyDownHandler,
						(EventKeyDown)Delegate.Combine(calldelegateInitial,
						calldelegateLocalized), calldelegateInitial);
				}
				while (calldelegateTemp != calldelegateInitial);
			}
			remove
			{
				EventKeyDown calldelegateInitial;
				EventKeyDown calldelegateTemp;
				do
				{
					calldelegateInitial = keyDownHandler;
					EventKeyDown calldelegateLocalized = value;

					calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref keyDownHandler,
						(EventKeyDown)Delegate.Remove(calldelegateInitial,
						calldelegateLocalized), calldelegateInitial);
				}
				while (calldelegateTemp != calldelegateInitial);
			}
		}

		/// <summary>
		/// The ClKeyEventArgs wrapper is built only when someone is subscribed.
		/// </summary>
		private void WE_KeyDown(object sender, KeyEventArgs e)
		{
			if (keyDownHandler != null)
			{
				// Wraps the native KeyEventArgs so subscribers receive the engine's argument type.
				ClKeyEventArgs tempObj = new ClKeyEventArgs(e);
				keyDownHandler(sender, tempObj);
				e = (KeyEventArgs)tempObj.BaseEvent;
			}
		}

		/// <summary>
		/// Subscribers of KeyPress; its delegate takes the native KeyPressEventArgs directly.
		/// </summary>
		private EventKeyPress keyPressHandler;
        public event EventKeyPress KeyPress
        {
            add
            {
                EventKeyPress calldelegateInitial;
                EventKeyPress calldelegateTemp;
                do
                {
                    calldelegateInitial = keyPressHandler;
                    EventKeyPress calldelegateLocalized = value;

                    calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref keyPressHandler,
                        (EventKeyPress)Delegate.Combine(calldelegateInitial,
                        calldelegateLocalized), calldelegateInitial);
                }
                while (calldelegateTemp != calldelegateInitial);
            }
            remove
            {
                EventKeyPress calldelegateInitial;
                EventKeyPress calldelegateTemp;
                do
                {
                    calldelegateInitial = keyPressHandler;
                    EventKeyPress calldelegateLocalized = value;

                    calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref keyPressHandler,
                        (EventKeyPress)Delegate.Remove(calldelegateInitial,
                        calldelegateLocalized), calldelegateInitial);
                }
                while (calldelegateTemp != calldelegateInitial);
            }
        }

        /// <summary>
        /// Runs for each character key after KeyDown.
        /// </summary>
        private void WE_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (keyPressHandler != null)
            {
                // The native KeyPressEventArgs object is passed on, so a subscriber that sets
                // Handled to true stops the character reaching the box.
                keyPressHandler(sender, e);
            }
        }

		/// <summary>
		/// Subscribers of KeyUp, which receive key details through ClKeyEventArgs.
		/// </summary>
		private EventKeyUp keyUpHandler;
        public event EventKeyUp KeyUp
		{
			add
			{
				EventKeyUp calldelegateInitial;
				EventKeyUp calldelegateTemp;
				do
				{
					calldelegateInitial = keyUpHandler;
					EventKeyUp calldelegateLocalized = value;

					calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref keyUpHandler,
						(EventKeyUp)Delegate.Combine(calldelegateInitial,
						calldelegateLocalized), calldelegateInitial);
				}
				while (calldelegateTemp != calldelegateInitial);
			}
			remove
			{
				EventKeyUp calldelegateInitial;
				EventKeyUp calldelegateTemp;
				do
				{
					calldelegateInitial = keyUpHandler;
					EventKeyUp calldelegateLocalized = value;

					calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref keyUpHandler,
						(EventKeyUp)Delegate.Remove(calldelegateInitial,
						calldelegateLocalized), calldelegateInitial);
				}
				while (calldelegateTemp != calldelegateInitial);
			}
		}

		/// <summary>
		/// Runs when a key is released, after KeyDown and any KeyPress.
		/// </summary>
		private void WE_KeyUp(object sender, KeyEventArgs e)
		{
			if (keyUpHandler != null)
			{
				// Wraps the native KeyEventArgs as in WE_KeyDown.
				ClKeyEventArgs tempObj = new ClKeyEventArgs(e);
				keyUpHandler(sender, tempObj);
				e = (KeyEventArgs)tempObj.BaseEvent;
			}
		}

		/// <summary>
		/// Subscribers of Leave.
		/// </summary>
		private EventLeave leaveHandler;
        public event EventLeave Leave
        {
            add
            {
                EventLeave calldelegateInitial;
                EventLeave calldelegateTemp;
                do
                {
                    calldelegateInitial = leaveHandler;
                    EventLeave calldelegateLocalized = value;

                    calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref leaveHandler,
                        (EventLeave)Delegate.Combine(calldelegateInitial,
                        calldelegateLocalized), calldelegateInitial);
                }
                while (calldelegateTemp != calldelegateInitial);
            }
            remove
            {
                EventLeave calldelegateInitial;
                EventLeave calldelegateTemp;
                do
                {
                    calldelegateInitial = leaveHandler;
                    EventLeave calldelegateLocalized = value;

                    calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref leaveHandler,
                        (EventLeave)Delegate.Remove(calldelegateInitial,
                        calldelegateLocalized), calldelegateInitial);
                }
                while (calldelegateTemp != calldelegateInitial);
            }
        }

        /// <summary>
        /// When keyboard focus moves away, Leave comes before Validating, Validated and LostFocus.
        /// </summary>
        private void WE_Leave(object sender, EventArgs e)
        {
            if (leaveHandler != null)
            {
                leaveHandler(sender, e);
            }
        }

        /// <summary>
        /// Subscribers of LostFocus.
        /// </summary>
        private EventLostFocus lostFocusHandler;
		public event EventLostFocus LostFocus
		{
			add
			{
				EventLostFocus calldelegateInitial;
				EventLostFocus calldelegateTemp;
				do
				{
					calldelegateInitial = lostFocusHandler;
					EventLostFocus calldelegateLocalized = value;

					calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref lostFocusHandler,
						(EventLostFocus)Delegate.Combine(calldelegateInitial,
						calldelegateLocalized), calldelegateInitial);
				}
				while (calldelegateTemp != calldelegateInitial);
			}
			remove
			{
				EventLostFocus calldelegateInitial;
				EventLostFocus calldelegateTemp;
				do
				{
					calldelegateInitial = lostFocusHandler;
					EventLostFocus calldelegateLocalized = value;

					calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref lostFocusHandler,
						(EventLostFocus)Delegate.Remove(calldelegateInitial,
						calldelegateLocalized), calldelegateInitial);
				}
				while (calldelegateTemp != calldelegateInitial);
			}
		}

		/// <summary>
		/// Runs last among the focus-leaving events.
		/// </summary>
		private void WE_LostFocus(object sender, EventArgs e)
		{
			if (lostFocusHandler != null)
			{
				lostFocusHandler(sender, e);
			}
		}

		/// <summary>
		/// Subscribers of MouseDoubleClick, which receive mouse details through ClMouseEventArgs.
		/// </summary>
		private EventMouseDoubleClick mouseDoubleClickHandler;
        public event EventMouseDoubleClick MouseDoubleClick
        {
            add
            {
                EventMouseDoubleClick calldelegateInitial;
                EventMouseDoubleClick calldelegateTemp;
                do
                {
                    calldelegateInitial = mouseDoubleClickHandler;
                    EventMouseDoubleClick calldelegateLocalized = value;

                    calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref mouseDoubleClickHandler,
                        (EventMouseDoubleClick)Delegate.Combine(calldelegateInitial,
                        calldelegateLocalized), calldelegateInitial);
                }
                while (calldelegateTemp != calldelegateInitial);
            }
            remove
            {
                EventMouseDoubleClick calldelegateInitial;
                EventMouseDoubleClick calldelegateTemp;
                do
                {
                    calldelegateInitial = mouseDoubleClickHandler;
                    EventMouseDoubleClick calldelegateLocalized = value;

                    calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref mouseDoubleClickHandler,
                        (EventMouseDoubleClick)Delegate.Remove(calldelegateInitial,
                        calldelegateLocalized), calldelegateInitial);
                }
                while (calldelegateTemp != calldelegateInitial);
            }
        }

		/// <summary>
		/// The wrapper is built only when someone is subscribed.
		/// </summary>
		private void WE_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			if (mouseDoubleClickHandler != null)
			{
				// Wraps the native MouseEventArgs before calling subscribers.
				ClMouseEventArgs tempObj = new ClMouseEventArgs(e);
				mouseDoubleClickHandler(sender, tempObj);
				e = (MouseEventArgs)tempObj.BaseEvent;
			}
		}

		/// <summary>
		/// Subscribers of MouseCaptureChanged.
		/// </summary>
		private EventMouseCaptureChanged mouseCaptureChangedHandler;
        public event EventMouseCaptureChanged MouseCaptureChanged
        {
            add
            {
                EventMouseCaptureChanged calldelegateInitial;
                EventMouseCaptureChanged calldelegateTemp;
                do
                {
                    calldelegateInitial = mouseCaptureChangedHandler;
                    EventMouseCaptureChanged calldelegateLocalized = value;

                    calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref mouseCaptureChangedHandler,
                        (EventMouseCaptureChanged)Delegate.Combine(calldelegateInitial,
                        calldelegateLocalized), calldelegateInitial);
                }
                while (calldelegateTemp != calldelegateInitial);
            }
            remove
            {
                EventMouseCaptureChanged calldelegateInitial;
                EventMouseCaptureChanged calldelegateTemp;
                do
                {
                    calldelegateInitial = mouseCaptureChangedHandler;
                    EventMouseCaptureChanged calldelegateLocalized = value;

                    calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref mouseCaptureChangedHandler,
                        (EventMouseCaptureChanged)Delegate.Remove(calldelegateInitial,
                        calldelegateLocalized), calldelegateInitial);
                }
                while (calldelegateTemp != calldelegateInitial);
            }
        }
        
        /// <summary>
        /// Runs when the control gains or loses mouse capture, such as after Capture is set.
        /// </summary>
        private void WE_MouseCaptureChanged(object sender, EventArgs e)
        {
            if (mouseCaptureChangedHandler != null)
            {
                mouseCaptureChangedHandler(sender, e);
            }
        }

		/// <summary>
		/// Subscribers of MouseDown.
		/// </summary>
		private EventMouseDown mouseDownHandler;
        public event EventMouseDown MouseDown
		{
			add
			{
				EventMouseDown calldelegateInitial;
				EventMouseDown calldelegateTemp;
				do
				{
					calldelegateInitial = mouseDownHandler;
					EventMouseDown calldelegateLocalized = value;

					calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref mouseDownHandler,
						(EventMouseDown)Delegate.Combine(calldelegateInitial,
						calldelegateLocalized), calldelegateInitial);
				}
				while (calldelegateTemp != calldelegateInitial);
			}
			remove
			{
				EventMouseDown calldelegateInitial;
				EventMouseDown calldelegateTemp;
				do
				{
					calldelegateInitial = mouseDownHandler;
					EventMouseDown calldelegateLocalized = value;

					calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref mouseDownHandler,
						(EventMouseDown)Delegate.Remove(calldelegateInitial,
						calldelegateLocalized), calldelegateInitial);
				}
				while (calldelegateTemp != calldelegateInitial);
			}
		}

		/// <summary>
		/// Runs when a mouse button is pressed over the box.
		/// </summary>
		private void WE_MouseDown(object sender, MouseEventArgs e)
		{
			if (mouseDownHandler != null)
			{
				// Wraps the native MouseEventArgs before calling subscribers.
				ClMouseEventArgs tempObj = new ClMouseEventArgs(e);
				mouseDownHandler(sender, tempObj);
				e = (MouseEventArgs)tempObj.BaseEvent;
			}
		}

		/// <summary>
		/// Subscribers of MouseEnter.
		/// </summary>
		private EventMouseEnter mouseEnterHandler;
		public event EventMouseEnter MouseEnter
		{
			add
			{
				EventMouseEnter calldelegateInitial;
				EventMouseEnter calldelegateTemp;
				do
				{
					calldelegateInitial = mouseEnterHandler;
					EventMouseEnter calldelegateLocalized = value;

					calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref mouseEnterHandler,
						(EventMouseEnter)Delegate.Combine(calldelegateInitial,
						calldelegateLocalized), calldelegateInitial);
				}
				while (calldelegateTemp != calldelegateInitial);
			}
			remove
			{
				EventMouseEnter calldelegateInitial;
				EventMouseEnter calldelegateTemp;
				do
				{
					calldelegateInitial = mouseEnterHandler;
					EventMouseEnter calldelegateLocalized = value;

					calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref mouseEnterHandler,
						(EventMouseEnter)Delegate.Remove(calldelegateInitial,
						calldelegateLocalized), calldelegateInitial);
				}
				while (calldelegateTemp != calldelegateInitial);
			}
		}

		/// <summary>
		/// Runs when the pointer enters the box, with plain EventArgs.
		/// </summary>
		private void WE_MouseEnter(object sender, EventArgs e)
		{
			if (mouseEnterHandler != null)
			{
				mouseEnterHandler(sender, e);
			}
		}

		/// <summary>
		/// Subscribers of MouseLeave.
		/// </summary>
		private EventMouseLeave mouseLeaveHandler;
		public event EventMouseLeave MouseLeave
		{
			add
			{
				EventMouseLeave calldelegateInitial;
				EventMouseLeave calldelegateTemp;
				do
				{
					calldelegateInitial = mouseLeaveHandler;
					EventMouseLeave calldelegateLocalized = value;

					calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref mouseLeaveHandler,
						(EventMouseLeave)Delegate.Combine(calldelegateInitial,
						calldelegateLocalized), calldelegateInitial);
				}
				while (calldelegateTemp != calldelegateInitial);
			}
			remove
			{
				EventMouseLeave calldelegateInitial;
				EventMouseLeave calldelegateTemp;
				do
				{
					calldelegateInitial = mouseLeaveHandler;
					EventMouseLeave calldelegateLocalized = value;

					calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref mouseLeaveHandler,
						(EventMouseLeave)Delegate.Remove(calldelegateInitial,
						calldelegateLocalized), calldelegateInitial);
				}
				while (calldelegateTemp != calldelegateInitial);
			}
		}

		/// <summary>
		/// Runs when the pointer leaves the box.
		/// </summary>
		private void WE_MouseLeave(object sender, EventArgs e)
		{
			if (mouseLeaveHandler != null)
			{
				mouseLeaveHandler(sender, e);
			}
		}

		/// <summary>
		/// Subscribers of MouseHover.
		/// </summary>
		private EventMouseHover mouseHoverHandler;
		public event EventMouseHover MouseHover
		{
			add
			{
				EventMouseHover calldelegateInitial;
				EventMouseHover calldelegateTemp;
				do
				{
					calldelegateInitial = mouseHoverHandler;
					EventMouseHover calldelegateLocalized = value;

					calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref mouseHoverHandler,
						(EventMouseHover)Delegate.Combine(calldelegateInitial,
						calldelegateLocalized), calldelegateInitial);
				}
				while (calldelegateTemp != calldelegateInitial);
			}
			remove
			{
				EventMouseHover calldelegateInitial;
				EventMouseHover calldelegateTemp;
				do
				{
					calldelegateInitial = mouseHoverHandler;
					EventMouseHover calldelegateLocalized = value;

					calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref mouseHoverHandler,
						(EventMouseHover)Delegate.Remove(calldelegateInitial,
						calldelegateLocalized), calldelegateInitial);
				}
				while (calldelegateTemp != calldelegateInitial);
			}
		}

		/// <summary>
		/// Runs after the pointer rests over the box, at most once per entry.
		/// </summary>
		private void WE_MouseHover(object sender, EventArgs e)
		{
			if (mouseHoverHandler != null)
			{
				mouseHoverHandler(sender, e);
			}
		}

		/// <summary>
		/// Subscribers of MouseMove.
		/// </summary>
		private EventMouseMove mouseMoveHandler;
		public event EventMouseMove MouseMove
		{
			add
			{
				EventMouseMove calldelegateInitial;
				EventMouseMove calldelegateTemp;
				do
				{
					calldelegateInitial = mouseMoveHandler;
					EventMouseMove calldelegateLocalized = value;

					calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref mouseMoveHandler,
						(EventMouseMove)Delegate.Combine(calldelegateInitial,
						calldelegateLocalized), calldelegateInitial);
				}
				while (calldelegateTemp != calldelegateInitial);
			}
			remove
			{
				EventMouseMove calldelegateInitial;
				EventMouseMove calldelegateTemp;
				do
				{
					calldelegateInitial = mouseMoveHandler;
					EventMouseMove calldelegateLocalized = value;

					calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref mouseMoveHandler,
						(EventMouseMove)Delegate.Remove(calldelegateInitial,
						calldelegateLocalized), calldelegateInitial);
				}
				while (calldelegateTemp != calldelegateInitial);
			}
		}

		/// <summary>
		/// Runs on every pointer movement over the box, so each call builds a new wrapper when
		/// subscribers exist.
		/// </summary>
		private void WE_MouseMove(object sender, MouseEventArgs e)
		{
			if (mouseMoveHandler != null)
			{
				// Wraps the native MouseEventArgs before calling subscribers.
				ClMouseEventArgs tempObj = new ClMouseEventArgs(e);
				mouseMoveHandler(sender, tempObj);
				e = (MouseEventArgs)tempObj.BaseEvent;
			}
		}

		/// <summary>
		/// Subscribers of MouseUp.
		/// </summary>
		private EventMouseUp mouseUpHandler;
		public event EventMouseUp MouseUp
		{
			add
			{
				EventMouseUp calldelegateInitial;
				EventMouseUp calldelegateTemp;
				do
				{
					calldelegateInitial = mouseUpHandler;
					EventMouseUp calldelegateLocalized = value;

					calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref mouseUpHandler,
						(EventMouseUp)Delegate.Combine(calldelegateInitial,
						calldelegateLocalized), calldelegateInitial);
				}
				while (calldelegateTemp != calldelegateInitial);
			}
			remove
			{
				EventMouseUp calldelegateInitial;
				EventMouseUp calldelegateTemp;
				do
				{
					calldelegateInitial = mouseUpHandler;
					EventMouseUp calldelegateLocalized = value;

					calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref mouseUpHandler,
						(EventMouseUp)Delegate.Remove(calldelegateInitial,
						calldelegateLocalized), calldelegateInitial);
				}
				while (calldelegateTemp != calldelegateInitial);
			}
		}

		/// <summary>
		/// Runs when a mouse button is released over the box.
		/// </summary>
		private void WE_MouseUp(object sender, MouseEventArgs e)
		{
			if (mouseUpHandler != null)
			{
				// Wraps the native MouseEventArgs before calling subscribers.
				ClMouseEventArgs tempObj = new ClMouseEventArgs(e);
				mouseUpHandler(sender, tempObj);
				e = (MouseEventArgs)tempObj.BaseEvent;
			}
		}

		/// <summary>
		/// Subscribers of MouseWheel.
		/// </summary>
		private EventMouseWheel mouseWheelHandler;
		public event EventMouseWheel MouseWheel
		{
			add
			{
				EventMouseWheel calldelegateInitial;
				EventMouseWheel calldelegateTemp;
				do
				{
					calldelegateInitial = mouseWheelHandler;
					EventMouseWheel calldelegateLocalized = value;

					calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref mouseWheelHandler,
						(EventMouseWheel)Delegate.Combine(calldelegateInitial,
						calldelegateLocalized), calldelegateInitial);
				}
				while (calldelegateTemp != calldelegateInitial);
			}
			remove
			{
				EventMouseWheel calldelegateInitial;
				EventMouseWheel calldelegateTemp;
				do
				{
					calldelegateInitial = mouseWheelHandler;
					EventMouseWheel calldelegateLocalized = value;

					calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref mouseWheelHandler,
						(EventMouseWheel)Delegate.Remove(calldelegateInitial,
						calldelegateLocalized), calldelegateInitial);
				}
				while (calldelegateTemp != calldelegateInitial);
			}
		}

		/// <summary>
		/// Runs when the wheel turns while the box has focus.
		/// </summary>
		private void WE_MouseWheel(object sender, MouseEventArgs e)
		{
			if (mouseWheelHandler != null)
			{
				// Wraps the native MouseEventArgs, whose Delta is positive for forward rotation.
				ClMouseEventArgs tempObj = new ClMouseEventArgs(e);
				mouseWheelHandler(sender, tempObj);
				e = (MouseEventArgs)tempObj.BaseEvent;
			}
		}

		/// <summary>
		/// Subscribers of Move.
		/// </summary>
		private EventMove moveHandler;
		public event EventMove Move
		{ 
			add
			{
				EventMove calldelegateInitial;
				EventMove calldelegateTemp;
				do
				{
					calldelegateInitial = moveHandler;
					EventMove calldelegateLocalized = value;

					calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref moveHandler,
						(EventMove)Delegate.Combine(calldelegateInitial,
						calldelegateLocalized), calldelegateInitial);
				}
				while (calldelegateTemp != calldelegateInitial);
			}
			remove
			{
				EventMove calldelegateInitial;
				EventMove calldelegateTemp;
				do
				{
					calldelegateInitial = moveHandler;
					EventMove calldelegateLocalized = value;

					calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref moveHandler,
						(EventMove)Delegate.Remove(calldelegateInitial,
						calldelegateLocalized), calldelegateInitial);
				}
				while (calldelegateTemp != calldelegateInitial);
			}
		}

		/// <summary>
		/// Runs together with LocationChanged when the control moves.
		/// </summary>
		private void WE_Move(object sender, EventArgs e)
		{
			if (moveHandler != null)
			{
				moveHandler(sender, e);
			}
		}

		/// <summary>
		/// Subscribers of Resize.
		/// </summary>
		private EventResize resizeHandler;
		public event EventResize Resize
		{
			add
			{
				EventResize calldelegateInitial;
				EventResize calldelegateTemp;
				do
				{
					calldelegateInitial = resizeHandler;
					EventResize calldelegateLocalized = value;

					calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref resizeHandler,
						(EventResize)Delegate.Combine(calldelegateInitial,
						calldelegateLocalized), calldelegateInitial);
				}
				while (calldelegateTemp != calldelegateInitial);
			}
			remove
			{
				EventResize calldelegateInitial;
				EventResize calldelegateTemp;
				do
				{
					calldelegateInitial = resizeHandler;
					EventResize calldelegateLocalized = value;

					calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref resizeHandler,
						(EventResize)Delegate.Remove(calldelegateInitial,
						calldelegateLocalized), calldelegateInitial);
				}
				while (calldelegateTemp != calldelegateInitial);
			}
		}

		/// <summary>
		/// Runs together with SizeChanged when the control is resized.
		/// </summary>
		private void WE_Resize(object sender, EventArgs e)
		{
			if (resizeHandler != null)
			{
				resizeHandler(sender, e);
			}
		}

		/// <summary>
		/// Subscribers of StyleChanged.
		/// </summary>
		private EventStyleChanged styleChangedHandler;
		public event EventStyleChanged StyleChanged
		{
			add
			{
				EventStyleChanged calldelegateInitial;
				EventStyleChanged calldelegateTemp;
				do
				{
					calldelegateInitial = styleChangedHandler;
					EventStyleChanged calldelegateLocalized = value;

					calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref styleChangedHandler,
						(EventStyleChanged)Delegate.Combine(calldelegateInitial,
						calldelegateLocalized), calldelegateInitial);
				}
				while (calldelegateTemp != calldelegateInitial);
			}
			remove
			{
				EventStyleChanged calldelegateInitial;
				EventStyleChanged calldelegateTemp;
				do
				{
					calldelegateInitial = styleChangedHandler;
					EventStyleChanged calldelegateLocalized = value;

					calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref styleChangedHandler,
						(EventStyleChanged)Delegate.Remove(calldelegateInitial,
						calldelegateLocalized), calldelegateInitial);
				}
				while (calldelegateTemp != calldelegateInitial);
			}
		}

		/// <summary>
		/// Runs when the native control's window style changes.
		/// </summary>
		private void WE_StyleChanged(object sender, EventArgs e)
		{
			if (styleChangedHandler != null)
			{
				styleChangedHandler(sender, e);
			}
		}

		/// <summary>
		/// Subscribers of SystemColorsChanged.
		/// </summary>
		private EventSystemColorsChanged systemColorsChangedHandler;
		public event EventSystemColorsChanged SystemColorsChanged
		{
			add
			{
				EventSystemColorsChanged calldelegateInitial;
				EventSystemColorsChanged calldelegateTemp;
				do
				{
					calldelegateInitial = systemColorsChangedHandler;
					EventSystemColorsChanged calldelegateLocalized = value;

					calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref systemColorsChangedHandler,
						(EventSystemColorsChanged)Delegate.Combine(calldelegateInitial,
						calldelegateLocalized), calldelegateInitial);
				}
				while (calldelegateTemp != calldelegateInitial);
			}
			remove
			{
				EventSystemColorsChanged calldelegateInitial;
				EventSystemColorsChanged calldelegateTemp;
				do
				{
					calldelegateInitial = systemColorsChangedHandler;
					EventSystemColorsChanged calldelegateLocalized = value;

					calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref systemColorsChangedHandler,
						(EventSystemColorsChanged)Delegate.Remove(calldelegateInitial,
						calldelegateLocalized), calldelegateInitial);
				}
				while (calldelegateTemp != calldelegateInitial);
			}
		}

		/// <summary>
		/// Runs when the system color settings change.
		/// </summary>
		private void WE_SystemColorsChanged(object sender, EventArgs e)
		{
			if (systemColorsChangedHandler != null)
			{
				systemColorsChangedHandler(sender, e);
			}
		}

		/// <summary>
		/// Subscribers of Validating; its delegate takes the native CancelEventArgs directly.
		/// </summary>
		private EventValidating validatingHandler;
        public event EventValidating Validating
        {
            add
            {
                EventValidating calldelegateInitial;
                EventValidating calldelegateTemp;
                do
                {
                    calldelegateInitial = validatingHandler;
                    EventValidating calldelegateLocalized = value;

                    calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref validatingHandler,
                        (EventValidating)Delegate.Combine(calldelegateInitial,
                        calldelegateLocalized), calldelegateInitial);
                }
                while (calldelegateTemp != calldelegateInitial);
            }
            remove
            {
                EventValidating calldelegateInitial;
                EventValidating calldelegateTemp;
                do
                {
                    calldelegateInitial = validatingHandler;
                    EventValidating calldelegateLocalized = value;

                    calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref validatingHandler,
                        (EventValidating)Delegate.Remove(calldelegateInitial,
                        calldelegateLocalized), calldelegateInitial);
                }
                while (calldelegateTemp != calldelegateInitial);
            }
        }

        /// <summary>
        /// Runs when focus leaves the box toward a control whose CausesValidation is true.
        /// </summary>
        private void WE_Validating(object sender, CancelEventArgs e)
        {
            if (validatingHandler != null)
            {
                // The native CancelEventArgs is passed on, so a subscriber that sets Cancel to
                // true keeps focus here and Validated does not follow.
                validatingHandler(sender, e);
            }
        }

        /// <summary>
        /// Subscribers of Validated.
        /// </summary>
        private EventValidated validatedHandler;
        public event EventValidated Validated
        {
            add
            {
                EventValidated calldelegateInitial;
                EventValidated calldelegateTemp;
                do
                {
                    calldelegateInitial = validatedHandler;
                    EventValidated calldelegateLocalized = value;

                    calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref validatedHandler,
                        (EventValidated)Delegate.Combine(calldelegateInitial,
                        calldelegateLocalized), calldelegateInitial);
                }
                while (calldelegateTemp != calldelegateInitial);
            }
            remove
            {
                EventValidated calldelegateInitial;
                EventValidated calldelegateTemp;
                do
                {
                    calldelegateInitial = validatedHandler;
                    EventValidated calldelegateLocalized = value;

                    calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref validatedHandler,
                        (EventValidated)Delegate.Remove(calldelegateInitial,
                        calldelegateLocalized), calldelegateInitial);
                }
                while (calldelegateTemp != calldelegateInitial);
            }
        }

        /// <summary>
        /// Runs after Validating completes without Cancel being set.
        /// </summary>
        private void WE_Validated(object sender, EventArgs e)
        {
            if (validatedHandler != null)
            {
                validatedHandler(sender, e);
            }
        }

        /// <summary>
        /// Subscribers of ParentChanged.
        /// </summary>
        private EventParentChanged parentChangedHandler;
		public event EventParentChanged ParentChanged
		{
			add
			{
				EventParentChanged calldelegateInitial;
				EventParentChanged calldelegateTemp;
				do
				{
					calldelegateInitial = parentChangedHandler;
					EventParentChanged calldelegateLocalized = value;

					calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref parentChangedHandler,
						(EventParentChanged)Delegate.Combine(calldelegateInitial,
						calldelegateLocalized), calldelegateInitial);
				}
				while (calldelegateTemp != calldelegateInitial);
			}
			remove
			{
				EventParentChanged calldelegateInitial;
				EventParentChanged calldelegateTemp;
				do
				{
					calldelegateInitial = parentChangedHandler;
					EventParentChanged calldelegateLocalized = value;

					calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref parentChangedHandler,
						(EventParentChanged)Delegate.Remove(calldelegateInitial,
						calldelegateLocalized), calldelegateInitial);
				}
				while (calldelegateTemp != calldelegateInitial);
			}
		}

		/// <summary>
		/// Runs after the native Parent changes, including through the Parent setter.
		/// </summary>
		private void WE_ParentChanged(object sender, EventArgs e)
		{
			if (parentChangedHandler != null)
			{
				parentChangedHandler(sender, e);
			}
		}

		/// <summary>
		/// Subscribers of Disposed.
		/// </summary>
		private EventDisposed disposedHandler;
		public event EventDisposed Disposed
		{
			add
			{
				EventDisposed calldelegateInitial;
				EventDisposed calldelegateTemp;
				do
				{
					calldelegateInitial = disposedHandler;
					EventDisposed calldelegateLocalized = value;

					calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref disposedHandler,
						(EventDisposed)Delegate.Combine(calldelegateInitial,
						calldelegateLocalized), calldelegateInitial);
				}
				while (calldelegateTemp != calldelegateInitial);
			}
			remove
			{
				EventDisposed calldelegateInitial;
				EventDisposed calldelegateTemp;
				do
				{
					calldelegateInitial = disposedHandler;
					EventDisposed calldelegateLocalized = value;

					calldelegateTemp = System.Threading.Interlocked.CompareExchange(ref disposedHandler,
						(EventDisposed)Delegate.Remove(calldelegateInitial,
						calldelegateLocalized), calldelegateInitial);
				}
				while (calldelegateTemp != calldelegateInitial);
			}
		}

		/// <summary>
		/// Runs once when the native TextBox is disposed; its sender is that TextBox.
		/// </summary>
		private void WE_Disposed(object sender, EventArgs e)
		{
			if (disposedHandler != null)
			{
				disposedHandler(sender, e);
			}
		}

		#endregion

		/// <summary>
		/// Attaches one forwarder to each native event listed below; both constructors call it
		/// after internalObject is set. Nothing here detaches them, so the TextBox holds references
		/// to this wrapper through these delegates for as long as it lives.
		/// </summary>
		private void InitEvents()
		{
			#region ModuleSpecific

			// Property-change notifications come first, each using the plain EventHandler
			// signature.
			internalObject.TextAlignChanged += new EventHandler(WE_TextAlignChanged);
			internalObject.AcceptsTabChanged += new EventHandler(WE_AcceptsTabChanged);
			internalObject.AutoSizeChanged += new EventHandler(WE_AutoSizeChanged);
			internalObject.BackgroundImageChanged += new EventHandler(WE_BackgroundImageChanged);
			internalObject.BackgroundImageLayoutChanged += new EventHandler(WE_BackgroundImageLayoutChanged);
			internalObject.BorderStyleChanged += new EventHandler(WE_BorderStyleChanged);
			internalObject.Click += new EventHandler(WE_Click);
			// MouseClick needs MouseEventHandler because its forwarder takes MouseEventArgs.
			internalObject.MouseClick += new MouseEventHandler(WE_MouseClick);
			internalObject.HideSelectionChanged += new EventHandler(WE_HideSelectionChanged);
			internalObject.MultilineChanged += new EventHandler(WE_MultilineChanged);
			internalObject.ReadOnlyChanged += new EventHandler(WE_ReadOnlyChanged);
			// Paint uses PaintEventHandler to match WE_Paint.
			internalObject.Paint += new PaintEventHandler(WE_Paint);
			internalObject.BackColorChanged += new EventHandler(WE_BackColorChanged);
			internalObject.BindingContextChanged += new EventHandler(WE_BindingContextChanged);
			internalObject.CausesValidationChanged += new EventHandler(WE_CausesValidationChanged);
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
			internalObject.TabStopChanged += new EventHandler(WE_TabStopChanged);
			// TextChanged is the subscription that backs this wrapper's TextChanged for all text
			// edits.
			internalObject.TextChanged += new EventHandler(WE_TextChanged);
			internalObject.VisibleChanged += new EventHandler(WE_VisibleChanged);

			// The drag subscriptions are attached regardless of AllowDrop, but the native control
			// only raises them while AllowDrop is true.
			internalObject.DragDrop += new DragEventHandler(WE_DragDrop);
            internalObject.DragEnter += new DragEventHandler(WE_DragEnter);
            internalObject.DragOver += new DragEventHandler(WE_DragOver);
            // DragLeave carries plain EventArgs, so it uses EventHandler unlike the other three
            // drag events.
            internalObject.DragLeave += new EventHandler(WE_DragLeave);
			internalObject.DoubleClick += new EventHandler(WE_DoubleClick);
			internalObject.Enter += new EventHandler(WE_Enter);
			internalObject.GotFocus += new EventHandler(WE_GotFocus);
			// KeyDown and KeyUp use KeyEventHandler, KeyPress uses KeyPressEventHandler, matching
			// their forwarders' argument types.
			internalObject.KeyDown += new KeyEventHandler(WE_KeyDown);
			internalObject.KeyPress += new KeyPressEventHandler(WE_KeyPress);
			internalObject.KeyUp += new KeyEventHandler(WE_KeyUp);
			internalObject.Leave += new EventHandler(WE_Leave);
			internalObject.LostFocus += new EventHandler(WE_LostFocus);
			// The mouse button events use MouseEventHandler; the enter, leave, hover and capture
			// ones use plain EventHandler.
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
			// Validating needs CancelEventHandler so subscribers can cancel the focus change.
			internalObject.Validating += new CancelEventHandler(WE_Validating);
			internalObject.Validated += new EventHandler(WE_Validated);
			internalObject.ParentChanged += new EventHandler(WE_ParentChanged);
			// Disposed is attached last and forwards the native disposal notification.
			internalObject.Disposed += new EventHandler(WE_Disposed);

			#endregion
		}

		#endregion
	}
}
