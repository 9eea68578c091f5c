namespace CommissioningPJEZ.HomePage
{
    partial class SearchModel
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
            this.cbxFamily = new System.Windows.Forms.ComboBox();
            this.lblFamily = new System.Windows.Forms.Label();
            this.lblClass = new System.Windows.Forms.Label();
            this.cbxClass = new System.Windows.Forms.ComboBox();
            this.lblModel = new System.Windows.Forms.Label();
            this.cbxModel = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // cbxFamily
            // 
            this.cbxFamily.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxFamily.FormattingEnabled = true;
            this.cbxFamily.Location = new System.Drawing.Point(86, 3);
            this.cbxFamily.Name = "cbxFamily";
            this.cbxFamily.Size = new System.Drawing.Size(162, 21);
            this.cbxFamily.TabIndex = 0;
            this.cbxFamily.SelectedIndexChanged += new System.EventHandler(this.cbxFamily_SelectedIndexChanged);
            // 
            // lblFamily
            // 
            this.lblFamily.Location = new System.Drawing.Point(4, 3);
            this.lblFamily.Name = "lblFamily";
            this.lblFamily.Size = new System.Drawing.Size(76, 21);
            this.lblFamily.TabIndex = 1;
            this.lblFamily.Text = "*Family";
            this.lblFamily.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblClass
            // 
            this.lblClass.Location = new System.Drawing.Point(4, 30);
            this.lblClass.Name = "lblClass";
            this.lblClass.Size = new System.Drawing.Size(76, 21);
            this.lblClass.TabIndex = 3;
            this.lblClass.Text = "*Class";
            this.lblClass.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxClass
            // 
            this.cbxClass.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxClass.FormattingEnabled = true;
            this.cbxClass.Location = new System.Drawing.Point(86, 30);
            this.cbxClass.Name = "cbxClass";
            this.cbxClass.Size = new System.Drawing.Size(162, 21);
            this.cbxClass.TabIndex = 2;
            this.cbxClass.SelectedIndexChanged += new System.EventHandler(this.cbxClass_SelectedIndexChanged);
            // 
            // lblModel
            // 
            this.lblModel.Location = new System.Drawing.Point(4, 57);
            this.lblModel.Name = "lblModel";
            this.lblModel.Size = new System.Drawing.Size(73, 21);
            this.lblModel.TabIndex = 5;
            this.lblModel.Text = "*Model";
            this.lblModel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxModel
            // 
            this.cbxModel.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.cbxModel.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cbxModel.FormattingEnabled = true;
            this.cbxModel.Location = new System.Drawing.Point(86, 57);
            this.cbxModel.Name = "cbxModel";
            this.cbxModel.Size = new System.Drawing.Size(162, 21);
            this.cbxModel.TabIndex = 4;
            this.cbxModel.SelectedIndexChanged += new System.EventHandler(this.cbxModel_SelectedIndexChanged);
            // 
            // SearchModel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblModel);
            this.Controls.Add(this.cbxModel);
            this.Controls.Add(this.lblClass);
            this.Controls.Add(this.cbxClass);
            this.Controls.Add(this.lblFamily);
            this.Controls.Add(this.cbxFamily);
            this.Name = "SearchModel";
            this.Size = new System.Drawing.Size(253, 82);
            this.Load += new System.EventHandler(this.SearchModel_Load);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.ComboBox cbxFamily;
        private System.Windows.Forms.Label lblFamily;
        private System.Windows.Forms.Label lblClass;
        private System.Windows.Forms.ComboBox cbxClass;
        private System.Windows.Forms.Label lblModel;
        private System.Windows.Forms.ComboBox cbxModel;
    }
}
