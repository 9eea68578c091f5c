/*
 * Wraps the functions exported by a native commissioning library behind the IDriver.IDriver
 * interface. Each extern declaration binds one exported entry point. Most public methods pass
 * their arguments to that entry point, keep the native status in the shared retval field, hand the
 * status to Check together with the call's name and its arguments as text, and return the status.
 * Sampled-variable monitoring does not go to the library; those calls go to Monitoring.Monitor.
 * Many interface members return 3 or throw without making any native call. Check records the name
 * of the last call that returned 0 in a static field that all instances share.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Collections;


namespace DriverMPXPro
{
	/// <summary>
	/// retval is one instance field that every wrapped call overwrites. Its value after a method
	/// returns therefore reflects only that method's native call.
	/// </summary>
	public class Driver : IDriver.IDriver
	{
		/// <summary>
		/// Every DllImport below names this file. The runtime resolves it when the first extern is
		/// invoked, not when a Driver is constructed, so a missing library only shows up at that
		/// first call.
		/// </summary>
		public const string DLLNAME="Commissioning_MPXPro.dll";

		private Hashtable htable=new Hashtable();

		/// <summary>
		/// Holds the status of the most recent wrapped call. Methods return it after Check has seen
		/// it, so nothing between the native call and the return may change it.
		/// </summary>
		private ushort retval;
		/// <summary>
		/// Assigned only when the library accepts a protocol in Set_Communication_Protocol. It
		/// stays 0 until then.
		/// </summary>
		private ushort protocolID;

		#region DLL methods signatures

		#region User methods
		
        /// <summary>
        /// The three out parameters are filled by the native side and copied back by the marshaler
        /// after the call returns.
        /// </summary>
        [DllImportAttribute(DLLNAME, EntryPoint = "Raw_Loopback_Get")]
        public static extern ushort Raw_Loopback_Get(out UInt32 vvalue, out byte  vlength, out byte vbitposition);

        [DllImportAttribute(DLLNAME, EntryPoint = "Raw_Loopback_Set")]
        public static extern ushort Raw_Loopback_Set(UInt32 vvalue, byte vlength, byte vbitposition);

        /// <summary>
        /// The version arrives as a plain integer. Get_Driver_Version turns it into dotted text.
        /// </summary>
        [DllImportAttribute(DLLNAME, EntryPoint = "Raw_Get_Driver_Version")]
        public static extern ushort Raw_Get_Driver_Version(ref ushort version);

        [DllImportAttribute(DLLNAME, EntryPoint = "Raw_Get_Converter_Version")]
        public static extern ushort Raw_Get_Converter_Version(ref ushort version);

        [DllImportAttribute(DLLNAME, EntryPoint = "Raw_Is_Service_Available")]
        public static extern bool Raw_Is_Service_Available(ushort serviceId, ushort protId);

        [DllImportAttribute(DLLNAME, EntryPoint = "Raw_Is_Communication_Protocol_Available")]
        public static extern bool Raw_Is_Communication_Protocol_Available(ushort protId);

        [DllImportAttribute(DLLNAME, EntryPoint = "Raw_Get_ServiceStatus")]
        public static extern ushort Raw_Get_ServiceStatus(ref ushort result_code, ref ushort serviceID, ref ushort progress);

        [DllImportAttribute(DLLNAME, EntryPoint = "Raw_Set_Communication_Protocol")]
        public static extern ushort Raw_Set_Communication_Protocol(ushort protId);

        /// <summary>
        /// The COM port and the password are raw pointers here. Connect_Device builds them from
        /// managed strings before the call.
        /// </summary>
        [DllImportAttribute(DLLNAME, EntryPoint = "Raw_Connect_Device")]
        public static extern ushort Raw_Connect_Device(IntPtr comPort, IntPtr password, ushort size, ushort count, uint lanaddr, uint iniBaud);
        
        [DllImportAttribute(DLLNAME, EntryPoint = "Raw_Disconnect_Device")]
        public static extern ushort Raw_Disconnect_Device(uint lanaddr, bool force);

        [DllImportAttribute(DLLNAME, EntryPoint = "Raw_Select_Device")]
        public static extern ushort Raw_Select_Device(uint lanaddr);

        /// <summary>
        /// The managed name differs from the exported entry point Raw_Set_Msg_Callback.
        /// Msg_Callback is the wrapper that calls it.
        /// </summary>
        [DllImportAttribute(DLLNAME, EntryPoint = "Raw_Set_Msg_Callback")]
        public static extern void Raw_Msg_Callback(IDriver.param_delegateMethod param_method);

        /// <summary>
        /// The file name is passed as a character array rather than as a string.
        /// </summary>
        [DllImportAttribute(DLLNAME, EntryPoint = "Raw_Set_LogFilename")]
        public static extern void Raw_Set_LogFilename(char[] filename);

        [DllImportAttribute(DLLNAME, EntryPoint = "Raw_Get_Firmware_Version")]
        public static extern ushort Raw_Get_Firmware_Version(ref ushort version);

        [DllImportAttribute(DLLNAME, EntryPoint = "Raw_Get_Firmware_Manifest")]
        public static extern ushort Raw_Get_Firmware_Manifest(ref ushort manifest);

        [DllImportAttribute(DLLNAME, EntryPoint = "Raw_Get_Hardware_Type")]
        public static extern ushort Raw_Get_Hardware_Type(ref ushort type);

        [DllImportAttribute(DLLNAME, EntryPoint = "Raw_Stop_Application")]
        static extern ushort Raw_Stop_Application();

        [DllImportAttribute(DLLNAME, EntryPoint = "Raw_Step_Application")]
        static extern ushort Raw_Step_Application();

        [DllImportAttribute(DLLNAME, EntryPoint = "Raw_Restart_Application")]
        static extern ushort Raw_Restart_Application();

        [DllImportAttribute(DLLNAME, EntryPoint = "Raw_Get_Variable")]
        public static extern ushort Raw_Get_Variable(int vaddr, byte vlength, byte vbitposition, out UInt32 vvalue);

        [DllImportAttribute(DLLNAME, EntryPoint = "Raw_Set_Variable")]
        public static extern ushort Raw_Set_Variable(int vaddr, byte vlength, byte vbitposition, UInt32 vvalue);

        /// <summary>
        /// The Ex variants add a dimension argument. The value itself is still carried in 32 bits.
        /// </summary>
        [DllImportAttribute(DLLNAME, EntryPoint = "Raw_Get_VariableEx")]
        public static extern ushort Raw_Get_VariableEx(int vaddr, byte vlength, byte vbitposition, byte vDimension, out UInt32 vvalue);

        [DllImportAttribute(DLLNAME, EntryPoint = "Raw_Set_VariableEx")]
        public static extern ushort Raw_Set_VariableEx(int vaddr, byte vlength, byte vbitposition, byte vDimension, UInt32 vvalue);

        [DllImportAttribute(DLLNAME, EntryPoint = "Raw_Flush_Variables")]
        public static extern ushort Raw_Flush_Variables();

        [DllImportAttribute(DLLNAME, EntryPoint = "Raw_Sampled_Variable_Control")]
        public static extern ushort Raw_Sampled_Variable_Control(byte status);

        /// <summary>
        /// The managed name Raw_Get_SampledVariable differs from the exported name
        /// Raw_Get_Sampled_Variable.
        /// </summary>
        [DllImportAttribute(DLLNAME, EntryPoint = "Raw_Get_Sampled_Variable")]
        public static extern ushort Raw_Get_SampledVariable(int vaddr, byte vlength, byte vbitposition, out UInt32 vvalue);

        /// <summary>
        /// virType receives 1 or 0, mapped from a bool by Set_Virtualization.
        /// </summary>
        [DllImportAttribute(DLLNAME, EntryPoint = "Raw_Set_VirtualizationEx")]
        static extern ushort Raw_Set_VirtualizationEx(int vaddr, byte vlength, byte vbitposition, ushort virType);

        [DllImportAttribute(DLLNAME, EntryPoint = "Raw_Virtualized_Variable_Control")]
        static extern ushort Raw_Virtualized_Variable_Control(byte Status);

        [DllImportAttribute(DLLNAME, EntryPoint = "Raw_Get_Visibility")]
        public static extern ushort Raw_Get_Visibility(int vaddr, byte vlength, byte vbitposition, out ushort vvisibility);

        [DllImportAttribute(DLLNAME, EntryPoint = "Raw_Set_Visibility")]
        public static extern ushort Raw_Set_Visibility(int vaddr, byte vlength, byte vbitposition, ushort vvisibility);

        [DllImportAttribute(DLLNAME, EntryPoint = "Raw_Get_Attribute")]
        public static extern ushort Raw_Get_Attribute(int vaddr, byte vlength, byte vbitposition, out ushort vvalue);

        [DllImportAttribute(DLLNAME, EntryPoint = "Raw_Set_Attribute")]
        public static extern ushort Raw_Set_Attribute(int vaddr, byte vlength, byte vbitposition, ushort vuploadability);

        [DllImportAttribute(DLLNAME, EntryPoint = "Raw_InitDLL")]
        public static extern void Raw_InitDLL();

        #endregion		
		
		#region Maintainer Methods

        [DllImportAttribute(DLLNAME, EntryPoint = "Raw_Set_Checksum_Position")]
        public static extern ushort Raw_Set_Checksum_Position(int start_params_addr, int params_length, int checksum_addr, byte checksum_length);

        [DllImportAttribute(DLLNAME, EntryPoint = "Raw_Reset_Checksum_Position")]
        public static extern ushort Raw_Reset_Checksum_Position();

        [DllImportAttribute(DLLNAME, EntryPoint = "Raw_ReadAndVerifyChecksum")]
        public static extern ushort Raw_ReadAndVerifyChecksum();

        [DllImportAttribute(DLLNAME, EntryPoint = "Raw_Get_Num_ConfigSet")]
        public static extern ushort Raw_Get_Num_ConfigSet(out byte maxNum);

        [DllImportAttribute(DLLNAME, EntryPoint = "Raw_Set_Current_ConfigSet")]
        public static extern ushort Raw_Set_Current_ConfigSet(byte index);

        [DllImportAttribute(DLLNAME, EntryPoint = "Raw_Set_ParametersSetSize")]
        public static extern void Raw_Set_ParametersSetSize(int len);

        /// <summary>
        /// These three take a pointer to a BSTR that the wrapper allocates from the path string.
        /// </summary>
        [DllImportAttribute(DLLNAME, EntryPoint = "Raw_Set_FileName")]
        public static extern ushort Raw_Set_FileName(IntPtr filePath);

        [DllImportAttribute(DLLNAME, EntryPoint = "Raw_OpenFile")]
        public static extern ushort Raw_OpenFile(IntPtr filePath);
      
        [DllImportAttribute(DLLNAME, EntryPoint = "Raw_SaveFile")]
        public static extern ushort Raw_SaveFile(IntPtr filePath);

        [DllImportAttribute(DLLNAME, EntryPoint = "Raw_SetSourceType")]
        public static extern ushort Raw_SetSourceType(ushort source_type);

        /// <summary>
        /// The native side writes into fileName, so the caller sets the StringBuilder's capacity.
        /// The struct is copied back as an out value.
        /// </summary>
        [DllImportAttribute(DLLNAME, EntryPoint = "Raw_Get_FW_info")]
        public static extern ushort Raw_Get_FW_info(StringBuilder fileName, out IDriver.Fw_info_struct fwInfo);

        [DllImportAttribute(DLLNAME, EntryPoint = "Raw_Set_base_timeout")]
        public static extern ushort Raw_Set_base_timeout(uint timeout);
        
        [DllImportAttribute(DLLNAME, EntryPoint = "Raw_Set_num_cycles")]
        public static extern ushort Raw_Set_num_cycles(ushort num);

        [DllImportAttribute(DLLNAME, EntryPoint = "Raw_Collect_Version")]
        public static extern ushort Raw_Collect_Version(ushort firstFile, out ushort endOfList, out IDriver.target_info_struct targetInfo, byte reset);
        
        /// <summary>
        /// With no CharSet given, a string parameter is marshalled as a null-terminated ANSI
        /// string. This differs from the BSTR pointers used by the file calls above.
        /// </summary>
        [DllImportAttribute(DLLNAME, EntryPoint = "Raw_Set_FW_filename")]
        public static extern ushort Raw_Set_FW_filename(string filePath);

        [DllImportAttribute(DLLNAME, EntryPoint = "Raw_Get_paramerror")]
        public static extern ushort Raw_Get_paramerror(uint lanaddr, out byte code_err_param);

        [DllImportAttribute(DLLNAME, EntryPoint = "Raw_Add_Device")]
        public static extern ushort Raw_Add_Device(uint lanaddr);

        [DllImportAttribute(DLLNAME, EntryPoint = "Raw_Upload_FW")]
        public static extern ushort Raw_Upload_FW(string filePath);

        [DllImportAttribute(DLLNAME, EntryPoint = "Raw_Set_OperationMode")]
        public static extern ushort Raw_Set_OperationMode(ushort watchdog_position);

        #endregion
		
		#region Callback

        [DllImportAttribute(DLLNAME, EntryPoint = "Raw_Offline_Callback")]
        static extern void Raw_Offline_Callback(IDriver.offline_delegateMethod method);

		#endregion		
		#endregion

        #region User methods

        /// <summary>
        /// The values returned by the loopback are passed to Check as text even when the status is
        /// nonzero. In that case they are whatever the native side left in them.
        /// </summary>
        public ushort Loopback_Get(out uint vvalue, out byte vlength, out byte vbitposition)
        {
            retval = Raw_Loopback_Get(out vvalue, out vlength, out vbitposition);
            Check("Raw_Loopback_Get", retval, vvalue.ToString(), vlength.ToString(), vbitposition.ToString());
            return retval;
        }

        public ushort Loopback_Set(uint vvalue, byte vlength, byte vbitposition)
        {
            retval = Raw_Loopback_Set(vvalue, vlength, vbitposition);
            Check("Raw_Loopback_Set", retval, vvalue.ToString(), vlength.ToString(), vbitposition.ToString());
            return retval;
        }

        /// <summary>
        /// Decodes the integer version by putting a dot before its last decimal digit. On a nonzero
        /// status, version keeps the caller's value and that value is what Check receives.
        /// </summary>
        public ushort Get_Driver_Version(ref String version)
        {
            ushort tmp=0;
            retval=Raw_Get_Driver_Version(ref tmp);
            if(retval==0)
            {
                String s=Convert.ToString(tmp);
                // Worked example: tmp 123 gives s "123", the head "12" and the tail "3", so the
                // result is "12.3". A single digit such as 5 has an empty head and gives ".5".
                version=s.Substring(0,s.Length-1)+"."+Convert.ToString(tmp).Substring(s.Length-1,1);
            }

           
            Check("Raw_Get_Driver_Version", retval, version);
            return retval;
        }

        /// <summary>
        /// Uses the same last-digit decoding as Get_Driver_Version. For example, 45 becomes "4.5".
        /// </summary>
        public ushort Get_Converter_Version(ref String version)
        {
            ushort tmp=0;
            retval=Raw_Get_Converter_Version(ref tmp);
            if(retval==0)
            {
                String s=Convert.ToString(tmp);
                version=s.Substring(0,s.Length-1)+"."+Convert.ToString(tmp).Substring(s.Length-1,1);
            }
            Check("Raw_Get_Converter_Version", retval, version);
            return retval;
        }

        /// <summary>
        /// Forwards the call without Check, so neither retval nor lastCheck changes.
        /// </summary>
        public bool Is_Service_Available(ushort serviceId, ushort protId)
        {
            return (Raw_Is_Service_Available(serviceId,protId));
        }

        /// <summary>
        /// Returns false in every case, without asking the library.
        /// </summary>
        public bool Is_Function_Available(ushort serviceId, ushort protId)
        {
            return false;
        }

        public bool Is_Communication_Protocol_Available(ushort protId)
        {
            return (Raw_Is_Communication_Protocol_Available(protId));
        }
        
        /// <summary>
        /// Not passed through Check. Check itself calls the raw function directly for status 3.
        /// </summary>
        public ushort Get_ServiceStatus(ref ushort result_code, ref ushort serviceID, ref ushort progress)
        {
            retval = Raw_Get_ServiceStatus(ref result_code, ref serviceID, ref progress);
            return retval;
        }

        /// <summary>
        /// protocolID is updated only on status 0, so a rejected protocol leaves the previous value
        /// in place.
        /// </summary>
        public ushort Set_Communication_Protocol(ushort protId)
        {
            retval = Raw_Set_Communication_Protocol(protId);
            if( retval == 0 )
            {
                protocolID = protId;
            }
            Check("Raw_Set_Communication_Protocol", retval, protId.ToString());
            return retval;
        }
        
        /// <summary>
        /// The port name is passed as a BSTR. The password goes into an unmanaged buffer of size
        /// bytes. longSpace is not forwarded to the library.
        /// </summary>
        public ushort Connect_Device(string comPort, string password, ushort size, ushort count, uint lanaddr, uint iniBaud, byte longSpace)
        {
            IntPtr comP = Marshal.StringToBSTR(comPort);
            IntPtr pwd = Marshal.AllocHGlobal(size);
            // Only size 2 writes into the buffer. The password text is parsed as a decimal 16-bit
            // integer, so "1234" is stored as the short 1234. Text that is not numeric, or a value
            // outside -32768..32767, throws before the native call.
            if(size==2)Marshal.WriteInt16(pwd, Convert.ToInt16(password));
            retval = Raw_Connect_Device(comP, pwd, size, count, lanaddr, iniBaud);
            Check("Raw_Connect_Device", retval, comPort, password, size.ToString(), count.ToString(), lanaddr.ToString(), iniBaud.ToString());
            return retval;
        }

        public ushort Disconnect_Device(uint lanaddr, bool force)
        {
            retval=Raw_Disconnect_Device(lanaddr, force);
            Check("Raw_Disconnect_Device", retval, lanaddr.ToString(), force.ToString());
            return retval;
        }

	    /// <summary>
	    /// Check receives "Select_Device" here, without the Raw_ prefix. On success that is the
	    /// name lastCheck holds.
	    /// </summary>
	    public ushort Select_Device(uint lanaddr)
        {
            retval = Raw_Select_Device(lanaddr);
            Check("Select_Device", retval, lanaddr.ToString());
            return retval;
        }

        /// <summary>
        /// Passes the delegate straight to the native registration call, with no status to check.
        /// </summary>
        public void Msg_Callback(IDriver.param_delegateMethod param_method)
        {
            Raw_Msg_Callback(param_method);
        }

        /// <summary>
        /// Sends the path's characters as an array. There is no status and no Check.
        /// </summary>
        public void Set_LogFileName(string path)
        {
            char[] a = path.ToCharArray();
            Raw_Set_LogFilename(a);
        }

        /// <summary>
        /// Builds the version from the first and last decimal digits only. For example, tmp 123
        /// gives "1" + "." + "3" = "1.3", and tmp 7 gives "7.7". On failure, version is left as the
        /// caller passed it.
        /// </summary>
        public ushort Get_Firmware_Version(ref string version){

            ushort tmp=0;
            retval=Raw_Get_Firmware_Version(ref tmp);

            String s ="a";
            if(retval==0){
                s=Convert.ToString(tmp);
                version=s.Substring(0,1)+"."+Convert.ToString(tmp).Substring(s.Length-1,1);
            }
            Check("Raw_Get_Firmware_Version", retval, version);
            return retval;
        }

        /// <summary>
        /// Puts a dot before the last digit, the same way Get_Driver_Version does. For example, 210
        /// becomes "21.0".
        /// </summary>
        public ushort Get_Firmware_Manifest(ref string manifest){

            ushort tmp=0;
            retval=Raw_Get_Firmware_Manifest(ref tmp);
           
            String s ="";
            if(retval==0){
                s=Convert.ToString(tmp);
                manifest=s.Substring(0,s.Length-1)+"."+Convert.ToString(tmp).Substring(s.Length-1,1);
            }
            Check("Raw_Get_Firmware_Manifest", retval, manifest);
            return retval;
        }

        /// <summary>
        /// Returns the hardware type as its plain decimal text, for example 12 becomes "12". The
        /// string is untouched on a nonzero status.
        /// </summary>
        public ushort Get_Hardware_Type(ref string type)
        {
            ushort tmp = 0;
            retval = Raw_Get_Hardware_Type(ref tmp);
            if (retval == 0)
            {
                type = Convert.ToString(tmp);
            }
            Check("Raw_Get_Hardware_Type", retval, type);
            return retval;
        }

        /// <summary>
        /// Returns 3 without a native call and leaves version unchanged.
        /// </summary>
        public ushort Get_Database_Version(ref string version)
        {
            return 3;
        }


	    /// <summary>
	    /// These three throw an Exception instead of returning a status.
	    /// </summary>
	    public ushort Stop_Application()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public ushort Step_Application()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public ushort Restart_Application()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Sets vvalue to 0 and returns 3 without a native call. Get_VariableEx is the read path
        /// that reaches the library.
        /// </summary>
        public ushort Get_Variable(int vaddr, byte vlength, byte vbitposition, bool signed, out uint vvalue)
        {
            vvalue = 0;
            return 3;
        }

        /// <summary>
        /// signed is only passed to Check as text. Res is returned exactly as the library produced
        /// it, with no sign extension.
        /// </summary>
        public ushort Get_VariableEx(int vaddr, byte vlength, byte vbitposition, byte vdimension, bool signed, out uint vvalue)
        {
            UInt32 Res;
            retval = Raw_Get_VariableEx(vaddr, vlength, vbitposition, vdimension, out Res);
            Check("Raw_Get_VariableEx", retval, vaddr.ToString(), vlength.ToString(), vbitposition.ToString(), vdimension.ToString(), signed.ToString(), Res.ToString());

            vvalue = Res;
            return retval;
        }

        public ushort Set_Variable(int vaddr, byte vlength, byte vbitposition, bool signed, uint vvalue)
        {
            return 3;
        }

        /// <summary>
        /// For signed values, an 8- or 16-bit length keeps only the low bits. For example, vvalue
        /// 0xFFFFFFFF becomes 0xFF for length 8 and 0xFFFF for length 16. Any other length, and
        /// every unsigned value, is passed through unchanged.
        /// </summary>
        public ushort Set_VariableEx(int vaddr, byte vlength, byte vbitposition, byte vdimension, bool signed, uint vvalue)
        {
            UInt32 val=0;
            if(signed){
                switch(vlength) {
                    case 8:
                        val = (byte)vvalue;
                        break;
                    case 16:
                        val = (ushort)vvalue;
                        break;
                    default:
                        val = vvalue;
                        break;
                }
            }
            else val = (uint)vvalue;  


            retval = Raw_Set_VariableEx(vaddr, vlength, vbitposition, vdimension, val);
            // Check receives the caller's original vvalue, not the masked val that was actually
            // sent.
            Check("Raw_Set_VariableEx", retval, vaddr.ToString(), vlength.ToString(), vbitposition.ToString(), vdimension.ToString(), signed.ToString(), vvalue.ToString());
            return retval;
        }

        public ushort Flush_Variables()
        {
            retval = Raw_Flush_Variables();
            Check("Raw_Flush_Variables", retval);
            return retval;
        }

        /// <summary>
        /// Maps the monitor's bool result to the status codes used elsewhere: 0 when it returns
        /// true, 3 otherwise.
        /// </summary>
        public ushort Set_SampleTime(int sampleTime)
        {
            return Monitoring.Monitor.SetSampleTime(sampleTime) ? (ushort)0 : (ushort)3;
        }

        /// <summary>
        /// Registers or removes the variable with Monitoring.Monitor, which takes the bit position
        /// before the length. This method returns 0 regardless of what the monitor does.
        /// </summary>
        public ushort Set_Sampled_Variable(int vaddr, byte vlength, byte vbitposition, bool enable)
        {
            if (enable)
                Monitoring.Monitor.AddVar(vaddr, vbitposition, vlength);
            else
                Monitoring.Monitor.RemoveVar(vaddr, vbitposition, vlength);

            return 0;
        }

        public void Sampled_Variable_Callback(IDriver.delegateMethod method)
        {
            Monitoring.Monitor.SetCallback(method);
        }

        /// <summary>
        /// Status bytes that match none of the three control codes are ignored, and 0 is still
        /// returned.
        /// </summary>
        public ushort Sampled_Variable_Control(byte status)
        {
            switch (status)
            {
                case (byte)IDriver.VariablesSampledControlCodes.RESET:
                    Monitoring.Monitor.SetMode(Monitoring.MonitorMode.Reset);
                    break;

                case (byte)IDriver.VariablesSampledControlCodes.START:
                    Monitoring.Monitor.SetMode(Monitoring.MonitorMode.Start);
                    break;

                case (byte)IDriver.VariablesSampledControlCodes.STOP:
                    Monitoring.Monitor.SetMode(Monitoring.MonitorMode.Stop);
                    break;
            }

            return 0;
        }

        /// <summary>
        /// Sets vvalue to 0 and returns 3 without a native call.
        /// </summary>
        public ushort Get_Sampled_Variable(int vaddr, byte vlength, byte vbitposition, out uint vvalue)
        {
            vvalue = 0;
            return 3;
        }

        /// <summary>
        /// Reads the live value through Get_VariableEx, so its status and its Check call are the
        /// same as a direct read.
        /// </summary>
        public ushort Get_Sampled_VariableEx(int vaddr, byte vlength, byte vbitposition, byte vdimension, bool signed, out uint vvalue)
        {
            return Get_VariableEx(vaddr, vlength, vbitposition, vdimension, signed, out vvalue);
        }

        /// <summary>
        /// A native 2000 is changed to 3 only after Check has run. Check therefore sees 2000, so it
        /// neither queries the service status nor updates lastCheck.
        /// </summary>
        public ushort Get_Visibility(int vaddr, byte vlength, byte vbitposition, out ushort vvisibility)
        {
            retval = Raw_Get_Visibility(vaddr, vlength, vbitposition, out vvisibility);
            Check("Raw_Get_Visibility", retval, vaddr.ToString(), vlength.ToString(), vbitposition.ToString(), vvisibility.ToString());
            if( retval == 2000 )
                return 3;
            return retval;

        }

        /// <summary>
        /// A vvisibility above 3 returns 0 and makes no native call.
        /// </summary>
        public ushort Set_Visibility(int vaddr, byte vlength, byte vbitposition, ushort vvisibility)
        {
            if( vvisibility > 3 || vvisibility < 0 )
                return 0;
            retval = Raw_Set_Visibility(vaddr, vlength, vbitposition, vvisibility);
            Check("Raw_Set_Visibility", retval, vaddr.ToString(), vlength.ToString(), vbitposition.ToString(), vvisibility.ToString());
            return retval;

        }

        /// <summary>
        /// vattribute is filled by the native side and passed to Check as text whatever the status.
        /// </summary>
        public ushort Get_Attribute(int vaddr, byte vlength, byte vbitposition, out ushort vattribute)
        {
            retval=Raw_Get_Attribute(vaddr, vlength, vbitposition, out vattribute);
            Check("Raw_Get_Attribute", retval, vaddr.ToString(), vlength.ToString(), vbitposition.ToString(), vattribute.ToString());
            return retval;
        }

        public ushort Set_Attribute(int vaddr, byte vlength, byte vbitposition, ushort vattribute)
        {
            retval=Raw_Set_Attribute(vaddr, vlength, vbitposition, vattribute);
            Check("Raw_Set_Attribute", retval, vaddr.ToString(), vlength.ToString(), vbitposition.ToString(), vattribute.ToString());
            return retval;
        }

        /// <summary>
        /// Uploadability is read as the variable's attribute through Get_Attribute, so Check runs
        /// under the name "Raw_Get_Attribute". A returned 2000 is then changed to 3.
        /// </summary>
        public ushort Get_Uploadability(int vaddr, byte vlength, byte vbitposition, out ushort vuploadability)
        {
            retval = Get_Attribute(vaddr, vlength, vbitposition, out vuploadability);
            if( retval== 2000 )
                return 3;
            return retval;
        }

        /// <summary>
        /// Only 0 and 1 reach Set_Attribute. Larger values return 0 without any native call.
        /// </summary>
        public ushort Set_Uploadability(int vaddr, byte vlength, byte vbitposition, ushort vuploadability)
        {
            if( vuploadability > 1 || vuploadability < 0 )
                return 0;

            retval = Set_Attribute(vaddr, vlength, vbitposition, vuploadability);
            return retval;
        }

        #endregion

        #region Maintainer Methods
      


	    /// <summary>
	    /// The body is empty, so no native initialization happens here.
	    /// </summary>
	    public void InitDLL()
        {       
        }

        public ushort Set_Checksum_Position(int start_params_addr, int params_length, int checksum_addr, byte checksum_length)
        {
            retval = Raw_Set_Checksum_Position(start_params_addr, params_length, checksum_addr, checksum_length);
                Check("Raw_Set_Checksum_Position", retval, start_params_addr.ToString(), params_length.ToString(), checksum_addr.ToString(), checksum_length.ToString());
           return retval;
        }

        public ushort Reset_Checksum_Position()
        {
            retval = Raw_Reset_Checksum_Position();
                Check("Raw_Reset_Checksum_Position", retval);
            return retval;
        }

        public ushort ReadAndVerifyChecksum()
        {
            retval = Raw_ReadAndVerifyChecksum();
                Check("Raw_ReadAndVerifyChecksum", retval);
            return retval;
        }

        /// <summary>
        /// Returns 3 without a native call.
        /// </summary>
        public ushort Set_FunctionType(int vaddr, byte vlength, byte vbitposition, byte accessLevel)
        {
             return 3;
        }

        public ushort Get_Num_ConfigSet(out byte maxNum)
        { 
            retval = Raw_Get_Num_ConfigSet(out maxNum);
                Check("Raw_Get_Num_ConfigSet", retval, maxNum.ToString());
            return retval;
        }

        public ushort Set_Current_ConfigSet(byte index)
        {
            retval = Raw_Set_Current_ConfigSet(index);
                Check("Raw_Set_Current_ConfigSet", retval, index.ToString());
            return retval;
        }

        /// <summary>
        /// The native function returns nothing, so there is no status and no Check.
        /// </summary>
        public void Set_ParametersSetSize(int len)
        {
            Raw_Set_ParametersSetSize(len);
        }

        /// <summary>
        /// The BSTR is freed immediately after the call returns, before Check runs.
        /// </summary>
        public ushort SetFilename(string filePath)
        {
            IntPtr filename = System.Runtime.InteropServices.Marshal.StringToBSTR(filePath);
            retval = Raw_Set_FileName(filename);
            System.Runtime.InteropServices.Marshal.FreeBSTR(filename);
                Check("Raw_Set_FileName", retval, filePath);

            return retval;
        }

        /// <summary>
        /// The status goes into a local variable, so retval keeps the value from the previous call.
        /// </summary>
        public ushort OpenFile(string filePath)
        {
            IntPtr filename = System.Runtime.InteropServices.Marshal.StringToBSTR(filePath);
            ushort ret = Raw_OpenFile(filename);
            Check("Raw_OpenFile", ret, filePath);
            return ret;
        }

	    public ushort SaveFile(string filePath)
        {
            IntPtr filename = System.Runtime.InteropServices.Marshal.StringToBSTR(filePath);
            ushort ret = Raw_SaveFile(filename);
            Check("Raw_SaveFile", ret, filePath);
            return ret;
        }

	    /// <summary>
	    /// Like OpenFile and SaveFile, this uses a local status and leaves retval unchanged.
	    /// </summary>
	    public ushort SetSourceType(ushort source_type)
        {
            ushort ret = Raw_SetSourceType(source_type);
            Check("Raw_SetSourceType", ret, source_type.ToString());
            return ret;
        }

	    /// <summary>
	    /// Both config-set name methods return 3 without a native call and leave their arguments
	    /// untouched.
	    /// </summary>
	    public ushort Set_ConfigSet_Name(byte index, string configSetName)
        {
            return 3;
        }

        public ushort Get_ConfigSet_Name(byte index, ref string configSetName)
        {
            return 3;
        }

        public ushort Set_OperationMode(ushort watchdog_position)
        {
            retval = Raw_Set_OperationMode(watchdog_position);
            Check("Raw_Set_OperationMode", retval, watchdog_position.ToString());
            return retval;
            
        }

        /// <summary>
        /// Returns 3 without a native call.
        /// </summary>
        public ushort Add_DeviceInfo(ushort info_type, uint value)
        {
            return 3;
        }

        /// <summary>
        /// This group of methods forwards directly to the library without Check and without
        /// touching retval or lastCheck.
        /// </summary>
        public ushort Get_FW_info(StringBuilder fileName, out IDriver.Fw_info_struct fwInfo)
        {
            return Raw_Get_FW_info(fileName, out fwInfo);
        }

        public ushort Set_base_timeout(uint timeout)
        {            
            return Raw_Set_base_timeout(timeout);
        }

        public ushort Set_num_cycles(ushort num)
        {
            return Raw_Set_num_cycles(num);
        }

        public ushort Collect_Version(ushort firstFile, out ushort endOfList, out IDriver.target_info_struct targetInfo, byte reset)
        {
            return Raw_Collect_Version(firstFile, out endOfList, out targetInfo, reset);            
        }
       
        /// <summary>
        /// filePath crosses as an ANSI string, according to the extern's default marshalling.
        /// </summary>
        public ushort Set_FW_filename(string filePath){
            return Raw_Set_FW_filename(filePath);
        }

        public ushort Get_paramerror(uint lanaddr, out byte code_err_param){
            return Raw_Get_paramerror(lanaddr, out code_err_param);            
        }

        public ushort Add_Device(uint lanaddr){
            return Raw_Add_Device(lanaddr);            
        }

	    public ushort Upload_FW(string filePath){
            return Raw_Upload_FW(filePath);
        }

        /// <summary>
        /// The bool enable becomes virType 1 or 0 before the native call.
        /// </summary>
        public ushort Set_Virtualization(int vaddr, byte vlength, byte vbitposition, bool enable)
        {
            ushort virType = (enable)?(ushort)1:(ushort)0;
            retval = Raw_Set_VirtualizationEx(vaddr, vlength, vbitposition,virType);
            Check("Set_Virtualization", retval, vaddr.ToString(), vlength.ToString(), vbitposition.ToString(), enable.ToString());
            return retval;

        }

        /// <summary>
        /// The status byte is forwarded unchanged. Its meaning is defined by the library.
        /// </summary>
        public ushort Virtualized_Variable_Control(byte status)
        {
            retval = Raw_Virtualized_Variable_Control(status);
            Check("Virtualized_Variable_Control", retval, status.ToString());
            return retval;

        }

        #endregion		

		#region Callback

        /// <summary>
        /// From here on, each method returns 3 or has an empty body, and none of them calls the
        /// library.
        /// </summary>
        public ushort Set_Variable_Stimulus(int vaddr, byte vlength, byte vbitposition, string fileName){

            return 3;        
        }

        public ushort StopService(){
            return 3;
            
        }

        public ushort AddFile(byte cleanList, string filePath, ushort fileType){

            return 3;        
        }

        public ushort Upload(){
            return 3;
        }

        public ushort Download(string FilePath, ushort FileType){
            return 3;
        }

        public ushort IsAvailable(ushort code, ref ushort available){
            return 3;
        }

	    /// <summary>
	    /// Returns 3 and leaves pco_info as the caller passed it.
	    /// </summary>
	    public ushort GetInfo(ref IDriver.pCO_info_struct pco_info){
            return 3;
        }
        
	    public ushort FatAutopZip(byte enable){
            return 3;
        }
        
	    public ushort Erase_Logs(){
            return 3;
        }
        
	    public ushort PCOSStop(ushort force){            
            return 3;
        }
        
	    /// <summary>
	    /// The body is empty, so the delegate is not registered anywhere.
	    /// </summary>
	    public void Offline_Callback(IDriver.offline_delegateMethod method){            
        }

        public ushort Memory_Occupied(ref byte percent, ref byte NMbStor){
            return 3;
        }

        public ushort Verify_File(string FilePath, ushort FileType){
            return 3;
        }

        public ushort GetAddress(ref int address){
            return 3;
        }

        public ushort Ping(string comPort, int address){
            return 3;
        }

        public ushort DontRestore(){
            return 3;
        }

        public ushort ChangeAddress(int address){
            return 3;
        }

        /********* DBG EVENT METHODS ****************/
        public ushort DebugEvent_Callback(IDriver.delegateMethod method){
            return 3;
        }

        public ushort Set_Event_Variable(int vaddr, byte vlength, byte vbitposition, byte vtype, 
                        byte vdimension, byte vsign, bool enable){
            return 3;
        }

        public ushort Event_Variable_Control(byte Status){
            return 3;
        }
        

        
        public ushort Set_DebugEvent_VarConst(int vaddr, byte vlength, byte vbitposition, byte vtype, 
            byte vdimension, byte vsign, UInt32 const1, UInt32 const2, byte comparisontype){
            return 3;
        }
        
        public ushort Set_DebugEvent_VarVar(Int32 v1addr, byte v1bitposition, Int32 v2addr, byte v2bitposition, byte vlength, byte vtype,  
            byte vdimension, byte vsign, byte comparisontype){            
            return 3;
        }
        
        public ushort Set_DebugEvent_VarChanged(int vaddr, byte vlength, byte vbitposition, byte vtype, 
            byte vdimension, byte vsign){
            return 3;
        }
        
        public ushort Set_DebugEvent_Atom(byte count, byte atomptr){
            return 3;
        }
        
        /// <summary>
        /// Sets vvalue to 0 before returning 3, as the language requires for an out parameter.
        /// </summary>
        public ushort Get_EventVariable(int vaddr, byte vlength, byte vbitposition, out UInt32 vvalue)
        {
            vvalue = 0;
            return 3;
        }    


        public ushort Nand_Upload(string filePath, byte[] fileName, ushort fileType){
            return 3;            
        }

        public ushort Nand_GetFileCount(ref ushort numFiles){
            return 3;            
        }

        public ushort Nand_GetFileName(ushort firstFile, ref ushort endOfList, ref byte[] FileName){
            return 3;
        }

        public ushort Nand_EraseFile(byte[] fileName){
            return 3;
        }

        public ushort Nand_Download(byte[] fileName, string dirPath){
            return 3;
        }

        public ushort Nand_Erase(ushort blocks_type){
            return 3;
        }


        public ushort Get_Alarm_Status(int vaddr, byte vlength, byte vbitposition, out UInt32 vvalue)
        {
            vvalue = 0;
            return 3;
        }

        public ushort Set_Alarm_Status(int vaddr, byte vlength, byte vbitposition, UInt32 vvalue)
        {
            return 3;
        }

	    /// <summary>
	    /// easy_index is set to 0 so the out parameter is assigned, and 3 is returned.
	    /// </summary>
	    public ushort Get_EasyIndex(ushort start, out ushort easy_index){
            easy_index = 0;
            return 3;
        }
        
	    public ushort Set_EasyIndex(ushort start, ushort easy_index){
            return 3;
        }
        
	    public ushort Erase_EasyIndexTable(){
            return 3;
        }
        
	    /// <summary>
	    /// The body is empty, so nrBytes has no effect.
	    /// </summary>
	    public void Set_EasyParamsSetSize(int nrBytes){
        }

        public ushort GetListModem(ushort inizio_lista, ref ushort fine_lista, ref byte[] NameModem){

            return 3;
        }
            
        public ushort RemotoInit(ushort Remoto_passwd, ushort Pco_adr, byte[] NameModem, byte[] DialNumber){
            return 3;
        }
        #endregion
	    
        #region Private methods
        /// <summary>
        /// A static field, so it holds the name of the last call that returned 0 across all Driver
        /// instances, not per instance.
        /// </summary>
        private static string lastCheck = "";
        /// <summary>
        /// Acts only on statuses 0 and 3; every other status passes through with no effect. For 3
        /// it queries the library's service status and formats a diagnostic line from the result
        /// code, service ID, progress and the comma-joined arguments.
        /// </summary>
        private void Check(string funcName, ushort retval, params string[] pars)
        {
            if (retval == 3)
            {
                ushort result_code = 0;
                ushort serviceID = 0;
                ushort progress = 0;
                // Calls the raw function rather than Get_ServiceStatus so that retval is not
                // overwritten. Every wrapper returns retval after Check, and its value must still
                // be the original status.
                ushort st = Raw_Get_ServiceStatus(ref result_code, ref serviceID, ref progress);
                if (st == 0)
                    string.Format("DRIVER: {0} Return {1} (Result:{2} ID:{3} Progress{4} Pars:{5}", funcName, retval, result_code, serviceID, progress, string.Join(",", pars));
                else
                    string.Format("DRIVER: {0} Return {1} (GetServiceStatus Fail)", funcName, retval);
            }
            else if (retval == 0)
            {
                // A status of 0 records funcName. Its value is whatever name string the calling
                // wrapper passed.
                lastCheck = funcName;
            }
        }

        #endregion
	}
}
