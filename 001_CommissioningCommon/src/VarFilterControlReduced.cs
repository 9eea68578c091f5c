using System;
using System.Windows.Forms;
using ObjectStore;

namespace CommissioningCommon
{
	/// <summary>
	/// Reduced filter control with a text search only.
	/// </summary>
	public class VarFilterControlReduced : System.Windows.Forms.UserControl, IVarFilterControl
	{
		#region Variable Declaration
		// Required designer variable.
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TextBox txtContaining;
		private System.Windows.Forms.Label lblTextIcon;
		private System.Windows.Forms.Label lblContaining;
		#endregion Variable Declarations

		// To Notify a change on the filter.
		public event OnChangeFilterDelegate OnChangedFilter;

		/// <summary>
		/// Must be set before the text changes; txtContaining_TextChanged dereferences it.
		/// </summary>
		protected IVarManager varManager;
		/// <summary>
		/// True while the search text is not empty.
		/// </summary>
		protected bool containing;
		protected ICommissioningPlugin plugin = null;

		public VarFilterControlReduced()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

		}

		#region Events
		private void VarFilterControl_Load(object sender, System.EventArgs e)
		{
			InitLang();
		}

		private void txtContaining_TextChanged(object sender, System.EventArgs e)
		{
			// The filter is updated before the event is raised so handlers see the new text.
			varManager.CurrentFilter.Contain = txtContaining.Text;
			// Needs at least one handler attached before the text changes.
			OnChangedFilter();

			// A red label shows a search is active; clearing the text turns it black again.
			if(txtContaining.Text != "")
			{
				lblContaining.ForeColor = System.Drawing.Color.Red;
				containing = true;
			}
			else 
			{
				containing = false;
				lblContaining.ForeColor = System.Drawing.Color.Black;
			}
		}

		/// <summary>
		/// Event when the control is resized.
		/// </summary>
		private void VarFilterControl_Resize(object sender, System.EventArgs e)
		{
			// Keeps a 3 pixel margin on the right.
			txtContaining.Width = this.Width - txtContaining.Left - 3;
		}
		#endregion Events

		/// <summary>
		/// Set for the graphical component the manager to be used.
		/// </summary>
		public IVarManager VarManager
		{
			set { varManager = value; }
		}

		/// <summary>
		/// Set the plugin associated for this manager. In this case it is used 
		/// only for icons paint
		/// </summary>
		public ICommissioningPlugin Plugin
		{
			set 
			{ 
				plugin=value; 
				// InitIcons reads plugin, so it runs after the assignment and plugin must not be
				// null.
				InitIcons();
			}
		}

		#region Private&Protected methods
		/// <summary>
		/// To init the icons for this control
		/// </summary>
		public virtual void InitIcons()
		{
			// The icon is scaled to a 16x16 thumbnail.
			int wh=16;
			this.lblTextIcon.Image=plugin.Images[ImageStore.ImageListEnum.VarText].GetThumbnailImage(wh,wh,null,(IntPtr)0);
		}

		/// <summary>
		/// Translate the user control.
		/// </summary>
		private void InitLang()
		{
			lblContaining.Text		=	T.Get("%COMMON.FILTER_SEARCH%", "Search");
		}
		#endregion Private&Protected methods

		#region Windows Form Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.txtContaining = new System.Windows.Forms.TextBox();
			this.lblTextIcon = new System.Windows.Forms.Label();
			this.lblContaining = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// txtContaining
			// 
			this.txtContaining.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.txtContaining.Location = new System.Drawing.Point(120, 3);
			this.txtContaining.Name = "txtContaining";
			this.txtContaining.Size = new System.Drawing.Size(269, 20);
			this.txtContaining.TabIndex = 32;
			this.txtContaining.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txtContaining.TextChanged += new System.EventHandler(this.txtContaining_TextChanged);
			// 
			// lblTextIcon
			// 
			this.lblTextIcon.ImageKey = "StartWith";
			this.lblTextIcon.Location = new System.Drawing.Point(19, 3);
			this.lblTextIcon.Name = "lblTextIcon";
			this.lblTextIcon.Size = new System.Drawing.Size(23, 23);
			this.lblTextIcon.TabIndex = 34;
			// 
			// lblContaining
			// 
			this.lblContaining.ImageKey = "StartWith";
			this.lblContaining.Location = new System.Drawing.Point(48, 0);
			this.lblContaining.Name = "lblContaining";
			this.lblContaining.Size = new System.Drawing.Size(66, 24);
			this.lblContaining.TabIndex = 35;
			this.lblContaining.Text = "*Containing:";
			this.lblContaining.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// VarFilterControlReduced
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.lblTextIcon);
			this.Controls.Add(this.lblContaining);
			this.Controls.Add(this.txtContaining);
			this.Name = "VarFilterControlReduced";
			this.Size = new System.Drawing.Size(790, 27);
			this.Load += new System.EventHandler(this.VarFilterControl_Load);
			this.Resize += new System.EventHandler(this.VarFilterControl_Resize);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion


	}
}
