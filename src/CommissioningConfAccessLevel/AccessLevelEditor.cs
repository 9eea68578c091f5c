/*
 * A fixed dialog whose OK and Cancel buttons set DialogResult, so ShowDialog returns without click
 * handlers. The caller reads LevelName, Password and Level afterwards; the dialog neither trims
 * nor checks them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CommissioningConfAccessLevel
{
    /// <summary>
    /// Asks the name, the password (in clear; the page encrypts it) and the level of a new access
    /// level. The level can't have more rights (a lower number) than the given minimum.
    /// </summary>
    public class AccessLevelEditor : Form
    {
        private Label lblName;
        private TextBox txtName;
        private Label lblPassword;
        private TextBox txtPassword;
        private Label lblLevel;
        private NumericUpDown nudLevel;
        private Button btnOk;
        private Button btnCancel;

        public AccessLevelEditor(int minLevel)
        {
            InitializeComponent();
            // Minimum is set first and Value last, so Value always lies in the new range. Example:
            // minLevel 2 allows 2 to 255, and minLevel 300 allows only 300, because Maximum is
            // raised to the minimum.
            nudLevel.Minimum = minLevel;
            nudLevel.Maximum = Math.Max(minLevel, 255);
            nudLevel.Value = minLevel;
            this.Text = T.Get("%ACCESSLEVEL.ADD%", "New level");
            lblName.Text = T.Get("%ACCESSLEVEL.NAME%", "Name");
            lblPassword.Text = T.Get("%ACCESSLEVEL.PASSWORD%", "Password");
            lblLevel.Text = T.Get("%ACCESSLEVEL.LEVEL%", "Level");
            btnOk.Text = T.Get("%ACCESSLEVEL.OK%", "OK");
            btnCancel.Text = T.Get("%ACCESSLEVEL.CANCEL%", "Cancel");
        }

        public string LevelName
        {
            get { return txtName.Text; }
        }

        public string Password
        {
            get { return txtPassword.Text; }
        }

        public int Level
        {
            get { return (int)nudLevel.Value; }
        }

        private void InitializeComponent()
        {
            this.lblName = new Label();
            this.txtName = new TextBox();
            this.lblPassword = new Label();
            this.txtPassword = new TextBox();
            this.lblLevel = new Label();
            this.nudLevel = new NumericUpDown();
            this.btnOk = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            this.lblName.Location = new Point(12, 15);
            this.lblName.Size = new Size(80, 20);
            this.txtName.Location = new Point(100, 12);
            this.txtName.Size = new Size(170, 20);
            this.lblPassword.Location = new Point(12, 45);
            this.lblPassword.Size = new Size(80, 20);
            this.txtPassword.Location = new Point(100, 42);
            this.txtPassword.Size = new Size(170, 20);
            this.txtPassword.PasswordChar = '*';
            this.lblLevel.Location = new Point(12, 75);
            this.lblLevel.Size = new Size(80, 20);
            this.nudLevel.Location = new Point(100, 72);
            this.nudLevel.Size = new Size(70, 20);
            this.btnOk.Location = new Point(114, 108);
            this.btnOk.Size = new Size(75, 25);
            this.btnOk.DialogResult = DialogResult.OK;
            this.btnCancel.Location = new Point(195, 108);
            this.btnCancel.Size = new Size(75, 25);
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.AcceptButton = this.btnOk;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(284, 145);
            this.Controls.AddRange(new Control[] { lblName, txtName, lblPassword, txtPassword, lblLevel, nudLevel, btnOk, btnCancel });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Name = "AccessLevelEditor";
            this.ResumeLayout(false);
        }
    }
}
