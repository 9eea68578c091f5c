/*
 * Adapts a native commissioning library to the IDriver.IDriver interface by pairing P/Invoke
 * declarations with public wrapper methods. A working wrapper turns managed arguments into what
 * the native side expects (BSTR pointers, raw password bytes, truncated numbers), makes the Raw_
 * call, stores the code in the shared retval field and hands the parameters to Check for logging.
 * Native results that are numbers come back as decimal strings. Many interface members make no
 * native call and instead log at DEBUG and return code 3, or false for the availability queries.
 * Zero means success throughout, and callers get the native code back unchanged.
 */
using System;

namespace DriverPJEZ
{
    /// <summary>
    /// Every IDriver.IDriver member must be present here, which is why the class also carries
    /// methods that only report code 3 rather than leaving members out.
    /// </summary>
    public class Driver : IDriver.IDriver
    {
        /// <summary>
        /// Every DllImport below resolves against this file name, so changing it moves all entry
        /// points to a different native library at once.
        /// </summary>
        public const string DLLNAME = "Commissioning_PJEZ.dll";

        // LoopBack
        [System.Runtime.InteropServices.DllImport(DLLNAME)]
        public static extern System.UInt16 Raw_Loopback_Get(out System.UInt32 vvalue, out System.Byte vlength, out System.Byte vbitposition);

        /// <summary>
        /// The native export takes its arguments by value, so this call only writes to the device
        /// and returns a status code.
        /// </summary>
        [System.Runtime.InteropServices.DllImport(DLLNAME)]
        public static extern System.UInt16 Raw_Loopback_Set(System.UInt32 vvalue, System.Byte vlength, System.Byte vbitposition);

        /// <summary>
        /// Version numbers come back through a ref UInt16 slot, and the UInt16 result is the status
        /// code.
        /// </summary>
        [System.Runtime.InteropServices.DllImport(DLLNAME)]
        public static extern System.UInt16 Raw_Get_Driver_Version(ref System.UInt16 version);

        [System.Runtime.InteropServices.DllImport(DLLNAME)]
        public static extern System.UInt16 Raw_Get_Converter_Version(ref System.UInt16 version);

        /// <summary>
        /// Returns a native bool directly instead of a status code, so there is no error code to
        /// hand to Check.
        /// </summary>
        [System.Runtime.InteropServices.DllImport(DLLNAME)]
        public static extern System.Boolean Raw_Is_Service_Available(System.UInt16 serviceId, System.UInt16 protId);

        [System.Runtime.InteropServices.DllImport(DLLNAME)]
        public static extern System.Boolean Raw_Is_Communication_Protocol_Available(System.UInt16 protId);

        /// <summary>
        /// All three ref slots are filled by the native side, and Check also calls this to fetch
        /// diagnostic details after a code of 3.
        /// </summary>
        [System.Runtime.InteropServices.DllImport(DLLNAME)]
        public extern static System.UInt16 Raw_Get_ServiceStatus(ref System.UInt16 result_code, ref System.UInt16 serviceID,
         ref System.UInt16 progress);

        /// <summary>
        /// The protocol id is passed by value, and the wrapper records it only when this returns 0.
        /// </summary>
        [System.Runtime.InteropServices.DllImport(DLLNAME)]
        public static extern System.UInt16 Raw_Set_Communication_Protocol(System.UInt16 protId);

        /// <summary>
        /// comPort and password are raw pointers, so the wrapper must allocate native memory for
        /// them before calling; size tells the native side how many bytes the password block holds.
        /// </summary>
        [System.Runtime.InteropServices.DllImport(DLLNAME)]
        public static extern System.UInt16 Raw_Connect_Device(System.IntPtr comPort, System.IntPtr password,
                                                              System.UInt16 size, System.UInt16 count, System.UInt32 lanaddr, System.UInt32 iniBaud);

        /// <summary>
        /// force is marshalled with the default rules for System.Boolean.
        /// </summary>
        [System.Runtime.InteropServices.DllImport(DLLNAME)]
        public static extern System.UInt16 Raw_Disconnect_Device(System.UInt32 lanaddr, System.Boolean force);

        [System.Runtime.InteropServices.DllImport(DLLNAME)]
        public static extern System.UInt16 Raw_Select_Device(UInt32 lanaddr);

        /// <summary>
        /// EntryPoint binds this managed name to the native export Raw_Set_Msg_Callback, so the two
        /// names differ on purpose.
        /// </summary>
        [System.Runtime.InteropServices.DllImport(DLLNAME, EntryPoint = "Raw_Set_Msg_Callback")]
        public static extern void Raw_Msg_Callback(IDriver.param_delegateMethod param_method);

        /// <summary>
        /// The file name is passed as a char array with the default array marshalling, not as a
        /// string pointer.
        /// </summary>
        [System.Runtime.InteropServices.DllImport(DLLNAME)]
        public static extern void Raw_Set_LogFilename(char[] filename);

        [System.Runtime.InteropServices.DllImport(DLLNAME)]
        public static extern System.UInt16 Raw_Get_Firmware_Version(ref System.UInt16 version);

        [System.Runtime.InteropServices.DllImport(DLLNAME)]
        public static extern System.UInt16 Raw_Get_Firmware_Manifest(ref System.UInt16 manifest);

        [System.Runtime.InteropServices.DllImport(DLLNAME)]
        public static extern System.UInt16 Raw_Get_Hardware_Type(ref System.UInt16 type);

        [System.Runtime.InteropServices.DllImport(DLLNAME)]
        public static extern System.UInt16 Raw_Get_Database_Version(ref System.UInt16 version);

        /// <summary>
        /// Declared private with an explicit EntryPoint; only code inside this class could reach
        /// it.
        /// </summary>
        [System.Runtime.InteropServices.DllImport(DLLNAME, EntryPoint = "Raw_Stop_Application")]
        private static extern System.UInt16 Raw_Stop_Application();

        [System.Runtime.InteropServices.DllImport(DLLNAME, EntryPoint = "Raw_Step_Application")]
        private static extern System.UInt16 Raw_Step_Application();

        [System.Runtime.InteropServices.DllImport(DLLNAME, EntryPoint = "Raw_Restart_Application")]
        private static extern System.UInt16 Raw_Restart_Application();

        /// <summary>
        /// The address is signed 32-bit while the value comes back as an unsigned 32-bit out
        /// parameter, whatever the variable's declared length.
        /// </summary>
        [System.Runtime.InteropServices.DllImport(DLLNAME)]
        public static extern System.UInt16 Raw_Get_Variable(System.Int32 vaddr, System.Byte vlength, System.Byte vbitposition, out System.UInt32 vvalue);

        [System.Runtime.InteropServices.DllImport(DLLNAME)]
        public static extern System.UInt16 Raw_Set_Variable(System.Int32 vaddr, System.Byte vlength, System.Byte vbitposition, System.UInt32 vvalue);

        /// <summary>
        /// vDimension is passed straight after the bit position; Get_VariableEx relies on this
        /// exact argument order.
        /// </summary>
        [System.Runtime.InteropServices.DllImport(DLLNAME)]
        public static extern System.UInt16 Raw_Get_VariableEx(System.Int32 vaddr, System.Byte vlength, System.Byte vbitposition, System.Byte vDimension, out System.UInt32 vvalue);

        /// <summary>
        /// Writes take the value by value as UInt32, so narrower values must already be in the low
        /// bits, which Set_VariableEx arranges for signed 8- and 16-bit variables.
        /// </summary>
        [System.Runtime.InteropServices.DllImport(DLLNAME)]
        public static extern System.UInt16 Raw_Set_VariableEx(System.Int32 vaddr, System.Byte vlength, System.Byte vbitposition, System.Byte vDimension, System.UInt32 vvalue);

        [System.Runtime.InteropServices.DllImport(DLLNAME)]
        public static extern System.UInt16 Raw_Flush_Variables();

        [System.Runtime.InteropServices.DllImport(DLLNAME)]
        public static extern System.UInt16 Raw_Sampled_Variable_Control(System.Byte status);

