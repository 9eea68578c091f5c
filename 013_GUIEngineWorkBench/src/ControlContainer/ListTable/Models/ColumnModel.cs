using System;
using System.Collections.ObjectModel;
using GUIEngine.WorkBench.ControlContainer.ListTable.Events;

namespace GUIEngine.WorkBench.ControlContainer.ListTable.Models
{
	/// <summary>
	/// The columns of a table, in the order the table shows them.
	/// </summary>
	public class ColumnModel
	{
		private ColumnCollection columns;
		internal Table table;

		public ColumnModel()
		{
			this.columns = new ColumnCollection(this);
		}

		public ColumnCollection Columns
		{
			get { return this.columns; }
		}

		internal void OnColumnPropertyChanged(Column column, ColumnEventType type, object oldValue)
		{
			if (this.table != null)
			{
				this.table.OnColumnPropertyChanged(column, type, oldValue);
			}
		}

		internal void OnColumnsChanged()
		{
			if (this.table != null)
			{
				this.table.OnModelChanged();
			}
		}
	}

	/// <summary>
	/// The columns of a column model. A column added here gets the next internal index.
	/// </summary>
	public class ColumnCollection : Collection<Column>
	{
		private ColumnModel owner;
		private int nextInternalIndex;

		internal ColumnCollection(ColumnModel owner)
		{
			this.owner = owner;
		}

		/// <summary>
		/// Puts the column at position from at position to; it keeps its internal index.
		/// </summary>
		internal void Move(int from, int to)
		{
			Column column = this.Items[from];
			this.Items.RemoveAt(from);
			this.Items.Insert(to, column);
		}

		protected override void InsertItem(int index, Column item)
		{
			base.InsertItem(index, item);
			item.columnModel = this.owner;
			item.internalIndex = this.nextInternalIndex++;
			this.owner.OnColumnsChanged();
		}

		protected override void SetItem(int index, Column item)
		{
			this.Items[index].columnModel = null;
			base.SetItem(index, item);
			item.columnModel = this.owner;
			item.internalIndex = this.nextInternalIndex++;
			this.owner.OnColumnsChanged();
		}

		protected override void RemoveItem(int index)
		{
			this.Items[index].columnModel = null;
			base.RemoveItem(index);
			this.owner.OnColumnsChanged();
		}

		protected override void ClearItems()
		{
			foreach (Column column in this.Items)
			{
				column.columnModel = null;
			}
			base.ClearItems();
			this.nextInternalIndex = 0;
			this.owner.OnColumnsChanged();
		}
	}
}
