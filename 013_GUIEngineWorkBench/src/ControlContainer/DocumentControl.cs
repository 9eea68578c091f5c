/*
 * Puts the library's IDocumentControl interface over a CustomControl, which is a WinForms control
 * that is either created here or passed in, so callers use library types instead of WinForms
 * types. Both constructors store the native control, give it to the base class and subscribe to
 * its events once, so the wrapper keeps no property values of its own. Properties and methods
 * forward to the native control. Enums are converted through paired I2W_ and W2I_ helpers, and
 * points, sizes, rectangles and similar values are wrapped in new Cl objects. Native events come
 * back through private WE_ handlers, which wrap the arguments where needed and raise the matching
 * public event.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using GUIEngine.WorkBench.ControlEventArgs;

namespace GUIEngine.WorkBench.ControlContainer
{
	/// <summary>
	/// Every setter or method that takes an interface value (IPoint, ISize, IControl and so on)
	/// casts it with 'as' to the matching Cl class and reads NativeObject. A null argument, or one
	/// implemented by another class, turns into a null reference and throws NullReferenceException
	/// on that member access. Getters build a new wrapper on every read, so two reads of the same
	/// property are never the same object, even when they wrap the same native value.
	/// </summary>
	public class DocumentControl: ClControlItem, IDocumentControl
	{
		/// <summary>
		/// Raised from CustomControl's own OnRepaint event, not from Control.Paint. Subscribers of
		/// Paint further down and subscribers of OnPaint are therefore fed by two separate native
		/// sources.
		/// </summary>
		public event EventPaint OnPaint;
		/// <summary>
		/// Adds the given extended style bits (the transparent style) to those the native window
		/// is created with, and creates it again with them.
		/// </summary>
		public void SetControlStyle(DocumentControlStyles style)
		{
			internalObject.AddExtendedStyles((int) style);
		}
		/// <summary>
		/// Relays CustomControl's own key event. Handlers get the sender and the integer key code
		/// exactly as CustomControl passes them, with no conversion to a library key type.
		/// </summary>
		public event CustomControl.PreProcessKey OnKeyCodeRecieved;

		/// <summary>
		/// Lets code in the same assembly reach the wrapped control directly. Anything done to it
		/// bypasses the enum and value conversions this class performs.
		/// </summary>
		internal CustomControl NativeObject
		{
			get{ return internalObject; }
		}

		/// <summary>
		/// Assigned only in the two constructors and never replaced. Every forwarding member below
		/// dereferences it without a null check.
		/// </summary>
		private CustomControl internalObject;

		/// <summary>
		/// Creates a fresh native control, so this wrapper is the first and only subscriber to its
		/// events.
		/// </summary>
		public DocumentControl()
		{
			internalObject = new CustomControl();
			// Hands the same native control to the base ClControlItem through its Control
			// property. The base class and this wrapper therefore see one object.
			Control = internalObject;
			// Must run after internalObject is assigned, because InitEvents subscribes directly to
			// internalObject's events and would throw NullReferenceException on a null field.
			InitEvents();

			internalObject.OnKeyCodeRecieved += new GUIEngine.WorkBench.ControlContainer.CustomControl.PreProcessKey(internalObject_OnKeyCodeRecieved);
			internalObject.OnRepaint += new EventPaint(internalObject_OnRepaint);
		}

		/// <summary>
		/// Passes the sender and arguments through unchanged. The null test skips the call when no
		/// one has subscribed to OnPaint.
		/// </summary>
		private void internalObject_OnRepaint(object sender, IPaintEventArgs e)
		{
			if(OnPaint != null)
				OnPaint(sender, e);
		}

		/// <summary>
		/// Same relay pattern as internalObject_OnRepaint, for the integer key code.
		/// </summary>
		private void internalObject_OnKeyCodeRecieved(object sender, int KeyCode)
		{
			if(OnKeyCodeRecieved != null)
				OnKeyCodeRecieved(sender, KeyCode);
		}

		/// <summary>
		/// Wraps an existing CustomControl instead of making one. Handlers already attached to obj
		/// stay attached, and this wrapper's handlers are added beside them. Wrapping one control
		/// in two DocumentControl objects gives two independent sets of subscriptions. A null obj
		/// passes the base assignment but throws NullReferenceException inside InitEvents.
		/// </summary>
		public DocumentControl(CustomControl obj)
		{			
			internalObject = obj;
			Control = internalObject;
			InitEvents();

			internalObject.OnKeyCodeRecieved += new GUIEngine.WorkBench.ControlContainer.CustomControl.PreProcessKey(internalObject_OnKeyCodeRecieved);
			internalObject.OnRepaint += new EventPaint(internalObject_OnRepaint);
		}

		/// <summary>
		/// Reaches Control.SetStyle, which WinForms declares protected and so cannot be called from
		/// outside the control class. The library-level flag is first converted with
		/// EnumControlStyles.W2I_ControlStyles. The protected method is then found and invoked
		/// through reflection on the native object.
		/// </summary>
		public void SetStyle(ControlStyles flag, bool value)
		{
			System.Windows.Forms.ControlStyles iFlag = EnumControlStyles.W2I_ControlStyles(flag);
			// Calls GetType on internalObject itself, not the GetType declared below that hides
			// Object.GetType. Both give the native control's runtime type here.
			System.Type iType = internalObject.GetType();
			// Instance plus NonPublic also finds protected methods inherited from base classes,
			// which is where Control.SetStyle is declared. Public methods are not searched.
			System.Reflection.BindingFlags iMask = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;				
			System.Reflection.MethodInfo methodInfo = iType.GetMethod("SetStyle", iMask);
			// Arguments are boxed into an object array matching SetStyle's parameter order (flag,
			// then value). An exception thrown inside SetStyle reaches the caller wrapped in
			// TargetInvocationException.
			methodInfo.Invoke(internalObject, new object[]{iFlag, value});
		}

		public override void InitForPopulation(IPoint location, ISize size)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		/// <summary>
		/// Forwards to the native control's UpdateZOrder, which reorders the native window among
		/// its siblings to match its position in the parent's control collection.
		/// </summary>
		public void UpdateZOrder()
		{
			 internalObject.UpdateZOrder();
		}

		#region IDocumentControl Members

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
		/// The interface uses its own AutoSizeMode enum. Reads convert the native value with
		/// EnumAutoSizeMode.I2W_AutoSizeMode, and writes convert back with W2I_AutoSizeMode. The
		/// same I2W on read, W2I on write pairing is used by AutoValidate, BorderStyle,
		/// AutoScaleMode, Anchor, Dock, RightToLeft and BackgroundImageLayout.
		/// </summary>
		public AutoSizeMode AutoSizeMode
		{
			get
			{
				return EnumAutoSizeMode.I2W_AutoSizeMode(internalObject.AutoSizeMode) ;
			}
			set
			{
				internalObject.AutoSizeMode = EnumAutoSizeMode.W2I_AutoSizeMode(value);
			}
		}

		public AutoValidate AutoValidate
		{
			get
			{
				return EnumAutoValidate.I2W_AutoValidate(internalObject.AutoValidate);
			}
			set
			{
				internalObject.AutoValidate = EnumAutoValidate.W2I_AutoValidate(value);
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

		public string Text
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
		/// The getter wraps the native SizeF in a new ClSizeF. The setter unwraps a ClSizeF back to
		/// its native SizeF, so an ISizeF from any other implementation cannot be used here.
		/// </summary>
		public ISizeF AutoScaleDimensions
		{
			get
			{
				return new ClSizeF(internalObject.AutoScaleDimensions);
			}
			set
			{				
				ClSizeF iSizeF = value as ClSizeF;
				internalObject.AutoScaleDimensions = iSizeF.NativeObject;
			}
		}

		public AutoScaleMode AutoScaleMode
		{
			get
			{
				return EnumAutoScaleMode.I2W_AutoScaleMode(internalObject.AutoScaleMode);
			}
			set
			{
				internalObject.AutoScaleMode = EnumAutoScaleMode.W2I_AutoScaleMode(value);
			}
		}

		/// <summary>
		/// The getter wraps whatever the native ActiveControl is in a new ClControl. The setter
		/// takes the ClControl's NativeObject. If that object is not a WinForms Control, the inner
		/// 'as' produces null, and null is what is assigned.
		/// </summary>
		public IControl ActiveControl
		{
			get
			{
				 return new ClControl(internalObject.ActiveControl);
			}
			set
			{
				ClControl iControl = value as ClControl;
				internalObject.ActiveControl = iControl.NativeObject as System.Windows.Forms.Control;
			}
		}

		/// <summary>
		/// Read-only. It returns the native control's current scaling basis wrapped in a new
		/// ClSizeF, for comparison with AutoScaleDimensions.
		/// </summary>
		public ISizeF CurrentAutoScaleDimensions
		{
			get
			{
				return new ClSizeF(internalObject.CurrentAutoScaleDimensions);
			}
		}

		/// <summary>
		/// Wraps the native control's containing form in a new Document on every read.
		/// </summary>
		public IDocument ParentForm
		{
			get
			{
				return new Document(internalObject.ParentForm);
			}
		}

		public bool AutoScroll
		{
			get
			{
				return internalObject.AutoScroll;
			}
			set
			{
				internalObject.AutoScroll = value;
			}
		}

		public ISize AutoScrollMargin
		{
			get
			{
				return new ClSize(internalObject.AutoScrollMargin);
			}
			set
			{
				ClSize iAutoScrollMargin = value as ClSize;
				internalObject.AutoScrollMargin = iAutoScrollMargin.NativeObject;
			}
		}

		/// <summary>
		/// WinForms reports AutoScrollPosition as negative offsets but takes positive ones when
		/// set. For example, after scrolling 100 pixels down the getter yields (0,-100), and
		/// restoring that position needs a ClPoint of (0,100).
		/// </summary>
		public IPoint AutoScrollPosition
		{
			get
			{
				return new ClPoint(internalObject.AutoScrollPosition);
			}
			set
			{
				ClPoint iAutoScrollPosition = value as ClPoint;
				internalObject.AutoScrollPosition = iAutoScrollPosition.NativeObject;
			}
		}

		public ISize AutoScrollMinSize
		{
			get
			{
				return new ClSize(internalObject.AutoScrollMinSize);
			}
			set
			{
				ClSize iSize = value as ClSize; 
				internalObject.AutoScrollMinSize = iSize.NativeObject;
			}
		}

		/// <summary>
		/// Read-only. It wraps the native display rectangle, which for a scrolling control is
		/// offset by the current scroll position.
		/// </summary>
		public IRectangle DisplayRectangle
		{
			get
			{
				return new ClRectangle(internalObject.DisplayRectangle);
			}
		}

		/// <summary>
		/// Wraps the native HScrollProperties in a new ClHScrollProperties, so changes made through
		/// the wrapper act on the native object it was built from. VerticalScroll below does the
		/// same.
		/// </summary>
		public IHScrollProperties HorizontalScroll
		{
			get
			{
				return new ClHScrollProperties(internalObject.HorizontalScroll);
			}
		}

		public IVScrollProperties VerticalScroll
		{
			get
			{
				return new ClVScrollProperties(internalObject.VerticalScroll);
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
		/// Same unwrap rule as the other ClPoint setters. Only a ClPoint is accepted.
		/// </summary>
		public IPoint AutoScrollOffset
		{
			get
			{
				return new ClPoint(internalObject.AutoScrollOffset);
			}
			set
			{
				ClPoint iAutoScrollOffset = value as ClPoint;
				internalObject.AutoScrollOffset = iAutoScrollOffset.NativeObject;
			}				
		}

		/// <summary>
		/// Color is System.Drawing.Color on both sides, so no conversion step is needed, unlike the
		/// enum-typed properties.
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
		/// The getter wraps the native Image in a new ClImage, even when no background image is
		/// set. The setter unwraps a ClImage.
		/// </summary>
		public IImage BackgroundImage
		{
			get
			{
				return new ClImage(internalObject.BackgroundImage);
			}
			set
			{
				ClImage iImage = value as ClImage;
				internalObject.BackgroundImage = iImage.NativeObject; 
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
		/// Read-only and computed by WinForms as Top plus Height. For example, Top 10 and Height 50
		/// give Bottom 60. Right works the same way with Left and Width.
		/// </summary>
		public int Bottom
		{
			get
			{
				return internalObject.Bottom;
			}
		}

		/// <summary>
		/// Setting Bounds moves and resizes in one step, which can raise both LocationChanged and
		/// SizeChanged through the handlers wired in InitEvents.
		/// </summary>
		public IRectangle Bounds
		{
			get
			{
				return new ClRectangle(internalObject.Bounds);
			}
			set
			{
				ClRectangle iBounds = value as ClRectangle;
				internalObject.Bounds = iBounds.NativeObject; 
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
		/// Read-only client area in client coordinates. Its origin is always (0,0), and it excludes
		/// borders and scroll bars.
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
				ClSize iClientSize = value as ClSize;
				internalObject.ClientSize = iClientSize.NativeObject;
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
		/// A new ClControlCollection over the same native collection on each read. Children added
		/// through any of these wrappers end up in the one native collection.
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
		/// The setter accepts only a ClCursor, whose NativeObject becomes the native Cursor.
		/// </summary>
		public ICursor Cursor
		{
			get
			{
				return new ClCursor(internalObject.Cursor);
			}
			set
			{
				ClCursor iCursor = value as ClCursor;
				internalObject.Cursor = iCursor.NativeObject;
			}		
		}

		public IControlBindingsCollection DataBindings
		{
			get
			{
				return new ClControlBindingsCollection(internalObject.DataBindings);
			}
		}

		public bool IsDisposed
		{
			get
			{
				return internalObject.IsDisposed;
			}
		}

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

		public IFont Font
		{
			get
			{
				return new ClFont(internalObject.Font);
			}
			set
			{
				ClFont iFont = value as ClFont;
				internalObject.Font = iFont.NativeObject;
			}		
		}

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
		/// Reading Handle in WinForms creates the native window if it does not exist yet. Check
		/// IsHandleCreated first when that side effect is unwanted.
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
		/// True when the caller is on a thread other than the one that created the native handle.
		/// In that case Invoke or BeginInvoke below must be used to touch the control.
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
		/// Overrides the base ClControlItem member, so code holding the base type also reads and
		/// writes the native control's location.
		/// </summary>
		public override IPoint Location
		{
			get
			{
				return new ClPoint(internalObject.Location);
			}
			set
			{
				ClPoint iLocation = value as ClPoint;
				internalObject.Location = iLocation.NativeObject;
			}
		}

		public ISize MaximumSize
		{
			get
			{
				return new ClSize(internalObject.MaximumSize);
			}
			set
			{
				ClSize iSize = value as ClSize;
				internalObject.MaximumSize = iSize.NativeObject;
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
				ClSize iSize = value as ClSize;
				internalObject.MinimumSize = iSize.NativeObject;
			}		
		}

		/// <summary>
		/// Overrides the base member and forwards to the native Name. Size and Visible below follow
		/// the same override pattern.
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
		/// The getter wraps the native parent in a new ClControl on every read. SendToBack and
		/// BringToFront below use this getter to reach the parent's control collection.
		/// </summary>
		public IControl Parent
		{
			get
			{
				return new ClControl(internalObject.Parent);
			}
			set
			{
				ClControl iParent = value as ClControl;
				internalObject.Parent = iParent.NativeObject as System.Windows.Forms.Control;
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
				ClRegion iRegion = value as ClRegion;
				internalObject.Region = iRegion.NativeObject;
			}		
		}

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
		/// Only a ClSize is accepted. A Size from another ISize implementation turns into null in
		/// the cast below.
		/// </summary>
		public override ISize Size
		{
			get
			{
				return new ClSize(internalObject.Size);
			}
			set
			{
				ClSize iSize = value as ClSize;
				internalObject.Size = iSize.NativeObject;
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
		/// Read-only size the native layout engine would choose with no constraint.
		/// </summary>
		public ISize PreferredSize
		{
			get
			{
				return new ClSize(internalObject.PreferredSize);
			}
		}

		/// <summary>
		/// Runs validation on the native control's children and returns the native result
		/// unchanged.
		/// </summary>
		public bool ValidateChildren()
		{
			bool iRes = internalObject.ValidateChildren();
			return iRes;
		}

		public void PerformAutoScale()
		{
			internalObject.PerformAutoScale();
		}

		public bool Validate()
		{
			bool iRes = internalObject.Validate();
			return iRes;
		}

		/// <summary>
		/// When checkAutoValidate is true, WinForms first consults the AutoValidate setting before
		/// validating the focused control.
		/// </summary>
		public bool Validate(bool checkAutoValidate)
		{
			bool iRes = internalObject.Validate(checkAutoValidate);
			return iRes;
		}

		/// <summary>
		/// The target must be a ClControl whose NativeObject is a WinForms Control. The native
		/// control then scrolls so that control is visible.
		/// </summary>
		public void ScrollControlIntoView(IControl activeControl)
		{
			ClControl iActiveControl = activeControl as ClControl;
			internalObject.ScrollControlIntoView(iActiveControl.NativeObject as System.Windows.Forms.Control);
		}

		/// <summary>
		/// Plain integers, so no wrapper is involved. The values go straight to the native margin
		/// used when scrolling children into view.
		/// </summary>
		public void SetAutoScrollMargin(int x, int y)
		{
			internalObject.SetAutoScrollMargin(x, y);
		}

		public void ResetImeMode()
		{
			internalObject.ResetImeMode();
		}

		/// <summary>
		/// Converts a screen point to client coordinates. For example, with the client origin at
		/// screen (200,100), screen point (250,130) becomes (50,30).
		/// </summary>
		public IPoint PointToClient(IPoint p)
		{
			ClPoint iPoint = p as ClPoint;
			return new ClPoint(internalObject.PointToClient(iPoint.NativeObject));
		}

		public object AccessibilityObject
		{
			get
			{
				return internalObject.AccessibilityObject;
			}
		}

		public string AccessibleDefaultActionDescription
		{
			get
			{
				return internalObject.AccessibleDefaultActionDescription;
			}
			set
			{
				internalObject.AccessibleDefaultActionDescription = value;
			}		
		}

		public string AccessibleDescription
		{
			get
			{
				return internalObject.AccessibleDescription;
			}
			set
			{
				internalObject.AccessibleDescription = value;
			}		
		}

		public string AccessibleName
		{
			get
			{
				return internalObject.AccessibleName;
			}
			set
			{
				internalObject.AccessibleName = value;
			}		
		}

		/// <summary>
		/// Typed as object here so the interface needs no WinForms enum. The getter returns the
		/// boxed native AccessibleRole.
		/// </summary>
		public object AccessibleRole
		{
			get
			{
				return internalObject.AccessibleRole;
			}
			set
			{
				// Unboxing. A null value throws NullReferenceException, and a boxed value of an
				// unrelated type throws InvalidCastException.
				internalObject.AccessibleRole = (System.Windows.Forms.AccessibleRole) value;
			}		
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

		public void Refresh()
		{
			internalObject.Refresh();
		}

		public void ResetText()
		{
			internalObject.ResetText();
		}

		/// <summary>
		/// Pairs with SuspendLayout below. The parameterless form lets WinForms apply any pending
		/// layout when the suspend count returns to zero.
		/// </summary>
		public void ResumeLayout()
		{
			internalObject.ResumeLayout();
		}

		public void ResumeLayout(bool performLayout)
		{
			internalObject.ResumeLayout(performLayout);
		}

		public void SetBounds(int x, int y, int width, int height)
		{
			internalObject.SetBounds(x, y, width, height);
		}

		/// <summary>
		/// Calls nest. Layout stays suspended until ResumeLayout has been called as many times as
		/// SuspendLayout.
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
		/// The affected control must be a ClControl. The property name string is passed through
		/// unchanged to the native layout pass.
		/// </summary>
		public void PerformLayout(IControl affectedControl, string affectedProperty)
		{
			ClControl iAffectedControl = affectedControl as ClControl;
			internalObject.PerformLayout(iAffectedControl.NativeObject as System.Windows.Forms.Control, affectedProperty);
		}

		/// <summary>
		/// The reverse of PointToClient. For example, client (50,30) with the client origin at
		/// screen (200,100) becomes screen (250,130).
		/// </summary>
		public IPoint PointToScreen(IPoint p)
		{
			ClPoint iPoint = p as ClPoint;
			return new ClPoint(internalObject.PointToScreen(iPoint.NativeObject));
		}

		/// <summary>
		/// Converts the whole rectangle by shifting its location. Width and height are unchanged.
		/// </summary>
		public IRectangle RectangleToClient(IRectangle r)
		{
			ClRectangle iRectangle = r as ClRectangle;
			return new ClRectangle(internalObject.RectangleToClient(iRectangle.NativeObject));
		}

		public IRectangle RectangleToScreen(IRectangle r)
		{
			ClRectangle iRectangle = r as ClRectangle;
			return new ClRectangle(internalObject.RectangleToScreen(iRectangle.NativeObject));
		}

		/// <summary>
		/// Applies one factor to both axes. For example, ratio 1.5 on a 100 by 40 control gives 150
		/// by 60, with children scaled by WinForms as well.
		/// </summary>
		public void Scale(float ratio)
		{
			internalObject.Scale(new SizeF(ratio, ratio));
		}

		/// <summary>
		/// Separate factors per axis. For example, dx 2 and dy 1 on 100 by 40 gives 200 by 40.
		/// </summary>
		public void Scale(float dx, float dy)
		{
			internalObject.Scale(new SizeF(dx, dy));
		}

		/// <summary>
		/// Same as the overloads above, but the factor arrives as a ClSizeF and is unwrapped to its
		/// native SizeF.
		/// </summary>
		public void Scale(ISizeF factor)
		{
			ClSizeF iFactor = factor as ClSizeF;
			internalObject.Scale(iFactor.NativeObject);
		}

		public void Select()
		{
			internalObject.Select();
		}

		/// <summary>
		/// Returns the native result, which is true when a control was selected. The starting
		/// control must be a ClControl wrapping a WinForms Control.
		/// </summary>
		public bool SelectNextControl(IControl ctl, bool forward, bool tabStopOnly, bool nested, bool wrap)
		{
			ClControl iControl = ctl as ClControl;
			return internalObject.SelectNextControl(iControl.NativeObject as System.Windows.Forms.Control, forward, tabStopOnly, nested, wrap);
		}

		/// <summary>
		/// Moves the native control to the back of its parent's z-order. When there is a native
		/// parent, the parent's wrapped control collection is first asked to send back the object
		/// passed in. Inside this method the parameter named Parent hides the Parent property, so
		/// only this.Parent reaches the property.
		/// </summary>
		public void SendToBack(object Parent)
		{
			// Checked on the native control because this.Parent always builds a ClControl wrapper
			// and cannot be compared with null meaningfully.
			if(internalObject.Parent != null)
				this.Parent.Controls.SendToBack(Parent); 
			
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
		/// Queues the delegate for the thread that owns the native handle and returns without
		/// waiting. Pair it with EndInvoke to get the result.
		/// </summary>
		public IAsyncResult BeginInvoke(Delegate method, object[] args)
		{
			return internalObject.BeginInvoke(method, args);
		}

		public bool Contains(IControl ctl)
		{
			ClControl iControl = ctl as ClControl;
			return internalObject.Contains(iControl.NativeObject as System.Windows.Forms.Control);
		}

		/// <summary>
		/// Each call creates a new Graphics from the native control, which WinForms expects to be
		/// disposed after use. Here it is handed to a new Surface.
		/// </summary>
		public ISurface CreateGraphics()
		{
			return new Surface(internalObject.CreateGraphics());
		}

		/// <summary>
		/// Blocks until the BeginInvoke call identified by asyncResult finishes, then returns that
		/// delegate's result.
		/// </summary>
		public object EndInvoke(IAsyncResult asyncResult)
		{
			return internalObject.EndInvoke(asyncResult);
		}

		/// <summary>
		/// Overrides the base member and returns the native result, which is false when the native
		/// control could not take focus.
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

		public object Invoke(Delegate method, object[] args)
		{
			return internalObject.Invoke(method, args);
		}

		public IAsyncResult BeginInvoke(Delegate method)
		{
			return internalObject.BeginInvoke(method);
		}

		/// <summary>
		/// Mirror of SendToBack. The parent's wrapped collection is asked to bring obj to the
		/// front, then the native control is brought to the front of its siblings.
		/// </summary>
		public void BringToFront(object obj)
		{
			if (internalObject.Parent != null)
			{
				this.Parent.Controls.BringToFront(obj); 

			}
			
			internalObject.BringToFront();
		}

		public void CreateControl()
		{
			internalObject.CreateControl();
		}

		/// <summary>
		/// allowedEffects is converted to the native enum with W2I_EnumDragDropEffects, the native
		/// DoDragDrop runs, and the resulting effect is converted back with I2W_DragDropEffects. In
		/// WinForms this call returns only when the drag operation ends.
		/// </summary>
		public DragDropEffects DoDragDrop(object data, DragDropEffects allowedEffects)
		{
			return EnumDragDropEffects.I2W_DragDropEffects(internalObject.DoDragDrop(data, EnumDragDropEffects.W2I_EnumDragDropEffects(allowedEffects)));
		}

		/// <summary>
		/// Both arguments must be the Cl classes. The native control renders into the bitmap within
		/// the target bounds.
		/// </summary>
		public void DrawToBitmap(IBitmap bitmap, IRectangle targetBounds)
		{
			ClBitmap iBitmap = bitmap as ClBitmap;
			ClRectangle iRectangle = targetBounds as ClRectangle;
			internalObject.DrawToBitmap(iBitmap.NativeObject, iRectangle.NativeObject);
		}

		/// <summary>
		/// Like ParentForm, this wraps the native FindForm result in a new Document on each call.
		/// </summary>
		public IDocument FindForm()
		{
			return new Document(internalObject.FindForm());
		}

		/// <summary>
		/// The skip flags are converted with W2I_GetChildAtPointSkip. The point is in client
		/// coordinates, and the native child found is wrapped in a new ClControl.
		/// </summary>
		public IControl GetChildAtPoint(IPoint pt, GetChildAtPointSkip skipValue)
		{
			ClPoint iPoint = pt as ClPoint;
			return new ClControl(internalObject.GetChildAtPoint(iPoint.NativeObject, EnumGetChildAtPointSkip.W2I_GetChildAtPointSkip(skipValue)));
		}

		public IControl GetChildAtPoint(IPoint pt)
		{
			ClPoint iPoint = pt as ClPoint;
			return new ClControl(internalObject.GetChildAtPoint(iPoint.NativeObject));
		}

		public IControl GetNextControl(IControl ctl, bool forward)
		{
			ClControl iControl = ctl as ClControl;
			return new ClControl(internalObject.GetNextControl(iControl.NativeObject as System.Windows.Forms.Control, forward));
		}

		public void Hide()
		{
			 internalObject.Hide();
		}

		/// <summary>
		/// Marks only the region as needing repaint. The rectangle overloads further down do the
		/// same with a ClRectangle.
		/// </summary>
		public void Invalidate(IRegion region)
		{
			 ClRegion iRegion = region as ClRegion;
			 internalObject.Invalidate(iRegion.NativeObject);
		}

		public void Invalidate(IRegion region, bool invalidateChildren)
		{
			ClRegion iRegion = region as ClRegion;
			internalObject.Invalidate(iRegion.NativeObject, invalidateChildren);
		}

		public void Invalidate(IRectangle rc)
		{
			ClRectangle iRectangle = rc as ClRectangle;
			internalObject.Invalidate(iRectangle.NativeObject);
		}

		public void Invalidate(IRectangle rc, bool invalidateChildren)
		{
			ClRectangle iRectangle = rc as ClRectangle;
			internalObject.Invalidate(iRectangle.NativeObject, invalidateChildren);
		}

		/// <summary>
		/// Runs the delegate on the thread that owns the native handle and waits for it to finish
		/// before returning its result.
		/// </summary>
		public object Invoke(Delegate method)
		{
			return internalObject.Invoke(method); 
		}

		/// <summary>
		/// The proposed size must be a ClSize. The native preferred size is wrapped in a new
		/// ClSize.
		/// </summary>
		public ISize GetPreferredSize(ISize proposedSize)
		{
			ClSize iSize = proposedSize as ClSize;
			return new ClSize(internalObject.GetPreferredSize(iSize.NativeObject));
		}

		public void ResetBindings()
		{
			internalObject.ResetBindings();
		}

		/// <summary>
		/// Disposes the native control, which raises the native Disposed event. That event comes
		/// back to subscribers through WE_Disposed.
		/// </summary>
		public void Dispose()
		{
			 internalObject.Dispose();
		}

		/// <summary>
		/// Declared with 'new', so it hides Object.ToString only when called through a
		/// DocumentControl-typed reference. Through object or an interface, the base implementation
		/// runs instead. The same applies to GetType, Equals and GetHashCode below.
		/// </summary>
		public new string ToString()
		{
			return internalObject.ToString();
		}

		/// <summary>
		/// Returns the native control's runtime type, not DocumentControl.
		/// </summary>
		public new Type GetType()
		{
			return internalObject.GetType();
		}

		/// <summary>
		/// obj is compared against the native control, not against this wrapper.
		/// </summary>
		public new bool Equals(object obj)
		{
			return internalObject.Equals(obj);
		}

		/// <summary>
		/// Returns the native control's hash code, so it matches the native control and not other
		/// wrappers around it.
		/// </summary>
		public new int GetHashCode()
		{
			return internalObject.GetHashCode();
		}

		#endregion

		#region IDocumentControl Events
		/// <summary>
		/// Delegate types declared inside this class for the two events whose add and remove
		/// accessors use the compare-exchange loops below.
		/// </summary>
		public delegate void EventCausesValidationChanged(object sender, EventArgs e);
		public delegate void EventContextMenuStripChanged(object sender, EventArgs e);
		#endregion

		#region IControl Events


		/// <summary>
		/// Each re-exposed event keeps its subscribers in one private delegate field like this one.
		/// The public event's add and remove accessors combine into or remove from that field, and
		/// the matching WE_ handler raises it.
		/// </summary>
		private EventAutoSizeChanged WE_EvntAutoSizeChanged;
		public event EventAutoSizeChanged AutoSizeChanged
		{
			add
			{
				WE_EvntAutoSizeChanged += value;
			}
			remove
			{
				WE_EvntAutoSizeChanged -= value;
			}		
		}
		/// <summary>
		/// Subscribed to the native AutoSizeChanged in InitEvents. It forwards the native sender
		/// and EventArgs only when at least one subscriber exists.
		/// </summary>
		private void WE_AutoSizeChanged(object sender, System.EventArgs e)
		{
			if (WE_EvntAutoSizeChanged != null)
				WE_EvntAutoSizeChanged(sender, e);
		}


		private EventAutoValidateChanged WE_EvntAutoValidateChanged;
		public event EventAutoValidateChanged AutoValidateChanged
		{
			add
			{
				WE_EvntAutoValidateChanged += value;
			}
			remove
			{
				WE_EvntAutoValidateChanged -= value;
			}		
		}
		private void WE_AutoValidateChanged(object sender, System.EventArgs e)
		{
			if (WE_EvntAutoValidateChanged != null)
				WE_EvntAutoValidateChanged(sender, e);
		}


		private EventLoad WE_EvntLoad;
		public event EventLoad Load
		{
			add
			{
				WE_EvntLoad += value;
			}
			remove
			{
				WE_EvntLoad -= value;
			}		
		}
		private void WE_Load(object sender, System.EventArgs e)
		{
			if (WE_EvntLoad != null)
				WE_EvntLoad(sender, e);
		}


		private EventTextChanged WE_EvntTextChanged;
		public event EventTextChanged TextChanged
		{
			add
			{
				WE_EvntTextChanged += value;
			}
			remove
			{
				WE_EvntTextChanged -= value;
			}		
		}
		private void WE_TextChanged(object sender, System.EventArgs e)
		{
			if (WE_EvntTextChanged != null)
				WE_EvntTextChanged(sender, e);
		}


		private EventScroll WE_EvntScroll;
		public event EventScroll Scroll
		{
			add
			{
				WE_EvntScroll += value;
			}
			remove
			{
				WE_EvntScroll -= value;
			}		
		}
		/// <summary>
		/// Native ScrollEventArgs are wrapped in a ClScrollEventArgs before subscribers are called.
		/// The wrapper is built only when someone is subscribed.
		/// </summary>
		private void WE_Scroll(object sender, ScrollEventArgs e)
		{
			if (WE_EvntScroll != null)
			{
				ClScrollEventArgs iScrollEventArgs = new ClScrollEventArgs(e);
				WE_EvntScroll(sender, iScrollEventArgs);
				e = iScrollEventArgs.BaseEvent as ScrollEventArgs;
			}
		}


		private EventBackColorChanged WE_EvntBackColorChanged;
		public event EventBackColorChanged BackColorChanged
		{
			add
			{
				WE_EvntBackColorChanged += value;
			}
			remove
			{
				WE_EvntBackColorChanged -= value;
			}		
		}
		private void WE_BackColorChanged(object sender, System.EventArgs e)
		{
			if (WE_EvntBackColorChanged != null)
				WE_EvntBackColorChanged(sender, e);
		}


		private EventBackgroundImageChanged WE_EvntBackgroundImageChanged;
		public event EventBackgroundImageChanged BackgroundImageChanged
		{
			add
			{
				WE_EvntBackgroundImageChanged += value;
			}
			remove
			{
				WE_EvntBackgroundImageChanged -= value;
			}		
		}
		private void WE_BackgroundImageChanged(object sender, System.EventArgs e)
		{
			if (WE_EvntBackgroundImageChanged != null)
				WE_EvntBackgroundImageChanged(sender, e);
		}


		private EventBackgroundImageLayoutChanged WE_EvntBackgroundImageLayoutChanged;
		public event EventBackgroundImageLayoutChanged BackgroundImageLayoutChanged
		{
			add
			{
				WE_EvntBackgroundImageLayoutChanged += value;
			}
			remove
			{
				WE_EvntBackgroundImageLayoutChanged -= value;
			}		
		}
		private void WE_BackgroundImageLayoutChanged(object sender, System.EventArgs e)
		{
			if (WE_EvntBackgroundImageLayoutChanged != null)
				WE_EvntBackgroundImageLayoutChanged(sender, e);
		}


		private EventBindingContextChanged WE_EvntBindingContextChanged;
		public event EventBindingContextChanged BindingContextChanged
		{
			add
			{
				WE_EvntBindingContextChanged += value;
			}
			remove
			{
				WE_EvntBindingContextChanged -= value;
			}		
		}
		private void WE_BindingContextChanged(object sender, System.EventArgs e)
		{
			if (WE_EvntBindingContextChanged != null)
				WE_EvntBindingContextChanged(sender, e);
		}


		/// <summary>
		/// Unlike the other events here, add and remove run a lock-free compare-exchange loop, so
		/// concurrent subscriptions from different threads cannot overwrite each other's changes to
		/// the field.
		/// </summary>
		private EventCausesValidationChanged WE_EvntCausesValidationChanged;
		public event EventCausesValidationChanged CausesValidationChanged
		{
			add
			{
				EventCausesValidationChanged iDel = WE_EvntCausesValidationChanged;
				EventCausesValidationChanged iOldDel;
				
				// Example: two threads read the same current delegate, and each builds a combined
				// delegate from it. Only the first CompareExchange succeeds. The second sees that
				// the field no longer matches its snapshot, loops, and combines onto the updated
				// value, so both handlers end up in the list.
				do
				{
					iOldDel = iDel;
					EventCausesValidationChanged iNewDel = (EventCausesValidationChanged) System.Delegate.Combine(iOldDel, value); 
					// CompareExchange stores the new delegate only if the field still holds
					// iOldDel, and always returns the value it found. When that value differs from
					// iOldDel, another thread changed the field, and the loop retries.
					iDel = System.Threading.Interlocked.CompareExchange(ref WE_EvntCausesValidationChanged, iNewDel, iOldDel);
				} 
				while (iDel != iOldDel);
			}
			remove
			{
				EventCausesValidationChanged iDel = WE_EvntCausesValidationChanged;
				EventCausesValidationChanged iOldDel;
				
				do
				{
					iOldDel = iDel;
					// Delegate.Remove drops the last occurrence of value from the list. If value
					// is not in it, the list comes back unchanged and is stored again.
					EventCausesValidationChanged iNewDel = (EventCausesValidationChanged) System.Delegate.Remove(iOldDel, value); 
					iDel = System.Threading.Interlocked.CompareExchange(ref WE_EvntCausesValidationChanged, iNewDel, iOldDel);
				} 
				while (iDel != iOldDel);
			}		
		}
		private void WE_CausesValidationChanged(object sender, System.EventArgs e)
		{
			if (WE_EvntCausesValidationChanged != null)
				WE_EvntCausesValidationChanged(sender, e);
		}


		private EventClientSizeChanged WE_EvntClientSizeChanged;
		public event EventClientSizeChanged ClientSizeChanged
		{
			add
			{
				WE_EvntClientSizeChanged += value;
			}
			remove
			{
				WE_EvntClientSizeChanged -= value;
			}		
		}
		private void WE_ClientSizeChanged(object sender, System.EventArgs e)
		{
			if (WE_EvntClientSizeChanged != null)
				WE_EvntClientSizeChanged(sender, e);
		}


		private EventContextMenuChanged WE_EvntContextMenuChanged;
		public event EventContextMenuChanged ContextMenuChanged
		{
			add
			{
				WE_EvntContextMenuChanged += value;
			}
			remove
			{
				WE_EvntContextMenuChanged -= value;
			}		
		}
		private void WE_ContextMenuChanged(object sender, System.EventArgs e)
		{
			if (WE_EvntContextMenuChanged != null)
				WE_EvntContextMenuChanged(sender, e);
		}


		/// <summary>
		/// Same lock-free add and remove scheme as CausesValidationChanged, on its own field.
		/// </summary>
		private EventContextMenuStripChanged WE_EvntContextMenuStripChanged;
		public event EventContextMenuStripChanged ContextMenuStripChanged
		{
			add
			{
				EventContextMenuStripChanged iDel = WE_EvntContextMenuStripChanged;
				EventContextMenuStripChanged iOldDel;
				
				do
				{
					iOldDel = iDel;
					EventContextMenuStripChanged iNewDel = (EventContextMenuStripChanged) System.Delegate.Combine(iOldDel, value); 
					iDel = System.Threading.Interlocked.CompareExchange(ref WE_EvntContextMenuStripChanged, iNewDel, iOldDel);
				} 
				while (iDel != iOldDel);
			}
			remove
			{
				EventContextMenuStripChanged iDel = WE_EvntContextMenuStripChanged;
				EventContextMenuStripChanged iOldDel;
				
				do
				{
					iOldDel = iDel;
					EventContextMenuStripChanged iNewDel = (EventContextMenuStripChanged) System.Delegate.Remove(iOldDel, value); 
					iDel = System.Threading.Interlocked.CompareExchange(ref WE_EvntContextMenuStripChanged, iNewDel, iOldDel);
				} 
				while (iDel != iOldDel);
			}		
		}
		private void WE_ContextMenuStripChanged(object sender, System.EventArgs e)
		{
			if (WE_EvntContextMenuStripChanged != null)
				WE_EvntContextMenuStripChanged(sender, e);
		}


		private EventCursorChanged WE_EvntCursorChanged;
		public event EventCursorChanged CursorChanged
		{
			add
			{
				WE_EvntCursorChanged += value;
			}
			remove
			{
				WE_EvntCursorChanged -= value;
			}		
		}
		private void WE_CursorChanged(object sender, System.EventArgs e)
		{
			if (WE_EvntCursorChanged != null)
				WE_EvntCursorChanged(sender, e);
		}


		private EventDockChanged WE_EvntDockChanged;
		public event EventDockChanged DockChanged
		{
			add
			{
				WE_EvntDockChanged += value;
			}
			remove
			{
				WE_EvntDockChanged -= value;
			}		
		}
		private void WE_DockChanged(object sender, System.EventArgs e)
		{
			if (WE_EvntDockChanged != null)
				WE_EvntDockChanged(sender, e);
		}


		private EventEnabledChanged WE_EvntEnabledChanged;
		public event EventEnabledChanged EnabledChanged
		{
			add
			{
				WE_EvntEnabledChanged += value;
			}
			remove
			{
				WE_EvntEnabledChanged -= value;
			}		
		}
		private void WE_EnabledChanged(object sender, System.EventArgs e)
		{
			if (WE_EvntEnabledChanged != null)
				WE_EvntEnabledChanged(sender, e);
		}


		private EventFontChanged WE_EvntFontChanged;
		public event EventFontChanged FontChanged
		{
			add
			{
				WE_EvntFontChanged += value;
			}
			remove
			{
				WE_EvntFontChanged -= value;
			}		
		}
		private void WE_FontChanged(object sender, System.EventArgs e)
		{
			if (WE_EvntFontChanged != null)
				WE_EvntFontChanged(sender, e);
		}


		private EventForeColorChanged WE_EvntForeColorChanged;
		public event EventForeColorChanged ForeColorChanged
		{
			add
			{
				WE_EvntForeColorChanged += value;
			}
			remove
			{
				WE_EvntForeColorChanged -= value;
			}		
		}
		private void WE_ForeColorChanged(object sender, System.EventArgs e)
		{
			if (WE_EvntForeColorChanged != null)
				WE_EvntForeColorChanged(sender, e);
		}


		private EventLocationChanged WE_EvntLocationChanged;
		public event EventLocationChanged LocationChanged
		{
			add
			{
				WE_EvntLocationChanged += value;
			}
			remove
			{
				WE_EvntLocationChanged -= value;
			}		
		}
		private void WE_LocationChanged(object sender, System.EventArgs e)
		{
			if (WE_EvntLocationChanged != null)
				WE_EvntLocationChanged(sender, e);
		}


		private EventMarginChanged WE_EvntMarginChanged;
		public event EventMarginChanged MarginChanged
		{
			add
			{
				WE_EvntMarginChanged += value;
			}
			remove
			{
				WE_EvntMarginChanged -= value;
			}		
		}
		private void WE_MarginChanged(object sender, System.EventArgs e)
		{
			if (WE_EvntMarginChanged != null)
				WE_EvntMarginChanged(sender, e);
		}


		private EventRegionChanged WE_EvntRegionChanged;
		public event EventRegionChanged RegionChanged
		{
			add
			{
				WE_EvntRegionChanged += value;
			}
			remove
			{
				WE_EvntRegionChanged -= value;
			}		
		}
		private void WE_RegionChanged(object sender, System.EventArgs e)
		{
			if (WE_EvntRegionChanged != null)
				WE_EvntRegionChanged(sender, e);
		}


		private EventRightToLeftChanged WE_EvntRightToLeftChanged;
		public event EventRightToLeftChanged RightToLeftChanged
		{
			add
			{
				WE_EvntRightToLeftChanged += value;
			}
			remove
			{
				WE_EvntRightToLeftChanged -= value;
			}		
		}
		private void WE_RightToLeftChanged(object sender, System.EventArgs e)
		{
			if (WE_EvntRightToLeftChanged != null)
				WE_EvntRightToLeftChanged(sender, e);
		}


		private EventSizeChanged WE_EvntSizeChanged;
		public event EventSizeChanged SizeChanged
		{
			add
			{
				WE_EvntSizeChanged += value;
			}
			remove
			{
				WE_EvntSizeChanged -= value;
			}		
		}
		private void WE_SizeChanged(object sender, System.EventArgs e)
		{
			if (WE_EvntSizeChanged != null)
				WE_EvntSizeChanged(sender, e);
		}


		private EventTabIndexChanged WE_EvntTabIndexChanged;
		public event EventTabIndexChanged TabIndexChanged
		{
			add
			{
				WE_EvntTabIndexChanged += value;
			}
			remove
			{
				WE_EvntTabIndexChanged -= value;
			}		
		}
		private void WE_TabIndexChanged(object sender, System.EventArgs e)
		{
			if (WE_EvntTabIndexChanged != null)
				WE_EvntTabIndexChanged(sender, e);
		}


		private EventTabStopChanged WE_EvntTabStopChanged;
		public event EventTabStopChanged TabStopChanged
		{
			add
			{
				WE_EvntTabStopChanged += value;
			}
			remove
			{
				WE_EvntTabStopChanged -= value;
			}		
		}
		private void WE_TabStopChanged(object sender, System.EventArgs e)
		{
			if (WE_EvntTabStopChanged != null)
				WE_EvntTabStopChanged(sender, e);
		}


		private EventVisibleChanged WE_EvntVisibleChanged;
		public event EventVisibleChanged VisibleChanged
		{
			add
			{
				WE_EvntVisibleChanged += value;
			}
			remove
			{
				WE_EvntVisibleChanged -= value;
			}		
		}
		private void WE_VisibleChanged(object sender, System.EventArgs e)
		{
			if (WE_EvntVisibleChanged != null)
				WE_EvntVisibleChanged(sender, e);
		}


		private EventClick WE_EvntClick;
		public event EventClick Click
		{
			add
			{
				WE_EvntClick += value;
			}
			remove
			{
				WE_EvntClick -= value;
			}		
		}
		private void WE_Click(object sender, System.EventArgs e)
		{
			if (WE_EvntClick != null)
				WE_EvntClick(sender, e);
		}


		private EventControlAdded WE_EvntControlAdded;
		public event EventControlAdded ControlAdded
		{
			add
			{
				WE_EvntControlAdded += value;
			}
			remove
			{
				WE_EvntControlAdded -= value;
			}		
		}
		/// <summary>
		/// The fully qualified WinForms name is needed because, inside this namespace, the bare
		/// name ControlEventArgs resolves to the GUIEngine.WorkBench.ControlEventArgs namespace.
		/// The native args are passed without a wrapper.
		/// </summary>
		private void WE_ControlAdded(object sender, System.Windows.Forms.ControlEventArgs e)
		{
			if (WE_EvntControlAdded != null)
				WE_EvntControlAdded(sender, e);
		}


		private EventDragDrop WE_EvntDragDrop;
		public event EventDragDrop DragDrop
		{
			add
			{
				WE_EvntDragDrop += value;
			}
			remove
			{
				WE_EvntDragDrop -= value;
			}		
		}
		/// <summary>
		/// The native DragEventArgs are passed directly, so a subscriber setting e.Effect changes
		/// the object WinForms reads after the handler returns. DragEnter and DragOver follow the
		/// same pattern.
		/// </summary>
		private void WE_DragDrop(object sender, DragEventArgs e)
		{
			if (WE_EvntDragDrop != null)
				WE_EvntDragDrop(sender, e);
		}


		private EventDragEnter WE_EvntDragEnter;
		public event EventDragEnter DragEnter
		{
			add
			{
				WE_EvntDragEnter += value;
			}
			remove
			{
				WE_EvntDragEnter -= value;
			}		
		}
		private void WE_DragEnter(object sender, DragEventArgs e)
		{
			if (WE_EvntDragEnter != null)
				WE_EvntDragEnter(sender, e);
		}


		private EventDragOver WE_EvntDragOver;
		public event EventDragOver DragOver
		{
			add
			{
				WE_EvntDragOver += value;
			}
			remove
			{
				WE_EvntDragOver -= value;
			}		
		}
		private void WE_DragOver(object sender, DragEventArgs e)
		{
			if (WE_EvntDragOver != null)
				WE_EvntDragOver(sender, e);
		}


		private EventDragLeave WE_EvntDragLeave;
		public event EventDragLeave DragLeave
		{
			add
			{
				WE_EvntDragLeave += value;
			}
			remove
			{
				WE_EvntDragLeave -= value;
			}		
		}
		private void WE_DragLeave(object sender, System.EventArgs e)
		{
			if (WE_EvntDragLeave != null)
				WE_EvntDragLeave(sender, e);
		}


		private EventPaint WE_EvntPaint;
		public event EventPaint Paint
		{
			add
			{
				WE_EvntPaint += value;
			}
			remove
			{
				WE_EvntPaint -= value;
			}		
		}
		/// <summary>
		/// Fed by the standard Control.Paint. The native PaintEventArgs, with its Graphics and clip
		/// rectangle, is wrapped in a ClPaintEventArgs for subscribers.
		/// </summary>
		private void WE_Paint(object sender, PaintEventArgs e)
		{
			if (WE_EvntPaint != null)
			{
				ClPaintEventArgs iPaintEventArgs = new ClPaintEventArgs(e);
				WE_EvntPaint(sender, iPaintEventArgs);
				e = iPaintEventArgs.BaseEvent as PaintEventArgs;
			}
		}


		private EventDoubleClick WE_EvntDoubleClick;
		public event EventDoubleClick DoubleClick
		{
			add
			{
				WE_EvntDoubleClick += value;
			}
			remove
			{
				WE_EvntDoubleClick -= value;
			}		
		}
		private void WE_DoubleClick(object sender, System.EventArgs e)
		{
			if (WE_EvntDoubleClick != null)
				WE_EvntDoubleClick(sender, e);
		}


		private EventEnter WE_EvntEnter;
		public event EventEnter Enter
		{
			add
			{
				WE_EvntEnter += value;
			}
			remove
			{
				WE_EvntEnter -= value;
			}		
		}
		private void WE_Enter(object sender, System.EventArgs e)
		{
			if (WE_EvntEnter != null)
				WE_EvntEnter(sender, e);
		}


		private EventGotFocus WE_EvntGotFocus;
		public event EventGotFocus GotFocus
		{
			add
			{
				WE_EvntGotFocus += value;
			}
			remove
			{
				WE_EvntGotFocus -= value;
			}		
		}
		private void WE_GotFocus(object sender, System.EventArgs e)
		{
			if (WE_EvntGotFocus != null)
				WE_EvntGotFocus(sender, e);
		}


		private EventKeyDown WE_EvntKeyDown;
		public event EventKeyDown KeyDown
		{
			add
			{
				WE_EvntKeyDown += value;
			}
			remove
			{
				WE_EvntKeyDown -= value;
			}		
		}
		/// <summary>
		/// Native KeyEventArgs are wrapped in a ClKeyEventArgs before subscribers are called. KeyUp
		/// below uses the same wrapper type.
		/// </summary>
		private void WE_KeyDown(object sender, KeyEventArgs e)
		{
			if (WE_EvntKeyDown != null)
			{
				ClKeyEventArgs iKeyEventArgs = new ClKeyEventArgs(e);
				WE_EvntKeyDown(sender, iKeyEventArgs);
				e = iKeyEventArgs.BaseEvent as KeyEventArgs;
			}
		}


		private EventKeyPress WE_EvntKeyPress;
		public event EventKeyPress KeyPress
		{
			add
			{
				WE_EvntKeyPress += value;
			}
			remove
			{
				WE_EvntKeyPress -= value;
			}		
		}
		/// <summary>
		/// Unlike KeyDown and KeyUp, KeyPress passes the native KeyPressEventArgs through without a
		/// wrapper.
		/// </summary>
		private void WE_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (WE_EvntKeyPress != null)
				WE_EvntKeyPress(sender, e);
		}


		private EventKeyUp WE_EvntKeyUp;
		public event EventKeyUp KeyUp
		{
			add
			{
				WE_EvntKeyUp += value;
			}
			remove
			{
				WE_EvntKeyUp -= value;
			}		
		}
		private void WE_KeyUp(object sender, KeyEventArgs e)
		{
			if (WE_EvntKeyUp != null)
			{
				ClKeyEventArgs iKeyEventArgs = new ClKeyEventArgs(e);
				WE_EvntKeyUp(sender, iKeyEventArgs);
				e = iKeyEventArgs.BaseEvent as KeyEventArgs;
			}
		}


		private EventLeave WE_EvntLeave;
		public event EventLeave Leave
		{
			add
			{
				WE_EvntLeave += value;
			}
			remove
			{
				WE_EvntLeave -= value;
			}		
		}
		private void WE_Leave(object sender, System.EventArgs e)
		{
			if (WE_EvntLeave != null)
				WE_EvntLeave(sender, e);
		}


		private EventLostFocus WE_EvntLostFocus;
		public event EventLostFocus LostFocus
		{
			add
			{
				WE_EvntLostFocus += value;
			}
			remove
			{
				WE_EvntLostFocus -= value;
			}		
		}
		private void WE_LostFocus(object sender, System.EventArgs e)
		{
			if (WE_EvntLostFocus != null)
				WE_EvntLostFocus(sender, e);
		}


		private EventMouseClick WE_EvntMouseClick;
		public event EventMouseClick MouseClick
		{
			add
			{
				WE_EvntMouseClick += value;
			}
			remove
			{
				WE_EvntMouseClick -= value;
			}		
		}
		/// <summary>
		/// Each mouse event that carries MouseEventArgs wraps them in a new ClMouseEventArgs per
		/// raise. The events carrying plain EventArgs (MouseEnter, MouseLeave, MouseHover,
		/// MouseCaptureChanged) pass them through.
		/// </summary>
		private void WE_MouseClick(object sender, MouseEventArgs e)
		{
			if (WE_EvntMouseClick != null)
			{
				ClMouseEventArgs iMouseEventArgs = new ClMouseEventArgs(e);
				WE_EvntMouseClick(sender, iMouseEventArgs);
				e = iMouseEventArgs.BaseEvent as MouseEventArgs;
			}
		}


		private EventMouseDoubleClick WE_EvntMouseDoubleClick;
		public event EventMouseDoubleClick MouseDoubleClick
		{
			add
			{
				WE_EvntMouseDoubleClick += value;
			}
			remove
			{
				WE_EvntMouseDoubleClick -= value;
			}		
		}
		private void WE_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			if (WE_EvntMouseDoubleClick != null)
			{
				ClMouseEventArgs iMouseEventArgs = new ClMouseEventArgs(e);
				WE_EvntMouseDoubleClick(sender, iMouseEventArgs);
				e = iMouseEventArgs.BaseEvent as MouseEventArgs;
			}
		}


		private EventMouseCaptureChanged WE_EvntMouseCaptureChanged;
		public event EventMouseCaptureChanged MouseCaptureChanged
		{
			add
			{
				WE_EvntMouseCaptureChanged += value;
			}
			remove
			{
				WE_EvntMouseCaptureChanged -= value;
			}		
		}
		private void WE_MouseCaptureChanged(object sender, System.EventArgs e)
		{
			if (WE_EvntMouseCaptureChanged != null)
				WE_EvntMouseCaptureChanged(sender, e);
		}


		private EventMouseDown WE_EvntMouseDown;
		public event EventMouseDown MouseDown
		{
			add
			{
				WE_EvntMouseDown += value;
			}
			remove
			{
				WE_EvntMouseDown -= value;
			}		
		}
		private void WE_MouseDown(object sender, MouseEventArgs e)
		{
			if (WE_EvntMouseDown != null)
			{
				ClMouseEventArgs iMouseEventArgs = new ClMouseEventArgs(e);
				WE_EvntMouseDown(sender, iMouseEventArgs);
				e = iMouseEventArgs.BaseEvent as MouseEventArgs;
			}
		}


		private EventMouseEnter WE_EvntMouseEnter;
		public event EventMouseEnter MouseEnter
		{
			add
			{
				WE_EvntMouseEnter += value;
			}
			remove
			{
				WE_EvntMouseEnter -= value;
			}		
		}
		private void WE_MouseEnter(object sender, System.EventArgs e)
		{
			if (WE_EvntMouseEnter != null)
				WE_EvntMouseEnter(sender, e);
		}


		private EventMouseLeave WE_EvntMouseLeave;
		public event EventMouseLeave MouseLeave
		{
			add
			{
				WE_EvntMouseLeave += value;
			}
			remove
			{
				WE_EvntMouseLeave -= value;
			}		
		}
		private void WE_MouseLeave(object sender, System.EventArgs e)
		{
			if (WE_EvntMouseLeave != null)
				WE_EvntMouseLeave(sender, e);
		}


		private EventMouseHover WE_EvntMouseHover;
		public event EventMouseHover MouseHover
		{
			add
			{
				WE_EvntMouseHover += value;
			}
			remove
			{
				WE_EvntMouseHover -= value;
			}		
		}
		private void WE_MouseHover(object sender, System.EventArgs e)
		{
			if (WE_EvntMouseHover != null)
				WE_EvntMouseHover(sender, e);
		}


		private EventMouseMove WE_EvntMouseMove;
		public event EventMouseMove MouseMove
		{
			add
			{
				WE_EvntMouseMove += value;
			}
			remove
			{
				WE_EvntMouseMove -= value;
			}		
		}
		private void WE_MouseMove(object sender, MouseEventArgs e)
		{
			if (WE_EvntMouseMove != null)
			{
				ClMouseEventArgs iMouseEventArgs = new ClMouseEventArgs(e);
				WE_EvntMouseMove(sender, iMouseEventArgs);
				e = iMouseEventArgs.BaseEvent as MouseEventArgs;
			}
		}


		private EventMouseUp WE_EvntMouseUp;
		public event EventMouseUp MouseUp
		{
			add
			{
				WE_EvntMouseUp += value;
			}
			remove
			{
				WE_EvntMouseUp -= value;
			}		
		}
		private void WE_MouseUp(object sender, MouseEventArgs e)
		{
			if (WE_EvntMouseUp != null)
			{
				ClMouseEventArgs iMouseEventArgs = new ClMouseEventArgs(e);
				WE_EvntMouseUp(sender, iMouseEventArgs);
				e = iMouseEventArgs.BaseEvent as MouseEventArgs;
			}
		}


		private EventMouseWheel WE_EvntMouseWheel;
		public event EventMouseWheel MouseWheel
		{
			add
			{
				WE_EvntMouseWheel += value;
			}
			remove
			{
				WE_EvntMouseWheel -= value;
			}		
		}
		/// <summary>
		/// Same wrapping as the other mouse handlers. The wheel delta is read through the
		/// ClMouseEventArgs built from the native args.
		/// </summary>
		private void WE_MouseWheel(object sender, MouseEventArgs e)
		{
			if (WE_EvntMouseWheel != null)
			{
				ClMouseEventArgs iMouseEventArgs = new ClMouseEventArgs(e);
				WE_EvntMouseWheel(sender, iMouseEventArgs);
				e = iMouseEventArgs.BaseEvent as MouseEventArgs;
			}
		}


		private EventMove WE_EvntMove;
		public event EventMove Move
		{
			add
			{
				WE_EvntMove += value;
			}
			remove
			{
				WE_EvntMove -= value;
			}		
		}
		private void WE_Move(object sender, System.EventArgs e)
		{
			if (WE_EvntMove != null)
				WE_EvntMove(sender, e);
		}


		private EventResize WE_EvntResize;
		public event EventResize Resize
		{
			add
			{
				WE_EvntResize += value;
			}
			remove
			{
				WE_EvntResize -= value;
			}		
		}
		private void WE_Resize(object sender, System.EventArgs e)
		{
			if (WE_EvntResize != null)
				WE_EvntResize(sender, e);
		}


		private EventStyleChanged WE_EvntStyleChanged;
		public event EventStyleChanged StyleChanged
		{
			add
			{
				WE_EvntStyleChanged += value;
			}
			remove
			{
				WE_EvntStyleChanged -= value;
			}		
		}
		private void WE_StyleChanged(object sender, System.EventArgs e)
		{
			if (WE_EvntStyleChanged != null)
				WE_EvntStyleChanged(sender, e);
		}


		private EventSystemColorsChanged WE_EvntSystemColorsChanged;
		public event EventSystemColorsChanged SystemColorsChanged
		{
			add
			{
				WE_EvntSystemColorsChanged += value;
			}
			remove
			{
				WE_EvntSystemColorsChanged -= value;
			}		
		}
		private void WE_SystemColorsChanged(object sender, System.EventArgs e)
		{
			if (WE_EvntSystemColorsChanged != null)
				WE_EvntSystemColorsChanged(sender, e);
		}


		private EventValidated WE_EvntValidated;
		public event EventValidated Validated
		{
			add
			{
				WE_EvntValidated += value;
			}
			remove
			{
				WE_EvntValidated -= value;
			}		
		}
		private void WE_Validated(object sender, System.EventArgs e)
		{
			if (WE_EvntValidated != null)
				WE_EvntValidated(sender, e);
		}


		private EventParentChanged WE_EvntParentChanged;
		public event EventParentChanged ParentChanged
		{
			add
			{
				WE_EvntParentChanged += value;
			}
			remove
			{
				WE_EvntParentChanged -= value;
			}		
		}
		private void WE_ParentChanged(object sender, System.EventArgs e)
		{
			if (WE_EvntParentChanged != null)
				WE_EvntParentChanged(sender, e);
		}


		private EventImeModeChanged WE_EvntImeModeChanged;
		public event EventImeModeChanged ImeModeChanged
		{
			add
			{
				WE_EvntImeModeChanged += value;
			}
			remove
			{
				WE_EvntImeModeChanged -= value;
			}		
		}
		private void WE_ImeModeChanged(object sender, System.EventArgs e)
		{
			if (WE_EvntImeModeChanged != null)
				WE_EvntImeModeChanged(sender, e);
		}


		/// <summary>
		/// Raised after the native control is disposed, including through this class's Dispose.
		/// Subscribers then get the native control as the sender.
		/// </summary>
		private EventDisposed WE_EvntDisposed;
		public event EventDisposed Disposed
		{
			add
			{
				WE_EvntDisposed += value;
			}
			remove
			{
				WE_EvntDisposed -= value;
			}		
		}
		private void WE_Disposed(object sender, System.EventArgs e)
		{
			if (WE_EvntDisposed != null)
				WE_EvntDisposed(sender, e);
		}

		/// <summary>
		/// Subscribes one WE_ handler to each native event, and both constructors call it exactly
		/// once. Calling it again would subscribe every handler a second time, so each public event
		/// would then fire twice per native event.
		/// </summary>
		private void InitEvents()
		{
			// Every handler is attached unconditionally, even when nobody has subscribed to the
			// public event. Each WE_ handler therefore checks its delegate field before doing
			// anything.
			internalObject.AutoSizeChanged += new System.EventHandler(WE_AutoSizeChanged); 
			internalObject.AutoValidateChanged += new System.EventHandler(WE_AutoValidateChanged); 
			internalObject.Load += new System.EventHandler(WE_Load); 
			internalObject.TextChanged += new System.EventHandler(WE_TextChanged); 
			internalObject.Scroll += new System.Windows.Forms.ScrollEventHandler(WE_Scroll); 
			internalObject.BackColorChanged += new System.EventHandler(WE_BackColorChanged); 
			internalObject.BackgroundImageChanged += new System.EventHandler(WE_BackgroundImageChanged); 
			internalObject.BackgroundImageLayoutChanged += new System.EventHandler(WE_BackgroundImageLayoutChanged); 
			internalObject.BindingContextChanged += new System.EventHandler(WE_BindingContextChanged); 
			// This native event feeds the field managed by the lock-free accessors. The
			// ContextMenuStripChanged subscription three lines down does the same.
			internalObject.CausesValidationChanged += new System.EventHandler(WE_CausesValidationChanged); 
			internalObject.ClientSizeChanged += new System.EventHandler(WE_ClientSizeChanged); 
			internalObject.ContextMenuChanged += new System.EventHandler(WE_ContextMenuChanged); 
			internalObject.ContextMenuStripChanged += new System.EventHandler(WE_ContextMenuStripChanged); 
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
			internalObject.TabStopChanged += new System.EventHandler(WE_TabStopChanged); 
			internalObject.VisibleChanged += new System.EventHandler(WE_VisibleChanged); 
			internalObject.Click += new System.EventHandler(WE_Click); 
			internalObject.ControlAdded += new System.Windows.Forms.ControlEventHandler(WE_ControlAdded); 
			internalObject.DragDrop += new System.Windows.Forms.DragEventHandler(WE_DragDrop); 
			internalObject.DragEnter += new System.Windows.Forms.DragEventHandler(WE_DragEnter); 
			internalObject.DragOver += new System.Windows.Forms.DragEventHandler(WE_DragOver); 
			internalObject.DragLeave += new System.EventHandler(WE_DragLeave); 
			// Standard Control.Paint feeds the Paint event. CustomControl's own OnRepaint, hooked
			// in the constructors, feeds OnPaint separately.
			internalObject.Paint += new System.Windows.Forms.PaintEventHandler(WE_Paint); 
			internalObject.DoubleClick += new System.EventHandler(WE_DoubleClick); 
			internalObject.Enter += new System.EventHandler(WE_Enter); 
			internalObject.GotFocus += new System.EventHandler(WE_GotFocus); 
			internalObject.KeyDown += new System.Windows.Forms.KeyEventHandler(WE_KeyDown); 
			internalObject.KeyPress += new System.Windows.Forms.KeyPressEventHandler(WE_KeyPress); 
			internalObject.KeyUp += new System.Windows.Forms.KeyEventHandler(WE_KeyUp); 
			internalObject.Leave += new System.EventHandler(WE_Leave); 
			internalObject.LostFocus += new System.EventHandler(WE_LostFocus); 
			internalObject.MouseClick += new System.Windows.Forms.MouseEventHandler(WE_MouseClick); 
			internalObject.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(WE_MouseDoubleClick); 
			internalObject.MouseCaptureChanged += new System.EventHandler(WE_MouseCaptureChanged); 
			internalObject.MouseDown += new System.Windows.Forms.MouseEventHandler(WE_MouseDown); 
			internalObject.MouseEnter += new System.EventHandler(WE_MouseEnter); 
			internalObject.MouseLeave += new System.EventHandler(WE_MouseLeave); 
			internalObject.MouseHover += new System.EventHandler(WE_MouseHover); 
			internalObject.MouseMove += new System.Windows.Forms.MouseEventHandler(WE_MouseMove); 
			internalObject.MouseUp += new System.Windows.Forms.MouseEventHandler(WE_MouseUp); 
			internalObject.MouseWheel += new System.Windows.Forms.MouseEventHandler(WE_MouseWheel); 
			internalObject.Move += new System.EventHandler(WE_Move); 
			internalObject.Resize += new System.EventHandler(WE_Resize); 
			internalObject.StyleChanged += new System.EventHandler(WE_StyleChanged); 
			internalObject.SystemColorsChanged += new System.EventHandler(WE_SystemColorsChanged); 
			internalObject.Validated += new System.EventHandler(WE_Validated); 
			internalObject.ParentChanged += new System.EventHandler(WE_ParentChanged); 
			internalObject.ImeModeChanged += new System.EventHandler(WE_ImeModeChanged); 
			// The last subscription. The wrapper's handlers stay attached to the native control
			// for as long as it exists, since nothing here unsubscribes them.
			internalObject.Disposed += new System.EventHandler(WE_Disposed); 
		}

		#endregion
	}
}
