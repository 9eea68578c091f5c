namespace CommissioningPJEZ.Upload
{
    partial class UploadDocument
    {
        private System.ComponentModel.IContainer components;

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
            this.components = new System.ComponentModel.Container();
            this.cbxTxtPath = new System.Windows.Forms.ComboBox();
            this.lblSelect = new System.Windows.Forms.Label();
            this.btnTxtPath = new System.Windows.Forms.Button();
            this.btnUpload = new System.Windows.Forms.Button();
            this.lblInfo = new System.Windows.Forms.Label();
            this.pbJobProgress = new System.Windows.Forms.ProgressBar();
            this.lblAdvice = new System.Windows.Forms.Label();
            this.err = new System.Windows.Forms.ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.err)).BeginInit();
            this.SuspendLayout();
            // 
            // cbxTxtPath
            // 
            this.cbxTxtPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbxTxtPath.FormattingEnabled = true;
            this.cbxTxtPath.Location = new System.Drawing.Point(78, 72);
            this.cbxTxtPath.Name = "cbxTxtPath";
            this.cbxTxtPath.Size = new System.Drawing.Size(543, 21);
            this.cbxTxtPath.TabIndex = 0;
            this.cbxTxtPath.TextChanged += new System.EventHandler(this.cbxTxtPath_TextChanged);
            // 
            // lblSelect
            // 
            this.lblSelect.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSelect.Location = new System.Drawing.Point(78, 51);
            this.lblSelect.Name = "lblSelect";
            this.lblSelect.Size = new System.Drawing.Size(582, 18);
            this.lblSelect.TabIndex = 1;
            this.lblSelect.Text = "*Select configuration file to be uploaded";
            // 
            // btnTxtPath
            // 
            this.btnTxtPath.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnTxtPath.Location = new System.Drawing.Point(635, 71);
            this.btnTxtPath.Name = "btnTxtPath";
            this.btnTxtPath.Size = new System.Drawing.Size(25, 21);
            this.btnTxtPath.TabIndex = 2;
            this.btnTxtPath.Text = "...";
            this.btnTxtPath.UseVisualStyleBackColor = true;
            this.btnTxtPath.Click += new System.EventHandler(this.btnTxtPath_Click);
            // 
            // btnUpload
            // 
            this.btnUpload.Location = new System.Drawing.Point(325, 160);
            this.btnUpload.Name = "btnUpload";
            this.btnUpload.Size = new System.Drawing.Size(100, 21);
            this.btnUpload.TabIndex = 3;
            this.btnUpload.Text = "*Upload";
            this.btnUpload.UseVisualStyleBackColor = true;
            this.btnUpload.Click += new System.EventHandler(this.btnUpload_Click);
            // 
            // lblInfo
            // 
            this.lblInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblInfo.Location = new System.Drawing.Point(78, 96);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(582, 51);
            this.lblInfo.TabIndex = 4;
            this.lblInfo.Text = "*Info :";
            // 
            // pbJobProgress
            // 
            this.pbJobProgress.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pbJobProgress.Location = new System.Drawing.Point(78, 196);
            this.pbJobProgress.Name = "pbJobProgress";
            this.pbJobProgress.Size = new System.Drawing.Size(582, 13);
            this.pbJobProgress.TabIndex = 5;
            // 
            // lblAdvice
            // 
            this.lblAdvice.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblAdvice.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblAdvice.Font = new System.Drawing.Font("Tahoma", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAdvice.ForeColor = System.Drawing.Color.DarkBlue;
            this.lblAdvice.Location = new System.Drawing.Point(78, 241);
            this.lblAdvice.Name = "lblAdvice";
            this.lblAdvice.Size = new System.Drawing.Size(582, 228);
            this.lblAdvice.TabIndex = 6;
            this.lblAdvice.Text = "*Select file to upload";
            this.lblAdvice.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // UploadDocument
            // 
            this.Controls.Add(this.lblAdvice);
            this.Controls.Add(this.pbJobProgress);
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.btnUpload);
            this.Controls.Add(this.btnTxtPath);
            this.Controls.Add(this.lblSelect);
            this.Controls.Add(this.cbxTxtPath);
            this.AutoSize = false;
            this.AutoScroll = true;
            this.AutoScrollMinSize = new System.Drawing.Size(600, 600);
            this.Name = "UploadDocument";
            this.Size = new System.Drawing.Size(738, 482);
            this.Resize += new System.EventHandler(this.UploadDocument_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.err)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ComboBox cbxTxtPath;
        private System.Windows.Forms.Label lblSelect;
        private System.Windows.Forms.Button btnTxtPath;
        private System.Windows.Forms.Button btnUpload;
        private System.Windows.Forms.Label lblInfo;
        private System.Windows.Forms.ProgressBar pbJobProgress;
        private System.Windows.Forms.Label lblAdvice;
        private System.Windows.Forms.ErrorProvider err;
    }
}
