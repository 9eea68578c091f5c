using System;
using System.Drawing;
using System.Windows.Forms;
using CommissioningCommon;

namespace CommissioningIR33.Common
{
    /// <summary>
    /// Carries the toolbox action that was triggered.
    /// </summary>
    public delegate void OnActionDelegate(VarToolBoxRed.Actions action);
    public delegate void OnChangedFilterDelegate();

    /// <summary>
    /// The commissioning page's tool strip: the bank shown, Read all / Write all and the search
    /// text of the variable filter (as 005's VarToolBoxRed, with MPXPro's banks): MPXPro's, for IR33's
    /// banks, which may carry a name.
    /// </summary>
    public partial class VarToolBoxRed : UserControl
    {
        #region Enumerates
        public enum Actions
        {
            BankAdd,
            BankRemove,
            BankCopy,
            SetupApply,
            ReadAll,
            ReadCurrent,
            WriteAll,
            WriteCurrent,
        }
        #endregion

        #region Privates variables
        private OnActionDelegate onAction;
        private OnChangedFilterDelegate onChangedFilter;
        private int bankNr;
        private IVarManager varManager;
        #endregion

        public VarToolBoxRed()
        {
            InitializeComponent();

            btnReadVar.Text = T.Get("%COMMON.READ%", "Read");
            btnWriteVar.Text = T.Get("%COMMON.WRITE%", "Write");
            lblContaining.Text = T.Get("%COMMON.FILTER_SEARCH%", "Search");
        }

        #region Delegates
        public event OnActionDelegate OnAction
        {
            add { onAction += value; }
            remove { onAction -= value; }
        }

        public event OnChangedFilterDelegate OnChangedFilter
        {
            add { onChangedFilter += value; }
            remove { onChangedFilter -= value; }
        }
        #endregion

        #region Public properties
        public IVarManager VarManager
        {
            get { return varManager; }
            set { varManager = value; }
        }

        /// <summary>The bank shown, named as its tab is ("Bank 0" … "Bank 6").</summary>
        public int BankNr
        {
            get { return bankNr; }
            set
            {
                bankNr = value;
                lblBank.Text = T.Get("%SETUP.BANK%", "Bank") + " " + bankNr;
            }
        }

        /// <summary>A bank the user has named shows its name in place of its number.</summary>
        public string BankName
        {
            set { lblBank.Text = value; }
        }

        public string ReadText
        {
            get { return btnReadVar.Text; }
            set { btnReadVar.Text = value; }
        }

        public string WriteText
        {
            get { return btnWriteVar.Text; }
            set { btnWriteVar.Text = value; }
        }
        #endregion

        #region Public methods
        public void UpdateControl()
        {
        }

        public void EnableWriteCurrent(bool enable)
        {
            btnWriteVar.Enabled = enable;
        }

        public void EnableRead(bool enable)
        {
            btnReadVar.Enabled = enable;
        }
        #endregion

        #region Events
        private void btnReadVar_Click(object sender, EventArgs e)
        {
            if (onAction != null)
                onAction(Actions.ReadAll);
        }

        private void btnWriteVar_Click(object sender, EventArgs e)
        {
            if (onAction != null)
                onAction(Actions.WriteAll);
        }

        /// <summary>
        /// The filter takes the text before OnChangedFilter fires; the label is red while a search
        /// text is set.
        /// </summary>
        private void txtContaining_TextChanged(object sender, EventArgs e)
        {
            varManager.CurrentFilter.Contain = txtContaining.Text;

            if (onChangedFilter != null)
                onChangedFilter();

            lblContaining.ForeColor = txtContaining.Text != "" ? Color.Red : Color.Black;
        }
        #endregion
    }
}
