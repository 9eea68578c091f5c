/*
 * Shows device variables in an editable grid and keeps them in step with a variable manager, a
 * numbered Easy setup set and the device. The set field picks the mode. Set 0 gives a
 * twelve-column layout over the filtered variables, with read values, visibility eyes and Mask/C/F
 * visibility choices. Any other number gives an eight-column layout over the Easy list, with read
 * and written values taken from that set. InitTable builds the columns for the current mode, and
 * FillTableReal builds one row per variable and passes Start and Row steps to PerformAction on the
 * control's thread. Edits go through UpdateVar or UpdateEasyVar and then CheckMinMax, which keeps
 * opening a min/max dialog for out-of-range variables until none are left.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using CommissioningCommon;
using static CommissioningPJEZ.Config;
using File2CFHelper.HighLevel;
using GUIEngine.WorkBench.ControlContainer.ListTable.Editors;
using GUIEngine.WorkBench.ControlContainer.ListTable.Events;
using GUIEngine.WorkBench.ControlContainer.ListTable.Models;
using ObjectStore.ui;

namespace CommissioningPJEZ.Commissioning
{
    /// <summary>
    /// Custom variable list inherited class
    /// </summary>
    public class VarListCommissioningControl : VarListControl
    {
        /// <summary>
        /// The steps of a fill that FillTableReal hands to the control's thread.
        /// </summary>
        private enum Actions
        {
            Start,
            Row,
            /// <summary>
            /// Finish is sent with index equal to total once every row is built, but PerformAction
            /// has no case for it, so it leaves the grid as it is.
            /// </summary>
            Finish
        }

        /// <summary>
        /// Matches PerformAction so the method can go through Control.Invoke or
        /// Invoker.Instance.MainInvoke with its arguments packed as an object array. Index and
        /// total travel with each step, but PerformAction reads neither.
        /// </summary>
        private delegate void PerformActionDelegate(Actions action, int index, int total, Row row);

        /// <summary>
        /// On the control's thread: a fill starts on an empty grid, and each row it builds is added.
        /// </summary>
        private void PerformAction(Actions action, int index, int total, Row row)
        {
            // Start clears every row, so a refill never appends to the previous contents. Row
            // appends one finished row, so rows appear in the order the fill routine hands them
            // over.
            switch (action)
            {
                case Actions.Start:
                    tableModel.Rows.Clear();
                    break;
                case Actions.Row:
                    tableModel.Rows.Add(row);
                    break;
            }
        }

        /// <summary>
        /// Event for a selected variable updated
        /// </summary>
        /// <param name="var">variable</param>
        public delegate void OnSelectedVariableDelegate(VariableData var);
        /// <summary>
        /// Event delegate for a selected variable
        /// </summary>
        public event OnSelectedVariableDelegate OnSelectedVariable;

        /// <summary>
        /// Event for a modified variable updated
        /// </summary>
        /// <param name="var">variable</param>
        public delegate void OnModifiedVariableDelegate(VariableData var);
        /// <summary>
        /// Event delegate for a modified variable
        /// </summary>
        public event OnModifiedVariableDelegate OnModifiedVariable;

        /// <summary>
        /// Delegate for easy config changes
        /// </summary>
        public delegate void OnEasyConfigurationChangedDelegate();

        /// <summary>
        /// Event handler for easy config changes
        /// </summary>
        public event OnEasyConfigurationChangedDelegate OnEasyConfigurationChanged;

        #region Table column Indexes
        /// <summary>
        /// Logical column numbers for the set 0 layout, in the order InitTable adds its columns.
        /// Cell access passes them through table.GetInternalIndex, while the switch in
        /// FillTableRealMainSet compares them directly with the entries of table.ColumnOrder.
        /// </summary>
        private const int TABLE_NAME_INDEX = 0;
        private const int TABLE_DESCRIPTION_INDEX = 1;
        private const int TABLE_MIN_INDEX = 2;
        private const int TABLE_MAX_INDEX = 3;
        private const int TABLE_READ_INDEX = 4;
        private const int TABLE_READ_VIS_INDEX = 5;
        private const int TABLE_SEPARATOR = 6;
        private const int TABLE_WRITTEN_INDEX = 7;
        private const int TABLE_WRITTEN_VIS_MASK_INDEX = 8;
        private const int TABLE_WRITTEN_VIS_C_INDEX = 9;
        private const int TABLE_WRITTEN_VIS_F_INDEX = 10;
        private const int TABLE_MODIFIED_INDEX = 11;

        /// <summary>
        /// Logical column numbers for a set above 0. Name, description, min and max keep 0 to 3.
        /// The read-visibility column and the three written-visibility columns are not added, so
        /// Read, the separator, Written and Mod. move to 4, 5, 6 and 7. FillTableRealCustomSet
        /// writes the Mod. case as the literal 7.
        /// </summary>
        private const int TABLE_READ_INDEX2 = 4;
        private const int TABLE_SEPARATOR2 = 5;
        private const int TABLE_WRITTEN_INDEX2 = 6;
        private const int TABLE_MODIFIED_INDEX2 = 7;

        #endregion
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// Name-cell texts of the rows selected at the last right-click, with any "Father." prefix
        /// removed. ShowMenu and the menu click handlers read it, and copyDefaultsSelected_Click
        /// appends sibling names to it.
        /// </summary>
        private List<string> selectedVarNames;
        /// <summary>
        /// Drag state for reordering the Easy list in a set above 0. A plain left press stores the
        /// distinct name texts of the selected rows here, and MouseUpOnCell moves them and sets
        /// this back to null.
        /// </summary>
        private string[] movingVars;
        /// <summary>
        /// Row index of that left press. MouseUpOnCell compares it with the drop row to pick the
        /// order in which the names are moved.
        /// </summary>
        private int movingSourceRow;
        /// <summary>
        /// Set number behind SetNr: 0 selects the main layout and the variable manager's values,
        /// and any other value selects that Easy set. InitTable, both fill routines, the edit
        /// handlers, the context menu and the device methods all branch on it.
        /// </summary>
        private int set;

        /// <summary>
        /// Set number shown by the table (0 = main set)
        /// </summary>
        public int SetNr
        {
            get
            {
                return set;
            }
            set
            {
                // Assigning only stores the number. Nothing here rebuilds columns or refills rows,
                // so the layout built by InitTable reflects the value it saw when it ran.
                this.set = value;
            }
        }

        #region Actions

        /// <summary>
        /// Clean the interface object and free the memory
        /// </summary>
        /// <param name="disposing">if disposing</param>
        protected override void Dispose(bool disposing)
        {
            // Standard Dispose pattern: the designer container is released only on an explicit
            // dispose, and the base control is always disposed after it.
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

        #region Constructor / Destructor

        /// <summary>
        /// Parameterless constructor
        /// </summary>
        public VarListCommissioningControl()
        {
            // Starts empty. Each right-click replaces it with a new list built from the current
            // selection.
            selectedVarNames = new List<string>();

            InitializeComponent();
            // Subscribed once per instance, in the constructor, so column property changes of the
            // grid reach table_ColumnPropertyChanged for the life of the control.
            table.ColumnPropertyChanged +=
                new GUIEngine.WorkBench.ControlContainer.ListTable.Events.ColumnEventHandler(
                    this.table_ColumnPropertyChanged);
        }

        #endregion

        #region Easy table constructor
        /// <summary>
        /// Modify table cell click event
        /// </summary>
        /// <param name="rowIndex">Row index</param>
        /// <param name="col">Column index</param>
        protected override void ClickOnCell(int rowIndex, int col)
        {
            // The base click handling runs first. The row's Name text, including any "Father."
            // prefix the fill added, is then used as the key for the variable manager.
            base.ClickOnCell(rowIndex, col);
            Row row = tableModel.Rows[rowIndex];
            string varName = row.Cells[table.GetInternalIndex(TABLE_NAME_INDEX)].Text;
            VariableData var = varManager.GetVarData(row.Cells[table.GetInternalIndex(TABLE_NAME_INDEX)].Text);
            // Only the main layout has the Mask, C and F columns, so a click acts on visibility
            // only when set is 0. A click in one of them sets the written visibility to Mask,
            // Visible or Hidden, redraws the ticks for the variable and its siblings, and
            // refreshes the Mod. column. For example, a click in the F column sets Hidden, so the
            // F cell gets the tick image and C and Mask get the empty image.
            if (set == 0)
            {
                switch (col)
                {
                    case TABLE_WRITTEN_VIS_MASK_INDEX:
                        varManager.SetWriteVisibility(varName, VariableData.VisibilityOption.Mask);
                        UpdateVisibilityOnGrid(var);
                        UpdateModifiedColumn(var);
                        break;
                    case TABLE_WRITTEN_VIS_C_INDEX:
                        varManager.SetWriteVisibility(varName, VariableData.VisibilityOption.Visible);
                        UpdateVisibilityOnGrid(var);
                        UpdateModifiedColumn(var);
                        break;
                    case TABLE_WRITTEN_VIS_F_INDEX:
                        varManager.SetWriteVisibility(varName, VariableData.VisibilityOption.Hidden);
                        UpdateVisibilityOnGrid(var);
                        UpdateModifiedColumn(var);
                        break;
                }
            }
            // Listeners hear about the clicked variable on every click, whichever column was hit
            // and in either layout.
            OnSelectedVariable(var);
        }

        /// <summary>
        /// Update the visibility state on the grid for a variable
        /// </summary>
        /// <param name="var">variable</param>
        private void UpdateVisibilityOnGrid(VariableData var)
        {
            // Redraws the Mask, C and F cells of every row in the variable's group. The set 0
            // check keeps it away from the shorter layout, where those columns do not exist.
            if (set == 0)
            {
                Image imageOn = plugin.Images[ImageStore.ImageListEnum.vote];
                Image imageOff = plugin.Images[ImageStore.ImageListEnum.Null];
                // Rows match on the name left after removing "Father.": a row is updated when that
                // name equals var.Name or is one of the Father's children. For example, with
                // Father "G" and children "A" and "B", rows "G.A" and "G.B" become "A" and "B",
                // and both are redrawn, each from its own WriteVisibility.
                List<string> children = ((VarManager)varManager).GetChilds(var.Father);
                foreach (Row row in tableModel.Rows)
                {
                    string name = row.Cells[table.GetInternalIndex(TABLE_NAME_INDEX)].Text;
                    name = name.Replace(var.Father + ".", "");
                    if ((var.Name == name) || (children.Contains(name)))
                    {
                        // Exactly one of the three cells gets the tick image, chosen by the row's
                        // own variable. Any other visibility value leaves the images as they are.
                        switch (varManager.GetVarData(name).WriteVisibility)
                        {
                            case VariableData.VisibilityOption.Visible:
                                row.Cells[table.GetInternalIndex(TABLE_WRITTEN_VIS_C_INDEX)].Image = imageOn;
                                row.Cells[table.GetInternalIndex(TABLE_WRITTEN_VIS_F_INDEX)].Image = imageOff;
                                row.Cells[table.GetInternalIndex(TABLE_WRITTEN_VIS_MASK_INDEX)].Image = imageOff;
                                break;
                            case VariableData.VisibilityOption.Hidden:
                                row.Cells[table.GetInternalIndex(TABLE_WRITTEN_VIS_C_INDEX)].Image = imageOff;
                                row.Cells[table.GetInternalIndex(TABLE_WRITTEN_VIS_F_INDEX)].Image = imageOn;
                                row.Cells[table.GetInternalIndex(TABLE_WRITTEN_VIS_MASK_INDEX)].Image = imageOff;
                                break;
                            case VariableData.VisibilityOption.Mask:
                                row.Cells[table.GetInternalIndex(TABLE_WRITTEN_VIS_C_INDEX)].Image = imageOff;
                                row.Cells[table.GetInternalIndex(TABLE_WRITTEN_VIS_F_INDEX)].Image = imageOff;
                                row.Cells[table.GetInternalIndex(TABLE_WRITTEN_VIS_MASK_INDEX)].Image = imageOn;
                                break;
                        }
                    }
                }
            }
        }
        #endregion

        #region Custom methods
        /// <summary>
        /// Update modified column
        /// </summary>
        /// <param name="var">variable</param>
        private void UpdateModifiedColumn(VariableData var)
        {
            // Sets the Mod. image of the variable's row and of the sibling rows under the same
            // Father, using the same name matching as UpdateVisibilityOnGrid. Both fill routines
            // call it after each row is added, and the edit handlers call it after an in-place
            // update.
            Image modifiedImage;
            string modifiedText;

            List<string> children = ((VarManager)varManager).GetChilds(var.Father);

            foreach (Row row in tableModel.Rows)
            {
                string name = row.Cells[table.GetInternalIndex(TABLE_NAME_INDEX)].Text;
                name = name.Replace(var.Father + ".", "");
                if ((var.Name == name) || (children.Contains(name)))
                {
                    // In set 0 the flag comes from the passed variable. It is raised when the
                    // variable manager reports a modification or when the read and written
                    // visibility differ. The Unlock image is paired with a single-space text,
                    // while the cleared state uses the empty image and empty text.
                    if (set == 0)
                    {
                        if (varManager.HasBeenModified(var) || (var.ReadVisibility != var.WriteVisibility))
                        {
                            modifiedImage = plugin.Images[ImageStore.ImageListEnum.Unlock];
                            modifiedText = " ";
                        }
                        else
                        {
                            modifiedImage = plugin.Images[ImageStore.ImageListEnum.Null];
                            modifiedText = "";
                        }
                        Cell cell = row.Cells[table.GetInternalIndex(TABLE_MODIFIED_INDEX)];
                        cell.Image = modifiedImage;
                        cell.Text = modifiedText;
                    }
                    else
                    {
                        // In a set above 0, each matched row looks up its own name in the Easy
                        // list and compares the two values stored for that set. For example,
                        // values 5 and 7 raise the flag, while 7 and 7 clear it. The image is then
                        // padded to the Mod. column's width.
                        Easy easyObj = ConfigStore.EasyObj;
                        int varIndex = easyObj.EasyConf.GetIndex(name);
                        int r;
                        int w;
                        easyObj.GetSetupVariable(set, varIndex, out r, out w);
                        if (r != w)
                        {
                            modifiedImage = plugin.Images[ImageStore.ImageListEnum.Unlock];
                            modifiedText = " ";
                        }
                        else
                        {
                            modifiedImage = plugin.Images[ImageStore.ImageListEnum.Null];
                            modifiedText = "";
                        }
                        Cell cell = row.Cells[table.GetInternalIndex(TABLE_MODIFIED_INDEX2)];
                        cell.Image = modifiedImage;
                        cell.Text = modifiedText;
                        paddingCell(ref cell, modifiedImage, colsWidth[TABLE_MODIFIED_INDEX2]);
                    }
                }
            }
        }

        /// <summary>
        /// Event delegate for custom init before filling the table - call base first
        /// </summary>
        protected override void InitTable()
        {
            // Builds the columns for the current set after the base setup. Each header's length is
            // recorded in wordLenght[len] and len is advanced, so calculateWidth can size the
            // columns from those lengths.
            Util.LogIt(Util.LogLevel.Debug, "VarListCommissioningControl.InitTable");
            // Width available to the columns: the client width minus a vertical scrollbar, so the
            // computed widths still fit beside the scrollbar. The set 0 branch passes this value,
            // and the other branch computes the same expression again.
            int width = ClientRectangle.Width - SystemInformation.VerticalScrollBarWidth;
            Column column = null;
            int[] columnWidths;

            // The base setup runs before any column is added. The options below then turn on
            // tooltips, a centred gradient header, row hot tracking and multi-row selection; the
            // drag and the context menu read that multi-row selection.
            base.InitTable();
            table.EnableToolTips = true;
            table.HeaderRenderer = new GUIEngine.WorkBench.ControlContainer.ListTable.Renderers.GradientHeaderRenderer();
            table.HeaderRenderer.Alignment = ColumnAlignment.Center;
            table.RowHotTracking = true;
            table.MultiSelect = true;
            column = null;
            // The Name column is an image column so each name cell can carry the type icon that
            // the fill passes as GetImage(var.Type).
            column = new ImageColumn(T.Get("%SETUP.LIST_NAME%", "Name"));
            column.Editable = false;
            column.ToolTipText = T.Get("%SETUP.LIST_NAMETIP%", "Variable Name");
            this.columnModel.Columns.Add(column);

            wordLenght[len] = column.Text.Length;
            len++;

            // Description is editable in both layouts, and EditingStopped stores the new text with
            // SetVarUserDescription.
            column = new TextColumn(T.Get("%SETUP.DESCRIPTION%", "Description"));
            column.Editable = true;
            column.ToolTipText = T.Get("%SETUP.LIST_DESCRIPTIONTIP%", "Variable Description");
            this.columnModel.Columns.Add(column);

            wordLenght[len] = column.Text.Length;
            len++;

            // Min and Max are read-only and centred. The fill leaves them blank for bit fields and
            // for variables that do not exist.
            column = new TextColumn(T.Get("%SETUP.LIST_MIN%", "Min"));
            column.Editable = false;
            column.ToolTipText = T.Get("%SETUP.LIST_MINTIP%", "Minimum allowed value");
            column.Alignment = ColumnAlignment.Center;
            this.columnModel.Columns.Add(column);

            wordLenght[len] = column.Text.Length;
            len++;

            column = new TextColumn(T.Get("%SETUP.LIST_MAX%", "Max"));
            column.Editable = false;
            column.ToolTipText = T.Get("%SETUP.LIST_MAXTIP%", "Maximum allowed value");
            column.Alignment = ColumnAlignment.Center;
            this.columnModel.Columns.Add(column);

            wordLenght[len] = column.Text.Length;
            len++;

            // Set 0 adds eight more columns, giving twelve in the order TABLE_READ_INDEX to
            // TABLE_MODIFIED_INDEX. The other branch adds four, giving eight in the order of the
            // INDEX2 constants. The order of the Add calls has to match those constants, because
            // the fill and edit code find cells by them.
            if (set == 0)
            {
                column = new TextColumn(T.Get("%SETUP.LIST_READ%", "Read"));
                column.Editable = false;
                column.ToolTipText = T.Get("%SETUP.LIST_READTIP%", "Value read from device");
                column.Alignment = ColumnAlignment.Center;
                this.columnModel.Columns.Add(column);

                wordLenght[len] = column.Text.Length;
                len++;

                column = new ImageColumn(T.Get("%SETUP.LIST_VISIBILITY%", "Vis."));
                column.Editable = false;
                column.ToolTipText = T.Get("%SETUP.LIST_VISIBILITYTIP%", "Visibility read from device");
                column.Alignment = ColumnAlignment.Center;
                this.columnModel.Columns.Add(column);

                wordLenght[len] = column.Text.Length;
                len++;

                // Separator column with an empty header. Its length is recorded as 1 rather than
                // the header's 0 characters.
                column = new TextColumn("");
                column.Editable = false;
                column.ToolTipText = "";
                column.Alignment = ColumnAlignment.Center;
                this.columnModel.Columns.Add(column);

                wordLenght[len] = 1;
                len++;

                // Written is the only editable value column. EditingStopped validates what is
                // typed here through UpdateVar.
                column = new TextColumn(T.Get("%SETUP.LIST_WRITTEN%", "Written"));
                column.Editable = true;
                column.ToolTipText = T.Get("%SETUP.LIST_WRITTENTIP%", "Value to be written to device");
                column.Alignment = ColumnAlignment.Center;
                this.columnModel.Columns.Add(column);

                wordLenght[len] = column.Text.Length;
                len++;

                // Mask, C and F are image columns that show a tick when the written visibility is
                // Mask, Visible or Hidden respectively, and ClickOnCell sets that visibility from
                // a click on one of them. F alone puts its image on the right instead of centring
                // it.
                column = new ImageColumn(T.Get("%SETUP.LIST_MASK%", "Mask"));
                column.Editable = false;
                column.ToolTipText = T.Get("%SETUP.LIST_MASKTIP%", "Visibility to be written to device");
                column.Alignment = ColumnAlignment.Center;
                this.columnModel.Columns.Add(column);

                wordLenght[len] = column.Text.Length;
                len++;

                column = new ImageColumn(T.Get("%SETUP.LIST_C%", "C"));
                column.Editable = false;
                column.ToolTipText = T.Get("%SETUP.LIST_CTIP%", "Visibility to be written to device");
                column.Alignment = ColumnAlignment.Center;
                this.columnModel.Columns.Add(column);

                wordLenght[len] = column.Text.Length;
                len++;

                column = new ImageColumn(T.Get("%SETUP.LIST_F%", "F"));
                column.Editable = false;
                column.ToolTipText = T.Get("%SETUP.LIST_FTIP%", "Visibility to be written to device");
                column.ImageOnRight = true;
                this.columnModel.Columns.Add(column);

                wordLenght[len] = column.Text.Length;
                len++;

                // Mod. starts empty in every row. UpdateModifiedColumn puts the Unlock image in it
                // once the row is in the table.
                column = new ImageColumn(T.Get("%SETUP.LIST_MODIFIED%", "Mod."));
                column.Editable = false;
                column.ToolTipText = T.Get("%SETUP.LIST_MODIFIEDTIP%", "Value is modified");
                column.Alignment = ColumnAlignment.Center;
                this.columnModel.Columns.Add(column);

                wordLenght[len] = column.Text.Length;
                len++;

                columnWidths = new int[this.columnModel.Columns.Count];
                for (int i = 0; i < this.columnModel.Columns.Count; i++)
                {
                    columnWidths[i] = (this.columnModel.Columns[i].Text.Length == 0 ? 1 : this.columnModel.Columns[i].Text.Length);
                }

                // One flag per column, in column order: true for Vis., Mask, C, F and Mod., the
                // columns that hold only images.
                this.imageColumn = new bool[] { false, false, false, false, false, true, false, false, true, true, true, true };
                // Column widths are computed from the available width and the header lengths
                // recorded above. The fill pads images with colsWidth[columnIndex], so this has to
                // run before any row is built.
                this.colsWidth = calculateWidth(width, wordLenght, len);

                // One flag per column: true for Name, Description, Min, Max, Read and Written;
                // false for Vis., the separator, Mask, C, F and Mod.
                this.colsFixed = new bool[] { true, true, true, true, true, false, false, true, false, false, false, false };
            }
            else
            {
                // Sets above 0 keep Read, the separator, Written and Mod., and the read and
                // written values both come from the chosen set.
                column = new TextColumn(T.Get("%SETUP.LIST_READ%", "Read"));
                column.Editable = false;
                column.ToolTipText = T.Get("%SETUP.LIST_READTIP%", "Value read from device");
                column.Alignment = ColumnAlignment.Center;
                this.columnModel.Columns.Add(column);

                wordLenght[len] = column.Text.Length;
                len++;

                column = new TextColumn("");
                column.Editable = false;
                column.ToolTipText = "";
                column.Alignment = ColumnAlignment.Center;
                this.columnModel.Columns.Add(column);

                wordLenght[len] = 1;
                len++;

                column = new TextColumn(T.Get("%SETUP.LIST_WRITTEN%", "Written"));
                column.Editable = true;
                column.ToolTipText = T.Get("%SETUP.LIST_WRITTENTIP%", "Value to be written to device");
                column.Alignment = ColumnAlignment.Center;
                this.columnModel.Columns.Add(column);

                wordLenght[len] = column.Text.Length;
                len++;

                column = new ImageColumn(T.Get("%SETUP.LIST_MODIFIED%", "Mod."));
                column.Editable = false;
                column.ToolTipText = T.Get("%SETUP.LIST_MODIFIEDTIP%", "Value is modified");
                column.Alignment = ColumnAlignment.Center;
                this.columnModel.Columns.Add(column);

                wordLenght[len] = column.Text.Length;
                len++;

                columnWidths = new int[this.columnModel.Columns.Count];
                for (int i = 0; i < this.columnModel.Columns.Count; i++)
                {
                    columnWidths[i] = (this.columnModel.Columns[i].Text.Length == 0 ? 1 : this.columnModel.Columns[i].Text.Length);
                }

                // Only Mod., at position 7, holds images in this layout.
                this.imageColumn = new bool[] { false, false, false, false, false, false, false, true };
                this.colsWidth = calculateWidth(ClientRectangle.Width - SystemInformation.VerticalScrollBarWidth, wordLenght, len);

                // True for Name, Description, Min, Max, Read and Mod.; false for the separator and
                // Written.
                this.colsFixed = new bool[] { true, true, true, true, true, false, false, true };
            }
        }

        /// <summary>
        /// Custom fill interface - make sure to call base first
        /// </summary>
        protected override void FillTableReal()
        {
            // The base fill runs first, then the routine for the current set builds the rows. Both
            // routines hand each step to PerformAction the same way.
            Util.LogIt(Util.LogLevel.Debug, "VarListCommissioningControl.FillTableReal");
            base.FillTableReal();

            if (set == 0)
            {
                FillTableRealMainSet();
            }
            else
            {
                FillTableRealCustomSet();
            }
        }

        /// <summary>
        /// Fill table for the main set
        /// </summary>
        private void FillTableRealMainSet()
        {
            // Builds one row per name from the variable manager's filtered list, with the cells in
            // the table's current column order. It hands Start, each Row and Finish to
            // PerformAction.
            Util.LogIt(Util.LogLevel.Debug, "VarListCommissioningControl.FillTableRealMainSet");
            DateTime start = DateTime.Now;
            ICollection<string> varsFiltered = varManager.GetFiltered();
            int count = varsFiltered.Count;
            VariableData var;
            int i;

            // Control.Invoke needs a window handle, so before the handle exists the step goes
            // through Invoker.Instance.MainInvoke instead. The same choice is made for every step
            // of the fill.
            if (base.IsHandleCreated)
            {
                Invoke((PerformActionDelegate)PerformAction, (Actions.Start), 0, count, null);
            }
            else
            {
                Invoker.Instance.MainInvoke((PerformActionDelegate)PerformAction, (Actions.Start), 0, count, null);
            }
            i = 0;
            foreach (int t in this.table.ColumnOrder)
            {
            }

            // Each cell is built by switching on the logical column number, and cells are appended
            // in ColumnOrder order. So the k-th cell of the row holds the column that ColumnOrder
            // lists k-th.
            foreach (string name in varsFiltered)
            {
                Image image;

                var = varManager.GetVarData(name);
                Row row = new Row();
                bool visible = false;

                foreach (int columnIndex in this.table.ColumnOrder)
                {
                    // A stop request is checked before every cell. Returning here leaves the rows
                    // added so far on the grid and sends no Finish step.
                    if (bStopFill)
                    {
                        return;
                    }
                    Cell curCell = null;
                    string printName = var.Name;
                    // The variable's visibility address decides the visibility cells below: a
                    // negative value leaves them blank unless the variable has a Father.
                    int addr = ConfigStore.GetVisibilityAddress(var);
                    switch (columnIndex)
                    {
                        case TABLE_NAME_INDEX: //Name
                            // Child variables show as "Father.Name"; for example, Father "G" and
                            // Name "A" give "G.A". This text is what the click, selection and edit
                            // handlers read back from the Name cell.
                            if (var.Father != "")
                            {
                                printName = var.Father + "." + printName;
                            }
                            curCell = new Cell(printName, GetImage(var.Type));
                            break;
                        case TABLE_DESCRIPTION_INDEX: //Description
                            curCell = new Cell(var.Description);
                            break;
                        case TABLE_MIN_INDEX: //Min
                            // Limits are shown only for existing variables that are not bit
                            // fields. The limit is cast to int and formatted with VarToShow, and
                            // MinRifName, when present, becomes the tooltip.
                            if (((var.RW != VariableData.ReadWriteMode.NotExisting) && (var.Type != VariableData.VarType.BitField)))
                            {
                                curCell = new Cell(varManager.VarToShow(var, false, (int)var.Min));
                                if (var.MinRifName != "")
                                {
                                    curCell.ToolTipText = var.MinRifName;
                                }
                            }
                            else
                            {
                                curCell = new Cell();
                            }
                            break;
                        case TABLE_MAX_INDEX: //Max
                            // Same rule as Min, using Max and MaxRifName.
                            if (((var.RW != VariableData.ReadWriteMode.NotExisting) && (var.Type != VariableData.VarType.BitField)))
                            {
                                curCell = new Cell(varManager.VarToShow(var, false, (int)var.Max));
                                if (var.MaxRifName != "")
                                {
                                    curCell.ToolTipText = var.MaxRifName;
                                }
                            }
                            else
                            {
                                curCell = new Cell();
                            }
                            break;
                        case TABLE_READ_INDEX: //Read
                            // Bit fields show the short text of the read value after
                            // ApplyOnShowRule, with the long text as tooltip; a new
                            // ReleInOutManager is made for each such cell. Other existing
                            // variables are formatted with VarToShow, and non-existing ones stay
                            // blank. The colour always comes from GetReadCellColor.
                            if (var.Type == VariableData.VarType.BitField)
                            {
                                SettingsManager sets = ConfigStore.Settings;
                                ReleInOutManager releInOutManager = new ReleInOutManager(sets, varManager);
                                int value = releInOutManager.ApplyOnShowRule(var.Name, var.ReadValue);
                                curCell = new Cell(releInOutManager.GetShortText(var, value));
                                curCell.ToolTipText = releInOutManager.GetLongText(var, value);
                            }
                            else if (var.RW != VariableData.ReadWriteMode.NotExisting)
                            {
                                curCell = new Cell(varManager.VarToShow(var, true, var.ReadValue));
                            }
                            else
                            {
                                curCell = new Cell();
                            }
                            curCell.ForeColor = var.GetReadCellColor();
                            break;
                        case TABLE_READ_VIS_INDEX: //Read Visibility
                            // The eye image follows ReadVisibility: red for Hidden, black for
                            // Mask, green for Visible and none otherwise. It is padded to the
                            // column width and centred.
                            if ((var.Father != "") || (addr >= 0))
                            {
                                Image visImg = null;
                                switch (var.ReadVisibility)
                                {
                                    case VariableData.VisibilityOption.Hidden:
                                        visImg = plugin.Images[ImageStore.ImageListEnum.EyeRed];
                                        break;
                                    case VariableData.VisibilityOption.Mask:
                                        visImg = plugin.Images[ImageStore.ImageListEnum.EyeBlack];
                                        break;
                                    case VariableData.VisibilityOption.Visible:
                                        visImg = plugin.Images[ImageStore.ImageListEnum.EyeGreen];
                                        break;
                                    default:
                                        visImg = null;
                                        break;
                                }
                                curCell = createPaddingCell(visImg, colsWidth[columnIndex]);
                                centerImageOnCell(table.ColumnModel.Columns[columnIndex], ref curCell);
                            }
                            else
                            {
                                curCell = new Cell();
                            }
                            break;
                        case TABLE_SEPARATOR: //Separator
                            curCell = new Cell("|");
                            break;
                        case TABLE_WRITTEN_INDEX: //Written
                            // Same text rule as Read, applied to WriteValue. Bold marks a value
                            // the variable manager reports as modified. The cell is enabled only
                            // for a non-bit-field ReadWrite variable with a non-negative address.
                            if (var.Type == VariableData.VarType.BitField)
                            {
                                SettingsManager sets = ConfigStore.Settings;
                                ReleInOutManager releInOutManager = new ReleInOutManager(sets, varManager);
                                int value = releInOutManager.ApplyOnShowRule(var.Name, var.WriteValue);
                                curCell = new Cell(releInOutManager.GetShortText(var, value));
                                curCell.ToolTipText = releInOutManager.GetLongText(var, value);
                            }
                            else if (var.RW != VariableData.ReadWriteMode.NotExisting)
                            {
                                curCell = new Cell(varManager.VarToShow(var, false, var.WriteValue));
                            }
                            else
                            {
                                curCell = new Cell();
                            }
                            if (varManager.HasBeenModified(var))
                            {
                                curCell.Font = new Font(Font, FontStyle.Bold);
                            }
                            else
                            {
                                curCell.Font = new Font(Font, FontStyle.Regular);
                            }
                            curCell.ForeColor = var.GetWriteCellColor();
                            curCell.Enabled = ((var.Type != VariableData.VarType.BitField) && (var.RW == VariableData.ReadWriteMode.ReadWrite) && (ConfigStore.GetAddress(var) >= 0));
                            break;
                        case TABLE_WRITTEN_VIS_MASK_INDEX: //Written Visibility mask
                            // visible needs a non-bit-field variable with a visibility address.
                            // The tick appears only when WriteVisibility is Mask, and it is drawn
                            // disabled when visible is false. For example, a child variable with
                            // Father "G", address -1 and visibility Mask gets the disabled tick in
                            // a disabled cell. A variable with no Father and address -1 gets an
                            // empty disabled cell.
                            if ((var.Father != "") || (addr >= 0))
                            {
                                visible = ((var.Type != VariableData.VarType.BitField) && (addr >= 0));
                                if ((var.WriteVisibility == VariableData.VisibilityOption.Mask) && (var.Type != VariableData.VarType.BitField))
                                {
                                    if (visible)
                                    {
                                        image = plugin.Images[ImageStore.ImageListEnum.vote];
                                    }
                                    else
                                    {
                                        image = plugin.Images[ImageStore.ImageListEnum.voteDisabled];
                                    }
                                }
                                else
                                {
                                    image = plugin.Images[ImageStore.ImageListEnum.Null];
                                }
                                curCell = createPaddingCell(image, colsWidth[columnIndex]);
                                centerImageOnCell(table.ColumnModel.Columns[columnIndex], ref curCell);
                                curCell.Enabled = visible;
                            }
                            else
                            {
                                curCell = new Cell();
                                curCell.Enabled = false;
                            }
                            centerImageOnCell(table.ColumnModel.Columns[columnIndex], ref curCell);
                            curCell.ImageSizeMode = ImageSizeMode.AutoSize;
                            break;
                        case TABLE_WRITTEN_VIS_C_INDEX: //Written Visibility On
                            // Same rule as the Mask column, for WriteVisibility Visible.
                            if ((var.Father != "") || (addr >= 0))
                            {
                                visible = ((var.Type != VariableData.VarType.BitField) && (addr >= 0));
                                if ((var.WriteVisibility == VariableData.VisibilityOption.Visible) && (var.Type != VariableData.VarType.BitField))
                                {
                                    if (visible)
                                    {
                                        image = plugin.Images[ImageStore.ImageListEnum.vote];
                                    }
                                    else
                                    {
                                        image = plugin.Images[ImageStore.ImageListEnum.voteDisabled];
                                    }
                                }
                                else
                                {
                                    image = plugin.Images[ImageStore.ImageListEnum.Null];
                                }
                                curCell = createPaddingCell(image, colsWidth[columnIndex]);
                                curCell.Enabled = visible;
                            }
                            else
                            {
                                curCell = new Cell();
                                curCell.Enabled = false;
                            }
                            centerImageOnCell(table.ColumnModel.Columns[columnIndex], ref curCell);
                            curCell.ImageSizeMode = ImageSizeMode.AutoSize;
                            break;
                        case TABLE_WRITTEN_VIS_F_INDEX: //Written Visibility Off
                            // Same rule again, for WriteVisibility Hidden.
                            if ((var.Father != "") || (addr >= 0))
                            {
                                visible = ((var.Type != VariableData.VarType.BitField) && (addr >= 0));
                                if ((var.WriteVisibility == VariableData.VisibilityOption.Hidden) && (var.Type != VariableData.VarType.BitField))
                                {
                                    if (visible)
                                    {
                                        image = plugin.Images[ImageStore.ImageListEnum.vote];
                                    }
                                    else
                                    {
                                        image = plugin.Images[ImageStore.ImageListEnum.voteDisabled];
                                    }
                                }
                                else
                                {
                                    image = plugin.Images[ImageStore.ImageListEnum.Null];
                                }
                                curCell = createPaddingCell(image, colsWidth[columnIndex]);
                                curCell.Enabled = visible;
                            }
                            else
                            {
                                curCell = new Cell();
                                curCell.Enabled = false;
                            }
                            centerImageOnCell(table.ColumnModel.Columns[columnIndex], ref curCell);
                            curCell.ImageSizeMode = ImageSizeMode.AutoSize;
                            break;
                        case TABLE_MODIFIED_INDEX: //Modified
                            // Left empty here; UpdateModifiedColumn fills it after the row reaches
                            // the table.
                            curCell = createPaddingCell((Image)null, colsWidth[columnIndex]);
                            centerImageOnCell(table.ColumnModel.Columns[columnIndex], ref curCell);
                            break;
                    }
                    row.Cells.Add(curCell);
                }
                // The Row step adds the row to tableModel.Rows. UpdateModifiedColumn runs
                // afterwards because it finds its rows by scanning tableModel.Rows. It rescans the
                // whole table for every variable, so the cost of a fill grows roughly with the
                // square of the row count.
                if (base.IsHandleCreated)
                {
                    Invoke((PerformActionDelegate)PerformAction, (Actions.Row), i, count, row);
                }
                else
                {
                    Invoker.Instance.MainInvoke((PerformActionDelegate)PerformAction, (Actions.Row), i, count, row);
                }
                UpdateModifiedColumn(var);
                i++;
            }
            if (base.IsHandleCreated)
            {
                // Finish carries count as both index and total.
                Invoke((PerformActionDelegate)PerformAction, (Actions.Finish), count, count, null);
            }
            else
            {
                Invoker.Instance.MainInvoke((PerformActionDelegate)PerformAction, (Actions.Finish), count, count, null);
            }
            DateTime.Now.Subtract(start);
        }

        /// <summary>
        /// Builds the rows for a set above 0 from the Easy list in list order, index 0 to
        /// GetVarCount minus 1, so the variable manager's filter plays no part here. Limits, read
        /// values and written values are taken from the chosen set where the Easy list has them.
        /// </summary>
        private void FillTableRealCustomSet()
        {
            Util.LogIt(Util.LogLevel.Debug, "VarListCommissioningControl.FillTableRealCustomSet");
            DateTime start = DateTime.Now;

            Easy easyObj = ConfigStore.EasyObj;
            int count = easyObj.EasyConf.GetVarCount();

            if (base.IsHandleCreated)
            {
                Invoke((PerformActionDelegate)PerformAction, (Actions.Start), 0, count, null);
            }
            else
            {
                Invoker.Instance.MainInvoke((PerformActionDelegate)PerformAction, (Actions.Start), 0, count, null);
            }

            for (int i = 0; i < count; i++)
            {
                VariableData var = varManager.GetVarData(easyObj.EasyConf.GetName(i));
                Row curRow = new Row();

                foreach (int columnIndex in this.table.ColumnOrder)
                {
                    // As in the main fill, a stop request returns before Finish is sent.
                    if (bStopFill)
                    {
                        return;
                    }

                    Cell curCell = null;
                    string printName = var.Name;

                    switch (columnIndex)
                    {
                        case TABLE_NAME_INDEX: //Name
                            if (var.Father != "")
                            {
                                printName = var.Father + "." + printName;
                            }
                            curCell = new Cell(printName, GetImage(var.Type));
                            break;
                        case TABLE_DESCRIPTION_INDEX: //Description
                            curCell = new Cell(var.Description);
                            break;
                        case TABLE_MIN_INDEX: //Min
                            // The shown minimum is the static Min, unless MinRifName names a
                            // variable in the Easy list; then it is that variable's written value
                            // in this set. For example, Min 0 with MinRifName "X", whose written
                            // value in set 2 is 10, shows 10 in set 2 with "X" as tooltip.
                            if (((var.RW != VariableData.ReadWriteMode.NotExisting) && (var.Type != VariableData.VarType.BitField)))
                            {
                                int min = (int)var.Min;
                                string desc = "";
                                if (var.MinRifName != "")
                                {
                                    desc = var.MinRifName;
                                    if (easyObj.EasyConf.Contains(var.MinRifName))
                                    {
                                        easyObj.GetSetupVariable(set, easyObj.EasyConf.GetIndex(var.MinRifName), out int r, out int w);
                                        min = w;
                                    }
                                }
                                curCell = new Cell(varManager.VarToShow(var, false, min));
                                curCell.ToolTipText = desc;
                            }
                            else
                            {
                                curCell = new Cell();
                            }
                            break;
                        case TABLE_MAX_INDEX: //Max
                            // Same rule for the maximum, through MaxRifName.
                            if (((var.RW != VariableData.ReadWriteMode.NotExisting) && (var.Type != VariableData.VarType.BitField)))
                            {
                                int max = (int)var.Max;
                                string desc = "";
                                if (var.MaxRifName != "")
                                {
                                    desc = var.MaxRifName;
                                    if (easyObj.EasyConf.Contains(var.MaxRifName))
                                    {
                                        easyObj.GetSetupVariable(set, easyObj.EasyConf.GetIndex(var.MaxRifName), out int r, out int w);
                                        max = w;
                                    }
                                }
                                curCell = new Cell(varManager.VarToShow(var, false, max));
                                curCell.ToolTipText = desc;
                            }
                            else
                            {
                                curCell = new Cell();
                            }
                            break;
                        case TABLE_READ_INDEX2: //Read
                            if (var.Type == VariableData.VarType.BitField)
                            {
                                // The Easy list is looked up by printName, which is the plain name
                                // here: the "Father." prefix is added in the name column only.
                                easyObj.GetSetupVariable(set, easyObj.EasyConf.GetIndex(printName), out int r, out int w);
                                SettingsManager sets = ConfigStore.Settings;
                                ReleInOutManager releInOutManager = new ReleInOutManager(sets, varManager);
                                // Bit fields pass the set's read value, the first output of
                                // GetSetupVariable, through ApplyOnShowRule and show its short and
                                // long texts.
                                int value = releInOutManager.ApplyOnShowRule(var.Name, r);
                                curCell = new Cell(releInOutManager.GetShortText(var, value));
                                curCell.ToolTipText = releInOutManager.GetLongText(var, value);
                            }
                            else if (var.RW != VariableData.ReadWriteMode.NotExisting)
                            {
                                // Other existing variables show the set's read value formatted as
                                // a read value.
                                easyObj.GetSetupVariable(set, easyObj.EasyConf.GetIndex(printName), out int r, out int w);
                                curCell = new Cell(varManager.VarToShow(var, true, r));
                            }
                            else
                            {
                                curCell = new Cell();
                            }
                            curCell.ForeColor = var.GetReadCellColor();
                            break;
                        case TABLE_SEPARATOR2: //Separator
                            curCell = new Cell("|");
                            break;
                        case TABLE_WRITTEN_INDEX2: //Written
                            if (var.Type == VariableData.VarType.BitField)
                            {
                                easyObj.GetSetupVariable(set, easyObj.EasyConf.GetIndex(printName), out int r, out int w);
                                SettingsManager sets = ConfigStore.Settings;
                                ReleInOutManager releInOutManager = new ReleInOutManager(sets, varManager);
                                // The Written cell uses the second output of GetSetupVariable, the
                                // set's written value, in the same way.
                                int value = releInOutManager.ApplyOnShowRule(var.Name, w);
                                curCell = new Cell(releInOutManager.GetShortText(var, value));
                                curCell.ToolTipText = releInOutManager.GetLongText(var, value);
                            }
                            else if (var.RW != VariableData.ReadWriteMode.NotExisting)
                            {
                                easyObj.GetSetupVariable(set, easyObj.EasyConf.GetIndex(printName), out int r, out int w);
                                curCell = new Cell(varManager.VarToShow(var, false, w));
                            }
                            else
                            {
                                curCell = new Cell();
                            }
                            // Colours here are fixed instead of coming from GetWriteCellColor:
                            // dark red and bold when the Easy object reports a modification for
                            // this set, dark green and regular otherwise.
                            if (easyObj.HasBeenModified(set, var.Name))
                            {
                                curCell.Font = new Font(Font, FontStyle.Bold);
                                curCell.ForeColor = Color.DarkRed;
                            }
                            else
                            {
                                curCell.Font = new Font(Font, FontStyle.Regular);
                                curCell.ForeColor = Color.DarkGreen;
                            }
                            curCell.Enabled = ((var.Type != VariableData.VarType.BitField) && (var.RW == VariableData.ReadWriteMode.ReadWrite) && (ConfigStore.GetAddress(var) >= 0));
                            break;
                        // 7 is TABLE_MODIFIED_INDEX2.
                        case 7: //Modified
                            curCell = createPaddingCell((Image)null, colsWidth[columnIndex]);
                            centerImageOnCell(table.ColumnModel.Columns[columnIndex], ref curCell);
                            break;
                    }
                    curRow.Cells.Add(curCell);
                }

                if (base.IsHandleCreated)
                {
                    Invoke((PerformActionDelegate)PerformAction, (Actions.Row), i, count, curRow);
                }
                else
                {
                    Invoker.Instance.MainInvoke((PerformActionDelegate)PerformAction, (Actions.Row), i, count, curRow);
                }
                // With set above 0, this compares the two values each matched row holds for the
                // set.
                UpdateModifiedColumn(var);
            }

            if (base.IsHandleCreated)
            {
                Invoke((PerformActionDelegate)PerformAction, (Actions.Finish), count, count, null);
            }
            else
            {
                Invoker.Instance.MainInvoke((PerformActionDelegate)PerformAction, (Actions.Finish), count, count, null);
            }
            DateTime.Now.Subtract(start);

        }

        /// <summary>
        /// Event delegate for a selection on a cell - make sure to call base first
        /// </summary>
        /// <param name="rowIndex">Row index</param>
        protected override void SelectRow(int rowIndex)
        {
            // Runs the base selection first, then reports the variable whose Name text the row
            // shows. A null row raises nothing.
            base.SelectRow(rowIndex);
            Row row = tableModel.Rows[rowIndex];
            if (row != null)
            {
                OnSelectedVariable(varManager.GetVarData(row.Cells[table.GetInternalIndex(TABLE_NAME_INDEX)].Text));
            }
        }

        /// <summary>
        /// Event delegate for a mouse down event
        /// </summary>
        /// <param name="row">Row index</param>
        /// <param name="col">Column index</param>
        /// <param name="button">Mouse button</param>
        /// <param name="location">Location</param>
        protected override void MouseDownOnCell(int row, int col, MouseButtons button, Point location)
        {
            // Only plain presses are handled here; with Shift or Ctrl held, only the base handling
            // runs.
            base.MouseDownOnCell(row, col, button, location);

            if ((!this.shift) && (!this.ctrl))
            {
                Util.LogIt(Util.LogLevel.Debug, "VarListCommissioningControl.table_CellMouseDown");

                if (button == MouseButtons.Left)
                {
                    // A left press reports the variable under the cursor before anything else.
                    OnSelectedVariable(varManager.GetVarData(table.TableModel.Rows[row].Cells[table.GetInternalIndex(TABLE_NAME_INDEX)].Text));

                    // A press on an unselected row replaces the selection with that whole row. A
                    // press on a row already selected keeps the multi-row selection, so several
                    // rows can be dragged or passed to the menu.
                    if (!table.TableModel.Selections.IsRowSelected(row))
                    {
                        table.TableModel.Selections.Clear();
                        table.TableModel.Selections.AddCells(row, 0, row, table.ColumnCount - 1);
                    }

                    // In a set above 0 the left press starts a drag. The distinct name texts of
                    // all selected rows go to movingVars in selection order, and the hand cursor
                    // shows until MouseUpOnCell resets it.
                    if (set > 0)
                    {
                        List<string> varNames = new List<string>();
                        foreach (Row r in table.TableModel.Selections.SelectedItems)
                        {
                            if (!varNames.Contains(r.Cells[table.GetInternalIndex(TABLE_NAME_INDEX)].Text))
                            {
                                varNames.Add(r.Cells[table.GetInternalIndex(TABLE_NAME_INDEX)].Text);
                            }
                        }
                        movingVars = varNames.ToArray();
                        movingSourceRow = row;
                        Cursor.Current = Cursors.Hand;
                    }
                }
                else if (button == MouseButtons.Right)
                {
                    if (!table.TableModel.Selections.IsRowSelected(row))
                    {
                        table.TableModel.Selections.Clear();
                        table.TableModel.Selections.AddCells(row, 0, row, table.ColumnCount - 1);
                    }
                    selectedVarNames = new List<string>();
                    // Child rows show "Father.Name"; the list keeps the variable's own name, as
                    // the Easy list and the var manager do.
                    foreach (Row r in table.TableModel.Selections.SelectedItems)
                    {
                        string text = r.Cells[table.GetInternalIndex(TABLE_NAME_INDEX)].Text;
                        // IndexOf returns -1 when there is no dot, so "A" stays "A", while "G.A"
                        // becomes "A".
                        selectedVarNames.Add(text.Substring(text.IndexOf('.') + 1));
                    }

                    // A new menu is built for every right-click from the names just collected, and
                    // shown at the press position in screen coordinates.
                    ContextMenuStrip cs = ShowMenu();
                    cs.Show(PointToScreen(location));
                }
            }
        }

        /// <summary>
        /// Event delegate for a mouse up event
        /// </summary>
        /// <param name="row">Row index</param>
        /// <param name="col">Column index</param>
        /// <param name="button">Mouse button</param>
        /// <param name="location">Location</param>
        protected override void MouseUpOnCell(int row, int col, MouseButtons button, Point location)
        {
            // Ends a drag started in MouseDownOnCell. Only sets above 0 use drags, and every mouse
            // up there clears the drag state, even when nothing moves.
            base.MouseUpOnCell(row, col, button, location);

            if (set > 0)
            {
                if ((!this.shift) && (!this.ctrl) && (button == MouseButtons.Left) && (movingVars != null))
                {
                    // The drop row comes from the release position; a negative index moves
                    // nothing.
                    int rowDestination = this.table.RowIndexAt(location);
                    if (rowDestination >= 0)
                    {
                        string varDestination = tableModel.Rows[rowDestination].Cells[table.GetInternalIndex(TABLE_NAME_INDEX)].Text;
                        // Dropping a single variable on its own row is ignored. Any other drop
                        // moves every dragged name relative to the destination name with MoveVar.
                        if ((movingVars.Length != 1) || (varDestination != movingVars[0]))
                        {
                            // When the drop row lies below the source row, the names are moved in
                            // reverse order, so the order of the MoveVar calls follows the drag
                            // direction. The grid is then rebuilt from the reordered list.
                            if (rowDestination > movingSourceRow)
                            {
                                Array.Reverse(movingVars);
                            }
                            Easy easyObj = ConfigStore.EasyObj;
                            foreach (string varName in movingVars)
                            {
                                easyObj.EasyConf.MoveVar(varName, varDestination);
                            }
                            FillTable();
                        }
                    }
                }
                movingVars = null;
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Event delegate for a editing stop event
        /// </summary>
        /// <param name="sender">Generic sender</param>
        /// <param name="e">Events related</param>
        protected override void EditingStopped(object sender, CellEditEventArgs e)
        {

            // The row's Name text identifies the variable. The Description column is saved in
            // either layout, and the Written column is validated through UpdateVar in set 0 or
            // UpdateEasyVar otherwise. The base handling always runs last.
            Row row = table.TableModel.Rows[e.Row];
            string varName = row.Cells[table.GetInternalIndex(TABLE_NAME_INDEX)].Text;
            if (e.Column == table.GetInternalIndex(TABLE_DESCRIPTION_INDEX))
            {
                varManager.SetVarUserDescription(varName, ((TextCellEditor)e.Editor).TextBox.Text);
            }
            else if (set == 0)
            {
                if (e.Column == table.GetInternalIndex(TABLE_WRITTEN_INDEX))
                {
                    VariableData var = varManager.GetVarData(varName);
                    string text = ((TextCellEditor)e.Editor).TextBox.Text;
                    // UpdateVar returns an empty string when the value was accepted and stored, or
                    // else the message to show.
                    string res = UpdateVar(var, text);
                    // Listeners are told before the result is checked, so they hear about rejected
                    // input as well.
                    if (OnModifiedVariable != null)
                    {
                        OnModifiedVariable(var);
                    }
                    if (res == "")
                    {
                        // CheckMinMax runs after every accepted value and may open dialogs for
                        // variables left out of range. When the variable is forced or CheckMinMax
                        // returns true, the edited cell and the sort column and order are saved
                        // and the whole grid is refilled. Otherwise only this Written cell and the
                        // Mod. column are redrawn.
                        bool minMax = CheckMinMax();
                        if (var.Force || minMax)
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
                            Cell cell = row.Cells[table.GetInternalIndex(TABLE_WRITTEN_INDEX)];
                            cell.Text = varManager.VarToShow(var, false, var.WriteValue);
                            cell.ForeColor = var.GetWriteCellColor();
                            if (varManager.HasBeenModified(var))
                            {
                                cell.Font = new Font(Font, FontStyle.Bold);
                            }
                            else
                            {
                                cell.Font = new Font(Font, FontStyle.Regular);
                            }
                            UpdateModifiedColumn(var);
                        }
                    }
                    else
                    {
                        // A rejected value shows the message, marks the inline validation as
                        // failed and cancels the edit.
                        MessageBox.Show(this, res, T.Get("%SETUP.VALUENOTVALID%", "Value not valid"), MessageBoxButtons.OK, MessageBoxIcon.Warning);

                        EditInLineValidationFail = true;
                        e.Cancel = true;
                    }
                }
            }
            else
            {
                if (e.Column == table.GetInternalIndex(TABLE_WRITTEN_INDEX2))
                {
                    // The same flow for a set above 0, storing into the Easy set through
                    // UpdateEasyVar.
                    VariableData var = varManager.GetVarData(varName);
                    string text = ((TextCellEditor)e.Editor).TextBox.Text;
                    string res = UpdateEasyVar(var, text);
                    if (OnModifiedVariable != null)
                    {
                        OnModifiedVariable(var);
                    }
                    if (res == "")
                    {
                        bool minMax = CheckMinMax();
                        if (var.Force || minMax)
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
                            Easy easyObj = ConfigStore.EasyObj;
                            Cell cell = row.Cells[table.GetInternalIndex(TABLE_WRITTEN_INDEX2)];
                            // The redrawn text is the written value the set now holds, looked up
                            // by the variable's plain name.
                            easyObj.GetSetupVariable(set, easyObj.EasyConf.GetIndex(var.Name), out int r, out int w);
                            cell.Text = varManager.VarToShow(var, false, w);
                            cell.ForeColor = var.GetWriteCellColor();
                            if (easyObj.HasBeenModified(set, var.Name))
                            {
                                cell.Font = new Font(Font, FontStyle.Bold);
                            }
                            else
                            {
                                cell.Font = new Font(Font, FontStyle.Regular);
                            }
                            UpdateModifiedColumn(var);
                        }
                    }
                    else
                    {
                        MessageBox.Show(this, res, T.Get("%SETUP.VALUENOTVALID%", "Value not valid"), MessageBoxButtons.OK, MessageBoxIcon.Warning);

                        EditInLineValidationFail = true;
                        e.Cancel = true;
                    }
                }
            }
            base.EditingStopped(sender, e);
        }

        /// <summary>
        /// Opens the min/max dialog for one variable of the main set; with UpdateVarAfterEdit true,
        /// the dialog writes the chosen value into the variable itself. A forced variable triggers
        /// a full refill. Otherwise the Written cell is rewritten on rows whose Name text equals
        /// varName exactly.
        /// </summary>
        private void FixOutOfRange(string varName)
        {
            VariableData var = plugin.VarManager.GetVarData(varName);
            VarEditMinMax minMax = new VarEditMinMax();
            minMax.Variable = var;
            minMax.VarManager = varManager;
            minMax.UpdateVarAfterEdit = true;
            minMax.StartPosition = FormStartPosition.CenterParent;
            minMax.ShowDialog();
            if (var.Force)
            {
                // Force value with min and max
                FillTable();
            }
            else
            {
                Cell cell;
                foreach (Row row in tableModel.Rows)
                {
                    cell = row.Cells[table.GetInternalIndex(TABLE_NAME_INDEX)];
                    if (cell.Text == varName)
                    {
                        row.Cells[table.GetInternalIndex(TABLE_WRITTEN_INDEX)].Text = varManager.VarToShow(var, false, var.WriteValue);
                    }
                }
            }
        }

        /// <summary>
        /// Shorthand for the current set.
        /// </summary>
        private void FixEasyOutOfRange(string varName)
        {
            FixEasyOutOfRange(set, varName);
        }

        /// <summary>
        /// Lets the user correct one variable of a given Easy set. The dialog gets the variable
        /// plus AltMin and AltMax, which are the set's written values of its MinRifName and
        /// MaxRifName variables when those are in the Easy list. With UpdateVarAfterEdit false, the
        /// dialog's Value is stored as the set's written value, keeping the read value fetched at
        /// the start.
        /// </summary>
        private void FixEasyOutOfRange(int setNr, string varName)
        {
            Util.LogIt(Util.LogLevel.Debug, "VarListCommissioningControl.FixEasyOutOfRange VarName:{0}", varName);
            Easy easyObj = ConfigStore.EasyObj;
            int r, val;
            easyObj.GetSetupVariable(setNr, easyObj.EasyConf.GetIndex(varName), out r, out val);
            VariableData var = plugin.VarManager.GetVarData(varName);
            VarEditMinMax minMax = new VarEditMinMax();
            minMax.Variable = var;
            int r1, r2;
            if ((var.MinRifName != "") && easyObj.EasyConf.Contains(var.MinRifName))
            {
                easyObj.GetSetupVariable(setNr, easyObj.EasyConf.GetIndex(var.MinRifName), out r1, out r2);
                minMax.AltMin = r2;
            }

            if ((var.MaxRifName != "") && easyObj.EasyConf.Contains(var.MaxRifName))
            {
                easyObj.GetSetupVariable(setNr, easyObj.EasyConf.GetIndex(var.MaxRifName), out r1, out r2);
                minMax.AltMax = r2;
            }

            minMax.VarManager = varManager;
            minMax.UpdateVarAfterEdit = false;
            minMax.StartPosition = FormStartPosition.CenterParent;
            minMax.ShowDialog();
            val = minMax.Value;
            easyObj.SetSetupVariable(setNr, easyObj.EasyConf.GetIndex(varName), r, val);
            // A forced variable triggers a full refill; otherwise rows whose Name text equals
            // varName get the new value's text.
            if (var.Force)
            {
                // Force value with min and max
                FillTable();
            }
            else
            {
                Cell cell;
                foreach (Row row in tableModel.Rows)
                {
                    cell = row.Cells[table.GetInternalIndex(TABLE_NAME_INDEX)];
                    if (cell.Text == varName)
                    {
                        row.Cells[table.GetInternalIndex(TABLE_WRITTEN_INDEX)].Text = varManager.VarToShow(var, false, val);
                    }
                }
            }
        }

        /// <summary>
        /// Validates typed text for a main-set variable and stores it. Returns an empty string on
        /// success, otherwise the message for the user.
        /// </summary>
        private string UpdateVar(VariableData var, string value)
        {
            Util.LogIt(Util.LogLevel.Debug, "VarListCommissioningControl.UpdateVar Var:{0} Value:{1}", var.ToString(), value);
            string message = "";
            switch (var.Type)
            {
                case VariableData.VarType.Analog:
                    double valDbl;
                    // Both "." and "," become the current culture's decimal separator, so either
                    // is accepted; for example, with "," as separator, "1.5" becomes "1,5".
                    // TryParse only checks the text. The stored value comes from VarFromEdit and
                    // has to lie within Min and Max inclusive.
                    string decSep = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
                    string val = value;
                    val = val.Replace(".", decSep);
                    val = val.Replace(",", decSep);

                    if (double.TryParse(val, out valDbl))
                    {
                        int valInt = varManager.VarFromEdit(var, val);
                        if ((valInt <= var.Max) && (valInt >= var.Min))
                        {
                            var.WriteValue = valInt;
                            // An accepted value also sets WriteStatus to UpdateDa.
                            var.WriteStatus = VariableData.WriteStatusOption.UpdateDa;
                        }
                        else
                        {
                            Util.LogIt(Util.LogLevel.Error, "VarListCommissioningControl.UpdateVar - Value must be between {0} and {1}",
                                       varManager.VarToShow(var, false, (int)var.Min),
                                       varManager.VarToShow(var, false, (int)var.Max));
                            message = string.Format(T.Get("%SETUP.VALUEBETWEEN%", "Value must be between {0} and {1}"),
                                                    varManager.VarToShow(var, false, (int)var.Min),
                                                    varManager.VarToShow(var, false, (int)var.Max));

                        }
                    }
                    else
                    {
                        Util.LogIt(Util.LogLevel.Error, "VarListCommissioningControl.UpdateVar - Value is not a valid analog");
                        message = T.Get("%SETUP.ANALOGVALUENOTVALID%", "Analog value not valid");
                    }
                    break;
                case VariableData.VarType.Digital:
                    // Digital input accepts exactly "0" or "1", with no range check.
                    if ((value == "0") || (value == "1"))
                    {
                        var.WriteValue = varManager.VarFromEdit(var, value);
                        var.WriteStatus = VariableData.WriteStatusOption.UpdateDa;
                    }
                    else
                    {
                        Util.LogIt(Util.LogLevel.Error, "VarListCommissioningControl.UpdateVar - Digital values admitted are only 0 and 1");
                        message = T.Get("%SETUP.DIGITALVALUENOTVALID%", "Digital values admitted are only 0 and 1");
                    }
                    break;
                case VariableData.VarType.Integer:
                    {
                        // The text has to parse as an int. The value checked and stored is
                        // VarFromEdit's result from the same text, bounded by Min and Max
                        // inclusive.
                        if (int.TryParse(value, out int valInt))
                        {
                            int valIntManaged = varManager.VarFromEdit(var, value);
                            if ((valIntManaged <= var.Max) && (valIntManaged >= var.Min))
                            {
                                var.WriteValue = valIntManaged;
                                var.WriteStatus = VariableData.WriteStatusOption.UpdateDa;
                            }
                            else
                            {
                                Util.LogIt(Util.LogLevel.Error, "VarListCommissioningControl.UpdateVar - Value must be between {0} and {1}",
                                           varManager.VarToShow(var, false, (int)var.Min),
                                           varManager.VarToShow(var, false, (int)var.Max));
                                message = string.Format(T.Get("%SETUP.VALUEBETWEEN%", "Value must be between {0} and {1}"),
                                                        varManager.VarToShow(var, false, (int)var.Min),
                                                        varManager.VarToShow(var, false, (int)var.Max));
                            }

                        }
                        else
                        {
                            Util.LogIt(Util.LogLevel.Error, "VarListCommissioningControl.UpdateVar - Value is not a valid integer");
                            message = T.Get("%SETUP.INTEGERVALUENOTVALID%", "Integer value not valid");
                        }
                        break;
                    }
                case VariableData.VarType.BitField:
                    // Bit fields are only logged and an empty message is returned, so the caller
                    // treats the edit as accepted.
                    Util.LogIt(Util.LogLevel.Error, "VarListCommissioningControl.UpdateVar - Bitfield value -> it should be read only");
                    break;
            }
            return message;
        }

        /// <summary>
        /// Validates typed text for the current Easy set and stores it as the set's written value.
        /// Returns an empty string on success, otherwise the message.
        /// </summary>
        private string UpdateEasyVar(VariableData var, string value)
        {
            Util.LogIt(Util.LogLevel.Debug, "VarListCommissioningControl.UpdateEasyVar Var:{0} Value:{1}", var.ToString(), value);
            string message = "";
            Easy easyObj = ConfigStore.EasyObj;

            int valMin = (int)var.Min;
            int valMax = (int)var.Max;

            // Bounds start from the static Min and Max and are replaced by the set's written
            // values of MinRifName and MaxRifName when those are in the Easy list. For example,
            // Max 100 with MaxRifName "Y" holding 60 in this set rejects 70, and the message names
            // 60.
            if ((var.MinRifName != "") && (easyObj.EasyConf.Contains(var.MinRifName)))
            {
                easyObj.GetSetupVariable(set, easyObj.EasyConf.GetIndex(var.MinRifName), out int r1, out int r2);
                valMin = r2;
            }


            if ((var.MaxRifName != "") && (easyObj.EasyConf.Contains(var.MaxRifName)))
            {
                easyObj.GetSetupVariable(set, easyObj.EasyConf.GetIndex(var.MaxRifName), out int r1, out int r2);
                valMax = r2;
            }
            switch (var.Type)
            {
                case VariableData.VarType.Analog:
                    double valDbl;
                    string decSep = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
                    string val = value;
                    // Same separator handling and conversion as UpdateVar, checked against the set
                    // bounds.
                    val = val.Replace(".", decSep);
                    val = val.Replace(",", decSep);
                    if (double.TryParse(val, out valDbl))
                    {
                        int valInt = varManager.VarFromEdit(var, val);
                        if ((valInt <= valMax) && (valInt >= valMin))
                        {
                            easyObj.SetSetupVariableW(set, easyObj.EasyConf.GetIndex(var.Name), valInt);
                        }
                        else
                        {
                            Util.LogIt(Util.LogLevel.Error, "VarListCommissioningControl.UpdateEasyVar - Value must be between {0} and {1}",
                                       varManager.VarToShow(var, false, (int)var.Min),
                                       varManager.VarToShow(var, false, (int)var.Max));
                            message = string.Format(T.Get("%SETUP.VALUEBETWEEN%", "Value must be between {0} and {1}"),
                                                    varManager.VarToShow(var, false, valMin),
                                                    varManager.VarToShow(var, false, valMax));
                        }
                    }
                    else
                    {
                        Util.LogIt(Util.LogLevel.Error, "VarListCommissioningControl.UpdateEasyVar - Value is not a valid analog");
                        message = T.Get("%SETUP.ANALOGVALUENOTVALID%", "Analog value not valid");
                    }
                    break;
                case VariableData.VarType.Digital:
                    if ((value == "0") || (value == "1"))
                    {
                        // Digital input is stored by name as 0 or 1.
                        easyObj.SetSetupVariableW(set, var.Name, (value == "0" ? 0 : 1));
                    }
                    else
                    {
                        Util.LogIt(Util.LogLevel.Error, "VarListCommissioningControl.UpdateEasyVar - Digital values admitted are only 0 and 1");
                        message = T.Get("%SETUP.DIGITALVALUENOTVALID%", "Digital values admitted are only 0 and 1");
                    }
                    break;
                case VariableData.VarType.Integer:
                    {
                        if (int.TryParse(value, out int valInt))
                        {
                            int valIntManaged = varManager.VarFromEdit(var, value);
                            if ((valIntManaged <= valMax) && (valIntManaged >= valMin))
                            {
                                easyObj.SetSetupVariableW(set, easyObj.EasyConf.GetIndex(var.Name), valIntManaged);
                            }
                            else
                            {
                                Util.LogIt(Util.LogLevel.Error, "VarListCommissioningControl.UpdateEasyVar - Value must be between {0} and {1}",
                                           varManager.VarToShow(var, false, (int)valMin),
                                           varManager.VarToShow(var, false, (int)valMax));
                                message = string.Format(T.Get("%SETUP.VALUEBETWEEN%", "Value must be between {0} and {1}"),
                                                        varManager.VarToShow(var, false, valMin),
                                                        varManager.VarToShow(var, false, valMax));
                            }

                        }
                        else
                        {
                            Util.LogIt(Util.LogLevel.Error, "VarListCommissioningControl.UpdateEasyVar - Value is not a valid integer");
                            message = T.Get("%SETUP.INTEGERVALUENOTVALID%", "Integer value not valid");
                        }
                        break;
                    }
                case VariableData.VarType.BitField:
                    Util.LogIt(Util.LogLevel.Error, "VarListCommissioningControl.UpdateSetVar - Bitfield value -> it should be read only");
                    break;
            }
            return message;
        }

        /// <summary>
        /// Builds the context menu for the rows collected at the right-click.
        /// </summary>
        private ContextMenuStrip ShowMenu()
        {
            Util.LogIt(Util.LogLevel.Debug, "VarListCommissioningControl.ShowMenu");
            ContextMenuStrip cs = new ContextMenuStrip();
            if (set == 0)
            {
                // Set 0 offers defaults for all variables or only the selected ones. It also
                // offers Add to Easy list when at least one selected name is missing from the list
                // and has an EasyIndex of 0 or more.
                ToolStripMenuItem itemAllDefaults = new ToolStripMenuItem(T.Get("%SETUP.APPLYDEFAULTTOALL%", "To all parameters"));
                itemAllDefaults.Click += this.copyDefaults_Click;
                ToolStripMenuItem itemSelDefaults = new ToolStripMenuItem(T.Get("%SETUP.APPLYDEFAULTTOSELECTED%", "Only to selected parameters"));
                itemSelDefaults.Click += this.copyDefaultsSelected_Click;

                ToolStripMenuItem parent = new ToolStripMenuItem(T.Get("%SETUP.APPLYDEFAULT%", "Apply default values"));
                parent.DropDownItems.Add(itemAllDefaults);
                parent.DropDownItems.Add(itemSelDefaults);
                cs.Items.Add(parent);

                bool varWithRif = false;

                Easy easyObj = ConfigStore.EasyObj;
                foreach (string varName in selectedVarNames)
                {
                    if (!easyObj.EasyConf.Contains(varName))
                    {
                        VariableData var = varManager.GetVarData(varName);
                        if ((var != null) && (var.EasyIndex >= 0))
                        {
                            varWithRif = true;
                            break;
                        }
                    }
                }

                if (varWithRif)
                {
                    ToolStripMenuItem itemAddVar = new ToolStripMenuItem(T.Get("%SETUP.ADDTOEASY%", "Add to Easy list"));
                    itemAddVar.Click += this.addVarToEasy_Click;
                    cs.Items.Add(itemAddVar);
                }
            }
            else
            {
                // A set above 0 offers removal from the Easy list instead.
                ToolStripMenuItem itemDeleteVar = new ToolStripMenuItem(T.Get("%SETUP.REMOVEFROMEASY%", "Remove From Easy list"));
                itemDeleteVar.Click += this.removeVarFromEasy_Click;
                cs.Items.Add(itemDeleteVar);
            }

            // Every stored setup that is not a full list becomes an item, with its name in Tag as
            // the key for itemSetup_Click. With no such setup, the parent item is shown disabled.
            ToolStripMenuItem itemSetups = new ToolStripMenuItem(T.Get("%SETUP.APPLYSETUP%", "Apply Setup"));
            if (ConfigStore.Setups.Count > 0)
            {
                foreach (Setup curSetup in ConfigStore.Setups.Values)
                {
                    if (!curSetup.FullList)
                    {
                        ToolStripMenuItem itemSetup = new ToolStripMenuItem(curSetup.Name);
                        itemSetup.Tag = curSetup.Name;
                        itemSetup.Click += this.itemSetup_Click;
                        itemSetups.DropDownItems.Add(itemSetup);
                    }
                }
            }
            if (itemSetups.DropDownItems.Count == 0)
            {
                itemSetups.Enabled = false;
            }
            cs.Items.Add(itemSetups);
            return cs;
        }

        /// <summary>
        /// Removes each selected name. If at least one removal succeeded, listeners hear about the
        /// change before the grid is refilled.
        /// </summary>
        private void removeVarFromEasy_Click(System.Object sender, System.EventArgs e)
        {
            bool modified = false;
            Easy easyObj = ConfigStore.EasyObj;

            foreach (string varName in selectedVarNames)
            {
                if (easyObj.EasyConf.RemoveVar(varName, varManager))
                {
                    modified = true;
                }
            }
            if (modified)
            {
                if (OnEasyConfigurationChanged != null)
                {
                    OnEasyConfigurationChanged();
                }
                FillTable();
            }
        }

        private void addVarToEasy_Click(System.Object sender, System.EventArgs e)
        {
            bool modified = false;
            Easy easyObj = ConfigStore.EasyObj;
            // A full list stops the whole action before any name is added.
            if (easyObj.EasyConf.IsListFull())
            {
                MessageBox.Show(T.Get("%SETUP.EASYLISTFULL%", "Cannot add variable because the maximum number of items has been reached"),
                                T.Get("%SETUP.EASYLISTFULLTITLE%", "Easy variable list full"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }
            // Names already listed, unknown, or with a negative EasyIndex are skipped. Listeners
            // are told when anything was added, but the grid is not refilled here.
            foreach (string varName in selectedVarNames)
            {
                VariableData var = varManager.GetVarData(varName);
                if ((var != null) && (var.EasyIndex >= 0) && !easyObj.EasyConf.Contains(varName))
                {
                    if (easyObj.EasyConf.AddVar(varName, var.EasyIndex, varManager))
                    {
                        modified = true;
                    }
                }
            }
            if (modified)
            {
                if (OnEasyConfigurationChanged != null)
                {
                    OnEasyConfigurationChanged();
                }
            }
        }

        private void itemSetup_Click(System.Object sender, System.EventArgs e)
        {
            // The Tag holds the setup name. Set 0 applies the setup to the variable manager, other
            // sets copy it into the Easy set, and the grid is refilled either way.
            string key = (string)((ToolStripMenuItem)sender).Tag;
            if (set == 0)
            {
                VarArray.SetToVarManager(ConfigStore.Setups[key], varManager, false, true);
            }
            else
            {
                Setup.SetToEasySet(ConfigStore.Setups[key], ConfigStore.EasyObj, set);
            }
            FillTable();
        }

        /// <summary>
        /// Widens the selection to whole groups: every variable sharing a Father with a selected
        /// variable is added. For example, selecting "A", whose Father "G" also has "B", applies
        /// defaults to both. The list is extended in place, so selectedVarNames keeps the added
        /// names until the next right-click.
        /// </summary>
        private void copyDefaultsSelected_Click(System.Object sender, System.EventArgs e)
        {
            // Add children of chosen variables
            List<string> fathers = new List<string>();
            VariableData var;
            foreach (string varName in selectedVarNames)
            {
                var = varManager.GetVarData(varName);
                if ((var != null) && (var.Father != "") && (!fathers.Contains(var.Father)))
                {
                    fathers.Add(var.Father);
                }
            }

            foreach (VariableData variable in varManager.GetVariables().Values)
            {
                if (fathers.Contains(variable.Father) && (!selectedVarNames.Contains(variable.Name)))
                {
                    selectedVarNames.Add(variable.Name);
                }
            }

            // A refill shows the new values. On failure, a message is shown and the grid keeps its
            // rows.
            if (ApplyDefaults(selectedVarNames))
            {
                FillTable();
            }
            else
            {
                MessageBox.Show(T.Get("%SETUP.ERRORNODATAPROCESSED%", "Error occurred during operation. Not all data or none at all could have been processed."),
                                T.Get("%SETUP.ERRORGENERIC%", "Error"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        private void copyDefaults_Click(System.Object sender, System.EventArgs e)
        {
            // Applies defaults to every variable the manager knows, not only the rows on show.
            List<string> varNames = new List<string>(varManager.GetVariables().Keys);
            if (ApplyDefaults(varNames))
            {
                FillTable();
            }
            else
            {
                MessageBox.Show(T.Get("%SETUP.ERRORNODATAPROCESSED%", "Error occurred during operation. Not all data or none at all could have been processed."),
                                T.Get("%SETUP.ERRORGENERIC%", "Error"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        /// <summary>
        /// Reads variables from device
        /// </summary>
        /// <returns>true if vars read ok</returns>
        public bool ReadVars()
        {
            // Reads every variable of the manager in the order GetSortedVariablesForRead returns.
            Util.LogIt(Util.LogLevel.Debug, "VarListCommissioningControl.ReadVars");
            List<string> varList = new List<string>(varManager.GetVariables().Keys);
            varList = varManager.GetSortedVariablesForRead(varList);

            return ReadValuesBase(varList, T.Get("%SETUP.READINGMAIN%", "Main Set: Reading ... Press ESC to exit"));
        }

        /// <summary>
        /// Reads variables from device
        /// </summary>
        /// <returns>true if vars read ok</returns>
        protected override bool ReadValuesBase(List<string> varList, string text)
        {
            // Reads the listed variables from the device one at a time through ReadVariableValue.
            // Above 10 variables, a progress window shows cont*100/count (for example, 5 of 40
            // gives 12), and Application.DoEvents lets it take ESC.
            Util.LogIt(Util.LogLevel.Debug, "VarListControl.ReadValuesBase VarList.Count:{0}", varList.Count);
            bool readOK = true;
            int cont = 0;
            int count = varList.Count;
            Progress progress = null;
            if (count > 10)
            {
                progress = new Progress();
                progress.Title = text;
                progress.TopLevel = true;
                progress.EnableESC = true;
                progress.Show();
            }
            foreach (string name in varList)
            {
                if (count > 10)
                {
                    progress.ProgressValue = (cont * 100 / count);
                    progress.Refresh();
                    Application.DoEvents();
                    if (progress.RequestedESC)
                    {
                        // ESC stops the loop without marking a failure.
                        break;
                    }
                }
                // The first failed read stops the loop and makes the result false.
                if (!varManager.ReadVariableValue(name, true, false))
                {
                    readOK = false;
                    break;
                }
                cont++;
            }
            if (count > 10)
            {
                progress.Close();
            }
            // ConfigurationAlreadyRead is cleared only when ESC was requested; every other exit
            // sets it, a failed read included.
            if ((progress != null) && progress.RequestedESC)
            {
                ConfigStore.ConfigurationAlreadyRead = false;
            }
            else
            {
                ConfigStore.ConfigurationAlreadyRead = true;
            }
            return readOK;
        }

        /// <summary>
        /// Reads set variables from device
        /// </summary>
        /// <returns>true if vars read ok</returns>
        public bool ReadSetVars()
        {
            // Reads each Easy list variable from the device and stores the value in both slots of
            // the current set, so right after a read UpdateModifiedColumn finds no difference in
            // that set. The first failure stops the loop, while ESC stops it without failing.
            // Progress appears above 10 variables.
            Util.LogIt(Util.LogLevel.Debug, "VarListCommissioningControl.ReadSetVars");
            Easy easyObj = ConfigStore.EasyObj;
            bool readOK = true;
            int count = easyObj.EasyConf.GetVarCount();
            Progress progress = null;
            if (count > 10)
            {
                progress = new Progress();
                progress.Title = string.Format(T.Get("%SETUP.READINGSET%", "Set {0}: Reading ... Press ESC to exit"), set.ToString());
                progress.TopLevel = true;
                progress.EnableESC = true;
                progress.Show();
            }
            for (int i = 0; i < count; i++)
            {
                if (count > 10)
                {
                    progress.ProgressValue = (i * 100 / count);
                    progress.Refresh();
                    Application.DoEvents();
                    if (progress.RequestedESC)
                    {
                        break;
                    }
                }
                int value;
                bool res = false;
                res = easyObj.ReadEasyVariable(plugin.VarManager, ((PJEZPlugin)plugin).Driver, easyObj.EasyConf.GetName(i), out value);
                if (res)
                {
                    res = easyObj.SetSetupVariable(set, i, value, value);
                }
                if (!res)
                {
                    readOK = false;
                    break;
                }
            }
            if (count > 10)
            {
                progress.Close();
            }
            return readOK;
        }

        /// <summary>
        /// Writes variables to device
        /// </summary>
        /// <param name="readAfter">if read after write</param>
        /// <param name="dest">destination port/device</param>
        /// <returns>true if vars write ok</returns>
        public bool WriteVars(bool readAfter, Store.DataDestinationOption dest)
        {
            // Writes every variable of the manager, in GetSortedVariablesForWrite order, through
            // WriteValuesBase, passing readAfter on.
            Util.LogIt(Util.LogLevel.Debug, "VarListCommissioningControl.WriteVars readAfter:{0} Dest:{1}", readAfter.ToString(), dest.ToString());
            List<string> varList = new List<string>(varManager.GetVariables().Keys);
            varList = varManager.GetSortedVariablesForWrite(varList);
            return WriteValuesBase(varList, readAfter, T.Get("%SETUP.WRITINGMAIN%", "Main Set: Writing ... Press ESC to exit"));
        }

        /// <summary>
        /// Writes set variables to device
        /// </summary>
        /// <param name="key">key set id</param>
        /// <param name="dest">destination port/device</param>
        /// <returns>true if vars write ok</returns>
        public bool WriteSetVars(int key, Store.DataDestinationOption dest)
        {
            // Writes the written value of each Easy list variable for the set in the set field, in
            // list order. The first failure stops the loop and makes the result false, while ESC
            // stops it with the result still true.
            Util.LogIt(Util.LogLevel.Debug, "VarListCommissioningControl.WriteSetVars Key:{0} Dest:{1}", key.ToString(), dest.ToString());
            Easy easyObj = ConfigStore.EasyObj;
            bool writeOK = true;
            int count = easyObj.EasyConf.GetVarCount();
            Progress progress = null;
            if (count > 10)
            {
                progress = new Progress();
                progress.Title = string.Format(T.Get("%SETUP.WRITINGSET%", "Set {0}: Writing ... Press ESC to exit"), set.ToString());
                progress.TopLevel = true;
                progress.EnableESC = true;
                progress.Show();
            }
            for (int i = 0; i < count; i++)
            {
                if (count > 10)
                {
                    progress.ProgressValue = (i * 100 / count);
                    progress.Refresh();
                    Application.DoEvents();
                    if (progress.RequestedESC)
                    {
                        break;
                    }
                }
                bool res = false;
                res = easyObj.GetSetupVariable(set, i, out int r, out int w);
                if (res)
                {
                    res = easyObj.WriteEasyVariable(plugin.VarManager, ((PJEZPlugin)plugin).Driver, easyObj.EasyConf.GetName(i), w);
                }
                if (!res)
                {
                    writeOK = false;
                    break;
                }
            }
            if (count > 10)
            {
                progress.Close();
            }
            return writeOK;
        }

        /// <summary>
        /// Applies default value to all variables
        /// </summary>
        /// <returns>true if vars write ok</returns>
        public bool ApplyDefaults()
        {
            // An empty model path makes the full overload ask for a model when the data source is
            // not a model.
            string modelPath = "";
            return ApplyDefaults(new List<string>(varManager.GetVariables().Keys), ref modelPath);
        }

        /// <summary>
        /// Applies default value to all variables
        /// </summary>
        /// <returns>true if vars write ok</returns>
        public bool ApplyDefaults(ref string modelPath)
        {
            // The chosen model path comes back through modelPath, so a caller can pass it again
            // and skip the selection dialog.
            return ApplyDefaults(new List<string>(varManager.GetVariables().Keys), ref modelPath);
        }

        /// <summary>
        /// Applies default value to given variables
        /// </summary>
        /// <param name="list">list of variables</param>
        /// <returns>true if vars write ok</returns>
        public bool ApplyDefaults(List<string> list)
        {
            string modelPath = "";
            return ApplyDefaults(list, ref modelPath);
        }

        /// <summary>
        /// Applies default value to given variables
        /// </summary>
        /// <param name="list">list of variables</param>
        /// <param name="modelPath">Model filename</param>
        /// <returns>true if vars write ok</returns>
        public bool ApplyDefaults(List<string> list, ref string modelPath)
        {
            // With a model as the data source, the defaults come straight from each variable's
            // Default. Otherwise they are read from a model file through the driver. Returns true
            // only when that path ran to the end without a failed read.
            Util.LogIt(Util.LogLevel.Debug, "VarListCommissioningControl.ApplyDefaults List:{0}", String.Join(",", list.ToArray()));
            bool ok = false;
            Store.DataSourceOption currentDevice;
            currentDevice = ConfigStore.DataSource;
            if (currentDevice == Store.DataSourceOption.Model)
            {
                foreach (string name in list)
                {
                    VariableData var = varManager.GetVarData(name);
                    // Set 0 writes Default only for writable, existing variables, but resets
                    // visibility and WriteStatus for every listed one. Other sets change only
                    // names present in the Easy list.
                    if (set == 0)
                    {
                        if (((var.RW != VariableData.ReadWriteMode.ReadOnly) && (var.RW != VariableData.ReadWriteMode.NotExisting)))
                        {
                            var.WriteValue = (int)var.Default;
                        }
                        var.WriteVisibility = var.VisibilityDefault;
                        var.WriteStatus = VariableData.WriteStatusOption.None;
                    }
                    else
                    {
                        Easy easyObj = ConfigStore.EasyObj;
                        if (easyObj.EasyConf.Contains(name))
                        {
                            int index = easyObj.EasyConf.GetIndex(name);
                            easyObj.SetSetupVariableW(set, index, (int)var.Default);
                        }
                    }
                }
                ok = true;
            }
            else
            {
                bool confCorrect = true;
                // An empty path asks the user for a model; cancelling returns false without
                // touching any value.
                if (modelPath == "")
                {
                    ModelSelectionForm ms = new ModelSelectionForm();
                    ms.ModManager = ((PJEZPlugin)plugin).ModelsManager;
                    ms.StartPosition = FormStartPosition.CenterScreen;
                    if (ms.ShowDialog() == DialogResult.OK)
                    {
                        modelPath = ms.ModelPath;
                    }
                    else
                    {
                        confCorrect = false;
                    }
                }
                if (confCorrect)
                {
                    Easy easyObj = ConfigStore.EasyObj;
                    string mod = modelPath;
                    Progress prog = new Progress();
                    prog.AutoProgress = true;
                    prog.EnableESC = false;
                    prog.Title = T.Get("%SETUP.APPLYINGDEFAULTS%", "Applying default values") + " ...";
                    prog.Show();
                    using (prog)
                    {
                        PJEZPlugin pjezPlugin = (PJEZPlugin)plugin;
                        IDriver.IDriver drv = pjezPlugin.Driver;
                        SyncConnection sync = new SyncConnection(drv);
                        // The model file is opened through the driver like a device, and the
                        // plugin is switched on line for as long as the connection lasts.
                        // Disconnect and SetOnLine(false) run whenever Connect succeeded, whatever
                        // happened in between.
                        if (sync.Connect(SyncConnection.Devices.File, "", 0, mod))
                        {
                            pjezPlugin.SetOnLine(true);
                            string dbVer = "";
                            // Database version and hardware type select the configuration file. A
                            // non-zero driver result skips the defaults and leaves the result
                            // false.
                            if (drv.Get_Database_Version(ref dbVer) == 0)
                            {
                                string hwId = "";
                                if (drv.Get_Hardware_Type(ref hwId) == 0)
                                {
                                    string conf = pjezPlugin.DBManager.Get2CF(dbVer, hwId);
                                    if (conf != "")
                                    {
                                        // The companion files share the configuration file's name
                                        // with other extensions; for example, "m.2cf" gives
                                        // "m.2cd" and "m.2ct". Each file is loaded only if it
                                        // exists.
                                        string cd = conf.Replace(".2cf", ".2cd");
                                        string ct = conf.Replace(".2cf", ".2ct");
                                        File2CF file2CF = new File2CF();
                                        File2CD file2CD = new File2CD();
                                        File2CT file2CT = new File2CT();
                                        if (File.Exists(conf))
                                        {
                                            file2CF.Load(conf);
                                        }
                                        if (File.Exists(cd))
                                        {
                                            file2CD.Load(cd);
                                        }
                                        if (File.Exists(ct))
                                        {
                                            file2CT.Load(ct);
                                        }
                                        // A separate variable manager over the model's files
                                        // supplies the addresses and defaults used for the
                                        // lookups. Packet size and checksum are set for the model
                                        // source, and config set 0 is selected before reading.
                                        IVarManager modelManager = new VarManager(file2CF, file2CD, file2CT, "", drv);
                                        pjezPlugin.SetPacketSize(file2CF, Store.DataSourceOption.Model);
                                        pjezPlugin.SetCheckSum(file2CF, Store.DataSourceOption.Model);
                                        drv.Set_Current_ConfigSet(0);
                                        int count = list.Count;
                                        int cont = 0;
                                        prog.AutoProgress = false;
                                        ok = true;
                                        // In a set above 0, only names in the Easy list are
                                        // processed. Each value starts at the model variable's
                                        // Default and is replaced by the value read from the model
                                        // at its address when it has one. A failed read stops
                                        // everything and returns false.
                                        foreach (string name in list)
                                        {
                                            if ((set <= 0) || (easyObj.EasyConf.Contains(name)))
                                            {
                                                VariableData readVar = modelManager.GetVarData(name);
                                                if (readVar != null)
                                                {
                                                    VariableData var = varManager.GetVarData(name);
                                                    if (var != null)
                                                    {
                                                        if ((var.RW != VariableData.ReadWriteMode.ReadOnly) && (var.RW != VariableData.ReadWriteMode.NotExisting))
                                                        {
                                                            int value = (int)readVar.Default;
                                                            int address = ConfigStore.GetAddress(readVar, Store.DataDestinationOption.Model);
                                                            if (address >= 0)
                                                            {
                                                                if (drv.Get_VariableEx(address,
                                                                   (byte)readVar.Length, (byte)readVar.BitPosition, (byte)readVar.Dimension, readVar.Signed, out uint valRead) != 0)
                                                                {
                                                                    ok = false;
                                                                    break;
                                                                }
                                                                value = GenericValue.ToInt(valRead, readVar);
                                                            }
                                                            if (set == 0)
                                                            {
                                                                var.WriteValue = value;
                                                            }
                                                            else
                                                            {
                                                                easyObj.SetSetupVariableW(set, name, (int)value);
                                                            }
                                                        }
                                                        // In set 0 the visibility is read from the model as
                                                        // well; without a visibility address the value stays
                                                        // 0 and is cast to a visibility option.
                                                        if (set == 0)
                                                        {
                                                            ushort visibility = 0;
                                                            int add = ConfigStore.GetVisibilityAddress(readVar, Store.DataDestinationOption.Model);
                                                            if ((add >= 0) && (drv.Get_Attribute(add, (byte)readVar.VisibilityLength, (byte)readVar.VisibilityBitPosition, out visibility) != 0))
                                                            {
                                                                ok = false;
                                                                break;
                                                            }
                                                            var.WriteVisibility = (VariableData.VisibilityOption)visibility;
                                                        }

                                                        // Progress counts processed variables against the
                                                        // whole list, so skipped names keep it below 100.
                                                        prog.ProgressValue = (cont * 100 / count);
                                                        prog.Refresh();
                                                        cont++;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // An unknown configuration shows an unsupported-firmware
                                        // message and leaves the result false.
                                        MessageBox.Show(T.Get("%SETUP.UNSUPPORTEDFWVER%", "Unsupported firmware version"),
                                            T.Get("%SETUP.UNSUPPORTEDFW%", "Unsupported Firmware"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
                                        Util.LogIt(Util.LogLevel.Error, "VarListCommissioningControl.ApplyDefaults - Unsupported firmware version");
                                    }
                                }
                            }
                            sync.Disconnect(ConfigStore.CommunicationAddress, false);
                            pjezPlugin.SetOnLine(false);
                        }
                    }
                }
            }
            return ok;
        }

        /// <summary>
        /// Checks min/max starting from current setup
        /// </summary>
        /// <returns>true if vars write ok</returns>
        public bool CheckMinMax()
        {
            // Brings values back into range after an edit. In set 0 it updates the limits, then
            // keeps opening one dialog for each variable CheckMinMax reports, until the report is
            // empty. If any Easy list variable has a Min or Max reference, every Easy setup is
            // then checked the same way. In a set above 0, only the current set is checked.
            bool ok = false;
            Util.LogIt(Util.LogLevel.Debug, "VarListCommissioningControl.CheckMinMax");
            if (set == 0)
            {
                // The return value in set 0 is UpdateMinMax's result; a set above 0 always returns
                // true.
                ok = varManager.UpdateMinMax();
                List<string> varsWithProblems;

                // The loop ends only when a check finds nothing, so the user has to bring every
                // value into range. The list is taken again each round, so variables put out of
                // range by an earlier correction are caught too.
                do
                {
                    varsWithProblems = plugin.VarManager.CheckMinMax(null);
                    foreach (string varName in varsWithProblems)
                    {
                        FixOutOfRange(varName);
                    }
                } while (varsWithProblems.Count > 0);
                Easy easyObj = ConfigStore.EasyObj;
                bool varWithRif = false;
                // One variable with a Min or Max reference is enough to check every setup.
                for (int cont = 0; cont < easyObj.EasyConf.GetVarCount(); cont++)
                {
                    string varName = easyObj.EasyConf.GetName(cont);
                    VariableData var = varManager.GetVarData(varName);
                    if ((var.MinRifName != "") || (var.MaxRifName != ""))
                    {
                        varWithRif = true;
                        break;
                    }
                }
                if (varWithRif)
                {
                    List<Easy.EasySetup> setups = new List<Easy.EasySetup>(easyObj.GetSetupList());
                    foreach (Easy.EasySetup easySetup in setups)
                    {
                        int setNr = easySetup.SetupNr;
                        bool messageShown = false;
                        do
                        {
                            varsWithProblems = easyObj.CheckMinMaxSetup(setNr, varManager, false);
                            // The notice is shown once per setup, before its first round of
                            // dialogs.
                            if ((varsWithProblems.Count > 0) && (!messageShown))
                            {
                                string msg = String.Format(T.Get("%SETUP.INCOMPATIBLE%", "Last modification leads on an incompatible value on set {0}"), setNr);
                                MessageBox.Show(msg, String.Format(T.Get("%SETUP.CHECKMINMAX%", "Check min/max on set {0}"), setNr),
                                                MessageBoxButtons.OK, MessageBoxIcon.Information);
                                messageShown = true;
                            }
                            foreach (string varName in varsWithProblems)
                            {
                                FixEasyOutOfRange(setNr, varName);
                            }
                        } while (varsWithProblems.Count > 0);
                    }
                }
            }
            else
            {
                ok = true;
                Easy easyObj = ConfigStore.EasyObj;
                List<string> varsWithProblems;
                do
                {
                    // Only the current set is checked, and corrections go to it through
                    // FixEasyOutOfRange.
                    varsWithProblems = easyObj.CheckMinMaxSetup(set, varManager, false);
                    foreach (string varName in varsWithProblems)
                    {
                        FixEasyOutOfRange(varName);
                    }
                } while (varsWithProblems.Count > 0);
            }
            return ok;
        }
        #endregion
    }
}
