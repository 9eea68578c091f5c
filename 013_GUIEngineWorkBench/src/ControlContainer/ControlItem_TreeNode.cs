/*
 * Wraps WinForms tree nodes for the IControlItem interfaces. ClControlItem_TreeNodeCollection
 * forwards list operations to a live TreeNodeCollection, turning interface-typed arguments back
 * into TreeNode with as casts. ClControlItem_TreeNode is itself a TreeNode. Its navigation
 * properties return related nodes cast to IControlItem_TreeNode, and its Nodes property hands out
 * a new collection wrapper on each read. Its Enabled property dims the node's text color while
 * remembering the color to restore.
 */
namespace GUIEngine.WorkBench.ControlContainer
{
	using System;
	using System.Collections;

	using System.Windows.Forms;
	using System.Drawing;

	public class ClControlItem_TreeNodeCollection : IControlItem_TreeNodeCollection
	{
		private TreeNodeCollection internalCollection;

		public ClControlItem_TreeNodeCollection(TreeNodeCollection nodeCollection)
		{
			internalCollection = nodeCollection;
		}

		#region IControlItem_TreeNodeCollection Members

		public IControlItem_TreeNode Add(string Name)
		{
			ClControlItem_TreeNode item = new ClControlItem_TreeNode(Name);
			Add(item);
			return item;
		}

		/// <summary>
		/// Uses the same index for the normal and the selected image.
		/// </summary>
		public IControlItem_TreeNode Add(string Name, int ImageIndex)
		{
			return Add(Name,ImageIndex,ImageIndex);
		}

		public IControlItem_TreeNode Add(string Name, int ImageIndex, int SelectedImageIndex)
		{
			ClControlItem_TreeNode item = new ClControlItem_TreeNode(Name,ImageIndex,SelectedImageIndex);
			Add(item);
			return item;
		}

		/// <summary>
		/// The node is added as a TreeNode. ClControlItem_TreeNode derives from TreeNode, so
		/// framework nodes pass this cast.
		/// </summary>
		public int Add(IControlItem_TreeNode Node)
		{
			return internalCollection.Add(Node as TreeNode);
		}

		#endregion

		#region ICollection Members

		public void CopyTo(Array array, int index)
		{
			internalCollection.CopyTo(array,index);
		}

		public int Count
		{
			get
			{
				return internalCollection.Count;
			}
		}

		public bool IsSynchronized
		{
			get
			{
				return ((ICollection)internalCollection).IsSynchronized;
			}
		}

		public object SyncRoot
		{
			get
			{
				return ((ICollection)internalCollection).SyncRoot;
			}
		}

		#endregion

		#region IEnumerable Members

		public IEnumerator GetEnumerator()
		{
			return internalCollection.GetEnumerator();
		}

		#endregion

		#region IList Members

		/// <summary>
		/// Returns the index of the added node, or -1 without adding anything when obj is not an
		/// IControlItem_TreeNode.
		/// </summary>
		public int Add(object obj)
		{
			if (obj is IControlItem_TreeNode)
			{
				int i = internalCollection.Add(obj as TreeNode);
				return i;
			}
			else
			{
				return -1;
			}
		}

		public void Clear()
		{
			internalCollection.Clear();
		}

		/// <summary>
		/// Contains, IndexOf, Insert, Remove and the indexer setter convert their argument with as,
		/// so a value that is not a TreeNode reaches the inner collection as null.
		/// </summary>
		public bool Contains(object obj)
		{
			return internalCollection.Contains(obj as TreeNode);
		}

		public int IndexOf(object obj)
		{
			return internalCollection.IndexOf(obj as TreeNode);
		}

		public void Insert(int index, object val)
		{
			internalCollection.Insert(index, val as TreeNode);
		}

		public bool IsFixedSize
		{
			get
			{
				return ((IList)internalCollection).IsFixedSize;
			}
		}

		public bool IsReadOnly
		{
			get
			{
				return internalCollection.IsReadOnly;
			}
		}

		public void Remove(object obj)
		{
			internalCollection.Remove(obj as TreeNode);
		}

		public void RemoveAt(int index)
		{
			internalCollection.RemoveAt(index);
		}

