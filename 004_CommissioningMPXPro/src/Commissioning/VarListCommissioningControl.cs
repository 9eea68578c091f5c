/*
 * Shows one bank of device variables in a grid and keeps in-place edits, reads and writes of those
 * variables in step with the variable manager. FillTableReal builds one row per filtered variable,
 * with read-side columns left of a separator and to-be-written columns right of it, and passes the
 * clear, add and redraw steps to the control's thread through PerformAction. Clicks on cells
 * toggle the write-side visibility, uploadability and first-startup settings, edits are checked by
 * UpdateVar and then against min and max, and a right-click menu applies defaults, a setup or
 * another bank. ReadValuesBase and WriteValuesBase set shared fields, queue a pool thread that
 * walks workingItemsList, and spin the UI thread with DoEvents until that thread sets its done
 * flag.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GUIEngine.WorkBench.ControlContainer.ListTable.Editors;
using GUIEngine.WorkBench.ControlContainer.ListTable.Events;
using GUIEngine.WorkBench.ControlContainer.ListTable.Models;
using GUIEngine.WorkBench.ControlContainer.ListTable.Renderers;
using CommissioningCommon;
using static CommissioningMPXPro.Config;
using System.Threading;
using System.IO;
using File2CFHelper.HighLevel;
using ObjectStore;
using ObjectStore.ui;
using System.Drawing;

namespace CommissioningMPXPro.Commissioning
{	
	/// <summary>
	/// ClickOnCell and SelectRow call OnSelectedVariable without a null check, so a handler must be
	/// attached before the user can click or select rows.
	/// </summary>
	public class VarListCommissioningControl : VarListControl
	{
		/// <summary>
		/// The steps of a fill that FillTableReal hands to the control's thread.
		/// </summary>
		private enum Actions
		{
		    CLEAR,
		    ADD_ROW,
		    RENDER_END
		}

		/// <summary>
		/// Matches PerformAction so it can go through Invoke or Invoker.Instance.MainInvoke with
		/// its four arguments boxed; PerformAction uses only action and row, so index and total are
		/// passed but not read there.
		/// </summary>
		private delegate void PerformActionDelegate(Actions action, int index, int total, Row row);

		/// <summary>
		/// On the control's thread: a fill starts on an empty grid, each row it builds is added, and the grid is drawn at its end.
		/// </summary>
		private void PerformAction(Actions action, int index, int total, Row row)
		{
		    switch (action)
		    {
		        case Actions.CLEAR:
		            tableModel.Rows.Clear();
		            break;
		        case Actions.ADD_ROW:
		            tableModel.Rows.Add(row);
		            break;
		        case Actions.RENDER_END:
		            table.Invalidate();
		            break;
		    }
		}

		//MPX PRO
		private const int TABLE_NAME_INDEX = 0;
		/// <summary>
		/// Logical column positions, 0 to 16, in the order InitTable adds the 17 columns; code
		/// turns them into cell positions with table.GetInternalIndex before indexing a row's
		/// cells.
		/// </summary>
		private const int TABLE_DESCRIPTION_INDEX = 1;
		private const int TABLE_MIN_INDEX = 2;
		private const int TABLE_MAX_INDEX = 3;

		/// <summary>
		/// Read-side group: the value and attributes as read from the device, all non-editable.
		/// </summary>
		private const int TABLE_READ_INDEX = 4;
		private const int TABLE_READ_VIS_INDEX = 5;
		private const int TABLE_READ_UPLOAD_INDEX = 6;
        private const int TABLE_READ_FIRSTSTARTUP_INDEX = 7;

		/// <summary>
		/// Column that only holds a "|" cell, between the read-side and write-side groups.
		/// </summary>
		private const int TABLE_SEPARATOR = 8;

		/// <summary>
		/// Write-side group: the value and attributes to be written; the four visibility columns
		/// hold one shared choice, so only the current option shows a checkmark.
		/// </summary>
		private const int TABLE_WRITTEN_INDEX = 9;
		private const int TABLE_WRITTEN_VIS_MASK_INDEX = 10;
		private const int TABLE_WRITTEN_VIS_C_INDEX = 11;
		private const int TABLE_WRITTEN_VIS_F_INDEX = 12;
		private const int TABLE_WRITTEN_VIS_A_INDEX = 13;
		private const int TABLE_WRITTEN_UPLOAD_INDEX = 14;
        private const int TABLE_WRITTEN_FIRSTSTARTUP_INDEX = 15;
		/// <summary>
		/// Its image and text are never set when cells are created, only by UpdateModifiedColumn.
		/// </summary>
		private const int TABLE_MODIFIED_INDEX = 16;

		/// <summary>
		/// Designer container, disposed in Dispose only when it was created.
		/// </summary>
		private System.ComponentModel.IContainer components;
		public delegate void OnSelectedVariableDelegate(VariableData var);
		public event OnSelectedVariableDelegate OnSelectedVariable;
		
		/// <summary>
		/// Raised after every edit of the Written column, before the result of UpdateVar is acted
		/// on, so it fires even for rejected input.
		/// </summary>
		public delegate void OnModifiedVariableDelegate(VariableData var);
		public event OnModifiedVariableDelegate OnModifiedVariable;

		/// <summary>
		/// Bank of this grid: left out of the Copy from Bank menu, passed to T.Get with the read
		/// and write titles, and used as the second ConfigStore.Banks index in itemBank_Click.
		/// </summary>
		private int bank;

		/// <summary>
		/// Progress window of the running read or write; the UI thread updates it, the worker
		/// thread polls its RequestedESC, and ReadValuesBase reads RequestedESC again after closing
		/// it.
		/// </summary>
		private Progress progressBar = null;

		/// <summary>
		/// Name cell texts of the rows selected at the last right press, taken before the menu
		/// opens so its handlers act on that selection; copyDefaultsSelected_Click adds names to
		/// it.
		/// </summary>
		private List<string> selectedVarNames = new List<string>();
		/// <summary>
		/// Checked by readWorkingThread before each variable; unlike ESC, a stop ends the loop
		/// without marking the read as failed. ReadValuesBase clears it before each read.
		/// </summary>
		private volatile bool bStopRead = false;
		/// <summary>
		/// True while no read runs; ReadValuesBase sets it false before queuing the worker, and the
		/// worker sets it true as its last step, which ends WaitForReadCompletion's loop.
		/// </summary>
		private volatile bool bReadDone = true;
		/// <summary>
		/// Names handed to the current worker; both ReadValuesBase and WriteValuesBase replace it
		/// before queuing their thread, so the read and write workers share this one field.
		/// </summary>
		private List<string> workingItemsList;
		/// <summary>
		/// Set by StopWrite; writeWorkingThread checks it before and after each write and clears it
		/// after a LAN address change.
		/// </summary>
		private volatile bool bStopWrite = false;
		/// <summary>
		/// Same role as bReadDone for writes: false from WriteValuesBase until writeWorkingThread
		/// ends.
		/// </summary>
		private volatile bool bWriteDone = true;
		/// <summary>
		/// Copied from readAfter by WriteValuesBase before the worker is queued; when true, each
		/// written variable is read back at once.
		/// </summary>
		private bool bWantReadAfter = false;
		/// <summary>
		/// Percentage written by the worker and copied to the progress bar by the wait loops; it is
		/// computed before each item, so it runs from 0 to at most 99.
		/// </summary>
		private volatile int iProgressValue = 0;
		/// <summary>
		/// Outcome of the last read or write: the worker sets it true at start and false on ESC, on
		/// a failed variable, or for writes on a stop request; the base method returns it after the
		/// wait.
		/// </summary>
		private bool bLastRet;

		public int BankNr
		{
			get
			{
				return bank;
			}
			set
			{
				bank = value;
			}
		}

		public VarListCommissioningControl()
		{
			InitializeComponent();			
		}
				
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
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
		private void InitializeComponent()
		{
			((System.ComponentModel.ISupportInitialize)(this.table)).BeginInit();
			this.SuspendLayout();
			// 
            // table
            // 

            table.NoItemsText = "No items to show";
			// 
			// VarListControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "VarListCommissioningControl";
			((System.ComponentModel.ISupportInitialize)(this.table)).EndInit();

			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// After the base handling, looks up the row's variable by its Name cell text, applies the
		/// clicked write-side setting through varManager, repaints the affected cells and the Mod.
		/// column, and reports the variable through OnSelectedVariable. Clicks on other columns
		/// only report the variable.
		/// </summary>
		protected override void ClickOnCell(int rowIndex, int col)
		{
			Util.LogIt(Util.LogLevel.DETAIL, "VarListCommissioningControl.ClickOnCell");

			base.ClickOnCell(rowIndex, col);

			Row row = tableModel.Rows[ rowIndex ];			
			// For a child variable the Name cell holds "Father.name", and that full text is the
			// key passed to varManager here.
			String varName = row.Cells[ table.GetInternalIndex(TABLE_NAME_INDEX) ].Text;			
			
			VariableData var = varManager.GetVarData( row.Cells[ table.GetInternalIndex(TABLE_NAME_INDEX) ].Text );
			
			// Each visibility column stores its own option as the single WriteVisibility value, so
			// choosing C replaces MASK, F or A; the repaint covers var and its siblings.
			switch( col )
			{
				case TABLE_WRITTEN_VIS_MASK_INDEX:
					varManager.SetWriteVisibility( varName, VariableData.VisibilityOption.MASK );
					UpdateVisibilityOnGrid( var );
					UpdateModifiedColumn( var );
					break;

				case TABLE_WRITTEN_VIS_C_INDEX:
					varManager.SetWriteVisibility( varName, VariableData.VisibilityOption.C );
					UpdateVisibilityOnGrid( var );
					UpdateModifiedColumn( var );
					break;

				case TABLE_WRITTEN_VIS_F_INDEX:
					varManager.SetWriteVisibility( varName, VariableData.VisibilityOption.F );
					UpdateVisibilityOnGrid( var );
					UpdateModifiedColumn( var );
					break;

				case TABLE_WRITTEN_VIS_A_INDEX:
					varManager.SetWriteVisibility( varName, VariableData.VisibilityOption.A );
					UpdateVisibilityOnGrid( var );
					UpdateModifiedColumn( var );
					break;

				case TABLE_WRITTEN_UPLOAD_INDEX:	
					// Toggle: ON becomes OFF and OFF becomes ON; any other current value leaves
					// the OFF set here.
					VariableData.UploadabilityOption uploadabilityWrite = VariableData.UploadabilityOption.OFF;
					switch( var.WriteUploadability )
					{
						case VariableData.UploadabilityOption.ON:
							uploadabilityWrite = VariableData.UploadabilityOption.OFF;
							break;

						case VariableData.UploadabilityOption.OFF:
							uploadabilityWrite = VariableData.UploadabilityOption.ON;	
							break;
					}
					varManager.SetWriteUploadability( varName, uploadabilityWrite );
					
					UpdateUploadabilityOnGrid( var );
					UpdateModifiedColumn( var );
					break;

                case TABLE_WRITTEN_FIRSTSTARTUP_INDEX:
                    // Same toggle as uploadability, applied to the first-startup write setting.
                    VariableData.FirstStartupOption firstStartupWrite = VariableData.FirstStartupOption.OFF;
					switch( var.WriteFirstStartup )
					{
						case VariableData.FirstStartupOption.ON:
							firstStartupWrite = VariableData.FirstStartupOption.OFF;
							break;

						case VariableData.FirstStartupOption.OFF:
                            firstStartupWrite = VariableData.FirstStartupOption.ON;	
							break;
					}
                    varManager.SetWriteFirstStartup(varName, firstStartupWrite);
					
                    UpdateFirstStartupOnGrid(var);
					UpdateModifiedColumn( var );
					break;
			}
			
			OnSelectedVariable(var);
		}

		/// <summary>
		/// Redraws the four write-visibility columns for var and for every name GetChilds returns
		/// for var.Father, reading each row's own current WriteVisibility from varManager. The
		/// current option gets the checkmark image and the other three get SMALL_EMPTY, the image
		/// held in imgCross.
		/// </summary>
		private void UpdateVisibilityOnGrid( VariableData var )
		{
            Image imgCross = plugin.Images[ImageStore.ImageListEnum.SMALL_EMPTY];
            Image imgCheckmark = plugin.Images[ImageStore.ImageListEnum.SMALL_CHECKMARK];

            List<string> childOfSelectedRead = (varManager as VarManager).GetChilds(var.Father);
			foreach( Row row in tableModel.Rows )
			{
				String variable = row.Cells[ table.GetInternalIndex(TABLE_NAME_INDEX) ].Text;
				// Strips the father prefix so the text can be compared with var.Name and the child
				// list; with Father "P", the row text "P.x" becomes "x", while rows under another
				// father keep their prefix.
				variable = variable.Replace(var.Father + ".", "");

				if (var.Name == variable || childOfSelectedRead.Contains(variable) == true)
				{
					switch( varManager.GetVarData( variable ).WriteVisibility )
					{
						case VariableData.VisibilityOption.C:                  
							row.Cells[ table.GetInternalIndex(TABLE_WRITTEN_VIS_A_INDEX) ].Image = imgCross;
							row.Cells[ table.GetInternalIndex(TABLE_WRITTEN_VIS_C_INDEX) ].Image = imgCheckmark;
							row.Cells[ table.GetInternalIndex(TABLE_WRITTEN_VIS_F_INDEX) ].Image = imgCross;
							row.Cells[ table.GetInternalIndex(TABLE_WRITTEN_VIS_MASK_INDEX) ].Image = imgCross;
							break;
						case VariableData.VisibilityOption.F:
							row.Cells[ table.GetInternalIndex(TABLE_WRITTEN_VIS_A_INDEX) ].Image = imgCross;
							row.Cells[ table.GetInternalIndex(TABLE_WRITTEN_VIS_C_INDEX) ].Image = imgCross;
							row.Cells[ table.GetInternalIndex(TABLE_WRITTEN_VIS_F_INDEX) ].Image = imgCheckmark;
							row.Cells[ table.GetInternalIndex(TABLE_WRITTEN_VIS_MASK_INDEX) ].Image = imgCross;
							break;
						case VariableData.VisibilityOption.MASK:
							row.Cells[ table.GetInternalIndex(TABLE_WRITTEN_VIS_A_INDEX) ].Image = imgCross;
							row.Cells[ table.GetInternalIndex(TABLE_WRITTEN_VIS_C_INDEX) ].Image = imgCross;
							row.Cells[ table.GetInternalIndex(TABLE_WRITTEN_VIS_F_INDEX) ].Image = imgCross;
							row.Cells[ table.GetInternalIndex(TABLE_WRITTEN_VIS_MASK_INDEX) ].Image = imgCheckmark;
							break;
						case VariableData.VisibilityOption.A:
							row.Cells[ table.GetInternalIndex(TABLE_WRITTEN_VIS_A_INDEX) ].Image = imgCheckmark;
							row.Cells[ table.GetInternalIndex(TABLE_WRITTEN_VIS_C_INDEX) ].Image = imgCross;
							row.Cells[ table.GetInternalIndex(TABLE_WRITTEN_VIS_F_INDEX) ].Image = imgCross;
							row.Cells[ table.GetInternalIndex(TABLE_WRITTEN_VIS_MASK_INDEX) ].Image = imgCross; 
							break;
					}
				}
			}
		}
		/// <summary>
		/// Same row matching as UpdateVisibilityOnGrid, for the single write-uploadability column:
		/// checkmark for ON, the empty image for OFF, no change for any other value.
		/// </summary>
		private void UpdateUploadabilityOnGrid( VariableData var )
		{
            Image imgCross = plugin.Images[ImageStore.ImageListEnum.SMALL_EMPTY];
            Image imgCheckmark = plugin.Images[ImageStore.ImageListEnum.SMALL_CHECKMARK];

            List<string> childOfSelectedRead = (varManager as VarManager).GetChilds(var.Father);
			foreach( Row row in tableModel.Rows )
			{
				String variable = row.Cells[ table.GetInternalIndex(TABLE_NAME_INDEX) ].Text;
				variable = variable.Replace(var.Father + ".", "");

				if (var.Name == variable || childOfSelectedRead.Contains(variable) == true)
				{
					switch( varManager.GetVarData( variable ).WriteUploadability )
					{
						case VariableData.UploadabilityOption.OFF:
							row.Cells[ table.GetInternalIndex(TABLE_WRITTEN_UPLOAD_INDEX) ].Image = imgCross;
							break;
						case VariableData.UploadabilityOption.ON:
							row.Cells[ table.GetInternalIndex(TABLE_WRITTEN_UPLOAD_INDEX) ].Image = imgCheckmark;
							break;
					}
				}
			}
		}
        /// <summary>
        /// Same row matching again, for the write first-startup column: checkmark for ON, the empty
        /// image for OFF.
        /// </summary>
        private void UpdateFirstStartupOnGrid( VariableData var )
		{
            Image imgCross = plugin.Images[ImageStore.ImageListEnum.SMALL_EMPTY];
            Image imgCheckmark = plugin.Images[ImageStore.ImageListEnum.SMALL_CHECKMARK];

            List<string> childOfSelectedRead = (varManager as VarManager).GetChilds(var.Father);
			foreach( Row row in tableModel.Rows )
			{
				String variable = row.Cells[ table.GetInternalIndex(TABLE_NAME_INDEX) ].Text;
				variable = variable.Replace(var.Father + ".", "");

				if (var.Name == variable || childOfSelectedRead.Contains(variable) == true)
				{
					switch( varManager.GetVarData( variable ).WriteFirstStartup )
					{
						case VariableData.FirstStartupOption.OFF:
							row.Cells[ table.GetInternalIndex(TABLE_WRITTEN_FIRSTSTARTUP_INDEX) ].Image = imgCross;
							break;
						case VariableData.FirstStartupOption.ON:
							row.Cells[ table.GetInternalIndex(TABLE_WRITTEN_FIRSTSTARTUP_INDEX) ].Image = imgCheckmark;
							break;
					}
				}
			}
		}
		/// <summary>
		/// Sets the Mod. cell of var's row and of its siblings' rows. The test reads only var, so
		/// every matched row shows var's state: changed when varManager reports a modified value or
		/// when uploadability, visibility or first startup differ between read and write.
		/// </summary>
		private void UpdateModifiedColumn( VariableData var )
		{
            Image img;
            string toolTip;

            List<string> childOfSelectedRead = (varManager as VarManager).GetChilds(var.Father);
			foreach( Row row in tableModel.Rows )
			{
				String variable = row.Cells[ table.GetInternalIndex(TABLE_NAME_INDEX) ].Text;
				variable = variable.Replace(var.Father + ".", "");

				if (var.Name == variable || childOfSelectedRead.Contains(variable) == true)
				{
					if( varManager.HasBeenModified( var )                                                         ||
                        var.ReadUploadability != var.WriteUploadability  ||
                        var.ReadVisibility != var.WriteVisibility                                                 ||
                        var.ReadFirstStartup != var.WriteFirstStartup
                        )
					{
						img = plugin.Images[ImageStore.ImageListEnum.ANALOG_CHANGED];
						// A changed row gets the ANALOG_CHANGED image with a single-space text; an
						// unchanged one gets SMALL_EMPTY with empty text.
						toolTip = " ";
					}
					else
					{
						img = plugin.Images[ImageStore.ImageListEnum.SMALL_EMPTY];
						toolTip = "";
					}
					Cell modifiedCell = row.Cells[ table.GetInternalIndex(TABLE_MODIFIED_INDEX) ]; 
					modifiedCell.Image = img;
					modifiedCell.Text = toolTip;
				}
			}
		}

		/// <summary>
		/// Adds the 17 columns after the base setup, in the same order as the index constants,
		/// which FillTableReal and the click handlers rely on. Only Description and Written are
		/// editable, and EditingStopped handles just those two.
		/// </summary>
		protected override void InitTable()
		{
			Util.LogIt(Util.LogLevel.DETAIL, "VarListCommissioningControl.InitTable");

			base.InitTable();

			// Needed so column tooltips and cell ToolTipText, such as MinRifName on Min and Max
			// cells, are shown.
			this.table.EnableToolTips = true;

			//aspetto del chromatod header
			this.table.HeaderRenderer = new GradientHeaderRenderer();
			((GradientHeaderRenderer)this.table.HeaderRenderer).Alignment = ColumnAlignment.CENTER;

			this.table.RowHotTracking = true;
			this.table.MultiSelect = true;

			Column column = null;
			
			// Every header and tooltip comes from T.Get with a key and a fallback text.
			column = new ImageColumn( T.Get("%SETUP.LIST_NAME%", "Name" ) );
			column.Editable = false;
			column.ToolTipText = T.Get("%SETUP.LIST_NAMETIP%", "Variable Name" );
			columnModel.Columns.Add( column );
			
			column = new TextColumn( T.Get("%SETUP.DESCRIPTION%","Description" ) );
			column.Editable = true;
			column.ToolTipText = T.Get("%SETUP.LIST_DESCRIPTIONTIP%", "Variable Description" );
			columnModel.Columns.Add( column );
			
			column = new TextColumn( T.Get("%SETUP.LIST_MIN%", "Min" ) );
			column.Editable = false;
			column.ToolTipText = T.Get("%SETUP.LIST_MINTIP%", "Minimum allowed value" );
			column.Alignment = ColumnAlignment.CENTER;
			columnModel.Columns.Add( column );
			
			column = new TextColumn( T.Get("%SETUP.LIST_MAX%", "Max" ) );
			column.Editable = false;
			column.ToolTipText = T.Get("%SETUP.LIST_MAXTIP%", "Maximum allowed value" );
			column.Alignment = ColumnAlignment.CENTER;
			columnModel.Columns.Add( column );

			column = new TextColumn( T.Get("%SETUP.LIST_READ%", "Read" ) );
			column.Editable = false;
			column.ToolTipText = T.Get("%SETUP.LIST_READTIP%", "Value read from device" );
			column.Alignment = ColumnAlignment.CENTER;
			columnModel.Columns.Add( column );

			column = new ImageColumn( T.Get("%SETUP.LIST_VISIBILITY%", "Vis." ) );
			column.Editable = false;
			column.ToolTipText = T.Get("%SETUP.LIST_VISIBILITYTIP%","Visibility read from device" );
			column.Alignment = ColumnAlignment.CENTER;
			columnModel.Columns.Add( column );
			
			column = new TextColumn( T.Get("%SETUP.LIST_UPLOADABILITY%" , "Upload." ) );
			column.Editable = false;
			column.ToolTipText = T.Get("%SETUP.LIST_UPLOADABILITYTIP%" , "Uploadability read from device" );
			column.Alignment = ColumnAlignment.CENTER;
			columnModel.Columns.Add( column );

            column = new TextColumn(T.Get("%SETUP.LIST_FIRSTSTARTUP%", "First Startup"));
			column.Editable = false;
            column.ToolTipText = T.Get("%SETUP.LIST_FIRSTSTARTUPTIP%", "Variables to be set on first startup");
			column.Alignment = ColumnAlignment.CENTER;
			columnModel.Columns.Add( column );
			
			// Separator column: blank header and tooltip.
			column = new TextColumn( "" );
			column.Editable = false;
			column.ToolTipText = "";
			column.Alignment = ColumnAlignment.CENTER;
			columnModel.Columns.Add( column );

			column = new TextColumn( T.Get("%SETUP.LIST_WRITTEN%", "Written" ) );
			column.Editable = true;
			column.ToolTipText = T.Get("%SETUP.LIST_WRITTENTIP%", "Value to be written to device" );
			column.Alignment = ColumnAlignment.CENTER;
			columnModel.Columns.Add( column );

			column = new ImageColumn( T.Get("%SETUP.LIST_MASK%", "Mask" ) );
			column.Editable = false;
			column.ToolTipText = T.Get("%SETUP.LIST_MASKTIP%", "Visibility to be written to device" );
			column.Alignment = ColumnAlignment.CENTER;
			columnModel.Columns.Add( column );

			column = new ImageColumn( T.Get("%SETUP.LIST_C%", "C" ) );
			column.Editable = false;
			column.ToolTipText = T.Get("%SETUP.LIST_CTIP%", "Visibility to be written to device" );
			column.Alignment = ColumnAlignment.CENTER;
			columnModel.Columns.Add( column );

			column = new ImageColumn( T.Get("%SETUP.LIST_F%", "F" ) );
			column.Editable = false;
			column.ToolTipText = T.Get("%SETUP.LIST_FTIP%", "Visibility to be written to device" );
			column.Alignment = ColumnAlignment.CENTER;
			columnModel.Columns.Add( column );

			column = new ImageColumn( T.Get("%SETUP.LIST_A%", "A" ) );
			column.Editable = false;
			column.ToolTipText = T.Get("%SETUP.LIST_ATIP%","Visibility to be written to device" );
			column.Alignment = ColumnAlignment.CENTER;
			columnModel.Columns.Add( column );

			column = new ImageColumn( T.Get("%SETUP.LIST_UPLOADABILITYWRITE%" , "Upload." ) );
			column.Editable = false;
			column.ToolTipText = T.Get("%SETUP.LIST_UPLOADABILITYWRITETIP%" , "Uploadability to be written to device" );
			column.Alignment = ColumnAlignment.CENTER;
			columnModel.Columns.Add( column );

			column = new ImageColumn( T.Get("%SETUP.LIST_FIRSTSTARTUP%" , "First Startup" ) );
			column.Editable = false;
			column.ToolTipText = T.Get("%SETUP.LIST_FIRSTSTARTUPTIP%" , "Variables to be set on First startup" );
			column.Alignment = ColumnAlignment.CENTER;
			columnModel.Columns.Add( column );			

			column = new ImageColumn( T.Get("%SETUP.LIST_MODIFIED%", "Mod." ) );
			column.Editable = false;
			column.ToolTipText = T.Get("%SETUP.LIST_MODIFIEDTIP%", "Value is modified" );
			column.Alignment = ColumnAlignment.CENTER;
			columnModel.Columns.Add( column );

			// One width per column, 17 in all, in column order; this array must stay aligned with
			// the columns added above.
			colsWidth = new int[] { 10 , 20 , 40,  40, 
                                6   , 30   , 30   , 30   , 
                                10   , 
								6   , 30   , 30  , 30  , 30  , 
								30   , 30   , 30 };

			// Parallel flags for the same 17 columns; only Name, Description, Read and Written are
			// set false.
			colsFixed =  new bool[]{ false , false , true , true , 
                                false , true  , true  , true  , 
                                true , 
								false , true  , true  , true  , true  , 
								true  , true  , true  };			
		}

		/// <summary>
		/// Rebuilds every row from varManager.GetFiltered: clears the grid, builds each row cell by
		/// cell away from the grid, adds it, sets its Mod. cell, and asks for one redraw at the
		/// end. Grid changes go through base.Invoke once the window handle exists and through
		/// Invoker.Instance.MainInvoke before that.
		/// </summary>
		protected override void FillTableReal()
		{
			// Reset first so a stop request left from an earlier fill does not end this one; it is
			// checked before each cell.
			bStopFill = false;

			Util.LogIt(Util.LogLevel.DETAIL, "VarListCommissioningControl.FillTableReal");

			base.FillTableReal();

			DateTime timeStart = DateTime.Now;
			ICollection<String> varList = varManager.GetFiltered();
			int n = varList.Count;
			int r = 0;

			if( base.IsHandleCreated )
				base.Invoke( new PerformActionDelegate( PerformAction ), Actions.CLEAR, 0, n, null );
			else
				Invoker.Instance.MainInvoke( new PerformActionDelegate( PerformAction ), Actions.CLEAR, 0, n, null );

            foreach (String variable in varList)
			{
				VariableData var = varManager.GetVarData( variable );
				Row row = new Row();

				bool aEnabled = false;
				
				// Cells are created in the order of table.ColumnOrder, each entry matched against
				// the column constants, so every row gets its cells in the same order.
				foreach (int internalIndex in this.table.ColumnOrder)
				{                    
					// A stop returns at once: rows already added stay, the half-built row is
					// dropped and no RENDER_END redraw is sent.
					if (bStopFill)
					{
						return;
					}

					Cell cell = null;
					
					String name = var.Name;
					// A negative address means the attribute has no address; a top-level variable
					// then gets a blank or disabled cell in that attribute's columns below.
					int visAddress = Config.ConfigStore.GetVisibilityAddress( var );
					int uploadAddress = Config.ConfigStore.GetUploadabilityAddress( var );
                    int firstAddress = Config.ConfigStore.GetFirstStartupAddress(var);

					switch( internalIndex )
					{							
						case TABLE_NAME_INDEX:
							//se è figlio lo mostro con il ".". 
							if( var.Father != "" )
							{
								name = var.Father + "." + name; 
							}
							cell = new Cell( name, GetImage( var.Type ) );							
							break;

						case TABLE_DESCRIPTION_INDEX:
							cell = new Cell(var.Description );                                                        
							break;
							
						case TABLE_MIN_INDEX:
							// Min and Max stay blank for CONDITIONAL variables and signature
							// bytes; otherwise the limit is cast to int and formatted by
							// VarToShow, its tooltip naming MinRifName or MaxRifName when set.
							if( var.RW != VariableData.ReadWriteMode.CONDITIONAL && var.Type != VariableData.VarType.SIGNATURE_BYTE )
							{
								cell = new Cell(           
									varManager.VarToShow( var, false, (int)var.Min ) );
								if( var.MinRifName != "" )
								{
									cell.ToolTipText = var.MinRifName;
								}							 
							}
							else
							{
								cell = new Cell();					
							}
							break;
							
						case TABLE_MAX_INDEX:
							if( var.RW != VariableData.ReadWriteMode.CONDITIONAL && var.Type != VariableData.VarType.SIGNATURE_BYTE)
							{
								cell = new Cell(
									varManager.VarToShow( var, false, (int)var.Max ) );
								if( var.MaxRifName != "" )
								{
									cell.ToolTipText = var.MaxRifName;
								}
							}
							else
							{
								cell = new Cell();
							}
							break;
									
						case TABLE_READ_INDEX:
							// Signature bytes show texts instead of a number: ApplyOnShowRule maps
							// ReadValue, GetShortText gives the cell text and GetLongText the
							// tooltip; a new ReleInOutManager is built for each such cell.
							if (var.Type == VariableData.VarType.SIGNATURE_BYTE)
							{
								SettingsManager settings = Config.ConfigStore.Settings;
								ReleInOutManager manager = new ReleInOutManager(settings,varManager);
								int shValue = manager.ApplyOnShowRule( var.Name, var.ReadValue);
								cell = new Cell( manager.GetShortText( var, shValue ) );
                                cell.ToolTipText = manager.GetLongText(var, shValue);
							}
							else if( var.RW != VariableData.ReadWriteMode.CONDITIONAL )
							{
								cell = new Cell( 							
										varManager.VarToShow( var, true, var.ReadValue ) );
							}
							else
							{
								cell = new Cell();							
							}
							// The read colour is applied in all three branches, the empty
							// CONDITIONAL cell included.
							cell.ForeColor = var.GetReadCellColor();
							break;
							
						case TABLE_READ_VIS_INDEX:
							// Attribute columns are filled for child variables even without their
							// own address; a top-level variable needs a non-negative visibility
							// address.
							if( var.Father != "" || visAddress >= 0 )
							{
								switch( var.ReadVisibility )
								{
									case VariableData.VisibilityOption.MASK:
										cell = new Cell( "", 
											plugin.Images[ImageStore.ImageListEnum.MASK_SMALL] );
										break;
                                    case VariableData.VisibilityOption.F:
                                        cell = new Cell(" ",
                                            plugin.Images[ImageStore.ImageListEnum.F_SMALL]);
										break;
									case VariableData.VisibilityOption.C:
										cell = new Cell( "  ",
											plugin.Images[ImageStore.ImageListEnum.C_SMALL] );
										break;
									case VariableData.VisibilityOption.A:
										cell = new Cell( "  ",
											plugin.Images[ImageStore.ImageListEnum.ACCESS_SMALL] );
										break;										
									default:
										cell = new Cell();
										break;
								}
								cell.ImageSizeMode = ImageSizeMode.StretchImage;							
							}
							else
							{
								cell = new Cell();	
							}
							break;
							
						case TABLE_READ_UPLOAD_INDEX:
							if( var.Father != "" || uploadAddress >= 0 )
							{
								switch( var.ReadUploadability )
								{
									case VariableData.UploadabilityOption.OFF:
										cell = new Cell( "", 
                                            plugin.Images[ImageStore.ImageListEnum.SMALL_EMPTY]);
										break;

									case VariableData.UploadabilityOption.ON:
										cell = new Cell( " ",
											plugin.Images[ImageStore.ImageListEnum.SMALL_CHECKMARK]);
										break;

									// Values other than ON and OFF show the empty image, the same
									// as OFF.
									default:
                                        cell = new Cell("", plugin.Images[ImageStore.ImageListEnum.SMALL_EMPTY]);
										break;
								}
								cell.ImageSizeMode = ImageSizeMode.StretchImage;							
							}
							else
							{
								cell = new Cell();	
							}
							break;

                        case TABLE_READ_FIRSTSTARTUP_INDEX:
                            if (var.Father != "" || firstAddress >= 0)
							{
								switch( var.ReadFirstStartup )
								{
                                    case VariableData.FirstStartupOption.OFF:
                                        cell = new Cell("", plugin.Images[ImageStore.ImageListEnum.SMALL_EMPTY]);
										break;

                                    case VariableData.FirstStartupOption.ON:
                                        cell = new Cell(" ", plugin.Images[ImageStore.ImageListEnum.SMALL_CHECKMARK]);
										break;

									default:
                                        cell = new Cell("", plugin.Images[ImageStore.ImageListEnum.SMALL_EMPTY]);
										break;
								}
								cell.ImageSizeMode = ImageSizeMode.StretchImage;							
							}
							else
							{
								cell = new Cell();	
							}
							break;
						
						case TABLE_SEPARATOR:	
							cell = new Cell("|");						
							break;
							
						case TABLE_WRITTEN_INDEX:
							if (var.Type == VariableData.VarType.SIGNATURE_BYTE)
							{
								SettingsManager settings = Config.ConfigStore.Settings;
								ReleInOutManager manager = new ReleInOutManager(settings,varManager);
								int shWrValue = manager.ApplyOnShowRule( var.Name, var.WriteValue );
								cell = new Cell( manager.GetShortText( var, shWrValue ) );
                                cell.ToolTipText = manager.GetLongText(var, shWrValue);
							}
							else if( var.RW != VariableData.ReadWriteMode.CONDITIONAL )
							{
								cell = new Cell( varManager.VarToShow( var, false, var.WriteValue ) );
							}
							else
							{
								cell = new Cell();							
							}

							// Bold marks a value varManager reports as modified; EditingStopped
							// uses the same rule when it updates the cell in place.
							if(varManager.HasBeenModified( var ))
							{
                                cell.Font = new Font(this.Font, FontStyle.Bold);
							}
							else
							{
                                cell.Font = new Font(this.Font, FontStyle.Regular);
							}
							cell.ForeColor = var.GetWriteCellColor();
							// Enabled only for a READWRITE variable that is not a signature byte
							// and has a non-negative address; otherwise the value cell is
							// disabled.
							cell.Enabled = ((var.Type != VariableData.VarType.SIGNATURE_BYTE) && (var.RW == VariableData.ReadWriteMode.READWRITE ) &&
								!(Config.ConfigStore.GetAddress(var) < 0));							
							break;
							
						case TABLE_WRITTEN_VIS_MASK_INDEX:
							if( var.Father != "" || visAddress >= 0 )
							{
								// Same enable rule for all four visibility columns: not a
								// signature byte and a non-negative visibility address, so a child
								// without its own address is shown but disabled.
								aEnabled = var.Type != VariableData.VarType.SIGNATURE_BYTE &&
									!(visAddress < 0);

								Image img = null;
								// Image rule shared by all write-side attribute columns: checkmark
								// when this option is current and the cell enabled, SMALL_CROSS0
								// when current but disabled, SMALL_EMPTY otherwise.
								if( var.WriteVisibility == VariableData.VisibilityOption.MASK &&
									var.Type != VariableData.VarType.SIGNATURE_BYTE )
								{
									if( aEnabled )
                                        img = plugin.Images[ImageStore.ImageListEnum.SMALL_CHECKMARK ];
									else
                                        img = plugin.Images[ImageStore.ImageListEnum.SMALL_CROSS0];
								}
								else
								{
                                    img = plugin.Images[ImageStore.ImageListEnum.SMALL_EMPTY];
								}
								cell = new Cell( "", img );
								cell.Enabled = aEnabled;
							}
							else
							{
								cell = new Cell();
								cell.Enabled = false;
							}
							cell.ImageSizeMode = ImageSizeMode.StretchImage;
							break;

						case TABLE_WRITTEN_VIS_C_INDEX:
							if( var.Father != "" || visAddress >= 0 )
							{
								aEnabled = var.Type != VariableData.VarType.SIGNATURE_BYTE &&
									!(visAddress < 0);

								Image img = null;
								if( var.WriteVisibility == VariableData.VisibilityOption.C &&
									var.Type != VariableData.VarType.SIGNATURE_BYTE )
								{
									if( aEnabled )
                                        img = plugin.Images[ImageStore.ImageListEnum.SMALL_CHECKMARK];
									else
                                        img = plugin.Images[ImageStore.ImageListEnum.SMALL_CROSS0];
								}
								else
								{
                                    img = plugin.Images[ImageStore.ImageListEnum.SMALL_EMPTY];
								}
								cell = new Cell( "", img );
								cell.Enabled = aEnabled;
							}
							else
							{
								cell = new Cell();
								cell.Enabled = false;
							}
							cell.ImageSizeMode = ImageSizeMode.StretchImage;
							break;
							
						case TABLE_WRITTEN_VIS_F_INDEX:
							if( var.Father != "" || visAddress >= 0 )
							{
								aEnabled = var.Type != VariableData.VarType.SIGNATURE_BYTE &&
									!(visAddress < 0);
								Image img = null;
								if( var.WriteVisibility == VariableData.VisibilityOption.F && 
									var.Type != VariableData.VarType.SIGNATURE_BYTE )
								{
									if( aEnabled )
                                        img = plugin.Images[ImageStore.ImageListEnum.SMALL_CHECKMARK];
									else
                                        img = plugin.Images[ImageStore.ImageListEnum.SMALL_CROSS0];
								}
								else
								{
                                    img = plugin.Images[ImageStore.ImageListEnum.SMALL_EMPTY];
								}
								cell = new Cell( "", img );
								cell.Enabled = aEnabled;
							}						
							else
							{
								cell = new Cell();
								cell.Enabled = false;
							}
							cell.ImageSizeMode = ImageSizeMode.StretchImage;
							break;
							
						case TABLE_WRITTEN_VIS_A_INDEX :
							if( var.Father != "" || visAddress >= 0 )
							{
								aEnabled = var.Type != VariableData.VarType.SIGNATURE_BYTE &&
									!(visAddress < 0);
								Image img = null;
								if( var.WriteVisibility == VariableData.VisibilityOption.A && 
									var.Type != VariableData.VarType.SIGNATURE_BYTE )
								{
									if( aEnabled )
                                        img = plugin.Images[ImageStore.ImageListEnum.SMALL_CHECKMARK];
									else
                                        img = plugin.Images[ImageStore.ImageListEnum.SMALL_CROSS0];
								}
								else
								{
                                    img = plugin.Images[ImageStore.ImageListEnum.SMALL_EMPTY];
								}
								cell = new Cell( "", img );
								cell.Enabled = aEnabled;
							}
							else
							{
								cell = new Cell();
								cell.Enabled = false;
							}
							cell.ImageSizeMode = ImageSizeMode.StretchImage;
							break;

						case TABLE_WRITTEN_UPLOAD_INDEX:
							if( var.Father != "" || uploadAddress >= 0 )
							{
								// Uploadability and first startup also require READWRITE, so
								// READ-only variables show these cells disabled.
								aEnabled = var.RW == VariableData.ReadWriteMode.READWRITE &&
									var.Type != VariableData.VarType.SIGNATURE_BYTE &&
									!(uploadAddress < 0);
								Image img = null;
								if( var.WriteUploadability == VariableData.UploadabilityOption.ON &&
									var.Type != VariableData.VarType.SIGNATURE_BYTE )
								{
									if( aEnabled )
                                        img = plugin.Images[ImageStore.ImageListEnum.SMALL_CHECKMARK];
									else
                                        img = plugin.Images[ImageStore.ImageListEnum.SMALL_CROSS0];
								}
								else
								{
                                    img = plugin.Images[ImageStore.ImageListEnum.SMALL_EMPTY];
								}
								cell = new Cell( "", img );
								cell.Enabled = aEnabled;
							}
							else
							{
								cell = new Cell();
								cell.Enabled = false;
							}
							cell.ImageSizeMode = ImageSizeMode.StretchImage;
							break;

                        case TABLE_WRITTEN_FIRSTSTARTUP_INDEX:
							if( var.Father != "" || firstAddress >= 0 )
							{
								aEnabled = var.RW == VariableData.ReadWriteMode.READWRITE &&
									var.Type != VariableData.VarType.SIGNATURE_BYTE &&
									!(firstAddress < 0);
								Image img = null;
                                if (var.WriteFirstStartup == VariableData.FirstStartupOption.ON &&
									var.Type != VariableData.VarType.SIGNATURE_BYTE )
								{
									if( aEnabled )
                                        img = plugin.Images[ImageStore.ImageListEnum.SMALL_CHECKMARK];
									else
                                        img = plugin.Images[ImageStore.ImageListEnum.SMALL_CROSS0];
								}
								else
								{
                                    img = plugin.Images[ImageStore.ImageListEnum.SMALL_EMPTY];
								}
								cell = new Cell("", img);
								cell.Enabled = aEnabled;
							}
							else
							{
								cell = new Cell();
								cell.Enabled = false;
							}
							cell.ImageSizeMode = ImageSizeMode.StretchImage;
							break;

						case TABLE_MODIFIED_INDEX:
							// Left empty here; UpdateModifiedColumn fills it once the row is in
							// the grid.
							cell = new Cell( "", null );
							break;
					}					
					row.Cells.Add( cell );
				}
				// base.Invoke waits until PerformAction has added the row, so UpdateModifiedColumn
				// below finds it among tableModel.Rows.
				if( base.IsHandleCreated )
					base.Invoke( new PerformActionDelegate( PerformAction ), Actions.ADD_ROW, r, n, row );
				else
					Invoker.Instance.MainInvoke( new PerformActionDelegate( PerformAction ), Actions.ADD_ROW, r, n, row );

				// Runs on the filling thread and walks all rows added so far, once for each
				// variable.
				UpdateModifiedColumn( var );
				r += 1;
			}

			// One redraw after all rows instead of one per row.
			if( base.IsHandleCreated )
                Invoke( new PerformActionDelegate( PerformAction ), Actions.RENDER_END, n, n, null );
			else
 				Invoker.Instance.MainInvoke( new PerformActionDelegate( PerformAction ), Actions.RENDER_END, n, n, null );
			
			DateTime timeEnd = DateTime.Now;
			TimeSpan dTime = timeEnd.Subtract( timeStart );
		}

		/// <summary>
		/// After the base selection, reports the variable named in the row's Name cell; the row is
		/// indexed before the null check, so rowIndex must be in range.
		/// </summary>
		protected override void SelectRow(int rowIndex)
		{
			Util.LogIt(Util.LogLevel.DETAIL, "VarListCommissioningControl.SelectRow Index:{0}", rowIndex);

			base.SelectRow(rowIndex);

			Row row = tableModel.Rows[ rowIndex ];
			
			if( row != null)
			{				
				OnSelectedVariable( varManager.GetVarData( row.Cells[ table.GetInternalIndex(TABLE_NAME_INDEX) ].Text ) );
			}
		}

		/// <summary>
		/// A left or right press without Shift or Ctrl selects the whole row unless it is already
		/// selected, so pressing inside a multi-row selection keeps it. A right press also records
		/// the selected names and opens the context menu at the cursor.
		/// </summary>
		protected override void MouseDownOnCell(int row, int col, MouseButtons button, Point location)
		{
			base.MouseDownOnCell(row, col, button, location);

			// Forgets the cell recorded by EditingStopped before a forced refill.
			posCellEdited = CellPos.Empty;            

            if (shift == false && ctrl == false)
            {

                Util.LogIt(Util.LogLevel.DETAIL, "VarListCommissioningControl.table_CellMouseDown");

                if (button == MouseButtons.Left)
                {
                    OnSelectedVariable(varManager.GetVarData(table.TableModel.Rows[row].Cells[table.GetInternalIndex(TABLE_NAME_INDEX)].Text));

                    if (table.TableModel.Selections.IsRowSelected(row) == false)
                    {
                        table.TableModel.Selections.Clear();
                        // The selection spans columns 0 to ColumnCount - 1, the whole row.
                        table.TableModel.Selections.AddCells(row, 0, row, table.ColumnCount - 1);
                    }
                }
                else if (button == System.Windows.Forms.MouseButtons.Right)
                {
                    if (table.TableModel.Selections.IsRowSelected(row) == false)
                    {
                        table.TableModel.Selections.Clear();
                        table.TableModel.Selections.AddCells(row, 0, row, table.ColumnCount - 1);
                    }

                    // A new list each time, so names from an earlier menu do not carry over.
                    selectedVarNames = new List<String>();
                    foreach (Row selectedRow in table.TableModel.Selections.SelectedItems)
                    {
                        selectedVarNames.Add(selectedRow.Cells[table.GetInternalIndex(TABLE_NAME_INDEX)].Text);
                    }
                    // Built anew on each right press, so the setup and bank entries follow the
                    // current configuration.
                    ContextMenuStrip menu = ShowMenu();
                    menu.Show(PointToScreen(location));
                }
            }
		}

		/// <summary>
		/// Handles a finished in-place edit. For Written, UpdateVar parses the text into var; on
		/// success limits are rechecked and the grid is refreshed fully or just this row's cells.
		/// For Description the text becomes the user description. The base handler runs last in
		/// every case.
		/// </summary>
		protected override void EditingStopped(object sender, CellEditEventArgs e)
		{
			Row row = table.TableModel.Rows[ e.Row];
			String varName = row.Cells[ table.GetInternalIndex(TABLE_NAME_INDEX) ].Text;
			
			if( e.Column == table.GetInternalIndex(TABLE_WRITTEN_INDEX) )  
			{
				VariableData var = varManager.GetVarData( varName );
				string value = ((TextCellEditor)e.Editor).TextBox.Text;
                string err = UpdateVar(var, value);
				if (OnModifiedVariable != null)
				{
					OnModifiedVariable(var);
				}
				if( err == "" )
				{				
					// Limits are refreshed, then CheckMinMax returns the names now out of range;
					// each gets a VarEditMinMax dialog and the check repeats until the list is
					// empty, so correcting one value can bring others into the next pass.
					varManager.UpdateMinMax();
                    List<string> b;
                    //printa gli errori di min max e ricorsivamente fa effettuare le correzioni
					do
					{
						b = plugin.VarManager.CheckMinMax( null );                                                
						foreach (string increase in b)
						{
								FixOutOfRange( increase );
						}
					} while ( b.Count > 0 );

					
					// A Force variable causes a full refill; the edited cell and the sort column
					// and order are stored in inherited fields first.
					if( var.Force )
					{
						posCellEdited = new CellPos( e.Row, e.Column );
						if( table.SortingColumn >= 0 )
						{
							sortingColumn = table.SortingColumn;
							sortingColumnOrder = table.ColumnModel.Columns[ table.SortingColumn ].SortOrder;
						}
						FillTable();
					}
					else
					{						
						// Otherwise only this row's Written cell is updated, with the same text,
						// colour and bold rules as FillTableReal, followed by the Mod. column.
						Cell cell = row.Cells[ table.GetInternalIndex(TABLE_WRITTEN_INDEX) ];
						cell.Text = varManager.VarToShow( var, false, var.WriteValue );
						cell.ForeColor = var.GetWriteCellColor();
						if( varManager.HasBeenModified( var ) )
						{
                            cell.Font = new Font(this.Font, FontStyle.Bold);
						}
						else
						{
                            cell.Font = new Font(this.Font, FontStyle.Regular);
						}
						UpdateModifiedColumn( var );
					}
				}
				else
				{
					// On a rejected value the message is shown, EditInLineValidationFail is set
					// and the edit is cancelled; var is unchanged because UpdateVar only stores
					// valid values.
					MessageBox.Show( this, err, T.Get("%SETUP.VALUENOTVALID%", "Value not valid"), MessageBoxButtons.OK, MessageBoxIcon.Warning );
					EditInLineValidationFail = true;
					e.Cancel = true;
				}
			}
			else if( e.Column == table.GetInternalIndex(TABLE_DESCRIPTION_INDEX) )
			{
				varManager.SetVarUserDescription( varName, ((TextCellEditor)e.Editor).TextBox.Text );
			}
			
			base.EditingStopped( sender, e );

		}

		//gestione MIN e MAX
		private void FixOutOfRange(string varName)
		{
			// Opens a modal VarEditMinMax for the named variable with UpdateVarAfterEdit set, then
			// refreshes: a full refill for a Force variable, otherwise only the Written text of
			// rows whose Name cell equals varName exactly.
			VariableData var = plugin.VarManager.GetVarData(varName);

			VarEditMinMax fixForm = new VarEditMinMax();
			fixForm.Variable = var;
			fixForm.VarManager = varManager;
            fixForm.UpdateVarAfterEdit = true;
			fixForm.StartPosition = FormStartPosition.CenterParent;
			fixForm.ShowDialog();

			if (var.Force == true)
			{
				FillTable();
			}
			else
			{
				foreach (Row row in tableModel.Rows)
				{
					Cell cell = row.Cells[table.GetInternalIndex(TABLE_NAME_INDEX)];
					if (cell.Text == varName)
					{
						row.Cells[table.GetInternalIndex(TABLE_WRITTEN_INDEX)].Text = varManager.VarToShow(var, false, var.WriteValue);
					}
				}
			}		
		}

		/// <summary>
		/// Parses the edited text by variable type and, when valid, stores the value from
		/// VarFromEdit in WriteValue and sets WriteStatus to USER. Returns an empty string on
		/// success or a translated message; signature bytes and any type not listed return empty
		/// with no change.
		/// </summary>
		private string UpdateVar( VariableData var , string value )
		{
			string error = "";
			switch( var.Type )
			{
				case VariableData.VarType.DIGITAL:
					// Only the exact texts "0" and "1" pass; " 1" or "true" are rejected.
					if (value == "0" || value == "1")
					{
						var.WriteValue = varManager.VarFromEdit(var, value);
						var.WriteStatus = VariableData.WriteStatusOption.USER;
					}
					else
					{
                        error = T.Get("%SETUP.DIGITALVALUENOTVALID%", "Digital values admitted are only 0 and 1");
					}
					break;

				case VariableData.VarType.ANALOG:				
					double v;
                    // Both '.' and ',' become the current culture's decimal separator before
                    // parsing, so "2.5" and "2,5" parse alike; a text with both marks, such as
                    // "1,000.5", ends with two separators and fails.
                    string yearToCheck = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
                    string valueParam = value;
                    valueParam = valueParam.Replace(".", yearToCheck);
                    valueParam = valueParam.Replace(",", yearToCheck);
                    if (double.TryParse(valueParam, out v))
					{
                        // The range test uses the integer VarFromEdit returns, against Min and Max
                        // inclusive.
                        int analogValue = varManager.VarFromEdit(var, valueParam);
						if (analogValue <= var.Max && analogValue >= var.Min)
						{
							var.WriteValue = analogValue;
							var.WriteStatus = VariableData.WriteStatusOption.USER;
						}
						else
						{
							error = string.Format(T.Get("%SETUP.VALUEBETWEEN%", "Value must be between {0} and {1}"), varManager.VarToShow(var, false, (int)var.Min), varManager.VarToShow(var, false, (int)var.Max));
						}
					}
					else
					{
						error = T.Get("%SETUP.ANALOGVALUENOTVALID%", "Analog value not valid");
					}
					break;
				
				case VariableData.VarType.INTEGER:				
					int a;
					// Integer text is parsed as given, without separator changes; the parsed value
					// only checks the format, and VarFromEdit supplies the stored value.
					if (int.TryParse(value, out a))
					{
						int analogValue = varManager.VarFromEdit(var, value);
						if (analogValue <= var.Max && analogValue >= var.Min)
						{
							var.WriteValue = analogValue;
							var.WriteStatus = VariableData.WriteStatusOption.USER;
						}
						else
						{
							error = string.Format(T.Get("%SETUP.VALUEBETWEEN%", "Value must be between {0} and {1}"), varManager.VarToShow(var, false, (int)var.Min), varManager.VarToShow(var, false, (int)var.Max));
						}
					}
					else
					{
						error = T.Get("%SETUP.INTEGERVALUENOTVALID%", "Integer value not valid");
					}
					break;

				case VariableData.VarType.SIGNATURE_BYTE:
					break;
			}

			return error;
		}

		/// <summary>
		/// Runs on a pool thread queued by ReadValuesBase and reads each name of workingItemsList
		/// in order through varManager.ReadVariableValue, publishing progress in iProgressValue. It
		/// stops on ESC or a failed read, setting bLastRet false, or on bStopRead, leaving bLastRet
		/// as it is.
		/// </summary>
		protected void readWorkingThread( object target )
		{
			int k = 0;
			bLastRet = true;
			
			foreach( string varName in workingItemsList )
			{
				// Computed before the item is read: with 8 items the values are 0, 12, 25, 37, 50,
				// 62, 75 and 87. An empty list skips the loop, so the division never sees zero.
				iProgressValue = k * 100 / workingItemsList.Count;
				
				if( progressBar.RequestedESC ) 
				{
					bLastRet = false;
					break;
				}
				if( bStopRead )
				{
					break;
				}
				if( ! varManager.ReadVariableValue( varName, true, false ) )
				{
					bLastRet = false;
					break;
				}
				k++;
			}			
			// Must come last: WaitForReadCompletion spins until this is true, and ReadValuesBase
			// returns bLastRet right after.
			bReadDone = true;			
		}

		private List<string> RemoveUnchangedParameters(List<string> list)
		{
			List<string> newList = new List<string>();

			if (Config.ConfigStore.ConfigurationAlreadyRead == true)
			{
				VariableData var;
				foreach (string item in list)
				{
					var = plugin.VarManager.GetVarData(item);
					if (var != null)
					{
						if (var.ReadValue != var.WriteValue ||
                            var.ReadVisibility != var.WriteVisibility ||
						    var.ReadUploadability != var.WriteUploadability ||
                            var.ReadFirstStartup != var.WriteFirstStartup)
						{
							newList.Add(item);
						}
					}
				}
			}
			else
			{
				newList = list;
			}

			return newList;
		}

		/// <summary>
		/// Pool-thread loop queued by WriteValuesBase: writes each name through
		/// WriteSingleVariable, reads it back when asked, and stops on ESC, a stop request or a
		/// failure, each setting bLastRet false. Writing the LAN address variable while the
		/// configured destination is Rs485 or TLAN also moves the driver to the newly written
		/// address.
		/// </summary>
		protected void writeWorkingThread( object target )
		{
			int k = 0;
            bLastRet = true;
            MPXProPlugin aux;
			VariableData var;

			foreach (string varName in workingItemsList)
			{
				iProgressValue = k * 100 / workingItemsList.Count;
				
				if( progressBar.RequestedESC ) 
				{
					bLastRet = false;
					break;
				}
				if( bStopWrite )
				{					
					bLastRet = false;
					break;
				}

				if( ! WriteSingleVariable( varName ) )
				{
					bLastRet = false;
					break;
				}
				if( varName.CompareTo( ConfigStore.LanAddressVarName ) == 0)
				{
					if (Config.ConfigStore.DataDestination == Config.Store.DataOption.Rs485 || 
                        Config.ConfigStore.DataDestination == Config.Store.DataOption.TLAN)
					{
						aux = (plugin as MPXProPlugin);
                        if (aux != null)
                        {
                            var = varManager.GetVarData(varName);
                            if (var != null)
                            {
                                // Selects the device at the value just written and records it in
                                // ConfigStore.CommunicationAddress.
                                aux.Driver.Select_Device((uint)var.WriteValue);
                                ConfigStore.CommunicationAddress = var.WriteValue;
                                // Then waits two seconds and clears bStopWrite, so a stop
                                // requested up to this point is dropped and the loop goes on.
                                Thread.Sleep(2000);
                                bStopWrite = false;
                            }
                        }
					}
				}
				if( bStopWrite )
				{					
					bLastRet = false;
					break;
				}
				// With readAfter, each variable is read back right after its write; a failed
				// read-back ends the loop like a failed write.
				if( bWantReadAfter )
				{			
					if( ! ReadSingleVariable( varName, false, true ) )
					{
						bLastRet = false;
						break;
					}
				}
				
				k++;
			}						
			
			// Set last; WaitForWriteCompletion exits on it and WriteValuesBase returns bLastRet.
			bWriteDone = true;			
		}

		/// <summary>
		/// Builds a fresh context menu with three entries: defaults for all or selected parameters,
		/// each setup whose FullList is false, and every bank but this one. Apply Setup is disabled
		/// when no setup qualifies; with BanksNR 4 and BankNr 1 the bank entries are Bank 0, Bank 2
		/// and Bank 3.
		/// </summary>
		private ContextMenuStrip ShowMenu()
		{
			Util.LogIt(Util.LogLevel.DETAIL, "VarListCommissioningControl.ShowMenu");
			
			ContextMenuStrip menu = new ContextMenuStrip();
			ToolStripMenuItem applyToAll = new ToolStripMenuItem( T.Get("%SETUP.APPLYDEFAULTTOALL%", "To all parameters") );
			applyToAll.Click += new EventHandler( copyDefaults_Click );
			

			ToolStripMenuItem applyOnlySelected = new ToolStripMenuItem( T.Get("%SETUP.APPLYDEFAULTTOSELECTED%", "Only to selected parameters" ) );
			applyOnlySelected.Click += new EventHandler( copyDefaultsSelected_Click ); 
			
			ToolStripMenuItem apply = new ToolStripMenuItem( T.Get("%SETUP.APPLYDEFAULT%", "Apply default values" ) );
			apply.DropDownItems.Add( applyToAll );
			apply.DropDownItems.Add( applyOnlySelected );
			//--
			ToolStripMenuItem applySetup = new ToolStripMenuItem( T.Get("%SETUP.APPLYSETUP%", "Apply Setup" ) );
			if( ConfigStore.Setups.Count > 0 )
			{
				ToolStripMenuItem item;
				foreach (Setup setup in ConfigStore.Setups.Values)
				{
					if( ! setup.FullList )
					{
						item = new ToolStripMenuItem( setup.Name );
						// Tag holds the setup name, the key itemSetup_Click looks up in
						// ConfigStore.Setups.
						item.Tag = setup.Name;
						item.Click += new EventHandler( itemSetup_Click );
						applySetup.DropDownItems.Add( item );
					}
				}
			}
			if( applySetup.DropDownItems.Count == 0 )
			{
				applySetup.Enabled = false;
			}
			//--
			ToolStripMenuItem copyFrom = new ToolStripMenuItem( T.Get("%SETUP.COPYBANK%" , "Copy from Bank" ) );
				
			ToolStripMenuItem item2;
			for ( int b = 0 ; b < ConfigStore.BanksNR ; b++ )
			{
				if( b != BankNr )
				{		
					item2 = new ToolStripMenuItem( T.Get("%COMMON.BANK%", "Bank") + " " + b );
					// Tag holds the bank number boxed as int, unboxed again in itemBank_Click.
					item2.Tag = b;
					item2.Click += new EventHandler( itemBank_Click );
					copyFrom.DropDownItems.Add( item2 );
				}
			}
			
			menu.Items.Add( apply );
			menu.Items.Add( applySetup );
			menu.Items.Add( copyFrom );
            
			return menu;
		}

		/// <summary>
		/// Passes the clicked bank and this grid's bank to Bank.CopyBank, then loads this grid's
		/// bank into varManager and refills; the menu never offers the current bank, and the check
		/// repeats that rule.
		/// </summary>
		private void itemBank_Click( Object sender , EventArgs e )
		{
			int destination = (int) ((ToolStripMenuItem) sender).Tag;
			
			if (destination != bank)
			{
				Bank.CopyBank(ConfigStore.Banks[destination], ConfigStore.Banks[bank]);
				VarArray.SetToVarManager(ConfigStore.Banks[bank], varManager, false, true);
				FillTable(); 
			}
		}

		/// <summary>
		/// Loads the setup named in the item's Tag into varManager and refills the grid.
		/// </summary>
		private void itemSetup_Click( Object sender , EventArgs e )
		{
			string setup = (string) ((ToolStripMenuItem) sender).Tag;			
			VarArray.SetToVarManager( ConfigStore.Setups[setup] , varManager , false , true );
			FillTable(); 
		}

		/// <summary>
		/// Widens the right-click selection to whole families before applying defaults to
		/// selectedVarNames. A full refill follows success; on failure an error box is shown and
		/// the grid is not refilled.
		/// </summary>
		private void copyDefaultsSelected_Click( Object sender , EventArgs e )
		{
			List<String> fathers = new List<String>();
            VariableData var;
			foreach( String varName in selectedVarNames )
			{
				var = varManager.GetVarData( varName );
				if( var != null )
				{
					if( var.Father != "" && ! fathers.Contains( var.Father ) )
					{
						fathers.Add( var.Father );
					}
				}
			}
			// If one selected row's variable has Father "P", every variable with Father "P" is
			// added unless already present; top-level rows add nothing, since an empty Father
			// never enters fathers.
			foreach( VariableData similar in varManager.GetVariables().Values )
			{
				if( fathers.Contains( similar.Father ) )
				{
					if( ! selectedVarNames.Contains( similar.Name ) )
					{
						selectedVarNames.Add( similar.Name );
					}
				}
			}
			if( ApplyDefaults( selectedVarNames ) )
			{
				FillTable();
			}
			else
			{
                MessageBox.Show( T.Get("%SETUP.ERRORNODATAPROCESSED%", "Error occurred during operation. Not all data or none at all could have been processed." ) , T.Get("%SETUP.ERRORGENERIC%", "Error" ) , MessageBoxButtons.OK , MessageBoxIcon.Error );	
			}
								
		}
		/// <summary>
		/// Same as the selected case, over every variable key.
		/// </summary>
		private void copyDefaults_Click( Object sender, EventArgs e )
		{
			List<String> allVars = new List<string>( varManager.GetVariables().Keys );
			if( ApplyDefaults( allVars ) )
			{
				FillTable();
			}
			else
			{                
                MessageBox.Show( T.Get("%SETUP.ERRORNODATAPROCESSED%", "Error occurred during operation. Not all data or none at all could have been processed." ) , T.Get("%SETUP.ERRORGENERIC%", "Error" ) , MessageBoxButtons.OK , MessageBoxIcon.Error );	
			}
		}

		/// <summary>
		/// Reads every variable in the order GetSortedVariablesForRead gives, under a progress
		/// window whose title text is passed to T.Get with the bank number; returns the worker's
		/// bLastRet.
		/// </summary>
		public bool ReadVars()
		{
			bool retVal;

			List<string> varList = new List<string> ( varManager.GetVariables().Keys ); 
			varList = varManager.GetSortedVariablesForRead( varList );
			retVal = ReadValuesBase( varList , 
				T.Get("%COMMON.READING%", "Set {0}: Reading ... Press ESC to exit" , bank ) );
		
			return retVal;
		}

		/// <summary>
		/// Writes every variable, or a filtered subset when dest is Rs485 or TLAN, in the order
		/// GetSortedVariablesForWrite gives; returns true only when the worker ended without ESC,
		/// stop or failure.
		/// </summary>
		public bool WriteVars( bool readAfter , Config.Store.DataOption dest )
		{
			List<string> varList = new List<string> ( varManager.GetVariables().Keys ); 

			if( dest == Config.Store.DataOption.Rs485 || dest == Config.Store.DataOption.TLAN )
			{
				// Unless complete writing is enabled, only TECHNICAL variables are kept for these
				// destinations.
				if( ! ( Config.ConfigStore.EnabledCompleteWriting ) )
				{
					varList = RemoveMachineParameters( varList );
				}

				// This helper tests ConfigStore.DataDestination rather than dest, so the RTC names
				// are removed only when the stored destination is Rs485 or TLAN as well.
				RemoveUnwantedVariablesIfDestIsDevice( varList );
			}
				
			varList = varManager.GetSortedVariablesForWrite( varList );			
			if( WriteValuesBase( varList , readAfter, T.Get("%COMMON.WRITING%", "Set {0}: Writing ... Press ESC to exit" , bank ) 
                )
				)
			{
				return true;
			}
			else
			{
				return false;
			}		
		}

		/// <summary>
		/// Returns a new list holding only names whose variable has FunctionType TECHNICAL, in
		/// input order; unknown names are dropped.
		/// </summary>
		List<String> RemoveMachineParameters(List<String> list)
		{
			List<String> newList = new List<String>();
			VariableData var;
			foreach (string varName in list)
			{
				var = plugin.VarManager.GetVarData(varName);
				if (var != null)
				{
					if (var.FunctionType == VariableData.FunctionOption.TECHNICAL)
					{
						newList.Add(varName);
					}
				}
			}
			return newList;
		}

		/// <summary>
		/// Removes the six RTC variable names in place when the configured destination is Rs485 or
		/// TLAN; List.Remove ignores names not in the list.
		/// </summary>
		void RemoveUnwantedVariablesIfDestIsDevice(List<String> list)
		{
			if (Config.ConfigStore.DataDestination == Config.Store.DataOption.Rs485 || 
				Config.ConfigStore.DataDestination == Config.Store.DataOption.TLAN)
			{
				list.Remove(ConfigStore.RTCDayOfWeekVarName);
                list.Remove(ConfigStore.RTCDayVarName);
                list.Remove(ConfigStore.RTCMonthVarName);
				list.Remove(ConfigStore.RTCYearVarName);
				list.Remove(ConfigStore.RTCHourVarName);
				list.Remove(ConfigStore.RTCMinuteVarName);
			}
        }

		/// <summary>
		/// The overloads fill in what is missing: no list means every variable key, and an empty
		/// modelPath means the user picks a model file in a dialog.
		/// </summary>
		public bool ApplyDefaults()
		{
			string modelPath = "";
			return ApplyDefaults(new List<string>(varManager.GetVariables().Keys), ref modelPath);
		}
		/// <summary>
		/// The ref form hands back the path chosen in the dialog, so a caller can pass it again and
		/// skip the dialog.
		/// </summary>
		public bool ApplyDefaults(ref string modelPath)
		{
			return ApplyDefaults(new List<string>(varManager.GetVariables().Keys), ref modelPath);
		}
        public bool ApplyDefaults(List<string> list)
        {
			string modelPath = "";
            return ApplyDefaults(list, ref modelPath);
        }
		/// <summary>
		/// Sets write-side values to defaults in one of two ways, chosen by ConfigStore.DataSource.
		/// For Model, each variable's own Default and VisibilityDefault are copied. Otherwise the
		/// driver is connected to a model file, the configuration files found from its firmware
		/// version and hardware type give the layout, and each listed variable's value and
		/// attributes are read from the file. Returns true only when the chosen path completes.
		/// </summary>
		public bool ApplyDefaults(List<string> list, ref string modelPath)
		{
			bool retVal = false; 
			switch( Config.ConfigStore.DataSource )
			{
                case CommissioningMPXPro.Config.Store.DataOption.Model:
					VariableData var;
					foreach( string varName in list ) 
					{
						var = varManager.GetVarData( varName );
						// The value is left alone for CONDITIONAL and READ variables, but
						// visibility and write status are reset for every name; WriteStatus NONE
						// clears the USER mark set by UpdateVar.
						if( var.RW != VariableData.ReadWriteMode.CONDITIONAL && var.RW != VariableData.ReadWriteMode.READ )
						{
							var.WriteValue = (int) var.Default;
						}
						var.WriteVisibility = var.VisibilityDefault;
						var.WriteStatus = VariableData.WriteStatusOption.NONE;
					}
					retVal = true;
					break;
				
                default:
				{
					bool openDialog = true;

					// A cancelled dialog leaves openDialog false, so nothing changes and false is
					// returned.
					if (modelPath == "")
					{
						ModelSelectionForm modelProgForm = new ModelSelectionForm();
						modelProgForm.ModManager = ((MPXProPlugin)plugin).ModelsManager;
                    
						modelProgForm.StartPosition = FormStartPosition.CenterScreen;
						if (modelProgForm.ShowDialog() == DialogResult.OK)
						{
							modelPath = modelProgForm.ModelPath;
						}
						else
						{
							openDialog = false;
						}
					}
					
					if (openDialog == true)
					{
						string fileName = modelPath;
	
						// AutoProgress stays on while connecting, and is turned off once
						// per-variable progress can be computed.
						Progress bar = new Progress();
						bar.AutoProgress = true;
						bar.EnableESC = false;
						bar.Title = T.Get("%SETUP.APPLYINGDEFAULTS%", "Applying default values") + " ...";
						bar.Show(); 
	
						try
						{
							// Each driver call below counts as successful only when it returns 0;
							// any other result skips the steps nested under it and leaves retVal
							// false.
							MPXProPlugin plug = ((MPXProPlugin)plugin);
							IDriver.IDriver drv =  plug.Driver;

							//communication
							if (drv.Set_Communication_Protocol((ushort)4) == 0)
							{
								//filename
								if (drv.SetFilename(fileName) == 0)
								{
									//sattype file
									if (drv.SetSourceType((ushort)0) == 0)
									{
										//connessione fasulla per far partire il caricamento nella libreria
										plug.TimeDemanding = false;
										// Connect uses ConfigStore.CommunicationAddress; only
										// after it succeeds is the plugin set on-line, and
										// Disconnect_Device and SetOnLine(false) at the end of
										// this branch run whether or not the later steps succeed.
										if (plug.Connect("", "", 0, 0, (uint)Config.ConfigStore.CommunicationAddress, 0, 0) == 0)
										{
											((MPXProPlugin)plugin).SetOnLine(true);
											//si pesca la versione di firmware
											string firmwareVersion = "";

											if (drv.Get_Firmware_Version(ref firmwareVersion) == 0)
											{
												string hardType = "";
												//si pesca il codice hw
												if (drv.Get_Hardware_Type(ref hardType) == 0)
												{
                                                    // Get2CF turns firmware version and hardware type
                                                    // into a local file path; an empty result shows the
                                                    // unsupported-firmware message.
                                                    string local2CF = plug.FWManager.Get2CF(firmwareVersion, hardType);

													if (local2CF != "")
													{ 
														//do per scontato che ci siano anche 2cd e 2ct

														string local2CD = local2CF.Replace(".2cf", ".2cd");
														// The sibling files share the path with only the
														// extension swapped, so "m.2cf" gives "m.2cd" and
														// "m.2ct"; each is loaded only when it exists, and
														// otherwise stays as constructed.
														string local2CT = local2CF.Replace(".2cf", ".2ct");

														File2CF file = new File2CF();
														File2CD fileCD = new File2CD();
														File2CT fileCT = new File2CT();

														if (System.IO.File.Exists(local2CF) == true)
														{
															file.Load(local2CF);
														}
														if (System.IO.File.Exists(local2CD) == true)
														{
															fileCD.Load(local2CD);
														}
														if (System.IO.File.Exists(local2CT) == true)
														{
															fileCT.Load(local2CT);
														}

														//si mette il .2cf 
														IVarManager secondaryVM = new VarManager(file, fileCD, fileCT, "", drv);

														//si lanciano le impostazioni del .2cf sul plugin
														plug.SetPacketSize(file, Config.Store.DataOption.Model);
														plug.SetCheckSum(file, Config.Store.DataOption.Model);

														//si apre il modello
														if (drv.OpenFile(fileName) == 0)
														{	
															//si assicura che il device si posizioni sul banco 0
															drv.Set_Current_ConfigSet((byte)0);

															// varNr counts every requested name, skipped ones
															// included; with 4 names and none skipped the bar
															// shows 0, 25, 50 and 75.
															int varNr = list.Count;
															int varCounter = 0;
															bar.AutoProgress = false;
															// retVal becomes true only here, after the model
															// file opened; a break inside the loop sets it false
															// again.
															retVal = true;

															VariableData localVar , baseVar;
															int defVal , address;
															uint value;

															foreach (string varName in list)
															{
																// A name missing from either manager is skipped and
																// does not advance varCounter.
																localVar = secondaryVM.GetVarData(varName);
																if (localVar != null)
																{
																	baseVar = varManager.GetVarData(varName);
																	if (baseVar != null)
																	{
                                                                        if (baseVar.RW != VariableData.ReadWriteMode.CONDITIONAL && baseVar.RW != VariableData.ReadWriteMode.READ)
																		{
																			// Starts from the model variable's Default; when the
																			// model has an address for it, the value read there
																			// replaces it, converted by GenericValue.ToInt.
																			defVal = (int)localVar.Default;
																			address = CommissioningMPXPro.Config.ConfigStore.GetAddress(localVar,
																				Config.Store.DataOption.Model);
																			if (address >= 0)
																			{
																				if (drv.Get_VariableEx(address, (byte)localVar.Length, (byte)localVar.BitPosition, (byte)localVar.Dimension, localVar.Signed, out value) != 0)
																				{
                                                                                    retVal = false;
																					break;
																				}
																				defVal = CommissioningCommon.GenericValue.ToInt(value, localVar);
																			}
																			baseVar.WriteValue = defVal;
																		}
																	
                                                                        // visibility stays 0 when the model has no
                                                                        // visibility address, and is still assigned to
                                                                        // WriteVisibility below.
                                                                        ushort visibility = 0;
																		int visAddress = Config.ConfigStore.GetVisibilityAddress(localVar,
																				Config.Store.DataOption.Model);
																		if (visAddress >= 0)
																		{
																			if (drv.Get_Visibility(visAddress,
																					(byte)localVar.VisibilityLength,
																					(byte)localVar.VisibilityBitPosition, out visibility) != 0)
																			{
																				retVal = false;
																				break;
																			}
																		}
                                                                       
                                                                        // Uploadability and first startup are set only for
                                                                        // READWRITE variables; others keep their current
                                                                        // write settings.
                                                                        if (baseVar.RW == VariableData.ReadWriteMode.READWRITE)
                                                                        {
                                                                            ushort uploadability = 0;
                                                                            int upAddress = Config.ConfigStore.GetUploadabilityAddress(localVar,
                                                                                    Config.Store.DataOption.Model);
                                                                            if (upAddress >= 0)
                                                                            {
                                                                                if (drv.Get_Uploadability(upAddress,
                                                                                        (byte)localVar.UploadabilityLength,
                                                                                        (byte)localVar.UploadabilityBitPosition, out uploadability) != 0)
                                                                                {
                                                                                    retVal = false;
                                                                                    break;
                                                                                }
                                                                            }
                                                                            baseVar.WriteUploadability = (VariableData.UploadabilityOption)uploadability;


                                                                            ushort firstStartup = 0;
                                                                            int firstStartupAddress = Config.ConfigStore.GetFirstStartupAddress(localVar,
                                                                                    Config.Store.DataOption.Model);
                                                                            if (firstStartupAddress >= 0)
                                                                            {
                                                                                if (drv.Set_Attribute(firstStartupAddress,
                                                                                        (byte)localVar.FirstStartupLength,
                                                                                        (byte)localVar.FirstStartupBitPosition, firstStartup) != 0)
                                                                                {
                                                                                    retVal = false;
                                                                                    break;
                                                                                }
                                                                            }
                                                                            baseVar.WriteFirstStartup = (VariableData.FirstStartupOption)firstStartup;
                                                                        }	

																		// Visibility is set for every variable found,
																		// read-only ones included.
																		baseVar.WriteVisibility = (VariableData.VisibilityOption)visibility;

																		bar.ProgressValue = varCounter * 100 / varNr;
																		bar.Refresh();
																		varCounter++;
																	}
																}
															}
														}
													}
													else
													{
                                                        MessageBox.Show(T.Get("%SETUP.UNSUPPORTEDFWVER%" , "Unsupported firmware version" ) , T.Get("%SETUP.UNSUPPORTEDFW%", "Unsupported Firmware" ) , MessageBoxButtons.OK, MessageBoxIcon.Error);	
													}
												}
											}

											drv.Disconnect_Device((uint)Config.ConfigStore.CommunicationAddress, false);
											((MPXProPlugin)plugin).SetOnLine(false);
										}
									}
								}
							}
						}
						finally
						{
							// The progress window is disposed even when a driver call throws.
							if (bar != null)
							{
								bar.Dispose();
							}
						}
					}
                    break;
				}
			}
			return retVal;
		}

		/// <summary>
		/// Asks the write worker to stop before its next variable; a LAN address change in progress
		/// clears the request.
		/// </summary>
		public void StopWrite()
		{
			bStopWrite = true;
		}

		/// <summary>
		/// Runs a read for the UI thread: resets shared state, shows an ESC-enabled progress
		/// window, queues readWorkingThread and spins until it sets bReadDone. The fields are set
		/// before QueueUserWorkItem because the worker reads them as soon as it starts.
		/// </summary>
		protected override bool ReadValuesBase(List<string> varList, string text)
		{
			Util.LogIt(Util.LogLevel.DETAIL, "VarListControl.ReadValuesBase VarList.Count:{0}", varList.Count);
						
			bLastRet = true;
			progressBar = null;
			bStopRead = false;

			progressBar = new Progress();
			progressBar.Title = text; 
			progressBar.TopLevel = true;
			progressBar.EnableESC = true;
			progressBar.Show(); 

			bReadDone = false;
			workingItemsList = varList;
			iProgressValue = 0;
			ThreadPool.QueueUserWorkItem(new WaitCallback( readWorkingThread ));

			WaitForReadCompletion();
			
			progressBar.Close();
                        
            // ConfigurationAlreadyRead becomes true whenever ESC was not pressed, even if a
            // variable failed to read.
            if (progressBar.RequestedESC == false)
            {
                ConfigStore.ConfigurationAlreadyRead = true;
            }
            else
            {
                ConfigStore.ConfigurationAlreadyRead = false;
            }

			return bLastRet;
		}

		/// <summary>
		/// Same pattern as ReadValuesBase for writes, with bWantReadAfter telling the worker
		/// whether to read back each variable; ConfigurationAlreadyRead is not changed here.
		/// </summary>
		protected override bool WriteValuesBase(List<string> varList, bool readAfter, string text)
		{
			Util.LogIt(Util.LogLevel.DETAIL, "VarListControl.WriteValuesBase VarList.Count:{0} ReadAfter:{1}", varList.Count, readAfter);

			bLastRet = true;
			progressBar = null;
			bStopWrite = false;

			progressBar = new Progress();            
			progressBar.Title = text; 
			progressBar.TopLevel = true;
			progressBar.EnableESC = true;
			progressBar.Show(); 

			bWriteDone = false;
			bWantReadAfter = readAfter;
			iProgressValue = 0;
			workingItemsList = varList;
			ThreadPool.QueueUserWorkItem(new WaitCallback( writeWorkingThread ));
			
			WaitForWriteCompletion();

			progressBar.Close();

			return bLastRet;
		}

		/// <summary>
		/// Busy loop on the UI thread: copies iProgressValue to the bar, repaints and pumps
		/// messages with DoEvents so windows keep handling input, until the worker sets bWriteDone.
		/// Returns at once when no progress window exists.
		/// </summary>
		public void WaitForWriteCompletion()
		{
			if( progressBar != null )
			{            
				while( ! bWriteDone )
				{
					progressBar.ProgressValue = iProgressValue;                    
					progressBar.Refresh();
					Application.DoEvents();					
				}				
			}
		}

		/// <summary>
		/// Same loop as WaitForWriteCompletion, ending when readWorkingThread sets bReadDone.
		/// </summary>
		public void WaitForReadCompletion()
		{
			if( progressBar != null )
			{						
				while( ! bReadDone )
				{
					progressBar.ProgressValue = iProgressValue;				    				    
					progressBar.Refresh();					
					Application.DoEvents();	
				}				
			}
		}

	}
}
