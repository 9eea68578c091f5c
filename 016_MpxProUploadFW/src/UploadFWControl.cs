using System.Windows.Forms;

using MpxProUploadFW.Steps;
using CommissioningCommon;
using IDriver;

using File2CFHelper;      

namespace MpxProUploadFW
{
	public interface IUploadFWControl
	{
		void Start(string comPortRS485, string comPortTLAN, IVarManager varManager, IDriver.IDriver driver, string basePath2CF);

		/// <summary>
		/// Raised around each step change so a host can react before and after CurrentStep moves.
		/// </summary>
		event UploadFWControl.OnStepDelegate OnBeforeStep;
		event UploadFWControl.OnStepDelegate OnAfterStep;

		Steps.StepsEnum CurrentStep{get;}
		bool Working { get; }
        string PortRS485 { get; set; }
        string PortTLan { get; set; }
	}

    public partial class UploadFWControl
    {
		#region Delegates

		public delegate void OnStepDelegate(object sender, Steps.StepsEnum currentStep);

        #endregion

        #region Fields
		public event OnStepDelegate OnBeforeStep;
		public event OnStepDelegate OnAfterStep;

		private Steps.StepsEnum _currentStep;
		bool _working = false;
        string _comPortRS485;
        string _comPortTLan;

        IVarManager _varmanager;
        private string _basepath2CF;
		#endregion

		#region Properties

		public Steps.StepsEnum CurrentStep
		{
			get { return _currentStep; }
		}

		public bool Working
		{
			get { return _working; }
		}

        public string PortRS485
        {
            get { return _comPortRS485; }

            set
            {
                _comPortRS485 = value;
                // The select-FW step may not exist yet; in that case only the field is stored.
                if (_step_SelectFW != null)
                    _step_SelectFW.DefaultPort = value;
            }
        }
        public string PortTLan
        {
            get { return _comPortTLan; }

            set
            {
                _comPortTLan = value;
                // Both port setters write the same DefaultPort, so whichever one is set last wins.
                if (_step_SelectFW != null)
                    _step_SelectFW.DefaultPort = value;
            }
        }

        #endregion
    }
}
