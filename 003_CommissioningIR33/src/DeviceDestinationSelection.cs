/*
 * Lets the user choose the key or the device as the write target. The caller sets Destination
 * before showing the form. On Load the texts are translated and UpdateView checks the matching
 * radio button, which fires rad_CheckedChanged. From then on Destination and ComPort follow
 * whichever radio is checked, and the advice label is rebuilt each time. The caller then reads
 * DialogResult (OK from Continue, Cancel from Cancel), Destination and ComPort.
 */
using static CommissioningIR33.Config;
using static CommissioningIR33.Config.Store;

namespace CommissioningIR33
{
	/// <summary>
	/// Asks where to write: the key or the device (MPXPro's dialog with IR33's two destinations).
	/// </summary>
	public class DeviceDestinationSelection : System.Windows.Forms.Form
	{
		private DataOption destination;
		
		/// <summary>
		/// Read by UpdateView on Load to pick the starting radio button; a value matching neither
		/// Key nor Device leaves both buttons unchecked.
		/// </summary>
		public Config.Store.DataOption Destination
		{
			get { return destination; }
			set { destination = value; }
		}
		
		/// <summary>
		/// Assigned only in rad_CheckedChanged, so it stays null until a radio button becomes
		/// checked, either by UpdateView on Load or by the user.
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
		private System.Windows.Forms.RadioButton radKey;
		private System.Windows.Forms.RadioButton radDevice;
		
		public DeviceDestinationSelection()
		{
			InitializeComponent();
		}
		
		private void InitLang()
		{
			radKey.Text = T.Get("%HOME.KEY%", "Key E2PROM");
			radDevice.Text = T.Get("%HOME.DEVICE%", "Device");
			btnCancel.Text = T.Get("%COMMON.CANCEL%", "Cancel");
			btnContinue.Text = T.Get("%COMMON.OK%", "Ok");
			this.Text = T.Get("%COMMON.DEVICEDESTINATION%", "Device destination");
			this.Name = "";
		}
		
		private void UpdateView()
		{
			string destinationDesc = "";
			string port = "";
			// Checking a radio button here fires rad_CheckedChanged, which calls UpdateView again;
			// that second pass finds the button already checked, so no further event follows.
			switch(destination)
			{
				case DataOption.Key:
					radKey.Checked = true;
					destinationDesc = radKey.Text;
					port = ConfigStore.CommunicationPortKey;
					break;
				case DataOption.Device:
					radDevice.Checked = true;
					destinationDesc = radDevice.Text;
					port = ConfigStore.CommunicationPortDevice;
					break;
			}
			// {0} is the checked radio's translated text and {1} the port read from ConfigStore,
			// so InitLang must run first for the label to carry translated names.
			lblAdvice.Text = string.Format(T.Get("%COMMON.DESTINATIONADVICE%", "Current destination device is {0} through {1}. If you prefer to change destination use above controls otherwise click CONTINUE."), destinationDesc, port);
		}
		
		private void DeviceDestinationSelection_Load(object sender, System.EventArgs e)
		{
			InitLang();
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
			this.radKey = new System.Windows.Forms.RadioButton();
			this.radDevice = new System.Windows.Forms.RadioButton();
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
			// radKey
			// 
			this.radKey.AutoSize = true;
			this.radKey.Location = new System.Drawing.Point(46, 111);
			this.radKey.Name = "radKey";
			this.radKey.Size = new System.Drawing.Size(47, 17);
			this.radKey.TabIndex = 7;
			this.radKey.Text = "*Key";
			this.radKey.UseVisualStyleBackColor = true;
			this.radKey.CheckedChanged += new System.EventHandler(this.rad_CheckedChanged);
			// 
			// radDevice
			// 
			this.radDevice.AutoSize = true;
			this.radDevice.Location = new System.Drawing.Point(46, 134);
			this.radDevice.Name = "radDevice";
			this.radDevice.Size = new System.Drawing.Size(174, 17);
			this.radDevice.TabIndex = 9;
			this.radDevice.Text = "*Device";
			this.radDevice.UseVisualStyleBackColor = true;
			this.radDevice.CheckedChanged += new System.EventHandler(this.rad_CheckedChanged);
			// 
			// DeviceDestinationSelection
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(247, 221);
			this.ControlBox = false;
			this.Controls.Add(this.radDevice);
			this.Controls.Add(this.radKey);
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
		
		private void rad_CheckedChanged(object sender, System.EventArgs e)
		{
			// Select destination about radiobutton selection
			if(radKey.Checked)
			{
				destination = DataOption.Key;
				comPort = ConfigStore.CommunicationPortKey;
			}
			else if(radDevice.Checked)
			{
				destination = DataOption.Device;
				comPort = ConfigStore.CommunicationPortDevice;
			}
			UpdateView();
		}
		
	}
}
