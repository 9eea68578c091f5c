namespace ObjectStore.Core
{
    /// <summary>
    /// The folders that DirectoryManager resolves. All of them are the application's user data
    /// folder (see DirectoryManager), so what one part writes under one context another finds
    /// under another (the workbench's Docking layouts and the layout dialog, for example).
    /// </summary>
    public enum DirectoryContext
    {
        Base,
        UserDirectory,
        CTXT_CONFIGURATION_FILE,
        ApplicationUserDataPath
    }
}
