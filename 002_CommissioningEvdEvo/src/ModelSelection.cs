/*
 * Lets the user pick a device model in one of three ways: cascading family, class, firmware and
 * model combos, a code combo holding every model, or a .hex file chosen in a dialog. A change in
 * an upper combo rebuilds every combo below it from ModManager and stores the new index in
 * Config.ConfigStore, and UpdateLists later restores the combos from those stored indexes. Text
 * typed or set in the code or model combo is checked with ModManager.IsValidModel and raises
 * OnSelected or OnUnSelected. The updating flag keeps these events quiet while UpdateLists
 * restores state, and disableEvents stops ModelSelected's own text writes from re-entering the
 * handlers. ModManager must be set before UpdateLists can do anything, and the combo handlers
 * dereference it without a check.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;


namespace CommissioningEvdEvo
{
    /// <summary>
    /// The model picker of EvdEvo's Home page: CommissioningMPXPro.ModelSelection (tied to its
    /// plug-in's Config.ConfigStore) over EvdEvo's Config, with the namespace's selection
    /// delegates and the .hex model files.
    /// </summary>
    public partial class ModelSelection : UserControl
    {
        #region Members

        public event OnSelectedDelegate OnSelected;

        public event OnUnSelectedDelegate OnUnSelected;

        /// <summary>
        /// Upper-cased name of the model last accepted by ModelSelected.
        /// </summary>
        private string modelName = "";

        /// <summary>
        /// Holds either the file returned by GetTxtFile for the selected model or the full path of
        /// a chosen .hex file; the file dialog also opens in it.
        /// </summary>
        private string modelPath = "";

        private ModelsManagment modManager = null;

        /// <summary>
        /// True only while UpdateLists runs; ModelSelected and ModelUnselected raise no events
        /// while it is set, so restoring saved state is not reported as a user choice.
        /// </summary>
        private bool updating = false;

        /// <summary>
        /// Set around ModelSelected's writes to both combo texts, so their TextChanged handlers
        /// return at once instead of validating and selecting again.
        /// </summary>
        private bool disableEvents = false;

        private ToolTip tooltip = new ToolTip();

        #endregion

        #region Properties

        //Nome del modello
        public string ModelName
        {
            get { return modelName; }
            // Only the field changes: the combos and ModelPath keep their state.
            set { modelName = value; }
        }

        //Path del modello
        public string ModelPath
        {
            get { return modelPath; }
        }

        //Manager dei modelli
        public ModelsManagment ModManager
        {
            get { return modManager; }
            set { modManager = value; }
        }

        #endregion

        #region Constructor

        public ModelSelection()
        {
            InitializeComponent();
        }

        private void ModelSelection_Load(object sender, EventArgs e)
        {
            if (DesignMode)
                return;

            //Aggiorna le stringhe del linguaggio
            InitLang();
        }

        #endregion

        #region Events

        private void cbxFamily_SelectedIndexChanged(object sender, EventArgs e)
        {
            // InitClasses has already cleared the class combo, so InitFirmware receives -1 as the
            // class index and skips its enable check.
            InitClasses(cbxFamily.SelectedIndex);
            InitFirmware(cbxFamily.SelectedIndex, cbxClass.SelectedIndex);
            InitModelList();

            //Indice della famiglia selezionato
            Config.ConfigStore.FamilyIndex = cbxFamily.SelectedIndex;
        }

        private void cbxClass_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Rebuilds firmware and models for the new family and class pair; the family index
            // stays as stored.
            InitFirmware(cbxFamily.SelectedIndex, cbxClass.SelectedIndex);
            InitModelList();

            //Indice della classe selezionata
            Config.ConfigStore.ClassIndex = cbxClass.SelectedIndex;
        }

        private void cbxFirmware_SelectedIndexChanged(object sender, EventArgs e)
        {            
            // The model list is filtered by all three current indexes, and any combo with no
            // selection passes -1.
            InitModelList();

            //Indice del Firmware selezionato
            Config.ConfigStore.FirmwareIndex = cbxFirmware.SelectedIndex;
        }

        private void cbxModel_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        #endregion

        #region Inizializzazioni

        //Inizializza le stringhe del linguaggio
        private void InitLang()
        {
            this.Text = T.Get("%HOME.SEARCHMODEL%", "Search Model");
            lblClass.Text = T.Get("%HOME.CLASSES%", "Classes");
            lblFamily.Text = T.Get("%HOME.FAMILIES%", "Families");
            lblFirmware.Text = T.Get("%HOME.FWS%", "Firmware");
            lblModel.Text = T.Get("%HOME.MODELS%", "Models");
            lblSearchByCode.Text = T.Get("%HOME.SEARCHCODE%", "Search by code");
            lblSearchByFamily.Text = T.Get("%HOME.SEARCHFAMILY%", "Search by family");
            lblSearchFile.Text = T.Get("%HOME.SEARCHFILE%", "Search file");
            lblCode.Text = T.Get("%HOME.CODE%", "Code");
            lblFilename.Text = T.Get("%HOME.FILENAME%", "File name");
        }

        //Inizializza la combo delle famiglie
        private void InitFamily()
        {
            // Every lower combo is emptied too, so no list from an earlier family can outlive a
            // rebuild.
            cbxFamily.Items.Clear();
            cbxFamily.Items.AddRange(modManager.GetFamiliesDescriptions().ToArray());
            cbxFamily.SelectedIndex = -1;
            cbxFamily.Text = "";

            cbxClass.Items.Clear();
            cbxClass.SelectedIndex = -1;
            cbxClass.Text = "";

            cbxFirmware.Items.Clear();
            cbxFirmware.SelectedIndex = -1;
            cbxFirmware.Text = "";

            cbxModel.Items.Clear();
            cbxModel.SelectedIndex = -1;
            cbxModel.Text = "";
        }        

        //Inizializza la combobox delle classi, in base alla famiglia
        private void InitClasses(int familyIndex)
        {
            cbxClass.Items.Clear();
            // Setting SelectedIndex to -1 and Text to "" leaves the class combo showing no choice
            // until UpdateLists or the user picks one.
            cbxClass.Items.AddRange(modManager.GetClassesDescriptions(familyIndex).ToArray());    
            cbxClass.SelectedIndex = -1;
            cbxClass.Text = "";

            cbxFirmware.Items.Clear();
            cbxFirmware.SelectedIndex = -1;
            cbxFirmware.Text = "";

            cbxModel.Items.Clear();
            cbxModel.SelectedIndex = -1;
            cbxModel.Text = "";

            //Abilita la combo delle classi in base alle classi contenute nel modello
            if (familyIndex != -1)
            {
                // The class combo is enabled only if the family has classes; otherwise the stored
                // ClassIndex goes back to -1, so a later UpdateLists restores no class. With
                // familyIndex -1 the Enabled state is left as it was.
                cbxClass.Enabled = (modManager.GetClassesDescriptions(familyIndex).Count > 0);
                if (!cbxClass.Enabled)
                    Config.ConfigStore.ClassIndex = -1;
            }
        }

        //Inizializza la combobox dei firmware, in base alla famiglia e alla classe
        private void InitFirmware(int familyIndex, int classIndex)
        {
            cbxFirmware.Items.Clear();
            cbxFirmware.Items.AddRange(modManager.GetFirmwareDescriptions(familyIndex, classIndex).ToArray());   
            cbxFirmware.SelectedIndex = -1;
            cbxFirmware.Text = "";

            cbxModel.Items.Clear();
            cbxModel.SelectedIndex = -1;
            cbxModel.Text = "";

            //Abilita la combo dei firmware, se sono presenti
            if (familyIndex != -1 && classIndex != -1)
            {
                // The same rule one level down: no firmware for this family and class disables the
                // combo and clears the stored FirmwareIndex.
                cbxFirmware.Enabled = (modManager.GetFirmwareDescriptions(familyIndex, classIndex).Count > 0);
                if (!cbxFirmware.Enabled)
                    Config.ConfigStore.FirmwareIndex = -1;
            }
        }

        //Inizializza la combo dei modelli in base ai parametri del modello
        private void InitModelList()
        {
            // Only Items and Text are cleared here; the model chosen earlier is dropped along with
            // the old items.
            cbxModel.Items.Clear();
            cbxModel.Items.AddRange(
                    modManager.GetModels(
                    cbxFamily.SelectedIndex,
                    cbxClass.SelectedIndex,
                    cbxFirmware.SelectedIndex).ToArray());
            cbxModel.Text = "";
        }

        #endregion

        #region Utilità

        /// <summary>
        /// Rebuilds the lists and reapplies the stored selection. It returns at once when there is
        /// no manager, when a call is already running, or when a file name is shown, because a
        /// chosen file takes precedence over the combo selection.
        /// </summary>
        public void UpdateLists(bool reset)
        {
            if (modManager == null)
                return;
            if (updating)
                return;
            if (txtFilename.Text != "")
                return;

            updating = true;

            //Reinizializza la combo della famiglia
            InitFamily();

            //Inizializza la ricerca per codice
            InitCode();

            //Fa il reset della selezione
            if (reset)
            {
                // A reset stores family 0 and no class or model; FirmwareIndex keeps its stored
                // value.
                Config.ConfigStore.FamilyIndex = 0;
                Config.ConfigStore.ClassIndex = -1;
                Config.ConfigStore.ModelIndex = -1;
            }
            
            // The order matters: setting the family fires its handler, which fills the class list
            // that the next check tests. Example: stored indexes 2, 1, 0 give family 2, then class
            // 1 if the class list has more than one item, then firmware 0. A stored -1 always
            // passes the check and leaves that combo unselected.
            if (cbxFamily.Items.Count > Config.ConfigStore.FamilyIndex)
                cbxFamily.SelectedIndex = Config.ConfigStore.FamilyIndex;

            if (cbxClass.Items.Count > Config.ConfigStore.ClassIndex)
                cbxClass.SelectedIndex = Config.ConfigStore.ClassIndex;

            if (cbxFirmware.Items.Count > Config.ConfigStore.FirmwareIndex)
                cbxFirmware.SelectedIndex = Config.ConfigStore.FirmwareIndex;

            if (cbxModel.Items.Count > Config.ConfigStore.ModelIndex)
                cbxModel.SelectedIndex = Config.ConfigStore.ModelIndex;

            // When a model is restored, writing the code text passes through cbxCode_TextChanged
            // and ModelSelected, which raise nothing while updating is set.
            if (cbxModel.SelectedIndex != -1)
            {
                if (cbxCode.Text != Config.ConfigStore.ModelName)
                    cbxCode.Text = Config.ConfigStore.ModelName;
            }
            else
            {
                // Without a model, a stored file name is shown instead; from then on UpdateLists
                // returns early until the text is cleared.
                cbxCode.SelectedIndex = -1;

                if (Config.ConfigStore.ModelTxtFile != "")
                    txtFilename.Text = Config.ConfigStore.ModelTxtFile;
            }            
           
            // The flag is cleared only after every restore step, so events fired by those steps
            // are not reported.
            updating = false;
        }

        private void InitCode()
        {
            cbxCode.Items.Clear();
            // The code combo lists every model, unfiltered by family, class or firmware.
            cbxCode.Items.AddRange(modManager.GetModels().ToArray());
        }

        private void cbxCode_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        #endregion

        #region OnSelected, OnUnSelected
        private void ModelUnselected()
        {
            // OnUnSelected is raised only for changes the user makes, never during UpdateLists.
            if (!updating)
            {
                //Event OnUnSelected
                if (OnUnSelected != null)
                    OnUnSelected();
            }
        }

        private void ModelSelected(string model)
        {
            modelName = model.ToUpper();
            // The path is looked up with the upper-cased name, whatever case was typed.
            modelPath = modManager.GetTxtFile(modelName);
            disableEvents = true;
            cbxCode.Text = model.ToUpper();
            //Font
            cbxCode.Font = new System.Drawing.Font(cbxCode.Font, System.Drawing.FontStyle.Bold);
            // Keeps the caret at the end of the text that has just been rewritten, so typing can
            // continue where it was.
            cbxCode.SelectionStart = cbxCode.Text.Length;
            cbxModel.Text = model.ToUpper();
            //Font
            cbxModel.Font = new System.Drawing.Font(cbxModel.Font, System.Drawing.FontStyle.Bold);
            cbxModel.SelectionStart = cbxModel.Text.Length;            
            this.Refresh();
            disableEvents = false;

            // Outside UpdateLists a combo choice replaces any chosen file. OnSelected's second
            // argument is always true here, since this branch runs only when updating is false.
            if (!updating)
            {
                //Cancello la selezione del file
                txtFilename.Text = "";

                //Event OnSelection
                if (OnSelected != null)
                    OnSelected(model, !updating);
            }
        }

        private void cbxCode_TextChanged(object sender, EventArgs e)
        {
            // Every keystroke is validated: a partial code raises OnUnSelected until the text
            // matches a model exactly.
            if (disableEvents)
                return;

            //Traccia il cambiamento del codice e aggiorna il path
            if (modManager.IsValidModel(cbxCode.Text))
                ModelSelected(cbxCode.Text);
            else
            {
                ModelUnselected();
            }
        }

        private void cbxModel_TextChanged(object sender, EventArgs e)
        {
            if (disableEvents)
                return;

            if (modManager.IsValidModel(cbxModel.Text))
                ModelSelected(cbxModel.Text);
            else
            {
                ModelUnselected();
            }
        }

        private void btnFilename_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.CheckFileExists = true;
            ofd.CheckPathExists = true;
            ofd.DefaultExt = ".hex";
            ofd.Filter = T.Get("%HOME.MODELFILES%", "Model files") + " (*.hex)|*.hex";
            ofd.Multiselect = false;
            ofd.InitialDirectory = modelPath;
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                // Lets the form repaint after the dialog closes and before the lists are changed.
                Application.DoEvents();

                modelPath = ofd.FileName;
                // The file name is shown first, so later UpdateLists calls return early and keep
                // this choice.
                txtFilename.Text = modelPath;

                // Clearing the family runs its handler, which empties the lower combos and stores
                // -1. Clearing the code text passes through cbxCode_TextChanged before OnSelected
                // is raised with the file path.
                cbxFamily.SelectedIndex = -1;                
                cbxCode.SelectedIndex = -1;
                cbxCode.Text = "";
                
                //Call OnSelect
                if (OnSelected != null)
                    OnSelected(modelPath, true);
            }
        }

        private void txtFilename_MouseHover(object sender, EventArgs e)
        {
            // The tooltip shows the full path, which can be longer than the box can display.
            tooltip.Show(txtFilename.Text, txtFilename);
        }
        #endregion
    }
}
