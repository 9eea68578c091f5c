using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using GUIEngine.WorkBench.ControlContainer.ListTable.Editors;
using GUIEngine.WorkBench.ControlContainer.ListTable.Events;
using GUIEngine.WorkBench.ControlContainer.ListTable.Renderers;

namespace GUIEngine.WorkBench.ControlContainer.ListTable.Models
{
	/// <summary>
	/// A grid drawn with GDI+: a row of column headers over the rows of its TableModel, whose
	/// cells line up with the columns of its ColumnModel.
	/// - Mouse: a left click selects a row (with MultiSelect, Ctrl adds or removes one and Shift
	///   takes a range); a double click on an editable cell edits it in place with its column's
	///   editor (Enter or a click elsewhere stops, Escape cancels), opened by the press that
	///   completes the double click. Each press, release, click and double click over a cell raises
	///   the Cell* event with its row and column, but for that press when it opens the editor.
	/// - Headers: a click sorts the rows by that column, ascending then descending; dragging a
	///   header's right edge resizes the column; dragging a header moves the column, with its
	///   cells, to another place.
	/// - The internal index of a column is the position it was added at. ColumnOrder lists the
	///   internal indexes in the order the columns are shown, and GetInternalIndex gives the
	///   position that a column, named by its internal index, is shown at now: the index of its
	///   cells in each row.
	/// </summary>
	public class Table : Control, ISupportInitialize
	{
		private const int ResizeGrip = 4;
		private const int DragThreshold = 5;
		private const int MinColumnWidth = 8;
		private const int WM_LBUTTONDBLCLK = 0x0203;

		private TableModel tableModel;
		private ColumnModel columnModel;
		private HeaderRenderer headerRenderer = new HeaderRenderer();
		private bool multiSelect;
		private bool rowHotTracking;
		private bool enableToolTips;
		private string noItemsText = string.Empty;
		private Column sortedColumn;

		private VScrollBar vScroll;
		private HScrollBar hScroll;
		private Rectangle dataRect;
		private bool initializing;

		private int hotRow = -1;
		private int anchorRow = -1;
		private CellPos downCell = CellPos.Empty;
		private bool doubleClickPress;
		private Keys heldModifiers = Keys.None;

		private int resizeColumn = -1;
		private int resizeStartX;
		private int resizeStartWidth;
		private int pressedHeader = -1;
		private int pressX;
		private bool draggingHeader;
		private int dropPosition = -1;

		private CellEditor activeEditor;
		private Cell editCell;
		private int editRow;
		private int editColumn;
		private bool stopping;

		private ToolTip toolTip;
		private string toolTipShown;

		public event CellMouseEventHandler CellClick;
		public event CellMouseEventHandler CellDoubleClick;
		public event CellMouseEventHandler CellMouseDown;
		public event CellMouseEventHandler CellMouseUp;
		public event CellEventHandler CellPropertyChanged;
		public event CellEditEventHandler EditingStarted;
		public event CellEditEventHandler EditingStopped;
		public event CellEditEventHandler EditingCancelled;
		public event ColumnEventHandler ColumnPropertyChanged;

		public Table()
		{
			this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer
				| ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
			this.BackColor = SystemColors.Window;

			this.vScroll = new VScrollBar();
			this.vScroll.Visible = false;
			this.vScroll.Scroll += new ScrollEventHandler(this.scrollBar_Scroll);
			this.hScroll = new HScrollBar();
			this.hScroll.Visible = false;
			this.hScroll.Scroll += new ScrollEventHandler(this.scrollBar_Scroll);
			this.Controls.Add(this.vScroll);
			this.Controls.Add(this.hScroll);
		}

		#region Properties

		public TableModel TableModel
		{
			get { return this.tableModel; }
			set
			{
				this.StopEditing();
				if (this.tableModel != null)
				{
					this.tableModel.table = null;
				}
				this.tableModel = value;
				if (value != null)
				{
					value.table = this;
				}
				this.hotRow = -1;
				this.anchorRow = -1;
				this.OnModelChanged();
			}
		}

		public ColumnModel ColumnModel
		{
			get { return this.columnModel; }
			set
			{
				this.StopEditing();
				if (this.columnModel != null)
				{
					this.columnModel.table = null;
				}
				this.columnModel = value;
				this.sortedColumn = null;
				if (value != null)
				{
					value.table = this;
				}
				this.OnModelChanged();
			}
		}

		/// <summary>
		/// Draws the column headers. Its Alignment aligns the header texts.
		/// </summary>
		public HeaderRenderer HeaderRenderer
		{
			get { return this.headerRenderer; }
			set
			{
				this.headerRenderer = value != null ? value : new HeaderRenderer();
				this.Invalidate();
			}
		}