        /// <summary>
        /// EntryPoint maps this managed name to the native Raw_Get_Sampled_Variable, whose spelling
        /// has an extra underscore.
        /// </summary>
        [System.Runtime.InteropServices.DllImport(DLLNAME, EntryPoint = "Raw_Get_Sampled_Variable")]
        public static extern System.UInt16 Raw_Get_SampledVariable(System.Int32 vaddr, System.Byte vlength, System.Byte vbitposition, out System.UInt32 vvalue);

        [System.Runtime.InteropServices.DllImport(DLLNAME)]
        public static extern System.UInt16 Raw_Get_Visibility(System.Int32 vaddr, System.Byte vlength, System.Byte vbitposition, out System.UInt16 vvisibility);

        [System.Runtime.InteropServices.DllImport(DLLNAME)]
        public static extern System.UInt16 Raw_Set_Visibility(System.Int32 vaddr, System.Byte vlength, System.Byte vbitposition, System.UInt16 vvisibility);

        /// <summary>
        /// Attributes travel as UInt16, unlike variable values which are UInt32.
        /// </summary>
        [System.Runtime.InteropServices.DllImport(DLLNAME)]
        public static extern System.UInt16 Raw_Get_Attribute(System.Int32 vaddr, System.Byte vlength, System.Byte vbitposition, out System.UInt16 vvalue);

        [System.Runtime.InteropServices.DllImport(DLLNAME)]
        public static extern System.UInt16 Raw_Set_Attribute(System.Int32 vaddr, System.Byte vlength, System.Byte vbitposition, System.UInt16 vuploadability);

        [System.Runtime.InteropServices.DllImport(DLLNAME)]
        public extern static void Raw_InitDLL();

        /// <summary>
        /// Describes where a parameter block and its checksum lie in device memory, by start
        /// address, length, checksum address and checksum byte length.
        /// </summary>
        [System.Runtime.InteropServices.DllImport(DLLNAME)]
        public static extern System.UInt16 Raw_Set_Checksum_Position(System.Int32 start_params_addr, System.Int32 params_length, System.Int32 checksum_addr, System.Byte checksum_length);

        [System.Runtime.InteropServices.DllImport(DLLNAME)]
        public static extern System.UInt16 Raw_Reset_Checksum_Position();

        [System.Runtime.InteropServices.DllImport(DLLNAME)]
        public static extern System.UInt16 Raw_ReadAndVerifyChecksum();

        /// <summary>
        /// The native side writes the count into maxNum as a single byte.
        /// </summary>
        [System.Runtime.InteropServices.DllImport(DLLNAME)]
        public static extern System.UInt16 Raw_Get_Num_ConfigSet(out System.Byte maxNum);

        [System.Runtime.InteropServices.DllImport(DLLNAME)]
        public static extern System.UInt16 Raw_Set_Current_ConfigSet(System.Byte index);

        /// <summary>
        /// Returns nothing, so its wrapper cannot learn whether the size was accepted.
        /// </summary>
        [System.Runtime.InteropServices.DllImport(DLLNAME)]
        public static extern void Raw_Set_ParametersSetSize(Int32 len);

        /// <summary>
        /// Takes the path as a raw pointer; SetFilename supplies a BSTR and frees it as soon as the
        /// call returns.
        /// </summary>
        [System.Runtime.InteropServices.DllImport(DLLNAME)]
        public static extern System.UInt16 Raw_Set_FileName(System.IntPtr filePath);

        [System.Runtime.InteropServices.DllImport(DLLNAME)]
        public static extern System.UInt16 Raw_OpenFile(System.IntPtr filePath);

        [System.Runtime.InteropServices.DllImport(DLLNAME)]
        public static extern System.UInt16 Raw_SaveFile(System.IntPtr filePath);

        [System.Runtime.InteropServices.DllImport(DLLNAME)]
        public static extern System.UInt16 Raw_SetSourceType(System.UInt16 source_type);

        /// <summary>
        /// The StringBuilder is passed as a buffer the native side can write into, and the struct
        /// is filled as an out parameter.
        /// </summary>
        [System.Runtime.InteropServices.DllImport(DLLNAME)]
        public static extern System.UInt16 Raw_Get_FW_info(System.Text.StringBuilder fileName, out IDriver.Fw_info_struct fwInfo);

        [System.Runtime.InteropServices.DllImport(DLLNAME)]
        public static extern System.UInt16 Raw_Set_base_timeout(System.UInt32 timeout);

        [System.Runtime.InteropServices.DllImport(DLLNAME)]
        public static extern System.UInt16 Raw_Set_num_cycles(System.UInt16 num);

        /// <summary>
        /// Walks a list one entry per call: firstFile selects where to start, endOfList reports the
        /// end, and reset is forwarded as a byte flag.
        /// </summary>
        [System.Runtime.InteropServices.DllImport(DLLNAME)]
        public static extern System.UInt16 Raw_Collect_Version(System.UInt16 firstFile, out System.UInt16 endOfList, out IDriver.target_info_struct targetInfo, System.Byte reset);

        /// <summary>
        /// The managed string is marshalled automatically with the default string rules, unlike the
        /// IntPtr-based file calls above.
        /// </summary>
        [System.Runtime.InteropServices.DllImport(DLLNAME)]
        public static extern System.UInt16 Raw_Set_FW_filename(String filePath);

        [System.Runtime.InteropServices.DllImport(DLLNAME)]
        public static extern System.UInt16 Raw_Get_paramerror(System.UInt32 lanaddr, out System.Byte code_err_param);

        [System.Runtime.InteropServices.DllImport(DLLNAME)]
        public static extern System.UInt16 Raw_Add_Device(System.UInt32 lanaddr);

        [System.Runtime.InteropServices.DllImport(DLLNAME)]
        public static extern System.UInt16 Raw_Upload_FW(String filePath);

		/// <summary>
		/// Takes a watchdog position as its only argument.
		/// </summary>
		[System.Runtime.InteropServices.DllImport(DLLNAME)]  
		public static extern System.UInt16 Raw_Set_OperationMode(System.UInt16 watchdog_position);
		
		/// <summary>
		/// Reads one table entry into easy_index, selected by start.
		/// </summary>
		[System.Runtime.InteropServices.DllImport(DLLNAME)]   
		public static extern System.UInt16 Raw_Get_EasyIndex(System.UInt16 start, out System.UInt16 easy_index);
		
		[System.Runtime.InteropServices.DllImport(DLLNAME)]   
		public static extern System.UInt16 Raw_Set_EasyIndex(System.UInt16 start, System.UInt16 easy_index);
		
		[System.Runtime.InteropServices.DllImport(DLLNAME)]   
		public static extern System.UInt16  Raw_Erase_EasyIndexTable();
		
		/// <summary>
		/// Returns nothing, so Set_EasyParamsSetSize always reports a code of 0 to Check.
		/// </summary>
		[System.Runtime.InteropServices.DllImport(DLLNAME)]   
		public static extern void  Raw_Set_EasyParamsSetSize(Int32 nrBytes);
		private System.Collections.Hashtable htable = new System.Collections.Hashtable();
		/// <summary>
		/// Holds the code from the most recent wrapped native call; every working wrapper
		/// overwrites it before returning it.
		/// </summary>
		private System.UInt16 retval;
		/// <summary>
		/// Updated only by Set_Communication_Protocol, and only after the native call returns 0, so
		/// a failed change leaves the old id in place.
		/// </summary>
		private System.UInt16 protocolID;

        // Offline Callback
        [System.Runtime.InteropServices.DllImport(DLLNAME)]
        private extern static void Raw_Offline_Callback(IDriver.offline_delegateMethod method);

