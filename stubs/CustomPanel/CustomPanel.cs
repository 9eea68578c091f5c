// Stand-in for CSharpCustomPanelControl (a third-party panel control that no registry serves):
// a Panel filled with a two-colour gradient (BackColor to BackColor2, in the GradientMode
// direction) and with rounded corners (Curvature = radius in pixels, CurveMode = which corners).
// Only the members the home pages' designers set.
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace CSharpCustomPanelControl
{
    public enum LinearGradientMode
    {
        Horizontal,
        Vertical,
        ForwardDiagonal,
        BackwardDiagonal,
    }

    /// <summary>The corners that are rounded.</summary>
    public enum CornerCurveMode
    {
        TopLeft = 1,
        TopRight = 2,
        Bottom = 4 | 8,
        TopAndBottom = 1 | 2 | 4 | 8,
    }

    public class CustomPanel : Panel
    {
        private Color backColor2 = Color.White;
        private LinearGradientMode gradientMode = LinearGradientMode.Vertical;
        private int curvature;
        private CornerCurveMode curveMode = CornerCurveMode.TopAndBottom;

        public CustomPanel()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
        }

        public Color BackColor2
        {
            get { return backColor2; }
            set { backColor2 = value; Invalidate(); }
        }

        public LinearGradientMode GradientMode
        {
            get { return gradientMode; }
            set { gradientMode = value; Invalidate(); }
        }

        public int Curvature
        {
            get { return curvature; }
            set { curvature = value; Invalidate(); }
        }

        public CornerCurveMode CurveMode
        {
            get { return curveMode; }
            set { curveMode = value; Invalidate(); }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // Outside the rounded corners the parent shows through.
            e.Graphics.Clear(Parent != null ? Parent.BackColor : BackColor);
            Rectangle r = ClientRectangle;
            if (r.Width <= 0 || r.Height <= 0)
                return;
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            using (GraphicsPath path = Outline(r))
            using (LinearGradientBrush brush = new LinearGradientBrush(r, BackColor, backColor2, (System.Drawing.Drawing2D.LinearGradientMode)(int)gradientMode))
            {
                e.Graphics.FillPath(brush, path);
            }
        }

        private GraphicsPath Outline(Rectangle r)
        {
            int d = System.Math.Min(2 * curvature, System.Math.Min(r.Width, r.Height));
            GraphicsPath path = new GraphicsPath();
            Corner(path, 1, r.Left, r.Top, d, 180, r.Left, r.Top);
            Corner(path, 2, r.Right - d, r.Top, d, 270, r.Right, r.Top);
            Corner(path, 8, r.Right - d, r.Bottom - d, d, 0, r.Right, r.Bottom);
            Corner(path, 4, r.Left, r.Bottom - d, d, 90, r.Left, r.Bottom);
            path.CloseFigure();
            return path;
        }

        /// <summary>A quarter circle of diameter d where the corner is rounded, else its point.</summary>
        private void Corner(GraphicsPath path, int corner, int x, int y, int d, float start, int px, int py)
        {
            if (d > 0 && ((int)curveMode & corner) != 0)
                path.AddArc(x, y, d, d, start, 90);
            else
                path.AddLine(px, py, px, py);
        }
    }
}
