/*
 * Declares the delegate types that the control container's events use. Most follow the Windows
 * Forms (sender, args) shape. The tree view, status strip, property grid, tab, document and
 * visibility ones add a third IEventElementParams parameter named otherElements. Many replace
 * framework argument types with engine interfaces such as IMouseEventArgs, IKeyEventArgs or
 * IPaintEventArgs, while some still pass Windows Forms or System.ComponentModel types directly.
 * Each delegate is a distinct type: a method with the right signature binds to any of them, but an
 * instance of one cannot be assigned to another, even when the signatures match.
 */
using System;

using GUIEngine.WorkBench.ControlEventArgs;
using System.ComponentModel;
namespace GUIEngine.WorkBench.ControlContainer 
{
	/// <summary>
	/// It has the same first two parameters as EventVisibleChanged plus otherElements. A handler
	/// written for one needs that parameter added or dropped to fit the other.
	/// </summary>
	public delegate void EventControlVisibleChangedDelegate(object sender,EventArgs e, IEventElementParams otherElements);
	/// <summary>
	/// There is no sender parameter. The only context a handler receives is the EventArgs and
	/// otherElements.
	/// </summary>
	public delegate void EventControlDisposed(EventArgs e, IEventElementParams otherElements);

 	//DOCUMENT
	
	
			public delegate void EventControlWindowsActivated(object form, IEventElementParams otherElements);
			/// <summary>
			/// Passes the activated form as a plain object and gives no EventArgs, so handlers must
			/// cast it before they can use any form members.
			/// </summary>
			public delegate void EventFloatingFormActivated(object form, IEventElementParams otherElements);
			
	
	public delegate void EventActivated(object sender, System.EventArgs e);
	public delegate void EventFormClosing(object sender, IDocumentClosingEventArgs e);
	public delegate void EventShown(object sender, System.EventArgs e);
	
	//TREEVIEW
	public delegate void EventGroupClickDelegate(object sender, IEventArgs e, IEventElementParams otherElements);
	/// <summary>
	/// EventItemClick, declared further down, has exactly this signature. They are still separate
	/// types, so a field typed as one cannot hold an instance of the other.
	/// </summary>
	public delegate void EventItemClickDelegate(object sender, IEventArgs e, IEventElementParams otherElements);
	public delegate void EventItemDoubleClickDelegate(object sender, IEventArgs e, IEventElementParams otherElements);
	
	public delegate void EventLibraryViewElementAdd(object sender, IEventArgs e, IEventElementParams otherElements);
	public delegate void EventItemSelectionChanged(object sender, IEventArgs e, IEventElementParams otherElements);
	
	// PROPERTYGRID
	public delegate void EventPropertyGridChangedDelegate(IControlItem_PropertyGrid sender, IPropertyValueChangedEventArgs e, IEventElementParams otherElements);
	/// <summary>
	/// The property grid delegates type the sender as IControlItem_PropertyGrid, so handlers reach
	/// grid members without casting from object.
	/// </summary>
	public delegate void EventPropertyGridClickDelegate(IControlItem_PropertyGrid sender, IEventArgs e, IEventElementParams otherElements);
	
	//BASE
	public delegate void EventDisposed(object sender, System.EventArgs e);
	public delegate void EventGotFocus(object sender, System.EventArgs e);
	/// <summary>
	/// It differs from EventVisibleChanged, which takes System.EventArgs, and from
	/// EventControlVisibleChangedDelegate, which takes EventArgs plus otherElements. This one takes
	/// IEventArgs plus otherElements.
	/// </summary>
	public delegate void EventVisibleChangedDelegate(object sender, IEventArgs e, IEventElementParams otherElements);
	public delegate void EventDoubleClick(object sender, System.EventArgs e);
	/// <summary>
	/// Key down and key up pass the engine's IKeyEventArgs, while EventKeyPress keeps the framework
	/// KeyPressEventArgs.
	/// </summary>
	public delegate void EventKeyDown(object sender, IKeyEventArgs e);
	public delegate void EventKeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e);
	public delegate void EventKeyUp(object sender, IKeyEventArgs e);
	/// <summary>
	/// Mouse down, up, wheel, move, click and double click all take IMouseEventArgs. Leave, hover
	/// and enter take plain System.EventArgs, as the framework's versions of those events do.
	/// </summary>
	public delegate void EventMouseDown(object sender, IMouseEventArgs e);
	public delegate void EventMouseUp(object sender, IMouseEventArgs e);
	public delegate void EventMouseWheel(object sender, IMouseEventArgs e);
	public delegate void EventScroll(object sender, IScrollEventArgs e);
	public delegate void EventMouseMove(object sender, IMouseEventArgs e);
	public delegate void EventMouseLeave(object sender, System.EventArgs e);
	public delegate void EventMouseHover(object sender, System.EventArgs e);
	public delegate void EventMouseEnter(object sender, System.EventArgs e);
	public delegate void EventMouseDoubleClick(object sender, IMouseEventArgs e);
	public delegate void EventMouseClick(object sender, IMouseEventArgs e);
	/// <summary>
	/// Validating receives a System.ComponentModel.CancelEventArgs whose Cancel flag the handler
	/// can set. Validated receives plain EventArgs.
	/// </summary>
	public delegate void EventValidating(object sender, CancelEventArgs e);
	public delegate void EventValidated(object sender, System.EventArgs e);
	


	
