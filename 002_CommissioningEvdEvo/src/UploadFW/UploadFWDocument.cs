/*
 * Hosts a firmware-upload wizard control as a workbench tab page tied to an EvdEvoPlugin. It uses
 * name-filtered PageChanged, PageCloseRequest and PageLoaded subscriptions, which ExitDoc later
 * removes. A matching PageLoaded starts the wizard with the configured RS485 and tLAN ports, a new
 * VarManager over the plugin's driver and the firmware base path, then hides the plugin's
 * notifications, which Close restores. The wizard's step events keep the port entries in the
 * plugin's property grid editable only at firmware selection, and the start of an upload limits
 * the plugin to its home and upload functions.
 */
using System;
using System.Collections.Generic;
using GUIEngine.WorkBench;
using GUIEngine.WorkBench.DocumentContainer;
using ObjectStore.state;
using System.Windows.Forms;
using CommissioningCommon;
using Help = CommissioningCommon.Help;
using GUIEngine.WorkBench.ControlEventArgs;
using System.Drawing;
using static CommissioningEvdEvo.Config;
using MpxProUploadFW.Steps;

namespace CommissioningEvdEvo.UploadFW
{
    /// <summary>
    /// EvdEvo's Upload FW page: CommissioningMPXPro.UploadFW.UploadFWDocument (tied to its plug-in)
    /// hosting 016's firmware-upload wizard with EvdEvo's RS485 and tLAN ports.
    /// </summary>
    public class UploadFWDocument : Panel, IDocumentView, IManagedDocument, IModule
    {
        /// <summary>
        /// Set by the constructor's cast, which throws unless the host passes an EvdEvoPlugin; the
        /// handlers and ExitDoc use whatever value the field holds when they run.
        /// </summary>
        EvdEvoPlugin plugin;
        MpxProUploadFW.UploadFWControl uploadFWControl;

        public EvdEvoPlugin Plugin
        {
            set { plugin = value; }
            get { return plugin; }
        }

        /// <summary>
        /// Raised at the start of ApplicativeClose and lowered on each path that refuses the close.
        /// </summary>
        bool isOnClose = false;

        public UploadFWDocument(Plugin.IPluginInterface plugin)
        {
            this.plugin = (EvdEvoPlugin)plugin;

            InitializeComponent();

            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageChanged +=
                    new EventPageChangedDelegate(DocumentContainer_PageChanged);
            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageCloseRequest +=
                new EventPageCloseRequestDelegate(DocumentContainer_PageCloseRequest);
            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageLoaded +=
                new EventPageLoadedDelegate(DocumentContainer_PageLoaded);
        }

