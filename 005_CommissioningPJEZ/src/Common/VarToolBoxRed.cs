/*
 * A one-row toolbar whose Read and Write buttons raise OnAction with ReadAll or WriteAll. A label
 * shows the set number, and the search box text goes into the assigned IVarManager's filter before
 * OnChangedFilter is raised. The host must assign VarManager before any text is typed, because the
 * text handler uses it without a null check; the buttons work without it.
 */
using System;
using System.Windows.Forms;
using CommissioningCommon;
using System.Drawing;

namespace CommissioningPJEZ.Common
{
    public delegate void OnActionDelegate(VarToolBoxRed.Actions action);
    public delegate void OnChangedFilterDelegate();

    public partial class VarToolBoxRed : UserControl
    {
        #region Enumerates
        /// <summary>
        /// Only ReadAll and WriteAll are raised by this control's own handlers.
        /// </summary>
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
        /// <summary>
        /// Last number accepted by SetNr; values below 1 never reach it.
        /// </summary>
        private int setNr;
        private IVarManager varManager;
        #endregion

        #region Constructors
        public VarToolBoxRed()
        {
            InitializeComponent();

            InitLang();
        }

        #endregion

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

        public int SetNr
        {
            get { return setNr; }
            // A value of 1 or more is stored and shown after the set caption, e.g. 3 gives "Set 3"
            // when the default text applies. Anything below 1 shows the main-set caption but keeps
            // the previous setNr, so after setting 3 then 0 the getter still returns 3.
            set
            {
                if (value >= 1)
                {
                    setNr = value;
                    lblBank.Text = T.Get("%COMMON.BANK%", "Set") + " " + setNr;
                }
                else
                    lblBank.Text = T.Get("%COMMON.MAINBANK%", "Main set");
            }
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

        #region Private methods
        /// <summary>
        /// Called once from the constructor; replaces the designer's starred placeholder captions
        /// on both buttons and the search label.
        /// </summary>
        private void InitLang()
        {
            btnReadVar.Text = T.Get("%COMMON.READ%", "Read");
            btnWriteVar.Text = T.Get("%COMMON.WRITE%", "Write");
            lblContaining.Text = T.Get("%COMMON.FILTER_SEARCH%", "Search");
        }
        #endregion

        #region Events
        private void btnReadVar_Click(object sender, EventArgs e)
        {
            // With no subscribers, a click does nothing.
            if (onAction != null)
                onAction(Actions.ReadAll);
        }

        private void btnWriteVar_Click(object sender, EventArgs e)
        {
            if (onAction != null)
                onAction(Actions.WriteAll);
        }

      
        /// <summary>
        /// The filter is written before OnChangedFilter fires, so subscribers already see the new
        /// text. The label then turns red while search text is present and black when the box is
        /// empty.
        /// </summary>
        private void txtContaining_TextChanged(object sender, EventArgs e)
        {
            varManager.CurrentFilter.Contain = txtContaining.Text;

            if (onChangedFilter != null)
                onChangedFilter();

            if (txtContaining.Text != "")
            {
                lblContaining.ForeColor = Color.Red;
                varManager.CurrentFilter.Contain = txtContaining.Text;
            }
            else
            {
                lblContaining.ForeColor = Color.Black;
                varManager.CurrentFilter.Contain = "";
            }
        }
        #endregion
    }
}