        // LoopBack
        public System.UInt16 Loopback_Get(out System.UInt32 vvalue, out System.Byte vlength, out System.Byte vbitposition)
        {
            // Does not reach the native loopback export; it only logs and then zeroes all three
            // out parameters, because C# requires each out parameter to be set before returning.
            CommissioningCommon.Util.LogIt (CommissioningCommon.Util.LogLevel.DEBUG, "DriverPJEZ.Loopback_Get - Not Implemented");
			vvalue = 0; vlength = 0; vbitposition = 0;
			// Code 3 is the not-implemented value used by every stub in this class; stubs return
			// it without going through Check, so no service-status lookup is made for them.
			return 0x03/*DRIVER_NOT_IMPLEMENTED*/;
        }

        /// <summary>
        /// Does not call the native loopback setter; the arguments are ignored and only the debug
        /// line is written.
        /// </summary>
        public System.UInt16 Loopback_Set(System.UInt32 vvalue, System.Byte vlength, System.Byte vbitposition)
        {
            CommissioningCommon.Util.LogIt (CommissioningCommon.Util.LogLevel.DEBUG, "DriverPJEZ.Loopback_Set - Not Implemented");
			return 0x03/*DRIVER_NOT_IMPLEMENTED*/;
        }

        /// <summary>
        /// The ref string is left exactly as the caller passed it, since nothing is assigned on
        /// this path.
        /// </summary>
        public System.UInt16 Get_Driver_Version(ref System.String version)
        { 
            CommissioningCommon.Util.LogIt (CommissioningCommon.Util.LogLevel.DEBUG, "DriverPJEZ.Get_Driver_Version - Not Implemented");
			return 0x03/*DRIVER_NOT_IMPLEMENTED*/; 
        }

        public System.UInt16 Get_Converter_Version(ref System.String version)
        { 
            CommissioningCommon.Util.LogIt (CommissioningCommon.Util.LogLevel.DEBUG, "DriverPJEZ.Get_Converter_Version - Not Implemented");
			return 0x03/*DRIVER_NOT_IMPLEMENTED*/; 
        }

        /// <summary>
        /// Answers false for any service and protocol pair, so callers that gate on this call see
        /// every service as unavailable.
        /// </summary>
        public System.Boolean Is_Service_Available(System.UInt16 serviceId, System.UInt16 protId) 
        { 
            CommissioningCommon.Util.LogIt (CommissioningCommon.Util.LogLevel.DEBUG, "DriverPJEZ.Is_Service_Available - Not Implemented");
			return false; 
        }

        public System.Boolean Is_Function_Available(System.UInt16 serviceId, System.UInt16 protId)
        {
            CommissioningCommon.Util.LogIt (CommissioningCommon.Util.LogLevel.DEBUG, "DriverPJEZ.Is_Function_Available - Not Implemented");
			return false; 
        }

        /// <summary>
        /// Returns false for every protocol id, whatever the native side supports.
        /// </summary>
        public System.Boolean Is_Communication_Protocol_Available(System.UInt16 protId) 
        { 
            CommissioningCommon.Util.LogIt (CommissioningCommon.Util.LogLevel.DEBUG, "DriverPJEZ.Is_Communication_Protocol_Available - Not Implemented");
			return false; 
        }

        /// <summary>
        /// Unlike the other wrappers this does not use Check; it writes its own TRACE line on
        /// success and a DEBUG line on failure.
        /// </summary>
        public System.UInt16 Get_ServiceStatus(ref System.UInt16 result_code, ref System.UInt16 serviceID, ref System.UInt16 progress)
        {
            CommissioningCommon.Util.LogIt (CommissioningCommon.Util.LogLevel.TRACE, "DriverPJEZ.Get_ServiceStatus");
            // The ref arguments go straight to native code, so on success they carry the device's
            // result code, service id and progress back to the caller.
            retval = Raw_Get_ServiceStatus(ref result_code, ref serviceID, ref progress);
            if (retval == 0)
            {
                // Values are logged only when the query succeeded, because after a failure the ref
                // slots may still hold the caller's input values.
                CommissioningCommon.Util.LogIt (CommissioningCommon.Util.LogLevel.TRACE, "DriverPJEZ.Get_ServiceStatus Result_code:{0} ServiceID:{1} Progress:{2}", result_code.ToString(), serviceID.ToString(), progress.ToString());
            }
            else
            {
                CommissioningCommon.Util.LogIt(CommissioningCommon.Util.LogLevel.DEBUG, "DriverPJEZ.Get_ServiceStatus - Fail Ret:{0}", retval.ToString());
            }
            return retval;
        }

        // Set_Communication_Protocol
        public System.UInt16 Set_Communication_Protocol(System.UInt16 protId)
        {
            // The protocol is switched on the native side first; the local record follows only on
            // success.
            retval = Raw_Set_Communication_Protocol(protId);
            if (retval == 0)
            {
                protocolID = protId;
            }
            // Check receives the requested id even when the call failed, so the log shows what was
            // attempted.
            this.Check("Raw_Set_Communication_Protocol", retval, protId.ToString());
            return retval;
        }

        /// <summary>
        /// Turns the managed port name and password into native memory, then connects with the bus
        /// address lanaddr and initial baud rate iniBaud; longSpace is accepted for the interface
        /// but is not passed on.
        /// </summary>
        public System.UInt16 Connect_Device(System.String comPort, System.String password, System.UInt16 size, System.UInt16 count, UInt32 lanaddr, UInt32 iniBaud, byte longSpace)
        {
            // StringToBSTR copies the port name into a length-prefixed UTF-16 block, and pcom
            // points at its first character.
            IntPtr pcom = System.Runtime.InteropServices.Marshal.StringToBSTR(comPort); //Converte la stringa COM in IntPtr
            // The password block is exactly size bytes long, so size must be at least 2 for the
            // 16-bit write below to stay within it.
            IntPtr ppasw = System.Runtime.InteropServices.Marshal.AllocHGlobal(size);
            // Only a two-byte password is written into the block; for any other size nothing is
            // copied in before the native call.
            if (size == 2)
            {
                // Convert.ToInt16 parses the password as a decimal number; for example "1234" is
                // stored as the 16-bit value 1234, while text that is not a number, or a number
                // outside -32768..32767 such as "40000", throws before the device is contacted.
                System.Runtime.InteropServices.Marshal.WriteInt16(ppasw, System.Convert.ToInt16(password));
            }
            retval = Raw_Connect_Device(pcom, ppasw, size, count, lanaddr, iniBaud);
            // The password text is passed to Check and therefore appears in the TRACE log line.
            this.Check("Raw_Connect_Device", retval, comPort, password, size.ToString(), count.ToString(), lanaddr.ToString(), iniBaud.ToString());
            return retval;
        }

        public System.UInt16 Disconnect_Device(UInt32 lanaddr, Boolean force)
        {
            // force is passed through unchanged; Check logs it as True or False.
            retval = Raw_Disconnect_Device(lanaddr, force);
            this.Check("Raw_Disconnect_Device", retval, lanaddr.ToString(), force.ToString());
            return retval;
        }

        /// <summary>
        /// Returns 3 without selecting anything, so code that needs to switch between several
        /// devices cannot rely on this driver to do it.
        /// </summary>
        public System.UInt16 Select_Device(UInt32 lanaddr)
        {
            CommissioningCommon.Util.LogIt (CommissioningCommon.Util.LogLevel.DEBUG, "DriverPJEZ.Select_Device - Not Implemented");
			return 0x03/*DRIVER_NOT_IMPLEMENTED*/;	
        }

        /// <summary>
        /// The delegate is neither stored nor passed to native code, so it is never called back
        /// from this class.
        /// </summary>
        public void Msg_Callback(IDriver.param_delegateMethod param_method)
        {
            CommissioningCommon.Util.LogIt (CommissioningCommon.Util.LogLevel.DEBUG, "DriverPJEZ.Msg_Callback - Not Implemented");
		}

        /// <summary>
        /// The path is ignored; the native log file name is not changed.
        /// </summary>
        public void Set_LogFileName(System.String path)
        {
            CommissioningCommon.Util.LogIt (CommissioningCommon.Util.LogLevel.DEBUG, "DriverPJEZ.Set_LogFileName - Not Implemented");
		}

