/*
 * Shows a fixed-layout window with four labels: package version, program version, DLL version and
 * a rights line. The constructor builds the controls first and then replaces their placeholder
 * texts with the results of T.Get calls. InitLanguage must therefore run after
 * InitializeComponent, or it would write to labels that are still null.
 */
using System;
using System.Windows.Forms;
using static CommissioningEvdEvo.Config;

namespace CommissioningEvdEvo
{
    /// <summary>
    /// EvdEvo's About box: CommissioningPJEZ.AboutForm over EvdEvo's Config (driver version).
    /// </summary>
    public class AboutForm : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label lblProgramVersion;
		private System.Windows.Forms.Label lblDllVersion;
		private System.Windows.Forms.Label lblRigthsReserved;
		private System.Windows.Forms.Label lblPackage;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
		
		private void InitializeComponent() {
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
			this.lblPackage.TabIndex = 4;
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

        /// <summary>
        /// mainVersion is used only as the {0} argument of the package-version label.
        /// </summary>
        public AboutForm(string mainVersion)
        {
            InitializeComponent();
            InitLanguage(mainVersion);
        }

        private void InitLanguage(string mainVersion)
        {
            this.Text                           = T.Get("%PLUGIN.ABOUT%","About");
            this.lblPackage.Text                = T.Get("%PLUGIN.VPMVERSION%", "PRIBERO Virtual Parameter Manager (VPM) Version {0}", new object[] { mainVersion });
            // The program version is the fixed "1.0" rather than a parameter.
            this.lblProgramVersion.Text         = T.Get("%PLUGIN.PROGRAMVERSION%", "PRIBERO EvdEvo Manager Version {0}", new object[] { "1.0" });
            // ConfigStore.DLLVer is read once, when the form is built, so a later change to it is
            // not shown.
            this.lblDllVersion.Text             = T.Get("%PLUGIN.DLLVERSION%", "PRIBERO EvdEvo dll Version {0}", new object[] { ConfigStore.DLLVer });
            this.lblRigthsReserved.Text         = T.Get("%PLUGIN.RIGHTSRESERVED%", "Copyright (c) 2007 PRIBERO SpA. All rights reserved.");
        }
	}
}
