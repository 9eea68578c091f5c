/*
 * Modal dialog that wraps a ModelSelection control and lets the caller pick a model. Setting
 * ModManager hands the manager to the control and refreshes its lists. The Ok button follows the
 * control's events: OnSelected enables it and OnUnSelected disables it, and at load it is enabled
 * if the control already holds a model path. Ok copies the control's name and path into fields
 * exposed as Model and ModelPath and closes with OK. Cancel empties those fields and closes with
 * Cancel.
 */
namespace CommissioningIR33.Commissioning {
	using System;
	
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	
	using Commissioning;
    using OnSelectedDelegate = CommissioningEvdEvo.OnSelectedDelegate;
    using OnUnSelectedDelegate = CommissioningEvdEvo.OnUnSelectedDelegate;

	public class ModelSelectionForm : System.Windows.Forms.Form
	{

		private System.ComponentModel.IContainer components;
        // Model selection component
        private ModelSelection modelSelection;
        
        // Confirm button ( bottom-left )
        private System.Windows.Forms.Button btnOk;
        
        // Cancel button ( bottom-right )
        private System.Windows.Forms.Button btnCancel;
        
        // Store selected model
        private string model = "";
        /// <summary>
        /// Both fields stay empty until Ok is clicked, and Cancel resets them, so after a cancel
        /// the caller reads empty strings.
        /// </summary>
        private string modelPath = "";
        
        private ModelsManagment modManager;


        #region Constructor ( Init )
        public ModelSelectionForm()
        {
            InitializeComponent();
        }
        #endregion

        
		protected override void Dispose(bool disposing) 
		{  
			if (disposing && components != null) 
			{
				components.Dispose();
			}         
			base.Dispose(disposing);
		}
		
		private void InitializeComponent()
        {
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.modelSelection = new ModelSelection();
            this.SuspendLayout();
            // 
            // btnOk
            // 
            this.btnOk.Enabled = false;
            this.btnOk.Location = new System.Drawing.Point(12, 163);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 1;
            this.btnOk.Text = "*Ok";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(192, 163);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "*Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // modelSelection
            // 
            this.modelSelection.AutoSize = true;
            this.modelSelection.Location = new System.Drawing.Point(12, 12);
            this.modelSelection.ModelName = "";
            this.modelSelection.ModManager = null;
            this.modelSelection.Name = "modelSelection";
            this.modelSelection.Size = new System.Drawing.Size(252, 134);
            this.modelSelection.TabIndex = 0;
            this.modelSelection.OnUnSelected += new OnUnSelectedDelegate(this.modelSelection_OnUnSelected);
            this.modelSelection.OnSelected += new OnSelectedDelegate(this.modelSelection_OnSelected);
            // 
            // ModelSelectionForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(279, 198);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.modelSelection);
            this.Name = "ModelSelectionForm";
            this.Text = "ModelSelectionForm";
            this.Load += new System.EventHandler(this.ModelSelectionForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #region Form events

        /// <summary>
        /// Controls are possible to initialize
        /// </summary>
        private void ModelSelectionForm_Load(object sender, EventArgs e)
        {
            this.InitLang();
            
            // The designer creates Ok disabled. A path that is already non-empty at load enables
            // it without waiting for an OnSelected event, while a null or empty path leaves it
            // disabled.
            if(this.modelSelection.ModelPath != null &&
                this.modelSelection.ModelPath.Length > 0)
            {
                this.btnOk.Enabled = true;
            }
        }
        #endregion


        #region Events ( ModelSelection )

        /// <summary>
        /// Both arguments are ignored, so every selection enables Ok, whether or not a user made
        /// it.
        /// </summary>
        private void modelSelection_OnSelected(string model, bool userAction)
        {
            this.btnOk.Enabled = true;
        }

        #endregion

        #region Component Events

        private void btnOk_Click(object sender, System.EventArgs e)
        {

            
            // Values are copied when Ok is clicked, so later changes in the control do not alter
            // Model or ModelPath.
            this.model = this.modelSelection.ModelName;
            
            this.modelPath = this.modelSelection.ModelPath;
                       
            // On a form shown with ShowDialog, setting DialogResult closes it and makes ShowDialog
            // return this value.
            this.DialogResult = DialogResult.OK;
            
            return;                        
        }

        private void btnCancel_Click(object sender, System.EventArgs e)
        {

            this.model = "";
            
            this.modelPath = "";

            this.DialogResult = DialogResult.Cancel;
            
            return;
        }

        #endregion

        #region Properties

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
		/// Set the models manager and refresh the model lists
		/// </summary>
        public ModelsManagment ModManager
		{
			set
            {
                this.modManager = value;
                // The manager is passed to the embedded control and its lists are refreshed at
                // once, with false forwarded unchanged to UpdateLists.
                this.modelSelection.ModManager = this.modManager;
                this.modelSelection.UpdateLists(false);
            }
		}
        #endregion 

        private void modelSelection_OnUnSelected()
        {
            // This pairs with modelSelection_OnSelected, so Ok is enabled only while the control
            // reports a selection.
            this.btnOk.Enabled = false;
        }

        #region Language
        private void InitLang()
        {
            // Confirm
            this.btnOk.Text = T.Get("%COMMON.OK%", "Ok");

            // Cancel
            this.btnCancel.Text = T.Get("%COMMON.CANCEL%", "Cancel");
                        
        }
        #endregion

    }
}
