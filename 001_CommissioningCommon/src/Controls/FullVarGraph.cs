/*
 * Plots one curve, always at index 0 of the inner MultipleVarGraph, for a variable picked in the
 * combo. The caller sets VarManager, VarList and GraphStore, then calls Initialize; samples then
 * come in through NewSampleArrived and reach PushSample on the UI side. Plot hands GraphStore's
 * own PointList to the graph, so the points the graph adds are kept in the store, while the
 * store's Counter is advanced here beside the graph's.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ObjectStore.ui;

namespace CommissioningCommon.Controls {
	/// <summary>
	/// Graph of one variable chosen among VarList, with its current value; its points are kept in
	/// GraphStore, so a graph built again with the same store goes on with the same curve.
	/// </summary>
	public class FullVarGraph : System.Windows.Forms.UserControl {
		private delegate void NewSampleDelegate(int timeSample);

		private ComboBox cbxVar;
		private TextBox txtCurrent;
		private MultipleVarGraph varGraph;

		private IVarManager varManager;
		private List<string> varList;
		private GraphTempStore graphStore;
		private VariableData var;

		public FullVarGraph(){
			InitializeComponent();
		}

		#region Properties
		public IVarManager VarManager{
			get { return varManager; }
			set { varManager = value; }
		}

		/// <summary>The variables that can be chosen (names).</summary>
		public List<string> VarList{
			get { return varList; }
			set { varList = value; }
		}

		/// <summary>The chosen variable (VarName), its points, next x and colour.</summary>
		public GraphTempStore GraphStore{
			get { return graphStore; }
			set { graphStore = value; }
		}
		#endregion

		#region public
		/// <summary>Fills the variable list; the store's variable, when still listed, is plotted again.</summary>
		public void Initialize(){
			// Detached while the list is refilled, so setting the selection does not run
			// Plot(true) and wipe the stored curve.
			cbxVar.SelectedIndexChanged -= cbxVar_SelectedIndexChanged;
			cbxVar.Items.Clear();
			// The blank first item means no variable.
			cbxVar.Items.Add("");
			if (varList != null){
				foreach (string name in varList){
					cbxVar.Items.Add(name);
				}
			}
			var = null;
			varGraph.RemoveVariable(0);
			// Plot(false) reuses the stored colour, points and counter, so the curve goes on where
			// it stopped.
			if (graphStore != null && graphStore.VarName != "" && cbxVar.Items.Contains(graphStore.VarName)){
				cbxVar.SelectedItem = graphStore.VarName;
				Plot(false);
			} else {
				cbxVar.SelectedIndex = 0;
			}
			cbxVar.SelectedIndexChanged += cbxVar_SelectedIndexChanged;
			varGraph.Initialize();
		}

		/// <summary>Plots the chosen variable's read value. Any thread.</summary>
		public void NewSampleArrived(int timeSample){
			if (IsDisposed){
				return;
			}
			Invoker.Instance.MainInvokeUI(new NewSampleDelegate(PushSample), timeSample);
		}
		#endregion

		#region private
		private void PushSample(int timeSample){
			// var stays null when no variable is found for the choice, so samples are dropped.
			if (var == null || varManager == null || timeSample < 0){
				return;
			}
			string text = varManager.VarToShow(var, true, var.ReadValue);
			txtCurrent.Text = text;
			double value;
			// Only numeric text is plotted: with "12.5" the point (counter, 12.5) is added; other
			// text is just shown.
			if (Double.TryParse(text, out value)){
				varGraph.PushValue(0, value, false);
				varGraph.Initialize();
			}
			graphStore.Counter += 1;
		}

		/// <summary>Plots the chosen variable; a new choice starts its curve empty.</summary>
		private void Plot(bool restart){
			varGraph.RemoveVariable(0);
			var = null;
			string name = (string)cbxVar.SelectedItem;
			if (string.IsNullOrEmpty(name) || varManager == null || graphStore == null){
				return;
			}
			var = varManager.GetVarData(name);
			if (var == null){
				return;
			}
			// A new choice empties the stored list in place (PointList has no setter) and restarts
			// x at 0; the palette colour given to index 0 is then remembered.
			if (restart){
				graphStore.VarName = name;
				graphStore.PointList.Clear();
				graphStore.Counter = 0;
				varGraph.AddVariable(0, var, graphStore.PointList, 0);
				graphStore.Color = varGraph.GetColor(0);
			} else {
				varGraph.AddVariable(0, var, graphStore.Color, graphStore.PointList, graphStore.Counter);
			}
			cbxVar.ForeColor = graphStore.Color;
		}

		private void cbxVar_SelectedIndexChanged(object sender, EventArgs e){
			txtCurrent.Text = "";
			Plot(true);
			varGraph.Initialize();
		}
		#endregion

		#region Component Designer generated code
		private void InitializeComponent(){
			this.cbxVar = new System.Windows.Forms.ComboBox();
			this.txtCurrent = new System.Windows.Forms.TextBox();
			this.varGraph = new CommissioningCommon.Controls.MultipleVarGraph();
			this.SuspendLayout();
			// 
			// cbxVar
			// 
			this.cbxVar.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbxVar.Location = new System.Drawing.Point(3, 3);
			this.cbxVar.Name = "cbxVar";
			this.cbxVar.Size = new System.Drawing.Size(200, 21);
			this.cbxVar.TabIndex = 0;
			// 
			// txtCurrent
			// 
			this.txtCurrent.Location = new System.Drawing.Point(209, 3);
			this.txtCurrent.Name = "txtCurrent";
			this.txtCurrent.ReadOnly = true;
			this.txtCurrent.Size = new System.Drawing.Size(80, 20);
			this.txtCurrent.TabIndex = 1;
			// 
			// varGraph
			// 
			this.varGraph.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
			| System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.varGraph.AutoScale = true;
			this.varGraph.Location = new System.Drawing.Point(0, 28);
			this.varGraph.Name = "varGraph";
			this.varGraph.Size = new System.Drawing.Size(400, 120);
			this.varGraph.TabIndex = 2;
			// 
			// FullVarGraph
			// 
			this.Controls.Add(this.cbxVar);
			this.Controls.Add(this.txtCurrent);
			this.Controls.Add(this.varGraph);
			this.Name = "FullVarGraph";
			this.Size = new System.Drawing.Size(400, 150);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
