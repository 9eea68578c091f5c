/*
 * Prints the rows of a DataBox as a table inside one page section. Column widths are scaled to
 * fill the page margin width. Each row is drawn cell by cell with an optional thumbnail and text,
 * and drawing stops when the next row would pass the section's maximum height. LastRow and the
 * return value report whether rows remain, and StartRow sets the row where drawing begins.
 */
using System;
using System.Drawing;

namespace CommissioningCommon.Print.Sections
{
	public class Body : SectionBase
	{
		private DataBox	data;
		private int		itemHeight;
		private int		lastRow;
		private int		startRow;
		private bool	alternateColors;

		public int StartRow
		{
			get { return startRow; }
			set { startRow = value; }
		}

		public int LastRow
		{
			get { return lastRow; }
		}

		public int ItemHeight
		{
			get { return itemHeight; }
			set { itemHeight = value; }
		}

		public DataBox Data
		{
			get { return data; }
			set { data = value; }
		}

		public bool AlternateColors
		{
			get { return alternateColors; }
			set { alternateColors = value; }
		}

		public override bool Draw(PageInfo page)
		{
			int sectionHeight = 3;
			vPos += 3;

			int sumWidth = 0;
			for (int col = 0; col < data.ColumnCount; col++)
				sumWidth += data.GetColWidth(col);

			// Example: a margin width of 600 and column widths of 100 and 200 (sum 300) give a
			// factor of 2, so the columns print 200 and 400 wide.
			float scaleFactor = (float)page.MarginBounds.Width / (float)sumWidth;

			bool reverse = false;
			bool moreRows = false;
			for (int row = startRow; row < data.RowCount; row++)
			{
				// After a break, LastRow is the first row that did not fit; if every row fits, it
				// is the last row drawn.
				lastRow = row;
				// Each row costs 3 of spacing plus ItemHeight. Example: MaxHeight 50 and
				// ItemHeight 20 use 26, then 49, and a third row would need 72, so drawing stops
				// there.
				if (sectionHeight + 3 + itemHeight > sectionInfo.MaxHeight)
				{
					moreRows = true;
					break;
				}

				vPos += 3;
				sectionHeight += 3;

				int hPos = page.MarginBounds.X;
				int rowTop = vPos;
				int width = 0;
				int height = itemHeight;
				for (int col = 0; col < data.ColumnCount; col++)
				{
					width = (int)((float)data.GetColWidth(col) * scaleFactor);
					Rectangle rect = new Rectangle(hPos,rowTop,width,height);

					// Shading falls on every second row counted from StartRow, beginning with the
					// second one.
					if (alternateColors)
						if (reverse)
							page.Graphics.FillRectangle(Brushes.LightGray, rect);

					DataBox.CellInfo cell = data.GetCell(row, col);
					string text = cell.Text;
					Image image = cell.Image;
					Image imageToDraw = null;

					if (image != null)
					{
						// The thumbnail keeps its aspect ratio at row height: a 100x50 image at
						// ItemHeight 20 becomes 40x20, and the text area then shrinks by that
						// width.
						imageToDraw = image.GetThumbnailImage(image.Width * ItemHeight / image.Height, ItemHeight, null, IntPtr.Zero);
						page.Graphics.DrawImage(imageToDraw, new Rectangle(hPos, rowTop, imageToDraw.Width, imageToDraw.Height));
						rect.Location = new Point(rect.Location.X + imageToDraw.Width,
												  rect.Location.Y);
						rect.Size = new Size(rect.Size.Width - imageToDraw.Width,
											 rect.Size.Height);
					}
					if (text != "")
					{
						SizeF stringWidth = page.Graphics.MeasureString(text, sectionInfo.Font, width);
						// Centering applies only when the text is narrower than the remaining
						// area; otherwise the text starts at the left edge of rect.
						if (stringWidth.Width < rect.Width)
						{
							int offset = (int)((data.GetCentered(col) == true) ? (rect.Width - stringWidth.Width) / 2 : 0);
							rect.Location = new Point(rect.Location.X + offset,
													  rect.Location.Y);
							rect.Size = new Size(rect.Size.Width - offset,
												 rect.Size.Height);
						}
						page.Graphics.DrawString(text, sectionInfo.Font, Brushes.Black, rect);
					}
					hPos += width;
				}
				vPos += itemHeight;
				sectionHeight += itemHeight;

				reverse = !reverse;
			}

			sectionInfo.EffectiveHeight = sectionHeight;
			// True only when the height limit stopped drawing and rows were left.
			return moreRows && data.RowCount > 0;
		}
	}
}
