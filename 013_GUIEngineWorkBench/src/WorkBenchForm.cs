using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;

namespace GUIEngine.WorkBench
{
	/// <summary>
	/// The main window of the workbench: menu bars and toolbars in the top tool strip panel, the
	/// docked panels and the document tabs in the content panel, the status strip at the bottom,
	/// and the hidden panel where the menu container parks toolbars of hidden contexts.
	/// </summary>
	public partial class WorkBenchForm : Form
	{
		public WorkBenchForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Where the menu container puts its menu bars and toolbars.
		/// </summary>
		public ToolStripPanel BarPanel
		{
			get { return barPanel; }
		}

		/// <summary>
		/// Where the docking manager docks the tool panels around the document tabs.
		/// </summary>
		public ToolStripContentPanel DockingPanel
		{
			get { return contentPanel; }
		}

		public TabbedGroups DocumentArea
		{
			get { return tabbedGroups; }
		}

		/// <summary>
		/// The status strip's place at the bottom of the window.
		/// </summary>
		public Panel StatusPanel
		{
			get { return statusPanel; }
		}
	}
}
