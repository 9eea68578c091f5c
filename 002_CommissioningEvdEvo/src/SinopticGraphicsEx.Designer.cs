namespace CommissioningEvdEvo
{
    partial class SinopticGraphicsEx
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.fullVarGraph = new CommissioningEvdEvo.SinopticMultipleFullVarGraph();
            this.SuspendLayout();
            // 
            // fullVarGraph
            // 
            this.fullVarGraph.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.fullVarGraph.Dock = System.Windows.Forms.DockStyle.Fill;
            this.fullVarGraph.Location = new System.Drawing.Point(0, 0);
            this.fullVarGraph.Margin = new System.Windows.Forms.Padding(5);
            this.fullVarGraph.MinimumSize = new System.Drawing.Size(4, 150);
            this.fullVarGraph.Name = "fullVarGraph";
            this.fullVarGraph.Size = new System.Drawing.Size(858, 364);
            this.fullVarGraph.TabIndex = 0;
            this.fullVarGraph.VarList = null;
            this.fullVarGraph.VarManager = null;
            // 
            // SinopticGraphicsEx
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this.fullVarGraph);
            this.Name = "SinopticGraphicsEx";
            this.Size = new System.Drawing.Size(858, 364);
            this.Resize += new System.EventHandler(this.SinopticGraphics_Resize);
            this.ResumeLayout(false);
        }

        #endregion

        private SinopticMultipleFullVarGraph fullVarGraph;
    }
}
