/*
 * Hosts a ModelSelection control in a fixed-size dialog with OK and Cancel. The control's
 * selection events turn the OK button on and off. Clicking OK copies the control's name and path
 * into private fields and then closes the form, so the getters keep the values from that moment.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CommissioningPJEZ
{
    /// <summary>
    /// A dialog to choose a model (family, class, model) among the templates of ModManager (the last choice shown first); after
    /// OK, ModelName and ModelPath give the choice (empty otherwise). OK is enabled only while a
    /// model is selected.
    /// </summary>
    public class ModelSelectionForm : Form
    {
        private ModelSelection modelSelection = new ModelSelection();
        private Button btnOk = new Button();
        private Button btnCancel = new Button();
        private string modelName = "";
        private string modelPath = "";

        public ModelSelectionForm()
        {
            ClientSize = new Size(420, 240);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            Text = T.Get("%HOMEPAGE.MODELSELECTION%", "Model selection");
            modelSelection.SetBounds(8, 8, 404, 180);
            modelSelection.OnSelected += delegate { btnOk.Enabled = true; };
            modelSelection.OnUnSelected += delegate { btnOk.Enabled = false; };
            btnOk.SetBounds(256, 204, 75, 23);
            btnOk.Text = T.Get("%COMMON.OK%", "Ok");
            btnOk.Enabled = false;
            btnOk.Click += delegate
            {
                modelName = modelSelection.ModelName;
                modelPath = modelSelection.ModelPath;
                // Setting DialogResult on a modal form closes it, so the fields are filled before
                // ShowDialog returns OK.
                DialogResult = DialogResult.OK;
            };
            btnCancel.SetBounds(337, 204, 75, 23);
            btnCancel.Text = T.Get("%COMMON.CANCEL%", "Cancel");
            // This button closes the dialog through its DialogResult alone. As CancelButton, it is
            // also triggered by the Escape key.
            btnCancel.DialogResult = DialogResult.Cancel;
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            Controls.AddRange(new Control[] { modelSelection, btnOk, btnCancel });
        }

        public ModelsManagment ModManager
        {
            get { return modelSelection.ModManager; }
            // The manager is stored before UpdateLists runs, so the lists are rebuilt from the new
            // manager on every assignment.
            set { modelSelection.ModManager = value; modelSelection.UpdateLists(false); }
        }

        public string ModelName
        {
            get { return modelName; }
        }

        public string ModelPath
        {
            get { return modelPath; }
        }
    }
}
