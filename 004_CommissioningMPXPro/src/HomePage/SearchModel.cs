/*
 * Offers four cascading combo boxes, for family, class, firmware and model, filled from
 * ModelsManagment. Changing a higher level clears and rebuilds every level below it. Each chosen
 * index is saved in ConfigStore, so UpdateLists can restore the last selection. The first
 * UpdateLists runs from a one-shot timer after Load, so ModManager must be set before then.
 * Picking a model stores its name and the text file path from GetTxtFile, and raises OnSelected
 * unless UpdateLists is restoring.
 */
namespace CommissioningMPXPro.HomePage
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using CommissioningCommon;
    using static Config;

    public class SearchModel : UserControl
    {
        private IContainer components;
        private ComboBox cbxFamily;
        private Label lblFamily;
        private Label lblClass;
        private ComboBox cbxClass;
        private Label lblModel;
        private ComboBox cbxModel;
        private Label lblFirmware;
        private ComboBox cbxFirmware;
        private string modelName = "";
        private string modelPath = "";
        private ModelsManagment modManager;
        /// <summary>
        /// True only while UpdateLists restores the saved indexes, so that restoring a model does
        /// not raise OnSelected as if the user had picked it.
        /// </summary>
        private bool updating;

        public event OnSelectedDelegate OnSelected;

        public SearchModel()
        {
            this.InitializeComponent();
        }

        private void SearchModel_Load(object sender, EventArgs e)
        {
            // In the designer there is no ModManager, so the translations and the list loading are
            // skipped.
            if (!base.DesignMode)
            {
                this.InitLang();
                // The list loading is put off until after Load returns. The tick handler disables,
                // unhooks and disposes the timer, so it fires only once.
                Timer timer1 = new Timer();
                timer1.Tick += new EventHandler(this.timer_Tick);
                timer1.Interval = 10;
                timer1.Enabled = true;
            }
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            Timer timer;
            timer = (Timer)sender;
            timer.Enabled = false;
            this.UpdateLists();
            timer.Tick -= new EventHandler(this.timer_Tick);
            timer.Dispose();
        }

        private void cbxFamily_SelectedIndexChanged(object sender, EventArgs e)
        {
            // InitClasses resets cbxClass to -1, so InitFirmware gets -1 as the class index and
            // leaves the firmware box's Enabled state unchanged.
            this.InitClasses(this.cbxFamily.SelectedIndex);
            this.InitFirmware(this.cbxFamily.SelectedIndex, this.cbxClass.SelectedIndex);
            this.InitModelList();
            // The index is saved after the lower lists are rebuilt. A family with no classes has
            // already set ConfigStore.ClassIndex to -1 inside InitClasses.
            ConfigStore.FamilyIndex = this.cbxFamily.SelectedIndex;
        }

        private void cbxClass_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.InitFirmware(this.cbxFamily.SelectedIndex, this.cbxClass.SelectedIndex);
            this.InitModelList();
            ConfigStore.ClassIndex = this.cbxClass.SelectedIndex;
        }

        private void cbxFirmware_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.InitModelList();
            ConfigStore.FirmwareIndex = this.cbxFirmware.SelectedIndex;
        }

        private void cbxModel_SelectedIndexChanged(object sender, EventArgs e)
        {
            // When the text is empty, as after a list is cleared, nothing happens and the previous
            // name and path are kept.
            if (this.cbxModel.Text != "")
            {
                this.modelName = this.cbxModel.Text;
                this.modelPath = this.modManager.GetTxtFile(this.modelName);
                if ((!this.updating) && (this.OnSelected != null))
                {
                    this.OnSelected(this.modelName);
                }
                ConfigStore.ModelIndex = this.cbxModel.SelectedIndex;
            }
        }

        private void InitLang()
        {
            this.Text = T.Get("%HOME.SEARCHMODEL%", "Search Model");
            this.lblClass.Text = T.Get("%HOME.CLASSES%", "Classes");
            this.lblFamily.Text = T.Get("%HOME.FAMILIES%", "Families");
            this.lblModel.Text = T.Get("%HOME.MODELS%", "Models");
            this.lblFirmware.Text = T.Get("%HOME.FWS%", "Firmware");
        }

        private void InitFamily()
        {
            this.cbxFamily.Items.Clear();
            this.cbxFamily.Items.AddRange(this.modManager.GetFamiliesDescriptions().ToArray());
            this.cbxFamily.SelectedIndex = -1;
            this.cbxFamily.Text = "";
            this.cbxClass.Items.Clear();
            this.cbxClass.SelectedIndex = -1;
            this.cbxClass.Text = "";
            this.cbxFirmware.Items.Clear();
            this.cbxFirmware.SelectedIndex = -1;
            this.cbxFirmware.Text = "";
            this.cbxModel.Items.Clear();
            this.cbxModel.SelectedIndex = -1;
            this.cbxModel.Text = "";
        }

        private void InitClasses(int familyIndex)
        {
            this.cbxClass.Items.Clear();
            this.cbxClass.Items.AddRange(this.modManager.GetClassesDescriptions(familyIndex).ToArray());
            this.cbxClass.SelectedIndex = -1;
            this.cbxClass.Text = "";
            this.cbxFirmware.Items.Clear();
            this.cbxFirmware.SelectedIndex = -1;
            this.cbxFirmware.Text = "";
            this.cbxModel.Items.Clear();
            this.cbxModel.SelectedIndex = -1;
            this.cbxModel.Text = "";
            // With no family chosen, the Enabled state of the class box is left as it was.
            if (familyIndex != -1)
            {
                // If the family has no classes, the box is disabled and the saved class index is
                // dropped, so UpdateLists will not restore an old class.
                this.cbxClass.Enabled = this.modManager.GetClassesDescriptions(familyIndex).Count > 0;
                if (!this.cbxClass.Enabled)
                {
                    ConfigStore.ClassIndex = -1;
                }
            }
        }

        private void InitFirmware(int familyIndex, int classIndex)
        {
            this.cbxFirmware.Items.Clear();
            this.cbxFirmware.Items.AddRange(this.modManager.GetFirmwareDescriptions(familyIndex, classIndex).ToArray());
            this.cbxFirmware.SelectedIndex = -1;
            this.cbxFirmware.Text = "";
            this.cbxModel.Items.Clear();
            this.cbxModel.SelectedIndex = -1;
            this.cbxModel.Text = "";
            // The Enabled check and the reset of the saved firmware index run only when both
            // parent indexes are valid.
            if ((familyIndex != -1) && (classIndex != -1))
            {
                this.cbxFirmware.Enabled = this.modManager.GetFirmwareDescriptions(familyIndex, classIndex).Count > 0;
                if (!this.cbxFirmware.Enabled)
                {
                    ConfigStore.FirmwareIndex = -1;
                }
            }
        }

        private void InitModelList()
        {
            this.cbxModel.Items.Clear();
            // Any of the three indexes may be -1 here. Unlike the other Init methods, this one
            // does not reset the model selection index.
            this.cbxModel.Items.AddRange(this.modManager.GetModels(this.cbxFamily.SelectedIndex, this.cbxClass.SelectedIndex, this.cbxFirmware.SelectedIndex).ToArray());
            this.cbxModel.Text = "";
        }

        /// <summary>
        /// Restores the saved indexes from top to bottom. Each assignment fires the matching
        /// SelectedIndexChanged handler, which fills the next list before its Count is checked. For
        /// example, with 3 families, a saved 2 is selected and a saved 5 is skipped, so the boxes
        /// stay empty. A saved -1 always passes the check and leaves the box unselected. The
        /// handlers also write the indexes back to ConfigStore as they go.
        /// </summary>
        public void UpdateLists()
        {
            this.updating = true;
            this.InitFamily();
            if (this.cbxFamily.Items.Count > ConfigStore.FamilyIndex)
            {
                this.cbxFamily.SelectedIndex = ConfigStore.FamilyIndex;
            }
            if (this.cbxClass.Items.Count > ConfigStore.ClassIndex)
            {
                this.cbxClass.SelectedIndex = ConfigStore.ClassIndex;
            }
            if (this.cbxFirmware.Items.Count > ConfigStore.FirmwareIndex)
            {
                this.cbxFirmware.SelectedIndex = ConfigStore.FirmwareIndex;
            }
            if (this.cbxModel.Items.Count > ConfigStore.ModelIndex)
            {
                // With updating still true, the model handler records the name, path and
                // ModelIndex but does not raise OnSelected.
                this.cbxModel.SelectedIndex = ConfigStore.ModelIndex;
            }
            this.updating = false;
        }

        protected override void Dispose(bool disposing)
        {
            if ((disposing && (this.components != null)))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.cbxFamily = new ComboBox();
            this.lblFamily = new Label();
            this.lblClass = new Label();
            this.cbxClass = new ComboBox();
            this.lblModel = new Label();
            this.cbxModel = new ComboBox();
            this.lblFirmware = new Label();
            this.cbxFirmware = new ComboBox();
            this.SuspendLayout();
            // 
            // cbxFamily
            // 
            this.cbxFamily.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbxFamily.FormattingEnabled = true;
            this.cbxFamily.Location = new Point(86, 3);
            this.cbxFamily.Name = "cbxFamily";
            this.cbxFamily.Size = new Size(162, 21);
            this.cbxFamily.TabIndex = 0;
            this.cbxFamily.SelectedIndexChanged += new EventHandler(this.cbxFamily_SelectedIndexChanged);
            // 
            // lblFamily
            // 
            this.lblFamily.Location = new Point(4, 3);
            this.lblFamily.Name = "lblFamily";
            this.lblFamily.Size = new Size(76, 21);
            this.lblFamily.TabIndex = 1;
            this.lblFamily.Text = "*Family";
            this.lblFamily.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblClass
            // 
            this.lblClass.Location = new Point(4, 30);
            this.lblClass.Name = "lblClass";
            this.lblClass.Size = new Size(76, 21);
            this.lblClass.TabIndex = 3;
            this.lblClass.Text = "*Class";
            this.lblClass.TextAlign = ContentAlignment.MiddleRight;
            // 
            // cbxClass
            // 
            this.cbxClass.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbxClass.FormattingEnabled = true;
            this.cbxClass.Location = new Point(86, 30);
            this.cbxClass.Name = "cbxClass";
            this.cbxClass.Size = new Size(162, 21);
            this.cbxClass.TabIndex = 2;
            this.cbxClass.SelectedIndexChanged += new EventHandler(this.cbxClass_SelectedIndexChanged);
            // 
            // lblModel
            // 
            this.lblModel.Location = new Point(4, 84);
            this.lblModel.Name = "lblModel";
            this.lblModel.Size = new Size(73, 21);
            this.lblModel.TabIndex = 5;
            this.lblModel.Text = "*Model";
            this.lblModel.TextAlign = ContentAlignment.MiddleRight;
            // 
            // cbxModel
            // 
            this.cbxModel.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            this.cbxModel.AutoCompleteSource = AutoCompleteSource.ListItems;
            this.cbxModel.FormattingEnabled = true;
            this.cbxModel.Location = new Point(86, 84);
            this.cbxModel.Name = "cbxModel";
            this.cbxModel.Size = new Size(162, 21);
            this.cbxModel.TabIndex = 4;
            this.cbxModel.SelectedIndexChanged += new EventHandler(this.cbxModel_SelectedIndexChanged);
            // 
            // lblFirmware
            // 
            this.lblFirmware.Location = new Point(4, 57);
            this.lblFirmware.Name = "lblFirmware";
            this.lblFirmware.Size = new Size(73, 21);
            this.lblFirmware.TabIndex = 7;
            this.lblFirmware.Text = "*Firmware";
            this.lblFirmware.TextAlign = ContentAlignment.MiddleRight;
            // 
            // cbxFirmware
            // 
            this.cbxFirmware.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            this.cbxFirmware.AutoCompleteSource = AutoCompleteSource.ListItems;
            this.cbxFirmware.FormattingEnabled = true;
            this.cbxFirmware.Location = new Point(86, 57);
            this.cbxFirmware.Name = "cbxFirmware";
            this.cbxFirmware.Size = new Size(162, 21);
            this.cbxFirmware.TabIndex = 6;
            this.cbxFirmware.SelectedIndexChanged += new EventHandler(this.cbxFirmware_SelectedIndexChanged);
            // 
            // SearchModel
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.lblFirmware);
            this.Controls.Add(this.cbxFirmware);
            this.Controls.Add(this.lblModel);
            this.Controls.Add(this.cbxModel);
            this.Controls.Add(this.lblClass);
            this.Controls.Add(this.cbxClass);
            this.Controls.Add(this.lblFamily);
            this.Controls.Add(this.cbxFamily);
            this.Name = "SearchModel";
            this.Size = new Size(253, 113);
            this.Load += new EventHandler(this.SearchModel_Load);
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// The setter only stores the string. It does not select anything in cbxModel, and it
        /// leaves ModelPath unchanged.
        /// </summary>
        public string ModelName
        {
            get
            {
                return this.modelName;
            }
            set
            {
                this.modelName = value;
            }
        }

        public string ModelPath
        {
            get
            {
                return this.modelPath;
            }
        }

        public ModelsManagment ModManager
        {
            get
            {
                return this.modManager;
            }
            set
            {
                this.modManager = value;
            }
        }
    }
}
