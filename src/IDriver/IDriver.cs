using System;
using System.Runtime.InteropServices;
using System.Text;

namespace IDriver
{
    /// <summary>
    /// The contract of a device driver as the plug-ins call it, which every family's Driver class
    /// (DriverEvdEvo, DriverIR33, DriverMPXPro, DriverPJEZ) implements over its native library.
    /// Calls return the library's status code: 0 = OK, 3 = service not available / driver error.
    /// </summary>
    public interface IDriver
    {
        bool Is_Function_Available(ushort serviceId, ushort protId);
        ushort Add_Device(uint lanaddr);
        ushort Add_DeviceInfo(ushort info_type, uint value);
        ushort Collect_Version(ushort firstFile, out ushort endOfList, out target_info_struct targetInfo, byte reset);
        ushort Connect_Device(string comPort, string password, ushort size, ushort count, uint lanaddr, uint iniBaud, byte longSpace);
        ushort Disconnect_Device(uint lanaddr, bool force);
        ushort Erase_EasyIndexTable();
        ushort Flush_Variables();
        ushort GetAddress(ref int address);
        ushort Get_Attribute(int vaddr, byte vlength, byte vbitposition, out ushort vattribute);
        ushort Get_ConfigSet_Name(byte index, ref string configSetName);
        ushort Get_Database_Version(ref string version);
        ushort Get_Driver_Version(ref String version);
        ushort Get_EasyIndex(ushort start, out ushort easy_index);
        ushort Get_FW_info(StringBuilder fileName, out Fw_info_struct fwInfo);
        ushort Get_Firmware_Version(ref string version);
        ushort Get_Hardware_Type(ref string type);
        ushort Get_Num_ConfigSet(out byte maxNum);
        ushort Get_Sampled_VariableEx(int vaddr, byte vlength, byte vbitposition, byte vdimension, bool signed, out uint vvalue);
        ushort Get_ServiceStatus(ref ushort result_code, ref ushort serviceID, ref ushort progress);
        ushort Get_Uploadability(int vaddr, byte vlength, byte vbitposition, out ushort vuploadability);
        ushort Get_Variable(int vaddr, byte vlength, byte vbitposition, bool signed, out uint vvalue);
        ushort Get_VariableEx(int vaddr, byte vlength, byte vbitposition, byte vdimension, bool signed, out uint vvalue);
        ushort Get_Visibility(int vaddr, byte vlength, byte vbitposition, out ushort vvisibility);
        ushort IsAvailable(ushort code, ref ushort available);
        ushort OpenFile(string filePath);
        ushort ReadAndVerifyChecksum();
        ushort Reset_Checksum_Position();
        ushort Sampled_Variable_Control(byte status);
        ushort SaveFile(string filePath);
        ushort Select_Device(uint lanaddr);
        ushort SetFilename(string filePath);
        ushort SetSourceType(ushort source_type);
        ushort Set_Attribute(int vaddr, byte vlength, byte vbitposition, ushort vattribute);
        ushort Set_Checksum_Position(int start_params_addr, int params_length, int checksum_addr, byte checksum_length);
        ushort Set_Communication_Protocol(ushort protId);
        ushort Set_ConfigSet_Name(byte index, string configSetName);
        ushort Set_Current_ConfigSet(byte index);
        ushort Set_EasyIndex(ushort start, ushort easy_index);
        ushort Set_FW_filename(string filePath);
        ushort Set_SampleTime(int sampleTime);
        ushort Set_Sampled_Variable(int vaddr, byte vlength, byte vbitposition, bool enable);
        ushort Set_Uploadability(int vaddr, byte vlength, byte vbitposition, ushort vuploadability);
        ushort Set_Variable(int vaddr, byte vlength, byte vbitposition, bool signed, uint vvalue);
        ushort Set_VariableEx(int vaddr, byte vlength, byte vbitposition, byte vdimension, bool signed, uint vvalue);
        ushort Set_Virtualization(int vaddr, byte vlength, byte vbitposition, bool enable);
        ushort Set_Visibility(int vaddr, byte vlength, byte vbitposition, ushort vvisibility);
        ushort Upload();
        ushort Upload_FW(string filePath);
        ushort Virtualized_Variable_Control(byte status);
        void InitDLL();
        void Msg_Callback(param_delegateMethod param_method);
        void Sampled_Variable_Callback(delegateMethod method);
        void Set_EasyParamsSetSize(int nrBytes);
        void Set_ParametersSetSize(int len);
    }