        /// <summary>
        /// The firmware version is taken from the database-version call, so both methods return the
        /// same number and the log shows Raw_Get_Database_Version for either.
        /// </summary>
        public System.UInt16 Get_Firmware_Version(ref System.String version)
        {
            return this.Get_Database_Version(ref version);
        }

        public System.UInt16 Get_Database_Version(ref System.String version)
        {
            // Starts at 0 so the ref slot has a defined value before the native call fills it.
            System.UInt16 vs = 0;
            retval = Raw_Get_Database_Version(ref vs);
            if (retval == 0)
            {
                // Converted only on success; for example a native value of 12 becomes "12". On
                // failure the caller's string stays as it was.
                version = System.Convert.ToString(vs);
            }
            // On failure Check logs the caller's unchanged string, not a value read from the
            // device.
            this.Check("Raw_Get_Database_Version", retval, version);
            return retval;
        }

        /// <summary>
        /// The manifest string is left untouched; only the code 3 comes back.
        /// </summary>
        public System.UInt16 Get_Firmware_Manifest(ref System.String manifest)
        {
            CommissioningCommon.Util.LogIt (CommissioningCommon.Util.LogLevel.DEBUG, "DriverPJEZ.Get_Firmware_Manifest - Not Implemented");
			return 0x03/*DRIVER_NOT_IMPLEMENTED*/; 
		}

        public System.UInt16 Get_Hardware_Type(ref System.String type)
        {
            // Same pattern as Get_Database_Version: the numeric type is read into a local and
            // turned into a decimal string only on success.
            System.UInt16 vs = 0;
            retval = Raw_Get_Hardware_Type(ref vs);
            if (retval == 0)
            {
                type = System.Convert.ToString(vs);
            }
            // type is the converted value on success, or the caller's original string on failure.
            this.Check("Raw_Get_Hardware_Type", retval, type);
            return retval;
        }

        /// <summary>
        /// None of the three application-control methods calls its private native counterpart; each
        /// just logs and returns 3.
        /// </summary>
        public System.UInt16 Stop_Application()
        {
            CommissioningCommon.Util.LogIt (CommissioningCommon.Util.LogLevel.DEBUG, "DriverPJEZ.Stop_Application - Not Implemented");
			return 0x03/*DRIVER_NOT_IMPLEMENTED*/; 
		}

        public System.UInt16 Step_Application()
        { 
            CommissioningCommon.Util.LogIt (CommissioningCommon.Util.LogLevel.DEBUG, "DriverPJEZ.Step_Application - Not Implemented");
			return 0x03/*DRIVER_NOT_IMPLEMENTED*/; 
		}

        public System.UInt16 Restart_Application()
        {
            CommissioningCommon.Util.LogIt (CommissioningCommon.Util.LogLevel.DEBUG, "DriverPJEZ.Restart_Application - Not Implemented");
			return 0x03/*DRIVER_NOT_IMPLEMENTED*/; 
		}

        /// <summary>
        /// The plain read does not reach the device; Get_VariableEx is the working read path, so
        /// callers must use it for real values.
        /// </summary>
        public System.UInt16 Get_Variable(System.Int32 vaddr, System.Byte vlength, System.Byte vbitposition, Boolean signed, out System.UInt32 vvalue)
        { 
            CommissioningCommon.Util.LogIt (CommissioningCommon.Util.LogLevel.DEBUG, "DriverPJEZ.Get_Variable - Not Implemented");
			// The out value is forced to 0, so a caller that ignores the return code would read
			// zero.
			vvalue = 0;
			retval = 0x03/*DRIVER_NOT_IMPLEMENTED*/;
			return retval;
		}

        /// <summary>
        /// Reads a variable through the extended native call, which also takes vdimension; signed
        /// is only logged and does not change the value returned.
        /// </summary>
        public System.UInt16 Get_VariableEx(System.Int32 vaddr, System.Byte vlength, System.Byte vbitposition, System.Byte vdimension, Boolean signed, out System.UInt32 vvalue)
        {
            System.UInt32 vs;
			// A local receives the native value first so it can be both logged and copied to the
			// caller.
			retval = Raw_Get_VariableEx(vaddr, vlength, vbitposition, vdimension, out vs);
			// Check runs before vvalue is assigned, so the value in the log is exactly what native
			// code produced, even on failure.
			this.Check("Raw_Get_VariableEx", retval, vaddr.ToString(), vlength.ToString(), vbitposition.ToString(), vdimension.ToString(), signed.ToString(), vs.ToString());
			vvalue = vs;
            return retval;
        }

        /// <summary>
        /// The plain write discards the value and reports 3; only Set_VariableEx writes to the
        /// device.
        /// </summary>
        public System.UInt16 Set_Variable(System.Int32 vaddr, System.Byte vlength, System.Byte vbitposition, Boolean signed, System.UInt32 vvalue)
        { 
            CommissioningCommon.Util.LogIt (CommissioningCommon.Util.LogLevel.DEBUG, "DriverPJEZ.Set_Variable - Not Implemented");
			retval = 0x03/*DRIVER_NOT_IMPLEMENTED*/;
			return retval;
		}

        /// <summary>
        /// Prepares the value so that a signed 8- or 16-bit variable sends only its low bits, then
        /// writes through the extended native call.
        /// </summary>
        public System.UInt16 Set_VariableEx(System.Int32 vaddr, System.Byte vlength, System.Byte vbitposition, System.Byte vdimension, Boolean signed, System.UInt32 vvalue)
        {
            System.UInt32 v = 0;
            // Unsigned values, and signed values of any other length, are passed through
            // unchanged.
            if (signed)
            {
                switch (vlength)
                {
                    // Keeps the low byte only; for example -123 given as 0xFFFFFF85 becomes 0x85
                    // (133) before it is sent.
                    case 8:
                        v = (System.Byte)vvalue;
                    break;

                    // Keeps the low 16 bits; for example -32768 given as 0xFFFF8000 becomes 0x8000
                    // (32768).
                    case 16:
                        v = (System.UInt16)vvalue;
                    break;
                    
                    // Any other length, such as 32, sends the full 32-bit pattern as received.
                    default:
                        v = vvalue;
                    break;
                }
            }
            else
            {
                v = vvalue;
            }
			retval = Raw_Set_VariableEx(vaddr, vlength, vbitposition, vdimension, v);
			// The log records the caller's original vvalue, not the truncated v that was actually
			// sent.
			this.Check("Raw_Set_VariableEx", retval, vaddr.ToString(), vlength.ToString(), vbitposition.ToString(), vdimension.ToString(), signed.ToString(), vvalue.ToString());
            return retval;
        }

        public System.UInt16 Flush_Variables()
        {
            // Takes no arguments, so Check receives an empty parameter list and logs an empty Pars
            // field.
            retval = Raw_Flush_Variables();
			this.Check("Raw_Flush_Variables", retval);
            return retval;
        }

        /// <summary>
        /// The sampling methods below are stubs that return 3, so sampled reads through this driver
        /// always fail.
        /// </summary>
        public System.UInt16 Set_SampleTime(System.Int32 sampleTime)
        {
            CommissioningCommon.Util.LogIt (CommissioningCommon.Util.LogLevel.DEBUG, "DriverPJEZ.Set_SampleTime - Not Implemented");
			return 0x03/*DRIVER_NOT_IMPLEMENTED*/;
        }

        public System.UInt16 Set_Sampled_Variable(System.Int32 vaddr, System.Byte vlength, System.Byte vbitposition, Boolean enable)
        {
            CommissioningCommon.Util.LogIt (CommissioningCommon.Util.LogLevel.DEBUG, "DriverPJEZ.Set_Sampled_Variable - Not Implemented");
			return 0x03/*DRIVER_NOT_IMPLEMENTED*/;
		}

