namespace Plugin
{
    /// <summary>
    /// A plug-in with options: the page that edits them in the options window.
    /// </summary>
    public interface IOptionsForPlugin
    {
        IOptionsPageView GetOptionWindow();
    }
}
