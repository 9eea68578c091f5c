using System.Windows.Forms;

using Crownwood.DotNetMagic.Common;

namespace OTForms
{
    /// <summary>
    /// Base of the program's own dialog windows (the wizard): a form that carries the visual style
    /// of the docking library's windows.
    /// </summary>
    public class OTForm : Form
    {
        private VisualStyle style = VisualStyle.IDE;

        public VisualStyle Style
        {
            get { return style; }
            set { style = value; }
        }
    }
}
