/*
 * Drives a firmware upload to bus nodes through the static Wrapper calls, and saves or restores
 * each node's variables through the IDriver and the varManager. The usual order is GetFirmwareInfo
 * to set the target file, version and supported hardware, then SetCompatibleFirmware, then
 * StartScan and StopScan to fill Devices. Upload2Start adds the selected nodes and starts the
 * transfer, GetUploadStatus is polled, and Upload3End and Upload4LoadVar finish, with a timer
 * returning to Idle. StartVerify and StopVerify rescan the bus and compare each node with its
 * entry in Devices. All methods share the connected, initialized, interrupt, working and
 * uploadPhase fields, and Connect and Disconnect are the only methods that change the connection
 * flags.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using FWULibWrapper;
using CommissioningCommon;


namespace PJEZUploadFW
{
    public class UploadLogic : IUploadLogic
    {
        public const int MAXADDRESS = 207;

        /// <summary>
        /// Signature of OnNewDevice, raised from the scan callback once for each node the wrapper
        /// reports.
        /// </summary>
        public delegate void onNewDeviceDelegate(DeviceInfo info);
        /// <summary>
        /// progress is a 0 to 100 figure computed by the caller of the event, detailedInfo is a
        /// localized status text, and phase is the uploadPhase at the moment of the call.
        /// </summary>
        public delegate void onUploadProgressDelegate(int progress, string detailedInfo, UploadPhases phase);
        /// <summary>
        /// Signature of OnInterrupted; CheckInterrupt raises it after it has already set the phase
        /// to Idle.
        /// </summary>
        public delegate void onInterruptedDelegate(UploadPhases phase);
        /// <summary>
        /// Signature of OnNewDeviceForVerify, raised for each node seen during verify and, in
        /// StopVerify, for each earlier node that was not seen.
        /// </summary>
        public delegate void onNewDeviceForVerifyDelegate(VerifyInfo verify);

        /// <summary>
        /// Init is called on this manager with a fresh 2CF before every save or load, so its
        /// variable set always belongs to the node being handled.
        /// </summary>
        private IVarManager varManager;

        #region TYPES
       /// <summary>
       /// One node on the bus, stored in devices under its Address; userSelected and ManualAdded
       /// decide whether and how Upload2Start hands it to the wrapper.
       /// </summary>
       public class DeviceInfo
        {
            public int Address;
            public int FWVersion;
            public int HWType;
            public int ErrorCode;
            /// <summary>
            /// Only nodes with this set are added in Upload2Start; Verify reports NotSelected for
            /// any node where it is false.
            /// </summary>
            public bool userSelected = false;
            /// <summary>
            /// Makes Upload2Start use Force_Add_Device instead of Add_Device, in a separate first
            /// pass.
            /// </summary>
            public bool ManualAdded = false;

            public bool No2CF = false;   // True if firmware or hw has no relative 2CF
            /// <summary>
            /// The scan callback requires both hardware and firmware to be supported, while
            /// GetNodeInfo checks the hardware only.
            /// </summary>
            public bool Compatible = true;
            
        }


        /// <summary>
        /// Result of comparing a node's state before and after the upload, as chosen in Verify.
        /// </summary>
        public enum VerifyStatus { Unknown, Updated, NotUpdated, Refreshed, NotSelected, New, Error }

        /// <summary>
        /// Display-ready strings: Address padded to three digits, versions in major.minor form, and
        /// "-" where the before or after node is missing.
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
        /// Copy of the wrapper's scan position; FirstCycleDone is true for any nonzero wrapper
        /// value.
        /// </summary>
        public struct ScanStatus
        {
            public int Address;
            public int Cycle;
            public bool FirstCycleDone;
        }

        /// <summary>
        /// CompatibleHW and CompatibleHWDescriptions are parallel arrays of length nHwTypes.
        /// </summary>
        public struct FWInfo
        {
            public int FWVersion;
            public int[] CompatibleHW;
            public string[] CompatibleHWDescriptions;
        }

        /// <summary>
        /// GetWrapperProtocol sends SERIAL_RS485 to the wrapper for both values; on the driver side
        /// Rs485 selects source type 0 and any other value selects 1.
        /// </summary>
        public enum Protocols
        {
            Rs485,
            TLan
        }

        /// <summary>
        /// Each UploadN method sets its own phase; failed starts, failed disconnects, interrupts
        /// and the final timer all drop back to Idle.
        /// </summary>
        public enum UploadPhases { Idle, SaveVar, Start, End, LoadVar, Completed }

        #endregion
        #region MEMBERS

        /// <summary>
        /// Being private, it leaves the three-argument constructor as the only way for other
        /// classes to create an instance.
        /// </summary>
        private UploadLogic()
        {

        }


        /// <summary>
        /// Ensures the folder chain ApplicationData\PRIBERO\temp\PJEz exists. Each level is
        /// created in turn.
        /// </summary>
        public UploadLogic(IVarManager varManager, IDriver.IDriver driver, String basePath2CF)
        {
            this.varManager = varManager;
            this.driver = driver;
            this.basePath2CF = basePath2CF;
            // Folder of the roaming application data; after the three steps tmpPath holds the path
            // of the innermost folder.
            this.tmpPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "PRIBERO");
            if (!Directory.Exists(tmpPath))
                Directory.CreateDirectory(tmpPath);
            tmpPath = Path.Combine(tmpPath, "temp");
            if (!Directory.Exists(tmpPath))
                Directory.CreateDirectory(tmpPath);
            tmpPath = Path.Combine(tmpPath, "PJEz");
            if (!Directory.Exists(tmpPath))
                Directory.CreateDirectory(tmpPath);
        }

        /// <summary>
        /// Used only for per-node variable reads and writes; scanning and the firmware transfer go
        /// through Wrapper instead.
        /// </summary>
        private IDriver.IDriver driver;
        private Protocols protocol = Protocols.Rs485;   // CAN TBE CHANGED BY CONFIG APP
        /// <summary>
        /// Rebuilt at each StartScan and filled by NewDeviceFoundCallback; also replaceable through
        /// Devices, and used as the before state by the verify methods.
        /// </summary>
        private Dictionary<int, DeviceInfo> devices;
        /// <summary>
        /// Rebuilt at each StartVerify; records which addresses answered, so StopVerify can report
        /// the nodes from devices that did not.
        /// </summary>
        private Dictionary<int, DeviceInfo> devicesForVerify;


        private int[] supportedHW;  // currently supported HW by the FW upload dll, in tLan compliant format
        /// <summary>
        /// Filled by SetCompatibleFirmware; IsCompatible(hw, fw) reads it, so that call must have
        /// run before a scan.
        /// </summary>
        private int[] supportedFWs;

        /// <summary>
        /// Set together by Connect(true) and cleared together by a successful Disconnect;
        /// Connect(false) opens the wrapper without touching either. Volatile so that reads from
        /// other threads see the latest value.
        /// </summary>
        private volatile bool connected = false;
        private volatile bool initialized = false;

        /// <summary>
        /// Set only by a successful GetFirmwareInfo and passed to Set_FW_filename on every Connect.
        /// </summary>
        private string fwFilename = "";
        /// <summary>
        /// Target version used by IsNewer, the No2CF checks and Verify; 0 until GetFirmwareInfo
        /// succeeds.
        /// </summary>
        private int fwVersion = 0;

        private UploadPhases uploadPhase = UploadPhases.Idle;
        /// <summary>
        /// One-shot timer created by Upload4LoadVar and disposed inside its own callback.
        /// </summary>
        private System.Threading.Timer tmr;

        private string basePath2CF = "";
        /// <summary>
        /// Created on the first Get2CF call with basePath2CF, then reused.
        /// </summary>
        private FWManagement dbManager = null;

        private string tmpPath = "";

        /// <summary>
        /// Set by Interrupt and cleared by CheckInterrupt, so one request ends exactly one running
        /// operation.
        /// </summary>
        private volatile bool interrupt = false;

        /// <summary>
        /// True while a long operation runs; StartScan and StartVerify leave it true until StopScan
        /// or StopVerify clears it.
        /// </summary>
        private bool working = false;


        #endregion

        #region INTERFACE


        /// <summary>
        /// The setter replaces the whole dictionary; Upload2Start and the verify comparison read
        /// whatever is stored here.
        /// </summary>
        public Dictionary<int, DeviceInfo> Devices
        {
            get { return devices; }
            set { devices = value; }
        }
        public int FwVersion { get { return fwVersion; } }
        public string FwFilename { get { return fwFilename; } }
        public UploadPhases UploadPhase { get { return uploadPhase; } }
        public bool Working { get { return working; } }

        private string comPort = "";
        /// <summary>
        /// The same port name goes to Wrapper.Connect_Device and to driver.Connect_Device.
        /// </summary>
        public string COMPort { get { return comPort; } set { comPort = value; } }
       

        public Protocols Protocol
        {
            get { return protocol; }
            set { protocol = value; }
        }

        public event onNewDeviceDelegate OnNewDevice;
        public event onUploadProgressDelegate OnUploadProgress;
        public event onInterruptedDelegate OnInterrupted;
        /// <summary>
        /// Raised once Upload_FW has answered RAW_STARTED.
        /// </summary>
        public event EventHandler OnStartUpload;

        /// <summary>
        /// Only raises the flag; the running work stops at its next CheckInterrupt, which happens
        /// per variable in the save and restore loops and per GetUploadStatus poll.
        /// </summary>
        public void Interrupt()
        {
            interrupt = true;
        }

        /// <summary>
        /// Works only while not connected. On success it also updates supportedHW, fwVersion and
        /// fwFilename; on failure those stay unchanged and outInfo keeps null arrays.
        /// </summary>
        public bool GetFirmwareInfo(String filename, out FWInfo outInfo)
        {
            working = true;
            bool result = false;
            outInfo = new FWInfo();

            if (!connected)
            {
                fw_info info = new fw_info();
                RAW_ERRORS err = Wrapper.Get_FW_info(filename, ref info);

                if (err == RAW_ERRORS.RAW_OK)
                {
                    outInfo.FWVersion = (int)info.fw_version;
                    outInfo.CompatibleHW = new int[info.nHwTypes];
                    outInfo.CompatibleHWDescriptions = new string[info.nHwTypes];
                    // The wrapper offers three description fields: index 0 takes description1,
                    // index 1 description2 and every later index description3, so with nHwTypes 4
                    // indices 2 and 3 both get description3.
                    for (int i = 0; i < info.nHwTypes; i++)
                    {
                        outInfo.CompatibleHW[i] = (int)info.hw_types[i];
                        if (i == 0)
                            outInfo.CompatibleHWDescriptions[i] = info.description1;
                        else if (i == 1)
                            outInfo.CompatibleHWDescriptions[i] = info.description2;
                        else
                            outInfo.CompatibleHWDescriptions[i] = info.description3;
                    }

                    // The same array object as outInfo.CompatibleHW, so a caller changing its
                    // elements also changes what IsCompatible accepts.
                    this.supportedHW = outInfo.CompatibleHW;
                    this.fwVersion = outInfo.FWVersion;
                    this.fwFilename = filename;

                    result = true;
                }
            }

            working = false;
            return result;
        }

        /// <summary>
        /// Opens the wrapper with Connect(false), so connected stays false, then lists compatible
        /// versions: the first call starts the list and later calls continue until one fails. The
        /// first value is added even when the first call fails; with three OK answers before an
        /// error the array holds three versions.
        /// </summary>
        public bool SetCompatibleFirmware()
        {
            if (Connect(false))
            {
                List<int> fwList = new List<int>();
                int fwVersion;

                RAW_ERRORS err = Wrapper.GetCompatibility(true, out fwVersion);
                fwList.Add(fwVersion);

                while (err == RAW_ERRORS.RAW_OK)
                {
                    err = Wrapper.GetCompatibility(false, out fwVersion);
                    if (err == RAW_ERRORS.RAW_OK)
                        fwList.Add(fwVersion);
                }
                
                supportedFWs = fwList.ToArray();

                // The Disconnect result is ignored, so the method returns true once Connect
                // succeeded.
                Disconnect();

                return true;
            }

            return false;
        }

        public bool StartScan()
        {
            working = true;
            bool result = false;

            if (!connected)
            {
                // Previous scan results are dropped; the callback adds to this new dictionary.
                devices = new Dictionary<int, DeviceInfo>();
                
                // The delegate is created once, kept in a field and registered again on every
                // scan.
                if (newDeviceCallback == null)
                    newDeviceCallback = new new_device_callback(NewDeviceFoundCallback);

                // at every scan start the callback will be set to the default (newDeviceCallback).
                // User can change the callback at any time (using Set_NewDeviceFound).
                if (Wrapper.Set_NewDeviceFound(newDeviceCallback) == RAW_ERRORS.RAW_OK)
                {
                    // Connect() also sets the protocol, and the scan is started only after it
                    // succeeds; the Start_Scan result is ignored.
                    result = Connect();

                    if (result)
                    {
                        Wrapper.Start_Scan();
                    }
                }
            }

            return result;
        }

        // PROTECTION FLAGS ARE MANAGED BY STOPSCAN 
        private volatile bool newDeviceManage = false;


        private new_device_callback newDeviceCallback;
        /// <summary>
        /// Runs for each node the wrapper reports. The node is built and stored only when
        /// OnNewDevice has a subscriber. newDeviceManage is true for the whole body so StopScan
        /// waits for it to finish.
        /// </summary>
        private void NewDeviceFoundCallback(node_info info)
        {
            newDeviceManage = true;

            if (OnNewDevice != null)
            {
                DeviceInfo device = new DeviceInfo();
                device.Address = (int)info.lan_addr;
                device.FWVersion = (int)info.fw_version;
                device.HWType = (int)info.hw_type;
                device.ErrorCode = (int)info.code_err;
                // True only when the hardware is in supportedHW and the firmware is anywhere in
                // supportedFWs.
                device.Compatible = IsCompatible(device.HWType, device.FWVersion);
                // True when either the node's current firmware or the target fwVersion lacks a 2CF
                // for this hardware; a node on 105 with target 110 needs 2CF files for "1.5" and
                // "1.10".
                device.No2CF = !Exist2CF(device.FWVersion, device.HWType) || !Exist2CF(fwVersion, device.HWType);

                // Dictionary.Add throws ArgumentException if the same address is reported twice in
                // one scan.
                devices.Add(device.Address, device);

                if (OnNewDevice != null)
                    OnNewDevice(device);
            }

            newDeviceManage = false;
          
        }

        /// <summary>
        /// Returns false with a zeroed status when not connected or when the wrapper call fails.
        /// </summary>
        public bool GetScanStatus(out ScanStatus status)
        {
            status = new ScanStatus();

            if (connected)
            {
                ushort addr;
                ushort cycle;
                ushort firstCycleDone;

                if (Wrapper.Get_ScanStatus(out addr, out cycle, out firstCycleDone) == RAW_ERRORS.RAW_OK)
                {
                    status.Address = addr;
                    status.Cycle = cycle;
                    status.FirstCycleDone = firstCycleDone == 0 ? false : true;

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Waits in 500 ms steps while a callback is running, then unregisters it before
        /// disconnecting so no more nodes arrive; working is cleared whatever the result.
        /// </summary>
        public bool StopScan()
        {
            bool result = false;

            if (connected)
            {
                while (newDeviceManage)
                    System.Threading.Thread.Sleep(500);

                if (Wrapper.Set_NewDeviceFound(null) == RAW_ERRORS.RAW_OK)
                {
                    if (Disconnect())
                        result = true;
                }
            }

            working = false;

            return result;
        }

        /// <summary>
        /// Linear search of supportedHW, which is null until GetFirmwareInfo has succeeded.
        /// </summary>
        public bool IsCompatible(int hwID)
        {
            for (int i = 0; i < supportedHW.Length; i++)
            {
                if (hwID == supportedHW[i])
                    return true;
            }

            return false;
        }

        /// <summary>
        /// The hardware and firmware checks are independent: the firmware only has to appear
        /// somewhere in supportedFWs.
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
                            return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Strictly greater: with fwVersion 110, 111 is newer and 110 is not.
        /// </summary>
        public bool IsNewer(int fw)
        {
            return (fw > fwVersion);
        }

        /// <summary>
        /// The text is first turned into the integer form, so "1.11" is compared as 111.
        /// </summary>
        public bool IsNewer(String fw)
        {
            return IsNewer(this.GetValueFromFormattedFWVersion(fw));
        }


        /// <summary>
        /// Integer division by 100 gives major and the remainder minor, with no padding: 105 gives
        /// "1.5" and 150 gives "1.50".
        /// </summary>
        public string GetFormattedFWVersion(int fw)
        {
            int major = (fw / 100);
            int minor = (fw - (major * 100));
            return major + "." + minor;
        }


        /// <summary>
        /// Inverse of GetFormattedFWVersion: "1.5" gives 105, "1.50" gives 150, a single part is
        /// taken as is ("2" gives 2), and three or more parts give 0. A part that fails to parse
        /// counts as 0.
        /// </summary>
        public int GetValueFromFormattedFWVersion(string fwString)
        {
            int result = 0;
            String[] splittedFW = fwString.Split('.');

            if (splittedFW.Length == 1)
            {
                int.TryParse(splittedFW[0], out result);
            }
            else if (splittedFW.Length == 2)
            {
                int.TryParse(splittedFW[0], out result);
                // major is saved here because the next TryParse overwrites result.
                int major = result;
                int.TryParse(splittedFW[1], out result);
                result += major * 100;
            }

            return result;
        }

        /// <summary>
        /// Queries a single node while connected; unlike the scan callback, Compatible here checks
        /// the hardware only.
        /// </summary>
        public bool GetNodeInfo(int address, out DeviceInfo info)
        {
            info = new DeviceInfo();
            bool result = false;

            node_info nfo;
            if (connected && Wrapper.Get_Node_info(address, out nfo) == RAW_ERRORS.RAW_OK)
            {
                info.Address = (int)nfo.lan_addr;
                info.FWVersion = (int)nfo.fw_version;
                info.HWType = (int)nfo.hw_type;
                info.Compatible = this.IsCompatible((int)nfo.hw_type);
                info.userSelected = false;
                info.ErrorCode = (int)nfo.code_err;
                info.No2CF = !Exist2CF(info.FWVersion, info.HWType) || !Exist2CF(fwVersion, info.HWType);

                result = true;
            }

            return result;
        }

        /// <summary>
        /// Only sets the phase; no variables are read here.
        /// </summary>
        public bool Upload1SaveVar()
        {
            uploadPhase = UploadPhases.SaveVar;

            return true;
        }

        /// <summary>
        /// Connects, adds the selected nodes, starts the transfer and raises OnStartUpload. Any
        /// failure disconnects, resets the phase to Idle and returns false.
        /// </summary>
        public bool Upload2Start()
        {
            working = true;
            bool result = false;
            uploadPhase = UploadPhases.Start;

            if (Connect())
            {
                result = true;

                List<int> addresses = new List<int>(devices.Keys);
                addresses.Sort();
                // Addresses in descending order, for example 12, 5, 3, in both passes.
                addresses.Reverse();

                foreach (int address in addresses)
                {
                    if (devices.ContainsKey(address))
                    {
                        DeviceInfo device = devices[address];
                        // Short-circuit evaluation calls the wrapper only for selected, manually
                        // added nodes; a failed add stops the pass, and Upload_FW is then skipped.
                        if (device.userSelected && device.ManualAdded &&
                            Wrapper.Force_Add_Device(device.Address) != RAW_ERRORS.RAW_OK)
                        {
                            result = false;
                            break;
                        }
                    }
                }

                foreach (int address in addresses)
                {
                    if (devices.ContainsKey(address))
                    {
                        DeviceInfo device = devices[address];
                        if (device.userSelected && !device.ManualAdded &&
                            Wrapper.Add_Device(device.Address) != RAW_ERRORS.RAW_OK)
                        {
                            result = false;
                            break;
                        }
                    }
                }


                // The transfer must answer RAW_STARTED rather than RAW_OK; its progress is then
                // read through GetUploadStatus.
                if (result && Wrapper.Upload_FW(null) != RAW_ERRORS.RAW_STARTED)
                    result = false;

                if (result && OnStartUpload != null)
                    OnStartUpload(this, new EventArgs());

                if (!result)
                {
                    if (connected)
                    {
                        Disconnect();
                        uploadPhase = UploadPhases.Idle;
                    }
                }
            }

            working = false;

            if (!result)
                uploadPhase = UploadPhases.Idle;

            return result;
        }

        /// <summary>
        /// Reports 100 percent, disconnects and then blocks the calling thread for 3 seconds. The
        /// phase stays End on success and becomes Idle if Disconnect fails.
        /// </summary>
        public bool Upload3End()
        {
            working = true;
            bool result = true;

            uploadPhase = UploadPhases.End;

            if (OnUploadProgress != null)
                OnUploadProgress(100, T.Get("%UPLOADFW.UPLOADCOMPLETED%", "Upload completed."), uploadPhase);

            if (!Disconnect())
                result = false;

            System.Threading.Thread.Sleep(3000);

            working = false;

            if (!result)
                uploadPhase = UploadPhases.Idle;

            return result;
        }

        /// <summary>
        /// No variables are restored here; it reports completion and arms a timer that calls
        /// Upload5Completed once after 4000 ms, the -1 period meaning no repeat.
        /// </summary>
        public bool Upload4LoadVar()
        {
            uploadPhase = UploadPhases.LoadVar;
           
            if (OnUploadProgress != null)
                OnUploadProgress(100, T.Get("%UPLOADFW.PROCESSCOMPLETED%", "Process Completed!"), uploadPhase);

            Upload5CompletedDeleg = new System.Threading.TimerCallback(Upload5Completed);
            tmr = new System.Threading.Timer(Upload5CompletedDeleg, null, 4000, -1);

            return true;
        }

        private System.Threading.TimerCallback Upload5CompletedDeleg;
        /// <summary>
        /// Runs on a thread-pool thread of System.Threading.Timer; it stops and disposes the timer
        /// and returns to Idle with progress 0.
        /// </summary>
        private void Upload5Completed(object obj)
        {
            working = true;
            if (tmr != null) { tmr.Change(-1, -1); tmr.Dispose(); }

            uploadPhase = UploadPhases.Idle;
            if (OnUploadProgress != null)
                OnUploadProgress(0, T.Get("%UPLOADFW.IDLE%", "Idle."), uploadPhase);
            working = false;
        }

        /// <summary>
        /// Needs both flags, which only Connect(true) sets. The interrupt check runs before the
        /// status is read.
        /// </summary>
        public bool GetUploadStatus(out int progress)
        {
            working = true;
            bool result = false;
            progress = 0;

            if (connected && initialized)
            {
                result = true;
                // INTERRUPT MANAGEMENT
                if (CheckInterrupt())
                {
                    // Upload3End disconnects and sets the phase to End after CheckInterrupt had
                    // set Idle, then the poll returns false.
                    Upload3End();
                    result = false;
                }
                // INTERRUPT MANAGEMENT

                if (result)
                {
                    result = false;

                    SERVICE_IDS serviceID = SERVICE_IDS.UPLOAD_FW;
                    ushort percentage = 0;
                    RESULTS retVal = RESULTS.RETVAL_OK;

                    Wrapper.Get_ServiceStatus(out retVal, out serviceID, out percentage);

                    // While the wrapper still reports the UPLOAD_FW service with the busy result,
                    // the transfer is in progress and percentage is passed through. Any other
                    // combination is treated as finished, so progress is 100. Only RETVAL_OK or
                    // RETVAL_DLL_BUSY then count as a successful finish.
                    if ((serviceID == SERVICE_IDS.UPLOAD_FW) &&
                        (retVal == RESULTS.RETVAL_DLL_BUSY))
                    {
                        progress = (int)percentage;
                        result = true;
                    }
                    else
                    {
                        // For example, a result that is neither OK nor busy gives progress 100
                        // with false, so the caller sees the end and the failure in the same poll.
                        progress = 100;
                        if (retVal == RESULTS.RETVAL_OK || retVal == RESULTS.RETVAL_DLL_BUSY)
                            result = true;
                       
                    }
                }
            }

            working = false;

            return result;
        }


        private new_device_callback newDeviceCallbackForVerify;
        public event onNewDeviceForVerifyDelegate OnNewDeviceForVerify;

        /// <summary>
        /// Same pattern as NewDeviceFoundCallback, but the node goes into devicesForVerify and is
        /// compared with the entry of the same address in devices.
        /// </summary>
        private void NewDeviceFoundCallbackForVerify(node_info info)
        {
            newDeviceManage = true;

            if (OnNewDeviceForVerify != null)
            {
                DeviceInfo device = new DeviceInfo();
                device.Address = (int)info.lan_addr;
                device.FWVersion = (int)info.fw_version;
                device.HWType = (int)info.hw_type;
                device.ErrorCode = (int)info.code_err;

                devicesForVerify.Add(device.Address, device);


                // Stays null when the address was not found in the earlier scan, and Verify then
                // reports New.
                DeviceInfo deviceBefore = null;
                if (devices.ContainsKey(device.Address))
                    deviceBefore = devices[device.Address];


                if (OnNewDeviceForVerify != null)
                    OnNewDeviceForVerify(Verify(deviceBefore, device));
            }

            newDeviceManage = false;
        }

        /// <summary>
        /// Same sequence as StartScan with the verify callback; devices is kept untouched as the
        /// before state, and devicesForVerify is reset even when already connected.
        /// </summary>
        public bool StartVerify()
        {
            working = true;
            devicesForVerify = new Dictionary<int, DeviceInfo>();

            bool result = false;

            if (!connected)
            {
                if (newDeviceCallbackForVerify == null)
                    newDeviceCallbackForVerify = new new_device_callback(NewDeviceFoundCallbackForVerify);

                if (Wrapper.Set_NewDeviceFound(newDeviceCallbackForVerify) == RAW_ERRORS.RAW_OK)
                {
                    result = Connect();

                    if (result)
                    {
                        Wrapper.Start_Scan();
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Reads the same wrapper scan status as a normal scan.
        /// </summary>
        public bool GetScanStatusForVerify(out ScanStatus status)
        {
            return GetScanStatus(out status);
        }

        /// <summary>
        /// Only while connected: after unregistering and disconnecting, each address in devices
        /// that never answered is reported through Verify with a null after node, giving
        /// NotUpdated.
        /// </summary>
        public bool StopVerify()
        {
            {
                bool result = false;

                if (connected)
                {
                    while (newDeviceManage)
                        System.Threading.Thread.Sleep(500);

                    if (Wrapper.Set_NewDeviceFound(null) == RAW_ERRORS.RAW_OK)
                    {
                        if (Disconnect())
                            result = true;
                    }

                    foreach (int address in devices.Keys)
                    {
                        if (!devicesForVerify.ContainsKey(address) && OnNewDeviceForVerify!=null)
                            OnNewDeviceForVerify(Verify(devices[address], null));
                    }
                }

                working = false;

                return result;
            }
        }

        /// <summary>
        /// Checks run in a fixed order. With fwVersion 110 and a selected node, before 105 and
        /// after 110 gives Updated, before 110 and after 110 gives Refreshed, and before 105 and
        /// after 108 gives NotUpdated; an unselected node is always NotSelected.
        /// </summary>
        private VerifyInfo Verify(DeviceInfo beforeDev, DeviceInfo afterDev)
        {
            VerifyInfo verify = new VerifyInfo();
            if (beforeDev == null && afterDev == null)
            {
                verify.Address = "-";
                verify.BeforeFWVersion = "-";
                verify.AfterFWVersion = "-";
                verify.HWType = "-";
                verify.Status = VerifyStatus.Unknown;
                return verify;
            }
            if (beforeDev == null)
            {
                // The "000" format pads the address, so 7 becomes "007".
                verify.Address = afterDev.Address.ToString("000");
                verify.BeforeFWVersion = "-";
                verify.AfterFWVersion = GetFormattedFWVersion(afterDev.FWVersion);
                verify.HWType = afterDev.HWType.ToString();
                verify.Status = VerifyStatus.New;
                return verify;
            }
            if (afterDev == null)
            {
                verify.Address = beforeDev.Address.ToString("000");
                verify.BeforeFWVersion = GetFormattedFWVersion(beforeDev.FWVersion);
                verify.AfterFWVersion = "-";
                verify.HWType = beforeDev.HWType.ToString();
                verify.Status = VerifyStatus.NotUpdated;
                return verify;
            }


            verify.Address = beforeDev.Address.ToString("000");
            verify.BeforeFWVersion = GetFormattedFWVersion(beforeDev.FWVersion);
            verify.AfterFWVersion = GetFormattedFWVersion(afterDev.FWVersion);
            verify.HWType = beforeDev.HWType.ToString();
            if (!beforeDev.userSelected)
                verify.Status = VerifyStatus.NotSelected;
            else if ((beforeDev.FWVersion < this.fwVersion) && (afterDev.FWVersion == this.fwVersion))
                verify.Status = VerifyStatus.Updated;
            else if (beforeDev.FWVersion == afterDev.FWVersion)
                verify.Status = VerifyStatus.Refreshed;
            else
                verify.Status = VerifyStatus.NotUpdated;

            return verify;
        }

        /// <summary>
        /// Reflects only connections opened with Connect(true).
        /// </summary>
        public bool IsConnected()
        {
            return connected;
        }

        /// <summary>
        /// The Disconnect result is ignored; the flags are cleared only if the wrapper call
        /// succeeded.
        /// </summary>
        public void Reset()
        {
            Disconnect();
        }


        /// <summary>
        /// Returns true at once when already connected; otherwise it opens and closes the port with
        /// Connect(false) to test it.
        /// </summary>
        public bool CheckPort()
        {
            if (IsConnected())
                return true;

            bool result = Connect(false);
            if (result)
                Disconnect();

            return result;
        }

        /// <summary>
        /// Loads the 2CF file on each call; true only when a file name was found and the file
        /// loaded.
        /// </summary>
        public bool Exist2CF(int fw, int hw)
        {
            return (Get2CF(fw, hw) != null);
        }

        #endregion

        #region PRIVATE METHODS

        /// <summary>
        /// An empty name from dbManager means no file exists, and a failed Load also gives null.
        /// </summary>
        private File2CFHelper.HighLevel.File2CF Get2CF(string fw, string hw)
        {
            if (dbManager == null)
                dbManager = new FWManagement(basePath2CF, false);

            String filename = dbManager.Get2CF(fw, hw);
            if (filename != "")
            {
                File2CFHelper.HighLevel.File2CF file2CF = new File2CFHelper.HighLevel.File2CF();
                if (file2CF.Load(filename))
                    return file2CF;
            }
            return null;
        }
        /// <summary>
        /// Turns 105 into "1.5" and the hardware into its decimal text before the lookup.
        /// </summary>
        private File2CFHelper.HighLevel.File2CF Get2CF(int fw, int hw)
        {
            return Get2CF(GetFormattedFWVersion(fw), hw.ToString());
        }

        /// <summary>
        /// Builds a prefix such as "12 (2/5) " for progress texts, loads the 2CF into varManager,
        /// reads the node and writes the values to a file. Returns false when no 2CF exists, and
        /// sleeps 5 seconds after any attempt that found one.
        /// </summary>
        private bool SaveVariables(int address, int fw, int hw, int index, int tot, string basePath)
        {
            working = true;
            bool result = false;

            string prefix = "" + address + " (" + index + "/" + tot + ") ";


            if (OnUploadProgress != null)
                OnUploadProgress(100, prefix + T.Get("%UPLOADFW.READING2CF%", "Reading file 2CF ..."), uploadPhase);

            File2CFHelper.HighLevel.File2CF file2CF = Get2CF(fw, hw);
            if (file2CF != null)
            {
                varManager.Init(file2CF, null, null);

                // One file per node address, for example 12.tmp in basePath.
                String filename = System.IO.Path.Combine(basePath, address + ".tmp");

                // Short-circuit evaluation leaves the file unwritten when the read from the node
                // fails.
                if (ReadingFromDevice(address, prefix) && WritingToFile(address, hw, fw, filename, prefix, file2CF))
                    result = true;

                System.Threading.Thread.Sleep(5000);
            }

            working = false;
            return result;
        }

        /// <summary>
        /// Reads each variable and its visibility, uploadability and first-startup attributes from
        /// the device, in the order given by the varManager. A negative address means the attribute
        /// does not exist for that variable and it is skipped. A failed connection, an interrupt or
        /// a failed read returns false.
        /// </summary>
        private bool ReadingFromDevice(int address, string prefix)
        {
            int lastPercentage = -1;
            int increment = 0;
            int scale = 0;

            if (OnUploadProgress != null)
                OnUploadProgress(100, prefix + T.Get("%UPLOADFW.STARTINGCOMUNICATION%", "Connecting Device ..."), uploadPhase);

            // Each driver call returns 0 on success.
            if (driver.Set_Communication_Protocol(1) == 0)
            {
                // Source type 0 for Rs485 and 1 otherwise; the connection goes straight to the
                // node's address on comPort.
                if (driver.SetSourceType(protocol == Protocols.Rs485 ? (ushort)0 : (ushort)1) == 0 &&
                    driver.Connect_Device(comPort, "", 0, 0, (uint)address, 0, 0) == 0)
                {
                    driver.Set_Current_ConfigSet(0);

                    List<string> sortedVars = new List<string>(varManager.GetVariables().Keys);
                    // Reads follow the order from GetSortedVariablesForRead rather than the
                    // dictionary order.
                    sortedVars = varManager.GetSortedVariablesForRead(sortedVars);

                    lastPercentage = -1;
                    increment = 0;
                    scale = sortedVars.Count;

                    foreach(string varName in sortedVars)
                    {
                        // INTERRUPT MANAGEMENT
                        if (CheckInterrupt())
                        {
                            // The device is disconnected before returning on an interrupt.
                            driver.Disconnect_Device((uint)address, false);
                            return false;
                        }
                        // INTERRUPT MANAGEMENT

                        increment++;
                        // Integer percentage: the 3rd of 7 variables gives 42. With no variables
                        // the loop never runs, so there is no division by zero.
                        int newpercentage = (increment * 100) / scale;

                        if (lastPercentage != newpercentage)
                            if (OnUploadProgress != null)
                                OnUploadProgress(newpercentage, prefix + T.Get("%UPLOADFW.SAVINGVARS%", "Saving variables ... ") + "(" + increment + "/" + scale + ")", uploadPhase);

                        VariableData variable = varManager.GetVarData(varName);

                        if (variable != null)
                        {
                            // Read current value
                            if (variable.RW == VariableData.ReadWriteMode.ReadWrite ||
                                variable.RW == VariableData.ReadWriteMode.ReadOnly)
                            {
                                // Only ReadWrite and ReadOnly variables reach this value read;
                                // other modes keep their current WriteValue.
                                if (variable.Address >= 0)
                                {
                                    uint data;
                                    // The raw uint is turned into an int by GenericValue.ToInt
                                    // using the variable's metadata.
                                    int code = driver.Get_VariableEx(variable.Address, (byte)variable.Length, (byte)variable.BitPosition, (byte)variable.Dimension, variable.Signed, out data);
                                    if (code == 0)
                                        variable.WriteValue = GenericValue.ToInt(data, variable);
                                    else
                                        return false;
                                }
                            }

                            // Read visibility
                            if (variable.VisibilityAddress >= 0)
                            {
                                // Visibility is read for every mode whenever its address is not
                                // negative.
                                ushort visibility;
                                int code = driver.Get_Visibility((int)variable.VisibilityAddress, (byte)variable.VisibilityLength, (byte)variable.VisibilityBitPosition, out visibility);
                                if (code == 0)
                                    variable.WriteVisibility = (VariableData.VisibilityOption)visibility;
                                else
                                    return false;
                            }

                            // Uploadability and first startup are also read for
                            // ReadWriteOnlyForSoftware variables, unlike the value.
                            if (variable.RW == VariableData.ReadWriteMode.ReadWrite ||
                                variable.RW == VariableData.ReadWriteMode.ReadOnly ||
                                variable.RW == VariableData.ReadWriteMode.ReadWriteOnlyForSoftware) 
                            {
                            // Read Uploadability

                                if (variable.UploadabilityAddress >= 0)
                                {
                                    ushort uploadability;
                                    int code = driver.Get_Uploadability((int)variable.UploadabilityAddress, (byte)variable.UploadabilityLength, (byte)variable.UploadabilityBitPosition, out uploadability);
                                    if (code == 0)
                                        variable.WriteUploadability = (VariableData.UploadabilityOption)uploadability;
                                    else
                                        return false;
                                }
                            }

                            if (variable.RW == VariableData.ReadWriteMode.ReadWrite ||
                                variable.RW == VariableData.ReadWriteMode.ReadOnly ||
                                variable.RW == VariableData.ReadWriteMode.ReadWriteOnlyForSoftware)
                            {
                                // Read First Startup
                                if (variable.FirstStartupAddress >= 0)
                                {
                                    ushort firstStartup;
                                    int code = driver.Get_Attribute((int)variable.FirstStartupAddress, (byte)variable.FirstStartupLength, (byte)variable.FirstStartupBitPosition, out firstStartup);
                                    if (code == 0)
                                        variable.WriteFirstStartup = (VariableData.FirstStartupOption)firstStartup;
                                    else
                                        return false;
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
        /// Writes a header "address,hw,fw" such as "12,3,105", then one line per variable
        /// "name,value,visibility,uploadability,firstStartup" in dictionary order. An interrupt
        /// closes the file and leaves the lines written so far.
        /// </summary>
        private bool WritingToFile(int address, int hw, int fw, string filename, string prefix, File2CFHelper.HighLevel.File2CF file2CF)
        {

            int lastPercentage = -1;
            int increment = 0;
            int scale = 0;

            if (OnUploadProgress != null)
                OnUploadProgress(0, prefix + "Store variable values ...", uploadPhase);

            scale = varManager.GetVarCount();


            // Creates the parent folder if missing and removes any older file for the same
            // address.
            if (!System.IO.Directory.Exists(Path.GetDirectoryName(filename)))
                System.IO.Directory.CreateDirectory(Path.GetDirectoryName(filename));

            if (System.IO.File.Exists(filename))
                System.IO.File.Delete(filename);

            StreamWriter destFile = System.IO.File.CreateText(filename);
            destFile.WriteLine(string.Join(",", new string[] { address.ToString(), hw.ToString(), fw.ToString() }));


            foreach (VariableData variable in varManager.GetVariables().Values)
            {
                // INTERRUPT MANAGEMENT
                if (!CheckInterrupt())
                {
                    increment++;
                    int newpercentage = (increment * 100) / scale;

                    if (lastPercentage != newpercentage)
                        if (OnUploadProgress != null)
                            OnUploadProgress(newpercentage, prefix + T.Get("%UPLOADFW.SAVINGVARS%", "Saving variables ... ") + "(" + increment + "/" + scale + ")", uploadPhase);

                    // Concatenating the enums with "" writes their names, which ReadingFromFile
                    // parses back with Enum.Parse.
                    destFile.WriteLine(string.Join(",", new string[] {
                                variable.Name,
                                "" + variable.WriteValue,
                                "" + variable.WriteVisibility,
                                "" + variable.WriteUploadability,
                                "" + variable.WriteFirstStartup }));
                }
                else
                {
                    destFile.Close();
                    return false;
                }
            }

            destFile.Close();

            return true;
        }

        /// <summary>
        /// Mirror of SaveVariables, but fw and hw arrive as text, such as "1.5" and "3", and go
        /// straight to Get2CF; there is no final sleep.
        /// </summary>
        private bool LoadVariables(int address, string fw, string hw, int index, int tot, string basePath)
        {
            working = true;
            bool result = false;

            string prefix = "" + address + " (" + index + "/" + tot + ") ";


            if (OnUploadProgress != null)
                OnUploadProgress(100, prefix + T.Get("%UPLOADFW.READING2CF%", "Reading file 2CF ..."), uploadPhase);

            File2CFHelper.HighLevel.File2CF file2CF = Get2CF(fw, hw);
            if (file2CF != null)
            {
                varManager.Init(file2CF, null, null);

                String filename = System.IO.Path.Combine(basePath, address + ".tmp");

                result = false;
                if (ReadingFromFile(address, basePath, prefix, file2CF, filename) && WritingToDevice(address, prefix))
                    result = true;
            }

            working = false;
            return result;
        }


        /// <summary>
        /// Skips the header and applies each line with exactly five fields to the variable of that
        /// name; unknown names and other field counts are ignored.
        /// </summary>
        private bool ReadingFromFile(int address, string basePath, string prefix, File2CFHelper.HighLevel.File2CF file2CF, String filename)
        {

            int lastPercentage = -1;
            int increment = 0;
            int scale = 0;

            if (OnUploadProgress != null)
                OnUploadProgress(0, prefix + "Load variable values ...", uploadPhase);

            scale = varManager.GetVarCount();

                // OpenText throws if the node's file does not exist, so a load needs a matching
                // earlier save.
                StreamReader srcFile = System.IO.File.OpenText(filename);
                srcFile.ReadLine(); // header line 

                while (!srcFile.EndOfStream)
                {
                    // INTERRUPT MANAGEMENT
                    if (!CheckInterrupt())
                    {
                        increment++;
                        int newpercentage = (increment * 100) / scale;

                        if (lastPercentage != newpercentage)
                            if (OnUploadProgress != null)
                                OnUploadProgress(newpercentage, prefix + T.Get("%UPLOADFW.RESTORINGVARS%", "Restoring variables ... ") + "(" + increment + "/" + scale + ")", uploadPhase);

                        string line = srcFile.ReadLine();
                        string[] splittedLine = line.Split(',');

                        if (splittedLine.Length == 5)
                        {

                            VariableData varData = varManager.GetVarData(splittedLine[0]);
                            if (varData != null)
                            {
                                // Int32.Parse and Enum.Parse throw on text they cannot parse,
                                // which ends the load with an exception.
                                varData.WriteValue = Int32.Parse(splittedLine[1]);
                                varData.WriteVisibility = (VariableData.VisibilityOption)Enum.Parse(typeof(VariableData.VisibilityOption), splittedLine[2]);
                                varData.WriteUploadability = (VariableData.UploadabilityOption)Enum.Parse(typeof(VariableData.UploadabilityOption), splittedLine[3]);
                                varData.WriteFirstStartup = (VariableData.FirstStartupOption)Enum.Parse(typeof(VariableData.FirstStartupOption), splittedLine[4]);


                            }
                        }
                    }
                    else
                    {
                        srcFile.Close();
                        return false;
                    }
                }

                srcFile.Close();

            return true;
        }

        /// <summary>
        /// Writes the loaded values and attributes back to the device. Attributes with a negative
        /// address are skipped. A failed connection returns false.
        /// </summary>
        private bool WritingToDevice(int address, string prefix)
        {

            int lastPercentage = -1;
            int increment = 0;
            int scale = 0;

            if (OnUploadProgress != null)
                OnUploadProgress(100, prefix + T.Get("%UPLOADFW.STARTINGCOMUNICATION%", "Connecting Device ..."), uploadPhase);

            if (driver.Set_Communication_Protocol(1) == 0)
            {
                if (driver.SetSourceType(protocol == Protocols.Rs485 ? (ushort)0 : (ushort)1) == 0 &&
                   driver.Connect_Device(comPort, "", 0, 0, (uint)address, 0, 0) == 0)
                {
                    // Configuration set 0 is selected before any write, as in ReadingFromDevice.
                    driver.Set_Current_ConfigSet(0);

                    lastPercentage = -1;
                    increment = 0;
                    scale = varManager.GetVarCount();

                    // Writes follow the dictionary order; the return codes of the Set calls are
                    // not checked.
                    foreach (VariableData variable in varManager.GetVariables().Values)
                    {
                        // INTERRUPT MANAGEMENT
                        if (CheckInterrupt())
                        {
                            driver.Disconnect_Device((uint)address, false);
                            return false;
                        }
                        // INTERRUPT MANAGEMENT

                        increment++;
                        int newpercentage = (increment * 100) / scale;

                        if (lastPercentage != newpercentage)
                            if (OnUploadProgress != null)
                                OnUploadProgress(newpercentage, prefix + T.Get("%UPLOADFW.RESTORINGVARS%", "Restoring variables ... ") + "(" + increment + "/" + scale + ")", uploadPhase);

                        if (variable.Address >= 0)
                        {
                            driver.Set_VariableEx(variable.Address, (byte)variable.Length, (byte)variable.BitPosition, (byte)variable.Dimension, variable.Signed, (uint)variable.WriteValue);
                        }


                        if (variable.VisibilityAddress >= 0)
                          driver.Set_Visibility(variable.VisibilityAddress, (byte)variable.VisibilityLength, (byte)variable.VisibilityBitPosition, (ushort)(int)variable.WriteVisibility);


                        if (variable.UploadabilityAddress >= 0)
                            driver.Set_Uploadability(variable.UploadabilityAddress, (byte)variable.UploadabilityLength, (byte)variable.UploadabilityBitPosition, (ushort)(int)variable.WriteUploadability);


                        // Without a first-startup attribute, a real-time variable without a
                        // visibility attribute whose FirstStartupValue is First gets DefaultValue
                        // written over the loaded value when they differ: default 0 and loaded 5
                        // writes 5 and then 0.
                        if (variable.FirstStartupAddress >= 0)
                            driver.Set_Attribute(variable.FirstStartupAddress, (byte)variable.FirstStartupLength, (byte)variable.FirstStartupBitPosition, (ushort)(int)variable.WriteFirstStartup);
                        else
                        {
                            if ((variable.Specifications == VariableData.SpecificationsType.RealTimeVariable) && (variable.VisibilityAddress < 0))
                            {
                                if ((variable.FirstStartupValue == VariableData.FirstStartupOption.First) &&
                                    (variable.DefaultValue != variable.WriteValue))
                                    driver.Set_VariableEx(variable.Address, (byte)variable.Length, (byte)variable.BitPosition, (byte)variable.Dimension, variable.Signed, (uint)variable.DefaultValue);
                            }
                        }
                    }

                    driver.Disconnect_Device((uint)address, false);
                    return true;
                }
            }

            return false;
        }

        private bool Connect()
        {
            return Connect(true);
        }
        /// <summary>
        /// Opens the port and sets the firmware file name first. With false it returns true right
        /// there, leaving the flags unchanged and the wrapper open for the caller to Disconnect.
        /// With true the protocol is tried up to twice, and after two failures the wrapper is
        /// disconnected and false returned.
        /// </summary>
        private bool Connect(bool SetCommProto)
        {
            if (Wrapper.Connect_Device(comPort) == RAW_ERRORS.RAW_OK &&
                 Wrapper.Set_FW_filename(fwFilename) == RAW_ERRORS.RAW_OK)
            {
                if (SetCommProto)
                {
                    if (Wrapper.Set_Communication_Protocol(GetWrapperProtocol(protocol)) == RAW_ERRORS.RAW_OK)
                    {
                        this.connected = true;
                        this.initialized = true;
                        return true;
                    }
                    
                    // Second, identical attempt at setting the protocol before giving up.
                    if (Wrapper.Set_Communication_Protocol(GetWrapperProtocol(protocol)) == RAW_ERRORS.RAW_OK)
                    {
                        this.connected = true;
                        this.initialized = true;
                        return true;
                    }
                    else
                        Wrapper.Disconnect_Device();
                }
                else
                    return true;
            }

            return false;
        }

        /// <summary>
        /// The flags are cleared only when the wrapper reports RAW_OK; otherwise connected stays
        /// true.
        /// </summary>
        private bool Disconnect()
        {
            if (Wrapper.Disconnect_Device() == RAW_ERRORS.RAW_OK)
            {
                this.connected = false;
                this.initialized = false;

                return true;
            }

            return false;
        }

        /// <summary>
        /// Only Rs485 has a case; any other value, including TLan, also maps to SERIAL_RS485.
        /// </summary>
        private PROTOCOLS GetWrapperProtocol(Protocols protocol)
        {
            switch (protocol)
            {
                case Protocols.Rs485: return PROTOCOLS.SERIAL_RS485;
            }

            return PROTOCOLS.SERIAL_RS485;
        }


        /// <summary>
        /// On a pending request it sets Idle, reports progress 0 with empty text, raises
        /// OnInterrupted and clears the flag; a true result tells the caller to abandon its work.
        /// </summary>
        private bool CheckInterrupt()
        {
            if (interrupt)
            {
                uploadPhase = UploadPhases.Idle;
                if (OnUploadProgress != null)
                    OnUploadProgress(0, "", uploadPhase);

                if (OnInterrupted != null)
                    OnInterrupted(uploadPhase);

                interrupt = false;
                return true;
            }
            return false;
        }


        #endregion
    }
}
