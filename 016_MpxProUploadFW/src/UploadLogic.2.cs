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
     	
     	bool Upload1SaveVar();
     	bool Upload2Start();
     	bool GetUploadStatus(out int progress);
     	void Interrupt();
     	bool Upload3End();
     	bool Upload4LoadVar();
     	
     	string GetFormattedFWVersion(int fw);
     	bool Working { get;}
    }

    public partial class UploadLogic
    {

        #region Delegates
        public delegate void onUploadProgressDelegate(int progressCurrent, int progressTotal);
      	public delegate void onNewDeviceDelegate(node_info info);
      	public delegate void onInterruptedDelegate(int status);
        #endregion

        #region Fields
        public event onUploadProgressDelegate OnUploadProgress;
      	public event onNewDeviceDelegate OnNewDevice;
      	public event onInterruptedDelegate OnInterrupted;
        
        string _portRS485;
        string _portTLAN;
        Protocols _protocol;
        /// <summary>
        /// A field, not a local, so the delegate given to the library stays alive while the library
        /// may still call it.
        /// </summary>
        new_device_callback callback;

        string _fwFilename;
        int _fwVersion;
      		
      	private Dictionary<int,DeviceInfo> _devices=new Dictionary<int,DeviceInfo>() ;

        bool _working = false;
        #endregion

        #region Properties
        public UploadPhases UploadPhase { get; private set; }
      	public string FwFilename
      	{get{return _fwFilename;}}
      	public int FwVersion
      	{get{return _fwVersion;}}

        /// <summary>
        /// Connection channel used to collect versions and to scan 
        /// </summary>
        public Protocols Protocol
        {
            get
            {
                return _protocol;
            }
            set
            {
                // The value is stored before the library is told about it, so _protocol changes
                // even if the library call fails.
                _protocol = value;

                PROTOCOLS proto = PROTOCOLS.SERIAL_RS485;
                switch (_protocol)
                {
                    case Protocols.None: proto = PROTOCOLS.OFF_LINE; break;
                    case Protocols.RS485: proto = PROTOCOLS.SERIAL_RS485; break;
                    case Protocols.TLAN: proto = PROTOCOLS.SERIAL_TLAN; break;
                    case Protocols.RS485_MpxPro: proto = PROTOCOLS.SERIAL_RS485_MPXPRO; break;
                    case Protocols.TLAN_MpxPro: proto = PROTOCOLS.SERIAL_TLAN_MPXPRO; break;
                    // Unknown values fall back to RS485 instead of going offline.
                    default: proto = PROTOCOLS.SERIAL_RS485; break;
                }
                // The return code is ignored; failures show up only through Check in the wrapper.
                Wrapper.Set_Communication_Protocol(proto);
            }
        }

        /// <summary>
        /// Port used to implement RS485 physical channel
        /// </summary>
      	public string PortRS485
        {
            get { return _portRS485; }
            set { _portRS485 = value; }
        }
        /// <summary>
        /// Port used to implement TLAN physical channel
        /// </summary>
        public string PortTLan
        {
            get { return _portTLAN; }
            set { _portTLAN = value; }
        }
      	#endregion

		#region Upload events
      	private void EventNewDevice( node_info info)
		{
			if(OnNewDevice!=null)
				OnNewDevice(info);
		}

		private void EventUploadProgress(int progressCurrent, int progressTotal)
		{
			if(OnUploadProgress!=null)
				OnUploadProgress(progressCurrent, progressTotal);
		}
		
		private void EventInterrupted(int status)
		{
			if(OnInterrupted!=null)
				OnInterrupted(status);
		}
		#endregion
    }
}