        /// <summary>
        /// The sample callback delegate is dropped without being stored, so no sample events are
        /// delivered.
        /// </summary>
        public void Sampled_Variable_Callback(IDriver.delegateMethod method)
        {
            CommissioningCommon.Util.LogIt (CommissioningCommon.Util.LogLevel.DEBUG, "DriverPJEZ.Sampled_Variable_Callback - Not Implemented");
		}

        public System.UInt16 Sampled_Variable_Control(System.Byte status)
        { 
            CommissioningCommon.Util.LogIt (CommissioningCommon.Util.LogLevel.DEBUG, "DriverPJEZ.Sampled_Variable_Control - Not Implemented");
			return 0x03/*DRIVER_NOT_IMPLEMENTED*/;
		}

        /// <summary>
        /// vvalue is set to 0 before returning 3, so the out contract is met without any device
        /// read.
        /// </summary>
        public System.UInt16 Get_Sampled_Variable(System.Int32 vaddr, System.Byte vlength, System.Byte vbitposition, out System.UInt32 vvalue)
        {
            CommissioningCommon.Util.LogIt (CommissioningCommon.Util.LogLevel.DEBUG, "DriverPJEZ.Get_Sampled_Variable - Not Implemented");
			vvalue = 0;
			return 0x03/*DRIVER_NOT_IMPLEMENTED*/;
        }

        public System.UInt16 Get_Sampled_VariableEx(System.Int32 vaddr, System.Byte vlength, System.Byte vbitposition, System.Byte vdimension, Boolean signed, out System.UInt32 vvalue)
        {
            CommissioningCommon.Util.LogIt (CommissioningCommon.Util.LogLevel.DEBUG, "DriverPJEZ.Get_Sampled_VariableEx - Not Implemented");
			vvalue = 0;
			return 0x03/*DRIVER_NOT_IMPLEMENTED*/;
        }

        /// <summary>
        /// Visibility is reported as 0 together with code 3; the native visibility calls are not
        /// reached.
        /// </summary>
        public System.UInt16 Get_Visibility(System.Int32 vaddr, System.Byte vlength, System.Byte vbitposition, out System.UInt16 vvisibility)
        { 
            CommissioningCommon.Util.LogIt (CommissioningCommon.Util.LogLevel.DEBUG, "DriverPJEZ.Get_Visibility - Not Implemented");
			vvisibility = 0;
			return 0x03/*DRIVER_NOT_IMPLEMENTED*/;
		}

        public System.UInt16 Set_Visibility(System.Int32 vaddr, System.Byte vlength, System.Byte vbitposition, System.UInt16 vvisibility)
        {
            CommissioningCommon.Util.LogIt (CommissioningCommon.Util.LogLevel.DEBUG, "DriverPJEZ.Set_Visibility - Not Implemented");
			return 0x03/*DRIVER_NOT_IMPLEMENTED*/;
        }

        /// <summary>
        /// The native side fills vattribute directly; if it fails, the logged and returned
        /// attribute is whatever the marshaller left in the out slot.
        /// </summary>
        public System.UInt16 Get_Attribute(System.Int32 vaddr, System.Byte vlength, System.Byte vbitposition, out System.UInt16 vattribute)
        {
            retval = Raw_Get_Attribute(vaddr, vlength, vbitposition, out vattribute);
            this.Check("Raw_Get_Attribute", retval, vaddr.ToString(), vlength.ToString(), vbitposition.ToString(), vattribute.ToString());
            return retval;
        }

        /// <summary>
        /// The attribute value is written as given, with no truncation by length unlike
        /// Set_VariableEx.
        /// </summary>
        public System.UInt16 Set_Attribute(System.Int32 vaddr, System.Byte vlength, System.Byte vbitposition, System.UInt16 vattribute)
        {
            retval = Raw_Set_Attribute(vaddr, vlength, vbitposition, vattribute);
            this.Check("Raw_Set_Attribute", retval, vaddr.ToString(), vlength.ToString(), vbitposition.ToString(), vattribute.ToString());
            return retval;
        }

        /// <summary>
        /// Uploadability is read as 0 along with code 3; no native call is made.
        /// </summary>
        public System.UInt16 Get_Uploadability(System.Int32 vaddr, System.Byte vlength, System.Byte vbitposition, out System.UInt16 vuploadability)
        {
            CommissioningCommon.Util.LogIt (CommissioningCommon.Util.LogLevel.DEBUG, "DriverPJEZ.Get_Uploadability - Not Implemented");
			vuploadability = 0;
			return 0x03/*DRIVER_NOT_IMPLEMENTED*/;
        }

        public System.UInt16 Set_Uploadability(System.Int32 vaddr, System.Byte vlength, System.Byte vbitposition, System.UInt16 vuploadability)
        { 
            CommissioningCommon.Util.LogIt (CommissioningCommon.Util.LogLevel.DEBUG, "DriverPJEZ.Set_Uploadability - Not Implemented");
			return 0x03/*DRIVER_NOT_IMPLEMENTED*/;
		}

        /// <summary>
        /// Only logs; native initialisation is not triggered from here.
        /// </summary>
        public void InitDLL()
        { 
            CommissioningCommon.Util.LogIt (CommissioningCommon.Util.LogLevel.DEBUG, "DriverPJEZ.InitDLL - Not Implemented");
		}

        /// <summary>
        /// Passes the checksum layout to native code; the four values are logged in the same order
        /// they are passed.
        /// </summary>
        public System.UInt16 Set_Checksum_Position(Int32 start_params_addr, Int32 params_length, Int32 checksum_addr, Byte checksum_length)
        {
            retval = Raw_Set_Checksum_Position(start_params_addr, params_length, checksum_addr, checksum_length);
            this.Check("Raw_Set_Checksum_Position", retval, start_params_addr.ToString(), params_length.ToString(), checksum_addr.ToString(), checksum_length.ToString());
            return retval;
        }

        /// <summary>
        /// Takes no arguments and only reports the native result through Check.
        /// </summary>
        public System.UInt16 Reset_Checksum_Position()
        {
            retval = Raw_Reset_Checksum_Position();
            this.Check("Raw_Reset_Checksum_Position", retval);
            return retval;
        }

        /// <summary>
        /// The pass or fail of the checksum check is carried only in the return code; no other
        /// output is produced.
        /// </summary>
        public System.UInt16 ReadAndVerifyChecksum()
        {
            retval = Raw_ReadAndVerifyChecksum();
            this.Check("Raw_ReadAndVerifyChecksum", retval);
            return retval;
        }

        public System.UInt16 Set_FunctionType(System.Int32 vaddr, System.Byte vlength, System.Byte vbitposition, System.Byte accessLevel)
        {
            CommissioningCommon.Util.LogIt (CommissioningCommon.Util.LogLevel.DEBUG, "DriverPJEZ.Set_FunctionType - Not Implemented");
			return 0x03/*DRIVER_NOT_IMPLEMENTED*/;
        }

        /// <summary>
        /// maxNum comes from native code, and Check logs it even when the call failed.
        /// </summary>
        public System.UInt16 Get_Num_ConfigSet(out Byte maxNum)
        {
            retval = Raw_Get_Num_ConfigSet(out maxNum);
            this.Check("Raw_Get_Num_ConfigSet", retval, maxNum.ToString());
            return retval;
        }

        /// <summary>
        /// The index is passed as given with no range check against the count from
        /// Get_Num_ConfigSet.
        /// </summary>
        public System.UInt16 Set_Current_ConfigSet(System.Byte index)
        {
            retval = Raw_Set_Current_ConfigSet(index);
            this.Check("Raw_Set_Current_ConfigSet", retval, index.ToString());
            return retval;
        }

        /// <summary>
        /// The native setter returns nothing, so 0 is handed to Check, which then writes only its
        /// TRACE line.
        /// </summary>
        public void Set_ParametersSetSize(Int32 len)
        {
            Raw_Set_ParametersSetSize(len);
            this.Check("Set_ParametersSetSize", 0, len.ToString());
        }

