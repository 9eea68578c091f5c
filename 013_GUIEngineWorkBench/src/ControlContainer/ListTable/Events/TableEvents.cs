using System;
using System.Windows.Forms;
using GUIEngine.WorkBench.ControlContainer.ListTable.Editors;
using GUIEngine.WorkBench.ControlContainer.ListTable.Models;

namespace GUIEngine.WorkBench.ControlContainer.ListTable.Events
{
	/// <summary>
	/// Which property of a cell changed.
	/// </summary>
	public enum CellEventType
	{
		ValueChanged,
		ImageChanged,
		ImageSizeModeChanged,
		FontChanged,
		ForeColorChanged,
		EnabledChanged,
		ToolTipTextChanged
	}

	/// <summary>
	/// Which property of a column changed. Moved: the user dragged the column to another place.
	/// </summary>
	public enum ColumnEventType
	{
		TextChanged,
		WidthChanged,
		VisibleChanged,
		AlignmentChanged,
		EditableChanged,
		ToolTipTextChanged,
		SortOrderChanged,
		ImageOnRightChanged,
		Moved
	}

	/// <summary>
	/// A property of a cell that belongs to a table changed.
	/// </summary>
	public class CellEventArgs : EventArgs
	{
		private Cell cell;
		private int row;
		private int column;
		private CellEventType eventType;
		private object oldValue;

		public CellEventArgs(Cell cell, int row, int column, CellEventType eventType, object oldValue)
		{
			this.cell = cell;
			this.row = row;
			this.column = column;
			this.eventType = eventType;
			this.oldValue = oldValue;
		}

		public Cell Cell
		{
			get { return this.cell; }
		}

		public int Row
		{
			get { return this.row; }
		}

		public int Column
		{
			get { return this.column; }
		}

		public CellEventType EventType
		{
			get { return this.eventType; }
		}

		public object OldValue
		{
			get { return this.oldValue; }
		}
	}

	public delegate void CellEventHandler(object sender, CellEventArgs e);

	/// <summary>
	/// A mouse event over a cell: the mouse's own data plus the cell, its row and its column.
	/// </summary>
	public class CellMouseEventArgs : MouseEventArgs
	{
		private Cell cell;
		private int row;
		private int column;

		public CellMouseEventArgs(Cell cell, int row, int column, MouseEventArgs e)
			: base(e.Button, e.Clicks, e.X, e.Y, e.Delta)
		{
			this.cell = cell;
			this.row = row;
			this.column = column;
		}

		public Cell Cell
		{
			get { return this.cell; }
		}

		public int Row
		{
			get { return this.row; }
		}

		public int Column
		{
			get { return this.column; }
		}

		public CellPos CellPos
		{
			get { return new CellPos(this.row, this.column); }
		}
	}

	public delegate void CellMouseEventHandler(object sender, CellMouseEventArgs e);

	/// <summary>
	/// In-place editing of a cell starts, stops or is cancelled. Setting Cancel when it starts
	/// keeps the editor closed; when it stops, keeps the editor open and the cell unchanged.
	/// </summary>
	public class CellEditEventArgs : EventArgs
	{
		private Cell cell;
		private CellEditor editor;
		private int row;
		private int column;
		private bool cancel;

		public CellEditEventArgs(Cell cell, CellEditor editor, int row, int column)
		{
			this.cell = cell;
			this.editor = editor;
			this.row = row;
			this.column = column;
		}

		public Cell Cell
		{
			get { return this.cell; }
		}

		public CellEditor Editor
		{
			get { return this.editor; }
		}

		public int Row
		{
			get { return this.row; }
		}

		public int Column
		{
			get { return this.column; }
		}

		public CellPos CellPos
		{
			get { return new CellPos(this.row, this.column); }
		}

		public bool Cancel
		{
			get { return this.cancel; }
			set { this.cancel = value; }
		}
	}

	public delegate void CellEditEventHandler(object sender, CellEditEventArgs e);

	/// <summary>
	/// A property of a column changed, or the column was moved.
	/// </summary>
	public class ColumnEventArgs : EventArgs
	{
		private Column column;
		private int index;
		private ColumnEventType eventType;
		private object oldValue;

		public ColumnEventArgs(Column column, int index, ColumnEventType eventType, object oldValue)
		{
			this.column = column;
			this.index = index;
			this.eventType = eventType;
			this.oldValue = oldValue;
		}

		public Column Column
		{
			get { return this.column; }
		}

		/// <summary>
		/// The column's position in the column model.
		/// </summary>
		public int Index
		{
			get { return this.index; }
		}

		public ColumnEventType EventType
		{
			get { return this.eventType; }
		}

		/// <summary>
		/// The value before the change; for Moved, the position the column came from.
		/// </summary>
		public object OldValue
		{
			get { return this.oldValue; }
		}
	}

	public delegate void ColumnEventHandler(object sender, ColumnEventArgs e);
}