		/// <summary>
		/// The column the rows were last sorted by, -1 when they are not sorted.
		/// </summary>
		public int SortingColumn
		{
			get
			{
				if (this.sortedColumn == null || this.columnModel == null)
				{
					return -1;
				}
				return this.columnModel.Columns.IndexOf(this.sortedColumn);
			}
		}

		/// <summary>
		/// The internal indexes of the columns, in the order they are shown.
		/// </summary>
		public int[] ColumnOrder
		{
			get
			{
				if (this.columnModel == null)
				{
					return new int[0];
				}
				int[] order = new int[this.columnModel.Columns.Count];
				for (int i = 0; i < order.Length; i++)
				{
					order[i] = this.columnModel.Columns[i].internalIndex;
				}
				return order;
			}
		}

		public bool MultiSelect
		{
			get { return this.multiSelect; }
			set { this.multiSelect = value; }
		}

		/// <summary>
		/// Highlights the row under the mouse.
		/// </summary>
		public bool RowHotTracking
		{
			get { return this.rowHotTracking; }
			set
			{
				this.rowHotTracking = value;
				this.Invalidate();
			}
		}

		/// <summary>
		/// Shown in the middle of the table while it has no rows.
		/// </summary>
		public string NoItemsText
		{
			get { return this.noItemsText; }
			set
			{
				this.noItemsText = value;
				this.Invalidate();
			}
		}

		/// <summary>
		/// Shows the tool tip of the cell or column header under the mouse.
		/// </summary>
		public bool EnableToolTips
		{
			get { return this.enableToolTips; }
			set
			{
				this.enableToolTips = value;
				if (!value && this.toolTip != null)
				{
					this.toolTip.SetToolTip(this, string.Empty);
					this.toolTipShown = null;
				}
			}
		}

		public int ColumnCount
		{
			get { return this.columnModel == null ? 0 : this.columnModel.Columns.Count; }
		}

		private int RowCount
		{
			get { return this.tableModel == null ? 0 : this.tableModel.Rows.Count; }
		}

		private int HeaderHeight
		{
			get { return this.Font.Height + 8; }
		}

		private int RowHeight
		{
			get { return Math.Max(this.Font.Height + 4, 18); }
		}

		private int TopRow
		{
			get { return this.vScroll.Visible ? this.vScroll.Value : 0; }
		}

		private int HOffset
		{
			get { return this.hScroll.Visible ? this.hScroll.Value : 0; }
		}

		private int VisibleRows
		{
			get { return Math.Max(1, this.dataRect.Height / this.RowHeight); }
		}

		#endregion

		#region Columns and positions

		/// <summary>
		/// The position a column is shown at now, the column being named by its internal index;
		/// -1 if there is no such column.
		/// </summary>
		public int GetInternalIndex(int index)
		{
			if (this.columnModel != null)
			{
				for (int i = 0; i < this.columnModel.Columns.Count; i++)
				{
					if (this.columnModel.Columns[i].internalIndex == index)
					{
						return i;
					}
				}
			}
			return -1;
		}

		/// <summary>
		/// The row at a point of the table's client area, -1 if the point is over no row.
		/// </summary>
		public int RowIndexAt(Point location)
		{
			if (!this.dataRect.Contains(location))
			{
				return -1;
			}
			int row = this.TopRow + (location.Y - this.dataRect.Y) / this.RowHeight;
			return row < this.RowCount ? row : -1;
		}

		/// <summary>
		/// Where a column's header is drawn; empty for a hidden column.
		/// </summary>
		protected Rectangle HeaderRect(int column)
		{
			if (this.columnModel == null || column < 0 || column >= this.columnModel.Columns.Count
				|| !this.columnModel.Columns[column].Visible)
			{
				return Rectangle.Empty;
			}
			int x = 0;
			for (int i = 0; i < column; i++)
			{
				if (this.columnModel.Columns[i].Visible)
				{
					x += this.columnModel.Columns[i].Width;
				}
			}
			return new Rectangle(this.dataRect.X + x - this.HOffset, 0, this.columnModel.Columns[column].Width, this.HeaderHeight);
		}

		/// <summary>
		/// Where a cell is drawn (it may lie outside the visible area); empty for a hidden column.
		/// </summary>
		protected Rectangle CellRect(int row, int column)
		{
			Rectangle header = this.HeaderRect(column);
			if (header.IsEmpty)
			{
				return Rectangle.Empty;
			}
			return new Rectangle(header.X, this.dataRect.Y + (row - this.TopRow) * this.RowHeight, header.Width, this.RowHeight);
		}

