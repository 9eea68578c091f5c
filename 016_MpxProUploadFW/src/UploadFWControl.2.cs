/*
 * A wizard-style host control that shows one step panel at a time and moves between them in the
 * order of the StepsEnum values. Start builds the UploadLogic shared by every step and loads the
 * first step. Go replaces the hosted panel and gives it that logic, the port routine and
 * navigation handlers. The panel's previous, next and exit requests lead back into Go. The port
 * properties, Working and CanClose report on or forward to the logic and the current step; the
 * logic's upload-start event is passed on to this control's subscribers.
 */
using System;
using System.Windows.Forms;
using CommissioningCommon;
using System.Drawing;
using File2CFHelper;
using System.Resources;
using System.Reflection;
using MpxProUploadFW.Steps;

namespace MpxProUploadFW
{
    public partial class UploadFWControl : UserControl, IUploadFWControl
    {
        /// <summary>
        /// Handlers receive the step being left and the step being entered.
        /// </summary>
        public delegate void OnStepDelegate(StepsEnum stepFrom, StepsEnum stepTo);
        public event OnStepDelegate OnBeforeStep;
        public event OnStepDelegate OnAfterStep;

        /// <summary>
        /// Re-raised from the logic's own OnStartUpload, with this control as sender.
        /// </summary>
        public event EventHandler OnStartUpload;

        public UploadFWControl()
        {
            InitializeComponent();
        }

        public bool Working
        {
            // False until Start has created the logic.
            get { return logic != null && logic.Working; }
        }

        public StepsEnum CurrentStep
        {
            get
            {
                return currentStep;
            }
        }

        public string PortTLan
        {
            get
            {
                // Before Start the getter returns an empty string and the setter discards the
                // value.
                if (logic != null)
                {
                    return logic.PortTLan;
                }
                return "";
            }
            set
            {
                if (logic != null)
                {
                    logic.PortTLan = value;
                }
            }
        }

        public string PortRS485
        {
            get
            {
                if (logic != null)
                {
                    return logic.PortRS485;
                }
                return "";
            }
            set
            {
                if (logic != null)
                {
                    logic.PortRS485 = value;
                }
            }
        }

        private StepsEnum currentStep;
        private StepControl stepControl;

        #region Logic
        private UploadLogic logic;
        #endregion
        #region Port Update
        /// <summary>
        /// Only step panels created by later Go calls receive this routine; the panel already shown
        /// keeps the value it was given.
        /// </summary>
        public UpdatePortDelegate UpdatePortRoutine {
            set
            {
                UpdatePort = value;
            }
        }
        private UpdatePortDelegate UpdatePort = null;
        #endregion

        public void Start(string comPortRS485, string comPortTLAN, IVarManager varManager, IDriver.IDriver driver, string basePath2CF)
        {
            logic = new UploadLogic(comPortRS485, comPortTLAN, varManager, driver, basePath2CF);
            logic.OnStartUpload += new EventHandler(logic_OnStartUpload);
            // Forced because currentStep starts at the enum's default value, which may already
            // equal SelectFW, and the unchanged-step check would then load no panel.
            Go(StepsEnum.SelectFW, true);
        }

        private void Go(StepsEnum step)
        {
            Go(step, false);
        }

        private void Go(StepsEnum step, bool force)
        {
            if (OnBeforeStep != null)
            {
                OnBeforeStep(currentStep, step);
            }
            // OnBeforeStep has already fired by this point, even when this return skips the
            // change.
            if (!force && step == currentStep)
            {
                return;
            }

            StepControl ctrl = null;

            switch (step)
            {
                case StepsEnum.SelectFW:
                    {
                        ctrl = new SelectFWControl();
                        break;
                    }
                case StepsEnum.Scan:
                    {
                        ctrl = new ScanControl();
                        break;
                    }
                case StepsEnum.SelectDevice:
                    {
                        ctrl = new SelectDeviceControl();
                        break;
                    }
                case StepsEnum.Upload:
                    {
                        ctrl = new UploadControl();
                        break;
                    }
                case StepsEnum.Verify:
                    {
                        ctrl = new VerifyControl();
                        break;
                    }
            }

            // A step value not handled by the switch leaves the current panel and currentStep
            // unchanged.
            if (ctrl != null)
            {
                this.Controls.Clear();
                ctrl.OnPrevious += new StepControl.OnAction(ctrl_OnPrevious);
                ctrl.OnNext += new StepControl.OnAction(ctrl_OnNext);
                ctrl.OnExit += new StepControl.OnAction(ctrl_OnExit);
                ctrl.Logic = logic;
                ctrl.Visible = true;
                ctrl.Location = new Point(0, 0);
                ctrl.Dock = DockStyle.Fill;
                ctrl.AutoScaleMode = AutoScaleMode.Dpi;
                ctrl.UpdatePortRoutine = UpdatePort;

                stepControl = ctrl;

                this.Controls.Add(ctrl);

                // Raised before currentStep is updated, so handlers see the old step as stepFrom.
                if (OnAfterStep != null)
                {
                    OnAfterStep(currentStep, step);
                }
                currentStep = step;
            }
        }

        #region Event handlers
        private void ctrl_OnPrevious(StepsEnum step)
        {
            // Moves to the numerically previous enum value. For example, from a step with value 2
            // it goes to 1; from the lowest value the check fails and nothing happens. Wizard
            // order therefore depends on the enum's numeric order.
            int currentStepInt = (int)step - 1;
            if (Enum.IsDefined(typeof(StepsEnum), currentStepInt))
            {
                Go((StepsEnum)currentStepInt);
            }
        }

        private void ctrl_OnNext(StepsEnum step)
        {
            // Same rule forward: from the highest defined value, n+1 is undefined and the wizard
            // stays put.
            int currentStepInt = (int)step + 1;
            if (Enum.IsDefined(typeof(StepsEnum), currentStepInt))
            {
                Go((StepsEnum)currentStepInt);
            }
        }

        private void ctrl_OnExit(StepsEnum step)
        {
            // Not forced, so an exit request while already at SelectFW only raises OnBeforeStep.
            Go(StepsEnum.SelectFW);
        }
        private void logic_OnStartUpload(object sender, EventArgs e)
        {
            if (OnStartUpload != null)
            {
                OnStartUpload(this, new EventArgs());
            }
        }
        #endregion

        #region IUploadFWControl Members
        public bool CanClose()
        {
            // Closing is allowed only at SelectFW or at a step value this switch does not list.
            switch (currentStep)
            {
                case StepsEnum.SelectFW:
                    {
                        return true;
                    }
                case StepsEnum.Scan:
                    {
                        return false;
                    }
                case StepsEnum.SelectDevice:
                    {
                        return false;
                    }
                case StepsEnum.Upload:
                    {
                        return false;
                    }
                case StepsEnum.Verify:
                    {
                        return false;
                    }
            }
            return true;
        }
        #endregion
    }
}
