using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using GUIEngine.WorkBench;
using GUIEngine.WorkBench.DocumentContainer;
using GUIEngine.WorkBench.ControlEventArgs;
using ObjectStore.state;
using CommissioningCommon;

namespace CommissioningConfAccessLevel
{
    /// <summary>
    /// The access-level page of a commissioning plug-in (item 3 of its group bar). It lists the
    /// access levels of the plug-in's VarManager (a lower level has more rights) and the variables
    /// that the current filter shows, each with the level it needs. The user adds, renames and
    /// removes the erasable levels, sets their passwords (stored DES-encrypted) and assigns the
    /// selected variables to a level; only levels with no more rights than the current one can be
    /// changed. All changes go straight into the VarManager; closing the page with changes asks
    /// the plug-in, through ApplicativeCloseImplementation, whether to keep them.
    /// </summary>
    public class AccessLevelDocument : Panel, IDocumentView, IManagedDocument, IModule
    {
        /// <summary>Asked when the page closes with changes; false keeps the page open.</summary>
        public delegate bool ApplicativeCloseImplementationDelegate(bool onClose);

        private readonly Plugin.IPluginInterface plugin;
        private readonly IVarManager varManager;
        private string docName = "AccessLevel";
        private bool modified = false;
        private bool isOnClose = false;
        private VarFilterControlReduced varFilter;
        private ApplicativeCloseImplementationDelegate applicativeCloseImplementation;

        private Panel pnlBar;
        private ToolStrip tlbLevels;
        private ToolStripButton btnAdd;
        private ToolStripButton btnRename;
        private ToolStripButton btnRemove;
        private ToolStripButton btnPassword;
        private ToolStripDropDownButton btnAssign;
        private ToolStripButton btnDetails;
        private Panel pnlLevels;
        private ListView lvwLevels;
        private Label lblDetails;
        private Splitter splitter;
        private ListView lvwVars;

        public AccessLevelDocument(Plugin.IPluginInterface plugin)
        {
            Util.LogIt(Util.LogLevel.DEBUG, "AccessLevelDocument Created");
            this.plugin = plugin;
            this.varManager = ((ICommissioningPlugin)plugin).VarManager;
            InitializeComponent();
            InitLang();
            InitIcons();

            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageChanged
                += new EventPageChangedDelegate(DocumentContainer_PageChanged);
            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageCloseRequest
                += new EventPageCloseRequestDelegate(DocumentContainer_PageCloseRequest);

            // The search box starts empty, so the list starts unfiltered but for the user's level.
            varManager.CurrentFilter.ResetFilters();
            DetailsIsVisible = false;
            UpdateView();
        }

        #region Properties set by the plug-in

        /// <summary>The page's name: the container names it "plug-in name.DocName".</summary>
        public string DocName
        {
            get { return docName; }
            set { docName = value; }
        }

        /// <summary>Shows the details of the selected level under the list of levels.</summary>
        public bool DetailsIsVisible
        {
            get { return lblDetails.Visible; }
            set
            {
                lblDetails.Visible = value;
                btnDetails.Checked = value;
            }
        }

        /// <summary>The filter control, put at the end of the bar; its changes refill the variables.</summary>
        public VarFilterControlReduced VarFilter
        {
            get { return varFilter; }
            set
            {
                if (varFilter != null)
                {
                    varFilter.OnChangedFilter -= new OnChangeFilterDelegate(varFilter_OnChangedFilter);
                    pnlBar.Controls.Remove(varFilter);
                }
                varFilter = value;
                if (varFilter != null)
                {
                    varFilter.VarManager = varManager;
                    varFilter.Plugin = (ICommissioningPlugin)plugin;
                    varFilter.OnChangedFilter += new OnChangeFilterDelegate(varFilter_OnChangedFilter);
                    varFilter.Dock = DockStyle.Right;
                    varFilter.Width = 250;
                    pnlBar.Controls.Add(varFilter);
                }
            }
        }

        /// <summary>Where the bar (buttons and filter) is docked.</summary>
        public DockStyle BarDock
        {
            get { return pnlBar.Dock; }
            set { pnlBar.Dock = value; }
        }

        public ApplicativeCloseImplementationDelegate ApplicativeCloseImplementation
        {
            get { return applicativeCloseImplementation; }
            set { applicativeCloseImplementation = value; }
        }

        /// <summary>True while the close question is open or the page is closing.</summary>
        public bool IsOnClose
        {
            get { return isOnClose; }
            set { isOnClose = value; }
        }

