/*
 * Tree node contract. It covers appearance, state flags and a Tag payload, links to the parent,
 * siblings, children, visible neighbours and the owning IControlItem_TreeView, and actions such as
 * expanding, collapsing, label editing and removal. Nodes holds the children as an
 * IControlItem_TreeNodeCollection.
 */
using System;
using System.Drawing;

namespace GUIEngine.WorkBench.ControlContainer
{
	/// <summary>
	/// Summary description for IControlItem_TreeNode.
	/// </summary>
	public interface IControlItem_TreeNode
	{
		Font NodeFont {get; set;}
		Color BackColor{get; set;}
		Color ForeColor{get; set;}
		bool IsSelected {get; }
		bool IsVisible {get; }
		bool Enabled { get; set;}
		bool IsExpanded {get; }
		bool IsEditing {get; }
		object Tag{get; set;}
		string Text{get; set;}
		int Index{get;}
		int SelectedImageIndex{get; set;}
		int ImageIndex{get; set;}
		IControlItem_TreeNode PrevNode {get;}
		IControlItem_TreeNode PrevVisibleNode {get;}
		IControlItem_TreeNode Parent {get;}
		IControlItem_TreeView TreeView {get;}
		IControlItem_TreeNodeCollection Nodes {get;}
		IControlItem_TreeNode NextNode {get;}
		IControlItem_TreeNode NextVisibleNode {get;}
		IControlItem_TreeNode LastNode {get;}
		IControlItem_TreeNode FirstNode {get;}
		string FullPath {get;}
		bool Checked {get;set;}
		Rectangle Bounds {get;}
		/// <summary>
		/// Clone is typed as IControlItem_TreeNode, so its result needs no cast from object.
		/// </summary>
		IControlItem_TreeNode Clone ();
		void BeginEdit ();
		void Collapse ();
		void EndEdit (bool Cancel);
		void EnsureVisible ();
		void Expand ();
		void ExpandAll ();
		int GetNodeCount (bool includeSubTrees);
		void Remove ();
		void Toggle ();
	}
}
