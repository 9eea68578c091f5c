using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace GUIEngine.WorkBench
{
	/// <summary>
	/// The tool strip panel of the main window. It lays its rows out itself, top to bottom, each
	/// row's strips left to right at their own X where there is room (a strip wider than the room
	/// left narrowed to it, its other items on its overflow button), and takes the height of the
	/// rows: Mono's ToolStripPanel places only the first strip of a row and keeps its first
	/// height. The base layout runs first (it keeps Rows).
	/// </summary>
	public class BarPanel : ToolStripPanel
	{
		private bool laying;

		/// <summary>
		/// Mono moves a joined strip after the panel's layout, so any move or resize of a strip
		/// lays the rows out again.
		/// </summary>
		protected override void OnControlAdded(System.Windows.Forms.ControlEventArgs e)
		{
			base.OnControlAdded(e);
			e.Control.LocationChanged += Strip_Moved;
			e.Control.SizeChanged += Strip_Moved;
		}

		protected override void OnControlRemoved(System.Windows.Forms.ControlEventArgs e)
		{
			base.OnControlRemoved(e);
			e.Control.LocationChanged -= Strip_Moved;
			e.Control.SizeChanged -= Strip_Moved;
		}

		private void Strip_Moved(object sender, EventArgs e)
		{
			if (!laying)
				PerformLayout();
		}

		protected override void OnLayout(LayoutEventArgs e)
		{
			if (laying)
				return;
			laying = true;
			try
			{
				base.OnLayout(e);
				LayoutRows();
			}
			finally
			{
				laying = false;
			}
		}

		private void LayoutRows()
		{
			int y = 0;
			foreach (ToolStripPanelRow row in Rows)
			{
				List<Control> strips = new List<Control>();
				foreach (Control c in row.Controls)
					if (c.Visible && c.Parent == this)
						strips.Add(c);
				if (strips.Count == 0)
					continue;
				strips.Sort(delegate(Control a, Control b) { return a.Left.CompareTo(b.Left); });
				int x = 0, height = 0;
				foreach (Control c in strips)
				{
					if (c is MenuStrip)
						c.Width = Width;
					// A tool strip's full width is its preferred one with no maximum.
					ToolStrip strip = (c is MenuStrip) ? null : c as ToolStrip;
					if (strip != null)
						strip.MaximumSize = Size.Empty;
					int width = (strip == null) ? c.Width : strip.GetPreferredSize(Size.Empty).Width;
					int left = Math.Max(x, c.Left);
					if (left + width > Width)
						left = x;
					if (strip != null)
					{
						// Wider than the room left, it is narrowed to it (the panel's row gives it
						// its preferred width, which the maximum bounds), and the items that don't
						// fit go to its overflow button.
						int room = Math.Max(Width - left, 1);
						strip.MaximumSize = (width <= room) ? Size.Empty : new Size(room, 0);
						strip.Width = Math.Min(width, room);
					}
					c.Location = new Point(left, y);
					x = left + c.Width;
					height = Math.Max(height, c.Height);
				}
				y += height;
			}
			rowsHeight = y;
			if (Height != y)
			{
				Height = y;
				if (Parent != null)
					Parent.PerformLayout();
			}
		}

		private int rowsHeight;

		public override Size GetPreferredSize(Size proposedSize)
		{
			return new Size(Width, rowsHeight);
		}
	}
}
