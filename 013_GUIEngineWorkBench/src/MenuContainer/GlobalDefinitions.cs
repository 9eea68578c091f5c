using System.Collections.Generic;

namespace GUIEngine.WorkBench.MenuContainer
{
  /// <summary>
  /// The kinds of menu container items (the same numbers as CONSTANTS.MENUBARS).
  /// </summary>
  public class GlobalDefinitions
  {
    public const short GUIE_MENUITEM_MENUBAR = 1;
    public const short GUIE_MENUITEM_TOOLBAR = 2;
    public const short GUIE_MENUITEM_POPUPMENU = 3;
  }

  /// <summary>
  /// Names of menu, toolbar and popup entries that stay hidden whatever context is shown.
  /// </summary>
  public class Expired
  {
    public static List<string> menu_invList = new List<string>();
    public static List<string> toolbar_invList = new List<string>();
    public static List<string> popup_invList = new List<string>();
  }
}
