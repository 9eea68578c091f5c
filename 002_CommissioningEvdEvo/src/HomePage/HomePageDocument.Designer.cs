namespace CommissioningEvdEvo.HomePage
{
    partial class HomePageDocument
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        void System.IDisposable.Dispose()
        {
            for (int ix = components.Components.Count - 1; ix >= 0; ix--)
            {
                System.ComponentModel.IComponent item = components.Components[ix];
                item.Dispose();
            }

            // Be a good boy and clear up the list of children.
            components = new System.ComponentModel.Container();
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CommissioningEvdEvo.HomePage.HomePageDocument));
            this.picPribero = new System.Windows.Forms.PictureBox();
            this.panLoad = new CSharpCustomPanelControl.CustomPanel();
            this.gbxLoad = new System.Windows.Forms.Label();
            this.panLoadi = new CSharpCustomPanelControl.CustomPanel();
            this.radDirectRs485 = new System.Windows.Forms.RadioButton();
            this.radDirectTLan = new System.Windows.Forms.RadioButton();
            this.usrSearch = new CommissioningEvdEvo.ModelSelection();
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
            this.picPribero.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.picPribero.Dock = System.Windows.Forms.DockStyle.Top;
            this.picPribero.Location = new System.Drawing.Point(0, 0);
            this.picPribero.Name = "picPribero";
            this.picPribero.Size = new System.Drawing.Size(883, 65);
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
            this.panLoad.CurveMode = CSharpCustomPanelControl.CornerCurveMode.TopAndBottom;
            this.panLoad.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panLoad.GradientMode = CSharpCustomPanelControl.LinearGradientMode.Vertical;
            this.panLoad.Location = new System.Drawing.Point(3, 3);
            this.panLoad.Name = "panLoad";
            this.panLoad.Size = new System.Drawing.Size(435, 579);
            this.panLoad.TabIndex = 18;
            this.panLoad.Text = "*File 2CF - Variables definitions";
            // 
            // gbxLoad
            // 
            this.gbxLoad.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.gbxLoad.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbxLoad.ForeColor = System.Drawing.Color.White;
            this.gbxLoad.Location = new System.Drawing.Point(72, 2);
            this.gbxLoad.Name = "gbxLoad";
            this.gbxLoad.Size = new System.Drawing.Size(360, 15);
            this.gbxLoad.TabIndex = 15;
            this.gbxLoad.Text = "*Loading Device Information";
            this.gbxLoad.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // panLoadi
            // 
            this.panLoadi.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panLoadi.BackColor = System.Drawing.Color.White;
            this.panLoadi.BackColor2 = System.Drawing.Color.Gainsboro;
            this.panLoadi.Controls.Add(this.radDirectRs485);
            this.panLoadi.Controls.Add(this.radDirectTLan);
            this.panLoadi.Controls.Add(this.usrSearch);
            this.panLoadi.Controls.Add(this.lblFW);
            this.panLoadi.Controls.Add(this.radTxt);
            this.panLoadi.Controls.Add(this.lblLoad);
            this.panLoadi.Curvature = 15;
            this.panLoadi.CurveMode = CSharpCustomPanelControl.CornerCurveMode.TopAndBottom;
            this.panLoadi.GradientMode = CSharpCustomPanelControl.LinearGradientMode.Horizontal;
            this.panLoadi.Location = new System.Drawing.Point(3, 18);
            this.panLoadi.Name = "panLoadi";
            this.panLoadi.Size = new System.Drawing.Size(429, 558);
            this.panLoadi.TabIndex = 13;
            this.panLoadi.Text = "*File 2CF - Variables definitions";
            // 
            // radDirectRs485
            // 
            this.radDirectRs485.AutoSize = true;
            this.radDirectRs485.Location = new System.Drawing.Point(17, 38);
            this.radDirectRs485.Name = "radDirectRs485";
            this.radDirectRs485.Size = new System.Drawing.Size(174, 17);
            this.radDirectRs485.TabIndex = 26;
            this.radDirectRs485.TabStop = true;
            this.radDirectRs485.Text = "*Serial Rs485 (Front Connector)";
            this.radDirectRs485.UseVisualStyleBackColor = true;
            this.radDirectRs485.CheckedChanged += new System.EventHandler(this.rad_CheckedChanged);
            this.radDirectRs485.Click += new System.EventHandler(this.rad_Click);
            // 
            // radDirectTLan
            // 
            this.radDirectTLan.AutoSize = true;
            this.radDirectTLan.Location = new System.Drawing.Point(17, 61);
            this.radDirectTLan.Name = "radDirectTLan";
            this.radDirectTLan.Size = new System.Drawing.Size(86, 17);
            this.radDirectTLan.TabIndex = 24;
            this.radDirectTLan.TabStop = true;
            this.radDirectTLan.Text = "*Serial TLAN";
            this.radDirectTLan.UseVisualStyleBackColor = true;
            this.radDirectTLan.CheckedChanged += new System.EventHandler(this.rad_CheckedChanged);
            this.radDirectTLan.Click += new System.EventHandler(this.rad_Click);
            // 
            // usrSearch
            // 
            this.usrSearch.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.usrSearch.Location = new System.Drawing.Point(17, 114);
            this.usrSearch.Margin = new System.Windows.Forms.Padding(4);
            this.usrSearch.ModelName = "";
            this.usrSearch.ModManager = null;
            this.usrSearch.Name = "usrSearch";
            this.usrSearch.Size = new System.Drawing.Size(398, 179);
            this.usrSearch.TabIndex = 0;
            this.usrSearch.OnSelected += new OnSelectedDelegate(this.usrSearch_OnSelected);
            // 
            // lblFW
            // 
            this.lblFW.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblFW.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFW.ForeColor = System.Drawing.Color.DarkRed;
            this.lblFW.Location = new System.Drawing.Point(14, 514);
            this.lblFW.Name = "lblFW";
            this.lblFW.Size = new System.Drawing.Size(401, 34);
            this.lblFW.TabIndex = 22;
            this.lblFW.Text = "*Current Firmware version: 1.0 (latest)";
            this.lblFW.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // radTxt
            // 
            this.radTxt.AutoSize = true;
            this.radTxt.Location = new System.Drawing.Point(17, 84);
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
            this.lblLoad.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLoad.Location = new System.Drawing.Point(14, 10);
            this.lblLoad.Name = "lblLoad";
            this.lblLoad.Size = new System.Drawing.Size(169, 13);
            this.lblLoad.TabIndex = 14;
            this.lblLoad.Text = "*Choose Information Source ";
            // 
            // tableLayoutPan
            // 
            this.tableLayoutPan.ColumnCount = 2;
            this.tableLayoutPan.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPan.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPan.Controls.Add(this.panLoad, 0, 0);
            this.tableLayoutPan.Controls.Add(this.panAccessLevel, 1, 0);
            this.tableLayoutPan.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPan.Location = new System.Drawing.Point(0, 65);
            this.tableLayoutPan.Name = "tableLayoutPan";
            this.tableLayoutPan.RowCount = 1;
            this.tableLayoutPan.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 360F));
            this.tableLayoutPan.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 90F));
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
            this.panAccessLevel.CurveMode = CSharpCustomPanelControl.CornerCurveMode.Bottom;
            this.panAccessLevel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panAccessLevel.GradientMode = CSharpCustomPanelControl.LinearGradientMode.ForwardDiagonal;
            this.panAccessLevel.Location = new System.Drawing.Point(444, 3);
            this.panAccessLevel.Name = "panAccessLevel";
            this.panAccessLevel.Size = new System.Drawing.Size(436, 579);
            this.panAccessLevel.TabIndex = 21;
            this.panAccessLevel.Text = "*File 2CF - Variables definitions";
            // 
            // gbxAccessLevel
            // 
            this.gbxAccessLevel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbxAccessLevel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbxAccessLevel.ForeColor = System.Drawing.Color.White;
            this.gbxAccessLevel.Location = new System.Drawing.Point(0, 2);
            this.gbxAccessLevel.Name = "gbxAccessLevel";
            this.gbxAccessLevel.Size = new System.Drawing.Size(356, 16);
            this.gbxAccessLevel.TabIndex = 17;
            this.gbxAccessLevel.Text = "*Access Level";
            // 
            // panAccessLeveli
            // 
            this.panAccessLeveli.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panAccessLeveli.BackColor2 = System.Drawing.Color.Gainsboro;
            this.panAccessLeveli.Controls.Add(this.chkAutologon);
            this.panAccessLeveli.Controls.Add(this.pbrNrAvailableVariables);
            this.panAccessLeveli.Controls.Add(this.lblNrAvailableVariables);
            this.panAccessLeveli.Controls.Add(this.lblAccessLevel);
            this.panAccessLeveli.Controls.Add(this.cbxAccessLevel);
            this.panAccessLeveli.Curvature = 15;
            this.panAccessLeveli.CurveMode = CSharpCustomPanelControl.CornerCurveMode.Bottom;
            this.panAccessLeveli.GradientMode = CSharpCustomPanelControl.LinearGradientMode.Horizontal;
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
            this.pbrNrAvailableVariables.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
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
            this.lblAccessLevel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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


        #endregion


        private System.Windows.Forms.PictureBox picPribero;
        private CSharpCustomPanelControl.CustomPanel panLoad;
        private CSharpCustomPanelControl.CustomPanel panLoadi;
        private ModelSelection usrSearch;
        private System.Windows.Forms.Label lblLoad;
        private System.Windows.Forms.ToolTip tip;
        private System.Windows.Forms.Label gbxLoad;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPan;
        private System.Windows.Forms.CheckBox chkAutologon;
        private CSharpCustomPanelControl.CustomPanel panAccessLevel;
        private System.Windows.Forms.Label gbxAccessLevel;
        private System.Windows.Forms.Label lblFW;
        private System.Windows.Forms.RadioButton radTxt;
        private CSharpCustomPanelControl.CustomPanel panAccessLeveli;
        private System.Windows.Forms.Label lblAccessLevel;
        private System.Windows.Forms.ComboBox cbxAccessLevel;
        private System.Windows.Forms.ProgressBar pbrNrAvailableVariables;
        private System.Windows.Forms.Label lblNrAvailableVariables;
        private System.Windows.Forms.RadioButton radDirectTLan;
        private System.Windows.Forms.RadioButton radDirectRs485;
    }
}
