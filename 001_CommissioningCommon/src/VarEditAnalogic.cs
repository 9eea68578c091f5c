/*
 * Edits a variable stored as an integer with a set number of decimals, showing it as a decimal in
 * a numeric up-down, text box, progress bar and track bar. SetVal pushes one integer value into
 * every control, and GetVal reads it back from the up-down only. Up-down and track-bar changes go
 * back through SetVal while suspendEvents is set, so the controls it updates do not re-enter the
 * handlers. Typed text is checked by InRange, which updates the up-down on success. The variable
 * must be assigned before any of this runs, since each step reads its Min, Max and Decimals.
 */
using System;
using System.Windows.Forms;

namespace CommissioningCommon
{
	/// <summary>
	/// Dialog to edit an analogic variable with decimals.
	/// </summary>
	public class VarEditAnalogic : VarEditInteger
	{
		private System.ComponentModel.IContainer components;

		#region Constructor & Destructor
		public VarEditAnalogic() : base()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
		#endregion Constructor & Destructor

		/// <summary>
		/// Internalization of the  values on the GUI
		/// </summary>
		/// <param name="val">Value in integer dimensionless format</param>
		protected override void SetVal(int val)
		{

			// An out-of-range value falls back to Min, e.g. Min 0, Max 1000, val 1500 shows 0.
			if(val<@var.Min || val>@var.Max)
				val=(int)@var.Min;

			decimal valDecimals = Util.Int2Dec(val, @var.Decimals);

			//Labels

			lblMin.Text = Util.Int2Dec((int)@var.Min, @var.Decimals).ToString(@var.ViewFormat);
			lblMax.Text = Util.Int2Dec((int)@var.Max, @var.Decimals).ToString(@var.ViewFormat);

			//Number up down
			nudVal.Minimum = Util.Int2Dec((int)@var.Min, @var.Decimals);
			nudVal.Maximum = Util.Int2Dec((int)@var.Max, @var.Decimals);
			nudVal.DecimalPlaces = @var.Decimals;
			nudVal.Value = valDecimals;

			//Text Box
			if(manualEdit)
				this.txtVal.Text = valDecimals.ToString();
			else
				this.txtVal.Text = valDecimals.ToString(@var.ViewFormat);

			//Progress bar
			int f1,f2,f3;
			// Min is non-negative here, so the raw integer range feeds the progress bar directly.
			if(@var.Min>=0 && @var.Min >=0) {
				f1 = (int)@var.Min;
				f2 = (int)@var.Max;
				f3 = val;
			}	
			else if(@var.Min<0 && @var.Max >=0) {
				f1 = 0;
				f2 = (int)(@var.Max - @var.Min);
				f3 = val-(int)@var.Min;
			}
			else if(@var.Min<0 && @var.Max <0){
				f1 = 0;
				f2 = -(int)(@var.Min - @var.Max);
				f3 = -(int)(@var.Min - val);
			}
			else {
				f1=0;
				f2=0;
				f3=0;
			}
			pbrVal.Minimum = f1;
			pbrVal.Maximum = f2;
			pbrVal.Value = f3;

			// The track bar works on the raw integer range, not the decimal one.
			this.tbrVal.Minimum = (int)@var.Min;
			this.tbrVal.Maximum = (int)@var.Max;
			this.tbrVal.Value = val;
		}

		/// <summary>
		/// The conversion back from  the gui to integer complient format.
		/// </summary>
		/// <returns>Complient integer representation of the value.</returns>
		protected override int GetVal()
		{
			// The base result is discarded; the value comes from the up-down.
			base.GetVal();
			return(Util.Dec2Int(this.nudVal.Value, @var.Decimals));
		}

		#region Events Buttons Up/Down
		protected override void nudVal_ValueChanged(object sender, EventArgs e)
		{
			// SetVal sets nudVal and tbrVal, which would raise this handler again.
			if(suspendEvents) 
				return;

			suspendEvents = true;
			SetVal(Util.Dec2Int(nudVal.Value, @var.Decimals));
			// Keeps the caret at the end after SetVal rewrites the text.
			txtVal.SelectionStart = txtVal.Text.Length;
			suspendEvents = false;
		}
		#endregion

		#region Events TrackBar
		protected override void tbrVal_ValueChanged(object sender, EventArgs e)
		{
			if(suspendEvents)
				return;
			suspendEvents = true;
			SetVal(tbrVal.Value);
			suspendEvents = false;
		}
		#endregion

		#region Events Text Box
		protected override bool InRange(string val, int min, int max)
		{
			string del = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
			// Both '.' and ',' become the culture separator, so either parses; unparsable text
			// leaves valDec at 0.
			val = val.Replace(".", del);
			val = val.Replace(",", del);
			decimal valDec;
			decimal.TryParse(val, out valDec);
			int valInt = Util.Dec2Int(valDec, @var.Decimals);


			if(valInt>max || valInt<min)
			{
				if(blinking==false)
					Blink();
				else 
					abortBlink=true;
				return false;
			}

			txtVal.ForeColor = System.Drawing.Color.Black;
			txtVal.BackColor = System.Drawing.Color.White;

			// Sets the up-down, whose change handler then refreshes the other controls through
			// SetVal.
			nudVal.Value = valDec;

			return true;
		}
		#endregion
		#region Events Form
		private void VarEditAnalogic_Load(object sender, EventArgs e)
		{
		
			// One click of the up-down equals one unit of the integer representation.
			nudVal.Increment = Util.Int2Dec(1, @var.Decimals);
			
		}


		#endregion

		#region Windows Form Designer generated code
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
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            ((System.ComponentModel.ISupportInitialize)(this.nudVal)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbrVal)).BeginInit();
            this.SuspendLayout();
            // 
            // VarEditAnalogic
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(335, 118);
            this.Name = "VarEditAnalogic";
            this.RightToLeftLayout = true;
            this.Load += new System.EventHandler(this.VarEditAnalogic_Load);
            ((System.ComponentModel.ISupportInitialize)(this.nudVal)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbrVal)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
}
