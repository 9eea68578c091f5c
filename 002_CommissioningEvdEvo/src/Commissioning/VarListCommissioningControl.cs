/*
 * Shows device variables in an editable grid and moves their values between the grid, the variable
 * manager and the device. InitTable builds eight columns whose positions are the TABLE_*
 * constants. FillTableReal builds one row per filtered non-ASCII variable and passes each row
 * through Invoke to PerformAction, which adds it to the grid. Edits to the Written column go
 * through UpdateVar for parsing and range checks, then refresh either the row or the whole table.
 * ReadVars and WriteVars queue a thread-pool worker and pump messages while polling shared
 * volatile flags and a progress value; ApplyDefaults copies defaults from each variable or from a
 * model file read through the driver.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using CommissioningCommon;
using VarEditMinMax = CommissioningMPXPro.VarEditMinMax;
using static CommissioningCommon.ImageStore;
using CommissioningEvdEvo.Common;
using static CommissioningEvdEvo.Config;
using static CommissioningEvdEvo.Config.Store;
using GUIEngine.WorkBench.ControlContainer.ListTable.Editors;
using GUIEngine.WorkBench.ControlContainer.ListTable.Events;
using GUIEngine.WorkBench.ControlContainer.ListTable.Models;
using GUIEngine.WorkBench.ControlContainer.ListTable.Renderers;
using IDriver;

namespace CommissioningEvdEvo.Commissioning
{
	/// <summary>
	/// Commissioning grid showing each variable's limits, its value read from the device and its
	/// value to be written, with the read, write and default operations that fill those values.
	/// </summary>
	public class VarListCommissioningControl : VarListControl
	{
		/// <summary>
		/// The steps of a fill that FillTableReal hands to the control's thread.
		/// </summary>
		private enum Actions
		{
			/// <summary>
			/// Sent once before any row is built, with the total count of filtered names.
			/// </summary>
			Start,
			/// <summary>
			/// Sent once per built row; it is the only action that changes the grid.
			/// </summary>
			AddRow,
			/// <summary>
			/// Sent once after the last row, but not when bStopFill ends the fill early.
			/// </summary>
			End
		}

		/// <summary>
		/// Signature passed to Invoke or MainInvoke; index is the running row number and total the
		/// count of filtered names.
		/// </summary>
		private delegate void PerformActionDelegate(Actions action, int index, int total, Row row);

		/// <summary>
		/// On the control's thread: the rows of a fill are added to the grid that InitTable rebuilt.
		/// </summary>
		private void PerformAction(Actions action, int index, int total, Row row)
		{
			// Only AddRow does work, so tableModel is changed only by the call that Invoke runs
			// for the control.
			if (action == Actions.AddRow)
				tableModel.Rows.Add(row);
		}

		#region Private enums and consts

		/// <summary>
		/// Logical column positions in the order InitTable adds the columns; cells are always
		/// reached through table.GetInternalIndex(...) applied to these values.
		/// </summary>
		private const Int32 TABLE_NAME_INDEX = 0;
		private const Int32 TABLE_DESCRIPTION_INDEX = 1;
		private const Int32 TABLE_MIN_INDEX = 2;
		private const Int32 TABLE_MAX_INDEX = 3;
		private const Int32 TABLE_READ_INDEX = 4;
		/// <summary>
		/// Holds only a '|' cell between the Read and Written values.
		/// </summary>
		private const Int32 TABLE_SEPARATOR = 5;
		private const Int32 TABLE_WRITTEN_INDEX = 6;
		/// <summary>
		/// Holds the flag image that UpdateModifiedColumn sets.
		/// </summary>
		private const Int32 TABLE_MODIFIED_INDEX = 7;

		#endregion

		#region Events

		/// <summary>
		/// Event managed for Selection Variable in List
		/// </summary>
		public event OnSelectedVariableDelegate OnSelectedVariable
		{
			// Lock-free subscribe: combine the handler with the current list and publish it with
			// CompareExchange; if another thread changed the field in between, the returned value
			// differs and the loop retries from that value.
			add
			{
				OnSelectedVariableDelegate eventHandler = _onSelectedVariable;
				OnSelectedVariableDelegate eventHandler2;
				do
				{
					eventHandler2 = eventHandler;
					OnSelectedVariableDelegate value2 = (OnSelectedVariableDelegate)Delegate.Combine(eventHandler2, value);
					// CompareExchange stores value2 only if the field still equals eventHandler2,
					// and it always returns the value it found.
					eventHandler = System.Threading.Interlocked.CompareExchange(ref _onSelectedVariable, value2, eventHandler2);
				}
				while (eventHandler != eventHandler2);
			}
			// Same retry loop with Delegate.Remove; removing a handler that was never added leaves
			// the list unchanged.
			remove
			{
				OnSelectedVariableDelegate eventHandler = _onSelectedVariable;
				OnSelectedVariableDelegate eventHandler2;
				do
				{
					eventHandler2 = eventHandler;
					OnSelectedVariableDelegate value2 = (OnSelectedVariableDelegate)Delegate.Remove(eventHandler2, value);
					eventHandler = System.Threading.Interlocked.CompareExchange(ref _onSelectedVariable, value2, eventHandler2);
				}
				while (eventHandler != eventHandler2);
			}
		}
		/// <summary>
		/// Receives the variable whose name is in the Name cell of the row that was clicked or
		/// selected.
		/// </summary>
		public delegate void OnSelectedVariableDelegate(VariableData @var);
		/// <summary>
		/// Backing field for OnSelectedVariable; it stays null until a handler is added.
		/// </summary>
		private OnSelectedVariableDelegate _onSelectedVariable;

		/// <summary>
		/// Event managed for Modification Variable in List
		/// </summary>
		public event OnModifiedVariableDelegate OnModifiedVariable
		{
			add
			{
				OnModifiedVariableDelegate eventHandler = _onModifiedVariable;
				OnModifiedVariableDelegate eventHandler2;
				do
				{
					eventHandler2 = eventHandler;
					OnModifiedVariableDelegate value2 = (OnModifiedVariableDelegate)Delegate.Combine(eventHandler2, value);
					eventHandler = System.Threading.Interlocked.CompareExchange(ref _onModifiedVariable, value2, eventHandler2);
				}
				while (eventHandler != eventHandler2);
			}
			remove
			{
				OnModifiedVariableDelegate eventHandler = _onModifiedVariable;
				OnModifiedVariableDelegate eventHandler2;
				do
				{
					eventHandler2 = eventHandler;
					OnModifiedVariableDelegate value2 = (OnModifiedVariableDelegate)Delegate.Remove(eventHandler2, value);
					eventHandler = System.Threading.Interlocked.CompareExchange(ref _onModifiedVariable, value2, eventHandler2);
				}
				while (eventHandler != eventHandler2);
			}
		}
		/// <summary>
		/// Raised after every edit of the Written column, including edits whose value failed
		/// validation and was not stored.
		/// </summary>
		public delegate void OnModifiedVariableDelegate(VariableData @var);
		/// <summary>
		/// Backing field for OnModifiedVariable; EditingStopped checks it for null before raising
		/// it.
		/// </summary>
		private OnModifiedVariableDelegate _onModifiedVariable;

		#endregion

		#region Fields
		/// <summary>
		/// Names of the rows selected when the context menu opened; copyDefaultsSelected_Click
		/// extends it with sibling variables.
		/// </summary>
		private List<string> selectedVarNames = new List<string>();
		/// <summary>
		/// Progress window of the running read or write; both wait loops return at once while it is
		/// null.
		/// </summary>
		private Progress progressBar;
		/// <summary>
		/// Names the worker thread walks, in order; it is assigned just before the worker is
		/// queued.
		/// </summary>
		private List<string> workingItemsList;
		/// <summary>
		/// Copied from readAfter so that writeWorkingThread reads each variable back right after
		/// writing it.
		/// </summary>
		private Boolean bWantReadAfter;
		/// <summary>
		/// Percentage written by the worker and copied into the progress window by the UI wait
		/// loop; volatile so each poll sees the latest value.
		/// </summary>
		private volatile Int32 iProgressValue;
		/// <summary>
		/// Result of the last worker run; the worker sets it before its done flag, and the Base
		/// methods return it afterwards.
		/// </summary>
		private Boolean bLastRet;
		/// <summary>
		/// Cleared before a write worker is queued and set by the worker when it ends;
		/// WaitForWriteCompletion polls it.
		/// </summary>
		private volatile Boolean bWriteDone = true;
		#endregion

		#region Ctor, Init
		/// <summary>
		/// Applies only the designer settings; the columns are built later by InitTable.
		/// </summary>
		public VarListCommissioningControl()
			: base()
		{
			InitializeComponent();
		}
		#endregion

		#region Set content
		/// <summary>
		/// After the base handling, looks up the variable by the text of the row's Name cell and
		/// raises OnSelectedVariable with it; the switch on the column takes no action for any
		/// column.
		/// </summary>
		protected override void ClickOnCell(int rowIndex, int col)
		{
			Util.LogIt(Util.LogLevel.DEBUG, "VarListCommissioningControl.ClickOnCell");

			base.ClickOnCell(rowIndex, col);

			Row r = tableModel.Rows[rowIndex];
			String varname = r.Cells[table.GetInternalIndex(TABLE_NAME_INDEX)].Text;

			VariableData vardata = varManager.GetVarData(r.Cells[table.GetInternalIndex(TABLE_NAME_INDEX)].Text);
			switch (col)
			{
				case TABLE_READ_INDEX:
					break;
				case TABLE_SEPARATOR:
					break;
				case TABLE_WRITTEN_INDEX:
					break;
				default:
					break;
			}
			_onSelectedVariable(vardata);
		}

		/// <summary>
		/// Sets the Mod. image on each row whose Name text, once the 'Father.' prefix is removed,
		/// equals var.Name or is in GetChilds(var.Father); the image follows the modified state of
		/// var itself. Example: var x with Father A: the row 'A.y' becomes 'y', and if 'y' is a
		/// child of A it gets x's flag.
		/// </summary>
		private void UpdateModifiedColumn(VariableData var)
		{
			Image imgModified;
			String description;
			string varname;

			List<string> childs = ((VarManager)varManager).GetChilds(var.Father);

			foreach (Row r in tableModel.Rows)
			{
				varname = r.Cells[table.GetInternalIndex(TABLE_NAME_INDEX)].Text;
				varname = varname.Replace(var.Father + ".", "");

				if (var.Name == varname || childs.Contains(varname))
				{
					if (varManager.HasBeenModified(var))
					{
						imgModified = plugin.Images[ImageListEnum.ModificationFlag];
						// A space as text goes with the modified image and an empty text with the
						// unmodified one.
						description = " ";
					}
					else
					{
						imgModified = plugin.Images[ImageListEnum.NoModificationFlag];
						description = "";
					}

					Cell c = r.Cells[table.GetInternalIndex(TABLE_MODIFIED_INDEX)];
					c.Image = imgModified;
					c.Text = description;
				}
			}
		}

		/// <summary>
		/// Rebuilds the columns after base.InitTable; the order of the Add calls below defines the
		/// TABLE_* positions, so inserting a column means shifting those constants and both arrays
		/// at the end.
		/// </summary>
		protected override void InitTable()
		{
			Util.LogIt(Util.LogLevel.DEBUG, "VarListCommissioningControl.InitTable");

			base.InitTable();

			table.EnableToolTips = true;
			table.HeaderRenderer = new GradientHeaderRenderer();
			table.HeaderRenderer.Alignment = GUIEngine.WorkBench.ControlContainer.ListTable.Models.ColumnAlignment.Center;
			table.RowHotTracking = true;
			// Multi-select lets the context menu apply defaults to several rows at once.
			table.MultiSelect = true;

			Column c = null;

			c = new ImageColumn(T.Get("%SETUP.LIST_NAME%", "Name"));
			c.Editable = false;
			c.ToolTipText = T.Get("%SETUP.LIST_NAMETIP%", "Variable Name");
			columnModel.Columns.Add(c);

			c = new TextColumn(T.Get("%SETUP.DESCRIPTION%", "Description"));
			// Description is editable; EditingStopped stores the typed text as the variable's user
			// description.
			c.Editable = true;
			c.ToolTipText = T.Get("%SETUP.LIST_DESCRIPTIONTIP%", "Variable Description");
			columnModel.Columns.Add(c);

			c = new TextColumn(T.Get("%SETUP.LIST_MIN%", "Min"));
			c.Editable = false;
			c.ToolTipText = T.Get("%SETUP.LIST_MINTIP%", "Minimum allowed value");
			c.Alignment = ColumnAlignment.Center;
			columnModel.Columns.Add(c);

			c = new TextColumn(T.Get("%SETUP.LIST_MAX%", "Max"));
			c.Editable = false;
			c.ToolTipText = T.Get("%SETUP.LIST_MAXTIP%", "Maximum allowed value");
			c.Alignment = ColumnAlignment.Center;
			columnModel.Columns.Add(c);

			c = new TextColumn(T.Get("%SETUP.LIST_READ%", "Read"));
			c.Editable = false;
			c.ToolTipText = T.Get("%SETUP.LIST_READTIP%", "Value read from device");
			c.Alignment = ColumnAlignment.Center;
			columnModel.Columns.Add(c);

			c = new TextColumn("");
			c.Editable = false;
			c.ToolTipText = "";
			c.Alignment = ColumnAlignment.Center;
			columnModel.Columns.Add(c);

			c = new TextColumn(T.Get("%SETUP.LIST_WRITTEN%", "Written"));
			// Written is the one value column open to editing; EditingStopped validates and stores
			// what is typed.
			c.Editable = true;
			c.ToolTipText = T.Get("%SETUP.LIST_WRITTENTIP%", "Value to be written to device");
			c.Alignment = ColumnAlignment.Center;
			columnModel.Columns.Add(c);

			c = new ImageColumn(T.Get("%SETUP.LIST_MODIFIED%", "Mod."));
			c.Editable = false;
			c.ToolTipText = T.Get("%SETUP.LIST_MODIFIEDTIP%", "Value is modified");
			c.Alignment = ColumnAlignment.Center;
			columnModel.Columns.Add(c);

			// Both arrays have one entry per column, in the order of the Add calls above.
			colsWidth = new Int32[] { 10, 20, 40, 40, 6, 10, 6, 30 };
			colsFixed = new Boolean[] { false, false, true, true, false, true, false, true };
		}

		/// <summary>
		/// Builds the cells of each row in table.ColumnOrder and hands the finished row to
		/// PerformAction, using Invoke when the control has a handle and the main invoker
		/// otherwise. bStopFill is checked before every cell, so a stop leaves the current row
		/// unsent and sends no End.
		/// </summary>
		protected override void FillTableReal()
		{
			Util.LogIt(Util.LogLevel.DEBUG, "VarListCommissioningControl.FillTableReal");
			base.FillTableReal();

			DateTime startTime = System.DateTime.Now;
			// totalRows counts every filtered name, ASCII ones included, so it can be larger than
			// the number of rows added.
			ICollection<string> keys = varManager.GetFiltered();
			Int32 totalRows = keys.Count;

			//Notifico l'inizio dell'operazione
			if (this.IsHandleCreated)
				this.Invoke(new PerformActionDelegate(PerformAction), Actions.Start, 0, totalRows, null);
			else
				ObjectStore.ui.Invoker.Instance.MainInvoke(new PerformActionDelegate(PerformAction), Actions.Start, 0, totalRows, null);

			Int32 nrRow = 0;
			foreach (String name in keys)
			{
				VariableData var = varManager.GetVarData(name);
				// ASCII variables never get a row, so nrRow counts only the rows actually added.
				if (var.Type == VariableData.VarType.Ascii)
					continue;

				Row row = new Row();
				// Cells are appended in display order, so each case of the switch produces the
				// cell for the column at that display position.
				foreach (Int32 indexCol in table.ColumnOrder)
				{
					if (bStopFill)
						return;

					Cell cell = null;
					string s = var.Name;
					switch (indexCol)
					{
						case TABLE_NAME_INDEX:
							// Child variables are shown as Father.Name; this text is the key that
							// the click, selection and edit handlers pass to GetVarData.
							if (var.Father != "")
								s = var.Father + "." + s;

							cell = new Cell(s, base.GetImage(var.Type));
							break;

						case TABLE_DESCRIPTION_INDEX:
							cell = new Cell(var.Description);
							break;

						case TABLE_MIN_INDEX:
							// Custom variables get an empty Min cell; any other type shows Min as
							// formatted by VarToShow, with MinRifName as tooltip when it is set.
							if (var.Type != VariableData.VarType.CustomVar)
							{
								cell = new Cell(varManager.VarToShow(var, false, (Int32)var.Min));
								if (var.MinRifName != "")
									cell.ToolTipText = var.MinRifName;
							}
							else
								cell = new Cell();

							break;

						case TABLE_MAX_INDEX:
							if (var.Type != VariableData.VarType.CustomVar)
							{
								cell = new Cell(varManager.VarToShow(var, false, (Int32)var.Max));
								if (var.MaxRifName != "")
									cell.ToolTipText = var.MaxRifName;
							}
							else
								cell = new Cell();

							break;

						case TABLE_READ_INDEX:

							// A custom variable's read value is rendered through its CustomVarList
							// entry (option count, bit position, option texts) or, when it has
							// none, as a set of NrRelays relays.
							if (var.Type == VariableData.VarType.CustomVar)
							{
								if (Config.ConfigStore.CustomVarList.ContainsKey(var.Name))
								{
								   CustomVarInfo cvInfo = Config.ConfigStore.CustomVarList[var.Name];
								   Common.CustomVar cucu = new Common.CustomVar(var.ReadValue, cvInfo.NrOptions, cvInfo.bitPosition, cvInfo.OptionDescriptions);
								   cell = new Cell(cucu.GetShortText()); 
								   cell.ToolTipText = cucu.GetLongText();
								}
								else
								{
									Common.Relay relay = new Common.Relay(var.ReadValue, Config.ConfigStore.NrRelays);
									cell = new Cell(relay.GetShortText());
									cell.ToolTipText = relay.GetLongText(T.Get("%SETUP.RELAY%", "Relay"));
								}
							}
							else
							{
								String str = varManager.VarToShow(var, true, var.ReadValue);
								// These exact displayed texts are replaced by N/A; the analog text
								// is built with the current culture's decimal separator so the
								// comparison follows the culture.
								if (((var.Type == VariableData.VarType.Analog) && (str == "-777" + NumberFormatInfo.CurrentInfo.NumberDecimalSeparator + "7")) ||
									((var.Type == VariableData.VarType.Integer) && (str == "-7777")) ||
									((var.Type == VariableData.VarType.Ascii) && (var.ReadValue == -1)))
									str = "N/A";

								cell = new Cell(str);
							}
							// Text colour of the read value comes from the variable itself.
							cell.ForeColor = var.GetReadCellColor();

							break;

						case TABLE_SEPARATOR:
							cell = new Cell("|");
							break;

						case TABLE_WRITTEN_INDEX:
							if (var.Type == VariableData.VarType.CustomVar)
							{
								if (Config.ConfigStore.CustomVarList.ContainsKey(var.Name))
								{
								   CustomVarInfo cvInfo = Config.ConfigStore.CustomVarList[var.Name];
								   Common.CustomVar cucu = new Common.CustomVar(var.WriteValue, cvInfo.NrOptions, cvInfo.bitPosition, cvInfo.OptionDescriptions);
								   cell = new Cell(cucu.GetShortText()); 
								   cell.ToolTipText = cucu.GetLongText();
								}
								else
								{
									Common.Relay relay = new Common.Relay(var.WriteValue, Config.ConfigStore.NrRelays);
									cell = new Cell(relay.GetShortText());
									cell.ToolTipText = relay.GetLongText(T.Get("%SETUP.RELAY%", "Relay"));
								}
							}
							else
							{
								String str = varManager.VarToShow(var, true, var.WriteValue);
								if (((var.Type == VariableData.VarType.Analog) && (str == "-777" + NumberFormatInfo.CurrentInfo.NumberDecimalSeparator + "7")) ||
									((var.Type == VariableData.VarType.Integer) && (str == "-7777")) ||
									((var.Type == VariableData.VarType.Ascii) && (var.WriteValue == -1)))
									str = "N/A";
								
								cell = new Cell(str);
							}
							// Bold marks a write value for which HasBeenModified is true.
							if (varManager.HasBeenModified(var))
								cell.Font = new Font(this.Font, FontStyle.Bold);
							else
								cell.Font = new Font(this.Font, FontStyle.Regular);

							cell.ForeColor = var.GetWriteCellColor();
							// The Written cell can be edited only for non-custom read/write
							// variables that have a non-negative address in the config.
							cell.Enabled = (var.Type != VariableData.VarType.CustomVar) && (var.RW == VariableData.ReadWriteMode.ReadWrite) && (Config.ConfigStore.GetAddress(var) >= 0);

							break;

						case TABLE_MODIFIED_INDEX:
							// The Modified cell starts empty; UpdateModifiedColumn fills it once
							// the row is in the model.
							cell = new Cell("", (Image)null);
							break;
					}
					row.Cells.Add(cell);
				}

				// Control.Invoke waits for PerformAction to return, so the row is already in
				// tableModel when UpdateModifiedColumn scans it.
				if (this.IsHandleCreated)
					this.Invoke(new PerformActionDelegate(PerformAction), Actions.AddRow, nrRow, totalRows, row);
				else
					ObjectStore.ui.Invoker.Instance.MainInvoke(new PerformActionDelegate(PerformAction), Actions.AddRow, nrRow, totalRows, row);

				// Updates the flag of the new row and also of any rows added earlier that belong
				// to the same family.
				UpdateModifiedColumn(var);

				nrRow++;
			}

			//Notiffico il termine dell'operazione
			if (this.IsHandleCreated)
				this.Invoke(new PerformActionDelegate(PerformAction), Actions.End, totalRows, totalRows, null);
			else
				ObjectStore.ui.Invoker.Instance.MainInvoke(new PerformActionDelegate(PerformAction), Actions.End, totalRows, totalRows, null);
			DateTime endTime = System.DateTime.Now;
			TimeSpan diff = endTime.Subtract(startTime);
		}

		/// <summary>
		/// Raises OnSelectedVariable for the row's variable after the base selection.
		/// </summary>
		protected override void SelectRow(int rowIndex)
		{
			Util.LogIt(Util.LogLevel.DEBUG, "VarListCommissioningControl.SelectRow Index:{0}", rowIndex);
			base.SelectRow(rowIndex);

			Row r = tableModel.Rows[rowIndex];
			if (r != null)
				_onSelectedVariable(varManager.GetVarData(r.Cells[table.GetInternalIndex(TABLE_NAME_INDEX)].Text));
		}

		protected override void MouseDownOnCell(int row, int col, MouseButtons button, Point location)
		{
			base.MouseDownOnCell(row, col, button, location);

			// Clears the remembered edited cell; in this class only a forced refill in
			// EditingStopped sets it again.
			posCellEdited = CellPos.Empty;
			// Plain clicks only: with Shift or Ctrl held, the base handling alone applies.
			if (!shift && !ctrl)
			{
				Util.LogIt(Util.LogLevel.DEBUG, "VarListCommissioningControl.table_CellMouseDown");
				if (button == MouseButtons.Left)
				{
					_onSelectedVariable(varManager.GetVarData(table.TableModel.Rows[row].Cells[table.GetInternalIndex(TABLE_NAME_INDEX)].Text));

					// If the clicked row is not already selected, it becomes the only selected
					// row; an existing multi-row selection that includes it is kept.
					if (!table.TableModel.Selections.IsRowSelected(row))
					{
						table.TableModel.Selections.Clear();
						// Selecting from column 0 to the last column makes the whole row count as
						// selected.
						table.TableModel.Selections.AddCells(row, 0, row, table.ColumnCount - 1);
					}
				}
				else if (button == MouseButtons.Right)
				{
					if (!table.TableModel.Selections.IsRowSelected(row))
					{
						table.TableModel.Selections.Clear();
						table.TableModel.Selections.AddCells(row, 0, row, table.ColumnCount - 1);
					}
					// A fresh list on each right click, because copyDefaultsSelected_Click appends
					// sibling names to it.
					selectedVarNames = new List<string>();
					foreach (Row rsel in table.TableModel.Selections.SelectedItems)
					{
						selectedVarNames.Add(rsel.Cells[table.GetInternalIndex(TABLE_NAME_INDEX)].Text);
					}

					// The menu is built anew on every right click, so changes to the setups show
					// up the next time it opens.
					ContextMenuStrip menuVarTableContext = ShowMenu();
					menuVarTableContext.Show(this.PointToScreen(location));
				}
			}
		}

		/// <summary>
		/// Written column: UpdateVar parses and stores the value; on success the ranges are
		/// recalculated and the row or table is refreshed, and on failure a message is shown and
		/// the edit is cancelled. Description column: the text is stored as the user description.
		/// The base handling runs at the end in every case.
		/// </summary>
		protected override void EditingStopped(Object sender, CellEditEventArgs e)
		{
			Row r = table.TableModel.Rows[e.Row];
			String varname = r.Cells[table.GetInternalIndex(TABLE_NAME_INDEX)].Text;
			if (e.Column == table.GetInternalIndex(TABLE_WRITTEN_INDEX))
			{
				//Aggiorno il valore della variabile
				VariableData var = varManager.GetVarData(varname);
				String textValue = ((TextCellEditor)e.Editor).TextBox.Text;
				// res is empty on success; otherwise it holds the message to show.
				String res = UpdateVar(var, textValue);

				// Subscribers hear of the edit before validation is checked, so they are also
				// called when nothing was stored.
				if (_onModifiedVariable != null)
					_onModifiedVariable(var);

				if (res == "")
				{
					//Se va a buon fine ricalcolo i valori riposizionando il focus alla cella di prima
					varManager.UpdateMinMax();
					// After UpdateMinMax, CheckMinMax is run again and a dialog is opened for each
					// name it reports, until a pass reports none; each dialog can change values,
					// so one pass may not be enough.
					List<string> lv;
					do
					{
						lv = plugin.VarManager.CheckMinMax(null);
						foreach (string vn in lv)
							FixOutOfRange(vn);
					} while (lv.Count > 0);

					// With Force set, the whole table is refilled; the edited cell and the current
					// sort column and order are saved first so the refill can restore them.
					if (var.Force)
					{
						posCellEdited = new CellPos(e.Row, e.Column);
						if (table.SortingColumn >= 0)
						{
							this.sortingColumn = table.SortingColumn;
							this.sortingColumnOrder = table.ColumnModel.Columns[table.SortingColumn].SortOrder;
						}

						base.FillTable();
					}
					else
					{
						// Without Force, only this row's Written cell and the Mod. flags of its
						// family are redrawn.
						Cell c = r.Cells[table.GetInternalIndex(TABLE_WRITTEN_INDEX)];

						c.Text = varManager.VarToShow(var, false, var.WriteValue);
						c.ForeColor = var.GetWriteCellColor();
						if (varManager.HasBeenModified(var))
							c.Font = new Font(this.Font, FontStyle.Bold);
						else
							c.Font = new Font(this.Font, FontStyle.Regular);

						UpdateModifiedColumn(var);
					}
				}
				else
				{
					//faccio vedere errore altrimenti
					MessageBox.Show(this, res, T.Get("%SETUP.VALUENOTVALID%", "Value not valid"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
					// Marks the failed validation for the base and cancels the edit, so the typed
					// value is not committed.
					base.EditInLineValidationFail = true;
					e.Cancel = true;
				}
			}
			else if (e.Column == table.GetInternalIndex(TABLE_DESCRIPTION_INDEX))
			{
				// The description is stored under the Name cell text, which includes any 'Father.'
				// prefix.
				varManager.SetVarUserDescription(varname, ((TextCellEditor)e.Editor).TextBox.Text);
			}
			base.EditingStopped(sender, e);
		}

		/// <summary>
		/// Opens a modal VarEditMinMax dialog for one variable with UpdateVarAfterEdit set, then
		/// refills the table if Force is set, or else rewrites the Written text of every row whose
		/// Name cell equals varName exactly.
		/// </summary>
		private void FixOutOfRange(string varName)
		{
			VariableData var = plugin.VarManager.GetVarData(varName);
			VarEditMinMax editDialog = new VarEditMinMax();
			editDialog.Variable = var;
			editDialog.VarManager = varManager;
			editDialog.UpdateVarAfterEdit = true;
			editDialog.StartPosition = FormStartPosition.CenterParent;
			editDialog.ShowDialog();

			if (var.Force)
			{
				base.FillTable();
			}
			else
			{
				foreach (Row r in tableModel.Rows)
				{
					Cell varNameCell = r.Cells[table.GetInternalIndex(TABLE_NAME_INDEX)];

					if (varNameCell.Text == varName)
						r.Cells[table.GetInternalIndex(TABLE_WRITTEN_INDEX)].Text = varManager.VarToShow(var, false, var.WriteValue);
				}
			}
		}

		/// <summary>
		/// Parses the text according to the variable's type, checks it against Min and Max and, if
		/// it is valid, stores the raw value in WriteValue and marks it ToBeWritten. Returns an
		/// empty string on success or the error text; types with no case here, CustomVar included,
		/// return an empty string and leave the variable unchanged.
		/// </summary>
		private string UpdateVar(VariableData var, String value)
		{
			String res = "";
			switch (var.Type)
			{
				case VariableData.VarType.Analog:
					{
						Double valueDouble;

						String decimalSeparator = NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;

						String toConvert = value;
						// Both '.' and ',' become the culture's decimal separator, so '12.5' and
						// '12,5' parse to the same value.
						toConvert = toConvert.Replace(".", decimalSeparator);
						toConvert = toConvert.Replace(",", decimalSeparator);

						if (Double.TryParse(toConvert, out valueDouble))
						{
							Boolean okToEnd = false;

							Double min;
							Double max;
							// The first check is in displayed units: Min and Max are formatted by
							// VarToShow and parsed back. If either fails to parse, okToEnd stays
							// false and res stays empty, so nothing is stored and no error is
							// shown.
							if (Double.TryParse(varManager.VarToShow(var, false, (Int32)var.Min), out min) && Double.TryParse(varManager.VarToShow(var, false, (Int32)var.Max), out max))
							{
								// Example: with displayed limits 0.0 and 10.0, '10,5' parses to
								// 10.5, exceeds the max and returns the 'between' message.
								if ((valueDouble > max) || (valueDouble < min))
									res = String.Format(T.Get("%SETUP.VALUEBETWEEN%", "Value must be between {0} and {1}"), varManager.VarToShow(var, false, (Int32)var.Min), varManager.VarToShow(var, false, (Int32)var.Max));
								else
									okToEnd = true;
							}

							if (okToEnd)
							{
								// The normalized text is turned into the raw integer and checked a
								// second time against the raw Min and Max before it is stored.
								Int32 valueInt = varManager.VarFromEdit(var, toConvert);

								if ((valueInt <= var.Max) && valueInt >= var.Min)
								{
									var.WriteValue = valueInt;
									var.WriteStatus = VariableData.WriteStatusOption.ToBeWritten;
								}
								else
									res = String.Format(T.Get("%SETUP.VALUEBETWEEN%", "Value must be between {0} and {1}"), varManager.VarToShow(var, false, (Int32)var.Min), varManager.VarToShow(var, false, (Int32)var.Max));
							}
						}
						else
							res = T.Get("%SETUP.ANALOGVALUENOTVALID%", "Analog value not valid");

						break;
					}
				case VariableData.VarType.Digital:
					{
						// Only the exact texts '0' and '1' are accepted; ' 1' or 'true' return the
						// digital error.
						if ((value == "0") || (value == "1"))
						{
							var.WriteValue = varManager.VarFromEdit(var, value);
							var.WriteStatus = VariableData.WriteStatusOption.ToBeWritten;
						}
						else
							res = T.Get("%SETUP.DIGITALVALUENOTVALID%", "Digital values admitted are only 0 and 1");

						break;
					}
				case VariableData.VarType.Integer:
					{
						Int32 valueInt;

						// Int32.TryParse under the current culture accepts no decimal point, so
						// '12.0' returns the integer error.
						if (Int32.TryParse(value, out valueInt))
						{
							Boolean okToEnd = false;

							Int32 min;
							Int32 max;
							// Same two-step check as for analog: displayed limits first, then the
							// raw value from VarFromEdit.
							if (Int32.TryParse(varManager.VarToShow(var, false, (Int32)var.Min), out min) && Int32.TryParse(varManager.VarToShow(var, false, (Int32)var.Max), out max))
							{
								if ((valueInt > max) || (valueInt < min))
									res = String.Format(T.Get("%SETUP.VALUEBETWEEN%", "Value must be between {0} and {1}"), varManager.VarToShow(var, false, (Int32)var.Min), varManager.VarToShow(var, false, (Int32)var.Max));
								else
									okToEnd = true;
							}

							if (okToEnd)
							{
								// VarFromEdit receives the text as typed, since integers need no
								// separator normalization.
								Int32 valueInt2 = varManager.VarFromEdit(var, value);

								if ((valueInt2 <= var.Max) && valueInt2 >= var.Min)
								{
									var.WriteValue = valueInt2;
									var.WriteStatus = VariableData.WriteStatusOption.ToBeWritten;
								}
								else
									res = String.Format(T.Get("%SETUP.VALUEBETWEEN%", "Value must be between {0} and {1}"), varManager.VarToShow(var, false, (Int32)var.Min), varManager.VarToShow(var, false, (Int32)var.Max));
							}
						}
						else
							res = T.Get("%SETUP.INTEGERVALUENOTVALID%", "Integer value not valid");

						break;
					}
				case VariableData.VarType.CustomVar:
					break;
			}
			return res;
		}

		/// <summary>
		/// Builds 'Apply default values' with 'all' and 'selected' sub-items, and 'Apply Setup'
		/// with one item per setup whose FullList is false, each tagged with its name; Apply Setup
		/// is disabled when no such setup exists.
		/// </summary>
		private ContextMenuStrip ShowMenu()
		{
			Util.LogIt(Util.LogLevel.DEBUG, "VarListCommissioningControl.ShowMenu");
			ContextMenuStrip menu = new ContextMenuStrip();

			ToolStripMenuItem copyDefaultsUnconditionedlyToAll = new ToolStripMenuItem(T.Get("%SETUP.APPLYDEFAULTTOALL%", "To all parameters"));
			copyDefaultsUnconditionedlyToAll.Click += new EventHandler(copyDefaults_Click);

			ToolStripMenuItem copyDefaultsUnconditionedlyToSelected = new ToolStripMenuItem(T.Get("%SETUP.APPLYDEFAULTTOSELECTED%", "Only to selected parameters"));
			copyDefaultsUnconditionedlyToSelected.Click += new EventHandler(copyDefaultsSelected_Click);

			ToolStripMenuItem copyDefaults = new ToolStripMenuItem(T.Get("%SETUP.APPLYDEFAULT%", "Apply default values"));
			copyDefaults.DropDownItems.Add(copyDefaultsUnconditionedlyToAll);
			copyDefaults.DropDownItems.Add(copyDefaultsUnconditionedlyToSelected);

			ToolStripMenuItem applySetup = new ToolStripMenuItem(T.Get("%SETUP.APPLYSETUP%", "Apply Setup"));

			if (ConfigStore.Setups.Count > 0)
			{
				foreach (Setup s in Config.ConfigStore.Setups.Values)
				{
					if (!s.FullList)
					{
						ToolStripMenuItem itemSetup = new ToolStripMenuItem(s.Name);
						itemSetup.Tag = s.Name;
						itemSetup.Click += new EventHandler(itemSetup_Click);
						applySetup.DropDownItems.Add(itemSetup);
					}
				}
			}

			// Also covers setups that are all FullList, which leave the submenu empty.
			if (applySetup.DropDownItems.Count == 0)
				applySetup.Enabled = false;

			menu.Items.Add(copyDefaults);
			menu.Items.Add(applySetup);

			return menu;
		}

		/// <summary>
		/// Finds the setup by the name stored in the item's Tag, copies it into varManager and
		/// refills the table.
		/// </summary>
		private void itemSetup_Click(Object sender, System.EventArgs e)
		{
			String name = (String)((ToolStripMenuItem)sender).Tag;
			VarArray.SetToVarManager(ConfigStore.Setups[name], varManager, false, true);
			base.FillTable();
		}

		/// <summary>
		/// Widens the selection to whole families: every variable sharing a non-empty Father with a
		/// selected variable is added before defaults are applied, and the table is refilled on
		/// success.
		/// </summary>
		private void copyDefaultsSelected_Click(Object sender, System.EventArgs e)
		{
			List<String> fatherNames = new List<string>();
			foreach (String name in selectedVarNames)
			{
				VariableData v = varManager.GetVarData(name);
				// Variables with an empty Father bring in no siblings; duplicate fathers are
				// recorded once.
				if (v != null && v.Father != "" && !fatherNames.Contains(v.Father))
					fatherNames.Add(v.Father);
			}

			foreach (VariableData v in varManager.GetVariables().Values)
			{
				// Names already in the list are not added twice.
				if (fatherNames.Contains(v.Father) && !selectedVarNames.Contains(v.Name))
					selectedVarNames.Add(v.Name);
			}

			if (ApplyDefaults(selectedVarNames))
				base.FillTable();
			else
				MessageBox.Show(T.Get("%SETUP.ERRORNODATAPROCESSED%", "Error occurred during operation. Not all data or none at all could have been processed."), T.Get("%SETUP.ERRORGENERIC%", "Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		/// <summary>
		/// Applies defaults to every variable in varManager, not only the filtered rows shown in
		/// the grid.
		/// </summary>
		private void copyDefaults_Click(Object sender, System.EventArgs e)
		{
			List<String> varList = new List<String>(varManager.GetVariables().Keys);

			if (ApplyDefaults(varList))
				base.FillTable();
			else
				MessageBox.Show(T.Get("%SETUP.ERRORNODATAPROCESSED%", "Error occurred during operation. Not all data or none at all could have been processed."), T.Get("%SETUP.ERRORGENERIC%", "Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
		}
		#endregion

		#region Read an Write Vars

		/// <summary>
		/// Reads all variables in the order from GetSortedVariablesForRead; returns false if a read
		/// or the checksum check fails.
		/// </summary>
		public bool ReadVars()
		{
			var varList1 = new List<String>(varManager.GetVariables().Keys);

			varList1 = varManager.GetSortedVariablesForRead(varList1);

			return ReadValuesBase(varList1, T.Get("%COMMON.READING%", "Reading ... Press ESC to exit"));
		}

		/// <summary>
		/// Set by StopRead from any thread; the read worker checks it before each variable and
		/// skips the checksum check when it is set.
		/// </summary>
		private volatile Boolean bStopRead = false;
		public void StopRead()
		{
			bStopRead = true;
		}

		/// <summary>
		/// Cleared by ReadValuesBase before queuing and set last by readWorkingThread;
		/// WaitForReadCompletion polls it.
		/// </summary>
		volatile Boolean bReadDone = true;
		/// <summary>
		/// Runs on a pool thread and reads workingItemsList in order, ending early on ESC, StopRead
		/// or the first failed read. bReadDone is set last, so bLastRet is final when the waiting
		/// UI thread sees it.
		/// </summary>
		protected void readWorkingThread(object target)
		{
			Int32 i = 0;
			bLastRet = true;
			foreach (string vName in workingItemsList)
			{
				// Percentage of items started: with 40 items, i = 10 gives 25. An empty list never
				// enters the loop, so Count is never zero here.
				iProgressValue = (i * 100) / workingItemsList.Count;
				if (progressBar.RequestedESC || bStopRead) break;

				if (!varManager.ReadVariableValue(vName, true, false))
				{
					bLastRet = false;
					break;
				}
				i++;
			}

			// Stopping with ESC still runs the checksum check; only StopRead skips it.
			if (!bStopRead)
				if (((EvdEvoPlugin)plugin).Driver.ReadAndVerifyChecksum() != 0)
					bLastRet = false;

			bReadDone = true;
		}

		/// <summary>
		/// Writes each name in order on a pool thread and ends with false on ESC, StopWrite, a
		/// failed write or a failed read-back. After writing the LAN address variable over RS485 it
		/// selects the device at the new address, stores that address and waits 2000 ms.
		/// </summary>
		protected void writeWorkingThread(object target)
		{
			Int32 i = 0;
			bLastRet = true;
			foreach (string vName in workingItemsList)
			{
				// Progress is the share of items started, computed as in readWorkingThread.
				iProgressValue = (i * 100) / workingItemsList.Count;
				if (progressBar.RequestedESC)
				{
					bLastRet = false;
					break;
				}

				if (bStopWrite)
				{
					bLastRet = false;
					break;
				}

				if (!WriteSingleVariable(vName))
				{
					bLastRet = false;
					break;
				}

				//verifico e nel caso di variabile che riguardi l'indirizzo devo aggiornare la var                
				if (vName.CompareTo(Config.ConfigStore.LanAddressVarName) == 0 && Config.ConfigStore.DataDestination == DataDestinationOption.Rs485)
				{
					EvdEvoPlugin pl = plugin as EvdEvoPlugin;
					if (pl != null)
					{
						VariableData vData = varManager.GetVarData(vName);
						if (vData != null)
						{
							pl.Driver.Select_Device((uint)vData.WriteValue);
							Config.ConfigStore.CommunicationAddress = vData.WriteValue;
							Thread.Sleep(2000);

							// Any StopWrite issued up to this point is cleared, so the check below
							// does not end the loop.
							bStopWrite = false;

						}
					}
				}


				if (bStopWrite)
				{
					bLastRet = false;
					break;
				}

				// With readAfter set, each variable is read back straight after its write; a
				// failed read-back ends the loop.
				if (bWantReadAfter)
				{
					if (!ReadSingleVariable(vName, false, true))
					{
						bLastRet = false;
						break;
					}
				}
				i++;

			}

			bWriteDone = true;
		}

		/// <summary>
		/// Opens a progress window that accepts ESC, queues readWorkingThread and pumps messages
		/// until the worker is done. ConfigurationAlreadyRead is set whenever ESC was not pressed,
		/// even if a read failed, and RemoveUnchangedParameters relies on it.
		/// </summary>
		protected override bool ReadValuesBase(List<String> varList, String text)
		{
			Util.LogIt(Util.LogLevel.DEBUG, "VarListControl.ReadValuesBase VarList.Count:{0}", varList.Count);
			bLastRet = true;
			progressBar = null;
			bStopRead = false;

			progressBar = new Progress();
			progressBar.Title = text;
			progressBar.TopLevel = true;
			progressBar.EnableESC = true;
			progressBar.Show();

			bReadDone = false;

			workingItemsList = varList;
			iProgressValue = 0;
			// All worker state (list, progress, done flag) is set before queuing, because the
			// worker starts reading it at once.
			ThreadPool.QueueUserWorkItem(new WaitCallback(readWorkingThread));

			// Blocks this method while Application.DoEvents in the loop keeps the window
			// responsive.
			WaitForReadCompletion();

			progressBar.Close();

			if (!progressBar.RequestedESC)
				ConfigStore.ConfigurationAlreadyRead = true;
			else
				ConfigStore.ConfigurationAlreadyRead = false;

			return bLastRet;
		}

		/// <summary>
		/// Starts from every variable. Unless complete writing is enabled, when the destination
		/// matches the data source (TLAN to TLAN or RS485 to RS485) only Customer variables are
		/// kept, and only those with changed values once the configuration has been read. The list
		/// is then sorted for writing.
		/// </summary>
		public bool WriteVars(Boolean readAfter, DataDestinationOption dest)
		{
			List<String> varList = new List<String>(varManager.GetVariables().Keys);

			if (!ConfigStore.EnabledCompleteWriting)
			{
				if ((dest == DataDestinationOption.TLAN && Config.ConfigStore.DataSource == DataSourceOption.TLAN) ||
					(dest == DataDestinationOption.Rs485 && Config.ConfigStore.DataSource == DataSourceOption.Rs485))
				{
					varList = RemoveMachineParameters(varList);
					varList = RemoveUnchangedParameters(varList);
				}
			}

			// Sorting happens after filtering, so only the remaining names are ordered.
			varList = varManager.GetSortedVariablesForWrite(varList);

			if (WriteValuesBase(varList, readAfter, T.Get("%COMMON.WRITING%", "Writing ... Press ESC to exit")))
				return true;
			return false;
		}

		/// <summary>
		/// Set by StopWrite from any thread; the write worker checks it before and after each
		/// write.
		/// </summary>
		private volatile Boolean bStopWrite = false;

		public void StopWrite()
		{
			bStopWrite = true;
		}

		/// <summary>
		/// Same pattern as ReadValuesBase for writing; readAfter is passed to the worker through
		/// bWantReadAfter, and ConfigurationAlreadyRead is left unchanged.
		/// </summary>
		protected override Boolean WriteValuesBase(List<String> varList, Boolean readAfter, String text)
		{
			Util.LogIt(Util.LogLevel.DEBUG, "VarListControl.WriteValuesBase VarList.Count:{0} ReadAfter:{1}", varList.Count, readAfter);

			bLastRet = true;
			progressBar = null;
			bStopWrite = false;

			progressBar = new Progress();
			progressBar.Title = text;
			progressBar.TopLevel = true;
			progressBar.EnableESC = true;
			progressBar.Show();

			bWriteDone = false;
			bWantReadAfter = readAfter;
			iProgressValue = 0;

			workingItemsList = varList;
			ThreadPool.QueueUserWorkItem(new WaitCallback(writeWorkingThread));
			WaitForWriteCompletion();

			progressBar.Close();

			return bLastRet;
		}

		/// <summary>
		/// Polls bWriteDone on the UI thread, copying iProgressValue into the progress window and
		/// pumping messages on every pass so ESC and repaints still work. Returns at once if there
		/// is no progress window.
		/// </summary>
		public void WaitForWriteCompletion()
		{
			if (progressBar == null)
				return;

			while (!bWriteDone)
			{
				progressBar.ProgressValue = iProgressValue;
				progressBar.Refresh();
				Application.DoEvents();
			}
		}

		/// <summary>
		/// Same polling loop as WaitForWriteCompletion, ending when bReadDone is set.
		/// </summary>
		public void WaitForReadCompletion()
		{
			if (progressBar == null)
				return;

			while (!bReadDone)
			{
				progressBar.ProgressValue = iProgressValue;
				progressBar.Refresh();
				Application.DoEvents();
			}
		}

		/// <summary>
		/// Keeps, in their order, only names whose variable has FunctionType Customer; names that
		/// GetVarData does not find are dropped.
		/// </summary>
		private List<String> RemoveMachineParameters(List<String> list)
		{
			List<String> newList = new List<String>();
			foreach (String varName in list)
			{
				VariableData var = plugin.VarManager.GetVarData(varName);
				if (var != null)
					if (var.FunctionType == VariableData.FunctionOption.Customer)
						newList.Add(varName);
			}

			return newList;
		}

		/// <summary>
		/// Once the configuration has been read, keeps Customer variables whose ReadValue differs
		/// from WriteValue: read 10 and write 12 is kept, read 10 and write 10 is dropped.
		/// Otherwise the same list is returned unfiltered.
		/// </summary>
		private List<String> RemoveUnchangedParameters(List<String> list)
		{
			List<String> newList = new List<String>();

			if (ConfigStore.ConfigurationAlreadyRead)
			{
				foreach (String varName in list)
				{
					VariableData var = plugin.VarManager.GetVarData(varName);
					if (var != null)
						if (var.ReadValue != var.WriteValue && var.FunctionType == VariableData.FunctionOption.Customer)
							newList.Add(varName);
				}
			}
			else
				newList = list;

			return newList;
		}

		#endregion

		#region Defaults
		/// <summary>
		/// Applies defaults to every variable in varManager.
		/// </summary>
		public bool ApplyDefaults()
		{
			return ApplyDefaults(new List<string>(varManager.GetVariables().Keys));
		}

		/// <summary>
		/// With Model as the data source, copies each variable's Default into WriteValue and
		/// returns true. Otherwise the user picks a model file, which is opened through the driver;
		/// the configuration files matching its firmware and hardware are loaded into a temporary
		/// VarManager, and each writable variable's value is copied from the model. Returns false
		/// on cancel, any driver error, an unsupported firmware or a failed model read.
		/// </summary>
		public bool ApplyDefaults(List<string> list)
		{
			Boolean res = false;

			if (Config.ConfigStore.DataSource == DataSourceOption.Model)
			{
				//Nella configurazione sui default
				foreach (String varName in list)
				{
					VariableData var = varManager.GetVarData(varName);
					//Se variabile non e' solo di lettura applico i default
					if (var.RW != VariableData.ReadWriteMode.ReadOnly)
						var.WriteValue = (Int32)var.Default;
					// WriteStatus is reset to Undefined for read-only variables as well.
					var.WriteStatus = VariableData.WriteStatusOption.Undefined;
				}
				res = true;
			}
			else
			{
				ModelSelectionForm dialog = new ModelSelectionForm();
				dialog.ModManager = ((EvdEvoPlugin)plugin).ModelsManager;
				dialog.StartPosition = FormStartPosition.CenterScreen;
				if (dialog.ShowDialog() == DialogResult.OK)
				{
					String modelFilePath = dialog.ModelPath;

					//progress bar
					Progress progress = new Progress();
					progress.AutoProgress = true;
					progress.EnableESC = false;
					progress.Title = T.Get("%SETUP.APPLYINGDEFAULTS%", "Applying default values") + " ...";
					progress.Show();
					// using disposes the progress window on every exit path, including early
					// returns from failed driver calls.
					using (progress)
					{
						EvdEvoPlugin pl = (EvdEvoPlugin)plugin;
						IDriver.IDriver driver = pl.Driver;
						UInt16 proto = 5;

						// Every driver call returns 0 on success; any other value skips the
						// remaining steps and leaves res false.
						if (driver.Set_Communication_Protocol(proto) == 0)
						{
							if (driver.SetFilename(modelFilePath) == 0)
							{
								if (driver.Connect_Device("", "", 0, 0, (uint)Config.ConfigStore.CommunicationAddress, 0, 0) == 0)
								{
									((EvdEvoPlugin)plugin).SetOnLine(true);
									//Ricavo la versione FW
									String FWVer = "";
									if (driver.Get_Firmware_Version(ref FWVer) == 0)
									{
										//Ricavo hardwaretype
										String HardType = "";
										if (driver.Get_Hardware_Type(ref HardType) == 0)
										{
											//Ricavo il nome del configuration file
											String HardWareType = pl.FWManager.Get2CF(FWVer, HardType);
											// An empty name from Get2CF is treated as unsupported
											// firmware: the user is told and res stays false.
											if (HardWareType != "")
											{
												{
													// The .2cd and .2ct companion files share the
													// configuration file's path with the extension
													// swapped; a file that does not exist is left
													// unloaded.
													String StrMask = HardWareType.Replace(".2cf", ".2cd");
													String StrVp = HardWareType.Replace(".2cf", ".2ct");
													File2CFHelper.HighLevel.File2CF C2f = new File2CFHelper.HighLevel.File2CF();
													File2CFHelper.HighLevel.File2CD C2d = new File2CFHelper.HighLevel.File2CD();
													File2CFHelper.HighLevel.File2CT c2t = new File2CFHelper.HighLevel.File2CT();
													if (File.Exists(HardWareType))
														C2f.Load(HardWareType);
													if (File.Exists(StrMask))
														C2d.Load(StrMask);
													if (File.Exists(StrVp))
														c2t.Load(StrVp);
													// The temporary manager describes the model, while
													// varManager still holds the grid's values and
													// receives the copies.
													CommissioningCommon.IVarManager vm = new VarManager(C2f, C2d, c2t, "", driver);

													//Fix Preset and packetsize
													pl.SetPacketSize(C2f, DataSourceOption.Model);
													pl.SetCheckSum(C2f, DataSourceOption.Model);

													driver.Set_Current_ConfigSet(0);
													Int32 totalRows = list.Count;
													Int32 nrRow = 0;
													// The progress window switches from automatic
													// animation to explicit percentages for the copy
													// loop.
													progress.AutoProgress = false;

													res = true;
													foreach (String varName in list)
													{
														// Names missing from either the model or varManager
														// are skipped and do not advance the progress.
														VariableData var = vm.GetVarData(varName);
														if (var != null)
														{
															VariableData varToClone = varManager.GetVarData(varName);
															if (varToClone != null)
															{
																if (varToClone.RW != VariableData.ReadWriteMode.ReadOnly)
																{
																	// The model Default is used as the value when the
																	// model variable has no address (GetAddress below
																	// 0).
																	Int32 value = (Int32)var.Default;

																	//Recupero il valore
																	int tempAddr = Config.ConfigStore.GetAddress(var, DataDestinationOption.Model);
																	if (tempAddr >= 0)
																	{
																		// The raw value read from the model is converted
																		// with the model variable's description; the first
																		// failed read ends the whole loop with res false,
																		// and values already copied keep their new contents.
																		UInt32 readValue;
																		//retriving variable
																		if (driver.Get_VariableEx(tempAddr, (byte)var.Length,
																			(byte)var.BitPosition, (byte)var.Dimension,
																			var.Signed, out readValue) != 0)
																		{
																			//Interrompo tutto in caso di errore
																			res = false;
																			break;
																		}
																		else
																		{
																			//valore letto
																			value = GenericValue.ToInt(readValue, var);
																		}
																	}

																	varToClone.WriteValue = value;
																	varToClone.WriteStatus = VariableData.WriteStatusOption.Undefined;
																}

																//Setto la progressBar
																progress.ProgressValue = (nrRow * 100) / totalRows;
																progress.Refresh();
																nrRow++;
															}
														}
													}
												}
											}
											else
											{
												MessageBox.Show(T.Get("%SETUP.UNSUPPORTEDFWVER%", "Unsupported firmware version"), T.Get("%SETUP.UNSUPPORTEDFW%", "Unsupported Firmware"), MessageBoxButtons.OK, MessageBoxIcon.Error);
											}
										}
									}
									// Disconnect runs whenever the connection succeeded, whether
									// or not the later steps did.
									driver.Disconnect_Device((uint)Config.ConfigStore.CommunicationAddress, false);
								}
							}
						}
					}
				}
			}
			return res;
		}
		#endregion

		#region Component Designer generated code

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private System.ComponentModel.IContainer components;

		// NOTE: The following procedure is required by the Component Designer
		// It can be modified using the Component Designer.  
		// Do not modify it using the code editor.
		private void InitializeComponent()
		{
			((System.ComponentModel.ISupportInitialize)(this.table)).BeginInit();
			this.SuspendLayout();
			// 
			// table
			// 
			this.table.NoItemsText = "No items to show";
			// 
			// VarListCommissioningControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "VarListCommissioningControl";
			((System.ComponentModel.ISupportInitialize)(this.table)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion
	}
}
