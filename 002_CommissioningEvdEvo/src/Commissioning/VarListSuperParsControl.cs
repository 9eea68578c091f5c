/*
 * Shows every STRUCTURE-typed variable from the variable manager in a four-column grid of name,
 * description, read value and write value, and lets the user pick a new write value for writable
 * ones. InitTable builds the columns. FillTableReal gathers the variables and builds one row per
 * variable in the table's displayed column order. It then hands each row to PerformAction on the
 * control's thread. EditingBegin loads the write combo with the variable's option texts.
 * EditingStopped maps the chosen index back to an option key, stores it as WriteValue and marks
 * the write as NOT_SENT.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using CommissioningCommon;

using GUIEngine.WorkBench;
using GUIEngine.WorkBench.ControlContainer.ListTable.Events;
using GUIEngine.WorkBench.ControlContainer.ListTable.Editors;
using ObjectStore.ui;

using GUIEngine.WorkBench.ControlContainer.ListTable.Models;
using GUIEngine.WorkBench.ControlContainer.ListTable.Renderers;
using ComPortUtility;
using System.Runtime.CompilerServices;

#endregion

namespace CommissioningEvdEvo.Commissioning
{
	//==========================================================================================================================

	/// <summary>
	/// Summary description for VarListSuperPARSControl.
	/// </summary>
	public class VarListSuperParsControl : VarListControl
	{
		/// <summary>
		/// The steps of a fill that FillTableReal hands to the control's thread.
		/// </summary>
		private enum Actions
		{
			START_FILLING,
			ADD_ROW,
			DONE
		}

		/// <summary>
		/// Has the same signature as PerformAction, so it can be given to Invoke together with an
		/// object[] holding action, index, total and row in that order.
		/// </summary>
		private delegate void PerformActionDelegate(Actions action, int index, int total, Row row);

		/// <summary>
		/// On the control's thread: the rows of a fill are added to the grid that InitTable rebuilt.
		/// </summary>
		private void PerformAction(Actions action, int index, int total, Row row)
		{
			// Only ADD_ROW changes the model: START_FILLING and DONE reach this method without
			// effect, and index and total are not read.
			if (action == Actions.ADD_ROW)
				tableModel.Rows.Add(row);
		}

		/// <summary>
		/// Logical column positions, in the order InitTable adds the columns. FillTableReal
		/// switches on them, and the editing handlers turn TABLE_NAME_INDEX into a displayed
		/// position with GetInternalIndex.
		/// </summary>
		private const int TABLE_NAME_INDEX = 0;
		private const int TABLE_DESCRIPTION_INDEX = 1;
		private const int TABLE_READVALUE_INDEX = 2;
		private const int TABLE_WRITEVALUE_INDEX = 3;

	    #region Designer stuff

	    /// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#region Component Designer Generated Code

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Components are released only on an explicit Dispose, not from the finalizer path.
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#endregion

	    #endregion

	    private void InitializeComponent()
		{
			((System.ComponentModel.ISupportInitialize)(this.table)).BeginInit();
			this.SuspendLayout();
			// 
			// table
			// 
			this.table.NoItemsText = "No items to show";
			// 
			// VarListSuperParsControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "VarListSuperParsControl";
			((System.ComponentModel.ISupportInitialize)(this.table)).EndInit();
			this.ResumeLayout(false);

		}

	    #region CONTROL CREATION AND INIT
	    //------------------------------------------------------------------------------------------------------------------
	    //--------------------------------
	    //--------------------------------

	    public VarListSuperParsControl()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		//----------------------------------
		/// <summary>
		/// Creates the columns of the table
		/// </summary>
		protected override void InitTable()
		{
			base.InitTable();

			table.EnableToolTips = true;
			table.HeaderRenderer = new GradientHeaderRenderer();
			table.HeaderRenderer.Alignment = ColumnAlignment.Center;
			table.RowHotTracking = true;
			table.MultiSelect = true;

			Column col = null;

			col = new ImageColumn(T.Get("%SETUP.LIST_NAME%", "Name"));
			col.Editable = false;
			columnModel.Columns.Add(col);

			col = new TextColumn(T.Get("%SETUP.LIST_DESCR%", "Description"));
			col.Editable = false;
			columnModel.Columns.Add(col);

			col = new TextColumn(T.Get("%SETUP.LIST_READ%", "Read Value"));
			col.Editable = false;
			columnModel.Columns.Add(col);

			// The write column alone is editable, and it is a ComboBoxColumn, which is what the
			// ComboBoxCellEditor casts in the editing handlers rely on.
			col = new ComboBoxColumn(T.Get("%SETUP.LIST_WRITTEN%", "Write Value"));
			col.Editable = true;
			columnModel.Columns.Add(col);

			// One entry per column, in the same order the columns were added above.
			colsFixed = new bool[] {false, false, false, false};
			colsWidth = new int[] {20, 25, 25, 25};
		}

		//----------------------------------
		/// <summary>
		/// Fills the rows of the table
		/// </summary>
		protected override void FillTableReal()
		{
			base.FillTableReal();

			// Only names are collected here; each variable is fetched again by name with
			// GetVarData when its row is built.
			List<string> vars2Show = new List<string>();

			foreach(VariableData var in varManager.GetVariables().Values)
			{
				if (var.Type == VariableData.DataType.STRUCTURE)
				{
					vars2Show.Add(var.Name);
				}
			}

			int totalItems = vars2Show.Count;

			// With a window handle, Invoke runs PerformAction synchronously on the control's
			// thread; without one, the call goes through Invoker.Instance.MainInvoke instead.
			if (IsHandleCreated)
			{
				Invoke(new PerformActionDelegate(PerformAction), new object[] { Actions.START_FILLING, 0, totalItems, null });
			}
			else
			{
				Invoker.Instance.MainInvoke(new PerformActionDelegate(PerformAction), new object[] { Actions.START_FILLING, 0, totalItems, null });
			}

			int n = 0; 
			foreach (string varName in vars2Show)
			{
				VariableData var = varManager.GetVarData(varName);
			
				Row newRow = new Row();
				// Cells are appended in displayed order while the switch picks content by logical
				// index. For example, if ColumnOrder is {1,0,2,3}, the first cell holds the
				// description.
				foreach (int i in table.ColumnOrder)
				{
					// Checked before every cell, so a stop request returns mid-row: that row is
					// never added and no DONE call is made.
					if (bStopFill) return;

					Cell cell = null;
					string txtCell;
					switch (i)
					{
						case TABLE_NAME_INDEX:
							txtCell = var.Name;
							// A variable with Father "A" and Name "B" shows as "A.B", and that
							// full text is what the editing handlers later pass to GetVarData.
							if (var.Father != "")
							{
								txtCell = var.Father + "." + txtCell;
							}
							cell = new Cell(txtCell, GetImage(var.Type));
							break;
						case TABLE_DESCRIPTION_INDEX:
							cell = new Cell(var.Description);
							break;
						case TABLE_READVALUE_INDEX:
							cell = new Cell(var.GetSafeValueOption(var.ReadValue));
							break;
						case TABLE_WRITEVALUE_INDEX:
							cell = new Cell(var.GetSafeValueOption(var.WriteValue));						
							// Only variables in WRITE mode get an enabled write cell.
							cell.Enabled = (var.RW == VariableData.ReadWriteMode.WRITE);
							break;
						default:
							cell = new Cell();
							break;
					}
					// The tooltip repeats the cell text, which helps when a narrow column
					// truncates it.
					cell.ToolTipText = cell.Text;
					newRow.Cells.Add(cell);
				}

				if (IsHandleCreated)
				{
					Invoke(new PerformActionDelegate(PerformAction), new object[] { Actions.ADD_ROW, n, totalItems, newRow });
				}
				else
				{
					Invoker.Instance.MainInvoke(new PerformActionDelegate(PerformAction), new object[] { Actions.ADD_ROW, n, totalItems, newRow });
				}

				n++;
			}

			if (IsHandleCreated)
			{
				// DONE passes totalItems as both index and total.
				Invoke(new PerformActionDelegate(PerformAction), new object[] { Actions.DONE, totalItems, totalItems, null });
			}
			else
			{
				Invoker.Instance.MainInvoke(new PerformActionDelegate(PerformAction), new object[] { Actions.DONE, totalItems, totalItems, null });
			}
		}

		//------------------------------------------------------------------------------------------------------------------

		protected override void ClickOnCell(int row, int col)
		{
			// This handler and the following pass-through overrides only forward to the base
			// class.
			base.ClickOnCell(row, col);
		}

        protected override void CellChanged(int row, int col)
        {
			base.CellChanged(row, col);
		}

		protected override void SelectRow(int rowIndex)
		{
			base.SelectRow(rowIndex);
		}

		#endregion

		#region CUSTOM CELLS EVENT HANDLERS
		//------------------------------------------------------------------------------------------------------------------
		//--------------------------------
		//--------------------------------

		/// <summary>
		/// Double-click on the cell that opens the cell's editor.
		/// </summary>
		protected override void DoubleClickOnCell(int row, int col)
		{
			base.DoubleClickOnCell(row, col);
		}

		protected override void MouseDownOnCell(int row, int col, MouseButtons button, Point location)
		{
			base.MouseDownOnCell(row, col, button, location);
		}

		//------------------------------------------------------------------------------------------------------------------
		//--------------------------------
		//--------------------------------
        /// <summary>
		/// Gets called before the cell's editor is displayed.
		/// </summary>
		protected override void EditingBegin(object sender, CellEditEventArgs e)
		{
			base.EditingBegin(sender, e);

			// Reads the name cell of the edited row at its displayed position and looks the
			// variable up by that text.
			string varName = tableModel.Rows[e.CellPos.Row].Cells[table.GetInternalIndex(TABLE_NAME_INDEX)].Text;
			VariableData var = varManager.GetVarData(varName);
			
			// Editing is cancelled for unknown variables and for any mode other than WRITE.
			if ((var != null) && (var.RW == VariableData.ReadWriteMode.WRITE))
			{
				ComboBoxCellEditor cbce = e.Editor as ComboBoxCellEditor;
				if (cbce != null)
				{
					// DropDownList limits the choice to the listed options. The list is rebuilt
					// from ValueOptions.Values on every edit, so it follows the variable's current
					// options.
					cbce.DropDownStyle = DropDownStyle.DropDownList;
					cbce.Items.Clear();
					foreach (string str in var.ValueOptions.Values)
					{
						cbce.Items.Add(str);
					}
				}
			}
			else
			{
				e.Cancel = true;
			}
		}
		
		
		
		//------------------------------------------------------------------------------------------------------------------
		/// <summary>
		/// Gets called when the cell's editor cancels. <see cref="Editor.OnEditCancel">More information</see>.
		/// </summary>
		protected override void EditingCancelled(object sender, CellEditEventArgs e)
		{
			base.EditingCancelled(sender, e);
		}

		//------------------------------------------------------------------------------------------------------------------
		/// <summary>
		/// Gets called when the cell's editor stops. <see cref="Editor.OnEditStop">More information</see>.
		/// </summary>
		protected override void EditingStopped(object sender, CellEditEventArgs e)
		{
			string varName = tableModel.Rows[e.CellPos.Row].Cells[table.GetInternalIndex(TABLE_NAME_INDEX)].Text;
			VariableData var = varManager.GetVarData(varName);
			
			if (var != null)
			{
				// Keys are copied in the same enumeration order in which EditingBegin added Values
				// to the combo, so a combo index maps straight back to its key. For example, with
				// options {0:"Off", 1:"On"}, index 1 gives key 1 and text "On".
				int cant = var.ValueOptions.Keys.Count;
				int[] res = new int[cant];
				var.ValueOptions.Keys.CopyTo(res, 0);

				// SelectedIndex is -1 when nothing is selected.
				int idx = ((ComboBoxCellEditor)e.Editor).SelectedIndex;

				if (idx != -1)
				{
					e.Cell.Text = var.ValueOptions[res[idx]];
					var.WriteValue = res[idx];
					// NOT_SENT marks the new value as pending, after the cell text and WriteValue
					// have been set.
					var.WriteStatus = VariableData.WriteStatusOption.NOT_SENT;
				}
				else
				{
					// With no selection the edit is cancelled and the variable is left unchanged.
					e.Cancel = true;
				}
			}
					
			// The base handler runs last in every case, so it sees the updated cell text, or the
			// cancel flag set above.
			base.EditingStopped(sender, e);
		}



		#endregion
	}
}
