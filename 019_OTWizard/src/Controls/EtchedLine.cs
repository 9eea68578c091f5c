namespace OTWizard.Controls {
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// A horizontal etched line that separates the parts of the wizard.
	/// </summary>
	public class EtchedLine : Control {
		public EtchedLine() {
			SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
			TabStop = false;
			Height = 2;
		}

		protected override void OnPaint(PaintEventArgs e) {
			base.OnPaint(e);
			ControlPaint.DrawBorder3D(e.Graphics, new Rectangle(0, 0, Width, 2), Border3DStyle.Etched, Border3DSide.Top);
		}
	}
}
