// Stand-in for the hardware key: the USB key (dongle) that the starter asks for before the program
// may run, and the vendor's driver through which it is read. The device and its driver are not here:
// this stand-in searches and finds no key, always. It makes no key and holds no way to have one.
namespace HardwareKey
{
    /// <summary>
    /// What a search for the key reports.
    /// </summary>
    public enum KeyStatus
    {
        Found,
        NotFound
    }

    /// <summary>
    /// The key device as the starter sees it.
    /// </summary>
    public static class KeyDevice
    {
        /// <summary>
        /// Searches the ports for the key. No key is ever attached: NotFound.
        /// </summary>
        public static KeyStatus Find()
        {
            return KeyStatus.NotFound;
        }
    }
}
