/*
 * Hosts named control items in a docking manager, grouped by context name, and shows or hides each
 * context as a unit. Every item sits in a flat list that is searched by name without regard to
 * case, and also in a per-context group. Its docking Content is tied to it by a UniqueName equal
 * to the item name. InitializeDockingManagement must run first, because most members dereference
 * the docking manager without checking it. Docking events are turned into the container's own
 * events, each carrying an EventElementParams of keyed values. Show, Hide and Serialize set
 * serilizationContext around the layout file load or save, so the custom-config callbacks know
 * whose list column widths to read or write.
 */
#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Resources;
using System.Windows.Forms;
using System.Xml;

using GUIEngine.WorkBench.ControlContainer.ListTable.Models;
using Crownwood.DotNetMagic.Common;
using Crownwood.DotNetMagic.Controls;
using Crownwood.DotNetMagic.Docking;
using GUIEngine.WorkBench.ControlContainer;
using ObjectStore.Core;
using ObjectStore.log;
using ObvaZo;

#endregion

namespace GUIEngine.WorkBench.ControlContainer
{   
    /// <summary>
    /// Items are expected to be ClControlItem instances. Several loops enumerate Controls as
    /// ClControlItem, and several members cast with "as ClControlItem" and then dereference the
    /// result.
    /// </summary>
    public class ClControlContainer: IControlContainer
    {
        #region Events

        /// <summary>
        /// Evento para trapear el cambio de visibilidad de un control del contenedor.
        /// </summary>
        public event EventControlVisibleChangedDelegate ControlVisibleChanged;

        /// <summary>
        /// Evento para trapear cuando un control del contendor es liberado.
        /// </summary>
        public event EventControlDisposed ControlDisposed;

        /// <summary>
        /// Evento para trapear la activacion de un control de floating form.
        /// </summary>
        public event EventFloatingFormActivated FloatingFormActivated;

        /// <summary>
        /// Evento para trapear la activacion de un control de floating form con mouse up.
        /// </summary>
        public event EventFloatingFormActivated FloatingFormActivatedMouseUp;
        
        /// <summary>
        /// Evento para trapear cuando un control floating form se acopla.
        /// </summary>
        public event EventFloatingFormActivated FloatingFormSdockFromDragAction;

        /// <summary>
        /// Evento para trapear la activacion de una ventana en el container.
        /// </summary>
        public event EventControlWindowsActivated ControlWindowsActivated;


        #endregion

        #region Dispose protocol logic

        /// <summary>
        /// Groups items by context name. Callers treat a null Search result as an unknown context.
        /// Add(context) is called on every Add, so a context can exist with no items in it.
        /// </summary>
        private ClContextManager ctrlContextManager;
        private System.ComponentModel.IContainer components;
        
        /// <summary>
        /// Holds every added item in insertion order. The int returned by the Add overloads is an
        /// index into this list, and Search scans it front to back.
        /// </summary>
        private List<IControlItem> controlArray;
        
        /// <summary>
        /// Stays null until InitializeDockingManagement runs. Only some members guard against null;
        /// the Show/Hide/Search-and-show paths index its Contents directly.
        /// </summary>
        private DockingManager dockingManager;

        #endregion

        #region Constructor
        
		/// <summary>
		/// Neither field has an initializer, so both null checks always pass here. The docking
		/// manager is not created in the constructor.
		/// </summary>
		public ClControlContainer()
		{
			if(controlArray == null)
			    controlArray = new List<IControlItem>();
			
            if(ctrlContextManager == null)
                ctrlContextManager = new ClContextManager();
		}

        #endregion

        #region Properties

        /// <summary>
        /// Exposes the raw docking manager as object, and returns null before
        /// InitializeDockingManagement.
        /// </summary>
        public object DockingManagerControl
        {
            get{
                return dockingManager;
            }
        }

        #endregion

        /// <summary>
        /// Finds the first item whose Name equals the content's UniqueName, compared with case. It
        /// stores the new visibility on that item and packs ID, NAME, VISIBLE, SIZE and CONTROL
        /// into the params. If there is no docking manager or no item matches, the event is still
        /// raised, but with empty params.
        /// </summary>
        private void Control_VisibileChanged(Content c, EventArgs cea, bool visible)
        {
            EventElementParams eventParams = new EventElementParams();

            if (dockingManager != null)
            {
                foreach (ClControlItem item in Controls)
                {
                    if (item != null && item.Control != null && item.Name.Equals(c.UniqueName))
                    {
                        item.Visible = visible;
                        eventParams.Add("ID", item.ID);
                        eventParams.Add("NAME", item.Name);
                        eventParams.Add("VISIBLE", item.Visible);
                        eventParams.Add("SIZE", item.Size);
                        eventParams.Add("CONTROL", item.Control);
                        break;
                    }
                }
            }

            int count = eventParams.Count;

            if (this.ControlVisibleChanged != null)
                this.ControlVisibleChanged(c, cea, eventParams);
        }

        /// <summary>
        /// Relays a floating form activation. The hosted control is taken as the last child of the
        /// active control's first child, so with three children the index is 3 - 1 = 2. Any
        /// exception from that walk, such as no active control, is swallowed, and the event is then
        /// raised with empty params.
        /// </summary>
        private void Control_FloatingFormActivated(DockingManager dm, FloatingForm ff)
        {
            EventElementParams eventParams = new EventElementParams();

            try
            {
                int count = ff.ActiveControl.Controls[0].Controls.Count - 1;

                //Solo soporta un control.
                Control control = ff.ActiveControl.Controls[0].Controls[count];
                eventParams.Add("NAME", control.Name);
                eventParams.Add("SIZE", control.Size);
                eventParams.Add("CONTROL", control);
            }
            catch (Exception)
            {
            }

            if (this.FloatingFormActivated!=null)
                this.FloatingFormActivated(ff,eventParams);
        }

        /// <summary>
        /// Same lookup as Control_FloatingFormActivated, raising FloatingFormActivatedMouseUp
        /// instead; a failed walk still raises the event with empty params.
        /// </summary>
        private void Control_FloatingFormActivatedMouseUp(DockingManager dm, FloatingForm ff)
        {
            EventElementParams eventParams = new EventElementParams();

            try
            {
                int count = ff.ActiveControl.Controls[0].Controls.Count - 1;

                //Solo soporta un control.
                Control control = ff.ActiveControl.Controls[0].Controls[count];
                eventParams.Add("NAME", control.Name);
                eventParams.Add("SIZE", control.Size);
                eventParams.Add("CONTROL", control);
            }
            catch (Exception)
            {
            }

            if (this.FloatingFormActivatedMouseUp != null)
                this.FloatingFormActivatedMouseUp(ff, eventParams);

        }

