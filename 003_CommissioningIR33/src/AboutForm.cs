namespace CommissioningIR33 {
	using System;
	
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;


	public class AboutForm : System.Windows.Forms.Form
	{
		#region Field

		private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblProgramVersion;
        private System.Windows.Forms.Label lblDllVersion;
        private System.Windows.Forms.Label lblRigthsReserved;
		private System.Windows.Forms.Label lblPackage;
		#endregion

        #region Constructor-Init
        public AboutForm(string mainVersion)
        {
            // This must run before InitLang, because InitLang sets Text on labels that are null
            // until this call creates them.
            InitializeComponent();
            InitLang(mainVersion);
        }
        #endregion

        #region Language
        private void InitLang(string mainVersion)
        {
            //Title
            this.Text = T.Get("%PLUGIN.ABOUT%", "About");
            this.lblPackage.Text = T.Get("%PLUGIN.VPMVERSION%",
				"PRIBERO Virtual Parameter Manager (VPM) Version {0}", mainVersion);
            // The program version here is a fixed literal, not read from configuration, so it
            // changes only when this line is edited.
            this.lblProgramVersion.Text = T.Get("%PLUGIN.PROGRAMVERSION%",
                "PRIBERO IR33 Manager Version {0}", "1.1.1");
            this.lblDllVersion.Text = T.Get("%PLUGIN.DLLVERSION%",
                "PRIBERO IR33 dll Version {0}", CommissioningIR33.Config.ConfigStore.DLLVer);
            this.lblRigthsReserved.Text = T.Get("%PLUGIN.RIGHTSRESERVED%", "Copyright (c) 2007 PRIBERO SpA. All rights reserved.");

        }
        #endregion


		protected override void Dispose(bool disposing) 
		{  
			if (disposing && components != null) 
			{
				components.Dispose();
			}         
			base.Dispose(disposing);
		}
		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
            this.lblProgramVersion = new System.Windows.Forms.Label();
            this.lblDllVersion = new System.Windows.Forms.Label();
            this.lblRigthsReserved = new System.Windows.Forms.Label();
            this.lblPackage = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblProgramVersion
            // 
            this.lblProgramVersion.AutoSize = true;
            this.lblProgramVersion.Location = new System.Drawing.Point(27, 50);
            this.lblProgramVersion.Name = "lblProgramVersion";
            this.lblProgramVersion.Size = new System.Drawing.Size(85, 13);
            this.lblProgramVersion.TabIndex = 0;
            this.lblProgramVersion.Text = "*ProgramVersion";
            // 
            // lblDllVersion
            // 
            this.lblDllVersion.AutoSize = true;
            this.lblDllVersion.Location = new System.Drawing.Point(27, 75);
            this.lblDllVersion.Name = "lblDllVersion";
            this.lblDllVersion.Size = new System.Drawing.Size(58, 13);
            this.lblDllVersion.TabIndex = 1;
            this.lblDllVersion.Text = "*DllVersion";
            // 
            // lblRigthsReserved
            // 
            this.lblRigthsReserved.AutoSize = true;
            this.lblRigthsReserved.Location = new System.Drawing.Point(27, 100);
            this.lblRigthsReserved.Name = "lblRigthsReserved";
            this.lblRigthsReserved.Size = new System.Drawing.Size(98, 13);
            this.lblRigthsReserved.TabIndex = 2;
            this.lblRigthsReserved.Text = "*AllRightsReserved";
            // 
            // lblPackage
            // 
            this.lblPackage.AutoSize = true;
            this.lblPackage.Location = new System.Drawing.Point(27, 25);
            this.lblPackage.Name = "lblPackage";
            this.lblPackage.Size = new System.Drawing.Size(92, 13);
            this.lblPackage.TabIndex = 3;
            this.lblPackage.Text = "*Package Version";
            // 
            // AboutForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(443, 154);
            this.Controls.Add(this.lblPackage);
            this.Controls.Add(this.lblRigthsReserved);
            this.Controls.Add(this.lblDllVersion);
            this.Controls.Add(this.lblProgramVersion);
            this.Name = "AboutForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "*About";
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
}
