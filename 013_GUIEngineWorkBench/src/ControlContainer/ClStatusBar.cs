/*
 * Wraps a Windows Forms StatusBar behind the workbench's interface types, so callers work with
 * IStatusBar, IPoint, ISize and similar abstractions instead of the native control. Almost every
 * property and method forwards straight to the single wrapped StatusBar. Values going out are
 * wrapped in fresh Cl* objects or converted through the Enum* helpers, and values coming in are
 * unwrapped back to their native form. Native events are hooked once, at construction, by
 * InitEvents. Each hook re-raises the matching public event, and mouse, key and paint arguments
 * are first wrapped in the workbench's own event-argument classes.
 */
using System;
using System.Windows.Forms;

using GUIEngine.WorkBench.ControlEventArgs;

namespace GUIEngine.WorkBench.ControlContainer
{
	/// <summary>
	/// Adapter from the WinForms StatusBar to IStatusBar and IControlItem; all state lives in the
	/// wrapped control, and this class holds only the reference to it and the public event
	/// delegates.
	/// </summary>
	public class ClStatusBar:ClControlItem,IStatusBar,IControlItem
	{
		/// <summary>
		/// The wrapped control. It is set exactly once by a constructor, and every member below
		/// dereferences it without a null check.
		/// </summary>
		StatusBar internalObject;
		/// <summary>
		/// Exposes the raw control to code in the same assembly, so other wrappers can unwrap a
		/// ClStatusBar the way this class unwraps ClPoint or ClSize.
		/// </summary>
		internal StatusBar NativeObject {get{return internalObject;}}
		
		/// <summary>
		/// Does nothing, so the location and size handed in during population are ignored;
		/// placement has to come through Location, Size or SetBounds instead.
		/// </summary>
		public override void InitForPopulation(
			IPoint location,
			ISize size)
		{
		}
		
		/// <summary>
		/// Creates and owns a new, empty StatusBar.
		/// </summary>
		public ClStatusBar()
		{
            internalObject = new StatusBar();
            // Also hands the same control to the base class's Control member, so base-class code
            // and this wrapper act on one object.
            Control = internalObject;
			
			// Must run after internalObject is assigned, because InitEvents subscribes to events
			// on it.
			InitEvents();
		}
		
		/// <summary>
		/// Wraps an existing StatusBar instead of creating one. InitEvents adds handlers to that
		/// instance, so wrapping the same StatusBar twice makes both wrappers receive its events.
		/// </summary>
		public ClStatusBar(StatusBar obj)
		{
			internalObject = obj;
			Control = obj;
			InitEvents();
		}
		
		public System.Drawing.Color BackColor
		{
			get {return internalObject.BackColor;}
			set {internalObject.BackColor=value;}
		}
		
		/// <summary>
		/// Every read builds a new ClImage, so two reads never return the same wrapper object even
		/// when the underlying image is unchanged.
		/// </summary>
		public IImage BackgroundImage
		{
			get{return new ClImage(internalObject.BackgroundImage);}
			set
			{
				// The precondition is that value is a ClImage. Any other IImage implementation, or
				// null, makes the as-cast yield null, and reading NativeObject then throws
				// NullReferenceException. The same pattern applies to every wrapper-typed setter
				// and parameter in this class.
				ClImage c=value as ClImage;
				internalObject.BackgroundImage=c.NativeObject;
			}
		}
		
		public ImageLayout BackgroundImageLayout
		{
			// The native enum is converted with I2W_ImageLayout on read and W2I_ImageLayout on
			// write. Dock, Anchor, RightToLeft and DoDragDrop follow this same pairing.
			get{return EnumImageLayout.I2W_ImageLayout(internalObject.BackgroundImageLayout);}
			set {internalObject.BackgroundImageLayout=EnumImageLayout.W2I_ImageLayout(value);}
		}

		public DockStyle Dock
		{
			get{return EnumDockStyle.I2W_DockStyle(internalObject.Dock);}
			set{internalObject.Dock=EnumDockStyle.W2I_DockStyle(value);}
		}
		
		/// <summary>
		/// The getter wraps the control's current Font in a new ClFont. The setter needs a ClFont,
		/// for the same reason given for BackgroundImage.
		/// </summary>
		public IFont Font
		{
			get{return new ClFont(internalObject.Font);}
			set 
			{
				ClFont c=value as ClFont;
				internalObject.Font=c.NativeObject;
			}
		}
		
