/*
 * Exposes the native fwulib.dll firmware-upload library to managed code as static methods that
 * each return a RAW_ERRORS value. Apart from Get_ServiceStatus and Connect_Device's early exit on
 * an empty port, every wrapper follows one pattern: call a private native import, translate its
 * ushort return code through mapRawErrors, then pass the result to Check, which asks the library
 * for its service status on RAW_ERROR. File names travel as unmanaged UTF-16 copies freed once the
 * call returns. Structured results come back in 500-byte buffers that RawDataToObject overlays
 * onto Pack=1 structs. The class keeps no fields of its own.
 */
using System;
using System.Runtime.InteropServices;


namespace FWULibWrapper
{
    /// <summary>
    /// Pack=1 lays the fields out with no padding, three uints then one byte, 13 bytes in all;
    /// RawDataToObject reads exactly that many bytes from the start of a 500-byte buffer, so
    /// reordering or retyping a field changes how every node buffer is decoded.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack=1)]
    public struct node_info
    {
        public uint 	lan_addr;
        public uint 	fw_version;
        public uint 	hw_type;
        public byte 	code_err;
    } 
    /// <summary>
    /// Callback signature handed to the native library through Set_NewDeviceFound; the node_info
    /// arrives by value.
    /// </summary>
    public delegate void new_device_callback(node_info info);

