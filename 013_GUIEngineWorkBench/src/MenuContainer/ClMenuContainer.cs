using System;
using System.Collections.Generic;
using GUIEngine.WorkBench;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Docking;
using Crownwood.DotNetMagic.Common;
using Crownwood.DotNetMagic.Controls;
using ObjectStore.configuration;
using ObjectStore.factory;
using ObjectStore.xml;
using ObjectStore.Core;
using System.Xml.Xsl;
using System.Drawing;
using GUIEngine.WorkBench.ControlContainer;

namespace GUIEngine.WorkBench.MenuContainer
{
  /// <summary>
  /// This class maintains a collection of IMenuItems
  /// Organizing this collection of menus and Toolbars we permit up to inject to the MainFrame the desired hierarchy
  /// of ToolBar and MenuBars
  /// </summary>
  public class ClMenuContainer: IMenuContainer
  {
    private ToolStripPanel toolstripMenuPanel;
    private List<IMenuItem> menuArray;
    private System.ComponentModel.IContainer components;
    private ClContextManager mnuContextManager;
    private Dictionary<string, List<ClMenuItem_ToolBar>> detachedToolbars;
    private Dictionary<string, bool> visibilityState;
    private bool bUpdating;

    /// <summary>
    /// Initializes an instance of ClMenuContainer
    /// </summary>
    public ClMenuContainer()
    {
      if (menuArray==null)
      {
        menuArray=new List<IMenuItem>();
      }

      if (mnuContextManager == null)
      {
        mnuContextManager = new ClContextManager();
      }

      if (detachedToolbars == null)
      {
        detachedToolbars=new Dictionary<string,List<ClMenuItem_ToolBar>>();
      }

      if (visibilityState == null)
      {
        visibilityState = new Dictionary<string, bool>();
      }
    }

    /// <summary>
    /// Returns all MenuBars available in this MenuContainer
    /// </summary>
    /// <returns>a List of IMenuItem</returns>
    public List<IMenuItem> MenuBars()
    {
      return menuArray;
    }

    /// <summary>
    /// Return the quantity of IMenuItem in this MenuContainer
    /// </summary>
    public int Count
    {
      get 
      {
        return menuArray.Count;
      }
    }

    /// <summary>
    /// Return a List of Available contextes in this MenuContainer
    /// </summary>
    /// <returns>a List of context names</returns>
    public List<string> Contexts()
    {
      List<string> lstContexts=null;
      List<string> returning=new List<string>();
      foreach(IMenuItem obj in menuArray)
      {
        if (obj!=null)
        {
          switch (obj.ID)
          {
            case GlobalDefinitions.GUIE_MENUITEM_MENUBAR:
              lstContexts=(obj as ClMenuItem_MenuBar).Contexts();
              break;
            case GlobalDefinitions.GUIE_MENUITEM_TOOLBAR:
              lstContexts = (obj as ClMenuItem_ToolBar).Contexts();
              break;
          }

        }
      }
      // Only the contexts of the last menu bar or toolbar in the list are collected here. The
      // context manager's keys below add the rest.
      if (lstContexts!=null)
      {
        foreach (string context in lstContexts)
        {
          if (!returning.Contains(context))
          {
            returning.Add(context);
          }
        }
      }

      foreach (string context in mnuContextManager.Keys)
      {
        if (!returning.Contains(context)) 
        {
          returning.Add(context);
        }
      }
      return returning;
    }

    /// <summary>
    /// Show Menu/Toolbars for a Context
    /// </summary>
    /// <param name="Context">Context to Show</param>
    /// <param name="Refresh">Redraw MainWindow</param>
    public void Show(string Context, bool Refresh)
    {
      ClContextItems context=mnuContextManager.Search(Context);

      if (context!=null)
      {
        foreach (IMenuItem obj in menuArray)
        {
          if (obj != null)
          {
            switch (obj.ID)
            {
              case GlobalDefinitions.GUIE_MENUITEM_MENUBAR:
                (obj as ClMenuItem_MenuBar).Show(Context);
                // Besides the context's own bars, bars of the GLOBAL context are shown under every
                // context.
                if (obj.Context.Equals(Context) || obj.Context.Equals("GLOBAL"))
                {
                  obj.Visible = true;
                }
                break;
              case GlobalDefinitions.GUIE_MENUITEM_TOOLBAR:
                if (obj.Context.Equals(Context) || obj.Context.Equals("GLOBAL"))
                {
                  (obj as ClMenuItem_ToolBar).Visible = true;
                  if (obj.Component!=null)
                  {
                    // Joining a toolbar that the panel already holds would move it. The name check
                    // avoids that.
                    if(!toolstripMenuPanel.Controls.ContainsKey(obj.Name))
                    toolstripMenuPanel.Join(obj.Component as ToolStrip, 1);
                  }
                }
                break;
            }
          }
        }
      }
      // The layout is loaded even when the context is unknown, so the saved toolbar positions
      // still apply.
      LoadLayout(Context);

      if (Refresh)
      {
        RefreshIDE();
      }
    }

