/*
 * Shows the firmware upload control as a page in the workbench's document container. The
 * constructor subscribes to the container's page-changed, close-request and loaded events, and
 * each handler acts only when the event's NAME equals the plugin name plus ".UploadFW". On load,
 * the control gets the configured COM port and is started with a new VarManager built on the
 * plugin's driver and the database manager's base path. When an upload starts, the plugin limits
 * its functions to home and upload. CanClose and IsWorking defer to the control, and ExitDoc
 * unsubscribes the handlers and removes the page.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Plugin;
using GUIEngine;
using GUIEngine.WorkBench;
using GUIEngine.WorkBench.DocumentContainer;
using GUIEngine.WorkBench.ControlEventArgs;
using CommissioningCommon;
using ObjectStore.state;
using static CommissioningPJEZ.Config;

using File2CFHelper;
using PJEZUploadFW.Steps;

namespace CommissioningPJEZ.UploadFW
{
    /// <summary>
    /// Summary description for UploadFWDocument.
    /// </summary>
    public class UploadFWDocument : System.Windows.Forms.Panel, IDocumentView, IManagedDocument, IModule
    {
        System.ComponentModel.IContainer components;

        /// <summary>
        /// Fills the whole panel; it runs the upload and decides what CanClose and IsWorking
        /// report.
        /// </summary>
        private PJEZUploadFW.UploadFWControl uploadFWControl;
        
        private PJEZPlugin plugin;

        /// <summary>
        /// Set to true at the start of ApplicativeClose and reset to false on every refusing path,
        /// so IsOnClose stays true only after a save or a No answer.
        /// </summary>
        private bool isOnClose = false;
       
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designers generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.uploadFWControl = new PJEZUploadFW.UploadFWControl();
            this.SuspendLayout();
            // 
            // uploadFWControl
            // 
            this.uploadFWControl.AutoScroll = true;
            this.uploadFWControl.AutoScrollMinSize = new System.Drawing.Size(600, 600);
            this.uploadFWControl.COMPort = "";
            this.uploadFWControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.uploadFWControl.Location = new System.Drawing.Point(0, 0);
            this.uploadFWControl.MinimumSize = new System.Drawing.Size(300, 300);
            this.uploadFWControl.Name = "uploadFWControl";
            this.uploadFWControl.Size = new System.Drawing.Size(526, 300);
            this.uploadFWControl.TabIndex = 0;
            // 
            // UploadFWDocument
            // 
            this.Controls.Add(this.uploadFWControl);
            this.Name = "UploadFWDocument";
            this.Size = new System.Drawing.Size(526, 290);
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// The handlers, ExitDoc and the load all read this field at call time, so a plugin set
        /// here before closing is the one whose container the handlers are removed from.
        /// </summary>
        public PJEZPlugin Plugin
        {
            get
            {
                return plugin;
            }
            set
            {
                plugin = value;
            }
        }

        public UploadFWDocument(IPluginInterface plugin)
        {
            // The host must pass a PJEZPlugin; otherwise the cast throws before any handler is
            // subscribed.
            this.plugin = (PJEZPlugin)plugin;

            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // Each document page receives these events for all pages; ExitDoc undoes the three
            // subscriptions with matching -= calls.
            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageChanged += new EventPageChangedDelegate(DocumentContainer_PageChanged);
            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageCloseRequest += new EventPageCloseRequestDelegate(DocumentContainer_PageCloseRequest);
            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageLoaded += new EventPageLoadedDelegate(DocumentContainer_PageLoaded);
        }

        #region IDocumentView Members

        public IGUIEngine SetGUIEngine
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
            get { return "UploadFW"; }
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
                // FileName always reads as empty and ignores writes; ItemReference likewise reads
                // null.
                return string.Empty;
            }
            set
            {
            }
        }

        public GenericItemReference ItemReference
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        bool IDocumentView.Visible
        {
            get { return this.Visible; }
            set { this.Visible = value; }
        }

        #endregion

        #region Implementazione IManagedDocument
        /// <summary>
        /// Asks whether to save the project before exit; the return value tells the host whether
        /// the close may go on. Yes saves with Save2CW(false) unless no model is chosen or the
        /// firmware was changed by the user, in which case the save is refused with a warning. No
        /// allows the close without saving, and Cancel refuses it.
        /// </summary>
        public bool ApplicativeClose(bool onClose)
        {
            isOnClose = true;

            string title = T.Get("%FILEMANAGEMENT.SAVEPROJECT%", "Save project");
            string msg = T.Get("%FILEMANAGEMENT.SAVEBEFOREEXIT%", "Save project before exit?");

            DialogResult result = MessageBox.Show(msg, title, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

            switch (result)
            {
                case DialogResult.Yes:
                    if ((Config.ConfigStore.ModelName == "") || (Config.ConfigStore.UserChangedFW))
                    {
                        MessageBox.Show(T.Get("%PLUGIN.SELECTMODELBEFORESAVE%", "No model has been selected or release firmware was changed. Please select a model before to save project"),
                                        T.Get("%PLUGIN.SELECTMODELBEFORESAVETITLE%", "Select model before save"),
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Hand);
                        // Clearing the flag means a refused close leaves IsOnClose false.
                        isOnClose = false;
                        return false;
                    }
                    else
                    {
                        plugin.Save2CW(false);
                        return true;
                    }
                case DialogResult.No:
                    return true;
                case DialogResult.Cancel:
                    isOnClose = false;
                    return false;
            }
            // Only a result other than Yes, No or Cancel reaches here, and it is treated as a
            // refusal.
            isOnClose = false;
            return false;
        }

        public bool IsOnClose
        {
            get { return isOnClose; }
        }

        public bool IsOnCancelClose
        {
            get { return false; }
        }

        /// <summary>
        /// Chiamale quando ritorni false su IsOnClose, così da riportarlo a false, e se si fa 
        /// il cancel close, false anche su questa proprietà
        /// </summary>
        public void ResetClosingStatus()
        {

        }

        public bool CanClose()
        {
            // Whether the page may close depends entirely on the upload control.
            if (uploadFWControl.CanClose())
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public void Close()
        {
            // ExitDoc unsubscribes and removes the page before the panel and its control are
            // disposed.
            ExitDoc();
            Dispose(true);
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

        public void DisableFunctionality(Services services)
        {
            switch (services)
            {
                default:
                    break;
            }
        }

        public bool IsWorking()
        {
            // Reports the control's Working flag, so the host can see an upload in progress.
            return uploadFWControl.Working;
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

        #region Event Handlers

        private void DocumentContainer_PageChanged(object sender, IEventElementParams otherElements)
        {
            string name = (string)otherElements["NAME"];

            if (plugin.Name + "." + DocName == name)
            {
                // Exceptions from the menu switch are swallowed so that they do not reach the
                // container's event.
                try
                {
                    UploadDocument_Activated(sender);
                }
                catch (Exception)
                {

                }
            }
        }

        private void DocumentContainer_PageCloseRequest(object sender, ITabControlCancelEventArgs e, IEventElementParams otherElements)
        {
            string name = (string)otherElements["NAME"];

            if (plugin.Name + "." + DocName == name)
            {
                // The cancel argument is not passed on, so this handler never blocks the close
                // request.
                UploadDocument_FormClosing(sender, e);
            }
        }

        private void DocumentContainer_PageLoaded(IEventElementParams otherElements)
        {
            string name = (string)otherElements["NAME"];

            if (plugin.Name + "." + DocName == name)
            {
                // Unlike the summary page, there is no guard here, so every matching PageLoaded
                // event runs the load.
                UploadDocument_Load();
            }
        }


        private void UploadDocument_Activated(object sender)
        {
            // Passes the document itself, so the plugin can choose the menu from this page.
            plugin.SetMenu(this);
        }


        private void UploadDocument_FormClosing(object sender, ITabControlCancelEventArgs e)
        {
            ExitDoc();
        }

  
        private void UploadDocument_Load()
        {
            InitLang();

            // The port key from ConfigStore is assigned before Start is called.
            uploadFWControl.COMPort = Config.ConfigStore.CommunicationPortKey;
            // Each load creates its own VarManager on the plugin's driver instead of using
            // plugin.VarManager; the driver and the database base path are passed as well.
            uploadFWControl.Start(new VarManager(null, null, null, "", plugin.Driver), plugin.Driver, plugin.DBManager.BasePath);

            // These handlers are attached after Start returns, so events raised during Start do
            // not reach them.
            uploadFWControl.OnBeforeStep += new PJEZUploadFW.UploadFWControl.OnStepDelegate(uploadFWControl_OnBeforeStep);
            uploadFWControl.OnStartUpload += new EventHandler(uploadFWControl_OnStartUpload);
        }

        void uploadFWControl_OnBeforeStep(StepsEnum stepFrom, StepsEnum stepTo)
        {
         
        }

        void uploadFWControl_OnStartUpload(object sender, EventArgs e)
        {
            // Once an upload begins, the plugin narrows the available functions to home and
            // upload.
            plugin.SetFunctionalities(PJEZPlugin.Functionalities.OnlyHomeAndUpload);
        }


        #endregion

        #region Private methods

        private void InitLang()
        {
        }

        private void ExitDoc()
        {		
            // A new delegate with the same target and method compares equal, so these calls remove
            // the constructor's subscriptions.
            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageChanged -= new EventPageChangedDelegate(DocumentContainer_PageChanged);
            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageCloseRequest -= new EventPageCloseRequestDelegate(DocumentContainer_PageCloseRequest);
            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageLoaded -= new EventPageLoadedDelegate(DocumentContainer_PageLoaded);

            // Removes the page named with the plugin context plus ".UploadFW" from the container.
            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.Remove(plugin.Context, plugin.Context + ".UploadFW");
        }
        #endregion
    }
}