		private int TotalColumnsWidth()
		{
			int total = 0;
			if (this.columnModel != null)
			{
				foreach (Column column in this.columnModel.Columns)
				{
					if (column.Visible)
					{
						total += column.Width;
					}
				}
			}
			return total;
		}

		private int ColumnAt(int x)
		{
			if (this.columnModel == null || x < this.dataRect.Left || x >= this.dataRect.Right)
			{
				return -1;
			}
			int left = this.dataRect.X - this.HOffset;
			for (int i = 0; i < this.columnModel.Columns.Count; i++)
			{
				Column column = this.columnModel.Columns[i];
				if (column.Visible)
				{
					if (x >= left && x < left + column.Width)
					{
						return i;
					}
					left += column.Width;
				}
			}
			return -1;
		}

		/// <summary>
		/// The column whose right edge is at x (within a few pixels), -1 if none.
		/// </summary>
		private int ColumnEdgeAt(int x)
		{
			int found = -1;
			if (this.columnModel != null)
			{
				int right = this.dataRect.X - this.HOffset;
				for (int i = 0; i < this.columnModel.Columns.Count; i++)
				{
					if (this.columnModel.Columns[i].Visible)
					{
						right += this.columnModel.Columns[i].Width;
						if (Math.Abs(x - right) <= ResizeGrip)
						{
							found = i;
						}
					}
				}
			}
			return found;
		}

		/// <summary>
		/// The position a dragged column would be put before: the first shown column whose middle
		/// is right of x, or the column count.
		/// </summary>
		private int DropPositionAt(int x)
		{
			int left = this.dataRect.X - this.HOffset;
			for (int i = 0; i < this.columnModel.Columns.Count; i++)
			{
				Column column = this.columnModel.Columns[i];
				if (column.Visible)
				{
					if (x < left + column.Width / 2)
					{
						return i;
					}
					left += column.Width;
				}
			}
			return this.columnModel.Columns.Count;
		}

		private CellPos CellAt(Point location)
		{
			int row = this.RowIndexAt(location);
			int column = this.ColumnAt(location.X);
			if (row < 0 || column < 0)
			{
				return CellPos.Empty;
			}
			return new CellPos(row, column);
		}

		private Cell CellOf(int row, int column)
		{
			Row r = this.tableModel.Rows[row];
			return column < r.Cells.Count ? r.Cells[column] : null;
		}

		#endregion

		#region Model changes and layout

		internal void OnModelChanged()
		{
			if (this.hotRow >= this.RowCount)
			{
				this.hotRow = -1;
			}
			this.UpdateScrollBars();
			this.Invalidate();
		}

		internal void OnCellPropertyChanged(Row row, Cell cell, CellEventType type, object oldValue)
		{
			this.Invalidate();
			if (this.CellPropertyChanged != null)
			{
				this.CellPropertyChanged(this, new CellEventArgs(cell, row.index, row.Cells.IndexOf(cell), type, oldValue));
			}
		}

		internal void OnColumnPropertyChanged(Column column, ColumnEventType type, object oldValue)
		{
			this.UpdateScrollBars();
			this.Invalidate();
			if (this.ColumnPropertyChanged != null)
			{
				this.ColumnPropertyChanged(this, new ColumnEventArgs(column, this.columnModel.Columns.IndexOf(column), type, oldValue));
			}
		}

		/// <summary>
		/// Works out the area the rows are drawn in, and shows the scroll bars that the rows and
		/// columns need to be reached.
		/// </summary>
		private void UpdateScrollBars()
		{
			if (this.initializing)
			{
				return;
			}
			int header = this.HeaderHeight;
			int rowsHeight = this.RowCount * this.RowHeight;
			int total = this.TotalColumnsWidth();
			int width = this.ClientSize.Width;
			int height = this.ClientSize.Height - header;

			bool needV = this.RowCount > 0 && rowsHeight > height;
			if (needV)
			{
				width -= this.vScroll.Width;
			}
			bool needH = total > 0 && total > width;
			if (needH)
			{
				height -= this.hScroll.Height;
				if (!needV && this.RowCount > 0 && rowsHeight > height)
				{
					needV = true;
					width -= this.vScroll.Width;
				}
			}
			width = Math.Max(0, width);
			height = Math.Max(0, height);
			this.dataRect = new Rectangle(0, header, width, height);

			if (needV)
			{
				int visible = this.VisibleRows;
				int maxValue = Math.Max(0, this.RowCount - visible);
				if (this.vScroll.Value > maxValue)
				{
					this.vScroll.Value = maxValue;
				}
				this.vScroll.Minimum = 0;
				this.vScroll.Maximum = this.RowCount - 1;
				this.vScroll.LargeChange = visible;
				this.vScroll.SmallChange = 1;
				this.vScroll.Bounds = new Rectangle(width, header, this.vScroll.Width, height);
			}
			else
			{
				this.vScroll.Value = 0;
			}
			this.vScroll.Visible = needV;

			if (needH)
			{
				int maxValue = Math.Max(0, total - width);
				if (this.hScroll.Value > maxValue)
				{
					this.hScroll.Value = maxValue;
				}
				this.hScroll.Minimum = 0;
				this.hScroll.Maximum = total - 1;
				this.hScroll.LargeChange = Math.Max(1, width);
				this.hScroll.SmallChange = 10;
				this.hScroll.Bounds = new Rectangle(0, header + height, width, this.hScroll.Height);
			}
			else
			{
				this.hScroll.Value = 0;
			}
			this.hScroll.Visible = needH;
		}