        #endregion

        #region IDocumentView, IManagedDocument Members

        public GUIEngine.IGUIEngine SetGUIEngine
        {
            set { }
        }

        public object InnerForm
        {
            get { return this; }
        }

        public int DocType
        {
            get { return 0; }
        }

        /// <summary>True once a level or a variable's level has been changed on this page.</summary>
        public bool Modified
        {
            get { return modified; }
            set { modified = value; }
        }

        public string FileName { get; set; }

        public GenericItemReference ItemReference { get; set; }

        /// <summary>The plug-in's answer whether the page may close; true when it gave none.</summary>
        public bool ApplicativeClose(bool onClose)
        {
            Util.LogIt(Util.LogLevel.DEBUG, "AccessLevelDocument.ApplicativeClose onClose:{0}", onClose);
            if (applicativeCloseImplementation == null)
                return true;
            return applicativeCloseImplementation(onClose);
        }

        public bool IsOnCancelClose
        {
            get { return false; }
        }

        public void ResetClosingStatus()
        {
            isOnClose = false;
        }

        #endregion

        #region IModule Members

        /// <summary>With changes not yet asked about, the plug-in is asked whether to keep them.</summary>
        public bool CanClose()
        {
            if (modified && !isOnClose)
                return ApplicativeClose(true);
            return true;
        }

        public void Close()
        {
            ExitDoc();
            Dispose(true);
        }

        public bool IsWorking()
        {
            return false;
        }

        public void UpdateWorkspace()
        {
            UpdateView();
        }

        public void UpdateUserRight()
        {
            UpdateView();
        }

        public void UpdateView()
        {
            FillLevels();
            FillVars();
        }

        public void EnableHelp(CommissioningCommon.Help help)
        {
            help.EnablePanelHelp(this);
        }

        #endregion

        #region Container events

        private void DocumentContainer_PageChanged(object sender, IEventElementParams otherElements)
        {
            if (plugin.Name + "." + docName == (string)otherElements["NAME"])
                ((ICommissioningPlugin)plugin).SetMenu(this);
        }

        /// <summary>The tab's close button: with changes the plug-in is asked, and may keep the page open.</summary>
        private void DocumentContainer_PageCloseRequest(object sender, ITabControlCancelEventArgs e, IEventElementParams otherElements)
        {
            if (plugin.Name + "." + docName != (string)otherElements["NAME"])
                return;
            if (!CanClose())
            {
                e.Cancel = true;
                return;
            }
            ExitDoc();
        }

        /// <summary>The page's search leaves with it, so the next page's list is not filtered by it.</summary>
        private void ExitDoc()
        {
            varManager.CurrentFilter.ResetFilters();
            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageChanged
                -= new EventPageChangedDelegate(DocumentContainer_PageChanged);
            plugin.PluginManager.GUIEngine.WorkBench.DocumentContainer.PageCloseRequest
                -= new EventPageCloseRequestDelegate(DocumentContainer_PageCloseRequest);
        }

        #endregion

        #region Lists

        private void FillLevels()
        {
            string selected = SelectedLevel;
            List<UserRight> levels = new List<UserRight>(varManager.GetAccessLevels().Values);
            levels.Sort(delegate(UserRight a, UserRight b)
            {
                int c = a.AccessLevel.CompareTo(b.AccessLevel);
                return c != 0 ? c : string.Compare(a.UserName, b.UserName, StringComparison.Ordinal);
            });

            lvwLevels.BeginUpdate();
            lvwLevels.Items.Clear();
            foreach (UserRight level in levels)
            {
                ListViewItem item = new ListViewItem(new string[] {
                    level.UserName,
                    level.AccessLevel.ToString(),
                    level.Password == "" ? T.Get("%ACCESSLEVEL.NOPASSWORD%", "none") : "****" });
                item.Tag = level.UserName;
                if (!varManager.AccessLevelCanModify(level.UserName))
                    item.ForeColor = SystemColors.GrayText;
                lvwLevels.Items.Add(item);
                item.Selected = level.UserName == selected;
            }
            lvwLevels.EndUpdate();
            UpdateControls();
        }

