/*
 * Three cascading drop-downs for family, class and model, filled from the assigned
 * ModelsManagment. The chosen indexes are saved in Config.ConfigStore and restored on load.
 * Picking a family refills classes and models, picking a class refills models, and picking a model
 * resolves its file path and raises OnSelected. The updating flag keeps OnSelected silent while
 * UpdateLists replays the saved indexes. ModManager must be set before the first timer tick.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace CommissioningPJEZ.HomePage
{
    public delegate void OnSelectedDelegate(string model);

    public partial class SearchModel : UserControl
    {
        private string modelName = "";
        private string modelPath = "";
        private OnSelectedDelegate onSelected;
        private ModelsManagment modManager;
        /// <summary>
        /// True only while UpdateLists runs; model changes then still update name, path and saved
        /// index but do not raise OnSelected.
        /// </summary>
        private bool updating = false;

        public event OnSelectedDelegate OnSelected
        {
            add { onSelected += value; }
            remove { onSelected -= value; }
        }
        public string ModelName
        {
            get { return modelName; }
            set { modelName = value; }
        }
        /// <summary>
        /// Read-only; refreshed only when a non-empty model is selected.
        /// </summary>
        public string ModelPath
        {
            get { return modelPath; }
        }

        public ModelsManagment ModManager
        {
            get { return modManager; }
            set { modManager = value; }
        }
        

        public SearchModel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// In the designer nothing loads, so no ModelsManagment is needed there.
        /// </summary>
        private void SearchModel_Load(object sender, EventArgs e)
        {
            if(this.DesignMode)
                return;

            InitLang();

            // A Windows Forms timer ticks on the UI thread from the message loop, so the lists
            // fill after Load has returned.
            Timer t = new Timer();
            t.Tick += new EventHandler(timer_Tick);
            t.Interval = 10;
            t.Enabled = true;
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            Timer t = (Timer)sender;
            // Disabling first stops repeats; the handler is then removed and the timer disposed,
            // so UpdateLists runs once per Load.
            t.Enabled = false;

            UpdateLists();

            t.Tick -= new EventHandler(timer_Tick);
            t.Dispose();
        }


        private void cbxFamily_SelectedIndexChanged(object sender, EventArgs e)
        {
            InitClasses(cbxFamily.SelectedIndex);
            // InitClasses has just cleared the class selection, so models are fetched with class
            // index -1 until a class is picked.
            InitModelList();
            Config.ConfigStore.FamilyIndex = cbxFamily.SelectedIndex;
        }

        private void cbxClass_SelectedIndexChanged(object sender, EventArgs e)
        {
            InitModelList();
            Config.ConfigStore.ClassIndex = cbxClass.SelectedIndex;
        }

        private void cbxModel_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Empty text leaves name, path and saved index unchanged.
            if (cbxModel.Text != "")
            {
                modelName = cbxModel.Text;
                modelPath = modManager.GetTxtFile(modelName);

                if (!updating)
                    if (onSelected != null)
                        onSelected(modelName);

                Config.ConfigStore.ModelIndex = cbxModel.SelectedIndex;
            }
        }
        private void InitLang()
        {
            this.Text = T.Get("%HOME.SEARCHMODEL%", "Search Model");
            lblClass.Text = T.Get("%HOME.CLASSES%", "Classes");
            lblFamily.Text = T.Get("%HOME.FAMILIES%", "Families");
            lblModel.Text = T.Get("%HOME.MODELS%", "Models");
        }

        private void InitFamily()
        {
            cbxFamily.Items.Clear();
            cbxFamily.Items.AddRange(modManager.GetFamiliesDescriptions().ToArray());
            cbxFamily.SelectedIndex = -1;
            cbxClass.Items.Clear();
            cbxClass.SelectedIndex = -1;
            cbxModel.Items.Clear();
            cbxModel.SelectedIndex = -1;
            cbxModel.Text = "";
        }

        private void InitClasses(int familyIndex)
        {
            cbxClass.Items.Clear();
            cbxClass.Items.AddRange(modManager.GetClassesDescriptions(familyIndex).ToArray());
            cbxClass.SelectedIndex = -1;
            cbxModel.Items.Clear();
            cbxModel.SelectedIndex = -1;
            cbxModel.Text = "";
            // Classes are enabled only when the family has any; otherwise the saved class index
            // becomes -1, which UpdateLists then applies as no selection.
            cbxClass.Enabled = modManager.GetClassesDescriptions(familyIndex).Count > 0;
            if (!cbxClass.Enabled)
                Config.ConfigStore.ClassIndex = -1;
        }
        private void InitModelList()
        {
            cbxModel.Items.Clear();
            cbxModel.Items.AddRange(modManager.GetModels(cbxFamily.SelectedIndex, cbxClass.SelectedIndex).ToArray());
        }

        public void UpdateLists()
        {
            updating = true;
            InitFamily();
            // Changing SelectedIndex fires that box's handler, so each step fills the next list
            // before its saved index is tried. A saved index beyond the list, e.g. 5 with 3
            // families, is skipped, and the boxes below stay empty.
            if (cbxFamily.Items.Count > Config.ConfigStore.FamilyIndex)
                cbxFamily.SelectedIndex = Config.ConfigStore.FamilyIndex;

            if(cbxClass.Items.Count > Config.ConfigStore.ClassIndex)
                cbxClass.SelectedIndex = Config.ConfigStore.ClassIndex;

            if (cbxModel.Items.Count > Config.ConfigStore.ModelIndex)
                cbxModel.SelectedIndex = Config.ConfigStore.ModelIndex;
            updating = false;
        }




    }
}
