/*
 * Shows four FullVarGraph charts stacked in a one-column table, each row 25% of the height, all
 * fed one shared list of graph-filtered variables. InitUserControls reads the plugin's VarManager,
 * so Plugin must be set before it is called. NewSampleArrived passes each sample time on to the
 * four graphs in turn.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

namespace CommissioningMPXPro
{
    public class SinopticGraphics : UserControl 
    {
        MPXProPlugin plugin;

        private System.ComponentModel.IContainer components = null;
        private TableLayoutPanel tableLayoutPanel;
        private CommissioningCommon.Controls.FullVarGraph fullVarGraph1;
        private CommissioningCommon.Controls.FullVarGraph fullVarGraph2;
        private CommissioningCommon.Controls.FullVarGraph fullVarGraph3;
        private CommissioningCommon.Controls.FullVarGraph fullVarGraph4;

        public SinopticGraphics()
        {
            InitializeComponent();
        }

        public MPXProPlugin Plugin
        {
            set
            {
                // A null assignment is ignored, so the plugin set earlier stays in place.
                if (value != null)
                {
                    this.plugin = value;
                }
            }
            get
            {
                return plugin;
            }
        }

        public void InitUserControls()
        {
            // Clearing the filters first and then setting FilterGraphics makes GetFiltered return
            // only graph variables; the filter is left that way on the shared manager.
            this.plugin.VarManager.CurrentFilter.ResetFilters();
            this.plugin.VarManager.CurrentFilter.FilterGraphics = true;

            // All four graphs receive this same list instance, so a change any graph makes to its
            // VarList is seen by the others.
            List<string> vl = new List<string>(this.plugin.VarManager.GetFiltered());
            
            fullVarGraph1.VarList = vl;
            fullVarGraph1.VarManager = this.plugin.VarManager;
            // Each graph gets its own GraphTempStore, so stored samples are kept per graph.
            fullVarGraph1.GraphStore = new CommissioningCommon.GraphTempStore(plugin.VarManager);
            fullVarGraph1.Initialize();

            fullVarGraph2.VarList = vl;
            fullVarGraph2.VarManager = this.plugin.VarManager;
            fullVarGraph2.GraphStore = new CommissioningCommon.GraphTempStore(plugin.VarManager);
            fullVarGraph2.Initialize();

            fullVarGraph3.VarList = vl;
            fullVarGraph3.VarManager = this.plugin.VarManager;
            fullVarGraph3.GraphStore = new CommissioningCommon.GraphTempStore(plugin.VarManager);
            fullVarGraph3.Initialize();

            fullVarGraph4.VarList = vl;
            fullVarGraph4.VarManager = this.plugin.VarManager;
            fullVarGraph4.GraphStore = new CommissioningCommon.GraphTempStore(plugin.VarManager);
            fullVarGraph4.Initialize();
        }

        public void NewSampleArrived(int timeSample)
        {
            fullVarGraph1.NewSampleArrived(timeSample);
            fullVarGraph2.NewSampleArrived(timeSample);
            fullVarGraph3.NewSampleArrived(timeSample);
            fullVarGraph4.NewSampleArrived(timeSample);
        }

        /// <summary>
        /// Empty handlers wired to Resize events in InitializeComponent.
        /// </summary>
        private void SinopticGraphics_Resize(object sender, EventArgs e)
        {
        }

        private void tableLayoutPanel_Resize(object sender, EventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Four rows with a minimum height of 150 each need 600 pixels, which matches the table's
        /// MinimumSize and AutoScrollMinSize; a smaller control scrolls rather than squeezing the
        /// graphs.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel = new TableLayoutPanel();
            this.fullVarGraph1 = new CommissioningCommon.Controls.FullVarGraph();
            this.fullVarGraph2 = new CommissioningCommon.Controls.FullVarGraph();
            this.fullVarGraph3 = new CommissioningCommon.Controls.FullVarGraph();
            this.fullVarGraph4 = new CommissioningCommon.Controls.FullVarGraph();
            this.tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel
            // 
            this.tableLayoutPanel.AutoScroll = true;
            this.tableLayoutPanel.ColumnCount = 1;
            this.tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel.Controls.Add(this.fullVarGraph1, 0, 0);
            this.tableLayoutPanel.Controls.Add(this.fullVarGraph2, 0, 1);
            this.tableLayoutPanel.Controls.Add(this.fullVarGraph3, 0, 2);
            this.tableLayoutPanel.Controls.Add(this.fullVarGraph4, 0, 3);
            this.tableLayoutPanel.Dock = DockStyle.Fill;
            this.tableLayoutPanel.Location = new Point(0, 0);
            this.tableLayoutPanel.MinimumSize = new Size(0, 600);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            this.tableLayoutPanel.RowCount = 4;
            this.tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 25F));
            this.tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 25F));
            this.tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 25F));
            this.tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 25F));
            this.tableLayoutPanel.Size = new Size(858, 624);
            this.tableLayoutPanel.TabIndex = 1;
            this.tableLayoutPanel.Resize += new EventHandler(this.tableLayoutPanel_Resize);
            // 
            // fullVarGraph1
            // 
            this.fullVarGraph1.BorderStyle = BorderStyle.Fixed3D;
            this.fullVarGraph1.Dock = DockStyle.Fill;
            this.fullVarGraph1.GraphStore = null;
            this.fullVarGraph1.Location = new Point(3, 3);
            this.fullVarGraph1.MinimumSize = new Size(4, 150);
            this.fullVarGraph1.Name = "fullVarGraph1";
            this.fullVarGraph1.Size = new Size(852, 150);
            this.fullVarGraph1.TabIndex = 0;
            this.fullVarGraph1.VarList = null;
            this.fullVarGraph1.VarManager = null;
            // 
            // fullVarGraph2
            // 
            this.fullVarGraph2.BorderStyle = BorderStyle.Fixed3D;
            this.fullVarGraph2.Dock = DockStyle.Fill;
            this.fullVarGraph2.GraphStore = null;
            this.fullVarGraph2.Location = new Point(3, 159);
            this.fullVarGraph2.MinimumSize = new Size(4, 150);
            this.fullVarGraph2.Name = "fullVarGraph2";
            this.fullVarGraph2.Size = new Size(852, 150);
            this.fullVarGraph2.TabIndex = 1;
            this.fullVarGraph2.VarList = null;
            this.fullVarGraph2.VarManager = null;
            // 
            // fullVarGraph3
            // 
            this.fullVarGraph3.BorderStyle = BorderStyle.Fixed3D;
            this.fullVarGraph3.Dock = DockStyle.Fill;
            this.fullVarGraph3.GraphStore = null;
            this.fullVarGraph3.Location = new Point(3, 315);
            this.fullVarGraph3.MinimumSize = new Size(4, 150);
            this.fullVarGraph3.Name = "fullVarGraph3";
            this.fullVarGraph3.Size = new Size(852, 150);
            this.fullVarGraph3.TabIndex = 2;
            this.fullVarGraph3.VarList = null;
            this.fullVarGraph3.VarManager = null;
            // 
            // fullVarGraph4
            // 
            this.fullVarGraph4.BorderStyle = BorderStyle.Fixed3D;
            this.fullVarGraph4.Dock = DockStyle.Fill;
            this.fullVarGraph4.GraphStore = null;
            this.fullVarGraph4.Location = new Point(3, 471);
            this.fullVarGraph4.MinimumSize = new Size(4, 150);
            this.fullVarGraph4.Name = "fullVarGraph4";
            this.fullVarGraph4.Size = new Size(852, 150);
            this.fullVarGraph4.TabIndex = 3;
            this.fullVarGraph4.VarList = null;
            this.fullVarGraph4.VarManager = null;
            // 
            // SinopticGraphics
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoScroll = true;
            this.AutoScrollMinSize = new Size(650, 600);
            this.Controls.Add(this.tableLayoutPanel);
            this.Name = "SinopticGraphics";
            this.Size = new Size(858, 624);
            this.Resize += new EventHandler(this.SinopticGraphics_Resize);
            this.tableLayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
