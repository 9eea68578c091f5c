using System;
using System.Collections.Generic;
using System.Drawing;
using GUIEngine.WorkBench.ControlContainer.ListTable.Events;

namespace GUIEngine.WorkBench.ControlContainer.ListTable.Models
{
	/// <summary>
	/// Horizontal alignment of a column's cells, or of the header texts when set on a header
	/// renderer. CENTER is the spelling some callers use for Center.
	/// </summary>
	public enum ColumnAlignment
	{
		Left,
		Center,
		Right,
		CENTER = Center
	}

	/// <summary>
	/// How a cell's image is sized inside the cell.
	/// </summary>
	public enum ImageSizeMode
	{
		/// <summary>Drawn at its own size, cut at the cell's edges.</summary>
		NoResize,
		/// <summary>Scaled, keeping its proportions, to the height of the cell.</summary>
		AutoSize,
		/// <summary>Stretched over the whole cell.</summary>
		StretchImage,
		/// <summary>Drawn at its own size, or scaled down, keeping its proportions, when it does not fit.</summary>
		ZoomIfBigger
	}

	/// <summary>
	/// The position of a cell: its row in the table model and its column in the column model.
	/// </summary>
	public struct CellPos
	{
		/// <summary>No cell.</summary>
		public static readonly CellPos Empty = new CellPos(-1, -1);

		private int row;
		private int column;

		public CellPos(int row, int column)
		{
			this.row = row;
			this.column = column;
		}

		public int Row
		{
			get { return this.row; }
		}

		public int Column
		{
			get { return this.column; }
		}
	}

	/// <summary>
	/// The look of a cell: its font and text colour, set through the cell. Empty values mean
	/// the table's own.
	/// </summary>
	public class CellStyle
	{
		internal Font font;
		internal Color foreColor = Color.Empty;
	}

	/// <summary>
	/// One cell of a row: a text and an optional image. Every change is reported to the table
	/// the row belongs to, which repaints and raises CellPropertyChanged.
	/// </summary>
	public class Cell
	{
		private string text;
		private Image image;
		private ImageSizeMode imageSizeMode = ImageSizeMode.NoResize;
		private CellStyle style = new CellStyle();
		private bool enabled = true;
		private string toolTipText;
		internal Row row;

		public Cell() : this(string.Empty, null)
		{
		}

		public Cell(string text) : this(text, null)
		{
		}

		public Cell(string text, Image image)
		{
			this.text = text;
			this.image = image;
		}

		public string Text
		{
			get { return this.text; }
			set { this.Set(ref this.text, value, CellEventType.ValueChanged); }
		}

		public Image Image
		{
			get { return this.image; }
			set { this.Set(ref this.image, value, CellEventType.ImageChanged); }
		}

		public ImageSizeMode ImageSizeMode
		{
			get { return this.imageSizeMode; }
			set { this.Set(ref this.imageSizeMode, value, CellEventType.ImageSizeModeChanged); }
		}

		/// <summary>
		/// The cell's font; null draws it in the table's font.
		/// </summary>
		public Font Font
		{
			get { return this.style.font; }
			set { this.Set(ref this.style.font, value, CellEventType.FontChanged); }
		}

		/// <summary>
		/// The text colour; Color.Empty draws it in the table's ForeColor.
		/// </summary>
		public Color ForeColor
		{
			get { return this.style.foreColor; }
			set { this.Set(ref this.style.foreColor, value, CellEventType.ForeColorChanged); }
		}

		/// <summary>
		/// A disabled cell is drawn greyed and is never edited.
		/// </summary>
		public bool Enabled
		{
			get { return this.enabled; }
			set { this.Set(ref this.enabled, value, CellEventType.EnabledChanged); }
		}

		public string ToolTipText
		{
			get { return this.toolTipText; }
			set { this.Set(ref this.toolTipText, value, CellEventType.ToolTipTextChanged); }
		}

		private void Set<T>(ref T field, T value, CellEventType type)
		{
			if (!EqualityComparer<T>.Default.Equals(field, value))
			{
				T old = field;
				field = value;
				this.OnPropertyChanged(type, old);
			}
		}

		private void OnPropertyChanged(CellEventType type, object oldValue)
		{
			if (this.row != null)
			{
				this.row.OnCellPropertyChanged(this, type, oldValue);
			}
		}
	}
}
