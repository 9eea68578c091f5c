// Stand-in for Crownwood DotNetMagic (a commercial docking/tab library that no registry serves):
// its Office 2007 tool strip renderer, here a WinForms professional renderer with a colour table
// per theme.
using System.Drawing;
using System.Windows.Forms;

namespace Crownwood.DotNetMagic.Controls
{
    public enum Office2007Theme
    {
        Blue,
        Silver,
        Black,
    }

    public class Office2007Renderer : ToolStripProfessionalRenderer
    {
        public Office2007Renderer(Office2007Theme theme)
            : base(new Office2007ColorTable(theme))
        {
            RoundedEdges = true;
        }

        private class Office2007ColorTable : ProfessionalColorTable
        {
            private readonly Color light;
            private readonly Color dark;

            public Office2007ColorTable(Office2007Theme theme)
            {
                switch (theme)
                {
                    case Office2007Theme.Black:
                        light = Color.FromArgb(235, 235, 235);
                        dark = Color.FromArgb(83, 83, 83);
                        break;
                    case Office2007Theme.Silver:
                        light = Color.FromArgb(243, 244, 246);
                        dark = Color.FromArgb(189, 193, 200);
                        break;
                    default:
                        light = Color.FromArgb(227, 239, 255);
                        dark = Color.FromArgb(152, 186, 230);
                        break;
                }
            }

            public override Color ToolStripGradientBegin { get { return light; } }
            public override Color ToolStripGradientMiddle { get { return light; } }
            public override Color ToolStripGradientEnd { get { return dark; } }
            public override Color MenuStripGradientBegin { get { return light; } }
            public override Color MenuStripGradientEnd { get { return light; } }
            public override Color ToolStripPanelGradientBegin { get { return light; } }
            public override Color ToolStripPanelGradientEnd { get { return dark; } }
            public override Color ToolStripBorder { get { return dark; } }
        }
    }
}
