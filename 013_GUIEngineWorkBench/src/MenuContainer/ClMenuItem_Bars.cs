using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GUIEngine.WorkBench.ControlContainer;
using GUIEngine.WorkBench.ControlEventArgs;

namespace GUIEngine.WorkBench.MenuContainer
{
  /// <summary>
  /// Base of the three bars: a WinForms strip whose entries are found by their Name (the action
  /// id, e.g. "Plugin.ID_MAIN_SAVE"). A click on any entry, however deep, raises Click with
  /// ITEM = the entry's Name. An entry belongs to the context its Tag names, else to the part
  /// of its Name before the first '.', else to GLOBAL.
  /// </summary>
  public abstract class ClMenuItem_Bar : ClMenuItem
  {
    public event EventItemClickDelegate Click;

    protected ClMenuItem_Bar(string name, string text, string context, short type, ToolStrip strip)
    {
      Name = name;
      Text = text;
      Context = context;
      ID = type;
      strip.Name = name;
      strip.Text = text;
      Component = strip;
      Watch(strip.Items);
    }

    protected ToolStrip Strip
    {
      get { return (ToolStrip)Component; }
    }

    protected abstract List<string> ExpiredNames { get; }

    public void ItemVisible(string id, bool visible)
    {
      ToolStripItem item = Find(Strip.Items, id);
      if (item != null)
        item.Visible = visible && !ExpiredNames.Contains(item.Name);
    }

    public void ItemEnable(string id, bool enable)
    {
      ToolStripItem item = Find(Strip.Items, id);
      if (item != null)
        item.Enabled = enable;
    }

    /// <summary>
    /// The entry as a GUIEngine.WorkBench.ControlContainer.IMenuItem, or null.
    /// </summary>
    public object FindItem(string id)
    {
      ToolStripItem item = Find(Strip.Items, id);
      return (item == null) ? null : new ClBarEntry(item);
    }

    /// <summary>
    /// The contexts of the bar and of its entries.
    /// </summary>
    public List<string> Contexts()
    {
      List<string> result = new List<string>();
      result.Add(Context);
      foreach (ToolStripItem item in All(Strip.Items))
      {
        string ctx = ContextOf(item);
        if (!result.Contains(ctx))
          result.Add(ctx);
      }
      return result;
    }

    /// <summary>
    /// Shows the entries of the context and of GLOBAL, hides the others.
    /// </summary>
    public void Show(string context)
    {
      foreach (ToolStripItem item in All(Strip.Items))
      {
        string ctx = ContextOf(item);
        item.Visible = (ctx == context || ctx == IGUIEngineConstants.GLOBAL_CONTEXT) && !ExpiredNames.Contains(item.Name);
      }
    }

    /// <summary>
    /// Hides the entries of the context.
    /// </summary>
    public void Hide(string context)
    {
      foreach (ToolStripItem item in All(Strip.Items))
      {
        if (ContextOf(item) == context)
          item.Visible = false;
      }
    }

    internal static string ContextOf(ToolStripItem item)
    {
      if (item.Tag is string && (string)item.Tag != string.Empty)
        return (string)item.Tag;
      int dot = (item.Name == null) ? -1 : item.Name.IndexOf('.');
      return (dot > 0) ? item.Name.Substring(0, dot) : IGUIEngineConstants.GLOBAL_CONTEXT;
    }

    private static ToolStripItem Find(ToolStripItemCollection items, string id)
    {
      foreach (ToolStripItem item in All(items))
        if (item.Name == id)
          return item;
      return null;
    }

    private static List<ToolStripItem> All(ToolStripItemCollection items)
    {
      List<ToolStripItem> result = new List<ToolStripItem>();
      foreach (ToolStripItem item in items)
      {
        result.Add(item);
        ToolStripDropDownItem dd = item as ToolStripDropDownItem;
        if (dd != null)
          result.AddRange(All(dd.DropDownItems));
      }
      return result;
    }

    private void Watch(ToolStripItemCollection items)
    {
      foreach (ToolStripItem item in items)
        Hook(item);
    }

    private void Hook(ToolStripItem item)
    {
      ToolStripDropDownItem dd = item as ToolStripDropDownItem;
      if (dd != null && dd.HasDropDownItems)
      {
        foreach (ToolStripItem child in dd.DropDownItems)
          Hook(child);
      }
      if (dd != null)
      {
        dd.DropDown.ItemAdded -= Strip_ItemAdded;
        dd.DropDown.ItemAdded += Strip_ItemAdded;
      }
      item.Click -= Item_Click;
      item.Click += Item_Click;
    }

    internal void WatchStrip(ToolStrip strip)
    {
      strip.ItemAdded += Strip_ItemAdded;
    }

