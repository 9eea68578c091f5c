/*
 * Shows a dialog for the shared ConfigStore.EnabledCompleteWriting setting. On load, the check box
 * takes the stored value, and Confirm writes the check box state back and closes the form. Closing
 * the window any other way leaves the setting unchanged.
 */
using static CommissioningMPXPro.Config;
using System;
using System.Windows.Forms;

namespace CommissioningMPXPro
{
    public partial class AdvancedWriting : Form
    {
        public AdvancedWriting()
        {
            InitializeComponent();
        }

        private void btnConfirm_Click(object sender, EventArgs e)
        {
            ConfigStore.EnabledCompleteWriting = chkEnable.Checked;
            this.Close();
        }

        private void AdvancedWriting_Load(object sender, EventArgs e)
        {
            InitLang();
            // The designer leaves the box unchecked, so without this line Confirm would store
            // false unless the user ticked it again.
            chkEnable.Checked = ConfigStore.EnabledCompleteWriting;
        }

        private void InitLang()
        {
            // These texts replace the designer's asterisk-marked placeholder texts.
            this.Text = T.Get("%ADVANCEDWRITING.TITLE%", "Enable Advanced Writing");
            lblMain.Text = T.Get("%ADVANCEDWRITING.MAIN%", "This option changes behaviour of RS485/TLan communication. If you enable this option, during the writing procedure all parameters will be sent to device.  Otherwise if this option is disabled machine parameters will not be sent to device. Be aware on enabling this option because changing machine parameters could result in an configuration not compatible with device's installed hardware");
            chkEnable.Text = T.Get("%ADVANCEDWRITING.ENABLE%", "Enable Advanced Writing for RS485/TLan");
            btnConfirm.Text = T.Get("%ADVANCEDWRITING.CONFIRM%", "Confirm");
        }
    }
}
