/*
 * Defines the upload logic contract: protocol and port settings, events for new devices, upload
 * progress and interruption, firmware file inspection, scan control, a device dictionary keyed by
 * int, version and hardware checks, and an upload sequence. Most operations report success as a
 * bool with details in out parameters.
 */
using System.Collections.Generic;
using File2CFHelper;
using FWULibWrapper;

namespace MpxProUploadFW
{
    public interface IUploadLogic
    {
		UploadLogic.Protocols Protocol {get;set;}
    	string PortRS485 {get;set;}
        string PortTLan { get; set; }
        
        event UploadLogic.onNewDeviceDelegate OnNewDevice;
    	event UploadLogic.onUploadProgressDelegate OnUploadProgress;
    	event UploadLogic.onInterruptedDelegate OnInterrupted;

        UploadLogic.UploadPhases UploadPhase { get; }
     	string FwFilename {get;}
     	int FwVersion { get;}
     	bool GetFirmwareInfo(string filename, out UploadLogic.FWInfo outInfo);
    	
    	bool StartScan();
     	bool StopScan();
     	bool GetScanStatus(out UploadLogic.ScanStatus status);
     	
     	System.Collections.Generic.Dictionary<int, UploadLogic.DeviceInfo> Devices{get;set;}
     	bool GetNodeInfo(int address, out UploadLogic.DeviceInfo info);
     	bool IsNewer(int fw);
     	bool IsCompatible(int hwID);
     	
     	/// <summary>
     	/// The four upload calls are numbered 1 to 4 in their names, with GetUploadStatus and
     	/// Interrupt declared between the start and end calls.
     	/// </summary>
     	bool Upload1SaveVar();
     	bool Upload2Start();
     	bool GetUploadStatus(out int progress);
     	void Interrupt();
     	bool Upload3End();
     	bool Upload4LoadVar();
     	
     	string GetFormattedFWVersion(int fw);
     	bool Working { get;}
    }
}
