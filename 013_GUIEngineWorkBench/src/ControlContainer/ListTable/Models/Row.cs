using System;
using System.Collections.ObjectModel;
using GUIEngine.WorkBench.ControlContainer.ListTable.Events;

namespace GUIEngine.WorkBench.ControlContainer.ListTable.Models
{
	/// <summary>
	/// One row of a table model. Its cells line up with the columns of the column model: cell i
	/// is shown in column i.
	/// </summary>
	public class Row
	{
		private CellCollection cells;
		internal TableModel tableModel;
		internal int index = -1;

		public Row()
		{
			this.cells = new CellCollection(this);
		}

		public CellCollection Cells
		{
			get { return this.cells; }
		}

		internal void OnCellPropertyChanged(Cell cell, CellEventType type, object oldValue)
		{
			if (this.tableModel != null)
			{
				this.tableModel.OnCellPropertyChanged(this, cell, type, oldValue);
			}
		}

		internal void OnCellsChanged()
		{
			if (this.tableModel != null)
			{
				this.tableModel.OnRowsChanged();
			}
		}
	}

	/// <summary>
	/// The cells of a row. A cell added here belongs to the row until it is removed.
	/// </summary>
	public class CellCollection : Collection<Cell>
	{
		private Row owner;

		internal CellCollection(Row owner)
		{
			this.owner = owner;
		}

		/// <summary>
		/// Puts the cell at position from at position to, the others shifting up or down.
		/// Used by the table when a column is moved, so that cells keep lining up with columns.
		/// </summary>
		internal void Move(int from, int to)
		{
			Cell cell = this.Items[from];
			this.Items.RemoveAt(from);
			this.Items.Insert(to, cell);
		}

		private void Release(Cell cell)
		{
			if (cell != null)
			{
				cell.row = null;
			}
		}

		protected override void InsertItem(int index, Cell item)
		{
			base.InsertItem(index, item);
			if (item != null)
			{
				item.row = this.owner;
			}
			this.owner.OnCellsChanged();
		}

		protected override void SetItem(int index, Cell item)
		{
			this.Release(this.Items[index]);
			base.SetItem(index, item);
			if (item != null)
			{
				item.row = this.owner;
			}
			this.owner.OnCellsChanged();
		}

		protected override void RemoveItem(int index)
		{
			this.Release(this.Items[index]);
			base.RemoveItem(index);
			this.owner.OnCellsChanged();
		}

		protected override void ClearItems()
		{
			foreach (Cell cell in this.Items)
			{
				this.Release(cell);
			}
			base.ClearItems();
			this.owner.OnCellsChanged();
		}
	}
}