        public System.UInt16 SetFilename(System.String filePath)
        {
            // The BSTR must be released, so the pointer is held in a local until after the call.
            IntPtr ip = System.Runtime.InteropServices.Marshal.StringToBSTR(filePath);
            retval = Raw_Set_FileName(ip);
            // Freed immediately after the native call returns, so the pointer is valid only for
            // the duration of Raw_Set_FileName.
            System.Runtime.InteropServices.Marshal.FreeBSTR(ip);
            this.Check("Raw_Set_FileName", retval, filePath);
            return retval;
        }

        /// <summary>
        /// File open and save return 3 and do not touch the file.
        /// </summary>
        public System.UInt16 OpenFile(System.String filePath)
        { 
            CommissioningCommon.Util.LogIt (CommissioningCommon.Util.LogLevel.DEBUG, "DriverPJEZ.OpenFile - Not Implemented");
			return 0x03/*DRIVER_NOT_IMPLEMENTED*/;	
		}

        public System.UInt16 SaveFile(String filePath)
        {
            CommissioningCommon.Util.LogIt (CommissioningCommon.Util.LogLevel.DEBUG, "DriverPJEZ.SaveFile - Not Implemented");
			return 0x03/*DRIVER_NOT_IMPLEMENTED*/;	
		}


        public System.UInt16 SetSourceType(System.UInt16 source_type)
        { 
            CommissioningCommon.Util.LogIt (CommissioningCommon.Util.LogLevel.DEBUG, "DriverPJEZ.SetSourceType - Not Implemented");
			return 0x03/*DRIVER_NOT_IMPLEMENTED*/;
        }

        /// <summary>
        /// Configuration set names are neither stored nor read; both name methods return 3 and
        /// leave configSetName as passed.
        /// </summary>
        public System.UInt16 Set_ConfigSet_Name(Byte index, String configSetName)
        {
            CommissioningCommon.Util.LogIt (CommissioningCommon.Util.LogLevel.DEBUG, "DriverPJEZ.Set_ConfigSet_Name - Not Implemented");
			return 0x03/*DRIVER_NOT_IMPLEMENTED*/;
        }

        public System.UInt16 Get_ConfigSet_Name(Byte index, ref System.String configSetName)
        {
            CommissioningCommon.Util.LogIt (CommissioningCommon.Util.LogLevel.DEBUG, "DriverPJEZ.Get_ConfigSet_Name - Not Implemented");
			return 0x03/*DRIVER_NOT_IMPLEMENTED*/;
        }

        /// <summary>
        /// Returns 3 without calling Raw_Set_OperationMode.
        /// </summary>
        public UInt16 Set_OperationMode(UInt16 watchdog_position)
        { 
            CommissioningCommon.Util.LogIt (CommissioningCommon.Util.LogLevel.DEBUG, "DriverPJEZ.Set_OperationMode - Not Implemented");
			return 0x03/*DRIVER_NOT_IMPLEMENTED*/;
		}

        public UInt16 Add_DeviceInfo(ushort info_type, uint value)
        {
            CommissioningCommon.Util.LogIt (CommissioningCommon.Util.LogLevel.DEBUG, "DriverPJEZ.Add_DeviceInfo - Not Implemented");
			return 0x03/*DRIVER_NOT_IMPLEMENTED*/;
		}

        /// <summary>
        /// This group of pass-through methods returns the native code directly without Check, so
        /// their failures leave no log line and do not update retval.
        /// </summary>
        public System.UInt16 Get_FW_info(System.Text.StringBuilder fileName, out IDriver.Fw_info_struct fwInfo)
        {
            // fileName is filled by the native side, so its capacity must be large enough before
            // the call.
            return Driver.Raw_Get_FW_info(fileName, out fwInfo);
        }

        public System.UInt16 Set_base_timeout(System.UInt32 timeout)
        {
            return Driver.Raw_Set_base_timeout(timeout);
        }

        public System.UInt16 Set_num_cycles(System.UInt16 num)
        {
            return Driver.Raw_Set_num_cycles(num);
        }

        /// <summary>
        /// Called repeatedly to walk the target list; this wrapper adds no loop or state of its own
        /// between calls.
        /// </summary>
        public System.UInt16 Collect_Version(System.UInt16 firstFile, out System.UInt16 endOfList, out IDriver.target_info_struct targetInfo, System.Byte reset)
        {
            return Driver.Raw_Collect_Version(firstFile, out endOfList, out targetInfo, reset);
        }

        /// <summary>
        /// The path is marshalled as a managed string by the runtime, with no manual BSTR handling.
        /// </summary>
        public System.UInt16 Set_FW_filename(String filePath)
        {
            return Driver.Raw_Set_FW_filename(filePath);
        }

        /// <summary>
        /// Reads the parameter error byte for the device at lanaddr.
        /// </summary>
        public System.UInt16 Get_paramerror(UInt32 lanaddr, out Byte code_err_param)
        {
            return Driver.Raw_Get_paramerror(lanaddr, out code_err_param);
        }

        public System.UInt16 Add_Device(UInt32 lanaddr)
        {
            return Driver.Raw_Add_Device(lanaddr);
        }

        /// <summary>
        /// Returns only after the native upload call returns; the managed side adds no progress
        /// handling.
        /// </summary>
        public System.UInt16 Upload_FW(String filePath)
        {
            return Driver.Raw_Upload_FW(filePath);
        }

        // Virtualization
        public System.UInt16 Set_Virtualization(Int32 vaddr, Byte vlength, Byte vbitposition, Boolean enable)
        {
            CommissioningCommon.Util.LogIt (CommissioningCommon.Util.LogLevel.DEBUG, "DriverPJEZ.Set_Virtualization - Not Implemented");
			return 0x03/*DRIVER_NOT_IMPLEMENTED*/;
		}

        public System.UInt16 Virtualized_Variable_Control(System.Byte status)
        {
            CommissioningCommon.Util.LogIt (CommissioningCommon.Util.LogLevel.DEBUG, "DriverPJEZ.Virtualized_Variable_Control - Not Implemented");
			return 0x03/*DRIVER_NOT_IMPLEMENTED*/;
		}

        public System.UInt16 Set_Variable_Stimulus(Int32 vaddr, Byte vlength, Byte vbitposition, string fileName)
        {
            CommissioningCommon.Util.LogIt (CommissioningCommon.Util.LogLevel.DEBUG, "DriverPJEZ.Set_Variable_Stimulus - Not Implemented");
			return 0x03/*DRIVER_NOT_IMPLEMENTED*/;
		}

        public System.UInt16 StopService()
        { 
            CommissioningCommon.Util.LogIt (CommissioningCommon.Util.LogLevel.DEBUG, "DriverPJEZ.StopService - Not Implemented");
			return 0x03/*DRIVER_NOT_IMPLEMENTED*/;
		}

        /// <summary>
        /// The file arguments are ignored; no file list is built.
        /// </summary>
        public System.UInt16 AddFile(System.Byte cleanList, System.String filePath, System.UInt16 fileType) 
        { 
            CommissioningCommon.Util.LogIt (CommissioningCommon.Util.LogLevel.DEBUG, "DriverPJEZ.AddFile - Not Implemented");
			return 0x03/*DRIVER_NOT_IMPLEMENTED*/;
		}

        public System.UInt16 Upload()
        { 
            CommissioningCommon.Util.LogIt (CommissioningCommon.Util.LogLevel.DEBUG, "DriverPJEZ.Upload - Not Implemented");
			return 0x03/*DRIVER_NOT_IMPLEMENTED*/;
		}

        public System.UInt16 Download(System.String FilePath, System.UInt16 FileType) 
        { 
            CommissioningCommon.Util.LogIt (CommissioningCommon.Util.LogLevel.DEBUG, "DriverPJEZ.Download - Not Implemented");
			return 0x03/*DRIVER_NOT_IMPLEMENTED*/;
		}

