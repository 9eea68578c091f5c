/*
 * Wraps a ModelSelection control in a dialog with OK and Cancel buttons. OK starts disabled and
 * follows the control's OnSelected and OnUnSelected events. Setting ModManager passes the manager
 * to the control, calls UpdateLists and enables OK if a model path is already chosen. OK copies
 * the control's name and path into private fields that Model and ModelPath expose.
 */
namespace CommissioningEvdEvo.Commissioning
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using CommissioningCommon;

    /// <summary>
    /// Dialog that hands back the chosen model name and path (CommissioningMPXPro's, over EvdEvo's
    /// ModelSelection). Both stay empty unless OK was pressed, so callers should check
    /// DialogResult or test for an empty Model.
    /// </summary>
    public class ModelSelectionForm : Form
    {
        private IContainer components;
        private ModelSelection modelSelection;
        private string model = "";
        private string modelPath = "";
        private Button btnOk;
        private Button btnCancel;
        private ModelsManagment modManager;

        public ModelSelectionForm()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Both arguments are ignored, so any selection enables OK.
        /// </summary>
        private void modelSelection_OnSelected(string model, bool userAction)
        {
            this.btnOk.Enabled = true;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            this.model = this.modelSelection.ModelName;
            this.modelPath = this.modelSelection.ModelPath;
            // On a form shown with ShowDialog, setting DialogResult also closes it.
            base.DialogResult = DialogResult.OK;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Clearing here also drops values left by an earlier OK if the same form is shown
            // again.
            this.model = "";
            this.modelPath = "";
            base.DialogResult = DialogResult.Cancel;
        }

        private void modelSelection_OnUnSelected()
        {
            this.btnOk.Enabled = false;
        }

        private void ModelSelectionForm_Load(object sender, EventArgs e)
        {
            this.InitLang();
        }

        private void InitLang()
        {
            this.btnCancel.Text = T.Get("%COMMON.CANCEL%", "Cancel");
            this.btnOk.Text = T.Get("%COMMON.OK%", "Ok");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.btnOk = new Button();
            this.btnCancel = new Button();
            this.modelSelection = new ModelSelection();
            this.SuspendLayout();
            // 
            // btnOk
            // 
            this.btnOk.Enabled = false;
            this.btnOk.Location = new Point(12, 180);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(75, 23);
            this.btnOk.TabIndex = 1;
            this.btnOk.Text = "*Ok";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new Point(237, 180);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "*Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // modelSelection
            // 
            this.modelSelection.AutoSize = true;
            this.modelSelection.Location = new Point(12, 12);
            this.modelSelection.ModelName = "";
            this.modelSelection.ModManager = null;
            this.modelSelection.Name = "modelSelection";
            this.modelSelection.Size = new Size(300, 161);
            this.modelSelection.TabIndex = 0;
            this.modelSelection.OnUnSelected += new OnUnSelectedDelegate(this.modelSelection_OnUnSelected);
            this.modelSelection.OnSelected += new OnSelectedDelegate(this.modelSelection_OnSelected);
            // 
            // ModelSelectionForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(324, 215);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.modelSelection);
            this.Name = "ModelSelectionForm";
            this.Text = "ModelSelectionForm";
            this.Load += new EventHandler(this.ModelSelectionForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        public string Model
        {
            get
            {
                return this.model;
            }
        }

        public string ModelPath
        {
            get
            {
                return this.modelPath;
            }
        }

        /// <summary>
        /// Write-only. It must be set before the dialog is shown, because the control starts with a
        /// null manager and its lists are refreshed only here.
        /// </summary>
        public ModelsManagment ModManager
        {
            set
            {
                this.modManager = value;
                this.modelSelection.ModManager = this.modManager;
                this.modelSelection.UpdateLists(false);
                // A path that is already present after UpdateLists enables OK without any
                // OnSelected event.
                if (this.modelSelection.ModelPath != "")
                {
                    this.btnOk.Enabled = true;
                }
            }
        }
    }
}