		/// <summary>
		/// The getter returns the raw TreeNode from the inner collection, not a wrapper.
		/// </summary>
		public object this[int index]
		{
			get
			{
				return internalCollection[index];
			}
			set
			{
				internalCollection[index] = value as TreeNode;
			}
		}
		#endregion
	}

	public class ClControlItem_TreeNode : TreeNode, IControlItem_TreeNode
	{
		/// <summary>
		/// mForeColor holds the color to restore when the node is re-enabled, while base.ForeColor
		/// is the color actually shown.
		/// </summary>
		private bool mEnabled = true;
		private Color mForeColor;

		/// <summary>
		/// Only this constructor captures the base ForeColor. The others leave mForeColor at its
		/// default, Color.Empty.
		/// </summary>
		public ClControlItem_TreeNode()
			: base()
		{
			mEnabled = true;
			mForeColor = base.ForeColor;
		}
		public ClControlItem_TreeNode(string text)
			: base(text)
		{
		}
		public ClControlItem_TreeNode(string text, IControlItem_TreeNode[] childs)
			: base(text,ToTreeNodes(childs))
		{
		}
		public ClControlItem_TreeNode(string text, int imgIndex, int selImgIndex)
			: base(text, imgIndex, selImgIndex)
		{
		}
		public ClControlItem_TreeNode(string text, int imgIndex, int selImgIndex, IControlItem_TreeNode[] childs)
			: base(text, imgIndex, selImgIndex, ToTreeNodes(childs))
		{

		}

		/// <summary>
		/// A null array stays null, and any element that is not a TreeNode becomes a null entry.
		/// </summary>
		private static TreeNode[] ToTreeNodes(IControlItem_TreeNode[] childs)
		{
			if (childs == null)
			{
				return null;
			}
			TreeNode[] nodes = new TreeNode[childs.Length];
			for (int i = 0; i < childs.Length; i++)
			{
				nodes[i] = childs[i] as TreeNode;
			}
			return nodes;
		}

		/// <summary>
		/// After the base clone, a Tag that implements ICloneable is replaced in the clone by its
		/// own Clone(). Other tags are left as the base clone set them.
		/// </summary>
		public new IControlItem_TreeNode Clone()
		{
			IControlItem_TreeNode clonedNode = base.Clone() as IControlItem_TreeNode;
			if (this.Tag is ICloneable)
			{
				clonedNode.Tag = (this.Tag as ICloneable).Clone();
			}
			return clonedNode;
		}

		/// <summary>
		/// This and the other navigation properties cast the related node with as. A neighbour that
		/// is a plain TreeNode, or a missing one, comes back as null.
		/// </summary>
		public new IControlItem_TreeNode PrevNode
		{
			get
			{
				return base.PrevNode as IControlItem_TreeNode;
			}
		}
		public new IControlItem_TreeNode PrevVisibleNode
		{
			get
			{
				return base.PrevVisibleNode as IControlItem_TreeNode;
			}
		}
		public new IControlItem_TreeView TreeView
		{
			get
			{
				return base.TreeView as IControlItem_TreeView;
			}
		}
		public new IControlItem_TreeNode Parent
		{
			get
			{
				return base.Parent as IControlItem_TreeNode;
			}
		}
		/// <summary>
		/// A new wrapper is built on each read over the live child collection, so changes through
		/// it affect this node.
		/// </summary>
		public new IControlItem_TreeNodeCollection Nodes
		{
			get
			{
				return new ClControlItem_TreeNodeCollection(base.Nodes);
			}
		}

		public new IControlItem_TreeNode NextNode
		{
			get
			{
				return base.NextNode as IControlItem_TreeNode;
			}
		}
		public new IControlItem_TreeNode NextVisibleNode
		{
			get
			{
				return base.NextVisibleNode as IControlItem_TreeNode;
			}
		}
		public new IControlItem_TreeNode LastNode
		{
			get
			{
				return base.LastNode as IControlItem_TreeNode;
			}
		}
		public new IControlItem_TreeNode FirstNode
		{
			get
			{
				return base.FirstNode as IControlItem_TreeNode;
			}
		}