        /// <summary>
        /// Same lookup as the activation handlers, raised when a floating form is docked again by
        /// dragging.
        /// </summary>
        private void Control_FloatingFormSdockFromDragAction(DockingManager dm, FloatingForm ff)
        {
            EventElementParams eventParams = new EventElementParams();

            try
            {
                int count = ff.ActiveControl.Controls[0].Controls.Count - 1;

                //Solo soporta un control.
                Control control = ff.ActiveControl.Controls[0].Controls[count];
                eventParams.Add("NAME", control.Name);
                eventParams.Add("SIZE", control.Size);
                eventParams.Add("CONTROL", control);
            }
            catch (Exception)
            {
            }
            if (FloatingFormSdockFromDragAction != null)
                FloatingFormSdockFromDragAction(ff, eventParams);
        }

        private void ControlDetail_Activate(DockingManager dm, WindowDetail wd, bool activate)
        {
            EventElementParams eventParams = new EventElementParams();
            
            try
            {
                eventParams.Add("NAME", wd.Name);
                eventParams.Add("ACTIVE", activate);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Relays window activation and deactivation. A window without an active control returns
        /// before any event is raised. Otherwise NAME is the window's FullTitle, and NAMEITEM is
        /// added when an item's Text matches that title.
        /// </summary>
        private void Control_Activate(DockingManager dm, Window ff, bool activate)
        {
            EventElementParams eventParams = new EventElementParams();

            string wName = string.Empty;
            
            try
            {
                if(ff.ActiveControl == null)
                    return;
                
                // If reading the title throws, wName stays string.Empty. The item search below
                // still runs with that value.
                wName = ff.FullTitle; 
                eventParams.Add("NAME", wName);
                eventParams.Add("ACTIVE", activate);
            }
            catch (Exception)
            {
            }
            
            if(controlArray != null)
            {
                try
                {
                    // Matching is on the item's Text, not its Name, because the window only
                    // exposes its title. The first item with that text wins.
                    foreach (IControlItem item in controlArray)
                    {
                        if (item.Text == wName)
                        {
                            eventParams.Add("NAMEITEM", item.Name);
                            break;
                        }
                    }
                }
                catch (Exception )
                {
                }
            }

            if (ControlWindowsActivated != null)
                ControlWindowsActivated(ff, eventParams);
        }

        #region IControlContainer Members

        /// <summary>
        /// Builds a new list from the context manager's keys on every call, so editing the result
        /// does not change the registered contexts.
        /// </summary>
        public List<String> Contexts
        {
            get
            {
                List<String> ctx = new List<String>();
                foreach (String key in ctrlContextManager.Keys)
                {
                    ctx.Add(key);
                }
                return ctx;
            }
        }

        /// <summary>
        /// Returns the live internal list, not a copy. Adding or removing through it bypasses
        /// context registration and docking.
        /// </summary>
        public List<IControlItem> Controls
        {
            get {
                return controlArray;
            }
        }

        public int Count
        {
            get { return controlArray.Count; }
        }

        /// <summary>
        /// Lookup goes through Search, so it ignores case and yields null for an unknown name.
        /// </summary>
        public IControlItem this[string itemKey]
        {
            get
            {
                return Search(itemKey);
            }
        }

        /// <summary>
        /// Requires InitializeDockingManagement to have run, because dockingManager is dereferenced
        /// directly.
        /// </summary>
        public void Focus()
        {
            dockingManager.Container.Focus();
        }

        /// <summary>
        /// Maps a context name to a layout file path that overrides the default per-context file.
        /// </summary>
        private readonly Hashtable customLayouts = new Hashtable();

        /// <summary>
        /// For a known context, a null or empty path removes the override and any other path
        /// replaces it. For a new context the path is always added, even when empty; GetLayoutFile
        /// then ignores an empty entry.
        /// </summary>
        public void SetCustomLayoutFile(string context, string pathName)
        {
            if(customLayouts.ContainsKey(context))
            {
                if(string.IsNullOrEmpty(pathName))
                {
                    customLayouts.Remove(context);
                    return;
                }
                customLayouts[context] = pathName;
                return;
            }
            customLayouts.Add(context, pathName);
        }

        private string GetLayoutFile(string context)
        {
            return GetLayoutFile(context, false);
        }
        /// <summary>
        /// Default path is ApplicationUserDataPath/Docking/&lt;context&gt;.sts. A non-empty custom
        /// path replaces it. When onlyCustomExisting is true, it does so only if that file exists.
        /// Example: context MAIN with a custom path to a file not yet written loads from the
        /// default MAIN.sts, while saving, which passes false, writes to the custom path.
        /// </summary>
        private string GetLayoutFile(string context, bool onlyCustomExisting)
        {
            string dockPath = DirectoryManager.Combine(DirectoryContext.ApplicationUserDataPath, "Docking");
            string cfgFileName = Path.Combine(dockPath, context + ".sts");
            
            if (customLayouts.ContainsKey(context) && customLayouts[context] != null && (string)customLayouts[context] != string.Empty)
            {
                if (!onlyCustomExisting || File.Exists((string)customLayouts[context]))
                    cfgFileName = (string)customLayouts[context];
            }
            return cfgFileName;
        }

        /// <summary>
        /// Makes a context current. It loads the context's saved layout when needed, marks its
        /// items visible, re-announces visible contents and refreshes the GLOBAL status strips for
        /// that context.
        /// </summary>
        public void Show(string context, bool refresh, bool forceReload)
        {
            ClContextItems cItems = ctrlContextManager.Search(context);
            // activeContextName is static, so the last context shown by any container instance is
            // the one Hide later passes to the status strips.
            activeContextName = context;

            // The layout is loaded only for an unknown or hidden context, or when forced. This
            // keeps a visible context's live arrangement from being overwritten by the file.
            if (cItems == null || !cItems.Visible || forceReload)
            {
                try
                {
                    string cfgFileName = this.GetLayoutFile(context, true);
                    bool loadConfig = true;

                    if (!File.Exists(cfgFileName))
                        loadConfig = false;
                    if (loadConfig)
                    {
                        // LoadConfigFromFile calls back into dockingManager_LoadCustomConfig,
                        // which reads this field to find the context's items. It must be set
                        // before the load and cleared afterwards.
                        serilizationContext = context;

                        try
                        {
                            dockingManager.LoadConfigFromFile(cfgFileName);
                        }
                        catch (Exception)
                        {
                            // A load failure is only logged at debug level and leaves the current
                            // layout as it was. The logger name is set again on every failure.
                            this.NZLogCONCON.SetLogger("ObvaZo.LoggingNZ");
                            if (this.NZLogCONCON.IsDebugEnabled && !String.IsNullOrEmpty(cfgFileName))
                            {
                                this.NZLogCONCON.Debug("NZLOG: ControlContainer: Oops! Sts file corrupted: " + cfgFileName);
                            }
                        }
                        serilizationContext = string.Empty;
                    }
                }
                catch (Exception)
                {
                    //Por si hay un armado de pantalla distinto porque se agregaro en el codigo un control nuevo o se quito.
                    try
                    {
                        // Reached when building the path or checking the file throws. The same
                        // custom-or-default lookup chooses which file is deleted, so the next Hide
                        // or Serialize writes a fresh one.
                        if (File.Exists(this.GetLayoutFile(context, true)))
                        {
                            File.Delete(this.GetLayoutFile(context, true));
                        }
                    }
                    catch (Exception )
                    {
                    }
                }
            }

            // Every item with a control is flagged visible. ShowContent is called only for a
            // content whose Visible is already true, such as one left visible by the loaded
            // layout, so hidden contents stay hidden even though their item is flagged visible.
            if (cItems != null)
            {
                cItems.Visible = true;

                foreach (IControlItem item in cItems.Values)
                {
                    if ((item as ClControlItem).Control != null)
                    {
                        item.Visible = true;
                        for (int i = 0; i < dockingManager.Contents.Count; i++)
                        {
                            Content content = dockingManager.Contents[i];
                            if (item.Name == content.UniqueName && content.Visible)
                            {
                                dockingManager.ShowContent(content);
                                break;
                            }
                        }
                    }
                }
            }
            {
                {
                    // Raises ControlVisibleChanged once for every visible content in the docking
                    // manager, including contents that belong to other contexts.
                    for (int i = 0; i < dockingManager.Contents.Count; i++)
                    {
                        Content cnt = dockingManager.Contents[i];
                        if (cnt.Visible)
                            Control_VisibileChanged(cnt, EventArgs.Empty, true);
                    }

                    {
                        //Muestro los elementos globales al contexto
                        ClContextItems cItemsGlobal = ctrlContextManager.Search("GLOBAL");
                        // Assumes a GLOBAL context exists; its status strip items are switched to
                        // show the entries of the active context.
                        foreach (IControlItem item in cItemsGlobal.Values)
                        {
                            if (item is ClControlItem_StatusStrip)
                            {
                                IControlItem_StatusStrip ctrlStatus = item as IControlItem_StatusStrip;
                                ctrlStatus.ShowItems(activeContextName, true);
                            }
                        }

                        // Only the titles are resynchronised here (see internalRefreshIDE); the
                        // layout itself is not redone.
                        if (refresh)
                            internalRefreshIDE();
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing for an unknown or already hidden context. Otherwise it saves the layout
        /// while the context is still visible, then hides each item's content and flags the context
        /// hidden.
        /// </summary>
        public void Hide(string context, bool refresh)
        {
            ClContextItems cItems = ctrlContextManager.Search(context);

            if (cItems == null || cItems != null && !cItems.Visible)
                return;
            
            if (cItems != null && cItems.Visible)
            {
                if (cItems.Visible)
                {
                    this.serilizationContext = context;
                    // The save happens before any content is hidden, so the file records the
                    // arrangement the user saw. GetLayoutFile(context) writes to a custom path
                    // even if that file does not exist yet.
                    dockingManager.SaveConfigToFile(GetLayoutFile(context));
                    this.serilizationContext = string.Empty;
                }
                
                foreach (IControlItem item in cItems.Values)
                {
                    if (item != null && (item as ClControlItem).Control != null)
                    {
                        item.Visible = false;

                        for (int i = 0; i < dockingManager.Contents.Count; i++)
                        {
                            Content content = dockingManager.Contents[i];
                            // Content matching uses UniqueName.Equals with case, and only the
                            // first matching content per item is hidden.
                            if (content.UniqueName.Equals(item.Name))
                            {
                                dockingManager.HideContent(content);
                                break;
                            }
                        }
                    }
                }
                
                cItems.Visible = false;
            }

            ClContextItems cItemsGlobal = ctrlContextManager.Search("GLOBAL");
            foreach (IControlItem item in cItemsGlobal.Values)
            {
                if (item is ClControlItem_StatusStrip)
                {
                    IControlItem_StatusStrip ctrlStatus = item as IControlItem_StatusStrip;
                    // Passes activeContextName, the last context shown, rather than the context
                    // being hidden.
                    ctrlStatus.ShowItems(activeContextName, false);
                }
            }
        }
        
        /// <summary>
        /// Writes the current docking layout, including list column settings through
        /// dockingManager_SaveCustomConfig, to the context's layout file. Unknown contexts are
        /// ignored.
        /// </summary>
        public void Serialize(string context)
        {
            ClContextItems ctx = ctrlContextManager.Search(context);

            if (ctx != null)
            {
                Dictionary<string, bool> visibles = new Dictionary<string, bool>();

                foreach (IControlItem item in ctx.Values)
                {
                    if (item != null && (item as ClControlItem).Control != null)
                    {
                        visibles.Add(item.Name, item.Visible);
                    }
                }

                //Se guarda la informacion para el contexto la configuracion de la pantalla
                this.serilizationContext = context;
                dockingManager.SaveConfigToFile(this.GetLayoutFile(context));
                
                this.serilizationContext = string.Empty;
            }
        }
        
        /// <summary>
        /// Linear scan that ignores case (invariant culture) and returns the first match. Null
        /// entries are skipped, and a null name matches nothing, so the result is null.
        /// </summary>
        public IControlItem Search(string name)
        {
            foreach (IControlItem item in controlArray)
            {
                if (item != null && item.Name.Equals(name, StringComparison.InvariantCultureIgnoreCase))
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// The refresh runs only when the item was found; when showAutoHidden is false, an
        /// auto-hidden content is not brought into view.
        /// </summary>
        public void ShowControl(string name, bool showAutoHidden)
        {
            if (this.ShowControlWithoutRefresh(name, showAutoHidden))
            {
                internalRefreshIDE();
            }
        }
        /// <summary>
        /// Same as ShowControl(name, true): auto-hidden contents are also brought into view.
        /// </summary>
        public void ShowControl(string name)
        {
            if (this.ShowControlWithoutRefresh(name, true))
            {
                internalRefreshIDE();
            }
        }

        public void HideControl(string name)
        {
            if (this.HideControlWithoutRefresh(name))
            {
                internalRefreshIDE();
            }
        }

        public bool ShowControlWithoutRefresh(string name)
        {
            return ShowControlWithoutRefresh(name, true);
        }

        /// <summary>
        /// Finds the item by name ignoring case, but the content by UniqueName with case. A request
        /// for "grid" finds an item named "Grid", flags it visible, matches no content and returns
        /// false. True means a content matched, even when it was left alone because it is
        /// auto-hidden and showAutoHidden is false.
        /// </summary>
        public bool ShowControlWithoutRefresh(string name, bool showAutoHidden)
        {
            IControlItem item = Search(name);
            if (item != null)
            {
                item.Visible = true;
                for (int i = 0; i < dockingManager.Contents.Count; i++)
                {
                    Content content = dockingManager.Contents[i];
                    if (content.Control != null && content.UniqueName.Equals(name))
                    {
                        // Equivalent to showAutoHidden || !content.IsAutoHidden. When it fails, no
                        // show call and no visibility event happen.
                        if (showAutoHidden || !showAutoHidden && !content.IsAutoHidden)
                        {
                            dockingManager.ShowContent(content);
                            dockingManager.BringAutoHideIntoView(content);
                            content.BringToFront();
                            Control_VisibileChanged(content, new System.EventArgs(), item.Visible);
                        }
                        return true;
                    }
                }
            }
            return false;
        }
        
        /// <summary>
        /// Compares the content with item.Name, so a lookup that ignores case still finds it.
        /// Unlike ShowControlWithoutRefresh, it leaves item.Visible unchanged and reports the
        /// item's current flag in the event.
        /// </summary>
        public bool ShowControlCopy(string name, string context)
        {
            IControlItem item = Search(name);
            if (item != null )
            {
                for (int i = 0; i < dockingManager.Contents.Count; i++)
                {
                    Content content = dockingManager.Contents[i];
                    
                    if (content.Control != null && content.UniqueName.Equals(item.Name))
                    {
                        dockingManager.ShowContent(content);
                        content.BringToFront();
                        Control_VisibileChanged(content, new System.EventArgs(), item.Visible);
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true whenever the item exists, even if no docking content matches; only an
        /// unknown name returns false. item.Visible is cleared before the search either way.
        /// </summary>
        public bool HideControlWithoutRefresh(string name)
        {
            IControlItem item = Search(name);
            if (item != null)
            {
                item.Visible = false;
                for (int i = 0; i < dockingManager.Contents.Count; i++)
                {
                    Content content = dockingManager.Contents[i];
                    if (content.Control != null && content.UniqueName.Equals(item.Name))
                    {
                        dockingManager.HideContent(content, false, true, false);
                        return true;
                    }
                }
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// Forwards with no dock image.
        /// </summary>
        public int Add(
            string name,
            string context, 
            short type,
            IControlItem itemControl)
        {
            return Add(name, context, type, itemControl, null as IImage);
        }

        /// <summary>
        /// Returns the index of the new item, or the index of an existing item with the same name.
        /// The item is registered under name, context and type, and placed at 1,24 with size
        /// 115x495 before it is docked. An itemControl that is not a ClControlItem throws a
        /// NullReferenceException.
        /// </summary>
        public int Add(
            string name,
            string context,
            short type,
            IControlItem itemControl, 
            IImage dockImage)
        {
            // The context is registered before the duplicate check, so a new context name is
            // created even when the call returns early.
            ClContextItems ctx = ctrlContextManager.Add(context);

            IControlItem item = Search(name);
            // For a duplicate name, the existing index is returned and itemControl is left
            // untouched.
            if (item != null)
                return controlArray.IndexOf(item);
            
            item = itemControl;
            // The supplied item is mutated in place, so the caller's object becomes the stored
            // item.
            item.Name = name; item.Context = context; item.ID = type;
            ClControlItem cItem = item as ClControlItem;
            
            if (item != null)
            {
                if (dockImage != null)
                    item.Image = new ClImage(dockImage);

                controlArray.Add(item);

                if (ctx != null)
                {
                    ctx.AddItem(name, item);

                    // Every item starts at position 1,24 with size 115x495 before docking. Only
                    // items reporting NeedsDocking get a docking Content.
                    cItem.InitForPopulation(new ClPoint(1, 24), new ClSize(115, 495));

                    if (cItem.NeedsDocking)
                    {
                        ControlItemDockingLink(cItem);
                    }
                }
            }

            // The item was appended last, so Count - 1 is its index. If ctx were null, the item
            // would be listed but neither grouped nor docked.
            return controlArray.Count - 1;
        }

        /// <summary>
        /// With isVariableView, a new item is built by the factory from the name, text, context and
        /// type, and takes over the supplied item's Control. Otherwise the supplied item is stored
        /// as-is; this overload does not set its Name, Context or ID, and never sets an image.
        /// </summary>
        public int Add(
            string name, 
            string context,
            short type,
                IControlItem itemControl,
            bool isVariableView)
        {
            ClContextItems ctx = ctrlContextManager.Add(context);

            IControlItem item = Search(name);
            if (item != null)
                return controlArray.IndexOf(item);
            
            ClControlItem cItem = null;

            if (isVariableView)
            {
                item = new ClControlItemFactory().CreateItem(name, itemControl.Text, context, type);
                (item as ClControlItem).Control = (itemControl as ClControlItem).Control;
            }
            else
            {
                item = itemControl;
            }
            
            cItem = item as ClControlItem;
            
            if (item != null)
            {
                controlArray.Add(item);

                if (ctx != null)
                {
                    ctx.AddItem(name, item);

                    cItem.InitForPopulation(new ClPoint(1, 24), new ClSize(115, 495));
                    if (cItem.NeedsDocking)
                    {
                        ControlItemDockingLink(cItem);
                    }
                }
            }

            return controlArray.Count - 1;
        }
        
        /// <summary>
        /// Wraps any Control in a generic item. Anything that is not a Control returns -1, and
        /// nothing is registered.
        /// </summary>
        public int Add(
            string name,
            string context,
            short type,
            object itemControl)
        {
            if (!(itemControl is Control))
                return -1;

            Control control = itemControl as Control;
            
            // A Form loses its taskbar entry, control box and border so it can sit inside a
            // docking pane. This happens before the duplicate check, so it applies even when the
            // name already exists.
            if(itemControl is Form)
            {
                Form f = itemControl as Form;
                f.ShowInTaskbar = false;
                f.ControlBox = false;
                f.FormBorderStyle = FormBorderStyle.None;
            }
            
            // The generic item and the context are created before the duplicate check; on a
            // duplicate, the new item is discarded.
            ClControlItem_Generic item = new ClControlItem_Generic(name, control.Text, context, type);
            ClContextItems ctx = ctrlContextManager.Add(context);
            
            IControlItem prev = Search(name);

            if (prev != null)
                return controlArray.IndexOf(prev);
            
            ClControlItem cItem = item as ClControlItem;

            cItem.Control = control;
            
            if (item != null)
            {
                controlArray.Add(item);

                if (ctx != null)
                {
                    ctx.AddItem(name, item);

                    cItem.InitForPopulation(new ClPoint(1, 24), new ClSize(115, 495));
                    if (cItem.NeedsDocking)
                    {
                        ControlItemDockingLink(cItem);
                    }
                }
            }

            return controlArray.Count - 1;
        }
        /// <summary>
        /// Liga un control al manejo de docking en el contenedor, en este caso
        /// solo vale enviar controles.
        /// </summary>
        public void ControlItemDockingLink(object item, string text)
        {
            if (dockingManager != null && item is Control)
            {
                Control c = item as Control;

                Content content = dockingManager.Contents.Add(c, text);

                dockingManager.AddContentWithState(content, State.DockLeft);

                content.CloseOnHide = false;
                dockingManager.HideContent(content);

                content.CloseOnHide = false;
            }
        }

        /// <summary>
        /// Delegates to the static factory method; nothing is registered.
        /// </summary>
        public IControlItem_Generic CreateGenericItem()
        {
            return ClControlItemFactory.CreateGenericItem();
        }

        public int Add( 
            string name,
            string text,
            string context, 
            short type)
        {
            // Forwards with no dock image.
            return Add(name, text, context, type, null as IImage);
        }

        public int Add(string name,
            string text,
            string context,
            short type,
            IImage dockImage)
        {
            // Here the duplicate check runs before the context is registered, so a duplicate name
            // does not create a new context.
            IControlItem item = Search(name);

            if (item != null)
                return controlArray.IndexOf(item);

            ClContextItems ctx = ctrlContextManager.Add(context);

            item = new ClControlItemFactory().CreateItem(name, text, context, type);
            
            if (item != null)
            {
                controlArray.Add(item);

                if (dockImage != null)
                    item.Image = new ClImage(dockImage);

                if (ctx != null)
                {
                    ctx.AddItem(name, item);

                    // ImageList items get a fixed 100x16 size. Every other item keeps the Size
                    // produced by the factory.
                    ISize mnSize = new ClSize(100,16);

                    if(!(item is ClControlItem_ImageList))
                        mnSize = item.Size;

                    ClControlItem cItem = item as ClControlItem;
                    cItem.InitForPopulation(new ClPoint(1, 24), mnSize);

                    // An item without a control gets an empty Panel, so there is always something
                    // for the docking Content to host.
                    if (cItem.Control == null)
                        cItem.Control = new Panel();

                    if (cItem.NeedsDocking)
                    {
                        ControlItemDockingLink(cItem);
                    }
                }
            }

            return controlArray.Count - 1;
        }

        /// <summary>
        /// Remueve un control del container.
        /// </summary>
        public void RemoveControl(string context, string name)
        {
            ClContextItems cItems = ctrlContextManager.Search(context);

            IControlItem item = Search(name);

            if (item == null || cItems == null)
                return;
            
            cItems.Remove(item.Name);

            controlArray.Remove(item);

            for (int i = 0; i < dockingManager.Contents.Count; i++)
            {
                Content content = dockingManager.Contents[i];
                // Only the first content whose UniqueName matches with case is hidden and removed.
                // Exceptions from the removal are ignored, and the content's control is then
                // detached.
                if (content.Control != null && content.UniqueName == item.Name)
                {
                    dockingManager.HideContent(content);
                    try
                    {
                        dockingManager.Contents.Remove(content);
                    }
                    catch (Exception ) {}
                    content.Control = null;
                    return;
                }
            }
        }

        /// <summary>
        /// Builds the docking manager on mdiContainer, which is cast with "as
        /// ToolStripContentPanel", and wires its events to this container's handlers. Call it once,
        /// before showing or adding docked items; items added earlier are not docked.
        /// </summary>
        public void InitializeDockingManagement(object mdiContainer, object innerControl, int visualStyle)
        {
            this.components = new Container();
            ResourceManager ResourceSystem = new ResourceManager(mdiContainer.GetType());

            if (this.components != null && ResourceSystem != null)
            {
                dockingManager = new DockingManager((mdiContainer as ToolStripContentPanel), (VisualStyle)visualStyle);

                if (dockingManager != null)
                {
                    dockingManager.ContentHidden += new DockingManager.ContentHandler(dockingManager_ContentHidden);
                    dockingManager.ContentShown += new DockingManager.ContentHandler(dockingManager_ContentShown);
                    dockingManager.FloatingFormActivated += new DockingManager.FloatingFormHandler(dockingManager_FloatingFormActivated);
                    dockingManager.ContentHiding += new DockingManager.ContentHidingHandler(dockingManager_ContentHiding);

                    dockingManager.WindowActivated += new DockingManager.WindowHandler(dockingManager_WindowActivated);
                    dockingManager.WindowDeactivated += new DockingManager.WindowHandler(dockingManager_WindowDeactivated);

                    dockingManager.FloatingFormSdockFromDragAction += new DockingManager.FloatingFormHandler(dockingManager_FloatingFormSdockFromDragAction);
                    
                    dockingManager.StubsShowAll = true;

                    // innerControl is set only when it is a Control. It is then cast with "as
                    // TabbedGroups", so another control type assigns null.
                    if (innerControl is Control)
                        dockingManager.InnerControl = innerControl as TabbedGroups;

                    // The requested style goes through ColorHelper.ValidateStyle before it is
                    // applied.
                    dockingManager.Style = ColorHelper.ValidateStyle((VisualStyle)visualStyle);

                    // The context-menu handler cancels every menu (see
                    // dockingManager_ContextMenu).
                    dockingManager.ContextMenu += new DockingManager.ContextMenuHandler(dockingManager_ContextMenu);

                    // These two callbacks add the CUSTOMTABLES section to layout files during
                    // SaveConfigToFile and LoadConfigFromFile.
                    dockingManager.SaveCustomConfig += new DockingManager.SaveCustomConfigHandler(dockingManager_SaveCustomConfig);
                    dockingManager.LoadCustomConfig += new DockingManager.LoadCustomConfigHandler(dockingManager_LoadCustomConfig);
                }
            }
        }

        /// <summary>
        /// Depth-first, pre-order search that returns the first Table found, which may be ctl
        /// itself, or null.
        /// </summary>
        private static Control GetSubListTable(Control ctl)
        {
            if (ctl is ListTable.Models.Table)
                return ctl;

            foreach (Control item in ctl.Controls)
            {
                Control c = GetSubListTable(item);

                if (c != null)
                    return c;
            }
            return null;
        }

        /// <summary>
        /// Same depth-first search, for the first ListView.
        /// </summary>
        private static Control GetSubListView(Control ctl)
        {
            if (ctl is ListView)
                return ctl;

            foreach (Control item in ctl.Controls)
            {
                Control c = GetSubListView(item);

                if (c != null)
                    return c;
            }
            return null;
        }

        /// <summary>
        /// Adds a CUSTOMTABLES element to the layout being saved. It holds one LISTTABLE or
        /// LISTVIEW per item control of serilizationContext and of the VV context, each with COLUMN
        /// children. If serilizationContext names no context, nothing is written, not even the
        /// wrapper element.
        /// </summary>
        private void dockingManager_SaveCustomConfig(XmlTextWriter xmlOut)
        {
            // If there are contexts
            ClContextItems items = ctrlContextManager.Search(serilizationContext);

            //Buscamos el contexto de las variables globales.
            ClContextItems gloItems = ctrlContextManager.Search("VV");

            if (items == null)
                return;

            List<IControlItem> items2Serilziate = new List<IControlItem>();
            
            foreach (IControlItem item in items.Values)
            {
                items2Serilziate.Add(item);
            }

            if (gloItems != null)
            {
                foreach (IControlItem item in gloItems.Values)
                {
                    items2Serilziate.Add(item);
                }
            }

            xmlOut.WriteStartElement("CUSTOMTABLES");

            foreach (IControlItem item in items2Serilziate)
            {
                // A Table takes priority: if an item contains one, any ListView inside it is not
                // written.
                if (item != null && (item as ClControlItem).Control != null)
                {
                    Control table = GetSubListTable((item as ClControlItem).Control);

                    if (table != null)
                    {
                        ListTable.Models.Table lt = table as ListTable.Models.Table;

                        if (lt.ColumnModel != null)
                        {
                            xmlOut.WriteStartElement("LISTTABLE");

                            // A table is keyed by its parent's name. Loading looks it up the same
                            // way, so renaming the parent orphans the saved columns.
                            xmlOut.WriteAttributeString("NAME", lt.Parent.Name);

                            // Example: a table in panel P with two columns writes LISTTABLE
                            // NAME=P, then COLUMN NUMBER=0 and COLUMN NUMBER=1, each with TEXT,
                            // WIDTH and VISIBLE. NUMBER is the zero-based column index.
                            for (int i = 0; i < lt.ColumnModel.Columns.Count; i++)
                            {
                                ListTable.Models.Column lc = lt.ColumnModel.Columns[i];

                                xmlOut.WriteStartElement("COLUMN");

                                xmlOut.WriteAttributeString("NUMBER", i.ToString());
                                xmlOut.WriteAttributeString("TEXT", lc.Text);
                                xmlOut.WriteAttributeString("WIDTH", lc.Width.ToString());
                                xmlOut.WriteAttributeString("VISIBLE", lc.Visible.ToString());
                                
                                xmlOut.WriteEndElement();
                            }

                            xmlOut.WriteEndElement();
                        }
                    }
                    else
                    {
                        Control ctlListView = GetSubListView((item as ClControlItem).Control);

                        if (ctlListView != null)
                        {
                            ListView lt = ctlListView as ListView;

                            string nName = lt.Name; 
                            
                            // An unnamed ListView is keyed by its parent's name, the same rule
                            // dockingManager_LoadCustomConfig applies.
                            if(nName == string.Empty && lt.Parent != null)
                                nName = lt.Parent.Name;
                            
                            // ListViews without columns are skipped, and their COLUMN elements
                            // carry no VISIBLE attribute.
                            if (lt.Columns.Count > 0)
                            {
                                xmlOut.WriteStartElement("LISTVIEW");

                                xmlOut.WriteAttributeString("NAME", nName);

                                for (int i = 0; i < lt.Columns.Count; i++)
                                {
                                    ColumnHeader lc = lt.Columns[i];

                                    xmlOut.WriteStartElement("COLUMN");

                                    xmlOut.WriteAttributeString("NUMBER", i.ToString());
                                    xmlOut.WriteAttributeString("TEXT", lc.Text);
                                    xmlOut.WriteAttributeString("WIDTH", lc.Width.ToString());

                                    xmlOut.WriteEndElement();
                                }

                                xmlOut.WriteEndElement();
                            }
                        }
                    }
                }
            }
            xmlOut.WriteEndElement();
        }

        /// <summary>
        /// Reads the CUSTOMTABLES section written by dockingManager_SaveCustomConfig. It restores
        /// width and visibility for table columns, and width only for ListView columns, on items of
        /// serilizationContext plus the VV context. The reader must be positioned on CUSTOMTABLES,
        /// or nothing is read.
        /// </summary>
        private void dockingManager_LoadCustomConfig(XmlTextReader xmlIn)
        {
            bool processFlag = false;
            // Is this our heading?
            if (xmlIn.Name != "CUSTOMTABLES")
                return;

            // If there are contexts
            ClContextItems items = ctrlContextManager.Search(serilizationContext);

            ClContextItems gloItems = ctrlContextManager.Search("VV");

            if (items == null)
                return;

            List<IControlItem> items2Load = new List<IControlItem>();

            foreach (IControlItem item in items.Values)
            {
                items2Load.Add(item);
            }

            if (gloItems != null)
            {
                foreach (IControlItem item in gloItems.Values)
                {
                    items2Load.Add(item);
                }
            }

            // Moves off CUSTOMTABLES onto its first child. Running out of input ends the method.
            if (!xmlIn.Read())
                return;

            // Each pass either handles one LISTTABLE or LISTVIEW start element or reads one node.
            // The loop has no exit at the CUSTOMTABLES end tag; it continues until Read returns
            // false.
            while (true)
            {
                if (xmlIn.Name == "LISTTABLE" && xmlIn.IsStartElement())
                {
                    string tName = xmlIn.GetAttribute("NAME");

                    foreach (IControlItem item in items2Load)
                    {
                        // ImageList items are skipped, and the first item whose table's parent
                        // name equals NAME receives the columns.
                        if (item != null && (item as ClControlItem).Control != null && !(item is ClControlItem_ImageList))
                        {
                            Control table = GetSubListTable((item as ClControlItem).Control);

                            if (table != null)
                            {
                                if (table.Parent != null && table is ListTable.Models.Table)
                                {
                                    ListTable.Models.Table lt = table as ListTable.Models.Table;
                                    string nToCompare = lt.Parent.Name;

                                    if (nToCompare == tName)
                                    {
                                        processFlag = true;

                                        // A table saved with no columns is an empty element:
                                        // nothing is read here, so the next element is kept.
                                        if (!xmlIn.IsEmptyElement)
                                        while (true)
                                        {
                                            if (!xmlIn.Read())
                                                return;

                                            // Reading the columns ends at the first node that is
                                            // not COLUMN (the end tag), which the outer loop then
                                            // reads past.
                                            if (xmlIn.Name != "COLUMN")
                                                break;

                                            try
                                            {
                                                if (lt.ColumnModel != null)
                                                {
                                                    // Example: COLUMN NUMBER=2 WIDTH=80 VISIBLE=False
                                                    // hides column 2 and sets it to 80 pixels, but only
                                                    // if the table has at least 3 columns. A missing or
                                                    // malformed attribute throws and stops reading this
                                                    // table's columns.
                                                    int i = System.Convert.ToInt32(xmlIn.GetAttribute("NUMBER")),
                                                        k = System.Convert.ToInt32(xmlIn.GetAttribute("WIDTH"));

                                                    bool b = System.Convert.ToBoolean(xmlIn.GetAttribute("VISIBLE"));

                                                    if (lt.ColumnModel.Columns.Count >= (i + 1))
                                                    {
                                                        lt.ColumnModel.Columns[i].Width = k;
                                                        lt.ColumnModel.Columns[i].Visible = b;
                                                    }
                                                }
                                            }
                                            catch (Exception )
                                            {
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // processFlag stops the search at the first matching item. It is then
                        // cleared, so the next LISTTABLE starts fresh.
                        if (processFlag)
                        {
                            processFlag = false;
                            break;
                        }
                    }

                    // Moves past the node where column reading stopped, usually the LISTTABLE end
                    // tag.
                    if (!xmlIn.Read())
                        return;
                    else
                        continue;
                }
                else if (xmlIn.Name == "LISTVIEW" && xmlIn.IsStartElement())
                {
                    // Same matching as for tables, except the key is the ListView's own name, or
                    // its parent's name when the ListView is unnamed.
                    string lvName = xmlIn.GetAttribute("NAME");

                    foreach (IControlItem item in items2Load)
                    {
                        if (item != null && (item as ClControlItem).Control != null && !(item is ClControlItem_ImageList))
                        {
                            Control ctlListView = GetSubListView((item as ClControlItem).Control);

                            if (ctlListView != null)
                            {
                                if (ctlListView is ListView)
                                {
                                    ListView lt = ctlListView as ListView;
                                    string nToCompare = lt.Name;
                                    if (nToCompare == string.Empty && lt.Parent != null)
                                        nToCompare = lt.Parent.Name;

                                    if (nToCompare == lvName)
                                    {
                                        processFlag = true;
                                        while (true)
                                        {
                                            if (!xmlIn.Read())
                                                return;

                                            if (xmlIn.Name != "COLUMN")
                                                break;

                                            try
                                            {
                                                int i = System.Convert.ToInt32(xmlIn.GetAttribute("NUMBER")),
                                                    k = System.Convert.ToInt32(xmlIn.GetAttribute("WIDTH"));

                                                // Only widths are restored, and only for an index
                                                // below the current column count.
                                                if (i < lt.Columns.Count)
                                                    lt.Columns[i].Width = k;
                                            }
                                            catch (Exception )
                                            {
                                                break;
                                            }
                                        }
                                    }
                                }
                            }

                            if (processFlag)
                            {
                                processFlag = false;
                                break;
                            }
                        }
                    }

                    // Moves past the node where column reading stopped, usually the LISTVIEW end
                    // tag.
                    if (!xmlIn.Read())
                        return;
                    else
                        continue;
                }

                // Any other node, such as CUSTOMTABLES or a stray end tag, is simply read past.
                if (!xmlIn.Read())
                    break;
            }
        }
        void dockingManager_WindowDetailDeactivated(DockingManager dm, WindowDetail wd)
        {
            ControlDetail_Activate(dm, wd, false);
        }
        
        void dockingManager_WindowDetailActivated(DockingManager dm, WindowDetail wd)
        {
            ControlDetail_Activate(dm, wd, true);
        }

        /// <summary>
        /// Forwards window deactivation to Control_Activate with activate false.
        /// </summary>
        void dockingManager_WindowDeactivated(DockingManager dm, Window wd)
        {
            Control_Activate(dm, wd, false);
        }

        /// <summary>
        /// Forwards window activation to Control_Activate with activate true.
        /// </summary>
        void dockingManager_WindowActivated(DockingManager dm, Window wd)
        {
            Control_Activate(dm, wd, true);
        }

        /// <summary>
        /// Cancels every context menu the docking manager would open for its contents.
        /// </summary>
        void dockingManager_ContextMenu(ContentCollection cc, ContextMenuStrip cms, System.ComponentModel.CancelEventArgs cea)
        {
            cea.Cancel = true;
        }

        public object DockingManagerOuterControl
        {
            get { return dockingManager.OuterControl; }
            // The value is cast with "as Control", so a non-Control value sets the outer control
            // to null.
            set { dockingManager.OuterControl = value as Control; }
        }

        public object DockingManagerInnerControl
        {
            get { return dockingManager.InnerControl; }
            // Same cast: a non-Control value sets the inner control to null.
            set { dockingManager.InnerControl = value as Control; }
        }

        void dockingManager_FloatingFormActivated(DockingManager dm, FloatingForm ff)
        {
            Control_FloatingFormActivated(dm, ff);
        }

        void dockingManager_FloatingFormActivatedMouseUp(DockingManager dm, FloatingForm ff)
        {
            Control_FloatingFormActivatedMouseUp(dm, ff);
        }

        void dockingManager_FloatingFormSdockFromDragAction(DockingManager dm, FloatingForm ff)
        {
            Control_FloatingFormSdockFromDragAction(dm, ff);
        }

        void dockingManager_ContentShown(Content c, EventArgs cea)
        {
            Control_VisibileChanged(c, cea, true);
        }

        // This event handler is called when the user attempts to close the stubs, thus
        // generating a ContentHidden event if accepted
        void dockingManager_ContentHiding(Content c, System.ComponentModel.CancelEventArgs cea)
        {
            // Only the first item whose name matches the content is consulted. An item with
            // CloseOnHide set can veto the hide: a CloseRequest that returns false cancels it.
            foreach (IControlItem item in this.Controls)
            {
                if (item.Name == c.UniqueName && item.CloseOnHide)
                {
                    if (item.CloseRequest != null && !item.CloseRequest(item.Name))
                    {
                        cea.Cancel = true;
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Relays the hide as a visibility change to false.
        /// </summary>
        void dockingManager_ContentHidden(Content c, EventArgs cea)
        {
            Control_VisibileChanged(c, cea, false);
        }

        /// <summary>
        /// Wraps an item's control in a docking Content, docks it at the default side for its type
        /// and hides it. The item stays hidden until ShowControl or Show reveals it.
        /// </summary>
        public void ControlItemDockingLink(IControlItem itemControl)
        {
            if (dockingManager != null)
            {
                ClControlItem item = itemControl as ClControlItem;

                Content content = dockingManager.Contents.Add(item.Control, item.Text);

                item.Control.Dock = System.Windows.Forms.DockStyle.Fill;
                // Setting UniqueName to the item name is what ties the content to the item in
                // every name-based lookup in this class.
                content.UniqueName = item.Name;
                item.Content = content;

                EventHandler eventHandler = new EventHandler(Control_Disposed);
                // A delegate to the same method on the same instance compares equal. Removing
                // before adding means relinking an item never subscribes Control_Disposed twice.
                item.Control.Disposed -= eventHandler;
                item.Control.Disposed += eventHandler;

                try
                {
                    if (item.Image != null)
                    {
                        // The icon comes from the item's bitmap, or else from the top-level form's
                        // icon. Any failure, such as an image that is not a Bitmap, is ignored and
                        // the content keeps its default icon.
                        content.Icon = System.Drawing.Icon.FromHandle((item.Image.InternalObject as System.Drawing.Bitmap).GetHicon());
                    }
                    else
                    {
                        content.Icon = (dockingManager.InnerControl.TopLevelControl as Form).Icon;
                    }
                }
                catch (Exception) { }

                // DockingDefaultPosition picks the side from the item's type ID.
                State dockState = DockingDefaultPosition(item.ID);

                dockingManager.AddContentWithState(content, dockState);

                item.CloseOnHide = false;
                dockingManager.HideContent(content);

                item.CloseOnHide = false;
            }
        }

        /// <summary>
        /// Reports a disposed control by name under DISPOSEDITEM, passing the original EventArgs
        /// through. Without a docking manager, the params stay empty.
        /// </summary>
        private void Control_Disposed(object sender, EventArgs e)
        {
            EventElementParams eventParams = new EventElementParams();
            
            if (dockingManager != null)
            {
                eventParams.Add("DISPOSEDITEM", (sender as Control).Name);
            }
            
            if (ControlDisposed != null)
                ControlDisposed(e, eventParams);
        }

        /// <summary>
        /// Maps a control type to its initial dock side. PROPERTYGRID goes right; list,
        /// variable-view, list-table and check-table types go bottom; every other type goes left.
        /// </summary>
        private static Crownwood.DotNetMagic.Docking.State DockingDefaultPosition(int itemType)
        {
            switch ((CONSTANTS.CONTROLS)itemType)
            {
                case CONSTANTS.CONTROLS.TREEVIEW:
                case CONSTANTS.CONTROLS.MENU:
                case CONSTANTS.CONTROLS.WEBBROWSER:
                case CONSTANTS.CONTROLS.PANEL:
                {
                    return State.DockLeft;
                }
                case CONSTANTS.CONTROLS.LISTVIEW:
                case CONSTANTS.CONTROLS.VARIABLEVIEW:
                case CONSTANTS.CONTROLS.LISTTABLE:
                case CONSTANTS.CONTROLS.CHECKTABLE:
                {
                    return State.DockBottom;
                }
                case CONSTANTS.CONTROLS.PROPERTYGRID:
                {
                    return State.DockRight;
                }
                default:
                {
                    return State.DockLeft;
                }
            }
        }

        /// <summary>
        /// Copies the item's Text into each matching content's control text, Title and FullTitle.
        /// Matching is on the content control's Name with case, not on UniqueName, and every match
        /// is updated.
        /// </summary>
        public void ControlDockingTitleUpdate(IControlItem itemControl)
        {
            if (dockingManager != null)
            {
                ClControlItem item = itemControl as ClControlItem;

                int cant = dockingManager.Contents.Count;

                for (int i = 0; i < cant; i++)
                {
                    Content content = dockingManager.Contents[i];
                    Control c = content.Control;
                    if (c != null && c.Name.Equals(item.Name))
                    {
                        c.Text = item.Text;
                        content.Title = item.Text;
                        content.FullTitle = item.Text;
                    }
                }
            }
        }

        /// <summary>
        /// Swaps the control hosted by the first content whose UniqueName equals the item name. It
        /// then reports visibility as the item flag AND the content flag. Any argument that is not
        /// a Control throws ArgumentException.
        /// </summary>
        public void ControlItemDockingAssociationUpdate(IControlItem item, object control)
        {
            if (!(control is Control) && !(control is UserControl))
                throw new ArgumentException("Argument type " + control.GetType().ToString() + " not supported.");

            if (dockingManager != null)
            {
                int cant = dockingManager.Contents.Count;

                for (int i = 0; i < cant; i++)
                {
                    Content content = dockingManager.Contents[i];
                    if (content.UniqueName == item.Name)
                    {
                        content.Control = control as Control;
                        Control_VisibileChanged(content, new EventArgs(), item.Visible && content.Visible);

                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Resynchronises all docking titles from item texts. Each item with a control is compared
        /// against every content by control Name, so the cost is items times contents.
        /// </summary>
        private void internalRefreshIDE()
        {
            foreach (ClControlItem item in this.Controls)
            {
                if (item != null && item.Control != null)
                {
                    int cant = dockingManager.Contents.Count;

                    for (int i = 0; i < cant; i++)
                    {
                        Content content = dockingManager.Contents[i];
                        Control c = content.Control;
                        if (c != null && c.Name.Equals(item.Name))
                        {
                            c.Text = item.Text;
                            content.Title = item.Text;
                            content.FullTitle = item.Text;
                        }
                    }
                }
            }
        }

        public void RefreshIDE()
        {
        }

        /// <summary>
        /// Nesting depth of LockFromUpdate calls. Layout is suspended only on the transition from 0
        /// to 1 and resumed on the transition back to 0.
        /// </summary>
        int updating;

        /// <summary>
        /// Example: Lock, Lock, UnLock leaves layout suspended. Only the second UnLock resumes it.
        /// Each content's control and its direct children are suspended, then the docking
        /// container.
        /// </summary>
        public void LockFromUpdate()
        {
            updating++;
            if (dockingManager != null && updating == 1)
            {
                foreach (Content c in dockingManager.Contents)
                {
                    Control ctl = c.Control;
                    
                    ctl.SuspendLayout();
                    
                    foreach (Control ctlChild in ctl.Controls)
                    {
                        ctlChild.SuspendLayout();
                    }
                }

                dockingManager.Container.SuspendLayout();
            }
        }

        public bool Updating
        {
            // True while at least one LockFromUpdate call is still unmatched.
            get { return updating > 0; }
        }

        public void UnLockFromUpdate()
        {
            // The counter is clamped at zero, so an extra UnLock cannot make a later Lock fail to
            // suspend.
            updating--;
            if (updating < 0)
                updating = 0;

            if (dockingManager != null && updating == 0)
            {
                try
                {
                    foreach (Content c in dockingManager.Contents)
                    {
                        Control ctl = c.Control;
                        
                        // Content controls resume without an immediate layout, children resume
                        // with the default, and the container lays out everything once at the end.
                        // Exceptions here are swallowed.
                        ctl.ResumeLayout(false);
                        
                        foreach (Control ctlChild in ctl.Controls)
                        {
                            ctlChild.ResumeLayout();
                        }
                    }

                    dockingManager.Container.ResumeLayout(true);
                }
                catch (Exception ) {}
            }
        }
        
        public void LoadLayout ()
	    {
	    }
        
        public void SaveLayout()
        {
        }

        #endregion

        /// <summary>
        /// Static, so it is shared by every container instance. Show sets it, and Hide passes it to
        /// the GLOBAL status strips.
        /// </summary>
        private static string activeContextName = string.Empty;

        /// <summary>
        /// Detaches only the window activation handlers, then disposes the component container
        /// created in InitializeDockingManagement. The other docking event subscriptions stay in
        /// place.
        /// </summary>
        public void Dispose()
        {
            if (dockingManager != null)
            {
                dockingManager.WindowActivated -= dockingManager_WindowActivated;
                dockingManager.WindowDeactivated -= dockingManager_WindowDeactivated;
            }

            if (components != null)
            {
                components.Dispose();
            }
        }

        public IFactory_ListViewItem GetListViewItemFactory()
        {
            // Returns a new factory on each call.
            return new ClFactory_ListViewItem();
        }

        public IFactory_TreeViewNode GetTreeViewNodeFactory()
        {
            // Returns a new factory on each call.
            return new ClFactory_TreeViewNode();
        }

        public IFactory_ControlItem GetControlItemFactory()
        {
            // Returns a new factory on each call.
            return new ClFactory_ControlItem();
        }
        /// <summary>
        /// Visible only when both the docking content and the item flag say so. The content is
        /// matched with case, so the name must match the stored UniqueName exactly, even though the
        /// item lookup ignores case.
        /// </summary>
        public bool IsItemVisible(string name)
        {
            IControlItem item = Search(name);
            if (item != null)
            {
                for (int i = 0; i < dockingManager.Contents.Count; i++)
                {
                    Content content = dockingManager.Contents[i];
                    if (content.Control != null && content.UniqueName.Equals(name))
                    {
                        return content.Visible && item.Visible;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Used only to log a layout file that fails to load in Show.
        /// </summary>
        private ObjectStore.log.LogWrapper NZLogCONCON = new ObjectStore.log.LogWrapper();
        /// <summary>
        /// Holds a context name only during a layout save or load, so
        /// dockingManager_SaveCustomConfig and dockingManager_LoadCustomConfig can find that
        /// context's items. It is reset to empty afterwards.
        /// </summary>
        private string serilizationContext = string.Empty;
    }
}
