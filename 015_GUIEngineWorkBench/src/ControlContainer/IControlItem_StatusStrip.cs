/*
 * Status strip contract whose items (text, images, progress bars, spaces, buttons, text boxes and
 * plain controls) are added, mostly with a Name, through Add methods that each return an int.
 * Later calls address an item either by that int Id or by its name, and SearchItem looks an item
 * up from its name. ShowItems and ClearItems take a Context string instead of a single item. The
 * underlying control is exposed as StatusStripControl.
 */
using System;
using System.Drawing;

namespace GUIEngine.WorkBench.ControlContainer
{
	public interface IControlItem_StatusStrip : IControlItem
	{
		/// <summary>
		/// Invoke returns the delegate's result as object, while BeginInvoke returns an
		/// IAsyncResult for tracking the call; each comes with and without an argument array.
		/// </summary>
		object Invoke(Delegate method);
		IAsyncResult BeginInvoke(Delegate method);
		object Invoke(Delegate method, object[] parameters);
		IAsyncResult BeginInvoke(Delegate method, object[] parameters);
		int Add (string Name, object ToolstripControl);
		int AddText (string Name, string Text);
		int AddText (string Name, string Text,bool Spring);
		int AddText (string Name, string Text,bool Spring,int Width);
		void SetText (int Id, string Text);
		void SetText (string Name, string Text);
		string GetText (int Id);
		string GetText (string Name);
		int AddImage (string Name, Image Img);
		int AddImage (string Name, IImage Img);
		void SetImage (int Id, Image Img);
		void SetImage (string Name, Image Img);
		void SetImage (int Id, IImage Img);
		void SetImage (string Name, IImage Img);
		int AddProgressBar (string Name);
		/// <summary>
		/// Progress bar value and bounds are read, enabled and set by Id only; unlike text and
		/// images, progress bars have no name-based forms.
		/// </summary>
		int GetProgressBarValue(int Id);
		int GetProgressBarMaximum(int Id);
		int GetProgressBarMinimum(int Id);
		int AddProgressBarWithMarquee (string Name, int Width, string ToolTipText, int Interval);
		void EnableProgressBar(int Id, bool enable);
		int AddProgressBar (string Name, int Width, int Value, int Minimum, 
							int Maximum, int Step, string ToolTipText);
		void SetValue (int Id, int Value);
		int AddFixedSpace (string Name, int Width);
		int AddResizableSpace (string Name);
		int SearchItem (string Name);
		void ShowItem (int Id, bool bShow);
		void ShowItem (string key, bool bShow);
		void ShowItems (string Context, bool bShow);
		void RemoveItem (int Id);
		void RemoveItem (string key);
		void ClearItems (string Context);
		System.Windows.Forms.Control StatusStripControl { get;}	
		int AddButton(string Name, string Text, int Width, Image im);
		int AddButton(string Name, string Text, int Width, IImage im);
		int AddControl(object control);
		/// <summary>
		/// Both overloads take an ItemKey: one takes an array of strings, the other a single
		/// string.
		/// </summary>
		void UpdateAutoCompletititon(string[] strCol,string ItemKey);
		void UpdateAutoCompletititon(string str,string ItemKey);
		int AddTextBox(string Name, string Text, int Width);
		/// <summary>
		/// Both indexers return the item as object, so callers must cast it to its concrete type.
		/// </summary>
		object this[string ItemKey]{get;}
		object this[int ItemIndex]{get;}

		event EventStatusStripClickDelegate StatusStripBar_Click;
		event EventStatusStripPanelClickDelegate StatusStripPanel_Click;
		event EventStatusStripItemClickDelegate StatusStripItem_Click;
		event EventKeyDown StatusStripItem_KeyDown;
		event EventKeyUp StatusStripItem_KeyUp;
	}
}
