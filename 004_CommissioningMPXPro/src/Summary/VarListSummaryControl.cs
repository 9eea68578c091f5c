/*
 * Shows a summary grid of the filtered variables: a name column, then four columns for each bank
 * holding the value, visibility, uploadability and first-startup settings. InitTable builds the
 * columns and their width and fixed-size arrays. FillTableReal builds rows from each bank's stored
 * write data and hands each step (clear, add row, redraw) to PerformAction on the control's
 * thread. It uses Invoke when the control has a handle and Invoker.Instance.MainInvoke otherwise,
 * so it can run off the UI thread. Clicking a cell or selecting a row looks up the variable named
 * in the row's name cell and raises OnSelectedVariable with it.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using CommissioningCommon;
using GUIEngine.WorkBench.ControlContainer.ListTable.Models;
using System.Windows.Forms;
using GUIEngine.WorkBench.ControlContainer.ListTable.Renderers;
using System.Drawing;
using ObjectStore.ui;

namespace CommissioningMPXPro.Summary
{
    public class VarListSummaryControl : VarListControl
    {
        /// <summary>
        /// The steps of a fill that FillTableReal hands to the control's thread.
        /// </summary>
        private enum Actions
        {
            FillStart,
            FillItem,
            FillStop
        }

        /// <summary>
        /// Matches PerformAction's signature so its four arguments can be passed through Invoke and
        /// MainInvoke.
        /// </summary>
        private delegate void PerformActionDelegate(Actions action, int index, int total, Row row);

        /// <summary>
        /// On the control's thread: a fill starts on an empty grid, each row it builds is added, and the grid is drawn at its end.
        /// </summary>
        private void PerformAction(Actions action, int index, int total, Row row)
        {
            switch (action)
            {
                case Actions.FillStart:
                    tableModel.Rows.Clear();
                    break;
                case Actions.FillItem:
                    tableModel.Rows.Add(row);
                    break;
                case Actions.FillStop:
                    table.Invalidate();
                    break;
            }
        }

        /// <summary>
        /// Logical column number of the name column; table.GetInternalIndex maps it to the cell
        /// position inside a row.
        /// </summary>
        private const int TABLE_NAME_INDEX = 0;

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Backing field for OnSelectedVariable, updated only by the compare-and-swap loops in the
        /// accessors.
        /// </summary>
        private OnSelectedVariableDelegate onSelectedVariable;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(this.table)).BeginInit();
            this.SuspendLayout();
            // table
            this.table.NoItemsText = "No items to show";
            // VarListCommissioningControl
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "VarListCommissioningControl";
            ((System.ComponentModel.ISupportInitialize)(this.table)).EndInit();
            this.ResumeLayout(false);

        }
        /// <summary>
        /// Lock-free add and remove: Combine and Remove build a new delegate, and CompareExchange
        /// installs it only if the field still holds the value it started from. If another thread
        /// changed the field in between, the loop retries with that newer value.
        /// </summary>
        public event OnSelectedVariableDelegate OnSelectedVariable
        {
            add
            {
                OnSelectedVariableDelegate oldEvent;
                OnSelectedVariableDelegate newEvent = onSelectedVariable;

                do
                {
                    oldEvent = newEvent;
                    OnSelectedVariableDelegate tmpEvent = (OnSelectedVariableDelegate)Delegate.Combine(oldEvent, value);
                    newEvent = Interlocked.CompareExchange(ref onSelectedVariable, tmpEvent, oldEvent);
                }
                while (newEvent != oldEvent);
            }
            remove
            {
                OnSelectedVariableDelegate oldEvent;
                OnSelectedVariableDelegate newEvent = onSelectedVariable;

                do
                {
                    oldEvent = newEvent;
                    OnSelectedVariableDelegate tmpEvent = (OnSelectedVariableDelegate)Delegate.Remove(oldEvent, value);
                    newEvent = Interlocked.CompareExchange(ref onSelectedVariable, tmpEvent, oldEvent);
                }
                while (newEvent != oldEvent);
            }
        }

        public VarListSummaryControl()
        {
            InitializeComponent();
        }

        #region inherited part
        /// <summary>
        /// After the base handling, takes the text of the clicked row's name cell, looks it up in
        /// the variable manager and raises OnSelectedVariable with the result.
        /// </summary>
        protected override void ClickOnCell(int row, int col)
        {
            Util.LogIt(Util.LogLevel.DEBUG, "VarListSummaryControl.ClickOnCell");
            base.ClickOnCell(row, col);
            VariableData var = this.varManager.GetVarData(this.tableModel.Rows[row].Cells[table.GetInternalIndex(TABLE_NAME_INDEX)].Text);
            if (onSelectedVariable != null)
                onSelectedVariable(var);
        }
        #endregion

        #region overridable functions
        /// <summary>
        /// Widths split 100 between the name column and the bank value columns by integer division,
        /// while the three icon columns per bank are fixed at 30. Example: 2 banks give widthStep
        /// 42 and a name width of 100 - 84 = 16; 3 banks give 28 and 16; no banks give a name width
        /// of 100 and one-entry arrays.
        /// </summary>
        protected override void InitTable()
        {
            Util.LogIt(Util.LogLevel.DEBUG, "VarListSummaryControl.InitTable");

            base.InitTable();

            const int cols = 4;
            Column col;
            this.table.EnableToolTips = true;
            this.table.HeaderRenderer = new GradientHeaderRenderer();
            this.table.HeaderRenderer.Alignment = ColumnAlignment.Center;
            this.table.RowHotTracking = true;
            this.table.MultiSelect = true;

            col = new ImageColumn(T.Get("%SETUP.LIST_NAME%", "Name"));
            col.Editable = false;
            this.columnModel.Columns.Add(col);
            int banksNR = Config.ConfigStore.Banks.Count;
            // One entry for the name column plus four per bank; the index of each entry is the
            // logical column number used in FillTableReal.
            this.colsWidth = new int[banksNR * cols + 1];
            this.colsFixed = new bool[banksNR * cols + 1];
            int widthStep = 0;
            if (banksNR > 0)
                widthStep = 85 / (banksNR);
            this.colsWidth[0] = 100 - widthStep * banksNR;
            this.colsFixed[0] = false;
            int colWidthIndex = 1;
            // Columns are added per bank in the order value, visibility, uploadability, first
            // startup. colWidthIndex moves by four per bank to fill the matching array entries.
            foreach (Bank bank in Config.ConfigStore.Banks.Values)
            {
                col = new TextColumn(T.Get("%SUMMARY.LIST_BANK%", "Bank") + " " + bank.BankNR);
                col.Editable = false;
                col.Alignment = ColumnAlignment.Center;
                this.columnModel.Columns.Add(col);

                col = new ImageColumn(T.Get("%SUMMARY.LIST_VISIBILITY%", "Vis."));
                col.Editable = false;
                col.ToolTipText = T.Get("%SUMMARY.LIST_VISIBILITYTIP%", "Visibility");
                col.Alignment = ColumnAlignment.Center;
                this.columnModel.Columns.Add(col);

                col = new ImageColumn(T.Get("%SUMMARY.LIST_UPLOADABILITY%", "Upload."));
                col.Editable = false;
                col.ToolTipText = T.Get("%SUMMARY.LIST_UPLOADABILITYTIP%", "Uploadability");
                col.Alignment = ColumnAlignment.Center;
                this.columnModel.Columns.Add(col);

                col = new ImageColumn(T.Get("%SUMMARY.LIST_FIRSTSTARTUP%", "First Startup."));
                col.Editable = false;
                col.ToolTipText = T.Get("%SUMMARY.LIST_FIRSTSTARTUPTIP%", "Variables to be set on First Startup");
                col.Alignment = ColumnAlignment.Center;
                this.columnModel.Columns.Add(col);

                colsFixed[colWidthIndex] = false;
                colsFixed[colWidthIndex+1] = true;
                colsFixed[colWidthIndex + 2] = true;
                colsFixed[colWidthIndex + 3] = true;
                colsWidth[colWidthIndex+0] = widthStep;      // banks
                colsWidth[colWidthIndex+1] = 30;             // visibility
                colsWidth[colWidthIndex+2] = 30;             // uploadability
                colsWidth[colWidthIndex+3] = 30;             // firststartup
                colWidthIndex += cols;
            }
        }

        /// <summary>
        /// The rows come from varManager.GetFiltered and the per-bank data in
        /// Config.ConfigStore.Banks. The grid only changes inside PerformAction, on the control's
        /// thread.
        /// </summary>
        protected override void FillTableReal()
        {
            Util.LogIt(Util.LogLevel.DEBUG, "VarListCommissioningControl.FillTableReal");

            base.FillTableReal();

            DateTime start = DateTime.Now;

            ICollection<string> filtered = this.varManager.GetFiltered();
            int totItems = filtered.Count;

            // FillStart empties the grid before any new row is added.
            if (this.IsHandleCreated)
                this.Invoke(new PerformActionDelegate(PerformAction), Actions.FillStart, 0, totItems, null);
            else
                Invoker.Instance.MainInvoke(new PerformActionDelegate(PerformAction), Actions.FillStart, 0, totItems, null);

            const int cols = 4;
            int currentItem = 0;

            foreach (string elementName in filtered)
            {
                VariableData var = this.varManager.GetVarData(elementName);
                Row row = new Row();
                // Cells are appended in the sequence given by table.ColumnOrder; each entry is a
                // logical column number decoded below.
                foreach (int colSwap in this.table.ColumnOrder)
                {
                    // A stop request returns at once. Rows already added stay in the grid, and
                    // FillStop is not sent.
                    if (this.bStopFill)
                        return;

                    Cell cell = null;
                    string varName = var.Name;
                    // A negative address is treated below as "no such address" for a top-level
                    // variable.
                    int visibilityAddr = Config.ConfigStore.GetVisibilityAddress(var);
                    int uploadabilityAddr = Config.ConfigStore.GetUploadabilityAddress(var);
                    int firststartupAddr = Config.ConfigStore.GetFirstStartupAddress(var);
                    // Column 0 is the name. Any other number n picks the setting by (n-1) % 4 and
                    // the bank key by (n-1) / 4. Example: n = 6 gives 5 % 4 = 1, visibility, and 5
                    // / 4 = 1, so bank key 1.
                    switch (colSwap)
                    {
                        case (TABLE_NAME_INDEX):
                            {
                                // A variable with a parent is shown as "Father.Name".
                                if (var.Father != "")
                                    varName = var.Father + "." + varName;

                                cell = new Cell(varName, this.GetImage(var.Type));
                            }
                            break;
                        default:
                            {
                                switch ((colSwap-1)%cols)
                                {
                                    case 0: // value
                                        // Relay outputs show the short text of the bank's stored
                                        // value after the on-show rule, with the long text as
                                        // tooltip.
                                        if (var.Type == VariableData.VariableType.RELEOUT)
                                        {
                                            CommissioningCommon.SettingsManager set = Config.ConfigStore.Settings;
                                            ReleInOutManager releMan = new ReleInOutManager(set, this.varManager);
                                            int tempWVal = Config.ConfigStore.Banks[(colSwap - 1) / cols].GetVardata(var.Name).WValue;
                                            tempWVal = releMan.ApplyOnShowRule(var.Name, tempWVal);
                                            cell = new Cell(releMan.GetShortText(var, tempWVal));
                                            cell.ToolTipText = releMan.GetLongText(var, tempWVal);
                                        }
                                        else if (var.RW != VariableData.ReadWriteMode.READ_ONLY)
                                        {
                                            // Writable variables show the bank's write value as
                                            // formatted by VarToShow; read-only ones get an empty
                                            // cell.
                                            cell = new Cell(this.varManager.VarToShow(varName, false, Config.ConfigStore.Banks[(colSwap - 1) / cols].GetVardata(var.Name).WValue));
                                        }
                                        else
                                        {
                                            cell = new Cell();
                                        }
                                        break;
                                    case 1: // visibility
                                        // A top-level variable with no visibility address, and any
                                        // relay output, gets the ACTION icon. Otherwise the icon
                                        // follows the bank's stored visibility option.
                                        if (!((var.Father == "") && (visibilityAddr < 0)))
                                        {
                                            if (var.Type != VariableData.VariableType.RELEOUT)
                                            {
                                                switch (Config.ConfigStore.Banks[(colSwap - 1) / cols].GetVardata(var.Name).WVisibility)
                                                {
                                                    case VariableData.VisibilityOption.FACTORY:  cell = new Cell("", plugin.Images[ImageStore.ImageListEnum.FACTORY_MANAGEMENT]); break;
                                                    case VariableData.VisibilityOption.FORCED:   cell = new Cell(" ", plugin.Images[ImageStore.ImageListEnum.VISIBLE_HIDDEN]); break;
                                                    case VariableData.VisibilityOption.HIDDEN:   cell = new Cell("  ", plugin.Images[ImageStore.ImageListEnum.VISIBLE_NONE]); break;
                                                    case VariableData.VisibilityOption.VISIBLE:  cell = new Cell("  ", plugin.Images[ImageStore.ImageListEnum.VISIBLE_ALL]); break;
                                                }
                                            }
                                            else
                                                cell = new Cell("", plugin.Images[ImageStore.ImageListEnum.ACTION]);
                                        }
                                        else
                                            cell = new Cell("", plugin.Images[ImageStore.ImageListEnum.ACTION]);
                                        break;
                                    case 2: // uploadability
                                        if (!((var.Father == "") && (uploadabilityAddr < 0)))
                                        {
                                            if (var.Type != VariableData.VariableType.RELEOUT)
                                            {
                                                switch (Config.ConfigStore.Banks[(colSwap - 1) / cols].GetVardata(var.Name).WUploadability)
                                                {
                                                    // Only FORCEUPLOAD shows the check icon; every other
                                                    // option shows ACTION.
                                                    case VariableData.UploadabilityOption.NOTUPLOAD: cell = new Cell("", plugin.Images[ImageStore.ImageListEnum.ACTION]); break;
                                                    case VariableData.UploadabilityOption.FORCEUPLOAD: cell = new Cell(" ", plugin.Images[ImageStore.ImageListEnum.CHECK]); break;
                                                    default: cell = new Cell("", plugin.Images[ImageStore.ImageListEnum.ACTION]); break;
                                                }
                                            }
                                            else
                                                cell = new Cell("", plugin.Images[ImageStore.ImageListEnum.ACTION]);
                                        }
                                        else
                                            cell = new Cell("", plugin.Images[ImageStore.ImageListEnum.ACTION]);
                                        break;
                                    case 3: // first startup
                                        if (!((var.Father == "") && (firststartupAddr < 0)))
                                        {
                                            if (var.Type != VariableData.VariableType.RELEOUT)
                                            {
                                                switch (Config.ConfigStore.Banks[(colSwap - 1) / cols].GetVardata(var.Name).WFirstStartup)
                                                {
                                                    // Only SETTOWRITEVALUE shows the check icon;
                                                    // NOCHANGE and anything else show ACTION.
                                                    case VariableData.FirstStartupOption.NOCHANGE: cell = new Cell("", plugin.Images[ImageStore.ImageListEnum.ACTION]); break;
                                                    case VariableData.FirstStartupOption.SETTOWRITEVALUE: cell = new Cell(" ", plugin.Images[ImageStore.ImageListEnum.CHECK]); break;
                                                    default: cell = new Cell("", plugin.Images[ImageStore.ImageListEnum.ACTION]); break;
                                                }
                                            }
                                            else
                                                cell = new Cell("", plugin.Images[ImageStore.ImageListEnum.ACTION]);
                                        }
                                        else
                                            cell = new Cell("", plugin.Images[ImageStore.ImageListEnum.ACTION]);
                                        break;
                                }
                            }
                            break;
                    }
                    CellStyle cellStyle = new CellStyle();
                    // Value and visibility columns, where (n-1) % 4 is 0 or 1, are drawn in blue.
                    // Example: n = 2 gives 1 and is blue, while n = 3 gives 2 and is not.
                    if (colSwap > 0 && ((colSwap - 1) % 4 < 2))
                    {
                        cell.ForeColor = Color.Blue;
                    }
                    row.Cells.Add(cell);
                }

                // Each finished row is added on the control's thread before the next one is built.
                if (this.IsHandleCreated)
                    this.Invoke(new PerformActionDelegate(PerformAction), Actions.FillItem, currentItem, totItems, row);
                else
                    Invoker.Instance.MainInvoke(new PerformActionDelegate(PerformAction), Actions.FillItem, currentItem, totItems, row);

                currentItem++;
            }

            // FillStop redraws the grid once after all rows are in.
            if (this.IsHandleCreated)
                this.Invoke(new PerformActionDelegate(PerformAction), Actions.FillStop, totItems, totItems, null);
            else
                Invoker.Instance.MainInvoke(new PerformActionDelegate(PerformAction), Actions.FillStop, totItems, totItems, null);

            TimeSpan elapsed = DateTime.Now.Subtract(start);
        }

        protected override void CellChanged(int row, int col)
        {
            Util.LogIt(Util.LogLevel.DEBUG, "VarListCommissioningControl.CellChanged row,col:{0},{1}", row, col);

            base.CellChanged(row, col);
        }

        /// <summary>
        /// Raises OnSelectedVariable for the variable named in the selected row's name cell, after
        /// the base selection handling.
        /// </summary>
        protected override void SelectRow(int rowIndex)
        {
            Util.LogIt(Util.LogLevel.DEBUG, "VarListCommissioningControl.SelectRow Index:{0}", rowIndex);

            base.SelectRow(rowIndex);

            Row row = this.tableModel.Rows[rowIndex];
            if (row != null)
            {
                if (this.onSelectedVariable != null)
                    this.onSelectedVariable(this.varManager.GetVarData(row.Cells[table.GetInternalIndex(TABLE_NAME_INDEX)].Text));
            }
        }

        protected override void DoubleClickOnCell(int row, int col)
        {
            Util.LogIt(Util.LogLevel.DEBUG, "VarListCommissioningControl.table_CellDoubleClick");

            base.DoubleClickOnCell(row, col);
        }


        protected override void MouseDownOnCell(int row, int col, System.Windows.Forms.MouseButtons button, System.Drawing.Point location)
        {
            base.MouseDownOnCell(row, col, button, location);
        }
        #endregion

        /// <summary>
        /// Signature of OnSelectedVariable handlers, which receive the variable found for the
        /// clicked or selected row.
        /// </summary>
        public delegate void OnSelectedVariableDelegate(VariableData var);

    }
}