    /// <summary>
    /// Hide Menu/Toolbars for a Context
    /// </summary>
    /// <param name="Context">Context to Hide</param>
    /// <param name="Refresh">Redraw MainWindow</param>
    public void Hide(string Context, bool Refresh)
    {
      ClContextItems context = mnuContextManager.Search(Context);

      if (context!=null)
      {
        foreach (IMenuItem obj in menuArray)
        {
          if (obj != null)
          {
            switch (obj.ID)
            {
              case GlobalDefinitions.GUIE_MENUITEM_MENUBAR:
                (obj as ClMenuItem_MenuBar).Hide(Context);
                break;
              case GlobalDefinitions.GUIE_MENUITEM_TOOLBAR:
                if (obj.Context.Equals(Context) || obj.Context.Equals("GLOBAL"))
                {
                  // GLOBAL toolbars stay visible while another context is hidden. Only toolbars
                  // owned by the hidden context are turned off.
                  if (obj.Context.Equals(Context)) obj.Visible = false;
                }
                break;
            }
          }
        }
      }

      if (Refresh)
      {
        RefreshIDE();
      }
    }

    /// <summary>
    /// Show the GLOBAL context and the given menu bars
    /// </summary>
    /// <param name="ObjectToShow">Names of the menu bars to show</param>
    public void Show(string[] ObjectToShow)
    {
      // This throws if GLOBAL was never registered through Add, even after Show has run.
      Show("GLOBAL", true);
      ClContextItems context = mnuContextManager.Search("GLOBAL");
      if (context == null)
      {
        throw new Exception("object GLOBAL not found");
      }

      foreach (string name in ObjectToShow)
      {
        if (context.ContainsKey(name) && context[name] is ClMenuItem_MenuBar)
        {
          (context[name] as ClMenuItem_MenuBar).Visible = true;
        }
      }
    }

    /// <summary>
    /// Hide the GLOBAL context, keeping the given toolbars visible
    /// </summary>
    /// <param name="ObjectDontHide">Names of the items to handle</param>
    public void Hide(string[] ObjectDontHide)
    {
      Hide("GLOBAL", true);
      ClContextItems context = mnuContextManager.Search("GLOBAL");
      if (context == null)
      {
        throw new Exception("object GLOBAL not found");
      }

      foreach (string name in ObjectDontHide)
      {
        if (context.ContainsKey(name))
        {
          if (context[name] is ClMenuItem_ToolBar)
          {
            (context[name] as ClMenuItem_ToolBar).Visible = true;
            foreach (ToolStripItem tsItem in (context[name] as ClMenuItem_ToolBar).Toolbar.Items)
            {
              tsItem.Visible = true;
            }
          }
          if (context[name] is ClMenuItem_MenuBar)
          {
            (context[name] as ClMenuItem_MenuBar).Visible = false;
            (context[name] as ClMenuItem_MenuBar).ShowMenu = false;
          }
        }
      }
    }

    /// <summary>
    /// Show/Hide a toolbar
    /// </summary>
    /// <param name="Context">Context of the toolbar</param>
    /// <param name="Name">Toolbar name to Show/Hide</param>
    /// <param name="Visible">Visibility status</param>
    public void ShowToolbar(string Context, string Name, bool Visible)
    {
      ClContextItems context = mnuContextManager.Search(Context);
      object item = null;
      // A context that was never registered has no toolbars to show or hide.
      if (context != null && context.TryGetValue(Name, out item))
      {
        if (item is ClMenuItem_ToolBar)
        {
          (item as ClMenuItem_ToolBar).Visible = Visible;
        }
      }
    }

    /// <summary>
    /// Search a Menu or Toolbar base on its Name
    /// </summary>
    /// <param name="Name">Name of Menu or Toolbar to seek</param>
    /// <returns>an IMenuItem. null if not found</returns>
    public IMenuItem Search(string Name)
    {
      foreach (IMenuItem obj in menuArray) 
      {
        if (obj != null && obj.Name.Equals(Name))
        {
          return obj;
        }
      }
      return null;
    }

