/*
 * Shows a fixed-size modal about box. Each IAboutDlg property reads or writes one designer control
 * directly, so whatever is set before ShowDialog is what appears.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Starter
{
    /// <summary>
    /// The framework's about dialog (BaseSupport.UsesFrameworkAboutDlg): the product, its version,
    /// the user's identification number, e-mail and licences, and the product's icon.
    /// </summary>
    public partial class AboutDlg : Form, IAboutDlg
    {
        public AboutDlg()
        {
            InitializeComponent();
        }

        #region IAboutDlg

        public string Title
        {
            get { return this.Text; }
            set { this.Text = value; }
        }

        public string Product
        {
            get { return this.productLabel.Text; }
            set { this.productLabel.Text = value; }
        }

        public string Version
        {
            get { return this.versionLabel.Text; }
            set { this.versionLabel.Text = value; }
        }

        public string Uin
        {
            get { return this.uinLabel.Text; }
            set { this.uinLabel.Text = value; }
        }

        public string LicensesList
        {
            get { return this.licensesTextBox.Text; }
            set { this.licensesTextBox.Text = value; }
        }

        public string Email
        {
            get { return this.emailLabel.Text; }
            set { this.emailLabel.Text = value; }
        }

        /// <summary>
        /// The property is write-only: the icon is turned into a bitmap for the picture box, which
        /// stretches it to 32 by 32, and null clears the image.
        /// </summary>
        public Icon ProductIcon
        {
            set
            {
                this.iconPictureBox.Image = (value == null ? null : value.ToBitmap());
            }
        }

        /// <summary>
        /// Returns OK when the dialog closes by the OK button, Enter or Esc, since the button is
        /// both the accept and the cancel button; closing the window another way gives Cancel.
        /// </summary>
        public DialogResult ShowDialog(Form owner)
        {
            return base.ShowDialog(owner);
        }

        #endregion
    }
}
