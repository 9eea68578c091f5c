/*
 * Declares what the steps call on the upload logic: settings, checks of the firmware file and
 * port, the bus scan, the upload and the verify scan. Most calls return a bool for success and
 * pass their data out through out parameters.
 */
using System;
using System.Collections.Generic;

namespace PJEZUploadFW
{
    /// <summary>
    /// The firmware-upload logic the wizard's steps drive (UploadLogic): one COM port, the
    /// firmware file, the scan of the bus, the four upload phases and the verify scan.
    /// </summary>
    public interface IUploadLogic
    {
        UploadLogic.Protocols Protocol { get; set; }
        string COMPort { get; set; }

        event UploadLogic.onNewDeviceDelegate OnNewDevice;
        event UploadLogic.onUploadProgressDelegate OnUploadProgress;
        event UploadLogic.onInterruptedDelegate OnInterrupted;
        event UploadLogic.onNewDeviceForVerifyDelegate OnNewDeviceForVerify;
        event EventHandler OnStartUpload;

        UploadLogic.UploadPhases UploadPhase { get; }
        string FwFilename { get; }
        int FwVersion { get; }
        bool GetFirmwareInfo(string filename, out UploadLogic.FWInfo outInfo);
        bool SetCompatibleFirmware();
        bool CheckPort();

        /// <summary>
        /// The steps start and stop a scan here and follow it by polling GetScanStatus; devices
        /// found arrive through OnNewDevice.
        /// </summary>
        bool StartScan();
        bool StopScan();
        bool GetScanStatus(out UploadLogic.ScanStatus status);

        Dictionary<int, UploadLogic.DeviceInfo> Devices { get; set; }
        bool GetNodeInfo(int address, out UploadLogic.DeviceInfo info);
        bool IsNewer(int fw);
        bool IsNewer(string fw);
        bool IsCompatible(int hwID);

        /// <summary>
        /// Numbered in calling order: the steps call 1 and 2 to start, poll GetUploadStatus, then
        /// call 3 and 4 once progress reaches 100.
        /// </summary>
        bool Upload1SaveVar();
        bool Upload2Start();
        bool GetUploadStatus(out int progress);
        void Interrupt();
        bool Upload3End();
        bool Upload4LoadVar();

        bool StartVerify();
        bool StopVerify();
        bool GetScanStatusForVerify(out UploadLogic.ScanStatus status);

        string GetFormattedFWVersion(int fw);
        bool Working { get; }
    }
}