        /// <summary>
        /// available is left as passed in, so callers must check the return code rather than read
        /// it.
        /// </summary>
        public System.UInt16 IsAvailable(System.UInt16 code, ref System.UInt16 available)
        { 
            CommissioningCommon.Util.LogIt (CommissioningCommon.Util.LogLevel.DEBUG, "DriverPJEZ.IsAvailable - Not Implemented");
			return 0x03/*DRIVER_NOT_IMPLEMENTED*/;
		}

        /// <summary>
        /// The pco_info struct is not filled and is left as passed in.
        /// </summary>
        public System.UInt16 GetInfo(ref IDriver.pCO_info_struct pco_info)
        {
            CommissioningCommon.Util.LogIt (CommissioningCommon.Util.LogLevel.DEBUG, "DriverPJEZ.GetInfo - Not Implemented");
			return 0x03/*DRIVER_NOT_IMPLEMENTED*/;
		}

        public System.UInt16 FatAutopZip(Byte enable)
        { 
            CommissioningCommon.Util.LogIt (CommissioningCommon.Util.LogLevel.DEBUG, "DriverPJEZ.FatAutopZip - Not Implemented");
			return 0x03/*DRIVER_NOT_IMPLEMENTED*/;
		}

        public System.UInt16 Erase_Logs()
        { 
            CommissioningCommon.Util.LogIt (CommissioningCommon.Util.LogLevel.DEBUG, "DriverPJEZ.Erase_Logs - Not Implemented");
			return 0x03/*DRIVER_NOT_IMPLEMENTED*/;
		}

        public System.UInt16 PCOSStop(System.UInt16 force) 
        { 
            CommissioningCommon.Util.LogIt (CommissioningCommon.Util.LogLevel.DEBUG, "DriverPJEZ.PCOSStop - Not Implemented");
			return 0x03/*DRIVER_NOT_IMPLEMENTED*/;
		}

        /// <summary>
        /// The offline delegate is ignored here and not registered with native code.
        /// </summary>
        public void Offline_Callback(IDriver.offline_delegateMethod method)
        {
            CommissioningCommon.Util.LogIt (CommissioningCommon.Util.LogLevel.DEBUG, "DriverPJEZ.Offline_Callback - Not Implemented");
		}

        /// <summary>
        /// percent and NMbStor are left as passed, since this stub returns before assigning them.
        /// </summary>
        public System.UInt16 Memory_Occupied(ref Byte percent, ref Byte NMbStor)
        { 
            CommissioningCommon.Util.LogIt (CommissioningCommon.Util.LogLevel.DEBUG, "DriverPJEZ.Memory_Occupied - Not Implemented");
			return 0x03/*DRIVER_NOT_IMPLEMENTED*/;
		}

        public System.UInt16 Verify_File(System.String FilePath, System.UInt16 FileType)
        { 
            CommissioningCommon.Util.LogIt (CommissioningCommon.Util.LogLevel.DEBUG, "DriverPJEZ.Verify_File - Not Implemented");
			return 0x03/*DRIVER_NOT_IMPLEMENTED*/;
		}

        public System.UInt16 GetAddress(ref int address)
        { 
            CommissioningCommon.Util.LogIt (CommissioningCommon.Util.LogLevel.DEBUG, "DriverPJEZ.GetAddress - Not Implemented");
			return 0x03/*DRIVER_NOT_IMPLEMENTED*/;
		}

        /// <summary>
        /// Returns 3 without even a log line, unlike most stubs.
        /// </summary>
        public System.UInt16 Ping(System.String comPort, int address)
        { 
            return 0x03/*DRIVER_NOT_IMPLEMENTED*/;
		}
        
        /// <summary>
        /// Also returns 3 silently, with no log output.
        /// </summary>
        public System.UInt16 DontRestore(){ 
			return 0x03/*DRIVER_NOT_IMPLEMENTED*/;
		}

        /// <summary>
        /// Returns 3 silently; the device address is not changed.
        /// </summary>
        public System.UInt16 ChangeAddress(int address)
        { 
            return 0x03/*DRIVER_NOT_IMPLEMENTED*/;
		}

        /// <summary>
        /// The debug-event methods below are all stubs returning 3, so no debug event is ever
        /// registered.
        /// </summary>
        public System.UInt16 DebugEvent_Callback(IDriver.delegateMethod method)
        { 
            CommissioningCommon.Util.LogIt (CommissioningCommon.Util.LogLevel.DEBUG, "DriverPJEZ.DebugEvent_Callback - Not Implemented");
			return 0x03/*DRIVER_NOT_IMPLEMENTED*/;
		}

        public System.UInt16 Set_Event_Variable(System.Int32 vaddr, System.Byte vlength, System.Byte vtype, System.Byte vdimension, System.Byte vsign, System.Byte vbitposition, System.Boolean enable)
        { 
            CommissioningCommon.Util.LogIt (CommissioningCommon.Util.LogLevel.DEBUG, "DriverPJEZ.Set_Event_Variable - Not Implemented");
			return 0x03/*DRIVER_NOT_IMPLEMENTED*/;
		}

        public System.UInt16 Event_Variable_Control(System.Byte Status)
        { 
            CommissioningCommon.Util.LogIt (CommissioningCommon.Util.LogLevel.DEBUG, "DriverPJEZ.Event_Variable_Control - Not Implemented");
			return 0x03/*DRIVER_NOT_IMPLEMENTED*/;
		}

        public System.UInt16 Set_DebugEvent_VarConst(System.Int32 vaddr, System.Byte vlength, System.Byte vbitposition, System.Byte vtype, System.Byte vdimension, System.Byte vsign, System.UInt32 const1, System.UInt32 const2, System.Byte comparisontype)
        { 
            CommissioningCommon.Util.LogIt (CommissioningCommon.Util.LogLevel.DEBUG, "DriverPJEZ.Set_DebugEvent_VarConst - Not Implemented");
			return 0x03/*DRIVER_NOT_IMPLEMENTED*/;
		}

        public System.UInt16 Set_DebugEvent_VarVar(System.Int32 v1addr, System.Byte v1bitposition, System.Int32 v2addr, System.Byte v2bitposition, System.Byte vlength, System.Byte vtype, System.Byte vdimension, System.Byte vsign, System.Byte comparisontype)
        { 
            CommissioningCommon.Util.LogIt (CommissioningCommon.Util.LogLevel.DEBUG, "DriverPJEZ.Set_DebugEvent_VarVar - Not Implemented");
			return 0x03/*DRIVER_NOT_IMPLEMENTED*/;
		}

        public System.UInt16 Set_DebugEvent_VarChanged(System.Int32 vaddr, System.Byte vlength, System.Byte vbitposition, System.Byte vtype, System.Byte vdimension, System.Byte vsign)
        { 
            CommissioningCommon.Util.LogIt (CommissioningCommon.Util.LogLevel.DEBUG, "DriverPJEZ.Set_DebugEvent_VarChanged - Not Implemented");
			return 0x03/*DRIVER_NOT_IMPLEMENTED*/;
		}

        public System.UInt16 Set_DebugEvent_Atom(System.Byte count, System.Byte atomptr)
        { 
            CommissioningCommon.Util.LogIt (CommissioningCommon.Util.LogLevel.DEBUG, "DriverPJEZ.Set_DebugEvent_Atom - Not Implemented");
			return 0x03/*DRIVER_NOT_IMPLEMENTED*/;
		}

        /// <summary>
        /// vvalue is forced to 0 before returning.
        /// </summary>
        public System.UInt16 Get_EventVariable(System.Int32 vaddr, System.Byte vlength, System.Byte vbitposition, out System.UInt32 vvalue)
        { 
            CommissioningCommon.Util.LogIt (CommissioningCommon.Util.LogLevel.DEBUG, "DriverPJEZ.Get_EventVariable - Not Implemented");
			vvalue = 0;
			return 0x03/*DRIVER_NOT_IMPLEMENTED*/;
		}

