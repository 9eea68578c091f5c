/*
 * Exposes a native device library through the IDriver interface using P/Invoke. Most public
 * methods call one Raw_ import and store its 16-bit result in the shared retval field. They then
 * pass the export name, the result and the stringified arguments to Check, and return the result
 * unchanged. Check acts only on DRIVER_ERROR, when it asks the library for the service status.
 * Some wrappers turn native numbers into text (version numbers get a dot before the last digit) or
 * marshal strings into BSTR or UTF-16 buffers. Many interface members return a fixed code or throw
 * without reaching the library.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;
using DriverIR33;

namespace DriverIR33
{
    /// <summary>
    /// Implements IDriver.IDriver by delegating to the static imports declared below, so every
    /// instance calls the same loaded library while keeping its own retval and protocolID fields.
    /// </summary>
    public class Driver : IDriver.IDriver
    {
        /// <summary>
        /// Matches the literal in every DllImport attribute of this class, so pointing at another
        /// library file means changing those attributes too.
        /// </summary>
        public const string DLLNAME = "DRIVER_E2PKEY_ir33.dll";

        /// <summary>
        /// Each Raw_ declaration binds to the export of the same name unless an EntryPoint says
        /// otherwise; most return a UInt16 code that the wrappers compare with 0 or with
        /// IDriver.result_t values.
        /// </summary>
        [DllImport("DRIVER_E2PKEY_ir33.dll")]
        public static extern UInt16 Raw_Loopback_Get(out UInt32 vvalue, out Byte vlength, out Byte vbitposition);

        [DllImport("DRIVER_E2PKEY_ir33.dll")]
        public static extern UInt16 Raw_Loopback_Set(UInt32 vvalue, Byte vlength, Byte vbitposition);

        [DllImport("DRIVER_E2PKEY_ir33.dll")]
        public static extern UInt16 Raw_Get_Driver_Version(ref UInt16 version);

        [DllImport("DRIVER_E2PKEY_ir33.dll")]
        public static extern UInt16 Raw_Get_Converter_Version(ref UInt16 version);

        [DllImport("DRIVER_E2PKEY_ir33.dll")]
        public static extern bool Raw_Is_Service_Available(UInt16 serviceId, UInt16 protId);

        [DllImport("DRIVER_E2PKEY_ir33.dll")]
        public static extern bool Raw_Is_Communication_Protocol_Available(UInt16 protId);

        [DllImport("DRIVER_E2PKEY_ir33.dll")]
        public static extern UInt16 Raw_Get_ServiceStatus(ref UInt16 result_code, ref UInt16 serviceID, ref UInt16 progress);

        [DllImport("DRIVER_E2PKEY_ir33.dll")]
        public static extern UInt16 Raw_Set_Communication_Protocol(UInt16 protId);

        [DllImport("DRIVER_E2PKEY_ir33.dll")]
        public static extern UInt16 Raw_Connect_Device(IntPtr comPort, IntPtr password, UInt16 size, UInt16 count, UInt32 lanaddr, UInt32 iniBaud);

        [DllImport("DRIVER_E2PKEY_ir33.dll")]
        public static extern UInt16 Raw_Disconnect_Device(UInt32 lanaddr, bool force);

        [DllImport("DRIVER_E2PKEY_ir33.dll")]
        public static extern UInt16 Raw_Select_Device(UInt32 lanaddr);

        /// <summary>
        /// Bound to the export _Raw_Set_Msg_Callback, so the managed name differs from the native
        /// symbol and renaming this method does not change which export is called.
        /// </summary>
        [DllImport("DRIVER_E2PKEY_ir33.dll", EntryPoint="_Raw_Set_Msg_Callback")]
        public static extern void Raw_Msg_Callback(IDriver.param_delegateMethod param_method);

        [DllImport("DRIVER_E2PKEY_ir33.dll")]
        public static extern void Raw_Set_LogFilename(char[] filename);

        [DllImport("DRIVER_E2PKEY_ir33.dll")]
        public static extern UInt16 Raw_Get_Firmware_Version(ref UInt16 version);

        [DllImport("DRIVER_E2PKEY_ir33.dll")]
        public static extern UInt16 Raw_Get_Firmware_Manifest(ref UInt16 manifest);

        [DllImport("DRIVER_E2PKEY_ir33.dll")]
        public static extern UInt16 Raw_Get_Hardware_Type(ref UInt16 type);

        [DllImport("DRIVER_E2PKEY_ir33.dll")]
        private static extern UInt16 Raw_Stop_Application();

        [DllImport("DRIVER_E2PKEY_ir33.dll")]
        private static extern UInt16 Raw_Step_Application();

        [DllImport("DRIVER_E2PKEY_ir33.dll")]
        private static extern UInt16 Raw_Restart_Application();

        [DllImport("DRIVER_E2PKEY_ir33.dll")]
        public static extern UInt16 Raw_Get_Variable(Int32 vaddr, Byte vlength, Byte vbitposition, out UInt32 vvalue);

        [DllImport("DRIVER_E2PKEY_ir33.dll")]
        public static extern UInt16 Raw_Set_Variable(Int32 vaddr, Byte vlength, Byte vbitposition, UInt32 vvalue);

        [DllImport("DRIVER_E2PKEY_ir33.dll")]
        public static extern UInt16 Raw_Flush_Variables();

        [DllImport("DRIVER_E2PKEY_ir33.dll")]
        public static extern UInt16 Raw_Sampled_Variable_Control(Byte status);

        /// <summary>
        /// EntryPoint maps this managed name onto the export Raw_Get_Sampled_Variable, whose
        /// spelling has an underscore between Sampled and Variable.
        /// </summary>
        [DllImport("DRIVER_E2PKEY_ir33.dll", EntryPoint="Raw_Get_Sampled_Variable")]
        public static extern UInt16 Raw_Get_SampledVariable(Int32 vaddr, Byte vlength, Byte vbitposition, out UInt32 vvalue);

        [DllImport("DRIVER_E2PKEY_ir33.dll")]
        public static extern UInt16 Raw_Get_Visibility(Int32 vaddr, Byte vlength, Byte vbitposition, out UInt16 vvisibility);

        [DllImport("DRIVER_E2PKEY_ir33.dll")]
        public static extern UInt16 Raw_Set_Visibility(Int32 vaddr, Byte vlength, Byte vbitposition, UInt16 vvisibility);

        [DllImport("DRIVER_E2PKEY_ir33.dll")]
        public static extern void Raw_InitDLL();

        [DllImport("DRIVER_E2PKEY_ir33.dll")]
        public static extern UInt16 Raw_Set_Checksum_Position(Int32 start_params_addr, Int32 params_length, Int32 checksum_addr, Byte checksum_length);

        [DllImport("DRIVER_E2PKEY_ir33.dll")]
        public static extern UInt16 Raw_Reset_Checksum_Position();

        [DllImport("DRIVER_E2PKEY_ir33.dll")]
        public static extern UInt16 Raw_ReadAndVerifyChecksum();

        [DllImport("DRIVER_E2PKEY_ir33.dll")]
        public static extern UInt16 Raw_Set_FunctionType(Int32 vaddr, Byte vlength, Byte vbitposition, Byte accessLevel);

        [DllImport("DRIVER_E2PKEY_ir33.dll")]
        public static extern UInt16 Raw_Get_Num_ConfigSet(out Byte maxNum);
        [DllImport("DRIVER_E2PKEY_ir33.dll")]
        public static extern UInt16 Raw_Set_Current_ConfigSet(Byte index);

        [DllImport("DRIVER_E2PKEY_ir33.dll")]
        public static extern void Raw_Set_ParametersSetSize(int len);

        [DllImport("DRIVER_E2PKEY_ir33.dll")]
        public static extern UInt16 Raw_Set_FileName(IntPtr filePath);

        [DllImport("DRIVER_E2PKEY_ir33.dll")]
        public static extern UInt16 Raw_OpenFile(IntPtr filePath);

        [DllImport("DRIVER_E2PKEY_ir33.dll")]
        public static extern UInt16 Raw_SaveFile(IntPtr filePath);

        [DllImport("DRIVER_E2PKEY_ir33.dll")]
        public static extern UInt16 Raw_SetSourceType(UInt16 source_type);

        [DllImport("DRIVER_E2PKEY_ir33.dll")]
        public static extern UInt16 Raw_Set_ConfigSet_Name(Byte index, IntPtr configSetName);

        [DllImport("DRIVER_E2PKEY_ir33.dll")]
        public static extern UInt16 Raw_Get_ConfigSet_Name(Byte index, IntPtr configSetName);


        /// <summary>
        /// The StringBuilder is marshaled as a writable buffer sized by its Capacity, and fwInfo is
        /// filled by the native call as an out struct.
        /// </summary>
        [DllImport("DRIVER_E2PKEY_ir33.dll")]
        public static extern UInt16 Raw_Get_FW_info(System.Text.StringBuilder fileName,  out IDriver.Fw_info_struct fwInfo);

        [DllImport("DRIVER_E2PKEY_ir33.dll")]
        public static extern UInt16 Raw_Set_base_timeout(UInt32 timeout);

        [DllImport("DRIVER_E2PKEY_ir33.dll")]
        public static extern UInt16 Raw_Set_num_cycles(UInt16 num);

        [DllImport("DRIVER_E2PKEY_ir33.dll")]
        public static extern UInt16 Raw_Collect_Version(UInt16 firstFile, out UInt16 endOfList, out IDriver.target_info_struct targetInfo, Byte reset);

        /// <summary>
        /// Takes a managed String directly and so uses default string marshaling, unlike the
        /// hand-built BSTR pointers in SetFilename, OpenFile and SaveFile; Raw_Upload_FW does the
        /// same.
        /// </summary>
        [DllImport("DRIVER_E2PKEY_ir33.dll")]
        public static extern UInt16 Raw_Set_FW_filename(String filePath);

        [DllImport("DRIVER_E2PKEY_ir33.dll")]
        public static extern UInt16 Raw_Get_paramerror(UInt32 lanaddr, out Byte code_err_param);

        [DllImport("DRIVER_E2PKEY_ir33.dll")]
        public static extern UInt16 Raw_Add_Device(UInt32 lanaddr);

        [DllImport("DRIVER_E2PKEY_ir33.dll")]
        public static extern UInt16 Raw_Upload_FW(String filePath);        

        [DllImport("DRIVER_E2PKEY_ir33.dll")]
        public static extern UInt16 Raw_Set_OperationMode(UInt16 watchdog_position);

        [DllImport("DRIVER_E2PKEY_ir33.dll")]
        public static extern UInt16 Raw_Add_DeviceInfo(UInt16 info_type, UInt32 value);

        [DllImport("DRIVER_E2PKEY_ir33.dll")]
        private static extern void Raw_Offline_Callback(IDriver.offline_delegateMethod method);

        /// <summary>
        /// The three out values are stringified for Check after the call, so they carry whatever
        /// the native side wrote into them.
        /// </summary>
        public UInt16 Loopback_Get(out UInt32 vvalue, out Byte vlength, out Byte vbitposition)
        {
            retval = Raw_Loopback_Get(out vvalue, out vlength, out vbitposition);
            Check("Raw_Loopback_Get", retval, vvalue.ToString(), vlength.ToString(), vbitposition.ToString());
            return retval;
        }

        public UInt16 Loopback_Set(UInt32 vvalue, Byte vlength, Byte vbitposition)
        {
            retval = Raw_Loopback_Set(vvalue, vlength, vbitposition);
            Check("Raw_Loopback_Set", retval, vvalue.ToString(), vlength.ToString(), vbitposition.ToString());
            return retval;
        }

        /// <summary>
        /// Turns the numeric version into text by putting a dot before its last decimal digit: 123
        /// becomes "12.3", and a one-digit value such as 5 becomes ".5" because the part before the
        /// dot is empty. On a nonzero result version keeps the caller's value, and that is also
        /// what Check receives.
        /// </summary>
        public UInt16 Get_Driver_Version(ref String version)
        {
            UInt16 version_num = 0;
            retval = Raw_Get_Driver_Version(ref version_num);
            if (retval == 0)
            {
                String tmp = Convert.ToString(version_num);
                version = tmp.Substring(0, tmp.Length - 1) + "." + Convert.ToString(version_num).Substring(tmp.Length - 1, 1);
            }
            Check("Raw_Get_Driver_Version", retval, version);
            return retval;
        }
        /// <summary>
        /// Same digit split as Get_Driver_Version, applied to the converter version number, so 40
        /// becomes "4.0".
        /// </summary>
        public UInt16 Get_Converter_Version(ref String version)
        {
            UInt16 version_num = 0;
            retval = Raw_Get_Converter_Version(ref version_num);
            if (retval == 0)
            {
                String tmp = Convert.ToString(version_num);
                version = tmp.Substring(0, tmp.Length - 1) + "." + Convert.ToString(version_num).Substring(tmp.Length - 1, 1);
            }
            Check("Raw_Get_Converter_Version", retval, version);
            return retval;
        }

        /// <summary>
        /// Passes straight through without Check, so a failure shows only as the returned bool.
        /// </summary>
        public bool Is_Service_Available(UInt16 serviceId, UInt16 protId)
        {
            return Raw_Is_Service_Available(serviceId, protId);
        }

        /// <summary>
        /// Reports false for every service and protocol pair without consulting the native library.
        /// </summary>
        public bool Is_Function_Available(UInt16 serviceId, UInt16 protId)
        {
            return false;
        }

        public bool Is_Communication_Protocol_Available(UInt16 protId)
        {
            return Raw_Is_Communication_Protocol_Available(protId);
        }

        /// <summary>
        /// Hands the three ref values to the native call and returns its code without calling
        /// Check.
        /// </summary>
        public UInt16 Get_ServiceStatus(ref UInt16 result_code, ref UInt16 serviceID, ref UInt16 progress)
        {
            retval = Raw_Get_ServiceStatus(ref result_code, ref serviceID, ref progress);
            return retval;
        }

        public UInt16 Set_Communication_Protocol(UInt16 protId)
        {
            retval = Raw_Set_Communication_Protocol(protId);
            // protocolID changes only after a zero result, so a failed switch leaves the
            // previously stored protocol in place.
            if (retval == 0)
                protocolID = protId;
            Check("Raw_Set_Communication_Protocol", retval, protId.ToString());
            return retval;
        }

        /// <summary>
        /// Marshals the port name as a BSTR and the password as a raw buffer of size bytes, then
        /// connects with the remaining numbers passed unchanged.
        /// </summary>
        public UInt16 Connect_Device(String comPort, String password, UInt16 size, UInt16 count, UInt32 lanaddr, UInt32 iniBaud, Byte longSpace)
        {
            IntPtr comPort_BStr = Marshal.StringToBSTR(comPort);
            // The buffer is exactly size bytes; the password is written into it only when size is
            // 2, and for other sizes this code does not set its contents.
            IntPtr password_ptr = Marshal.AllocHGlobal(size);
            if (size == 2)
                Marshal.WriteInt16(password_ptr, Convert.ToInt16(password));
            retval = Raw_Connect_Device(comPort_BStr, password_ptr, size, count, lanaddr, iniBaud);
            Check("Raw_Connect_Device", retval, comPort, password, size.ToString(), count.ToString(), lanaddr.ToString(), iniBaud.ToString());
            return retval;
        }

        public UInt16 Disconnect_Device(UInt32 lanaddr, bool force)
        {
            retval = Raw_Disconnect_Device(lanaddr, force);
            Check("Raw_Disconnect_Device", retval, lanaddr.ToString(), force.ToString());
            return retval;
        }

        public UInt16 Select_Device(UInt32 lanaddr)
        {
            retval = Raw_Select_Device(lanaddr);
            Check("Select_Device", retval, lanaddr.ToString());
            return retval;
        }

        /// <summary>
        /// Only a function pointer for param_method reaches native code, so the caller must keep
        /// the delegate referenced for as long as the library may invoke it, or the garbage
        /// collector can reclaim it.
        /// </summary>
        public void Msg_Callback(IDriver.param_delegateMethod param_method)
        {
            Raw_Msg_Callback(param_method);
        }

        public void Set_LogFileName(String path)
        {
            // The path is passed as a char array with a terminating null added.
            char[] param = (path + "\0").ToCharArray();
            Raw_Set_LogFilename(param);
        }

        /// <summary>
        /// Uses the same dot-before-last-digit rule for the firmware version, e.g. 210 becomes
        /// "21.0".
        /// </summary>
        public UInt16 Get_Firmware_Version(ref String version)
        {
            UInt16 version_num = 0;
            retval = Raw_Get_Firmware_Version(ref version_num);
            if (retval == 0)
            {
                String tmp = Convert.ToString(version_num);
                version = tmp.Substring(0, tmp.Length - 1) + "." + Convert.ToString(version_num).Substring(tmp.Length - 1, 1);
            }
            Check("Raw_Get_Firmware_Version", retval, version);
            return retval;
        }

        /// <summary>
        /// The manifest number gets the same treatment as the version numbers, so 7 becomes ".7"
        /// and 1004 becomes "100.4".
        /// </summary>
        public UInt16 Get_Firmware_Manifest(ref String manifest)
        {
            UInt16 manifest_num = 0;
            retval = Raw_Get_Firmware_Manifest(ref manifest_num);
            if (retval == 0)
            {
                String tmp = Convert.ToString(manifest_num);

                manifest = tmp.Substring(0, tmp.Length - 1) + "." + Convert.ToString(manifest_num).Substring(tmp.Length - 1, 1);
            }
            Check("Raw_Get_Firmware_Manifest", retval, manifest);

            return retval;
        }

        /// <summary>
        /// Gives the hardware type as the plain decimal string of the native value, without the dot
        /// insertion used for versions.
        /// </summary>
        public UInt16 Get_Hardware_Type(ref String type)
        {
            UInt16 reg = 0;
            retval = Raw_Get_Hardware_Type(ref reg);
            if (retval == 0)
                type = reg.ToString();
            Check("Raw_Get_Hardware_Type", retval, type);
            // After Check the result is set to 0 and type is rebuilt from reg, so the caller
            // receives 0 and the decimal text of reg whatever the native call returned.
            retval = 0;
            type = reg.ToString();
            return retval;
        }

        /// <summary>
        /// Returns 3 without touching version or calling the library.
        /// </summary>
        public UInt16 Get_Database_Version(ref String version)
        {
            return 3;
        }

        /// <summary>
        /// Throws a plain Exception instead of returning a code, so callers that only test return
        /// values must catch it; Step_Application, Restart_Application and Get_Sampled_VariableEx
        /// behave the same way.
        /// </summary>
        public UInt16 Stop_Application()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public UInt16 Step_Application()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public UInt16 Restart_Application()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// The signed flag appears only in the Check arguments; the 32-bit value from the native
        /// call is returned as read, with no sign extension applied here.
        /// </summary>
        public UInt16 Get_Variable(Int32 vaddr, Byte vlength, Byte vbitposition, bool signed, out UInt32 vvalue)
        {
            UInt32 temp;
            retval = Raw_Get_Variable(vaddr, vlength, vbitposition, out temp);
            Check("Raw_Get_Variable", retval, vaddr.ToString(), vlength.ToString(), vbitposition.ToString(), signed.ToString(), temp.ToString());
            vvalue = temp;
            return retval;
        }

        /// <summary>
        /// For signed values, cuts vvalue to the variable's width so that only its two's-complement
        /// bits are sent: with vlength 8, 0xFFFFFFFE (-2 as Int32) becomes 0xFE, and with vlength
        /// 16 it becomes 0xFFFE.
        /// </summary>
        public UInt16 Set_Variable(Int32 vaddr, Byte vlength, Byte vbitposition, bool signed, UInt32 vvalue)
        {
            UInt32 tmpValue = 0;
            if (signed == true)
            {
                switch (vlength)
                {
                    case 8:
                        tmpValue = unchecked((byte)vvalue);
                        break;
                    case 16:
                        tmpValue = unchecked((UInt16)vvalue);
                        break;
                    // Any other length, for example 1 or 32, keeps all 32 bits unchanged.
                    default:
                        tmpValue = vvalue;
                        break;
                }
            }
            else
                tmpValue = vvalue;

            retval = Raw_Set_Variable(vaddr, vlength, vbitposition, tmpValue);
            // Check receives the caller's original vvalue, not the truncated tmpValue sent to the
            // library.
            Check("Raw_Set_Variable", retval, vaddr.ToString(), vlength.ToString(), vbitposition.ToString(), signed.ToString(), vvalue.ToString());
            return retval;
        }

        /// <summary>
        /// Sets vvalue to 0 and returns 3 without a native call, as do Set_VariableEx and the other
        /// members here whose body only returns 3.
        /// </summary>
        public UInt16 Get_VariableEx(Int32 vaddr, Byte vlength, Byte vbitposition, Byte vdimension, bool signed, out UInt32 vvalue)
        {
            vvalue = 0;
            return 3;
        }
        public UInt16 Set_VariableEx(Int32 vaddr, Byte vlength, Byte vbitposition, Byte vdimension, bool signed, UInt32 vvalue)
        {
            return 3;
        }

        public UInt16 Flush_Variables()
        {
            retval = Raw_Flush_Variables();
            Check("Raw_Flush_Variables", retval);
            return retval;
        }

        public UInt16 Set_SampleTime(int sampleTime)
        {
            return 3;
        }

        public UInt16 Set_Sampled_Variable(Int32 vaddr, Byte vlength, Byte vbitposition, bool enable)
        {
            return 3;
        }
        /// <summary>
        /// The delegate is ignored, so no sampled-variable callback is registered.
        /// </summary>
        public void Sampled_Variable_Callback(IDriver.delegateMethod method)
        {
        }
        public UInt16 Sampled_Variable_Control(Byte status)
        {
            return 3;
        }
        /// <summary>
        /// Always yields 0 in vvalue and code 3; Raw_Get_SampledVariable is not reached from here.
        /// </summary>
        public UInt16 Get_Sampled_Variable(Int32 vaddr, Byte vlength, Byte vbitposition, out UInt32 vvalue)
        {
            vvalue = 0;
            return 3;
        }

        /// <summary>
        /// vvisibility is an out value filled by the native call before Check stringifies it.
        /// </summary>
        public UInt16 Get_Visibility(Int32 vaddr, Byte vlength, Byte vbitposition, out UInt16 vvisibility)
        {
            retval = Raw_Get_Visibility(vaddr, vlength, vbitposition, out vvisibility);
            Check("Raw_Get_Visibility", retval, vaddr.ToString(), vlength.ToString(), vbitposition.ToString(), vvisibility.ToString());
            return retval;
        }

        public UInt16 Set_Visibility(Int32 vaddr, Byte vlength, Byte vbitposition, UInt16 vvisibility)
        {
            // Values outside INVISIBLE..READONLY of IDriver.e_Visibility return 0 at once, without
            // reaching the library or Check.
            if (vvisibility > (UInt16)IDriver.e_Visibility.READONLY || vvisibility < (UInt16)IDriver.e_Visibility.INVISIBLE)
                return 0;

            retval = Raw_Set_Visibility(vaddr, vlength, vbitposition, vvisibility);
            Check("Raw_Set_Visibility", retval, vaddr.ToString(), vlength.ToString(), vbitposition.ToString(), vvisibility.ToString());
            return retval;
        }

        public UInt16 Get_Attribute(Int32 vaddr, Byte vlength, Byte vbitposition, out UInt16 vattribute)
        {
            vattribute = 0;
            return 3;
        }

        public UInt16 Set_Attribute(Int32 vaddr, Byte vlength, Byte vbitposition, UInt16 vattribute)
        {
            return 3;
        }

        public UInt16 Get_Uploadability(Int32 vaddr, Byte vlength, Byte vbitposition, out UInt16 vuploadability)
        {
            vuploadability = 0;
            return 3;
        }

        public UInt16 Set_Uploadability(Int32 vaddr, Byte vlength, Byte vbitposition, UInt16 vuploadability)
        {
            return 3;
        }

        /// <summary>
        /// Calls the library's initialisation export; nothing else in this class calls InitDLL.
        /// </summary>
        public void InitDLL()
        {
            Raw_InitDLL();
        }

        public UInt16 Set_Checksum_Position(Int32 start_params_addr, Int32 params_length, Int32 checksum_addr, Byte checksum_length)
        {
            retval = Raw_Set_Checksum_Position(start_params_addr, params_length, checksum_addr, checksum_length);
            Check("Raw_Set_Checksum_Position", retval, start_params_addr.ToString(), params_length.ToString(), checksum_addr.ToString(), checksum_length.ToString());
            return retval;
        }

        public UInt16 Reset_Checksum_Position()
        {
            retval = Raw_Reset_Checksum_Position();
            Check("Raw_Reset_Checksum_Position", retval);
            return retval;
        }

        /// <summary>
        /// Returns result_t.OK without calling Raw_ReadAndVerifyChecksum, so no checksum is read or
        /// compared here.
        /// </summary>
        public UInt16 ReadAndVerifyChecksum()
        {
            return (UInt16)IDriver.result_t.OK;
        }

        public UInt16 Set_FunctionType(Int32 vaddr, Byte vlength, Byte vbitposition, Byte accessLevel)
        {
            retval = Raw_Set_FunctionType(vaddr, vlength, vbitposition, accessLevel);
            Check("Raw_Set_FunctionType", retval, vaddr.ToString(), vlength.ToString(), vbitposition.ToString(), accessLevel.ToString());
            return retval;
        }

        public UInt16 Get_Num_ConfigSet(out Byte maxNum)
        {
            // maxNum is written by the native call and then stringified for Check.
            retval = Raw_Get_Num_ConfigSet(out maxNum);
            Check("Raw_Get_Num_ConfigSet", retval, maxNum.ToString());
            return retval;
        }
        public UInt16 Set_Current_ConfigSet(Byte index)
        {
            retval = Raw_Set_Current_ConfigSet(index);
            Check("Raw_Set_Current_ConfigSet", retval, index.ToString());
            return retval;
        }

        /// <summary>
        /// The native call returns nothing, so there is no code to check and retval is left alone.
        /// </summary>
        public void Set_ParametersSetSize(int len)
        {
            Raw_Set_ParametersSetSize(len);
        }

        /// <summary>
        /// Converts the path to a BSTR for the native call.
        /// </summary>
        public UInt16 SetFilename(String filePath)
        {
            IntPtr filePath_ptr = Marshal.StringToBSTR(filePath);
            retval = Raw_Set_FileName(filePath_ptr);
            // The BSTR is freed as soon as the call returns, so the library must not keep the
            // pointer after Raw_Set_FileName finishes.
            Marshal.FreeBSTR(filePath_ptr);
            Check("Raw_Set_FileName", retval, filePath);
            return retval;
        }

        /// <summary>
        /// Passes the path as a BSTR pointer and keeps the result in a local retVal, so the shared
        /// retval field is not updated; SaveFile does the same.
        /// </summary>
        public UInt16 OpenFile(String filePath)
        {
            IntPtr filePath_ptr = Marshal.StringToBSTR(filePath);
            UInt16 retVal = Raw_OpenFile(filePath_ptr);
            Check("Raw_OpenFile", retVal, filePath);
            return retVal;
        }

        public UInt16 SaveFile(String filePath)
        {
            IntPtr filePath_ptr = Marshal.StringToBSTR(filePath);
            UInt16 retVal = Raw_SaveFile(filePath_ptr);
            Check("Raw_SaveFile", retVal, filePath);
            return retVal;
        }

        public UInt16 SetSourceType(UInt16 source_type)
        {
            // This local retval hides the field of the same name, so the field keeps its previous
            // value.
            UInt16 retval = Raw_SetSourceType(source_type);
            Check("Raw_SetSourceType", retval, source_type.ToString());
            return retval;
        }

        /// <summary>
        /// Sends the name as a null-terminated UTF-16 buffer from StringToHGlobalUni rather than
        /// the BSTR used for file paths.
        /// </summary>
        public UInt16 Set_ConfigSet_Name(byte index, String configSetName)
        {
            IntPtr configSetName_Ptr = Marshal.StringToHGlobalUni(configSetName);

            UInt16 retVal = Raw_Set_ConfigSet_Name(index, configSetName_Ptr);
            Check("Raw_Set_ConfigSet_Name", retVal, index.ToString(), configSetName);

            return retVal;
        }

        /// <summary>
        /// Uses the incoming string as the buffer the library writes into. StringToHGlobalUni
        /// allocates room for its characters plus a terminator, and PtrToStringUni reads the result
        /// back up to the first null, so the caller must pass a string at least as long as the
        /// expected name, e.g. 16 spaces for a 16-character name.
        /// </summary>
        public UInt16 Get_ConfigSet_Name(byte index, ref String configSetName)
        {
            // A null configSetName gives IntPtr.Zero here, so the library receives a zero pointer
            // and PtrToStringUni then returns null.
            IntPtr configSetName_Ptr = Marshal.StringToHGlobalUni(configSetName);

            UInt16 retVal = Raw_Get_ConfigSet_Name(index, configSetName_Ptr);
            configSetName = Marshal.PtrToStringUni(configSetName_Ptr);
            Check("Raw_Get_ConfigSet_Name", retVal, index.ToString(), configSetName);

            return retVal;
        }

        public UInt16 Set_OperationMode(UInt16 watchdog_position)
        {
            retval = Raw_Set_OperationMode(watchdog_position);
            Check("Raw_Set_OperationMode", retval, watchdog_position.ToString());
            return retval;
        }

        public UInt16 Add_DeviceInfo(UInt16 info_type, UInt32 value)
        {
            retval = Raw_Add_DeviceInfo(info_type, value);
            Check("Raw_Add_DeviceInfo", retval, info_type.ToString(), value.ToString());
            return retval;
        }

        /// <summary>
        /// From here through Upload_FW each wrapper returns the native code directly, with no Check
        /// call and no update of the retval field.
        /// </summary>
        public UInt16 Get_FW_info(System.Text.StringBuilder fileName, out IDriver.Fw_info_struct fwInfo)
        {
            return Raw_Get_FW_info(fileName, out fwInfo);
        }

        public UInt16 Set_base_timeout(UInt32 timeout)
        {
            return Raw_Set_base_timeout(timeout);
        }

        public UInt16 Set_num_cycles(UInt16 num)
        {
            return Raw_Set_num_cycles(num);
        }

        /// <summary>
        /// endOfList and targetInfo are out values filled by the library; firstFile and reset are
        /// passed through unchanged.
        /// </summary>
        public UInt16 Collect_Version(UInt16 firstFile, out UInt16 endOfList, out IDriver.target_info_struct targetInfo, Byte reset)
        {
            return Raw_Collect_Version(firstFile, out endOfList, out targetInfo, reset);
        }

        public UInt16 Set_FW_filename(String filePath)
        {
            return Raw_Set_FW_filename(filePath);
        }

        public UInt16 Get_paramerror(UInt32 lanaddr, out Byte code_err_param)
        {
            return Raw_Get_paramerror(lanaddr, out code_err_param);
        }

        public UInt16 Add_Device(UInt32 lanaddr)
        {
            return Raw_Add_Device(lanaddr);
        }

        public UInt16 Upload_FW(String filePath)
        {
            return Raw_Upload_FW(filePath);
        }

        public UInt16 Set_Virtualization(Int32 vaddr, Byte vlength, Byte vbitposition, bool enable)
        {
            return 3;
        }

        public UInt16 Virtualized_Variable_Control(Byte status)
        {
            return 3;
        }

        public UInt16 Set_Variable_Stimulus(Int32 vaddr, Byte vlength, Byte vbitposition, String fileName)
        {
            return 3;
        }

        public UInt16 StopService()
        {
            return 3;
        }

        public UInt16 AddFile(Byte cleanList, String filePath, UInt16 fileType)
        {
            return 3;
        }

        public UInt16 Upload()
        {
            return 3;
        }

        public UInt16 Download(String FilePath, UInt16 FileType)
        {
            return 3;
        }

        public UInt16 IsAvailable(UInt16 code, ref UInt16 available)
        {
            return 3;
        }

        public UInt16 GetInfo(ref IDriver.pCO_info_struct pco_info)
        {
            return 3;
        }

        public UInt16 FatAutopZip(byte enable)
        {
            return 3;
        }

        public UInt16 Erase_Logs()
        {
            return 3;
        }

        public UInt16 PCOSStop(UInt16 force)
        {
            return 3;
        }

        /// <summary>
        /// The delegate is ignored, so no offline callback reaches native code.
        /// </summary>
        public void Offline_Callback(IDriver.offline_delegateMethod method)
        {
        }

        public UInt16 Memory_Occupied(ref byte percent, ref byte NMbStor)
        {
            return 3;
        }

        public UInt16 Verify_File(String FilePath, UInt16 FileType)
        {
            return 3;
        }

        public UInt16 GetAddress(ref Int32 address)
        {
            return 3;

        }

        public UInt16 Ping(String comPort, Int32 address)
        {
            return 3;

        }

        public UInt16 DontRestore()
        {
            return 3;
        }

        public UInt16 ChangeAddress(Int32 address)
        {
            return 3;
        }

        /// <summary>
        /// Returns 3 and keeps no reference to the delegate.
        /// </summary>
        public UInt16 DebugEvent_Callback(IDriver.delegateMethod method)
        {
            return 3;
        }

        public UInt16 Set_Event_Variable(Int32 vaddr, Byte vlength, Byte vbitposition, Byte vtype, Byte vdimension, Byte vsign, bool enable)
        {
            return 3;
        }

        public UInt16 Event_Variable_Control(Byte Status)
        {
            return 3;
        }

        public UInt16 Set_DebugEvent_VarConst(Int32 vaddr, Byte vlength, Byte vbitposition, Byte vtype, Byte vdimension, Byte vsign,
                                                UInt32 const1, UInt32 const2, Byte comparisontype)
        {
            return 3;
        }

        public UInt16 Set_DebugEvent_VarVar(Int32 v1addr, Byte v1bitposition, Int32 v2addr, Byte v2bitposition, Byte vlength, Byte vtype,
                                            Byte vdimension, Byte vsign, Byte comparisontype)
        {
            return 3;
        }

        public UInt16 Set_DebugEvent_VarChanged(Int32 vaddr, Byte vlength, Byte vbitposition, Byte vtype, Byte vdimension, Byte vsign)
        {
            return 3;
        }

        public UInt16 Set_DebugEvent_Atom(Byte count, Byte atomptr)
        {
            return 3;
        }

        public UInt16 Get_EventVariable(Int32 vaddr, Byte vlength, Byte vbitposition, out UInt32 vvalue)
        {
            vvalue = 0;
            return 3;
        }

        public UInt16 Nand_Upload(String filePath, Byte[] fileName, UInt16 fileType)
        {
            return 3;
        }

        public UInt16 Nand_GetFileCount(ref UInt16 numFiles)
        {
            return 3;
        }

        public UInt16 Nand_GetFileName(UInt16 firstFile, ref UInt16 endOfList, ref Byte[] FileName)
        {
            return 3;
        }

        public UInt16 Nand_EraseFile(Byte[] fileName)
        {
            return 3;
        }

        public UInt16 Nand_Download(Byte[] fileName, String dirPath)
        {
            return 3;
        }

        public UInt16 Nand_Erase(UInt16 blocks_type)
        {
            return 3;
        }

        public UInt16 Get_Alarm_Status(Int32 vaddr, Byte vlength, Byte vbitposition, out UInt32 vvalue)
        {
            vvalue = 0;
            return 3;
        }
        public UInt16 Set_Alarm_Status(Int32 vaddr, Byte vlength, Byte vbitposition, UInt32 vvalue)
        {
            return 3;
        }

        public UInt16 Get_EasyIndex(UInt16 start, out UInt16 easy_index)
        {
            easy_index = 0;
            return 3;
        }
        public UInt16 Set_EasyIndex(UInt16 start, UInt16 easy_index)
        {
            return 3;
        }
        public UInt16 Erase_EasyIndexTable()
        {
            return 3;
        }
        public void Set_EasyParamsSetSize(Int32 nrBytes)
        {
        }

        public UInt16 GetListModem(UInt16 inizio_lista, ref UInt16 fine_lista, ref Byte[] NameModem)
        {
            return 3;
        }

        public UInt16 RemotoInit(UInt16 Remoto_passwd, UInt16 Pco_adr, Byte[] NameModem, Byte[] DialNumber)
        {
            return 3;
        }

        /// <summary>
        /// Throws instead of returning a code, like Stop_Application.
        /// </summary>
        public UInt16 Get_Sampled_VariableEx(Int32 vaddr, byte vlength, byte vbitposition, byte vdimension, bool signed, out UInt32 vvalue)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Runs after each checked native call with the export name, its result and the arguments
        /// as strings. It casts the result to IDriver.result_t and does nothing unless that equals
        /// DRIVER_ERROR. It never alters the caller's result, so wrappers return the native code
        /// exactly as received.
        /// </summary>
        private void Check(String funcName, UInt16 retval, params String[] pars)
        {
            IDriver.result_t returnValue = (IDriver.result_t)retval;
            if (returnValue == IDriver.result_t.DRIVER_ERROR)
            {
                UInt16 result_code = 0;
                UInt16 serviceID = 0;
                // The three locals start at 0 because C# requires ref arguments to be assigned
                // before the call.
                UInt16 progress = 0;

                // On DRIVER_ERROR it asks the library for the current service status, which
                // supplies the result code, service ID and progress for the message.
                UInt16 rVal = Raw_Get_ServiceStatus(ref result_code, ref serviceID, ref progress);
                // When the status query returns OK, the message carries the result code, service
                // ID, progress and the comma-joined arguments (an empty string when pars is
                // empty); otherwise a shorter message records that the status query itself failed.
                if (rVal == (UInt16)IDriver.result_t.OK)
                    String.Format("DRIVER: {0} Return {1} (Result:{2} ID:{3} Progress{4} Pars:{5}", funcName, retval, result_code, serviceID, progress, String.Join(",", pars));
                else
                    String.Format("DRIVER: {0} Return {1} (GetServiceStatus Fail)", funcName, retval);
            }
        }

        /// <summary>
        /// Most wrappers overwrite this with their latest native result, so it holds the code of
        /// whichever of those calls ran last on this instance.
        /// </summary>
        private UInt16 retval;
        private Hashtable htable = new Hashtable();
        /// <summary>
        /// Starts at 0 and is assigned only by Set_Communication_Protocol after a zero result.
        /// </summary>
        private UInt16 protocolID;
        /// <summary>
        /// Does no work: fields take their values from their initializers, and no native call is
        /// made.
        /// </summary>
        public Driver()
        {
        }
    }
}
