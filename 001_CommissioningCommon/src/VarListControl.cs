using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using GUIEngine.WorkBench.ControlContainer.ListTable.Events;
using GUIEngine.WorkBench.ControlContainer.ListTable.Models;
using ObjectStore.ui;

namespace CommissioningCommon
{
    /// <summary>
    /// Base of the variable grids of the plug-ins: a ListTable filling the control.
    /// - FillTable builds the columns again (InitTable), lays them out by colsWidth/colsFixed and
    ///   fills the rows on a thread of its own (FillTableReal), which stops between two cells when
    ///   bStopFill is set; afterwards the rows are sorted again by sortingColumn and the row of
    ///   posCellEdited is selected, when the subclass has set them.
    /// - The table's clicks, presses, releases and value changes reach the virtual *OnCell and
    ///   CellChanged methods with the column's internal index; its in-place editing reaches
    ///   EditingBegin, EditingStopped and EditingCancelled, and only happens with EditInLine.
    /// - ReadValuesBase and WriteValuesBase read or write a list of variables through the
    ///   VarManager, one by one, showing their progress; ESC stops them.
    /// </summary>
    public class VarListControl : UserControl
    {
        /// <summary>
        /// How many header lengths wordLenght can collect.
        /// </summary>
        private const int MaxColumns = 64;

        protected Table table;
        protected TableModel tableModel;
        protected ColumnModel columnModel;
        protected IVarManager varManager;
        protected ICommissioningPlugin plugin;

        /// <summary>
        /// Widths by internal column index: pixels for a fixed column (colsFixed), otherwise the
        /// column's share of what the fixed ones leave. InitTable sets them; colsFixed may stay null.
        /// </summary>
        protected int[] colsWidth;
        protected bool[] colsFixed;
        /// <summary>
        /// Columns (by internal index) whose images table_ColumnPropertyChanged centres again when
        /// their width changes.
        /// </summary>
        protected bool[] imageColumn;
        /// <summary>
        /// The header length of each column InitTable adds, len of them, for calculateWidth.
        /// </summary>
        protected int[] wordLenght = new int[MaxColumns];
        protected int len;

        /// <summary>
        /// Set to stop the fill running on its thread; FillTableReal checks it between cells.
        /// </summary>
        protected volatile bool bStopFill;
        /// <summary>
        /// Shift and Ctrl as they were held when the mouse button was pressed or released.
        /// </summary>
        protected bool shift;
        protected bool ctrl;
        /// <summary>
        /// The cell whose row is selected again after each fill; Empty for none.
        /// </summary>
        protected CellPos posCellEdited = CellPos.Empty;
        /// <summary>
        /// The column (and order) the rows are sorted by again after each fill; -1 for none.
        /// </summary>
        protected int sortingColumn = -1;
        protected SortOrder sortingColumnOrder = SortOrder.Ascending;
        /// <summary>
        /// Set by EditingStopped when it refuses the value typed in place: the value stays in the
        /// editor to be corrected (the base keeps the editing going and clears the flag).
        /// </summary>
        protected bool EditInLineValidationFail;

        private bool editInLine;
        private Thread fillThread;
        /// <summary>
        /// The images paddingCell made, by image and width, shared by the cells showing them.
        /// </summary>
        private readonly Dictionary<KeyValuePair<Image, int>, Bitmap> paddedImages = new Dictionary<KeyValuePair<Image, int>, Bitmap>();

        public VarListControl()
        {
            tableModel = new TableModel();
            columnModel = new ColumnModel();
            table = new Table();
            table.Dock = DockStyle.Fill;
            table.TableModel = tableModel;
            table.ColumnModel = columnModel;
            table.SizeChanged += new EventHandler(table_SizeChanged);
            table.CellClick += new CellMouseEventHandler(table_CellClick);
            table.CellDoubleClick += new CellMouseEventHandler(table_CellDoubleClick);
            table.CellMouseDown += new CellMouseEventHandler(table_CellMouseDown);
            table.CellMouseUp += new CellMouseEventHandler(table_CellMouseUp);
            table.CellPropertyChanged += new CellEventHandler(table_CellPropertyChanged);
            table.EditingStarted += new CellEditEventHandler(EditingBegin);
            table.EditingStopped += new CellEditEventHandler(EditingStopped);
            table.EditingCancelled += new CellEditEventHandler(EditingCancelled);
            Controls.Add(table);
        }

        #region Properties
        public IVarManager VarManager
        {
            get { return varManager; }
            set { varManager = value; }
        }

