/*
 * Tree view contract. Nodes live under Nodes and RootNode, the selection under SelectedNode, and
 * images under ImageList with default and selected image indices. BeginUpdate and EndUpdate come
 * as a pair. GetNodeAt finds the node at a point, and WindowsControl returns the wrapped control
 * as object. Check, collapse, expand, select and label edit each have a Before event and an After
 * event, alongside click, key, mouse and focus events.
 */
using System;

namespace GUIEngine.WorkBench.ControlContainer
{
	/// <summary>
	/// Summary description for IControlItem_TreeView.
	/// </summary>
	public interface IControlItem_TreeView: IControlItem
	{
		IControlItem_ImageList ImageList {get; set;}
		int ImageIndex{get; set;}
		bool ShowPlusMinus{get; set;}
		bool ShowRootLines{get; set;}
		int SelectedImageIndex{get; set;}
		string PathSeparator{get; set;}
		IControlItem_TreeNode SelectedNode{get; set;}
		IControlItem_TreeNode RootNode {get;}
		IControlItem_TreeNodeCollection Nodes{get;}
		DockStyle Dock{get; set;}
		bool LabelEdit {get; set;}
		void BeginUpdate ();
		void EndUpdate ();
		/// <summary>
		/// Runs a delegate through the control and returns its result as object; the second
		/// overload also passes an argument array.
		/// </summary>
		object Invoke(Delegate method);
		object Invoke(Delegate method, object[] parameters);
		/// <summary>
		/// Takes a System.Drawing.Point, where the drawing contracts use IPoint.
		/// </summary>
		IControlItem_TreeNode GetNodeAt (System.Drawing.Point p);
		object WindowsControl { get;}
		event EventItemClickDelegate TreeViewItem_Click;
		event EventItemDoubleClickDelegate TreeViewItem_DoubleClick;
		event EventTreeViewAfterCheck TreeViewItem_AfterCheck;
		event EventTreeViewAfterCollapse TreeViewItem_AfterCollapse;
		event EventTreeViewAfterExpand TreeViewItem_AfterExpand;
		event EventTreeViewAfterSelect TreeViewItem_AfterSelect;
		event EventTreeViewBeforeCheck TreeViewItem_BeforeCheck;
		event EventTreeViewBeforeCollapse TreeViewItem_BeforeCollapse;
		event EventTreeViewBeforeExpand TreeViewItem_BeforeExpand;
		event EventTreeViewBeforeSelect TreeViewItem_BeforeSelect;
		event EventTreeViewBeforeLabelEdit TreeViewItem_BeforeLabelEdit;
		event EventTreeViewAfterLabelEdit TreeViewItem_AfterLabelEdit;
		event EventTreeViewKeyDown TreeViewItem_KeyDown;
		event EventTreeViewKeyUp TreeViewItem_KeyUp;
		event EventTreeViewKeyPress TreeViewItem_KeyPress;
		event EventTreeViewMouseDown TreeViewItem_MouseDown;
		event EventTreeViewMouseUp TreeViewItem_MouseUp;
		event EventTreeViewMouseMove TreeViewItem_MouseMove;
		event EventTreeViewGotFocus TreeViewItem_GotFocus;
		event EventTreeViewLostFocus TreeViewItem_LostFocus;
	}
}