		public System.Drawing.Color ForeColor
		{
			get {return internalObject.ForeColor;}
			set {internalObject.ForeColor=value;}
		}
		
		/// <summary>
		/// Returns a new collection wrapper over the live native Panels collection, so panels added
		/// through it land directly on the status bar.
		/// </summary>
		public IStatusBarPanelCollection Panels
		{
			get{return new ClStatusBarPanelCollection(internalObject.Panels);}
		}
		
		/// <summary>
		/// Overrides the base member so that text reads and writes go to the native control, not to
		/// any state the base keeps.
		/// </summary>
		public override string Text
		{
			get{return internalObject.Text;}
			set{internalObject.Text=value;}
		}
		
		public bool ShowPanels
		{
			get{return internalObject.ShowPanels;}
			set{internalObject.ShowPanels=value;}
		}
		
		public bool SizingGrip
		{
			get{return internalObject.SizingGrip;}
			set{internalObject.SizingGrip=value;}
		}
		
		public bool TabStop
		{
			get{return internalObject.TabStop;}
			set{internalObject.TabStop=value;}
		}
		
		public bool AllowDrop
		{
			get{return internalObject.AllowDrop;}
			set{internalObject.AllowDrop=value;}
		}
		
		public AnchorStyles Anchor
		{
			get{return EnumAnchorStyles.I2W_AnchorStyles(internalObject.Anchor);}
			set{internalObject.Anchor=EnumAnchorStyles.W2I_AnchorStyles(value);}
		}
		
		public bool AutoSize
		{
			get{return internalObject.AutoSize;}
			set{internalObject.AutoSize=value;}
		}

		/// <summary>
		/// Same wrap-on-read, unwrap-on-write pattern as Location, applied to the scroll offset
		/// point.
		/// </summary>
		public IPoint AutoScrollOffset
		{
			get{return new ClPoint(internalObject.AutoScrollOffset);}
			set
			{
				ClPoint c=value as ClPoint;
				internalObject.AutoScrollOffset=c.NativeObject;
			}
		}

		public int Bottom
		{
			get{return internalObject.Bottom;}
		}
		
		/// <summary>
		/// Bounds is returned as a new ClRectangle snapshot. Changing the returned wrapper does not
		/// move the control; the result has to be assigned back.
		/// </summary>
		public IRectangle Bounds
		{
			get{return new ClRectangle(internalObject.Bounds);}
			set 
			{
				ClRectangle c=value as ClRectangle;
				internalObject.Bounds=c.NativeObject;
			}
		}
		
		public bool CanFocus
		{
			get{return internalObject.CanFocus;}
		}
		
		public bool CanSelect
		{
			get{return internalObject.CanSelect;}
		}
		
		public bool Capture
		{
			get{return internalObject.Capture;}
			set{internalObject.Capture=value;}
		}
		
		public bool CausesValidation
		{
			get{return internalObject.CausesValidation;}
			set{internalObject.CausesValidation=value;}
		}
		
		public IRectangle ClientRectangle
		{
			get{return new ClRectangle(internalObject.ClientRectangle);}
		}
		
		public ISize ClientSize
		{
			get{return new ClSize(internalObject.ClientSize);}
			set
			{
				ClSize c=value as ClSize;
				internalObject.ClientSize=c.NativeObject;
			}
		}
		
		/// <summary>
		/// CompanyName, ProductName and ProductVersion come from the assembly that contains the
		/// native control, not from the status bar's own settings.
		/// </summary>
		public string CompanyName
		{
			get{return internalObject.CompanyName;}
		}
		
		public bool ContainsFocus
		{
			get{return internalObject.ContainsFocus;}
		}
		
		public IControlCollection Controls
		{
			get{return new ClControlCollection(internalObject.Controls);}
		}
		
		public bool Created
		{
			get{return internalObject.Created;}
		}
		
		public ICursor Cursor
		{
			get{return new ClCursor(internalObject.Cursor);}
			set 
			{
				ClCursor c=value as ClCursor;
				internalObject.Cursor=c.NativeObject;
			}
		}
		
