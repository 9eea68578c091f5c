/*
 * Lets the user pick a device model through cascading family, class and model lists, or by typing
 * a code. Each level's change refills the levels below and stores its index in Config.ConfigStore,
 * and UpdateLists rebuilds all lists from those stored indices. Text in the model or code combo is
 * checked against ModManager's templates. A match goes through ModelSelected, which fills both
 * combos, resolves the template path and raises OnSelected; any other text raises OnUnSelected.
 * ModManager must be set before any of this runs.
 */
using CommissioningCommon;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using OnSelectedDelegate = CommissioningEvdEvo.OnSelectedDelegate;
using OnUnSelectedDelegate = CommissioningEvdEvo.OnUnSelectedDelegate;

namespace CommissioningIR33
{
    /// <summary>
    /// The model picker (family, class, model, or a code): PJEZ's, over IR33's ModelsManagment and
    /// Config.ConfigStore.
    /// </summary>
    public partial class ModelSelection : UserControl
    {
        public string ModelName
        {
            get { return this.modelName; }
            set { this.modelName = value; }
        }
        /// <summary>
        /// Template path of the last model passed to ModelSelected, or an empty string when
        /// ModManager has no such template.
        /// </summary>
        public string ModelPath
        {
            get { return this.modelPath; }
        }
        public ModelsManagment ModManager
        {
            get { return this.modManager; }
            set { this.modManager = value; }
        }
        public event OnSelectedDelegate OnSelected;
        public event OnUnSelectedDelegate OnUnSelected;
        private ModelsManagment modManager;
        /// <summary>
        /// True only while UpdateLists runs: it stops a nested UpdateLists and keeps ModelSelected
        /// and ModelUnselected from raising events for selections made by code.
        /// </summary>
        private bool updating;
        /// <summary>
        /// Set while ModelSelected writes the chosen name into both combos, so their TextChanged
        /// handlers return at once instead of validating again.
        /// </summary>
        private bool disableEvents;
        private string modelName = "";
        private string modelPath = "";

        public ModelSelection()
            : base()
        {
            InitializeComponent();
        }

        private void ModelSelection_Load(object sender, EventArgs e)
        {
            if (this.DesignMode)
            {
                return;
            }
            InitLang();
        }
        private void cbxFamily_SelectedIndexChanged(object sender, EventArgs e)
        {
            // InitClasses leaves the class at -1, so InitModelList asks for class -1. For a
            // regular family that fails GetModels' range check and the model list stays empty
            // until a class is picked; for the custom family every custom template is listed.
            InitClasses(cbxFamily.SelectedIndex);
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
        }

        private void InitLang()
        {
            this.Text = T.Get("%HOME.SEARCHMODEL%", "Search Model");
            lblClass.Text = T.Get("%HOME.CLASSES%", "Classes");
            lblFamily.Text = T.Get("%HOME.FAMILIES%", "Families");
            lblModel.Text = T.Get("%HOME.MODELS%", "Models");
            lblSearchByCode.Text = T.Get("%HOME.SEARCHCODE%", "Search by code");
            lblSearchByFamily.Text = T.Get("%HOME.SEARCHFAMILY%", "Search by family");
            lblCode.Text = T.Get("%HOME.CODE%", "Code");
        }

