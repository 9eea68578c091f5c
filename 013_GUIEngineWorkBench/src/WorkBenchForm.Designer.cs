namespace GUIEngine.WorkBench
{
	partial class WorkBenchForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.barPanel = new GUIEngine.WorkBench.BarPanel();
			this.contentPanel = new System.Windows.Forms.ToolStripContentPanel();
			this.tabbedGroups = new Crownwood.DotNetMagic.Controls.TabbedGroups();
			this.hiddenToolStripContainer = new System.Windows.Forms.Panel();
			this.statusPanel = new System.Windows.Forms.Panel();
			this.SuspendLayout();
			// 
			// barPanel
			// 
			this.barPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.barPanel.Name = "barPanel";
			this.barPanel.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// contentPanel
			// 
			this.contentPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.contentPanel.Name = "contentPanel";
			// 
			// tabbedGroups
			// 
			this.tabbedGroups.Name = "tabbedGroups";
			this.tabbedGroups.Dock = System.Windows.Forms.DockStyle.Fill;
			// 
			// hiddenToolStripContainer
			// 
			this.hiddenToolStripContainer.Name = "HiddenToolStripContainer";
			this.hiddenToolStripContainer.Size = new System.Drawing.Size(0, 0);
			this.hiddenToolStripContainer.Visible = false;
			// 
			// statusPanel
			// 
			this.statusPanel.AutoSize = true;
			this.statusPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.statusPanel.Name = "statusPanel";
			// 
			// WorkBenchForm
			// 
			this.ClientSize = new System.Drawing.Size(1024, 700);
			this.Controls.Add(this.contentPanel);
			this.Controls.Add(this.barPanel);
			this.Controls.Add(this.statusPanel);
			this.Controls.Add(this.hiddenToolStripContainer);
			this.Name = "WorkBenchForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private GUIEngine.WorkBench.BarPanel barPanel;
		private System.Windows.Forms.ToolStripContentPanel contentPanel;
		private Crownwood.DotNetMagic.Controls.TabbedGroups tabbedGroups;
		private System.Windows.Forms.Panel hiddenToolStripContainer;
		private System.Windows.Forms.Panel statusPanel;
	}
}