		/// <summary>
		/// Setting stores the value as both the remembered and the shown color, so a later enable
		/// restores it. The getter returns the remembered color, even while a disabled node shows a
		/// lighter one.
		/// </summary>
		public new Color ForeColor
		{
			set
			{
				mForeColor = value;
				base.ForeColor = value;
			}
			get
			{
				return mForeColor;
			}
		}
		/// <summary>
		/// Setting true shows the remembered color again. Setting false dims the shown color as
		/// below.
		/// </summary>
		public bool Enabled
		{
			set
			{
				mEnabled = value;
				if (value)
				{
					base.ForeColor = mForeColor;
				}
				else
				{
					// With no shown color, black is remembered and gray is shown. Otherwise each
					// RGB channel is raised by 50 percent, capped at 255 and truncated: R=100
					// gives 150, R=101 gives 151, and R=200 gives 255. FromArgb with three values
					// makes the result opaque. Each further false lightens the color again,
					// because it starts from the already shown value.
					int sat = 50;
					if (base.ForeColor == Color.Empty)
					{
						mForeColor = Color.Black;
						base.ForeColor = Color.Gray;
					}
					else
					{
						base.ForeColor = Color.FromArgb(
							(int)Math.Min(255, base.ForeColor.R + ((float)(sat) / 100) * base.ForeColor.R),
							(int)Math.Min(255, base.ForeColor.G + ((float)(sat) / 100) * base.ForeColor.G),
							(int)Math.Min(255, base.ForeColor.B + ((float)(sat) / 100) * base.ForeColor.B));
					}
				}
			}
			get
			{
				return mEnabled;
			}
		}

		/// <summary>
		/// These explicit interface members forward to the inherited TreeNode members of the same
		/// name.
		/// </summary>
		Font IControlItem_TreeNode.NodeFont
		{
			get
			{
				return base.NodeFont;
			}
			set
			{
				base.NodeFont = value;
			}
		}
		Color IControlItem_TreeNode.BackColor
		{
			set
			{
				base.BackColor = value;
			}
			get
			{
				return base.BackColor;
			}
		}
		bool IControlItem_TreeNode.IsSelected
		{
			get
			{
				return base.IsSelected;
			}
		}
		bool IControlItem_TreeNode.IsVisible
		{
			get
			{
				return base.IsVisible;
			}
		}
		bool IControlItem_TreeNode.IsExpanded
		{
			get
			{
				return base.IsExpanded;
			}
		}
		bool IControlItem_TreeNode.IsEditing
		{
			get
			{
				return base.IsEditing;
			}
		}

		object IControlItem_TreeNode.Tag
		{
			set
			{
				base.Tag = value;
			}
			get
			{
				return base.Tag;
			}
		}

		string IControlItem_TreeNode.Text
		{
			set
			{
				base.Text = value;
			}
			get
			{
				return base.Text;
			}
		}

		int IControlItem_TreeNode.Index
		{
			get
			{
				return base.Index;
			}
		}

		int IControlItem_TreeNode.SelectedImageIndex
		{
			set
			{
				base.SelectedImageIndex = value;
			}
			get
			{
				return base.SelectedImageIndex;
			}
		}
		int IControlItem_TreeNode.ImageIndex
		{
			set
			{
				base.ImageIndex = value;
			}
			get
			{
				return base.ImageIndex;
			}
		}

		void IControlItem_TreeNode.BeginEdit()
		{
			base.BeginEdit();
		}
		void IControlItem_TreeNode.Collapse()
		{
			base.Collapse();
		}
		void IControlItem_TreeNode.EndEdit(bool v)
		{
			base.EndEdit(v);
		}
		void IControlItem_TreeNode.EnsureVisible()
		{
			base.EnsureVisible();
		}

		void IControlItem_TreeNode.Expand()
		{
			base.Expand();
		}
		void IControlItem_TreeNode.ExpandAll()
		{
			base.ExpandAll();
		}
		int IControlItem_TreeNode.GetNodeCount(bool v)
		{
			return base.GetNodeCount(v);
		}

		void IControlItem_TreeNode.Remove()
		{
			base.Remove();
		}
		void IControlItem_TreeNode.Toggle()
		{
			base.Toggle();
		}

		string IControlItem_TreeNode.FullPath
		{
			get
			{
				return base.FullPath;
			}
		}

		bool IControlItem_TreeNode.Checked
		{
			get
			{
				return base.Checked;
			}
			set
			{
				base.Checked = value;
			}
		}
		Rectangle IControlItem_TreeNode.Bounds
		{
			get
			{
				return base.Bounds;
			}
		}
	}
}