        /// <summary>
        /// All NAND file methods return 3 and leave their ref and array arguments unchanged.
        /// </summary>
        public System.UInt16 Nand_Upload(System.String filePath, System.Byte[] fileName, System.UInt16 fileType)
        { 
            CommissioningCommon.Util.LogIt (CommissioningCommon.Util.LogLevel.DEBUG, "DriverPJEZ.Nand_Upload - Not Implemented");
			return 0x03/*DRIVER_NOT_IMPLEMENTED*/;
		}

        public System.UInt16 Nand_GetFileCount(ref System.UInt16 numFiles)
        { 
            CommissioningCommon.Util.LogIt (CommissioningCommon.Util.LogLevel.DEBUG, "DriverPJEZ.Nand_GetFileCount - Not Implemented");
			return 0x03/*DRIVER_NOT_IMPLEMENTED*/;
		}

        public System.UInt16 Nand_GetFileName(System.UInt16 firstFile, ref System.UInt16 endOfList, ref System.Byte[] FileName)
        { 
            CommissioningCommon.Util.LogIt (CommissioningCommon.Util.LogLevel.DEBUG, "DriverPJEZ.Nand_GetFileName - Not Implemented");
			return 0x03/*DRIVER_NOT_IMPLEMENTED*/;
		}

        public System.UInt16 Nand_EraseFile(System.Byte[] fileName)
        { 
            CommissioningCommon.Util.LogIt (CommissioningCommon.Util.LogLevel.DEBUG, "DriverPJEZ.Nand_EraseFile - Not Implemented");
			return 0x03/*DRIVER_NOT_IMPLEMENTED*/;
		}

        public System.UInt16 Nand_Download(System.Byte[] fileName, System.String dirPath)
        { 
            CommissioningCommon.Util.LogIt (CommissioningCommon.Util.LogLevel.DEBUG, "DriverPJEZ.Nand_Download - Not Implemented");
			return 0x03/*DRIVER_NOT_IMPLEMENTED*/;
		}

        public System.UInt16 Nand_Erase(System.UInt16 blocks_type)
        { 
            CommissioningCommon.Util.LogIt (CommissioningCommon.Util.LogLevel.DEBUG, "DriverPJEZ.Nand_Erase - Not Implemented");
			return 0x03/*DRIVER_NOT_IMPLEMENTED*/;
		}

        /// <summary>
        /// The alarm status is reported as 0 with code 3.
        /// </summary>
        public System.UInt16 Get_Alarm_Status(System.Int32 vaddr, System.Byte vlength, System.Byte vbitposition, out System.UInt32 vvalue)
        { 
            CommissioningCommon.Util.LogIt (CommissioningCommon.Util.LogLevel.DEBUG, "DriverPJEZ.Get_Alarm_Status - Not Implemented");
			vvalue = 0;
			return 0x03/*DRIVER_NOT_IMPLEMENTED*/;
		}

        public System.UInt16 Set_Alarm_Status(System.Int32 vaddr, System.Byte vlength, System.Byte vbitposition, System.UInt32 vvalue)
        { 
            CommissioningCommon.Util.LogIt (CommissioningCommon.Util.LogLevel.DEBUG, "DriverPJEZ.Set_Alarm_Status - Not Implemented");
			return 0x03/*DRIVER_NOT_IMPLEMENTED*/;
		}
		/// <summary>
		/// The native value lands in easy_index; Check then logs it under the label Get_EasyIndex
		/// without the Raw_ prefix.
		/// </summary>
		public System.UInt16 Get_EasyIndex(System.UInt16 start, out System.UInt16 easy_index)
		{
            retval = Raw_Get_EasyIndex(start, out easy_index);
            this.Check("Get_EasyIndex", retval, start.ToString(), easy_index.ToString());
            return retval;
		}
		
		/// <summary>
		/// Writes one entry, with start selecting which one, and logs both numbers.
		/// </summary>
		public System.UInt16 Set_EasyIndex(System.UInt16 start, System.UInt16 easy_index)
		{
			 retval = Raw_Set_EasyIndex(start, easy_index);
             this.Check("Set_EasyIndex", retval, start.ToString(), easy_index.ToString());
             return retval;
		}
		
		/// <summary>
		/// Clears the table natively; the result is only logged and returned.
		/// </summary>
		public System.UInt16 Erase_EasyIndexTable()
			{
				retval = Raw_Erase_EasyIndexTable();
				this.Check("Erase_EasyIndexTable", retval);
				return retval;
			}
			
			    /// <summary>
			    /// The native call returns nothing, so 0 is passed to Check and only the TRACE line
			    /// appears.
			    /// </summary>
			    public void Set_EasyParamsSetSize(Int32 nrBytes)
        {
            Raw_Set_EasyParamsSetSize(nrBytes);
            this.Check("Set_EasyParamsSetSize", 0, nrBytes.ToString());
        }
        /// <summary>
        /// The modem list arguments are left unchanged, and the stub returns 3.
        /// </summary>
        public System.UInt16 GetListModem(UInt16 inizio_lista, ref UInt16 fine_lista, ref Byte[] NameModem)
        { 
            CommissioningCommon.Util.LogIt (CommissioningCommon.Util.LogLevel.DEBUG, "DriverPJEZ.GetListModem - Not Implemented");
			return 0x03/*DRIVER_NOT_IMPLEMENTED*/;
		}

        /// <summary>
        /// No remote initialisation takes place; the password, address and byte arrays are ignored.
        /// </summary>
        public System.UInt16 RemotoInit(System.UInt16 Remoto_passwd, System.UInt16 Pco_adr, System.Byte[] NameModem, System.Byte[] DialNumber)
        { 
            CommissioningCommon.Util.LogIt (CommissioningCommon.Util.LogLevel.DEBUG, "DriverPJEZ.RemotoInit - Not Implemented");
			return 0x03/*DRIVER_NOT_IMPLEMENTED*/;
		}

        /// <summary>
        /// Logs the outcome of a wrapped native call and never throws or changes the caller's
        /// result; pars lists the call's arguments as strings, in the order passed.
        /// </summary>
        private void Check(String funcName, UInt16 retval, params String[] pars)
        {
            String msg = "";
            // Every call is traced with its parameters joined by commas, whether it succeeded or
            // not.
            CommissioningCommon.Util.LogIt (CommissioningCommon.Util.LogLevel.TRACE, "DriverPJEZ.Check FuncName{0} Pars:{1}", funcName, string.Join(",", pars));
            // A code of 3 makes Check ask the native side for service status to explain the
            // failure; 0 adds nothing beyond the trace, and any other value gets a generic
            // message.
            if (retval == 3)
            {
                UInt16 d = 0;
                UInt16 m = 0;
                UInt16 s = 0;
                // Calls the native function directly, not Get_ServiceStatus, so the retval field
                // still holds the code that triggered this check.
                UInt16 rs = Raw_Get_ServiceStatus(ref d, ref m, ref s);
                if (rs == 0)
                {
                    // d, m and s are the result code, service id and progress as filled by the
                    // native status call.
                    msg = string.Format("DRIVER: {0} Return {1} (Result:{2} ID:{3} Progress{4} Pars:{5}", funcName, retval, d , m, s, string.Join(",", pars));
                }
                else
                {
                    // If the status query itself fails, only the function name and original code
                    // are logged.
                    msg = string.Format("DRIVER: {0} Return {1} (GetServiceStatus Fail)", funcName, retval);
                }
                CommissioningCommon.Util.LogIt(CommissioningCommon.Util.LogLevel.DEBUG, "DriverPJEZ.Check Msg:{0}", msg);
            }
            else if (retval != 0)
            {
                // For example a code of 5 from Raw_Flush_Variables produces "Raw_Flush_Variables:
                // Unexpected return code 5".
                msg = funcName + ": Unexpected return code " + retval;
                CommissioningCommon.Util.LogIt(CommissioningCommon.Util.LogLevel.DEBUG, "DriverPJEZ.Check Msg:{0}", msg);
            }
        }

        /// <summary>
        /// No setup runs at construction; the platform binds the DllImport entry points lazily on
        /// their first call.
        /// </summary>
        public Driver()
        {
        }
    }
}
