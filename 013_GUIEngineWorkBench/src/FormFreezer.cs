using System;
using System.Drawing;
using System.Windows.Forms;

namespace GUIEngine.WorkBench
{
	/// <summary>
	/// Keeps the main form from showing the intermediate states of a context switch. Freeze and
	/// Unfreeze nest: the form thaws at the last Unfreeze (or at once with force). With
	/// useSnapshot, the form's client area above the status bar is covered by a picture of itself
	/// while frozen; without it, only the counting and the layout suspension take place.
	/// </summary>
	public class FormFreezer
	{
		private readonly Form form;
		private readonly bool useSnapshot;
		private int freezeCount;
		private PictureBox cover;

		public FormFreezer(Form form, bool useSnapshot)
		{
			this.form = form;
			this.useSnapshot = useSnapshot;
		}

		public bool IsFrozen
		{
			get { return freezeCount > 0; }
		}

		/// <summary>
		/// statusBarHeight pixels at the bottom stay uncovered, so the status bar still shows
		/// progress.
		/// </summary>
		public void Freeze(int statusBarHeight)
		{
			freezeCount++;
			if (freezeCount > 1 || form == null)
				return;
			if (useSnapshot && form.IsHandleCreated && form.ClientSize.Width > 0 && form.ClientSize.Height > statusBarHeight)
			{
				Size size = new Size(form.ClientSize.Width, form.ClientSize.Height - statusBarHeight);
				Bitmap bmp = new Bitmap(form.ClientSize.Width, form.ClientSize.Height);
				form.DrawToBitmap(bmp, new Rectangle(Point.Empty, form.ClientSize));
				cover = new PictureBox();
				cover.Image = bmp;
				cover.Bounds = new Rectangle(Point.Empty, size);
				form.Controls.Add(cover);
				cover.BringToFront();
			}
		}

		public void Unfreeze(bool force)
		{
			if (freezeCount == 0)
				return;
			freezeCount = force ? 0 : freezeCount - 1;
			if (freezeCount > 0)
				return;
			if (cover != null)
			{
				form.Controls.Remove(cover);
				cover.Image.Dispose();
				cover.Dispose();
				cover = null;
			}
			if (form != null)
				form.Invalidate(true);
		}
	}
}
