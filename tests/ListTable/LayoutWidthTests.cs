/*
 * Checks that the column widths and visibility of a list table, changed while its context is in
 * front, come back when that context is shown again, even after they are overwritten while another
 * context is in front. AddTable builds a table of text columns inside a panel and registers the
 * panel with the workbench's control container. The test widens column 0 by a header drag, hides
 * column 1 and sets column 2 to 33 wide, then shows context B, overwrites every column and shows A
 * again.
 */
using System.Drawing;
using System.Windows.Forms;
using GUIEngine.WorkBench;
using GUIEngine.WorkBench.ControlContainer.ListTable.Models;
using Tests.GUI;
using Xunit;
using CONSTANTS = GUIEngine.WorkBench.ControlContainer.CONSTANTS;

namespace Tests.ListTable
{
	public class LayoutWidthTests
	{
		/// <summary>
		/// A table in a panel, the panel a control-container item of the context.
		/// </summary>
		private static TestTable AddTable(IWorkBench wb, string name, string context, params string[] columns)
		{
			TestTable table = new TestTable();
			table.Dock = DockStyle.Fill;
			table.TableModel = new TableModel();
			table.ColumnModel = new ColumnModel();
			foreach (string text in columns)
			{
				table.ColumnModel.Columns.Add(new TextColumn(text));
			}
			Panel panel = new Panel();
			panel.Controls.Add(table);
			// The container receives the panel, not the table, and the table fills the panel
			// through Dock.
			wb.ControlContainer.Add(name, context, (short)CONSTANTS.CONTROLS.LISTTABLE, panel);
			return table;
		}

		[Fact]
		public void ResizedAndHiddenColumnsComeBackWhenTheContextIsShownAgain()
		{
			using (Bench b = new Bench())
			{
				IWorkBench wb = b.WorkBench;
				// A table with no columns in the same context, shown before A.Vars, so that
				// context A holds more than one list table.
				AddTable(wb, "A.Empty", "A");
				TestTable table = AddTable(wb, "A.Vars", "A", "Name", "Value", "Unit");
				wb.ControlContainer.Add("B.Tree", "Tree", "B", (short)CONSTANTS.CONTROLS.TreeView);
				wb.Show("A");
				wb.ControlContainer.ShowControl("A.Empty");
				wb.ControlContainer.ShowControl("A.Vars");
				// Lets pending window messages run so the header has its laid-out size before
				// HeaderEdge and the drag read it.
				Application.DoEvents();
				ColumnCollection columns = table.ColumnModel.Columns;
				int width = columns[0].Width;
				Point edge = table.HeaderEdge(0);
				table.Drag(edge, new Point(edge.X + 40, edge.Y));
				columns[1].Visible = false;
				columns[2].Width = 33;

				wb.Show("B");
				foreach (Column c in columns)
				{
					c.Width = 77;
					c.Visible = true;
				}
				wb.Show("A");
				// Column 1 is expected at the width read from column 0, so all three columns must
				// start at one width. If that width is 100, the expected widths are 140, 100 and
				// 33.
				Assert.Equal(new[] { width + 40, width, 33 }, new[] { columns[0].Width, columns[1].Width, columns[2].Width });
				Assert.Equal(new[] { true, false, true }, new[] { columns[0].Visible, columns[1].Visible, columns[2].Visible });
			}
		}
	}
}
