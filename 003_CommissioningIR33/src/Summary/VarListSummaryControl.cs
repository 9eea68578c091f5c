/*
 * A WinForms grid that lists the filtered variables, one row each, with a name column followed by
 * a value column and a visibility column for each configured bank. InitTable builds the columns
 * and their relative widths. FillTableReal builds each row and passes it to PerformAction on the
 * control's thread in a fixed order: BEGIN_FILL clears the grid, each CELL_UPDATE appends one row,
 * and END_FILL closes the fill. Clicking a cell or selecting a row reads the name cell, resolves
 * it to a VariableData and raises OnSelectedVariable.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using CommissioningCommon;
using GUIEngine.WorkBench.ControlContainer.ListTable;
using GUIEngine.WorkBench.ControlContainer.ListTable.Models;
using GUIEngine.WorkBench.ControlContainer.ListTable.Renderers;
using CommissioningIR33.Common;
using Relay = CommissioningEvdEvo.Common.Relay;
using ObjectStore.ui;

namespace CommissioningIR33.Summary
{
    /// <summary>
    /// Summary of the variables
    /// </summary>
    public class VarListSummaryControl : VarListControl
    {
        /// <summary>
        /// Logical position of the name column. It is mapped through table.GetInternalIndex before
        /// indexing a row's cells, so the lookup follows the column's actual cell position.
        /// </summary>
        private const int TABLE_NAME_INDEX = 0;

        private System.ComponentModel.IContainer components;

        public delegate void OnSelectedVariableDelegate(VariableData var);
        /// <summary>
        /// Raised with the variable behind a clicked or selected row. It may have no subscribers,
        /// so every raise is guarded by a null check.
        /// </summary>
        public event OnSelectedVariableDelegate OnSelectedVariable;

        /// <summary>
        /// The steps of a fill that FillTableReal hands to the control's thread.
        /// </summary>
        private enum Actions
        {
            BEGIN_FILL,
            CELL_UPDATE,
            END_FILL
        }

        /// <summary>
        /// Matches PerformAction so it can be marshalled through Invoke with a four-element object
        /// array. PerformAction reads only action and row; index and total are carried along.
        /// </summary>
        private delegate void PerformActionDelegate(Actions action, int index, int total, Row row);

        /// <summary>
        /// On the control's thread: a fill starts on an empty grid, and each row it builds is added.
        /// </summary>
        private void PerformAction(Actions action, int index, int total, Row row)
        {
            switch (action)
            {
                case Actions.BEGIN_FILL:
                    // The grid is cleared at the start of each fill so that rows from an earlier
                    // fill are not kept next to the new ones.
                    tableModel.Rows.Clear();
                    break;
                case Actions.CELL_UPDATE:
                    tableModel.Rows.Add(row);
                    break;
                case Actions.END_FILL:
                    break;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public VarListSummaryControl()
        {
            InitializeComponent();
        }

        protected override void ClickOnCell(int row, int col)
        {
            Util.LogIt(Util.LogLevel.DEBUG, "VarListSummaryControl.ClickOnCell");

            base.ClickOnCell(row, col);

            // Resolves the variable from the text in the name cell. For child variables that text
            // is the composed Father.Name string built in FillTableReal.
            VariableData var = varManager.GetVarData(tableModel.Rows[row].Cells[table.GetInternalIndex(TABLE_NAME_INDEX)].Text);
            if (OnSelectedVariable != null)
            {
                OnSelectedVariable(var);
            }
        }

        /// <summary>
        /// Build the columns: name, then value and visibility for each bank
        /// </summary>
        protected override void InitTable()
        {
            Util.LogIt(Util.LogLevel.DEBUG, "VarListSummaryControl.InitTable");

            base.InitTable();
            
            table.EnableToolTips = true;
            table.HeaderRenderer = new GradientHeaderRenderer();
            table.HeaderRenderer.Alignment = ColumnAlignment.Center;

            table.RowHotTracking = true;

            table.MultiSelect = true;

            Column col = null;

            //Name
            col = new ImageColumn(T.Get("%SETUP.LIST_NAME%", "Name"));
            col.Editable = false;
            columnModel.Columns.Add(col);
            // Example with 2 banks: w = 85 / 4 = 21, so colsWidth = [16, 21, 21, 21, 21], which
            // sums to 100. With no banks, w stays 0 and the name column takes all 100. The guard
            // also avoids dividing by zero.
            int numbanks = Config.ConfigStore.Banks.Count;
            colsWidth = new int[numbanks * 2 + 1];
            int w = 0;
            if (numbanks > 0)
            {
                w = 85 / (numbanks * 2);
            }
            colsWidth[0] = 100 - w * numbanks * 2;
            // Fills colsWidth after slot 0, two slots per bank, in the same order the bank columns
            // are added below.
            int i = 1;
            //Banks
            foreach (Bank bank in Config.ConfigStore.Banks.Values)
            {
                col = new TextColumn(T.Get("%SUMMARY.LIST_BANK%", "Bank") + " " + bank.BankNR);
                col.Editable = false;
                col.Alignment = ColumnAlignment.Center;
                columnModel.Columns.Add(col);

                col = new TextColumn(T.Get("%SUMMARY.LIST_VISIBILITY%", "Vis."));
                col.Editable = false;
                col.Alignment = ColumnAlignment.Center;
                columnModel.Columns.Add(col);

                colsWidth[i++] = w;
                colsWidth[i++] = w;
            }

        }

        /// <summary>
        /// Fill the Global variables list with all data
        /// </summary>
        protected override void FillTableReal()
        {
            Util.LogIt(Util.LogLevel.DEBUG, "VarListCommissioningControl.FillTableReal");

            base.FillTableReal();

            // The filtered names define both the rows and the total passed with each action.
            System.Collections.Generic.ICollection<string> vars = varManager.GetFiltered();
            int count = vars.Count;

            VariableData var;

            // Control.Invoke needs a window handle. Before the handle exists, the call goes
            // through Invoker.Instance.MainInvoke instead. In both cases the grid is changed only
            // inside PerformAction.
            if (IsHandleCreated) Invoke(new PerformActionDelegate(PerformAction), new object[] { Actions.BEGIN_FILL, 0, count, null }); 
            else Invoker.Instance.MainInvoke(new PerformActionDelegate(PerformAction), new object[] { Actions.BEGIN_FILL, 0, count, null });

            int i = 0;

            foreach (string v in vars)
            {
                var = varManager.GetVarData(v);
                Row row = new Row();

                // GUIcolumn = [col][col|col] [col|col]
                foreach (int guCol in table.ColumnOrder)
                {
                    // Checked once per cell. Returning here drops the row being built and skips
                    // END_FILL, so rows already sent stay in the grid.
                    if (bStopFill)
                        return;

                    Cell cell = null;
                    string sName = var.Name;

                    Config.ConfigStore.GetAddress(var);
                    // A non-negative result is one of the two conditions that let a visibility
                    // cell show a value.
                    int visibles = Config.ConfigStore.GetVisibilityAddress(var);

                    switch (guCol)
                    {
                        //Name column
                        case 0:
                            // Child variables are shown as Father.Name, so two children with the
                            // same name under different parents stay distinct.
                            if (var.Father != "")
                            {
                                sName = var.Father + "." + sName;
                            }
                            cell = new Cell(sName, GetImage(var.Type));
                            break;
                        //Value
                        default:
                            if (((guCol - 1) % 2) == 0)
                            {
                                // Relays show their short text in the cell and the long text as a
                                // tooltip. The break skips the read/write check below.
                                if (var.Type == VariableData.VarType.Relay)
                                {
                                    Relay rele = new Relay(Config.ConfigStore.Banks[(guCol-1)/2].GetVardata(var.Name).WValue, 5);
                                    cell = new Cell(rele.GetShortText());
                                    cell.ToolTipText = rele.GetLongText(T.Get("%SUMMARY.RELAY%", "Relay"));
                                    break;
                                }
                                // Writable variables show the bank's WValue formatted by
                                // VarToShow. Read-only variables get an empty cell.
                                if (var.RW != VariableData.ReadWriteMode.READ_ONLY)
                                {
                                    cell = new Cell(varManager.VarToShow(sName, false, Config.ConfigStore.Banks[(guCol - 1) / 2].GetVardata(var.Name).WValue));
                                    break;
                                }
                                cell = new Cell();
                                break;
                            }
                            else if ((var.Father != "") || (visibles >= 0))
                            {
                                if (var.Type != VariableData.VarType.Relay)
                                {
                                    // Maps the bank's visibility option to a short label: hidden
                                    // shows Mask, the first option shows F, and the second shows
                                    // C.
                                    switch (Config.ConfigStore.Banks[(guCol-1)/2].GetVardata(var.Name).WVisibility)
                                    {
                                        case VariableData.VisibilityOption.VAR_HIDE:
                                            cell = new Cell(T.Get("%SUMMARY.MASK%", "Mask"));
                                            break;
                                        case VariableData.VisibilityOption.VAR_VISIBLE_FIRST:
                                            cell = new Cell(T.Get("%SUMMARY.F%", "F"));
                                            break;
                                        case VariableData.VisibilityOption.VAR_VISIBLE_SECOND:
                                            cell = new Cell(T.Get("%SUMMARY.C%", "C"));
                                            break;
                                    }
                                    break;
                                }
                                cell = new Cell("");
                                break;
                            }
                            else
                            {
                                cell = new Cell("");
                            }
                            break;
                    }
                    // Every other bank's column pair is coloured blue. guCol 1–2 are blue, 3–4
                    // keep the default colour, 5–6 are blue again, and so on. The name column is
                    // never coloured.
                    if (guCol > 0 && (guCol - 1) % 4 < 2) cell.ForeColor = Color.Blue;
                    row.Cells.Add(cell);
                }
                // Each finished row is sent right away, so the grid grows as the fill proceeds
                // rather than all at once.
                if (IsHandleCreated) Invoke(new PerformActionDelegate(PerformAction), new object[] { Actions.CELL_UPDATE, i, count, row }); 
                else Invoker.Instance.MainInvoke(new PerformActionDelegate(PerformAction), new object[] { Actions.CELL_UPDATE, i, count, row });
                i++;

            }
            // Sends count as both index and total to mark completion. The same handle check picks
            // Invoke or MainInvoke.
            if (IsHandleCreated) Invoke(new PerformActionDelegate(PerformAction), new object[] { Actions.END_FILL, count, count, null }); 
            else Invoker.Instance.MainInvoke(new PerformActionDelegate(PerformAction), new object[] { Actions.END_FILL, count, count, null });
        }

        /// <summary>
        /// A cell has changed
        /// </summary>
        /// <param name="row">row affected</param>
        /// <param name="col">column affected</param>
        protected override void CellChanged(int row, int col)
        {
            Util.LogIt(Util.LogLevel.DEBUG, "VarListCommissioningControl.CellChanged row,col:{0},{1}", row, col);
            base.CellChanged(row, col);
        }

        /// <summary>
        /// Select a row
        /// </summary>
        /// <param name="rowIndex">0 based index of row</param>
        protected override void SelectRow(int rowIndex)
        {
            Util.LogIt(Util.LogLevel.DEBUG, "VarListCommissioningControl.SelectRow Index:{0}", rowIndex);
            base.SelectRow(rowIndex);
            // Uses logical column 0, the same column as TABLE_NAME_INDEX, to find the name text
            // for the selected row.
            Row row = tableModel.Rows[rowIndex];
            if (row != null && OnSelectedVariable != null)
            {
                OnSelectedVariable(varManager.GetVarData(row.Cells[table.GetInternalIndex(0)].Text));
            }
        }

        /// <summary>
        /// A double click on a cell was detected
        /// </summary>
        /// <param name="row">row affected</param>
        /// <param name="col">column affected</param>
        protected override void DoubleClickOnCell(int row, int col)
        {
            Util.LogIt(Util.LogLevel.DEBUG, "VarListCommissioningControl.table_CellDoubleClick");
            base.DoubleClickOnCell(row, col);
        }

        /// <summary>
        /// Mouse button pressed on a cell
        /// </summary>
        /// <param name="row">row affected</param>
        /// <param name="col">column affected</param>
        /// <param name="button">button pressed</param>
        /// <param name="location">position of the mouse</param>
        protected override void MouseDownOnCell(int row, int col, MouseButtons button, Point location)
        {
            base.MouseDownOnCell(row, col, button, location);
        }

        #region Cleanup
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Components are released only on an explicit dispose (disposing true). The base class
            // then runs its own cleanup.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(table)).BeginInit();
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
