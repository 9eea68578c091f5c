namespace MpxProUploadFW.Steps
{
    partial class UploadControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.lblUpload = new System.Windows.Forms.Label();
            this.pbrScan = new System.Windows.Forms.ProgressBar();
            this.btnStartUpload = new System.Windows.Forms.Button();
            this.gbxSummary = new System.Windows.Forms.GroupBox();
            this.lblSelDevicesIncompatible = new System.Windows.Forms.Label();
            this.lblFWFilename = new System.Windows.Forms.Label();
            this.lblFWVersion = new System.Windows.Forms.Label();
            this.lblSelDevices = new System.Windows.Forms.Label();
            this.lblPhase1 = new System.Windows.Forms.Label();
            this.lblPhase2 = new System.Windows.Forms.Label();
            this.lblPhase3 = new System.Windows.Forms.Label();
            this.lblPhase4 = new System.Windows.Forms.Label();
            this.gbxSummary.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblUpload
            // 
            this.lblUpload.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblUpload.Location = new System.Drawing.Point(15, 233);
            this.lblUpload.Name = "lblUpload";
            this.lblUpload.Size = new System.Drawing.Size(162, 13);
            this.lblUpload.TabIndex = 9;
            this.lblUpload.Text = "*Ready.";
            // 
            // pbrScan
            // 
            this.pbrScan.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.pbrScan.Location = new System.Drawing.Point(18, 249);
            this.pbrScan.Name = "pbrScan";
            this.pbrScan.Size = new System.Drawing.Size(463, 21);
            this.pbrScan.TabIndex = 8;
            // 
            // btnStartUpload
            // 
            this.btnStartUpload.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.btnStartUpload.Location = new System.Drawing.Point(183, 220);
            this.btnStartUpload.Name = "btnStartUpload";
            this.btnStartUpload.Size = new System.Drawing.Size(124, 23);
            this.btnStartUpload.TabIndex = 10;
            this.btnStartUpload.Text = "*Start Upload";
            this.btnStartUpload.UseVisualStyleBackColor = true;
            this.btnStartUpload.Click += new System.EventHandler(this.btnStartUpload_Click);
            // 
            // gbxSummary
            // 
            this.gbxSummary.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.gbxSummary.Controls.Add(this.lblSelDevicesIncompatible);
            this.gbxSummary.Controls.Add(this.lblFWFilename);
            this.gbxSummary.Controls.Add(this.lblFWVersion);
            this.gbxSummary.Controls.Add(this.lblSelDevices);
            this.gbxSummary.Location = new System.Drawing.Point(18, 94);
            this.gbxSummary.Name = "gbxSummary";
            this.gbxSummary.Size = new System.Drawing.Size(463, 120);
            this.gbxSummary.TabIndex = 11;
            this.gbxSummary.TabStop = false;
            this.gbxSummary.Text = "*Summary";
            // 
            // lblSelDevicesIncompatible
            // 
            this.lblSelDevicesIncompatible.Location = new System.Drawing.Point(32, 94);
            this.lblSelDevicesIncompatible.Name = "lblSelDevicesIncompatible";
            this.lblSelDevicesIncompatible.Size = new System.Drawing.Size(425, 13);
            this.lblSelDevicesIncompatible.TabIndex = 13;
            this.lblSelDevicesIncompatible.Text = "*Selected X Incompatibles device that need parameters conversion";
            // 
            // lblFWFilename
            // 
            this.lblFWFilename.Location = new System.Drawing.Point(32, 47);
            this.lblFWFilename.Name = "lblFWFilename";
            this.lblFWFilename.Size = new System.Drawing.Size(425, 34);
            this.lblFWFilename.TabIndex = 12;
            this.lblFWFilename.Text = "*Firmware Filename : ";
            // 
            // lblFWVersion
            // 
            this.lblFWVersion.Location = new System.Drawing.Point(32, 25);
            this.lblFWVersion.Name = "lblFWVersion";
            this.lblFWVersion.Size = new System.Drawing.Size(425, 13);
            this.lblFWVersion.TabIndex = 11;
            this.lblFWVersion.Text = "*Firmware version : ";
            // 
            // lblSelDevices
            // 
            this.lblSelDevices.Location = new System.Drawing.Point(32, 81);
            this.lblSelDevices.Name = "lblSelDevices";
            this.lblSelDevices.Size = new System.Drawing.Size(425, 13);
            this.lblSelDevices.TabIndex = 10;
            this.lblSelDevices.Text = "*Selected X Devices";
            // 
            // lblPhase1
            // 
            this.lblPhase1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblPhase1.BackColor = System.Drawing.Color.OrangeRed;
            this.lblPhase1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblPhase1.Location = new System.Drawing.Point(19, 273);
            this.lblPhase1.Name = "lblPhase1";
            this.lblPhase1.Size = new System.Drawing.Size(111, 21);
            this.lblPhase1.TabIndex = 12;
            this.lblPhase1.Text = "*1. Save Var.";
            this.lblPhase1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblPhase1.Visible = false;
            // 
            // lblPhase2
            // 
            this.lblPhase2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblPhase2.BackColor = System.Drawing.Color.OrangeRed;
            this.lblPhase2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblPhase2.Location = new System.Drawing.Point(136, 273);
            this.lblPhase2.Name = "lblPhase2";
            this.lblPhase2.Size = new System.Drawing.Size(111, 21);
            this.lblPhase2.TabIndex = 13;
            this.lblPhase2.Text = "*2. Uploading";
            this.lblPhase2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblPhase2.Visible = false;
            // 
            // lblPhase3
            // 
            this.lblPhase3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblPhase3.BackColor = System.Drawing.Color.OrangeRed;
            this.lblPhase3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblPhase3.Location = new System.Drawing.Point(253, 273);
            this.lblPhase3.Name = "lblPhase3";
            this.lblPhase3.Size = new System.Drawing.Size(111, 21);
            this.lblPhase3.TabIndex = 14;
            this.lblPhase3.Text = "*3. End Upload";
            this.lblPhase3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblPhase3.Visible = false;
            // 
            // lblPhase4
            // 
            this.lblPhase4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblPhase4.BackColor = System.Drawing.Color.OrangeRed;
            this.lblPhase4.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblPhase4.Location = new System.Drawing.Point(370, 273);
            this.lblPhase4.Name = "lblPhase4";
            this.lblPhase4.Size = new System.Drawing.Size(111, 21);
            this.lblPhase4.TabIndex = 15;
            this.lblPhase4.Text = "*4. Load Var.";
            this.lblPhase4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblPhase4.Visible = false;
            // 
            // UploadControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblPhase4);
            this.Controls.Add(this.lblPhase3);
            this.Controls.Add(this.lblPhase2);
            this.Controls.Add(this.lblPhase1);
            this.Controls.Add(this.gbxSummary);
            this.Controls.Add(this.btnStartUpload);
            this.Controls.Add(this.lblUpload);
            this.Controls.Add(this.pbrScan);
            this.Name = "UploadControl";
            this.Load += new System.EventHandler(this.UploadControl_Load);
            this.Resize += new System.EventHandler(this.UploadControl_Resize);
            this.Controls.SetChildIndex(this.pbrScan, 0);
            this.Controls.SetChildIndex(this.lblUpload, 0);
            this.Controls.SetChildIndex(this.btnStartUpload, 0);
            this.Controls.SetChildIndex(this.gbxSummary, 0);
            this.Controls.SetChildIndex(this.lblPhase1, 0);
            this.Controls.SetChildIndex(this.lblPhase2, 0);
            this.Controls.SetChildIndex(this.lblPhase3, 0);
            this.Controls.SetChildIndex(this.lblPhase4, 0);
            this.gbxSummary.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label lblUpload;
        private System.Windows.Forms.ProgressBar pbrScan;
        private System.Windows.Forms.Button btnStartUpload;
        private System.Windows.Forms.GroupBox gbxSummary;
        private System.Windows.Forms.Label lblSelDevices;
        private System.Windows.Forms.Label lblFWFilename;
        private System.Windows.Forms.Label lblFWVersion;
        private System.Windows.Forms.Label lblSelDevicesIncompatible;
        private System.Windows.Forms.Label lblPhase1;
        private System.Windows.Forms.Label lblPhase2;
        private System.Windows.Forms.Label lblPhase3;
        private System.Windows.Forms.Label lblPhase4;
    }
}
