/*
 * Wraps a native commissioning library behind the IDriver interface. Many methods call a matching
 * Raw_ export, hand its 16-bit return code and their arguments as text to Check, and pass the code
 * back, with 0 for success and 3 as the code Check answers with a service-status query. Some
 * methods reshape data on the way: numeric versions become dotted strings, signed values are
 * masked to their bit length, and native code 2000 becomes 3. Sampling calls go to the shared
 * Monitoring.Monitor instead of the library. Set_Communication_Protocol stores the chosen protocol
 * only after a successful call.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Collections;
using static DriverEvdEvo.Monitoring;
using IDriver;

namespace DriverEvdEvo
{
	/// <summary>
	/// An instance holds the last native return code and the accepted protocol. The DllImport
	/// functions are static and Monitor comes from a static import, so every Driver instance works
	/// against the same native library and the same Monitor.
	/// </summary>
	public class Driver : IDriver.IDriver
	{
        /// <summary>
        /// Every DllImport in this class binds to this library name, so changing it redirects all
        /// native calls at once.
        /// </summary>
        public const string DLLNAME = "Commissioning_EvdEvo.dll";

        /// <summary>
        /// Each wrapper that uses it overwrites it before calling Check, so it describes only the
        /// most recent of those calls.
        /// </summary>
        private ushort retval; //valore di ritorno delle funzioni
        /// <summary>
        /// Updated only when Set_Communication_Protocol gets 0 back, so after a failed switch it
        /// still holds the previously accepted protocol, or 0 if none was accepted.
        /// </summary>
        private ushort protocolID; //id del protocollo usato da SetCommunicationProtocol
        Hashtable htable=new Hashtable(); //variables collected

        /*
         * Constructor
         */
		public Driver()
		{
            
		}

        /*
         * Loopback_Get
         */
        [DllImport(DLLNAME)]
        public static extern ushort Raw_Loopback_Get(out uint vvalue, out byte vlength, out byte vbitposition);
        /// <summary>
        /// The three out values come straight from the native call and the native code is returned
        /// unchanged.
        /// </summary>
        public ushort Loopback_Get(out uint vvalue, out byte vlength, out byte vbitposition)
        {
            retval = Raw_Loopback_Get(out vvalue, out vlength, out vbitposition);
            // Check runs after the call so it logs the values the library wrote.
            Check("Raw_Loopback_Get", retval, vvalue.ToString(), vlength.ToString(), vbitposition.ToString());
            return retval;
        }

        /*
         * Loopback_Set
         */
        [DllImport(DLLNAME)]
        public static extern ushort Raw_Loopback_Set(uint vvalue, byte vlength, byte vbitposition);
        /// <summary>
        /// The write direction of Loopback_Get: the value, its length and its bit position go to
        /// the library as given, and the result is checked and returned.
        /// </summary>
        public ushort Loopback_Set(uint vvalue, byte vlength, byte vbitposition)
        {
            retval = Raw_Loopback_Set(vvalue, vlength, vbitposition);
            Check("Raw_Loopback_Set", retval, vvalue.ToString(), vlength.ToString(), vbitposition.ToString());
            return retval;
        }

        /*
         * Get_Driver_Version
         */
        [DllImport(DLLNAME)]
        public static extern ushort Raw_Get_Driver_Version(ref ushort version);
        /// <summary>
        /// On success the native number is written in decimal with a dot before its last digit, so
        /// 123 becomes "12.3" and a single digit such as 5 becomes ".5". On a non-zero code the
        /// version argument keeps whatever the caller passed in, and Check receives that value.
        /// </summary>
        public ushort Get_Driver_Version(ref string version)
        {
            ushort ver = 0;
            string tmp;
            retval = Raw_Get_Driver_Version(ref ver);
            if (retval == 0)
            {
                tmp = Convert.ToString(ver);
                // Both Substring calls work on the same decimal text: the first takes all but the
                // last digit and the second takes only the last digit.
                version = tmp.Substring(0, tmp.Length - 1) + "." + Convert.ToString(ver).Substring(tmp.Length - 1, 1);  
            }
            Check("Raw_Get_Driver_Version", retval, version);
            return retval;
        }

        /*
         * Get_Converter_Version
         */
        [DllImport(DLLNAME)]
        public static extern ushort Raw_Get_Converter_Version(ref ushort version);
        /// <summary>
        /// Formats the converter number exactly as Get_Driver_Version does, so 20 becomes "2.0". A
        /// failure leaves version as the caller passed it.
        /// </summary>
        public ushort Get_Converter_Version(ref string version)
        {
            ushort ver = 0;
            string tmp;
            retval = Raw_Get_Converter_Version(ref ver);
            if (retval == 0)
            {
                tmp = Convert.ToString(ver);
                version = tmp.Substring(0, tmp.Length - 1) + "." + Convert.ToString(ver).Substring(tmp.Length - 1, 1);
            }
            Check("Raw_Get_Converter_Version", retval, version);
            return retval;
        }

        /*
         * Is_Service_Available
         */
        [DllImport(DLLNAME)]
        public static extern bool Raw_Is_Service_Available(ushort serviceId, ushort protId);
        /// <summary>
        /// Returns the native answer directly, without Check and without touching retval.
        /// </summary>
        public bool Is_Service_Available(ushort serviceId, ushort protId)
        {
            return Raw_Is_Service_Available(serviceId, protId);
        }

        public bool Is_Function_Available(ushort serviceId, ushort protId)
        {
            return false;
        }

        /*
         * Is_Communication_Protocol_Available
         */
        [DllImport(DLLNAME)]
        public static extern bool Raw_Is_Communication_Protocol_Available(ushort protId);
        /// <summary>
        /// Like Is_Service_Available, this is a plain pass-through with no logging.
        /// </summary>
        public bool Is_Communication_Protocol_Available(ushort protId)
        {
            return Raw_Is_Communication_Protocol_Available(protId);
        }

        /*
         * Get_ServiceStatus
         */
        [DllImport(DLLNAME)]
        public static extern ushort Raw_Get_ServiceStatus(ref ushort result_code, ref ushort serviceID, ref ushort progress); 
        /// <summary>
        /// Fills the three ref arguments from the library and bypasses Check. When a wrapper sees
        /// code 3, Check calls Raw_Get_ServiceStatus itself rather than going through this method.
        /// </summary>
        public ushort Get_ServiceStatus(ref ushort result_code, ref ushort serviceID, ref ushort progress)
        {
            retval = Raw_Get_ServiceStatus(ref result_code, ref serviceID, ref progress);
            return retval;
        }

        /*
         * Set_Communication_Protocol
         */ 
        [DllImport(DLLNAME)]
        public static extern ushort Raw_Set_Communication_Protocol(ushort protId);
        public ushort Set_Communication_Protocol(ushort protId)
        {
            retval = Raw_Set_Communication_Protocol(protId);
            // Only a 0 result records protId, so protocolID tracks the last protocol the library
            // accepted.
            if (retval == (ushort)0)
            {
                protocolID = protId;
            }
            Check("Raw_Set_Communication_Protocol", retval, protId.ToString());
            return retval;   
        }

        /*
         * Connect_Device
         */
        [DllImport(DLLNAME)]
        public static extern ushort Raw_Connect_Device(IntPtr comPort, IntPtr password, ushort size, ushort count, uint lanaddr, uint iniBaud);
        /// <summary>
        /// The port string is passed to the library as a BSTR. The password is passed as a raw
        /// unmanaged buffer of size bytes, so the size argument decides how many bytes the library
        /// gets through that pointer.
        /// </summary>
        public ushort Connect_Device(string comPort, string password, ushort size, ushort count, uint lanaddr, uint iniBaud, byte longSpace)
        {
            IntPtr port = Marshal.StringToBSTR(comPort);
            IntPtr pass = Marshal.AllocHGlobal((int)size);
            // Only the 2-byte case fills the buffer, storing the password text parsed as a 16-bit
            // number, so "1234" is written as 1234. Convert.ToInt16 throws before the native call
            // for text that is not a number or is outside the short range, such as "40000".
            if (size == 2)
                Marshal.WriteInt16(pass, Convert.ToInt16(password));
            
            retval = Raw_Connect_Device(port, pass, size, count, lanaddr, iniBaud);
            Check("Raw_Connect_Device", retval, comPort, password, size.ToString(),
                count.ToString(), lanaddr.ToString(), iniBaud.ToString());
            return retval;
        }

        /*
         * Disconnect_Device
         */
        [DllImport(DLLNAME)]
        public static extern ushort Raw_Disconnect_Device(uint lanaddr, bool force);
        /// <summary>
        /// The device address and the force flag are forwarded unchanged, and the native code is
        /// checked and returned.
        /// </summary>
        public ushort Disconnect_Device(uint lanaddr, bool force)
        {
            retval = Raw_Disconnect_Device(lanaddr, force);
            Check("Raw_Disconnect_Device", retval, lanaddr.ToString(), force.ToString());
            return retval;
        }

        /*
         * Select_Device
         */
        [DllImport(DLLNAME)]
        public static extern ushort Raw_Select_Device(uint lanaddr);
        /// <summary>
        /// Check receives "Select_Device" rather than the Raw_ name, so after a success lastCheck
        /// holds that name.
        /// </summary>
        public ushort Select_Device(uint lanaddr)
        {
            retval = Raw_Select_Device(lanaddr);
            Check("Select_Device", retval, lanaddr.ToString());
            return retval;
        }

        /*
         * Msg_callback
         */
        [DllImport(DLLNAME, EntryPoint = "Raw_Set_Msg_Callback")]
        public static extern void Raw_Msg_Callback(param_delegateMethod param_method);
        /// <summary>
        /// The delegate reaches the native export Raw_Set_Msg_Callback through the EntryPoint
        /// above. No return code comes back and there is no Check. Under standard interop rules,
        /// the delegate must stay referenced for as long as native code may call it, and this
        /// method keeps no reference of its own.
        /// </summary>
        public void Msg_Callback(param_delegateMethod param_method)
        {
            Raw_Msg_Callback(param_method);
            
        }

        /*
         * Set_LogFileName
         */
        [DllImport(DLLNAME)]
        public static extern void Raw_Set_LogFilename(char[] filename);
        public void Set_LogFileName(string path)
        {
            // The path is sent as a character array with a terminating zero added here.
            char[] path2 = (path + "\0").ToCharArray();
            Raw_Set_LogFilename(path2);
        }

        /*
         * Get_Firmware_Version
         */
        [DllImport(DLLNAME)]
        public static extern ushort Raw_Get_Firmware_Version(ref ushort version);
        /// <summary>
        /// Keeps only the first and the last decimal digit of the native number, so 45 becomes
        /// "4.5". A single digit is padded first, so 7 becomes "07" and then "0.7".
        /// </summary>
        public ushort Get_Firmware_Version(ref string version)
        {
            ushort ver = 0;
            string tmp;
            retval = Raw_Get_Firmware_Version(ref ver);
            if (retval == 0)
            {
                tmp = Convert.ToString(ver);
                if (tmp.Length < 2)
                    tmp = "0" + tmp;
                version = tmp.Substring(0, 1) + "." + tmp.Substring(tmp.Length - 1, 1);
            }
            Check("Raw_Get_Firmware_Version", retval, version);
            return retval;
        }

    
        /*
         * Get_Firmware_Manifest
         */
        [DllImport(DLLNAME)]
        public static extern ushort Raw_Get_Firmware_Manifest(ref ushort manifest);
        /// <summary>
        /// Formats like Get_Driver_Version, with a dot before the last decimal digit, so 301
        /// becomes "30.1". On failure manifest keeps its incoming value.
        /// </summary>
        public ushort Get_Firmware_Manifest(ref string manifest)
        {
            ushort man = 0;
            string tmp;
            retval = Raw_Get_Firmware_Manifest(ref man);
            if (retval == 0)
            {
                tmp = Convert.ToString(man);
                manifest = tmp.Substring(0, tmp.Length - 1) + "." + Convert.ToString(man).Substring(tmp.Length - 1, 1);
            }
            Check("Raw_Get_Firmware_Manifest", retval, manifest);
            return retval;
        }


        /*
         * Get_Hardware_type
         */
        [DllImport(DLLNAME)]
        public static extern ushort Raw_Get_Hardware_Type(ref ushort type);
        /// <summary>
        /// On success the hardware type is the plain decimal text of the native number, so 12
        /// becomes "12". On failure type keeps its incoming value, and that value is what Check
        /// logs.
        /// </summary>
        public ushort Get_Hardware_Type(ref string type)
        {
            ushort ty = 0;
            retval = Raw_Get_Hardware_Type(ref ty);
            if (retval == 0)
            {
                type = Convert.ToString(ty);
            }
            Check("Raw_Get_Hardware_Type", retval, type);
            return retval;
        }


        /*
         * Get_DataBase_Version
         */
        public ushort Get_Database_Version(ref string version)
        {
            return 3;
        }


        /*
         * Stop_Application
         */
        [DllImport(DLLNAME)]
        private static extern ushort Raw_Stop_Application();
        public ushort Stop_Application()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /*
         * Step_Application
         */
        [DllImport(DLLNAME)]
        private static extern ushort Raw_Step_Application();
        public ushort Step_Application()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /*
         * Restart_Application
         */
        [DllImport(DLLNAME)]
        private static extern ushort Raw_Restart_Application();
        public ushort Restart_Application()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /*
         * Get_Variable
         */
        [DllImport(DLLNAME)]
        public static extern ushort Raw_Get_Variable(int vaddr, byte vlength, byte vbitposition, out uint vvalue);
        public ushort Get_Variable(int vaddr, byte vlength, byte vbitposition, bool signed, out uint vvalue)
        {
            vvalue = 0;
            return 3;
        }

        /*
         * Get_VariableEx
         */
        [DllImport(DLLNAME)]
        public static extern ushort Raw_Get_VariableEx(int vaddr, byte vlength, byte vbitposition, byte vDimension, out uint vvalue);
        /// <summary>
        /// Reads into a local and copies it to vvalue only after Check, so the logged value and the
        /// returned one match. The signed flag appears only in the log and is not passed to the
        /// native call.
        /// </summary>
        public ushort Get_VariableEx(int vaddr, byte vlength, byte vbitposition, byte vdimension, bool signed, out uint vvalue)
        {
            uint value;
            retval = Raw_Get_VariableEx(vaddr, vlength, vbitposition, vdimension, out value);
            Check("Raw_Get_VariableEx", retval, vaddr.ToString(), vlength.ToString(), vbitposition.ToString(), vdimension.ToString(),
                signed.ToString(), value.ToString());
            vvalue = value;
            return retval;
        }

        /*
         * Set_Variable
         */
        [DllImport(DLLNAME)]
        public static extern ushort Raw_Set_Variable(int vaddr, byte vlength, byte vbitposition, uint vvalue);
        public ushort Set_Variable(int vaddr, byte vlength, byte vbitposition, bool signed, uint vvalue)
        {
            return 3;
        }

        /*
         * Set_VariableEx
         */
        [DllImport(DLLNAME)]
        public static extern ushort Raw_Set_VariableEx(int vaddr, byte vlength, byte vbitposition, byte vDimension, uint vvalue);
        /// <summary>
        /// For signed values the 32-bit pattern is cut to the variable's bit length before it is
        /// sent. With vlength 8, -1 passed as 0xFFFFFFFF goes out as 0xFF (255); with vlength 16 it
        /// goes out as 0xFFFF; any other length is sent whole. Unsigned values are always sent
        /// unchanged.
        /// </summary>
        public ushort Set_VariableEx(int vaddr, byte vlength, byte vbitposition, byte vdimension, bool signed, uint vvalue)
        {
            uint value = 0;
            if (signed == true)
            {
                switch (vlength)
                {
                    case 8:
                        value = (byte)vvalue;
                        break;
                    case 16:
                        value = (ushort)vvalue;
                        break;
                    default:
                        value = vvalue;
                        break;
                }
            }
            else
            {
                value = vvalue;
            }

            retval = Raw_Set_VariableEx(vaddr, vlength, vbitposition, vdimension, value);
            // Check logs the caller's vvalue, not the masked value that was actually sent.
            Check("Raw_Set_VariableEx", retval, vaddr.ToString(), vlength.ToString(), vbitposition.ToString(),
                vdimension.ToString(), signed.ToString(), vvalue.ToString());
            return retval;
        }

        /*
         * Flush_Variables
         */
        [DllImport(DLLNAME)]
        public static extern ushort Raw_Flush_Variables();
        public ushort Flush_Variables()
        {
            retval = Raw_Flush_Variables();
            Check("Raw_Flush_Variables", retval);
            return retval;
        }

        /*
         * Set_SampleTime
         */
        public ushort Set_SampleTime(int sampleTime)
        {
            // The sample time is handled by Monitoring.Monitor, not by the library. Its true or
            // false answer becomes 0 or 3, matching the success and failure codes the native
            // wrappers return.
            if (Monitoring.Monitor.SetSampleTime(sampleTime))
                return 0;
            else
                return 3;
        }

        /*
         * Set_Sampled_Variable
         */
        public ushort Set_Sampled_Variable(int vaddr, byte vlength, byte vbitposition, bool enable)
        {
            // Adds or removes the variable in the Monitor, identified by address, bit position and
            // length. Both branches return 0 whatever the Monitor does.
            if(enable)
                Monitor.AddVar(vaddr, vbitposition, vlength);
            else
                Monitor.RemoveVar(vaddr, vbitposition, vlength);
            return 0;
        }


        
        /*
         * Sampled_Variable_Callback
         */
        public void Sampled_Variable_Callback(delegateMethod method)
        {
            // The delegate is stored by the Monitor rather than registered with the native
            // library.
            Monitor.SetCallback(method);
        }



        /*
         * Sampled_Variable_Control
         */
        [DllImport(DLLNAME)]
        public static extern ushort Raw_Sampled_Variable_Control(byte status);
        public ushort Sampled_Variable_Control(byte status)
        {
            // Status 1, 2 and 3 switch the Monitor to Start, Stop and Reset. Any other status sets
            // no mode, and the result is 0 in every case.
            switch (status)
            {
                case 1:
                    Monitor.SetMode(MonitorMode.Start);
                    break;
                case 2:
                    Monitor.SetMode(MonitorMode.Stop);
                    break;
                case 3:
                    Monitor.SetMode(MonitorMode.Reset);
                    break;
            }
            return 0;
        }

        /*
         * Get_Sampled_Variable
         */
        [DllImport(DLLNAME, EntryPoint = "Raw_Get_Sampled_Variable")]
        public static extern ushort Raw_Get_SampledVariable(int vaddr, byte vlength, byte vbitposition, out uint vvalue);
        public ushort Get_Sampled_Variable(int vaddr, byte vlength, byte vbitposition, out uint vvalue)
        {
            vvalue = 0;
            return 3;
        }

        /*
         * Get_Sampled_VariableEx
         */
        public ushort Get_Sampled_VariableEx(int vaddr, byte vlength, byte vbitposition, byte vdimension, bool signed, out uint vvalue)
        {
            // A sampled read uses a direct variable read through Get_VariableEx, with the same
            // native call and Check logging.
            return this.Get_VariableEx(vaddr, vlength, vbitposition, vdimension, signed, out vvalue);
        }


        /*
         * Nuove funzioni : Virtualizzazione,Visibility, Attribute
         */

        /*
         * Set_VirtualizationEx
         */
        [DllImport(DLLNAME)]
        private static extern ushort Raw_Set_VirtualizationEx(int vaddr, byte vlength, byte vbitposition, ushort virType);
        //virType ( 0 - NON_VIRTUALIZZATA, 1 - VIRTUALIZZATA )

        /*
         * Set_Virtualization
         */
        public ushort Set_Virtualization(int vaddr, byte vlength, byte vbitposition,bool enable)
        {
            // true maps to 1 and false to 0 for the native virtualization argument.
            ushort type = enable?(ushort)1:(ushort)0;
            retval = Raw_Set_VirtualizationEx(vaddr, vlength, vbitposition, type);
            // Check receives the C# method name, so after a success lastCheck holds
            // "Set_Virtualization".
            Check("Set_Virtualization", retval, vaddr.ToString(), vlength.ToString(), vbitposition.ToString(),enable.ToString());
            return retval;
        }

        /*
         * Virtualized_Variable_Control
         */
        [DllImport(DLLNAME)]
        private static extern ushort Raw_Virtualized_Variable_Control(byte Status);
        public ushort Virtualized_Variable_Control(byte status)
        {
            retval=Raw_Virtualized_Variable_Control(status);
            Check("Virtualized_Variable_Control", retval, status.ToString());
            return retval;
        }


        /*
         * Get_Visibility
         */
        [DllImport(DLLNAME)]
        public static extern ushort Raw_Get_Visibility(int vaddr, byte vlength, byte vbitposition, out ushort vvisibility);
        /// <summary>
        /// Native code 2000 is reported to the caller as 3. Check still sees the original 2000, so
        /// for that code it neither queries the service status nor updates lastCheck.
        /// </summary>
        public ushort Get_Visibility(int vaddr, byte vlength, byte vbitposition, out ushort vvisibility)
        {   
            retval = Raw_Get_Visibility(vaddr, vlength, vbitposition, out vvisibility);
            Check("Raw_Get_Visibility", retval, vaddr.ToString(), vlength.ToString(), vbitposition.ToString(), vvisibility.ToString());
            if (retval==2000)
                return 3;
            else
                return retval;

        }

        /*
         * Set_Visibility
         */
        [DllImport(DLLNAME)]
        public static extern ushort Raw_Set_Visibility(int vaddr, byte vlength, byte vbitposition, ushort vvisibility);
        /// <summary>
        /// Values above 3 return 0 without reaching the library or Check, so only 0 to 3 are ever
        /// sent. For example, 4 returns 0 and changes nothing.
        /// </summary>
        public ushort Set_Visibility(int vaddr, byte vlength, byte vbitposition, ushort vvisibility)
        {
            if (vvisibility > 3 || vvisibility < 0)
                return 0;
            
            retval = Raw_Set_Visibility(vaddr, vlength, vbitposition, vvisibility);
            Check("Raw_Set_Visibility", retval, vaddr.ToString(), vlength.ToString(), vbitposition.ToString(), vvisibility.ToString());
            return retval;

        }

        /*
         * Get_Attribute
         */
        [DllImport(DLLNAME)]
        public static extern ushort Raw_Get_Attribute(int vaddr, byte vlength, byte vbitposition, out ushort vvalue);
        /// <summary>
        /// Passes the native attribute through unchanged; Get_Uploadability builds on this call.
        /// </summary>
        public ushort Get_Attribute(int vaddr, byte vlength, byte vbitposition, out ushort vattribute)
        {
            retval = Raw_Get_Attribute(vaddr, vlength, vbitposition, out vattribute);
            Check("Raw_Get_Attribute", retval, vaddr.ToString(), vlength.ToString(), vbitposition.ToString(), vattribute.ToString());
            return retval;

        }

        /*
         * Set_Attribute
         */
        [DllImport(DLLNAME)]
        public static extern ushort Raw_Set_Attribute(int vaddr, byte vlength, byte vbitposition, ushort vuploadability);
        /// <summary>
        /// Set_Uploadability writes through this method, so uploadability is stored as the
        /// variable's attribute.
        /// </summary>
        public ushort Set_Attribute(int vaddr, byte vlength, byte vbitposition, ushort vattribute)
        {
            retval = Raw_Set_Attribute(vaddr, vlength, vbitposition, vattribute);
            Check("Raw_Set_Attribute", retval, vaddr.ToString(), vlength.ToString(), vbitposition.ToString(), vattribute.ToString());
            return retval;
        }
        
         /*
         * Get_Uploadability
         */
        public ushort Get_Uploadability(int vaddr, byte vlength, byte vbitposition, out ushort vuploadability)
        {
            // Uploadability is read as the attribute. As in Get_Visibility, native 2000 becomes 3
            // for the caller, while Get_Attribute's own Check has already run with 2000.
            retval = this.Get_Attribute(vaddr, vlength, vbitposition, out vuploadability);
            if (retval == 2000)
                return 3;
            else
                return retval;
        }

        /*
         * Set_Uploadability
         */

        public ushort Set_Uploadability(int vaddr, byte vlength, byte vbitposition, ushort vuploadability)
        {
            // Only 0 or 1 reach Set_Attribute, and larger values return 0 without any call. There
            // is no Check here because Set_Attribute already runs one.
            if (vuploadability > 1 || vuploadability < 0)
                return 0;

            retval = this.Set_Attribute(vaddr, vlength, vbitposition, vuploadability);
            return retval;
        }

        /*
         * InitDLL
         */
        [DllImport(DLLNAME)]
        public static extern void Raw_InitDLL();
        public void InitDLL()
        {
        }

       

        /*
         * Set_Checksum_Position
         */
        [DllImport(DLLNAME)]
        public static extern ushort Raw_Set_Checksum_Position(int start_params_addr, int params_length, int checksum_addr, byte checksum_length);
        /// <summary>
        /// The four checksum layout values are forwarded unchanged: where the parameters start,
        /// their length, where the checksum sits and its length.
        /// </summary>
        public ushort Set_Checksum_Position(int start_params_addr, int params_length, int checksum_addr, byte checksum_length)
        {
            retval = Raw_Set_Checksum_Position(start_params_addr, params_length, checksum_addr, checksum_length);
            Check("Raw_Set_Checksum_Position", retval, start_params_addr.ToString(), params_length.ToString(), checksum_addr.ToString(), checksum_length.ToString());
            return retval;

        }

        /*
         * Reset_Checksum_Position
         */
        [DllImport(DLLNAME)]
        public static extern ushort Raw_Reset_Checksum_Position();
        public ushort Reset_Checksum_Position()
        {
            retval = Raw_Reset_Checksum_Position();
            Check("Raw_Reset_Checksum_Position", retval);
            return retval;
        }
        

        /*
         * ReadAndVerifyChecksum
         */
        [DllImport(DLLNAME)]
        public static extern ushort Raw_ReadAndVerifyChecksum();
        public ushort ReadAndVerifyChecksum()
        {
            retval = Raw_ReadAndVerifyChecksum();
            Check("Raw_ReadAndVerifyChecksum", retval);
            return retval;
        }

        /*
         * Set_FunctionType
         */
        public ushort Set_FunctionType(int vaddr, byte vlength, byte vbitposition, byte accessLevel)
        {
            return 3;
        }
        
        /*
         * Get_Num_ConfigSet
         */
        [DllImport(DLLNAME)]
        public static extern ushort Raw_Get_Num_ConfigSet(out byte maxNum);
        /// <summary>
        /// maxNum is logged after the call, so Check sees the value the library wrote.
        /// </summary>
        public ushort Get_Num_ConfigSet(out byte maxNum)
        {
            retval = Raw_Get_Num_ConfigSet(out maxNum);
            Check("Raw_Get_Num_ConfigSet", retval, maxNum.ToString());
            return retval;
        }

        /*
         * Set_Current_ConfigSet
         */
        [DllImport(DLLNAME)]
        public static extern ushort Raw_Set_Current_ConfigSet(byte index);
        public ushort Set_Current_ConfigSet(byte index)
        {
            retval = Raw_Set_Current_ConfigSet(index);
            Check("Raw_Set_Current_ConfigSet", retval, index.ToString());
            return retval;
        }
        
        /*
         * Set_ParametersSetSize
         */
        [DllImport(DLLNAME)]
        public static extern void Raw_Set_ParametersSetSize(int len);
        /// <summary>
        /// No return code comes back; the length goes straight to the library without Check.
        /// </summary>
        public void Set_ParametersSetSize(int len)
        {
            Raw_Set_ParametersSetSize(len);
        }
        
       
        /*
         * SetFilename
         */
        [DllImport(DLLNAME)]
        public static extern ushort Raw_Set_FileName(IntPtr filePath);
        /// <summary>
        /// The path is copied into a BSTR for the native call and freed right after it. Check then
        /// logs the managed string, which is unaffected by the free.
        /// </summary>
        public ushort SetFilename(string filePath)
        {
            IntPtr path = System.Runtime.InteropServices.Marshal.StringToBSTR(filePath);
            retval = Raw_Set_FileName(path);
            Marshal.FreeBSTR(path);
            Check("Raw_Set_FileName", retval, filePath);
            return retval;
        }

        /*
         * OpenFile
         */
        [DllImport(DLLNAME)]
        public static extern ushort Raw_OpenFile(IntPtr filePath);
        public ushort OpenFile(string filePath)
        {
            return 3;
        }


        /*
         * SaveFile
         */
        [DllImport(DLLNAME)]
        public static extern ushort Raw_SaveFile(IntPtr filePath);
        /// <summary>
        /// Keeps the code in a local rather than in retval, so after this call retval still holds
        /// the previous wrapper's code. The BSTR is freed before Check, as in SetFilename.
        /// </summary>
        public ushort SaveFile(string filePath)
        {
            IntPtr path = Marshal.StringToBSTR(filePath);
            ushort result = Raw_SaveFile(path);
            Marshal.FreeBSTR(path);
            Check("Raw_SaveFile", result, filePath);
            return result;
        }


        /*
         * SetSourceType
         */
        [DllImport(DLLNAME)]
        public static extern ushort Raw_SetSourceType(ushort source_type);
        public ushort SetSourceType(ushort source_type)
        {
            return 3;
        }

        /*
         * Set_ConfigSet_Name
         */
        public ushort Set_ConfigSet_Name(byte index, string configSetName)
        {
            return 3;
        }

        /*
         * Get_ConfigSet_Name
         */
        public ushort Get_ConfigSet_Name(byte index, ref string configSetName)
        {
            return 3;
        }
        
        /*
         * Set_OperationMode
         */
        [DllImport(DLLNAME)]
        public static extern ushort Raw_Set_OperationMode(ushort watchdog_position);
        /// <summary>
        /// The value is forwarded unchanged and logged as text by Check.
        /// </summary>
        public ushort Set_OperationMode(ushort watchdog_position)
        {
            retval = Raw_Set_OperationMode(watchdog_position);
            Check("Raw_Set_OperationMode", retval, watchdog_position.ToString());
            return retval;
        }
        
        /*
         * Add_DeviceInfo
         */
        public ushort Add_DeviceInfo(ushort info_type, uint value)
        {
            return 3;
        }

        /*
         * Get_FW_info
         */
        [DllImport(DLLNAME)]
        public static extern ushort Raw_Get_FW_info(StringBuilder fileName, out Fw_info_struct fwInfo);
        /// <summary>
        /// A pure pass-through: the StringBuilder and the struct are marshaled by the runtime, and
        /// the native code is returned without Check or retval.
        /// </summary>
        public ushort Get_FW_info(StringBuilder fileName, out Fw_info_struct fwInfo)
        {
            return Raw_Get_FW_info(fileName, out fwInfo);
        }

        /*
         * Set_base_timeout
         */
        [DllImport(DLLNAME)]
        public static extern ushort Raw_Set_base_timeout(uint timeout);
        public ushort Set_base_timeout(uint timeout)
        {
            // Forwarded unchanged, with no Check.
            return Raw_Set_base_timeout(timeout);
        }
        
        /*
         * Set_num_cycles
         */
        [DllImport(DLLNAME)]
        public static extern ushort Raw_Set_num_cycles(ushort num);
        public ushort Set_num_cycles(ushort num)
        {
            return Raw_Set_num_cycles(num);
        }
        
        /*
         * Collect_Version
         */
        [DllImport(DLLNAME)]
        public static extern ushort Raw_Collect_Version(ushort firstFile, out ushort endOfList, out target_info_struct targetInfo, byte reset);
        /// <summary>
        /// firstFile and reset are forwarded, endOfList and targetInfo are filled by the native
        /// call, and nothing is logged.
        /// </summary>
        public ushort Collect_Version(ushort firstFile, out ushort endOfList, out target_info_struct targetInfo, byte reset)
        {
            return Raw_Collect_Version(firstFile, out endOfList, out targetInfo, reset);
        }

        /*
         * Set_FW_filename
         */
        [DllImport(DLLNAME)]
        public static extern ushort Raw_Set_FW_filename(string filePath);
        public ushort Set_FW_filename(string filePath)
        {
            // The path uses default DllImport string marshaling here, unlike SetFilename and
            // SaveFile, which build a BSTR by hand.
            return Raw_Set_FW_filename(filePath);
        }
        
        /*
         * Get_paramerror
         */
        [DllImport(DLLNAME)]
        public static extern ushort Raw_Get_paramerror(uint lanaddr, out byte code_err_param);
        public ushort Get_paramerror(uint lanaddr, out byte code_err_param)
        {
            // Forwards the device address and returns the native code; code_err_param is filled by
            // the library.
            return Raw_Get_paramerror(lanaddr, out code_err_param);
        }
        
        /*
         * Add_Device
         */
        [DllImport(DLLNAME)]
        public static extern ushort Raw_Add_Device(uint lanaddr);
        public ushort Add_Device(uint lanaddr)
        {
            return Raw_Add_Device(lanaddr);
        }

        /*
         * Upload_FW
         */
        [DllImport(DLLNAME)]
        public static extern ushort Raw_Upload_FW(string filePath);
        public ushort Upload_FW(string filePath)
        {
            // Uses the same default string marshaling as Set_FW_filename, with no Check.
            return (Raw_Upload_FW(filePath));
        }
        
        /*
         * Set_Variable_Stimulus
         */
        public ushort Set_Variable_Stimulus(int vaddr, byte vlength, byte vbitposition, string fileName)
        {
            return 3;
            
        }

        /*
         * StopService
         */
        public ushort StopService()
        {
            return 3;
        }

        /*
         * AddFile
         */
        public ushort AddFile(byte cleanList, string filePath, ushort fileType)
        {
            return 3;
        }

        /*
         * Upload
         */
        public ushort Upload()
        {
            return 3;
        }

        /*
         * Download
         */
        public ushort Download(string FilePath, ushort FileType)
        {
            return 3;
        }


        /*
         * IsAvailable
         */
        public ushort IsAvailable(ushort code, ref ushort available)
        {
            return 3;
        }

        /*
         * GetInfo
         */
        public ushort GetInfo(ref pCO_info_struct pco_info)
        {
            return 3;
        }

        /*
         * FatAutopZip
         */
        public ushort FatAutopZip(byte enable)
        {
            return 3;
        }

        /*
         * Erase_Logs
         */
        public ushort Erase_Logs()
        {
            return 3;
        }

        /*
         * PCOSStop
         */
        public ushort PCOSStop(ushort force)
        {
            return 3;
        }

       

        /*
         * Offline_Callback
         */
        [DllImport(DLLNAME)]
        private static extern void Raw_Offline_Callback(offline_delegateMethod method);
        public void Offline_Callback(offline_delegateMethod method)
        {
        }

        /*
         * Memory_Occupied
         */
        public ushort Memory_Occupied(ref byte percent, ref byte NMbStor)
        {
            return 3;
        }


        /*
         * Verify_File
         */
        public ushort Verify_File(string FilePath, ushort FileType)
        {
            return 3;
        }


        /*
         * GetAddress
         */

        public ushort GetAddress(ref int address)
        {
            return 3;
        }


        /*
         * Ping
         */
        public ushort Ping(string comPort, int address)
        {
            return 3;
        }


        /*
         * DontRestore
         */
        public ushort DontRestore()
        {
            return 3;
        }


        /*
         * ChangeAddress
         */
        public ushort ChangeAddress(int address)
        {
            return 3;
        }

        /*
         * Debug Event
         */
        public ushort DebugEvent_Callback(delegateMethod method)
        {
             return 3;
        }

        public ushort Set_Event_Variable(int vaddr, byte vlength, byte vbitposition, byte vtype, byte vdimension, byte vsign, bool enable)
        {
            return 3;
        }

        public ushort Event_Variable_Control(byte Status)
        {
            return 3;
        }

        public ushort Set_DebugEvent_VarConst(int vaddr, byte vlength, byte vbitposition, byte vtype, byte vdimension, byte vsign, uint const1, uint const2, byte comparisontype)
        {
            return 3;
        }

        public ushort Set_DebugEvent_VarVar(int v1addr, byte v1bitposition, int v2addr, byte v2bitposition, byte vlength, byte vtype, byte vdimension, byte vsign, byte comparisontype)
        {
            return 3;
        }

        public ushort Set_DebugEvent_VarChanged(int vaddr, byte vlength, byte vbitposition, byte vtype, byte vdimension, byte vsign)
        {
            return 3;
        }

        public ushort Set_DebugEvent_Atom(byte count, byte atomptr)
        {
            return 3;
        }

        public ushort Get_EventVariable(int vaddr, byte vlength, byte vbitposition, out uint vvalue)
        {
            vvalue = 0;
            return 3;
        }

        /*
         * Nand_Upload
         */
        public ushort Nand_Upload(string filePath, byte [] fileName, ushort fileType)
        {
            return 3;
        }

        /*
         * Nand_GetFileCount
         */
         public ushort Nand_GetFileCount(ref ushort numFiles)
        {
            return 3;
        }

        /*
         * Nand_GetFileName
         */
        public ushort Nand_GetFileName(ushort firstFile, ref ushort endOfList, ref byte [] FileName)
        {
            return 3;
        }

        /*
         * Nand_EraseFile
         */
        public ushort Nand_EraseFile(byte [] fileName)
        {
            return 3;
        }

        /*
         * Nand_Download
         */
        public ushort Nand_Download(byte [] fileName, string dirPath)
        {
            return 3;
        }

        /*
         * Nand_Erase
         */
        public ushort Nand_Erase(ushort blocks_type)
        {
            return 3;
        }

        /*
         * Get_Alarm_Status
         */
        public ushort Get_Alarm_Status(int vaddr, byte vlength, byte vbitposition, out uint vvalue)
        {
            vvalue = 0;
            return 3;
        }


        /*
         * Set_Alarm_Status
         */
        public ushort Set_Alarm_Status(int vaddr, byte vlength, byte vbitposition, uint vvalue)
        {
            return 3;
        }

        /*
         * Get_EasyIndex
         */
        public ushort Get_EasyIndex(ushort start, out ushort easy_index)
        {
            easy_index = 0;
            return 3;
        }

        /*
         * Set_EasyIndex
         */
        public ushort Set_EasyIndex(ushort start, ushort easy_index)
        {
            return 3;
        }

        /*
         * Erase_EasyIndexTable
         */
        public ushort Erase_EasyIndexTable()
        {
            return 3;
        }

        /*
         * Set_EasyParamsSetSize
         */
        public void  Set_EasyParamsSetSize(int nrBytes)
        {
        }

        /*
         * GetListModem
         */
        public ushort GetListModem(ushort inizio_lista, ref ushort fine_lista, ref byte[]  NameModem)
        {
            return 3;
        }

        /*
         * RemotoInit
         */
        public ushort RemotoInit(ushort Remoto_passwd, ushort Pco_adr, byte [] NameModem, byte []  DialNumber)
        {
            return 3;

        }

        /// <summary>
        /// Static, so the name of the last wrapper that got 0 is shared by every Driver instance.
        /// Only Check writes it.
        /// </summary>
        static string lastCheck="";
        /// <summary>
        /// Acts only on codes 3 and 0. For 3 it asks the library for the service status, for 0 it
        /// records funcName in lastCheck, and any other code, such as 2000, does nothing. The
        /// funcName given is whatever text the wrapper passes, not always the Raw_ export's name.
        /// </summary>
        private void Check(string funcName, ushort retval, params string[] pars)
        {
            if (retval == 3)
            {
                ushort result_code = 0;
                ushort serviceID = 0;
                ushort progress = 0;
                Raw_Get_ServiceStatus(ref result_code, ref serviceID, ref progress);
            }
            else if (retval == 0)
            {
                lastCheck = funcName;
            }
                
        }
    }
}
