namespace CommissioningEvdEvo
{
    partial class ModelSelection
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
            this.lblModel = new System.Windows.Forms.Label();
            this.cbxModel = new System.Windows.Forms.ComboBox();
            this.lblClass = new System.Windows.Forms.Label();
            this.cbxClass = new System.Windows.Forms.ComboBox();
            this.lblFamily = new System.Windows.Forms.Label();
            this.cbxFamily = new System.Windows.Forms.ComboBox();
            this.lblCode = new System.Windows.Forms.Label();
            this.cbxCode = new System.Windows.Forms.ComboBox();
            this.lblSearchByCode = new System.Windows.Forms.Label();
            this.lblSearchByFamily = new System.Windows.Forms.Label();
            this.cbxFirmware = new System.Windows.Forms.ComboBox();
            this.lblFirmware = new System.Windows.Forms.Label();
            this.lblSearchFile = new System.Windows.Forms.Label();
            this.lblFilename = new System.Windows.Forms.Label();
            this.txtFilename = new System.Windows.Forms.TextBox();
            this.btnFilename = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblModel
            // 
            this.lblModel.Location = new System.Drawing.Point(5, 97);
            this.lblModel.Name = "lblModel";
            this.lblModel.Size = new System.Drawing.Size(73, 21);
            this.lblModel.TabIndex = 11;
            this.lblModel.Text = "*Model";
            this.lblModel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxModel
            // 
            this.cbxModel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cbxModel.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.cbxModel.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cbxModel.FormattingEnabled = true;
            this.cbxModel.Location = new System.Drawing.Point(87, 97);
            this.cbxModel.Name = "cbxModel";
            this.cbxModel.Size = new System.Drawing.Size(162, 21);
            this.cbxModel.TabIndex = 10;
            this.cbxModel.SelectedIndexChanged += new System.EventHandler(this.cbxModel_SelectedIndexChanged);
            this.cbxModel.TextChanged += new System.EventHandler(this.cbxModel_TextChanged);
            // 
            // lblClass
            // 
            this.lblClass.Location = new System.Drawing.Point(5, 43);
            this.lblClass.Name = "lblClass";
            this.lblClass.Size = new System.Drawing.Size(76, 21);
            this.lblClass.TabIndex = 9;
            this.lblClass.Text = "*Class";
            this.lblClass.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxClass
            // 
            this.cbxClass.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cbxClass.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxClass.FormattingEnabled = true;
            this.cbxClass.Location = new System.Drawing.Point(87, 43);
            this.cbxClass.Name = "cbxClass";
            this.cbxClass.Size = new System.Drawing.Size(162, 21);
            this.cbxClass.TabIndex = 8;
            this.cbxClass.SelectedIndexChanged += new System.EventHandler(this.cbxClass_SelectedIndexChanged);
            // 
            // lblFamily
            // 
            this.lblFamily.Location = new System.Drawing.Point(5, 16);
            this.lblFamily.Name = "lblFamily";
            this.lblFamily.Size = new System.Drawing.Size(76, 21);
            this.lblFamily.TabIndex = 7;
            this.lblFamily.Text = "*Family";
            this.lblFamily.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxFamily
            // 
            this.cbxFamily.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cbxFamily.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxFamily.FormattingEnabled = true;
            this.cbxFamily.Location = new System.Drawing.Point(87, 16);
            this.cbxFamily.Name = "cbxFamily";
            this.cbxFamily.Size = new System.Drawing.Size(162, 21);
            this.cbxFamily.TabIndex = 6;
            this.cbxFamily.SelectedIndexChanged += new System.EventHandler(this.cbxFamily_SelectedIndexChanged);
            // 
            // lblCode
            // 
            this.lblCode.Location = new System.Drawing.Point(3, 137);
            this.lblCode.Name = "lblCode";
            this.lblCode.Size = new System.Drawing.Size(78, 21);
            this.lblCode.TabIndex = 30;
            this.lblCode.Text = "*Code";
            this.lblCode.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxCode
            // 
            this.cbxCode.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cbxCode.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.cbxCode.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cbxCode.Location = new System.Drawing.Point(87, 137);
            this.cbxCode.Name = "cbxCode";
            this.cbxCode.Size = new System.Drawing.Size(162, 21);
            this.cbxCode.TabIndex = 29;
            this.cbxCode.SelectedIndexChanged += new System.EventHandler(this.cbxCode_SelectedIndexChanged);
            this.cbxCode.TextChanged += new System.EventHandler(this.cbxCode_TextChanged);
            // 
            // lblSearchByCode
            // 
            this.lblSearchByCode.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSearchByCode.ForeColor = System.Drawing.Color.DarkBlue;
            this.lblSearchByCode.Location = new System.Drawing.Point(0, 121);
            this.lblSearchByCode.Name = "lblSearchByCode";
            this.lblSearchByCode.Size = new System.Drawing.Size(249, 13);
            this.lblSearchByCode.TabIndex = 28;
            this.lblSearchByCode.Text = "*Search by Code";
            this.lblSearchByCode.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblSearchByFamily
            // 
            this.lblSearchByFamily.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSearchByFamily.ForeColor = System.Drawing.Color.DarkBlue;
            this.lblSearchByFamily.Location = new System.Drawing.Point(0, 0);
            this.lblSearchByFamily.Name = "lblSearchByFamily";
            this.lblSearchByFamily.Size = new System.Drawing.Size(249, 13);
            this.lblSearchByFamily.TabIndex = 27;
            this.lblSearchByFamily.Text = "*Search by Family";
            this.lblSearchByFamily.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // cbxFirmware
            // 
            this.cbxFirmware.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cbxFirmware.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.cbxFirmware.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cbxFirmware.FormattingEnabled = true;
            this.cbxFirmware.Location = new System.Drawing.Point(87, 70);
            this.cbxFirmware.Name = "cbxFirmware";
            this.cbxFirmware.Size = new System.Drawing.Size(162, 21);
            this.cbxFirmware.TabIndex = 31;
            this.cbxFirmware.SelectedIndexChanged += new System.EventHandler(this.cbxFirmware_SelectedIndexChanged);
            // 
            // lblFirmware
            // 
            this.lblFirmware.Location = new System.Drawing.Point(5, 69);
            this.lblFirmware.Name = "lblFirmware";
            this.lblFirmware.Size = new System.Drawing.Size(73, 21);
            this.lblFirmware.TabIndex = 32;
            this.lblFirmware.Text = "*Firmware";
            this.lblFirmware.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblSearchFile
            // 
            this.lblSearchFile.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSearchFile.ForeColor = System.Drawing.Color.DarkBlue;
            this.lblSearchFile.Location = new System.Drawing.Point(0, 161);
            this.lblSearchFile.Name = "lblSearchFile";
            this.lblSearchFile.Size = new System.Drawing.Size(249, 13);
            this.lblSearchFile.TabIndex = 33;
            this.lblSearchFile.Text = "*Search file";
            this.lblSearchFile.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblFilename
            // 
            this.lblFilename.Location = new System.Drawing.Point(3, 174);
            this.lblFilename.Name = "lblFilename";
            this.lblFilename.Size = new System.Drawing.Size(78, 21);
            this.lblFilename.TabIndex = 34;
            this.lblFilename.Text = "*File name";
            this.lblFilename.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtFilename
            // 
            this.txtFilename.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtFilename.Location = new System.Drawing.Point(87, 178);
            this.txtFilename.Name = "txtFilename";
            this.txtFilename.ReadOnly = true;
            this.txtFilename.Size = new System.Drawing.Size(162, 20);
            this.txtFilename.TabIndex = 35;
            this.txtFilename.MouseHover += new System.EventHandler(this.txtFilename_MouseHover);
            // 
            // btnFilename
            // 
            this.btnFilename.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnFilename.Location = new System.Drawing.Point(255, 176);
            this.btnFilename.Name = "btnFilename";
            this.btnFilename.Size = new System.Drawing.Size(26, 23);
            this.btnFilename.TabIndex = 36;
            this.btnFilename.Text = "...";
            this.btnFilename.UseVisualStyleBackColor = true;
            this.btnFilename.Click += new System.EventHandler(this.btnFilename_Click);
            // 
            // ModelSelection
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnFilename);
            this.Controls.Add(this.txtFilename);
            this.Controls.Add(this.lblFilename);
            this.Controls.Add(this.lblSearchFile);
            this.Controls.Add(this.lblFirmware);
            this.Controls.Add(this.cbxFirmware);
            this.Controls.Add(this.lblCode);
            this.Controls.Add(this.cbxCode);
            this.Controls.Add(this.lblSearchByCode);
            this.Controls.Add(this.lblSearchByFamily);
            this.Controls.Add(this.lblModel);
            this.Controls.Add(this.cbxModel);
            this.Controls.Add(this.lblClass);
            this.Controls.Add(this.cbxClass);
            this.Controls.Add(this.lblFamily);
            this.Controls.Add(this.cbxFamily);
            this.Name = "ModelSelection";
            this.Size = new System.Drawing.Size(321, 203);
            this.Load += new System.EventHandler(this.ModelSelection_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label lblModel;
        private System.Windows.Forms.ComboBox cbxModel;
        private System.Windows.Forms.Label lblClass;
        private System.Windows.Forms.ComboBox cbxClass;
        private System.Windows.Forms.Label lblFamily;
        private System.Windows.Forms.ComboBox cbxFamily;
        private System.Windows.Forms.Label lblCode;
        private System.Windows.Forms.ComboBox cbxCode;
        private System.Windows.Forms.Label lblSearchByCode;
        private System.Windows.Forms.Label lblSearchByFamily;
        private System.Windows.Forms.ComboBox cbxFirmware;
        private System.Windows.Forms.Label lblFirmware;
        private System.Windows.Forms.Label lblSearchFile;
        private System.Windows.Forms.Label lblFilename;
        private System.Windows.Forms.TextBox txtFilename;
        private System.Windows.Forms.Button btnFilename;
    }
}