        public GUIEngine.IGUIEngine SetGUIEngine
        {
            set { throw new Exception("The method or operation is not implemented."); }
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

        public bool Modified
        {
            get { return true; }
            set { }
        }

        public string FileName
        {
            get { return String.Empty; }
            set { }
        }

        public GenericItemReference ItemReference
        {
            get { return null; }
            set { }
        }

        /// <summary>
        /// Yes saves through Save2CW(false) only when a model name is stored and UserChangedFW is
        /// false. Otherwise it shows the select-model error and refuses. No allows closing without
        /// saving, while Cancel or any other result refuses.
        /// </summary>
        public bool ApplicativeClose(bool onClose)
        {
            isOnClose = true;
            DialogResult dr = MessageBox.Show(T.Get("%FILEMANAGEMENT.SAVEBEFOREEXIT%", "Save project before exit?"),
                                              T.Get("%FILEMANAGEMENT.SAVEPROJECT%", "Save project"),
                                              MessageBoxButtons.YesNoCancel,
                                              MessageBoxIcon.Question);

            switch (dr)
            {
                case DialogResult.Yes:
                    if (Config.ConfigStore.ModelName == "" || Config.ConfigStore.UserChangedFW)
                    {
                        MessageBox.Show(T.Get("%PLUGIN.SELECTMODELBEFORESAVE%", "No model has been selected or release firmware was changed. Please select a model before to save project"), T.Get("%PLUGIN.SELECTMODELBEFORESAVETITLE%", "Select model before save"), MessageBoxButtons.OK, MessageBoxIcon.Error);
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
        /// The decision rests entirely with the wizard, so the page stays open while the wizard
        /// reports it cannot close.
        /// </summary>
        public bool CanClose()
        {
            if (uploadFWControl.CanClose())
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// NotificationRestore undoes the NotificationHide from UploadDocument_Load and runs before
        /// the page is unsubscribed and disposed. This path does not call EnablePortChange, unlike
        /// the close-request path.
        /// </summary>
        public void Close()
        {
            plugin.NotificationRestore();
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

        public void EnableHelp(Help help)
        {
            help.EnablePanelHelp(this);
        }

        public void DisableFunctionality(Services services)
        {
        }

        /// <summary>
        /// Reports the wizard's Working flag, so the host sees an upload in progress as work.
        /// </summary>
        public bool IsWorking()
        {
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

        #region - Private -

        /// <summary>
        /// Matches only plugin.Name + ".UploadFW"; an exception from setting the menu is caught and
        /// dropped.
        /// </summary>
        void DocumentContainer_PageChanged(object sender, IEventElementParams otherElements)
        {
            string name;
            name = (string)otherElements["NAME"];
            if (plugin.Name + "." + DocName == name)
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
        /// The request is never cancelled through e; the page is cleaned up and the ports are
        /// unlocked.
        /// </summary>
        void DocumentContainer_PageCloseRequest(object sender, ITabControlCancelEventArgs e, IEventElementParams otherElements)
        {
            string name;
            name = (string)otherElements["NAME"];
            if (plugin.Name + "." + DocName == name)
            {
                UploadDocument_FormClosing(sender, e);
            }
        }

        void DocumentContainer_PageLoaded(IEventElementParams otherElements)
        {
            string name;
            name = (string)otherElements["NAME"];
            if (plugin.Name + "." + DocName == name)
            {
                UploadDocument_Load();
            }
        }

        /// <summary>
        /// The menu is chosen by passing this document to SetMenu.
        /// </summary>
        void UploadDocument_Activated(object sender)
        {
            // Set My Menu in Menu Bar
            plugin.SetMenu(this);
        }

        /// <summary>
        /// EnablePortChange(true) runs after ExitDoc, so the port entries become editable again
        /// even if the wizard had locked them on its way to Scan.
        /// </summary>
        void UploadDocument_FormClosing(object sender, ITabControlCancelEventArgs e)
        {
            ExitDoc();
            EnablePortChange(true);
        }

        /// <summary>
        /// UpdatePortRoutine is assigned before Start, so the wizard has UpdatePort available from
        /// its first step. The VarManager passed in is built here with null arguments and an empty
        /// string around the plugin's driver, so it is not plugin.VarManager. The step and upload
        /// handlers are attached only after Start returns, so an OnBeforeStep raised while Start is
        /// still running reaches neither of them.
        /// </summary>
        void UploadDocument_Load()
        {
            // Init language
            InitLang();
            uploadFWControl.UpdatePortRoutine = new UpdatePortDelegate(UpdatePort);
            uploadFWControl.Start(ConfigStore.CommunicationPortRS485,
                                  ConfigStore.CommunicationPortTLAN,
                                  new VarManager(null, null, null, "", plugin.Driver),
                                  plugin.Driver,
                                  plugin.FWManager.BasePath);
            uploadFWControl.OnBeforeStep += new MpxProUploadFW.UploadFWControl.OnStepDelegate(uploadFWControl_OnBeforeStep);
            uploadFWControl.OnStartUpload += new EventHandler(uploadFWControl_OnStartUpload);
            plugin.NotificationHide();
        }

        /// <summary>
        /// Each port is copied from the configuration only when it differs from the wizard's
        /// current value. For example, if only the RS485 port changed in the grid, PortTLan is left
        /// untouched.
        /// </summary>
        void UpdatePort()
        {
            if (ConfigStore.CommunicationPortRS485 != uploadFWControl.PortRS485)
            {
                uploadFWControl.PortRS485 = ConfigStore.CommunicationPortRS485;
            }
            if (ConfigStore.CommunicationPortTLAN != uploadFWControl.PortTLan)
            {
                uploadFWControl.PortTLan = ConfigStore.CommunicationPortTLAN;
            }
        }

        /// <summary>
        /// Once an upload starts, the plugin is limited to OnlyHomeAndUpload.
        /// </summary>
        void uploadFWControl_OnStartUpload(object sender, EventArgs e)
        {
            plugin.SetFunctionalities(EvdEvoPlugin.Functionalities.OnlyHomeAndUpload);
        }

        /// <summary>
        /// Ports can be edited only while the wizard sits at its first step (SelectFW). Before the scan, which talks to
        /// the devices, the latest configured ports are pushed into the wizard and the grid entries
        /// are locked, so a port cannot change under a running upload.
        /// </summary>
        void uploadFWControl_OnBeforeStep(StepsEnum stepFrom, StepsEnum stepTo)
        {
            // Only the target step matters. Any move into SelectFW, such as from Scan back to it,
            // unlocks both ports. Any target other than SelectFW or Scan leaves the lock as it
            // was.
            switch (stepTo)
            {
                case StepsEnum.SelectFW:
                    EnablePortChange(true);
                    break;
                case StepsEnum.Scan:
                    UpdatePort();
                    EnablePortChange(false);
                    break;
            }
        }

        /// <summary>
        /// The strings "PortRs485" and "PortTLan" must match the plugin's property grid entries;
        /// enable true clears ReadOnly and false sets it.
        /// </summary>
        void EnablePortChange(bool enable)
        {
            plugin.PropertyGrid.SetPropertyReadOnly("PortRs485", !enable);
            plugin.PropertyGrid.SetPropertyReadOnly("PortTLan", !enable);
        }

        void InitLang()
        {
        }

        /// <summary>
        /// The page is removed under plugin.Context + ".UploadFW", while the handlers match
        /// plugin.Name + ".UploadFW"; no wizard cleanup is called before removal.
        /// </summary>
        void ExitDoc()
        {
            // Deattach events
            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageChanged -=
                    new EventPageChangedDelegate(DocumentContainer_PageChanged);
            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageCloseRequest -=
                new EventPageCloseRequestDelegate(DocumentContainer_PageCloseRequest);

            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageLoaded -=
                new EventPageLoadedDelegate(DocumentContainer_PageLoaded);
            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.Remove(plugin.Context, plugin.Context + ".UploadFW");
        }

        #endregion

        /// <summary>
        /// InitializeComponent never assigns components, so here only the base disposal does any
        /// work.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region - Component Designer generated code -

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.uploadFWControl = new MpxProUploadFW.UploadFWControl();
            this.SuspendLayout();
            // 
            // uploadFWControl
            // 
            this.uploadFWControl.Location = new System.Drawing.Point(0, 0);
            this.uploadFWControl.Name = "uploadFWControl";
            this.uploadFWControl.Size = new System.Drawing.Size(75, 23);
            this.uploadFWControl.TabIndex = 0;
            this.uploadFWControl.Dock = DockStyle.Fill;
            this.uploadFWControl.AutoScroll = true;
            this.uploadFWControl.AutoScrollMinSize = new System.Drawing.Size(600, 600);
            this.Controls.Add(this.uploadFWControl);
            // 
            // UploadFWDocument
            // 
            this.Name = "UploadFWDocument";
            this.Size = new System.Drawing.Size(526, 290);
            this.ResumeLayout(false);

        }

        private System.ComponentModel.IContainer components;

        #endregion

    }
}
