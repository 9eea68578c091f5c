/*
 * Shows the variables of one named setup from Config.ConfigStore.Setups in an eleven-column grid.
 * It lets the user edit values and switch the visibility, uploadability and first-startup options.
 * FillTableReal builds the rows and sends every grid change through PerformAction on the control's
 * thread, so the grid is cleared, filled row by row and then redrawn. A click on an option cell
 * writes to the setup first and then repaints the matching ticks. A value edit goes through
 * UpdateVar, then the range fixes, then a full refill or a one-cell update. A right-click menu
 * copies, moves or removes the selected variables between setups.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CommissioningCommon;
using GUIEngine.WorkBench.ControlContainer.ListTable;
using GUIEngine.WorkBench.ControlContainer.ListTable.Models;
using GUIEngine.WorkBench.ControlContainer.ListTable.Events;
using GUIEngine.WorkBench.ControlContainer.ListTable.Renderers;
using System.Drawing.Drawing2D;
using System.Diagnostics;
using GUIEngine.WorkBench.ControlContainer.ListTable.Editors;

namespace CommissioningMPXPro.Setups
{
    /// <summary>
    /// Extends VarListControl with setup-specific columns and behaviour. It shares the inherited
    /// table, tableModel, columnModel, varManager and plugin with the base class. Every lookup here
    /// finds a row's variable through the text of its name cell, which may carry a "Father."
    /// prefix.
    /// </summary>
    public class VarListSetupControl : VarListControl
    {
        /// <summary>
        /// The steps of a fill that FillTableReal hands to the control's thread.
        /// </summary>
        private enum Actions
        {
            /// <summary>
            /// Sent once, before any AddRow, so each fill starts from an empty grid.
            /// </summary>
            ShowTable,
            /// <summary>
            /// Carries one finished Row; only variables that pass the filters in FillTableReal
            /// produce one.
            /// </summary>
            AddRow,
            /// <summary>
            /// Sent once when the build loop ends normally; a fill stopped by bStopFill returns
            /// before sending it.
            /// </summary>
            ShowFinish
        }

        /// <summary>
        /// Matches PerformAction so the call can be marshalled by Invoke or MainInvoke; index and
        /// total travel with it, but PerformAction reads only action and row.
        /// </summary>
        private delegate void PerformActionDelegate(Actions action, int index, int total, Row row);

        /// <summary>
        /// On the control's thread: a fill starts on an empty grid, each row it builds is added, and the grid is drawn at its end.
        /// </summary>
        private void PerformAction(Actions action, int index, int total, Row row)
        {
            // Every row change from FillTableReal arrives here through Invoke or MainInvoke, so
            // the grid's rows are changed only on the thread that owns the control, as Windows
            // Forms requires.
            switch (action)
            {
                case Actions.ShowTable:
                    tableModel.Rows.Clear();
                    break;
                case Actions.AddRow:
                    tableModel.Rows.Add(row);
                    break;
                case Actions.ShowFinish:
                    // Invalidate only queues a repaint, so the rows added before are drawn
                    // together.
                    table.Invalidate();
                    break;
            }
        }

        /// <summary>
        /// Logical column positions, in the same order InitTable adds the columns (0 is Name, 10 is
        /// First Startup). Cells are read through table.GetInternalIndex, which maps these
        /// positions to a cell slot. FillTableReal writes cells in table.ColumnOrder, so those two
        /// mappings must agree.
        /// </summary>
        const int TABLE_NAME_INDEX = 0;
        const int TABLE_DESCRIPTION_INDEX = 1;
        const int TABLE_MIN_INDEX = 2;
        const int TABLE_MAX_INDEX = 3;
        const int TABLE_VALUE_INDEX = 4;
        const int TABLE_VIS_MASK_INDEX = 5;
        const int TABLE_VIS_C_INDEX = 6;
        const int TABLE_VIS_F_INDEX = 7;
        const int TABLE_VIS_A_INDEX = 8;
        const int TABLE_UPLOAD_INDEX = 9;
        const int TABLE_FIRSTSTARTUP_INDEX = 10;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            // VarListSetupControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "VarListSetupControl";
            ((System.ComponentModel.ISupportInitialize)(this.table)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
        /// <summary>
        /// Receives the VariableData found from a row's name cell text; GetVarData can return null,
        /// as FillTableReal's null checks show, so handlers may get null.
        /// </summary>
        public delegate void OnSelectedVariableDelegate(VariableData var);

        /// <summary>
        /// Raised with no null check in SelectRow and MouseDownOnCell, so a handler must be
        /// attached before the user can select or press a row.
        /// </summary>
        public event OnSelectedVariableDelegate OnSelectedVariable;
        public delegate void OnNeedRefreshSetupListDelegate();
        /// <summary>
        /// Raised after Enter in a new-setup text box has created or filled a setup, so a listener
        /// can rebuild its list of setup names; it too is raised with no null check.
        /// </summary>
        public event OnNeedRefreshSetupListDelegate OnNeedRefreshSetupList;

        /// <summary>
        /// Filled by InitMenu when the context menu opens and read by every menu handler. The
        /// handlers therefore act on the rows selected at right-click time, by their names as shown
        /// in the grid.
        /// </summary>
        private List<string> selectedVarNames;

        /// <summary>
        /// Key into Config.ConfigStore.Setups. FillTableReal, the menu handlers, UpdateVar and the
        /// Update*OnData methods all index the dictionary with it, so it must name an existing
        /// setup before any of them runs.
        /// </summary>
        private string currentSetup;
        /// <summary>
        /// Setting the name does not refill the grid by itself.
        /// </summary>
        public string CurrentSetup
        {
            set
            {
                currentSetup = value;
            }
            get
            {
                return currentSetup;
            }
        }

        public VarListSetupControl() 
            : base()
        {
            // InitializeComponent uses the inherited table, so it must already exist when base()
            // returns.
            InitializeComponent();
        }


        /// <summary>
        /// Adds the eleven columns in the order of the TABLE_*_INDEX constants. Only Value is
        /// editable, which is why EditingStopped handles only that column.
        /// </summary>
        protected override void InitTable()
        {
            base.InitTable();
            table.HeaderRenderer = new GradientHeaderRenderer();
            table.HeaderRenderer.Alignment = ColumnAlignment.Center;

            table.RowHotTracking = true;
            // Multi-selection lets the drag and the context menu act on several rows at once.
            this.table.MultiSelect = true;

            Column col = null;

            // An image column, so the name cell can carry the type icon from GetImage beside the
            // text.
            col = new ImageColumn(T.Get("%SETUPS.LIST_NAME%", "Name"));
            col.Editable = false;
            columnModel.Columns.Add(col);

            col = new TextColumn(T.Get("%SETUPS.LIST_DESCRIPTION%", "Description"));
            col.Editable = false;
            columnModel.Columns.Add(col);

            col = new TextColumn(T.Get("%SETUPS.LIST_MIN%", "Min"));
            col.Editable = false;
            columnModel.Columns.Add(col);

            col = new TextColumn(T.Get("%SETUPS.LIST_MAX%", "Max"));
            col.Editable = false;
            columnModel.Columns.Add(col);

            col = new TextColumn(T.Get("%SETUPS.LIST_VALUE%", "Value"));
            // The only editable column; a finished edit is checked and stored in EditingStopped.
            col.Editable = true;
            columnModel.Columns.Add(col);

            // This and the next three image columns show the four visibility options, one tick per
            // column. The column matching the variable's WVisibility gets the orange tick and the
            // others get the grey one.
            col = new ImageColumn(T.Get("%SETUPS.LIST_MASK%", "Mask"));
            col.Editable = false;
            columnModel.Columns.Add(col);

            col = new ImageColumn(T.Get("%SETUPS.LIST_C%", "Password"));
            col.Editable = false;
            columnModel.Columns.Add(col);

            col = new ImageColumn(T.Get("%SETUPS.LIST_F%", "Frequent"));
            col.Editable = false;
            columnModel.Columns.Add(col);

            col = new ImageColumn(T.Get("%SETUPS.LIST_A%", "Advanced"));
            col.Editable = false;
            columnModel.Columns.Add(col);

            // Upload and First Startup are two-state options; a click on either cell toggles it in
            // ClickOnCell.
            col = new ImageColumn(T.Get("%SETUPS.LIST_UPLOADABILITY%", "Upload."));
            col.Editable = false;
            columnModel.Columns.Add(col);

            col = new ImageColumn(T.Get("%SETUP.LIST_FIRSTSTARTUP%", "First Startup."));
            col.Editable = false;
            columnModel.Columns.Add(col);

            // Both arrays must keep eleven entries in column order; entries 4 to 10 are flagged
            // fixed, entries 0 to 3 are not.
            colsWidth = new int[] { 3, 3, 1, 1, 50, 30, 30, 30, 30, 30, 30 };
            colsFixed = new bool[] { false, false, false, false, true, true, true, true, true, true, true };
        }

        /// <summary>
        /// Rebuilds the grid from the current setup in three passes. The first copies each setup
        /// variable's written value and options into its VariableData. The second recomputes limits
        /// with UpdateMinMax. The third builds one row for each non-group variable the access level
        /// allows. bStopFill is checked before every cell, so a stop request returns at once,
        /// keeping the rows added so far.
        /// </summary>
        protected override void FillTableReal()
        {
            base.FillTableReal();

            DateTime initTime = DateTime.Now;
            // Dictionary indexing throws KeyNotFoundException when currentSetup is not a key of
            // Setups.
            Setup setup = Config.ConfigStore.Setups[currentSetup];
            ICollection<VarArray.Variable> vars = setup.GetVarList();
            // When FullList is set, every cell that could otherwise be used is built disabled, so
            // a full-list setup is read-only in this grid.
            bool FullList = setup.FullList;

            // count covers every setup variable, including groups and filtered ones, so it can be
            // larger than the number of rows added; it is passed along only as total.
            int count = vars.Count;
            // Control.Invoke needs a window handle, so before the handle exists the call goes
            // through the application's main invoker instead.
            if (this.IsHandleCreated)
            {
                this.Invoke(new PerformActionDelegate(PerformAction), Actions.ShowTable, 0, count, null);
            }
            else
            {
                ObjectStore.ui.Invoker.Instance.MainInvoke(new PerformActionDelegate(PerformAction), Actions.ShowTable, 0, count, null);
            }

            
            //adjust variables values
            foreach (VarArray.Variable var in vars)
            {
                // This pass runs before UpdateMinMax and before any row is built, so the rows
                // below show the setup's values. A setup variable with no VariableData is skipped
                // here and again when rows are built.
                VariableData varData = varManager.GetVarData(var.Name);
                if (varData != null)
                {
                    varData.WriteValue = var.WValue;
                    varData.WriteVisibility = var.WVisibility;
                    varData.WriteUploadability = var.WUploadability;
                    varData.WriteFirstStartup = var.WFirstStartup;
                }
            }

            //check MIN MAX
            varManager.UpdateMinMax();
            // i counts only rows actually added, so it can stay below count when variables are
            // skipped.
            int i = 0;
            //fill table
            foreach (VarArray.Variable var in vars)
            {
                VariableData varData = varManager.GetVarData(var.Name);
                // Variables with no VariableData and group variables get no row.
                if (varData != null && varData.Type != VariableData.VarType.Group)
                {
                    GUIEngine.WorkBench.ControlContainer.ListTable.Models.Row row = new GUIEngine.WorkBench.ControlContainer.ListTable.Models.Row();
                    // A row is built only when the variable's AccessLevel is at least
                    // varManager.AccessLevel; otherwise the new Row is dropped unused.
                    if (varData.AccessLevel >= varManager.AccessLevel )
                    {
                        Cell cell = null;

                        // Cells are added in table.ColumnOrder, so the cell in slot k holds column
                        // ColumnOrder[k]. Each pass adds exactly one cell, giving the row one cell
                        // for each ColumnOrder entry.
                        foreach (int index in table.ColumnOrder)
                        {
                            if (bStopFill)
                            {
                                return;
                            }

                            // The bare name is the default text; only the name case uses it.
                            string text = varData.Name;
                            switch (index)
                            {
                                case TABLE_NAME_INDEX:
                                    // A child variable shows as Father.Name; for example, Father
                                    // "A" and Name "B" give "A.B". The grid update methods strip
                                    // that prefix off again before comparing names.
                                    if (varData.Father != "")
                                    {
                                        text = varData.Father + "." + text;
                                    }

                                    cell = new Cell(text, GetImage(varData.Type));
                                    break;

                                case TABLE_DESCRIPTION_INDEX:
                                    cell = new Cell(varData.Description);
                                    break;

                                case TABLE_MIN_INDEX:
                                    // ReadOnly and ReadOnlyEverywhere variables show empty Min,
                                    // Max and Value cells. For the rest, the limits are cast to
                                    // int before VarToShow formats them.
                                    if (varData.RW == VariableData.ReadWriteMode.ReadOnly || varData.RW == VariableData.ReadWriteMode.ReadOnlyEverywhere)
                                    {
                                        cell = new Cell();
                                    }
                                    else
                                    {
                                        cell = new Cell(varManager.VarToShow(varData, false, (int)varData.Min));
                                    }
                                    break;

                                case TABLE_MAX_INDEX:
                                    if (varData.RW == VariableData.ReadWriteMode.ReadOnly || varData.RW == VariableData.ReadWriteMode.ReadOnlyEverywhere)
                                    {
                                        cell = new Cell();
                                    }
                                    else
                                    {
                                        cell = new Cell(varManager.VarToShow(varData, false, (int)varData.Max));
                                    }
                                    break;

                                case TABLE_VALUE_INDEX:
                                    if (varData.RW == VariableData.ReadWriteMode.ReadOnly || varData.RW == VariableData.ReadWriteMode.ReadOnlyEverywhere)
                                    {
                                        cell = new Cell();
                                    }
                                    else
                                    {
                                        // The shown value is the setup's WValue, the same number
                                        // the first pass copied into WriteValue.
                                        cell = new Cell(varManager.VarToShow(varData, false, var.WValue));
                                    }
                                    // The value cell accepts edits only for ReadWrite variables
                                    // outside a FullList setup, so a read-only variable gets an
                                    // empty, disabled cell.
                                    cell.Enabled = varData.RW == VariableData.ReadWriteMode.ReadWrite && varData.Type != VariableData.VarType.Group && !FullList;
                                    break;

                                // Each visibility column shows orange only when WVisibility equals
                                // its own option; for example, a Frequent variable is orange in
                                // the Frequent column and grey in the other three.
                                case TABLE_VIS_MASK_INDEX:
                                    Image ticobase;
                                    if (var.WVisibility == VariableData.VisibilityOption.AlwaysVisible && varData.Type != VariableData.VarType.Group)
                                    {
                                        ticobase = plugin.Images[ImageStore.ImageListEnum.ticOrange];
                                    }
                                    else
                                    {
                                        ticobase = plugin.Images[ImageStore.ImageListEnum.ticOrangeGrey];
                                    }
                                    cell = new Cell("", ticobase);
                                    cell.ImageSizeMode = ImageSizeMode.ZoomIfBigger;
                                    cell.Enabled = varData.Type != VariableData.VarType.Group && !FullList;
                                    break;

                                case TABLE_VIS_C_INDEX:
                                    if (var.WVisibility == VariableData.VisibilityOption.AlwaysVisibleUnlessPassword && varData.Type != VariableData.VarType.Group)
                                    {
                                        ticobase = plugin.Images[ImageStore.ImageListEnum.ticOrange];
                                    }
                                    else
                                    {
                                        ticobase = plugin.Images[ImageStore.ImageListEnum.ticOrangeGrey];
                                    }
                                    cell = new Cell("", ticobase);
                                    cell.ImageSizeMode = ImageSizeMode.ZoomIfBigger;
                                    cell.Enabled = varData.Type != VariableData.VarType.Group && !FullList;
                                    break;

                                case TABLE_VIS_F_INDEX:
                                    if (var.WVisibility == VariableData.VisibilityOption.Frequent && varData.Type != VariableData.VarType.Group)
                                    {
                                        ticobase = plugin.Images[ImageStore.ImageListEnum.ticOrange];
                                    }
                                    else
                                    {
                                        ticobase = plugin.Images[ImageStore.ImageListEnum.ticOrangeGrey];
                                    }
                                    cell = new Cell("", ticobase);
                                    cell.ImageSizeMode = ImageSizeMode.ZoomIfBigger;
                                    cell.Enabled = varData.Type != VariableData.VarType.Group && !FullList;
                                    break;

                                case TABLE_VIS_A_INDEX:
                                    if (var.WVisibility == VariableData.VisibilityOption.AlwaysInvisible && varData.Type != VariableData.VarType.Group)
                                    {
                                        ticobase = plugin.Images[ImageStore.ImageListEnum.ticOrange];
                                    }
                                    else
                                    {
                                        ticobase = plugin.Images[ImageStore.ImageListEnum.ticOrangeGrey];
                                    }
                                    cell = new Cell("", ticobase);
                                    cell.ImageSizeMode = ImageSizeMode.ZoomIfBigger;
                                    cell.Enabled = varData.Type != VariableData.VarType.Group && !FullList;
                                    break;

                                case TABLE_UPLOAD_INDEX:
                                    // Uploadable gives the orange tick; any other uploadability
                                    // shows grey.
                                    if (var.WUploadability == VariableData.UploadabilityOption.Uploadable && varData.Type != VariableData.VarType.Group)
                                    {
                                        ticobase = plugin.Images[ImageStore.ImageListEnum.ticOrange];
                                    }
                                    else
                                    {
                                        ticobase = plugin.Images[ImageStore.ImageListEnum.ticOrangeGrey];
                                    }
                                    cell = new Cell("", ticobase);
                                    cell.ImageSizeMode = ImageSizeMode.ZoomIfBigger;
                                    // Upload and First Startup cells are enabled for ReadWrite and
                                    // ReadOnly variables, unlike the value cell, which needs
                                    // ReadWrite; ReadOnlyEverywhere leaves them disabled.
                                    cell.Enabled = (varData.RW == VariableData.ReadWriteMode.ReadWrite || varData.RW == VariableData.ReadWriteMode.ReadOnly) && varData.Type != VariableData.VarType.Group && !FullList;
                                    break;

                                case TABLE_FIRSTSTARTUP_INDEX:
                                    // PostFirstStartup gives the orange tick; any other value
                                    // shows grey.
                                    if (var.WFirstStartup == VariableData.FirstStartupOption.PostFirstStartup && varData.Type != VariableData.VarType.Group)
                                    {
                                        ticobase = plugin.Images[ImageStore.ImageListEnum.ticOrange];
                                    }
                                    else
                                    {
                                        ticobase = plugin.Images[ImageStore.ImageListEnum.ticOrangeGrey];
                                    }
                                    cell = new Cell("", ticobase);
                                    cell.ImageSizeMode = ImageSizeMode.ZoomIfBigger;
                                    cell.Enabled = (varData.RW == VariableData.ReadWriteMode.ReadWrite || varData.RW == VariableData.ReadWriteMode.ReadOnly) && varData.Type != VariableData.VarType.Group && !FullList;
                                    break;
                            }

                            row.Cells.Add(cell);
                        }
                        if (this.IsHandleCreated)
                        {
                            //adds the row with the custom action ADDROW
                            this.Invoke(new PerformActionDelegate(PerformAction), Actions.AddRow, i, count, row);                            
                        }
                        else
                        {
                            ObjectStore.ui.Invoker.Instance.MainInvoke(new PerformActionDelegate(PerformAction), Actions.AddRow, i, count, row);
                        }
                        i++;
                    }
                }
            }

            // Reached only when the loop ends without bStopFill; count is passed as both index and
            // total.
            if (this.IsHandleCreated)
            {
                this.Invoke(new PerformActionDelegate(PerformAction), Actions.ShowFinish, count, count, null);
            }
            else
            {
                ObjectStore.ui.Invoker.Instance.MainInvoke(new PerformActionDelegate(PerformAction), Actions.ShowFinish, count, count, null);
            }


            TimeSpan interval = DateTime.Now.Subtract(initTime);

        }

        /// <summary>
        /// After the base selection, looks up the variable from the row's name cell text and passes
        /// the result, which may be null, to OnSelectedVariable.
        /// </summary>
        protected override void SelectRow(int rowIndex)
        {
            base.SelectRow(rowIndex);
            GUIEngine.WorkBench.ControlContainer.ListTable.Models.Row row = tableModel.Rows[rowIndex];
            if (row != null)
            {
                OnSelectedVariable(varManager.GetVarData(row.Cells[table.GetInternalIndex(TABLE_NAME_INDEX)].Text));
            }
        }

        /// <summary>
        /// A plain left press, with neither Shift nor Ctrl, announces the variable and makes sure
        /// the pressed row is selected. It then applies the click to the pressed cell and starts a
        /// drag of the selected names. A plain right press opens the copy, move and remove menu.
        /// With Shift or Ctrl held, only the base handling runs.
        /// </summary>
        protected override void MouseDownOnCell(int row, int col, MouseButtons button, Point location)
        {
            base.MouseDownOnCell(row, col, button, location);
            if (!shift && !ctrl)
            {
                Util.LogIt(Util.LogLevel.Trace, "VarListSetupControl.table_CellMouseDown");
                if (button == MouseButtons.Left)
                {
                    OnSelectedVariable(varManager.GetVarData(table.TableModel.Rows[row].Cells[table.GetInternalIndex(TABLE_NAME_INDEX)].Text));
                    //Se la riga non e' gia' selezionata, cancella ogni altra selezione e seleziona la cella
                    if (!table.TableModel.Selections.IsRowSelected(row))
                    {
                        table.TableModel.Selections.Clear();
                        // Selects every column of the row so the whole row counts as selected.
                        table.TableModel.Selections.AddCells(row, 0, row, table.ColumnCount - 1);
                    }

                    //Inizio Drag&Drop
                    List<string> names = new List<string>();
                    // Each name is added once, so two selected rows showing the same text give a
                    // single entry in the drag data.
                    foreach (Row item in table.TableModel.Selections.SelectedItems)
                    {
                        if (!names.Contains(item.Cells[table.GetInternalIndex(TABLE_NAME_INDEX)].Text))
                        {
                            names.Add(item.Cells[table.GetInternalIndex(TABLE_NAME_INDEX)].Text);
                        }
                    }


                    // The click is applied before DoDragDrop because DoDragDrop does not return
                    // until the drag operation ends.
                    this.ClickOnCell(row, col);

                    // The drag payload is a string array of shown names, so drop targets must
                    // accept that format.
                    table.DoDragDrop(names.ToArray(), DragDropEffects.All);
                }
                else if (button == MouseButtons.Right)
                {
                    VariableData varData = varManager.GetVarData(table.TableModel.Rows[row].Cells[table.GetInternalIndex(TABLE_NAME_INDEX)].Text);

                    // Besides building the menu, InitMenu makes sure the pressed row is selected
                    // and fills selectedVarNames, which the menu handlers read later.
                    ContextMenuStrip contextMenuStrip = InitMenu(row);
                    // Shown at the press point, converted to screen coordinates.
                    contextMenuStrip.Show(this.PointToScreen(location));
                }
            }
        }

        /// <summary>
        /// Handles a click on one of the six option columns by writing the new option to the
        /// current setup and then repainting the rows of the variable and its siblings. The four
        /// visibility columns set their option outright. Upload and First Startup switch between
        /// their two values, and any other current value falls back to OnlyDownloadable or
        /// PreFirstStartup. A click in any other column reaches only the base handling.
        /// </summary>
        protected override void ClickOnCell(int row, int col)
        {
            base.ClickOnCell(row, col);
            string name = tableModel.Rows[row].Cells[table.GetInternalIndex(TABLE_NAME_INDEX)].Text;

            // col is compared with the TABLE_* positions directly, not through GetInternalIndex.
            switch (col)
            {
                case TABLE_VIS_MASK_INDEX:
                    {
                        VariableData varData = varManager.GetVarData(name);

                        UpdateVisibilityOnData(varData, VariableData.VisibilityOption.AlwaysVisible);
                        UpdateVisibilityOnGrid(varData);

                    } break;
                case TABLE_VIS_F_INDEX:
                    {
                        VariableData varData = varManager.GetVarData(name);

                        UpdateVisibilityOnData(varData, VariableData.VisibilityOption.Frequent);
                        UpdateVisibilityOnGrid(varData);
                    } break;
                case TABLE_VIS_C_INDEX:
                    {
                        VariableData varData = varManager.GetVarData(name);

                        UpdateVisibilityOnData(varData, VariableData.VisibilityOption.AlwaysVisibleUnlessPassword);
                        UpdateVisibilityOnGrid(varData);
                    } break;
                case TABLE_VIS_A_INDEX:
                    {
                        VariableData varData = varManager.GetVarData(name);

                        UpdateVisibilityOnData(varData, VariableData.VisibilityOption.AlwaysInvisible);
                        UpdateVisibilityOnGrid(varData);
                    } break;
                case TABLE_UPLOAD_INDEX:
                    {
                        VariableData varData = varManager.GetVarData(name);

                        VariableData.UploadabilityOption uploadability;
                        // The current state is read from VariableData.WriteUploadability, which
                        // FillTableReal copied from the setup: Uploadable becomes OnlyDownloadable
                        // and OnlyDownloadable becomes Uploadable.
                        switch (varData.WriteUploadability)
                        {
                            case VariableData.UploadabilityOption.OnlyDownloadable:
                                uploadability = VariableData.UploadabilityOption.Uploadable;
                                break;
                            case VariableData.UploadabilityOption.Uploadable:
                                uploadability = VariableData.UploadabilityOption.OnlyDownloadable;
                                break;
                            default:
                                uploadability = VariableData.UploadabilityOption.OnlyDownloadable;
                                break;
                        }

                        UpdateUploadabilityOnData(varData, uploadability);
                        UpdateUploadabilityOnGrid(varData);
                    } break;
                case TABLE_FIRSTSTARTUP_INDEX:
                    {
                        VariableData varData = varManager.GetVarData(name);

                        VariableData.FirstStartupOption firstStartup;
                        // Works the same as the upload toggle: PreFirstStartup and
                        // PostFirstStartup swap, read from WriteFirstStartup.
                        switch (varData.WriteFirstStartup)
                        {
                            case VariableData.FirstStartupOption.PreFirstStartup:
                                firstStartup = VariableData.FirstStartupOption.PostFirstStartup;
                                break;
                            case VariableData.FirstStartupOption.PostFirstStartup:
                                firstStartup = VariableData.FirstStartupOption.PreFirstStartup;
                                break;
                            default:
                                firstStartup = VariableData.FirstStartupOption.PreFirstStartup;
                                break;
                        }

                        UpdateFirstStartupOnData(varData, firstStartup);
                        UpdateFirstStartupOnGrid(varData);
                    } break;
            }
        }

        /// <summary>
        /// Builds a new menu on every right press. Copy to and Move to each list every setup except
        /// the current one and the defaults setup, plus a text box for a new setup name. Remove
        /// from names the current setup. Move to, its text box and Remove from are active only when
        /// the current setup is not the defaults setup.
        /// </summary>
        private ContextMenuStrip InitMenu(int row)
        {
            Util.LogIt(Util.LogLevel.Trace, "VarListSetupControl.InitMenu Row:{0}", row);
            // True for any setup except the defaults one; it gates Move and Remove.
            bool explicitSetup = CurrentSetup != ((MPXProPlugin)plugin).SETUP_NAME_DEFAULTS;

            ContextMenuStrip contextMenuStrip = new ContextMenuStrip();

            ToolStripMenuItem menuCopyTo = new ToolStripMenuItem(T.Get("%SETUPS.COPYTO%", "Copy to"));
            ToolStripMenuItem menuMoveTo = new ToolStripMenuItem(T.Get("%SETUPS.MOVETO%", "Move to"));
            menuMoveTo.Enabled = explicitSetup;
            menuCopyTo.Enabled = true;


            // The box is prefilled with hint text. TextBox_Click selects all of it so typing
            // replaces it, and Enter commits in newCopy_KeyDown.
            ToolStripTextBox toolStripCopyTextBox = new ToolStripTextBox(T.Get("%SETUPS.NEWSETUP%", "New setup"));
            toolStripCopyTextBox.Text = T.Get("%SETUPS.NEWSETUPNAME%", "New setup name");
            toolStripCopyTextBox.TextBox.BorderStyle = BorderStyle.FixedSingle;
            toolStripCopyTextBox.KeyDown += new KeyEventHandler(newCopy_KeyDown);
            toolStripCopyTextBox.TextBox.Click += new EventHandler(TextBox_Click);
            menuCopyTo.DropDownItems.Add(toolStripCopyTextBox);

            // For the defaults setup, Move to gets no text box, but the setup items below are
            // still added to it while it stays disabled.
            if (explicitSetup)
            {
                ToolStripTextBox toolStripMoveTextBox = new ToolStripTextBox(T.Get("%SETUPS.SETUP%", "New setup"));
                toolStripMoveTextBox.KeyDown += new KeyEventHandler(newMove_KeyDown);
                toolStripMoveTextBox.Text = T.Get("%SETUPS.NEWSETUPNAME%", "New setup name");
                toolStripMoveTextBox.TextBox.BorderStyle = BorderStyle.FixedSingle;
                toolStripMoveTextBox.TextBox.Click += new EventHandler(TextBox_Click);
                menuMoveTo.DropDownItems.Add(toolStripMoveTextBox);
            }            

            Dictionary<string, Setup> setups = Config.ConfigStore.Setups;
            foreach (Setup setup in setups.Values)
            {
                // Each eligible setup gets two items whose Text is the setup name; itemCopy_Click
                // and itemMove_Click read the target name back from that Text.
                if (setup.Name != currentSetup && setup.Name != ((MPXProPlugin)plugin).SETUP_NAME_DEFAULTS)
                {
                    ToolStripMenuItem menuItemCopy = new ToolStripMenuItem(setup.Name);
                    menuItemCopy.Click += new EventHandler(itemCopy_Click);
                    menuCopyTo.DropDownItems.Add(menuItemCopy);

                    ToolStripMenuItem menuItemMove = new ToolStripMenuItem(setup.Name);
                    menuItemMove.Click += new EventHandler(itemMove_Click);
                    menuMoveTo.DropDownItems.Add(menuItemMove);
                }
            }

            contextMenuStrip.Items.Add(menuCopyTo);
            contextMenuStrip.Items.Add(menuMoveTo);

            if (!tableModel.Selections.IsRowSelected(row))
            {
                tableModel.Selections.Clear();
                tableModel.Selections.AddCells(row, 0, row, table.ColumnCount - 1);
            }
            // Rebuilt on every right press, so the menu handlers act on the selection as it was
            // when the menu opened, by the names shown in the name column.
            selectedVarNames = new List<string>();
            foreach (Row item in table.TableModel.Selections.SelectedItems)
            {
                selectedVarNames.Add(item.Cells[table.GetInternalIndex(TABLE_NAME_INDEX)].Text);
            }

            ToolStripMenuItem menuRemove = new ToolStripMenuItem(T.Get("%SETUPS.REMOVEFROM%", "Remove from") + " " + currentSetup);
            menuRemove.Click += new EventHandler(remove_Click);
            menuRemove.Enabled = explicitSetup;
            contextMenuStrip.Items.Add(menuRemove);

            return contextMenuStrip;
        }

        /// <summary>
        /// On Enter with a non-empty name, moves every captured variable from the current setup
        /// into the named setup, creating that setup if needed. Each moved variable's written value
        /// is reset to its Default and its status to Normal. Then limits are recomputed, the grid
        /// is refilled and listeners are asked to refresh the setup list. No confirmation is asked
        /// here, unlike in itemMove_Click.
        /// </summary>
        private void newMove_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                Util.LogIt(Util.LogLevel.Trace, "VarListSetupControl.newMove_KeyDown");
                ToolStripTextBox textBox = (ToolStripTextBox)sender;
                if (textBox.Text != "")
                {
                    // An existing setup with that name is reused, so typing an existing name moves
                    // into it instead of Dictionary.Add throwing on a duplicate key.
                    if (!Config.ConfigStore.Setups.ContainsKey(textBox.Text))
                    {
                        Config.ConfigStore.Setups.Add(textBox.Text, new Setup(textBox.Text));
                    }

                    string oldSetupStr = currentSetup;
                    string newSetupStr = textBox.Text;
                    Setup oldSetup  = Config.ConfigStore.Setups[oldSetupStr];
                    Setup newSetup = Config.ConfigStore.Setups[newSetupStr];
                    foreach (string varName in selectedVarNames)
                    {
                        Setup.MoveVar(varName, oldSetup, newSetup);
                        VariableData vd = plugin.VarManager.GetVarData(varName);
                        // The variable has left the shown setup, so its write state is reset
                        // before limits are recomputed and the grid is refilled.
                        vd.WriteValue = (int)vd.Default;
                        vd.WriteStatus = VariableData.WriteStatusOption.Normal;
                    }

                    textBox.PerformClick();
                    plugin.VarManager.UpdateMinMax();
                    FillTable();

                    OnNeedRefreshSetupList();
                }
            }
        }

        /// <summary>
        /// The handler is attached to the inner TextBox's Click, which is why sender is cast to
        /// TextBox; selecting all lets the first keystroke replace the hint.
        /// </summary>
        private void TextBox_Click(object sender, EventArgs e)
        {
            Util.LogIt(Util.LogLevel.Trace, "VarListConfCategoryControl.TextBox_Click");
            ((TextBox)sender).SelectAll();
        }

        /// <summary>
        /// Follows the same path as newMove_KeyDown but copies. The variables stay in the current
        /// setup, their written values and status are left as they are, and UpdateMinMax is not
        /// called before the refill.
        /// </summary>
        private void newCopy_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                Util.LogIt(Util.LogLevel.Trace, "VarListSetupControl.newCopy_KeyDown");
                ToolStripTextBox textBox = (ToolStripTextBox)sender;
                if (textBox.Text != "")
                {
                    if (!Config.ConfigStore.Setups.ContainsKey(textBox.Text))
                    {
                        Config.ConfigStore.Setups.Add(textBox.Text, new Setup(textBox.Text));
                    }

                    string oldSetupStr = currentSetup;
                    string newSetupStr = textBox.Text;
                    Setup oldSetup = Config.ConfigStore.Setups[oldSetupStr];
                    Setup newSetup = Config.ConfigStore.Setups[newSetupStr];
                    foreach (string varName in selectedVarNames)
                    {
                        Setup.CopyVar(varName, oldSetup, newSetup);
                    }

                    textBox.PerformClick();
                    FillTable();
                    OnNeedRefreshSetupList();
                }
            }
        }

        /// <summary>
        /// Returns at once for the defaults setup, just as its menu item is disabled there.
        /// Otherwise removes each captured name from the current setup, resets its written value to
        /// Default with Normal status, recomputes limits and refills the grid.
        /// </summary>
        private void remove_Click(object sender, EventArgs e)
        {
            Util.LogIt(Util.LogLevel.Trace, "VarListSetupControl.remove_Click");

            if (CurrentSetup == ((MPXProPlugin)plugin).SETUP_NAME_DEFAULTS)
            {
                return;
            }

            foreach (string varName in selectedVarNames)
            {
                Config.ConfigStore.Setups[currentSetup].RemoveVariable(varName);
                VariableData vd = plugin.VarManager.GetVarData(varName);
                vd.WriteValue = (int)vd.Default;
                vd.WriteStatus = VariableData.WriteStatusOption.Normal;
            }
            plugin.VarManager.UpdateMinMax();
            FillTable();
        }

        /// <summary>
        /// Copies the captured variables into the setup named by the clicked item, but only after
        /// the user answers Yes in the list dialog. The grid is not refilled and
        /// OnNeedRefreshSetupList is not raised here.
        /// </summary>
        private void itemCopy_Click(object sender, EventArgs e)
        {
            Util.LogIt(Util.LogLevel.Trace, "VarListSetupControl.itemCopy_Click");

            string oldSetupStr = currentSetup;
            string newSetupStr = ((ToolStripMenuItem)sender).Text;
            DialogResult result = Util.MessageBoxList(T.Get("%CATEGORY.COPYVAR%", "Copy Variables"), T.Get("%CATEGORY.VARCOPIED%", "The following variables will be copied from {0} to {1}:", oldSetupStr, newSetupStr), T.Get("%CATEGORY.CONTINUE%", "Continue?"), selectedVarNames.ToArray());
            if (result == DialogResult.Yes)
            {
                Setup oldSetup = Config.ConfigStore.Setups[oldSetupStr];
                Setup newSetup = Config.ConfigStore.Setups[newSetupStr];
                foreach (string varName in selectedVarNames)
                {
                    Setup.CopyVar(varName, oldSetup, newSetup);
                }
            }
        }

        /// <summary>
        /// Rejects the defaults setup as a target, which InitMenu never lists anyway. After a Yes
        /// answer, moves each captured variable and resets its written value and status, then
        /// recomputes limits and refills the grid.
        /// </summary>
        private void itemMove_Click(object sender, EventArgs e)
        {
            Util.LogIt(Util.LogLevel.Trace, "VarListSetupControl.itemMove_Click");

            string oldSetupStr = currentSetup;
            string newSetupStr = ((ToolStripMenuItem)sender).Text;
            if (newSetupStr == ((MPXProPlugin)plugin).SETUP_NAME_DEFAULTS)
            {
                return;
            }
            DialogResult result = Util.MessageBoxList(T.Get("%CATEGORY.MOVEVARS%", "Move Variables"), T.Get("%CATEGORY.VARMOVED%", "The variable will be moved from {0} to {1}:", oldSetupStr, newSetupStr), T.Get("%CATEGORY.CONTINUE%", "Continue?"), selectedVarNames.ToArray());
            if (result == DialogResult.Yes)
            {
                Setup oldSetup = Config.ConfigStore.Setups[oldSetupStr];
                Setup newSetup = Config.ConfigStore.Setups[newSetupStr];
                foreach (string varName in selectedVarNames)
                {
                    Setup.MoveVar(varName, oldSetup, newSetup);
                    VariableData vd = plugin.VarManager.GetVarData(varName);
                    vd.WriteValue = (int)vd.Default;
                    vd.WriteStatus = VariableData.WriteStatusOption.Normal;
                }
                plugin.VarManager.UpdateMinMax();
                FillTable();
            }
        }

        /// <summary>
        /// Acts only on the Value column. UpdateVar checks the typed text and stores it in the
        /// setup. On success, the VariableData takes the value with JustWritten status, limits are
        /// recomputed and every variable now outside its range is fixed through a dialog. On
        /// failure, a warning is shown and e.Cancel is set before the base handler runs.
        /// </summary>
        protected override void EditingStopped(object sender, CellEditEventArgs e)
        {
            if (e.Column == table.GetInternalIndex(TABLE_VALUE_INDEX))
            {
                string varName = table.TableModel.Rows[e.Row].Cells[table.GetInternalIndex(TABLE_NAME_INDEX)].Text;
                VariableData varData = varManager.GetVarData(varName);
                string value = ((TextCellEditor)e.Editor).TextBox.Text;

                int WrittenValue = 0;
                string error = UpdateVar(varData, value, ref WrittenValue);

                if (error == "")
                {
                    varData.WriteValue = WrittenValue;
                    varData.WriteStatus = VariableData.WriteStatusOption.JustWritten;

                    varManager.UpdateMinMax();

                    List<string> changedMinMaxVars;
                    // Repeats because fixing one variable can change what CheckMinMax(null)
                    // reports next. It ends only when the list comes back empty; for example, A is
                    // fixed in the first pass, B in the second, and a third, empty pass ends the
                    // loop.
                    do
                    {
                        changedMinMaxVars = plugin.VarManager.CheckMinMax(null);
                        foreach (string var in changedMinMaxVars)
                        {
                            FixOutOfRange(var);
                        }
                    } while (changedMinMaxVars.Count > 0);


                    // A full refill is used when Force is set or when another variable takes its
                    // Min or Max from this one, since those rows' limits may change. Otherwise
                    // only this value cell is rewritten and recoloured.
                    if (varData.Force || IsMaxMinForOtherVar(varData.Name))
                    {
                        FillTable();
                    }
                    else
                    {
                        Cell cell = this.table.TableModel.Rows[e.Row].Cells[table.GetInternalIndex(TABLE_VALUE_INDEX)];
                        cell.Text = varManager.VarToShow(varData, false, WrittenValue);
                        cell.ForeColor = varData.GetWriteCellColor();
                    }
                }
                else
                {
                    MessageBox.Show(this, error, T.Get("%SETUPS.VALUENOTVALID%", "Value Not valid"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    e.Cancel = true;
                }
            }

            base.EditingStopped(sender, e);
        }

        /// <summary>
        /// Scans every managed variable and returns true at the first one whose MinRifName or
        /// MaxRifName equals varName; a variable that names itself also counts.
        /// </summary>
        private bool IsMaxMinForOtherVar(string varName)
        {
            foreach (VariableData varData in varManager.GetVariables().Values)
            {
                if (varData.MinRifName == varName || varData.MaxRifName == varName)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Opens a modal VarEditMinMax dialog for the named variable with UpdateVarAfterEdit set.
        /// Afterwards it refills the whole grid for a Force variable. Otherwise it rewrites the
        /// value cell of every row whose name cell text equals varName, using the variable's
        /// WriteValue.
        /// </summary>
        private void FixOutOfRange(string varName)
        {
            VariableData varData = plugin.VarManager.GetVarData(varName);
            VarEditMinMax dlg = new VarEditMinMax();
            dlg.Variable = varData;
            dlg.VarManager = this.varManager;
            dlg.UpdateVarAfterEdit = true;
            DialogResult result = dlg.ShowDialog();
            if (varData.Force)
            {
                FillTable();
            }
            else
            {
                foreach (Row row in tableModel.Rows)
                {
                    Cell cell = row.Cells[table.GetInternalIndex(TABLE_NAME_INDEX)];
                    if (cell.Text == varName)
                    {
                        row.Cells[table.GetInternalIndex(TABLE_VALUE_INDEX)].Text = varManager.VarToShow(varData, false, varData.WriteValue);
                    }
                }
            }
        }

        /// <summary>
        /// Checks the typed text by variable type and, when valid, stores the converted value in
        /// the setup's VarArray.Variable. Returns an empty string on success or a message
        /// otherwise. WrittenValue always receives the setup's WValue, which is still the old value
        /// after a failed check. For example, an Integer with Max 100 whose text converts to 150 is
        /// rejected with the "between" message.
        /// </summary>
        private string UpdateVar(VariableData var, string value, ref int WrittenValue)
        {
            VarArray.Variable vardata = Config.ConfigStore.Setups[currentSetup].GetVardata(var.Name);
            string error = "";
            switch (var.Type)
            {
                case VariableData.VarType.Analog:
                    double x;
                    // TryParse only gates the input; the stored number comes from VarFromEdit on
                    // the original text, and the range check uses that converted number.
                    if (double.TryParse(value, out x))
                    {
                        int val = varManager.VarFromEdit(var, value);
                        if (val <= var.Max && val >= var.Min)
                        {
                            vardata.WValue = val;
                        }
                        else
                        {
                            error = string.Format(T.Get("%SETUPS.VALUEBETWEEN%", "Value must be between {0} and {1}"), varManager.VarToShow(var, false, (int)var.Min), varManager.VarToShow(var, false, (int)var.Max));
                        }
                    }
                    else
                    {
                        error = T.Get("%SETUPS.ANALOGVALUENOTVALID%", "Not a valid analog value");
                    }
                    break;

                case VariableData.VarType.Digital:
                    // Only the exact strings "0" and "1" are accepted; " 1" or "true" are
                    // rejected.
                    if (value == "0" || value == "1")
                    {
                        vardata.WValue = varManager.VarFromEdit(var, value);
                    }
                    else
                    {
                        error = T.Get("%SETUPS.DIGITALVALUENOTVALID%", "Digital values admitted are only 0 and 1");
                    }
                    break;

                case VariableData.VarType.Integer:
                    int y;
                    if (int.TryParse(value, out y))
                    {
                        int val = varManager.VarFromEdit(var, value);
                        if (val <= var.Max && val >= var.Min)
                        {
                            vardata.WValue = val;
                        }
                        else
                        {
                            error = string.Format(T.Get("%SETUPS.VALUEBETWEEN%", "Value must be between {0} and {1}"), varManager.VarToShow(var, false, (int)var.Min), varManager.VarToShow(var, false, (int)var.Max));
                        }
                    }
                    else
                    {
                        error = T.Get("%SETUPS.INTEGERVALUENOTVALID%", "Not a valid integer value");
                    }
                    break;


                case VariableData.VarType.Group:
                    //do nothing: this kind of var can't be changed or uploaded 
                    break;
            }
            // Runs on every path, so a group variable or a failed edit returns the setup's current
            // value unchanged.
            WrittenValue = vardata.WValue;
            return error;
        }

        /// <summary>
        /// Sets the option on the variable itself and, when it has a Father, on every name
        /// GetChilds returns for that Father, so siblings share one visibility setting.
        /// </summary>
        private void UpdateVisibilityOnData(VariableData var, VariableData.VisibilityOption visibility)
        {
            Setup setup = Config.ConfigStore.Setups[currentSetup];
            setup.SetVisibility(visibility, var.Name);
            if (var != null && var.Father != "")
            {
                setup.SetVisibility(visibility, ((VarManager)varManager).GetChilds(var.Father));
            }
        }

        /// <summary>
        /// Works the same way for uploadability: the variable first, then the names GetChilds
        /// returns for its Father.
        /// </summary>
        private void UpdateUploadabilityOnData(VariableData var, VariableData.UploadabilityOption uploadability)
        {
            Setup setup = Config.ConfigStore.Setups[currentSetup];
            setup.SetUploadability(uploadability, var.Name);
            if (var != null && var.Father != "")
            {
                setup.SetUploadability(uploadability, ((VarManager)varManager).GetChilds(var.Father));
            }
        }

        /// <summary>
        /// Works the same way for the first-startup option.
        /// </summary>
        private void UpdateFirstStartupOnData(VariableData var, VariableData.FirstStartupOption firstStartup)
        {
            Setup setup = Config.ConfigStore.Setups[currentSetup];
            setup.SetFirstStartup(firstStartup, var.Name);
            if (var != null && var.Father != "")
            {
                setup.SetFirstStartup(firstStartup, ((VarManager)varManager).GetChilds(var.Father));
            }
        }

        /// <summary>
        /// Repaints the four visibility ticks on the rows of the variable and of every name
        /// GetChilds returns for its Father, reading each option back from the setup rather than
        /// from VariableData. Row names are compared after removing the "Father." prefix; for
        /// Father "A", the shown "A.B" becomes "B".
        /// </summary>
        private void UpdateVisibilityOnGrid(VariableData var)
        {
            Image ticobase = plugin.Images[ImageStore.ImageListEnum.ticOrange];
            Image ticodisable = plugin.Images[ImageStore.ImageListEnum.ticOrangeGrey];
            List<string> child = ((VarManager)varManager).GetChilds(var.Father);

            foreach (Row row in tableModel.Rows)
            {
                string name = row.Cells[table.GetInternalIndex(TABLE_NAME_INDEX)].Text;
                name = name.Replace(var.Father + ".", "");
                if (var.Name == name || child.Contains(name))
                {
                    // GetVardata reads the option from the current setup, so the ticks follow what
                    // Update*OnData just stored. A value other than these four leaves the row's
                    // ticks unchanged.
                    switch (Config.ConfigStore.Setups[currentSetup].GetVardata(name).WVisibility)
                    {
                        case VariableData.VisibilityOption.Frequent:
                            row.Cells[table.GetInternalIndex(TABLE_VIS_A_INDEX)].Image = ticodisable;
                            row.Cells[table.GetInternalIndex(TABLE_VIS_F_INDEX)].Image = ticobase;
                            row.Cells[table.GetInternalIndex(TABLE_VIS_C_INDEX)].Image = ticodisable;
                            row.Cells[table.GetInternalIndex(TABLE_VIS_MASK_INDEX)].Image = ticodisable;
                            break;
                        case VariableData.VisibilityOption.AlwaysVisibleUnlessPassword:
                            row.Cells[table.GetInternalIndex(TABLE_VIS_A_INDEX)].Image = ticodisable;
                            row.Cells[table.GetInternalIndex(TABLE_VIS_F_INDEX)].Image = ticodisable;
                            row.Cells[table.GetInternalIndex(TABLE_VIS_C_INDEX)].Image = ticobase;
                            row.Cells[table.GetInternalIndex(TABLE_VIS_MASK_INDEX)].Image = ticodisable;
                            break;
                        case VariableData.VisibilityOption.AlwaysVisible:
                            row.Cells[table.GetInternalIndex(TABLE_VIS_A_INDEX)].Image = ticodisable;
                            row.Cells[table.GetInternalIndex(TABLE_VIS_F_INDEX)].Image = ticodisable;
                            row.Cells[table.GetInternalIndex(TABLE_VIS_C_INDEX)].Image = ticodisable;
                            row.Cells[table.GetInternalIndex(TABLE_VIS_MASK_INDEX)].Image = ticobase;
                            break;
                        case VariableData.VisibilityOption.AlwaysInvisible:
                            row.Cells[table.GetInternalIndex(TABLE_VIS_A_INDEX)].Image = ticobase;
                            row.Cells[table.GetInternalIndex(TABLE_VIS_F_INDEX)].Image = ticodisable;
                            row.Cells[table.GetInternalIndex(TABLE_VIS_C_INDEX)].Image = ticodisable;
                            row.Cells[table.GetInternalIndex(TABLE_VIS_MASK_INDEX)].Image = ticodisable;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same row matching as UpdateVisibilityOnGrid but repaints only the Upload tick,
        /// from the setup's WUploadability.
        /// </summary>
        private void UpdateUploadabilityOnGrid(VariableData var)
        {
            Image ticobase = plugin.Images[ImageStore.ImageListEnum.ticOrange];
            Image ticodisable = plugin.Images[ImageStore.ImageListEnum.ticOrangeGrey];
            List<string> child = ((VarManager)varManager).GetChilds(var.Father);

            foreach (Row row in tableModel.Rows)
            {
                string name = row.Cells[table.GetInternalIndex(TABLE_NAME_INDEX)].Text;
                name = name.Replace(var.Father + ".", "");
                if (var.Name == name || child.Contains(name))
                {
                    switch (Config.ConfigStore.Setups[currentSetup].GetVardata(name).WUploadability)
                    {
                        case VariableData.UploadabilityOption.OnlyDownloadable:
                            row.Cells[table.GetInternalIndex(TABLE_UPLOAD_INDEX)].Image = ticodisable;
                            break;
                        case VariableData.UploadabilityOption.Uploadable:
                            row.Cells[table.GetInternalIndex(TABLE_UPLOAD_INDEX)].Image = ticobase;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same row matching but repaints only the First Startup tick, from the setup's
        /// WFirstStartup.
        /// </summary>
        private void UpdateFirstStartupOnGrid(VariableData var)
        {
            Image ticobase = plugin.Images[ImageStore.ImageListEnum.ticOrange];
            Image ticodisable = plugin.Images[ImageStore.ImageListEnum.ticOrangeGrey];
            List<string> child = ((VarManager)varManager).GetChilds(var.Father);

            foreach (Row row in tableModel.Rows)
            {
                string name = row.Cells[table.GetInternalIndex(TABLE_NAME_INDEX)].Text;
                name = name.Replace(var.Father + ".", "");
                if (var.Name == name || child.Contains(name))
                {
                    switch (Config.ConfigStore.Setups[currentSetup].GetVardata(name).WFirstStartup)
                    {
                        case VariableData.FirstStartupOption.PreFirstStartup:
                            row.Cells[table.GetInternalIndex(TABLE_FIRSTSTARTUP_INDEX)].Image = ticodisable;
                            break;
                        case VariableData.FirstStartupOption.PostFirstStartup:
                            row.Cells[table.GetInternalIndex(TABLE_FIRSTSTARTUP_INDEX)].Image = ticobase;
                            break;
                    }
                }
            }
        }
    }
}
