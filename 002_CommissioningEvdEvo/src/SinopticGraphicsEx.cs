/*
 * Hosts a single multi-variable graph bound to a plugin's variable manager and forwards each new
 * time sample to it. Set Plugin before calling InitUserControls, which reads plugin.VarManager
 * directly and fills the graph with the manager's graphics-filtered variables.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CommissioningCommon;


namespace CommissioningEvdEvo
{
    public partial class SinopticGraphicsEx : UserControl
    {
        EvdEvoPlugin plugin;

        public SinopticGraphicsEx()
        {
            InitializeComponent();
        }

        public EvdEvoPlugin Plugin
        {
            get { return plugin; }
            set
            {
                // A null assignment is ignored, so the previously set plugin stays in place.
                if (value != null)
                    plugin = value;
            }
        }

        public void InitUserControls()
        {
            plugin.VarManager.CurrentFilter.ResetFilters();
            plugin.VarManager.CurrentFilter.FilterGraphics = true;

            // show filtered variables
            List<string> graphVars = new List<string>(plugin.VarManager.GetFiltered());
            fullVarGraph.VarList = graphVars;
            fullVarGraph.VarManager = plugin.VarManager;

            // Each existing slot gets a fresh store tied to the manager; the list's count stays
            // the same.
            for (int x = 0; x < fullVarGraph.GraphStoreList.Count; x++)
                fullVarGraph.GraphStoreList[x] = new GraphTempStore(plugin.VarManager);

            // Runs last, after the variable list, manager and stores are set on the graph.
            fullVarGraph.Initialize();
        }

        public void NewSampleArrived(Int32 timeSample)
        {
            fullVarGraph.NewSampleArrived(timeSample);
        }

        private void SinopticGraphics_Resize(object sender, EventArgs e)
        {

        }

        private void tableLayoutPanel_Resize(object sender, EventArgs e)
        {
        }
    }
}
