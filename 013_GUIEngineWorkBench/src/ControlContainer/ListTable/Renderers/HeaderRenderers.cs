/*
 * Draws table column headers with GDI+. The base class turns a column alignment into a string
 * format. The flat header painter fills the background, draws a sort arrow and then the column
 * text. The gradient subclass replaces only the background step. PaintHeader calls the virtual
 * PaintBackground first, so the arrow and text always land on top of whichever background is
 * painted.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using GUIEngine.WorkBench.ControlContainer.ListTable.Models;

namespace GUIEngine.WorkBench.ControlContainer.ListTable.Renderers
{
	/// <summary>
	/// Base of the table's renderers: how the texts they draw are aligned.
	/// </summary>
	public abstract class Renderer
	{
		private ColumnAlignment alignment = ColumnAlignment.Left;

		public ColumnAlignment Alignment
		{
			get { return this.alignment; }
			set { this.alignment = value; }
		}

		/// <summary>
		/// Builds a single-line, vertically centred format that trims overflow with an ellipsis.
		/// Center and Right map to Center and Far, and any other alignment falls back to Near. The
		/// caller owns the returned format and must dispose it, as PaintHeader does with using.
		/// </summary>
		internal static StringFormat MakeFormat(ColumnAlignment alignment)
		{
			StringFormat format = new StringFormat(StringFormatFlags.NoWrap);
			format.LineAlignment = StringAlignment.Center;
			format.Trimming = StringTrimming.EllipsisCharacter;
			switch (alignment)
			{
				case ColumnAlignment.Center:
					format.Alignment = StringAlignment.Center;
					break;
				case ColumnAlignment.Right:
					format.Alignment = StringAlignment.Far;
					break;
				default:
					format.Alignment = StringAlignment.Near;
					break;
			}
			return format;
		}
	}

	/// <summary>
	/// Draws a column header flat: its text, aligned by Alignment, and an arrow for the sort order.
	/// </summary>
	public class HeaderRenderer : Renderer
	{
		internal void PaintHeader(Graphics g, Column column, Rectangle bounds, Font font, bool pressed)
		{
			this.PaintBackground(g, bounds, pressed);

			// Text gets 4 pixels of padding on each side, and a sorted column loses 12 more on the
			// right for the arrow, centred 10 pixels in from the right edge. For example, bounds
			// 100 wide starting at x 0 give a text width of 92, then 80, with the arrow centred at
			// x 90.
			Rectangle textRect = Rectangle.Inflate(bounds, -4, 0);
			if (column.SortOrder != SortOrder.None)
			{
				textRect.Width -= 12;
				int cx = bounds.Right - 10;
				int cy = bounds.Top + bounds.Height / 2;
				// Ascending draws an upward triangle (apex at cy-3, base at cy+2), and descending
				// draws its mirror image.
				Point[] arrow = column.SortOrder == SortOrder.Ascending
					? new Point[] { new Point(cx - 4, cy + 2), new Point(cx + 4, cy + 2), new Point(cx, cy - 3) }
					: new Point[] { new Point(cx - 4, cy - 2), new Point(cx + 4, cy - 2), new Point(cx, cy + 3) };
				g.FillPolygon(SystemBrushes.ControlDarkDark, arrow);
			}
			if (pressed)
			{
				// Shifting the text one pixel down and right gives the pressed look.
				textRect.Offset(1, 1);
			}
			using (StringFormat format = MakeFormat(this.Alignment))
			{
				g.DrawString(column.Text, font, SystemBrushes.ControlText, textRect, format);
			}
		}

		protected virtual void PaintBackground(Graphics g, Rectangle bounds, bool pressed)
		{
			g.FillRectangle(pressed ? SystemBrushes.ControlLight : SystemBrushes.Control, bounds);
			g.DrawLine(SystemPens.ControlDark, bounds.Left, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1);
			g.DrawLine(SystemPens.ControlDark, bounds.Right - 1, bounds.Top + 2, bounds.Right - 1, bounds.Bottom - 3);
		}
	}

	/// <summary>
	/// Draws column headers with a light vertical gradient, darker when pressed.
	/// </summary>
	public class GradientHeaderRenderer : HeaderRenderer
	{
		protected override void PaintBackground(Graphics g, Rectangle bounds, bool pressed)
		{
			// Returns early on empty bounds, since a LinearGradientBrush cannot be built from a
			// zero-size rectangle.
			if (bounds.Width <= 0 || bounds.Height <= 0)
			{
				return;
			}
			Color top = pressed ? SystemColors.ControlDark : SystemColors.ControlLightLight;
			Color bottom = pressed ? SystemColors.ControlLight : SystemColors.ControlDark;
			using (LinearGradientBrush brush = new LinearGradientBrush(bounds, top, bottom, LinearGradientMode.Vertical))
			{
				g.FillRectangle(brush, bounds);
			}
			// Dark bottom and right edges with a light left edge give the header a raised border.
			g.DrawLine(SystemPens.ControlDarkDark, bounds.Left, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1);
			g.DrawLine(SystemPens.ControlDark, bounds.Right - 1, bounds.Top, bounds.Right - 1, bounds.Bottom - 1);
			g.DrawLine(SystemPens.ControlLightLight, bounds.Left, bounds.Top, bounds.Left, bounds.Bottom - 2);
		}
	}
}
