/*
 * String keys naming menu item fields plus key, position and cancel event values.
 */
using System.Windows.Forms;
namespace GUIEngine.WorkBench.MenuContainer
{
	public class IMenuContainerConstants
	{
		/// <summary>
		/// These are const fields, so their values are copied into calling assemblies at compile
		/// time and a change needs those callers rebuilt.
		/// </summary>
		public const string ITEM_ID       = "ID";
		public const string ITEM_NAME     = "NAME";
		public const string ITEM_ITEM = "ITEM";
		public const string ITEM_IMAGEINDEX  = "IMAGEINDEX";
		public const string ITEM_CHECK    = "CHECK";
		public const string ITEM_ITEMSELECTED  = "ITEMSELECTED";
		public const string ITEM_KEYEVENTARGS  = "KEYEVENTARGS";
		public const string ITEM_ALTPRESSED    = "ALTPRESSED";
		public const string ITEM_CRTLPRESSED   = "CTRLPRESSED";
		public const string ITEM_SHIFTPRESSED  = "SHIFTPRESSED";
		public const string ITEM_PRESSED       = "PRESSED";
		public const string ITEM_X             = "X";
		public const string ITEM_Y             = "Y";
		public const string ITEM_Cancel        = "Cancel";
		public const string ITEM_CancelEventArgs = "CancelEventArgs";
		public IMenuContainerConstants()
		{
		}
	}
}
