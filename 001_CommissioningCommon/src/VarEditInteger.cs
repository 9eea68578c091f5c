using System;
using System.Drawing;
using System.Windows.Forms;

namespace CommissioningCommon
{
	/// <summary>
	/// Dialog to edit an integer variable between its Min and Max: an up-down box, a text box, a
	/// track bar and a progress bar that follow each other. A typed value out of range makes the
	/// text box blink and disables OK.
	/// </summary>
	public class VarEditInteger : VarEdit
	{
		private System.ComponentModel.IContainer components;
		protected System.Windows.Forms.Label lblMin;
		protected System.Windows.Forms.Label lblMax;
		protected System.Windows.Forms.NumericUpDown nudVal;
		protected System.Windows.Forms.TextBox txtVal;
		protected System.Windows.Forms.ProgressBar pbrVal;
		protected System.Windows.Forms.TrackBar tbrVal;
		private System.Windows.Forms.Timer tmrBlink;

		/// <summary>True while the user types in the text box: its text is not reformatted.</summary>
		protected bool manualEdit = false;
		/// <summary>True while the controls are being updated together, so their events do nothing.</summary>
		protected bool suspendEvents = false;
		protected bool blinking = false;
		/// <summary>Set to end a running blink early.</summary>
		protected bool abortBlink = false;

		private const int BLINKS = 6;
		private int blinkCount;

		#region Constructor & Destructor
		public VarEditInteger() : base()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion Constructor & Destructor

		/// <summary>
		/// Shows the value on every control; a value out of Min..Max is shown as Min.
		/// </summary>
		protected override void SetVal(int val)
		{
			base.SetVal(val);
			if(val<@var.Min || val>@var.Max)
				val=(int)@var.Min;

			lblMin.Text = ((int)@var.Min).ToString();
			lblMax.Text = ((int)@var.Max).ToString();

			nudVal.Minimum = (int)@var.Min;
			nudVal.Maximum = (int)@var.Max;
			nudVal.DecimalPlaces = 0;
			nudVal.Value = val;

			if(!manualEdit)
				txtVal.Text = val.ToString();

			pbrVal.Minimum = 0;
			pbrVal.Maximum = (int)(@var.Max - @var.Min);
			pbrVal.Value = val - (int)@var.Min;

			tbrVal.Minimum = (int)@var.Min;
			tbrVal.Maximum = (int)@var.Max;
			tbrVal.Value = val;
		}

		protected override int GetVal()
		{
			base.GetVal();
			return (int)nudVal.Value;
		}

		#region Events
		protected virtual void nudVal_ValueChanged(object sender, EventArgs e)
		{
			if(suspendEvents)
				return;
			suspendEvents = true;
			SetVal((int)nudVal.Value);
			suspendEvents = false;
		}

		protected virtual void tbrVal_ValueChanged(object sender, EventArgs e)
		{
			if(suspendEvents)
				return;
			suspendEvents = true;
			SetVal(tbrVal.Value);
			suspendEvents = false;
		}

		private void txtVal_TextChanged(object sender, EventArgs e)
		{
			if(suspendEvents || @var == null)
				return;
			manualEdit = true;
			EnableOK(InRange(txtVal.Text, (int)@var.Min, (int)@var.Max));
			manualEdit = false;
		}

		/// <summary>
		/// Checks the typed text against min..max; in range it becomes the value, out of range the
		/// text box blinks.
		/// </summary>
		protected virtual bool InRange(string val, int min, int max)
		{
			int valInt;
			if(!int.TryParse(val, out valInt) || valInt>max || valInt<min)
			{
				if(blinking==false)
					Blink();
				else
					abortBlink=true;
				return false;
			}
			txtVal.ForeColor = Color.Black;
			txtVal.BackColor = Color.White;
			nudVal.Value = valInt;
			return true;
		}

		/// <summary>Makes the text box blink red a few times.</summary>
		protected void Blink()
		{
			blinking = true;
			abortBlink = false;
			blinkCount = 0;
			tmrBlink.Start();
		}

