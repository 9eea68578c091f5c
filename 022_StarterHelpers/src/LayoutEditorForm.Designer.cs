namespace Starter.Helpers
{
    partial class LayoutEditorForm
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LayoutEditorForm));
            this.listBoxLayouts = new System.Windows.Forms.ListBox();
            this.openSaveButton = new System.Windows.Forms.Button();
            this.textBoxEditLayout = new System.Windows.Forms.TextBox();
            this.tickTimer = new System.Windows.Forms.Timer(this.components);
            this.cancelButton = new System.Windows.Forms.Button();
            this.fileNamelbl = new System.Windows.Forms.Label();
            this.openButton = new System.Windows.Forms.Button();
            this.listlbl = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // listBoxLayouts
            // 
            this.listBoxLayouts.FormattingEnabled = true;
            this.listBoxLayouts.Location = new System.Drawing.Point(12, 25);
            this.listBoxLayouts.Name = "listBoxLayouts";
            this.listBoxLayouts.Size = new System.Drawing.Size(370, 134);
            this.listBoxLayouts.TabIndex = 1;
            this.listBoxLayouts.SelectedIndexChanged += new System.EventHandler(this.listBoxLayouts_SelectedIndexChanged);
            this.listBoxLayouts.DoubleClick += new System.EventHandler(this.listBoxLayouts_DoubleClick);
            // 
            // openSaveButton
            // 
            this.openSaveButton.Location = new System.Drawing.Point(226, 197);
            this.openSaveButton.Name = "openSaveButton";
            this.openSaveButton.Size = new System.Drawing.Size(75, 23);
            this.openSaveButton.TabIndex = 5;
            this.openSaveButton.Text = "OpenSave";
            this.openSaveButton.UseVisualStyleBackColor = true;
            this.openSaveButton.Click += new System.EventHandler(this.openSaveButton_Click);
            // 
            // textBoxEditLayout
            // 
            this.textBoxEditLayout.Location = new System.Drawing.Point(75, 165);
            this.textBoxEditLayout.Name = "textBoxEditLayout";
            this.textBoxEditLayout.Size = new System.Drawing.Size(307, 20);
            this.textBoxEditLayout.TabIndex = 4;
            // 
            // tickTimer
            // 
            this.tickTimer.Enabled = true;
            this.tickTimer.Tick += new System.EventHandler(this.tickTimer_Tick);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(307, 197);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 6;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // fileNamelbl
            // 
            this.fileNamelbl.AutoSize = true;
            this.fileNamelbl.Location = new System.Drawing.Point(12, 168);
            this.fileNamelbl.Name = "fileNamelbl";
            this.fileNamelbl.Size = new System.Drawing.Size(57, 13);
            this.fileNamelbl.TabIndex = 10;
            this.fileNamelbl.Text = "File Name:";
            // 
            // openButton
            // 
            this.openButton.Location = new System.Drawing.Point(12, 197);
            this.openButton.Name = "openButton";
            this.openButton.Size = new System.Drawing.Size(131, 23);
            this.openButton.TabIndex = 11;
            this.openButton.Text = "Open containing folder";
            this.openButton.UseVisualStyleBackColor = true;
            this.openButton.Click += new System.EventHandler(this.openButton_Click);
            // 
            // listlbl
            // 
            this.listlbl.AutoSize = true;
            this.listlbl.Location = new System.Drawing.Point(12, 9);
            this.listlbl.Name = "listlbl";
            this.listlbl.Size = new System.Drawing.Size(61, 13);
            this.listlbl.TabIndex = 12;
            this.listlbl.Text = "Layout List:";
            // 
            // LayoutEditorForm
            // 
            this.AcceptButton = this.openSaveButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(390, 228);
            this.Controls.Add(this.listlbl);
            this.Controls.Add(this.openButton);
            this.Controls.Add(this.fileNamelbl);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.openSaveButton);
            this.Controls.Add(this.textBoxEditLayout);
            this.Controls.Add(this.listBoxLayouts);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LayoutEditorForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Layouts";
            this.Load += new System.EventHandler(this.LayoutEditorForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ListBox listBoxLayouts;
        private System.Windows.Forms.Button openSaveButton;
        private System.Windows.Forms.TextBox textBoxEditLayout;
        private System.Windows.Forms.Timer tickTimer;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Label fileNamelbl;
        private System.Windows.Forms.Button openButton;
        private System.Windows.Forms.Label listlbl;
    }
}
