using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using GUIEngine.WorkBench.ControlContainer.ListTable.Events;

namespace GUIEngine.WorkBench.ControlContainer.ListTable.Models
{
	/// <summary>
	/// The rows a table shows, in the order it shows them, and which of them are selected.
	/// Sorting a table reorders these rows, so a row index from any of the table's events is
	/// an index into Rows.
	/// </summary>
	public class TableModel
	{
		private RowCollection rows;
		private Selection selections;
		internal Table table;

		public TableModel()
		{
			this.rows = new RowCollection(this);
			this.selections = new Selection(this);
		}

		public RowCollection Rows
		{
			get { return this.rows; }
		}

		public Selection Selections
		{
			get { return this.selections; }
		}

		internal void OnRowsChanged()
		{
			if (this.table != null)
			{
				this.table.OnModelChanged();
			}
		}

		internal void OnSelectionChanged()
		{
			if (this.table != null)
			{
				this.table.Invalidate();
			}
		}

		internal void OnCellPropertyChanged(Row row, Cell cell, CellEventType type, object oldValue)
		{
			if (this.table != null)
			{
				this.table.OnCellPropertyChanged(row, cell, type, oldValue);
			}
		}
	}

	/// <summary>
	/// The rows of a table model. Each row knows its current index, so that events can report it.
	/// </summary>
	public class RowCollection : Collection<Row>
	{
		private TableModel owner;

		internal RowCollection(TableModel owner)
		{
			this.owner = owner;
		}

		/// <summary>
		/// Puts the rows in the given order (the same rows, sorted).
		/// </summary>
		internal void Reorder(IEnumerable<Row> order)
		{
			List<Row> sorted = new List<Row>(order);
			this.Items.Clear();
			foreach (Row row in sorted)
			{
				this.Items.Add(row);
			}
			this.Renumber(0);
			this.owner.OnRowsChanged();
		}

		private void Renumber(int from)
		{
			for (int i = from; i < this.Items.Count; i++)
			{
				this.Items[i].index = i;
			}
		}

		private void Release(Row row)
		{
			row.tableModel = null;
			row.index = -1;
			this.owner.Selections.Forget(row);
		}

		protected override void InsertItem(int index, Row item)
		{
			base.InsertItem(index, item);
			item.tableModel = this.owner;
			this.Renumber(index);
			this.owner.OnRowsChanged();
		}

		protected override void SetItem(int index, Row item)
		{
			this.Release(this.Items[index]);
			base.SetItem(index, item);
			item.tableModel = this.owner;
			item.index = index;
			this.owner.OnRowsChanged();
		}

		protected override void RemoveItem(int index)
		{
			this.Release(this.Items[index]);
			base.RemoveItem(index);
			this.Renumber(index);
			this.owner.OnRowsChanged();
		}

		protected override void ClearItems()
		{
			foreach (Row row in this.Items)
			{
				this.Release(row);
			}
			base.ClearItems();
			this.owner.OnRowsChanged();
		}
	}

	/// <summary>
	/// The selected rows of a table model. The table selects whole rows: a selected cell range
	/// selects the rows it spans. A selected row stays selected when the rows are sorted.
	/// </summary>
	public class Selection
	{
		private TableModel owner;
		private HashSet<Row> rows = new HashSet<Row>();

		internal Selection(TableModel owner)
		{
			this.owner = owner;
		}

		/// <summary>
		/// The selected rows, in the order the table shows them.
		/// </summary>
		public Row[] SelectedItems
		{
			get
			{
				Row[] items = new Row[this.rows.Count];
				this.rows.CopyTo(items);
				Array.Sort(items, delegate(Row a, Row b) { return a.index.CompareTo(b.index); });
				return items;
			}
		}

		/// <summary>
		/// Selects the rows from row1 to row2 (either way round). The column bounds are part of
		/// the range for the callers' sake; the table always selects whole rows.
		/// </summary>
		public void AddCells(int row1, int column1, int row2, int column2)
		{
			int first = Math.Max(0, Math.Min(row1, row2));
			int last = Math.Min(this.owner.Rows.Count - 1, Math.Max(row1, row2));
			for (int i = first; i <= last; i++)
			{
				this.rows.Add(this.owner.Rows[i]);
			}
			this.owner.OnSelectionChanged();
		}

		public void Clear()
		{
			this.rows.Clear();
			this.owner.OnSelectionChanged();
		}

		public bool IsRowSelected(int row)
		{
			return row >= 0 && row < this.owner.Rows.Count && this.rows.Contains(this.owner.Rows[row]);
		}

		/// <summary>
		/// Selects the row if it is not selected, else unselects it.
		/// </summary>
		internal void Toggle(int row)
		{
			Row item = this.owner.Rows[row];
			if (!this.rows.Remove(item))
			{
				this.rows.Add(item);
			}
			this.owner.OnSelectionChanged();
		}

		internal void Forget(Row row)
		{
			this.rows.Remove(row);
		}
	}
}
