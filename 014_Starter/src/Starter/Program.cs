using System;
using System.Configuration;
using System.Threading;
using System.Windows.Forms;

using ObjectStore.configuration;
using ObjectStore.dictionary;
using ObjectStore.ui;
using SupportFactory;

namespace Starter
{
    /// <summary>
    /// The program's start: the support class, the argument, the environment, the log and the
    /// user's settings, then the hardware key. Nothing passes the key check (see HardwareKeyCheck);
    /// what follows it is Start, which tests and tries call directly.
    /// </summary>
    public static class Program
    {
        public const int EXIT_OK = 0;
        public const int EXIT_NO_HWKEY = 1;
        public const int EXIT_ARGUMENT_REFUSED = 2;
        public const int EXIT_NO_LICENSE = 3;

        [STAThread]
        public static int Main(string[] args)
        {
            OtInfo.MAIN_UI_THREAD_ID = Thread.CurrentThread.ManagedThreadId;
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // SupportCreator finds Starter.Support in this assembly; without one the standard
            // implementation is used.
            BaseSupport support = SupportCreator.CreateSupportClass();
            if (support == null)
                support = new Support();
            OTEnvironment.APP_NAME = support.ApplicationName;

            if (!support.FirstArgumentChecking(args))
            {
                Refuse("The file given to the program is not one of its files: " + string.Join(" ", args), support.ApplicationName);
                return EXIT_ARGUMENT_REFUSED;
            }

            StarterEnvironment.Configure(Application.StartupPath, ConfigurationManager.AppSettings);
            LocalizedDictionary dictionary = StarterEnvironment.LoadDictionary(Application.StartupPath);

            string message;
            if (!VerifyHardwareKey(support, OTEnvironment.Get(OTEnvironment.APP_LANGUAGE), dictionary, out message))
            {
                Refuse(message, OTEnvironment.Get(OTEnvironment.APP_TITLE));
                return EXIT_NO_HWKEY;
            }

            StarterHost host = Start(support, dictionary);
            if (host == null)
                return EXIT_NO_LICENSE;
            Application.Run(host.MainForm);
            return EXIT_OK;
        }

        /// <summary>
        /// The hardware-key check as BaseSupport describes it: the support's hooks
        /// (HWKeyCheckStartup, then HWKeyCheck, which decides whether the starter goes on to its
        /// own check), then the starter's own check against the key. True only when all pass; else
        /// false with the message for the user.
        /// </summary>
        public static bool VerifyHardwareKey(BaseSupport support, string language, LocalizedDictionary dictionary, out string message)
        {
            message = HardwareKeyCheck.NotFoundMessage(dictionary);
            // A host without a key (VerifyHWKeyRequired false) would use the alternative methods
            // of the key's features; none is defined, so the key is needed in any case.
            if (!support.VerifyHWKeyRequired())
                return false;
            if (support.HWKeyCheckStartup(language) == HWKeyCheckResult.Failed)
                return false;
            if (!support.HWKeyCheck())
                return false;
            return HardwareKeyCheck.CheckKey(dictionary, out message);
        }

        /// <summary>
        /// Everything after the key check: the licence check (BaseSupport.LicenseCheck; its message
        /// is shown, and a refused licence stops the start), then the main window with the GUI
        /// engine, the plug-ins, the menus and the host's event handlers (StarterHost). Null when
        /// the licence is refused.
        /// </summary>
        public static StarterHost Start(BaseSupport support, LocalizedDictionary dictionary)
        {
            string licenseMessage;
            bool licensed = support.LicenseCheck(OTEnvironment.Get(OTEnvironment.APP_LANGUAGE), out licenseMessage, true);
            if (!string.IsNullOrEmpty(licenseMessage))
                StarterHost.ShowMessageBox(null, licenseMessage, dictionary.GetDefaultItem("STARTER", "LICENSE"), MessageBoxButtons.OK, licensed ? MessageBoxIcon.Information : MessageBoxIcon.Error);
            if (!licensed)
                return null;

            StarterHost host = new StarterHost(support, dictionary, licenseMessage);
            host.Start();
            return host;
        }

        /// <summary>
        /// A refused start: the message on standard error and in a message box.
        /// </summary>
        private static void Refuse(string message, string caption)
        {
            Console.Error.WriteLine(message);
            StarterHost.ShowMessageBox(null, message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
