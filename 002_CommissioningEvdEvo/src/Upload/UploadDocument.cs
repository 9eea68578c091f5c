/*
 * Provides a workbench page that copies a parameter file (.hex) into a device over a serial line.
 * Picking or typing a path in the combo runs CheckSourceFile. It opens the file through the plugin
 * driver, reads its firmware and hardware, finds the matching .2cf model with its .2cd and .2ct
 * companions, and builds the VarManager kept in varManager; a non-empty path2cf enables the Upload
 * button. Upload then reads every variable from the file into that manager and writes them to the
 * device chosen in DeviceDestinationSelection, which must report the same firmware and hardware as
 * the model. The connectedToFile and connectedToDevice flags track the driver's open link, and
 * working makes CanClose refuse while a check or upload runs; the page events hooked in the
 * constructor are unhooked in ExitDoc.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GUIEngine.WorkBench.ControlEventArgs;
using ObjectStore.state;
using CommissioningCommon;
using Help = CommissioningCommon.Help;

namespace CommissioningEvdEvo.Upload
{
    /// <summary>
    /// Formato documento di editing
    /// </summary>
    public partial class UploadDocument
    : Panel, GUIEngine.WorkBench.DocumentContainer.IDocumentView, IManagedDocument, IModule
    {
        /// <summary>
        /// Target link chosen in btnUpload_Click; ConnectToDevice maps SerialTLan to driver
        /// protocol 7 and SerialRs485 to protocol 1, and None means no upload is started.
        /// </summary>
        private enum DeviceType { SerialTLan = 0, SerialRs485, None};
		#region ===== Variabili generali =====

        private IContainer components;
        ComboBox cbxTxtPath;
        Label lblSelect;
        Button btnTxtPath;
        Button btnUpload;
        Label lblInfo;
        ProgressBar pbJobProgress;
        Label lblAdvice;
        ErrorProvider err;

        /// <summary>
        /// Set from the constructor's argument by a cast, so the plugin passed in must be an
        /// EvdEvoPlugin or the constructor throws InvalidCastException.
        /// </summary>
        private EvdEvoPlugin plugin;
        public EvdEvoPlugin Plugin
        {
            get { return plugin; }
            set { plugin = value; }
        }
        /// <summary>
        /// Path of the .2cf model matched to the current source file; it is reset to empty at the
        /// start of every file check and file connection, and empty keeps btnUpload disabled.
        /// </summary>
        private string path2cf = "";
        /// <summary>
        /// Built by CheckSourceFile from the model files; Upload_ReadSource fills it from the
        /// source file and Upload_Write sends the same values to the device.
        /// </summary>
        private VarManager varManager;
        /// <summary>
        /// True while a file check or an upload runs; CanClose and IsWorking report it.
        /// </summary>
        private bool working;
        /// <summary>
        /// Whether the driver is linked to the source file or to a device. Each Connect method
        /// first disconnects a link still marked open, and each Disconnect method leaves its flag
        /// true only when the driver's disconnect fails.
        /// </summary>
        private bool connectedToFile;
        private bool connectedToDevice;


		#endregion

		#region ===== Metodi e Funzioni =====

        /// <summary>
        /// Subscribes to the container's page events, which carry a NAME element; each handler acts
        /// only when that name equals the plugin name plus ".Upload".
        /// </summary>
        public UploadDocument(Plugin.IPluginInterface plugin)
        {
            this.plugin = (EvdEvoPlugin)plugin;

            InitializeComponent();

            //Registro le azioni sui controlli
            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageChanged += 
                new GUIEngine.WorkBench.DocumentContainer.EventPageChangedDelegate(DocumentContainer_PageChanged);

            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageCloseRequest += 
                new GUIEngine.WorkBench.DocumentContainer.EventPageCloseRequestDelegate(DocumentContainer_PageCloseRequest);

            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageLoaded += 
                new GUIEngine.WorkBench.DocumentContainer.EventPageLoadedDelegate(DocumentContainer_PageLoaded);

        }

        /// <summary>
        /// components owns the ErrorProvider, so disposing it releases that provider as well.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private delegate ushort delegateFlush();

        #region ====== Implemento IDocument =====

        public GUIEngine.IGUIEngine SetGUIEngine
        {
            // Assigning this property always throws.
            set { throw new System.Exception("The method or operation is not implemented."); }
        }

        public object InnerForm
        {
            get { return this; }
        }

        public int DocType
        {
            get { return 1; }
        }

        public string DocName
        {
            get { return "Upload"; }
        }

        /// <summary>
        /// Fixed values: Modified always reads true, and its setter, like the setters of FileName
        /// and ItemReference, discards the value.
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

        bool isOnClose;
        /// <summary>
        /// Asks whether to save before exit and returns true when the close may go on. isOnClose is
        /// set first and reset on every path that returns false, so IsOnClose stays true only once
        /// closing was accepted. No closes without saving; Cancel, or any other dialog result,
        /// refuses.
        /// </summary>
        public bool ApplicativeClose(bool onClose)
        {
            isOnClose = true;
            DialogResult res = MessageBox.Show(T.Get("%FILEMANAGEMENT.SAVEBEFOREEXIT%", "Save project before exit?"),
                                            T.Get("%FILEMANAGEMENT.SAVEPROJECT%", "Save project"),
                                            MessageBoxButtons.YesNoCancel,
                                            MessageBoxIcon.Question);
            switch (res)
            {
                case DialogResult.Yes:
                    // Saving needs a selected model whose firmware the user did not change;
                    // otherwise an error is shown and the close is refused.
                    if (Config.ConfigStore.ModelName == "" || Config.ConfigStore.UserChangedFW)
                    {
                        MessageBox.Show(T.Get("%PLUGIN.SELECTMODELBEFORESAVE%", "No model has been selected or release firmware was changed. Please select a model before to save project"),
                                        T.Get("%PLUGIN.SELECTMODELBEFORESAVETITLE%", "Select model before save"),
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Error);
                        isOnClose = false;
                        return false;
                    }

                    // Saves through Save2CW(false) and then allows the close.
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
        /// Questa proprietà serve per evitare il doppio controllo Dirty, quindi al primo passaggio di chiusura...
        /// </summary>
        /// <returns></returns>
        public bool IsOnClose
        {
            get { return isOnClose; }
        }

        public bool IsOnCancelClose
        {
            get { return false; }
        }

        public void ResetClosingStatus()
        {
        }

        /// <summary>
        /// Può chiudere se non devo controllare???
        /// </summary>
        /// <returns></returns>
        public bool CanClose()
        {
            // A close request while a check or upload runs is refused.
            if (working)
        		 return false;
            return true;
        }

        /// <summary>
        /// Rilascio delle risorse
        /// </summary>
        public void Close()
        {
            // Undoes the NotificationHide done in UploadDocument_Load, then unhooks the page
            // events and removes the page before the panel is disposed.
            plugin.NotificationRestore();
            ExitDoc();

            this.Dispose(true);
        }

        /// <summary>
        /// Aggiorna l'aspetto generale dei controlli in base al tipo di workspace e utente loggato.
        /// </summary>
        public void UpdateWorkspace()
        {
        }

        public void UpdateUserRight()
        {
        }

        public void UpdateView()
        {
        }

        public void EnableHelp(Help help)
        {
            help.EnablePanelHelp(this);
        }

        public void DisableFunctionality(Services services)
        {
        }

        public bool IsWorking()
        {
            return working;
        }

        #endregion

        #region ===== Implementazione IDocumentView =====

        /// <summary>
        /// Builds the controls at fixed positions: path combo, browse button, info label, Upload
        /// button, progress bar and a large advice label. Texts starting with '*' are replaced by
        /// InitLang once the page loads. The panel scrolls when smaller than 600 x 600, and Resize
        /// recentres the Upload button.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new global::System.ComponentModel.Container();
            this.cbxTxtPath = new global::System.Windows.Forms.ComboBox();
            this.lblSelect = new global::System.Windows.Forms.Label();
            this.btnTxtPath = new global::System.Windows.Forms.Button();
            this.btnUpload = new global::System.Windows.Forms.Button();
            this.lblInfo = new global::System.Windows.Forms.Label();
            this.pbJobProgress = new global::System.Windows.Forms.ProgressBar();
            this.lblAdvice = new global::System.Windows.Forms.Label();
            this.err = new global::System.Windows.Forms.ErrorProvider(this.components);

            ((global::System.ComponentModel.ISupportInitialize)(this.err)).BeginInit();
            this.SuspendLayout();

            this.cbxTxtPath.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right;
            this.cbxTxtPath.FormattingEnabled = true;
            this.cbxTxtPath.Location = new global::System.Drawing.Point(78, 72);
            this.cbxTxtPath.Name = "cbxTxtPath";
            this.cbxTxtPath.Size = new global::System.Drawing.Size(543, 21);
            this.cbxTxtPath.TabIndex = 0;
            this.cbxTxtPath.TextChanged += new global::System.EventHandler(this.cbxTxtPath_TextChanged);

            this.lblSelect.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right;
            this.lblSelect.Location = new global::System.Drawing.Point(78, 51);
            this.lblSelect.Name = "lblSelect";
            this.lblSelect.Size = new global::System.Drawing.Size(582, 18);
            this.lblSelect.TabIndex = 1;
            this.lblSelect.Text = "*Select configuration file to be uploaded";

            this.btnTxtPath.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Right;
            this.btnTxtPath.Location = new global::System.Drawing.Point(635, 71);
            this.btnTxtPath.Name = "btnTxtPath";
            this.btnTxtPath.Size = new global::System.Drawing.Size(25, 21);
            this.btnTxtPath.TabIndex = 2;
            this.btnTxtPath.Text = "...";
            this.btnTxtPath.UseVisualStyleBackColor = true;
            this.btnTxtPath.Click += new global::System.EventHandler(this.btnTxtPath_Click);

            this.btnUpload.Location = new System.Drawing.Point(325, 160);
            this.btnUpload.Name = "btnUpload";
            this.btnUpload.Size = new global::System.Drawing.Size(100, 21);
            this.btnUpload.TabIndex = 3;
            this.btnUpload.Text = "*Upload";
            this.btnUpload.UseVisualStyleBackColor = true;
            this.btnUpload.Click += new global::System.EventHandler(this.btnUpload_Click);

            this.lblInfo.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right;
            this.lblInfo.Location = new global::System.Drawing.Point(78, 96);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new global::System.Drawing.Size(582, 51);
            this.lblInfo.TabIndex = 4;
            this.lblInfo.Text = "*Info :";

            this.pbJobProgress.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right;
            this.pbJobProgress.Location = new global::System.Drawing.Point(78, 196);
            this.pbJobProgress.Name = "pbJobProgress";
            this.pbJobProgress.Size = new global::System.Drawing.Size(582, 13);
            this.pbJobProgress.TabIndex = 5;

            this.lblAdvice.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right;
            this.lblAdvice.BorderStyle = global::System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblAdvice.Font = new global::System.Drawing.Font("Tahoma", 14.25F, global::System.Drawing.FontStyle.Bold, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAdvice.ForeColor = global::System.Drawing.Color.DarkBlue;
            this.lblAdvice.Location = new global::System.Drawing.Point(78, 241);
            this.lblAdvice.Name = "lblAdvice";
            this.lblAdvice.Size = new global::System.Drawing.Size(582, 228);
            this.lblAdvice.TabIndex = 6;
            this.lblAdvice.Text = "*Select file to upload";
            this.lblAdvice.TextAlign = global::System.Drawing.ContentAlignment.MiddleCenter;

            this.Controls.Add(this.lblAdvice);
            this.Controls.Add(this.pbJobProgress);
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.btnUpload);
            this.Controls.Add(this.btnTxtPath);
            this.Controls.Add(this.lblSelect);
            this.Controls.Add(this.cbxTxtPath);

            this.AutoSize = false;
            this.AutoScroll = true;
            this.AutoScrollMinSize = new global::System.Drawing.Size(600, 600);
            this.Name = "UploadDocument";
            this.Size = new global::System.Drawing.Size(738, 482);
            this.Resize += new global::System.EventHandler(this.UploadDocument_Resize);
            
            ((global::System.ComponentModel.ISupportInitialize)(this.err)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Activates the page only when the changed page is this one; any exception thrown while
        /// setting the menu is discarded, so the page switch goes on.
        /// </summary>
        private void DocumentContainer_PageChanged(object sender, GUIEngine.WorkBench.IEventElementParams otherElements)
        {
            string name = (string)otherElements["NAME"];
            if (plugin.Name + "." + DocName == name)
            {
				try
				{
        			UploadDocument_Activated(sender);
				}
				catch(Exception)
				{}
            }
        }

        /// <summary>
        /// On a close request for this page it unhooks the events and removes the page; the cancel
        /// argument is left untouched.
        /// </summary>
        private void DocumentContainer_PageCloseRequest(object sender, ITabControlCancelEventArgs e, GUIEngine.WorkBench.IEventElementParams otherElements)
        {
            string name = (string)otherElements["NAME"];
            if (plugin.Name + "." + DocName == name)
            {
                UploadDocument_FormClosing(sender, e);
            }
        }

        /// <summary>
        /// Runs the load steps only for this page's own load notification.
        /// </summary>
        private void DocumentContainer_PageLoaded(GUIEngine.WorkBench.IEventElementParams otherElements)
        {
            string name = (string)otherElements["NAME"];
            if (plugin.Name + "." + DocName == name)
            {
                UploadDocument_Load();
            }
        }

        private void UploadDocument_Activated(object sender)
        {
            plugin.SetMenu(this); //Imposto il menu per staccare CW8
        }

        private void UploadDocument_FormClosing(object sender, ITabControlCancelEventArgs e)
        {
            ExitDoc();
        }

        /// <summary>
        /// Fills the combo with the recent paths, centres the Upload button under the progress bar,
        /// and keeps the button disabled until a file passes CheckSourceFile. With the designer
        /// sizes the button's x is 582 / 2 - 100 / 2 + 78 = 319.
        /// </summary>
        private void UploadDocument_Load()
        {
            cbxTxtPath.Items.AddRange((object[])Config.ConfigStore.RecentTXT.GetList());
            btnUpload.Location = new System.Drawing.Point(pbJobProgress.Size.Width / 2 - btnUpload.Size.Width / 2 + pbJobProgress.Location.X, 160);
            btnUpload.Enabled = false;
            plugin.PropertyGrid.SetPropertyReadOnly("FirmWare", false);
            InitLang();
            plugin.NotificationHide();
        }

		/// <summary>
		/// Lets the user pick a .hex file, starting in TXT\TXT_32 under the plugin's local path and
		/// creating that folder when it is missing. The chosen path is added to RecentTXT each
		/// time, whether or not it validates.
		/// </summary>
		private void btnTxtPath_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog ofd = new OpenFileDialog();
			ofd.CheckFileExists = true;
			ofd.CheckPathExists = true;
			ofd.DefaultExt = "hex";
			ofd.Filter = T.Get("%UPLOAD.PARAMETERLIST%", "Parameter List") + " (*.hex)|*.hex";
			string dir = System.IO.Path.Combine(plugin.LocalPath, @"TXT\TXT_32");
			if (!System.IO.Directory.Exists(dir))
				System.IO.Directory.CreateDirectory(dir);
			ofd.InitialDirectory = dir;
			ofd.Multiselect = false;
			ofd.RestoreDirectory = true;
			ofd.Title = T.Get("%UPLOAD.DEVICEFILESELECT%", "Select Device model");
			
			if (ofd.ShowDialog() == DialogResult.OK)
			{
                string filename = ofd.FileName;
				// If the path is already in the list, selecting it raises TextChanged; adding a
				// new one sets Text, which also triggers validation. The button then follows
				// the result of that check.
				if (cbxTxtPath.Items.Contains(filename))
					cbxTxtPath.SelectedIndex = cbxTxtPath.Items.IndexOf(filename);
				else
				{
					cbxTxtPath.Text = filename;
					cbxTxtPath.Items.Add(filename);
				}
				Config.ConfigStore.RecentTXT.Add(filename);
                btnUpload.Enabled = path2cf != "";
			}
		}
        
        /// <summary>
        /// Runs the source check on every text change, including each typed character, so a partly
        /// typed path leaves path2cf empty and Upload disabled. The browse button is disabled while
        /// the check runs.
        /// </summary>
        private void cbxTxtPath_TextChanged(object sender, EventArgs e)
        {
            working = true;
            Cursor.Current = Cursors.WaitCursor;
            btnTxtPath.Enabled = false;
            CheckSourceFile();
            if (path2cf == "")
                btnUpload.Enabled = false;
            else
                btnUpload.Enabled = true;
            btnTxtPath.Enabled = true;
            Cursor.Current = Cursors.Default;
            working = false;
        }

        /// <summary>
        /// Keeps the Upload button centred under the progress bar at the fixed height 160, with the
        /// same formula as the load step.
        /// </summary>
        private void UploadDocument_Resize(object sender, System.EventArgs e)
        {
            btnUpload.Location = new System.Drawing.Point(pbJobProgress.Size.Width / 2 - btnUpload.Size.Width / 2 + pbJobProgress.Location.X, 160);
        }

        /// <summary>
        /// Asks for the destination, starting from the stored DataDestination. The new choice is
        /// saved back even when it maps to no device type. Only Rs485 and TLAN lead to an upload,
        /// which runs on the UI thread with both buttons disabled and working set until it returns.
        /// </summary>
        private void btnUpload_Click(object sender, System.EventArgs e)
        {
            DeviceDestinationSelection dds = new DeviceDestinationSelection();
            dds.Destination = Config.ConfigStore.DataDestination;
            dds.StartPosition = FormStartPosition.CenterParent;
            if (dds.ShowDialog() == DialogResult.Cancel)
                return;

            DeviceType device = DeviceType.None;
            Config.ConfigStore.DataDestination = dds.Destination;
            switch (dds.Destination)
            {
                case Config.Store.DataDestinationOption.Rs485:
                    device = DeviceType.SerialRs485;
                    break;
                case Config.Store.DataDestinationOption.TLAN:
                    device = DeviceType.SerialTLan;
                    break;
            }
            string comPort = dds.ComPort;

            if (device != DeviceType.None)
            {
                working = true;
                Cursor.Current = Cursors.WaitCursor;
                btnTxtPath.Enabled = false;
                btnUpload.Enabled = false;
                // The combo text is the path TextChanged last checked, so path2cf and varManager
                // belong to this file.
                Upload(cbxTxtPath.Text, device, comPort);
                btnUpload.Enabled = true;
                btnTxtPath.Enabled = true;
                Cursor.Current = Cursors.Default;
                working = false;
            }
        }

        /// <summary>
        /// lblSelect and lblAdvice share one translation key, so both show the same text when it is
        /// found; their fallbacks differ only when the key is missing.
        /// </summary>
        private void InitLang()
        {
            lblSelect.Text = T.Get("%UPLOAD.DEVICEFILESELECT%", "Select file to be uploaded.");
            lblInfo.Text = T.Get("%UPLOAD.INVALIDFILE%", "No valid file load");
            lblAdvice.Text = T.Get("%UPLOAD.DEVICEFILESELECT%", "Select file to upload.");
            btnUpload.Text = T.Get("%UPLOAD.UPLOAD%", "Upload");
        }

        #endregion

        #region ===== Operazioni di upload =====

        /// <summary>
        /// Opens the .hex file through the driver as if it were a device: protocol 5, then the file
        /// name, then Connect_Device with no port and the configured communication address. Each
        /// step returns 0 on success, and the first nonzero result stops the chain with a
        /// translated reason in comment and a false result. With readFwHw it also reads firmware
        /// and hardware, resolves path2cf from them and applies that model's packet size and
        /// checksum settings for the Model source. connectedToFile stays true once Connect_Device
        /// succeeds, even if a later read fails.
        /// </summary>
        private bool ConnectToFile(string filename, bool readFwHw, ref string fw, ref string hw, ref string comment)
        {
            if (connectedToFile)
                DisconnectFromFile();

            // Cleared first, so any failure below leaves no model selected.
            path2cf = "";
            if (System.IO.File.Exists(filename))
            {
                if (plugin.Driver.Set_Communication_Protocol(5) == 0)
                {
                    if (plugin.Driver.SetFilename(filename) == 0)
                    {
                        if (plugin.Driver.Connect_Device("", "", 0, 0, (uint)Config.ConfigStore.CommunicationAddress, 0, 0) == 0)
                        {
                            connectedToFile = true;
                            if (readFwHw)
                            {
                                fw = "";
                                if (plugin.Driver.Get_Firmware_Version(ref fw) == 0)
                                {
                                    hw = "";
                                    if (plugin.Driver.Get_Hardware_Type(ref hw) == 0)
                                    {
                                        comment = "";
                                        path2cf = plugin.FWManager.Get2CF(fw, hw);
                                        File2CFHelper.HighLevel.File2CF f2cf = new File2CFHelper.HighLevel.File2CF();
                                        f2cf.Load(path2cf);            
                                        plugin.SetPacketSize(f2cf, Config.Store.DataSourceOption.Model);
                                        plugin.SetCheckSum(f2cf, Config.Store.DataSourceOption.Model);
                                        return true;
                                    }
                                    else
                                        comment = T.Get("%UPLOAD.FAILREADHW%", "Fail reading hardware type");
                                }
                                else
                                    comment = T.Get("%UPLOAD.FAILREADFW%", "Fail Reading Firmware Version");
                            }
                            else
                            {
                                comment = "";
                                return true;
                            }
                        }
                        else
                            comment = T.Get("%UPLOAD.SOURCEINVALID%", "Source file is invalid");
                    }
                    else
                        comment = T.Get("%UPLOAD.SOURCEINVALID%", "Source file is invalid");
                }
                else
                    comment = T.Get("%UPLOAD.SOURCEINVALID%", "Source file is invalid");
            }
            else
                comment = T.Get("%UPLOAD.SOURCENOTEXIST%", "Source file does not exist");
            return false;
        }

        /// <summary>
        /// Returns true when no link was open or the driver closed it; a failed disconnect keeps
        /// connectedToFile true, so the next ConnectToFile tries again.
        /// </summary>
        private bool DisconnectFromFile()
        {
            bool ok = false;
            if (connectedToFile)
                ok = plugin.Driver.Disconnect_Device((uint)Config.ConfigStore.CommunicationAddress, false) == 0;
            else
                ok = true;
            connectedToFile = !ok;
            return ok;
        }

        /// <summary>
        /// Links the driver to a device on the given serial port. With readFwHw it checks the
        /// device against the current model: the firmware with its dots removed and the hardware
        /// type must equal the .2cf's FWVer and HWType, so a device reporting "1.05" is compared as
        /// "105". A mismatch shows a warning and returns false with an empty comment; other
        /// failures fill comment. Failures after the port check mark the plugin offline, while
        /// connectedToDevice stays set once Connect_Device has succeeded.
        /// </summary>
        private bool ConnectToDevice(DeviceType device, string comPort, bool readFwHw, ref string fw, ref string hw, ref string comment)
        {
            if (connectedToDevice)
                DisconnectFromDevice();

            ushort proto = 0;
            File2CFHelper.HighLevel.File2CF f2cf;

            switch (device)
            {
                case DeviceType.SerialTLan: 
                    proto = 7;
                    break;
                case DeviceType.SerialRs485:
                    proto = 1;
                    break;
            }

            // Accepts only a port name containing "COM", such as "COM3"; any other name shows an
            // error box and returns before the driver is touched.
            if (comPort.IndexOf("COM") == -1)
            {
                MessageBox.Show(T.Get("%HOME.INVALIDCOM%", "Invalid COM port. Please choose a valid COM port."), T.Get("%HOME.INVALIDCOMTITLE%", "Invalid COM port"),
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            if (plugin.Driver.Set_Communication_Protocol(proto) == 0)
            {
                // The tLAN device answers at 1, as on the Commissioning page.
                if (plugin.Driver.Connect_Device(comPort, "", 0, 0, device == DeviceType.SerialTLan ? 1u : (uint)Config.ConfigStore.CommunicationAddress, 0, 0) == 0)
                {
                    plugin.SetOnLine(true);
                    connectedToDevice = true;
                    if (readFwHw)
                    {
                        fw = "";
                        if (plugin.Driver.Get_Firmware_Version(ref fw) == 0)
                        {
                            fw = fw.Replace(".","");
                            hw = "";
                            if (plugin.Driver.Get_Hardware_Type(ref hw) == 0)
                            {
                                comment = "";
                                f2cf = new File2CFHelper.HighLevel.File2CF();
                                f2cf.Load(path2cf);;            
    
                                if (f2cf.Device.HWType == hw && f2cf.Device.FWVer == fw)
                                    return true;
                                else
                                {
                                    MessageBox.Show(T.Get("%PLUGIN.DEVICEFIRMWAREDIFFERENT%", "The device firmware version or hardware type do not match the currently selected model or file"), T.Get("%PLUGIN.WARNING_ADVICE%", "Warning"),
												MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    plugin.SetOnLine(false);
                                    return false;
                                }
                            }
                            else
                                comment = T.Get("%UPLOAD.FAILREADHW%", "Fail reading hardware type");
                        }
                        else
                            comment = T.Get("%UPLOAD.FAILREADFW%", "Fail Reading Firmware Version");
                    }
                    else
                    {
                        comment = "";
                        return true;
                    }
                }
                else
                    comment = T.Get("%UPLOAD.FAILCONNECT%", "Fail Connecting To Key");
            }
            else
                comment = T.Get("%UPLOAD.FAILCONNECT%", "Fail Connecting To Key");
            plugin.SetOnLine(false);
            return false;
        }

        /// <summary>
        /// Works like DisconnectFromFile, but also marks the plugin offline on every call, even
        /// when no device was linked.
        /// </summary>
        private bool DisconnectFromDevice()
        {
            bool ok = false;
            if (connectedToDevice)
                ok = plugin.Driver.Disconnect_Device((uint)Config.ConfigStore.CommunicationAddress, false) == 0;
            else
                ok = true;
            plugin.SetOnLine(false);
            connectedToDevice = !ok;
            return ok;
        }

        /// <summary>
        /// Validates the path in the combo. On success it shows the file's firmware and hardware in
        /// lblInfo and loads the .2cf, with its .2cd and .2ct companions, into a new VarManager. On
        /// failure it shows the reason in lblAdvice and clears lblInfo. The file link is closed at
        /// the end in every case, so the check leaves no open link, only path2cf and, on success, a
        /// new varManager.
        /// </summary>
        private void CheckSourceFile()
        {
            path2cf = "";
            string filename = cbxTxtPath.Text;
            string fw = "";
            string hw = "";
            string comment = "";

            if (ConnectToFile(filename, true, ref fw, ref hw, ref comment))
            {
                lblInfo.Text = T.Get("%UPLOAD.FIRMWAREVERSION%", "Firmware version:") + " " + fw + " (" + hw + ")";
                // Resolved again from the same fw and hw; empty means the application has no model
                // for this firmware.
                path2cf = plugin.FWManager.Get2CF(fw, hw);
                if (path2cf != "")
                {
                    File2CFHelper.HighLevel.File2CF f2cf = new File2CFHelper.HighLevel.File2CF();
                    f2cf.Load(path2cf);

                    File2CFHelper.HighLevel.File2CD f2cd = new File2CFHelper.HighLevel.File2CD();
                    // The companion .2cd and .2ct files are expected next to the .2cf under the
                    // same name, the file name lowercased.
                    f2cd.Load(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(path2cf), System.IO.Path.GetFileName(path2cf).ToLower().Replace(".2cf", ".2cd")));

                    File2CFHelper.HighLevel.File2CT f2ct = new File2CFHelper.HighLevel.File2CT();
                    f2ct.Load(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(path2cf), System.IO.Path.GetFileName(path2cf).ToLower().Replace(".2cf", ".2ct")));
                    
                    varManager = new VarManager(f2cf, f2cd, f2ct, plugin.PluginManager.Language, plugin.Driver);
                    plugin.SetPacketSize(f2cf, Config.Store.DataSourceOption.Model);
                    plugin.SetCheckSum(f2cf, Config.Store.DataSourceOption.Model);
                }
                else
                   lblAdvice.Text = T.Get("%UPLOAD.UNSUPPORTEDFW%", "Firmware read from source file is not supported. Please update application and retry.");
            }
            else
            {
                lblAdvice.Text = comment;
                lblInfo.Text = "";
            }
            DisconnectFromFile();
        }

        /// <summary>
        /// Reads the whole file into varManager and then writes it to the device. A read failure
        /// returns at once with the message Upload_ReadSource set; only a failed write step gets
        /// the generic failure text.
        /// </summary>
        private bool Upload(string filename, DeviceType device, string comPort)
        {
            if (!Upload_ReadSource(filename))
                return false;
            if (!Upload_Write(device, comPort))
            {
                lblAdvice.Text = T.Get("%UPLOAD.FAILUPLOAD%", "Uploading process not completed.");
                return false;
            }
            lblAdvice.Text = T.Get("%UPLOAD.SUCCESS%", "Uploading process completed successfully.");
            return true;
        }

        /// <summary>
        /// Writes the values read from the source to the device: connects (the device's firmware
        /// and hardware must be the file's), selects configuration set 0, sets the packet size and
        /// checksums for the destination, writes in the manager's write order and commits with
        /// Flush_Variables; the progress bar follows the variables written. The device is
        /// disconnected in every case.
        /// </summary>
        private bool Upload_Write(DeviceType device, string comPort)
        {
            string fw = "";
            string hw = "";
            string comment = "";

            if (!ConnectToDevice(device, comPort, true, ref fw, ref hw, ref comment))
            {
                if (comment != "")
                    lblAdvice.Text = comment;
                DisconnectFromDevice();
                return false;
            }
            // The write works on configuration set 0, the same set Upload_ReadSource selects on
            // the file side.
            bool ok = plugin.Driver.Set_Current_ConfigSet((byte)0) == 0;
            if (ok)
            {
                File2CFHelper.HighLevel.File2CF f2cf = new File2CFHelper.HighLevel.File2CF();
                f2cf.Load(path2cf);
                // These settings are applied for the chosen destination, where the file side used
                // Model.
                plugin.SetPacketSize(f2cf, Config.ConfigStore.DataDestination);
                plugin.SetCheckSum(f2cf, Config.ConfigStore.DataDestination);

                lblAdvice.Text = T.Get("%UPLOAD.UPLOADING%", "Uploading ...");
                List<string> names = varManager.GetSortedVariablesForWrite(null);
                int done = 0;
                foreach (string name in names)
                {
                    if (!varManager.WriteVariableValue(name))
                    {
                        ok = false;
                        break;
                    }
                    // done is incremented before the division, so with 4 names the bar shows 25,
                    // 50, 75 and 100; DoEvents repaints it between writes.
                    pbJobProgress.Value = (++done) * 100 / names.Count;
                    Application.DoEvents();
                }
                // A failed write breaks the loop, and the short-circuit then skips
                // Flush_Variables.
                ok = ok && plugin.Driver.Flush_Variables() == 0;
            }
            DisconnectFromDevice();
            return ok;
        }

        /// <summary>
        /// Connetti e leggi i parametri da file 
        /// </summary>
        /// <returns></returns>
        private bool Upload_ReadSource(string filename)
        {
            // Reopens the file, reading firmware and hardware again, which resolves path2cf once
            // more. It then reads every variable into varManager in the manager's read order,
            // reporting progress in lblAdvice and the bar. The file is disconnected here only
            // after a full read.
            string fw = "";
            string hw = "";
            string comment = "";

            if (ConnectToFile(filename, true, ref fw, ref hw, ref comment))
            {
                lblAdvice.Text = T.Get("%UPLOAD.LOADING%", "Loading from source ...");
                if (plugin.Driver.Set_Current_ConfigSet((byte)0) != 0)
                {
                    lblAdvice.Text = T.Get("%UPLOAD.FAILREAD%", "Fail Reading Source File");
                    return false;
                }

                Config.Store.DataSourceOption my = Config.ConfigStore.DataSource;
                // The read runs with the data source forced to Model and the previous value is put
                // back afterwards, also on an early return for a failed variable, which leaves the
                // file connection open.
                Config.ConfigStore.DataSource = Config.Store.DataSourceOption.Model;

                int tot = varManager.GetVarCount();
                int perc = 0;
                foreach (string strInd in varManager.GetSortedVariablesForRead(null))
                {
                    VariableData vdata = varManager.GetVarData(strInd);
                    if (!varManager.ReadVariableValue(strInd, false, false))
                    {
                        lblAdvice.Text = T.Get("%UPLOAD.FAILREAD%", "Fail Reading Source File");
                        Config.ConfigStore.DataSource = my;
                        return false;
                    }

                    // perc is incremented after the division, so with tot = 4 the bar shows 0, 25,
                    // 50 and 75 during the read.
                    pbJobProgress.Value = (perc++) * 100 / tot;
                    Application.DoEvents();
                }
                Config.ConfigStore.DataSource = my;
            }
            else
            {
                lblAdvice.Text = comment;
                return false;
            }

            DisconnectFromFile();
            return true;
        }

        #endregion

        /// <summary>
        /// Unhooks the three page handlers; removing with new delegate instances works because
        /// delegates compare equal by target and method. It then removes the page keyed by
        /// plugin.Context plus ".Upload", while the event filters compare against plugin.Name. Both
        /// Close and a page close request reach this method.
        /// </summary>
        private void ExitDoc()
        {
            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageChanged -=
                new GUIEngine.WorkBench.DocumentContainer.EventPageChangedDelegate(DocumentContainer_PageChanged);

            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageCloseRequest -=
                new GUIEngine.WorkBench.DocumentContainer.EventPageCloseRequestDelegate(DocumentContainer_PageCloseRequest);

            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageLoaded -=
                new GUIEngine.WorkBench.DocumentContainer.EventPageLoadedDelegate(DocumentContainer_PageLoaded);

            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.Remove(plugin.Context, plugin.Context + ".Upload");
        }

		#endregion

		#region IDocumentView Membri di

		/// <summary>
		/// Explicit interface member that forwards to the Control's own Visible property.
		/// </summary>
		bool GUIEngine.WorkBench.DocumentContainer.IDocumentView.Visible
		{
			get
			{
				return this.Visible;
			}
			set
			{
				this.Visible = value;
			}
		}

        /// <summary>
        /// ColsHidden always reads null and ignores assignments; UpdateFromOT does nothing.
        /// </summary>
        public bool[] ColsHidden { get { return null; } set{} }

        public void UpdateFromOT()
        {}
		#endregion
	}
}