        private void InitFamily()
        {
            this.cbxFamily.Items.Clear();
            // A custom entry is appended after the configured families when custom templates
            // exist, and ModManager records its position.
            this.cbxFamily.Items.AddRange(modManager.GetFamiliesDescriptions().ToArray());
            this.cbxFamily.SelectedIndex = -1;
            this.cbxClass.Items.Clear();
            this.cbxClass.SelectedIndex = -1;
            this.cbxModel.Items.Clear();
            this.cbxModel.SelectedIndex = -1;
            this.cbxModel.Text = "";
        }
        private void InitClasses(int familyIndex)
        {
            this.cbxClass.Items.Clear();
            this.cbxClass.Items.AddRange(modManager.GetClassesDescriptions(familyIndex).ToArray());
            this.cbxClass.SelectedIndex = -1;
            this.cbxModel.Items.Clear();
            this.cbxModel.SelectedIndex = -1;
            this.cbxModel.Text = "";
            // A family with no classes, such as the custom one, disables the combo and stores -1
            // as the class index.
            this.cbxClass.Enabled = modManager.GetClassesDescriptions(familyIndex).Count > 0;
            if (!this.cbxClass.Enabled)
            {
                Config.ConfigStore.ClassIndex = -1;
            }
        }
        private void InitModelList()
        {
            this.cbxModel.Items.Clear();
            // The class index passed is the visible position, which GetModels maps through the
            // table from the latest GetClassesDescriptions call, so InitClasses must have run for
            // the current family.
            this.cbxModel.Items.AddRange(modManager.GetModels(
                cbxFamily.SelectedIndex, cbxClass.SelectedIndex).ToArray());
            this.cbxModel.Text = "";
        }
        public void UpdateLists(bool reset)
        {
            Util.LogIt(Util.LogLevel.Error, "ModelSelection.UpdateLists reset:{0}",
                reset.ToString());
            if (updating)
            {
                return;
            }
            updating = true;

            InitFamily();
            InitCode();

            if (reset)
            {
                Config.ConfigStore.FamilyIndex = 0;
                Config.ConfigStore.ClassIndex = -1;
                Config.ConfigStore.ModelIndex = -1;
            }
            if (this.cbxFamily.Items.Count > Config.ConfigStore.FamilyIndex)
            {
                this.cbxFamily.SelectedIndex = Config.ConfigStore.FamilyIndex;
            }
            // A stored index of -1 always passes this test, so it clears the selection; an index
            // at or past the list's end leaves the selection as the earlier steps left it.
            if (this.cbxClass.Items.Count > Config.ConfigStore.ClassIndex)
            {
                this.cbxClass.SelectedIndex = Config.ConfigStore.ClassIndex;
            }
            if (this.cbxModel.Items.Count > Config.ConfigStore.ModelIndex)
            {
                // Selecting a model changes the combo text, so cbxModel_TextChanged runs
                // ModelSelected, which fills the names and path without raising OnSelected while
                // updating is set.
                this.cbxModel.SelectedIndex = Config.ConfigStore.ModelIndex;
            }
            if (this.cbxModel.SelectedIndex != -1)
            {
                if (this.cbxCode.Text != Config.ConfigStore.ModelName)
                {
                    this.cbxCode.Text = Config.ConfigStore.ModelName;
                }
            }
            else
            {
                this.cbxCode.SelectedIndex = -1;
            }

            updating = false;
        }
        
        private void InitCode()
        {
            this.cbxCode.Items.Clear();
            // Only standard templates are listed here; a typed custom model name still validates,
            // since IsValidModel checks both template sets.
            this.cbxCode.Items.AddRange(modManager.GetModels().ToArray());
        }
        private void cbxCode_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private void ModelUnselected()
        {
            Util.LogIt(Util.LogLevel.Error, "ModelSelection.ModelUnselected");
            if (updating)
            {
                return;
            }
            if (OnUnSelected != null)
                OnUnSelected();
        }

        private void ModelSelected(string model)
        {
            
            Util.LogIt(Util.LogLevel.Error, "ModelSelection.ModelSelected model:{0}", model);
            this.modelName = model.ToUpper();
            this.modelPath = modManager.GetTxtFile(modelName);

            disableEvents = true;
            this.cbxCode.Text = model.ToUpper();
            this.cbxCode.Font = new System.Drawing.Font(this.cbxCode.Font, FontStyle.Bold);
            this.cbxCode.SelectionStart = this.cbxCode.Text.Length;

            this.cbxModel.Text = model.ToUpper();
            this.cbxModel.Font = new System.Drawing.Font(this.cbxModel.Font, FontStyle.Bold);
            this.cbxModel.SelectionStart = this.cbxModel.Text.Length;
            this.Refresh();
            disableEvents = false;

            // During UpdateLists the combos, name and path are still updated and only the event is
            // held back, so its second argument is true whenever it is raised.
            if (updating)
            {
                return;
            }
            if (OnSelected != null)
                OnSelected(model, !updating);
        }
        private void cbxCode_TextChanged(object sender, EventArgs e)
        {
            if (disableEvents)
            {
                return;
            }
            // Each keystroke runs this check, so while a name is typed OnUnSelected is raised for
            // every incomplete text until the whole name matches a template.
            if (modManager.IsValidModel(this.cbxCode.Text))
            {
                ModelSelected(this.cbxCode.Text);
            }
            else
            {
                ModelUnselected();
            }
        }
        private void cbxModel_TextChanged(object sender, EventArgs e)
        {
            if (disableEvents)
            {
                return;
            }
            if (modManager.IsValidModel(this.cbxModel.Text))
            {
                ModelSelected(this.cbxModel.Text);
            }
            else
            {
                ModelUnselected();
            }
        }

    }
}
