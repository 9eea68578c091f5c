/*
 * Modal login dialog that checks a chosen user name and typed password against a caller-supplied
 * table of user rights. The caller fills the user-name combo by setting RightsList, shows the
 * form, and reads AccessLevel once the result is OK. Pressing Enter in the password box runs the
 * check. On a match the form records that user's access level and closes with OK. On a mismatch it
 * shows a translated error and clears the password.
 */
using System.Collections.Generic;

namespace CommissioningCommon {
  using System;
  using System.Drawing;
  using System.Windows.Forms;


  /// <summary>
  /// Summary description for InputPassword.
  /// </summary>
  public class InputPassword :Form {
    private System.ComponentModel.IContainer components;
    private Label lblInputPassword;
    private TextBox txtPassword;
    private Label lblMsg;
    private ComboBox cbxUsername;

    private Dictionary<string, UserRight> rightsList;
    /// <summary>
    /// Stays 255 until a login succeeds, so callers should check for an OK result before relying on
    /// AccessLevel.
    /// </summary>
    private int accessLevel = 255;
    public InputPassword() {
      Util.LogIt(Util.LogLevel.RoutineDetails, "InputPassword Constructor");
      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();

      this.DialogResult = DialogResult.Abort;
    }

    protected override void Dispose(bool disposing) {
      if (disposing && components != null) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code
    private void InitializeComponent() {
      this.lblInputPassword = new System.Windows.Forms.Label();
      this.txtPassword = new System.Windows.Forms.TextBox();
      this.lblMsg = new System.Windows.Forms.Label();
      this.cbxUsername = new System.Windows.Forms.ComboBox();
      this.SuspendLayout();
      // 
      // lblInputPassword
      // 
      this.lblInputPassword.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblInputPassword.ForeColor = System.Drawing.Color.White;
      this.lblInputPassword.Location = new System.Drawing.Point(1, 9);
      this.lblInputPassword.Name = "lblInputPassword";
      this.lblInputPassword.Size = new System.Drawing.Size(345, 23);
      this.lblInputPassword.TabIndex = 0;
      this.lblInputPassword.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // txtPassword
      // 
      this.txtPassword.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.txtPassword.Location = new System.Drawing.Point(82, 96);
      this.txtPassword.Name = "txtPassword";
      this.txtPassword.PasswordChar = '*';
      this.txtPassword.Size = new System.Drawing.Size(169, 26);
      this.txtPassword.TabIndex = 1;
      this.txtPassword.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      this.txtPassword.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txtPassword_KeyUp);
      // 
      // lblMsg
      // 
      this.lblMsg.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblMsg.ForeColor = System.Drawing.Color.White;
      this.lblMsg.Location = new System.Drawing.Point(2, 136);
      this.lblMsg.Name = "lblMsg";
      this.lblMsg.Size = new System.Drawing.Size(344, 23);
      this.lblMsg.TabIndex = 2;
      this.lblMsg.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // cbxUsername
      // 
      this.cbxUsername.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
      this.cbxUsername.FormattingEnabled = true;
      this.cbxUsername.Location = new System.Drawing.Point(82, 62);
      this.cbxUsername.Name = "cbxUsername";
      this.cbxUsername.Size = new System.Drawing.Size(169, 28);
      this.cbxUsername.TabIndex = 3;
      // 
      // InputPassword
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.Color.OrangeRed;
      this.ClientSize = new System.Drawing.Size(348, 167);
      this.Controls.Add(this.cbxUsername);
      this.Controls.Add(this.lblMsg);
      this.Controls.Add(this.txtPassword);
      this.Controls.Add(this.lblInputPassword);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
      this.Name = "InputPassword";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Load += new System.EventHandler(this.InputPassword_Load);
      this.ResumeLayout(false);
      this.PerformLayout();
    }
    #endregion

    private void InputPassword_Load(object sender, System.EventArgs e) {
      InitLang();
    }


    private void txtPassword_KeyUp(object sender, KeyEventArgs e) {
      if (e.KeyCode == Keys.Return) {
        UserRight right;
        // The check passes only when a list was supplied, the combo text is an exact key, and the
        // decrypted stored password equals the typed text. A name not in the list fails the same
        // way as a wrong password.
        if (rightsList != null && rightsList.TryGetValue(cbxUsername.Text, out right) && Util.DESDecrypt(right.Password) == txtPassword.Text) {
          Util.LogIt(Util.LogLevel.RoutineDetails, "InputPassword.txtPassword_KeyUp Password OK!");
          accessLevel = right.AccessLevel;
          DialogResult = DialogResult.OK;
          this.Close();
        } else {
          Util.LogIt(Util.LogLevel.RoutineDetails, "InputPassword.txtPassword_KeyUp Password Invalid");
          lblMsg.Text = T.Get("%COMMON.INVALIDPASSWORD%", "Invalid Password");
          txtPassword.Text = "";
        }
      } else {
        // Any other key clears the error message, so it disappears as soon as the user starts
        // retyping.
        lblMsg.Text = "";
      }
    }

    public int AccessLevel => accessLevel;

    public Dictionary<string, UserRight> RightsList {
      // Write-only; each key in the dictionary is added as one entry in the user-name combo.
      set {
        rightsList = value;
        foreach (string key in rightsList.Keys) {
          cbxUsername.Items.Add(key);
        }
      }
    }

    private void InitLang() {
      lblInputPassword.Text = T.Get("%COMMON.INPUTUSERNAMEPASSWORD%", "Input User name and Password");
    }

  }
}
