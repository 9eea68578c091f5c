/*
 * Specialises the range dialog so its limits can come from other setup variables of one set
 * instead of the variable's own Min and Max. The limits are computed before the base Load handler
 * runs and passed in as AltMin and AltMax. InitVal and UpdateVal then ignore the limits they are
 * given and use the computed ones. Easy, SetNr and Variable must be assigned before the form
 * loads.
 */
namespace CommissioningPJEZ
{
    public class VarEditSetupMinMax : VarEditMinMax
    {
        private System.ComponentModel.IContainer components = null;

        private Easy easy;
        private int setNr;
        private int tempMin, tempMax;

        public Easy Easy
        {
            get { return easy; }
            set { easy = value; }
        }

        public int SetNr
        {
            get { return setNr; }
            set { setNr = value; }
        }

        public VarEditSetupMinMax()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The set's limits stand in for the variable's own before the base shows them in the
        /// advice and the min/max labels.
        /// </summary>
        protected override void OnLoad(System.EventArgs e)
        {
            CalculateMinMax();
            AltMin = tempMin;
            AltMax = tempMax;
            base.OnLoad(e);
        }

        protected override void InitVal(int min, int max, int val)
        {
            CalculateMinMax();
            base.InitVal(tempMin, tempMax, val);
        }

        /// <summary>
        /// The passed limits are ignored; tempMin and tempMax were filled in OnLoad before the
        /// first validation.
        /// </summary>
        protected override void UpdateVal(int min, int max)
        {
            base.UpdateVal(tempMin, tempMax);
        }

        private void CalculateMinMax()
        {
            int tempDefault;

            // Each limit starts from the variable's own value and is replaced only when its
            // reference name is given and found.
            tempMin = (int)var.Min;
            tempMax = (int)var.Max;

            if (var.MinRifName != "")
            {
                // A name that is empty or not found falls back to the variable's own limit.
                int minRifIndex = easy.EasyConf.GetIndex(var.MinRifName);

                // For set setNr, the second out value of the referenced setup variable becomes the
                // limit; the first is discarded.
                if (minRifIndex >= 0)
                    easy.GetSetupVariable(setNr, minRifIndex, out tempDefault, out tempMin);
                else
                    tempMin = (int)var.Min;
            }

            if (var.MaxRifName != "")
            {
                int maxRifIndex = easy.EasyConf.GetIndex(var.MaxRifName);

                if (maxRifIndex >= 0)
                    easy.GetSetupVariable(setNr, maxRifIndex, out tempDefault, out tempMax);
                else
                    tempMax = (int)var.Max;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Text = "VarEditSetupMinMax";
        }

        #endregion
    }
}
