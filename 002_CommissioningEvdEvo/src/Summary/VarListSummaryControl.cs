using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Globalization;
using System.ComponentModel;
using static CommissioningEvdEvo.Config;
using static CommissioningEvdEvo.Config.Store;
using CommissioningCommon;
using CommissioningEvdEvo.Common;

using GUIEngine.WorkBench.ControlContainer.ListTable;
using GUIEngine.WorkBench.ControlContainer.ListTable.Models;
using GUIEngine.WorkBench.ControlContainer.ListTable.Renderers;

using GUIEngine.WorkBench;
using ObjectStore.ui;

/// <summary>
/// The purpose of this class is:
/// * Create a view list element
/// * Fill view variables list
/// Variables List are Check or Commissioning list
/// </summary>
namespace CommissioningEvdEvo.Summary
{
    public class VarListSummaryControl : VarListControl
    {
        /// <summary>
        /// The steps of a fill that FillTableReal hands to the control's thread.
        /// </summary>
        private enum Actions
        {
            FirstValuePostCalculation,
            RefreshFeedback,
            ReleaseLock
        }

        private delegate void PerformActionDelegate(Actions action, int index, int total, Row row);

        /// <summary>
        /// On the control's thread: the rows of a fill are added to the grid that InitTable rebuilt.
        /// </summary>
        private void PerformAction(Actions action, int index, int total, Row row)
        {
            if (action == Actions.RefreshFeedback)
                tableModel.Rows.Add(row);
        }

        private const int TABLE_NAME_INDEX = 0;

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Event to return variable data when selected in table
        /// Value of event is new variable data selected
        /// </summary>
        public event OnSelectedVariableDelegate OnSelectedVariable;
        /// <summary>
        /// Listeners receive the VariableData looked up from the name cell of the chosen row.
        /// </summary>
        public delegate void OnSelectedVariableDelegate(VariableData var);

        /// <summary>
        /// create a variable list element with empty installation
        /// </summary>
        public VarListSummaryControl()
        {            
            InitializeComponent();
        }

        /// <summary>
        /// event function when cell clicked
        /// </summary>
        /// <param name="row">row where the cell clicked is</param>
		/// <param name="col">column where the cell clicked is</param>
		protected override void ClickOnCell(int row, int col)
        {
            Util.LogIt(Util.LogLevel.LOG_VERBOSE, "VarListSummaryControl.ClickOnCell");

            base.ClickOnCell(row, col);

            // GetInternalIndex turns the logical name column into its current position, so the
            // lookup still works if columns are reordered.
            VariableData var = varManager.GetVarData(tableModel.Rows[row].Cells[table.GetInternalIndex(TABLE_NAME_INDEX)].Text);

            // With no subscribers, the event is null and the selection is not reported.
            if (OnSelectedVariable != null)
                OnSelectedVariable(var);

        }

        /// <summary>
        /// initialize the table and start it
        /// </summary>
		protected override void InitTable()
        {
            Util.LogIt(Util.LogLevel.LOG_VERBOSE, "VarListSummaryControl.InitTable");

            // Parent do basic initialization
            base.InitTable();

            table.EnableToolTips = true;
            table.HeaderRenderer = new GradientHeaderRenderer();
            table.HeaderRenderer.Alignment = ColumnAlignment.Center;
            table.RowHotTracking = true;
            // Several rows can be selected at once. SelectRow still reports only the row it is
            // given.
            table.MultiSelect = true;

            Column col = null;

            col = new ImageColumn(T.Get("%SETUP.LIST_NAME%", "Name"));
            col.Editable = false;
            columnModel.Columns.Add(col);
            
            col = new TextColumn(T.Get("%SETUP.LIST_WRITTEN%", "Written"));
            col.Editable = false;
            col.Alignment = ColumnAlignment.Center;
            columnModel.Columns.Add(col);
            // There is one width and one fixed flag per column, in the order the columns were
            // added above. Both arrays must stay the same length as the column list.
            colsWidth = new int[] { 30, 70 };
            colsFixed = new bool[] { false, false };
        }

