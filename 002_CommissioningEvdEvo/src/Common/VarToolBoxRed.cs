/*
 * Provides a one-row toolbar with a title label, Read All and Write All buttons, and a search box.
 * Button clicks raise OnAction with the matching Actions value and leave the reading or writing to
 * subscribers. Typing in the search box stores the text as the Contain filter of the attached
 * IVarManager, raises OnChangedFilter so listeners can refresh, and shows the search label in red
 * while any text is entered. VarManager must be assigned before the first text change.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using CommissioningCommon;

namespace CommissioningEvdEvo.Common
{
	public class VarToolBoxRed : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.IContainer components;

		#region Delegate
		public event OnActionDelegate OnAction;
		
		public event OnChangedFilterDelegate OnChangedFilter;
		#endregion Delegate

		#region Properties
		public enum Actions {ReadAll, WriteAll}
		
		private IVarManager varManager;
		public IVarManager VarManager {
			get {return varManager;}
			set {varManager = value;}
		}

		public string ReadText {
			get {
				return btnReadVar.Text;
			}
			set {
				btnReadVar.Text = value;
			}
		}

		public string WriteText {
			get {
				return btnWriteVar.Text;
			}
			set {
				btnWriteVar.Text = value;
			}
		}

		public string MainText {
			get { return lblMain.Text; }
			set { lblMain.Text = value; }
		}
		#endregion Properties

		private System.Windows.Forms.Label lblMain;
		private System.Windows.Forms.Label lblContaining;
		private System.Windows.Forms.TextBox txtContaining;
		private System.Windows.Forms.Button btnReadVar;
		private System.Windows.Forms.Button btnWriteVar;
		
		#region Constructor - Destructor
		public VarToolBoxRed()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Runs after InitializeComponent because it overwrites the button and search label
			// captions set there; the title label keeps its designer text until MainText is
			// assigned.
			InitLang();
		}
		#endregion Constructor - Destructor

		#region Dispose
        protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) 
				components.Dispose();

			base.Dispose(disposing);
		}
		#endregion Dispose

		#region Code généré par le Concepteur de composants
		/// <summary> 
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblMain        = new System.Windows.Forms.Label();
			this.lblContaining  = new System.Windows.Forms.Label();
			this.txtContaining  = new System.Windows.Forms.TextBox();
			this.btnWriteVar    = new System.Windows.Forms.Button();
			this.btnReadVar     = new System.Windows.Forms.Button();
			this.SuspendLayout();
			this.lblMain.BackColor = System.Drawing.Color.DarkBlue;
			this.lblMain.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblMain.Font = new System.Drawing.Font("Tahoma", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblMain.ForeColor = System.Drawing.Color.White;
			this.lblMain.Location = new System.Drawing.Point(3, 3);
			this.lblMain.Name = "lblBank";
			this.lblMain.Size = new System.Drawing.Size(141, 20);
			this.lblMain.TabIndex = 0;
			this.lblMain.Text = "*Bank 1/7";
			this.lblMain.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblContaining
			// 
			this.lblContaining.ImageKey = "StartWith";
			this.lblContaining.Location = new System.Drawing.Point(423, 3);
			this.lblContaining.Name = "lblContaining";
			this.lblContaining.Size = new System.Drawing.Size(79, 20);
			this.lblContaining.TabIndex = 40;
			this.lblContaining.Text = "*Containing:";
			this.lblContaining.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtContaining
			// 
			this.txtContaining.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.txtContaining.Location = new System.Drawing.Point(508, 5);
			this.txtContaining.Name = "txtContaining";
			this.txtContaining.Size = new System.Drawing.Size(127, 20);
			this.txtContaining.TabIndex = 37;
			this.txtContaining.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtContaining.TextChanged += new System.EventHandler(this.txtContaining_TextChanged);
			// 
			// btnWriteVar
			// 
			this.btnWriteVar.Location = new System.Drawing.Point(274, 4);
			this.btnWriteVar.Name = "btnWriteVar";
			this.btnWriteVar.Size = new System.Drawing.Size(118, 20);
			this.btnWriteVar.TabIndex = 45;
			this.btnWriteVar.Text = "*Write All";
			this.btnWriteVar.UseVisualStyleBackColor = true;
			this.btnWriteVar.Click += new System.EventHandler(this.btnWriteVar_Click);
			// 
			// btnReadVar
			// 
			this.btnReadVar.Location = new System.Drawing.Point(150, 4);
			this.btnReadVar.Name = "btnReadVar";
			this.btnReadVar.Size = new System.Drawing.Size(118, 20);
			this.btnReadVar.TabIndex = 44;
			this.btnReadVar.Text = "*Read All";
			this.btnReadVar.UseVisualStyleBackColor = true;
			this.btnReadVar.Click += new System.EventHandler(this.btnReadVar_Click);
			// 
			// VarToolBoxRed
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.btnWriteVar);
			this.Controls.Add(this.btnReadVar);
			this.Controls.Add(this.lblContaining);
			this.Controls.Add(this.txtContaining);
			this.Controls.Add(this.lblMain);
			this.Name = "VarToolBoxRed";
			this.Size = new System.Drawing.Size(638, 27);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion Code généré par le Concepteur de composants
		
		#region Methods
		/// <summary>
		/// Only the Write All button is affected; the Read button and search box are left as they
		/// are.
		/// </summary>
		public void EnableWriteCurrent(bool enable) {
			this.btnWriteVar.Enabled = enable;
		}
		public void EnableRead(bool enable) {
			this.btnReadVar.Enabled = enable;
		}
		#endregion Methods
		
		#region Lang
		private void InitLang() {
			btnReadVar.Text = T.Get("%COMMON.READ%", "Read" );
			btnWriteVar.Text = T.Get("%COMMON.WRITE%", "Write" );
			lblContaining.Text = T.Get("%COMMON.FILTER_SEARCH%", "Search" );
		}
		#endregion Lang

		#region Events Click
		private void btnReadVar_Click(object sender, System.EventArgs e)
		{
			// The event is raised only when a handler is attached, so a click with no subscriber
			// does nothing.
			if( OnAction != null ) 
				OnAction( Actions.ReadAll );
		}

		private void btnWriteVar_Click(object sender, System.EventArgs e)
		{
			if( OnAction != null ) 
				OnAction( Actions.WriteAll );
		}
		
		/// <summary>
		/// The filter is updated before OnChangedFilter fires, so handlers already see the new
		/// text; clearing the box sets the filter to "" and turns the label black again.
		/// </summary>
		private void txtContaining_TextChanged(object sender, System.EventArgs e)
		{
			// play on filter.
			varManager.CurrentFilter.Contain = txtContaining.Text;
			
			// call event
			if( OnChangedFilter != null ) 
				OnChangedFilter();
			
			// change display
			if( txtContaining.Text != "" ) {
				lblContaining.ForeColor = Color.Red;
				varManager.CurrentFilter.Contain = txtContaining.Text;
			} else {
				lblContaining.ForeColor = Color.Black;
				varManager.CurrentFilter.Contain = "";
			}
		}
		#endregion Events Click
		
	}
}
