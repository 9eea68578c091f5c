/*
 * A fixed-size modal dialog where the user picks between opening a project and starting a new one.
 * The host sets Title, the button texts and images and FileDialogObj before showing it, then reads
 * OpenProject and Filename once it closes. Both buttons close it with DialogResult.OK, so the
 * caller tells the two choices apart by OpenProject, not by the result.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CommissioningCommon
{
    /// <summary>
    /// The first question of a plug-in's home page: open an existing project or start a new one.
    /// Open shows FileDialogObj; when a file is chosen there the window closes with OpenProject
    /// set and Filename the chosen file (a cancelled file dialog leaves the choice open). New, or
    /// closing the window, leaves OpenProject false.
    /// </summary>
    public class WelcomeScreen : Form
    {
        private Label lblTitle;
        private Button btnOpen;
        private Button btnNew;
        private FileDialog fileDialogObj;
        private bool openProject;
        private string filename = "";

        public WelcomeScreen()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lblTitle = new System.Windows.Forms.Label();
            this.btnOpen = new System.Windows.Forms.Button();
            this.btnNew = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.lblTitle.Location = new System.Drawing.Point(12, 9);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(376, 30);
            this.lblTitle.TabIndex = 0;
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnOpen
            // 
            this.btnOpen.Location = new System.Drawing.Point(24, 50);
            this.btnOpen.Name = "btnOpen";
            this.btnOpen.Size = new System.Drawing.Size(160, 110);
            this.btnOpen.TabIndex = 1;
            this.btnOpen.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.btnOpen.UseVisualStyleBackColor = true;
            this.btnOpen.Click += new System.EventHandler(this.btnOpen_Click);
            // 
            // btnNew
            // 
            this.btnNew.Location = new System.Drawing.Point(216, 50);
            this.btnNew.Name = "btnNew";
            this.btnNew.Size = new System.Drawing.Size(160, 110);
            this.btnNew.TabIndex = 2;
            this.btnNew.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.btnNew.UseVisualStyleBackColor = true;
            this.btnNew.Click += new System.EventHandler(this.btnNew_Click);
            // 
            // WelcomeScreen
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(400, 176);
            this.Controls.Add(this.btnNew);
            this.Controls.Add(this.btnOpen);
            this.Controls.Add(this.lblTitle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WelcomeScreen";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }

        public string Title
        {
            get { return lblTitle.Text; }
            // The same text serves as the heading label and the window caption.
            set { lblTitle.Text = value; Text = value; }
        }

        public string OpenText
        {
            get { return btnOpen.Text; }
            set { btnOpen.Text = value; }
        }

        public string NewText
        {
            get { return btnNew.Text; }
            set { btnNew.Text = value; }
        }

        public Image OpenImage
        {
            get { return btnOpen.Image; }
            set { btnOpen.Image = value; }
        }

        public Image NewImage
        {
            get { return btnNew.Image; }
            set { btnNew.Image = value; }
        }

        /// <summary>The dialog that Open shows to choose the project file.</summary>
        public FileDialog FileDialogObj
        {
            get { return fileDialogObj; }
            set { fileDialogObj = value; }
        }

        /// <summary>True when the user chose to open the project in Filename.</summary>
        public bool OpenProject
        {
            // Only the two click handlers change this, each just before the window closes.
            get { return openProject; }
        }

        public string Filename
        {
            get { return filename; }
        }

        private void btnOpen_Click(object sender, EventArgs e)
        {
            // FileDialogObj is used here without a check, so it has to be assigned before Open can
            // be clicked; any result other than OK leaves the window open and its state unchanged.
            if (fileDialogObj.ShowDialog(this) == DialogResult.OK)
            {
                filename = fileDialogObj.FileName;
                openProject = true;
                Util.LogIt(Util.LogLevel.Debug, "WelcomeScreen: open {0}", filename);
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        private void btnNew_Click(object sender, EventArgs e)
        {
            // Filename is not cleared here (it starts as ""), so callers read it only when
            // OpenProject is true.
            openProject = false;
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