    /// <summary>
    /// Adds a Menu or Toolbar to the MenuContainer
    /// </summary>
    /// <param name="Name">Menu/Toolbar name</param>
    /// <param name="Text">Menu/Toolbar Text</param>
    /// <param name="Context">Menu/Toolbar context</param>
    /// <param name="Type">Menu/Toolbar type</param>
    /// <returns>Index position of the new MenuItem in MenuContainer</returns>
    public int Add(string Name, string Text, string Context, short Type)
    {
      // Adding a duplicate name returns the existing index and leaves that item's context and type
      // unchanged.
      IMenuItem item = Search(Name);
      if (item != null)
      {
        return menuArray.IndexOf(item);
      }

      ClContextItems ctx = mnuContextManager.Add(Context);
      switch (Type)
      {
        case GlobalDefinitions.GUIE_MENUITEM_MENUBAR:
          item = new ClMenuItem_MenuBar(Name, Text, Context, Type);
          break;
        case GlobalDefinitions.GUIE_MENUITEM_TOOLBAR:
          item = new ClMenuItem_ToolBar(Name, Text, Context, Type);
          break;
        case GlobalDefinitions.GUIE_MENUITEM_POPUPMENU:
          item = new ClMenuItem_PopupMenu(Name, Text, Context, Type, null);
          break;
      }

      if (item != null)
      {
        PopulateIDEItem(item);
        if (ctx != null)
        {
          ctx.AddItem(Name, item);
        }
        menuArray.Add(item);
      }
      // An unknown Type adds nothing, yet the index of the last existing item is still returned,
      // or -1 when the list is empty.
      return menuArray.Count - 1;
    }

    /// <summary>
    /// Removes a Menu or Toolbar from the MenuContainer
    /// </summary>
    /// <param name="name">Menu/ToolBar name</param>
    /// <param name="context">Menu/ToolBar context</param>
    public void Remove(string name, string context)
    {
      // Items are looked up by the qualified name "context.name", so only items whose registered
      // Name uses that form can be removed.
      IMenuItem item = Search(context + "." + name);
      if (item != null && item.Context == context)
      {
        switch (item.ID)
        {
          case GlobalDefinitions.GUIE_MENUITEM_MENUBAR:
            toolstripMenuPanel.Controls.Remove(item.Component as Control);
            break;
        }
        ClContextItems ctx = mnuContextManager.Search(context);
        if (ctx != null)
        {
          ctx.Remove(item.Name);
        }

        menuArray.Remove(item);
      }
    }

    /// <summary>
    /// Intialize the internals of MainFrameBarManagement
    /// </summary>
    /// <param name="mdiContainer">Place where the MenuContainer shold be injected</param>
    /// <param name="visualStyle">Menu/Toolbar Visual Style to shown in MainFrameWindow</param>
    public void InitializeMainFrameBarManagement(object mdiContainer, int visualStyle)
    {
      // This must run before any Add or Show, because those use the panel. A container that is not
      // a ToolStripPanel leaves the panel null.
      toolstripMenuPanel=(mdiContainer as ToolStripPanel);
      components = new System.ComponentModel.Container();

      System.Resources.ResourceManager resources = new System.Resources.ResourceManager(mdiContainer.GetType());
      
      // Styles other than the three Office 2007 ones keep the current global ToolStrip renderer.
      switch ((VisualStyle)visualStyle)
      {
        case VisualStyle.Office2007Black:
          ToolStripManager.Renderer = new Office2007Renderer(Office2007Theme.Black);
          break;
        case VisualStyle.Office2007Silver:
          ToolStripManager.Renderer = new Office2007Renderer(Office2007Theme.Silver);
          break;
        case VisualStyle.Office2007Blue:
          ToolStripManager.Renderer = new Office2007Renderer(Office2007Theme.Blue);
          break;
      }
      }

    #region IBaseGUI implementation
    /// <summary>
    /// Create the bars menu to show in the main frame window
    /// </summary>
    /// <param name="mainMenu">The Bar to attach to the Main Window</param>
    public void Attach2MainForm(object mainMenu)
    {
      ((Form)toolstripMenuPanel.TopLevelControl).MainMenuStrip = ((MenuStrip)mainMenu);
    }