		public IControlBindingsCollection DataBindings
		{
			get{return new ClControlBindingsCollection(internalObject.DataBindings);}
		}
		
		public IRectangle DisplayRectangle
		{
			get{return new ClRectangle(internalObject.DisplayRectangle);}
		}
		
		public bool IsDisposed
		{
			get{return internalObject.IsDisposed;}
		}
		
		public bool Disposing
		{
			get{return internalObject.Disposing;}
		}
		
		public bool Enabled
		{
			get{return internalObject.Enabled;}
			set{internalObject.Enabled=value;}
		}
		
		public bool Focused
		{
			get{return internalObject.Focused;}
		}
		
		/// <summary>
		/// Reading Handle on the native control forces its window handle to be created if it does
		/// not exist yet.
		/// </summary>
		public IntPtr Handle
		{
			get{return internalObject.Handle;}
		}
		
		public bool HasChildren
		{
			get{return internalObject.HasChildren;}
		}
		
		public int Height
		{
			get{return internalObject.Height;}
			set{internalObject.Height=value;}
		}
		
		public bool IsHandleCreated
		{
			get{return internalObject.IsHandleCreated;}
		}
		
		/// <summary>
		/// True when the caller is on a thread other than the one that owns the control's handle;
		/// in that case calls should go through Invoke or BeginInvoke.
		/// </summary>
		public bool InvokeRequired
		{
			get{return internalObject.InvokeRequired;}
		}
		
		public bool IsAccessible
		{
			get{return internalObject.IsAccessible;}
			set{internalObject.IsAccessible=value;}
		}
		
		public bool IsMirrored
		{
			get{return internalObject.IsMirrored;}
		}
		
		public int Left
		{
			get{return internalObject.Left;}
			set{internalObject.Left=value;}
		}

		/// <summary>
		/// Overrides the base Location. Reads yield a new ClPoint over a copy of the native Point,
		/// and writes require a ClPoint.
		/// </summary>
		public override IPoint Location
		{
			get{return new ClPoint(internalObject.Location);}
			set 
			{
				ClPoint c=value as ClPoint;
				internalObject.Location=c.NativeObject;
			}
		}
		
		public ISize MaximumSize
		{
			get{return new ClSize(internalObject.MaximumSize);}
			set
			{
				ClSize c=value as ClSize;
				internalObject.MaximumSize=c.NativeObject;
			}
		}
		
		public ISize MinimumSize
		{
			get{return new ClSize(internalObject.MinimumSize);}
			set
			{
				ClSize c=value as ClSize;
				internalObject.MinimumSize=c.NativeObject;
			}
		}
		
		public override string Name
		{
			get{return internalObject.Name;}
			set{internalObject.Name=value;}
		}
		
		/// <summary>
		/// Returns a ClControl even when the status bar has no parent, so the result is never null;
		/// whether it wraps null has to be checked through the wrapper.
		/// </summary>
		public IControl Parent
		{
			get{return new ClControl(internalObject.Parent);}
			set 
			{
				ClControl c=value as ClControl;
				// The cast requires the ClControl's NativeObject to be a Control at runtime, or an
				// InvalidCastException follows.
				internalObject.Parent=(Control)c.NativeObject;
			}
		}
		
		public string ProductName
		{
			get{return internalObject.ProductName;}
		}
		
		public string ProductVersion
		{
			get{return internalObject.ProductVersion;}
		}
		
		public bool RecreatingHandle
		{
			get{return internalObject.RecreatingHandle;}
		}

		/// <summary>
		/// Region is wrapped and unwrapped like the other reference-typed properties. A ClRegion is
		/// required on write.
		/// </summary>
		public IRegion Region
		{
			get{return new ClRegion(internalObject.Region);}
			set
			{
				ClRegion c=value as ClRegion;
				internalObject.Region=c.NativeObject;
			}
		}
		
		public int Right
		{
			get{return internalObject.Right;}
		}
		
		public RightToLeft RightToLeft
		{
			get{return EnumRightToLeft.I2W_RightToLeft(internalObject.RightToLeft);}
			set{internalObject.RightToLeft=EnumRightToLeft.W2I_RightToLeft(value);}
		}
		
