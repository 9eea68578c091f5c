/*
 * Shows the filtered commissioning variables in a grid, one row each, and can export the same data
 * as a CSV file. The columns are a name, the main-set value, a visibility icon and one value
 * column per setup of the configuration store's Easy object. InitTable builds the columns and
 * their widths from the setup count. FillTableReal then walks the filtered keys, builds each row's
 * cells and passes them to PerformAction on the control's thread, which first clears the rows and
 * then adds each one. Clicking or selecting a row looks the variable up by its name-cell text and
 * raises OnSelectedVariable, while a right click opens a menu that leads to ExportCSV, which
 * rebuilds the values from the variable manager rather than from the grid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Drawing;

using CommissioningCommon;
using GUIEngine.WorkBench.ControlContainer.ListTable.Models;
using GUIEngine.WorkBench.ControlContainer.ListTable.Events;
using GUIEngine.WorkBench.ControlContainer.ListTable.Renderers;

namespace CommissioningPJEZ.Summary
{
    /// <summary>
    /// Uses the table, models, variable manager, image plugin, width arrays and stop flag inherited
    /// from VarListControl; InitTable and FillTableReal are the base's hooks for building columns
    /// and filling rows.
    /// </summary>
    public class VarListSummaryControl : VarListControl
    {
        /// <summary>
        /// Raised by both ClickOnCell and SelectRow with the data that GetVarData returns for the
        /// row's name-cell text; nothing is raised when there are no subscribers.
        /// </summary>
        public event OnSelectedVariableDelegate OnSelectedVariable;
        public delegate void OnSelectedVariableDelegate(CommissioningCommon.VariableData var);

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// The steps of a fill that FillTableReal hands to the control's thread.
        /// </summary>
        private enum Actions
        {
            RefreshProgress,
            AddRow,
            EndProgress
        }

        /// <summary>
        /// Matches PerformAction so it can be passed to Control.Invoke or to MainInvoke; index and
        /// total travel along, but PerformAction reads only action and row.
        /// </summary>
        private delegate void PerformActionDelegate(Actions action, int index, int total, Row row);

        /// <summary>
        /// On the control's thread: a fill starts on an empty grid, and each row it builds is added.
        /// </summary>
        private void PerformAction(Actions action, int index, int total, Row row)
        {
            switch (action)
            {
                case Actions.RefreshProgress:
                    // Clearing at the start makes each fill replace the grid's rows instead of
                    // appending to them.
                    tableModel.Rows.Clear();
                    break;
                case Actions.AddRow:
                    tableModel.Rows.Add(row);
                    break;
                case Actions.EndProgress:
                    break;
            }
        }

        #region Table Indexes
        /// <summary>
        /// Model positions of the three fixed columns; setup columns start at 3, so setup k sits at
        /// column k + 2, for example Set 1 at 3 and Set 2 at 4.
        /// </summary>
        private const int TABLE_NAME_INDEX = 0;
        private const int TABLE_MAINSET_INDEX = 1;
        private const int TABLE_MAINSETVIS_INDEX = 2;
        #endregion
        #region Overrides

        public VarListSummaryControl()
            : base()
        {
            InitializeComponent();
            table.ColumnPropertyChanged += new ColumnEventHandler(this.table_ColumnPropertyChanged);

        }

        protected override void ClickOnCell(int row, int col)
        {
            base.ClickOnCell(row, col);
            CommissioningCommon.VariableData data;
            // The row is keyed by the text in its name column, which FillTableReal writes as
            // "Father.Name" when the variable has a father. The cell position comes from
            // table.GetInternalIndex because rows are built in table.ColumnOrder order.
            data = this.varManager.GetVarData(tableModel.Rows[row].Cells[table.GetInternalIndex(TABLE_NAME_INDEX)].Text);
            if (OnSelectedVariable != null) OnSelectedVariable(data);

        }

        protected override void InitTable()
        {
            base.InitTable();

            table.EnableToolTips = true;
            table.HeaderRenderer = new GradientHeaderRenderer();
            ((Renderer)table.HeaderRenderer).Alignment = ColumnAlignment.Center;
            table.RowHotTracking = true;
            table.MultiSelect = true;

            Easy easy = Config.ConfigStore.EasyObj;
            // The width and fixed-flag arrays get one slot per column, three fixed plus one per
            // setup; with 4 setups smcount is 5 and each array holds 7 entries.
            int smcount = easy.GetSetupCount() + 1;
            colsWidth = new int[smcount + 2];
            colsFixed = new bool[smcount + 2];

            Column column = null;
            column = new ImageColumn(T.Get("%SETUP.LIST_NAME%", "Name"));
            column.Editable = false;
            columnModel.Columns.Add(column);
            // Each column's header length is stored at position len before len advances; these
            // lengths drive calculateWidth below, and only the Name column is marked fixed.
            wordLenght[len] = column.Text.Length;
            colsFixed[len] = true;
            len++;

            column = new TextColumn(T.Get("%SUMMARY.LIST_MAINSET%", "Main Set"));
            column.Editable = false;
            column.Alignment = ColumnAlignment.Center;
            columnModel.Columns.Add(column);
            wordLenght[len] = column.Text.Length;
            colsFixed[len] = false;
            len++;

            column = new ImageColumn(T.Get("%SUMMARY.LIST_VISIBILITY%", "Vis."));
            column.Editable = false;
            column.ToolTipText = T.Get("%SUMMARY.LIST_VISIBILITYTIP%", "Visibility");
            column.Alignment = ColumnAlignment.Center;
            columnModel.Columns.Add(column);
            wordLenght[len] = column.Text.Length;
            colsFixed[len] = false;
            len++;

            // Setups are numbered from 1, so colsFixed[i + 2] covers positions 3 to setupCount +
            // 2, which are the model indexes of the Set columns.
            for (int i = 1; i <= easy.GetSetupCount(); i++)
            {
                column = new TextColumn(T.Get("%SUMMARY.LIST_SET%", "Set") + " " + i.ToString());
                column.Editable = false;
                column.Alignment = ColumnAlignment.Center;
                columnModel.Columns.Add(column);
                wordLenght[len] = column.Text.Length;
                len++;
                colsFixed[i + 2] = false;
            }

            int[] ws = new int[columnModel.Columns.Count];
            for (int i = 0; i < columnModel.Columns.Count; i++)
            {
                ws[i] = (columnModel.Columns[i].Text.Length == 0) ? 1 : columnModel.Columns[i].Text.Length;
            }


            this.imageColumn = new bool[] { false, false, true, false, false, false, false };
            // Shares the parent's client width, less one vertical scroll bar, among the columns in
            // proportion to their header lengths; Parent must already be set when InitTable runs,
            // or reading its ClientRectangle throws.
            colsWidth = calculateWidth(base.Parent.ClientRectangle.Width - SystemInformation.VerticalScrollBarWidth,
                  this.wordLenght,
                  this.len);
        }


        protected override void FillTableReal()
        {
            base.FillTableReal();
            DateTime start = DateTime.Now;
            // The filtered key collection decides which rows appear and in what order; ExportCSV
            // uses the same call, so the file matches the grid's rows.
            ICollection<String> keys = varManager.GetFiltered();

            int total = keys.Count;

            // Control.Invoke needs a created handle and throws without one, hence the MainInvoke
            // fallback; Invoke runs PerformAction on the UI thread and waits, so the clear
            // completes before any row is added.
            if (this.IsHandleCreated)
                this.Invoke(new PerformActionDelegate(this.PerformAction), Actions.RefreshProgress, (int)0, total, null);
            else
                ObjectStore.ui.Invoker.Instance.MainInvoke(new PerformActionDelegate(this.PerformAction), new object[] { Actions.RefreshProgress, (int)0, total, null });

            CommissioningCommon.VariableData cvar;
            int index = 0;
            foreach (var key in keys)
            {
                cvar = varManager.GetVarData(key);

                Row row = new Row();

                // Cells are appended in table.ColumnOrder order while the switch works on the
                // model index, so each cell's content follows its model column wherever that
                // column is displayed.
                foreach (int i in table.ColumnOrder)
                {
                    // Checked before every cell; stopping returns at once, keeping the rows
                    // already added and sending no EndProgress.
                    if (this.bStopFill)
                        return;
                    Cell cell = null;
                    string name = cvar.Name;
                    int visAddr = Config.ConfigStore.GetVisibilityAddress(cvar);
                    Easy easy = Config.ConfigStore.EasyObj;

                    switch (i)
                    {
                        case 0:
                            // A child variable shows its father's name as a prefix, for example
                            // father "M1" and name "Speed" give "M1.Speed".
                            if (cvar.Father != "")
                                name = cvar.Father + "." + name;
                            cell = new Cell(name, this.GetImage(cvar.Type));
                            break;
                        case 1:
                            // Relay values pass through ApplyOnShowRule before display; the short
                            // text fills the cell and the long text becomes its tooltip. Read-only
                            // non-relay variables get an empty cell.
                            if (cvar.Type == VariableData.VarType.Relay)
                            {
                                ReleInOutManager releManager = new ReleInOutManager(Config.ConfigStore.Settings, varManager);
                                int mainValue = varManager.GetVarData(cvar.Name).WriteValue;
                                mainValue = releManager.ApplyOnShowRule(cvar.Name, mainValue);
                                cell = new Cell(releManager.GetShortText(cvar, mainValue));
                                cell.ToolTipText = releManager.GetLongText(cvar, mainValue);
                            }
                            else if (cvar.RW != VariableData.ReadWriteMode.READONLY)
                                cell = new Cell(varManager.VarToShow(name, false, varManager.GetVarData(cvar.Name).WriteValue));
                            else
                                cell = new Cell();
                            break;
                        case 2: //Write Vis
                            Image img = null;
                            // An icon for the write visibility appears only for a non-relay
                            // variable that has a father or a visibility address of 0 or more;
                            // every other case shows NOVISIBILITY. A WriteVisibility outside the
                            // three listed values leaves img null.
                            if (cvar.Father != "" || visAddr >= 0)
                            {
                                if (cvar.Type != VariableData.VarType.Relay)
                                    switch (varManager.GetVarData(cvar.Name).WriteVisibility)
                                    {
                                        case VariableData.VisibilityOption.HIDDEN:
                                            img = plugin.Images[ImageStore.ImageListEnum.INVISIBLE];
                                            break;
                                        case VariableData.VisibilityOption.READONLY:
                                            img = plugin.Images[ImageStore.ImageListEnum.READONLY];
                                            break;
                                        case VariableData.VisibilityOption.READWRITE:
                                            img = plugin.Images[ImageStore.ImageListEnum.READWRITE];
                                            break;
                                        default:
                                            break;
                                    }
                                else
                                    img = plugin.Images[ImageStore.ImageListEnum.NOVISIBILITY];
                            }
                            else
                                img = plugin.Images[ImageStore.ImageListEnum.NOVISIBILITY];

                            // The image cell is padded to this column's computed width and then
                            // centred, so colsWidth must already be filled by InitTable.
                            cell = createPaddingCell(img, colsWidth[i]);
                            centerImageOnCell(table.ColumnModel.Columns[i], ref cell);
                            break;
                        default:
                            // j is the 1-based setup number: model column 3 gives setup 1 and
                            // column 5 gives setup 3, matching the "Set N" headers.
                            int j = i - 2;

                            // A negative index means the variable has no entry in the Easy
                            // configuration, and the cell stays empty.
                            int index2 = easy.EasyConf.GetIndex(cvar.Name);
                            if (index2 >= 0)
                            {
                                int wr = 0, rd = 0;
                                // The setup's write value wr is shown by the same rules as the
                                // main-set column: relay text with tooltip, formatted value, or
                                // empty for read-only.
                                easy.GetSetupVariable(j, index2, out rd, out wr);
                                if (cvar.Type == VariableData.VarType.Relay)
                                {
                                    ReleInOutManager releManager = new ReleInOutManager(Config.ConfigStore.Settings, varManager);
                                    wr = releManager.ApplyOnShowRule(cvar.Name, wr);
                                    cell = new Cell(releManager.GetShortText(cvar, wr));
                                    cell.ToolTipText = releManager.GetLongText(cvar, wr);
                                }
                                else if (cvar.RW != VariableData.ReadWriteMode.READONLY)
                                    cell = new Cell(varManager.VarToShow(name, false, wr));
                                else
                                    cell = new Cell();
                            }
                            else
                                cell = new Cell();

                            break;
                    }

                    CellStyle tmpStyle = new CellStyle();

                    // Every column except the name column, model index 0, gets blue text.
                    if (i > 0) 
                    {
                       
                        cell.ForeColor = Color.Blue;
                    }
                    row.Cells.Add(cell);

                }

                // Each row is passed over as soon as it is built, and Invoke waits for it, so rows
                // appear one at a time in key order.
                if (this.IsHandleCreated)
                    this.Invoke(new PerformActionDelegate(this.PerformAction), Actions.AddRow, index, (int)total, row);
                else
                    ObjectStore.ui.Invoker.Instance.MainInvoke(new PerformActionDelegate(this.PerformAction), new object[] { Actions.AddRow, index, (int)total, row });
                index++;
            }

            // EndProgress carries total as both index and total; PerformAction does nothing for
            // it.
            if (this.IsHandleCreated)
                this.Invoke(new PerformActionDelegate(this.PerformAction), Actions.EndProgress, total, total, null);
            else
                ObjectStore.ui.Invoker.Instance.MainInvoke(new PerformActionDelegate(this.PerformAction), new object[] { Actions.EndProgress, total, total, null });

            TimeSpan diff = DateTime.Now.Subtract(start);

        }


        protected override void CellChanged(int row, int col)
        {
            base.CellChanged(row, col);
        }

        protected override void SelectRow(int rowIndex)
        {
            base.SelectRow(rowIndex);
            Row row = tableModel.Rows[rowIndex];
            if (row != null)
            {
                if (this.OnSelectedVariable != null)
                    this.OnSelectedVariable(varManager.GetVarData(row.Cells[table.GetInternalIndex(0)].Text));
            }
        }

        protected override void DoubleClickOnCell(int row, int col)
        {
            base.DoubleClickOnCell(row, col);
        }

        protected override void MouseDownOnCell(int row, int col, MouseButtons button, Point location)
        {
            base.MouseDownOnCell(row, col, button, location);
            // Only the right button opens the menu. A new menu is built on every click and shown
            // at the click point, converted from control to screen coordinates.
            if (button == MouseButtons.Right)
            {
                ContextMenuStrip menu = ShowMenu();
                menu.Show(this.PointToScreen(location));
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Menu Handling

        /// <summary>
        /// The menu has one item, wired to exportCSV_Click, which asks for a path and reports
        /// whether ExportCSV succeeded.
        /// </summary>
        private ContextMenuStrip ShowMenu()
        {
            ContextMenuStrip cm = new ContextMenuStrip();
            ToolStripMenuItem exportCSV = new ToolStripMenuItem(T.Get("%SUMMARY.EXPORTCSV%", "Export to CSV file"));
            exportCSV.Click += new EventHandler(exportCSV_Click);
            cm.Items.Add(exportCSV);
            return cm;

        }
        void exportCSV_Click(object sender, EventArgs e)
        {

            SaveFileDialog dialog = new SaveFileDialog();
            dialog.DefaultExt = ".csv";
            dialog.Filter = T.Get("%SUMMARY.FILECSV%", "File csv") + " (*.csv)|*.csv";
            dialog.Title = T.Get("%SUMMARY.EXPORT%", "Export Summary to file csv");

            // Nothing is written unless the user confirms a file name; ExportCSV's result chooses
            // between the information and error boxes.
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                string filename = dialog.FileName;
                if (this.ExportCSV(filename))
                    MessageBox.Show(T.Get("%SUMMARY.SAVEOK%", "File saved correctly"), T.Get("%SUMMARY.SAVEOKTITLE%", "Save CSV Ok"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                else
                    MessageBox.Show(T.Get("%SUMMARY.SAVEFAIL%", "Unable to save file correctly"), T.Get("%SUMMARY.SAVEFAILTITLE%", "Save CSV Failed"), MessageBoxButtons.OK, MessageBoxIcon.Error);

            }
        }

        /// <summary>
        /// Writes a header line plus one line per filtered parameter. Returns false when an
        /// existing file at the path cannot be deleted or the file cannot be written, and true once
        /// the lines are written.
        /// </summary>
        public bool ExportCSV(String filename)
        {
            Util.LogIt(Util.LogLevel.DEBUG, "VarListSummaryControl.ExportCSV filename:{0}", filename);

            // An existing file is removed before any lines are built, so a locked or read-only
            // target ends the export with false at once.
            if (File.Exists(filename))
                try
                {
                    File.Delete(filename);
                }
                catch (Exception)
                {

                    return false;
                }


            // Fields are joined with the current culture's list separator, which is "," under
            // en-US and ";" in many cultures that use a decimal comma.
            String delemeter = CultureInfo.CurrentCulture.TextInfo.ListSeparator;
            List<String> lines = new List<String>();
            Easy easy = Config.ConfigStore.EasyObj;
            int setupCount = easy.GetSetupCount();
            // Header layout: three fixed titles followed by "Set 1" to "Set N", the same column
            // order as the grid's model.
            String[] header = new String[3 + setupCount];
            header[0] = T.Get("%SUMMARY.NAME%", "Name");
            header[1] = T.Get("%SUMMARY.MAINSETVAL%", "Main Set Value");
            header[2] = T.Get("%SUMMARY.VIS%", "Visibility");

            for (int i = 0; i < setupCount; i++)
                header[i + 3] = T.Get("%SUMMARY.SET%", "Set") + " " + (i + 1).ToString();
            lines.Add(string.Join(delemeter, header));

            ICollection<string> keys = varManager.GetFiltered();

            CommissioningCommon.VariableData cvar;
            foreach (var key in keys)
            {
                cvar = varManager.GetVarData(key);

                List<String> row = new List<string>();


                // Columns follow model order here, not the grid's displayed ColumnOrder, so the
                // file keeps a fixed layout.
                for (int i = 0; i < 3 + easy.GetSetupCount(); i++)
                {
                    string name = "";
                    int visAddr = Config.ConfigStore.GetVisibilityAddress(cvar);
                    switch (i)
                    {
                        case 0:
                            // The name is built from the key rather than cvar.Name, with the
                            // father prefix as in the grid.
                            if (cvar.Father != "")
                                name = cvar.Father + "." + key;
                            else
                                name = key;
                            break;
                        case 1:
                            int val = varManager.GetVarData(cvar.Name).WriteValue;

                            // Relay values are exported as the raw WriteValue number, with no show
                            // rule and no relay text.
                            if (cvar.Type == VariableData.VarType.Relay)
                                name = val.ToString();
                            else if (cvar.RW != VariableData.ReadWriteMode.READONLY)
                                name = varManager.VarToShow(key,false,val);
                            else
                                name = "";

                            break;
                        case 2: //Write Vis
                            // Visibility is written as the enum member's name; Enum.GetName
                            // returns null for an unnamed value, and string.Join writes that as an
                            // empty field.
                            if ((cvar.Father != "" || visAddr >= 0) && cvar.Type != VariableData.VarType.Relay)
                                name = Enum.GetName(typeof(VariableData.VisibilityOption),varManager.GetVarData(cvar.Name).WriteVisibility);
                            else
                                name = "";
                            break;
                        default:
                            // Same mapping as in the grid: i = 3 reads setup 1, i = 4 reads setup
                            // 2.
                            int j = i - 2;

                            int index2 = easy.EasyConf.GetIndex(cvar.Name);
                            if (index2 >= 0)
                            {
                                int wr = 0, rd = 0;
                                easy.GetSetupVariable(j, index2, out rd, out wr);
                                if (cvar.Type == VariableData.VarType.Relay)
                                    name = wr.ToString();
                                else if (cvar.RW != VariableData.ReadWriteMode.READONLY)
                                    name = varManager.VarToShow(key, false, wr);
                                else
                                    name = "";
                            }
                            else
                                name = "";

                            break;
                    }

                    row.Add(name);
                }

                lines.Add(string.Join(delemeter, row.ToArray()));
            }

            try
            {
                // File.CreateText creates or overwrites a UTF-8 text file; any exception while
                // writing returns false, and a partly written file may remain.
                using (StreamWriter csv = File.CreateText(filename))
                {
                    foreach (var line in lines)
                        csv.WriteLine(line);
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }
        #endregion

        /// <summary>
        /// Sets the text shown when the grid has no rows and scales the control by font size; table
        /// is wrapped in BeginInit/EndInit so the property change applies as one batch.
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
            // VarListSummaryControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "VarListCommissioningControl";
            ((System.ComponentModel.ISupportInitialize)(this.table)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
