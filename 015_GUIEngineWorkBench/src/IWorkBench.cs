using System;
using System.Collections.Generic;
using GUIEngine.WorkBench.ControlContainer;
using GUIEngine.WorkBench.DocumentContainer;
using GUIEngine.WorkBench.MenuContainer;

namespace GUIEngine.WorkBench
{
    /// <summary>
    /// Represents the EventContentDelegate
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="contents">The contents.</param>
    public delegate void EventContentDelegate(object sender, string contents);


    /// <summary>
    /// Represents the EventShowHideContentDelegate
    /// </summary>
    public delegate void EventShowHideContentDelegate(object sender, string[] contents, bool Show);

    /// <summary>
    /// This interface is the root interface to GUIEngine.
    /// GUIEngine is the globally used developer kit to build GUI content.
    /// It's goal is to be a multiplatform IGUIEngine namespace to allow plugin developers easy creating
    /// multiplatform plugins.
    /// ATM workbench is workbench is the mainpart of our GUIEngine.[2006-02-13]
    /// </summary>
    public interface IWorkBench
    {
        /// <summary>
        /// Gets the IDE main form.
        /// </summary>
        /// <value>The IDE main form.</value>
        object IDEMainForm { get; }

        /// <summary>
        /// The <see cref="IMenuContainer"/> object
        /// provides access to Workbenchs MenuContainer
        /// </summary>
        IMenuContainer MenuContainer { get; }

        /// <summary>
        /// The <see cref="IControlContainer"/> object
        /// provides access to the Workbenchs ControlContainer
        /// </summary>
        IControlContainer ControlContainer { get; }

        /// <summary>
        /// The <see cref="IDocumentContainer"/> object
        /// provides access to the Workbenchs DocumentContainer
        /// </summary>
        IDocumentContainer DocumentContainer { get; }

        /// <summary>
        /// Gets a value indicating whether this instance is updating.
        /// </summary>
        /// <value><c>true</c> if updating; otherwise, <c>false</c>.</value>
        bool Updating { get; }

        /// <summary>
        /// Sets the show status bar on update default.
        /// </summary>
        /// <value><c>true</c> if [show status bar on update default]; otherwise, <c>false</c>.</value>
        bool ShowStatusBarOnUpdateDefault { get; set; }

        /// <summary>
        /// Foregrounds the context.
        /// </summary>
        /// <value>The foreground context.</value>
        string ForegroundContext { get; }

        /// <summary>
        /// The Previous Context before Show was called
        /// </summary>
        string PreviousContext { get; }

        /// <summary>
        /// The Context that is to be shown after Show was called
        /// </summary>
        string ContextGoingToShow { get; }

        /// <summary>
        /// Contextses this instance.
        /// </summary>
        /// <returns></returns>
        List<string> Contexts { get; }

        /// <summary>
        /// SHOW method. Triggers the workbench to show the contents of the given context
        /// 
        /// Each content is registered to at least one context. This method triggers the
        /// workbench to hide all other contents and show only that have been registered for the
        /// given context or the global context.
        /// 
        /// Please refer to the plugin examples for more detailled information.
        /// </summary>
        /// <param name="context">The context.</param>
        void Show(string context);
        /// <summary>
        /// Shows the specified context.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="closeDocuments">if set to <c>true</c> all documents inside the current documentcontainer are closed.</param>
        void Show(string context, bool closeDocuments);
        /// <summary>
        /// Shows the specified context.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="closeDocuments">if set to <c>true</c> all documents inside the current documentcontainer are closed.</param>
        /// <param name="forceReload">if set to <c>true</c> all documents inside the documentcontainer are reloaded
        /// Warning! set closeDocuments to true!</param>
        void Show(string context, bool closeDocuments, bool forceReload);

        /// <summary>
        /// SHOW method with list for easy showing of multiple context.
        /// </summary>
        /// <param name="contextList">The context list.</param>
        void Show(string[] contextList);

        /// <summary>
        /// Sets the state, if to show or hide the passed context.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="state">if set to <c>true</c> [state].</param>
        void SetState(string context, bool state);

        /// <summary>
        /// Hide method for hiding a context
        /// </summary>
        /// <param name="context">The context.</param>
        void Hide(string context);

        /// <summary>
        /// Hide for multible context hide
        /// </summary>
        /// <param name="contextList">The context list.</param>
        void Hide(string[] contextList);

        /// <summary>
        /// If the Workbench should be updating its iGUI Objects
        /// but due to multiple Control.Show and Control.Hide calls every
        /// single call causes the Worbench to update this may take to long if
        /// the plugin should need to call Show and Hide several times.
        /// 
        /// The methods LockFromUpdate and UnLockFromUpdate provide a way for a plugin to 
        /// tell the Workbench to cease GUIUpdating. This works a little bit like
        /// the Control.SuspendLayout method.
        /// </summary>
        void LockFromUpdate();

        /// <summary>
        /// If the Workbench should be updating its iGUI Objects
        /// but due to multiple Control.Show and Control.Hide calls every
        /// single call causes the Worbench to update this may take to long if
        /// the plugin should need to call Show and Hide several times.
        /// 
        /// The methods LockFromUpdate and UnLockFromUpdate provide a way for a plugin to 
        /// tell the Workbench to cease GUIUpdating. This works a little bit like
        /// the Control.SuspendLayout method.
        /// showStatusBar=true will tell Workbench to show the updating process in the StatusBar
        /// <remarks>Call this sometimes before a complete Workbench.Show Method is called. Otherwise
        /// a plugin is somehow useless</remarks>
        /// </summary>
        /// <param name="showStatusBar">if set to <c>true</c> shows the status bar during update.</param>
        void LockFromUpdate(bool showStatusBar);

        /// <summary>
        /// see lockFromUpdate() for description.
        /// </summary>
        void UnLockFromUpdate();

        /// <summary>
        /// see lockFromUpdate() for description.
        /// forces an updatement
        /// </summary>
        /// <param name="force">if set to <c>true</c> [force].</param>
        void UnLockFromUpdate(bool force);

        /// <summary>
        /// Temporarily hide all GUI (DEPRECATED)
        /// </summary>
        void LoadLayout();

        /// <summary>
        /// Remove the temporary layout (DEPRECATED)
        /// </summary>
        void SaveLayout();

        /// <summary>
        /// Refresh not generating controls.
        /// </summary>
        void RefreshIDE();

        /// <summary>
        /// Frees alll content
        /// </summary>
        void Dispose();

        /// <summary>
        /// Sets the handle of the main container in which the workbench hosts its content.
        /// </summary>
        void SetMainContainerHandle(IntPtr handle);

        /// <summary>
        /// Before* events fire ahead of the change, On* events fire during it, and AfterShowContext
        /// fires after it. The contents argument holds the affected content names.
        /// </summary>
        event EventShowHideContentDelegate BeforeShowContext;
        event EventShowHideContentDelegate BeforeHideContext;
        event EventShowHideContentDelegate OnShowContext;
        event EventShowHideContentDelegate OnHideContext;
        event EventContentDelegate AfterShowContext;

        /// <summary>
        /// This event will be fired one time befor first PreBeforeShowContext will occur.
        /// </summary>
        event EventContentDelegate PreBeforeShowContext;

    }
}
