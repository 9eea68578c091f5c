/*
 * Hosts the IR33 plugin's summary variable list as a workbench document tab. The constructor
 * subscribes to the document container's page-changed, close-request and page-loaded events, and
 * each handler acts only when the event's page name matches this document. On the first load the
 * plugin's variable manager is initialised, the list control is wired to it and the table is
 * filled. Activating the page sets the default menu. Closing, whether by a tab close request or by
 * Close(), runs ExitDoc, which finishes the list control, unsubscribes the three handlers and
 * removes a page from the container.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

//Add this to all plugins
using GUIEngine.WorkBench;
using GUIEngine.WorkBench.DocumentContainer;
using GUIEngine.WorkBench.ControlEventArgs;
using ObjectStore.state;
using ObjectStore;

using IReadWriteVariable = CommissioningEvdEvo.IReadWriteVariable;
using CommissioningCommon;

namespace CommissioningIR33.Summary
{
    public class SummaryDocument : System.Windows.Forms.Panel, IDocumentView, IManagedDocument, IModule, IReadWriteVariable
    {
        /// <summary>
        /// Assigned only in the constructor and used by nearly every method; it stays null when the
        /// constructor returns early in design mode.
        /// </summary>
        private IR33Plugin plugin;
        private bool working;
        /// <summary>
        /// Set true as soon as ApplicativeClose starts and reset to false on every path where it
        /// returns false, so IsOnClose is true only while a close is going ahead.
        /// </summary>
        private bool isOnClose = false;
        /// <summary>
        /// Set only after a successful initialisation, so repeated PageLoaded events do not rewire
        /// the list. A failed InitVarManager leaves it false.
        /// </summary>
        private bool alreadyLoaded = false;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Timer tmrDelay;
        private VarListSummaryControl usrVarList;
        
        public SummaryDocument(Plugin.IPluginInterface plugin)
        {
            Util.LogIt(Util.LogLevel.APP, "SummaryDocument Created");
            // In design mode the plugin stays null, InitializeComponent is skipped and no
            // container events are subscribed.
            if (DesignMode)
                return;

            // The cast requires the host to pass an IR33Plugin; any other plugin type throws
            // here.
            this.plugin = ((IR33Plugin)plugin);
            InitializeComponent();

            // These three subscriptions are undone in ExitDoc; -= with a new delegate works
            // because C# delegates compare equal when they share the same method and target.
            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageChanged
                += new EventPageChangedDelegate(DocumentContainer_PageChanged);
            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageCloseRequest
                += new EventPageCloseRequestDelegate(DocumentContainer_PageCloseRequest);
            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageLoaded
                += new EventPageLoadedDelegate(DocumentContainer_PageLoaded);
        }

        private void DocumentContainer_PageChanged(object sender, IEventElementParams otherElements)
        {
            string pageName = (string)otherElements["NAME"];
            // The page key is the plugin name, a dot and DocName: a plugin named "IR33" would
            // match "IR33.Summary".
            if (plugin.Name + "." + this.DocName == pageName)
                try
                {
                    SummaryDocument_Activated(sender);
                }
                catch (Exception)
                {
                }
        }

        private void DocumentContainer_PageCloseRequest(object sender, ITabControlCancelEventArgs e, IEventElementParams otherElements)
        {
            string pageName = (string)otherElements["NAME"];
            // ExitDoc never touches e, so this handler tidies up but does not cancel the tab
            // close.
            if (plugin.Name + "." + this.DocName == pageName)
                SummaryDocument_FormClosing(sender, e);
        }

        private void DocumentContainer_PageLoaded(IEventElementParams otherElements)
        {
            string pageName = (string)otherElements["NAME"];
            if (plugin.Name + "." + this.DocName == pageName)
                SummaryDocument_Load();
        }

        #region IDocumentView Members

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

        public object InnerForm
        {
            get
            {
                // Returns the panel itself, so the host treats this control as the document's
                // form.
                return (object)this;
            }
        }

        public int DocType
        {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        public string DocName
        {
            get { return "Summary"; }
        }

        public bool Modified
        {
            // Always reports true, and the setter ignores its value.
            get { return true; }
            set
            {
            }
        }

        public string FileName
        {
            get { throw new Exception("The method or operation is not implemented."); }
            set { throw new Exception("The method or operation is not implemented."); }
        }

        public ObjectStore.state.GenericItemReference ItemReference
        {
            get { throw new Exception("The method or operation is not implemented."); }
            set { throw new Exception("The method or operation is not implemented."); }
        }

        /// <summary>
        /// Returns true to let the application close and false to stop it. Yes saves through
        /// Save2CW(false) unless no model is chosen or the firmware was changed. No closes without
        /// saving. Cancel stops the close.
        /// </summary>
        public bool ApplicativeClose(bool onClose)
        {
            isOnClose = true;
            DialogResult messageResult;
            messageResult = MessageBox.Show((string)T.Get("%FILEMANAGEMENT.SAVEBEFOREEXIT%", "Save project before exit?"),
                (string)T.Get("%FILEMANAGEMENT.SAVEPROJECT%", "Save project"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

            switch (messageResult)
            {
                case DialogResult.Yes:
                    // An empty model name or a user-changed firmware blocks the save. The user
                    // sees an error and the close is cancelled.
                    if ((Config.ConfigStore.ModelName == "") || Config.ConfigStore.UserChangedFW == true)
                        {
                            MessageBox.Show(T.Get("%PLUGIN.SELECTMODELBEFORESAVE%", "No model has been selected or release firmware was changed. Please select a model before to save project"),
                                T.Get("%PLUGIN.SELECTMODELBEFORESAVETITLE%", "Select model before save") , MessageBoxButtons.OK, MessageBoxIcon.Error);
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
                // Any other dialog result is handled like Cancel.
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

        public bool CanClose()
        {
            return true;
        }

        /// <summary>
        /// ExitDoc runs before disposal so the event handlers and the page are released while the
        /// plugin and list control still exist.
        /// </summary>
        public void Close()
        {
            ExitDoc();
            this.Dispose(true);
        }

        bool IDocumentView.Visible
        {
            get { return this.Visible; }
            set { this.Visible = value; }
        }

        #endregion

        #region IModule Members

        public void UpdateWorkspace()
        {
        }

        public void UpdateUserRight()
        {
            Util.LogIt(Util.LogLevel.DEBUG, "CommissioningDocument.UpdateUserRight");
            // Refreshing the table lets the list reflect the new user rights.
            UpdateView();
        }

        public void EnableHelp(CommissioningCommon.Help help)
        {
            Util.LogIt(Util.LogLevel.DEBUG, "CommissioningDocument.EnableHelp");
            help.EnablePanelHelp((Panel)this);
        }

        public void UpdateView()
        {
            // FillTable depends on the VarManager that InitUserControls assigns, and the first
            // call comes from there after that assignment.
            this.usrVarList.FillTable();
        }

        public void DisableFunctionality(Services services)
        {
        }

        public bool IsWorking()
        {
            return this.working;
        }

        #endregion

        # region IReadWriteVariable Members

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

        public void ReadVars()
        {
        }

        public void WriteVars()
        {
        }

        public void UpdateVars()
        {
        }

        #endregion

        #region Form Events

        /// <summary>
        /// Runs when the container reports this page loaded; the alreadyLoaded flag makes later
        /// calls return at once.
        /// </summary>
        private void SummaryDocument_Load()
        {
            if (alreadyLoaded)
                return;
            Util.LogIt(Util.LogLevel.FULLDEBUG, "CommissioningDocument_Load");

            if (DesignMode)
                return;

            // If the variable manager cannot be initialised, the document closes itself and
            // alreadyLoaded stays false.
            if (!plugin.InitVarManager(false, false))
            {
                Close();
                return;
            }

            InitUserControls();

            alreadyLoaded = true;
            // The 500 ms timer fires once, since its tick handler stops it and only logs.
            tmrDelay.Start();
        }

        private void SummaryDocument_Activated(object sender)
        {
            // Each time this page becomes active, the plugin's menu switches to its default
            // layout.
            plugin.SetMenu(IR33Plugin.Win.Default);
        }

        private void tmrDelay_Tick(object sender, EventArgs e)
        {
            Util.LogIt(Util.LogLevel.FULLDEBUG, "CommissioningDocument.tmrDelay_Tick");
            tmrDelay.Stop();            
        }

        private void usrVarList_OnSelectedVariable(VariableData var)
        {            
        }        

        private void SummaryDocument_FormClosing(object sender, ITabControlCancelEventArgs e)
        {
            ExitDoc();
        }

        private void ExitDoc()
        {
            // The list control is told to finish before the handlers are detached and the page is
            // removed.
            usrVarList.BeforeCloseOperations();
            Util.LogIt(Util.LogLevel.FULLDEBUG, "SummaryDocument.SummaryDocument_FormClosing");

            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageChanged
                -= new EventPageChangedDelegate(DocumentContainer_PageChanged);
            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageCloseRequest
                -= new EventPageCloseRequestDelegate(DocumentContainer_PageCloseRequest);
            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageLoaded
                -= new EventPageLoadedDelegate(DocumentContainer_PageLoaded);

            // The page removed is plugin.Context plus ".Setup" within plugin.Context, not this
            // document's own Summary key.
            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.Remove(plugin.Context, plugin.Context + ".Setup");
        }
        #endregion

        #region Functions

        private void InitUserControls()
        {
            // The list needs both the variable manager and the plugin before UpdateView fills it.
            this.usrVarList.VarManager = plugin.VarManager;
            this.usrVarList.Plugin = (ICommissioningPlugin)plugin;

            // Makes the property grid's FirmWare entry editable once the summary is loaded.
            plugin.PropertyGrid.SetPropertyReadOnly("FirmWare", false);

            Util.LogIt(Util.LogLevel.FULLDEBUG, "CommissioningDocument.InitUserControls");            
            UpdateView();
        }

        private bool SetAccessLevel()
        {
            Util.LogIt(Util.LogLevel.FULLDEBUG, "CommissioningDocument.SetAccessLevel");
            bool status;
            // A negative stored level means no access level has been chosen yet, so the user is
            // asked for a password. Otherwise the stored level is reused.
            if (Config.ConfigStore.UserAccessLevel < 0)
            {
                InputPassword passwordForm = new InputPassword();
                passwordForm.RightsList = plugin.VarManager.GetAccessLevels();
                passwordForm.ShowDialog();

                if (passwordForm.DialogResult == DialogResult.OK)
                {
                    // The level goes into both the variable manager and the config store, so a
                    // later call skips the dialog.
                    plugin.VarManager.AccessLevel = passwordForm.AccessLevel;
                    Config.ConfigStore.UserAccessLevel = passwordForm.AccessLevel;
                    status = true;
                }
                else
                {
                    status = false;
                    // When the password dialog is not confirmed, the document closes and false is
                    // returned.
                    this.Close();
                }
            }
            else
            {
                plugin.VarManager.AccessLevel = Config.ConfigStore.UserAccessLevel;
                status = true;
            }

            return status;
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Disposing components also disposes the timer, because the timer was created inside that
        /// container.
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
        /// Fills the panel with the list control and creates the 500 ms delay timer.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.usrVarList = new VarListSummaryControl();
            this.tmrDelay = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // usrVarList
            // 
            this.usrVarList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.usrVarList.Location = new System.Drawing.Point(0, 0);
            this.usrVarList.Name = "usrVarList";
            this.usrVarList.Size = new System.Drawing.Size(844, 468);
            this.usrVarList.TabIndex = 0;
            // 
            // tmrDelay
            // 
            this.tmrDelay.Interval = 500;
            this.tmrDelay.Tick += new System.EventHandler(this.tmrDelay_Tick);
            // 
            // SummaryDocument
            // 
            this.Controls.Add(this.usrVarList);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "SummaryDocument";
            this.Size = new System.Drawing.Size(844, 468);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
