namespace ObjectStore.state
{
    /// <summary>
    /// Process-wide switch of change recording: while it is off (as while an undo restores
    /// states) no item records its changes.
    /// </summary>
    public static class GlobalStateManagement
    {
        private static bool m_bStateManagement = true;

        public static bool StateManagement
        {
            get { return m_bStateManagement; }
            set { m_bStateManagement = value; }
        }
    }
}
