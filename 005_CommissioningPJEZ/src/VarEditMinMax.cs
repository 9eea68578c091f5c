/*
 * Shows a small dialog that edits one integer variable and keeps it between a minimum and a
 * maximum. On load, the limits and start value come from the Alt properties if they were set, and
 * otherwise from the variable. Every edit is parsed through the variable manager, checked against
 * the limits and shown on the progress bar. The dialog refuses to close until the typed value is
 * in range, and then Ok or Enter may write the value back to the variable.
 */
using System;
using System.Windows.Forms;
using CommissioningCommon;
using System.Drawing;

namespace CommissioningPJEZ
{
    public class VarEditMinMax : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;

        private IVarManager varManager;
        protected VariableData var;
        /// <summary>
        /// True only while the last parsed text lies within the limits; it gates both closing the
        /// form and writing the value back.
        /// </summary>
        private bool ok;
        private int value;
        private bool updateVarAfterEdit;

        /// <summary>
        /// These flags are set by the Alt setters and read only in the Load handler, so the Alt
        /// values must be assigned before the form loads.
        /// </summary>
        private bool useAlternateMin, useAlternateMax, useAlternateVal;
        private int altMin, altMax, altVal;
        private int min, max, val;
        private System.Windows.Forms.Label lblAdvice;
        private System.Windows.Forms.TextBox txtVal;
        private System.Windows.Forms.ProgressBar progress;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Label lblMin;
        private System.Windows.Forms.Label lblMax;

        public IVarManager VarManager
        {
            get { return varManager; }
            set { varManager = value; }
        }

        public VariableData Variable
        {
            get { return var; }
            set { var = value; }
        }

        public int Value
        {
            get { return value; }
            set { this.value = value; }
        }

        public bool UpdateVarAfterEdit
        {
            get { return updateVarAfterEdit; }
            set { updateVarAfterEdit = value; }
        }

        public int AltMin
        {
            get { return altMin; }
            set { useAlternateMin = true; altMin = value; }
        }

        public int AltMax
        {
            get { return altMax; }
            set { useAlternateMax = true; altMax = value; }
        }

        public int AltVal
        {
            get { return altVal; }
            set { useAlternateVal = true; altVal = value; }
        }

        public VarEditMinMax()
        {
            InitializeComponent();
        }

        private void VarEditMinMax_Load(object sender, EventArgs e)
        {

            // VarManager and Variable must be assigned before the form is shown, since loading
            // reads both.
            if (useAlternateMin) min = altMin; else min = (int)var.Min;
            if (useAlternateMax) max = altMax; else max = (int)var.Max;
            if (useAlternateVal) val = altVal; else val = (int)var.WriteValue;

            InitLang();
            InitVal(min, max, val);
            // Filling the text box raises TextChanged, which already validates, but no event fires
            // if the new text equals the old one, so this call makes sure ok, the button and the
            // bar match the start value.
            UpdateVal(min, max);

        }

        private void VarEditMinMax_FormClosing(object sender, FormClosingEventArgs e)
        {
            // This blocks every close, including the window's close box, while the typed value is
            // out of range.
            if (!ok) e.Cancel = true;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            ConfirmValue();
        }

        private void txtVal_TextChanged(object sender, EventArgs e)
        {
            UpdateVal(min, max);
        }

        private void VarEditMinMax_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview is on, so Enter reaches here even while the text box has focus.
            if (e.KeyCode == Keys.Enter) ConfirmValue();
        }

        private void InitLang()
        {
            // In the designer no variable or manager is assigned, so the designed texts stay.
            if (this.DesignMode) return;

            this.Text = var.Name + " (" + var.Description + ")";
            lblAdvice.Text = T.Get("%COMMON.OUTOFRANGE%", "Variable {0} value is out of range. It must be between {1} and {2}", 
                var.Name, varManager.VarToShow(var, false, min), varManager.VarToShow(var, false, max));
            lblMin.Text = varManager.VarToShow(var, false, min);
            lblMax.Text = varManager.VarToShow(var, false, max);
            btnOk.Text = T.Get("%COMMON.OK%", "Ok");
        }

        private void ConfirmValue()
        {
            // Only an in-range value is written and flagged for writing; Close still passes
            // through FormClosing, which cancels when ok is false.
            if (updateVarAfterEdit && ok) { var.WriteValue = value; var.WriteStatus = VariableData.WriteStatusOption.WM_TAG; }
            this.Close();
        }

		protected virtual void InitVal(int min, int max, int val)
        {
            // A start value outside the limits is replaced by the variable's default.
            if (val > max) txtVal.Text = varManager.VarToShow(var, false, (int)var.Default);
            else if (val < min) txtVal.Text = varManager.VarToShow(var, false, (int)var.Default);
            else txtVal.Text = varManager.VarToShow(var, false, val);

            txtVal.SelectAll();
        }

        protected virtual void UpdateVal(int min, int max)
        {
            int tempVal = varManager.VarFromEdit(var, txtVal.Text);

            if (tempVal < min || tempVal > max)
            {
                btnOk.Enabled = false;
                progress.Style = ProgressBarStyle.Marquee;
                ok = false;
            }
            else
            {
                btnOk.Enabled = true;
                progress.Style = ProgressBarStyle.Continuous;

                // Scales the value to 0..100; with min 10, max 50 and 30 typed, (30-10)*100/40
                // gives 50, and equal limits would divide by zero, so the bar is set empty
                // instead.
                if (max - min == 0) progress.Value = 0;
                else progress.Value = (tempVal - min) * 100 / (max - min);

                ok = true;
                value = tempVal;
            }
        }

        protected void SetText(string text)
        {
            txtVal.Text = text;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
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
