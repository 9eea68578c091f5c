/*
 * Lets the user pick a parameter-list text file, checks it against a known model, and copies its
 * configuration banks to a key or to a device over RS485 or tLAN. Choosing or typing a path runs
 * CheckSourceFile, which opens the file through the plugin's driver, reads firmware and hardware,
 * stores the matching model file path in path2cf, builds the shared VarManager and records the
 * source bank count. An empty path2cf keeps Upload disabled. Upload then checks the destination,
 * reads its bank count, reads the source banks into memory and writes each one to the config set
 * with the same index on the destination. File and device connections both go through the same
 * plugin driver, and each step disconnects before the next one connects.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CommissioningCommon;
using File2CFHelper.HighLevel;
using static CommissioningMPXPro.Config;
using MpxProUploadFW;

namespace CommissioningMPXPro.Upload
{
    public partial class UploadDocument : Panel, GUIEngine.WorkBench.DocumentContainer.IDocumentView, ObjectStore.state.IManagedDocument, CommissioningCommon.IModule
    {
        /// <summary>
        /// Owning plugin cast from the constructor argument; it supplies the driver, firmware
        /// manager, menus and online state used by every step.
        /// </summary>
        private MPXProPlugin plugin;
        /// <summary>
        /// Number of banks found in the source file, set by CheckSourceFile as the bank-count
        /// variable plus one, and compared with the destination's capacity in Upload.
        /// </summary>
        private int sourceBankNr;
        /// <summary>
        /// Variable manager built by CheckSourceFile from the model files of the selected source;
        /// Upload_ReadSource and Upload_WriteBanks read and write through it, so a file must be
        /// checked before an upload.
        /// </summary>
        private VarManager varManager;

        /// <summary>
        /// Define if the plugin is working (i.e. page must be disabled).
        /// </summary>
        private bool working = false;
        /// <summary>
        /// Raised while ApplicativeClose asks the user, and lowered again on every answer that
        /// keeps the page open.
        /// </summary>
        private bool isOnClose = false;
        /// <summary>
        /// True after ConnectToFile gets a successful Connect, even if the later firmware or
        /// hardware read fails, so callers still call DisconnectFromFile to clear it.
        /// </summary>
        private bool connectedToFile = false;
        /// <summary>
        /// True after ConnectToDevice connects; it stays true when a later read fails, which is why
        /// Upload disconnects on every failure path.
        /// </summary>
        private bool connectedToDevice = false;

        /// <summary>
        /// Container that owns the error provider so Dispose can release it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ComboBox cbxTxtPath;
        private System.Windows.Forms.Label lblSelect;
        private System.Windows.Forms.Button btnTxtPath;
        private System.Windows.Forms.Button btnUpload;
        private System.Windows.Forms.Label lblInfo;
        private System.Windows.Forms.ProgressBar pbJobProgress;
        private System.Windows.Forms.Label lblAdvice;
        private System.Windows.Forms.ErrorProvider err;

        /// <summary>
        /// Exposes the plugin this page works for; the setter replaces the reference used by all
        /// later driver calls.
        /// </summary>
        public MPXProPlugin Plugin
        {
            get { return plugin; }
            set { plugin = value; }
        }

        /// <summary>
        /// The cast throws InvalidCastException if the host passes a plugin that is not an
        /// MPXProPlugin. The three container events are shared by every page, so each handler
        /// filters on this page's name, and ExitDoc removes the same handlers.
        /// </summary>
        public UploadDocument(Plugin.IPluginInterface plugin)
        {
            this.plugin = (MPXProPlugin)(plugin);

            InitializeComponent();

            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageChanged += new GUIEngine.WorkBench.DocumentContainer.EventPageChangedDelegate(DocumentContainer_PageChanged);
            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageCloseRequest += new GUIEngine.WorkBench.DocumentContainer.EventPageCloseRequestDelegate(DocumentContainer_PageCloseRequest);
            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageLoaded += new GUIEngine.WorkBench.DocumentContainer.EventPageLoadedDelegate(DocumentContainer_PageLoaded);
        }

        #region IDocumentView

        /// <summary>
        /// Sets the GUI engine. Not implemented here.
        /// </summary>
        public GUIEngine.IGUIEngine SetGUIEngine { set { throw new Exception("The method or operation is not implemented."); } }

        /// <summary>
        /// Form contained in the WorkBench center area.
        /// </summary>
        public object InnerForm { get { return this; } }

        /// <summary>
        /// Document type.
        /// </summary>
        public int DocType { get { return 1; } }

        /// <summary>
        /// Document type name.
        /// </summary>
        public string DocName { get { return "Upload"; } }

        /// <summary>
        /// Modified.
        /// </summary>
        public bool Modified { get { return true; } set { ; } }

        /// <summary>
        /// Filename.
        /// </summary>
        public string FileName { get { return string.Empty; } set { ; } }

        /// <summary>
        /// Item reference.
        /// </summary>
        public ObjectStore.state.GenericItemReference ItemReference { get { return null; } set { ; } }

        #endregion

        #region IManagedDocument

        /// <summary>
        /// Applicative closing.
        /// </summary>
        /// <param name="onClose"></param>
        /// <returns></returns>
        public bool ApplicativeClose(bool onClose)
        {
            // Set before the dialog so IsOnClose reports a close in progress while the user is
            // being asked.
            isOnClose = true;
            DialogResult res = MessageBox.Show(T.Get("%FILEMANAGEMENT.SAVEBEFOREEXIT%", "Save project before exit?"), T.Get("%FILEMANAGEMENT.SAVEPROJECT%", "Save project"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            switch (res)
            {
                case System.Windows.Forms.DialogResult.Yes:
                    // Saving is refused when no model is selected or the firmware was changed by
                    // the user, and the page then stays open.
                    if (Config.ConfigStore.ModelName == "" || Config.ConfigStore.UserChangedFW)
                    {
                        MessageBox.Show(T.Get("%PLUGIN.SELECTMODELBEFORESAVE%", "No model has been selected or release firmware was changed. Please select a model before to save project"),
                            T.Get("%PLUGIN.SELECTMODELBEFORESAVETITLE%", "Select model before save"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        isOnClose = false;
                        return false;
                    }
                    // Saves without further prompts, and the close is allowed to go on.
                    plugin.Save2CW(false);
                    return true;
                case System.Windows.Forms.DialogResult.No:
                    // Answering No closes without saving, so isOnClose stays true.
                    return true;
                case System.Windows.Forms.DialogResult.Cancel:
                    isOnClose = false;
                    return false;
                default:
                    // Any other dialog result is treated like Cancel.
                    isOnClose = false;
                    return false;
            }
        }

        /// <summary>
        /// IsOnClose.
        /// </summary>
        public bool IsOnClose
        {
            get { return isOnClose; }
        }

        /// <summary>
        /// Always false: this page never reports a cancelled close.
        /// </summary>
        public bool IsOnCancelClose
        {
            get { return false; }
        }

        /// <summary>
        /// ResetClosingStatus.
        /// </summary>
        public void ResetClosingStatus()
        {
        }

        /// <summary>
        /// Check if can close.
        /// </summary>
        /// <returns></returns>
        public bool CanClose()
        {
            // A file check or upload is running and pumping messages, so the page must not close
            // under it.
            if (working)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Disconnection from the device (canal on close).
        /// </summary>
       public void Close()
        {
            // Restores the notifications that UploadDocument_Load hid, then unhooks the events and
            // removes the page before disposing the controls.
            plugin.NotificationRestore();
            ExitDoc();
            Dispose(true);
        }

        /// <summary>
        /// Call this function to update the reference to the workspace.
        /// </summary>
        public void UpdateWorkspace()
        {
        }

        /// <summary>
        /// Enable the updating of the user rights.
        /// </summary>
        public void UpdateUserRight()
        {
        }

        /// <summary>
        /// Update the view.
        /// </summary>
        public void UpdateView()
        {
        }

        /// <summary>
        /// Enable help.
        /// </summary>
        /// <param name="help"></param>
        public void EnableHelp(CommissioningCommon.Help help)
        {
            // Registers this panel with the help system so help can be shown for it.
            help.EnablePanelHelp(this);
        }

        /// <summary>
        /// The document will disable listed functionality if called from Start Page.
        /// </summary>
        /// <param name="services"></param>
        public void DisableFunctionality(CommissioningCommon.Services services)
        {
        }

        /// <summary>
        /// Indicate if this module is working.
        /// </summary>
        /// <returns></returns>
        public bool IsWorking()
        {
            // Same flag that CanClose checks; it is true only inside cbxTxtPath_TextChanged and
            // btnUpload_Click.
            return working;
        }

        /// <summary>
        /// This page has no grid columns, so nothing is hidden and assignments are ignored.
        /// </summary>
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

        /// <summary>
        /// Perform real time update from the device when Real Time mode is active.
        /// </summary>
        public void UpdateFromOT()
        {
        }

        #endregion

        #region Events

        /// <summary>
        /// Every page change in the container reaches this handler; only a page named plugin name
        /// plus ".Upload" (for a plugin named "P", "P.Upload") is handled.
        /// </summary>
        private void DocumentContainer_PageChanged(object sender, GUIEngine.WorkBench.IEventElementParams otherElements)
        {
            // Assumes the event parameters carry the page name under the "NAME" key; a value that
            // is not a string throws here.
            string name = (string)otherElements["NAME"];
            if (plugin.Name + "." + this.DocName == name)
            {
                try
                {
                    // Any exception from updating the menu is swallowed, so a menu failure does
                    // not stop the page change.
                    this.UploadDocument_Activated(sender);
                }
                catch (Exception)
                {
                }
            }
        }

        private void DocumentContainer_PageCloseRequest(object sender, GUIEngine.WorkBench.ControlEventArgs.ITabControlCancelEventArgs e, GUIEngine.WorkBench.IEventElementParams otherElements)
        {
            string name = (string)otherElements["NAME"];
            if (plugin.Name + "." + this.DocName == name)
            {
                // Unhooks this page from the container when its tab is asked to close; the cancel
                // arguments are not used, so the close is never vetoed here.
                this.UploadDocument_FormClosing(sender, e);
            }
        }

        private void DocumentContainer_PageLoaded(GUIEngine.WorkBench.IEventElementParams otherElements)
        {
            string name = (string)otherElements["NAME"];
            if (plugin.Name + "." + this.DocName == name)
            {
                // Runs the one-time setup only when this page's own load event arrives.
                this.UploadDocument_Load();
            }
        }

        /// <summary>
        /// Activated.
        /// </summary>
        /// <param name="sender"></param>
        private void UploadDocument_Activated(object sender)
        {
            // Hands this page to the plugin so it can set the menus for the active upload page.
            plugin.SetMenu(this);
        }

        /// <summary>
        /// FormColsing.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UploadDocument_FormClosing(object sender, GUIEngine.WorkBench.ControlEventArgs.ITabControlCancelEventArgs e)
        {
            // Unsubscribing twice is harmless if Close later calls ExitDoc again, because removing
            // a handler that is not attached does nothing.
            ExitDoc();
        }

        /// <summary>
        /// Load.
        /// </summary>
        private void UploadDocument_Load()
        {
            // Fills the combo box with recently used files without selecting one, so no check runs
            // until the user picks or types a path.
            cbxTxtPath.Items.AddRange(Config.ConfigStore.RecentTXT.GetList());

            // Centres the button over the progress bar at a fixed height of 160; with a bar width
            // of 582 at X 78 and a button width of 100, X is 291 - 50 + 78 = 319.
            btnUpload.Location = new System.Drawing.Point((pbJobProgress.Size.Width / 2) - (btnUpload.Size.Width / 2) + pbJobProgress.Location.X, 160);

            // Stays disabled until CheckSourceFile finds a supported model for a file.
            btnUpload.Enabled = false;

            // Makes the plugin property grid's FirmWare entry editable while this page is loaded.
            plugin.PropertyGrid.SetPropertyReadOnly("FirmWare", false);

            InitLang();

            // Hides plugin notifications while the page is open; Close restores them.
            plugin.NotificationHide();
        }

        /// <summary>
        /// Opens a file dialog on the TXT\TXT_32 folder under the plugin's local path and puts the
        /// chosen file into the combo box. Changing the combo text raises cbxTxtPath_TextChanged,
        /// which checks the file before the button state is set from path2cf below.
        /// </summary>
        private void btnTxtPath_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.CheckFileExists = true;
            openFileDialog.CheckPathExists = true;
            openFileDialog.DefaultExt = "txt";
            openFileDialog.Filter = T.Get("%UPLOAD.PARAMETERLIST%", "Parameter List") + " (*.txt)|*.txt";

            string path = System.IO.Path.Combine(plugin.LocalPath, @"TXT\TXT_32");
            if (!System.IO.Directory.Exists(path))
            {
                // Creates the folder so the dialog can open there even on a first run.
                System.IO.Directory.CreateDirectory(path);
            }
            openFileDialog.InitialDirectory = path;

            openFileDialog.Multiselect = false;
            openFileDialog.Title = T.Get("%UPLOAD.DEVICEFILESELECT%", "Select Device model");
            if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                string filename = openFileDialog.FileName;
                if (cbxTxtPath.Items.Contains(filename))
                {
                    // Selecting an existing entry changes the text, which runs the file check.
                    cbxTxtPath.SelectedIndex = cbxTxtPath.Items.IndexOf(filename);
                }
                else
                {
                    // Setting Text runs the file check before the path is added to the list.
                    cbxTxtPath.Text = filename;
                    cbxTxtPath.Items.Add(filename);
                }
                // Keeps the file in the recent list that UploadDocument_Load shows next time.
                Config.ConfigStore.RecentTXT.Add(filename);
                // path2cf was just set by the check that the text change ran; empty means the file
                // is missing, unreadable or has unsupported firmware.
                btnUpload.Enabled = (path2cf != "");
            }
        }

        /// <summary>
        /// Path of the model file that matches the checked source, or empty when there is none. It
        /// enables Upload, and ConnectToDevice and isDestinationCompatible load it to configure and
        /// compare the destination.
        /// </summary>
        private string path2cf = "";
        /// <summary>
        /// Runs on every text change, including each typed character, so the file is opened and
        /// checked again each time.
        /// </summary>
        private void cbxTxtPath_TextChanged(object sender, EventArgs e)
        {
            // Marks the page busy and disables the browse button while the driver is used, so the
            // page cannot close and a second check cannot start.
            working = true;
            Cursor.Current = Cursors.WaitCursor;
            btnTxtPath.Enabled = false;
            this.CheckSourceFile();
            if (path2cf == "")
            {
                btnUpload.Enabled = false;
            }
            else
            {
                btnUpload.Enabled = true;
            }
            btnTxtPath.Enabled = true;
            Cursor.Current = Cursors.Default;
            working = false;
        }

        /// <summary>
        /// Resize the control.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UploadDocument_Resize(object sender, EventArgs e)
        {
            btnUpload.Location = new System.Drawing.Point((pbJobProgress.Size.Width / 2) - (btnUpload.Size.Width / 2) + pbJobProgress.Location.X, 160);
        }

        /// <summary>
        /// Asks where to upload, maps that choice to a device type and COM port, and runs Upload
        /// with the controls disabled until it ends.
        /// </summary>
        private void btnUpload_Click(object sender, EventArgs e)
        {
            DeviceDestinationSelection dds = new DeviceDestinationSelection();
            dds.Destination = ConfigStore.DataDestination;
            dds.StartPosition = FormStartPosition.CenterParent;
            // Only Cancel aborts; any other dialog result goes on with the chosen destination.
            if (dds.ShowDialog() == DialogResult.Cancel)
            {
                return;
            }

            // Defaults to Key, so a destination outside the three handled options is uploaded as a
            // key.
            DeviceType selDev = DeviceType.Key;
            switch (dds.Destination)
            {
                case Config.Store.DataOption.Key:
                    selDev = DeviceType.Key;
                    break;
                case Config.Store.DataOption.Rs485:
                    selDev = DeviceType.Serial485;
                    break;
                case Config.Store.DataOption.TLAN:
                    selDev = DeviceType.SerialTLan;
                    break;
            }
            string comPort = dds.ComPort;

            // Stored before the upload so Upload can compare it with the data source when deciding
            // whether the cached configuration is stale.
            Config.ConfigStore.DataDestination = dds.Destination;

            working = true;
            Cursor.Current = Cursors.WaitCursor;
            btnTxtPath.Enabled = false;
            btnUpload.Enabled = false;
            // The result is not used: the advice label already shows success or the failure
            // message, and the buttons are enabled again either way.
            this.Upload(cbxTxtPath.Text, selDev, comPort);
            btnUpload.Enabled = true;
            btnTxtPath.Enabled = true;
            Cursor.Current = Cursors.Default;
            working = false;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Sets the translated texts, with the English defaults used when a key has no translation.
        /// </summary>
        private void InitLang()
        {
            lblSelect.Text = T.Get("%UPLOAD.DEVICEFILESELECT%", "Select file to be uploaded.");
            lblInfo.Text = T.Get("%UPLOAD.INVALIDFILE%", "No valid file load");
            lblAdvice.Text = T.Get("%UPLOAD.DEVICEFILESELECT%", "Select file to upload.");
            btnUpload.Text = T.Get("%UPLOAD.UPLOAD%", "Upload");
        }

        /// <summary>
        /// Opens a parameter file through the driver as a connection (protocol 4, source type 0)
        /// and, if readFwHw is set, reads its firmware and hardware and looks up the matching model
        /// file into path2cf. Each driver call returns 0 on success; the first non-zero result
        /// stops the chain and puts a translated reason into comment.
        /// </summary>
        private bool ConnectToFile(string filename, bool readFwHw, ref string fw, ref string hw, ref string comment)
        {
            // Closes any earlier file connection first so the driver is switched cleanly to the
            // new file.
            if (connectedToFile) { this.DisconnectFromFile(); }
            // Cleared first so every failure path leaves no model path, which keeps Upload
            // disabled.
            path2cf = "";
            if (System.IO.File.Exists(filename))
            {
                // Check source file FW
                if (plugin.Driver.Set_Communication_Protocol(4) == 0)
                {
                    if (plugin.Driver.SetFilename(filename) == 0)
                    {
                        if (plugin.Driver.SetSourceType(0) == 0)
                        {
                            plugin.TimeDemanding = false;
                            // Connects with no port, using the configured communication address.
                            if (plugin.Connect("", "", 0, 0, (uint)Config.ConfigStore.CommunicationAddress, 0, 0) == 0)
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
                                            // Empty when the firmware manager knows no model for
                                            // this firmware and hardware pair.
                                            path2cf = plugin.FWManager.Get2CF(fw, hw);
                                            return true;
                                        }
                                        comment = T.Get("%UPLOAD.FAILREADHW%", "Fail reading hardware type");
                                    }
                                    else
                                    {
                                        comment = T.Get("%UPLOAD.FAILREADFW%", "Fail Reading Firmware Version");
                                    }
                                }
                                else
                                {
                                    // Without readFwHw, fw and hw keep the values the caller
                                    // passed in.
                                    comment = "";
                                    return true;
                                }
                            }
                            else
                            {
                                comment = T.Get("%UPLOAD.SOURCEINVALID%", "Source file is invalid");    //Source is not a valid connection
                            }
                        }
                        else
                        {
                            comment = T.Get("%UPLOAD.SOURCEINVALID%", "Source file is invalid");    //Source is not set to chk type
                        }
                    }
                    else
                    {
                        comment = T.Get("%UPLOAD.SOURCEINVALID%", "Source file is invalid");    //Source file is not a valid file
                    }
                }
                else
                {
                    comment = T.Get("%UPLOAD.SOURCEINVALID%", "Source file is invalid");    //Source file is not a valid file
                }
            }
            else
            {
                comment = T.Get("%UPLOAD.SOURCENOTEXIST%", "Source file does not exist"); //Source file doesn't exists
            }
            return false;
        }

        /// <summary>
        /// Returns true when there was no file connection; the flag is cleared only when the
        /// driver's disconnect returns 0, so a failed disconnect leaves it set.
        /// </summary>
        private bool DisconnectFromFile()
        {
            bool disconnected = false;
            if (connectedToFile)
            {
                disconnected = (plugin.Driver.Disconnect_Device((uint)Config.ConfigStore.CommunicationAddress, false) == 0);
            }
            else
            {
                disconnected = true;
            }
            connectedToFile = !disconnected;
            return disconnected;
        }

        /// <summary>
        /// Connects the driver to a key or a serial device and, if readFwHw is set, reads firmware
        /// and hardware and configures packet size and checksum for that destination from the model
        /// file in path2cf. Origin and source type are Key 4/1, RS485 1/0 and tLAN 1/1.
        /// </summary>
        private bool ConnectToDevice(DeviceType device, string comPort, bool readFwHw, ref string fw, ref string hw, ref string comment)
        {
            // Drops an earlier device connection so the new settings apply to a fresh one.
            if (connectedToDevice) { this.DisconnectFromDevice(); }
            ushort origin = 0;
            ushort sourceType = 0;
            File2CF f2cf;
            switch (device)
            {
                case DeviceType.Key:
                    origin = 4;
                    sourceType = 1;
                    break;
                case DeviceType.Serial485:
                    origin = 1;
                    sourceType = 0;
                    break;
                case DeviceType.SerialTLan:
                    origin = 1;
                    sourceType = 1;
                    break;
            }

            // The port name must contain "COM" (for example "COM3"); this returns before any
            // driver call and before SetOnLine(false), leaving the online state as it was.
            if (comPort.IndexOf("COM") == -1)
            {
                MessageBox.Show(T.Get("%HOME.INVALIDCOM%", "Invalid COM port. Please choose a valid COM port."), T.Get("%HOME.INVALIDCOMTITLE%", "Invalid COM port"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return false;
            }

            if (plugin.Driver.Set_Communication_Protocol(origin) == 0)
            {
                if (plugin.Driver.SetSourceType(sourceType) == 0)
                {
                    if (origin == 1 && sourceType == 1)
                    {
                        // tLAN (origin 1, source type 1) alone gets a timeout of 20000 and the
                        // time-demanding mode; every other destination turns that mode off.
                        plugin.Timeout = 20000;
                        plugin.TimeDemanding = true;
                    }
                    else
                    {
                        plugin.TimeDemanding = false;
                    }
                    if (plugin.Connect(comPort, "", 0, 0, (uint)Config.ConfigStore.CommunicationAddress, 0, 0) == 0)
                    {
                        // Marks the plugin online as soon as the connection succeeds, before
                        // firmware and hardware are read.
                        plugin.SetOnLine(true);
                        connectedToDevice = true;
                        if (readFwHw)
                        {
                            fw = "";
                            if (plugin.Driver.Get_Firmware_Version(ref fw) == 0)
                            {
                                hw = "";
                                if (plugin.Driver.Get_Hardware_Type(ref hw) == 0)
                                {
                                    f2cf = new File2CF();
                                    // Loads the model file of the checked source, so path2cf must
                                    // be non-empty here; the upload button is only enabled when it
                                    // is.
                                    f2cf.Load(path2cf);
                                    switch (device)
                                    {
                                        case DeviceType.Key:
                                            plugin.SetPacketSize(f2cf, Config.Store.DataOption.Key);
                                            plugin.SetCheckSum(f2cf, Config.Store.DataOption.Key);
                                            break;
                                        case DeviceType.Serial485:
                                            plugin.SetPacketSize(f2cf, Config.Store.DataOption.Rs485);
                                            plugin.SetCheckSum(f2cf, Config.Store.DataOption.Rs485);
                                            break;
                                        case DeviceType.SerialTLan:
                                            plugin.SetPacketSize(f2cf, Config.Store.DataOption.TLAN);
                                            plugin.SetCheckSum(f2cf, Config.Store.DataOption.TLAN);
                                            break;
                                    }
                                    return true;
                                }
                                comment = T.Get("%UPLOAD.FAILREADHW%", "Fail reading hardware type");
                            }
                            else
                            {
                                comment = T.Get("%UPLOAD.FAILREADFW%", "Fail Reading Firmware Version");
                            }
                        }
                        else
                        {
                            // Without readFwHw no model file is loaded, so packet size and
                            // checksum are left as they were.
                            comment = "";
                            return true;
                        }
                    }
                    else
                    {
                        comment = T.Get("%UPLOAD.FAILCONNECT%", "Fail Connecting To Key");
                    }
                }
                else
                {
                    comment = T.Get("%UPLOAD.FAILCONNECT%", "Fail Connecting To Key");
                }
            }
            else
            {
                comment = T.Get("%UPLOAD.FAILCONNECT%", "Fail Connecting To Key");
            }
            // Every failure after the COM check takes the plugin offline, even when the connection
            // itself succeeded.
            plugin.SetOnLine(false);
            return false;
        }

        /// <summary>
        /// Like DisconnectFromFile, but it also takes the plugin offline, whether or not the driver
        /// disconnect succeeds.
        /// </summary>
        private bool DisconnectFromDevice()
        {
            bool disconnected = false;
            if (connectedToDevice)
            {
                disconnected = (plugin.Driver.Disconnect_Device((uint)Config.ConfigStore.CommunicationAddress, false) == 0);
            }
            else
            {
                disconnected = true;
            }
            plugin.SetOnLine(false);
            connectedToDevice = !disconnected;
            return disconnected;
        }
        private delegate ushort delegateFlush();

        /// <summary>
        /// Validates the path in the combo box and prepares for an upload. A file is usable only if
        /// it opens, reports firmware and hardware with a known model, opens as a file in the
        /// driver and yields the bank-count variable from config set 0; otherwise path2cf is
        /// cleared and lblAdvice shows why. The file connection is always closed at the end.
        /// </summary>
        private void CheckSourceFile()
        {
            path2cf = "";
            string filename = cbxTxtPath.Text;
            string fw = "", hw = "", comment = "";
            if (this.ConnectToFile(filename, true, ref fw, ref hw, ref comment))
            {
                // Firmware and hardware are shown even when the model lookup below fails.
                lblInfo.Text = T.Get("%UPLOAD.FIRMWAREVERSION%", "Firmware version:") + " " + fw + " (" + hw + ")";
                path2cf = plugin.FWManager.Get2CF(fw, hw);
                if (path2cf != "")
                {
                    File2CF f2cf = new File2CF();
                    f2cf.Load(path2cf);

                    File2CD f2cd = new File2CD();
                    // The companion files share the model file's name with another extension; for
                    // example "C:\Models\ABC.2CF" gives "c:\models\abc.2cd", and the whole path is
                    // lowercased.
                    f2cd.Load(path2cf.ToLower().Replace(".2cf", ".2cd"));

                    File2CT f2ct = new File2CT();
                    f2ct.Load(path2cf.ToLower().Replace(".2cf", ".2ct"));

                    // Replaces the shared variable manager with one for this source's model; the
                    // read and write steps of the upload use it.
                    varManager = new VarManager(f2cf, f2cd, f2ct, plugin.PluginManager.Language, plugin.Driver);
                    // Sets packet size and checksum for reading from the model source before the
                    // file is opened.
                    plugin.SetPacketSize(f2cf, Config.Store.DataOption.Model);
                    plugin.SetCheckSum(f2cf, Config.Store.DataOption.Model);
                    if (plugin.Driver.OpenFile(filename) == 0)
                    {
                        VariableData vd = varManager.GetVarData(ConfigStore.NrBankVarName);
                        if (vd != null)
                        {
                            if (plugin.Driver.Set_Current_ConfigSet(0) == 0)
                            {
                                UInt32 value;
                                // The variable's address as seen from the model source, because
                                // the value is read from the file.
                                Int32 add = ConfigStore.GetAddress(vd, Config.Store.DataOption.Model);
                                if (plugin.Driver.Get_VariableEx(add, (byte)vd.Length, (byte)vd.BitPosition, (byte)vd.Dimension, vd.Signed, out value) == 0)
                                {
                                    int num = GenericValue.ToInt(value, vd);
                                    // The bank count is the stored value plus one; a stored 2
                                    // gives three banks, indexed 0 to 2.
                                    sourceBankNr = num + 1;
                                    lblAdvice.Text = T.Get("%UPLOAD.FILEOK%", "Source file ok. Connect key and proceed with uploading.");
                                }
                                else
                                {
                                    lblAdvice.Text = T.Get("%UPLOAD.FAILOPENSOURCE%", "Fail Opening File");
                                    path2cf = "";
                                }
                            }
                            else
                            {
                                lblAdvice.Text = T.Get("%UPLOAD.FAILOPENSOURCE%", "Fail Opening File");
                                path2cf = "";
                            }
                        }
                        else
                        {
                            lblAdvice.Text = T.Get("%UPLOAD.FAILOPENSOURCE%", "Fail Opening File");
                            path2cf = "";
                        }
                    }
                    else
                    {
                        lblAdvice.Text = T.Get("%UPLOAD.FAILOPENSOURCE%", "Fail Opening File");
                        path2cf = "";
                    }
                }
                else
                {
                    // path2cf is already empty here because the lookup returned nothing, so Upload
                    // stays disabled.
                    lblAdvice.Text = T.Get("%UPLOAD.UNSUPPORTEDFW%", "Firmware read from source file is not supported. Please update application and retry.");
                }
            }
            else
            {
                lblAdvice.Text = comment;
                lblInfo.Text = "";
            }
            // Runs on success and on failure, so no file connection stays open after a check.
            this.DisconnectFromFile();
        }

        /// <summary>
        /// Runs the upload steps in order, and each step reports its own failure in lblAdvice. Only
        /// the failure path disconnects here, because the read and write steps disconnect on
        /// success.
        /// </summary>
        private bool Upload(string filename, DeviceType device, string comPort)
        {
            int destNum = 0;
            if (this.isDestinationCompatible(device, comPort))
            {
                if (this.Upload_GetDeviceNrBanks(device, comPort, out destNum))
                {
                    if (this.Upload_CheckEnoughRoomOnDevice(sourceBankNr, destNum))
                    {
                        // Copies no more banks than both sides hold; a source of 5 banks on a
                        // device with 3 gives 3 after the user accepts the warning.
                        int num = Math.Min(destNum, sourceBankNr);
                        Bank[] banks = new Bank[num];

                        if (this.Upload_ReadSource(filename, banks))
                        {
                            if (this.Upload_WriteBanks(device, comPort, banks))
                            {
                                lblAdvice.Text = T.Get("%UPLOAD.SUCCESS%", "Uploading process completed successfully.");

                                pbJobProgress.Style = ProgressBarStyle.Blocks;
                                pbJobProgress.Value = 0;
                                // When the destination is the same channel the plugin reads from
                                // (tLAN and RS485 count as one channel), the cached configuration
                                // no longer matches the device and must be read again.
                                if (ConfigStore.DataSource.ToString().ToLower() == ConfigStore.DataDestination.ToString().ToLower() ||
                                    (ConfigStore.DataSource == Config.Store.DataOption.TLAN && ConfigStore.DataDestination == Config.Store.DataOption.Rs485) ||
                                    (ConfigStore.DataSource == Config.Store.DataOption.Rs485 && ConfigStore.DataDestination == Config.Store.DataOption.TLAN))
                                {
                                    ConfigStore.ConfigurationAlreadyRead = false;
                                }

                                return true;
                            }
                        }
                    }
                }
            }
            this.DisconnectFromFile();
            this.DisconnectFromDevice();
            return false;
        }

        /// <summary>
        /// Reopens the file and reads every bank into banks, one Bank per config set index, with
        /// each variable's value, visibility, uploadability and first-startup flag. The array
        /// length decides how many banks are read.
        /// </summary>
        private bool Upload_ReadSource(string filename, Bank[] banks)
        {
            string fw = "", hw = "", comment = "";
            // Reconnecting with readFwHw recomputes path2cf from the same file.
            if (this.ConnectToFile(filename, true, ref fw, ref hw, ref comment))
            {
                pbJobProgress.Style = ProgressBarStyle.Blocks;
                // While banks are read from the file, the data source is set to the model. It is
                // put back when reading ends, whether it succeeds or fails.
                Config.Store.DataOption oldSource = ConfigStore.DataSource;
                ConfigStore.DataSource = Config.Store.DataOption.Model;
                for (int i = 0; i < banks.Length; i++)
                {
                    lblAdvice.Text = string.Format(T.Get("%UPLOAD.LOADING%", "Loading from source (Bank {0}/{1}) ..."), i + 1, banks.Length);
                    // Bank i of the array comes from config set i of the file; the byte cast
                    // limits the index to 0-255.
                    if (plugin.Driver.Set_Current_ConfigSet((byte)i) != 0)
                    {
                        lblAdvice.Text = T.Get("%UPLOAD.FAILREAD%", "Fail Reading Source File");
                        pbJobProgress.Style = ProgressBarStyle.Blocks;
                        pbJobProgress.Value = 0;
                        ConfigStore.DataSource = oldSource;
                        return false;
                    }

                    banks[i] = new Bank(i);
                    // Progress restarts for each bank; with 50 variables the bar goes 0, 2, ... 98
                    // and never shows 100 inside a bank.
                    int max = varManager.GetVarCount();
                    int idx = 0;
                    // The variable manager orders the names for reading, and that order is used
                    // for each bank.
                    foreach (string name in varManager.GetSortedVariablesForRead(null))
                    {
                        VariableData data = varManager.GetVarData(name);
                        if (!this.varManager.ReadVariableValue(name, false, false))
                        {
                            lblAdvice.Text = T.Get("%UPLOAD.FAILREAD%", "Fail Reading Source File");
                            pbJobProgress.Style = ProgressBarStyle.Blocks;
                            pbJobProgress.Value = 0;
                            ConfigStore.DataSource = oldSource;
                            return false;
                        }
                        banks[i].AddVariable(new VarArray.Variable(name, data.ReadValue, data.ReadVisibility, data.ReadUploadability, data.ReadFirstStartup));
                        pbJobProgress.Value = ((idx++) * 100) / max;
                        // Pumps window messages so the progress bar repaints; the working flag
                        // keeps the page from closing meanwhile.
                        Application.DoEvents();
                    }
                }
                // Only the success path restores the source here; each early return restores it
                // itself.
                ConfigStore.DataSource = oldSource;
            }
            else
            {
                // On a failed connect any file connection opened before the failure is left to
                // Upload's cleanup.
                lblAdvice.Text = comment;
                pbJobProgress.Style = ProgressBarStyle.Blocks;
                pbJobProgress.Value = 0;
                return false;
            }
            // On success the file is closed here so the destination can be connected next.
            this.DisconnectFromFile();
            return true;
        }

        /// <summary>
        /// Writes each bank read from the file to the same config set of the destination, every
        /// variable in the manager's write order, then flushes. It fails on the first bank or
        /// variable that cannot be written.
        /// </summary>
        private bool Upload_WriteBanks(DeviceType device, string comPort, Bank[] banks)
        {
            string fw = "", hw = "", comment = "";
            // The model file is read again on connecting, so the destination's packet size and
            // checksum are set before the write.
            if (!this.ConnectToDevice(device, comPort, true, ref fw, ref hw, ref comment))
            {
                lblAdvice.Text = comment;
                pbJobProgress.Style = ProgressBarStyle.Blocks;
                pbJobProgress.Value = 0;
                return false;
            }
            // The write order can differ from the read order, so the manager gives the write list
            // again for each bank.
            pbJobProgress.Style = ProgressBarStyle.Blocks;
            for (int i = 0; i < banks.Length; i++)
            {
                lblAdvice.Text = string.Format(T.Get("%UPLOAD.WRITING%", "Writing to destination (Bank {0}/{1}) ..."), i + 1, banks.Length);
                // Bank i is written to the destination's config set i, matching the index it was
                // read from.
                if (plugin.Driver.Set_Current_ConfigSet((byte)i) != 0)
                    return FailWriting();
                // Puts the bank's stored values into the variable manager before each variable is
                // written.
                VarArray.SetToVarManager(banks[i], varManager, false, true);
                List<string> names = varManager.GetSortedVariablesForWrite(null);
                for (int idx = 0; idx < names.Count; idx++)
                {
                    if (!varManager.WriteVariableValue(names[idx]))
                        return FailWriting();
                    // Progress for the current bank, from 0 up to just under 100; with 40 names
                    // the last value is 39 * 100 / 40 = 97.
                    pbJobProgress.Value = (idx * 100) / names.Count;
                    Application.DoEvents();
                }
            }
            // A single flush after all banks; a failure here fails the whole upload even if every
            // write succeeded.
            if (plugin.Driver.Flush_Variables() != 0)
                return FailWriting();
            // Disconnects only on success; failures return with the device connected and Upload
            // disconnects it.
            this.DisconnectFromDevice();
            return true;
        }

        /// <summary>
        /// Shared failure report for the write step: shows the message, resets the bar and returns
        /// false so callers can return its result.
        /// </summary>
        private bool FailWriting()
        {
            lblAdvice.Text = T.Get("%UPLOAD.FAILWRITE%", "Fail Writing Destination");
            pbJobProgress.Style = ProgressBarStyle.Blocks;
            pbJobProgress.Value = 0;
            return false;
        }

        /// <summary>
        /// Asks before a partial upload when the destination has fewer banks than the source; OK
        /// goes on with destNr banks and Cancel stops with a user-abort message.
        /// </summary>
        private bool Upload_CheckEnoughRoomOnDevice(int sourceNr, int destNr)
        {
            if (destNr < sourceNr)
            {
                DialogResult res = MessageBox.Show(T.Get("%UPLOAD.NOTROOMONKEY%", "Device/Key has not enougth space to store source file data. If you continue only first {0} banks will be uploaded to device/key.", destNr),
                    T.Get("%UPLOAD.NOTROOMONKEYTITLE%", "Not enought room on device/key."), MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
                if (res == DialogResult.Cancel)
                {
                    lblAdvice.Text = T.Get("%UPLOAD.USERABORT%", "User abort.");
                    pbJobProgress.Style = ProgressBarStyle.Blocks;
                    pbJobProgress.Value = 0;
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// A key accepts any source, so it is not checked. A serial device is connected only to
        /// read its firmware and hardware, then disconnected, and it must match the hardware type
        /// and firmware of the source's model file.
        /// </summary>
        private bool isDestinationCompatible(DeviceType device, string comPort)
        {
            if (device == DeviceType.Key)
            {
                return true;
            }

            string fw = "", hw = "", comment = "";
            // device is never Key here, so firmware and hardware are always read.
            if (!this.ConnectToDevice(device, comPort, device != DeviceType.Key, ref fw, ref hw, ref comment))
            {
                lblAdvice.Text = comment;
                pbJobProgress.Style = ProgressBarStyle.Blocks;
                pbJobProgress.Value = 0;
                return false;
            }

            if (!this.DisconnectFromDevice())
            {
                lblAdvice.Text = T.Get("%UPLOAD.FAILDISCONNECT%", "Fail Disconnecting From Key");
                pbJobProgress.Style = ProgressBarStyle.Blocks;
                pbJobProgress.Value = 0;
                return false;
            }

            if (path2cf == null)
            {
                return false;
            }
            File2CF f2cf = new File2CF();
            f2cf.Load(path2cf);
            // The model file keeps the firmware without dots, so "1.2.3" read from the device
            // becomes "123" before comparing.
            fw = fw.Replace(".", "");
            if (f2cf.Device.HWType != hw || f2cf.Device.FWVer != fw)
            {
                lblAdvice.Text = T.Get("%PLUGIN.DEVICEFIRMWAREDIFFERENT%", "The device firmware version or hardware type do not match the currently selected model or file");
                pbJobProgress.Style = ProgressBarStyle.Blocks;
                pbJobProgress.Value = 0;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Connects to the destination to read how many config sets it holds, then disconnects; a
        /// key is connected without reading firmware and hardware. A failed disconnect fails the
        /// step even after the count was read.
        /// </summary>
        private bool Upload_GetDeviceNrBanks(DeviceType device, string comPort, out int nrBanks)
        {

            nrBanks = 0;

            string fw = "", hw = "", comment = "";
            if (this.ConnectToDevice(device, comPort, (device != DeviceType.Key), ref fw, ref hw, ref comment))
            {
                byte num;
                // The count is a byte, so capacity ranges from 0 to 255 banks.
                if (plugin.Driver.Get_Num_ConfigSet(out num) != 0)
                {
                    lblAdvice.Text = T.Get("%UPLOAD.FAILGETNRBANKS%", "Fail Getting Key Capacity");
                    pbJobProgress.Style = ProgressBarStyle.Blocks;
                    pbJobProgress.Value = 0;
                    return false;
                }
                nrBanks = num;
            }
            else
            {
                lblAdvice.Text = comment;
                pbJobProgress.Style = ProgressBarStyle.Blocks;
                pbJobProgress.Value = 0;
                return false;
            }

            if (!this.DisconnectFromDevice())
            {
                lblAdvice.Text = T.Get("%UPLOAD.FAILDISCONNECT%", "Fail Disconnecting From Key");
                pbJobProgress.Style = ProgressBarStyle.Blocks;
                pbJobProgress.Value = 0;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Unhooks this page from the container events and removes its page, keyed by the plugin
        /// context plus ".Upload". Removal with new delegate instances works because delegates
        /// compare equal by target and method.
        /// </summary>
        private void ExitDoc()
        {
            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageChanged -= new GUIEngine.WorkBench.DocumentContainer.EventPageChangedDelegate(DocumentContainer_PageChanged);
            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageCloseRequest -= new GUIEngine.WorkBench.DocumentContainer.EventPageCloseRequestDelegate(DocumentContainer_PageCloseRequest);
            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageLoaded -= new GUIEngine.WorkBench.DocumentContainer.EventPageLoadedDelegate(DocumentContainer_PageLoaded);
            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.Remove(plugin.Context, plugin.Context + ".Upload");
        }

        /// <summary>
        /// Upload destinations as chosen in the destination dialog; ConnectToDevice maps each one
        /// to driver protocol settings.
        /// </summary>
        private enum DeviceType
        {
            Key = 0,
            Serial485 = 1,
            SerialTLan = 2
        }
        #endregion

        #region Designer

        /// <summary>
        /// Releases the components container, which owns the error provider, before the base panel
        /// is disposed.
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
        /// Builds the child controls: typing in the path combo box runs the file check, resizing
        /// re-centres the upload button, and AutoScrollMinSize of 600 by 600 shows scrollbars when
        /// the page is smaller.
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
            this.AutoSize = false;
            this.AutoScroll = true;
            this.AutoScrollMinSize = new System.Drawing.Size(600, 600);
            this.Name = "UploadDocument";
            this.Size = new System.Drawing.Size(738, 482);
            this.Resize += new System.EventHandler(this.UploadDocument_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.err)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        #region IDocumentView Members

        /// <summary>
        /// Passes the container's visibility requests straight to the panel's own Visible property.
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

        #endregion
    }
}
