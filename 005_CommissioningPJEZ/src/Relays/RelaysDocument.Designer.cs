namespace CommissioningPJEZ.Relays
{
    partial class RelaysDocument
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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.panLayout = new System.Windows.Forms.FlowLayoutPanel();
            this.chkEnable = new System.Windows.Forms.CheckBox();
            this.picBox = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.picBox)).BeginInit();
            this.SuspendLayout();
            // 
            // panLayout
            // 
            this.panLayout.AutoScroll = true;
            this.panLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panLayout.Enabled = false;
            this.panLayout.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.panLayout.Location = new System.Drawing.Point(0, 24);
            this.panLayout.Name = "panLayout";
            this.panLayout.Size = new System.Drawing.Size(666, 328);
            this.panLayout.TabIndex = 0;
            this.panLayout.WrapContents = false;
            this.panLayout.Resize += new System.EventHandler(this.panLayout_Resize);
            // 
            // chkEnable
            // 
            this.chkEnable.Appearance = System.Windows.Forms.Appearance.Button;
            this.chkEnable.BackColor = System.Drawing.Color.Transparent;
            this.chkEnable.Dock = System.Windows.Forms.DockStyle.Top;
            this.chkEnable.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkEnable.ForeColor = System.Drawing.Color.DarkRed;
            this.chkEnable.Location = new System.Drawing.Point(0, 0);
            this.chkEnable.Margin = new System.Windows.Forms.Padding(0);
            this.chkEnable.Name = "chkEnable";
            this.chkEnable.Size = new System.Drawing.Size(666, 24);
            this.chkEnable.TabIndex = 1;
            this.chkEnable.Text = "*Press here to enable modification";
            this.chkEnable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.chkEnable.UseVisualStyleBackColor = false;
            this.chkEnable.Click += new System.EventHandler(this.chkEnable_Click);
            // 
            // picBox
            // 
            this.picBox.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.picBox.Location = new System.Drawing.Point(0, 352);
            this.picBox.Name = "picBox";
            this.picBox.Size = new System.Drawing.Size(666, 50);
            this.picBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picBox.TabIndex = 0;
            this.picBox.TabStop = false;
            // 
            // RelaysDocument
            // 
            this.Controls.Add(this.panLayout);
            this.Controls.Add(this.chkEnable);
            this.Controls.Add(this.picBox);
            this.Name = "RelaysDocument";
            this.Size = new System.Drawing.Size(666, 402);
            ((System.ComponentModel.ISupportInitialize)(this.picBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.FlowLayoutPanel panLayout;
        private System.Windows.Forms.CheckBox chkEnable;
        private System.Windows.Forms.PictureBox picBox;
    }
}
