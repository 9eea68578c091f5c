/*
 * Tests a Table by sending mouse and key events straight to its own handlers, with no real input.
 * TestTable exposes the table's protected cell and header rectangles and turns points into down,
 * up, click, move and key calls. Each test gets a new TableTests instance, so its constructor
 * builds a fresh form with a Name image column, a Value text column and a Choice combo column and
 * fills four rows, and Dispose frees them afterwards. The tests cover drawing, selection, cell
 * events, in-place editing, sorting, moving, hiding and resizing columns.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GUIEngine.WorkBench.ControlContainer.ListTable.Editors;
using GUIEngine.WorkBench.ControlContainer.ListTable.Events;
using GUIEngine.WorkBench.ControlContainer.ListTable.Models;
using GUIEngine.WorkBench.ControlContainer.ListTable.Renderers;
using Xunit;

namespace Tests.ListTable
{
	/// <summary>
	/// Drives a Table shown in a real window through its own mouse and key handlers.
	/// </summary>
	public class TestTable : Table
	{
		/// <summary>
		/// Takes the centre of the cell so a click never lands on a border between cells.
		/// </summary>
		public Point CellPoint(int row, int column)
		{
			Rectangle r = this.CellRect(row, column);
			return new Point(r.X + r.Width / 2, r.Y + r.Height / 2);
		}

		public Rectangle HeaderRect0(int column)
		{
			return this.HeaderRect(column);
		}

		public Rectangle CellRectOf(int row, int column)
		{
			return this.CellRect(row, column);
		}

		public Point HeaderPoint(int column)
		{
			Rectangle r = this.HeaderRect(column);
			return new Point(r.X + r.Width / 2, r.Y + r.Height / 2);
		}

		/// <summary>
		/// Takes the header's right edge at mid-height; the tests drag from here to resize a
		/// column.
		/// </summary>
		public Point HeaderEdge(int column)
		{
			Rectangle r = this.HeaderRect(column);
			return new Point(r.Right, r.Y + r.Height / 2);
		}

		/// <summary>
		/// Sends down, up and click in the order of a real click. MouseEventArgs carries no
		/// modifier keys, so Ctrl or Shift for a click must be set with Hold first.
		/// </summary>
		public void Click(Point p, MouseButtons button = MouseButtons.Left)
		{
			this.OnMouseDown(new MouseEventArgs(button, 1, p.X, p.Y, 0));
			this.OnMouseUp(new MouseEventArgs(button, 1, p.X, p.Y, 0));
			this.OnMouseClick(new MouseEventArgs(button, 1, p.X, p.Y, 0));
		}

		/// <summary>
		/// Sends a full single click first, then a second down and up with a click count of 2, then
		/// the double-click.
		/// </summary>
		public void DoubleClickAt(Point p)
		{
			this.Click(p);
			this.OnMouseDown(new MouseEventArgs(MouseButtons.Left, 2, p.X, p.Y, 0));
			this.OnMouseUp(new MouseEventArgs(MouseButtons.Left, 2, p.X, p.Y, 0));
			this.OnMouseDoubleClick(new MouseEventArgs(MouseButtons.Left, 2, p.X, p.Y, 0));
		}

		/// <summary>
		/// Sends one move straight to the target between down and up, so the handlers see the whole
		/// drag in one step.
		/// </summary>
		public void Drag(Point from, Point to)
		{
			this.OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, from.X, from.Y, 0));
			this.OnMouseMove(new MouseEventArgs(MouseButtons.Left, 0, to.X, to.Y, 0));
			this.OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, to.X, to.Y, 0));
		}

		public void MoveMouse(Point p)
		{
			this.OnMouseMove(new MouseEventArgs(MouseButtons.None, 0, p.X, p.Y, 0));
		}

		/// <summary>
		/// Combines the key with its modifier flag; for example, Hold(Keys.Control,
		/// Keys.ControlKey) gives ControlKey | Control.
		/// </summary>
		public void Hold(Keys modifier, Keys key)
		{
			this.OnKeyDown(new KeyEventArgs(key | modifier));
		}

		public void Release(Keys key)
		{
			this.OnKeyUp(new KeyEventArgs(key));
		}

		/// <summary>
		/// Sends the key through ProcessCmdKey, with 0x100 being the Windows WM_KEYDOWN message,
		/// and returns whether the table handled it. Reading Handle needs the window handle that
		/// the form's Show creates.
		/// </summary>
		public bool Press(Keys key)
		{
			Message msg = Message.Create(this.Handle, 0x100, (System.IntPtr)(int)key, System.IntPtr.Zero);
			return this.ProcessCmdKey(ref msg, key);
		}
	}

	public class TableTests : System.IDisposable
	{
		/// <summary>
		/// Column positions in the order the constructor adds them; after a column move,
		/// GetInternalIndex maps them to the current position.
		/// </summary>
		private const int NAME = 0, VALUE = 1, CHOICE = 2;
		private readonly Form form;
		private readonly TestTable table;
		/// <summary>
		/// A 12 by 12 all-red image for the Name cells, whose pixels the drawing test looks for.
		/// </summary>
		private readonly Bitmap red;

		/// <summary>
		/// A window with a table of an image column (Name), a text column (Value) and a combo
		/// column (Choice), filled the way the variable lists fill theirs.
		/// </summary>
		public TableTests()
		{
			this.red = new Bitmap(12, 12);
			using (Graphics g = Graphics.FromImage(this.red))
			{
				g.Clear(Color.Red);
			}
			this.form = new Form();
			this.form.ClientSize = new Size(420, 220);
			this.table = new TestTable();
			this.table.Dock = DockStyle.Fill;
			this.table.TableModel = new TableModel();
			this.table.ColumnModel = new ColumnModel();
			this.table.HeaderRenderer = new GradientHeaderRenderer();
			this.table.HeaderRenderer.Alignment = ColumnAlignment.Center;
			this.table.NoItemsText = "No items to show";
			this.form.Controls.Add(this.table);

			Column col = new ImageColumn("Name");
			col.Editable = false;
			this.table.ColumnModel.Columns.Add(col);
			col = new TextColumn("Value");
			col.Alignment = ColumnAlignment.CENTER;
			this.table.ColumnModel.Columns.Add(col);
			col = new ComboBoxColumn("Choice");
			this.table.ColumnModel.Columns.Add(col);

			this.AddRow("alpha", "10", "on");
			this.AddRow("beta", "9", "off");
			this.AddRow("gamma", "abc", "on");
			this.AddRow("delta", "2", "off");
			// Showing the form gives the table a window handle and a size, which the geometry,
			// DrawToBitmap and Press rely on.
			this.form.Show();
		}

		private void AddRow(string name, string value, string choice)
		{
			Row row = new Row();
			// Builds one cell for each entry of ColumnOrder and picks its content by the column
			// index: Name gets its text plus the red image, while Value and Choice get text only.
			foreach (int i in this.table.ColumnOrder)
			{
				Cell cell = i == NAME ? new Cell(name, this.red) : new Cell(i == VALUE ? value : choice);
				// Draws the image at its own 12 by 12 size, which the red pixel probe relies on.
				cell.ImageSizeMode = ImageSizeMode.NoResize;
				row.Cells.Add(cell);
			}
			this.table.TableModel.Rows.Add(row);
		}

		private string NameAt(int row)
		{
			// Maps NAME through GetInternalIndex, so the Name cell is still read correctly after a
			// header drag moves the columns.
			return this.table.TableModel.Rows[row].Cells[this.table.GetInternalIndex(NAME)].Text;
		}

		public void Dispose()
		{
			this.form.Dispose();
			this.red.Dispose();
		}

		[Fact]
		public void FilledTableDrawsEachRowWithItsImageAndText()
		{
			// Hot tracking with the mouse over row 2 means that only row 2's Choice background
			// should be non-white in the loop below.
			this.table.RowHotTracking = true;
			this.table.MoveMouse(this.table.CellPoint(2, CHOICE));
			using (Bitmap shot = new Bitmap(this.table.Width, this.table.Height))
			{
				this.table.DrawToBitmap(shot, new Rectangle(Point.Empty, shot.Size));
				for (int r = 0; r < 4; r++)
				{
					Point p = this.table.CellPoint(r, NAME);
					Assert.Equal(r, this.table.RowIndexAt(p));
					// Probes the Name column 8 pixels from its header's left edge, where the red
					// image is drawn.
					Color image = shot.GetPixel(this.table.HeaderRect0(NAME).X + 8, p.Y);
					Assert.Equal(Color.Red.ToArgb(), image.ToArgb());
					Assert.True(DarkPixels(shot, this.table.CellRectOf(r, VALUE)) > 5);
					Color back = shot.GetPixel(this.table.CellRectOf(r, CHOICE).Right - 20, p.Y);
					Assert.Equal(r == 2, back.ToArgb() != Color.White.ToArgb());
				}
				// A point 40 pixels below the last row's centre lies outside every row, so the hit
				// test gives -1.
				Assert.Equal(-1, this.table.RowIndexAt(new Point(5, this.table.CellPoint(3, NAME).Y + 40)));
			}

			this.table.TableModel.Rows.Clear();
			using (Bitmap empty = new Bitmap(this.table.Width, this.table.Height))
			{
				this.table.DrawToBitmap(empty, new Rectangle(Point.Empty, empty.Size));
				// Starts the band at y 30 to leave out the header, so only the NoItemsText can
				// count as dark.
				Assert.True(DarkPixels(empty, new Rectangle(0, 30, empty.Width, empty.Height - 30)) > 5, "NoItemsText is drawn");
			}
		}

		/// <summary>
		/// Counts the pixels in the area whose HSL brightness is below 0.85: black text scores 0
		/// and white scores 1. The tests take more than 5 such pixels to mean something is drawn
		/// there.
		/// </summary>
		private static int DarkPixels(Bitmap bitmap, Rectangle area)
		{
			int n = 0;
			for (int x = area.Left; x < area.Right; x++)
			{
				for (int y = area.Top; y < area.Bottom; y++)
				{
					if (bitmap.GetPixel(x, y).GetBrightness() < 0.85f)
					{
						n++;
					}
				}
			}
			return n;
		}

		[Fact]
		public void ClicksSelectOneRowOrSeveralWithMultiSelect()
		{
			Selection sel = this.table.TableModel.Selections;
			// Ctrl is held but MultiSelect is off, so clicking row 0 and then row 2 leaves only
			// row 2 selected.
			this.table.Hold(Keys.Control, Keys.ControlKey);
			this.table.Click(this.table.CellPoint(0, VALUE));
			this.table.Click(this.table.CellPoint(2, VALUE));
			Assert.False(sel.IsRowSelected(0));
			Assert.True(sel.IsRowSelected(2));

			this.table.MultiSelect = true;
			// With MultiSelect on and Ctrl still held, row 0 is added to row 2, and a second click
			// on row 2 takes it away again.
			this.table.Click(this.table.CellPoint(0, VALUE));
			Assert.Equal(new[] { "alpha", "gamma" }, Names(sel.SelectedItems));
			this.table.Click(this.table.CellPoint(2, VALUE));
			Assert.Equal(new[] { "alpha" }, Names(sel.SelectedItems));
			this.table.Release(Keys.ControlKey);

			this.table.Hold(Keys.Shift, Keys.ShiftKey);
			// Shift-clicking row 3 selects rows 2 to 3, so the range starts from row 2, the last
			// row clicked.
			this.table.Click(this.table.CellPoint(3, NAME));
			Assert.Equal(new[] { "gamma", "delta" }, Names(sel.SelectedItems));
			this.table.Release(Keys.ShiftKey);

			// A right click leaves the two selected rows alone, while a plain left click replaces
			// them with row 1 alone.
			this.table.Click(this.table.CellPoint(1, NAME), MouseButtons.Right);
			Assert.Equal(2, sel.SelectedItems.Length);
			this.table.Click(this.table.CellPoint(1, NAME));
			Assert.Equal(new[] { "beta" }, Names(sel.SelectedItems));
		}

		/// <summary>
		/// Reads Cells[NAME] directly, which holds only while no column has been moved.
		/// </summary>
		private static string[] Names(Row[] rows)
		{
			List<string> names = new List<string>();
			foreach (Row row in rows)
			{
				names.Add(row.Cells[NAME].Text);
			}
			return names.ToArray();
		}

		[Fact]
		public void ClickAndDoubleClickReportTheCellsRowAndColumn()
		{
			List<string> seen = new List<string>();
			this.table.CellMouseDown += delegate(object s, CellMouseEventArgs e) { seen.Add("down " + e.Row + "," + e.Column + " " + e.Button); };
			this.table.CellMouseUp += delegate(object s, CellMouseEventArgs e) { seen.Add("up " + e.Row + "," + e.Column); };
			this.table.CellClick += delegate(object s, CellMouseEventArgs e) { seen.Add("click " + e.Row + "," + e.Column + " " + e.Cell.Text); };
			this.table.CellDoubleClick += delegate(object s, CellMouseEventArgs e) { seen.Add("double " + e.CellPos.Row + "," + e.CellPos.Column); };

			this.table.Click(this.table.CellPoint(2, CHOICE), MouseButtons.Right);
			// A right click on row 2's Choice cell reports down, up and click in that order, each
			// at 2,2, with the cell text "on".
			Assert.Equal(new[] { "down 2,2 Right", "up 2,2", "click 2,2 on" }, seen.ToArray());
			seen.Clear();
			this.table.DoubleClickAt(this.table.CellPoint(1, NAME));
			Assert.Equal("double 1,0", seen[seen.Count - 1]);
			// The click is reported as well, because DoubleClickAt sends a full Click first.
			Assert.Contains("click 1,0 beta", seen);
			seen.Clear();
			this.table.Click(this.table.HeaderPoint(VALUE));
			this.table.Click(new Point(this.table.Width / 2, this.table.Height - 5));
			// Clicks on a header and below the last row raise no cell events.
			Assert.Empty(seen);
		}

		[Fact]
		public void TextAndComboCellsAreEditedInPlaceAndStoppingCanBeCancelled()
		{
			List<string> seen = new List<string>();
			// This value becomes EditingStopped's Cancel: true keeps the editor open and the cell
			// unchanged, and false lets the edit commit.
			bool refuse = true;
			this.table.EditingStarted += delegate(object s, CellEditEventArgs e)
			{
				seen.Add("start " + e.Row + "," + e.Column);
				// The combo's items are filled when editing starts; it opens on "on" because that
				// text is item 0.
				ComboBoxCellEditor combo = e.Editor as ComboBoxCellEditor;
				if (combo != null)
				{
					combo.DropDownStyle = DropDownStyle.DropDownList;
					combo.Items.Clear();
					combo.Items.Add("on");
					combo.Items.Add("off");
					combo.Items.Add("auto");
				}
			};
			this.table.EditingStopped += delegate(object s, CellEditEventArgs e)
			{
				// A text editor reports its box's text, and a combo reports its selected index.
				string text = e.Editor is TextCellEditor ? ((TextCellEditor)e.Editor).TextBox.Text : ((ComboBoxCellEditor)e.Editor).SelectedIndex.ToString();
				seen.Add("stop " + e.Row + "," + e.Column + " " + text);
				e.Cancel = refuse;
			};
			this.table.EditingCancelled += delegate(object s, CellEditEventArgs e) { seen.Add("cancelled " + e.Cell.Text); };

			Cell value = this.table.TableModel.Rows[1].Cells[VALUE];
			this.table.DoubleClickAt(this.table.CellPoint(1, VALUE));
			Assert.Equal("start 1,1", seen[0]);
			TextBox box = this.table.Controls.OfType<TextBox>().Single();
			Assert.True(box.Visible);
			Assert.Equal("9", box.Text);
			box.Text = "42";
			// Enter is handled, but the stop is refused, so the box stays visible and the cell
			// keeps 9.
			Assert.True(this.table.Press(Keys.Enter));
			Assert.Equal("stop 1,1 42", seen[1]);
			Assert.True(box.Visible);
			Assert.Equal("9", value.Text);

			refuse = false;
			// Once refuse is false, clicking another cell ends the edit and commits 42.
			this.table.Click(this.table.CellPoint(3, NAME));
			Assert.False(box.Visible);
			Assert.Equal("42", value.Text);

			this.table.DoubleClickAt(this.table.CellPoint(0, VALUE));
			box.Text = "lost";
			// Escape cancels the edit, and EditingCancelled sees the cell's unchanged text 10.
			this.table.Press(Keys.Escape);
			Assert.False(box.Visible);
			Assert.Equal("cancelled 10", seen[seen.Count - 1]);
			Assert.Equal("10", this.table.TableModel.Rows[0].Cells[VALUE].Text);

			this.table.DoubleClickAt(this.table.CellPoint(2, CHOICE));
			ComboBox combo = this.table.Controls.OfType<ComboBox>().Single();
			Assert.Equal(0, combo.SelectedIndex);
			combo.SelectedIndex = 2;
			this.table.Press(Keys.Enter);
			Assert.Equal("stop 2,2 2", seen[seen.Count - 1]);
			Assert.Equal("auto", this.table.TableModel.Rows[2].Cells[CHOICE].Text);

			seen.Clear();
			// Name is not editable and row 3's Value cell is disabled, so neither double-click
			// starts an edit.
			this.table.DoubleClickAt(this.table.CellPoint(0, NAME));
			this.table.TableModel.Rows[3].Cells[VALUE].Enabled = false;
			this.table.DoubleClickAt(this.table.CellPoint(3, VALUE));
			Assert.Empty(seen);
		}

		[Fact]
		public void HeaderClickSortsAndMovedColumnsAreFoundByInternalIndex()
		{
			Assert.Equal(-1, this.table.SortingColumn);
			// Value sorts as numbers: ascending gives 2, 9, 10, and abc comes after every number
			// in both directions. As plain strings, 10 would come before 2.
			this.table.Click(this.table.HeaderPoint(VALUE));
			Assert.Equal(VALUE, this.table.SortingColumn);
			Assert.Equal(SortOrder.Ascending, this.table.ColumnModel.Columns[this.table.SortingColumn].SortOrder);
			Assert.Equal(new[] { "delta", "beta", "alpha", "gamma" }, new[] { NameAt(0), NameAt(1), NameAt(2), NameAt(3) });

			this.table.Click(this.table.HeaderPoint(VALUE));
			Assert.Equal(SortOrder.Descending, this.table.ColumnModel.Columns[VALUE].SortOrder);
			Assert.Equal(new[] { "gamma", "alpha", "beta", "delta" }, new[] { NameAt(0), NameAt(1), NameAt(2), NameAt(3) });

			int clicked = -1;
			this.table.CellClick += delegate(object s, CellMouseEventArgs e) { clicked = e.Row; };
			// The row in CellClick is the position in the sorted model; row 1 is now alpha.
			this.table.Click(this.table.CellPoint(1, CHOICE));
			Assert.Equal("alpha", NameAt(clicked));

			// Dropping the Name header just inside Choice's right edge gives the order Value,
			// Choice, Name. SortingColumn follows Value to position 0, and the sorted row order
			// stays.
			this.table.Drag(this.table.HeaderPoint(NAME), new Point(this.table.HeaderEdge(CHOICE).X - 2, 5));
			Assert.Equal(new[] { VALUE, CHOICE, NAME }, this.table.ColumnOrder);
			Assert.Equal(2, this.table.GetInternalIndex(NAME));
			Assert.Equal(0, this.table.SortingColumn);
			Assert.Equal("Name", this.table.ColumnModel.Columns[this.table.GetInternalIndex(NAME)].Text);
			Assert.Equal("gamma", NameAt(0));
			Assert.Equal("10", this.table.TableModel.Rows[1].Cells[this.table.GetInternalIndex(VALUE)].Text);
		}

		[Fact]
		public void ColumnsAreHiddenAndResizedWithColumnPropertyChanged()
		{
			List<string> seen = new List<string>();
			this.table.ColumnPropertyChanged += delegate(object s, ColumnEventArgs e) { seen.Add(e.EventType + " " + e.Index + " " + e.OldValue); };
			int clicked = -1;
			this.table.CellClick += delegate(object s, CellMouseEventArgs e) { clicked = e.Column; };
			Point choice = this.table.CellPoint(0, CHOICE);

			// Hiding Value raises VisibleChanged with the old value True and gives it an empty
			// header.
			this.table.ColumnModel.Columns[VALUE].Visible = false;
			Assert.Equal("VisibleChanged 1 True", seen[0]);
			Assert.True(this.table.HeaderRect0(VALUE).IsEmpty);
			this.table.Click(this.table.CellPoint(0, CHOICE));
			// Choice moves left into the freed space, yet its click still reports column CHOICE.
			Assert.Equal(CHOICE, clicked);
			Assert.True(this.table.CellPoint(0, CHOICE).X < choice.X);

			int width = this.table.ColumnModel.Columns[NAME].Width;
			Point edge = this.table.HeaderEdge(NAME);
			// Widening Name by 40 reports WidthChanged with the old width. SortingColumn stays -1,
			// so a drag on the edge is not taken as a header click.
			this.table.Drag(edge, new Point(edge.X + 40, edge.Y));
			Assert.Equal(width + 40, this.table.ColumnModel.Columns[NAME].Width);
			Assert.Equal("WidthChanged 0 " + width, seen[seen.Count - 1]);
			Assert.Equal(-1, this.table.SortingColumn);
		}
	}
}
