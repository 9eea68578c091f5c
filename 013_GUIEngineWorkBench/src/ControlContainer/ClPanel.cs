/*
 * Wraps a Windows Forms Panel behind the workbench IPanel interface, so callers use workbench
 * interface types instead of native controls. Every property and method forwards to the one native
 * panel in internalObject and converts values on the way. Enums go through the Enum* translators,
 * and geometry, image, font, cursor and similar values are unwrapped from or rewrapped in Cl*
 * objects. Each constructor creates or adopts a panel, registers it as the base Control, and then
 * calls InitEvents. InitEvents hooks every native event to a private WE_ handler that re-raises a
 * same-named public event, rewrapping some event arguments. Equality, hashing and disposal also go
 * through the native panel, so two wrappers around one panel behave as one object.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using GUIEngine.WorkBench.ControlEventArgs;
using GUIEngine.WorkBench;


namespace GUIEngine.WorkBench.ControlContainer
{
	/// <summary>
	/// Implements IPanel by delegation rather than by inheriting from Panel. ClControlItem supplies
	/// Control, ID, Name, Context and Text, and the overridable Location, Size, Visible, Focus and
	/// InitForPopulation members that are replaced below.
	/// </summary>
	public class ClPanel : ClControlItem, IPanel, IDisposable
	{
		/// <summary>
		/// The single native panel behind every member. It is assigned only in the two constructors
		/// that build or adopt a panel, and its internal access lets other code in the assembly
		/// reach it directly.
		/// </summary>
		internal System.Windows.Forms.Panel internalObject;

		/// <summary>
		/// Returns the native panel typed as object; callers that need Panel members must cast it
		/// back.
		/// </summary>
		public object InternalObject
		{
			get
			{return internalObject;}
		}

		/// <summary>
		/// The same reference as internalObject. Because the field is already declared as Panel,
		/// the as-cast yields null only when the field itself is null.
		/// </summary>
		protected System.Windows.Forms.Panel NativeObject
		{
			get
			{return (internalObject as System.Windows.Forms.Panel);}
		}

		/// <summary>
		/// Panel keeps object's reference equality, so this is true only for the very same panel
		/// instance. An argument that is not a Panel becomes null through the as-cast and gives
		/// false. Unlike Equals below, it does not unwrap a ClPanel argument.
		/// </summary>
		public bool CompareWithPanel( object panel)
		{
			return (internalObject as System.Windows.Forms.Panel).Equals((panel as System.Windows.Forms.Panel));
		}

		/// <summary>
		/// Creates and owns a fresh panel. The field and the base Control are set before
		/// InitEvents, because InitEvents subscribes to events on internalObject.
		/// </summary>
		public ClPanel()
		{
			internalObject = new System.Windows.Forms.Panel();
			this.Control = internalObject;
			// Only this constructor sets ID; the adopting constructor further down leaves it as
			// the base class has it.
			ID = 7;
			InitEvents();
		}

		/// <summary>
		/// Chains to the parameterless constructor first, so the panel exists and its events are
		/// hooked before Name, Text and Context are assigned.
		/// </summary>
		public ClPanel(string Name, string Text, string Context):this
		()
		{
			this.Name = Name;
			// Goes through the Text property below, which writes both the native panel and the
			// base-class copy.
			this.Text = Text;
			this.Context = Context;
		}

		/// <summary>
		/// Ignores the requested location and size and leaves the panel's bounds as they are.
		/// Placement has to be done through Location, Size or SetBounds instead.
		/// </summary>
		public override void InitForPopulation(IPoint location, ISize size)
		{
			return;
		}

		/// <summary>
		/// Adopts an existing panel instead of creating one and subscribes to its events, but does
		/// not set ID. If two wrappers adopt the same panel, each hooks its own handlers, and each
		/// native event is then raised once through each wrapper.
		/// </summary>
		public ClPanel(System.Windows.Forms.Panel obj)
		{
			internalObject = obj;
			this.Control = internalObject;
			InitEvents();
		}
		
		public bool AutoSize
		{
			get
			{return (internalObject as System.Windows.Forms.Panel).AutoSize;}
			set
			{(internalObject as System.Windows.Forms.Panel).AutoSize=value;}
		}
		
		/// <summary>
		/// The getter passes the native value through I2W_AutoSizeMode, and the setter sends the
		/// workbench value through W2I_AutoSizeMode. Every enum-typed member in this class follows
		/// the same two-way pattern.
		/// </summary>
		public AutoSizeMode AutoSizeMode
		{
			get
			{return EnumAutoSizeMode.I2W_AutoSizeMode((internalObject as System.Windows.Forms.Panel).AutoSizeMode);}
			set
			{(internalObject as System.Windows.Forms.Panel).AutoSizeMode=EnumAutoSizeMode.W2I_AutoSizeMode(value);}
		}

		public BorderStyle BorderStyle
		{
			get
			{return EnumBorderStyle.I2W_BorderStyle((internalObject as System.Windows.Forms.Panel).BorderStyle);}
			set
			{(internalObject as System.Windows.Forms.Panel).BorderStyle=EnumBorderStyle.W2I_BorderStyle(value);}
		}

		public bool TabStop
		{
			get
			{return (internalObject as System.Windows.Forms.Panel).TabStop;}
			set
			{(internalObject as System.Windows.Forms.Panel).TabStop=value;}
		}

		/// <summary>
		/// Declared without override, so it hides the base Text. The setter keeps both in step by
		/// writing the native panel and base.Text, while a read goes only to the native panel. Code
		/// that holds a ClControlItem reference reads the base copy.
		/// </summary>
		public string Text
		{
			get
			{return (internalObject as System.Windows.Forms.Panel).Text;}
			set
			{(internalObject as System.Windows.Forms.Panel).Text=value;base.Text =value;}
		}

		public bool AutoScroll
		{
			get
			{return (internalObject as System.Windows.Forms.Panel).AutoScroll;}
			set
			{(internalObject as System.Windows.Forms.Panel).AutoScroll=value;}
		}

		/// <summary>
		/// Each read builds a fresh ClSize around the native margin. On write, a null or non-ClSize
		/// value is replaced by a new default ClSize. It is the only size setter in this class with
		/// that fallback; the others expect a real ClSize.
		/// </summary>
		public ISize AutoScrollMargin
		{
			get
			{return new ClSize((internalObject as System.Windows.Forms.Panel).AutoScrollMargin);}
			set
			{
				ClSize size = (value as ClSize) ?? new ClSize();
				(internalObject as System.Windows.Forms.Panel).AutoScrollMargin=size.NativeObject;
			}
		}

		/// <summary>
		/// Windows Forms reports AutoScrollPosition with negative coordinates once scrolled but
		/// takes positive ones when set. For example, after scrolling 50 pixels down, a read gives
		/// Y = -50, while setting Y = 50 scrolls to that spot.
		/// </summary>
		public IPoint AutoScrollPosition
		{
			get
			{return new ClPoint((internalObject as System.Windows.Forms.Panel).AutoScrollPosition);}
			set
			{
				ClPoint argument =(value as ClPoint);
				(internalObject as System.Windows.Forms.Panel).AutoScrollPosition=argument.NativeObject;
			}
		}

		public ISize AutoScrollMinSize
		{
			get
			{return new ClSize((internalObject as System.Windows.Forms.Panel).AutoScrollMinSize);}
			set
			{
				ClSize argument =(value as ClSize);
				(internalObject as System.Windows.Forms.Panel).AutoScrollMinSize=argument.NativeObject;
			}
		}

		/// <summary>
		/// Read-only. On a scrolling panel the display rectangle can be larger than ClientRectangle
		/// and is offset by the current scroll position.
		/// </summary>
		public IRectangle DisplayRectangle
		{
			get
			{return new ClRectangle((internalObject as System.Windows.Forms.Panel).DisplayRectangle);}
		}

		/// <summary>
		/// Wraps the native scroll-properties object in a new ClHScrollProperties on every read;
		/// VerticalScroll below does the same for the vertical bar.
		/// </summary>
		public IHScrollProperties HorizontalScroll
		{
			get
			{return new ClHScrollProperties((internalObject as System.Windows.Forms.Panel).HorizontalScroll);}
		}

		public IVScrollProperties VerticalScroll
		{
			get
			{return new ClVScrollProperties((internalObject as System.Windows.Forms.Panel).VerticalScroll);}
		}
		
		public bool AllowDrop
		{
			get
			{return (internalObject as System.Windows.Forms.Panel).AllowDrop;}
			set
			{(internalObject as System.Windows.Forms.Panel).AllowDrop=value;}
		}
		
		public AnchorStyles Anchor
		{
			get
			{return EnumAnchorStyles.I2W_AnchorStyles((internalObject as System.Windows.Forms.Panel).Anchor);}
			set
			{(internalObject as System.Windows.Forms.Panel).Anchor=EnumAnchorStyles.W2I_AnchorStyles(value);}
		}
		
		public IPoint AutoScrollOffset
		{
			get
			{return new ClPoint((internalObject as System.Windows.Forms.Panel).AutoScrollOffset);}
			set
			{
				ClPoint argument =(value as ClPoint);
				(internalObject as System.Windows.Forms.Panel).AutoScrollOffset=argument.NativeObject;
			}
		}
		
		public System.Drawing.Color BackColor
		{
			get
			{return (internalObject as System.Windows.Forms.Panel).BackColor;}
			set
			{(internalObject as System.Windows.Forms.Panel).BackColor=value;}
		}
		
		/// <summary>
		/// A read always builds a ClImage, even when no image is set. Writing null or a non-ClImage
		/// clears the image, because the as-cast yields null and the setter maps that to a null
		/// native image.
		/// </summary>
		public IImage BackgroundImage
		{
			get
			{return new ClImage((internalObject as System.Windows.Forms.Panel).BackgroundImage);}
			set
			{
			    ClImage argument =(value as ClImage);
				(internalObject as System.Windows.Forms.Panel).BackgroundImage=argument == null ? null : argument.NativeObject;
			}
		}
			
		public ImageLayout BackgroundImageLayout
		{
			get
			{return EnumImageLayout.I2W_ImageLayout((internalObject as System.Windows.Forms.Panel).BackgroundImageLayout);}
			set
			{(internalObject as System.Windows.Forms.Panel).BackgroundImageLayout=EnumImageLayout.W2I_ImageLayout(value);}
		}
		
		/// <summary>
		/// Read-only and equal to Top plus Height; for example, Top 10 and Height 40 give Bottom
		/// 60. Right below is Left plus Width in the same way.
		/// </summary>
		public int Bottom
		{
			get
			{return (internalObject as System.Windows.Forms.Panel).Bottom;}
		}
		
		/// <summary>
		/// Moves and resizes in one step. The value must be a ClRectangle, whose NativeObject
		/// supplies the native rectangle.
		/// </summary>
		public IRectangle Bounds
		{
			get
			{return new ClRectangle((internalObject as System.Windows.Forms.Panel).Bounds);}
			set
			{
				ClRectangle argument =(value as ClRectangle);
				(internalObject as System.Windows.Forms.Panel).Bounds=argument.NativeObject;
			}
		}
		
		public bool CanFocus
		{
			get
			{return (internalObject as System.Windows.Forms.Panel).CanFocus;}
		}
		
		public bool CanSelect
		{
			get
			{return (internalObject as System.Windows.Forms.Panel).CanSelect;}
		}
		
		public bool Capture
		{
			get
			{return (internalObject as System.Windows.Forms.Panel).Capture;}
			set
			{(internalObject as System.Windows.Forms.Panel).Capture=value;}
		}
		
		public bool CausesValidation
		{
			get
			{return (internalObject as System.Windows.Forms.Panel).CausesValidation;}
			set
			{(internalObject as System.Windows.Forms.Panel).CausesValidation=value;}
		}
		
		public IRectangle ClientRectangle
		{
			get
			{return new ClRectangle((internalObject as System.Windows.Forms.Panel).ClientRectangle);}
		}
		
		public ISize ClientSize
		{
			get
			{return new ClSize((internalObject as System.Windows.Forms.Panel).ClientSize);}
			set
			{
				ClSize argument =(value as ClSize);
				(internalObject as System.Windows.Forms.Panel).ClientSize=argument.NativeObject;
			}
		}
		
		public string CompanyName
		{
			get
			{return (internalObject as System.Windows.Forms.Panel).CompanyName;}
		}
		
		public bool ContainsFocus
		{
			get
			{return (internalObject as System.Windows.Forms.Panel).ContainsFocus;}
		}
		
		/// <summary>
		/// A read wraps whatever menu the native panel holds, including none. A write expects a
		/// ClContextMenu.
		/// </summary>
		public IContextMenu ContextMenu
		{
			get
			{return new ClContextMenu((internalObject as System.Windows.Forms.Panel).ContextMenu);}
			set
			{
				ClContextMenu argument =(value as ClContextMenu);
				(internalObject as System.Windows.Forms.Panel).ContextMenu=argument.NativeObject;
			}
		}
		
		/// <summary>
		/// Wraps the native child collection in a new ClControlCollection on each read.
		/// </summary>
		public IControlCollection Controls
		{
			get
			{return new ClControlCollection((internalObject as System.Windows.Forms.Panel).Controls);}
		}
		
		public bool Created
		{
			get
			{return (internalObject as System.Windows.Forms.Panel).Created;}
		}
		
		public ICursor Cursor
		{
			get
			{return new ClCursor((internalObject as System.Windows.Forms.Panel).Cursor);}
			set
			{
				ClCursor argument =(value as ClCursor);
				(internalObject as System.Windows.Forms.Panel).Cursor=argument.NativeObject;
			}
		}
		
		public IControlBindingsCollection DataBindings
		{
			get
			{return new ClControlBindingsCollection((internalObject as System.Windows.Forms.Panel).DataBindings);}
		}
		
		/// <summary>
		/// Both IsDisposed and Disposing forward to the native panel, so they reflect a call to
		/// Dispose below as well as disposal carried out by a parent control.
		/// </summary>
		public bool IsDisposed
		{
			get
			{return (internalObject as System.Windows.Forms.Panel).IsDisposed;}
		}
		
		public bool Disposing
		{
			get
			{return (internalObject as System.Windows.Forms.Panel).Disposing;}
		}
		
		public DockStyle Dock
		{
			get
			{return EnumDockStyle.I2W_DockStyle((internalObject as System.Windows.Forms.Panel).Dock);}
			set
			{(internalObject as System.Windows.Forms.Panel).Dock=EnumDockStyle.W2I_DockStyle(value);}
		}
		
		public bool Enabled
		{
			get
			{return (internalObject as System.Windows.Forms.Panel).Enabled;}
			set
			{(internalObject as System.Windows.Forms.Panel).Enabled=value;}
		}
		
		public bool Focused
		{
			get
			{return (internalObject as System.Windows.Forms.Panel).Focused;}
		}
		
		public IFont Font
		{
			get
			{return new ClFont((internalObject as System.Windows.Forms.Panel).Font);}
			set
			{
				ClFont argument =(value as ClFont);
				(internalObject as System.Windows.Forms.Panel).Font=argument.NativeObject;
			}
		}
		
		public System.Drawing.Color ForeColor
		{
			get
			{return (internalObject as System.Windows.Forms.Panel).ForeColor;}
			set
			{(internalObject as System.Windows.Forms.Panel).ForeColor=value;}
		}
		
		/// <summary>
		/// Reading Handle forces the native window to be created if it does not exist yet. That
		/// also turns IsHandleCreated true, which changes the path Invoke takes.
		/// </summary>
		public IntPtr Handle
		{
			get
			{return (internalObject as System.Windows.Forms.Panel).Handle;}
		}
		
		public bool HasChildren
		{
			get
			{return (internalObject as System.Windows.Forms.Panel).HasChildren;}
		}
		
		public int Height
		{
			get
			{return (internalObject as System.Windows.Forms.Panel).Height;}
			set
			{(internalObject as System.Windows.Forms.Panel).Height=value;}
		}
		
		public bool IsHandleCreated
		{
			get
			{return (internalObject as System.Windows.Forms.Panel).IsHandleCreated;}
		}
		
		/// <summary>
		/// True when the caller runs on a thread other than the one that created the panel's
		/// handle.
		/// </summary>
		public bool InvokeRequired
		{
			get
			{return (internalObject as System.Windows.Forms.Panel).InvokeRequired;}
		}
		
		public bool IsAccessible
		{
			get
			{return (internalObject as System.Windows.Forms.Panel).IsAccessible;}
			set
			{(internalObject as System.Windows.Forms.Panel).IsAccessible=value;}
		}
		
		public bool IsMirrored
		{
			get
			{return (internalObject as System.Windows.Forms.Panel).IsMirrored;}
		}
		
		public int Left
		{
			get
			{return (internalObject as System.Windows.Forms.Panel).Left;}
			set
			{(internalObject as System.Windows.Forms.Panel).Left=value;}
		}

		/// <summary>
		/// Overrides the ClControlItem member, so code typed to the base class also reaches the
		/// native panel. The value must be a ClPoint.
		/// </summary>
		public override IPoint Location
		{
			get
			{return new ClPoint((internalObject as System.Windows.Forms.Panel).Location);}
			set
			{
				ClPoint argument =(value as ClPoint);
				(internalObject as System.Windows.Forms.Panel).Location=argument.NativeObject;
			}
		}
		
		public ISize MaximumSize
		{
			get
			{return new ClSize((internalObject as System.Windows.Forms.Panel).MaximumSize);}
			set
			{
				ClSize argument =(value as ClSize);
				(internalObject as System.Windows.Forms.Panel).MaximumSize=argument.NativeObject;
			}
		}
		
		public ISize MinimumSize
		{
			get
			{return new ClSize((internalObject as System.Windows.Forms.Panel).MinimumSize);}
			set
			{
				ClSize argument =(value as ClSize);
				(internalObject as System.Windows.Forms.Panel).MinimumSize=argument.NativeObject;
			}
		}

		/// <summary>
		/// A read always builds a ClControl, including when the panel has no parent. On write, a
		/// null or non-ClControl value detaches the panel from its parent. Otherwise the wrapper's
		/// NativeObject is cast to Control and becomes the new parent.
		/// </summary>
		public IControl Parent
		{
			get
			{return new ClControl((internalObject as System.Windows.Forms.Panel).Parent);}
			set
			{
				ClControl argument =(value as ClControl);
				(internalObject as System.Windows.Forms.Panel).Parent=argument == null ? null : argument.NativeObject as System.Windows.Forms.Control;
			}
		}
		
		public string ProductName
		{
			get
			{return (internalObject as System.Windows.Forms.Panel).ProductName;}
		}
		
		public string ProductVersion
		{
			get
			{return (internalObject as System.Windows.Forms.Panel).ProductVersion;}
		}
		
		public bool RecreatingHandle
		{
			get
			{return (internalObject as System.Windows.Forms.Panel).RecreatingHandle;}
		}
		
		public IRegion Region
		{
			get
			{return new ClRegion((internalObject as System.Windows.Forms.Panel).Region);}
			set
			{
				ClRegion argument =(value as ClRegion);
				(internalObject as System.Windows.Forms.Panel).Region=argument.NativeObject;
			}
		}
		
		public int Right
		{
			get
			{return (internalObject as System.Windows.Forms.Panel).Right;}
		}
		
		public RightToLeft RightToLeft
		{
			get
			{return EnumRightToLeft.I2W_RightToLeft((internalObject as System.Windows.Forms.Panel).RightToLeft);}
			set
			{(internalObject as System.Windows.Forms.Panel).RightToLeft=EnumRightToLeft.W2I_RightToLeft(value);}
		}
		
		public System.ComponentModel.ISite Site
		{
			get
			{return (internalObject as System.Windows.Forms.Panel).Site;}
			set
			{(internalObject as System.Windows.Forms.Panel).Site=value;}
		}
		
		/// <summary>
		/// Like Location, this overrides the base member, and the value must be a ClSize.
		/// </summary>
		public override ISize Size
		{
			get
			{return new ClSize((internalObject as System.Windows.Forms.Panel).Size);}
			set
			{
				ClSize argument =(value as ClSize);
				(internalObject as System.Windows.Forms.Panel).Size=argument.NativeObject;
			}
		}

		public int TabIndex
		{
			get
			{return (internalObject as System.Windows.Forms.Panel).TabIndex;}
			set
			{(internalObject as System.Windows.Forms.Panel).TabIndex=value;}
		}
		
		public object Tag
		{
			get
			{return (internalObject as System.Windows.Forms.Panel).Tag;}
			set
			{(internalObject as System.Windows.Forms.Panel).Tag=value;}
		}
		
		public int Top
		{
			get
			{return (internalObject as System.Windows.Forms.Panel).Top;}
			set
			{(internalObject as System.Windows.Forms.Panel).Top=value;}
		}
		
		/// <summary>
		/// Wraps the outermost parent in the chain, which can be the panel itself when it has no
		/// parent.
		/// </summary>
		public IControl TopLevelControl
		{
			get
			{return new ClControl((internalObject as System.Windows.Forms.Panel).TopLevelControl);}
		}
		
		public bool UseWaitCursor
		{
			get
			{return (internalObject as System.Windows.Forms.Panel).UseWaitCursor;}
			set
			{(internalObject as System.Windows.Forms.Panel).UseWaitCursor=value;}
		}
		
		/// <summary>
		/// A read reflects the whole parent chain: it returns false while any parent is hidden,
		/// even if the panel's own flag is set.
		/// </summary>
		public override bool Visible
		{
			get
			{return (internalObject as System.Windows.Forms.Panel).Visible;}
			set
			{(internalObject as System.Windows.Forms.Panel).Visible=value;}
		}
		
		public int Width
		{
			get
			{return (internalObject as System.Windows.Forms.Panel).Width;}
			set
			{(internalObject as System.Windows.Forms.Panel).Width=value;}
		}
		
		public ISize PreferredSize
		{
			get
			{return new ClSize((internalObject as System.Windows.Forms.Panel).PreferredSize);}
		}
	
		
		/// <summary>
		/// Unwraps the ClControl argument to its native control and scrolls this panel to bring
		/// that child into view. Windows Forms acts on this only when AutoScroll is on and a scroll
		/// bar is showing.
		/// </summary>
		public void ScrollControlIntoView(IControl activeControl)
		{
			ClControl argument =(activeControl as ClControl);
			(internalObject as System.Windows.Forms.Panel).ScrollControlIntoView(argument.NativeObject as System.Windows.Forms.Control);
		}
		
		/// <summary>
		/// Sets the same margin as the AutoScrollMargin property, but from two numbers instead of a
		/// ClSize. Windows Forms treats negative values as zero, so (-5, 10) becomes (0, 10).
		/// </summary>
		public void SetAutoScrollMargin(int x, int y)
		{
			(internalObject as System.Windows.Forms.Panel).SetAutoScrollMargin(x, y);
			return;
		}
		
		public void ResetImeMode()
		{
			(internalObject as System.Windows.Forms.Panel).ResetImeMode();
			return;
		}
		
		/// <summary>
		/// Converts a screen point to this panel's client coordinates. For example, if the client
		/// origin sits at screen (100,200), screen (130,250) maps to (30,50). PointToScreen below
		/// is the inverse.
		/// </summary>
		public IPoint PointToClient(IPoint p)
		{
			ClPoint Point =(p as ClPoint);
			return new ClPoint((internalObject as System.Windows.Forms.Panel).PointToClient(Point.NativeObject));
		}
		
		public void ResetBackColor()
		{
			(internalObject as System.Windows.Forms.Panel).ResetBackColor();
			return;
		}
		
		public void ResetCursor()
		{
			(internalObject as System.Windows.Forms.Panel).ResetCursor();
			return;
		}
		
		public void ResetFont()
		{
			(internalObject as System.Windows.Forms.Panel).ResetFont();
			return;
		}
		
		public void ResetForeColor()
		{
			(internalObject as System.Windows.Forms.Panel).ResetForeColor();
			return;
		}
		
		public void ResetRightToLeft()
		{
			(internalObject as System.Windows.Forms.Panel).ResetRightToLeft();
			return;
		}
		
		public void Refresh()
		{
			(internalObject as System.Windows.Forms.Panel).Refresh();
			return;
		}
		
		public void ResetText()
		{
			(internalObject as System.Windows.Forms.Panel).ResetText();
			return;
		}
		
		/// <summary>
		/// Pairs with SuspendLayout. Without arguments it also performs any layout that was held
		/// back, while the overload given false only lifts the suspension.
		/// </summary>
		public void ResumeLayout()
		{
			(internalObject as System.Windows.Forms.Panel).ResumeLayout();
			return;
		}
		
		public void ResumeLayout(bool performLayout)
		{
			(internalObject as System.Windows.Forms.Panel).ResumeLayout(performLayout);
			return;
		}
		
		public void SetBounds(int x, int y, int width, int height)
		{
			(internalObject as System.Windows.Forms.Panel).SetBounds(x, y, width, height);
			return;
		}
		
		/// <summary>
		/// Suspensions nest, so each call needs a matching ResumeLayout before layout runs again
		/// for this panel.
		/// </summary>
		public void SuspendLayout()
		{
			(internalObject as System.Windows.Forms.Panel).SuspendLayout();
			return;
		}
		
		public void PerformLayout()
		{
			(internalObject as System.Windows.Forms.Panel).PerformLayout();
			return;
		}
		
		/// <summary>
		/// Unwraps the affected control to its native control and passes the property name through
		/// unchanged to the layout pass.
		/// </summary>
		public void PerformLayout(IControl affectedControl, string affectedProperty)
		{
			ClControl Control =(affectedControl as ClControl);
			(internalObject as System.Windows.Forms.Panel).PerformLayout(Control.NativeObject as System.Windows.Forms.Control, affectedProperty);
			return;
		}
		
		public IPoint PointToScreen(IPoint p)
		{
			ClPoint Point =(p as ClPoint);
			return new ClPoint((internalObject as System.Windows.Forms.Panel).PointToScreen(Point.NativeObject));
		}
		
		/// <summary>
		/// Converts a screen rectangle to client coordinates using the same offset as
		/// PointToClient; RectangleToScreen below does the reverse.
		/// </summary>
		public IRectangle RectangleToClient(IRectangle r)
		{
			ClRectangle Param =(r as ClRectangle);
			return new ClRectangle((internalObject as System.Windows.Forms.Panel).RectangleToClient(Param.NativeObject));
		}
		
		public IRectangle RectangleToScreen(IRectangle r)
		{
			ClRectangle Param =(r as ClRectangle);
			return new ClRectangle((internalObject as System.Windows.Forms.Panel).RectangleToScreen(Param.NativeObject));
		}
		
		/// <summary>
		/// Uses one ratio for both axes. For example, ratio 2 turns a 100 by 50 panel at (10,10)
		/// into a 200 by 100 panel at (20,20), and its children are scaled as well.
		/// </summary>
		public void Scale(float ratio)
		{
			(internalObject as System.Windows.Forms.Panel).Scale(new System.Drawing.SizeF(ratio,ratio));
			return;
		}
		/// <summary>
		/// Scales the axes separately; dx 1 and dy 0.5 halve only the height and the vertical
		/// position.
		/// </summary>
		public void Scale(float dx, float dy)
		{
			(internalObject as System.Windows.Forms.Panel).Scale(new System.Drawing.SizeF(dx,dy));
			return;
		}
		public void Scale(System.Drawing.SizeF factor)
		{
			(internalObject as System.Windows.Forms.Panel).Scale(factor);
			return;
		}

		public void Select()
		{
			(internalObject as System.Windows.Forms.Panel).Select();
			return;
		}

		public void SendToBack()
		{
			(internalObject as System.Windows.Forms.Panel).SendToBack();
			return;
		}

		public void Show()
		{
			(internalObject as System.Windows.Forms.Panel).Show();
			return;
		}
		
		public void Update()
		{
			(internalObject as System.Windows.Forms.Panel).Update();
			return;
		}
		
		/// <summary>
		/// Queues the delegate on the panel's UI thread and returns at once. Unlike Invoke below,
		/// it always goes through the native panel, so the panel needs a handle.
		/// </summary>
		public IAsyncResult BeginInvoke(Delegate method, object[] args)
		{
			return (internalObject as System.Windows.Forms.Panel).BeginInvoke(method, args);
		}

		public bool Contains(IControl ctl)
		{
			ClControl control = (ctl as ClControl);
			return (internalObject as System.Windows.Forms.Panel).Contains(control.NativeObject as System.Windows.Forms.Control);
		}

		/// <summary>
		/// Wraps a Graphics newly created for the panel in a Surface.
		/// </summary>
		public ISurface CreateGraphics()
		{
			return new Surface((internalObject as System.Windows.Forms.Panel).CreateGraphics());
		}

		/// <summary>
		/// Waits until the BeginInvoke call behind asyncResult finishes, then returns its result.
		/// </summary>
		public object EndInvoke(IAsyncResult asyncResult)
		{
			return (internalObject as System.Windows.Forms.Panel).EndInvoke(asyncResult);
		}

		/// <summary>
		/// Overrides the base member and returns whether the native panel took focus.
		/// </summary>
		public override bool Focus()
		{
			return (internalObject as System.Windows.Forms.Panel).Focus();
		}
		
		public void Invalidate()
		{
			(internalObject as System.Windows.Forms.Panel).Invalidate();
			return;
		}
		
		public void Invalidate(bool invalidateChildren)
		{
			(internalObject as System.Windows.Forms.Panel).Invalidate(invalidateChildren);
			return;
		}
		/// <summary>
		/// Runs the delegate synchronously. With a window handle, the call is marshalled through
		/// the native panel's Invoke. Control.Invoke cannot marshal before a handle exists, so in
		/// that case the call goes to MainInvoke on the shared Invoker instance instead. Reading
		/// Handle switches later calls to the first path.
		/// </summary>
		public object Invoke(Delegate method, object[] args)
		{
			if (internalObject.IsHandleCreated)
				return (internalObject as System.Windows.Forms.Panel).Invoke(method, args);
			else
				return ObjectStore.ui.Invoker.Instance.MainInvoke(method, args);
		}

			
		
		public IAsyncResult BeginInvoke(Delegate method)
		{
			return (internalObject as System.Windows.Forms.Panel).BeginInvoke(method);
		}
	
		public void BringToFront()
		{
			(internalObject as System.Windows.Forms.Panel).BringToFront();
			return;
		}
		
		public void CreateControl()
		{
			(internalObject as System.Windows.Forms.Panel).CreateControl();
			return;
		}
		
		/// <summary>
		/// Translates the allowed effects to the native enum, then starts the drag. The call blocks
		/// until the drop ends, and the effect the target chose is translated back.
		/// </summary>
		public DragDropEffects DoDragDrop(object data, DragDropEffects allowedEffects)
		{			
			return EnumDragDropEffects.I2W_DragDropEffects((internalObject as System.Windows.Forms.Panel).DoDragDrop(data, EnumDragDropEffects.W2I_EnumDragDropEffects(allowedEffects)));
		}
	
		/// <summary>
		/// Both arguments must be the workbench wrappers. The panel is rendered into the bitmap
		/// inside the target bounds.
		/// </summary>
		public void DrawToBitmap(IBitmap bitmap, IRectangle targetBounds)
		{
			ClBitmap BitMap =(bitmap as ClBitmap);
			ClRectangle TargetBounds =(targetBounds as ClRectangle);
			(internalObject as System.Windows.Forms.Panel).DrawToBitmap(BitMap.NativeObject, TargetBounds.NativeObject);
			return;
		}
		
		/// <summary>
		/// Wraps the containing form in a Document; the wrapper is built whether or not a form was
		/// found.
		/// </summary>
		public IDocument FindForm()
		{
			return new Document((internalObject as System.Windows.Forms.Panel).FindForm());
		}
		
		/// <summary>
		/// The point is in this panel's client coordinates. The result is wrapped even when no
		/// child lies at that point.
		/// </summary>
		public IControl GetChildAtPoint(IPoint pt)
		{
			ClPoint point =(pt as ClPoint);
			return new ClControl((internalObject as System.Windows.Forms.Panel).GetChildAtPoint(point.NativeObject));
		}
		
		/// <summary>
		/// Walks the tab order among the panel's children, starting from ctl and moving forward or
		/// back.
		/// </summary>
		public IControl GetNextControl(IControl ctl, bool forward)
		{
			ClControl control =(ctl as ClControl);
			return new ClControl((internalObject as System.Windows.Forms.Panel).GetNextControl(control.NativeObject as System.Windows.Forms.Control, forward));
		}
		
		public void Hide()
		{
			(internalObject as System.Windows.Forms.Panel).Hide();
			return;
		}
		
		/// <summary>
		/// Marks only the given region for repainting; a later Paint event draws it. The overloads
		/// below do the same for rectangles, optionally including children.
		/// </summary>
		public void Invalidate(IRegion region)
		{
			ClRegion Region =(region as ClRegion);
			(internalObject as System.Windows.Forms.Panel).Invalidate(Region.NativeObject);
			return;
		}
		
		public void Invalidate(IRegion region, bool invalidateChildren)
		{
			ClRegion Region =(region as ClRegion);
			(internalObject as System.Windows.Forms.Panel).Invalidate(Region.NativeObject, invalidateChildren);
			return;
		}
		
		public void Invalidate(IRectangle rc)
		{
			ClRectangle Param =(rc as ClRectangle);
			(internalObject as System.Windows.Forms.Panel).Invalidate(Param.NativeObject);
			return;
		}
		
		public void Invalidate(IRectangle rc, bool invalidateChildren)
		{
			ClRectangle Param =(rc as ClRectangle);
			(internalObject as System.Windows.Forms.Panel).Invalidate(Param.NativeObject, invalidateChildren);
			return;
		}
		
		/// <summary>
		/// Uses the same handle check as the two-argument Invoke, for delegates that take no
		/// arguments.
		/// </summary>
		public object Invoke(Delegate method)
		{
			if (internalObject.IsHandleCreated)
				return (internalObject as System.Windows.Forms.Panel).Invoke(method);
			else
				return ObjectStore.ui.Invoker.Instance.MainInvoke(method);
		}
		
		/// <summary>
		/// Asks the native panel what size it would take within the proposed size; the argument
		/// must be a ClSize.
		/// </summary>
		public ISize GetPreferredSize(ISize proposedSize)
		{
			ClSize size =(proposedSize as ClSize);
			return new ClSize((internalObject as System.Windows.Forms.Panel).GetPreferredSize(size.NativeObject));
		}
		
		public void ResetBindings()
		{
			(internalObject as System.Windows.Forms.Panel).ResetBindings();
			return;
		}
	
		/// <summary>
		/// Disposes the native panel and its children. This raises the native Disposed event and so
		/// this wrapper's Disposed event; the WE_ handlers stay attached.
		/// </summary>
		public void Dispose()
		{
			(internalObject as System.Windows.Forms.Panel).Dispose();
		}
		
		/// <summary>
		/// Unwraps another ClPanel so that two wrappers around one panel compare equal. Any other
		/// argument, including a raw Panel, is compared directly, so a wrapper also equals its own
		/// native panel. Wrappers around different panels never match, because Panel compares by
		/// reference.
		/// </summary>
		public override bool Equals(object obj)
		{
			ClPanel other = obj as ClPanel;
			return (internalObject as System.Windows.Forms.Panel).Equals(other != null ? other.internalObject : obj);
		}
		
		/// <summary>
		/// Taken from the native panel so that it agrees with Equals: wrappers that are equal by
		/// Equals share a hash code.
		/// </summary>
		public override int GetHashCode()
		{
			return (internalObject as System.Windows.Forms.Panel).GetHashCode();
		}
		
		/// <summary>
		/// Control.SetStyle is protected, so it is found by reflection on the panel's runtime type
		/// with non-public instance binding flags and then invoked. The workbench flag is
		/// translated first, since the native method takes System.Windows.Forms.ControlStyles.
		/// </summary>
		public void SetStyle(ControlStyles flag, bool value)
		{
			System.Windows.Forms.ControlStyles TranslatedStyles = EnumControlStyles.W2I_ControlStyles(flag);
			Type Base = (internalObject as System.Windows.Forms.Panel).GetType();
			System.Reflection.BindingFlags Flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
			System.Reflection.MethodInfo Info = Base.GetMethod("SetStyle", Flags);
			Info.Invoke((internalObject as System.Windows.Forms.Panel), new object[]{TranslatedStyles, value});
			return;
		}
		
		/// <summary>
		/// Also protected, so it is reached the same way. Calling it after SetStyle reapplies the
		/// style bits to a handle that already exists.
		/// </summary>
		public void UpdateStyles()
		{
			Type Base = (internalObject as System.Windows.Forms.Panel).GetType();
			System.Reflection.BindingFlags Flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
			System.Reflection.MethodInfo Info = Base.GetMethod("UpdateStyles", Flags);
			Info.Invoke((internalObject as System.Windows.Forms.Panel), null);
			return;
		}
		
			//Events Associated
		public event EventAutoSizeChanged AutoSizeChanged;

		/// <summary>
		/// Each WE_ handler runs on its native event and forwards to the matching public event only
		/// when someone has subscribed. The sender passed on is the native panel, not this wrapper,
		/// so subscribers must compare it with InternalObject or use Equals.
		/// </summary>
		private void WE_AutoSizeChanged(object sender, EventArgs e)
		{
			if (AutoSizeChanged != null)
				AutoSizeChanged(sender, e);
		}
			
		public event EventKeyUp	KeyUp;
			
		private void WE_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Key arguments are rewrapped in ClKeyEventArgs, while KeyPress below passes the
			// native KeyPressEventArgs through unchanged.
			ClKeyEventArgs KeyEvent =  new ClKeyEventArgs(e);
			if (KeyUp!= null)
				KeyUp(sender, KeyEvent);
		}

		public event EventKeyDown	KeyDown;
			
		private void WE_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			ClKeyEventArgs KeyEvent =  new ClKeyEventArgs(e);
			if (KeyDown != null)
				KeyDown(sender, KeyEvent);
		}

		public event EventKeyPress KeyPress;
			
		private void WE_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if (KeyPress != null)
				KeyPress(sender, e);
		}
			
		public event EventTextChanged	TextChanged;
			
		private void WE_TextChanged(object sender, System.EventArgs e)
		{
			if (TextChanged != null)
				TextChanged(sender, e);
		}

			
		public event EventScroll Scroll;
			
		private void WE_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
		{
			// Scroll arguments are rewrapped as ClScrollEventArgs. The native event fires when the
			// user scrolls a panel that has AutoScroll on.
			ClScrollEventArgs ScrollEvent =  new ClScrollEventArgs(e);
			if (Scroll != null)
				Scroll(sender, ScrollEvent);
		}

		public event EventBackColorChanged BackColorChanged;
			
		private void WE_BackColorChanged(object sender, System.EventArgs e)
		{
			if (BackColorChanged != null)
				BackColorChanged(sender, e);
		}
			
		public event EventBackgroundImageChanged BackgroundImageChanged;
		private void WE_BackgroundImageChanged(object sender, System.EventArgs e)
		{
			if (BackgroundImageChanged != null)
				BackgroundImageChanged(sender, e);
		}
			
		public event EventBackgroundImageLayoutChanged BackgroundImageLayoutChanged;
		private void WE_BackgroundImageLayoutChanged(object sender, System.EventArgs e)
		{
			if (BackgroundImageLayoutChanged != null)
				BackgroundImageLayoutChanged(sender, e);
		}
			
		public event EventBindingContextChanged BindingContextChanged;
		private void WE_BindingContextChanged(object sender, System.EventArgs e)
		{
			if (BindingContextChanged != null)
				BindingContextChanged(sender, e);
		}
		public event EventCausesValidationChanged CausesValidationChanged;
		private void WE_CausesValidationChanged(object sender, System.EventArgs e)
		{
			if (CausesValidationChanged != null)
				CausesValidationChanged(sender, e);
		}
			
		public event EventClientSizeChanged ClientSizeChanged;
		private void WE_ClientSizeChanged(object sender, System.EventArgs e)
		{
			if (ClientSizeChanged != null)
				ClientSizeChanged(sender, e);
		}
			
		public event EventContextMenuChanged ContextMenuChanged;
		private void WE_ContextMenuChanged(object sender, System.EventArgs e)
		{
			if (ContextMenuChanged != null)
				ContextMenuChanged(sender, e);
		}
		public event EventCursorChanged CursorChanged;
		private void WE_CursorChanged(object sender, System.EventArgs e)
		{
			if (CursorChanged != null)
				CursorChanged(sender, e);
		}
			
		public event EventDockChanged DockChanged;
		private void WE_DockChanged(object sender, System.EventArgs e)
		{
			if (DockChanged != null)
				DockChanged(sender, e);
		}
			
		public event EventEnabledChanged EnabledChanged;
		private void WE_EnabledChanged(object sender, System.EventArgs e)
		{
			if (EnabledChanged != null)
				EnabledChanged(sender, e);
		}
			
		public event EventFontChanged FontChanged;
		private void WE_FontChanged(object sender, System.EventArgs e)
		{
			if (FontChanged != null)
				FontChanged(sender, e);
		}
			
		public event EventForeColorChanged ForeColorChanged;
		private void WE_ForeColorChanged(object sender, System.EventArgs e)
		{
			if (ForeColorChanged != null)
				ForeColorChanged(sender, e);
		}
		public event EventLocationChanged LocationChanged;
		private void WE_LocationChanged(object sender, System.EventArgs e)
		{
			if (LocationChanged != null)
				LocationChanged(sender, e);
		}
			
		public event EventMarginChanged MarginChanged;
		private void WE_MarginChanged(object sender, System.EventArgs e)
		{
			if (MarginChanged != null)
				MarginChanged(sender, e);
		}
			
		public event EventRegionChanged RegionChanged;
		private void WE_RegionChanged(object sender, System.EventArgs e)
		{
			if (RegionChanged != null)
				RegionChanged(sender, e);
		}
			
		public event EventRightToLeftChanged RightToLeftChanged;
		private void WE_RightToLeftChanged(object sender, System.EventArgs e)
		{
			if (RightToLeftChanged != null)
				RightToLeftChanged(sender, e);
		}
		public event EventSizeChanged SizeChanged;
		private void WE_SizeChanged(object sender, System.EventArgs e)
		{
			if (SizeChanged != null)
				SizeChanged(sender, e);
		}
		public event EventTabIndexChanged TabIndexChanged;
		private void WE_TabIndexChanged(object sender, System.EventArgs e)
		{
			if (TabIndexChanged != null)
				TabIndexChanged(sender, e);
		}
		public event EventTabStopChanged TabStopChanged;
		private void WE_TabStopChanged(object sender, System.EventArgs e)
		{
			if (TabStopChanged != null)
				TabStopChanged(sender, e);
		}
		public event EventVisibleChanged VisibleChanged;
		private void WE_VisibleChanged(object sender, System.EventArgs e)
		{
			if (VisibleChanged != null)
				VisibleChanged(sender, e);
		}
		public event EventClick	Click;
			
		private void WE_Click(object sender, EventArgs e)
		{
			if (Click != null)
				Click(sender, e);
		}
			
		/// <summary>
		/// All four drag events pass the native arguments through without wrapping. A DragEnter or
		/// DragOver handler must set Effect on them for Windows Forms to accept a drop.
		/// </summary>
		public event EventDragDrop DragDrop;
		private void WE_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			if (DragDrop != null)
				DragDrop(sender, e);
		}
		public event EventDragEnter	DragEnter;
		private void WE_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			if (DragEnter != null)
				DragEnter(sender, e);
		}
			
		public event EventDragOver DragOver;
		private void WE_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
		{
			if (DragOver != null)
				DragOver(sender, e);
		}
			
		public event EventDragLeave DragLeave;
		private void WE_DragLeave(object sender, System.EventArgs e)
		{
			if (DragLeave != null)
				DragLeave(sender, e);
		}
			
		public event EventPaint	Paint;
			
		private void WE_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// Rewrapped in ClPaintEventArgs; the Graphics inside the native arguments is valid
			// only for the duration of this call.
			ClPaintEventArgs PaintEvent =  new ClPaintEventArgs(e);
			if (Paint != null)
				Paint(sender, PaintEvent);
		}
			
		public event EventDoubleClick DoubleClick;
		private void WE_DoubleClick(object sender, System.EventArgs e)
		{
			if (DoubleClick != null)
				DoubleClick(sender, e);
		}
			
		public event EventEnter	Enter;
			
		private void WE_Enter(object sender, EventArgs e)
		{
			if (Enter != null)
				Enter(sender, e);
		}

		/// <summary>
		/// GotFocus and LostFocus are the low-level focus events. Enter and Leave fire when focus
		/// moves into or out of the panel or any of its children.
		/// </summary>
		public event EventGotFocus GotFocus;
		private void WE_GotFocus(object sender, System.EventArgs e)
		{
			if (GotFocus != null)
				GotFocus(sender, e);
		}
		public event EventLeave	Leave;
			
		private void WE_Leave(object sender, EventArgs e)
		{
			if (Leave != null)
				Leave(sender, e);
		}

		public event EventLostFocus LostFocus;
		private void WE_LostFocus(object sender, System.EventArgs e)
		{
			if (LostFocus != null)
				LostFocus(sender, e);
		}
		public event EventMouseClick MouseClick;
			
		private void WE_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Mouse events rewrap their arguments in ClMouseEventArgs, except MouseEnter,
			// MouseLeave, MouseHover and MouseCaptureChanged, which carry plain EventArgs.
			ClMouseEventArgs MouseEv = new ClMouseEventArgs(e);
			if (MouseClick != null)
				MouseClick(sender, MouseEv);
		}
			
		public event EventMouseDoubleClick MouseDoubleClick;
			
		private void WE_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			ClMouseEventArgs MouseEv = new ClMouseEventArgs(e);
			if (MouseDoubleClick != null)
				MouseDoubleClick(sender, MouseEv);
		}
			
		public event EventMouseCaptureChanged MouseCaptureChanged;
		private void WE_MouseCaptureChanged(object sender, System.EventArgs e)
		{
			if (MouseCaptureChanged != null)
				MouseCaptureChanged(sender, e);
		}
			
		public event EventMouseDown MouseDown;
			
		private void WE_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			ClMouseEventArgs MouseEv = new ClMouseEventArgs(e);
			if (MouseDown != null)
				MouseDown(sender, MouseEv);
		}
			
		public event EventMouseEnter MouseEnter;
		private void WE_MouseEnter(object sender, System.EventArgs e)
		{
			if (MouseEnter != null)
				MouseEnter(sender, e);
		}
			
		public event EventMouseLeave MouseLeave;
		private void WE_MouseLeave(object sender, System.EventArgs e)
		{
			if (MouseLeave != null)
				MouseLeave(sender, e);
		}
			
		public event EventMouseHover MouseHover;
		private void WE_MouseHover(object sender, System.EventArgs e)
		{
			if (MouseHover != null)
				MouseHover(sender, e);
		}
			
		public event EventMouseMove MouseMove;
			
		private void WE_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			ClMouseEventArgs MouseEv = new ClMouseEventArgs(e);
			if (MouseMove != null)
				MouseMove(sender, MouseEv);
		}
			
		public event EventMouseUp MouseUp;
			
		private void WE_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			ClMouseEventArgs MouseEv = new ClMouseEventArgs(e);
			if (MouseUp != null)
				MouseUp(sender, MouseEv);
		}
			
		public event EventMouseWheel MouseWheel;
			
		private void WE_MouseWheel(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			ClMouseEventArgs MouseEv = new ClMouseEventArgs(e);
			if (MouseWheel != null)
				MouseWheel(sender, MouseEv);
		}
			
		/// <summary>
		/// Move pairs with LocationChanged, and Resize with SizeChanged. Both members of each pair
		/// are hooked, so one change of position or size raises two wrapper events.
		/// </summary>
		public event EventMove Move;
		private void WE_Move(object sender, System.EventArgs e)
		{
			if (Move != null)
				Move(sender, e);
		}
			
		public event EventResize Resize;
		private void WE_Resize(object sender, System.EventArgs e)
		{
			if (Resize != null)
				Resize(sender, e);
		}
			
		public event EventSystemColorsChanged SystemColorsChanged;
		private void WE_SystemColorsChanged(object sender, System.EventArgs e)
		{
			if (SystemColorsChanged != null)
				SystemColorsChanged(sender, e);
		}
			
		public event EventValidated	Validated;
		private void WE_Validated(object sender, System.EventArgs e)
		{
			if (Validated != null)
				Validated(sender, e);
		}
			
		public event EventParentChanged ParentChanged;
		private void WE_ParentChanged(object sender, System.EventArgs e)
		{
			if (ParentChanged != null)
				ParentChanged(sender, e);
		}
		/// <summary>
		/// Raised from the native Disposed event, whether Dispose above or a parent control
		/// disposed the panel.
		/// </summary>
		public event EventDisposed Disposed;
		private void WE_Disposed(object sender, System.EventArgs e)
		{
			if (Disposed != null)
				Disposed(sender, e);
		}

		/// <summary>
		/// Subscribes each WE_ handler to its native event once per call. Each constructor runs it
		/// once, so a second call would raise every wrapper event twice. Nothing unsubscribes, so
		/// the native panel keeps this wrapper reachable as long as the panel itself is reachable.
		/// </summary>
		protected void InitEvents()
		{
			internalObject.AutoSizeChanged +=new EventHandler(WE_AutoSizeChanged);
			internalObject.KeyUp +=new System.Windows.Forms.KeyEventHandler(WE_KeyUp);
			internalObject.KeyDown +=new System.Windows.Forms.KeyEventHandler(WE_KeyDown);
			internalObject.KeyPress +=new System.Windows.Forms.KeyPressEventHandler(WE_KeyPress);
			internalObject.TextChanged +=new EventHandler(WE_TextChanged);
			internalObject.Scroll +=new System.Windows.Forms.ScrollEventHandler(WE_Scroll);
			internalObject.BackColorChanged +=new EventHandler(WE_BackColorChanged);
			internalObject.BackgroundImageChanged +=new EventHandler(WE_BackgroundImageChanged);
			internalObject.BackgroundImageLayoutChanged +=new EventHandler(WE_BackgroundImageLayoutChanged);
			internalObject.BindingContextChanged +=new EventHandler(WE_BindingContextChanged);
			internalObject.CausesValidationChanged +=new EventHandler(WE_CausesValidationChanged);
			internalObject.ClientSizeChanged +=new EventHandler(WE_ClientSizeChanged);
			internalObject.ContextMenuChanged +=new EventHandler(WE_ContextMenuChanged);
			internalObject.CursorChanged +=new EventHandler(WE_CursorChanged);
			internalObject.DockChanged +=new EventHandler(WE_DockChanged);
			internalObject.EnabledChanged +=new EventHandler(WE_EnabledChanged);
			internalObject.FontChanged +=new EventHandler(WE_FontChanged);
			internalObject.ForeColorChanged +=new EventHandler(WE_ForeColorChanged);
			internalObject.LocationChanged +=new EventHandler(WE_LocationChanged);
			// MarginChanged and the other property-changed events below forward in the same way as
			// the ones above, with plain EventArgs.
			internalObject.MarginChanged +=new EventHandler(WE_MarginChanged);
			internalObject.RegionChanged +=new EventHandler(WE_RegionChanged);
			internalObject.RightToLeftChanged +=new EventHandler(WE_RightToLeftChanged);
			internalObject.SizeChanged +=new EventHandler(WE_SizeChanged);
			internalObject.TabIndexChanged +=new EventHandler(WE_TabIndexChanged);
			internalObject.TabStopChanged +=new EventHandler(WE_TabStopChanged);
			internalObject.VisibleChanged +=new EventHandler(WE_VisibleChanged);
			internalObject.Click +=new EventHandler(WE_Click);
			internalObject.DragDrop +=new System.Windows.Forms.DragEventHandler(WE_DragDrop);
			internalObject.DragEnter +=new System.Windows.Forms.DragEventHandler(WE_DragEnter);
			internalObject.DragOver +=new System.Windows.Forms.DragEventHandler(WE_DragOver);
			internalObject.DragLeave +=new EventHandler(WE_DragLeave);
			// Paint is hooked like the other events, so the wrapper's Paint fires on every
			// repaint, including those that Invalidate and Refresh cause.
			internalObject.Paint +=new System.Windows.Forms.PaintEventHandler(WE_Paint);
			internalObject.DoubleClick +=new EventHandler(WE_DoubleClick);
			internalObject.Enter +=new EventHandler(WE_Enter);
			internalObject.GotFocus +=new EventHandler(WE_GotFocus);
			internalObject.Leave +=new EventHandler(WE_Leave);
			internalObject.LostFocus +=new EventHandler(WE_LostFocus);
			internalObject.MouseClick +=new System.Windows.Forms.MouseEventHandler(WE_MouseClick);
			internalObject.MouseDoubleClick +=new System.Windows.Forms.MouseEventHandler(WE_MouseDoubleClick);
			internalObject.MouseCaptureChanged +=new EventHandler(WE_MouseCaptureChanged);
			internalObject.MouseDown +=new System.Windows.Forms.MouseEventHandler(WE_MouseDown);
			internalObject.MouseEnter +=new EventHandler(WE_MouseEnter);
			internalObject.MouseLeave +=new EventHandler(WE_MouseLeave);
			internalObject.MouseHover +=new EventHandler(WE_MouseHover);
			internalObject.MouseMove +=new System.Windows.Forms.MouseEventHandler(WE_MouseMove);
			internalObject.MouseUp +=new System.Windows.Forms.MouseEventHandler(WE_MouseUp);
			internalObject.MouseWheel +=new System.Windows.Forms.MouseEventHandler(WE_MouseWheel);
			internalObject.Move +=new EventHandler(WE_Move);
			internalObject.Resize +=new EventHandler(WE_Resize);
			internalObject.SystemColorsChanged +=new EventHandler(WE_SystemColorsChanged);
			internalObject.Validated +=new EventHandler(WE_Validated);
			internalObject.ParentChanged +=new EventHandler(WE_ParentChanged);
			// Hooked last among the events; it is the only one that can still fire after Dispose,
			// because the native panel raises it while disposing.
			internalObject.Disposed +=new EventHandler(WE_Disposed);
		
		}
		
	}
}
