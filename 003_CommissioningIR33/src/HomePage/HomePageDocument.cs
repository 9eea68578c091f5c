/*
 * Provides the home page of the IR33 commissioning workbench: a panel where the user picks where
 * device information comes from (E2PROM key, a device on a COM port, or a model template file) and
 * sets the current access level. Picking a source or a model runs LoadFWInfo, which asks the
 * driver for firmware and hardware versions, finds the matching 2CF definition file, rebuilds the
 * variable manager and the bank list, and refreshes the firmware label and the property grid.
 * State is shared through Config.ConfigStore and the plugin rather than through fields of this
 * class. The workbench's PageLoaded event starts the page. When a project is already loaded, the
 * page is refreshed with the updating flag set, which suppresses hardware reads. Otherwise, once
 * the main form is first shown, a welcome dialog offers to open a workspace. Closing unhooks the
 * workbench events and stops the news thread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ObjectStore.configuration;
using Plugin;
using ObjectStore.state;
using GUIEngine.WorkBench;
using GUIEngine.WorkBench.ControlEventArgs;
using CommissioningCommon;
using System.Windows.Forms;
using CommissioningConfAccessLevel;
using System.Threading;
using System.ComponentModel;

using NewsReader;

using DriverIR33;
using File2CFHelper;
using File2CFHelper.HighLevel;
using System.Drawing;
using CSharpCustomPanelControl;
using DocumentContainer = GUIEngine.WorkBench.DocumentContainer;
using OnSelectedDelegate = CommissioningEvdEvo.OnSelectedDelegate;

namespace CommissioningIR33.HomePage
{
    /// <summary>
    /// Serves as the workbench document, the managed document and the component container for the
    /// home page, all at once. The IContainer members forward to the inner components container.
    /// </summary>
    public class HomePageDocument : System.Windows.Forms.Panel, DocumentContainer.IDocumentView, IManagedDocument, IModule, System.ComponentModel.IContainer, IDisposable
    {
        #region Designer
        /// <summary>
        /// Owns the tooltip and any components added through the IContainer members. Both Dispose
        /// overloads in this class release what it holds.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private CustomPanel panLoadi;
        private System.Windows.Forms.PictureBox picPribero;
        private CustomPanel panLoad;
        private System.Windows.Forms.Label lblLoad;
        private ModelSelection usrSearch;
        private System.Windows.Forms.Label gbxLoad;
        private System.Windows.Forms.ToolTip tip;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPan;
        private System.Windows.Forms.RadioButton radTxt;
        private System.Windows.Forms.RadioButton radKey;
        private System.Windows.Forms.Label lblFW;
        private CustomPanel panAccessLevel;
        private System.Windows.Forms.Label gbxAccessLevel;
        private CustomPanel panAccessLeveli;
        private System.Windows.Forms.CheckBox chkAutologon;
        private System.Windows.Forms.ProgressBar pbrNrAvailableVariables;
        private System.Windows.Forms.Label lblNrAvailableVariables;
        private System.Windows.Forms.Label lblAccessLevel;
        private System.Windows.Forms.ComboBox cbxAccessLevel;
        private System.Windows.Forms.RadioButton radDevice;

        /// <summary>
        /// Designer disposal path, reached from Close. It releases the components container and
        /// then the panel itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds two side-by-side rounded panels inside a 50/50 table below the header picture:
        /// the left one holds the source radio buttons, the model search control and the firmware
        /// label, and the right one holds the access level controls. All three radio buttons share
        /// rad_Click.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HomePageDocument));
            this.picPribero = new System.Windows.Forms.PictureBox();
            this.panLoad = new CustomPanel();
            this.gbxLoad = new System.Windows.Forms.Label();
            this.panLoadi = new CustomPanel();
            this.radDevice = new System.Windows.Forms.RadioButton();
            this.usrSearch = new ModelSelection();
            this.lblFW = new System.Windows.Forms.Label();
            this.radTxt = new System.Windows.Forms.RadioButton();
            this.radKey = new System.Windows.Forms.RadioButton();
            this.lblLoad = new System.Windows.Forms.Label();
            this.tip = new System.Windows.Forms.ToolTip(this.components);
            this.tableLayoutPan = new System.Windows.Forms.TableLayoutPanel();
            this.panAccessLevel = new CustomPanel();
            this.gbxAccessLevel = new System.Windows.Forms.Label();
            this.panAccessLeveli = new CustomPanel();
            this.chkAutologon = new System.Windows.Forms.CheckBox();
            this.pbrNrAvailableVariables = new System.Windows.Forms.ProgressBar();
            this.lblNrAvailableVariables = new System.Windows.Forms.Label();
            this.lblAccessLevel = new System.Windows.Forms.Label();
            this.cbxAccessLevel = new System.Windows.Forms.ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.picPribero)).BeginInit();
            this.panLoad.SuspendLayout();
            this.panLoadi.SuspendLayout();
            this.tableLayoutPan.SuspendLayout();
            this.panAccessLevel.SuspendLayout();
            this.panAccessLeveli.SuspendLayout();
            this.SuspendLayout();
            // 
            // picPribero
            // 
            this.picPribero.BackColor = System.Drawing.Color.White;
            this.picPribero.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("picPribero.BackgroundImage")));
            this.picPribero.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.picPribero.Dock = System.Windows.Forms.DockStyle.Top;
            this.picPribero.Location = new System.Drawing.Point(0, 0);
            this.picPribero.Name = "picPribero";
            this.picPribero.Size = new System.Drawing.Size(883, 65);
            this.picPribero.TabIndex = 17;
            this.picPribero.TabStop = false;
            // 
            // panLoad
            // 
            this.panLoad.BackColor = System.Drawing.Color.Gray;
            this.panLoad.BackColor2 = System.Drawing.Color.Gray;
            this.panLoad.Controls.Add(this.gbxLoad);
            this.panLoad.Controls.Add(this.panLoadi);
            this.panLoad.Curvature = 15;
            this.panLoad.CurveMode = CornerCurveMode.TopLeft;
            this.panLoad.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panLoad.GradientMode = CSharpCustomPanelControl.LinearGradientMode.ForwardDiagonal;
            this.panLoad.Location = new System.Drawing.Point(3, 3);
            this.panLoad.Name = "panLoad";
            this.panLoad.Size = new System.Drawing.Size(435, 579);
            this.panLoad.TabIndex = 18;
            this.panLoad.Text = "*File 2CF - Variables definitions";
            // 
            // gbxLoad
            // 
            this.gbxLoad.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.gbxLoad.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbxLoad.ForeColor = System.Drawing.Color.White;
            this.gbxLoad.Location = new System.Drawing.Point(72, 2);
            this.gbxLoad.Name = "gbxLoad";
            this.gbxLoad.Size = new System.Drawing.Size(360, 16);
            this.gbxLoad.TabIndex = 15;
            this.gbxLoad.Text = "*Loading Device Information";
            this.gbxLoad.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // panLoadi
            // 
            this.panLoadi.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panLoadi.BackColor = System.Drawing.Color.White;
            this.panLoadi.BackColor2 = System.Drawing.Color.Gainsboro;
            this.panLoadi.Controls.Add(this.radDevice);
            this.panLoadi.Controls.Add(this.usrSearch);
            this.panLoadi.Controls.Add(this.lblFW);
            this.panLoadi.Controls.Add(this.radTxt);
            this.panLoadi.Controls.Add(this.radKey);
            this.panLoadi.Controls.Add(this.lblLoad);
            this.panLoadi.Curvature = 15;
            this.panLoadi.CurveMode = CornerCurveMode.TopLeft;
            this.panLoadi.GradientMode = CSharpCustomPanelControl.LinearGradientMode.Vertical;
            this.panLoadi.Location = new System.Drawing.Point(3, 18);
            this.panLoadi.Name = "panLoadi";
            this.panLoadi.Size = new System.Drawing.Size(429, 558);
            this.panLoadi.TabIndex = 13;
            this.panLoadi.Text = "*File 2CF - Variables definitions";
            // 
            // radDevice
            // 
            this.radDevice.AutoSize = true;
            this.radDevice.Location = new System.Drawing.Point(17, 49);
            this.radDevice.Name = "radDevice";
            this.radDevice.Size = new System.Drawing.Size(63, 17);
            this.radDevice.TabIndex = 23;
            this.radDevice.TabStop = true;
            this.radDevice.Text = "*Device";
            this.radDevice.UseVisualStyleBackColor = true;
            this.radDevice.Click += new System.EventHandler(this.rad_Click);
            // 
            // usrSearch
            // 
            this.usrSearch.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.usrSearch.Location = new System.Drawing.Point(17, 95);
            this.usrSearch.Margin = new System.Windows.Forms.Padding(4);
            this.usrSearch.ModelName = "";
            this.usrSearch.ModManager = null;
            this.usrSearch.Name = "usrSearch";
            this.usrSearch.Size = new System.Drawing.Size(386, 190);
            this.usrSearch.TabIndex = 0;
            this.usrSearch.OnSelected += new OnSelectedDelegate(this.usrSearch_OnSelected);
            // 
            // lblFW
            // 
            this.lblFW.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblFW.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblFW.ForeColor = System.Drawing.Color.DarkRed;
            this.lblFW.Location = new System.Drawing.Point(14, 491);
            this.lblFW.Name = "lblFW";
            this.lblFW.Size = new System.Drawing.Size(394, 58);
            this.lblFW.TabIndex = 22;
            this.lblFW.Text = "*Current Firmware version: 1.0 (latest)";
            this.lblFW.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // radTxt
            // 
            this.radTxt.AutoSize = true;
            this.radTxt.Location = new System.Drawing.Point(17, 72);
            this.radTxt.Name = "radTxt";
            this.radTxt.Size = new System.Drawing.Size(142, 17);
            this.radTxt.TabIndex = 16;
            this.radTxt.TabStop = true;
            this.radTxt.Text = "*Device Model Template";
            this.radTxt.UseVisualStyleBackColor = true;
            this.radTxt.Click += new System.EventHandler(this.rad_Click);
            // 
            // radKey
            // 
            this.radKey.AutoSize = true;
            this.radKey.Location = new System.Drawing.Point(17, 26);
            this.radKey.Name = "radKey";
            this.radKey.Size = new System.Drawing.Size(95, 17);
            this.radKey.TabIndex = 15;
            this.radKey.TabStop = true;
            this.radKey.Text = "*E2PROM Key";
            this.radKey.UseVisualStyleBackColor = true;
            this.radKey.Click += new System.EventHandler(this.rad_Click);
            // 
            // lblLoad
            // 
            this.lblLoad.AutoSize = true;
            this.lblLoad.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLoad.Location = new System.Drawing.Point(14, 10);
            this.lblLoad.Name = "lblLoad";
            this.lblLoad.Size = new System.Drawing.Size(169, 13);
            this.lblLoad.TabIndex = 14;
            this.lblLoad.Text = "*Choose Information Source ";
            // 
            // tableLayoutPan
            // 
            this.tableLayoutPan.ColumnCount = 2;
            this.tableLayoutPan.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPan.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPan.Controls.Add(this.panLoad, 0, 0);
            this.tableLayoutPan.Controls.Add(this.panAccessLevel, 1, 0);
            this.tableLayoutPan.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPan.Location = new System.Drawing.Point(0, 65);
            this.tableLayoutPan.Name = "tableLayoutPan";
            this.tableLayoutPan.RowCount = 1;
            this.tableLayoutPan.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 360F));
            this.tableLayoutPan.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 90F));
            this.tableLayoutPan.Size = new System.Drawing.Size(883, 585);
            this.tableLayoutPan.TabIndex = 23;
            // 
            // panAccessLevel
            // 
            this.panAccessLevel.BackColor = System.Drawing.Color.Gray;
            this.panAccessLevel.BackColor2 = System.Drawing.Color.Gray;
            this.panAccessLevel.Controls.Add(this.gbxAccessLevel);
            this.panAccessLevel.Controls.Add(this.panAccessLeveli);
            this.panAccessLevel.Curvature = 15;
            this.panAccessLevel.CurveMode = CornerCurveMode.TopRight;
            this.panAccessLevel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panAccessLevel.GradientMode = CSharpCustomPanelControl.LinearGradientMode.BackwardDiagonal;
            this.panAccessLevel.Location = new System.Drawing.Point(444, 3);
            this.panAccessLevel.Name = "panAccessLevel";
            this.panAccessLevel.Size = new System.Drawing.Size(436, 579);
            this.panAccessLevel.TabIndex = 21;
            this.panAccessLevel.Text = "*File 2CF - Variables definitions";
            // 
            // gbxAccessLevel
            // 
            this.gbxAccessLevel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.gbxAccessLevel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbxAccessLevel.ForeColor = System.Drawing.Color.White;
            this.gbxAccessLevel.Location = new System.Drawing.Point(0, 2);
            this.gbxAccessLevel.Name = "gbxAccessLevel";
            this.gbxAccessLevel.Size = new System.Drawing.Size(356, 15);
            this.gbxAccessLevel.TabIndex = 17;
            this.gbxAccessLevel.Text = "*Access Level";
            // 
            // panAccessLeveli
            // 
            this.panAccessLeveli.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panAccessLeveli.BackColor2 = System.Drawing.Color.Gainsboro;
            this.panAccessLeveli.Controls.Add(this.chkAutologon);
            this.panAccessLeveli.Controls.Add(this.pbrNrAvailableVariables);
            this.panAccessLeveli.Controls.Add(this.lblNrAvailableVariables);
            this.panAccessLeveli.Controls.Add(this.lblAccessLevel);
            this.panAccessLeveli.Controls.Add(this.cbxAccessLevel);
            this.panAccessLeveli.Curvature = 15;
            this.panAccessLeveli.CurveMode = CornerCurveMode.TopRight;
            this.panAccessLeveli.GradientMode = CSharpCustomPanelControl.LinearGradientMode.Vertical;
            this.panAccessLeveli.Location = new System.Drawing.Point(3, 18);
            this.panAccessLeveli.Name = "panAccessLeveli";
            this.panAccessLeveli.Size = new System.Drawing.Size(430, 558);
            this.panAccessLeveli.TabIndex = 16;
            this.panAccessLeveli.Text = "*Access Level";
            // 
            // chkAutologon
            // 
            this.chkAutologon.AutoSize = true;
            this.chkAutologon.Location = new System.Drawing.Point(149, 29);
            this.chkAutologon.Name = "chkAutologon";
            this.chkAutologon.Size = new System.Drawing.Size(114, 17);
            this.chkAutologon.TabIndex = 20;
            this.chkAutologon.Text = "*Enable Autologon";
            this.chkAutologon.UseVisualStyleBackColor = true;
            this.chkAutologon.Click += new System.EventHandler(this.chkAutologon_Click);
            // 
            // pbrNrAvailableVariables
            // 
            this.pbrNrAvailableVariables.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pbrNrAvailableVariables.Location = new System.Drawing.Point(15, 78);
            this.pbrNrAvailableVariables.Name = "pbrNrAvailableVariables";
            this.pbrNrAvailableVariables.Size = new System.Drawing.Size(400, 12);
            this.pbrNrAvailableVariables.TabIndex = 19;
            this.pbrNrAvailableVariables.Visible = false;
            // 
            // lblNrAvailableVariables
            // 
            this.lblNrAvailableVariables.AutoSize = true;
            this.lblNrAvailableVariables.Location = new System.Drawing.Point(12, 62);
            this.lblNrAvailableVariables.Name = "lblNrAvailableVariables";
            this.lblNrAvailableVariables.Size = new System.Drawing.Size(118, 13);
            this.lblNrAvailableVariables.TabIndex = 18;
            this.lblNrAvailableVariables.Text = "*Nr available variables: ";
            this.lblNrAvailableVariables.Visible = false;
            // 
            // lblAccessLevel
            // 
            this.lblAccessLevel.AutoSize = true;
            this.lblAccessLevel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAccessLevel.Location = new System.Drawing.Point(12, 9);
            this.lblAccessLevel.Name = "lblAccessLevel";
            this.lblAccessLevel.Size = new System.Drawing.Size(88, 13);
            this.lblAccessLevel.TabIndex = 17;
            this.lblAccessLevel.Text = "*Access Level";
            // 
            // cbxAccessLevel
            // 
            this.cbxAccessLevel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxAccessLevel.FormattingEnabled = true;
            this.cbxAccessLevel.Location = new System.Drawing.Point(15, 27);
            this.cbxAccessLevel.Name = "cbxAccessLevel";
            this.cbxAccessLevel.Size = new System.Drawing.Size(128, 21);
            this.cbxAccessLevel.TabIndex = 12;
            this.cbxAccessLevel.SelectedIndexChanged += new System.EventHandler(this.cbxAccessLevel_SelectedIndexChanged);
            this.cbxAccessLevel.DropDownClosed += new System.EventHandler(this.cbxAccessLevel_DropDownClosed);
            this.cbxAccessLevel.Click += new System.EventHandler(this.cbxAccessLevel_Click);
            // 
            // HomePageDocument
            // 
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.tableLayoutPan);
            this.Controls.Add(this.picPribero);
            this.Name = "HomePageDocument";
            this.Size = new System.Drawing.Size(883, 650);
            ((System.ComponentModel.ISupportInitialize)(this.picPribero)).EndInit();
            this.panLoad.ResumeLayout(false);
            this.panLoadi.ResumeLayout(false);
            this.panLoadi.PerformLayout();
            this.tableLayoutPan.ResumeLayout(false);
            this.panAccessLevel.ResumeLayout(false);
            this.panAccessLeveli.ResumeLayout(false);
            this.panAccessLeveli.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Cast from the plugin passed to the constructor. Almost every method reaches the driver,
        /// the variable manager and the firmware manager through it.
        /// </summary>
        private IR33Plugin plugin;
        /// <summary>
        /// Path picked in the welcome dialog, or "" when the user chose a new project.
        /// </summary>
        private string workspaceFilename = "";

        /// <summary>
        /// Set while the page refreshes an already loaded project. While it is true, LoadFWInfo
        /// skips reading hardware and rebuilding the variable manager, and chkAutologon_Click
        /// ignores clicks.
        /// </summary>
        bool updating = false;
        /// <summary>
        /// Exposed through IsWorking. It is true only while LoadFWInfo runs.
        /// </summary>
        bool working = false;

        Thread NewsThread;
        /// <summary>
        /// Set by ApplicativeClose at the start of a close request. It is cleared again when the
        /// user cancels or when saving is refused, and left set when the close goes ahead.
        /// </summary>
        private bool isOnClose = false;
        private PriberoNewsReader feed;
        /// <summary>
        /// Re-entry guard for SetModel, so a nested call while a model is being applied does
        /// nothing.
        /// </summary>
        private bool alreadyIn = false;

        /// <summary>
        /// Logs the creation, builds the controls, hooks the three workbench page events (unhooked
        /// again in ExitDoc) and gives the model search control the plugin's models manager. In
        /// design mode it returns before any of this, so the controls are not created.
        /// </summary>
        public HomePageDocument(IPluginInterface plugin)
        {
            Util.LogIt(Util.LogLevel.INFO, "HomePageDocument Created");

            if (DesignMode == true)
                return;

            this.plugin = (IR33Plugin)plugin;            
            components = new System.ComponentModel.Container();
            InitializeComponent();

            this.AutoScroll = true;


            // Event handler
            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageChanged += new DocumentContainer.EventPageChangedDelegate(DocumentContainer_PageChanged);
            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageCloseRequest += new DocumentContainer.EventPageCloseRequestDelegate(DocumentContainer_PageCloseRequest);
            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageLoaded += new DocumentContainer.EventPageLoadedDelegate(DocumentContainer_PageLoaded);

            usrSearch.ModManager = ((IR33Plugin)plugin).ModelsManager;
        }

        #region thread
        /// <summary>
        /// Parameterless delegate used to marshal EndLoadFeeds onto the feed control's UI thread.
        /// </summary>
        delegate void dummyDelegate();
        /// <summary>
        /// Keeps the feed in a field and loads it on a new background thread, so the UI is not
        /// blocked while the feed is fetched.
        /// </summary>
        private void StartFeedReader(PriberoNewsReader feed)
        {
            this.feed = feed;
            NewsThread = new Thread(new ThreadStart(LoadFeeds));
            NewsThread.Start();
        }
        /// <summary>
        /// Runs on the UI thread. It hides the feed when the version in the latest item's title
        /// already appears in the environment's version label; for example, a title "Release 2.3"
        /// gives "2.3", and a label containing "2.3" hides the feed.
        /// </summary>
        private void EndLoadFeeds()
        {
            // display version alert only if it's updated
            string feedversion = feed.ItemTitle.Replace("Release ", "");
            string environmentVersion = ObjectStore.configuration.OTEnvironment.Get("versionlabelex");

            if (environmentVersion.IndexOf(feedversion) > -1)
                feed.Visible = false;
        }
        /// <summary>
        /// Background thread body. It loads the feeds, then polls every 200 ms until the feed
        /// control has a window handle, because Invoke needs a handle before it can marshal
        /// EndLoadFeeds to the UI thread.
        /// </summary>
        private void LoadFeeds()
        {

            feed.LoadFeeds();

            while (!feed.IsHandleCreated)
            {
                Thread.Sleep(200);
            }
            feed.Invoke(new dummyDelegate(EndLoadFeeds));
        }
        /// <summary>
        /// Called from ExitDoc. It stops the feed thread only when it exists and is still running.
        /// </summary>
        private void AbortNewsThread()
        {
            if (NewsThread != null && NewsThread.IsAlive)
                NewsThread.Abort();
        }
        #endregion

        #region IDocumentView Members

        /// <summary>
        /// The page never vetoes closing here. Save prompting happens in ApplicativeClose.
        /// </summary>
        public bool CanClose()
        {
            return true;
        }                       
        /// <summary>
        /// Unhooks events and removes the page before disposing, so the workbench stops calling
        /// into a disposed control.
        /// </summary>
        public void Close()
        {
            ExitDoc();
            this.Dispose(true);
        }
        /// <summary>
        /// Refreshes everything after a workspace is loaded: model lists, access levels and
        /// firmware info. It clears UserChangedFW before LoadFWInfo, so the Model branch reads the
        /// template instead of keeping the user's firmware choice. The wait cursor is restored at
        /// the end.
        /// </summary>
        public void UpdateWorkspace()
        {
            Cursor Cur = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            usrSearch.UpdateLists(false);
            InitAccessLevels(false);
            Config.ConfigStore.UserChangedFW = false;
            LoadFWInfo();
            UpdateFWVersionText();
            Cursor.Current = Cur;
        }

        public void UpdateUserRight()
        {
        }
        public void UpdateView()
        {
        }
        /// <summary>
        /// Hands the whole panel to the help service, which attaches panel help to it.
        /// </summary>
        public void EnableHelp(CommissioningCommon.Help help)
        {
            help.EnablePanelHelp(this);
        }

        public void DisableFunctionality(CommissioningCommon.Services services)
        {
        }
        #endregion                               

        #region IDocumentView Proprieties
        public bool IsWorking()
        {
            return working;
        }

        public bool[] ColsHidden
        {
            get
            {
                return null;
            }
            set
            {
            }
        }
        public void UpdateFromOT()
        {
        }
        /// <summary>
        /// Setting this throws, so callers must not try to assign a GUI engine to this document.
        /// </summary>
        public GUIEngine.IGUIEngine SetGUIEngine
        {
            set { throw new Exception("The method or operation is not implemented."); }
        }
        public object MdiParent
        {
            get
            {
                return null;
            }
            set
            {
            }
        }
        /// <summary>
        /// The panel itself is the form the workbench hosts.
        /// </summary>
        public object InnerForm
        {
            get
            {
                return this;
            }
        }
        public int DocType
        {
            get { return 1; }
        }
        /// <summary>
        /// "Home" is also used to recognise this page in the workbench events: a page name of
        /// plugin.Name + ".Home".
        /// </summary>
        public string DocName
        {
            get { return "Home"; }
        } 
        bool DocumentContainer.IDocumentView.Visible
        {
            get { return this.Visible; }
            set { this.Visible = value; }
        }
        #endregion

        #region IManagedDocument Members

        /// <summary>
        /// Always reports modified; the setters of this region discard the value.
        /// </summary>
        public bool Modified
        {
            get { return true; }
            set { }
        }
        public string FileName
        {
            get { return string.Empty; }
            set { }
        }
        public GenericItemReference ItemReference
        {
            get { return null; }
            set { }
        }
        #endregion

        #region IContainer Members
        void System.ComponentModel.IContainer.Add(IComponent component, string name)
        {
            components.Add(component, name);
        }
        void System.ComponentModel.IContainer.Add(IComponent component)
        {
            components.Add(component);
        }
        /// <summary>
        /// Returns a copy of the inner components as a new collection, so later changes to the
        /// container do not alter a collection already handed out.
        /// </summary>
        ComponentCollection System.ComponentModel.IContainer.Components
        {
            get
            {
                IComponent[] items = new IComponent[components.Components.Count];
                components.Components.CopyTo(items, 0);
                return new ComponentCollection(items);
            }
        }
        void System.ComponentModel.IContainer.Remove(IComponent component)
        {
            components.Remove(component);
        }
        /// <summary>
        /// Disposes the inner components from last to first and swaps in an empty container. The
        /// panel itself is not disposed by this path; that happens through Dispose(bool).
        /// </summary>
        void IDisposable.Dispose()
        {
            for (int i = components.Components.Count - 1; i >= 0; i--)
            {
                IComponent component = components.Components[i];
                component.Dispose();
            }
            components = new System.ComponentModel.Container();
        }
        #endregion

        #region Interface Close
        /// <summary>
        /// Asks whether to save before exiting. Yes saves the 2CW workspace and allows the close,
        /// No allows it without saving, and Cancel or any other result aborts it. Every path that
        /// returns false also clears isOnClose.
        /// </summary>
        public bool ApplicativeClose(bool onClose)
        {
            isOnClose = true;
            System.Windows.Forms.DialogResult dr = System.Windows.Forms.MessageBox.Show(T.Get("%FILEMANAGEMENT.SAVEBEFOREEXIT%", "Save project before exit?"), T.Get("%FILEMANAGEMENT.SAVEPROJECT%", "Save project"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            switch (dr)
            {
                case DialogResult.Yes:
                    // Saving is refused when no model is selected or when the user changed the
                    // firmware. The close is then aborted, so the user can pick a model first.
                    if (Config.ConfigStore.ModelName == "" || Config.ConfigStore.UserChangedFW)
                    {
                        MessageBox.Show(T.Get("%PLUGIN.SELECTMODELBEFORESAVE%", "No model has been selected or release firmware was changed. Please select a model before to save project"), T.Get("%PLUGIN.SELECTMODELBEFORESAVETITLE%", "Select model before save"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        isOnClose = false;
                        return false;
                    }


                    plugin.Save2CW(false);
                    return true;
                case DialogResult.No:
                    return true;                    
                case DialogResult.Cancel:
                    isOnClose = false;
                    return false;
                default:
                    isOnClose = false;
                    return false;
            }
        }
        /// <summary>
        /// True from the start of ApplicativeClose until the close is cancelled or refused.
        /// </summary>
        public bool IsOnClose
        {
            get { return isOnClose; }
        }
        public bool IsOnCancelClose
        {
            get { return false; }
        } 
        public void ResetClosingStatus(){}
        #endregion                                  

        #region Control Events
        /// <summary>
        /// Handler for the workbench's PageLoaded. A non-null File2CF means a project is already
        /// open, so the page is refreshed in place with updating set. Otherwise the first-start
        /// work waits for the main form's Shown event, so the welcome dialog can be shown over a
        /// visible main window.
        /// </summary>
        private void HomePageDocument_Load()
        {
            Util.LogIt(Util.LogLevel.DEVELOP, "HomePageDocument_Load");
            if (DesignMode == true) { return; }

            if (Config.ConfigStore.File2CF != null) { updating = true; }

            // Runs Init and UpdateFW with updating set, which skips hardware reads and the
            // variable manager rebuild. UpdateFW then only refreshes the firmware text.
            if (updating)
            {
                Init();                
                usrSearch.UpdateLists(Config.ConfigStore.UserChangedFW);                
                UpdateFW();
                updating = false;     
                return;
            }
            else
            {
                ((Form)plugin.PluginManager.GUIEngine.WorkBench.IDEMainForm).Shown += new EventHandler(HomePageDocument_Shown);
            }
        }
        /// <summary>
        /// Unsubscribes first, so the welcome flow runs once even if the main form is shown again.
        /// Removing a new delegate for the same target and method matches the one added in
        /// HomePageDocument_Load.
        /// </summary>
        private void HomePageDocument_Shown(object sender, EventArgs e)
        {
            ((Form)plugin.PluginManager.GUIEngine.WorkBench.IDEMainForm).Shown -= new EventHandler(HomePageDocument_Shown);
            Init();

            Cursor Cur = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            // Lets pending paint messages run before the modal welcome dialog opens.
            Application.DoEvents();
            Cursor.Current = Cur;

            // When a workspace file was chosen, it is loaded and the page refreshed. For a new
            // project, only the model lists are rebuilt, passing true where UpdateWorkspace passes
            // false.
            workspaceFilename = ShowWelcomeScreen();
            if (workspaceFilename != "")
            {
                LoadWorkspace(workspaceFilename);
                UpdateWorkspace();
            }
            else
            {
                usrSearch.UpdateLists(true);
            }
        }

        /// <summary>
        /// Shows the welcome dialog with an open dialog set up for single .2cw files. It returns
        /// the chosen file only when the user picked "open existing"; a new project or closing the
        /// dialog returns "".
        /// </summary>
        private string ShowWelcomeScreen()
        {
            System.Windows.Forms.OpenFileDialog OpenFileDialog1 = new OpenFileDialog();
            OpenFileDialog1.CheckFileExists = true;
            OpenFileDialog1.CheckPathExists = true;
            OpenFileDialog1.DefaultExt = ".2cw";
            OpenFileDialog1.Filter = T.Get("%PLUGIN.FILE2CW%", "File 2cw") + " (*.2cw)|*.2cw";
            OpenFileDialog1.Multiselect = false;
            OpenFileDialog1.Title = T.Get("%PLUGIN.OPEN2CW%", "Open 2CW (Workspace) file");
            OpenFileDialog1.RestoreDirectory = true;

            WelcomeScreen OpenDialog = new WelcomeScreen();
            OpenDialog.Title = T.Get("%COMMON.WELLCOME%", "Wellcome in Visual Parameter Manager");
            OpenDialog.OpenText = T.Get("%COMMON.OPEN%", "Open existing project");
            OpenDialog.NewText = T.Get("%COMMON.NEW%", "New project");
            OpenDialog.ShowIcon = false;
            OpenDialog.FileDialogObj = OpenFileDialog1;
            OpenDialog.NewImage = plugin.Images[ImageStore.ImageListEnum.New];
            OpenDialog.OpenImage = plugin.Images[ImageStore.ImageListEnum.Open];
            OpenDialog.ShowDialog((Form)plugin.PluginManager.GUIEngine.WorkBench.IDEMainForm);
            

            if (OpenDialog.OpenProject)
            {
                return OpenDialog.Filename;
            }
            else
            {
                return "";
            }
        }

        private void cbxAccessLevel_SelectedIndexChanged(object sender, EventArgs e)
        {            
        }
        /// <summary>
        /// Applies the chosen level only after the drop-down closes, since SetAccessLevel may
        /// prompt for a password. On refusal the combo text is put back to the name of the level
        /// that is still in force.
        /// </summary>
        private void cbxAccessLevel_DropDownClosed(object sender, EventArgs e)
        {
            if (SetAccessLevel(cbxAccessLevel.Text))
            {
                // Counts the variables visible at the new level; zero sets NoVars, which
                // SetFunctionalities then reads.
                int nrVar = SetNrVarAvail();
                Config.ConfigStore.NoVars = (nrVar == 0);
                plugin.SetFunctionalities();
            }
            else
            {
                cbxAccessLevel.Text = plugin.VarManager.GetAccessLevelFromValue(plugin.VarManager.AccessLevel);
            }
        }
        private void cbxAccessLevel_Click(object sender, EventArgs e)
        {            
        }
        /// <summary>
        /// Reached only through DocumentContainer_PageChanged when this page becomes active. It
        /// installs this document's menu.
        /// </summary>
        private void HomePageDocument_Activated(object sender)
        {
            plugin.SetMenu(this);            
        }
        private void HomePageDocument_FormClosing(object sender, ITabControlCancelEventArgs e)
        {
            ExitDoc();
        }
        #endregion  

        #region EventHandler
        /// <summary>
        /// Raised by the model search control. A selection made by the user clears UserChangedFW,
        /// so LoadFWInfo reads the chosen model's template instead of keeping the user's firmware.
        /// </summary>
        private void usrSearch_OnSelected(string model, bool userAction)
        {
            if (userAction) { Config.ConfigStore.UserChangedFW = false; }
            SetModel(usrSearch.ModelPath);
        }
        /// <summary>
        /// The checked state is stored in the configuration. It only takes effect at the next load
        /// if the project is saved, which the message tells the user.
        /// </summary>
        private void chkAutologon_Click(object sender, EventArgs e)
        {
            if (updating == false)
            {
                Config.ConfigStore.Autologon = ((CheckBox)sender).Checked;

                if (Config.ConfigStore.Autologon)
                {
                    MessageBox.Show(T.Get("%HOME.AUTOLOGONADVICE%", "Autologon is a project feature. Save project to enable this feature next time this project will be loaded"), T.Get("%HOME.AUTOLOGON%", "Autologon"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }
        #endregion

        #region public
        /// <summary>
        /// Re-applies the access level stored in the configuration, for example after it changed
        /// elsewhere. The updating flag stops a nested call from re-entering. SetAccessLevel may
        /// still prompt for a password here.
        /// </summary>
        public void ForceUpdate()
        {
            if (!updating)
            {
                updating = true;
                SetAccessLevel(plugin.VarManager.GetAccessLevelFromValue(Config.ConfigStore.UserAccessLevel));
                updating = false;
            }
        }
        public void UpdateModelLists()
        {
            usrSearch.UpdateLists(false);
        }
        #endregion

        #region Private functions
        /// <summary>
        /// Fills the access level combo and shows the current data source. A source of None
        /// defaults to Model, so a new page starts on the template radio button.
        /// </summary>
        private void InitControls()
        {
            Util.LogIt(Util.LogLevel.DEVELOP, "HomePageDocument.InitControls");
            InitAccessLevels(false);          
            if (Config.ConfigStore.DataSource == Config.Store.DataOption.None) { Config.ConfigStore.DataSource = Config.Store.DataOption.Model; }
            UpdateSourceView();
        }
        /// <summary>
        /// Makes the radio button for the configured source checked and bold and the other two
        /// regular. The model search is enabled only for the Model source. Setting Checked from
        /// code raises CheckedChanged, not Click, so rad_Click is not re-entered.
        /// </summary>
        private void UpdateSourceView()
        {
            switch (Config.ConfigStore.DataSource)
            {
                case Config.Store.DataOption.Key:
                    if (radKey.Checked == false) { radKey.Checked = true; }
                    radKey.Font = new Font(radKey.Font, FontStyle.Bold);
                    radDevice.Font = new Font(radDevice.Font, FontStyle.Regular);
                    radTxt.Font = new Font(radTxt.Font, FontStyle.Regular);                                        
                    usrSearch.Enabled = false;
                    break;
                case Config.Store.DataOption.Device:
                    if (radDevice.Checked == false) { radDevice.Checked = true; }
                    radKey.Font = new Font(radKey.Font, FontStyle.Regular);
                    radDevice.Font = new Font(radDevice.Font, FontStyle.Bold);
                    radTxt.Font = new Font(radTxt.Font, FontStyle.Regular);
                    usrSearch.Enabled = false;
                    break;
                case Config.Store.DataOption.Model:
                    if (radTxt.Checked == false) { radTxt.Checked = true; }
                    radKey.Font = new Font(radKey.Font, FontStyle.Regular);
                    radDevice.Font = new Font(radDevice.Font, FontStyle.Regular);
                    radTxt.Font = new Font(radTxt.Font, FontStyle.Bold);
                    usrSearch.Enabled = true;
                    // The Model source marks the configuration as already read; rad_Click sets
                    // this flag the same way when the template button is chosen.
                    Config.ConfigStore.ConfigurationAlreadyRead = true;
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Returns quietly until both a 2CF file and a variable manager exist. It lists the access
        /// level names sorted by numeric level. With reset it selects the highest-numbered level,
        /// and otherwise it re-applies the level already in force, when one is set.
        /// </summary>
        private void InitAccessLevels(bool reset)
        {
            Util.LogIt(Util.LogLevel.DEVELOP, "HomePageDocument.InitAccessLevels");

            if (Config.ConfigStore.File2CF == null) { return; }            
            if (plugin.VarManager == null) { return; }


            // Keyed by the numeric level, so the combo lists names in ascending level order. Two
            // rights with the same level number make Add throw.
            SortedDictionary<int, string> AccessLevelTemp = new SortedDictionary<int, string>();
            foreach (UserRight access in plugin.VarManager.GetAccessLevels().Values)
            {
                AccessLevelTemp.Add(access.AccessLevel,access.UserName);
            }

            cbxAccessLevel.Items.Clear();
            foreach (string level in AccessLevelTemp.Values)
            {
                cbxAccessLevel.Items.Add(level);
            }
            if (reset)
            {
                // The last value of the sorted dictionary is the name with the highest level
                // number; for levels 0, 1 and 2 it picks the name of level 2.
                string lastTemp ="";
                foreach(string temp in AccessLevelTemp.Values)
                    lastTemp = temp;
                SetAccessLevel(lastTemp);
                cbxAccessLevel.SelectedItem = lastTemp;
            }
            else
            {
                // A negative level means none has been chosen yet. The combo is then left without
                // a selection, and the variable count is not refreshed.
                if (plugin.VarManager.AccessLevel >= 0)
                {
                    plugin.SetAccessLevel(plugin.VarManager.AccessLevel);                    
                    cbxAccessLevel.SelectedItem = plugin.VarManager.GetAccessLevelFromValue(plugin.VarManager.AccessLevel);
                    int nrVar = SetNrVarAvail();
                    Config.ConfigStore.NoVars = (nrVar == 0);
                    plugin.SetFunctionalities();
                }
            }

            chkAutologon.Checked = Config.ConfigStore.Autologon;
        }       

        /// <summary>
        /// Shows a masked text dialog for the password. Access is granted only when the dialog
        /// returns OK and the typed text equals the stored password after DES decryption. A
        /// userName missing from the access levels makes the dictionary lookup throw.
        /// </summary>
        private bool AskPassword(string userName)
        {
            Util.LogIt(Util.LogLevel.DEVELOP, "HomePageDocument.AskPassword Username:{0}", userName);
            CommissioningCommon.SimpleTextEditor TxeNew = new CommissioningCommon.SimpleTextEditor();
            TxeNew.Text = T.Get("%HOME.PASSWORD%", "Password");
            TxeNew.Question = T.Get("%HOME.INSERTPASSWORD%", "Insert Password");
            TxeNew.Value = "";
            TxeNew.StartPosition = FormStartPosition.CenterScreen;
            TxeNew.Password = true;

            return TxeNew.ShowDialog() == DialogResult.OK && Util.DESDecrypt(plugin.VarManager.GetAccessLevels()[userName].Password) == TxeNew.Value;
        }
        /// <summary>
        /// Replaces the designer's placeholder texts, which start with "*", with the runtime texts
        /// looked up by key.
        /// </summary>
        private void InitLang()
        {
            lblLoad.Text = T.Get("%HOME.CHOOSESOURCE%", "Choose Information Source");
            gbxLoad.Text = T.Get("%HOME.DEVINFO%", "Loading Device Information");
            lblFW.Text = T.Get("%HOME.NOFW%", "No Current Firmware");                                                                     
            radKey.Text = T.Get("%HOME.E2PROMKEY%", "E2PROM Key");
            radDevice.Text = T.Get("%HOME.DEVICE%", "Device");
            radTxt.Text = T.Get("%HOME.MODELTEMPLATE%", "Device Model Template");            
            lblAccessLevel.Text = T.Get("%HOME.CURRENTACCESSLEVEL%", "Current Access Level");            
            gbxAccessLevel.Text = T.Get("%HOME.GROUPACCESSLEVEL%", "Access Level");
            chkAutologon.Text = T.Get("%HOME.AUTOLOGON%", "Auto Logon");
        }
        /// <summary>
        /// Returns true and applies the level when access is granted, and false otherwise. A move
        /// to a lower level number asks for a password; staying at the same level or moving higher
        /// does not. For example, from level 3 to level 1 asks for a password, and from 1 to 3 does
        /// not. With no level set yet, any choice asks for a password, unless one of the
        /// empty-password cases below applies.
        /// </summary>
        private bool SetAccessLevel(string AccessLevelName)
        {
            bool checkPWD = false;
            bool retPWD = false;
            int accessLevel = plugin.VarManager.GetAccessLevelFromName(AccessLevelName);

            if (plugin.VarManager.AccessLevel >= 0)
            {
                if (plugin.VarManager.AccessLevel == accessLevel) { retPWD = true; }
                if (plugin.VarManager.AccessLevel > accessLevel)
                    checkPWD = true;
                else
                    retPWD = true;
            }
            else
            {
                checkPWD = true;
            }

            // A level with no stored password prompts the user to set one and is then granted at
            // once, whether or not a password was actually set.
            if (plugin.VarManager.GetAccessLevels()[AccessLevelName].Password == "")
            {
                AskToSetPassword(AccessLevelName);
                checkPWD = false;
                retPWD = true;
            }
            else if (Util.DESDecrypt(plugin.VarManager.GetAccessLevels()[AccessLevelName].Password) == "")
            {
                // A stored password that decrypts to an empty string also grants access without a
                // prompt.
                checkPWD = false;
                retPWD = true;
            }

            if (checkPWD)
                retPWD = AskPassword(AccessLevelName);

            if (retPWD)
                plugin.SetAccessLevel(accessLevel);
            else
                return false;

            return true;
        }
        /// <summary>
        /// Stores the new password DES-encrypted through the variable manager. Cancelling the
        /// dialog leaves the level without a password.
        /// </summary>
        private void AskToSetPassword(string AccessLevelName)
        {
            string password = "";
            CommissioningCommon.ChangePassword CPw = new CommissioningCommon.ChangePassword();
            DialogResult result = CPw.ShowDialog();
            if (result == DialogResult.OK)
            {
                password = CPw.Password;
                password = Util.DESEncrypt(password);
                plugin.VarManager.AccessLevelChangePassword(AccessLevelName, password);                
            }            
        }
        /// <summary>
        /// Clears the variable filters, then compares the filtered count with the total, shows both
        /// with a percentage and returns the filtered count. For example, 37 of 150 variables gives
        /// 37*100/150 = 24 using integer division.
        /// </summary>
        private int SetNrVarAvail()
        {
            plugin.VarManager.CurrentFilter.ResetFilters();
            int totalCount = plugin.VarManager.GetVarCount();
            int filteredCount = plugin.VarManager.GetFiltered().Count;
            int perc = 0;
            // The percentage is computed only when some variable passes, so an empty filter result
            // shows 0% without dividing.
            if (filteredCount > 0) { perc = (filteredCount * 100 / totalCount); }
            lblNrAvailableVariables.Text = T.Get("%HOME.NRAVAIL%", "Nr available variables: {0}/{1} {2}%", filteredCount, totalCount, perc);
            pbrNrAvailableVariables.Value = perc;
            return filteredCount;
        }

        /// <summary>
        /// Key and Device mark the configuration as not yet read and the template marks it as read.
        /// UpdateFW then applies the source.
        /// </summary>
        private void rad_Click(object sender, EventArgs e)
        {
            if (radKey.Checked || radDevice.Checked)
                Config.ConfigStore.ConfigurationAlreadyRead = false;
            else
                Config.ConfigStore.ConfigurationAlreadyRead = true;

            UpdateFW();
        }
        /// <summary>
        /// Switches the data source to the checked radio button and reloads firmware info unless
        /// updating. Device and Key are accepted only when their port name contains "COM".
        /// Otherwise a message is shown and the data source and view stay as they were.
        /// </summary>
        private void UpdateFW()
        {
            if (radTxt.Checked)
            {
                Config.ConfigStore.DataSource = Config.Store.DataOption.Model;
                UpdateSourceView();
                if (!updating) { Config.ConfigStore.UserChangedFW = false;  LoadFWInfo();  }
                UpdatePropertyGrid(true);
            }
            else if (radDevice.Checked && Config.ConfigStore.CommunicationPortDevice.Contains("COM"))
            {
                Config.ConfigStore.DataSource = Config.Store.DataOption.Device;                
                UpdateSourceView();
                if (!updating) { Config.ConfigStore.UserChangedFW = false; LoadFWInfo(); }
                UpdatePropertyGrid(true);
            }
            else if (radKey.Checked && Config.ConfigStore.CommunicationPortKey.Contains("COM"))
            {
                Config.ConfigStore.DataSource = Config.Store.DataOption.Key;
                UpdateSourceView();
                if (!updating) { Config.ConfigStore.UserChangedFW = false; LoadFWInfo(); }
                UpdatePropertyGrid(true);
            }
            else
            {
                MessageBox.Show(T.Get("%HOME.INVALIDCOM%", "Invalid COM port. Please choose a valid COM port."), T.Get("%HOME.INVALIDCOMTITLE%", "Invalid COM port"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
            // During a refresh LoadFWInfo was skipped, so the firmware label is rebuilt here,
            // reading the version again from the source.
            if (updating) { UpdateFWVersionText(); }
        }
        /// <summary>
        /// Pushes the model name and the firmware of the current 2CF file into the plugin's
        /// property grid, when there is one. The firmware entry is a combo showing the formatted
        /// version and device, with the list of newer firmwares as choices. Every call in this
        /// class passes true for read-only.
        /// </summary>
        private void UpdatePropertyGrid(bool FirmwareReadOnly)
        {
            if (plugin.PropertyGrid != null)
            {
                // A user-changed firmware blanks the device type, since the chosen model no longer
                // matches the loaded template.
                plugin.PropertyGrid.SetPropertyValue("DeviceType", (Config.ConfigStore.UserChangedFW ? "" : Config.ConfigStore.ModelName));
                string firmware = plugin.FWManager.GetFirmware(Config.ConfigStore.File2CFPath);
                string device = plugin.FWManager.GetDevice(Config.ConfigStore.File2CFPath);
                plugin.PropertyGrid.SetPropertyValue("FirmWare", new CustomComboProperty(FWManagement.GetFormatVerDevice(firmware, device), plugin.FWManager.GetNewerFWList(firmware)));
                plugin.PropertyGrid.SetPropertyReadOnly("FirmWare", FirmwareReadOnly);
            }
        }
        /// <summary>
        /// Central loader for firmware information. For the selected source it reads firmware and
        /// hardware versions, maps them to a 2CF path and, on success, loads that definition,
        /// rebuilds the variable manager and the bank list, and updates the label. It returns false
        /// when versions cannot be read, when the user changed the firmware, or when loading model
        /// values fails. The working flag is set for the whole run, so IsWorking reports true
        /// meanwhile.
        /// </summary>
        private bool LoadFWInfo()
        {
            working = true;
            // Serialises loads on thisLock. A nested call on the same thread is not blocked by the
            // lock; SetModel uses alreadyIn for that.
            lock (thisLock)
            {
                Cursor Cur = Cursor.Current;
                Cursor.Current = Cursors.WaitCursor;

                bool result = false;
                string path2cf = "";
                string fw = "0.0";
                // Start values kept when the driver cannot report versions.
                string hw = "147";                


                switch (Config.ConfigStore.DataSource)
                {
                    case Config.Store.DataOption.Device:
                        // The device path connects with the configured serial address, reads the
                        // versions, and uses the matching 2CF file to configure packet size,
                        // checksum and device info before reading the number of config sets and
                        // the bank count variable. Each failure leaves a message in the firmware
                        // label.
                        if (plugin.Driver.Set_Communication_Protocol(1) == 0)
                        {
                            if (plugin.Driver.Connect_Device(Config.ConfigStore.CommunicationPortDevice, "", 0, 0, (UInt32)Config.ConfigStore.CommunicationAddress, 0, 0) == 0)
                            {
                                if (plugin.Driver.SetSourceType(2) == 0)
                                {
                                    if (plugin.Driver.Get_Firmware_Version(ref fw) == 0 && plugin.Driver.Get_Hardware_Type(ref hw) == 0)
                                    {
                                        path2cf = plugin.FWManager.Get2CF(fw, hw);
                                        if (path2cf != "")
                                        {
                                            File2CF cf = Get2CFQuick(path2cf);
                                            plugin.SetPacketSize(cf, Config.ConfigStore.DataSource);
                                            plugin.SetCheckSum(cf, Config.ConfigStore.DataSource);                                                                                          
                                            plugin.SetDeviceInfos(cf);                                                 
                                            
                                            byte temp;
                                            // Any return code of this call is ignored, and
                                            // MaxBanks is replaced with DefaultMaxBanks later in
                                            // this method once the 2CF file exists.
                                            plugin.Driver.Get_Num_ConfigSet(out temp);
                                            Config.ConfigStore.MaxBanks = (int)temp;                                            

                                            // Switches to config set 0 before reading the bank
                                            // count variable.
                                            plugin.Driver.Set_Current_ConfigSet(0);

                                            // The bank count variable is looked up by the name
                                            // held in the configuration. When it is missing,
                                            // result stays false and the label reports that the
                                            // bank number could not be read.
                                            VariableData varData = plugin.VarManager.GetVarData(Config.ConfigStore.NrBankVarName);
                                            if (varData != null)
                                            {
                                                int Address = Config.ConfigStore.GetAddress(varData);
                                                uint Value;

                                                if (plugin.Driver.Get_Variable(Address, (byte)varData.Length, (byte)varData.BitPosition, varData.Signed, out Value) == 0)
                                                {
                                                    int v = GenericValue.ToInt(Value, varData);
                                                    // The stored value is zero-based: a read of 0 gives
                                                    // one bank, and a read of 2 gives three.
                                                    Config.ConfigStore.BanksNR = v + 1;
                                                    Config.ConfigStore.KeyBankNr = v + 1;
                                                    result = true;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            MessageBox.Show(T.Get("%SETUP.UNSUPPORTEDFWVER%", "Unsupported firmware version"), T.Get("%SETUP.UNSUPPORTEDFW%", "Unsupported Firmware"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
                                            result = false;
                                        }
                                    }
                                }
                                // The label message covers every failure after a successful
                                // connection, and the link is always closed before leaving the
                                // branch.
                                if (result == false) { lblFW.Text = T.Get("%HOME.ERROR_NUMBERSET%", "Unable to get number of available banks!"); }
                                plugin.Driver.Disconnect_Device(0, false);
                            }
                            else
                            {                                
                                lblFW.Text = T.Get("%HOME.ERROR_CONNECTION_DEVICE%", "Unable to connect to device!");
                            }
                        }
                        else
                        {
                            lblFW.Text = T.Get("%HOME.ERROR_PROTOCOL%", "Unable to initialize protocol!");
                        }
                        // Device and Key loads always request a full read afterwards; a successful
                        // load later clears this flag.
                        Config.ConfigStore.NeedReadAll = true;
                        break;
                    case Config.Store.DataOption.Key:
                        // The key path mirrors the device path, with a different protocol value
                        // and source type and no serial address.
                        if (plugin.Driver.Set_Communication_Protocol(4) == 0)
                        {
                            if (plugin.Driver.Connect_Device(Config.ConfigStore.CommunicationPortKey, "", 0, 0, 0, 0, 0) == 0)
                            {
                                if (plugin.Driver.SetSourceType(1) == 0)
                                {
                                    if (plugin.Driver.Get_Firmware_Version(ref fw) == 0 && plugin.Driver.Get_Hardware_Type(ref hw) == 0)
                                    {
                                        path2cf = plugin.FWManager.Get2CF(fw, hw);
                                        if (path2cf != "")
                                        {
                                            File2CF cf = Get2CFQuick(path2cf);
                                            plugin.SetPacketSize(cf, Config.ConfigStore.DataSource);
                                            plugin.SetCheckSum(cf, Config.ConfigStore.DataSource);
                                            plugin.SetDeviceInfos(cf);

                                            byte temp;
                                            plugin.Driver.Get_Num_ConfigSet(out temp);
                                            Config.ConfigStore.MaxBanks = (int)temp;

                                            plugin.Driver.Set_Current_ConfigSet(0);
                                            VariableData varData = plugin.VarManager.GetVarData(Config.ConfigStore.NrBankVarName);
                                            if (varData != null)
                                            {
                                                int Address = Config.ConfigStore.GetAddress(varData);
                                                uint Value;

                                                if (plugin.Driver.Get_Variable(Address, (byte)varData.Length, (byte)varData.BitPosition, varData.Signed, out Value) == 0)
                                                {
                                                    int v = GenericValue.ToInt(Value, varData);
                                                    Config.ConfigStore.BanksNR = v + 1;
                                                    Config.ConfigStore.KeyBankNr = v + 1;
                                                    result = true;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            MessageBox.Show(T.Get("%SETUP.UNSUPPORTEDFWVER%", "Unsupported firmware version"), T.Get("%SETUP.UNSUPPORTEDFW%", "Unsupported Firmware"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
                                            result = false;
                                        }
                                    }
                                }
                                if (result == false) { lblFW.Text = T.Get("%HOME.ERROR_NUMBERSET%", "Unable to get number of available banks!"); }
                                plugin.Driver.Disconnect_Device(0, false);
                            }
                            else
                            {
                                lblFW.Text = T.Get("%HOME.ERROR_CONNECTION%", "Unable to connect to key!");
                            }
                        }
                        else
                        {
                            lblFW.Text = T.Get("%HOME.ERROR_PROTOCOL%", "Unable to initialize protocol!");
                        }
                        Config.ConfigStore.NeedReadAll = true;
                        break;
                    // The template path reads versions from the model file when it exists. It
                    // falls back to the latest known firmware and hardware and still returns true,
                    // so a page without a model gets the newest definition.
                    case Config.Store.DataOption.Model:
                        
                        // A firmware picked by the user is kept: only the label is refreshed, and
                        // no new 2CF file is loaded.
                        if (Config.ConfigStore.UserChangedFW)
                        {
                            UpdateFWVersionText();
                            result = false;
                        }
                        else
                        {
                            // Each call in the chain runs only if the previous one returned 0, so
                            // a missing model file leaves path2cf empty.
                            if (File.Exists(Config.ConfigStore.ModelTxtFile) && plugin.Driver.SetFilename(Config.ConfigStore.ModelTxtFile) == 0  &&  plugin.Driver.SetSourceType(0) == 0 &&  plugin.Driver.Get_Firmware_Version(ref fw) == 0 && plugin.Driver.Get_Hardware_Type(ref hw) == 0)
                            {
                                path2cf = plugin.FWManager.Get2CF(fw, hw);                           
                            }

                            // The unsupported-firmware message is shown only when a model file was
                            // named; an empty model path falls back silently.
                            if (path2cf == "")
                            {
                                path2cf = plugin.FWManager.Get2CF(plugin.FWManager.LatestFW, plugin.FWManager.LatestHW);
                                if (Config.ConfigStore.ModelTxtFile != null && Config.ConfigStore.ModelTxtFile != "") { MessageBox.Show(T.Get("%SETUP.UNSUPPORTEDFWVER%", "Unsupported firmware version"), T.Get("%PLUGIN.ERRORADVICE%", "Error"), MessageBoxButtons.OK, MessageBoxIcon.Stop); }
                            }
                            result = true;
                        }
                        break;
                    default:
                        break;
                }

                // With a valid result, the chosen 2CF file becomes the active definition. When
                // that file does not exist, NoVars is set, but the bank list is still rebuilt and
                // the label updated.
                if (result == true)
                {
                    if (File.Exists(path2cf))
                    {
                        File2CF cf = Get2CFQuick(path2cf);
                        plugin.SetPacketSize(cf, Config.ConfigStore.DataSource);
                        plugin.SetCheckSum(cf, Config.ConfigStore.DataSource);
                        plugin.SetDeviceInfos(cf);

                        // Templates hold a single bank; Device and Key keep the count read from
                        // the hardware.
                        if (Config.ConfigStore.DataSource == Config.Store.DataOption.Model) Config.ConfigStore.BanksNR = 1;
                        Config.ConfigStore.MaxBanks = Config.ConfigStore.DefaultMaxBanks;
                        Config.ConfigStore.NeedReadAll = false;
                        Config.ConfigStore.File2CFPath = path2cf;
                        // The companion 2CD file sits next to the 2CF file with the same name in
                        // lower case; for example ...\IR33_V12.2CF gives ...\ir33_v12.2cd.
                        Config.ConfigStore.File2CDPath = Path.Combine(Path.GetDirectoryName(path2cf), Path.GetFileName(path2cf).ToLower().Replace(".2cf", ".2cd"));

                        // Rebuilding the variable manager loses the chosen access level, so it is
                        // saved first and put back afterwards. The open workspace is re-applied
                        // against the new firmware's variables.
                        if (!updating)
                        {
                            int acLevel = plugin.VarManager.AccessLevel;
                            plugin.InitVarManager(true, false);

                            // reload the current workspace against the new firmware
                            if (Config.ConfigStore.File2CWPath != "")
                                plugin.VarManager.ApplyWorkspace(Config.ConfigStore.File2CW);
                            
                            plugin.VarManager.AccessLevel = acLevel;
                        }
                        

                        // Only the Model source loads values straight from the template file here.
                        // A failure there makes the whole method return false.
                        switch (Config.ConfigStore.DataSource)
                        {
                            case Config.Store.DataOption.Key:
                                break;
                            case Config.Store.DataOption.Device:
                                break;
                            case Config.Store.DataOption.Model:
                                if (!updating)
                                {
                                    result = SetModelToVarManager();
                                }
                                break;
                            default:
                                break;
                        }

                    }
                    else
                    {
                        Config.ConfigStore.NoVars = true;
                    }

                    // Rebuilds one bank per index from 0 to BanksNR-1, each filled from the
                    // variable manager. For example, BanksNR 3 gives banks 0, 1 and 2.
                    Config.ConfigStore.Banks.Clear();
                    for (int i = 0; i < Config.ConfigStore.BanksNR; i++)
                    {
                        if (!Config.ConfigStore.Banks.ContainsKey(i))
                        {
                            Bank B = new Bank(i);
                            VarArray.GetFromVarManager(plugin.VarManager, B, true, true);
                            Config.ConfigStore.Banks.Add(i, B);
                        }
                    }

                    plugin.SetFunctionalities();
                    UpdateFWVersionText(fw);

                    // For a template whose bank count variable holds a non-zero value, the
                    // template is also opened as a text file through the plugin.
                    if (Config.ConfigStore.DataSource == Config.Store.DataOption.Model)
                    {
                        if (File.Exists(Config.ConfigStore.ModelTxtFile))
                        {
                            plugin.Driver.Set_Current_ConfigSet(0);
                            VariableData varData = plugin.VarManager.GetVarData(Config.ConfigStore.NrBankVarName);
                            uint value = 0;
                            if (varData != null && plugin.Driver.Get_Variable(varData.AddressTXT, (byte)varData.Length, (byte)varData.BitPosition, varData.Signed, out value) == 0 && value > 0)
                            {                                
                                plugin.OpenTxt(Config.ConfigStore.ModelTxtFile);                              
                            }
                        }
                    }


                }

                Cursor.Current = Cur;
                working = false;
                return result;
            }
        }
        /// <summary>
        /// Rebuilds the firmware label by reading the version again from the current source. Device
        /// and Key connect and disconnect just for this. The Model source asks the driver for the
        /// version of the file it last opened, and falls back to the latest firmware. When a
        /// connection fails, the label is left unchanged.
        /// </summary>
        private void UpdateFWVersionText()
        {           
            string fwKey = "0.0";
            switch (Config.ConfigStore.DataSource)
            {
                case Config.Store.DataOption.Device:
                    if (plugin.Driver.Set_Communication_Protocol(1) == 0)
                    {
                        if (plugin.Driver.Connect_Device(Config.ConfigStore.CommunicationPortDevice, "", 0, 0, (UInt32)Config.ConfigStore.CommunicationAddress, 0, 0) == 0)
                        {
                            if (plugin.Driver.SetSourceType(2) == 0 && plugin.Driver.Get_Firmware_Version(ref fwKey) == 0)
                            {
                                UpdateFWVersionText(fwKey);
                            }
                            plugin.Driver.Disconnect_Device(0, false);
                        }
                    }
                    break;
                case Config.Store.DataOption.Key:
                    if (plugin.Driver.Set_Communication_Protocol(4) == 0)
                    {
                        if (plugin.Driver.Connect_Device(Config.ConfigStore.CommunicationPortKey, "", 0, 0, 0, 0, 0) == 0)
                        {
                            if (plugin.Driver.SetSourceType(1) == 0 && plugin.Driver.Get_Firmware_Version(ref fwKey) == 0)                                
                            {
                                UpdateFWVersionText(fwKey);
                            }
                            plugin.Driver.Disconnect_Device(0, false);
                        }
                    }
                    break;
                case Config.Store.DataOption.Model:
                    if (plugin.Driver.Get_Firmware_Version(ref fwKey) == 0)
                    {
                        UpdateFWVersionText(fwKey);
                    }
                    else
                    {
                        UpdateFWVersionText(plugin.FWManager.LatestFW);
                    }
                    break;
                default:
                    break;
            }           
        }
        /// <summary>
        /// Shows the firmware version of the loaded 2CF file, tagged with the source and with
        /// "latest" or "User Changed" where they apply. When no 2CF file exists, it shows the fwKey
        /// version required by the device or key, or that files are missing. The property grid is
        /// refreshed in both cases.
        /// </summary>
        private void UpdateFWVersionText(string fwKey)
        {
            if (File.Exists(Config.ConfigStore.File2CFPath))
            {
                lblFW.Text = T.Get("%HOME.CURRENTFW%", "Current Firmware template:") + " " + FWManagement.GetFormatVer(Config.ConfigStore.File2CF.Device.FWVer);
                switch (Config.ConfigStore.DataSource)
                {
                    case Config.Store.DataOption.Device:
                        lblFW.Text += " " + T.Get("%HOME.FWDEVICE%", "(device)");
                        break;
                    case Config.Store.DataOption.Key:
                        lblFW.Text += " " + T.Get("%HOME.FWKEY%", "(key)");
                        break;                    
                }
                // Compares the formatted version of the loaded 2CF file with the firmware
                // manager's latest version string.
                if (FWManagement.GetFormatVer(Config.ConfigStore.File2CF.Device.FWVer) == plugin.FWManager.LatestFW)
                    lblFW.Text += " " + T.Get("%HOME.FWLATEST%", "(latest)");

                if (Config.ConfigStore.UserChangedFW)
                    lblFW.Text += " " + T.Get("%HOME.USERCHANGED%", "User Changed");

            }
            else
            {
                lblFW.Text = T.Get("%HOME.FWNOTFOUND%", "Firmware template non found");

                switch (Config.ConfigStore.DataSource)
                {
                    case Config.Store.DataOption.Device:
                        lblFW.Text += " " + T.Get("%HOME.DEVICEREQUIREFW%", "(Device require {0})", fwKey);
                        break;
                    case Config.Store.DataOption.Key:
                        lblFW.Text += " " + string.Format(T.Get("%HOME.KEYREQUIREFW%", "(key require {0})"), fwKey);
                        break;
                    case Config.Store.DataOption.Model:
                        lblFW.Text += " " + T.Get("%HOME.MISS2CFFILE%", "(miss 2CF files!)");
                        break;
                }
                
            }
            UpdatePropertyGrid(true);
        }
        /// <summary>
        /// Opens the model template through the driver and copies, from config set 0, every
        /// variable's value and visibility that has a template address (address 0 or more) into the
        /// variable manager. Each value becomes the default and both the read and write value, with
        /// no pending status. It returns false when the file cannot be opened, the config set
        /// cannot be selected, any read fails, or the checksum check fails.
        /// </summary>
        private bool SetModelToVarManager()
        {
            DateTime currentTime = DateTime.Now;           
            bool res = false;
            UInt16 uiRes;
            UInt32 uiVal;
            int val;

            // Each driver call runs only if the previous one succeeded, so a missing or null model
            // path returns false without touching any variable.
            if (Config.ConfigStore.ModelTxtFile != null && File.Exists(Config.ConfigStore.ModelTxtFile) && plugin.Driver.SetFilename(Config.ConfigStore.ModelTxtFile) == 0 && plugin.Driver.SetSourceType(0) == 0 && plugin.Driver.OpenFile(Config.ConfigStore.ModelTxtFile) == 0)
            {
                res = true;
                uiRes = plugin.Driver.Set_Current_ConfigSet(0);
                if (uiRes != 0) { return false; }

                foreach (VariableData varData in plugin.VarManager.GetVariables().Values)
                {
                    if (varData.AddressTXT >= 0)
                    {
                        uiVal = 0;
                        uiRes = plugin.Driver.Get_Variable(varData.AddressTXT, (byte)varData.Length, (byte)varData.BitPosition, varData.Signed, out uiVal);
                        // The first failed read stops the loop. Variables handled before it keep
                        // their newly loaded values.
                        if (uiRes != 0) { res = false; break; }                       
                                       
                        val = GenericValue.ToInt(uiVal, varData);

                        varData.Default = val;
                        varData.WriteValue = val;
                        varData.WriteStatus = VariableData.WriteStatusOption.None;
                        varData.ReadValue = val;
                        varData.ReadStatus = VariableData.ReadStatusOption.None;
                    }

                    // Visibility is read from its own address, length and bit position and written
                    // to both the read and the write visibility.
                    if (varData.VisibilityAddressTXT >= 0)
                    {
                        UInt16 uiResVis;
                        UInt16 uiValVis = 0;
                        uiResVis = plugin.Driver.Get_Visibility(varData.VisibilityAddressTXT, (byte)varData.VisibilityLength, (byte)varData.VisibilityBitPosition, out uiValVis);                        
                        if (uiResVis != 0) { res = false; break; }

                        varData.WriteVisibility = (VariableData.VisibilityOption)uiValVis;
                        varData.ReadVisibility = (VariableData.VisibilityOption)uiValVis;

                    }
                }

                // The checksum is verified even after a failed read, and a bad checksum alone is
                // enough to report failure.
                if (plugin.Driver.ReadAndVerifyChecksum() != 0) { res = false; }                
                currentTime.Subtract(DateTime.Now);
            }
            return res;            
        }
        /// <summary>
        /// Loads a 2CF definition from disk under a wait cursor and returns it. The result is only
        /// used to configure packet size, checksum and device info.
        /// </summary>
        private File2CF Get2CFQuick(string path2cf)
        {
            File2CF file = new File2CF();
            Cursor Cur = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            file.Load(path2cf);
            Cursor.Current = Cur;
            return file;
        }

        /// <summary>
        /// Lock object for LoadFWInfo.
        /// </summary>
        object thisLock = new object();
        /// <summary>
        /// First-time set-up of the page: texts, controls and access levels, then firmware info
        /// unless refreshing, then the property grid. Access levels are initialised again after the
        /// load, because the load can replace the variable manager.
        /// </summary>
        private void Init()
        {
            InitLang();
            Cursor Cur = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            plugin.SetStatusBarText(T.Get("%HOME.INIT%", "Initializing ..."));
            InitControls();
            if (!updating) { LoadFWInfo(); }
            UpdatePropertyGrid(true);
            InitAccessLevels(false);
            chkAutologon.Checked = Config.ConfigStore.Autologon;
            plugin.SetStatusBarText(T.Get("%HOME.READY%", "Ready"));
            Cursor.Current = Cur;
        }
        /// <summary>
        /// Opens a 2CW workspace, rebuilds the variable manager and applies the workspace and its
        /// custom settings. With autologon, the saved access level is applied without a password.
        /// Otherwise the combo is pointed at the saved level without applying it, since
        /// SelectedIndexChanged does nothing.
        /// </summary>
        private void LoadWorkspace(string filename)
        {           
            Config.ConfigStore.File2CWPath = filename;
            plugin.Open2CW(Config.ConfigStore.File2CWPath);
            plugin.InitVarManager(true, false);
            plugin.VarManager.ApplyWorkspace(Config.ConfigStore.File2CW);
            plugin.GetCustoms(Config.ConfigStore.File2CW);     
            if (Config.ConfigStore.Autologon)
            {
                plugin.VarManager.AccessLevel = Config.ConfigStore.UserAccessLevel;
                InitAccessLevels(false);
            }
            else
            {
                // The index counts rights in the order that GetAccessLevels().Values lists them.
                int cont = 0;
                foreach (UserRight ur in plugin.VarManager.GetAccessLevels().Values)
                {
                    if (ur.AccessLevel == Config.ConfigStore.UserAccessLevel)
                    {
                        cbxAccessLevel.SelectedIndex = cont;
                        break;
                    }
                    cont++;
                }
            }
        }
        /// <summary>
        /// Makes modelPath the current model: its file name without extension becomes the model
        /// name. It reloads firmware info, then derives the family, class and model indices, each
        /// lookup depending on the previous one.
        /// </summary>
        private void SetModel(string modelPath)
        {
            if (!alreadyIn)
            {
                alreadyIn = true;
                Config.ConfigStore.ModelTxtFile = modelPath;
                Config.ConfigStore.ModelName = Path.GetFileNameWithoutExtension(modelPath);

                LoadFWInfo();
                UpdatePropertyGrid(true);
                Config.ConfigStore.FamilyIndex = plugin.ModelsManager.GetFamilyIndex(Config.ConfigStore.ModelName);
                Config.ConfigStore.ClassIndex = plugin.ModelsManager.GetClassIndex(Config.ConfigStore.ModelName, Config.ConfigStore.FamilyIndex);
                Config.ConfigStore.ModelIndex = plugin.ModelsManager.GetModelIndex(Config.ConfigStore.ModelName, Config.ConfigStore.FamilyIndex, Config.ConfigStore.ClassIndex);

                usrSearch.UpdateLists(false);
                InitAccessLevels(false);
                alreadyIn = false;
            }
        }
        /// <summary>
        /// Unhooks the three workbench events added in the constructor, removes the page
        /// "&lt;Context&gt;.Home" from the container and stops the news thread.
        /// </summary>
        private void ExitDoc()
        {
            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageChanged -= new DocumentContainer.EventPageChangedDelegate(DocumentContainer_PageChanged);
            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageCloseRequest -= new DocumentContainer.EventPageCloseRequestDelegate(DocumentContainer_PageCloseRequest);
            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageLoaded -= new DocumentContainer.EventPageLoadedDelegate(DocumentContainer_PageLoaded);
            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.Remove(plugin.Context, plugin.Context + ".Home");
            AbortNewsThread();
        }

        /// <summary>
        /// Events arrive for every page, so each handler compares the page name with plugin.Name +
        /// ".Home".
        /// </summary>
        private void DocumentContainer_PageChanged(object sender, IEventElementParams otherElements)
        {
            string page = (string)otherElements["NAME"];
            if (plugin.Name + "." + DocName == page)
            {
                // An exception while installing the menu is swallowed, so it does not escape to
                // the workbench's page switch.
                try
                {
                    HomePageDocument_Activated(sender);
                }
                catch (Exception)
                {
                }
            }
        }
        /// <summary>
        /// Forwards a close request for this page to the closing handler, which runs ExitDoc. The
        /// cancel arguments are not changed.
        /// </summary>
        private void DocumentContainer_PageCloseRequest(object sender, ITabControlCancelEventArgs e, IEventElementParams otherElements)
        {
            string page = (string)otherElements["NAME"];
            if (plugin.Name + "." + DocName == page)
            {
                HomePageDocument_FormClosing(sender, e);
            }
        }
        /// <summary>
        /// Entry point of the page start-up described in HomePageDocument_Load.
        /// </summary>
        private void DocumentContainer_PageLoaded(IEventElementParams otherElements)
        {
            string page = (string)otherElements["NAME"];
            if (plugin.Name + "." + DocName == page)
            {
                HomePageDocument_Load();
            }
        }
        #endregion           
    }
}
