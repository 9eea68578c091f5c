/*
 * Holds a menu or toolbar's name, text, context and type ID as plain fields, and wraps the created
 * UI component; setting Visible also pushes the flag onto that component when it is a Control.
 */
using GUIEngine.WorkBench;
using System.Windows.Forms;
using System.ComponentModel;

namespace GUIEngine.WorkBench.MenuContainer
{
  public class ClMenuItem : IMenuItem
  {
    private bool visible;
    /// <summary>
    /// Backs ID, which the container compares with the GlobalDefinitions menu item types to choose
    /// menu bar, toolbar or popup handling.
    /// </summary>
    private short identifier;
    private string name, text, context;
    private Component component;

    public string Name
    {
      get { return name; }
      set { name = value; }
    }

    public string Text
    {
      get { return text; }
      set { text = value; }
    }

    public string Context
    {
      get { return context; }
      set { context = value; }
    }


    public short ID
    {
      get { return identifier; }
      set { identifier = value; }
    }

    public bool Visible
    {
      get { return visible; }
      set
      {
        visible = value;
        // For a component that is not a Control, or is null, only the stored flag changes.
        Control cMenu = (component as Control);
        if (cMenu != null)
        {
          cMenu.Visible = value;
        }
      }
    }

    /// <summary>
    /// Gets the Created Item (Menu/Toolbar)
    /// </summary>
    public Component Component
    {
      get { return component; }
      set { component = value; }
    }

    /// <summary>
    /// initializes an instance of ClMenuItem
    /// </summary>
    public ClMenuItem()
    { 
      
    }


  }
}
