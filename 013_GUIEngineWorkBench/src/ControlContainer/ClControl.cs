using System.Windows.Forms;

namespace GUIEngine.WorkBench.ControlContainer
{
	/// <summary>
	/// An item over a plain WinForms control, as the wrappers hand out for a control's parent or
	/// a binding's control. Not docked.
	/// </summary>
	public class ClControl : ClControlItem, IControl
	{
		public ClControl(Control control)
		{
			Control = control;
			if (control != null)
			{
				Name = control.Name;
				Text = control.Text;
				Visible = control.Visible;
			}
		}

		internal Control NativeObject
		{
			get { return Control; }
		}

		public IControlCollection Controls
		{
			get { return new ClControlCollection(Control.Controls); }
		}

		public override void InitForPopulation(IPoint location, ISize size)
		{
			Location = location;
			Size = size;
		}
	}
}
