using System;
   		
using File2CFHelper;
using FWULibWrapper;

namespace MpxProUploadFW
{
    public partial class UploadLogic
    {
        /// <summary>
        /// Recupera le informazioni del file firmware
        /// </summary>
        /// <param name="filename">Il filename completo del file da caricare come FW</param>
        /// <param name="outInfo">le informazioni sul file
        /// 
        /// Firmware Version    -  integer  -- formatting of version number is done by user 
        /// Number of HWTyes    -  integer  -- Max number of codes in a file is 3               
        /// CodeLists           -  integer array [2]	
        /// Description1        -  string   -- max 50 chars from file (formatting is done by user  
        /// Description2        -  String                                           
        /// Description3        -  string                                            
        /// </param>
        /// <returns>true se riuscito</returns>
        public bool GetFirmwareInfo(string filename, out FWInfo outInfo)
        {
        	// Label used in the log lines below.
        	const string c="Wrapper.Get_FW_info";
        	fw_info info = new fw_info();
        	RAW_ERRORS retVal = Wrapper.Get_FW_info(filename, ref info);
        	if(retVal!=RAW_ERRORS.RAW_OK)
        	{
        		WriteLog(c+" failed" );
        		// On failure outInfo is a default FWInfo, and the current file name and version
        		// stay as they were.
        		outInfo=new FWInfo();
        	}
        	else
        	{
        		WriteLog(c);
        		outInfo=new FWInfo(info);
        		// The version and file name are updated only after a successful read, so IsNewer
        		// always compares against the last file that loaded.
        		_fwVersion = (int)info.fw_version;
                _fwFilename = filename;
        	}
            return retVal == RAW_ERRORS.RAW_OK;
        }

        /// <summary>
        /// Aggiungi device alla scan list forzatamente
        /// </summary>
        /// <param name="address"></param>
        /// <returns></returns>
        public bool AddDevice(int address)
        {
            // Uses the forced add, not Add_Device, so the address goes on the scan list even if it
            // would otherwise be rejected.
            return (Wrapper.Force_Add_Device(address) == RAW_ERRORS.RAW_OK);
        }

        /// <summary>
        /// Rimuove il device indicato
        /// </summary>
        /// <param name="address"></param>
        /// <returns></returns>
        public bool RemoveDevice(int address)
        {
            return (Wrapper.Remove_Device(address) == RAW_ERRORS.RAW_OK);
        }

		/// <summary>
		/// Verify if firmeware code is newer than target
		/// </summary>
		/// <param name="fw">FW Version code</param>
		/// <returns>true if FW code inside file is newer than target</returns>
        public bool IsNewer(int fw)
       	{
        	// A plain integer comparison; an equal version is not newer. Before any file has
        	// loaded, FwVersion is 0, so nothing counts as newer.
        	return (FwVersion > fw);
       	}

		/// <summary>
		/// Verify if firmware code is compatible with hardware
		/// </summary>
		/// <param name="hwID">Code type of target</param>
		/// <returns>true if firmware is compatible with hardware</returns>
        public bool IsCompatible(int hwID)
       	{
            CodeIdentifier id = _f.GetCodeIdentifier(hwID);
            // An unknown hardware code counts as not compatible instead of raising an error.
            if (id == null) return false;
       		return id.IdentifierID == Identifier.HWID;
       	}
    }
}
