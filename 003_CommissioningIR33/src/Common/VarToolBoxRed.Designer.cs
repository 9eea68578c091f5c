namespace CommissioningIR33.Common
{
    partial class VarToolBoxRed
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
            this.lblBank = new System.Windows.Forms.Label();
            this.lblContaining = new System.Windows.Forms.Label();
            this.txtContaining = new System.Windows.Forms.TextBox();
            this.btnWriteVar = new System.Windows.Forms.Button();
            this.btnReadVar = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblBank
            // 
            this.lblBank.BackColor = System.Drawing.Color.DarkBlue;
            this.lblBank.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblBank.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblBank.ForeColor = System.Drawing.Color.White;
            this.lblBank.Location = new System.Drawing.Point(3, 3);
            this.lblBank.Name = "lblBank";
            this.lblBank.Size = new System.Drawing.Size(141, 20);
            this.lblBank.TabIndex = 0;
            this.lblBank.Text = "*Bank 0";
            this.lblBank.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblContaining
            // 
            this.lblContaining.ImageKey = "StartWith";
            this.lblContaining.Location = new System.Drawing.Point(423, 3);
            this.lblContaining.Name = "lblContaining";
            this.lblContaining.Size = new System.Drawing.Size(79, 20);
            this.lblContaining.TabIndex = 40;
            this.lblContaining.Text = "*Containing:";
            this.lblContaining.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtContaining
            // 
            this.txtContaining.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtContaining.Location = new System.Drawing.Point(508, 5);
            this.txtContaining.Name = "txtContaining";
            this.txtContaining.Size = new System.Drawing.Size(127, 20);
            this.txtContaining.TabIndex = 37;
            this.txtContaining.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtContaining.TextChanged += new System.EventHandler(this.txtContaining_TextChanged);
            // 
            // btnWriteVar
            // 
            this.btnWriteVar.Location = new System.Drawing.Point(274, 4);
            this.btnWriteVar.Name = "btnWriteVar";
            this.btnWriteVar.Size = new System.Drawing.Size(118, 20);
            this.btnWriteVar.TabIndex = 45;
            this.btnWriteVar.Text = "*Write All";
            this.btnWriteVar.UseVisualStyleBackColor = true;
            this.btnWriteVar.Click += new System.EventHandler(this.btnWriteVar_Click);
            // 
            // btnReadVar
            // 
            this.btnReadVar.Location = new System.Drawing.Point(150, 4);
            this.btnReadVar.Name = "btnReadVar";
            this.btnReadVar.Size = new System.Drawing.Size(118, 20);
            this.btnReadVar.TabIndex = 44;
            this.btnReadVar.Text = "*Read All";
            this.btnReadVar.UseVisualStyleBackColor = true;
            this.btnReadVar.Click += new System.EventHandler(this.btnReadVar_Click);
            // 
            // VarToolBoxRed
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnWriteVar);
            this.Controls.Add(this.btnReadVar);
            this.Controls.Add(this.lblContaining);
            this.Controls.Add(this.txtContaining);
            this.Controls.Add(this.lblBank);
            this.Name = "VarToolBoxRed";
            this.Size = new System.Drawing.Size(638, 27);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label lblBank;
        private System.Windows.Forms.Label lblContaining;
        private System.Windows.Forms.TextBox txtContaining;
        private System.Windows.Forms.Button btnReadVar;
        private System.Windows.Forms.Button btnWriteVar;
    }
}
