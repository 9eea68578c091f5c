/*
 * A dialog for editing one integer variable whose value must lie between var.Min and var.Max. Each
 * text change is converted with VarFromEdit, and the OK button, the progress bar and the ok flag
 * follow whether the value is in range. FormClosing cancels any close while the value is out of
 * range. OK or Enter closes the form and, when UpdateVarAfterEdit is set, writes the value to the
 * variable and marks it WRITE_PENDING. VarManager and Variable must be set before the form loads.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using CommissioningCommon;

namespace CommissioningMPXPro
{
	/// <summary>
	/// Summary description for VarEditMinMax.
	/// </summary>
	public class VarEditMinMax : System.Windows.Forms.Form
	{
		private CommissioningCommon.IVarManager varManager;
		private CommissioningCommon.VariableData var;
		/// <summary>
		/// Set only by UpdateVal. It decides whether the form may close and whether ConfirmValue
		/// writes the value.
		/// </summary>
		private bool ok;
		/// <summary>
		/// Holds the last in-range value typed. Out-of-range text leaves it unchanged.
		/// </summary>
		private int    valueProp;
		private bool updateVarAfterEdit;
		

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label lblAdvice;
		private System.Windows.Forms.TextBox txtVal;
		private System.Windows.Forms.ProgressBar progress;
		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Label lblMin;
		private System.Windows.Forms.Label lblMax;

		public CommissioningCommon.IVarManager VarManager
		{
			get {
				return varManager;
			}
			set {
				varManager = value;
			}
		}

		public CommissioningCommon.VariableData Variable
		{
			get {
				return var;
			}
			set {
				var = value;
			}
		}

		public int Value
		{
			get {
				return valueProp;
			}
			set {
				this.valueProp = value;
			}
		}


		public bool UpdateVarAfterEdit
		{
			get {
				return updateVarAfterEdit;
			}
			set {
				updateVarAfterEdit = value;
			}
		}

		public VarEditMinMax()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		private void VarEditMinMax_Load(object sender, System.EventArgs e)
		{
			InitLang();

			// The edit starts from WriteValue when it is within limits, otherwise from
			// var.Default.
			if (var.WriteValue > var.Max)
				txtVal.Text = this.VarManager.VarToShow(var, false, (int)var.Default);
			else if (var.WriteValue < var.Min)
				txtVal.Text = this.VarManager.VarToShow(var, false, (int)var.Default);
			else
				txtVal.Text = this.VarManager.VarToShow(var, false, var.WriteValue);
			txtVal.SelectAll();
			// Called directly because setting Text to the same string it already holds raises no
			// TextChanged.
			UpdateVal();
		}

		private void VarEditMinMax_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			// This also blocks the title-bar close, so the form can only be left with an in-range
			// value.
			if (!ok)
				e.Cancel = true;
		}

		private void btnOk_Click(object sender, System.EventArgs e)
		{
			ConfirmValue();
		}

		private void txtVal_TextChanged(object sender, System.EventArgs e)
		{
			UpdateVal();
		}

		/// <summary>
		/// KeyPreview is set, so the form sees Enter before the text box does. Enter on an
		/// out-of-range value still calls ConfirmValue, but the close is then cancelled.
		/// </summary>
		private void VarEditMinMax_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter)
			{
				ConfirmValue();
			}
		}

		private void InitLang()
		{
			this.Text = var.Name+" ("+var.Description+")";
			lblAdvice.Text = T.Get("%COMMON.OUTOFRANGE%", "Variable {0} value is out of range. It must be between {1} and {2}", new object[] {var.Name, varManager.VarToShow(var, false, (int)var.Min), varManager.VarToShow(var, false, (int)var.Max)} );
			lblMin.Text = varManager.VarToShow(var, false, (int)var.Min);
			lblMax.Text = varManager.VarToShow(var, false, (int)var.Max);
			btnOk.Text = T.Get("%COMMON.OK%", "Ok");
		}

		/// <summary>
		/// Example: with Min 10, Max 60 and an input of 35, the bar shows (25*100)/50 = 50. When
		/// Min equals Max the bar shows 0, which avoids a division by zero. An out-of-range value
		/// shows the marquee style instead.
		/// </summary>
		private void UpdateVal()
		{
			int intValue = varManager.VarFromEdit(var, txtVal.Text);
			if (intValue < var.Min || intValue > var.Max)
			{
				btnOk.Enabled = false;
				this.progress.Style = ProgressBarStyle.Marquee;
				ok = false;
			}
			else
			{
				btnOk.Enabled = true;
				this.progress.Style = ProgressBarStyle.Continuous;
				if ((var.Max - var.Min) == 0)
					progress.Value = 0;
				else
					progress.Value = ((intValue - (int)var.Min) * 100 / ((int)var.Max - (int)var.Min));
				ok = true;
				valueProp = intValue;
			}
		}

		private void ConfirmValue()
		{
			// With UpdateVarAfterEdit false, the variable is left untouched and the caller reads
			// Value.
			if (updateVarAfterEdit && ok)
			{
				var.WriteValue = valueProp;
				var.WriteStatus = VariableData.WriteStatusOption.WRITE_PENDING;
			}

			Close();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.lblAdvice = new System.Windows.Forms.Label();
			this.txtVal = new System.Windows.Forms.TextBox();
			this.progress = new System.Windows.Forms.ProgressBar();
			this.btnOk = new System.Windows.Forms.Button();
			this.lblMin = new System.Windows.Forms.Label();
			this.lblMax = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// lblAdvice
			// 
			this.lblAdvice.Location = new System.Drawing.Point(12, 9);
			this.lblAdvice.Name = "lblAdvice";
			this.lblAdvice.Size = new System.Drawing.Size(249, 30);
			this.lblAdvice.TabIndex = 0;
			this.lblAdvice.Text = "Variable X is out of range. It must be betweeen 0 and 100";
			this.lblAdvice.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// txtVal
			// 
			this.txtVal.Location = new System.Drawing.Point(15, 60);
			this.txtVal.Name = "txtVal";
			this.txtVal.Size = new System.Drawing.Size(69, 20);
			this.txtVal.TabIndex = 1;
			this.txtVal.Text = "0";
			this.txtVal.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtVal.TextChanged += new System.EventHandler(this.txtVal_TextChanged);
			// 
			// progress
			// 
			this.progress.Location = new System.Drawing.Point(90, 60);
			this.progress.Name = "progress";
			this.progress.Size = new System.Drawing.Size(171, 20);
			this.progress.Step = 1;
			this.progress.TabIndex = 2;
			this.progress.Value = 50;
			// 
			// btnOk
			// 
			this.btnOk.Location = new System.Drawing.Point(15, 86);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(246, 23);
			this.btnOk.TabIndex = 3;
			this.btnOk.Text = "*OK";
			this.btnOk.UseVisualStyleBackColor = true;
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// lblMin
			// 
			this.lblMin.Location = new System.Drawing.Point(90, 44);
			this.lblMin.Name = "lblMin";
			this.lblMin.Size = new System.Drawing.Size(84, 13);
			this.lblMin.TabIndex = 4;
			this.lblMin.Text = "0";
			this.lblMin.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// lblMax
			// 
			this.lblMax.Location = new System.Drawing.Point(180, 44);
			this.lblMax.Name = "lblMax";
			this.lblMax.Size = new System.Drawing.Size(81, 13);
			this.lblMax.TabIndex = 5;
			this.lblMax.Text = "100";
			this.lblMax.TextAlign = System.Drawing.ContentAlignment.BottomRight;
			// 
			// VarEditMinMax
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(273, 119);
			this.Controls.Add(this.lblMax);
			this.Controls.Add(this.lblMin);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.progress);
			this.Controls.Add(this.txtVal);
			this.Controls.Add(this.lblAdvice);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.KeyPreview = true;
			this.Name = "VarEditMinMax";
			this.Text = "*Variable Name";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.VarEditMinMax_FormClosing);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.VarEditMinMax_KeyDown);
			this.Load += new System.EventHandler(this.VarEditMinMax_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
