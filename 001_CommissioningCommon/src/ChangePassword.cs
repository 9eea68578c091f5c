/*
 * Builds the two masked entries, binds Enter to OK and Escape to Cancel, then sets the captions.
 * btnOK_Click is the one place that fills password and sets DialogResult.OK, while Cancel relies
 * on the button's own DialogResult and leaves Password empty.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CommissioningCommon
{
    /// <summary>
    /// Asks for the password of an access level that has none yet: typed twice, OK closes with
    /// DialogResult.OK and Password (plain text; the caller encrypts it) only when both entries
    /// match; otherwise the window stays and says so. An empty password is a choice too.
    /// </summary>
    public class ChangePassword : Form
    {
        private Label lblPassword;
        private TextBox txtPassword;
        private Label lblConfirm;
        private TextBox txtConfirm;
        private Label lblMsg;
        private Button btnOK;
        private Button btnCancel;
        /// <summary>
        /// Starts empty, so Password reads "" after Cancel.
        /// </summary>
        private string password = "";

        public ChangePassword()
        {
            InitializeComponent();
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            // Runs after InitializeComponent, since it writes into the controls made there.
            InitLang();
        }

        private void InitializeComponent()
        {
            this.lblPassword = new System.Windows.Forms.Label();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.lblConfirm = new System.Windows.Forms.Label();
            this.txtConfirm = new System.Windows.Forms.TextBox();
            this.lblMsg = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblPassword
            // 
            this.lblPassword.Location = new System.Drawing.Point(12, 12);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new System.Drawing.Size(120, 20);
            this.lblPassword.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtPassword
            // 
            this.txtPassword.Location = new System.Drawing.Point(136, 12);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new System.Drawing.Size(150, 20);
            this.txtPassword.TabIndex = 0;
            // 
            // lblConfirm
            // 
            this.lblConfirm.Location = new System.Drawing.Point(12, 40);
            this.lblConfirm.Name = "lblConfirm";
            this.lblConfirm.Size = new System.Drawing.Size(120, 20);
            this.lblConfirm.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtConfirm
            // 
            this.txtConfirm.Location = new System.Drawing.Point(136, 40);
            this.txtConfirm.Name = "txtConfirm";
            this.txtConfirm.PasswordChar = '*';
            this.txtConfirm.Size = new System.Drawing.Size(150, 20);
            this.txtConfirm.TabIndex = 1;
            // 
            // lblMsg
            // 
            this.lblMsg.ForeColor = System.Drawing.Color.Red;
            this.lblMsg.Location = new System.Drawing.Point(12, 66);
            this.lblMsg.Name = "lblMsg";
            this.lblMsg.Size = new System.Drawing.Size(274, 20);
            this.lblMsg.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(130, 92);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 2;
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(211, 92);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // ChangePassword
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(298, 124);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.lblMsg);
            this.Controls.Add(this.txtConfirm);
            this.Controls.Add(this.lblConfirm);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.lblPassword);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "ChangePassword";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>The new password, plain text; valid after DialogResult.OK.</summary>
        public string Password
        {
            get { return password; }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Plain string equality: case and spaces count, and two empty entries match.
            if (txtPassword.Text == txtConfirm.Text)
            {
                password = txtPassword.Text;
                // Set before Close so the caller reads OK rather than the default result.
                DialogResult = DialogResult.OK;
                Close();
            }
            else
            {
                Util.LogIt(Util.LogLevel.Debug, "ChangePassword: the two entries differ");
                lblMsg.Text = T.Get("%COMMON.PASSWORDMISMATCH%", "The two passwords differ");
                // Only the confirmation is cleared; the first entry stays for a second try.
                txtConfirm.Text = "";
                txtConfirm.Focus();
            }
        }

        private void InitLang()
        {
            Text = T.Get("%COMMON.SETPASSWORD%", "Set password");
            lblPassword.Text = T.Get("%COMMON.NEWPASSWORD%", "New password");
            lblConfirm.Text = T.Get("%COMMON.CONFIRMPASSWORD%", "Confirm password");
            btnOK.Text = T.Get("%COMMON.OK%", "Ok");
            btnCancel.Text = T.Get("%COMMON.CANCEL%", "Cancel");
        }
    }
}
