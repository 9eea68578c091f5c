using System.Windows.Forms;

namespace GUIEngine.WorkBench
{
	/// <summary>
	/// Keeps count of the main form's freezes during a context switch. Freeze and Unfreeze nest:
	/// the form thaws at the last Unfreeze (or at once with force) and is repainted then.
	/// useSnapshot and statusBarHeight are kept for the callers, which never ask for a snapshot.
	/// </summary>
	public class FormFreezer
	{
		private readonly Form form;
		private int freezeCount;

		public FormFreezer(Form form, bool useSnapshot)
		{
			this.form = form;
		}

		public bool IsFrozen
		{
			get { return freezeCount > 0; }
		}

		public void Freeze(int statusBarHeight)
		{
			freezeCount++;
		}

		public void Unfreeze(bool force)
		{
			if (freezeCount == 0)
				return;
			freezeCount = force ? 0 : freezeCount - 1;
			if (freezeCount == 0 && form != null)
				form.Invalidate(true);
		}
	}
}
