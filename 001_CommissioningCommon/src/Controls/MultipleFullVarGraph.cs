/*
 * Plots live values of several variables on one MultipleVarGraph, with a checkable variable list
 * and controls for zoom, autoscale and digital highlighting. Checking a list item resolves the
 * name through the IVarManager into a VariableData, stores it under the lowest free integer key in
 * variableList, and adds a GraphTempStore and a graph curve under the same key. Each
 * NewSampleArrived call reads every plotted variable, pushes values that parse as numbers into the
 * graph, bumps the matching store counter and updates the list on the UI thread through Invoker.
 * VarManager and VarList must be set before Initialize builds the list, and variableList and
 * graphStoreList share keys guarded by varLock.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ObjectStore.ui;

namespace CommissioningCommon.Controls {
	/// <summary>
	/// Graph of several variables with a selectable variable list and graph options.
	/// </summary>
	public class MultipleFullVarGraph : System.Windows.Forms.UserControl {
		private System.ComponentModel.IContainer components;

		//delegates
		private delegate void SetCurrentValueDelegate(VariableData var);
		private delegate void SetFrequencyDelegate(int timeSample);

		private MultipleVarGraph varGraph;
		
		private System.Windows.Forms.CheckBox chkAutoscale;
		private System.Windows.Forms.Label lblCurrent;
		private System.Windows.Forms.TextBox txtCurrent;
		private System.Windows.Forms.Button btnTest;
		private System.Windows.Forms.Button btnReset;
		private System.Windows.Forms.TrackBar trkXScale;
		private System.Windows.Forms.ListView lstVars;
		private System.Windows.Forms.Label lblXAxisZoom;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.Label lblFreq;
        /// <summary>
        /// Static, so these two settings are shared by every instance: a newly built control starts
        /// with whatever was last chosen in any instance.
        /// </summary>
        static bool highLightCheked = false;
        static bool autoScaleCheked = true;
        private System.Windows.Forms.CheckBox chkHighLightDigital;
        private System.Windows.Forms.Label lblUnit;

		protected IVarManager varManager;
		private List<string> varList;
		private Dictionary<int, VariableData> variableList;

		/// <summary>
		/// Same keys as variableList; each store keeps a curve's points, counter and colour so a
		/// caller can hand them back later through Initialize or setStores.
		/// </summary>
		private Dictionary<int, GraphTempStore> graphStoreList;
		/// <summary>
		/// Guards variableList and graphStoreList between sample processing and the add and remove
		/// paths that change them.
		/// </summary>
		private readonly object varLock = new object();


		private bool testing = false;
		private string currentVarName = string.Empty;

		public MultipleFullVarGraph(){
			variableList = new Dictionary<int, VariableData>();
			graphStoreList = new Dictionary<int, GraphTempStore>();

			InitializeComponent();

			// Runs after InitializeComponent because varGraph only exists from then on; it starts
			// the graph with a fixed 0 to 100 scale.
			this.ResetGraph();
            
            // initialize Highlight-digital & autoscale checkbox
            chkHighLightDigital.Checked = highLightCheked;
            // Setting Checked to a value other than the designer default raises the CheckedChanged
            // handlers, which write the static back and reinitialize the graph.
            chkAutoscale.Checked = autoScaleCheked;

            // initialize varGraph with highlight-digital & autoscale values;
            this.varGraph.adjustDigitals(highLightCheked);
            this.varGraph.AutoScale = autoScaleCheked;

            this.InitVarGraph();
		}

		protected override void Dispose( bool disposing ){
			if( disposing ){
				if(components != null){
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent(){
            this.chkAutoscale = new System.Windows.Forms.CheckBox();
            this.lblCurrent = new System.Windows.Forms.Label();
            this.txtCurrent = new System.Windows.Forms.TextBox();
            this.btnTest = new System.Windows.Forms.Button();
            this.btnReset = new System.Windows.Forms.Button();
            this.trkXScale = new System.Windows.Forms.TrackBar();
            this.lstVars = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.lblXAxisZoom = new System.Windows.Forms.Label();
            this.chkHighLightDigital = new System.Windows.Forms.CheckBox();
            this.lblUnit = new System.Windows.Forms.Label();
            this.varGraph = new CommissioningCommon.Controls.MultipleVarGraph();
            ((System.ComponentModel.ISupportInitialize)(this.trkXScale)).BeginInit();
            this.SuspendLayout();
            // 
            // chkAutoscale
            // 
            this.chkAutoscale.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chkAutoscale.Checked = true;
            this.chkAutoscale.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkAutoscale.Location = new System.Drawing.Point(481, 537);
            this.chkAutoscale.Margin = new System.Windows.Forms.Padding(4);
            this.chkAutoscale.Name = "chkAutoscale";
            this.chkAutoscale.Size = new System.Drawing.Size(117, 21);
            this.chkAutoscale.TabIndex = 3;
            this.chkAutoscale.Text = "*Autoscale";
            this.chkAutoscale.UseVisualStyleBackColor = true;
            this.chkAutoscale.CheckedChanged += new System.EventHandler(this.chkAutoscale_CheckedChanged);
            // 
            // lblCurrent
            // 
            this.lblCurrent.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblCurrent.Location = new System.Drawing.Point(640, 601);
            this.lblCurrent.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblCurrent.Name = "lblCurrent";
            this.lblCurrent.Size = new System.Drawing.Size(83, 16);
            this.lblCurrent.TabIndex = 9;
            this.lblCurrent.Text = "*Current:";
            this.lblCurrent.Visible = false;
            // 
            // txtCurrent
            // 
            this.txtCurrent.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.txtCurrent.Location = new System.Drawing.Point(692, 601);
            this.txtCurrent.Margin = new System.Windows.Forms.Padding(4);
            this.txtCurrent.Name = "txtCurrent";
            this.txtCurrent.ReadOnly = true;
            this.txtCurrent.Size = new System.Drawing.Size(91, 20);
            this.txtCurrent.TabIndex = 10;
            this.txtCurrent.Visible = false;
            // 
            // btnTest
            // 
            this.btnTest.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnTest.Location = new System.Drawing.Point(791, 600);
            this.btnTest.Margin = new System.Windows.Forms.Padding(4);
            this.btnTest.Name = "btnTest";
            this.btnTest.Size = new System.Drawing.Size(33, 21);
            this.btnTest.TabIndex = 13;
            this.btnTest.Text = "T";
            this.btnTest.UseVisualStyleBackColor = true;
            this.btnTest.Visible = false;
            this.btnTest.Click += new System.EventHandler(this.btnTest_Click);
            // 
            // btnReset
            // 
            this.btnReset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnReset.Location = new System.Drawing.Point(814, 640);
            this.btnReset.Margin = new System.Windows.Forms.Padding(4);
            this.btnReset.Name = "btnReset";
            this.btnReset.Size = new System.Drawing.Size(91, 26);
            this.btnReset.TabIndex = 14;
            this.btnReset.Text = "*Reset";
            this.btnReset.UseVisualStyleBackColor = true;
            this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
            // 
            // trkXScale
            // 
            this.trkXScale.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.trkXScale.LargeChange = 50;
            this.trkXScale.Location = new System.Drawing.Point(613, 547);
            this.trkXScale.Margin = new System.Windows.Forms.Padding(4);
            this.trkXScale.Maximum = 2400;
            this.trkXScale.Minimum = 30;
            this.trkXScale.Name = "trkXScale";
            this.trkXScale.Size = new System.Drawing.Size(292, 45);
            this.trkXScale.SmallChange = 10;
            this.trkXScale.TabIndex = 15;
            this.trkXScale.TickFrequency = 100;
            this.trkXScale.TickStyle = System.Windows.Forms.TickStyle.Both;
            this.trkXScale.Value = 300;
            this.trkXScale.Scroll += new System.EventHandler(this.trkXScale_Scroll);
            // 
            // lstVars
            // 
            this.lstVars.Activation = System.Windows.Forms.ItemActivation.OneClick;
            this.lstVars.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lstVars.CheckBoxes = true;
            this.lstVars.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.lstVars.FullRowSelect = true;
            this.lstVars.GridLines = true;
            this.lstVars.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lstVars.Location = new System.Drawing.Point(4, 526);
            this.lstVars.Margin = new System.Windows.Forms.Padding(4);
            this.lstVars.MultiSelect = false;
            this.lstVars.Name = "lstVars";
            this.lstVars.Size = new System.Drawing.Size(469, 133);
            this.lstVars.TabIndex = 17;
            this.lstVars.UseCompatibleStateImageBehavior = false;
            this.lstVars.View = System.Windows.Forms.View.Details;
            this.lstVars.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.lstVars_ItemCheck);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "";
            this.columnHeader1.Width = 300;
            // 
            // columnHeader2
            // 
            this.columnHeader2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.columnHeader2.Width = 50;
            // 
            // lblXAxisZoom
            // 
            this.lblXAxisZoom.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblXAxisZoom.Location = new System.Drawing.Point(619, 526);
            this.lblXAxisZoom.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblXAxisZoom.Name = "lblXAxisZoom";
            this.lblXAxisZoom.Size = new System.Drawing.Size(255, 16);
            this.lblXAxisZoom.TabIndex = 20;
            this.lblXAxisZoom.Text = "*X axis zoom";
            // 
            // chkHighLightDigital
            // 
            this.chkHighLightDigital.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chkHighLightDigital.Location = new System.Drawing.Point(481, 559);
            this.chkHighLightDigital.Margin = new System.Windows.Forms.Padding(4);
            this.chkHighLightDigital.Name = "chkHighLightDigital";
            this.chkHighLightDigital.Size = new System.Drawing.Size(133, 21);
            this.chkHighLightDigital.TabIndex = 21;
            this.chkHighLightDigital.Text = "*HighLight Digital";
            this.chkHighLightDigital.UseVisualStyleBackColor = true;
            this.chkHighLightDigital.CheckedChanged += new System.EventHandler(this.chkHighLightDigital_CheckedChanged);
            // 
            // lblUnit
            // 
            this.lblUnit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblUnit.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblUnit.Location = new System.Drawing.Point(193, 663);
            this.lblUnit.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblUnit.Name = "lblUnit";
            this.lblUnit.Size = new System.Drawing.Size(333, 25);
            this.lblUnit.TabIndex = 22;
            this.lblUnit.Text = "*N.B. Ogni unità del grafico corrisponde a {0} {1}";
            this.lblUnit.Visible = false;
            // 
            // varGraph
            // 
            this.varGraph.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.varGraph.AutoScale = false;
            this.varGraph.Location = new System.Drawing.Point(0, 0);
            this.varGraph.Margin = new System.Windows.Forms.Padding(5);
            this.varGraph.Name = "varGraph";
            this.varGraph.Samples = 2400;
            this.varGraph.SamplesShown = 300;
            this.varGraph.ScaleMax = 0;
            this.varGraph.ScaleMin = 0;
            this.varGraph.Size = new System.Drawing.Size(905, 519);
            this.varGraph.TabIndex = 0;
            this.varGraph.XLabel = "";
            this.varGraph.YLabel = "";
            // 
            // MultipleFullVarGraph
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Controls.Add(this.lblUnit);
            this.Controls.Add(this.chkHighLightDigital);
            this.Controls.Add(this.lblXAxisZoom);
            this.Controls.Add(this.lstVars);
            this.Controls.Add(this.btnReset);
            this.Controls.Add(this.btnTest);
            this.Controls.Add(this.txtCurrent);
            this.Controls.Add(this.lblCurrent);
            this.Controls.Add(this.chkAutoscale);
            this.Controls.Add(this.varGraph);
            this.Controls.Add(this.trkXScale);
            this.Margin = new System.Windows.Forms.Padding(7, 6, 7, 6);
            this.MinimumSize = new System.Drawing.Size(915, 618);
            this.Name = "MultipleFullVarGraph";
            this.Size = new System.Drawing.Size(911, 678);
            this.Load += new System.EventHandler(this.FullVarGraph_Load);
            ((System.ComponentModel.ISupportInitialize)(this.trkXScale)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		#region public
		/// <summary>
		/// Process a arrived sample
		/// </summary>
		public void NewSampleArrived(int timeSample){
			if(this.IsDisposed){//If the user move to another form while testing, the mainTested could be disposed and here would give a exception
				return;
			}

            VariableData Var;
			double value;
			string varValue="";
			bool wasHighLight=false;
			List<int> keys;
			lock (varLock){
				// Takes a copy of the keys under the lock so that a variable being added or
				// removed while the loop runs cannot break the enumeration.
				keys = new List<int>(this.variableList.Keys);
			}
            foreach (int md in keys){
				lock (varLock){
					// A key from the copy may have been removed meanwhile, so each one is looked
					// up again and skipped if gone.
					if (!variableList.TryGetValue(md, out Var)) continue;
				}
				ObjectStore.ui.Invoker.Instance.MainInvokeUI(new SetCurrentValueDelegate(SetCurrentValue), new object[]{Var});

                varValue = varManager.VarToShow(Var, true, Var.ReadValueG.GetValue(Var));

                // Only a displayed value that parses as a double reaches the graph; a non-numeric
                // one still updates the list text and the store counter.
                if(Double.TryParse(varValue, out value)){
					wasHighLight = (highLightCheked && Var.Type==VariableData.VarType.Digital);
					this.varGraph.PushValue(md, value,wasHighLight);
					this.varGraph.adjustDigitals(highLightCheked);
				}

				GraphTempStore store;
				lock (varLock){
					if (graphStoreList.TryGetValue(md, out store)) store.Counter += 1;
				}

				// timeSample / 1000 is integer division, so 2500 is shown as 2.
				ObjectStore.ui.Invoker.Instance.MainInvokeUI(new SetFrequencyDelegate(SetTimeSample), new object[]{timeSample});
			}
		}

        private void SetTimeSample(int timeSample) {
            lblUnit.Text = String.Format(T.Get("%COMMON.GRAPH_UNIT%", "N.B. Each graphic's unit is {0} {1}"),
             timeSample / 1000, T.Get("%COMMON.GRAPH_SECS%", "secs"));
        }

		/// <summary>
		/// Reset all tempStorage for all cartesian points.
		/// </summary>
		public void ResetTempStores(){
			GraphTempStore gts;
			// Clears each store in place, so dictionaries that callers got through GraphStoreList
			// see the emptied stores too.
			foreach (int i in graphStoreList.Keys){
				gts = graphStoreList[i];
				gts.Counter = 0f;
				gts.PointList.Clear();
			}
		}

		/// <summary>
		/// Runs on the UI thread; the value column of the item whose key equals the variable name
		/// is overwritten, and the text box only follows the current variable.
		/// </summary>
		private void SetCurrentValue(VariableData var){
			string strValue = varManager.VarToShow(var, true, var.ReadValueG.GetValue(var));
			if(var.Name == currentVarName){
				this.txtCurrent.Text = strValue;
			}
			int index = lstVars.Items.IndexOfKey(var.Name);
			lstVars.Items[index].SubItems[1].Text = strValue;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets or sets the variable manager
		/// </summary>
		public IVarManager VarManager{
			get{
				return varManager;
			}
			set{
				if(value == null){
					return;
				}
				varManager = value;
			}
		}

		/// <summary>
		/// Gets or sets the list of the variables (Names)
		/// </summary>
		public List<string> VarList{
			get{
				return varList;
			}
			set{
				if(value == null){
					return;
				}
				varList = value;
			}
		}

		public Dictionary<int, GraphTempStore> GraphStoreList{
			get{
				return this.graphStoreList;
			}
		}

        public void EnableHighLightDigital() {
        }
        public void DisableHighLightDigital() {
        }
		#endregion

		/// <summary>
		/// Walks the entries in graphStoreList and adds to the graph each variable not yet plotted,
		/// under its stored key with its stored colour, points and counter, then ticks its list
		/// item. The last entry processed becomes the current, selected variable.
		/// </summary>
		public void setStores(Dictionary<int, GraphTempStore> GraphStoreList){
			GraphTempStore gts;
			VariableData Var;
			foreach (int key in graphStoreList.Keys){ 
				gts = graphStoreList[key];
				Var = VarManager.GetVarData(gts.VarName);
				if (!variableList.ContainsValue(Var)){
					variableList.Add(key, Var);
					this.varGraph.AddVariable(key, Var, gts.Color, gts.PointList, gts.Counter);
					if(this.lstVars.Items.ContainsKey(Var.Name)){
						this.lstVars.Items[Var.Name].Checked = true;
					}
				}
				this.varGraph.Initialize();
				currentVarName = Var.Name;
				if(this.lstVars.Items.ContainsKey(currentVarName)){
					this.lstVars.Items[currentVarName].Selected = true;
				}
			}
			this.varGraph.adjustDigitals(highLightCheked);
		}

		public void Initialize(Dictionary<int, GraphTempStore> GraphStoreList){
			List<int> keys2Remove = new List<int>();
			// From here the control holds the caller's dictionary instance, so later adds and
			// removes change that dictionary as well.
			graphStoreList = GraphStoreList;

			GraphTempStore gts;
			//Remove stored variables if they are no longer in the Var List
			foreach (int md in graphStoreList.Keys){
				gts = graphStoreList[md];
				// Requires VarList to be set, since an entry survives only if its VarName is still
				// in the list.
				if(!varList.Contains(gts.VarName)){
					varGraph.RemoveVariable(md);
					gts.Counter = 0;
					gts.PointList.Clear();
					keys2Remove.Add(md);
				}
			}
			//need to make this operation apart to prevent errors accessing to the dictionary
			//graphStoreList while removing items.
			foreach (int i in keys2Remove){
				graphStoreList.Remove(i);
			}
			this.Initialize();
		}

		/// <summary>
		/// Initialize the var list and the graph
		/// </summary>
		public void Initialize(){
			Color color;
			ListViewItem item;
			// Called again with each new list: a variable no longer in it leaves the list and the
			// graph; one listed already stays as it is.
			foreach (ListViewItem old in new System.Collections.ArrayList(lstVars.Items)){
				if (!this.VarList.Contains(old.Name)){
					RemoveVariable(old);
					lstVars.Items.Remove(old);
				}
			}
			foreach (string var in this.VarList){
				if (lstVars.Items.ContainsKey(var)) continue;
				color = Color.Black;
				item = new ListViewItem();
				item.ToolTipText = var;
				item.ForeColor = color;
				// The item name is the lookup key for IndexOfKey, ContainsKey and Items[name]
				// elsewhere.
				item.Name = var;
				item.Text = var;
				item.UseItemStyleForSubItems = false;
				item.Checked = false;
				// Second column shows the current value; "0" stands until SetCurrentValue writes
				// the first reading.
				item.SubItems.Add("0", color, Color.White, this.Font);
				lstVars.Items.Add(item);
			}
			this.InitVarGraph();
		}

		private void InitVarGraph(){
            this.varGraph.Initialize();
		}

		#region Handlers
		private void btnReset_Click(object sender, System.EventArgs e) {
			ClearCurves();
			ResetGraph();
		}
		private void trkXScale_Scroll(object sender, System.EventArgs e){
			// The track bar runs from 30 to 2400 samples, the latter matching varGraph.Samples, so
			// the rightmost position shows the whole buffer.
			this.varGraph.SamplesShown = this.trkXScale.Value;
			this.InitVarGraph();
		}
		private void chkHighLightDigital_CheckedChanged(object sender, System.EventArgs e) {
            highLightCheked = chkHighLightDigital.Checked;
			this.varGraph.adjustDigitals(highLightCheked);
			this.InitVarGraph();
		}
		private void chkAutoscale_CheckedChanged(object sender, System.EventArgs e) {
            autoScaleCheked = chkAutoscale.Checked;
			this.varGraph.AutoScale = autoScaleCheked;
			this.InitVarGraph();
		}

		private void FullVarGraph_Load(object sender, System.EventArgs e) {
			this.InitLang();
		}

		private void lstVars_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)	{
			//ignore events while clearing varlist
			if (e.Index < 0) return;

			// ItemCheck fires before the item's Checked state changes, so NewValue is the state
			// being applied; Indeterminate falls through both cases.
			switch (e.NewValue){
				case CheckState.Checked:
					AddVariable(this.lstVars.Items[e.Index]);
					this.txtCurrent.Text = "-";
					break;
				case CheckState.Unchecked:
					RemoveVariable(this.lstVars.Items[e.Index]);
					break;
			}

			// With no plotted variable left, the graph goes back to its fixed 0 to 100 scale with
			// autoscale off.
			if (variableList.Count == 0){
				ResetGraph();
			}
		}

		#endregion

		#region private
		private void InitLang()
		{
			chkAutoscale.Text = T.Get("%COMMON.GRAPH_AUTOSCALE%", "Autoscale");
			btnReset.Text = T.Get("%COMMON.GRAPH_RESET%", "Reset");
			lblCurrent.Text = T.Get("%COMMON.GRAPH_CURRENT%", "Current");
			lblXAxisZoom.Text = T.Get("%COMMON.GRAPH_XZOOM%", "X Axis zoom factor");
			chkHighLightDigital.Text = T.Get("%COMMON.GRAPH_HIGHLIGHT%", "Highlight digital");
            lblUnit.Text = String.Format(T.Get("%COMMON.GRAPH_UNIT%", "N.B. Ogni unità del grafico corrisponde a {0} {1}"), "...", "");
		}
		/// <summary>
		/// Returns the lowest unused key, reusing gaps left by removals: with keys 0, 1 and 3 in
		/// use it returns 2.
		/// </summary>
		private int GetNextAvailableIndex(){
			int index = 0;
			while (variableList.ContainsKey(index)){
				index++;
			}
			return index;
		}


		private void AddVariable(ListViewItem listViewItem){
			string varName = listViewItem.Text;
			VariableData Var = varManager.GetVarData(varName);
			// A name the manager cannot resolve adds nothing, and a variable already plotted is
			// not added twice; either way a resolved variable becomes the current one.
			if((Var != null) && !variableList.ContainsValue(Var)){
				int index=GetNextAvailableIndex();
				lock (varLock){
					variableList.Add(index, Var);
				}

				//check for continuity
				GraphTempStore gts =new GraphTempStore(varManager);
				gts.VarName= Var.Name;
				lock (varLock){
					graphStoreList.Add(index, gts);
				}

				// The new curve starts at the graph's largest counter so its points line up on the
				// x axis with curves already running.
				double counter = varGraph.getMaxCounter();
				gts.Counter = counter;
				varGraph.AddVariable(index, Var, gts.PointList, counter);
                varGraph.Initialize();
				// The colour is read back after the graph assigns it, then copied to the store and
				// both list columns so curve and row match.
				Color color = varGraph.GetColor(index);
				gts.Color = color;
				listViewItem.ForeColor = color;
				listViewItem.UseItemStyleForSubItems=false;
				listViewItem.SubItems[0].ForeColor=color;
				listViewItem.SubItems[1].ForeColor=color;
				listViewItem.Selected=true;
			}
			if(Var != null){
				currentVarName = Var.Name;
			}
		}

		private void RemoveVariable(ListViewItem listViewItem){
			string varName = listViewItem.Text;
			VariableData var = varManager.GetVarData(varName);
			if((var!=null) && variableList.ContainsValue(var)){
				int index=-1;
				// Finds the key by a linear scan comparing with ==, stopping at the first match.
				foreach (int md in variableList.Keys){
					if (variableList[md]==var){
						index = md;
						break;
					}
				}

				if(index >= 0){
					lock (varLock){
						variableList.Remove(index);
						graphStoreList.Remove(index);
					}
					// Dictionary entries are dropped under the lock before the curve goes, so
					// sample processing skips the key from then on.
					varGraph.RemoveVariable(index);
					varGraph.Initialize();
				}
			}
		}

		/// <summary>
		/// Clears all curves
		/// </summary>
		private void ClearCurves() {
			// Empties the stored points and counters as well as the drawn curves; the variables
			// themselves stay plotted.
			this.ResetTempStores();
			this.varGraph.ClearCurves();
		}

		private void ResetGraph(){
			//So it will be considered when Initalize is called
			this.varGraph.AutoScale = false;
			this.varGraph.Initialize(0d,100d);
		}
		#endregion

		#region Testing varGraphs
		/// <summary>
		/// Toggles the graph test mode
		/// </summary>
		private void btnTest_Click(object sender, System.EventArgs e) {
			// Each click flips the mode, so the graph's test run alternates between on and off.
			testing = !testing;
			this.varGraph.Test(testing);
		}
		#endregion
	}
}