        private void FillVars()
        {
            // The first category holding each variable names it in the list.
            Dictionary<string, string> categoryOf = new Dictionary<string, string>();
            foreach (Category cat in varManager.GetCategories().Values)
                foreach (string name in cat.Variables)
                    if (!categoryOf.ContainsKey(name))
                        categoryOf[name] = varManager.GetCategoryTranslation(cat.Name);

            List<string> selected = SelectedVars;
            lvwVars.BeginUpdate();
            lvwVars.Items.Clear();
            foreach (string name in varManager.GetFiltered())
            {
                VariableData var = varManager.GetVarData(name);
                if (var == null)
                    continue;
                string category;
                categoryOf.TryGetValue(var.Name, out category);
                ListViewItem item = new ListViewItem(new string[] {
                    var.Name, var.Description, category ?? "", LevelName(var.AccessLevel) });
                item.Tag = var.Name;
                lvwVars.Items.Add(item);
                item.Selected = selected.Contains(var.Name);
            }
            lvwVars.EndUpdate();
            UpdateControls();
        }

        private string LevelName(int level)
        {
            string name = varManager.GetAccessLevelFromValue(level);
            return name ?? level.ToString();
        }

        private string SelectedLevel
        {
            get { return lvwLevels.SelectedItems.Count == 0 ? null : (string)lvwLevels.SelectedItems[0].Tag; }
        }

        private List<string> SelectedVars
        {
            get
            {
                List<string> names = new List<string>();
                foreach (ListViewItem item in lvwVars.SelectedItems)
                    names.Add((string)item.Tag);
                return names;
            }
        }

        /// <summary>The buttons that the selection allows, and the details of the selected level.</summary>
        private void UpdateControls()
        {
            string name = SelectedLevel;
            UserRight level = null;
            if (name != null)
                varManager.GetAccessLevels().TryGetValue(name, out level);
            bool canModify = level != null && varManager.AccessLevelCanModify(name);
            btnRename.Enabled = canModify && level.Erasable;
            btnRemove.Enabled = canModify && level.Erasable;
            btnPassword.Enabled = canModify;
            btnAssign.Enabled = lvwVars.SelectedItems.Count > 0;

            string details = T.Get("%ACCESSLEVEL.CURRENT%", "Current level") + ": " + LevelName(varManager.AccessLevel);
            if (level != null)
            {
                details += "\r\n" + T.Get("%ACCESSLEVEL.NAME%", "Name") + ": " + level.UserName
                    + "\r\n" + T.Get("%ACCESSLEVEL.LEVEL%", "Level") + ": " + level.AccessLevel
                    + "\r\n" + T.Get("%ACCESSLEVEL.PASSWORD%", "Password") + ": "
                    + (level.Password == "" ? T.Get("%ACCESSLEVEL.NOPASSWORD%", "none") : T.Get("%ACCESSLEVEL.PASSWORDSET%", "set"))
                    + "\r\n" + T.Get("%ACCESSLEVEL.ERASABLE%", "Erasable") + ": " + (level.Erasable ? T.Get("%ACCESSLEVEL.YES%", "yes") : T.Get("%ACCESSLEVEL.NO%", "no"))
                    + "\r\n" + T.Get("%ACCESSLEVEL.CANMODIFY%", "Can be changed") + ": " + (canModify ? T.Get("%ACCESSLEVEL.YES%", "yes") : T.Get("%ACCESSLEVEL.NO%", "no"));
            }
            lblDetails.Text = details;
        }

        #endregion

        #region Actions

        private void btnAdd_Click(object sender, EventArgs e)
        {
            using (AccessLevelEditor editor = new AccessLevelEditor(Math.Max(0, varManager.AccessLevel)))
            {
                if (editor.ShowDialog() != DialogResult.OK)
                    return;
                string name = editor.LevelName.Trim();
                if (!NameIsValid(name))
                    return;
                string password = editor.Password == "" ? "" : Util.DESEncrypt(editor.Password);
                Util.LogIt(Util.LogLevel.INFO, "AccessLevelDocument: add level {0} ({1})", name, editor.Level);
                varManager.AccessLevelAdd(name, password, editor.Level);
                Changed();
                SelectLevel(name);
            }
        }

