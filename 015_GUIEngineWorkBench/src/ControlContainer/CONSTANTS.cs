namespace GUIEngine.WorkBench.ControlContainer
{
    /// <summary>
    /// Holds identifiers for the control kinds.
    /// </summary>
    public class CONSTANTS
    {
        /// <summary>
        /// Dient zur identifikation des ActiveX Elementes
        /// </summary>
        public enum CONTROLS
        {
            /// <summary>
            /// The numbers are not contiguous. The values are ids, so keep existing numbers
            /// unchanged.
            /// </summary>
            TreeView = 1,
            ListView = 2,
            GroupBar = 3,
            ImageList = 4,
            PropertyGrid = 5,
            PictureBox = 6,
            Panel=7,
            GenericItem=9,
            StatusStrip = 11,
            ScrollableGroupBar = 14,
            // The upper-case names the control container's default dock sides use.
            TREEVIEW = TreeView,
            LISTVIEW = ListView,
            PROPERTYGRID = PropertyGrid,
            PANEL = Panel,
            MENU = 8,
            WEBBROWSER = 10,
            VARIABLEVIEW = 12,
            LISTTABLE = 13,
            CHECKTABLE = 15
        }
    }
}
