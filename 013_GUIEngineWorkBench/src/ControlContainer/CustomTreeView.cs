using System.Windows.Forms;

namespace GUIEngine.WorkBench.ControlContainer
{
    /// <summary>
    /// The tree view the tree view item shows: a WinForms TreeView drawn double-buffered.
    /// </summary>
    public class CustomTreeView : TreeView
    {
        public CustomTreeView()
        {
            DoubleBuffered = true;
        }
    }
}
