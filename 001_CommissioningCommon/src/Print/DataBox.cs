using System.Collections.Generic;
using System.Drawing;

namespace CommissioningCommon.Print
{
	/// <summary>
	/// A table to print: columns with relative widths (centred or not) and rows of cells, each a
	/// text and an optional image.
	/// </summary>
	public class DataBox
	{
		public class CellInfo
		{
			public CellInfo(string text, Image image)
			{
				Text = text ?? "";
				Image = image;
			}

			public string Text { get; }
			public Image Image { get; }
		}

		private readonly int[] widths;
		private readonly bool[] centered;
		private readonly List<CellInfo[]> rows = new List<CellInfo[]>();

		public DataBox(int[] columnWidths, bool[] columnsCentered)
		{
			widths = columnWidths;
			centered = columnsCentered;
		}

		public int ColumnCount => widths.Length;
		public int RowCount => rows.Count;

		public int GetColWidth(int col) => widths[col];
		public bool GetCentered(int col) => centered[col];
		public CellInfo GetCell(int row, int col) => rows[row][col];

		/// <summary>Adds a row of cells, one a column.</summary>
		public void AddRow(params CellInfo[] cells)
		{
			rows.Add(cells);
		}
	}
}
