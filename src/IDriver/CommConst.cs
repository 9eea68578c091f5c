namespace IDriver
{
    /// <summary>Status codes of the configuration calls (protocol, connect), as the ushort each call returns.</summary>
    public static class CommConst
    {
        public static class CFGSTATUS
        {
            public const ushort OK = 0;
        }
    }
}
