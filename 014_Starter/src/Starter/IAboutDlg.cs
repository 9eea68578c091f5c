using System;
using System.Windows.Forms;
using System.Drawing;

namespace Starter
{
    /// <summary>
    /// Methods and Properties expected for an standard AboutDlg window to be treated as official AboutDlg used by SSE.
    /// </summary>
    public interface IAboutDlg
    {
        /// <value>
        /// Title of the aboutdlg, usually should link to DlgTitle, the general title of the Application
        /// </value>
        string Title { get; set;}
        /// <value>
        /// The main title 
        /// </value>
        string Product { get; set;}
        /// <value>
        /// Version of the product or a payload.
        /// </value>
        string Version { get; set; }
        /// <value>
        /// User identification number
        /// </value>
        string Uin { get; set; }
        /// <value>
        /// Accessory placeholder for display additional content in the licence part of the aboutdlg window
        /// </value>
        string LicensesList { get; set; }
        /// <value>
        /// User's Email - this can be useful for display more information about the user.
        /// </value>
        string Email { get; set; }
        /// <value>
        /// Icon for the custom about dlg.
        /// </value>
        Icon ProductIcon { set; }
        /// <value>
        /// New about dlgs should be calling the ShowDlg method when the appropriate button from the menubar is clicked, 
        /// and pass itself as the parmaeter, a reference to the MainForm of the app.
        /// </value>
        DialogResult ShowDialog(Form owner);
    }
}