//	 TreeView
	
	public delegate void EventItemMouseDown(object sender, IMouseEventArgs e, IEventElementParams otherElements);
	/// <summary>
	/// The item mouse delegates have the EventMouseDown and EventMouseUp signature with
	/// otherElements added.
	/// </summary>
	public delegate void EventItemMouseUp(object sender, IMouseEventArgs e, IEventElementParams otherElements);
	
	
	/// <summary>
	/// Each After/Before pair differs only in its argument type: the After delegate gets
	/// ITreeViewEventArgs and the Before delegate gets ITreeViewCancelEventArgs.
	/// </summary>
	public delegate void EventTreeViewAfterCheck(object sender, ITreeViewEventArgs e, IEventElementParams otherElements);
	public delegate void EventTreeViewBeforeCheck(object sender, ITreeViewCancelEventArgs e, IEventElementParams otherElements);

	public delegate void EventTreeViewAfterCollapse(object sender, ITreeViewEventArgs e, IEventElementParams otherElements);
	public delegate void EventTreeViewBeforeCollapse(object sender, ITreeViewCancelEventArgs e, IEventElementParams otherElements);

	public delegate void EventTreeViewAfterExpand(object sender, ITreeViewEventArgs e, IEventElementParams otherElements);
	public delegate void EventTreeViewBeforeExpand(object sender, ITreeViewCancelEventArgs e, IEventElementParams otherElements);
	
	/// <summary>
	/// Both label-edit delegates use INodeLabelEditEventArgs. They do not split into a plain type
	/// and a cancel type the way the check, collapse, expand and select pairs do.
	/// </summary>
	public delegate void EventTreeViewAfterLabelEdit(object sender, INodeLabelEditEventArgs e, IEventElementParams otherElements);
	public delegate void EventTreeViewBeforeLabelEdit(object sender, INodeLabelEditEventArgs e, IEventElementParams otherElements);

	public delegate void EventTreeViewAfterSelect(object sender, ITreeViewEventArgs e, IEventElementParams otherElements);
	public delegate void EventTreeViewBeforeSelect(object sender, ITreeViewCancelEventArgs e, IEventElementParams otherElements);

	/// <summary>
	/// The tree view focus delegates take only the sender. EventGotFocus and EventLostFocus also
	/// take EventArgs.
	/// </summary>
	public delegate void EventTreeViewGotFocus(object sender);


	public delegate void EventTreeViewKeyDown(object sender, IKeyEventArgs e, IEventElementParams otherElements);
	/// <summary>
	/// The tree view key press keeps the framework KeyPressEventArgs, while its key down and key up
	/// use IKeyEventArgs. All three add otherElements.
	/// </summary>
	public delegate void EventTreeViewKeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e, IEventElementParams otherElements);
	public delegate void EventTreeViewKeyUp(object sender, IKeyEventArgs e, IEventElementParams otherElements);

	public delegate void EventTreeViewLostFocus(object sender);
	
	/// <summary>
	/// The tree view mouse delegates take IMouseEventArgs plus otherElements, matching
	/// EventItemMouseDown and EventItemMouseUp.
	/// </summary>
	public delegate void EventTreeViewMouseDown(object sender, IMouseEventArgs e, IEventElementParams otherElements);
	public delegate void EventTreeViewMouseMove(object sender, IMouseEventArgs e, IEventElementParams otherElements);
	public delegate void EventTreeViewMouseUp(object sender, IMouseEventArgs e, IEventElementParams otherElements);

	

	public delegate void EventItemClick(object sender, IEventArgs e, IEventElementParams otherElements);
	
	
