using System;
using System.Drawing;
using System.Windows.Forms;
using GUIEngine.WorkBench.ControlContainer.ListTable.Models;

namespace GUIEngine.WorkBench.ControlContainer.ListTable.Editors
{
	/// <summary>
	/// How a combo box editor takes its value: typed in, or only chosen from its list.
	/// </summary>
	public enum DropDownStyle
	{
		DropDown,
		DropDownList
	}

	/// <summary>
	/// Edits one cell at a time in place: the table puts the editor's control over the cell,
	/// loads the cell's text into it, and on stop writes the control's value back into the
	/// cell. Enter stops the editing, Escape cancels it; so does leaving the control.
	/// </summary>
	public abstract class CellEditor
	{
		private Table table;

		internal abstract Control Control { get; }

		/// <summary>
		/// Shows the cell's value in the control.
		/// </summary>
		internal abstract void LoadValue(Cell cell);

		/// <summary>
		/// Writes the control's value into the cell.
		/// </summary>
		internal abstract void SaveValue(Cell cell);

		internal void Open(Table table, Cell cell, Rectangle bounds)
		{
			this.table = table;
			Control control = this.Control;
			if (control.Parent != table)
			{
				control.Leave += new EventHandler(this.control_Leave);
				table.Controls.Add(control);
			}
			this.LoadValue(cell);
			control.Bounds = bounds;
			control.Visible = true;
			control.BringToFront();
			control.Focus();
		}

		internal void Close()
		{
			this.Control.Visible = false;
		}

		/// <summary>
		/// Focus moving away from the editor stops the editing.
		/// </summary>
		private void control_Leave(object sender, EventArgs e)
		{
			this.Commit();
		}

		protected void Commit()
		{
			if (this.table != null && this.Control.Visible)
			{
				this.table.StopEditing();
			}
		}
	}

	/// <summary>
	/// Edits a cell's text in a text box.
	/// </summary>
	public class TextCellEditor : CellEditor
	{
		private TextBox textBox;

		public TextCellEditor()
		{
			this.textBox = new TextBox();
			this.textBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.textBox.Visible = false;
		}

		public TextBox TextBox
		{
			get { return this.textBox; }
		}

		internal override Control Control
		{
			get { return this.textBox; }
		}

		internal override void LoadValue(Cell cell)
		{
			this.textBox.Font = cell.Font != null ? cell.Font : this.textBox.Parent.Font;
			this.textBox.Text = cell.Text;
			this.textBox.SelectAll();
		}

		internal override void SaveValue(Cell cell)
		{
			cell.Text = this.textBox.Text;
		}
	}

	/// <summary>
	/// Edits a cell by choosing from a combo box's items. Choosing an item from the list stops
	/// the editing. With DropDownList only a listed item can be chosen, and a cell whose text
	/// is none of them opens with nothing chosen (SelectedIndex -1) and is left as it is.
	/// </summary>
	public class ComboBoxCellEditor : CellEditor
	{
		private ComboBox comboBox;

		public ComboBoxCellEditor()
		{
			this.comboBox = new ComboBox();
			this.comboBox.Visible = false;
			this.comboBox.SelectionChangeCommitted += new EventHandler(this.comboBox_SelectionChangeCommitted);
		}

		public DropDownStyle DropDownStyle
		{
			get
			{
				return this.comboBox.DropDownStyle == System.Windows.Forms.ComboBoxStyle.DropDownList
					? DropDownStyle.DropDownList : DropDownStyle.DropDown;
			}
			set
			{
				this.comboBox.DropDownStyle = value == DropDownStyle.DropDownList
					? System.Windows.Forms.ComboBoxStyle.DropDownList : System.Windows.Forms.ComboBoxStyle.DropDown;
			}
		}

		public ComboBox.ObjectCollection Items
		{
			get { return this.comboBox.Items; }
		}

		public int SelectedIndex
		{
			get { return this.comboBox.SelectedIndex; }
			set { this.comboBox.SelectedIndex = value; }
		}

		internal override Control Control
		{
			get { return this.comboBox; }
		}

		internal override void LoadValue(Cell cell)
		{
			int index = cell.Text == null ? -1 : this.comboBox.FindStringExact(cell.Text);
			this.comboBox.SelectedIndex = index;
			if (index < 0 && this.comboBox.DropDownStyle != System.Windows.Forms.ComboBoxStyle.DropDownList)
			{
				this.comboBox.Text = cell.Text;
			}
		}

		internal override void SaveValue(Cell cell)
		{
			if (this.comboBox.DropDownStyle != System.Windows.Forms.ComboBoxStyle.DropDownList)
			{
				cell.Text = this.comboBox.Text;
			}
			else if (this.comboBox.SelectedIndex >= 0)
			{
				cell.Text = this.comboBox.GetItemText(this.comboBox.SelectedItem);
			}
		}

		private void comboBox_SelectionChangeCommitted(object sender, EventArgs e)
		{
			this.Commit();
		}
	}
}