    /// <summary>
    /// Sequential Pack=1 layout of 4+4+12 bytes of integers followed by three 50-character inline
    /// strings; with the default ANSI character set for structs that is 170 bytes, well inside the
    /// 500-byte buffer Get_FW_info decodes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack=1)]
    public struct fw_info
    {
        public uint 	fw_version;    		    
        public uint 	nHwTypes;     
        /// <summary>
        /// Marshalled inline as exactly three uints, so after decoding the array always has length
        /// three, whatever nHwTypes holds.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst=3)]
        public uint []	hw_types;       
        /// <summary>
        /// Fixed 50-character field stored inside the struct rather than as a pointer; the same
        /// applies to the two description fields below.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=50)]
        public string description1;         
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=50)]
        public string description2;    
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=50)]
        public string description3;         
    }

    public class Wrapper
    {
        public const string DRIVERNAME = "fwulib.dll";

        #region Imports from the dLL

        /// <summary>
        /// Every import returns the library's raw ushort status, which the public wrappers convert
        /// with mapRawErrors before comparing or logging.
        /// </summary>
        [DllImport("fwulib.dll")]
		private static extern ushort Raw_Set_Communication_Protocol(ushort protID);
		
		[DllImport("fwulib.dll")]
		private static extern ushort Raw_Connect_Device(byte nPortNr, 
		                            ushort usBaudRate, byte nParity, byte nByteSize, byte nStopBits);
		
		[DllImport("fwulib.dll")]
		private static extern ushort Raw_Disconnect_Device();
		
		[DllImport("fwulib.dll")]
		private static extern ushort Raw_Set_FW_filename(IntPtr lpFileName);
		
		[DllImport("fwulib.dll")]
        private static extern ushort Raw_Get_FW_info(IntPtr lpFileName, [MarshalAs(UnmanagedType.LPArray, ArraySubType=UnmanagedType.I1,
		                            SizeConst=500)] byte [] raw_memory);
		
														
		[DllImport("fwulib.dll")]
		private static extern ushort Raw_Get_ServiceStatus(out ushort usResult, 
		                            out ushort usServiceID, out ushort usProgress);
		
	    [DllImport("fwulib.dll")]
		private static extern ushort Raw_Collect_Version(ushort usFirstNode, 
		                            [MarshalAs(UnmanagedType.U2)]out ushort usEndOfList, 
		                            [MarshalAs(UnmanagedType.LPArray, ArraySubType=UnmanagedType.I1, SizeConst=500)] byte [] raw_memory, 
		                            byte ucResetScan, out byte ucFirstScanCompleted);

		[DllImport("fwulib.dll")]
		private static extern ushort Raw_Get_ScanStatus(out ushort scan_node, 
		                           out ushort scan_cycle, out ushort first_scan_done);
		
		/// <summary>
		/// Public unlike the other imports; the delegate must stay referenced on the managed side
		/// for as long as the library may invoke it, because the marshalled function pointer is
		/// valid only while the delegate is alive.
		/// </summary>
		[DllImport("fwulib.dll")]
		public static extern ushort Raw_Set_DeviceFoundEvent(new_device_callback callback);
		
		[DllImport("fwulib.dll")]
		private static extern ushort Raw_Upload_FW(IntPtr lpFileName);
		
		[DllImport("fwulib.dll")]
		private static extern ushort Raw_Add_Device(int lan_addr);
		
		[DllImport("fwulib.dll")]
		private static extern ushort Raw_Force_Add_Device(int lan_addr);
		
		[DllImport("fwulib.dll")]
		private static extern ushort Raw_Remove_Device(int lan_addr);

        [DllImport("fwulib.dll")]
        private static extern ushort Raw_Get_Node_Info(int address, 
                [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.I1, SizeConst = 500)]byte[] raw_memory);

		[DllImport("fwulib.dll")]
		private static extern ushort Raw_Start_Scan();

		[DllImport("fwulib.dll")]
        private static extern ushort Raw_Get_Compatibility(ushort start_from_head, out ushort fw_version);

        #endregion

        // Class API -------------------------------------------------------
        public static RAW_ERRORS Set_Communication_Protocol(PROTOCOLS proto)
        {
            RAW_ERRORS retval = mapRawErrors(Raw_Set_Communication_Protocol((ushort)proto));
            Check("Set_Communication_Protocol", retval, proto.ToString());
            return retval;
        }

        public static RAW_ERRORS Connect_Device(string szPortName)
        {
            // Stripping the prefix turns "COM3" into "3" and then byte 3; "COM" alone leaves an
            // empty string and returns RAW_ERROR without calling the library, while text that is
            // not a number from 0 to 255 makes Convert.ToByte throw.
            szPortName = szPortName.Replace("COM", "");
            if (szPortName == "") return RAW_ERRORS.RAW_ERROR;
            byte port = Convert.ToByte(szPortName);

            // Fixed line settings per the parameter names: 19200 baud, parity 0, 8 data bits, 2
            // stop bits.
            RAW_ERRORS retval = mapRawErrors(Raw_Connect_Device(port, 19200, 0, 8, 2));
            Check("Connect_Device", retval, szPortName);
            return retval; 
        }

        public static RAW_ERRORS Disconnect_Device()
        {
            RAW_ERRORS retval = mapRawErrors(Raw_Disconnect_Device());
            Check("Disconnect_Device", retval);
            return retval;
        }

        public static RAW_ERRORS Set_FW_filename(string fileName)
        {
            // The unmanaged copy is released right after the native call, so it exists only for
            // that call's duration; Get_FW_info and Upload_FW use the same pattern.
            IntPtr ptr = Marshal.StringToHGlobalUni(fileName);
            ushort uRetVal = Raw_Set_FW_filename(ptr);
            Marshal.FreeHGlobal(ptr);
            RAW_ERRORS retval = mapRawErrors(uRetVal);
            Check("Set_FW_filename", retval, fileName);
            return retval;
        }

        public static RAW_ERRORS Get_FW_info(string fileName, ref fw_info info)
        {
            IntPtr ptr = Marshal.StringToHGlobalUni(fileName);
            byte[] arr = new byte[500];
            ushort uRetVal = Raw_Get_FW_info(ptr, arr);
            // The buffer is decoded whatever the return code, so after a failed call info holds
            // whatever the library left in the freshly zeroed array.
            info = (fw_info)RawDataToObject(ref arr, typeof(fw_info));
            Marshal.FreeHGlobal(ptr);
            RAW_ERRORS retval = mapRawErrors(uRetVal);
            Check("Get_FW_info", retval, fileName, info.fw_version.ToString());
            return retval;
        }

        public static RAW_ERRORS Collect_Version(ushort usFirstNode, out ushort usEndOfList, out node_info info,
                byte ucResetScan, out byte ucFirstScanCompleted)
        {
            Byte[] raw_memory = new Byte[500];
            ushort uRetVal = Raw_Collect_Version(usFirstNode, out usEndOfList, raw_memory, ucResetScan, out ucFirstScanCompleted);
            // Only the first 13 bytes are decoded, giving a single node_info per call;
            // usEndOfList, ucResetScan and ucFirstScanCompleted pass through as raw numbers.
            info = (node_info)RawDataToObject(ref raw_memory, typeof(node_info));
            RAW_ERRORS retval = mapRawErrors(uRetVal);
            Check("Collect_Version", retval, usFirstNode.ToString(), 
                usEndOfList.ToString(), info.lan_addr.ToString(), ucResetScan.ToString(), ucFirstScanCompleted.ToString());
            return retval;
        }

        /// <summary>
        /// Skips Check and translates the two status codes separately: for example raw result 34
        /// becomes SERIAL_PORT_NOT_AVAILABLE and raw service 11 becomes UPLOAD_FW, while unlisted
        /// values become RESULTS.UNKNOWN or SERVICE_UNKNOWN.
        /// </summary>
        public static RAW_ERRORS Get_ServiceStatus(out RESULTS result, out SERVICE_IDS serviceID, out ushort usProgress)
        {
            ushort raw_serviceID, raw_result;
            ushort uRetVal = Raw_Get_ServiceStatus(out raw_result, out raw_serviceID, out usProgress);
            serviceID = mapRawServiceID(raw_serviceID);
            result = mapRawResult(raw_result);
            return mapRawErrors(uRetVal);
        }

        public static RAW_ERRORS Get_ScanStatus(out ushort usScanNode, out ushort usScanCycle, out ushort usFirstScanDone)
        {
            RAW_ERRORS retval = mapRawErrors(Raw_Get_ScanStatus(out usScanNode, out usScanCycle, out usFirstScanDone));
            Check("Get_ScanStatus", retval, usScanNode.ToString(), usScanCycle.ToString(), usFirstScanDone.ToString());
            return retval;
        }

        public static RAW_ERRORS Upload_FW(string fileName)
        {
            IntPtr ptr = Marshal.StringToHGlobalUni(fileName);
            ushort uRetVal = Raw_Upload_FW(ptr);
            Marshal.FreeHGlobal(ptr);
            RAW_ERRORS retval = mapRawErrors(uRetVal);
            Check("Upload_FW", retval);
            return retval;
        }

        /// <summary>
        /// Add_Device, Force_Add_Device and Remove_Device pass the address to the library unchanged
        /// as an int and show it only in the Check parameters.
        /// </summary>
        public static RAW_ERRORS Add_Device(int lan_addr)
        {
            RAW_ERRORS retval = mapRawErrors(Raw_Add_Device(lan_addr));
            Check("Add_Device", retval, lan_addr.ToString());
            return retval;
        }
        public static RAW_ERRORS Force_Add_Device(int lan_addr)
        {
            RAW_ERRORS retval = mapRawErrors(Raw_Force_Add_Device(lan_addr));
            Check("Force_Add_Device", retval, lan_addr.ToString());
            return retval;
        }
        public static RAW_ERRORS Remove_Device(int lan_addr)
        {
            RAW_ERRORS retval = mapRawErrors(Raw_Remove_Device(lan_addr));
            Check("Remove_Device", retval, lan_addr.ToString());
            return retval;
        }

        public static RAW_ERRORS Set_NewDeviceFound(new_device_callback callback)
        {
            // Goes through Raw_Set_DeviceFoundEvent, so the same rule applies: keep the callback
            // referenced while the library can call it.
            RAW_ERRORS retval = mapRawErrors(Raw_Set_DeviceFoundEvent(callback));
            Check("Set_NewDeviceFound", retval);
            return retval;
        }

        public static RAW_ERRORS Get_Node_info(int address, out node_info info)
        {
            byte[] arr = new byte[500];
            ushort uRetVal = Raw_Get_Node_Info(address, arr);
            // Same decoding as Collect_Version: the first 13 bytes of the buffer become the
            // node_info, regardless of the return code.
            info = (node_info)RawDataToObject(ref arr, typeof(node_info));
            RAW_ERRORS retval = mapRawErrors(uRetVal);
            Check("Get_Node_info", retval, address.ToString());
            return retval;
        }

        public static RAW_ERRORS Start_Scan()
        {
            ushort uRetVal = Raw_Start_Scan();
            RAW_ERRORS retval = mapRawErrors(uRetVal);
            Check("Start_Scan", retval);
            return retval;
        }

        public static RAW_ERRORS GetCompatibility(bool startFromHead, out int fw)
        {
            // true is sent as 1 and false as 0; the ushort version is widened to int, so fw ranges
            // from 0 to 65535.
            ushort head = (startFromHead) ? (ushort)1 : (ushort)0;
            ushort fwVer;
            ushort uRetVal = Raw_Get_Compatibility(head, out fwVer);
            fw = fwVer;
            RAW_ERRORS retval = mapRawErrors(uRetVal);
            Check("GetCompatibility", retval);
            return retval;
        }

        #region Utility & Check methods
        /// <summary>
        /// Acts only when retval is RAW_ERROR; RAW_BUSY, RAW_UNDEFINED and every other value return
        /// at once with no extra native call.
        /// </summary>
        private static void Check(string funcName, RAW_ERRORS retval, params string[] pars)
        {
			if      (retval==RAW_ERRORS.RAW_ERROR) {
				ushort ids=0,results=0,progress=0;
				// Queries the library through the import rather than Get_ServiceStatus; a return
				// of 0, which is RAW_OK, selects the detailed text with result, service ID,
				// progress and the caller's parameters, and any other value selects the short
				// text.
				ushort r=Raw_Get_ServiceStatus(out results,out ids,out progress);
                if (r == 0) string.Format("DRIVER: {0} Return {1} (Result:{2} ID:{3} Progress{4} Pars:{5}", funcName, retval, results, ids, progress, string.Join(",", pars));
                else string.Format("DRIVER: {0} Return {1} (GetServiceStatus Fail)", funcName, retval);
			}
        }

        /// <summary>
        /// Codes 0 to 4 map in order onto the first five RAW_ERRORS members; anything else, such as
        /// 5 or 255, becomes RAW_UNDEFINED, so callers that compare with RAW_OK treat unknown codes
        /// as failure.
        /// </summary>
        private static RAW_ERRORS mapRawErrors(ushort usError)
        {
            switch (usError)
            {
                case 0: return RAW_ERRORS.RAW_OK;
                case 1: return RAW_ERRORS.RAW_STARTED;
                case 2: return RAW_ERRORS.RAW_ERROR;
                case 3: return RAW_ERRORS.RAW_BUSY;
                case 4: return RAW_ERRORS.RAW_END_OF_LIST;
                default: return RAW_ERRORS.RAW_UNDEFINED;
            }
        }

        /// <summary>
        /// Raw IDs 1 to 13 map onto SERVICE_IDS members with the same numeric values; 0 and
        /// anything above 13 give SERVICE_UNKNOWN.
        /// </summary>
        private static SERVICE_IDS mapRawServiceID(ushort usServiceID)
        {
            switch (usServiceID)
            {
                case 1: return SERVICE_IDS.CONNECT_DEVICE;
                case 2: return SERVICE_IDS.DISCONNECT_DEVICE;
                case 3: return SERVICE_IDS.GET_FW_INFO;
                case 4: return SERVICE_IDS.SET_FW_FILENAME;
                case 5: return SERVICE_IDS.SET_BASE_TIMEOUT;
                case 6: return SERVICE_IDS.SET_NUM_CYCLES;
                case 7: return SERVICE_IDS.GET_NODE_INFO;
                case 8: return SERVICE_IDS.COLLECT_VERSION;
                case 9: return SERVICE_IDS.ADD_DEVICE;
                case 10: return SERVICE_IDS.FORCE_ADD_DEVICE;
                case 11: return SERVICE_IDS.UPLOAD_FW;
                case 12: return SERVICE_IDS.GET_SERVICESTATUS;
                case 13: return SERVICE_IDS.GET_SCAN_STATUS;
                default: return SERVICE_IDS.SERVICE_UNKNOWN;	
            }
        }

        /// <summary>
        /// Success is 1 here, not 0 as in the return codes; the numbering has gaps, so values such
        /// as 13 or 45 fall through to UNKNOWN.
        /// </summary>
        private static RESULTS mapRawResult(ushort usResult)
        {
            switch(usResult)
            {
                case 1:    return RESULTS.RETVAL_OK;
                case 12:	return RESULTS.RETVAL_DLL_BUSY;
                case 16:	return RESULTS.FILE_READ_ERROR;
                case 18:	return RESULTS.NO_TYPE_CODES;
                case 31:	return RESULTS.DLL_NOT_INITIALIZED;
                case 32:	return RESULTS.PROTOCOL_NOT_CREATED;
                case 33:	return RESULTS.PROTOCOL_NOT_CONNECTED;
                case 34:	return RESULTS.SERIAL_PORT_NOT_AVAILABLE;
                case 35:	return RESULTS.PROTOCOL_NOT_STARTED;
                case 36:	return RESULTS.LIST_NOT_PRESENT;
                case 37:	return RESULTS.NODE_REJECTED;
                case 38:	return RESULTS.NOT_IN_LIST;
                case 39:	return RESULTS.SCAN_NOT_ENABLED;
                case 40:	return RESULTS.PROTOCOL_UNKNOWN;
                case 41:	return RESULTS.PROTOCOL_SYNC_FAILURE;
                case 42:	return RESULTS.PROTOCOL_THREAD_EXISTS;
                case 43:	return RESULTS.PROTOCOL_BUSY;
                case 44:	return RESULTS.PROTOCOL_NOT_DESTROYED;
                case 1066:	return RESULTS.BAD_FILE_FORMAT;
                default:	return RESULTS.UNKNOWN;
            }
        }

        /// <summary>
        /// Pins the array so the garbage collector cannot move it while PtrToStructure copies its
        /// leading bytes into a new instance of overlayType; the finally block releases the pin
        /// even if marshalling throws, and the boxed result must be cast by the caller.
        /// </summary>
        private static object RawDataToObject(ref byte[] rawData, Type overlayType)
        {
            object retobj = null;
            GCHandle pinnedPacket = GCHandle.Alloc(rawData, GCHandleType.Pinned);
            try
            {
                IntPtr rawPacketData = pinnedPacket.AddrOfPinnedObject();
                retobj = Marshal.PtrToStructure(rawPacketData, overlayType);
            }
            finally
            {
                pinnedPacket.Free();
            }
            return retobj;
        }  
        #endregion    
    }

    // Used in Set_Communication_Protocol()
    public enum PROTOCOLS
    {
        /// <summary>
        /// Values run 0 to 7 in declaration order and are sent to the library as ushort, so
        /// inserting or reordering members changes which protocol number the library receives.
        /// </summary>
        OFF_LINE = 0,
        SERIAL_RS485,
        SERIAL_TLAN,
        SERIAL_RS485_MPXPRO,
        SERIAL_TLAN_MPXPRO,
        SERIAL_IRDA,
        SERIAL_BLUETOOTH,
        E2PROM_KEY
    }

    // Used in all functions
    public enum RAW_ERRORS
    {
        /// <summary>
        /// The first five members share numeric values with library codes 0 to 4; RAW_UNDEFINED is
        /// produced by mapRawErrors for any code it does not list.
        /// </summary>
        RAW_OK = 0,
        RAW_STARTED,
        RAW_ERROR,
        RAW_BUSY,
        RAW_END_OF_LIST,
        RAW_UNDEFINED
    }

    // Used from Get_ServiceStatus() function
    public enum RESULTS
    {
        /// <summary>
        /// Sentinel returned by mapRawResult for any raw result code it does not list.
        /// </summary>
        UNKNOWN=-1,
        RETVAL_OK         =1,   // Function executed with success
        RETVAL_DLL_BUSY   =12,  // DLL Busy
        FILE_READ_ERROR   =16,  // Error Reading FW file
        NO_TYPE_CODES     =18,  // FW file read yes, but no type codes in the file
        DLL_NOT_INITIALIZED =31,// DLL NOT Initailized
        PROTOCOL_NOT_CREATED=32,// Protocol has not been created
        PROTOCOL_NOT_CONNECTED=33,// Protocol not connected
        SERIAL_PORT_NOT_AVAILABLE =34,// Serial port not available
        PROTOCOL_NOT_STARTED    =35,  // Protocol not started
        LIST_NOT_PRESENT        =36,  // List not present
        NODE_REJECTED           =37,  // Scanned node has no codes
        NOT_IN_LIST             =38,  // Selected node is not in list
        SCAN_NOT_ENABLED        =39,  // Scanning is not enabled
        PROTOCOL_UNKNOWN        =40,  // Protocol unknown
        PROTOCOL_SYNC_FAILURE   =41,  // Sync failure
        PROTOCOL_THREAD_EXISTS  =42,  // There already is a Task Thread running
        PROTOCOL_BUSY           =43,  // Dispatch queue busy
        PROTOCOL_NOT_DESTROYED  =44,  // Previous layer on top was not destroyed

        BAD_FILE_FORMAT         =1066,// This file is not in an appropriate Motorola HEX Format
    }	

    // This enumaretes the protocol IDs (used to monitor the current executed function in the protocol)
    // Can be retrieved using function Get_ServiceStatus()
    public enum SERVICE_IDS
    {
        /// <summary>
        /// Numbered so each member equals the raw ID mapRawServiceID accepts, CONNECT_DEVICE at 1
        /// through GET_SCAN_STATUS at 13.
        /// </summary>
        SERVICE_UNKNOWN = 0,
        CONNECT_DEVICE,
        DISCONNECT_DEVICE,
        GET_FW_INFO,
        SET_FW_FILENAME,
        SET_BASE_TIMEOUT,
        SET_NUM_CYCLES,
        GET_NODE_INFO,
        COLLECT_VERSION,
        ADD_DEVICE,
        FORCE_ADD_DEVICE,
        UPLOAD_FW,
        GET_SERVICESTATUS, 
        GET_SCAN_STATUS
    }
}
