using System.Collections.Generic;
using System.Windows.Forms;

using GUIEngine;
using GUIEngine.WorkBench.MenuContainer;
using ObjectStore;
using ObjectStore.dictionary;
using Plugin;

namespace Starter
{
    /// <summary>
    /// This class provides an implementation of a basic Starter tool.
    /// </summary>
    public abstract class BaseSupport
    {
        /// <summary>
        /// List of Contexts that cannot be closed (avoid closing)
        /// </summary>
        protected Dictionary<string, object> ctxAvoidClosingList = new Dictionary<string, object>(System.StringComparer.InvariantCultureIgnoreCase);
        /// <summary>
        /// Cross-reference to the current GUI Engine currently running
        /// </summary>
        protected IGUIEngine guiEngine;
        /// <summary>
        /// Application Name in sight of the Starter engine.
        /// This cannot be empty or left unimplemented.
        /// </summary>
        public abstract string ApplicationName { get; }

        /// <summary>
        /// This must be provided function for dis capturing of the reference to GUI engine in the application.
        /// </summary>
        /// <param name="guiEngine">Gui engine loaded in this context.</param>
        public virtual void ConfigureGuiEngine(IGUIEngine guiEngine)
        {
            // Subclasses overriding this should call the base method, otherwise the protected
            // guiEngine field stays null.
            this.guiEngine = guiEngine;
        }

        /// <summary>
        /// This flag provides a possibility to use the share implementation of AboutDlg galaxy frame (built into the Starter).
        /// If true, AboutDlg from framework will be used with some basic data already pre set.
        /// If false, client must provide their own AboutDlg, must return an instance of IAboutDlg.
        /// </summary>
        public virtual bool UsesFrameworkAboutDlg
        {
            get
            {
                // Defaults to false, so a subclass that wants the built-in about dialog must
                // override this to return true.
                return false;
            }
        }

        /// <summary>
        /// Called when the user selects Help | About from the main menu, this method will be called.
        /// In case it is left un-overriden, it will display the out of box AboutDlg.
        /// The client can change this behaviour by overriding UsesFrameworkAboutDlg and
        /// When this member returns as false, the user has to return an object with IAboutDlg
        /// </summary>
        public virtual void ManageAboutDialog(IAboutDlg dlg, Form owner)
        {
            dlg.ShowDialog(owner);
        }

        /// <summary>
        /// FirstArgumentChecking is used by starter to validate that the passed data file is relevant to the current application.
        /// Override this function to customize starter argument checking behavior. The expectation here is that this method will be overridden.
        /// </summary>
        public virtual bool FirstArgumentChecking(string[] args)
        {
            // The default accepts any arguments, including an empty array.
            return true;
        }

        /// <summary>
        /// This is a flag controlling Hardware Key activity by Starter module
        /// If true, Starter treats Hardware Key as required for execution and standard Hardware Key check will be performed accordingly
        /// to the result of the check HWKeyCheck() will fail or succeed.
        /// In case it returns false it means that host has no Hardware Key configured and all Hardware Key dependent features will 
        /// use alternative methods, if they are defined.
        /// </summary>
        public virtual bool VerifyHWKeyRequired()
        {
            // Returning true by default means the hardware key is treated as required unless a
            // subclass opts out.
            return true;
        }

        /// <summary>
        /// This method is called at the time Hardware Key check is required.
        /// Starter calls HWKeyCheck to optionally execute a user-provided Hardware
        /// key check. The value returned by HWKeyCheck determines whether Starter proceeds with its
        /// own hardware key check, which in turn determines whether the application can be started.
        /// The expectation here is that this method will be overridden.
        /// </summary>
        public virtual bool HWKeyCheck()
        {
            // The default reports success, so without an override the custom check never blocks
            // startup.
            return true;
        }

        /// <summary>
        /// This method is called at the time Hardware Key check is required.
        /// Starter calls HWKeyCheck to optionally execute a user-provided Hardware
        /// key check and let the user to decide if Starter proceeds with its
        /// own hardware key check.
        /// The expectation here is that this method will be overridden.
        /// </summary>
        /// <returns>HWKeyCheckResult object</returns>
        public virtual HWKeyCheckResult HWKeyCheckStartup(string sLanguage)
        {
            // Success is the enum's zero value; an override returning Failed signals the
            // starter-side check did not pass.
            return HWKeyCheckResult.Success;
        }

