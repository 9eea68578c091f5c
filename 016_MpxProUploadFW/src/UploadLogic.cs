/*
 * Runs a firmware upload to nodes on a serial bus, with each node's parameters saved before the
 * upload and restored after it. GetFirmwareInfo and SetCompatibleFirmware load the target firmware
 * and the list of compatible versions. A scan (StartScan, GetScanStatus, StopScan) then fills the
 * devices dictionary through a callback. Upload1SaveVar, Upload2Start, Upload3End and
 * Upload4LoadVar are meant to run in that order, with GetUploadStatus polled while the upload
 * runs. A timer then returns the phase to Idle, and a verify scan compares each node's firmware
 * before and after. The Wrapper calls handle scanning and the upload itself, while driver and
 * varManager move the parameter values through per-address .tmp files; the connected and interrupt
 * flags and uploadPhase are shared by all of these steps.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;
using System.IO;

using FWULibWrapper;
using CommissioningCommon;
using File2CFHelper;

namespace MpxProUploadFW
{
    public partial class UploadLogic: IUploadLogic
    {
        public const int MAXADDRESS = 207;

        /// <summary>
        /// One bus node, stored in devices under its Address. Compatible and No2CF decide whether
        /// its parameters are saved and restored around the upload, and userSelected and
        /// ManualAdded decide whether and how Upload2Start adds it.
        /// </summary>
        public class DeviceInfo
        {
            public int Address;
            public int FWVersion;
            public int HWType;
			public int ErrorCode;
            /// <summary>
            /// Set outside this class. Only selected nodes are saved, uploaded and restored, and
            /// any other node gets the NotSelected verify status.
            /// </summary>
            public bool userSelected = false;
            /// <summary>
            /// Upload2Start registers a selected node that has this flag with Force_Add_Device
            /// instead of Add_Device.
            /// </summary>
            public bool ManualAdded = false;
            /// <summary>
            /// True when no loadable 2CF file exists for the node's current firmware or for the
            /// firmware being uploaded. Either gap makes save and restore skip the node.
            /// </summary>
            public bool No2CF;
            /// <summary>
            /// Defaults to true, and the scan callbacks overwrite it. Nodes still marked compatible
            /// skip the parameter save and restore.
            /// </summary>
            public bool Compatible = true;
        }

        /// <summary>
        /// Picks the COM port through GetComPort and the Wrapper protocol through
        /// GetWrapperProtocol. For the driver, Rs485 maps to source type 0 and TLan to 1.
        /// </summary>
        public enum Protocols
        {
            Rs485,
            TLan
        }

        /// <summary>
        /// The upload steps set these phases in order. Any failure or interrupt drops back to Idle,
        /// and Completed lasts until the one-shot timer runs Upload5Completed.
        /// </summary>
        public enum UploadPhases
        {
            Idle,
            SaveVar,
            Start,
            End,
            LoadVar,
            Completed
        }

        /// <summary>
        /// One row of the verify result. Verify builds every field as a display string and uses "-"
        /// for a side that is missing.
        /// </summary>
        public struct VerifyInfo
        {
            public string Address;
            public string BeforeFWVersion;
            public string AfterFWVersion;
            public string HWType;
            public VerifyStatus Status;
        }

        /// <summary>
        /// Verify picks the status: New when the node has no before entry, NotUpdated when it has
        /// no after entry, and otherwise NotSelected, Updated, Refreshed or NotUpdated, from the
        /// selection and the version comparison.
        /// </summary>
        public enum VerifyStatus
        {
            Unknown,
            Updated,
            NotUpdated,
            Refreshed,      //in case of entire set
            NotSelected,
            New,
            Error
        }

        /// <summary>
        /// Filled by GetFirmwareInfo from the firmware file. CompatibleHW and
        /// CompatibleHWDescriptions have the same length, and equal indexes belong together.
        /// </summary>
        public struct FWInfo
        {
            public int FWVersion;
            public int[] CompatibleHW;
            public string[] CompatibleHWDescriptions;
        }

        /// <summary>
        /// Copied from Wrapper.Get_ScanStatus: the address being probed, the cycle count and
        /// whether one full cycle has finished.
        /// </summary>
        public struct ScanStatus
        {
            public int Address;
            public int Cycle;
            public bool FirstCycleDone;
        }

        /// <summary>
        /// Raised once for each node the scan reports, after the node has been added to devices.
        /// Nothing is stored when no handler is subscribed.
        /// </summary>
        public event onNewDeviceDelegate OnNewDevice;
        public delegate void onNewDeviceDelegate(DeviceInfo info);

        /// <summary>
        /// progress is a percentage from 0 to 100 and comes with a status text and the current
        /// phase.
        /// </summary>
        public event onUploadProgressDelegate OnUploadProgress;
        public delegate void onUploadProgressDelegate(int progress, string detailedInfo, UploadPhases phase);

        /// <summary>
        /// Raised only by CheckInterrupt, and always with the Idle phase.
        /// </summary>
        public event onInterruptedDelegate OnInterrupted;
        public delegate void onInterruptedDelegate(UploadPhases phase);

        /// <summary>
        /// Raised only after Wrapper.Upload_FW has reported that the upload started.
        /// </summary>
        public event EventHandler OnStartUpload;

        private string comPortRS485 = "";
        private string comPortTLAN = "";
        /// <summary>
        /// varManager and driver carry the parameter save and restore, separately from the Wrapper
        /// connection used for scanning and uploading.
        /// </summary>
        private IVarManager varManager;
        private IDriver.IDriver driver;
        private Protocols protocol;
        /// <summary>
        /// Rebuilt by StartScan. Its entries' flags drive the upload steps, and its entries serve
        /// as the "before" side of a verify.
        /// </summary>
        private Dictionary<int, DeviceInfo> devices = new Dictionary<int, DeviceInfo>();
        /// <summary>
        /// Holds the nodes seen in the verify scan, so StopVerify can report nodes from devices
        /// that did not answer.
        /// </summary>
        private Dictionary<int, DeviceInfo> devicesForVerify = new Dictionary<int, DeviceInfo>();
        /// <summary>
        /// Set by GetFirmwareInfo, and both IsCompatible overloads need it set before they run.
        /// </summary>
        private int[] supportedHW;
        /// <summary>
        /// Set by SetCompatibleFirmware, and IsCompatible(hwID, fw) needs it.
        /// </summary>
        private int[] supportedFWs;
        private string fwFilename = "";
        /// <summary>
        /// Connect(true) sets connected and initialized together, and Disconnect clears them.
        /// Connect(false) leaves both unchanged. GetUploadStatus requires both flags to be set.
        /// </summary>
        private volatile bool connected = false;
        private volatile bool initialized = false;
        /// <summary>
        /// Version of the loaded firmware file, encoded as major * 100 + minor, for example 305 for
        /// 3.5. It stays 0 until GetFirmwareInfo succeeds.
        /// </summary>
        private int fwVersion = 0;

        private UploadPhases uploadPhase = UploadPhases.Idle;
        private string basePath2CF = "";
        private string tmpPath = "";
        /// <summary>
        /// One-shot timer created by Upload4LoadVar to run Upload5Completed after four seconds.
        /// </summary>
        private System.Threading.Timer tmr = null;
        /// <summary>
        /// Created on the first Get2CF call with basePath2CF and reused afterwards.
        /// </summary>
        private FWManagement fwManager = null;

        /// <summary>
        /// Interrupt sets this flag from any thread. The first CheckInterrupt that sees it handles
        /// it and clears it.
        /// </summary>
        private volatile bool interrupt = false;
        private bool working = false;

        /// <summary>
        /// Created once and kept in a field, so every scan registers the same delegate instance and
        /// it stays referenced while it is registered.
        /// </summary>
        private new_device_callback newDeviceCallback = null;
        /// <summary>
        /// True while a new-device callback is running. StopScan and StopVerify wait for it to
        /// clear before they unregister the callback.
        /// </summary>
        private volatile bool newDeviceManage = false;

        /// <summary>
        /// When true, every upload step only sets its phase and returns success, without touching
        /// the bus or the files.
        /// </summary>
        private bool bypass = false;
        private TimerCallback Upload5CompletedDeleg = null;

        /// <summary>
        /// Separate from newDeviceCallback because the verify scan stores nodes in devicesForVerify
        /// and leaves devices as it was.
        /// </summary>
        private new_device_callback newDeviceCallbackForVerify = null;

        /// <summary>
        /// Hidden so that callers must supply the ports, both managers and the 2CF base path.
        /// </summary>
        private UploadLogic() { }

        #region init
        /// <summary>
        /// Creates the folder %AppData%\PRIBERO\temp\MpxPro level by level. The saved parameter
        /// files &lt;address&gt;.tmp are kept there between the save and restore phases.
        /// </summary>
        public UploadLogic(string comPortRS485, string comPortTLAN, IVarManager varManager, IDriver.IDriver driver, string basePath2CF)
        {
            this.comPortRS485 = comPortRS485;
            this.comPortTLAN = comPortTLAN;
            this.varManager = varManager;
            this.driver = driver;
            this.basePath2CF = basePath2CF;

            tmpPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "PRIBERO");
            if (!System.IO.Directory.Exists(tmpPath))
            {
                System.IO.Directory.CreateDirectory(tmpPath);
            }
            tmpPath = System.IO.Path.Combine(tmpPath, "temp");
            if (!System.IO.Directory.Exists(tmpPath))
            {
                System.IO.Directory.CreateDirectory(tmpPath);
            }
            tmpPath = System.IO.Path.Combine(tmpPath, "MpxPro");
            if (!System.IO.Directory.Exists(tmpPath))
            {
                System.IO.Directory.CreateDirectory(tmpPath);
            }
        }
        #endregion

        #region interface implementation
        /// <summary>
        /// Read on every Wrapper connection and every driver connection, so it must be set before
        /// scanning or uploading.
        /// </summary>
        public Protocols Protocol
        {
            get { return protocol; }
            set { protocol = value; }
        }

        /// <summary>
        /// The setter replaces the whole dictionary that the upload steps and Verify read.
        /// </summary>
        public Dictionary<int, DeviceInfo> Devices
        {
            get { return devices; }
            set { devices = value; }
        }

        public int FwVersion
        {
            get { return fwVersion; }
        }

        public String FwFilename
        {
            get { return fwFilename; }
        }

        public UploadPhases UploadPhase
        {
            get { return uploadPhase; }
        }

        public bool Working
        {
            get { return working; }
        }

        public string PortTLan
        {
            get { return comPortTLAN; }
            set { comPortTLAN = value; }
        }

        public string PortRS485
        {
            get { return comPortRS485; }
            set { comPortRS485 = value; }
        }

        /// <summary>
        /// Only raises a flag. The running loop notices it at its next CheckInterrupt, which also
        /// clears it.
        /// </summary>
        public void Interrupt()
        {
            interrupt = true;
        }

        /// <summary>
        /// Reads the firmware file through the Wrapper, fills outInfo and stores the hardware list,
        /// the version and the file name for later steps. Returns false without reading the file
        /// while a connection is open, or when the Wrapper reports an error.
        /// </summary>
        public bool GetFirmwareInfo(String filename, out FWInfo outInfo)
        {
            working = true;
            bool retVal = false;
            outInfo = new FWInfo();

            if (!connected)
            {
                fw_info rawInfo = new fw_info();

                if (Wrapper.Get_FW_info(filename, ref rawInfo) == RAW_ERRORS.RAW_OK)
                {
                    outInfo.FWVersion = (int)rawInfo.fw_version;
                    outInfo.CompatibleHW = new int[rawInfo.nHwTypes];
                    outInfo.CompatibleHWDescriptions = new string[rawInfo.nHwTypes];

                    for (int i = 0; i < rawInfo.nHwTypes; i++)
                    {
                        outInfo.CompatibleHW[i] = (int)rawInfo.hw_types[i];

                        // Description 1 goes to index 0, description 2 to index 1, and description
                        // 3 to every later index. With four hardware types the descriptions come
                        // out as 1, 2, 3 and 3.
                        if (i == 0)
                        {
                            outInfo.CompatibleHWDescriptions[i] = rawInfo.description1;
                        }
                        else if (i == 1)
                        {
                            outInfo.CompatibleHWDescriptions[i] = rawInfo.description2;
                        }
                        else
                        {
                            outInfo.CompatibleHWDescriptions[i] = rawInfo.description3;
                        }
                    }

                    // Connect later passes fwFilename to Set_FW_filename, so this call has to
                    // succeed before any connection.
                    supportedHW = outInfo.CompatibleHW;
                    fwVersion = outInfo.FWVersion;
                    fwFilename = filename;

                    retVal = true;
                }
            }

            working = false;
            return retVal;
        }

        /// <summary>
        /// Collects the firmware versions accepted as compatible. The first GetCompatibility call
        /// passes true to start the list, and each later call passes false to fetch the next entry,
        /// until a result other than RAW_OK ends the loop. Connect(false) never sets connected, so
        /// this method disconnects by itself.
        /// </summary>
        public bool SetCompatibleFirmware()
        {
            if (Connect(false))
            {
                List<int> l = new List<int>();
                RAW_ERRORS ret;
                int fw;

                ret = Wrapper.GetCompatibility(true, out fw);
                l.Add(fw);

                while (ret == RAW_ERRORS.RAW_OK)
                {
                    ret = Wrapper.GetCompatibility(false, out fw);
                    if (ret == RAW_ERRORS.RAW_OK)
                    {
                        l.Add(fw);
                    }
                }

                supportedFWs = l.ToArray();

                Disconnect();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Replaces devices, registers the scan callback, connects with the protocol and starts the
        /// asynchronous scan. Returns false while already connected. working stays true until
        /// StopScan.
        /// </summary>
        public bool StartScan()
        {
            working = true;
            bool retVal = false;

            if (!connected)
            {
                // A new dictionary for each scan. A reference obtained earlier through Devices
                // keeps pointing to the previous results.
                devices = new Dictionary<int, DeviceInfo>();
                if(newDeviceCallback == null)
                {
                    newDeviceCallback = new new_device_callback(NewDeviceFoundCallback);
                }

                if (Wrapper.Set_NewDeviceFound(newDeviceCallback) == RAW_ERRORS.RAW_OK)
                {
                    retVal = Connect();

                    if (retVal)
                    {
                        Wrapper.Start_Scan();
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Called by the Wrapper for each node it finds. It builds a DeviceInfo only when
        /// OnNewDevice has a subscriber, adds it to devices and then raises the event. A second
        /// report for an address already stored would make Add throw.
        /// </summary>
        private void NewDeviceFoundCallback(node_info info)
        {
            newDeviceManage = true;
            if (OnNewDevice != null)
            {
                DeviceInfo newDev = new DeviceInfo();
                newDev.Address = (int)info.lan_addr;
                newDev.FWVersion = (int)info.fw_version;
                newDev.HWType = (int)info.hw_type;
				newDev.ErrorCode = info.code_err;
                // Needs both lists: with hardware 5 in supportedHW and firmware 302 in
                // supportedFWs the node counts as compatible, so its parameters are neither saved
                // nor restored.
                newDev.Compatible = IsCompatible(newDev.HWType, newDev.FWVersion);
                // Checks the node's current firmware and the target firmware, each against the
                // node's hardware. A missing file for either one marks the node.
                newDev.No2CF = (!Exist2CF(newDev.FWVersion, newDev.HWType) || !Exist2CF(fwVersion, newDev.HWType));

                devices.Add(newDev.Address, newDev);

                if (OnNewDevice != null)
                {
                    OnNewDevice(newDev);
                }
            }

            newDeviceManage = false;
        }

        /// <summary>
        /// Returns the Wrapper's scan progress while connected. Returns false, with status left at
        /// zero, when not connected or when the Wrapper reports an error.
        /// </summary>
        public bool GetScanStatus(out ScanStatus status)
        {
            status = new ScanStatus();

            if (connected)
            {
                UInt16 address = 0;
                UInt16 cycle = 0;
                UInt16 firstCycle = 0;

                if (Wrapper.Get_ScanStatus(out address, out cycle, out firstCycle) == RAW_ERRORS.RAW_OK)
                {
                    status.Address = (int)address;
                    status.Cycle = (int)cycle;
                    status.FirstCycleDone = (firstCycle != 0) ? true : false;

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Waits for any running callback, unregisters it and disconnects. working is cleared even
        /// when this fails or no scan was running.
        /// </summary>
        public bool StopScan()
        {
            bool retVal = false;

            if (connected)
            {
                // Polls every 500 ms, so stopping can take up to that long after the callback
                // ends.
                while (newDeviceManage)
                {
                    Thread.Sleep(500);
                }

                if (Wrapper.Set_NewDeviceFound(null) == RAW_ERRORS.RAW_OK)
                {
                    if (Disconnect())
                    {
                        retVal = true;
                    }
                }
            }

            working = false;
            return retVal;
        }

        /// <summary>
        /// Checks the hardware type only, against the list GetFirmwareInfo stored. GetNodeInfo uses
        /// this overload.
        /// </summary>
        public bool IsCompatible(int hwID)
        {
            for (int i = 0; i < supportedHW.Length; i++)
            {
                if (hwID == supportedHW[i])
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// True only when the hardware type is in supportedHW and the firmware version is also in
        /// supportedFWs.
        /// </summary>
        public bool IsCompatible(int hwID, int fw)
        {
            for (int i = 0; i < supportedHW.Length; i++)
            {
                if (hwID == supportedHW[i])
                {
                    for (int j = 0; j < supportedFWs.Length; j++)
                    {
                        if (fw == supportedFWs[j])
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        public bool IsNewer(int fw)
        {
            return (fw > fwVersion) ? true : false;
        }

        /// <summary>
        /// Parses the text before comparing it: "3.5" becomes 305, which is newer than 302.
        /// </summary>
        public bool IsNewer(string fw)
        {
            int fwInt = GetValueFromFormattedFWVersion(fw);
            return (fwInt > fwVersion) ? true : false;
        }

        /// <summary>
        /// Splits the encoded value at 100 without padding the minor part: 305 gives "3.5", 312
        /// gives "3.12" and 350 gives "3.50".
        /// </summary>
        public string GetFormattedFWVersion(int fw)
        {
            int fwMajor = fw / 100;
            int fwMinor = fw - (fwMajor * 100);

            return fwMajor.ToString() + "." + fwMinor.ToString();
        }

        /// <summary>
        /// One part is taken as an already encoded number. Two parts give major * 100 + minor, so
        /// "3.12" gives 312 and "3.5" gives 305. Three or more parts return 0.
        /// </summary>
        public int GetValueFromFormattedFWVersion(string fwString)
        {
            int fwMajor = 0;
            int fw = 0;

            string[] parts = fwString.Split('.');

            if (parts.Length == 1)
            {
                int.TryParse(parts[0], out fw);
            }
            else if (parts.Length == 2)
            {
                // A part that fails to parse leaves fw at 0, so "x.5" gives 5.
                int.TryParse(parts[0], out fw);
                fwMajor = fw;
                int.TryParse(parts[1], out fw);
                fw = fw + (fwMajor * 100);
            }

            return fw;
        }

        /// <summary>
        /// Queries one address over the open connection. Unlike the scan callback, it judges
        /// compatibility by hardware type only and clears userSelected.
        /// </summary>
        public bool GetNodeInfo(int address, out DeviceInfo info)
        {
            info = new DeviceInfo();
            bool retVal = false;
            node_info nInfo;

            if (connected)
            {
                if (Wrapper.Get_Node_info(address, out nInfo) == RAW_ERRORS.RAW_OK)
                {
                    info.Address = (int)nInfo.lan_addr;
                    info.FWVersion = (int)nInfo.fw_version;
                    info.HWType = (int)nInfo.hw_type;
                    info.Compatible = IsCompatible((int)nInfo.hw_type);
                    info.userSelected = false;
					info.ErrorCode = nInfo.code_err;
                    info.No2CF = (!Exist2CF(info.FWVersion, info.HWType) || !Exist2CF(fwVersion, info.HWType));
                    retVal = true;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Saves the parameters of each selected, incompatible node that has 2CF files into
        /// tmpPath. It stops at the first failure or interrupt and then sets the phase back to
        /// Idle.
        /// </summary>
        public bool Upload1SaveVar()
        {
            if (!bypass)
            {
                working = true;
                bool retVal = true;
                uploadPhase = UploadPhases.SaveVar;

                if (OnUploadProgress != null)
                {
                    OnUploadProgress(100, T.Get("%UPLOADFW.SAVINGVARS%", "Saving Variables ..."), uploadPhase);
                }

                List<int> list = new List<int>();

                // Compatible nodes and nodes without 2CF files are left out. Upload4LoadVar uses
                // the same filter, so save and restore cover the same nodes.
                foreach (DeviceInfo i in devices.Values)
                {
                    if (i.userSelected && !i.Compatible && !i.No2CF)
                    {
                        list.Add(i.Address);
                    }
                }

                int cnt = 0;
                int tot = list.Count;

                // cnt and tot number the progress text: the second of three nodes at address 12 is
                // shown as "12 (2/3) ".
                foreach (int i in list)
                {
                    if (CheckInterrupt())
                    {
                        retVal = false;
                        break;
                    }

                    cnt++;
                    DeviceInfo dev = devices[i];

                    // Uses the firmware and hardware values recorded by the scan to choose the 2CF
                    // file for reading.
                    if (!SaveVariables(i, dev.FWVersion, dev.HWType, cnt, tot, tmpPath))
                    {
                        retVal = false;
                        break;
                    }
                }

                working = false;
                if (!retVal)
                {
                    uploadPhase = UploadPhases.Idle;
                }

                return retVal;
            }
            else
            {
                uploadPhase = UploadPhases.SaveVar;
                return true;
            }
        }

        /// <summary>
        /// Connects with the protocol, registers the selected nodes with the Wrapper and starts the
        /// asynchronous upload. On success the connection stays open for GetUploadStatus and
        /// Upload3End. On failure it disconnects, and the phase goes back to Idle.
        /// </summary>
        public bool Upload2Start()
        {
            if (!bypass)
            {
                working = true;
                bool retVal = false;
                uploadPhase = UploadPhases.Start;

                if (Connect())
                {
                    retVal = true;

                    // Sorting and then reversing gives descending addresses: 3, 12 and 7 become
                    // 12, 7 and 3.
                    List<int> list = new List<int>(devices.Keys);
                    list.Sort();
                    list.Reverse();

                    foreach (int i in list)
                    {
                        if (devices.ContainsKey(i))
                        {
                            DeviceInfo dev = devices[i];
                            // Only the first selected manually added node in that order is
                            // force-added. The loop breaks after that node whatever the result.
                            if (dev.userSelected && dev.ManualAdded)
                            {
                                if (Wrapper.Force_Add_Device(dev.Address) != RAW_ERRORS.RAW_OK)
                                {
                                    retVal = false;
                                }
                                break;
                            }
                        }
                    }

                    foreach (int i in list)
                    {
                        if (devices.ContainsKey(i))
                        {
                            DeviceInfo dev = devices[i];
                            // Each selected node found by the scan is added. The first failure
                            // makes the method return false.
                            if (dev.userSelected && !dev.ManualAdded)
                            {
                                if (Wrapper.Add_Device(dev.Address) != RAW_ERRORS.RAW_OK)
                                {
                                    retVal = false;
                                    break;
                                }
                            }
                        }
                    }

                    // Upload_FW is asynchronous: only RAW_STARTED counts as success, and progress
                    // then comes from GetUploadStatus.
                    if (retVal && Wrapper.Upload_FW(null) != RAW_ERRORS.RAW_STARTED)
                    {
                        retVal = false;
                    }

                    if (retVal && OnStartUpload != null)
                    {
                        OnStartUpload(this, new EventArgs());
                    }

                    if (!retVal && connected)
                    {
                        Disconnect();
                        uploadPhase = UploadPhases.Idle;
                    }
                }

                working = false;
                if (!retVal)
                {
                    uploadPhase = UploadPhases.Idle;
                }

                return retVal;
            }
            else
            {
                uploadPhase = UploadPhases.Start;
                return true;
            }
        }

        /// <summary>
        /// Reports the end of the upload, closes the Wrapper connection and blocks for three
        /// seconds. Returns false, with the phase back at Idle, when Disconnect fails.
        /// GetUploadStatus also calls this method when it meets an interrupt.
        /// </summary>
        public bool Upload3End()
        {
            if (!bypass)
            {
                working = true;
                bool retVal = true;
                uploadPhase = UploadPhases.End;

                if (OnUploadProgress != null)
                {
                    OnUploadProgress(100, T.Get("%UPLOADFW.UPLOADCOMPLETED%", "Upload completed."), uploadPhase);
                }

                if (!Disconnect())
                {
                    retVal = false;
                }

                Thread.Sleep(3000);

                working = false;
                if (!retVal)
                {
                    uploadPhase = UploadPhases.Idle;
                }

                return retVal;
            }
            else
            {
                uploadPhase = UploadPhases.End;
                return true;
            }
        }

        /// <summary>
        /// Restores the parameters saved by Upload1SaveVar to the same node selection. It
        /// reconnects to each node through the driver, reads the node's new firmware version and
        /// hardware type, and loads the saved file using the matching 2CF. On success it reports
        /// Completed and starts the four-second timer that returns to Idle.
        /// </summary>
        public bool Upload4LoadVar()
        {
            if (!bypass)
            {
                working = true;
                bool retVal = true;
                uploadPhase = UploadPhases.LoadVar;

                if (OnUploadProgress != null)
                {
                    OnUploadProgress(100, T.Get("%UPLOADFW.RESTORINGVARS%", "Restoring Variables ..."), uploadPhase);
                }

                List<int> list = new List<int>();

                foreach (DeviceInfo i in devices.Values)
                {
                    if (i.userSelected && !i.Compatible && !i.No2CF)
                    {
                        list.Add(i.Address);
                    }
                }

                int cnt = 0;
                int tot = list.Count;

                foreach (int i in list)
                {
                    if (CheckInterrupt())
                    {
                        retVal = false;
                        break;
                    }

                    cnt++;

                    string FWVersion = "";
                    string hwType = "";
                    // Up to 10 connection attempts, with a 2-second pause after each failed one. A
                    // node that never answers costs at least 20 seconds and then ends the loop.
                    int retries = 10;

                    // Reset for each node, so a node that never connects leaves retVal false and
                    // stops the loop.
                    retVal = false;

                    while (retries > 0)
                    {
                        if (driver.Set_Communication_Protocol((ushort)1) == 0)
                        {
                            if (driver.SetSourceType((ushort)((protocol == Protocols.Rs485) ? 0 : 1)) == 0 &&
                                driver.Connect_Device(GetComPort(protocol), "", 0, 0, (uint)i, 0, 0) == 0
                                && driver.Get_Firmware_Version(ref FWVersion) == 0 && driver.Get_Hardware_Type(ref hwType) == 0)
                            {
                                retVal = true;
                                break;
                            }
                        }

                        Thread.Sleep(2000);
                        retries--;
                    }

                    if (retVal)
                    {
                        // The strings read from the device after the upload go straight to the
                        // string overload of Get2CF, so the 2CF that matches the new firmware
                        // interprets the saved names.
                        retVal = LoadVariables(i, FWVersion, hwType, cnt, tot, tmpPath);
                    }

                    if (!retVal)
                    {
                        break;
                    }
                }

                if (retVal)
                {
                    uploadPhase = UploadPhases.Completed;
                    if (OnUploadProgress != null)
                    {
                        OnUploadProgress(100, T.Get("%UPLOADFW.PROCESSCOMPLETED%", "Process Completed!"), uploadPhase);
                    }
                    Upload5CompletedDeleg = new TimerCallback(Upload5Completed);
                    // The period is Timeout.Infinite, so Upload5Completed runs once, about 4000 ms
                    // later, on a thread-pool thread.
                    tmr = new System.Threading.Timer(Upload5CompletedDeleg, null, 4000, System.Threading.Timeout.Infinite);
                }

                working = false;
                if (!retVal)
                {
                    uploadPhase = UploadPhases.Idle;
                }

                return retVal;
            }
            else
            {
                uploadPhase = UploadPhases.LoadVar;
                // The bypass path calls Upload5Completed directly, which only sets Idle there, so
                // tmr is neither created nor touched.
                Upload5Completed(null);
                return true;
            }
        }

        /// <summary>
        /// Timer callback after a successful restore. It stops and disposes tmr, returns to Idle
        /// and reports 0 progress with the idle text.
        /// </summary>
        private void Upload5Completed(object obj)
        {
            if (!bypass)
            {
                working = true;

                tmr.Change(Timeout.Infinite, Timeout.Infinite);
                tmr.Dispose();

                uploadPhase = UploadPhases.Idle;
                if (OnUploadProgress != null)
                {
                    OnUploadProgress(0, T.Get("%UPLOADFW.IDLE%", "Idle."), uploadPhase);
                }

                working = false;
            }
            else
            {
                uploadPhase = UploadPhases.Idle;
            }
        }
        #endregion

        #region upload
        /// <summary>
        /// Polls the asynchronous upload. Progress is the service's percentage while the upload
        /// service is still running (busy), and 100 once it reports another service or another
        /// result. An interrupt ends the upload through Upload3End.
        /// </summary>
        public bool GetUploadStatus(out int progress)
        {
            if (!bypass)
            {
                working = true;
                bool retVal = false;
                progress = 0;

                // connected and initialized are both set only by Connect(true), which Upload2Start
                // uses. Without that connection this method returns false with progress 0.
                if (connected && initialized)
                {
                    retVal = true;

                    // An interrupt ends the upload connection through Upload3End, which blocks for
                    // three seconds, and the poll returns false.
                    if (CheckInterrupt())
                    {
                        Upload3End();
                        retVal = false;
                    }

                    if (retVal)
                    {
                        retVal = false;

                        SERVICE_IDS service = SERVICE_IDS.UPLOAD_FW;
                        UInt16 percent = 0;
                        RESULTS status;

                        Wrapper.Get_ServiceStatus(out status, out service, out percent);

                        // While the upload service reports busy, the upload counts as still
                        // running.
                        if (service == SERVICE_IDS.UPLOAD_FW && status == RESULTS.RETVAL_DLL_BUSY)
                        {
                            progress = percent;
                            retVal = true;
                        }
                        else
                        {
                            // Any other service or result counts as finished, and the poll returns
                            // true only for OK or busy. For example, an error result gives
                            // progress 100 and false.
                            progress = 100;
                            if (status == RESULTS.RETVAL_OK || status == RESULTS.RETVAL_DLL_BUSY)
                            {
                                retVal = true;
                            }
                        }
                    }
                }

                working = false;
                return retVal;
            }
            else
            {
                progress = 100;
                return true;
            }
        }
        #endregion

        #region verify
        public event onNewDeviceForVerifyDelegate OnNewDeviceForVerify;
        public delegate void onNewDeviceForVerifyDelegate(VerifyInfo verify);

        /// <summary>
        /// Works like StartScan but sends nodes to NewDeviceFoundCallbackForVerify and fills
        /// devicesForVerify, leaving devices as the "before" state. working stays true until
        /// StopVerify.
        /// </summary>
        public bool StartVerify()
        {
            working = true;
            devicesForVerify = new Dictionary<int, DeviceInfo>();
            bool retVal = false;

            if (!connected)
            {
                if (newDeviceCallbackForVerify == null)
                {
                    newDeviceCallbackForVerify = new new_device_callback(NewDeviceFoundCallbackForVerify);
                }

                if (Wrapper.Set_NewDeviceFound(newDeviceCallbackForVerify) == RAW_ERRORS.RAW_OK)
                {
                    retVal = Connect();

                    if (retVal)
                    {
                        Wrapper.Start_Scan();
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// For each node reported in the verify scan, stores it in devicesForVerify, pairs it with
        /// the entry at the same address in devices (or with null) and raises OnNewDeviceForVerify
        /// with the Verify result. As in the scan callback, a duplicate address makes Add throw and
        /// nothing is stored without a subscriber.
        /// </summary>
        private void NewDeviceFoundCallbackForVerify(node_info info)
        {
            newDeviceManage = true;
            if (OnNewDeviceForVerify != null)
            {
                DeviceInfo newDev = new DeviceInfo();
                newDev.Address = (int)info.lan_addr;
                newDev.FWVersion = (int)info.fw_version;
                newDev.HWType = (int)info.hw_type;
                newDev.ErrorCode = info.code_err;

                devicesForVerify.Add(newDev.Address, newDev);

                DeviceInfo oldDev = null;
                if (devices.ContainsKey(newDev.Address))
                {
                    oldDev = devices[newDev.Address];
                }

                if (OnNewDeviceForVerify != null)
                {
                    OnNewDeviceForVerify(Verify(oldDev, newDev));
                }
            }

            newDeviceManage = false;
        }

        public bool GetScanStatusForVerify(out ScanStatus status)
        {
            return GetScanStatus(out status);
        }

        /// <summary>
        /// Unregisters the callback and disconnects, then reports each address from devices that
        /// the verify scan never saw. With no after side, Verify marks such a node NotUpdated,
        /// whether it was selected or not. Nothing is reported when not connected.
        /// </summary>
        public bool StopVerify()
        {
            bool retVal = false;

            if (connected)
            {
                while (newDeviceManage)
                {
                    Thread.Sleep(500);
                }

                if (Wrapper.Set_NewDeviceFound(null) == RAW_ERRORS.RAW_OK)
                {
                    if (Disconnect())
                    {
                        retVal = true;
                    }
                }

                foreach (int address in devices.Keys)
                {
                    if (!devicesForVerify.ContainsKey(address))
                    {
                        if (OnNewDeviceForVerify != null)
                        {
                            OnNewDeviceForVerify(Verify(devices[address], null));
                        }
                    }
                }
            }

            working = false;
            return retVal;
        }

        /// <summary>
        /// Compares two views of one address. Address is padded to three digits (7 gives "007"),
        /// the versions are formatted, and HWType comes from the before side when there is one.
        /// </summary>
        private VerifyInfo Verify(DeviceInfo beforeDev, DeviceInfo afterDev)
        {
            VerifyInfo info = new VerifyInfo();

            if (beforeDev == null && afterDev == null)
            {
                info.Address = "-";
                info.BeforeFWVersion = "-";
                info.AfterFWVersion = "-";
                info.HWType = "-";
                info.Status = VerifyStatus.Unknown;
                return info;
            }

            if (beforeDev == null)
            {
                info.Address = afterDev.Address.ToString("000");
                info.BeforeFWVersion = "-";
                info.AfterFWVersion = this.GetFormattedFWVersion(afterDev.FWVersion);
                info.HWType = afterDev.HWType.ToString();
                info.Status = VerifyStatus.New;
                return info;
            }

            if (afterDev == null)
            {
                info.Address = beforeDev.Address.ToString("000");
                info.BeforeFWVersion = this.GetFormattedFWVersion(beforeDev.FWVersion);
                info.AfterFWVersion = "-";
                info.HWType = beforeDev.HWType.ToString();
                info.Status = VerifyStatus.NotUpdated;
                return info;
            }

            info.Address = beforeDev.Address.ToString("000");
            info.BeforeFWVersion = this.GetFormattedFWVersion(beforeDev.FWVersion);
            info.AfterFWVersion = this.GetFormattedFWVersion(afterDev.FWVersion);
            info.HWType = beforeDev.HWType.ToString();

            if (!beforeDev.userSelected)
            {
                info.Status = VerifyStatus.NotSelected;
            }
            else if ((beforeDev.FWVersion < fwVersion) 
                && (afterDev.FWVersion == fwVersion))
            {
                info.Status = VerifyStatus.Updated;
            }
            else if (beforeDev.FWVersion == afterDev.FWVersion)
            {
                info.Status = VerifyStatus.Refreshed;
            }
            else
            {
                info.Status = VerifyStatus.NotUpdated;
            }

            return info;
        }
        #endregion

        #region utilities
        public bool IsConnected()
        {
            return connected;
        }

        /// <summary>
        /// Closes the Wrapper connection. The flags are cleared only if the Wrapper reports
        /// success.
        /// </summary>
        public void Reset()
        {
            Disconnect();
        }

        /// <summary>
        /// Returns true while connected. Otherwise it tests the port with Connect(false), which
        /// also needs Set_FW_filename to accept fwFilename, and disconnects again after a
        /// successful test.
        /// </summary>
        public bool CheckPort()
        {
            if (IsConnected())
            {
                return true;
            }
            else
            {
                bool retVal = Connect(false);

                if (retVal)
                {
                    Disconnect();
                }

                return retVal;
            }
        }

        /// <summary>
        /// Decides by actually locating and loading the file, so a file that exists but fails to
        /// load counts as missing.
        /// </summary>
        public bool Exist2CF(int fw, int hw)
        {
            return (Get2CF(fw, hw) == null) ? false : true;
        }

        /// <summary>
        /// Asks FWManagement for the 2CF path that matches the formatted firmware and hardware
        /// strings. Returns null when the path is empty or the file fails to load.
        /// </summary>
        private File2CFHelper.HighLevel.File2CF Get2CF(string fw, string hw)
        {
            if (fwManager == null)
            {
                fwManager = new FWManagement(this.basePath2CF);
            }

            string path = fwManager.Get2CF(fw, hw);

            if (path != "")
            {
                File2CFHelper.HighLevel.File2CF file2CF = new File2CFHelper.HighLevel.File2CF();
                if (file2CF.Load(path))
                {
                    return file2CF;
                }
            }

            return null;
        }

        private File2CFHelper.HighLevel.File2CF Get2CF(int fw, int hw)
        {
            // The firmware is formatted as GetFormattedFWVersion does and the hardware as a
            // decimal string: 305 and 5 become "3.5" and "5".
            return Get2CF(this.GetFormattedFWVersion(fw), hw.ToString());
        }

        /// <summary>
        /// Loads the 2CF for the node's scanned firmware and hardware, reads every variable from
        /// the device and writes the values to basePath\&lt;address&gt;.tmp. Returns false without
        /// pausing when no 2CF is found. Once a 2CF is loaded, the five-second pause runs whatever
        /// the result.
        /// </summary>
        private bool SaveVariables(int address, int fw, int hw, int index, int tot, string basePath)
        {
            working = true;
            bool retVal = false;
            // prefix starts every progress text, for example "12 (2/3) ".
            string prefix = address.ToString() + " (" + index.ToString() + "/" + tot.ToString() + ") ";

            if (OnUploadProgress != null)
            {
                OnUploadProgress(100, prefix + T.Get("%UPLOADFW.READING2CF%", "Reading file 2CF ..."), uploadPhase);
            }

            File2CFHelper.HighLevel.File2CF file2CF = Get2CF(fw, hw);

            if (file2CF != null)
            {
                // Init replaces the variable set, so the GetVariables and GetVarData calls that
                // follow refer to this 2CF.
                varManager.Init(file2CF, null, null);

                string filename = Path.Combine(basePath, address.ToString() + ".tmp");

                // && makes the file get written only after the whole read succeeded.
                if (ReadingFromDevice(address, prefix) && WritingToFile(address, hw, fw, filename, prefix, file2CF))
                {
                    retVal = true;
                }
                Thread.Sleep(5000);     //device needs a little time after disconnection
            }

            working = false;
            return retVal;
        }

        /// <summary>
        /// False when the port or device cannot be opened: nothing was read to be saved.
        /// </summary>
        private bool ReadingFromDevice(int address, string prefix)
        {
            int oldPerc = -1;
            int actPerc = 0;
            int cnt = 0;
            int totcnt = 0;
            uint rawVal = 0;
            ushort visibility = 0;
            ushort uploadability = 0;
            ushort firstStartup = 0;

            if (OnUploadProgress != null)
            {
                OnUploadProgress(100, prefix + "Connecting Device ...", uploadPhase);
            }

            // Selects driver protocol 1, the source type that matches Protocol and the node
            // address before connecting.
            if (driver.Set_Communication_Protocol((ushort)1) == 0)
            {
                if (driver.SetSourceType((ushort)((protocol == Protocols.Rs485) ? 0 : 1)) == 0 &&
                    driver.Connect_Device(GetComPort(protocol), "", 0, 0, (uint)address, 0, 0) == 0)
                {
                    // Config set 0 is selected before any variable is read.
                    driver.Set_Current_ConfigSet(0x00);

                    List<String> set = new List<string>(varManager.GetVariables().Keys);
                    // Reads the variables in the order varManager gives for reading rather than in
                    // dictionary order.
                    set = varManager.GetSortedVariablesForRead(set);

                    oldPerc = -1;
                    actPerc = 0;
                    cnt = 0;
                    totcnt = set.Count;

                    foreach (string s in set)
                    {
                        if (CheckInterrupt())
                        {
                            driver.Disconnect_Device((uint)address, false);
                            return false;
                        }

                        cnt++;
                        // An integer percentage: item 3 of 7 gives 42. An empty set skips the
                        // loop, so there is never a division by zero.
                        actPerc = cnt * 100 / totcnt;

                        if (oldPerc != actPerc && OnUploadProgress != null)
                        {
                            OnUploadProgress(actPerc, prefix + T.Get("%UPLOADFW.SAVINGVARS%", "Saving variables ... ") + "(" + cnt.ToString() + "/" + totcnt.ToString() + ")", uploadPhase);
                        }

                        VariableData data = varManager.GetVarData(s);

                        // A name without data is skipped, and its Write fields stay as they were.
                        if (data != null)
                        {
                            //Value
                            if (data.RW == VariableData.ReadWriteMode.R ||
                                data.RW == VariableData.ReadWriteMode.RW)
                            {
                                // The value is read only for R and RW variables that have an
                                // address. The visibility below is read for every mode.
                                // Uploadability and first startup are read for R, RW and P.
                                if (data.Address >= 0)
                                {
                                    if (driver.Get_VariableEx((int)data.Address, (byte)data.Length, (byte)data.BitPosition, (byte)data.Dimension, data.Signed, out rawVal) == 0)
                                    {
                                        // Reads go into the Write fields, which WritingToFile
                                        // dumps to the file.
                                        data.WriteValue = GenericValue.ToInt(rawVal, data);
                                    }
                                    else
                                    {
                                        // A failed read ends the whole save with false.
                                        return false;
                                    }
                                }
                            }

                            //Visibility
                            if (data.VisibilityAddress >= 0)
                            {
                                if (driver.Get_Visibility((int)data.VisibilityAddress, (byte)data.VisibilityLength, (byte)data.VisibilityBitPosition, out visibility) == 0)
                                {
                                    data.WriteVisibility = (VariableData.VisibilityOption)visibility;
                                }
                                else
                                {
                                    return false;
                                }
                            }

                            //Upload
                            if (data.RW == VariableData.ReadWriteMode.R ||
                                data.RW == VariableData.ReadWriteMode.RW ||
                                data.RW == VariableData.ReadWriteMode.P)
                            {
                                if (data.UploadabilityAddress >= 0)
                                {
                                    if (driver.Get_Uploadability((int)data.UploadabilityAddress, (byte)data.UploadabilityLength, (byte)data.UploadabilityBitPosition, out uploadability) == 0)
                                    {
                                        data.WriteUploadability = (VariableData.UploadabilityOption)uploadability;
                                    }
                                    else
                                    {
                                        return false;
                                    }
                                }
                            }

                            //First Startup
                            if (data.RW == VariableData.ReadWriteMode.R ||
                                data.RW == VariableData.ReadWriteMode.RW ||
                                data.RW == VariableData.ReadWriteMode.P)
                            {
                                if (data.FirstStartupAddress >= 0)
                                {
                                    if (driver.Get_Attribute((int)data.FirstStartupAddress, (byte)data.FirstStartupLength, (byte)data.FirstStartupBitPosition, out firstStartup) == 0)
                                    {
                                        data.WriteFirstStartup = (VariableData.FirstStartupOption)firstStartup;
                                    }
                                    else
                                    {
                                        return false;
                                    }
                                }
                            }
                        }
                    }

                    driver.Disconnect_Device((uint)address, false);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Writes the .tmp file for one node. It deletes any old file first, writes a header line
        /// "address,hw,fw" such as "12,5,302", then writes one line per variable. On interrupt it
        /// closes the partly written file and returns false.
        /// </summary>
        private bool WritingToFile(int address, int hw, int fw, string filename, string prefix, File2CFHelper.HighLevel.File2CF file2CF)
        {
            int oldPerc = -1;
            int actPerc = 0;
            int cnt = 0;
            int totcnt = 0;

            if (OnUploadProgress != null)
            {
                OnUploadProgress(0, prefix + "Store variable values ...", uploadPhase);
            }

            // The percentage uses the variable count of the current 2CF.
            totcnt = varManager.GetVarCount();

            if (!System.IO.Directory.Exists(Path.GetDirectoryName(filename)))
            {
                System.IO.Directory.CreateDirectory(Path.GetDirectoryName(filename));
            }

            if (System.IO.File.Exists(filename))
            {
                System.IO.File.Delete(filename);
            }

            // CreateText writes UTF-8 text.
            StreamWriter hFile = System.IO.File.CreateText(filename);
            //Store some infos
            hFile.WriteLine(String.Join(",", new string[] { address.ToString(), hw.ToString(), fw.ToString() }));

            foreach (VariableData data in varManager.GetVariables().Values)
            {
                if (CheckInterrupt())
                {
                    hFile.Close();
                    return false;
                }

                cnt++;
                actPerc = cnt * 100 / totcnt;

                if (oldPerc != actPerc && OnUploadProgress != null)
                {
                    OnUploadProgress(actPerc, prefix + T.Get("%UPLOADFW.SAVINGVARS%", "Saving variables ... ") + "(" + cnt.ToString() + "/" + totcnt.ToString() + ")", uploadPhase);
                }

                // Writes the name, value, visibility, uploadability and first startup, with each
                // enum written through ToString. ReadingFromFile accepts only lines with exactly
                // five comma-separated parts.
                hFile.WriteLine(String.Join(",", new string[] { data.Name, data.WriteValue.ToString(), data.WriteVisibility.ToString(), data.WriteUploadability.ToString(), data.WriteFirstStartup.ToString() }));
            }

            hFile.Close();

            return true;
        }

        /// <summary>
        /// fw and hw are the strings read from the device after the upload, so the file is read
        /// against the new firmware's 2CF and then written to the device. Variables missing from
        /// the file are still written with the Write values varManager holds.
        /// </summary>
        private bool LoadVariables(int address, string fw, string hw, int index, int tot, string basePath)
        {
            working = true;
            bool retVal = false;
            string prefix = address.ToString() + " (" + index.ToString() + "/" + tot.ToString() + ") ";

            if (OnUploadProgress != null)
            {
                OnUploadProgress(100, prefix + T.Get("%UPLOADFW.READING2CF%", "Reading file 2CF ..."), uploadPhase);
            }

            File2CFHelper.HighLevel.File2CF file2CF = Get2CF(fw, hw);

            if (file2CF != null)
            {
                varManager.Init(file2CF, null, null);
                string filename = Path.Combine(basePath, address.ToString() + ".tmp");

                retVal = false;
                // The device is written only after the whole file has been read.
                if (ReadingFromFile(address, basePath, prefix, file2CF, filename) && WritingToDevice(address, prefix))
                {
                    retVal = true;
                }
            }

            working = false;
            return retVal;
        }

        /// <summary>
        /// Skips the header, then copies each well-formed line into the Write fields of the
        /// variable with the same name. Names the new 2CF does not know are ignored. A missing file
        /// throws from OpenText, and a malformed number or enum name throws from Parse, instead of
        /// returning false.
        /// </summary>
        private bool ReadingFromFile(int address, string basePath, string prefix, File2CFHelper.HighLevel.File2CF file2CF, string filename)
        {
            int oldPerc = -1;
            int actPerc = 0;
            int cnt = 0;
            int totcnt = 0;

            if (OnUploadProgress != null)
            {
                OnUploadProgress(0, prefix + "Load variable values ...", uploadPhase);
            }

            totcnt = varManager.GetVarCount();

            StreamReader hFile = System.IO.File.OpenText(filename);
            hFile.ReadLine();

            while (!hFile.EndOfStream)
            {
                if (CheckInterrupt())
                {
                    hFile.Close();
                    return false;
                }

                cnt++;
                // cnt counts file lines, while totcnt is the current 2CF's variable count.
                actPerc = cnt * 100 / totcnt;

                if (oldPerc != actPerc && OnUploadProgress != null)
                {
                    OnUploadProgress(actPerc, prefix + T.Get("%UPLOADFW.RESTORINGVARS%", "Restoring variables ... ") + "(" + cnt.ToString() + "/" + totcnt.ToString() + ")", uploadPhase);
                }
                string line = hFile.ReadLine();
                string[] parts = line.Split(new char[] { ',' });
                if (parts.Length == 5)
                {
                    VariableData data = varManager.GetVarData(parts[0]);
                    if (data != null)
                    {
                        data.WriteValue = Int32.Parse(parts[1]);
                        // Enum.Parse accepts the member names written by WritingToFile and also
                        // numeric strings.
                        data.WriteVisibility = (VariableData.VisibilityOption)Enum.Parse(typeof(VariableData.VisibilityOption), parts[2]);
                        data.WriteUploadability = (VariableData.UploadabilityOption)Enum.Parse(typeof(VariableData.UploadabilityOption), parts[3]);
                        data.WriteFirstStartup = (VariableData.FirstStartupOption)Enum.Parse(typeof(VariableData.FirstStartupOption), parts[4]);
                    }
                }
            }

            hFile.Close();

            return true;
        }

        /// <summary>
        /// Writes every variable of the current 2CF to the device. Individual write results are not
        /// checked, so only a failed connection or an interrupt stops it, and either returns false.
        /// </summary>
        private bool WritingToDevice(int address, string prefix)
        {
            // Connects like ReadingFromDevice, selects config set 0 and writes the four parts of
            // each variable whose address is not negative.
            int oldPerc = -1;
            int actPerc = 0;
            int cnt = 0;
            int totcnt = 0;

            if (OnUploadProgress != null)
            {
                OnUploadProgress(100, prefix + "Connecting Device ...", uploadPhase);
            }

            if (driver.Set_Communication_Protocol((ushort)1) == 0)
            {
                if (driver.SetSourceType((ushort)((protocol == Protocols.Rs485) ? 0 : 1)) == 0 &&
                    driver.Connect_Device(GetComPort(protocol), "", 0, 0, (uint)address, 0, 0) == 0)
                {
                    driver.Set_Current_ConfigSet(0x00);

                    oldPerc = -1;
                    actPerc = 0;
                    cnt = 0;
                    totcnt = varManager.GetVarCount();

                    foreach (VariableData data in varManager.GetVariables().Values)
                    {
                        if (CheckInterrupt())
                        {
                            driver.Disconnect_Device((uint)address, false);
                            return false;
                        }

                        cnt++;
                        actPerc = cnt * 100 / totcnt;

                        if (oldPerc != actPerc && OnUploadProgress != null)
                        {
                            OnUploadProgress(actPerc, prefix + T.Get("%UPLOADFW.RESTORINGVARS%", "Restoring variables ... ") + "(" + cnt.ToString() + "/" + totcnt.ToString() + ")", uploadPhase);
                        }

                        //Value
                        if (data.Address >= 0)
                        {
                            // Unlike the read side, the value is written whatever the RW mode, as
                            // long as the variable has an address.
                            driver.Set_VariableEx((int)data.Address, (byte)data.Length, (byte)data.BitPosition, (byte)data.Dimension, data.Signed, (uint)data.WriteValue);
                        }

                        //Visibility
                        if (data.VisibilityAddress >= 0)
                        {
                            driver.Set_Visibility((int)data.VisibilityAddress, (byte)data.VisibilityLength, (byte)data.VisibilityBitPosition, (ushort)data.WriteVisibility);
                        }

                        //Upload
                        if (data.UploadabilityAddress >= 0)
                        {
                            driver.Set_Uploadability((int)data.UploadabilityAddress, (byte)data.UploadabilityLength, (byte)data.UploadabilityBitPosition, (ushort)data.WriteUploadability);
                        }

                        //First Startup
                        if (data.FirstStartupAddress >= 0)
                        {
                            driver.Set_Attribute((int)data.FirstStartupAddress, (byte)data.FirstStartupLength, (byte)data.FirstStartupBitPosition, (ushort)data.WriteFirstStartup);
                        }
                    }

                    driver.Disconnect_Device((uint)address, false);
                    return true;
                }
            }

            return false;
        }
        #endregion

        #region private utilities
        private bool Connect()
        {
            return Connect(true);
        }

        /// <summary>
        /// Opens the Wrapper port for Protocol and sets the firmware file name. With SetCommProto
        /// it then sets the protocol, tries once more if the first attempt fails, and disconnects
        /// if both fail. Only that path sets connected and initialized. With SetCommProto false the
        /// method returns true with both flags unchanged, so callers disconnect by themselves.
        /// </summary>
        private bool Connect(bool SetCommProto)
        {
            if (Wrapper.Connect_Device(GetComPort(protocol)) == RAW_ERRORS.RAW_OK)
            {
                if (Wrapper.Set_FW_filename(fwFilename) == RAW_ERRORS.RAW_OK)
                {
                    if (SetCommProto)
                    {
                        if (Wrapper.Set_Communication_Protocol(GetWrapperProtocol(protocol)) == RAW_ERRORS.RAW_OK)
                        {
                            connected = true;
                            initialized = true;
                            return true;
                        }
                        else
                        {
                            if (Wrapper.Set_Communication_Protocol(GetWrapperProtocol(protocol)) == RAW_ERRORS.RAW_OK)
                            {
                                connected = true;
                                initialized = true;
                                return true;
                            }
                            else
                            {
                                Wrapper.Disconnect_Device();
                            }
                        }
                    }
                    else
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Clears connected and initialized only when the Wrapper reports success. Otherwise the
        /// flags keep their values and the method returns false.
        /// </summary>
        private bool Disconnect()
        {
            if (Wrapper.Disconnect_Device() == RAW_ERRORS.RAW_OK)
            {
                connected = false;
                initialized = false;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Maps Protocol onto the Wrapper's protocol value, with RS485 as the fallback.
        /// </summary>
        private PROTOCOLS GetWrapperProtocol(Protocols protocol)
        {
            switch(protocol)
            {
                case Protocols.Rs485:
                    return PROTOCOLS.SERIAL_RS485_MPXPRO;
                case Protocols.TLan:
                    return PROTOCOLS.SERIAL_TLAN_MPXPRO;
                default:
                    return PROTOCOLS.SERIAL_RS485_MPXPRO;
            }
        }

        /// <summary>
        /// Returns the port string for Protocol, with the RS485 port as the fallback.
        /// </summary>
        private string GetComPort(Protocols protocol)
        {
            switch (protocol)
            {
                case Protocols.Rs485:
                    return comPortRS485;
                case Protocols.TLan:
                    return comPortTLAN;
                default:
                    return comPortRS485 ;
            }
        }

        /// <summary>
        /// Handles a pending interrupt only once. It sets the phase to Idle, reports 0 progress
        /// with empty text, raises OnInterrupted and clears the flag, so the next check returns
        /// false.
        /// </summary>
        private bool CheckInterrupt()
        {
            if (interrupt)
            {
                uploadPhase = UploadPhases.Idle;
                if (OnUploadProgress != null)
                {
                    OnUploadProgress(0, "", uploadPhase);
                }

                if (OnInterrupted != null)
                {
                    OnInterrupted(uploadPhase);
                }

                interrupt = false;

                return true;
            }

            return false;
        }
        #endregion
    }
}
