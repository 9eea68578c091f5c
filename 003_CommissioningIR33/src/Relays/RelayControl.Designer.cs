namespace CommissioningIR33.Relays
{
    partial class RelayControl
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
            this.lblName = new System.Windows.Forms.Label();
            this.panRelay = new System.Windows.Forms.Panel();
            this.lblDescription = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblName
            // 
            this.lblName.BackColor = System.Drawing.Color.MediumBlue;
            this.lblName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblName.Dock = System.Windows.Forms.DockStyle.Left;
            this.lblName.ForeColor = System.Drawing.Color.White;
            this.lblName.Location = new System.Drawing.Point(0, 13);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(225, 33);
            this.lblName.TabIndex = 0;
            this.lblName.Text = "*";
            this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // panRelay
            // 
            this.panRelay.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panRelay.Location = new System.Drawing.Point(225, 13);
            this.panRelay.Name = "panRelay";
            this.panRelay.Size = new System.Drawing.Size(519, 33);
            this.panRelay.TabIndex = 3;
            // 
            // lblDescription
            // 
            this.lblDescription.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblDescription.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDescription.Location = new System.Drawing.Point(0, 0);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(744, 13);
            this.lblDescription.TabIndex = 5;
            // 
            // RelayControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panRelay);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.lblDescription);
            this.Margin = new System.Windows.Forms.Padding(5);
            this.Name = "RelayControl";
            this.Size = new System.Drawing.Size(744, 46);
            this.Load += new System.EventHandler(this.RelayControl_Load);
            this.Resize += new System.EventHandler(this.RelayControl_Resize);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.Panel panRelay;
        private System.Windows.Forms.Label lblDescription;

    }
}
