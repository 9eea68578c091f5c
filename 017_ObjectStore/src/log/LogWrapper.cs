/*
 * Wraps a log4net ILog so that every logging call is skipped, and every level check returns false,
 * while no logger is set. A logger comes from the ILog constructor, from SetLogger, or from the
 * file constructor, which rewrites the configured log file location before configuring log4net and
 * selecting the named logger. InitializeMainSettings is a separate static route that writes a
 * token-substituted copy of a settings file into the user directory and configures log4net from
 * it; it gives no wrapper a logger. Until a logger is assigned, IsValid is false and the wrapper
 * is silent.
 */
using System;
using log4net;
using System.IO;


namespace ObjectStore.log
{
    /// <summary>
    /// Null-safe wrapper around a log4net logger
    /// </summary>
    public class LogWrapper
    {
        /// <summary>
        /// Null until a constructor or SetLogger assigns it; every member below checks it before
        /// use.
        /// </summary>
        private ILog log;

        # region Constructors
        /// <summary>
        /// Leaves the logger null, so the instance logs nothing until SetLogger is called.
        /// </summary>
        public LogWrapper()
        {
        }

        /// <summary>
        /// If the config file is absent, nothing is configured and the logger stays null.
        /// Otherwise, when the root's first child has children, that child must contain a file
        /// element with a value attribute; only the file name of that value is kept, and it is
        /// moved under a Log folder of the user directory. For example, a value ending in app.log
        /// becomes that Log folder plus app.log. log4net is then configured from the edited
        /// in-memory root.
        /// </summary>
        public LogWrapper(string configFileName, string loggerName)
        {
            if (File.Exists(configFileName))
            {
                System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
                xmlDoc.Load(File.OpenRead(configFileName));
                System.Xml.XmlElement root = xmlDoc.DocumentElement;
                if (root != null && root.HasChildNodes)
                {
                    System.Xml.XmlNode configChild = root.FirstChild;

                    if (configChild.HasChildNodes)
                    {
                        System.Xml.XmlNode fileElement = configChild.SelectSingleNode("file");
                        string originalPath = fileElement.Attributes["value"].Value;
                        string fileName = Path.GetFileName(originalPath);
                        string loggingPath = Core.DirectoryManager.Combine(Core.DirectoryContext.UserDirectory, "Log");
                        loggingPath = Path.Combine(loggingPath, fileName);

                        // Only the in-memory attribute changes, so later readers of the config
                        // file on disk still see the original path.
                        fileElement.Attributes["value"].Value = loggingPath;
                    }
                }
                // Runs even when the root has no children or the first child has none, and then
                // configures from the root exactly as loaded.
                log4net.Config.XmlConfigurator.Configure(root);
                this.SetLogger(loggerName);
            }
        }


        /// <summary>
        /// Wraps an existing logger as given; a null argument leaves the wrapper silent, like the
        /// default constructor.
        /// </summary>
        public LogWrapper(ILog logObject)
        {
            log = logObject;
        }
        #endregion

        /// <summary>
        /// Replaces the current logger with the named one from LogManager; DeadCodeLogger calls
        /// this before every message it writes.
        /// </summary>
        public void SetLogger(string loggerObject)
        {
            log = LogManager.GetLogger(loggerObject);
        }

        /// <summary>
        /// Does nothing if the settings file is missing. Each $PATH$ in its text becomes the value
        /// of the OTEnvironment APP_NAME entry, the result is written to log.config in the user
        /// directory, and log4net is configured from that file's full path.
        /// </summary>
        public static void InitializeMainSettings(string settingsFile)
        {
            if (File.Exists(settingsFile) == false) return;
            string contents = File.ReadAllText(settingsFile);

            contents = contents.Replace("$PATH$", ObjectStore.configuration.OTEnvironment.Get(ObjectStore.configuration.OTEnvironment.APP_NAME));

            // The writer is disposed before configuration reads the file, so the written text is
            // flushed to it first.
            using (Stream stream = ObjectStore.Core.DirectoryManager.OpenStream(ObjectStore.Core.DirectoryContext.UserDirectory, "log.config",true))
            {
                using (StreamWriter writer = new StreamWriter(stream))
                {
                    writer.Write(contents);
                }
            }

            string configPath = ObjectStore.Core.DirectoryManager.GetFullPath(ObjectStore.Core.DirectoryContext.UserDirectory, "log.config");
            log4net.Config.XmlConfigurator.Configure(new FileInfo(configPath));
        }


        #region instance state
        /// <summary>
        /// True once a logger is set; false after the default constructor, or after a file
        /// constructor whose file did not exist.
        /// </summary>
        public bool IsValid
        {
            get
            {
                return (log != null);
            }
        }

        #endregion

        #region Logging methods

