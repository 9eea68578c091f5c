using System.ComponentModel;
using CommissioningCommon.Sinoptic;
using CommissioningCommon.VarControls;

namespace CommissioningEvdEvo
{
   partial class SinopticDocument
   {
      /// <summary>
      /// Required designer variable.
      /// </summary>
      private IContainer components;
      private Sinoptic sinoptic;
      private VarSinopticSinopticControl sinControl;
      private SinopticGraphicsEx graphics;
      private System.Windows.Forms.Panel panSinoptic;

      /// <summary>
      /// Clean up any resources being used.
      /// </summary>
      /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
      protected override void Dispose (bool disposing)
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
      private void InitializeComponent ()
      {
         this.sinoptic = new Sinoptic();
         this.graphics = new SinopticGraphicsEx();
         this.sinControl = new VarSinopticSinopticControl();
         this.panSinoptic = new System.Windows.Forms.Panel();
         this.panSinoptic.SuspendLayout();
         this.SuspendLayout();
            // 
            // sinoptic
            // 
         this.sinoptic.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
         this.sinoptic.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
         this.sinoptic.EditMode = false;
         this.sinoptic.Location = new System.Drawing.Point(0, 0);
         this.sinoptic.Name = "sinoptic";
         this.sinoptic.Size = new System.Drawing.Size(232, 144);
         this.sinoptic.TabIndex = 0;
         this.sinoptic.VarManager = null;
            // 
            // graphics
            // 
         this.graphics.AutoScroll = true;
         this.graphics.AutoScrollMinSize = new System.Drawing.Size(650, 600);
         this.graphics.Location = new System.Drawing.Point(24, 30);
         this.graphics.Name = "graphics";
         this.graphics.Plugin = null;
         this.graphics.Size = new System.Drawing.Size(232, 144);
         this.graphics.TabIndex = 0;
         this.graphics.Visible = false;
            // 
            // sinControl
            // 
         this.sinControl.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
         this.sinControl.Dock = System.Windows.Forms.DockStyle.Bottom;
         this.sinControl.Location = new System.Drawing.Point(0, 572);
         this.sinControl.Name = "sinControl";
         this.sinControl.SampleSelectedOption = 0;
         this.sinControl.SinopticOptions = null;
         this.sinControl.SinopticSelectedGroup = null;
         this.sinControl.Size = new System.Drawing.Size(870, 40);
         this.sinControl.MinimumSize = new System.Drawing.Size(650, 40);
         this.sinControl.TabIndex = 1;
            // 
            // panSinoptic
            // 
         this.panSinoptic.AutoScroll = true;
         this.panSinoptic.Controls.Add(this.sinoptic);
         this.panSinoptic.Location = new System.Drawing.Point(273, 30);
         this.panSinoptic.Name = "panSinoptic";
         this.panSinoptic.Size = new System.Drawing.Size(384, 243);
         this.panSinoptic.TabIndex = 2;
            // 
            // SinopticDocument
            // 
         this.Controls.Add(this.panSinoptic);
         this.Controls.Add(this.graphics);
         this.Controls.Add(this.sinControl);
         this.Name = "SinopticDocument";
         this.Size = new System.Drawing.Size(870, 605);
         this.panSinoptic.ResumeLayout(false);
         this.ResumeLayout(false);

      }

      #endregion

   }
}
