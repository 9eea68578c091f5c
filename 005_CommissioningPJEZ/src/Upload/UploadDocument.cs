/*
 * Lets the user pick a parameter file, checks it against the plugin's model database, and copies
 * its configuration onto a key on a COM port, inside a tab page of the host workbench. Picking or
 * typing a path runs CheckSourceFile, which opens the file through the one SyncConnection, reads
 * its firmware and hardware, loads the matching 2CF, 2CD and 2CT files and builds the VarManager
 * that later steps use. The Upload button then runs Upload_ReadSource, which reads the main set
 * and each EZ set from the file into VarManager and the shared Easy object, and
 * Upload_WriteDestination, which writes them to the key. The connection flags, path2cf and the
 * working flag are the state these steps share; CanClose reads working and refuses to close
 * mid-job. Page events from the document container are filtered by page name and unsubscribed in
 * ExitDoc.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO;


using Plugin;
using GUIEngine.WorkBench;
using GUIEngine.WorkBench.DocumentContainer;
using CommissioningCommon;
using File2CFHelper.HighLevel;




namespace CommissioningPJEZ.Upload
{
    public partial class UploadDocument : Panel, IDocumentView, ObjectStore.state.IManagedDocument, CommissioningCommon.IModule
    {
        /// <summary>
        /// Typed plugin taken from the constructor's cast; it supplies the driver, the database
        /// lookup, the packet-size and checksum settings and the workbench used throughout.
        /// </summary>
        private PJEZPlugin plugin;
        /// <summary>
        /// Built by CheckSourceFile from the three model files; Upload_ReadSource and
        /// Upload_WriteDestination both rely on it, so an upload needs a successful check first.
        /// </summary>
        private VarManager varManager;
        /// <summary>
        /// Result of the last CheckSourceFile: null when the file could not be checked, otherwise
        /// the loaded 2CF passed to Upload.
        /// </summary>
        private File2CF file2cf;
        /// <summary>
        /// Set true around the check and the upload; CanClose and IsWorking report it, which
        /// matters because Application.DoEvents lets other events run mid-job.
        /// </summary>
        private bool working; //work still in progress?
        /// <summary>
        /// Set when ApplicativeClose starts and cleared on every path that refuses the close;
        /// IsOnClose exposes it.
        /// </summary>
        private bool isOnClose; //onClose request
        /// <summary>
        /// A single connection over the plugin driver, used for both the source file and the key;
        /// each Connect method closes a previous connection of its own kind first.
        /// </summary>
        private SyncConnection connection;
        /// <summary>
        /// Each Disconnect method leaves its flag true when the disconnect call fails, so the next
        /// connect attempt tries to close it again.
        /// </summary>
        private bool connectedToFile, connectedToDevice;
        private delegate ushort delegateFlush();

        /// <summary>
        /// The 2CF path found for the current file; empty means no usable source. Every
        /// ConnectToFile and ConnectToDevice clears it, and only a fully successful CheckSourceFile
        /// leaves it set, which is what enables Upload.
        /// </summary>
        string path2cf = "";

        public PJEZPlugin Plugin
        {
            get { return plugin; }
            set { plugin = value; }
        }

        #region IDocumentView Members

        /// <summary>
        /// Setting it always throws an exception.
        /// </summary>
        public GUIEngine.IGUIEngine SetGUIEngine
        {
            set { throw new Exception("The method or operation is not implemented."); }
        }

        public object InnerForm
        {
            get { return this; }
        }

        /// <summary>
        /// Constant values for every instance: type 1 and the name "Upload", which also forms the
        /// page name plugin.Name + ".Upload" that the event handlers match.
        /// </summary>
        public int DocType
        {
            get { return 1; }
        }

        public string DocName
        {
            get { return "Upload"; }
        }

        /// <summary>
        /// Always reports true and ignores writes.
        /// </summary>
        public bool Modified
        {
            get
            { return true; }
            set
            {  }
        }

        /// <summary>
        /// No file or stored item backs this view: FileName is always empty, ItemReference always
        /// null, and both setters ignore values.
        /// </summary>
        public string FileName
        {
            get { return string.Empty; }
            set { }
        }

        public ObjectStore.state.GenericItemReference ItemReference
        {
            get { return null; }
            set { }
        }

        /// <summary>
        /// Asks whether to save the project before the page closes. Yes saves only when a model is
        /// selected and the firmware was not changed by the user, otherwise it warns and refuses;
        /// No allows the close without saving; Cancel or any other result refuses. The return value
        /// is whether the close may go on.
        /// </summary>
        public bool ApplicativeClose(bool onClose)
        {
            Util.LogIt(Util.LogLevel.DEBUG, "UploadDocument.ApplicativeClose onClose:{0}", onClose);
            // Marked before the dialog so IsOnClose is true while the user answers; each refusing
            // branch clears it again.
            isOnClose = true;

            DialogResult dr = MessageBox.Show(T.Get("%FILEMANAGEMENT.SAVEBEFOREEXIT%", "Save project before exit?"), T.Get("%FILEMANAGEMENT.SAVEPROJECT%", "Save project"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            switch (dr)
            {
                case DialogResult.Yes:
                    // An empty model name or a user firmware change blocks the save and keeps the
                    // page open.
                    if (Config.ConfigStore.ModelName == "" || Config.ConfigStore.UserChangedFW)
                    {
                        MessageBox.Show(T.Get("%PLUGIN.SELECTMODELBEFORESAVE%", "No model has been selected or release firmware was changed. Please select a model before to save project"), T.Get("%PLUGIN.SELECTMODELBEFORESAVETITLE%", "Select model before save"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        isOnClose = false;
                        return false;
                    }
                    else
                    {
                        // Saves through the plugin, then lets the close proceed.
                        plugin.Save2CW(false);
                        return true;
                    }
                case DialogResult.No:
                    //nothing to do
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
        /// Refuses to close while a check or upload is running.
        /// </summary>
        public bool CanClose()
        {
            if (working) { return false; }
            else { return true; }

        }

        /// <summary>
        /// Unhooks the page events and removes the page before disposing the panel, so the
        /// container's events no longer reach a disposed control.
        /// </summary>
        public void Close()
        {
            ExitDoc();
            Dispose(true);
        }

        public void UpdateWorkspace()
        {
        }

        public void UpdateUserRight()
        {
        }

        public void UpdateView() { 
        }

        /// <summary>
        /// Hands this panel to the help service for panel-level help.
        /// </summary>
        public void EnableHelp(CommissioningCommon.Help help)
        {
            help.EnablePanelHelp(this);
        }

        public void DisableFunctionality(CommissioningCommon.Services services)
        {
            //nothing here
        }

        public bool IsWorking()
        {
            return working;
        }

        public bool[] ColsHidden
        {
            get { return null; }
            set { }
        }

        public void UpdateFromOT()
        {
            //empty
        }

        #endregion

        #region Events & Initialization

        /// <summary>
        /// Requires a PJEZPlugin; any other IPluginInterface fails the cast. Creates the connection
        /// before the controls, then subscribes to page changes, close requests and loads from the
        /// workbench's document container; ExitDoc removes these subscriptions.
        /// </summary>
        public UploadDocument(Plugin.IPluginInterface plugin)
        {
            this.plugin = (PJEZPlugin)plugin;
            this.connection = new SyncConnection(this.plugin.Driver);

            InitializeComponent();


            //register event handlers
            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageChanged += new EventPageChangedDelegate(DocumentContainer_PageChanged);
            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageCloseRequest += new EventPageCloseRequestDelegate(DocumentContainer_PageCloseRequest);
            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageLoaded += new EventPageLoadedDelegate(DocumentContainer_PageLoaded);

        }

        /// <summary>
        /// The container raises these events for every page; each handler compares the NAME entry
        /// with plugin.Name + ".Upload" and acts only for this page.
        /// </summary>
        void DocumentContainer_PageChanged(object sender, IEventElementParams otherElements)
        {
            string pageName = (string)otherElements["NAME"];

            if (plugin.Name + "." + this.DocName == pageName)
            {
                try
                {
                    // Exceptions from setting the menu are caught and dropped, so activation never
                    // throws back into the container.
                    UploadDocument_Activated(sender);
                }
                catch (Exception)
                {
                }
            }

        }

        /// <summary>
        /// A close request for this page runs ExitDoc; the cancel arguments are not used, so the
        /// close is never refused here.
        /// </summary>
        void DocumentContainer_PageCloseRequest(object sender, GUIEngine.WorkBench.ControlEventArgs.ITabControlCancelEventArgs e, IEventElementParams otherElements)
        {
            string pageName = (string)otherElements["NAME"];

            if (plugin.Name + "." + this.DocName == pageName)
            {
                UploadDocument_FormClosing(sender, e);
            }
        }

        void DocumentContainer_PageLoaded(IEventElementParams otherElements)
        {
            string pageName = (string)otherElements["NAME"];

            if (plugin.Name + "." + this.DocName == pageName)
            {
                UploadDocument_Load();
            }
        }

        /// <summary>
        /// Puts this document's menu into the plugin when its page becomes active.
        /// </summary>
        private void UploadDocument_Activated(object sender)
        {
            plugin.SetMenu(this);
        }


        private void UploadDocument_FormClosing(object sender, GUIEngine.WorkBench.ControlEventArgs.ITabControlCancelEventArgs e)
        {
            ExitDoc();
        }

        /// <summary>
        /// Runs once the container reports the page loaded: fills the path list from the recent
        /// files, centres Upload under the progress bar and disables it until a file checks out,
        /// makes the FirmWare property editable and applies translated texts.
        /// </summary>
        private void UploadDocument_Load()
        {
            Util.LogIt(Util.LogLevel.DEBUG, "UploadDocument.UploadDocument_Load");

            this.cbxTxtPath.Items.AddRange(Config.ConfigStore.RecentTXT.GetList());
            // Centre of the progress bar minus half the button width, e.g. X 78, width 582, button
            // 100: 291 - 50 + 78 = 319; the row stays at 160.
            btnUpload.Location = new Point(pbJobProgress.Size.Width / 2 - btnUpload.Size.Width / 2 + pbJobProgress.Location.X, 160);
            btnUpload.Enabled = false;

            plugin.PropertyGrid.SetPropertyReadOnly("FirmWare", false);

            InitLang();
        }

        #endregion

        #region File Selection

        /// <summary>
        /// Lets the user browse for a .hex parameter file, starting in the TXT\TXT_32 folder under
        /// the plugin's local path, which is created if missing.
        /// </summary>
        private void btnTxtPath_Click(object sender, EventArgs e)
        {
            OpenFileDialog fd = new OpenFileDialog();
            fd.CheckFileExists = true;
            fd.CheckPathExists = true;
            fd.DefaultExt = "hex";
            fd.Filter = T.Get("%UPLOAD.PARAMETERLIST%", "Parameter List") + " (*.hex)|*.hex";
            string dir = Path.Combine(plugin.LocalPath, "TXT\\TXT_32");
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            fd.InitialDirectory = dir;
            fd.Multiselect = false;
            fd.RestoreDirectory = true;
            fd.Title = T.Get("%UPLOAD.DEVICEFILESELECT%", "Select Device model");

            if (fd.ShowDialog() == DialogResult.OK)
            {
                string filename = fd.FileName;

                // A changed selection or text raises TextChanged, which runs CheckSourceFile
                // before the lines below; a new path is added to the list after its text is set.
                if (cbxTxtPath.Items.Contains(filename))
                {
                    cbxTxtPath.SelectedIndex = cbxTxtPath.Items.IndexOf(filename);
                }
                else
                {
                    cbxTxtPath.Text = filename;
                    cbxTxtPath.Items.Add(filename);
                }

                // Records the path in the recent list loaded into the box on the next page load.
                Config.ConfigStore.RecentTXT.Add(filename);
                // Repeats the enable rule of cbxTxtPath_TextChanged, using the path2cf and file2cf
                // left by the check.
                this.btnUpload.Enabled = (path2cf != "" && file2cf != null);
            }
        }

        /// <summary>
        /// Runs on every text change, including each keystroke typed into the box, and checks the
        /// file afresh each time. Upload is enabled only when the check returned a 2CF and left
        /// path2cf set; browsing is disabled meanwhile and working blocks closing.
        /// </summary>
        private void cbxTxtPath_TextChanged(object sender, EventArgs e)
        {
            working = true;
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            btnTxtPath.Enabled = false;

            file2cf = CheckSourceFile();
            if (path2cf == "" || file2cf == null)
            {
                btnUpload.Enabled = false;
            }
            else
            {
                btnUpload.Enabled = true;
            }

            btnTxtPath.Enabled = true;
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            working = false;

        }

        /// <summary>
        /// The progress bar is anchored left and right, so its width follows the panel; Upload is
        /// re-centred under it with the same formula as on load.
        /// </summary>
        private void UploadDocument_Resize(object sender, EventArgs e)
        {
            btnUpload.Location = new Point(pbJobProgress.Size.Width / 2 - btnUpload.Size.Width / 2 + pbJobProgress.Location.X, 160);
        }
        


        #endregion

        #region Upload

        /// <summary>
        /// Runs the upload on the UI thread with the wait cursor and both buttons disabled, then
        /// re-enables them whatever the result; Upload reports the outcome in the advice label. The
        /// port key is read from the configuration at click time.
        /// </summary>
        private void btnUpload_Click(object sender, EventArgs e)
        {
            //Preprocessing

            string comPort = Config.ConfigStore.CommunicationPortKey;


            //Real Processing

            working = true;
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            btnTxtPath.Enabled = false;
            btnUpload.Enabled = false;

            // The text is the file last checked, since any change to it reruns the check and
            // replaces file2cf.
            Upload(cbxTxtPath.Text,comPort,this.file2cf);

            //Post processing
            btnUpload.Enabled = true;
            btnTxtPath.Enabled = true;
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            working = false;
        }

        /// <summary>
        /// Replaces the designer's placeholder texts with translations, each with an English
        /// fallback.
        /// </summary>
        private void InitLang()
        {
            lblSelect.Text = T.Get("%UPLOAD.DEVICEFILESELECT%", "Select file to be uploaded.");
            lblInfo.Text = T.Get("%UPLOAD.INVALIDFILE%", "No valid file load");
            lblAdvice.Text = T.Get("%UPLOAD.DEVICEFILESELECT%", "Select file to upload.");
            btnUpload.Text= T.Get("%UPLOAD.UPLOAD%", "Upload");
        }

        #region Connection


        /// <summary>
        /// Opens the connection on a file, first closing any file connection still open, and clears
        /// path2cf. With readFwHw it also reads the firmware version and hardware type into fw and
        /// hw; the code treats a driver result of 0 as success. Returns true with an empty comment,
        /// or false with a translated reason for a missing file, a rejected file or a failed read.
        /// </summary>
        private bool ConnectToFile(string filename, bool readFwHw, ref string fw, ref string hw, ref string comment)
        {
            Util.LogIt(Util.LogLevel.DEBUG, "UploadDocument.ConnectToFile filename:{0} readFwHw:{1} fw:{2} hw:{3}", filename, readFwHw, fw, hw);


            //Disconnect from previous  file
            if (connectedToFile)
            {
                DisconnectFromFile();
            }
            path2cf = "";
            if (File.Exists(filename))
            {
                if (connection.Connect(SyncConnection.Devices.File, "", 0, filename))
                {
                    connectedToFile = true;
                    // If a read below fails, the file stays connected and connectedToFile stays
                    // true; CheckSourceFile disconnects it on that path.
                    if (readFwHw)
                    {
                        fw = "";
                        if (plugin.Driver.Get_Database_Version(ref fw) == 0)
                        {
                            hw = "";
                            if (plugin.Driver.Get_Hardware_Type(ref hw) == 0)
                            {
                                comment = "";
                                return true;
                            }
                            else
                            {
                                comment = T.Get("%UPLOAD.FAILREADHW%", "Fail reading hardware type");
                            }
                        }
                        else
                        {
                            comment = T.Get("%UPLOAD.FAILREADFW%", "Fail Reading Firmware Version");
                        }
                    }
                    else
                    {
                        comment = "";
                        return true;
                    }
                }
                else { comment = T.Get("%UPLOAD.SOURCEINVALID%", "Source file is invalid"); }
            }
            else { comment = T.Get("%UPLOAD.SOURCENOTEXIST%", "Source file does not exist"); }


            Util.LogIt(Util.LogLevel.DEBUG, "UploadDocument.ConnectToFile - Failed Comment:{0}", comment);
            return false;
        }

        /// <summary>
        /// Closes the file connection if one is open; with nothing open it counts as success.
        /// Returns whether the connection is now closed.
        /// </summary>
        private bool DisconnectFromFile()
        {
            Util.LogIt(Util.LogLevel.DEBUG, "UploadDocument.DisconnectFromFile");
            bool dr = false;
            
            if (connectedToFile)
            {
                // File connections are closed with the configured communication address, the same
                // call as for the key.
                dr = connection.Disconnect(Config.ConfigStore.CommunicationAddress, false);
            }
            else
            {
                dr = true;
            }

          
            connectedToFile = !dr;
            
            return dr;
        }

        /// <summary>
        /// Same sequence as ConnectToFile for the key: closes a previous key connection, clears
        /// path2cf, connects with the port and configured address, marks the plugin online and
        /// optionally reads firmware and hardware. Returns false with a reason in comment on
        /// failure.
        /// </summary>
        private bool ConnectToDevice(string comPort, bool readFwHw, ref string fw, ref string hw, ref string comment)
        {
            Util.LogIt(Util.LogLevel.DEBUG, "UploadDocument.ConnectToDevice comPort:{0} readFwHw:{1} fw:{2} hw:{3}", comPort, readFwHw, fw, hw);


            //Disconnect from previous  device
            if (connectedToDevice)
            {
                DisconnectFromDevice();
            }
            path2cf = "";
           
            // The port text must contain the upper-case letters COM, e.g. "COM3" passes while
            // "com3" or an empty key fails; this case shows a stop box and returns false with
            // comment left unchanged.
            if (comPort.IndexOf("COM") == -1)
            {
                MessageBox.Show(T.Get("%HOME.INVALIDCOM%", "Invalid COM port. Please choose a valid COM port."), T.Get("%HOME.INVALIDCOMTITLE%", "Invalid COM port"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return false;
            }
            if (connection.Connect(SyncConnection.Devices.Key, comPort, Config.ConfigStore.CommunicationAddress,""))
            {
                // Marked online as soon as the connection opens, before the optional reads;
                // DisconnectFromDevice marks it offline again.
                plugin.SetOnLine(true);
                connectedToDevice = true;
                if (readFwHw)
                {
                    fw = "";
                    if (plugin.Driver.Get_Database_Version(ref fw) == 0)
                    {
                        hw = "";
                        if (plugin.Driver.Get_Hardware_Type(ref hw) == 0)
                        {
                            comment = "";
                            return true;
                        }
                        else
                        {
                            comment = T.Get("%UPLOAD.FAILREADHW%", "Fail reading hardware type");
                        }
                    }
                    else
                    {
                        comment = T.Get("%UPLOAD.FAILREADFW%", "Fail Reading Firmware Version");
                    }
                }
                else
                {
                    comment = "";
                    return true;
                }
                
            }
            else
            {
                comment = T.Get("%UPLOAD.FAILCONNECT%", "Fail Connecting To Key");
            }
           

            Util.LogIt(Util.LogLevel.DEBUG, "UploadDocument.ConnectToDevice - Failed Comment:{0}", comment);
            return false;
        }

        /// <summary>
        /// Unlike DisconnectFromFile, always marks the plugin offline, even when nothing was
        /// connected or the disconnect failed.
        /// </summary>
        private bool DisconnectFromDevice()
        {
            Util.LogIt(Util.LogLevel.DEBUG, "UploadDocument.DisconnectFromDevice");
            bool dr = false;
          
         
            if (connectedToDevice)
            {
              
                dr = connection.Disconnect(Config.ConfigStore.CommunicationAddress, false);
            }
            else
            {
                dr = true;
            }

            plugin.SetOnLine(false);
            connectedToDevice = !dr;
            return dr;
        }


        #endregion

        /// <summary>
        /// Checks cbxTxtPath.Text as a source: reads its firmware and hardware, asks the database
        /// for a matching 2CF, then loads it with its 2CD and 2CT siblings, builds the VarManager
        /// and sets model packet size and checksum. Returns the loaded 2CF with the file still
        /// connected, or null after disconnecting; the advice and info labels show the result
        /// either way.
        /// </summary>
        private File2CF CheckSourceFile()
        {
            Util.LogIt(Util.LogLevel.DEBUG, "UploadDocument.CheckSourceFile");
            path2cf = "";
            string filename = cbxTxtPath.Text;
            string fw="",hw="",comment="";
            if (ConnectToFile(filename, true, ref fw, ref hw, ref comment))
            {
                //check model
                  lblInfo.Text = T.Get("%UPLOAD.FIRMWAREVERSION%", "Firmware version:") + " " + fw + " (" + hw + ")";

                  path2cf = plugin.DBManager.Get2CF(fw, hw);

                  if (path2cf != "")
                  {
                      File2CF f2cf = new File2CF();
                      f2cf.Load(path2cf);
                      File2CD f2cd = new File2CD();
                      // Sibling paths are the 2CF path lower-cased with the extension swapped,
                      // e.g. "C:\Db\M1.2CF" becomes "c:\db\m1.2cd"; the whole path is lower-cased,
                      // not only the extension.
                      f2cd.Load(path2cf.ToLower().Replace(".2cf", ".2cd"));
                      File2CT f2ct = new File2CT();
                      f2ct.Load(path2cf.ToLower().Replace(".2cf", ".2ct"));
                      varManager = new VarManager(f2cf, f2cd, f2ct, plugin.PluginManager.Language, plugin.Driver);
                      plugin.SetPacketSize(f2cf, Config.Store.DataSourceOption.Model);
                      plugin.SetCheckSum(f2cf, Config.Store.DataSourceOption.Model);

                      // File2CF is returned even when selecting set 0 fails; path2cf is then
                      // cleared, so Upload stays disabled.
                      if (plugin.Driver.Set_Current_ConfigSet((byte)0) == 0)
                      {
                          lblAdvice.Text = T.Get("%UPLOAD.FILEOK%", "Source file ok. Connect key and proceed with uploading.");
                      }
                      else
                      {
                          lblAdvice.Text = T.Get("%UPLOAD.FAILOPENSOURCE%", "Fail Opening File");
                          path2cf = "";
                      }

                      return f2cf;
                  }
                  else
                  {

                      lblAdvice.Text = T.Get("%UPLOAD.UNSUPPORTEDFW%", "Firmware read from source file is not supported. Please update application and retry.");
                  }
            }
            else 
            { 
                lblAdvice.Text = comment;
                lblInfo.Text = "";
            }

            // Reached only on failure, including an unsupported firmware, where the file is still
            // connected from the read.
            DisconnectFromFile();
            return null;
        }

        /// <summary>
        /// Reads the whole source into VarManager and the Easy object, then writes it to the key;
        /// stops at the first failing stage, whose method has already set the advice text.
        /// </summary>
        private bool Upload(string filename, string comPort,File2CF f2cf)
        {
            if (!Upload_ReadSource(filename, f2cf)) { return false; }
            if (!Upload_WriteDestination(comPort, f2cf)) { return false; }

            //Successfully Completed
            lblAdvice.Text = T.Get("%UPLOAD.SUCCESS%", "Uploading process completed successfully.");
            return true;
        }
        /// <summary>
        /// Reopens the file, which also clears path2cf, switches packet size and checksum to the
        /// key option, reads the EZ configuration, then reads set 0 through VarManager and each EZ
        /// setup from set 1 upward through the Easy object. Any failure sets the advice text and
        /// returns false at once.
        /// </summary>
        bool Upload_ReadSource(string filename,File2CF f2cf)
        {
            Util.LogIt(Util.LogLevel.DEBUG, "UploadDocument.Upload_ReadSource");

            string comment="",fw="";
            int x=0;
            // fw is passed for both version and hardware because with readFwHw false neither is
            // read.
            if (ConnectToFile(filename, false, ref fw, ref fw, ref comment))
            {
                plugin.SetPacketSize(f2cf, Config.Store.DataSourceOption.Key);
                plugin.SetCheckSum(f2cf, Config.Store.DataSourceOption.Key);

                Easy easyObj = Config.ConfigStore.EasyObj;
                
                easyObj.EasyConf.ReadConfiguration(plugin.Driver,varManager);
                
                //Main Set
                lblAdvice.Text = T.Get("%UPLOAD.LOADINGMAINSET%", "Loading from key (Main Set) ...");
                if (plugin.Driver.Set_Current_ConfigSet((byte)0) == 0)
                {

                    x = varManager.GetVarCount();
                    int step = 0;
                    // The reads use the model data source while they run; the user's choice is
                    // saved here and restored both on a failed read and after the loop.
                    Config.Store.DataSourceOption dsBack = Config.ConfigStore.DataSource;
                    Config.ConfigStore.DataSource = Config.Store.DataSourceOption.Model;
                    foreach (string v in varManager.GetSortedVariablesForRead(null))
                    {
                        varManager.GetVarData(v);
                        if (!varManager.ReadVariableValue(v, false, false))
                        {
                            Config.ConfigStore.DataSource = dsBack;
                            lblAdvice.Text = T.Get("%UPLOAD.FAILREAD%", "Fail Reading Source File");
                            return false;
                        }
                        else
                        {
                            // Post-increment starts the bar at 0; e.g. with x = 200 and 200
                            // variables, the last one shows 199 * 100 / 200 = 99, so the bar stops
                            // just short of 100.
                            pbJobProgress.Value = step++ * 100 / x;
                            // Lets the bar and label repaint during the loop on the UI thread;
                            // other UI events can run here too, which is why working is set.
                            Application.DoEvents();
                        }
                    }
                    Config.ConfigStore.DataSource = dsBack;

                    //Setup 

                    int setCount = easyObj.GetSetupCount();

                    // EZ setups are config sets 1 to setCount, after set 0, e.g. with 3 setups the
                    // driver selects sets 1, 2 and 3.
                    for (int i = 0; i < setCount; i++)
                    {
                        lblAdvice.Text = string.Format(T.Get("%UPLOAD.LOADING%", "Loading from source file (set {0}/{1}) ..."), i + 1, setCount);

                        if (plugin.Driver.Set_Current_ConfigSet((byte)(i + 1)) == 0)
                        {
                            // Each setup reads every EZ variable by index, in EasyConf order, into
                            // values.
                            x = easyObj.EasyConf.GetVarCount();

                            int[] values = new int[x];
                            step = 0;
                            for (int j = 0; j < values.Length; j++)
                            {
                                string name = easyObj.EasyConf.GetName(j);
                                int val;
                                if (!easyObj.ReadEasyVariable(varManager, plugin.Driver, name, out val))
                                {
                                    lblAdvice.Text = T.Get("%UPLOAD.FAILREAD%", "Fail Reading Source File");
                                    return false;
                                }
                                values[j] = val;

                                pbJobProgress.Value = step++ * 100 / x;
                                Application.DoEvents();
                            }
                            // Stores the read values as setup i + 1, passing the same array for
                            // both value arguments.
                            easyObj.SetSetup(i + 1, values, values);
                        }
                        else
                        {
                            lblAdvice.Text = T.Get("%UPLOAD.FAILREAD%", "Fail Reading Source File");
                            return false;
                        }
                    }
                }
                else
                {
                    lblAdvice.Text = T.Get("%UPLOAD.FAILREAD%", "Fail Reading Source File");
                    return false;
                }


            }
            else
            {
                lblAdvice.Text = comment;
                return false;
            }

            DisconnectFromFile();
            return true; 
        }

        /// <summary>
        /// Writes what Upload_ReadSource read to the key on the port: the main set (set 0) at the
        /// key's addresses, then the EZ list and the EZ sets, then flushes them. On any failure it
        /// sets the advice text and returns false; the key is disconnected in every case.
        /// </summary>
        bool Upload_WriteDestination(string comPort, File2CF f2cf)
        {
            Util.LogIt(Util.LogLevel.DEBUG, "UploadDocument.Upload_WriteDestination comPort:{0}", comPort);

            string comment = "", fw = "";
            if (!ConnectToDevice(comPort, false, ref fw, ref fw, ref comment))
            {
                lblAdvice.Text = comment;
                return false;
            }
            plugin.SetPacketSize(f2cf, Config.Store.DataDestinationOption.Key);
            plugin.SetCheckSum(f2cf, Config.Store.DataDestinationOption.Key);

            lblAdvice.Text = T.Get("%UPLOAD.WRITINGMAINSET%", "Writing to key (Main Set) ...");
            bool ok = plugin.Driver.Set_Current_ConfigSet((byte)0) == 0;
            // As the read switched the source, the write switches the destination to the key and
            // puts the user's back after the main set.
            Config.Store.DataDestinationOption ddBack = Config.ConfigStore.DataDestination;
            Config.ConfigStore.DataDestination = Config.Store.DataDestinationOption.Key;
            List<string> names = varManager.GetSortedVariablesForWrite(null);
            // The ok in the condition stops the loop at the first failed write, and if selecting
            // set 0 failed no variable is written. Progress e.g. 40 names, step 10: 10 * 100 / 40
            // = 25.
            for (int step = 0; ok && step < names.Count; step++)
            {
                ok = varManager.WriteVariableValue(names[step]);
                pbJobProgress.Value = step * 100 / names.Count;
                Application.DoEvents();
            }
            Config.ConfigStore.DataDestination = ddBack;

            Easy easyObj = Config.ConfigStore.EasyObj;
            lblAdvice.Text = T.Get("%UPLOAD.WRITINGSETS%", "Writing to key (EZ sets) ...");
            // Short-circuit: a failure in the main set skips the EZ configuration save, the set
            // writes and the flush, and each later call runs only if the one before succeeded;
            // Flush_Variables must return 0.
            ok = ok && easyObj.EasyConf.SaveConfiguration(plugin.Driver) && easyObj.WriteAll(plugin.Driver, varManager)
                && plugin.Driver.Flush_Variables() == 0;

            // Disconnected before the result is reported, on success and failure alike, which also
            // marks the plugin offline.
            DisconnectFromDevice();
            if (!ok)
            {
                lblAdvice.Text = T.Get("%UPLOAD.FAILWRITE%", "Fail Writing To Key");
            }
            return ok;
        }
        #endregion

        #region Program Exit

        /// <summary>
        /// Unsubscribes the three page handlers; removing a new delegate works because delegates
        /// for the same method and target compare equal. Then removes this page, keyed by
        /// plugin.Context + ".Upload", from the container. Called from Close and from a close
        /// request for this page.
        /// </summary>
        private void ExitDoc()
        {
            //remove handlers
            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageChanged -= new EventPageChangedDelegate(DocumentContainer_PageChanged);
            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageCloseRequest -= new EventPageCloseRequestDelegate(DocumentContainer_PageCloseRequest);
            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageLoaded -= new EventPageLoadedDelegate(DocumentContainer_PageLoaded);

            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.Remove(plugin.Context, plugin.Context + ".Upload");
        }

        

        #region IDocumentView Members


        /// <summary>
        /// Explicit implementation mapping the interface's Visible onto the panel's own Visible
        /// property.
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
        #endregion

    }
}