        //////////////
        /// Debug  ///
        //////////////
        public void Debug(object message)
        {
            // Each logging method below forwards to the logger only when one is set; otherwise the
            // call is silently ignored.
            if (log != null)
                log.Debug(message);
        }
        public void Debug(object message, Exception exception)
        {
            if (log != null)
                log.Debug(message, exception);
        }

        //////////////
        ///  Info  ///
        //////////////
        public void Info(object message)
        {
            if (log != null)
                log.Info(message);
        }

        public void Info(object message, Exception exception)
        {
            if (log != null)
                log.Info(message, exception);
        }

        //////////////
        ///  Warn  ///
        //////////////
        public void Warn(object message)
        {
            if (log != null)
                log.Warn(message);
        }

        public void Warn(object message, Exception exception)
        {
            if (log != null)
                log.Warn(message, exception);
        }

        //////////////
        ///  Error ///
        //////////////
        public void Error(object message)
        {
            if (log != null)
                log.Error(message);
        }

        public void Error(object message, Exception exception)
        {
            if (log != null)
                log.Error(message, exception);
        }

        //////////////
        ///  Fatal ///
        //////////////
        public void Fatal(object message)
        {
            if (log != null)
                log.Fatal(message);
        }

        public void Fatal(object message, Exception exception)
        {
            if (log != null)
                log.Fatal(message, exception);
        }

        /// <summary>
        /// For format
        /// </summary>
        /// <param name="format"></param>
        /// <param name="args"></param>
        public void DebugFormat(string format, params object[] args)
        {
            // The Format methods pass the format string and arguments through to log4net, which
            // does the formatting; the overloads taking a provider pass it along as well.
            if (log != null)
                log.DebugFormat(format, args);
        }

        /// <summary>
        /// For format
        /// </summary>
        /// <param name="format"></param>
        /// <param name="args"></param>
        public void InfoFormat(string format, params object[] args)
        {
            if (log != null)
                log.InfoFormat(format, args);
        }

        /// <summary>
        /// For format
        /// </summary>
        /// <param name="format"></param>
        /// <param name="args"></param>
        public void WarnFormat(string format, params object[] args)
        {
            if (log != null)
                log.WarnFormat(format, args);
        }

        /// <summary>
        /// For format
        /// </summary>
        /// <param name="format"></param>
        /// <param name="args"></param>
        public void ErrorFormat(string format, params object[] args)
        {
            if (log != null)
                log.ErrorFormat(format, args);
        }

        /// <summary>
        /// For format
        /// </summary>
        /// <param name="format"></param>
        /// <param name="args"></param>
        public void FatalFormat(string format, params object[] args)
        {
            if (log != null)
                log.FatalFormat(format, args);
        }

        /// <summary>
        /// For format
        /// </summary>
        /// <param name="format"></param>
        /// <param name="args"></param>
        public void DebugFormat(IFormatProvider provider, string format, params object[] args)
        {
            if (log != null)
                log.DebugFormat(provider, format, args);
        }

        /// <summary>
        /// For format
        /// </summary>
        /// <param name="format"></param>
        /// <param name="args"></param>
        public void InfoFormat(IFormatProvider provider, string format, params object[] args)
        {
            if (log != null)
                log.InfoFormat(provider, format, args);
        }

        /// <summary>
        /// For format
        /// </summary>
        /// <param name="format"></param>
        /// <param name="args"></param>
        public void WarnFormat(IFormatProvider provider, string format, params object[] args)
        {
            if (log != null)
                log.WarnFormat(provider, format, args);
        }

        /// <summary>
        /// For format
        /// </summary>
        /// <param name="format"></param>
        /// <param name="args"></param>
        public void ErrorFormat(IFormatProvider provider, string format, params object[] args)
        {
            if (log != null)
                log.ErrorFormat(provider, format, args);
        }

        /// <summary>
        /// For format
        /// </summary>
        /// <param name="format"></param>
        /// <param name="args"></param>
        public void FatalFormat(IFormatProvider provider, string format, params object[] args)
        {
            if (log != null)
                log.FatalFormat(provider, format, args);
        }


        //////////////////
        /// Is enabled ///
        //////////////////
        public bool IsDebugEnabled
        {
            get
            {
                // Without a logger every level reports disabled, so callers that guard costly
                // messages with these flags skip them.
                if (log == null) return false;
                return log.IsDebugEnabled;
            }
        }

        public bool IsInfoEnabled
        {
            get
            {
                if (log == null) return false;
                return log.IsInfoEnabled;
            }
        }

        public bool IsWarnEnabled
        {
            get
            {
                if (log == null) return false;
                return log.IsWarnEnabled;
            }
        }

        public bool IsErrorEnabled
        {
            get
            {
                if (log == null) return false;
                return log.IsErrorEnabled;
            }
        }

        public bool IsFatalEnabled
        {
            get
            {
                if (log == null) return false;
                return log.IsFatalEnabled;
            }
        }
        #endregion
    }
}
