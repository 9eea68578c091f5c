using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace CommissioningCommon
{
    /// <summary>
    /// Chooses which commissioning plug-in runs when several are loaded. One instance serves them
    /// all (pluginSelectorInstance): the first plug-in fills it (Init: one button per plug-in, its
    /// description and image, its name as tag); Choose asks the user once and then gives every
    /// plug-in the same chosen name, so the others stand back.
    /// </summary>
    public class PlugInSelector : Form
    {
        private static PlugInSelector instance;

        private Label lblTitle;
        private FlowLayoutPanel pnlPlugins;
        private bool initialized;
        private string chosen;

        public static PlugInSelector pluginSelectorInstance
        {
            get
            {
                if (instance == null)
                {
                    instance = new PlugInSelector();
                }
                return instance;
            }
        }

        private PlugInSelector()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lblTitle = new System.Windows.Forms.Label();
            this.pnlPlugins = new System.Windows.Forms.FlowLayoutPanel();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(400, 36);
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pnlPlugins
            // 
            this.pnlPlugins.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlPlugins.Name = "pnlPlugins";
            this.pnlPlugins.Padding = new System.Windows.Forms.Padding(8);
            // 
            // PlugInSelector
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(400, 176);
            this.ControlBox = false;
            this.Controls.Add(this.pnlPlugins);
            this.Controls.Add(this.lblTitle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "PlugInSelector";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
        }

        public bool Initialized
        {
            get { return initialized; }
        }

        /// <summary>One choice per plug-in: names[i] shown with imgs[i], tags[i] what Choose returns.</summary>
        public void Init(IList<string> names, IList<Image> imgs, IList<string> tags, string title)
        {
            Text = title;
            lblTitle.Text = title;
            for (int i = 0; i < names.Count; i++)
            {
                Button btn = new Button();
                btn.Size = new Size(120, 110);
                btn.Text = names[i];
                btn.Image = imgs[i];
                btn.Tag = tags[i];
                btn.TextImageRelation = TextImageRelation.ImageAboveText;
                btn.Click += new EventHandler(btnPlugin_Click);
                pnlPlugins.Controls.Add(btn);
            }
            ClientSize = new Size(Math.Max(400, 16 + names.Count * 126), ClientSize.Height);
            initialized = true;
        }

        /// <summary>The tag of the chosen plug-in; the first call asks, later calls give the same answer.</summary>
        public string Choose()
        {
            if (chosen == null)
            {
                ShowDialog();
            }
            return chosen;
        }

        private void btnPlugin_Click(object sender, EventArgs e)
        {
            chosen = (string)((Button)sender).Tag;
            Util.LogIt(Util.LogLevel.Info, "PlugInSelector: {0} chosen", chosen);
            DialogResult = DialogResult.OK;
        }
    }
}