        /// <summary>
		/// Populates the variable list table reading all variables from variables
		/// data base
		/// </summary>
		protected override void FillTableReal()
        {
            Util.LogIt(Util.LogLevel.LOG_VERBOSE, "VarListCommissioningControl.FillTableReal");
            base.FillTableReal();

            ICollection<string> resultList = varManager.GetFiltered();

            int count = resultList.Count;

            // Control.Invoke needs a window handle, so before the handle exists the call goes
            // through Invoker.Instance.MainInvoke instead. The same switch is used for every
            // PerformAction call below. FirstValuePostCalculation must run before any row is sent,
            // because it receives the total count.
            if (IsHandleCreated) this.Invoke(new PerformActionDelegate(PerformAction), new object[] { Actions.FirstValuePostCalculation, 0, count, null });
            else Invoker.Instance.MainInvoke(new PerformActionDelegate(PerformAction), new object[] { Actions.FirstValuePostCalculation, 0, count, null });

            int actualRow = 0;
            foreach (string varName in resultList)
            {
                VariableData varData = varManager.GetVarData(varName);

                Row row = new Row();

                // ColumnOrder may list columns in display order, so each cell is chosen by its
                // logical index rather than by loop position.
                foreach (int col in table.ColumnOrder)
                {
                    // The stop flag is checked per cell, so a stop request abandons the row being
                    // built and everything after it.
                    if (bStopFill) return;

                    Cell cell = null;
                    string cellInfo = varData.Name;
                    
                    if (col == TABLE_NAME_INDEX)
                    {
                     
                        // A variable with a parent is shown as "Father.Name". A variable without
                        // one is shown by its bare name.
                        if (varData.Father != "")
                            cellInfo = varData.Father + "." + cellInfo;

                        cell = new Cell(cellInfo, GetImage(varData.Type));
                    }
                    else
                    {
                        // The TAREA value is read from WriteValue and shown as text, with a
                        // tooltip, instead of as a number.
                        if (varData.Type == VariableData.VarType.TAREA)
                        {
                            int typeTarea = varManager.GetVarData(varData.Name).WriteValue;
                            // An entry in CustomVarList takes precedence, and its option count,
                            // bit position and descriptions decode the value. Any other TAREA is
                            // treated as a relay value over ConfigStore.NrRelays.
                            if (Config. ConfigStore.
                                CustomVarList.ContainsKey(varData.Name))
                            {
                                    CustomVarInfo customVar = 
                                            Config. ConfigStore.CustomVarList[varData.Name];

                                    CommissioningEvdEvo.Common.CustomVar newCustomVar = new CommissioningEvdEvo.Common.CustomVar(typeTarea, customVar.NrOptions, customVar.bitPosition, customVar.OptionDescriptions);
                                    cell = new Cell(newCustomVar.GetShortText());
                                    cell.ToolTipText = newCustomVar.GetLongText();
                            }
                            else
                            {
                                CommissioningEvdEvo.Common.Relay relay = new CommissioningEvdEvo.Common.Relay(typeTarea, Config.ConfigStore.NrRelays);
                                cell = new Cell(relay.GetShortText());
                                cell.ToolTipText = relay.GetLongText(T.Get("%SUMMARY.RELAY%", "Relay"));
                            }
                        }
                        else
                        {
                            string contents = varManager.VarToShow(cellInfo, false, varManager.GetVarData(varData.Name).WriteValue);
                            // The real value is compared as text built with the current culture's
                            // decimal separator, so it matches whatever separator VarToShow
                            // produced. These three marker values, and a password whose WriteValue
                            // is -1, are shown as "N/A" instead of the raw value.
                            if ((varData.Type == VariableData.VarType.TREAL && 
                                contents == "-777" + System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator + "7" ) ||
                                (varData.Type == VariableData.VarType.TEXTFILE && contents == "-7777") || 
                                (varData.Type == VariableData.VarType.TPASSWORD && varData.WriteValue == -1))
                            {
                                contents = "N/A";
                            }
                            cell = new Cell(contents);
                        }
                        
                    }

                    // For any column above the name column, (col - 1) % 2 is 0 or 1, so this test
                    // always holds and every value cell is drawn blue.
                    if (col > TABLE_NAME_INDEX && ((col - 1) % 2 < 2))
                    {
                        cell.ForeColor = Color.Blue;
                    }
                    row.Cells.Add(cell);
                }

                // Each row is handed to the UI thread only once all its cells are built, with its
                // index and the total count.
                if (IsHandleCreated) 
                    this.Invoke(new PerformActionDelegate(PerformAction), new object[] { Actions.RefreshFeedback, actualRow, count, row });
                else Invoker.Instance.MainInvoke(new PerformActionDelegate(PerformAction), new object[] { Actions.RefreshFeedback, actualRow, count, row });
                actualRow++;
            }

            // ReleaseLock runs only after every row has been sent, and passes count for both
            // position and total.
            if (IsHandleCreated) this.Invoke(new PerformActionDelegate(PerformAction), new object[] { Actions.ReleaseLock, count, count, null });
            else Invoker.Instance.MainInvoke(new PerformActionDelegate(PerformAction), new object[] { Actions.ReleaseLock, count, count, null });

        }


        protected override void CellChanged(int row, int col)
        {
            Util.LogIt(Util.LogLevel.LOG_VERBOSE, "VarListCommissioningControl.CellChanged row,col:{0},{1}", row, col);
            base.CellChanged(row, col);
        }

        protected override void SelectRow(int rowIndex)
        {
            Util.LogIt(Util.LogLevel.LOG_VERBOSE, "VarListCommissioningControl.SelectRow Index:{0}", rowIndex);
            base.SelectRow(rowIndex);

            // Rows can hold null entries, and no event is raised for them.
            Row row = tableModel.Rows[rowIndex];
            if (row != null)
            {
                if (OnSelectedVariable != null)
                    OnSelectedVariable(varManager.GetVarData( row.Cells[table.GetInternalIndex(TABLE_NAME_INDEX)].Text));
            }

           
        }


        /// <summary>
        /// Event function when clicked double click on cell
        /// </summary>
        /// <param name="row">row where the cell clicked is</param>
        /// <param name="col">column where the cell clicked is</param>
		protected override void DoubleClickOnCell(int row, int col)
        {
            Util.LogIt(Util.LogLevel.LOG_VERBOSE, "VarListCommissioningControl.table_CellDoubleClick");
            base.DoubleClickOnCell(row, col);
        }

        /// <summary>
        /// Event function when mouse is down on cell
        /// </summary>
        /// <param name="row">row where the cell clicked is</param>
        /// <param name="col">column where the cell clicked is</param>
        ///<param name="button">button pressed</param>
        ///<param name="location">locationo of cell in the table</param>
        protected override void MouseDownOnCell(int row, int col, System.Windows.Forms.MouseButtons button, Point location)
        {
            base.MouseDownOnCell(row, col, button, location);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The designer container may be null, so only an existing one is disposed before the
            // base control releases the table.
            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }

        #region Component Designer generated code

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