        public ICommissioningPlugin Plugin
        {
            get { return plugin; }
            set { plugin = value; }
        }

        /// <summary>
        /// Lets the editable columns be edited in place (double click); false by default.
        /// </summary>
        public bool EditInLine
        {
            get { return editInLine; }
            set { editInLine = value; }
        }
        #endregion

        #region Filling
        /// <summary>
        /// Stops a fill still running, builds the columns again and fills the rows on a new thread.
        /// </summary>
        public void FillTable()
        {
            Util.LogIt(Util.LogLevel.DEBUG, "VarListControl.FillTable");
            AbortThread();
            InitTable();
            LayoutColumns();
            bStopFill = false;
            fillThread = new Thread(new ThreadStart(FillThread));
            fillThread.IsBackground = true;
            fillThread.Start();
        }

        /// <summary>
        /// Stops the fill and waits for its thread to end, handling meanwhile the calls it makes
        /// on this thread.
        /// </summary>
        public void AbortThread()
        {
            bStopFill = true;
            Thread thread = fillThread;
            if (thread != null && thread != Thread.CurrentThread)
            {
                while (!thread.Join(20))
                {
                    Application.DoEvents();
                }
            }
            fillThread = null;
        }

        /// <summary>
        /// To call before the page holding the grid closes.
        /// </summary>
        public void BeforeCloseOperations()
        {
            AbortThread();
        }

        /// <summary>
        /// Empties the grid and its columns; the subclasses then add their columns and set
        /// colsWidth, colsFixed, imageColumn and the header lengths.
        /// </summary>
        protected virtual void InitTable()
        {
            tableModel.Rows.Clear();
            columnModel.Columns.Clear();
            len = 0;
            colsWidth = null;
            colsFixed = null;
            imageColumn = null;
            lock (paddedImages)
            {
                paddedImages.Clear();
            }
        }

        /// <summary>
        /// Builds the rows, on the fill's thread. The subclasses hand the rows to the grid on the
        /// control's thread.
        /// </summary>
        protected virtual void FillTableReal()
        {
        }

        private delegate void FillDoneDelegate(Thread fill);

        private void FillThread()
        {
            FillTableReal();
            if (!bStopFill)
            {
                // Not waited for, so that the thread ends even if FillDone starts another fill.
                if (IsHandleCreated)
                    BeginInvoke(new FillDoneDelegate(FillDone), Thread.CurrentThread);
                else
                    Invoker.Instance.MainInvoke(new FillDoneDelegate(FillDone), Thread.CurrentThread);
            }
        }

        /// <summary>
        /// After a fill (unless another has started since): the sorting and the edited row the
        /// subclass asked to keep.
        /// </summary>
        private void FillDone(Thread fill)
        {
            if (fill != fillThread)
                return;
            if (sortingColumn >= 0 && sortingColumn < table.ColumnCount)
                table.Sort(sortingColumn, sortingColumnOrder);
            if (posCellEdited.Row >= 0 && posCellEdited.Row < tableModel.Rows.Count)
                SelectRow(posCellEdited.Row);
        }

        /// <summary>
        /// Selects the row alone and scrolls it into view.
        /// </summary>
        protected virtual void SelectRow(int rowIndex)
        {
            tableModel.Selections.Clear();
            tableModel.Selections.AddCells(rowIndex, 0, rowIndex, table.ColumnCount - 1);
            table.EnsureVisible(rowIndex);
        }

        /// <summary>
        /// The icon of a variable's type, from the plug-in's images; null without a plug-in.
        /// </summary>
        protected Image GetImage(VariableData.VarType type)
        {
            if (plugin == null)
                return null;
            switch (type)
            {
                case VariableData.VarType.Analog:
                case VariableData.VarType.TREAL:
                    return plugin.Images[ImageStore.ImageListEnum.VarAnalog];
                case VariableData.VarType.Digital:
                    return plugin.Images[ImageStore.ImageListEnum.VarDigital];
                case VariableData.VarType.Integer:
                    return plugin.Images[ImageStore.ImageListEnum.VarInteger];
                case VariableData.VarType.BitField:
                case VariableData.VarType.CustomVar:
                case VariableData.VarType.TAREA:
                    return plugin.Images[ImageStore.ImageListEnum.VarBitField];
                default:
                    return plugin.Images[ImageStore.ImageListEnum.VarText];
            }
        }
        #endregion