//	System.Windows.Forms
	
	public delegate void EventAcceptsTabChanged(object sender, System.EventArgs e);
	/// <summary>
	/// The delegates from here on are named after Windows Forms events. Nearly all pass
	/// System.EventArgs; the ones with other argument types are noted where they appear.
	/// </summary>
	public delegate void EventAutoSizeChanged(object sender, System.EventArgs e);
	public delegate void EventAutoValidateChanged(object sender, System.EventArgs e);
	public delegate void EventBackColorChanged(object sender, System.EventArgs e);
	public delegate void EventBackgroundImageChanged(object sender, System.EventArgs e);
	public delegate void EventBackgroundImageLayoutChanged(object sender, System.EventArgs e);
	public delegate void EventBindingContextChanged(object sender, System.EventArgs e);
	public delegate void EventBorderStyleChanged(object sender, System.EventArgs e);
	public delegate void EventCausesValidationChanged(object sender, System.EventArgs e);
	public delegate void EventClick(object sender, System.EventArgs e);
	public delegate void EventClientSizeChanged(object sender, System.EventArgs e);
	
	public delegate void EventClosed(object sender, System.EventArgs e);
	/// <summary>
	/// Closing, FileOk and HelpButtonClicked take System.ComponentModel.CancelEventArgs, whose
	/// Cancel property a handler can set to true.
	/// </summary>
	public delegate void EventClosing(object sender, System.ComponentModel.CancelEventArgs e);
	public delegate void EventCollapse(object sender, System.EventArgs e);
	public delegate void EventContextMenuChanged(object sender, System.EventArgs e);
	public delegate void EventContextMenuStripChanged(object sender, System.EventArgs e);
	/// <summary>
	/// The full System.Windows.Forms prefix is required. Inside GUIEngine.WorkBench, the bare name
	/// ControlEventArgs resolves to the GUIEngine.WorkBench.ControlEventArgs namespace. The
	/// framework argument's Control property gives the control that was added.
	/// </summary>
	public delegate void EventControlAdded(object sender, System.Windows.Forms.ControlEventArgs e);
	public delegate void EventCursorChanged(object sender, System.EventArgs e);
	public delegate void EventDeactivate(object sender, System.EventArgs e);
	public delegate void EventDisplayMemberChanged(object sender, System.EventArgs e);
	public delegate void EventDockChanged(object sender, System.EventArgs e);
	/// <summary>
	/// The drag delegates pass the framework DragEventArgs. Its Effect property uses
	/// System.Windows.Forms.DragDropEffects, not this namespace's enum of the same name, whose
	/// numbers differ.
	/// </summary>
	public delegate void EventDragDrop(object sender, System.Windows.Forms.DragEventArgs e);
	public delegate void EventDragEnter(object sender, System.Windows.Forms.DragEventArgs e);
	public delegate void EventDragLeave(object sender, System.EventArgs e);
	public delegate void EventDragOver(object sender, System.Windows.Forms.DragEventArgs e);
	/// <summary>
	/// Uses the engine's IDrawItemEventArgs rather than the framework DrawItemEventArgs.
	/// </summary>
	public delegate void EventDrawItem(object sender, IDrawItemEventArgs e);
	/// <summary>
	/// This is the only delegate here whose sender is typed as IComboBox. EventDropDownClosed keeps
	/// object.
	/// </summary>
	public delegate void EventDropDown(IComboBox sender, System.EventArgs e);
	public delegate void EventDropDownClosed(object sender, System.EventArgs e);
	public delegate void EventDropDownStyleChanged(object sender, System.EventArgs e);
	public delegate void EventEnabledChanged(object sender, System.EventArgs e);
	public delegate void EventEnter(object sender, System.EventArgs e);
	public delegate void EventFileOk(object sender, System.ComponentModel.CancelEventArgs e);
	public delegate void EventFontChanged(object sender, System.EventArgs e);
	public delegate void EventForeColorChanged(object sender, System.EventArgs e);
	public delegate void EventHandleCreated(object sender, System.EventArgs e);
	public delegate void EventHandleDestroyed(object sender, System.EventArgs e);
	public delegate void EventHelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e);
	public delegate void EventHideSelectionChanged(object sender, System.EventArgs e);
	public delegate void EventImeModeChanged(object sender, System.EventArgs e);
	public delegate void EventLeave(object sender, System.EventArgs e);
	public delegate void EventLoad(object sender, System.EventArgs e);
	/// <summary>
	/// Load completion and load progress use the System.ComponentModel async argument types, which
	/// carry Error and Cancelled, and ProgressPercentage, respectively.
	/// </summary>
	public delegate void EventLoadCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
	public delegate void EventLoadProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e);
	public delegate void EventLocationChanged(object sender, System.EventArgs e);
	public delegate void EventLostFocus(object sender, System.EventArgs e);
	public delegate void EventMarginChanged(object sender, System.EventArgs e);
	public delegate void EventMaximizedBoundsChanged(object sender, System.EventArgs e);
	public delegate void EventMaximumSizeChanged(object sender, System.EventArgs e);
	public delegate void EventMdiChildActivate(object sender, System.EventArgs e);
	public delegate void EventMenuComplete(object sender, System.EventArgs e);
	public delegate void EventMenuStart(object sender, System.EventArgs e);
	public delegate void EventMinimumSizeChanged(object sender, System.EventArgs e);
	public delegate void EventMouseCaptureChanged(object sender, System.EventArgs e);
	public delegate void EventMove(object sender, System.EventArgs e);
	public delegate void EventMultilineChanged(object sender, System.EventArgs e);
	public delegate void EventPaddingChanged(object sender, System.EventArgs e);
	/// <summary>
	/// Takes the engine's IPaintEventArgs instead of the framework PaintEventArgs.
	/// </summary>
	public delegate void EventPaint(object sender, IPaintEventArgs e);
	public delegate void EventParentChanged(object sender, System.EventArgs e);
	public delegate void EventPopup(object sender, System.EventArgs e);
	public delegate void EventReadOnlyChanged(object sender, System.EventArgs e);
	public delegate void EventRegionChanged(object sender, System.EventArgs e);
	public delegate void EventResize(object sender, System.EventArgs e);
	public delegate void EventResizeBegin(object sender, System.EventArgs e);
	public delegate void EventResizeEnd(object sender, System.EventArgs e);
	public delegate void EventRightToLeftChanged(object sender, System.EventArgs e);
	public delegate void EventRightToLeftLayoutChanged(object sender, System.EventArgs e);
	public delegate void EventSelect(object sender, System.EventArgs e);
	public delegate void EventSelectedIndexChanged(object sender, System.EventArgs e);
	public delegate void EventSelectedValueChanged(object sender, System.EventArgs e);
	public delegate void EventSelectionChangeCommitted(object sender, System.EventArgs e);
	public delegate void EventSizeChanged(object sender, System.EventArgs e);
	public delegate void EventSizeModeChanged(object sender, System.EventArgs e);
	public delegate void EventStatusStripClickDelegate(object sender, IEventArgs e, IEventElementParams otherElements);
	/// <summary>
	/// The clicked item is identified only by the ItemKey string. There is no EventArgs and no
	/// otherElements, unlike the strip and panel click delegates on either side.
	/// </summary>
	public delegate void EventStatusStripItemClickDelegate(object sender, string ItemKey);
	public delegate void EventStatusStripPanelClickDelegate(object sender, IEventArgs e, IEventElementParams otherElements);
	public delegate void EventStyleChanged(object sender, System.EventArgs e);
	public delegate void EventSystemColorsChanged(object sender, System.EventArgs e);
	public delegate void EventTabIndexChanged(object sender, System.EventArgs e);
	/// <summary>
	/// Tab selection change follows the engine pattern of IEventArgs plus otherElements, unlike the
	/// framework-style delegates around it.
	/// </summary>
	public delegate void EventTabSelectionChanged(object sender, IEventArgs e, IEventElementParams otherElements);
	public delegate void EventTabStopChanged(object sender, System.EventArgs e);
	public delegate void EventTextAlignChanged(object sender, System.EventArgs e);
	public delegate void EventTextChanged(object sender, System.EventArgs e);
	public delegate void EventTextUpdate(object sender, System.EventArgs e);
	public delegate void EventValueMemberChanged(object sender, System.EventArgs e);
	public delegate void EventVisibleChanged(object sender, System.EventArgs e);
	
}
