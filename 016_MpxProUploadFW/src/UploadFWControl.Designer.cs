namespace MpxProUploadFW
{
    partial class UploadFWControl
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
            this.SuspendLayout();
            // 
            // UploadFWControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.MinimumSize = new System.Drawing.Size(300, 300);
            this.Name = "UploadFWControl";
            this.Size = new System.Drawing.Size(711, 553);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
