using System;
using System.Collections.Generic;
using System.Collections;
using System.Threading;
using System.Windows.Forms;
using GUIEngine.WorkBench.ControlContainer.ListTable.Models;
using GUIEngine.WorkBench.ControlContainer.ListTable.Renderers;
using GUIEngine.WorkBench.ControlContainer.ListTable.Editors;
using GUIEngine.WorkBench.ControlContainer.ListTable.Events;

using ObjectStore.ui;

using CommissioningCommon;
using static CommissioningCommon.ImageStore;
using CommissioningIR33.Common;
using static CommissioningIR33.Config;
using Relay = CommissioningEvdEvo.Common.Relay;

using System.Drawing;

namespace CommissioningIR33.Commissioning
{
    /// <summary>
    /// List control showing the variables of a bank for commissioning.
    /// </summary>
    public class VarListCommissioningControl : VarListControl
    {
        /// <summary>
        /// A delegate type called when the selected variable in the list is changed
        /// </summary>
        public delegate void OnSelectedVariableDelegate(VariableData var);
        #region Column indexes
        private const int TABLE_NAME_INDEX = 0;
        private const int TABLE_DESCRIPTION_INDEX = 1;
        private const int TABLE_MIN_INDEX = 2;
        private const int TABLE_MAX_INDEX = 3;
        private const int TABLE_READ_INDEX = 4;
        private const int TABLE_READ_VIS_INDEX = 5;
        private const int TABLE_WRITTEN_INDEX = 6;
        private const int TABLE_WRITTEN_VIS_MASK_INDEX = 7;
        private const int TABLE_WRITTEN_VIS_C_INDEX = 8;
        private const int TABLE_WRITTEN_VIS_F_INDEX = 9;
        #endregion
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// OnSelectedVariable event
        /// </summary>
        public event OnSelectedVariableDelegate OnSelectedVariable;

        /// <summary>
        /// The steps of a fill that FillTableReal hands to the control's thread.
        /// </summary>
        private enum Actions
        {
            SetTableStart,
            SetTableLine,
            SetTableEnd
        }

        private delegate void PerformActionDelegate(Actions action, int index, int total, Row row);

        /// <summary>
        /// On the control's thread: a fill starts on an empty grid, and each row it builds is added.
        /// </summary>
        private void PerformAction(Actions action, int index, int total, Row row)
        {
            switch (action)
            {
                case Actions.SetTableStart:
                    tableModel.Rows.Clear();
                    break;
                case Actions.SetTableLine:
                    tableModel.Rows.Add(row);
                    break;
                case Actions.SetTableEnd:
                    break;
            }
        }
        private int bank;
        /// <summary>
        /// Get/Set the bank number
        /// </summary>
        public int BankNr
        {
            get 
            {
                return bank;
            }
            set 
            { 
                bank = value;
            }
        }
        private CommissioningCommon.Progress progressBar;
        private List<string> workingItemsList;
        private List<string> selectedVarNames = new List<string>();
        private volatile bool bStopRead;
        private volatile bool bStopWrite;
        private volatile bool bReadDone = true;
        private volatile bool bWriteDone = true;
        private bool bWantReadAfter;
        private volatile int iProgressValue;
        private bool bLastRet;

