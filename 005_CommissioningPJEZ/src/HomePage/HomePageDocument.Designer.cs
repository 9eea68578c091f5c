using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CommissioningCommon;
using GUIEngine.WorkBench;

namespace CommissioningPJEZ.HomePage
{
	public partial class HomePageDocument
	{
		private System.ComponentModel.IContainer components;
		private CSharpCustomPanelControl.CustomPanel panLoadi;
		private PictureBox picPribero;
		private CSharpCustomPanelControl.CustomPanel panLoad;
		private System.Windows.Forms.Label lblLoad;
		private ModelSelection usrSearch;
		private System.Windows.Forms.Label gbxLoad;
		private ToolTip tip;
		private TableLayoutPanel tableLayoutPan;
		private RadioButton radTxt;
		private Label lblFW;
		private CSharpCustomPanelControl.CustomPanel panAccessLevel;
		private System.Windows.Forms.Label gbxAccessLevel;
		private CSharpCustomPanelControl.CustomPanel panAccessLeveli;
		private System.Windows.Forms.CheckBox chkAutologon;
		private ProgressBar pbrNrAvailableVariables;
		private System.Windows.Forms.Label lblNrAvailableVariables;
		private System.Windows.Forms.Label lblAccessLevel;
		private System.Windows.Forms.ComboBox cbxAccessLevel;
		private RadioButton radDirectKey;

		#region IContainer Membri di

		void IContainer.Add(IComponent component, string name)
		{
			components.Add(component, name);
		}

		void IContainer.Add(IComponent component)
		{
			components.Add(component);
		}

		ComponentCollection IContainer.Components
		{
			get
			{
				IComponent[] componenetsArray = new IComponent[components.Components.Count];

				components.Components.CopyTo(componenetsArray, 0);
				return new System.ComponentModel.ComponentCollection(componenetsArray);
			}
		}

		void IContainer.Remove(IComponent component)
		{
			components.Remove(component);
		}

		#endregion

		#region IDisposable Membri di

