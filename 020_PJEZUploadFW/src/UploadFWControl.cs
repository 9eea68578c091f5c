/*
 * Runs a firmware-upload wizard as a WinForms control that shows one step control at a time,
 * filling the whole area. Start builds the upload logic from the host's variable manager, driver
 * and base path, hands it the stored port and shows the first step. Each step control is created
 * for its step over the same logic object, and its Previous, Next and Exit events call Go again.
 * Go notifies the host, leaves the old step, swaps the child control and then enters the new step.
 * Start must run before any step appears, because step controls are built over the logic.
 */
using System;
using System.Windows.Forms;
using CommissioningCommon;
using PJEZUploadFW.Steps;

namespace PJEZUploadFW
{
    /// <summary>
    /// The firmware-upload wizard (SelectFW, Scan, SelectDevice, Upload, Verify) over the
    /// logic of UploadLogic, on the one COM port it is given (COMPort).
    /// </summary>
    public class UploadFWControl : UserControl
    {
        public delegate void OnStepDelegate(StepsEnum stepFrom, StepsEnum stepTo);
        public event OnStepDelegate OnBeforeStep;
        public event OnStepDelegate OnAfterStep;
        public event EventHandler OnStartUpload;

        private IUploadLogic logic;
        private StepControl stepControl;
        private StepsEnum currentStep;
        private string comPort = "";

        /// <summary>
        /// Before Start there is no logic, so the wizard reports that it is not working.
        /// </summary>
        public bool Working { get { return logic != null && logic.Working; } }
        public StepsEnum CurrentStep { get { return currentStep; } }
        public IUploadLogic Logic { get { return logic; } }

        /// <summary>
        /// The port the logic opens; kept until Start creates the logic.
        /// </summary>
        public string COMPort
        {
            // Before Start the port lives only in the field. After Start, reads come from the
            // logic and writes go to both the field and the logic.
            get { return logic != null ? logic.COMPort : comPort; }
            set { comPort = value; if (logic != null) logic.COMPort = value; }
        }

        public void Start(IVarManager varManager, IDriver.IDriver driver, string basePath2CF)
        {
            logic = new UploadLogic(varManager, driver, basePath2CF);
            logic.COMPort = comPort;
            // Re-raises the logic's start-of-upload event with this control as sender.
            logic.OnStartUpload += delegate { if (OnStartUpload != null) OnStartUpload(this, EventArgs.Empty); };
            // force makes Go build the first step even when currentStep already equals SelectFW,
            // as it does on a repeated Start.
            Go(StepsEnum.SelectFW, true);
        }

        /// <summary>
        /// Closing is allowed only on the first step.
        /// </summary>
        public bool CanClose()
        {
            return currentStep == StepsEnum.SelectFW;
        }

        private void Go(StepsEnum step, bool force)
        {
            // OnBeforeStep is raised before the same-step check, so it fires even when Go then
            // returns without changing anything.
            if (OnBeforeStep != null)
                OnBeforeStep(currentStep, step);
            if (!force && step == currentStep)
                return;

            if (stepControl != null)
                stepControl.LeaveStep();
            StepControl ctrl = StepControl.Create(step, logic);
            ctrl.Dock = DockStyle.Fill;
            // Steps move by numeric enum value, so the enum order is the wizard order. Previous on
            // the first step and Next on the last step do nothing, because the neighbouring value
            // is not defined.
            ctrl.OnPrevious += s => { if (Enum.IsDefined(typeof(StepsEnum), (int)s - 1)) Go(s - 1, false); };
            ctrl.OnNext += s => { if (Enum.IsDefined(typeof(StepsEnum), (int)s + 1)) Go(s + 1, false); };
            ctrl.OnExit += s => Go(StepsEnum.SelectFW, false);
            Controls.Clear();
            Controls.Add(ctrl);
            stepControl = ctrl;
            // OnAfterStep runs while currentStep still holds the old step, so handlers get (old,
            // new). EnterStep comes last, once the control is shown and currentStep is set.
            if (OnAfterStep != null)
                OnAfterStep(currentStep, step);
            currentStep = step;
            ctrl.EnterStep();
        }
    }
}