    /// <summary>
    /// Create a Menu/Toolbar and add it to MainFrameBarManagement to periodically update with MainFrame
    /// </summary>
    /// <param name="item">IMenuItem to add</param>
    private void PopulateIDEItem(IMenuItem item)
    {
      switch (item.ID)
      {
        case GlobalDefinitions.GUIE_MENUITEM_MENUBAR:
          ClMenuItem_MenuBar menuBar = item as ClMenuItem_MenuBar;
          menuBar.MenuBar.Name = item.Name;
          menuBar.MenuBar.Text = item.Text;
          toolstripMenuPanel.Controls.Add(menuBar.MenuBar);
          ((toolstripMenuPanel.TopLevelControl as Form)).MainMenuStrip =  menuBar.MenuBar;
          break;
        case GlobalDefinitions.GUIE_MENUITEM_TOOLBAR:
          ClMenuItem_ToolBar toolBar = item as ClMenuItem_ToolBar;
          toolBar.Toolbar.Name = item.Name;
          toolBar.Toolbar.Text = item.Text;
          break;
        case GlobalDefinitions.GUIE_MENUITEM_POPUPMENU:
          break;
      }
    }

    private void SubscribeMenuItemToMainFrameBarManager(ToolStripItem barItem)
    {
      if ((barItem is ToolStripMenuItem) && (barItem as ToolStripMenuItem).DropDownItems.Count > 0)
      {
        foreach (ToolStripMenuItem subItem in (barItem as ToolStripMenuItem).DropDownItems)
        {
          SubscribeMenuItemToMainFrameBarManager(subItem);
        }
      }
    }

    /// <summary>
    /// Forces MainFrameBarManagement to update the bars and Menus
    /// </summary>
    public void RefreshIDE()
    {
    }

    /// <summary>
    /// Register a popup menu in the contextControl.
    /// contextControl can be:
    /// * a System.Windows.Forms.Control object; 
    /// * a ClControlItem object; 
    /// * an IBaseControl object
    /// </summary>
    /// <param name="contextControl">Item to attach the popup</param>
    /// <param name="popupmenuName">PopupMenu</param>
    public void RegisterControlPopup(object contextControl, string popupmenuName)
    {
      foreach (IMenuItem item in MenuBars())
      {
        // Only the first item with a matching name is used. A control of an unsupported type stops
        // the search without any change.
        if (item.Name == popupmenuName)
        {
          if (contextControl is Control)
          {
            (contextControl as Control).ContextMenuStrip = item.Component as ContextMenuStrip;
            break;
          }
          else if (contextControl is ClControlItem)
          {
            (contextControl as ClControlItem).Control.ContextMenuStrip = item.Component as ContextMenuStrip;
            break;
          }
          else if (contextControl is IBaseControl)
          {
            // This expects an InnerControl that is a DocumentControl. Any other type gives null,
            // and the next line then throws.
            DocumentControl dConto = ((contextControl as IBaseControl).InnerControl as DocumentControl);
            dConto.NativeObject.ContextMenuStrip = item.Component as ContextMenuStrip;
            break;
          }
          else
          {
            break;
          }
        }
      }
    }
    #endregion
    
    #region public properties
    /// <summary>
    /// Indicates if the IDE windows is under an update process
    /// </summary>
    public void LockFromUpdate()
    {
      // This only sets the flag read by Updating. Nothing in this class checks it.
      bUpdating = true;
    }

    /// <summary>
    /// Indicates if the IDE window is make an update process
    /// </summary>
    public void UnLockFromUpdate()
    {
      bUpdating = false;
    }

    public bool Updating
    {
      get
      {
        return bUpdating;
      }
    }
    #endregion

    #region IPersistenceLayoutManager Members

    /// <summary>
    /// Loads the layout settings. Does nothing.
    /// </summary>
    public void LoadLayout()
    { 


      return;
    }

