/*
 * Lets the user confirm or change where data goes: model file, RS485 port or TLAN port. The caller
 * sets Destination before showing the dialog. On Load, UpdateView checks the matching radio button
 * and writes an advice line naming that destination and its ConfigStore value. Checking a button
 * runs rad_CheckedChanged, which stores the destination and port and redraws the advice. Continue
 * and Cancel set DialogResult and close, and the caller then reads Destination and ComPort.
 */
using static CommissioningEvdEvo.Config;
using static CommissioningEvdEvo.Config.Store;

namespace CommissioningEvdEvo
{
	/// <summary>
	/// Where to write: CommissioningMPXPro's dialog over EvdEvo's destinations (model file, RS485,
	/// tLAN) and their ports.
	/// </summary>
	public class DeviceDestinationSelection : System.Windows.Forms.Form
	{
		private DataDestinationOption destination;
		
		public DataDestinationOption Destination
		{
			get { return destination; }
			set { destination = value; }
		}
		
		/// <summary>
		/// Filled only by rad_CheckedChanged, so it stays null until some radio button becomes
		/// checked.
		/// </summary>
		private string comPort;
		
		public string ComPort
		{
			get { return comPort; }
		}
		
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label lblAdvice;
		private System.Windows.Forms.Button btnContinue;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.RadioButton radModel;
		private System.Windows.Forms.RadioButton radTLan;
		private System.Windows.Forms.RadioButton radRs485;
		
		public DeviceDestinationSelection()
		{
			InitializeComponent();
		}
		
		private void InitLang()
		{
			radModel.Text = T.Get("%HOME.MODEL%", "Model file");
			radRs485.Text = T.Get("%HOME.RS485%", "Serial Rs485 (Front Connector)");
			radTLan.Text = T.Get("%HOME.TLAN%", "Serial TLan (Rear Connector)");
			btnCancel.Text = T.Get("%COMMON.CANCEL%", "Cancel");
			btnContinue.Text = T.Get("%COMMON.OK%", "Ok");
			this.Text = T.Get("%COMMON.DEVICEDESTINATION%", "Device destination");
			this.Name = "";
		}
		
		private void UpdateView()
		{
			string destinationDesc = "";
			string port = "";
			// A value outside the three cases leaves every button unchecked and both placeholders
			// empty.
			switch(destination)
			{
				case DataDestinationOption.Model:
					// Checking a button that was unchecked raises CheckedChanged, which sets
					// comPort and calls UpdateView again. That second pass finds the button
					// already checked and raises nothing, so the recursion stops after one level.
					radModel.Checked = true;
					destinationDesc = radModel.Text;
					port = ConfigStore.ModelTxtFile;
					break;
				case DataDestinationOption.Rs485:
					radRs485.Checked = true;
					destinationDesc = radRs485.Text;
					port = ConfigStore.CommunicationPortRS485;
					break;
				case DataDestinationOption.TLAN:
					radTLan.Checked = true;
					destinationDesc = radTLan.Text;
					port = ConfigStore.CommunicationPortTLAN;
					break;
			}
			// For example, with Rs485 on port COM3 the advice reads "Current destination device is
			// Serial Rs485 (Front Connector) through COM3…".
			lblAdvice.Text = string.Format(T.Get("%COMMON.DESTINATIONADVICE%", "Current destination device is {0} through {1}. If you prefer to change destination use above controls otherwise click CONTINUE."), destinationDesc, port);
		}
		
		private void DeviceDestinationSelection_Load(object sender, System.EventArgs e)
		{
			InitLang();
			// InitLang must run first, because UpdateView copies the radio button texts into the
			// advice line.
			UpdateView();
		}