        #region Column widths and centred images
        /// <summary>
        /// Widths for len columns sharing width as their header lengths (wordLenght) do.
        /// </summary>
        protected int[] calculateWidth(int width, int[] wordLenght, int len)
        {
            int total = 0;
            for (int i = 0; i < len; i++)
                total += Math.Max(1, wordLenght[i]);
            int[] widths = new int[len];
            for (int i = 0; i < len; i++)
                widths[i] = width * Math.Max(1, wordLenght[i]) / total;
            return widths;
        }

        /// <summary>
        /// Gives the columns their widths: a fixed column its colsWidth in pixels, the others what
        /// is left of the grid's width (less a vertical scroll bar), shared as their colsWidth.
        /// </summary>
        private void LayoutColumns()
        {
            if (colsWidth == null)
                return;
            int available = table.ClientSize.Width - SystemInformation.VerticalScrollBarWidth;
            int shares = 0;
            int[] order = table.ColumnOrder;
            foreach (int c in order)
            {
                if (c >= colsWidth.Length)
                    continue;
                if (colsFixed != null && c < colsFixed.Length && colsFixed[c])
                    available -= colsWidth[c];
                else
                    shares += colsWidth[c];
            }
            for (int i = 0; i < order.Length; i++)
            {
                int c = order[i];
                if (c >= colsWidth.Length)
                    continue;
                if (colsFixed != null && c < colsFixed.Length && colsFixed[c])
                    columnModel.Columns[i].Width = colsWidth[c];
                else if (shares > 0)
                    columnModel.Columns[i].Width = Math.Max(0, available) * colsWidth[c] / shares;
            }
        }

        private void table_SizeChanged(object sender, EventArgs e)
        {
            LayoutColumns();
        }

        /// <summary>
        /// A cell showing the image in the middle of a column width pixels wide.
        /// </summary>
        protected Cell createPaddingCell(Image image, int width)
        {
            Cell cell = new Cell();
            paddingCell(ref cell, image, width);
            return cell;
        }

        /// <summary>
        /// Shows the image in the middle of a column width pixels wide: the cell gets the image
        /// drawn in the middle of a transparent one as wide as the cell's content.
        /// </summary>
        protected void paddingCell(ref Cell cell, Image image, int width)
        {
            if (image == null)
            {
                cell.Image = null;
                return;
            }
            int w = Math.Max(image.Width, width - 6);
            KeyValuePair<Image, int> key = new KeyValuePair<Image, int>(image, w);
            Bitmap padded;
            lock (paddedImages)
            {
                if (!paddedImages.TryGetValue(key, out padded))
                {
                    padded = new Bitmap(w, image.Height);
                    using (Graphics g = Graphics.FromImage(padded))
                    {
                        g.DrawImage(image, (w - image.Width) / 2, 0, image.Width, image.Height);
                    }
                    padded.Tag = image;
                    paddedImages.Add(key, padded);
                }
            }
            cell.Image = padded;
        }

        /// <summary>
        /// Centres the cell's image again in the column as wide as it is now.
        /// </summary>
        protected void centerImageOnCell(Column column, ref Cell cell)
        {
            if (cell.Image != null)
                paddingCell(ref cell, (cell.Image.Tag as Image) ?? cell.Image, column.Width);
        }

        /// <summary>
        /// For the table's ColumnPropertyChanged: when an image column's width changes, its images
        /// are centred again.
        /// </summary>
        protected void table_ColumnPropertyChanged(object sender, ColumnEventArgs e)
        {
            if (e.EventType != ColumnEventType.WidthChanged || imageColumn == null)
                return;
            int c = table.ColumnOrder[e.Index];
            if (c >= imageColumn.Length || !imageColumn[c])
                return;
            foreach (Row row in tableModel.Rows)
            {
                if (e.Index < row.Cells.Count && row.Cells[e.Index] != null)
                {
                    Cell cell = row.Cells[e.Index];
                    centerImageOnCell(e.Column, ref cell);
                }
            }
        }
        #endregion

        #region Table events
        private void table_CellClick(object sender, CellMouseEventArgs e)
        {
            ClickOnCell(e.Row, table.ColumnOrder[e.Column]);
        }

        private void table_CellDoubleClick(object sender, CellMouseEventArgs e)
        {
            DoubleClickOnCell(e.Row, table.ColumnOrder[e.Column]);
        }

