using System;
using System.Runtime.InteropServices;
using System.Text;

namespace IDriver
{
    /// <summary>
    /// The contract of a device driver: the public surface that every family's Driver class
    /// (DriverEvdEvo, DriverIR33, DriverMPXPro, DriverPJEZ) implements over its native library.
    /// Calls return the library's status code: 0 = OK, 3 = service not available / driver error.
    /// </summary>
    public interface IDriver
    {
        bool Is_Communication_Protocol_Available(ushort protId);
        bool Is_Function_Available(ushort serviceId, ushort protId);
        bool Is_Service_Available(ushort serviceId, ushort protId);
        ushort AddFile(byte cleanList, string filePath, ushort fileType);
        ushort Add_Device(uint lanaddr);
        ushort Add_DeviceInfo(ushort info_type, uint value);
        ushort ChangeAddress(int address);
        ushort Collect_Version(ushort firstFile, out ushort endOfList, out target_info_struct targetInfo, byte reset);
        ushort Connect_Device(string comPort, string password, ushort size, ushort count, uint lanaddr, uint iniBaud, byte longSpace);
        ushort DebugEvent_Callback(delegateMethod method);
        ushort Disconnect_Device(uint lanaddr, bool force);
        ushort DontRestore();
        ushort Download(string FilePath, ushort FileType);
        ushort Erase_EasyIndexTable();
        ushort Erase_Logs();
        ushort Event_Variable_Control(byte Status);
        ushort FatAutopZip(byte enable);
        ushort Flush_Variables();
        ushort GetAddress(ref int address);
        ushort GetInfo(ref pCO_info_struct pco_info);
        ushort GetListModem(ushort inizio_lista, ref ushort fine_lista, ref byte[] NameModem);
        ushort Get_Alarm_Status(int vaddr, byte vlength, byte vbitposition, out UInt32 vvalue);
        ushort Get_Attribute(int vaddr, byte vlength, byte vbitposition, out ushort vattribute);
        ushort Get_ConfigSet_Name(byte index, ref string configSetName);
        ushort Get_Converter_Version(ref String version);
        ushort Get_Database_Version(ref string version);
        ushort Get_Driver_Version(ref String version);
        ushort Get_EasyIndex(ushort start, out ushort easy_index);
        ushort Get_EventVariable(int vaddr, byte vlength, byte vbitposition, out UInt32 vvalue);
        ushort Get_FW_info(StringBuilder fileName, out Fw_info_struct fwInfo);
        ushort Get_Firmware_Manifest(ref string manifest);
        ushort Get_Firmware_Version(ref string version);
        ushort Get_Hardware_Type(ref string type);
        ushort Get_Num_ConfigSet(out byte maxNum);
        ushort Get_Sampled_Variable(int vaddr, byte vlength, byte vbitposition, out uint vvalue);
        ushort Get_Sampled_VariableEx(int vaddr, byte vlength, byte vbitposition, byte vdimension, bool signed, out uint vvalue);
        ushort Get_ServiceStatus(ref ushort result_code, ref ushort serviceID, ref ushort progress);
        ushort Get_Uploadability(int vaddr, byte vlength, byte vbitposition, out ushort vuploadability);
        ushort Get_Variable(int vaddr, byte vlength, byte vbitposition, bool signed, out uint vvalue);
        ushort Get_VariableEx(int vaddr, byte vlength, byte vbitposition, byte vdimension, bool signed, out uint vvalue);
        ushort Get_Visibility(int vaddr, byte vlength, byte vbitposition, out ushort vvisibility);
        ushort Get_paramerror(uint lanaddr, out byte code_err_param);
        ushort IsAvailable(ushort code, ref ushort available);
        ushort Loopback_Get(out uint vvalue, out byte vlength, out byte vbitposition);
        ushort Loopback_Set(uint vvalue, byte vlength, byte vbitposition);
        ushort Memory_Occupied(ref byte percent, ref byte NMbStor);
        ushort Nand_Download(byte[] fileName, string dirPath);
        ushort Nand_Erase(ushort blocks_type);
        ushort Nand_EraseFile(byte[] fileName);
        ushort Nand_GetFileCount(ref ushort numFiles);
        ushort Nand_GetFileName(ushort firstFile, ref ushort endOfList, ref byte[] FileName);
        ushort Nand_Upload(string filePath, byte[] fileName, ushort fileType);
        ushort OpenFile(string filePath);
        ushort PCOSStop(ushort force);
        ushort Ping(string comPort, int address);
        ushort ReadAndVerifyChecksum();
        ushort RemotoInit(ushort Remoto_passwd, ushort Pco_adr, byte[] NameModem, byte[] DialNumber);
        ushort Reset_Checksum_Position();
        ushort Restart_Application();
        ushort Sampled_Variable_Control(byte status);
        ushort SaveFile(string filePath);
        ushort Select_Device(uint lanaddr);
        ushort SetFilename(string filePath);
        ushort SetSourceType(ushort source_type);
        ushort Set_Alarm_Status(int vaddr, byte vlength, byte vbitposition, UInt32 vvalue);
        ushort Set_Attribute(int vaddr, byte vlength, byte vbitposition, ushort vattribute);
        ushort Set_Checksum_Position(int start_params_addr, int params_length, int checksum_addr, byte checksum_length);
        ushort Set_Communication_Protocol(ushort protId);
        ushort Set_ConfigSet_Name(byte index, string configSetName);
        ushort Set_Current_ConfigSet(byte index);
        ushort Set_DebugEvent_Atom(byte count, byte atomptr);
        ushort Set_DebugEvent_VarChanged(int vaddr, byte vlength, byte vbitposition, byte vtype, byte vdimension, byte vsign);
        ushort Set_DebugEvent_VarConst(int vaddr, byte vlength, byte vbitposition, byte vtype, byte vdimension, byte vsign, UInt32 const1, UInt32 const2, byte comparisontype);
        ushort Set_DebugEvent_VarVar(Int32 v1addr, byte v1bitposition, Int32 v2addr, byte v2bitposition, byte vlength, byte vtype, byte vdimension, byte vsign, byte comparisontype);
        ushort Set_EasyIndex(ushort start, ushort easy_index);
        ushort Set_Event_Variable(int vaddr, byte vlength, byte vbitposition, byte vtype, byte vdimension, byte vsign, bool enable);
        ushort Set_FW_filename(string filePath);
        ushort Set_FunctionType(int vaddr, byte vlength, byte vbitposition, byte accessLevel);
        ushort Set_OperationMode(ushort watchdog_position);
        ushort Set_SampleTime(int sampleTime);
        ushort Set_Sampled_Variable(int vaddr, byte vlength, byte vbitposition, bool enable);
        ushort Set_Uploadability(int vaddr, byte vlength, byte vbitposition, ushort vuploadability);
        ushort Set_Variable(int vaddr, byte vlength, byte vbitposition, bool signed, uint vvalue);
        ushort Set_VariableEx(int vaddr, byte vlength, byte vbitposition, byte vdimension, bool signed, uint vvalue);
        ushort Set_Variable_Stimulus(int vaddr, byte vlength, byte vbitposition, string fileName);
        ushort Set_Virtualization(int vaddr, byte vlength, byte vbitposition, bool enable);
        ushort Set_Visibility(int vaddr, byte vlength, byte vbitposition, ushort vvisibility);
        ushort Set_base_timeout(uint timeout);
        ushort Set_num_cycles(ushort num);
        ushort Step_Application();
        ushort StopService();
        ushort Stop_Application();
        ushort Upload();
        ushort Upload_FW(string filePath);
        ushort Verify_File(string FilePath, ushort FileType);
        ushort Virtualized_Variable_Control(byte status);
        void InitDLL();
        void Msg_Callback(param_delegateMethod param_method);
        void Offline_Callback(offline_delegateMethod method);
        void Sampled_Variable_Callback(delegateMethod method);
        void Set_EasyParamsSetSize(int nrBytes);
        void Set_LogFileName(string path);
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
