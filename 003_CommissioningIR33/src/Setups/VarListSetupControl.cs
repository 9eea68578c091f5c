/*
 * Shows the variables of one named setup from ConfigStore.Setups in a grid, and lets the user edit
 * their write values, switch their visibility option and copy, move or remove them between setups.
 * CurrentSetup must name an existing setup before a fill. FillTableReal first copies that setup's
 * stored write value and visibility onto the shared VariableData objects and recomputes limits,
 * then builds rows that it hands to the UI thread through PerformAction. Mouse handling raises
 * OnSelectedVariable, starts a drag of the selected names, or builds a context menu that captures
 * the selection in selectedVarNames for the copy, move and remove handlers. Value edits are
 * checked by UpdateVar, then out-of-range variables are fixed through a dialog and the grid is
 * refreshed.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GUIEngine.WorkBench.ControlContainer.ListTable.Models;
using GUIEngine.WorkBench.ControlContainer.ListTable.Renderers;
using CommissioningCommon;
using static CommissioningIR33.Config;
using Variable = CommissioningIR33.VarArray.Variable;
using GUIEngine.WorkBench.ControlContainer.ListTable.Editors;
using GUIEngine.WorkBench.ControlContainer.ListTable.Events;
using System.Collections;
using System.Drawing;
using ObjectStore.ui;
using System.ComponentModel;
using VarEditMinMax = CommissioningMPXPro.VarEditMinMax;

namespace CommissioningIR33.Setups
{

    /// <summary>
    /// Grid of one setup's variables, built on the table, tableModel and columnModel that
    /// VarListControl supplies.
    /// </summary>
    public class VarListSetupControl : VarListControl
	{
		/// <summary>
		/// Raised with the VariableData named by a row's name cell when a row is selected or
		/// left-clicked; it is invoked directly, so a handler must be attached before the user can
		/// click.
		/// </summary>
		public event OnSelectedVariableDelegate OnSelectedVariable;
		/// <summary>
		/// Raised after a copy or move into a setup typed in the menu box, because that step may
		/// have added a new setup to ConfigStore.Setups; it is also invoked directly.
		/// </summary>
		public event OnNeedRefreshSetupListDelegate OnNeedRefreshSetupList;

        /// <summary>
        /// The steps of a fill that FillTableReal hands to the control's thread.
        /// </summary>
        private enum Actions
        {
            SetMax,
            AddRow,
            EndFill
        }

        /// <summary>
        /// Matches PerformAction so that it can be marshalled with Invoke or MainInvoke, which take
        /// its four arguments as an object array.
        /// </summary>
        private delegate void PerformActionDelegate(Actions action, int index, int total, Row row);

        /// <summary>
        /// On the control's thread: a fill starts on an empty grid, and each row it builds is added.
        /// </summary>
        private void PerformAction(Actions action, int index, int total, Row row)
        {
            // Only the action and the row are read here; index and total are carried along but not
            // used.
            switch (action)
            {
                case Actions.SetMax:
                    // Clearing on SetMax makes a refill replace the previous rows instead of
                    // appending to them.
                    tableModel.Rows.Clear();
                    break;
                case Actions.AddRow:
                    tableModel.Rows.Add(row);
                    break;
                case Actions.EndFill:
                    // EndFill leaves the grid as it is.
                    break;
            }
        }

		public delegate void OnSelectedVariableDelegate(VariableData var);
		public delegate void OnNeedRefreshSetupListDelegate();

        #region Variables
        /// <summary>
        /// Designer container; Dispose releases it only when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components;
        #endregion

        #region Costanti
        /// <summary>
        /// Logical column indexes in the order InitTable adds the columns; before they index a
        /// row's cells, the other methods mostly pass them through table.GetInternalIndex.
        /// </summary>
        private const int TABLE_NAME_INDEX = 0;
		private const int TABLE_DESCRIPTION_INDEX = 1;
		private const int TABLE_MIN_INDEX = 2;
		private const int TABLE_MAX_INDEX = 3;
		private const int TABLE_VALUE_INDEX = 4;
		/// <summary>
		/// The three visibility columns each compare WVisibility with a single option, so a row
		/// shows the OK image in at most one of them.
		/// </summary>
		private const int TABLE_VIS_MASK_INDEX = 5;
		private const int TABLE_VIS_C_INDEX = 6;
		private const int TABLE_VIS_F_INDEX = 7;
		#endregion

		#region Costruttori
		public VarListSetupControl()
		{
			InitializeComponent();

			table.ColumnPropertyChanged += this.table_ColumnPropertyChanged;
		}
		#endregion

		#region Proprietà
		/// <summary>
		/// Names captured when the context menu is built; the copy, move and remove handlers act on
		/// this snapshot and not on the live selection.
		/// </summary>
		private List<string> selectedVarNames;
		/// <summary>
		/// Key into ConfigStore.Setups, used by fills, edits and menu actions; a name that is not a
		/// key makes the dictionary indexer throw.
		/// </summary>
		private string currentSetup;
		public string CurrentSetup
		{
			set { currentSetup = value; }
			get { return currentSetup; }
		}

		#endregion

		#region Metodi Privati
		/// <summary>
		/// Adds the eight columns in the same order as the TABLE_*_INDEX constants, because
		/// FillTableReal builds each cell by its constant; only the Value column is editable.
		/// </summary>
		protected override void InitTable()
		{
			// Each column below writes its header length into wordLenght at position len and then
			// advances len; calculateWidth then receives both.
			base.InitTable();

			table.HeaderRenderer = new GradientHeaderRenderer();
			table.HeaderRenderer.Alignment = ColumnAlignment.Center;
			table.RowHotTracking = true;
			table.MultiSelect = true;

			Column col = null;
			col = new ImageColumn(T.Get("%SETUPS.LIST_NAME%", "Name"));
			col.Editable = false;
			columnModel.Columns.Add(col);
			wordLenght[len] = col.Text.Length;
			len++;
			col = new TextColumn(T.Get("%SETUPS.LIST_DESCRIPTION%", "Description"));
			col.Editable = false;
			columnModel.Columns.Add(col);
			wordLenght[len] = col.Text.Length;
			len++;
			col = new TextColumn(T.Get("%SETUPS.LIST_MIN%", "Min"));
			col.Editable = false;
			columnModel.Columns.Add(col);
			wordLenght[len] = col.Text.Length;
			len++;
			col = new TextColumn(T.Get("%SETUPS.LIST_MAX%", "Max"));
			col.Editable = false;
			columnModel.Columns.Add(col);
			wordLenght[len] = col.Text.Length;
			len++;
			col = new TextColumn(T.Get("%SETUPS.LIST_VALUE%", "Value"));
			// Value is the only editable column; EditingStopped handles the commit of an edit.
			col.Editable = true;
			columnModel.Columns.Add(col);
			wordLenght[len] = col.Text.Length;
			len++;
			col = new ImageColumn(T.Get("%SETUPS.LIST_MASK%", "Mask"));
			col.Editable = false;
			columnModel.Columns.Add(col);
			wordLenght[len] = col.Text.Length;
			len++;
			col = new ImageColumn(T.Get("%SETUPS.LIST_C%", "Password"));
			col.Editable = false;
			columnModel.Columns.Add(col);
			wordLenght[len] = col.Text.Length;
			len++;
			col = new ImageColumn(T.Get("%SETUPS.LIST_F%", "Frequent"));
			col.Editable = false;
			columnModel.Columns.Add(col);
			wordLenght[len] = col.Text.Length;
			len++;
			// Header lengths with an empty header counted as 1, so a blank header gives 1 and
			// "Min" gives 3.
			int[] wordsLenght = new int[this.columnModel.Columns.Count];
			for (int i = 0; i < this.columnModel.Columns.Count; i++)
			{
				wordsLenght[i] = (this.columnModel.Columns[i].Text.Length == 0) ? 1 : this.columnModel.Columns[i].Text.Length;
			}

			// One flag per column in constant order; true only for the three visibility columns.
			this.imageColumn = new bool[]{ 
				false,	//Nome
				false,	//Descrizione
				false,	//Min
				false,	//Max
				false,	//Valore
				true,	//VisMask
				true,	//VisC
				true	//VisF
			};
			// Widths are derived from the parent's client width, so Parent must be set when
			// InitTable runs; FillTableReal later reads colsWidth by column constant to pad the
			// image cells.
			colsWidth = this.calculateWidth(this.Parent.ClientRectangle.Width, wordLenght, len);


			// Name and Description are flagged true and all the other columns false, in the same
			// column order.
			colsFixed = new bool[]{
				true,	//Nome 
				true,	//Descrizione
				false,	//Min
				false,	//Max
				false,	//Valore
				false,	//VisMask
				false,	//VisC
				false	//VisF
			};
		}

		/// <summary>
		/// All grid changes go through Invoke or Invoker.Instance.MainInvoke, so this can run off
		/// the UI thread; it walks the setup's list twice, first to load write values and
		/// visibility and then to build the rows.
		/// </summary>
		protected override void FillTableReal()
		{
			base.FillTableReal();

            DateTime time = DateTime.Now;

			// Throws KeyNotFoundException if currentSetup is not a key of the dictionary.
			Setup setup = ConfigStore.Setups[this.currentSetup];
			ICollection<Variable> vars = setup.GetVarList();
			// When the setup is a full list, the value and visibility cells are created disabled.
			bool isFull = setup.FullList;
			int nVars = vars.Count;
			VariableData varData;
			int i = 0;
			Image img;
			Row row;
			Cell c;

			// With a window handle the control's own Invoke runs the step synchronously on its
			// thread; without one the step goes through the main invoker.
			if (this.IsHandleCreated)
				this.Invoke(PerformAction, new object[] { Actions.SetMax, 0, nVars, null });
			else
				Invoker.Instance.MainInvoke(PerformAction, new object[] { Actions.SetMax, 0, nVars, null });

			// The first pass puts this setup's write values and visibility on the shared
			// VariableData before UpdateMinMax runs, so the limits are in place before any Min or
			// Max cell is built.
			foreach (Variable var in vars)
			{
				varData = this.varManager.GetVarData(var.Name);
				if (varData != null)
				{
					varData.WriteValue = var.WValue;
					varData.WriteVisibility = var.WVisibility;
				}
			}
			varManager.UpdateMinMax();

			//Riempio la lista 
			foreach (Variable var in vars)
			{
				varData = this.varManager.GetVarData(var.Name);
				// Names that varManager does not know and command variables get no row.
				if (varData != null && varData.Type != VariableData.VarType.Command)
				{
					row = new Row();
					// Variables whose AccessLevel is below the manager's level are left out; a row
					// built for them is thrown away, and i counts only the rows that were added.
					if (varData.AccessLevel >= this.varManager.AccessLevel)
					{
						c = null;
						// Cells are added in the order table.ColumnOrder yields, each one built
						// for its logical column constant.
						foreach (int col in table.ColumnOrder)
						{
							// Returning here skips the remaining rows and the EndFill step.
							if (this.bStopFill) return; //utilizzato per fermare il thread nel caso in cui sia richiesto da altri processi

							string name = varData.Name;
							switch (col)
							{
								case TABLE_NAME_INDEX:
									// Child variables are shown as Father.Name, for example father
									// "A" and name "b" give "A.b"; UpdateVisibilityOnGrid strips
									// that prefix to match rows.
									if (varData.Father != "")
										name = varData.Father + "." + name;
									c = new Cell(name, this.GetImage(varData.Type));
									break;
								case TABLE_DESCRIPTION_INDEX:
									c = new Cell(varData.Description);
									break;
								case TABLE_MIN_INDEX:
									// Min, Max and Value stay blank for read-only and write-only
									// variables; Min and Max are cast to int before they are
									// formatted.
									if (varData.RW != VariableData.ReadWriteMode.ReadOnly && varData.RW != VariableData.ReadWriteMode.WriteOnly)
									{
										c = new Cell(this.varManager.VarToShow(varData, false, (int)varData.Min));
									}
									else
									{
										c = new Cell();
									}
									break;
								case TABLE_MAX_INDEX:
									if (varData.RW != VariableData.ReadWriteMode.ReadOnly && varData.RW != VariableData.ReadWriteMode.WriteOnly)
									{
										c = new Cell(this.varManager.VarToShow(varData, false, (int)varData.Max));
									}
									else
									{
										c = new Cell();
									}
									break;
								case TABLE_VALUE_INDEX:
									if (varData.RW != VariableData.ReadWriteMode.ReadOnly && varData.RW != VariableData.ReadWriteMode.WriteOnly)
									{
										// The value shown is this setup's stored write value,
										// var.WValue.
										c = new Cell(this.varManager.VarToShow(varData, false, var.WValue));
									}
									else
									{
										c = new Cell();
									}
									// Editable only for read-write variables when the setup is not
									// a full list.
									c.Enabled = (varData.RW == VariableData.ReadWriteMode.ReadWrite && varData.Type != VariableData.VarType.Command && !isFull);
									break;
								case TABLE_VIS_MASK_INDEX:
									if (var.WVisibility == VariableData.VisibilityOption.Mask && varData.Type != VariableData.VarType.Command)
									{
										img = this.plugin.Images[ImageStore.ImageListEnum.IMG_OK];
									}
									else
									{
										img = this.plugin.Images[ImageStore.ImageListEnum.IMG_NULL];
									}
									// Image cells are padded to the column width, kept at their
									// native size and centred.
									c = createPaddingCell(img, this.colsWidth[col]);
									c.ImageSizeMode = ImageSizeMode.NoResize;
									c.Enabled = (varData.Type != VariableData.VarType.Command && !isFull);
									this.centerImageOnCell(table.ColumnModel.Columns[col], ref c);
									break;
								case TABLE_VIS_C_INDEX:
									if (var.WVisibility == VariableData.VisibilityOption.InsertPassword && varData.Type != VariableData.VarType.Command)
									{
										img = this.plugin.Images[ImageStore.ImageListEnum.IMG_OK];
									}
									else
									{
										img = this.plugin.Images[ImageStore.ImageListEnum.IMG_NULL];
									}
									c = createPaddingCell(img, this.colsWidth[col]);
									c.ImageSizeMode = ImageSizeMode.NoResize;
									c.Enabled = (varData.Type != VariableData.VarType.Command && !isFull);
									this.centerImageOnCell(table.ColumnModel.Columns[col], ref c);
									break;
								case TABLE_VIS_F_INDEX:
									if (var.WVisibility == VariableData.VisibilityOption.Frequent && varData.Type != VariableData.VarType.Command)
									{
										img = this.plugin.Images[ImageStore.ImageListEnum.IMG_OK];
									}
									else
									{
										img = this.plugin.Images[ImageStore.ImageListEnum.IMG_NULL];
									}
									c = createPaddingCell(img, this.colsWidth[col]);
									c.ImageSizeMode = ImageSizeMode.NoResize;
									c.Enabled = (varData.Type != VariableData.VarType.Command && !isFull);
									this.centerImageOnCell(table.ColumnModel.Columns[col], ref c);
									break;
							}
							row.Cells.Add(c);
						}
						// Each finished row is handed to the UI thread together with its running
						// index i.
						if (this.IsHandleCreated)
							this.Invoke(PerformAction, new object[] { Actions.AddRow, i, nVars, row });
						else
							Invoker.Instance.MainInvoke(PerformAction, new object[] { Actions.AddRow, i, nVars, row });

						i++;
					}
				}
			}

			// EndFill carries nVars as both index and total.
			if (this.IsHandleCreated)
				this.Invoke(PerformAction, new object[] { Actions.EndFill, nVars, nVars, null });
			else
				Invoker.Instance.MainInvoke(PerformAction, new object[] { Actions.EndFill, nVars, nVars, null });

            TimeSpan ellapsed = DateTime.Now.Subtract(time);

        }

		/// <summary>
		/// Looks up the VariableData by the text of the row's name cell and raises
		/// OnSelectedVariable with it.
		/// </summary>
		protected override void SelectRow(int rowIndex)
		{
			base.SelectRow(rowIndex);
			Row row = this.tableModel.Rows[rowIndex];
			if (row != null)
			{
				OnSelectedVariable(this.varManager.GetVarData(row.Cells[this.table.GetInternalIndex(TABLE_NAME_INDEX)].Text));
			}
		}

		/// <summary>
		/// Ignored while shift or ctrl is held. A left click selects the variable, toggles a
		/// visibility column through ClickOnCell and starts a drag of the selected names; a right
		/// click opens the context menu.
		/// </summary>
		protected override void MouseDownOnCell(int row, int col, MouseButtons button, Point location)
		{
			base.MouseDownOnCell(row, col, button, location);
			if (!shift && !ctrl)
			{
				Util.LogIt(Util.LogLevel.DEBUG, "VarListSetupControl.table_CellMouseDown");
				if (button == MouseButtons.Left)
				{
					this.OnSelectedVariable(this.varManager.GetVarData(this.table.TableModel.Rows[row].Cells[this.table.GetInternalIndex(TABLE_NAME_INDEX)].Text));
                    // Clicking an unselected row replaces the selection with that row, from Name
                    // to the last column; clicking a row that is already selected keeps a
                    // multi-row selection, so all of its rows are dragged.
                    if (!table.TableModel.Selections.IsRowSelected(row))
                    {
                        table.TableModel.Selections.Clear();
                        table.TableModel.Selections.AddCells(row, TABLE_NAME_INDEX, row, table.ColumnCount - 1);
                    }

					List<string> names = new List<string>();
					// Each name is added only once to the drag data.
					foreach (Row r in this.table.TableModel.Selections.SelectedItems)
						if (!names.Contains(r.Cells[this.table.GetInternalIndex(TABLE_NAME_INDEX)].Text)) names.Add(r.Cells[this.table.GetInternalIndex(TABLE_NAME_INDEX)].Text);

					// ClickOnCell runs before DoDragDrop, because DoDragDrop does not return until
					// the drag ends.
					ClickOnCell(row, col);
					this.table.DoDragDrop(names.ToArray(), DragDropEffects.All);
				}
				else if (button == MouseButtons.Right)
				{
					VariableData varData = this.varManager.GetVarData(this.table.TableModel.Rows[row].Cells[this.table.GetInternalIndex(TABLE_NAME_INDEX)].Text);
					// The menu is rebuilt on every right click, and building it also captures the
					// current selection.
					ContextMenuStrip ms = InitMenu(row);
					ms.Show(this.PointToScreen(location));
				}
			}
		}

		/// <summary>
		/// Only the three visibility columns act: the chosen option is stored on the setup for the
		/// variable, and for its siblings when it has a father, and then their rows are repainted.
		/// </summary>
		protected override void ClickOnCell(int row, int col)
		{
			base.ClickOnCell(row, col);
			string varName = this.tableModel.Rows[row].Cells[this.table.GetInternalIndex(TABLE_NAME_INDEX)].Text;
			VariableData var;
			switch (col)
			{
				case TABLE_VIS_MASK_INDEX:
					var = this.varManager.GetVarData(varName);
					UpdateVisibilityOnData(var, VariableData.VisibilityOption.Mask);
					UpdateVisibilityOnGrid(var);
					break;
				case TABLE_VIS_F_INDEX:
					var = this.varManager.GetVarData(varName);
					UpdateVisibilityOnData(var, VariableData.VisibilityOption.Frequent);
					UpdateVisibilityOnGrid(var);
					break;
				case TABLE_VIS_C_INDEX:
					var = this.varManager.GetVarData(varName);
					UpdateVisibilityOnData(var, VariableData.VisibilityOption.InsertPassword);
					UpdateVisibilityOnGrid(var);
					break;
			}
			
		}

        private ContextMenuStrip InitMenu(int row)
        {
            Util.LogIt(CommissioningCommon.Util.LogLevel.DEBUG, "VarListSetupControl.InitMenu Row:{0}", row);


            // For the Defaults setup, Move and Remove are disabled and Move gets no new-name box;
            // Copy is always enabled.
            bool isNotDefault = (this.CurrentSetup != ((IR33Plugin)plugin).SETUP_NAME_DEFAULTS);
            ContextMenuStrip m = new ContextMenuStrip();


            ToolStripMenuItem copyTo = new ToolStripMenuItem(T.Get("%SETUPS.COPYTO%", "Copy to"));
            ToolStripMenuItem moveTo = new ToolStripMenuItem(T.Get("%SETUPS.MOVETO%", "Move to"));

            moveTo.Enabled = isNotDefault;

            copyTo.Enabled = true;

            //Aggiungo nuovo setup
            ToolStripTextBox newSetup = new ToolStripTextBox(T.Get("%SETUPS.NEWSETUP%", "New setup"));
            // The text box holds the name of a new target setup; Enter triggers newCopy_KeyDown,
            // and a click selects all its text so that typing replaces the placeholder.
            newSetup.Text = T.Get("%SETUPS.NEWSETUPNAME%", "New setup name");
            newSetup.TextBox.BorderStyle = BorderStyle.FixedSingle;
            newSetup.KeyDown += newCopy_KeyDown;
            newSetup.TextBox.Click += TextBox_Click;
            copyTo.DropDownItems.Add(newSetup);

            if (isNotDefault)
            {
                ToolStripTextBox newMove = new ToolStripTextBox(T.Get("%SETUPS.SETUP%", "New setup"));
                newMove.KeyDown += new KeyEventHandler(newMove_KeyDown);
                newMove.Text = T.Get("%SETUPS.NEWSETUPNAME%", "New setup name");
                newMove.TextBox.BorderStyle = BorderStyle.FixedSingle;
                newMove.TextBox.Click += TextBox_Click;
                moveTo.DropDownItems.Add(newMove);
            }

            Dictionary<string, Setup> dizSetup = ConfigStore.Setups;
            // The current setup and Defaults are left out as targets; each other setup gets one
            // copy item and one move item whose Text the handlers read back as the dictionary key.
            foreach (Setup s in dizSetup.Values) 
            {
                if (s.Name != this.currentSetup && s.Name != ((IR33Plugin)plugin).SETUP_NAME_DEFAULTS)
                {
                    ToolStripMenuItem setupCopy = new ToolStripMenuItem(s.Name);
                    setupCopy.Click += itemCopy_Click;
                    copyTo.DropDownItems.Add(setupCopy);

                    ToolStripMenuItem setupMove = new ToolStripMenuItem(s.Name);
                    setupMove.Click += itemMove_Click;
                    moveTo.DropDownItems.Add(setupMove);
                }                
            }
            m.Items.Add(copyTo);
            m.Items.Add(moveTo);

            // Same selection rule as a left click, so the captured names include the clicked row.
            if (!tableModel.Selections.IsRowSelected(row))
            {
                tableModel.Selections.Clear();
                tableModel.Selections.AddCells(row, TABLE_NAME_INDEX, row, table.ColumnCount - 1);
            }

			// Snapshot of the selected names; unlike the drag data, it is not de-duplicated.
			this.selectedVarNames = new List<string>();
            foreach (Row r in table.TableModel.Selections.SelectedItems)
				this.selectedVarNames.Add(r.Cells[this.table.GetInternalIndex(TABLE_NAME_INDEX)].Text);

            ToolStripMenuItem removeVars = new ToolStripMenuItem(T.Get("%SETUPS.REMOVEFROM%", "Remove from") + " " + this.currentSetup);
			removeVars.Click += remove_Click;
			removeVars.Enabled = isNotDefault;
			m.Items.Add(removeVars);

			return m;
		}

		/// <summary>
		/// On Enter with non-empty text, creates the named setup if it is missing, moves every
		/// captured variable into it and resets each one to its default write value with status
		/// New.
		/// </summary>
		private void newMove_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				Util.LogIt(CommissioningCommon.Util.LogLevel.DEBUG, "VarListSetupControl.newMove_KeyDown");
				ToolStripTextBox tb = (ToolStripTextBox)sender;
				if (tb.Text != "")
				{
                                        
                    //Aggiungo nuovo setup
                    if (!Config.ConfigStore.Setups.ContainsKey(tb.Text))
						Config.ConfigStore.Setups.Add(tb.Text, new Setup(tb.Text));

					string oldSetupName = this.currentSetup;
					string newSetupName = tb.Text;
					Setup oldSetup = Config.ConfigStore.Setups[oldSetupName];
					Setup newSetup = Config.ConfigStore.Setups[newSetupName];
					foreach (string varName in this.selectedVarNames)
					{
						Setup.MoveVar(varName, oldSetup, newSetup);

						VariableData var = plugin.VarManager.GetVarData(varName);
						// A variable moved out of the current setup gets its Default, cast to int,
						// as its write value and is marked New.
						var.WriteValue = (int)var.Default;
						var.WriteStatus = VariableData.WriteStatusOption.New;
					}
                    
					tb.PerformClick();
					// Limits are recomputed before FillTable, so the rebuilt rows see the reset
					// values.
					plugin.VarManager.UpdateMinMax();
					this.FillTable();
					// Lets the owner refresh its list of setups, which may now hold the one just
					// created.
					this.OnNeedRefreshSetupList();
				}
			}
		}

		/// <summary>
		/// Subscribed on the inner TextBox's Click, so the sender can be cast to TextBox.
		/// </summary>
		private void TextBox_Click(object sender, EventArgs e)
		{
			Util.LogIt(CommissioningCommon.Util.LogLevel.DEBUG, "VarListConfCategoryControl.TextBox_Click");
			((TextBox)sender).SelectAll();
		}

		/// <summary>
		/// Same flow as newMove_KeyDown but it copies: write values are not reset and limits are
		/// not recomputed; it is also offered for the Defaults setup.
		/// </summary>
		private void newCopy_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				Util.LogIt(CommissioningCommon.Util.LogLevel.DEBUG, "VarListSetupControl.newCopy_KeyDown");
				ToolStripTextBox tb = (ToolStripTextBox)sender;
				if (tb.Text != "")
				{
					//Aggiungo nuovo setup
					if (!Config.ConfigStore.Setups.ContainsKey(tb.Text))
						Config.ConfigStore.Setups.Add(tb.Text, new Setup(tb.Text));

					string oldSetupName = this.currentSetup;
					string newSetupName = tb.Text;
					Setup oldSetup = Config.ConfigStore.Setups[oldSetupName];
					Setup newSetup = Config.ConfigStore.Setups[newSetupName];
					foreach (string varName in this.selectedVarNames)
						Setup.CopyVar(varName, oldSetup, newSetup);

					tb.PerformClick();
					this.FillTable();
					this.OnNeedRefreshSetupList();
				}
			}
		}


		/// <summary>
		/// Repeats the Defaults check that disables the menu item, then removes each captured
		/// variable from the current setup and resets it to its default with status New before
		/// refilling.
		/// </summary>
		private void remove_Click(object sender, EventArgs e)
		{
			Util.LogIt(CommissioningCommon.Util.LogLevel.DEBUG, "VarListSetupControl.remove_Click");

            if (this.CurrentSetup == ((IR33Plugin)plugin).SETUP_NAME_DEFAULTS) return;

			foreach (string varName in this.selectedVarNames)
			{
				Config.ConfigStore.Setups[this.currentSetup].RemoveVariable(varName);

                VariableData var = plugin.VarManager.GetVarData(varName);
                var.WriteValue = (int)var.Default;
                var.WriteStatus = VariableData.WriteStatusOption.New;
			}
            plugin.VarManager.UpdateMinMax();
			this.FillTable();
		}

		/// <summary>
		/// Copies the captured variables to the clicked setup after a Yes in the confirmation list;
		/// unlike the typed-name path, no refill or refresh event follows.
		/// </summary>
		private void itemCopy_Click(object sender, EventArgs e)
		{
			Util.LogIt(CommissioningCommon.Util.LogLevel.DEBUG, "VarListSetupControl.itemCopy_Click");
			string from = this.currentSetup;
			string to = ((ToolStripMenuItem)sender).Text;

			DialogResult result = Util.MessageBoxList(
				T.Get("%CATEGORY.COPYVAR%", "Copy Variables"),
				T.Get("%CATEGORY.VARCOPIED%", "The following variables will be copied from {0} to {1}:", from, to),
				T.Get("%CATEGORY.CONTINUE%", "Continue?"),
				this.selectedVarNames.ToArray());

			if (result == DialogResult.Yes)
			{
				Setup oldSetup = Config.ConfigStore.Setups[from];
				Setup newSetup = Config.ConfigStore.Setups[to];

				foreach (string varName in this.selectedVarNames)
					Setup.CopyVar(varName, oldSetup, newSetup);
			}
		}

		/// <summary>
		/// Defaults is refused as a target, as it is also kept out of the menu; after a Yes each
		/// variable is moved, reset to its default with status New, and then limits and the grid
		/// are refreshed.
		/// </summary>
		private void itemMove_Click(object sender, EventArgs e)
		{
			Util.LogIt(CommissioningCommon.Util.LogLevel.DEBUG, "VarListSetupControl.itemMove_Click");
			string from = this.currentSetup;
			string to = ((ToolStripMenuItem)sender).Text;
			if (to == ((IR33Plugin)plugin).SETUP_NAME_DEFAULTS) return;

			DialogResult result = Util.MessageBoxList(
				T.Get("%CATEGORY.MOVEVARS%", "Move Variables"),
				T.Get("%CATEGORY.VARMOVED%", "The variable will be moved from {0} to {1}:", from, to),
				T.Get("%CATEGORY.CONTINUE%", "Continue?"),
				this.selectedVarNames.ToArray());

			if (result == DialogResult.Yes)
			{
				Setup oldSetup = Config.ConfigStore.Setups[from];
				Setup newSetup = Config.ConfigStore.Setups[to];

				foreach (string varName in this.selectedVarNames)
				{
					Setup.MoveVar(varName, oldSetup, newSetup);

                    VariableData var = plugin.VarManager.GetVarData(varName);
                    var.WriteValue = (int)var.Default;
                    var.WriteStatus = VariableData.WriteStatusOption.New;					
				}
				plugin.VarManager.UpdateMinMax();
				this.FillTable();
			}
		}

		/// <summary>
		/// Handles only the Value column. An accepted value is stored with status Custom and limits
		/// are recomputed; a refused one shows the message and sets e.Cancel. The base handler runs
		/// in both cases.
		/// </summary>
		protected override void EditingStopped(object sender, CellEditEventArgs e)
		{
			if (e.Column == this.table.GetInternalIndex(TABLE_VALUE_INDEX))
			{
				string varName = this.table.TableModel.Rows[e.Row].Cells[this.table.GetInternalIndex(TABLE_NAME_INDEX)].Text;
				VariableData var = this.varManager.GetVarData(varName);

				// The value column's editor is cast to TextCellEditor to read the typed text.
				string textNewValue = ((TextCellEditor)e.Editor).TextBox.Text;
				int newWValue = 0;
				// UpdateVar also writes the accepted value into the setup's own entry; an empty
				// result means the value was accepted.
				string test = UpdateVar(var, textNewValue, out newWValue);
				if (test == "")
				{
					var.WriteValue = newWValue;
                    var.WriteStatus = VariableData.WriteStatusOption.Custom;
					varManager.UpdateMinMax();
                    List<string> lista;
                    // Repeats until CheckMinMax(null) returns an empty list; each listed name goes
                    // to FixOutOfRange, which opens a modal dialog, so every conflict is settled
                    // before the edit ends.
                    do
                    {
                        lista = plugin.VarManager.CheckMinMax(null);
                        foreach (string name in lista)
                            FixOutOfRange(name);
                    } while (lista.Count > 0);

					// A full refill is needed when the variable is forced or is another variable's
					// min or max reference, since other rows' Min and Max cells may change;
					// otherwise only this cell's text and colour are updated.
					if (var.Force || IsMaxMinForOtherVar(var.Name))
					{
						this.FillTable();
					}
					else
					{
						Cell cell = this.table.TableModel.Rows[e.Row].Cells[this.table.GetInternalIndex(TABLE_VALUE_INDEX)];
						cell.Text = this.varManager.VarToShow(var, false, newWValue);
						cell.ForeColor = var.GetWriteCellColor();
					}
				}
				else
				{
					MessageBox.Show(this, test, T.Get("%SETUPS.VALUENOTVALID%", "Value Not valid"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
					e.Cancel = true;
				}
			}
			base.EditingStopped(sender, e);
		}

		/// <summary>
		/// Linear scan over all variables: true as soon as any of them names varName as its
		/// MinRifName or MaxRifName.
		/// </summary>
		private bool IsMaxMinForOtherVar(string varName)
		{
			foreach (VariableData v in varManager.GetVariables().Values)
				if (v.MinRifName == varName || v.MaxRifName == varName)return true;

			return false;
		}

		/// <summary>
		/// Opens a modal VarEditMinMax for the variable, then refills the grid if it is forced, or
		/// else rewrites the value cell of each row whose name text equals varName.
		/// </summary>
		private void FixOutOfRange(string varName)
		{
			VariableData var = plugin.VarManager.GetVarData(varName);
			VarEditMinMax w = new VarEditMinMax();
            w.Variable = var;
            w.VarManager = varManager;
            w.UpdateVarAfterEdit = true;
			w.ShowDialog();
			if (var.Force)
			{
				this.FillTable();
			}
			else
			{
				foreach (Row r in this.tableModel.Rows)
				{
					Cell cellName = r.Cells[this.table.GetInternalIndex(TABLE_NAME_INDEX)];
					if (cellName.Text == varName)
					{
						r.Cells[this.table.GetInternalIndex(TABLE_VALUE_INDEX)].Text = this.varManager.VarToShow(var, false, var.WriteValue);
					}
				}
			}
		}
		
		/// <summary>
		/// Checks the text against the variable's type and stores an accepted raw value on the
		/// setup's entry. It returns "" on success or a message otherwise; WrittenValue is the
		/// entry's WValue afterwards, so on a refusal it is the previous value. Commands are
		/// accepted unchanged.
		/// </summary>
		private string UpdateVar(VariableData var, string value, out int WrittenValue)
		{
			Variable Variable = ConfigStore.Setups[this.currentSetup].GetVardata(var.Name);
			string res = "";
			switch (var.Type)
			{
				case VariableData.VarType.Analogic:
					double d;
					if (double.TryParse(value, out d))
					{
						int anValue = varManager.VarFromEdit(var, value);
						// The range check uses the converted raw value from VarFromEdit, not the
						// typed text; the refusal gives the range as the grid shows it.
						if ((anValue <= var.Max) && (anValue >= var.Min))
							Variable.WValue = anValue;
						else
							res = string.Format(T.Get("%SETUPS.VALUEBETWEEN%", "Value must be between {0} and {1}"), varManager.VarToShow(var, false, (int)var.Min), varManager.VarToShow(var, false, (int)var.Max));
					}
					else
					{
						res = T.Get("%SETUPS.ANALOGVALUENOTVALID%", "Not a valid analog value");
					}
					break;
				case VariableData.VarType.Digital:
					// Only the exact strings "0" and "1" pass, so "true" or " 1" are refused.
					if ((value == "0") || (value == "1"))
						Variable.WValue = varManager.VarFromEdit(var, value);
					else
						res = T.Get("%SETUPS.DIGITALVALUENOTVALID%", "Digital values admitted are only 0 and 1");
					break;
				case VariableData.VarType.Integer:
					int i;
					if (Int32.TryParse(value, out i))
					{
						// As in the analog case, the range check uses the raw value from
						// VarFromEdit.
						int iValue = varManager.VarFromEdit(var, value);
						if ((iValue <= var.Max) && (iValue >= var.Min))
							Variable.WValue = iValue;
						else
							res = string.Format(T.Get("%SETUPS.VALUEBETWEEN%", "Value must be between {0} and {1}"), varManager.VarToShow(var, false, (int)var.Min), varManager.VarToShow(var, false, (int)var.Max));
					}
					else
					{
						res = T.Get("%SETUPS.INTEGERVALUENOTVALID%", "Not a valid integer value");
					}
					break;
				case VariableData.VarType.Command:
					break;
			}
			
			WrittenValue = Variable.WValue;
			return res;
		}

		/// <summary>
		/// Stores the option on the current setup for the variable and, when it has a father, for
		/// every child of that father, so siblings share one option.
		/// </summary>
		private void UpdateVisibilityOnData(VariableData var, VariableData.VisibilityOption visibility)
		{
			Setup s = Config.ConfigStore.Setups[currentSetup];

			s.SetVisibility(visibility, var.Name);
			if (var != null && var.Father != "")
				s.SetVisibility(visibility, (varManager as VarManager).GetChilds(var.Father));
		}
		
		/// <summary>
		/// Repaints the three visibility images of the rows for the variable and its siblings,
		/// matching names after stripping the "Father." prefix, so "A.b" with father "A" becomes
		/// "b".
		/// </summary>
		private void UpdateVisibilityOnGrid(VariableData var)
		{
			Image i = this.plugin.Images[ImageStore.ImageListEnum.IMG_OK];
			Image n = this.plugin.Images[ImageStore.ImageListEnum.IMG_NULL];
			
			List<string> childs = (varManager as VarManager).GetChilds(var.Father);
			foreach (Row row in this.tableModel.Rows)
			{
				string name = row.Cells[this.table.GetInternalIndex(TABLE_NAME_INDEX)].Text;
				name = name.Replace(var.Father + ".","");
				if(var.Name == name || childs.Contains(name)){
					// The option stored on the setup decides the images: OK in its own column and
					// the null image in the other two; any other option leaves the images
					// unchanged.
					switch(Config.ConfigStore.Setups[this.currentSetup].GetVardata(name).WVisibility)
					{
						case VariableData.VisibilityOption.InsertPassword:
							row.Cells[this.table.GetInternalIndex(TABLE_VIS_C_INDEX)].Image = i;
							row.Cells[this.table.GetInternalIndex(TABLE_VIS_F_INDEX)].Image = n;
							row.Cells[this.table.GetInternalIndex(TABLE_VIS_MASK_INDEX)].Image = n;
							break;
						case VariableData.VisibilityOption.Frequent:
							row.Cells[this.table.GetInternalIndex(TABLE_VIS_C_INDEX)].Image = n;
							row.Cells[this.table.GetInternalIndex(TABLE_VIS_F_INDEX)].Image = i;
							row.Cells[this.table.GetInternalIndex(TABLE_VIS_MASK_INDEX)].Image = n;
							break;
						case VariableData.VisibilityOption.Mask:
							row.Cells[this.table.GetInternalIndex(TABLE_VIS_C_INDEX)].Image = n;
							row.Cells[this.table.GetInternalIndex(TABLE_VIS_F_INDEX)].Image = n;
							row.Cells[this.table.GetInternalIndex(TABLE_VIS_MASK_INDEX)].Image = i;
							break;
					}
				}
			}
		}

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(this.table)).BeginInit();
            this.SuspendLayout();
            // 
            // table
            // 
            this.table.NoItemsText = "No items to show";
            // 
            // VarListSetupControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "VarListSetupControl";
            ((System.ComponentModel.ISupportInitialize)(this.table)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
