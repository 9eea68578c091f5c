/*
 * A workbench panel that uploads a parameter TXT file into a key or a device through the plugin's
 * driver. The container's page events drive loading, menu activation and closing, filtered by the
 * window name. Choosing or typing a path runs CheckSourceFile, which validates the file, finds the
 * 2CF matching its firmware and hardware, builds the VarManager and reads the bank count. An empty
 * path2cf marks an invalid source and keeps Upload disabled. The Upload button asks for the
 * destination, then Upload reads every bank from the file and writes it into the connected key or
 * device. The working flag blocks closing while a check or an upload runs.
 */
using System;
using System.IO;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using GUIEngine.WorkBench;
using GUIEngine.WorkBench.DocumentContainer;

using CommissioningCommon;
using IDriver;
using File2CFHelper.HighLevel;
using File2CFHelper.HighLevel.CF;

using static CommissioningIR33.Config;


namespace CommissioningIR33.Upload
{
	public partial class UploadDocument : System.Windows.Forms.Panel, GUIEngine.WorkBench.DocumentContainer.IDocumentView, ObjectStore.state.IManagedDocument, CommissioningCommon.IModule
	{
        private IR33Plugin plugin;
        public IR33Plugin Plugin
        {
            get { return plugin; }
            set { plugin = value; }
        }

        /// <summary>
        /// Number of banks in the source file: the bank-count variable read by CheckSourceFile plus
        /// one. Upload uses it as the bound for reading banks.
        /// </summary>
        private int sourceBankNr;
        private int keyBankNr;

        /// <summary>
        /// Path of the 2CF matched to the last checked source file, or "" when the check failed.
        /// Upload is enabled only when it is non-empty, and the destination must resolve to the
        /// same path.
        /// </summary>
        private string path2cf = "";
        /// <summary>
        /// Built from the 2CF, 2CD and 2CT of the last successful check. Upload reuses it for the
        /// variable lists, for reading and for writing.
        /// </summary>
        private VarManager varManager;
        
        /// <summary>
        /// True while CheckSourceFile or Upload runs on the UI thread; CanClose refuses to close
        /// during that time.
        /// </summary>
        private bool working;

        /// <summary>
        /// Set when ApplicativeClose starts and cleared again on every path that refuses the close.
        /// </summary>
        private bool isOnClose;

		/// <summary>
		/// The three container subscriptions made here are removed only by ExitDoc, so each
		/// instance must end through Close or a page close request.
		/// </summary>
		public UploadDocument(Plugin.IPluginInterface plugin)
		{
            this.plugin = (IR33Plugin)plugin;
            
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageChanged += new EventPageChangedDelegate(DocumentContainer_PageChanged);
            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageCloseRequest += new EventPageCloseRequestDelegate(DocumentContainer_PageCloseRequest);
            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageLoaded += new EventPageLoadedDelegate(DocumentContainer_PageLoaded);
		}

		#region IDocumentView Members

