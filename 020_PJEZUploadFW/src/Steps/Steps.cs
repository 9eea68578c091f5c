/*
 * Five wizard steps, each a StepControl that names its StepsEnum value and works only through the
 * shared logic, whose FwFilename and Devices carry the choices from one step to the next. A step
 * that waits on the bus enables tmr and overrides Poll, which returns false to end the waiting.
 * Handlers for the logic's device events are added in EnterStep and removed in LeaveStep, and
 * their rows reach lst through OnUI. Buttons are set through the three flags of SetButtons.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PJEZUploadFW.Steps
{
    /// <summary>
    /// Step 1: the firmware file (its version and the hardware it fits); Next checks the port.
    /// </summary>
    public class SelectFWControl : StepControl
    {
        public SelectFWControl() : base(T.Get("%UPLOADFW.SELECTFW%", "Select Firmware to upload"), Color.LightBlue)
        {
            // btnAction is the step's own action button; each step gives it its text and handler.
            btnAction.Text = T.Get("%UPLOADFW.SELECTFWFILE%", "Choose firmware file");
            btnAction.Visible = true;
            btnAction.Click += delegate
            {
                using (OpenFileDialog dlg = new OpenFileDialog())
                {
                    dlg.Title = btnAction.Text;
                    // The first filter shows .fwp files, the second every file.
                    dlg.Filter = "Firmware (*.fwp)|*.fwp|*.*|*.*";
                    // Cancelling the dialog leaves the current status and buttons as they are.
                    if (dlg.ShowDialog(this) == DialogResult.OK)
                        SelectFile(dlg.FileName);
                }
            };
        }

        public override StepsEnum Step { get { return StepsEnum.SelectFW; } }

        public override void EnterStep()
        {
            lblStatus.Text = T.Get("%UPLOADFW.SELECTFWFILEEX%", "Select filename containing firmware to use for update");
            // On coming back to this step, the file the logic already holds is read again, so the
            // status and the Next flag are restored.
            if (logic.FwFilename != "")
                SelectFile(logic.FwFilename);
        }

        /// <summary>
        /// Reads the file's firmware information; Next is enabled when it can be read.
        /// </summary>
        public void SelectFile(string filename)
        {
            UploadLogic.FWInfo info;
            // info is used only when the read succeeds.
            bool ok = logic.GetFirmwareInfo(filename, out info);
            // Shows the formatted version, then the compatible hardware descriptions joined with
            // ", ".
            lblStatus.Text = ok
                ? T.Get("%UPLOADFW.FWVER%", "Firmware version : {0}", logic.GetFormattedFWVersion(info.FWVersion)) + " - " + string.Join(", ", info.CompatibleHWDescriptions)
                : T.Get("%UPLOADFW.UNABLEREADFILE%", "Unable to read file.");
            SetButtons(false, ok, false);
        }

        protected override bool CanNext()
        {
            // The port is checked only when leaving the step, so a wrong port shows up after the
            // file has been chosen.
            if (logic.CheckPort())
                return true;
            MessageBox.Show(T.Get("%UPLOADFW.INVALIDCOM%", "Invalid COM port. Please choose a valid COM port."), T.Get("%UPLOADFW.INVALIDCOMTITLE%", "Invalid COM port"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            return false;
        }
    }

    /// <summary>
    /// Step 2: the scan of the bus, three cycles over the addresses; each device found is listed
    /// with its firmware, hardware and whether the file fits it.
    /// </summary>
    public class ScanControl : StepControl
    {
        /// <summary>
        /// True while the logic's scan runs; decides whether btnAction stops or starts a scan.
        /// </summary>
        private bool scanning;

        public ScanControl() : base(T.Get("%UPLOADFW.SCANNETWORK%", "Scan Network"), Color.LightGreen,
            T.Get("%UPLOADFW.ADDRESS%", "Address"), T.Get("%UPLOADFW.FW%", "Firmware"), T.Get("%UPLOADFW.HW%", "Hardware ID"), T.Get("%UPLOADFW.COMPATIBLE%", "Compatible"))
        {
            btnAction.Visible = true;
            btnAction.Click += delegate { if (scanning) StopScan(); else StartScan(); };
        }

        public override StepsEnum Step { get { return StepsEnum.Scan; } }

        public override void EnterStep()
        {
            // Subscribed before StartScan, so the handler is in place from the start of the scan;
            // SetCompatibleFirmware also runs before the scan starts.
            logic.OnNewDevice += logic_OnNewDevice;
            logic.SetCompatibleFirmware();
            StartScan();
        }

        public override void LeaveStep()
        {
            base.LeaveStep();
            // EnterStep subscribes again on each entry; without this removal a second visit would
            // add each device twice.
            logic.OnNewDevice -= logic_OnNewDevice;
            if (scanning)
                StopScan();
        }

        private void StartScan()
        {
            // Cleared on each start, so a rescan lists only the devices it finds itself.
            lst.Items.Clear();
            scanning = logic.StartScan();
            lblStatus.Text = scanning ? T.Get("%UPLOADFW.SCANNING%", "Scanning ...") : T.Get("%UPLOADFW.SCANINITFAIL%", "Unable to start scan.");
            btnAction.Text = T.Get("%UPLOADFW.STOPSCAN%", "Stop Scan");
            // The first flag is true only when the scan failed to start; the second stays off
            // while scanning.
            SetButtons(!scanning, false, false);
            tmr.Enabled = scanning;
        }

        private void StopScan()
        {
            scanning = false;
            tmr.Enabled = false;
            logic.StopScan();
            btnAction.Text = T.Get("%UPLOADFW.STARTSCAN%", "Start Scan");
            lblStatus.Text = T.Get("%UPLOADFW.IDLE%", "Idle.");
            // The second flag is on once at least one device was listed.
            SetButtons(true, lst.Items.Count > 0, false);
        }

        protected override bool Poll()
        {
            UploadLogic.ScanStatus status;
            if (logic.GetScanStatus(out status))
            {
                // Cycle counts from 0, so a value above 2 means cycles 0, 1 and 2 are done; the
                // label shows it as Cycle + 1 of 3.
                if (status.Cycle > 2)
                {
                    StopScan();
                    return false;
                }
                lblStatus.Text = T.Get("%UPLOADFW.SCANINFO%", "Device address {0}/{1} Cycle {2}/{3}", status.Address.ToString("000"), UploadLogic.MAXADDRESS, status.Cycle + 1, 3);
                // Progress over all three cycles: with M for MAXADDRESS, address M/2 in cycle 1
                // gives (M/2 + M) * 100 / (3M) = 50, in integer division, capped at 100.
                pbr.Value = Math.Min(100, (status.Address + status.Cycle * UploadLogic.MAXADDRESS) * 100 / (3 * UploadLogic.MAXADDRESS));
            }
            // A failed status read keeps polling as long as the scan is on.
            return scanning;
        }

        private void logic_OnNewDevice(UploadLogic.DeviceInfo info)
        {
            OnUI(delegate
            {
                // The columns follow the header order given to the base constructor.
                lst.Items.Add(new ListViewItem(new[] { info.Address.ToString("000"), logic.GetFormattedFWVersion(info.FWVersion), info.HWType.ToString(), YesNo(info.Compatible) }));
            });
        }
    }

    /// <summary>
    /// Step 3: the devices to update, checked by the user; a device with a newer firmware than
    /// the file's cannot be chosen (no downgrade).
    /// </summary>
    public class SelectDeviceControl : StepControl
    {
        public SelectDeviceControl() : base(T.Get("%UPLOADFW.SELECTDEVICES%", "Select Devices to upgrade"), Color.LightYellow,
            T.Get("%UPLOADFW.ADDRESS%", "Address"), T.Get("%UPLOADFW.FW%", "Firmware"), T.Get("%UPLOADFW.HW%", "Hardware ID"), T.Get("%UPLOADFW.COMPATIBLE%", "Compatible"))
        {
            // ItemCheck comes before the change and may veto it; ItemChecked comes after it and
            // recounts the selection.
            lst.CheckBoxes = true;
            lst.ItemCheck += lst_ItemCheck;
            lst.ItemChecked += delegate { UpdateSelection(); };
        }

        public override StepsEnum Step { get { return StepsEnum.SelectDevice; } }

        public override void EnterStep()
        {
            foreach (UploadLogic.DeviceInfo dev in logic.Devices.Values)
            {
                ListViewItem item = new ListViewItem(new[] { dev.Address.ToString("000"), logic.GetFormattedFWVersion(dev.FWVersion), dev.HWType.ToString(), YesNo(dev.Compatible) });
                // Tag carries the DeviceInfo for the check veto and UpdateSelection; Checked
                // restores the choice saved in userSelected.
                item.Tag = dev;
                item.Checked = dev.userSelected;
                lst.Items.Add(item);
            }
            UpdateSelection();
        }

        private void lst_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            UploadLogic.DeviceInfo dev = (UploadLogic.DeviceInfo)lst.Items[e.Index].Tag;
            // Only checking is vetoed; unchecking is always let through. Checking is refused when
            // the device is not compatible or IsNewer holds for its firmware.
            if (e.NewValue == CheckState.Checked && (!dev.Compatible || logic.IsNewer(dev.FWVersion)))
            {
                e.NewValue = CheckState.Unchecked;
                lblStatus.Text = T.Get("%UPLOADFW.NEWERFW%", "Device has a newer firmware version. Downgrade is not allowed.");
            }
        }

        private void UpdateSelection()
        {
            // Writes each item's check back into its DeviceInfo, so the choice stays in
            // logic.Devices for the upload and for a later visit.
            int selected = 0;
            foreach (ListViewItem item in lst.Items)
            {
                ((UploadLogic.DeviceInfo)item.Tag).userSelected = item.Checked;
                if (item.Checked)
                    selected++;
            }
            lblStatus.Text = T.Get("%UPLOADFW.SELECTEDITEMS%", "Current selected {0} items", selected);
            // The second flag is on only with at least one device checked.
            SetButtons(true, selected > 0, false);
        }
    }

    /// <summary>
    /// Step 4: the upload to the chosen devices in its four phases, its progress polled from the
    /// logic; Stop interrupts it.
    /// </summary>
    public class UploadControl : StepControl
    {
        public UploadControl() : base(T.Get("%UPLOADFW.UPLOADFW%", "Upload Firmware"), Color.LightCoral)
        {
            btnAction.Text = T.Get("%UPLOADFW.STARTUPLOAD%", "Start Upload");
            btnAction.Visible = true;
            btnAction.Click += delegate
            {
                // One button for both: in the Idle phase it starts the upload, in any other phase
                // it interrupts.
                if (logic.UploadPhase == UploadLogic.UploadPhases.Idle)
                    StartUpload();
                else
                    logic.Interrupt();
            };
        }

        public override StepsEnum Step { get { return StepsEnum.Upload; } }

        public override void EnterStep()
        {
            lblStatus.Text = T.Get("%UPLOADFW.FWFILE%", "Firmware Filename : {0}", logic.FwFilename) + " - "
                + T.Get("%UPLOADFW.FWVER%", "Firmware Version: {0}", logic.GetFormattedFWVersion(logic.FwVersion));
            SetButtons(true, false, false);
        }

        /// <summary>
        /// Phases 1 and 2; the rest follows from Poll once the progress reaches 100.
        /// </summary>
        public void StartUpload()
        {
            SetButtons(false, false, false);
            // Short-circuit: Upload2Start is not called when Upload1SaveVar fails; either failure
            // restores the buttons.
            if (!logic.Upload1SaveVar() || !logic.Upload2Start())
            {
                MessageBox.Show(T.Get("%UPLOADFW.UPLOADMAINFAILED%", "Upload is failed. Please retry."), T.Get("%UPLOADFW.UPLOADMAINFAILEDTITLE%", "Upload Failed"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                SetButtons(true, false, false);
                return;
            }
            btnAction.Text = T.Get("%UPLOADFW.STOPPROCESS%", "Stop Process");
            // From here Poll follows the progress and finishes the upload.
            tmr.Enabled = true;
        }

        protected override bool Poll()
        {
            int progress;
            // A failed status read ends the polling and puts the step back into a state where the
            // upload can be started.
            if (!logic.GetUploadStatus(out progress))
            {
                btnAction.Text = T.Get("%UPLOADFW.STARTUPLOAD%", "Start Upload");
                lblStatus.Text = T.Get("%UPLOADFW.IDLE%", "Idle.");
                SetButtons(true, false, false);
                return false;
            }
            pbr.Value = progress;
            lblStatus.Text = T.Get("%UPLOADFW.UPLOADING%", "Uploading ...") + " " + progress + "%";
            // At 100, phases 3 and 4 run once, in that order, and polling stops.
            if (progress < 100)
                return true;
            logic.Upload3End();
            logic.Upload4LoadVar();
            lblStatus.Text = T.Get("%UPLOADFW.PROCESSCOMPLETED%", "Process Completed!");
            // btnAction is disabled, so no second upload starts from this step; only the second
            // flag is left on.
            btnAction.Enabled = false;
            SetButtons(false, true, false);
            return false;
        }
    }

    /// <summary>
    /// Step 5: a new scan of the bus, each device listed with its firmware before and after and
    /// whether it was updated.
    /// </summary>
    public class VerifyControl : StepControl
    {
        /// <summary>
        /// True from a successful StartVerify until the third cycle ends or the step is left.
        /// </summary>
        private bool scanning;

        public VerifyControl() : base(T.Get("%UPLOADFW.VERIFYUPLOAD%", "Verify upload"), Color.LightGray,
            T.Get("%UPLOADFW.ADDRESS%", "Address"), T.Get("%UPLOADFW.PREVIOUSFW%", "Previous firmware"), T.Get("%UPLOADFW.CURRENTFW%", "Current firmware"), T.Get("%UPLOADFW.STATUS%", "Status"))
        {
        }

        public override StepsEnum Step { get { return StepsEnum.Verify; } }

        public override void EnterStep()
        {
            logic.OnNewDeviceForVerify += logic_OnNewDeviceForVerify;
            scanning = logic.StartVerify();
            lblStatus.Text = scanning ? T.Get("%UPLOADFW.SCANNING%", "Scanning ...") : T.Get("%UPLOADFW.SCANINITFAIL%", "Unable to start scan.");
            // Only when the verify scan fails to start is the third flag on at once.
            SetButtons(false, false, !scanning);
            tmr.Enabled = scanning;
        }

        public override void LeaveStep()
        {
            base.LeaveStep();
            // Stopped here only if Poll has not stopped it already.
            if (scanning)
                logic.StopVerify();
            logic.OnNewDeviceForVerify -= logic_OnNewDeviceForVerify;
        }

        protected override bool Poll()
        {
            UploadLogic.ScanStatus status;
            // Same cycle rule as the scan step: it stops after cycles 0 to 2, and a failed status
            // read keeps polling.
            if (logic.GetScanStatusForVerify(out status) && status.Cycle > 2)
            {
                scanning = false;
                logic.StopVerify();
                lblStatus.Text = T.Get("%UPLOADFW.IDLE%", "Idle.");
                SetButtons(false, false, true);
                return false;
            }
            return true;
        }

        private void logic_OnNewDeviceForVerify(UploadLogic.VerifyInfo verify)
        {
            OnUI(delegate
            {
                // Address and both versions come as strings from VerifyInfo and fill the columns
                // as they are.
                lst.Items.Add(new ListViewItem(new[] { verify.Address, verify.BeforeFWVersion, verify.AfterFWVersion, verify.Status.ToString() }));
            });
        }
    }
}
