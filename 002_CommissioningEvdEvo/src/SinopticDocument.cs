/*
 * Hosts a workbench tab that shows live device variables either as a synoptic panel or as
 * graphics, switched from a control bar docked at the bottom. The constructor subscribes to the
 * document container's page events, and each handler acts only when the page name equals
 * plugin.Name plus ".Sinoptic". The first load starts the var manager and wires the synoptic,
 * graphics and control bar, in that order. Run connects through the plugin driver and marks the
 * selected group's variables, each sample is pushed to the UI thread, and stop clears the marks
 * and disconnects. Closing waits until the var manager reports no watching, then unsubscribes and
 * removes the page.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using CommissioningCommon;
using Help = CommissioningCommon.Help;
using CommissioningCommon.Sinoptic;
using CommissioningCommon.VarControls;
using static CommissioningEvdEvo.Config;
using Plugin;
using GUIEngine;
using GUIEngine.WorkBench;
using DocumentContainer = GUIEngine.WorkBench.DocumentContainer;
using GUIEngine.WorkBench.ControlEventArgs;
using ObjectStore.state;
using WatchStatus = CommissioningCommon.WatchStatus;
using DataSourceOption = CommissioningEvdEvo.Config.Store.DataSourceOption;
using DataDestinationOption = CommissioningEvdEvo.Config.Store.DataDestinationOption;

namespace CommissioningEvdEvo
{
   public partial class SinopticDocument : Panel, DocumentContainer.IDocumentView, IManagedDocument, IModule
   {
      
      /// <summary>
      /// Supplies the var manager, the driver, the local paths and the workbench used throughout.
      /// </summary>
      private EvdEvoPlugin plugin;
      /// <summary>
      /// Lets CommissioningDocument_Load run its setup once, however many PageLoaded events arrive.
      /// </summary>
      private bool alreadyLoaded = false;
      /// <summary>
      /// Set only by a successful Connect and cleared by Disconnect; while set, double-click edit
      /// toggling is ignored.
      /// </summary>
      private bool connected = false;
      private delegate void UpdateValuesDelegate ();
      /// <summary>
      /// Created on the first run and bound to sinoptic.UpdateValues; each sample passes it to the
      /// main-thread invoker.
      /// </summary>
      private UpdateValuesDelegate UpdateValues;
      /// <summary>
      /// Set when ApplicativeClose starts and reset whenever the user cancels or the save is
      /// refused; read through IsOnClose.
      /// </summary>
      private bool isOnClose = false;

      #region constructor & destructor functions

      /// <summary>
      /// In design mode this returns before InitializeComponent, so no child controls are created.
      /// The three subscriptions are removed again in ExitDoc.
      /// </summary>
      public SinopticDocument(IPluginInterface plugin)
      {
         Util.LogIt(Util.LogLevel.Traffic, "CommissioningDocument Created");

         if (DesignMode) return;
         this.plugin = (EvdEvoPlugin)plugin;
         InitializeComponent();
         plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageChanged += new DocumentContainer.EventPageChangedDelegate(DocumentContainer_PageChanged);
         plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageCloseRequest += new DocumentContainer.EventPageCloseRequestDelegate(DocumentContainer_PageCloseRequest);
         plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageLoaded += new DocumentContainer.EventPageLoadedDelegate(DocumentContainer_PageLoaded);
      }

      private void DocumentContainer_PageChanged(object sender, IEventElementParams otherElements)
      {
         string selPage = (string)otherElements["NAME"];
         if (plugin.Name + "." + this.DocName == selPage)
         {
            // Exceptions from activation are swallowed, so a failure there does not stop the page
            // switch.
            try
            {
               SnopticDocument_Activated(sender);
            }
            catch { }
         }
      }

      private void DocumentContainer_PageCloseRequest(object sender, ITabControlCancelEventArgs e, IEventElementParams otherElements)
      {
         string selPage = (string)otherElements["NAME"];
         if (plugin.Name + "." + this.DocName == selPage)
         {
            // The handler can veto the close by setting e.Cancel.
            SinopticDocument_FormClosing(sender, e);
         }
      }

      private void DocumentContainer_PageLoaded(IEventElementParams otherElements)
      {
         string selPage = (string)otherElements["NAME"];
         if (plugin.Name + "." + this.DocName == selPage)
         {
            CommissioningDocument_Load();
         }
        
      }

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
         get
         {
            return this;
         }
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
         get
         {
            return "Sinoptic";
         }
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

      /// <summary>
      /// Asks whether to save. Yes saves through Save2CW only when a model name is set and the
      /// firmware was not changed by the user; otherwise it shows an error and returns false. No
      /// closes without saving, and Cancel or any other answer returns false. On true, watching is
      /// force-stopped first.
      /// </summary>
      public bool ApplicativeClose(bool onClose)
      {

         isOnClose = true;
         DialogResult res = MessageBox.Show(T.Get("%FILEMANAGEMENT.SAVEBEFOREEXIT%", "Save project before exit?"), T.Get("%FILEMANAGEMENT.SAVEPROJECT%", "Save project"),
             MessageBoxButtons.YesNoCancel,
             MessageBoxIcon.Question);
         bool res2 = false;
         switch (res)
         {
            case DialogResult.Yes:
               if (ConfigStore.ModelName == "" || ConfigStore.UserChangedFW)
               {
                  MessageBox.Show(T.Get("%PLUGIN.SELECTMODELBEFORESAVE%", 
                     "No model has been selected or release firmware was changed. Please select a model before to save project"), T.Get("%PLUGIN.SELECTMODELBEFORESAVETITLE%", "Select model before save"),
                     MessageBoxButtons.OK, MessageBoxIcon.Error);
                  isOnClose = false;
                  res2 = false;
               }
               else
               {
                  plugin.Save2CW(false);
                  res2 = true;
               }
               break;
            case DialogResult.No:
               res2 = true;
               break;
            case DialogResult.Cancel:
               isOnClose = false;
               res2 = false;
               break;
            default:
               isOnClose = false;
               res2 = false;
               break;
         }
         if (res2)
         {
            sinControl.ForceStop();
            // Polls every 200 ms on the calling thread until the var manager reports no watching,
            // so the close goes ahead only after sampling has ended.
            while (plugin.VarManager.WatchGetStatus() != WatchStatus.wsNoWatching)
            {
               System.Threading.Thread.Sleep(200);
            }
         }
         return res2;
      }

      public bool IsOnClose
      {
         get
         {
            return isOnClose;
         }
      }

      public bool IsOnCancelClose
      {
         get
         {
            return false;
         }
      }

      public void ResetClosingStatus()
      {
       
      }


      /// <summary>
      /// Closing is allowed only while no watch is active. This goes through the synoptic's var
      /// manager, which InitSinoptic sets to plugin.VarManager.
      /// </summary>
      public bool CanClose()
      {
         return sinoptic.VarManager.WatchGetStatus() == WatchStatus.wsNoWatching;
      }

      /// <summary>
      /// Restores the notifications hidden at load, unsubscribes and removes the page, then
      /// disposes the panel.
      /// </summary>
      public void Close()
      {
         plugin.NotificationRestore();
         ExitDoc();
         this.Dispose(true);
      }

      #endregion

      #endregion

      #region IModule Members

      public void UpdateWorkspace()
      {
         
      }

      public void UpdateUserRight()
      {
      }

      public void EnableHelp(Help help)
      {
         Util.LogIt(Util.LogLevel.Info, "SinopticDocument.EnableHelp");
         help.EnablePanelHelp(this);
      }

      public void UpdateView() //called when we want to update the current view
      {
      }

      public void DisableFunctionality(Services services) { }

      public bool IsWorking()
      {
         return false;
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
      #region private methods

      #region events

      /// <summary>
      /// The order matters: the var manager must start before the views use it, and InitSinoptic
      /// fills ConfigStore.SinContainer, which InitSinopticControlBar reads for its group list.
      /// </summary>
      private void CommissioningDocument_Load() 
      {
         if (alreadyLoaded) return;
         
         Util.LogIt(Util.LogLevel.Warning, "SinopticDocument_Load");

         if (DesignMode) return;

         // When the var manager fails to start, Close is called and loading stops there.
         if (!plugin.InitVarManager(false, false))
         {
            Close();
            return;
         }

         // Paired with NotificationRestore in Close.
         plugin.NotificationHide();
         this.InitSinoptic();
         this.InitGraphics();
         this.InitSinopticControlBar();
         // Set only after every init step has finished. A failed var manager start calls Close and
         // leaves it false.
         alreadyLoaded = true;

      }

       /// <summary>
       /// Clears Watched and Logged on every variable, but not Graphed. It then disables the
       /// synoptic and drops the device connection.
       /// </summary>
       private void sinControl_OnStop(ref bool cancel)
      {
         foreach (VariableData var in plugin.VarManager.GetVariables().Values)
         {
            var.Watched = false;
            var.Logged = false;
         }
         sinoptic.Enable(false);
         Disconnect();
      }

      /// <summary>
      /// If the connection fails, the run is cancelled and the stop handler is called so the
      /// variable flags and the synoptic are reset.
      /// </summary>
      private void sinControl_OnBeforeRun(ref bool cancel)
      {
         if (Connect()) 
         {
            // Marks the variables before the graphics rebuild their user controls, which happens
            // next.
            InitVarToWatch();
            graphics.InitUserControls();
         }
         else
         {
            cancel = true;
            sinControl_OnStop(ref cancel);
         }

      }
      /// <summary>
      /// Leaves edit mode and turns off virtualization before enabling the synoptic and refreshing
      /// its control views.
      /// </summary>
      private void sinControl_OnRun(ref bool cancel)
      {
         sinoptic.EditMode = false;
         sinoptic.Virtualization = false;
         sinoptic.Enable(true);
         if (UpdateValues == null)
         {
            UpdateValues = new UpdateValuesDelegate(sinoptic.UpdateValues);
         }

         sinoptic.UpdateControlViews();
      }

      void sinControl_OnNewSampleArrived(int timeSample)
      {
         // A sample time of -1 is the final callback after a stop. A message is shown only when
         // the var manager reports wsAbortedError.
         if (timeSample == -1) //last because of stop called 
         {
            if (plugin.VarManager.WatchGetStatus() == WatchStatus.wsAbortedError)
            {
               sinControl.ForceStop();
               MessageBox.Show(T.Get("%SYNOPTIC.BANDWIDTHLIMIT%", "Device has been disconnected or bandwidth limit reached. To avoid to reach bandwidth limit please increase sample time or use a sinoptic with less monitored variables"), T.Get("%SYNOPTIC.BANDWIDTHLIMITTITLE%", "Detected disconnection or bandwidth saturation"), MessageBoxButtons.OK, MessageBoxIcon.Error);
               return;
            }
         }
         else
         {
            // Synoptic values are refreshed on the main UI thread; the graphics receive the sample
            // time directly from this callback.
            ObjectStore.ui.Invoker.Instance.MainInvoke(UpdateValues);
            graphics.NewSampleArrived(timeSample);
         }
      }

      /// <summary>
      /// Switching groups changes which variables are watched. The sample time option is recomputed
      /// from the new group's minimum, the watch marks are rebuilt and the graphics controls are
      /// reinitialised.
      /// </summary>
      void sinControl_OnGroupSelected(object sender, EventArgs e)
      {
         sinoptic.SetGroup(sinControl.SinopticSelectedGroup);
         SetSampleTime(sinoptic.GetMinSampleTime());
         InitVarToWatch();
         graphics.InitUserControls();
      }

      /// <summary>
      /// The graphics view and the synoptic panel are never visible at the same time.
      /// </summary>
      private void sinControl_OnGraphicsSelected()
      {
         graphics.Visible = true;
         panSinoptic.Visible = false;
      }

      private void sinControl_OnSinopticSelected()
      {
         graphics.Visible = false;
         panSinoptic.Visible = true;
      }

        /// <summary>
        /// Each activation sets the plugin menu and copies the data source into the data
        /// destination. Only the TLAN and Rs485 sources change it. The logger is then reinitialised
        /// with the configured log file name.
        /// </summary>
        private void SnopticDocument_Activated(object sender)
        {
         plugin.SetMenu(EvdEvoPlugin.Win.Sinoptic);
         switch (ConfigStore.DataSource)
         {
            case DataSourceOption.TLAN:
               ConfigStore.DataDestination = DataDestinationOption.TLAN;
               break;
            case DataSourceOption.Rs485:
               ConfigStore.DataDestination = DataDestinationOption.Rs485;
               break;
         }
         ((VarManager)plugin.VarManager).InitLogger(ConfigStore.LogFilename);
      }

      /// <summary>
      /// While a watch is active the tab close is cancelled. Otherwise the page is torn down
      /// through ExitDoc.
      /// </summary>
      private void SinopticDocument_FormClosing(object sender, ITabControlCancelEventArgs e)
      {
         if (CanClose())
         {
            ExitDoc();
         }
         else
         {
            e.Cancel = true;
         }
      }

      /// <summary>
      /// Unsubscribes the container events added in the constructor and the sample handler of the
      /// control bar; the other control bar handlers stay attached. Then removes this page from the
      /// container.
      /// </summary>
      private void ExitDoc()
      {
         Util.LogIt(Util.LogLevel.Warning, "SinopticDocument.SinopticDocument_FormClosing");
         plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageChanged -= new DocumentContainer.EventPageChangedDelegate(DocumentContainer_PageChanged);
         plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageCloseRequest -= new DocumentContainer.EventPageCloseRequestDelegate(DocumentContainer_PageCloseRequest);
         plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageLoaded -= new DocumentContainer.EventPageLoadedDelegate(DocumentContainer_PageLoaded);
         sinControl.OnNewSampleArrived -= new VarSinopticControl.OnNewSampleArrivedDelegate(sinControl_OnNewSampleArrived);
         plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.Remove(plugin.Context, plugin.Context + ".Sinoptic");
      }

        #region SINOPTIC

        private void sinoptic_OnGroupChanged(List<string> groups)
        {
            // Keeps the control bar's group choices in step with the groups currently in the
            // synoptic.
            this.sinControl.SinopticOptions = groups.ToArray();
        }

      #endregion

      #endregion

      #region private functions

      /// <summary>
      /// Only the first document reads synoptic.syn, trying the language subfolder of the plugin
      /// path and then the plugin path itself. The container and selected group are then stored in
      /// ConfigStore, so later documents reuse them instead of reading the file again. If neither
      /// file exists, nothing is read and the synoptic's current container is stored as is.
      /// </summary>
      private void InitSinoptic()
      {
         this.panSinoptic.Dock = DockStyle.Fill;
         this.sinoptic.Location = new Point(3, 3);
         this.sinoptic.MouseDoubleClick += new MouseEventHandler(sinoptic_MouseDoubleClick);
         this.sinoptic.OnGroupChanged += new Sinoptic.OnGroupChangedDelegate(sinoptic_OnGroupChanged);
         sinoptic.VarManager = plugin.VarManager;
         sinoptic.Dock = System.Windows.Forms.DockStyle.None;
         if (ConfigStore.SinContainer == null)
         {
            string file = "";
            file = Path.Combine(plugin.LocalPath, plugin.PluginManager.Language);
            file = Path.Combine(file, "synoptic.syn");
            string fileEn = Path.Combine(plugin.LocalPath, "synoptic.syn");
           
            if (File.Exists(file))
            {
               sinoptic.ReadDataFile(file);
            }
            else if (File.Exists(fileEn))
            {
               sinoptic.ReadDataFile(fileEn);
            }
            ConfigStore.SinContainer = sinoptic.SinContainer;
            ConfigStore.CurrentSinopticName = sinoptic.SelectedGroupName;
         }
         else
         {
            sinoptic.SetSinContainer(ConfigStore.SinContainer);
            ConfigStore.CurrentSinopticName = sinoptic.SetGroup(ConfigStore.CurrentSinopticName, true); //returns the right one if this one does not exists
         }
         // The synoptic starts disabled; sinControl_OnRun enables it.
         SetSampleTime(sinoptic.GetMinSampleTime());
         sinoptic.Enable(false);
      }

      /// <summary>
      /// Picks the index of the smallest allowed sample time, in seconds, that is at least secs.
      /// Zero or negative input gives index 0, and anything above 60 gives the last index. Example:
      /// secs = 12 stops the loop at 15, so the index is 4; secs = 90 never breaks, so the index
      /// stays 6.
      /// </summary>
      private void SetSampleTime(int secs)
      {
         int pos = 0;
         int[] values = new int[7] { 1, 2, 5, 10, 15, 30, 60 };

         if (secs < values[0]) 
         {
            pos = 0;
         }
         else
         {
            pos = values.Length - 1;
            for (int i = 0; i < values.Length; i++)
            {
               if (secs <= values[i])
               {
                  pos = i;
                  break;
               }
            }
         }
         sinControl.SampleSelectedOption = pos;
      }

      private void InitGraphics()
      {
         this.graphics.Location = new Point(3, 3);
         this.graphics.Dock = DockStyle.Fill;
         this.graphics.Plugin = plugin;
      }

      /// <summary>
      /// Edit mode is reachable only when a file named allow.edit sits in the startup directory.
      /// The file is deleted on the double-click, so each copy of it allows a single attempt; a
      /// failed delete is ignored and the file stays.
      /// </summary>
      private void sinoptic_MouseDoubleClick(object sender, MouseEventArgs e)
      {
         string allow = System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, "allow.edit");
         if (!File.Exists(allow)) return;
         try
         {
            File.Delete(allow);
         }
         catch (Exception) { };
         if (!connected)
         {
            // Only a middle-button double-click toggles edit mode, and only while disconnected.
            // Any double-click in edit mode adds the context menu.
            if (e.Button == MouseButtons.Middle)
            {
               sinoptic.EditMode = !sinoptic.EditMode;
            }
            if (sinoptic.EditMode)
            {
               sinoptic.AddContextMenu();
            }
         }
      }


      private void InitSinopticControlBar()
      {
         sinControl.Plugin = plugin;
         sinControl.VarManager = plugin.VarManager;
         this.sinControl.OnNewSampleArrived += new VarSinopticControl.OnNewSampleArrivedDelegate(sinControl_OnNewSampleArrived);
         this.sinControl.OnRun += new VarSinopticControl.OnCommandDelegate(sinControl_OnRun);
         this.sinControl.OnBeforeRun += new VarSinopticControl.OnCommandDelegate(sinControl_OnBeforeRun);
         this.sinControl.OnStop += new VarSinopticControl.OnCommandDelegate(sinControl_OnStop);
         this.sinControl.OnGroupSelected += new EventHandler(sinControl_OnGroupSelected);
         // Reads the group names from ConfigStore.SinContainer, which InitSinoptic has just
         // filled.
         this.sinControl.SinopticOptions = new List<string>(ConfigStore.SinContainer.Groups.Keys).ToArray();
         this.sinControl.OnGraphicsSelected += new VarSinopticSinopticControl.OnxxxSelectedDelegate(sinControl_OnGraphicsSelected);
         this.sinControl.OnSinopticSelected += new VarSinopticSinopticControl.OnxxxSelectedDelegate(sinControl_OnSinopticSelected);
      }

      /// <summary>
      /// The configured data source selects the protocol code and the port, and any other source
      /// fails at once. Each driver call must return 0 to continue.
      /// </summary>
      private bool Connect()
      {
         if (connected) return true;
         ushort proto = 0;
         string port = "";
         switch (ConfigStore.DataSource)
         {
            case DataSourceOption.TLAN:
               proto = 7;
               port = ConfigStore.CommunicationPortTLAN;
               break;
            case DataSourceOption.Rs485:
               proto = 1;
               port = ConfigStore.CommunicationPortRS485;
               break;
            default:
               return false;
         }
         string fw = "";
         // The connection counts only once the firmware version has been read. If that read fails
         // after the device connected, the device is disconnected. Earlier failures return false
         // without any disconnect.
         if (plugin.Driver.Set_Communication_Protocol(proto) == 0)
            if (plugin.Driver.Connect_Device(port, "", 0, 0, (uint)ConfigStore.CommunicationAddress, 0, 0) == 0)
               if (plugin.Driver.Get_Firmware_Version(ref fw) == 0)
               {
                  plugin.SetOnLine(true);
                  this.connected = true;
                  return true;
               }
               else
               {
                  plugin.Driver.Disconnect_Device((uint)ConfigStore.CommunicationAddress, false);
               }
         return false;
      }

      /// <summary>
      /// Does nothing and still returns true when already disconnected; the result is always true.
      /// </summary>
      private bool Disconnect()
      {
         if (!connected) return true;
         plugin.Driver.Disconnect_Device((uint)ConfigStore.CommunicationAddress, false);
         plugin.SetOnLine(false);
         connected = false;
         return true;
      }

      /// <summary>
      /// First clears all three flags on every variable. It then marks each item variable of the
      /// selected group as watched, logged and graphed, and each alarm variable as watched and
      /// logged but not graphed. Names with no variable data are skipped.
      /// </summary>
      private void InitVarToWatch()
      {
         foreach (VariableData var in plugin.VarManager.GetVariables().Values)
         {
            var.Watched = false;
            var.Logged = false;
            var.Graphed = false;
         }
         foreach (SinItem it in sinoptic.SinContainer.Groups[sinoptic.SelectedGroupName].Items.Values)
         {
            VariableData var = plugin.VarManager.GetVarData(it.ItemVarName);
            if (var != null)
            {
               var.Watched = true;
               var.Logged = true;
               var.Graphed = true;
            }
         }
         foreach (string s in sinoptic.SinContainer.Groups[sinoptic.SelectedGroupName].Alarms.Keys)
         {
            VariableData var = plugin.VarManager.GetVarData(s);
            if (var != null)
            {
               var.Watched = true;
               var.Logged = true;
            }
         }
      }

        #endregion

      #endregion

        /// <summary>
        /// Explicit interface property that forwards to the panel's own Visible.
        /// </summary>
        bool DocumentContainer.IDocumentView.Visible { get { return this.Visible; } set { this.Visible = value; } }
   }
}