    /// <summary>
    /// Loads the layout settings  from file <code>contextToLoad</code>". 
    /// </summary>
    /// <param name="contextToLoad">Context to load</param>
    public void LoadLayout(string contextToLoad)
    {
      Form frm = (toolstripMenuPanel.TopLevelControl as Form);
      Control[] cntrls = frm.Controls.Find("HiddenToolStripContainer",false);
      Control mn = null;
      // Without the "HiddenToolStripContainer" panel on the form there is nowhere to park
      // toolstrips, so the layout is left unchanged.
      if (cntrls.Length <= 0) return;
      Panel tspParent = cntrls[0] as Panel;

      // Removing or reparenting a control while enumerating Controls invalidates the enumerator.
      // Each pass therefore moves one control and starts over until a pass moves nothing.
      bool moved = true;
      while (moved)
      {
        moved = false;
        foreach (object o in toolstripMenuPanel.Controls)
        {
          Control c = o as Control;
          ToolStrip ts = o as ToolStrip;
          
          // The main menu bar is set aside so that it can be put back on row 0 ahead of every
          // toolbar. All other toolstrips are parked in the hidden panel.
          if (o is MenuStrip && c.Name == "GLOBAL.MainBar" )
          {
            mn = c;
            toolstripMenuPanel.Controls.Remove(c);
            moved = true;
            break;
          }
          if (ts != null)
          {
            tspParent.Controls.Add(ts);
            moved = true;
            break;
          }
        }
      }

      

      toolstripMenuPanel.Controls.Clear();

      toolstripMenuPanel.Rows.Initialize();

      if (mn != null)
      {
        MenuStrip ms = mn as MenuStrip;
        if (!toolstripMenuPanel.Controls.ContainsKey(ms.Name))
           toolstripMenuPanel.Join(ms,0);

        if (!frm.MainMenuStrip.Name.Equals(mn.Name)) frm.MainMenuStrip = ms;
      }

      string DirectoryContext = DirectoryManager.Combine(ObjectStore.Core.DirectoryContext.CTXT_CONFIGURATION_FILE, "Docking");

      string filePath = System.IO.Path.Combine(DirectoryContext, contextToLoad + ".mbn");

      

      // A context with no saved layout under the configuration folder falls back to the default
      // file under the application's startup folder.
      if (!System.IO.File.Exists(filePath))
      {
        filePath = System.IO.Path.Combine(System.IO.Path.Combine(Application.StartupPath, "Application"), contextToLoad + ".mbn");
      }

      int max = 0;
      if (System.IO.File.Exists(filePath))
      {
        try
        {
          IXMLNode xmlNode = null;
          xmlNode = null;
          xmlNode = (ObjectCreator.createObjectFromProperty(GlobalConfiguration.IMPL_XMLFACTORY,
            GlobalConfiguration.DEFAULT_IMPL_XMLFACTORY) as IXMLNodeFactory).parseFromFile(filePath, false);

          if (xmlNode != null)
          {
            foreach (IXMLNode node in xmlNode.GetNodesEnumerator("TOOLSTRIP"))
            {
              string name = node.getAttribute("name");
              int row = Convert.ToInt32(node.getAttribute("row"));
              max = (row > max) ? row : max;
              foreach (IMenuItem item in menuArray)
              {
                if (item.Name == name && item.ID == GlobalDefinitions.GUIE_MENUITEM_TOOLBAR)
                {
                  // A negative row in the file is treated as row 1, which keeps row 0 for the main
                  // menu.
                  if (row < 0) row = 1;
                  toolstripMenuPanel.Join(item.Component as ToolStrip, row);
                  break;
                }
              }
            }


            // The loop runs down to index 1 and never reaches index 0, so the control at index 0
            // never gets a saved location.
            for (int i = (toolstripMenuPanel.Controls.Count - 1); i > 0; i--)
            {
              foreach (IXMLNode node in xmlNode.GetNodesEnumerator("TOOLSTRIP"))
              {
                string name = node.getAttribute("name");
                int x = Convert.ToInt32(node.getAttribute("X"));
                int y = Convert.ToInt32(node.getAttribute("Y"));
                if (toolstripMenuPanel.Controls[i].Name == name)
                {
                  toolstripMenuPanel.Controls[i].Location = new Point(x, y);
                  break;
                }
              }
            }



          }
        }
        catch (Exception)
        { }
      }

      // Parked toolbars of this context or GLOBAL that the file did not place are joined one row
      // below the highest saved row. All others are dropped from the hidden panel. The loop
      // restarts after each change for the same enumerator reason as above.
      bool restart = true;
      while (restart)
      {
        restart = false;
        foreach (Control c in tspParent.Controls)
        {
          if (c.Name.StartsWith(contextToLoad)
            || c.Name.StartsWith("GLOBAL"))
          {
            // This guards against max + 1 overflowing into a negative row.
            if (max + 1 < 0) max = 0;
            if (!toolstripMenuPanel.Controls.ContainsKey(c.Name))
              toolstripMenuPanel.Join(c as ToolStrip, (max + 1));
            restart = true;
            break;
          }
          else
          {
            tspParent.Controls.Remove(c);
            restart = true;
            break;
          }
        }
      }

      // The main menu strip is assigned again here, because the moves above could have changed
      // which strip the form treats as main.
      if (mn != null && !frm.MainMenuStrip.Name.Equals(mn.Name)) frm.MainMenuStrip = mn as MenuStrip;
      
      return; 
    }
    