		private void tmrBlink_Tick(object sender, EventArgs e)
		{
			blinkCount++;
			bool on = (blinkCount % 2) == 1;
			txtVal.BackColor = on ? Color.Red : Color.White;
			txtVal.ForeColor = on ? Color.White : Color.Red;
			if(abortBlink || blinkCount >= BLINKS)
			{
				tmrBlink.Stop();
				txtVal.BackColor = Color.White;
				txtVal.ForeColor = Color.Red;
				blinking = false;
				abortBlink = false;
			}
		}
		#endregion

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.lblMin = new System.Windows.Forms.Label();
			this.lblMax = new System.Windows.Forms.Label();
			this.nudVal = new System.Windows.Forms.NumericUpDown();
			this.txtVal = new System.Windows.Forms.TextBox();
			this.pbrVal = new System.Windows.Forms.ProgressBar();
			this.tbrVal = new System.Windows.Forms.TrackBar();
			this.tmrBlink = new System.Windows.Forms.Timer(this.components);
			((System.ComponentModel.ISupportInitialize)(this.nudVal)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.tbrVal)).BeginInit();
			this.SuspendLayout();
			// 
			// lblMin
			// 
			this.lblMin.Location = new System.Drawing.Point(3, 8);
			this.lblMin.Name = "lblMin";
			this.lblMin.Size = new System.Drawing.Size(60, 16);
			this.lblMin.TabIndex = 2;
			// 
			// lblMax
			// 
			this.lblMax.Location = new System.Drawing.Point(268, 8);
			this.lblMax.Name = "lblMax";
			this.lblMax.Size = new System.Drawing.Size(60, 16);
			this.lblMax.TabIndex = 3;
			this.lblMax.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// nudVal
			// 
			this.nudVal.Location = new System.Drawing.Point(208, 60);
			this.nudVal.Name = "nudVal";
			this.nudVal.Size = new System.Drawing.Size(120, 20);
			this.nudVal.TabIndex = 4;
			this.nudVal.ValueChanged += new System.EventHandler(this.nudVal_ValueChanged);
			// 
			// txtVal
			// 
			this.txtVal.Location = new System.Drawing.Point(3, 60);
			this.txtVal.Name = "txtVal";
			this.txtVal.Size = new System.Drawing.Size(120, 20);
			this.txtVal.TabIndex = 5;
			this.txtVal.TextChanged += new System.EventHandler(this.txtVal_TextChanged);
			// 
			// pbrVal
			// 
			this.pbrVal.Location = new System.Drawing.Point(66, 8);
			this.pbrVal.Name = "pbrVal";
			this.pbrVal.Size = new System.Drawing.Size(199, 16);
			this.pbrVal.TabIndex = 6;
			// 
			// tbrVal
			// 
			this.tbrVal.Location = new System.Drawing.Point(3, 27);
			this.tbrVal.Name = "tbrVal";
			this.tbrVal.Size = new System.Drawing.Size(325, 30);
			this.tbrVal.TabIndex = 7;
			this.tbrVal.TickStyle = System.Windows.Forms.TickStyle.None;
			this.tbrVal.ValueChanged += new System.EventHandler(this.tbrVal_ValueChanged);
			// 
			// tmrBlink
			// 
			this.tmrBlink.Interval = 150;
			this.tmrBlink.Tick += new System.EventHandler(this.tmrBlink_Tick);
			// 
			// VarEditInteger
			// 
			this.Controls.Add(this.lblMin);
			this.Controls.Add(this.lblMax);
			this.Controls.Add(this.nudVal);
			this.Controls.Add(this.txtVal);
			this.Controls.Add(this.pbrVal);
			this.Controls.Add(this.tbrVal);
			this.Name = "VarEditInteger";
			((System.ComponentModel.ISupportInitialize)(this.nudVal)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.tbrVal)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