        private void btnRename_Click(object sender, EventArgs e)
        {
            string oldName = SelectedLevel;
            using (SimpleTextEditor editor = new SimpleTextEditor())
            {
                editor.Text = T.Get("%ACCESSLEVEL.RENAME%", "Rename");
                editor.Question = T.Get("%ACCESSLEVEL.NEWNAME%", "New name");
                editor.Value = oldName;
                editor.StartPosition = FormStartPosition.CenterScreen;
                if (editor.ShowDialog() != DialogResult.OK)
                    return;
                string name = editor.Value.Trim();
                if (name == oldName || !NameIsValid(name))
                    return;
                varManager.AccessLevelRename(oldName, name);
                Changed();
                SelectLevel(name);
            }
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            string name = SelectedLevel;
            if (MessageBox.Show(string.Format(T.Get("%ACCESSLEVEL.REMOVEQUESTION%", "Remove the access level {0}?"), name),
                    T.Get("%ACCESSLEVEL.REMOVE%", "Remove"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            varManager.AccessLevelRemove(name);
            Changed();
        }

        private void btnPassword_Click(object sender, EventArgs e)
        {
            string name = SelectedLevel;
            using (SimpleTextEditor editor = new SimpleTextEditor())
            {
                editor.Text = T.Get("%ACCESSLEVEL.PASSWORD%", "Password");
                editor.Question = string.Format(T.Get("%ACCESSLEVEL.NEWPASSWORD%", "New password of {0}"), name);
                editor.Password = true;
                editor.StartPosition = FormStartPosition.CenterScreen;
                if (editor.ShowDialog() != DialogResult.OK)
                    return;
                // An empty password is stored empty: the level has none.
                varManager.AccessLevelChangePassword(name, editor.Value == "" ? "" : Util.DESEncrypt(editor.Value));
                Changed();
            }
        }

        /// <summary>The levels the user may give to the selected variables.</summary>
        private void btnAssign_DropDownOpening(object sender, EventArgs e)
        {
            btnAssign.DropDownItems.Clear();
            foreach (ListViewItem item in lvwLevels.Items)
            {
                string name = (string)item.Tag;
                if (varManager.AccessLevelCanModify(name))
                    btnAssign.DropDownItems.Add(name, null, new EventHandler(assignItem_Click)).Tag = name;
            }
        }

        private void assignItem_Click(object sender, EventArgs e)
        {
            string level = (string)((ToolStripItem)sender).Tag;
            foreach (string name in SelectedVars)
            {
                Util.LogIt(Util.LogLevel.INFO, "AccessLevelDocument: {0} needs level {1}", name, level);
                varManager.SetAccessLevel(name, level);
            }
            Changed();
        }

        private void btnDetails_Click(object sender, EventArgs e)
        {
            DetailsIsVisible = !DetailsIsVisible;
        }

        private void varFilter_OnChangedFilter()
        {
            FillVars();
        }

        private void lvw_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateControls();
        }

        /// <summary>An empty name, or one another level has, is refused with a message.</summary>
        private bool NameIsValid(string name)
        {
            string message = null;
            if (name == "")
                message = T.Get("%ACCESSLEVEL.EMPTYNAME%", "The name of an access level cannot be empty.");
            else if (varManager.GetAccessLevels().ContainsKey(name))
                message = T.Get("%ACCESSLEVEL.NAMEEXISTS%", "An access level with this name already exists.");
            if (message == null)
                return true;
            MessageBox.Show(message, T.Get("%ACCESSLEVEL.TITLE%", "Access levels"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return false;
        }

        private void Changed()
        {
            modified = true;
            UpdateView();
        }

        private void SelectLevel(string name)
        {
            foreach (ListViewItem item in lvwLevels.Items)
                item.Selected = (string)item.Tag == name;
        }

        #endregion

        #region Layout

        private void InitLang()
        {
            btnAdd.Text = T.Get("%ACCESSLEVEL.ADD%", "New level");
            btnRename.Text = T.Get("%ACCESSLEVEL.RENAME%", "Rename");
            btnRemove.Text = T.Get("%ACCESSLEVEL.REMOVE%", "Remove");
            btnPassword.Text = T.Get("%ACCESSLEVEL.PASSWORD%", "Password");
            btnAssign.Text = T.Get("%ACCESSLEVEL.ASSIGN%", "Assign to level");
            btnDetails.Text = T.Get("%ACCESSLEVEL.DETAILS%", "Details");
            lvwLevels.Columns[0].Text = T.Get("%ACCESSLEVEL.NAME%", "Name");
            lvwLevels.Columns[1].Text = T.Get("%ACCESSLEVEL.LEVEL%", "Level");
            lvwLevels.Columns[2].Text = T.Get("%ACCESSLEVEL.PASSWORD%", "Password");
            lvwVars.Columns[0].Text = T.Get("%ACCESSLEVEL.VARNAME%", "Variable");
            lvwVars.Columns[1].Text = T.Get("%ACCESSLEVEL.DESCRIPTION%", "Description");
            lvwVars.Columns[2].Text = T.Get("%ACCESSLEVEL.CATEGORY%", "Category");
            lvwVars.Columns[3].Text = T.Get("%ACCESSLEVEL.ACCESSLEVEL%", "Access level");
        }

        private void InitIcons()
        {
            ImageStore images = ((ICommissioningPlugin)plugin).Images;
            if (images == null)
                return;
            btnAdd.Image = images[ImageStore.ImageListEnum.New];
            btnRemove.Image = images[ImageStore.ImageListEnum.Delete];
            btnPassword.Image = images[ImageStore.ImageListEnum.Unlock];
            btnAssign.Image = images[ImageStore.ImageListEnum.ACCESS_SMALL];
        }

        private void InitializeComponent()
        {
            this.pnlBar = new Panel();
            this.tlbLevels = new ToolStrip();
            this.btnAdd = new ToolStripButton();
            this.btnRename = new ToolStripButton();
            this.btnRemove = new ToolStripButton();
            this.btnPassword = new ToolStripButton();
            this.btnAssign = new ToolStripDropDownButton();
            this.btnDetails = new ToolStripButton();
            this.pnlLevels = new Panel();
            this.lvwLevels = new ListView();
            this.lblDetails = new Label();
            this.splitter = new Splitter();
            this.lvwVars = new ListView();
            this.SuspendLayout();
            //
            // tlbLevels
            //
            this.tlbLevels.Dock = DockStyle.Fill;
            this.tlbLevels.GripStyle = ToolStripGripStyle.Hidden;
            this.tlbLevels.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.tlbLevels.Items.AddRange(new ToolStripItem[] { btnAdd, btnRename, btnRemove, btnPassword, btnAssign, btnDetails });
            this.btnAdd.Click += new EventHandler(btnAdd_Click);
            this.btnRename.Click += new EventHandler(btnRename_Click);
            this.btnRemove.Click += new EventHandler(btnRemove_Click);
            this.btnPassword.Click += new EventHandler(btnPassword_Click);
            this.btnAssign.DropDownOpening += new EventHandler(btnAssign_DropDownOpening);
            this.btnDetails.Click += new EventHandler(btnDetails_Click);
            //
            // pnlBar
            //
            this.pnlBar.Dock = DockStyle.Top;
            this.pnlBar.Height = 28;
            this.pnlBar.Controls.Add(this.tlbLevels);
            //
            // lvwLevels
            //
            this.lvwLevels.Dock = DockStyle.Fill;
            this.lvwLevels.View = View.Details;
            this.lvwLevels.FullRowSelect = true;
            this.lvwLevels.HideSelection = false;
            this.lvwLevels.MultiSelect = false;
            this.lvwLevels.Columns.Add("", 120);
            this.lvwLevels.Columns.Add("", 50);
            this.lvwLevels.Columns.Add("", 70);
            this.lvwLevels.SelectedIndexChanged += new EventHandler(lvw_SelectedIndexChanged);
            //
            // lblDetails
            //
            this.lblDetails.Dock = DockStyle.Bottom;
            this.lblDetails.Height = 100;
            this.lblDetails.BorderStyle = BorderStyle.FixedSingle;
            this.lblDetails.Padding = new Padding(4);
            //
            // pnlLevels
            //
            this.pnlLevels.Dock = DockStyle.Left;
            this.pnlLevels.Width = 250;
            this.pnlLevels.Controls.Add(this.lvwLevels);
            this.pnlLevels.Controls.Add(this.lblDetails);
            //
            // splitter
            //
            this.splitter.Dock = DockStyle.Left;
            //
            // lvwVars
            //
            this.lvwVars.Dock = DockStyle.Fill;
            this.lvwVars.View = View.Details;
            this.lvwVars.FullRowSelect = true;
            this.lvwVars.HideSelection = false;
            this.lvwVars.Columns.Add("", 110);
            this.lvwVars.Columns.Add("", 260);
            this.lvwVars.Columns.Add("", 140);
            this.lvwVars.Columns.Add("", 100);
            this.lvwVars.SelectedIndexChanged += new EventHandler(lvw_SelectedIndexChanged);
            //
            // AccessLevelDocument
            //
            this.Controls.Add(this.lvwVars);
            this.Controls.Add(this.splitter);
            this.Controls.Add(this.pnlLevels);
            this.Controls.Add(this.pnlBar);
            this.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.Name = "AccessLevelDocument";
            this.Size = new Size(844, 468);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
