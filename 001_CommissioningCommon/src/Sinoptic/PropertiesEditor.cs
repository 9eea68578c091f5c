/*
 * Dialog for one synoptic item: setting SinItem puts the item in a property grid and its variable
 * name in the combo box. The grid edits the item itself, so those changes stay even on Cancel.
 * Only the variable name waits for OK, which first checks the item's name against
 * AlreadyUsedNames.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace CommissioningCommon.Sinoptic
{
	/// <summary>
	/// Edits a synoptic item: its variable, chosen among VarNames, and its other properties. OK
	/// is refused while the item's name is empty or already used by another item.
	/// </summary>
	public class PropertiesEditor : Form
	{
		private System.ComponentModel.IContainer components = null;
		private Label lblVarName;
		private ComboBox cbxVarName;
		private PropertyGrid pgrItem;
		private Label lblMsg;
		private Button btnOK;
		private Button btnCancel;

		private SinItem sinItem;

		public PropertiesEditor()
		{
			InitializeComponent();
			// Enter runs the OK check; Esc triggers Cancel, whose DialogResult closes the form.
			AcceptButton = btnOK;
			CancelButton = btnCancel;
		}

		public SinItem SinItem
		{
			get { return sinItem; }
			set
			{
				sinItem = value;
				pgrItem.SelectedObject = value;
				// The combo box is a drop-down list, so the item's variable is matched only if
				// VarNames was set before SinItem.
				cbxVarName.Text = value.ItemVarName;
			}
		}

		/// <summary>Names of the other items, which this one may not take.</summary>
		public List<string> AlreadyUsedNames { get; set; } = new List<string>();

		public List<string> VarNames
		{
			set
			{
				cbxVarName.Items.Clear();
				foreach (string name in value)
					cbxVarName.Items.Add(name);
			}
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			// A refused OK leaves the dialog open, showing the message.
			if (sinItem.ItemName == "" || AlreadyUsedNames.Contains(sinItem.ItemName))
			{
				lblMsg.Text = T.Get("%SYNOPTIC.NAMEUSED%", "The name is empty or already used");
				return;
			}
			// Only a successful OK copies the chosen variable into the item.
			sinItem.ItemVarName = cbxVarName.Text;
			DialogResult = DialogResult.OK;
			Close();
		}

		private void PropertiesEditor_Load(object sender, EventArgs e)
		{
			// Translated texts replace the designer's placeholder captions.
			Text = T.Get("%SYNOPTIC.PROPERTIES%", "Properties");
			lblVarName.Text = T.Get("%SYNOPTIC.VARIABLE%", "Variable");
			btnOK.Text = T.Get("%COMMON.OK%", "OK");
			btnCancel.Text = T.Get("%COMMON.CANCEL%", "Cancel");
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.lblVarName = new System.Windows.Forms.Label();
			this.cbxVarName = new System.Windows.Forms.ComboBox();
			this.pgrItem = new System.Windows.Forms.PropertyGrid();
			this.lblMsg = new System.Windows.Forms.Label();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblVarName
			// 
			this.lblVarName.Location = new System.Drawing.Point(8, 11);
			this.lblVarName.Name = "lblVarName";
			this.lblVarName.Size = new System.Drawing.Size(80, 16);
			this.lblVarName.TabIndex = 0;
			this.lblVarName.Text = "*Variable";
			// 
			// cbxVarName
			// 
			this.cbxVarName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbxVarName.Location = new System.Drawing.Point(94, 8);
			this.cbxVarName.Name = "cbxVarName";
			this.cbxVarName.Size = new System.Drawing.Size(214, 21);
			this.cbxVarName.TabIndex = 1;
			// 
			// pgrItem
			// 
			this.pgrItem.Location = new System.Drawing.Point(8, 36);
			this.pgrItem.Name = "pgrItem";
			this.pgrItem.Size = new System.Drawing.Size(300, 300);
			this.pgrItem.TabIndex = 2;
			this.pgrItem.ToolbarVisible = false;
			// 
			// lblMsg
			// 
			this.lblMsg.ForeColor = System.Drawing.Color.Red;
			this.lblMsg.Location = new System.Drawing.Point(8, 342);
			this.lblMsg.Name = "lblMsg";
			this.lblMsg.Size = new System.Drawing.Size(300, 16);
			this.lblMsg.TabIndex = 3;
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(152, 364);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 4;
			this.btnOK.Text = "*OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(233, 364);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 5;
			this.btnCancel.Text = "*Cancel";
			// 
			// PropertiesEditor
			// 
			this.ClientSize = new System.Drawing.Size(316, 395);
			this.Controls.Add(this.lblVarName);
			this.Controls.Add(this.cbxVarName);
			this.Controls.Add(this.pgrItem);
			this.Controls.Add(this.lblMsg);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "PropertiesEditor";
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Load += new System.EventHandler(this.PropertiesEditor_Load);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
