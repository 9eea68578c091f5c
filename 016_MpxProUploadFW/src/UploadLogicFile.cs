using System;
   		
using File2CFHelper;
using FWULibWrapper;

namespace MpxProUploadFW
{
    public partial class UploadLogic
    {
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
    }
}
