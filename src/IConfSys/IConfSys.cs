namespace IConfSys
{
    /// <summary>Ids of the driver's Set_Communication_Protocol: 1 = the serial bus, 4 = local (key or file).</summary>
    public static class Communication_Protocol
    {
        public const ushort CPM = 1;
        public const ushort LOCAL = 4;
    }

    /// <summary>Ids of the driver's SetSourceType under a protocol: 0 = file / RS485, 1 = COM (key) / tLAN.</summary>
    public static class Communication_Source
    {
        public const ushort FILE = 0;
        public const ushort COM = 1;
    }

    /// <summary>Results compared with the driver's status codes; 0 is success.</summary>
    public static class Error
    {
        public const ushort ERR_NONE = 0;
        /// <summary>A request the caller refuses before the driver is asked (no driver code is 2).</summary>
        public const ushort ERR_INVALID_INPUT = 2;
    }
}