        public VarListCommissioningControl() : base()
        {
            InitializeComponent();
        }
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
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
        /// <summary>
        /// Overridden version of the mouse click handler
        /// </summary>
        /// <param name="row">The index of the single clicked row</param>
        /// <param name="col">The index of the single clicked column on row</param>
        protected override void ClickOnCell(int row, int col)
        {            
            Util.LogIt(Util.LogLevel.DEBUG, "VarListCommissioningControl.ClickOnCell");            
            base.ClickOnCell(row, col);
            // Rows show "Father.Name" for child variables, and this full text is what is looked
            // up.
            string varName = tableModel.Rows[row].Cells[table.GetInternalIndex(TABLE_NAME_INDEX)].Text;
            VariableData var = varManager.GetVarData(tableModel.Rows[row].Cells[table.GetInternalIndex(TABLE_NAME_INDEX)].Text);
            switch (col)
            {
                case TABLE_WRITTEN_VIS_MASK_INDEX:
                    varManager.SetWriteVisibility(varName, VariableData.VisibilityOption.Mask);
                    UpdateVisibilityOnGrid(var);
                    break;
                case TABLE_WRITTEN_VIS_C_INDEX:
                    varManager.SetWriteVisibility(varName, VariableData.VisibilityOption.C);
                    UpdateVisibilityOnGrid(var);
                    break;
                case TABLE_WRITTEN_VIS_F_INDEX:
                    varManager.SetWriteVisibility(varName, VariableData.VisibilityOption.F);
                    UpdateVisibilityOnGrid(var);
                    break;
                case TABLE_READ_INDEX:
                    break;
                case TABLE_READ_VIS_INDEX:
                    break;
                case TABLE_WRITTEN_INDEX:
                    break;
            }
            // Raised for every click; with no subscriber this throws, since the event is not
            // checked for null.
            OnSelectedVariable(var);
        }
        private void UpdateVisibilityOnGrid(VariableData var)
        {
            Image iC = plugin.Images[ImageListEnum.greenTick];
            Image iF = plugin.Images[ImageListEnum.redX];
            List<string> subvars = ((VarManager)varManager).GetChilds(var.Father);
            string vName;
            foreach (Row r in tableModel.Rows)
            {
                vName = r.Cells[table.GetInternalIndex(TABLE_NAME_INDEX)].Text;
                // Row names are shown as "Father.Name"; the prefix is stripped so they match plain
                // variable names.
                vName = vName.Replace(var.Father + ".", "");
                
                // Choosing a visibility for one variable affects its whole family, so the tick and
                // cross images are redrawn on every row with the same Father.
                if (var.Name == vName || subvars.Contains(vName)) //se è lui o se appartiene alla stessa famiglia
                {
                    switch(varManager.GetVarData(vName).WriteVisibility)
                    {
                        case VariableData.VisibilityOption.C:
                            r.Cells[table.GetInternalIndex(TABLE_WRITTEN_VIS_C_INDEX)].Image = iC;
                            r.Cells[table.GetInternalIndex(TABLE_WRITTEN_VIS_F_INDEX)].Image = iF;
                            r.Cells[table.GetInternalIndex(TABLE_WRITTEN_VIS_MASK_INDEX)].Image = iF;
                            break;
                        case VariableData.VisibilityOption.F:
                            r.Cells[table.GetInternalIndex(TABLE_WRITTEN_VIS_C_INDEX)].Image = iF;
                            r.Cells[table.GetInternalIndex(TABLE_WRITTEN_VIS_F_INDEX)].Image = iC;
                            r.Cells[table.GetInternalIndex(TABLE_WRITTEN_VIS_MASK_INDEX)].Image = iF;
                            break;
                        case VariableData.VisibilityOption.Mask:
                            r.Cells[table.GetInternalIndex(TABLE_WRITTEN_VIS_C_INDEX)].Image = iF;
                            r.Cells[table.GetInternalIndex(TABLE_WRITTEN_VIS_F_INDEX)].Image = iF;
                            r.Cells[table.GetInternalIndex(TABLE_WRITTEN_VIS_MASK_INDEX)].Image = iC;
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Overridden version of the table init method.
        /// Sets up the visible columns of the table.
        /// </summary>
        protected override void InitTable()
        {
            Util.LogIt(Util.LogLevel.DEBUG, "VarListCommissioningControl.InitTable");
            base.InitTable();
            
            table.EnableToolTips = true;
            table.HeaderRenderer = new GradientHeaderRenderer();
            table.HeaderRenderer.Alignment = GUIEngine.WorkBench.ControlContainer.ListTable.Models.ColumnAlignment.Center;
            table.RowHotTracking = true;
            table.MultiSelect = true;

            Column imgCol = null;

            //0
            imgCol = new ImageColumn(T.Get("%SETUP.LIST_NAME%", "Name"));
            imgCol.Editable = false;
            columnModel.Columns.Add(imgCol);

            //1
            Column cDescription = new TextColumn(T.Get("%SETUP.DESCRIPTION%", "Description"));
            cDescription.Editable = true;
            columnModel.Columns.Add(cDescription);

            //2
            Column cMin = new TextColumn(T.Get("%SETUP.LIST_MIN%", "Min"));
            cMin.Editable = false;
            cMin.Alignment = ColumnAlignment.Center;
            columnModel.Columns.Add(cMin);

            //3
            Column cMax = new TextColumn(T.Get("%SETUP.LIST_MAX%", "Max"));
            cMax.Editable = false;
            cMax.Alignment = ColumnAlignment.Center;
            columnModel.Columns.Add(cMax);

            //4
            Column cRead = new TextColumn(T.Get("%SETUP.LIST_READ%", "Read"));
            cRead.Editable = false;
            cRead.Alignment = ColumnAlignment.Center;
            columnModel.Columns.Add(cRead);

            //5
            Column cReadVis = new TextColumn(T.Get("%SETUP.LIST_VISIBILITY%", "Vis."));
            cReadVis.Editable = false;
            cReadVis.Alignment = ColumnAlignment.Center;
            columnModel.Columns.Add(cReadVis);
            
            //6
            Column cWritten = new TextColumn(T.Get("%SETUP.LIST_WRITTEN%", "Written"));
            cWritten.Editable = true;
            cWritten.Alignment = ColumnAlignment.Center;
            columnModel.Columns.Add(cWritten);

            //7
            imgCol = new ImageColumn(T.Get("%SETUP.LIST_MASK%", "Mask"));
            imgCol.Editable = false;
            imgCol.Alignment = ColumnAlignment.Center;
            columnModel.Columns.Add(imgCol);

            //8
            imgCol = new ImageColumn(T.Get("%SETUP.LIST_C%", "C"));
            imgCol.Editable = false;
            imgCol.Alignment = ColumnAlignment.Center;
            columnModel.Columns.Add(imgCol);

            //9
            imgCol = new ImageColumn(T.Get("%SETUP.LIST_F%", "F"));
            imgCol.Editable = false;
            imgCol.Alignment = ColumnAlignment.Center;
            columnModel.Columns.Add(imgCol);

            // One width and one fixed flag for each of the ten columns, in the order they are
            // added above.
            colsWidth = new int[] { 10, 20, 40, 40, 6, 70, 6, 70, 70, 70 };
            colsFixed = new bool[] { false, false, true, true, false, true, false, true, true, true };
        }

        /// <summary>
        /// Overridden version of the table fill method.
        /// Sets the relevant columns on the data rows of the table.
        /// </summary>
        protected override void FillTableReal()
        {
            Util.LogIt(Util.LogLevel.DEBUG, "VarListCommissioningControl.FillTableReal");
            base.FillTableReal();
            
            DateTime start = DateTime.Now;
            ICollection<string> items = varManager.GetFiltered();
            int count = items.Count;

            
            
            // Before the handle exists Invoke cannot be used, so the main-thread invoker is used
            // instead.
            if (IsHandleCreated)
            	Invoke(new PerformActionDelegate(PerformAction), Actions.SetTableStart, 0, count, null);
            else
            	ObjectStore.ui.Invoker.Instance.MainInvoke(new PerformActionDelegate(PerformAction), Actions.SetTableStart, 0, count, null);

            int row = 0;
            foreach (string varname in items)
            {
                VariableData var = varManager.GetVarData(varname);
                
                // Unknown names are skipped without advancing row, so row numbers stay
                // consecutive.
                if (var != null)
                {
                    Row outRow = new Row();
                    foreach (int c in table.ColumnOrder)
                    {
                        // A stop request leaves the table half filled and skips the SetTableEnd
                        // action.
                        if (bStopFill)
                            return;
                        Cell outCell = null;
                        string sShow = var.Name;

                        int address = Config.ConfigStore.GetAddress(var);
                        int visibilityAddress = Config.ConfigStore.GetVisibilityAddress(var);

                        switch (c)
                        {
                            case TABLE_NAME_INDEX:
                                    // Child variables are shown as "Father.Name"; lookups by the
                                    // Name cell depend on this format.
                                    if (var.Father != "")
                                        sShow = var.Father + "." + sShow;
                                    outCell = new Cell(sShow, GetImage(var.Type));
                                break;
                            case TABLE_DESCRIPTION_INDEX:
                                    outCell = new Cell(var.Description);
                                break;
                            case TABLE_MIN_INDEX:
                                    // Min and Max are left blank for read-only and relay
                                    // variables.
                                    if (var.RW != VariableData.ReadWriteMode.ReadOnly && var.Type != VariableData.VarType.Relay)
                                    {
                                        outCell = new Cell(varManager.VarToShow(var, false, (int)var.Min));
                                        if (var.MinRifName != "")
                                            outCell.ToolTipText = var.MinRifName;
                                    }
                                    else
                                    {
                                        outCell = new Cell();
                                    }
                                break;
                            case TABLE_MAX_INDEX:
                                    if (var.RW != VariableData.ReadWriteMode.ReadOnly && var.Type != VariableData.VarType.Relay)
                                    {
                                        outCell = new Cell(varManager.VarToShow(var, false, (int)var.Max));
                                        if (var.MaxRifName != "")
                                            outCell.ToolTipText = var.MaxRifName;
                                    }
                                    else
                                    {
                                        outCell = new Cell();
                                    }
                                break;
                            case TABLE_READ_INDEX:
                                    if (var.Type == VariableData.VarType.Relay)
                                    {
                                        Relay r = new Relay(var.ReadValue, ConfigStore.NrRelays);
                                        outCell = new Cell(r.GetShortText());
                                        outCell.ToolTipText = r.GetLongText(T.Get("%SETUP.RELAY%", "Relay"));
                                    }
                                    else if (var.RW != VariableData.ReadWriteMode.ReadOnly)
                                        outCell = new Cell(varManager.VarToShow(var, true, var.ReadValue));
                                    else
                                    {
                                        outCell = new Cell();
                                    }
                                    outCell.ForeColor = var.GetReadCellColor();                                    
                                break;
                            case TABLE_READ_VIS_INDEX:
                                    // Visibility is shown only for child variables or for
                                    // variables with a visibility address.
                                    if ((var.Father != "") || (visibilityAddress >= 0))
                                    {
                                        switch (var.ReadVisibility)
                                        {
                                            case VariableData.VisibilityOption.Mask: outCell = new Cell(T.Get("%SETUP.LIST_MASK%", "Mask"));
                                                break;
                                            case VariableData.VisibilityOption.F: outCell = new Cell(T.Get("%SETUP.LIST_F%", "F")); 
                                                break;
                                            case VariableData.VisibilityOption.C: outCell = new Cell(T.Get("%SETUP.LIST_C%", "C")); 
                                                break;
                                            default: outCell = new Cell();
                                                break;
                                        }
                                        outCell.ImageSizeMode = ImageSizeMode.AutoSize;
                                    }
                                    else
                                    {
                                        outCell = new Cell();
                                    }
                                break;
                            case TABLE_WRITTEN_INDEX:
                                    if (var.Type == VariableData.VarType.Relay)
                                    {
                                        Relay r = new Relay(var.WriteValue,ConfigStore.NrRelays);
                                        outCell = new Cell(r.GetShortText());
                                        outCell.ToolTipText = r.GetLongText(T.Get("%SETUP.RELAY%", "Relay"));
                                    }
                                    else if (var.RW != VariableData.ReadWriteMode.ReadOnly)
                                        outCell = new Cell(varManager.VarToShow(var, false, var.WriteValue));
                                    else
                                    {
                                        outCell = new Cell();
                                    }

                                    outCell.ForeColor = var.GetWriteCellColor();
                                    //quando il dato è solo-lettura o non scrivibile
                                    outCell.Enabled = ((var.Type != VariableData.VarType.Relay) && (var.RW == VariableData.ReadWriteMode.ReadWrite) && address >= 0);
                                break;
                            case TABLE_WRITTEN_VIS_MASK_INDEX:
                                    if ((var.Father != "") || visibilityAddress >= 0)
                                    {
                                        // A visibility cell is enabled only for non-relay
                                        // variables with a visibility address; child variables
                                        // without one get the disabled tick image.
                                        bool enabled = var.Type != VariableData.VarType.Relay && !(visibilityAddress < 0);

                                        Image image;
                                        if (var.WriteVisibility == VariableData.VisibilityOption.Mask && var.Type != VariableData.VarType.Relay)
                                        {
                                            if (enabled)
                                                image = plugin.Images[ImageListEnum.greenTick];
                                            else
                                                image = plugin.Images[ImageListEnum.greenTickDA];
                                        }
                                        else
                                        {
                                            image = plugin.Images[ImageListEnum.redX];
                                        }
                                        outCell = new Cell("", image);
                                        outCell.Enabled = enabled;
                                        
                                    }
                                    else
                                    {
                                        outCell = new Cell();
                                        outCell.Enabled = false;
                                    }
                                    outCell.ImageSizeMode = ImageSizeMode.AutoSize;
                                break;
                            case TABLE_WRITTEN_VIS_C_INDEX:
                                    if ((var.Father != "") || visibilityAddress >= 0)
                                    {
                                        bool enabled = var.Type != VariableData.VarType.Relay && !(visibilityAddress < 0);

                                        Image image;
                                        if (var.WriteVisibility == VariableData.VisibilityOption.C && var.Type != VariableData.VarType.Relay)
                                        {
                                            if (enabled)
                                                image = plugin.Images[ImageListEnum.greenTick];
                                            else
                                                image = plugin.Images[ImageListEnum.greenTickDA];
                                        }
                                        else
                                        {
                                            image = plugin.Images[ImageListEnum.redX];
                                        }
                                        outCell = new Cell("", image);
                                        outCell.Enabled = enabled;
                                    }
                                    else
                                    {
                                        outCell = new Cell();
                                        outCell.Enabled = false;
                                    }
                                    outCell.ImageSizeMode = ImageSizeMode.AutoSize;
                                break;
                            case TABLE_WRITTEN_VIS_F_INDEX:
                                    if ((var.Father != "") || visibilityAddress >= 0)
                                    {
                                        bool enabled = var.Type != VariableData.VarType.Relay && !(visibilityAddress < 0);

                                        Image image;
                                        if (var.WriteVisibility == VariableData.VisibilityOption.F && var.Type != VariableData.VarType.Relay)
                                        {
                                            if (enabled)
                                                image = plugin.Images[ImageListEnum.greenTick];
                                            else
                                                image = plugin.Images[ImageListEnum.greenTickDA];
                                        }
                                        else
                                        {
                                            image = plugin.Images[ImageListEnum.redX];
                                        }
                                        outCell = new Cell("", image);
                                        outCell.Enabled = enabled;
                                    }
                                    else
                                    {
                                        outCell = new Cell();
                                        outCell.Enabled = false;
                                    }
                                    outCell.ImageSizeMode = ImageSizeMode.AutoSize;
                                break;
                        }
                        outRow.Cells.Add(outCell);
                    }
                    if (IsHandleCreated)
                        Invoke(new PerformActionDelegate(PerformAction), Actions.SetTableLine, row, count, outRow);
                    else
                        ObjectStore.ui.Invoker.Instance.MainInvoke(new PerformActionDelegate(PerformAction), Actions.SetTableLine, row, count, outRow);
                    row++;
                }
            }

            if (IsHandleCreated)
            	Invoke(new PerformActionDelegate(PerformAction), Actions.SetTableEnd, count, count, null);
            else
            	ObjectStore.ui.Invoker.Instance.MainInvoke(new PerformActionDelegate(PerformAction), Actions.SetTableEnd, count, count, null);

            TimeSpan span = DateTime.Now.Subtract(start);
        }

        /// <summary>
        /// Overridden version of the row select method
        /// </summary>
        /// <param name="rowIndex">The selected row index</param>
        protected override void SelectRow(int rowIndex)
        {
            Util.LogIt(Util.LogLevel.DEBUG, "VarListCommissioningControl.SelectRow Index:{0}", rowIndex);
            base.SelectRow(rowIndex);            
            Row selectedRow = tableModel.Rows[rowIndex];
            if (selectedRow != null)
                OnSelectedVariable(varManager.GetVarData(selectedRow.Cells[table.GetInternalIndex(TABLE_NAME_INDEX)].Text));
        }
        /// <summary>
        /// Overridden version of the cell mouse click event handler
        /// </summary>
        /// <param name="row">The row of the clicked cell</param>
        /// <param name="col">The column of the clicked cell</param>
        /// <param name="button">The mouse button pressed</param>
        /// <param name="location">The position of the mouse on the control</param>
        protected override void MouseDownOnCell(int row, int col, MouseButtons button, Point location)
        {
            base.MouseDownOnCell(row, col, button, location);
            // Clears the remembered edited cell so a later rebuild does not restore an old
            // position.
            posCellEdited = CellPos.Empty;
            // Shift and Ctrl clicks are left to the base handler for multi-selection.
            if (!shift && !ctrl)
            {
                Util.LogIt(Util.LogLevel.DEBUG, "VarListCommissioningControl.table_CellMouseDown");

                if(button == MouseButtons.Left)
                {
                    OnSelectedVariable(varManager.GetVarData(table.TableModel.Rows[row].Cells[table.GetInternalIndex(TABLE_NAME_INDEX)].Text));

                    // Clicking an unselected row replaces the selection with that whole row;
                    // clicking a selected row keeps the multi-selection.
                    if (!table.TableModel.Selections.IsRowSelected(row))
                    {
                        table.TableModel.Selections.Clear();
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
                    // The right-clicked selection is stored by name because the menu handlers run
                    // later, after the menu closes.
                    selectedVarNames = new List<string>();
                    foreach (Row r in table.TableModel.Selections.SelectedItems)
                    {
                        selectedVarNames.Add(r.Cells[table.GetInternalIndex(TABLE_NAME_INDEX)].Text);
                    }

                    ContextMenuStrip menu = ShowMenu();
                    menu.Show(PointToScreen(location));
                }
            }
        }
        #region Table-Data binding methods
        protected override void EditingStopped(object sender, CellEditEventArgs e)
        {
            string varName = table.TableModel.Rows[e.Row].Cells[table.GetInternalIndex(TABLE_NAME_INDEX)].Text; 
            if (e.Column == table.GetInternalIndex(TABLE_WRITTEN_INDEX))
            {
                VariableData var = varManager.GetVarData(varName);
                string result = UpdateVar(var, ((TextCellEditor)e.Editor).TextBox.Text);
                if (result == "")
                {
                    // Limits may depend on other variables' written values, so they are recomputed
                    // before the range check.
                    varManager.UpdateMinMax();
                    List<string> variablesOutOfRange;
                    // Fixing one variable can move the limits of others, so the range check
                    // repeats until no variable is out of range. Each pass opens one edit dialog
                    // for every offending variable, so the loop ends only when the dialogs bring
                    // them all back into range.
                    do
                    {
                        variablesOutOfRange = plugin.VarManager.CheckMinMax(null);
                        foreach (string varOORName in variablesOutOfRange)
                        {
                            FixOutOfRange(varOORName);
                        }
                    } while(variablesOutOfRange.Count > 0);

                    // For a forced variable the whole table is rebuilt, keeping the edited cell
                    // and the sort column; otherwise only the written cell is refreshed.
                    if (var.Force)
                    {
                        posCellEdited = new CellPos(e.Row, e.Column);
                        if (table.SortingColumn >= 0)
                        {
                            sortingColumn = table.SortingColumn;
                            sortingColumnOrder = table.ColumnModel.Columns[table.SortingColumn].SortOrder;
                        }
                        FillTable();
                    }
                    else
                    {
                        Cell cVal = table.TableModel.Rows[e.Row].Cells[table.GetInternalIndex(TABLE_WRITTEN_INDEX)];
                        cVal.Text = varManager.VarToShow(var, false, var.WriteValue);
                        cVal.ForeColor = var.GetWriteCellColor();
                    }
                }
                else
                {
                    MessageBox.Show(this, result, T.Get("%SETUP.VALUENOTVALID%", "Value not valid"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    // Marks the inline edit as invalid and cancels it so the cell keeps its old
                    // value.
                    EditInLineValidationFail = true;
                    e.Cancel = true;
                }
            }
            else if (e.Column == table.GetInternalIndex(TABLE_DESCRIPTION_INDEX))
            {
                varManager.SetVarUserDescription(varName, ((TextCellEditor)e.Editor).TextBox.Text);
            }
            
            base.EditingStopped(sender, e);
        }

        /// <summary>
        /// Method for fixing out of bound variables
        /// </summary>
        /// <param name="varName">Name of the variable</param>
        private void FixOutOfRange(string varName)
        {
            VariableData v = plugin.VarManager.GetVarData(varName);

            VarEditMinMax form = new VarEditMinMax();
            form.Variable = v;
            form.VarManager = varManager;
            form.UpdateVarAfterEdit = true;
            form.ShowDialog();

            if (v.Force)
            {
                FillTable();
            }
            else
            {
                Cell cVal;
                foreach (Row r in tableModel.Rows)
                {
                    cVal = r.Cells[table.GetInternalIndex(TABLE_NAME_INDEX)];

                    if (cVal.Text == varName)
                    {
                        r.Cells[table.GetInternalIndex(TABLE_WRITTEN_INDEX)].Text = varManager.VarToShow(v, false, v.WriteValue);
                    }
                }
            }
        }

        /// <summary>
        /// Attemps to update a variable with new value
        /// </summary>
        /// <param name="var">Variable to update</param>
        /// <param name="value">Value to set in the variable</param>
        /// <returns>Error string or empty if OK</returns>
        private string UpdateVar(VariableData var, string value)
        {
            string res = "";
            switch (var.Type)
            {
                case VariableData.VarType.Analog1:
                    double dVal;
                    // Both '.' and ',' are turned into the current culture's decimal separator, so
                    // "1.5" and "1,5" both parse on either culture.
                    string decSep = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
                    string sVal = value;
                    sVal = sVal.Replace(".", decSep);
                    sVal = sVal.Replace(",", decSep);
                    if (Double.TryParse(sVal, out dVal))
                    {
                        // The range check uses the value as converted by VarFromEdit, not the
                        // parsed text, so Min and Max are compared in stored units.
                        int iVar = (int)varManager.VarFromEdit(var, sVal);
                        if (iVar <= var.Max && iVar >= var.Min)
                        {
                            var.WriteValue = iVar;
                            var.WriteStatus = VariableData.WriteStatusOption.User;
                        }
                        else
                        {
                            res = string.Format(T.Get("%SETUP.VALUEBETWEEN%", "Value must be between {0} and {1}"), varManager.VarToShow(var, false, (int)var.Min), varManager.VarToShow(var, false, (int)var.Max));
                        }
                    }
                    else
                    {
                        res = T.Get("%SETUP.ANALOGVALUENOTVALID%", "Analog value not valid");
                    }
                    break;
                case VariableData.VarType.Digital:
                    // Only the exact texts "0" and "1" are accepted; " 1" or "true" are rejected.
                    if (value == "0" || value == "1")
                    {
                        var.WriteValue = varManager.VarFromEdit(var, value);
                        var.WriteStatus = VariableData.WriteStatusOption.User;
                    }
                    else
                    {
                        res = T.Get("%SETUP.DIGITALVALUENOTVALID%", "Digital values admitted are only 0 and 1");
                    }
                    break;
                // Relay values cannot be edited here; an empty result still counts as success for
                // the caller.
                case VariableData.VarType.Relay:
                    break;
                case VariableData.VarType.Integer1:
                    int iVal;
                    if (int.TryParse(value, out iVal))
                    {
                        int iVar = (int)varManager.VarFromEdit(var, value);
                        if (iVar <= var.Max && iVar >= var.Min)
                        {
                            var.WriteValue = iVar;
                            var.WriteStatus = VariableData.WriteStatusOption.User;
                        }
                        else
                        {
                            res = string.Format(T.Get("%SETUP.VALUEBETWEEN%", "Value must be between {0} and {1}"), varManager.VarToShow(var, false, (int)var.Min), varManager.VarToShow(var, false, (int)var.Max));
                        }
                    }
                    else
                    {
                        res = T.Get("%SETUP.INTEGERVALUENOTVALID%", "Integer value not valid");
                    }
                    break;
            }

            return res;
        }        
        #endregion
        #region Utility
        /// <summary>
        /// Applies default values to a list of variables
        /// </summary>
        /// <param name="list">List of variables to substitute the default values</param>
        /// <returns>True if OK</returns>
        private bool ApplyDefaults(List<string> list)
        {
            // For Key and Device sources the defaults come from a model file chosen by the user
            // and read through the driver. For the Model source the defaults already held in each
            // variable are used.
            switch (Config.ConfigStore.DataSource)
            {
                case Config.Store.DataOption.Key:
                case Config.Store.DataOption.Device:
                    ModelSelectionForm modSel = new ModelSelectionForm();
                    modSel.ModManager = ((IR33Plugin)plugin).ModelsManager;
                    modSel.StartPosition = FormStartPosition.CenterScreen;
                    if (modSel.ShowDialog() == DialogResult.OK)
                    {
                        string modelPath = modSel.ModelPath;
                        Progress pb = new Progress();
                        pb.AutoProgress = true;
                        pb.EnableESC = false;
                        pb.Title = T.Get("%SETUP.APPLYINGDEFAULTS%", "Applying default values") + " ...";
                        pb.Show();

                        // Disposing pb here closes the progress window on every return path,
                        // including the early failures.
                        using (pb)
                        {
                            ushort ret;
                            IR33Plugin pluginIR33 = (IR33Plugin)plugin;
                            IDriver.IDriver driver = pluginIR33.Driver;

                            // Any non-zero driver return aborts with false, and variables already
                            // changed in earlier loop passes stay changed.
                            ret = driver.SetFilename(modelPath);
                            if (ret != 0)
                            {
                                return false;
                            }

                            ret = driver.SetSourceType((ushort)0);
                            if (ret != 0)
                            {
                                return false;
                            }

                            string firmwareVersionString = "";
                            ret = driver.Get_Firmware_Version(ref firmwareVersionString);
                            if (ret != 0)
                            {
                                return false;
                            }
                            string harwareTypeString = "";
                            ret = driver.Get_Hardware_Type(ref harwareTypeString);
                            if (ret != 0)
                            {
                                return false;
                            }

                            // Get2CF picks the definition file for this firmware and hardware
                            // pair; an empty result means that combination is unsupported.
                            string cf = pluginIR33.FWManager.Get2CF(firmwareVersionString, harwareTypeString);
                            if (cf != "")
                            {
                                // The .2cd and .2ct files are expected beside the .2cf file with
                                // the same base name; a missing file is left unloaded rather than
                                // reported.
                                string cd = cf.Replace(".2cf", ".2cd");
                                string ct = cf.Replace(".2cf", ".2ct");

                                File2CFHelper.HighLevel.File2CF file2CF = new File2CFHelper.HighLevel.File2CF();
                                File2CFHelper.HighLevel.File2CD file2CD = new File2CFHelper.HighLevel.File2CD();
                                File2CFHelper.HighLevel.File2CT file2CT = new File2CFHelper.HighLevel.File2CT();

                                if (System.IO.File.Exists(cf))
                                    file2CF.Load(cf);
                                if (System.IO.File.Exists(cd))
                                    file2CD.Load(cd);
                                if (System.IO.File.Exists(ct))
                                    file2CT.Load(ct);

                                // A second VarManager built from the model files supplies the
                                // default values; the results are copied into this control's
                                // varManager by name.
                                VarManager vm = new VarManager(file2CF, file2CD, file2CT, "", driver);
                                ((IR33Plugin)plugin).SetCheckSum(file2CF, Config.Store.DataOption.Model);
                                ((IR33Plugin)plugin).SetPacketSize(file2CF, Config.Store.DataOption.Model);
                                ((IR33Plugin)plugin).SetDeviceInfos(file2CF);

                                if (driver.OpenFile(modelPath) == 0)
                                {
                                    ret = driver.Set_Current_ConfigSet((byte)0);
                                    if (ret != 0) return false;

                                    int countVar = list.Count;
                                    int idx = 0;
                                    pb.AutoProgress = false;
                                    foreach (string varName in list)
                                    {
                                        VariableData var = vm.GetVarData(varName);
                                        if (var != null)
                                        {
                                            VariableData copiedVariable = varManager.GetVarData(varName);
                                            if (copiedVariable != null)
                                            {
                                                // Read-only and Special variables keep their value,
                                                // though their visibility is still overwritten
                                                // below.
                                                if (copiedVariable.RW != VariableData.ReadWriteMode.ReadOnly && copiedVariable.RW != VariableData.ReadWriteMode.Special)
                                                {
                                                    // The model's default is used unless the variable
                                                    // has a model-file address, in which case the value
                                                    // stored in the file overrides it.
                                                    int variableValue = (int)var.Default;
                                                    if (var.AddressTXT >= 0)
                                                    {
                                                        uint variableValueFromPC;
                                                        ret = driver.Get_Variable(var.AddressTXT, (byte)var.Length, (byte)var.BitPosition, var.Signed, out variableValueFromPC);
                                                        if (ret != 0)
                                                        {
                                                            return false;
                                                        }
                                                        variableValue = GenericValue.ToInt(variableValueFromPC, var);
                                                    }

                                                    copiedVariable.WriteValue = variableValue;
                                                }

                                                ushort variableVisibilityFromPC = 0;
                                                if (var.VisibilityAddressTXT >= 0)
                                                {
                                                    ret = driver.Get_Visibility(var.VisibilityAddressTXT, (byte)var.VisibilityLength, (byte)var.VisibilityBitPosition, out variableVisibilityFromPC);
                                                    if (ret != 0)
                                                    {
                                                        return false;
                                                    }
                                                }
                                                // When the model has no visibility address,
                                                // visibility is set to the enum value 0.
                                                copiedVariable.WriteVisibility = (VariableData.VisibilityOption)variableVisibilityFromPC;
                                                // Percentage before this item, over the whole list;
                                                // names missing from either manager are skipped
                                                // without advancing idx.
                                                pb.ProgressValue = (idx * 100) / countVar;
                                                pb.Refresh();
                                                idx++;
                                            }
                                        }
                                    }
                                }
                                else return false;

                            }

                            else
                            {
                                MessageBox.Show(T.Get("%SETUP.UNSUPPORTEDFWVER%", "Unsupported firmware version"), T.Get("%SETUP.UNSUPPORTEDFW%", "Unsupported Firmware"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                                return false;
                            }
                        }
                    }

                    break;
                case Config.Store.DataOption.Model:

                    foreach (string varName in list)
                    {
                        // Assumes every name in the list exists in varManager; an unknown name
                        // would throw here.
                        VariableData var = varManager.GetVarData(varName);
                        // Read-only and Special variables keep their value, but visibility and
                        // write status are still reset.
                        if (var.RW != VariableData.ReadWriteMode.ReadOnly && var.RW != VariableData.ReadWriteMode.Special)
                            var.WriteValue = (int)var.Default;

                        var.WriteVisibility = var.VisibilityDefault;

                        var.WriteStatus = VariableData.WriteStatusOption.Default;
                    }
                    break;
            }
            return true;            
        }
        /// <summary>
        /// Shows the context menu
        /// </summary>
        /// <returns>The context menu object</returns>
        private ContextMenuStrip ShowMenu()
        {
            Util.LogIt(Util.LogLevel.DEBUG, "VarListCommissioningControl.ShowMenu");
            ContextMenuStrip pm = new ContextMenuStrip();

            ToolStripMenuItem itemCopyToAll = new ToolStripMenuItem(T.Get("%SETUP.APPLYDEFAULTTOALL%", "To all parameters"));
            itemCopyToAll.Click += new System.EventHandler(this.copyDefaults_Click);

            ToolStripMenuItem itemCopyToSelected = new ToolStripMenuItem(T.Get("%SETUP.APPLYDEFAULTTOSELECTED%", "Only to selected parameters"));
            itemCopyToSelected.Click += new System.EventHandler(this.copyDefaultsSelected_Click);

            ToolStripMenuItem menuCopyDefault = new ToolStripMenuItem(T.Get("%SETUP.APPLYDEFAULT%", "Apply default values"));
            menuCopyDefault.DropDownItems.Add(itemCopyToAll);
            menuCopyDefault.DropDownItems.Add(itemCopyToSelected);

            ToolStripMenuItem menuSetup = new ToolStripMenuItem(T.Get("%SETUP.APPLYSETUP%", "Apply Setup"));
            // Setups that hold the full list are not offered here; the menu is disabled when no
            // partial setup exists.
            if (ConfigStore.Setups.Count > 0)
            {
                foreach (Setup s in ConfigStore.Setups.Values)
                {
                    if (!s.FullList)
                    {
                        ToolStripMenuItem itemSetup = new ToolStripMenuItem(s.Name);
                        itemSetup.Tag = s.Name;
                        itemSetup.Click += new System.EventHandler(this.itemSetup_Click);
                        menuSetup.DropDownItems.Add(itemSetup);
                    }
                }
            }
            if (menuSetup.DropDownItems.Count == 0)
            {
                menuSetup.Enabled = false;
            }

            ToolStripMenuItem menuBank = new ToolStripMenuItem(T.Get("%SETUP.COPYBANK%", "Copy from Bank"));
            for (int i = 0; i < ConfigStore.BanksNR; i++)
            {
                // The current bank is left out so a bank cannot be copied onto itself.
                if (i != BankNr)
                {
                    ToolStripMenuItem itemBank = new ToolStripMenuItem(T.Get("%COMMON.BANK%", "Bank") + " " + i);
                    string bankName = ConfigStore.Banks[i].Name;
                    {
                        // The bank's name replaces the "Bank n" text only when it is not empty.
                        if (bankName != "")
                            itemBank.Text = bankName;
                    }
                    itemBank.Tag = i;
                    itemBank.Click += new System.EventHandler(this.itemBank_Click);
                    menuBank.DropDownItems.Add(itemBank);
                }
            }
            pm.Items.Add(menuCopyDefault);
            pm.Items.Add(menuSetup);
            pm.Items.Add(menuBank);

            return pm;
        }

        private void itemBank_Click(object sender, EventArgs e)
        {
            int bankToCopyFrom = (int)((ToolStripMenuItem)sender).Tag;
            // Repeats the check made when building the menu, in case the bank number changed while
            // the menu was open.
            if (bankToCopyFrom != bank)
            {
                Bank.CopyBank(Config.ConfigStore.Banks[bankToCopyFrom], Config.ConfigStore.Banks[bank]);
                // After the bank copy, the destination bank's values are pushed into varManager so
                // the table shows them.
                VarArray.SetToVarManager(Config.ConfigStore.Banks[bank], varManager, false, true);
                FillTable();
            }
        }

        private void itemSetup_Click(object sender, EventArgs e)
        {
            string setupName = (string)((ToolStripMenuItem)sender).Tag;
            VarArray.SetToVarManager(Config.ConfigStore.Setups[setupName], varManager, false, true);
            FillTable();
        }

        private void copyDefaultsSelected_Click(object sender, EventArgs e)
        {
            // Applying defaults to one child applies them to its whole family: every variable
            // sharing a selected variable's Father is added to selectedVarNames.
            List<string> fathers = new List<string>();
            foreach (string varName in selectedVarNames)
            {
                VariableData var = varManager.GetVarData(varName);
                if (var != null)
                {
                    if (var.Father != "" && !fathers.Contains(var.Father))
                    {
                        fathers.Add(var.Father);
                    }
                }
            }
            foreach (VariableData var in varManager.GetVariables().Values)
            {
                if (fathers.Contains(var.Father) && !selectedVarNames.Contains(var.Name))
                {
                    selectedVarNames.Add(var.Name);
                }
            }
            if (ApplyDefaults(selectedVarNames))
            {
                FillTable();
            }
            else
            {
                MessageBox.Show(T.Get("%SETUP.ERRORNODATAPROCESSED%", "Error occurred during operation. Not all data or none at all could have been processed."), T.Get("%SETUP.ERRORGENERIC%", "Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void copyDefaults_Click(object sender, EventArgs e)
        {
            List<string> list = new List<string>(varManager.GetVariables().Keys);
            if (ApplyDefaults(list))
            {
                FillTable();
            }
            else
            {
                MessageBox.Show(T.Get("%SETUP.ERRORNODATAPROCESSED%", "Error occurred during operation. Not all data or none at all could have been processed."), T.Get("%SETUP.ERRORGENERIC%", "Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion
        #region Legacy

        /// <summary>
        /// Reads the variables
        /// </summary>
        /// <returns>true if all went fine</returns>
        public bool ReadVars()
        {            
            List<string> list = new List<string>(varManager.GetVariables().Keys);
            list = varManager.GetSortedVariablesForRead(list);

            return ReadValuesBase(list, T.Get("%COMMON.READING%", "Set {0}: Reading ... Press ESC to exit", bank));            
        }

        private void RemoveUnwantedVariablesIfDestIsDevice(List<string> list)
        {
            // The variable named by ConfigStore.Rtc is left out only when writing to the device.
            if (Config.ConfigStore.DataDest == Config.Store.DataOption.Device)
            {
                if (list.Contains(Config.ConfigStore.Rtc)) //REMOVE RTC FROM VARIABLES LIST
                    list.Remove(Config.ConfigStore.Rtc);
            }
        }

        /// <summary>
        /// Writes the variables
        /// </summary>
        /// <param name="readAfter">True to perform a reading after the write operation</param>
        /// <returns>true if all went fine</returns>
        public bool WriteVars(bool readAfter)
        {
            List<string> list = new List<string>(varManager.GetVariables().Keys);
            RemoveUnwantedVariablesIfDestIsDevice(list);
            list = varManager.GetSortedVariablesForWrite(list);

            // The write still goes ahead with the empty list after the message; the worker then
            // finishes at once and the method returns true.
            if (list.Count == 0)
            {
                MessageBox.Show(T.Get("%SETUP.NOPARAMETERSTOWRITE%", "No parameters to write"), T.Get("%SETUP.NOPARAMETERSTOWRITE%", "No parameters to write"), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

            if (WriteValuesBase(list, readAfter, T.Get("%COMMON.WRITING%", "Set {0}: Writing ... Press ESC to exit", bank)))
                return true;
            else return false;            
        }
        /// <summary>
        /// Filters a list of variables keeping only the changed ones
        /// </summary>
        /// <param name="list">The list of variables to filter</param>
        /// <returns>The changed variables, or the whole list if the configuration was not read yet</returns>
        private List<string> RemoveUnchangedParameters(List<string> list)
        {
            List<string> ret = new List<string>();

            #region remove unchanged vars
            if (Config.ConfigStore.ConfigurationAlreadyRead == true)
            {
                foreach (string name in list)
                {
                    VariableData var = plugin.VarManager.GetVarData(name);
                    if (var != null)
                    {
                        
                        // Only variables whose value or visibility differs from what was read are
                        // kept, and only those with a User function type.
                        if (var.ReadValue != var.WriteValue || var.ReadVisibility != var.WriteVisibility)
                        {
                            if (var.FunctionType == VariableData.FunctionOption.User)
                                ret.Add(name);
                        }
                    }
                }
            }
            else
            {
                // Without a previous read there is nothing to compare with, so the same list
                // instance is returned unfiltered.
                ret = list;
            }
            #endregion

            return ret;
        }


        /// <summary>
        /// Write a list of variables to the device
        /// </summary>
        /// <param name="varList">The list of variables to write</param>
        /// <param name="readAfter">True to perform a reading after the write operation</param>
        /// <param name="text">The progress bar text</param>
        /// <returns>true if all went fine, false if it is not possible to write even one variable</returns>
        /// <remarks>The method shows a message if an error occurs. If the caller is in auto-mode, it is useless to handle the return value</remarks>
        protected override bool WriteValuesBase(List<string> varList, bool readAfter, string text)
        {
            Util.LogIt(Util.LogLevel.DEBUG, "VarListControl.WriteValuesBase VarList.Count:{0} ReadAfter:{1}", varList.Count, readAfter);
            
            bLastRet = true;

            progressBar = null;
            bStopWrite = false;
            progressBar = new CommissioningCommon.Progress();
            progressBar.Title = text;
            progressBar.TopLevel = true;
            progressBar.EnableESC = true;
            progressBar.Show();
            // Must be false before the worker is queued; otherwise the wait loop could see a stale
            // true from the previous run and return at once.
            bWriteDone = false;
            bWantReadAfter = readAfter;
            iProgressValue = 0;
            // The worker thread reads this shared field instead of a parameter, so it has to be
            // set before QueueUserWorkItem.
            workingItemsList = varList;

            // The write runs on a pool thread while this thread pumps messages in
            // WaitForWriteCompletion, so the method stays synchronous for the caller and still
            // returns bLastRet as set by the worker.
            ThreadPool.QueueUserWorkItem(new WaitCallback(writeWorkingThread));
            WaitForWriteCompletion();           

            progressBar.Close();

            return bLastRet;
        }

        /// <summary>
        /// Wait the completion of a write of a list of variables in the device
        /// </summary>
        public void WaitForWriteCompletion()
        {
            if (progressBar == null)
                return;

            // Busy-waits on the UI thread while the worker writes; Application.DoEvents keeps the
            // progress window painting and lets ESC reach it. Re-entrant UI events can run inside
            // this loop, so handlers must not start another read or write while bWriteDone is
            // false.
            while (!bWriteDone)
            {
                progressBar.ProgressValue = iProgressValue;
                progressBar.Refresh();
                Application.DoEvents();
            }            
        }

        /// <summary>
        /// Working thread of write operation
        /// </summary>
        /// <param name="target">not used</param>
        protected void writeWorkingThread(object target)
        {
            int i = 0;
            bLastRet = true;
            foreach (string name in workingItemsList)
            {
                // Percentage done before this item; with 4 items the values are 0, 25, 50, 75, so
                // 100 is never reported from here.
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

                if (!WriteSingleVariable(name))
                {
                    bLastRet = false;
                    break;
                }

                // After writing the network address to the device, the driver is switched to the
                // new address so the following writes reach the same controller. The two-second
                // pause gives it time to take the new address.
                if (name.CompareTo(Config.ConfigStore.LanAddressVarName) == 0 && Config.ConfigStore.DataDest == Config.Store.DataOption.Device)
                {
                    IR33Plugin p = (plugin as IR33Plugin);
                    if (p != null)
                    {
                        VariableData var = varManager.GetVarData(name);
                        if (var != null)
                        {
                            ushort retSI = p.Driver.Select_Device((uint)var.WriteValue);
                            Config.ConfigStore.CommunicationAddress = var.WriteValue;
                            System.Threading.Thread.Sleep(2000);
                            // Clears any stop request raised during the address change so that the
                            // check below does not end the write.
                            bStopWrite = false;
                        }
                    }
                }

                if (bStopWrite)
                {
                    bLastRet = false;
                    break;
                }
                if (bWantReadAfter)
                {
                    if (!ReadSingleVariable(name, false, true))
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
        /// Read a list of variables from the device
        /// </summary>
        /// <param name="varList">The list of variables to read</param>
        /// <param name="text">The progress bar text</param>
        /// <returns>true if all went fine, false if it is not possible to read even one variable</returns>
        /// <remarks>The method shows a message if an error occurs. If the caller is in auto-mode, it is useless to handle the return value</remarks>
        protected override bool ReadValuesBase(List<string> varList, string text)
        {
            Util.LogIt(Util.LogLevel.DEBUG, "VarListControl.ReadValuesBase VarList.Count:{0}", varList.Count);
            
            bLastRet = true;

            progressBar = null;
            bStopRead = false;
            progressBar = new CommissioningCommon.Progress();
            progressBar.Title = text;
            progressBar.TopLevel = true;
            progressBar.EnableESC = true;
            progressBar.Show();
            // Must be false before the worker is queued, or the wait loop could return immediately
            // on the value left by the previous read.
            bReadDone = false;
            // The worker thread reads this shared field, so it has to be set before the work item
            // is queued.
            workingItemsList = varList;
            iProgressValue = 0;
            // The read runs on a pool thread while this thread pumps messages in
            // WaitForReadCompletion; the method returns only after the worker has set bReadDone.
            ThreadPool.QueueUserWorkItem(new WaitCallback(readWorkingThread));
            WaitForReadCompletion();
            progressBar.Close();

            // A completed read marks the configuration as read, so RemoveUnchangedParameters can
            // compare read and written values; after ESC the flag is cleared and the whole list
            // would be used.
            if (!progressBar.RequestedESC)
            {
                ConfigStore.ConfigurationAlreadyRead = true;
            }
            else
            {
                ConfigStore.ConfigurationAlreadyRead = false;
            }

            return bLastRet;
        }
        /// <summary>
        /// Working thread of read operation
        /// </summary>
        /// <param name="target">not used</param>
        protected void readWorkingThread(object target)
        {
            int i = 0;
            bLastRet = true;
            
            foreach (string name in workingItemsList)
            {
                // Percentage done before this item, for example 0, 25, 50, 75 with 4 items; the
                // wait loop copies it to the progress bar.
                iProgressValue = (i * 100) / workingItemsList.Count;
                // ESC or a stop ends the loop without setting bLastRet to false, so a cancelled
                // read can still return true; the caller tells the two apart through RequestedESC.
                if (progressBar.RequestedESC || bStopRead)
                {
                    break;
                }
                
                if (!varManager.ReadVariableValue(name, true, false))
                {
                    bLastRet = false;
                    break;
                }
                i++;
            }

            // The checksum is verified even after ESC, and is skipped only when a stop was
            // requested.
            if (!bStopRead)
	            if (((IR33Plugin)plugin).Driver.ReadAndVerifyChecksum() != 0)
	            {
	                bLastRet = false;
	            }

            bReadDone = true;
        }

        /// <summary>
        /// Wait the completion of a read of a list of variables from the device
        /// </summary>
        public void WaitForReadCompletion()
        {
            if (progressBar == null)
                return;

            // Busy-waits on the UI thread while the worker reads; Application.DoEvents keeps the
            // progress window responsive so ESC can be requested. Re-entrant UI events can run
            // here, so nothing should start another transfer until bReadDone is true.
            while (!bReadDone)
            {
                progressBar.ProgressValue = iProgressValue;
                progressBar.Refresh();
                Application.DoEvents();
            }
        }
        #endregion
    }
}
