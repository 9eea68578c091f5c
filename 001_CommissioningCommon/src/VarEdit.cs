using System;
using System.Drawing;
using System.Windows.Forms;

namespace CommissioningCommon
{
	/// <summary>
	/// Base dialog to edit the value of a variable.
	/// </summary>
	public class VarEdit : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;

		/// <summary>
		/// Stays null until Variable is set; OK() and the SetVal overrides read it, so Variable
		/// must be assigned before the dialog is used.
		/// </summary>
		protected VariableData var;
		/// <summary>
		/// While true, CloseWin returns false and FormClosing is cancelled, so the dialog stays
		/// open even after OK or Cancel.
		/// </summary>
		protected bool cancelClose = false;
		protected ICommissioningPlugin plugin = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// btnOK
			// 
			this.btnOK.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.btnOK.Location = new System.Drawing.Point(3, 89);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 22);
			this.btnOK.TabIndex = 0;
			this.btnOK.Text = "*OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(253, 89);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 22);
			this.btnCancel.TabIndex = 1;
			this.btnCancel.Text = "*Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// VarEdit
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(333, 117);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "VarEdit";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Load += new System.EventHandler(this.VarEdit_Load);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.VarEdit_FormClosing);
			this.ResumeLayout(false);

		}
		#endregion

		public VarEdit()
		{
			Util.LogIt(Util.LogLevel.RoutineDetails,"VarEdit Created");
			InitializeComponent();

			// Escape and Enter run the same handlers as clicking the buttons.
			CancelButton  = btnCancel;
			AcceptButton = btnOK;
		}

		/// <summary>
		/// Set the innernals vriables to display accordingly. 
		/// </summary>
		/// <param name="val">Value to display as integer in internal complient format </param>
		virtual protected void SetVal(int val)
		{
			// The base only logs; a dialog that does not override GetVal writes 0 on OK.
			Util.LogIt(Util.LogLevel.RoutineDetails,"VarEdit.SetVal val:{0}",val);
		}

		/// <summary>
		/// Get the current representation of the value currently being edited
		/// </summary>
		/// <returns>The edited value in internal integer complient format</returns>
		virtual protected int GetVal()
		{
			Util.LogIt(Util.LogLevel.RoutineDetails,"VarEdit.GetVal");
			return 0;
		}

		/// <summary>
		/// Only OK changes the variable; Abort leaves WriteValue and WriteStatus as they were.
		/// </summary>
		virtual protected void OK()
		{
			Util.LogIt(Util.LogLevel.RoutineDetails,"VarEdit.OK");
			DialogResult = DialogResult.OK;
			this.var.WriteValue=GetVal();
			// The Modified status marks the value for writing.
			var.WriteStatus = VariableData.WriteStatusOption.Modified;
		}

		virtual protected void Abort()
		{
			Util.LogIt(Util.LogLevel.RoutineDetails,"VarEdit.Abort");
			DialogResult = DialogResult.Cancel;
		}

		virtual protected bool CloseWin()
		{
			Util.LogIt(Util.LogLevel.RoutineDetails,"VarEdit.CloseWin");
			return !cancelClose;
		}

		/// <summary>
		/// Allow or not the "OK" action.
		/// </summary>
		/// <param name="enable">y/n</param>
		protected void EnableOK(bool enable)
		{
			btnOK.Enabled = enable;
		}

		/// <summary>
		/// Check if the OK action is enabled.
		/// </summary>
		/// <returns>true if it is enabled</returns>
		protected bool IsOKEnabled()
		{
			return btnOK.Enabled;
		}

        /// <summary>
        /// The variable to be edited.
        /// </summary>
        public virtual VariableData Variable
		{
			set
			{
				// Assigned before SetVal because overrides read the limits and decimals from var.
				var = value;
				this.Text = var.Name;
				SetVal(var.WriteValue);
			}
		}

        /// <summary>
        /// Current value being edited?
        /// </summary>
        public int Value
		{
			get
			{
				return GetVal();
			}
		}

        /// <summary>
        /// The plugin the edition belongs to.
        /// </summary>
        public ICommissioningPlugin Plugin
		{
			set { plugin=value; }
			get { return plugin; }
		}

		#region Events Handling
		private void VarEdit_Load(object sender, EventArgs e)
		{
            InitLang();
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			OK();
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			Abort();
		}

		private void VarEdit_FormClosing(object sender, FormClosingEventArgs e)
		{
			e.Cancel = !CloseWin();
		}
		#endregion Events Handling

		private void InitLang()
		{
			this.btnOK.Text=T.Get("%COMMON.OK%","OK");
			this.btnCancel.Text=T.Get("%COMMON.CANCEL%","Cancel");
		}
	}
}
