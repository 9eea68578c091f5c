/*
 * Numeric codes for the three menu bar kinds, numbered from one.
 */
using System.Windows.Forms;
namespace GUIEngine.WorkBench.MenuContainer
{
	public class CONSTANTS
	{
		
		public enum MENUBARS:int{MenuBar=1, ToolBar = 2, PopupMenu = 3};
		public CONSTANTS()
		{
		}
	}
}