		private void scrollBar_Scroll(object sender, ScrollEventArgs e)
		{
			this.StopEditing();
			this.Invalidate();
		}

		/// <summary>
		/// Scrolls the rows so that the row is shown.
		/// </summary>
		public void EnsureVisible(int row)
		{
			if (!this.vScroll.Visible)
			{
				return;
			}
			if (row < this.vScroll.Value)
			{
				this.vScroll.Value = row;
			}
			else if (row >= this.vScroll.Value + this.VisibleRows)
			{
				this.vScroll.Value = Math.Min(row - this.VisibleRows + 1, Math.Max(0, this.RowCount - this.VisibleRows));
			}
			this.Invalidate();
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			this.UpdateScrollBars();
		}

		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);
			this.UpdateScrollBars();
		}

		public void BeginInit()
		{
			this.initializing = true;
		}

		public void EndInit()
		{
			this.initializing = false;
			this.UpdateScrollBars();
			this.Invalidate();
		}

		#endregion

		#region Sorting and moving columns

		/// <summary>
		/// Sorts the rows by the texts of a column's cells: numbers by value before other texts,
		/// which go in alphabetical order, case ignored. Equal rows keep their order. None only
		/// takes the sort mark off. The selected rows stay selected.
		/// </summary>
		public void Sort(int column, SortOrder sortOrder)
		{
			if (this.columnModel == null || column < 0 || column >= this.columnModel.Columns.Count || !this.StopEditing())
			{
				return;
			}
			Column sorted = this.columnModel.Columns[column];
			foreach (Column other in this.columnModel.Columns)
			{
				if (other != sorted)
				{
					other.SortOrder = SortOrder.None;
				}
			}
			sorted.SortOrder = sortOrder;
			this.sortedColumn = sortOrder == SortOrder.None ? null : sorted;

			if (sortOrder != SortOrder.None && this.tableModel != null)
			{
				Func<Row, string> key = delegate(Row row)
				{
					return column < row.Cells.Count && row.Cells[column] != null ? row.Cells[column].Text : null;
				};
				List<Row> rows = new List<Row>(this.tableModel.Rows);
				this.tableModel.Rows.Reorder(sortOrder == SortOrder.Ascending
					? rows.OrderBy(key, new CellTextComparer())
					: rows.OrderByDescending(key, new CellTextComparer()));
			}
			this.Invalidate();
		}

		private class CellTextComparer : IComparer<string>
		{
			public int Compare(string a, string b)
			{
				double x, y;
				bool xNumber = double.TryParse(a, NumberStyles.Float, CultureInfo.CurrentCulture, out x);
				bool yNumber = double.TryParse(b, NumberStyles.Float, CultureInfo.CurrentCulture, out y);
				if (xNumber && yNumber)
				{
					return x.CompareTo(y);
				}
				if (xNumber != yNumber)
				{
					return xNumber ? -1 : 1;
				}
				return string.Compare(a, b, StringComparison.CurrentCultureIgnoreCase);
			}
		}

		/// <summary>
		/// Shows the column at position from at position to instead, moving the cells of every row
		/// along with it.
		/// </summary>
		private void MoveColumn(int from, int to)
		{
			if (!this.StopEditing())
			{
				return;
			}
			Column column = this.columnModel.Columns[from];
			this.columnModel.Columns.Move(from, to);
			if (this.tableModel != null)
			{
				foreach (Row row in this.tableModel.Rows)
				{
					if (from < row.Cells.Count && to < row.Cells.Count)
					{
						row.Cells.Move(from, to);
					}
				}
			}
			this.OnColumnPropertyChanged(column, ColumnEventType.Moved, from);
		}

		#endregion

		#region Editing

		/// <summary>
		/// Opens the column's editor over the cell, unless the column or cell is not editable or
		/// an EditingStarted handler cancels.
		/// </summary>
		private void EditCell(int row, int column)
		{
			Column col = this.columnModel.Columns[column];
			Cell cell = this.CellOf(row, column);
			if (this.activeEditor != null || !col.Visible || !col.Editable || cell == null || !cell.Enabled)
			{
				return;
			}
			CellEditor editor = col.Editor;
			if (editor == null)
			{
				return;
			}
			this.EnsureVisible(row);
			CellEditEventArgs args = new CellEditEventArgs(cell, editor, row, column);
			if (this.EditingStarted != null)
			{
				this.EditingStarted(this, args);
			}
			if (args.Cancel)
			{
				return;
			}
			this.activeEditor = editor;
			this.editCell = cell;
			this.editRow = row;
			this.editColumn = column;
			editor.Open(this, cell, Rectangle.Intersect(this.CellRect(row, column), this.dataRect));
		}

		/// <summary>
		/// Raises EditingStopped; unless a handler cancels, writes the editor's value into the cell
		/// and closes the editor. A cancel leaves the editor open and the cell as it was.
		/// Returns whether no editor is open any more.
		/// </summary>
		internal bool StopEditing()
		{
			if (this.activeEditor == null)
			{
				return true;
			}
			if (this.stopping)
			{
				return false;
			}
			this.stopping = true;
			try
			{
				CellEditEventArgs args = new CellEditEventArgs(this.editCell, this.activeEditor, this.editRow, this.editColumn);
				if (this.EditingStopped != null)
				{
					this.EditingStopped(this, args);
				}
				if (args.Cancel)
				{
					this.activeEditor.Control.Focus();
					return false;
				}
				CellEditor editor = this.activeEditor;
				this.activeEditor = null;
				editor.SaveValue(this.editCell);
				editor.Close();
				this.editCell = null;
				this.Focus();
				return true;
			}
			finally
			{
				this.stopping = false;
			}
		}

		/// <summary>
		/// Closes the editor and leaves the cell as it was, raising EditingCancelled.
		/// </summary>
		private void CancelEditing()
		{
			if (this.activeEditor == null || this.stopping)
			{
				return;
			}
			CellEditor editor = this.activeEditor;
			CellEditEventArgs args = new CellEditEventArgs(this.editCell, editor, this.editRow, this.editColumn);
			this.activeEditor = null;
			this.editCell = null;
			if (this.EditingCancelled != null)
			{
				this.EditingCancelled(this, args);
			}
			editor.Close();
			this.Focus();
		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			if (this.activeEditor != null)
			{
				ComboBox combo = this.activeEditor.Control as ComboBox;
				if (combo == null || !combo.DroppedDown)
				{
					if (keyData == Keys.Enter)
					{
						this.StopEditing();
						return true;
					}
					if (keyData == Keys.Escape)
					{
						this.CancelEditing();
						return true;
					}
				}
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}

		#endregion

		#region Mouse and keys

		protected override void OnKeyDown(KeyEventArgs e)
		{
			this.heldModifiers = e.Modifiers;
			base.OnKeyDown(e);
		}

		protected override void OnKeyUp(KeyEventArgs e)
		{
			this.heldModifiers = e.Modifiers;
			base.OnKeyUp(e);
		}

		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			this.Invalidate();
		}

		protected override void OnLostFocus(EventArgs e)
		{
			this.heldModifiers = Keys.None;
			base.OnLostFocus(e);
			this.Invalidate();
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			bool completesDoubleClick = this.doubleClickPress;
			base.OnMouseDown(e);
			if (!this.StopEditing())
			{
				return;
			}
			this.Focus();
			this.downCell = CellPos.Empty;

			if (e.Y < this.HeaderHeight)
			{
				if (e.Button != MouseButtons.Left)
				{
					return;
				}
				int edge = this.ColumnEdgeAt(e.X);
				if (edge >= 0)
				{
					this.resizeColumn = edge;
					this.resizeStartX = e.X;
					this.resizeStartWidth = this.columnModel.Columns[edge].Width;
				}
				else
				{
					this.pressedHeader = this.ColumnAt(e.X);
					this.pressX = e.X;
					this.draggingHeader = false;
				}
				this.Capture = true;
				this.Invalidate();
				return;
			}

			int row = this.RowIndexAt(e.Location);
			if (row < 0)
			{
				return;
			}
			if (e.Button == MouseButtons.Left)
			{
				this.SelectAt(row);
			}
			this.downCell = this.CellAt(e.Location);
			// A CellMouseDown handler may start a drag, whose loop takes the release and with it
			// the double click: the press that completes a double click opens the editor itself.
			if (completesDoubleClick && this.downCell.Row >= 0)
			{
				this.EditCell(this.downCell.Row, this.downCell.Column);
				if (this.activeEditor != null)
				{
					return;
				}
			}
			if (this.downCell.Row >= 0 && this.CellMouseDown != null)
			{
				this.CellMouseDown(this, new CellMouseEventArgs(this.CellOf(row, this.downCell.Column), row, this.downCell.Column, e));
			}
		}

		protected override void WndProc(ref Message m)
		{
			this.doubleClickPress = m.Msg == WM_LBUTTONDBLCLK;
			base.WndProc(ref m);
		}

		/// <summary>
		/// Selects a clicked row, as the Ctrl and Shift keys held and MultiSelect say.
		/// </summary>
		private void SelectAt(int row)
		{
			Keys keys = Control.ModifierKeys | this.heldModifiers;
			bool ctrl = this.multiSelect && (keys & Keys.Control) == Keys.Control;
			bool shift = this.multiSelect && (keys & Keys.Shift) == Keys.Shift && this.anchorRow >= 0 && this.anchorRow < this.RowCount;
			Selection selections = this.tableModel.Selections;
			if (shift)
			{
				if (!ctrl)
				{
					selections.Clear();
				}
				selections.AddCells(this.anchorRow, 0, row, this.ColumnCount - 1);
			}
			else if (ctrl)
			{
				selections.Toggle(row);
				this.anchorRow = row;
			}
			else
			{
				selections.Clear();
				selections.AddCells(row, 0, row, this.ColumnCount - 1);
				this.anchorRow = row;
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (this.resizeColumn >= 0)
			{
				this.columnModel.Columns[this.resizeColumn].Width = Math.Max(MinColumnWidth, this.resizeStartWidth + e.X - this.resizeStartX);
				return;
			}
			if (this.pressedHeader >= 0)
			{
				if (!this.draggingHeader && Math.Abs(e.X - this.pressX) > DragThreshold)
				{
					this.draggingHeader = true;
				}
				if (this.draggingHeader)
				{
					this.dropPosition = this.DropPositionAt(e.X);
					this.Invalidate();
				}
				return;
			}

			Cursor cursor = e.Y < this.HeaderHeight && this.ColumnEdgeAt(e.X) >= 0 ? Cursors.VSplit : Cursors.Default;
			if (this.Cursor != cursor)
			{
				this.Cursor = cursor;
			}
			int row = this.RowIndexAt(e.Location);
			if (row != this.hotRow)
			{
				this.hotRow = row;
				if (this.rowHotTracking)
				{
					this.Invalidate();
				}
			}
			if (this.enableToolTips)
			{
				this.UpdateToolTip(e.Location);
			}
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			if (this.hotRow >= 0)
			{
				this.hotRow = -1;
				if (this.rowHotTracking)
				{
					this.Invalidate();
				}
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (this.resizeColumn >= 0)
			{
				this.resizeColumn = -1;
				this.Capture = false;
				return;
			}
			if (this.pressedHeader >= 0)
			{
				int pressed = this.pressedHeader;
				this.pressedHeader = -1;
				this.Capture = false;
				if (this.draggingHeader)
				{
					int to = this.dropPosition > pressed ? this.dropPosition - 1 : this.dropPosition;
					this.draggingHeader = false;
					this.dropPosition = -1;
					if (to >= 0 && to != pressed)
					{
						this.MoveColumn(pressed, to);
					}
				}
				else if (this.HeaderRect(pressed).Contains(e.Location))
				{
					Column column = this.columnModel.Columns[pressed];
					this.Sort(pressed, column.SortOrder == SortOrder.Ascending ? SortOrder.Descending : SortOrder.Ascending);
				}
				this.Invalidate();
				return;
			}

			CellPos pos = this.CellAt(e.Location);
			if (pos.Row >= 0 && this.CellMouseUp != null)
			{
				this.CellMouseUp(this, new CellMouseEventArgs(this.CellOf(pos.Row, pos.Column), pos.Row, pos.Column, e));
			}
		}

		protected override void OnMouseClick(MouseEventArgs e)
		{
			base.OnMouseClick(e);
			CellPos pos = this.CellAt(e.Location);
			if (pos.Row >= 0 && pos.Equals(this.downCell) && this.CellClick != null)
			{
				this.CellClick(this, new CellMouseEventArgs(this.CellOf(pos.Row, pos.Column), pos.Row, pos.Column, e));
			}
		}

		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			base.OnMouseDoubleClick(e);
			CellPos pos = this.CellAt(e.Location);
			if (pos.Row < 0)
			{
				return;
			}
			if (this.CellDoubleClick != null)
			{
				this.CellDoubleClick(this, new CellMouseEventArgs(this.CellOf(pos.Row, pos.Column), pos.Row, pos.Column, e));
			}
			if (e.Button == MouseButtons.Left)
			{
				this.EditCell(pos.Row, pos.Column);
			}
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);
			if (this.vScroll.Visible && this.StopEditing())
			{
				int value = this.vScroll.Value - e.Delta / 120 * 3;
				this.vScroll.Value = Math.Max(0, Math.Min(value, this.RowCount - this.VisibleRows));
				this.Invalidate();
			}
		}

		private void UpdateToolTip(Point location)
		{
			string text = null;
			int column = this.ColumnAt(location.X);
			if (column >= 0)
			{
				if (location.Y < this.HeaderHeight)
				{
					text = this.columnModel.Columns[column].ToolTipText;
				}
				else
				{
					int row = this.RowIndexAt(location);
					Cell cell = row >= 0 ? this.CellOf(row, column) : null;
					text = cell != null ? cell.ToolTipText : null;
				}
			}
			if (text != this.toolTipShown)
			{
				this.toolTipShown = text;
				if (this.toolTip == null)
				{
					this.toolTip = new ToolTip();
				}
				this.toolTip.SetToolTip(this, text != null ? text : string.Empty);
			}
		}

		#endregion

		#region Painting

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			this.PaintHeaders(e.Graphics);
			this.PaintRows(e.Graphics);
		}

		private void PaintHeaders(Graphics g)
		{
			int height = this.HeaderHeight;
			g.FillRectangle(SystemBrushes.Control, 0, 0, this.ClientSize.Width, height);
			if (this.columnModel == null)
			{
				return;
			}
			Region clip = g.Clip;
			g.SetClip(new Rectangle(this.dataRect.X, 0, this.dataRect.Width, height));
			for (int i = 0; i < this.columnModel.Columns.Count; i++)
			{
				Rectangle r = this.HeaderRect(i);
				if (!r.IsEmpty && r.Right > 0 && r.Left < this.dataRect.Right)
				{
					this.headerRenderer.PaintHeader(g, this.columnModel.Columns[i], r, this.Font, i == this.pressedHeader && !this.draggingHeader);
				}
			}
			if (this.draggingHeader && this.dropPosition >= 0)
			{
				Rectangle r = this.dropPosition < this.columnModel.Columns.Count
					? this.HeaderRect(this.dropPosition)
					: new Rectangle(this.dataRect.X + this.TotalColumnsWidth() - this.HOffset, 0, 0, height);
				g.FillRectangle(SystemBrushes.Highlight, r.Left - 1, 0, 3, height);
			}
			g.Clip = clip;
		}

		private void PaintRows(Graphics g)
		{
			Region clip = g.Clip;
			g.SetClip(this.dataRect);
			try
			{
				if (this.RowCount == 0 || this.columnModel == null)
				{
					if (!string.IsNullOrEmpty(this.noItemsText))
					{
						using (StringFormat format = Renderer.MakeFormat(ColumnAlignment.Center))
						{
							g.DrawString(this.noItemsText, this.Font, SystemBrushes.GrayText, this.dataRect, format);
						}
					}
					return;
				}

				int rowHeight = this.RowHeight;
				int first = this.TopRow;
				int last = Math.Min(this.RowCount - 1, first + this.dataRect.Height / rowHeight + 1);
				int right = Math.Min(this.dataRect.Right, this.dataRect.X + this.TotalColumnsWidth() - this.HOffset);
				bool focused = this.ContainsFocus;
				using (Pen grid = new Pen(Color.FromArgb(225, 225, 225)))
				using (Brush unfocusedSelection = new SolidBrush(Color.FromArgb(204, 214, 232)))
				using (Brush hot = new SolidBrush(Color.FromArgb(232, 240, 252)))
				{
					for (int r = first; r <= last; r++)
					{
						Row row = this.tableModel.Rows[r];
						int y = this.dataRect.Y + (r - first) * rowHeight;
						Rectangle rowRect = new Rectangle(this.dataRect.X, y, right - this.dataRect.X, rowHeight);
						bool selected = this.tableModel.Selections.IsRowSelected(r);
						if (selected)
						{
							g.FillRectangle(focused ? SystemBrushes.Highlight : unfocusedSelection, rowRect);
						}
						else if (this.rowHotTracking && r == this.hotRow)
						{
							g.FillRectangle(hot, rowRect);
						}
						for (int c = 0; c < this.columnModel.Columns.Count; c++)
						{
							Rectangle cellRect = this.CellRect(r, c);
							if (cellRect.IsEmpty || cellRect.Right < 0 || cellRect.Left > right)
							{
								continue;
							}
							Cell cell = c < row.Cells.Count ? row.Cells[c] : null;
							if (cell != null)
							{
								this.PaintCell(g, cell, this.columnModel.Columns[c], cellRect, selected && focused);
							}
							g.DrawLine(grid, cellRect.Right - 1, y, cellRect.Right - 1, y + rowHeight - 1);
						}
						g.DrawLine(grid, rowRect.Left, y + rowHeight - 1, rowRect.Right - 1, y + rowHeight - 1);
					}
				}
			}
			finally
			{
				g.Clip = clip;
			}
		}

		private void PaintCell(Graphics g, Cell cell, Column column, Rectangle bounds, bool highlighted)
		{
			Rectangle content = Rectangle.Inflate(bounds, -3, -1);
			if (column is ComboBoxColumn && column.Editable && cell.Enabled)
			{
				int cx = content.Right - 5;
				int cy = content.Top + content.Height / 2;
				g.FillPolygon(highlighted ? SystemBrushes.HighlightText : SystemBrushes.ControlDarkDark,
					new Point[] { new Point(cx - 4, cy - 2), new Point(cx + 4, cy - 2), new Point(cx, cy + 2) });
				content.Width -= 12;
			}
			if (content.Width <= 0 || content.Height <= 0)
			{
				return;
			}

			bool hasText = !string.IsNullOrEmpty(cell.Text) && cell.Text.Trim().Length > 0;
			Rectangle textRect = content;
			if (cell.Image != null)
			{
				Rectangle imageRect = ImageRect(cell.Image, cell.ImageSizeMode, content, column, hasText);
				Region clip = g.Clip;
				g.IntersectClip(content);
				g.DrawImage(cell.Image, imageRect);
				g.Clip = clip;
				if (hasText && cell.ImageSizeMode != ImageSizeMode.StretchImage)
				{
					if (column.ImageOnRight)
					{
						textRect.Width = imageRect.Left - 2 - content.Left;
					}
					else
					{
						textRect.X = imageRect.Right + 2;
						textRect.Width = content.Right - textRect.X;
					}
				}
			}
			if (!hasText || textRect.Width <= 0)
			{
				return;
			}
			Color color = !cell.Enabled ? SystemColors.GrayText
				: highlighted ? SystemColors.HighlightText
				: cell.ForeColor.IsEmpty ? this.ForeColor : cell.ForeColor;
			using (Brush brush = new SolidBrush(color))
			using (StringFormat format = Renderer.MakeFormat(column.Alignment))
			{
				g.DrawString(cell.Text, cell.Font != null ? cell.Font : this.Font, brush, textRect, format);
			}
		}

		/// <summary>
		/// Where a cell's image goes in the cell's content area: sized by the cell's ImageSizeMode,
		/// centred vertically; beside the text (left, or right with ImageOnRight) or, alone, placed
		/// as the column aligns its cells.
		/// </summary>
		private static Rectangle ImageRect(Image image, ImageSizeMode mode, Rectangle content, Column column, bool hasText)
		{
			Size size = image.Size;
			switch (mode)
			{
				case ImageSizeMode.StretchImage:
					return content;
				case ImageSizeMode.AutoSize:
					size = new Size(Math.Max(1, image.Width * content.Height / Math.Max(1, image.Height)), content.Height);
					break;
				case ImageSizeMode.ZoomIfBigger:
					if (image.Width > content.Width || image.Height > content.Height)
					{
						double scale = Math.Min((double)content.Width / image.Width, (double)content.Height / image.Height);
						size = new Size(Math.Max(1, (int)(image.Width * scale)), Math.Max(1, (int)(image.Height * scale)));
					}
					break;
			}
			int y = content.Top + (content.Height - size.Height) / 2;
			int x = content.Left;
			if (hasText ? column.ImageOnRight : column.Alignment == ColumnAlignment.Right)
			{
				x = content.Right - size.Width;
			}
			else if (!hasText && column.Alignment == ColumnAlignment.Center)
			{
				x = content.Left + (content.Width - size.Width) / 2;
			}
			return new Rectangle(new Point(x, y), size);
		}

		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.toolTip != null)
			{
				this.toolTip.Dispose();
				this.toolTip = null;
			}
			base.Dispose(disposing);
		}
	}
}