		void IDisposable.Dispose()
		{
			for (int i = components.Components.Count - 1; i >= 0; i--)
			{
				IComponent comp = components.Components[i];
				comp.Dispose();
			}

			components = new Container();
		}

		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HomePageDocument));

			this.picPribero = new PictureBox();
			this.panLoad = new CSharpCustomPanelControl.CustomPanel();
			this.gbxLoad = new System.Windows.Forms.Label();
			this.panLoadi = new CSharpCustomPanelControl.CustomPanel();
			this.radDirectKey = new RadioButton();
			this.usrSearch = new ModelSelection();
			this.lblFW = new System.Windows.Forms.Label();
			this.radTxt = new System.Windows.Forms.RadioButton();
			this.lblLoad = new System.Windows.Forms.Label();
			this.tip = new System.Windows.Forms.ToolTip(this.components);
			this.tableLayoutPan = new System.Windows.Forms.TableLayoutPanel();
			this.panAccessLevel = new CSharpCustomPanelControl.CustomPanel();
			this.gbxAccessLevel = new System.Windows.Forms.Label();
			this.panAccessLeveli = new CSharpCustomPanelControl.CustomPanel();
			this.chkAutologon = new System.Windows.Forms.CheckBox();
			this.pbrNrAvailableVariables = new System.Windows.Forms.ProgressBar();
			this.lblNrAvailableVariables = new System.Windows.Forms.Label();
			this.lblAccessLevel = new System.Windows.Forms.Label();
			this.cbxAccessLevel = new System.Windows.Forms.ComboBox();
			((System.ComponentModel.ISupportInitialize)(this.picPribero)).BeginInit();
			this.panLoad.SuspendLayout();
			this.panLoadi.SuspendLayout();
			this.tableLayoutPan.SuspendLayout();
			this.panAccessLevel.SuspendLayout();
			this.panAccessLeveli.SuspendLayout();
			this.SuspendLayout();
			// 
			// picPribero
			// 
			this.picPribero.BackColor = System.Drawing.Color.White;
			this.picPribero.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("picPribero.BackgroundImage")));
			this.picPribero.BackgroundImageLayout = ImageLayout.None;
			this.picPribero.Dock = DockStyle.Top;
			this.picPribero.Location = new Point(0, 0);
			this.picPribero.Name = "picPribero";
			this.picPribero.Size = new Size(883, 65);
			this.picPribero.TabIndex = 17;
			this.picPribero.TabStop = false;
			// 
			// panLoad
			// 
			this.panLoad.BackColor = System.Drawing.Color.Gray;
			this.panLoad.BackColor2 = System.Drawing.Color.Gray;
			this.panLoad.Controls.Add(this.gbxLoad);
			this.panLoad.Controls.Add(this.panLoadi);
			this.panLoad.Curvature = 15;
			this.panLoad.CurveMode = ((CSharpCustomPanelControl.CornerCurveMode)(CSharpCustomPanelControl.CornerCurveMode.TopLeft));
			this.panLoad.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panLoad.GradientMode = ((CSharpCustomPanelControl.LinearGradientMode)(CSharpCustomPanelControl.LinearGradientMode.ForwardDiagonal));
			this.panLoad.Location = new System.Drawing.Point(3, 3);
			this.panLoad.Name = "panLoad";
			this.panLoad.Size = new System.Drawing.Size(435, 579);
			this.panLoad.TabIndex = 18;
			this.panLoad.Text = "*File 2CF - Variables definitions";
			// 
			// gbxLoad
			// 
			this.gbxLoad.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
			this.gbxLoad.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
			this.gbxLoad.ForeColor = System.Drawing.Color.White;
			this.gbxLoad.Location = new System.Drawing.Point(72, 2);
			this.gbxLoad.Name = "gbxLoad";
			this.gbxLoad.Size = new System.Drawing.Size(360, 14);
			this.gbxLoad.TabIndex = 15;
			this.gbxLoad.Text = "*Loading Device Information";
			this.gbxLoad.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// panLoadi
			// 
			this.panLoadi.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) 
            | AnchorStyles.Left) 
            | AnchorStyles.Right)));
			this.panLoadi.BackColor = System.Drawing.Color.White;
			this.panLoadi.BackColor2 = System.Drawing.Color.Gainsboro;
			this.panLoadi.Controls.Add(this.radDirectKey);
			this.panLoadi.Controls.Add(this.usrSearch);
			this.panLoadi.Controls.Add(this.lblFW);
			this.panLoadi.Controls.Add(this.radTxt);
			this.panLoadi.Controls.Add(this.lblLoad);
			this.panLoadi.Curvature = 15;
			this.panLoadi.CurveMode = ((CSharpCustomPanelControl.CornerCurveMode)(CSharpCustomPanelControl.CornerCurveMode.TopLeft));
			this.panLoadi.GradientMode = ((CSharpCustomPanelControl.LinearGradientMode)(CSharpCustomPanelControl.LinearGradientMode.Vertical));
			this.panLoadi.Location = new System.Drawing.Point(3, 18);
			this.panLoadi.Name = "panLoadi";
			this.panLoadi.Size = new System.Drawing.Size(429, 558);
			this.panLoadi.TabIndex = 13;
			this.panLoadi.Text = "*File 2CF - Variables definitions";
			// 
			// radDirectKey
			// 
			this.radDirectKey.AutoSize = true;
			this.radDirectKey.Location = new System.Drawing.Point(17, 29);
			this.radDirectKey.Name = "radDirectKey";
			this.radDirectKey.Size = new System.Drawing.Size(47, 17);
			this.radDirectKey.TabIndex = 23;
			this.radDirectKey.TabStop = true;
			this.radDirectKey.Text = "*Key";
			this.radDirectKey.UseVisualStyleBackColor = true;
			this.radDirectKey.CheckedChanged += new System.EventHandler(this.rad_CheckedChanged);
			this.radDirectKey.Click += new System.EventHandler(this.rad_Click);
			// 
			// usrSearch
			//
			this.usrSearch.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Left)
			| AnchorStyles.Right))));
			this.usrSearch.Location = new System.Drawing.Point(17, 78);
			this.usrSearch.Margin = new System.Windows.Forms.Padding(4);
			this.usrSearch.ModelName = "";
			this.usrSearch.ModManager = null;
			this.usrSearch.Name = "usrSearch";
			this.usrSearch.Size = new System.Drawing.Size(398, 171);
			this.usrSearch.TabIndex = 0;
			this.usrSearch.OnSelected += new CommissioningPJEZ.OnSelectedDelegate(this.usrSearch_OnSelected);
			// 
			// lblFW
			// 
			this.lblFW.Anchor = ((AnchorStyles)((((AnchorStyles.Bottom | AnchorStyles.Left)
			| AnchorStyles.Right))));
			this.lblFW.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
			this.lblFW.ForeColor = System.Drawing.Color.DarkRed;
			this.lblFW.Location = new System.Drawing.Point(14, 514);
			this.lblFW.Name = "lblFW";
			this.lblFW.Size = new System.Drawing.Size(401, 36);
			this.lblFW.TabIndex = 22;
			this.lblFW.Text = "*Current Firmware version: 1.0 (latest)";
			this.lblFW.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// radTxt
			// 
			this.radTxt.AutoSize = true;
			this.radTxt.Location = new System.Drawing.Point(17, 52);
			this.radTxt.Name = "radTxt";
			this.radTxt.Size = new System.Drawing.Size(142, 17);
			this.radTxt.TabIndex = 16;
			this.radTxt.TabStop = true;
			this.radTxt.Text = "*Device Model Template";
			this.radTxt.UseVisualStyleBackColor = true;
			this.radTxt.CheckedChanged += new System.EventHandler(this.rad_CheckedChanged);
			this.radTxt.Click += new System.EventHandler(this.rad_Click);
			// 
			// lblLoad
			// 
			this.lblLoad.AutoSize = true;
			this.lblLoad.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
			this.lblLoad.Location = new System.Drawing.Point(14, 10);
			this.lblLoad.Name = "lblLoad";
			this.lblLoad.Size = new System.Drawing.Size(169, 13);
			this.lblLoad.TabIndex = 14;
			this.lblLoad.Text = "*Choose Information Source ";
			// 
			// tableLayoutPan
			// 
			this.tableLayoutPan.ColumnCount = 2;
			this.tableLayoutPan.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50.0F));
			this.tableLayoutPan.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50.0F));
			this.tableLayoutPan.Controls.Add(this.panLoad, 0, 0);
			this.tableLayoutPan.Controls.Add(this.panAccessLevel, 1, 0);
			this.tableLayoutPan.Dock = DockStyle.Fill;
			this.tableLayoutPan.Location = new System.Drawing.Point(0, 65);
			this.tableLayoutPan.Name = "tableLayoutPan";
			this.tableLayoutPan.RowCount = 1;
			this.tableLayoutPan.RowStyles.Add(new RowStyle(SizeType.Absolute, 360F));
			this.tableLayoutPan.RowStyles.Add(new RowStyle(SizeType.Absolute, 90F));
			this.tableLayoutPan.Size = new System.Drawing.Size(883, 585);
			this.tableLayoutPan.TabIndex = 23;
			// 
			// panAccessLevel
			// 
			this.panAccessLevel.BackColor = System.Drawing.Color.Gray;
			this.panAccessLevel.BackColor2 = System.Drawing.Color.Gray;
			this.panAccessLevel.Controls.Add(this.gbxAccessLevel);
			this.panAccessLevel.Controls.Add(this.panAccessLeveli);
			this.panAccessLevel.Curvature = 15;
			this.panAccessLevel.CurveMode = ((CSharpCustomPanelControl.CornerCurveMode)(CSharpCustomPanelControl.CornerCurveMode.TopRight));
			this.panAccessLevel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panAccessLevel.GradientMode = ((CSharpCustomPanelControl.LinearGradientMode)(CSharpCustomPanelControl.LinearGradientMode.BackwardDiagonal));
			this.panAccessLevel.Location = new System.Drawing.Point(444, 3);
			this.panAccessLevel.Name = "panAccessLevel";
			this.panAccessLevel.Size = new System.Drawing.Size(436, 579);
			this.panAccessLevel.TabIndex = 21;
			this.panAccessLevel.Text = "*File 2CF - Variables definitions";
			// 
			// gbxAccessLevel
			// 
			this.gbxAccessLevel.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Left)
			| AnchorStyles.Right))));
			this.gbxAccessLevel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
			this.gbxAccessLevel.ForeColor = System.Drawing.Color.White;
			this.gbxAccessLevel.Location = new System.Drawing.Point(0, 2);
			this.gbxAccessLevel.Name = "gbxAccessLevel";
			this.gbxAccessLevel.Size = new System.Drawing.Size(356, 13);
			this.gbxAccessLevel.TabIndex = 17;
			this.gbxAccessLevel.Text = "*Access Level";
			// 
			// panAccessLeveli
			// 
			this.panAccessLeveli.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) 
            | AnchorStyles.Left) 
            | AnchorStyles.Right)));
			this.panAccessLeveli.BackColor2 = System.Drawing.Color.Gainsboro;
			this.panAccessLeveli.Controls.Add(this.chkAutologon);
			this.panAccessLeveli.Controls.Add(this.pbrNrAvailableVariables);
			this.panAccessLeveli.Controls.Add(this.lblNrAvailableVariables);
			this.panAccessLeveli.Controls.Add(this.lblAccessLevel);
			this.panAccessLeveli.Controls.Add(this.cbxAccessLevel);
			this.panAccessLeveli.Curvature = 15;
			this.panAccessLeveli.CurveMode = ((CSharpCustomPanelControl.CornerCurveMode)(CSharpCustomPanelControl.CornerCurveMode.TopRight));
			this.panAccessLeveli.GradientMode = ((CSharpCustomPanelControl.LinearGradientMode)(CSharpCustomPanelControl.LinearGradientMode.Vertical));
			this.panAccessLeveli.Location = new System.Drawing.Point(3, 18);
			this.panAccessLeveli.Name = "panAccessLeveli";
			this.panAccessLeveli.Size = new System.Drawing.Size(430, 558);
			this.panAccessLeveli.TabIndex = 16;
			this.panAccessLeveli.Text = "*Access Level";
			// 
			// chkAutologon
			// 
			this.chkAutologon.AutoSize = true;
			this.chkAutologon.Location = new System.Drawing.Point(149, 29);
			this.chkAutologon.Name = "chkAutologon";
			this.chkAutologon.Size = new System.Drawing.Size(114, 17);
			this.chkAutologon.TabIndex = 20;
			this.chkAutologon.Text = "*Enable Autologon";
			this.chkAutologon.UseVisualStyleBackColor = true;
			this.chkAutologon.Click += new System.EventHandler(this.chkAutologon_Click);
			// 
			// pbrNrAvailableVariables
			// 
			this.pbrNrAvailableVariables.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Left)
			| AnchorStyles.Right))));
			this.pbrNrAvailableVariables.Location = new System.Drawing.Point(15, 78);
			this.pbrNrAvailableVariables.Name = "pbrNrAvailableVariables";
			this.pbrNrAvailableVariables.Size = new System.Drawing.Size(400, 12);
			this.pbrNrAvailableVariables.TabIndex = 19;
			// 
			// lblNrAvailableVariables
			// 
			this.lblNrAvailableVariables.AutoSize = true;
			this.lblNrAvailableVariables.Location = new System.Drawing.Point(12, 62);
			this.lblNrAvailableVariables.Name = "lblNrAvailableVariables";
			this.lblNrAvailableVariables.Size = new System.Drawing.Size(118, 13);
			this.lblNrAvailableVariables.TabIndex = 18;
			this.lblNrAvailableVariables.Text = "*Nr available variables: ";
			// 
			// lblAccessLevel
			// 
			this.lblAccessLevel.AutoSize = true;
			this.lblAccessLevel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
			this.lblAccessLevel.Location = new System.Drawing.Point(12, 9);
			this.lblAccessLevel.Name = "lblAccessLevel";
			this.lblAccessLevel.Size = new System.Drawing.Size(88, 13);
			this.lblAccessLevel.TabIndex = 17;
			this.lblAccessLevel.Text = "*Access Level";
			// 
			// cbxAccessLevel
			// 
			this.cbxAccessLevel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbxAccessLevel.FormattingEnabled = true;
			this.cbxAccessLevel.Location = new System.Drawing.Point(15, 27);
			this.cbxAccessLevel.Name = "cbxAccessLevel";
			this.cbxAccessLevel.Size = new System.Drawing.Size(128, 21);
			this.cbxAccessLevel.TabIndex = 12;
			this.cbxAccessLevel.DropDownClosed += new System.EventHandler(this.cbxAccessLevel_DropDownClosed);
			// 
			// HomePageDocument
			// 
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.tableLayoutPan);
			this.Controls.Add(this.picPribero);
			this.Name = "HomePageDocument";
			this.Size = new System.Drawing.Size(883, 650);
			((System.ComponentModel.ISupportInitialize)(this.picPribero)).EndInit();
			this.panLoad.ResumeLayout(false);
			this.panLoadi.ResumeLayout(false);
			this.panLoadi.PerformLayout();
			this.tableLayoutPan.ResumeLayout(false);
			this.panAccessLevel.ResumeLayout(false);
			this.panAccessLeveli.ResumeLayout(false);
			this.panAccessLeveli.PerformLayout();
			this.ResumeLayout(false);

		}
	}
}