    private void Strip_ItemAdded(object sender, ToolStripItemEventArgs e)
    {
      Hook(e.Item);
    }

    private void Item_Click(object sender, EventArgs e)
    {
      ToolStripItem item = (ToolStripItem)sender;
      // An entry that opens a submenu is not an action.
      ToolStripDropDownItem dd = item as ToolStripDropDownItem;
      if (dd != null && dd.HasDropDownItems)
        return;
      EventElementParams elemParam = new EventElementParams();
      elemParam.Add(IMenuContainerConstants.ITEM_ID, ID);
      elemParam.Add(IMenuContainerConstants.ITEM_NAME, Name);
      elemParam.Add(IMenuContainerConstants.ITEM_ITEM, item.Name);
      ToolStripMenuItem mi = item as ToolStripMenuItem;
      elemParam.Add(IMenuContainerConstants.ITEM_CHECK, mi != null && mi.Checked);
      elemParam.Add(IMenuContainerConstants.ITEM_CRTLPRESSED, (Control.ModifierKeys & Keys.Control) == Keys.Control);
      elemParam.Add(IMenuContainerConstants.ITEM_ALTPRESSED, (Control.ModifierKeys & Keys.Alt) == Keys.Alt);
      elemParam.Add(IMenuContainerConstants.ITEM_SHIFTPRESSED, (Control.ModifierKeys & Keys.Shift) == Keys.Shift);
      if (Click != null)
        Click(this, new ClEventArgs(e), elemParam);
    }
  }

  public class ClMenuItem_MenuBar : ClMenuItem_Bar, IMenuItem_MenuBar
  {
    private bool showMenu = true;

    public ClMenuItem_MenuBar(string name, string text, string context, short type)
      : base(name, text, context, type, new MenuStrip())
    {
      WatchStrip(MenuBar);
    }

    public MenuStrip MenuBar
    {
      get { return (MenuStrip)Component; }
    }

    /// <summary>
    /// False keeps the menu strip off the screen whatever Visible says.
    /// </summary>
    public bool ShowMenu
    {
      get { return showMenu; }
      set
      {
        showMenu = value;
        MenuBar.Visible = value && Visible;
      }
    }

    protected override List<string> ExpiredNames { get { return Expired.menu_invList; } }
  }

  public class ClMenuItem_ToolBar : ClMenuItem_Bar, IMenuItem_ToolBar
  {
    public ClMenuItem_ToolBar(string name, string text, string context, short type)
      : base(name, text, context, type, new ToolStrip())
    {
      WatchStrip(Toolbar);
    }

    public ToolStrip Toolbar
    {
      get { return (ToolStrip)Component; }
    }

    protected override List<string> ExpiredNames { get { return Expired.toolbar_invList; } }
  }

  public class ClMenuItem_PopupMenu : ClMenuItem_Bar, IMenuItem_PopupMenu
  {
    /// <summary>
    /// owner: a control to attach the popup to at once, or null.
    /// </summary>
    public ClMenuItem_PopupMenu(string name, string text, string context, short type, Control owner)
      : base(name, text, context, type, new ContextMenuStrip())
    {
      WatchStrip(Popup);
      if (owner != null)
        owner.ContextMenuStrip = Popup;
    }

    public ContextMenuStrip Popup
    {
      get { return (ContextMenuStrip)Component; }
    }

    protected override List<string> ExpiredNames { get { return Expired.popup_invList; } }
  }

  /// <summary>
  /// A bar entry as the plugins see it through FindItem.
  /// </summary>
  internal class ClBarEntry : GUIEngine.WorkBench.ControlContainer.IMenuItem
  {
    private readonly ToolStripItem item;

    public ClBarEntry(ToolStripItem item)
    {
      this.item = item;
    }

    private EventClick click;

    /// <summary>
    /// The entry's clicks; the entry is listened to only while someone listens here.
    /// </summary>
    public event EventClick Click
    {
      add
      {
        if (click == null)
          item.Click += Item_Click;
        click += value;
      }
      remove
      {
        click -= value;
        if (click == null)
          item.Click -= Item_Click;
      }
    }

    private void Item_Click(object sender, EventArgs e)
    {
      EventClick handler = click;
      if (handler != null)
        handler(sender, e);
    }

    public string Text
    {
      get { return item.Text; }
      set { item.Text = value; }
    }

    public void PerformClick()
    {
      item.PerformClick();
    }

    /// <summary>
    /// A bar entry is in no context menu.
    /// </summary>
    public IContextMenu GetContextMenu()
    {
      return null;
    }

    public bool Enabled
    {
      get { return item.Enabled; }
      set { item.Enabled = value; }
    }
  }
}
