namespace IDriver
{
    /// <summary>Result and source ids the IR33 plug-in compares and passes, as the ushort each call takes or returns.</summary>
    public static class IDriver_Definition
    {
        public const ushort OK = 0;
        /// <summary>SetSourceType: the model file (.txt) as the source.</summary>
        public const ushort SOURCEISMODEL = 0;
    }

    /// <summary>The same ids as enums: the status of a call, the communication protocols and the sources of the IR33 driver.</summary>
    public static class DriverEnums
    {
        public enum ErrorIDs : ushort
        {
            OK = 0,
        }

        public enum Protocol : ushort
        {
            SERIAL_DEVICE = 1,
            SERIAL_KEY = 4,
        }

        public enum SourceType : ushort
        {
            TXT = 0,
            KEY = 1,
            DEVICE = 2,
        }
    }
}
