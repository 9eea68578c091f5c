/*
 * One list view row: font and colors, selection, a Tag payload, Text, a read-only Index and an
 * image index. SubItems is a non-generic IList, so its entries come back as object and need a
 * cast.
 */
using System;
using System.Drawing;
using System.Collections;

namespace GUIEngine.WorkBench.ControlContainer
{
	/// <summary>
	/// Summary description for IControlItem_ListViewItem.
	/// </summary>
	public interface IControlItem_ListViewItem
	{
		Font Font{get; set;}
		Color BackColor{get; set;}
		Color ForeColor{get; set;}
		bool Selected{get; set;}
		object Tag{get; set;}
		string Text{get; set;}
		int Index{get;}
		int ImageIndex{get; set;}
        IList SubItems { get; }
	}
}