        private void table_CellMouseDown(object sender, CellMouseEventArgs e)
        {
            shift = (Control.ModifierKeys & Keys.Shift) == Keys.Shift;
            ctrl = (Control.ModifierKeys & Keys.Control) == Keys.Control;
            MouseDownOnCell(e.Row, table.ColumnOrder[e.Column], e.Button, e.Location);
        }

        private void table_CellMouseUp(object sender, CellMouseEventArgs e)
        {
            shift = (Control.ModifierKeys & Keys.Shift) == Keys.Shift;
            ctrl = (Control.ModifierKeys & Keys.Control) == Keys.Control;
            MouseUpOnCell(e.Row, table.ColumnOrder[e.Column], e.Button, e.Location);
        }

        private void table_CellPropertyChanged(object sender, CellEventArgs e)
        {
            if (e.EventType == CellEventType.ValueChanged && e.Row >= 0 && e.Column >= 0)
                CellChanged(e.Row, table.ColumnOrder[e.Column]);
        }

        /// <summary>
        /// A cell was clicked; col is the column's internal index.
        /// </summary>
        protected virtual void ClickOnCell(int row, int col)
        {
        }

        protected virtual void DoubleClickOnCell(int row, int col)
        {
        }

        /// <summary>
        /// A mouse button went down on a cell; location is in the grid's coordinates.
        /// </summary>
        protected virtual void MouseDownOnCell(int row, int col, MouseButtons button, Point location)
        {
        }

        protected virtual void MouseUpOnCell(int row, int col, MouseButtons button, Point location)
        {
        }

        /// <summary>
        /// The text of a cell changed (an edit in place, or the code setting it).
        /// </summary>
        protected virtual void CellChanged(int row, int col)
        {
        }

        /// <summary>
        /// An editor is about to open on a cell; without EditInLine it does not.
        /// </summary>
        protected virtual void EditingBegin(object sender, CellEditEventArgs e)
        {
            if (!editInLine)
                e.Cancel = true;
        }

        /// <summary>
        /// The editor is closing with its value; a subclass that refuses the value sets
        /// EditInLineValidationFail (or e.Cancel) and the editor stays open.
        /// </summary>
        protected virtual void EditingStopped(object sender, CellEditEventArgs e)
        {
            if (EditInLineValidationFail)
            {
                EditInLineValidationFail = false;
                e.Cancel = true;
            }
        }

        protected virtual void EditingCancelled(object sender, CellEditEventArgs e)
        {
        }
        #endregion

        #region Reading and writing
        protected bool ReadSingleVariable(string varName, bool resetWriteValue, bool checkWritten)
        {
            return varManager.ReadVariableValue(varName, resetWriteValue, checkWritten);
        }

        protected bool WriteSingleVariable(string varName)
        {
            return varManager.WriteVariableValue(varName);
        }

        /// <summary>
        /// Reads the variables from the device, in the list's order; false at the first that
        /// cannot be read, or on ESC.
        /// </summary>
        protected virtual bool ReadValuesBase(List<string> varList, string text)
        {
            Util.LogIt(Util.LogLevel.DEBUG, "VarListControl.ReadValuesBase VarList.Count:{0}", varList.Count);
            return ForEachVariable(varList, text, delegate(string name) { return ReadSingleVariable(name, true, false); });
        }

        /// <summary>
        /// Writes the variables to the device, in the list's order, each read back after it when
        /// readAfter; false at the first that fails, or on ESC.
        /// </summary>
        protected virtual bool WriteValuesBase(List<string> varList, bool readAfter, string text)
        {
            Util.LogIt(Util.LogLevel.DEBUG, "VarListControl.WriteValuesBase VarList.Count:{0} ReadAfter:{1}", varList.Count, readAfter);
            return ForEachVariable(varList, text, delegate(string name)
            {
                return WriteSingleVariable(name) && (!readAfter || ReadSingleVariable(name, false, true));
            });
        }

        /// <summary>
        /// Does the work on each variable while a window titled text shows the progress; ESC in
        /// the window stops before the next variable.
        /// </summary>
        private bool ForEachVariable(List<string> varList, string text, Func<string, bool> work)
        {
            using (Progress progress = new Progress())
            {
                progress.Title = text;
                progress.EnableESC = true;
                progress.Show();
                for (int i = 0; i < varList.Count; i++)
                {
                    progress.ProgressValue = i * 100 / varList.Count;
                    progress.Refresh();
                    Application.DoEvents();
                    if (progress.RequestedESC || !work(varList[i]))
                        return false;
                }
            }
            return true;
        }
        #endregion
    }
}