    /// <summary>Raised by the driver with no argument (sampled variables, debug events).</summary>
    public delegate void delegateMethod();

    /// <summary>Link status from the library: 0 = offline, other values = online.</summary>
    public delegate void param_delegateMethod(ushort param);

    /// <summary>Raised by the library when the device goes offline.</summary>
    public delegate void offline_delegateMethod();

    /// <summary>
    /// Firmware file description filled by Raw_Get_FW_info; same layout as the firmware-upload
    /// library's fw_info (Pack=1, fixed-size fields).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Fw_info_struct
    {
        public uint fw_version;
        public uint nHwTypes;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public uint[] hw_types;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 50)]
        public string description1;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 50)]
        public string description2;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 50)]
        public string description3;
    }

    /// <summary>
    /// One device found by Raw_Collect_Version; same layout as the firmware-upload library's
    /// node_info (Pack=1).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct target_info_struct
    {
        public uint lan_addr;
        public uint fw_version;
        public uint hw_type;
        public byte code_err;
    }

    /// <summary>pCO controller information; GetInfo is not implemented by any family, so no field is read.</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct pCO_info_struct
    {
    }

    /// <summary>Result of a library call.</summary>
    public enum result_t : ushort
    {
        OK = 0,
        DRIVER_ERROR = 3,
    }

    /// <summary>Visibility attribute of a parameter, 0..3.</summary>
    public enum e_Visibility : ushort
    {
        INVISIBLE = 0,
        READONLY = 3,
    }

    /// <summary>Codes of Sampled_Variable_Control.</summary>
    public enum VariablesSampledControlCodes : byte
    {
        START = 1,
        STOP = 2,
        RESET = 3,
    }

    /// <summary>Error codes returned by the library.</summary>
    public enum ErrorCodes : ushort
    {
        DLL_NOT_INITIALIZED = 1,
        INTERNAL_ERROR = 8,
        PCO_NOT_CONNECTED = 50,
    }

    /// <summary>Result codes compared against the ushort returned by each call.</summary>
    public static class Driver_Err_List
    {
        public const ushort Driver_Err_NoError = 0;
    }

    /// <summary>
    /// The codes a connection reports through its error callback, by the names the plug-ins give them
    /// (the numbers MPXPro's plug-in compares the same codes with).
    /// </summary>
    public static class DLLResult
    {
        public const ushort DLLNOTINITIALIZED = (ushort)ErrorCodes.DLL_NOT_INITIALIZED;
        public const ushort BADPCOPASSWORD = 4;
        public const ushort OFFLINE = 5;
        public const ushort INTERNALERROR = (ushort)ErrorCodes.INTERNAL_ERROR;
        public const ushort PCOBADRESPONSE = 9;
        public const ushort SERIALPORTNOTAVAILABLE = 12;
        public const ushort DLLALREADYOPENED = 18;
        public const ushort UNZIPDLLERROR = 31;
        public const ushort PCONOTCONNECTED = (ushort)ErrorCodes.PCO_NOT_CONNECTED;
    }

    /// <summary>Ids of Set_Communication_Protocol: 4 = local key or file.</summary>
    public enum CommunicationProtocol : ushort
    {
        File = 4,
    }

    /// <summary>Ids of SetSourceType: 0 = a file (model) as the source.</summary>
    public enum SourceType : ushort
    {
        File = 0,
    }
}
