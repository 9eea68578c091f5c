using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GUIEngine.WorkBench.ControlContainer.ListTable.Editors;
using GUIEngine.WorkBench.ControlContainer.ListTable.Events;

namespace GUIEngine.WorkBench.ControlContainer.ListTable.Models
{
	/// <summary>
	/// A column of a table: its header text and tool tip, its width, whether it is shown,
	/// how its cells are aligned and whether they can be edited in place. Every change is
	/// reported to the table, which lays itself out again and raises ColumnPropertyChanged.
	/// The kind of column decides the editor: TextColumn a text box, ComboBoxColumn a combo
	/// box; an ImageColumn has none.
	/// </summary>
	public abstract class Column
	{
		private string text;
		private int width = 75;
		private bool visible = true;
		private ColumnAlignment alignment = ColumnAlignment.Left;
		private bool editable = true;
		private string toolTipText;
		private SortOrder sortOrder = SortOrder.None;
		private bool imageOnRight;
		private CellEditor editor;
		internal ColumnModel columnModel;

		/// <summary>
		/// The position the column was added at: the index that ColumnOrder lists and
		/// GetInternalIndex takes, which stays the same when the user moves the column.
		/// </summary>
		internal int internalIndex = -1;

		protected Column(string text)
		{
			this.text = text;
		}

		public string Text
		{
			get { return this.text; }
			set { this.Set(ref this.text, value, ColumnEventType.TextChanged); }
		}

		public int Width
		{
			get { return this.width; }
			set { this.Set(ref this.width, Math.Max(0, value), ColumnEventType.WidthChanged); }
		}

		public bool Visible
		{
			get { return this.visible; }
			set { this.Set(ref this.visible, value, ColumnEventType.VisibleChanged); }
		}

		public ColumnAlignment Alignment
		{
			get { return this.alignment; }
			set { this.Set(ref this.alignment, value, ColumnEventType.AlignmentChanged); }
		}

		public bool Editable
		{
			get { return this.editable; }
			set { this.Set(ref this.editable, value, ColumnEventType.EditableChanged); }
		}

		public string ToolTipText
		{
			get { return this.toolTipText; }
			set { this.Set(ref this.toolTipText, value, ColumnEventType.ToolTipTextChanged); }
		}

		/// <summary>
		/// The order the rows are sorted in by this column; None unless it is the sorting column.
		/// Set by the table when it sorts.
		/// </summary>
		public SortOrder SortOrder
		{
			get { return this.sortOrder; }
			internal set { this.Set(ref this.sortOrder, value, ColumnEventType.SortOrderChanged); }
		}

		/// <summary>
		/// Draws the cells' images right of their text instead of left of it.
		/// </summary>
		public bool ImageOnRight
		{
			get { return this.imageOnRight; }
			set { this.Set(ref this.imageOnRight, value, ColumnEventType.ImageOnRightChanged); }
		}

		private void Set<T>(ref T field, T value, ColumnEventType type)
		{
			if (!EqualityComparer<T>.Default.Equals(field, value))
			{
				T old = field;
				field = value;
				this.OnPropertyChanged(type, old);
			}
		}

		/// <summary>
		/// The column's editor, made on first use; null for a column that has none.
		/// </summary>
		internal CellEditor Editor
		{
			get
			{
				if (this.editor == null)
				{
					this.editor = this.CreateEditor();
				}
				return this.editor;
			}
		}

		internal abstract CellEditor CreateEditor();

		private void OnPropertyChanged(ColumnEventType type, object oldValue)
		{
			if (this.columnModel != null)
			{
				this.columnModel.OnColumnPropertyChanged(this, type, oldValue);
			}
		}
	}

	/// <summary>
	/// A column of texts, edited in place with a text box.
	/// </summary>
	public class TextColumn : Column
	{
		public TextColumn(string text) : base(text)
		{
		}

		internal override CellEditor CreateEditor()
		{
			return new TextCellEditor();
		}
	}

	/// <summary>
	/// A column of images (with or without text). It has no editor.
	/// </summary>
	public class ImageColumn : Column
	{
		public ImageColumn(string text) : base(text)
		{
		}

		internal override CellEditor CreateEditor()
		{
			return null;
		}
	}

	/// <summary>
	/// A column whose values are chosen in place from a combo box. Its cells show a drop-down
	/// arrow.
	/// </summary>
	public class ComboBoxColumn : Column
	{
		public ComboBoxColumn(string text) : base(text)
		{
		}

		internal override CellEditor CreateEditor()
		{
			return new ComboBoxCellEditor();
		}
	}
}
