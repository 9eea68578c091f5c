/*
 * Lets the user pick a .fwp firmware file: the upload logic reads its version and up to three
 * compatible hardware entries into labels, and moving on is enabled only when the file reads
 * successfully. On load, a filename the logic already holds is read again, so coming back to this
 * step keeps the earlier selection. The two radio buttons write the chosen transport into the
 * shared logic object. Moving on also refreshes and checks the COM port, showing an error box when
 * it is invalid.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO.Ports;

namespace MpxProUploadFW.Steps
{
    /// <summary>
    /// Allow to select firmware to upload
    /// </summary>
    public class SelectFWControl : StepControl
    {

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public SelectFWControl()
        {
            // Initialize
            InitializeComponent();
           
            // This is the step
            step = StepsEnum.SelectFW;
        }

        #endregion

        #region Language

        /// <summary>
        /// Initialize language
        /// </summary>
        private void InitLang()
        {
            lblFilename.Text = T.Get("%UPLOADFW.SELECTFWFILEEX%", "Select filename containing firmware to use for update");
            gbxInfo.Text = T.Get("%UPLOADFW.FWINFO%", "Firmware information");
            // The info labels start blank; UpdateInfo fills them once a file is read.
            lblHW1.Text = "";
            lblHW2.Text = "";
            lblHW3.Text = "";
            lblHWSupported.Text = "";
            lblFWVersion.Text = "";
            lblProtocol.Text = T.Get("%UPLOADFW.PROTOCOL%", "Protocol");
            radRs485.Text = T.Get("%UPLOADFW.RS485%", "Rs485 (Front Connector)");
            radTLan.Text = T.Get("%UPLOADFW.TLAN%", "TLan (Rear Connector)");
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Update info of currently selected file.
        /// </summary>
        private void UpdateInfo(string filename)
        {
            // On success the info labels and filename box are filled and moving on is enabled; on
            // failure the filename box is cleared so no stale path remains, and moving on is
            // blocked.
            UploadLogic.FWInfo info;
            if (logic.GetFirmwareInfo(filename, out info))
            {
                // Status
                lblFWVersion.Text = T.Get("%UPLOADFW.FWVER%", "Firmware version : {0}", logic.GetFormattedFWVersion(info.FWVersion));

                // Hw Supported
                int nHw = 0;
                // A null hardware list counts as zero entries, and at most three are shown: two
                // entries fill lblHW1 and lblHW2 and blank lblHW3. CompatibleHWDescriptions is
                // read at the same indexes, so it must be at least as long as CompatibleHW.
                if (info.CompatibleHW != null) nHw = info.CompatibleHW.Length;
                if (nHw > 0) lblHW1.Text = info.CompatibleHW[0].ToString() + " - " + info.CompatibleHWDescriptions[0]; else lblHW1.Text = "";
                if (nHw > 1) lblHW2.Text = info.CompatibleHW[1].ToString()+ " - " + info.CompatibleHWDescriptions[1]; else lblHW2.Text = "";
                if (nHw > 2) lblHW3.Text = info.CompatibleHW[2].ToString() + " - " + info.CompatibleHWDescriptions[2]; else lblHW3.Text = "";

                // File name
                txtFilename.Text = filename;

                // Can go next
                SetButtons(false, true, false);
            }
            else
            {
                // Status
                lblFWVersion.Text = T.Get("%UPLOADFW.UNABLEREADFILE%", "Unable to read file.");
                lblHW1.Text = "";
                lblHW2.Text = "";
                lblHW3.Text = "";

                // File name
                txtFilename.Text = "";

                // Can't go next
                SetButtons(false, false, false);
            }
        }

        /// <summary>
        /// Check port
        /// </summary>
        /// <returns>true if ok</returns>
        private bool CheckPort()
        {
            // Wait cursor
            Cursor.Current = Cursors.WaitCursor;

            // Init
            bool blnOk = false;

            // Update port with com port read in config file
            if (UpdatePort != null) UpdatePort();

            // Check port
            if (logic.CheckPort()) blnOk = true;
            else MessageBox.Show(T.Get("%UPLOADFW.INVALIDCOM%", "Invalid COM port. Please choose a valid COM port."), T.Get("%UPLOADFW.INVALIDCOMTITLE%", "Invalid COM port"), MessageBoxButtons.OK, MessageBoxIcon.Error);

            // True only when logic.CheckPort accepts the port just refreshed through UpdatePort;
            // on failure the error box has already been shown.
            return blnOk;
        }

        #endregion

        #region Controls Events


        /// <summary>
        /// Initial step loading
        /// </summary>
        private void SelectFWControl_Load(object sender, EventArgs e)
        {
            // Init lang
            InitLang();
            
            // Update title
            SetTitle(T.Get("%UPLOADFW.SELECTFW%", "Select Firmware to upload"), Color.LightBlue);

            // Buttons
            SetButtons(false, false, false);

            // Check if file already selected
            if (logic.FwFilename != "") UpdateInfo(logic.FwFilename);
        }


        /// <summary>
        /// Datafile browse button click
        /// </summary>
        private void btnBrowse_Click(object sender, EventArgs e)
        {
            // Select file
            OpenFileDialog dlg = new OpenFileDialog();
            // Only a single existing .fwp file can be chosen, and RestoreDirectory puts the
            // working directory back after the dialog closes.
            dlg.AddExtension = true;
            dlg.CheckFileExists = true;
            dlg.CheckPathExists = true;
            dlg.DefaultExt = "fwp file (*.fwp)|*.fwp";
            dlg.Filter = "fwp file (*.fwp)|*.fwp";
            dlg.Multiselect = false;
            dlg.RestoreDirectory = true;
            dlg.Title = T.Get("%UPLOADFW.SELECTFWFILE%", "Choose firmware file");
            // Cancelling leaves the current selection and button states unchanged.
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                // Get filename
                string filename = dlg.FileName;

                // Update info
                UpdateInfo(filename);
            }
        }

        /// <summary>
        /// Protocol to use selection
        /// </summary>
        private void radRs485_Click(object sender, EventArgs e)
        {
            // Only the radio button that ends up checked writes its protocol into the shared
            // logic; Rs485 is the one checked at design time.
            if (radRs485.Checked) logic.Protocol = UploadLogic.Protocols.Rs485;
        }

        /// <summary>
        /// Protocol to use selection
        /// </summary>
        private void radTLan_Click(object sender, EventArgs e)
        {
            if (radTLan.Checked) logic.Protocol = UploadLogic.Protocols.TLan;
        }
      
        #endregion

        #region Overrides

        /// <summary>
        /// Can go next, check com port available
        /// </summary>
        protected override bool CanGoNext()
        {
            bool blnOk = false;
            // The && short-circuits, so the port refresh and its possible error box happen only
            // when the base class already allows moving on.
            if (base.CanGoNext() && CheckPort()) blnOk = true;
            return blnOk;
        }

        #endregion

        #region Fields

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TextBox txtFilename;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.Label lblFilename;
        private System.Windows.Forms.GroupBox gbxInfo;
        private System.Windows.Forms.Label lblHWSupported;
        private System.Windows.Forms.Label lblFWVersion;
        private System.Windows.Forms.Label lblHW3;
        private System.Windows.Forms.Label lblHW2;
        private System.Windows.Forms.Label lblHW1;
        private System.Windows.Forms.Label lblProtocol;
        private System.Windows.Forms.RadioButton radRs485;
        private System.Windows.Forms.RadioButton radTLan;

        #endregion

        #region Component Designer

        protected override void Dispose( bool disposing )
        {
            if( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Rs485 starts checked, and InitLang replaces the '*'-prefixed texts when the control
        /// loads.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtFilename = new System.Windows.Forms.TextBox();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.lblFilename = new System.Windows.Forms.Label();
            this.gbxInfo = new System.Windows.Forms.GroupBox();
            this.lblHW3 = new System.Windows.Forms.Label();
            this.lblHW2 = new System.Windows.Forms.Label();
            this.lblHW1 = new System.Windows.Forms.Label();
            this.lblHWSupported = new System.Windows.Forms.Label();
            this.lblFWVersion = new System.Windows.Forms.Label();
            this.lblProtocol = new System.Windows.Forms.Label();
            this.radRs485 = new System.Windows.Forms.RadioButton();
            this.radTLan = new System.Windows.Forms.RadioButton();
            this.gbxInfo.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtFilename
            // 
            this.txtFilename.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txtFilename.Location = new System.Drawing.Point(66, 124);
            this.txtFilename.Name = "txtFilename";
            this.txtFilename.Size = new System.Drawing.Size(323, 20);
            this.txtFilename.TabIndex = 1;
            // 
            // btnBrowse
            // 
            this.btnBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBrowse.Location = new System.Drawing.Point(393, 124);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(36, 20);
            this.btnBrowse.TabIndex = 2;
            this.btnBrowse.Text = "...";
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // lblFilename
            // 
            this.lblFilename.AutoSize = true;
            this.lblFilename.Location = new System.Drawing.Point(63, 108);
            this.lblFilename.Name = "lblFilename";
            this.lblFilename.Size = new System.Drawing.Size(260, 13);
            this.lblFilename.TabIndex = 3;
            this.lblFilename.Text = "*Select filename containing firmware to use for update";
            // 
            // gbxInfo
            // 
            this.gbxInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.gbxInfo.Controls.Add(this.lblHW3);
            this.gbxInfo.Controls.Add(this.lblHW2);
            this.gbxInfo.Controls.Add(this.lblHW1);
            this.gbxInfo.Controls.Add(this.lblHWSupported);
            this.gbxInfo.Controls.Add(this.lblFWVersion);
            this.gbxInfo.Location = new System.Drawing.Point(69, 163);
            this.gbxInfo.Name = "gbxInfo";
            this.gbxInfo.Size = new System.Drawing.Size(360, 87);
            this.gbxInfo.TabIndex = 4;
            this.gbxInfo.TabStop = false;
            this.gbxInfo.Text = "*Firmware information";
            // 
            // lblHW3
            // 
            this.lblHW3.AutoSize = true;
            this.lblHW3.Location = new System.Drawing.Point(134, 68);
            this.lblHW3.Name = "lblHW3";
            this.lblHW3.Size = new System.Drawing.Size(11, 13);
            this.lblHW3.TabIndex = 4;
            this.lblHW3.Text = "*";
            // 
            // lblHW2
            // 
            this.lblHW2.AutoSize = true;
            this.lblHW2.Location = new System.Drawing.Point(134, 55);
            this.lblHW2.Name = "lblHW2";
            this.lblHW2.Size = new System.Drawing.Size(11, 13);
            this.lblHW2.TabIndex = 3;
            this.lblHW2.Text = "*";
            // 
            // lblHW1
            // 
            this.lblHW1.AutoSize = true;
            this.lblHW1.Location = new System.Drawing.Point(134, 42);
            this.lblHW1.Name = "lblHW1";
            this.lblHW1.Size = new System.Drawing.Size(11, 13);
            this.lblHW1.TabIndex = 2;
            this.lblHW1.Text = "*";
            // 
            // lblHWSupported
            // 
            this.lblHWSupported.AutoSize = true;
            this.lblHWSupported.Location = new System.Drawing.Point(15, 42);
            this.lblHWSupported.Name = "lblHWSupported";
            this.lblHWSupported.Size = new System.Drawing.Size(113, 13);
            this.lblHWSupported.TabIndex = 1;
            this.lblHWSupported.Text = "*Hardware supported :";
            // 
            // lblFWVersion
            // 
            this.lblFWVersion.AutoSize = true;
            this.lblFWVersion.Location = new System.Drawing.Point(15, 16);
            this.lblFWVersion.Name = "lblFWVersion";
            this.lblFWVersion.Size = new System.Drawing.Size(99, 13);
            this.lblFWVersion.TabIndex = 0;
            this.lblFWVersion.Text = "*Firmware version : ";
            // 
            // lblProtocol
            // 
            this.lblProtocol.AutoSize = true;
            this.lblProtocol.Location = new System.Drawing.Point(66, 268);
            this.lblProtocol.Name = "lblProtocol";
            this.lblProtocol.Size = new System.Drawing.Size(56, 13);
            this.lblProtocol.TabIndex = 5;
            this.lblProtocol.Text = "*Protocol :";
            // 
            // radRs485
            // 
            this.radRs485.AutoSize = true;
            this.radRs485.Checked = true;
            this.radRs485.Location = new System.Drawing.Point(182, 256);
            this.radRs485.Name = "radRs485";
            this.radRs485.Size = new System.Drawing.Size(145, 17);
            this.radRs485.TabIndex = 6;
            this.radRs485.TabStop = true;
            this.radRs485.Text = "*Rs485 (Front Connector)";
            this.radRs485.UseVisualStyleBackColor = true;
            this.radRs485.Click += new System.EventHandler(this.radRs485_Click);
            // 
            // radTLan
            // 
            this.radTLan.AutoSize = true;
            this.radTLan.Location = new System.Drawing.Point(182, 279);
            this.radTLan.Name = "radTLan";
            this.radTLan.Size = new System.Drawing.Size(138, 17);
            this.radTLan.TabIndex = 7;
            this.radTLan.Text = "*TLan (Rear Connector)";
            this.radTLan.UseVisualStyleBackColor = true;
            this.radTLan.Click += new System.EventHandler(this.radTLan_Click);
            // 
            // SelectFWControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.radTLan);
            this.Controls.Add(this.radRs485);
            this.Controls.Add(this.lblProtocol);
            this.Controls.Add(this.gbxInfo);
            this.Controls.Add(this.lblFilename);
            this.Controls.Add(this.btnBrowse);
            this.Controls.Add(this.txtFilename);
            this.Name = "SelectFWControl";
            this.Load += new System.EventHandler(this.SelectFWControl_Load);
            this.Controls.SetChildIndex(this.txtFilename, 0);
            this.Controls.SetChildIndex(this.btnBrowse, 0);
            this.Controls.SetChildIndex(this.lblFilename, 0);
            this.Controls.SetChildIndex(this.gbxInfo, 0);
            this.Controls.SetChildIndex(this.lblProtocol, 0);
            this.Controls.SetChildIndex(this.radRs485, 0);
            this.Controls.SetChildIndex(this.radTLan, 0);
            this.gbxInfo.ResumeLayout(false);
            this.gbxInfo.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        
    }
}
