namespace CommissioningEvdEvo
{
    partial class VarSinopticSinopticControl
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
            this.radSinoptic = new System.Windows.Forms.RadioButton();
            this.radGraphics = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            // 
            // radSinoptic
            // 
            this.radSinoptic.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.radSinoptic.Appearance = System.Windows.Forms.Appearance.Button;
            this.radSinoptic.Checked = true;
            this.radSinoptic.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radSinoptic.ForeColor = System.Drawing.Color.MediumBlue;
            this.radSinoptic.Location = new System.Drawing.Point(502, 4);
            this.radSinoptic.Name = "radSinoptic";
            this.radSinoptic.Size = new System.Drawing.Size(68, 32);
            this.radSinoptic.TabIndex = 45;
            this.radSinoptic.TabStop = true;
            this.radSinoptic.Text = "*Sinoptic";
            this.radSinoptic.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.radSinoptic.UseVisualStyleBackColor = true;
            this.radSinoptic.CheckedChanged += new System.EventHandler(this.radSinoptic_CheckedChanged);
            // 
            // radGraphics
            // 
            this.radGraphics.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.radGraphics.Appearance = System.Windows.Forms.Appearance.Button;
            this.radGraphics.Location = new System.Drawing.Point(576, 4);
            this.radGraphics.Name = "radGraphics";
            this.radGraphics.Size = new System.Drawing.Size(70, 32);
            this.radGraphics.TabIndex = 44;
            this.radGraphics.Text = "*Graphics";
            this.radGraphics.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.radGraphics.UseVisualStyleBackColor = true;
            this.radGraphics.CheckedChanged += new System.EventHandler(this.radGraphics_CheckedChanged);
            // 
            // VarSinopticSinopticControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.radSinoptic);
            this.Controls.Add(this.radGraphics);
            this.Name = "VarSinopticSinopticControl";
            this.Size = new System.Drawing.Size(842, 46);
            this.Load += new System.EventHandler(this.VarSinopticSinopticControl_Load);
            this.Controls.SetChildIndex(this.radGraphics, 0);
            this.Controls.SetChildIndex(this.radSinoptic, 0);
            this.ResumeLayout(false);

		}

		#endregion

        private System.Windows.Forms.RadioButton radSinoptic;
        private System.Windows.Forms.RadioButton radGraphics;

    }
}
