using System.ComponentModel;
using System.Drawing;

namespace CommissioningCommon.Sinoptic
{
	/// <summary>
	/// One item of a synoptic page: where and how it is drawn and the variable it shows. Its
	/// properties are edited in the PropertiesEditor.
	/// </summary>
	public class SinItem
	{
		[Category("Item")]
		public SinItemType ItemType { get; set; } = SinItemType.Label;
		[Category("Item")]
		public string ItemName { get; set; } = "";
		[Category("Item")]
		public Point ItemPos { get; set; }
		[Category("Item")]
		public Size ItemSize { get; set; } = new Size(80, 20);
		[Category("Item")]
		public Font ItemFont { get; set; } = SystemFonts.DefaultFont;
		[Category("Item")]
		public bool ItemBorder { get; set; }
		/// <summary>Text shown by text items.</summary>
		[Category("Text")]
		public string ItemText { get; set; } = "";
		/// <summary>Show the variable's description as the text.</summary>
		[Category("Text")]
		public bool ItemUseDescriptionAsText { get; set; }
		/// <summary>Dictionary key of the text; "!UseVarName!" or "!UseItemName!" take that name as the key.</summary>
		[Category("Text")]
		public string ItemTranslationKey { get; set; } = "";
		/// <summary>Format of date items (DateTime format).</summary>
		[Category("Text")]
		public string ItemDateFormat { get; set; } = "G";
		[Category("Variable")]
		public string ItemVarName { get; set; } = "";
		/// <summary>Shown only, never written, even when the variable could be.</summary>
		[Category("Variable")]
		public bool ItemReadOnly { get; set; }
		/// <summary>Taken from the variable: read-write.</summary>
		[Browsable(false)]
		public bool Writable { get; set; }
		/// <summary>Taken from the variable: it can be virtualized.</summary>
		[Browsable(false)]
		public bool Virtualizable { get; set; }
	}

	/// <summary>How an item is drawn.</summary>
	public enum SinItemType
	{
		/// <summary>Its text (LabelObj).</summary>
		Label,
		/// <summary>The variable's shown value; while watching, a value typed in is written or virtualized (ValueObj).</summary>
		Value,
		/// <summary>The variable's raw value in tenths (NumericValue10Obj).</summary>
		Value10,
		/// <summary>The date and time (DateObj).</summary>
		Date,
	}
}
