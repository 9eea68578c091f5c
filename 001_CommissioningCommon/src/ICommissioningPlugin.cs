namespace CommissioningCommon
{
    /// <summary>
    /// What the shared controls need of the commissioning plug-in that hosts them: its variable
    /// model, its connection and the lock of its .2CF/.2CD files while watching.
    /// </summary>
    public interface ICommissioningPlugin
    {
        IVarManager VarManager { get; }
        /// <summary>The plug-in's icons.</summary>
        ImageStore Images { get; }
        Connection Connection { get; }
        /// <summary>True while the files must not change (watching is running).</summary>
        bool File2CxLocked { get; set; }
        /// <summary>Sets the plug-in's menus and tool bar for the page in front.</summary>
        void SetMenu(IModule doc);
        event OnConnectedDelegate OnConnected;
        event OnDisconnectedDelegate OnDisconnected;
        event OnErrorConnectingDelegate OnErrorConnecting;
    }

    /// <summary>A page (document) of a commissioning plug-in, as the plug-in drives it.</summary>
    public interface IModule
    {
        bool CanClose();
        void Close();
        bool IsWorking();
        void UpdateWorkspace();
        void UpdateUserRight();
        void UpdateView();
        /// <summary>Makes F1 on the page show the plug-in's help.</summary>
        void EnableHelp(Help help);
    }

    /// <summary>A control that edits the current filter of a VarManager.</summary>
    public interface IVarFilterControl
    {
    }
}