        /// <summary>
        /// This method is called at the time License check is required.
        /// Starter calls LicenseCheck to optionally execute a user-provided License key check. The value returned by
        /// LicenseCheck determines whether Starter proceeds or stops its own execution
        /// which in turn determines whether the application can be started.
        /// The expectation here is that this method will be overridden.
        /// </summary>
        /// <param name="sLanguage">Current user's language</param>
        /// <param name="licenseMsg">returns an additional message to be shown depending on the status of the license</param>
        /// <param name="HardLocked">whether in case of license failure, the application should stop running.</param>
        public virtual bool LicenseCheck(string sLanguage, out string licenseMsg, bool HardLocked)
        {
            // The out parameter must be assigned on every path; an empty message with a true
            // result means nothing extra is shown and startup continues.
            licenseMsg = string.Empty;
            return true;
        }

        /// <summary>
        /// This method is called when the dlls coudln't be copied to the backup path.
        /// Starter calls OnErrorAuxiliaryFileCopy to optionally execute a user-provided code. The value returned by
        /// OnErrorAuxiliaryFileCopy has no meaningful interpretation.
        /// </summary>
        /// <param name="PluginManager">current plugin manager, in case it's needed to lookup details about the current plug-in being copied.</param>
        public virtual void OnErrorAuxiliaryFileCopy(IPluginManager PluginManager, string tmpBasePath)
        {

        }

        /// <summary>
        /// This method is called after the call of PluginManager.CacheResolvedReferences()
        /// Starter calls OnErrorDataFileCopy to optionally execute a user-provided code. The value returned by
        /// OnErrorDataFileCopy has no meaningful interpretation.
        /// </summary>
        public virtual void OnErrorDataFileCopy(IPluginManager PluginManager, string tmpBasePath)
        {

        }
        /// <summary>
        /// This method is called after the call of CleanTmpFiles()
        /// Starter calls OnErrorCleanTmpFiles to optionally execute a user-provided code. The value returned by
        /// OnErrorCleanTmpFiles has no meaningful interpretation.
        /// </summary>
        public virtual void OnErrorCleanTmpFiles(string tmpBasePath)
        {
            
        }
        /// <summary>
        /// Enables to manage the application title wording.
        /// </summary>
        public virtual void ManageAppTitleInfo(Form form)
        {

        }

        /// <summary>
        /// Enables to customize the menu items under the Starter's galaxy's reserved menu items,
        /// that is Options, Extensions and Help.
        /// </summary>
        public virtual void ManageGlobalMenuItems(string menuID, IMenuItem_MenuBar mnu, Form form, IGUIEngine GUIEngine, IPluginManager PluginManager, LocalizedDictionary dictionary)
        {
        }

        /// <summary>
        /// Returns if the given context is allowed to close or not
        /// </summary>
        public virtual bool IsAvoidClosingContext(string ctx)
        {
            // Lookup ignores case with invariant culture, so "Main" and "MAIN" match the same
            // entry; a null ctx makes ContainsKey throw ArgumentNullException.
            return (ctxAvoidClosingList.ContainsKey(ctx) ? true : false);
        }

        /// <summary>
        /// This method is called when the application needs to set the Undo/Redo limits in the Edit Menu
        /// Starter calls SetUndoRedoLimits to optionally execute a user-provided code. The value returned by
        /// SetUndoRedoLimits has no meaningful interpretation.
        /// </summary>
        public virtual void SetUndoRedoLimits()
        {

        }
		
		/// <summary>
		/// This property indicates whether the application has an initial context to display or that it opens with no context at all.
		/// </summary>
		public virtual bool HasInitialContext
		{
			get 
			{ 
				// By default the application opens without an initial context.
				return false; 
			}
		}
    }

    /// <summary>
    /// An enumeration that holds the possible return values for starter HW key check.
    /// </summary>
    public enum HWKeyCheckResult
    {
        /// <summary>
        /// This means starter HW key check is successful.
        /// </summary>
        Success = 0,
        /// <summary>
        /// This means starter HW key check is not successful.
        /// </summary>
        Failed,
    }
}