    /// <summary>
    /// Saves the layout settings. Does nothing.
    /// </summary>
    public void SaveLayout()
    { 
      return; 
    }
    /// <summary>
    /// Save the layout settings to file <code>contextToSave</code>". 
    /// </summary>
    /// <param name="contextToSave">Context to save</param>
    public void SaveLayout(string contextToSave)
    {
      
      SortedDictionary<int, ToolStrip> tsOrderedList = new SortedDictionary<int, ToolStrip>();

      string DirectoryContext = DirectoryManager.Combine(ObjectStore.Core.DirectoryContext.CTXT_CONFIGURATION_FILE, "Docking");

      string filePath = System.IO.Path.Combine(DirectoryContext, contextToSave + ".mbn");

      try
      {
        // FileMode.Create truncates any existing layout file, so a failure partway through leaves
        // a partial file. The catch below hides that failure.
        System.IO.Stream ms = new System.IO.FileStream(filePath, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite);
        
        System.IO.StreamWriter xmlOut = new System.IO.StreamWriter(ms);
          
        xmlOut.WriteLine(@"<?xml version=""1.0"" encoding=""utf-8"" ?>");
        xmlOut.WriteLine(@"<TOOLSTRIPS>");
          foreach (IMenuItem item in menuArray)
          {
            if (item!=null)
            {
              if (item.Context.Equals(contextToSave) || item.Context.Equals("GLOBAL"))
              {
                if (item.ID == GlobalDefinitions.GUIE_MENUITEM_TOOLBAR)
                {
                  Point pt = (item.Component as ToolStrip).Location;
                  // Orders toolbars top to bottom, then right to left within a band. Y=25, X=100
                  // gives 25*100000 + 9900 = 2509900. Equal keys are bumped by one so that two
                  // toolbars at the same spot are both kept.
                  int index = pt.Y * 100000 + (10000 - pt.X);
                  while (tsOrderedList.ContainsKey(index)) index++;
                  tsOrderedList.Add(index, item.Component as ToolStrip);
                }
              }
            }
          }

          // 999 stands for "no row found yet". It is lowered to the smallest row index that holds
          // any of the saved toolbars.
          int min = 999;
        foreach(ToolStrip ts in tsOrderedList.Values)
        {
          
          Point pt = ts.Location;
          int row=1;
          // Row 0 is skipped because that is where LoadLayout joins the main menu bar. A toolbar
          // found in no later row keeps row 1.
          for (int i = 1; i < toolstripMenuPanel.Rows.Length; i++)
          {
            ToolStripPanelRow toolStripPanelRow = toolstripMenuPanel.Rows.GetValue(i) as ToolStripPanelRow;
            foreach (Control c in toolStripPanelRow.Controls)
            {
              if (c.Name == ts.Name)
              {
                row = i; 
                min = (row < min) ? row : min;
                break;
              }
            }
          }
          // Rows are written relative to the lowest row found, so the first row saved is always 1.
          // Y is written one higher than the current location.
          xmlOut.WriteLine("\t<TOOLSTRIP name=\"" + ts.Name + "\" X=\"" + pt.X + "\" Y=\"" + (pt.Y + 1) + "\" row=\"" + ((row - min)+1) + "\"/>");
        }

      xmlOut.WriteLine(@"</TOOLSTRIPS>");
    xmlOut.Close();
    ms.Close();

    xmlOut = null;
    ms = null;
    tsOrderedList = null;

      }
      catch (Exception)
      { }
      return;
    }

    /// <summary>
    /// Dispose resources
    /// </summary>
    public void Dispose()
    {
      if(components != null)
      {
        components.Dispose();
      }
    }

    #endregion 

    #region IMenuContainer Members


    /// <summary>
    /// Null arrays are skipped, and duplicate names are appended as given.
    /// </summary>
    public void AddToExpiredList(string[] menus, string[] toolbars, string[] popups)
    {
      if (menus != null)
      {
        Expired.menu_invList.AddRange(menus);
      }
      if (toolbars != null)
      {
        Expired.toolbar_invList.AddRange(toolbars);
      }
      if (popups != null)
      {
        Expired.popup_invList.AddRange(popups);
      }
    }

    #endregion
  }
}
