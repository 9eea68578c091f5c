/*
 * Level-filtered logging front end over a LogWrapper, held as a single shared instance.
 * CreateInstance must run before LogIt, because it is the only place the static wrapper is
 * created; each call to it replaces that wrapper, and the overload taking a level also resets the
 * shared threshold. LogIt drops messages below the threshold, can append the calling type and
 * method, points the wrapper at a fixed logger name and forwards the text to the matching level
 * method. Level and wrapper are static, so every caller shares them.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using log4net;

namespace ObjectStore.log
{
    public class DeadCodeLogger
    {
        public enum LoggingLevel { Debug, Info, Warn, Error, Fatal };

        /// <summary>
        /// Shared threshold; as a static enum field it starts at Debug, the lowest value, so every
        /// message passes until a level is set.
        /// </summary>
        private static LoggingLevel internalLoggingLevel;
        public LoggingLevel logginglevel
        {
            get { return internalLoggingLevel; }
            set { internalLoggingLevel = value; }
        }

        private static LogWrapper internalLog;

        /// <summary>
        /// These flags are true for the configured level and for every level above it.
        /// </summary>
        public bool IsDebugEnabled
        {
            // With the threshold at Warn (2), Debug (0) and Info (1) report false, while Warn,
            // Error and Fatal report true.
            get { return ((int)LoggingLevel.Debug >= (int)internalLoggingLevel); }
        }
        public bool IsInfoEnabled
        {
            get { return ((int)LoggingLevel.Info >= (int)internalLoggingLevel); }
        }
        public bool IsWarnEnabled
        {
            get { return ((int)LoggingLevel.Warn >= (int)internalLoggingLevel); }
        }
        public bool IsErrorEnabled
        {
            get { return ((int)LoggingLevel.Error >= (int)internalLoggingLevel); }
        }
        public bool IsFatalEnabled
        {
            get { return ((int)LoggingLevel.Fatal >= (int)internalLoggingLevel); }
        }

        private DeadCodeLogger() { }

        public static DeadCodeLogger CreateInstance()
        {
            internalLog = new LogWrapper();
            return InnerClass.instance;
        }

        public static DeadCodeLogger CreateInstance(LoggingLevel loglevel)
        {
            internalLoggingLevel = loglevel;
            return CreateInstance();
        }

        public void LogIt(string loggingText, bool showCallingMethod)
        {
            // Uses the threshold itself as the message level, so this overload always passes the
            // filter in LogIt and logs at exactly that level.
            LogIt(loggingText, internalLoggingLevel, showCallingMethod);
        }

        public void LogIt(string loggingText, LoggingLevel loglevel, bool showCallingMethod)
        {
            if ((int)loglevel >= (int)internalLoggingLevel)
            {
                if (showCallingMethod)
                {
                    StackTrace callingMethod = new StackTrace();
                    // Frames belonging to this class's own overloads are skipped so that the
                    // reported method is the real caller.
                    int frameIndex = 1;
                    while (frameIndex < callingMethod.FrameCount - 1 && callingMethod.GetFrame(frameIndex).GetMethod().DeclaringType == typeof(DeadCodeLogger))
                        frameIndex++;
                    // frameIndex now points at the first frame outside this class, or at the
                    // second-to-last frame if every frame before it belongs here.
                    MethodBase callingClassID = callingMethod.GetFrame(frameIndex).GetMethod();
                    Type callingClass = callingMethod.GetFrame(frameIndex).GetMethod().DeclaringType;
                    loggingText = loggingText + " - Calling method: " + callingClass + " : " + callingClassID.Name;
                }
                // The logger is reselected on every call, so any earlier SetLogger on the shared
                // wrapper is overwritten before the message is written.
                internalLog.SetLogger("ObvaZo.LoggingDC");
                switch (loglevel)
                {
                    case LoggingLevel.Fatal:
                        internalLog.Fatal(loggingText);
                        break;
                    case LoggingLevel.Error:
                        internalLog.Error(loggingText);
                        break;
                    case LoggingLevel.Warn:
                        internalLog.Warn(loggingText);
                        break;
                    case LoggingLevel.Info:
                        internalLog.Info(loggingText);
                        break;
                    case LoggingLevel.Debug:
                        internalLog.Debug(loggingText);
                        break;
                    default:
                        internalLog.Debug(loggingText);
                        break;
                }
            }
        }

        // Singleton implementation
        private static class InnerClass
        {
            internal static readonly DeadCodeLogger instance = new DeadCodeLogger();
        }
    }
}