		/// <summary>
		/// Overrides the base Size. Reads return a new ClSize, and writes must pass a ClSize.
		/// </summary>
		public override ISize Size
		{
			get{return new ClSize(internalObject.Size);}
			set
			{
				ClSize c=value as ClSize;
				internalObject.Size=c.NativeObject;
			}
		}

		public int TabIndex
		{
			get{return internalObject.TabIndex;}
			set{internalObject.TabIndex=value;}
		}

		public object Tag
		{
			get{return internalObject.Tag;}
			set{internalObject.Tag=value;}
		}
		
		public int Top
		{
			get{return internalObject.Top;}
			set{internalObject.Top=value;}
		}
		
		/// <summary>
		/// Like Parent, this always returns a fresh ClControl wrapper, whether or not a top-level
		/// control exists.
		/// </summary>
		public IControl TopLevelControl
		{
			get{return new ClControl(internalObject.TopLevelControl);}
		}

		public bool UseWaitCursor
		{
			get{return internalObject.UseWaitCursor;}
			set{internalObject.UseWaitCursor=value;}
		}

		public override bool Visible
		{
			get{return internalObject.Visible;}
			set{internalObject.Visible=value;}
		}
		
		public int Width
		{
			get{return internalObject.Width;}
			set{internalObject.Width=value;}
		}
		
		public ISize PreferredSize
		{
			get{return new ClSize(internalObject.PreferredSize);}
		}
		