		public GUIEngine.IGUIEngine SetGUIEngine
		{
			set
			{
				throw new Exception("The method or operation is not implemented.");
			}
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

        public bool Modified
        {
            get
            {
                return true;
            }
            set
            {

            }
        }

        public string FileName
        {
            get
            {
                return string.Empty;
            }
            set
            {

            }
        }

        public ObjectStore.state.GenericItemReference ItemReference
        {
            get
            {
                return null;
            }
            set
            {

            }
        }

		#endregion

        #region IManagedDocument Members

        /// <summary>
        /// Asks whether to save before exit and returns true when closing may go on. Yes saves
        /// through plugin.Save2CW, No closes without saving, and Cancel or any other result refuses
        /// the close.
        /// </summary>
        public bool ApplicativeClose(bool onClose)
        {
            isOnClose = true;

            DialogResult dr = MessageBox.Show(T.Get("%FILEMANAGEMENT.SAVEBEFOREEXIT%", "Save project before exit?"), T.Get("%FILEMANAGEMENT.SAVEPROJECT%", "Save project"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

            switch (dr)
            {
                case DialogResult.Yes:
                    // Saving is refused while no model name is set or the user changed the
                    // firmware, so the close is refused too and the user must pick a model first.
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
        /// Refuses to close while a file check or an upload is in progress.
        /// </summary>
        public bool CanClose()
        {
            if (working)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// ExitDoc runs before Dispose so the container no longer calls into or lists a disposed
        /// panel.
        /// </summary>
        public void Close()
        {
            ExitDoc();

            this.Dispose(true);
        }

        public void UpdateWorkspace()
        {

        }

        public void UpdateUserRight()
        {

        }

        public void UpdateView()
        {

        }

        public void EnableHelp(CommissioningCommon.Help help)
        {
            help.EnablePanelHelp(this);
        }

        public void DisableFunctionality(CommissioningCommon.Services services)
        {

        }

        public bool IsWorking()
        {
            return working;
        }

        bool IDocumentView.Visible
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


        #endregion

        #region Events
        /// <summary>
        /// The container raises this for every page, so the handler acts only when NAME equals
        /// plugin.Name + ".Upload". For example, a plugin named X matches "X.Upload". Any exception
        /// from setting the menu is swallowed so the page switch itself goes on.
        /// </summary>
        private void DocumentContainer_PageChanged(object sender, GUIEngine.WorkBench.IEventElementParams otherElements)
        {

            string winName = (string)otherElements["NAME"];
            if (plugin.Name + "." + this.DocName == winName)
            {
                try
                {
                    UploadDocument_Activated(sender);
                }
                catch (Exception)
                {

                }
            }

        }

        /// <summary>
        /// Only runs ExitDoc; e is never set to cancel, so the close request goes ahead.
        /// </summary>
        private void DocumentContainer_PageCloseRequest(object sender, GUIEngine.WorkBench.ControlEventArgs.ITabControlCancelEventArgs e, GUIEngine.WorkBench.IEventElementParams otherElements)
        {
            string winName = (string)otherElements["NAME"];
            if (plugin.Name + "." + this.DocName == winName)
            {
                UploadDocument_FormClosing(sender, e);
            }
        }

        private void DocumentContainer_PageLoaded(GUIEngine.WorkBench.IEventElementParams otherElements)
        {

            string winName = (string)otherElements["NAME"];
            if (plugin.Name + "." + DocName == winName)
            {
                UploadDocument_Load();
            }
        }
        
        /// <summary>
        /// Fills the path list from the recent TXT files. The Upload button stays disabled until a
        /// valid file is chosen, and the FirmWare property is made read-only while this page is
        /// loaded.
        /// </summary>
        void UploadDocument_Load()
        {
            cbxTxtPath.Items.AddRange(Config.ConfigStore.RecentTXT.GetList());

            // Centers the button over the progress bar at a fixed Y of 160, using integer
            // division. With the designer sizes (bar at X 78, width 582, button width 100) this
            // gives 291 - 50 + 78 = 319.
            btnUpload.Location = new System.Drawing.Point(pbJobProgress.Size.Width / 2 - btnUpload.Size.Width / 2 + pbJobProgress.Location.X, 160);

            btnUpload.Enabled = false;
            plugin.PropertyGrid.SetPropertyReadOnly("FirmWare", true);            
            
            InitLang();
        }

        void UploadDocument_Activated(object sender)
        {
            plugin.SetMenu(this);
        }

        void UploadDocument_FormClosing(object sender, GUIEngine.WorkBench.ControlEventArgs.ITabControlCancelEventArgs e)
        {
            ExitDoc();
        }
        /// <summary>
        /// Opens a file picker for .txt parameter lists, starting in TXT\TXT_32 under the plugin's
        /// local path, which is created first if it does not exist.
        /// </summary>
        private void btnTxtPath_Click(object sender, EventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();

            dlg.CheckFileExists = true;
            dlg.CheckPathExists = true;
            dlg.DefaultExt = "txt";
            dlg.Filter = T.Get("%UPLOAD.PARAMETERLIST%", "Parameter List") + " (*.txt)|*.txt";
            string initpath = Path.Combine(plugin.LocalPath, "TXT\\TXT_32");
            if (!Directory.Exists(initpath))
                Directory.CreateDirectory(initpath);
            dlg.InitialDirectory = initpath;            
            dlg.Multiselect = false;
            dlg.RestoreDirectory = true;
            dlg.Title = T.Get("%UPLOAD.DEVICEFILESELECT%", "Select Device model");

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                string filename = dlg.FileName;

                // Assigning Text raises TextChanged, whose handler also runs CheckSourceFile
                // before the call below.
                cbxTxtPath.Text = filename;

                // Adds the path to the combo list only once, while RecentTXT records it on every
                // pick.
                if (!cbxTxtPath.Items.Contains(filename))
                {
                    cbxTxtPath.Items.Add(filename);
                }

                Config.ConfigStore.RecentTXT.Add(filename);


                CheckSourceFile();
                if(path2cf == "")
                    btnUpload.Enabled = false;
                else
                    btnUpload.Enabled = true;
            }
        }

        /// <summary>
        /// Runs the full source check on every text change, including each typed character.
        /// Meanwhile the browse button is disabled and working is set so the page cannot close
        /// mid-check.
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
        /// Keeps the Upload button centered over the progress bar, which stretches with the panel
        /// through its anchors.
        /// </summary>
        private void UploadDocument_Resize(object sender, EventArgs e)
        {
            btnUpload.Location = new System.Drawing.Point(pbJobProgress.Size.Width / 2 - btnUpload.Size.Width / 2 + pbJobProgress.Location.X, 160);         
        }

        /// <summary>
        /// Asks for the destination, starting from the last one used, and aborts on Cancel. The
        /// choice must be stored in ConfigStore.DataDest before Upload runs, because Upload and
        /// Upload_GetDeviceInfo read the destination and port from there.
        /// </summary>
        private void btnUpload_Click(object sender, EventArgs e)
        {
            DeviceDestinationSelection f = new DeviceDestinationSelection();            
            f.Destination = Config.ConfigStore.DataDest;

            f.StartPosition = FormStartPosition.CenterParent;
            if (f.ShowDialog() == DialogResult.Cancel)
                return;

            // Only Key and Device are stored; any other returned destination leaves DataDest as it
            // was.
            switch (f.Destination)
            {
                case Config.Store.DataOption.Key:
                    Config.ConfigStore.DataDest = Config.Store.DataOption.Key;
                    break;
                case Config.Store.DataOption.Device:
                    Config.ConfigStore.DataDest = Config.Store.DataOption.Device;
                    break;
            }            

            string port = f.ComPort;		

            // Upload runs synchronously on the UI thread, so both buttons are disabled and working
            // is set until it returns.
            working = true;
            Cursor.Current = Cursors.WaitCursor;

            btnTxtPath.Enabled = false;
            btnUpload.Enabled = false;
            
            this.Upload();
			
            btnUpload.Enabled = true;
            btnTxtPath.Enabled = true;

            Cursor.Current = Cursors.Default;
            working = false;
	
        }

        #endregion

        #region Functions

		private void InitLang()
		{
            lblSelect.Text = T.Get("%UPLOAD.DEVICEFILESELECT%", "Select file to be uploaded.");
            lblInfo.Text = T.Get("%UPLOAD.INVALIDFILE%", "No valid file load");

            lblAdvice.Text = T.Get("%UPLOAD.DEVICEFILESELECT%", "Select file to upload.");
            btnUpload.Text = T.Get("%UPLOAD.UPLOAD%", "Upload");
		}

        /// <summary>
        /// Validates the path in the combo box and prepares the state that Upload needs. Each
        /// failure writes a message to lblAdvice and returns with path2cf empty, which the callers
        /// turn into a disabled Upload button. The driver must have the file name and the TXT
        /// source type before firmware and hardware can be read from the file.
        /// </summary>
        private void CheckSourceFile()
		{
            //Reset Variables
            path2cf = "";

            string filename = cbxTxtPath.Text;
            
            if(!File.Exists(filename))
            {
                lblAdvice.Text = T.Get("%UPLOAD.SOURCENOTEXIST%", "Source file does not exist");
                return;
            }

            if (plugin.Driver.SetFilename(filename) != (ushort)DriverEnums.ErrorIDs.OK)
            {
                lblAdvice.Text = T.Get("%UPLOAD.SOURCEINVALID%", "Source file is invalid");
                return;
            }

            if (plugin.Driver.SetSourceType((ushort)DriverEnums.SourceType.TXT) != (ushort)DriverEnums.ErrorIDs.OK)
            {
                lblAdvice.Text = T.Get("%UPLOAD.SOURCEINVALID%", "Source file is invalid");
                return;
            }

            string sfirmware = "";
            if (plugin.Driver.Get_Firmware_Version(ref sfirmware) != (ushort)DriverEnums.ErrorIDs.OK)
            {
                lblAdvice.Text = T.Get("%UPLOAD.FAILREADFW%", "Fail Reading Firmware Version");
                return;
            }

            string hardware = "";
            if (plugin.Driver.Get_Hardware_Type(ref hardware) != (ushort)DriverEnums.ErrorIDs.OK)
            {
                lblAdvice.Text = T.Get("%UPLOAD.FAILREADHW%", "Fail reading hardware type");
                return;
            }

            lblInfo.Text = T.Get("%UPLOAD.FIRMWAREVERSION%", "Firmware version:") + " " + sfirmware;
            // FWManager maps the firmware and hardware pair to a 2CF path; "" means this pair is
            // not supported.
            path2cf = plugin.FWManager.Get2CF(sfirmware, hardware);
            if (path2cf == "")
            {
                lblAdvice.Text = T.Get("%UPLOAD.UNSUPPORTEDFW%", "Firmware read from source file is not supported. Please update application and retry.");
                return;
            }

            File2CF file2CF = new File2CF();
            file2CF.Load(path2cf);

            File2CD file2CD = new File2CD();
            // The 2CD and 2CT files sit beside the 2CF and share its base name. The name is
            // lowercased before the extension is replaced, so "Dir\IR33_A.2CF" loads
            // "Dir\ir33_a.2cd".
            file2CD.Load(Path.Combine(Path.GetDirectoryName(path2cf), Path.GetFileName(path2cf).ToLower().Replace(".2cf", ".2cd")));

            File2CT file2CT = new File2CT();
            file2CT.Load(Path.Combine(Path.GetDirectoryName(path2cf), Path.GetFileName(path2cf).ToLower().Replace(".2cf", ".2ct")));
 
            varManager = new VarManager(file2CF, file2CD, file2CT, plugin.PluginManager.Language, plugin.Driver);

            // Only the first configuration's size is used; the loop breaks after one pass.
            foreach (Configuration configuration in file2CF.Configurations.Values)
            {
                plugin.Driver.Set_ParametersSetSize(configuration.Size);
                break;
            }

            //set the Check Sum
            plugin.SetCheckSum(file2CF, Store.DataOption.Model);

            //Packet Size
            plugin.SetPacketSize(file2CF, Store.DataOption.Model);

            //Set Device infos
            plugin.SetDeviceInfos(file2CF);

			// Opened only after checksum, packet size and device infos have been set from the 2CF.
			if (plugin.Driver.OpenFile(filename) != 0)
			{
                lblAdvice.Text = T.Get("%UPLOAD.FAILOPENSOURCE%", "Fail Opening File");
                path2cf = "";
				return;
			}

            // The name of the bank-count variable comes from the configuration. If the 2CF does
            // not define it, the file is treated as unreadable.
            VariableData varBank = varManager.GetVarData(Config.ConfigStore.NrBankVarName);
            if(varBank != null)
            {
                if (plugin.Driver.Set_Current_ConfigSet(0) != 0)
                {
                    lblAdvice.Text = T.Get("%UPLOAD.FAILOPENSOURCE%", "Fail Opening File");
                    path2cf = "";
                    return;
                }

				uint retval;
				if (plugin.Driver.Get_Variable(varBank.AddressTXT, (byte)varBank.Length, (byte)varBank.BitPosition, varBank.Signed, out retval) != 0)
				{
                    lblAdvice.Text = T.Get("%UPLOAD.FAILOPENSOURCE%", "Fail Opening File");
                    path2cf = "";
                    return;
				}

                // The stored value is the last bank index, so a stored 2 gives sourceBankNr = 3.
                int bank = GenericValue.ToInt(retval, varBank);
                sourceBankNr = bank + 1;
            }
            else
            {
                lblAdvice.Text = T.Get("%UPLOAD.FAILOPENSOURCE%", "Fail Opening File");
                path2cf = "";
                return;
            }

            lblAdvice.Text = T.Get("%UPLOAD.FILEOK%", "Source file ok. Connect key or device and proceed with uploading.");

		}

        /// <summary>
        /// Connects to the current DataDest, reads its firmware and hardware into fw and hw, then
        /// disconnects. Each driver step runs whatever the earlier ones returned, and the result is
        /// true only when both reads return 0.
        /// </summary>
        private bool Upload_GetDeviceInfo(ref string hw, ref string fw)
        {
            bool sucess = false;

            ushort protocol;
            ushort source;
            string port;

            switch (Config.ConfigStore.DataDest)
            {
                case Store.DataOption.Device:
                    protocol = (ushort)DriverEnums.Protocol.SERIAL_DEVICE;
                    source = (ushort)DriverEnums.SourceType.DEVICE;
                    port = Config.ConfigStore.CommunicationPortDevice;
                    break;
                case Store.DataOption.Key:
                    protocol = (ushort)DriverEnums.Protocol.SERIAL_KEY;
                    source = (ushort)DriverEnums.SourceType.KEY;
                    port = Config.ConfigStore.CommunicationPortKey;
                    break;
                // A destination other than Device or Key returns false before any driver call.
                default:
                    return false;
            }

            if (plugin.Driver.Set_Communication_Protocol(protocol) != 0)
            {
                sucess = false;
            }

            if (plugin.Driver.Connect_Device(port, "", 0, 0, 0, 0, 0) != 0)
            {
                sucess = false;
            }

            if (plugin.Driver.SetSourceType(source) != 0)
            {
                sucess = false;
            }

            if (plugin.Driver.Get_Firmware_Version(ref fw) == 0)
            {
				if (plugin.Driver.Get_Hardware_Type(ref hw) == 0)
				{
                    sucess = true;
				}
				else
				{
					sucess = false;
				}
            }
			else
			{
                sucess = false;
			}

            // Disconnects with address 0 on every path after the switch, whatever the reads
            // returned.
            plugin.Driver.Disconnect_Device(0u, true);
            return sucess;
        }

        /// <summary>
        /// Uploads the checked file to the destination (DataDest). The key or device must hold the
        /// firmware and hardware of the file's 2CF. The file's banks (values and visibility at the
        /// model addresses) are read, then written into the destination's configuration sets at its
        /// own addresses, without the RTC variable on a device, and flushed; the bar follows the banks.
        /// </summary>
        private void Upload()
        {
            string hw = "";
            string fw = "";
            // The bar runs from 0 to 50 while the source is read and from 50 to 100 while the
            // destination is written.
            pbJobProgress.Value = 0;
            if (!Upload_GetDeviceInfo(ref hw, ref fw))
            {
                lblAdvice.Text = T.Get("%UPLOAD.FAILREADDEST%", "Fail reading firmware version of the destination");
                return;
            }
            // The destination must resolve to the same 2CF file as the source, so both share one
            // variable layout.
            if (plugin.FWManager.Get2CF(fw, hw) != path2cf)
            {
                lblAdvice.Text = T.Get("%UPLOAD.DESTNOTCOMPATIBLE%", "The destination's firmware is not the source file's");
                return;
            }
            // Reloaded here only to set the destination's checksum and packet size further down.
            File2CF file2CF = Get2CFQuick(path2cf);

            // The source's banks, read from the file.
            List<string> names = varManager.GetSortedVariablesForRead(null);
            List<VarArray> banks = new List<VarArray>();
            // Upload_GetDeviceInfo left the driver set up for the key or device, so it is switched
            // back to the TXT source and the file is reopened.
            if (plugin.Driver.SetSourceType((ushort)DriverEnums.SourceType.TXT) != 0 || plugin.Driver.OpenFile(cbxTxtPath.Text) != 0)
            {
                lblAdvice.Text = T.Get("%UPLOAD.FAILOPENSOURCE%", "Fail Opening File");
                return;
            }
            for (int i = 0; i < sourceBankNr; i++)
            {
                VarArray bank = new VarArray();
                if (plugin.Driver.Set_Current_ConfigSet((byte)i) != 0)
                {
                    lblAdvice.Text = T.Get("%UPLOAD.FAILOPENSOURCE%", "Fail Opening File");
                    return;
                }
                foreach (string name in names)
                {
                    VariableData var = varManager.GetVarData(name);
                    uint value = 0;
                    ushort visibility = 0;
                    // Variables with a negative TXT address keep the value 0. A read that fails
                    // skips the variable, so that bank lacks it and it is not written later.
                    if (var.AddressTXT >= 0 && plugin.Driver.Get_Variable(var.AddressTXT, (byte)var.Length, (byte)var.BitPosition, var.Signed, out value) != 0)
                        continue;
                    // The result of the visibility read is not checked; when no visibility address
                    // exists, the visibility stays 0.
                    if (var.VisibilityAddressTXT >= 0)
                        plugin.Driver.Get_Visibility(var.VisibilityAddressTXT, (byte)var.VisibilityLength, (byte)var.VisibilityBitPosition, out visibility);
                    bank.AddVariable(new VarArray.Variable(name, GenericValue.ToInt(value, var), (VariableData.VisibilityOption)visibility));
                }
                banks.Add(bank);
                // With 3 source banks the bar shows 16, 33 and then 50.
                pbJobProgress.Value = (i + 1) * 50 / sourceBankNr;
            }

            // Into the destination, bank by bank.
            ushort protocol = (ushort)(Config.ConfigStore.DataDest == Store.DataOption.Device ? DriverEnums.Protocol.SERIAL_DEVICE : DriverEnums.Protocol.SERIAL_KEY);
            // Protocol, source type and port all follow DataDest, so a Key destination uses
            // SERIAL_KEY, KEY and the key port.
            ushort source = (ushort)(Config.ConfigStore.DataDest == Store.DataOption.Device ? DriverEnums.SourceType.DEVICE : DriverEnums.SourceType.KEY);
            string port = Config.ConfigStore.DataDest == Store.DataOption.Device ? Config.ConfigStore.CommunicationPortDevice : Config.ConfigStore.CommunicationPortKey;
            // Set before connecting, for the destination rather than for the model as in
            // CheckSourceFile.
            plugin.SetCheckSum(file2CF, Config.ConfigStore.DataDest);
            plugin.SetPacketSize(file2CF, Config.ConfigStore.DataDest);
            if (plugin.Driver.Set_Communication_Protocol(protocol) != 0 || plugin.Driver.SetSourceType(source) != 0
                || plugin.Driver.Connect_Device(port, "", 0, 0, (uint)Config.ConfigStore.CommunicationAddress, 0, 0) != 0)
            {
                lblAdvice.Text = T.Get("%UPLOAD.FAILCONNECT%", "Fail connecting the destination");
                return;
            }
            // A destination of fewer sets (the device holds one) takes the first banks, asked as WriteAll asks.
            byte sets;
            // If the set count cannot be read, nothing is trimmed. With 4 banks and a destination
            // of 1 set, confirming keeps only bank 0, and Cancel disconnects and reports failure.
            if (plugin.Driver.Get_Num_ConfigSet(out sets) == 0 && sets < banks.Count)
            {
                if (MessageBox.Show(T.Get("%SETUP.KEYNOSPACE%", "Key has not enough space to store current number of banks. If you continue last banks will be removed until reach a compatible number of banks."),
                        T.Get("%SETUP.NOSPACE%", "Not enough space"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
                {
                    plugin.Driver.Disconnect_Device((uint)Config.ConfigStore.CommunicationAddress, false);
                    lblAdvice.Text = T.Get("%UPLOAD.UPLOADFAIL%", "Upload failed.");
                    return;
                }
                // After trimming, bank 0's bank-count variable is rewritten to the last index
                // kept, such as 0 for one bank, so the destination stores a count that matches its
                // sets.
                banks.RemoveRange(sets, banks.Count - sets);
                if (banks[0].GetVardata(Config.ConfigStore.NrBankVarName) != null)
                    banks[0].GetVardata(Config.ConfigStore.NrBankVarName).WValue = banks.Count - 1;
            }
            List<string> toWrite = varManager.GetSortedVariablesForWrite(null);
            // On a device the RTC variable is dropped from the write list; a key receives it.
            RemoveUnwantedVariablesIfDestIsDevice(toWrite);
            bool ok = true;
            // Writing stops at the first failed step. Each bank's values are loaded into the
            // VarManager before writing, and only variables present in that bank are written.
            for (int i = 0; i < banks.Count && ok; i++)
            {
                ok = plugin.Driver.Set_Current_ConfigSet((byte)i) == 0;
                VarArray.SetToVarManager(banks[i], varManager, false, true);
                foreach (string name in toWrite)
                {
                    if (ok && banks[i].Contain(name))
                        ok = varManager.WriteVariableValue(name);
                }
                // With 2 banks the bar moves to 75 and then 100.
                pbJobProgress.Value = 50 + (i + 1) * 50 / banks.Count;
            }
            // Values are flushed only when every set selection and write succeeded. Once
            // connected, every path ends with a disconnect.
            if (ok)
                ok = plugin.Driver.Flush_Variables() == 0;
            plugin.Driver.Disconnect_Device((uint)Config.ConfigStore.CommunicationAddress, false);
            lblAdvice.Text = ok ? T.Get("%UPLOAD.UPLOADOK%", "Upload done.") : T.Get("%UPLOAD.UPLOADFAIL%", "Upload failed.");
        }

        /// <summary>
        /// Restores the cursor that was current before loading rather than the default, so the wait
        /// cursor set by btnUpload_Click stays up.
        /// </summary>
        private File2CF Get2CFQuick(string path2cf)
        {
            File2CF file2CF = new File2CF();
            
            Cursor last = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            file2CF.Load(path2cf);
            Cursor.Current = last;

            return file2CF;
        }

        /// <summary>
        /// Removes the RTC variable, whose name comes from the configuration, only when the
        /// destination is a device.
        /// </summary>
        private void RemoveUnwantedVariablesIfDestIsDevice(List<string> list)
        {
            if (Config.ConfigStore.DataDest == Config.Store.DataOption.Device && list.Contains(Config.ConfigStore.Rtc))
            {
                list.Remove(Config.ConfigStore.Rtc);
            }
        }
        #endregion

        /// <summary>
        /// Removing handlers with new delegate instances works because delegate equality compares
        /// target and method. The page is then removed from the container under plugin.Context +
        /// ".Upload".
        /// </summary>
        private void ExitDoc()
        {
            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageChanged -= new EventPageChangedDelegate(DocumentContainer_PageChanged);
            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageCloseRequest -= new EventPageCloseRequestDelegate(DocumentContainer_PageCloseRequest);
            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageLoaded -= new EventPageLoadedDelegate(DocumentContainer_PageLoaded);
            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.Remove(plugin.Context, plugin.Context + ".Upload");
        }

		#region Designer code
        /// <summary>
		/// Clean up any resources being used.
		/// </summary>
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
			this.components = new System.ComponentModel.Container();
			this.cbxTxtPath = new System.Windows.Forms.ComboBox();
			this.lblSelect = new System.Windows.Forms.Label();
			this.btnTxtPath = new System.Windows.Forms.Button();
			this.btnUpload = new System.Windows.Forms.Button();
			this.lblInfo = new System.Windows.Forms.Label();
			this.pbJobProgress = new System.Windows.Forms.ProgressBar();
			this.lblAdvice = new System.Windows.Forms.Label();
			this.err = new System.Windows.Forms.ErrorProvider(this.components);
			((System.ComponentModel.ISupportInitialize)(this.err)).BeginInit();
			this.SuspendLayout();
			// 
			// cbxTxtPath
			// 
			this.cbxTxtPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.cbxTxtPath.FormattingEnabled = true;
			this.cbxTxtPath.Location = new System.Drawing.Point(78, 72);
			this.cbxTxtPath.Name = "cbxTxtPath";
			this.cbxTxtPath.Size = new System.Drawing.Size(543, 21);
			this.cbxTxtPath.TabIndex = 0;
			this.cbxTxtPath.TextChanged += new System.EventHandler(this.cbxTxtPath_TextChanged);
			// 
			// lblSelect
			// 
			this.lblSelect.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.lblSelect.Location = new System.Drawing.Point(78, 51);
			this.lblSelect.Name = "lblSelect";
			this.lblSelect.Size = new System.Drawing.Size(582, 18);
			this.lblSelect.TabIndex = 1;
			this.lblSelect.Text = "*Select configuration file to be uploaded";
			// 
			// btnTxtPath
			// 
			this.btnTxtPath.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnTxtPath.Location = new System.Drawing.Point(635, 71);
			this.btnTxtPath.Name = "btnTxtPath";
			this.btnTxtPath.Size = new System.Drawing.Size(25, 21);
			this.btnTxtPath.TabIndex = 2;
			this.btnTxtPath.Text = "...";
			this.btnTxtPath.UseVisualStyleBackColor = true;
			this.btnTxtPath.Click += new System.EventHandler(this.btnTxtPath_Click);
			// 
			// btnUpload
			// 
			this.btnUpload.Location = new System.Drawing.Point(325, 160);
			this.btnUpload.Name = "btnUpload";
			this.btnUpload.Size = new System.Drawing.Size(100, 21);
			this.btnUpload.TabIndex = 3;
			this.btnUpload.Text = "*Upload";
			this.btnUpload.UseVisualStyleBackColor = true;
			this.btnUpload.Click += new System.EventHandler(this.btnUpload_Click);
			// 
			// lblInfo
			// 
			this.lblInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.lblInfo.Location = new System.Drawing.Point(78, 96);
			this.lblInfo.Name = "lblInfo";
			this.lblInfo.Size = new System.Drawing.Size(582, 51);
			this.lblInfo.TabIndex = 4;
			this.lblInfo.Text = "*Info :";
			// 
			// pbJobProgress
			// 
			this.pbJobProgress.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.pbJobProgress.Location = new System.Drawing.Point(78, 196);
			this.pbJobProgress.Name = "pbJobProgress";
			this.pbJobProgress.Size = new System.Drawing.Size(582, 13);
			this.pbJobProgress.TabIndex = 5;
			// 
			// lblAdvice
			// 
			this.lblAdvice.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.lblAdvice.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lblAdvice.Font = new System.Drawing.Font("Tahoma", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblAdvice.ForeColor = System.Drawing.Color.DarkBlue;
			this.lblAdvice.Location = new System.Drawing.Point(78, 241);
			this.lblAdvice.Name = "lblAdvice";
			this.lblAdvice.Size = new System.Drawing.Size(582, 228);
			this.lblAdvice.TabIndex = 6;
			this.lblAdvice.Text = "*Select file to upload";
			this.lblAdvice.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// UploadDocument
			// 
			this.Controls.Add(this.lblAdvice);
			this.Controls.Add(this.pbJobProgress);
			this.Controls.Add(this.lblInfo);
			this.Controls.Add(this.btnUpload);
			this.Controls.Add(this.btnTxtPath);
			this.Controls.Add(this.lblSelect);
			this.Controls.Add(this.cbxTxtPath);
			this.Name = "UploadDocument";
			this.Size = new System.Drawing.Size(738, 482);
			this.Resize += new System.EventHandler(this.UploadDocument_Resize);
			((System.ComponentModel.ISupportInitialize)(this.err)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		private IContainer components;
		private ComboBox cbxTxtPath;
		private Label lblSelect;
		private Button btnTxtPath;
		private Button btnUpload;
		private Label lblInfo;
		private ProgressBar pbJobProgress;
		private Label lblAdvice;
		private ErrorProvider err;

		#endregion

		#region Delegates
        private delegate UInt16 delegateFlush();
        
        #endregion
	}
}
