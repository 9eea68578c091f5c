/*
 * A dialog for choosing one address from a list. Setting Options fills the drop-down and selects
 * its first entry, and Add is enabled only when the list has an entry. Clicking Add copies the
 * chosen entry into SelectedOption and sets DialogResult to OK. Cancel leaves SelectedOption
 * unchanged. On Load, the caption, label and Add button get their texts from T.Get.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace MpxProUploadFW.Steps
{
    /// <summary>
    /// Dialog of SelectDeviceControl's "Add manually": the user picks one address of Options.
    /// SelectedOption is "0" (nothing chosen) until an address is picked and confirmed with btnAdd.
    /// </summary>
    public class AddManually : Form
    {
        private List<string> options = new List<string>();
        /// <summary>
        /// This is what a caller reads back if Add was never clicked, for example after Cancel.
        /// </summary>
        private string selectedOption = "0";

        private Label lblAddress;
        private ComboBox cmbAddress;
        private Button btnAdd;
        private Button btnCancel;

        public AddManually()
        {
            InitializeComponent();
        }

        public List<string> Options
        {
            get { return options; }
            set
            {
                options = value;
                cmbAddress.Items.Clear();
                cmbAddress.Items.AddRange(options.ToArray());
                // Selecting index 0 means SelectedItem is never null while Add is enabled. An
                // empty list leaves Add disabled, as InitializeComponent created it.
                if (cmbAddress.Items.Count > 0) cmbAddress.SelectedIndex = 0;
                btnAdd.Enabled = cmbAddress.Items.Count > 0;
            }
        }

        public string SelectedOption
        {
            get { return selectedOption; }
        }

        private void AddManually_Load(object sender, EventArgs e)
        {
            Text = T.Get(T.UPLOADFW_ADDMANUALLY, "Add manually");
            lblAddress.Text = T.Get(T.UPLOADFW_ADDRESS, "Address");
            btnAdd.Text = T.Get(T.UPLOADFW_ADD, "Add");
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            // Because of the DropDownList style, the item is always one of the strings passed in
            // Options.
            selectedOption = (string)cmbAddress.SelectedItem;
            DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            this.lblAddress = new Label();
            this.cmbAddress = new ComboBox();
            this.btnAdd = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            this.lblAddress.AutoSize = true;
            this.lblAddress.Location = new Point(12, 15);
            this.lblAddress.Name = "lblAddress";
            this.lblAddress.Text = "*Address";
            this.cmbAddress.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbAddress.Location = new Point(80, 12);
            this.cmbAddress.Name = "cmbAddress";
            this.cmbAddress.Size = new Size(80, 21);
            this.cmbAddress.TabIndex = 0;
            this.btnAdd.Enabled = false;
            this.btnAdd.Location = new Point(12, 45);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new Size(75, 23);
            this.btnAdd.TabIndex = 1;
            this.btnAdd.Text = "*Add";
            this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(93, 45);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.AcceptButton = this.btnAdd;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(180, 80);
            this.Controls.Add(this.lblAddress);
            this.Controls.Add(this.cmbAddress);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AddManually";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.Manual;
            this.Load += new EventHandler(this.AddManually_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
