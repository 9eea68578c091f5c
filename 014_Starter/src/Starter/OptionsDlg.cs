using System.Collections.Generic;
using System.Windows.Forms;

using ObjectStore.pluginbase;

namespace Starter
{
    /// <summary>
    /// The plug-ins' option pages, one tab each. The pages are told through OptionApply (OK) or
    /// OptionCancel (Cancel); ModifiedContexts lists the contexts whose page reported a change
    /// (OptionModify).
    /// </summary>
    public partial class OptionsDlg : Form, IOptionsContainer
    {
        public event OptionCancelHandler OptionCancel;
        public event OptionApplyHandler OptionApply;

        private readonly List<string> modifiedContexts = new List<string>();

        public OptionsDlg()
        {
            InitializeComponent();
        }

        public List<string> ModifiedContexts
        {
            get { return this.modifiedContexts; }
        }

        /// <summary>
        /// Adds the page (a control) on a tab of its own, labelled with its Contextlabel.
        /// </summary>
        public void AddPage(IOptionsPage page)
        {
            page.Container = this;
            page.OptionModify += new OptionModifyHandler(this.Page_OptionModify);
            Control control = (Control)page;
            control.Dock = DockStyle.Fill;
            TabPage tab = new TabPage(string.IsNullOrEmpty(page.Contextlabel) ? page.Context : page.Contextlabel);
            tab.Controls.Add(control);
            this.pagesTabControl.TabPages.Add(tab);
        }

        private void Page_OptionModify(object sender)
        {
            string context = ((IOptionsPage)sender).Context;
            if (!this.modifiedContexts.Contains(context))
                this.modifiedContexts.Add(context);
        }

        private void okButton_Click(object sender, System.EventArgs e)
        {
            if (this.OptionApply != null)
                this.OptionApply(this);
        }

        private void cancelButton_Click(object sender, System.EventArgs e)
        {
            this.modifiedContexts.Clear();
            if (this.OptionCancel != null)
                this.OptionCancel(this);
        }
    }
}