		private void btnContinue_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = System.Windows.Forms.DialogResult.OK;
			Close();
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			Close();
		}
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		
		#region Windows Form Designer generated code
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblAdvice = new System.Windows.Forms.Label();
			this.btnContinue = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.radModel = new System.Windows.Forms.RadioButton();
			this.radTLan = new System.Windows.Forms.RadioButton();
			this.radRs485 = new System.Windows.Forms.RadioButton();
			this.SuspendLayout();
			// 
			// lblAdvice
			// 
			this.lblAdvice.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.lblAdvice.Location = new System.Drawing.Point(12, 9);
			this.lblAdvice.Name = "lblAdvice";
			this.lblAdvice.Size = new System.Drawing.Size(223, 99);
			this.lblAdvice.TabIndex = 0;
			this.lblAdvice.Text = "* Current destination device is key throw COM5. If you prefer to change destinat" +
				"ion use above controls otherwise click CONTINUE.";
			this.lblAdvice.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// btnContinue
			// 
			this.btnContinue.Location = new System.Drawing.Point(12, 180);
			this.btnContinue.Name = "btnContinue";
			this.btnContinue.Size = new System.Drawing.Size(83, 28);
			this.btnContinue.TabIndex = 5;
			this.btnContinue.Text = "*Continue";
			this.btnContinue.UseVisualStyleBackColor = true;
			this.btnContinue.Click += new System.EventHandler(this.btnContinue_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.Location = new System.Drawing.Point(154, 180);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(81, 28);
			this.btnCancel.TabIndex = 6;
			this.btnCancel.Text = "*Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// radModel
			// 
			this.radModel.AutoSize = true;
			this.radModel.Location = new System.Drawing.Point(46, 111);
			this.radModel.Name = "radModel";
			this.radModel.Size = new System.Drawing.Size(47, 17);
			this.radModel.TabIndex = 7;
			this.radModel.Text = "*Model";
			this.radModel.UseVisualStyleBackColor = true;
			this.radModel.CheckedChanged += new System.EventHandler(this.rad_CheckedChanged);
			// 
			// radTLan
			// 
			this.radTLan.AutoSize = true;
			this.radTLan.Location = new System.Drawing.Point(46, 157);
			this.radTLan.Name = "radTLan";
			this.radTLan.Size = new System.Drawing.Size(167, 17);
			this.radTLan.TabIndex = 8;
			this.radTLan.Text = "*Serial TLan (Rear Connector)";
			this.radTLan.UseVisualStyleBackColor = true;
			this.radTLan.CheckedChanged += new System.EventHandler(this.rad_CheckedChanged);
			// 
			// radRs485
			// 
			this.radRs485.AutoSize = true;
			this.radRs485.Location = new System.Drawing.Point(46, 134);
			this.radRs485.Name = "radRs485";
			this.radRs485.Size = new System.Drawing.Size(174, 17);
			this.radRs485.TabIndex = 9;
			this.radRs485.Text = "*Serial Rs485 (Front Connector)";
			this.radRs485.UseVisualStyleBackColor = true;
			this.radRs485.CheckedChanged += new System.EventHandler(this.rad_CheckedChanged);
			// 
			// DeviceDestinationSelection
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(247, 221);
			this.ControlBox = false;
			this.Controls.Add(this.radRs485);
			this.Controls.Add(this.radTLan);
			this.Controls.Add(this.radModel);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnContinue);
			this.Controls.Add(this.lblAdvice);
			this.MinimumSize = new System.Drawing.Size(255, 255);
			this.Name = "DeviceDestinationSelection";
			this.Text = "*Device Destination Selection";
			this.Load += new System.EventHandler(this.DeviceDestinationSelection_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
		
		/// <summary>
		/// All three buttons share this handler. It reads which button is checked rather than the
		/// sender, so the event from the button being unchecked gives the same result.
		/// </summary>
		private void rad_CheckedChanged(object sender, System.EventArgs e)
		{
			// Select destination about radiobutton selection
			if(radModel.Checked)
			{
				destination = DataDestinationOption.Model;
				comPort = ConfigStore.ModelTxtFile;
			}
			else if(radRs485.Checked)
			{
				destination = DataDestinationOption.Rs485;
				comPort = ConfigStore.CommunicationPortRS485;
			}
			else if(radTLan.Checked)
			{
				destination = DataDestinationOption.TLAN;
				comPort = ConfigStore.CommunicationPortTLAN;
			}
			UpdateView();
		}
		
	}
}
