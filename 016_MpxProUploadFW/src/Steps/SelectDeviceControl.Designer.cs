namespace MpxProUploadFW.Steps
{
    partial class SelectDeviceControl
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lstMain = new System.Windows.Forms.ListView();
            this.colAddress = new System.Windows.Forms.ColumnHeader();
            this.colFW = new System.Windows.Forms.ColumnHeader();
            this.colHW = new System.Windows.Forms.ColumnHeader();
            this.colCompatible = new System.Windows.Forms.ColumnHeader();
            this.chkSelectAll = new System.Windows.Forms.CheckBox();
            this.lblSel = new System.Windows.Forms.Label();
            this.btnAddManually = new System.Windows.Forms.Button();
            this.lblWarning = new System.Windows.Forms.Label();
            this.colStatus = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // lstMain
            // 
            this.lstMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lstMain.CheckBoxes = true;
            this.lstMain.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colAddress,
            this.colFW,
            this.colHW,
            this.colCompatible,
            this.colStatus});
            this.lstMain.Location = new System.Drawing.Point(18, 105);
            this.lstMain.Name = "lstMain";
            this.lstMain.Size = new System.Drawing.Size(463, 199);
            this.lstMain.TabIndex = 5;
            this.lstMain.UseCompatibleStateImageBehavior = false;
            this.lstMain.View = System.Windows.Forms.View.Details;
            this.lstMain.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.lstMain_ItemChecked);
            this.lstMain.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.lstMain_ItemCheck);
            // 
            // colAddress
            // 
            this.colAddress.Text = "*Address";
            // 
            // colFW
            // 
            this.colFW.Text = "*Firmware Version";
            this.colFW.Width = 100;
            // 
            // colHW
            // 
            this.colHW.Text = "*Hardware ID";
            this.colHW.Width = 100;
            // 
            // colCompatible
            // 
            this.colCompatible.Text = "*Compatible";
            this.colCompatible.Width = 100;
            // 
            // chkSelectAll
            // 
            this.chkSelectAll.AutoSize = true;
            this.chkSelectAll.Location = new System.Drawing.Point(26, 82);
            this.chkSelectAll.Name = "chkSelectAll";
            this.chkSelectAll.Size = new System.Drawing.Size(74, 17);
            this.chkSelectAll.TabIndex = 6;
            this.chkSelectAll.Text = "*Select All";
            this.chkSelectAll.UseVisualStyleBackColor = true;
            this.chkSelectAll.Click += new System.EventHandler(this.chkSelectAll_Click);
            // 
            // lblSel
            // 
            this.lblSel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSel.Location = new System.Drawing.Point(100, 310);
            this.lblSel.Name = "lblSel";
            this.lblSel.Size = new System.Drawing.Size(219, 23);
            this.lblSel.TabIndex = 7;
            this.lblSel.Text = "*Currently selected X items";
            this.lblSel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnAddManually
            // 
            this.btnAddManually.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAddManually.Location = new System.Drawing.Point(384, 78);
            this.btnAddManually.Name = "btnAddManually";
            this.btnAddManually.Size = new System.Drawing.Size(97, 23);
            this.btnAddManually.TabIndex = 8;
            this.btnAddManually.Text = "*Add Manually";
            this.btnAddManually.UseVisualStyleBackColor = true;
            this.btnAddManually.Click += new System.EventHandler(this.btnAddManually_Click);
            // 
            // lblWarning
            // 
            this.lblWarning.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblWarning.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblWarning.ForeColor = System.Drawing.Color.DarkRed;
            this.lblWarning.Location = new System.Drawing.Point(18, 291);
            this.lblWarning.Name = "lblWarning";
            this.lblWarning.Size = new System.Drawing.Size(463, 19);
            this.lblWarning.TabIndex = 12;
            this.lblWarning.Text = "*Warning: ";
            this.lblWarning.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblWarning.Visible = false;
            // 
            // colStatus
            // 
            this.colStatus.Text = "*Status";
            this.colStatus.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.colStatus.Width = 100;
            // 
            // SelectDeviceControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblWarning);
            this.Controls.Add(this.btnAddManually);
            this.Controls.Add(this.lblSel);
            this.Controls.Add(this.lstMain);
            this.Controls.Add(this.chkSelectAll);
            this.Name = "SelectDeviceControl";
            this.Load += new System.EventHandler(this.SelectDeviceControl_Load);
            this.Controls.SetChildIndex(this.chkSelectAll, 0);
            this.Controls.SetChildIndex(this.lstMain, 0);
            this.Controls.SetChildIndex(this.lblSel, 0);
            this.Controls.SetChildIndex(this.btnAddManually, 0);
            this.Controls.SetChildIndex(this.lblWarning, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion


        private System.Windows.Forms.ListView lstMain;
        private System.Windows.Forms.ColumnHeader colAddress;
        private System.Windows.Forms.ColumnHeader colFW;
        private System.Windows.Forms.CheckBox chkSelectAll;
        private System.Windows.Forms.Label lblSel;
        private System.Windows.Forms.ColumnHeader colHW;
        private System.Windows.Forms.ColumnHeader colCompatible;
        private System.Windows.Forms.Button btnAddManually;
        private System.Windows.Forms.Label lblWarning;
        private System.Windows.Forms.ColumnHeader colStatus;
    }
}