		/// <summary>
		/// Returns the native control's description, not a description of the wrapper.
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
		/// The point is treated as screen coordinates and converted to this control's client
		/// coordinates. The result comes back as a new ClPoint.
		/// </summary>
		public IPoint PointToClient(IPoint p)
		{
			ClPoint c=p as ClPoint;
			return new ClPoint(internalObject.PointToClient(c.NativeObject));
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
		/// Pairs with SuspendLayout; this overload leaves it to the native control to decide
		/// whether pending layout runs now.
		/// </summary>
		public void ResumeLayout()
		{
			internalObject.ResumeLayout();
		}

		/// <summary>
		/// Passing true applies layout requests that were held back since SuspendLayout; passing
		/// false only lifts the suspension.
		/// </summary>
		public void ResumeLayout(
			bool performLayout)
		{
			internalObject.ResumeLayout(performLayout);
		}

		/// <summary>
		/// Sets location and size in one native call, which avoids the separate layout passes that
		/// setting Left, Top, Width and Height one by one would trigger.
		/// </summary>
		public void SetBounds(
			int x,
			int y,
			int width,
			int height)
		{
			internalObject.SetBounds(x,y,width,height);
		}

		/// <summary>
		/// Must be balanced by a later ResumeLayout, or layout on the status bar stays suspended.
		/// </summary>
		public void SuspendLayout()
		{
			internalObject.SuspendLayout();
		}

		public void PerformLayout()
		{
			internalObject.PerformLayout();
		}

		public void PerformLayout(
			IControl affectedControl,
			string affectedProperty)
		{
			// Needs a ClControl whose NativeObject is a Control. The property name is passed
			// through unchanged as the layout reason.
			ClControl c=affectedControl as ClControl;
			internalObject.PerformLayout((Control)c.NativeObject,affectedProperty);
		}
		
		public IPoint PointToScreen(
			IPoint p)
		{
			ClPoint c=p as ClPoint;
			return new ClPoint(internalObject.PointToScreen(c.NativeObject));
		}
		
		public IRectangle RectangleToClient(
			IRectangle r)
		{
			ClRectangle c=r as ClRectangle;
			return new ClRectangle(internalObject.RectangleToClient(c.NativeObject));
		}
		
		public IRectangle RectangleToScreen(
			IRectangle r)
		{
			ClRectangle c=r as ClRectangle;
			return new ClRectangle(internalObject.RectangleToScreen(c.NativeObject));
		}
		
		/// <summary>
		/// Uniform scaling: ratio 2 builds SizeF(2,2), which doubles both width and height. ratio
		/// 0.5 halves both.
		/// </summary>
		public void Scale(float ratio)
		{
			internalObject.Scale(new System.Drawing.SizeF(ratio,ratio));
		}
		
		/// <summary>
		/// Independent factors: dx 1.5 and dy 1 widen the control by half and leave its height as
		/// is.
		/// </summary>
		public void Scale(
			float dx,
			float dy)
		{
			internalObject.Scale(new System.Drawing.SizeF(dx,dy));
		}
		
		/// <summary>
		/// Takes the factor from a ClSizeF; any other ISizeF implementation cannot be unwrapped.
		/// </summary>
		public void Scale(
			ISizeF factor)
		{
			ClSizeF c=factor as ClSizeF;
			internalObject.Scale(c.NativeObject);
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
		/// Unwraps ctl to a native Control and asks whether it is this control's child or a deeper
		/// descendant.
		/// </summary>
		public bool Contains(
			IControl ctl)
		{
			ClControl c=ctl as ClControl;
			return internalObject.Contains((Control)c.NativeObject);
		}
		
		/// <summary>
		/// Each call creates a new Graphics from the native control and wraps it in a Surface.
		/// </summary>
		public ISurface CreateGraphics()
		{
			return new Surface(internalObject.CreateGraphics());
		}
		
		/// <summary>
		/// Completes a call started with BeginInvoke and returns the delegate's result.
		/// </summary>
		public object EndInvoke(
			IAsyncResult asyncResult)
		{
			return internalObject.EndInvoke(asyncResult);
		}
		
		public override bool Focus()
		{
			return internalObject.Focus();
		}
		
		public void Invalidate()
		{
			internalObject.Invalidate();
		}

		public void Invalidate(
			bool invalidateChildren)
		{
			internalObject.Invalidate(invalidateChildren);
		}
		
		/// <summary>
		/// Runs method with args synchronously on the thread that owns the control's handle,
		/// blocking until it returns.
		/// </summary>
		public object Invoke(
			Delegate method,
			object[] args)
		{
			return internalObject.Invoke(method,args);
		}
		
		/// <summary>
		/// Queues method to run on the thread that owns the control's handle and returns at once.
		/// The IAsyncResult it returns is the value EndInvoke expects.
		/// </summary>
		public IAsyncResult BeginInvoke(
			Delegate method)
		{
			return internalObject.BeginInvoke(method);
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
		/// allowedEffects is converted to the native enum with W2I_EnumDragDropEffects. The effect
		/// the native drag-drop reports is converted back with I2W_DragDropEffects.
		/// </summary>
		public DragDropEffects DoDragDrop(
			object data,
			DragDropEffects allowedEffects)
		{
			return EnumDragDropEffects.I2W_DragDropEffects(internalObject.DoDragDrop(data,EnumDragDropEffects.W2I_EnumDragDropEffects(allowedEffects)));
		}
		
		/// <summary>
		/// Both arguments must be the Cl* wrappers. The control is rendered into the native bitmap
		/// within the native target rectangle.
		/// </summary>
		public void DrawToBitmap(
			IBitmap bitmap,
			IRectangle targetBounds)
		{
			ClBitmap c=bitmap as ClBitmap;
			ClRectangle cr=targetBounds as ClRectangle;
			internalObject.DrawToBitmap(c.NativeObject,cr.NativeObject);
		}
		
		/// <summary>
		/// Like Parent, this wraps the native result even when no child lies at the point.
		/// </summary>
		public IControl GetChildAtPoint(
			IPoint pt)
		{
			ClPoint c=pt as ClPoint;
			return new ClControl(internalObject.GetChildAtPoint(c.NativeObject));
		}
		
		public void Hide()
		{
			internalObject.Hide();
		}
		
		/// <summary>
		/// The region must be a ClRegion. Only that area is marked for repaint.
		/// </summary>
		public void Invalidate(
			IRegion region)
		{
			ClRegion c=region as ClRegion;
			internalObject.Invalidate(c.NativeObject);
		}
		
		public void Invalidate(
			IRegion region,
			bool invalidateChildren)
		{
			ClRegion c=region as ClRegion;
			internalObject.Invalidate(c.NativeObject,invalidateChildren);
		}
		
		public void Invalidate(
			IRectangle rc)
		{
			ClRectangle c=rc as ClRectangle;
			internalObject.Invalidate(c.NativeObject);
		}
		
		public void Invalidate(
			IRectangle rc,
			bool invalidateChildren)
		{
			ClRectangle c=rc as ClRectangle;
			internalObject.Invalidate(c.NativeObject,invalidateChildren);
		}
		
		public object Invoke(
			Delegate method)
		{
			return internalObject.Invoke(method);
		}
		
		/// <summary>
		/// Unlike PreferredSize, this overload takes and returns native Size values without
		/// wrapping.
		/// </summary>
		public System.Drawing.Size GetPreferredSize(
			System.Drawing.Size proposedSize)
		{
			return internalObject.GetPreferredSize(proposedSize);
		}
		
		public void ResetBindings()
		{
			internalObject.ResetBindings();
		}
		
		/// <summary>
		/// Disposes the wrapped native control. Once the wrapper has been used to dispose it,
		/// nearly every other member here acts on a disposed control.
		/// </summary>
		public void Dispose()
		{
			internalObject.Dispose();
		}
        		
		/// <summary>
		/// Each public event below is fed by a private WE_ handler that InitEvents attaches to the
		/// native event of the same name.
		/// </summary>
		public event EventBackColorChanged BackColorChanged;

		/// <summary>
		/// Re-raises only when there are subscribers, passing the native sender and arguments
		/// through unchanged. The other EventArgs-based handlers follow this same shape.
		/// </summary>
		void WE_BackColorChanged(object sender,EventArgs e)
		{
			if(BackColorChanged!=null)
			{
				BackColorChanged(sender,e);
			}
		}
		
		public event EventBackgroundImageChanged BackgroundImageChanged;

		void WE_BackgroundImageChanged(object sender,EventArgs e)
		{
			if(BackgroundImageChanged!=null)
			{
				BackgroundImageChanged(sender,e);
			}
		}
		
		public event EventBackgroundImageLayoutChanged BackgroundImageLayoutChanged;

		void WE_BackgroundImageLayoutChanged(object sender,EventArgs e)
		{
			if(BackgroundImageLayoutChanged!=null)
			{
				BackgroundImageLayoutChanged(sender,e);
			}
		}
		
		public event EventForeColorChanged ForeColorChanged;

		void WE_ForeColorChanged(object sender,EventArgs e)
		{
			if(ForeColorChanged!=null)
			{
				ForeColorChanged(sender,e);
			}
		}
		
		public event EventPaint Paint;
		
		/// <summary>
		/// Wraps the native PaintEventArgs in a ClPaintEventArgs so subscribers get the workbench's
		/// own argument type. Subscribers draw through that wrapper on the same paint pass.
		/// </summary>
		void WE_Paint(object sender,PaintEventArgs e)
		{
			if(Paint!=null)
			{
				// The wrapper is built only when someone has subscribed, so painting does no extra
				// allocation otherwise.
				ClPaintEventArgs ct=new ClPaintEventArgs(e);
				Paint(sender,ct);
				e=(PaintEventArgs)(ct.BaseEvent);
			}
		}
		
		public event EventAutoSizeChanged AutoSizeChanged;

		void WE_AutoSizeChanged(object sender,EventArgs e)
		{
			if(AutoSizeChanged!=null)
			{
				AutoSizeChanged(sender,e);
			}
		}
		
		public event EventClientSizeChanged ClientSizeChanged;

		void WE_ClientSizeChanged(object sender,EventArgs e)
		{
			if(ClientSizeChanged!=null)
			{
				ClientSizeChanged(sender,e);
			}
		}

		public event EventDockChanged DockChanged;

		void WE_DockChanged(object sender,EventArgs e)
		{
			if(DockChanged!=null)
			{
				DockChanged(sender,e);
			}
		}
		
		public event EventEnabledChanged EnabledChanged;

		void WE_EnabledChanged(object sender,EventArgs e)
		{
			if(EnabledChanged!=null)
			{
				EnabledChanged(sender,e);
			}
		}
		
		public event EventSizeChanged SizeChanged;

		void WE_SizeChanged(object sender,EventArgs e)
		{
			if(SizeChanged!=null)
			{
				SizeChanged(sender,e);
			}
		}
		
		public event EventTextChanged TextChanged;

		void WE_TextChanged(object sender,EventArgs e)
		{
			if(TextChanged!=null)
			{
				TextChanged(sender,e);
			}
		}
		
		public event EventVisibleChanged VisibleChanged;

		void WE_VisibleChanged(object sender,EventArgs e)
		{
			if(VisibleChanged!=null)
			{
				VisibleChanged(sender,e);
			}
		}
		
		public event EventClick Click;

		void WE_Click(object sender,EventArgs e)
		{
			if(Click!=null)
			{
				Click(sender,e);
			}
		}
		
		public event EventDoubleClick DoubleClick;

		void WE_DoubleClick(object sender,EventArgs e)
		{
			if(DoubleClick!=null)
			{
				DoubleClick(sender,e);
			}
		}
		
		public event EventEnter Enter;

		void WE_Enter(object sender,EventArgs e)
		{
			if(Enter!=null)
			{
				Enter(sender,e);
			}
		}
		
		public event EventGotFocus GotFocus;

		void WE_GotFocus(object sender,EventArgs e)
		{
			if(GotFocus!=null)
			{
				GotFocus(sender,e);
			}
		}
		
		public event EventKeyDown KeyDown;

		/// <summary>
		/// Key-down arguments are wrapped in ClKeyEventArgs before subscribers see them; KeyUp is
		/// handled the same way.
		/// </summary>
		void WE_KeyDown(object sender,KeyEventArgs e)
		{
            if (KeyDown != null)
            {
                // The wrapper holds the native KeyEventArgs, which is what lets subscribers reach
                // and change it.
                ClKeyEventArgs ct=new ClKeyEventArgs(e);
                KeyDown(sender,ct);
                e=(KeyEventArgs)(ct.BaseEvent);
            }
		}
		
		public event EventKeyPress KeyPress;

		/// <summary>
		/// Unlike KeyDown and KeyUp, this handler passes the native KeyPressEventArgs to
		/// subscribers without wrapping.
		/// </summary>
		void WE_KeyPress(object sender,KeyPressEventArgs e)
		{
            if (KeyPress != null)
            {
                KeyPress(sender,e);
            }
		}
		
		public event EventKeyUp KeyUp;

		void WE_KeyUp(object sender,KeyEventArgs e)
		{
            if (KeyUp != null)
            {
                ClKeyEventArgs ct=new ClKeyEventArgs(e);
                KeyUp(sender,ct);
                e=(KeyEventArgs)(ct.BaseEvent);
            }
		}
		
		public event EventLeave Leave;

		void WE_Leave(object sender,EventArgs e)
		{
			if(Leave!=null)
			{
				Leave(sender,e);
			}
		}
		
		public event EventLostFocus LostFocus;

		void WE_LostFocus(object sender,EventArgs e)
		{
			if(LostFocus!=null)
			{
				LostFocus(sender,e);
			}
		}
		
		public event EventMouseClick MouseClick;

		/// <summary>
		/// Every native mouse event that carries MouseEventArgs is wrapped in a new
		/// ClMouseEventArgs per event, as here.
		/// </summary>
		void WE_MouseClick(object sender,MouseEventArgs e)
		{
            if (MouseClick != null)
            {
                ClMouseEventArgs ct=new ClMouseEventArgs(e);
                MouseClick(sender,ct);
                e=(MouseEventArgs)(ct.BaseEvent);
            }
		}
		
		public event EventMouseDoubleClick MouseDoubleClick;

		void WE_MouseDoubleClick(object sender,MouseEventArgs e)
		{
            if (MouseDoubleClick != null)
            {
                ClMouseEventArgs ct=new ClMouseEventArgs(e);
                MouseDoubleClick(sender,ct);
                e=(MouseEventArgs)(ct.BaseEvent);
            }
		}
		
		public event EventMouseCaptureChanged MouseCaptureChanged;

		void WE_MouseCaptureChanged(object sender,EventArgs e)
		{
			if(MouseCaptureChanged!=null)
			{
				MouseCaptureChanged(sender,e);
			}
		}
		
		public event EventMouseDown MouseDown;

		void WE_MouseDown(object sender,MouseEventArgs e)
		{
            if (MouseDown != null)
            {
                ClMouseEventArgs ct=new ClMouseEventArgs(e);
                MouseDown(sender,ct);
                e=(MouseEventArgs)(ct.BaseEvent);
            }
		}
		
		public event EventMouseEnter MouseEnter;

		void WE_MouseEnter(object sender,EventArgs e)
		{
			if(MouseEnter!=null)
			{
				MouseEnter(sender,e);
			}
		}
		
		public event EventMouseLeave MouseLeave;

		void WE_MouseLeave(object sender,EventArgs e)
		{
			if(MouseLeave!=null)
			{
				MouseLeave(sender,e);
			}
		}
		
		public event EventMouseHover MouseHover;

		void WE_MouseHover(object sender,EventArgs e)
		{
			if(MouseHover!=null)
			{
				MouseHover(sender,e);
			}
		}
		
		public event EventMouseMove MouseMove;

		void WE_MouseMove(object sender,MouseEventArgs e)
		{
            if (MouseMove != null)
            {
                ClMouseEventArgs ct=new ClMouseEventArgs(e);
                MouseMove(sender,ct);
                e=(MouseEventArgs)(ct.BaseEvent);
            }
		}
		
		public event EventMouseUp MouseUp;

		void WE_MouseUp(object sender,MouseEventArgs e)
		{
            if (MouseUp != null)
            {
                ClMouseEventArgs ct=new ClMouseEventArgs(e);
                MouseUp(sender,ct);
                e=(MouseEventArgs)(ct.BaseEvent);
            }
		}
		
		public event EventMouseWheel MouseWheel;

		void WE_MouseWheel(object sender,MouseEventArgs e)
		{
            if (MouseWheel != null)
            {
                ClMouseEventArgs ct=new ClMouseEventArgs(e);
                MouseWheel(sender,ct);
                e=(MouseEventArgs)(ct.BaseEvent);
            }
		}
		
		public event EventMove Move;

		void WE_Move(object sender,EventArgs e)
		{
			if(Move!=null)
			{
				Move(sender,e);
			}
		}
		
		public event EventResize Resize;

		void WE_Resize(object sender,EventArgs e)
		{
			if(Resize!=null)
			{
				Resize(sender,e);
			}
		}
		
		public event EventParentChanged ParentChanged;

		void WE_ParentChanged(object sender,EventArgs e)
		{
			if(ParentChanged!=null)
			{
				ParentChanged(sender,e);
			}
		}
		
		/// <summary>
		/// Called once from each constructor. Calling it again would attach a second set of
		/// handlers, so each public event would fire twice per native event.
		/// </summary>
		private void InitEvents()
		{
			// Every subscription targets internalObject, so events from a control later unwrapped
			// and replaced elsewhere still reach this wrapper.
			internalObject.BackColorChanged += new EventHandler(WE_BackColorChanged);
			internalObject.BackgroundImageChanged += new EventHandler(WE_BackgroundImageChanged);
			internalObject.BackgroundImageLayoutChanged += new EventHandler(WE_BackgroundImageLayoutChanged);
			internalObject.ForeColorChanged += new EventHandler(WE_ForeColorChanged);
			// Paint, KeyDown, KeyUp and the mouse events use their typed native delegates, since
			// their handlers take the specific argument classes.
			internalObject.Paint += new PaintEventHandler(WE_Paint);
			internalObject.AutoSizeChanged += new EventHandler(WE_AutoSizeChanged);
			internalObject.ClientSizeChanged += new EventHandler(WE_ClientSizeChanged);
			internalObject.DockChanged += new EventHandler(WE_DockChanged);
			internalObject.EnabledChanged += new EventHandler(WE_EnabledChanged);
			internalObject.SizeChanged += new EventHandler(WE_SizeChanged);
			internalObject.TextChanged += new EventHandler(WE_TextChanged);
			internalObject.VisibleChanged += new EventHandler(WE_VisibleChanged);
			internalObject.Click += new EventHandler(WE_Click);
			internalObject.DoubleClick += new EventHandler(WE_DoubleClick);
			internalObject.Enter += new EventHandler(WE_Enter);
			internalObject.GotFocus += new EventHandler(WE_GotFocus);
			internalObject.KeyDown += new KeyEventHandler(WE_KeyDown);
			internalObject.KeyPress += new KeyPressEventHandler(WE_KeyPress);
			internalObject.KeyUp += new KeyEventHandler(WE_KeyUp);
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
			internalObject.ParentChanged += new EventHandler(WE_ParentChanged);
		}
    }
}
