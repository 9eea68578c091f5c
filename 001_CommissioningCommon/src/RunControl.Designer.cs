using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ObjectStore;



namespace CommissioningCommon
{
	public partial class RunControl
	{
		private IContainer components;
		private CheckBox chkStop;
		private CheckBox chkCicle;
		private CheckBox chkPause;
		private CheckBox chkRun;
		private ImageList imgList;

 	 	protected override void Dispose(bool disposing)
 	 	{
 	 	 	if (disposing && components != null)
 	 	 	{
                components.Dispose();
 	 	 	}
 	 	 	base.Dispose(disposing);
 	 	}

		private void InitializeComponent()
		{
            components = new Container();
            ComponentResourceManager r = new ComponentResourceManager(typeof(RunControl));
            this.imgList = new System.Windows.Forms.ImageList(this.components);
            this.chkStop = new System.Windows.Forms.CheckBox();
            this.chkCicle = new System.Windows.Forms.CheckBox();
            this.chkPause = new System.Windows.Forms.CheckBox();
            this.chkRun = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // imgList
            // 
            this.imgList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(r.GetObject("imgList.ImageStream")));
            this.imgList.TransparentColor = System.Drawing.Color.Transparent;
            this.imgList.Images.SetKeyName(0, "Run");
            this.imgList.Images.SetKeyName(1, "Pause");
            this.imgList.Images.SetKeyName(2, "Stop");
            this.imgList.Images.SetKeyName(3, "Cicle");
            // 
            // chkStop
            // 
            this.chkStop.Appearance = System.Windows.Forms.Appearance.Button;
            this.chkStop.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.chkStop.ImageKey = "Stop";
            this.chkStop.ImageList = this.imgList;
            this.chkStop.Location = new System.Drawing.Point(174, 3);
            this.chkStop.Name = "chkStop";
            this.chkStop.Size = new System.Drawing.Size(79, 24);
            this.chkStop.TabIndex = 27;
            this.chkStop.Text = "*Stop";
            this.chkStop.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.chkStop.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.chkStop.UseVisualStyleBackColor = true;
            this.chkStop.Click += new System.EventHandler(this.chkStop_Click);
            // 
            // chkCicle
            // 
            this.chkCicle.Appearance = System.Windows.Forms.Appearance.Button;
            this.chkCicle.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.chkCicle.ImageKey = "Cicle";
            this.chkCicle.ImageList = this.imgList;
            this.chkCicle.Location = new System.Drawing.Point(259, 3);
            this.chkCicle.Name = "chkCicle";
            this.chkCicle.Size = new System.Drawing.Size(79, 24);
            this.chkCicle.TabIndex = 26;
            this.chkCicle.Text = "*Cicle";
            this.chkCicle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.chkCicle.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.chkCicle.UseVisualStyleBackColor = true;
            this.chkCicle.Click += new System.EventHandler(this.chkCicle_Click);
            // 
            // chkPause
            // 
            this.chkPause.Appearance = System.Windows.Forms.Appearance.Button;
            this.chkPause.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.chkPause.ImageKey = "Pause";
            this.chkPause.ImageList = this.imgList;
            this.chkPause.Location = new System.Drawing.Point(89, 3);
            this.chkPause.Name = "chkPause";
            this.chkPause.Size = new System.Drawing.Size(79, 24);
            this.chkPause.TabIndex = 25;
            this.chkPause.Text = "*Pause";
            this.chkPause.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.chkPause.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.chkPause.UseVisualStyleBackColor = true;
            this.chkPause.Click += new System.EventHandler(this.chkPause_Click);
            // 
            // chkRun
            // 
            this.chkRun.Appearance = System.Windows.Forms.Appearance.Button;
            this.chkRun.ImageKey = "Run";
            this.chkRun.ImageList = this.imgList;
            this.chkRun.Location = new System.Drawing.Point(4, 2);
            this.chkRun.Name = "chkRun";
            this.chkRun.Size = new System.Drawing.Size(79, 25);
            this.chkRun.TabIndex = 23;
            this.chkRun.Text = "*Run";
            this.chkRun.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.chkRun.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.chkRun.UseVisualStyleBackColor = true;
            this.chkRun.Click += new System.EventHandler(this.chkRun_Click);
            // 
            // VarRunControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.chkStop);
            this.Controls.Add(this.chkCicle);
            this.Controls.Add(this.chkPause);
            this.Controls.Add(this.chkRun);
            this.Name = "VarRunControl";
            this.Size = new System.Drawing.Size(836, 29);
            this.ResumeLayout(false);
        }
	}
}
