/*
 * Shows a table summarising the plugin's variables as a page in the workbench's document
 * container. The constructor subscribes to the container's page-changed, close-request and loaded
 * events. The container raises these for every page, so each handler acts only when the event's
 * NAME equals the plugin name, a dot and DocName. The first matching load sets up the plugin's
 * variable manager, hands it to the table control and fills the table. Activation switches the
 * plugin menu, and closing releases the table control, unsubscribes the three handlers and removes
 * a page from the container.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Plugin;
using ObjectStore.state;
using static CommissioningPJEZ.Config;
using CommissioningCommon;
using GUIEngine;
using GUIEngine.WorkBench;
using GUIEngine.WorkBench.DocumentContainer;
using GUIEngine.WorkBench.ControlEventArgs;

namespace CommissioningPJEZ.Summary
{
    public class SummaryDocument : Panel, IDocumentView, IManagedDocument, IModule, IReadWriteVariable
    {
        /// <summary>
        /// Owns the delay timer, so disposing this container in Dispose also disposes the timer.
        /// </summary>
        System.ComponentModel.IContainer components;
        VarListSummaryControl usrVarList;
        /// <summary>
        /// Has a 500 ms interval and is started at the end of the first successful load; its tick
        /// handler only stops it, so it fires once.
        /// </summary>
        private System.Windows.Forms.Timer tmrDelay;

        private PJEZPlugin plugin;

        private bool working = false;
        /// <summary>
        /// Set to true when ApplicativeClose starts and reset to false on every path that returns
        /// false, so it stays true only after a save or a No answer.
        /// </summary>
        private bool isOnClose = false;
        /// <summary>
        /// Guards SummaryDocument_Load, so a repeated PageLoaded event for this page does not set
        /// up the variable manager or refill the table again.
        /// </summary>
        private bool alreadyLoaded = false;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the managed path (disposing true) releases components; with disposing false
            // only the base cleanup runs.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.usrVarList = new CommissioningPJEZ.Summary.VarListSummaryControl();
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

        public SummaryDocument(IPluginInterface plugin)
        {
            Util.LogIt(Util.LogLevel.WARNING, "SummaryDocument Created");

            // Returning here skips InitializeComponent and the event subscriptions, so in this
            // case the panel has no table, no timer and no handlers.
            if (this.DesignMode)
            {
                return;
            }

            // The host must pass a PJEZPlugin; any other IPluginInterface throws
            // InvalidCastException here, before any event is subscribed.
            this.plugin = (PJEZPlugin)plugin;

            InitializeComponent();

            // These subscriptions hold a reference to this document until ExitDoc removes them
            // with the matching -= calls.
            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageChanged += new EventPageChangedDelegate(DocumentContainer_PageChanged);
            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageCloseRequest += new EventPageCloseRequestDelegate(DocumentContainer_PageCloseRequest);
            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageLoaded += new EventPageLoadedDelegate(DocumentContainer_PageLoaded);
        }

        #region Event Handlers

        private void DocumentContainer_PageChanged(object sender, IEventElementParams otherElements)
        {
            // The NAME value is cast to string, so a non-string value throws InvalidCastException
            // inside the event.
            string name = (string)otherElements["NAME"];

            // Example: for a plugin named P, only the page named "P.Summary" passes this test.
            if (plugin.Name + "." + DocName == name)
            {
                // Any exception from switching the menu is swallowed so that it does not reach the
                // container's page-change event.
                try
                {
                    SummaryDocument_Activated(sender);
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
                // The cancel argument is handed on, but the closing path never sets it, so the
                // close request is not blocked here.
                SummaryDocument_FormClosing(sender, e);
            }
        }

        private void DocumentContainer_PageLoaded(IEventElementParams otherElements)
        {
            string name = (string)otherElements["NAME"];

            if (plugin.Name + "." + DocName == name)
            {
                // The load itself returns early once alreadyLoaded is set, so repeated events are
                // harmless.
                SummaryDocument_Load();
            }
        }

        #endregion

        #region IDocumentView Members

        public IGUIEngine SetGUIEngine
        {
            set
            {
                throw new Exception("The method or operation is not implemented.");
            }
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
            // The panel itself is the content the container hosts.
            get { return this; }
        }

        public int DocType
        {
            get
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }

        public string DocName
        {
            // Supplies the second half of the page name that all three event handlers compare
            // against.
            get { return "Summary"; }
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
                throw new Exception("The method or operation is not implemented.");
            }
            set
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }

        public GenericItemReference ItemReference
        {
            get
            {
                throw new Exception("The method or operation is not implemented.");
            }
            set
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }

        bool IDocumentView.Visible
        {
            get { return this.Visible; }
            set { this.Visible = value; }
        }

        #endregion

        /// <summary>
        /// Asks whether to save before exit and returns true when the close may go on. Yes saves
        /// through Save2CW(false) unless no model is selected or the firmware was changed, in which
        /// case a warning is shown and the close is refused. No closes without saving, and Cancel
        /// refuses.
        /// </summary>
        public bool ApplicativeClose(bool onClose)
        {
            Util.LogIt(Util.LogLevel.DEBUG, "SummaryDocument.ApplicativeClose onClose:{0}", onClose);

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
                        // Resetting the flag here keeps IsOnClose false once the close is
                        // abandoned.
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
            // Reached only for a dialog result other than Yes, No or Cancel, which is treated as a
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
            return true;
        }

        public void Close()
        {
            // ExitDoc unsubscribes and removes the page before the panel is disposed;
            // SummaryDocument_Load also calls Close when setup fails.
            ExitDoc();
            Dispose(true);
        }

        public void UpdateWorkspace() { }

        public void UpdateUserRight()
        {
            Util.LogIt(Util.LogLevel.INFO, "CommissioningDocument.UpdateUserRight");
            // Refreshing user rights here only refills the table.
            UpdateView();
        }

        public void EnableHelp(CommissioningCommon.Help help)
        {
            Util.LogIt(Util.LogLevel.INFO, "CommissioningDocument.EnableHelp");
            help.EnablePanelHelp(this);
        }

        public void UpdateView()
        {
            // Relies on InitUserControls having given the table its variable manager and plugin;
            // that happens during the first load.
            usrVarList.FillTable();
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

        public void ReadVars()
        {

        }

        public void WriteVars()
        {

        }
        public void UpdateVars()
        {

        }

        #region Private methods
        /// <summary>
        /// Runs on the first matching PageLoaded event and does nothing on later ones.
        /// </summary>
        private void SummaryDocument_Load()
        {
            if (alreadyLoaded)
            {
                return;
            }

            Util.LogIt(Util.LogLevel.DEBUG, "CommissioningDocument_Load");

            if (this.DesignMode)
            {
                return;
            }

            // If the variable manager cannot be set up, the document closes without the save
            // prompt and the load stops there.
            if (!plugin.InitVarManager(false, false))
            {
                // Chiude il documento senza chiedere di salvare visto che è ancora in costruzione
                Close();
                return;
            }

            // InitUserControls needs the variable manager prepared above, because it passes
            // plugin.VarManager to the table.
            InitUserControls();
            // Set only after setup succeeded, so a load that failed and closed the document is
            // never marked loaded.
            alreadyLoaded = true;
            tmrDelay.Start();
        }  

        private void SummaryDocument_Activated(object sender)
        {
            // Activating this page selects the plugin's Setup menu.
            plugin.SetMenu(PJEZPlugin.Win.Setup);
        }

        private void tmrDelay_Tick(object sender, EventArgs e)
        {
            // Stopping on the first tick makes the timer a one-shot delay of 500 ms after load.
            tmrDelay.Stop();
        }

        private void usrVarList_OnSelectedVariable(VariableData var)
        {
           
        }

        void SummaryDocument_FormClosing(object sender, ITabControlCancelEventArgs e)
        {
            ExitDoc();
        }

        private void ExitDoc()
        {
            Util.LogIt(Util.LogLevel.DEBUG, "SummaryDocument.SummaryDocument_FormClosing");

            // The table control does its own close work first, while the plugin and its variable
            // manager are still attached.
            usrVarList.BeforeCloseOperations();

            // Removing with a new delegate works because delegates compare equal by target and
            // method, so this drops the subscription made in the constructor.
            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageChanged -= new EventPageChangedDelegate(DocumentContainer_PageChanged);
            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageCloseRequest -= new EventPageCloseRequestDelegate(DocumentContainer_PageCloseRequest);
            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageLoaded -= new EventPageLoadedDelegate(DocumentContainer_PageLoaded);

            // Removes the page named with the plugin context plus ".Setup".
            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.Remove(plugin.Context, plugin.Context + ".Setup");
        }
        #endregion



        private void InitUserControls()
        {
            Util.LogIt(Util.LogLevel.DEBUG, "SummaryDocument.InitUserControls");

            // The table needs both the variable manager and the plugin before UpdateView calls
            // FillTable.
            usrVarList.VarManager = plugin.VarManager;
            usrVarList.Plugin = plugin;

            //serve per evitare di fare la richiesta del firmware agli sbloccati, se va male tornerà true
            plugin.PropertyGrid.SetPropertyReadOnly("FirmWare", false);

            Util.LogIt(Util.LogLevel.DEBUG, "CommissioningDocument.InitUserControls");
            UpdateView();
        }

        /// <summary>
        /// When the stored access level is negative, a password dialog lists the variable manager's
        /// levels. OK stores the chosen level in both the variable manager and ConfigStore and
        /// returns true; any other result closes the document and returns false. A stored level of
        /// zero or more is applied directly and returns true.
        /// </summary>
        private bool SetAccessLevel()
        {
            Util.LogIt(Util.LogLevel.DEBUG, "CommissioningDocument.SetAccessLevel");
            bool flag = false;

            if (ConfigStore.UserAccessLevel < 0)
            {
                InputPassword pwd = new InputPassword();
                pwd.RightsList = plugin.VarManager.GetAccessLevels();
                // ShowDialog blocks until the dialog closes, and the result is read from
                // pwd.DialogResult afterwards.
                pwd.ShowDialog();
                if (pwd.DialogResult == DialogResult.OK)
                {
                    plugin.VarManager.AccessLevel = pwd.AccessLevel;
                    ConfigStore.UserAccessLevel = pwd.AccessLevel;
                    flag = true;
                }
                else
                {
                    flag = false;
                    Close();
                }
            }
            else
            {
                plugin.VarManager.AccessLevel = ConfigStore.UserAccessLevel;
                flag = true;
            }
            return flag;
        }
    }
}
