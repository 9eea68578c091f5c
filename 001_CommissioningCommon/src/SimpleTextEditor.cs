/*
 * Small dialog that asks for one line of text and closes with OK or Cancel. Before showing it, the
 * caller sets Question for the label, Value for the starting text, Password to mask the input, and
 * EmptyIsInvalid to refuse an empty answer. After it closes, the caller reads Value. When
 * EmptyIsInvalid is set, the OK button is disabled while the box is empty and Enter is ignored.
 * Escape always cancels.
 */
namespace CommissioningCommon {
  using System.Windows.Forms;

  /// <summary>
  /// Summary description for SimpleTextEditor.
  /// </summary>
  public class SimpleTextEditor :Form {
    private System.ComponentModel.IContainer components;
    private TextBox txtName;
    private System.Windows.Forms.Label lblName;
    private System.Windows.Forms.Button btnOk;
    private System.Windows.Forms.Button btnCancel;
    private bool emptyIsInvalid;

    protected override void Dispose(bool disposing) {
      if (disposing && components != null) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code
    private void InitializeComponent() {
      this.txtName = new System.Windows.Forms.TextBox();
      this.lblName = new System.Windows.Forms.Label();
      this.btnOk = new System.Windows.Forms.Button();
      this.btnCancel = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // txtName
      // 
      this.txtName.Location = new System.Drawing.Point(15, 32);
      this.txtName.Name = "txtName";
      this.txtName.Size = new System.Drawing.Size(138, 20);
      this.txtName.TabIndex = 5;
      this.txtName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtName_KeyDown);
      this.txtName.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txtName_KeyUp);
      // 
      // lblName
      // 
      this.lblName.Location = new System.Drawing.Point(15, 0);
      this.lblName.Name = "lblName";
      this.lblName.Size = new System.Drawing.Size(138, 29);
      this.lblName.TabIndex = 4;
      this.lblName.Text = "*Name";
      this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // btnOk
      // 
      this.btnOk.Location = new System.Drawing.Point(15, 68);
      this.btnOk.Name = "btnOk";
      this.btnOk.Size = new System.Drawing.Size(36, 26);
      this.btnOk.TabIndex = 6;
      this.btnOk.Text = "*Ok";
      this.btnOk.UseVisualStyleBackColor = true;
      this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
      // 
      // btnCancel
      // 
      this.btnCancel.Location = new System.Drawing.Point(98, 68);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new System.Drawing.Size(55, 26);
      this.btnCancel.TabIndex = 7;
      this.btnCancel.Text = "*Cancel";
      this.btnCancel.UseVisualStyleBackColor = true;
      this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
      // 
      // SimpleTextEditor
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(169, 104);
      this.Controls.Add(this.btnCancel);
      this.Controls.Add(this.btnOk);
      this.Controls.Add(this.txtName);
      this.Controls.Add(this.lblName);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
      this.Name = "SimpleTextEditor";
      this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
      this.Load += new System.EventHandler(this.SimpleTextEditor_Load);
      this.ResumeLayout(false);
      this.PerformLayout();
    }
    #endregion

    public SimpleTextEditor() {
      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();
    }

    public string Question {
      set {
        this.lblName.Text = value;
      }
    }

    public string Value {
      get {
        return this.txtName.Text;
      }
      set {
        this.txtName.Text = value;
      }
    }

    public bool Password {
      set {
        if (value) {
          txtName.PasswordChar = '*';
        } else {
          // A PasswordChar of (char)0 turns masking off, so the text is shown as typed.
          txtName.PasswordChar = (char)0;
        }
      }
    }

    public bool EmptyIsInvalid {
      set {
        emptyIsInvalid = value;
      }
    }

    private void txtName_KeyDown(object sender, KeyEventArgs e) {
      // KeyDown runs before the key changes the text. Enter adds nothing to a single-line box, so
      // this checks the current content: with EmptyIsInvalid set and an empty box, Enter does
      // nothing while Escape still cancels.
      bool goodTurn = !emptyIsInvalid || txtName.Text != "";
      if (e.KeyCode == Keys.Return && goodTurn) {
        this.DialogResult = DialogResult.OK;
        this.Close();
      } else if (e.KeyCode == Keys.Escape) {
        this.DialogResult = DialogResult.Cancel;
        this.Close();
      }
    }

    private void btnOk_Click(object sender, System.EventArgs e) {
      this.DialogResult = DialogResult.OK;
      this.Close();
    }

    private void btnCancel_Click(object sender, System.EventArgs e) {
      this.DialogResult = DialogResult.Cancel;
      this.Close();
    }

    private void SimpleTextEditor_Load(object sender, System.EventArgs e) {
      // This only sets the starting state. EmptyIsInvalid has to be set before the form loads,
      // otherwise OK stays enabled until the next key-up.
      if (this.emptyIsInvalid && txtName.Text == "") {
        this.btnOk.Enabled = false;
      }
      InitLang();
    }

    private void txtName_KeyUp(object sender, KeyEventArgs e) {
      // KeyUp runs after the edit, so the button follows the new content. For example, deleting
      // the last character disables OK, and typing one character enables it again.
      bool okEnabled = !emptyIsInvalid || txtName.Text != "";
      this.btnOk.Enabled = okEnabled;
    }

    private void InitLang() {
      // Replaces the placeholder texts from the designer, which start with "*". The label keeps
      // its placeholder text unless Question is set.
      this.btnCancel.Text = T.Get("%COMMON.CANCEL%", "Cancel");
      this.btnOk.Text = T.Get("%COMMON.OK%", "Ok");
    }
  }
}
